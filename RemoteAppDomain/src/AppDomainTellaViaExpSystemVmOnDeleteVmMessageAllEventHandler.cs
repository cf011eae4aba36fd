/*
 * Void delegate whose handlers receive one box number, passed as a string.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnDeleteVmMessageAllEventHandler(string boxNo);
}
