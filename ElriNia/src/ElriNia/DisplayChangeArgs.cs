/*
 * Callback signature delivering the new display text as a string.
 */
namespace ElriNia {
  public delegate void DisplayChangeEvent(string display);
}
