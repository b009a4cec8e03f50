/*
 * Miscellaneous settings that add a Nano chart recording rate to the inherited Telrovex ones and
 * define equality over them.
 */
namespace ZensaVel
{
    /// <summary>
    /// Device miscellaneous settings present on multisense devices
    /// </summary>
    public class DeviceMiscellaneousTelrovexNano : DeviceMiscellaneousTelrovex
    {

        /// <summary>
        /// Nano Chart Record Rate
        /// </summary>
        public NanoChartRate NanoChartRecordingRate { get; set; }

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
            DeviceMiscellaneousTelrovexNano comparee = obj as DeviceMiscellaneousTelrovexNano;
            // Equal when the recording rate and the five inherited fields all match with ==:
            // separator expiry year and month, separator condition, access code and factory
            // default. One differing month makes the result false.
            return comparee != null
                && comparee.NanoChartRecordingRate == this.NanoChartRecordingRate && comparee.SeparatorExpiryYear == this.SeparatorExpiryYear
                && comparee.AccessCode == this.AccessCode && comparee.SeparatorCondition == this.SeparatorCondition
                && comparee.FactoryDefault == this.FactoryDefault && comparee.SeparatorExpiryMonth == this.SeparatorExpiryMonth;
        }

        /// <summary>
        /// Ovrloaded hashing method for this class
        /// </summary>
        /// <returns>
        /// Returns object hash
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
