/*
 * Parameterless void delegate, so handlers get no data beyond being called.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnMessageWaitingEventHandler();
}
