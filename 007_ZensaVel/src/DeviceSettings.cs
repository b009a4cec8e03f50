namespace ZensaVel
{
    /// <summary>
    /// Abstraction of device settings
    /// </summary>
    public class DeviceSettings
    {

        /// <summary>
        /// Device information
        /// </summary>
        public DeviceInfo DevInfo { get; set; }

        /// <summary>
        /// Device actions
        /// </summary>
        public DeviceActions DevActions { get; set; }

        /// <summary>
        /// Device time
        /// </summary>
        public DeviceTime DevTime { get; set; }
    }
}
