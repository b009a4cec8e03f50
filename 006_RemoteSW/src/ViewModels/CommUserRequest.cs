/*
 * Requests the communication settings view model raises while connecting: a PIN prompt, a wait
 * cursor for a legacy link, and the Bluetooth search state.
 */
namespace RemoteSW.ViewModels
{
    public enum CommUserRequest
    {
        None,
        LegacyConnection,
        USBConnectionPassword,
        EthConnectionPassword,
        SearchingBluetooth,
        FoundBluetooth
    }
}
