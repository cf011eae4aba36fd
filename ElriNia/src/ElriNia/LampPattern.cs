/*
 * LampPattern numbers patterns 0 to 7 and 9 to 14, leaving 8 unused. LampStates repeats the
 * single-bit values of the low byte of LampModes.
 */
namespace ElriNia {
  public enum LampPattern {
    Off = 0,
    Flash = 1,
    Wink = 2,
    RapidWink = 3,
    Flutter = 4,
    BrokenFlutter = 5,
    InterruptedWink = 6,
    Steady = 7,
    // Members the CTI server (053) uses.
    Winking = 9,
    Disabled = 10,
    Flashing = 11,
    Pending = 12,
    DblFlutter = 13,
    SglFlash = 14,
  }

  public enum LampStates {
    Dummy = 0x00000001,
    Off = 0x00000002,
    Steady = 0x00000004,
    Wink = 0x00000008,
    Flash = 0x00000010,
    Flutter = 0x00000020,
    BrokenFlutter = 0x00000040,
    Unknown = 0x00000080
  }
}
