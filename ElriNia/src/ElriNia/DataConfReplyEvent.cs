/*
 * Callback signature for a reply: whether it was accepted, plus extension and IP.
 */
namespace ElriNia {
  public delegate void DataConfReply(bool accepted, string ext, string ip);
}
