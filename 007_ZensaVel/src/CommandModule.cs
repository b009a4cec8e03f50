/*
 * Command module device whose constructor swaps the generic settings for CommandModuleSettings.
 */
namespace ZensaVel
{
    /// <summary>
    /// Abstraction of a Command Module
    /// </summary>
    public class CommandModule : Device
    { 
        /// <summary>
        /// Default object constructor
        /// </summary>
        public CommandModule()
        {
            Settings = new CommandModuleSettings();
        }

    }
}
