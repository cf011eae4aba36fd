/*
 * Void delegate whose handlers receive a request id and its integer result code.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnResultEventHandler(int requestId, int result);
}
