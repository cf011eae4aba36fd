/*
 * Void delegate whose handlers receive a request id and its integer result.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpAcdOnResultEventHandler(int requestId, int result);
}
