/*
 * Void delegate taking only an integer acdGroup argument and returning nothing.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpAcdOnAgentStateReadyEventHandler(int acdGroup);
}
