/*
 * Void delegate whose handlers receive a single integer count and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnVmBoxCountsEventHandler(int count);
}
