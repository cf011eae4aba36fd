/*
 * Parameterless void delegate whose handlers take no arguments and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateDisConnectedEventHandler();
}
