/*
 * Base type for device password sets; it holds no data of its own.
 */
namespace ZensaVel
{
    public class DevicePasswords 
    {
        public DevicePasswords()
        {

        }
    }
}
