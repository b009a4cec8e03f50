/*
 * Holds the display language, units, date and time formats and daylight-saving choice, and treats
 * two instances as equal when all five match.
 */
namespace ZensaVel
{
    public class DeviceLocalization
    {
        public Languages Language{get; set;}

        public Units Units { get; set; }

        public DateFormat DateFormat { get; set; }

        public TimeFormat TimeFormat { get; set; }

        public SavingDayLight DayLightSaving { get; set; }

        #region Standard Methods

        /// <summary>
        /// Comparing against null or another type throws NullReferenceException, because the
        /// as-cast result is used without a check.
        /// </summary>
        public override bool Equals(object obj)
        {
            DeviceLocalization localization = obj as DeviceLocalization;
            if (localization.Language == Language &&
                localization.Units == Units &&
                localization.DateFormat == DateFormat &&
                localization.TimeFormat == TimeFormat &&
                localization.DayLightSaving == DayLightSaving)
                return true;
            return false;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        #endregion
    }


}
