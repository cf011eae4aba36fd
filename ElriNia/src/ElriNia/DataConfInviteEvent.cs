/*
 * Callback signature for an invitation, with id, extension and IP strings.
 */
namespace ElriNia {
  public delegate void DataConfInvite(string id, string ext, string ip);
}
