/*
 * Void delegate whose year through second values, week included, all arrive as strings.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnSystemDateTimeEventHandler(string year, string month, string day, string week, string hour, string min, string sec);
}
