/*
 * Thrown by the frame readers when a frame is too short or a field is not lowercase ASCII hex.
 */
using System;

namespace ZensaVel
{
    public class ZentaRexException : Exception
    {
        public ZentaRexException(string message)
            : base(message)
        {
        }
    }
}
