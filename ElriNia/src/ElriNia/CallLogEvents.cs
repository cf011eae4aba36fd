/*
 * Declares the call-log change callback and a bit set describing a call's origin.
 */
using System;

namespace ElriNia {
  #region Call Log Events
  public delegate void CallLogEvent(LogEventData e);

  [Flags]
  public enum CallOrigins {
    None = 0,
    Outbound = 0x00000001,
    Internal = 0x00000002,
    External = 0x00000004,
    Unknown = 0x00000010,
    Unavail = 0x00000020,
    Conference = 0x00000040,
    Inbound = 0x00000080
  }
  #endregion
}
