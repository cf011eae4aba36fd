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
    Unknown = 32768
  }
}
