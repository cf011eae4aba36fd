namespace ElriNia {
  /// <summary>
  /// Cancel is zero; the other values are single bits though not marked Flags.
  /// </summary>
  public enum DndTypes {
    Cancel = 0,
    AllCalls = 1,
    InternalCalls = 2,
    ExternalCalls = 4,
    ForwardCalls = 8,
    // Members the CTI server (053) uses.
    Personal = 0x00000010,
    Silent = 0x00000020,
    All = 0x00000040,
  }
}
