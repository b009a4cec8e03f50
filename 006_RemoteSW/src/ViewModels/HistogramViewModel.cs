/*
 * Shows one detector's live readings by raising change notifications for computed properties, each
 * of which reads directly from the current device's histogram, short-poll and settings objects
 * held in the repository. A polling timer starts when the view loads. On each tick it asks the
 * core for either a short poll (front panel shown) or a full histogram read. Every core
 * PropertyChanged event runs UpdateView, which re-notifies all readings and recomputes the twenty
 * bargraph segments, six Fire2 lamps and status lamps from the short-poll bytes. Menu commands
 * switch between panels that exclude each other, and one of them opens a timer window whose
 * one-second callback records, for each alarm level, the stopwatch time until the detector output
 * first rises above that level. Initialize must hook the core events before HandlerLoadedEvent
 * starts polling, and OnDispose unhooks them and clears the current device.
 */
using Microsoft.Practices.Prism.Commands;
using RemoteModel;
using RemoteModel.Business;
using RemoteModel.Core;
using ZensaVel;
using RemoteSW.Helpers;
using RemoteSW.Languages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace RemoteSW.ViewModels
{
    /// <summary>
    /// Every reading property casts _currentDevice to Detector and reads from it on each get, so
    /// nothing is cached here except the last non-zero detector output. A change on the device
    /// reaches the view only when UpdateView raises the notifications. The current device must
    /// therefore be a Detector whenever a binding or UpdateView reads these properties, because a
    /// failed cast yields null and the read throws.
    /// </summary>
    public class HistogramViewModel : BaseViewModel
    {
        #region Constants

        private const double Encoding = 255;

        private const double LeftMargin = 58.0;
        private const double BottomMargin = 97.0;
        /// <summary>
        /// Number of positions on the alarm-level pinwheel. CalculateAlarmIndicators builds one
        /// indicator for each position from 1 to 10, and TotalStepSize scales by this count.
        /// </summary>
        private const int NumAlarmLevels = 10;

        #endregion

        #region Private members

        /// <summary>
        /// Recomputed from bit 0x80 of the short-poll bargraph byte on every UpdateView call.
        /// </summary>
        private bool _isFastLearn;
        /// <summary>
        /// Phase of the OK lamp flash during FastLearn; it toggles only while OK was lit and the
        /// core was idle.
        /// </summary>
        private bool _flashing;
        private ICore _core;
        private IDeviceRepository _repository;
        private Device _currentDevice;
        private byte _currentDeviceAddress;
        /// <summary>
        /// Maps a detector's address to its position in DevicesList and is rebuilt by
        /// UpdateStrings. SelectedDevice searches it the other way, from position back to address.
        /// </summary>
        private Dictionary<int, int> _devicesIndexes;
        /// <summary>
        /// Created in InitializeHistogramTimer. Each tick starts either a short poll or a histogram
        /// read, depending on which panel is checked at that moment.
        /// </summary>
        private ITimer _histogramPollingTimer;
        private bool _menuItemSensitivityIsChecked;
        private bool _menuItemHistogramIsChecked;
        private bool _menuItemFlowRateIsChecked;
        private bool _menuItemTimerIsChecked;
        private ObservableCollection<string> _devicesList;
        private int _selectedDevice;

        private bool _showSensitivity;
        private bool _showFlowRate;
        private bool _showBargraph;
        private string _fire2_Led1;
        private string _fire2_Led2;
        private string _fire2_Led3;
        private string _fire2_Led4;
        private string _fire2_Led5;
        private string _fire2_Led6;
        /// <summary>
        /// Sweep counter for the FastLearn bargraph animation. While FastLearn is set, UpdateView
        /// steps it up to 20 and back down to 0, one step per call, and shows it in place of the
        /// real bargraph value.
        /// </summary>
        private byte _fastLearnBargraph = 0x00;
        private bool _bargraphShown;

        private bool _bargraph1_Led_Status;
        private bool _bargraph2_Led_Status;
        private bool _bargraph3_Led_Status;
        private bool _bargraph4_Led_Status;
        private bool _bargraph5_Led_Status;
        private bool _bargraph6_Led_Status;
        private bool _bargraph7_Led_Status;
        private bool _bargraph8_Led_Status;
        private bool _bargraph9_Led_Status;
        private bool _bargraph10_Led_Status;
        private bool _bargraph11_Led_Status;
        private bool _bargraph12_Led_Status;
        private bool _bargraph13_Led_Status;
        private bool _bargraph14_Led_Status;
        private bool _bargraph15_Led_Status;
        private bool _bargraph16_Led_Status;
        private bool _bargraph17_Led_Status;
        private bool _bargraph18_Led_Status;
        private bool _bargraph19_Led_Status;
        private bool _bargraph20_Led_Status;
        private int _bargraph1_Stroke_Status;
        private int _bargraph2_Stroke_Status;
        private int _bargraph3_Stroke_Status;
        private int _bargraph4_Stroke_Status;
        private int _bargraph5_Stroke_Status;
        private int _bargraph6_Stroke_Status;
        private int _bargraph7_Stroke_Status;
        private int _bargraph8_Stroke_Status;
        private int _bargraph9_Stroke_Status;
        private int _bargraph10_Stroke_Status;
        private int _bargraph11_Stroke_Status;
        private int _bargraph12_Stroke_Status;
        private int _bargraph13_Stroke_Status;
        private int _bargraph14_Stroke_Status;
        private int _bargraph15_Stroke_Status;
        private int _bargraph16_Stroke_Status;
        private int _bargraph17_Stroke_Status;
        private int _bargraph18_Stroke_Status;
        private int _bargraph19_Stroke_Status;
        private int _bargraph20_Stroke_Status;
        private bool _fire2_1_Led_Status;
        private bool _fire2_2_Led_Status;
        private bool _fire2_3_Led_Status;
        private bool _fire2_4_Led_Status;
        private bool _fire2_5_Led_Status;
        private bool _fire2_6_Led_Status;
        private bool _fault_Led_Status;
        private bool _ok_Led_Status;
        private bool _fire_Led_Status;
        private bool _preAlarm_Led_Status;
        private bool _auxAlarm;
        private bool _fire2_Led_Status;

        /// <summary>
        /// One latch per Alarms value. It is set once the detector output has exceeded that level,
        /// and from then on the recorded time for that level stops updating.
        /// </summary>
        private bool[] _fireDetected;
        /// <summary>
        /// Stopwatch time last recorded while each level was not yet exceeded. OpenTimer sizes both
        /// arrays at 4, and both are indexed by the Alarms enum.
        /// </summary>
        private TimeSpan[] _alarmTimers;
        private System.Timers.Timer _timer;
        private Stopwatch _stopWatch;

        private string _fire2Time;
        private string _fire1Time;
        private string _preAlarmTime;
        private string _auxTime;

        /// <summary>
        /// Indexes into _fireDetected and _alarmTimers. EndOfAlarms is not an alarm but the number
        /// of entries, 4, which ResetTimers uses as its loop bound.
        /// </summary>
        private enum Alarms
        {
            Fire1,
            Fire2,
            PreAlarm,
            Aux,
            EndOfAlarms
        }

        /// <summary>
        /// Last non-zero detector output; DetectorOutput returns it while the histogram reports
        /// zero.
        /// </summary>
        private double _detectorOutput;

        #endregion

        #region Public Properties

        /// <summary>
        /// Scale labels for the six Fire2 lamps. UpdateStrings fills them with one of two fixed
        /// sets, depending on UnitsConverter.IsImperialUnits.
        /// </summary>
        public string Fire2_Led1
        {
            get
            {
                return _fire2_Led1;
            }
            set
            {
                SetProperty(ref _fire2_Led1, value, "Fire2_Led1");
            }
        }

        public string Fire2_Led2
        {
            get
            {
                return _fire2_Led2;
            }
            set
            {
                SetProperty(ref _fire2_Led2, value, "Fire2_Led2");
            }
        }

        public string Fire2_Led3
        {
            get
            {
                return _fire2_Led3;
            }
            set
            {
                SetProperty(ref _fire2_Led3, value, "Fire2_Led3");
            }
        }

        public string Fire2_Led4
        {
            get
            {
                return _fire2_Led4;
            }
            set
            {
                SetProperty(ref _fire2_Led4, value, "Fire2_Led4");
            }
        }

        public string Fire2_Led5
        {
            get
            {
                return _fire2_Led5;
            }
            set
            {
                SetProperty(ref _fire2_Led5, value, "Fire2_Led5");
            }
        }

        public string Fire2_Led6
        {
            get
            {
                return _fire2_Led6;
            }
            set
            {
                SetProperty(ref _fire2_Led6, value, "Fire2_Led6");
            }
        }

        public bool BargraphShown
        {
            get
            {
                return _bargraphShown;
            }
            set
            {
                SetProperty(ref _bargraphShown, value, "BargraphShown");
            }
        }

        public bool Fire_Led_Status
        {
            get
            {
                return _fire_Led_Status;
            }
            set
            {
                SetProperty(ref _fire_Led_Status, value, "Fire_Led_Status");
            }
        }

        public bool PreAlarm_Led_Status
        {
            get
            {
                return _preAlarm_Led_Status;
            }
            set
            {
                SetProperty(ref _preAlarm_Led_Status, value, "PreAlarm_Led_Status");
            }
        }

        public bool AuxAlarm
        {
            get
            {
                return _auxAlarm;
            }
            set
            {
                SetProperty(ref _auxAlarm, value, "AuxAlarm");
            }
        }

        public bool Fire2_Led_Status
        {
            get
            {
                return _fire2_Led_Status;
            }
            set
            {
                SetProperty(ref _fire2_Led_Status, value, "Fire2_Led_Status");
            }
        }

        public bool Fault_Led_Status
        {
            get
            {
                return _fault_Led_Status;
            }
            set
            {
                SetProperty(ref _fault_Led_Status, value, "Fault_Led_Status");
            }
        }

        public bool OK_Led_Status
        {
            get
            {
                return _ok_Led_Status;
            }
            set
            {
                SetProperty(ref _ok_Led_Status, value, "OK_Led_Status");
            }
        }

        /// <summary>
        /// One property per bargraph segment, 1 to 20. UpdateView lights segment n when the
        /// bargraph value exceeds n - 1, so a value of 7 lights segments 1 to 7.
        /// </summary>
        public bool Bargraph1_Led_Status
        {
            get
            {
                return _bargraph1_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph1_Led_Status, value, "Bargraph1_Led_Status");
            }
        }

        public bool Bargraph2_Led_Status
        {
            get
            {
                return _bargraph2_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph2_Led_Status, value, "Bargraph2_Led_Status");
            }
        }

        public bool Bargraph3_Led_Status
        {
            get
            {
                return _bargraph3_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph3_Led_Status, value, "Bargraph3_Led_Status");
            }
        }

        public bool Bargraph4_Led_Status
        {
            get
            {
                return _bargraph4_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph4_Led_Status, value, "Bargraph4_Led_Status");
            }
        }

        public bool Bargraph5_Led_Status
        {
            get
            {
                return _bargraph5_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph5_Led_Status, value, "Bargraph5_Led_Status");
            }
        }

        public bool Bargraph6_Led_Status
        {
            get
            {
                return _bargraph6_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph6_Led_Status, value, "Bargraph6_Led_Status");
            }
        }

        public bool Bargraph7_Led_Status
        {
            get
            {
                return _bargraph7_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph7_Led_Status, value, "Bargraph7_Led_Status");
            }
        }

        public bool Bargraph8_Led_Status
        {
            get
            {
                return _bargraph8_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph8_Led_Status, value, "Bargraph8_Led_Status");
            }
        }

        public bool Bargraph9_Led_Status
        {
            get
            {
                return _bargraph9_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph9_Led_Status, value, "Bargraph9_Led_Status");
            }
        }

        public bool Bargraph10_Led_Status
        {
            get
            {
                return _bargraph10_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph10_Led_Status, value, "Bargraph10_Led_Status");
            }
        }

        public bool Bargraph11_Led_Status
        {
            get
            {
                return _bargraph11_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph11_Led_Status, value, "Bargraph11_Led_Status");
            }
        }

        public bool Bargraph12_Led_Status
        {
            get
            {
                return _bargraph12_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph12_Led_Status, value, "Bargraph12_Led_Status");
            }
        }

        public bool Bargraph13_Led_Status
        {
            get
            {
                return _bargraph13_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph13_Led_Status, value, "Bargraph13_Led_Status");
            }
        }

        public bool Bargraph14_Led_Status
        {
            get
            {
                return _bargraph14_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph14_Led_Status, value, "Bargraph14_Led_Status");
            }
        }

        public bool Bargraph15_Led_Status
        {
            get
            {
                return _bargraph15_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph15_Led_Status, value, "Bargraph15_Led_Status");
            }
        }

        public bool Bargraph16_Led_Status
        {
            get
            {
                return _bargraph16_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph16_Led_Status, value, "Bargraph16_Led_Status");
            }
        }

        public bool Bargraph17_Led_Status
        {
            get
            {
                return _bargraph17_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph17_Led_Status, value, "Bargraph17_Led_Status");
            }
        }

        public bool Bargraph18_Led_Status
        {
            get
            {
                return _bargraph18_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph18_Led_Status, value, "Bargraph18_Led_Status");
            }
        }

        public bool Bargraph19_Led_Status
        {
            get
            {
                return _bargraph19_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph19_Led_Status, value, "Bargraph19_Led_Status");
            }
        }

        public bool Bargraph20_Led_Status
        {
            get
            {
                return _bargraph20_Led_Status;
            }
            set
            {
                SetProperty(ref _bargraph20_Led_Status, value, "Bargraph20_Led_Status");
            }
        }

        /// <summary>
        /// Marker for each segment, set by CalcBargraph: 3 on the Fire1 segment, 2 on PreAlarm, 1
        /// on Aux and 0 everywhere else.
        /// </summary>
        public int Bargraph1_Stroke_Status
        {
            get
            {
                return _bargraph1_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph1_Stroke_Status, value, "Bargraph1_Stroke_Status");
            }
        }

        public int Bargraph2_Stroke_Status
        {
            get
            {
                return _bargraph2_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph2_Stroke_Status, value, "Bargraph2_Stroke_Status");
            }
        }

        public int Bargraph3_Stroke_Status
        {
            get
            {
                return _bargraph3_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph3_Stroke_Status, value, "Bargraph3_Stroke_Status");
            }
        }

        public int Bargraph4_Stroke_Status
        {
            get
            {
                return _bargraph4_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph4_Stroke_Status, value, "Bargraph4_Stroke_Status");
            }
        }

        public int Bargraph5_Stroke_Status
        {
            get
            {
                return _bargraph5_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph5_Stroke_Status, value, "Bargraph5_Stroke_Status");
            }
        }

        public int Bargraph6_Stroke_Status
        {
            get
            {
                return _bargraph6_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph6_Stroke_Status, value, "Bargraph6_Stroke_Status");
            }
        }

        public int Bargraph7_Stroke_Status
        {
            get
            {
                return _bargraph7_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph7_Stroke_Status, value, "Bargraph7_Stroke_Status");
            }
        }

        public int Bargraph8_Stroke_Status
        {
            get
            {
                return _bargraph8_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph8_Stroke_Status, value, "Bargraph8_Stroke_Status");
            }
        }

        public int Bargraph9_Stroke_Status
        {
            get
            {
                return _bargraph9_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph9_Stroke_Status, value, "Bargraph9_Stroke_Status");
            }
        }

        public int Bargraph10_Stroke_Status
        {
            get
            {
                return _bargraph10_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph10_Stroke_Status, value, "Bargraph10_Stroke_Status");
            }
        }

        public int Bargraph11_Stroke_Status
        {
            get
            {
                return _bargraph11_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph11_Stroke_Status, value, "Bargraph11_Stroke_Status");
            }
        }

        public int Bargraph12_Stroke_Status
        {
            get
            {
                return _bargraph12_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph12_Stroke_Status, value, "Bargraph12_Stroke_Status");
            }
        }

        public int Bargraph13_Stroke_Status
        {
            get
            {
                return _bargraph13_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph13_Stroke_Status, value, "Bargraph13_Stroke_Status");
            }
        }

        public int Bargraph14_Stroke_Status
        {
            get
            {
                return _bargraph14_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph14_Stroke_Status, value, "Bargraph14_Stroke_Status");
            }
        }

        public int Bargraph15_Stroke_Status
        {
            get
            {
                return _bargraph15_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph15_Stroke_Status, value, "Bargraph15_Stroke_Status");
            }
        }

        public int Bargraph16_Stroke_Status
        {
            get
            {
                return _bargraph16_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph16_Stroke_Status, value, "Bargraph16_Stroke_Status");
            }
        }

        public int Bargraph17_Stroke_Status
        {
            get
            {
                return _bargraph17_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph17_Stroke_Status, value, "Bargraph17_Stroke_Status");
            }
        }

        public int Bargraph18_Stroke_Status
        {
            get
            {
                return _bargraph18_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph18_Stroke_Status, value, "Bargraph18_Stroke_Status");
            }
        }

        public int Bargraph19_Stroke_Status
        {
            get
            {
                return _bargraph19_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph19_Stroke_Status, value, "Bargraph19_Stroke_Status");
            }
        }

        public int Bargraph20_Stroke_Status
        {
            get
            {
                return _bargraph20_Stroke_Status;
            }
            set
            {
                SetProperty(ref _bargraph20_Stroke_Status, value, "Bargraph20_Stroke_Status");
            }
        }

        /// <summary>
        /// The six Fire2 lamps continue the bargraph beyond segment 20. Lamp k lights when the
        /// bargraph value exceeds 19 + k, so a value of 23 lights lamps 1 to 3 on top of all twenty
        /// segments.
        /// </summary>
        public bool Fire2_1_Led_Status
        {
            get
            {
                return _fire2_1_Led_Status;
            }
            set
            {
                SetProperty(ref _fire2_1_Led_Status, value, "Fire2_1_Led_Status");
            }
        }

        public bool Fire2_2_Led_Status
        {
            get
            {
                return _fire2_2_Led_Status;
            }
            set
            {
                SetProperty(ref _fire2_2_Led_Status, value, "Fire2_2_Led_Status");
            }
        }

        public bool Fire2_3_Led_Status
        {
            get
            {
                return _fire2_3_Led_Status;
            }
            set
            {
                SetProperty(ref _fire2_3_Led_Status, value, "Fire2_3_Led_Status");
            }
        }

        public bool Fire2_4_Led_Status
        {
            get
            {
                return _fire2_4_Led_Status;
            }
            set
            {
                SetProperty(ref _fire2_4_Led_Status, value, "Fire2_4_Led_Status");
            }
        }

        public bool Fire2_5_Led_Status
        {
            get
            {
                return _fire2_5_Led_Status;
            }
            set
            {
                SetProperty(ref _fire2_5_Led_Status, value, "Fire2_5_Led_Status");
            }
        }

        public bool Fire2_6_Led_Status
        {
            get
            {
                return _fire2_6_Led_Status;
            }
            set
            {
                SetProperty(ref _fire2_6_Led_Status, value, "Fire2_6_Led_Status");
            }
        }

        public bool CoreStateFree
        {
            // There are several main states where window has controled operations
            get
            {
                // True in Idle and in the three reading states that this view's own polling
                // starts. In any other core state, such as Connecting, this is false, and so is
                // ComboIsEnabled, which copies it.
                return (_core.CurrentState == MainState.Idle
                    || _core.CurrentState == MainState.ReadingHistogram
                    || _core.CurrentState == MainState.ReadingShortPoll
                    || _core.CurrentState == MainState.ReadingChartLive);
            }
        }

        public byte CurrentDeviceAddress
        {
            get
            {
                return _currentDeviceAddress;
            }
            set
            {
                // Setting the address also reloads _currentDevice from the repository, but it
                // raises no change notification, so the view shows the new device only after the
                // next UpdateView.
                _currentDeviceAddress = value;
                _currentDevice = _repository.GetDevice(value);
            }
        }

        public bool MenuItemBargraphIsChecked
        {
            get { return _menuItemBargraphIsChecked; }
            set
            {
                SetProperty(ref _menuItemBargraphIsChecked, value, "MenuItemBargraphIsChecked");
                // Bargraph visibility always follows the checked state, so toggling the menu item
                // shows or hides the bargraph in one step.
                if (value)
                {
                    this.BargraphVisibility = true;
                }
                else
                {
                    this.BargraphVisibility = false;
                }
            }
        }

        public bool MenuItemSensitivityIsChecked
        {
            get { return _menuItemSensitivityIsChecked; }
            set
            {
                SetProperty(ref _menuItemSensitivityIsChecked, value, "MenuItemSensitivityIsChecked");
            }
        }

        public bool MenuItemFrontPanelIsChecked
        {
            get { return _menuItemFrontPanelIsChecked; }
            set
            {
                SetProperty(ref _menuItemFrontPanelIsChecked, value, "MenuItemFrontPanelIsChecked");
            }
        }

        public bool MenuItemHistogramIsChecked
        {
            get { return _menuItemHistogramIsChecked; }
            set
            {
                SetProperty(ref _menuItemHistogramIsChecked, value, "MenuItemHistogramIsChecked");
            }
        }

        public bool MenuItemFlowRateIsChecked
        {
            get { return _menuItemFlowRateIsChecked; }
            set
            {
                SetProperty(ref _menuItemFlowRateIsChecked, value, "MenuItemFlowRateIsChecked");
            }
        }

        public bool MenuItemTimerIsChecked
        {
            get { return _menuItemTimerIsChecked; }
            set
            {
                SetProperty(ref _menuItemTimerIsChecked, value, "MenuItemTimerIsChecked");
            }
        }

        public ObservableCollection<string> DevicesList
        {
            get { return _devicesList; }
            set { SetProperty(ref _devicesList, value, "DevicesList"); }
        }

        public int SelectedDevice
        {
            get
            {
                // The getter does more than read. When an index is set, it finds the address whose
                // list position equals _selectedDevice, reloads that device and calls UpdateView,
                // so every binding read also refreshes all readings. A negative index, as left by
                // OnDispose, skips all of this.
                if (_devicesIndexes != null && _selectedDevice >= 0)
                {
                    // FirstOrDefault returns a default pair with key 0 when no position matches,
                    // so the lookup then falls back to the device at address 0. The null check
                    // keeps the current device when the repository has no device there.
                    if (_repository.GetDevice((byte)(_devicesIndexes.FirstOrDefault(x => x.Value == _selectedDevice).Key)) != null)
                    {
                        _currentDevice = _repository.GetDevice((byte)(_devicesIndexes.FirstOrDefault(x => x.Value == _selectedDevice).Key));
                        UpdateView();
                    }
                }
                return _selectedDevice;
            }
            set
            {
                SetProperty(ref _selectedDevice, value, "SelectedDevice");
            }
        }

        public bool ComboIsEnabled
        {
            get
            {
                return this.CoreStateFree;
            }
        }

        public int AlarmFactor
        {
            get { return (_currentDevice as Detector).DevHistogram.AlarmFactor; }
        }

        public double Fire2Level
        {
            get { return (_currentDevice as Detector).DevHistogram.Fire2; }
        }

        public double Fire1Level
        {
            get { return (_currentDevice as Detector).DevHistogram.Fire1; }
        }

        public double PreAlarmLevel
        {
            get { return (_currentDevice as Detector).DevHistogram.PreAlarm; }
        }

        public double AuxLevel
        {
            get { return (_currentDevice as Detector).DevHistogram.AuxAlarm; }
        }

        public double Sensitivity
        {
            get { return UnitsConverter.ConvertObs2Feet((_currentDevice as Detector).DevHistogram.Obscuration); }
        }

        public double Mean
        {
            get { return (_currentDevice as Detector).DevHistogram.Mean; }
        }

        public double MeanRatio
        {
            // Divides by 100 to give a fraction for drawing, so a mean of 35 gives 0.35. The Width
            // and Limit properties below use the same scaling.
            get { return (_currentDevice as Detector).DevHistogram.Mean / 100.0; }
        }

        public double Variance
        {
            get { return (_currentDevice as Detector).DevHistogram.Variance; }
        }

        public string FastLearn
        {
            get
            {
                // A positive FastLearn value shows the ON text, the separator symbol, a space and
                // the value, so 12 ends in " 12". Zero or a negative value shows the OFF text.
                if ((_currentDevice as Detector).DevHistogram.FastLearn > 0)
                {
                    return _translator["COMMON_ON"] + _translator["COMMON_SEPARATOR_SYMBOL"] + " " + (_currentDevice as Detector).DevHistogram.FastLearn;
                }
                return _translator["COMMON_OFF"];
            }
        }

        public string DayNight
        {
            get
            {
                if ((_currentDevice as Detector).DevHistogram.DayNight == DayNightMode.Night)
                {
                    return _translator["HIST_NIGHT"];
                }
                return _translator["COMMON_DAY"];
            }
        }

        public string DemoMode
        {
            get
            {
                if ((_currentDevice as Detector).DevHistogram.DemoModeValue == ZensaVel.DemoMode.Off)
                {
                    return _translator["COMMON_OFF"];
                }
                return _translator["COMMON_ON"];
            }
        }

        public string PipeCalibrationStatus
        {
            get
            {
                if ((_currentDevice as Detector).DevHistogram.IsPipeCalibrationActive)
                {
                    return _translator["COMMON_ON"];
                }
                return _translator["COMMON_OFF"];
            }
        }

        public string DetectorStartupStatus
        {
            get
            {
                if ((_currentDevice as Detector).DevHistogram.IsFlowSetupActive)
                {
                    return _translator["COMMON_ON"];
                }
                return _translator["COMMON_OFF"];
            }
        }

        public double FilterStatus
        {
            get
            {
                return (_currentDevice as Detector).DevHistogram.FilterStatus;
            }
        }

        public double Fire1Sensitivity
        {
            get { return UnitsConverter.ConvertObs2Feet((_currentDevice as Detector).DevHistogram.Fire1Sensitivity); }
        }

        public double PreAlarmSensitivity
        {
            get { return UnitsConverter.ConvertObs2Feet((_currentDevice as Detector).DevHistogram.PreAlarmSensitivity); }
        }

        public double AuxSensitivity
        {
            get { return UnitsConverter.ConvertObs2Feet((_currentDevice as Detector).DevHistogram.AuxSensitivity); }
        }

        public double DetectorSensitivity
        {
            get { return UnitsConverter.ConvertObs2Feet((_currentDevice as Detector).DevHistogram.DetectorSensitivity); }
        }

        /// <summary>
        /// True only for Hssd2Detector, the one type whose flow channels 2 to 4 are shown below.
        /// </summary>
        public bool IsHSSD2FlowRate
        {
            get
            {
                return _currentDevice is Hssd2Detector;
            }
        }

        public double Flow1
        {
            get
            {
                // Only Multisense flow is converted, with UnitsConverter.ConvertLpm2Cfm, and only
                // when the language setting read at construction is en-US. Every other case
                // returns the first channel unchanged.
                if ((_currentDevice as Detector) is MultisenseDetector && IsUSLanguage)
                {
                    return UnitsConverter.ConvertLpm2Cfm((_currentDevice as Detector).DevHistogram.Flow[0]);
                }
                else
                {
                    return (_currentDevice as Detector).DevHistogram.Flow[0];
                }
            }
        }

        public string Flow2
        {
            get
            {
                // Channels 2 to 4 are read only on Hssd2Detector; every other detector shows "--".
                // Values are formatted with one decimal, so 12.34 shows as "12.3".
                if ((_currentDevice as Detector) is Hssd2Detector)
                {
                    return (_currentDevice as Detector).DevHistogram.Flow[1].ToString("0.0");
                }
                return "--";
            }
        }

        public string Flow3
        {
            get
            {
                if ((_currentDevice as Detector) is Hssd2Detector)
                {
                    return (_currentDevice as Detector).DevHistogram.Flow[2].ToString("0.0");
                }
                return "--";
            }
        }

        public string Flow4
        {
            get
            {
                if ((_currentDevice as Detector) is Hssd2Detector)
                {
                    return (_currentDevice as Detector).DevHistogram.Flow[3].ToString("0.0");
                }
                return "--";
            }
        }

        public string Flow1High
        {
            get
            {
                DeviceHistogram h = (_currentDevice as Detector).DevHistogram;
                // During pipe calibration the first channel's high limit is shown as "--", and no
                // conversion is attempted. Otherwise it follows the same Multisense and en-US rule
                // as Flow1.
                if (h.IsPipeCalibrationActive)
                {
                    return "--";
                }
                else if ((_currentDevice as Detector) is MultisenseDetector && IsUSLanguage)
                {
                    return UnitsConverter.ConvertLpm2Cfm(h.FlowHigh[0]).ToString("0.0");
                }
                return h.FlowHigh[0].ToString("0.0");
            }
        }

        public string Flow2High
        {
            get
            {
                if ((_currentDevice as Detector) is Hssd2Detector)
                {
                    return (_currentDevice as Detector).DevHistogram.FlowHigh[1].ToString("0.0");
                }
                return "--";

            }
        }

        public string Flow3High
        {
            get
            {
                if ((_currentDevice as Detector) is Hssd2Detector)
                {
                    return (_currentDevice as Detector).DevHistogram.FlowHigh[2].ToString("0.0");
                }
                return "--";

            }
        }

        public string Flow4High
        {
            get
            {
                if ((_currentDevice as Detector) is Hssd2Detector)
                {
                    return (_currentDevice as Detector).DevHistogram.FlowHigh[3].ToString("0.0");
                }
                return "--";

            }
        }

        public string Flow1Low
        {
            get
            {
                DeviceHistogram h = (_currentDevice as Detector).DevHistogram;
                // Same rules as Flow1High, applied to the low limit of the first channel.
                if (h.IsPipeCalibrationActive)
                {
                    return "--";
                }
                else if ((_currentDevice as Detector) is MultisenseDetector && IsUSLanguage)
                {
                    return UnitsConverter.ConvertLpm2Cfm(h.FlowLow[0]).ToString("0.0");
                }
                return h.FlowLow[0].ToString("0.0");
            }
        }

        public string Flow2Low
        {
            get
            {
                if ((_currentDevice as Detector) is Hssd2Detector)
                {
                    return (_currentDevice as Detector).DevHistogram.FlowLow[1].ToString("0.0");
                }
                return "--";

            }
        }

        public string Flow3Low
        {
            get
            {
                if ((_currentDevice as Detector) is Hssd2Detector)
                {
                    return (_currentDevice as Detector).DevHistogram.FlowLow[2].ToString("0.0");
                }
                return "--";

            }
        }

        public string Flow4Low
        {
            get
            {
                if ((_currentDevice as Detector) is Hssd2Detector)
                {
                    return (_currentDevice as Detector).DevHistogram.FlowLow[3].ToString("0.0");
                }
                return "--";

            }
        }

        public double DetectorOutputWidth
        {
            get { return (_currentDevice as Detector).DevHistogram.DetectorOutput / 100.0; }
        }
        public double DetectorOutput
        {
            get
            {
                // A zero output counts as no reading, and the previous non-zero value is returned
                // instead. Before any non-zero value has arrived, the result is 0.
                if ((_currentDevice as Detector).DevHistogram.DetectorOutput != 0)
                    _detectorOutput = (_currentDevice as Detector).DevHistogram.DetectorOutput;
                return _detectorOutput;
            }
        }

        public string FlowUnits
        {
            get
            {
                // Multisense detectors get the LPM unit label; every other detector gets the
                // percentage label.
                if ((_currentDevice as Detector) is MultisenseDetector)
                {
                    return _translator["COMMON_FLOW_UNIT_LPM"];
                }
                else
                {
                    return _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                }
            }
        }

        public bool SensitivityVisibility
        {
            get
            {
                return _showSensitivity;
            }
            set
            {
                SetProperty(ref this._showSensitivity, value, "SensitivityVisibility");
            }
        }

        public bool FlowRateVisibility
        {
            get
            {
                return _showFlowRate;
            }
            set
            {
                SetProperty(ref this._showFlowRate, value, "FlowRateVisibility");
            }
        }

        public bool BargraphVisibility
        {
            get
            {
                return this._showBargraph;
            }
            set
            {
                SetProperty(ref this._showBargraph, value, "BargraphVisibility");
            }
        }

        public bool IsMultisense
        {
            get
            {
                return (_currentDevice as Detector) is MultisenseDetector;
            }
        }

        public double TotalWidthClasses
        {
            get { return (_currentDevice as Detector).DevHistogram.TotalWidthClasses / 100.0; }
        }

        public ObservableCollection<double> SlowHistogramList
        {
            // A new collection is copied from the histogram's class array on every read, so each
            // UpdateView notification hands the binding a fresh snapshot rather than the array
            // itself.
            get { return new System.Collections.ObjectModel.ObservableCollection<double>((_currentDevice as Detector).DevHistogram.SlowHistogramClass); }
        }

        public ObservableCollection<double> FastHistogramList
        {
            get { return new System.Collections.ObjectModel.ObservableCollection<double>((_currentDevice as Detector).DevHistogram.FastHistogramClass); }
        }

        public ObservableCollection<AlarmIndicator> AlarmLabelsList
        {
            // Rebuilt by CalculateAlarmIndicators on every read, so each notification produces a
            // new list.
            get { return CalculateAlarmIndicators(); }
        }

        public double Fire1Limit
        {
            get { return (_currentDevice as Detector).DevHistogram.Fire1 / 100.0; }
        }

        public double PreAlarmLimit
        {
            get { return (_currentDevice as Detector).DevHistogram.PreAlarm / 100.0; }
        }

        public double Fire2Limit
        {
            get { return (_currentDevice as Detector).DevHistogram.Fire2 / 100.0; }
        }

        public double AuxLimit
        {
            get { return (_currentDevice as Detector).DevHistogram.AuxAlarm / 100.0; }
        }

        /// <summary>
        /// The largest gap seen visually between alarm levels is between the
        /// lowest alarm and detector mean, so caclulate the total fraction
        /// width of pinwheel segments from the detector mean to lowest alarm.
        /// </summary>
        public double TotalStepSize
        {
            // Example: Fire1 = 60, Mean = 20 and Fire1Level = 5 give (60 - 20) / (5 - 1) = 10 per
            // level. Times 10 levels gives 100, and dividing by 100 gives 1.0. A mean closer to
            // Fire1 shrinks the result in proportion.
            get { return ((_currentDevice as Detector).DevHistogram.Fire1 - (_currentDevice as Detector).DevHistogram.Mean) / ((_currentDevice as Detector).DevHistogram.Fire1Level - 1) * NumAlarmLevels / 100.0; }
        }

        public string Fire2Time
        {
            get
            {
                return _fire2Time;
            }
            set
            {
                SetProperty(ref _fire2Time, value, "Fire2Time");
            }
        }

        public string Fire1Time
        {
            get
            {
                return _fire1Time;
            }
            set
            {
                SetProperty(ref _fire1Time, value, "Fire1Time");
            }
        }

        public string PreAlarmTime
        {
            get
            {
                return _preAlarmTime;
            }
            set
            {
                SetProperty(ref _preAlarmTime, value, "PreAlarmTime");
            }
        }

        public string AuxTime
        {
            get
            {
                return _auxTime;
            }
            set
            {
                SetProperty(ref _auxTime, value, "AuxTime");
            }
        }

        public string StartButtonLabel
        {
            get
            {
                // _startEnabled true means the stopwatch is idle and the button offers Start.
                // StartStopTimer flips the flag and re-raises this label.
                if (_startEnabled)
                {
                    return _translator["HIST_START"];
                }
                return _translator["HIST_STOP"];
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Replaced by the Language setting at the end of the constructor. It decides whether
        /// Multisense flow values are converted.
        /// </summary>
        public bool IsUSLanguage = true;
        private bool _menuItemBargraphIsChecked = true;
        private bool _menuItemFrontPanelIsChecked = true;
        /// <summary>
        /// Short-poll health marker. It starts at 0 and becomes -1 when a short poll finishes
        /// incorrectly. Only values 0 to 4 allow the 1000 polling interval and the front-panel
        /// write of DetectorOutput in UpdateView.
        /// </summary>
        private int count;
        /// <summary>
        /// Direction of the FastLearn bargraph sweep: true counts up, false counts down.
        /// </summary>
        private bool _isFastLearnPositive = true;
        private bool _startEnabled = true;


        public HistogramViewModel(ICore core, IDeviceRepository repository, byte deviceAddress, ITranslator translator)
            : base(translator)
        {
            _core = core;
            _repository = repository;
            // Loads _currentDevice through the property setter, which needs _repository to be
            // assigned first.
            CurrentDeviceAddress = deviceAddress;

            MenuItemBargraphCommand = new DelegateCommand(new Action(this.ShowBargraph), new Func<bool>(this.CanShowBargraph));
            MenuItemSensitivityCommand = new DelegateCommand(new Action(this.ShowSensitivity), new Func<bool>(this.CanShowSensitivity));
            MenuItemFrontPanelCommand = new DelegateCommand(new Action(this.ShowFrontPanel), new Func<bool>(this.CanShowFrontPanel));
            MenuItemHistogramCommand = new DelegateCommand(new Action(this.ShowHistogram), new Func<bool>(this.CanShowHistogram));
            MenuItemFlowRateCommand = new DelegateCommand(new Action(this.ShowFlowRate), new Func<bool>(this.CanShowFlowRate));
            MenuItemTimerCommand = new DelegateCommand(new Action(this.OpenTimer), new Func<bool>(this.CanOpenTimer));
            MenuItemContentsCommand = new DelegateCommand(new Action(this.ShowContents), new Func<bool>(this.CanShowContents));
            StartStopTimerCommand = new DelegateCommand(new Action(this.StartStopTimer), new Func<bool>(this.CanStartStopTimer));

            // The histogram view starts shown and the front panel hidden. Polling therefore begins
            // with histogram reads at the 4000 interval, unless the panels are switched before the
            // view loads.
            MenuItemBargraphIsChecked = true;
            MenuItemFrontPanelIsChecked = false;
            MenuItemHistogramIsChecked = true;
            MenuItemSensitivityIsChecked = false;
            MenuItemFlowRateIsChecked = false;
            BargraphShown = false;
            // Runs last, so IsUSLanguage takes the setting's value and overrides the field
            // initializer of true.
            IsUSLanguage = ReadLanguageFromSettings();
        }

        public bool ReadLanguageFromSettings()
        {
            // The stored value is lower-cased before comparing, so "EN-US" also matches. A missing
            // setting returns the empty default and gives false.
            if (XmlParser.GetData("Language", "").ToLower() == "en-us")
            {
                return true;
            }
            return false;
        }
        public void OnDispose()
        {
            if (_core != null)
            {
                // Clears the core's in-progress flag and detaches both core handlers, so the core
                // no longer calls UpdateView or closes windows through this view.
                _core.OperationInProgress = false;
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
            }

            if (_histogramPollingTimer != null)
            {
                // With Tick detached, later ticks no longer start polls on behalf of this view.
                _histogramPollingTimer.Tick -= _histogramPollingTimer_Tick;
                _histogramPollingTimer.Stop();
            }

            _currentDevice = null;
            // -1 makes the SelectedDevice getter skip its device reload and UpdateView if a
            // binding reads it after disposal.
            _selectedDevice = -1;
            OnDisposeTimer();

        }

        public void OnDisposeTimer()
        {
            // Unchecks the timer menu item and detaches Elapsed, so the one-second callback no
            // longer reads this view's device.
            MenuItemTimerIsChecked = false;
            if (_timer != null)
            {
                _timer.Elapsed -= _timer_Elapsed;
                _timer.Stop();
            }
        }

        public override void Initialize()
        {
            // Hooks the core events that drive UpdateView and window closing. This must run before
            // HandlerLoadedEvent starts polling, or the core's replies would not refresh this
            // view.
            if (_core != null)
            {
                // Remove handler if is already registered to prevent double registration
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;

                // Register handlers
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;

				// Resets the bargraph, sensitivity, flow-rate and timer toggles each time the view
				// initializes. The front-panel and histogram choice is left as it was.
				MenuItemBargraphIsChecked = true;
                MenuItemSensitivityIsChecked = false;
                MenuItemFlowRateIsChecked = false;
                MenuItemTimerIsChecked = false;
            }
            base.Initialize();
        }

        public override void HandlerLoadedEvent()
        {
            try
            {
                // Starts one histogram read at once, then periodic polling. If the core refuses
                // with InvalidOperationException, the exception message is looked up as a
                // translator key and shown as an error, and the polling timer is not created.
                _core.StartReadHistogram(_currentDevice);
                InitializeHistogramTimer();
            }
            catch (InvalidOperationException ioe)
            {
                OnError(new ErrorMessageEventArgs(_translator[ioe.Message], true));
            }
        }

        #endregion

        #region Commands

        public DelegateCommand MenuItemBargraphCommand { get; private set; }

        private void ShowBargraph()
        {
            MenuItemBargraphIsChecked = !MenuItemBargraphIsChecked;
        }

        private bool CanShowBargraph()
        {
            return true;
        }


        public DelegateCommand MenuItemSensitivityCommand { get; private set; }

        public DelegateCommand MenuItemFrontPanelCommand { get; private set; }

        public DelegateCommand MenuItemHistogramCommand { get; private set; }

        public DelegateCommand MenuItemContentsCommand { get; private set; }

        public DelegateCommand StartStopTimerCommand { get; private set; }

        private void ShowSensitivity()
        {
            // The sensitivity and flow-rate panels exclude each other: checking one unchecks and
            // hides the other, while unchecking leaves both hidden.
            MenuItemSensitivityIsChecked = !MenuItemSensitivityIsChecked;

            if (MenuItemSensitivityIsChecked)
            {
                MenuItemFlowRateIsChecked = false;
                SensitivityVisibility = true;
                FlowRateVisibility = false;
            }
            else
                SensitivityVisibility = false;
        }

        private bool CanShowSensitivity()
        {
            return true;
        }
        private void ShowFrontPanel()
        {
            // Front panel and histogram are kept opposite, so after this exactly one of the two is
            // checked. The next polling tick then switches between short polls and histogram reads
            // to match.
            MenuItemFrontPanelIsChecked = !MenuItemFrontPanelIsChecked;
            MenuItemHistogramIsChecked = !MenuItemFrontPanelIsChecked;
        }
        private bool CanShowFrontPanel()
        {
            return true;
        }
        private void ShowHistogram()
        {
            MenuItemHistogramIsChecked = !MenuItemHistogramIsChecked;
            MenuItemFrontPanelIsChecked = !MenuItemHistogramIsChecked;
        }
        private bool CanShowHistogram()
        {
            return true;
        }

        public DelegateCommand MenuItemFlowRateCommand { get; private set; }

        private void ShowFlowRate()
        {
            MenuItemFlowRateIsChecked = !MenuItemFlowRateIsChecked;

            if (MenuItemFlowRateIsChecked)
            {
                MenuItemSensitivityIsChecked = false;
                FlowRateVisibility = true;
                SensitivityVisibility = false;
            }
            else
                FlowRateVisibility = false;
        }

        private bool CanShowFlowRate()
        {
            return true;
        }

        public DelegateCommand MenuItemTimerCommand { get; private set; }

        private void OpenTimer()
        {
            MenuItemTimerIsChecked = !MenuItemTimerIsChecked;

            if (MenuItemTimerIsChecked)
            {
                // Both arrays are sized to the four Alarms entries. They must exist before
                // ResetTimers runs and before the Start button reaches StartStopTimer, which also
                // calls ResetTimers.
                _alarmTimers = new TimeSpan[4];
                _fireDetected = new bool[4];
                ResetTimers();
                // Each opening starts in the stopped state, so the button reads Start.
                _startEnabled = true;
                OnPropertyChanged(() => StartButtonLabel);

                OnWindowAction(new WindowActionEventArgs(WindowAction.Open, RemoteWindowType.Timer));
            }
            else
            {
                OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.Timer, true));
            }
        }

        private bool CanOpenTimer()
        {
            return true;
        }

        private void ShowContents()
        {
        }

        private bool CanShowContents()
        {
            return false;
        }

        public void StartStopTimer()
        {
            // Flipping to true stops the count and freezes the shown times. Flipping to false
            // starts a fresh timer and stopwatch and zeroes all times and latches.
            _startEnabled = !_startEnabled;

            if (_startEnabled)
            {
                if (_timer != null)
                {
                    _timer.Stop();
                }

                if (_stopWatch != null)
                {
                    _stopWatch.Stop();
                }
            }
            else
            {
                _timer = new System.Timers.Timer();
                _stopWatch = Stopwatch.StartNew();

                _timer.Elapsed += _timer_Elapsed;
                // Fires every 1000 ms on a thread-pool thread, so _timer_Elapsed samples the
                // detector once per second and the shown times step in whole seconds.
                _timer.Interval = 1000;
                _timer.Enabled = true;

                // ResetTimers needs the arrays allocated by OpenTimer.
                ResetTimers();
            }

            OnPropertyChanged(() => StartButtonLabel);
        }

        public bool CanStartStopTimer()
        {
            return true;
        }

        #endregion

        #region Event Handlers

        private void _core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the core, whatever its name, refreshes the whole view. The
            // rate of UpdateView calls therefore follows the core's notifications, not the polling
            // interval.
            UpdateView();
        }

        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            switch (e.Operation)
            {
                case MainState.Idle:
                case MainState.Connecting:
                case MainState.Disconnecting:
                    // A finish reported as Idle, Connecting or Disconnecting closes and destroys
                    // the histogram window. Any other finished operation leaves it open.
                    OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.Histogram, true));
                    break;
                case MainState.ReadingShortPoll:
                    if (!e.IsFinishedCorrectly)
                    {
                        // A failed short poll sets count to -1. This stops UpdateView from writing
                        // front-panel output into the histogram, and it selects the 4000 interval
                        // at the next timer setup.
                        count = -1;
                    }
                    break;
            }
        }

        #endregion

        #region Public Methods

        public override void UpdateStrings()
        {
            // Rebuilds the device list from scratch. Only Detector entries are listed, each
            // labelled with the translated device word and a three-digit address, so address 5
            // shows as "005".
            DevicesList = new System.Collections.ObjectModel.ObservableCollection<String>();
            _devicesIndexes = new Dictionary<int, int>();

            if (_repository != null && _currentDevice != null)
            {
                int i = 0;
                foreach (var dev in _repository.DeviceCollection)
                {
                    if (dev is Detector)
                    {
                        DevicesList.Add(_translator["COMMON_DEVICE"] + " " + dev.Address.ToString("000"));
                        // Addresses must be unique among detectors, because Dictionary.Add throws
                        // on a repeated key.
                        _devicesIndexes.Add(dev.Address, i);
                        i++;
                    }
                }
                // Selects the current device's list position. If the current device is not among
                // the listed detectors, the indexer throws and the selection falls back to the
                // first entry. The setter only notifies; the device reload happens in the
                // SelectedDevice getter.
                try { SelectedDevice = _devicesIndexes[_currentDevice.Address]; }
                catch { SelectedDevice = 0; }
            }

            if (_currentDevice != null)
            {
                // These four depend on language or device type rather than on polled data, so they
                // are re-raised whenever the strings change.
                OnPropertyChanged(() => FlowUnits);
                OnPropertyChanged(() => DemoMode);
                OnPropertyChanged(() => DayNight);
                OnPropertyChanged(() => FastLearn);
            }

            OnPropertyChanged(() => StartButtonLabel);

            // Two fixed label sets for the Fire2 lamps, chosen by the unit system in use.
            if (UnitsConverter.IsImperialUnits)
            {
                Fire2_Led1 = "0.3";
                Fire2_Led2 = "0.6";
                Fire2_Led3 = "1.5";
                Fire2_Led4 = "4.5";
                Fire2_Led5 = "6.0";
                Fire2_Led6 = "7.5";
            }
            else
            {
                Fire2_Led1 = "1";
                Fire2_Led2 = "2";
                Fire2_Led3 = "5";
                Fire2_Led4 = "15";
                Fire2_Led5 = "20";
                Fire2_Led6 = "25";
            }

            // SetProperty above already notifies when a value changes; these calls notify again
            // even when the text is unchanged.
            OnPropertyChanged(() => Fire2_Led1);
            OnPropertyChanged(() => Fire2_Led2);
            OnPropertyChanged(() => Fire2_Led3);
            OnPropertyChanged(() => Fire2_Led4);
            OnPropertyChanged(() => Fire2_Led5);
            OnPropertyChanged(() => Fire2_Led6);
        }

        #endregion

        #region Private Methods

        private void UpdateView()
        {
            // Notifies every reading, so each binding re-reads straight from the device. These
            // getters cast without a check, so _currentDevice must be a Detector here; the lamp
            // logic below is guarded by its own null check.
            OnPropertyChanged(() => AlarmFactor);
            OnPropertyChanged(() => Fire2Level);
            OnPropertyChanged(() => Fire1Level);
            OnPropertyChanged(() => PreAlarmLevel);
            OnPropertyChanged(() => AuxLevel);
            OnPropertyChanged(() => Sensitivity);
            OnPropertyChanged(() => Mean);
            OnPropertyChanged(() => MeanRatio);
            OnPropertyChanged(() => DetectorOutput);
            OnPropertyChanged(() => Variance);
            OnPropertyChanged(() => Fire1Sensitivity);
            OnPropertyChanged(() => PreAlarmSensitivity);
            OnPropertyChanged(() => AuxSensitivity);
            OnPropertyChanged(() => DetectorSensitivity);
            OnPropertyChanged(() => FastLearn);
            OnPropertyChanged(() => DayNight);
            OnPropertyChanged(() => Flow1);
            OnPropertyChanged(() => Flow2);
            OnPropertyChanged(() => Flow3);
            OnPropertyChanged(() => Flow4);
            OnPropertyChanged(() => Flow1Low);
            OnPropertyChanged(() => Flow2Low);
            OnPropertyChanged(() => Flow3Low);
            OnPropertyChanged(() => Flow4Low);
            OnPropertyChanged(() => Flow1High);
            OnPropertyChanged(() => Flow2High);
            OnPropertyChanged(() => Flow3High);
            OnPropertyChanged(() => Flow4High);
            OnPropertyChanged(() => TotalWidthClasses);
            OnPropertyChanged(() => FastHistogramList);
            OnPropertyChanged(() => SlowHistogramList);
            OnPropertyChanged(() => DetectorOutputWidth);
            OnPropertyChanged(() => Fire1Limit);
            OnPropertyChanged(() => Fire2Limit);
            OnPropertyChanged(() => PreAlarmLimit);
            OnPropertyChanged(() => AuxLimit);
            OnPropertyChanged(() => AlarmLabelsList);
            OnPropertyChanged(() => TotalStepSize);
            OnPropertyChanged(() => DemoMode);
            OnPropertyChanged(() => FilterStatus);
            OnPropertyChanged(() => IsHSSD2FlowRate);
            OnPropertyChanged(() => IsMultisense);
            OnPropertyChanged(() => PipeCalibrationStatus);
            OnPropertyChanged(() => DetectorStartupStatus);

            // The low five bits (mask 0x1F) give a bargraph value of 0 to 31, and bit 0x80 marks
            // FastLearn. Both come from the latest short poll.
            if ((_currentDevice as Detector) != null)
            {
                // Keep local copy of bargraph value
                byte bargraph = (byte)((_currentDevice as Detector).ShortPoll.Bargraph & 0x1F);

                // If the detector has FastLearn enabled, we need to flash
                _isFastLearn = (((_currentDevice as Detector).ShortPoll.Bargraph & 0x80) == 0x80);

                // While FastLearn is set, a sweep replaces the real bargraph value. The
                // post-increment shows the counter before stepping, so starting from 0 the values
                // shown run 0, 1, …, 20, 19, …, 1, 0, 1 and so on, one step per UpdateView call.
                // With FastLearn clear, the counter stays where it stopped.
                if (_isFastLearn)
                {
                    if (_fastLearnBargraph <= 0)
                    {
                        _isFastLearnPositive = true;
                    }

                    if (_fastLearnBargraph >= 20)
                    {
                        _isFastLearnPositive = false;
                    }

                    if (!_isFastLearnPositive)
                    {
                        bargraph = _fastLearnBargraph--;
                    }
                    else
                    {
                        bargraph = _fastLearnBargraph++;
                    }
                }

                // 0x14 is 20, one past the last segment index 19, so for settings of any other
                // type no segment is marked.
                int fire1Level = 0x14;
                int preAlarmLevel = 0x14;
                int auxLevel = 0x14;

                DeviceSettings settings = (_currentDevice as Detector).Settings;

                if (settings is TelrovexDetectorSettings)
                {
                    // Device levels map onto segment indexes as level * 2 - 1. Level 1 marks index
                    // 1 (Bargraph2), level 5 marks index 9 (Bargraph10) and level 10 marks index
                    // 19 (Bargraph20).
                    fire1Level = (((settings as TelrovexDetectorSettings).DevLevels.Fire1Level * 2) - 1);
                    auxLevel = (((settings as TelrovexDetectorSettings).DevLevels.AuxLevel * 2) - 1);
                    preAlarmLevel = (((settings as TelrovexDetectorSettings).DevLevels.PreAlarmLevel * 2) - 1);
                }
                else if (settings is MultisenseDetectorSettings)
                {
                    fire1Level = (((settings as MultisenseDetectorSettings).DevLevels.Fire1Level * 2) - 1);
                    auxLevel = (((settings as MultisenseDetectorSettings).DevLevels.AuxLevel * 2) - 1);
                    preAlarmLevel = (((settings as MultisenseDetectorSettings).DevLevels.PreAlarmLevel * 2) - 1);
                }
                // Segment indexes here start at zero: index i sets Bargraph(i+1)_Stroke_Status.
                Bargraph1_Stroke_Status = CalcBargraph(0, fire1Level, preAlarmLevel, auxLevel);
                Bargraph2_Stroke_Status = CalcBargraph(1, fire1Level, preAlarmLevel, auxLevel);
                Bargraph3_Stroke_Status = CalcBargraph(2, fire1Level, preAlarmLevel, auxLevel);
                Bargraph4_Stroke_Status = CalcBargraph(3, fire1Level, preAlarmLevel, auxLevel);
                Bargraph5_Stroke_Status = CalcBargraph(4, fire1Level, preAlarmLevel, auxLevel);
                Bargraph6_Stroke_Status = CalcBargraph(5, fire1Level, preAlarmLevel, auxLevel);
                Bargraph7_Stroke_Status = CalcBargraph(6, fire1Level, preAlarmLevel, auxLevel);
                Bargraph8_Stroke_Status = CalcBargraph(7, fire1Level, preAlarmLevel, auxLevel);
                Bargraph9_Stroke_Status = CalcBargraph(8, fire1Level, preAlarmLevel, auxLevel);
                Bargraph10_Stroke_Status = CalcBargraph(9, fire1Level, preAlarmLevel, auxLevel);
                Bargraph11_Stroke_Status = CalcBargraph(10, fire1Level, preAlarmLevel, auxLevel);
                Bargraph12_Stroke_Status = CalcBargraph(11, fire1Level, preAlarmLevel, auxLevel);
                Bargraph13_Stroke_Status = CalcBargraph(12, fire1Level, preAlarmLevel, auxLevel);
                Bargraph14_Stroke_Status = CalcBargraph(13, fire1Level, preAlarmLevel, auxLevel);
                Bargraph15_Stroke_Status = CalcBargraph(14, fire1Level, preAlarmLevel, auxLevel);
                Bargraph16_Stroke_Status = CalcBargraph(15, fire1Level, preAlarmLevel, auxLevel);
                Bargraph17_Stroke_Status = CalcBargraph(16, fire1Level, preAlarmLevel, auxLevel);
                Bargraph18_Stroke_Status = CalcBargraph(17, fire1Level, preAlarmLevel, auxLevel);
                Bargraph19_Stroke_Status = CalcBargraph(18, fire1Level, preAlarmLevel, auxLevel);
                Bargraph20_Stroke_Status = CalcBargraph(19, fire1Level, preAlarmLevel, auxLevel);

                // A bargraph value of n lights segments 1 to n. Values above 20 also reach the
                // Fire2 lamps below, and 26 or more lights all of them.
                Bargraph1_Led_Status = bargraph > 0;
                Bargraph2_Led_Status = bargraph > 1;
                Bargraph3_Led_Status = bargraph > 2;
                Bargraph4_Led_Status = bargraph > 3;
                Bargraph5_Led_Status = bargraph > 4;
                Bargraph6_Led_Status = bargraph > 5;
                Bargraph7_Led_Status = bargraph > 6;
                Bargraph8_Led_Status = bargraph > 7;
                Bargraph9_Led_Status = bargraph > 8;
                Bargraph10_Led_Status = bargraph > 9;
                Bargraph11_Led_Status = bargraph > 10;
                Bargraph12_Led_Status = bargraph > 11;
                Bargraph13_Led_Status = bargraph > 12;
                Bargraph14_Led_Status = bargraph > 13;
                Bargraph15_Led_Status = bargraph > 14;
                Bargraph16_Led_Status = bargraph > 15;
                Bargraph17_Led_Status = bargraph > 16;
                Bargraph18_Led_Status = bargraph > 17;
                Bargraph19_Led_Status = bargraph > 18;
                Bargraph20_Led_Status = bargraph > 19;

                Fire2_1_Led_Status = bargraph > 20;
                Fire2_2_Led_Status = bargraph > 21;
                Fire2_3_Led_Status = bargraph > 22;
                Fire2_4_Led_Status = bargraph > 23;
                Fire2_5_Led_Status = bargraph > 24;
                Fire2_6_Led_Status = bargraph > 25;

                // Short-poll status bits: 1 is fault, 2 aux, 4 pre-alarm, 8 fire and 16 Fire2. OK
                // is lit only when all five bits are clear.
                Fault_Led_Status = ((_currentDevice as Detector).ShortPoll.Status & 1) == 1;

                bool isOK = ((_currentDevice as Detector).ShortPoll.Status & 0x1f) == 0;

                // OK will flash if FastLearn is active
                if (_isFastLearn && OK_Led_Status && _core.CurrentState == RemoteModel.Core.MainState.Idle)
                {
                    // The test reads the previous OK state, so a forced-off call is always
                    // followed by an unforced one. Trace with status clear and the core idle: OK
                    // was on, so _flashing turns true and OK goes off. Next call, OK was off, so
                    // there is no toggle and OK comes on. Next, _flashing turns false and OK stays
                    // on. Then it goes off again, giving one dark call in three.
                    _flashing = !_flashing;
                    if (_flashing) isOK = false;
                }

                OK_Led_Status = isOK;

                AuxAlarm = ((_currentDevice as Detector).ShortPoll.Status & 2) == 2;

                PreAlarm_Led_Status = ((_currentDevice as Detector).ShortPoll.Status & 4) == 4;

                Fire_Led_Status = ((_currentDevice as Detector).ShortPoll.Status & 8) == 8;

                Fire2_Led_Status = ((_currentDevice as Detector).ShortPoll.Status & 16) == 16;


                // With no fault, count between 0 and 4 and the front panel shown, the histogram's
                // DetectorOutput is overwritten with the short poll's Faults byte divided by 2.55.
                // That scales 0–255 to 0–100, so 51 becomes 20. The notifications at the top have
                // already run, so the view shows this value on the next UpdateView; the alarm
                // timer reads it on its next tick.
                if (!Fault_Led_Status && count < 5 && count >= 0 && MenuItemFrontPanelIsChecked)
                {
                    (_currentDevice as Detector).DevHistogram.DetectorOutput = ((_currentDevice as Detector).ShortPoll.Faults / 2.55);
                }
            }
        }

        /// <summary>
        /// Calculate whether this particular bargraph represents a potential alarm level
        /// </summary>
        private int CalcBargraph(int i, int fire1Level, int preAlarmLevel, int auxLevel)
        {
            // When two levels share an index, Fire1 wins over PreAlarm and PreAlarm wins over Aux.
            // For example, fire1Level = preAlarmLevel = 9 returns 3 for i = 9.
            if (i == fire1Level)
            {
                return 3;
            }
            else if (i == preAlarmLevel)
            {
                return 2;
            }
            else if (i == auxLevel)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        private void InitializeHistogramTimer()
        {
            // The interval is chosen once, here, from the panel checked at load and from count.
            // Later panel switches change what each tick polls but not how often it ticks.
            _histogramPollingTimer = new DispatcherTimer();

            if (MenuItemFrontPanelIsChecked)
            {
                _histogramPollingTimer.Interval = 1000;
                // A count outside 0 to 4, as after a failed short poll, falls back to the 4000
                // interval even with the front panel shown.
                if (count > 4 || count < 0)
                {
                    _histogramPollingTimer.Interval = 4000;
                }
            }
            else
            {
                _histogramPollingTimer.Interval = 4000;
            }

            _histogramPollingTimer.Tick += _histogramPollingTimer_Tick;
            _histogramPollingTimer.Start();
        }

        private void _histogramPollingTimer_Tick(object sender, EventArgs e)
        {
            // The checked panel is read on every tick, so switching panels changes the next
            // request without restarting the timer. A request the core refuses with
            // InvalidOperationException is dropped, and the next tick tries again.
            try
            {
                if (MenuItemFrontPanelIsChecked)
                {
                    _core.StartShortPoll(_currentDevice);
                }
                else
                {
                    _core.StartReadHistogram(_currentDevice);
                }
            }
            catch (InvalidOperationException)
            {
                //Ignore
            }
        }

        private void ResetTimers()
        {
            // Zeroes every time and clears every latch, then resets the four displayed times.
            // Callers must already have allocated both arrays through OpenTimer.
            for (int i = 0; i < (int)Alarms.EndOfAlarms; i++)
            {
                _alarmTimers[i] = new TimeSpan(0);
                _fireDetected[i] = false;
            }

            Fire1Time = "00:00";
            Fire2Time = "00:00";
            PreAlarmTime = "00:00";
            AuxTime = "00:00";
        }

        private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The stopwatch is read once per sample, so all four levels compare against the same
            // instant.
            TimeSpan ts = _stopWatch.Elapsed;

            DeviceHistogram histogram = (_currentDevice as Detector).DevHistogram;

            // For each level, while the output is at or below the threshold and the level has not
            // latched, the shown time follows the stopwatch. The first tick with output above the
            // threshold latches the level and freezes its time at the last sample below. The latch
            // holds even if the output falls back; only ResetTimers clears it. Example: Fire1 = 60
            // with output 40 until 11 s and 65 at 12 s leaves Fire1Time at 00:11. Only Minutes and
            // Seconds are shown, so 61 min 5 s reads 01:05.
            if (histogram.DetectorOutput <= histogram.Fire1)
            {
                if (!_fireDetected[(int)Alarms.Fire1])
                {
                    _alarmTimers[(int)Alarms.Fire1] = ts;
                    Fire1Time = _alarmTimers[(int)Alarms.Fire1].Minutes.ToString("00") + _translator["COMMON_SEPARATOR_SYMBOL"] + _alarmTimers[(int)Alarms.Fire1].Seconds.ToString("00");
                }
            }
            else
            {
                _fireDetected[(int)Alarms.Fire1] = true;
            }

            if (histogram.DetectorOutput <= histogram.Fire2)
            {
                if (!_fireDetected[(int)Alarms.Fire2])
                {
                    _alarmTimers[(int)Alarms.Fire2] = ts;
                    Fire2Time = _alarmTimers[(int)Alarms.Fire2].Minutes.ToString("00") + _translator["COMMON_SEPARATOR_SYMBOL"] + _alarmTimers[(int)Alarms.Fire2].Seconds.ToString("00");
                }
            }
            else
            {
                _fireDetected[(int)Alarms.Fire2] = true;
            }

            // Aux is checked before PreAlarm here, but each level is tested on its own, so the
            // order does not change any result.
            if (histogram.DetectorOutput <= histogram.AuxAlarm)
            {
                if (!_fireDetected[(int)Alarms.Aux])
                {
                    _alarmTimers[(int)Alarms.Aux] = ts;
                    AuxTime = _alarmTimers[(int)Alarms.Aux].Minutes.ToString("00") + _translator["COMMON_SEPARATOR_SYMBOL"] + _alarmTimers[(int)Alarms.Aux].Seconds.ToString("00");
                }
            }
            else
            {
                _fireDetected[(int)Alarms.Aux] = true;
            }

            if (histogram.DetectorOutput <= histogram.PreAlarm)
            {
                if (!_fireDetected[(int)Alarms.PreAlarm])
                {
                    _alarmTimers[(int)Alarms.PreAlarm] = ts;
                    PreAlarmTime = _alarmTimers[(int)Alarms.PreAlarm].Minutes.ToString("00") + _translator["COMMON_SEPARATOR_SYMBOL"] + _alarmTimers[(int)Alarms.PreAlarm].Seconds.ToString("00");
                }
            }
            else
            {
                _fireDetected[(int)Alarms.PreAlarm] = true;
            }
        }

        /// <summary>
        /// Create the alarm indicators.
        /// </summary>
        private ObservableCollection<AlarmIndicator> CalculateAlarmIndicators()
        {
            var alarmIndicators = new ObservableCollection<AlarmIndicator>();

            Views.AlarmLevels enumLevel = Views.AlarmLevels.Idle;

            // When levels coincide, Fire1 takes precedence, then Aux, then PreAlarm; this differs
            // from CalcBargraph, which ranks PreAlarm above Aux. Example: Fire1Level 8,
            // AuxAlarmLevel 3 and PreAlarmLevel 5 give AuxLevel at position 3, PreAlarmLevel at 5,
            // Fire1Level at 8 and Idle at the other seven. A level outside 1 to 10 marks nothing.
            for (int i = 1; i <= NumAlarmLevels; i++)
            {
                if (i == (_currentDevice as Detector).DevHistogram.Fire1Level)
                {
                    enumLevel = Views.AlarmLevels.Fire1Level;
                }
                else if (i == (_currentDevice as Detector).DevHistogram.AuxAlarmLevel)
                {
                    enumLevel = Views.AlarmLevels.AuxLevel;
                }
                else if (i == (_currentDevice as Detector).DevHistogram.PreAlarmLevel)
                {
                    enumLevel = Views.AlarmLevels.PreAlarmLevel;
                }
                else
                {
                    enumLevel = Views.AlarmLevels.Idle;
                }
                alarmIndicators.Add(new AlarmIndicator(i, enumLevel));
            }
            return alarmIndicators;
        }

        #endregion
    }
}
