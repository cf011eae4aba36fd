/*
 * Declares a void delegate type whose handlers receive a single conference handle string.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainCygVideoOnEndVideoSessionEventHandler(string conferenceHandle);
}
