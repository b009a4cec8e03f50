/*
 * Multisense event record whose event type, unlike the Telrovex one, can be reassigned after
 * construction.
 */
using System;

namespace ZensaVel
{
    public class MultisenseEventMsg : EventMsg
    {
        public MultisenseEventType MsgType { get; set; }

        public MultisenseEventMsg(DateTime eventDateTime, byte address, MultisenseEventType msgType, byte aux1, byte aux2, byte aux3)
            : base(address, aux1, aux2, aux3, eventDateTime)
        {
            this.MsgType = msgType;
        }

    }
}
