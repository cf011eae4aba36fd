/*
 * Void delegate whose handlers receive a request id and an integer result code.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnSetupTransferResultEventHandler(int requestId, int result);
}
