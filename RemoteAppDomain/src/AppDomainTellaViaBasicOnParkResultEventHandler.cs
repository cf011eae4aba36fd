/*
 * Void delegate pairing a request id and its result with a park number.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnParkResultEventHandler(int requestId, int result, int parkNumber);
}
