/*
 * Void delegate taking one integer volume argument and returning nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateSpeakerVolumeEventHandler(int volume);
}
