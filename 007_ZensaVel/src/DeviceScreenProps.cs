/*
 * Holds display screen settings: brightness, soft key, timeout with its enable flag, power save
 * and backlight mode.
 */
namespace ZensaVel
{
    public class DeviceScreenProps
    {
        public byte Brightness { get; set; }

        public SoftKey SoftKey { get; set; }

        public bool TimeoutEnable { get; set; }

        public byte Timeout { get; set; }

        public bool PowerSave { get; set; }

        public BacklightMode Backlight { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            // Timeout is compared even when TimeoutEnable is false, so a stored timeout always
            // counts. Null or any other type gives false.
            DeviceScreenProps prop = obj as DeviceScreenProps;
            if (prop == null)
                return false;
            if (this.Brightness == prop.Brightness &&
                this.SoftKey == prop.SoftKey &&
                this.TimeoutEnable == prop.TimeoutEnable &&
                this.Timeout == prop.Timeout &&
                this.PowerSave == prop.PowerSave &&
                this.Backlight == prop.Backlight)
                return true;
            return false;
        }

        public override int GetHashCode() { return Brightness.GetHashCode(); }

        #endregion
    }
}
