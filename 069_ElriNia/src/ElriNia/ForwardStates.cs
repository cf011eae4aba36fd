namespace ElriNia {
  /// <summary>
  /// Unknown is zero; the other states are distinct bits, not marked Flags.
  /// </summary>
  public enum ForwardStates {
    Unknown = 0,
    Off = 1,
    On = 2,
    Dnd = 4,
    BothRinging = 8
  }
}
