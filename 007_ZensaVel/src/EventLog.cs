/*
 * Collects event messages in a list in the order they are added, with a start time that the caller
 * sets.
 */
using System;
using System.Collections.Generic;

namespace ZensaVel
{
    public class EventLog
    {
        public List<EventMsg> Collection {set; get;}

        public DateTime StartDateTime { get; set; }

        public EventLog()
        {
            this.Collection = new List<EventMsg>();
        }

        public void ClearList()
        {
            Collection.Clear();
        }
        
        /// <summary>
        /// Duplicates are kept and null is accepted, since List.Add checks for neither.
        /// </summary>
        public void AddEventMsg(EventMsg eventMsg)
        {
            this.Collection.Add(eventMsg);
        }
    }
}
