/*
 * Declares voice-mail event delegate types, in parameterless, string, bool, count and
 * argument-object forms, plus the recording mask and the recording status codes.
 */
using System;

namespace ElriNia
{
    #region Events and Delegates

    // void return type

    public delegate void VmVoidEvent();

    // string parameter type

    public delegate void VmStringEvent(string s);

    // bool parameter type

    public delegate void VmBoolEvent(bool b);

    // integer parameter type

    public delegate void VmBoxCountEvent(int count);

    public delegate void VmRecordingEvent(VmRecordingArgs e);
    public delegate void VmResultEvent(VmResultArgs e);
    public delegate void VmMessageEvent(VmMessageArgs e);


    public delegate void VmBoxInfoEvent(VmBoxArgs e);
    public delegate void VmMessageCountEvent(VmMessageCountArgs e);
    
    #endregion

    [Flags]
    public enum VmRecordingMask
    {
        /// <summary>
        /// The values are single bits. Paging = 0x80 leaves 0x10 to 0x40 unused, and Name |
        /// Greeting1 = 0x03.
        /// </summary>
        Name = 0x01, Greeting1 = 0x02, Greeting2 = 0x04, Greeting3 = 0x08, Paging = 0x80
    }

    public enum VmRecordingStatus
    {
        Normal = 0, SystemOverflow = 1, BoxOverflow = 2, DiskFull = 3, BadSector = 4,
        /// <summary>
        /// Each Other status is 16 plus its base status: OtherDiskFull = 19 = 16 + DiskFull (3).
        /// </summary>
        OtherNormal = 16, OtherSysOverflow = 17, OtherBoxOverflow = 18, OtherDiskFull = 19, OtherBadSector = 20
    }
}
