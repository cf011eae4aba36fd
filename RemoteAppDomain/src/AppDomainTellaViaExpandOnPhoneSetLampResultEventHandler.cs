/*
 * Void delegate whose handlers receive a request id and its integer result value.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneSetLampResultEventHandler(int requestId, int result);
}
