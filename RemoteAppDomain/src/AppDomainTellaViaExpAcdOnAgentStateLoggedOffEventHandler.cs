/*
 * Void delegate with a single integer acdGroup parameter and no return value.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpAcdOnAgentStateLoggedOffEventHandler(int acdGroup);
}
