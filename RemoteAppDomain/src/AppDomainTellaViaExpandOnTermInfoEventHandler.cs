/*
 * Void delegate passing extension, terminal kind, address and port, plus the my-prefixed address
 * and port.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnTermInfoEventHandler(string extensionNumber, int termKind, string ipAddress, int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber);
}
