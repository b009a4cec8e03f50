/*
 * Backs the connection settings window. It lists candidate ports for each link type, restores the
 * last-used choices from the XML settings store, and turns the user's choice into a connect or
 * disconnect call on the core. Initialize must run after construction: it subscribes to core
 * events, fills the USB list before the serial list, and starts a Bluetooth search that a polling
 * timer watches. Connect either calls the core directly or, for USB, raises UserRequest and waits
 * for the view to call UserRequestResponse with the password. Results come back through the core's
 * OperationFinished event, and OnDispose removes the subscriptions and stops the timer.
 */
using System;
using System.Linq;
using System.Net;
using System.Collections.ObjectModel;
using RemoteSW.Helpers;
using RemoteModel.Core;
using RemoteModel.Communications;
using Microsoft.Practices.Prism.Commands;
using System.Net.NetworkInformation;
using System.Windows;
using System.IO.Ports;
using System.Windows.Controls;
using System.Windows.Interop;
using System.ComponentModel;
using RemoteModel.Exceptions;
using RemoteModel.Business;
using RemoteModel.Model;
using PCInterfaceProtocol;
using ZensaVel;
using RemoteSW.Models;

namespace RemoteSW.ViewModels
{
    public class CommunicationSettingsViewModel : BaseViewModel
    {
        #region Constants

        // USB Comm Settings
        private const uint UsbVID = 0x0e1e;
        /// <summary>
        /// Together with UsbVID, this filters USBClass.GetUSBDevices so that only devices matching
        /// both IDs appear by friendly name in the USB list.
        /// </summary>
        private const uint UsbPID = 0x0501;

        #endregion

        #region Class members

        private ICore _core;
        private IDeviceRepository _repository;
        /// <summary>
        /// Created only when Initialize runs while disconnected. It polls the Bluetooth search on
        /// every tick and is stopped and nulled once the search ends, or in OnDispose.
        /// </summary>
        private ITimer _pollingTimer;

        private string _selectedSerial;
        private ConnectionType _selectedConnection;
        private string _selectedBluetooth;
        /// <summary>
        /// This is an index into _usbConnections, not a port name. Indexes below _usbComPort.Count
        /// also index the matching COM port in _usbComPort.
        /// </summary>
        private int _selectedUSB;
        private IPAddress _ipAddressValue;
        private int _ethPort;
        private bool _isSerial;
        private bool _isUSB;
        private bool _isEthernet;
        private bool _isBluetooth;
        /// <summary>
        /// Shows whether UpdateBluetoothView last saw the search still running. It is written
        /// directly there, so bindings learn of it through the UpdateView call that follows on the
        /// same tick.
        /// </summary>
        private bool _isSearchingBluetooth;
        private ObservableCollection<string> _serialConnections;
        /// <summary>
        /// Holds the friendly names of matched USB devices first, then every other system COM port.
        /// UserRequestResponse shows how an index in this list becomes a port name.
        /// </summary>
        private ObservableCollection<string> _usbConnections;
        // Stores the ComPorts if there is some USB device connected.
        private ObservableCollection<string> _usbComPort;

        #endregion

        #region Public properties

        /// <summary>
        /// Returns true if the settings controls are enabled. Settings is enabled only while disconnected.
        /// </summary>
        public bool ConnectionSettingsEnabled
        {
            get
            {
                // Compares against the core each time it is read, so bindings only refresh when
                // UpdateView re-announces it after the core reports a CurrentState change.
                return _core.CurrentState == MainState.Disconnected;
            }
        }

