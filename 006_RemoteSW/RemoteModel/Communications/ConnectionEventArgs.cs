/*
 * Tells listeners whether the link is now open.
 */
using System;

namespace RemoteModel.Communications
{
    public class ConnectionEventArgs : EventArgs
    {
        public bool IsConnected { get; private set; }

        public ConnectionEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }
    }
}
