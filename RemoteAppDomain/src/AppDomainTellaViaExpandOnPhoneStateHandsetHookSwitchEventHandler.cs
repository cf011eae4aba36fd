/*
 * Void delegate whose handlers receive one integer hook switch mode value.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler(int hookSwitchMode);
}
