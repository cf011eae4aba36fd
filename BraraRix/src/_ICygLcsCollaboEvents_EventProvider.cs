/*
 * Bridges a COM object's outgoing event interface to fourteen .NET events. The constructor keeps
 * the object as a connection-point container. The first handler added to any event triggers Init,
 * which finds the connection point and creates the shared helper list. Each add advises a fresh
 * sink helper, records its cookie and that one handler, and stores it in the list. Each remove
 * finds the first helper holding an equal handler for that event and unadvises it. Removing the
 * last helper also releases the connection point and nulls both fields, so a later add runs Init
 * again.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace BraraRix {
	/// <summary>
	/// 이벤트에 대해서 연결 포인트를 사용하여 클라이언트에게 이벤트를 전달 하고 
	/// 클라이언트는 Advise()함수를 Call하면서 붙는다.
	/// </summary>
	internal sealed partial class _ICygLcsCollaboEvents_EventProvider : _ICygLcsCollaboEvents_Event,IDisposable
	{
		/// <summary>
		/// Set once by the constructor and never cleared; Init asks it for the connection point
		/// each time the event system is rebuilt after the last handler is removed.
		/// </summary>
		IConnectionPointContainer	m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per successful Advise. It is shared by all fourteen events. It is
		/// null before the first add and again after the last helper is removed, which is why every
		/// remove accessor checks it first.
		/// </summary>
		ArrayList					m_aEventSinkHelpers;
		/// <summary>
		/// Null means the event system is not set up; every add accessor tests this field, not the
		/// list, to decide whether Init must run.
		/// </summary>
		IConnectionPoint			m_ConnectionPoint;

		public _ICygLcsCollaboEvents_EventProvider( object RCWForIConnectionPointContainer )
		{
			// The cast runs immediately, so an object that is not a connection-point container
			// fails here with InvalidCastException rather than on the first event subscription.
			m_ConnectionPointContainer = (IConnectionPointContainer)RCWForIConnectionPointContainer;
		}

		/// <summary>
		/// Runs only under the instance lock from an add accessor, and only while the connection
		/// point is null, so it never replaces a live connection point or a list still holding
		/// advised helpers.
		/// </summary>
		private void Init()
		{
			// This method looks for the right connection point and initializes the event system.
			IConnectionPoint cp = null;
			// The sixteen bytes form the interface ID of the outgoing event interface that the
			// connection point must serve; it has to match the interface the sink helpers
			// implement.
			Guid rguid = new Guid( new byte[]{125,168,254,103,176,26,5,67,140,188,226,119,214,109,40,45} );
			// FindConnectionPoint returns no HRESULT here, so a container that does not support
			// this interface raises an exception, and the field below stays null.
			m_ConnectionPointContainer.FindConnectionPoint(ref rguid, out cp);
			m_ConnectionPoint = cp;
			// A new empty list is created every time the connection point is set up again, so no
			// helper from an earlier cycle survives into a new one.
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each handler gets its own sink helper and its own Advise cookie, so two handlers mean
		/// two separate advises on the same connection point rather than one combined delegate.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnSelectOfficeSmartTagInfoEventHandler OnSelectOfficeSmartTagInfo
		{
		add
		{
			// The lock is on the instance and shared by every accessor in the class, so setup, the
			// list and teardown are changed by one thread at a time.
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				// If Advise throws, the helper is never added to the list, so the list holds only
				// helpers the source actually accepted.
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				// The cookie is the only key Unadvise accepts, so it must be stored on the helper
				// before the helper goes into the list.
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnSelectOfficeSmartTagInfoDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		// Removing a handler that was never added, or passing null, finds no match and leaves
		// everything unchanged, because a null-checked delegate never equals either.
		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				// n is the count before removal. Example: helpers A and B are present; removing A
				// sees n = 2 and breaks after Unadvise. Removing B later sees n = 1, so it also
				// releases the connection point.
				int n = m_aEventSinkHelpers.Count;

				// Only the first matching helper is removed. A handler added twice stays advised
				// once until it is removed a second time.
				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnSelectOfficeSmartTagInfoDelegate && sinkHelper.m_OnSelectOfficeSmartTagInfoDelegate.Equals( value ) )
					{
						// The loop stops right after this removal, so the index shift caused by
						// RemoveAt never skips or revisits an entry.
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						// This test does not check whether the remaining helpers belong to this
						// event. Any other subscription on any event keeps the shared connection
						// point alive.
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						// Clearing this field is what makes the next add call Init again instead
						// of using the released object.
						m_ConnectionPoint = null;
						// With the list null, later remove calls return at once until some add
						// rebuilds it.
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// Same add and remove steps as the first event. The handler is stored in, and matched
		/// against, this event's own delegate field, so a handler subscribed under another event is
		/// never removed here.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnLcsSigninStatusChangeEventHandler OnLcsSigninStatusChange
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				// The delegate is assigned after Advise, so the helper is already registered with
				// the source when the handler is attached.
				sinkHelper.m_OnLcsSigninStatusChangeDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				// n is read once, so the loop bound does not follow the list shrinking; the break
				// after RemoveAt is what keeps the index valid.
				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnLcsSigninStatusChangeDelegate && sinkHelper.m_OnLcsSigninStatusChangeDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// Shares the connection point and helper list with every other event; subscribing here
		/// while another event already has handlers skips Init.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnUpdateLcsPresenceEventHandler OnUpdateLcsPresence
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnUpdateLcsPresenceDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnUpdateLcsPresenceDelegate && sinkHelper.m_OnUpdateLcsPresenceDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						// Unadvise uses the cookie saved at add time; the helper is already out of
						// the list, so it is not matched again.
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// Follows the same pattern: one helper, one Advise, one cookie per added handler.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnDeleteLcsPresenceBuddyEventHandler OnDeleteLcsPresenceBuddy
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnDeleteLcsPresenceBuddyDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnDeleteLcsPresenceBuddyDelegate && sinkHelper.m_OnDeleteLcsPresenceBuddyDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						// With n greater than 1, helpers remain for some event, so only this one
						// subscription is undone.
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// The add accessor runs Init only when the connection point is null. After a full teardown
		/// by any event's remove, the next subscription here rebuilds the system.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnLcsPresenceWatcherOfferEventHandler OnLcsPresenceWatcherOffer
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnLcsPresenceWatcherOfferDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnLcsPresenceWatcherOfferDelegate && sinkHelper.m_OnLcsPresenceWatcherOfferDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// Matching uses Delegate.Equals, so an equal delegate built from the same target and
		/// method removes the subscription, not only the exact instance passed to add.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnUpdateLcsPresenceWatcherEventHandler OnUpdateLcsPresenceWatcher
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnUpdateLcsPresenceWatcherDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnUpdateLcsPresenceWatcherDelegate && sinkHelper.m_OnUpdateLcsPresenceWatcherDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// The same lazy setup and last-one teardown apply; the lock keeps a concurrent add on
		/// another event from seeing a half-built or half-released state.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnDeleteLcsPresenceWatcherEventHandler OnDeleteLcsPresenceWatcher
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnDeleteLcsPresenceWatcherDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnDeleteLcsPresenceWatcherDelegate && sinkHelper.m_OnDeleteLcsPresenceWatcherDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// Each added handler becomes its own advised helper, even if it is already subscribed
		/// here.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnUpdateSessionConnectStatusChangeEventHandler OnUpdateSessionConnectStatusChange
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnUpdateSessionConnectStatusChangeDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnUpdateSessionConnectStatusChangeDelegate && sinkHelper.m_OnUpdateSessionConnectStatusChangeDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// The remove accessor scans helpers of all events but only compares this event's delegate
		/// field, skipping helpers where that field is null.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnInviteForAppShareOrWhiteBoardEventHandler OnInviteForAppShareOrWhiteBoard
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnInviteForAppShareOrWhiteBoardDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnInviteForAppShareOrWhiteBoardDelegate && sinkHelper.m_OnInviteForAppShareOrWhiteBoardDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// Handlers here are advised the same way as on the other events. Removing the last one
		/// tears down the connection point for all of them.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnErrorInfoEventHandler OnErrorInfo
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnErrorInfoDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnErrorInfoDelegate && sinkHelper.m_OnErrorInfoDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// The add accessor stores the cookie and delegate on the helper before it is added to the
		/// list.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnReceiveMessageEventHandler OnReceiveMessage
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnReceiveMessageDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnReceiveMessageDelegate && sinkHelper.m_OnReceiveMessageDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// If removing from here leaves no other helpers, the list and connection point are both
		/// cleared before the loop exits.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnUpdateMemberEventHandler OnUpdateMember
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnUpdateMemberDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnUpdateMemberDelegate && sinkHelper.m_OnUpdateMemberDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// The same lock guards this event's add and remove, so a helper is never seen in the list
		/// without its cookie.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnLicenseActivateEventDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnLicenseActivateEventDelegate && sinkHelper.m_OnLicenseActivateEventDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		/// <summary>
		/// Last of the fourteen events; it uses the same lazy setup and last-helper teardown as the
		/// rest.
		/// </summary>
		public event _ICygLcsCollaboEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent
		{
		add
		{
			lock( this )
			{
				// This will advise Sink onto the RCW.
				if ( null == m_ConnectionPoint )
					this.Init(); // Will Initialize Event System if not done already.

				_ICygLcsCollaboEvents_SinkHelper sinkHelper= new _ICygLcsCollaboEvents_SinkHelper();
				int iCookie = 0;
				m_ConnectionPoint.Advise( sinkHelper, out iCookie );
				sinkHelper.m_dwCookie = iCookie;
				sinkHelper.m_OnLicenseDeActivateEventDelegate = value;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}


		remove
		{
			lock (this)
			{		
				if ( null == m_aEventSinkHelpers )
					return;

				int n = m_aEventSinkHelpers.Count;

				for ( int i=0; i<n ; i++ )
				{
					_ICygLcsCollaboEvents_SinkHelper sinkHelper = (_ICygLcsCollaboEvents_SinkHelper)m_aEventSinkHelpers[i];
					if ( null != sinkHelper.m_OnLicenseDeActivateEventDelegate && sinkHelper.m_OnLicenseDeActivateEventDelegate.Equals( value ) )
					{
						m_aEventSinkHelpers.RemoveAt( i );
						m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
						if ( n>1 )
							break;

						// 모든 항목이 삭제되었음으로 연결 포인트도 해지하자.
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		}

		#region IDisposable Members

		/// <summary>
		/// Invokes, by reflection, whichever instance Finalize method the runtime type resolves to,
		/// then suppresses finalization so the garbage collector does not run it a second time. It
		/// does not touch the helper list or the connection point itself.
		/// </summary>
		public void Dispose()
		{
			GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
