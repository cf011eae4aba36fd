/*
 * Void delegate whose handlers receive a single integer volume value.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateHandsetVolumeEventHandler(int volume);
}
