/*
 * Void delegate whose handlers get one integer acdGroup and return no value.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpAcdOnAgentStateUnknownEventHandler(int acdGroup);
}
