/*
 * Numbers each kind of device event, the type CtiEventArgs reports as EventType. Values run
 * consecutively from 0 to 38, skip 39, run from 40 to 44, skip 45 to 47 and end at 48 to 52.
 */
namespace ElriNia {
  /// <summary>
  /// Values are plain ordinals, not bits, so two event types must not be combined with OR; compare
  /// them for equality instead.
  /// </summary>
  public enum DevEventType {
    // Phone Events
    CallState = 0,
    CallRemove = 1,
    CallInfo = 2,
    CallReply = 3,
    Display = 4,
    LampChange = 5,
    FeatureChange = 6,
    DevChange = 7,
    PlaybackComplete = 8,
    RecordingSaved = 9,
    InvalidAudio = 10,
    RtcInvite = 11,
    RtcMsg = 12,
    RtcError = 13,
    RtcStatus = 14,
    RtcMember = 15,
    VideoRequest = 16,
    VideoAnswer = 17,
    VideoEnd = 18,
    VideoError = 19,
    VideoLicense = 20,
    VideoMember = 21,
    PhoneMsgKey = 22,
    PhoneMsgError = 23,
    PhoneMsgResponse = 24,
    // Voice Mail Events
    MsgWaiting = 25,
    AcdState = 26,
    // Enhanced Park / Enhanced Intercom Event
    ParkState = 27,
    // VoiceMail Player events
    VmPlayFinished = 28,
    VmRecordingFinished = 29,
    VmMsgInfo = 30,
    VmBoxInfo = 31,
    VmBoxCount = 32,
    VmMsgCount = 33,
    VmResult = 34,
    VmConnectionEnded = 35,
    VmMsgRecordBegin = 36,
    VmMsgRecordEnd = 37,
    UcState = 38,
    // Members the CTI server (053) uses.
    SwitchChange = 40,
    NextCall = 41,
    GetNextNumber = 42,
    VoiceMailIndex = 43,
    VoiceMailBoxName = 44,
    CallTransfer = 48,
    CameraChange = 49,
    PhoneAction = 50,
    BlfState = 51,
    ByBuddyList = 52,
  }
}
