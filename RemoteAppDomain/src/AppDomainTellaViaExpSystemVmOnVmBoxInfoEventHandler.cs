/*
 * Integer count plus two object parameters that handlers must cast before reading boxNos and
 * informations.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpSystemVmOnVmBoxInfoEventHandler(int count, object boxNos, object informations);
}
