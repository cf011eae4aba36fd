/*
 * Void delegate whose handlers receive a request id paired with an integer result.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnSecureCallResultEventHandler(int requestId, int result);
}
