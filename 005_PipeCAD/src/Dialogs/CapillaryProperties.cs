/*
 * Edits one capillary object through a dialog. The constructor fills the textboxes from the
 * capillary and fills the type list from the product entries that belong to the sampling point
 * node. Size and bore are shown as fractions when the translator reports US language, and as
 * two-decimal numbers otherwise. On OK, every box is parsed and validated before anything changes;
 * only then is the capillary moved, resized and attached to a pipe at its new position, the
 * drawing refreshed and, if ShouldCalculate is set, every results database recalculated. Closing
 * clears the capillary's selection and its link to this dialog.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PipeCAD.CadObjects;
using PipeCAD.Misc;
using PipeCAD.Languages;
using PipeCAD.Helpers;
using PipeCAD.Core;

namespace PipeCAD.Dialogs
{
    public partial class CapillaryProperties : CustomWindow
    {
        /// <summary>
        /// Set only by the capillary constructor; UpdateStrings, the OK handler and Window_Closing
        /// all dereference it, so the dialog is meant to be opened through that constructor.
        /// </summary>
        CapillaryObject _capillary;
        /// <summary>
        /// Read only by the OK handler: when true, a successful edit triggers a recalculation of
        /// each results database, so callers set it before the user presses OK.
        /// </summary>
        public bool ShouldCalculate;

        #region Constructor / destructor

        public CapillaryProperties()
        {
            InitializeComponent();

            btn_OK.Focus();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the textboxes and
        /// combo are filled.
        /// </summary>
        public CapillaryProperties(CapillaryObject capillary)
            : this()
        {
            _capillary = capillary;

            // Populate the textboxes
            Coordinate capCoordinate = _capillary.StartPosition;

            tbx_x.Text = capCoordinate.X.ToString();
            tbx_y.Text = capCoordinate.Y.ToString();
            tbx_z.Text = capCoordinate.Z.ToString();
            // N2 uses the current culture, so 1234.5 shows as "1,234.50" under en-US; length
            // always uses this form, unlike size and bore below.
            tbx_length.Text = string.Format("{0:N2}", _capillary.Length);

            if (Translator.Singleton.IsUSLanguage == true)
            {
                // US users see fractions here, and the OK handler parses them back with
                // allowCommas set to 2 instead of 1.
                tbx_size.Text = Translator.Singleton.DoubleToFraction(_capillary.HoleSize);
            }
            else
            {
                tbx_size.Text = string.Format("{0:N2}", _capillary.HoleSize);
            }

            if (Translator.Singleton.IsUSLanguage == true)
            {
                tbx_diameter.Text = Translator.Singleton.DoubleToFraction(_capillary.Diameter);
            }
            else
            {
                tbx_diameter.Text = string.Format("{0:N2}", _capillary.Diameter);
            }

            // Keeps only product entries whose Id matches the sampling point node's id, in list
            // order; the combo index is therefore a position in this filtered list.
            foreach (XmlProductObject product in XmlReader.Singleton.XmlProductList.Where(x => x.Id == XmlReader.Singleton.GetIdFromNode(XmlReader.Node.SAMPLING_POINT)))
            {
                cbx_TypeSelect.Items.Add(product.Description);
            }

            // PartNumber is stored as that position, not as a product id, and the OK handler
            // writes SelectedIndex back into it, so reordering the product list changes which type
            // a saved number refers to.
            cbx_TypeSelect.SelectedIndex = _capillary.PartNumber;
        }
        #endregion

        #region Protected methods

        protected override void UpdateStrings()
        {
            // Any exception, such as one from a null _capillary, is swallowed by the empty catch,
            // and the labels after the failing line keep their previous content.
            try
            {
                // The WINDOW
                string str = Translator.GetString("EDIT_CAPILLARY_TITLE", "Capillary properties");

                // A nonzero Index prefixes the title with the reference text stripped of spaces,
                // e.g. reference "C 12" gives "[C12] Capillary properties"; index 0 shows the bare
                // title.
                if (_capillary.Index != 0)
                {
                    Title = "[" + _capillary.Reference.Text.Replace(" ", "") + "] " + str;
                }
                else
                {
                    Title = str;
                }

                // General controls
                lbl_length.Content = Translator.GetString("COMMON_LENGTH", "Length");
                lbl_meters.Content = Translator.GetString("COMMON_METRES", "m");

                lbl_size.Content = Translator.GetString("EDIT_HOLE_HOLESIZE", "Hole size");
                lbl_mms1.Content = Translator.GetString("COMMON_MM", "mm");
                lbl_diameter.Content = Translator.GetString("HOLESIZES_BORE", "Bore");
                lbl_mms2.Content = Translator.GetString("COMMON_MM", "mm");

                lbl_x.Content = Translator.GetString("COMMON_X", "X");
                lbl_y.Content = Translator.GetString("COMMON_Y", "Y");
                lbl_z.Content = Translator.GetString("COMMON_Z", "Z");

                btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
                btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
                btnHelp.Content = Translator.GetString("COMMON_HELP", "Help");

                //Sampling defaults
                lbl_type.Content = Translator.GetString("COMMON_TYPE", "Type");
            }
            catch
            {
            }
        }

        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Parse and validate textbox input.
                double capLength = 0.0;
                double capHoleSize = 0.0;
                double capBoreSize = 0.0;
                double capX = 0.0;
                double capY = 0.0;
                double capZ = 0.0;
                // Passed straight to ParseTextBox for the three size boxes; coordinates always
                // pass 1 whatever the language.
                int allowCommas = 1;

                if (Translator.Singleton.IsUSLanguage == true)
                {
                    allowCommas = 2;
                }

                // Parsing runs in the order length, hole size, bore, X, Y, Z, and the first
                // failure returns with the capillary untouched and the dialog still open.
                if (!(Translator.Singleton.ParseTextBox(ref capLength, tbx_length, ErrorMsg.ErrorType.ERR_CADOBJECT_CAPILLARYLENGTH, allowCommas)))
                {
                    return;
                }

                if (!(Translator.Singleton.ParseTextBox(ref capHoleSize, tbx_size, ErrorMsg.ErrorType.ERR_CADOBJECT_HOLESIZE, allowCommas)))
                {
                    return;
                }

                if (!(Translator.Singleton.ParseTextBox(ref capBoreSize, tbx_diameter, ErrorMsg.ErrorType.ERR_CADOBJECT_CAPILLARYDIAMETER, allowCommas)))
                {
                    return;
                }

                if (!(Translator.Singleton.ParseTextBox(ref capX, tbx_x, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)))
                {
                    return;
                }

                if (!(Translator.Singleton.ParseTextBox(ref capY, tbx_y, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)))
                {
                    return;
                }

                if (!(Translator.Singleton.ParseTextBox(ref capZ, tbx_z, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)))
                {
                    return;
                }

                // The range checks and coordinate checks also all run before any assignment, so a
                // rejected edit never leaves the capillary partly changed.
                ErrorMsg.ErrorType error;

                error = HoleSizes.CheckCapillaryLength(capLength);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                error = HoleSizes.CheckCapillarySize(capHoleSize);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                error = HoleSizes.CheckCapillaryBore(capBoreSize);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                Coordinate new_position = new Coordinate(capX, capY, capZ);

                // Passed by ref, so the validator may adjust new_position; the layer check and the
                // move below use the adjusted value.
                error = Zoomer.Singleton.IsCoordinateValid(ref new_position);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                // The new position is checked against the capillary's current layer, which this
                // dialog never changes.
                error = _capillary.CheckNewCoordinate(new_position, _capillary.Layer);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                // On n'a pas trouvé d'erreurs, on effectue les changements !
                _capillary.MoveStartPosition(new_position);
                _capillary.Length = capLength;

                _capillary.HoleSize = capHoleSize;
                _capillary.Diameter = capBoreSize;

                //Save default value, so the GUI can remember to next time 
                _capillary.PartNumber = cbx_TypeSelect.SelectedIndex;
                // Saves the chosen index as text, as the DEFAULT under HOLECALCOPTIONS for the
                // sampling point node, so it is stored beyond this one capillary.
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                    XmlReader.Node.SAMPLING_POINT,
                    XmlReader.InternalNode.DEFAULT,
                    cbx_TypeSelect.SelectedIndex.ToString());

                // The pipe lookup uses the validated position and the capillary's layer.
                PipeObject pipe = Pipecad.Singleton.ObjectsDatabase.GetPipeOnPos(new_position, _capillary.Layer, true);

                // ParentPipe is replaced only when a pipe is found and its layer Tag is positive;
                // otherwise the previous parent is kept.
                if (pipe != null && (int)pipe.Layer.Tag > 0) // We have a valid pipe...
                {
                    _capillary.ParentPipe = pipe;
                }

                // Assigns the same hole size a second time, after the parent pipe has been set.
                _capillary.HoleSize = capHoleSize;

                // Refresh
                Populate3D.Singleton.RefreshDrawing();

                // By this point the edits are already applied, so a failed calculation below does
                // not undo them.
                if (ShouldCalculate == true)
                {
                    // Re-calculate
                    for (int k = 0; k < Pipecad.Singleton.ResultsDatabaseList.Count; k++)
                    {
                        // Each results database gets its own Calculator and is recalculated using
                        // the defined holes.
                        Calculator calculator = new Calculator(Pipecad.Singleton.ResultsDatabaseList[k], null);

                        Mouse.OverrideCursor = Cursors.Wait;

                        ErrorMsg.ErrorType err = calculator.Calculate( Calculator.OptionsType.USE_DEFINED_HOLES);

                        // On the first error the cursor is restored, the error shown and the
                        // dialog closed, so later databases are not recalculated and the window
                        // refresh below is skipped.
                        if (err != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            Mouse.OverrideCursor = Cursors.Arrow;

                            ErrorMsg.ShowError(err, MessageBoxImage.Error);

                            Close();
                            return;
                        }

                        Mouse.OverrideCursor = Cursors.Arrow;
                    }

                    // Refresh
                    Pipecad.Singleton.RefreshWindows(false);
                }
            }
            catch (Exception ex)
            {
                // Any exception resets the cursor and shows its message under the window title;
                // the dialog stays open, and edits made before the exception remain.
                Mouse.OverrideCursor = Cursors.Arrow;
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // Reached only on the success path; closing runs Window_Closing, which releases the
            // capillary.
            Close();
        }

        protected override void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            Translator.ShowHelp(@"/Topics_CSH/Capillary_properties.htm");
            // The null check lets this handler be called directly with null event arguments.
            if (e != null) e.Handled = true;
        }

        protected override void Window_Closing(object sender, EventArgs e)
        {
            // On dit qu'il n'est plus selectionne et on efface la ref vers la boîte de dialogue
            _capillary.IsSelected = false;
            // Clears the capillary's reference to this dialog before the base closing logic runs.
            _capillary.PropertiesDialog = null;

            // Then call base
            base.Window_Closing(sender, e);
        }
        #endregion
    }
}
