/*
 * Void delegate passing state, box number, message number, date-time string and information
 * string.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnFinishRecordingVmEventHandler(int state, string boxNo, int messageNo, string dateTime, string information);
}
