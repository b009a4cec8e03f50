namespace ZensaVel
{
    /// <summary>
    /// Settings specific for detector devices
    /// </summary>
    public class DetectorSettings : DeviceSettings
    {

        /// <summary>
        /// Device flow settings
        /// </summary>
        public DeviceFlow DevFlow { get; set; }
        
        /// <summary>
        /// Device day/night settings
        /// </summary>
        public DeviceDayNight DevDayNight { get; set; }

        /// <summary>
        /// Device level settings
        /// </summary>
        public DeviceLevels DevLevels { get; set; }

        /// <summary>
        /// Device miscellaneous settings
        /// </summary>
        public DeviceMiscellaneous DevMiscellaneous { get; set; }

        /// <summary>
        /// Device reference settings
        /// </summary>
        public DeviceReference DevReference { get; set; }

        /// <summary>
        /// Device diagnostics
        /// </summary>
        public DeviceDiagnostics Diag { get; set; }
    }
}
