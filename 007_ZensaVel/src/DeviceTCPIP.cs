/*
 * Holds a device's network settings (MAC address text, TCP port, IP address, net mask and gateway)
 * and compares two sets field by field.
 */
using System;
using System.Net;

namespace ZensaVel
{
    public class DeviceTCPIP
    {
        public string MACAddress { get; set; }

        public int TCPPort { get; set; }

        public IPAddress IpAddress { get; set; }

        public IPAddress NetMask { get; set; }

        public IPAddress Gateway { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            DeviceTCPIP device = obj as DeviceTCPIP;
            if (device == null)
                return false;
            // The MAC text is compared case-sensitively, so the same address written in upper and
            // lower case counts as different.
            if (string.Compare(this.MACAddress, device.MACAddress) == 0 &&
                this.AreIPAddressEqual(this.IpAddress, device.IpAddress) &&
                this.AreIPAddressEqual(this.Gateway, device.Gateway) &&
                this.AreIPAddressEqual(this.NetMask, device.NetMask) &&
                this.TCPPort == device.TCPPort)
                return true;
            return false;
        }

        private bool AreIPAddressEqual(IPAddress ip1, IPAddress ip2)
        {
            // Object.Equals treats two nulls as equal and one null as unequal; otherwise it defers
            // to IPAddress.Equals, which compares the address values.
            if (Object.Equals(ip1, ip2))
                return true;
            return false;
        }

        public override int GetHashCode() { return TCPPort ^ (IpAddress == null ? 0 : IpAddress.GetHashCode()) ^ (NetMask == null ? 0 : NetMask.GetHashCode()) ^ (Gateway == null ? 0 : Gateway.GetHashCode()); }

        #endregion
    } 
}
