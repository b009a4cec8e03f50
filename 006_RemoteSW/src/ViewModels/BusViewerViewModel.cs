/*
 * Keeps a live list of bus traffic for the bus viewer window by listening to the communication
 * manager's sent and received message events. InMultiSenseMode decides which stream is shown: in
 * that mode only PCI messages are listed, otherwise only ZensaVel messages, and nothing is added
 * while Paused. On an Telrovex connection, FastPollON also starts or stops bus listening in the
 * core. The core's PropertyChanged and OperationFinished events keep the toggles' enabled state
 * and values in step with the connection. Initialize must run before use, because the constructor
 * subscribes to nothing; Dispose stops listening and unsubscribes.
 */
using PCInterfaceProtocol;
using RemoteModel.Communications;
using RemoteModel.Core;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using RemoteSW.Languages;
using Microsoft.Practices.Prism.Commands;

namespace RemoteSW.ViewModels
{
    public class BusViewerViewModel : BaseViewModel, IDisposable
    {
        private IComManager _comManager;
        private ICore _core;

        #region Properties

        public ObservableCollection<BusMessageInfo> BusMessages { get; set; }

        private BusMessageInfo _selectedBusMessage;
        public BusMessageInfo SelectedBusMessage
        {
            get { return _selectedBusMessage; }
            set { SetProperty(ref _selectedBusMessage, value); }
        }

        private bool _inMultiSenseMode;
        public bool InMultiSenseMode
        {
            get { return _inMultiSenseMode; }
            set { SetProperty(ref _inMultiSenseMode, value); }
        }

        private string _pauseResumeLabel;
        public string PauseResumeLabel
        {
            get { return _pauseResumeLabel; }
            set { SetProperty(ref _pauseResumeLabel, value); }
        }

        /// <summary>
        /// This property raises no change notification. PauseResumeBusViewer updates
        /// PauseResumeLabel alongside it.
        /// </summary>
        public bool Paused { get; set; }

        private bool _fastPollON;
        public bool FastPollON
        {
            get 
            {
                return _fastPollON;
            }
            // On an Telrovex connection, the setter first starts or stops listening in the core.
            // An InvalidOperationException from the core is swallowed, and the new value is stored
            // anyway. On other connection types only the flag changes, which still controls
            // filtering in the ZensaVel receive handler.
            set 
            {                
                if (_comManager.DeviceConnectionType == DeviceConnection.Telrovex)
                {
                    try
                    {
                        if (value)
                        {
                            _core.StartListenZensaVelBus();
                        }
                        else
                        {
                            _core.StopListenZensaVelBus();
                        }
                    }
                    catch (InvalidOperationException)
                    { }
                }
                SetProperty(ref _fastPollON, value);
            }
        }

        /// <summary>
        /// The value is computed from the core state and connection type, so _core_PropertyChanged
        /// re-raises it. On Telrovex, any state but Disconnected enables the toggle. On other
        /// links, Idle, ReadingChartLive, ReadingShortPoll and ReadingHistogram enable it, and any
        /// other state, such as Disconnected, disables it.
        /// </summary>
        public bool FastPollIsEnabled
        {
            get
            {
                if (_comManager.DeviceConnectionType == DeviceConnection.Telrovex)
                {
                    return _core.CurrentState  != MainState.Disconnected;
                }
                else
                {
                    return _core.CurrentState == MainState.Idle || _core.CurrentState == MainState.ReadingChartLive || _core.CurrentState == MainState.ReadingShortPoll || _core.CurrentState == MainState.ReadingHistogram;
                }
            }
        }

        /// <summary>
        /// This flag is set when a heartbeat is hidden, so the next ACK seen in either direction is
        /// hidden too. The sent and received PCI handlers share it.
        /// </summary>
        private bool _isHearbeatACK;
        private bool _hearbeatON;
        /// <summary>
        /// The heartbeat flag only controls display filtering here; its setter sends nothing to the
        /// device.
        /// </summary>
        public bool HearbeatON
        {
            get 
            {
                return _hearbeatON;
            }
            set 
            {                
                SetProperty(ref _hearbeatON, value);
            }
        }

        public bool ShowHearbeat
        {
            get
            {
                return _comManager.DeviceConnectionType == DeviceConnection.Multisense;
            }
        }

        public bool HearbeatIsEnabled
        {
            get
            {
                return _core.CurrentState != MainState.Disconnected;
            }
        }

        #endregion

