/*
 * Void delegate carrying a request id and its integer result to handlers.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneSetButtonInfoResultEventHandler(int requestId, int result);
}
