/*
 * Drives the bus scan window. The user picks either an automatic scan of the full address range 0
 * to 127 or a manual From/To range, and Scan hands that range to the core. The core then reports
 * progress and state through PropertyChanged. Button labels, the current address and the
 * found-device count are derived from the core state, UserRequest and ReceptionProgress, and
 * labels and command availability are refreshed whenever those change. Pause, resume and cancel go
 * to the core while a scan runs; when no scan runs, cancel closes the window instead. Initialize
 * must run first to subscribe to the core.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Practices.Prism.Commands;
using RemoteModel.Business;
using RemoteModel.Core;
using RemoteSW.Languages;
using RemoteSW.Models;

namespace RemoteSW.ViewModels
{
    public class ScanViewModel : BaseViewModel
    {
        #region Nested enums

        /// <summary>
        /// Values match the indexes of ScanTypesList, Automatic first, and SelectedType is compared
        /// against them.
        /// </summary>
        private enum ScanType
        {
            Auto,
            Manual
        }

        #endregion

        #region Private members
        // ***** COMMON VAR *****
        private const Int32 MaxScanAddress = 127;
        private const Int32 MinScanAddress = 0;

        // ***** CONF VAR *****
        private ICore _core;
        private readonly IDeviceRepository _repository;
        private byte _from;
        private byte _to;

        // ***** COMBO *****
        private ObservableCollection<string> _scanTypesList;
        private bool _comboEnabled;
        private int _selectedType;
        private bool _manualVisibility;
        #endregion

        #region Properties

        /// <summary>
        /// The core counts as free when idle and also while it reads the histogram, short poll or
        /// live chart; only then may a scan start or the found-device count be shown outside a
        /// scan.
        /// </summary>
        public bool CoreStateFree
        {
            get
            {
                return (_core.CurrentState == MainState.Idle || _core.CurrentState == MainState.ReadingHistogram
                           || _core.CurrentState == MainState.ReadingShortPoll || _core.CurrentState == MainState.ReadingChartLive);
            }
        }

        private byte CurrentScanAddress
        {
            // Estimates the address being scanned from the progress percentage. With From 0, To
            // 127 and progress 50, 50 * 128 / 100 + 0 gives 64. With From 10, To 19 and progress
            // 25, the result 12.5 is truncated to 12 by the byte cast.
            get { return (byte) ((CurrentProgressBar * (To - From + 1)/100) + From); }
        }

        public double CurrentProgressBar
        {
            get { return _core.ReceptionProgress; }
        }

        public string CancelScanLabel {
            get
            {
                // While scanning, the button cancels the scan; otherwise it closes the window,
                // matching what CancelScan does.
                if (_core.CurrentState == MainState.BusScanning)
                {
                    return _translator["COMMON_CANCEL"];
                }
                else
                {
                    return _translator["COMMON_CLOSE"];
                }
            }
        }

        public string PauseScanLabel
        {
            get
            {                
                // Shows Resume only while a running scan is paused at the user's request.
                if ((_core.CurrentState == MainState.BusScanning) && _core.UserRequest ==AsyncUserRequest.Paused)
                {
                    return _translator["SCAN_RESUME"];
                }
                else
                {
                    return _translator["COMMON_PAUSE"];
                }
            }
        }

        public string DeviceLabel
        {
            get
            {
                if (_core.CurrentState == MainState.BusScanning)
                {
                    // Builds text with the translated device word, the address padded to three
                    // digits by the 000 format such as 064, and the found count in brackets.
                    return _translator["COMMON_DEVICE"] + ": "
                           + CurrentScanAddress.ToString("000") + " ("
                           + _translator["SCAN_DEV_FOUND"] + ": "
                           + _repository.DeviceCollection.Count + ")";
                }
                else
                {
                    // Outside a scan, the count is shown only while the core is free; other busy
                    // states give an empty label.
                    if (CoreStateFree) return _translator["SCAN_DEV_FOUND"] + ": " + _repository.DeviceCollection.Count;
                    else return "";                 
                }
            }
        }

        public byte From
        {
            get { return _from; }
            set 
            {
                // Raising From above To pulls To up first, so the range stays ordered. To has no
                // matching check, so Scan still tests From against To.
                if (value > _to) To = value;
                SetProperty(ref _from, value); 
            }
        }

        public byte To
        {
            get { return _to; }
            set { SetProperty(ref _to, value); }
        }

        public ObservableCollection<string> ScanTypesList
        {
            get { return _scanTypesList; }
            set { SetProperty(ref _scanTypesList, value); }
        }

        public bool ComboEnabled
        {
            get { return _comboEnabled; }
            set { SetProperty(ref _comboEnabled, value); }
        }

        public Int32 SelectedType
        {
            get { return _selectedType; }
            set
            {
                // A value of -1, meaning no item selected, keeps the previous scan type instead of
                // storing it.
                if (value != -1)
                {
                    SetProperty(ref _selectedType, value);
                }
                else
                {
                    SetProperty(ref _selectedType, _selectedType);
                }
                // Runs on every assignment, so choosing Automatic always resets the range to the
                // full bus.
                UpdateManualVisibility();
            }
        }

        public Boolean ManualVisibility
        {
            get { return _manualVisibility; }
            set { SetProperty(ref _manualVisibility, value); }
        }
        #endregion

        #region Constructors

        public ScanViewModel(ICore core, IDeviceRepository repository, ITranslator translator) : base(translator)
        {
            _core = core;
            _repository = repository;

            // Each command pairs an action with a can-execute check, and UpdateView re-evaluates
            // these checks whenever the core state or user request changes.
            ScanCommand = new DelegateCommand(StartScan, CanStartScan);
            PauseResumeScanCommand = new DelegateCommand(PauseResumeScan, CanPauseResumeScan);
            CancelScanCommand = new DelegateCommand(CancelScan, CanCancelScan);

            // Index 0 is Automatic, so a new window starts with the full range.
            _selectedType = 0;
        }
        #endregion

        #region Methods

        /// <summary>
        /// This method initializes the configurable fiels when the configuration
        /// window is opened, and has all of them at their default values.
        /// </summary>
        public override void Initialize()
        {
            // Removing before adding keeps one subscription per handler even if Initialize runs
            // again.
            if (_core != null)
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;
            }

            // The fields are set directly, bypassing the From setter and raising no change
            // notification.
            _from = 0;
            _to = MaxScanAddress;
        }
        
        public void OnDispose()
        {
            if (_core != null)
            {
                // A running scan is cancelled before the window goes away; if the core throws
                // InvalidOperationException, the method returns before the unsubscribe below.
                if (_core.CurrentState == MainState.BusScanning)
                { 
                    try
                    {
                        _core.CancelScanBus();
                    }
                    catch (InvalidOperationException) 
                    {
                        return;
                    }
                }

                _core.PropertyChanged -= _core_PropertyChanged;
            }

        }

        #region Commands

        #region Scan

        public DelegateCommand ScanCommand { get; private set; }

        private void StartScan()
        {
        }

        public void Scan(bool canScan)
        {
            try
            {
                if (canScan)
                {
                    // Catches a From above To, which the To setter on its own allows.
                    if (_from > _to)
                    {
                        OnError(new ErrorMessageEventArgs(_translator["SCAN_FROMTO_ERR"]));
                        return;
                    }
                    // The chosen range goes to the core together with the fixed values 2 and 3000;
                    // progress then arrives through ReceptionProgress.
                    _core.StartScanBus(From, To, 2, 3000);
                }
                else
                {
                    // When canScan is false, no scan starts and the message names the allowed
                    // range 0 to 127.
                    OnError(new ErrorMessageEventArgs(_translator["PUT_ERR_INVALID"] + " [ 0 - 127 ]"));
                }
            }
            catch (InvalidOperationException ex)
            {
                // The core's exception message serves as the translation key.
                OnError(new ErrorMessageEventArgs(_translator[ex.Message]));
            }
        }

        public bool CanStartScan()
        {
            if (CoreStateFree)
            {
                // Setting ComboEnabled here keeps the scan-type combo enabled exactly when a scan
                // may start, updated each time the command re-checks.
                ComboEnabled = true;
                return true;
            }
            else
            {
                ComboEnabled = false;
                return false;
            }
        }

        #endregion

        #region PauseResume

        public DelegateCommand PauseResumeScanCommand { get; private set; }

        private void PauseResumeScan()
        {
            try
            {
                // With no pending request the scan is paused and a paused scan is resumed; any
                // other request, such as an abort in progress, leaves it alone.
                if (_core.CurrentState == MainState.BusScanning && _core.UserRequest == AsyncUserRequest.None)
                {
                    _core.PauseScanBus();
                }
                else if (_core.CurrentState == MainState.BusScanning && _core.UserRequest == AsyncUserRequest.Paused)
                {
                    _core.ResumeScanBus();
                }
            }
            catch (InvalidOperationException ex)
            {
                OnError(new ErrorMessageEventArgs(_translator[ex.Message]));
            }
        }

        private Boolean CanPauseResumeScan()
        {
            // Enabled only while scanning with a user request other than Aborting.
            return ((_core.CurrentState == MainState.BusScanning) && _core.UserRequest != AsyncUserRequest.Aborting);
        }

        #endregion

        #region Cancel

        public DelegateCommand CancelScanCommand { get; private set; }

        /// <summary>
        /// Method toaccess cacelling a scan.
        /// </summary>
        public void CancelScan()
        {
            // The same command cancels a running scan or closes the window, as CancelScanLabel
            // shows.
            if (_core.CurrentState == MainState.BusScanning)
            {
                try
                {
                    _core.CancelScanBus();
                }
                catch (InvalidOperationException ex)
                {
                    OnError(new ErrorMessageEventArgs(_translator[ex.Message]));
                }
            }
            else
            {
                OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.Scan));
            }
        }

        private Boolean CanCancelScan()
        {
            // Disabled only while an abort is already pending, so a second cancel cannot be
            // requested during it.
            return (!(_core.UserRequest == AsyncUserRequest.Aborting));
        }

        #endregion
        #endregion
        #endregion

        #region Event Handlers

        private void _core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // State and request changes affect all three labels and every command's availability.
            if (e.PropertyName == "CurrentState" || e.PropertyName == "UserRequest")
            {
                UpdateView();
            }

            if (e.PropertyName == "ReceptionProgress")
            {
                // The device label follows progress as well, because the current address is
                // derived from it.
                OnPropertyChanged(() => CurrentProgressBar);
                OnPropertyChanged(() => DeviceLabel);
            }

        }

        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            MainState operation = e.Operation;
            switch (operation)
            {
                // A finished scan leaves the window open; master reset, start and put command
                // close it, and other operations are ignored.
                case MainState.BusScanning:
                    break; 
                case MainState.MasterReset:
                case MainState.Start:
                case MainState.SendingPutCommand:
                    OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.Scan)); 
                    break;
                default:
                    return;
            }
        }
        #endregion

        #region Additional methods

        private void UpdateView()
        {
            //Updates interface listening to mode
            OnPropertyChanged(() => CancelScanLabel);
            OnPropertyChanged(() => PauseScanLabel);
            OnPropertyChanged(() => DeviceLabel);

            // Re-querying CanStartScan here also updates ComboEnabled.
            ScanCommand.RaiseCanExecuteChanged();
            PauseResumeScanCommand.RaiseCanExecuteChanged();
            CancelScanCommand.RaiseCanExecuteChanged();
        }

        private void UpdateManualVisibility()
        {
            // Automatic hides the range fields and restores the full range 0 to 127; Manual only
            // shows them and keeps the current range.
            if (SelectedType == (Int32)ScanType.Auto)
            {
                ManualVisibility = false;
                To = MaxScanAddress;
                From = MinScanAddress;
            }
            else
            {
                ManualVisibility = true;
            }
        }

        public override void UpdateStrings()
        {
            OnPropertyChanged(() => CancelScanLabel);
            OnPropertyChanged(() => PauseScanLabel);
            OnPropertyChanged(() => DeviceLabel);
            // The list is rebuilt in the current language in the order Automatic, Manual, matching
            // ScanType.
            ScanTypesList = new ObservableCollection<string> { _translator["SCAN_AUTOMATIC"], _translator["SCAN_MANUAL"]};
        }
        #endregion
    }
}
