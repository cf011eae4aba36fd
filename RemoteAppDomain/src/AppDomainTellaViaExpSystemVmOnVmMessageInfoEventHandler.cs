/*
 * Void delegate taking a count then ten object parameters, so handlers must cast each before
 * reading message details.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnVmMessageInfoEventHandler(int count, object messageNos, object dateTimes, object informations, object callerName1, object callerNumber1, object length1, object dateTimes2, object callerName2, object callerNumber2, object length2);
}
