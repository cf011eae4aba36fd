/*
 * Tags each command kind; ClientListenPortNotify is the default value 0.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    [Serializable()]
    public enum CommandID
    {
        ClientListenPortNotify,
        VideoUserListUpdateNotify,
        VideoUserLogoutNotify
    }
}
