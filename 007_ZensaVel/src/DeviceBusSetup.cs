namespace ZensaVel
{
    /// <summary>
    /// Base class defining device bus setup
    /// </summary>
    public class DeviceBusSetup
    {

        /// <summary>
        /// Default object constructor
        /// </summary>
        public DeviceBusSetup()
        {

        }
        
    }
}
