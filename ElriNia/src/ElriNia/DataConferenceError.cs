/*
 * Numeric codes for data conferencing, consecutive from 264273 to 264288, with FlashNotInstalled
 * set apart at 264209.
 */
namespace ElriNia {
  #region DATA/CONF/VOICE RelatedEvents
  public enum DataConferenceError {
    FlashNotInstalled = 264209,
    InviteMaxOver = 264273,
    InviteUnable = 264274,
    InviteSend = 264275,
    ReplyRefuse = 264276,
    ReplyAccept = 264277,
    AddMember = 264278,
    GetMemberList = 264279,
    InviteKeepAlive = 264280,
    AbnormalGui = 264281,
    CreateGui = 264282,
    EndGui = 264283,
    DeleteGui = 264284,
    InviteNoFlash = 264285,
    // Members the CTI server (053) uses.
    RequestNotExist = 264286,
    AlreadyExist = 264287,
    DetailsAreSet = 264288,
  }
  #endregion
}
