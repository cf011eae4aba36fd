/*
 * Void delegate whose handlers receive an icon type and an icon indicate integer.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaExpandOnShortcutIconUpdateEventHandler(int iconType, int iconIndicate);
}
