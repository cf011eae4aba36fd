/*
 * Void delegate whose handlers receive a single integer ftpStatus value.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnFtpEventEventHandler(int ftpStatus);
}
