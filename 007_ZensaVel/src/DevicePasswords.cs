namespace ZensaVel
{
    /// <summary>
    /// Device passwords
    /// </summary>
    public class DevicePasswords
    {
    }
}
