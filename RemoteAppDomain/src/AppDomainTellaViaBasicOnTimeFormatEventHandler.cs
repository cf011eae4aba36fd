/*
 * Void delegate whose handlers receive a single integer display line value.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnTimeFormatEventHandler(int dispLine);
}
