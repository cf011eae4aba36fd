/*
 * Void delegate with one integer hook switch mode parameter and no return.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler(int hookSwitchMode);
}
