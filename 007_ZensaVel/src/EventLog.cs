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
        public List<EventMsg> EventsCollection {set; get;}

        public bool AreEvents
        {
            get { return EventsCollection.Count > 0; }
        }

        public DateTime StartDateTime { get; set; }

        public EventLog()
        {
            this.EventsCollection = new List<EventMsg>();
        }

        public void ClearList()
        {
            EventsCollection.Clear();
        }
        
        /// <summary>
        /// Duplicates are kept and null is accepted, since List.Add checks for neither.
        /// </summary>
        public void AddEventMsg(EventMsg eventMsg)
        {
            this.EventsCollection.Add(eventMsg);
        }
    }
}
