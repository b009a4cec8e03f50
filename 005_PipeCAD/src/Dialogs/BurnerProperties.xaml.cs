/*
 * Edits a burner object's position, fuel type, size and heat release value in a dialog. The
 * parameterless constructor fills the fuel list with eight fixed names. The constructor taking the
 * object copies its values into the controls, showing the size as a fraction when the US language
 * is active. The OK handler parses and range-checks size and HRRPUA, then the coordinate, and
 * writes everything back only after every check passes, then refreshes the windows and closes.
 * Closing clears the object's selection and its link back to this dialog.
 */
using System;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using PipeCAD.Misc;
using PipeCAD.Helpers;
using PipeCAD.Languages;
using PipeCAD.CadObjects;
using System.Windows.Controls;
using ErrorType = PipeCAD.Languages.ErrorMsg.ErrorType;
using PipeCAD.Core;


namespace PipeCAD.Dialogs
{
    /// <summary>
    /// Interaction logic for BurnerProperties.xaml
    /// </summary>
    public partial class BurnerProperties : CustomWindow
    {
        #region Private

        #region Model attributes

        /// <summary>
        /// Set only by the constructor that takes an object; the OK and closing handlers read it
        /// without a null check.
        /// </summary>
        private BurnerObject _burner;

        #endregion

        #endregion

        #region Constructor
        public BurnerProperties()
        {
            this.InitializeComponent();
            // Items are plain strings, so SelectedValue is the name itself; the object's Fuel is
            // matched against and later written from these names.
            cbx_fuelType.Items.Add("METHANE");
            cbx_fuelType.Items.Add("ETHYLENE");
            cbx_fuelType.Items.Add("ETHANE");
            cbx_fuelType.Items.Add("PROPANE");
            cbx_fuelType.Items.Add("N - HEPTANE");
            cbx_fuelType.Items.Add("METHANOL");
            cbx_fuelType.Items.Add("TOLUENE");
            cbx_fuelType.Items.Add("PROPYLENE");
            // Initial focus
            btn_OK.Focus();
        }

        public BurnerProperties(BurnerObject burner)
            : this()
        {
            _burner = burner;
            Coordinate start = _burner.StartPosition;
            tbx_x.Text = start.X.ToString();
            tbx_y.Text = start.Y.ToString();
            tbx_z.Text = start.Z.ToString();
            // A blank or whitespace Fuel falls back to the first entry, METHANE, so OK has a
            // selection to read in that case.
            if (string.IsNullOrWhiteSpace(_burner.Fuel))
            {
                cbx_fuelType.SelectedIndex = 0;
            }
            else
            {
                cbx_fuelType.SelectedValue = _burner.Fuel;
            }
            // With the US language the size is shown as a fraction string, and OK parses the size
            // with 2 instead of 1 as the last argument when that language is active.
            if (Translator.Singleton.IsUSLanguage)
            {
                tbx_size.Text = Translator.Singleton.DoubleToFraction(_burner.Size);
            }
            else
            {
                tbx_size.Text = _burner.Size.ToString();
            }
            tbx_hrrpua.Text = _burner.HRRPUA.ToString();
        }
        #endregion

        #region Others

        protected override void UpdateStrings()
        {
            try
            {
                // Also sets the window title; the whole block sits in an empty catch, so a failure
                // on one label leaves it and all later ones with their previous text.
                string strWindowTitle = Translator.GetString("EDIT_BURNER_TITLE", "Burner properties");
                Title = strWindowTitle;
                lbl_fuelType.Content = Translator.GetString("EDIT_BURNER_FUEL", "Fuel type");
                lbl_meters.Content = Translator.GetString("COMMON_METRES", "m");
                lbl_size.Content = Translator.GetString("EDIT_BURNER_SIZE", "Burner size");
                lbl_kwm2.Content = Translator.GetString("EDIT_BURNER_KWM2", "Kw/m2");
                lbl_hrrpua.Content = Translator.GetString("EDIT_BURNER_HRRPUA", "HRRPUA");
                lbl_x.Content = Translator.GetString("COMMON_X", "X");
                lbl_y.Content = Translator.GetString("COMMON_Y", "Y");
                lbl_z.Content = Translator.GetString("COMMON_Z", "Z");
                btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
                btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
                btnHelp.Content = Translator.GetString("COMMON_HELP", "Help");
            }
            catch
            {
            }
        }

        #endregion

        #region Events
        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                double burnerSize = 0;
                int newHrrpua = 0;
                double x = 0;
                double y = 0;
                double z = 0;
                // Only the size field gets the language-dependent argument; the coordinates below
                // pass 1.
                int decimalPlacesToParse = 1;
                if (Translator.Singleton.IsUSLanguage)
                {
                    decimalPlacesToParse = 2;
                }
                if (!Translator.Singleton.ParseTextBox(ref burnerSize, tbx_size, ErrorType.ERR_CADOBJECT_BURNERSIZE, decimalPlacesToParse)) return;
                // HRRPUA must parse as a whole number: text such as 250.5 fails int.TryParse and
                // gets the same error as an out-of-range value.
                if (!int.TryParse(tbx_hrrpua.Text, out newHrrpua))
                {
                    ErrorMsg.ShowError(ErrorType.ERR_CADOBJECT_HRRPUA, MessageBoxImage.Error);
                    return;
                }
                // Accepted range is 1 to 10000 inclusive; for example 10000 passes while 0 or
                // 10001 is rejected.
                if (newHrrpua <= 0 || newHrrpua > 10000)
                {
                    ErrorMsg.ShowError(ErrorType.ERR_CADOBJECT_HRRPUA, MessageBoxImage.Error);
                    return;
                }
                // Size is parsed first but tested for being positive only after HRRPUA, so when
                // both are bad the HRRPUA error is the one shown.
                if (burnerSize <= 0)
                {
                    ErrorMsg.ShowError(ErrorType.ERR_CADOBJECT_BURNERSIZE, MessageBoxImage.Error);
                    return;
                }
                if (!Translator.Singleton.ParseTextBox(ref x, tbx_x, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref y, tbx_y, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref z, tbx_z, ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                ErrorType err;
                Coordinate c = new Coordinate(x, y, z);
                // Passed by ref, so the validator can replace c; the possibly adjusted coordinate
                // is the one the burner is moved to.
                err = Zoomer.Singleton.IsCoordinateValid(ref c);
                if (err != ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(err, MessageBoxImage.Error);
                    return;
                }
                // Model updates run only after every check above has passed; the fuel text comes
                // from the selected combo box item.
                _burner.MoveStartPosition(c);
                _burner.Fuel = cbx_fuelType.SelectedValue.ToString();
                _burner.Size = burnerSize;
                _burner.HRRPUA = newHrrpua;
                Pipecad.Singleton.RefreshWindows(false);
            }
            catch (Exception ex)
            {
                // Any exception in the block is reported under the window title and skips Close,
                // leaving the dialog open for correction.
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            Close();
        }

        protected override void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            // Opens no help topic; it only marks the event handled when one is supplied.
            if (e != null)
            {
                e.Handled = true;//Used to avoid default modal popup in CustomWindow
            }
        }

        protected override void Window_Closing(object sender, EventArgs e)
        {
            // Clears the selection and the object's back-reference to this dialog before the base
            // closing logic runs.
            _burner.IsSelected = false;
            _burner.PropertiesDialog = null;
            base.Window_Closing(sender, e);
        }
        #endregion
    }
}
