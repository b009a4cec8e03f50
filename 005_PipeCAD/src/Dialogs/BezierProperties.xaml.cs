/*
 * Edits the three control points of a Bezier object in a dialog. The constructor copies the
 * object's start, middle and end coordinates into nine text boxes. The OK handler parses them
 * back, validates each point, moves the object and redraws. Any parse or validation failure, or an
 * exception, returns early and leaves the window open; only full success reaches Close. Closing
 * clears the object's selection and its link to this dialog.
 */
using System;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using PipeCAD.Helpers;
using PipeCAD.Misc;
using PipeCAD.CadObjects;
using PipeCAD.Languages;
using ErrorType = PipeCAD.Languages.ErrorMsg.ErrorType;
using System.Windows.Controls;

namespace PipeCAD.Dialogs
{
    /// <summary>
    /// Interaction logic for BezierProperties.xaml
    /// </summary>
    public partial class BezierProperties : CustomWindow
    {
        #region Private attributes

        #region Model attributes

        /// <summary>
        /// Set only by the constructor that takes an object; the OK and closing handlers read it
        /// with no null check, so they need that constructor.
        /// </summary>
        private BezierObject _bezier;

        #endregion

        #endregion

        #region Constructor
            
        /// <summary>
        /// Builds the controls from the XAML and focuses OK; the other constructor chains here
        /// first so the text boxes exist before it fills them.
        /// </summary>
        public BezierProperties()
        {
            this.InitializeComponent();
            btn_OK.Focus();
        }

        public BezierProperties(BezierObject bezier)
            : this()
        {
            _bezier = bezier;
            // Values are written with the default double.ToString, so they appear in the current
            // culture's number format.
            Coordinate start = _bezier.StartPosition;
            tbx_x1.Text = start.X.ToString();
            tbx_y1.Text = start.Y.ToString();
            tbx_z1.Text = start.Z.ToString();

            Coordinate middle = _bezier.MiddlePoint;
            tbx_x2.Text = middle.X.ToString();
            tbx_y2.Text = middle.Y.ToString();
            tbx_z2.Text = middle.Z.ToString();

            Coordinate end = _bezier.EndPosition;
            tbx_x3.Text = end.X.ToString();
            tbx_y3.Text = end.Y.ToString();
            tbx_z3.Text = end.Z.ToString();
        }

        #endregion

        #region Others

        protected override void UpdateStrings()
        {
            lbl_x1.Content = Translator.GetString("COMMON_X1", "X1");
            lbl_y1.Content = Translator.GetString("COMMON_Y1", "Y1");
            lbl_z1.Content = Translator.GetString("COMMON_Z1", "Z1");
            lbl_x2.Content = Translator.GetString("COMMON_X2", "X2");
            lbl_y2.Content = Translator.GetString("COMMON_Y2", "Y2");
            lbl_z2.Content = Translator.GetString("COMMON_Z2", "Z2");
            lbl_x3.Content = Translator.GetString("COMMON_X3", "X3");
            lbl_y3.Content = Translator.GetString("COMMON_Y3", "Y3");
            lbl_z3.Content = Translator.GetString("COMMON_Z3", "Z3");
            btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
            btnHelp.Content = Translator.GetString("COMMON_HELP", "Help");
        }

        #endregion

        #region Events
        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                double x1 = 0;
                double y1 = 0;
                double z1 = 0;

                double x2 = 0;
                double y2 = 0;
                double z2 = 0;

                double x3 = 0;
                double y3 = 0;
                double z3 = 0;
                // Fields are parsed in order, passing 1 as the last argument throughout; the first
                // false return ends the handler with the dialog open and the object untouched,
                // since nothing is moved until every value is read.
                if (!Translator.Singleton.ParseTextBox(ref x1, tbx_x1, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref y1, tbx_y1, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref z1, tbx_z1, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref x2, tbx_x2, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref y2, tbx_y2, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref z2, tbx_z2, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref x3, tbx_x3, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref y3, tbx_y3, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref z3, tbx_z3, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;

                // All three points are checked before any is applied, so a rejected middle point,
                // for example, leaves the start point unchanged as well.
                Coordinate c1 = new Coordinate(x1, y1, z1);
                Coordinate c2 = new Coordinate(x2, y2, z2);
                Coordinate c3 = new Coordinate(x3, y3, z3);
                // Passed by ref, so the check can replace c1, and the possibly adjusted value is
                // the one applied below.
                ErrorType err = Zoomer.Singleton.IsCoordinateValid(ref c1);
                if (err != ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(err, MessageBoxImage.Error);
                    return;
                }
                err = Zoomer.Singleton.IsCoordinateValid(ref c2);
                if (err != ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(err, MessageBoxImage.Error);
                    return;
                }
                err = Zoomer.Singleton.IsCoordinateValid(ref c3);
                if (err != ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(err, MessageBoxImage.Error);
                    return;
                }
                // Points are moved start, middle, then end, and the drawing is refreshed only
                // after all three so the view shows the final shape.
                _bezier.MoveStartPosition(c1);
                _bezier.MoveMiddlePosition(c2);
                _bezier.MoveEndPosition(c3);
                Populate3D.Singleton.RefreshDrawing();
            }
            catch (Exception ex)
            {
                // Any exception from parsing, moving or redrawing is shown under the window title
                // and skips Close, keeping the dialog open.
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            Close();
        }

        protected override void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            // The event is marked handled after the topic opens, when an event object is supplied.
            Translator.ShowHelp("/Topics_CSH/Curved_Outline_properties.htm");
            if (e != null)
            {
                e.Handled = true;//Used to avoid default modal popup in CustomWindow
            }
        }

        protected override void Window_Closing(object sender, EventArgs e)
        {
            // Unhooks the object from this dialog and deselects it before the base closing logic
            // runs.
            _bezier.IsSelected = false;
            _bezier.PropertiesDialog = null;
            base.Window_Closing(sender, e);
        }
        #endregion
    }
}
