/*
 * None is 0x01, not 0, so it is a bit of its own.
 */
using System;

namespace ElriNia {
  [Flags]
  public enum LineCallPrivilege : uint {
    None = 0x00000001,
    Monitor = 0x00000002,
    Owner = 0x00000004
  }
}
