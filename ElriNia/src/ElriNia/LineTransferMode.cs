/*
 * Transfer 1 and Conference 2, backed by uint and not marked as flags.
 */
namespace ElriNia {
  public enum LineTransferMode : uint {
    Transfer = 0x00000001,
    Conference = 0x00000002
  }
}
