/*
 * Weekly is 0 and Monthly 1 here, whereas EventInterval gives them 2 and 3.
 */
namespace ElriNia {
  public enum Frequency {
    Weekly = 0,
    Monthly = 1
  }
}
