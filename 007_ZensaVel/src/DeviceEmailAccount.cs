/*
 * One e-mail recipient, with flags choosing which event kinds (alarm, fault, warning, information)
 * are sent to it, and equality over the address and the flags.
 */
using System;

namespace ZensaVel
{
    /// <summary>
    /// Device email settings
    /// </summary>
    public class DeviceEmailAccount
    {

        /// <summary>
        /// Email destination address
        /// </summary>
        public String DestinationAddress { get; set; }

        /// <summary>
        /// Send email on alarm
        /// </summary>
        public Boolean Alarm { get; set; }

        /// <summary>
        /// Send email on fault
        /// </summary>
        public Boolean Fault { get; set; }

        /// <summary>
        /// Send email on warning
        /// </summary>
        public Boolean Warning { get; set; }

        /// <summary>
        /// Send email on information
        /// </summary>
        public Boolean Information { get; set; }
        public override bool Equals(object obj)
        {
            DeviceEmailAccount comparee = obj as DeviceEmailAccount;
            if (comparee == null)
            {
                return false;
            }
            // String.Compare is culture-sensitive and treats two null addresses as equal but a
            // null against any string as different. The four flags must then all match, so Alarm
            // true against false gives false.
            if (String.Compare(this.DestinationAddress, comparee.DestinationAddress) == 0 && this.Alarm == comparee.Alarm && this.Fault == comparee.Fault && this.Warning == comparee.Warning && this.Information == comparee.Information)
            {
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
