/*
 * Base type for device password sets; it holds no data of its own.
 */
namespace ZensaVel
{
    /// <summary>
    /// Device passwords
    /// </summary>
    public class DevicePasswords
    {
        public DevicePasswords()
        {

        }
    }
}
