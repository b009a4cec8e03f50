namespace ZensaVel
{
    /// <summary>
    /// Settings specific for multisense display device
    /// </summary>
    public class MultisenseDisplaySettings : CommandModuleSettings
    {

        /// <summary>
        /// Input/Output of multisense command module
        /// </summary>
        public DeviceInputOutputDisplay DevInputOutput { get; set; }

        /// <summary>
        /// Device localization settings
        /// </summary>
        public DeviceLocalization DevLocalization { get; set; }

        /// <summary>
        /// Device screen properties settings
        /// </summary>
        public DeviceScreenProps DevScreenProps { get; set; }

        /// <summary>
        /// Device tcpip settings
        /// </summary>
        public DeviceTCPIP DevTCPIP { get; set; }

        /// <summary>
        /// Device email settings
        /// </summary>
        public DeviceEmail DevEmail { get; set; }

        /// <summary>
        /// Device BMS settings
        /// </summary>
        public DeviceBMS DevBMS { get; set; }
    }
}
