/*
 * Backs the main window: the grid of the repository's devices, the status bar (link, state and
 * progress of the core) and the ribbon commands, each of which asks the main window to show one of
 * its child windows for the selected device. SetLanguageText sends a device language file (.ilt)
 * through the core. Link changes are passed on to the view through ConnectionChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Microsoft.Practices.Prism.Commands;
using RemoteModel.Business;
using RemoteModel.Communications;
using RemoteModel.Core;
using RemoteSW.Languages;
using RemoteSW.Views;
using ZensaVel;

namespace RemoteSW.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private readonly ICore _core;
        private readonly IComManager _comManager;
        private readonly IDeviceRepository _repository;
        private readonly ViewModelLocator _locator;
        /// <summary>
        /// Filled in place by DeviceCollection_CollectionChanged, so the grid keeps its binding to
        /// the same collection.
        /// </summary>
        private ObservableCollection<DeviceInfoView> _devices = new ObservableCollection<DeviceInfoView>();
        /// <summary>
        /// A row of the grid, not the repository device; SelectedRepositoryDevice looks that device
        /// up by address.
        /// </summary>
        private DeviceInfoView _selectedDevice;
        /// <summary>
        /// True from SetLanguageText until the upload ends.
        /// </summary>
        private bool _sendingLanguageText;

        #region Properties

        /// <summary>
        /// One row per device of the repository, rebuilt whenever the repository changes.
        /// </summary>
        public ObservableCollection<DeviceInfoView> Devices
        {
            get { return _devices; }
        }

        public DeviceInfoView SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                SetProperty(ref _selectedDevice, value);
                // Several commands need a selection, so each change queries them again.
                RaiseCommandsCanExecute();
            }
        }

        /// <summary>
        /// Link and state of the core, for the status bar.
        /// </summary>
        public string StatusText
        {
            get
            {
                ConnectionInfo info = _core.ConnectionInfo;
                // An Ethernet converter with a known IP address shows address:port, and other
                // links show the port name. The value is computed before the offline check but
                // only used when connected.
                string link = info.Type == ConnectionType.EthernetConverter && info.IPAddress != null
                    ? info.IPAddress + ":" + info.Port : info.PortName;
                if (!IsConnected)
                {
                    return _translator["COMMON_OFFLINE"];
                }
                // The state name picks its text: MainState.Idle looks up STATE_IDLE. A state with
                // no such key in any language file makes the translator throw LanguageException.
                return link + _translator["COMMON_SEPARATOR_SYMBOL"] + " " + _translator["STATE_" + _core.CurrentState.ToString().ToUpperInvariant()];
            }
        }

        /// <summary>
        /// Kind of the link, shown beside StatusText.
        /// </summary>
        public ConnectionType ConnectionType
        {
            get { return _core.ConnectionInfo.Type; }
        }

        public double Progress
        {
            get { return _core.ReceptionProgress; }
        }

        public bool IsConnected
        {
            // Relies on the declaration order of MainState: states after Disconnecting count as
            // connected, except Connecting.
            get { return _core.CurrentState > MainState.Disconnecting && _core.CurrentState != MainState.Connecting; }
        }

        public DelegateCommand CommunicationSettingsCommand { get; private set; }
        public DelegateCommand ScanCommand { get; private set; }
        public DelegateCommand DeviceSettingsCommand { get; private set; }
        public DelegateCommand HistogramCommand { get; private set; }
        public DelegateCommand EventLogCommand { get; private set; }
        public DelegateCommand ChartRecordCommand { get; private set; }
        public DelegateCommand RelaysCommand { get; private set; }
        public DelegateCommand BusViewerCommand { get; private set; }
        public DelegateCommand StressTestLogCommand { get; private set; }
        public DelegateCommand StressTestChartCommand { get; private set; }
        public DelegateCommand LanguageCommand { get; private set; }
        public DelegateCommand AboutCommand { get; private set; }

        #endregion

        #region Constructor

        public MainViewModel(ICore core, IComManager comManager, IDeviceRepository repository, ITranslator translator, ViewModelLocator locator)
            : base(translator)
        {
            _core = core;
            _comManager = comManager;
            _repository = repository;
            _locator = locator;

            // Communication settings, language and about have no can-execute test, so they stay
            // enabled and are left out of RaiseCommandsCanExecute. The second argument of Show is
            // the dialog mode.
            CommunicationSettingsCommand = new DelegateCommand(() => Show(RemoteWindowType.CommunicationSettings, true));
            ScanCommand = new DelegateCommand(() => Show(RemoteWindowType.Scan, true), IsIdle);
            DeviceSettingsCommand = new DelegateCommand(() => Show(RemoteWindowType.DeviceSettings, false), () => IsIdle() && _selectedDevice != null);
            HistogramCommand = new DelegateCommand(() => Show(RemoteWindowType.Histogram, false), IsDetectorSelected);
            EventLogCommand = new DelegateCommand(() => Show(RemoteWindowType.SelectedEventLogMode, true), () => IsIdle() && _selectedDevice != null);
            ChartRecordCommand = new DelegateCommand(() => Show(RemoteWindowType.SelectedChartMode, true), IsDetectorSelected);
            // Relays need a Telrovex detector or command module in the repository at the selected
            // address.
            RelaysCommand = new DelegateCommand(() => Show(RemoteWindowType.Relays, true),
                () => IsIdle() && (SelectedRepositoryDevice is TelrovexDetector || SelectedRepositoryDevice is TelrovexCommandModule));
            // The bus viewer needs only a link, not an idle core or a selection.
            BusViewerCommand = new DelegateCommand(() => Show(RemoteWindowType.BusViewer, false), () => IsConnected);
            StressTestLogCommand = new DelegateCommand(() => Show(RemoteWindowType.StressTestLog, false), IsDetectorSelected);
            StressTestChartCommand = new DelegateCommand(() => Show(RemoteWindowType.StressTestChart, false), IsDetectorSelected);
            LanguageCommand = new DelegateCommand(() => Show(RemoteWindowType.Language, true));
            AboutCommand = new DelegateCommand(() => Show(RemoteWindowType.About, true));

            // Removed in OnDispose; until then the core, the manager and the repository hold
            // references to this object through these handlers.
            _core.PropertyChanged += _core_PropertyChanged;
            _core.OperationFinished += _core_OperationFinished;
            _comManager.ConnectedChanged += _comManager_ConnectedChanged;
            _repository.DeviceCollection.CollectionChanged += DeviceCollection_CollectionChanged;
            // The handler ignores its arguments, so this call fills the grid with the devices
            // already in the repository.
            DeviceCollection_CollectionChanged(null, null);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sends a device language file to the devices; the end is reported as information or error.
        /// </summary>
        public void SetLanguageText(string filePath)
        {
            try
            {
                // The flag is set only after the start has returned. A refused start throws first
                // and leaves it false, so no later put end is claimed as the upload.
                _core.StartSetLanguageText(filePath);
                _sendingLanguageText = true;
            }
            catch (InvalidOperationException ex)
            {
                OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
            }
        }

        /// <summary>
        /// Re-reads the grid, the status and the commands, as after a child window closed.
        /// </summary>
        public void UpdateView()
        {
            OnPropertyChanged(() => Devices);
            OnPropertyChanged(() => StatusText);
            OnPropertyChanged(() => ConnectionType);
            OnPropertyChanged(() => Progress);
            OnPropertyChanged(() => IsConnected);
            RaiseCommandsCanExecute();
        }

        public override void UpdateStrings()
        {
            // Only the status text is built from translated strings here, so it is the only
            // property raised on a language change.
            OnPropertyChanged(() => StatusText);
        }

        /// <summary>
        /// Stops listening to the core and closes the link when the main window closes.
        /// </summary>
        public void OnDispose()
        {
            _core.PropertyChanged -= _core_PropertyChanged;
            _core.OperationFinished -= _core_OperationFinished;
            _comManager.ConnectedChanged -= _comManager_ConnectedChanged;
            _repository.DeviceCollection.CollectionChanged -= DeviceCollection_CollectionChanged;
            // Disconnects only when connected; a refused disconnect is swallowed so the window
            // still closes.
            if (IsConnected)
            {
                try
                {
                    _core.Disconnect();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        private void Show(RemoteWindowType windowType, bool dialogMode)
        {
            // With no selection, address 0 is passed.
            byte address = _selectedDevice != null ? _selectedDevice.DeviceAddress : (byte)0;
            OnWindowAction(new WindowActionEventArgs(WindowAction.Show, windowType, dialogMode, address));
        }

        private bool IsIdle()
        {
            return _core.CurrentState == MainState.Idle;
        }

        private bool IsDetectorSelected()
        {
            // Needs an idle core and a repository Detector at the selected address.
            return IsIdle() && SelectedRepositoryDevice is Detector;
        }

        /// <summary>
        /// The repository's device behind the selected row.
        /// </summary>
        private Device SelectedRepositoryDevice
        {
            // Looked up on each use, so a device removed from the repository gives null and
            // disables the commands that test it.
            get { return _selectedDevice != null ? _repository.GetDevice(_selectedDevice.DeviceAddress) : null; }
        }

        private void DeviceCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The selection is kept by address across the rebuild; a device no longer present
            // leaves nothing selected.
            byte? selectedAddress = _selectedDevice != null ? _selectedDevice.DeviceAddress : (byte?)null;
            _devices.Clear();
            DeviceInfoView selected = null;
            foreach (Device device in _repository.DeviceCollection)
            {
                DeviceInfo info = device.Settings.DevInfo;
                // Parent is shown with three digits, so 7 becomes 007.
                DeviceInfoView row = new DeviceInfoView
                {
                    DeviceAddress = device.Address,
                    DeviceType = info.DeviceType,
                    DeviceText = info.DeviceText,
                    FwVersion = info.FwVersion,
                    Parent = info.Parent.ToString("000"),
                    IsFound = true
                };
                _devices.Add(row);
                // When nothing was selected, selectedAddress is null and this comparison is always
                // false.
                if (row.DeviceAddress == selectedAddress)
                {
                    selected = row;
                }
            }
            // Setting the property, even to null, makes the commands query their state again.
            SelectedDevice = selected;
        }

        /// <summary>
        /// Lists every command that has a can-execute test; a new one must be added here.
        /// </summary>
        private void RaiseCommandsCanExecute()
        {
            ScanCommand.RaiseCanExecuteChanged();
            DeviceSettingsCommand.RaiseCanExecuteChanged();
            HistogramCommand.RaiseCanExecuteChanged();
            EventLogCommand.RaiseCanExecuteChanged();
            ChartRecordCommand.RaiseCanExecuteChanged();
            RelaysCommand.RaiseCanExecuteChanged();
            BusViewerCommand.RaiseCanExecuteChanged();
            StressTestLogCommand.RaiseCanExecuteChanged();
            StressTestChartCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Event handlers

        private void _core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A state change can alter the status text, the link flag and every idle test, so the
            // whole view is refreshed; a progress change updates only Progress.
            if (e.PropertyName == "CurrentState")
            {
                UpdateView();
            }
            else if (e.PropertyName == "ReceptionProgress")
            {
                OnPropertyChanged(() => Progress);
            }
        }

        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            // Only the first put end after SetLanguageText is taken as the language upload; other
            // put ends are not reported here.
            if (_sendingLanguageText && e.Operation == MainState.SendingPutCommand)
            {
                _sendingLanguageText = false;
                if (e.Error != null)
                {
                    OnError(new ErrorMessageEventArgs(_translator[RemoteModelExceptionToDescriptionConverter.GetDescription(e.Error)], true));
                }
                else
                {
                    OnInformation(new MessageEventArgs(_translator["DIAG_SUCCESS"]));
                }
            }
            else if (e.Operation == MainState.Disconnecting && e.Error == null)
            {
                // After a clean disconnect the selection is cleared, which disables the commands
                // that need one.
                SelectedDevice = null;
            }
        }

        private void _comManager_ConnectedChanged(object sender, ConnectionEventArgs e)
        {
            // The view is refreshed first, so it already shows the new link state when
            // ConnectionChanged reaches it.
            UpdateView();
            OnConnectionChanged(e);
        }

        #endregion
    }
}
