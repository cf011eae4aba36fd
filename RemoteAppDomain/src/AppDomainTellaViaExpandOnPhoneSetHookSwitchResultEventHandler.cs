/*
 * Void delegate pairing one request id with an integer result code.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneSetHookSwitchResultEventHandler(int requestId, int result);
}
