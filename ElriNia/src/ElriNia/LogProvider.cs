/*
 * Declares call-log storage: create a database, create, load, save or reload logs by URL, and edit
 * LogEntry items singly (bool result) or in bulk (int result).
 */
using System.Collections.Generic;
using TorvoTix.UdpEvent;

namespace ElriNia
{
    public interface LogProvider
    {
        int BulkInsert(CallLog log, List<LogEntry> entries);
        bool CreateDB(string path);
        CallLog newCallLog(string moniker);
        CallLog load(string url);
        void save(CallLog log, string url);
        bool addEntry(CallLog log, LogEntry entry);
        bool removeEntry(CallLog log, LogEntry entry);
        bool updateEntry(CallLog log, LogEntry entry);
        bool Reload(string url);
    }
}
