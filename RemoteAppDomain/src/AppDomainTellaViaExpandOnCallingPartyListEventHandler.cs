/*
 * Void delegate passing an otherParties integer plus five object parameters that handlers must
 * cast.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnCallingPartyListEventHandler(int otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary);
}
