/*
 * Implicit values in declaration order, Never 0 through Monthly 3.
 */
namespace ElriNia {
  public enum EventInterval {
    Never,
    Daily,
    Weekly,
    Monthly
  }
}
