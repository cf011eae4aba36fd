/*
 * Keeps an in-memory list of log entries tied to a URI, stamping the change time on each change
 * and raising events to listeners. Adding through addEntry or removing also forwards the change to
 * an optional provider. putEntry only updates the list and fires EntryAdded, so it suits entries
 * the provider already holds. Removing an entry also deletes its audio file from disk when that
 * file exists. Save hands the whole log to the provider and swallows any failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace ElriNia
{
	public class CallLog : System.MarshalByRefObject
	{
		public delegate void EntryAddedEvent(LogEntry entry);
		public event EntryAddedEvent EntryAdded;

		public delegate void EntryUpdatedEvent(LogEntry entry);

		public delegate void EntryRemovedEvent(LogEntry entry);
		public event EntryRemovedEvent EntryRemoved;

		/// <summary>
		/// LogEntries returns this same list, so callers can change it without updating
		/// m_changeTime or firing events.
		/// </summary>
		protected internal List<LogEntry> m_entries;
		protected internal LogProvider m_provider;
		protected internal string m_uri;
		protected internal System.DateTime m_changeTime;
		protected internal bool archiving;
		

		public virtual string Moniker
		{
			get { return m_uri; }
		}

		
		public virtual System.Collections.IEnumerator Entries
		{
			get { return m_entries.GetEnumerator(); }
		}

		
		public virtual int NumEntries
		{
			get { return m_entries.Count; }
		}

		
		public virtual bool Archiving
		{
			get { return archiving; }
			set { archiving = value; }
		}

		public virtual List<LogEntry> LogEntries
		{
			get { return m_entries; }
		}

		public System.DateTime LastUpdateTime
		{
			get { return m_changeTime; }
		}

		public CallLog(LogProvider provider, string url) 
		{
			m_entries = new List<LogEntry>();
			m_provider = provider;
			m_uri = url;	
			m_changeTime = System.DateTime.Now;	
		}
		
		
		public virtual void addEntry(LogEntry entry) 
		{
			// The list is updated first, so the log already contains the entry when the provider
			// is called.
			m_entries.Add(entry);
			m_changeTime = System.DateTime.Now;
			if (m_provider != null)
				m_provider.addEntry(this, entry);

			if (EntryAdded != null)
				EntryAdded(entry);
		}

		
		public virtual void putEntry(LogEntry entry)
		{
			m_changeTime = System.DateTime.Now;
			m_entries.Add(entry);
			if (EntryAdded != null)
				EntryAdded(entry);
		}

		
		public virtual LogEntry newEntry() 
		{
			return new LogEntry();
		}

		public virtual void removeEntry(LogEntry entry) 
		{
			m_changeTime = System.DateTime.Now;
			
			// If the entry is not in the list, the provider call, the file handling and
			// EntryRemoved still run.
			m_entries.Remove(entry);
			if (m_provider != null)
				m_provider.removeEntry(this, entry);

			// When the audio path is set but no file exists, the path is cleared; when the file is
			// deleted, the path is left as it was.
			if (!string.IsNullOrEmpty(entry.AudioFile))
			{
				FileInfo fi = new FileInfo(entry.AudioFile);
				if (File.Exists(fi.FullName))
				{
					File.Delete(fi.FullName);
				}
				else
				{
					entry.AudioFile = null;
				}
			}

			if (this.EntryRemoved != null)
				EntryRemoved(entry);
		}

		
		public virtual void removeEntryAt(int idx)
		{
			// An index at or past Count is ignored; for example, idx 5 on a log with 5 entries
			// does nothing.
			if (idx < m_entries.Count)
			{
				LogEntry entry = m_entries[idx];
				removeEntry(entry);
			}
		}

		
		public virtual void Save()
		{
			// Errors from the provider are swallowed, so the caller never learns that a save
			// failed.
			try
			{
				if (m_provider != null)
					m_provider.save(this, m_uri);
			}
			catch
			{}
		}
	}
}
