using System;

namespace ElriNia {
  /// <summary>
  /// Each hex digit is one condition with plain, Internal, External and Specific bits, e.g. Busy
  /// 0x10, BusyExternal 0x40.
  /// </summary>
  [Flags]
  public enum ForwardModes {
    None = 0,
    Unconditional = 0x000001,
    UnconditionalInternal = 0x000002,
    UnconditionalExternal = 0x000004,
    UnconditionalSpecific = 0x000008,
    Busy = 0x000010,
    BusyInternal = 0x000020,
    BusyExternal = 0x000040,
    BusySpecific = 0x000080,
    NoAnswer = 0x000100,
    NoAnswerInternal = 0x000200,
    NoAnswerExternal = 0x000400,
    NoAnswerSpecific = 0x000800,
    BusyNA = 0x001000,
    BusyNAInternal = 0x002000,
    BusyNAExternal = 0x004000,
    BusyNASpecific = 0x008000,
    BothRing = 0x010000,
    BothRingInternal = 0x020000,
    BothRingExternal = 0x040000,
    BothRingSpecific = 0x080000,
    OffPremise = unchecked((int)0x100000)
  }
}
