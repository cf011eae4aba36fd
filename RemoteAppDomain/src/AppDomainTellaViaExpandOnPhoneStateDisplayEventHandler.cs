/*
 * Void delegate whose handlers receive a single data string and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateDisplayEventHandler(string data);
}
