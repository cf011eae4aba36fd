namespace ElriNia {
  public delegate void CallStateEvent ( CallDescriptor callDesc );

  /// <summary>
  /// Values are single bits though not marked Flags; Undefined is -1, and 0x10000 and 0x20000 are
  /// skipped.
  /// </summary>
  public enum CallStates {
    Undefined = -1,
    Idle = 1,
    Offering = 2,
    Accepted = 4,
    Dialtone = 8,
    Dialing = 16,
    Ringback = 32,
    Busy = 64,
    SpecialInfo = 128,
    Connected = 256,
    Proceeding = 512,
    OnHold = 1024,
    Conferenced = 2048,
    OnHoldPendConf = 4096,
    OnHoldPendTransfer = 8192,
    Disconnected = 16384,
    Unknown = 32768,
    ParkHold = 1048576,
    ParkRecall = 2097152,
    ParkIdle = 4194304,
    VoiceOver = 8388608,
    // Members the CTI server (053) uses.
    IdleError = 0x02000000,
    Unhold = 0x04000000,
    Unparked = 0x08000000,
    PendSetup = 0x10000000,
    MSG_COMPLETED = 0x20000000,
    Suspended = 0x40000000,
    Parked = 1073741825,
    Failed = 1073741826,
    PARKED = 1073741827,
    WaitOnHold = 1073741828,
    Abandoned = 1073741829,
    WaitForDial = 1073741830,
    Queued = 1073741831,
    HiddenJoined = 1073741832,
    InUse = 1073741833,
    OnHooking = 1073741834,
    Initiated = 1073741835,
    PrivateHold = 1073741836,
    Outbound = 1073741837,
    VoiceMail = 1073741838,
    Inbound = 1073741839,
    Destination = 1073741840,
    RingHold = 1073741841,
    Pulling = 1073741842,
    // Member the client (075 CtiClient.8) uses.
    CallHidden = 1073741843,
  }
}
