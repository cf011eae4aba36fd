// Stand-in for the meeting's video server, one of the tool servers that the session manager
// starts for a meeting (with the start arguments of 013 StartArgument); it is not in the tree.
// It serves the meeting's video channel as "RtcServer" through 039 ServerTransport: each
// member's listen-port notice (018 VideoClientListenPortNotifyCommand) gets the member an SSRC,
// and the whole list (VideoUserListUpdateNotifyCommand) goes to every member; a member's logout
// goes to the others as VideoUserLogoutNotifyCommand. It ends when the session manager closes
// its connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CALTETIX.Rtc.RtcFoundationNet;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Softphone.DataMeeting.Video;

namespace VideoServer
{
    public class VideoServer : ServerCallbackInterface
    {
        public const string SERVER_ID = "RtcServer";

        private readonly StartArgument argument;
        private readonly ServerTransport transport;
        private readonly MsgLibrary msgLibrary = new MsgLibrary();
        private readonly Dictionary<string, VideoInfo> infoList = new Dictionary<string, VideoInfo>();
        private readonly ManualResetEvent closed = new ManualResetEvent(false);
        private IntPtr channel = IntPtr.Zero;
        private uint nextSsrc = 1;

        public static int Main()
        {
            StartArgument argument = new StartArgument();
            if (!argument.GetStartArgument())
            {
                return 1;
            }
            LogUtil.TraceLogFolder = argument.LogFilePath;
            return new VideoServer(argument).Run();
        }

        public VideoServer(StartArgument argument)
        {
            this.argument = argument;
            this.transport = new ServerTransport(this, Path.Combine(argument.LogFilePath, "VideoServer"), MCUSendMode.NoFileSave);
            this.transport.LogLevel = argument.LogLevel;
        }

        public int Run()
        {
            transport.McuSetConnectionAddress(1, null, argument.LocalPortMin, argument.LocalPortMax, argument.GmIPAddoress, (uint)argument.GmPort);
            IntPtr connection = transport.McuCreateConnection(1, 0, false, 0);
            if (connection == IntPtr.Zero)
            {
                return 2;
            }
            channel = transport.McuListen(SERVER_ID, argument.GroupID, uint.Parse(argument.SlapID), "data", connection, 0);
            closed.WaitOne();
            transport.Dispose();
            return 0;
        }

        private void SendToAll(CommandID command, byte[] data)
        {
            byte[] message = msgLibrary.GenerateMessage((byte)MsgLibrary.SVCLFLAG_SERVER, argument.SlapID, (uint)command, (uint)data.Length, data);
            transport.McuSend(channel, null, null, (uint)message.Length, message);
        }

        public void OnMcuReceive(string userID, byte[] buffer, uint size, int errorcode)
        {
            byte svcl = 0;
            string slap = null;
            uint commandID = 0, dataSize = 0;
            byte[] data = null;
            if (msgLibrary.InterpretMessage(buffer, size, ref svcl, ref slap, ref commandID, ref dataSize, ref data) != 0
                || commandID != (uint)CommandID.ClientListenPortNotify)
            {
                return;
            }
            VideoClientListenPortNotifyCommand notice = VideoClientListenPortNotifyCommand.DeSerialize(data);
            byte[] list;
            lock (infoList)
            {
                VideoInfo info;
                if (!infoList.TryGetValue(userID, out info))
                {
                    info = new VideoInfo();
                    info.SSRC = nextSsrc++;
                    infoList[userID] = info;
                }
                info.PhoneNo = notice.PhoneNo;
                info.Port = notice.ListenPort;
                list = new VideoUserListUpdateNotifyCommand(new Dictionary<string, VideoInfo>(infoList)).Serialize();
            }
            SendToAll(CommandID.VideoUserListUpdateNotify, list);
        }

        public void OnMcuLogoutNotification(IntPtr channel, string userID, string circuitID, int status, int errorcode)
        {
            lock (infoList)
            {
                if (!infoList.Remove(userID))
                {
                    return;
                }
            }
            SendToAll(CommandID.VideoUserLogoutNotify, new VideoUserLogoutNotifyCommand(userID).Serialize());
            transport.McuLogoutAnswer(channel, userID, circuitID);
        }

        public void OnMcuLoginRequest(IntPtr channel, string userID, string circuitID, string onetimePasswd, int errorcode)
        {
            transport.McuAccept(userID, circuitID, RTCTransportAPIDefines.MCU_ACCEPT_OK, channel);
        }

        public void OnMcuListen(IntPtr channel, int status, int errorcode)
        {
            if (status != RTCTransportAPIDefines.MCU_LISTEN_OK)
            {
                closed.Set();
            }
        }

        public void OnMcuCloseConnection(IntPtr connection, int status, int errorcode)
        {
            closed.Set();
        }

        public void OnSocketConnect() { }
        public void OnSocketClose() { }
        public void OnSocketReceive(byte[] data) { }
        public void OnMcuCreateConnection(IntPtr connection, int status, uint descriptor, int errorcode) { }
        public void OnMcuReconnectStatus(IntPtr connection, int status, int errorcode) { }
        public void OnMcuSend(IntPtr channel, int status, int errorcode) { }
        public void OnMcuSendReady() { }
    }
}
