namespace ZensaVel
{
    /// <summary>
    /// Device settings specific for telrovex command modules
    /// </summary>
    public class TelrovexCommandModuleSettings : CommandModuleSettings
    {

        /// <summary>
        /// Device front panel settings (only Telrovex Command module)
        /// </summary>
        public DeviceFrontPanel DevFrontPanel { get; set; }

        /// <summary>
        /// Device power settings (only Telrovex Command module)
        /// </summary>
        public DevicePower DevPower { get; set; }

        /// <summary>
        /// Device relay settings
        /// </summary>
        public DeviceRelays Relays { get; set; }

        public TelrovexCommandModuleSettings()
        {
            Relays = new DeviceRelays();
        }
    }
}
