/*
 * Level settings that add fast-learn and fixed-alarm flags to the inherited levels, delays and
 * factors, compared field by field.
 */
namespace ZensaVel
{
    /// <summary>
    /// Device level settings specific for multisense devices
    /// </summary>
    public class DeviceLevelsNano : DeviceLevels
    {

        /// <summary>
        /// Enable fast learn on detector
        /// </summary>
        public bool FastLearnEnable { get; set; }

        /// <summary>
        /// The fixed alarms boolean
        /// </summary>
        public bool FixedAlarms { get; set; }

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
            DeviceLevelsNano comparee = obj as DeviceLevelsNano;
            // Equal only when both added flags and all twelve inherited values match, including
            // the Fire1, Fire2, pre-alarm and aux levels and delays. A single differing byte, for
            // example Fire2Delay 30 against 31, makes the result false. Values are compared as
            // stored, with no check against the Min and Max constants of DeviceLevels.
            return comparee != null
                && comparee.FastLearnEnable == this.FastLearnEnable && comparee.FixedAlarms == this.FixedAlarms
                && comparee.DetectorLevel == this.DetectorLevel && comparee.Fire1Level == this.Fire1Level
                && comparee.Fire1Delay == this.Fire1Delay && comparee.Fire2Level == this.Fire2Level
                && comparee.Fire2Delay == this.Fire2Delay && comparee.PreAlarmDelay == this.PreAlarmDelay
                && comparee.AuxLevel == this.AuxLevel && comparee.AuxDelay == this.AuxDelay
                && comparee.AlarmFactor == this.AlarmFactor && comparee.ClassifireOverride == this.ClassifireOverride
                && comparee.AutoFastLearnEnable == this.AutoFastLearnEnable && comparee.PreAlarmLevel == this.PreAlarmLevel;
        }

        /// <summary>
        /// Ovrloaded hashing method for this class
        /// </summary>
        /// <returns>
        /// Returns object hash
        /// </returns>
        public override int GetHashCode()
        {
            return (FastLearnEnable ? 1 : 0) | (FixedAlarms ? 2 : 0);
        }
    }
}
