/*
 * Action settings for Telrovex devices, on top of the inherited latching-faults flag. It holds
 * byte values for remote isolate, reset and day/night, each paired with a bool flag. It also holds
 * flags for programmed isolate, latching alarms, cascading alarms and networking faults. Equals
 * compares all eleven values.
 */
using System;

namespace ZensaVel
{
    /// <summary>
    /// Device actions class specific for telrovex devices
    /// </summary>
    public class DeviceActionsTelrovex : DeviceActions
    {
        /// <summary>
        /// Gets or sets the remote isolate
        /// </summary>
        public Byte RemoteIsolate { get; set; }

        /// <summary>
        /// Gets or sets the remote reset
        /// </summary>
        public Byte RemoteReset { get; set; }

        /// <summary>
        /// Gets or sets the remote day / night
        /// </summary>
        public Byte RemoteDayNight { get; set; }

        /// <summary>
        /// Gets or sets the remote isolate
        /// </summary>
        public bool IsRemoteIsolate { get; set; }

        /// <summary>
        /// Gets or sets the remote reset
        /// </summary>
        public bool IsRemoteReset { get; set; }

        /// <summary>
        /// Gets or sets the remote day / night
        /// </summary>
        public bool IsRemoteDayNight { get; set; }

        /// <summary>
        /// Gets or sets the programmed isolate
        /// </summary>
        public bool ProgrammedIsolate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether device should show latching alarms
        /// </summary>
        public bool LatchingAlarms { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether device should fire a cascadin g alarm
        /// </summary>
        public bool CascadingAlarms { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether device should report faults on networking
        /// </summary>
        public bool NetworkingFaults { get; set; }

        /// <summary>
        /// Over
        /// </summary>
        /// <param name="obj">anonymous thing</param>
        /// <returns>compare result</returns>
        public override bool Equals(object obj)
        {
            DeviceActionsTelrovex comparee = obj as DeviceActionsTelrovex;
            if (comparee == null)
            {
                return false;
            }

            // All eleven fields, including the inherited LatchingFaults, must match, and && stops
            // at the first mismatch. The byte and the bool for a remote function are compared
            // separately, so RemoteReset 2 with IsRemoteReset false differs from RemoteReset 2
            // with IsRemoteReset true.
            if (this.LatchingFaults == comparee.LatchingFaults && this.CascadingAlarms == comparee.CascadingAlarms && this.NetworkingFaults == comparee.NetworkingFaults
                && this.LatchingAlarms == comparee.LatchingAlarms && this.RemoteIsolate == comparee.RemoteIsolate && this.RemoteReset == comparee.RemoteReset && this.RemoteDayNight == comparee.RemoteDayNight
                && this.IsRemoteIsolate == comparee.IsRemoteIsolate && this.IsRemoteReset == comparee.IsRemoteReset && this.IsRemoteDayNight == comparee.IsRemoteDayNight && this.ProgrammedIsolate == comparee.ProgrammedIsolate)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// OVERRIDE
        /// </summary>
        /// <returns>The overriden integer</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = (hash * 31) + this.LatchingFaults.GetHashCode();
                hash = (hash * 31) + this.CascadingAlarms.GetHashCode();
                hash = (hash * 31) + this.NetworkingFaults.GetHashCode();
                hash = (hash * 31) + this.LatchingAlarms.GetHashCode();
                hash = (hash * 31) + this.RemoteIsolate.GetHashCode();
                hash = (hash * 31) + this.RemoteReset.GetHashCode();
                hash = (hash * 31) + this.RemoteDayNight.GetHashCode();
                hash = (hash * 31) + this.IsRemoteIsolate.GetHashCode();
                hash = (hash * 31) + this.IsRemoteReset.GetHashCode();
                hash = (hash * 31) + this.IsRemoteDayNight.GetHashCode();
                hash = (hash * 31) + this.ProgrammedIsolate.GetHashCode();
                return hash;
            }
        }
    }
}
