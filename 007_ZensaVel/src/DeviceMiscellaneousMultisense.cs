/*
 * Multisense miscellaneous settings, holding only the chart recording rate.
 */
namespace ZensaVel
{
    public class DeviceMiscellaneousMultisense : DeviceMiscellaneous
    {
        public MultisenseChartRate ChartRecordingRate { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            // Equal when the chart rates match; a null or non-Multisense argument is
            // not equal.
            if (obj is DeviceMiscellaneousMultisense && (obj as DeviceMiscellaneousMultisense).ChartRecordingRate == ChartRecordingRate)
                return true;
            return false;
        }

        public override int GetHashCode() { return ChartRecordingRate.GetHashCode(); }

        #endregion
    }
}
