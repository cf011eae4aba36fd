/*
 * Bit set of reasons for a call, backed by uint so the top bit 0x80000000 of BreakIn fits without
 * an unchecked cast; None (0) means no reason bit.
 */
using System;

namespace ElriNia {
  [Flags]
  public enum CallReasons : uint {
    None = 0,
    Direct = 0x00000001,
    FwdBusy = 0x00000002,
    FwdNoAnswer = 0x00000004,
    FwdUncond = 0x00000008,
    Pickup = 0x00000010,
    Unpark = 0x00000020,
    Redirect = 0x00000040,
    CallCompletion = 0x00000080,
    Transfer = 0x00000100,
    Reminder = 0x00000200,
    Unknown = 0x00000400,
    Unavail = 0x00000800,
    Intrude = 0x00001000,
    /** PRIVATE - do not use */
    BreakInMonitor = 0x40000000,
    /** PRIVATE - do not use */
    BreakIn = 0x80000000
  }
}
