namespace ElriNia {
  /// <summary>
  /// Cancel is zero; the other values are single bits though not marked Flags.
  /// </summary>
  public enum DndTypes {
    Cancel = 0,
    AllCalls = 1,
    InternalCalls = 2,
    ExternalCalls = 4,
    ForwardCalls = 8
  }
}
