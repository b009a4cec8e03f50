/*
 * Builds the on-screen symbol for a capillary hole on a pipe: a half-circle arc with a short
 * vertical stem ending in a small circle, plus a translucent blue point-radius marker and a "C : "
 * label. The constructor takes its sizes from the shared HoleSizes settings and its part number
 * from XmlReader. It also subscribes to HoleSizes changes, so the inherited handler redraws the
 * label and point marker; CadObject.Dispose removes that subscription. CreateHoleFigure rebuilds
 * PointRadius, the label layout and the arc figure on every call, scaling each from the current
 * zoom.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using PipeCAD.Drawings;
using PipeCAD.Misc;
using PipeCAD.Core;

namespace PipeCAD.CadObjects
{
    public class CapillaryObject : HoleObject
    {
         /// <summary>
         /// Length and Diameter start from the HoleSizes capillary length and bore, and Clone
         /// copies them.
         /// </summary>
         public double Length;
        public double Diameter;

        /// <summary>
        /// Holds the arc figure from the latest CreateHoleFigure call; each call replaces it with a
        /// new PathFigure.
        /// </summary>
        public PathFigure _figure = null;

        public double TubeSpeed;

        /// <summary>
        /// Kept private so instances are created only with a position and a parent pipe.
        /// </summary>
        private CapillaryObject(){}

        public CapillaryObject(Coordinate pos, PipeObject parent)
        {
            // The inherited handler redraws the label and point marker whenever a HoleSizes
            // property changes. Until Dispose unsubscribes, the singleton's delegate keeps this
            // instance reachable.
            HoleSizes.Singleton.PropertyChanged += HoleSizes_PropertyChanged;
            if (HoleSizes.Singleton != null)
            {
                HoleSize = HoleSizes.Singleton.CapillarySize;
                Length = HoleSizes.Singleton.CapillaryLength;
                Diameter = HoleSizes.Singleton.CapillaryBore;
            }
            StartPosition = pos;
            SectionLength = 0;
            ParentPipe = parent;
            PointRadius = new Ellipse();
            if (Reference == null)
                Reference = new TextBlock();
            // If the configured default sampling point is not an integer, PartNumber ends up 0.
            if (!int.TryParse(XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.SAMPLING_POINT, XmlReader.InternalNode.DEFAULT), out PartNumber))
                PartNumber = 0;
            
            // A new capillary goes on the pipe layer that is current at creation time.
            Layer = PiperunManager.Singleton.CurrentPipe;
            _prefix = "C : "; 
        }

        public override CadObject Clone()
        {
            // Without a position there is nothing to clone, so callers must handle a null result.
            if (this.StartPosition == null)
                return null;

            // The constructor re-reads the HoleSizes defaults and re-subscribes the handler. The
            // initializer then overwrites sizes, layer and part number with this object's values
            // and copies ReferenceDelta, so label moves stay independent. The clone gets its own
            // TextBlock because a WPF element can have only one parent panel.
            CapillaryObject clone = new CapillaryObject(this.StartPosition.Clone(), this.ParentPipe)
            {
               Diameter = this.Diameter,
               Length = this.Length,
               Layer = this.Layer,
               HoleSize = this.HoleSize,
               PartNumber = this.PartNumber,
               ReferenceDelta = new Point(this.ReferenceDelta.X, this.ReferenceDelta.Y),
               Reference = new TextBlock()
            };
            return clone;
        }

        protected override Shape CreateHoleFigure(System.Windows.Point position)
        {
            try
            {
                System.Windows.Shapes.Path figure = new System.Windows.Shapes.Path();
                ArcSegment arc = new ArcSegment();
                // The symbol size scales with zoom: Convert.ToInt32 rounds Zoom/20 (ties to even),
                // so Zoom 100 with width 2 gives 10. Results below 4 are raised to 4 to keep the
                // symbol visible when zoomed out.
                int iDiam = Convert.ToInt32((Zoomer.Singleton.Zoom / 20)) * ObjectColors.Instance.Capillary.Width;
                if (iDiam < 4)
                    iDiam = 4;

                // The radii are iDiam and the chord runs from the figure start at position.X +
                // 2·iDiam to position. The chord therefore equals the diameter, and the arc is
                // exactly a half circle.
                arc.Size = new Size(iDiam, iDiam);
                arc.Point = new Point(position.X, position.Y);

                // The point marker is rebuilt on each call: a Path in the 3D view so it can carry
                // bezier geometry, and an Ellipse in other views.
                if (PiperunManager.Singleton.CurrentView == Common.View.THREED_VIEW)
                {
                    PointRadius = new System.Windows.Shapes.Path();
                }
                else
                {
                   PointRadius = new System.Windows.Shapes.Ellipse();
                }

                // In 2D this value is used as the marker's full width; Zoom 100, PointRadius 10
                // and Granularity 1 give 200.
                int radius = Convert.ToInt32(((Zoomer.Singleton.Zoom * HoleSizes.Singleton.PointRadius) / (Zoomer.Singleton.Granularity * 5)));
                int iSize = Convert.ToInt32((Zoomer.Singleton.Zoom * 2));
                
                if (PiperunManager.Singleton.CurrentView != Common.View.THREED_VIEW)
                {
                    PointRadius.Width  = radius;
                    PointRadius.Height  = radius;

                    PointRadius.VerticalAlignment = VerticalAlignment.Top;
                    PointRadius.HorizontalAlignment = HorizontalAlignment.Left;

                    // Margins place the top-left corner, so offsetting by half the width centres
                    // the ellipse on position.
                    PointRadius.Margin = new Thickness(position.X - (radius / 2), position.Y - (radius / 2), 0, 0);

                }
                else
                {
                    // In 3D the value is halved to a true radius. The marker becomes a closed
                    // curve through (x−r, y), (x+r, y−r), (x+r, y) and (x−r, y+r) and back to its
                    // start. Every three points form one cubic segment, and factor sets how far
                    // the control points sit from those ends.
                    radius = radius / 2;

                    System.Windows.Media.PolyBezierSegment ps = new

                        System.Windows.Media.PolyBezierSegment();

                    ps.Points.Add(new Point(position.X - radius + (factor(radius)), position.Y - factor(radius)));
                    ps.Points.Add(new Point(position.X + radius - factor(radius), position.Y - radius));
                    ps.Points.Add(new Point(position.X + radius, position.Y - radius));
                    ps.Points.Add(new Point(position.X + radius + factor(radius), position.Y - radius));
                    ps.Points.Add(new Point(position.X + radius + factor(radius), position.Y - factor(radius)));
                    ps.Points.Add(new Point(position.X + radius, position.Y));
                    ps.Points.Add(new Point(position.X + radius - factor(radius), position.Y + factor(radius)));
                    ps.Points.Add(new Point(position.X - radius + factor(radius), position.Y + radius));
                    ps.Points.Add(new Point(position.X - radius, position.Y + radius));
                    ps.Points.Add(new Point(position.X - radius - factor(radius), position.Y + radius));
                    ps.Points.Add(new Point(position.X - radius - factor(radius), position.Y + factor(radius)));
                    ps.Points.Add(new Point(position.X - radius, position.Y));

                    System.Windows.Media.PathGeometry myPathGeometry = new
                       System.Windows.Media.PathGeometry();
                    myPathGeometry.Figures = new
                       System.Windows.Media.PathFigureCollection();
                    System.Windows.Media.PathFigure myPathFigure = new
                       System.Windows.Media.PathFigure();
                    myPathFigure.StartPoint = new Point(position.X - radius, position.Y);
                    myPathFigure.Segments = new
                       System.Windows.Media.PathSegmentCollection();
                    myPathFigure.Segments.Add(ps);
                    myPathGeometry.Figures.Add(myPathFigure);

                    ((System.Windows.Shapes.Path)PointRadius).Data = myPathGeometry;

                }
                
                PointRadius.StrokeThickness = 1;
                PointRadius.Stroke = new SolidColorBrush (Colors.Blue);
                SolidColorBrush brush = new SolidColorBrush(Colors.LightBlue);
                brush.Opacity = 0.2;
                PointRadius.Fill = brush; 

                // Integer division makes the font size step: Zoom 100 gives iSize 200 and font 8 +
                // 2·4 = 16, while Zoom 20 stays at 8.
                int fontsize = 8 + (2 * (iSize / 50));

                // ReferenceDelta holds the offset that MoveReference accumulates, so a dragged
                // label keeps its place after a redraw.
                Reference.Margin = new Thickness(position.X + ReferenceDelta.X, position.Y + ReferenceDelta.Y, 0, 0);

                Reference.VerticalAlignment = VerticalAlignment.Top;
                Reference.HorizontalAlignment = HorizontalAlignment.Left;
                Reference.TextAlignment = TextAlignment.Center;
                Reference.FontSize = fontsize;
                Reference.FontWeight = FontWeights.DemiBold;
                Reference.Text = "C : " + Index;

                PathGeometry figureGeometry = new PathGeometry();
                figureGeometry.Figures = new PathFigureCollection();
                _figure = new PathFigure();
                _figure.Segments = new PathSegmentCollection();

                _figure.Segments.Add(arc);
                figureGeometry.Figures.Add(_figure);
                _figure.StartPoint = new Point(position.X + iDiam * 2, position.Y);

                // The stem drops 2·iDiam − iDiam/3 from the arc's right end and stops at the top
                // of the small circle centred 2·iDiam below. For example, iDiam 12 gives a line to
                // y+20 and a circle of radius 4 at y+24.
                LineGeometry axisGeometry = new LineGeometry();
                axisGeometry.StartPoint = new Point(position.X + iDiam * 2, position.Y) ;
                axisGeometry.EndPoint = new Point(position.X + iDiam * 2, position.Y + iDiam * 2 - (iDiam / 3));

                EllipseGeometry centerGeometry = new EllipseGeometry();
                centerGeometry.RadiusX = iDiam / 3;
                centerGeometry.RadiusY = iDiam / 3;
                centerGeometry.Center = new Point(position.X + iDiam * 2, position.Y + iDiam * 2); 

                // Grouping the three geometries lets a single Path carry the arc, stem and circle.
                GeometryGroup figureGroup = new GeometryGroup();
                figureGroup.Children.Add(figureGeometry);
                figureGroup.Children.Add(axisGeometry);
                figureGroup.Children.Add(centerGeometry);

                figure.Data = figureGroup;
                return figure;
            }
            catch (Exception ex)
            {
                // Failures are logged and return null instead of a figure.
                System.Diagnostics.Trace.TraceError(ex.ToString());
                return null;
            }
       }

        
    }
}
