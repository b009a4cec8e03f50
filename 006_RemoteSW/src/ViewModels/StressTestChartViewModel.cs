/*
 * Stress-tests one device by reading chart records again and again and counting the results.
 * StartTest clears the counters and the report, starts a one-second DispatcherTimer and a
 * stopwatch, and asks the core for the first read. Each tick starts another read whenever the core
 * is not already reading one, and refreshes the elapsed time. Results arrive through the core's
 * OperationFinished event, which counts a pass or a failure, records the read's duration in Report
 * under its result kind, and stops the clocks on a disconnection. The stopwatch's running state
 * decides whether Start or Stop is enabled.
 */
using Microsoft.Practices.Prism.Commands;
using RemoteModel.Business;
using RemoteModel.Core;
using RemoteModel.Exceptions;
using ZensaVel;
using RemoteSW.Views;
using System;
using System.Diagnostics;
namespace RemoteSW.ViewModels
{
    /// <summary>
    /// Stress Test's View Model
    /// </summary>
    public class StressTestChartViewModel : BaseViewModel
    {
         #region Public properties
         
        /// <summary>
        /// Current device from the repository based on the selected address
        /// </summary>
        public String CurrentDeviceStr { get { return (_currentDevice != null) ? (_currentDevice.Address.ToString("000") + " - " + _currentDevice.Settings.DevInfo.DeviceText) : ""; } }
        /// <summary>
        /// Setting the address looks the device up in the repository and refreshes the shown name.
        /// The constructor sets it from its argument, but Initialize later sets it to 0 and then
        /// sets _currentDevice to null.
        /// </summary>
        public byte CurrentDeviceAddress { 
            get { return _currentDeviceAddress; }
            set 
            { 
                _currentDeviceAddress = value;                
                _currentDevice = _repository.GetDevice(value);
                OnPropertyChanged(() => CurrentDeviceStr);
            }
        }
        public int TotalTestsPassed { get { return _totalTestsPassed; } }
        public int TotalTestsFailed { get { return _totalTestsFailed; } }
        /// <summary>
        /// The setter notifies through SetProperty, but the tick writes the backing field directly
        /// and notifies through UpdateView.
        /// </summary>
        public TimeSpan TotalRunTime { get { return _totalRunTime; } set { SetProperty(ref _totalRunTime, value); } } //for updating each second elapsed
        public double CurrentFileProgress { get { return _core.ReceptionProgress; } }
        public TestReportInfo Report { get; set; }
        


        #endregion
        //---------------------------------------------------

        #region Private variables

        private ICore _core;
        private Device _currentDevice;
        private IDeviceRepository _repository;
        private byte _currentDeviceAddress;        
        private TimeSpan _totalRunTime;
        /// <summary>
        /// How long the current read has run, measured from _referenceTime at each tick; it is
        /// stored with every result in Report.
        /// </summary>
        private TimeSpan _individualTxTime; //auxiliar variable
        private TimeSpan _referenceTime;
        /// <summary>
        /// Restarted by StartTimer and stopped by StopTimer or on a disconnection; IsRunning is
        /// what enables Start and Stop.
        /// </summary>
        private Stopwatch _clock; //Start to count when running (one time) _Core.StartReadEventHistory command
        private ITimer _timer;
        
        private int _totalTestsFailed;
        private int _totalTestsPassed;
        /// <summary>
        /// Set when a running read is cancelled by Stop or by disposal, so that read is not counted
        /// as passed when it finishes.
        /// </summary>
        private bool _isCanceled; //test is canceled
        #endregion

        #region Test Commands

        /// <summary>
        /// Command to start Test
        /// </summary>
        public DelegateCommand StartTestCommand { get; set;}
        /// <summary>
        /// The first read starts at once instead of on the first tick, and it is timed from zero
        /// because StartTimer restarts the clock.
        /// </summary>
        private void StartTest()
        {
            try
            {
                _totalTestsFailed = 0;
                _totalTestsPassed = 0;  
                _isCanceled = false;
                _totalRunTime = TimeSpan.Zero;
                _individualTxTime = TimeSpan.Zero;
                _referenceTime = TimeSpan.Zero;
                Report = new TestReportInfo();

                StartTimer();
                _core.StartReadChartRecord(_currentDevice);
            }
            catch (InvalidOperationException ex)
            {
                OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
            }
        }

