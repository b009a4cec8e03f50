/*
 * Telrovex chart record that adds three more flow traces beside the inherited Flow.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace ZensaVel
{
    public class HSSD2ChartRecord : TelrovexChartRecord
    {
        private ChartLine _flow2;

        private ChartLine _flow3;

        private ChartLine _flow4;
        
        public ChartLine Flow2
        {
            get { return _flow2; }
            set { _flow2 = value; }
        }
        public ChartLine Flow3
        {
            get { return _flow3; }
            set { _flow3 = value; }
        }
        public ChartLine Flow4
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
            _flow2 = new ChartLine(ChartLineType.Flow2, Time);
            _flow3 = new ChartLine(ChartLineType.Flow3, Time);
            _flow4 = new ChartLine(ChartLineType.Flow4, Time);
        }

        /// <summary>
        /// Leaves Flow2, Flow3 and Flow4 null and Time empty until they are assigned.
        /// </summary>
        public HSSD2ChartRecord() { }

        [IgnoreDataMember]
        public override ObservableCollection<ChartLine> ChartRecordPercentageList
        {
            get
            {
                return ChartLines(new ChartLine(ChartLineType.DetectorLevel, DetectorLevel), new ChartLine(ChartLineType.Fire1Level, Fire1),
                    new ChartLine(ChartLineType.Flow1, Flow), new ChartLine(ChartLineType.Flow2, Flow2 ?? new ChartLine()),
                    new ChartLine(ChartLineType.Flow3, Flow3 ?? new ChartLine()), new ChartLine(ChartLineType.Flow4, Flow4 ?? new ChartLine()));
            }
        }
    }
}
