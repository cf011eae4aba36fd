/*
 * Key function numbers, with Trunk 901 and VirtualExtension 903 set apart from 0 and 1.
 */
namespace ElriNia {
  public enum KeyFunction {
    Ignored = 0,
    DSS = 1,
    Trunk = 901,
    VirtualExtension = 903
  }
}
