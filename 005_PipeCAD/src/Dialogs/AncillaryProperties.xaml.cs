/*
 * Edits the start position of one ancillary object: a heater box, a condensation trap or, for any
 * other type, an external filter. The constructor picks the window title by the object's runtime
 * type and fills the X, Y and Z boxes. OK parses the three boxes and stops at the first bad one.
 * It then checks the point with Zoomer and with the object's own CheckNewCoordinate, moves the
 * object, and may attach it to a pipe found at the new spot. Finally it refreshes the 3D drawing
 * and closes. Closing always clears the object's selection and its link to this dialog.
 */
using System.Windows;

using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Drawings;
using PipeCAD.Helpers;
using PipeCAD.Languages;
using PipeCAD.Misc;

namespace PipeCAD.Dialogs
{
    /// <summary>
    /// Interaction logic for ancillaryProperties.xaml
    /// </summary>
    public partial class AncillaryProperties:CustomWindow
    {
        #region variable 

        /// <summary>
        /// Set only by the constructor that takes an object; OK and Window_Closing dereference it,
        /// so the dialog must be built with that constructor.
        /// </summary>
        private AncillaryObject _ancillary;

        #endregion

        # region ctor

        public AncillaryProperties()
        {
            InitializeComponent();
						
			// We give the focus on the OK button => when the dialog appears, we can
			// press directly the OK button without specifically pressing it
			btn_OK.Focus ();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the text boxes exist before they
        /// are filled below.
        /// </summary>
        public AncillaryProperties(AncillaryObject ancillary)
            : this()
        {
            _ancillary = ancillary;
            //check the ancillary type
            if(_ancillary is HeaterBoxObject)
            {
                Title = Translator.GetString("EDIT_HEATERBOX_TITLE", "Heater box properties");
            }
            else if(_ancillary is CondensationTrapObject)
            {
                Title = Translator.GetString("EDIT_CONDENSATIONTRAP_TITLE", "Condensation trap properties");
            }
            else
            {
                Title = Translator.GetString("EDIT_EXTERNALFILTER_TITLE", "External filter properties");
            }

            Coordinate startPosition = _ancillary.StartPosition;
            tbx_x.Text = startPosition.X.ToString();
            tbx_y.Text = startPosition.Y.ToString();
            tbx_z.Text = startPosition.Z.ToString();            
        }

        protected override void UpdateStrings()
        {
            lbl_x.Content = Translator.GetString("COMMON_X", "X");
            lbl_y.Content = Translator.GetString("COMMON_Y", "Y");
            lbl_z.Content = Translator.GetString("COMMON_Z", "Z");
            btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
        }
        #endregion

        #region override functions

        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            double x = 0;
            double y = 0;
            double z = 0;

            // Each failed parse returns at once and leaves the dialog open; later boxes are not
            // parsed.
            if(!Translator.Singleton.ParseTextBox(ref x, tbx_x, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1))
            {
                return;
            }
            if(!Translator.Singleton.ParseTextBox(ref y, tbx_y, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1))
            {
                return;
            }
            if(!Translator.Singleton.ParseTextBox(ref z, tbx_z, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1))
            {
                return;
            }
            Coordinate startPosition = _ancillary.StartPosition;
            startPosition = new Coordinate(x, y, z);
            // The coordinate is passed by ref, so whatever value IsCoordinateValid leaves in it is
            // the one checked and used for the move below.
            ErrorMsg.ErrorType error = Zoomer.Singleton.IsCoordinateValid(ref startPosition);
            if(error != ErrorMsg.ErrorType.ERR_NOERROR)
            {
                ErrorMsg.ShowError(error, MessageBoxImage.Error);
                return;
            }
            else
            {
                // The check runs against the object's current layer.
                error = _ancillary.CheckNewCoordinate(startPosition, _ancillary.Layer);
                if(error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    // The object is moved before the pipe lookup, so it moves even when no new
                    // parent pipe is found.
                    _ancillary.MoveStartPosition(startPosition);
                    PipeObject newParentPipe = Pipecad.Singleton.ObjectsDatabase.GetPipeOnPos(startPosition, _ancillary.Layer, true);
                    //add pipe only if it's a pipe of the current pipe run    
                    if(newParentPipe != null)
                    {
                        // The parent changes only when a pipe was found and its layer Tag, cast to
                        // int, is positive; otherwise the old ParentPipe stays. The cast needs Tag
                        // to hold an int.
                        if((int)newParentPipe.Layer.Tag > 0)
                        {
                            _ancillary.ParentPipe = newParentPipe;
                           
                        }
                    }
                }
                // Runs after every successful move, whether or not the parent pipe changed.
                Populate3D.Singleton.RefreshDrawing();
                Close();
            }           
        }
        
        protected override void Window_Closing(object sender, System.EventArgs e)
        {
            // Runs on both OK and Cancel paths, so the object is deselected and stops pointing at
            // this window whenever the dialog closes.
            _ancillary.IsSelected = false;
            _ancillary.PropertiesDialog = null;
            base.Window_Closing(sender, e);
        }
        #endregion
    }
}
