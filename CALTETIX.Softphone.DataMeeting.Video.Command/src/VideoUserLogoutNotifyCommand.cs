/*
 * Carries the user ID of someone leaving, as a serializable command tagged VideoUserLogoutNotify.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    [Serializable()]
    public class VideoUserLogoutNotifyCommand : BaseCommand<VideoUserLogoutNotifyCommand>
    {
        private CommandID _commandID = CommandID.VideoUserLogoutNotify;
        /// <summary>
        /// string.Empty is only the starting value. The public constructor overwrites it with
        /// whatever is passed, null included.
        /// </summary>
        private string _userID = string.Empty;
        private VideoUserLogoutNotifyCommand()
        {

        }
        public CommandID CommandID
        {
            get
            {
                return _commandID;
            }
        }
        public string UserID
        {
            get
            {
                return this._userID;
            }
        }
        public VideoUserLogoutNotifyCommand( string userID)
        {
            this._userID = userID;            
        }
    }
}
