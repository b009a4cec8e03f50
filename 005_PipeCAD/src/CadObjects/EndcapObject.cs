/*
 * EndcapObject is a hole-like marker that sits at the end of a pipe and draws as a circle with a
 * point-radius shape and a text label. The constructor takes its size from HoleSizes.EndcapSize,
 * subscribes to HoleSizes changes and sets the "E : " prefix that the inherited Index setter puts
 * on the label. CreateFigure rebuilds PointRadius and restyles Reference as side effects, then
 * returns only the endcap circle. PaintObject later recolours those same shapes, so it relies on
 * CreateFigure having run first. CheckNumOfEndcaps asks the object database for an endcap count
 * and maps its sign to an error type.
 */
namespace PipeCAD.CadObjects
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Media3D;
    using System.Windows.Shapes;
    using Core;
    using static Core.Common;
    using Drawings;
    using Languages;
    using static Languages.ErrorMsg;
    using Misc;

    /// <summary>
    /// Represents an endcap
    /// </summary>
    public class EndcapObject : HoleObject
    {
        #region Constructor
        /// <summary>
        /// Sets no hole size, event subscription, label or layer; only the public constructor
        /// prepares those.
        /// </summary>
        private EndcapObject()
        {
            
        }

        public EndcapObject(Coordinate pos, PipeObject parent)
        {
            //Add an event handler (to know when the PointRadius in Options has changed)
            HoleSizes.Singleton.PropertyChanged += this.HoleSizes_PropertyChanged;

            //Set the size of the point radius/hole
            if (HoleSizes.Singleton != null)
            {
                //Get the pointradius from the holesize
                this.HoleSize = HoleSizes.Singleton.EndcapSize;
            }

            //Set the coordinate of the endcap
            this.StartPosition = pos;
            // An endcap starts with no section length, as a hole does in the base constructor.
            this.SectionLength = 0;

            this.ParentPipe = parent;
            // Gives PointRadius a non-null shape until CreateFigure replaces it with one that
            // suits the current view.
            this.PointRadius = new Ellipse();

            // The Index setter writes to Reference.Text, so a label must exist before any index is
            // assigned.
            if (this.Reference == null)
            {
                this.Reference = new TextBlock();
            }

            this.Layer = PiperunManager.Singleton.CurrentPipe;
            // The Index setter uses this prefix, so index 3 shows as "E : 3".
            this._prefix = "E : ";
        }

        #endregion //Constructor

        #region Clone
        /// <summary>
        /// Creates a clone of the object
        /// </summary>
        /// <returns>A CadObject clone</returns>
        public override CadObject Clone()
        {
            // The position is copied into a new Coordinate and the label is a fresh TextBlock, so
            // the clone shares neither with the original; ParentPipe is shared, and Index is not
            // copied.
            var clone = new EndcapObject(new Coordinate(this.StartPosition.X, this.StartPosition.Y, this.StartPosition.Z), this.ParentPipe)
            {
                Layer = this.Layer,
                HoleSize = this.HoleSize,
                ReferenceDelta = new System.Windows.Point(this.ReferenceDelta.X, this.ReferenceDelta.Y),
                Reference = new TextBlock()
            };
            return clone;
        }

        #endregion //Clone

        #region Overridden actions

        #region Create the visible figure
        /// <summary>
        /// Create the figure for viewing in the canvas
        /// </summary>
        /// <param name="drawPosition">Position on canvas to show the object</param>
        /// <returns>The shape of the figure</returns>
        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            // Any exception while building the figure makes the method return null instead of a
            // shape.
            try
            {
                Point point = drawPosition.GetCoordinateFromView(false);

                //Make a radius/hole
                if (HoleSizes.Singleton != null)
                {
                    //Calculate the thickness of the point and hole (which depends on the zoom)
                    if (PiperunManager.Singleton.CurrentView == View.THREED_VIEW)
                    {
                        // The 3D view draws the point radius as a Bezier outline; other views draw
                        // a plain ellipse.
                        this.PointRadius = new Path();
                    }
                    else
                    {
                        this.PointRadius = new Ellipse();
                    }

                    // The point-radius size scales with zoom and shrinks with granularity: Zoom
                    // 100, PointRadius 50 and Granularity 10 give 100*50/50 = 100.
                    int radiusThickness = Convert.ToInt32(Zoomer.Singleton.Zoom * HoleSizes.Singleton.PointRadius / (Zoomer.Singleton.Granularity * 5));
                    // This only feeds the font size: Zoom 100 gives 200, and 8 + 2*(200/50) = 16;
                    // the integer division grows the font in steps of 2 per 50 units.
                    int referenceThickness = Convert.ToInt32(Zoomer.Singleton.Zoom * 2);

                    if (PiperunManager.Singleton.CurrentView != View.THREED_VIEW)
                    {
                        PointRadius.Width = radiusThickness;
                        PointRadius.Height = radiusThickness;
                        this.PointRadius.VerticalAlignment = VerticalAlignment.Top;
                        this.PointRadius.HorizontalAlignment = HorizontalAlignment.Left;
                        // Offsetting by half the size centres the ellipse on the point;
                        // radiusThickness / 2 is integer division, so a size of 101 shifts by 50.
                        this.PointRadius.Margin = new Thickness(point.X - radiusThickness / 2, point.Y - radiusThickness / 2, 0, 0);
                    }
                    else
                    {
                        // The 3D outline is built from a radius, so the size is halved here.
                        radiusThickness = radiusThickness / 2;
                        // The twelve points form four cubic segments of two control points and one
                        // end point each. They pass through (x+r, y-r), (x+r, y) and (x-r, y+r)
                        // and return to (x-r, y), which gives a slanted outline rather than a
                        // circle. factor(r) is r*0.552, close to the usual constant for drawing a
                        // quarter circle with one cubic curve.
                        PolyBezierSegment segment = new PolyBezierSegment();
                        segment.Points.Add(new Point(point.X - radiusThickness + factor(radiusThickness), point.Y - factor(radiusThickness)));
                        segment.Points.Add(new Point(point.X + radiusThickness - factor(radiusThickness), point.Y - radiusThickness));
                        segment.Points.Add(new Point(point.X + radiusThickness, point.Y - radiusThickness));
                        segment.Points.Add(new Point(point.X + radiusThickness + factor(radiusThickness), point.Y - radiusThickness));
                        segment.Points.Add(new Point(point.X + radiusThickness + factor(radiusThickness), point.Y - factor(radiusThickness)));
                        segment.Points.Add(new Point(point.X + radiusThickness, point.Y));
                        segment.Points.Add(new Point(point.X + radiusThickness - factor(radiusThickness), point.Y + factor(radiusThickness)));
                        segment.Points.Add(new Point(point.X - radiusThickness + factor(radiusThickness), point.Y + radiusThickness));
                        segment.Points.Add(new Point(point.X - radiusThickness, point.Y + radiusThickness));
                        segment.Points.Add(new Point(point.X - radiusThickness - factor(radiusThickness), point.Y + radiusThickness));
                        segment.Points.Add(new Point(point.X - radiusThickness - factor(radiusThickness), point.Y + factor(radiusThickness)));
                        segment.Points.Add(new Point(point.X - radiusThickness, point.Y));
                        PathGeometry myPathGeometry = new PathGeometry();
                        myPathGeometry.Figures = new PathFigureCollection();
                        PathFigure myPathFigure = new PathFigure();
                        // The start point is also the last segment's end point, so the outline
                        // closes on itself.
                        myPathFigure.StartPoint = new Point(point.X - radiusThickness, point.Y);
                        myPathFigure.Segments = new PathSegmentCollection();
                        myPathFigure.Segments.Add(segment);
                        myPathGeometry.Figures.Add(myPathFigure);
                        (this.PointRadius as Path).Data = myPathGeometry;
                    }
                    
                    // These starting colours, blue stroke and light fill at 20% opacity, hold
                    // until PaintObject applies the ObjectColors settings.
                    this.PointRadius.StrokeThickness = 1;
                    this.PointRadius.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                    SolidColorBrush fillColor = new SolidColorBrush(Color.FromArgb(255, 173, 216, 230));
                    fillColor.Opacity = 0.2;
                    this.PointRadius.Fill = fillColor;

                    //Make the reference
                    int fontSize = 8 + 2 * (referenceThickness / 50);
                    // The label sits at the point plus the stored ReferenceDelta offset, which
                    // Clone also copies.
                    this.Reference.Margin = new Thickness(point.X + this.ReferenceDelta.X, point.Y + this.ReferenceDelta.Y, 0, 0);
                    this.Reference.VerticalAlignment = VerticalAlignment.Top;
                    this.Reference.HorizontalAlignment = HorizontalAlignment.Left;
                    this.Reference.TextAlignment = TextAlignment.Center;
                    this.Reference.FontSize = fontSize;
                    this.Reference.FontWeight = FontWeights.DemiBold;
                    // The text is set here with the endcap prefix, in addition to what the Index
                    // setter writes.
                    this.Reference.Text = "E : " + this.Index.ToString();
                }
                
                //Calculate the diameter and thickness of the endcap ellipse (which depends on the zoom)
                Ellipse endcap = new Ellipse();
                // The diameter is the zoom step times the configured endcap width, clamped to at
                // least 8. Zoom 100 and width 2 give 5*2 = 10, while Zoom 20 gives 1*2 = 2, raised
                // to 8.
                int thickness = Convert.ToInt32(Zoomer.Singleton.Zoom / 20) * ObjectColors.Instance.Endcap.Width;
                if (thickness < 8)
                {
                    thickness = 8;
                }
                endcap.Width = thickness;
                endcap.Height = thickness;
                endcap.VerticalAlignment = VerticalAlignment.Top;
                endcap.HorizontalAlignment = HorizontalAlignment.Left;
                // Half the diameter is subtracted so the circle is centred on the point.
                endcap.Margin = new Thickness(point.X - thickness / 2, point.Y - thickness / 2, 0, 0);

                // Only the endcap circle is returned; PointRadius is fetched separately through
                // GetPointRadius.
                return endcap;
            }
            catch
            {
                // By now PointRadius may already have been replaced, even though no figure is
                // returned.
                return null;
            }
        }

        #endregion Create the visible figure

        #region Painting
        /// <summary>
        /// Paint the selected endcap
        /// </summary>
        public override void PaintObject()
        {
            // Exceptions while painting are swallowed, so a failure leaves the previous colours in
            // place.
            try
            {
                SolidColorBrush myFill;
                SolidColorBrush pointRadiusFill;
                SolidColorBrush myStroke;
                SolidColorBrush pointRadiusStroke;

                //Check if the endcap is selected or hovered
                if (this.IsSelected || this.IsMouseOver)
                {
                    myStroke = ObjectColors.Instance.Endcap.Highlighted;
                    pointRadiusStroke = ObjectColors.Instance.PointRadius.Highlighted;
                    // The shared ObjectColors brushes are cloned before their Opacity is set.
                    // Changing a shared brush would recolour every object using it, and a frozen
                    // brush would throw.
                    myFill = ObjectColors.Instance.Endcap.HighlightedBrush.Clone();
                    pointRadiusFill = ObjectColors.Instance.PointRadius.HighlightedBrush.Clone();
                }
                else
                {
                    myStroke = ObjectColors.Instance.Endcap.DefaultColor;
                    pointRadiusStroke = ObjectColors.Instance.PointRadius.DefaultColor;
                    myFill = ObjectColors.Instance.Endcap.DefaultBrush.Clone();
                    pointRadiusFill = ObjectColors.Instance.PointRadius.DefaultBrush.Clone();
                }

                // Nothing is painted before a figure exists; once it does, PointRadius is used
                // without a null check.
                if (this.DrawingFigure != null)
                {
                    //Paint the figure
                    this.DrawingFigure.StrokeThickness = ObjectColors.Instance.Endcap.StrokeThickness;
                    myFill.Opacity = 0.4;
                    this.DrawingFigure.Stroke = myStroke;
                    this.DrawingFigure.Fill = myFill;
                    pointRadiusFill.Opacity = 0.2;
                    this.PointRadius.Fill = pointRadiusFill;
                    this.PointRadius.Stroke = pointRadiusStroke;
                    this.PointRadius.StrokeThickness = ObjectColors.Instance.PointRadius.StrokeThickness;
                    // The label takes the same stroke colour as the endcap, so it highlights
                    // together with it.
                    this.Reference.Foreground = myStroke;
                }
            }
            catch
            {
            }
        }

        #endregion Painting

        #region Check the number of endcaps
        /// <summary>
        /// Check the number of endcaps
        /// </summary>
        /// <param name="movedObject">Is the object moved on the canvas? True false otherwise</param>
        /// <returns>Error type</returns>
        public ErrorType CheckNumOfEndcaps(bool movedObject = false)
        {
            // Any exception here is swallowed, and the method then reports no error.
            try
            {
                //Reorder if the detector is found
                DetectorObject detector = Pipecad.Singleton.ObjectsDatabase.GetDetector();

                // Pipes are reordered from the detector's position only when a detector exists;
                // otherwise the count uses the current order.
                if (detector != null)
                {
                    //Reorder the pipes (order them from detector to the other end)
                    Pipecad.Singleton.ObjectsDatabase.ReorderPipes(detector.StartPosition, PiperunManager.Singleton.CurrentPipe, true);
                }

                //Get the number of endcaps
                int endcaps = Pipecad.Singleton.ObjectsDatabase.GetNumOfEndcaps(this, movedObject);

                // The sign of the count decides the result: positive means too many endcaps,
                // negative means the position is ambiguous, and zero falls through to no error.
                if (endcaps > 0)
                {
                    //Too many endcaps error
                    return ErrorType.ERR_CADOBJECT_MAXENDCAPS;
                }
                else if (endcaps < 0)
                {
                    //Wrong positioning of the endcap at the end of the pipe (we cannot decide if it is before or after another endcap)
                    return ErrorType.ERR_CADOBJECT_ENDCAPPOSITION;
                }
            }
            catch
            {
            }

            //No error
            return ErrorType.ERR_NOERROR;
        }
        #endregion Check the number of endcaps

        #endregion Overrridden actions
    }
}
