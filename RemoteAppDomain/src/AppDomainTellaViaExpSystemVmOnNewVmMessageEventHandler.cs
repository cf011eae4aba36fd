/*
 * Void delegate pairing a box number string with an integer message number.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnNewVmMessageEventHandler(string boxNo, int messageNo);
}
