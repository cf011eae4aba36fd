/*
 * Carries one queued log entry: the caller, numeric level, the moment it was raised and the text,
 * filled in by the four-argument constructor.
 */
using System;

namespace LogLibrary
{
    class LogInfo
    {
        public Caller Source;
        public int Level;
        public string Message;
        public DateTime TimeSpan;

        public LogInfo() { }

        public LogInfo(Caller source, int level, DateTime timespan, string message)
        {
            this.Source = source;
            this.Level = level;
            this.TimeSpan = timespan;
            this.Message = message;
        }
    }
}
