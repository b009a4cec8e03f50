/*
 * Bus setup for Multisense command modules that extends the display bus setup with a poll timeout,
 * looped bus, legacy time sync and secondary-CM flags. Equality compares every setting and both
 * device arrays.
 */
namespace ZensaVel
{
    /// <summary>
    /// Device bus setup settings specific for multisnese devices
    /// </summary>
    public class DeviceBusSetupMultisenseCMD : DeviceBusSetupMultisenseDisplay
    {
        /// <summary>
        /// Gets or sets the poll timeout, not used in multisense command modules
        /// </summary>
        public int PollTimeout
        {
            get;
            set;
        } = 0;

        /// <summary>
        /// Gets or sets a value indicating whether loop diagoniser is on
        /// </summary>
        public bool LoopedBus
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether legacy time sync is on
        /// </summary>
        public bool LegacyTimeSync
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether command module is master
        /// </summary>
        public bool SecondaryCM
        {
            get;
            set;
        }

        /// <summary>
        /// Over
        /// </summary>
        /// <param name="obj">anonymous thing</param>
        /// <returns>compare result</returns>
        public override bool Equals(object obj)
        {
            DeviceBusSetupMultisenseCMD comparee = obj as DeviceBusSetupMultisenseCMD;
            if (comparee == null)
            {
                return false;
            }

            // All five scalar settings, including the inherited SNPlusLoopedBus, must match before
            // either array is walked.
            if (comparee.SNPlusLoopedBus == this.SNPlusLoopedBus && comparee.LegacyTimeSync == this.LegacyTimeSync && comparee.SecondaryCM == this.SecondaryCM && comparee.PollTimeout == this.PollTimeout && comparee.LoopedBus == this.LoopedBus)
            {
                // Bytes are compared position by position over this instance's length, which is 16
                // from the base constructor. The first differing slot, for example BusDevices[3]
                // holding 34 against 0, returns false.
                for (int i = 0; i < this.BusDevices.Length; i++)
                {
                    if (BusDevices[i] != comparee.BusDevices[i])
                    {
                        return false;
                    }
                }

                // Cluster devices get the same slot-by-slot check, so order matters: the same
                // addresses in other slots compare unequal.
                for (int i = 0; i < this.ClusterDevices.Length; i++)
                {
                    if (ClusterDevices[i] != comparee.ClusterDevices[i])
                    {
                        return false;
                    }
                }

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
            return base.GetHashCode();
        }
    }
}
