/*
 * Void delegate pairing one request id with its integer result and returning nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnSwapHoldResultEventHandler(int requestId, int result);
}
