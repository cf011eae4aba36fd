namespace ElriNia {
  /// <summary>
  /// Implicit values 0 to 3; Never is zero and thus the default.
  /// </summary>
  public enum EventInterval {
    Never,
    Daily,
    Weekly,
    Monthly,
    // Members the CTI server (053) uses.
    WeeklyDay = 4,
    Off = 5,
  }
}
