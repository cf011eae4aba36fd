/*
 * Void delegate passing a conference handle plus the requester's nickname, terminal, extension and
 * address.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainCygVideoOnStartVideoSessionRequestEventHandler(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress);
}