        private bool CanStartTest()
        {
            // Start is only enabled when the core is in one of the free states and no test is
            // running.
            return CoreStateFree && !_clock.IsRunning;
        }

        /// <summary>
        /// Command to Stop Reading EventHistory File (chart)
        /// </summary>
        public DelegateCommand StopTestCommand { get; set; }
        private void StopTest()
        {
            try
            {
                // The timer is stopped first so that no tick starts a new read, and then a read in
                // progress is cancelled and flagged.
                StopTimer();
                if (_core.CurrentState == MainState.ReadingChartRecord)
                {          
                    _isCanceled = true;
                    _core.CancelChartRecordTransmision(_currentDevice);
                }
            }
            catch (InvalidOperationException ex)
            {
                OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
            }
        }

        private bool CanStopTest()
        {
            return (_clock.IsRunning);
        }


        #endregion
        //---------------------------------------------------
        #region Core validation/updates/etc.

        /// <summary>
        /// Property to control the main view state for disable/enable fields. If this property is set to true every field should be enable
        /// except the TxTime field. Otherwise, the TxTime field should be refreshed automatically thorought the test execution
        /// </summary>
        public bool CoreStateFree
        {
            get
            {
                // Idle and three reading states count as free; every other state, including
                // ReadingChartRecord, disables Start.
                return _core.CurrentState == MainState.Idle ||
                       _core.CurrentState == MainState.ReadingHistogram ||
                       _core.CurrentState == MainState.ReadingShortPoll ||
                       _core.CurrentState == MainState.ReadingChartLive;
            }
        }
        #endregion

        /// <summary>
        /// Full constructor
        /// </summary>
        /// <param name="core"></param>
        /// <param name="repository"></param>
        public StressTestChartViewModel(ICore core, IDeviceRepository repository, byte deviceAddress, RemoteSW.Languages.ITranslator translator)
            :base(translator)
        {
            _core = core;
            _repository = repository;
            CurrentDeviceAddress = deviceAddress;
            //
            //TimerClasses & Variables
            //
            _timer = new DispatcherTimer();
            _clock = new Stopwatch();
            //
            //Aux Variables
            //
            _individualTxTime = new TimeSpan();
            _referenceTime = new TimeSpan();
            //
            //Test Report
            //
            Report = new TestReportInfo();
            //
            //Commands
            //
            StartTestCommand = new DelegateCommand(StartTest, CanStartTest);
            StopTestCommand = new DelegateCommand(StopTest, CanStopTest);
        }

         /// <summary>
        /// View Model initialization
        /// </summary>
        public override void Initialize()
        {
           if (_core != null) 
            {
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;
            }
            //
            CurrentDeviceAddress = 0;            
            // Resets the counters and device for a fresh session; the timer and clock are not
            // touched here.
            _totalTestsFailed = 0;
            _totalTestsPassed = 0;
            _isCanceled = false;
            _currentDevice = null;
            _totalRunTime = TimeSpan.Zero;
        }

        public void OnDispose()
        {
            StopTimer();
            // Cancels a read in progress and flags it, so its finish is not counted as passed,
            // before the handlers are removed.
            if (_core.CurrentState == MainState.ReadingChartRecord)
            {
                _isCanceled = true;
                _core.CancelChartRecordTransmision(_currentDevice);
            }
            //
            if (_core != null) 
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;               
            }
        }

        #region Timer Management

