/*
 * Holds power settings: auto power save, plus the mains and battery checks, each stored as a byte
 * value paired with an enable flag.
 */
namespace ZensaVel
{
    public class DevicePower
    {
        public bool AutoPowerSave { get; set; }

        public byte MainsCheck { get; set; }

        public bool IsMainsCheck { get; set; }

        public byte BatteryCheck { get; set; }

        public bool IsBatteryCheck { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            // Each byte value is compared even when its enable flag is off. Two instances with
            // checks disabled but different stored values are therefore unequal.
            DevicePower power = obj as DevicePower;
            if (power == null)
                return false;
            if (this.AutoPowerSave == power.AutoPowerSave &&
                this.MainsCheck == power.MainsCheck &&
                this.IsMainsCheck == power.IsMainsCheck &&
                this.IsBatteryCheck == power.IsBatteryCheck &&
                this.BatteryCheck == power.BatteryCheck)
                return true;
            return false;
        }

        public override int GetHashCode() { return MainsCheck ^ BatteryCheck; }

        #endregion
    }


}
