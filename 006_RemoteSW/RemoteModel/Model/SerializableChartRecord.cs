/*
 * Chart record file (.rcw): a detector's chart record with the detector's address and text.
 */
using System.Runtime.Serialization;
using ZensaVel;

namespace RemoteModel.Model
{
    [DataContract]
    public class SerializableChartRecord
    {
        [DataMember]
        public ChartRecord Chart { get; set; }

        [DataMember]
        public byte DeviceAddress { get; set; }

        [DataMember]
        public string DeviceDescription { get; set; }

        /// <summary>
        /// Used only when a record is made for saving. DataContractSerializer fills the three
        /// members from the file without calling any constructor. The detector, its Settings and
        /// its DevInfo must not be null, or this throws NullReferenceException.
        /// </summary>
        public SerializableChartRecord(ChartRecord chart, Detector detector)
        {
            Chart = chart;
            DeviceAddress = detector.Address;
            DeviceDescription = detector.Settings.DevInfo.DeviceText;
        }
    }

    public class ChartRecordSerializer : FileSerializer<SerializableChartRecord>
    {
    }
}
