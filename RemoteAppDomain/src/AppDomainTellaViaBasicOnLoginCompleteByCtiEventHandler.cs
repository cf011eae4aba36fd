/*
 * Void delegate whose handlers receive one extension number, passed as a string.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnLoginCompleteByCtiEventHandler(string extensionNumber);
}
