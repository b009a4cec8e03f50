/*
 * Writes one of the program's files as XML with the DataContractSerializer and reads it back. The
 * ZensaVel device model goes in as it is: every public ZensaVel class that can be built empty is
 * a known type, so a member declared abstract (DeviceInfo, the settings parts, ChartRecord) keeps
 * its class. Events, whose fields are set only by their constructors, and IP addresses go through
 * the small records below. The format is culture-independent.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using ZensaVel;

namespace RemoteModel.Model
{
    /// <summary>
    /// Declares no abstract members; each subclass only fixes T. Serialize and Deserialize each
    /// build a fresh serializer through CreateSerializer, so reading and writing always use the
    /// same known types and surrogates.
    /// </summary>
    public abstract class FileSerializer<T>
    {
        /// <summary>
        /// A static field of a generic class is held once for each T, so this list is built on the
        /// first use of each serializer subclass. Exception classes are left out, and
        /// GetConstructor(Type.EmptyTypes) finds public parameterless constructors only.
        /// </summary>
        private static readonly Type[] KnownTypes = typeof(Device).Assembly.GetExportedTypes()
            .Where(type => type.Namespace == "ZensaVel" && type.IsClass && !type.IsAbstract
                && !typeof(Exception).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            .ToArray();

        public void Serialize(string filePath, T content)
        {
            // File.Create replaces any file already at filePath. The using block closes the stream
            // even when WriteObject throws.
            using (FileStream stream = File.Create(filePath))
            {
                CreateSerializer().WriteObject(stream, content);
            }
        }

        public T Deserialize(string filePath)
        {
            using (FileStream stream = File.OpenRead(filePath))
            {
                // ReadObject checks the root element name against the contract of T, so a file of
                // another kind fails there with a SerializationException, not at the cast.
                return (T)CreateSerializer().ReadObject(stream);
            }
        }

        private static DataContractSerializer CreateSerializer()
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), KnownTypes);
            // Saved files hold events and addresses in the record shapes below, so reading them
            // needs this same provider.
            serializer.SetSerializationSurrogateProvider(new SurrogateProvider());
            return serializer;
        }

        /// <summary>
        /// Both event classes share this one contract. Multisense records which class to rebuild,
        /// and EventType is an int so that either enum fits in it.
        /// </summary>
        [DataContract(Name = "EventMsg")]
        private class EventRecord
        {
            [DataMember] public bool Multisense;
            [DataMember] public DateTime EventDateTime;
            [DataMember] public byte Address;
            [DataMember] public int EventType;
            [DataMember] public byte Aux1;
            [DataMember] public byte Aux2;
            [DataMember] public byte Aux3;
        }

        [DataContract(Name = "IPAddress")]
        private class IPAddressRecord
        {
            [DataMember] public string Address;
        }

        private class SurrogateProvider : ISerializationSurrogateProvider
        {
            public Type GetSurrogateType(Type type)
            {
                // Any class derived from EventMsg is mapped to the record, but only IPAddress
                // itself is mapped, not its subclasses.
                if (typeof(EventMsg).IsAssignableFrom(type))
                    return typeof(EventRecord);
                if (type == typeof(IPAddress))
                    return typeof(IPAddressRecord);
                return type;
            }

            public object GetObjectToSerialize(object obj, Type targetType)
            {
                TelrovexEventMsg telrovex = obj as TelrovexEventMsg;
                MultisenseEventMsg multisense = obj as MultisenseEventMsg;
                // Only these two event classes are converted. Any other object, including any
                // other EventMsg subclass, is returned unchanged.
                if (telrovex != null || multisense != null)
                {
                    EventMsg msg = (EventMsg)obj;
                    return new EventRecord
                    {
                        Multisense = multisense != null,
                        EventDateTime = msg.EventDateTime,
                        Address = msg.Address,
                        EventType = multisense != null ? (int)multisense.EventType : (int)telrovex.EventType,
                        Aux1 = msg.Aux1,
                        Aux2 = msg.Aux2,
                        Aux3 = msg.Aux3
                    };
                }
                if (obj is IPAddress)
                    return new IPAddressRecord { Address = obj.ToString() };
                return obj;
            }

            public object GetDeserializedObject(object obj, Type targetType)
            {
                EventRecord record = obj as EventRecord;
                if (record != null)
                {
                    // The event is rebuilt through its constructor, since its fields cannot be set
                    // afterwards. The stored int is cast back to the enum of the chosen class.
                    if (record.Multisense)
                        return new MultisenseEventMsg(record.EventDateTime, record.Address, (MultisenseEventType)record.EventType, record.Aux1, record.Aux2, record.Aux3);
                    return new TelrovexEventMsg(record.EventDateTime, record.Address, (TelrovexEventType)record.EventType, record.Aux1, record.Aux2, record.Aux3);
                }
                IPAddressRecord address = obj as IPAddressRecord;
                if (address != null)
                    return IPAddress.Parse(address.Address);
                return obj;
            }
        }
    }
}
