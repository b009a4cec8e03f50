/*
 * Runs what the windows ask of the devices, one operation at a time, over the link IComManager
 * carries. Each operation is a chain of steps: Begin checks that the state allows it and runs its
 * first step on the core's timer; a step sends a ZensaVel poll with Send, whose handler decodes
 * the response into the repository's devices and goes on with Next (the next step on the timer,
 * held while the user pauses, replaced by the operation's abort once the user cancels) or ends
 * the operation with Finish, which raises OperationFinished. Nothing waits: every step runs on a
 * timer tick or in a response callback, in the context of the thread that started the timers.
 * This file holds that runner and the connection, bus, status and settings operations;
 * Core.Files.cs holds the file transfers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RemoteModel.Business;
using RemoteModel.Communications;
using RemoteModel.Exceptions;
using RemoteModel.Helpers;
using ZensaVel;

namespace RemoteModel.Core
{
    public partial class Core : BindableBase, ICore
    {
        #region Translator keys of the InvalidOperationException messages

        /// <summary>
        /// Another operation is running.
        /// </summary>
        public const string BusyKey = "SM_ERR_BUSY";
        /// <summary>
        /// No link is open.
        /// </summary>
        public const string NotConnectedKey = "SM_ERR_NOTCONNECTED";
        /// <summary>
        /// A link is open already.
        /// </summary>
        public const string ConnectedKey = "SM_ERR_CONNECTED";
        /// <summary>
        /// Pause, resume, cancel or stop asked of an operation that is not running.
        /// </summary>
        public const string NotRunningKey = "SM_ERR_NOTRUNNING";
        /// <summary>
        /// The device can't do this operation (a histogram of a display, relays of a Multisense detector).
        /// </summary>
        public const string DeviceKey = "SM_ERR_DEVICE";

        #endregion

        /// <summary>
        /// States in which a new operation may start; a short poll, histogram or live chart read
        /// still running there is dropped for it.
        /// </summary>
        private static readonly MainState[] ReadyStates = { MainState.Idle, MainState.ReadingShortPoll, MainState.ReadingHistogram, MainState.ReadingChartLive };

        /// <summary>
        /// The link every poll, connect and listen goes through; its callbacks are where most steps
        /// pick up again.
        /// </summary>
        private readonly IComManager _comManager;
        /// <summary>
        /// One timer drives every step: Next sets its interval and starts it, and each tick stops
        /// it before running a step, so it fires once for each Next or each resume or cancel.
        /// </summary>
        private readonly ITimer _timer;
        /// <summary>
        /// Receives the devices found by a bus scan and the display found by a client connect.
        /// </summary>
        private readonly IDeviceRepository _repository;
        /// <summary>
        /// Guards _run, _running, _operation, _next and _abort, which timer ticks, response
        /// callbacks and the public calls all read and change.
        /// </summary>
        private readonly object _lock = new object();

        private MainState _currentState = MainState.Disconnected;
        /// <summary>
        /// Begin and Finish both reset it to Idle, so each operation starts and ends without a
        /// substate left over.
        /// </summary>
        private MainState _currentSubstate = MainState.Idle;
        private AsyncUserRequest _userRequest;
        private double _receptionProgress;
        private FileProgress _fileProgress = new FileProgress();
        private bool _dynamicFileDownload;

        /// <summary>
        /// Counts the operations begun; a step or response of an operation that has ended carries
        /// an older count and is dropped.
        /// </summary>
        private int _run;
        /// <summary>
        /// True from Begin until Finish. A second Finish for the same operation, such as an error
        /// arriving after a cancel already ended it, finds it false and does nothing.
        /// </summary>
        private bool _running;
        /// <summary>
        /// Which operation OperationFinished reports. It is kept apart from CurrentState because
        /// Finish has already moved CurrentState to Idle or Disconnected when it raises the event.
        /// </summary>
        private MainState _operation;
        /// <summary>
        /// The step the timer runs next; while the user pauses it waits here.
        /// </summary>
        private Action _next;
        /// <summary>
        /// What a cancel runs instead of the next step; null ends the operation without error.
        /// </summary>
        private Action _abort;

        /// <summary>
        /// Raised by Finish once for each operation that reaches it, with the error that ended it
        /// or null.
        /// </summary>
        public event EventHandler<OperationFinishedEventArgs> OperationFinished;

        /// <summary>
        /// Ticks of the timer run the steps, and a link drop outside an operation moves the state
        /// to Disconnected.
        /// </summary>
        public Core(IComManager comManager, ITimer timer, IDeviceRepository repository)
        {
            _comManager = comManager;
            _timer = timer;
            _repository = repository;
            // Stays empty until the first step of a connect replaces it with the link being
            // opened.
            ConnectionInfo = new ConnectionInfo();
            _timer.Tick += Timer_Tick;
            _comManager.ConnectedChanged += ComManager_ConnectedChanged;
        }

        #region Properties

        public MainState CurrentState
        {
            get { return _currentState; }
            private set { SetProperty(ref _currentState, value); }
        }

        public MainState CurrentSubstate
        {
            get { return _currentSubstate; }
            private set { SetProperty(ref _currentSubstate, value); }
        }

        public AsyncUserRequest UserRequest
        {
            get { return _userRequest; }
            private set { SetProperty(ref _userRequest, value); }
        }

        public double ReceptionProgress
        {
            get { return _receptionProgress; }
            private set { SetProperty(ref _receptionProgress, value); }
        }

        public FileProgress FileProgress
        {
            get { return _fileProgress; }
            // Assigns without comparing, so the change notice goes out on every set, even when the
            // same object is set again.
            private set
            {
                _fileProgress = value;
                OnPropertyChanged("FileProgress");
            }
        }

        public bool OperationInProgress { get; set; }

        public bool DynamicFileDownload
        {
            get { return _dynamicFileDownload; }
            private set { SetProperty(ref _dynamicFileDownload, value); }
        }

        public ConnectionInfo ConnectionInfo { get; private set; }

        #endregion

        #region Operation runner

        /// <summary>
        /// Starts operation if the state allows it (see ReadyStates): CurrentState becomes
        /// operation and first runs on the next tick.
        /// </summary>
        private void Begin(MainState operation, Action first)
        {
            // Example: CurrentState Disconnected gives NotConnectedKey, BusScanning gives BusyKey,
            // and ReadingShortPoll gives null, so the short poll is dropped for the new operation.
            Begin(operation, first, ReadyStates.Contains(CurrentState) ? null : CurrentState == MainState.Disconnected ? NotConnectedKey : BusyKey);
        }

        /// <param name="refusal">Translator key of the refusal, null when the operation may start.</param>
        private void Begin(MainState operation, Action first, string refusal)
        {
            // The refusal is checked before anything changes, so a refused call leaves the running
            // operation and its state untouched.
            if (refusal != null)
            {
                throw new InvalidOperationException(refusal);
            }
            lock (_lock)
            {
                // Bumping the count drops the responses still pending from a short poll, histogram
                // or chart read that this operation replaces, since Send compares against it.
                _run++;
                _running = true;
                _operation = operation;
                // A new operation starts with no abort; a step that needs cleanup on cancel sets
                // one with OnAbort.
                _abort = null;
            }
            // A pause or cancel of the previous operation must not carry over into this one.
            UserRequest = AsyncUserRequest.None;
            CurrentSubstate = MainState.Idle;
            ReceptionProgress = 0;
            CurrentState = operation;
            // The first step runs on a tick, not inside the caller, so Begin returns before any
            // poll goes out.
            Next(first);
        }

        /// <summary>
        /// Runs step on the timer after delay milliseconds; while the user pauses, the step waits
        /// for the resume, and once the user cancels, the operation's abort runs instead.
        /// </summary>
        private void Next(Action step, int delay = 0)
        {
            lock (_lock)
            {
                // Only one step waits at a time; a later Next replaces an earlier one that has not
                // run yet.
                _next = step;
            }
            // A delay of 0 runs the step at the timer's next tick.
            _timer.Interval = delay;
            _timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Action step;
            lock (_lock)
            {
                // Stopped first so it does not repeat. A step that wants another step calls Next,
                // which starts it again.
                _timer.Stop();
                // A paused step stays in _next; the resume or cancel in Request restarts the
                // timer, and that tick runs it. A null _next is a tick with nothing queued, such
                // as one after Finish.
                if (_next == null || UserRequest == AsyncUserRequest.Paused)
                {
                    return;
                }
                // On cancel the held step is dropped. The operation's abort runs instead or, with
                // none set, Finish ends the operation with no error.
                step = UserRequest == AsyncUserRequest.Aborting ? (_abort ?? (() => Finish())) : _next;
                _next = null;
            }
            // Runs outside the lock, so the lock is not held while the step sends polls and raises
            // property changes.
            Run(step);
        }

        /// <summary>
        /// Runs a step; what it throws ends the operation, a fault in decoding as a bad response.
        /// </summary>
        private void Run(Action step)
        {
            try
            {
                step();
            }
            catch (Exception ex)
            {
                // An exception from the namespace of TimeoutRemoteModelException passes as it is.
                // Anything else, such as an index error inside a decoder, is wrapped in
                // ResponseProcessingRemoteModelException with its message, and the original
                // becomes the inner exception.
                Finish(ex.GetType().Namespace == typeof(TimeoutRemoteModelException).Namespace ? ex : new ResponseProcessingRemoteModelException(ex.Message, ex));
            }
        }

        /// <summary>
        /// Sends poll and runs handle with its response; a failure ends the operation unless
        /// failed takes it.
        /// </summary>
        private void Send(byte[] poll, int timeout, Action<byte[]> handle, Action<Exception> failed = null)
        {
            // The run count at send time. If the operation has finished, or another has begun,
            // before the response comes, the counts differ and the response is dropped unseen.
            int run = _run;
            _comManager.SendPoll(poll, timeout, (response, error) =>
            {
                if (run != _run)
                {
                    return;
                }
                if (error == null)
                {
                    // The handler goes through Run, so a throw while decoding ends the operation
                    // instead of escaping into the link's callback.
                    Run(() => handle(response));
                }
                else if (failed != null)
                {
                    // The failure handler also goes through Run; it may retry, go on, or end the
                    // operation itself.
                    Run(() => failed(error));
                }
                else
                {
                    // Without a failure handler, any error, a timeout included, ends the operation
                    // with that error.
                    Finish(error);
                }
            });
        }

        /// <summary>
        /// Sends a poll that no device answers (a broadcast) and goes on with next.
        /// </summary>
        private void Broadcast(byte[] poll, Action next)
        {
            // A timeout of 0 and no callback: nothing is awaited, and the operation goes on at the
            // next tick.
            _comManager.SendPoll(poll, 0, null);
            Next(next);
        }

        /// <summary>
        /// What a cancel of the running operation does instead of its next step.
        /// </summary>
        private void OnAbort(Action abort)
        {
            lock (_lock)
            {
                // Set under the lock because Timer_Tick reads it there when a cancel arrives.
                _abort = abort;
            }
        }

        /// <summary>
        /// Ends the running operation: CurrentState becomes Idle (Disconnected once the link is
        /// gone) and OperationFinished names it, with error.
        /// </summary>
        private void Finish(Exception error = null)
        {
            MainState operation;
            lock (_lock)
            {
                if (!_running)
                {
                    return;
                }
                _running = false;
                // Bumping the count makes every response still pending for this operation stale,
                // so Send and the connect and listen callbacks drop it.
                _run++;
                _next = null;
                _abort = null;
                operation = _operation;
            }
            // Also drops a step waiting on the timer, such as a scan retry queued just before the
            // end.
            _timer.Stop();
            UserRequest = AsyncUserRequest.None;
            CurrentSubstate = MainState.Idle;
            // A link lost in the middle of an operation only shows here, because
            // ComManager_ConnectedChanged leaves a running operation alone.
            CurrentState = _comManager.IsConnected ? MainState.Idle : MainState.Disconnected;
            // Copied to a local so a handler removed during the call doesn't leave a null to
            // invoke.
            EventHandler<OperationFinishedEventArgs> handler = OperationFinished;
            if (handler != null)
            {
                handler(this, new OperationFinishedEventArgs(operation, error));
            }
        }

        /// <summary>
        /// Pause (Paused), resume (None) or cancel (Aborting) of the running operation, which must
        /// be operation.
        /// </summary>
        private void Request(MainState operation, AsyncUserRequest request)
        {
            // Checked against CurrentState, so pausing a scan while something else runs throws
            // NotRunningKey.
            if (CurrentState != operation)
            {
                throw new InvalidOperationException(NotRunningKey);
            }
            // Paused only records the request; Timer_Tick then holds back the next step until a
            // resume or cancel.
            UserRequest = request;
            if (request != AsyncUserRequest.Paused)
            {
                // A step held by the pause runs now (or the abort instead of it).
                _timer.Interval = 0;
                // A tick that already fired and found the pause has left the step in _next;
                // starting the timer again lets a new tick run it.
                _timer.Start();
            }
        }

        private void ComManager_ConnectedChanged(object sender, ConnectionEventArgs e)
        {
            // While an operation runs, the state is left to Finish, which reads IsConnected
            // itself.
            if (!e.IsConnected && !_running)
            {
                CurrentState = MainState.Disconnected;
            }
        }

        #endregion

        #region Connection

        public void ConnectSerial(string portName)
        {
            // Serial, Ethernet converter and Bluetooth links open as Master with password 0. USB
            // and Ethernet links open as Client with a password, and only Client links then query
            // the display.
            Connect(new ConnectionInfo { Type = ConnectionType.Serial, EndPoint = EndPointType.Master, DeviceConnection = DeviceConnection.Telrovex, PortName = portName }, 0);
        }

        public void ConnectUSB(string portName, int password)
        {
            Connect(new ConnectionInfo { Type = ConnectionType.USB, EndPoint = EndPointType.Client, DeviceConnection = DeviceConnection.Multisense, PortName = portName }, password);
        }

        public void ConnectEthernet(IPAddress ipAddress, int port, int password)
        {
            Connect(new ConnectionInfo { Type = ConnectionType.EthernetConverter, EndPoint = EndPointType.Client, DeviceConnection = DeviceConnection.Multisense, IPAddress = ipAddress, Port = port }, password);
        }

        public void ConnectEthernetConverter(IPAddress ipAddress, int port)
        {
            Connect(new ConnectionInfo { Type = ConnectionType.EthernetConverter, EndPoint = EndPointType.Master, DeviceConnection = DeviceConnection.Telrovex, IPAddress = ipAddress, Port = port }, 0);
        }

        public void ConnectBluetooth(string deviceName)
        {
            Connect(new ConnectionInfo { Type = ConnectionType.Bluetooth, EndPoint = EndPointType.Master, DeviceConnection = DeviceConnection.Telrovex, PortName = deviceName }, 0);
        }

        private void Connect(ConnectionInfo connection, int password)
        {
            // The first step records ConnectionInfo and opens the link. The callback drops a
            // result for an operation that has ended, by comparing the run count the same way Send
            // does.
            Begin(MainState.Connecting, () =>
            {
                int run = _run;
                ConnectionInfo = connection;
                _comManager.Connect(connection, password, error =>
                {
                    if (run != _run)
                    {
                        return;
                    }
                    if (error != null)
                    {
                        Finish(error);
                    }
                    else if (connection.EndPoint == EndPointType.Client)
                    {
                        // Through Run, so a throw while sending the display query ends the connect
                        // with that error.
                        Run(QueryDisplay);
                    }
                    else
                    {
                        // A Master link ends the connect at once; no device is queried on it.
                        Finish();
                    }
                });
            }, CurrentState == MainState.Disconnected ? null : ConnectedKey);
        }

        /// <summary>
        /// On a display's link the display is queried first: it joins the repository, and the
        /// ZensaVel protocol version it speaks becomes the one the encoder and decoder use.
        /// </summary>
        private void QueryDisplay()
        {
            // The display answers at the address the link session reports, and that address is
            // stamped into the decoded info.
            byte address = _comManager.SessionAddress;
            Send(ZensaVelMessageEncoding.CreateQueryV3Poll(address), (int)ResponseTimeout.DeviceQuery, response =>
            {
                DeviceInfoMultisense info = ZensaVelMessageDecoding.DecodeQueryV3Response(response);
                info.DeviceAddress = address;
                // The protocol version is set globally before the device is created, so every
                // later encode and decode uses it.
                ZensaVelProtocol.ZensaVelProtocolVersion = ProtocolVersion(info.SNProtocolVersion);
                _repository.AddDevice(CreateDevice(info));
                Finish();
            }, error =>
            {
                try
                {
                    // A failed query closes the link again, so the connect ends with the query's
                    // error and, through Finish, in Disconnected. A failure of the disconnect
                    // itself is swallowed so that it does not hide the query's error.
                    _comManager.Disconnect();
                }
                catch (DisconnectingRemoteModelException)
                {
                }
                Finish(error);
            });
        }

        /// <summary>
        /// "03.04.01" is Version341; a version without a name is Unknown.
        /// </summary>
        private static ZensaVelVersion ProtocolVersion(string version)
        {
            ZensaVelVersion value;
            // Example: "10.0.2" splits into "10", "0", "2"; trimming zeros gives "10", "", "2";
            // the pad turns the empty part back into "0", giving "Version1002". A null version
            // gives "Version0".
            string name = "Version" + string.Concat((version ?? "").Split('.').Select(part => part.TrimStart('0').PadLeft(1, '0')));
            // Any name that ZensaVelVersion lacks gives Unknown instead of throwing.
            return Enum.TryParse(name, out value) ? value : ZensaVelVersion.Unknown;
        }

        public void Disconnect()
        {
            // Unlike the other operations, this one may start in any connected state, even while
            // another operation runs. Begin's count bump drops the replaced operation's pending
            // responses, and that operation gets no OperationFinished of its own.
            Begin(MainState.Disconnecting, () =>
            {
                try
                {
                    _comManager.Disconnect();
                    Finish();
                }
                catch (DisconnectingRemoteModelException ex)
                {
                    Finish(ex);
                }
            }, CurrentState == MainState.Disconnected || CurrentState == MainState.Disconnecting ? NotConnectedKey : null);
        }

        #endregion

        #region Bus scan and listening

        public void StartScanBus(byte from, byte to, int retries, int timeout)
        {
            // Math.Max makes a retries value of 0 or less still try each address once; attempts
            // count from 1.
            Begin(MainState.BusScanning, () => ScanAddress(from, from, to, Math.Max(1, retries), timeout, 1));
        }

        public void PauseScanBus()
        {
            // The pause takes hold between steps: a poll already sent still gets its response
            // handled, and the following step then waits.
            Request(MainState.BusScanning, AsyncUserRequest.Paused);
        }

        public void ResumeScanBus()
        {
            Request(MainState.BusScanning, AsyncUserRequest.None);
        }

        public void CancelScanBus()
        {
            Request(MainState.BusScanning, AsyncUserRequest.Aborting);
        }

        /// <summary>
        /// Queries address with the V2 query, which every device answers (a Multisense device is
        /// then queried with V3 for its whole identity), up to retries times, reads the settings
        /// of a device found, then goes on with the next address.
        /// </summary>
        private void ScanAddress(int address, int from, int to, int retries, int timeout, int attempt)
        {
            // The end of the range is reached only by stepping past to; because the address is an
            // int, to = 255 ends at 256 instead of wrapping.
            if (address > to)
            {
                ReceptionProgress = 100;
                Finish();
                return;
            }
            // Example: from 1 to 10, address 1 gives 0, address 6 gives 50, and stepping past 10
            // sets 100.
            ReceptionProgress = 100.0 * (address - from) / (to - from + 1);
            // Moving on goes through Next, so the following address is polled on a tick, where a
            // pause or cancel can stop it, and starts again at attempt 1.
            Action next = () => Next(() => ScanAddress(address + 1, from, to, retries, timeout, 1));
            Action<Device> add = device =>
            {
                // A detector's windows open on its settings; a display's are read by its settings window.
                Action found = () =>
                {
                    _repository.AddDevice(device);
                    next();
                };
                // A display joins the repository at once, without a settings read.
                if (device is MultisenseDisplay)
                {
                    found();
                    return;
                }
                // A failed settings read ends the whole scan, since ReadSettings sends without a
                // failure handler.
                ReadSettings(device, found);
            };
            Send(ZensaVelMessageEncoding.CreateQueryV2Poll((byte)address), timeout, response =>
            {
                DeviceInfo info = ZensaVelMessageDecoding.DecodeQueryResponse(response);
                // The address is taken from the response itself, not from the polled value.
                info.DeviceAddress = ZensaVelDecodingTools.GetDeviceAddress(response);
                // A non-Multisense device is fully described by the V2 answer.
                if (!(info is DeviceInfoMultisense))
                {
                    add(CreateDevice(info));
                    return;
                }
                // This second poll has no failure handler, so a timeout here ends the scan instead
                // of being retried.
                Send(ZensaVelMessageEncoding.CreateQueryV3Poll(info.DeviceAddress), timeout, identity =>
                {
                    DeviceInfo infoV3 = ZensaVelMessageDecoding.DecodeQueryV3Response(identity);
                    infoV3.DeviceAddress = info.DeviceAddress;
                    add(CreateDevice(infoV3));
                });
            }, error =>
            {
                // Any error other than a timeout ends the scan. Example with retries 3: attempts 1
                // and 2 time out and are retried; attempt 3 times out and the address is skipped.
                if (!(error is TimeoutRemoteModelException))
                {
                    Finish(error);
                }
                else if (attempt < retries)
                {
                    // The retry also waits for a tick, so a pause holds it and a cancel replaces
                    // it.
                    Next(() => ScanAddress(address, from, to, retries, timeout, attempt + 1));
                }
                else
                {
                    next();
                }
            });
        }

        /// <summary>
        /// A device of the class its type names, holding info.
        /// </summary>
        private static Device CreateDevice(DeviceInfo info)
        {
            Device device;
            switch (info.DeviceType)
            {
                // Detector types map to detector classes, display types to MultisenseDisplay, and
                // the two command-module types to TelrovexCommandModule.
                case DeviceType.ModuLaserAdvancedDetector:
                case DeviceType.ModuLaserStandardDetector:
                    device = new MultisenseDetector(info.DeviceAddress);
                    break;
                case DeviceType.ModuLaserCMD:
                case DeviceType.ModuLaserSTD:
                case DeviceType.ModuLaserMIN:
                    device = new MultisenseDisplay(info.DeviceAddress);
                    break;
                case DeviceType.StratosHSSD2:
                    device = new Hssd2Detector(info.DeviceAddress);
                    break;
                case DeviceType.PCCMDModule:
                case DeviceType.HSSD2CMDModule:
                    device = new TelrovexCommandModule(info.DeviceAddress);
                    break;
                // Any device type not listed above becomes a TelrovexDetector.
                default:
                    device = new TelrovexDetector(info.DeviceAddress);
                    break;
            }
            // The decoded info goes into the new device's settings, where Keep and the window code
            // later read the address and type.
            device.Settings.DevInfo = info;
            return device;
        }

        public void StartListenZensaVelBus()
        {
            Begin(MainState.Listening, () =>
            {
                int run = _run;
                // Listening has no end of its own: the callback only ends the operation on an
                // error, so CurrentState stays Listening until StopListenZensaVelBus.
                _comManager.Listen(true, error =>
                {
                    if (run == _run && error != null)
                    {
                        Finish(error);
                    }
                });
            });
        }

        public void StopListenZensaVelBus()
        {
            if (CurrentState != MainState.Listening)
            {
                throw new InvalidOperationException(NotRunningKey);
            }
            lock (_lock)
            {
                // Listening ends here, without an OperationFinished of its own.
                _running = false;
            }
            // The refusal is given as null because Listening is not in ReadyStates. Begin's count
            // bump also drops a late error from the first Listen.
            Begin(MainState.StoppingListen, () =>
            {
                int run = _run;
                _comManager.Listen(false, error =>
                {
                    if (run == _run)
                    {
                        // StoppingListen ends with whatever the link reports, an error or null.
                        Finish(error);
                    }
                });
            }, null);
        }

        #endregion

        #region Status

        public void StartShortPoll(Device device)
        {
            // Checked before Begin, so a device that is not a detector is refused without touching
            // the state.
            Detector detector = AsDetector(device);
            Begin(MainState.ReadingShortPoll, () => Send(ZensaVelMessageEncoding.CreateShortPoll(device.Address), (int)ResponseTimeout.QuickQuery, response =>
            {
                BasicStatusFlags status;
                byte faults;
                byte bargraph;
                ZensaVelMessageDecoding.DecodeShortResponse(response, out status, out faults, out bargraph);
                // The status flags are kept as a raw byte.
                detector.ShortPoll = new DeviceShortPoll { Status = (byte)status, Faults = faults, Bargraph = bargraph };
                Finish();
            }));
        }

        /// <summary>
        /// The histogram, then the readings beside it: a Multisense detector's status, or the
        /// settings table of a legacy detector.
        /// </summary>
        public void StartReadHistogram(Device device)
        {
            Detector detector = AsDetector(device);
            // Whether the device is Multisense also picks the variant of the histogram poll.
            MultisenseDetector multisense = device as MultisenseDetector;
            Begin(MainState.ReadingHistogram, () => Send(ZensaVelMessageEncoding.CreateHistogramPoll(device.Address, multisense != null), (int)ResponseTimeout.GetHistogram, response =>
            {
                // The decoder gets a flag that is true only for StratosNano devices.
                DeviceHistogram histogram = ZensaVelMessageDecoding.DecodeHistogramResponse(response, device.Settings.DevInfo.DeviceType == DeviceType.StratosNano);
                if (multisense != null)
                {
                    // The status poll goes out only after the histogram decodes. The histogram is
                    // handed to the detector only after its readings are filled, so the detector
                    // never holds a half-filled one.
                    Send(ZensaVelMessageEncoding.CreateStatusPoll(device.Address), (int)ResponseTimeout.GetStatus, status =>
                    {
                        multisense.DevStatus = ZensaVelMessageDecoding.DecodeStatusResponse(status);
                        SetReadings(histogram, multisense.DevStatus, device.Settings as DetectorSettings);
                        detector.DevHistogram = histogram;
                        Finish();
                    });
                    return;
                }
                // A legacy detector takes its readings from a fresh read of the table; the
                // settings read here fill the histogram but do not replace device.Settings.
                ReadTable(device, settings =>
                {
                    SetReadings(histogram, null, settings as DetectorSettings);
                    detector.DevHistogram = histogram;
                    Finish();
                });
            }));
        }

        private static void SetReadings(DeviceHistogram histogram, DeviceStatus status, DetectorSettings settings)
        {
            if (status != null)
            {
                // The status carries one flow, so only pipe 0 is filled on this path.
                histogram.Flow[0] = status.Flow;
                histogram.FlowHigh[0] = status.FlowHighLimit;
                histogram.FlowLow[0] = status.FlowLowLimit;
                histogram.FilterStatus = status.FilterStatus;
                histogram.IsPipeCalibrationActive = (status.StatusFlags & StatusFlagsCode.PipeCalibration) != 0;
                histogram.IsFlowSetupActive = (status.StatusFlags & StatusFlagsCode.FlowSetup) != 0;
            }
            // Without levels, nothing more is taken; any flow from the status is already in place.
            if (settings == null || settings.DevLevels == null)
            {
                return;
            }
            histogram.Fire1Level = settings.DevLevels.Fire1Level;
            histogram.PreAlarmLevel = settings.DevLevels.PreAlarmLevel;
            histogram.AuxAlarmLevel = settings.DevLevels.AuxLevel;
            DeviceLevelsTelrovex legacyLevels = settings.DevLevels as DeviceLevelsTelrovex;
            DeviceLevelsMultisense multisenseLevels = settings.DevLevels as DeviceLevelsMultisense;
            // Demo mode is On when the flag is set in either kind of levels, and Off otherwise.
            histogram.DemoModeValue = (legacyLevels != null && legacyLevels.DemoMode) || (multisenseLevels != null && multisenseLevels.DemoMode) ? DemoMode.On : DemoMode.Off;
            DeviceFlowTelrovex flow = settings.DevFlow as DeviceFlowTelrovex;
            DeviceMiscellaneousTelrovex miscellaneous = settings.DevMiscellaneous as DeviceMiscellaneousTelrovex;
            // With a status, the flow came from it. Without a legacy flow block, there are no
            // pipes to copy.
            if (status != null || flow == null)
            {
                return;
            }
            // Copies one entry per pipe, bounded by both lists. Example: two flow entries fill
            // pipes 0 and 1, and the rest stay as the decoder left them.
            for (int pipe = 0; pipe < Math.Min(flow.FlowRate.Count, DeviceHistogram.MaxNumberOfPipes); pipe++)
            {
                histogram.Flow[pipe] = flow.FlowRate[pipe].FlowRate;
                histogram.FlowHigh[pipe] = flow.FlowRate[pipe].FlowHighLimit;
                histogram.FlowLow[pipe] = flow.FlowRate[pipe].FlowLowLimit;
            }
            histogram.IsFlowSetupActive = flow.FlowSetup;
            // The filter status comes from the separator condition, or 0 without a legacy
            // miscellaneous block.
            histogram.FilterStatus = miscellaneous != null ? miscellaneous.SeparatorCondition : 0;
        }

        public void LatchRelays(Device device)
        {
            // Only legacy detector and command-module settings carry relays; any other device is
            // refused before Begin.
            TelrovexDetectorSettings settings = device.Settings as TelrovexDetectorSettings;
            TelrovexCommandModuleSettings moduleSettings = device.Settings as TelrovexCommandModuleSettings;
            if (settings == null && moduleSettings == null)
            {
                throw new InvalidOperationException(DeviceKey);
            }
            // The relays are taken when the call is made, so later edits in the window don't
            // change what this poll latches.
            DeviceRelays relays = settings != null ? settings.Relays : moduleSettings.Relays;
            Begin(MainState.SendingPutCommand, () => Send(ZensaVelMessageEncoding.CreateLatchRelayPoll(device.Address, relays), (int)ResponseTimeout.QuickQuery, response => Finish()));
        }

        private static Detector AsDetector(Device device)
        {
            Detector detector = device as Detector;
            if (detector == null)
            {
                throw new InvalidOperationException(DeviceKey);
            }
            return detector;
        }

        #endregion

        #region Device commands

        public void StartReset(Device device)
        {
            Begin(MainState.MasterReset, () =>
            {
                // A command module is reset by a broadcast, so the operation finishes without
                // awaiting a response.
                if (device is TelrovexCommandModule)
                {
                    Broadcast(ZensaVelMessageEncoding.CreateCommandModuleResetPoll(), () => Finish());
                    return;
                }
                Send(ZensaVelMessageEncoding.CreateResetPoll(device.Address), (int)ResponseTimeout.QuickQuery, response => Finish());
            });
        }

        public void StartIsolate(Device device, bool isolate)
        {
            Begin(MainState.SendingPutCommand, () => Send(ZensaVelMessageEncoding.CreateIsolatePoll(device.Address, isolate), (int)ResponseTimeout.QuickQuery, response =>
            {
                // The isolation flag changes only after the device answers the poll.
                device.Settings.DevInfo.Isolated = isolate;
                Finish();
            }));
        }

        public void StartQueryDevice(Device device)
        {
            bool multisense = IsMultisense(device);
            Begin(MainState.SendingGetCommand, () => Send(multisense ? ZensaVelMessageEncoding.CreateQueryV3Poll(device.Address) : ZensaVelMessageEncoding.CreateQueryV2Poll(device.Address), (int)ResponseTimeout.DeviceQuery, response =>
            {
                DeviceInfo info = multisense ? ZensaVelMessageDecoding.DecodeQueryV3Response(response) : ZensaVelMessageDecoding.DecodeQueryResponse(response);
                info.DeviceAddress = device.Address;
                // The queried info replaces DevInfo whole, so the isolation, which the device's
                // answer doesn't supply here, is copied over.
                info.Isolated = device.Settings.DevInfo.Isolated;
                device.Settings.DevInfo = info;
                Finish();
            }));
        }

        public void StartExecuteOperation(Device device, ExecuteOperationID operation)
        {
            Begin(MainState.Start, () => Send(ZensaVelMessageEncoding.CreateExecuteOperationPoll(device.Address, operation), (int)ResponseTimeout.ExecuteDebugCommand, response =>
            {
                // A false result ends the operation with an error naming the operation; true ends
                // it with no error.
                Finish(ZensaVelMessageDecoding.DecodeExecutOperationResultResponse(response) ? null
                    : new ResponseProcessingRemoteModelException("The device refused the operation " + operation + "."));
            }));
        }

        /// <summary>
        /// Multisense (ModuLaser) devices speak the V3 messages; the others the legacy ones.
        /// </summary>
        private static bool IsMultisense(Device device)
        {
            return device is MultisenseDetector || device is MultisenseDisplay;
        }

        #endregion

        #region Settings, date and time

        public void StartReadSettings(Device device)
        {
            Begin(MainState.SendingGetCommand, () => ReadSettings(device, () => Finish()));
        }

        /// <summary>
        /// Reads device's settings into device.Settings (the legacy FuncID table, or the Multisense
        /// parameters), then goes on with next.
        /// </summary>
        private void ReadSettings(Device device, Action next)
        {
            if (!IsMultisense(device))
            {
                // A legacy device's table read replaces the settings, with the held relays carried
                // over onto the table just read.
                ReadTable(device, settings =>
                {
                    TelrovexDetectorSettings held = device.Settings as TelrovexDetectorSettings;
                    if (held != null && settings is TelrovexDetectorSettings)
                    {
                        // The relays are not in the table; the relays window keeps working on them.
                        ((TelrovexDetectorSettings)settings).Relays = held.Relays;
                    }
                    Keep(device, settings);
                    next();
                });
                return;
            }
            Send(ZensaVelMessageEncoding.CreateMultisenseProgrammableFunctionPoll(device.Address, ProgrammableParameters.All), (int)ResponseTimeout.GetConfiguration, response =>
            {
                DeviceSettings settings = ZensaVelMessageDecoding.DecodeMultisenseGetProgrammableFunctionsResponse(response, ProgrammableParameters.All, device.Settings.DevInfo.DeviceType);
                // The decoded parameters replace the settings whole, so the clock read earlier is
                // copied over to survive.
                settings.DevTime = device.Settings.DevTime;
                Keep(device, settings);
                next();
            });
        }

        /// <summary>
        /// Reads the whole legacy FuncID table of device and hands on the settings it holds.
        /// </summary>
        private void ReadTable(Device device, Action<DeviceSettings> read)
        {
            // The poll asks for the whole range, from AccessCode to EndOfFuncs.
            Send(ZensaVelMessageEncoding.CreateTelrovexGetFunctionPoll(device.Address, FuncID.AccessCode, FuncID.EndOfFuncs), (int)ResponseTimeout.GetConfiguration, response =>
            {
                // The decoder is told whether the device is a detector (true) or a command module
                // (false).
                DeviceSettings settings = ZensaVelMessageDecoding.DecodeTelrovexGetFunctionResponse(response, !(device is CommandModule));
                if (settings == null)
                {
                    // Thrown inside the response handler, so Run ends the operation with this
                    // error.
                    throw new ResponseProcessingRemoteModelException("The settings table is incomplete.");
                }
                read(settings);
            });
        }

        /// <summary>
        /// device.Settings becomes settings, keeping what only the bus knows of the device
        /// (address, parent, isolation).
        /// </summary>
        private static void Keep(Device device, DeviceSettings settings)
        {
            // The held values are read from device.Settings before the last line replaces it.
            settings.DevInfo.DeviceAddress = device.Address;
            settings.DevInfo.Parent = device.Settings.DevInfo.Parent;
            settings.DevInfo.Isolated = device.Settings.DevInfo.Isolated;
            device.Settings = settings;
        }

        public void StartWriteSettings(Device device, DeviceSettings newSettings)
        {
            Begin(MainState.SendingPutCommand, () =>
            {
                if (IsMultisense(device))
                {
                    // Called even when nothing changed: an empty list still opens a configuration
                    // session and applies it.
                    WriteParameters(device, newSettings, ChangedParameters(device.Settings, newSettings));
                    return;
                }
                List<FuncID> changes = new List<FuncID>();
                // Equals fills changes with every FuncID whose value differs between the two
                // settings.
                new TelrovexSettingsDictionary(newSettings).Equals(new TelrovexSettingsDictionary(device.Settings), ref changes);
                if (changes.Count == 0)
                {
                    // Nothing to put: the new settings are adopted without a poll.
                    device.Settings = newSettings;
                    Finish();
                    return;
                }
                Send(ZensaVelMessageEncoding.CreateTelrovexPutFunctionPoll(device.Address, newSettings, changes), (int)ResponseTimeout.PutConfiguration, response =>
                {
                    // Adopted only after the device answers, so a failed put leaves the held
                    // settings in place.
                    device.Settings = newSettings;
                    Finish();
                });
            });
        }

        /// <summary>
        /// The Multisense parameters whose group differs between the settings held and the new
        /// ones.
        /// </summary>
        private static List<ProgrammableParameters> ChangedParameters(DeviceSettings held, DeviceSettings changed)
        {
            List<ProgrammableParameters> changes = new List<ProgrammableParameters>();
            Action<object, object, ProgrammableParameters> compare = (old, now, id) =>
            {
                // A group counts as changed when the new value exists and the held one is missing
                // or unequal. A null new value never counts, so a group absent from the new
                // settings is never put.
                if (now != null && (old == null || !now.Equals(old)))
                {
                    changes.Add(id);
                }
            };
            compare(held.DevInfo == null ? null : held.DevInfo.DeviceText, changed.DevInfo == null ? null : changed.DevInfo.DeviceText, ProgrammableParameters.DeviceDetails);
            compare(held.DevActions, changed.DevActions, ProgrammableParameters.LatchingStatus);
            MultisenseDetectorSettings heldDetector = held as MultisenseDetectorSettings;
            MultisenseDetectorSettings detector = changed as MultisenseDetectorSettings;
            MultisenseDisplaySettings heldDisplay = held as MultisenseDisplaySettings;
            MultisenseDisplaySettings display = changed as MultisenseDisplaySettings;
            DeviceInputOutput heldInputOutput = heldDetector != null ? heldDetector.DevInputOutput : heldDisplay != null ? heldDisplay.DevInputOutput : null;
            DeviceInputOutput inputOutput = detector != null ? detector.DevInputOutput : display != null ? display.DevInputOutput : null;
            for (int i = 0; inputOutput != null && i < inputOutput.InputsList.Count; i++)
            {
                // Input i maps to Input1 + i. ElementAtOrDefault gives null where the held list is
                // shorter, so an input the held list lacks counts as changed.
                compare(heldInputOutput == null ? null : heldInputOutput.InputsList.ElementAtOrDefault(i), inputOutput.InputsList[i], ProgrammableParameters.Input1 + i);
            }
            for (int i = 0; inputOutput != null && i < inputOutput.OutputsList.Count; i++)
            {
                compare(heldInputOutput == null ? null : heldInputOutput.OutputsList.ElementAtOrDefault(i), inputOutput.OutputsList[i], ProgrammableParameters.Output1 + i);
            }
            if (detector != null)
            {
                DeviceLevelsMultisense heldLevels = heldDetector == null ? null : heldDetector.DevLevels as DeviceLevelsMultisense;
                DeviceLevelsMultisense levels = detector.DevLevels as DeviceLevelsMultisense;
                // The levels, delays and classifiers are compared separately, and each adds its
                // own parameter when it differs.
                if (levels != null && (heldLevels == null || !levels.LevelsEquals(heldLevels)))
                {
                    changes.Add(ProgrammableParameters.AlarmLevels);
                }
                if (levels != null && (heldLevels == null || !levels.DelaysEquals(heldLevels)))
                {
                    changes.Add(ProgrammableParameters.AlarmDelays);
                }
                if (levels != null && (heldLevels == null || !levels.ClassifiresEquals(heldLevels)))
                {
                    changes.Add(ProgrammableParameters.Classifire);
                }
                compare(heldDetector == null ? null : heldDetector.DevDayNight, detector.DevDayNight, ProgrammableParameters.DayNight);
                compare(heldDetector == null ? null : heldDetector.DevFlow, detector.DevFlow, ProgrammableParameters.Flow);
                compare(heldDetector == null ? null : heldDetector.DevReference, detector.DevReference, ProgrammableParameters.Referencing);
                // The miscellaneous block is put under ChartRecordRate.
                compare(heldDetector == null ? null : heldDetector.DevMiscellaneous, detector.DevMiscellaneous, ProgrammableParameters.ChartRecordRate);
            }
            if (display != null)
            {
                for (int i = 0; display.DevInputOutput != null && i < display.DevInputOutput.ApicsList.Count; i++)
                {
                    // A display's APIC entry i maps to Input3 + i.
                    compare(heldDisplay == null || heldDisplay.DevInputOutput == null ? null : (object)heldDisplay.DevInputOutput.ApicsList.ElementAtOrDefault(i), display.DevInputOutput.ApicsList[i], ProgrammableParameters.Input3 + i);
                }
                compare(heldDisplay == null ? null : heldDisplay.DevLocalization, display.DevLocalization, ProgrammableParameters.Localization);
                compare(heldDisplay == null ? null : heldDisplay.DevPasswords, display.DevPasswords, ProgrammableParameters.Passwords);
                compare(heldDisplay == null ? null : heldDisplay.DevScreenProps, display.DevScreenProps, ProgrammableParameters.ScreenProperties);
                compare(heldDisplay == null ? null : heldDisplay.DevBusSetup, display.DevBusSetup, ProgrammableParameters.Bus);
                compare(heldDisplay == null ? null : heldDisplay.DevBMS, display.DevBMS, ProgrammableParameters.Bms);
                compare(heldDisplay == null ? null : heldDisplay.DevTCPIP, display.DevTCPIP, ProgrammableParameters.TcpIp);
                for (int i = 0; display.DevEmail != null && i < display.DevEmail.Account.Count; i++)
                {
                    compare(heldDisplay == null || heldDisplay.DevEmail == null ? null : heldDisplay.DevEmail.Account.ElementAtOrDefault(i), display.DevEmail.Account[i], ProgrammableParameters.EmailAccount1 + i);
                }
                // The e-mail server is compared even when the new e-mail block is null; that case
                // yields null and is never counted.
                compare(heldDisplay == null || heldDisplay.DevEmail == null ? null : heldDisplay.DevEmail.Server, display.DevEmail == null ? null : display.DevEmail.Server, ProgrammableParameters.EmailServer);
                compare(heldDisplay == null ? null : heldDisplay.DevMatrixScan, display.DevMatrixScan, ProgrammableParameters.MatrixScan);
            }
            return changes;
        }

        /// <summary>
        /// Puts the changed parameters inside a configuration session, which Apply ends; a
        /// refused put ends it with Discard.
        /// </summary>
        private void WriteParameters(Device device, DeviceSettings newSettings, List<ProgrammableParameters> changes, int index = -1)
        {
            // Index -1 opens the session, 0 to Count - 1 put the changes in order, and Count
            // applies them. Example with two changes: Start, put 0, put 1, then Apply at index 2.
            ConfigurationSessionOperation operation = index < 0 ? ConfigurationSessionOperation.Start : ConfigurationSessionOperation.Apply;
            // With no changes, index 0 already equals Count, so Start is followed directly by
            // Apply.
            if (index < 0 || index == changes.Count)
            {
                Send(ZensaVelMessageEncoding.CreateConfigurationSessionPoll(device.Address, operation), (int)ResponseTimeout.ConfigureSession, response =>
                {
                    if (!ZensaVelMessageDecoding.DecodeConfigurationSessionResponse(response))
                    {
                        throw new ResponseProcessingRemoteModelException("The device refused the configuration session (" + operation + ").");
                    }
                    if (operation == ConfigurationSessionOperation.Start)
                    {
                        // Each put is sent from the previous response's handler, so only one poll
                        // is in flight at a time.
                        WriteParameters(device, newSettings, changes, 0);
                        return;
                    }
                    // The device's settings become the new ones only once Apply is accepted.
                    device.Settings = newSettings;
                    Finish();
                });
                return;
            }
            // The parameter's enum value goes into the poll as its id byte.
            Send(ZensaVelMessageEncoding.CreateMultisensePutFunctionPoll(device.Address, (byte)changes[index], newSettings, device.Settings.DevInfo.DeviceType), (int)ResponseTimeout.PutConfiguration, response =>
            {
                ProgrammableParameters id;
                PutErrorCode error = PutErrorCode.None;
                if (ZensaVelMessageDecoding.DecodePutOperationResultResponse(response, out id, ref error))
                {
                    // An accepted put moves on to the next changed parameter.
                    WriteParameters(device, newSettings, changes, index + 1);
                    return;
                }
                Exception refused = new ResponseProcessingRemoteModelException("The device refused " + id + ": " + error + ".");
                // A refused put sends Discard, and the operation ends with the refusal whether the
                // discard succeeds or fails; device.Settings is left unchanged.
                Send(ZensaVelMessageEncoding.CreateConfigurationSessionPoll(device.Address, ConfigurationSessionOperation.Discard), (int)ResponseTimeout.ConfigureSession, discarded => Finish(refused), discardError => Finish(refused));
            });
        }

        public void StartReadDateTime(Device device)
        {
            Begin(MainState.SendingGetCommand, () =>
            {
                // A legacy device's clock comes from a full table read, but only DevTime is kept
                // from it.
                if (!IsMultisense(device))
                {
                    ReadTable(device, settings =>
                    {
                        device.Settings.DevTime = settings.DevTime;
                        Finish();
                    });
                    return;
                }
                Send(ZensaVelMessageEncoding.CreateGetMultisenseDateTimePoll(device.Address), (int)ResponseTimeout.DateTime, response =>
                {
                    device.Settings.DevTime = ZensaVelMessageDecoding.DecodeGetDateTimeResponse(response);
                    Finish();
                });
            });
        }

        /// <summary>
        /// Multisense devices take the clock from a set date time broadcast; a legacy device gets
        /// the clock FuncIDs put one by one (its year in two digits).
        /// </summary>
        public void StartSetDateTime(Device device, DateTime dateTime)
        {
            bool multisense = IsMultisense(device);
            // The time is built before Begin. Example: 2024 stays 2024 for a Multisense device,
            // and becomes 24 for a legacy one.
            DeviceTime time = new DeviceTime
            {
                Day = (byte)dateTime.Day,
                Month = (byte)dateTime.Month,
                Year = (ushort)(multisense ? dateTime.Year : dateTime.Year % 100),
                Hours = (byte)dateTime.Hour,
                Minutes = (byte)dateTime.Minute,
                Seconds = (byte)dateTime.Second
            };
            Begin(MainState.SendingPutCommand, () =>
            {
                if (multisense)
                {
                    // A broadcast gets no answer, so the clock is stored at the next tick without
                    // any confirmation.
                    Broadcast(ZensaVelMessageEncoding.CreateSetDateTimePoll(time), () =>
                    {
                        device.Settings.DevTime = time;
                        Finish();
                    });
                    return;
                }
                // The clock FuncIDs are put in the order hour, minute, day, month, year, each
                // value paired by index with its id.
                PutClock(device, time, new[] { FuncID.Hour, FuncID.Minute, FuncID.Day, FuncID.Month, FuncID.Year }, new[] { time.Hours, time.Minutes, time.Day, time.Month, (byte)time.Year }, 0);
            });
        }

        private void PutClock(Device device, DeviceTime time, FuncID[] ids, byte[] values, int index)
        {
            // All ids have been put, so the device's stored time is updated and the operation
            // ends.
            if (index == ids.Length)
            {
                device.Settings.DevTime = time;
                Finish();
                return;
            }
            // Each response sends the next id, so the puts go out strictly in order. A failure
            // ends the operation partway, with DevTime left as it was.
            Send(ZensaVelMessageEncoding.CreateTelrovexPutFunctionPoll(device.Address, device.Settings.DevInfo.DeviceType, ids[index], values[index]), (int)ResponseTimeout.DateTime,
                response => PutClock(device, time, ids, values, index + 1));
        }

        #endregion
    }
}
