/*
 * Runs a video session on top of an RTC client base class: the constructor creates one video
 * sender and one receiver, and the rest of the class decides which participants are attached to
 * both. Participants arrive from two sources: server user-list messages handled in Receive, and
 * local AddUser calls. A shared info dictionary records per participant whether it is attached
 * (Appended), so each is added to the sender and receiver only when not yet attached and removed
 * only when attached. The receiver's listen port is sent to the server by Boot or by Begin,
 * whichever runs while the other's flag is already set. Server messages are handled on
 * VideoControl's UI thread, and the settings properties forward to the sender or receiver.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CALTETIX.Rtc.RtcApSdk;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Rtc.RtcLoggingNet;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// VideoClient
    /// </summary>
    public class VideoClient : RtcApSdkClient, IVideoClientSettings
    {
        /// <summary> Private Field </summary>

        #region Private Field

        private Control _videoControl;
        /// <summary>
        /// Kept so it can be read back; the setter also passes it on to the receiver.
        /// </summary>
        private SynchronizationContext _mainContext;
        private VideoSender _videoSender;
        private VideoReceiver _videoReceiver;
        /// <summary>
        /// Per-participant state shared by Receive, AddUser and DeleteUser; DeleteUser looks
        /// entries up by phone number, and the logout handler looks them up by the message's
        /// UserID.
        /// </summary>
        private VideoClientInfoDictionary _videoClientInfoDictionary = new VideoClientInfoDictionary();
        private LoggingNet _loggingNet;
        /// <summary>
        /// Set by the Boot handler and never cleared in this class; together with _isBegin it gates
        /// the listen-port notification.
        /// </summary>
        private Boolean _isLogin;
        /// <summary>
        /// Set by Begin and left set by End, so a Boot arriving after End still sends the port
        /// notification.
        /// </summary>
        private Boolean _isBegin;

        #endregion

        /// <summary>
        /// ビデオ会議ビュー
        /// </summary>
        public Control VideoControl
        {
            // The setter forwards the control to the receiver before storing it, so receiver
            // rendering and the BeginInvoke calls in Receive both use this control.
            get { return _videoControl; }
            set
            {
                if (null != _videoReceiver)
                {
                    _videoReceiver.VideoControl = value;
                }
                _videoControl = value;
            }
        }

        /// <summary>
        /// メインコンテキスト
        /// </summary>
        public SynchronizationContext MainContext
        {
            get { return _mainContext; }
            set
            {
                if (null != _videoReceiver)
                {
                    // Forwarded to the receiver so it uses the same context the host supplied.
                    _videoReceiver.MainContext = value;
                }
                _mainContext = value;
            }
        }

        /// <summary>
        /// 送信品質
        /// </summary>
        public VideoQuality VideoQualityValue
        {
            // No local copy is kept; reads and writes go straight to the sender, which is created
            // in the constructor, so this is usable immediately after construction.
            get { return _videoSender.Quality; }
            set { _videoSender.Quality = value; }
        }

        #region public Mehthod

        #region public structer

        /// <summary>
        /// 品質
        /// </summary>
        public enum VideoQuality
        {
            /// <summary> 高: video alone </summary>
            NORMAL = 3,
            /// <summary> 中: video beside one data tool </summary>
            DATA1BW = 2,
            /// <summary> 低: video beside two data tools </summary>
            DATA2BW = 1,
        }

        #endregion

        /// <summary>
        /// VideoClient Constructor
        /// </summary>
        /// <param name="logFileName">log file name</param>
        public VideoClient(String logFileName)
            : base(logFileName)
        {
            // The GUI logger is separate from the base class's log file, which is named by
            // logFileName.
            this._loggingNet = LogUtil.CreateGuiLogInstance("DataMeeting");
            this._loggingNet.SetfunctionName("VideoControl");
            this._loggingNet.SetfileName("VideoClient.cs");
            base.LogFunctionName = "VideoControl";
            // The Boot event marks login as complete; if Begin has already run, the handler
            // reports the listen port to the server.
            base.Boot += new ClientBootEventHandler(this.VideoClient_Boot);
            this._videoSender = new VideoSender();
            // Sender notifications let a UDP send failure switch how the receiver renders.
            this._videoSender.SenderNotifyEvent += new VideoSender.SenderNotify(_videoSender_SenderNotifyEvent);
            this._videoReceiver = new VideoReceiver();
        }

        /// <summary>
        /// Sets the login flag before checking it, so the check reduces to whether Begin has
        /// already run; if it has, the port notification is sent from here rather than from Begin.
        /// </summary>
        private void VideoClient_Boot(object sender, EventArgs e)
        {
            this._loggingNet.Debug("I_VideoClient_Boot");
            this._isLogin = true;
            if (this._isBegin && this._isLogin)
            {
                // サーバへリスンポート情報通知
                VideoClientListenPortNotifyCommand command = new VideoClientListenPortNotifyCommand(this.UserID, (uint)this._videoReceiver.ListenPort);
                // Goes only to the server ID; a non-SUCCESS status is logged and not retried, so
                // the server may not learn the port.
                MCUSendStatus status = this.Send(new String[] { this.ServerID }, null, (Int32)command.CommandID, command.Serialize());
                if (status != MCUSendStatus.SUCCESS)
                {
                    this._loggingNet.Debug(String.Format("McuSend Fatal ErrorCode:[{0}]", status));
                }
            }
            this._loggingNet.Debug("O_VideoClient_Boot");
        }

        private void _videoSender_SenderNotifyEvent(Object sender, VideoSender.SenderNotifyEventArgs type)
        {
            this._loggingNet.Debug("I__videoSender_SenderNotifyEvent");
            // Only onUdpSndError changes anything: the receiver is switched to VR rendering; any
            // other notification type is just logged.
            if (type.Type == VideoSender.SenderNotifyType.onUdpSndError)
            {
                this._loggingNet.Debug("change receiver RenderType = VR");
                this._videoReceiver.RenderType = VideoReceiver.VRRenderType.VR;
            }
            this._loggingNet.Debug("O__videoSender_SenderNotifyEvent");
        }

        #region IVideoClientSettings メンバ

        /// <summary>
        /// Socketに設定する ToSオプション値
        /// </summary>
        public byte Tos
        {
            // Tos and the capture and network settings below are stored on the sender; only
            // ListenPort is stored on the receiver.
            get { return this._videoSender.Tos; }
            set { this._videoSender.Tos = value; }
        }

        /// <summary>
        /// キャプチャデバイスのGUID
        /// </summary>
        public Guid CaptureDeviceGuid
        {
            get { return this._videoSender.CaptureDeviceGuid; }
            set { this._videoSender.CaptureDeviceGuid = value; }
        }

        /// <summary>
        /// キャプチャデバイスの名称
        /// </summary>
        public String CaptureDeviceName
        {
            get { return this._videoSender.CaptureDeviceName; }
            set { this._videoSender.CaptureDeviceName = value; }
        }

        /// <summary>
        /// 送信インターフェース
        /// </summary>
        public IPAddress SenderNetworkDevice
        {
            get { return this._videoSender.SenderNetworkDevice; }
            set { this._videoSender.SenderNetworkDevice = value; }
        }

        /// <summary>
        /// 自端末のSorcePort
        /// </summary>
        public UshortRange SourcePort
        {
            get { return this._videoSender.SourcePort; }
            set { this._videoSender.SourcePort = value; }
        }

        /// <summary>
        /// 自端末のListenPort
        /// </summary>
        public UshortRange ListenPort
        {
            // This is the configurable range; the port actually reported to the server is the
            // receiver's ListenPort, cast to uint in the notify command.
            get { return this._videoReceiver.ListenPortRange; }
            set { this._videoReceiver.ListenPortRange = value; }
        }

        #endregion

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            // Disposes the sender, then the receiver, then the base client; no flags are reset.
            this._videoSender.Dispose();
            this._videoReceiver.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Receive
        /// </summary>
        /// <param name="commandID">commandID</param>
        /// <param name="receiveData">exData</param>
        protected override void Receive(Int32 commandID, Byte[] receiveData)
        {
            this._loggingNet.Information("VideoClient Receive_I");

            // Both known commands only log here and post their real work to the UI thread, so
            // Receive returns before the dictionary or sender and receiver are touched.
            switch (commandID)
            {
                case (Int32)CommandID.VideoUserListUpdateNotify:
                    this._loggingNet.Information(String.Format("receive Message:{0}", CommandID.VideoUserListUpdateNotify.ToString()));
                    // BeginInvoke requires VideoControl to be set before messages arrive;
                    // deserialization also happens on the UI thread, inside the delegate.
                    this._videoControl.BeginInvoke((MethodInvoker)delegate()
                        {
                            VideoUserListUpdateNotifyCommand command = VideoUserListUpdateNotifyCommand.DeSerialize(receiveData);
                            Dictionary<String, VideoInfo> infoList = command.InfoList;
                            // A message without a list changes nothing, so existing participants
                            // stay attached.
                            if (null == infoList)
                            {
                                this._loggingNet.Warning("nothing userlist");
                                return;
                            }

                            // 自端末のSSRCを取得
                            if (infoList.ContainsKey(this.UserID))
                            {
                                // Stores this terminal's own SSRC when the list contains an entry
                                // under the client's UserID.
                                this._videoClientInfoDictionary.MySSRC = infoList[this.UserID].SSRC;
                                this._loggingNet.Information(String.Format("mySSRC : [{0}]", infoList[this.UserID].SSRC));
                            }

                            foreach (VideoInfo videoInfo in infoList.Values)
                            {
                                // Registers each listed participant with no IP or control;
                                // SetVideoInfo may return null, and then the entry is skipped. For
                                // example, if the same phone number appears in two updates, the
                                // second finds Appended true and is not added again.
                                VideoClientInfo info = this._videoClientInfoDictionary.SetVideoInfo(videoInfo.PhoneNo, null, null, videoInfo);
                                if (null != info && !info.Appended)
                                {
                                    try
                                    {
                                        // The sender is added before the receiver; if either
                                        // throws ArgumentException, Appended stays false, so the
                                        // next list update tries this participant again.
                                        this._videoSender.AddSender(info.VideoInfo.PhoneNo, info);
                                        this._videoReceiver.AddReceiver(info.VideoInfo.PhoneNo, info);
                                    }
                                    catch (ArgumentException ex)
                                    {
                                        this._loggingNet.Debug(String.Format("add error Exception:{0} ", ex.ToString()));
                                        continue;
                                    }
                                    info.Appended = true;
                                }
                            }
                        });
                    break;

                case (Int32)CommandID.VideoUserLogoutNotify:
                    this._loggingNet.Information(String.Format("receive Message:{0}", CommandID.VideoUserLogoutNotify.ToString()));
                    this._videoControl.BeginInvoke((MethodInvoker)delegate()
                        {
                            VideoUserLogoutNotifyCommand command = VideoUserLogoutNotifyCommand.DeSerialize(receiveData);
                            // Unknown user IDs are ignored. A known participant is detached only
                            // if it was attached, and then its flag is cleared.
                            if (this._videoClientInfoDictionary.ContainsKey(command.UserID))
                            {
                                VideoClientInfo info = this._videoClientInfoDictionary[command.UserID];
                                if (info.Appended)
                                {
                                    this._videoSender.DeleteSender(info.VideoInfo.PhoneNo);
                                    this._videoReceiver.DeleteReceiver(info.VideoInfo.PhoneNo);
                                    info.Appended = false;
                                }
                                // The entry itself stays in the dictionary with no VideoInfo,
                                // unlike DeleteUser, which removes the entry.
                                info.VideoInfo = null;
                            }
                        });
                    break;

                default:
                    // Unrecognised command IDs are only logged; nothing is posted to the UI
                    // thread.
                    this._loggingNet.Debug(String.Format("unknown command receive commandID:[{0}]", commandID));
                    break;
            }
            this._loggingNet.Information("VideoClient Receive_O");
        }

        /// <summary>
        /// ユーザ情報追加
        /// </summary>
        /// <param name="phoneNo">電話番号</param>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="control">VRの描画先VideoControl</param>
        public void AddUser(String phoneNo, String ipAddress, Control control)
        {
            this._loggingNet.Information(String.Format("VideoClient_AddUser_I PhoneNo:[{0}] IPAddress:[{1}]", phoneNo, ipAddress));
            // Each check throws ArgumentException carrying the parameter name as its message;
            // empty strings are rejected the same as null.
            if (String.IsNullOrEmpty(phoneNo))
            {
                throw new ArgumentException("phoneNo");
            }
            if (String.IsNullOrEmpty(ipAddress))
            {
                throw new ArgumentException("ipAddress");
            }
            if (null == control)
            {
                throw new ArgumentException("control");
            }

            // 参加者登録
            VideoClientInfo info = this._videoClientInfoDictionary.SetVideoInfo(phoneNo, ipAddress, control, null);

            // 追加
            if (null != info && !info.Appended)
            {
                // Runs only when SetVideoInfo returns an entry that is not yet attached; an
                // attached participant is not re-added to the sender or receiver.
                try
                {
                    this._videoSender.AddSender(info.VideoInfo.PhoneNo, info);
                    this._videoReceiver.AddReceiver(info.VideoInfo.PhoneNo, info);
                }
                catch (ArgumentException ex)
                {
                    this._loggingNet.Debug(String.Format("AddUser Faild Exception:[{0}]", ex.ToString()));
                    // Returns early with Appended still false, so the exit log line is skipped and
                    // a later AddUser or list update can retry.
                    return;
                }
                info.Appended = true;
            }
            this._loggingNet.Information("VideoClient_AddUser_O");
        }

        /// <summary>
        /// ユーザ情報削除
        /// </summary>
        /// <param name="phoneNo">電話番号</param>
        public void DeleteUser(String phoneNo)
        {
            this._loggingNet.Information(String.Format("VideoClient_DeleteUser_I PhoneNo:[{0}]", phoneNo));
            // An empty or null phone number throws, but an unknown or unattached one returns
            // quietly.
            if (String.IsNullOrEmpty(phoneNo))
            {
                throw new ArgumentException("phoneNo");
            }

            // 未登録の場合は抜ける
            if (!this._videoClientInfoDictionary.ContainsKey(phoneNo))
            {
                this._loggingNet.Debug(String.Format("The PhoneNo is not registered phoneNo:[{0}]", phoneNo));
                return;
            }

            // 登録済みの場合削除　※　VideoInfoは消さない
            VideoClientInfo info = this._videoClientInfoDictionary[phoneNo];

            // 登録済みでない場合は抜ける
            if (!info.Appended)
            {
                this._loggingNet.Debug(String.Format("The PhoneNo is not Appended phoneNo:[{0}]", phoneNo));
                return;
            }

            // Detaches the participant from the sender and then the receiver, clears the flag, and
            // only then drops the dictionary entry.
            this._videoSender.DeleteSender(phoneNo);
            this._videoReceiver.DeleteReceiver(phoneNo);
            info.Appended = false;
            this._videoClientInfoDictionary.Remove(phoneNo);
            this._loggingNet.Information("VideoClient_DeleteUser_O");
        }

        /// <summary>
        /// 送受信開始
        /// </summary>
        /// <param name="mainWndHandle">メインのWindowハンドル</param>
        /// <param name="senderViewControl">送信ビュー用コントロール</param>
        public void Begin(IntPtr mainWndHandle, Control senderViewControl)
        {
            this._loggingNet.Information("VideoClient_Begin_I");
            // Both arguments are required; a zero window handle or null control throws
            // ArgumentException before the sender or receiver is touched.
            if (IntPtr.Zero == mainWndHandle)
            {
                throw new ArgumentException("mainWndHandle");
            }
            if (null == senderViewControl)
            {
                throw new ArgumentException("senderViewControl");
            }

            // Both sides get the main window handle before either Begin call, which lets them use
            // it during startup.
            this._videoSender.MainWndHandle = mainWndHandle;
            this._videoReceiver.MainWndHandle = mainWndHandle;
            // A sender start failure is logged and swallowed, so the receiver is still started.
            try
            {
                this._videoSender.Begin(senderViewControl);
            }
            catch (VideoSenderException ex)
            {
                this._loggingNet.Error(String.Format("Sender Begin Faild. Exception:[{0}]", ex.ToString()));
            }
            try
            {
                // A receiver start failure is also swallowed, so _isBegin becomes true and the
                // port can be reported even if one side did not start.
                this._videoReceiver.Begin();
            }
            catch (VideoReceiverException ex)
            {
                this._loggingNet.Error(String.Format("Receiver Begin Faild. Exception:[{0}]", ex.ToString()));
            }
            this._isBegin = true;
            // Login may not have happened yet; in that case the Boot handler sends the
            // notification later.
            if (this._isBegin && this._isLogin)
            {
                // サーバへリスンポート情報通知
                VideoClientListenPortNotifyCommand command = new VideoClientListenPortNotifyCommand(this.UserID, (uint)this._videoReceiver.ListenPort);
                // Same notification as in the Boot handler; calling Begin again after login sends
                // it again.
                MCUSendStatus status = this.Send(new String[] { this.ServerID }, null, (Int32)command.CommandID, command.Serialize());
                if (status != MCUSendStatus.SUCCESS)
                {
                    this._loggingNet.Debug(String.Format("McuSend Fatal ErrorCode:[{0}]", status));
                }
            }
            this._loggingNet.Information("VideoClient_Begin_O");
        }

        /// <summary>
        /// 送受信終了
        /// </summary>
        public void End()
        {
            this._loggingNet.Information("VideoClient_End_I");
            // Stops the sender before the receiver; registered participants and the _isBegin flag
            // are left as they are.
            this._videoSender.End();
            this._videoReceiver.End();
            this._loggingNet.Information("VideoClient_End_O");
        }

        /// <summary>
        /// 送信開始
        /// </summary>
        public void StartSend()
        {
            this._loggingNet.Information("VideoClient_StartSend_I");
            // Affects only the sender; receiving is started and stopped separately through
            // StartReceive and StopReceive.
            this._videoSender.StartAll();
            this._loggingNet.Information("VideoClient_StartSend_O");
        }

        /// <summary>
        /// 送信停止
        /// </summary>
        public void StopSend()
        {
            this._loggingNet.Information("VideoClient_StopSend_I");
            this._videoSender.StopAll();
            this._loggingNet.Information("VideoClient_StopSend_O");
        }

        /// <summary>
        /// 受信開始
        /// </summary>
        public void StartReceive()
        {
            this._loggingNet.Information("VideoClient_StartReceive_I");
            // Affects only the receiver, independent of whether sending has started.
            this._videoReceiver.StartAll();
            this._loggingNet.Information("VideoClient_StartReceive_O");
        }

        /// <summary>
        /// 受信停止
        /// </summary>
        public void StopReceive()
        {
            this._loggingNet.Information("VideoClient_StopReceive_I");
            this._videoReceiver.StopAll();
            this._loggingNet.Information("VideoClient_StopReceive_O");
        }

        #endregion
    }

    /// <summary>
    /// ビデオクライアントインターフェース
    /// </summary>
    public interface IVideoClientSettings
    {
        /// <summary>
        /// Socketに設定する ToSオプション値
        /// </summary>
        Byte Tos { get; set; }

        /// <summary>
        /// キャプチャデバイスのGUID
        /// </summary>
        Guid CaptureDeviceGuid { get; set; }

        /// <summary>
        /// キャプチャデバイスの名称
        /// </summary>
        String CaptureDeviceName { get; set; }

        /// <summary>
        /// 送信インターフェース
        /// </summary>
        IPAddress SenderNetworkDevice { get; set; }

        /// <summary>
        /// 自端末のSorcePort
        /// </summary>
        UshortRange SourcePort { get; set; }

        /// <summary>
        /// 自端末のListenPort
        /// </summary>
        UshortRange ListenPort { get; set; }
    }
}
