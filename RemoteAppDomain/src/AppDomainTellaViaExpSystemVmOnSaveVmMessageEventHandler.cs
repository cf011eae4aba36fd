/*
 * Void delegate passing a box number string and an integer message number.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnSaveVmMessageEventHandler(string boxNo, int messageNo);
}
