/*
 * Receives a contact directory's change notices on the client side and raises them as typed .NET
 * events. MonitorDirectory asks the directory for a surrogate queue under this listener's Guid and
 * endpoint, then registers the listener with the local UdpEventReceiver. The directory's
 * QueueEvent fills that surrogate, and pending events are read here from the inherited m_events
 * queue. DispatchEvents drains that queue through GetPendingEvents and sends each DirEventType to
 * its Fire method, which calls subscribers under _EventLock. Release undoes both registrations
 * once, and the finalizer calls it if the caller has not.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Threading;

using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	public class DirectoryListener : UdpEventSource, DirEventHandler
	{
		public event EntryChangedEvent EntryAdded;
		public event EntryChangedEvent EntryRemoved;
		public event EntryChangedEvent EntryChanged;

		public event OrganizationChangedEvent OrganizationAdded;
		public event OrganizationChangedEvent OrganizationRemoved;
		public event OrganizationChangedEvent OrganizationChanged;

		public event EntriesMergedEvent EntriesMerged;

		/// <summary>
		/// Shared by all seven Fire methods, so no two of them run their handlers at the same time.
		/// </summary>
		object _EventLock = new object();

		protected ContactDirectory m_dir;
		internal UdpEventReceiver m_receiver;
		protected bool m_released = false;

/// <summary>
/// Leaves the listener unattached: with m_dir null, Release and the finalizer do nothing until
/// MonitorDirectory is called.
/// </summary>
public DirectoryListener()
{
	this.m_dir = null;
}

		public DirectoryListener(ContactDirectory dir, UdpEventReceiver receiver)
			: base(Guid.NewGuid(), receiver.LocalEndpoint)
		{
			m_receiver = receiver;
			MonitorDirectory(dir);
		}

		public override object InitializeLifetimeService()
		{
			System.Runtime.Remoting.Lifetime.ILease	lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
			// Lease settings can only change in the Initial state. The listener also registers
			// itself as a sponsor of its own lease for five minutes.
			if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				// initial lease time is 5 minutes; to be renewed on client method calls
				TimeSpan ts = TimeSpan.FromMinutes(5);
				lease.InitialLeaseTime = ts;
				lease.SponsorshipTimeout = ts;
				lease.RenewOnCallTime = ts;
				lease.Register(this,ts);
			}
			return lease;
		}

		public void MonitorDirectory(ContactDirectory dir)
		{
			m_released = false;
			m_dir = dir;
			// The directory-side surrogate is created from this listener's ID and Receiver
			// endpoint, before the listener is added as a source on the local receiver.
			m_surrogate = m_dir.AddSurrogate(this.ID, this.Receiver);
			LogUtil.Log("DirectoryListener.MonitorDirectory:  Add surrogate for {0}:{1}", Receiver.ToString(), ID.ToString());
			m_receiver.AddSource(this);
		}

		public void Release()
		{
			try
			{
				// m_released makes the unregistering run once. It is set even when unregistering
				// throws, so a failed release is not retried.
				if (!m_released && m_dir != null)
				{
					m_receiver.RemoveSource(this);
					m_dir.RemoveSurrogate(this.ID);
					LogUtil.Log("DirectoryListener.Release:  Remove surrogate for {0}:{1}", Receiver.ToString(), ID.ToString());
				}
			}
			catch (Exception e) {
				LogUtil.Log("DirectoryListener.Release error: " + e.Message);
			}
            m_released = true;
		}

		~DirectoryListener()
		{
			if (!m_released && m_dir != null)
			{
				Release();
			}
		}

		// caller responsible for monitoring directory
		public DirEventArgs[] GetPendingEvents()
		{
			// Returns an empty array when nothing is pending. Otherwise it copies and clears
			// m_events under that collection's lock and resets IsEventPending.
			DirEventArgs[] evts = new DirEventArgs[m_events.Count];
			if (m_events.Count > 0)
			{
				Monitor.Enter(m_events);
				try
				{
					m_events.CopyTo(evts);
					m_events.Clear();
					IsEventPending = false;
				}
				finally
				{
					Monitor.Exit(m_events);
				}
			}
			return evts;
		}

		public override void DispatchEvents()
		{
			try
			{
				DirEventArgs[] evts = GetPendingEvents();
				foreach (DirEventArgs evt in evts)
				{
					try
					{
						// Events fire in queue order. An unknown type is skipped, and a failing
						// event is logged without stopping the rest.
						switch (evt.EventType)
						{
							case DirEventType.Add:
								FireEntryAdded(evt.Data);
								break;
							case DirEventType.Update:
								FireEntryChanged(evt.Data);
								break;
							case DirEventType.Remove:
								FireEntryRemoved(evt.Data);
								break;
							case DirEventType.OrgAdd:
								FireOrgAdded(evt.Data);
								break;
							case DirEventType.OrgUpdate:
								FireOrgChanged(evt.Data);
								break;
							case DirEventType.OrgRemove:
								FireOrgRemoved(evt.Data);
								break;
							case DirEventType.Merge:
								FireMerged(evt.Data);
								break;
						}
					}
					catch (Exception e) {
						LogUtil.Log("DirListener Event Error: " + e.Message);
					}
				}
			}
			catch (Exception x) {
				LogUtil.Log("DirectoryListener.DispatchEvents Error: " + x.Message);
			}
		}

		public void FireEntryAdded(object state)
		{
			Monitor.Enter(_EventLock);
			try
			{
				// The cast matches the ContactItem that ContactDirectoryImpl queues for Add,
				// Update and Remove. A wrong type or a throwing handler is swallowed, and the
				// finally block always releases the lock; the other Fire methods follow the same
				// pattern.
				if (EntryAdded != null) EntryAdded((ContactItem)state);
			}
			catch { }
			finally
			{
				Monitor.Exit(_EventLock);
			}
		}
		public void FireEntryChanged(object state)
		{
			Monitor.Enter(_EventLock);
			try
			{
				if (EntryChanged != null) EntryChanged((ContactItem)state);
			}
			catch { }
			finally
			{
				Monitor.Exit(_EventLock);
			}
		}
		public void FireEntryRemoved(object state)
		{
			Monitor.Enter(_EventLock);
			try
			{
				if (EntryRemoved != null) EntryRemoved((ContactItem)state);
			}
			catch { }
			finally
			{
				Monitor.Exit(_EventLock);
			}
		}
		public void FireMerged(object state)
		{
			Monitor.Enter(_EventLock);
			try
			{
				// Merge notices carry the whole ContactList that was passed to MergeEntries.
				if (EntriesMerged != null) EntriesMerged((ContactList)state);
			}
			catch { }
			finally
			{
				Monitor.Exit(_EventLock);
			}
		}
		public void FireOrgAdded(object state)
		{
			Monitor.Enter(_EventLock);
			try
			{
				if (OrganizationAdded != null) OrganizationAdded((Organization)state);
			}
			catch { }
			finally
			{
				Monitor.Exit(_EventLock);
			}
		}
		public void FireOrgChanged(object state)
		{
			Monitor.Enter(_EventLock);
			try
			{
				if (OrganizationChanged != null) OrganizationChanged((Organization)state);
			}
			catch { }
			finally
			{
				Monitor.Exit(_EventLock);
			}
		}
		public void FireOrgRemoved(object state)
		{
			Monitor.Enter(_EventLock);
			try
			{
				if (OrganizationRemoved != null) OrganizationRemoved((Organization)state);
			}
			catch { }
			finally
			{
				Monitor.Exit(_EventLock);
			}
		}
	}
}
