/*
 * Holds one recorded detector chart: a sample count, the spacing in seconds, the newest sample
 * time, and lists of level, fire and flow values beside a list of timestamps. The constructor only
 * creates empty lists, so NumberOfSamples and Time stay unrelated until a derived record builds
 * Time from the scalar fields.
 */
using System;
using System.Collections.Generic;

namespace ZensaVel
{
    /// <summary>
    /// Class defining the chart parameters and properties of a detector
    /// </summary>
    public class ChartRecord
    {
        //  Total number of samples, available in the Chart Record
        private int _numberOfSamples;

        // Date and time of newest available chart sample
        private DateTime _newestSample;

        // The rate in seconds between samples
        private double _chartRate;

        private List<double> _detectorLevel;

        private List<double> _fire1;

        private List<double> _flow;

        /// <summary>
        /// Derived builders fill this list with NumberOfSamples entries, oldest first.
        /// </summary>
        private List<DateTime> _time;
        public int NumberOfSamples
        {
            get { return _numberOfSamples;}
            set { _numberOfSamples = value;}
        }
        public double ChartRate
        {
            get { return _chartRate;}
            set { _chartRate = value;}
        }
        public DateTime NewestSample
        {
            get { return _newestSample; }
            set { _newestSample = value; }
        }
        public List<double> DetectorLevel
        {
            get { return _detectorLevel; }
            set { _detectorLevel = value; }
        }
        public List<double> Fire1
        {
            get { return _fire1; }
            set { _fire1 = value; }
        }
        public List<double> Flow
        {
            get { return _flow; }
            set { _flow = value; }
        }
        public List<DateTime> Time
        {
            get { return _time; }
            set { _time = value; }
        }
        /// <summary>
        /// Every list starts empty and non-null, so derived constructors can add to Time straight
        /// away.
        /// </summary>
        public ChartRecord()
        {
            _detectorLevel = new List<double>();
            _fire1 = new List<double>();
            _flow = new List<double>();
            _time = new List<DateTime>();
        }

    }
}
