/*
 * Lets managed code subscribe to events from a COM object that acts as a connection point
 * container. The first handler added, for any of the eight events, looks up the connection point.
 * Each added handler gets its own sink helper, registered with Advise, and the cookie it returns
 * is stored on that helper. All events share one list of helpers and one connection point.
 * Removing a handler finds its helper, calls Unadvise and drops it from the list. When the last
 * helper of any kind is removed, the connection point is released and both fields are reset, so
 * the next add starts over with Init.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
namespace BraraRix {

	internal sealed partial class _ITellaViaExpAcdEvents_EventProvider : _ITellaViaExpAcdEvents_Event, IDisposable {
		/// <summary>
		/// Set once by the constructor and never changed; Init uses it to look up the connection
		/// point again after a full release.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One list shared by all eight events; null before the first add and again after the last
		/// remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means not yet initialised or released; each add checks this before it calls Advise.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Called only from inside the add accessors, under the lock. FindConnectionPoint reports a
		/// failing HRESULT as an exception, which skips the assignments below, so the next add
		/// tries again.
		/// </summary>
		private void Init() {
			IConnectionPoint pCP = null;
			// FindConnectionPoint expects the IID of the outgoing event interface, despite what
			// this variable is called.
			Guid m_ClsID = new Guid("60EEEF49-C2C1-47F4-B377-BECF63A0F60C");
			// Re-creating the list here also throws away any helper references left over, which is
			// only expected when the list is already empty.
			m_ConnectionPointContainer.FindConnectionPoint(ref m_ClsID, out pCP);
			m_ConnectionPoint = pCP;
			m_aEventSinkHelpers = new ArrayList();
		}


		public event _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler OnAgentStateLoggedOff
		{
		add
		{
			// Locks on the provider instance so that concurrent add and remove calls cannot
			// corrupt the shared list or the connection point.
			lock(this) {
				if(m_ConnectionPoint == null) {
					Init();
				}
				// Each subscription gets its own sink, so a source with two handlers calls two
				// sinks, one for each handler.
				_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int cookie = 0;
				// If Advise throws, the helper is never added to the list, so no entry exists
				// without a valid cookie.
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_OnAgentStateLoggedOffDelegate = value;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}


		remove
		{
			lock(this) {
				// A null list means nothing is subscribed, so the remove does nothing.
				if(m_aEventSinkHelpers != null) {
					// Counts the helpers of every event, not just this one, so the release below
					// happens only when no handler of any event remains.
					int helperCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if(0 < helperCount) {
						for(;;) {
							_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper)m_aEventSinkHelpers[index];
							// Matches by delegate equality on this event's field only; helpers
							// created for other events have null here and are skipped.
							if (eventSinkHelper.m_OnAgentStateLoggedOffDelegate != null && eventSinkHelper.m_OnAgentStateLoggedOffDelegate.Equals(value)) {
								// Worked example: list [hA, hB] with count 2. Removing A matches
								// at index 0 and unadvises, and the connection point is kept.
								// Removing B then sees count 1 and releases it.
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								// helperCount was taken before RemoveAt, so 1 here means the list
								// is now empty.
								if(helperCount == 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								// Stops at the first match, so a handler added twice needs two
								// removes.
								break;
							}
							index++;
							// A value that was never added simply runs the loop to its end without
							// any change.
							if(index >= helperCount)
								break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Adds and removes work exactly as for OnAgentStateLoggedOff, using the BusyAcd delegate
		/// field of the helper.
		/// </summary>
		public event _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler OnAgentStateBusyAcd
		{
		add
		{
			lock(this) {
				if(m_ConnectionPoint == null) {
					Init();
				}
				_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_OnAgentStateBusyAcdDelegate = value;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}


		remove
		{
			lock(this) {
				if(m_aEventSinkHelpers != null) {
					int helperCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if(0 < helperCount) {
						for(;;) {
							_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper)m_aEventSinkHelpers[index];
							// The match uses the BusyAcd field, so a delegate subscribed to
							// another event never matches here.
							if (eventSinkHelper.m_OnAgentStateBusyAcdDelegate != null && eventSinkHelper.m_OnAgentStateBusyAcdDelegate.Equals(value)) {
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if(helperCount == 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
							if(index >= helperCount)
								break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Uses the same Advise and Unadvise pattern, keyed on the Ready delegate field.
		/// </summary>
		public event _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler OnAgentStateReady
		{
		add
		{
			lock(this) {
				if(m_ConnectionPoint == null) {
					Init();
				}
				_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_OnAgentStateReadyDelegate = value;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}


		remove
		{
			lock(this) {
				if(m_aEventSinkHelpers != null) {
					int helperCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if(0 < helperCount) {
						for(;;) {
							_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (eventSinkHelper.m_OnAgentStateReadyDelegate != null && eventSinkHelper.m_OnAgentStateReadyDelegate.Equals(value)) {
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if(helperCount == 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
							if(index >= helperCount)
								break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Uses the same pattern, keyed on the NotReady delegate field.
		/// </summary>
		public event _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler OnAgentStateNotReady
		{
		add
		{
			lock(this) {
				if(m_ConnectionPoint == null) {
					Init();
				}
				_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_OnAgentStateNotReadyDelegate = value;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}


		remove
		{
			lock(this) {
				if(m_aEventSinkHelpers != null) {
					int helperCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if(0 < helperCount) {
						for(;;) {
							_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (eventSinkHelper.m_OnAgentStateNotReadyDelegate != null && eventSinkHelper.m_OnAgentStateNotReadyDelegate.Equals(value)) {
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if(helperCount == 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
							if(index >= helperCount)
								break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Uses the same pattern, keyed on the Unknown delegate field.
		/// </summary>
		public event _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler OnAgentStateUnknown
		{
		add
		{
			lock(this) {
				if(m_ConnectionPoint == null) {
					Init();
				}
				_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_OnAgentStateUnknownDelegate = value;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}


		remove
		{
			lock(this) {
				if(m_aEventSinkHelpers != null) {
					int helperCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if(0 < helperCount) {
						for(;;) {
							_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (eventSinkHelper.m_OnAgentStateUnknownDelegate != null && eventSinkHelper.m_OnAgentStateUnknownDelegate.Equals(value)) {
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if(helperCount == 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
							if(index >= helperCount)
								break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Uses the same pattern, keyed on the WorkingAfterCall delegate field.
		/// </summary>
		public event _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler OnAgentStateWorkingAfterCall
		{
		add
		{
			lock(this) {
				if(m_ConnectionPoint == null) {
					Init();
				}
				_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_OnAgentStateWorkingAfterCallDelegate = value;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}


		remove
		{
			lock(this) {
				if(m_aEventSinkHelpers != null) {
					int helperCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if(0 < helperCount) {
						for(;;) {
							_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (eventSinkHelper.m_OnAgentStateWorkingAfterCallDelegate != null && eventSinkHelper.m_OnAgentStateWorkingAfterCallDelegate.Equals(value)) {
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if(helperCount == 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
							if(index >= helperCount)
								break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Uses the same pattern, keyed on the OnResult delegate field.
		/// </summary>
		public event _ITellaViaExpAcdEvents_OnResultEventHandler OnResult
		{
		add
		{
			lock(this) {
				if(m_ConnectionPoint == null) {
					Init();
				}
				_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_OnResultDelegate = value;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}


		remove
		{
			lock(this) {
				if(m_aEventSinkHelpers != null) {
					int helperCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if(0 < helperCount) {
						for(;;) {
							_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (eventSinkHelper.m_OnResultDelegate != null && eventSinkHelper.m_OnResultDelegate.Equals(value)) {
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if(helperCount == 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
							if(index >= helperCount)
								break;
						}
					}
				}
			}
		}
		}
		/// <summary>
		/// Uses the same pattern, keyed on the emergency offering delegate field, and is the last
		/// of the eight events sharing the one helper list.
		/// </summary>
		public event _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler OnAcdEmergencyOffering
		{
		add
		{
			lock(this) {
				if(m_ConnectionPoint == null) {
					Init();
				}
				_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_OnAcdEmergencyOfferingDelegate = value;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}


		remove
		{
			lock(this) {
				if(m_aEventSinkHelpers != null) {
					int helperCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if(0 < helperCount) {
						for(;;) {
							_ITellaViaExpAcdEvents_SinkHelper eventSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (eventSinkHelper.m_OnAcdEmergencyOfferingDelegate != null && eventSinkHelper.m_OnAcdEmergencyOfferingDelegate.Equals(value)) {
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								// As with the other events, releasing the connection point here
								// also ends subscriptions that no longer exist for other events,
								// because the count covers all of them.
								if(helperCount == 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
							if(index >= helperCount)
								break;
						}
					}
				}
			}
		}
		}

		/// <summary>
		/// Throws InvalidCastException if pObject is not a connection point container. No lookup
		/// happens until the first add.
		/// </summary>
		public _ITellaViaExpAcdEvents_EventProvider(Object pObject) {
			m_ConnectionPointContainer = (IConnectionPointContainer)pObject;
		}
		public void Dispose() {
			// Looks up the non-public instance Finalize method through reflection and invokes it
			// directly, so cleanup runs at Dispose time.
			GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			// Removes the object from the finalizer queue so that the cleanup just invoked is not
			// run a second time by the runtime.
			GC.SuppressFinalize(this);
		}
	}
}
