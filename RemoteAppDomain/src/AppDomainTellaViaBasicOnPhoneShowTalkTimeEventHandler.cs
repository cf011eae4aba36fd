/*
 * Void delegate whose hour, minute and second arrive as strings amid integer mode and position
 * values.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnPhoneShowTalkTimeEventHandler(int dispMode, int dispTime, string hour, string min, string sec, int countSet, int row, int column);
}
