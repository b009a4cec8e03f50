namespace ZensaVel
{
    /// <summary>
    /// Settings specific for command module devices
    /// </summary>
    public class CommandModuleSettings : DeviceSettings
    {

        /// <summary>
        /// Device bus setup settings
        /// </summary>
        public DeviceBusSetup DevBusSetup { get; set; }

        /// <summary>
        /// Device password settings
        /// </summary>
        public DevicePasswords DevPasswords { get; set; }

        /// <summary>
        /// Device matrix scan settings (only Multisense Command Module)
        /// </summary>
        public DeviceMatrixScan DevMatrixScan { get; set; }
    }
}
