/*
 * Base for device event records: a time, an address and three auxiliary bytes. All are set once by
 * the constructor and are read-only afterwards through private setters.
 */
using System;

namespace ZensaVel
{
    public abstract class EventMsg
    {
        public DateTime EventDateTime { get; private set; }

        public byte Address { get; private set; }

        public byte Aux1 { get; private set; }

        public byte Aux2 { get; private set; }

        public byte Aux3 { get; private set; }

        /// <summary>
        /// Takes the time last, while both subclasses take it first and reorder it when calling
        /// this constructor.
        /// </summary>
        public EventMsg(byte address, byte aux1, byte aux2, byte aux3, DateTime eventDateTime)
        {
            this.Address = address;
            this.Aux1 = aux1;
            this.Aux2 = aux2;
            this.Aux3 = aux3;
            this.EventDateTime = eventDateTime;

        }
        
    }
}
