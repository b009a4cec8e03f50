/*
 * Device layout file (.rl, .ral): the identity of each device in the repository, from which the
 * repository is rebuilt without a bus scan.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using ZensaVel;

namespace RemoteModel.Model
{
    [DataContract]
    public class SerializableLayout
    {
        [DataMember]
        public Collection<DeviceInfo> DevInfoCollection { get; set; }

        public SerializableLayout(Collection<DeviceInfo> devInfoCollection)
        {
            DevInfoCollection = devInfoCollection;
        }
    }

    public class LayoutSerializer : FileSerializer<SerializableLayout>
    {
    }
}
