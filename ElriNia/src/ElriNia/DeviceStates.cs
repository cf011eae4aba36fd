using System;

namespace ElriNia {
  /// <summary>
  /// Unknown is zero, so HasFlag(Unknown) is always true; test for it by equality. Other states
  /// combine, e.g. Busy|OnHold = 0x44.
  /// </summary>
  [Flags]
  public enum DeviceStates {
    /// <summary>
    /// the terminal cannot be contacted
    /// </summary>
    Unknown = 0x00000000,
    /// <summary>
    /// the terminal is out of service
    /// </summary>
    Offline = 0x00000001,
    /// <summary>
    /// no active calls, but ready to work
    /// </summary>
    Idle = 0x00000002,
    /// <summary>
    /// you're on the phone, add me to the list and I'll call back.
    /// </summary>
    Busy = 0x00000004,
    /// <summary>
    /// Ring, Ring!
    /// </summary>
    Ringing = 0x00000008,
    /// <summary>
    /// Do not Disturb is on, no picky, no call.
    /// I may still be at my desk, but for whatever reason, I don't want any calls.
    /// </summary>
    Dnd = 0x00000010,
    /// <summary>
    /// call forward set to other than dnd
    /// </summary>
    Forward = 0x00000020,
    /// <summary>
    /// call(s) is on hold
    /// </summary>
    OnHold = 0x00000040,
    /// <summary>
    /// call(s) is parked and at park orbit
    /// </summary>
    Parked = 0x00000080,
    /// <summary>
    /// Phone is ringing simultaneously directed calls
    /// </summary>
    DualRinging = 0x00000100,
    // Members the CTI server (053) uses.
    ForwardOnButBusy = 0x00000200,
    OnRedLamp = 0x00000400,
    OnGreenLamp = 0x00000800,
    Flashing = 0x00001000,
    CallDropped = 0x00002000,
    // A forward being cancelled (026 waits while a device is in it).
    CancelingForward = 0x00004000,
  }
}
