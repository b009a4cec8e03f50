/*
 * Chart record base for Multisense devices that adds second fire, pre-alarm, auxiliary and
 * temperature traces to the inherited level, fire and flow lists. It builds no timestamps itself.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace ZensaVel
{
    public class MultisenseChartRecord : ChartRecord
    {
        private ChartLine _fire2;
        private ChartLine _preAlarm;
        private ChartLine _aux;
        private ChartLine _temperature;

        public ChartLine Fire2
        {
            get { return _fire2; }
            set { _fire2 = value; }
        }
        public ChartLine PreAlarm
        {
            get { return _preAlarm; }
            set { _preAlarm = value; }
        }
        public ChartLine Aux
        {
            get { return _aux; }
            set { _aux = value; }
        }
        public ChartLine Temperature
        {
            get { return _temperature; }
            set { _temperature = value; }
        }

        /// <summary>
        /// Runs after the ChartRecord constructor, so every trace list, inherited or added, starts
        /// empty and non-null.
        /// </summary>
        public MultisenseChartRecord()
        {
            _fire2 = new ChartLine(ChartLineType.Fire2Level, Time);
            _preAlarm = new ChartLine(ChartLineType.PreAlarmLevel, Time);
            _aux = new ChartLine(ChartLineType.AuxAlarmLevel, Time);
            _temperature = new ChartLine(ChartLineType.Temperature, Time);
        }

        /// <summary>
        /// The levels; the flow is in litres per minute and has a list of its own.
        /// </summary>
        [IgnoreDataMember]
        public override ObservableCollection<ChartLine> ChartRecordPercentageList
        {
            get
            {
                return ChartLines(new ChartLine(ChartLineType.DetectorLevel, DetectorLevel), new ChartLine(ChartLineType.Fire1Level, Fire1),
                    new ChartLine(ChartLineType.Fire2Level, Fire2), new ChartLine(ChartLineType.PreAlarmLevel, PreAlarm),
                    new ChartLine(ChartLineType.AuxAlarmLevel, Aux));
            }
        }

        [IgnoreDataMember]
        public ObservableCollection<ChartLine> ChartRecordFlowList
        {
            get { return ChartLines(new ChartLine(ChartLineType.Flow1, Flow)); }
        }

        [IgnoreDataMember]
        public ObservableCollection<ChartLine> ChartRecordTemperatureList
        {
            get { return ChartLines(new ChartLine(ChartLineType.Temperature, Temperature)); }
        }
    }
}
