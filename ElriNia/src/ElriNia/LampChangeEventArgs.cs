/*
 * Callback signature delivering a LampChangeArgs to subscribers.
 */
namespace ElriNia {
  public delegate void LampChangeEvent(LampChangeArgs args);
}
