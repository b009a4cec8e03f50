/*
 * A WPF dialog for editing the size and start position of a hole or endcap object. The HoleObject
 * constructor fills the text boxes from the object. The OK handler parses and checks the input,
 * moves the object, resizes it, redraws, and can rerun calculations. Closing the window clears the
 * object's selection and its link to the dialog, so the handlers need the HoleObject constructor
 * to have set _hole.
 */
using System;
using System.Windows;
using System.Windows.Input;
using PipeCAD.CadObjects;
using PipeCAD.Helpers;
using PipeCAD.Languages;
using PipeCAD.Misc;
using PipeCAD.Core;
using PipeCAD.Drawings;

namespace PipeCAD.Dialogs
{
    /// <summary>
    /// Represents the dialog which asks the user for all the properties of HoleObject.
    /// </summary>
    public partial class HoleProperties : CustomWindow
    {
        /// <summary>
        /// The object edited in place. It is set only by the parameterized constructor and read by
        /// the OK, Help and closing handlers.
        /// </summary>
        private HoleObject _hole;
        /// <summary>
        /// When true, a successful OK reruns the Calculator for every results database with defined
        /// holes, then refreshes the windows.
        /// </summary>
        public bool ShouldCalculate=false;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public HoleProperties()
        {
            InitializeComponent();
            this.btn_OK.Focus();
        }

        /// <summary>
        /// This function initializes the strings of Help texts and Menus in the proper language.
        /// It serves loading of the application in a different language then English.
        /// </summary>
        protected override void UpdateStrings()
        {
            // Each label text comes from a Translator key, and the second argument is the English
            // text used as a fallback.
            this.lbl_holeSize.Content = Translator.GetString("EDIT_HOLE_HOLESIZE", "Hole size");
            this.lbl_mm.Content = Translator.GetString("COMMON_MM", "mm");
            this.lbl_x.Content = Translator.GetString("COMMON_X", "X");
            this.lbl_y.Content = Translator.GetString("COMMON_Y", "Y");
            this.lbl_z.Content = Translator.GetString("COMMON_Z", "Z");

            this.btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            this.btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
            this.btnHelp.Content = Translator.GetString("COMMON_HELP", "Help");
        }

        /// <summary>
        /// Constructor with parameters.
        /// </summary>
        /// <param name="hole">Hole or endcap properties to init  the dialog texboxes and numeric fields.</param>
        public HoleProperties(HoleObject hole) : this()
        {
            // Chaining to this() runs InitializeComponent first, so the controls exist before
            // their texts are set here.
            _hole = hole;
            string title;
            if (hole is EndcapObject)
                title = Translator.GetString("EDIT_ENDCAP_TITLE", "Endcap properties");
            else
                title = Translator.GetString("EDIT_HOLE_TITLE", "Hole properties");

            // An Index of 0 gives the plain title. Otherwise the reference text, with its spaces
            // removed, is put in brackets in front, so reference "H 12" gives "[H12] Hole
            // properties".
            if (hole.Index != 0)
                this.Title = "[" + hole.Reference.Text.Replace(" ", String.Empty) + "] " + title;
            else
                this.Title = title;
            
            Coordinate pos = _hole.StartPosition;
            this.tbx_x.Text = pos.X.ToString();
            this.tbx_y.Text = pos.Y.ToString();
            this.tbx_z.Text = pos.Z.ToString();
            
            // US language shows the size as a fraction. Other languages use two decimals with N2,
            // so 6.5 becomes "6.50".
            if (Languages.Translator.Singleton.IsUSLanguage)
                this.tbx_holeSize.Text = Languages.Translator.Singleton.DoubleToFraction(_hole.HoleSize);
            else
                this.tbx_holeSize.Text = String.Format("{0:N2}", _hole.HoleSize);
        }

        /// <summary>
        /// Invoked when user clicks the OK button, stores the data into the HoleObject object.
        /// </summary>
        /// <param name="sender">Object that invoked this event.</param>
        /// <param name="e">Describes the event arguments.</param>
        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Any exception thrown below is shown in a message box using the dialog title, and the
            // dialog stays open.
            try
            {
                double holeSize = 0.0;
                double posX = 0.0;
                double posY = 0.0;
                double posZ = 0.0;
                // Digit count passed to ParseTextBox: 2 for the hole size under US language, 1
                // otherwise, and 1 for every coordinate.
                int numberOfDigits = 1;
                if (Languages.Translator.Singleton.IsUSLanguage)
                    numberOfDigits = 2;


                // Parsing stops at the first field that fails, and the dialog stays open with the
                // object unchanged.
                if (!Languages.Translator.Singleton.ParseTextBox(ref holeSize, this.tbx_holeSize, ErrorMsg.ErrorType.ERR_CADOBJECT_HOLESIZE, numberOfDigits))
                    return;
                if (!Languages.Translator.Singleton.ParseTextBox(ref posX, this.tbx_x, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1))
                    return;
                if (!Languages.Translator.Singleton.ParseTextBox(ref posY, this.tbx_y, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1))
                    return;
                if (!Languages.Translator.Singleton.ParseTextBox(ref posZ, this.tbx_z, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1))
                    return;
                
                ErrorMsg.ErrorType err;
                // Endcaps and holes are checked against separate size rules.
                if (_hole is EndcapObject)
                    err = PipeCAD.Misc.HoleSizes.CheckEndcapSize(holeSize);
                else
                    err = PipeCAD.Misc.HoleSizes.CheckHoleSize(holeSize);


                if (err != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(err, MessageBoxImage.Hand);
                    return;
                }


                Coordinate oldPos, newPos;

                // check max number of endcaps on piperun
                if (_hole is EndcapObject)
                {
                    // A non-zero endcap is refused once the hole count on the current pipe reaches
                    // the detector's GetNumberOfHoles(0.0). With no detector, or a size of 0, this
                    // check is skipped.
                    DetectorObject det = Pipecad.Singleton.ObjectsDatabase.GetDetector();
                    if (det != null && holeSize != 0.0 && Pipecad.Singleton.ObjectsDatabase.GetNumOfHoles(Drawings.PiperunManager.Singleton.CurrentPipe) >= det.GetNumberOfHoles(0.0))
                    {
                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_ENDCAP_WITH_MAX_HOLES, MessageBoxImage.Hand);
                        holeSize = 0.0;
                        return;
                    }
                }



