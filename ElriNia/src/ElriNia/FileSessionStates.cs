/*
 * Implicit values in declaration order, Asking 0 through Queued 5.
 */
namespace ElriNia {
  public enum FileSessionStates {
    Asking,
    Accepted,
    Rejected,
    Complete,
    Canceled,
    Queued
  }
}
