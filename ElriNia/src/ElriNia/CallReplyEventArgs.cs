/*
 * Callback signature that delivers a CallReplyArgs object to subscribers.
 */
namespace ElriNia {
  public delegate void CallReplyEvent (CallReplyArgs args );
}
