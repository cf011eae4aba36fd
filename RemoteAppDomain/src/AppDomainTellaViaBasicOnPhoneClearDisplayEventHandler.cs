/*
 * Parameterless void delegate, so handlers receive no arguments and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnPhoneClearDisplayEventHandler();
}