        #region Commands
        public DelegateCommand ClearCommand { get; private set; }
        public DelegateCommand PauseResumeCommand { get; private set; }
        public DelegateCommand CloseCommand { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Only builds the collection and the commands. Event subscriptions and field resets happen
        /// in Initialize.
        /// </summary>
        public BusViewerViewModel(ICore core, ITranslator translator, IComManager comManager) : base(translator)
        {
            _comManager = comManager;
            _translator = translator;
            _core = core;

            BusMessages = new ObservableCollection<BusMessageInfo>();

            // Clearing the list changes neither Paused nor the pending heartbeat ACK flag.
            ClearCommand = new DelegateCommand(() => { BusMessages.Clear(); }, () => true);
            PauseResumeCommand = new DelegateCommand(PauseResumeBusViewer, () => true);
            CloseCommand = new DelegateCommand(() => { OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.BusViewer, true)); }, () => true);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Stops core listening only while fast poll is on, whatever the connection type.
        /// UnregisterFromMessageEvents then clears _fastPollON, so a second Dispose call skips the
        /// core call.
        /// </summary>
        public void Dispose()
        {
            if (_fastPollON)
            {
                try
                {
                    _core.StopListenZensaVelBus();
                }
                catch (InvalidOperationException exc)
                {
                    // The exception message is used as a translator key rather than being shown
                    // directly.
                    OnError(new ErrorMessageEventArgs(_translator[exc.Message]));
                }
            }

            BusMessages.Clear();
            UnregisterFromMessageEvents();
        }

        /// <summary>
        /// Unsubscribing first keeps repeated Initialize calls from attaching the handlers twice;
        /// removing a handler that was never added has no effect. The flags and label are reset
        /// through their fields, so no change notification is raised and the FastPollON setter's
        /// core calls are not made.
        /// </summary>
        public override void Initialize()
        {
            UnregisterFromMessageEvents();
            BusMessages.Clear();
            RegisterToMessageEvents();

            _selectedBusMessage = null;

            _fastPollON = false;
            _hearbeatON = false;

            Paused = false;

            _pauseResumeLabel = _translator["COMMON_PAUSE"];

            // This is set through the property so bound views refresh. It is updated again
            // whenever the manager reports a connection.
            InMultiSenseMode = _comManager.DeviceConnectionType == DeviceConnection.Multisense;
        }

        private void RegisterToMessageEvents()
        {
            _comManager.ConnectedChanged += _comManager_ConnectedChanged;
            _comManager.PCIMessageReceived += _comManager_PCIMessageReceived;
            _comManager.PCIMessageSent += _comManager_PCIMessageSent;
            _comManager.ZensaVelMessageReceived += _comManager_ZensaVelMessageReceived;
            _comManager.ZensaVelMessageSent += _comManager_ZensaVelMessageSent;
            _core.PropertyChanged += _core_PropertyChanged;
            _core.OperationFinished += _core_OperationFinished;
        }

        /// <summary>
        /// Also resets the fast-poll and heartbeat flags through their fields, without notifying
        /// the view and without stopping core listening.
        /// </summary>
        private void UnregisterFromMessageEvents()
        {
            _comManager.ConnectedChanged -= _comManager_ConnectedChanged;
            _comManager.PCIMessageReceived -= _comManager_PCIMessageReceived;
            _comManager.PCIMessageSent -= _comManager_PCIMessageSent;
            _comManager.ZensaVelMessageReceived -= _comManager_ZensaVelMessageReceived;
            _comManager.ZensaVelMessageSent -= _comManager_ZensaVelMessageSent;

            _core.PropertyChanged -= _core_PropertyChanged;
            _core.OperationFinished -= _core_OperationFinished;

            _fastPollON = false;
            _hearbeatON = false;
        }

        /// <summary>
        /// The label names the action the button will perform next: Pause while running, Resume
        /// while paused.
        /// </summary>
        private void PauseResumeBusViewer()
        {
            Paused = !Paused;

            if (!Paused)
            {
                PauseResumeLabel = _translator["COMMON_PAUSE"];
            }
            else
            {
                PauseResumeLabel = _translator["SCAN_RESUME"];
            }
        }

        #endregion

        #region CORE/COM Events

        /// <summary>
        /// Any core property change re-raises all five toggle properties, because their values,
        /// visibility and enabled state are derived from core and manager state.
        /// </summary>
        private void _core_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // FastPoll and Hearbeat
            OnPropertyChanged(() => FastPollIsEnabled);
            OnPropertyChanged(() => FastPollON);
            OnPropertyChanged(() => HearbeatON);
            OnPropertyChanged(() => ShowHearbeat);
            OnPropertyChanged(() => HearbeatIsEnabled);

        }

