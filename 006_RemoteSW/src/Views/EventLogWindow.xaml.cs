/*
 * Shows a device's alarm event log and lets the user open and save it as .evt or .csv, print it,
 * open the filter windows and reach help. Both constructors take the shared EventLogViewModel from
 * the ViewModelLocator. One prepares it for a connected device address; the other loads a file
 * offline. The view model asks for filter windows to open or close through ExecuteWindowAction,
 * which keeps each created window in a public property so a later close request can reach it.
 * Printing copies the view model's Events into a DataTable that CreateFlowDocument lays out as a
 * six-column table. Closing disposes the view model and clears the locator's reference.
 */
using Microsoft.Win32;
using ZensaVel;
using RemoteSW.HelpSystem;
using RemoteSW.Languages;
using RemoteSW.ViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for EventLogWindow.xaml
    /// </summary>
    public partial class EventLogWindow : BaseWindow
    {
        #region Public attributes

        /// <summary>
        /// Filter for MultiSense alarms, accesible from ViewModel to write commands.
        /// </summary>
        public MultisenseFiltersWindow MultisenseFilterWin { get; set; }
        /// <summary>
        /// Filter for TelroVex alarms, accesible from ViewModel to write commands.
        /// </summary>
        public TelrovexFiltersWindow TelrovexFilterWin { get; set; }

        #endregion

        #region Public Methods
        #region Event Log Window Constructor
        /// <summary>
        /// Operation Initialize a new instance of the class EventLogWindow.
        /// </summary>
        public EventLogWindow(ViewModelLocator locator, byte deviceAddress, ITranslator translator)
            : base(translator)
        {
            // The view model comes from the locator rather than being created here, so the filter
            // windows opened later work on the same instance. It is initialized before the device
            // address is assigned.
            _locator = locator;
            _viewModel = locator.EventLogViewModel;
            _viewModel.Initialize();
            ((EventLogViewModel)_viewModel).CurrentDeviceAddress = deviceAddress;
            InitializeComponent();
            Loaded += (sender, e) => _viewModel.LoadedCommand.Execute();
        }


        /// <summary>
        /// Operation Initialize a new instance of the class EventLogWindow without connection to device.
        /// </summary>
        public EventLogWindow(ViewModelLocator locator, string filePath, ITranslator translator)
            : base(translator)
        {
            _locator = locator;
            _viewModel = locator.EventLogViewModel;
            // The handlers are attached before the file is loaded, so a window request or an error
            // raised by InitializeOffline or OpenEventLogFile already reaches this window.
            _viewModel.WindowActionRequested += new EventHandler<WindowActionEventArgs>(ExecuteWindowAction);
            _viewModel.Error += new EventHandler<ErrorMessageEventArgs>(ShowMessageError);
            ((EventLogViewModel)_viewModel).InitializeOffline();
            ((EventLogViewModel)_viewModel).OpenEventLogFile(filePath);
            InitializeComponent();
            Loaded += (sender, e) => _viewModel.LoadedCommand.Execute();
        }
        #endregion
        #endregion

        #region All Windows
        #region ExecuteWindowAction(object sender, WindowActionEventArgs e)
        #region Public Methods
        /// <summary>
        /// Operation to execute an action of a specific window.
        /// </summary>
        public override void ExecuteWindowAction(object sender, WindowActionEventArgs e)
        {
            // win stays null for a window type not listed below, and then nothing is shown.
            Window win = null;
            switch (e.Action)
            {
                case WindowAction.Open:
                    switch (e.WindowType)
                    {
                        // The filter window gets this window's view model, so filters set there
                        // act on the events shown here. The instance is kept so a later Close
                        // request can reach it.
                        case RemoteWindowType.MultisenseFilters:
                            win = new MultisenseFiltersWindow((EventLogViewModel)_viewModel);
                            MultisenseFilterWin = win as MultisenseFiltersWindow;
                            break;
                        case RemoteWindowType.TelrovexFilters:
                            win = new TelrovexFiltersWindow((EventLogViewModel)_viewModel);
                            TelrovexFilterWin = win as TelrovexFiltersWindow;
                            break;
                    }

                    if (win != null)
                    {
                        // DialogMode chooses between a modal ShowDialog, which blocks here until
                        // the filter window closes, and a modeless Show, which returns at once.
                        if (e.DialogMode)
                        {
                            win.ShowDialog();
                        }
                        else
                        {
                            win.Show();
                        }
                    }
                    break;
                // Closing a filter window uses the instance stored when it was opened, so it needs
                // a prior Open for the same type. EventLog closes this window itself.
                case WindowAction.Close:
                    switch (e.WindowType)
                    {
                        case RemoteWindowType.MultisenseFilters:
                            MultisenseFilterWin.Close();
                            break;
                        case RemoteWindowType.TelrovexFilters:
                            TelrovexFilterWin.Close();
                            break;
                        case RemoteWindowType.EventLog:
                            Close();
                            break;
                    }
                    break;
            }
        }
        #endregion
        #endregion

        #region BaseWindow_Closing(object sender, CancelEventArgs e)
        #region Private Methods
        /// <summary>
        /// Runs on every close path, whether from menu Exit or a Close request from the view model.
        /// It disposes the view model and clears the locator's EventLogWin reference.
        /// </summary>
        private void BaseWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (_viewModel as EventLogViewModel).OnDispose();
            _locator.EventLogWin = null;
        }
        #endregion
        #endregion
        #endregion

        private void DevicesCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((EventLogViewModel)_viewModel).ComboSelectionChangedCommand.Execute();
        }

        #region MENU EVENTS
        #region MenuItem_Exit_Click(object sender, RoutedEventArgs e)
        private void MenuItem_Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        #region MenuItem_OpenFile_Click(object sender, RoutedEventArgs e)
        private void MenuItem_OpenFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            // Only .evt files are offered. The chosen path is passed to the view model to load and
            // then raised as a recent-files request.
            openFileDlg.Filter = "EventLog (*.evt) | *.evt";
            if (openFileDlg.ShowDialog() == true)
            {
                ((EventLogViewModel)_viewModel).OpenEventLogFile(openFileDlg.FileName);

                // The recent-files request is raised after the view model has loaded the file, and
                // it carries the full path from the dialog.
                RecentFilesEventArgs eventargs = new RecentFilesEventArgs(openFileDlg.FileName);
                OnRecentFilesRequest(eventargs);
            }
        }
        #endregion

        #region MenuItem_SaveFile_Click(object sender, RoutedEventArgs e)
        private void MenuItem_SaveFile_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.DefaultExt = ".evt";
            // Offers two filter entries, event log and CSV. DefaultExt adds .evt to a name typed
            // without an extension.
            saveFileDlg.Filter = _translator["COMMON_EVENTLOG"] + " (*.evt) | *.evt |" + _translator["SAVE_CSV"] + " (*.csv) | *.csv";
            if (saveFileDlg.ShowDialog() == true)
            {
                String fileName = saveFileDlg.FileName;
                // The format is chosen only by the file name's ending, and the check is
                // case-sensitive: "log.csv" is written as CSV, while "log.CSV" or any other name
                // goes to SaveEvtEventLogFile. In both cases the name is then raised as a recent
                // file.
                if (fileName.EndsWith(".csv"))
                {
                    ((EventLogViewModel)_viewModel).SaveCsvEventLogFile(fileName);
                }
                else
                {
                    ((EventLogViewModel)_viewModel).SaveEvtEventLogFile(fileName);
                }

                RecentFilesEventArgs eventargs = new RecentFilesEventArgs(fileName);
                OnRecentFilesRequest(eventargs);
            }
        }
        #endregion

        #region MenuItem_Print_Click(object sender, RoutedEventArgs e)
        private void MenuItem_Print_Click(object sender, RoutedEventArgs e)
        {
            // Any exception thrown while building or printing the document is caught and its
            // message is shown to the user.
            try
            {
                // The converter turns the FilterType and EventType enum values into the text of
                // the Type and Event Type columns, using this window's translator.
                EnumValueToDecriptionConverter converter = new EnumValueToDecriptionConverter();
                converter.Translator = this._translator;

                PrintDialog printDialog = new PrintDialog();
                // GetValueOrDefault treats a null dialog result the same as a cancel.
                if (printDialog.ShowDialog().GetValueOrDefault())
                {
                    // address ends up holding the Address of the last event in Events and goes
                    // into the printed title. With no events it stays empty, and the table has
                    // only its header row.
                    string address = "";
                    System.Printing.PrintCapabilities capabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);

                    // create dinamically datatable for flow document
                    DataTable logDataTable = new DataTable();
                    // The column headers are translated text. Six columns are always added, in the
                    // same order as the row cells filled below.
                    logDataTable.Columns.Add(_translator["COMMON_DATE"]);
                    logDataTable.Columns.Add(_translator["COMMON_TYPE"]);
                    logDataTable.Columns.Add(_translator["BV_EVENT_TYPE"]);
                    logDataTable.Columns.Add(_translator["BV_PARAM1"]);
                    logDataTable.Columns.Add(_translator["BV_PARAM2"]);
                    logDataTable.Columns.Add(_translator["BV_PARAM3"]);
                    foreach (EventMsgConverter eventMsg in ((EventLogViewModel)_viewModel).Events)
                    {
                        DataRow row = logDataTable.NewRow();
                        // "g" is the general short date and short time pattern of the current
                        // culture.
                        row[0] = eventMsg.EventDateTime.ToString("g");
                        // Only Telrovex and Multisense messages fill the Type and Event Type
                        // cells. For any other message these two cells stay unset and print as
                        // empty text.
                        if (eventMsg.EventMsg is TelrovexEventMsg)
                        {
                            row[1] = converter.Convert(((TelrovexEventMsg)eventMsg.EventMsg).FilterType, null, null, null);
                            row[2] = converter.Convert(((TelrovexEventMsg)eventMsg.EventMsg).EventType, null, null, null);
                        }
                        else if (eventMsg.EventMsg is MultisenseEventMsg)
                        {
                            row[1] = converter.Convert(((MultisenseEventMsg)eventMsg.EventMsg).FilterType, null, null, null);
                            row[2] = converter.Convert(((MultisenseEventMsg)eventMsg.EventMsg).EventType, null, null, null);
                        }
                        // Aux1 to Aux3 fill the three parameter columns whatever the event's type.
                        row[3] = eventMsg.Aux1;
                        row[4] = eventMsg.Aux2;
                        row[5] = eventMsg.Aux3;
                        address = eventMsg.Address.ToString();
                        logDataTable.Rows.Add(row);
                    }

                    // flow document to print datatable
                    FlowDocument flowDoc = CreateFlowDocument(logDataTable, capabilities.PageImageableArea.ExtentWidth - 40, address);
                    flowDoc.Name = "EventLog";
                    IDocumentPaginatorSource idpSource = flowDoc;
                    // PrintDocument paginates the flow document through its DocumentPaginator and
                    // uses the translated event-log text as the job description.
                    printDialog.PrintDocument(idpSource.DocumentPaginator, _translator["COMMON_EVENTLOG"]);
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(this, new ErrorMessageEventArgs(ex.Message));
            }
        }
        #endregion

        #region CreateFlowDocument(DataTable dataTable, double pageWidth, string address)
        #region Private Methods
        /// <summary>
        /// Builds a bold centered title with the device address, then one table with a gray,
        /// bordered header row and a bordered data row for every DataRow. Every cell is centered in
        /// Arial 12.
        /// </summary>
        private FlowDocument CreateFlowDocument(DataTable dataTable, double pageWidth, string address)
        {
            FlowDocument flowDoc = new FlowDocument();
            // pageWidth is the printable width less 40, so a printable width of 793.7 gives a
            // column 753.7 wide. One column that wide keeps the table from being split into
            // side-by-side columns on the page.
            flowDoc.ColumnWidth = pageWidth;

            // Create title
            Paragraph titlePara = new Paragraph();
            titlePara.Inlines.Add("");
            titlePara.Inlines.Add(_translator["COMMON_EVENTLOG"] + _translator["COMMON_SEPARATOR_SYMBOL"] + " " + _translator["COMMON_DEVICE"] + " " + address);
            titlePara.FontWeight = FontWeights.Bold;
            titlePara.TextAlignment = TextAlignment.Center;
            flowDoc.Blocks.Add(titlePara);

            Table tableDoc = new Table();
            // The padding keeps the table 40 units from the left edge and 45 from the right edge
            // inside the column.
            tableDoc.Padding = new Thickness(40, 20, 45, 20);
            tableDoc.FontFamily = new FontFamily("Arial");
            tableDoc.FontSize = 12;
            tableDoc.CellSpacing = 0;

            // All rows, the header included, go into this single row group, which the loops below
            // reach as RowGroups[0].
            tableDoc.RowGroups.Add(new TableRowGroup());
            TableRow headRow = new TableRow();
            // pos counts the header cells added so that the next loop can pad the header to six.
            int pos = 0;
            foreach (DataColumn column in dataTable.Columns)
            {
                tableDoc.Columns.Add(new TableColumn());
                TableCell headCell = new TableCell(new Paragraph(new Run(column.ColumnName)));
                headCell.TextAlignment = TextAlignment.Center;
                headCell.BorderBrush = Brushes.Black;
                headCell.BorderThickness = new Thickness(1);
                headCell.Padding = new Thickness(5);
                headCell.Background = Brushes.LightGray;
                headRow.Cells.Add(headCell);
                pos += 1;
            }

            // Pads the header to six cells with plain, borderless empty cells. With the six
            // columns the print handler builds, pos is already 6 and nothing is added; a
            // four-column table would get two blank cells and two more TableColumns.
            for (; pos < 6; pos++)
            {
                tableDoc.Columns.Add(new TableColumn());
                TableCell headCell = new TableCell(new Paragraph(new Run()));
                headCell.TextAlignment = TextAlignment.Center;
                headRow.Cells.Add(headCell);
            }

            tableDoc.RowGroups[0].Rows.Add(headRow);
            foreach (DataRow row in dataTable.Rows)
            {
                TableRow newRow = new TableRow();
                // Each row gets one cell per value in ItemArray, so data rows have as many cells
                // as the DataTable has columns. Empty values print as empty text.
                foreach (var item in row.ItemArray)
                {
                    TableCell dataCell = new TableCell(new Paragraph(new Run(item.ToString())));
                    dataCell.TextAlignment = TextAlignment.Center;
                    dataCell.BorderBrush = Brushes.Black;
                    dataCell.BorderThickness = new Thickness(0.5);
                    dataCell.Padding = new Thickness(5);
                    newRow.Cells.Add(dataCell);
                }
                tableDoc.RowGroups[0].Rows.Add(newRow);
            }
            flowDoc.Blocks.Add(tableDoc);
            return flowDoc;
        }
        #endregion
        #endregion
        #endregion


        #region MenuItem_Contents_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// Opens the help topic for the event log.
        /// </summary>
        private void MenuItem_Contents_Click(object sender, RoutedEventArgs e)
        {
            HelpSystemManager.ShowHelpContent(HelpSystemManager.HelpContentTopic.EventLog);
        }
        #endregion
    }
}
