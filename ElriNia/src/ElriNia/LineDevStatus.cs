/*
 * Device status bits, one each from 0x1 to 0x8, combinable with OR.
 */
using System;

namespace ElriNia {
  [Flags]
  public enum LineDevStatus : uint {
    Connected = 0x00000001,
    MsgWait = 0x00000002,
    Inservice = 0x00000004,
    Locked = 0x00000008
  }
}
