/*
 * The main ribbon window hosts the device grid and is the single entry point for files and child
 * windows. Paths chosen in open dialogs, passed on the command line or picked from the
 * recent-files gallery all go through OpenFile, which dispatches on extension to a chart,
 * event-log or settings window, to the view model for language text, or to OpenLayout, which
 * rebuilds the device repository from a serialized layout. Child windows are kept as single
 * instances in the shared ViewModelLocator: ExecuteWindowAction creates or reactivates them when
 * the view model asks, and the Closing handler closes them. The recent-files gallery is rebuilt by
 * UpdateRecentFiles after each successful open or save, on connection changes, and when another
 * window reports a file.
 */
using Microsoft.Win32;
using System.Windows.Controls.Ribbon;
using RemoteSW.HelpSystem;
using RemoteSW.Languages;
using RemoteSW.ViewModels;
using RemoteSW.Views;
using RemoteModel.Business;
using RemoteModel.Communications;
using RemoteModel.Core;
using RemoteModel.Model;
using ZensaVel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RemoteSW.Helpers;

namespace RemoteSW
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        #region Member

        /// <summary>
        /// Taken from the locator and used as DataContext; its events drive window opening and
        /// message boxes, and it is disposed when this window closes.
        /// </summary>
        private MainViewModel _viewModel;
        private ITranslator _translator;
        /// <summary>
        /// Shared holder of the single instance of each child window; a non-null field is read here
        /// as "already open", and fields are set when windows are created.
        /// </summary>
        private ViewModelLocator _locator;
        private ICore _core;
        private IDeviceRepository _repository;
        private IComManager _comManager;

        #endregion Member

        #region Constructor
        /// <summary>
        /// Handlers attached here are detached in BaseWindow_Closing, so any new subscription needs
        /// a matching removal there, especially the static BaseWindow.RecentFilesRequest, which
        /// otherwise keeps this window referenced.
        /// </summary>
        public MainWindow(ViewModelLocator locator, ICore core, IDeviceRepository repository, IComManager comManager, ITranslator translator)
        {
            this.InitializeComponent();
            
            // Attached in the constructor so WindowSizing runs once the window's native handle
            // exists, which is later than this point.
            this.SourceInitialized += this.win_SourceInitialized;           

            _translator = translator;
            _locator = locator;
            _core = core;
            _repository = repository;
            _comManager = comManager;

            // Viewmodel with requested event-handler
            _viewModel = _locator.MainViewModel;
            // DataContext is set before the events are wired, so bindings see the view model from
            // the start.
            DataContext = _viewModel;
            _viewModel.WindowActionRequested += ExecuteWindowAction;
            _viewModel.Error += ShowMessageError;
            _viewModel.Information += ShowMessageInformation;
            _viewModel.ConnectionChanged += ExecuteConnectionChanged;

            // Recently used files
            BaseWindow.RecentFilesRequest += ExecuteRecentFilesRequest;
            // Reads _core.ConnectionInfo and _core.CurrentState, so it must stay after _core is
            // assigned above.
            UpdateRecentFiles();
        }

        #endregion Constructor

        #region UI-EventHandler

        /// <summary>
        /// Also reached from RibbonWindow_PreviewKeyDown on F1, with null sender and args, which
        /// this handler never reads.
        /// </summary>
        private void MenuButton_HelpClick(object sender, RoutedEventArgs e)
        {
            HelpSystemManager.ShowHelp();
        }
        
        /// <summary>
        /// The language entry (*.ilt) is offered only when the core is not offline, the connection
        /// is Telrovex, and either no device is selected or the selected one is one of the five
        /// listed types. Example: online Telrovex with a StratosMicra25 selected gets the
        /// five-entry filter without *.ilt. The chosen path still goes through OpenFile, which
        /// decides by extension again.
        /// </summary>
        private void MenuButton_OpenClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (_core.CurrentState != MainState.Disconnected && _core.ConnectionInfo.DeviceConnection == DeviceConnection.Telrovex)
            {
                // The first two branches build the same six-entry filter; only the third drops
                // *.ilt.
                if (_viewModel.SelectedDevice != null &&
                    (_viewModel.SelectedDevice.DeviceType == DeviceType.HSSD2CMDModule ||
                    _viewModel.SelectedDevice.DeviceType == DeviceType.StratosHSSD ||
                    _viewModel.SelectedDevice.DeviceType == DeviceType.StratosHSSD2 ||
                    _viewModel.SelectedDevice.DeviceType == DeviceType.PCCMDModule ||
                    _viewModel.SelectedDevice.DeviceType == DeviceType.StratosQuadra))
                    ofd.Filter = _translator["SAVE_CHART"] + " (*.rcw)|*.rcw|" + _translator["COMMON_EVENTLOG"] + " (*.evt)|*.evt|" + _translator["SAVE_SETTINGS"] + " (*.dfs)|*.dfs|" + _translator["SAVE_LAYOUT"] + " (*.rl)|*.rl|" + _translator["SAVE_LAYOUT"]+ "(*.ral)|*.ral|" + _translator["SAVE_LANGUAGE"] + " (*.ilt)|*.ilt";
                else if (_viewModel.SelectedDevice == null)
                    ofd.Filter = _translator["SAVE_CHART"] + " (*.rcw)|*.rcw|" + _translator["COMMON_EVENTLOG"] + " (*.evt)|*.evt|" + _translator["SAVE_SETTINGS"] + " (*.dfs)|*.dfs|" + _translator["SAVE_LAYOUT"] + " (*.rl)|*.rl|" + _translator["SAVE_LAYOUT"]+ "(*.ral)|*.ral|" + _translator["SAVE_LANGUAGE"] + " (*.ilt)|*.ilt";
                else
                    ofd.Filter = _translator["SAVE_CHART"] + " (*.rcw)|*.rcw|" + _translator["COMMON_EVENTLOG"] + " (*.evt)|*.evt|" + _translator["SAVE_SETTINGS"] + " (*.dfs)|*.dfs|" + _translator["SAVE_LAYOUT"] + " (*.rl)|*.rl|" + _translator["SAVE_LAYOUT"]+ "(*.ral)|*.ral";
            }
            else
            {
                // Offline or a non-Telrovex connection never offers *.ilt here, although OpenFile
                // still accepts such a path from the command line.
                ofd.Filter = _translator["SAVE_CHART"] + " (*.rcw)|*.rcw|" + _translator["COMMON_EVENTLOG"] + " (*.evt)|*.evt|" + _translator["SAVE_SETTINGS"] + " (*.dfs)|*.dfs|" + _translator["SAVE_LAYOUT"] + " (*.rl)|*.rl|" + _translator["SAVE_LAYOUT"]+ "(*.ral)|*.ral";
            }
            
            if (ofd.ShowDialog() == true)
            {
                string filePath = ofd.FileName;
                OpenFile(filePath);
            }
        }

        /// <summary>
        /// Limited to .dfs, so OpenFile always takes its device-settings branch and the file is
        /// added to the recent list.
        /// </summary>
        private void MenuItem_OfflineFunctionEditClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = _translator["SAVE_SETTINGS"] + " (*.dfs)|*.dfs";
            if (ofd.ShowDialog() == true)
            {
                string filePath = ofd.FileName;
                OpenFile(filePath);
            }
        }

        /// <summary>
        /// Telrovex connections save .ral and every other connection saves .rl; the content comes
        /// from the same SerializableLayout in SaveLayout, and OpenFile and UpdateRecentFiles use
        /// the extension to match a layout to the current connection.
        /// </summary>
        private void MenuItem_SaveLayoutClick(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            if (_core.ConnectionInfo.DeviceConnection == DeviceConnection.Telrovex)
            {
                sfd.DefaultExt = ".ral";
                sfd.Filter = _translator["SAVE_LAYOUT"] + " (*.ral) | *.ral";
            }
            else
            {
                sfd.DefaultExt = ".rl";
                sfd.Filter = _translator["SAVE_LAYOUT"] + " (*.rl) | *.rl";
            }
            
            if (sfd.ShowDialog() == true)
            {
                string filePath = sfd.FileName;
                SaveLayout(filePath);
            }
        }

        /// <summary>
        /// Same connection-based extension as saving, so only layouts for the current connection
        /// are offered; OpenLayout itself never checks the extension.
        /// </summary>
        private void MenuItem_LoadLayoutClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (_core.ConnectionInfo.DeviceConnection == DeviceConnection.Telrovex)
            {   
                ofd.Filter = _translator["SAVE_LAYOUT"] + " (*.ral) | *.ral";
            }
            else
            {
                ofd.Filter = _translator["SAVE_LAYOUT"] + " (*.rl) | *.rl";
            }
            
            if (ofd.ShowDialog() == true)
            {
                string filePath = ofd.FileName;
                OpenLayout(filePath);
            }
        }

        /// <summary>
        /// Extracts the chosen zip into a fixed Remote\Temp folder under CommonApplicationData and
        /// opens a FirmwareUpgradeWindow on the extracted content.
        /// </summary>
        private void MenuItem_UpgradeFirmwareClick(object sender,RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = " (*.zip) | *.zip";
            if (ofd.ShowDialog() == true)
            {
                string filePath = ofd.FileName;
                // Every upgrade reuses this one folder, so it is deleted recursively before
                // extraction to keep files from an earlier package out of the new one.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Remote\\Temp";
               
                // Filesystem-And zip-Exceptions
                try
                {                    
                    // Clear directory
                    if (Directory.Exists(path))                   
                        Directory.Delete(path, true);
                    // Extract zip archive
                    ZipFile.ExtractToDirectory(ofd.FileName, path);
                }
                catch (Exception exception)
                {
                    // Any failure while deleting or extracting shows the error with the exception
                    // text and returns before the current upgrade window is touched.
                    MessageBoxWindow messageBox = new MessageBoxWindow(_translator, _translator["ERR_DECO_ZIP"] + "\n\nException message: " + exception.Message, MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Error);
                    messageBox.ShowModal();
                    return;
                }
                // Only one upgrade window exists at a time: an open one is closed before a new one
                // is built for the freshly extracted folder.
                if (_locator.FWUpgradeWin != null)
                    _locator.FWUpgradeWin.Close();
                // When the package contains _ASPIRATION\Update, the first subdirectory returned by
                // Directory.GetDirectories becomes the working folder.
                if ((Directory.Exists(path + "\\_ASPIRATION\\Update")))
                {
                    filePath = Directory.GetDirectories((path + "\\_ASPIRATION\\Update"))[0];
                }
                else
                {
                    // Without that structure the extraction root itself is handed to the upgrade
                    // window.
                    filePath = path;
                }
              
                // The window gets the extracted folder path, not the zip path, and is stored in
                // the locator so later upgrades can close it.
                _locator.FWUpgradeWin = new FirmwareUpgradeWindow(_locator, filePath, _translator);
                _locator.FWUpgradeWin.Show();
            }
        }

        private void menuItem_Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only args[1], the first argument after the program path, is opened; further arguments
        /// are ignored. Any exception is swallowed so a bad argument never stops the window from
        /// finishing its load.
        /// </summary>
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string[] args = Environment.GetCommandLineArgs();

                if (args.Length > 1)
                {
                    OpenFile(args[1]);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Closes every child window the locator still references, then disposes the view model and
        /// detaches the handlers attached in the constructor.
        /// </summary>
        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            if (_locator.DeviceSettingsWin != null)
                _locator.DeviceSettingsWin.Close();
            if (_locator.AboutWin != null)
                _locator.AboutWin.Close();
            if (_locator.BusViewerWin != null)
                _locator.BusViewerWin.Close();
            if (_locator.CommunicationSettingsWin != null)
                _locator.CommunicationSettingsWin.Close();
            if (_locator.ChartRecordWin != null)
                _locator.ChartRecordWin.Close();
            if (_locator.EventLogWin != null)
                _locator.EventLogWin.Close();
            if (_locator.HistogramWin != null)
                _locator.HistogramWin.Close();
            if (_locator.ScanWin != null)
                _locator.ScanWin.Close();
            if (_locator.SelectChartModeWin != null)
                _locator.SelectChartModeWin.Close();
            if (_locator.SelectEventLogModeWin != null)
                _locator.SelectEventLogModeWin.Close();
            if (_locator.LanguageWin != null)
                _locator.LanguageWin.Close();
            if (_locator.RelaysWin != null)
                _locator.RelaysWin.Close();
            
            // Disposal comes before the handlers are removed, so Error or Information events
            // raised while disposing still reach the message boxes.
            _viewModel.OnDispose();

            _viewModel.Error -= ShowMessageError;
            _viewModel.Information -= ShowMessageInformation;
            _viewModel.WindowActionRequested -= ExecuteWindowAction;
            _viewModel.ConnectionChanged -= ExecuteConnectionChanged;

            // Recently used files
            BaseWindow.RecentFilesRequest -= ExecuteRecentFilesRequest;
        }

        // Release selection when MouseDown was not on the allready selected cells but other row
        private void DataGrid_MouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            if (sender != null)
            {
                DataGrid dataGrid = sender as DataGrid;
                // Acts only when exactly one row is selected. If its container is not generated,
                // for example a virtualized row scrolled out of view, ContainerFromItem gives null
                // and the selection stays.
                if (dataGrid != null && dataGrid.SelectedItems != null && dataGrid.SelectedItems.Count == 1)
                {
                    DataGridRow dgr = dataGrid.ItemContainerGenerator.ContainerFromItem(dataGrid.SelectedItem) as DataGridRow;
                    if (dgr != null && !dgr.IsMouseOver)
                    {
                        dgr.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Recent items keep the full path in ToolTip and only the file name in Header (see
        /// UpdateRecentFiles), so the path is read back from ToolTip; changing how items are built
        /// means changing this too.
        /// </summary>
        private void lbx_recentFiles_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (e.Source is MenuItem)
            {
                MenuItem source = (MenuItem)e.Source;
                OpenFile(source.ToolTip.ToString());
            }
        }

        #endregion UI-EventHandler

        private void win_SourceInitialized(object sender, EventArgs e)
        {         
            WindowSizing.WindowInitialized(this);
        }

        #region RequestedActions

        /// <summary>
        /// Only Show actions are handled. For each type, a non-null locator field means the window
        /// is reactivated rather than recreated, so constructor arguments such as e.DeviceAddress
        /// from this request are not applied. Example: requesting DeviceSettings for address 5
        /// while one for address 3 is open just brings the address-3 window forward. Otherwise a
        /// new instance is stored in the locator and shown.
        /// </summary>
        public void ExecuteWindowAction(object sender, WindowActionEventArgs e)
        {
            Window win = null;
            bool isOpen = false;
            if (e.Action == WindowAction.Show)
            {
                switch (e.WindowType)
                {
                    case RemoteWindowType.CommunicationSettings:
                        if (_locator.CommunicationSettingsWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.CommunicationSettingsWin = new CommunicationSettingsWindow(_locator, _translator);
                        }
                        win = _locator.CommunicationSettingsWin;
                        break;
                    case RemoteWindowType.DeviceSettings:
                        if (_locator.DeviceSettingsWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            // Built from a device address here, while OpenFile builds the same
                            // window type from a .dfs path.
                            _locator.DeviceSettingsWin = new DeviceSettingsWindow(_locator, e.DeviceAddress, _translator);
                        }
                        win = _locator.DeviceSettingsWin;
                        break;
                    case RemoteWindowType.BusViewer:
                        if (_locator.BusViewerWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.BusViewerWin = new BusViewerWindow(_locator, _comManager, _translator);
                        }
                        win = _locator.BusViewerWin;
                        break;
                    case RemoteWindowType.ChartRecord:
                        if (_locator.ChartRecordWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.ChartRecordWin = new ChartRecordWindow(_locator, e.DeviceAddress, _translator);
                        }
                        win = _locator.ChartRecordWin;
                        break;
                    case RemoteWindowType.SelectedChartMode:
                        if (_locator.SelectChartModeWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.SelectChartModeWin = new SelectChartModeWindow(_locator, e.DeviceAddress, _translator);
                        }
                        win = _locator.SelectChartModeWin;
                        break;
                    case RemoteWindowType.EventLog:
                        if (_locator.EventLogWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.EventLogWin = new EventLogWindow(_locator, e.DeviceAddress, _translator);
                        }
                        win = _locator.EventLogWin;
                        break;
                    case RemoteWindowType.SelectedEventLogMode:
                        if (_locator.SelectEventLogModeWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.SelectEventLogModeWin = new SelectEventLogModeWindow(_locator, e.DeviceAddress, _translator);
                        }
                        win = _locator.SelectEventLogModeWin;
                        break;
                    case RemoteWindowType.Histogram:
                        if (_locator.HistogramWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.HistogramWin = new HistogramWindow(_locator, e.DeviceAddress, _translator);
                        }
                        win = _locator.HistogramWin;
                        break;
                    case RemoteWindowType.Scan:
                        if (_locator.ScanWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.ScanWin = new ScanWindow(_locator, _translator);
                        }
                        win = _locator.ScanWin;
                        break;
                    case RemoteWindowType.Language:
                        if (_locator.LanguageWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.LanguageWin = new LanguageWindow(_locator, _translator);
                        }
                        win = _locator.LanguageWin;
                        break;
                    case RemoteWindowType.Relays:
                        if (_locator.RelaysWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.RelaysWin = new RelaysWindow(_locator, e.DeviceAddress, _translator);
                        }
                        win = _locator.RelaysWin;
                        // Relays is the only case that asks the view model to refresh, both for a
                        // new and a reactivated window, and before the window is shown or
                        // activated.
                        _viewModel.UpdateView();
                        break;
                    case RemoteWindowType.About:
                        if (_locator.AboutWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.AboutWin = new AboutWindow(_locator, _translator);
                        }
                        win = _locator.AboutWin;
                        break;
                    case RemoteWindowType.StressTestLog:
                        if (_locator.StressTestLogWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.StressTestLogWin = new StressTestLogWindow(_locator, e.DeviceAddress, _translator);
                        }
                        win = _locator.StressTestLogWin;
                        break;
                    case RemoteWindowType.StressTestChart:
                        if (_locator.StressTestChartWin != null)
                        {
                            isOpen = true;
                        }
                        else
                        {
                            _locator.StressTestChartWin = new StressTestChartWindow(_locator, e.DeviceAddress, _translator);

                        }
                        win = _locator.StressTestChartWin;
                        break;
                }
                // A window type not listed above leaves win null, so the request does nothing.
                // Owner is set on every request, including reactivations.
                if (win != null)
                {
                    win.Owner = this;
                    if (isOpen)
                    {
                        win.Activate();
                    }
                    else
                    {
                        // ShowDialog blocks this handler until the dialog closes, while Show
                        // returns at once; the locator field is set in both cases before showing.
                        if (e.DialogMode)
                            win.ShowDialog();
                        else
                            win.Show();
                    }
                }
            }
        }

        /// <summary>
        /// After the modal box closes, the cursor override is cleared, which ends a Wait cursor
        /// such as the one OpenFile sets before loading language text.
        /// </summary>
        public virtual void ShowMessageError(object sender, ErrorMessageEventArgs e)
        {
            MessageBoxWindow messageBox = new MessageBoxWindow(_translator, e.Message, MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Error);
            messageBox.ShowModal();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Resets the cursor the same way as ShowMessageError once the box is dismissed.
        /// </summary>
        public virtual void ShowMessageInformation(object sender, MessageEventArgs e)
        {
            MessageBoxWindow messageBox = new MessageBoxWindow(_translator, e.Message, MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Information);
            messageBox.ShowModal();
            Mouse.OverrideCursor = null;
        }
        #endregion RequestedActions

        #region RecentFiles

        /// <summary>
        /// Updates recently used files requested by event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ExecuteConnectionChanged(object sender, ConnectionEventArgs e)
        {
            // Which layout extension is listed (.ral or .rl) depends on the connection, and
            // whether layout entries are enabled depends on the core state, so the gallery is
            // rebuilt.
            UpdateRecentFiles();
        }

        /// <summary>
        /// Updates recently used files requested by event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ExecuteRecentFilesRequest(object sender, RecentFilesEventArgs e)
        {
            // The reported path is stored before the rebuild so the new entry shows up
            // immediately.
            RecentFilesManager.AddFileToRecentFiles(e.FilePath);
            UpdateRecentFiles();
        }

        /// <summary>
        /// Opens file requested by recently used file
        /// </summary>
        /// <param name="filePath"></param>
        private void OpenFile(string filePath)
        {
            // Extension matching is case-sensitive and accepts only all-lower or all-upper case,
            // so "log.Rcw" falls through to the error message. Branch order matters: the online
            // matching-layout branch must come before the general layout branch. Any exception
            // escaping the branches, including XmlException from a damaged file, is swallowed here
            // without a message.
            try
            {
                if (filePath.EndsWith(".rcw") || filePath.EndsWith(".RCW"))
                {
                    // Closing the previous chart window first keeps a single chart window, with
                    // the locator pointing at the new one.
                    if (_locator.ChartRecordWin != null)
                        _locator.ChartRecordWin.Close();
                    _locator.ChartRecordWin = new ChartRecordWindow(_locator, filePath, _translator);
                    _locator.ChartRecordWin.Show();
                    RecentFilesManager.AddFileToRecentFiles(filePath);
                    UpdateRecentFiles();
                }
                else if (filePath.EndsWith(".evt") || filePath.EndsWith(".EVT"))
                {
                    if (_locator.EventLogWin != null)
                        _locator.EventLogWin.Close();
                    _locator.EventLogWin = new EventLogWindow(_locator, filePath, _translator);
                    _locator.EventLogWin.Show();
                    RecentFilesManager.AddFileToRecentFiles(filePath);
                    UpdateRecentFiles();
                }
                else if (filePath.EndsWith(".ilt") || filePath.EndsWith(".ILT"))
                {
                    // The Wait cursor stays set until something resets the override, such as
                    // ShowMessageError or ShowMessageInformation; language files are not added to
                    // the recent list.
                    Mouse.OverrideCursor = Cursors.Wait;
                    _viewModel.SetLanguageText(filePath);
                }
                else if (filePath.EndsWith(".dfs") || filePath.EndsWith(".DFS"))
                {
                    if (_locator.DeviceSettingsWin != null)
                        _locator.DeviceSettingsWin.Close();
                    // Same single-instance replacement as charts and event logs, but built from
                    // the file path instead of a device address.
                    _locator.DeviceSettingsWin = new DeviceSettingsWindow(_locator, filePath, _translator);
                    _locator.DeviceSettingsWin.Show();
                    RecentFilesManager.AddFileToRecentFiles(filePath);
                    UpdateRecentFiles();
                }
                else if ((_core.CurrentState != MainState.Disconnected && (filePath.EndsWith(".ral") || filePath.EndsWith(".RAL")) && _core.ConnectionInfo.DeviceConnection == DeviceConnection.Telrovex) ||
                    (_core.CurrentState != MainState.Disconnected && (filePath.EndsWith(".rl") || filePath.EndsWith(".RL")) && _core.ConnectionInfo.DeviceConnection == DeviceConnection.Modilaser))
                {
                    // Reached only when online and the extension matches the connection: .ral with
                    // Telrovex, .rl with Modilaser.
                    OpenLayout(filePath);
                }
                else if (filePath.EndsWith(".ral") || filePath.EndsWith(".RAL") || filePath.EndsWith(".rl") || filePath.EndsWith(".RL"))
                {
                    // Any other layout, whether offline or not matching the connection, first
                    // opens the communication settings dialog modally; the layout is loaded after
                    // it closes, whatever was chosen in it.
                    CommunicationSettingsWindow comSettingsWin = new CommunicationSettingsWindow(_locator, _translator);
                    comSettingsWin.ShowDialog();
                    OpenLayout(filePath);
                }
                else
                {
                    // Reached for every extension not listed above.
                    MessageBoxWindow messageBox = new MessageBoxWindow(_translator, _translator["ERR_IO_XMLREADPERMISSIONS"], MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Error);
                    messageBox.ShowModal();
                }
            }
            // There grave errors in opened file
            catch (System.Xml.XmlException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Collects the DevInfo of each repository device, in repository order, into a
        /// SerializableLayout and writes it to the chosen path; OpenLayout later rebuilds devices
        /// from these entries. An empty repository yields a layout with no devices.
        /// </summary>
        private void SaveLayout(string filePath)
        {
            Collection<DeviceInfo> devInfoColle = new Collection<DeviceInfo>();
            foreach (Device currInfo in _repository.DeviceCollection)
            {
                devInfoColle.Add(currInfo.Settings.DevInfo);
            }
            SerializableLayout layout = new SerializableLayout(devInfoColle);
            try
            {
                new LayoutSerializer().Serialize(filePath, layout);
                RecentFilesManager.AddFileToRecentFiles(filePath);
                UpdateRecentFiles();
            }
            catch(Exception)
            {
                // Serialize comes before the recent-list update in the try, so a failed write
                // shows this message and leaves the recent list unchanged.
                MessageBoxWindow messageBox = new MessageBoxWindow(_translator, _translator["ERR_IO_XMLREADPERMISSIONS"],  MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Error);
                messageBox.ShowModal();
            }
        }

        /// <summary>
        /// The repository is cleared before the file is read, so a missing or unreadable file
        /// leaves it empty, and a failure part way through leaves only the devices added so far;
        /// either case shows ERR_SAVE_OPENFILE. Each stored entry picks a Device subclass from its
        /// DeviceType, and any type not listed becomes a TelrovexDetector.
        /// </summary>
        private void OpenLayout(string filePath)
        {
            try
            {
                // Clear devices currently in model
                _repository.ClearCollection();
                // Dynamic type detet. depending on devicetype requested from stored layout
                SerializableLayout layout = new LayoutSerializer().Deserialize(filePath);
                foreach (DeviceInfo currInfo in layout.DevInfoCollection)
                {
                    Device device;
                    switch (currInfo.DeviceType)
                    {
                        case ZensaVel.DeviceType.ModuLaserAdvancedDetector:
                        case ZensaVel.DeviceType.ModuLaserStandardDetector:
                            device = new MultisenseDetector(currInfo.DeviceAddress);
                            break;
                        case ZensaVel.DeviceType.ModuLaserCMD:
                        case ZensaVel.DeviceType.ModuLaserSTD:
                        case ZensaVel.DeviceType.ModuLaserMIN:
                            device = new MultisenseDisplay(currInfo.DeviceAddress);
                            break;
                        case ZensaVel.DeviceType.StratosHSSD2:
                            device = new Hssd2Detector(currInfo.DeviceAddress);
                            break;
                        case ZensaVel.DeviceType.StratosHSSD:
                        case ZensaVel.DeviceType.StratosQuadra:
                        case ZensaVel.DeviceType.StratosMicra25:
                        case ZensaVel.DeviceType.StratosMicra100:
                        case ZensaVel.DeviceType.Stamp25:
                        case ZensaVel.DeviceType.Stamp100:
                        case ZensaVel.DeviceType.StratosEx:
                        case ZensaVel.DeviceType.StratosNano:
                        case ZensaVel.DeviceType.StratosMicra10:
                            device = new TelrovexDetector(currInfo.DeviceAddress);
                            break;
                        case ZensaVel.DeviceType.PCCMDModule:
                        case ZensaVel.DeviceType.HSSD2CMDModule:
                            device = new TelrovexCommandModule(currInfo.DeviceAddress);
                            break;
                        default:
                            device = new TelrovexDetector(currInfo.DeviceAddress);
                            break;
                    }

                    // Only address, text, type, firmware version and parent are copied from the
                    // stored entry onto the new device's own DevInfo; every other DevInfo field
                    // keeps the value the new device was constructed with.
                    device.Address = currInfo.DeviceAddress;
                    device.Settings.DevInfo.DeviceAddress = currInfo.DeviceAddress;
                    device.Settings.DevInfo.DeviceText = currInfo.DeviceText;
                    device.Settings.DevInfo.DeviceType = currInfo.DeviceType;
                    device.Settings.DevInfo.FwVersion = currInfo.FwVersion;
                    device.Settings.DevInfo.Parent = currInfo.Parent;
                    _repository.AddDevice(device);
                }
                // The file is recorded as recent only after every device has been added, so a
                // failing layout never enters the list.
                RecentFilesManager.AddFileToRecentFiles(filePath);
                UpdateRecentFiles();
            }
            catch (Exception)
            {
                MessageBoxWindow messageBox = new MessageBoxWindow(_translator, _translator["ERR_SAVE_OPENFILE"], MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Error);
                messageBox.ShowModal();
            }
        }

        /// <summary>
        /// Updates list of recently used files
        /// </summary>
        public void UpdateRecentFiles()
        {
            // Click handlers are removed before the items are cleared so discarded items keep no
            // reference to this window. Each stored path is then probed by opening a StreamReader:
            // missing files or folders are collected for removal, while other errors just skip the
            // entry and leave it stored.
            foreach (RibbonApplicationMenuItem menuItem in lbx_recentItems.Items)
            {
                menuItem.Click -= lbx_recentFiles_SelectionChanged;
            }
            lbx_recentItems.Items.Clear();
            
            List<string> recentFiles = RecentFilesManager.GetRecentFiles();
            List<string> _filesToDelete = new List<string>();
            foreach (string file in recentFiles)
            {
                try
                {
                    StreamReader reader = new StreamReader(file);
                    reader.Dispose();
                    if (!string.IsNullOrEmpty(file))
                    {
                        // Always listed: .rcw, .evt and .dfs; .ral only on a Telrovex connection
                        // and .rl only on Modilaser, lower-case extensions only. Example: with a
                        // Modilaser connection, "a.ral" stays stored but is not shown. .ilt
                        // entries are never shown.
                        if ((file.EndsWith(".ral") && _core.ConnectionInfo.DeviceConnection == DeviceConnection.Telrovex) ||
                            (file.EndsWith(".rl") && _core.ConnectionInfo.DeviceConnection == DeviceConnection.Modilaser) ||
                            file.EndsWith(".rcw") || file.EndsWith(".evt") || file.EndsWith(".dfs"))
                        {
                            RibbonApplicationMenuItem menuItem = new RibbonApplicationMenuItem();
                            menuItem.ToolTip = file;
                            menuItem.Header = Path.GetFileNameWithoutExtension(file);
                            menuItem.Click += lbx_recentFiles_SelectionChanged;
                            lbx_recentItems.Items.Add(menuItem);
                            menuItem.IsEnabled = true;
                            // Layout entries are shown while offline but disabled, and enabled as
                            // soon as the core leaves the Offline state.
                            if (file.EndsWith(".ral") || file.EndsWith(".rl"))
                            {
                                if (_core.CurrentState == MainState.Disconnected)
                                {
                                    menuItem.IsEnabled = false;
                                }
                                else
                                {
                                    menuItem.IsEnabled = true;
                                }
                            }
                        }
                    }

                }
                catch (FileNotFoundException)
                {
                    _filesToDelete.Add(file);
                }
                catch (DirectoryNotFoundException)
                {
                    _filesToDelete.Add(file);
                }
                catch (Exception)
                {
                }
            }
            try
            {
                // Stale paths are removed only after the loop has finished with recentFiles; if a
                // removal throws, the path stays stored and is probed again on the next rebuild.
                foreach (string currFile in _filesToDelete)
                {
                    RecentFilesManager.ClearFileToRecentFiles(currFile);
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion RecentFiles

        #region Events

        /// <summary>
        /// Only marks the click as handled so the routed event goes no further; no window is opened
        /// from here.
        /// </summary>
        private void menuItem_About_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }
        
        #endregion Events

        /// <summary>
        /// PreviewKeyDown sees F1 before the focused control does, so help opens from anywhere in
        /// the window; the key is not marked handled, so controls still receive it afterwards.
        /// </summary>
        private void RibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                
                MenuButton_HelpClick(null, null);
            }
        }

    }
}
