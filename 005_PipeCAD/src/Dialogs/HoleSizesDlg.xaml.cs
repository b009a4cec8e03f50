/*
 * Provides a dialog for editing the shared default hole, endcap, capillary, bend and
 * sampling-point sizes held in HoleSizes.Singleton. The constructor copies the current values into
 * text boxes, using fraction text from the Translator when the US language is active and
 * two-decimal text otherwise. On OK every box is parsed first, then every value goes through its
 * HoleSizes range check, and only when all succeed are the values written back to the singleton
 * and saved through XmlReader. Any failure shows an error and returns without changing the
 * singleton. Reset only refills the boxes, so nothing is stored until OK succeeds.
 */
namespace PipeCAD.Dialogs
{
    using System.Windows;
    using System.Windows.Controls;
    using PipeCAD.Helpers;
    using PipeCAD.Languages;
    using PipeCAD.Misc;

    /// <summary>
    /// Default hole sizes.
    /// </summary>
    public partial class HoleSizesDlg : PipeCAD.Helpers.CustomWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HoleSizesDlg()
        {
            // InitializeComponent has to run first, because it creates the named text boxes and
            // buttons that the rest of the constructor fills in and focuses.
            this.InitializeComponent();

            // When no HoleSizes instance exists, the boxes keep whatever initial content the
            // markup gives them.
            if (HoleSizes.Singleton != null)
            {
                // In US mode the five diameter and radius fields are shown as fractions; the
                // conversion itself happens in Translator.DoubleToFraction.
                if (PipeCAD.Languages.Translator.Singleton.IsUSLanguage)
                {
                    this.tbx_HoleSize.Text = PipeCAD.Languages.Translator.Singleton.DoubleToFraction(HoleSizes.Singleton.HoleSize);
                    this.tbx_EndcapSize.Text = PipeCAD.Languages.Translator.Singleton.DoubleToFraction(HoleSizes.Singleton.EndcapSize);
                    this.tbx_HoleCapSize.Text = PipeCAD.Languages.Translator.Singleton.DoubleToFraction(HoleSizes.Singleton.CapillarySize);
                    this.tbx_Bore.Text = PipeCAD.Languages.Translator.Singleton.DoubleToFraction(HoleSizes.Singleton.CapillaryBore);
                    this.tbx_BendRadius.Text = PipeCAD.Languages.Translator.Singleton.DoubleToFraction(HoleSizes.Singleton.BendRadius);
                }
                else
                {
                    // Outside US mode the values are shown rounded to two decimals in the current
                    // culture, so 3 appears as "3.00" or "3,00".
                    this.tbx_HoleSize.Text = HoleSizes.Singleton.HoleSize.ToString("0.00");
                    this.tbx_EndcapSize.Text = HoleSizes.Singleton.EndcapSize.ToString("0.00");
                    this.tbx_HoleCapSize.Text = HoleSizes.Singleton.CapillarySize.ToString("0.00");
                    this.tbx_Bore.Text = HoleSizes.Singleton.CapillaryBore.ToString("0.00");
                    this.tbx_BendRadius.Text = HoleSizes.Singleton.BendRadius.ToString("0.00");
                }

                // Length and sampling radius are always shown as two-decimal numbers, whichever
                // language is active, matching the metre unit labels.
                this.tbx_Length.Text = HoleSizes.Singleton.CapillaryLength.ToString("0.00");
                this.tbx_SamplingRadius.Text = HoleSizes.Singleton.PointRadius.ToString("0.00");
            }

            // Focus the OK button after construction
            this.btn_OK.Focus();
        }

