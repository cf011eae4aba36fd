/*
 * Line state change bits, each its own bit from 0x1 to 0x08000000, so changes combine with OR,
 * e.g. Ringing | Connected = 0x6. Open and Close, and InService and OutOfService, are separate
 * bits, so both members of a pair can be set in one value.
 */
using System;

namespace ElriNia {
  [Flags]
  public enum LineStates {
    Other = 0x00000001,
    Ringing = 0x00000002,
    Connected = 0x00000004,
    Disconnected = 0x00000008,
    MsgWaitOn = 0x00000010,
    MsgWaitOff = 0x00000020,
    InService = 0x00000040,
    OutOfService = 0x00000080,
    Maintenance = 0x00000100,
    Open = 0x00000200,
    Close = 0x00000400,
    NumCalls = 0x00000800,
    NumCompletions = 0x00001000,
    Terminals = 0x00002000,
    RoamMode = 0x00004000,
    Battery = 0x00008000,
    Signal = 0x00010000,
    DevSpecific = 0x00020000,
    Reinit = 0x00040000,
    Lock = 0x00080000,
    CapsChanged = 0x00100000,
    ConfigChanged = 0x00200000,
    TranslateChanged = 0x00400000,
    CompletionCanceled = 0x00800000,
    Removed = 0x01000000,
    // Members the CTI server (053) uses.
    UPDATE_TELEPHONE = 0x02000000,
    Parked = 0x04000000,
    Invalid = 0x08000000,
  }
}
