/*
 * Multisense flow settings that add a power-save flag, equal when the aspirator speed, power save
 * and every pipe rate match.
 */
using System;

namespace ZensaVel
{
    /// <summary>
    /// Device flow settings class specific for multisense devices
    /// </summary>
    public class DeviceFlowMultisense : DeviceFlow
    {
        /// <summary>
        /// Power save
        /// </summary>
        public Boolean PowerSave { get; set; }
        public override bool Equals(object obj)
        {
            DeviceFlowMultisense comparee = obj as DeviceFlowMultisense;
            if (comparee != null && comparee.AspiratorSpeed == this.AspiratorSpeed && comparee.PowerSave == this.PowerSave
                && comparee.FlowRate.Count == this.FlowRate.Count)
            {
                // Pipe rates pair by position as in the Telrovex variant, so the same rates in
                // swapped pipes compare unequal.
                for (int i = 0; i < this.FlowRate.Count; i++)
                {
                    if (!comparee.FlowRate[i].Equals(this.FlowRate[i]))
                    {
                        return false;
                    }

                }
                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
