/*
 * Void delegate passing a key number integer with function number and extra data strings.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnPhoneButtonInfoEventHandler(int keyNumber, string functionNumber, string exData);
}
