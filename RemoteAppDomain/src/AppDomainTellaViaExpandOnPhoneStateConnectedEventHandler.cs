/*
 * Parameterless void delegate, so handlers receive nothing beyond the invocation itself.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateConnectedEventHandler();
}
