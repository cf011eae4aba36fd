/*
 * Void delegate whose single parameter is the integer acdGroup, returning nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler(int acdGroup);
}
