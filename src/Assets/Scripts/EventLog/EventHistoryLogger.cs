using System.Collections.Generic;
using TellaDor.Serialization;

namespace TellaDor.EventLog
{
    /// <summary>What happened in the exercise, kept for its results: the infractions, the events and the breakdowns.</summary>
    public class EventHistoryLogger
    {
        public List<HistoryLog> infractionHistoryLog = new List<HistoryLog>();
        public List<EventHistory> eventHistoryLog = new List<EventHistory>();
        public List<EventHistory> breakdownHistoryLog = new List<EventHistory>();
    }
}
