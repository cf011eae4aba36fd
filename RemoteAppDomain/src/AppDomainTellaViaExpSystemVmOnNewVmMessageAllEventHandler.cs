/*
 * Void delegate whose handlers receive only a box number string and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnNewVmMessageAllEventHandler(string boxNo);
}
