/*
 * Building management system settings that pair a protocol with a channel, with equality over
 * both.
 */
namespace ZensaVel
{
    /// <summary>
    /// Device BMS settings class. MAY contain protocol + channel
    /// </summary>
    public class DeviceBMS
    {
        /// <summary>
        /// Protocol type
        /// </summary>
        public BMSProtocol Protocol { get; set; }

        /// <summary>
        /// Channel type
        /// </summary>
        public BMSChannel Channel { get; set; }

        /// <summary>
        /// The overloaded object Equals method
        /// </summary>
        /// <param name="obj">
        /// The object to be compared to
        /// </param>
        /// <returns>
        /// True if they are the same
        /// </returns>
        public override bool Equals(object obj)
        {
            DeviceBMS comparee = obj as DeviceBMS;
            if (ReferenceEquals(comparee, null))
            {
                return false;
            }

            // Both are compared with ==, and a change to either one alone makes the settings
            // unequal.
            if (comparee.Protocol == this.Protocol && comparee.Channel == this.Channel)
            {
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
            unchecked
            {
                return (this.Protocol.GetHashCode() * 31) + this.Channel.GetHashCode();
            }
        }
    }
}
