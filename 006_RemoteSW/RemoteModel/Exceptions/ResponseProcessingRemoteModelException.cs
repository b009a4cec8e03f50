/*
 * A device or display answered, but the answer was a refusal or could not be decoded (a wrong PIN when connecting).
 */
using System;

namespace RemoteModel.Exceptions
{
    public class ResponseProcessingRemoteModelException : Exception
    {
        public ResponseProcessingRemoteModelException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
