/*
 * Offline device settings file (.dfs): a device's address and its whole settings object, edited
 * without a device and written back to one later. The settings' DevInfo.DeviceType tells the
 * reader which device class to build.
 */
using System.Runtime.Serialization;
using ZensaVel;

namespace RemoteModel.Model
{
    [DataContract]
    public class SerializableDeviceSettings
    {
        [DataMember]
        public byte DeviceAddress { get; set; }

        [DataMember]
        public DeviceSettings Settings { get; set; }

        public SerializableDeviceSettings(Device device)
        {
            DeviceAddress = device.Address;
            Settings = device.Settings;
        }
    }

    public class DeviceSettingsSerializer : FileSerializer<SerializableDeviceSettings>
    {
    }
}
