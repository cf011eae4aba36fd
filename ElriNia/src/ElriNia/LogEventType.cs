/*
 * Kind of call-log change: Add 0, Change 1, Delete 2.
 */
namespace ElriNia {
  public enum LogEventType {
    Add = 0,
    Change = 1,
    Delete = 2
  }
}