                // The old position is saved as a Clone, so the endcap can be moved back if the
                // endcap-count check below fails.
                oldPos = _hole.StartPosition.Clone();

                newPos = new Coordinate(posX, posY, posZ);
                // The coordinate is passed by ref, so the check may change newPos, and every later
                // step uses the changed value.
                err = Zoomer.Singleton.IsCoordinateValid(ref newPos);

                if (err != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(err, MessageBoxImage.Hand);
                    return;
                }
                // The new position is checked against the object's own layer before anything is
                // changed.
                err = _hole.CheckNewCoordinate(newPos, _hole.Layer);

                if (err != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(err, MessageBoxImage.Hand);
                    return;
                }
                
                // The move must come before CheckNumOfEndcaps, which judges the moved position. On
                // failure the endcap is moved back to oldPos and the size is left unchanged.
                _hole.MoveStartPosition(newPos);
                
                if (_hole is EndcapObject)
                {
                    EndcapObject endCap = (EndcapObject) _hole;
                    err = endCap.CheckNumOfEndcaps(true);
                    if (err != ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        endCap.MoveStartPosition(oldPos);
                        ErrorMsg.ShowError(err, MessageBoxImage.Hand);
                        return;
                    }
                }

                // The parent pipe is replaced only when a pipe is found at the new position and
                // its layer Tag is above 0. Otherwise the previous ParentPipe is kept.
                PipeObject parent = Pipecad.Singleton.ObjectsDatabase.GetPipeOnPos(newPos, _hole.Layer, true);

               if (parent!= null && (int)parent.Layer.Tag > 0) _hole.ParentPipe = parent;
                // The size is set only after all checks pass, and the drawing is then refreshed
                // once.
                _hole.HoleSize = holeSize;
                Populate3D.Singleton.RefreshDrawing();

                if (ShouldCalculate)
                {
                    // On the first calculation error the cursor is restored, the error is shown
                    // and the dialog closes. Any remaining databases are skipped and
                    // RefreshWindows is not called, but the changes already made to the object
                    // stay.
                    for (int i = 0; i < Pipecad.Singleton.ResultsDatabaseList.Count; i++)
                    {
                        
                        Calculator calculator = new Calculator(Pipecad.Singleton.ResultsDatabaseList[i], null);
                        Mouse.OverrideCursor = Cursors.Wait;
                        ErrorMsg.ErrorType e1 = calculator.Calculate(Calculator.OptionsType.USE_DEFINED_HOLES);
                        if (e1 != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            Mouse.OverrideCursor = Cursors.Arrow;
                            ErrorMsg.ShowError(e1, MessageBoxImage.Hand);
                            this.Close();
                            return;
                        }
                        Mouse.OverrideCursor = Cursors.Arrow;
                    }
                    Pipecad.Singleton.RefreshWindows(false);
                }
            }
            catch (Exception ex)
            {
                // The wait cursor may still be set if the exception came from a calculation.
                Mouse.OverrideCursor = Cursors.Arrow;
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // The dialog closes here only when every step succeeded.
            this.Close();
        }


        protected override void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            if (_hole is EndcapObject)
                Translator.ShowHelp("/Topics_CSH/Endcap_properties.htm");
            else
                Translator.ShowHelp("/Topics_CSH/Hole_properties.htm");
            // e may be null, so Handled is set only when arguments are given.
            if (e != null)
                e.Handled = true;
        }

        /// <summary>
        /// This method is invoked when the dialog is about to close.
        /// </summary>
        /// <param name="sender">Object that invoked this event.</param>
        /// <param name="e">Describes the event arguments.</param>
        protected override void Window_Closing(object sender, EventArgs e)
        {
            // Clearing PropertiesDialog removes the object's link to this window, and base closing
            // runs after that cleanup.
            _hole.IsSelected = false;
            _hole.PropertiesDialog = null;
            base.Window_Closing(sender, e);
        }
    }
}
