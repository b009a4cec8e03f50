/*
 * Builds one shared set of services and every view model, and exposes them as read-only properties
 * that views can bind to. The constructor creates the communication manager with three timers,
 * chooses a design-time or device repository, looks up the translator resource, and then creates
 * the core with a fourth timer. Only after that are the view models created. All of them receive
 * the same core, manager, repository and translator. The window properties are plain slots where
 * other code stores window instances; the locator itself never creates, shows or closes a window.
 */
using RemoteModel.Business;
using RemoteModel.Communications;
using RemoteModel.Core;
using System.ComponentModel;
using System.Windows;

namespace RemoteSW.ViewModels
{
    /// <summary>
    /// The main view model receives this locator itself, so it can reach the other view models and
    /// the window slots below.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Shared services are assigned once in the constructor and never reassigned, so every view
        /// model works against the same connection, core state and repository.
        /// </summary>
        private ICore _core;
        private IDeviceRepository _repository;
        private IComManager _comManager;
        private Languages.ITranslator _translator;

        /// <summary>
        /// There is one instance per view model, assigned only in
        /// InitializeDataContextForDesignMode. The getters below return these fixed instances, so
        /// every binding that reads a getter sees the same object and its state.
        /// </summary>
        private AboutViewModel _aboutViewModel;
        private LanguageViewModel _languageViewModel;
        private DeviceSettingsViewModel _deviceSettings;
        private HistogramViewModel _histogramViewModel;
        private EventLogViewModel _eventLogViewModel;
        private MainViewModel _mainViewModel;
        private BusViewerViewModel _busViewerViewModel;
        private CommunicationSettingsViewModel _communicationSettingsViewModel;
        private ScanViewModel _scanViewModel;
        private ChartRecordViewModel _chartRecordViewModel;
        private RelaysViewModel _relaysViewModel;
        private StressTestLogViewModel _stressTestLogViewModel;
        private StressTestChartViewModel _stressTestChartViewModel;
        private FirmwareUpgradeViewModel _fwUpgradeViewModel;

        public ICore Core { get { return _core; } }
        public IDeviceRepository Repository { get { return _repository; } }
        public IComManager ComManager { get { return _comManager; } }

        public AboutViewModel AboutViewModel { get { return _aboutViewModel; } }
        public LanguageViewModel LanguageViewModel { get { return _languageViewModel; } }
        public HistogramViewModel HistogramViewModel { get { return _histogramViewModel; } }
        public EventLogViewModel EventLogViewModel { get { return _eventLogViewModel; } }
        public MainViewModel MainViewModel { get { return _mainViewModel; } }
        public DeviceSettingsViewModel DeviceSettingsViewModel { get { return _deviceSettings; } }
        public BusViewerViewModel BusViewerViewModel { get { return _busViewerViewModel; } }
        public CommunicationSettingsViewModel CommunicationSettingsViewModel { get { return _communicationSettingsViewModel; } }
        public ScanViewModel ScanViewModel { get { return _scanViewModel; } }
        public ChartRecordViewModel ChartRecordViewModel { get { return _chartRecordViewModel; } }
        public RelaysViewModel RelaysViewModel { get { return _relaysViewModel; } }
        public StressTestLogViewModel StressTestLogViewModel { get { return _stressTestLogViewModel; } }
        public StressTestChartViewModel StressTestChartViewModel { get { return _stressTestChartViewModel; } }
        public FirmwareUpgradeViewModel FWUpgradeViewModel { get { return _fwUpgradeViewModel; } }


        /// <summary>
        /// These are slots for window instances, filled and cleared by other code through the
        /// public setters. The locator only stores what it is given and does not observe whether a
        /// window is still open.
        /// </summary>
        private Views.DeviceSettingsWindow _deviceSettingsWin;
        private Views.HistogramWindow _histogramWin;
        private Views.EventLogWindow _eventLogWin;
        private Views.BusViewerWindow _busViewerWin;
        private Views.CommunicationSettingsWindow _communicationSettingsWin;
        private Views.ScanWindow _scanWin;
        private Views.ChartRecordWindow _chartRecordWin;
        private Views.LanguageWindow _languageWin;
        private Views.AboutWindow _aboutWin;
        private Views.SelectChartModeWindow _selectChartModeWin;
        private Views.SelectEventLogModeWindow _selectEventLogModeWin;
        private Views.RelaysWindow _relaysWin;
        private Views.StressTestLogWindow _stressTestLogWin;
        private Views.StressTestChartWindow _stressTestChartWin;
        private Views.FirmwareUpgradeWindow _fwUpgradeWin;

        public Views.HistogramWindow HistogramWin
        {
            get
            {
                return _histogramWin;
            }
            set
            {
                _histogramWin = value;
            }
        }

        public Views.EventLogWindow EventLogWin
        {
            get
            {
                return _eventLogWin;
            }
            set
            {
                _eventLogWin = value;
            }
        }

        public Views.DeviceSettingsWindow DeviceSettingsWin
        {
            get
            {
                return _deviceSettingsWin;
            }
            set
            {
                _deviceSettingsWin = value;
            }
        }

        public Views.BusViewerWindow BusViewerWin
        {
            get
            {
                return _busViewerWin;
            }
            set
            {
                _busViewerWin = value;
            }
        }

