namespace PipeCAD.CadObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Media3D;
    using System.Windows.Shapes;
    using Core;
    using static Core.Common;
    using Drawings;
    using static Languages.ErrorMsg;
    using Misc;
    
    /// <summary>
    /// Represents a hole on a pipe
    /// </summary>
    public class HoleObject : CadObject
    {
        #region Properties
        public int Index 
        {
            get
            {
                return this._index;
            }

            set
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Reference.Text = this._prefix + value;
                }));
                this._index = value;
            }
        }
        public double SectionLength;
        public int Elbow45;
        public int Elbow90;
        public double FlowRate;
        public double PercentageFlow;
        public double HoleTransitTime;
        public double HoleSensitivity;
        public PipeObject ParentPipe;
        private int _index;
        public Shape PointRadius;
        public int NumOfPreviousHoles;
        public double HoleSize;
        public double FrictionLost;
        public double HoleLost;
        public double HoleSpeed;
        public double SegmentSpeed;
        protected string _prefix = "H : ";
    
        #endregion

        #region Constructor

        /// <summary>
        /// Empty constructor
        /// </summary>
        protected HoleObject()
        {

        }

        /// <summary>
        /// Initializes a new instance of the HoleObject class
        /// </summary>
        /// <param name="pos">Position of the hole</param>
        /// <param name="parent">Parent pipe</param>
        public HoleObject(Coordinate pos, PipeObject parent)
        {
            //Add an event handler (to know when the PointRadius in Options has changed)
            HoleSizes.Singleton.PropertyChanged += this.HoleSizes_PropertyChanged;

            //Set the size of the point radius/hole
            if (HoleSizes.Singleton != null)
            {
                //Get the pointradius from the holesize
                this.HoleSize = HoleSizes.Singleton.HoleSize;
            }

            //Set the coordinate of the hole
            this.StartPosition = pos;
            this.SectionLength = 0;

            this.ParentPipe = parent;

            if (this.Reference == null)
            {
                this.Reference = new TextBlock();
            }

            this.Layer = PiperunManager.Singleton.CurrentPipe;
        }

        #endregion Constructror

        #region Clone
        /// <summary>
        /// clones this object
        /// </summary>
        /// <returns>A cloned object</returns>
        public override CadObject Clone()
        {
            var clone = new HoleObject(new Coordinate(this.StartPosition.X, this.StartPosition.Y, this.StartPosition.Z), this.ParentPipe)
            {
                Layer = this.Layer,
                HoleSize = this.HoleSize,
                ReferenceDelta = new System.Windows.Point(this.ReferenceDelta.X, this.ReferenceDelta.Y),
                Reference = new TextBlock()
            };
            return clone;
        }

        #endregion //Clone
        #region Methods
        public void SetHolePercentageFlow(double flowRate)
        {
            this.PercentageFlow = this.FlowRate / flowRate * 100;
        }
        #endregion
        #region Overridden actions

        #region Coordinate

        /// <summary>
        /// Checks if the new position is on this pipe
        /// </summary>
        /// <param name="coordinate">Coordinate to check</param>
        /// <param name="layer">Which pipe does the hole belong to?</param>
        /// <returns>Message number: Error message</returns>
        public ErrorType CheckNewCoordinate(Coordinate coordinate, TreeViewItem layer)
        {
            try
            {
                //Get database
                PipecadObjectDatabase pipecadObjects = Pipecad.Singleton.ObjectsDatabase;

                if (pipecadObjects != null)
                {
                    //Get pipe on position XYZ
                    PipeObject pipe = pipecadObjects.GetPipeOnPos(coordinate, layer, false);

                    if (pipe != null)
                    {
                        //This pipe is not a documentobject: The layer is disabled/not a part of the data: exit the function!
                        if ((int)pipe.Layer.Tag < 0)
                        {
                            //We don't want do analyze disabled pipes
                            return ErrorType.ERR_CADOBJECT_EXHAUST;
                        }

                        //Get the cadobjects (endcaps, holes, points)
                        IEnumerable<CadObject> objects = from p in pipecadObjects.CadObjectsDatabase where p != null && !(p is Cad2ptObject) select p;

                        foreach (CadObject obj in objects)
                        {
                            //Draw visible objects only && Check if the positions equal
                            if (PiperunManager.Singleton.IsDrawableObject(obj, layer) && coordinate.AreEqual(obj.StartPosition) && obj != this)
                            {
                                //On this position there is already a hole attached: print error message
                                return ErrorType.ERR_CADOBJECT_ONEOBJECTONPOS;
                            }
                        }
                    }
                    else
                    {
                        //No pipe found: to analyze errors: Coordinates not on pipe: print Wrong pipe-xyz coordinates error
                        return ErrorType.ERR_CADOBJECT_BADHOLEPOSITION;
                    }
                }
                else
                {
                    //It's null: print Wrong pipe-xyz coordinates error
                    return ErrorType.ERR_CADOBJECT_BADHOLEPOSITION;
                }
            }
            catch
            {
                //Validation could not be completed: print Wrong pipe-xyz coordinates error
                return ErrorType.ERR_CADOBJECT_BADHOLEPOSITION;
            }

            //No error
            return ErrorType.ERR_NOERROR;
        }

        #endregion //Coordinate

        #region Point radius
        /// <summary>
        /// Gets the point radius
        /// </summary>
        /// <returns>The point radius shape figure</returns>
        protected override Shape GetPointRadius()
        {
            return this.PointRadius;
        }

        #endregion Point radius

        #region Create the visible figure
        /// <summary>
        /// Calculate the factor for the bezier curve
        /// </summary>
        /// <param name="radius">Radius figure</param>
        /// <returns>Bezier factor</returns>
        protected double factor(double radius)
        {
            return radius * 552 / 1000;
        }
        /// <summary>
        /// Create the figure for viewing in the canvas
        /// </summary>
        /// <param name="drawPosition">Position on canvas to show the object</param>
        /// <returns>The shape of the figure</returns>
        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            try
            {
                Point point = drawPosition.GetCoordinateFromView(false);

                //Make a radius/hole
                //Calculate the thickness of the point and hole (which depends on the zoom)
                if (PiperunManager.Singleton.CurrentView == View.THREED_VIEW)
                {
                    this.PointRadius = new Path();
                }
                else
                {
                    this.PointRadius = new Ellipse();
                }

                int radiusThickness = Convert.ToInt32(Zoomer.Singleton.Zoom * HoleSizes.Singleton.PointRadius / (Zoomer.Singleton.Granularity * 5));
                int referenceThickness = Convert.ToInt32(Zoomer.Singleton.Zoom * 2);

                if (PiperunManager.Singleton.CurrentView != View.THREED_VIEW)
                {
                    PointRadius.Width = radiusThickness;
                    PointRadius.Height = radiusThickness;
                    this.PointRadius.VerticalAlignment = VerticalAlignment.Top;
                    this.PointRadius.HorizontalAlignment = HorizontalAlignment.Left;
                    this.PointRadius.Margin = new Thickness(point.X - radiusThickness / 2, point.Y - radiusThickness / 2, 0, 0);
                }
                else
                {
                    radiusThickness = radiusThickness / 2;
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
                    myPathFigure.StartPoint = new Point(point.X - radiusThickness, point.Y);
                    myPathFigure.Segments = new PathSegmentCollection();
                    myPathFigure.Segments.Add(segment);
                    myPathGeometry.Figures.Add(myPathFigure);
                    (this.PointRadius as Path).Data = myPathGeometry;
                }
               
                this.PointRadius.StrokeThickness = 1;
                this.PointRadius.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                SolidColorBrush fillColor = new SolidColorBrush(Color.FromArgb(255, 173, 216, 230));
                fillColor.Opacity = 0.2;
                this. PointRadius.Fill = fillColor;

                //Make the reference
                int fontSize = 8 + 2 * (referenceThickness / 50);
                this.Reference.Margin = new Thickness(point.X + this.ReferenceDelta.X, point.Y + this.ReferenceDelta.Y, 0, 0);
                this.Reference.VerticalAlignment = VerticalAlignment.Top;
                this.Reference.HorizontalAlignment = HorizontalAlignment.Left;
                this.Reference.TextAlignment = TextAlignment.Center;
                this.Reference.FontSize = fontSize;
                this.Reference.FontWeight = FontWeights.DemiBold;
                this.Reference.Text = "H : " + this.Index.ToString();

                //Draw the hole
                return this.CreateHoleFigure(point);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Create the hole
        /// </summary>
        /// <param name="position">The hole drawing position</param>
        /// <returns>The shape of the figure</returns>
        protected virtual Shape CreateHoleFigure(Point position)
        {
            try
            {
                //Calculate the diameter and thickness of the ellipse (which depends on the zoom)
                Ellipse hole = new Ellipse();
                int thickness = Convert.ToInt32(Zoomer.Singleton.Zoom / 20) * ObjectColors.Instance.Hole.Width;
                if (thickness < 8)
                {
                    thickness = 8;
                }
                hole.Width = thickness;
                hole.Height = thickness;
                hole.VerticalAlignment = VerticalAlignment.Top;
                hole.HorizontalAlignment = HorizontalAlignment.Left;
                hole.Margin = new Thickness(position.X - thickness / 2, position.Y - thickness / 2, 0, 0);
                return hole;
            }
            catch
            {
                return null;
            }
        }

        #endregion Create the visible figure
        #region Painting
        /// <summary>
        /// Paint the selected hole
        /// </summary>
        public override void PaintObject()
        {
            try
            {
                SolidColorBrush myFill;
                SolidColorBrush pointRadiusFill;
                SolidColorBrush myStroke;
                SolidColorBrush pointRadiusStroke;

                //Check if the hole is selected or hovered
                if (this.IsSelected || this.IsMouseOver)
                {
                    //Hole is hovered or selected
                    pointRadiusStroke = ObjectColors.Instance.PointRadius.Highlighted;
                    pointRadiusFill = ObjectColors.Instance.PointRadius.HighlightedBrush.Clone();
                    if (this is CapillaryObject)
                    {
                        myStroke = ObjectColors.Instance.Capillary.Highlighted;
                        myFill = ObjectColors.Instance.Capillary.HighlightedBrush.Clone();
                    }
                    else
                    {
                        myStroke = ObjectColors.Instance.Hole.Highlighted;
                        myFill = ObjectColors.Instance.Hole.HighlightedBrush.Clone();
                    }
                }
                else
                {
                    //Hole is default
                    pointRadiusFill = ObjectColors.Instance.PointRadius.DefaultBrush.Clone();
                    pointRadiusStroke = ObjectColors.Instance.PointRadius.DefaultColor;
                    if (this is CapillaryObject)
                    {
                        myStroke = ObjectColors.Instance.Capillary.DefaultColor;
                        myFill = ObjectColors.Instance.Capillary.DefaultBrush.Clone();
                    }
                    else
                    {
                        myStroke = ObjectColors.Instance.Hole.DefaultColor;
                        myFill = ObjectColors.Instance.Hole.DefaultBrush.Clone();
                    }
                }

                if (this.DrawingFigure != null)
                {
                    //Paint the figure
                    if (this is CapillaryObject)
                    {
                        this.DrawingFigure.StrokeThickness = ObjectColors.Instance.Capillary.StrokeThickness;
                    }
                    else
                    {
                        this.DrawingFigure.StrokeThickness = ObjectColors.Instance.Hole.StrokeThickness;
                    }

                    this.DrawingFigure.Stroke = myStroke;
                    myFill.Opacity = 0.4;
                    pointRadiusFill.Opacity = 0.2;
                    if (!(this is CapillaryObject))
                    {
                        this.DrawingFigure.Fill = myFill;
                    }
                    this.PointRadius.Fill = pointRadiusFill;
                    this.PointRadius.Stroke = pointRadiusStroke;
                    this.PointRadius.StrokeThickness = ObjectColors.Instance.PointRadius.StrokeThickness;
                    this.Reference.Foreground = myStroke;
                }
            }
            catch
            {
            }
        }

        #endregion Painting
        #region General Functions
        /// <summary>
        /// Calculate the local hole sensitivity
        /// </summary>
        /// <param name="pipeFlowRate">Flow rate through the pipe</param>
        /// <param name="detectorFlowRate">Flow rate through the detector</param>
        /// <param name="detectorSensitivity">Sensitivity of the detector</param>
        /// <returns>Hole sensitivity</returns>
        public double CalcHoleSensitivity(double pipeFlowRate, double detectorFlowRate, double detectorSensitivity)
        {
            try
            {
                double ratio = this.FlowRate / detectorFlowRate;
                return detectorSensitivity / ratio;
            }
            catch
            {
            }

            return 0;
        }
        #endregion
        #endregion Overridden actions
    }
}
