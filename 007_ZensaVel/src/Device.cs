/*
 * Common base for command modules and detectors that holds the bus address, the settings and the
 * event log.
 */
namespace ZensaVel
{
    /// <summary>
    /// Abstraction of a device (either Command Module or Detector).
    /// </summary>
    public class Device
    {
        public const int DeviceTextLenth = 16;
        /// <summary>
        /// Address of a device (1-32 for Command Module and 33-247 for Detector)
        /// </summary>
        public byte Address { get; set; }

        /// <summary>
        /// Settings of a device
        /// </summary>
        public DeviceSettings Settings { get; set; }

        /// <summary>
        /// Event log stored in a device
        /// </summary>
        public EventLog DeviceEventLog { get; set; }

        /// <summary>
        /// Default object constructor
        /// </summary>
        public Device()
        {
            // Derived constructors run after this one and overwrite Settings with their own type.
            // Sub-objects such as DevInfo are left null.
            Settings = new DeviceSettings();
            DeviceEventLog = new EventLog();
        }

    }

}
