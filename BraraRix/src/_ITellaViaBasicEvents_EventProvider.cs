/*
 * Connects a COM connection-point event source to .NET events. Each add to a public event creates
 * a new _ITellaViaBasicEvents_SinkHelper, advises it on one shared IConnectionPoint, and stores
 * the returned cookie and the handler on that helper. All events share that connection point and
 * one ArrayList of helpers. Init looks the connection point up lazily on the first add, using the
 * container given to the constructor. Remove unadvises and drops the first matching helper; when
 * the last helper goes, both shared fields return to null, so a later add runs Init again. Every
 * accessor holds lock(this), and Dispose runs Finalize through reflection.
 */
namespace BraraRix
{
using System.Runtime.InteropServices;

 	 internal sealed partial class _ITellaViaBasicEvents_EventProvider : 
		_ITellaViaBasicEvents_Event,
		System.IDisposable
	{
		/// <summary>
		/// The container passed to the constructor. Only Init reads it, so the connection point can
		/// be looked up again after a full release. Nothing shown clears it, so it lives as long as
		/// the provider.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// The one list of live helpers for every event of this class, kept in the order they were
		/// added. It is null before the first add and again after the last remove, and remove
		/// accessors treat null as "nothing subscribed". Init puts in a new empty list. The field
		/// changes only while lock(this) is held.
		/// </summary>
		System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// The single connection point that every event advises on. Null means it was never found
		/// or was released after the last remove. Each add tests it to decide whether Init must run
		/// first. It is nulled in the same block as the helper list, so the two fields are null or
		/// set together.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Called only from add accessors, with lock(this) held, and only when m_ConnectionPoint is
		/// null. It asks the container for the connection point of a fixed interface ID and starts
		/// a new helper list. The null test in the callers keeps Init from running while advised
		/// helpers exist, because the last removal clears both fields in the same block.
		/// </summary>
		private void Init()
		{
			 System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
			 // The interface ID is built with the Guid(byte[]) constructor, which accepts only an
			 // array of exactly 16 bytes. It is the ID of the outgoing interface that the
			 // container is asked to serve.
			 System.Guid g_IID = new System.Guid(new byte[] {48,159,63,71,186,122,167,75,144,242,4,3,70,152,30,235});
			 // The ComTypes FindConnectionPoint returns void, so a failing HRESULT comes back as
			 // an exception. The exception leaves Init before either field is assigned, so
			 // m_ConnectionPoint stays null and the next add tries the lookup again from the
			 // start.
			 m_ConnectionPointContainer.FindConnectionPoint(ref g_IID,out pCP);
			 // Assigned only after the lookup has returned. If the lookup throws, the provider
			 // stays in its unsubscribed state with both shared fields unchanged.
			 m_ConnectionPoint = pCP;
			 // Any list this replaces holds no helpers. Whenever m_ConnectionPoint is null, the
			 // list was either never made, was nulled by the last remove, or stayed empty because
			 // an earlier Advise threw.
			 m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Add and remove follow the shared-list rules described on the fields and steps of this accessor
		/// pair.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallInfoStateConnectedIdEventHandler OnCallInfoStateConnectedId
		{
			// Trace of the first add on a new provider. m_ConnectionPoint is null, so Init finds
			// the connection point and creates an empty list. The new helper is advised, say with
			// cookie 1, and becomes list entry 0. A later add for any other event skips Init,
			// because the connection point is now set, and becomes entry 1.
			add
			{
				// Every add and remove accessor of this class locks the same provider instance.
				// Subscriptions from different threads are therefore serialized, and Init cannot
				// run twice at once. Any other code that locks on this provider object also waits
				// on these accessors.
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Advise runs before the cookie and the handler are stored. If it throws, the
					// new helper is dropped and the list is unchanged, but a connection point that
					// Init found during this call stays set.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					// The cookie is kept on the helper itself. It is the only record that the
					// remove accessor can pass to Unadvise for this subscription.
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallInfoStateConnectedIdDelegate = value;
					// The helper is appended only after Advise has succeeded. As a result, every
					// entry in the list holds a cookie that the connection point issued.
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			// Removes at most one subscription per call. A handler that was added twice needs two
			// removes before both of its helpers are unadvised.
			remove
			{
				lock(this)
				{
					// A null list means no helper exists: either nothing was ever added, or the
					// last helper was already removed. m_ConnectionPoint is null in that state
					// too, so returning here keeps Unadvise from being called on a null reference.
					if (m_aEventSinkHelpers == null)
						return;
					// cnt is read before anything is removed. It bounds the scan, and the cnt==1
					// test later uses it to tell that the helper being dropped was the only one
					// left in the whole list, across all events.
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Delegate.Equals compares target and method, and for multicast delegates
						// the whole invocation list. A handler built again from the same method
						// and target still matches. A combined delegate matches only a helper that
						// stores that same combination.
						if ((aSinkHelper.m_OnCallInfoStateConnectedIdDelegate != null) && (aSinkHelper.m_OnCallInfoStateConnectedIdDelegate.Equals(value) == true))
						{
							// The entry leaves the list before Unadvise. If Unadvise throws, the
							// helper is already gone from the list, and the connection point stays
							// set because the release below is not reached.
							m_aEventSinkHelpers.RemoveAt(i);
							// Unadvise with the helper's own cookie detaches only this sink.
							// Helpers advised for other events, or for the same event with other
							// handlers, stay connected.
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							// Example: list [A] with cnt 1. A matches, is removed and unadvised,
							// and then this branch releases the connection point. With [A, B] and
							// A matching, cnt is 2, the branch is skipped, and B keeps the
							// connection point alive.
							if (cnt==1)
							{
								// ReleaseComObject lowers the runtime callable wrapper's reference
								// count on the connection point. The field is nulled right after,
								// so this provider makes no further calls through the released
								// wrapper.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								// The list is nulled together with the connection point. The next
								// add then sees a null m_ConnectionPoint, runs Init, and gets both
								// a new connection point and a new list.
								m_aEventSinkHelpers = null;
							}
							// Stops after the first match, so only one subscription is removed.
							// The exit is also needed because RemoveAt has shortened the list
							// while cnt still holds the old count.
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// This subscription gets its own sink and cookie, and adding the same delegate twice means it
		/// must be removed twice.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallInfoStateOriginEventHandler OnCallInfoStateOrigin
		{
			// The handler takes one ref string named origin. If the same delegate is added twice,
			// it gets two helpers, say with cookies 7 and 8. The first remove finds the cookie-7
			// helper first, because the scan starts at index 0. The cookie-8 helper keeps
			// delivering until a second remove.
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The out cookie starts at 0 only because C# requires out arguments to be
					// assignable locals. Its real value comes from the connection point on
					// success.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallInfoStateOriginDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Only the origin field of each helper is tested. Helpers created by other
						// events' adds have this field unset by their own accessors, so they are
						// passed over.
						if ((aSinkHelper.m_OnCallInfoStateOriginDelegate != null) && (aSinkHelper.m_OnCallInfoStateOriginDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							// If origin's helper is the last entry of the shared list, this branch
							// releases the connection point even though other events were
							// subscribed earlier and removed. Later adds for any event will find
							// it again through Init.
							if (cnt==1)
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
		}
		/// <summary>
		/// Removing a delegate that was never added leaves the list and the connection point unchanged.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallInfoStateReasonEventHandler OnCallInfoStateReason
		{
			// The handler takes one ref string named reason. Because the parameter is by
			// reference, an assignment inside the handler changes the caller's variable rather
			// than a local copy.
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallInfoStateReasonDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					// Removing the reason handler before any add, or after everything was removed,
					// returns here without touching COM.
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if ((aSinkHelper.m_OnCallInfoStateReasonDelegate != null) && (aSinkHelper.m_OnCallInfoStateReasonDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							// Unadvise receives the cookie that Advise issued for this helper in
							// the add accessor. Without the cookie stored on the helper, this
							// single subscription could not be detached.
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The remove accessor matches only helpers whose trunk delegate field is set.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallInfoStateTrunkEventHandler OnCallInfoStateTrunk
		{
			// The handler takes one ref string named trunk. This is a different delegate type from
			// the trunk argument of OnIncomingCall, so the two subscriptions never match each
			// other on remove.
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallInfoStateTrunkDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					// Example of the scan bound: the list is [Logout, Trunk, Dial], so cnt is 3.
					// The trunk match is found at i = 1, removed, unadvised, and the loop ends at
					// once. The list is left as [Logout, Dial].
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if ((aSinkHelper.m_OnCallInfoStateTrunkDelegate != null) && (aSinkHelper.m_OnCallInfoStateTrunkDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							// Here cnt is the count across every event's helpers, not only trunk
							// helpers. The release happens only when the trunk helper was the one
							// entry left.
							if (cnt==1)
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
		}
		/// <summary>
		/// Takes a parameterless handler. Its add and remove follow the shared scheme, and this
		/// event's helper field is m_OnLogoutDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnLogoutEventHandler OnLogout
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Each logout subscription is advised on its own, so the connection point sees
					// one sink per handler rather than one sink shared by all handlers.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnLogoutDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// A null value never matches, because the field test requires a non-null
						// stored delegate. Removing null therefore scans the whole list and
						// changes nothing.
						if ((aSinkHelper.m_OnLogoutDelegate != null) && (aSinkHelper.m_OnLogoutDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// After the first matching logout helper is removed, any later
							// duplicates of the same handler stay in the list in their original
							// order.
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// The handler receives result and message as two ref strings. Many result events below
		/// share this two-string shape, but each has its own delegate type and its own field on the
		/// helper.
		/// </summary>
		public event _ITellaViaBasicEvents_OnDialResultEventHandler OnDialResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Advise hands the connection point a new sink object for every dial-result
					// subscription. Three adds mean three sinks and three cookies.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnDialResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if ((aSinkHelper.m_OnDialResultDelegate != null) && (aSinkHelper.m_OnDialResultDelegate.Equals(value) == true))
						{
							// Example: the list is [DialA, DialB] and DialB is removed. cnt is 2,
							// so after RemoveAt(1) and Unadvise the connection point is kept for
							// DialA.
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Hold results arrive through the two-ref-string handler shape. The stored field is
		/// m_OnHoldResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnHoldResultEventHandler OnHoldResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// If the connection point was released by an earlier last removal, Init has
					// just found it again before this Advise runs.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnHoldResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// The match is found by equality on the handler, not by reference identity
						// of the helper. A caller therefore removes with the delegate, never with
						// a cookie.
						if ((aSinkHelper.m_OnHoldResultDelegate != null) && (aSinkHelper.m_OnHoldResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								// From here on the provider is in the same state as a newly
								// constructed one, apart from the container it keeps.
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// If this is the only subscription left, removing it releases the connection point for all
		/// events.
		/// </summary>
		public event _ITellaViaBasicEvents_OnAnswerResultEventHandler OnAnswerResult
		{
			// Trace: after adds for AnswerResult then HoldResult, the list is [Answer, Hold].
			// Removing Answer takes index 0 with cnt 2, so the connection point stays. Removing
			// Hold next sees cnt 1 and releases it.
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// Only the answer-result field is set on this new helper by this accessor, so
					// its remove looks only at that field.
					aSinkHelper.m_OnAnswerResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// A delegate added to a different event never matches here, even if it is
						// the same object, because only m_OnAnswerResultDelegate is compared.
						if ((aSinkHelper.m_OnAnswerResultDelegate != null) && (aSinkHelper.m_OnAnswerResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Uses the result/message ref-string handler shape. Its helper field is
		/// m_OnPrepareAddToConferenceResultDelegate, which is separate from the field used by
		/// OnAddToConferenceResult.
		/// </summary>
		public event _ITellaViaBasicEvents_OnPrepareAddToConferenceResultEventHandler OnPrepareAddToConferenceResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// While the lock is held, an Advise that blocks or waits also delays every
					// other add and remove on this provider.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnPrepareAddToConferenceResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Subscribing the same handler to both OnPrepareAddToConferenceResult and
						// OnAddToConferenceResult creates two helpers. Removing it from one event
						// leaves the other helper advised.
						if ((aSinkHelper.m_OnPrepareAddToConferenceResultDelegate != null) && (aSinkHelper.m_OnPrepareAddToConferenceResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Follows the shared add/remove scheme with field m_OnSetupConferenceResultDelegate and
		/// the two-ref-string handler.
		/// </summary>
		public event _ITellaViaBasicEvents_OnSetupConferenceResultEventHandler OnSetupConferenceResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnSetupConferenceResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if ((aSinkHelper.m_OnSetupConferenceResultDelegate != null) && (aSinkHelper.m_OnSetupConferenceResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							// Example with five helpers from mixed events, where the
							// setup-conference helper is at index 4. cnt is 5, it is removed and
							// unadvised, and the other four keep the connection point alive.
							if (cnt==1)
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
		}
		/// <summary>
		/// Forward results use the result/message handler shape. This event is distinct from
		/// OnForwardInfo, which passes a single int.
		/// </summary>
		public event _ITellaViaBasicEvents_OnForwardResultEventHandler OnForwardResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// The handler is stored on a helper object that the list owns. The caller's
					// delegate reference is kept alive for as long as the helper stays in the
					// list.
					aSinkHelper.m_OnForwardResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Null-checking the field first avoids calling Equals on a null stored
						// delegate. Helpers belonging to other events are skipped on that test
						// alone.
						if ((aSinkHelper.m_OnForwardResultDelegate != null) && (aSinkHelper.m_OnForwardResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Park results reach a two-ref-string handler. The field is m_OnParkResultDelegate,
		/// separate from the field used for unpark results.
		/// </summary>
		public event _ITellaViaBasicEvents_OnParkResultEventHandler OnParkResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Like every add here, this Advise targets the shared connection point, so
					// park subscriptions and call-state subscriptions are advised on the same
					// object.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnParkResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// When several park handlers are subscribed, only the first helper in list
						// order whose stored delegate equals the value is taken out.
						if ((aSinkHelper.m_OnParkResultDelegate != null) && (aSinkHelper.m_OnParkResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler shape is result and message by reference. Adds and removes pair up one to
		/// one through the helper field m_OnUnparkResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnUnparkResultEventHandler OnUnparkResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// A throwing Advise leaves no unpark helper behind, so a matching remove later
					// finds nothing to undo for that failed add.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnUnparkResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Equality here follows Delegate.Equals. Two separately created delegates
						// for the same static method compare equal and can remove each other's
						// subscription.
						if ((aSinkHelper.m_OnUnparkResultDelegate != null) && (aSinkHelper.m_OnUnparkResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Pickup results use the shared two-ref-string shape and the helper field
		/// m_OnPickupResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnPickupResultEventHandler OnPickupResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Calls to Advise happen under the provider lock, so two concurrent pickup
					// subscriptions get their cookies one after the other.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnPickupResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if ((aSinkHelper.m_OnPickupResultDelegate != null) && (aSinkHelper.m_OnPickupResultDelegate.Equals(value) == true))
						{
							// Removing by index i is correct only because the scan stops right
							// after this removal. Continuing would read entries shifted down by
							// one against the stale count.
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Drop results arrive as result and message ref strings. The helper field is
		/// m_OnDropResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnDropResultEventHandler OnDropResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// After this assignment the helper carries the drop handler and the cookie
					// from this Advise. The pair is later used together for matching and Unadvise.
					aSinkHelper.m_OnDropResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if ((aSinkHelper.m_OnDropResultDelegate != null) && (aSinkHelper.m_OnDropResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
							{
								// Reached only when cnt was 1, that is, when the drop helper just
								// removed was the whole list. A drop helper removed alongside
								// others keeps the connection point.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Unhold results reach a two-ref-string handler. Its helper field m_OnUnholdResultDelegate
		/// is separate from the one for OnHoldResult.
		/// </summary>
		public event _ITellaViaBasicEvents_OnUnholdResultEventHandler OnUnholdResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// A second subscription of the same unhold handler advises another sink. The
					// source then has two sinks registered for what is one handler on the .NET
					// side.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnUnholdResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Removing the hold handler does not touch unhold helpers, because only
						// the unhold field is compared here.
						if ((aSinkHelper.m_OnUnholdResultDelegate != null) && (aSinkHelper.m_OnUnholdResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Setup-transfer results use the result/message ref-string shape. The helper field is
		/// m_OnSetupTransferResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnSetupTransferResultEventHandler OnSetupTransferResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// The field name ties this helper to setup-transfer removal only. Complete-
					// and blind-transfer subscriptions use their own fields and their own helpers.
					aSinkHelper.m_OnSetupTransferResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if ((aSinkHelper.m_OnSetupTransferResultDelegate != null) && (aSinkHelper.m_OnSetupTransferResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
							{
								// Example: the list holds only this setup-transfer helper, so cnt
								// is 1. After removal, ReleaseComObject runs, and the next
								// subscription of any event pays for a new FindConnectionPoint.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Complete-transfer results reach a handler that takes result and message by reference.
		/// The field is m_OnCompleteTransferResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCompleteTransferResultEventHandler OnCompleteTransferResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Under the shared lock, Init (when needed) and this Advise form a single step
					// as seen by other threads. No other accessor can see a found connection point
					// with a null list.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCompleteTransferResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// A handler that was combined with another before being added is stored as
						// a multicast delegate. To remove it, the caller must pass an equal
						// combination, not one of its parts.
						if ((aSinkHelper.m_OnCompleteTransferResultDelegate != null) && (aSinkHelper.m_OnCompleteTransferResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Blind-transfer results come through the shared two-ref-string handler shape, with the
		/// helper field m_OnBlindTransferResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnBlindTransferResultEventHandler OnBlindTransferResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The new sink for this blind-transfer handler is registered before it is
					// stored in the list. No list entry ever lacks its registration.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnBlindTransferResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Scanning stops at the first equal blind-transfer delegate, so the cost
						// of a remove grows with the total number of helpers across all events.
						if ((aSinkHelper.m_OnBlindTransferResultDelegate != null) && (aSinkHelper.m_OnBlindTransferResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Redirect results arrive as result and message ref strings. The helper field is
		/// m_OnRedirectResultDelegate, which is unrelated to the redirection and redirecting ID
		/// events below.
		/// </summary>
		public event _ITellaViaBasicEvents_OnRedirectResultEventHandler OnRedirectResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The out cookie is written by Advise. The initial 0 is overwritten whenever
					// the call returns normally.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnRedirectResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Only helpers whose redirect-result field is non-null are compared, so
						// redirection-ID and redirecting-ID helpers are never removed by this
						// accessor.
						if ((aSinkHelper.m_OnRedirectResultDelegate != null) && (aSinkHelper.m_OnRedirectResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Swap-hold results use the two-ref-string shape and the helper field
		/// m_OnSwapHoldResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnSwapHoldResultEventHandler OnSwapHoldResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// This helper gets only its swap-hold field from this accessor. One helper
					// therefore represents exactly one subscription to one event.
					aSinkHelper.m_OnSwapHoldResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if ((aSinkHelper.m_OnSwapHoldResultDelegate != null) && (aSinkHelper.m_OnSwapHoldResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
							{
								// A swap-hold removal that empties the list releases the shared
								// connection point for all events, not just for swap-hold.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Add-to-conference results reach a two-ref-string handler. Its field,
		/// m_OnAddToConferenceResultDelegate, is distinct from the prepare and setup conference
		/// fields.
		/// </summary>
		public event _ITellaViaBasicEvents_OnAddToConferenceResultEventHandler OnAddToConferenceResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// Storing the handler after Advise means a failed Advise never leaves a stored
					// handler that the list does not track.
					aSinkHelper.m_OnAddToConferenceResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Example: the list is [Prepare(X), AddConf(X)] and X is removed from
						// OnAddToConferenceResult. i = 0 fails the field test, i = 1 matches, and
						// Prepare(X) remains advised.
						if ((aSinkHelper.m_OnAddToConferenceResultDelegate != null) && (aSinkHelper.m_OnAddToConferenceResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Secure-call results use the result/message ref-string handler shape, with the helper
		/// field m_OnSecureCallResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnSecureCallResultEventHandler OnSecureCallResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The connection point is already non-null here. Either this call's Init set
					// it, or an earlier add did and no last-removal has cleared it since.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnSecureCallResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Delegate equality makes a secure-call handler removable with any
						// delegate instance built from the same target and method.
						if ((aSinkHelper.m_OnSecureCallResultDelegate != null) && (aSinkHelper.m_OnSecureCallResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Complete-call results reach result and message by reference. The helper field is
		/// m_OnCompleteCallResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCompleteCallResultEventHandler OnCompleteCallResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Each complete-call add produces exactly one Advise call and exactly one list
					// entry, and the matching remove undoes both.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCompleteCallResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if ((aSinkHelper.m_OnCompleteCallResultDelegate != null) && (aSinkHelper.m_OnCompleteCallResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							// With cnt greater than 1, the connection point stays, because other
							// helpers listed in m_aEventSinkHelpers still rely on it.
							if (cnt==1)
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
		}
		/// <summary>
		/// Takes the same result/message shape. The event name, delegate type and helper field all
		/// use the spelling Unomplete, and matching depends on that exact field name.
		/// </summary>
		public event _ITellaViaBasicEvents_OnUnompleteCallResultEventHandler OnUnompleteCallResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// Stored in m_OnUnompleteCallResultDelegate. Removal compares against this
					// same field, so add and remove stay paired.
					aSinkHelper.m_OnUnompleteCallResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// A handler subscribed to OnCompleteCallResult cannot be removed through
						// this event, because the two use different delegate types and different
						// helper fields.
						if ((aSinkHelper.m_OnUnompleteCallResultDelegate != null) && (aSinkHelper.m_OnUnompleteCallResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Break-in results use the shared two-ref-string shape, with the helper field
		/// m_OnBreakInResultDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnBreakInResultEventHandler OnBreakInResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// A COM failure in Advise surfaces as an exception from this add. The caller
					// sees the subscription fail, and no break-in helper is kept.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnBreakInResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// The first helper in list order with an equal break-in delegate is the
						// one unadvised, whatever its position relative to other events' helpers.
						if ((aSinkHelper.m_OnBreakInResultDelegate != null) && (aSinkHelper.m_OnBreakInResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Subscriptions share one connection point with every other event in this class.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallInfoStateRedirectionIdEventHandler OnCallInfoStateRedirectionId
		{
			// The handler takes one ref string named redirectionID. Example: with the list
			// [RedirectionId(X)], removing X gives cnt 1 and a full release.
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// The field m_OnCallInfoStateRedirectionIdDelegate is separate from
					// m_OnCallInfoStateRedirectingIdDelegate, so each of the two events keeps its
					// own helpers.
					aSinkHelper.m_OnCallInfoStateRedirectionIdDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Only redirection-ID helpers are compared. A redirecting-ID handler with
						// the same target method is a different delegate type and never matches.
						if ((aSinkHelper.m_OnCallInfoStateRedirectionIdDelegate != null) && (aSinkHelper.m_OnCallInfoStateRedirectionIdDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler receives two ints, keyID and currentIcon, by value. Neither argument is
		/// passed by reference, unlike most events here.
		/// </summary>
		public event _ITellaViaBasicEvents_OnPhoneStatusKeyIconEventHandler OnPhoneStatusKeyIcon
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Each key-icon subscription gets its own sink and cookie, so one handler
					// added three times is delivered to three times by separate sinks.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnPhoneStatusKeyIconDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// The remove accessor matches on m_OnPhoneStatusKeyIconDelegate alone.
						// Key-display and key-lamp helpers for the same key are not affected.
						if ((aSinkHelper.m_OnPhoneStatusKeyIconDelegate != null) && (aSinkHelper.m_OnPhoneStatusKeyIconDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// One helper is created for each add.
		/// </summary>
		public event _ITellaViaBasicEvents_OnPhoneStatusKeyDisplayEventHandler OnPhoneStatusKeyDisplay
		{
			// The handler takes keyID as an int and text as a ref string. Example: adding handlers
			// A and B gives list entries at the next two indexes. Removing B leaves A's sink
			// advised.
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The connection point is shared, so key-display sinks are registered on the
					// same object as every other event's sinks.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnPhoneStatusKeyDisplayDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// A key-display handler added under a different delegate instance of the
						// same method still matches here, because Delegate.Equals compares method
						// and target.
						if ((aSinkHelper.m_OnPhoneStatusKeyDisplayDelegate != null) && (aSinkHelper.m_OnPhoneStatusKeyDisplayDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler receives an int ID and two ref strings, statusbar1 and statusbar2. The
		/// helper field is m_OnDisplayPageDesilessDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnDisplayPageDesilessEventHandler OnDisplayPageDesiless
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// This add does not check whether the same handler is already subscribed.
					// Duplicates are accepted and advised again.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnDisplayPageDesilessDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Only one display-page helper is removed per call, even when the same
						// handler was subscribed several times.
						if ((aSinkHelper.m_OnDisplayPageDesilessDelegate != null) && (aSinkHelper.m_OnDisplayPageDesilessDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler gets a single int, nForwardStatus, by value. It does not share the
		/// two-string shape of OnForwardResult.
		/// </summary>
		public event _ITellaViaBasicEvents_OnForwardInfoEventHandler OnForwardInfo
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// This event's sink is advised independently of the forward-result sinks.
					// Subscribing to one of them does not subscribe to the other.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnForwardInfoDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Removing a forward-info handler that was only subscribed to
						// OnForwardResult changes nothing, because only the forward-info field is
						// compared.
						if ((aSinkHelper.m_OnForwardInfoDelegate != null) && (aSinkHelper.m_OnForwardInfoDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler takes three ref strings: UCID, callerID and trunk. They share names with the
		/// single-argument call-info events, but each event is subscribed on its own.
		/// </summary>
		public event _ITellaViaBasicEvents_OnIncomingCallEventHandler OnIncomingCall
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// One sink is advised per incoming-call handler. Subscribing the call-info
					// events as well adds further sinks to the same connection point.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnIncomingCallDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// The three-string incoming-call delegate type differs from every
						// single-string handler type, so only incoming-call helpers can match
						// here.
						if ((aSinkHelper.m_OnIncomingCallDelegate != null) && (aSinkHelper.m_OnIncomingCallDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Takes a parameterless handler. The helper field is m_OnLoginCompleteBySoftPhoneDelegate,
		/// which is separate from the field for OnLoginCompleteByCti.
		/// </summary>
		public event _ITellaViaBasicEvents_OnLoginCompleteBySoftPhoneEventHandler OnLoginCompleteBySoftPhone
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// If this is the first add after a full release, Init has just created a new
					// empty list, and this helper becomes entry 0.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnLoginCompleteBySoftPhoneDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Removing the soft-phone login handler leaves a CTI login subscription
						// with the same handler in place, since the fields differ.
						if ((aSinkHelper.m_OnLoginCompleteBySoftPhoneDelegate != null) && (aSinkHelper.m_OnLoginCompleteBySoftPhoneDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler receives hour, minute and second as three ints by value. The helper field is
		/// m_OnPhoneShowTalkTimeDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnPhoneShowTalkTimeEventHandler OnPhoneShowTalkTime
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Each talk-time subscription registers its own sink. The number of sinks on
					// the connection point equals the number of helpers in the list.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnPhoneShowTalkTimeDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Equality on the stored talk-time delegate decides the match. Which
						// values the handler received earlier plays no part.
						if ((aSinkHelper.m_OnPhoneShowTalkTimeDelegate != null) && (aSinkHelper.m_OnPhoneShowTalkTimeDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Takes a parameterless handler and stores it in m_OnLoginCompleteByCtiDelegate. It is
		/// paired with OnLoginErrorByCti only by naming, not by any shared state.
		/// </summary>
		public event _ITellaViaBasicEvents_OnLoginCompleteByCtiEventHandler OnLoginCompleteByCti
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Advise runs while the provider lock is held. A CTI login subscription made
					// during another thread's remove waits until that remove finishes.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnLoginCompleteByCtiDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Example: the list is [LoginCti(H), LoginSoft(H)] and H is removed here.
						// i = 0 matches, cnt is 2, and the soft-phone helper keeps the connection
						// point.
						if ((aSinkHelper.m_OnLoginCompleteByCtiDelegate != null) && (aSinkHelper.m_OnLoginCompleteByCtiDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler receives year, month, day, hour and minute as five ints by value. The
		/// accessors never read these values.
		/// </summary>
		public event _ITellaViaBasicEvents_OnPhoneDateTimeEventHandler OnPhoneDateTime
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The date-time sink is advised like all others. The provider never interprets
					// the five integers itself.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnPhoneDateTimeDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// The date-time field is the only one compared, so a handler subscribed to
						// OnPhoneShowTalkTime is never removed through this event.
						if ((aSinkHelper.m_OnPhoneDateTimeDelegate != null) && (aSinkHelper.m_OnPhoneDateTimeDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Each add advises a separate sink.
		/// </summary>
		public event _ITellaViaBasicEvents_OnPhoneShowDisplayEventHandler OnPhoneShowDisplay
		{
			// The handler takes one ref string named text. Example: with the list [Display(A),
			// Display(A)], one remove drops index 0 and leaves the second helper advised.
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// A failed Advise here leaves the display subscription unrecorded. There is
					// then nothing for a matching remove to find.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnPhoneShowDisplayDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Matching uses m_OnPhoneShowDisplayDelegate only. Clear-display and
						// key-display handlers are never affected by this remove.
						if ((aSinkHelper.m_OnPhoneShowDisplayDelegate != null) && (aSinkHelper.m_OnPhoneShowDisplayDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Takes a parameterless handler and stores it in m_OnPhoneClearDisplayDelegate. Its
		/// subscription is independent of OnPhoneShowDisplay.
		/// </summary>
		public event _ITellaViaBasicEvents_OnPhoneClearDisplayEventHandler OnPhoneClearDisplay
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// As with every event here, the clear-display sink is a new helper object per
					// add, never a reused one.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnPhoneClearDisplayDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Removing the clear-display handler when no such subscription exists
						// leaves both the list and the connection point untouched.
						if ((aSinkHelper.m_OnPhoneClearDisplayDelegate != null) && (aSinkHelper.m_OnPhoneClearDisplayDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler gets one int, lampStatus, by value. The helper field is
		/// m_OnPhoneStatusLampDelegate, which is separate from the key-lamp field.
		/// </summary>
		public event _ITellaViaBasicEvents_OnPhoneStatusLampEventHandler OnPhoneStatusLamp
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The lamp-status subscription shares the connection point with all other
					// events, so its cookie comes from the same connection point as theirs.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnPhoneStatusLampDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// OnPhoneStatusKeyLamp uses the same int lampStatus parameter, but its
						// delegate type and field differ, so its handlers are not matched here.
						if ((aSinkHelper.m_OnPhoneStatusLampDelegate != null) && (aSinkHelper.m_OnPhoneStatusLampDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler gets one int, lampStatus, by value and is stored in
		/// m_OnPhoneStatusKeyLampDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnPhoneStatusKeyLampEventHandler OnPhoneStatusKeyLamp
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The key-lamp sink is advised before being recorded, matching the order used
					// by every other add accessor in the class.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnPhoneStatusKeyLampDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Example: the list is [Lamp(H), KeyLamp(H)] and H is removed here. i = 0
						// fails because its key-lamp field is not set by its accessor, so i = 1 is
						// removed.
						if ((aSinkHelper.m_OnPhoneStatusKeyLampDelegate != null) && (aSinkHelper.m_OnPhoneStatusKeyLampDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Takes a parameterless handler and stores it in m_OnLoginOverrideDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnLoginOverrideEventHandler OnLoginOverride
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Each login-override add costs one Advise on the shared connection point,
					// plus one Init when the connection point is null.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnLoginOverrideDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Only a non-null login-override field equal to the value counts as a
						// match. Other parameterless events with the same handler are left alone.
						if ((aSinkHelper.m_OnLoginOverrideDelegate != null) && (aSinkHelper.m_OnLoginOverrideDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler gets one int, timeFormat, by value. The accessors never inspect it.
		/// </summary>
		public event _ITellaViaBasicEvents_OnTimeFormatEventHandler OnTimeFormat
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The time-format sink receives its own cookie, which is the value later
					// passed to Unadvise when this handler is removed.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnTimeFormatDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Example: the list is [TimeFormat(H)] only. cnt is 1, so after removal
						// the connection point is released and the list becomes null.
						if ((aSinkHelper.m_OnTimeFormatDelegate != null) && (aSinkHelper.m_OnTimeFormatDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Takes a parameterless handler stored in m_OnLoginErrorBySoftphoneDelegate. Note the
		/// lower-case p in Softphone here, unlike OnLoginCompleteBySoftPhone.
		/// </summary>
		public event _ITellaViaBasicEvents_OnLoginErrorBySoftphoneEventHandler OnLoginErrorBySoftphone
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The soft-phone login-error subscription is advised on the shared point. Its
					// sink is independent of the login-complete sinks.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnLoginErrorBySoftphoneDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// The login-error field alone is compared, so removing it does not
						// unsubscribe login-complete or login-override handlers.
						if ((aSinkHelper.m_OnLoginErrorBySoftphoneDelegate != null) && (aSinkHelper.m_OnLoginErrorBySoftphoneDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Make-call results use the result/message ref-string shape. The helper field is
		/// m_OnMakeCallResultDelegate, separate from the dial-result field.
		/// </summary>
		public event _ITellaViaBasicEvents_OnMakeCallResultEventHandler OnMakeCallResult
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Each make-call subscription is one sink and one cookie. Removing the handler
					// once undoes exactly one of them.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnMakeCallResultDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// A handler subscribed to both OnDialResult and OnMakeCallResult needs one
						// remove on each event to detach both sinks.
						if ((aSinkHelper.m_OnMakeCallResultDelegate != null) && (aSinkHelper.m_OnMakeCallResultDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// Takes a parameterless handler stored in m_OnLoginErrorByCtiDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnLoginErrorByCtiEventHandler OnLoginErrorByCti
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// If Init ran in this call and Advise then throws, the provider keeps a found
					// connection point together with an empty list. A later add reuses it without
					// calling Init.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnLoginErrorByCtiDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Removing the CTI login-error handler when the list holds only other
						// events' helpers scans every entry and returns without a match.
						if ((aSinkHelper.m_OnLoginErrorByCtiDelegate != null) && (aSinkHelper.m_OnLoginErrorByCtiDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// All the call-state events below share this one-argument shape.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateIdleEventHandler OnCallStateIdle
		{
			// The handler takes one ref string named UCID. Example: adding Idle and Dialing
			// handlers gives two helpers. Removing Idle with cnt 2 keeps the connection point for
			// the Dialing one.
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// Stored in m_OnCallStateIdleDelegate. The other call-state events each have
					// their own field, though they all take a UCID string.
					aSinkHelper.m_OnCallStateIdleDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// The call-state delegate types differ from one another, so an Idle
						// handler cannot be removed through another call-state event even if the
						// method is shared.
						if ((aSinkHelper.m_OnCallStateIdleDelegate != null) && (aSinkHelper.m_OnCallStateIdleDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The dial-tone handler takes the UCID string by reference and is stored in
		/// m_OnCallStateDialToneDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateDialToneEventHandler OnCallStateDialTone
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Like every add, this advises a new sink. Subscribing all sixteen call-state
					// events with one handler each makes sixteen helpers.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateDialToneDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Only dial-tone helpers are compared, and only the first equal one is
						// removed.
						if ((aSinkHelper.m_OnCallStateDialToneDelegate != null) && (aSinkHelper.m_OnCallStateDialToneDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The dialing handler takes UCID by reference. Its helper field is
		/// m_OnCallStateDialingDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateDialingEventHandler OnCallStateDialing
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Advise runs under the lock, so a concurrent remove cannot release the
					// connection point between the null check above and this call.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateDialingDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Example: the list is [Idle(H), Dialing(H), Busy(H)] and H is removed
						// here. Only index 1 matches, and the list becomes [Idle(H), Busy(H)].
						if ((aSinkHelper.m_OnCallStateDialingDelegate != null) && (aSinkHelper.m_OnCallStateDialingDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The ring-back handler takes UCID by reference. Its field is
		/// m_OnCallStateRingBackDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateRingBackEventHandler OnCallStateRingBack
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Subscribing to ring-back advises one more sink, alongside any sinks already
					// registered for other call states.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateRingBackDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// A ring-back helper matches only by its own field, so removing other
						// call-state handlers never disturbs it.
						if ((aSinkHelper.m_OnCallStateRingBackDelegate != null) && (aSinkHelper.m_OnCallStateRingBackDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The busy handler takes UCID by reference and is stored in m_OnCallStateBusyDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateBusyEventHandler OnCallStateBusy
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The busy sink's cookie comes from the same connection point as every other
					// helper's cookie. They are all unadvised through that one object.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateBusyDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// When the busy helper is the single list entry, removing it sets off the
						// full release below.
						if ((aSinkHelper.m_OnCallStateBusyDelegate != null) && (aSinkHelper.m_OnCallStateBusyDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The connected-state handler takes UCID by reference. It is separate from
		/// OnCallInfoStateConnectedId, which passes callID instead.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateConnectedEventHandler OnCallStateConnected
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// This connected-state sink and any connected-ID sink are different
					// registrations, each with its own cookie.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateConnectedDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// A handler subscribed to OnCallInfoStateConnectedId is a different
						// delegate type and never matches this field.
						if ((aSinkHelper.m_OnCallStateConnectedDelegate != null) && (aSinkHelper.m_OnCallStateConnectedDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The proceeding handler takes UCID by reference and is stored in
		/// m_OnCallStateProceedingDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateProceedingEventHandler OnCallStateProceeding
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Adding a proceeding handler while the list is null, after a full release,
					// goes through Init first and so finds the connection point anew.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateProceedingDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Only proceeding helpers are examined for equality. The scan still walks
						// past helpers of every other event.
						if ((aSinkHelper.m_OnCallStateProceedingDelegate != null) && (aSinkHelper.m_OnCallStateProceedingDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The on-hold handler takes UCID by reference. Its field, m_OnCallStateOnHoldDelegate, is
		/// distinct from the pending-transfer and pending-conference hold fields.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateOnHoldEventHandler OnCallStateOnHold
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Each on-hold subscription gets a sink of its own, even when the same handler
					// is already subscribed to a related hold state.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateOnHoldDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Removing from OnCallStateOnHold does not touch
						// OnCallStateOnHoldPendingTransfer or OnCallStateOnHoldPendConf
						// subscriptions, since their fields differ.
						if ((aSinkHelper.m_OnCallStateOnHoldDelegate != null) && (aSinkHelper.m_OnCallStateOnHoldDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The pending-transfer hold handler takes UCID by reference and is stored in
		/// m_OnCallStateOnHoldPendingTransferDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateOnHoldPendingTransferEventHandler OnCallStateOnHoldPendingTransfer
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Its sink is advised on the shared connection point, in the same way as the
					// plain on-hold sink.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateOnHoldPendingTransferDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Example: the list is [OnHold(H), PendingTransfer(H)] and H is removed
						// here. i = 0 fails the field test, and i = 1 is removed with cnt 2.
						if ((aSinkHelper.m_OnCallStateOnHoldPendingTransferDelegate != null) && (aSinkHelper.m_OnCallStateOnHoldPendingTransferDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The unknown-state handler takes UCID by reference and is stored in
		/// m_OnCallStateUnknownDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateUnknownEventHandler OnCallStateUnknown
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Subscriptions here follow the same add order as every other event: Init when
					// needed, then Advise, then the cookie, then the handler, then the list.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateUnknownDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Only an equal unknown-state delegate is removed. The null check keeps
						// helpers of other events from reaching Equals.
						if ((aSinkHelper.m_OnCallStateUnknownDelegate != null) && (aSinkHelper.m_OnCallStateUnknownDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The offering handler takes UCID by reference. Its field is
		/// m_OnCallStateOfferingDelegate, which is separate from OnIncomingCall's three-string
		/// handler.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateOfferingEventHandler OnCallStateOffering
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// An offering subscription and an incoming-call subscription are two sinks.
					// Subscribing one does not deliver the other.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateOfferingDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Because the offering delegate type is unique, only helpers created by
						// this event's add can match.
						if ((aSinkHelper.m_OnCallStateOfferingDelegate != null) && (aSinkHelper.m_OnCallStateOfferingDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The conferenced handler takes UCID by reference and is stored in
		/// m_OnCallStateConferencedDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateConferencedEventHandler OnCallStateConferenced
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The conferenced sink is registered like the rest. Its cookie stays valid
					// until this helper is removed and unadvised.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateConferencedDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// The first equal conferenced helper is removed, and its position in the
						// mixed list does not matter.
						if ((aSinkHelper.m_OnCallStateConferencedDelegate != null) && (aSinkHelper.m_OnCallStateConferencedDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The pending-conference hold handler takes UCID by reference and is stored in
		/// m_OnCallStateOnHoldPendConfDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateOnHoldPendConfEventHandler OnCallStateOnHoldPendConf
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// A separate sink is registered for this hold state, independent of both the
					// plain and the pending-transfer hold sinks.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateOnHoldPendConfDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Only this field is compared, so handlers for the other two hold states
						// stay subscribed when this one is removed.
						if ((aSinkHelper.m_OnCallStateOnHoldPendConfDelegate != null) && (aSinkHelper.m_OnCallStateOnHoldPendConfDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The disconnected handler takes UCID by reference. Its field is
		/// m_OnCallStateDisconnectedDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateDisconnectedEventHandler OnCallStateDisconnected
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Each disconnected subscription adds one sink. Nothing here ties it to an
					// earlier connected-state subscription.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateDisconnectedDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Example: the list is [Disconnected(H)] alone. cnt is 1, so removal
						// releases the connection point and a later add of any event starts over
						// with Init.
						if ((aSinkHelper.m_OnCallStateDisconnectedDelegate != null) && (aSinkHelper.m_OnCallStateDisconnectedDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The special-info handler takes UCID by reference and is stored in
		/// m_OnCallStateSpecialInfoDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallStateSpecialInfoEventHandler OnCallStateSpecialInfo
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The special-info sink joins the shared connection point like every other
					// sink in this class.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallStateSpecialInfoDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Matching is limited to the special-info field. The scan otherwise only
						// skips past other events' helpers.
						if ((aSinkHelper.m_OnCallStateSpecialInfoDelegate != null) && (aSinkHelper.m_OnCallStateSpecialInfoDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler takes one ref string named bearerMode and is stored in
		/// m_OnCallInfoStateBearerModeDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallInfoStateBearerModeEventHandler OnCallInfoStateBearerMode
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// Subscribing to bearer mode adds one sink and one cookie, recorded on a new
					// helper at the end of the list.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallInfoStateBearerModeDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Only bearer-mode helpers are compared, and the first equal one is
						// removed.
						if ((aSinkHelper.m_OnCallInfoStateBearerModeDelegate != null) && (aSinkHelper.m_OnCallInfoStateBearerModeDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// This is separate from the callerID argument of OnIncomingCall and is subscribed on its own.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallInfoStateCallerIdEventHandler OnCallInfoStateCallerId
		{
			// The handler takes one ref string named callerID. Example: with the list
			// [Incoming(H), CallerId(G)], removing G finds index 1, and cnt 2 keeps the connection
			// point for the incoming-call sink.
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// Stored in m_OnCallInfoStateCallerIdDelegate. Adding the same handler to
					// OnCallInfoStateCalledId creates a separate helper.
					aSinkHelper.m_OnCallInfoStateCallerIdDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Caller-ID and called-ID helpers use different fields and delegate types,
						// so neither remove can take the other's helper.
						if ((aSinkHelper.m_OnCallInfoStateCallerIdDelegate != null) && (aSinkHelper.m_OnCallInfoStateCallerIdDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// The handler takes one ref string named calledID and is stored in
		/// m_OnCallInfoStateCalledIdDelegate.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallInfoStateCalledIdEventHandler OnCallInfoStateCalledId
		{
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					// The called-ID subscription is advised independently and gets its own cookie
					// from the shared connection point.
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					aSinkHelper.m_OnCallInfoStateCalledIdDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Removing a called-ID handler that was never added scans all entries and
						// leaves the connection point as it was.
						if ((aSinkHelper.m_OnCallInfoStateCalledIdDelegate != null) && (aSinkHelper.m_OnCallInfoStateCalledIdDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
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
		}
		/// <summary>
		/// This is a separate event from OnCallInfoStateRedirectionId and is subscribed on its own.
		/// </summary>
		public event _ITellaViaBasicEvents_OnCallInfoStateRedirectingIdEventHandler OnCallInfoStateRedirectingId
		{
			// The handler takes one ref string named redirectingID. Example: with the list
			// [RedirectionId(H), RedirectingId(H)], removing H here skips index 0 and removes
			// index 1.
			add
			{
				lock(this)
				{
					if(m_ConnectionPoint==null)
						Init();
					_ITellaViaBasicEvents_SinkHelper aSinkHelper = new _ITellaViaBasicEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(aSinkHelper,out dwCookie);
					aSinkHelper.m_dwCookie = dwCookie;
					// Stored in m_OnCallInfoStateRedirectingIdDelegate, the field that this
					// event's remove accessor compares against.
					aSinkHelper.m_OnCallInfoStateRedirectingIdDelegate = value;
					m_aEventSinkHelpers.Add(aSinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					if (m_aEventSinkHelpers == null)
						return;
					int cnt = m_aEventSinkHelpers.Count;
					for (int i=0; i<cnt; i++)
					{
						_ITellaViaBasicEvents_SinkHelper aSinkHelper = (_ITellaViaBasicEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// The match is restricted to redirecting-ID helpers. Redirection-ID
						// helpers keep their sinks when this event is removed.
						if ((aSinkHelper.m_OnCallInfoStateRedirectingIdDelegate != null) && (aSinkHelper.m_OnCallInfoStateRedirectingIdDelegate.Equals(value) == true))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
							if (cnt==1)
							{
								// This is the last release site in the class. Whichever event
								// removes the final helper frees the connection point for all of
								// them.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps only the container. No connection point is looked up here, so creating the
		/// provider makes no COM call and subscribes nothing until the first add.
		/// </summary>
		public _ITellaViaBasicEvents_EventProvider(object pointContainer)
		{
			// The cast throws InvalidCastException if the object does not implement
			// IConnectionPointContainer. A null argument passes the cast and is stored, and the
			// first add then fails with a NullReferenceException when Init calls
			// FindConnectionPoint.
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pointContainer;
		}

		/// <summary>
		/// Dispose does not take lock(this) and does not walk the helper list. Its effect comes
		/// from the finalizer it invokes.
		/// </summary>
		public void Dispose()
		{
			// Looks up a non-public instance method named Finalize on the runtime type and invokes
			// it with no arguments. The finalizer's cleanup therefore runs now, on the calling
			// thread, instead of on the finalizer thread.
			GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
			// Called after the explicit Finalize so that the garbage collector does not run the
			// finalizer a second time for this instance.
			System.GC.SuppressFinalize(this);
		}
	}
}
