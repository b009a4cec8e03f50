/*
 * Backs the device settings window. Online, setting CurrentDeviceAddress reads the device's
 * settings through the core; the tabs edit a copy (Settings), and DoApply writes the copy back
 * (after the PC checks the legacy access code through a QueryPassword request) and then the date
 * and time when they changed. Offline, OpenDeviceSettingsFile loads a .dfs file and DoApply writes
 * it back; SaveSettingsFileCommand saves the copy as a .dfs file in both modes. The device
 * operations (reset, isolate, parameter save/load, reboot...) ask the user first through
 * UserRequest; the window answers through UserRequestResponse.
 */
using System;
using System.ComponentModel;
using System.IO;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using RemoteModel.Business;
using RemoteModel.Communications;
using RemoteModel.Core;
using RemoteModel.Model;
using RemoteSW.Helpers;
using RemoteSW.Languages;
using ZensaVel;

namespace RemoteSW.ViewModels
{
    public class DeviceSettingsViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Core that runs the reads, writes and device operations and reports the end of each
        /// through OperationFinished; this class listens to it from Subscribe until OnDispose.
        /// </summary>
        private readonly ICore _core;
        private readonly IComManager _comManager;
        private readonly IDeviceRepository _repository;

        /// <summary>
        /// The constructor and OpenDeviceSettingsFile set this field directly, which skips the
        /// setter's repository lookup and device read.
        /// </summary>
        private byte _currentDeviceAddress;
        /// <summary>
        /// Repository device whose settings are shown. It is null offline and after Initialize,
        /// which keeps the device commands disabled and makes OperationFinished ignore the core.
        /// </summary>
        private Device _currentDevice;
        /// <summary>
        /// The edited copy, never the device's own object. It is replaced through Settings so the
        /// bus view and the bound properties follow; Initialize clears it without notifying the
        /// view.
        /// </summary>
        private DeviceSettings _settings;
        private DeviceBusSetupView _deviceBusSetup;
        private bool _isOffline;
        private string _filePath;
        /// <summary>
        /// Object read from the opened .dfs file; WriteSettingsFile reuses it, so offline saves go
        /// through the same object.
        /// </summary>
        private SerializableDeviceSettings _offlineFile;
        private bool _canDoOperation = true;
        /// <summary>
        /// True from DoApply until the settings write has ended; the date and time follow it when
        /// they changed.
        /// </summary>
        private bool _writingSettings;
        /// <summary>
        /// Set by WriteSettings when the edited date, hours or minutes differ from the device's
        /// (seconds are not compared). It is cleared when the date and time write starts, on any
        /// error and in OnDispose.
        /// </summary>
        private bool _setTimePending;
        /// <summary>
        /// The question asked last; UserRequestResponse acts on it.
        /// </summary>
        private SettingsUserRequest _userRequest = SettingsUserRequest.None;

        #endregion

        #region Events

        /// <summary>
        /// Raised for confirmations and for the access code prompt; the answer must come back
        /// through UserRequestResponse with the same request value, or it is ignored.
        /// </summary>
        public event EventHandler<UserRequestEventArgs> UserRequest;

