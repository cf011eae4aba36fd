/*
 * Void delegate whose handlers receive a request id and its integer result.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneButtonControlResultEventHandler(int requestId, int result);
}
