/*
 * Void delegate whose handlers receive a request id and an integer result.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneLampControlResultEventHandler(int requestId, int result);
}
