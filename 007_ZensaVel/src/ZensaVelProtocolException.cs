/*
 * Thrown when a frame does not fit the protocol version in use or a field holds a value the
 * protocol does not allow.
 */
using System;

namespace ZensaVel
{
    public class ZensaVelProtocolException : Exception
    {
        public ZensaVelProtocolException(string message)
            : base(message)
        {
        }
    }
}
