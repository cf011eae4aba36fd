/*
 * Key kinds 0 to 3: line, one-touch, function and soft.
 */
namespace ElriNia {
  public enum KeyTypes {
    LineKey = 0,
    OneTouchKey = 1,
    FunctionKey = 2,
    SoftKey = 3
  }
}
