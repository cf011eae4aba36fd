using System;

namespace ElriNia
{
    /// <summary>
    /// This class defines the event parameters
    /// </summary>
    [Serializable]
    public class LogEventData
    {
        private LogEventType _eType;
        private LogEntry _entry;

        /// <summary>
        /// Describes the type of Log Event
        /// </summary>
        public LogEventType EventType
        {
            get { return _eType; }
            set { _eType = value; }
        }

        /// <summary>
        /// The entry effected or null in the case of other events
        /// </summary>
        public LogEntry Entry
        {
            get { return _entry; }
            set { _entry = value; }
        }

        /// <summary>
        /// CTOR for utility events
        /// </summary>
        /// <param name="eType"></param>
        public LogEventData(LogEventType eType, LogEntry entry)
        {
            // entry may be null for events that concern no single log entry. EventType is stored
            // as given.
            EventType = eType;
            Entry = entry;
        }
    }
}
