/*
 * Telrovex chart record that adds three more flow traces beside the inherited Flow.
 */
using System;
using System.Collections.Generic;

namespace ZensaVel
{
    public class HSSD2ChartRecord : TelrovexChartRecord
    {
        private List<double> _flow2;

        private List<double> _flow3;

        private List<double> _flow4;
        
        public List<double> Flow2
        {
            get { return _flow2; }
            set { _flow2 = value; }
        }
        public List<double> Flow3
        {
            get { return _flow3; }
            set { _flow3 = value; }
        }
        public List<double> Flow4
        {
            get { return _flow4; }
            set { _flow4 = value; }
        }

        /// <summary>
        /// The base constructor fills Time before this body runs; these extra lists hold values
        /// only, not timestamps.
        /// </summary>
        public HSSD2ChartRecord(int numberOfSamples, DateTime newestSample, double rate) : base(numberOfSamples, newestSample, rate)
        {
            _flow2 = new List<double>();
            _flow3 = new List<double>();
            _flow4 = new List<double>();
        }

        /// <summary>
        /// Leaves Flow2, Flow3 and Flow4 null and Time empty until they are assigned.
        /// </summary>
        public HSSD2ChartRecord() { }
    }
}
