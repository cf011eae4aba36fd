/*
 * Void delegate whose handlers receive a key number and a button state integer.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneButtonStateEventHandler(int keyNumber, int buttonState);
}
