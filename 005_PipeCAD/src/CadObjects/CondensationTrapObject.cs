/*
 * Draws a condensation trap on a pipe as an upward-pointing triangle centred on its position,
 * sized from the zoom and the ancillary line width. Construction records the parent pipe, the
 * current layer and a fixed CalculationExtraPipe of 1000.
 */
using System;
using System.Windows;
using System.Windows.Shapes;
using PipeCAD.Drawings;
using PipeCAD.Misc;
using PipeCAD.Core;

namespace PipeCAD.CadObjects
{
    public class CondensationTrapObject : AncillaryObject
    {
        private const int EXTRA_PIPE = 1000;
        
        
        protected CondensationTrapObject(){}

        public CondensationTrapObject(Coordinate pos, PipeObject parent)
        {
            try
            {
                CalculationExtraPipe = EXTRA_PIPE;
                StartPosition = pos;
                ParentPipe = parent;
                Layer = PiperunManager.Singleton.CurrentPipe;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The copy keeps position, parent pipe and layer, and CalculationExtraPipe is set again by
        /// the constructor's constant.
        /// </summary>
        public override CadObject Clone()
        {
            CondensationTrapObject ct = new CondensationTrapObject(this.StartPosition.Clone(), this.ParentPipe);
            ct.Layer = this.Layer;
            return ct;
        }

        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            try
            {
                
                Polygon figure = new Polygon();

                Point position = drawPosition.GetCoordinateFromView(false);

                // Half-size of the triangle: Zoom 100 with width 2 gives 10, so the shape spans 20
                // units each way. The apex sits above position because screen Y grows downward.
                double iSize = Zoomer.Singleton.Zoom / 20 * ObjectColors.Instance.Ancillary.Width;
                
                 figure.Points.Add(new Point (position.X, position.Y - iSize));
                 figure.Points.Add(new Point(position.X + iSize, position.Y + iSize));
                 figure.Points.Add(new Point(position.X - iSize, position.Y + iSize));
                 figure.Points.Add (new Point (position.X, position.Y - iSize));


                return figure;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

}
