/*
 * Void delegate whose handlers receive a single integer reason value and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnLogoutEventHandler(int reason);
}
