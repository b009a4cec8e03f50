/*
 * Holds a histogram snapshot: class count and width, alarm thresholds, mean and variance, and
 * separate fast and slow class arrays, with the readings shown beside it (alarm level positions,
 * flows, day or night, demo mode, filter), which the status and the settings of the detector give.
 */
using System;

namespace ZensaVel
{
    public class DeviceHistogram
    {
        public const int MaxNumberOfClasses = 64;

        public const int MaxNumberOfPipes = 4;

        public byte NumClasses { get; set; }

        public double WidthClasses { get; set; }

        /// <summary>
        /// Obscuration at full scale (100 %)
        /// </summary>
        public UInt16 Obscuration { get; set; }

        public bool Period { get; set; }

        public double Mean { get; set; }

        public double Variance { get; set; }

        public double Fire2 { get; set; }

        public double Fire1 { get; set; }

        public double PreAlarm { get; set; }

        public double AuxAlarm { get; set; }

        /// <summary>
        /// Detector level in % of full scale
        /// </summary>
        public double DetectorOutput { get; set; }

        public byte FastLearn { get; set; }

        public byte AlarmFactor { get; set; }

        public double[] FastHistogramClass { get; set; }

        public double[] SlowHistogramClass { get; set; }

        public bool FixedAlarms { get; set; }

        /// <summary>
        /// Bargraph positions (1 to 10) of the alarm levels set on the detector
        /// </summary>
        public byte Fire1Level { get; set; }

        public byte PreAlarmLevel { get; set; }

        public byte AuxAlarmLevel { get; set; }

        /// <summary>
        /// Flow of each pipe and its limits
        /// </summary>
        public double[] Flow { get; set; }

        public double[] FlowHigh { get; set; }

        public double[] FlowLow { get; set; }

        /// <summary>
        /// Period of the histogram: night when Period is set
        /// </summary>
        public DayNightMode DayNight
        {
            get { return Period ? DayNightMode.Night : DayNightMode.Day; }
        }

        public DemoMode DemoModeValue { get; set; }

        public bool IsPipeCalibrationActive { get; set; }

        public bool IsFlowSetupActive { get; set; }

        public double FilterStatus { get; set; }

        /// <summary>
        /// Width of all classes together
        /// </summary>
        public double TotalWidthClasses
        {
            get { return NumClasses * WidthClasses; }
        }

        /// <summary>
        /// Obscuration at each alarm level and at the detector level
        /// </summary>
        public double Fire1Sensitivity
        {
            get { return Obscuration * Fire1 / 100; }
        }

        public double PreAlarmSensitivity
        {
            get { return Obscuration * PreAlarm / 100; }
        }

        public double AuxSensitivity
        {
            get { return Obscuration * AuxAlarm / 100; }
        }

        public double DetectorSensitivity
        {
            get { return Obscuration * DetectorOutput / 100; }
        }

        /// <summary>
        /// Both arrays are always allocated with MaxNumberOfClasses zero-filled entries, whatever
        /// NumClasses holds. NumClasses is a byte and can exceed 64, so a caller filling NumClasses
        /// entries must keep it at or below 64.
        /// </summary>
        public DeviceHistogram()
        {
            this.FastHistogramClass = new double[MaxNumberOfClasses];
            this.SlowHistogramClass = new double[MaxNumberOfClasses];
            this.Flow = new double[MaxNumberOfPipes];
            this.FlowHigh = new double[MaxNumberOfPipes];
            this.FlowLow = new double[MaxNumberOfPipes];
        }
    }

    public enum DayNightMode
    {
        Day,
        Night
    }

    public enum DemoMode
    {
        Off,
        On
    }
}
