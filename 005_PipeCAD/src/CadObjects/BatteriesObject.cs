/*
 * Draws a point-placed ancillary symbol, a circle crossed by an X, scaled by the current zoom, and
 * colours it by selection state. CreateFigure turns the single StartPosition into a Path whose
 * geometry groups the circle and two diagonals. PaintObject later sets the stroke and a
 * translucent fill on DrawingFigure from the Ancillary entries of ObjectColors. Clone rebuilds the
 * object from a cloned position on the same layer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using PipeCAD.Misc;

namespace PipeCAD.CadObjects
{
    public class BatteriesObject : CadObject
    {
        protected BatteriesObject()
        {
        }

        /// <summary>
        /// Places the object at a single coordinate on a layer; no end position is stored.
        /// </summary>
        public BatteriesObject(Coordinate pos, TreeViewItem layer)
        {
            StartPosition = pos;
            Layer = layer;
        }

        public override CadObject Clone()
        {
            return new BatteriesObject(StartPosition.Clone(), Layer);
        }

        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            try {
                Polygon polyfigure = new Polygon { };
                Point drawingPoint = drawPosition.GetCoordinateFromView(false);
                // The symbol size grows linearly with zoom: at Zoom 100 and an Ancillary.Width of
                // 2, width is 100 / 20 * 2 = 10, giving a circle of radius 10.
                double width = Zoomer.Singleton.Zoom / 20d * ObjectColors.Instance.Ancillary.Width;
                polyfigure.Points.Add(new Point(drawingPoint.X - width / 2, drawingPoint.Y - width));
                polyfigure.Points.Add(new Point(drawingPoint.X + width / 2, drawingPoint.Y - width));
                polyfigure.Points.Add(new Point(drawingPoint.X + width / 2, drawingPoint.Y + width));
                polyfigure.Points.Add(new Point(drawingPoint.X - width / 2, drawingPoint.Y + width));
                polyfigure.Points.Add(new Point(drawingPoint.X - width / 2, drawingPoint.Y - width));

                Path figure = new Path();
                System.Windows.Media.EllipseGeometry circle = new System.Windows.Media.EllipseGeometry();
                circle.RadiusX = width;
                circle.RadiusY = width;
                circle.Center = new Point(drawingPoint.X, drawingPoint.Y);
                System.Windows.Media.LineGeometry line1 = new System.Windows.Media.LineGeometry();
                // The diagonals run from -0.7 to +0.7 of width on both axes. Each end therefore
                // sits 0.7 * √2 ≈ 0.99 of the radius from the centre, just inside the circle.
                line1.StartPoint = new Point(drawingPoint.X - width * .7, drawingPoint.Y + width * .7);
                line1.EndPoint = new Point(drawingPoint.X + width * .7, drawingPoint.Y - width * .7);
                System.Windows.Media.LineGeometry line2 = new System.Windows.Media.LineGeometry();
                line2.StartPoint = new Point(drawingPoint.X - width * .7, drawingPoint.Y - width * .7);
                line2.EndPoint = new Point(drawingPoint.X + width * .7, drawingPoint.Y + width * .7);
                // Grouping the three geometries lets one Path carry the whole symbol, so
                // PaintObject's single stroke and fill apply to all of it.
                GeometryGroup figureGeometry = new GeometryGroup();
                figureGeometry.Children.Add(circle);
                figureGeometry.Children.Add(line1);
                figureGeometry.Children.Add(line2);
                figure.Data = figureGeometry;
                return figure;
            } catch {
                return null;
            }
        }

        public override void PaintObject()
        {
            try {
                SolidColorBrush stroke, fill;

                // set flag: selection/highlight
                if (IsSelected || IsMouseOver) {
                    stroke = ObjectColors.Instance.Ancillary.Highlighted;
                    // The fill brush is cloned because its Opacity is changed below. Changing the
                    // shared ObjectColors brush would affect every symbol that uses it, and a
                    // frozen brush could not be changed at all.
                    fill = ObjectColors.Instance.Ancillary.HighlightedBrush.Clone();
                }
                else {
                    stroke = ObjectColors.Instance.Ancillary.DefaultColor;
                    fill = ObjectColors.Instance.Ancillary.DefaultBrush.Clone();
                }

                // apply to figure
                if (DrawingFigure != null) {
                    DrawingFigure.StrokeThickness = ObjectColors.Instance.Ancillary.StrokeThickness;
                    // The fill is drawn at 40 % opacity, so whatever lies beneath the symbol shows
                    // through it.
                    fill.Opacity = 0.4;
                    DrawingFigure.Stroke = stroke;
                    DrawingFigure.Fill = fill;
                }
            } catch {
            }
        }
    }
}
