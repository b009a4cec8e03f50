/*
 * Implements the dashed rubber-band rectangle used to select objects by dragging. The start stays
 * fixed while MoveEndPosition resizes the drawn rectangle from grid-snapped corners in the current
 * view. SelectObjectsInSelection then clears the selection and picks either the object under a
 * click or every object inside the normalised box.
 */
using System;
using System.Windows.Shapes;
using PipeCAD.Misc;
using System.Windows.Media;
using PipeCAD.Drawings;
using PipeCAD.Core;

namespace PipeCAD.CadObjects
{
    public class CursorObject : Cad2ptObject
    {
        private CursorObject()
        {

        }

        public CursorObject(Coordinate startPos, Coordinate endPos)
        {
            StartPosition = startPos;
            EndPosition = endPos;
            Layer = PiperunManager.Singleton.CurrentPipe;
        }

        /// <summary>
        /// Returns the same instance, not a copy, so callers share one rectangle.
        /// </summary>
        public override CadObject Clone()
        {
            return this;
        }

        protected override Shape CreateFigure(Coordinate startPosition, Coordinate endPosition)
        {
            try
            {
                // Width and height assume the end lies right of and below the start. WPF rejects
                // negative sizes, and the catch then returns null.
                Shape figure = new Rectangle()
                {
                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    Width = endPosition.X -startPosition.X ,
                    Height = endPosition.Y - startPosition.Y,
                    Margin = new System.Windows.Thickness(startPosition.X, startPosition.Y, 0, 0)
                };
                return figure;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override void PaintObject()
        {
            SolidColorBrush forecolor = new SolidColorBrush(Colors.Black);
            
            DrawingFigure.StrokeDashArray = new DoubleCollection();
            DrawingFigure.StrokeDashArray.Add(3);
            DrawingFigure.StrokeThickness = 2;
            DrawingFigure.Stroke = forecolor;
        }

        public override void MoveEndPosition(Coordinate endPos)
        {
            try
            {
                EndPosition = endPos.Clone();
                Coordinate p1 = Snapgrid.Singleton.MousePosition(StartPosition);
                Coordinate p2 = Snapgrid.Singleton.MousePosition(EndPosition);
                // Each view maps two world axes to the screen: side uses Z across and Y vertical,
                // plan uses X across and Z vertical, and other views use X and Y. In every case
                // the corner takes the smaller snapped value on each axis and the size takes the
                // absolute span. For example, plan with p1 (X 10, Z 50) and p2 (X 40, Z 20) gives
                // w 30, h 30 and corner (10, 20).
                double w, h, x, y;
                switch (PiperunManager.Singleton.CurrentView)
                {
                    case Common.View.SIDE_VIEW:
                        w = p2.Z - p1.Z;
                        h = -(p2.Y - p1.Y);
                        x = (w > 0) ? p1.Z : p2.Z;
                        y = (h > 0) ? p2.Y : p1.Y;
                        break;

                    case Common.View.PLAN_VIEW:
                        w = p2.X - p1.X;
                        h = -(p2.Z - p1.Z);
                        x = (w > 0) ? p1.X : p2.X;
                        y = (h > 0) ? p2.Z : p1.Z;

                        break;

                    case Common.View.THREED_VIEW:
                        w = p2.X - p1.X;
                        h = (p2.Y - p1.Y);
                        x = (w > 0) ? p1.X : p2.X;
                        y = (h > 0) ? p1.Y : p2.Y;

                        break;
                    default:
                        w = p2.X - p1.X;
                        h = (p2.Y - p1.Y);
                        x = (w > 0) ? p1.X : p2.X;
                        y = (h > 0) ? p1.Y : p2.Y;
                        break;
                }
                if (DrawingFigure != null)
                {
                    DrawingFigure.Margin = new System.Windows.Thickness(x, y, 0, 0);
                    DrawingFigure.Width = Math.Abs(w);
                    DrawingFigure.Height = Math.Abs(h);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Left empty so the anchor corner never moves and the base redraw and ProjectChanged flag
        /// are skipped.
        /// </summary>
        public override void MoveStartPosition(Coordinate startPos)
        {
            
        }

        public void SelectObjectsInSelection()
        {
            try
            {
                // Clearing the selection first means a drag replaces what was selected rather than
                // extending it.
                Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();


                Coordinate startPoint = StartPosition.Clone();
                Coordinate endPoint = new Coordinate(EndPosition.X, EndPosition.Y, EndPosition.Z);
                // Equal corners mean a click without a drag, so only the object at that point is
                // picked.
                if ((startPoint.AreEqual(endPoint)))
                {
                    Pipecad.Singleton.ObjectsDatabase.SelectItemOnClick(startPoint, Layer, false);
                }
                else
                {
                    // Swapping per axis makes startPoint the minimum and endPoint the maximum:
                    // start (50, 10, 0) and end (20, 30, 0) become (20, 10, 0) and (50, 30, 0).
                    // Working on copies leaves StartPosition and EndPosition unchanged.
                    if (endPoint.X < startPoint.X)
                    {
                        startPoint.X = EndPosition.X;
                        endPoint.X = StartPosition.X;
                    }

                    if (endPoint.Y < startPoint.Y)
                    {
                        startPoint.Y = EndPosition.Y;
                        endPoint.Y = StartPosition.Y;
                    }

                    if (endPoint.Z < startPoint.Z)
                    {
                        startPoint.Z = EndPosition.Z;
                        endPoint.Z = StartPosition.Z;
                    }


                        Pipecad.Singleton.ObjectsDatabase.SelectObjectsInSelection(startPoint, endPoint, Layer);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
