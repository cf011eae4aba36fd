/*
 * Void delegate whose handlers receive a request id together with its result.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneSetDisplayResultEventHandler(int requestId, int result);
}
