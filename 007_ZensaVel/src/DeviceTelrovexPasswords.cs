namespace ZensaVel
{
    /// <summary>
    /// Device passwords settings class specific for telrovex devices
    /// </summary>
    public class DeviceTelrovexPasswords : DevicePasswords
    {
        /// <summary>
        /// Access code
        /// </summary>
        public int AccessCode { get; set; }
    }
}
