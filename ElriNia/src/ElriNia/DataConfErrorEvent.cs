/*
 * Callback signature carrying an error number, a conference id and an IP string.
 */
namespace ElriNia {
  public delegate void DataConfError(int errNo, string confId, string ip);
}
