namespace ElriNia {
  /// <summary>
  /// ImmediateRinging is 9: Immediate plus a bit 8 that has no name here.
  /// </summary>
  public enum ForwardConditions {
    Cancel = 0,
    Immediate = 1,
    Busy = 16,
    NoAnswer = 0x100,
    BusyNoAnswer = 0x1000,
    ImmediateRinging = 1 | 8,
    // Members the CTI server (053) uses.
    busyDND = 0x10000,
    NaDND = 0x100000,
  }
}