        protected void OnUserRequest(UserRequestEventArgs args)
        {
            if (UserRequest != null)
            {
                UserRequest(this, args);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Address of the device whose settings are shown; online, setting it starts reading them.
        /// </summary>
        public byte CurrentDeviceAddress
        {
            get { return _currentDeviceAddress; }
            set
            {
                // The address is stored first, so it changes even when the repository has no
                // device there; in that case nothing is read.
                SetProperty(ref _currentDeviceAddress, value);
                _currentDevice = _repository.GetDevice(value);
                if (_currentDevice != null)
                {
                    // The cached settings are shown at once. When the read ends, OperationFinished
                    // (SendingGetCommand) replaces them with the fresh values.
                    Settings = CloneSettings(_currentDevice.Settings);
                    try
                    {
                        _core.StartReadSettings(_currentDevice);
                    }
                    catch (InvalidOperationException ex)
                    {
                        // The core's exception message is a translation key, so it is looked up
                        // rather than shown as it is.
                        OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
                    }
                }
            }
        }

        /// <summary>
        /// The edited copy of the settings the tabs bind to.
        /// </summary>
        public DeviceSettings Settings
        {
            get { return _settings; }
            private set
            {
                _settings = value;
                // Rebuilt from each new object, so the bus flags always describe the settings
                // shown.
                _deviceBusSetup = new DeviceBusSetupView(value);
                // The Is... properties, DeviceLevels and DeviceDate all derive from _settings, so
                // they are raised together.
                UpdateView();
            }
        }

        public DeviceLevels DeviceLevels
        {
            // Only detector settings carry levels; every other kind gives null.
            get { return _settings is DetectorSettings ? ((DetectorSettings)_settings).DevLevels : null; }
        }

        /// <summary>
        /// Fire2Level in display units, as the levels tab steps it (UnitsConverter).
        /// </summary>
        public double DisplayFire2Level
        {
            // 0 when there are no levels.
            get { return DeviceLevels != null ? UnitsConverter.ConvertObs2Feet(DeviceLevels.Fire2Level) : 0; }
        }

        public DeviceBusSetupView DeviceBusSetup
        {
            get { return _deviceBusSetup; }
        }

        /// <summary>
        /// Date part of the settings' clock, for the date picker; a legacy device keeps the year
        /// in two digits (as Core.StartSetDateTime sets it).
        /// </summary>
        public DateTime? DeviceDate
        {
            get
            {
                DeviceTime time = _settings != null ? _settings.DevTime : null;
                // A legacy two-digit year is widened by 2000, so 24 becomes 2024. A missing clock
                // gives 0, which the next check rejects before DaysInMonth could throw on a year
                // below 1.
                int year = time == null ? 0 : IsLegacy ? time.Year + 2000 : time.Year;
                // Example: a legacy Year 24, Month 2, Day 30 gives year 2024, and 30 exceeds
                // DateTime.DaysInMonth(2024, 2) = 29. So null is returned instead of letting the
                // DateTime constructor throw.
                if (time == null || year < 1 || time.Month < 1 || time.Month > 12 || time.Day < 1 || time.Day > DateTime.DaysInMonth(year, time.Month))
                {
                    return null;
                }
                return new DateTime(year, time.Month, time.Day);
            }
            set
            {
                // A cleared picker (null) or settings without a clock change nothing.
                if (value.HasValue && _settings != null && _settings.DevTime != null)
                {
                    // The year is stored back in the device's form: a legacy device keeps only the
                    // last two digits, so 2024 % 100 = 24.
                    _settings.DevTime.Year = (ushort)(IsLegacy ? value.Value.Year % 100 : value.Value.Year);
                    _settings.DevTime.Month = (byte)value.Value.Month;
                    _settings.DevTime.Day = (byte)value.Value.Day;
                    OnPropertyChanged(() => DeviceDate);
                }
            }
        }

        public bool IsOffline
        {
            get { return _isOffline; }
        }

        /// <summary>
        /// Legacy (Telrovex firmware) device, as its device information tells.
        /// </summary>
        public bool IsLegacy
        {
            get { return _settings != null && _settings.DevInfo is DeviceInfoTelrovex; }
        }

        public bool IsMultisense
        {
            get { return _settings != null && _settings.DevInfo is DeviceInfoMultisense; }
        }

        public bool IsDetector
        {
            get { return _settings is DetectorSettings; }
        }

        public bool IsTelrovexDetector
        {
            get { return _settings is TelrovexDetectorSettings; }
        }

        public bool IsMultisenseDetector
        {
            get { return _settings is MultisenseDetectorSettings; }
        }

        public bool IsCommandModule
        {
            get { return _settings is CommandModuleSettings; }
        }

        public bool IsTelrovexCommandModule
        {
            get { return _settings is TelrovexCommandModuleSettings; }
        }

        public bool IsMultisenseDisplay
        {
            get { return _settings is MultisenseDisplaySettings; }
        }

        /// <summary>
        /// False while a confirmation is on screen, which disables the operation buttons.
        /// </summary>
        public bool CanDoOperation
        {
            get { return _canDoOperation; }
            set
            {
                SetProperty(ref _canDoOperation, value);
                // CanDoDeviceOperation reads this flag, so the enabled state of every command is
                // queried again.
                RaiseCommandsCanExecute();
            }
        }

        /// <summary>
        /// True while the core is busy with this window's read or write.
        /// </summary>
        public bool IsBusy
        {
            // Offline the core's state is ignored and the window is never busy. Online, any state
            // other than Idle counts.
            get { return !_isOffline && _core.CurrentState != MainState.Idle; }
        }

        public DelegateCommand SaveSettingsFileCommand { get; private set; }
        public DelegateCommand ResetCommand { get; private set; }
        public DelegateCommand IsolateCommand { get; private set; }
        public DelegateCommand DeisolateCommand { get; private set; }
        public DelegateCommand SaveParametersCommand { get; private set; }
        public DelegateCommand LoadParametersCommand { get; private set; }
        public DelegateCommand RebootDeviceCommand { get; private set; }
        public DelegateCommand DeleteOverheatingTableCommand { get; private set; }
        public DelegateCommand DeleteStudDetectionFixCommand { get; private set; }
        public DelegateCommand SetCoolingStatusCommand { get; private set; }
        public DelegateCommand JaltatoTestCommand { get; private set; }

        #endregion

        #region Constructor

        public DeviceSettingsViewModel(ICore core, IComManager comManager, IDeviceRepository repository, byte deviceAddress, ITranslator translator)
            : base(translator)
        {
            _core = core;
            _comManager = comManager;
            _repository = repository;
            // Stored without the setter, so no read starts here; reading starts only when
            // CurrentDeviceAddress is set.
            _currentDeviceAddress = deviceAddress;

            // Saving a file needs only settings, so it also works offline and while the core is
            // busy.
            SaveSettingsFileCommand = new DelegateCommand(SaveSettingsFile, () => _settings != null);
            // Reset, isolate and deisolate start at once with no confirmation. The other
            // operations go through AskUser and start from UserRequestResponse.
            ResetCommand = new DelegateCommand(() => StartOperation(() => _core.StartReset(_currentDevice)), CanDoDeviceOperation);
            IsolateCommand = new DelegateCommand(() => StartOperation(() => _core.StartIsolate(_currentDevice, true)), CanDoDeviceOperation);
            DeisolateCommand = new DelegateCommand(() => StartOperation(() => _core.StartIsolate(_currentDevice, false)), CanDoDeviceOperation);
            SaveParametersCommand = new DelegateCommand(() => AskUser(SettingsUserRequest.SaveParameters, "DS_CONFIRM_SAVEPARAMETERS"), CanDoDeviceOperation);
            LoadParametersCommand = new DelegateCommand(() => AskUser(SettingsUserRequest.LoadParameters, "DS_CONFIRM_LOADPARAMETERS"), CanDoDeviceOperation);
            RebootDeviceCommand = new DelegateCommand(() => AskUser(SettingsUserRequest.RebootDevice, "DS_CONFIRM_REBOOT"), CanDoDeviceOperation);
            DeleteOverheatingTableCommand = new DelegateCommand(() => AskUser(SettingsUserRequest.DeleteOverheatingTable, "DS_CONFIRM_DELETEOVERHEATING"), CanDoDeviceOperation);
            DeleteStudDetectionFixCommand = new DelegateCommand(() => AskUser(SettingsUserRequest.DeleteStudDetectionFix, "DS_CONFIRM_DELETESTUDFIX"), CanDoDeviceOperation);
            SetCoolingStatusCommand = new DelegateCommand(() => AskUser(SettingsUserRequest.SetCoolingStatus, "DS_CONFIRM_COOLING"), CanDoDeviceOperation);
            JaltatoTestCommand = new DelegateCommand(() => AskUser(SettingsUserRequest.JaltatoTest, "DS_CONFIRM_TEST"), CanDoDeviceOperation);
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Online mode: listens to the core until OnDispose.
        /// </summary>
        public override void Initialize()
        {
            // Resets every per-window field so a reused instance starts clean. _settings is
            // cleared without going through Settings, so the view is not notified yet.
            _isOffline = false;
            _filePath = null;
            _offlineFile = null;
            _currentDevice = null;
            _settings = null;
            Subscribe();
        }

        /// <summary>
        /// Offline mode: no device, the settings come from a .dfs file.
        /// </summary>
        public void InitializeOffline()
        {
            Initialize();
            // Set after Initialize, which forces it to false. The core stays subscribed, but
            // OperationFinished ignores it while offline.
            _isOffline = true;
        }

        public void OnDispose()
        {
            _core.PropertyChanged -= _core_PropertyChanged;
            _core.OperationFinished -= _core_OperationFinished;
            // Clearing the flags means a later Initialize does not inherit a write that was in
            // progress.
            _writingSettings = false;
            _setTimePending = false;
        }

        private void Subscribe()
        {
            // Removing the handlers before adding them keeps a single subscription when Initialize
            // runs again on a reused instance.
            _core.PropertyChanged -= _core_PropertyChanged;
            _core.OperationFinished -= _core_OperationFinished;
            _core.PropertyChanged += _core_PropertyChanged;
            _core.OperationFinished += _core_OperationFinished;
        }

        #endregion

        #region Files

        public void OpenDeviceSettingsFile(string filePath)
        {
            try
            {
                // Deserialize runs first, so when the file cannot be read no field changes. Any
                // exception is reported as an open error.
                _offlineFile = new DeviceSettingsSerializer().Deserialize(filePath);
                _filePath = filePath;
                // Set through the field with a manual notification, so no repository lookup or
                // device read starts.
                _currentDeviceAddress = _offlineFile.DeviceAddress;
                OnPropertyChanged(() => CurrentDeviceAddress);
                Settings = _offlineFile.Settings;
            }
            catch (Exception)
            {
                OnError(new ErrorMessageEventArgs(_translator["ERR_SAVE_OPENFILE"], true));
            }
        }

        private void SaveSettingsFile()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = ".dfs";
            sfd.Filter = _translator["SAVE_SETTINGS"] + " (*.dfs)|*.dfs";
            // ShowDialog returns bool?, and only true writes the file; cancel or null does not. A
            // failed write is already reported by WriteSettingsFile.
            if (sfd.ShowDialog() == true)
            {
                WriteSettingsFile(sfd.FileName);
            }
        }

        /// <summary>
        /// Writes the edited settings with the device address to a .dfs file.
        /// </summary>
        public bool WriteSettingsFile(string filePath)
        {
            try
            {
                // Offline, the opened file's object is reused; online, a new one is built from the
                // device.
                SerializableDeviceSettings file = _offlineFile ?? new SerializableDeviceSettings(_currentDevice);
                file.DeviceAddress = _currentDeviceAddress;
                file.Settings = _settings;
                // Any failure, whatever its cause, is reported as a write-permission error and
                // returns false, which DoApply uses to skip its success message.
                new DeviceSettingsSerializer().Serialize(filePath, file);
                return true;
            }
            catch (Exception)
            {
                OnError(new ErrorMessageEventArgs(_translator["ERR_IO_XMLWRITEPERMISSIONS"], true));
                return false;
            }
        }

        /// <summary>
        /// Copies settings through the .dfs format, so the tabs never edit the device's own object.
        /// </summary>
        private DeviceSettings CloneSettings(DeviceSettings settings)
        {
            // The temporary file is deleted in finally even when serializing fails; the exception
            // itself still reaches the caller.
            string tempFile = Path.GetTempFileName();
            try
            {
                SerializableDeviceSettings file = new SerializableDeviceSettings(_currentDevice);
                file.Settings = settings;
                DeviceSettingsSerializer serializer = new DeviceSettingsSerializer();
                serializer.Serialize(tempFile, file);
                // Reading the file back yields a new object graph, so edits in the tabs do not
                // reach the device's object.
                return serializer.Deserialize(tempFile).Settings;
            }
            finally
            {
                File.Delete(tempFile);
            }
        }

        #endregion

        #region Apply

        /// <summary>
        /// Applies the edited settings: offline to the opened file, online to the device. An
        /// invalid tab (isValid false) applies nothing.
        /// </summary>
        public void DoApply(bool isValid)
        {
            if (!isValid)
            {
                OnError(new ErrorMessageEventArgs(_translator["PUT_ERR_INVALID"], true));
                return;
            }
            if (_isOffline)
            {
                // A success message appears only when the file was written; a failed write was
                // already reported.
                if (WriteSettingsFile(_filePath))
                {
                    OnError(new ErrorMessageEventArgs(_translator["DIAG_SUCCESS"], false));
                }
                return;
            }
            // Online, with no device found at the address, nothing happens and no message is
            // shown.
            if (_currentDevice == null)
            {
                return;
            }
            // The code comes from the device's own settings, not the edited copy, so changing it
            // in a tab does not change this check. Any non-zero code asks first and travels as
            // extra data; the answer arrives in UserRequestResponse.
            int accessCode = GetAccessCode(_currentDevice.Settings);
            if (accessCode != 0)
            {
                // The PC compares the code the device sent with the one the user types.
                _userRequest = SettingsUserRequest.QueryPassword;
                OnUserRequest(new UserRequestEventArgs(_translator["DS_MISC_ACCESS"], SettingsUserRequest.QueryPassword, accessCode));
            }
            else
            {
                WriteSettings();
            }
        }

        /// <summary>
        /// The legacy access code of a detector or command module; 0 when it has none.
        /// </summary>
        private static int GetAccessCode(DeviceSettings settings)
        {
            // Only the Telrovex variants carry a code. Multisense and other settings return 0, so
            // they are written without asking.
            DetectorSettings detectorSettings = settings as DetectorSettings;
            if (detectorSettings != null && detectorSettings.DevMiscellaneous is DeviceMiscellaneousTelrovex)
            {
                return ((DeviceMiscellaneousTelrovex)detectorSettings.DevMiscellaneous).AccessCode;
            }
            CommandModuleSettings moduleSettings = settings as CommandModuleSettings;
            if (moduleSettings != null && moduleSettings.DevPasswords is DeviceTelrovexPasswords)
            {
                return ((DeviceTelrovexPasswords)moduleSettings.DevPasswords).AccessCode;
            }
            return 0;
        }

        private void WriteSettings()
        {
            // Compares the device's stored clock with the edited one: year, month, day, hours and
            // minutes count, seconds do not. If either clock is missing, no date and time write
            // follows.
            DeviceTime oldTime = _currentDevice.Settings.DevTime;
            DeviceTime newTime = _settings.DevTime;
            _setTimePending = oldTime != null && newTime != null &&
                (oldTime.Year != newTime.Year || oldTime.Month != newTime.Month || oldTime.Day != newTime.Day ||
                 oldTime.Hours != newTime.Hours || oldTime.Minutes != newTime.Minutes);
            // Set before the write starts so OperationFinished recognises the end of this put.
            // StartOperation clears it if the start is refused.
            _writingSettings = true;
            // A further clone is sent, so edits made while the write runs do not change what is
            // being written.
            StartOperation(() => _core.StartWriteSettings(_currentDevice, CloneSettings(_settings)));
        }

        #endregion

        #region User requests

        private void AskUser(SettingsUserRequest request, string messageKey)
        {
            // Only one question is tracked. Asking again replaces the pending one, and an answer
            // to the older one is then ignored.
            _userRequest = request;
            OnUserRequest(new UserRequestEventArgs(_translator[messageKey], request));
        }

        /// <summary>
        /// The window's answer to the question asked last.
        /// </summary>
        public void UserRequestResponse(bool continueAction, SettingsUserRequest userRequest, object extraData)
        {
            // Read and cleared first, so each answer is used once. A declined answer, or one for a
            // different question, only clears it.
            SettingsUserRequest request = _userRequest;
            _userRequest = SettingsUserRequest.None;
            if (!continueAction || request != userRequest)
            {
                return;
            }
            switch (request)
            {
                case SettingsUserRequest.QueryPassword:
                    WriteSettings();
                    break;
                // None matches only when both sides say None; nothing runs.
                case SettingsUserRequest.None:
                    break;
                default:
                    // Each confirmed operation is the device operation of the same name.
                    ExecuteOperationID operation = (ExecuteOperationID)Enum.Parse(typeof(ExecuteOperationID), request.ToString());
                    StartOperation(() => _core.StartExecuteOperation(_currentDevice, operation));
                    break;
            }
        }

        #endregion

        #region Core

        private void StartOperation(Action operation)
        {
            try
            {
                // Only InvalidOperationException is caught, and its message is a translation key;
                // other exceptions reach the caller.
                operation();
            }
            catch (InvalidOperationException ex)
            {
                // A refused start means no put will end for this write, so the flag is cleared.
                _writingSettings = false;
                OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
            }
        }

        private bool CanDoDeviceOperation()
        {
            // All four conditions must hold: online, no confirmation on screen, a device found,
            // and the core idle.
            return !_isOffline && _canDoOperation && _currentDevice != null && _core.CurrentState == MainState.Idle;
        }

        private void _core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the state matters here, because it changes IsBusy and the idle test of every
            // command.
            if (e.PropertyName == "CurrentState")
            {
                OnPropertyChanged(() => IsBusy);
                RaiseCommandsCanExecute();
            }
        }

        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            // Offline, the core's events do not belong to this window; with no device there is
            // nothing to refresh.
            if (_isOffline || _currentDevice == null)
            {
                return;
            }
            if (e.Error != null)
            {
                // Any error ends the whole write, so no date and time write follows a failed
                // settings write.
                _writingSettings = _setTimePending = false;
                OnError(new ErrorMessageEventArgs(_translator[RemoteModelExceptionToDescriptionConverter.GetDescription(e.Error)], true));
                return;
            }
            switch (e.Operation)
            {
                case MainState.SendingGetCommand:
                    // The settings read: the tabs show what the device holds now.
                    Settings = CloneSettings(_currentDevice.Settings);
                    break;
                case MainState.SendingPutCommand:
                    // The first put end after a write with a changed clock starts the date and
                    // time write and returns, so the success message waits for a later put end.
                    // Seconds are sent as 0.
                    if (_writingSettings && _setTimePending)
                    {
                        _setTimePending = false;
                        DeviceTime time = _settings.DevTime;
                        StartOperation(() => _core.StartSetDateTime(_currentDevice, new DateTime(time.Year, time.Month, time.Day, time.Hours, time.Minutes, 0)));
                        return;
                    }
                    // Put ends not started by WriteSettings show nothing.
                    if (_writingSettings)
                    {
                        _writingSettings = false;
                        OnError(new ErrorMessageEventArgs(_translator["DIAG_SUCCESS"], false));
                    }
                    break;
                // The ends of these operations are reported as success; other operations end
                // without a message.
                case MainState.MasterReset:
                case MainState.Start:
                    OnError(new ErrorMessageEventArgs(_translator["DIAG_SUCCESS"], false));
                    break;
            }
        }

