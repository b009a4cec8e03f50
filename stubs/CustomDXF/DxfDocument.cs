/*
 * Stand-in for CustomDXF's DxfDocument (the library is not served): the entities of an ASCII DXF
 * file. Load reads the STYLE table, the BLOCKS section and the ENTITIES section (LINE, CIRCLE, ARC,
 * ELLIPSE, LWPOLYLINE, POLYLINE with its VERTEXes, INSERT, TEXT; other entities are skipped);
 * Save writes the blocks and entities back as group code/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CustomDXF.Blocks;
using CustomDXF.Entities;

namespace CustomDXF
{
    [Serializable]
    public class DxfDocument
    {
        public DocumentSize DocSize { get; set; } = new DocumentSize();
        public List<Line> Lines { get; } = new List<Line>();
        public List<Text> Texts { get; } = new List<Text>();
        public List<Polyline> Polylines { get; } = new List<Polyline>();
        public List<LwPolyline> LwPolylines { get; } = new List<LwPolyline>();
        public List<Circle> Circles { get; } = new List<Circle>();
        public List<Ellipse> Ellipses { get; } = new List<Ellipse>();
        public List<Arc> Arcs { get; } = new List<Arc>();
        public List<Block> Blocks { get; } = new List<Block>();
        public List<Insert> Inserts { get; } = new List<Insert>();

        public void AddEntity(EntityObject entity)
        {
            switch (entity)
            {
                case Line line: Lines.Add(line); break;
                case Text text: Texts.Add(text); break;
                case Polyline polyline: Polylines.Add(polyline); break;
                case LwPolyline lwPolyline: LwPolylines.Add(lwPolyline); break;
                case Circle circle: Circles.Add(circle); break;
                case Ellipse ellipse: Ellipses.Add(ellipse); break;
                case Arc arc: Arcs.Add(arc); break;
                case Insert insert:
                    Inserts.Add(insert);
                    if (insert.Block != null && !Blocks.Contains(insert.Block))
                        Blocks.Add(insert.Block);
                    break;
            }
        }

        #region Reading

        public static DxfDocument Load(string file)
        {
            string[] lines = File.ReadAllLines(file);
            List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
                pairs.Add(new KeyValuePair<int, string>(int.Parse(lines[i].Trim(), CultureInfo.InvariantCulture), lines[i + 1].Trim()));

            DxfDocument document = new DxfDocument();
            Dictionary<string, TextStyle> styles = new Dictionary<string, TextStyle>(StringComparer.OrdinalIgnoreCase);
            List<Insert> inserts = new List<Insert>();
            string section = null;
            Block block = null;
            Polyline polyline = null;
            int index = 0;
            while (index < pairs.Count)
            {
                string type = pairs[index].Value;
                int end = index + 1;
                while (end < pairs.Count && pairs[end].Key != 0)
                    end++;
                if (pairs[index].Key != 0)
                {
                    // Not at the start of a record: skip to the next one.
                }
                else if (type == "EOF")
                    break;
                else if (type == "SECTION")
                    section = Text(pairs, index, end, 2, null);
                else if (type == "ENDSEC")
                    section = null;
                else if (section == "TABLES" && type == "STYLE")
                {
                    string name = Text(pairs, index, end, 2, "Standard");
                    styles[name] = new TextStyle(name, Path.GetFileNameWithoutExtension(Text(pairs, index, end, 3, "Arial")));
                }
                else if (section == "BLOCKS" && type == "BLOCK")
                {
                    block = new Block(Text(pairs, index, end, 2, ""));
                    block.Position = Point(pairs, index, end, 10);
                    document.Blocks.Add(block);
                }
                else if (section == "BLOCKS" && type == "ENDBLK")
                    block = null;
                else if (type == "VERTEX" && polyline != null)
                    polyline.Vertexes.Add(new PolylineVertex(Point(pairs, index, end, 10)));
                else if (type == "SEQEND")
                    polyline = null;
                else if (section == "ENTITIES" || block != null)
                {
                    EntityObject entity = ReadEntity(pairs, index, end, styles);
                    if (entity is Polyline)
                        polyline = (Polyline)entity;
                    if (entity is Insert)
                        inserts.Add((Insert)entity);
                    if (entity != null && block != null)
                        block.Entities.Add(entity);
                    else if (entity != null)
                        document.AddEntity(entity);
                }
                index = end;
            }

            foreach (Insert insert in inserts)
                insert.Block = document.Blocks.Find(b => b.Name == insert.BlockName);
            return document;
        }

        private static EntityObject ReadEntity(List<KeyValuePair<int, string>> pairs, int start, int end, Dictionary<string, TextStyle> styles)
        {
            Vector3 point = Point(pairs, start, end, 10);
            switch (pairs[start].Value)
            {
                case "LINE":
                    return new Line(point, Point(pairs, start, end, 11));
                case "CIRCLE":
                    return new Circle(point, Number(pairs, start, end, 40, 0));
                case "ARC":
                    return new Arc(point, Number(pairs, start, end, 40, 0), Number(pairs, start, end, 50, 0), Number(pairs, start, end, 51, 360));
                case "ELLIPSE":
                    Vector3 axis = Point(pairs, start, end, 11);
                    double major = 2 * Math.Sqrt(axis.X * axis.X + axis.Y * axis.Y + axis.Z * axis.Z);
                    return new Ellipse(point, major, major * Number(pairs, start, end, 40, 1));
                case "LWPOLYLINE":
                    LwPolyline lwPolyline = new LwPolyline { IsClosed = ((int)Number(pairs, start, end, 70, 0) & 1) != 0 };
                    for (int i = start; i < end; i++)
                        if (pairs[i].Key == 10)
                            lwPolyline.Vertexes.Add(new LwPolylineVertex(new Vector2(Parse(pairs[i].Value), Number(pairs, i, end, 20, 0))));
                    return lwPolyline;
                case "POLYLINE":
                    return new Polyline { IsClosed = ((int)Number(pairs, start, end, 70, 0) & 1) != 0 };
                case "INSERT":
                    Insert insert = new Insert(null) { Position = point, Rotation = Number(pairs, start, end, 50, 0) };
                    insert.Scale = new Vector3(Number(pairs, start, end, 41, 1), Number(pairs, start, end, 42, 1), Number(pairs, start, end, 43, 1));
                    insert.BlockName = Text(pairs, start, end, 2, "");
                    return insert;
                case "TEXT":
                    Text text = new Text(Text(pairs, start, end, 1, ""), point, Number(pairs, start, end, 40, 1));
                    TextStyle style;
                    if (styles.TryGetValue(Text(pairs, start, end, 7, "Standard"), out style))
                        text.Style = style;
                    return text;
            }
            return null;
        }

        private static string Text(List<KeyValuePair<int, string>> pairs, int start, int end, int code, string missing)
        {
            for (int i = start + 1; i < end; i++)
                if (pairs[i].Key == code)
                    return pairs[i].Value;
            return missing;
        }

        private static double Number(List<KeyValuePair<int, string>> pairs, int start, int end, int code, double missing)
        {
            string value = Text(pairs, start, end, code, null);
            return value == null ? missing : Parse(value);
        }

        private static Vector3 Point(List<KeyValuePair<int, string>> pairs, int start, int end, int code)
        {
            return new Vector3(Number(pairs, start, end, code, 0), Number(pairs, start, end, code + 10, 0), Number(pairs, start, end, code + 20, 0));
        }

        private static double Parse(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Writing

        public void Save(string file)
        {
            using (StreamWriter writer = new StreamWriter(file))
            {
                if (Blocks.Count > 0)
                {
                    Write(writer, 0, "SECTION", 2, "BLOCKS");
                    foreach (Block block in Blocks)
                    {
                        Write(writer, 0, "BLOCK", 8, "0", 2, block.Name, 70, 0);
                        WritePoint(writer, 10, block.Position);
                        Write(writer, 3, block.Name);
                        foreach (EntityObject entity in block.Entities)
                            WriteEntity(writer, entity);
                        Write(writer, 0, "ENDBLK", 8, "0");
                    }
                    Write(writer, 0, "ENDSEC");
                }
                Write(writer, 0, "SECTION", 2, "ENTITIES");
                List<EntityObject> entities = new List<EntityObject>();
                entities.AddRange(Lines);
                entities.AddRange(Circles);
                entities.AddRange(Arcs);
                entities.AddRange(Ellipses);
                entities.AddRange(LwPolylines);
                entities.AddRange(Polylines);
                entities.AddRange(Texts);
                entities.AddRange(Inserts);
                foreach (EntityObject entity in entities)
                    WriteEntity(writer, entity);
                Write(writer, 0, "ENDSEC", 0, "EOF");
            }
        }

        private static void WriteEntity(StreamWriter writer, EntityObject entity)
        {
            string type = entity is LwPolyline ? "LWPOLYLINE" : entity.GetType().Name.ToUpperInvariant();
            Write(writer, 0, type, 8, "0");
            if (entity.Color != null && entity.Color.Index != 256)
                Write(writer, 62, entity.Color.Index);
            switch (entity)
            {
                case Line line:
                    WritePoint(writer, 10, line.StartPoint);
                    WritePoint(writer, 11, line.EndPoint);
                    break;
                case Circle circle:
                    WritePoint(writer, 10, circle.Center);
                    Write(writer, 40, circle.Radius);
                    break;
                case Arc arc:
                    WritePoint(writer, 10, arc.Center);
                    Write(writer, 40, arc.Radius, 50, arc.StartAngle, 51, arc.EndAngle);
                    break;
                case Ellipse ellipse:
                    WritePoint(writer, 10, ellipse.Center);
                    WritePoint(writer, 11, new Vector3(ellipse.MajorAxis / 2, 0, 0));
                    Write(writer, 40, ellipse.MajorAxis == 0 ? 1 : ellipse.MinorAxis / ellipse.MajorAxis, 41, 0.0, 42, 2 * Math.PI);
                    break;
                case LwPolyline lwPolyline:
                    Write(writer, 90, lwPolyline.Vertexes.Count, 70, lwPolyline.IsClosed ? 1 : 0);
                    foreach (LwPolylineVertex vertex in lwPolyline.Vertexes)
                        Write(writer, 10, vertex.Location.X, 20, vertex.Location.Y);
                    break;
                case Polyline polyline:
                    Write(writer, 66, 1, 70, (polyline.IsClosed ? 1 : 0) | 8);
                    WritePoint(writer, 10, new Vector3());
                    foreach (PolylineVertex vertex in polyline.Vertexes)
                    {
                        Write(writer, 0, "VERTEX", 8, "0", 70, 32);
                        WritePoint(writer, 10, vertex.Location);
                    }
                    Write(writer, 0, "SEQEND", 8, "0");
                    break;
                case Text text:
                    WritePoint(writer, 10, text.Position);
                    Write(writer, 40, text.Height, 1, text.Value, 7, text.Style.Name);
                    break;
                case Insert insert:
                    Write(writer, 2, insert.Block != null ? insert.Block.Name : insert.BlockName);
                    WritePoint(writer, 10, insert.Position);
                    Write(writer, 41, insert.Scale.X, 42, insert.Scale.Y, 43, insert.Scale.Z, 50, insert.Rotation);
                    break;
            }
        }

        private static void WritePoint(StreamWriter writer, int code, Vector3 point)
        {
            Write(writer, code, point.X, code + 10, point.Y, code + 20, point.Z);
        }

        /// <summary>Writes group code/value pairs, given as code, value, code, value...</summary>
        private static void Write(StreamWriter writer, params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                writer.WriteLine(((int)pairs[i]).ToString(CultureInfo.InvariantCulture).PadLeft(3));
                writer.WriteLine(Convert.ToString(pairs[i + 1], CultureInfo.InvariantCulture));
            }
        }

        #endregion
    }
}
