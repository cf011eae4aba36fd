/*
 * Connected-mode values, one bit each from 0x01 to 0x10.
 */
namespace ElriNia {
  public enum ConnectedModes {
    Active = 0x00000001,
    Inactive = 0x00000002,
    ActiveHeld = 0x00000004,
    InactiveHeld = 0x00000008,
    Confirmed = 0x00000010
  }
}
