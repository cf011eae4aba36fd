/*
 * Completion codes 1, 2, 4 and 8, one bit each.
 */
namespace ElriNia {
  public enum CompletionCodes {
    CampOn = 0x00000001,
    Callback = 0x00000002,
    BargeIn = 0x00000004,
    MsgWaiting = 0x00000008
  }
}
