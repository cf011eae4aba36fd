/*
 * Void delegate pairing a box number string with an integer greeting number.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnSetActiveGreetingVmEventHandler(string boxNo, int greetingNo);
}