        public Views.CommunicationSettingsWindow CommunicationSettingsWin
        {
            get
            {
                return _communicationSettingsWin;
            }
            set
            {
                _communicationSettingsWin = value;
            }
        }

        public Views.ScanWindow ScanWin
        {
            get
            {
                return _scanWin;
            }
            set
            {
                _scanWin = value;
            }
        }

        public Views.ChartRecordWindow ChartRecordWin
        {
            get
            {
                return _chartRecordWin;
            }
            set
            {
                _chartRecordWin = value;
            }
        }

        public Views.LanguageWindow LanguageWin
        {
            get
            {
                return _languageWin;
            }
            set
            {
                _languageWin = value;
            }
        }

        public Views.AboutWindow AboutWin
        {
            get
            {
                return _aboutWin;
            }
            set
            {
                _aboutWin = value;
            }
        }

        public Views.SelectChartModeWindow SelectChartModeWin
        {
            get
            {
                return _selectChartModeWin;
            }
            set
            {
                _selectChartModeWin = value;
            }
        }

        public Views.SelectEventLogModeWindow SelectEventLogModeWin
        {
            get
            {
                return _selectEventLogModeWin;
            }
            set
            {
                _selectEventLogModeWin = value;
            }
        }

        public Views.RelaysWindow RelaysWin
        {
            get
            {
                return _relaysWin;
            }
            set
            {
                _relaysWin = value;
            }
        }

        public Views.StressTestLogWindow StressTestLogWin
        {
            get
            {
                return _stressTestLogWin;
            }
            set
            {
                _stressTestLogWin = value;
            }
        }

        public Views.StressTestChartWindow StressTestChartWin
        {
            get
            {
                return _stressTestChartWin;
            }
            set
            {
                _stressTestChartWin = value;
            }
        }

        public Views.FirmwareUpgradeWindow FWUpgradeWin
        {
            get
            {
                return _fwUpgradeWin;
            }
            set
            {
                _fwUpgradeWin = value;
            }
        }

        /// <summary>
        /// The order matters: the manager and repository must exist before the core is built from
        /// them, and all four services must exist before InitializeDataContextForDesignMode passes
        /// them on.
        /// </summary>
        public ViewModelLocator()
        {
            // Four separate timer instances are created. polTimer, endTimer and magTimer go to the
            // communication manager in that order (end before mag), and revTimer goes to the core.
            ITimer polTimer = new DispatcherTimer();
            ITimer revTimer = new DispatcherTimer();
            ITimer magTimer = new DispatcherTimer();
            ITimer endTimer = new DispatcherTimer();

            Connection.IConnectionFactory connectionFactory = new Connection.ConnectionFactory();
            _comManager = new ComManager(connectionFactory, polTimer, endTimer, magTimer);

            // The static designer check needs some DependencyObject, so a throwaway one is
            // created. At design time DesignRepository is used; otherwise DeviceRepository is
            // used.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                _repository = new DesignRepository();
            }
            else
            {
                _repository = new DeviceRepository();
            }

            // FindResource throws if no resource with this key exists in the application
            // resources. The as cast yields null when the resource is not a Languages.Translator.
            _translator = Application.Current.FindResource("Translator") as Languages.Translator;
            // The core takes the same manager and repository instances that the view models
            // receive, so the core and all windows share one connection and one repository.
            _core = new Core(_comManager,  revTimer, _repository);

            // Despite its name, this call runs in normal mode too. It is the only place the view
            // model fields are assigned.
            InitializeDataContextForDesignMode();
        }

        private void InitializeDataContextForDesignMode()
        {
            // MainViewModel is created first and gets the locator. During its own constructor, the
            // other view model properties of the locator are still null, because they are assigned
            // on the following lines.
            _mainViewModel = new MainViewModel(_core, _comManager, _repository, _translator, this);
            _aboutViewModel = new AboutViewModel(_translator);
            _languageViewModel = new LanguageViewModel(_translator);
            // The integer arguments differ: DeviceSettingsViewModel gets 2, while the histogram,
            // event log, chart record, relays and both stress-test view models get 1. Keep each
            // value matched to what that view model expects when editing.
            _deviceSettings = new DeviceSettingsViewModel(_core, _comManager, _repository, 2, _translator);
            _histogramViewModel = new HistogramViewModel(_core, _repository, 1, _translator);
            _eventLogViewModel = new EventLogViewModel(_core, _repository, 1, _translator);
            // BusViewerViewModel takes the translator before the manager, unlike the parameter
            // order used by the other constructors here.
            _busViewerViewModel = new BusViewerViewModel(_core, _translator, _comManager);
            _communicationSettingsViewModel = new CommunicationSettingsViewModel(_core, _repository, _translator);
            _scanViewModel = new ScanViewModel(_core, _repository, _translator);
            _chartRecordViewModel = new ChartRecordViewModel(_core, _repository, 1, _translator);
            _relaysViewModel = new RelaysViewModel(_core, _repository, 1, _translator);
            _stressTestLogViewModel = new StressTestLogViewModel(_core, _repository, 1, _translator);
            _stressTestChartViewModel = new StressTestChartViewModel(_core, _repository, 1, _translator);
            _fwUpgradeViewModel = new FirmwareUpgradeViewModel(_core, _repository, _translator);
            
        }

    }
}
