/*
 * Keeps an in-memory list of call log entries, mirrors changes to an optional LogProvider and
 * raises events when entries are added, removed or archived. addEntry and removeEntry change the
 * list first, then tell the provider, then notify subscribers. putEntry fills the list without
 * calling the provider, so a provider reading its own file can rebuild a log without writing each
 * entry back. archive moves a date range of entries into a CSV file, optionally zipping their
 * recordings beside it. It then removes those entries and asks the provider to save what remains.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace   CtiClientCommon
{
  public class CallLog
  {
    /// <summary>
    /// Backing delegates for the three events; each is null while nobody subscribes, which is why
    /// every raise below checks for null first.
    /// </summary>
    private EntryAddedEvent m_entryAdded;
    private EntryRemovedEvent m_entryRemoved;
    private ArchiveCompleteEvent m_archiveComplete;
    /// <summary>
    /// Live list in insertion order; LogEntries returns this same list rather than a copy, and
    /// Entries enumerates it directly.
    /// </summary>
    protected internal List<LogEntry> m_entries;
    /// <summary>
    /// May be null, in which case changes stay in memory only.
    /// </summary>
    protected internal LogProvider m_provider;
    /// <summary>
    /// Location the provider loads from and saves to; the XML provider opens it as a file path in
    /// addEntry.
    /// </summary>
    protected internal string m_uri;
    protected internal bool archiving;

    public event EntryAddedEvent EntryAdded
    {
      // Lock-free subscribe: combine with the delegate just read and swap it in only if the field
      // still holds that delegate; if another thread changed it meanwhile, CompareExchange returns
      // the newer value and the loop retries with it.
      add
      {
        EntryAddedEvent current = this.m_entryAdded;
        EntryAddedEvent previous;
        do
        {
          previous = current;
          EntryAddedEvent combined = (EntryAddedEvent) Delegate.Combine(previous, value);
          current = System.Threading.Interlocked.CompareExchange(ref this.m_entryAdded, combined, previous);
        }
        while ((object) current != (object) previous);
      }
      // Same retry loop using Delegate.Remove; removing a handler that isn't subscribed leaves the
      // field as it was.
      remove
      {
        EntryAddedEvent current = this.m_entryAdded;
        EntryAddedEvent previous;
        do
        {
          previous = current;
          EntryAddedEvent combined = (EntryAddedEvent) Delegate.Remove(previous, value);
          current = System.Threading.Interlocked.CompareExchange(ref this.m_entryAdded, combined, previous);
        }
        while ((object) current != (object) previous);
      }
    }

    public event EntryRemovedEvent EntryRemoved
    {
      // Same compare-and-swap pattern as EntryAdded.
      add
      {
        EntryRemovedEvent current = this.m_entryRemoved;
        EntryRemovedEvent previous;
        do
        {
          previous = current;
          EntryRemovedEvent combined = (EntryRemovedEvent) Delegate.Combine(previous, value);
          current = System.Threading.Interlocked.CompareExchange(ref this.m_entryRemoved, combined, previous);
        }
        while ((object) current != (object) previous);
      }
      remove
      {
        EntryRemovedEvent current = this.m_entryRemoved;
        EntryRemovedEvent previous;
        do
        {
          previous = current;
          EntryRemovedEvent combined = (EntryRemovedEvent) Delegate.Remove(previous, value);
          current = System.Threading.Interlocked.CompareExchange(ref this.m_entryRemoved, combined, previous);
        }
        while ((object) current != (object) previous);
      }
    }

    public event ArchiveCompleteEvent ArchiveComplete
    {
      // Same compare-and-swap pattern as EntryAdded.
      add
      {
        ArchiveCompleteEvent current = this.m_archiveComplete;
        ArchiveCompleteEvent previous;
        do
        {
          previous = current;
          ArchiveCompleteEvent combined = (ArchiveCompleteEvent) Delegate.Combine(previous, value);
          current = System.Threading.Interlocked.CompareExchange(ref this.m_archiveComplete, combined, previous);
        }
        while ((object) current != (object) previous);
      }
      remove
      {
        ArchiveCompleteEvent current = this.m_archiveComplete;
        ArchiveCompleteEvent previous;
        do
        {
          previous = current;
          ArchiveCompleteEvent combined = (ArchiveCompleteEvent) Delegate.Remove(previous, value);
          current = System.Threading.Interlocked.CompareExchange(ref this.m_archiveComplete, combined, previous);
        }
        while ((object) current != (object) previous);
      }
    }

    public virtual    string Moniker
    {
      get
      {
        return m_uri;
      }
    }

    public virtual    System.Collections.IEnumerator Entries
    {
      get
      {
        return m_entries.GetEnumerator();
      }
    }

    public virtual    int NumEntries
    {
      get
      {
        return m_entries.Count;
      }
    }

    public virtual    bool Archiving
    {
      get
      {
        return archiving;
      }
    }

    public virtual List<LogEntry> LogEntries
    {
      get
      {
        return m_entries;
      }
    }

    public    CallLog(LogProvider provider, string url)
    {
      m_entries = new List<LogEntry>();
      m_provider = provider;
      m_uri = url;
    }

    /// <summary>
    /// The entry is listed before the provider is called, so a provider that falls back to a full
    /// save writes it too; subscribers run last and see it already in the list.
    /// </summary>
    public virtual    void  addEntry(LogEntry entry)
    {
      m_entries.Add(entry);
      if (m_provider != null) 
      {
        m_provider.addEntry(this,   entry);
      }
      if (m_entryAdded != null) 
      {
        m_entryAdded(entry);
      }
    }

    /// <summary>
    /// Adds and notifies without touching the provider; the XML loader uses this while reading a
    /// file.
    /// </summary>
    protected internal virtual    void  putEntry(LogEntry entry)
    {
      m_entries.Add(entry);
      if (m_entryAdded != null) 
      {
        m_entryAdded(entry);
      }
    }

    /// <summary>
    /// Only creates an entry; it isn't part of the log until passed to addEntry.
    /// </summary>
    public virtual    LogEntry newEntry()
    {
      return new LogEntry();
    }

    public virtual    void  removeEntry(LogEntry entry)
    {
      // Removes the first matching entry, tells the provider, then handles the recording before
      // EntryRemoved is raised.
      m_entries.Remove(entry);
      if (m_provider != null) 
      {
        m_provider.removeEntry(this,   entry);
      }
      // A recording that still exists is deleted from disk; a path that no longer exists is
      // cleared on the entry instead, so subscribers see AudioFile as null.
      if (entry.AudioFile != null && entry.AudioFile.Length > 0)
      {
        System.IO.FileInfo audioFile = new System.IO.FileInfo(entry.AudioFile);
        if (File.Exists(audioFile.FullName))
        {
          File.Delete(audioFile.FullName);
        }
        else
        {
          entry.AudioFile = null;
        }
      }
      if (m_entryRemoved != null) 
      {
        m_entryRemoved(entry);
      }
    }

    public virtual    void  removeEntryAt(int idx)
    {
      // Indexes at or past the end are ignored.
      if (idx < m_entries.Count) 
      {
        LogEntry entry = (LogEntry) m_entries[idx];
        removeEntry(entry);
      }
    }

    public virtual    int archive(System.IO.FileInfo file, System.DateTime start, System.DateTime end, bool zipRecordings, IProgress progress)
    {
      List<LogEntry> archiveList = new List<LogEntry>();
      LogEntry entry;
      int i;
      int archivedItems = 0;
      Console.Error.WriteLine("Archiving Calls from " + start.ToString("r") + " to " + end.ToString("r"));
      archiving = true;
      for (i = 0; i < m_entries.Count; i++)
      {
        entry = m_entries[i];
        // Compares calendar days only, both ends inclusive: with start 3 Jan 15:00 and end 5 Jan
        // 09:00, entries from 3, 4 and 5 Jan at any hour are chosen.
        if (start.Date.CompareTo(entry.Date.Date) <= 0)
        {
          if (end.Date.CompareTo(entry.Date.Date) >= 0)
          {
            archiveList.Add(entry);
          }
        }
      }
      // The returned count is fixed here, before any entry is removed.
      archivedItems = archiveList.Count;
      if (archiveList.Count > 0)
      {
        if (progress != null)
        {
          progress.setRange(0, archiveList.Count);
          progress.Visible = true;
        }
        try
        {
          // The CSV file is overwritten in the system default encoding, with the schema line
          // written first.
          StreamWriter output = new StreamWriter(file.FullName, false, Encoding.Default);
          StreamWriter writer = new StreamWriter(output.BaseStream, output.Encoding);
          string crlf = Environment.NewLine;
          ICSharpCode.SharpZipLib.Zip.ZipOutputStream zip = null;
          string fileName = null;
          string buffer = null;
          if (crlf == null)
          {
            crlf = "\n";
          }
          writer.Write(LogEntry.CSVSchema);
          Console.Error.WriteLine("Archiving records...");
          writer.Write(crlf);
          for (i = 0; i < archiveList.Count; i++)
          {
            entry = archiveList[i];
            buffer = entry.toCSVString(zipRecordings);
            writer.Write(buffer);
            writer.Write(crlf);
            if (entry.AudioFile != null)
            {
              if (zipRecordings)
              {
                FileInfo wavFile = new FileInfo(entry.AudioFile);
                if (File.Exists(wavFile.FullName))
                {
                  // The zip is opened lazily on the first recording that exists on disk, so an
                  // archive with no recordings creates no zip file.
                  if (zip == null)
                  {
                    fileName = file.FullName;
                    // The archive's extension is swapped for .zip, e.g. calls.csv becomes
                    // calls.zip; a name with no dot gets .zip appended, and an older zip of that
                    // name is deleted first.
                    int index = fileName.LastIndexOf('.');
                    if (index > 0)
                    {
                      fileName = fileName.Substring(0, index) + ".zip";
                    }
                    else
                    {
                      fileName = fileName + ".zip";
                    }
                    FileInfo zipFile = new FileInfo(fileName);
                    if (File.Exists(zipFile.FullName))
                    {
                      File.Delete(zipFile.FullName);
                    }
                    zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(new FileStream(fileName, FileMode.Create));
                    zip.SetLevel(6);
                  }
                  addFileToZip(zip, wavFile);
                }
              }
            }
            // Removing the entry also deletes its recording, which by now has been copied into the
            // zip when zipping is on.
            removeEntry(entry);
            if (progress != null)
            {
              progress.bumpProgress(1);
            }
          }
          writer.Flush();
          writer.Close();
          if (zip != null)
          {
            // Finish writes the zip's central directory, without which the zip can't be read.
            zip.Finish();
            zip.Close();
          }
          archiveList.Clear();
        }
        catch (Exception e)
        {
          // Any failure while writing is rethrown as an IOException carrying only the original
          // message.
          throw new System.IO.IOException("Archive Call Log: " + e.Message);
        }
        if (progress != null)
        {
          progress.Visible = false;
        }
        if (m_provider != null)
        {
          // The provider's copy is rewritten once with the remaining entries, after the per-entry
          // removals above.
          m_provider.save(this, m_uri);
        }
      }
      archiving = false;
      if (m_archiveComplete != null) 
      {
        // Raised even when no entry fell in the range.
        m_archiveComplete();
      }
      return archivedItems;
    }

    internal virtual    void  addFileToZip(ICSharpCode.SharpZipLib.Zip.ZipOutputStream zip, System.IO.FileInfo file)
    {
      // A missing file is skipped silently.
      if (File.Exists(file.FullName))
      {
        try
        {
          ICSharpCode.SharpZipLib.Checksum.Crc32 crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
          FileStream fis = File.OpenRead(file.FullName);
          // The whole recording is read into memory so its size and CRC can be set on the zip
          // entry before PutNextEntry writes the header.
          byte[] buffer = new byte[fis.Length];
          fis.Read(buffer, 0, buffer.Length);
          // Named by the bare file name without its folder, and stamped with the current time
          // rather than the file's own.
          ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(file.Name);
          entry.DateTime = System.DateTime.Now;
          entry.Size = fis.Length;
          fis.Close();
          crc.Reset();
          crc.Update(buffer);
          entry.Crc = crc.Value;
          zip.PutNextEntry(entry);
          zip.Write(buffer, 0, buffer.Length);
        }
        catch (Exception e)
        {
          throw new System.IO.IOException("addFileToZip: " + e.Message);
        }
      }
    }

    public delegate void ArchiveCompleteEvent();

    public delegate void EntryAddedEvent(LogEntry entry);

    public delegate void EntryRemovedEvent(LogEntry entry);

    public delegate void EntryUpdatedEvent(LogEntry entry);
  }
}
