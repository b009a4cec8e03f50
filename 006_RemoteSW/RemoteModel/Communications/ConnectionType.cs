/*
 * Physical links the user can pick. The value is stored as a number in Settings.xml, so the order
 * stays.
 */
namespace RemoteModel.Communications
{
    public enum ConnectionType
    {
        Serial,
        USB,
        EthernetConverter,
        Bluetooth
    }
}
