/*
 * Points of a chart record. A ChartLine is one trace (the detector level, an alarm level, a flow
 * or the temperature) as ChartSamples pairing a time (X) with a value (Y). The traces of a record
 * share the record's Time list: a value added with Add(double) takes the time the record holds
 * for that sample, so decoders add the time first and then the values.
 */
using System;
using System.Collections.Generic;

namespace ZensaVel
{
    /// <summary>
    /// What a trace shows.
    /// </summary>
    public enum ChartLineType
    {
        DetectorLevel,
        Fire1Level,
        Fire2Level,
        PreAlarmLevel,
        AuxAlarmLevel,
        Flow1,
        Flow2,
        Flow3,
        Flow4,
        Temperature
    }

    public class ChartSample
    {
        public DateTime X { get; set; }

        public double Y { get; set; }

        public ChartSample()
        {
        }

        public ChartSample(DateTime x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public class ChartLine : List<ChartSample>
    {
        private readonly List<DateTime> _time;

        public ChartLineType LineType { get; set; }

        public ChartLine()
        {
        }

        /// <summary>
        /// An empty trace whose values take their times from time.
        /// </summary>
        public ChartLine(ChartLineType lineType, List<DateTime> time)
        {
            LineType = lineType;
            _time = time;
        }

        /// <summary>
        /// A trace of values at the given times, pair by pair.
        /// </summary>
        public ChartLine(ChartLineType lineType, List<double> values, List<DateTime> time)
            : this(lineType, time)
        {
            foreach (double value in values)
            {
                Add(value);
            }
        }

        /// <summary>
        /// The same samples as another trace, shown as lineType.
        /// </summary>
        public ChartLine(ChartLineType lineType, IEnumerable<ChartSample> samples)
            : base(samples)
        {
            LineType = lineType;
        }

        /// <summary>
        /// Adds a value at the time held for the next sample.
        /// </summary>
        public void Add(double value)
        {
            Add(new ChartSample(_time[Count], value));
        }
    }
}
