/*
 * Empty abstract base shared by the Multisense and Telrovex miscellaneous settings types.
 */
namespace ZensaVel
{
    public abstract class DeviceMiscellaneous
    {
    }
   
}
