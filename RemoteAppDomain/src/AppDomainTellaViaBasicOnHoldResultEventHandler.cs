/*
 * Void delegate reporting a request id, its integer result and a hold type.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnHoldResultEventHandler(int requestId, int result, int holdType);
}
