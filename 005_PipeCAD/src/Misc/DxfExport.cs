/*
 * Writes one floor's objects from the global CAD object database to a DXF file. Export walks every
 * object, decides by type and by its layer's place in the tree view whether it belongs to the
 * given floor, turns it into DXF entities with the GetEntity overloads, and saves. Native objects
 * swap Y and Z so the model's vertical axis becomes DXF Z. Imported DXF drawings are flattened
 * into lines, circles and ellipses and mapped from their source bounds into their placed
 * rectangle. Their inserts are expanded by recursing through AddInserts and AddBlocks, which pass
 * the combined rotation and scale down to nested blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PipeCAD.CadObjects;
using CustomDXF;
using CustomDXF.Entities;
using System.Windows.Controls;
using CustomDXF.Blocks;
using System.Windows.Media.Media3D;
using PipeCAD.Core;

namespace PipeCAD.Misc
{
    public class DxfExport
    {
        /// <summary>
        /// Colours shared by the GetEntity overloads: _red for pipes and detector boxes, _blue for
        /// plain holes, _orange for capillary holes.
        /// </summary>
        AciColor _red = new AciColor(255, 0, 0);
        AciColor _green = new AciColor(0, 255, 0);
        AciColor _blue = new AciColor(0, 0, 255);
        AciColor _orange = new AciColor(Convert.ToByte(92),Convert.ToByte(51), Convert.ToByte(23));
        /// <summary>
        /// Each object type is matched to the floor in its own way. Outlines compare their own
        /// layer, detectors compare their layer's parent, and pipes, holes and labels go through
        /// BelongstoCurrentFloor. DxfObject entries get no floor check, so they are written for
        /// whichever floor is exported.
        /// </summary>
        public void Export(string filename, TreeViewItem floor)
        {
            var dxf = new DxfDocument();
            foreach (var cadObject in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
            {
                if (cadObject is OutlineObject)
                {
                    if (cadObject.Layer.Header == floor.Header && cadObject.Layer.Tag == floor.Tag)
                        dxf.AddEntity(GetEntity((OutlineObject)cadObject));
                }
                else if (cadObject is PipeObject)
                {
                    if (BelongstoCurrentFloor(cadObject, floor))
                        dxf.AddEntity(GetEntity((PipeObject)cadObject));
                }
                else if (cadObject is HoleObject)
                {
                    if (BelongstoCurrentFloor(cadObject, floor))
                         dxf.AddEntity(GetEntity((HoleObject)cadObject));
                }
                else if (cadObject is DetectorObject)
                {
                    // A detector's layer sits one level below the floor item, so the parent is
                    // what gets compared with the floor.
                    var detectorFrameworkElement = (TreeViewItem)cadObject.Layer.Parent;
                    if (detectorFrameworkElement.Header == floor.Header && detectorFrameworkElement.Tag == floor.Tag)
                        foreach (var entity in GetEntity((DetectorObject)cadObject))
                            dxf.AddEntity(entity);
                }
                else if (cadObject is LabelObject)
                {
                    if (BelongstoCurrentFloor(cadObject, floor))
                        dxf.AddEntity(GetEntity((LabelObject)cadObject));
                }
                else if (cadObject is DxfObject)
                {
                    foreach (var entity in GetEntity((DxfObject)cadObject))
                        dxf.AddEntity(entity);
                }
            }
            dxf.Save(filename);
        }

        /// <summary>
        /// Finds the floor item for the object by how deep its layer sits: a label on a layer
        /// headed "Floor" is the floor itself, a label on a "Detector" layer is one level down, and
        /// every other object is two levels down. The label cases are tested first, so a label
        /// under any other heading falls into the grandparent case.
        /// </summary>
        private bool BelongstoCurrentFloor(CadObject cadObject, TreeViewItem floor)
        {
            if (cadObject is LabelObject && cadObject.Layer.Header.ToString() == "Floor")
            {
                if (cadObject.Layer.Header == floor.Header && cadObject.Layer.Tag == floor.Tag)
                    return true;
            }
            else if (cadObject is LabelObject && cadObject.Layer.Header.ToString() == "Detector")
            {
                var detectorFrameworkElement = (TreeViewItem)cadObject.Layer.Parent;
                if (detectorFrameworkElement.Header == floor.Header && detectorFrameworkElement.Tag == floor.Tag)
                    return true;
            }
            else
            {
                var currentFloor = (TreeViewItem)(((TreeViewItem)cadObject.Layer.Parent).Parent);
                if (currentFloor.Header == floor.Header && currentFloor.Tag == floor.Tag)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Maps a block-local point into the parent space. The point is scaled by the absolute
        /// scale, rotated by the angle whose sine and cosine are given, and then shifted by
        /// startPoint. Example: position (1,0), unit scale and a 90° rotation (sin 1, cos 0) give
        /// (0,1) before the shift. A negative Z scale uses the mirrored form, which turns (1,0)
        /// into (0,-1). A negative X or Y scale then flips that axis.
        /// </summary>
        private Vector3 GetRotatedPosition(Vector3 position, double sinAngle, double cosAngle, double rotation, Vector3 scale, Vector3 startPoint)
        {
            var posX = position.X * Math.Abs(scale.X);
            var posY = position.Y * Math.Abs(scale.Y);
            var newX = posX * cosAngle - posY * sinAngle;
            var newY = posY * cosAngle + posX * sinAngle;
            var newZ = position.Z * Math.Abs(scale.Z);
            if (scale.Z < 0)
            {
                newX = -(posX * cosAngle + posY * sinAngle);
                newY = posY * cosAngle - posX * sinAngle;
            }
            if (scale.X < 0)
            {
                newX = -newX;
            }
            if (scale.Y < 0)
            {
                newY = -newY;
            }
            return new Vector3(newX + startPoint.X, newY + startPoint.Y, newZ + startPoint.Z);
        }
        /// <summary>
        /// Same transform for 2D vertices. Z is taken as 0 before the shift, so the result lies in
        /// the plane of startPoint.Z.
        /// </summary>
        private Vector3 GetRotatedPosition(Vector2 position, double sinAngle, double cosAngle, double rotation, Vector3 scale, Vector3 startPoint)
        {
            var posX = position.X * Math.Abs(scale.X);
            var posY = position.Y * Math.Abs(scale.Y);
            var newX = posX * cosAngle - posY * sinAngle;
            var newY = posY * cosAngle + posX * sinAngle;
            var newZ = 0;
            if (scale.Z < 0)
            {
                newX = -(posX * cosAngle + posY * sinAngle);
                newY = posY * cosAngle - posX * sinAngle;
            }
            if (scale.X < 0)
            {
                newX = -newX;
            }
            if (scale.Y < 0)
            {
                newY = -newY;
            }
            return new Vector3(newX + startPoint.X, newY + startPoint.Y, newZ + startPoint.Z);
        }

        /// <summary>
        /// Expands an imported drawing into entities in a fixed order: lines, polylines,
        /// lightweight polylines, circles, ellipses, arcs, then inserts. Circles, arcs and
        /// polylines all come out as straight Line segments.
        /// </summary>
        private List<EntityObject> GetEntity(DxfObject dxf)
        {
            var entityList = new List<EntityObject>();
            AddLines(dxf, entityList);
            AddPolylines(dxf, entityList);
            AddLwPolylines(dxf, entityList);
            AddCircles(dxf, entityList);
            AddEllipse(dxf, entityList);
            AddArcs(dxf, entityList);
            AddInserts(dxf, entityList);
            return entityList;
        }
        /// <summary>
        /// Maps a point from the source document's bounds into the drawing's placed box. Each axis
        /// is normalised to 0..1 by the document size, multiplied by the drawing size and Scale,
        /// and offset by StartPosition. Example: MinX 0, Width 100, DrawingWidth 50, Scale 2,
        /// StartPosition.X 10 and X 25 give 0.25 × 100 + 10 = 35. Source Z feeds the second
        /// component of the depth value. Source Y is measured down from MaxY, so it is inverted.
        /// The result is built as (xx, zz, yy).
        /// </summary>
        private Vector3 GetCoordinateFromVector(DxfObject dxf, Vector3 vector)
        {
            double xx = (vector.X - dxf.Document.DocSize.MinX) / dxf.Document.DocSize.Width;//returns 0 to 1
            xx *= (dxf.DrawingWidth * dxf.Scale);
            xx += dxf.StartPosition.X;
            double yy = (vector.Z - dxf.Document.DocSize.MinZ);
            // A flat document has zero Height, so the division is skipped and the Z offset is used
            // unnormalised. Width and Depth have no such check.
            if (dxf.Document.DocSize.Height != 0)
                yy /= dxf.Document.DocSize.Height;//returns 0 to 1
            yy *= dxf.DrawingDepth * dxf.Scale;
            yy += dxf.StartPosition.Y;
            double zz = (dxf.Document.DocSize.MaxY - vector.Y);
            zz /= dxf.Document.DocSize.Depth;//returns 0 to 1
            zz *= dxf.DrawingHeight * dxf.Scale;
            zz += dxf.StartPosition.Z;
            return new Vector3(xx, zz, yy);
        }
        private Vector3 GetCoordinateFromVector(DxfObject dxf, Vector2 vector)
        {
            return GetCoordinateFromVector(dxf, new Vector3(vector.X, vector.Y, 0));
        }
        private void AddLine(DxfObject dxf, Vector3 vStartPoint, Vector3 vEndPoint, List<EntityObject> entityList)
        {
            var startPoint = GetCoordinateFromVector(dxf, vStartPoint);
            var endPoint = GetCoordinateFromVector(dxf, vEndPoint);

            entityList.Add(new Line(startPoint, endPoint));
        }
        /// <summary>
        /// Emits one Line per consecutive vertex pair, starting from vStartPoint. The segment from
        /// the last vertex back to the first is not added.
        /// </summary>
        private void AddPolyline(DxfObject dxf, Polyline polyline, Vector3 vStartPoint, List<EntityObject> entityList)
        {
            var prevPoint = GetCoordinateFromVector(dxf, vStartPoint);
            for (int i = 1; i < polyline.Vertexes.Count; i++)
            {
                Vector3 location = GetCoordinateFromVector(dxf, polyline.Vertexes[i].Location);
                entityList.Add(new Line(prevPoint, location));
                prevPoint = location;
            }
        }
        /// <summary>
        /// Works like AddPolyline. When drawLastSegment is true, it adds a closing segment from the
        /// last vertex back to the mapped start point.
        /// </summary>
        private void AddLwPolyline(DxfObject dxf, LwPolyline dxfPolyline, Vector2 vStartPoint, List<EntityObject> entityList, bool drawLastSegment = true)
        {
            var prevPoint = GetCoordinateFromVector(dxf, vStartPoint);
            var startPoint = prevPoint;
            for (int i = 1; i < dxfPolyline.Vertexes.Count; i++)
            {
                Vector3 location = GetCoordinateFromVector(dxf, dxfPolyline.Vertexes[i].Location);
                entityList.Add(new Line(prevPoint, location));
                prevPoint = location;
            }
            if (drawLastSegment) //for the circle close polyline line from last point to first point
                entityList.Add(new Line(prevPoint, startPoint));
        }
        private void AddCircle(DxfObject dxf, Circle dxfCircle, Vector3 centerPoint, List<EntityObject> entityList)
        {
            var center = GetCoordinateFromVector(dxf, centerPoint);
            // Skips circles whose radius times Scale is not positive. The centre is mapped through
            // the document bounds, but the radius is scaled only by Scale.
            if (dxfCircle.Radius * dxf.Scale > 0)
                entityList.Add(new Circle(center, (dxfCircle.Radius * dxf.Scale)));
        }
        private void AddEllipse(DxfObject dxf, Ellipse dxfEllipse, Vector3 centerPoint, List<EntityObject> entityList)
        {
            var center = GetCoordinateFromVector(dxf, centerPoint);
            // The ratio test leaves out ellipses with a zero minor axis or a non-positive Scale.
            // Both axes are multiplied by Scale only.
            if (dxfEllipse.MinorAxis / dxfEllipse.MajorAxis * dxf.Scale > 0)
                entityList.Add(new Ellipse(center, dxfEllipse.MajorAxis * dxf.Scale, dxfEllipse.MinorAxis * dxf.Scale));
        }
        private void AddLines(DxfObject dxf, List<EntityObject> entityList)
        {
            foreach (var line in dxf.Document.Lines)
            {
                AddLine(dxf, line.StartPoint, line.EndPoint, entityList);
            }
        }
        private void AddPolylines(DxfObject dxf, List<EntityObject> entityList)
        {
            foreach (var polyline in dxf.Document.Polylines)
            {
                // Vertexes[0] is read, so each polyline must have at least one vertex.
                AddPolyline(dxf, polyline, polyline.Vertexes[0].Location, entityList);
            }
        }
        private void AddLwPolylines(DxfObject dxf, List<EntityObject> entityList)
        {
            foreach (var polyline in dxf.Document.LwPolylines)
            {
                // The polyline's own IsClosed flag decides whether the closing segment is drawn.
                AddLwPolyline(dxf, polyline, polyline.Vertexes[0].Location, entityList, polyline.IsClosed);
            }
        }
        private void AddCircles(DxfObject dxf, List<EntityObject> entityList)
        {
            foreach (var circle in dxf.Document.Circles)
            {
                // Circles are approximated as lightweight polylines with a count of 30 passed to
                // ToPolyline. The default drawLastSegment closes the loop.
                var dxfCircle = circle.ToPolyline(30);
                AddLwPolyline(dxf, dxfCircle, dxfCircle.Vertexes[0].Location, entityList);
            }
        }
        private void AddEllipse(DxfObject dxf, List<EntityObject> entityList)
        {
            foreach (var ellipse in dxf.Document.Ellipses)
            {
                AddEllipse(dxf, ellipse, ellipse.Center, entityList);
            }
        }
        private void AddArcs(DxfObject dxf, List<EntityObject> entityList)
        {
            foreach (var arc in dxf.Document.Arcs)
            {
                // Arcs use a count of 10 and pass false, so the chord between the arc's ends is
                // not drawn.
                var dxfArc = arc.ToPolyline(10);
                AddLwPolyline(dxf, dxfArc, dxfArc.Vertexes[0].Location, entityList, false);
            }
        }
        private void AddBlocks(DxfObject dxf, List<EntityObject> entityList)
        {
            foreach (var block in dxf.Document.Blocks)
            {
                var xx = block.Position.X;
                var yy = block.Position.Y;
                var zz = block.Position.Z;
                Vector3 startPoint = new Vector3(xx, yy, zz);
                AddBlocks(dxf, block, startPoint, 0.0f, new Vector3(1, 1, 1), entityList);
            }
        }
        /// <summary>
        /// Draws a block's entities with the insert's placement applied. rotation is in degrees and
        /// is converted to radians once, so every entity uses the same sine and cosine. Each point
        /// goes through GetRotatedPosition and then through GetCoordinateFromVector inside AddLine,
        /// AddCircle or AddEllipse.
        /// </summary>
        private void AddBlocks(DxfObject dxf, Block block, Vector3 startPoint, double rotation, Vector3 scale, List<EntityObject> entityList)
        {
            var angle = Math.PI * rotation / 180.0;
            var sinAngle = Math.Sin(angle);
            var cosAngle = Math.Cos(angle);
            foreach (var entity in block.Entities)
            {
                if (entity is Line)
                {
                    var entityLine = (Line)entity;
                    var vStartPoint = GetRotatedPosition(entityLine.StartPoint, sinAngle, cosAngle, rotation, scale, startPoint);
                    var vEndPoint = GetRotatedPosition(entityLine.EndPoint, sinAngle, cosAngle, rotation, scale, startPoint);
                    AddLine(dxf, vStartPoint, vEndPoint, entityList);
                }
                else if (entity is Circle)
                {
                    var entityCircle = (Circle)entity;                    
                    var vCenter = GetRotatedPosition(entityCircle.Center, sinAngle, cosAngle, rotation, scale, startPoint);
                    AddCircle(dxf, entityCircle, vCenter, entityList);
                }
                else if (entity is Ellipse)
                {
                    var entityEllipse = (Ellipse)entity;
                    var vCenter = GetRotatedPosition(entityEllipse.Center, sinAngle, cosAngle, rotation, scale, startPoint);
                    AddEllipse(dxf, entityEllipse, vCenter, entityList);
                }
                else if (entity is Polyline)
                {
                    var entityPolyline = (Polyline)entity;
                    // Polylines, lightweight polylines and arcs are each drawn as chains of single
                    // lines. Each end point becomes the start of the next segment, and no closing
                    // segment is added.
                    var vStartPoint = GetRotatedPosition(entityPolyline.Vertexes[0].Location, sinAngle, cosAngle, rotation, scale, startPoint);
                    for (int i = 1; i < entityPolyline.Vertexes.Count; i++)
                    {
                        var vEndPoint = GetRotatedPosition(entityPolyline.Vertexes[i].Location, sinAngle, cosAngle, rotation, scale, startPoint);
                        AddLine(dxf, vStartPoint, vEndPoint, entityList);
                        vStartPoint.X = vEndPoint.X;
                        vStartPoint.Y = vEndPoint.Y;
                        vStartPoint.Z = vEndPoint.Z;
                    }
                }
                else if (entity is LwPolyline)
                {
                    var entityPolyline = (LwPolyline)entity;
                    var vStartPoint = GetRotatedPosition(entityPolyline.Vertexes[0].Location, sinAngle, cosAngle, rotation, scale, startPoint);
                    for (int i = 1; i < entityPolyline.Vertexes.Count; i++)
                    {
                        var vEndPoint = GetRotatedPosition(entityPolyline.Vertexes[i].Location, sinAngle, cosAngle, rotation, scale, startPoint);
                        AddLine(dxf, vStartPoint, vEndPoint, entityList);
                        vStartPoint.X = vEndPoint.X;
                        vStartPoint.Y = vEndPoint.Y;
                        vStartPoint.Z = vEndPoint.Z;
                    }
                }
                else if (entity is Arc)
                {
                    // Arcs inside blocks are turned into 10-vertex-count polylines before being
                    // transformed, just as top-level arcs are.
                    var entityArc = ((Arc)entity).ToPolyline(10);
                    var vStartPoint = GetRotatedPosition(entityArc.Vertexes[0].Location, sinAngle, cosAngle, rotation, scale, startPoint);
                    for (int i = 1; i < entityArc.Vertexes.Count; i++)
                    {
                        var vEndPoint = GetRotatedPosition(entityArc.Vertexes[i].Location, sinAngle, cosAngle, rotation, scale, startPoint);
                        AddLine(dxf, vStartPoint, vEndPoint, entityList);
                        vStartPoint.X = vEndPoint.X;
                        vStartPoint.Y = vEndPoint.Y;
                        vStartPoint.Z = vEndPoint.Z;
                    }
                }
                else if (entity is Insert)
                {
                    var insert = (Insert)entity;
                    // A nested insert is placed at its transformed position. Its scale is the
                    // component-wise product with the parent scale, so mirroring builds up through
                    // each level.
                    var vStartPoint = GetRotatedPosition(insert.Position, sinAngle, cosAngle, rotation, scale, startPoint);
                    var insertScale = new Vector3(scale.X * insert.Scale.X, scale.Y * insert.Scale.Y, scale.Z * insert.Scale.Z);
                    // When the combined Z scale is negative, the nested rotation is subtracted
                    // instead of added. This matches the mirrored rotation form in
                    // GetRotatedPosition. The sum is reduced with % 360 and can stay negative.
                    if (insertScale.Z >= 0)
                        AddInserts(dxf, insert, vStartPoint, (rotation + insert.Rotation) % 360, insertScale, entityList);
                    else
                        AddInserts(dxf, insert, vStartPoint, (rotation - insert.Rotation) % 360, insertScale, entityList);
                }
            }
        }
        private void AddInserts(DxfObject dxf, Insert insert, Vector3 startPoint, double rotation, Vector3 scale, List<EntityObject> entityList)
        {
            // An insert with no Block contributes nothing.
            if (insert.Block != null)
            {
                AddBlocks(dxf, insert.Block, startPoint, rotation % 360, scale, entityList);
            }
        }
        private void AddInserts(DxfObject dxf, List<EntityObject> entityList)
        {
            foreach (var insert in dxf.Document.Inserts)
            {
                // Top-level inserts start from their own position, rotation and scale. The
                // rotation is negated when the Z scale is negative, with the same sign rule used
                // for nested inserts.
                if (insert.Scale.Z >= 0)
                    AddInserts(dxf, insert, insert.Position, (insert.Rotation) % 360, insert.Scale, entityList);
                else
                    AddInserts(dxf, insert, insert.Position, (-insert.Rotation) % 360, insert.Scale, entityList);
            }
        }
        
        /// <summary>
        /// The outline becomes a Line in the default colour, with Y and Z swapped as for every
        /// native object.
        /// </summary>
        private EntityObject GetEntity(OutlineObject outline)
        {
            return new Line(new Vector3(outline.StartPosition.X, outline.StartPosition.Z, outline.StartPosition.Y),
                new Vector3(outline.EndPosition.X, outline.EndPosition.Z, outline.EndPosition.Y));
        }
        private EntityObject GetEntity(PipeObject pipe)
        {
            return new Line(new Vector3(pipe.StartPosition.X, pipe.StartPosition.Z, pipe.StartPosition.Y),
                new Vector3(pipe.EndPosition.X, pipe.EndPosition.Z, pipe.EndPosition.Y), _red);
        }
        private EntityObject GetEntity(HoleObject hole)
        {
            if (hole is CapillaryObject)
            {
                // Holes are drawn as circles: an Ellipse whose two axes both equal the Granularity
                // value. Capillary holes get _orange and other holes get _blue.
                return new Ellipse(new Vector3(hole.StartPosition.X, hole.StartPosition.Z, hole.StartPosition.Y),Zoomer.Singleton.Granularity, Zoomer.Singleton.Granularity, _orange);
            }
            else
            {
                return new Ellipse(new Vector3(hole.StartPosition.X, hole.StartPosition.Z, hole.StartPosition.Y), Zoomer.Singleton.Granularity, Zoomer.Singleton.Granularity, _blue);
            }
        }
        private Text GetEntity(LabelObject label)
        {
            // The label's text and font size come from the label, at its Y/Z-swapped start
            // position.
            return new Text(label.GetText(), new Vector3(label.StartPosition.X, label.StartPosition.Z, label.StartPosition.Y),label.GetFontSize());
        }
        /// <summary>
        /// Draws a detector as a wireframe cube of half-size granularity centred on its Y/Z-swapped
        /// start position. With granularity 5 at (10, 20, 30), the cube spans X 5..15, Y 25..35 and
        /// Z 15..25. point0 to point3 are the lower square and point4 to point7 the upper one. The
        /// twelve lines are the four edges of each square plus four verticals.
        /// </summary>
        private List<EntityObject> GetEntity(DetectorObject detector)
        {
            var list = new List<EntityObject>();
            var granularity = Zoomer.Singleton.Granularity;            
            var point0 = new Vector3(detector.StartPosition.X - granularity, detector.StartPosition.Z - granularity, detector.StartPosition.Y - granularity);
            var point1 = new Vector3(detector.StartPosition.X + granularity, detector.StartPosition.Z - granularity, detector.StartPosition.Y - granularity);
            var point2 = new Vector3(detector.StartPosition.X + granularity, detector.StartPosition.Z + granularity, detector.StartPosition.Y - granularity);
            var point3 = new Vector3(detector.StartPosition.X - granularity, detector.StartPosition.Z + granularity, detector.StartPosition.Y - granularity);
            var point4 = new Vector3(detector.StartPosition.X - granularity, detector.StartPosition.Z - granularity, detector.StartPosition.Y + granularity);
            var point5 = new Vector3(detector.StartPosition.X + granularity, detector.StartPosition.Z - granularity, detector.StartPosition.Y + granularity);
            var point6 = new Vector3(detector.StartPosition.X + granularity, detector.StartPosition.Z + granularity, detector.StartPosition.Y + granularity);
            var point7 = new Vector3(detector.StartPosition.X - granularity, detector.StartPosition.Z + granularity, detector.StartPosition.Y + granularity);
            list.Add(new Line(point0, point1, _red));
            list.Add(new Line(point1, point2, _red));
            list.Add(new Line(point2, point3, _red));
            list.Add(new Line(point3, point0, _red));
            list.Add(new Line(point4, point5, _red));
            list.Add(new Line(point5, point6, _red));
            list.Add(new Line(point6, point7, _red));
            list.Add(new Line(point7, point4, _red));
            list.Add(new Line(point0, point4, _red));
            list.Add(new Line(point1, point5, _red));
            list.Add(new Line(point2, point6, _red));
            list.Add(new Line(point3, point7, _red));
            return list;
        }
    }
}
