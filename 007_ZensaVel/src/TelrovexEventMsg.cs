/*
 * Telrovex event record: the shared EventMsg fields plus an event type that cannot change after
 * construction.
 */
using System;

namespace ZensaVel
{
    public class TelrovexEventMsg : EventMsg
    {
        public TelrovexEventType MsgType { get; private set; }

        public TelrovexEventMsg(DateTime eventDateTime, byte address, TelrovexEventType msgType, byte aux1, byte aux2, byte aux3)
            : base(address, aux1, aux2, aux3, eventDateTime)
        {
            this.MsgType = msgType;
        }
    }
}
