namespace ElriNia {
  /// <summary>
  /// Values start at 2; 0 and 1 have no name.
  /// </summary>
  public enum ForwardTypes {
    AllCalls = 2,
    ExternalCalls = 3,
    InternalCalls = 4,
    // Members the CTI server (053) uses.
    TransferAndCoveringStation = 5,
    TransferAndCoveringPark = 6,
    OneRingAndCoveringPark = 7,
  }
}
