/*
 * Holds one snapshot of detector status: flags, learning state, measured level and alarm
 * thresholds, filter, flow and temperature readings, and derived values such as drift, blower
 * speed and flow limits. It has no behaviour and no Equals override. Every numeric field stays
 * zero until assigned.
 */
namespace ZensaVel
{
    public class DeviceStatus
    {
        public StatusFlagsCode StatusFlags { get; set; }

        public StatusLearning LearningPeriod{ get; set; }

        public double DetectorLevel { get; set; }

        public byte Bargraph { get; set; }

        public double Fire1Level { get; set; }

        public double Fire2Level { get; set; }

        public double AuxLevel { get; set; }

        public double PreAlarmLevel { get; set; } 

        public byte FastLearnTime { get; set; }

        public bool DayNight { get; set; }

        public byte FilterStatus { get; set; }

        public double Flow { get; set; }

        public double Temperature { get; set; }

        //Calculated information
        public int Drift { get; set; }

        public byte BlowerSpeed{ get; set; }

        public double FlowLowLimit { get; set; }
            
        public double FlowHighLimit { get; set; }

        public double FlowLowLimitLT { get; set; }
            
        public double FlowHighLimitLT { get; set; }

        public double FlowLowRange { get; set; }

        public double FlowHighRange { get; set; }

        public double BlowerSpeedRPM { get; set; }

        public int PipeCalibrationTime { get; set; }

        /// <summary>
        /// Starts false; nothing in this class sets it, so it reflects only what a caller assigns.
        /// </summary>
        public bool StatusReceived { get; set; }

    }
}
