/*
 * Void delegate whose handlers receive a single integer hook switch mode.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler(int hookSwitchMode);
}
