/*
 * Void delegate whose handlers receive one integer error code and return nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnLoginErrorBySoftphoneEventHandler(int errorCode);
}
