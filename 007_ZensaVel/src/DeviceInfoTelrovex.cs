/*
 * Identity and state of a Telrovex-firmware device, adding runtime hours and a watchdog count to
 * the shared info fields, with equality over all seven.
 */
using System;

namespace ZensaVel
{
    /// <summary>
    /// Device information for devices with Telrovex firmware
    /// </summary>
    public class DeviceInfoTelrovex : DeviceInfo
    {

        /// <summary>
        /// Runtime hours
        /// </summary>
        public int RuntimeHours { get; set; }

        /// <summary>
        /// Watchdog count
        /// </summary>
        public int WatchdogCount { get; set; }
        public override bool Equals(object obj)
        {
            DeviceInfoTelrovex comparee = obj as DeviceInfoTelrovex;
            if (ReferenceEquals(comparee, null))
            {
                return false;
            }
            // Text fields go through String.Compare, so null matches null. RuntimeHours and
            // WatchdogCount count too, so the same device read at 100 and 101 runtime hours
            // compares unequal.
            if (String.Compare(comparee.DeviceText, this.DeviceText) == 0 && comparee.DeviceType == this.DeviceType &&
                String.Compare(comparee.FwVersion, this.FwVersion) == 0 && comparee.Isolated == this.Isolated &&
                comparee.Parent == this.Parent && comparee.RuntimeHours == this.RuntimeHours &&
                comparee.WatchdogCount == this.WatchdogCount) 
            {
                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return RuntimeHours ^ WatchdogCount;
        }
    }
}
