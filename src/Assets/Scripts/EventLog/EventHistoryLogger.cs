/*
 * Holds the session's infraction, event and breakdown histories as public lists that start empty.
 */
using System.Collections.Generic;
using TellaDor.Serialization;

namespace TellaDor.EventLog
{
    public class EventHistoryLogger
    {
        public List<HistoryLog> infractionHistoryLog = new List<HistoryLog>();
        public List<EventHistory> eventHistoryLog = new List<EventHistory>();
        public List<EventHistory> breakdownHistoryLog = new List<EventHistory>();
    }
}
