/*
 * Callback signature that passes the CtiUser an event concerns.
 */
namespace ElriNia {
  public delegate void CtiUserEvent(CtiUser user);
}
