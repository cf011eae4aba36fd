/*
 * Parameterless void delegate, so handlers get no data beyond being invoked.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateOffhookRequestEventHandler();
}
