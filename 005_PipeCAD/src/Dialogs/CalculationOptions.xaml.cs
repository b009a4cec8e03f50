/*
 * Dialog for editing hole-calculation options per pipe run. It copies the main window's tree of
 * runs into its own tree and loads the chosen run's detector values, or the global CalcOptions
 * values, into text boxes. It then validates the edits and writes them back. Three fields carry
 * the state between calls: IsSelected (the main-tree node being edited), _lastFocused (the
 * matching node in the dialog's own tree) and _detector (the detector whose values were loaded).
 * Clicking another node saves the current values to the old node's detectors before loading the
 * new one. OK also updates the global CalcOptions and passes them to XmlReader, and Cancel calls
 * Undoer's Undo.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using PipeCAD.CadObjects;
using PipeCAD.Helpers;
using PipeCAD.Misc;
using PipeCAD.Languages;
using PipeCAD.Core;
using PipeCAD.Drawings;
using System.Windows.Input;

using HelixToolkit.Wpf;
using System.Windows.Media;

namespace PipeCAD.Dialogs
{
    /// <summary>
    /// Interaction logic for CalculationOptions.xaml
    /// </summary>
    public partial class CalculationOptions : CustomWindow
    {
        #region[Constructor]
        /// <summary>
        /// Construction order matters: the local tree must exist before the search for the matching
        /// node, and IsSelected must be settled before FillCalcOptionsData reads it. Any exception
        /// in the outer block is caught, so the window still opens with whatever was filled so far.
        /// </summary>
        public CalculationOptions()
        {
            try
            {
                InitializeComponent();
                // Fills mainTreeView first, because the loop below searches this copy for the node
                // to highlight.
                FillTreeView();
                // Errors while resolving the current pipe are caught here, leaving _lastFocused
                // null, so no highlight is drawn but the fields are still filled.
                try
                {
                    //Si es una opción lateral, seleccionar el nervio padre.
                    IsSelected = PiperunManager.Singleton.CurrentPipe;
                    // A top-level node (its parent is the TreeView itself) is first replaced by
                    // its first child. That child normally has no items, so the next check steps
                    // back up to the top-level node.
                    if (IsSelected.Parent is TreeView)
                    {
                        IsSelected = (TreeViewItem)IsSelected.Items[0];
                    }
                    // A leaf, such as a side branch, is replaced by its parent, so IsSelected ends
                    // on a node that owns child runs.
                    if(!IsSelected.HasItems)
                    {
                        IsSelected = (TreeViewItem)IsSelected.Parent;
                    }
                    //Se busca la instancia en el treeview secundario de la ventana, para
                    //mostrar dicha rama seleccionada.
                    foreach (TreeViewItem item in mainTreeView.Items)
                    {
                        // Tags are compared by reference. The match works because FillTreeView
                        // copies each Tag reference unchanged from the main window's items.
                        if (item.Tag == IsSelected.Tag)
                        {
                            _lastFocused = item;
                            break;
                        }
                        else
                        {
                            foreach (TreeViewItem child in item.Items)
                            {
                                if (child.Tag == IsSelected.Tag)
                                {
                                    _lastFocused = child;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch { }
                // The highlight is applied only when a matching node was found in the local tree.
                if(_lastFocused != null)
                {
                    _lastFocused.Background = Brushes.PeachPuff;
                }
                FillCalcOptionsData();
                // Called once on opening. btn_Cancel_Click later calls Undoer.undoer.Undo().
                Undoer.undoer.ManageUndo(false);
                // Focuses OK so that Enter confirms the dialog straight away.
                btn_OK.Focus();
            }
            catch
            {
            }
        }
        #endregion

        #region[Methods]
        /// <summary>
        /// Sets every caption through Translator by key, with the English text as the second
        /// argument. The three mm labels share one key.
        /// </summary>
        protected override void UpdateStrings()
        {
            Title = Translator.GetString("CALCOPTIONS_TITLE", "Hole calculation options");
            lbl_BalanceMin.Content = Translator.GetString("CALCOPTIONS_BALANCE", "Balance min.limit");
            lbl_ChangeHoleSize.Content = Translator.GetString("CALCOPTIONS_CHANGEHOLE", "Change hole size by");
            lbl_MinHoleSize.Content = Translator.GetString("CALCOPTIONS_MINHOLE", "Min.hole size");
            lbl_MaxHoleSize.Content = Translator.GetString("CALCOPTIONS_MAXHOLE", "Max.hole size");
            lbl_MaxTransitTime.Content = Translator.GetString("CALCOPTIONS_MAXTRANSIT", "Max.transit time");
            lbl_DetectorSensitivity.Content = Translator.GetString("RESULTS_DETECTORSENSITIVITY", "Detector sensitivity");
            lbl_Temperature.Content = Translator.GetString("CALCOPTIONS_TEMPERATURE", "Ambient temperature");
            lbl_Pressure.Content = Translator.GetString("CALCOPTIONS_PRESSURE", "Ambient pressure");

            lbl_mms1.Content = Translator.GetString("COMMON_MM", "mm");
            lbl_mms2.Content = Translator.GetString("COMMON_MM", "mm");
            lbl_mms3.Content = Translator.GetString("COMMON_MM", "mm");
            lbl_Seconds.Content = Translator.GetString("COMMON_SECONDS", "s");
            lbl_Sensitivity.Content = Translator.GetString("COMMON_OBS", "%obs/m");
            lbl_Degrees.Content = Translator.GetString("COMMON_DEGREES", "ºC");
            lbl_Pascals.Content = Translator.GetString("COMMON_PASCALS", "hPa");

            btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
            btnHelp.Content = Translator.GetString("COMMON_HELP", "Help");
            btn_Reset.Content = Translator.GetString("COMMON_FACTORY", "Default");
        }

        /// <summary>
        /// Loads the global CalcOptions values into the fields. It is used when no detector can be
        /// found for the selection. If CalcOptions.Singleton is null, the fields keep their current
        /// text.
        /// </summary>
        private void FillFromDefault()
        {
            try
            {
                if (CalcOptions.Singleton != null)
                {
                    // ToString("0.00") uses the current culture, so the separator may be a comma.
                    // This is why updateXMLData swaps commas for dots before storing.
                    tbx_BalanceMin.Text = CalcOptions.Singleton.BalanceMinLimit.ToString("0.00");
                    tbx_MaxTransitTime.Text = CalcOptions.Singleton.MaxTransitTime.ToString("0.00");
                    // In US mode, hole sizes are shown as fractions through DoubleToFraction and
                    // sensitivity uses four decimals. Otherwise sizes use two decimals and
                    // sensitivity three.
                    if (Translator.Singleton.IsUSLanguage)
                    {
                        tbx_DetectorSensitivity.Text = CalcOptions.Singleton.Sensitivity.ToString("0.0000");
                        tbx_MinHoleSize.Text = Translator.Singleton.DoubleToFraction(CalcOptions.Singleton.MinHoleSize);
                        tbx_MaxHoleSize.Text = Translator.Singleton.DoubleToFraction(CalcOptions.Singleton.MaxHoleSize);
                        tbx_ChangeHoleSize.Text = Translator.Singleton.DoubleToFraction(CalcOptions.Singleton.HoleSizeChange);
                    }
                    else
                    {
                        tbx_DetectorSensitivity.Text = CalcOptions.Singleton.Sensitivity.ToString("0.000");
                        tbx_MinHoleSize.Text = CalcOptions.Singleton.MinHoleSize.ToString("0.00");
                        tbx_MaxHoleSize.Text = CalcOptions.Singleton.MaxHoleSize.ToString("0.00");
                        tbx_ChangeHoleSize.Text = CalcOptions.Singleton.HoleSizeChange.ToString("0.00");
                    }
                    // Temperature is passed through Convert2Fahrenheit before display.
                    // btn_OK_Click and updateDetector convert the typed value back with
                    // Convert2Degrees.
                    tbx_Temperature.Text = Translator.Singleton.Convert2Fahrenheit(CalcOptions.Singleton.Temperature, 1).ToString("0.0");
                    tbx_Pressure.Text = CalcOptions.Singleton.Pressure.ToString("0.0");
                }
            }
            catch { }
        }

        /// <summary>
        /// Chooses the detector whose values fill the form. The order is the detector of
        /// IsSelected, then the detector of its first child, then the first detector in the
        /// database, and finally the global defaults. The result, possibly null, is stored in
        /// _detector.
        /// </summary>
        private void FillCalcOptionsData()
        {
            try
            {
                if (IsSelected == null)
                {
                    FillFromDefault();
                }                               
                else
                {
                    PipecadObjectDatabase db = Pipecad.Singleton.ObjectsDatabase;
                    DetectorObject detector = null;
                    detector = db.GetDetectorFromPipeRun(IsSelected);
                    // No detector sits directly on the selected node, so its first child run is
                    // tried next.
                    if (detector == null)
                    {
                        if (IsSelected.Items.Count == 0)
                        {
                            FillFromDefault();
                        }
                        else
                        {
                            TreeViewItem child = (TreeViewItem)IsSelected.Items[0];
                            detector = db.GetDetectorFromPipeRun(child);
                            if (detector == null)
                            {
                                try
                                {
                                    // The last fallback takes the first detector in the database
                                    // and moves IsSelected to that detector's Layer. Later saves
                                    // then go to that run. An empty list makes the index throw,
                                    // and the catch falls back to the defaults.
                                    detector = db.GetDetectorsList()[0];
                                    IsSelected = detector.Layer;
                                }
                                catch { FillFromDefault(); }
                            }
                        }
                    }
                    // When the defaults were loaded instead, detector is null and the fields keep
                    // the values FillFromDefault wrote.
                    if(detector != null)
                    {
                        tbx_BalanceMin.Text = detector.BalanceMinLimit.ToString("0.00");
                        tbx_MaxTransitTime.Text = detector.MaxTransitTime.ToString("0.00");
                        // Uses the same US/metric formatting rules as FillFromDefault, applied
                        // here to the detector's own values.
                        if (Translator.Singleton.IsUSLanguage)
                        {
                            tbx_MinHoleSize.Text = Translator.Singleton.DoubleToFraction(detector.MinHoleSize);
                            tbx_MaxHoleSize.Text = Translator.Singleton.DoubleToFraction(detector.MaxHoleSize);
                            tbx_ChangeHoleSize.Text = Translator.Singleton.DoubleToFraction(detector.ChangeHoleSizeBy);
                            tbx_DetectorSensitivity.Text = detector.Sensitivity.ToString("0.0000");
                        }
                        else
                        {
                            tbx_MinHoleSize.Text = detector.MinHoleSize.ToString("0.00");
                            tbx_MaxHoleSize.Text = detector.MaxHoleSize.ToString("0.00");
                            tbx_ChangeHoleSize.Text = detector.ChangeHoleSizeBy.ToString("0.00");
                            tbx_DetectorSensitivity.Text = detector.Sensitivity.ToString("0.000");
                        }
                        tbx_Temperature.Text = Translator.Singleton.Convert2Fahrenheit(detector.Temperature, 1).ToString("0.0");
                        tbx_Pressure.Text = detector.Pressure.ToString("0.0");
                    }
                    // _detector is set even when null. A null value makes the sensitivity check
                    // use MULTISENSE and makes saving and Reset show ERR_CALCOPTIONS_UPDATE.
                    _detector = detector;
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the dialog's tree as a two-level copy of the visible nodes in the main window's
        /// tree. Only Header and Tag are copied, and hidden nodes at either level are skipped.
        /// </summary>
        private void FillTreeView()
        {
            try
            {
                mainTreeView.Items.Clear();
                foreach (TreeViewItem item in MainWindow.Singleton.mainTreeView.Items)
                {
                    if (item.IsVisible)
                    {
                        TreeViewItem dummy = new TreeViewItem();
                        dummy.Header = item.Header;
                        dummy.Tag = item.Tag;
                        // Top-level copies are not focusable. Child copies are, which keeps
                        // keyboard focus on the runs themselves.
                        dummy.Focusable = false;
                        foreach (TreeViewItem child in item.Items)
                        {
                            if (child.IsVisible)
                            {
                                TreeViewItem dummychild = new TreeViewItem();
                                dummychild.Header = child.Header;
                                dummychild.Tag = child.Tag;
                                dummy.Items.Add(dummychild);
                                // A parent is expanded only once it has at least one visible
                                // child, so childless parents stay collapsed.
                                dummy.IsExpanded = true;
                            }
                        }
                        mainTreeView.Items.Add(dummy);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Validates all eight fields without saving anything. First each field is parsed, then
        /// each value goes through its CalcOptions range check in a fixed order. The first failure
        /// shows its error and returns false. Any exception also returns false.
        /// </summary>
        private bool CheckData()
        {
            try
            {
                double balance_min = 0;
                double change_size = 0;
                double min_size = 0;
                double max_size = 0;
                double max_transit = 0;
                double temperature = 0;
                double pressure = 0;
                double sensitivity = 0;

                // The fourth ParseTextBox argument is 2 for most fields, 1 for temperature and
                // pressure, and 3 for sensitivity.
                if (!Translator.Singleton.ParseTextBox(ref balance_min, tbx_BalanceMin, ErrorMsg.ErrorType.ERR_CALCOPTIONS_TOLERANCE, 2))
                {
                    return false;
                }
                if (!Translator.Singleton.ParseTextBox(ref change_size, tbx_ChangeHoleSize, ErrorMsg.ErrorType.ERR_CALCOPTIONS_CHANGE, 2))
                {
                    return false;
                }
                if (!Translator.Singleton.ParseTextBox(ref min_size, tbx_MinHoleSize, ErrorMsg.ErrorType.ERR_CALCOPTIONS_MIN, 2))
                {
                    return false;
                }
                if (!Translator.Singleton.ParseTextBox(ref max_size, tbx_MaxHoleSize, ErrorMsg.ErrorType.ERR_CALCOPTIONS_MAX, 2))
                {
                    return false;
                }
                if (!Translator.Singleton.ParseTextBox(ref max_transit, tbx_MaxTransitTime, ErrorMsg.ErrorType.ERR_CALCOPTIONS_TRANSIT, 2))
                {
                    return false;
                }
                if (!Translator.Singleton.ParseTextBox(ref temperature, tbx_Temperature, ErrorMsg.ErrorType.ERR_CALCOPTIONS_TEMPERATURE, 1))
                {
                    return false;
                }
                if (!Translator.Singleton.ParseTextBox(ref pressure, tbx_Pressure, ErrorMsg.ErrorType.ERR_CALCOPTIONS_PRESSURE, 1))
                {
                    return false;
                }
                if (!Translator.Singleton.ParseTextBox(ref sensitivity, tbx_DetectorSensitivity, ErrorMsg.ErrorType.ERR_CALCOPTIONS_SENSITIVITY, 3))
                {
                    return false;
                }
                ErrorMsg.ErrorType error = CalcOptions.Singleton.CheckBalanceMin(balance_min);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                    return false;
                }
                error = CalcOptions.Singleton.CheckHoleSizeChange(change_size);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                    return false;
                }
                error = CalcOptions.Singleton.CheckMinHoleSize(min_size);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                    return false;
                }
                error = CalcOptions.Singleton.CheckMaxHoleSize(max_size);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                    return false;
                }
                // The cross-check runs after the two single-value size checks, so each bound is
                // known to be valid on its own before they are compared.
                error = CalcOptions.Singleton.CheckMinMaxHoleSize(min_size, max_size);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                    return false;
                }
                error = CalcOptions.Singleton.CheckTransitTime(max_transit);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                    return false;
                }
                // The temperature is checked in the unit typed in the box, before any
                // Convert2Degrees conversion.
                error = CalcOptions.Singleton.CheckTemperature(temperature);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                    return false;
                }
                error = CalcOptions.Singleton.CheckPressure(pressure);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                    return false;
                }
                // Sensitivity limits depend on the detector type. When no detector was loaded,
                // MULTISENSE is assumed.
                error = CalcOptions.Singleton.CheckSensitivity(sensitivity, _detector != null ? _detector.GetDetectorType() : DetectorObject.detectorType.MULTISENSE);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                    return false;
                }
            }
            catch 
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the fields, validates them through CheckData (which parses them again), then
        /// applies them. The order matters: the globals must be written before updateDetector,
        /// because updateXMLData reads the values back from CalcOptions.Singleton. If any step
        /// fails, the dialog stays open.
        /// </summary>
        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no CalcOptions instance, nothing is parsed or saved and the dialog stays
                // open.
                if (CalcOptions.Singleton != null)
                {
                    double balance_min = 0;
                    double change_size = 0;
                    double min_size = 0;
                    double max_size = 0;
                    double max_transit = 0;
                    double temperature = 0;
                    double pressure = 0;
                    double sensitivity = 0;

                    if (!Translator.Singleton.ParseTextBox(ref balance_min, tbx_BalanceMin, ErrorMsg.ErrorType.ERR_CALCOPTIONS_TOLERANCE, 2))
                    {
                        return;
                    }
                    if (!Translator.Singleton.ParseTextBox(ref change_size, tbx_ChangeHoleSize, ErrorMsg.ErrorType.ERR_CALCOPTIONS_CHANGE, 2))
                    {
                        return;
                    }
                    if (!Translator.Singleton.ParseTextBox(ref min_size, tbx_MinHoleSize, ErrorMsg.ErrorType.ERR_CALCOPTIONS_MIN, 2))
                    {
                        return;
                    }
                    if (!Translator.Singleton.ParseTextBox(ref max_size, tbx_MaxHoleSize, ErrorMsg.ErrorType.ERR_CALCOPTIONS_MAX, 2))
                    {
                        return;
                    }
                    if (!Translator.Singleton.ParseTextBox(ref max_transit, tbx_MaxTransitTime, ErrorMsg.ErrorType.ERR_CALCOPTIONS_TRANSIT, 2))
                    {
                        return;
                    }
                    if (!Translator.Singleton.ParseTextBox(ref temperature, tbx_Temperature, ErrorMsg.ErrorType.ERR_CALCOPTIONS_TEMPERATURE, 1))
                    {
                        return;
                    }
                    if (!Translator.Singleton.ParseTextBox(ref pressure, tbx_Pressure, ErrorMsg.ErrorType.ERR_CALCOPTIONS_PRESSURE, 1))
                    {
                        return;
                    }
                    if (!Translator.Singleton.ParseTextBox(ref sensitivity, tbx_DetectorSensitivity, ErrorMsg.ErrorType.ERR_CALCOPTIONS_SENSITIVITY, 3))
                    {
                        return;
                    }
                    PipecadObjectDatabase db = Pipecad.Singleton.ObjectsDatabase;
                    if (CheckData())
                    {
                        CalcOptions.Singleton.BalanceMinLimit = balance_min;
                        CalcOptions.Singleton.HoleSizeChange = change_size;
                        CalcOptions.Singleton.MaxHoleSize = max_size;
                        CalcOptions.Singleton.MinHoleSize = min_size;
                        CalcOptions.Singleton.MaxTransitTime = max_transit;
                        // The field shows Fahrenheit-converted text, so it is converted back
                        // before being stored.
                        CalcOptions.Singleton.Temperature = Translator.Singleton.Convert2Degrees(temperature, 1);
                        CalcOptions.Singleton.Pressure = pressure;
                        // Saving through this dialog always turns AlarmFactorActivated off, both
                        // globally and on each updated detector.
                        CalcOptions.Singleton.AlarmFactorActivated = false;
                        CalcOptions.Singleton.Sensitivity = sensitivity;

                        // Writes the values to the detectors of the selected run node. It also
                        // refreshes XmlReader's data when a detector was loaded.
                        updateDetector(db);
                        // Looks up the detector of the main window's current pipe, which may
                        // differ from IsSelected, and hands it to AddMenuAspiratorSpeed before
                        // closing.
                        DetectorObject detector = db.GetDetectorFromPipeRun(PiperunManager.Singleton.CurrentPipe);
                        MainWindow.Singleton.AddMenuAspiratorSpeed(detector);
                        Close();
                    }
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Asks the ERR_AUTOADD_WARNING question as soon as the database has a hole (endcaps
        /// excluded) on the given layer, and returns the answer. A layer with no such holes returns
        /// true without asking.
        /// </summary>
        private bool DoYouWantToContinue(TreeViewItem layer, PipecadObjectDatabase database)
        {
            foreach (CadObject o in (database.CadObjectsDatabase))
            {
                if ((o is HoleObject) && (o.Layer == layer) && (!(o is EndcapObject)))
                {
                    return ErrorMsg.ShowQuestion(ErrorMsg.ErrorType.ERR_AUTOADD_WARNING);
                }
            }
            return true;
        }            


        /// <summary>
        /// Copies the parsed field values onto one detector. If any field fails to parse, it
        /// returns before changing anything.
        /// </summary>
        private void updateDetector(DetectorObject detector)
        {
            try
            {
                double balance_min = 0;
                double change_size = 0;
                double min_size = 0;
                double max_size = 0;
                double max_transit = 0;
                double temperature = 0;
                double pressure = 0;
                double sensitivity = 0;

                if (!Translator.Singleton.ParseTextBox(ref balance_min, tbx_BalanceMin, ErrorMsg.ErrorType.ERR_CALCOPTIONS_TOLERANCE, 2))
                {
                    return;
                }
                if (!Translator.Singleton.ParseTextBox(ref change_size, tbx_ChangeHoleSize, ErrorMsg.ErrorType.ERR_CALCOPTIONS_CHANGE, 2))
                {
                    return;
                }
                if (!Translator.Singleton.ParseTextBox(ref min_size, tbx_MinHoleSize, ErrorMsg.ErrorType.ERR_CALCOPTIONS_MIN, 2))
                {
                    return;
                }
                if (!Translator.Singleton.ParseTextBox(ref max_size, tbx_MaxHoleSize, ErrorMsg.ErrorType.ERR_CALCOPTIONS_MAX, 2))
                {
                    return;
                }
                if (!Translator.Singleton.ParseTextBox(ref max_transit, tbx_MaxTransitTime, ErrorMsg.ErrorType.ERR_CALCOPTIONS_TRANSIT, 2))
                {
                    return;
                }
                if (!Translator.Singleton.ParseTextBox(ref temperature, tbx_Temperature, ErrorMsg.ErrorType.ERR_CALCOPTIONS_TEMPERATURE, 1))
                {
                    return;
                }
                if (!Translator.Singleton.ParseTextBox(ref pressure, tbx_Pressure, ErrorMsg.ErrorType.ERR_CALCOPTIONS_PRESSURE, 1))
                {
                    return;
                }
                if (!Translator.Singleton.ParseTextBox(ref sensitivity, tbx_DetectorSensitivity, ErrorMsg.ErrorType.ERR_CALCOPTIONS_SENSITIVITY, 3))
                {
                    return;
                }
                // EnablePipeRunMenus is called with this detector before its values are changed.
                PiperunManager.EnablePipeRunMenus(detector);
                detector.BalanceMinLimit = balance_min;
                detector.ChangeHoleSizeBy = change_size;
                detector.MinHoleSize = min_size;
                detector.MaxHoleSize = max_size;
                detector.MaxTransitTime = max_transit;
                // As in btn_OK_Click, the displayed Fahrenheit value is converted back before it
                // is stored.
                detector.Temperature = Translator.Singleton.Convert2Degrees(temperature, 1);
                detector.Pressure = pressure;
                detector.AlarmFactorActivated = false;
                detector.Sensitivity = sensitivity;

                //Actualizar la config. por defecto y guardarla en el fichero si es la correspondiente
                if (_detector != null)
                {
                    // The XML node is chosen from _detector's type (the detector loaded into the
                    // form), not from the type of the detector being updated.
                    DetectorObject.detectorType det = _detector.GetDetectorType();
                    updateXMLData(det, sensitivity);                    
                }
                else
                {
                    ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CALCOPTIONS_UPDATE, MessageBoxImage.Hand);
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies the fields to the detectors of IsSelected. If the node has no detector of its
        /// own, each child run is updated in order. The first child without a detector shows
        /// ERR_CALCOPTIONS_UPDATE and stops, leaving earlier children already changed.
        /// </summary>
        private void updateDetector(PipecadObjectDatabase database)
        {
            try
            {
                // A null selection writes nothing and shows no error.
                if (IsSelected == null)
                {
                    return;
                }
                DetectorObject detector = database.GetDetectorFromPipeRun(IsSelected);
                if (detector == null)
                {
                    if (IsSelected.Items.Count == 0)
                    {
                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CALCOPTIONS_UPDATE, MessageBoxImage.Hand);
                        return;
                    }
                    else
                    {
                        foreach (TreeViewItem child in IsSelected.Items)
                        {
                            detector = database.GetDetectorFromPipeRun(child);
                            if (detector != null)
                            {
                                updateDetector(detector);
                            }
                            else
                            {
                                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CALCOPTIONS_UPDATE, MessageBoxImage.Hand);
                                return;
                            }
                        }
                        // Returns after the child loop so the single-detector call below is never
                        // reached with a null detector.
                        return;
                    }
                }

                updateDetector(detector);
            }
            catch { }
        }

        /// <summary>
        /// Actualizar la configuración por defecto y guardarla en el fichero si es la correspondiente
        /// </summary>
        /// <param name="detType"></param>
        private void updateXMLData(DetectorObject.detectorType detType, double sensitivity)
        {
            try
            {
                // Commas are replaced by dots so the stored text uses a dot whatever the culture,
                // e.g. "95,00" becomes "95.00".
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.TOLERANCE, CalcOptions.Singleton.BalanceMinLimit.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.CHANGE, CalcOptions.Singleton.HoleSizeChange.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.MIN, CalcOptions.Singleton.MinHoleSize.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.MAX, CalcOptions.Singleton.MaxHoleSize.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.TRANSIT, CalcOptions.Singleton.MaxTransitTime.ToString("0.00").Replace(",", "."));
                // AlarmFactor and the detector type, stored as its integer value, are written with
                // the default ToString, without the comma swap.
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.ALARMFACTOR, CalcOptions.Singleton.AlarmFactor.ToString());
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.TYPE, ((int)CalcOptions.Singleton.DetectorType).ToString());
                // The flag is stored as "1" or "0" rather than as a boolean string.
                if (CalcOptions.Singleton.AlarmFactorActivated)
                {
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.ALARMFACTORACTIVATED, "1");
                }
                else
                {
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.ALARMFACTORACTIVATED, "0");
                }
                // Sensitivity is stored with three decimals even when US mode shows four, e.g.
                // 0.1234 is written as "0.123". A type with no case here writes no sensitivity.
                switch (detType)
                {
                    case DetectorObject.detectorType.EX:
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.EX, XmlReader.InternalNode.SENSITIVITY, sensitivity.ToString("0.000").Replace(",", "."));
                        break;
                    case DetectorObject.detectorType.HSSD2:
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.HSSD2, XmlReader.InternalNode.SENSITIVITY, sensitivity.ToString("0.000").Replace(",", "."));
                        break;
                    case DetectorObject.detectorType.MICRA100:
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.DET_100, XmlReader.InternalNode.SENSITIVITY, sensitivity.ToString("0.000").Replace(",", "."));
                        break;
                    case DetectorObject.detectorType.MICRA25:
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.DET_25, XmlReader.InternalNode.SENSITIVITY, sensitivity.ToString("0.000").Replace(",", "."));
                        break;
                    case DetectorObject.detectorType.MULTISENSE:
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.MODULASER, XmlReader.InternalNode.SENSITIVITY, sensitivity.ToString("0.000").Replace(",", "."));
                        break;
                    case DetectorObject.detectorType.NANO:
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.NANO, XmlReader.InternalNode.SENSITIVITY, sensitivity.ToString("0.000").Replace(",", "."));
                        break;
                    case DetectorObject.detectorType.MICRA10:
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.DET_10, XmlReader.InternalNode.SENSITIVITY, sensitivity.ToString("0.000").Replace(",", "."));
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Calls Undo before the base handler closes the window, pairing with the ManageUndo(false)
        /// call made in the constructor.
        /// </summary>
        protected override void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Undoer.undoer.Undo();
            base.btn_Cancel_Click(sender, e);
        }

        /// <summary>
        /// Opens the fixed help topic for this dialog. e may be null, and the event is marked
        /// handled only when one is passed.
        /// </summary>
        protected override void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            Translator.ShowHelp("/Topics_CSH/Hole_Calculation_Options.htm");
            if (e != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Puts factory values into the fields only. Nothing is saved until OK or a node switch.
        /// Sensitivity defaults depend on the detector type, so with no loaded detector it shows
        /// ERR_CALCOPTIONS_UPDATE and leaves the fields unchanged.
        /// </summary>
        private void btn_Reset_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                DetectorObject.detectorType detType;
                if (_detector != null)
                {
                    detType = _detector.GetDetectorType();
                }
                else
                {
                    ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CALCOPTIONS_UPDATE, MessageBoxImage.Hand);
                    return;
                }
                tbx_BalanceMin.Text = (95.0).ToString("0.00");
                tbx_MaxTransitTime.Text = (90.0).ToString("0.00");
                // The default 20 degrees goes through the same Fahrenheit conversion as loaded
                // values, so the box shows it in the display unit.
                tbx_Temperature.Text = tbx_Temperature.Text = Translator.Singleton.Convert2Fahrenheit(20, 1).ToString("0.0");
                tbx_Pressure.Text = (1013.0).ToString("0.0");
                if (Translator.Singleton.IsUSLanguage)
                {
                    tbx_MinHoleSize.Text = Translator.Singleton.DoubleToFraction(0.078);
                    tbx_MaxHoleSize.Text = Translator.Singleton.DoubleToFraction(0.3125);
                    tbx_ChangeHoleSize.Text = Translator.Singleton.DoubleToFraction(0.015);
                    // The minimum-sensitivity tables are indexed by the detector type's integer
                    // value, with a US table formatted to four decimals and a metric one to three.
                    tbx_DetectorSensitivity.Text = DetectorObject.MinSensitivity_US[(int)detType].ToString("0.0000");
                }
                else
                {
                    tbx_MinHoleSize.Text = ((double)2.0).ToString("0.00");
                    tbx_MaxHoleSize.Text = ((double)8.0).ToString("0.00");
                    tbx_ChangeHoleSize.Text = (0.5).ToString("0.00");
                    tbx_DetectorSensitivity.Text = DetectorObject.MinSensitivity[(int)detType].ToString("0.000");
                } 
            }
            catch { }
        }

        /// <summary>
        /// Switches the edited run. It first validates the current fields and saves them to the
        /// previous selection, then loads the clicked run. If validation fails, the old node is
        /// reselected and the event is marked handled, so nothing is saved or loaded.
        /// </summary>
        private void mainTreeView_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                TreeViewItem item = (TreeViewItem)mainTreeView.SelectedItem;
                if (item == null)
                {
                    return;
                }
                if (item.HasItems)
                {
                    // Clicking a parent resolves to its first child, so the rest of the handler
                    // always works with a child run when one exists.
                    item = (TreeViewItem)item.Items[0];
                }
                if (_lastFocused != item)
                {
                    if (!CheckData())
                    {                        
                        _lastFocused.IsSelected = true;
                        e.Handled = true;
                        return;
                    }
                    // Saves must happen before IsSelected is reassigned below, or the old values
                    // would be written to the newly clicked run.
                    updateDetector(Pipecad.Singleton.ObjectsDatabase);
                    // Clears the background of every node except the clicked one, removing the
                    // constructor's highlight.
                    foreach (TreeViewItem modItem in mainTreeView.Items)
                    {
                        if (modItem != item)
                            modItem.Background = Brushes.Transparent;
                        foreach (TreeViewItem child in modItem.Items)
                        {
                            if (child != item)
                                child.Background = Brushes.Transparent;
                        }
                    }
                    _lastFocused = item;
                    // The Tag holds an int identifier, used to find the matching node in the main
                    // window's tree. That node becomes the new edit target.
                    IsSelected = PiperunManager.GetTreeViewItemFromIdentifier((int)item.Tag);
                    FillCalcOptionsData();                    
                }
            }
            catch
            { }
        }
        #endregion

        #region[Atributes]
        /// <summary>
        /// Node of the main window's tree whose detectors are being edited. It is set from the
        /// current pipe, from a tree click, or from a fallback detector's Layer in
        /// FillCalcOptionsData.
        /// </summary>
        private TreeViewItem IsSelected;
        /// <summary>
        /// Node of this dialog's own tree that matches the selection. Clicks are compared against
        /// it to decide whether a switch happened.
        /// </summary>
        private TreeViewItem _lastFocused;
        /// <summary>
        /// Detector whose values were loaded into the fields, or null when defaults were shown. Its
        /// type drives the sensitivity check, the XML node written and the Reset defaults.
        /// </summary>
        private DetectorObject _detector;
        #endregion
    }
}
