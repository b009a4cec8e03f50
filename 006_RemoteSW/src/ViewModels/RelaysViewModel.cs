/*
 * Backs the relay window for one device on the bus. Assigning CurrentDeviceAddress fetches the
 * device from the repository and exposes the relay object held in its settings. Every change
 * raised by that relay object is then sent straight to the core with LatchRelays. Core events are
 * subscribed in Initialize and removed in OnDispose. A change of the core state refreshes Relays
 * and the OK command, while a finished master reset, start or put command closes the window.
 * Initialize clears the current device, so the address has to be assigned after Initialize for
 * Relays to return anything.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using Microsoft.Practices.Prism.Commands;
using RemoteModel.Business;
using RemoteModel.Core;
using ZensaVel;
using RemoteSW.Languages;

namespace RemoteSW.ViewModels
{
    /// <summary>
    /// ViewModel used in the RelaysWindow
    /// </summary>
    public class RelaysViewModel : BaseViewModel
    {
        
        #region Fields

        private readonly IDeviceRepository _repository;
        public readonly ICore _core;
        private Device _currentDevice;
        private byte _currentDeviceAddress;

        #endregion

        #region Properties
        /// <summary>
        /// Address of device which relays we are going to set
        /// </summary>
        public byte CurrentDeviceAddress
        {
            get { return _currentDeviceAddress; }
            set
            {
                _currentDeviceAddress = value;
                if (Relays != null) Relays.PropertyChanged -= Relays_PropertyChanged;
                // The device is looked up again on each assignment; the constructor only stores
                // the address and never fetches the device.
                _currentDevice = _repository.GetDevice(value);
                var currentAsd = _currentDevice as TelrovexDetector;
                // On the first assignment the handler is attached only after this reset, so the
                // reset itself does not call LatchRelays.
                if (currentAsd != null) ((TelrovexDetectorSettings)currentAsd.Settings).Relays.ResetValues(); //otherwise setting of relays is stored in settings
                // From here on, each relay property change latches the relays of this device
                // through the core.
                if (Relays != null) Relays.PropertyChanged += Relays_PropertyChanged;
            }
        }

        public DeviceRelays Relays
        {
            get
            {
                try
                {
                    // Picks the relay object from the device settings by device type; no device,
                    // any other device type or a failing cast gives null.
                    if (_currentDevice != null && (_currentDevice as TelrovexDetector) != null)
                    {
                        return ((TelrovexDetectorSettings)_currentDevice.Settings).Relays;
                    }
                    if (_currentDevice != null && (_currentDevice as TelrovexCommandModule) != null)
                    {
                         return ((TelrovexCommandModuleSettings)_currentDevice.Settings).Relays;
                    }
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        #endregion

        #region Constructors

        public override bool CanDoOK()
        {
            return
                (_core.CurrentState == MainState.Idle || _core.CurrentState == MainState.ReadingHistogram || _core.CurrentState == MainState.ReadingShortPoll || _core.CurrentState == MainState.ReadingChartLive);
        }

        public RelaysViewModel(ICore core, IDeviceRepository repository, byte deviceAddress, ITranslator translator)
            : base()
        {
            _core = core;
            _translator = translator;
            _repository = repository;
            _currentDeviceAddress = deviceAddress;
        }
        #endregion

        #region Methods

        private void Relays_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Runs on every relay property change and passes the whole device; an
                // InvalidOperationException message is used as a translation key for the error
                // shown to the user.
                _core.LatchRelays(_currentDevice);
            }
            catch(InvalidOperationException ex)
            {
                OnError(new ErrorMessageEventArgs(_translator[ex.Message]));
            }
        }

        public void OnDispose()
        {
            //To manage out source based updates
            if (_core != null)
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
            }
            // Relays is read before _currentDevice is cleared, because the getter reaches the
            // relay object through the device.
            if (Relays != null) Relays.PropertyChanged -= Relays_PropertyChanged;
            _currentDevice = null;
        }

        public override void Initialize()
        {
            if (_core != null)
            {
                // Removing before adding keeps a single subscription when Initialize runs more
                // than once.
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;
            }
            _currentDevice = null;
            base.Initialize();
        }
        #endregion

        #region Event handlers

        private void _core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentState")
            {
                // Relay availability and the OK button both depend on the core state; CanDoOK
                // allows OK in Idle and in the three background reading states.
                OnPropertyChanged(() => Relays);
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }

        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            MainState operation = e.Operation;
            switch (operation)
            {
                case MainState.MasterReset:
                case MainState.Start:
                case MainState.SendingPutCommand:
                    // These finished operations close the relay window; any other finished
                    // operation leaves it open.
                    OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.Relays));
                    break;
                default:
                    return;
            }
        }

        #endregion
    }
}
