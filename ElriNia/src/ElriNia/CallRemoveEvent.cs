/*
 * Callback signature carrying the integer handle of a removed call.
 */
namespace ElriNia {
  public delegate void CallRemoveEvent(int callHandle);
}
