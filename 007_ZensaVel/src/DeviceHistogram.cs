/*
 * Holds a histogram snapshot: class count and width, alarm thresholds, mean and variance, and
 * separate fast and slow class arrays.
 */
using System;

namespace ZensaVel
{
    public class DeviceHistogram
    {
        public const int MaxNumberOfClasses = 64;

        public byte NumClasses { get; set; }

        public double WidthClasses { get; set; }

        public UInt16 Obscuration { get; set; }

        public bool Period { get; set; }

        public double Mean { get; set; }

        public double Variance { get; set; }

        public double Fire2 { get; set; }

        public double Fire1 { get; set; }

        public double PreAlarm { get; set; }

        public double AuxAlarm { get; set; }

        public double DetectorLevel { get; set; }

        public byte FastLearn { get; set; }

        public byte AlarmFactor { get; set; }

        public double[] FastHistogramClass { get; set; }

        public double[] SlowHistogramClass { get; set; }

        public bool FixedAlarms { get; set; }

        /// <summary>
        /// Both arrays are always allocated with MaxNumberOfClasses zero-filled entries, whatever
        /// NumClasses holds. NumClasses is a byte and can exceed 64, so a caller filling NumClasses
        /// entries must keep it at or below 64.
        /// </summary>
        public DeviceHistogram()
        {
            this.FastHistogramClass = new double[MaxNumberOfClasses];
            this.SlowHistogramClass = new double[MaxNumberOfClasses];
        }
    }
    
}
