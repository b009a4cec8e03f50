/*
 * Event data that carries a single message string, with equality defined by that string.
 */
using System;

namespace RemoteSW.ViewModels
{
    /// <summary>
    /// Description: A class of general purpose used to send Message Events types
    /// that contains a string of a message available as Message Property.
    /// </summary>
	public class MessageEventArgs : EventArgs
	{
		/// <summary>
		/// Set only in the constructor, so the message never changes after the event args are
		/// created.
		/// </summary>
		public string Message { get; private set; }

        /// <summary>
        /// Constructor for the custom Event Args of Messages Evetns.
        /// </summary>
        /// <param name="message"></param>
		public MessageEventArgs(string message)
		{		
			Message = message;
		}

        /// <summary>
        /// Method to evaluate if the Messages are the same.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equal only to another MessageEventArgs, or a subclass, whose Message matches by
            // ordinal string comparison; two null messages count as equal.
            MessageEventArgs other = obj as MessageEventArgs;
            return other != null && other.Message == this.Message;
        }

        /// <summary>
        /// Overriden Method to evalute the hashing of the Error Message Event Args.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return Message == null ? 0 : Message.GetHashCode();
        }
	}
}
