/*
 * Represents a marker placed on a pipe, drawn as a translucent triangle centred on its position.
 * CheckNewCoordinate vets a proposed position against the shared object database before placement.
 * CreateFigure builds the triangle scaled by the current zoom. PaintObject styles the figure the
 * base class holds, switching to highlight colours when the object is selected or hovered.
 */
using PipeCAD.ControlForms;
using PipeCAD.Drawings;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using PipeCAD.Core;
using PipeCAD.Misc;
using PipeCAD.Languages;
using System.Linq;
using System.Windows.Controls;

namespace PipeCAD.CadObjects
{
    public class AncillaryObject : CadObject
    {
        public PipeObject ParentPipe;
        public int CalculationExtraPipe;

        protected AncillaryObject()
        { 
        }

        public override CadObject Clone()
        {
            return null;
        }
        
        /// <summary>
        /// Checks run in a fixed order and the first failure wins. No database, or no pipe under
        /// the coordinate in that layer, gives the bad-position code; a pipe whose layer Tag is
        /// negative gives the exhaust code. Any other non-two-point object drawn in the layer that
        /// already starts at the coordinate gives the one-object code. Two-point objects are
        /// skipped, so the pipe itself never counts as occupying the spot.
        /// </summary>
        public ErrorMsg.ErrorType CheckNewCoordinate(Coordinate coordinate, TreeViewItem layer)
        {
            try
            {
                PipecadObjectDatabase database = Pipecad.Singleton.ObjectsDatabase;
                if (database == null)
                {
                    return ErrorMsg.ErrorType.ERR_CADOBJECT_BADANCILLARYPOSITION;
                }
                PipeObject pipe = database.GetPipeOnPos(coordinate, layer);
                if (pipe == null)
                {
                    return ErrorMsg.ErrorType.ERR_CADOBJECT_BADANCILLARYPOSITION;
                }
                // The cast requires the layer Tag to be a boxed int; anything else throws and ends
                // in the catch below as a bad position.
                if ((int)pipe.Layer.Tag < 0)
                {
                    return ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST;
                }
                foreach (CadObject cadObject in database.CadObjectsDatabase.Where(s => !(s is Cad2ptObject)))
                {
                    // Excluding this means the object never collides with its own current
                    // position.
                    if (cadObject != this && PiperunManager.Singleton.IsDrawableObject(cadObject, layer))
                    {
                        {
                            if (coordinate.AreEqual(cadObject.StartPosition))
                            {
                                return ErrorMsg.ErrorType.ERR_CADOBJECT_ONEOBJECTONPOS;
                            }
                        }
                    }
                }
            }
            catch
            {
                return ErrorMsg.ErrorType.ERR_CADOBJECT_BADANCILLARYPOSITION;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            Polygon polygon = new Polygon();
            try
            {
                Point point = drawPosition.GetCoordinateFromView();
                // Size grows in whole steps with zoom: at Zoom 40 the factor is 2, so with an
                // Ancillary width of 3 each point lies 6 units from the centre.
                int width = Convert.ToInt32(Zoomer.Singleton.Zoom / 20) * ObjectColors.Instance.Ancillary.Width;

                // The apex sits at the smaller Y, which is the top on a WPF canvas, followed by
                // the two base corners; the apex is repeated to close the outline.
                polygon.Points.Add(new Point(point.X, point.Y - width));
                polygon.Points.Add(new Point(point.X + width, point.Y + width));
                polygon.Points.Add(new Point(point.X - width, point.Y + width));
                polygon.Points.Add(new Point(point.X, point.Y - width));
            }
            catch
            {
            }

            return polygon;
        }

        public override void PaintObject()
        {
            try
            {
                SolidColorBrush brush;
                SolidColorBrush color;
                if (IsSelected || IsMouseOver)
                {
                    color = ObjectColors.Instance.Ancillary.Highlighted;
                    // The shared brush is cloned so that lowering Opacity below affects only this
                    // figure, not every ancillary drawn from the same palette entry.
                    brush = ObjectColors.Instance.Ancillary.HighlightedBrush.Clone();
                }
                else
                {
                    color = ObjectColors.Instance.Ancillary.DefaultColor;
                    brush = ObjectColors.Instance.Ancillary.DefaultBrush.Clone();
                }
                if (DrawingFigure != null)
                {
                    DrawingFigure.StrokeThickness = ObjectColors.Instance.Ancillary.StrokeThickness;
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
