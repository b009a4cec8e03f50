/*
 * Keeps the devices in the order they were found, one per bus address.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ZensaVel;

namespace RemoteModel.Business
{
    public class DeviceRepository : IDeviceRepository
    {
        public ObservableCollection<Device> DeviceCollection { get; private set; }

        public DeviceRepository()
        {
            DeviceCollection = new ObservableCollection<Device>();
        }

        /// <summary>
        /// A linear search for the first device with this address; it returns null when none
        /// matches, including on an empty collection.
        /// </summary>
        public Device GetDevice(byte address)
        {
            return DeviceCollection.FirstOrDefault(device => device.Address == address);
        }

        public void AddDevice(Device device)
        {
            Device held = GetDevice(device.Address);
            if (held != null)
            {
                // Assigning by index raises a Replace change on the ObservableCollection, so bound
                // views update that row and the device keeps its place in the found order.
                DeviceCollection[DeviceCollection.IndexOf(held)] = device;
            }
            else
            {
                DeviceCollection.Add(device);
            }
        }

        public void ClearCollection()
        {
            DeviceCollection.Clear();
        }
    }
}
