namespace ZensaVel
{
    /// <summary>
    /// Detector settings specific for telrovex detectors
    /// </summary>
    public class TelrovexDetectorSettings : DetectorSettings
    {

        /// <summary>
        /// Device front panel settings (only Telrovex)
        /// </summary>
        public DeviceFrontPanel DevFrontPanel { get; set; }

        /// <summary>
        /// Device power settings (only Telrovex)
        /// </summary>
        public DevicePower DevPower { get; set; }

        /// <summary>
        /// Device relay settings
        /// </summary>
        public DeviceRelays Relays { get; set; }

        public TelrovexDetectorSettings()
        {
            Relays = new DeviceRelays();
        }
    }
}
