/*
 * Callback signature delivering a DeviceChangeArgs to subscribers.
 */
namespace ElriNia {
  public delegate void DeviceStateChangeEvent(DeviceChangeArgs args);
}
