/*
 * Holds a device clock value as separate hour, minute, second, day, month and year fields and
 * compares them one by one.
 */
using System;

namespace ZensaVel
{
    public class DeviceTime
    {
        public byte Hours{get;set;} 

        public byte Minutes { get; set; }

        public byte Seconds { get; set; }

        public byte Day { get; set; }

        public byte Month { get; set; }

        public UInt16 Year { get; set; }

        /// <summary>
        /// Day and month start at 1 and the time at midnight. No field is range-checked, so any
        /// byte value can be stored.
        /// </summary>
        public DeviceTime()
        {
            Hours = 0;
            Minutes = 0;
            Seconds = 0;
            Day = 1;
            Month = 1;
            Year = 15;
        }
        #region Standard Methods

        public override bool Equals(object obj)
        {
            DeviceTime time = obj as DeviceTime;
            if (time == null)
                return false;
            if (this.Hours == time.Hours &&
                this.Minutes == time.Minutes &&
                this.Seconds == time.Seconds &&
                this.Day == time.Day &&
                this.Month == time.Month &&
                this.Year == time.Year)
                return true;
            return false;
        }

        public override int GetHashCode() { return unchecked(((((Year * 31 + Month) * 31 + Day) * 31 + Hours) * 31 + Minutes) * 31 + Seconds); }

        #endregion
    }
}
