/*
 * Day and night start times stored as bytes, equal when both match.
 */
using System;

namespace ZensaVel
{
    /// <summary>
    /// Device day/night settings
    /// </summary>
    public class DeviceDayNight
    {

        /// <summary>
        /// Day start time (00h00-24h00)
        /// </summary>
        public Byte DayStart { get; set; }

        /// <summary>
        /// Night start time (00h00-24h00)
        /// </summary>
        public Byte NightStart { get; set; }
        public override bool Equals(object obj)
        {
            // Only an argument of the same runtime type is compared, on its DayStart and
            // NightStart.
            if (obj == null || obj.GetType() != this.GetType())
            {
                return false;
            }
            DeviceDayNight comparee = obj as DeviceDayNight;
            if (this.DayStart == comparee.DayStart && this.NightStart == comparee.NightStart)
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
