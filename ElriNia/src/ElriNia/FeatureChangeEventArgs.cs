/*
 * Callback signature delivering a FeatureChangeArgs to subscribers.
 */
namespace ElriNia {
  public delegate void FeatureChangeEvent(FeatureChangeArgs args);
}
