/*
 * Keeps an in-memory list of call log entries for one location. Each change stamps the change time
 * and raises EntryAdded or EntryRemoved. addEntry and removeEntry also pass the change to the
 * attached provider, while putEntry only fills memory, so a loader can fill the list from storage
 * without writing it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ElriNia
{
  public class CallLog: MarshalByRefObject
  {
    public delegate void EntryAddedEvent(LogEntry entry);
    public delegate void EntryRemovedEvent(LogEntry entry);
    public delegate void EntryUpdatedEvent(LogEntry entry);

    public event EntryAddedEvent   EntryAdded;
    public event EntryRemovedEvent EntryRemoved;

    /// <summary>
    /// This is the live list, and LogEntries hands it out directly, so the XML provider can trim it
    /// without removeEntry or events.
    /// </summary>
    protected internal List<LogEntry> m_entries;
    protected internal LogProvider m_provider;
    protected internal string      m_uri;
    protected internal DateTime    m_changeTime;
    protected internal Boolean     archiving = false;

    public CallLog(LogProvider provider, string url)
    {
      m_entries = new List<LogEntry>();
      m_provider = provider;
      m_uri = url;
      m_changeTime = DateTime.Now;
    }

    public virtual string Moniker
    {
      get { return m_uri; }
    }

    public virtual IEnumerator Entries
    {
      get
      { 
        return m_entries.GetEnumerator();
      }
    }

    public virtual int NumEntries 
    {
      get { return m_entries.Count; }
    }

    public virtual void addEntry(LogEntry entry)
    {
        m_entries.Add(entry);
        m_changeTime = DateTime.Now;
        // This runs after the Add, so a provider that decides by NumEntries already counts this
        // entry.
        if (m_provider != null) m_provider.addEntry(this, entry);
        if (EntryAdded != null) EntryAdded(entry);
    }

    public virtual void putEntry(LogEntry entry)
    {
        m_changeTime = DateTime.Now;
        this.m_entries.Add(entry);
        if(EntryAdded != null) EntryAdded(entry);
    }

    public virtual LogEntry newEntry()
    {
      return new LogEntry();
    }


    public virtual void removeEntry(LogEntry entry)
    {
        m_changeTime = DateTime.Now;
        this.m_entries.Remove(entry);
        if (m_provider != null) m_provider.removeEntry(this, entry);
        // Besides dropping the entry, this deletes its audio file from disk. If the file is
        // already gone, the entry's AudioFile is cleared instead.
        if (!String.IsNullOrEmpty(entry.AudioFile))
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(entry.AudioFile);
            if (System.IO.File.Exists(fi.FullName))
            {
                System.IO.File.Delete(fi.FullName);
            }
            else
                entry.AudioFile = null;
        }
        if(EntryRemoved != null) EntryRemoved(entry);
    }

    public virtual void removeEntryAt(int idx)
    {
      // Indices at or past Count are ignored. A valid index goes through removeEntry, so the
      // provider, audio file and event are all handled.
      if (idx < this.m_entries.Count)
      {
        LogEntry entry = this.m_entries[idx];
        removeEntry(entry);
      }
    }

    public virtual Boolean Reload() 
  {
    Boolean result = false;

    // The result is whatever the provider returns for the stored location.
    result = this.m_provider.Reload(this.m_uri);

    return result;
    }

    public virtual Boolean Archiving
    {
        get { return this.archiving; }
        set { this.archiving = value; }
    }

    public virtual List<LogEntry> LogEntries
    {
      get { return this.m_entries; }
    }

    public virtual void Save()
    {
        // Provider exceptions are swallowed, so the caller gets no sign of a failed save.
        try
        {
            if (this.m_provider != null) this.m_provider.save(this, this.m_uri);
        }
        catch { }
    }

  public DateTime LastUpdateTime
  {
    get { return m_changeTime; }
  }

  } // End: CallLog
}
