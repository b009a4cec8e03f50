/*
 * The part the PC plays on a link.
 */
namespace RemoteModel.Core
{
    public enum EndPointType
    {
        /// <summary>
        /// The PC polls the ZensaVel bus itself (serial, Ethernet converter, Bluetooth).
        /// </summary>
        Master,
        /// <summary>
        /// The PC is a client of a display's PCI session (USB, Ethernet with a PIN).
        /// </summary>
        Client
    }
}
