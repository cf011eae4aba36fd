/*
 * Carries a map of VideoInfo entries keyed by string, as one serializable command tagged
 * VideoUserListUpdateNotify.
 */
using System;
using System.Collections.Generic;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    [Serializable()]
    public class VideoUserListUpdateNotifyCommand : BaseCommand<VideoUserListUpdateNotifyCommand>
    {
        private Dictionary<string, VideoInfo> _infoList;
        private CommandID _commandID = CommandID.VideoUserListUpdateNotify;
        private VideoUserListUpdateNotifyCommand()
        { }
        public CommandID CommandID { get { return this._commandID; } }
        public Dictionary<string ,VideoInfo> InfoList { get { return this._infoList; } }

        public VideoUserListUpdateNotifyCommand(Dictionary<string, VideoInfo> infoList)
        {
            // Keeps the caller's dictionary itself, so later changes to it show in InfoList and in
            // what Serialize writes.
            this._infoList = infoList;
        }
    }
}
