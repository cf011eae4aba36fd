/*
 * Receives the eight callbacks of the _ITellaViaExpAcdEvents interface and passes each one, with
 * its arguments unchanged, to the matching public delegate field. A callback whose field is null
 * does nothing. Code in the same assembly creates the instance through the internal constructor
 * and then assigns only the delegates it wants raised.
 */
using System.Runtime.InteropServices;
namespace BraraRix
{
	/// <summary>
	/// ClassInterfaceType.None means COM clients see only the implemented _ITellaViaExpAcdEvents
	/// interface, not an automatically generated class interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _ITellaViaExpAcdEvents_SinkHelper : _ITellaViaExpAcdEvents
	{
		public _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler m_OnAgentStateLoggedOffDelegate;
		public _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler m_OnAgentStateBusyAcdDelegate;
		public _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler m_OnAgentStateReadyDelegate;
		public _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler m_OnAgentStateNotReadyDelegate;
		public _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler m_OnAgentStateUnknownDelegate;
		public _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler m_OnAgentStateWorkingAfterCallDelegate;
		public _ITellaViaExpAcdEvents_OnResultEventHandler m_OnResultDelegate;
		public _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler m_OnAcdEmergencyOfferingDelegate;
		public int m_dwCookie;
		public void OnAgentStateLoggedOff(int agentId)
		{
			// A null field means no handler is attached, so the event is dropped. A combined
			// delegate calls all of its handlers in order, and an exception from one handler skips
			// the rest and propagates to the caller of this method.
			if (this.m_OnAgentStateLoggedOffDelegate != null)
			{
				this.m_OnAgentStateLoggedOffDelegate(agentId);
				return;
			}
		}
		public void OnAgentStateBusyAcd(int agentId)
		{
			if (this.m_OnAgentStateBusyAcdDelegate != null)
			{
				this.m_OnAgentStateBusyAcdDelegate(agentId);
				return;
			}
		}
		public void OnAgentStateReady(int agentId)
		{
			if (this.m_OnAgentStateReadyDelegate != null)
			{
				this.m_OnAgentStateReadyDelegate(agentId);
				return;
			}
		}
		public void OnAgentStateNotReady(int agentId)
		{
			if (this.m_OnAgentStateNotReadyDelegate != null)
			{
				this.m_OnAgentStateNotReadyDelegate(agentId);
				return;
			}
		}
		public void OnAgentStateUnknown(int agentId)
		{
			if (this.m_OnAgentStateUnknownDelegate != null)
			{
				this.m_OnAgentStateUnknownDelegate(agentId);
				return;
			}
		}
		public void OnAgentStateWorkingAfterCall(int agentId)
		{
			if (this.m_OnAgentStateWorkingAfterCallDelegate != null)
			{
				this.m_OnAgentStateWorkingAfterCallDelegate(agentId);
				return;
			}
		}
		public void OnResult(int requestId, int resultCode)
		{
			if (this.m_OnResultDelegate != null)
			{
				this.m_OnResultDelegate(requestId, resultCode);
				return;
			}
		}
		/// <summary>
		/// callerNumber is forwarded as received, including when it is null or empty.
		/// </summary>
		public void OnAcdEmergencyOffering(int callId, int lineId, int agentId, string callerNumber)
		{
			if (this.m_OnAcdEmergencyOfferingDelegate != null)
			{
				this.m_OnAcdEmergencyOfferingDelegate(callId, lineId, agentId, callerNumber);
				return;
			}
		}
		/// <summary>
		/// Every delegate field starts at null, so every callback is a no-op until its field is
		/// assigned.
		/// </summary>
		internal _ITellaViaExpAcdEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnAgentStateLoggedOffDelegate = null;
			this.m_OnAgentStateBusyAcdDelegate = null;
			this.m_OnAgentStateReadyDelegate = null;
			this.m_OnAgentStateNotReadyDelegate = null;
			this.m_OnAgentStateUnknownDelegate = null;
			this.m_OnAgentStateWorkingAfterCallDelegate = null;
			this.m_OnResultDelegate = null;
			this.m_OnAcdEmergencyOfferingDelegate = null;
		}
	}
}
