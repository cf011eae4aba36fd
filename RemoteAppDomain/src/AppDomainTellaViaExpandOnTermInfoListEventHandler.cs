/*
 * Void delegate passing a nickname string and loginTerminals count, then six object parameters
 * handlers must cast.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnTermInfoListEventHandler(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber);
}
