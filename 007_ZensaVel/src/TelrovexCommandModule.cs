/*
 * Command module variant that holds an integer access code and uses Telrovex-specific settings.
 */
namespace ZensaVel
{
    /// <summary>
    /// Command Module instance (only Telrovex subtype)
    /// </summary>
    public class TelrovexCommandModule : CommandModule
    {
        /// <summary>
        /// Specifies Access Code for General and Advanced mode
        /// </summary>
        public int AccessCode { get; set; }

        /// <summary>
        /// Default object constructor
        /// </summary>
        public TelrovexCommandModule()
        {
            // Overwrites the CommandModuleSettings that the base constructor, which has already
            // run, assigned.
            Settings = new TelrovexCommandModuleSettings();
        }

        public TelrovexCommandModule(byte address)
            : this()
        {
            Address = address;
            Settings.DevInfo = new DeviceInfoTelrovex { DeviceAddress = address };
        }

    }
}
