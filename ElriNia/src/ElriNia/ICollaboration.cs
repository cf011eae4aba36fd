/*
 * Two collaboration contracts. ICollaboration starts and closes RtcSession objects, sends
 * messages, adds shares and resolves terminals. ICollabEvent is the callback set assigned through
 * its RtcEventHandler property.
 */
using System.Collections.Generic;

namespace ElriNia {
  public interface ICollabEvent {
    void OnInvite(RtcSession session);

    void OnReceiveMessage(RtcMessageData e);

    void OnErrorInfo(RtcErrorData e);

    void OnSessionStatusChange(RtcSession session);

    void OnMemberUpdate(RtcMember member);
  }

  public interface ICollaboration {
    bool IsRtcAvailable { get; }

    List<RtcSession> GetSessions();

    /// <summary>
    /// Returns the RtcSession that CloseSession, SendInstantMessage, AddShareItem and
    /// AnswerNewShare then take.
    /// </summary>
    RtcSession StartSession(RtcSessionType type, string dest);

    void CloseSession(RtcSession session);

    void SendInstantMessage(RtcSession session, string text);

    void AddShareItem(RtcSession session, RtcSessionType type);

    void AnswerNewShare(RtcSession session, bool answer);

    List<CallingPartyInfo> GetCallingParties();

    TerminalInfo ResolveExtension(string ext);

    TerminalInfo ResolveNickname(string name);

    ICollabEvent RtcEventHandler { get; set; }
  }
}
