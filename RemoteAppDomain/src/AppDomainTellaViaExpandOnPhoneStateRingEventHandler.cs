/*
 * Void delegate passing ring mode, ring volume and ring type as integers.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneStateRingEventHandler(int ringMode, int ringVolume, int ringType);
}
