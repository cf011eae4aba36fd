/*
 * DirectoryListener registers itself as a surrogate with a ContactDirectory and as a source with a
 * UdpEventReceiver, then turns queued directory events into typed .NET events. Events gather in
 * the inherited m_events list. DispatchEvents drains them through GetPendingEvents and routes each
 * one by DirEventType to a Fire method. The same Fire methods implement DirEventHandler so
 * DirEventDispatch can call them too. Subscriptions use lock-free compare-and-swap accessors,
 * firing is serialized by one lock, and Release undoes both registrations once, with the finalizer
 * as a fallback.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	/// <summary>
	/// Selects which Fire method both dispatchers call; Merge carries a ContactList, the Org values
	/// an Organization, and the rest a ContactItem.
	/// </summary>
	public	enum DirEventType {
		Add,
		Update,
		Remove,
		OrgAdd,
		OrgUpdate,
		OrgRemove,
		Merge
	}
	public	delegate void	EntryChangedEvent (ContactItem entry);
	public	delegate void	OrganizationChangedEvent (Organization org);
	public	delegate void	EntriesMergedEvent (ContactList changedEntries);
	/// <summary>
	/// Each method takes object so a queued event's Data can be passed as is; the implementation
	/// casts it to the expected type.
	/// </summary>
	internal interface DirEventHandler {
		void FireEntryAdded (object state);
		void FireEntryChanged (object state);
		void FireEntryRemoved (object state);
		void FireOrgAdded (object state);
		void FireOrgChanged (object state);
		void FireOrgRemoved (object state);
		void FireMerged (object state);
	}

	public class DirectoryListener : UdpEventSource, DirEventHandler
	{
		/// <summary>
		/// Backing delegates for the events below; a null value means no subscribers.
		/// </summary>
		private EntryChangedEvent	m_entryAdded;
		private EntryChangedEvent	m_entryRemoved;
		private EntryChangedEvent	m_entryChanged;
		private	OrganizationChangedEvent	m_orgAdded;
		private	OrganizationChangedEvent	m_orgRemoved;
		private	OrganizationChangedEvent	m_orgChanged;
		private	EntriesMergedEvent			m_entriesMerged;
		protected ContactDirectory	m_dir;
		protected bool				m_released = false;
		internal UdpEventReceiver	m_receiver;
		/// <summary>
		/// Shared by all seven Fire methods, so handlers on one listener never run concurrently
		/// with each other.
		/// </summary>
		private	object				_EventLock = new object();
		
		/// <summary>
		/// The add loop reads the field, builds the combined delegate, and CompareExchange stores
		/// it only if the field still equals that read. If another thread changed it meanwhile,
		/// init receives the newer value and the loop retries with it, so no subscription is lost.
		/// </summary>
		public   event EntryChangedEvent	EntryAdded
		{
			add {
				EntryChangedEvent	init;
				EntryChangedEvent	current;

				init = m_entryAdded;
				do
				{
					current = init;
					EntryChangedEvent	result = (current==null) ? value : (EntryChangedEvent)Delegate.Combine(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_entryAdded, result, current);
				}
				while (init!=current);
			}
			// Delegate.Remove returns the list unchanged if value is not subscribed, and null when
			// the last handler is removed.
			remove {
				EntryChangedEvent	init;
				EntryChangedEvent	current;
		
				init = m_entryAdded;
				do
				{
					current = init;
					EntryChangedEvent	result = (EntryChangedEvent)Delegate.Remove(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_entryAdded, result, current);
				}
				while (init!=current);
			}
		}
		/// <summary>
		/// Same compare-and-swap pattern as EntryAdded, applied to m_entryRemoved.
		/// </summary>
		public   event EntryChangedEvent	EntryRemoved
		{
			add {
				EntryChangedEvent	init;
				EntryChangedEvent	current;

				init = m_entryRemoved;
				do
				{
					current = init;
					EntryChangedEvent	result = (current==null) ? value : (EntryChangedEvent)Delegate.Combine(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_entryRemoved, result, current);
				}
				while (init!=current);
			}
			remove {
				EntryChangedEvent	init;
				EntryChangedEvent	current;
		
				init = m_entryRemoved;
				do
				{
					current = init;
					EntryChangedEvent	result = (EntryChangedEvent)Delegate.Remove(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_entryRemoved, result, current);
				}
				while (init!=current);
			}
		}
		/// <summary>
		/// Same compare-and-swap pattern, applied to m_entryChanged.
		/// </summary>
		public   event EntryChangedEvent	EntryChanged
		{
			add {
				EntryChangedEvent	init;
				EntryChangedEvent	current;

				init = m_entryChanged;
				do
				{
					current = init;
					EntryChangedEvent	result = (current==null) ? value : (EntryChangedEvent)Delegate.Combine(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_entryChanged, result, current);
				}
				while (init!=current);
			}
			remove {
				EntryChangedEvent	init;
				EntryChangedEvent	current;
		
				init = m_entryChanged;
				do
				{
					current = init;
					EntryChangedEvent	result = (EntryChangedEvent)Delegate.Remove(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_entryChanged, result, current);
				}
				while (init!=current);
			}
		}
		/// <summary>
		/// Same compare-and-swap pattern, applied to m_orgAdded.
		/// </summary>
		public   event OrganizationChangedEvent	OrganizationAdded
		{
			add {
				OrganizationChangedEvent	init;
				OrganizationChangedEvent	current;

				init = m_orgAdded;
				do
				{
					current = init;
					OrganizationChangedEvent	result = (current==null) ? value : (OrganizationChangedEvent)Delegate.Combine(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_orgAdded, result, current);
				}
				while (init!=current);
			}
			remove {
				OrganizationChangedEvent	init;
				OrganizationChangedEvent	current;
		
				init = m_orgAdded;
				do
				{
					current = init;
					OrganizationChangedEvent	result = (OrganizationChangedEvent)Delegate.Remove(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_orgAdded, result, current);
				}
				while (init!=current);
			}
		}
		/// <summary>
		/// Same compare-and-swap pattern, applied to m_orgRemoved.
		/// </summary>
		public   event OrganizationChangedEvent	OrganizationRemoved
		{
			add {
				OrganizationChangedEvent	init;
				OrganizationChangedEvent	current;

				init = m_orgRemoved;
				do
				{
					current = init;
					OrganizationChangedEvent	result = (current==null) ? value : (OrganizationChangedEvent)Delegate.Combine(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_orgRemoved, result, current);
				}
				while (init!=current);
			}
			remove {
				OrganizationChangedEvent	init;
				OrganizationChangedEvent	current;
		
				init = m_orgRemoved;
				do
				{
					current = init;
					OrganizationChangedEvent	result = (OrganizationChangedEvent)Delegate.Remove(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_orgRemoved, result, current);
				}
				while (init!=current);
			}
		}
		/// <summary>
		/// Same compare-and-swap pattern, applied to m_orgChanged.
		/// </summary>
		public   event OrganizationChangedEvent	OrganizationChanged
		{
			add {
				OrganizationChangedEvent	init;
				OrganizationChangedEvent	current;

				init = m_orgChanged;
				do
				{
					current = init;
					OrganizationChangedEvent	result = (current==null) ? value : (OrganizationChangedEvent)Delegate.Combine(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_orgChanged, result, current);
				}
				while (init!=current);
			}
			remove {
				OrganizationChangedEvent	init;
				OrganizationChangedEvent	current;
		
				init = m_orgChanged;
				do
				{
					current = init;
					OrganizationChangedEvent	result = (OrganizationChangedEvent)Delegate.Remove(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_orgChanged, result, current);
				}
				while (init!=current);
			}
		}
		/// <summary>
		/// Same compare-and-swap pattern, applied to m_entriesMerged.
		/// </summary>
		public   event EntriesMergedEvent	EntriesMerged
		{
			add {
				EntriesMergedEvent	init;
				EntriesMergedEvent	current;

				init = m_entriesMerged;
				do
				{
					current = init;
					EntriesMergedEvent	result = (current==null) ? value : (EntriesMergedEvent)Delegate.Combine(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_entriesMerged, result, current);
				}
				while (init!=current);
			}
			remove {
				EntriesMergedEvent	init;
				EntriesMergedEvent	current;
		
				init = m_entriesMerged;
				do
				{
					current = init;
					EntriesMergedEvent	result = (EntriesMergedEvent)Delegate.Remove(current, value);
					init = System.Threading.Interlocked.CompareExchange(ref m_entriesMerged, result, current);
				}
				while (init!=current);
			}
		}

		/// <summary>
		/// Leaves m_receiver unset, so MonitorDirectory can only register with a receiver after
		/// m_receiver has been assigned.
		/// </summary>
		public DirectoryListener()
		{
			m_dir	= null;
		}
		/// <summary>
		/// Each listener gets a fresh Guid as its ID, and the base is bound to the receiver's local
		/// endpoint.
		/// </summary>
		public DirectoryListener(ContactDirectory dir, UdpEventReceiver receiver):
			base (Guid.NewGuid(), receiver.LocalEndpoint)
		{
			m_receiver	= receiver;
			MonitorDirectory (dir);
		}
		/// <summary>
		/// The lease is configured only while it is still in the Initial state. Initial time,
		/// sponsorship timeout and renew-on-call are all set to five minutes, and this object
		/// registers itself as a sponsor for the same span.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			ILease		lease = (ILease) base.InitializeLifetimeService();

			if (lease.CurrentState==LeaseState.Initial)
			{
				TimeSpan	ts = TimeSpan.FromMinutes (5);

				lease.InitialLeaseTime = ts;
				lease.SponsorshipTimeout = ts;
				lease.RenewOnCallTime = ts;
				lease.Register (this, ts);
			}
			return lease;
		}
		/// <summary>
		/// The surrogate is added first; if logging or AddSource throws, the surrogate is removed
		/// and the exception rethrown, so the directory is not left holding a surrogate the
		/// receiver does not know about.
		/// </summary>
		public void MonitorDirectory (ContactDirectory dir)
		{
			m_released	= false;
			m_dir		= dir;
			m_surrogate = m_dir.AddSurrogate (ID, Receiver);
			try
			{
				UdpEvent.LogUtil.Log ("DirectoryListener.MonitorDirectory {2}:  Add surrogate for {0}:{1}", Receiver.ToString(), ID.ToString(), dir.Identifier);
				m_receiver.AddSource (this);
			}
			catch
			{
				m_dir.RemoveSurrogate (ID);
				throw;
			}
		}
		/// <summary>
		/// m_released is set even when removal fails, so later calls and the finalizer do not
		/// retry.
		/// </summary>
		public void	Release()
		{
			try
			{
				if (!m_released && m_dir!=null)
				{
					m_receiver.RemoveSource (this);
					m_dir.RemoveSurrogate (ID);
					UdpEvent.LogUtil.Log ("DirectoryListener.Release:  Remove surrogate for {0}:{1}", Receiver.ToString(), ID.ToString());
				}
			}
			catch (Exception e)
			{
				UdpEvent.LogUtil.Log ("DirectoryListener.Release error: " + e.Message);
			}
			m_released = true;
		}
		/// <summary>
		/// Acts as a fallback for owners that never call Release.
		/// </summary>
		~DirectoryListener()
		{
			if (!m_released && m_dir!=null)
				Release();
		}
		/// <summary>
		/// Copies and clears the queue under a lock on m_events and resets IsEventPending. When the
		/// queue is empty it returns a zero-length array, not null.
		/// </summary>
		public DirEventArgs[]	GetPendingEvents()
		{
			DirEventArgs[]	evt = new DirEventArgs[m_events.Count];
			if (m_events.Count>0)
			{
				lock (m_events)
				{
					m_events.CopyTo (evt);
					m_events.Clear();
					IsEventPending = false;
				}
			}
			return evt;
		}
		/// <summary>
		/// Each event has its own try, so one failing event is logged and the rest of the batch
		/// still fires.
		/// </summary>
		public override void	DispatchEvents()
		{
			try
			{
				DirEventArgs[]	events = GetPendingEvents();

				foreach (DirEventArgs args in events)
				{
					try
					{
						switch (args.EventType)
						{
							case DirEventType.Add:
								FireEntryAdded (args.Data);
								break;
							case DirEventType.Update:
								FireEntryChanged (args.Data);
								break;
							case DirEventType.Remove:
								FireEntryRemoved (args.Data);
								break;
							case DirEventType.OrgAdd:
								FireOrgAdded (args.Data);
								break;
							case DirEventType.OrgUpdate:
								FireOrgChanged (args.Data);
								break;
							case DirEventType.OrgRemove:
								FireOrgRemoved (args.Data);
								break;
							case DirEventType.Merge:
								FireMerged (args.Data);
								break;
						}
					}
					catch (Exception e)
					{
						UdpEvent.LogUtil.Log ("DirListener Event Error: " + e.Message);
					}
				}
			}
			catch (Exception e)
			{
				UdpEvent.LogUtil.Log ("DirectoryListener.DispatchEvents Error: " + e.Message);
			}
		}
		/// <summary>
		/// The null check and invocation happen under _EventLock. An exception from one subscriber
		/// ends the call for the rest of the invocation list and is discarded, as is an
		/// InvalidCastException when state is not a ContactItem.
		/// </summary>
		public	void	FireEntryAdded (object state)
		{
			lock (_EventLock)
			{
				try
				{
					if (m_entryAdded!=null)
						m_entryAdded ((ContactItem)state);
				}
				catch{}
			}
		}
		/// <summary>
		/// Same pattern as FireEntryAdded, for m_entryChanged.
		/// </summary>
		public	void	FireEntryChanged (object state)
		{
			lock (_EventLock)
			{
				try
				{
					if (m_entryChanged!=null)
						m_entryChanged ((ContactItem)state);
				}
				catch{}
			}
		}
		/// <summary>
		/// Same pattern as FireEntryAdded, for m_entryRemoved.
		/// </summary>
		public	void	FireEntryRemoved (object state)
		{
			lock (_EventLock)
			{
				try
				{
					if (m_entryRemoved!=null)
						m_entryRemoved ((ContactItem)state);
				}
				catch{}
			}
		}
		/// <summary>
		/// state must be a ContactList; any other type fails the cast and is silently discarded.
		/// </summary>
		public	void	FireMerged (object state)
		{
			lock (_EventLock)
			{
				try
				{
					if (m_entriesMerged!=null)
						m_entriesMerged ((ContactList)state);
				}
				catch{}
			}
		}
		/// <summary>
		/// state must be an Organization; this holds for all three Org methods.
		/// </summary>
		public	void	FireOrgAdded (object state)
		{
			lock (_EventLock)
			{
				try
				{
					if (m_orgAdded!=null)
						m_orgAdded ((Organization)state);
				}
				catch{}
			}
		}
		/// <summary>
		/// Same pattern as FireOrgAdded, for m_orgChanged.
		/// </summary>
		public	void	FireOrgChanged (object state)
		{
			lock (_EventLock)
			{
				try
				{
					if (m_orgChanged!=null)
						m_orgChanged ((Organization)state);
				}
				catch{}
			}
		}
		/// <summary>
		/// Same pattern as FireOrgAdded, for m_orgRemoved.
		/// </summary>
		public	void	FireOrgRemoved (object state)
		{
			lock (_EventLock)
			{
				try
				{
					if (m_orgRemoved!=null)
						m_orgRemoved ((Organization)state);
				}
				catch{}
			}
		}
	}
}
