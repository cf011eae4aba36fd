/*
 * Void delegate whose handlers receive a request id together with its integer result.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnUncompleteCallResultEventHandler(int requestId, int result);
}
