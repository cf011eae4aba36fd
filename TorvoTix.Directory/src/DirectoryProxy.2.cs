/*
 * DirectoryProxy wraps a connected ContactDirectory and keeps its own cached copies of the
 * entries, organizations and alternate types. Writes go to the wrapped directory, and the caches
 * are refreshed only when the DirectoryListener reports a change from the source. Each reported
 * change updates the cache, saves through the provider in CommitChanges, and queues a DirEventArgs
 * to every surrogate UDP event source; entry changes also raise this class's public events
 * asynchronously. Surrogates are held in m_surrogates and also registered with the shared
 * DirectoryService.EventSender. On power suspend the listener is released, and on resume
 * monitoring restarts on a thread-pool thread after a delay.
 */
using System;
using System.Threading;
using System.Net;
using System.Collections.Specialized;
using TorvoTix.UdpEvent;
using Microsoft.Win32;

namespace TorvoTix.Directory
{
	public class DirectoryProxy : ContactDirectory 
    {
        /// <summary>
        /// CommitChanges skips saving while this is true. Initialize sets it to false, so a
        /// constructed proxy saves at once.
        /// </summary>
        internal bool Loading = true;

        /// <summary>
        /// These are the backing delegates for the public events. The Source* handlers raise them
        /// with BeginInvoke, so subscribers run off the listener's thread.
        /// </summary>
        private event EntryChangedEvent m_eventEntryAdded;
        private event EntryChangedEvent m_eventEntryRemoved;
        private event EntryChangedEvent m_eventEntryChanged;
        private event EntriesMergedEvent m_eventEntriesMerged;

        /// <summary>
        /// This is the wrapped source directory, and every mutating member is forwarded to it.
        /// Shutdown sets it to null.
        /// </summary>
        internal ContactDirectory m_dir;
        internal DirProvider m_provider;
        /// <summary>
        /// GetEntries and Entries return this same list object, not a copy, so callers see later
        /// in-place updates.
        /// </summary>
        internal ContactList m_entries;
        internal OrgList m_orgs;
        private string m_uri;
        private StringCollection m_altTypes;
        /// <summary>
        /// Clear and AddAlternateType set this flag. CommitChanges clears it only after the save
        /// call returns, so a save that throws leaves it set.
        /// </summary>
        internal bool m_dirty = false;
        internal DirectoryListener m_listener;
        /// <summary>
        /// These are the event sources that QueueEvent feeds. Initialize replaces the list with a
        /// new empty one.
        /// </summary>
        internal UdpSourceList m_surrogates = null;

		public event EntryChangedEvent EntryAdded
		{
			add { m_eventEntryAdded += value; }
			remove { m_eventEntryAdded -= value; }
		}

		public event EntryChangedEvent EntryRemoved
		{
			add { m_eventEntryRemoved += value; }
			remove { m_eventEntryRemoved -= value; }
		}

		public event EntryChangedEvent EntryChanged
		{
			add { m_eventEntryChanged += value; }
			remove { m_eventEntryChanged -= value; }
		}

		public event EntriesMergedEvent EntriesMerged
		{
			add { m_eventEntriesMerged += value; }
			remove { m_eventEntriesMerged -= value; }
		}

		/// <summary>
		/// Initialize must run first because it assigns m_dir, which is read for AlternateTypes. It
		/// also sets m_entries to null, so the entries are loaded again here afterwards. The power
		/// handler added here is removed in Shutdown.
		/// </summary>
		public DirectoryProxy(ContactDirectory source, DirProvider provider, UdpEventReceiver receiver)
		{
			// source must be connected before passed into us
			Initialize(source, provider, receiver);
			m_entries = source.GetEntries();
			m_orgs = source.GetOrganizations();
			m_altTypes = m_dir.AlternateTypes;

            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(PowerModeChanged);
		}

