/*
 * E-mail settings with a server and four accounts, created already filled so that indexes 0 to 3
 * work at once. Equality compares the server first, then the accounts one by one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZensaVel
{
    /// <summary>
    /// Device email settings
    /// </summary>
    public class DeviceEmail
    {
        /// <summary>
        /// Number of available email accounts
        /// </summary>
        public const int NumberOfAccounts = 4;

        /// <summary>
        /// List of email accounts
        /// </summary>
        public Collection<DeviceEmailAccount> Account { get; set; }

        /// <summary>
        /// Email server
        /// </summary>
        public DeviceEmailServer Server { get; set; }

        /// <summary>
        /// Default object constructor
        /// </summary>
        public DeviceEmail()
        {
            // Each account is a separate new object with a null address and all flags false.
            Account = new Collection<DeviceEmailAccount>();
            for (int i = 0; i < NumberOfAccounts; i++)
            {
                Account.Add(new DeviceEmailAccount());
            }
            Server = new DeviceEmailServer();
        }
        public override bool Equals(object obj)
        {
            DeviceEmail comparee = obj as DeviceEmail;
            if (comparee == null)
            {
                return false;
            }
            // A server mismatch returns false without looking at the accounts.
            if (comparee.Server.Equals(this.Server))
            {
                var i = 0;
                // Accounts pair by index, so order matters: the same four addresses in another
                // order compare unequal.
                foreach (DeviceEmailAccount s in this.Account)
                {
                    if (!s.Equals(comparee.Account[i++]))
                    {
                        return false;
                    }
                }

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
