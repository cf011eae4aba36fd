/*
 * Parameterless void delegate, so handlers get no data beyond the call itself.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnLoginOverrideEventHandler();
}
