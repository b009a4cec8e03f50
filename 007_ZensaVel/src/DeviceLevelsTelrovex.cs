/*
 * Telrovex detector level settings that add LddEnable, fast-learn, 3D classifire and demo-mode
 * flags to the shared levels, delays and factors, with equality over all of them.
 */
using System;

namespace ZensaVel
{
    /// <summary>
    /// Device level settings specific for telrovex devices
    /// </summary>
    public class DeviceLevelsTelrovex : DeviceLevels
    {

        /// <summary>
        /// Enable long duration determination
        /// </summary>
        public Boolean LddEnable { get; set; }

        /// <summary>
        /// Enable fast learn on detector
        /// </summary>
        public Boolean FastLearnEnable { get; set; }

        /// <summary>
        /// Use 3D classifire
        /// </summary>
        public Boolean Classifire3D { get; set; }

        /// <summary>
        /// Enable demo mode on detector
        /// </summary>
        public Boolean DemoMode { get; set; }
        public override bool Equals(object obj)
        {
            DeviceLevelsTelrovex comparee = obj as DeviceLevelsTelrovex;
            if (comparee == null)
            {
                return false;
            }
            // Sixteen values must match: the four added flags and all twelve inherited ones,
            // including AutoFastLearnEnable. Identical levels with DemoMode true against false
            // give false. Values are compared as stored, with no clamping to the DeviceLevels Min
            // and Max constants.
            if (comparee.LddEnable == this.LddEnable && comparee.FastLearnEnable == this.FastLearnEnable && comparee.Classifire3D == this.Classifire3D && comparee.DemoMode == this.DemoMode && comparee.DetectorLevel == this.DetectorLevel &&
                comparee.Fire1Level == this.Fire1Level && comparee.Fire1Delay == this.Fire1Delay && comparee.Fire2Level == this.Fire2Level && comparee.Fire2Delay == this.Fire2Delay &&
                comparee.PreAlarmDelay == this.PreAlarmDelay && comparee.AuxLevel == this.AuxLevel && comparee.AuxDelay == this.AuxDelay && comparee.AlarmFactor == this.AlarmFactor &&
                comparee.ClassifireOverride == this.ClassifireOverride && comparee.AutoFastLearnEnable == this.AutoFastLearnEnable && comparee.PreAlarmLevel == this.PreAlarmLevel)
            {
                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return (LddEnable ? 1 : 0) | (FastLearnEnable ? 2 : 0) | (Classifire3D ? 4 : 0) | (DemoMode ? 8 : 0);
        }
    }
}