        /// <summary>
        /// Disconnecting or Disconnected turns both toggles off through their setters, so on an
        /// Telrovex link the FastPollON setter also asks the core to stop listening. A failed
        /// Listening operation sets the toggle back to off, and a failed StoppingListen sets it
        /// back to on. Both go through the setter, with its Telrovex core call, and report a
        /// translated error.
        /// </summary>
        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            MainState operation = e.Operation;
            if (operation == MainState.Disconnected || operation == MainState.Disconnecting)
            {
                FastPollON = false;
                HearbeatON = false;
            }

            if (!e.IsFinishedCorrectly)
            {
                switch (e.Operation)
                {
                    case MainState.Listening:
                        OnError(new ErrorMessageEventArgs(_translator["ERR_NOTLISTENING"]));
                        FastPollON = false;                        
                        break;
                    case MainState.StoppingListen:
                        OnError(new ErrorMessageEventArgs(_translator["SM_ERR_STOPLISTEN"]));
                        FastPollON = true;
                        break;
                }
            }
        }
        #endregion

        #region COM Events
        /// <summary>
        /// Sent ZensaVel messages are always listed when shown at all; only received ones are
        /// filtered by fast-poll state.
        /// </summary>
        void _comManager_ZensaVelMessageSent(object sender, MessageExchangedEventArgs e)
        {
            if (!Paused && !InMultiSenseMode)
            {
                // The third BusMessageInfo argument is true only for PCI messages, and the fourth
                // is true only for sent ZensaVel messages.
                BusMessages.Add(new BusMessageInfo(_translator, e.Message, false, true)); 
            }
        }

        void _comManager_ZensaVelMessageReceived(object sender, MessageExchangedEventArgs e)
        {
            if (!Paused && !InMultiSenseMode)
            {
                if (FastPollON)
                {
                    BusMessages.Add(new BusMessageInfo(_translator, e.Message, false, false));
                }
                else
                {
                    // With fast poll off, short polls, short responses and command-module special
                    // messages are hidden. With it on, every received ZensaVel message is listed.
                    if (!ZensaVel.ZensaVelMessageDecoding.IsShortPollOrShortResponse(e.Message) && !ZensaVel.ZensaVelMessageDecoding.IsCommandModuleSpecialMessage(e.Message))
                    {
                        BusMessages.Add(new BusMessageInfo(_translator, e.Message, false, false)); 
                    }
                }
            }
        }

        void _comManager_PCIMessageSent(object sender, MessageExchangedEventArgs e)
        {
            if (!Paused && InMultiSenseMode)
            {
                // While heartbeat display is off, a heartbeat is dropped and the next ACK, sent or
                // received, is dropped with it. Example: a heartbeat is received and then an ACK
                // is sent, so both are hidden; a later ACK with no heartbeat before it is listed.
                if (PCIProtocol.MsgTypeReceived(e.Message) == Command.Hearbeat && !HearbeatON)
                {
                    _isHearbeatACK = true;
                    return;
                }
                if (PCIProtocol.MsgTypeReceived(e.Message) == Command.ACK && _isHearbeatACK)
                {
                    _isHearbeatACK = false;
                    return;
                }
                BusMessages.Add(new BusMessageInfo(_translator, e.Message, true, false));
            }
        }

        /// <summary>
        /// Applies the same heartbeat filtering as the sent handler, sharing _isHearbeatACK with
        /// it.
        /// </summary>
        void _comManager_PCIMessageReceived(object sender, MessageExchangedEventArgs e)
        {
            if (!Paused && InMultiSenseMode)
            {
                if (PCIProtocol.MsgTypeReceived(e.Message) == Command.Hearbeat && !HearbeatON)
                {
                    _isHearbeatACK = true;                    
                    return;
                }
                if (PCIProtocol.MsgTypeReceived(e.Message) == Command.ACK && _isHearbeatACK)
                {
                    _isHearbeatACK = false;                    
                    return;
                }
                BusMessages.Add(new BusMessageInfo(_translator, e.Message, true, false));
            }
        }

        /// <summary>
        /// The mode is updated only on connect. On disconnect, InMultiSenseMode keeps its last
        /// value.
        /// </summary>
        void _comManager_ConnectedChanged(object sender, EventArgs e)
        {
            if (_comManager.IsConnected)
            {
                InMultiSenseMode = _comManager.DeviceConnectionType == DeviceConnection.Multisense; 
            }
        }
        #endregion

        /// <summary>
        /// The base class calls this on every translator property change.
        /// </summary>
        public override void UpdateStrings()
        {
            PauseResumeLabel = Paused ? _translator["SCAN_RESUME"] : _translator["COMMON_PAUSE"];
        }
    }
}
