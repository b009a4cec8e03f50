  
/*
 * Telrovex miscellaneous settings: the chart recording rate, an access code, and the separator
 * condition, factory-default flag and separator expiry month and year, all compared in Equals.
 */
namespace ZensaVel
{
    public class DeviceMiscellaneousTelrovex : DeviceMiscellaneous
    {
        public TelrovexChartRate ChartRecordingRate { get; set; }

        public int AccessCode { get; set; }

        ///////Separator parameter
        public byte SeparatorCondition { get; set; }

        public bool FactoryDefault { get; set; }

        public byte SeparatorExpiryMonth { get; set; }

        public byte SeparatorExpiryYear { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            DeviceMiscellaneousTelrovex dev = obj as DeviceMiscellaneousTelrovex;
            // All six fields must match. Expiry month and year are compared as separate bytes with
            // no date validation. A null or non-Telrovex argument is not equal.
            if (dev == null)
                return false;
            if (dev.ChartRecordingRate == ChartRecordingRate &&
                dev.SeparatorExpiryYear == SeparatorExpiryYear &&
                dev.AccessCode == AccessCode &&
                dev.SeparatorCondition == SeparatorCondition &&
                dev.FactoryDefault == FactoryDefault &&
                dev.SeparatorExpiryMonth == SeparatorExpiryMonth)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode() { return SeparatorCondition.GetHashCode(); }

        #endregion
    }
 
}