        /// <summary>
        /// Starts the timer and the clock counters and the related buttons
        /// </summary>
        private void StartTimer()
        {
            // The Tick handler is added on every start and removed on every stop, so a start and
            // stop pair leaves exactly one subscription. Restart sets the clock to zero and runs
            // it.
            _timer.Tick += _timer_Elapsed;
            _timer.Interval = 1000;
            _timer.Start();
            _clock.Restart();
            StopTestCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Stops the timer and the clock behind it and the related buttons
        /// </summary>
        private void StopTimer()
        {
            _timer.Stop();
            _timer.Tick -= _timer_Elapsed;
            _clock.Stop();
            StopTestCommand.RaiseCanExecuteChanged();
        }

        #endregion
        //---------------------------------------------------
        #region UI Update events

        /// <summary>
        /// Timer called to program the EventHistory readings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _timer_Elapsed(object sender, EventArgs e)
        {
            // A new read starts only after the previous one is over. Example: a read starts at 0 s
            // and finishes at 3.4 s; the ticks at 1, 2 and 3 s only update the time, and the tick
            // at 4 s starts the next read with a reference of 4 s.
            if (_core.CurrentState != MainState.ReadingChartRecord)
            {                
                try
                {
                    _individualTxTime = TimeSpan.Zero;
                    _referenceTime = _clock.Elapsed;
                    _core.StartReadChartRecord(_currentDevice);
                }
                catch (InvalidOperationException)
                {
                    // If the core refuses to start a read, the tick returns without updating the
                    // run time.
                    return;
                }
            }                            
            _totalRunTime = _clock.Elapsed; //update view each second
            // With a reference of 4 s and a clock of 6 s this gives 2 s, so a stored duration is
            // the value from the last tick before the read finished.
            _individualTxTime = _totalRunTime - _referenceTime; //for report (for detecting transmission time)
            UpdateView();
        }
        
        /// <summary>
        /// It validates the transition states from the CORE
        /// </summary>
        private void UpdateView()
        {
            OnPropertyChanged(()=> TotalRunTime);
            OnPropertyChanged(() => TotalTestsPassed);
            OnPropertyChanged(() => TotalTestsFailed);
            StartTestCommand.RaiseCanExecuteChanged();
            StopTestCommand.RaiseCanExecuteChanged();
        }
        #endregion
        //---------------------------------------------------

        private void _core_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Commands and counters are refreshed only when the core's state changes; progress is
            // forwarded separately.
            if (e.PropertyName == "CurrentState") //Used to change base class' UI properties
                UpdateView();
            if (e.PropertyName == "ReceptionProgress")
                OnPropertyChanged(()=> CurrentFileProgress);
        }

        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            // A success counts as a pass only for a chart read that was not cancelled by the user;
            // a finished disconnection stops the clocks and closes the window.
            if (e.IsFinishedCorrectly) //_timer starts only when this step is reached. If connection is broken again is started disconnect without calling the _timer.
            {
                switch (e.Operation)
                {
                    case MainState.Disconnected: //disconnection is done only when the user does it..
                    case MainState.Disconnecting: 
                        _timer.Stop();
                        _clock.Stop(); 
                        OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.StressTestLog, true));
                        break;
                    case MainState.ReadingChartRecord:
                        if (!_isCanceled)
                        {
                            _totalTestsPassed++;
                            Report.SetTimePerTest(TestReportInfo.TestResult.Passed, _individualTxTime);
                        }
                        break;
                }             
            }
            else
            {                
                // An unsuccessful chart read or disconnection counts as a failure, including
                // a read cancelled through Stop.
                if (e.Operation == MainState.ReadingChartRecord ||
                    e.Operation == MainState.Disconnected ||
                    e.Operation == MainState.Disconnecting)
                    _totalTestsFailed++; 

                switch (e.Operation)
                {
                    case MainState.Disconnected: //disconnection is done only when the user does it..
                    case MainState.Disconnecting: //Connection broken
                        Report.SetTimePerTest(TestReportInfo.TestResult.FailedConnectionLost, _individualTxTime);
                        _timer.Stop();
                        _timer.Tick -= _timer_Elapsed;
                        _clock.Stop(); 
                        break;
                    case MainState.ReadingChartRecord:
                        // The kind of error decides the result kind: a cancelled transmission, a
                        // timeout, or any other failure.
                        if (e.Error is CancelOfTransmissionFileException)
                        {
                            Report.SetTimePerTest(TestReportInfo.TestResult.FailedTxCanceled, _individualTxTime);
                        }
                        else if (e.Error is TimeoutRemoteModelException)
                        {
                            Report.SetTimePerTest(TestReportInfo.TestResult.FailedTimeout, _individualTxTime);
                        }
                        else
                        {
                            Report.SetTimePerTest(TestReportInfo.TestResult.FailedOther, _individualTxTime);
                        }
                        break;
                    default:
                        break;
                }
            }   
            // Runs after every finish so that the counters and both commands reflect the new
            // result.
            UpdateView();
        }
    }
    
}
