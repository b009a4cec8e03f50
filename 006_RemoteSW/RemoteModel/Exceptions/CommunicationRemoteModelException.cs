/*
 * The link failed while an operation was running.
 */
using System;

namespace RemoteModel.Exceptions
{
    public class CommunicationRemoteModelException : Exception
    {
        public CommunicationRemoteModelException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
