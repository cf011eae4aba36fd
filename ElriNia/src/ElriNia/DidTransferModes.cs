/*
 * BusyNoAnswer is 3, the sum of Busy 1 and NoAnswer 2.
 */
namespace ElriNia {
  public enum DidTransferModes {
    None = 0,
    Busy = 1,
    NoAnswer = 2,
    BusyNoAnswer = 3
  }
}
