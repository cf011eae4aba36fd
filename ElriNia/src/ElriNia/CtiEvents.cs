/*
 * Declares the CtiEventArgs interface, which exposes an event type, and the delegate signatures
 * that deliver call info, log, removal, reply, call-state and ACD agent-state notifications.
 */
#region Using directives


using TorvoTix.UdpEvent;

#endregion

#region Delegates

namespace ElriNia
{
    public interface CtiEventArgs
    {
        DevEventType EventType
        {
            get;
        }
    }

    public delegate void CallInfoEvent(CallInfoArgs args);
    public delegate void CallLogEvent(LogEventData e);
    public delegate void CallRemoveEvent(int callHandle);
    public delegate void CallReplyEvent(CallReplyArgs args);
    public delegate void CallStateEvent(CallDescriptor callDesc);
    public delegate void AcdAgentStateEvent(AgentStateArgs args);
}
#endregion Delegates
