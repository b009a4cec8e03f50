/*
 * Bus setup for Multisense displays: a ZensaVel+ looped-bus flag and two 16-byte arrays, one for
 * devices on the bus and one for cluster devices. Equality checks the flag and every array slot,
 * and the command module bus setup extends this class.
 */
using System;
using System.Linq;

namespace ZensaVel
{
    /// <summary>
    /// Device bus setup settings specific for multisense devices
    /// </summary>
    public class DeviceBusSetupMultisenseDisplay : DeviceBusSetup
    {

        /// <summary>
        /// Looped bus (ZensaVel+ protocol)
        /// </summary>
        public Boolean SNPlusLoopedBus { get; set; }

        /// <summary>
        /// Array with devices on bus
        /// </summary>
        public Byte[] BusDevices { get; set; }
    
        /// <summary>
        /// Array with devices from cluster - populated by the matrix scan process
        /// </summary>
        public Byte[] ClusterDevices { get; set; }

        /// <summary>
        /// Default object constructor
        /// </summary>
        public DeviceBusSetupMultisenseDisplay() : base()
        {
            // Both arrays start zero-filled with 16 slots, and the command module subclass gets
            // them through this constructor.
            BusDevices = new Byte[16];
            ClusterDevices = new Byte[16];
        }
        public override bool Equals(object obj)
        {
            DeviceBusSetupMultisenseDisplay comparee = obj as DeviceBusSetupMultisenseDisplay;
            if (comparee == null)
            {
                return false;
            }
            // The flag is checked first. Only when it matches are the arrays walked, bus devices
            // before cluster devices, each slot by position.
            if (comparee.SNPlusLoopedBus == this.SNPlusLoopedBus)
            {
                for (int i = 0; i < this.BusDevices.Length; i++)
                {
                    if (BusDevices[i] != comparee.BusDevices[i])
                    {
                        return false;
                    }
                }

                for (int i = 0; i < this.ClusterDevices.Length; i++)
                {
                    if (ClusterDevices[i] != comparee.ClusterDevices[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Ovrloaded hashing method for this class
        /// </summary>
        /// <returns>
        /// Returns object hash
        /// </returns>
        public override int GetHashCode()
        {
            return SNPlusLoopedBus.GetHashCode();
        }
    }
}
