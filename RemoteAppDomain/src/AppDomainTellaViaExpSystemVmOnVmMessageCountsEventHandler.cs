/*
 * Void delegate of five integers: count, archive, ogmbitmask, status and selected greeting number.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnVmMessageCountsEventHandler(int count, int archive, int ogmbitmask, int status, int selectGreetingNo);
}
