/*
 * Sending side of device e-mail: a source address and the server's IP address, with equality over
 * both.
 */
using System;
using System.Net;

namespace ZensaVel
{
    /// <summary>
    /// Device email server
    /// </summary>
    public class DeviceEmailServer
    {

        /// <summary>
        /// Source email address
        /// </summary>
        public String SourceAddress { get; set; }

        /// <summary>
        /// Server ip address
        /// </summary>
        public IPAddress IpServer { get; set; }
        public override bool Equals(object obj)
        {
            DeviceEmailServer comparee = obj as DeviceEmailServer;
            if (comparee == null)
            {
                return false;
            }
            // The unqualified Equals is the static object.Equals: two null IPs match, one null
            // does not, and otherwise IPAddress compares by value.
            if (String.Compare(this.SourceAddress, comparee.SourceAddress) == 0 && Equals(this.IpServer, comparee.IpServer))
            {
                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
