/*
 * Every parameter is typed object, so handlers must cast key kind, number, status and color.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnPhoneStatusKeyLampEventHandler(object keyKind, object keyNumber, object keyLampStatus, object keyLampColor);
}
