/*
 * Declares a void delegate type whose handlers receive one integer event identifier.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainCygUsbDevCtrlOnDeviceEventEventHandler(int eventId);
}
