/*
 * Void delegate carrying a request id and its integer result back to handlers.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnUnholdResultEventHandler(int requestId, int result);
}
