/*
 * Address-state change bits, backed by uint, one each from 0x01 to 0x100.
 */
using System;

namespace ElriNia {
  [Flags]
  public enum LineAddressState : uint {
    Other = 0x00000001,
    DevSpecific = 0x00000002,
    InUseZero = 0x00000004,
    InUseOne = 0x00000008,
    InUseMany = 0x00000010,
    NumCalls = 0x00000020,
    Forward = 0x00000040,
    Terminals = 0x00000080,
    CapsChange = 0x00000100
  }
}
