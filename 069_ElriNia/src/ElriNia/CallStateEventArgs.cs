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
    VoiceOver = 8388608
  }
}