        /// <summary>
        /// Update the localized dialog strings after changing current language
        /// </summary>
        protected override void UpdateStrings()
        {
            // Each GetString call pairs a translation key with English text, and the same
            // COMMON_MM and COMMON_METRES keys are reused for each unit label.
            this.Title = Translator.GetString("HOLESIZES_TITLE", "Default hole sizes");
           
            this.groupBox_Holes.Header = Translator.GetString("HOLESIZES_HOLES", "Holes");
            this.lbl_Hole.Content = Translator.GetString("MENUITEM_HOLE", "Hole");
            // The unit labels are set to mm and m even in US mode, where the size boxes hold
            // fractions.
            this.lbl_mms1.Content = Translator.GetString("COMMON_MM", "mm");
            this.lbl_Endcap.Content = Translator.GetString("MENUITEM_ENDCAP", "Endcap");
            this.lbl_mms2.Content = Translator.GetString("COMMON_MM", "mm");

            this.groupBox_Capillaries.Header = Translator.GetString("HOLESIZES_CAPILLARIES", "Capillaries");
            this.lbl_HoleCapSize.Content = Translator.GetString("DRILLSCHEDULE_HOLESIZE", "Hole size");
            this.lbl_mms3.Content = Translator.GetString("COMMON_MM", "mm");
            this.lbl_Length.Content = Translator.GetString("COMMON_LENGTH", "Length");
            this.lbl_meters.Content = Translator.GetString("COMMON_METRES", "m");
            this.lbl_Bore.Content = Translator.GetString("HOLESIZES_BORE", "Bore");
            this.lbl_mms4.Content = Translator.GetString("COMMON_MM", "mm");
           
            this.groupBox_Bends.Header = Translator.GetString("HOLESIZES_BENDS", "Bends");
            this.lbl_BendRadius.Content = Translator.GetString("HOLESIZES_BENDRADIUS", "Bend radius");
            this.lbl_mms5.Content = Translator.GetString("COMMON_MM", "mm");

            this.groupBox_SamplingPoints.Header = Translator.GetString("HOLESIZES_SAMPLING", "Sampling points");
            this.lbl_SamplingRadius.Content = Translator.GetString("HOLESIZES_POINTRADIUS", "Sampling point radius");
            this.lbl_meters2.Content = Translator.GetString("COMMON_METRES", "m");
            
            this.btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            this.btn_Cancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
            this.btn_Help.Content = Translator.GetString("COMMON_HELP", "Help");
            this.btn_Reset.Content = Translator.GetString("COMMON_FACTORY", "Factory");
        }

