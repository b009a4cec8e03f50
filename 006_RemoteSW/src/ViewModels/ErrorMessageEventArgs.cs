/*
 * Carries a message for the error events raised by view models, with IsError defaulting to true.
 */
using System;

namespace RemoteSW.ViewModels
{
    /// <summary>
    /// Event handler for the error messages
    /// </summary>
    public class ErrorMessageEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public Boolean IsError { get; private set; }

        public ErrorMessageEventArgs(string message, Boolean isError = true)
        {
            Message = message;
            IsError = isError;
        }
        /// <summary>
        /// Equality looks at the message text only, so two arguments with the same text but
        /// different IsError values compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            //Null or other types are not equal, just check messages for equals
            ErrorMessageEventArgs other = obj as ErrorMessageEventArgs;
            if (other != null && other.Message == Message)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Message == null ? 0 : Message.GetHashCode();
        }
    }
}
