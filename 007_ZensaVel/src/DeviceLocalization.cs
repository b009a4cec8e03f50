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
        /// Comparing against null or another type returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            DeviceLocalization localization = obj as DeviceLocalization;
            if (localization == null)
                return false;
            if (localization.Language == Language &&
                localization.Units == Units &&
                localization.DateFormat == DateFormat &&
                localization.TimeFormat == TimeFormat &&
                localization.DayLightSaving == DayLightSaving)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Language.GetHashCode();
                hash = (hash * 397) ^ Units.GetHashCode();
                hash = (hash * 397) ^ DateFormat.GetHashCode();
                hash = (hash * 397) ^ TimeFormat.GetHashCode();
                hash = (hash * 397) ^ DayLightSaving.GetHashCode();
                return hash;
            }
        }

        #endregion
    }


}
