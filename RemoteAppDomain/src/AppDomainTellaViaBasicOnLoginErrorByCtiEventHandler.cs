/*
 * Void delegate whose handlers receive a single integer error code and nothing else.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnLoginErrorByCtiEventHandler(int errorCode);
}
