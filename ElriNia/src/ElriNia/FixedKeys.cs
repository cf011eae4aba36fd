/*
 * Values start at Transfer = 1 and rise by one, ending at Right = 16.
 */
namespace ElriNia {
  public enum FixedKeys {
    Transfer = 1,
    Lnd,
    Conf,
    Hold,
    Hook,
    Dnd,
    Call1,
    Speaker,
    Call2,
    Mic,
    Message,
    Dial,
    Down,
    Up,
    Left,
    Right
  }
}
