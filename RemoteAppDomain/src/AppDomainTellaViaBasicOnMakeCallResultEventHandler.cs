/*
 * Void delegate pairing a request id and its result with a key number.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnMakeCallResultEventHandler(int requestId, int result, int keyNumber);
}
