/*
 * Void delegate whose handlers receive one integer volume and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateHeadsetVolumeEventHandler(int volume);
}
