/*
 * Telrovex bus setup with a loop mode, an APIC address, a poll timeout, a looped-bus flag, a
 * 16-byte bus device array, a scan progress and a detector count. Equality covers all of them.
 */
using System;

namespace ZensaVel
{
    /// <summary>
    /// Device bus setup settings for telrovex devices
    /// </summary>
    public class DeviceBusSetupTelrovex : DeviceBusSetup
    {

        /// <summary>
        /// Loop mode setting
        /// </summary>
        public CMMode CMMode { get; set; }

        /// <summary>
        /// APIC address
        /// </summary>
        public Byte APICAddress { get; set; }

        /// <summary>
        /// Repond timeout
        /// </summary>
        public int PollTimeout { get; set; }

        /// <summary>
        /// Looped bus
        /// </summary>
        public Boolean LoopedBus { get; set; }

        /// <summary>
        /// Array with devices on bus
        /// </summary>
        public Byte[] BusDevices { get; set; }

        /// <summary>
        /// Scan progress
        /// </summary>
        public int ScanProgress { get; set; }

        /// <summary>
        /// Number of detectors
        /// </summary>
        public byte Detectors { get; set; }

        /// <summary>
        /// Default object constructor
        /// </summary>
        public DeviceBusSetupTelrovex() : base()
        {
            // Holds 16 zeroed slots after construction; the setter may replace the array with one
            // of another length.
            BusDevices = new Byte[16];
        }
        public override bool Equals(object obj)
        {
            DeviceBusSetupTelrovex comparee = obj as DeviceBusSetupTelrovex;
            // ScanProgress and Detectors take part too, so two setups with the same configuration
            // but a scan at 40 against 100 compare unequal.
            if (comparee != null && comparee.CMMode == this.CMMode && comparee.APICAddress == this.APICAddress
                && comparee.PollTimeout == this.PollTimeout && comparee.LoopedBus == this.LoopedBus
                && comparee.ScanProgress == this.ScanProgress && comparee.Detectors == this.Detectors)
            {
                // Slots are compared in order over this array's length, and any differing byte,
                // for example slot 5 holding 40 against 41, returns false.
                for (int i = 0; i < this.BusDevices.Length; i++)
                {
                    if (BusDevices[i] != comparee.BusDevices[i])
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
            return APICAddress.GetHashCode();
        }
    }
}
