/*
 * Shows an imported DXF drawing on the canvas as a rectangle outline with a bitmap of the drawing
 * inside it, placed by a start and an end coordinate and sized by a scale factor. CreateFigure
 * works out the rectangle from the two corners, then ParseImage draws the document's lines, texts,
 * polylines, lightweight polylines, circles, ellipses, arcs and inserts into one DrawingVisual and
 * renders it to a frozen bitmap, which AddImage then wraps in an Image inset inside the rectangle.
 * Each DXF point takes the same path: GetCoordinateFromVector shifts it by the document minimums
 * and multiplies by Scale times zoom/100, and GetCoordinateFromView projects that for the current
 * view with Y flipped. Inserts recurse through their blocks, carrying rotation and scale down each
 * level. The bitmap reflects the Scale, zoom, view and Opacity in effect when ParseImage last ran.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CustomDXF;
using CustomDXF.Blocks;
using CustomDXF.Entities;
using PipeCAD.Core;
using PipeCAD.Drawings;
using PipeCAD.Misc;
using Ellipse = CustomDXF.Entities.Ellipse;
using Line = CustomDXF.Entities.Line;
using Point = System.Windows.Point;

namespace PipeCAD.CadObjects
{
    /// <summary>
    /// A two-point canvas object whose end position follows from the start position and the
    /// document's extent times Scale and zoom, not from free dragging.
    /// </summary>
    public class DxfObject : Cad2ptObject
    {
        /// <summary>
        /// The parsed DXF content; it is shared by reference with clones and read on every render
        /// and resize.
        /// </summary>
        public DxfDocument Document;
        public PathFigure Figure;
        /// <summary>
        /// Multiplier from DXF units to view units, applied together with Zoom/100; MoveScale
        /// divides by the current value, so it should stay non-zero.
        /// </summary>
        public double      Scale;
        
        /// <summary>
        /// Within this class these three are only copied by Clone.
        /// </summary>
        public double DrawingWidth;
        public double DrawingHeight;
        public double DrawingDepth;
        /// <summary>
        /// Size in drawing units, recomputed by CreateFigure from the rectangle's on-screen size,
        /// granularity and zoom.
        /// </summary>
        public double Width;
        public double Height;
        /// <summary>
        /// Applied to a clone of the outline brush that the pen uses in ParseImage, so it fades the
        /// drawn DXF lines rather than the rectangle.
        /// </summary>
        public double Opacity;
        

       
        /// <summary>
        /// The last Image built by AddImage; GetImage and GetAuxControl hand back this same
        /// instance.
        /// </summary>
        private Image _image;
        /// <summary>
        /// Frozen render produced by ParseImage; AddImage builds nothing while it is null.
        /// </summary>
        private BitmapSource _bitmapImage;

        /// <summary>
        /// Leaves Scale at zero, unlike the public constructor.
        /// </summary>
        private DxfObject() : base()
        {}

        public DxfObject(Coordinate startPos, TreeViewItem layer)
        {
            // Scale starts at 1 so the first MoveScale call divides by 1, and the end is a
            // separate copy of the start so moving one does not move the other.
            Scale = 1;
            Layer = layer;
            StartPosition = startPos;
            EndPosition = StartPosition.Clone();
        }

        /// <summary>
        /// The new object shares Document and Layer but gets no figure, bitmap or image, so it must
        /// be rendered again before it shows anything.
        /// </summary>
        public override CadObject Clone()
        {
            return new DxfObject(StartPosition.Clone(), Layer)
            {
                Document = Document, Scale = Scale, EndPosition = EndPosition.Clone(), Opacity = Opacity,
                DrawingWidth = DrawingWidth, DrawingHeight = DrawingHeight, DrawingDepth = DrawingDepth, Width = Width, Height = Height
            };
        }

        /// <summary>
        /// Rescales the object about its start corner by taking the current extent back to scale 1
        /// and multiplying by the new scale. Exceptions are swallowed, leaving Scale and the end as
        /// they were if the failure comes before they are set.
        /// </summary>
        public void MoveScale(double scale)
        {
            try
            {
                // Example: start (0,0,0), end (100,50,0), Scale 1 and new scale 2 give dX 100 and
                // dY 50, so the new end is (200,100,0).
                var dX = (EndPosition.X - StartPosition.X) / Scale;
                var dY = (EndPosition.Y - StartPosition.Y) / Scale;
                var dZ = (EndPosition.Z - StartPosition.Z) / Scale;

                var newX = StartPosition.X + dX * scale;
                var newY = StartPosition.Y + dY * scale;
                var newZ = StartPosition.Z + dZ * scale;

                // Scale is stored before the move so any later render of the figure uses the new
                // factor.
                Scale = scale;

                MoveEndPosition(new Coordinate(newX, newY, newZ));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves the start corner and rebuilds the end corner from the document's size instead of
        /// keeping the old offset, so the extent always tracks Scale and zoom.
        /// </summary>
        public override void MoveStartPosition(Coordinate startPos)
        {
            try
            {
                Common.ProjectChanged = true;
                StartPosition.GetDelta(startPos);
                StartPosition = startPos.Clone();
                // Extent in view units, e.g. DocSize.Width 200, Scale 0.5, Zoom 100 gives 100
                // before GetNearestPosition is applied; the same sizing by Scale*Zoom/100 is used
                // by GetCoordinateFromVector.
                var delta = Snapgrid.Singleton.GetNearestPosition(new Coordinate(Document.DocSize.Width* Scale*Zoomer.Singleton.Zoom/100, Document.DocSize.Height* Scale * Zoomer.Singleton.Zoom/100, Document.DocSize.Depth * Scale * Zoomer.Singleton.Zoom / 100));
                EndPosition = StartPosition.AddDelta(delta);
            }
            catch
            {
                // Do nothing here.
            }
        }

        /// <summary>
        /// Converts the snapped position to mouse space and tests it against the rectangle's edges,
        /// which are its top-left margin plus width and height; any exception, such as a missing
        /// figure, counts as a miss.
        /// </summary>
        public bool IsPointOnLabel(Coordinate snapPosition)
        {
            try
            {
                var point1 = Snapgrid.Singleton.GetMouseFromCoordinate(snapPosition);
                var point2 = new Point(DrawingFigure.Margin.Left, DrawingFigure.Margin.Top);
                var point3 = new Point(DrawingFigure.Margin.Left + DrawingFigure.Width, DrawingFigure.Margin.Top + DrawingFigure.Height);
                if (IsValueBetween(point1.X, point2.X, point3.X) && IsValueBetween(point1.Y, point2.Y, point3.Y))
                    return true;
            }
            catch
            {
                // Do nothing here.
            }
            return false;
        }

        /// <summary>
        /// Builds the outline rectangle and, as a side effect, re-renders the bitmap at the
        /// rectangle's pixel size, so each call to this method is also a full DXF redraw.
        /// </summary>
        protected override System.Windows.Shapes.Shape CreateFigure(Coordinate startPosition, Coordinate endPosition)
        {
            try
            {
                // Setup the Rectangle
                var rectangle1 = new System.Windows.Shapes.Rectangle
                {
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left,
                };

                double dX = 0, dY = 0, left = 0, top = 0;
               
                // GetDrawPositions fills in the signed extents and the top-left offset through the
                // ref arguments.
                GetDrawPositions(startPosition,endPosition, ref dX, ref dY, ref left, ref top);

                dX = Math.Abs(dX);
                dY = Math.Abs(dY);
                // In the 3D view GetCoordinateFromView adds depth to both X and Y, so the box
                // grows by the depth extent on both axes to hold the projection.
                if (PiperunManager.Singleton.CurrentView == Common.View.THREED_VIEW)
                {
                    var dZ = Math.Abs(endPosition.Z - startPosition.Z);
                    dX += dZ;
                    dY += dZ;
                }

                // A zero width or height would give an empty bitmap, so no figure is produced; the
                // wait cursor has not been set yet at this point.
                if (dX == 0 || dY == 0)
                {
                    return null;
                }

                // Renders at the rectangle's size, with fractions cut off when ParseImage casts to
                // int.
                ParseImage(dX, dY);

                rectangle1.Margin = new Thickness(left, top, 0, 0);
                rectangle1.Width = Math.Abs(dX);
                rectangle1.Height = Math.Abs(dY);
                // Example: a rectangle 300 wide with Granularity 2 and Zoom 60 gives 300*10*2/60 =
                // 100.
                Width = rectangle1.Width * 10 * Zoomer.Singleton.Granularity / (Zoomer.Singleton.Zoom);
                Height = rectangle1.Height * 10 * Zoomer.Singleton.Granularity / (Zoomer.Singleton.Zoom);
                return rectangle1;
            }
            catch
            {
                // ParseImage sets the wait cursor before drawing, so a failure inside it would
                // otherwise leave the cursor stuck.
                Mouse.OverrideCursor = Cursors.Arrow;
                return null;
            }
        }

        /// <summary>
        /// Draws every supported entity list of the document into one visual, in the order lines,
        /// text, polylines, lightweight polylines, circles, ellipses, arcs, inserts, then renders
        /// it to a bitmap; any exception propagates with the wait cursor still set.
        /// </summary>
        public void ParseImage(double width, double height)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            
            var canvas1 = new Canvas();
            var drawingVisual = new DrawingVisual();
            var dc = drawingVisual.RenderOpen();
            // Cloned so setting Opacity does not change the shared outline color.
            var brush = ObjectColors.Instance.Outline.DefaultColor.Clone();
            brush.Opacity = Opacity;
            var pen = new Pen(brush, 1);
            // Freezing lets the same pen be reused for every draw call at lower cost.
            pen.Freeze();
            AddLines(dc, pen);
            AddText(dc, pen);
            AddPolylines(dc, pen);
            AddLwPolylines(dc, pen);
            AddCircles(dc, pen);
            AddEllipse(dc, pen);
            AddArcs(dc, pen);
            AddInserts(dc, pen);
            // The drawing context has to be closed before rendering, because the visual's content
            // is committed on Close.
            dc.Close();
            // At 96 DPI one device-independent unit maps to one pixel, so view coordinates map
            // directly onto bitmap pixels.
            var bmp = new RenderTargetBitmap((int)width, (int)height, 96, 96, PixelFormats.Default);
            bmp.Render(drawingVisual);
            bmp.Freeze();
            _bitmapImage = bmp;

            // Reached only on success; the caller's catch is what resets the cursor on failure.
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        protected override UIElement AddAuxControl()
        {
            return AddImage();
        }

        protected override UIElement GetAuxControl()
        {
            return GetImage();
        }

        public BitmapSource GetBitmapImage()
        {
            return _bitmapImage;
        }

        public Image GetImage()
        {
            return _image;
        }

        /// <summary>
        /// Wraps the rendered bitmap in a new Image inset 5 units inside the rectangle on each
        /// side, so it needs both ParseImage and the figure to exist first; any failure returns
        /// null.
        /// </summary>
        public Image AddImage()
        {
            try
            {
                if (_bitmapImage != null)
                {
                    _image = new Image();
                    _image.Source = _bitmapImage;
                    _image.HorizontalAlignment = HorizontalAlignment.Left;
                    _image.VerticalAlignment = VerticalAlignment.Top;
                    // The 10-unit reduction matches the 5-unit inset on both sides, e.g. a 200 by
                    // 120 rectangle gives a 190 by 110 image.
                    _image.Width = DrawingFigure.Width - 10;
                    _image.Height = DrawingFigure.Height - 10;
                    _image.Margin = new Thickness(DrawingFigure.Margin.Left + 5, DrawingFigure.Margin.Top + 5, DrawingFigure.Margin.Right - 5, DrawingFigure.Margin.Bottom - 5);
                    return _image;
                }
            }
            catch
            {
                
            }
            return null;
        }

        /// <summary>
        /// Only stores a copy; it does not re-render or re-check the extent, unlike
        /// MoveStartPosition.
        /// </summary>
        public override void MoveEndPosition(Coordinate endPos)
        {
            EndPosition = endPos.Clone();
        }

        /// <summary>
        /// Picks the highlighted or default outline colors, and fills the rectangle with a clone of
        /// the matching brush at 0.4 opacity so the shared brush keeps its own opacity.
        /// </summary>
        public override void PaintObject()
        {
            try
            {
                SolidColorBrush f;
                SolidColorBrush brush;
                if (IsSelected || IsMouseOver)
                {
                    brush = ObjectColors.Instance.Outline.Highlighted;
                    f = ObjectColors.Instance.Outline.HighlightedBrush.Clone();
                }
                else
                {
                    brush = ObjectColors.Instance.Outline.DefaultColor;
                    f = ObjectColors.Instance.Outline.DefaultBrush.Clone();
                }

                if (DrawingFigure != null)
                {
                    DrawingFigure.StrokeThickness = ObjectColors.Instance.Outline.StrokeThickness;
                    DrawingFigure.Stroke = brush;
                    f.Opacity = 0.4;
                    DrawingFigure.Fill = f;
                }
            }
            catch
            {
                // Do nothing here.
            }
        }



        /// <summary>
        /// Projects a coordinate that is already in scaled view units onto the 2D bitmap for the
        /// active view, rounding both results to one decimal.
        /// </summary>
        public System.Windows.Point GetCoordinateFromView(Coordinate coordinate)
        {
            double X, Y;
            var x1 = coordinate.X;
            // Flips the vertical axis: with DocSize.Height 100, Scale 1 and Zoom 100, a coordinate
            // Y of 30 lands at 70 from the top.
            var y1 = Document.DocSize.Height * Scale * Zoomer.Singleton.Zoom/100 - coordinate.Y;
            // Depth is also flipped so the side view runs from the far face.
            var z1 = Document.DocSize.Depth * Scale * Zoomer.Singleton.Zoom/100 - coordinate.Z;
            var z2 = coordinate.Z;
            switch (PiperunManager.Singleton.CurrentView)
            {
                case Common.View.FRONT_VIEW:
                    // Front view uses X across and flipped Y down.
                    X = Math.Round(x1, 1);
                    Y = Math.Round(y1, 1);
                    break;
                case Common.View.SIDE_VIEW:
                    // Side view uses flipped depth across.
                    X = Math.Round(z1, 1);
                    Y = Math.Round(y1, 1);
                    break;
                case Common.View.THREED_VIEW:
                    // 3D view is an oblique projection that adds flipped depth to X and raw depth
                    // to Y, which is why CreateFigure widens the box by the depth extent.
                    X = Math.Round(x1 + z1, 1);
                    Y = Math.Round(y1 + z2, 1);
                    break;
                default:
                    // Any other view uses X across and raw Z down.
                    X = Math.Round(x1, 1);
                    Y = Math.Round(z2, 1);
                    break;
            }
            return new System.Windows.Point(X, Y);
        }
        /// <summary>
        /// Moves a DXF point so the document's minimum corner becomes the origin, and scales it by
        /// Scale*Zoom/100.
        /// </summary>
        private Coordinate GetCoordinateFromVector(Vector3 vector)
        {
            var dfZoomAndScale = Scale * Zoomer.Singleton.Zoom / 100;
            // The DXF Z becomes the coordinate's Y and the DXF Y becomes its Z. Example: vector
            // (150,20,5), minimums (50,0,0), Scale 2, Zoom 50 give (100,5,20).
            return new Coordinate((vector.X - Document.DocSize.MinX) * dfZoomAndScale, (vector.Z - Document.DocSize.MinZ) * dfZoomAndScale, (vector.Y - Document.DocSize.MinY) * dfZoomAndScale);
        }
        /// <summary>
        /// 2D overload: the coordinate's Y is 0 and the point's Y goes into Z.
        /// </summary>
        private Coordinate GetCoordinateFromVector(Vector2 vector)
        {
            var dfZoomAndScale = Scale * Zoomer.Singleton.Zoom / 100;
            return new Coordinate((vector.X - Document.DocSize.MinX) * dfZoomAndScale, 0, (vector.Y - Document.DocSize.MinY) * dfZoomAndScale);
        }
        /// <summary>
        /// Applies an insert's scale and rotation to a block-local point and then translates by the
        /// insert point. Magnitudes are scaled first, then rotated in the XY plane, then flipped
        /// per negative axis. The rotation argument is not read; only the passed sine and cosine
        /// are.
        /// </summary>
        private Vector3 GetRotatedPosition(Vector3 position, double sinAngle, double cosAngle, double rotation, Vector3 scale, Vector3 startPoint)
        {
            // Example: point (1,0,0), scale (1,1,1), sine 1 and cosine 0 (90 degrees) give (0,1,0)
            // before the translation.
            var posX = position.X * Math.Abs(scale.X);
            var posY = position.Y * Math.Abs(scale.Y);
            var dfRotationX = posX * cosAngle - posY * sinAngle;
            var dfRotationY = posY * cosAngle + posX * sinAngle;
            var dfRotationZ = position.Z * Math.Abs(scale.Z);
            // A negative Z scale rotates the other way and negates X; the same example then gives
            // (0,-1).
            if (scale.Z < 0)
            {
                dfRotationX = -(posX * cosAngle + posY * sinAngle);
                dfRotationY = (posY * cosAngle - posX * sinAngle);
            }
            // Negative X or Y scales mirror the already rotated result on that axis.
            if (scale.X < 0)
            {
                dfRotationX = -dfRotationX;
            }
            if (scale.Y < 0)
            {
                dfRotationY = -dfRotationY;
            }
            return new Vector3(dfRotationX + startPoint.X, dfRotationY + startPoint.Y, dfRotationZ + startPoint.Z);
        }

        /// <summary>
        /// 2D overload with the same transform; the point has no Z, so the result takes its Z only
        /// from the translation.
        /// </summary>
        private Vector3 GetRotatedPosition(Vector2 position, double sinAngle, double cosAngle, double rotation, Vector3 scale, Vector3 startPoint)
        {
            var posX = position.X * Math.Abs(scale.X);
            var posY = position.Y * Math.Abs(scale.Y);
            var dfRotationX = posX * cosAngle - posY * sinAngle;
            var dfRotationY = posY * cosAngle + posX * sinAngle;
            var dfRotationZ = (double)0;
            if (scale.Z < 0)
            {
                dfRotationX = -(posX * cosAngle + posY * sinAngle);
                dfRotationY = (posY * cosAngle - posX * sinAngle);
            }
            if (scale.X < 0)
            {
                dfRotationX = -dfRotationX;
            }
            if (scale.Y < 0)
            {
                dfRotationY = -dfRotationY;
            }
            return new Vector3(dfRotationX + startPoint.X, dfRotationY + startPoint.Y, dfRotationZ + startPoint.Z);
        }

        /// <summary>
        /// Converts both ends through document space and the active view, skipping segments that
        /// collapse to one point after the 0.1 rounding.
        /// </summary>
        private void DrawLine(DrawingContext dc, Pen pen, Vector3 vStartPoint, Vector3 vEndPoint)
        {
            var startPoint = GetCoordinateFromVector(vStartPoint);
            var endPoint = GetCoordinateFromVector(vEndPoint);
            var coordStart = GetCoordinateFromView(startPoint);
            var coordEnd = GetCoordinateFromView(endPoint);
            
            if ((coordStart.X == coordEnd.X) && (coordStart.Y == coordEnd.Y)) return;
            dc.DrawLine(pen, coordStart, coordEnd);
        }
        /// <summary>
        /// Draws the string at its projected position with its own style font in black. The text
        /// height is used as the font size without Scale or zoom, so text does not grow with the
        /// drawing. The pen is not read.
        /// </summary>
        private void DrawText(DrawingContext dc, Pen pen, Text dxfText, Vector3 vStartPoint)
        {
            var point1 = GetCoordinateFromVector(vStartPoint);
            var coordStart = GetCoordinateFromView(point1);
            var text = new FormattedText(dxfText.Value, CultureInfo.GetCultureInfo("en-US"), System.Windows.FlowDirection.LeftToRight, new Typeface(dxfText.Style.FontName), dxfText.Height, Brushes.Black);
            dc.DrawText(text, coordStart);
        }
        /// <summary>
        /// Draws consecutive vertex pairs starting from the given point, without closing the shape;
        /// a point that rounds onto the previous one is skipped but still becomes the next
        /// segment's start.
        /// </summary>
        private void DrawPolyline(DrawingContext dc, Pen pen, Polyline dxfPolyline, Vector3 vStartPoint)
        {
            var startPointCoordinate = GetCoordinateFromVector(vStartPoint);
            var startPoint = GetCoordinateFromView(startPointCoordinate);
            for (var i = 1; i < dxfPolyline.Vertexes.Count; i++)
            {
                var endPointCoordinate = GetCoordinateFromVector(dxfPolyline.Vertexes[i].Location);
                var endPoint = GetCoordinateFromView(endPointCoordinate);
                if ((startPoint.X != (endPoint.X)) || (startPoint.Y != (endPoint.Y)))
                {
                    dc.DrawLine(pen, startPoint, endPoint);
                }
                startPoint.X = endPoint.X;
                startPoint.Y = endPoint.Y;
            }
        }
        /// <summary>
        /// Same walk as DrawPolyline for 2D vertices, remembering the first projected point so an
        /// optional final segment can close the loop.
        /// </summary>
        private void DrawLwPolyline(DrawingContext dc, Pen pen, LwPolyline dxfPolyline, Vector2 vStartPoint, bool drawLastSegment = true)
        {
            var startPointCoordinate = GetCoordinateFromVector(vStartPoint);
            var startPoint = GetCoordinateFromView(startPointCoordinate);
            var firstPoint = new Point(startPoint.X, startPoint.Y);
            for (var i = 1; i < dxfPolyline.Vertexes.Count; i++)
            {
                var endPointCoordinate = GetCoordinateFromVector(dxfPolyline.Vertexes[i].Location);
                var endPoint = GetCoordinateFromView(endPointCoordinate);
                if ((startPoint.X != (endPoint.X)) || (startPoint.Y != (endPoint.Y)))
                {
                    dc.DrawLine(pen, startPoint, endPoint);
                }
                startPoint.X = endPoint.X;
                startPoint.Y = endPoint.Y;
            }
            // The closing segment is drawn even when it has zero length; arcs pass false here so
            // they stay open.
            if (drawLastSegment) dc.DrawLine(pen, startPoint, firstPoint);
        }

        /// <summary>
        /// Radius is scaled by Scale and zoom the same way as positions, e.g. radius 10, Scale 1,
        /// Zoom 200 draws a radius of 20; a scaled radius that is not positive is skipped.
        /// </summary>
        private void DrawCircle(DrawingContext dc, Pen pen, Circle dxfCircle, Vector3 centerPoint)
        {
            var v = GetCoordinateFromVector(centerPoint);
            var center = GetCoordinateFromView(v);
            if (dxfCircle.Radius * Scale > 0)
                dc.DrawEllipse(null, pen, center, dxfCircle.Radius * Scale * Zoomer.Singleton.Zoom / 100, dxfCircle.Radius * Scale * Zoomer.Singleton.Zoom / 100);
        }
        /// <summary>
        /// Draws an axis-aligned ellipse whose radii are half the major and minor axes, scaled like
        /// positions; only the minor axis is tested for a positive size.
        /// </summary>
        private void DrawEllipse(DrawingContext dc, Pen pen, Ellipse dxfEllipse, Vector3 centerPoint)
        {
            var v = GetCoordinateFromVector(centerPoint);
            var center = GetCoordinateFromView(v);
            var dia = dxfEllipse.MinorAxis;
            if (dia * Scale > 0)
                dc.DrawEllipse(null, pen, center, dxfEllipse.MajorAxis / 2 * Scale * Zoomer.Singleton.Zoom / 100, dxfEllipse.MinorAxis / 2 * Scale * Zoomer.Singleton.Zoom / 100);
        }
        private void AddLines(DrawingContext dc, Pen pen)
        {
            foreach (var dxfLine in Document.Lines)
            {
                DrawLine(dc, pen, dxfLine.StartPoint, dxfLine.EndPoint);
            }
        }
        private void AddText(DrawingContext dc, Pen pen)
        {
            foreach (var dxfText in Document.Texts)
            {
                DrawText(dc, pen, dxfText, dxfText.Position);
            }
        }
        private void AddPolylines(DrawingContext dc, Pen pen)
        {
            foreach (var dxfPolyline in Document.Polylines)
            {
                // Vertex 0 supplies the start point, so a polyline without vertices throws here
                // and ends ParseImage.
                DrawPolyline(dc, pen, dxfPolyline, dxfPolyline.Vertexes[0].Location);
            }
        }
        private void AddLwPolylines(DrawingContext dc, Pen pen)
        {
            foreach (var dxfPolyline in Document.LwPolylines)
            {
                // The closing segment follows the polyline's own closed flag.
                DrawLwPolyline(dc, pen, dxfPolyline, dxfPolyline.Vertexes[0].Location, dxfPolyline.IsClosed);
            }
        }
        private void AddCircles(DrawingContext dc, Pen pen)
        {
            foreach (var dxfCircle in Document.Circles)
            {
                // Outside the 3D view the circle is drawn as a true circle.
                if (PiperunManager.Singleton.CurrentView != Common.View.THREED_VIEW)
                {
                    DrawCircle(dc, pen, dxfCircle, dxfCircle.Center);
                }
                else
                {
                    // In the 3D view the circle is turned into a closed polyline so each of its
                    // points goes through the oblique projection and it comes out skewed like the
                    // rest.
                    var polyLineCircle = dxfCircle.ToPolyline(30);
                    DrawLwPolyline(dc, pen, polyLineCircle, polyLineCircle.Vertexes[0].Location);
                }
            }
        }
        private void AddEllipse(DrawingContext dc, Pen pen)
        {
            foreach (var dxfEllipse in Document.Ellipses)
            {
                DrawEllipse(dc, pen, dxfEllipse, dxfEllipse.Center);
            }
        }
        private void AddArcs(DrawingContext dc, Pen pen)
        {
            foreach (var dxfArc in Document.Arcs)
            {
                // Arcs are turned into polylines and drawn open.
                var dxfArcPolyline = dxfArc.ToPolyline(10);
                DrawLwPolyline(dc, pen, dxfArcPolyline, dxfArcPolyline.Vertexes[0].Location, false);
            }
        }

        private void AddBlocks(DrawingContext dc, Pen pen)
        {
            foreach (var dxfBlock in Document.Blocks)
            {
                double x = dxfBlock.Position.X, y = dxfBlock.Position.Y, z = dxfBlock.Position.Z;
                var blockStartPosition = new Vector3(x,y,z);
                AddBlocks(dc, pen, dxfBlock, blockStartPosition, 0, new Vector3(1, 1, 1));
            }
        }
        /// <summary>
        /// Draws one block's entities with the rotation (in degrees), scale and insert point
        /// accumulated from the inserts above it. Entity types not tested below, such as text, are
        /// not drawn from blocks.
        /// </summary>
        private void AddBlocks(DrawingContext dc, Pen pen, Block block, Vector3 startPoint, double rotation, Vector3 scale)
        {
            var rA = Math.PI * rotation / 180.0;
            // The local names are crossed: cosAngle holds the sine and sinAngle the cosine, and
            // they are passed into GetRotatedPosition's sine and cosine parameters in that crossed
            // order, so the rotation gets the right values.
            var cosAngle = Math.Sin(rA);
            var sinAngle = Math.Cos(rA);
            
            foreach (var dxfEntity in block.Entities)
            {
                if (dxfEntity is Line)
                {
                    var dxfLine = (Line)dxfEntity;
                    // Transformed points stay in DXF units; DrawLine then applies the document
                    // offset, Scale, zoom and view.
                    var startPos = GetRotatedPosition(dxfLine.StartPoint, cosAngle, sinAngle, rotation, scale, startPoint);
                    var endPos = GetRotatedPosition(dxfLine.EndPoint, cosAngle, sinAngle, rotation, scale, startPoint);
                    
                    DrawLine(dc, pen, startPos, endPos);
                }
                else if (dxfEntity is Circle)
                {
                    // Only the center is transformed; the radius is used as stored, without the
                    // insert's scale.
                    var dxfCircle = (Circle)dxfEntity;
                    var place = GetRotatedPosition(dxfCircle.Center, cosAngle, sinAngle, rotation, scale, startPoint);
                    DrawCircle(dc, pen, dxfCircle, place);
                }
                else if (dxfEntity is Ellipse)
                {
                    var dxfEllipse = (Ellipse)dxfEntity;
                    var place = GetRotatedPosition(dxfEllipse.Center, cosAngle, sinAngle, rotation, scale, startPoint);
                    DrawEllipse(dc, pen, dxfEllipse, place);
                }
                else if (dxfEntity is Polyline)
                {
                    var dxfPolyline = (Polyline)dxfEntity;
                    var startPos = GetRotatedPosition(dxfPolyline.Vertexes[0].Location, cosAngle, sinAngle, rotation, scale, startPoint);
                    for (var i = 1; i < dxfPolyline.Vertexes.Count; i++)
                    {
                        var endPos = GetRotatedPosition(dxfPolyline.Vertexes[i].Location, cosAngle, sinAngle, rotation, scale, startPoint);
                        DrawLine(dc, pen, startPos, endPos);
                        // Components are copied one by one so the next segment starts where this
                        // one ended.
                        startPos.X = endPos.X;
                        startPos.Y = endPos.Y;
                        startPos.Z = endPos.Z;
                    }
                }
                else if (dxfEntity is LwPolyline)
                {
                    var dxfPolyline = (LwPolyline)dxfEntity;
                    var startPos = GetRotatedPosition(dxfPolyline.Vertexes[0].Location, cosAngle, sinAngle, rotation, scale, startPoint);
                    for (var i = 1; i < dxfPolyline.Vertexes.Count; i++)
                    {
                        var endPos = GetRotatedPosition(dxfPolyline.Vertexes[i].Location, cosAngle, sinAngle, rotation, scale, startPoint);
                        DrawLine(dc, pen, startPos, endPos);
                        startPos.X = endPos.X;
                        startPos.Y = endPos.Y;
                        startPos.Z = endPos.Z;
                    }
                }
                else if (dxfEntity is Arc)
                {
                    var dxfArc = (Arc)dxfEntity;
                    var count = 10;
                    var dxfArcPolyline = dxfArc.ToPolyline(count);
                    var startPos = GetRotatedPosition(dxfArcPolyline.Vertexes[0].Location, cosAngle, sinAngle, rotation, scale, startPoint);
                    for (var i = 1; i < dxfArcPolyline.Vertexes.Count; i++)
                    {
                        var endPos = GetRotatedPosition(dxfArcPolyline.Vertexes[i].Location, cosAngle, sinAngle, rotation, scale, startPoint);
                        DrawLine(dc, pen, startPos, endPos);
                        startPos.X = endPos.X;
                        startPos.Y = endPos.Y;
                        startPos.Z = endPos.Z;
                    }
                }
                else if (dxfEntity is Insert)
                {
                    var dxfInsert = (Insert)dxfEntity;
                    var placeTest1 = GetRotatedPosition(dxfInsert.Position, cosAngle, sinAngle, rotation, scale, startPoint);

                    // Nested scales multiply, e.g. an outer X scale of 2 and an inner one of -1
                    // give -2, which mirrors the inner block.
                    var scale1 = new Vector3(scale.X * dxfInsert.Scale.X, scale.Y * dxfInsert.Scale.Y, scale.Z * dxfInsert.Scale.Z);
                    // Under a negative combined Z scale the inner rotation is subtracted, matching
                    // the reversed turn in GetRotatedPosition.
                    if (scale1.Z >= 0)
                    {
                        AddInserts(dc, pen, dxfInsert, placeTest1, (rotation + dxfInsert.Rotation) % 360, scale1);
                    }
                    else
                    {
                        AddInserts(dc, pen, dxfInsert, placeTest1, (rotation - dxfInsert.Rotation) % 360, scale1);
                    }

                }
                
            }
        }
        /// <summary>
        /// Inserts that have no block are skipped, and the rotation is reduced modulo 360 again
        /// before the block is drawn.
        /// </summary>
        private void AddInserts(DrawingContext dc, Pen pen, Insert insert, Vector3 startPoint, double rotation, Vector3 scale)
        {
            if (insert.Block != null)
            {
                AddBlocks(dc, pen, insert.Block, startPoint, rotation % 360, scale);
            }
        }
        /// <summary>
        /// Starts each top-level insert with its own position, rotation and scale. Example: a
        /// rotation of 450 becomes 90, or -90 when the Z scale is negative.
        /// </summary>
        private void AddInserts(DrawingContext dc, Pen pen)
        {
            foreach (var dxfInsert in Document.Inserts)
            {
                if (dxfInsert.Scale.Z >= 0)
                {
                    AddInserts(dc, pen, dxfInsert, dxfInsert.Position, (dxfInsert.Rotation % 360), dxfInsert.Scale);
                }
                else
                {
                    AddInserts(dc, pen, dxfInsert, dxfInsert.Position, -(dxfInsert.Rotation % 360), dxfInsert.Scale);
                }
            }
        }
    }
}
