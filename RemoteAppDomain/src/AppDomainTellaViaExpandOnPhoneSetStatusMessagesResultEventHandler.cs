/*
 * Void delegate whose handlers receive a request id and an integer result code.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneSetStatusMessagesResultEventHandler(int requestId, int result);
}
