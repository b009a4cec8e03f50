/*
 * Drives the chart record window. OK in the selection form stores the chosen mode through DoOK and
 * StoreSelectedMode, and when the window loads, RequestSelectedChartMode starts the matching read,
 * erase or live request on the core. Results come back through the core's PropertyChanged and
 * OperationFinished events, which refresh the bound properties and estimate the remaining time.
 * For Multisense detectors saving on the fly, the same events write each arriving segment into
 * numbered CSV part files. A polling timer keeps Live mode going, and opening a saved recording
 * switches the model to offline. Initialize and InitializeOffline re-subscribe the core events
 * (InitializeMode drops them), each variant clears the current device, and
 * RestoreChartDownloadProperties ends a download by closing any open CSV
 * writer and deleting the temporary first-part file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Win32;
using RemoteModel.Business;
using RemoteModel.Core;
using RemoteModel.Exceptions;
using RemoteModel.Helpers;
using RemoteModel.Model;
using RemoteSW.Helpers;
using RemoteSW.Languages;
using ZensaVel;

namespace RemoteSW.ViewModels
{
    /// <summary>
    /// View model to managed the chart record view 
    /// </summary>
    public class ChartRecordViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Core that runs every chart request; its PropertyChanged and OperationFinished events
        /// drive every refresh of this view model, and it is assigned last in the constructor.
        /// </summary>
        private ICore _core;
        /// <summary>
        /// Repository used by the CurrentDeviceAddress setter to look up the device, so it must be
        /// set before that setter runs.
        /// </summary>
        private IDeviceRepository _repository;

        /// <summary>
        /// Device whose chart is shown. Every sample property casts it to Detector, so it must hold
        /// a detector whenever the view reads them; OpenChartRecordFile replaces it with the
        /// detector loaded from disk.
        /// </summary>
        private Device _currentDevice;
         private byte _currentDeviceAddress;
         /// <summary>
         /// Mode used by RequestSelectedChartMode. StoreSelectedMode sets it when OK is pressed,
         /// and ResetAllModeValues puts it back to Graphical.
         /// </summary>
         private ChartRecordMode _mode;
         /// <summary>
         /// True while a recording opened from disk is shown; it blocks reload and clear and stops
         /// HandlerLoadedEvent from requesting data.
         /// </summary>
         private bool _isOffline;
        /// <summary>
        /// Temporary .rcw copy of the first CSV part. It is saved when that part is closed during a
        /// split download, opened once the download ends, and deleted by
        /// RestoreChartDownloadProperties.
        /// </summary>
        private string FirstFileDataDownloaded = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Remote\\FirstPartChartData.rcw";

        /// <summary>
        /// In Live mode this stays true until the first live answer arrives; that answer triggers a
        /// full UpdateView, and later answers only refresh chart values.
        /// </summary>
        private bool _isFirstSample = true;

        /// <summary>
        /// Live polling period as used by the timer interval; RequestSelectedChartMode also
        /// multiplies it by 0.001 and shows the result, 3.5, as the chart rate.
        /// </summary>
        private const int ChartLivePeriod = 3500;
        /// <summary>
        /// Internal timer used by the Live mode
        /// </summary>
        private ITimer _chartLivePollingTimer;
        /// <summary>
        /// A list to manage the time between file segments sent by the gateway, in order to compute costs and remaining time.
        /// </summary>
        private List<long> _lastSegmentTime;
        /// <summary>
        /// Counter that records the elapsed time since the las segment 
        /// </summary>
        private Stopwatch _watchCounter;
        /// <summary>
        /// Percentage of progres increment since last segment
        /// </summary>
        private double _percentageIncrement;
        /// <summary>
        /// The last reception percentage, computed in order to calculate percentage increment in next segment
        /// </summary>
        private double _lastPercentage;
        /// <summary>
        /// Estimated remaining time
        /// </summary>
        private TimeSpan _remainingTime;
        /// <summary>
        /// Controls which is the last sample stored from the arrived chart.
        /// </summary>
        private int _lastStoredSample;
        /// <summary>
        /// Flag to control if the file is segmented or not
        /// </summary>
        private bool _isFileSegmented = false;
        /// <summary>
        /// Controls the number of total files to store. Only used on dynamic recordings
        /// </summary>
        private double _totalNumberOfFiles;
        /// <summary>
        /// Current segment number
        /// </summary>
        private int _currentSegmentCounter;
        /// <summary>
        /// Maximum segments to store in file
        /// </summary>
        private int _maxSegmentsPerFile;
        /// <summary>
        /// Current file
        /// </summary>
        private int _currentFile;
        /// <summary>
        /// Flag to know if we have to store first file divided or we stored it previously (single file Chart Record).
        /// </summary>
        private bool _isFirstFileStored = false;
        /// <summary>
        /// ModuLaser FileManager
        /// </summary>
        private ChartRecordFilesManager _filesManager;
        /// <summary>
        /// Flag to control if we need to save the incoming samples in file.
        /// </summary>
        private bool _isDynamicStorage;
        /// <summary>
        /// Set by the first FileProgress update that reports samples, so the file split is computed
        /// and the first CSV part is created only once per download; RestoreChartDownloadProperties
        /// clears it.
        /// </summary>
        private bool _isFilePartsCalculated;

        /// <summary>
        /// Two event graphs + flow sensors + temperature sensor
        /// </summary>
        private bool _showDetectorLevel;
        /// <summary>
        /// The remaining show flags are written directly by UpdateLines, which then raises all
        /// their notifications in one batch.
        /// </summary>
        private bool _showAlarmLevel;

        private bool _showFlow1;
        private bool _showFlow2;
        private bool _showFlow3;
        private bool _showFlow4;

        private bool _showFire2;
        private bool _showPreAlarm;
        private bool _showAuxAlarm;
        private bool _showFlowLevel;
        private bool _showTemperatureLevel;

        /// <summary>
        /// Mode selection flags bound to the selection form; the first four also re-evaluate the OK
        /// command when they change.
        /// </summary>
        private bool _isAllModeChecked;
        private bool _isGraphicalModeChecked;
        private bool _isLiveModeChecked;
        private bool _isEraseChartChecked;

        private bool _isDateModeChecked;
        private bool _isAllModeBetweenDatesChecked;
        private bool _isGraphicalModeBetweenDatesChecked;

        /// <summary>
        /// Date range for the date modes; RequestSelectedChartMode moves EndDate to the last second
        /// of its day before sending it.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;
        #endregion

        /// <summary>
        /// Gets and sets the Device.Address controlled by this class
        /// </summary>
        public byte CurrentDeviceAddress
        {
            get { return _currentDeviceAddress; }
            set
            {
                // SetProperty notifies the view before the device is looked up, and the lookup
                // needs _repository, which is why the constructor assigns the repository first.
                SetProperty(ref _currentDeviceAddress, value);
                _currentDevice = _repository.GetDevice(value);
            }
        }

        public string ChartTitle
        {
            get
            {
                // Builds the title from translated text, the address padded to three digits
                // (address 7 gives 007) and the device text. It is empty while no device is set,
                // for instance right after an Initialize call.
                return _currentDevice != null
                           ? _translator["COMMON_DETECTOR"] + " " + _currentDevice.Address.ToString("000") +
                             _translator["COMMON_SEPARATOR_SYMBOL"] + " " + _currentDevice.Settings.DevInfo.DeviceText
                           : "";
            }
        }

        #region States related Properties

        public bool IsLoading
        {
            get
            {
                // Loading means a chart read is running and no smoke level sample has arrived yet,
                // so the view can show a wait state until the first data lands; the device is cast
                // to Detector.
                return _core.CurrentState == MainState.ReadingChartRecord &&
                       (((Detector)_currentDevice).Chart.DetectorLevel == null ||
                        !(((Detector)_currentDevice).Chart.DetectorLevel.Count > 0));
            }
        }

        public int CurrentProgress
        {
            // Reception progress truncated to a whole percent, so 42.7 is shown as 42;
            // CurrentProgressValue keeps the fraction for the progress bar.
            get { return (int)_core.ReceptionProgress; }
        }

        public double CurrentProgressValue
        {
            get { return _core.ReceptionProgress; }
        }

        public bool ShowProgress
        {
            // The progress bar is shown only for Multisense detectors, and only while a chart is
            // being read.
            get { return _currentDevice is MultisenseDetector && _core.CurrentState == MainState.ReadingChartRecord; }
        }

        public bool ShowChart
        {
            get { return AreSamples; }
        }

        public bool ShowPercentageGroup
        {
            get { return AreSamples; }
        }

        public bool ShowFlow
        {
            // Flow and temperature panels exist only for Multisense charts, matching LineGraphs2
            // and LineGraphs3, which return null for other devices.
            get { return _currentDevice is MultisenseDetector && AreSamples; }
        }

        public bool ShowTemperature
        {
            get { return _currentDevice is MultisenseDetector && AreSamples; }
        }

        public bool ShowChartInformation
        {
            get { return AreSamples; }
        }

        public bool ShowPointsInformation
        {
            get { return AreSamples; }
        }

        public bool ShowNoSamplesAvailable
        {
            // Shown only when the chart holds no samples and the core is idle, so it stays hidden
            // while a read is still running.
            get { return !AreSamples && CoreStateFree; }
        }

        public bool AreSamples
        {
            // All the Show panel properties rest on this flag from the device's chart record; the
            // cast requires the current device to be a Detector.
            get { return ((Detector)_currentDevice).Chart.AreSamples; }
        }

        public bool CoreStateFree
        {
            // Idle is the only state counted as free; reload and clear are allowed only in it.
            get { return (_core.CurrentState == MainState.Idle); }
        }

        /// <summary>
        /// Path of the CSV file the user chose. Part files use its name without the last four
        /// characters plus a two-digit part number, so rec.csv becomes rec_01.csv, rec_02.csv and
        /// so on. RestoreChartDownloadProperties clears it.
        /// </summary>
        public string DynamicDownloadFilePath { get; set; }

        public TimeSpan RemainingTime
        {
            get { return _remainingTime; }
        }

        #endregion

        #region Interactions with RemoteModel.Model.ChartRecord

        public ObservableCollection<ChartLine> LineGraphs1
        {
            // First chart panel, bound directly to the percentage lines of the chart record.
            get { return ((Detector)_currentDevice).Chart.ChartRecordPercentageList; }
        }

        public ObservableCollection<ChartLine> LineGraphs2
        {
            get
            {
                // Flow lines exist only on Multisense charts; other detectors get null, and
                // ShowFlow hides the flow panel for them.
                if (_currentDevice is MultisenseDetector)
                {
                    // In imperial units every read builds a new collection. Each Y value is
                    // converted with ConvertLpm2Cfm and the X time stamps are kept, so the model's
                    // lines keep their metric values; each rebuilt line is created with
                    // ChartLineType.Flow1.
                    if (UnitsConverter.IsImperialUnits)
                    {
                        ObservableCollection<ChartLine> imperialList = new ObservableCollection<ChartLine>();

                        foreach (ChartLine line in ((MultisenseChartRecord)((Detector)_currentDevice).Chart).ChartRecordFlowList)
                        {
                            List<double> doublesList = new List<double>();
                            List<DateTime> datesList = new List<DateTime>();

                            foreach (ChartSample point in line)
                            {
                                doublesList.Add(UnitsConverter.ConvertLpm2Cfm(point.Y));
                                datesList.Add(point.X);
                            }
                            ChartLine newLine = new ChartLine(ChartLineType.Flow1, doublesList, datesList);
                            imperialList.Add(newLine);
                        }

                        return imperialList;
                    }
                    else
                        return ((MultisenseChartRecord)((Detector)_currentDevice).Chart).ChartRecordFlowList;
                }
                else
                    return null;
            }
        }

        public ObservableCollection<ChartLine> LineGraphs3
        {
            get
            {
                // Same pattern as LineGraphs2 for the temperature lines: in imperial units each Y
                // value is converted with ConvertCelsius2Fahrenheit into a new collection, and
                // non-Multisense devices get null.
                if (_currentDevice is MultisenseDetector)
                {
                    if (UnitsConverter.IsImperialUnits)
                    {
                        ObservableCollection<ChartLine> imperialList = new ObservableCollection<ChartLine>();

                        foreach (ChartLine line in ((MultisenseChartRecord)((Detector)_currentDevice).Chart).ChartRecordTemperatureList)
                        {
                            List<double> doublesList = new List<double>();
                            List<DateTime> datesList = new List<DateTime>();

                            foreach (ChartSample point in line)
                            {
                                doublesList.Add(UnitsConverter.ConvertCelsius2Fahrenheit(point.Y));
                                datesList.Add(point.X);
                            }
                            ChartLine newLine = new ChartLine(ChartLineType.Temperature, doublesList, datesList);
                            imperialList.Add(newLine);
                        }

                        return imperialList;
                    }
                    else
                        return ((MultisenseChartRecord)((Detector)_currentDevice).Chart).ChartRecordTemperatureList;
                }
                else
                    return null;
            }
        }

        public int DetectorAddress
        {
            get { return _currentDevice.Address; }
        }

        public DateTime TraceStart
        {
            // Time of the oldest sample in the chart record; TraceEnd gives the newest, and
            // UpdateChartValues refreshes both.
            get { return ((Detector)_currentDevice).Chart.OldestSample; }
        }

        public DateTime TraceEnd
        {
             get { return ((Detector)_currentDevice).Chart.NewestSample; }
        }

        public bool IsChartRate
        {
            // The chart rate is shown only for Telrovex detectors.
            get { return _currentDevice is TelrovexDetector; }
        }

        public double Rate
        {
            // Rate stored in the chart record; in Live mode RequestSelectedChartMode sets it to
            // ChartLivePeriod times 0.001.
            get { return ((Detector)_currentDevice).Chart.ChartRate; }
        }

        #endregion

        public bool ShowDetectorLevel
        {
            // Line visibility flags bound to the chart. UpdateLines decides their values from the
            // device type and trace type, so any value set through these setters is overwritten on
            // the next view update.
            get { return _showDetectorLevel; }
            set { SetProperty(ref _showDetectorLevel, value); }
        }

        public bool ShowAlarmLevel
        {
            get { return _showAlarmLevel; }
            set { SetProperty(ref _showAlarmLevel, value); }
        }

        public bool ShowFlow1
        {
            get { return _showFlow1; }
            set { SetProperty(ref _showFlow1, value); }
        }

        public bool ShowFlow2
        {
            get { return _showFlow2; }
            set { SetProperty(ref _showFlow2, value); }
        }

        public bool ShowFlow3
        {
            get { return _showFlow3; }
            set { SetProperty(ref _showFlow3, value); }
        }

        public bool ShowFlow4
        {
            get { return _showFlow4; }
            set { SetProperty(ref _showFlow4, value); }
        }

        public bool ShowFire2
        {
            get { return _showFire2; }
            set { SetProperty(ref _showFire2, value); }
        }

        public bool ShowPreAlarm
        {
            get { return _showPreAlarm; }
            set { SetProperty(ref _showPreAlarm, value); }
        }

        public bool ShowAuxAlarm
        {
            get { return _showAuxAlarm; }
            set { SetProperty(ref _showAuxAlarm, value); }
        }

        public bool ShowFlowLevel
        {
            get { return _showFlowLevel; }
            set { SetProperty(ref _showFlowLevel, value); }
        }

        public bool ShowTemperatureLevel
        {
            get { return _showTemperatureLevel; }
            set { SetProperty(ref _showTemperatureLevel, value); }
        }

        #region HSSD2

        public string HSSD2Flow1
        {
            get
            {
                // Only HSSD2 detectors with flow settings get a label. When
                // FlowRate[0].EnableSensor is true, the EV_DISABLED_WRN_OFF text is shown in
                // brackets, otherwise EV_DISABLED_WRN_ON. HSSD2Flow2 to HSSD2Flow4 repeat this for
                // indexes 1 to 3, so FlowRate must hold at least four entries.
                if (_currentDevice is Hssd2Detector && ((DetectorSettings)_currentDevice.Settings).DevFlow != null)
                {
                    if (((DeviceFlowTelrovex)((DetectorSettings)_currentDevice.Settings).DevFlow).FlowRate[0].EnableSensor)
                        return "(" + _translator["EV_DISABLED_WRN_OFF"] + ")";
                    else
                        return "(" + _translator["EV_DISABLED_WRN_ON"] + ")";
                }
                else
                    return "";
            }
        }

        public string HSSD2Flow2
        {
            get
            {
                if (_currentDevice is Hssd2Detector && ((DetectorSettings)_currentDevice.Settings).DevFlow != null)
                {
                    if (((DeviceFlowTelrovex)((DetectorSettings)_currentDevice.Settings).DevFlow).FlowRate[1].EnableSensor)
                        return "(" + _translator["EV_DISABLED_WRN_OFF"] + ")";
                    else
                        return "(" + _translator["EV_DISABLED_WRN_ON"] + ")";
                }
                else
                    return "";
            }
        }

        public string HSSD2Flow3
        {
            get
            {
                if (_currentDevice is Hssd2Detector && ((DetectorSettings)_currentDevice.Settings).DevFlow != null)
                {
                    if (((DeviceFlowTelrovex)((DetectorSettings)_currentDevice.Settings).DevFlow).FlowRate[2].EnableSensor)
                        return "(" + _translator["EV_DISABLED_WRN_OFF"] + ")";
                    else
                        return "(" + _translator["EV_DISABLED_WRN_ON"] + ")";
                }
                else
                    return "";
            }
        }

        public string HSSD2Flow4
        {
            get
            {
                if (_currentDevice is Hssd2Detector && ((DetectorSettings)_currentDevice.Settings).DevFlow != null)
                {
                    if (((DeviceFlowTelrovex)((DetectorSettings)_currentDevice.Settings).DevFlow).FlowRate[3].EnableSensor)
                        return "(" + _translator["EV_DISABLED_WRN_OFF"] + ")";
                    else
                        return "(" + _translator["EV_DISABLED_WRN_ON"] + ")";
                }
                else
                    return "";
            }
        }

        #endregion

        #region Mode selection Fields

        public bool AreFileCommandEnabled
        {
            // File open and save are allowed while the core is idle or disconnected, so a
            // recording can be opened with no detector connected.
            get { return CoreStateFree || _core.CurrentState == MainState.Disconnected; }
        }


        public bool IsAllModeChecked
        {
            get { return _isAllModeChecked; }
            set
            {
                SetProperty(ref _isAllModeChecked, value);
                // Re-evaluates CanDoOK, whose result depends on these mode flags.
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsGraphicalModeChecked
        {
            get { return _isGraphicalModeChecked; }
            set
            {
                SetProperty(ref _isGraphicalModeChecked, value);
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }


        public bool IsLiveModeChecked
        {
            get { return _isLiveModeChecked; }
            set
            {
                SetProperty(ref _isLiveModeChecked, value);
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }


        public bool IsEraseChartChecked
        {
            get { return _isEraseChartChecked; }
            set
            {
                SetProperty(ref _isEraseChartChecked, value);
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }


        public bool IsDateModeChecked
        {
            get { return _isDateModeChecked; }
            // The date mode flags do not re-evaluate OK themselves; the StartDate and EndDate
            // setters do that.
            set { SetProperty(ref _isDateModeChecked, value); }
        }


        public bool IsAllModeBetweenDatesChecked
        {
            get { return _isAllModeBetweenDatesChecked; }
            set { SetProperty(ref _isAllModeBetweenDatesChecked, value); }
        }


        public bool IsGraphicalModeBetweenDatesChecked
        {
            get { return _isGraphicalModeBetweenDatesChecked; }
            set { SetProperty(ref _isGraphicalModeBetweenDatesChecked, value); }
        }

        public bool IsMultisense
        {
            get { return _currentDevice is MultisenseDetector; }
        }


        public DateTime StartDate
        {
            get { return _startDate; }
            set {
                SetProperty(ref _startDate, value);
                // CanDoOK rejects a date range whose start is after its end, so every date change
                // re-checks the OK button.
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }


        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                SetProperty(ref _endDate, value);
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Actions

        public override void HandlerLoadedEvent()
        {
            // An offline window shows a file that was opened, so nothing is requested from the
            // detector when it loads.
            if(!_isOffline)
                RequestSelectedChartMode();
        }

        public DelegateCommand ReloadChartRecordCommand { get; private set; }
        private void ReloadChart()
        {

            // Reload repeats the stored mode with a fresh empty chart. For Multisense detectors a
            // new CSV target is asked for first; if the dialog is cancelled, the reload still runs
            // but without saving on the fly.
            if(_currentDevice is MultisenseDetector)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.DefaultExt = ".csv";
                sfd.Filter = _translator["SAVE_CSV"] + " (*.csv)|*.csv";
                bool? result = sfd.ShowDialog();
                if (result == true)
                {
                    _isDynamicStorage = true;
                    DynamicDownloadFilePath = sfd.FileName;
                    // Passing isReloading as true makes Erase mode read the chart instead of
                    // erasing it a second time.
                    RequestSelectedChartMode(true);
                }
                else
                    _isDynamicStorage = false;
            }
            else
                RequestSelectedChartMode(true);
        }
        private bool CanReloadChart()
        {
            // Reload is blocked while an operation is running, in Live mode (where the timer
            // already keeps reading) and for offline recordings.
            return (CoreStateFree && _mode != ChartRecordMode.Live && !_isOffline);
        }



        public DelegateCommand ClearChartRecordCommand { get; private set; }
        private void ClearChartRecord()
        {
            // The core throws InvalidOperationException with a translation key when the erase
            // cannot start, and that key is shown as an error. After a successful erase,
            // _core_OperationFinished starts a full read.
            try
            {
                _core.StartEraseChartRecord(_currentDevice);
            }
            catch (InvalidOperationException e)
            {
                OnError(new ErrorMessageEventArgs(_translator[e.Message], true));
            }
        }
        private bool CanClearChartRecord() 
        {
            // Telrovex devices are ruled out first. Otherwise clearing is allowed only for
            // Multisense detectors that are idle, online and not in Live mode.
            if (_currentDevice is TelrovexCommandModule || _currentDevice is TelrovexDetector)
                return false;
            else
                return (_currentDevice is MultisenseDetector) && CoreStateFree && _mode != ChartRecordMode.Live && !_isOffline;
        }

        public override void DoOK()
        {
            StoreSelectedMode();             //store the mode that was selected in the checkbox form view
            // Clears the remaining time left over from a previous download before a new one
            // starts.
            _remainingTime = new TimeSpan(0, 0, 0, 0, 0);
            _isDynamicStorage = false;
            OnPropertyChanged(() => RemainingTime);

            // For Multisense detectors every mode that downloads a stored chart writes CSV parts
            // on the fly, so a target file is needed. Cancelling the dialog returns before any
            // window action, which leaves the selection form open. Live and Erase modes skip the
            // dialog.
            if (_currentDevice is MultisenseDetector)
            {
                if (IsAllModeChecked || IsDateModeChecked || IsGraphicalModeChecked)
                {
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.DefaultExt = ".csv";
                    sfd.Filter = _translator["SAVE_CSV"] + " (*.csv)|*.csv";
                    bool? result = sfd.ShowDialog();
                    if (result == true)
                    {
                        _isDynamicStorage = true;
                        DynamicDownloadFilePath = sfd.FileName;
                    }
                    else
                    {
                        _isDynamicStorage = false;
                        return;
                    }
                }
            }

            // Opens the chart window for this device, whose loaded event calls
            // RequestSelectedChartMode. It then marks the core as busy and closes the selection
            // form.
            OnWindowAction(new WindowActionEventArgs(WindowAction.Open, RemoteWindowType.ChartRecord, false, CurrentDeviceAddress));
            _core.OperationInProgress = true;
            OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.SelectedChartMode, true, 0));
        }
        public override bool CanDoOK()
        {
            // If no flag is set, the third branch checks All mode in the field alone, with no
            // change notification, and accepts OK. Date mode is accepted only when StartDate is
            // not after EndDate; equal dates are accepted and cover one whole day.
            if (_isEraseChartChecked || _isAllModeChecked || _isGraphicalModeChecked || _isLiveModeChecked)
            {
                return true;
            }
            else if (_isDateModeChecked)
            {
                return StartDate <= EndDate;
            }
            else if (!_isAllModeChecked && !_isDateModeChecked && !_isEraseChartChecked)
            {
                _isAllModeChecked = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void DoCancel()
        {
            OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.SelectedChartMode, true, 0));
        }
        protected override bool CanDoCancel()
        {
            return true;
        }

        #endregion

        #region Construction and destruction

        public ChartRecordViewModel(ICore core, IDeviceRepository repository, byte deviceAddress, ITranslator translator)
        {
            // The repository must be assigned before CurrentDeviceAddress because that setter
            // looks the device up. The core is stored last, and no core events are subscribed
            // until one of the Initialize methods runs.
            _repository = repository;
            CurrentDeviceAddress = deviceAddress;
            _translator = translator;

            ReloadChartRecordCommand = new DelegateCommand(ReloadChart, CanReloadChart);
            ClearChartRecordCommand = new DelegateCommand(ClearChartRecord, CanClearChartRecord);
            _core = core;
        }

        public void OnDispose()
        {
            // Releases the core's busy flag that DoOK set.
            _core.OperationInProgress = false;

            // A read still in progress is cancelled on the detector when the window goes away.
            if (_core.CurrentState == MainState.ReadingChartRecord)
                _core.CancelChartRecordTransmision(_currentDevice);

            if (_core != null)
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
            }

            if (_chartLivePollingTimer != null)
            {
                _chartLivePollingTimer.Tick -= _chartLivePollingTimer_Tick;
                _chartLivePollingTimer.Stop();
            }

            _currentDevice = null;
            // Runs after the device is cleared; it only touches the files manager, the download
            // flags and the temporary file, so it does not need the device.
            RestoreChartDownloadProperties();
            
            if (_watchCounter != null)
                _watchCounter.Stop();
        }

        public void InitializeMode()
        {
            // The selection form needs no core events, and a cancelled choice leaves none behind;
            // the chart window's Initialize subscribes.
            if (_core != null)
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
            }

            _currentDevice = null;
            // Puts the selection form back to Graphical mode with both dates set to now.
            ResetAllModeValues();

            base.Initialize();
        }

        public override void Initialize()
        {
            if (_core != null)
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;
            }

            _currentDevice = null;
            // An online chart window starts waiting for its first live sample and with no
            // first-part copy stored.
            _isFirstSample = true;
            _isOffline = false;
            _isFirstFileStored = false;

            base.Initialize();
        }

        public void InitializeOffline()
        {
            if (_core != null)
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;
            }

            _currentDevice = null;
            // Marks the window as offline so reload, clear and the request on load are disabled;
            // OpenChartRecordFile calls this before it loads a file.
            _isOffline = true;
            _isFirstFileStored = false;

            base.Initialize();
        }

        #endregion

        #region Logic

        private void ResetAllModeValues()
        {
            // Sets the backing fields directly and then raises all notifications at once. The
            // dates go through their setters, so the OK command is re-evaluated too.
            _currentDevice=null;
            _mode = ChartRecordMode.Graphical;
            _isAllModeChecked = false;
            _isGraphicalModeChecked = true;
            _isDateModeChecked = false;
            _isLiveModeChecked = false;
            _isEraseChartChecked = false;
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;

            OnPropertyChanged(() => IsAllModeChecked);
            OnPropertyChanged(() => IsGraphicalModeChecked);
            OnPropertyChanged(() => IsDateModeChecked);
            OnPropertyChanged(() => IsLiveModeChecked);
            OnPropertyChanged(() => IsEraseChartChecked);
            OnPropertyChanged(() => IsAllModeBetweenDatesChecked);
            OnPropertyChanged(() => IsGraphicalModeBetweenDatesChecked);
        }
        private void StoreSelectedMode()
        {
            // Maps the checked options to a mode in a fixed priority: All, Graphical, Date, Erase,
            // then Live. Date with the graphical option maps to Graphical, and the default branch
            // of RequestSelectedChartMode then sends the dates. Date with neither option leaves
            // _mode as it was.
            if (IsAllModeChecked)
            {
                _mode = ChartRecordMode.All;
            }
            else if (IsGraphicalModeChecked)
            {
                _mode = ChartRecordMode.Graphical;
            }
            else if (IsDateModeChecked)
            {
                if (IsAllModeBetweenDatesChecked)
                {
                    _mode = ChartRecordMode.DateTime;
                }
                else if (IsGraphicalModeBetweenDatesChecked)
                {
                    _mode = ChartRecordMode.Graphical;
                }
            }
            else if (IsEraseChartChecked)
            {
                _mode = ChartRecordMode.Erase;
            }
            else if (IsLiveModeChecked)
            {
                _mode = ChartRecordMode.Live;
            }
        }
        private void RequestSelectedChartMode(Boolean isReloading = false)
        {
            // A fresh empty chart record for the device type replaces the previous one, so old
            // samples are not shown while the new request runs; other device types keep their
            // chart.
            if (_currentDevice is MultisenseDetector)
                ((Detector)_currentDevice).Chart = new MultisenseChartRecord();
            else if( _currentDevice is TelrovexDetector)
                ((Detector)_currentDevice).Chart = new TelrovexChartRecord();

            try
            {
                switch (_mode)
                {
                    case ChartRecordMode.All:
                        _core.StartReadChartRecord(_currentDevice);
                        break;

                    case ChartRecordMode.DateTime:
                        if (IsAllModeBetweenDatesChecked && IsDateModeChecked)
                        {
                            // The end date becomes the last second of its day, so a range ending
                            // on a day picked at midnight includes that whole day. Assigning
                            // through EndDate also re-checks the OK button.
                            TimeSpan span = new TimeSpan(23, 59, 59);
                            EndDate = EndDate.Date + span;
                            _core.StartReadChartRecord(_currentDevice, StartDate, EndDate);
                        }

                        break;

                    case ChartRecordMode.Live:
                        // The assignment inside the call sets _isFirstSample to true and passes
                        // true, so the first live answer triggers a full view update; after that,
                        // the timer asks for a further sample every ChartLivePeriod.
                        _core.StartReadChartRecordLive(_currentDevice, _isFirstSample = true);
                        ((Detector)_currentDevice).Chart.ChartRate = ChartLivePeriod * 0.001;
                        InitializeChartLiveTimer();
                        break;

                    case ChartRecordMode.Erase:
                        // The first pass erases, and _core_OperationFinished follows the erase
                        // with a read; a reload in Erase mode reads directly instead of erasing
                        // again.
                        if (!isReloading)
                            _core.StartEraseChartRecord(_currentDevice);
                        else
                            _core.StartReadChartRecord(_currentDevice);
                        break;

                    default:
                        // Covers Graphical mode, including Graphical between dates, which is
                        // chosen here from the date flags and not from _mode.
                        if (IsGraphicalModeBetweenDatesChecked  && IsDateModeChecked)
                        {
                            TimeSpan span = new TimeSpan(23, 59, 59);
                            EndDate = EndDate.Date + span;
                            _core.StartReadGraphicalChartRecord(_currentDevice, StartDate, EndDate);
                        }
                        else
                            _core.StartReadGraphicalChartRecord(_currentDevice);
                        break;
                }
            }
            catch (InvalidOperationException e)
            {
                // The core signals that a request cannot start with an InvalidOperationException
                // whose message is a translation key.
                OnError(new ErrorMessageEventArgs(_translator[e.Message], true));
            }
        }

        public override void UpdateStrings()
        {
            if (_repository != null && _currentDevice != null)
            {
                // The title is the only translated text built here; UpdateChartValues refreshes
                // the HSSD2 flow labels.
                OnPropertyChanged(() => ChartTitle);
            }
        }

        private void UpdateLines()
        {
            //first, disable all
            _showAlarmLevel = false;
            _showFlow1 = false;
            _showFlow2 = false;
            _showFlow3 = false;
            _showFlow4 = false;
            _showFire2 = false;
            _showPreAlarm = false;
            _showAuxAlarm = false;
            _showFlowLevel = false;
            _showTemperatureLevel = false;

            _showDetectorLevel = true; //always show detector level samples

            if (_currentDevice != null)
            {
                if (_currentDevice is MultisenseDetector)
                {
                    //in case of Multisense we have to show: Fire2, PreAlarm, AuxAlarm, Flow 1 and Temperature
                    _showAlarmLevel = true;
                    _showFire2 = true;
                    _showPreAlarm = true;
                    _showAuxAlarm = true;
                    _showFlowLevel = true;
                    _showTemperatureLevel = true;
                }
                else if (_currentDevice is Hssd2Detector)
                {
                    // HSSD2 live traces show the alarm level and all four flows; fire traces show
                    // only the alarm level, and Flow4 traces show only the four flows.
                    if (((TelrovexChartRecord)((Detector)_currentDevice).Chart).TracesType == TelrovexChartRecord.SampleType.Live)
                    {
                        _showAlarmLevel = true;
                        _showFlow1 = true;
                        _showFlow2 = true;
                        _showFlow3 = true;
                        _showFlow4 = true;
                    }
                    else if (((TelrovexChartRecord)((Detector)_currentDevice).Chart).TracesType == TelrovexChartRecord.SampleType.Fire)
                    {
                        _showAlarmLevel = true;
                    }
                    else if (((TelrovexChartRecord)((Detector)_currentDevice).Chart).TracesType == TelrovexChartRecord.SampleType.Flow4)
                    {
                            _showFlow1 = true;
                            _showFlow2 = true;
                            _showFlow3 = true;
                            _showFlow4 = true;
                    }
                }
                else if( _currentDevice is TelrovexDetector)
                {
                    // Telrovex live traces show Flow1 and the alarm level; Flow4 traces show Flow1
                    // only, and fire traces show the alarm level only.
                    if (((TelrovexChartRecord)((Detector)_currentDevice).Chart).TracesType == TelrovexChartRecord.SampleType.Live)
                    {
                        _showFlow1 = true;
                        _showAlarmLevel = true;
                    }
                    else if (((TelrovexChartRecord)((Detector)_currentDevice).Chart).TracesType == TelrovexChartRecord.SampleType.Flow4)
                    {
                        _showFlow1 = true;
                    }
                    else if (((TelrovexChartRecord)((Detector)_currentDevice).Chart).TracesType == TelrovexChartRecord.SampleType.Fire)
                    {
                        _showAlarmLevel = true;
                    }
                }

                OnPropertyChanged(() => ShowAlarmLevel);
                OnPropertyChanged(() => ShowFlow1);
                OnPropertyChanged(() => ShowFlow2);
                OnPropertyChanged(() => ShowFlow3);
                OnPropertyChanged(() => ShowFlow4);
                OnPropertyChanged(() => ShowFire2);
                OnPropertyChanged(() => ShowPreAlarm);
                OnPropertyChanged(() => ShowAuxAlarm);
                OnPropertyChanged(() => ShowFlowLevel);
                OnPropertyChanged(() => ShowTemperatureLevel);
                OnPropertyChanged(() => ShowDetectorLevel);
                
            }
        }

        private void UpdateChartValues()
        {
            // Renotifies the data bound to the chart. In Live mode after the first sample, this is
            // the only refresh that each new answer causes.
            OnPropertyChanged(() => LineGraphs1);
            OnPropertyChanged(() => LineGraphs2);
            OnPropertyChanged(() => LineGraphs3);
            OnPropertyChanged(() => DetectorAddress);
            OnPropertyChanged(() => TraceStart);
            OnPropertyChanged(() => TraceEnd);

            OnPropertyChanged(() => IsChartRate);
            OnPropertyChanged(() => Rate);

            OnPropertyChanged(() => HSSD2Flow1);
            OnPropertyChanged(() => HSSD2Flow2);
            OnPropertyChanged(() => HSSD2Flow3);
            OnPropertyChanged(() => HSSD2Flow4);
        }

        private void UpdateChartPanelsAndOptions()
        {
            // Renotifies the panels that depend on whether samples exist and on the core state.
            OnPropertyChanged(() => ShowChart);
            OnPropertyChanged(() => ShowPercentageGroup);
            OnPropertyChanged(() => ShowFlow);
            OnPropertyChanged(() => ShowTemperature);
            OnPropertyChanged(() => ShowChartInformation);
            OnPropertyChanged(() => ShowPointsInformation);
            OnPropertyChanged(() => AreFileCommandEnabled);
        }

        private void UpdateCommands()
        {
            // Re-evaluates reload and clear, whose CanExecute depends on the core state, the mode
            // and the offline flag.
            ReloadChartRecordCommand.RaiseCanExecuteChanged();
            ClearChartRecordCommand.RaiseCanExecuteChanged();
        }

        private void UpdateView()
        {
            // UpdateLines runs first so the visibility flags are settled before the chart data is
            // renotified.
            UpdateLines();
            OnPropertyChanged(() => IsLoading);
            OnPropertyChanged(() => ShowProgress);
            OnPropertyChanged(() => AreSamples);
            OnPropertyChanged(() => ShowNoSamplesAvailable);

            UpdateChartValues();
            UpdateChartPanelsAndOptions();
            UpdateCommands();
        }

        private void UpdateRemainingTime()
        {
            // Estimates the remaining time from progress updates. The first call only starts the
            // stopwatch and records the starting progress. Each later call takes the time since
            // the previous update, averages it with all earlier ones, and multiplies by how many
            // increments of the last size are left. Example: progress goes from 30 to 40, so the
            // increment is 10 and (100 - 40) / 10 = 6 steps remain; measured times of 1800 and
            // 2200 ms average 2000 ms, giving 12000 ms.
            if(_watchCounter == null || !_watchCounter.IsRunning)
            {
                _watchCounter = Stopwatch.StartNew();
                _lastSegmentTime = new List<long>();
                _lastPercentage = _core.ReceptionProgress;
                return;
            }

            _watchCounter.Stop();
            var elapsed= _watchCounter.ElapsedMilliseconds;
            DebugTrace.WriteLine(DebugTrace.TraceType.Information, ToString(), "UpdateReminingTime", "Measured segment time: " + elapsed + "[ms]");
            
             _percentageIncrement= _core.ReceptionProgress - _lastPercentage;
            _lastPercentage = _core.ReceptionProgress;
            DebugTrace.WriteLine(DebugTrace.TraceType.Information, ToString(), "UpdateReminingTime", "That is the percentage increment: " + _percentageIncrement);

            // Number of further updates needed at the last rate of progress; the cast below
            // truncates it to whole steps, so 6.7 counts as 6.
            var percentageRemaining=(100.0-_core.ReceptionProgress)/_percentageIncrement;
            _lastSegmentTime.Add(elapsed);
            long acc = 0;
            foreach(var time in _lastSegmentTime)
            {
                acc += time;
            }
            // Integer average of every segment time since the download started, not only the
            // recent ones.
            var avgTime = acc/_lastSegmentTime.Count;
            DebugTrace.WriteLine(DebugTrace.TraceType.Information, ToString(), "UpdateReminingTime", "Estimated segment time: " + avgTime + "[ms]");

            var estimatedTime = (long)percentageRemaining*avgTime;
            // The estimate in milliseconds is cast to int to build the TimeSpan.
            _remainingTime=new TimeSpan(0,0,0,0,(int)estimatedTime);

            // The stopwatch restarts for the next segment unless progress has reached 100, in
            // which case it stays stopped.
            if (_core.ReceptionProgress != 100)
            {
                _watchCounter.Reset();
                _watchCounter.Start();
            }
        }

        #endregion
        #region Event Handlers

        private void _core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs on every core property change. Outside Live mode, and for the first Live
            // sample, the whole view is refreshed; later Live changes only re-evaluate the
            // commands, because OperationFinished refreshes the chart values.
            if (_mode == ChartRecordMode.Live && !_isFirstSample)
            {
                UpdateCommands();
            }
            else
            {
                UpdateView();
            }

            if (!_isFilePartsCalculated)
            {
                // The first FileProgress update that reports samples fixes the split (segments per
                // file and number of files) and creates the first part file. This needs
                // DynamicDownloadFilePath to be set and the device to be a MultisenseDetector.
                if (e.PropertyName == "FileProgress" && _core.FileProgress.TotalNumberOfSamples > 0)
                {
                    _isFilePartsCalculated = true;
                    _maxSegmentsPerFile = 0;
                    _currentSegmentCounter = 0;
                    _lastStoredSample = 0;
                    _totalNumberOfFiles = CalculateTotalNumberOfFiles(out _maxSegmentsPerFile, _core.FileProgress.TotalNumberOfSamples, _core.FileProgress.TotalSegments);

                    // The notice with the file count is shown only when the core is not doing a
                    // dynamic file download.
                    if (!_core.DynamicFileDownload)
                        OnInformation(new MessageEventArgs(_translator["CHART_MANYSAMPLES_WAIT"] + "\n\n" + _translator["CHART_TOTAL_FILES"] + " " + _totalNumberOfFiles));
                    //create the first file to store the partial data
                    _currentFile = 1;
                    // Drops the last four characters, the .csv extension, and appends _01.csv, so
                    // rec.csv gives rec_01.csv.
                    if (_isDynamicStorage && DynamicDownloadFilePath != null)
                    {
                        string filePath = DynamicDownloadFilePath.Substring(0, DynamicDownloadFilePath.Length - 4) + "_" + _currentFile.ToString("00") + ".csv";
                        // One files manager is created per download and kept for all later segment
                        // writes, until the download ends or RestoreChartDownloadProperties drops it.
                        _filesManager = new  ChartRecordFilesManager(_translator);
                        _filesManager.CreateModuLaserChartRecordCSVFilePart((MultisenseDetector)_currentDevice, filePath, _currentFile, _totalNumberOfFiles);
                    }
                }
            }

            if (e.PropertyName == "ReceptionProgress")
            {
                // Each progress update counts as one received segment: it updates the time
                // estimate and, when saving on the fly, appends the new samples to the current
                // part.
                UpdateRemainingTime();

                OnPropertyChanged(() => CurrentProgress);
                OnPropertyChanged(() => CurrentProgressValue);
                OnPropertyChanged(() => RemainingTime);

                //If we are saving the samples on the fly, write the file segments
                if (_isDynamicStorage && _filesManager != null)
                {
                    // Reads from the detector's OfflineChart; the as cast gives null for any other
                    // chart type.
                    var multisenseChart = ((MultisenseDetector)_currentDevice).OfflineChart as MultisenseChartRecord;
                    if (multisenseChart.DetectorLevel != null)
                    {
                        // Once more than _maxSegmentsPerFile segments have been written to the
                        // current part, that part is ended and closed, and the next numbered part
                        // is created before this segment is written.
                        if (_currentSegmentCounter > _maxSegmentsPerFile) //it's time to change the file!
                        {
                            //close current file
                            _filesManager.WriteChartRecordCSVEndFile(_currentFile);
                            _filesManager.CloseWriter();
                            
                            //this is hte first file part

                            if (_currentFile == 1)
                            {
                                // When the first part is closed, a full .rcw copy of the data
                                // received so far is saved, so the view can show it when the
                                // download ends.
                                _isFirstFileStored = true;
                                //store the first file complete to open it later
                                _filesManager.SaveCompleteChartRecordRCWFile(FirstFileDataDownloaded, multisenseChart, (Detector)_currentDevice);
                            }
                            //reset counters
                            _currentSegmentCounter = 0;

                            //create new file
                            ++_currentFile;
                            // The part number is padded to two digits, so the tenth part ends in
                            // _10.csv.
                            string filePath = DynamicDownloadFilePath.Substring(0, DynamicDownloadFilePath.Length - 4) + "_" + _currentFile.ToString("00") + ".csv";
                            _filesManager.CreateModuLaserChartRecordCSVFilePart((MultisenseDetector)_currentDevice, filePath, _currentFile, _totalNumberOfFiles);
                        }

               
                        // Hands the files manager the range from the last stored index to the
                        // current count. With 1200 stored and 1500 received, it passes 1200 and
                        // 1500, and _lastStoredSample becomes 1500 as the start for the next
                        // segment.
                        _filesManager.WriteModuLaserCSVFileData(_lastStoredSample, multisenseChart.DetectorLevel.Count, multisenseChart);
                        _lastStoredSample = multisenseChart.DetectorLevel.Count; // to calculate where to start.
                        ++_currentSegmentCounter;
                    }
                }
            }
        }

        /// <summary>
        /// Computes the number of total files that we are storing on the fly
        /// </summary>
        /// <returns>Returns the total number of files that the dynamic store will create. </returns>
        private double CalculateTotalNumberOfFiles(out int segmentsPerFile, double totalNumberOfSamples, int totalNumberOfSegments)
        {
            double maxFileSize = 100000; //number of samples per file, will depend on file size depends of the Record file version
            segmentsPerFile = 0;
            // Also resets the current part to the first one.
            _currentFile = 1;

            // Samples per segment decide how many segments fit in maxFileSize samples, and the
            // file count is the segment total divided by that, rounded up. Example: 250000 samples
            // in 50 segments gives 5000 per segment and 100000 / 5000 = 20 segments per file; 50 %
            // 20 leaves a remainder, so 50 / 20 = 2 plus one gives 3 files.
            double numOfSamplesPerSegment = totalNumberOfSamples/totalNumberOfSegments;
            segmentsPerFile = (int)(maxFileSize/ numOfSamplesPerSegment);


            double numberOfFiles = 0;
            if (totalNumberOfSegments % segmentsPerFile == 0)
                numberOfFiles = totalNumberOfSegments / segmentsPerFile;
            else
                numberOfFiles = totalNumberOfSegments / segmentsPerFile + 1; //to have the had of the remainder

            return numberOfFiles;
        }

        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            // Successful and failed endings are handled separately, each by the operation that
            // ended.
            if (e.IsFinishedCorrectly)
            {
                switch (e.Operation)
                {
                    case MainState.ErasingChartRecord:
                        try
                        {
                            // A finished erase is followed by a full read, so Erase mode ends by
                            // showing the chart as it is after erasing.
                            _core.StartReadChartRecord(_currentDevice);
                        }
                        catch (InvalidOperationException ex)
                        {
                            OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
                        }
                        break;

                    case MainState.ReadingChartRecord:
                        OnPropertyChanged(() => CurrentProgress);
                        OnPropertyChanged(() => CurrentProgressValue);
                        // When saving on the fly, the last part is ended, the first part's .rcw
                        // copy is opened so the view shows those samples, and only then are the
                        // download properties restored, because that step deletes the .rcw file.
                        if (_isDynamicStorage && _filesManager != null)
                        {
                            _filesManager.WriteChartRecordCSVEndFile();
                            if (_isFirstFileStored)
                            {
                                _filesManager.CloseWriter();
                                OpenChartRecordFile(FirstFileDataDownloaded);
                            }

                            RestoreChartDownloadProperties();
                        }
                        break;
                    case MainState.ReadingChartLive:
                        // Only the first live answer refreshes the whole view, including line
                        // visibility; later answers only refresh the chart data.
                        if (_isFirstSample)
                        {
                            _isFirstSample = false;
                            UpdateView();
                        }
                        else
                            UpdateChartValues();
                        break;

                    default:
                        // Operations whose enum value is 2 or less clear the download state and
                        // close the chart window.
                        if ((int)e.Operation <= 2)
                        {
                            RestoreChartDownloadProperties();
                            OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.ChartRecord, true, 0));
                        }
                        break;
                }
            }
            else
            {
                switch (e.Operation)
                {
                    // Losing the connection closes any open CSV part, deletes the temporary copy
                    // and closes the chart window.
                    case MainState.Disconnecting:
                    case MainState.Disconnected:
                        RestoreChartDownloadProperties();
                        OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.ChartRecord, true, 0));
                        break;

                    case MainState.ErasingChartRecord:
                        if (e.Error is TimeoutRemoteModelException)
                        {
                            OnError(new ErrorMessageEventArgs(_translator["ERR_TIMEOUT"], true));
                        }
                        break;

                    case MainState.ReadingChartRecord:

                        // Cancel and timeout each get their own message, and every failed read
                        // restores the download properties, closing files and deleting the
                        // temporary copy.
                        if (e.Error is CancelOfTransmissionFileException)
                        {
                            OnError(new ErrorMessageEventArgs(_translator["ERR_TXCANCELED"], true));
                        }
                        else if (e.Error is TimeoutRemoteModelException)
                        {
                            OnError(new ErrorMessageEventArgs(_translator["ERR_TIMEOUT"], true));
                        }
                        
                        RestoreChartDownloadProperties();

                        break;

                    default:
                        break;
                }
            }
        }

        private void RestoreChartDownloadProperties()
        {
            // Ends any open CSV part and closes its writer, then clears the dynamic download state
            // so the next download computes its file split again. It runs after downloads, on
            // failure, on disconnection and on dispose.
            if(_filesManager != null)
            {
                _filesManager.WriteChartRecordCSVEndFile();
                _filesManager.CloseWriter();
                _filesManager = null;
            }
            DynamicDownloadFilePath = null;
            _isDynamicStorage = false;
            _isFirstFileStored = false;
            _isFilePartsCalculated = false;
            //Delete the temporary file.
            if(System.IO.File.Exists((FirstFileDataDownloaded)))
                System.IO.File.Delete(FirstFileDataDownloaded);
        }

        public void SaveChartRecordFile(string filePath)
        {
            try
            {
                // Saves the chart currently shown through a short-lived files manager; any
                // exception is shown as an error message.
                _filesManager = new  ChartRecordFilesManager(_translator);
                _filesManager.SaveCompleteChartRecordFile(filePath, ((Detector)_currentDevice).Chart, (Detector)_currentDevice);
                _filesManager = null;
            }
            catch (Exception e)
            {
                OnError(new ErrorMessageEventArgs(e.Message, true));
            }
        }

        public void OpenChartRecordFile(string filePath)
        {
            try
            {
                // InitializeOffline clears the device and re-subscribes the events, and the live
                // timer's tick is detached so polling no longer reaches the core. The loaded
                // detector then becomes the current device before the whole view and the title are
                // refreshed; any failure is shown as an error.
                InitializeOffline();
                if (_chartLivePollingTimer != null)
                {
                    _chartLivePollingTimer.Tick -= _chartLivePollingTimer_Tick;
                    _chartLivePollingTimer.Stop();
                }
                _filesManager = new ChartRecordFilesManager(_translator);
                Detector openedDetector = null;
                _filesManager.OpenChartRecordFile(filePath, out openedDetector);
                _currentDevice = openedDetector;
                _filesManager = null;
                UpdateView();
                UpdateStrings();
            }
            catch (Exception e)
            {
                OnError(new ErrorMessageEventArgs(e.Message, true));
            }
        }
        #endregion

        #region Timer Management

        private void InitializeChartLiveTimer()
        {
            // Polls every ChartLivePeriod; each tick asks for the next live sample, and
            // _core_OperationFinished handles the answers.
            if (_chartLivePollingTimer != null)
            {
                _chartLivePollingTimer.Tick -= _chartLivePollingTimer_Tick;
                _chartLivePollingTimer.Stop();
            }
            _chartLivePollingTimer = new DispatcherTimer(0);
            _chartLivePollingTimer.Interval = ChartLivePeriod;
            _chartLivePollingTimer.Tick += _chartLivePollingTimer_Tick;
            _chartLivePollingTimer.Start();
        }
        private void _chartLivePollingTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // false marks this as a follow-up request, not the first sample. An
                // InvalidOperationException when the request cannot start is ignored, and the next
                // tick tries again.
                _core.StartReadChartRecordLive(_currentDevice, false);
            }
            catch (InvalidOperationException)
            {
            }
        }
        #endregion
        #region auxiliar
        /// <summary>
        /// Modes passed from StoreSelectedMode to RequestSelectedChartMode; Graphical is also used
        /// for Graphical between dates.
        /// </summary>
        private enum ChartRecordMode { All, Graphical, DateTime, Live, Erase };
        #endregion
    }
}
