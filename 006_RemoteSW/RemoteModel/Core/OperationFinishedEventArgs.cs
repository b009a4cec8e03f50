/*
 * Names the core operation that ended and the exception that ended it, if any.
 */
using System;

namespace RemoteModel.Core
{
    public class OperationFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// The operation that ended, as it stood in CurrentState while it ran.
        /// </summary>
        public MainState Operation { get; private set; }

        /// <summary>
        /// Null when the operation ended well; otherwise one of the RemoteModel exceptions.
        /// </summary>
        public Exception Error { get; private set; }

        public bool IsFinishedCorrectly
        {
            get { return Error == null; }
        }

        public OperationFinishedEventArgs(MainState operation, Exception error = null)
        {
            Operation = operation;
            Error = error;
        }
    }
}
