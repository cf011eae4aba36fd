/*
 * Carries a phone number and the port that client listens on, as a command that BinaryFormatter
 * can serialize.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    [Serializable()]
    public class VideoClientListenPortNotifyCommand : BaseCommand<VideoClientListenPortNotifyCommand>
    {
        /// <summary>
        /// Never assigned in this class, so it stays at the enum default, ClientListenPortNotify.
        /// </summary>
        private CommandID _commandID;
        private uint _listenPort;
        private string _phoneNo;
        private VideoClientListenPortNotifyCommand()
        { }
        public CommandID CommandID { get { return this._commandID; } }
        public uint ListenPort { get { return _listenPort; } }
        public string PhoneNo { get { return _phoneNo; } }

        public VideoClientListenPortNotifyCommand(string phoneNo ,uint ListenPort)
        {
            _phoneNo = phoneNo;
            _listenPort = ListenPort;
        }
    }
}
