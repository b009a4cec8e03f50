/*
 * Holds one pipe's flow rate, high and low flow limits and sensor enable flag, all compared in
 * Equals.
 */
namespace ZensaVel
{
    public class PipeFlowRate
    {
        public byte FlowRate { get; set; }

        public byte FlowHighLimit { get; set; }

        public byte FlowLowLimit { get; set; }

        public bool EnableSensor { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            // The limits are compared even when EnableSensor is false. Null or any other type
            // gives false.
            PipeFlowRate pipe = obj as PipeFlowRate;
            if (pipe == null)
                return false;
            if (pipe.FlowRate == FlowRate &&
                pipe.FlowHighLimit == FlowHighLimit &&
                pipe.FlowLowLimit == FlowLowLimit &&
                pipe.EnableSensor == EnableSensor)
                return true;
            return false;
        }

        public override int GetHashCode() { return FlowRate.GetHashCode(); }

        #endregion
    }

}
