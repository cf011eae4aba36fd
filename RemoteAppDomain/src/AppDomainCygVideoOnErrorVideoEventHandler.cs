/*
 * Void delegate carrying a video error code, a handle string and a system error code.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainCygVideoOnErrorVideoEventHandler(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode);
}
