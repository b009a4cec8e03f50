/*
 * Draws a straight outline segment between two coordinates as a WPF Line and keeps its Length in
 * step with the endpoints. CreateFigure places the Line from the two view points. The two Move
 * methods update one stored position, refresh Length and shift the matching end of the existing
 * Line in place rather than rebuilding it. PaintObject applies the Outline colour and thickness
 * from ObjectColors according to selection or hover state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using PipeCAD.Misc;
using PipeCAD.Core;
using PipeCAD.Drawings;

namespace PipeCAD.CadObjects
{
    class OutlineObject : Cad2ptObject
    {
        private OutlineObject()
        {
        }

        public OutlineObject(Coordinate startPos, Coordinate endPos, TreeViewItem layer)
        {
            Layer = layer;
            StartPosition = startPos;
            EndPosition = endPos;
            // Length is computed once here and refreshed by each Move method.
            Length = CalculateObjectLength();
        }

        public override CadObject Clone()
        {
            // The initializer's Length = Length overwrites the value the constructor just computed
            // with the source object's stored length.
            return new OutlineObject(StartPosition.Clone(), EndPosition.Clone(), Layer)
                       {
                           Layer = Layer,
                           Length = Length
                       };
        }

        protected override Shape CreateFigure(Coordinate startPosition, Coordinate endPosition)
        {
            try {
                Line lineFigure = new Line();
                Point startPoint = startPosition.GetCoordinateFromView(false);
                Point endPoint = endPosition.GetCoordinateFromView(false);

                lineFigure.X1 = startPoint.X;
                lineFigure.Y1 = startPoint.Y;
                lineFigure.X2 = endPoint.X;
                lineFigure.Y2 = endPoint.Y;

                return lineFigure;
            } catch {
                return null;
            }
        }

        public override void MoveEndPosition(Coordinate endPos)
        {
            try {
                Common.ProjectChanged = true;
                EndPosition = endPos.Clone();
                Length = CalculateObjectLength();
                // The Line is updated from Snapgrid's MousePosition of the new end, while
                // EndPosition itself keeps the value passed in.
                Point endPoint = Snapgrid.Singleton.MousePosition(EndPosition).GetCoordinateFromView(false);

                // If DrawingFigure is not a Line, the cast throws and the catch leaves the shape
                // untouched. EndPosition and Length already hold the new values by then.
                if ((Line)(object)DrawingFigure != null) {
                    ((Line)(object)DrawingFigure).X2 = endPoint.X;
                    ((Line)(object)DrawingFigure).Y2 = endPoint.Y;
                }
            } catch {
            }
        }

        public override void MoveStartPosition(Coordinate startPos)
        {
            try {
                Common.ProjectChanged = true;
                StartPosition = startPos.Clone();
                Length = CalculateObjectLength();
                // Mirrors MoveEndPosition for the first point and moves only X1/Y1.
                Point startPoint = Snapgrid.Singleton.MousePosition(StartPosition).GetCoordinateFromView(false);

                if ((Line)(object)DrawingFigure != null) {
                    ((Line)(object)DrawingFigure).X1 = startPoint.X;
                    ((Line)(object)DrawingFigure).Y1 = startPoint.Y;
                }
            } catch {
            }
        }

        public override void PaintObject()
        {
            try {
                SolidColorBrush color;

                // set flag: selection/highlight
                if(IsSelected || IsMouseOver) {
                    color = ObjectColors.Instance.Outline.Highlighted;
                }
                else {
                    color = ObjectColors.Instance.Outline.DefaultColor;
                }

                // apply to figure
                if(DrawingFigure != null) {
                    // Freeze acts on the brush shared through ObjectColors, making it read-only
                    // for every object that uses it. No per-object copy is made here.
                    color.Freeze();
                    DrawingFigure.StrokeThickness = ObjectColors.Instance.Outline.StrokeThickness;
                    DrawingFigure.Stroke = color;
                }
            } catch {
            }
        }
    }
}
