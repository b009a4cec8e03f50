namespace PipeCAD.CadObjects
{
    using System;
    using System.Windows;
    using System.Windows.Shapes;
    using Misc;
    using Drawings;

    /// <summary>
    /// Represents a external filter object
    /// </summary>
    public class ExternalFilterObject : AncillaryObject
    {
        /// <summary>
        /// Static calculation value describing the expected extra pipe used by this object
        /// </summary>
        private const int EXTRA_PIPE = 20000;
        
        #region Constructor

        /// <summary>
        /// empty constructor
        /// </summary>
        protected ExternalFilterObject()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExternalFilterObject class
        /// </summary>
        /// <param name="pos">the 2d position</param>
        /// <param name="parent">the parent pipe</param>
        public ExternalFilterObject(Coordinate pos, PipeObject parent)
        {
            // Set the amount of expected extra pipe
            this.CalculationExtraPipe = EXTRA_PIPE;
            this.StartPosition = pos;
            this.ParentPipe = parent;
            this.Layer = PiperunManager.Singleton.CurrentPipe;
        }

        #endregion //Constructor

        #region Clone
        /// <summary>
        /// clones this object
        /// </summary>
        /// <returns>A cloned object</returns>
        public override CadObject Clone()
        {
            var clone = new ExternalFilterObject(this.StartPosition.Clone(), this.ParentPipe)
            {
                Layer = this.Layer
            };
            return clone;
        }

        #endregion //Clone

        #region Overridden actions

        /// <summary>
        /// Creates the 2d figure
        /// </summary>
        /// <param name="drawPosition">the drawing position</param>
        /// <returns>A figure</returns>
        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            try
            {
                Polygon filter = new Polygon();
                Point point = drawPosition.GetCoordinateFromView(false);

                // Calculate the thickness of the ellipse (which depends on the zoom), use this value to
                // determine the size of the drawn figure.
                double thickness = Zoomer.Singleton.Zoom / 20 * ObjectColors.Instance.Ancillary.Width;
                filter.Points.Add(new Point(point.X - 2 * thickness, point.Y - thickness));
                filter.Points.Add(new Point(point.X + 2 * thickness, point.Y - thickness));
                filter.Points.Add(new Point(point.X + 2 * thickness, point.Y + thickness));
                filter.Points.Add(new Point(point.X - 2 * thickness, point.Y + thickness));
                filter.Points.Add(new Point(point.X - 2 * thickness, point.Y - thickness));

                return filter;
            }
            catch
            {
                return null;
            }
        }
        #endregion Overrridden actions
    }
}
