/*
 * Finds the USB devices with a given vendor and product id that Windows shows as COM ports. It
 * reads the device registry: Enum\USB\VID_xxxx&PID_yyyy holds each device ever attached with its
 * friendly name and port, and HARDWARE\DEVICEMAP\SERIALCOMM lists the ports present now. Other
 * systems have no such registry, so there the list is empty.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace RemoteModel.Communications
{
    public static class USBClass
    {
        public class DeviceProperties
        {
            public string FriendlyName { get; set; }
            public string COMPort { get; set; }
        }

        /// <param name="presentOnly">Leave out devices whose port is not there now.</param>
        public static DeviceProperties[] GetUSBDevices(uint vendorID, uint productID, bool presentOnly)
        {
            List<DeviceProperties> devices = new List<DeviceProperties>();
            if (!OperatingSystem.IsWindows())
            {
                return devices.ToArray();
            }

            string key = string.Format(@"SYSTEM\CurrentControlSet\Enum\USB\VID_{0:X4}&PID_{1:X4}", vendorID, productID);
            List<string> presentPorts = new List<string>();
            using (RegistryKey serialComm = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
            {
                if (serialComm != null)
                {
                    foreach (string name in serialComm.GetValueNames())
                    {
                        presentPorts.Add(serialComm.GetValue(name) as string);
                    }
                }
            }
            using (RegistryKey usbKey = Registry.LocalMachine.OpenSubKey(key))
            {
                if (usbKey == null)
                {
                    return devices.ToArray();
                }
                foreach (string instance in usbKey.GetSubKeyNames())
                {
                    using (RegistryKey instanceKey = usbKey.OpenSubKey(instance))
                    using (RegistryKey parameters = usbKey.OpenSubKey(instance + @"\Device Parameters"))
                    {
                        string port = parameters == null ? null : parameters.GetValue("PortName") as string;
                        if (port == null || (presentOnly && !presentPorts.Contains(port)))
                        {
                            continue;
                        }
                        string name = instanceKey.GetValue("FriendlyName") as string;
                        devices.Add(new DeviceProperties { FriendlyName = name ?? port, COMPort = port });
                    }
                }
            }
            return devices.ToArray();
        }
    }
}
