/*
 * Void delegate passing group, key number and call kind integers plus an information string.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpAcdOnAcdEmergencyOfferingEventHandler(int acdGroup, int keyNumber, int callKind, string information);
}
