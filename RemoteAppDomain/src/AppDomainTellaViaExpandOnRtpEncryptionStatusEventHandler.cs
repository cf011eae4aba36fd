/*
 * Void delegate whose handlers receive a single integer status value.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnRtpEncryptionStatusEventHandler(int status);
}
