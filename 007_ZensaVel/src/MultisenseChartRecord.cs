/*
 * Chart record base for Multisense devices that adds second fire, pre-alarm, auxiliary and
 * temperature traces to the inherited level, fire and flow lists. It builds no timestamps itself.
 */
using System.Collections.Generic;

namespace ZensaVel
{
    public class MultisenseChartRecord : ChartRecord
    {
        private List<double> _fire2;
        private List<double> _preAlarm;
        private List<double> _aux;
        private List<double> _temperature;

        public List<double> Fire2
        {
            get { return _fire2; }
            set { _fire2 = value; }
        }
        public List<double> PreAlarm
        {
            get { return _preAlarm; }
            set { _preAlarm = value; }
        }
        public List<double> Aux
        {
            get { return _aux; }
            set { _aux = value; }
        }
        public List<double> Temperature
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
            _fire2 = new List<double>();
            _preAlarm = new List<double>();
            _aux = new List<double>();
            _temperature = new List<double>();
        }
    }
}
