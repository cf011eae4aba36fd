/*
 * Void delegate taking a request id and integer result, returning nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneSetRingResultEventHandler(int requestId, int result);
}
