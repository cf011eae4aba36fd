/*
 * Declares the callback that receives a CallInfoArgs, and a bit set naming which parts of a call's
 * information changed.
 */
using System;

namespace ElriNia {
  public delegate void CallInfoEvent(CallInfoArgs args);

  /// <summary>
  /// Each member is one bit, doubling from 1 to 134217728 (bit 27), so changes combine with OR,
  /// e.g. CallerId | Display = 32768 + 1048576 = 1081344.
  /// </summary>
  [Flags]
  public enum CallInfoStates {
    Other = 1,
    DevSpecific = 2,
    BearerMode = 4,
    Rate = 8,
    MediaMode = 16,
    AppSpecific = 32,
    CallId = 64,
    RelatedCallId = 128,
    Origin = 256,
    Reason = 512,
    CompletionId = 1024,
    NumOwnerIncr = 2048,
    NumOwnerDecr = 4096,
    NumMonitors = 8192,
    Trunk = 16384,
    CallerId = 32768,
    CalledId = 65536,
    ConnectedId = 131072,
    RedirectionId = 262144,
    RedirectingId = 524288,
    Display = 1048576,
    UserUserInfo = 2097152,
    HighLevelComp = 4194304,
    LowLevelComp = 8388608,
    ChargingInfo = 16777216,
    Terminal = 33554432,
    DialParams = 67108864,
    MonitorModes = 134217728,
    // Members the CTI server (053) uses.
    ButtonsEnabled = 0x40000000,
  }
}
