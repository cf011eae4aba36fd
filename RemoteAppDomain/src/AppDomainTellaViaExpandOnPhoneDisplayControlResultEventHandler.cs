/*
 * Void delegate pairing a request id with its integer result, returning nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneDisplayControlResultEventHandler(int requestId, int result);
}
