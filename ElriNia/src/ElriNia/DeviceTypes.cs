namespace ElriNia {
  /// <summary>
  /// Extension is zero; compare types by equality rather than bit masks.
  /// </summary>
  public enum DeviceTypes : long {
    Extension = 0,
    Trunk = 1,
    VirtualExtension = 2,
    Ordinary = 4,
    CtiPort = 8,
    ParkOrbit = 16,
    LocalKey = 32,
    ConfPort = 64,
    Unknown = 32768,
    // Members the CTI server (053) uses; each takes a bit of its own.
    Proprietary = 0x00000080,
    DSS = 0x00000100,
    APP = 0x00000200,
    ACD = 0x00000400,
    Agent = 0x00000800,
    Voiceview = 0x00001000,
    Flash = 0x00002000,
    ACD_Group = 0x00004000,
    CiscoRoutePoint = 0x00010000,
    CiscoIP = 0x00020000,
    Dn = 0x00040000,
    Alm = 0x00080000,
    Clr = 0x00100000,
    Qtm = 0x00200000,
    H323 = 0x00400000,
    ONS = 0x00800000,
    UC = 0x01000000,
    Fastkey = 0x02000000,
    CallAppearance = 0x04000000,
    Pooled = 0x08000000,
    Feature = 0x10000000,
    MessageWaiting = 0x20000000,
    Speaker = 0x40000000,
    Button = 0x80000000L,
    SpeedDial = 0x100000000L,
    Extended = 0x200000000L,
    // An outbound line to a remote party, not a user's phone (026 leaves it out of the directory).
    RemoteOutbound = 0x400000000L,
  }
}
