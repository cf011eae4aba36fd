/*
 * Void delegate whose handlers receive only one integer acdGroup value, returning nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpAcdOnAgentStateBusyAcdEventHandler(int acdGroup);
}
