using System;

namespace ElriNia {
  /// <summary>
  /// Not marked Flags, yet OptPKey is ORed onto ProgramKey: 0 | 8 gives 8.
  /// </summary>
  public enum FKeyTypes {
    ProgramKey = 0,
    Dialpad = 1,
    FixedKey = 2,
    JogKey = 3,
    SoftKey = 4,
    OptPKey = 8,  // additional flag value, ORed on type ProgramKey
    ConsoleKey = 16, // special type for Console+ and APP
    // Members the CTI server (053) uses.
    FKEY_EXT = 32,
    FKEY_EXTGRN = 64,
    FKEY_BRANDGREEN = 128,
    FKEY_EXTRED = 256,
    FKEY_LINE = 512,
  }
}
