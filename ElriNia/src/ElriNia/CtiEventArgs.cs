/*
 * Contract for event arguments that report their DevEventType.
 */
namespace ElriNia {
  public interface CtiEventArgs {
    DevEventType EventType { get; }
  }
}
