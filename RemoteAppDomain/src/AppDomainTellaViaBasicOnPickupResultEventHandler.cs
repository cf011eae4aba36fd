/*
 * Void delegate pairing a request id and its integer result with a key number.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnPickupResultEventHandler(int requestId, int result, int keyNumber);
}
