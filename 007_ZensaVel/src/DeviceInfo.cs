using System;

namespace ZensaVel
{
    /// <summary>
    /// Base class for device information
    /// </summary>
    public abstract class DeviceInfo
    {
        /// <summary>
        /// Bus address of the device
        /// </summary>
        public byte DeviceAddress { get; set; }

        /// <summary>
        /// Type of device
        /// </summary>
        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// Device description text
        /// </summary>
        public string DeviceText { get; set; }

        /// <summary>
        /// Device firmware version
        /// </summary>
        public string FwVersion { get; set; }

        /// <summary>
        /// Device isolation state
        /// </summary>
        public bool Isolated { get; set; }

        /// <summary>
        /// Communication port where device is physically located.
        /// 0 - Command module unit, 1 - LO port, 2 - UO port, 3 - UO+LO port
        /// </summary>
        public Byte Parent { get; set; }
    }

}
