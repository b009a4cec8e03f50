/*
 * Describes a burner placed at a single position, carrying three parameters that Clone copies
 * across. CreateFigure draws a crossed square, skewed into a parallelogram in the 3D view and
 * sized from the zoom with a lower limit. PaintObject fills that figure translucently. Both
 * methods use the detector entries of the colour palette.
 */
using PipeCAD.ControlForms;
using PipeCAD.Drawings;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using PipeCAD.Misc;

namespace PipeCAD.CadObjects
{
    [Serializable]
    public class BurnerObject : CadObject
    {
        public int HRRPUA = 1000;
        public double Size = 1;
        public string Fuel = "METHANE";

        protected BurnerObject()
        {
        }

        public BurnerObject(Coordinate pos, TreeViewItem layer)
        {
            StartPosition = pos;
            Layer = layer;
        }

        public override CadObject Clone()
        {
            // Clone builds the copy from a cloned start position and the same layer, then copies
            // the three parameters, which the constructor does not take.
            BurnerObject clone = new BurnerObject(StartPosition.Clone(), Layer);
            clone.HRRPUA = HRRPUA;
            clone.Size = Size;
            clone.Fuel = Fuel;
            return clone;
        }

        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            try
            {
                Polygon polygon = new Polygon();
                Point point = drawPosition.GetCoordinateFromView();
                int width = Convert.ToInt32(Zoomer.Singleton.Zoom / 20) * ObjectColors.Instance.Detector.Width;
                // The clamp keeps the symbol at least 8 units across even at low zoom, where the
                // zoom factor can round down to 0.
                if (width < 4)
                {
                    width = 4;
                }
                if (PiperunManager.Singleton.CurrentView == Core.Common.View.THREED_VIEW)
                {
                    // Traced as one polyline: the outline of a parallelogram with its left point
                    // low and its right point high, a return to the first corner, a cut across to
                    // the opposite corner, then the vertical middle line. With width 4 it spans 16
                    // units wide and 8 high.
                    polygon.Points.Add(new Point(point.X - (2 * width), point.Y + width));
                    polygon.Points.Add(new Point(point.X, point.Y - width));
                    polygon.Points.Add(new Point(point.X + (2 * width), point.Y - width));
                    polygon.Points.Add(new Point(point.X, point.Y + width));
                    polygon.Points.Add(new Point(point.X - (2 * width), point.Y + width));
                    polygon.Points.Add(new Point(point.X + (2 * width), point.Y - width));
                    polygon.Points.Add(new Point(point.X, point.Y - width));
                    polygon.Points.Add(new Point(point.X, point.Y + width));
                }
                else
                {
                    // A square with both diagonals as one polyline: the four sides, the diagonal
                    // to the bottom-right, back up the right side, then the other diagonal.
                    polygon.Points.Add(new Point(point.X - width, point.Y - width));
                    polygon.Points.Add(new Point(point.X + width, point.Y - width));
                    polygon.Points.Add(new Point(point.X + width, point.Y + width));
                    polygon.Points.Add(new Point(point.X - width, point.Y + width));
                    polygon.Points.Add(new Point(point.X - width, point.Y - width));
                    polygon.Points.Add(new Point(point.X + width, point.Y + width));
                    polygon.Points.Add(new Point(point.X + width, point.Y - width));
                    polygon.Points.Add(new Point(point.X - width, point.Y + width));
                }
                return polygon;
            }
            catch
            {
                return null;
            }
        }

        public override void PaintObject()
        {
            try
            {
                SolidColorBrush brush;
                SolidColorBrush color;
                if (IsSelected || IsMouseOver)
                {
                    color = ObjectColors.Instance.Detector.Highlighted;
                    brush = ObjectColors.Instance.Detector.HighlightedBrush.Clone();
                }
                else
                {
                    color = ObjectColors.Instance.Detector.DefaultColor;
                    brush = ObjectColors.Instance.Detector.DefaultBrush.Clone();
                }

                if (DrawingFigure != null)
                {
                    DrawingFigure.StrokeThickness = ObjectColors.Instance.Detector.StrokeThickness;
                    // Opacity is set on a clone, which leaves the shared palette brush unchanged.
                    brush.Opacity = 0.4;
                    DrawingFigure.Stroke = color;
                    DrawingFigure.Fill = brush;
                }
            }
            catch
            {

            }
        }
    }
}