        #endregion

        #region View

        /// <summary>
        /// Every command has to be listed here, or its button keeps a stale enabled state after a
        /// state or settings change.
        /// </summary>
        private void RaiseCommandsCanExecute()
        {
            SaveSettingsFileCommand.RaiseCanExecuteChanged();
            ResetCommand.RaiseCanExecuteChanged();
            IsolateCommand.RaiseCanExecuteChanged();
            DeisolateCommand.RaiseCanExecuteChanged();
            SaveParametersCommand.RaiseCanExecuteChanged();
            LoadParametersCommand.RaiseCanExecuteChanged();
            RebootDeviceCommand.RaiseCanExecuteChanged();
            DeleteOverheatingTableCommand.RaiseCanExecuteChanged();
            DeleteStudDetectionFixCommand.RaiseCanExecuteChanged();
            SetCoolingStatusCommand.RaiseCanExecuteChanged();
            JaltatoTestCommand.RaiseCanExecuteChanged();
        }

        private void UpdateView()
        {
            OnPropertyChanged(() => Settings);
            OnPropertyChanged(() => DeviceLevels);
            OnPropertyChanged(() => DisplayFire2Level);
            OnPropertyChanged(() => DeviceBusSetup);
            OnPropertyChanged(() => DeviceDate);
            OnPropertyChanged(() => IsOffline);
            OnPropertyChanged(() => IsLegacy);
            OnPropertyChanged(() => IsMultisense);
            OnPropertyChanged(() => IsDetector);
            OnPropertyChanged(() => IsTelrovexDetector);
            OnPropertyChanged(() => IsMultisenseDetector);
            OnPropertyChanged(() => IsCommandModule);
            OnPropertyChanged(() => IsTelrovexCommandModule);
            OnPropertyChanged(() => IsMultisenseDisplay);
            OnPropertyChanged(() => IsBusy);
            RaiseCommandsCanExecute();
        }

        #endregion
    }
}
