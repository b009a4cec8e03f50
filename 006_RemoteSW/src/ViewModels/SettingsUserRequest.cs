/*
 * Questions the device settings and firmware upgrade view models put to the user through their
 * UserRequest event; the view answers through UserRequestResponse.
 */
namespace RemoteSW.ViewModels
{
    public enum SettingsUserRequest
    {
        None,
        QueryPassword,
        DeleteOverheatingTable,
        DeleteStudDetectionFix,
        SetCoolingStatus,
        SaveParameters,
        LoadParameters,
        RebootDevice,
        JaltatoTest,
        UpgradeFirmware,
        CancelUpgradeFirmware
    }
}
