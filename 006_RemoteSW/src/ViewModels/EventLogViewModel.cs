/*
 * Reads a device's event log through the core, shows it as a filtered, translated list and saves
 * it to CSV or a serialized file. The same instance serves the mode dialog, which stores All, Date
 * or Erase through DoOK, and the event-log window, which starts a read with that mode when a
 * device is selected or reloaded. Initialize, InitializeOffline or InitializeMode must run first,
 * because they hook the core's PropertyChanged and OperationFinished events. Those events drive
 * UpdateView and, after a successful erase, start a new read. Every read of Events rebuilds the
 * list from the current device's log and passes it through the type and date flags. Opening a file
 * creates a device object from the stored device type and switches the view to offline mode until
 * a new read is requested.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using RemoteModel.Business;
using RemoteModel.Core;
using RemoteModel.Exceptions;
using RemoteModel.Model;
using RemoteSW.Languages;
using RemoteSW.Views;
using ZensaVel;
using RemoteModel.Helpers;
using System.Text;
using System.Windows;

namespace RemoteSW.ViewModels
{
    /// <summary>
    /// Keeps the current device, the read-mode flags from the mode dialog and one flag per event
    /// category, and turns core state changes into property notifications for both windows.
    /// </summary>
    public class EventLogViewModel:BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Looked up by device address whenever CurrentDeviceAddress is set or an online combo
        /// entry is selected, and read in full when the combo list is built.
        /// </summary>
        private IDeviceRepository _repository;
        /// <summary>
        /// Provides CurrentState and ReceptionProgress, and starts, cancels and erases event-log
        /// transfers. Its events are hooked in the Initialize methods and unhooked in OnDispose.
        /// </summary>
        private ICore _core;
        byte _currentDeviceAddress;

        /// <summary>
        /// Device whose DeviceEventLog backs every log property. Online it comes from the
        /// repository; after a file is opened it is a newly built device object. The Initialize
        /// methods set it to null, so the log properties throw until an address or a selection sets
        /// it again.
        /// </summary>
        private Device _currentDevice;
        /// <summary>
        /// _foundDevices lists the repository devices for the online combo, and _fileDevices holds
        /// the single device of an opened file. DevicesList picks one of them by _isOffline.
        /// </summary>
        private ObservableCollection<DeviceInfoView> _foundDevices;
        private ObservableCollection<DeviceInfoView> _fileDevices;
        private DeviceInfoView _selectedDevice;

        /// <summary>
        /// Read mode stored by DoOK from the radio flags and used by RequestSelectedEventLogMode.
        /// ResetAllModeValues sets it back to All.
        /// </summary>
        private EventLogMode _mode;
        private bool _isAllModeChecked;
        private bool _isEraseEventLogChecked;
        private bool _isDateModeChecked;
        /// <summary>
        /// Range sent to the device in Date mode. The constructor sets it to today from 00:00:00 to
        /// 23:59:59. It is separate from _startDate and _endDate, which only filter what is already
        /// shown.
        /// </summary>
        private DateTime _startEventLogDate;
        private DateTime _endEventLogDate;

        /// <summary>
        /// Set by ReloadEvents so that Erase mode reads the log on a reload instead of erasing it
        /// again. Only the Initialize methods and ResetAllModeValues clear it.
        /// </summary>
        private bool _isReloading;
        /// <summary>
        /// True while a log opened from a file is shown. It disables reload, erase and the combo,
        /// and it stops selection changes from fetching a device from the repository.
        /// RequestSelectedEventLogMode and Initialize clear it.
        /// </summary>
        private bool _isOffline;

        #region Filters
        /// <summary>
        /// One flag per event category. Multisense events are checked against Warnings, InfoFlags,
        /// InfoOther, InfoTelrovex, Alarms and Faults. Telrovex events are checked against Alarms,
        /// Faults and the remaining category flags. All and BetweenDates act on top of them in
        /// HaveFilter and FilterEvent.
        /// </summary>
        private bool _warningsIsChecked;
        private bool _infoFlagsIsChecked;
        private bool _infoOtherIsChecked;
        private bool _infoTelrovexIsChecked;
        private bool _resetsIsChecked;
        private bool _isolatesIsChecked;
        private bool _testsIsChecked;
        private bool _demoIsChecked;
        private bool _accessCodeIsChecked;
        private bool _functionChangesIsChecked;
        private bool _functionDownloadsIsChecked;
        private bool _powerUpsIsChecked;
        private bool _fastLearnIsChecked;
        private bool _flowSetupsIsChecked;
        private bool _dayNightIsChecked;
        private bool _alarmsIsChecked;
        private bool _faultsIsChecked;
        private bool _allIsChecked;
        private bool _betweenDatesIsChecked;
        /// <summary>
        /// Display filter range, used only while _betweenDatesIsChecked is true. Both Initialize
        /// methods set the two values to the current time.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;
        private bool _datePickerEnabled;
        #endregion
        #endregion

        #region Properties

        ///<summary> Device's event log (wrapper property) </summary>
        private EventLog DeviceEventLog
        {
            // Throws NullReferenceException while _currentDevice is null, so every property built
            // on it needs a device to be set first.
            get { return _currentDevice.DeviceEventLog; }
        }

        ///<summary> Found device's collection </summary>
        public ObservableCollection<DeviceInfoView> DevicesList
        {
            get
            {
                // Offline, the combo shows only the file's device, so raising DevicesList in
                // UpdateEventLogValues is enough for the combo to follow a change of mode.
                if (!_isOffline)
                {
                    return _foundDevices;
                }
                else
                {
                    return _fileDevices;
                }
            }
        }

        ///<summary> Selected device </summary>
        public DeviceInfoView SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                // Offline, the file device already is _currentDevice, so only online selections
                // replace it from the repository. UpdateView runs before the new selection is
                // stored, but the log properties already read the new device.
                if (value != null && !_isOffline)
                {
                    _currentDevice = _repository.GetDevice(value.DeviceAddress);
                    UpdateView();
                }
                SetProperty<DeviceInfoView>(ref _selectedDevice, value);
            }
        }

        ///<summary> Current device address </summary>
        public byte CurrentDeviceAddress
        {
            get { return _currentDeviceAddress; }
            set
            {
                _currentDeviceAddress = value;
                // Resolves the device at once, so setting the address in the constructor gives the
                // view model a device before any command runs.
                _currentDevice = _repository.GetDevice(_currentDeviceAddress);
            }
        }

        ///<summary> Is currently loading the device Event Log? </summary>
        public bool IsLoading
        {
            // True only while a read is running and no event has arrived yet. After the first
            // event the list is shown instead of the loading state, and FileProgress changes raise
            // this property again.
            get { return (_core.CurrentState == MainState.ReadingEventLog && DeviceEventLog.EventsCollection.Count == 0); }
        }

        public bool ShowNoEvents
        {
            // The empty-log message appears only in a free core state, so a log that is empty
            // during a read or an erase does not show it.
            get { return (!AreEvents && CoreStateFree); }
        }

        ///<summary> Are there events? </summary>
        public bool AreEvents
        {
            get { return DeviceEventLog.AreEvents; }
        }

        ///<summary> (UNUSED) Remaining time shown on loading </summary>
        public string ReminingTime
        {
            get { return ""; }
        }

        ///<summary> All the Events read </summary>
        public ObservableCollection<EventMsgConverter> Events
        {

            // Every read builds a new collection and wraps each stored event in an
            // EventMsgConverter with the current translator. A language change or a raised Events
            // notification therefore always gives freshly translated texts.
            get
            {
                //This is done to avoid different range values between ObservableCollections
                //when erasing the Event Log list to receive it again from an empty state
                if (_core.CurrentState == MainState.ErasingEventLog)
                {
                    return new ObservableCollection<EventMsgConverter>();
                }
                // With no active filter, every event is returned in log order. Otherwise the
                // wrapped list is passed through FilterEvent, and only the accepted events are
                // kept, in the same order.
                if (HaveFilter() == false)
                {
                    ObservableCollection<EventMsgConverter> obsCol = new ObservableCollection<EventMsgConverter>();
                    foreach (var e in DeviceEventLog.EventsCollection)
                    {
                        obsCol.Add(new EventMsgConverter(e, _translator));
                    }
                    return obsCol;
                }
                ObservableCollection<EventMsgConverter> filterCol = new ObservableCollection<EventMsgConverter>();
                foreach (var e in DeviceEventLog.EventsCollection)
                {
                    filterCol.Add(new EventMsgConverter(e, _translator));
                }
                return new ObservableCollection<EventMsgConverter>(filterCol.Where(FilterEvent));
            }
        }

        ///<summary> Date and time of the start of the Event log </summary>
        ///<remarks> Uses the first event read vs: DeviceInfo.CurrentDate - EventLog.TotalMinutes </remarks>
        public DateTime? StartDateTime
        {
            get
            {
                // Returns null until the first event of a running read has arrived, which matches
                // IsLoading, so no start date is shown for a log that is still empty.
                if (_core.CurrentState == MainState.ReadingEventLog && DeviceEventLog.EventsCollection.Count == 0)
                    return null;
                return DeviceEventLog.StartDateTime;
            }
        }

        ///<summary> Progress bar value (recognized by SSS) </summary>
        public int CurrentProgressBar
        {
            // Truncates the core's progress to an int, so 42.7 becomes 42. CurrentProgressValue
            // keeps the fraction.
            get { return (int)_core.ReceptionProgress; }
        }

        public double CurrentProgressValue
        {
            get { return _core.ReceptionProgress; }
        }

        ///<summary> Shows if the progres bar should be displayed </summary>
        public bool ShowProgress
        {
            get
            {
                // Only multisense detectors and displays show the progress bar, and only during a
                // read. Telrovex devices never get a bar.
                return ((_currentDevice is MultisenseDetector || _currentDevice is MultisenseDisplay)
                    && _core.CurrentState == MainState.ReadingEventLog);
            }
        }

        ///<summary> Is Core State Free? </summary>
        public bool CoreStateFree
        {
            get
            {
                // Idle and the three background polling states (histogram, short poll, live chart)
                // count as free, so the log can be read or erased while they run. Every other
                // state counts as busy, including Disconnected and both event-log states.
                return ((_core.CurrentState == MainState.Idle) ||
                   (_core.CurrentState == MainState.ReadingHistogram) ||
                   _core.CurrentState == MainState.ReadingShortPoll ||
                   _core.CurrentState == MainState.ReadingChartLive);
            }
        }

        #region Filters

        /// <summary>
        /// The category setters only store the value and notify. Events is not raised here, so the
        /// shown list changes only when ApplyFilters or another refresh raises it.
        /// </summary>
        public bool WarningsIsChecked
        {
            get { return _warningsIsChecked; }
            set
            {
                SetProperty<bool>(ref _warningsIsChecked, value);

            }
        }

        public bool InfoFlagsIsChecked
        {
            get { return _infoFlagsIsChecked; }
            set
            {
                SetProperty<bool>(ref _infoFlagsIsChecked, value);

            }
        }


        public bool InfoOtherIsChecked
        {
            get { return _infoOtherIsChecked; }
            set
            {
                SetProperty<bool>(ref _infoOtherIsChecked, value);
            }
        }


        public bool InfoTelrovexIsChecked
        {
            get { return _infoTelrovexIsChecked; }
            set
            {
                SetProperty<bool>(ref _infoTelrovexIsChecked, value);
            }
        }


        public bool ResetsIsChecked
        {
            get { return _resetsIsChecked; }
            set
            {
                SetProperty<bool>(ref _resetsIsChecked, value);
            }
        }


        public bool IsolatesIsChecked
        {
            get { return _isolatesIsChecked; }
            set
            {
                 SetProperty<bool>(ref _isolatesIsChecked, value);
            }
        }


        public bool TestsIsChecked
        {
            get { return _testsIsChecked; }
            set
            {
                SetProperty<bool>(ref _testsIsChecked, value);
            }
        }


        public bool DemoIsChecked
        {
            get { return _demoIsChecked; }
            set
            {
            SetProperty<bool>(ref _demoIsChecked, value);
            }
        }


        public bool AccessCodeIsChecked
        {
            get { return _accessCodeIsChecked; }
            set
            {
                SetProperty<bool>(ref _accessCodeIsChecked, value);
            }
        }


        public bool FunctionChangesIsChecked
        {
            get { return _functionChangesIsChecked; }
            set
            {
                SetProperty<bool>(ref _functionChangesIsChecked, value);

            }
        }


        public bool FunctionDownloadsIsChecked
        {
            get { return _functionDownloadsIsChecked; }
            set
            {
                SetProperty<bool>(ref _functionDownloadsIsChecked, value);
            }
        }


        public bool PowerUpsIsChecked
        {
            get { return _powerUpsIsChecked; }
            set
            {
                SetProperty<bool>(ref _powerUpsIsChecked, value);
            }
        }


        public bool FastLearnIsChecked
        {
            get { return _fastLearnIsChecked; }
            set
            {
                SetProperty<bool>(ref _fastLearnIsChecked, value);
            }
        }


        public bool FlowSetupsIsChecked
        {
            get { return _flowSetupsIsChecked; }
            set
            {
                SetProperty<bool>(ref _flowSetupsIsChecked, value);
            }
        }


        public bool DayNightIsChecked
        {
            get { return _dayNightIsChecked; }
            set
            {
                SetProperty<bool>(ref _dayNightIsChecked, value);
            }
        }


        public bool AlarmsIsChecked
        {
            get { return _alarmsIsChecked; }
            set
            {
                SetProperty<bool>(ref _alarmsIsChecked, value);

            }
        }


        public bool FaultsIsChecked
        {
            get { return _faultsIsChecked; }
            set
            {
                SetProperty<bool>(ref _faultsIsChecked, value);

            }
        }


        public bool AllIsChecked
        {
            get { return _allIsChecked; }
            set
            {
                // Copies the value into every category flag through ApplyAllFilters, so clearing
                // All also clears every category. The date filter flag is not touched.
                SetProperty<bool>(ref _allIsChecked, value);
                if (value)
                {
                    ApplyAllFilters(true);
                }
                else
                {
                    ApplyAllFilters(false);
                }
            }
        }


        public bool BetweenDatesIsChecked
        {
            get { return _betweenDatesIsChecked; }
            set
            {
                // Keeps the date pickers enabled exactly while the date filter is on. StartDate
                // and EndDate keep their values when the filter is turned off.
                SetProperty<bool>(ref _betweenDatesIsChecked, value);
                if (value)
                {
                    DatePickerEnabled = true;
                }
                else
                {
                    DatePickerEnabled = false;
                }
            }
        }


        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                SetProperty<DateTime>(ref _startDate, value);

            }
        }


        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                SetProperty<DateTime>(ref _endDate, value);
            }
        }

        public bool DatePickerEnabled
        {
            get { return _datePickerEnabled; }
            set
            {
                SetProperty<bool>(ref _datePickerEnabled, value);
            }
        }

        #endregion


        public bool AreFileCommandsEnabled
        {
            get
            {
                // Uses the same states as CoreStateFree plus Disconnected, so saving and opening
                // files still works without a connection.
                return ((_core.CurrentState == MainState.Disconnected) ||
                       (_core.CurrentState == MainState.Idle) ||
                       (_core.CurrentState == MainState.ReadingHistogram) ||
                       _core.CurrentState == MainState.ReadingShortPoll ||
                       _core.CurrentState == MainState.ReadingChartLive);
            }
        }


        #region Selection Mode

        ///<summary> Is the Combo enabled? </summary>
        ///<c> Combo disabled while reading Event Log, loading events, Erasing ... </c>
        public bool IsComboEnabled
        {
            // The combo is locked offline because a file log has only its own device to pick.
            get { return ((CoreStateFree || _core.CurrentState == MainState.Idle) && !_isOffline); }
        }


        ///<summary> Is All option checked? </summary>
        public bool IsAllModeChecked
        {
            get { return _isAllModeChecked; }
            set
            {
                SetProperty<bool>(ref _isAllModeChecked, value);
                // Changing the mode radio buttons or the read dates re-evaluates CanDoOK, so the
                // dialog's OK button follows the choice.
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }


        ///<summary> Is Erase Event Log option checked? </summary>
        public bool IsEraseEventLogChecked
        {
            get { return _isEraseEventLogChecked; }
            set
            {
                SetProperty<bool>(ref _isEraseEventLogChecked, value);
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }


        ///<summary> Is Date option checked? </summary>
        public bool IsDateModeChecked
        {
            get { return _isDateModeChecked; }
            set
            {
                SetProperty<bool>(ref _isDateModeChecked, value);
            }
        }


        ///<summary> (UNUSED) Is the current device a multisense display? </summary>
        public bool IsMultisense
        {
            get { return (_currentDevice is MultisenseDetector || _currentDevice is MultisenseDisplay); }
        }


        ///<summary> Start DateTime of the Event Log to read </summary>
        public DateTime StartEventLogDate
        {
            get { return _startEventLogDate; }
            set
            {
                SetProperty<DateTime>(ref _startEventLogDate, value);
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }


        ///<summary> End DateTime of the Event Log to read </summary>
        public DateTime EndEventLogDate
        {
            get { return _endEventLogDate; }
            set
            {
                SetProperty<DateTime>(ref _endEventLogDate, value);
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Sets the address first so that _currentDevice exists, then creates the commands. The
        /// filters start all on through AllIsChecked, and the read range defaults to today. Core
        /// events are not hooked here; one of the Initialize methods does that.
        /// </summary>
        public EventLogViewModel(ICore core, IDeviceRepository repository, byte deviceAddress, ITranslator translator) :
            base(translator)
        {
            _core = core;
            _repository = repository;
            CurrentDeviceAddress = deviceAddress;
            ReloadEventsCommand = new DelegateCommand(ReloadEvents, CanReloadEvents);
            OpenFiltersCommand = new DelegateCommand(OpenFilters, CanOpenFilters);
            ApplyFiltersCommand = new DelegateCommand(ApplyFilters, CanApplyFilters);
            CancelFiltersCommand = new DelegateCommand(CancelFilters, CanCancelFilters);
            CloseCommand = new DelegateCommand(Close, CanClose);
            EraseEventLogCommand = new DelegateCommand(EraseEventLog, CanEraseEventLog);
            ComboSelectionChangedCommand = new DelegateCommand(SelectionChanged);

            _foundDevices = new ObservableCollection<DeviceInfoView>();
            _fileDevices = new ObservableCollection<DeviceInfoView>();

            AllIsChecked = true;
            _betweenDatesIsChecked = false;
            _endEventLogDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
            _startEventLogDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
        }

        #endregion

        #region Methods

        #region Event Handling Methods
        /// <summary>
        /// Cancels a read that is still running for this device, then unhooks the core handlers so
        /// later core events no longer reach this instance, and drops the device.
        /// </summary>
        public void OnDispose()
        {
            if (_core.CurrentState == MainState.ReadingEventLog)
            {
                _core.CancelEventLogTransmision(_currentDevice);
            }
            if (_core != null)
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
            }
            _currentDevice = null;
        }
        #endregion

        /// <summary>
        /// Prepares the event-log window for an online device. It hooks the core, turns all filters
        /// on, clears the device and the offline and reload flags, and sets both filter dates to
        /// the current time.
        /// </summary>
        public override void Initialize()
        {
            if (_core != null)
            {
                // Removing the handlers before adding them keeps exactly one subscription each
                // when an Initialize method runs again on the same instance. Without this, every
                // core event would be handled once more per repeated call.
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;
            }
            AllIsChecked = true;
            _betweenDatesIsChecked = false;
            _currentDevice = null;

            _isOffline = false;
            _isReloading = false;

            StartDate = DateTime.Now;
            EndDate = DateTime.Now;

            base.Initialize();
        }

        /// <summary>
        /// Does the same as Initialize but starts offline, so SelectedDevice and HandlerLoadedEvent
        /// leave the repository alone until OpenEventLogFile supplies a device.
        /// </summary>
        public void InitializeOffline()
        {
            if (_core != null)
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;
            }
            AllIsChecked = true;
            _betweenDatesIsChecked = false;
            _currentDevice = null;

            _isOffline = true;
            _isReloading = false;

            StartDate = DateTime.Now;
            EndDate = DateTime.Now;

            base.Initialize();
        }

        /// <summary>
        /// Prepares the mode-selection dialog. It hooks the core and puts the mode, the radio flags
        /// and the read range back to their defaults.
        /// </summary>
        public void InitializeMode()
        {
            if (_core != null)
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;
            }

            ResetAllModeValues();
            base.Initialize();
        }

        /// <summary>
        /// Writes the radio fields directly and then raises their three notifications, so the radio
        /// setters' CanExecute refresh does not run here. The read dates go through their setters,
        /// which refresh OK, and both are set to the current time rather than to day bounds.
        /// </summary>
        private void ResetAllModeValues()
        {
            _currentDevice = null;

            _isReloading = false;

            StartDate = DateTime.Now;
            EndDate = DateTime.Now;

            _mode = EventLogMode.All;
            _isAllModeChecked = true;
            _isDateModeChecked = false;
            _isEraseEventLogChecked = false;

            StartEventLogDate = DateTime.Now;
            EndEventLogDate = DateTime.Now;

            OnPropertyChanged(() => IsAllModeChecked);
            OnPropertyChanged(() => IsDateModeChecked);
            OnPropertyChanged(() => IsEraseEventLogChecked);
        }
        /// <summary>
        /// Online, rebuilds the combo list from the repository and selects the entry whose address
        /// matches the current device. Assigning SelectedDevice re-fetches that device and
        /// refreshes the view. Offline, OpenEventLogFile builds the list instead.
        /// </summary>
        public override void HandlerLoadedEvent()
        {
            if (!_isOffline)
            {
                CreateDevicesList();

                foreach (var item in _foundDevices)
                {
                    if (item.DeviceAddress == _currentDevice.Address)
                    {
                        SelectedDevice = item;
                        break;
                    }
                }
            }
            AllIsChecked = true;
            _betweenDatesIsChecked = false;

        }

        public DelegateCommand ComboSelectionChangedCommand { get; private set; }
        /// <summary>
        /// Starts a read for the newly selected device only while the core is free and the view is
        /// online, using the mode stored by DoOK and the current reload flag. The filters are then
        /// set back to all, so the new log is shown unfiltered.
        /// </summary>
        private void SelectionChanged()
        {
            if (SelectedDevice != null && CoreStateFree && !_isOffline)
            {
                RequestSelectedEventLogMode(_isReloading);
            }
            AllIsChecked = true;
            _betweenDatesIsChecked = false;
        }

        public DelegateCommand ReloadEventsCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// Marks the request as a reload so that Erase mode reads instead of erasing again. Nothing
        /// here clears the flag afterwards, so later selection changes are also passed on as
        /// reloads until an Initialize method or ResetAllModeValues runs.
        /// </summary>
        private void ReloadEvents()
        {
            _isReloading = true;
            RequestSelectedEventLogMode(_isReloading);
            AllIsChecked = true;
            _betweenDatesIsChecked = false;
        }
        private bool CanReloadEvents()
        {
            return CoreStateFree && !_isOffline;
        }


        public DelegateCommand OpenFiltersCommand { get; private set; }
        /// <summary>
        /// Telrovex devices get the telrovex filter window and all other devices get the multisense
        /// one. This matches the flags that FilterEvent checks for each family's events.
        /// </summary>
        private void OpenFilters()
        {
            if(_currentDevice is TelrovexCommandModule || _currentDevice is TelrovexDetector)
            {
                OnWindowAction(new WindowActionEventArgs(WindowAction.Open, RemoteWindowType.TelrovexFilters, true));
            }
            else
            {
                OnWindowAction(new WindowActionEventArgs(WindowAction.Open, RemoteWindowType.MultisenseFilters, true));
            }
        }
        private bool CanOpenFilters()
        {
            // Needs at least one event, plus either a free core or no connection, so a log opened
            // from a file can still be filtered.
            return ((DeviceEventLog.EventsCollection.Count > 0) &&
                    (CoreStateFree || _core.CurrentState == MainState.Disconnected));
        }


        public DelegateCommand ApplyFiltersCommand { get; private set; }
        /// <summary>
        /// A start date after the end date shows a translated error and leaves the window open;
        /// this check runs even when the date filter is off. Otherwise, raising Events rebuilds the
        /// list through FilterEvent and the matching filter window closes.
        /// </summary>
        public void ApplyFilters()
        {
            if (StartDate <= EndDate)
            {
                OnPropertyChanged(() => Events);
                if (_currentDevice is TelrovexCommandModule || _currentDevice is TelrovexDetector)
                {
                    OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.TelrovexFilters, true));
                }
                else
                {
                    OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.MultisenseFilters, true));
                }
            }
            else
            {
                OnError(new ErrorMessageEventArgs(_translator["MISC_MSG_DATES"], true));
            }
        }
        public bool CanApplyFilters()
        {
            return (DeviceEventLog.EventsCollection.Count > 0);
        }


        public DelegateCommand CancelFiltersCommand { get; private set; }
        /// <summary>
        /// Closes the window without raising Events. The flag setters have already stored any
        /// changes made in the window, so those changes take effect at the next Events rebuild.
        /// </summary>
        private void CancelFilters()
        {
            if (_currentDevice is TelrovexCommandModule || _currentDevice is TelrovexDetector)
            {
                OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.TelrovexFilters, true));
            }
            else
            {
                OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.MultisenseFilters, true));
            }
        }
        private bool CanCancelFilters()
        {
            return true;
        }


        public DelegateCommand CloseCommand { get; private set; }
        private void Close()
        {
            OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.EventLog, true));
        }
        private bool CanClose()
        {
            return true;
        }


        public DelegateCommand EraseEventLogCommand { get; private set; }
        /// <summary>
        /// Starts an erase. When it finishes correctly, _core_OperationFinished starts a fresh
        /// read. The core reports a refused request as an InvalidOperationException whose message
        /// is used as a translation key.
        /// </summary>
        private void EraseEventLog()
        {
            try
            {
                _core.StartEraseEventLog(_currentDevice);
            }
            catch (InvalidOperationException ex)
            {
                OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
            }
        }
        private bool CanEraseEventLog()
        {
            // Telrovex devices never allow an erase from this command.
            if(_currentDevice is TelrovexCommandModule || _currentDevice is TelrovexDetector)
            {
                return false;
            }
            return (CoreStateFree && !_isOffline);
        }

        /// <summary>
        /// Stores the chosen mode, opens the event-log window for this address, and then closes the
        /// mode dialog.
        /// </summary>
        public override void DoOK()
        {
            StoreSelectedMode();
            OnWindowAction(new WindowActionEventArgs(WindowAction.Open, RemoteWindowType.EventLog, false, CurrentDeviceAddress));
            OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.SelectedEventLogMode, true));
        }
        public override bool CanDoOK()
        {
            // Erase and All are always valid. Date mode needs the start not to be after the end,
            // so 10 March to 9 March disables OK. With nothing checked, it falls back to All by
            // setting the field without a notification and allows OK.
            if (_isEraseEventLogChecked || _isAllModeChecked)
            {
                return true;
            }
            if (_isDateModeChecked)
            {
                return (StartEventLogDate <= EndEventLogDate);
            }
            if (_isAllModeChecked == false && _isDateModeChecked == false && _isEraseEventLogChecked == false)
            {
                _isAllModeChecked = true;
                return true;
            }
            return false;
        }
        public override void DoCancel()
        {
            OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.SelectedEventLogMode, true));
        }
        protected override bool CanDoCancel()
        {
            return true;
        }

        /// <summary>
        /// Decides whether Events must go through FilterEvent. A cleared All always counts as a
        /// filter. With All set, the result is true as soon as any category flag of the device's
        /// family or the date flag is on. Because All turns every flag on, an telrovex device then
        /// gets true with all its categories passing; with All set and every flag off, the result
        /// is false and everything is shown.
        /// </summary>
        private bool HaveFilter()
        {
            if (_currentDevice is TelrovexCommandModule || _currentDevice is TelrovexDetector)
            {
                if (!AllIsChecked)
                    return true;

                bool check = (AlarmsIsChecked || FaultsIsChecked || ResetsIsChecked || IsolatesIsChecked || TestsIsChecked
                 || DayNightIsChecked || FastLearnIsChecked || FunctionChangesIsChecked || FunctionDownloadsIsChecked
                 || FlowSetupsIsChecked || DemoIsChecked || AccessCodeIsChecked || PowerUpsIsChecked || BetweenDatesIsChecked);

                return check;
            }
            if (!AllIsChecked)
                return true;

            return (AlarmsIsChecked || FaultsIsChecked || WarningsIsChecked || InfoFlagsIsChecked
                || InfoTelrovexIsChecked || InfoOtherIsChecked || BetweenDatesIsChecked);
        }
        /// <summary>
        /// Events outside the date range are dropped whatever their type. Otherwise the event's
        /// FilterType selects the matching flag. Unknown categories and events of neither message
        /// type are dropped.
        /// </summary>
        private bool FilterEvent(EventMsgConverter eventMsgConverter)
        {
            //Date Filter (must be checked before type)
            if (BetweenDatesIsChecked)
            {
                // The end bound is moved one day later so that events on the end date are kept.
                // EndDate 10 March 14:00 gives a limit of 11 March 14:00, so an event at 10 March
                // 20:00 passes. The start bound is used as it is, time of day included.
                DateTime endTime = EndDate.AddDays(1);
                if (eventMsgConverter.EventDateTime > endTime || eventMsgConverter.EventDateTime < StartDate)
                {
                    return false;
                }
            }
            //Type Filter
            if (eventMsgConverter.EventMsg is MultisenseEventMsg)
            {
                var eventMsg = eventMsgConverter.EventMsg as MultisenseEventMsg;

                switch (eventMsg.FilterType)
                {
                    case MultisenseFilterType.TelrovexInformation:
                        return InfoTelrovexIsChecked;
                    case MultisenseFilterType.Alarms:
                        return AlarmsIsChecked;
                    case MultisenseFilterType.Faults:
                        return FaultsIsChecked;
                    case MultisenseFilterType.FlagsInformation:
                        return InfoFlagsIsChecked;
                    case MultisenseFilterType.OtherInformation:
                        return InfoOtherIsChecked;
                    case MultisenseFilterType.Warnings:
                        return WarningsIsChecked;
                    default:
                        return false;
                }
            }

            if (eventMsgConverter.EventMsg is TelrovexEventMsg)
            {
                var eventMsg = eventMsgConverter.EventMsg as TelrovexEventMsg;

                switch (eventMsg.FilterType)
                {
                    case TelrovexFilterType.AccessCode:
                        return AccessCodeIsChecked;
                    case TelrovexFilterType.Alarms:
                        return AlarmsIsChecked;
                    case TelrovexFilterType.DayNigth:
                        return DayNightIsChecked;
                    case TelrovexFilterType.Demo:
                        return DemoIsChecked;
                    case TelrovexFilterType.FastLearn:
                        return FastLearnIsChecked;
                    case TelrovexFilterType.Faults:
                        return FaultsIsChecked;
                    case TelrovexFilterType.FlowSetup:
                        return FlowSetupsIsChecked;
                    case TelrovexFilterType.FunctionDownloads:
                        return FunctionDownloadsIsChecked;
                    case TelrovexFilterType.FuntionChanges:
                        return FunctionChangesIsChecked;
                    case TelrovexFilterType.Isolates:
                        return IsolatesIsChecked;
                    case TelrovexFilterType.PowerUps:
                        return PowerUpsIsChecked;
                    case TelrovexFilterType.Resets:
                        return ResetsIsChecked;
                    case TelrovexFilterType.Tests:
                        return TestsIsChecked;
                    default:
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets every category flag of both device families. Each setter raises its own
        /// notification, so the filter window's check boxes follow. The date flag stays as it is.
        /// </summary>
        private void ApplyAllFilters(bool value)
        {
            AlarmsIsChecked = value;
            FaultsIsChecked = value;
            ResetsIsChecked = value;
            IsolatesIsChecked = value;
            TestsIsChecked = value;
            DemoIsChecked = value;
            AccessCodeIsChecked = value;
            FunctionChangesIsChecked = value;
            FunctionDownloadsIsChecked = value;
            PowerUpsIsChecked = value;
            FastLearnIsChecked = value;
            FlowSetupsIsChecked = value;
            DayNightIsChecked = value;
            WarningsIsChecked = value;
            InfoFlagsIsChecked = value;
            InfoOtherIsChecked = value;
            InfoTelrovexIsChecked = value;
        }

        #region Handlers
        /// <summary>
        /// A CurrentState change refreshes the flags, the list and the command states. A progress
        /// change refreshes only the two progress properties. A FileProgress change re-reads the
        /// log properties, so the list grows while events arrive.
        /// </summary>
        private void _core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentState")
            {
                UpdateView();
            }
            if (e.PropertyName == "ReceptionProgress")
            {
                OnPropertyChanged(() => CurrentProgressBar);
                OnPropertyChanged(() => CurrentProgressValue);
            }
            if (e.PropertyName == "FileProgress")
            {
                UpdateEventLogValues();
                OnPropertyChanged(() => IsLoading);
            }
        }
        /// <summary>
        /// A disconnection closes the log window whether or not the operation finished correctly. A
        /// correct erase chains into a full read; this is how both Erase mode and the erase command
        /// end up showing the new log.
        /// </summary>
        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            if (e.IsFinishedCorrectly)
            {
                switch (e.Operation)
                {
                    case MainState.Disconnected:
                    case MainState.Disconnecting:
                        OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.EventLog, true));
                        break;
                    case MainState.ErasingEventLog:
                        try
                        {
                            _core.StartReadEventLog(_currentDevice);
                        }
                        catch (InvalidOperationException ex)
                        {
                            OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (e.Operation)
                {
                    case MainState.Disconnected:
                    case MainState.Disconnecting:
                        OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.EventLog, true));
                        break;
                    // A failed read shows a translated message for a cancellation or a timeout and
                    // no message for other errors. The window closes in every case.
                    case MainState.ReadingEventLog:
                        if (e.Error is CancelOfTransmissionFileException)
                        {
                            OnError(new ErrorMessageEventArgs(_translator["ERR_TXCANCELED"], true));
                        }
                        else if (e.Error is TimeoutRemoteModelException)
                        {
                            OnError(new ErrorMessageEventArgs(_translator["ERR_TIMEOUT"], true));
                        }
                        OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.EventLog, true));
                        break;
                    // A failed erase keeps the window open and reports only timeouts.
                    case MainState.ErasingEventLog:
                        if (e.Error is TimeoutRemoteModelException)
                        {
                            OnError(new ErrorMessageEventArgs(_translator["ERR_TIMEOUT"], true));
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Update View Methods

        /// <summary>
        /// Raises the general flags, then the log values (which rebuilds Events), then the
        /// commands' CanExecute states.
        /// </summary>
        private void UpdateView()
        {
            UpdateGeneralProperties();
            UpdateEventLogValues();
            UpdateCommands();
        }

        private void UpdateGeneralProperties()
        {
            OnPropertyChanged(() => IsLoading);
            OnPropertyChanged(() => AreFileCommandsEnabled);
            OnPropertyChanged(() => IsComboEnabled);
            OnPropertyChanged(() => ShowProgress);
            OnPropertyChanged(() => AreEvents);
            OnPropertyChanged(() => ShowNoEvents);
        }

        private void UpdateEventLogValues()
        {
            OnPropertyChanged(() => StartDateTime);
            OnPropertyChanged(() => Events);
            OnPropertyChanged(() => DevicesList);
        }

        private void UpdateCommands()
        {
            ReloadEventsCommand.RaiseCanExecuteChanged();
            OpenFiltersCommand.RaiseCanExecuteChanged();
            EraseEventLogCommand.RaiseCanExecuteChanged();
            ComboSelectionChangedCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Device Lists Methods

        ///<summary> Creates device list of found devices </summary>
        ///<returns> ObservableCollection of found device Info to fill the combo box </returns>
        private ObservableCollection<DeviceInfoView> CreateDevicesList()
        {
            // Online, rebuilds _foundDevices from every repository device in collection order.
            // Offline, it lists only the file device and selects it; the SelectedDevice setter
            // skips the repository lookup while offline.
            if (!_isOffline)
            {
                _foundDevices.Clear();
                // isCommandModuleFound is set once any device in the collection reports a
                // command module.
                var isCommandModuleFound = false;
                for (int i = 0; i < _repository.DeviceCollection.Count; i++)
                {
                    //DisplayPosition = [Address - 1]
                    bool isFound;
                    _foundDevices.Add(CreateFoundDevice(i, out isFound));
                    isCommandModuleFound |= isFound;
                }
                FindCommandModule(isCommandModuleFound);
                return _foundDevices;
            }
            else
            {
                _fileDevices.Clear();
                DeviceInfoView deviceInfo = new DeviceInfoView();
                deviceInfo.DeviceAddress = _currentDevice.Address;

                _fileDevices.Add(deviceInfo);
                SelectedDevice = _fileDevices[0];
                return _fileDevices;
            }
        }

        ///<summary> Creates found device info </summary>
        ///<param name="repositoryCollectionPosition"> the required repository list position </param>
        ///<returns> A DeviceInfo with DataBiding to the view </returns>
        private DeviceInfoView CreateFoundDevice(int repositoryCollectionPosition, out bool isCommandModuleFound)
        {
            // Copies address, text, type and firmware version from the repository entry. Parent 0
            // marks a top-level device. A ModuLaserCMD is labelled with no parent and reported as
            // the command module, and any other top-level device is labelled as belonging to the
            // command module. A non-zero parent is shown as a three-digit address, so 7 becomes
            // 007.
            DeviceInfoView item = new DeviceInfoView();
            isCommandModuleFound = false;
            item.IsFound = true;
            item.DeviceAddress = _repository.DeviceCollection[repositoryCollectionPosition].Settings.DevInfo.DeviceAddress;
            item.DeviceText = _repository.DeviceCollection[repositoryCollectionPosition].Settings.DevInfo.DeviceText;
            item.DeviceType = _repository.DeviceCollection[repositoryCollectionPosition].Settings.DevInfo.DeviceType;
            item.FwVersion = _repository.DeviceCollection[repositoryCollectionPosition].Settings.DevInfo.FwVersion;
            if (_repository.DeviceCollection[repositoryCollectionPosition].Settings.DevInfo.Parent == 0)
            {
                if (_repository.DeviceCollection[repositoryCollectionPosition].Settings.DevInfo.DeviceType == DeviceType.ModuLaserCMD)
                {
                    item.Parent = _translator["COMMON_NONE"];
                    isCommandModuleFound = true;
                }
                else
                {
                    item.Parent = _translator["COMMON_COMMAND_MODULE"];
                }

            }
            else
            {
                item.Parent = _repository.DeviceCollection[repositoryCollectionPosition].Settings.DevInfo.Parent.ToString("000");
            }
            return item;
        }
        /// <summary>
        /// When no command module was reported, the first MIN or STD display with parent 0 is
        /// relabelled as having no parent. The search stops at that first match, whether or not its
        /// entry is found in the list.
        /// </summary>
        private void FindCommandModule(Boolean isCommandModuleFound)
        {
            if (!isCommandModuleFound)
            {
                foreach (var foundDevice in _repository.DeviceCollection)
                {
                    if (foundDevice.Settings.DevInfo.DeviceType == DeviceType.ModuLaserMIN || foundDevice.Settings.DevInfo.DeviceType == DeviceType.ModuLaserSTD)
                    {
                        if (foundDevice.Settings.DevInfo.Parent == 0)
                        {
                            foreach (DeviceInfoView deviceView in _foundDevices)
                            {
                                if (deviceView.DeviceAddress == foundDevice.Settings.DevInfo.DeviceAddress)
                                {
                                    deviceView.Parent = _translator["COMMON_NONE"];
                                    return;
                                }
                            }
                            return;
                        }

                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Raises Events only when a device is set, because the Events getter reads that device's
        /// log. The list is then rebuilt with the current language.
        /// </summary>
        public override void UpdateStrings()
        {
            if (_currentDevice != null && Events != null)
                OnPropertyChanged(() => Events);

            base.UpdateStrings();
        }

        #region Saving Methods

        /// <summary>
        /// Writes a title line, a translated header row and one comma-separated line per entry of
        /// Events, so the CSV holds exactly what the current filters show. Dates use the current
        /// culture's short general "g" format. The file is overwritten if it already exists.
        /// </summary>
        public void SaveCsvEventLogFile(string filePath)
        {
            StreamWriter stream = null;
            try
            {
                //Create the StreamWriter with a UTF-8 byte order mark.
                //Make sure that the last parameter is 'true' on all cultures.
                stream = new StreamWriter(filePath, false, new UTF8Encoding(true));
                stream.AutoFlush = true;

                EnumValueToXMLDecriptionConverter deviceTypeConverter = new EnumValueToXMLDecriptionConverter();
                // The title is made of the translated event-log label, the device type's
                // description and the three-digit address. It ends in a newline and WriteLine adds
                // another, which leaves a blank line before the header.
                var line = _translator["COMMON_EVENTLOG"] +" - "+
                        deviceTypeConverter.Convert(_currentDevice.Settings.DevInfo.DeviceType, typeof(DeviceType), null, System.Globalization.CultureInfo.InvariantCulture) +
                        " (" + _currentDevice.Address.ToString("000") + ")\n";
                stream.WriteLine(line);
                line = _translator["COMMON_DATE"] + "," + _translator["COMMON_TYPE"] + "," + _translator["BV_EVENT_TYPE"]
                    + "," + _translator["BV_PARAM1"] + "," + _translator["BV_PARAM2"] + "," + _translator["BV_PARAM3"];
                stream.WriteLine(line);
                EnumValueToDecriptionConverter con1 = new EnumValueToDecriptionConverter();
                con1.Translator = _translator;
                foreach (EventMsgConverter eventMsg in Events)
                {
                    if (eventMsg.EventMsg is TelrovexEventMsg)
                    {
                        var eventMsgTemp = (TelrovexEventMsg)eventMsg.EventMsg;
                        // Category and event type become translated descriptions through the
                        // converter. The three Aux values are written as the converter gives them.
                        string filter = con1.Convert(eventMsgTemp.FilterType, null, null, null).ToString();
                        string eventType = con1.Convert(eventMsgTemp.EventType, null, null, null).ToString();
                        line = eventMsgTemp.EventDateTime.ToString("g") + "," + filter + "," +
                                       eventType + "," + eventMsg.Aux1 + "," + eventMsg.Aux2 + "," + eventMsg.Aux3;

                    }
                    else
                    {
                        if (eventMsg.EventMsg is MultisenseEventMsg)
                        {
                            var eventMsgTemp = (MultisenseEventMsg)eventMsg.EventMsg;
                            string filter = con1.Convert(eventMsgTemp.FilterType, null, null, null).ToString();
                            string eventType = con1.Convert(eventMsgTemp.EventType, null, null, null).ToString();
                            line = eventMsgTemp.EventDateTime.ToString("g") + "," + filter + "," +
                                       eventType + "," + eventMsg.Aux1 + "," + eventMsg.Aux2 + "," + eventMsg.Aux3;
                        }
                    }
                    stream.WriteLine(line);

                }
                if (stream != null)
                {
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                if (stream != null)
                {
                    try
                    {
                        stream.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
                // Any failure is logged with the exception message and thrown again as a plain
                // Exception that carries the translated write-permission text, so the caller shows
                // that text whatever the cause was.
                DebugTrace.WriteLine(DebugTrace.TraceType.Error, ToString(), "SaveCSVChartRecordFile",
                                    "Error saving Event log .csv file. Exception: " + ex.Message);
                throw new Exception(_translator["ERR_IO_XMLWRITEPERMISSIONS"]);
            }
        }

        /// <summary>
        /// Wraps the unfiltered device log and the device into a SerializableEventLog, so the file
        /// keeps every event whatever the filters are. The culture is restored in finally even if
        /// serialization fails, and any failure is reported through OnError instead of being
        /// thrown.
        /// </summary>
        public void SaveEvtEventLogFile(string filePath)
        {
            var evtEventLog = new SerializableEventLog(_currentDevice.DeviceEventLog, _currentDevice);

            try
            {//The Serializer need to has the information in the dot format instead of the comma format
                System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
                try
                {
                    new EventLogSerializer().Serialize(filePath, evtEventLog);
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = ci;
                }

            }
            catch (Exception)
            {
                OnError(new ErrorMessageEventArgs(_translator["ERR_IO_XMLWRITEPERMISSIONS"], true));

            }

        }

        /// <summary>
        /// Switches to offline mode before reading. It deserializes under en-GB so numbers are read
        /// the same way SaveEvtEventLogFile wrote them. The device class then follows the stored
        /// type: the two ModuLaser detectors become MultisenseDetector, MIN, STD and CMD become
        /// MultisenseDisplay, the two command module types become TelrovexCommandModule, and every
        /// other type becomes TelrovexDetector.
        /// </summary>
        public void OpenEventLogFile(string filePath)
        {
            try
            {
                _isOffline = true;
                System.Globalization.CultureInfo oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
                SerializableEventLog evtEventLog;
                try
                {
                    evtEventLog = new EventLogSerializer().Deserialize(filePath);
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;
                }

                if (evtEventLog.DeviceType == DeviceType.ModuLaserAdvancedDetector
                    || evtEventLog.DeviceType == DeviceType.ModuLaserStandardDetector)
                {
                    _currentDevice = new MultisenseDetector(evtEventLog.DeviceAddress);
                }
                else if (evtEventLog.DeviceType == DeviceType.ModuLaserMIN
                    || evtEventLog.DeviceType == DeviceType.ModuLaserSTD || evtEventLog.DeviceType == DeviceType.ModuLaserCMD)
                {
                    _currentDevice = new MultisenseDisplay(evtEventLog.DeviceAddress);
                }
                else if (evtEventLog.DeviceType == DeviceType.PCCMDModule || evtEventLog.DeviceType == DeviceType.HSSD2CMDModule)
                {
                    _currentDevice = new TelrovexCommandModule(evtEventLog.DeviceAddress);
                }
                else
                {
                    _currentDevice = new TelrovexDetector(evtEventLog.DeviceAddress);
                }
                // The loaded log replaces the new device's log. Then the single-entry device list
                // is built, the view is refreshed and the events are translated again.
                _currentDevice.DeviceEventLog = evtEventLog.EventLog;
                CreateDevicesList();
                UpdateView();
                UpdateStrings();
            }
            catch (Exception)
            {
                // On any failure the translated error is shown and a new MultisenseDetector at
                // address 0 becomes the current device, while _isOffline stays set.
                OnError(new ErrorMessageEventArgs(_translator["ERR_SAVE_OPENFILE"], true));
                _currentDevice = new MultisenseDetector(0);
            }
        }
        #endregion

        #region Mode Selection Methods
        /// <summary>
        /// Checks All, then Date, then Erase, so the first checked flag wins. With none checked,
        /// _mode keeps its previous value.
        /// </summary>
        private void StoreSelectedMode()
        {
            if (IsAllModeChecked)
            {
                _mode = EventLogMode.All;
            }
            else
            {
                if (IsDateModeChecked)
                {
                    _mode = EventLogMode.DateTime;
                }
                else
                {
                    if (IsEraseEventLogChecked)
                    {
                        _mode = EventLogMode.Erase;
                    }
                }
            }
        }

        ///<summary> Request the Event Log with the selected mode or clears the old one when switching device </summary>
        private void RequestSelectedEventLogMode(Boolean isReloading = false)
        {
            // Clears the old events first, so IsLoading and StartDateTime return to their
            // empty-log state before the new read starts. The view also leaves offline mode here.
            _currentDevice.DeviceEventLog.ClearList();
            _isOffline = false;

            // Telrovex devices ignore the mode and always read the whole log.
            if(_currentDevice is TelrovexDetector || _currentDevice is TelrovexCommandModule)
            {
                try
                {
                    _core.StartReadEventLog(_currentDevice);
                }
                catch (InvalidOperationException ex)
                {
                    OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
                }
            }
            else
            {
                switch (_mode)
                {
                    case EventLogMode.DateTime:
                        try
                        {
                            // Sets the stored end date to 23:59:59 of its day and writes it back
                            // through the property. An end date of 10 March 00:00:00 becomes 10 March
                            // 23:59:59, so the whole last day is requested.
                            TimeSpan endingTime = new TimeSpan(23, 59, 59);
                            EndEventLogDate = EndEventLogDate.Date + endingTime;
                            _core.StartReadEventLog(_currentDevice, StartEventLogDate, EndEventLogDate);
                        }
                        catch (InvalidOperationException ex)
                        {
                            OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
                            break;
                        }
                        break;
                    // Erase mode reads only on a reload. Otherwise nothing is read here; the erase
                    // below runs, and its correct finish starts the read from
                    // _core_OperationFinished.
                    case EventLogMode.Erase:
                        if (isReloading)
                        {
                            try
                            {
                                _core.StartReadEventLog(_currentDevice);
                            }
                            catch (InvalidOperationException ex)
                            {
                                OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
                                break;
                            }
                        }
                        break;
                    case EventLogMode.All:
                    default:
                        try
                        {
                            _core.StartReadEventLog(_currentDevice);
                        }
                        catch (InvalidOperationException ex)
                        {
                            OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
                            break;
                        }
                        break;
                }
                // Only a first request in Erase mode erases. A reload in that mode has already
                // read above, so the log is not erased a second time.
                if (!(isReloading) && (_mode == EventLogMode.Erase))
                {
                    try
                    {
                        _core.StartEraseEventLog(_currentDevice);
                    }
                    catch (InvalidOperationException ex)
                    {
                        OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
                    }
                }
            }
        }
        /// <summary>
        /// Read modes offered by the mode dialog: the whole log, a date range, or erase first and
        /// then read.
        /// </summary>
        private enum EventLogMode { All, DateTime, Erase };
        #endregion
        #endregion
    }
}
