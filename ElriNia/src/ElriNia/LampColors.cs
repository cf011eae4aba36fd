/*
 * Lamp colours as 0xRRGGBB values, and lamp modes as bits backed by uint. The top bit 0x80000000
 * marks the green variant of each mode, e.g. GreenFlash = 0x80000010 = Flash | 0x80000000.
 */
namespace ElriNia {
  public enum LampColor {
    None = 0,
    Red = 0xff0000,
    Green = 0x008000,
    Amber = 0xffa500
  }

  public enum LampModes : uint {
    Dummy = 0x00000001,
    Off = 0x00000002,
    Steady = 0x00000004,
    Wink = 0x00000008,
    Flash = 0x00000010,
    Flutter = 0x00000020,
    BrokenFlutter = 0x00000040,
    Unknown = 0x00000080,
    GreenDummy     = 0x80000001,
    GreenOff       = 0x80000002,
    GreenSteady    = 0x80000004,
    GreenWink      = 0x80000008,
    GreenFlash     = 0x80000010,
    GreenFlutter   = 0x80000020,
    GreenBrokenFlutter = 0x80000040,
    GreenUnknown = 0x80000080,
    // Members the CTI server (053) uses.
    OVERRIDE = 0x40000000,
  }
}
