/*
 * Shows the calculated airflow results for one pipe run of a detector: a grid with one row per
 * sampling hole, capillary or sized endcap, a text summary of flows, balances, ambient settings
 * and pipe lengths, and a list of warnings. RefreshDatagrid and the tree-view selection handler
 * pick a results database and a tree item. FillResultsInformation then records the chosen pipe run
 * in the Layer field and clears the output. CalculateResults builds the table columns, walks the
 * holes through PrintDataTable (recursing into T-pieces), writes the summary, and then runs the
 * optional EN54-20 class check and CheckPipeLength. _holeList is filled in step with the table
 * rows, so grid row indexes double as hole indexes for selection and double-click. Most methods
 * swallow exceptions, so a failure leaves the window partly filled rather than raising.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DataTableExtensions = System.Data.DataTableExtensions;
using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Dialogs;
using PipeCAD.Drawings;
using PipeCAD.Languages;
using PipeCAD.Misc;
using DataTable = System.Data.DataTable;

namespace PipeCAD.ControlForms
{
    /// <summary>
    /// Interaction logic for ResultsWindow.xaml
    /// </summary>
    public partial class ResultsWindow : Window
    {
        // Number of columns in the datagrid
        private const int NUM_COLUMNS = 7;

        /// <summary>
        /// A list containing all the holes shown in the datagrid
        /// </summary>
        List<HoleObject> _holeList;

        /// <summary>
        /// The list of results databases, one for each detector
        /// </summary>
        private List<ResultsObjectDatabase> _resultsDatabase;

        /// <summary>
        /// The TreeView object that will be linked to the main TreeView for selecting layers
        /// </summary>
        private TreeViewItem Layer;

        /// <summary>
        /// The DataTable containg the information for the datagrid
        /// </summary>
        private DataTable _dataTable;
        
        /// <summary>
        /// Class constructor
        /// </summary>
        public ResultsWindow()
        {
            // InitializeComponent must run first because the later steps write to controls
            // declared in the XAML, such as the tree view, grid and text boxes.
            InitializeComponent();

            // Any exception from here on is swallowed, so a failed refresh leaves the window open
            // with whatever was filled before the failure.
            try
            {
                // Get a reference to the list containing all the layers that contain results
                _resultsDatabase = Pipecad.Singleton.ResultsDatabaseList;

                // Exit if there is no info to read
                if (_resultsDatabase == null)
                {
                    // With no results list there is nothing to show, so the window closes itself;
                    // the return keeps the null list away from the Count check and RefreshDatagrid
                    // below.
                    Close();
                    return;
                }

                // Set all the text elements in the Results window to the correct language
                Title = Translator.GetString("MENUITEM_RESULTS",
                                             "Results");

                // An empty list skips the refresh, because RefreshDatagrid indexes the first
                // database and would fail; the window then shows only its title.
                if (_resultsDatabase.Count > 0)
                {
                    // Print current results if there are any
                    RefreshDatagrid();
                }

                // Subscribe to any language changes
                Translator.Singleton.PropertyChanged += Translator_PropertyChanged;
            }
            catch { }
        }

        /// <summary>
        /// Performed when the language setting is changed
        /// </summary>
        /// <param name="sender">The Translator object that stores all the localised text</param>
        /// <param name="e">Event parameters containing information about the language change</param>
        private void Translator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Set all the text elements in the Results window to the correct language
            Title = Translator.GetString("MENUITEM_RESULTS",
                                         "Results");

            // Reset the datagrid in case a sytem unit was changed
            if (_resultsDatabase.Count > 0)
                RefreshDatagrid(Layer == null);
        }

        /// <summary>
        /// Update the datagrid tables
        /// </summary>
        public void RefreshDatagrid(bool updateLayer = true)
        {
            // Each refresh re-reads the singleton's list, so databases added or removed since the
            // last call are picked up before the tree is rebuilt.
            try
            {
                // Get a reference to the list containing all the layers that contain results
                _resultsDatabase = Pipecad.Singleton.ResultsDatabaseList;

                // The window's own tree is rebuilt from the databases; its item Tags are later
                // compared with detector layer Tags and with the main window's selection to decide
                // which results to show.
                WindowHelper.FillTreeView(mainTreeView, _resultsDatabase);

                // Get currently selected treeview item from MainWindow
                TreeViewItem newLayer;
                // With updateLayer true the selection in the main window's tree drives the choice;
                // with false the run already shown (the Layer field) is kept, which is how a
                // language change redraws the same run.
                if (updateLayer)
                    newLayer = (TreeViewItem)MainWindow.Singleton.mainTreeView.SelectedItem;
                else
                    newLayer = Layer;

                // Find layer in results database
                // (this accounts for instances where the selected item in MainWindow is a hole in the layer)
                int i = 0;
                // Scan for the database whose detector layer matches the chosen item or its
                // parent, so picking either a layer or one of its child items finds the same
                // detector. A null item, or a top-level item whose parent is the tree view itself,
                // stops at the first database.
                foreach (ResultsObjectDatabase dbase in _resultsDatabase)
                {
                    DetectorObject detector = dbase.GetDetector();
                    // The Parent cast is reached only after the TreeView test fails, because the
                    // conditions short-circuit. Equals is virtual, so tags holding equal boxed
                    // values match even when they are different objects.
                    if (newLayer == null || newLayer.Parent is TreeView || detector.Layer.Tag.Equals(newLayer.Tag) || detector.Layer.Tag.Equals(((TreeViewItem)newLayer.Parent).Tag))
                        break;

                    i++;
                }

                // No match leaves i equal to Count; falling back to the first database keeps the
                // index in range. For example, with three databases and no match, i ends at 3 and
                // becomes 0. An empty list still fails on the index below, and the catch swallows
                // that.
                if (i >= _resultsDatabase.Count)
                    i = 0;

                // Fill in results information for that layer
                ResultsObjectDatabase resultsObject = _resultsDatabase[i];
                // When following the main window, the detector's own layer item is passed, so
                // FillResultsInformation may swap in one of that layer's children; otherwise the
                // stored run is passed back unchanged.
                if (updateLayer)
                    FillResultsInformation(resultsObject, resultsObject.GetDetector().Layer);
                else
                    FillResultsInformation(resultsObject, newLayer);
            }
            catch { }
        }

        /// <summary>
        /// Generates and prints pipe information using PipeCAD objects
        /// </summary>
        /// <param name="pcadDatabase">List of objects containing the PipeCAD information</param>
        /// <param name="piperun">The chosen pipe run</param>
        private void FillResultsInformation(ResultsObjectDatabase pcadDatabase, TreeViewItem piperun)
        {
            // Any failure is swallowed, which can leave the text boxes cleared and the grid bound
            // to a partly built table.
            try
            {
                // Both guards return before Layer is changed, so the previously shown run stays
                // recorded.
                if (pcadDatabase == null) return;
                if (pcadDatabase.GetDetector() == null) return;

                // Layer is set before CalculateResults runs, because that method reads the field
                // to choose which holes and lengths to report, and the print button later uses it
                // for the heading.
                Layer = piperun;
                // An item with children is a layer rather than a single run. The first child for
                // which WindowHelper.HighlightTreeView returns true replaces it as Layer; if none
                // returns true, Layer stays the layer item itself.
                if (Layer.HasItems)
                {
                    // total is read once before the loop, so the child count is fixed for the
                    // whole scan.
                    for (int i = 0, total = Layer.Items.Count; i < total; i++)
                    {
                        TreeViewItem item = (TreeViewItem)Layer.Items[i];
                        if (WindowHelper.HighlightTreeView(mainTreeView, item.Tag))
                        {
                            Layer = item;
                            break;
                        }
                    }
                }
                else
                    WindowHelper.HighlightTreeView(mainTreeView, Layer.Tag);

                // Both text boxes are cleared here because CalculateResults and CheckPipeLength
                // only append to them; without this step, text from the previous run would pile
                // up.
                tbx_ResultsText.Text = string.Empty;
                tbx_WarningsText.Text = string.Empty;

                // A fresh table is needed on every fill, because CalculateResults adds all seven
                // columns each time and DataTable rejects a second column with the same name.
                _dataTable = new DataTable();
                CalculateResults(pcadDatabase);
                // The grid shows the table through a DataView, and its column headers are the
                // translated names added in CalculateResults.
                datagrid_Results.ItemsSource = DataTableExtensions.AsDataView(_dataTable);
                // Sorting stays off because the selection and double-click handlers use the grid's
                // SelectedIndex as an index into _holeList; a re-ordered view would point at the
                // wrong hole.
                datagrid_Results.CanUserSortColumns = false;

            }
            catch { }
        }

        /// <summary>
        /// Print the information in the passed cad database to a formatted data table
        /// </summary>
        private void PrintDataTable(List<CadObject> cadList, ResultsObjectDatabase cadDatabase, DataTable dataTable, ref int holes, ref int capillaries, ref int endcaps, ref int i, TreeViewItem layer)
        {
            try
            {
                // Without a detector there is nothing to relate the flows to, so no rows are added
                // and the counters stay as passed in.
                if (cadDatabase.GetDetector() == null) return;
               
                foreach (CadObject obj in cadList)
                {
                    // Only objects on the chosen run, or on a direct child item of it, are listed.
                    // A T-piece must itself pass this test before its branches are visited.
                    if (obj.Layer == layer || layer.Items.Contains(obj.Layer))
                    {
                        if (obj is HoleObject)
                        {
                            // Don't look at endcap hole of zero size
                            HoleObject pholeObject = (HoleObject)obj;
                            // A zero-size endcap gets no row and no _holeList entry, but it is
                            // still counted as an endcap in the else-if below, so the summary can
                            // say the hole count excludes it. Every other hole object, including a
                            // sized endcap or a capillary, gets a row.
                            if (!(obj is EndcapObject) || pholeObject.HoleSize != 0)
                            {
                                // _holeList and the table rows grow together: the entry added here
                                // sits at the same index as the row added below, and the grid
                                // handlers rely on that pairing.
                                _holeList.Add(pholeObject);

                                // This is the hole's share of the detector's total flow as a
                                // percentage: a hole flow of 2 with a detector flow of 20 gives
                                // 10.0%. These are double divisions, so a zero detector flow
                                // produces infinity or NaN rather than an exception.
                                double holeFlowRatio = (100 * pholeObject.FlowRate) / cadDatabase.GetDetectorFlowRate();
                                // The mean used for the deviation is the detector-wide mean hole
                                // flow, not the mean of this run alone.
                                double holeMeanFlow = cadDatabase.GetTotalMeanHoleFlow();
                                // This is the signed deviation from the mean in percent: a flow of
                                // 2 against a mean of 2.5 gives -20.
                                double actualFlowDeviation = (100 * (pholeObject.FlowRate - holeMeanFlow)) / holeMeanFlow;
                                string deviation;
                                // A negative deviation is shown as its magnitude in parentheses,
                                // so -20 becomes "(20.0)%", while +5 stays "5.0%".
                                if (actualFlowDeviation >= 0)
                                    deviation = actualFlowDeviation.ToString("0.0") + "%";
                                else
                                    deviation = "(" + Math.Abs(actualFlowDeviation).ToString("0.0") + ")%";

                                // The hole size defaults to the double's plain string; US-language
                                // settings replace it with the Translator's fraction form.
                                string holeSize = pholeObject.HoleSize.ToString();

                                if (Translator.Singleton.IsUSLanguage)
                                    holeSize = Translator.Singleton.DoubleToFraction(pholeObject.HoleSize);
                                
                                // The cell order must match the column order in CalculateResults:
                                // index, size, flow, flow share, deviation, transit time,
                                // sensitivity. Transit time is rounded up to whole seconds, so
                                // 12.1 shows as 13, and sensitivity is shown to two decimals.
                                var row = new object[] { (pholeObject).Index,
                                    holeSize,
                                    Translator.Singleton.Convert2CubicFoot(pholeObject.FlowRate),
                                    holeFlowRatio.ToString("0.0") + "%",
                                    deviation,
                                    Math.Ceiling(pholeObject.HoleTransitTime).ToString(),
                                    pholeObject.HoleSensitivity.ToString("0.00")
                                };

                                // Each listed object adds to exactly one counter: capillary is
                                // tested first, then endcap, and anything else counts as a plain
                                // hole.
                                if (pholeObject is CapillaryObject)
                                    capillaries++;
                                else if (pholeObject is EndcapObject)
                                    endcaps++;
                                else
                                    holes++;

                                dataTable.Rows.Add(row);

                                // i counts the rows added across all recursive calls, because it
                                // is passed by reference.
                                i++;
                            }
                            else if (obj is EndcapObject)
                                endcaps++;
                           
                        }
                        else if (obj is TpieceObject)
                        {
                            // Recusively call this function to print out the holes in both sections of the T-piece
                            TpieceObject tpieceObject = (TpieceObject)obj;
                            // Both branches share the same table, layer filter and by-reference
                            // counters, so their holes continue the counts of the main list.
                            // Branch one is fully listed before branch two, which fixes the row
                            // order.
                            PrintDataTable(tpieceObject.HoleDatabase1, cadDatabase, dataTable, ref holes, ref capillaries, ref endcaps, ref i, layer);
                            PrintDataTable(tpieceObject.HoleDatabase2, cadDatabase, dataTable, ref holes, ref capillaries, ref endcaps, ref i, layer);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Calculate the results of the pipe time and add it to the datatable
        /// </summary>
        private void CalculateResults(ResultsObjectDatabase cadDatabase)
        {
            // Any exception stops the build at the point it happened; columns, rows and text
            // already added stay visible.
            try
            {
                if (cadDatabase == null) return;

                _dataTable.Columns.Add(Translator.GetString("DRILLSCHEDULE_HOLENUMBER", 
                                                            "Hole number"));
                    

                string holeSize = Translator.GetString("DRILLSCHEDULE_HOLESIZE",
                                                       "Hole size");
                // Headers with units put the unit on a second line in parentheses, for example
                // "Hole size" followed by "(mm)".
                holeSize += Environment.NewLine + "(" +
                           Translator.GetString("COMMON_MM", 
                                                "mm") + ")";
                _dataTable.Columns.Add(holeSize);

                string holeFlow = Translator.GetString("RESULTS_FLOW",
                                                      "Flow");
                holeFlow += Environment.NewLine + "(" +
                           Translator.GetString("COMMON_FLOW",
                                                "l/min") + ")";

                _dataTable.Columns.Add(holeFlow);

                _dataTable.Columns.Add(Translator.GetString("RESULTS_FLOWPERCENTAGE", 
                                                            "Flow percentage"));
                _dataTable.Columns.Add(Translator.GetString("RESULTS_FLOWDEVIATION", 
                                                            "Flow percentage deviation"));

                string transitTime = Translator.GetString("RESULTS_TRANSITTIME",
                                                          "Transit time");
                transitTime += Environment.NewLine + "(" +
                              Translator.GetString("COMMON_SECONDS",
                                                   "s") + ")";

                _dataTable.Columns.Add(transitTime);

                string holeSensitivity = Translator.GetString("CALCOPTIONS_HOLESENSITIVITY",
                                                               "Hole Sensitivity");
                holeSensitivity += Environment.NewLine + "(" +
                                  Translator.GetString("COMMON_OBS",
                                                       "%obs/m") + ")";

                _dataTable.Columns.Add(holeSensitivity);                

                // i starts at 1 and the three counters start at 0; PrintDataTable updates all four
                // by reference.
                int i = 1, holes = 0, capillaries = 0, endcaps = 0;
                // A null hole list returns with only the column headers in place and both text
                // boxes empty.
                var cadList = cadDatabase.GetHoleDatabase(Layer);
                if (cadList == null) return;

                // A new _holeList is made for each table so its indexes match only the new rows;
                // it must exist before PrintDataTable adds to it.
                _holeList = new List<HoleObject>();

                // Get the total mean hole flow
                double totalMeanHoleFlow = cadDatabase.GetTotalMeanHoleFlow();

                // Recursively find all holes in this layer
                PrintDataTable(cadList, cadDatabase, _dataTable, ref holes, ref capillaries, ref endcaps, ref i, Layer);

                ResultsObjectDatabase pieceDatabase = cadDatabase;
                DetectorObject detectorObject = pieceDatabase.GetDetector();

                // The summary is built by appending to the text box. It starts with this run's
                // mean flow per hole, passed through Convert2CubicFoot.
                tbx_ResultsText.Text = Translator.Singleton.Convert2CubicFoot(pieceDatabase.GetMeanHoleFlow(Layer)) + " " +
                                       Translator.GetString("COMMON_FLOW",
                                                            "l/min") + " " +
                                       Translator.GetString("RESULTS_MEANHOLEFLOW",
                                                            "mean flow per hole") +
                                       Environment.NewLine;

                // The balance and its complement are shown together: a balance of 92.5 prints
                // "92.5%" and then "(7.5%" for the mean deviation.
                tbx_ResultsText.Text += pieceDatabase.GetTotalHoleFlowBalance().ToString("0.0") + "% " +
                                        Translator.GetString("RESULTS_BALANCEHOLES", 
                                                             "balance between sampling holes") +
                                        " (" + (100 - pieceDatabase.GetTotalHoleFlowBalance()).ToString("0.0") + "% " +
                                        Translator.GetString("RESULTS_MEANHOLEDEVIATION", 
                                                             "mean hole flow rate deviation") + ")" +
                                        Environment.NewLine;

                // The balance between pipes is printed only when the detector has more than one
                // pipe.
                if (detectorObject.GetNumberOfPipes() > 1)
                    tbx_ResultsText.Text += pieceDatabase.GetPipeFlowBalance().ToString("0.0") + "% " +
                                        Translator.GetString("RESULTS_BALANCEPIPES", 
                                                             "balance between sampling pipes") +
                                        " (" + (100 - pieceDatabase.GetPipeFlowBalance()).ToString("0.0") + "% " +
                                        Translator.GetString("RESULTS_MEANPIPEDEVIATION",
                                                             "mean pipe flow rate deviation") + ")" +
                                        Environment.NewLine;

                // The run's flow-rate line ends with a space so the optional fan-speed text can
                // follow on the same line.
                tbx_ResultsText.Text += Environment.NewLine + Translator.Singleton.Convert2CubicFoot(pieceDatabase.GetPipeFlowRate(Layer)) + " " +
                                        Translator.GetString("COMMON_FLOW", 
                                                             "l/min") + " " + 
                                        Translator.GetString ("RESULTS_FLOWRATE",
                                                              "flow rate for this pipe") +
                                                              " ";

                // The fan speed is mentioned only when the detector offers more than one aspirator
                // speed.
                if (detectorObject.GetAspiratorSpeeds() > 1)
                    tbx_ResultsText.Text += (Translator.GetString("RESULTS_ASPIRATORSPEED", 
                                                                  "with the fan speed set to") + " " + detectorObject.AspiratorSpeed);

                // This newline closes the flow-rate line whether or not the fan-speed text was
                // added.
                tbx_ResultsText.Text += Environment.NewLine;

                // The detector's total flow rate is listed only when there is more than one pipe.
                if (detectorObject.GetNumberOfPipes() > 1)
                    tbx_ResultsText.Text += Translator.Singleton.Convert2CubicFoot(pieceDatabase.GetDetectorFlowRate()) + " " + 
                                            Translator.GetString("COMMON_FLOW", 
                                                                 "l/min") + " " +
                                            Translator.GetString("RESULTS_TOTALFLOW",
                                                                 "total flow rate") +
                                            Environment.NewLine;

                tbx_ResultsText.Text += Environment.NewLine;

                // Display ambient conditions
                tbx_ResultsText.Text += Translator.GetString("CALCOPTIONS_PRESSURE",
                                                             "Ambient pressure") + 
                                                             " " + 
                                                             detectorObject.Pressure.ToString("0.0") + 
                                                             " " + 
                                                             Translator.GetString("COMMON_PASCALS",
                                                                                  "hPa") +
                                                                                  Environment.NewLine;
                // The temperature goes through Convert2Fahrenheit with a second argument of 1, is
                // printed to one decimal, and is followed by the translated degree unit.
                tbx_ResultsText.Text += Translator.GetString("CALCOPTIONS_TEMPERATURE",
                                                             "Ambient temperature") + 
                                                             " " + 
                                                             Translator.Singleton.Convert2Fahrenheit(detectorObject.Temperature, 1).ToString("0.0") + 
                                                             " " +
                                                             Translator.GetString("COMMON_DEGREES",
                                                                                  "ºC") +
                                                                                  Environment.NewLine;

                // Sensitivity is shown to three decimals, with the unit appended directly and no
                // space between them.
                tbx_ResultsText.Text += Translator.GetString("CALCOPTIONS_DETECTORSENSITIVITY", 
                                                             "Detector Sensitivity") + " " + 
                                                             detectorObject.Sensitivity.ToString("0.000") + 
                                                             Translator.GetString("COMMON_OBS",
                                                                                  "%obs/m") +
                                                                                  " ";

                tbx_ResultsText.Text += Environment.NewLine;
                tbx_ResultsText.Text += Translator.GetString("EDIT_DETECTOR_TYPE",
                                                             "Detector type") + ": " + 
                                                             detectorObject.GetTypeName() +
                                                             Environment.NewLine;

                tbx_ResultsText.Text += Environment.NewLine;

                // Display the number of holes and capillaries on this pipe run
                if (holes > 0)
                {
                    // holes counts only plain holes, not capillaries or endcaps, so this line is
                    // skipped when a run has only capillaries.
                    tbx_ResultsText.Text += holes + " " +
                                            Translator.GetString("DRILLSCHEDULE_HOLES",
                                                                 "Holes on this pipe run");

                    // endcaps also includes zero-size endcaps that got no row, so the note appears
                    // whenever any endcap was met on the run.
                    if (endcaps > 0)
                        tbx_ResultsText.Text += " " +
                                                Translator.GetString("DRILLSCHEDULE_EXCLUDINGENDCAP",
                                                                     "excluding the endcap hole");

                    tbx_ResultsText.Text += Environment.NewLine;
                }

                if (capillaries > 0)
                    tbx_ResultsText.Text += capillaries + " " +
                                            Translator.GetString("DRILLSCHEDULE_CAPILLARIES",
                                                                 "Capillaries on this pipe run") +
                                            Environment.NewLine;

                tbx_ResultsText.Text += Environment.NewLine;

                // Display the pipe lengths
                if (detectorObject.GetNumberOfPipes() > 1)
                    tbx_ResultsText.Text += Translator.GetString("PIPESCHEDULE_PIPERUNLENGTH",
                                                                 "This pipe run length is") +
                                            " " + pieceDatabase.GetPipeRunLength(Layer) + " " +
                                            Translator.GetString("COMMON_METRES",
                                                                 "m") +
                                            Environment.NewLine;

                // The total pipe length is always printed; the per-run length above appears only
                // with more than one pipe.
                tbx_ResultsText.Text += Translator.GetString("PIPESCHEDULE_TOTALPIPE",
                                                             "The total pipe length is") +
                                        " " + pieceDatabase.GetTotalPipeLength(true) + " " +
                                        Translator.GetString("COMMON_METRES",
                                                             "m") +
                                        Environment.NewLine;

                // Only hole spec warnings are displayed for the total detector, not the individual layers
                lbl_WarningsText.Visibility = Visibility.Hidden;

                // Use the EN54-20/2007 regulations if specified
                if (Translator.Singleton.IsEN54Language)
                {
                    // ok starts true. The class check sets it to false only when no class fits,
                    // and leaves it as set here if the check fails with an exception.
                    bool ok = true;
                    // The class check uses the holes on every occupied run of the detector, not
                    // just the run shown, together with the total pipe length.
                    string detectorClass = CalculateEN5420(pieceDatabase, detectorObject, pieceDatabase.GetTotalPipeLength(true), ref ok);

                    // For a non-MULTISENSE detector the returned text is empty, so a pass adds
                    // only a newline, and a failure adds a blank warning line while still showing
                    // the warnings label.
                    if (ok)
                    {
                        tbx_ResultsText.Text += Environment.NewLine + detectorClass;
                    }
                    else
                    {
                        tbx_WarningsText.Text += detectorClass + Environment.NewLine;

                        lbl_WarningsText.Visibility = Visibility.Visible;
                    }
                        
                }

                // Alert the user if the pipe length is out of spec
                CheckPipeLength(cadDatabase, Layer, pieceDatabase.GetDetectorFlowRate());
            }
            catch { }
        }

        /// <summary>
        /// Calculates the worst sensitivity, transit time and number of holes in the CAD object list
        /// </summary>
        private void CalculateEN5420(List<CadObject> holeDatabase, ref double worstCaseSensitivity, ref double worstTransitTime, ref int numOfHoles)
        {
            // An exception ends the scan but keeps whatever maxima and count were already reached,
            // because they were written through the ref parameters.
            try
            {
                // Start calculations from the top of the list
                foreach (CadObject obj in holeDatabase)
                {
                    if (obj is HoleObject)
                    {
                        HoleObject pholeObject = (HoleObject)obj;
                        double sensitivity = pholeObject.HoleSensitivity;
                        double time = pholeObject.HoleTransitTime;

                        // A value replaces the running maximum only when it is higher, so the
                        // caller's starting values act as a floor.
                        if (sensitivity > worstCaseSensitivity) worstCaseSensitivity = sensitivity;
                        if (time > worstTransitTime) worstTransitTime = time;

                        // Any hole object of non-zero size counts, including capillaries and sized
                        // endcaps; zero-size ones still take part in the worst-case values.
                        if (pholeObject.HoleSize != 0) numOfHoles++;
                    }
                    else if (obj is TpieceObject)
                    {
                        TpieceObject pholeObject = (TpieceObject)obj;
                        // T-piece branches are walked recursively into the same accumulators, to
                        // any depth of nesting. Unlike PrintDataTable there is no layer filter, so
                        // every object in the list is considered.
                        CalculateEN5420(pholeObject.HoleDatabase1, ref worstCaseSensitivity, ref worstTransitTime, ref numOfHoles);
                        CalculateEN5420(pholeObject.HoleDatabase2, ref worstCaseSensitivity, ref worstTransitTime, ref numOfHoles);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Calculates the worst case transit time and sensitivity for a defined list of holes
        /// </summary>
        /// <param name="resultsDatabase">The results database containing the holes for all pipe runs</param>
        /// <param name="detector">The detector used for the calculations</param>
        /// <param name="pipeLength">The total length of pipes used</param>
        /// <param name="ok">An output boolean indicating that the constraints were satisfied</param>
        private string CalculateEN5420(ResultsObjectDatabase resultsDatabase, DetectorObject detector, double pipeLength, ref bool ok)
        {        
            try
            {
                // The worst cases start at 0 and only grow, so if no runs are occupied both stay 0
                // and the hole count stays 0.
                double worstCaseSensitivity = 0, worstTransitTime = 0;
                int numOfHoles = 0;

                // Find the worst transit time and sensitivity according to the occupied pipe runs
                var pcadDatabase = Pipecad.Singleton.ObjectsDatabase;
                // The result is treated as a bit mask in which a set bit i includes run i; only
                // the four lowest bits are tested.
                int occupiedPipeRuns = pcadDatabase.GetOccupiedPipes(detector);
                for (int i = 0; i < 4; i++)
                {
                    // For example, a mask of 5 (binary 0101) examines runs 0 and 2 and skips runs
                    // 1 and 3.
                    if ((occupiedPipeRuns & (1 << i)) == (1 << i))
                    {
                        // Get the holes for each individual pipe run
                        List<CadObject> cadList = resultsDatabase.GetHoleDatabase(i);
                        // This repeats the list overload's logic for the top level of each run. A
                        // null list for a run throws, and the catch then returns an empty string.
                        foreach (CadObject obj in cadList)
                        {
                            if (obj is HoleObject)
                            {
                                HoleObject pholeObject = (HoleObject)obj;
                                double sensitivity = pholeObject.HoleSensitivity;
                                double time = pholeObject.HoleTransitTime;

                                if (sensitivity > worstCaseSensitivity) worstCaseSensitivity = sensitivity;
                                if (time > worstTransitTime) worstTransitTime = time;

                                if (pholeObject.HoleSize != 0) numOfHoles++;
                            }
                            else if (obj is TpieceObject)
                            {
                                TpieceObject pholeObject = (TpieceObject)obj;
                                CalculateEN5420(pholeObject.HoleDatabase1, ref worstCaseSensitivity, ref worstTransitTime, ref numOfHoles);
                                CalculateEN5420(pholeObject.HoleDatabase2, ref worstCaseSensitivity, ref worstTransitTime, ref numOfHoles);
                            }
                        }
                    }
                }

                // Set class A, B or C specifications
                string detectorClass = string.Empty;

                // Search for specifications from Class A=>C
                DetectorObject.detectorType type = detector.GetDetectorType();
                // Classes are tried from A to C, and the first that fits wins; each needs all four
                // limits met. The limit arrays are indexed by the detector type's enum value. The
                // pipe-length limit is the same for all three classes, so a total length above it
                // always ends in the no-class branch.
                if (worstCaseSensitivity <= DetectorObject.ClassASensitivity[(int)type] &&
                    worstTransitTime <= DetectorObject.ClassATransport[(int)type] &&
                    pipeLength <= detector.GetMaxTotalPipeLength() &&
                    numOfHoles <= DetectorObject.ClassAHoles[(int)type])
                {
                    // The specifications match Class A
                    if (type == DetectorObject.detectorType.MULTISENSE)
                        detectorClass = Translator.GetString("RESULTS_CLASS", "") + " A";
                    // ok is true for any class, even when no text is produced for a non-MULTISENSE
                    // detector.
                    ok = true;
                }
                else if (worstCaseSensitivity <= DetectorObject.ClassBSensitivity[(int)type] &&
                         worstTransitTime <= DetectorObject.ClassBTransport[(int)type] &&
                         pipeLength <= detector.GetMaxTotalPipeLength() &&
                         numOfHoles <= DetectorObject.ClassBHoles[(int)type])
                {
                    // The specifications match Class B
                    if (type == DetectorObject.detectorType.MULTISENSE)
                        detectorClass = Translator.GetString("RESULTS_CLASS", "") + " B";
                    ok = true;
                }
                else if (worstCaseSensitivity <= DetectorObject.ClassCSensitivity[(int)type]&&
                         worstTransitTime <= DetectorObject.ClassCTransport[(int)type] &&
                         pipeLength <= detector.GetMaxTotalPipeLength() &&
                         numOfHoles <= DetectorObject.ClassCHoles[(int)type])
                {
                    // The specifications match Class C
                    if (type == DetectorObject.detectorType.MULTISENSE)
                        detectorClass = Translator.GetString("RESULTS_CLASS", "") + " C";
                    ok = true;
                }
                else
                {
                    // Not within EN54-20/2007 formal classification
                    if (type == DetectorObject.detectorType.MULTISENSE)
                        detectorClass = Translator.GetString("RESULTS_NO_CLASS", "");
                    // ok set to false makes CalculateResults put the returned text in the warnings
                    // box instead of the summary.
                    ok = false;
                }

                return detectorClass;
            }
            catch { return ""; }
        }

        /// <summary>
        /// Check the pipe length and display a warning if it's too long
        /// </summary>
        /// <param name="cadDatabase">The results database of the detector</param>
        /// <param name="layer">The pipe run being checked</param>
        /// <param name="flowRate">The total flow rate of the detector</param>
        private void CheckPipeLength(ResultsObjectDatabase cadDatabase, TreeViewItem layer, double flowRate)
        {
            // Each check below appends one warning line and shows the label. The checks are
            // independent, so several warnings can appear together, added after any class warning.
            try
            {
                // Check if the pipe length exceeds the maximum
                double pipeLength = cadDatabase.GetPipeRunLength(layer);
                // The total length does not depend on the run passed in, so its warning is the
                // same for every run of the detector.
                double totalPipeLength = cadDatabase.GetTotalPipeLength(true);
                DetectorObject detectorObject = cadDatabase.GetDetector();
                // Transit time and hole balance are also detector-wide totals, not per-run values.
                double transitTime = cadDatabase.GetTotalTransitTime();
                double balance = cadDatabase.GetTotalHoleFlowBalance();
                double pipeFlowBalance = cadDatabase.GetPipeFlowBalance();

                // Lengths pass through Convert2Meters before they are compared with the detector
                // limits; both calls use a second argument of 3.
                if (Translator.Singleton.Convert2Meters(pipeLength, 3) > detectorObject.GetMaxPipeRunLength())
                {
                    lbl_WarningsText.Visibility = Visibility.Visible;
                    tbx_WarningsText.Text += Translator.GetString("WARNING_PIPERUNLENGTH",
                                                                  "WARNING - this pipe run length exceeds the maximum limit") + 
                                                                  Environment.NewLine;
                }

                if (Translator.Singleton.Convert2Meters(totalPipeLength, 3) > detectorObject.GetMaxTotalPipeLength())
                {
                    lbl_WarningsText.Visibility = Visibility.Visible;
                    tbx_WarningsText.Text += Translator.GetString("WARNING_TOTALPIPELENGTH",
                                                                  "WARNING - the total pipe length exceeds the maximum limit") + 
                                                                  Environment.NewLine;
                }

                // The transit-time limit comes from the global calculation options, not from the
                // detector.
                if (transitTime > CalcOptions.Singleton.MaxTransitTime)
                {
                    lbl_WarningsText.Visibility = Visibility.Visible;
                    tbx_WarningsText.Text += Translator.GetString("WARNING_TRANSITTIME", 
                                                                  "WARNING - the calculated transit time exceeds the limit of") + 
                                                                  " " + CalcOptions.Singleton.MaxTransitTime + " " +
                                                                  Translator.GetString("COMMON_SECONDS",
                                                                                       "seconds") + Environment.NewLine;
                }

                // A balance below the minimum triggers the warning; for example, 68% against a
                // limit of 70% warns.
                if (balance < CalcOptions.Singleton.BalanceMinLimit)
                {
                    lbl_WarningsText.Visibility = Visibility.Visible;
                    tbx_WarningsText.Text += Translator.GetString("WARNING_BALANCE",
                                                                  "WARNING - the balance between sampling holes is less than") +
                                                                  " " +
                                                                  CalcOptions.Singleton.BalanceMinLimit + "%" + Environment.NewLine;
                }

                // The low-flow threshold is looked up by detector type; flowRate is the detector's
                // total flow passed in by CalculateResults.
                if (flowRate < DetectorObject.LowFlowWarning[(int)detectorObject.GetDetectorType()])
                {
                    lbl_WarningsText.Visibility = Visibility.Visible;
                    tbx_WarningsText.Text += Translator.GetString("WARNING_LOWFLOW",
                                                                  "WARNING - the total flow is below the minimum level required by the detector.") +
                                                                   Environment.NewLine;
                }
            }
            catch { }
        }

        /// <summary>
        /// Format the style of the cells in the datagrid
        /// </summary>
        /// <param name="sender">The datagrid object</param>
        /// <param name="e">Event parameters</param>
        private void datagrid_Results_AutoGeneratedColumns(object sender, EventArgs e)
        {
            try
            {
                // Styling is applied only when exactly seven columns were generated, so a table
                // left short by an earlier failure keeps the default style.
                if (datagrid_Results.Columns.Count == NUM_COLUMNS)
                {
                    for (int i = 0; i < NUM_COLUMNS; i++)
                    {
                        // Each column gets its own Style instance, and all cells are right-aligned
                        // so the numbers line up.
                        var style = new Style(typeof(DataGridCell));
                        style.Setters.Add(new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Right));
                        datagrid_Results.Columns[i].CellStyle = style;
                        
                    }
                }
            }
            catch { }
        }
 
        #region Event Handlers

        /// <summary>
        /// Unsubscribe any events
        /// </summary>
        /// <param name="sender">Object sending this event</param>
        /// <param name="e">Event parameters</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Dropping the binding releases the grid's DataView of the table.
            datagrid_Results.ItemsSource = null;
            // The main window's ResultsWin reference is cleared so it no longer points at this
            // closed window.
            MainWindow.Singleton.ResultsWin = null;
            // The Translator singleton outlives this window; without unsubscribing, its event
            // would keep the closed window reachable and keep calling the handler on every
            // language change.
            Translator.Singleton.PropertyChanged -= Translator_PropertyChanged;
        }

        /// <summary>
        /// Fills datagrid for the newly selected layer
        /// </summary>
        /// <param name="sender">TreeView object that has been selected</param>
        /// <param name="e">Event arguments</param>
        private void mainTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Exceptions, including an unmatched layer or a Tag that is not an int, are swallowed,
            // and the previously shown results normally stay in place.
            try
            {
                // Get a reference to the layer's treeview item
                TreeViewItem treeViewItem = (TreeViewItem)mainTreeView.SelectedItem;

                // If nothing is selected, return
                if (treeViewItem == null) return;

                // If the selected item is the parent (i.e. "Layers"), return
                if (treeViewItem.Parent is TreeView) return;

                // Find layer in results database
                // (this accounts for instances where the selected item is a pipe run in the layer)
                int i = 0;
                // Unlike RefreshDatagrid there is no fallback here: if no detector matches, i
                // equals Count and the index below throws, which the catch turns into no change.
                foreach (ResultsObjectDatabase dbase in _resultsDatabase)
                {
                    DetectorObject detector = dbase.GetDetector();
                    // The Parent cast relies on the top-level case having returned above, so the
                    // parent here is a tree item.
                    if (detector.Layer.Tag.Equals(treeViewItem.Tag) || detector.Layer.Tag.Equals(((TreeViewItem)treeViewItem.Parent).Tag))
                        break;

                    i++;
                }

                // The selected item's Tag must hold an int. It is used as an identifier to fetch
                // the pipe-run item that FillResultsInformation records as Layer.
                TreeViewItem piperun = PiperunManager.GetTreeViewItemFromIdentifier((int)treeViewItem.Tag);

                // Fill in results information for that layer
                FillResultsInformation(_resultsDatabase[i], piperun);
            }
            catch { }
        }

        /// <summary>
        /// Opens the properties dialog of the hole or capillary in the chosen row
        /// </summary>
        /// <param name="sender">Object making the event</param>
        /// <param name="e">Event arguments</param>
        private void datagrid_Results_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A row index maps straight to _holeList because the rows were added in the same
                // order and sorting is off. With no row selected, SelectedIndex is -1, the index
                // throws, and the catch ignores the click.
                var holeObject = _holeList[(sender as DataGrid).SelectedIndex];

                if (holeObject != null)
                {
                    // Capillaries get their own dialog; every other hole type, endcaps included,
                    // opens the hole dialog.
                    if (holeObject is CapillaryObject)
                    {
                        // Display capillary window.
                        var capDialog = new CapillaryProperties((CapillaryObject)holeObject) { ShouldCalculate = true };
                        // ShowDialog is modal, so this window waits until the dialog is closed.
                        capDialog.ShowDialog();
                    }
                    else 
                    {
                        // Display hole properties
                        var holeDialog = new HoleProperties(holeObject) { ShouldCalculate = true };
                        holeDialog.ShowDialog();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Event called when the print button is pressed - will print the results of a layer
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Event parameters</param>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is printed until a run has been shown, because Layer is set only in
            // FillResultsInformation.
            if (Layer != null)
            {
                var print = new Printer();

                // The printed text is the summary, a blank line, and then any warnings.
                string text = tbx_ResultsText.Text + Environment.NewLine + Environment.NewLine +
                              tbx_WarningsText.Text;

                // The heading joins the parent item's header and the run's header with a dash, so
                // a parent P and a run R give "P - R"; Layer's parent must be a tree item for the
                // cast.
                string layerName = ((TreeViewItem)Layer.Parent).Header + " - " + Layer.Header;

                // Send the documents
                print.PrintResults(_dataTable, text, layerName, null, null);
            }
        }

        /// <summary>
        /// Event called when a new row in the datagrid is selected - this selects the hole on screen
        /// </summary>
        /// <param name="sender">Datagrid</param>
        /// <param name="e">Event parameters</param>
        private void datagrid_Results_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selecting a row selects the matching hole in the drawing. All objects are
                // deselected first so only this hole stays selected, and then the view is redrawn.
                // A cleared selection gives -1, which the catch ignores.
                HoleObject hole = _holeList[(sender as DataGrid).SelectedIndex];
                if (hole != null)
                {
                    Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();
                    hole.IsSelected = true;
                    Pipecad.Singleton.RedrawAllObjects(false);
                }
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// The grid's height limit follows the window: 150 is taken off the window height and the
        /// result never goes below 100, so a 600-high window allows 450 and a 200-high one allows
        /// 100.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
			double height = this.ActualHeight - 150;
            if (height < 100) height = 100;

            datagrid_Results.MaxHeight = height;

            // Marking the event handled stops it from routing further.
            e.Handled = true;
        }
    }
}
