/*
 * Stand-in for CustomDXF.Entities (the library is not served): the DXF entities PipeCAD reads and
 * writes (LINE, CIRCLE, ARC, ELLIPSE, LWPOLYLINE, POLYLINE, INSERT, TEXT), with the members its
 * callers use. Angles are in degrees, as in a DXF file.
 */
using System;
using System.Collections.Generic;
using CustomDXF.Blocks;

namespace CustomDXF.Entities
{
    [Serializable]
    public abstract class EntityObject
    {
        public AciColor Color { get; set; } = AciColor.ByLayer;
    }

    [Serializable]
    public class Line : EntityObject
    {
        public Line(Vector3 startPoint, Vector3 endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Line(Vector3 startPoint, Vector3 endPoint, AciColor color) : this(startPoint, endPoint)
        {
            Color = color;
        }

        public Vector3 StartPoint { get; set; }
        public Vector3 EndPoint { get; set; }
    }

    [Serializable]
    public class Circle : EntityObject
    {
        public Circle(Vector3 center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        public Vector3 Center { get; set; }
        public double Radius { get; set; }

        /// <summary>The circle as a closed polyline of the given number of vertexes.</summary>
        public LwPolyline ToPolyline(int precision)
        {
            LwPolyline polyline = Arc.Points(Center, Radius, 0, 360, precision, false);
            polyline.IsClosed = true;
            return polyline;
        }
    }

    [Serializable]
    public class Arc : EntityObject
    {
        public Arc(Vector3 center, double radius, double startAngle, double endAngle)
        {
            Center = center;
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public Vector3 Center { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        /// <summary>The arc, counter-clockwise from StartAngle to EndAngle, as an open polyline of the given number of vertexes.</summary>
        public LwPolyline ToPolyline(int precision)
        {
            double end = EndAngle <= StartAngle ? EndAngle + 360 : EndAngle;
            return Points(Center, Radius, StartAngle, end, precision, true);
        }

        internal static LwPolyline Points(Vector3 center, double radius, double start, double end, int count, bool lastOnEnd)
        {
            LwPolyline polyline = new LwPolyline();
            int steps = lastOnEnd ? Math.Max(count - 1, 1) : Math.Max(count, 1);
            for (int i = 0; i < count; i++)
            {
                double angle = (start + (end - start) * i / steps) * Math.PI / 180.0;
                polyline.Vertexes.Add(new LwPolylineVertex(new Vector2(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle))));
            }
            return polyline;
        }
    }

    [Serializable]
    public class Ellipse : EntityObject
    {
        public Ellipse(Vector3 center, double majorAxis, double minorAxis)
        {
            Center = center;
            MajorAxis = majorAxis;
            MinorAxis = minorAxis;
        }

        public Ellipse(Vector3 center, double majorAxis, double minorAxis, AciColor color) : this(center, majorAxis, minorAxis)
        {
            Color = color;
        }

        public Vector3 Center { get; set; }

        /// <summary>Full length of the major axis.</summary>
        public double MajorAxis { get; set; }

        /// <summary>Full length of the minor axis.</summary>
        public double MinorAxis { get; set; }
    }

    [Serializable]
    public class LwPolylineVertex
    {
        public LwPolylineVertex(Vector2 location)
        {
            Location = location;
        }

        public Vector2 Location { get; set; }
    }

    [Serializable]
    public class LwPolyline : EntityObject
    {
        public List<LwPolylineVertex> Vertexes { get; } = new List<LwPolylineVertex>();
        public bool IsClosed { get; set; }
    }

    [Serializable]
    public class PolylineVertex
    {
        public PolylineVertex(Vector3 location)
        {
            Location = location;
        }

        public Vector3 Location { get; set; }
    }

    [Serializable]
    public class Polyline : EntityObject
    {
        public List<PolylineVertex> Vertexes { get; } = new List<PolylineVertex>();
        public bool IsClosed { get; set; }
    }

    [Serializable]
    public class Insert : EntityObject
    {
        public Insert(Block block)
        {
            Block = block;
        }

        public Block Block { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Scale { get; set; } = new Vector3(1, 1, 1);
        public double Rotation { get; set; }

        /// <summary>Name of the block while the file is read; the block is found once all blocks are read.</summary>
        internal string BlockName;
    }

    [Serializable]
    public class Text : EntityObject
    {
        public Text(string value, Vector3 position, double height)
        {
            Value = value;
            Position = position;
            Height = height;
        }

        public string Value { get; set; }
        public Vector3 Position { get; set; }
        public double Height { get; set; }
        public TextStyle Style { get; set; } = TextStyle.Default;
    }
}
