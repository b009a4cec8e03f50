/*
 * Implements a dialog for editing a drawing object's start position and scale. The constructor
 * copies the current values into text boxes and locks the scale box for DXF drawings. OK parses
 * all four values, validates the point, then moves and rescales the drawing. A scale of exactly
 * zero removes the drawing. All objects are then redrawn.
 */
using System;
using System.Windows;
using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Helpers;
using PipeCAD.Languages;
using PipeCAD.Misc;

namespace PipeCAD.Dialogs
{
    public partial class DrawingProperties : CustomWindow
    {
        #region Properties
        private DrawingObject _drawing;
        #endregion

        #region Constructor
        public DrawingProperties()
        {
            InitializeComponent();
            btn_OK.Focus();
        }

        public DrawingProperties(DrawingObject drawing)
            : this()
        { 
            _drawing = drawing;

            Coordinate point = _drawing.StartPosition;
            tbx_x.Text = point.X.ToString();
            tbx_y.Text = point.Y.ToString();
            tbx_z.Text = point.Z.ToString();
            tbx_scale.Text = _drawing.Scale.ToString();

            // For DXF drawings the scale is shown but cannot be edited; OK still parses and
            // reapplies the displayed value.
            if (_drawing.IsDxf)
            {
                tbx_scale.IsEnabled = false;
                return;
            }

            tbx_scale.IsEnabled = true;
        }
        #endregion

        #region Methods
        protected override void UpdateStrings()
        {
            lbl_scale.Content = Translator.GetString("DXF_SCALE", "Scale");
            lbl_x.Content = Translator.GetString("COMMON_X", "X");
            lbl_y.Content = Translator.GetString("COMMON_Y", "Y");
            lbl_z.Content = Translator.GetString("COMMON_Z", "Z");
            btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
        }

        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // All four values must parse before anything is changed; a failure returns with the
            // dialog still open.
            double x = 0.0, y = 0.0, z = 0.0, scale = 0.0;

            //X
            if (!Translator.Singleton.ParseTextBox(ref x, tbx_x, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) return;
            //Y
            if (!Translator.Singleton.ParseTextBox(ref y, tbx_y, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) return;
            //Z
            if (!Translator.Singleton.ParseTextBox(ref z, tbx_z, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) return;
            //Scale
            if (!Translator.Singleton.ParseTextBox(ref scale, tbx_scale, ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE)) return;

            Coordinate point = new Coordinate(x, y, z);
            // Validation may rewrite the point through ref; an error stops before the move, scale
            // or removal.
            ErrorMsg.ErrorType result = Zoomer.Singleton.IsCoordinateValid(ref point);
            if (result != ErrorMsg.ErrorType.ERR_NOERROR)
            {
                ErrorMsg.ShowError(result, System.Windows.MessageBoxImage.Error);
                return;
            }

            _drawing.MoveStartPosition(point);
            _drawing.MoveScale(scale);
            // The move and rescale are applied first, then a zero scale removes the drawing from
            // the model entirely.
            if (scale == 0.0) Pipecad.Singleton.RemoveObject(_drawing); //scale=0 <-> PERDI IL FILE
            
            // Redraws every object rather than only this one, so a removal is reflected too.
            Pipecad.Singleton.RedrawAllObjects(false);

            this.Close();
        }

        protected override void Window_Closing(object sender, EventArgs e)
        {
            // Reached on OK or Cancel; clears selection and the dialog back-reference so a new
            // dialog can be opened.
            _drawing.IsSelected = false;
            _drawing.PropertiesDialog = null;
            base.Window_Closing(sender, e);
        }
        #endregion
    }
}
