/*
 * Void delegate pairing a request id and result with the affected key number.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnUnparkResultEventHandler(int requestId, int result, int keyNumber);
}
