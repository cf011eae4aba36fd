/*
 * Void delegate whose handlers receive one acdGroup integer and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpAcdOnAgentStateNotReadyEventHandler(int acdGroup);
}
