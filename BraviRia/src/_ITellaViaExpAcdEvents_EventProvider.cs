/*
 * Bridges a COM event source to .NET events. Each of the eight events' add accessors registers a
 * new sink helper with the source's connection point and stores the subscriber's delegate in it.
 * The matching remove accessor finds that helper, unregisters it and drops it. The connection
 * point is looked up lazily, through the container passed to the constructor, when the first
 * subscription arrives, and every subscription shares it and one list of helpers. When the last
 * helper is removed, the connection point is released and both fields return to null, so a later
 * subscription looks it up again.
 */
namespace BraviRia
{
	using System;
	using System.Runtime.InteropServices;


	#region EventProvider

	internal sealed partial class _ITellaViaExpAcdEvents_EventProvider : _ITellaViaExpAcdEvents_Event, IDisposable
	{
		// Private class member variables
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One sink helper per live subscription, in the order they were added. It is null until
		/// the first subscription and again after the last one is removed.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means no subscription is active; the add accessors test this field to decide
		/// whether Init must run first.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		// Private helper functions
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
			// Interface ID of the outgoing event interface, passed by ref to FindConnectionPoint
			// to pick the matching connection point from the container.
			Guid g_IID = new Guid(new byte[] { 85, 210, 246, 116, 222, 89, 99, 70, 188, 148, 165, 137, 254, 4, 61, 6 });
			// Relies on the constructor having set the container; the out parameter receives the
			// connection point that Advise and Unadvise use below.
			m_ConnectionPointContainer.FindConnectionPoint(ref g_IID, out pCP);
			m_ConnectionPoint = pCP;
			// Init makes a new empty list each time it runs, which happens only while no helpers
			// are registered.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		// Public event REMOVE and ADD functions

		#region add_OnAgentStateLoggedOff

		public event _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler OnAgentStateLoggedOff
		{
		add
		{
			// Every add and remove accessor locks the same instance, so Init, Advise and list
			// updates for different events never interleave on one provider.
			lock (this)
			{
				// The first subscriber, or the first one after all were removed, triggers the
				// connection point lookup.
				if(m_ConnectionPoint == null)
					Init();
				// Each subscription gets its own helper, even when the same delegate is added
				// twice, and each such helper gets its own registration with the source.
				_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int aCookie;
				// Registers the helper as an event sink with the COM source; the returned cookie
				// is the handle Unadvise needs to undo this registration.
				m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
				aSinkHelper.m_dwCookie = aCookie;
				// Only this event's delegate field is set on the helper, which lets this event's
				// remove accessor tell it apart from helpers made for other events.
				aSinkHelper.m_OnAgentStateLoggedOffDelegate = value;
				m_aEventSinkHelpers.Add(aSinkHelper);
			}
		}


		#endregion

		#region remove_OnAgentStateLoggedOff

		remove
		{
			lock (this)
			{
				// Nothing was ever subscribed, or everything has already been removed, so the call
				// does nothing.
				if (m_aEventSinkHelpers==null)
					return;
				// Count is read before any removal, and it is also the value the last-subscriber
				// test below compares against.
				int helperCount = m_aEventSinkHelpers.Count;
				for (int i = 0; i < helperCount; i++)
				{
					_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper) m_aEventSinkHelpers[i];
					// Delegate equality compares target and method, so a handler passed through a
					// new delegate instance still matches. A delegate that was never added matches
					// nothing, and the call then does nothing.
					if (aSinkHelper.m_OnAgentStateLoggedOffDelegate != null && aSinkHelper.m_OnAgentStateLoggedOffDelegate.Equals(value))
					{
						// The helper leaves the list before it is unregistered; the loop stops
						// right after, so the shifted indices are never read.
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
						// helperCount is the count before RemoveAt, so 1 means the list is now
						// empty. For example, with one subscriber on OnResult and one on
						// OnAgentStateReady the count is 2, and removing one keeps the connection
						// point; removing the other then sees 1 and releases it.
						if (helperCount == 1)
						{
							// Releasing and nulling the connection point lets the next add call
							// Init to fetch it again.
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						// Only the first matching helper is removed, so a delegate added twice
						// needs two removes.
						break;
					}
				}
			}
		}
		}

