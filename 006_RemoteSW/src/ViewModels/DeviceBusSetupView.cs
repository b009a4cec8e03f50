/*
 * The bus setup tab's view of a device's bus setup: the 16-byte mask of devices on the bus
 * (bit b of byte k is bus address 8k+b+1) as one flag per address, index 0 for address 1, and the
 * setup object itself for the other fields.
 */
using System.Collections.ObjectModel;
using ZensaVel;

namespace RemoteSW.ViewModels
{
    public class DeviceBusSetupView
    {
        private const int Addresses = 128;

        public DeviceBusSetup Setup { get; private set; }

        public ObservableCollection<bool> BusDevices { get; private set; }

        public DeviceBusSetupView(DeviceSettings settings)
        {
            CommandModuleSettings moduleSettings = settings as CommandModuleSettings;
            Setup = moduleSettings != null ? moduleSettings.DevBusSetup : null;
            BusDevices = new ObservableCollection<bool>();
            byte[] mask = Setup is DeviceBusSetupTelrovex ? ((DeviceBusSetupTelrovex)Setup).BusDevices
                : Setup is DeviceBusSetupMultisenseDisplay ? ((DeviceBusSetupMultisenseDisplay)Setup).BusDevices : null;
            for (int i = 0; i < Addresses; i++)
            {
                BusDevices.Add(mask != null && i / 8 < mask.Length && (mask[i / 8] & (1 << (i % 8))) != 0);
            }
        }
    }
}
