/*
 * Void delegate passing key kind, number, icon, figure, status and color, all as integers.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnPhoneStatusKeyIconEventHandler(int keyKind, int keyNumber, int iconNumber, int dispFigure, int keyIconStatus, int keyIconColor);
}
