/*
 * Carries one whole frame that went over the link, as its bytes.
 */
using System;

namespace RemoteModel.Communications
{
    public class MessageExchangedEventArgs : EventArgs
    {
        public byte[] Message { get; private set; }

        public MessageExchangedEventArgs(byte[] message)
        {
            Message = message;
        }
    }
}
