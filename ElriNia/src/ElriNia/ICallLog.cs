/*
 * Call-log contract keyed by User: fetch, add, remove and update LogEntry items, plus a
 * CallLogChanged event.
 */
namespace ElriNia {
  public interface ICallLog {
    string User { get; set; }

    bool IsConnected { get; }

    LogEntry[] FetchEntries();

    void AddEntry(LogEntry entry);

    void RemoveEntry(LogEntry entry);

    void UpdateEntry(LogEntry entry);

    void Release();

    event CallLogEvent CallLogChanged;
  }
}
