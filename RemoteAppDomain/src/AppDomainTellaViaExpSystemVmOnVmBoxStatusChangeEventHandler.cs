/*
 * Void delegate whose handlers receive one box number string and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnVmBoxStatusChangeEventHandler(string boxNo);
}