        public ConnectionType SelectedConnection
        {
            get
            {
                return _selectedConnection;
            }
            set
            {
                if (_selectedConnection != value)
                {
                    this.SetProperty(ref _selectedConnection, value, () => this.SelectedConnection);

                    // Switching the type flips the four Is* flags so that only the panel for the
                    // chosen type is shown.
                    UpdateVisibilities();

                    if (value == ConnectionType.Bluetooth)
                    {
                        // A failure left by the Bluetooth search is reported as soon as the user
                        // picks Bluetooth, before any connect attempt.
                        UpdateBluetoothException();
                    }

                    // CanConnect applies a different rule for each type, so the Connect button
                    // must be re-evaluated after a type change.
                    this.ConnectCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public int SelectedUSB
        {
            get
            {
                return _selectedUSB;
            }
            set
            {
                this.SetProperty(ref _selectedUSB, value, () => this.SelectedUSB);
            }
        }

        public string SelectedSerial
        {
            get
            {
                return _selectedSerial;
            }
            set
            {
                this.SetProperty(ref _selectedSerial, value, () => this.SelectedSerial);
            }
        }

        public string SelectedBluetooth
        {
            get
            {
                return _selectedBluetooth;
            }
            set
            {
                this.SetProperty(ref _selectedBluetooth, value, () => this.SelectedBluetooth);
            }
        }

        public IPAddress IPAddressValue
        {
            get
            {
                return _ipAddressValue;
            }
            set
            {
                this.SetProperty(ref _ipAddressValue, value, () => this.IPAddressValue);
            }
        }

        public int EthPort
        {
            get
            {
                return _ethPort;
            }
            set
            {
                this.SetProperty(ref _ethPort, value, () => this.EthPort);
            }
        }

        public bool IsSerial
        {
            get
            {
                return _isSerial;
            }
            set
            {
                this.SetProperty(ref _isSerial, value, () => this.IsSerial);
            }
        }

        public bool IsUSB
        {
            get
            {
                return _isUSB;
            }
            set
            {
                this.SetProperty(ref _isUSB, value, () => this.IsUSB);
            }
        }

        public bool IsEthernet
        {
            get
            {
                return _isEthernet;
            }
            set
            {
                this.SetProperty(ref _isEthernet, value, () => this.IsEthernet);
            }
        }

        public bool IsBluetooth
        {
            get
            {
                return _isBluetooth;
            }
            set
            {
                if (_isSearchingBluetooth)
                {
                    _isSearchingBluetooth = value;
                }
                this.SetProperty(ref _isBluetooth, value, () => this.IsBluetooth);
            }
        }

        public bool IsSearchingBluetooth
        {
            get
            {
                return _isSearchingBluetooth;
            }
            set
            {
                this.SetProperty(ref _isSearchingBluetooth, value, () => this.IsSearchingBluetooth);
            }
        }

        public ObservableCollection<string> SerialConnections
        {
            get
            {
                return _serialConnections;
            }
        }

        public ObservableCollection<string> USBConnections
        {
            get
            {
                return _usbConnections;
            }
        }

        public ObservableCollection<string> BluetoothConnections
        {
            get
            {
                // We only get the data from the Bluetooth connection if it has been started and finished.
                if (Connection.BluetoothConnection.IsSearchFinished == true)
                {
                    // Copies the search result into a new collection on every read. Callers that
                    // read the property twice get two separate copies, and a binding gets a fresh
                    // list after each change notification.
                    ObservableCollection<string> temp = new ObservableCollection<string>();

                    foreach (string str in Connection.BluetoothConnection.AvailablePorts)
                    {
                        temp.Add(str);
                    }

                    return temp;
                }

                // Returns null, not an empty list, while the search is still running or after it
                // ended without finishing. Callers must test for null before counting.
                return null;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// It warns the existence of some request from this class to the view.
        /// </summary>
        public event EventHandler<UserRequestEventArgs> UserRequest;

        /// <summary>
        /// Raise UserRequest event to all subscribers. Notification that this class requests something to the upper layer (View).
        /// </summary>
        /// <param name="args">Arguments of the event.</param>
        protected void OnUserRequest(UserRequestEventArgs args)
        {
            // Raises the event.
            if (UserRequest != null)
            {
                UserRequest(this, args);
            }
        }

        #endregion

        public DelegateCommand ConnectCommand { get; set; }
        
        /// <summary>
        /// Begins connection process using the configured parameters.
        /// </summary>
        public void Connect()
        {
            try
            {
                // Each branch records in _userRequest what the view is being asked, because
                // UserRequestResponse dispatches on that field.
                switch (this.SelectedConnection)
                {
                    case ConnectionType.USB:
                        // Before connecting, promt the user (USB only) for a password
                        // The response for this request will come from UserRequestResponse
                        _userRequest = CommUserRequest.USBConnectionPassword;
                        // No connection is made here. The view shows the access prompt and calls
                        // UserRequestResponse with the password, and that call performs the USB
                        // connect.
                        this.OnUserRequest(new UserRequestEventArgs(_translator["DS_MISC_ACCESS"], _userRequest));
                        break;

                    case ConnectionType.Serial:
                        // The serial port is saved under the same PortName key that the USB and
                        // Bluetooth paths use. Whichever type was used last therefore decides the
                        // port restored at the next start.
                        XmlParser.SetData("PortName", this.SelectedSerial);
                        _userRequest = CommUserRequest.LegacyConnection;
                        // The view is told that a legacy connection is starting before the core
                        // call, so it can react before any result arrives.
                        this.OnUserRequest(new UserRequestEventArgs("", _userRequest));
                        _core.ConnectSerial(this.SelectedSerial);
                        break;

                    case ConnectionType.EthernetConverter:

                        string ipString = "";
                        // A null address stops here before anything is saved, so ConnectionData
                        // keeps its previous value.
                        if (IPAddressValue == null)
                        {
                            OnError(new ErrorMessageEventArgs(_translator["ERR_COMM_INCORRECTIP"], true));
                            return;
                        }
                        ipString = IPAddressValue.ToString();
                        IPAddress ipValue = null;
                        if (!IPAddress.TryParse(ipString, out ipValue))
                        {
                            OnError(new ErrorMessageEventArgs(_translator["ERR_COMM_INCORRECTIP"], true));
                            return;
                        }
                        _userRequest = CommUserRequest.LegacyConnection;
                        // Address and port are saved before the connect call, so they are kept
                        // even if the core throws.
                        XmlParser.SetData("TCPIPAddress", IPAddressValue.ToString());
                        XmlParser.SetData("TCPIPPort", this.EthPort);
                        // Normal connection
                        _core.ConnectEthernetConverter(IPAddressValue, this.EthPort);
                        break;

                    case ConnectionType.Bluetooth:
                        _userRequest = CommUserRequest.LegacyConnection;
                        this.OnUserRequest(new UserRequestEventArgs("", _userRequest));
                        XmlParser.SetData("PortName", this.SelectedBluetooth);
                        _core.ConnectBluetooth(this.SelectedBluetooth);
                        break;
                }

                // Saved after every branch that did not return early. This includes USB, where the
                // actual connect happens later, after the password prompt.
                XmlParser.SetData("ConnectionData", (int)this.SelectedConnection);
            }
            catch (InvalidOperationException ex)
            {
                // The exception message is looked up as a translator key, so the user sees the
                // translated text for that key.
                OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
            }
        }

        /// <summary>
        /// Returns true if the settings are correct to be able to begin a connection with them.
        /// </summary>
        /// <returns></returns>
        public bool CanConnect()
        {
            // Only the list-based types require at least one detected entry. Ethernet has no check
            // here because Connect validates its address.
            switch (this.SelectedConnection)
            {
                case ConnectionType.USB:
                    if (this._usbConnections.Count <= 0)
                        return false;
                    break;

                case ConnectionType.Serial:
                    if (this._serialConnections.Count <= 0)
                        return false;
                    break;

                case ConnectionType.Bluetooth:
                    // BluetoothConnections is null until the search finishes, so Bluetooth cannot
                    // be connected while the search runs or after it failed.
                    if (this.BluetoothConnections == null || this.BluetoothConnections.Count <= 0)
                        return false;
                    break;
            }

            // Whatever the type, a connection can only start from the Disconnected state.
            if (_core.CurrentState != MainState.Disconnected)
                return false;

            return true;
        }

        public DelegateCommand DisconnectCommand { get; set; }
        
        /// <summary>
        /// Begins disconnect process using current connection.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                // Errors that come back from the disconnect arrive later through OperationFinished
                // with the Disconnecting operation. Only an InvalidOperationException thrown
                // synchronously is handled here.
                _core.Disconnect();
            }
            catch (InvalidOperationException ex)
            {
                OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
            }
        }

        /// <summary>
        /// Returns true if disconnect command should be executed.
        /// </summary>
        /// <returns></returns>
        private bool CanDisconnect()
        {
            return _core.CurrentState != MainState.Disconnected;
        }

        /// <summary>
        /// Remembers which request was last raised to the view. UserRequestResponse reads this
        /// field instead of its own userRequest argument.
        /// </summary>
        private CommUserRequest _userRequest = CommUserRequest.None;

        public CommunicationSettingsViewModel(ICore core, IDeviceRepository repository, RemoteSW.Languages.ITranslator translator)
        {
            _core = core;
            _repository = repository;
            _translator = translator;

            // Both commands re-query their can-execute methods only when UpdateView or the
            // SelectedConnection setter calls RaiseCanExecuteChanged.
            this.ConnectCommand = new DelegateCommand(Connect, CanConnect);
            this.DisconnectCommand = new DelegateCommand(Disconnect, CanDisconnect);

            // Sets the starting type before Initialize. It is replaced by the stored
            // ConnectionData only if the core is disconnected at that point.
            this._selectedConnection = ConnectionType.Serial;
        }

        /// <summary>
        /// Unsubscribe from events and timer stop. This avoids calling OnPropertyChanged when the object is already deleted.
        /// </summary>
        public void OnDispose()
        {
            if (_core != null)
            {
                // Removal works with new delegate instances because delegates compare equal by
                // target and method. The handlers must therefore be the same methods that
                // Initialize added.
                _core.PropertyChanged -= new PropertyChangedEventHandler(_core_PropertyChanged);
                _core.OperationFinished -= new EventHandler<OperationFinishedEventArgs>(_core_OperationFinished);
            }
            if (_pollingTimer != null)
            {
                // Stopping and nulling the timer keeps later ticks from raising property changes
                // on a view model that is no longer used.
                _pollingTimer.Stop();
                _pollingTimer = null;
            }
        }

        public override void Initialize()
        {
            // Initialize the model.
            if (_core != null)
            {
                _core.PropertyChanged += new PropertyChangedEventHandler(_core_PropertyChanged);
                _core.OperationFinished += new EventHandler<OperationFinishedEventArgs>(_core_OperationFinished);
            }

            // While a connection is active, the stored type is not applied and the value already
            // held is kept.
            if (_core.CurrentState == MainState.Disconnected)
            {
                // Written to the field directly to skip the setter's side effects; UpdateView at
                // the end raises the notifications. When nothing is stored, 0 is cast to
                // ConnectionType.
                _selectedConnection = (ConnectionType)(XmlParser.GetIntData("ConnectionData", 0));
            }

            // The order matters: InitializeSerialPorts reads _usbComPort, which only
            // InitializeUSBPorts creates.
            InitializeUSBPorts();
            InitializeSerialPorts();
            InitializeEthernet();
            // Bluetooth comes last because it may start the polling timer, whose ticks call
            // UpdateView.
            InitializeBluetoothPorts();

            this.UpdateView();
        }

        /// <summary>
        /// Initialize USB ports and set the last one stored.
        /// </summary>
        private void InitializeUSBPorts()
        {
            this._usbConnections = new ObservableCollection<string>();
            this._usbComPort = new ObservableCollection<string>();

            try
            {
                // A failure in the USB query is swallowed. The list keeps whatever entries were
                // added before the failure.
                USBClass.DeviceProperties[] mrefDevices = USBClass.GetUSBDevices(UsbVID, UsbPID, true);

                // Add all the ports found for the selected VID & PID.
                foreach (USBClass.DeviceProperties driver in mrefDevices)
                {
                    this._usbConnections.Add(driver.FriendlyName);
                    // _usbComPort is kept in step with the friendly names, so index i in both
                    // lists refers to the same device.
                    this._usbComPort.Add(driver.COMPort);
                }
            }
            catch
            {
                // Do nothing.
            }

            // Add other comports detected.
            try
            {
                foreach (string str in SerialPort.GetPortNames())
                {
                    // Ports already shown under a device friendly name are skipped, so the same
                    // COM port is not listed twice.
                    if (!this._usbComPort.Contains(str))
                    {
                        this._usbConnections.Add(str);
                    }
                }
            }
            catch
            {
                // Do nothing.
            }

            // Check there are any port detected and set the start port.
            if (this._usbConnections.Count > 0)
            {
                // Falls back to the first entry, then moves the selection to the entry equal to
                // the stored PortName; with duplicates the last match wins. Friendly names are
                // compared too, because UserRequestResponse saves the display text.
                this.SelectedUSB = 0;

                for (int index = 0; index < this._usbConnections.Count; index++)
                {
                    if (string.Compare(XmlParser.GetData("PortName", ""), this._usbConnections[index]) == 0)
                    {
                        this.SelectedUSB = index;
                    }
                }
            }
        }

        /// <summary>
        /// Initialize Serial ports and set the last one stored
        /// </summary>
        private void InitializeSerialPorts()
        {
            // Unlike the USB scan, this call to GetPortNames is not inside a try block, so an
            // exception from it propagates out of Initialize.
            this._serialConnections = new ObservableCollection<string>();
            foreach (string str in SerialPort.GetPortNames())
            {
                // Example: with system ports COM1 and COM3 and a matched device on COM3, only COM1
                // is listed here.
                if (!this._usbComPort.Contains(str))
                {
                    this._serialConnections.Add(str);
                }
            }

            if (this._serialConnections.Count > 0)
            {
                // Defaults to the first port, and switches to the stored PortName only if that
                // name is still present in the list.
                this.SelectedSerial = this._serialConnections[0];

                for (int index = 0; index < this._serialConnections.Count; index++)
                {
                    if (string.Compare(XmlParser.GetData("PortName", ""), this._serialConnections[index]) == 0)
                    {
                        this.SelectedSerial = XmlParser.GetData("PortName", "");
                    }
                }
            }
        }

        /// <summary>
        /// Initialize Ethernet connection using the data stored previously
        /// </summary>
        private void InitializeEthernet()
        {
            IPAddress ipAddress;
            // If the stored text does not parse, TryParse leaves ipAddress null, and Connect then
            // reports ERR_COMM_INCORRECTIP.
            IPAddress.TryParse(XmlParser.GetData("TCPIPAddress", "192.168.104.140"), out ipAddress);
            this.IPAddressValue = ipAddress;
            // Falls back to a fixed default port when none is stored.
            this.EthPort = XmlParser.GetIntData("TCPIPPort", 2505);
        }

        private void InitializeBluetoothPorts()
        {
            this._isSearchingBluetooth = false;
            // This only starts the search. The polling timer then watches IsSearchFinished and
            // reads AvailablePorts when the search is done.
            Connection.BluetoothConnection.StartFindAvailablePorts();

            // No timer is started while a connection is active, so the Bluetooth selection and
            // view are not refreshed when that search ends.
            if (_core.CurrentState == MainState.Disconnected)
            {
                InitializePollingTimer();
            }
        }

        /// <summary>
        /// Receives a notification that some model property has changed and rises
        /// the corresponding OnPropertyChanged to update all dependent properties.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CurrentState changes matter here, since they decide which commands are enabled
            // and whether the settings can be edited.
            if (e.PropertyName == "CurrentState")
            {
                this.UpdateView();
            }
        }

        /// <summary>
        /// Receives a connect state change notification from the core.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            switch (e.Operation)
            {
                case MainState.Connecting:
                    // Error types map to fixed messages. A response-processing failure during
                    // connect is shown as a wrong password, a timeout as ERR_TIMEOUT, and anything
                    // else as the converter's description used as a translator key.
                    if (e.Error != null)
                    {
                        if (e.Error is ResponseProcessingRemoteModelException)
                        {
                            this.OnError(new ErrorMessageEventArgs(_translator["PASSWORD_INCORRECT"], true));
                        }
                        else
                        {
                            if (e.Error is TimeoutRemoteModelException)
                            {
                                this.OnError(new ErrorMessageEventArgs(_translator["ERR_TIMEOUT"], true));
                            }
                            else
                            {
                                this.OnError(new ErrorMessageEventArgs(_translator[RemoteModelExceptionToDescriptionConverter.GetDescription(e.Error)], true));
                            }
                        }
                    }
                    else
                    {
                        // Version checks run only after a successful USB connection.
                        if (_core.ConnectionInfo.Type == ConnectionType.USB)
                        {
                            this.CheckCompatibleVersions();
                        }
                    }

                    // The window closes after every connect attempt, successful or not, once any
                    // error has been raised.
                    this.OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.CommunicationSettings));
                    break;

                case MainState.Disconnecting:
                    if (e.Error != null)
                    {
                        this.OnError(new ErrorMessageEventArgs(_translator[RemoteModelExceptionToDescriptionConverter.GetDescription(e.Error)], true));
                    }

                    this.OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.CommunicationSettings));
                    break;
            } // Switch
        }

        private void UpdateView()
        {
            // Commands are re-evaluated first, then every bound property is re-announced, so the
            // view rereads values that were written directly to fields.
            this.ConnectCommand.RaiseCanExecuteChanged();
            this.DisconnectCommand.RaiseCanExecuteChanged();

            this.OnPropertyChanged(() => this.ConnectionSettingsEnabled);
            this.OnPropertyChanged(() => this.SelectedConnection);
            this.OnPropertyChanged(() => this.SelectedSerial);
            this.OnPropertyChanged(() => this.SelectedUSB);
            this.OnPropertyChanged(() => this.SelectedBluetooth);
            this.OnPropertyChanged(() => this.IPAddressValue);
            this.OnPropertyChanged(() => this.EthPort);
            this.OnPropertyChanged(() => this.SerialConnections);
            this.OnPropertyChanged(() => this.USBConnections);
            this.OnPropertyChanged(() => this.BluetoothConnections);
            this.OnPropertyChanged(() => this.IsUSB);
            this.OnPropertyChanged(() => this.IsSerial);
            this.OnPropertyChanged(() => this.IsEthernet);
            this.OnPropertyChanged(() => this.IsBluetooth);
            this.OnPropertyChanged(() => this.IsSearchingBluetooth);

            UpdateStrings();
            // UpdateVisibilities runs last and sets the Is* flags from SelectedConnection. Their
            // setters raise their own notifications.
            UpdateVisibilities();
        }

        private void UpdateVisibilities()
        {
            // Exactly one flag ends true for the four handled types; any other value leaves the
            // flags unchanged.
            switch (this.SelectedConnection)
            {
                case ConnectionType.USB:
                    this.IsUSB = true;
                    this.IsEthernet = false;
                    this.IsSerial = false;
                    this.IsBluetooth = false;
                    break;

                case ConnectionType.Serial:
                    this.IsUSB = false;
                    this.IsEthernet = false;
                    this.IsSerial = true;
                    this.IsBluetooth = false;
                    break;

                case ConnectionType.EthernetConverter:
                    this.IsUSB = false;
                    this.IsEthernet = true;
                    this.IsSerial = false;
                    this.IsBluetooth = false;
                    break;

                case ConnectionType.Bluetooth:
                    this.IsUSB = false;
                    this.IsEthernet = false;
                    this.IsSerial = false;
                    this.IsBluetooth = true;
                    break;
            }
        }

        private void UpdateBluetoothException()
        {
            // PlatformNotSupportedException gets its own message. Any other stored exception gets
            // the generic Bluetooth error, and no stored exception shows nothing.
            if (Connection.BluetoothConnection.BluetoothException is PlatformNotSupportedException)
            {
                this.OnError(new ErrorMessageEventArgs(_translator["ERR_NOT_SUPPORTED_BLUETOOTH"], true));
            }
            else if (Connection.BluetoothConnection.BluetoothException != null)
            {
                this.OnError(new ErrorMessageEventArgs(_translator["ERR_BLUETOOTH"], true));
            }
        }

        private void UpdateBluetoothView()
        {
            // Acts only when Bluetooth is selected, and is called on every timer tick.
            if (this._selectedConnection == ConnectionType.Bluetooth)
            {
                // IsSearchFinished has three values. False means the search is still running; true
                // and null both count as ended here.
                if (Connection.BluetoothConnection.IsSearchFinished == false)
                {
                    this._userRequest = CommUserRequest.SearchingBluetooth;
                    this._isSearchingBluetooth = true;

                    this.OnUserRequest(new UserRequestEventArgs("", _userRequest));
                }
                else
                {
                    // Both true and null are reported to the view as FoundBluetooth. Only the null
                    // case also reports the stored exception.
                    _userRequest = CommUserRequest.FoundBluetooth;
                    this._isSearchingBluetooth = false;
                    this.OnUserRequest(new UserRequestEventArgs("", _userRequest));

                    // Exception control
                    if (Connection.BluetoothConnection.IsSearchFinished == null)
                    {
                        UpdateBluetoothException();
                    }
                }
            }
        }

        private bool CheckPCIVersion()
        {
            // The current PCI protocol version is narrowed to a byte before it is compared with
            // the supported list.
            return SupportedVersions.IsCurrentVersionSupported(SupportedVersions.SupportedPCIVersions, new RemoteSW.Models.Version((byte)PCIProtocol.CurrentPCIVersion));
        }

        private bool CheckZensaVelVersion()
        {
            return SupportedVersions.IsCurrentVersionSupported(SupportedVersions.SupportedSNVersions, new RemoteSW.Models.Version((ZensaVelProtocol.ZensaVelProtocolVersionString)));
        }

        private bool CheckSystemVersion()
        {
            // Check whether the firmware of the first MultISense display is supported.
            if (this._repository.DeviceCollection.Count > 0)
            {
                foreach (Device dev in this._repository.DeviceCollection)
                {
                    if (dev is MultisenseDisplay)
                    {
                        string data = dev.Settings.DevInfo.FwVersion;

                        return SupportedVersions.IsCurrentVersionSupported(SupportedVersions.SupportedFWVersions, new RemoteSW.Models.Version(data));
                    }
                }
            }

            // If I have not found any MultISense display.
            return false;
        }

        private void CheckCompatibleVersions()
        {
            try
            {
                // Show a warning when the PCI or ZensaVel protocol version is not supported.
                if (!CheckPCIVersion() || !CheckZensaVelVersion())
                {
                    this.OnError(new ErrorMessageEventArgs(_translator["WR_MSGVERSION"], false));
                }
            }
            catch (Exception ex)
            {
                // Any exception while building or comparing versions is reported with its message
                // appended to the translated ERR_VERSION text.
                this.OnError(new ErrorMessageEventArgs(_translator["ERR_VERSION"] + ": " + ex.Message, true));
            }
        }

        /// <summary>
        /// Responds to a user question.
        /// </summary>
        /// <param name="userRequest"></param>
        /// <param name="extraData"></param>
        public void UserRequestResponse(CommUserRequest userRequest, object extraData = null)
        {
            // Dispatches on _userRequest, which Connect sets, not on the userRequest argument. Any
            // other pending request does nothing.
            switch (_userRequest)
            {
                case CommUserRequest.USBConnectionPassword:
                    // Save info into the xml file
                    XmlParser.SetData("PortName", this._usbConnections[this.SelectedUSB]);

                    string portName;

                    // Initialize Ports.
                    if (this.SelectedUSB < this._usbComPort.Count)
                    {
                        portName = this._usbComPort[this.SelectedUSB];
                    }
                    else
                    {
                        portName = this._usbConnections[this.SelectedUSB];
                    }

                    // extraData carries the password as a boxed int; if it is null or of another
                    // type, the cast throws.
                    this._core.ConnectUSB(portName, (int)extraData);
                    break;

                case CommUserRequest.EthConnectionPassword:
                    // Save info into the xml file
                    XmlParser.SetData("TCPIPAddress", this.IPAddressValue.ToString());
                    XmlParser.SetData("TCPIPPort", this.EthPort);

                    // Same password handoff as USB, here for the Ethernet connect using the saved
                    // address and port.
                    _core.ConnectEthernet(this.IPAddressValue, this.EthPort, (int)extraData);
                    break;
            }
        }

        private void InitializePollingTimer()
        {
            this._pollingTimer = new DispatcherTimer();
            // According to the inline note the interval is in milliseconds. The view is therefore
            // refreshed many times a second until the search ends.
            this._pollingTimer.Interval = 10; // ms
            this._pollingTimer.Tick += new EventHandler(_pollingTimer_Tick);
            this._pollingTimer.Start();
        }

        private void _pollingTimer_Tick(object sender, EventArgs e)
        {
            // A finished or failed search stops polling. This final tick still runs
            // UpdateBluetoothView and UpdateView below, so the view shows the result.
            if (Connection.BluetoothConnection.IsSearchFinished == true
                || Connection.BluetoothConnection.IsSearchFinished == null)
            {
                if (_pollingTimer != null)
                {
                    this._pollingTimer.Stop();
                    _pollingTimer = null;
                }

                if (this.BluetoothConnections != null && this.BluetoothConnections.Count > 0)
                {
                    // The first found device is preselected; a stored Bluetooth PortName is not
                    // consulted here.
                    this.SelectedBluetooth = this.BluetoothConnections[0];
                }
            }

            // While the search is still running, every tick raises SearchingBluetooth again and
            // refreshes all bindings.
            this.UpdateBluetoothView();
            this.UpdateView();
        }
    }
}