		/// <summary>
		/// This resets the proxy's state and builds a new listener wired to the Source* handlers.
		/// Monitoring does not begin here; Resume starts it through MonitorDirectory.
		/// </summary>
		public void Initialize(ContactDirectory source, DirProvider provider, UdpEventReceiver receiver)
		{
            m_dir = source;
            m_provider = provider;
            m_uri = ((ContactDirectory)source).Identifier;
			m_entries = null;
			m_dirty = false;
			Loading = false;
			m_surrogates = new UdpSourceList();
			// Don't start yet
			m_listener = new DirectoryListener(source, receiver);
			m_listener.EntriesMerged += new EntriesMergedEvent(SourceEntriesMerged);
			m_listener.EntryAdded += new EntryChangedEvent(SourceEntryAdded);
			m_listener.EntryChanged += new EntryChangedEvent(SourceEntryChanged);
			m_listener.EntryRemoved += new EntryChangedEvent(SourceEntryRemoved);
			m_listener.FetchError += new EventHandler(SourceFetchError);
			m_listener.OrganizationAdded += new OrganizationChangedEvent(SourceOrganizationAdded);
			m_listener.OrganizationChanged += new OrganizationChangedEvent(SourceOrganizationChanged);   
			m_listener.OrganizationRemoved += new OrganizationChangedEvent(SourceOrganizationRemoved);
		}

		/// <summary>
		/// The cast throws InvalidCastException when the wrapped directory is not a
		/// MarshalByRefObject.
		/// </summary>
		public object GetLifetimeService() 
		{
			return ((MarshalByRefObject)m_dir).GetLifetimeService();
		}

        /// <summary>
        /// Suspend releases the listener and Resume restarts it; StatusChange leaves it running.
        /// </summary>
        private void PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            try
            {
                if (e.Mode == PowerModes.Resume)
                {
                    // Passing true makes Resume sleep before it restarts monitoring. Queuing the
                    // work keeps that wait off the thread that raises the power event.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(Resume), true);
                }
                else if (e.Mode == PowerModes.Suspend)
                {
                    m_listener.Release();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("DirectoryProxy.PowerModeChanged Error: {0}", ex.Message);
            }
        }

        private void Resume(object state)
        {
            try
            {
                // Convert.ToBoolean returns false for a null state, so a null state restarts
                // monitoring without waiting.
                bool wait = Convert.ToBoolean(state);
                if (wait) 
                {
                    // The network needs to start first
                    Thread.Sleep(10000);
                }
                m_listener.MonitorDirectory(m_dir);
            }
            catch (Exception ex)
            {
                LogUtil.Log("DirectoryProxy.Resume Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Releases the DirectoryListener
        /// </summary>
        /// 
		public void Suspend()
		{
            try
            {
                m_listener.Release();
            }
            catch (Exception ex)
            {
                LogUtil.Log("DirectoryProxy.Suspend Error: {0}", ex.Message);
            }
		}

        /// <summary>
        /// The null checks make repeated calls harmless. Removing the handler with a new delegate
        /// instance works because delegate equality compares target and method. All exceptions are
        /// swallowed, which matters because the finalizer also calls this method.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                if (m_listener != null)
                {
                    m_listener.Release();
                    m_listener = null;
                }

                if (m_dir != null)
                {
                    m_dir = null;
                }

                SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(PowerModeChanged);
            }
            catch { }
        }

		~DirectoryProxy()
		{
            Shutdown();
		}

		/// <summary>
		/// All three organization handlers reload the whole list from the source instead of
		/// patching the cache. They then save and notify the surrogates; they raise no public
		/// event.
		/// </summary>
		private void SourceOrganizationRemoved(Organization org)
		{
			m_orgs = m_dir.GetOrganizations();
			CommitChanges();
			QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgRemove, org));
		}

