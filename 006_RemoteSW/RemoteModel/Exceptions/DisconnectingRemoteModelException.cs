/*
 * The link could not be closed cleanly.
 */
using System;

namespace RemoteModel.Exceptions
{
    public class DisconnectingRemoteModelException : Exception
    {
        public DisconnectingRemoteModelException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
