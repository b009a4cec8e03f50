/*
 * Day/night settings extended with working-period start times, equal only when all four bytes
 * match.
 */
using System;

namespace ZensaVel
{
    /// <summary>
    /// Device day/night settings specific for multisense devices
    /// </summary>
    public class DeviceDayNightMultisense : DeviceDayNight
    {

        /// <summary>
        /// Day work start time (00h00-24h00)
        /// </summary>
        public Byte DayStartWorking { get; set; }

        /// <summary>
        /// Night work start time (00h00-24h00)
        /// </summary>
        public Byte NightStartWorking { get; set; }
        public override bool Equals(object obj)
        {
            DeviceDayNightMultisense comparee = obj as DeviceDayNightMultisense;
            if (comparee == null)
            {
                return false;
            }
            // Checks the two inherited times itself rather than calling the base Equals. Matching
            // DayStart and NightStart with NightStartWorking 22 against 23 still gives false.
            if (this.DayStart == comparee.DayStart && this.NightStart == comparee.NightStart && this.DayStartWorking == comparee.DayStartWorking && this.NightStartWorking == comparee.NightStartWorking)
            {
                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return DayStartWorking ^ NightStartWorking;
        }
    }
}
