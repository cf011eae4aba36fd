namespace ElriNia {
  public delegate void CallStateEvent ( CallDescriptor callDesc );

  /// <summary>
  /// Values are single bits though not marked Flags; Undefined is -1.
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
    // Members the CTI server (053) and its clients use; each takes a bit of its own. The value
    // travels as an int (CallDescriptor's INI form), so the enum stays 32 bits wide.
    IdleError = 0x00010000,
    Suspended = 0x00020000,
    WaitOnHold = 0x00040000,
    Abandoned = 0x00080000,
    WaitForDial = 0x01000000,
    Queued = 0x02000000,
    HiddenJoined = 0x04000000,
    InUse = 0x08000000,
    PrivateHold = 0x10000000,
    VoiceMail = 0x20000000,
    PendSetup = 0x40000000,
    OnHooking = unchecked((int)0x80000000),
  }
}
