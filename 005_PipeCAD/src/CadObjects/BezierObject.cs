/*
 * Models a curved two-point outline that a single middle point bends between start and end. The
 * constructor and each Move method recompute Length from the model coordinates. CreateFigure
 * builds a WPF path and keeps its segment and figure in fields, so later moves can update the
 * drawn curve in place instead of rebuilding it. Drawn positions pass through the snap grid, so
 * the figure can differ from the stored coordinates.
 */
using PipeCAD.ControlForms;
using PipeCAD.Drawings;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using PipeCAD.Core;
using PipeCAD.Misc;
using PipeCAD.Languages;

using System.Windows.Controls;

namespace PipeCAD.CadObjects
{
    public class BezierObject : Cad2ptObject
    {
        /// <summary>
        /// Serves as both control points of the cubic segment; when null, the figure is drawn
        /// straight to the end.
        /// </summary>
        public Coordinate MiddlePoint;
        /// <summary>
        /// Kept after CreateFigure so that MoveMiddlePosition and MoveEndPosition can retarget its
        /// points; while it is null, a move changes only the model.
        /// </summary>
        public BezierSegment _bezier;
        public PathFigure _figure;

        private BezierObject()
        {
        }

        public BezierObject(Coordinate startPos, Coordinate midPos, Coordinate endPos, TreeViewItem layer)
        {
            try
            {
                Layer = layer;
                StartPosition = startPos;
                MiddlePoint = midPos;
                EndPosition = endPos;
                Length = CalculateObjectLength(StartPosition, MiddlePoint, EndPosition);
            }
            catch
            {
            }
        }

        public override CadObject Clone()
        {
            return new BezierObject(StartPosition.Clone(), MiddlePoint.Clone(), EndPosition.Clone(), Layer);
        }

        /// <summary>
        /// Length is the sum of the two straight legs through the middle point, not the arc length
        /// of the curve: start (0,0,0), middle (3,4,0) and end (6,0,0) give 5 + 5 = 10. The base
        /// method rounds each leg to two decimals before they are added.
        /// </summary>
        public double CalculateObjectLength(Coordinate startPosition, Coordinate middlePosition, Coordinate endPosition)
        {
            double returned = 0;

            try
            {
                
                returned += CalculateObjectLength(startPosition, middlePosition);
                returned += CalculateObjectLength(middlePosition, endPosition);
            }
            catch
            {
            }

            return returned;
        }

        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            try
            {
                var drawEnd = Snapgrid.Singleton.MousePosition(EndPosition);
                // Defaulting mid to the end makes both control points coincide with the end, so a
                // curve without a middle point renders as a straight segment.
                Coordinate mid = drawEnd;
                if (MiddlePoint != null)
                {
                    mid = Snapgrid.Singleton.MousePosition(MiddlePoint);
                }
                return CreateFigure(drawPosition, mid, drawEnd);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Passing the end as the middle point turns the two-point base path into a straight
        /// segment.
        /// </summary>
        protected override Shape CreateFigure(Coordinate startPosition, Coordinate endPosition)
        {
            return CreateFigure(startPosition, endPosition, endPosition);
        }

        public Shape CreateFigure(Coordinate startPosition, Coordinate midPosition, Coordinate endPosition)
        {
            Path path = new Path();
            try
            {
                _bezier = new BezierSegment();
                Point p1 = startPosition.GetCoordinateFromView();
                Point p2 = midPosition.GetCoordinateFromView();
                Point p3 = endPosition.GetCoordinateFromView();
                // Both control points take the middle point, so the curve is pulled toward it
                // without passing through it.
                _bezier.Point1 = p2;
                _bezier.Point2 = p2;
                _bezier.Point3 = p3;

                PathGeometry geometry = new PathGeometry();

                geometry.Figures = new PathFigureCollection();

                _figure = new PathFigure();

                _figure.Segments = new PathSegmentCollection();
                _figure.Segments.Add(_bezier);
                _figure.StartPoint = new Point(p1.X, p1.Y);
                geometry.Figures.Add(_figure);

                path.Data = geometry;

            }
            catch
            {
            }

            return path;
        }

        public override void MoveEndPosition(Coordinate endPos)
        {
            try
            {
                Common.ProjectChanged = true;
                EndPosition = endPos.Clone();
                Length = CalculateObjectLength(StartPosition, MiddlePoint, EndPosition);
                // The segment gets the snap-grid position, matching how CreateFigure draws, while
                // Length uses the stored coordinate as given.
                Point p3 = Snapgrid.Singleton.MousePosition(EndPosition).GetCoordinateFromView();
                if (_bezier != null)
                {
                    _bezier.Point3 = p3;
                }
            }
            catch
            {
            }
        }

        public void MoveMiddlePosition(Coordinate middlePos)
        {
            try
            {
                Common.ProjectChanged = true;
                MiddlePoint = middlePos.Clone();
                Length = CalculateObjectLength(StartPosition, MiddlePoint, EndPosition);
                Point p2 = Snapgrid.Singleton.MousePosition(MiddlePoint).GetCoordinateFromView();
                if (_bezier != null)
                {
                    // Both control points must move together to keep the shape that CreateFigure
                    // produces.
                    _bezier.Point2 = p2;
                    _bezier.Point1 = p2;
                }
            }
            catch
            {
            }
        }

        public override void MoveStartPosition(Coordinate startPos)
        {
            try
            {
                Common.ProjectChanged = true;
                StartPosition = startPos.Clone();
                Length = CalculateObjectLength(StartPosition, MiddlePoint, EndPosition);
                Point p1 = Snapgrid.Singleton.MousePosition(StartPosition).GetCoordinateFromView();
                // Unlike the base version, which clears and redraws, this moves the start by
                // updating the existing figure's StartPoint.
                if (_figure != null)
                {
                    _figure.StartPoint = p1;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the outline palette and sets no Fill, so the open path shows only as a line.
        /// </summary>
        public override void PaintObject()
        {
            try
            {
                SolidColorBrush color;
                if (IsSelected || IsMouseOver)
                {
                    color = ObjectColors.Instance.Outline.Highlighted;
                }
                else
                {
                    color = ObjectColors.Instance.Outline.DefaultColor;
                }

                if (DrawingFigure != null)
                {
                    DrawingFigure.StrokeThickness = ObjectColors.Instance.Outline.StrokeThickness;
                    DrawingFigure.Stroke = color;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Detects the delta the same way as the base class, but also shifts the middle point so
        /// the whole curve translates without changing shape; Length therefore stays valid.
        /// </summary>
        public override void MoveAlong3D()
        {
            try
            {
                Coordinate newline = null;
                Coordinate delta = null;
                if (Snapgrid.Singleton.NonSelectedMouseMoveXYZPosition(StartPosition, ref newline))
                {
                    delta = StartPosition.GetDelta(newline);
                }
                else if (Snapgrid.Singleton.NonSelectedMouseMoveXYZPosition(EndPosition, ref newline))
                {
                    delta = EndPosition.GetDelta(newline);
                }
                if (delta != null)
                {
                    StartPosition.AddDelta(delta);
                    MiddlePoint.AddDelta(delta);
                    EndPosition.AddDelta(delta);
                }
            }
            catch
            {
            }
        }
    }
}
