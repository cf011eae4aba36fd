/*
 * Void delegate whose single parameter is a box number given as a string.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnSaveVmMessageAllEventHandler(string boxNo);
}
