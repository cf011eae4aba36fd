/*
 * Declares a callback for presence contact items and a set of telephone status flags that can be
 * combined.
 */
using System;

namespace TorvoTix.CtiClient
{
    public delegate void PresenceItemEvent(PresenceCommon.PresenceContactItem item);

    [Flags]
    public enum TelStatus
    {
        /// <summary>
        /// Idle is zero, so it means no flag is set; Busy | DoNotDisturb gives 0x05.
        /// </summary>
        Idle = 0x00,
        Busy = 0x01,
        CallForward = 0x02,
        DoNotDisturb = 0x04,
        ConferenceMax = 0x08,
        ConferenceNoSetting = 0x10,
    }
}