        /// <summary>
        /// Click on the OK button.
        /// </summary>
        /// <param name="sender">Caller</param>
        /// <param name="e">Arguments</param>
        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from parsing, checking, storing or writing the XML is reported in a
            // message box titled with the dialog title, and the dialog stays open.
            try
            {
                // Every local starts at zero and is filled through ParseTextBox's ref parameter.
                double holesize = 0;
                double endcap = 0;
                double capillaryDiameter = 0;
                double capillaryLength = 0;
                double capillaryBore = 0;
                double bendradius = 0;
                double pointradius = 0;

                // Holesize, Endcap, Drill hole, .. are restricted to the number
                // of digits for the language.
                int digits = 1;
                // The digit count passed to ParseTextBox is 2 in US mode and 1 otherwise, and the
                // same limit is applied to all seven fields.
                if (PipeCAD.Languages.Translator.Singleton.IsUSLanguage)
                {
                    digits = 2;
                }

                // Get the distance and check it. Feedback in UI.
                // Check all distances individually
                if (PipeCAD.Languages.Translator.Singleton.ParseTextBox(ref holesize, this.tbx_HoleSize, ErrorMsg.ErrorType.ERR_CADOBJECT_HOLESIZE, digits) == false)
                {
                    return;
                }

                if (PipeCAD.Languages.Translator.Singleton.ParseTextBox(ref endcap, this.tbx_EndcapSize, ErrorMsg.ErrorType.ERR_HOLESIZE_ENDCAPSIZE, digits) == false)
                {
                    return;
                }

                if (PipeCAD.Languages.Translator.Singleton.ParseTextBox(ref capillaryDiameter, this.tbx_HoleCapSize, ErrorMsg.ErrorType.ERR_CADOBJECT_CAPILLARYDIAMETER, digits) == false)
                {
                    return;
                }

                if (PipeCAD.Languages.Translator.Singleton.ParseTextBox(ref capillaryLength, this.tbx_Length, ErrorMsg.ErrorType.ERR_CADOBJECT_CAPILLARYLENGTH, digits) == false)
                {
                    return;
                }

                if (PipeCAD.Languages.Translator.Singleton.ParseTextBox(ref capillaryBore, this.tbx_Bore, ErrorMsg.ErrorType.ERR_HOLESIZE_CAPILLARYBORE, digits) == false)
                {
                    return;
                }

                if (PipeCAD.Languages.Translator.Singleton.ParseTextBox(ref bendradius, this.tbx_BendRadius, ErrorMsg.ErrorType.ERR_HOLESIZE_BENDRADIUS, digits) == false)
                {
                    return;
                }

                if (PipeCAD.Languages.Translator.Singleton.ParseTextBox(ref pointradius, this.tbx_SamplingRadius, ErrorMsg.ErrorType.ERR_HOLESIZE_POINTRADIUS, digits) == false)
                {
                    return;
                }

                // The range checks run only after all seven values have parsed, in the same order
                // as the boxes. The first check that does not return ERR_NOERROR shows its error
                // and returns before anything is stored.
                ErrorMsg.ErrorType error = HoleSizes.CheckHoleSize(holesize);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                error = HoleSizes.CheckEndcapSize(endcap);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                error = HoleSizes.CheckCapillarySize(capillaryDiameter);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                error = HoleSizes.CheckCapillaryLength(capillaryLength);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                error = HoleSizes.CheckCapillaryBore(capillaryBore);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                error = HoleSizes.CheckBendRadius(bendradius);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                error = HoleSizes.CheckPointRadius(pointradius);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Error);
                    return;
                }

                // Store 
                HoleSizes.Singleton.HoleSize = holesize;
                HoleSizes.Singleton.EndcapSize = endcap;
                HoleSizes.Singleton.CapillarySize = capillaryDiameter;
                HoleSizes.Singleton.CapillaryLength = capillaryLength;
                HoleSizes.Singleton.CapillaryBore = capillaryBore;
                HoleSizes.Singleton.BendRadius = bendradius;
                HoleSizes.Singleton.PointRadius = pointradius;

                // Update the xml
                this.updateXMLData();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Close
            this.Close();
        }

        /// <summary>
        /// Write in XML file for internal use
        /// </summary>
        private void updateXMLData()
        {
            // Every value is written with two decimals, and any comma is replaced by a dot so the
            // file always uses a dot as the separator. For example, 0.156 under a comma culture
            // formats as "0,16" and is stored as "0.16".
            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES, XmlReader.InternalNode.HOLESIZE, HoleSizes.Singleton.HoleSize.ToString("0.00").Replace(",", "."));
            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES, XmlReader.InternalNode.ENDCAPSIZE, HoleSizes.Singleton.EndcapSize.ToString("0.00").Replace(",", "."));
            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES, XmlReader.InternalNode.CAPILLARYSIZE, HoleSizes.Singleton.CapillarySize.ToString("0.00").Replace(",", "."));
            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES, XmlReader.InternalNode.CAPILLARYLENGTH, HoleSizes.Singleton.CapillaryLength.ToString("0.00").Replace(",", "."));
            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES, XmlReader.InternalNode.CAPILLARYBORE, HoleSizes.Singleton.CapillaryBore.ToString("0.00").Replace(",", "."));
            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES, XmlReader.InternalNode.BENDRADIUS, HoleSizes.Singleton.BendRadius.ToString("0.00").Replace(",", "."));
            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES, XmlReader.InternalNode.POINTRADIUS, HoleSizes.Singleton.PointRadius.ToString("0.00").Replace(",", "."));
        }

        /// <summary>
        /// Show the help topic.
        /// </summary>
        /// <param name="sender">Caller</param>
        /// <param name="e">Arguments</param>
        protected override void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            // The help topic path is relative, and ShowHelp resolves it.
            Translator.ShowHelp("/Topics_CSH/Default_Hole_Sizes.htm");

            // The null check allows the handler to be called directly with null arguments.
            if (e != null)
            {
                // Marking the event handled stops the click from routing any further.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Click on the Reset button
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void btn_Reset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reset fills in two fixed sets of factory values, one for US mode and one
                // otherwise, but only in the text boxes. They reach the singleton and the XML only
                // if the user then presses OK and they pass the same checks.
                if (Translator.Singleton.IsUSLanguage)
                {
                    // These US-mode sizes are converted with DoubleToFraction, just as the
                    // constructor converts the stored values.
                    this.tbx_HoleSize.Text = Translator.Singleton.DoubleToFraction(0.125);
                    this.tbx_EndcapSize.Text = Translator.Singleton.DoubleToFraction(0.156);
                    this.tbx_HoleCapSize.Text = Translator.Singleton.DoubleToFraction(0.125);
                    this.tbx_Bore.Text = Translator.Singleton.DoubleToFraction(0.275);
                    this.tbx_BendRadius.Text = Translator.Singleton.DoubleToFraction(0.75);
                    
                    // As in the constructor, length and sampling radius stay two-decimal numbers
                    // in US mode. Their factory numbers differ from the non-US ones below.
                    this.tbx_Length.Text = (3.0).ToString("0.00");
                    this.tbx_SamplingRadius.Text = (22.0).ToString("0.00");
                }
                else
                {
                    // The non-US factory values are formatted with "0.00", so 3.0 appears as
                    // "3.00" in the current culture.
                    this.tbx_HoleSize.Text = (3.0).ToString("0.00");
                    this.tbx_EndcapSize.Text = (4.0).ToString("0.00");
                    this.tbx_HoleCapSize.Text = (3.0).ToString("0.00");
                    this.tbx_Bore.Text = (7.0).ToString("0.00");
                    this.tbx_BendRadius.Text = (19.0).ToString("0.00");

                    this.tbx_Length.Text = (1.0).ToString("0.00");
                    this.tbx_SamplingRadius.Text = (7.0).ToString("0.00");
                }
            }
            catch
            {
            }
        }
    }
}
