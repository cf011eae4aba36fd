/*
 * Bit set of call-forward modes, backed by long so bits above 31 fit. The first twenty bits come
 * in groups of four (all, internal, external, specific) for Unconditional, Busy, NoAnswer, BusyNA
 * and BothRing, followed by OffPremise at 0x100000. Each later member takes the next bit, up to
 * 0x20000000000. AllCallsMask is 0x3.
 */
using System;

namespace ElriNia {
  [Flags]
  public enum ForwardModes : long {
    /// <summary>
    /// None (0) means no forwarding bit is set; test a mode with a mask, e.g. (mode &amp; Busy) !=
    /// 0.
    /// </summary>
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
    OffPremise = 0x100000,
    // Members the CTI server (053) uses; each takes a bit of its own.
    ForwardImmediate = 0x00200000,
    ForwardAllRoutePointUncond = 0x00400000,
    ForwardAllRoutePointNoAnswer = 0x00800000,
    ForwardNoAnswerRoutePointUncond = 0x01000000,
    ForwardNoAnswerRoutePointNoAnswer = 0x02000000,
    ForwardImmediateRoutePointUncond = 0x04000000,
    ForwardImmediateRoutePointNoAnswer = 0x08000000,
    ForwardOnBusyRoutePointUncond = 0x10000000,
    ForwardOnBusyRoutePointNoAnswer = 0x20000000,
    ForwardOnBusyNoAnswerRoutePointUncond = 0x40000000,
    /// <summary>
    /// Bit 31: from this bit up, values do not fit an int, so casting a ForwardModes to int loses
    /// or wraps them.
    /// </summary>
    ForwardOnBusyNoAnswerRoutePointNoAnswer = 0x80000000L,
    BUSY = 0x100000000L,
    BUSY_INTERNAL = 0x200000000L,
    BUSY_EXTERNAL = 0x400000000L,
    ALWAYS = 0x800000000L,
    ALWAYS_INTERNAL = 0x1000000000L,
    ALWAYS_EXTERNAL = 0x2000000000L,
    DND = 0x4000000000L,
    VoicemailCalls = 0x8000000000L,
    VoicemailExCalls = 0x10000000000L,
    ExVoicemail = 0x20000000000L,
    // The all-calls modes (every caller, or internal callers only).
    AllCallsMask = Unconditional | UnconditionalInternal,
  }
}
