/*
 * The devices found on the bus (or loaded from a layout), shared by the core and every window.
 */
using System.Collections.ObjectModel;
using ZensaVel;

namespace RemoteModel.Business
{
    public interface IDeviceRepository
    {
        ObservableCollection<Device> DeviceCollection { get; }

        /// <summary>
        /// The device at this bus address, or null.
        /// </summary>
        Device GetDevice(byte address);

        /// <summary>
        /// Adds a device; one already held at the same address is replaced in its place.
        /// </summary>
        void AddDevice(Device device);

        void ClearCollection();
    }
}
