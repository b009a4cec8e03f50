namespace ZensaVel
{
    /// <summary>
    /// Abstraction of device actions
    /// </summary>
    public abstract class DeviceActions
    {
        /// <summary>
        /// Gets or sets a value indicating whether device should show latching faults
        /// </summary>
        public bool LatchingFaults { get; set; }
    }
}
