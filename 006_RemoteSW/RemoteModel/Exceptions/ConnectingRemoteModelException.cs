/*
 * The link could not be opened; Type tells which part refused.
 */
using System;

namespace RemoteModel.Exceptions
{
    public class ConnectingRemoteModelException : Exception
    {
        public enum ErrorType
        {
            /// <summary>
            /// The PCI session could not be opened.
            /// </summary>
            SessionException,
            /// <summary>
            /// The USB port could not be opened.
            /// </summary>
            USBIOException,
            /// <summary>
            /// Any other port, socket or Bluetooth failure.
            /// </summary>
            OtherPhysicalException
        }

        public ErrorType Type { get; private set; }

        public ConnectingRemoteModelException(ErrorType type, string message, Exception innerException = null)
            : base(message, innerException)
        {
            Type = type;
        }
    }
}
