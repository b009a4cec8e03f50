namespace PipeCAD.CadObjects
{
    using System;
    using System.Windows;
    using System.Windows.Shapes;
    using Drawings;
    using Misc;

    /// <summary>
    /// Represents a heaterbox object
    /// </summary>
    public class HeaterBoxObject : AncillaryObject
    {
        /// <summary>
        /// Static calculation value describing the expected extra pipe used by this object
        /// </summary>
        private const int EXTRA_PIPE = 40000;

        #region Constructor

        /// <summary>
        /// empty constructor
        /// </summary>
        protected HeaterBoxObject()
        {
        }

        /// <summary>
        /// Initializes a new instance of the HeaterBoxObject class
        /// </summary>
        /// <param name="pos">the position coordinate</param>
        /// <param name="parent">the parent pipe</param>
        public HeaterBoxObject(Coordinate pos, PipeObject parent)
        {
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
            var clone = new HeaterBoxObject(this.StartPosition.Clone(), this.ParentPipe)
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
                Polygon diamond = new Polygon();
                Point point = drawPosition.GetCoordinateFromView(false);
               
                // Calculate the thickness of the ellipse (which depends on the zoom), use this value to
                // determine the size of the drawn figure
                double thickness = Zoomer.Singleton.Zoom / 20 * ObjectColors.Instance.Ancillary.Width;
                diamond.Points.Add(new Point(point.X - thickness, point.Y - thickness));
                diamond.Points.Add(new Point(point.X + thickness, point.Y - 2 * thickness));
                diamond.Points.Add(new Point(point.X + thickness, point.Y + 2 * thickness));
                diamond.Points.Add(new Point(point.X - thickness, point.Y + thickness));
                diamond.Points.Add(new Point(point.X - thickness, point.Y - thickness));
                
                return diamond;
            }
            catch
            {
                return null;
            }
        }
        #endregion Overrridden actions
    }
}