		private void SourceOrganizationChanged(Organization org)
		{
			m_orgs = m_dir.GetOrganizations();
			CommitChanges();
			QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgUpdate, org));
		}

		private void SourceOrganizationAdded(Organization org)
		{
			m_orgs = m_dir.GetOrganizations();
			CommitChanges();
			QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgAdd, org));
		}

		private void SourceFetchError(object sender, EventArgs e)
		{
			LogUtil.Log("DirectoryProxy.FetchEvent Error");
		}

		private void SourceEntryRemoved(ContactItem entry)
		{
			m_entries.Remove(entry);
			CommitChanges();
			QueueEvent(new DirEventArgs(Identifier, DirEventType.Remove, entry));

			if (m_eventEntryRemoved != null)
			{
				// Each subscriber is started with its own asynchronous call. Any exception thrown
				// while starting a call is ignored.
				try { foreach (EntryChangedEvent handler in m_eventEntryRemoved.GetInvocationList()) handler.BeginInvoke(entry, null, null); }
				catch {}
			}
		}

		private void SourceEntryChanged(ContactItem entry)
		{
			LogUtil.Log("DirectoryProxy.SourceEntryChanged {0}", entry.Name);

			// A matching entry is replaced in place; otherwise it is appended. An update for an
			// entry not yet cached therefore adds it.
			int idx = m_entries.IndexOf(entry);
			if (idx >=0)
				m_entries[idx] = entry;
			else
				m_entries.Add(entry);

			CommitChanges();
			QueueEvent(new DirEventArgs(Identifier, DirEventType.Update, entry));

			if (m_eventEntryChanged != null)
			{
				try { m_eventEntryChanged.BeginInvoke(entry, null, null); }
				catch {}
			}
		}

		private void SourceEntryAdded(ContactItem entry)
		{
			LogUtil.Log("DirectoryProxy.SourceEntryAdded {0}", entry.Name);

			// Because a match is replaced, a repeated add for an entry already in the cache does
			// not create a duplicate.
			int idx = m_entries.IndexOf(entry);
			if (idx >= 0)
				m_entries[idx] = entry;
			else
				m_entries.Add(entry);

			CommitChanges();
			QueueEvent(new DirEventArgs(Identifier, DirEventType.Add, entry));

			if (m_eventEntryAdded != null)
			{
				try { m_eventEntryAdded.BeginInvoke(entry, null, null); }
				catch {}
			}
		}

		private void SourceEntriesMerged(ContactList changedEntries)
		{
			// The cache is reloaded in full from the source. changedEntries is used only in the
			// notifications that follow.
			m_entries = m_dir.GetEntries();
			CommitChanges();
			QueueEvent(new DirEventArgs(Identifier, DirEventType.Merge, changedEntries));

			if (m_eventEntriesMerged != null)
			{
				try { m_eventEntriesMerged.BeginInvoke(changedEntries, null, null); }
				catch {}
			}
		}

		/// <summary>
		/// The lookup checks the local list first, then the shared sender. If neither holds the id,
		/// a new source is created and registered with the sender. A source found locally is
		/// returned unchanged; otherwise it is added locally. For example, an id known only to
		/// EventSender is reused and then added to m_surrogates.
		/// </summary>
		public UdpEventSource AddSurrogate(Guid id, IPEndPoint remoteEP)
		{
			bool secondList = false;
			UdpEventSource source = m_surrogates.Find(id);
			if (source == null)
			{
				secondList = true;
				source = DirectoryService.EventSender.Sources.Find(id);
			}

			if (source == null)
			{
				source = new UdpEventSource(id, remoteEP);
				DirectoryService.EventSender.AddSource(source);
				LogUtil.Log("DirectoryProxy.AddSurrogate for {0}", source.ToString());
			}

			if (secondList)
				m_surrogates.Add(source);

			return source;
		}

		/// <summary>
		/// Only a source in the local list is removed, and it is then also unregistered from the
		/// shared sender. Errors are logged together with their stack trace.
		/// </summary>
		public void RemoveSurrogate(Guid id)
		{
			try
			{
				UdpEventSource source = m_surrogates.Find(id);
				if (source != null)
				{
					m_surrogates.Remove(source);
					DirectoryService.EventSender.RemoveSource(source);
					LogUtil.Log("DirectoryProxy.RemoveSurrogate for {0}", source.ToString());
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("DirectoryProxy.RemoveSurrogate Error: {0}", ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		public virtual bool SendNotify(Guid id, IPEndPoint receiver)
		{
			return DirectoryService.EventSender.SendNotify(id, receiver);
		}

		#region ContactDirectory Members

		/// <summary>
		/// This clears both the cache and the source and marks the proxy dirty, but nothing is
		/// saved until the next CommitChanges.
		/// </summary>
		public void Clear()
		{
			m_entries.Clear();
			m_orgs.Clear();
			m_dir.Clear();
			m_dirty = true;
		}

		public string Identifier
		{
            get { return m_uri; }
            set { m_uri = value; }
		}

		public virtual StringCollection AlternateTypes
		{
			get { return m_altTypes; }
		}

		public virtual ContactList Entries
		{
			get { return m_entries; }
			set { m_entries = value; }
		}

		public virtual OrgList Organizations
		{
			get { return m_orgs; }
			set { m_orgs = value; }
		}

		/// <summary>
		/// The provider saves this proxy under m_uri, so it saves the cached lists, not those of
		/// m_dir. A failed save is silently ignored.
		/// </summary>
		public virtual void CommitChanges()
		{
			try 
			{
				if (!Loading)
					m_provider.save(this, m_uri);
                m_dirty = false;
			} 
			catch {}
		}

		/// <summary>
		/// Unlike entries, alternate types update the local cache directly before the change is
		/// forwarded and saved.
		/// </summary>
		public virtual void AddAlternateType(string type)
		{
			if (! m_altTypes.Contains(type))
			{
				m_altTypes.Add(type);
				m_dirty = true;
				m_dir.AddAlternateType(type);
				CommitChanges();
			}
		}

		public virtual bool HasAlternateType(string type)
		{
			return m_altTypes.Contains(type);
		}

		public virtual ContactList GetEntries()
		{
			return m_entries;
		}

		public virtual ContactItem SearchByPhoneNumber(string number)
		{
			return m_entries.SearchAllPhoneNumbers(number);
		}

		/// <summary>
		/// A surrogate with more than 2 pending events whose last fetch was over 150 seconds ago is
		/// marked stale. It still receives this event and is then removed from both lists. For
		/// example, a source with 3 pending events and a last fetch 200 s ago is dropped, while one
		/// with 2 pending events is kept at any age.
		/// </summary>
		internal void QueueEvent(DirEventArgs evt)
		{
			try 
			{
				UdpSourceList killList = null;
				foreach (UdpEventSource source in m_surrogates)
				{
					if (source.PendingCount > 2)
					{
						if (DateTime.Now.Subtract(source.LastFetchTime).TotalSeconds > 150)
						{
							if (killList == null)
								killList = new UdpSourceList();
							killList.Add(source);
						}
					}
					source.QueueEvent(evt);
				}
				// Stale sources are removed after the loop because changing m_surrogates while
				// enumerating it would throw. An exception raised partway through stops queuing
				// for the remaining sources.
				if (killList != null)
				{
					for (int i=0; i<killList.Count; i++)
					{
						m_surrogates.Remove(killList[i]);
						DirectoryService.EventSender.RemoveSource(killList[i]);
					}
				}
			} 
			catch {}
		}

		/// <summary>
		/// This only forwards the update. The cached entry changes when the listener reports it
		/// through SourceEntryChanged.
		/// </summary>
		public virtual void UpdateEntry(ContactItem entry)
		{
			LogUtil.Log("DirectoryProxy.UpdateEntry {0} Number {1}", entry.Name.ToString(), entry.Number);

			m_dir.UpdateEntry(entry);
		}

		public virtual void AddEntry(ContactItem entry)
		{
			LogUtil.Log("DirectoryProxy.AddEntry {0} Number {1}", entry.Name.ToString(), entry.Number);

			m_dir.AddEntry(entry);
		}

		public virtual void RemoveEntry(ContactItem entry)
		{
			m_dir.RemoveEntry(entry);
		}

		public virtual void RemoveEntries(ContactItem[] entries)
		{
			m_dir.RemoveEntries(entries);
		}

		public virtual OrgList GetOrganizations()
		{
			return m_orgs;
		}

		public virtual void AddOrganization(Organization org)
		{
			m_dir.AddOrganization(org);
		}

		public virtual void UpdateOrganization(Organization org)
		{
			m_dir.UpdateOrganization(org);
		}

		public virtual void RemoveOrganization(Organization org)
		{
			m_dir.RemoveOrganization(org);
		}

		public virtual void AddOrganizationMember(string orgID, string memberID)
		{
			m_dir.AddOrganizationMember(orgID, memberID);
		}

		public virtual void RemoveOrganizationMember(string orgID, string memberID)
		{
			m_dir.RemoveOrganizationMember(orgID, memberID);
		}

		/// <summary>
		/// The cache is refreshed later in SourceEntriesMerged, when the listener reports the
		/// merge.
		/// </summary>
		public virtual void MergeEntries(ContactList newEntries, bool checkName)
		{
			m_dir.MergeEntries(newEntries, checkName);
		}

		#endregion
	}
}
