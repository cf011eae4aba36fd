/*
 * Void delegate passing state, origin and trunk number integers plus a caller id string.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnIncomingCallEventHandler(int state, int origin, int trunkNo, string callerId);
}
