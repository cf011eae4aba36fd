namespace ElriNia {
  /// <summary>
  /// Extension is zero; compare types by equality rather than bit masks.
  /// </summary>
  public enum DeviceTypes {
    Extension = 0,
    Trunk = 1,
    VirtualExtension = 2,
    Ordinary = 4,
    CtiPort = 8,
    ParkOrbit = 16,
    LocalKey = 32,
    ConfPort = 64,
    Unknown = 32768,
    // Members the CTI server (053) uses.
    Proprietary = 0x00010000,
    DSS = 0x00020000,
    APP = 0x00040000,
    ACD = 0x00080000,
    Agent = 0x00100000,
    Voiceview = 0x00200000,
    Flash = 0x00400000,
    ACD_Group = 0x00800000,
    CiscoRoutePoint = 0x01000000,
    CiscoIP = 0x02000000,
    Dn = 0x04000000,
    Alm = 0x08000000,
    Clr = 0x10000000,
    Qtm = 0x20000000,
    H323 = 0x40000000,
    ONS = 1073741825,
    UC = 1073741826,
    Fastkey = 1073741827,
    CallAppearance = 1073741828,
    Pooled = 1073741829,
    Feature = 1073741830,
    MessageWaiting = 1073741831,
    Speaker = 1073741832,
    CallKey = 1073741833,
    Button = 1073741834,
    SpeedDial = 1073741835,
    DSSKey = 1073741836,
    Extended = 1073741837,
    // An outbound line to a remote party, not a user's phone (026 leaves it out of the directory).
    RemoteOutbound = 1073741838,
  }
}
