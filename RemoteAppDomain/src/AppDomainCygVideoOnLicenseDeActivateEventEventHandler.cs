/*
 * A void delegate taking one integer result and returning nothing to callers.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainCygVideoOnLicenseDeActivateEventEventHandler(int result);
}
