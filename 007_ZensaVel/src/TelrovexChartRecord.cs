/*
 * Chart record whose sample timestamps are rebuilt backward from the newest sample at a fixed
 * spacing, with a TracesType selector of Flow1, Flow4 or Fire.
 */
using System;

namespace ZensaVel
{
    public class TelrovexChartRecord : ChartRecord
    {
        public enum SampleType
        {
            Flow1,
            Flow4,
            Fire,
            /// <summary>
            /// Samples read one by one from the detector while the chart is shown
            /// </summary>
            Live
        }
        private SampleType _tracesType;
        public SampleType TracesType
        {
            get { return _tracesType; }
            set { _tracesType = value; }
        }
        public TelrovexChartRecord(int numberOfSamples, DateTime newestSample, double rate)
        {
            this.NumberOfSamples = numberOfSamples;
            this.NewestSample = newestSample;
            this.ChartRate = rate;

            this.TimeListConstructor();
        }
        public TelrovexChartRecord() { }
        public virtual void TimeListConstructor()
        {
            DateTime current = NewestSample;
            for (int i = 0; i < NumberOfSamples; i++)
            {
                // Inserting at the front while stepping back keeps Time oldest-first: 3 samples,
                // newest 12:00:10 and rate 5 give 12:00:00, 12:00:05, 12:00:10.
                Time.Insert(0, current);
                current = current.AddSeconds(-ChartRate);
            }
        }
    }
}
