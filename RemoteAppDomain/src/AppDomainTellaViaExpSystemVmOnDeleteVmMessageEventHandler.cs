/*
 * Void delegate passing a box number string, a message number and a date-time string.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnDeleteVmMessageEventHandler(string boxNo, int messageNo, string dateTime);
}
