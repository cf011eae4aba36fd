/*
 * Wraps a source contact directory and keeps a local copy of its entries, organizations and
 * alternate types. A DirectoryListener watches the source; each change it reports updates the
 * cached lists, is saved through the provider, is queued to every registered UDP surrogate, and
 * for entry changes is raised asynchronously to this object's own subscribers. Write calls such as
 * AddEntry go straight to the source, and the cache catches up only when the listener reports
 * back. System power events release the listener on suspend and restart monitoring after resume.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Diagnostics;
using System.Net;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using TorvoTix.UdpEvent;

namespace TorvoTix.Directory {
  public class DirectoryProxy : ContactDirectory {
    public event EntryChangedEvent EntryAdded;

    public event EntryChangedEvent EntryRemoved;

    public event EntryChangedEvent EntryChanged;

    public event EntriesMergedEvent EntriesMerged;

    /// <summary>
    /// The source directory that write calls are forwarded to; Shutdown sets it to null, after
    /// which the forwarding members would throw.
    /// </summary>
    internal ContactDirectory m_dir = null;
    internal ContactList m_entries;
    internal OrgList m_orgs;
    internal DirProvider m_provider = null;
    private string m_uri;
    private StringCollection m_altTypes;
    internal DirectoryListener m_listener;
    /// <summary>
    /// Event sources that get a copy of every queued directory event; stale ones are pruned in
    /// QueueEvent.
    /// </summary>
    internal UdpSourceList m_surrogates;
    internal bool m_dirty = false;
    internal bool Loading = true;

    public DirectoryProxy(ContactDirectory source, DirProvider provider, UdpEventReceiver receiver)
    {
      // Initialize has to run first: it sets m_dir, which is read for the alternate types, and it
      // resets m_entries to null, so the lists are loaded only after it returns.
      Initialize(source, provider, receiver);
      m_entries = source.GetEntries();
      m_orgs    = source.GetOrganizations();
      m_altTypes = m_dir.AlternateTypes;
      SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(PowerModeChanged);
    }

      /// <summary>
      /// Sets up the listener and wires every source notification to a handler here; the handlers
      /// read m_dir and m_entries, so those must be set before the listener raises anything.
      /// </summary>
      public void Initialize(ContactDirectory source, DirProvider provider, UdpEventReceiver receiver)
      {
          m_dir = source;
          m_provider = provider;
          m_uri = source.Identifier;
          m_entries = null;
          m_dirty = false;
          Loading = false;
          m_surrogates = new UdpSourceList();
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

      public object GetLifetimeService()
    {
      // Returns the remoting lease of the wrapped source; the cast throws InvalidCastException if
      // the source is not a MarshalByRefObject.
      return ((MarshalByRefObject)m_dir).GetLifetimeService();
    }

    /// <summary>
    /// Suspend releases the listener and status changes leave it running. Resume is
    /// queued to the thread pool so this handler returns at once.
    /// </summary>
    private void PowerModeChanged(object sender, PowerModeChangedEventArgs e) {
      try {
        if (e.Mode == PowerModes.Resume) {
          // Passes true as state so Resume waits before it starts monitoring again.
          System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Resume), true);
        }
        else if (e.Mode == PowerModes.Suspend) {
          m_listener.Release();
        }
      }
      catch (Exception x) {
        LogUtil.Log("DirectoryProxy.PowerModeChanged Error: {0}", x.Message);
      }
    }

    private void Resume(object state) {
      try {
        
        // Only the power-resume path passes true; any other state skips the 10 second sleep on
        // this pool thread.
        bool wait = Convert.ToBoolean(state);
        if (wait) System.Threading.Thread.Sleep(10000); 

        m_listener.MonitorDirectory(m_dir);
      }
      catch (Exception x) {
        LogUtil.Log("DirectoryProxy.Resume Error: {0}", x.Message);
      }
    }

    public void Suspend() {
      try {
        m_listener.Release();
      }
      catch (Exception x) {
        LogUtil.Log("DirectoryProxy.Suspend Error: {0}", x.Message);
      }
    }

    public void Shutdown() {
      try {
        // Each step is guarded so that a repeated call, including the one from the finalizer, is a
        // no-op for what has already been released.
        if (m_listener != null) {
          m_listener.Release();
          m_listener = null;
        }

        if (m_dir != null) {
          m_dir = null;
        }

        // A new delegate over the same method and target compares equal, so this removes the
        // handler added in the constructor.
        SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(PowerModeChanged);

      }
      catch { }
    }

    ~DirectoryProxy() {
      Shutdown();
    }

    private void SourceOrganizationRemoved(Organization org)
    {
      // Organization changes reload the whole list from the source rather than patching a single
      // item.
      m_orgs = m_dir.GetOrganizations();
      CommitChanges();
      QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgRemove, org) );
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

    private void SourceFetchError(object sender, EventArgs e) {
      LogUtil.Log("DirectoryProxy.FetchEvent Error");
    }

    private void SourceEntryRemoved(ContactItem entry) {
      // Removes the item from the cache, saves, notifies the surrogates, and then raises the
      // event; the following handlers use the same order.
      m_entries.Remove(entry);
      CommitChanges();
      QueueEvent(new DirEventArgs(Identifier, DirEventType.Remove, entry));
      if (EntryRemoved != null) {
        try {
          // Each subscriber is started on its own with BeginInvoke, so a slow or throwing handler
          // neither blocks the listener thread nor stops the others; errors are ignored.
          foreach (EntryChangedEvent handler in EntryRemoved.GetInvocationList())
            handler.BeginInvoke(entry, null, null);
        }
        catch { }
      }
    }

    private void SourceEntryChanged(ContactItem entry)
    {
      LogUtil.Log("DirectoryProxy.SourceEntryChanged {0}", entry.Name);
      // Works as an upsert: a changed entry that is missing from the cache is appended, so it is
      // not lost.
      int idx = m_entries.IndexOf(entry);
      if (idx >= 0) {
        m_entries[idx] = entry;
      }
      else {
        m_entries.Add(entry);
      }
      CommitChanges();
      QueueEvent(new DirEventArgs(Identifier, DirEventType.Update, entry));
      if (EntryChanged != null) {
        try {
          foreach (EntryChangedEvent handler in EntryChanged.GetInvocationList())
            handler.BeginInvoke(entry, null, null);
        }
        catch { }
      }
    }

    private void SourceEntryAdded(ContactItem entry) {
      LogUtil.Log("DirectoryProxy.SourceEntryAdded {0}", entry.Name);
      // An entry that is already cached (by IndexOf equality) is replaced in place, which keeps
      // repeated add notifications from making duplicates.
      int idx = m_entries.IndexOf(entry);
      if (idx >= 0) {
        m_entries[idx] = entry;
      }
      else {
        m_entries.Add(entry);
      }
      CommitChanges();
      QueueEvent(new DirEventArgs(Identifier, DirEventType.Add, entry));
      if (EntryAdded != null) {
        try {
          foreach (EntryChangedEvent handler in EntryAdded.GetInvocationList())
            handler.BeginInvoke(entry, null, null);
        }
        catch { }
      }
    }

    private void SourceEntriesMerged(ContactList changedEntries)
    {
      // A merge can touch many entries, so the whole list is reloaded, while subscribers and
      // surrogates get only the changed entries.
      m_entries = m_dir.GetEntries();
      CommitChanges();
      QueueEvent(new DirEventArgs(Identifier, DirEventType.Merge, changedEntries));
      if (EntriesMerged != null) {
        try {
          foreach (EntriesMergedEvent handler in EntriesMerged.GetInvocationList())
            handler.BeginInvoke(changedEntries, null, null);
        }
        catch { }
      }
    }

    /// <summary>
    /// Looks first in this proxy's surrogates, then in the shared sender, and builds and registers
    /// a new source only if both miss. For example, an id already held by the sender but not here
    /// is reused and added to m_surrogates; an id already here is returned as it is.
    /// </summary>
    public UdpEventSource AddSurrogate(Guid id, IPEndPoint remoteEP)
    {
      bool isSurrogate = false;
      UdpEventSource source = m_surrogates.Find(id);
      if (source == null) {
        isSurrogate = true;
        source = DirectoryService.EventSender.Sources.Find(id);
      }
      if (source == null) {
        source = new UdpEventSource(id, remoteEP);
        DirectoryService.EventSender.AddSource(source);
        LogUtil.Log("DirectoryProxy.AddSurrogate for {0}", source.ToString());
      }
      // True whenever the id was not in m_surrogates, whether the source was found in the sender
      // or newly created.
      if (isSurrogate) {
        m_surrogates.Add(source);
      }
      return source;
    }

    public void RemoveSurrogate(Guid id)
    {
      try {
        // Only surrogates of this proxy are removed, and each is taken off both the local list and
        // the shared sender.
        UdpEventSource source = m_surrogates.Find(id);
        if (source != null) {
          m_surrogates.Remove(source);
          DirectoryService.EventSender.RemoveSource(source);
          LogUtil.Log("DirectoryProxy.RemoveSurrogate for {0}", source.ToString());
        }
      }
      catch (Exception x) {
        LogUtil.Log("DirectoryProxy.RemoveSurrogate Error: {0}", x.Message);
        LogUtil.Log(x.StackTrace);
      }
    }

    public virtual bool SendNotify(Guid id, IPEndPoint receiver) {
      return DirectoryService.EventSender.SendNotify(id, receiver);
    }

    public void Clear()
    {
      // Unlike the other write calls, this clears the local caches directly instead of waiting for
      // listener events.
      m_entries.Clear();
      m_orgs.Clear();
      m_dir.Clear();
      m_dirty = true;
    }

    public ContactList Refresh()
    {
      try
      {
        // If a read throws, the error is logged and the cache keeps what it had, which may be a
        // mix of new entries and old organizations.
        m_entries = m_dir.Entries;
        m_orgs = m_dir.Organizations;
      }
      catch (Exception x)
      {
        LogUtil.Log("DirectoryProxy.Refresh Error: {0}", x.Message);
      }
      return m_entries;
    }

    public string Identifier
    {
      get { return m_uri; }
      set{ m_uri = value; }
    }

    public virtual StringCollection AlternateTypes {
      get { return m_altTypes; }
    }

    public virtual ContactList Entries
    {
      get { return m_entries; }
      set { m_entries = value; }
    }

    public virtual OrgList Organizations {
      get { return m_orgs; }
      set { m_orgs = value; }
    }

    public virtual void CommitChanges()
    {
      try { 
        // While Loading is true nothing is saved, but the dirty flag is still cleared; save errors
        // are ignored.
        if (!Loading)
          m_provider.save(this, m_uri);
        m_dirty = false;
      }
      catch { }
    }

    public virtual void AddAlternateType(string type)
    {
      // Duplicates are ignored, so the source and the provider are updated only the first time a
      // type is seen.
      if (!m_altTypes.Contains(type))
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

    internal void QueueEvent(DirEventArgs evt)
    {
      try {
        // Collected here and removed after the loop so m_surrogates is not changed while it is
        // being enumerated.
        UdpSourceList deadSources = null;
        foreach (UdpEventSource source in m_surrogates) {
          // A source counts as dead only if both tests hold. For example, 3 pending events with
          // the last fetch 200 seconds ago is removed; 2 pending, or a fetch 100 seconds ago, is
          // kept.
          if (source.PendingCount > 2) {
            if (DateTime.Now.Subtract(source.LastFetchTime).TotalSeconds > 150) {
              if (deadSources == null) deadSources = new UdpSourceList();
              deadSources.Add(source);
            }
          }
          // A source marked dead still gets this event before it is dropped.
          source.QueueEvent(evt);
        }

        if (deadSources != null) {
          for (int i = 0; i < deadSources.Count; i++) {
            m_surrogates.Remove(deadSources[i]);
            // Also removed from the shared sender so it stops being served over UDP.
            DirectoryService.EventSender.RemoveSource(deadSources[i]);
          }
        }
      }
      catch { }
    }

    public virtual void UpdateEntry(ContactItem entry)
    {
      LogUtil.Log("DirectoryProxy.UpdateEntry {0} Number {1}", entry.Name.ToString(), entry.Number);
      // Only forwards to the source; m_entries changes when the listener later reports the update.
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
      // Forwards the whole array in one call to the source.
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

    public virtual void MergeEntries(ContactList newEntries, bool checkName)
    {
      // Changes come back through SourceEntriesMerged, which reloads the cache.
      m_dir.MergeEntries(newEntries, checkName);
    }
  }
}
