/*
 * Extends the shared DeviceLevels with Multisense-only switches and compares two level sets field
 * by field. Equals covers every field shown here, including the inherited thresholds and delays.
 * LevelsEquals, DelaysEquals and ClassifiresEquals each test one group of fields, so a caller can
 * tell which part of a configuration changed. DetectorLevel is read only by Equals, so two
 * instances can pass all three group checks and still be unequal.
 */
namespace ZensaVel
{
    public class DeviceLevelsMultisense : DeviceLevels
    {
        public bool LddEnable{ get; set;}

        public bool CascadingAlarms{ get; set;}

        public int AlarmFactorWorking{ get; set;}

        public bool DelayOverride{ get; set;}

        public bool DemoMode { get; set; }

        #region Standard Methods

        /// <summary>
        /// Returns false unless obj is a non-null DeviceLevelsMultisense. In the three group
        /// comparisons below, the as-cast turns anything else into null, and the first property
        /// read then throws NullReferenceException.
        /// </summary>
        public override bool Equals(object obj)
        {
            DeviceLevelsMultisense levels = obj as DeviceLevelsMultisense;
            if (levels == null)
                return false;
            if (levels.LddEnable == LddEnable &&
                levels.CascadingAlarms == CascadingAlarms &&
                levels.AlarmFactorWorking == AlarmFactorWorking &&
                levels.DelayOverride == DelayOverride &&
                levels.DemoMode == DemoMode &&
                levels.DetectorLevel == DetectorLevel &&
                levels.Fire1Level == Fire1Level &&
                levels.Fire1Delay == Fire1Delay &&
                levels.Fire2Level == Fire2Level &&
                levels.Fire2Delay == Fire2Delay &&
                levels.PreAlarmDelay == PreAlarmDelay &&
                levels.AuxLevel == AuxLevel &&
                levels.AuxDelay == AuxDelay &&
                levels.AlarmFactor == AlarmFactor &&
                levels.ClassifireOverride == ClassifireOverride &&
                levels.AutoFastLearnEnable == AutoFastLearnEnable &&
                levels.PreAlarmLevel == PreAlarmLevel)
                return true;
            return false;
        }

        #endregion

        #region Auxiliary methods

        /// <summary>
        /// Compares only the alarm thresholds and the alarm-factor settings. It ignores every delay
        /// and classifier switch, so changing Fire1Delay alone leaves this true.
        /// </summary>
        public bool LevelsEquals(object obj)
        {
            DeviceLevelsMultisense levels = obj as DeviceLevelsMultisense;
            if (levels.CascadingAlarms == CascadingAlarms &&
                levels.AlarmFactorWorking == AlarmFactorWorking &&
                levels.Fire1Level == Fire1Level &&
                levels.Fire2Level == Fire2Level &&
                levels.AuxLevel == AuxLevel &&
                levels.AlarmFactor == AlarmFactor &&
                levels.PreAlarmLevel == PreAlarmLevel)
                return true;

            return false;
        }

        /// <summary>
        /// Compares DelayOverride and the four alarm delays; no threshold is consulted.
        /// </summary>
        public bool DelaysEquals(object obj)
        {
            DeviceLevelsMultisense levels = obj as DeviceLevelsMultisense;
            if (levels.DelayOverride == DelayOverride &&
                levels.Fire1Delay == Fire1Delay &&
                levels.Fire2Delay == Fire2Delay &&
                levels.PreAlarmDelay == PreAlarmDelay &&
                levels.AuxDelay == AuxDelay)
                return true;

            return false;
        }

        /// <summary>
        /// Groups the LDD, demo, classifier override and auto fast learn switches, none of which
        /// the other two group checks read.
        /// </summary>
        public bool ClassifiresEquals(object obj)
        {
            DeviceLevelsMultisense levels = obj as DeviceLevelsMultisense;
            if (levels.LddEnable == LddEnable &&
                levels.DemoMode == DemoMode &&
                levels.ClassifireOverride == ClassifireOverride &&
                levels.AutoFastLearnEnable == AutoFastLearnEnable)
                return true;

            return false;
        }
#endregion

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + LddEnable.GetHashCode();
                hash = hash * 31 + CascadingAlarms.GetHashCode();
                hash = hash * 31 + AlarmFactorWorking.GetHashCode();
                hash = hash * 31 + DelayOverride.GetHashCode();
                hash = hash * 31 + DemoMode.GetHashCode();
                return hash;
            }
        }

    }
}
