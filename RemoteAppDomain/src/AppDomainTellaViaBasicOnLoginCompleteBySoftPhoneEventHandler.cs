/*
 * Void delegate whose handlers receive one extension number string and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnLoginCompleteBySoftPhoneEventHandler(string extensionNumber);
}
