/*
 * Runs a repeated event-log read against one device and tallies the results for the view.
 * StartTest resets the counters, starts a periodic timer and a Stopwatch, and begins the first
 * read. Each timer tick starts another read once the core is no longer reading, then refreshes the
 * elapsed times. The core's OperationFinished event scores each read as passed or failed and
 * stores its duration in Report, while the core's PropertyChanged drives command and progress
 * refreshes. Initialize must run to subscribe those handlers and OnDispose removes them; the
 * Stopwatch's running state doubles as the "test running" flag for both commands.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.Practices.Prism.Commands;
using RemoteModel.Business;
using RemoteModel.Core;
using RemoteModel.Exceptions;
using RemoteModel.Helpers;
using ZensaVel;
using RemoteSW.Languages;

namespace RemoteSW.ViewModels
{
    /// <summary>
    /// View Model for the Stress Test Log View.
    /// View Model for the TestReportInfo Class (Model for the Stress Test Log View).
    /// </summary>
    public class StressTestLogViewModel : BaseViewModel
    {
        #region Variables and Properties

        private ICore _core;
        private Device _currentDevice;
        private IDeviceRepository _repository;
        private byte _currentDeviceAddress;
        /// <summary>
        /// _totalRunTime is the Stopwatch time at the last tick. _individualTxTime is how long the
        /// current read has run, computed on each tick as _totalRunTime minus _referenceTime, which
        /// is the Stopwatch time when that read was started.
        /// </summary>
        private TimeSpan _totalRunTime;
        private TimeSpan _individualTxTime;
        private TimeSpan _referenceTime;
        /// <summary>
        /// The counters are written directly rather than through properties, so the view only sees
        /// new values when UpdateView raises their change notifications.
        /// </summary>
        private int _totalTestsFailed;
        private int _totalTestsPassed;

        /// <summary>
        /// The core counts as free when idle or in one of three background reading states; any
        /// other state, including ReadingEventLog, blocks starting a test.
        /// </summary>
        public bool CoreStateFree { get { return _core.CurrentState == MainState.Idle
            || _core.CurrentState == MainState.ReadingHistogram
            || _core.CurrentState == MainState.ReadingShortPoll
            || _core.CurrentState == MainState.ReadingChartLive; } }
        /// <summary>
        /// The address is padded to three digits, so address 7 gives "007 - " followed by the
        /// device text; the string is empty when no device is set.
        /// </summary>
        public string CurrentDeviceStr { get { return (_currentDevice != null) ? _currentDevice.Address.ToString("000")+" - "+_currentDevice.Settings.DevInfo.DeviceText : ""; } }

        public byte CurrentDeviceAddress
        {
            get { return _currentDeviceAddress; }
            // Setting the address re-reads the device from the repository and notifies only
            // CurrentDeviceStr, the one property built from the device.
            set
            {
                _currentDeviceAddress = value;
                _currentDevice = _repository.GetDevice(value);
                OnPropertyChanged(() => CurrentDeviceStr);
            }
        }

        public int TotalTestsPassed { get { return _totalTestsPassed; } }
        public int TotalTestsFailed { get { return _totalTestsFailed; } }

        public TimeSpan TotalRunTime
        {
            get { return _totalRunTime; }
            set { SetProperty(ref _totalRunTime, value, "TotalRunTime"); }
        }

        /// <summary>
        /// Passes the core's reception progress through; it is refreshed whenever the core reports
        /// a ReceptionProgress change.
        /// </summary>
        public double CurrentFileProgress { get { return _core.ReceptionProgress; } }

        /// <summary>
        /// _clock times the whole test, and its IsRunning value is what CanStartTest and
        /// CanStopTest check; _timer drives the ticks while a test runs.
        /// </summary>
        private Stopwatch _clock;
        private ITimer _timer;
        /// <summary>
        /// Set when a read in progress is cancelled, so that a read which still finishes correctly
        /// afterwards is not counted as passed.
        /// </summary>
        private bool _isCanceled;

        /// <summary>
        /// Model of the View. This class has all the Stress Test Log view's data. It is used as all the
        /// test's report process information. It simplify the handling of the process in case of multiple devices being tested simutaneously.
        /// Also it can be useful in the future developments in SW or FW.
        /// </summary>
        public TestReportInfo Report{ get; set; }

        #endregion

        #region Commands

        public DelegateCommand StartTestCommand { get; set; }

        /// <summary>
        /// Starts the stress test (repeated event log readings) on the current device.
        /// </summary>
        private void StartTest()
        {
            try
            {
                // Every run starts from zero counts and a fresh Report, so results never mix
                // between runs.
                _totalTestsFailed = 0;
                _totalTestsPassed = 0;
                _isCanceled = false;
                _totalRunTime = TimeSpan.Zero;
                _individualTxTime = TimeSpan.Zero;
                _referenceTime = TimeSpan.Zero;
                Report = new TestReportInfo();
                // StartTimer restarts the Stopwatch just before the first read begins, which keeps
                // a _referenceTime of zero aligned with that read's start.
                StartTimer();
                // If the core refuses to start, the exception is caught below and the timer keeps
                // running, so the next tick tries again.
                _core.StartReadEventLog(_currentDevice);

            }
            catch (InvalidOperationException e)
            {
                // The exception message serves as the translator key for the displayed text.
                OnError(new ErrorMessageEventArgs(_translator[e.Message], true));//Must never get here, in this case the command was not valid to be executed!
            }
        }
        /// <summary>
        /// Start command valid when the core is free and no test is running.
        /// </summary>
        /// <returns></returns>
        private bool CanStartTest() { return (CoreStateFree)&&(!_clock.IsRunning); }
      

        public DelegateCommand StopTestCommand { get; set; }

        /// <summary>
        /// Stops the running stress test and cancels the current event log reading.
        /// </summary>
        private void StopTest()
        {
            try
            {
                // The timer is stopped first so no tick can start a new read between the cancel
                // and the end of the test.
                StopTimer();

                if (_core.CurrentState == MainState.ReadingEventLog)
                {
                    // The flag is set before the cancel call, so whenever the core reports this
                    // read as finished it is not counted as passed.
                    _isCanceled = true;
                    _core.CancelEventLogTransmision(_currentDevice);
                }
            }
            catch (InvalidOperationException e)
            {
                OnError(new ErrorMessageEventArgs(_translator[e.Message], true));//Must never get here, in this case the command was not valid to be executed!
            }
        }

        /// <summary>
        /// Stop command valid while a test is running.
        /// </summary>
        /// <returns></returns>
        private bool CanStopTest() { return (_clock.IsRunning); }

        #endregion

        #region Constructor
            
        public StressTestLogViewModel(ICore core, IDeviceRepository repository, byte deviceAddress, ITranslator translator) : base(translator)
        {
            _core = core;
            _repository = repository;
            // Assigned through the property so that the repository lookup fills _currentDevice.
            CurrentDeviceAddress = deviceAddress;
            _timer = new DispatcherTimer(0);
            // The Stopwatch must exist before either command's can-execute check runs, since both
            // read _clock.IsRunning.
            _clock = new Stopwatch();
            _individualTxTime = new TimeSpan();
            _referenceTime = new TimeSpan();
            Report = new TestReportInfo();

            StartTestCommand = new DelegateCommand(StartTest,CanStartTest);
            StopTestCommand = new DelegateCommand(StopTest, CanStopTest); 
        }

        public override void Initialize()
        {
            if (_core != null)
            {
                // Core events are subscribed only here, so until Initialize runs no read is scored
                // and the view is not refreshed from the core.
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;
            }
            // Resetting the address looks up device 0, but _currentDevice is cleared just after,
            // so CurrentDeviceStr stays empty until the address is set again.
            CurrentDeviceAddress = 0;
            _totalTestsFailed = 0;
            _totalTestsPassed = 0;
            _currentDevice = null;
            _totalRunTime = TimeSpan.Zero;
            _isCanceled = false;
        }
        public  void OnDispose()
        {
            StopTimer();
            // Cancels an event-log read still in progress before the handlers are removed;
            // _isCanceled keeps that read from being counted as passed.
            if (_core.CurrentState == MainState.ReadingEventLog)
            {
                _isCanceled = true;
                _core.CancelEventLogTransmision(_currentDevice);
            }
            if (_core != null)
            {
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
            }
        }


        #endregion

        #region Auxiliar Methods

        /// <summary>
        /// Configures the Timer and starts it running.
        /// </summary>
        private void StartTimer()
        {
            // Tick is subscribed on each start and removed in StopTimer, so starts and stops must
            // stay paired or the handler runs more than once per tick.
            _timer.Tick += _timer_Elapsed;
            _timer.Interval = 1000;
            _timer.Start();
            _clock.Restart();
            // Refreshes Stop's enabled state now that the Stopwatch runs; Start is refreshed by
            // the next UpdateView.
            StopTestCommand.RaiseCanExecuteChanged();          
        }

        /// <summary>
        /// Stops the Timer.
        /// </summary>
        private void StopTimer()
        {
            // Stopping the Stopwatch is what marks the test as ended for both commands.
            _timer.Stop();
            _timer.Tick -= _timer_Elapsed;
            _clock.Stop();
            StopTestCommand.RaiseCanExecuteChanged(); 
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event handler for the Timer's tick event.
        /// Starts a new event log reading when none is running and updates the run times.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _timer_Elapsed(object sender, EventArgs e)
        {
            // A new read starts only after the previous one has ended, whatever its result, so
            // reads run back to back at tick granularity.
            if (_core.CurrentState != MainState.ReadingEventLog)
            {
                try
                {
                    _individualTxTime = new TimeSpan();
                    // Records the Stopwatch time at which this read begins; the read's individual
                    // time is measured from here.
                    _referenceTime = _clock.Elapsed;
                    _core.StartReadEventLog(_currentDevice);
                }
                catch (InvalidOperationException)
                {
                    // When the core refuses to start, this tick skips the time update and view
                    // refresh, and the next tick tries again.
                    return;
                }
            }
            _totalRunTime = _clock.Elapsed;
            // Example: a read started at 12 s on the Stopwatch and a tick at 15 s give an
            // individual time of 3 s. The value only changes on ticks, so the time stored when a
            // read finishes is the one from the last tick before it.
            _individualTxTime = _totalRunTime - _referenceTime;
            UpdateView();
            
        }
        /// <summary>
        /// Notifies the view of the test counters and run time and refreshes the commands.
        /// </summary>
        private void UpdateView()
        {
            // CanExecuteChanged is raised here as well, so the buttons follow core state changes
            // through CoreStateFree.
            OnPropertyChanged(() => TotalRunTime);
            OnPropertyChanged(() => TotalTestsPassed);
            OnPropertyChanged(() => TotalTestsFailed);
            StartTestCommand.RaiseCanExecuteChanged();
            StopTestCommand.RaiseCanExecuteChanged();          
        }

        /// <summary>
        /// Event handler for the PropertyChanged in the Core. 
        /// Refreshes the view on state changes and the reception progress.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A core state change alters CoreStateFree, so the commands need re-evaluating.
            if (e.PropertyName == "CurrentState")
            {
                UpdateView();         
               
            }
            if (e.PropertyName == "ReceptionProgress")
            {
                // Forwards progress changes under this view model's own property name.
                OnPropertyChanged(() => CurrentFileProgress);
            }
        }


        /// <summary>
        /// Handler for OperationFinished Event in the Core. 
        /// </summary>
        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            // Only reads are scored as passed; the failed counter rises only for failed reads
            // and lost connections.
            if (e.IsFinishedCorrectly)//No errors running correctly the operation
            {
                switch (e.Operation)
                {
                    case MainState.Disconnecting:
                    case MainState.Disconnected:
                        // A disconnect ends the test by stopping the timer and Stopwatch directly,
                        // then asks for this window to close.
                        _timer.Stop();
                        _clock.Stop();
                        OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.StressTestLog, true));//Closes Stress Test Log
                        break;
                    case MainState.ReadingEventLog:
                        // A read that finishes correctly after a cancel counts as neither passed
                        // nor failed.
                        if (!_isCanceled)
                        {
                            _totalTestsPassed++;
                            Report.SetTimePerTest(TestReportInfo.TestResult.Passed, _individualTxTime);
                        }
                        break;
                }
            }
            else //Operation Finished incorrectly
            {
                switch (e.Operation)
                {
                    case MainState.Disconnecting:
                    case MainState.Disconnected:
                        // A lost connection records the current individual time as a
                        // lost-connection failure and halts the test without closing the window.
                        _totalTestsFailed++;
                        Report.SetTimePerTest(TestReportInfo.TestResult.FailedConnectionLost, _individualTxTime);
                        StopTimer();
                        break;
                    case MainState.ReadingEventLog:
                        _totalTestsFailed++;
                        // The error type picks the failure category: cancelled transmission,
                        // timeout, or anything else.
                        if (e.Error is CancelOfTransmissionFileException)
                            Report.SetTimePerTest(TestReportInfo.TestResult.FailedTxCanceled, _individualTxTime);
                        else if (e.Error is TimeoutRemoteModelException)
                            Report.SetTimePerTest(TestReportInfo.TestResult.FailedTimeout, _individualTxTime);
                        else
                            Report.SetTimePerTest(TestReportInfo.TestResult.FailedOther, _individualTxTime);
                        break;
                    // A failure of any other operation adds neither a failed count nor an entry
                    // to Report.
                    default:
                        break;
                       
               }
            }

            UpdateView();//All that can raised the Stop and Start Test command to be raised
        }
        #endregion
    }
}
