using System;

namespace ElriNia {
  /// <summary>
  /// Features supported by a call
  /// </summary>
  [Flags]
  public enum CallFeatures : uint {
    /// <summary>
    /// no features
    /// </summary>
    None = 0,
    /// <summary>
    /// accepting the call allowed
    /// </summary>
    Accept = 0x00000001,
    /// <summary>
    /// the call can be added to a conference
    /// </summary>
    AddToConference = 0x00000002,
    /// <summary>
    /// Answer call
    /// </summary>
    Answer = 0x00000004,
    /// <summary>
    /// the call can be transferred immediately (blind transfer)
    /// </summary>
    BlindTransfer = 0x00000008,
    /// <summary>
    /// call completion can be requested
    /// </summary>
    CompleteCall = 0x00000010,
    /// <summary>
    /// the transfer of the call can be completed
    /// </summary>
    CompleteTransfer = 0x00000020,
    /// <summary>
    /// dialing on the call allowed
    /// </summary>
    Dial = 0x00000040,
    /// <summary>
    /// the call can be dropped
    /// </summary>
    Drop = 0x00000080,
    /// <summary>
    /// digits can be gathered on the call
    /// </summary>
    GatherDigits = 0x00000100,
    /// <summary>
    /// digits can be generated on the call
    /// </summary>
    GenreateDigits = 0x00000200,
    /// <summary>
    /// tones can be generated on the call
    /// </summary>
    GenerateTone = 0x00000400,
    /// <summary>
    /// You can use the line call to hold it.
    /// </summary>
    Hold = 0x00000800,
    /// <summary>
    /// digits on the call can be monitored
    /// </summary>
    MonitorDigits = 0x00001000,
    /// <summary>
    /// media modes on the call can be monitored
    /// </summary>
    MonitorMedia = 0x00002000,
    /// <summary>
    /// tones on the call can be monitored
    /// </summary>
    MonitorTones = 0x00004000,
    /// <summary>
    /// the call can be parked
    /// </summary>
    Park = 0x00008000,
    /// <summary>
    /// the call can be prepared for adding to a conference
    /// </summary>
    PrepareAddConf = 0x00010000,
    /// <summary>
    /// the call can be redirected
    /// </summary>
    Redirect = 0x00020000,
    /// <summary>
    /// the call can be removed from a conference
    /// </summary>
    RemoveFromConf = 0x00040000,
    /// <summary>
    /// the call can be secured
    /// </summary>
    SecureCall = 0x00080000,
    /// <summary>
    /// user-to-user information can be sent on the call
    /// </summary>
    SendUserUser = 0x00100000,
    /// <summary>
    /// call parameters can be set
    /// </summary>
    SetCallParams = 0x00200000,
    /// <summary>
    /// media control can be set on the call
    /// </summary>
    SetMediaControl = 0x00400000,
    /// <summary>
    /// terminal devices can be set for the call
    /// </summary>
    SetTerminal = 0x00800000,
    /// <summary>
    /// a conference can be set up from the call
    /// </summary>
    SetupConf = 0x01000000,
    /// <summary>
    /// a transfer can be set up from the call
    /// </summary>
    SetupTransfer = 0x02000000,
    /// <summary>
    /// the active call and the held call can be swapped
    /// </summary>
    SwapHold = 0x04000000,
    /// <summary>
    /// the call can be taken off hold
    /// </summary>
    Unhold = 0x08000000,
    /// <summary>
    /// received user-to-user information can be released
    /// </summary>
    ReleaseUserUser = 0x10000000,
    /// <summary>
    /// call treatment can be set
    /// </summary>
    SetTreatment = 0x20000000,
    /// <summary>
    /// quality of service can be set for the call
    /// </summary>
    SetQos = 0x40000000,
    /// <summary>
    /// call data can be set
    /// </summary>
    SetCallData = 0x80000000
  }
}
