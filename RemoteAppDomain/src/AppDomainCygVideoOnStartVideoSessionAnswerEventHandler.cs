/*
 * Void delegate passing a conference handle, an answer code and a system error code.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainCygVideoOnStartVideoSessionAnswerEventHandler(string conferenceHandle, int answerCode, int windowsSystemErrorCode);
}
