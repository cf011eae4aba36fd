/*
 * Data conferencing contracts. IDataConference opens, replies to, extends, closes or leaves a
 * conference and asks for the member list, each call returning an int. IDataConfEvent is the
 * listener assigned through DataConferenceListener.
 */
namespace ElriNia {
  #region Data/Conf/Voice IDataConfEvent Interface
  public interface IDataConfEvent {
    void OnConfStart();

    void OnConfInvite(string confId, string ext, string ip);

    void OnConfInviteCancel(string confId, string ext, string ip);

    void OnConfReply(bool accepted, string ext, string ip);

    void OnConfReplyToInvite(bool accepted);

    void OnConfAddMember();

    void OnConfEnd();

    void OnConfLeave(string ext, string ip);
 
    void OnConfMemberList(ConfParticipant[] members);

    void OnConfEndRequest();

    void OnConfErrorInfo(int errNo, string confId, string ipAddress);
  }
  #endregion

  #region IDataConference Interface
  public interface IDataConference {
    bool IsConfAvailable { get; }

    /// <summary>
    /// Takes arrays of extensions and IP strings and returns an int, as the other calls here do.
    /// </summary>
    int OpenConference(string[] requestExt, string[] requestIp);

    int ReplyToInvite(string confId, bool accept);

    int AddConferenceMember(string[] requestExt, string[] requestIp);

    int CloseConference();

    int LeaveConference();

    int GetMemberList();

		IDataConfEvent DataConferenceListener {
			get;
			set;
		}

    string MyConferenceUserName {
      get;
      set;
    }
  }
  #endregion
}
