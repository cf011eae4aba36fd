using System;

namespace ElriNia {
  /// <summary>
  /// The GUI appearance mode.
  /// </summary>
  [Flags]
  public enum GuiMode {
    /// <summary>
    /// the regular client windows
    /// </summary>
    Window = 0x00000001,
    /// <summary>
    /// the console
    /// </summary>
    Toolbar = 0x00000002,
    /// <summary>
    /// this is the compact interface
    /// </summary>
    Compact = 0x00000004,
    /// <summary>
    /// this is to emulate a desk set (Console+)
    /// </summary>
    Emulation = 0x00000008,
    // Member the client library (056 frmVideo) uses.
    SportsBar = 0x00000010
  }
}
