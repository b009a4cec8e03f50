/*
 * No answer came within the time allowed.
 */
using System;

namespace RemoteModel.Exceptions
{
    public class TimeoutRemoteModelException : Exception
    {
        public TimeoutRemoteModelException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
