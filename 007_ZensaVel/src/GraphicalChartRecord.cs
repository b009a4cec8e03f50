/*
 * Multisense chart record whose timestamps are spread evenly between an oldest and a newest
 * sample, each given as seconds after 1970-01-01.
 */
using System;

namespace ZensaVel
{
    public class GraphicalChartRecord : MultisenseChartRecord
    {

        private DateTime _oldestSample;

        public GraphicalChartRecord() { }

        public GraphicalChartRecord(double oldestSampleSecondsLE, double newestSampleSecondsLE, int numberOfSamples)
        {
            var timeTotal = newestSampleSecondsLE - oldestSampleSecondsLE;

            NumberOfSamples = numberOfSamples;
            // The spacing splits the span into NumberOfSamples minus one gaps, so 1000 to 1060
            // with 4 samples gives 20 seconds and times at 1000, 1020, 1040 and 1060. With one
            // sample, the double division by zero yields infinity or NaN, and the single-sample
            // branch below never uses it.
            ChartRate = timeTotal / (NumberOfSamples - 1);

            DateTime start = new DateTime(1970, 1, 1);
            DateTime newesttime = new DateTime(1970, 1, 1);


            _oldestSample = start.AddSeconds(oldestSampleSecondsLE);
            NewestSample = newesttime.AddSeconds(newestSampleSecondsLE);

            TimeListConstructor();

        }

        public void TimeListConstructor()
        {
            if (NumberOfSamples == 1)
            {
                Time.Add(NewestSample);
            }
            else
            {
                for (int i = 0; i < (NumberOfSamples); i++)
                {
                    Time.Add(_oldestSample.AddSeconds(ChartRate * (i)));
                }
            }
        }
    }
}
