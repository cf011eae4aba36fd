/*
 * Connects .NET event subscriptions to a COM object's connection point: a handler being added is
 * wrapped in a new sink helper, which is registered with Advise and kept in a list together with
 * its cookie. The connection point is looked up lazily by Init on the first add, so no COM lookup
 * happens until someone subscribes. A remove finds the first helper holding an equal delegate for
 * that event, calls Unadvise with its cookie and, when the list becomes empty, releases the
 * connection point so that the next add looks it up again. All accessors lock on the instance
 * itself, so adds and removes on different events are serialized against each other.
 */
namespace BraraRix
{
	using System;
	using System.Threading;
	using System.Runtime.InteropServices;
	using System.Collections;
	using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class _ITellaViaExpSystemVmEvents_EventProvider : _ITellaViaExpSystemVmEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor and never cleared, so Init can run again after a full
		/// teardown.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One sink helper per successful add, in subscription order; null before the first add and
		/// again after the last matching remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means "not connected": every add checks it to decide whether Init must run, and the
		/// last remove resets it to null.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point and starts an empty helper list; callers hold the instance
		/// lock and call this only when m_ConnectionPoint is null, so an existing list is never
		/// thrown away while helpers are still advised.
		/// </summary>
		private void Init()
		{
			IConnectionPoint tmp = null;
			// The 16 bytes form the interface id of the outgoing interface whose connection point
			// is requested; it must match what the COM object exposes, or the lookup will not
			// return it.
			Guid tmpGuid = new Guid(new byte[] { 0x8C, 0x01, 0x29, 0xC8, 0x98, 0xF2, 0x60, 0x4A, 0xBA, 0xC4, 0xC6, 0x43, 0x40, 0xFD, 0xCE, 0x12 });
			// The result goes through a local and is stored only after the call returns; if
			// FindConnectionPoint throws, the field stays null and the helper list is not created.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out tmp);
			m_ConnectionPoint = tmp;
			// Created after the lookup, so the list exists exactly when a connection point has
			// been obtained through this path.
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each event keeps its handlers in its own delegate field on the helper, and every event
		/// shares one list and one connection point; the accessors below are the pattern that the
		/// later events repeat.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnFinishPlayingVmMessageEventHandler OnFinishPlayingVmMessage
		{
		add
		{
			// Locking on this guards the shared fields against concurrent add and remove calls on
			// any of the events.
			Monitor.Enter(this);

			try
			{
				// Re-runs after the last remove has torn everything down, so subscribing again
				// after a full unsubscribe reconnects.
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				// A separate helper per handler means the COM object calls each helper on its own;
				// adding the same delegate twice gives two helpers with two cookies.
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				// Advise runs before the helper is added to the list, so if it throws, no
				// unadvised helper is left behind.
				m_ConnectionPoint.Advise(helper, out cookie);
				// The cookie is the only handle Unadvise accepts later, so it must be kept on the
				// helper.
				helper.m_dwCookie = cookie;
				helper.m_OnFinishPlayingVmMessageDelegate = value;
				// Only this event's delegate field is set on the new helper; its other event
				// fields stay null, which is why remove checks for null before calling Equals.
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				// Runs even when Init or Advise throws, so a failed add never leaves the lock
				// held.
				Monitor.Exit(this);
			}
		}

		// Removing a handler that was never added, or removing when nothing is connected, does
		// nothing.
		remove
		{
			Monitor.Enter(this);

			try
			{
				// Null after the last handler was removed, or before the first add; both cases
				// skip the search.
				if( m_aEventSinkHelpers != null )
				{
					// Taken before RemoveAt, so count == 1 below means the list held exactly one
					// helper and is now empty.
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						// Delegate equality compares target and method, so a new delegate built
						// from the same method and object matches; only the first match is
						// removed, like one -= on a multicast event.
						if( helper.m_OnFinishPlayingVmMessageDelegate != null && helper.m_OnFinishPlayingVmMessageDelegate.Equals(value) )
						{
							// Removing inside the loop is allowed only because the break below
							// stops iteration right away; continuing would run past the shrunken
							// list.
							m_aEventSinkHelpers.RemoveAt(index);
							// After Unadvise the COM object stops calling this helper, so its
							// delegate no longer fires.
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							// Example: with two helpers, one for this event and one for OnResult,
							// removing this handler sees count 2 and keeps the connection; a later
							// remove of the OnResult handler sees count 1 and tears down.
							if( count == 1 )
							{
								// Releases this wrapper's reference to the connection point; the
								// container is kept, so Init can look it up again.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// Stops after the first match, so each remove undoes at most one add.
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Same add and remove pattern as above, using the helper's m_OnFinishRecordingVmDelegate
		/// field; it shares the lock, the list and the connection point with every other event.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnFinishRecordingVmEventHandler OnFinishRecordingVm
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				// The helper gets a cookie of its own, so removing this handler cannot unadvise a
				// helper added for another event.
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnFinishRecordingVmDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						// Helpers made for other events have null in this field and are skipped,
						// so a delegate added to one event cannot be removed through another.
						if( helper.m_OnFinishRecordingVmDelegate != null && helper.m_OnFinishRecordingVmDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnVmMessageInfoDelegate; an add here counts toward the shared list, so it keeps
		/// the connection alive for other events as well.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnVmMessageInfoEventHandler OnVmMessageInfo
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnVmMessageInfoDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						// A match removes one helper; if this handler was added twice, a second
						// remove is needed.
						if( helper.m_OnVmMessageInfoDelegate != null && helper.m_OnVmMessageInfoDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnVmBoxInfoDelegate under the same rules as the other events.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnVmBoxInfoEventHandler OnVmBoxInfo
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnVmBoxInfoDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnVmBoxInfoDelegate != null && helper.m_OnVmBoxInfoDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							// Reached only when this was the last helper of any event, not merely
							// the last one for OnVmBoxInfo.
							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnResultDelegate; adding calls Init if no connection point is held yet.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnResultEventHandler OnResult
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnResultDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnResultDelegate != null && helper.m_OnResultDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnVmHazardDelegate under the same rules as the other events.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnVmHazardEventHandler OnVmHazard
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnVmHazardDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnVmHazardDelegate != null && helper.m_OnVmHazardDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnVmBoxCountsDelegate under the same rules as the other events.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnVmBoxCountsEventHandler OnVmBoxCounts
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnVmBoxCountsDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnVmBoxCountsDelegate != null && helper.m_OnVmBoxCountsDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnVmMessageCountsDelegate under the same rules as the other events.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnVmMessageCountsEventHandler OnVmMessageCounts
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnVmMessageCountsDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnVmMessageCountsDelegate != null && helper.m_OnVmMessageCountsDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnDeleteVmMessageDelegate; it is separate from OnDeleteVmMessageAll below, so a
		/// handler removed from one stays advised on the other.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnDeleteVmMessageEventHandler OnDeleteVmMessage
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnDeleteVmMessageDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnDeleteVmMessageDelegate != null && helper.m_OnDeleteVmMessageDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnDeleteVmMessageAllDelegate under the same rules as the other events.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnDeleteVmMessageAllEventHandler OnDeleteVmMessageAll
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnDeleteVmMessageAllDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnDeleteVmMessageAllDelegate != null && helper.m_OnDeleteVmMessageAllDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnSaveVmMessageDelegate; as with every event here, subscribing twice advises
		/// twice.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnSaveVmMessageEventHandler OnSaveVmMessage
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnSaveVmMessageDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnSaveVmMessageDelegate != null && helper.m_OnSaveVmMessageDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnSaveVmMessageAllDelegate under the same rules as the other events.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnSaveVmMessageAllEventHandler OnSaveVmMessageAll
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnSaveVmMessageAllDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnSaveVmMessageAllDelegate != null && helper.m_OnSaveVmMessageAllDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnNewVmMessageDelegate under the same rules as the other events.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnNewVmMessageEventHandler OnNewVmMessage
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnNewVmMessageDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnNewVmMessageDelegate != null && helper.m_OnNewVmMessageDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnNewVmMessageAllDelegate under the same rules as the other events.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnNewVmMessageAllEventHandler OnNewVmMessageAll
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnNewVmMessageAllDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnNewVmMessageAllDelegate != null && helper.m_OnNewVmMessageAllDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Uses m_OnVmBoxStatusChangeDelegate under the same rules as the other events.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnVmBoxStatusChangeEventHandler OnVmBoxStatusChange
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnVmBoxStatusChangeDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnVmBoxStatusChangeDelegate != null && helper.m_OnVmBoxStatusChangeDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}


		/// <summary>
		/// Uses m_OnSetActiveGreetingVmDelegate under the same rules as the other events.
		/// </summary>
		public event _ITellaViaExpSystemVmEvents_OnSetActiveGreetingVmEventHandler OnSetActiveGreetingVm
		{
		add
		{
			Monitor.Enter(this);

			try
			{
				if( m_ConnectionPoint == null )
				{
					Init();
				}
				
				_ITellaViaExpSystemVmEvents_SinkHelper helper = new _ITellaViaExpSystemVmEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnSetActiveGreetingVmDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		remove
		{
			Monitor.Enter(this);

			try
			{
				if( m_aEventSinkHelpers != null )
				{
					int count = m_aEventSinkHelpers.Count;
					for( int index = 0; index < count; index++ )
					{
						_ITellaViaExpSystemVmEvents_SinkHelper helper = (_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[index]);
						if( helper.m_OnSetActiveGreetingVmDelegate != null && helper.m_OnSetActiveGreetingVmDelegate.Equals(value) )
						{
							m_aEventSinkHelpers.RemoveAt(index);
							// The helper is already out of the list here, so if Unadvise throws,
							// the entry stays removed while the finally block still releases the
							// lock.
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);

							if( count == 1 )
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		}

        /// <summary>
        /// Only stores the container; no COM lookup happens until the first handler is added. The
        /// cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer.
        /// </summary>
        public _ITellaViaExpSystemVmEvents_EventProvider(object ObjectWithConnectionPoints)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer) ObjectWithConnectionPoints;
		}

        /// <summary>
        /// Runs the instance's Finalize method right away instead of waiting for the garbage
        /// collector.
        /// </summary>
        public void Dispose()
        {
            // Finalize is not public, so it is reached through reflection with the Instance and
            // NonPublic binding flags.
            GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // Stops the collector from running Finalize a second time after it has already run
            // here.
            GC.SuppressFinalize(this);
        }
    }
}
