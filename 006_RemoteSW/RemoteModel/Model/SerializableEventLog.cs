/*
 * Event log file (.evt): a device's event log with the device's address and type, from which the
 * reader picks the device class again.
 */
using System.Runtime.Serialization;
using ZensaVel;

namespace RemoteModel.Model
{
    [DataContract]
    public class SerializableEventLog
    {
        [DataMember]
        public EventLog EventLog { get; set; }

        [DataMember]
        public byte DeviceAddress { get; set; }

        [DataMember]
        public DeviceType DeviceType { get; set; }

        public SerializableEventLog(EventLog eventLog, Device device)
        {
            EventLog = eventLog;
            DeviceAddress = device.Address;
            DeviceType = device.Settings.DevInfo.DeviceType;
        }
    }

    public class EventLogSerializer : FileSerializer<SerializableEventLog>
    {
    }
}
