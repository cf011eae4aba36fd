namespace ElriNia {
  /// <summary>
  /// Values start at 2; 0 and 1 have no name.
  /// </summary>
  public enum ForwardTypes {
    AllCalls = 2,
    ExternalCalls = 3,
    InternalCalls = 4
  }
}
