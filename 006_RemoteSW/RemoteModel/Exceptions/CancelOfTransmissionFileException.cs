/*
 * A file transfer ended because the user or the device cancelled it.
 */
using System;

namespace RemoteModel.Exceptions
{
    public class CancelOfTransmissionFileException : Exception
    {
        public CancelOfTransmissionFileException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