		#endregion

		#region add_OnAgentStateBusyAcd

		/// <summary>
		/// Same add and remove pattern as OnAgentStateLoggedOff, using the helper's
		/// m_OnAgentStateBusyAcdDelegate field.
		/// </summary>
		public event _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler OnAgentStateBusyAcd
		{
		add
		{
			lock (this)
			{
				if(m_ConnectionPoint == null)
					Init();
				_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int aCookie;
				m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
				aSinkHelper.m_dwCookie = aCookie;
				aSinkHelper.m_OnAgentStateBusyAcdDelegate = value;
				m_aEventSinkHelpers.Add(aSinkHelper);
			}
		}


		#endregion

		#region remove_OnAgentStateBusyAcd

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers==null)
					return;
				int helperCount = m_aEventSinkHelpers.Count;
				for (int i = 0; i < helperCount; i++)
				{
					_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper) m_aEventSinkHelpers[i];
					if (aSinkHelper.m_OnAgentStateBusyAcdDelegate != null && aSinkHelper.m_OnAgentStateBusyAcdDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
						if (helperCount == 1)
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

		#endregion

		#region add_OnAgentStateReady

		/// <summary>
		/// This and the remaining events repeat the pattern above and differ only in which helper
		/// delegate field is set and matched. Because every event shares one list and one
		/// connection point, removing the last handler of any event releases the connection for all
		/// of them.
		/// </summary>
		public event _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler OnAgentStateReady
		{
		add
		{
			lock (this)
			{
				if(m_ConnectionPoint == null)
					Init();
				_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int aCookie;
				m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
				aSinkHelper.m_dwCookie = aCookie;
				aSinkHelper.m_OnAgentStateReadyDelegate = value;
				m_aEventSinkHelpers.Add(aSinkHelper);
			}
		}


		#endregion

		#region remove_OnAgentStateReady

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers==null)
					return;
				int helperCount = m_aEventSinkHelpers.Count;
				for (int i = 0; i < helperCount; i++)
				{
					_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper) m_aEventSinkHelpers[i];
					if (aSinkHelper.m_OnAgentStateReadyDelegate != null && aSinkHelper.m_OnAgentStateReadyDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
						if (helperCount == 1)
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

		#endregion

		#region add_OnAgentStateNotReady

		public event _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler OnAgentStateNotReady
		{
		add
		{
			lock (this)
			{
				if(m_ConnectionPoint == null)
					Init();
				_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int aCookie;
				m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
				aSinkHelper.m_dwCookie = aCookie;
				aSinkHelper.m_OnAgentStateNotReadyDelegate = value;
				m_aEventSinkHelpers.Add(aSinkHelper);
			}
		}


		#endregion

		#region remove_OnAgentStateNotReady

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers==null)
					return;
				int helperCount = m_aEventSinkHelpers.Count;
				for (int i = 0; i < helperCount; i++)
				{
					_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper) m_aEventSinkHelpers[i];
					if (aSinkHelper.m_OnAgentStateNotReadyDelegate != null && aSinkHelper.m_OnAgentStateNotReadyDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
						if (helperCount == 1)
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

		#endregion

		#region add_OnAgentStateUnknown

		public event _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler OnAgentStateUnknown
		{
		add
		{
			lock (this)
			{
				if(m_ConnectionPoint == null)
					Init();
				_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int aCookie;
				m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
				aSinkHelper.m_dwCookie = aCookie;
				aSinkHelper.m_OnAgentStateUnknownDelegate = value;
				m_aEventSinkHelpers.Add(aSinkHelper);
			}
		}


		#endregion

		#region remove_OnAgentStateUnknown

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers==null)
					return;
				int helperCount = m_aEventSinkHelpers.Count;
				for (int i = 0; i < helperCount; i++)
				{
					_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper) m_aEventSinkHelpers[i];
					if (aSinkHelper.m_OnAgentStateUnknownDelegate != null && aSinkHelper.m_OnAgentStateUnknownDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
						if (helperCount == 1)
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

		#endregion

		#region add_OnAgentStateWorkingAfterCall

		public event _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler OnAgentStateWorkingAfterCall
		{
		add
		{
			lock (this)
			{
				if(m_ConnectionPoint == null)
					Init();
				_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int aCookie;
				m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
				aSinkHelper.m_dwCookie = aCookie;
				aSinkHelper.m_OnAgentStateWorkingAfterCallDelegate = value;
				m_aEventSinkHelpers.Add(aSinkHelper);
			}
		}


		#endregion

		#region remove_OnAgentStateWorkingAfterCall

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers==null)
					return;
				int helperCount = m_aEventSinkHelpers.Count;
				for (int i = 0; i < helperCount; i++)
				{
					_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper) m_aEventSinkHelpers[i];
					if (aSinkHelper.m_OnAgentStateWorkingAfterCallDelegate != null && aSinkHelper.m_OnAgentStateWorkingAfterCallDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
						if (helperCount == 1)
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

		#endregion

		#region add_OnResult

		public event _ITellaViaExpAcdEvents_OnResultEventHandler OnResult
		{
		add
		{
			lock (this)
			{
				if(m_ConnectionPoint == null)
					Init();
				_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int aCookie;
				m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
				aSinkHelper.m_dwCookie = aCookie;
				aSinkHelper.m_OnResultDelegate = value;
				m_aEventSinkHelpers.Add(aSinkHelper);
			}
		}


		#endregion

		#region remove_OnResult

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers==null)
					return;
				int helperCount = m_aEventSinkHelpers.Count;
				for (int i = 0; i < helperCount; i++)
				{
					_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper) m_aEventSinkHelpers[i];
					if (aSinkHelper.m_OnResultDelegate != null && aSinkHelper.m_OnResultDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
						if (helperCount == 1)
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

		#endregion

		#region add_OnAcdEmergencyOffering

		public event _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler OnAcdEmergencyOffering
		{
		add
		{
			lock (this)
			{
				if(m_ConnectionPoint == null)
					Init();
				_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = new _ITellaViaExpAcdEvents_SinkHelper();
				int aCookie;
				m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
				aSinkHelper.m_dwCookie = aCookie;
				aSinkHelper.m_OnAcdEmergencyOfferingDelegate = value;
				m_aEventSinkHelpers.Add(aSinkHelper);
			}
		}


		#endregion

		#region remove_OnAcdEmergencyOffering

		remove
		{
			lock (this)
			{
				if (m_aEventSinkHelpers==null)
					return;
				int helperCount = m_aEventSinkHelpers.Count;
				for (int i = 0; i < helperCount; i++)
				{
					_ITellaViaExpAcdEvents_SinkHelper aSinkHelper = (_ITellaViaExpAcdEvents_SinkHelper) m_aEventSinkHelpers[i];
					if (aSinkHelper.m_OnAcdEmergencyOfferingDelegate != null && aSinkHelper.m_OnAcdEmergencyOfferingDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
						if (helperCount == 1)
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

		#endregion

		// Constructor
		public _ITellaViaExpAcdEvents_EventProvider(object pUnkContainer)
		{
			// The cast throws InvalidCastException unless the object implements
			// IConnectionPointContainer. No connection point lookup happens until the first
			// subscription.
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) pUnkContainer;
		}

		public void Dispose()
		{
			// Looks up Finalize on object and invokes it on this instance through reflection.
			// Because Finalize is virtual, the call reaches the class's own override if it has
			// one.
			typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
			// Keeps the garbage collector from running the finalizer again after Dispose has
			// already invoked it.
			GC.SuppressFinalize(this);
		}
	}

	#endregion

}
