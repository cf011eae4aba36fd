/*
 * Void delegate carrying a request id, its result and the related key number.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnSetupConferenceResultEventHandler(int requestId, int result, int keyNumber);
}
