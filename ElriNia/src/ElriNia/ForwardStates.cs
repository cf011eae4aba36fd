namespace ElriNia {
  /// <summary>
  /// Unknown is zero; the other states are distinct bits, not marked Flags.
  /// </summary>
  public enum ForwardStates {
    Unknown = 0,
    Off = 1,
    On = 2,
    Dnd = 4,
    BothRinging = 8,
    // Members the CTI server (053) uses.
    ForwardStale = 0x00000010,
    Ignore = 0x00000020,
  }
}
