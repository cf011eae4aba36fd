/*
 * Void delegate carrying a request id and its integer result, with no return.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneSetVolumeResultEventHandler(int requestId, int result);
}
