/*
 * Describes the link the core opened last: how, to what, and which devices answer on it.
 */
using System.Net;
using RemoteModel.Communications;

namespace RemoteModel.Core
{
    public class ConnectionInfo
    {
        /// <summary>
        /// Physical link. An Ethernet link to a display (ConnectEthernet) is EthernetConverter with
        /// EndPoint Client.
        /// </summary>
        public ConnectionType Type { get; set; }

        public EndPointType EndPoint { get; set; }

        /// <summary>
        /// Telrovex on a Master link, Multisense on a Client link.
        /// </summary>
        public DeviceConnection DeviceConnection { get; set; }

        /// <summary>
        /// Serial or USB port name, or Bluetooth device name.
        /// </summary>
        public string PortName { get; set; }

        public IPAddress IPAddress { get; set; }

        public int Port { get; set; }
    }
}
