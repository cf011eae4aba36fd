/*
 * Void delegate passing key kind and number integers with display text and status strings.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnPhoneStatusKeyDisplayEventHandler(int keyKind, int keyNumber, string keyDispChar, string keyDetailStatus);
}
