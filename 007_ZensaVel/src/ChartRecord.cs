/*
 * Holds one recorded detector chart: a sample count, the spacing in seconds, the newest sample
 * time, and level, fire and flow traces (chart lines whose samples take their times from the list
 * of timestamps). The constructor only creates empty lists, so NumberOfSamples and Time stay
 * unrelated until a derived record builds Time from the scalar fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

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

        private ChartLine _detectorLevel;

        private ChartLine _fire1;

        private ChartLine _flow;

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
        public ChartLine DetectorLevel
        {
            get { return _detectorLevel; }
            set { _detectorLevel = value; }
        }
        public ChartLine Fire1
        {
            get { return _fire1; }
            set { _fire1 = value; }
        }
        public ChartLine Flow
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
        /// Date and time of the oldest sample (the first of Time)
        /// </summary>
        public DateTime OldestSample
        {
            get { return _time.Count > 0 ? _time[0] : _newestSample; }
        }

        /// <summary>
        /// Set once samples have been read or loaded
        /// </summary>
        public bool AreSamples { get; set; }

        /// <summary>
        /// Traces in % of full scale, as the chart window plots them together: the levels and,
        /// for legacy detectors, the flows. Traces without samples are left out.
        /// </summary>
        [IgnoreDataMember]
        public virtual ObservableCollection<ChartLine> ChartRecordPercentageList
        {
            get
            {
                return ChartLines(new ChartLine(ChartLineType.DetectorLevel, DetectorLevel), new ChartLine(ChartLineType.Fire1Level, Fire1),
                    new ChartLine(ChartLineType.Flow1, Flow));
            }
        }

        protected static ObservableCollection<ChartLine> ChartLines(params ChartLine[] lines)
        {
            return new ObservableCollection<ChartLine>(lines.Where(line => line.Count > 0));
        }
        /// <summary>
        /// Every list starts empty and non-null, so derived constructors can add to Time straight
        /// away.
        /// </summary>
        public ChartRecord()
        {
            _time = new List<DateTime>();
            _detectorLevel = new ChartLine(ChartLineType.DetectorLevel, _time);
            _fire1 = new ChartLine(ChartLineType.Fire1Level, _time);
            _flow = new ChartLine(ChartLineType.Flow1, _time);
        }

    }
}
