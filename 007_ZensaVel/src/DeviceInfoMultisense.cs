/*
 * Identity of a Multisense device, adding auxiliary firmware, hardware, serial number and protocol
 * version strings to the shared info fields, with equality over all nine.
 */
using System;

namespace ZensaVel
{
    /// <summary>
    /// Device information specific for multisense devices
    /// </summary>
    public class DeviceInfoMultisense : DeviceInfo
    {
        //variable for storing DeviceDetectorSettings.FwVersion for auxiliry PCB display
        public String AuxFWVersion { get; set; }
        //variable for storing Hardware version of PCB, -> 10 for 14101 type for example.
        public String HWVersion { get; set; }
        /// <summary>
        /// Held as text and compared as text, never parsed as a number.
        /// </summary>
        public String SerialNumber { get; set; }
        //Protocol version
        public String SNProtocolVersion { get; set; }
        public override bool Equals(object obj)
        {
            DeviceInfoMultisense comparee = obj as DeviceInfoMultisense;
            if (comparee == null)
            {
                return false;
            }
            // The six strings are compared with culture-sensitive String.Compare, where two nulls
            // are equal, and DeviceType, Isolated and Parent are compared with ==. Any one
            // difference, for example Parent 1 against 2, gives false.
            if (String.Compare(comparee.AuxFWVersion, this.AuxFWVersion) == 0 && String.Compare(comparee.DeviceText, this.DeviceText) == 0 && comparee.DeviceType == this.DeviceType &&
                String.Compare(comparee.FwVersion, this.FwVersion) == 0 && String.Compare(comparee.HWVersion, this.HWVersion) == 0 && comparee.Isolated == this.Isolated &&
                comparee.Parent == this.Parent && String.Compare(comparee.SerialNumber, this.SerialNumber) == 0 &&
                String.Compare(comparee.SNProtocolVersion, this.SNProtocolVersion) == 0)
            {
                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return DeviceType.GetHashCode();
        }
    }
}
