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
            // A DeviceDayNightMultisense argument also casts here, and only its DayStart and
            // NightStart are compared.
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
