/*
 * Telrovex flow settings that add a detection level, flow setup, fault delay and sensor mask to
 * the shared pipe flow rates and aspirator speed, with equality over all of them.
 */
using System;

namespace ZensaVel
{
    /// <summary>
    /// Device flow settings class specific for telrovex devices
    /// </summary>
    public class DeviceFlowTelrovex : DeviceFlow
    {

        /// <summary>
        /// Detection level
        /// </summary>
        public int DetLevel { get; set; }
        
        /// <summary>
        /// Flow setup (Standard / Aspirator)
        /// </summary>
        public Boolean FlowSetup { get; set; }

        /// <summary>
        /// Fault delay
        /// </summary>
        public int FaultDelay { get; set; }

        /// <summary>
        /// Enable sensor mask.
        /// </summary>
        public int EnableSensorMask { get; set; }
        public override bool Equals(object obj)
        {
            DeviceFlowTelrovex comparee = obj as DeviceFlowTelrovex;
            if (comparee == null)
            {
                return false;
            }
            // The scalars come first, including the inherited AspiratorSpeed, and the pipe rates
            // are checked only if all of them match.
            if (comparee.AspiratorSpeed == this.AspiratorSpeed && comparee.DetLevel == this.DetLevel && comparee.FlowSetup == this.FlowSetup && comparee.FaultDelay == this.FaultDelay && comparee.EnableSensorMask == this.EnableSensorMask
                && comparee.FlowRate.Count == this.FlowRate.Count)
            {
                // Rates pair by index and are compared with PipeFlowRate's Equals, called on the
                // comparee's entry. Two empty lists return true once the scalars match.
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
