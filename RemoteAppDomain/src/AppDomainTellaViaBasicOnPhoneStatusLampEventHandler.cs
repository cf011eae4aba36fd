/*
 * Void delegate whose handlers receive a lamp status and a lamp color, both integers.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnPhoneStatusLampEventHandler(int lampStatus, int lampColor);
}
