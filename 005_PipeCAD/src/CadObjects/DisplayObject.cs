using System;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using PipeCAD.Core;
using System.Windows;
using PipeCAD.Misc;
using PipeCAD.Drawings;

namespace PipeCAD.CadObjects
{
    public class DisplayObject : CadObject
    {
        //--------------------- CTOR ---------------------------
        protected DisplayObject() { }

        //--------------------- CTOR ---------------------------
        //Only Used by the menus in the TopMenu.
        public DisplayObject(Coordinate pos, TreeViewItem layer)
        {
            this.StartPosition = pos;
            this.Layer = layer;
            //Part number is used by multisense detectors. Display.
            
            if (!int.TryParse(XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.MODULASER_DISPLAY, XmlReader.InternalNode.DEFAULT), out this.PartNumber))
                this.PartNumber = 0;
        }

        /// <summary>
        /// Clone a new Display Object.
        /// </summary>
        /// <returns></returns>
        public override CadObject Clone()
        {
            return new DisplayObject(this.StartPosition.Clone(), this.Layer) { PartNumber = this.PartNumber };          
        }

        //--------------------- Paint ------------
        //Draw a Display
        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            //Return a Path with two rectangles
            try
            {
                Path _resultPath = new Path();

                Point _detectorDisplayPosition = drawPosition.GetCoordinateFromView(false);

                // Radius
                double _rad = Zoomer.Singleton.Zoom / 20 * ObjectColors.Instance.Ancillary.Width;

                //Create the Exterior of the Circle
                RectangleGeometry ellipseGeometry = new RectangleGeometry();
                ellipseGeometry.Rect = new Rect(
                                    new Point(_detectorDisplayPosition.X - _rad / 1.5, _detectorDisplayPosition.Y - _rad),
                                    new Point(_detectorDisplayPosition.X + _rad / 1.5, _detectorDisplayPosition.Y + _rad));

                //Create the Interior of the Circle
                RectangleGeometry centerGeometry = new RectangleGeometry();
                centerGeometry.Rect = new Rect(
                                    new Point(_detectorDisplayPosition.X - _rad / 3, _detectorDisplayPosition.Y - _rad / 3),
                                    new Point(_detectorDisplayPosition.X + _rad / 3, _detectorDisplayPosition.Y + _rad / 3));

                //Put them together and we got the figure
                GeometryGroup combinedGeometry = new GeometryGroup();
                combinedGeometry.Children.Add(ellipseGeometry);
                combinedGeometry.Children.Add(centerGeometry);

                //Add the geometry to the Path
                _resultPath.Data = combinedGeometry;

                return _resultPath;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Should not be called by the Draw functions. It's only directly called by the ChangeProperties windows that modify the color of an object. Do not modify.
        /// </summary>
        public override void PaintObject()
        {
            try
            {            
                //select correct color for the object
                SolidColorBrush _fillColor;
                SolidColorBrush _borderColor;
                //First we paint it Red or Blue depending if is Highlighted or not
                if (this.IsSelected || this.IsMouseOver)
                {   //Set to Red
                    _borderColor = ObjectColors.Instance.Detector.Highlighted;
                    _fillColor = ObjectColors.Instance.Detector.HighlightedBrush.Clone();
                }
                else
                {  //Set to Blue
                    _borderColor = ObjectColors.Instance.Detector.DefaultColor;
                    _fillColor = ObjectColors.Instance.Detector.DefaultBrush.Clone();
                }

                //We paint it on DrawingFigure.
                if (this.DrawingFigure != null)
                {
                    //Set the border of the Display.
                    this.DrawingFigure.StrokeThickness = ObjectColors.Instance.Detector.StrokeThickness;
                    //make the display not fully half transparent
                    _fillColor.Opacity = 0.4;
                    // The Borde
                    DrawingFigure.Stroke = _borderColor;
                    // The fill
                    DrawingFigure.Fill = _fillColor;
                }
            }
            catch 
            {
            }          
        }

        /// <summary>
        /// Used to display the title of the object if they add the map to the report
        /// </summary>
        /// <returns></returns>
        public string GetTypeName()
        {
            try
            {
                return XmlReader.Singleton.GetProductObject(XmlReader.Singleton.GetIdFromNode(XmlReader.Node.MODULASER_DISPLAY), this.PartNumber).Description;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
