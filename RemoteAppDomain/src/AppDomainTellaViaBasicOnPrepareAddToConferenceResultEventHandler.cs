/*
 * Void delegate returning nothing, carrying a request id, a result and a key number.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnPrepareAddToConferenceResultEventHandler(int requestId, int result, int keyNumber);
}
