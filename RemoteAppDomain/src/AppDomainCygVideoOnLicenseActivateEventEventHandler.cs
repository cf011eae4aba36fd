/*
 * Void delegate type whose handlers receive one integer result value and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainCygVideoOnLicenseActivateEventEventHandler(int result);
}
