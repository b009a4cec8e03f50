/*
 * Stores one chart sample built entirely by the constructor, with no validation, defaults or unit
 * conversion of any value.
 */
using System;

namespace ZensaVel
{
    public class MultisenseChartSample
    {
        public DateTime Time { get; set; }
        /// <summary>
        /// The readings are assigned only in the constructor, and none is checked for range or NaN,
        /// so any double passes through unchanged.
        /// </summary>
        public double DetectorLevel { get; private set; }
        public double Flow { get; private set; }
        public double Fire2Level { get; private set; }
        public double Fire1Level { get; private set; }
        public double PreAlarmLevel { get; private set; }
        public double AuxLevel { get; private set; }
        public double Temperature { get; private set; }

        /// <summary>
        /// Parameter order differs from property order: fire1Level comes second and flow third, so
        /// positional callers must follow this signature, not the property list.
        /// </summary>
        public MultisenseChartSample(double detectorLevel, double fire1Level, double flow, double fire2Level, double preAlarmLevel, double auxLevel, double temperature, DateTime time)
        {
            Temperature = temperature;
            AuxLevel = auxLevel;
            PreAlarmLevel = preAlarmLevel;
            Fire2Level = fire2Level;
            Fire1Level = fire1Level;
            Flow = flow;
            DetectorLevel = detectorLevel;
            Time = time;
        }
    }
}
