/*
 * Void delegate giving a time kind, then year, month, day, hour, minute, second and week.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnPhoneDateTimeEventHandler(int timeKind, int year, int month, int day, int hour, int min, int sec, int week);
}
