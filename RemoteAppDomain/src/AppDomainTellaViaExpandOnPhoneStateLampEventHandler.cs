/*
 * Void delegate passing key number, light pattern and color, all as integers.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateLampEventHandler(int keyNumber, int lightPattern, int color);
}
