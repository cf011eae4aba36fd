/*
 * Inbound is 0, the absence of Outbound, so HasFlag(Inbound) is true for every value.
 */
using System;

namespace ElriNia {
  [Flags]
  public enum DirectionFlags {
    Inbound = 0x00000000,
    Outbound = 0x00000001,
    Video = 0x00000080
  }
}
