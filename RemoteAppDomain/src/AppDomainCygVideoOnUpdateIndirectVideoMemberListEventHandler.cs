/*
 * Void delegate reporting an update type with one member's handle, nickname, terminal, extension,
 * address and port.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainCygVideoOnUpdateIndirectVideoMemberListEventHandler(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber);
}
