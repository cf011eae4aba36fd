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
    OffPremise = unchecked((int)0x100000),
    // Members the CTI server (053) uses.
    ForwardImmediate = 0x00200000,
    ForwardBusy = 0x00400000,
    ForwardNoAnswer = 0x00800000,
    ForwardAllRoutePointUncond = 0x01000000,
    ForwardAllRoutePointNoAnswer = 0x02000000,
    ForwardNoAnswerRoutePointUncond = 0x04000000,
    ForwardNoAnswerRoutePointNoAnswer = 0x08000000,
    ForwardImmediateRoutePointUncond = 0x10000000,
    ForwardImmediateRoutePointNoAnswer = 0x20000000,
    ForwardOnBusyRoutePointUncond = 0x40000000,
    ForwardOnBusyRoutePointNoAnswer = 1073741825,
    ForwardOnBusyNoAnswerRoutePointUncond = 1073741826,
    ForwardOnBusyNoAnswerRoutePointNoAnswer = 1073741827,
    BUSY = 1073741828,
    BUSY_INTERNAL = 1073741829,
    BUSY_EXTERNAL = 1073741830,
    ALWAYS = 1073741831,
    ALWAYS_INTERNAL = 1073741832,
    ALWAYS_EXTERNAL = 1073741833,
    DND = 1073741834,
    AllCallsMask = 1073741835,
    VoicemailCalls = 1073741836,
    VoicemailExCalls = 1073741837,
    ExVoicemail = 1073741838,
  }
}
