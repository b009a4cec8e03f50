/*
 * Lets the user edit the start position of a PSU object. The PSU constructor shows the current
 * coordinates, and OK parses X, Y and Z, validates the point and moves the PSU. After the move the
 * drawing is refreshed and the window closes. Closing by any route deselects the PSU and drops its
 * reference to this dialog.
 */
using System.Windows;
using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Helpers;
using PipeCAD.Languages;
using PipeCAD.Misc;

namespace PipeCAD.Dialogs
{
    /// <summary>
    /// Interaction logic for PSUProperties.xaml
    /// </summary>
    public partial class PSUProperties : CustomWindow
    {
        /// <summary>
        /// The PSU being edited, assigned only when the dialog is built with a PSU.
        /// </summary>
        private PSUObject _psu = null;

        public PSUProperties()
        {
            InitializeComponent();
            btn_OK.Focus();
        }

        /// <summary>
        /// The this() call runs InitializeComponent before tbx_x1, tbx_y1 and tbx_z1 are used.
        /// </summary>
        public PSUProperties(PSUObject psu)
            : this()
        {
            _psu = psu;
            Coordinate coord = _psu.StartPosition;
            tbx_x1.Text = coord.X.ToString();
            tbx_y1.Text = coord.Y.ToString();
            tbx_z1.Text = coord.Z.ToString();
        }

        protected override void UpdateStrings()
        {
            Title = Translator.GetString("EDIT_PSU_TITLE", "PSU properties");
            lbl_x1.Content = Translator.GetString("COMMON_X1", "X1");
            lbl_y1.Content = Translator.GetString("COMMON_Y1", "Y1");
            lbl_z1.Content = Translator.GetString("COMMON_Z1", "Z1");
            btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
        }

        /// <summary>
        /// The three parses run in order X, Y, Z, and the first box that fails to parse stops the
        /// handler with the dialog still open.
        /// </summary>
        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            double x = 0, y = 0, z = 0;
            if (!Translator.Singleton.ParseTextBox(ref x, tbx_x1, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE))
                return;
            if (!Translator.Singleton.ParseTextBox(ref y, tbx_y1, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE))
                return;
            if (!Translator.Singleton.ParseTextBox(ref z, tbx_z1, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE))
                return;
            Coordinate p = new Coordinate(x, y, z);
            // Because p is a ref argument, the check can change the point before MoveStartPosition
            // receives it.
            ErrorMsg.ErrorType error = Zoomer.Singleton.IsCoordinateValid(ref p);
            if (error != ErrorMsg.ErrorType.ERR_NOERROR)
            {
                ErrorMsg.ShowError(error);
                return;
            }
            _psu.MoveStartPosition(p);
            Populate3D.Singleton.RefreshDrawing();
            Close();
        }

        /// <summary>
        /// Clearing PropertiesDialog on close lets the PSU tell that no dialog is open for it.
        /// </summary>
        protected override void Window_Closing(object sender, System.EventArgs e)
        {
            _psu.IsSelected = false;
            _psu.PropertiesDialog = null;
            base.Window_Closing(sender, e);
        }

    }
}
