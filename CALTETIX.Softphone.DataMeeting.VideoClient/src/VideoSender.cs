/*
 * Sends local capture-device video to several remote peers over UDP through a native stream-sender
 * wrapper. The constructor creates the wrapper, registers OnMessage as its notification handler,
 * and builds the nested parameter object, which loads encoder and rate limits from application
 * settings. Begin turns the chosen quality into a bitrate and frame rate, then drives the wrapper
 * through Initialize, CreateFilter, parameter setup, ConnectFilter, preview window, session
 * registration and Start, and can try a range of source ports. Each destination is a keyed
 * encoding session in a shared session list: AddSender and DeleteSender change membership, while
 * Start, Stop, StartAll and StopAll suspend or resume sending. End stops and uninitializes the
 * wrapper, and Dispose releases the sessions and then the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CALTETIX.Rtc.RtcLoggingNet;
using CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper;
using CALTETIX.Softphone.DataMeeting.Common;
using System.Threading;
using System.IO;


namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// VIDEO送信
    /// </summary>
    internal class VideoSender:IDisposable
    {
        /// <summary>
        /// Milliseconds Begin waits after a failed Start for the port-conflict notice; if no notice
        /// arrives in that time, the failure is treated as fatal and no further ports are tried.
        /// </summary>
        private const int SourcePortErrorMessageEventTimeOut = 3000;                //ポート競合メッセージの待機時間
        /// <summary>
        /// Created once in the constructor and reused across every Begin/End pair; it is released
        /// only in Dispose.
        /// </summary>
        private CALTETIXVideoStreamSenderWrapper _sender = null;                                  // ラッパー
        /// <summary>
        /// Handed to CreateFilter in Begin, so it must be assigned before Begin; otherwise
        /// IntPtr.Zero is passed.
        /// </summary>
        private IntPtr _mainWndHandle = IntPtr.Zero;
        /// <summary>
        /// Begin forwards this to the wrapper only when it is not Guid.Empty, so leaving it empty
        /// keeps whatever device the wrapper selects itself.
        /// </summary>
        private Guid _captureDeviceGuid = Guid.Empty;                       //キャプチャデバイスのGUID
        private string _captureDeviceName = string.Empty;
        /// <summary>
        /// Begin converts this byte to an eight-character binary string before giving it to the
        /// wrapper.
        /// </summary>
        private Byte _tos = 184;                                             //ToS値
        /// <summary>
        /// Acts as the "not set" marker: Begin skips assigning a source address while this field
        /// still holds IPAddress.None.
        /// </summary>
        private IPAddress _senderNetworkDevice = IPAddress.None;              //送信Address
        /// <summary>
        /// Overwritten in Begin from the quality-dependent settings, so this initial value applies
        /// only until the first Begin.
        /// </summary>
        private ushort _frameRate = 15;
        /// <summary>
        /// Begin converts width and height to ushort for SetMediaFormat; an empty size skips that
        /// call entirely.
        /// </summary>
        private Size _sendingMediaSize = new Size(176, 144);        // 送信メディアサイズ
        /// <summary>
        /// Replaced in Begin by the Low, Normal or High bitrate from the settings, according to
        /// _quality.
        /// </summary>
        private int _bitRate = 384000;                              // ビットレート
        /// <summary>
        /// Built at field initialization, so the settings are read once, when this sender is
        /// constructed.
        /// </summary>
        private AVMiddleSenderParam _senderParam = new AVMiddleSenderParam();                   // AVMiddle用Parameterクラス
        /// <summary>
        /// Null means Begin calls Start once on the wrapper's default port; otherwise Begin tries
        /// ports from Min up to Max until one starts.
        /// </summary>
        private UshortRange _sourcePort = null;                               //送信で使用するSourcePort
        /// <summary>
        /// Keyed by the caller's key; Begin, StartAll, StopAll and Dispose iterate its values, and
        /// the per-key methods look entries up by key.
        /// </summary>
        private SessionList<SendSession> _sessionList = null;                                   // VIDEO受信を行っているSession
        /// <summary>
        /// Starts as true, so sessions added before the first StartAll are created suspended; only
        /// StartAll and StopAll change it.
        /// </summary>
        private bool _isSuspend = true;                               // ビデオを送信しているかどうか
        /// <summary>
        /// Set by OnMessage when the wrapper reports a source-port conflict, then waited on and
        /// reset by the port loop in Begin; being manual-reset, it stays signalled until Begin
        /// resets it.
        /// </summary>
        private ManualResetEvent _sourcePortErrorMessageEvent = new ManualResetEvent(false);    //送信ポート競合メッセージイベント
        private LoggingNet _loggingNet = LogUtil.CreateGuiLogInstance("DataMeeting"); //ログクラス
        /// <summary>
        /// Held in a field so the delegate handed to the wrapper stays referenced for as long as
        /// this sender exists.
        /// </summary>
        private CALTETIXVideoStreamSenderWrapper.MessageNotify _messageNotifyDelegate;            //送信通知デリゲート
        /// <summary>
        /// Read only by Begin, which maps it to a bitrate and frame-rate pair.
        /// </summary>
        private VideoClient.VideoQuality _quality = VideoClient.VideoQuality.DATA1BW; 
        /// <summary>
        /// Indexed by the current length of a binary string (0 to 7); entry i holds 8 − i zeros,
        /// the count needed to pad that string to eight digits.
        /// </summary>
        private static string[] aPadding = new string[] { "00000000", "0000000", "000000", "00000", "0000", "000", "00", "0" };


        /// <summary>
        /// ビデオ受信ウィンドウのハンドル取得設定
        /// </summary>
        internal IntPtr MainWndHandle { get { return this._mainWndHandle; } set { this._mainWndHandle = value; } }

        /// <summary>
        /// 送信のためのGUIDを取得設定
        /// </summary>
        internal Guid CaptureDeviceGuid { get { return this._captureDeviceGuid; } set { this._captureDeviceGuid = value; } }

        /// <summary>
        /// 送信のためのName取得設定
        /// </summary>
        internal string CaptureDeviceName { get { return this._captureDeviceName; } set { this._captureDeviceName = value; } }

        /// <summary>
        /// 送信VideoのTOS値取得設定
        /// </summary>
        internal Byte Tos { get { return this._tos; } set { this._tos = value; } }

        /// <summary>
        /// 送信Adrress取得設定
        /// </summary>
        internal IPAddress SenderNetworkDevice { get { return this._senderNetworkDevice; } set { this._senderNetworkDevice = value; } }

        /// <summary>
        /// 送信メディアサイズ取得設定
        /// </summary>
        internal Size SendingMediaSize { get { return this._sendingMediaSize; } set { this._sendingMediaSize = value; } }

        /// <summary>
        /// 送信ポート取得設定
        /// </summary>
        public UshortRange SourcePort { get { return this._sourcePort; } set { this._sourcePort = value; } }

        /// <summary>
        /// ビデオ送信を止めているか判別する情報取得
        /// </summary>
        public bool IsSuspend { get { return this._isSuspend; } }

        /// <summary>
        /// ビデオ送信品質取得設定
        /// </summary>
        public VideoClient.VideoQuality Quality { get { return this._quality; } set { this._quality = value; } }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal VideoSender()
        {
            // ログインスタンス生成
            this._loggingNet.SetfunctionName("VideoControl");
            this._loggingNet.SetfileName("VideoSender.cs");

            //セッションリストを生成
            this._sessionList = new SessionList<SendSession>();

            // ラッパー生成
            this._sender = new CALTETIXVideoStreamSenderWrapper();

            //イベントサービスを登録
            this._messageNotifyDelegate = new CALTETIXVideoStreamSenderWrapper.MessageNotify(this.OnMessage);         //通知イベントをデリゲートに設定
            // The handler is registered here, before any Initialize or Start, so a port-conflict
            // notice raised during Begin already reaches OnMessage.
            this._sender.AddMessageNotifyHandler(this._messageNotifyDelegate);                  //通知ハンドラを登録
        }

        /// <summary>
        /// ラッパー よりイベント
        /// </summary>
        /// <param name="nCode"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        internal void OnMessage(int nCode, uint wParam, int lParam)
        {
            //送信ポート競合通知
            if (nCode == (int)CALTETIXVideoStreamDefine.SendMessageErrorCode.ERR_SOURCEPORT)
            {
                // Wakes the wait in Begin's port loop; because the event is manual-reset, a notice
                // that arrives before Begin starts waiting is still seen.
                this._sourcePortErrorMessageEvent.Set();
            }
            
            // Every notification code, including the port conflict, is written to the debug log;
            // codes other than the port conflict cause no further action.
            string meg = string.Format("VideoSender OnMessage Code:[{0}]", nCode);
            this._loggingNet.Debug(meg);
        }

        /// <summary>
        /// 送信結果通知イベント
        /// </summary>
        internal event SenderNotify SenderNotifyEvent;

        /// <summary>
        /// 送信結果通知イベント デリゲート
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="type"></param>
        internal delegate void SenderNotify(object sender, SenderNotifyEventArgs type);

        /// <summary>
        /// 送信結果通知イベント引数
        /// </summary>
        internal class SenderNotifyEventArgs : EventArgs
        {
            private SenderNotifyType _type;                                //転送結果種別
            internal SenderNotifyType Type { get { return this._type; } set { this._type = value; } }//転送結果種別取得設定
        }

        /// <summary>
        /// 送信結果通知イベント 種別
        /// </summary>
        internal enum SenderNotifyType
        {
            /// <summary>
            /// Raised by Begin when CreateFilter fails with the mirror-mode or add-filter code,
            /// just before the retry with the VR render type.
            /// </summary>
            DirectDrawAcceleratorDisable = 0,        //ビデオ送信機能が応答なし
            onUdpSndError = 1,                       // UDP send failed (the middleware's message notify)
        }

        /// <summary>
        /// 終了処理(破棄)
        /// </summary>
        public void Dispose()
        {
            // Encoding sessions are disposed before the wrapper they were registered with; the
            // session list itself is left as it is.
            foreach (SendSession session in this._sessionList.Values)
            {
                session.EncodingSession.Dispose();
            }
            this._sender.Dispose();
        }

        /// <summary>
        /// 送信を開始
        /// </summary>
        /// <param name="senderVideoWindow">送信画像ウィンドウ設定先</param>
        internal void Begin(Control senderVideoWindow)
        {
            // Needs a non-null senderVideoWindow, since its Handle and Size are read later; steps
            // run in a fixed order: quality mapping, Initialize, device and render settings,
            // CreateFilter, encoder parameters, ConnectFilter, preview window, source address,
            // session registration, Start.
            this._loggingNet.Information("VideoSender::Begin_I");
            int ret = 0;

            // The quality level picks a bitrate and frame rate from the stored settings; any value
            // other than DATA2BW (low) or NORMAL (high) uses the Normal pair.
            switch (this._quality)
            //送信時のパラメータを(設定値から)設定
            {
                // Low quality; with the field defaults left unchanged by the settings this gives
                // 32000 bps at 5 fps.
                case VideoClient.VideoQuality.DATA2BW:      //ビデオ品質低（下）
                    this._bitRate = this._senderParam.Bitrate_Low;
                    this._frameRate = this._senderParam.Framerate_Low;
                    break;

                // High quality; with the field defaults this gives 128000 bps at 30 fps.
                case VideoClient.VideoQuality.NORMAL:     //ビデオ品質高（上）
                    this._bitRate = this._senderParam.Bitrate_High;
                    this._frameRate = this._senderParam.Framerate_High;
                    break;

                // Every other value, including the DATA1BW default, lands here; with the field
                // defaults this gives 64000 bps at 15 fps.
                default:                                //ビデオ品質中（標準）
                    this._bitRate = this._senderParam.Bitrate_Normal;
                    this._frameRate = this._senderParam.Framerate_Normal;
                    break;
            }

            ret = 0;
            // Initialize.
            this._loggingNet.Information(string.Format("_sender.Initialize in"));
            // Transport and IP version are fixed to UDP and IPv4; any non-zero result throws
            // before any filter is built.
            ret = this._sender.Initialize(CALTETIXVideoStreamDefine.TransmissionMode.UDP, CALTETIXVideoStreamDefine.IPVersion.IPV4);
            if (ret != 0)
            {
                this._loggingNet.Error(string.Format("_sender.Initialize ErrorCode:[{0}]", ret));
                throw new VideoSenderException(string.Format("Initialize Faild ErrorCode:[{0}]", ret));
            }
            else
            {
                this._loggingNet.Information(string.Format("_sender.Initialize out"));
            }

            // Capture Device
            if (this._captureDeviceGuid != Guid.Empty)
            {
                // Both the GUID and the name are forwarded when both are set; each is skipped
                // independently when empty.
                this._sender.CaptureDeviceGuid = this._captureDeviceGuid;
            }

            if (!string.IsNullOrEmpty(this._captureDeviceName))
            {
                this._sender.CaptureDeviceName = this._captureDeviceName;
            }

            // The render type comes from the settings and may already have been lowered from 5 to
            // VR by the RenderType setter on older OS versions.
            this._sender.RenderType = (ushort)this._senderParam.RenderType;
            this._loggingNet.Debug(string.Format("setting sender.RenderType [{0}]", this._sender.RenderType));
            this._sender.OverlayMode = (ushort)this._senderParam.OverlayMode;

            // CreateFilter.
            this._loggingNet.Information(string.Format("_sender.CreateFilter in"));
            // The filter graph is created against the main window handle set through
            // MainWndHandle.
            ret = this._sender.CreateFilter(this._mainWndHandle);
            // Only these two codes trigger the fallback: notify subscribers, switch to the VR
            // render type, and retry CreateFilter once; any other non-zero code, or a failed
            // retry, reaches the throw below.
            if (ret == (int)CALTETIXVideoStreamDefine.SendErrorCode.INIT_VR_WITH_MIRROR_MODE ||
                ret == (int)CALTETIXVideoStreamDefine.SendErrorCode.ADD_FILTER)
            {
                //ビデオ送受信が画面キャプチャに失敗
                if (this.SenderNotifyEvent != null)
                {
                    // The event is raised synchronously on the thread running Begin, before the
                    // retry, and only when a handler is subscribed.
                    SenderNotifyEventArgs arg = new SenderNotifyEventArgs();
                    arg.Type = SenderNotifyType.DirectDrawAcceleratorDisable;
                    this.SenderNotifyEvent(this, arg);
                }

                this._loggingNet.Warning(string.Format("_sender.CreateFilter ErrorCode:[{0}]", ret));
                // Changes only the wrapper's render type; _senderParam keeps its configured value,
                // so the next Begin tries the configured type again.
                this._sender.RenderType = (ushort)CALTETIXVideoStreamDefine.RenderType.VR;
                ret = this._sender.CreateFilter(this._mainWndHandle);
            }

            if (ret != 0)
            {
                this._loggingNet.Error(string.Format("_sender.CreateFilter ErrorCode:[{0}]", ret));
                throw new VideoSenderException(string.Format("CreateFilter Faild ErrorCode:[{0}]", ret));
            }
            else
            {
                this._loggingNet.Information(string.Format("_sender.CreateFilter out"));
            }

            // Set ToS Parameter.
            string tos = System.Convert.ToString(this._tos, 2);
            // Convert.ToString(byte, 2) drops leading zeros: 184 gives "10111000", already eight
            // digits, so nothing is added; 46 gives "101110", length 6, so aPadding[6] = "00"
            // yields "00101110"; 0 gives "0", padded to eight zeros. A byte never needs more than
            // eight digits, so the index stays within 0 to 7.
            if (tos.Length < 8)
            {
                tos = tos.Insert(0, aPadding[tos.Length]);
            }

            this._sender.TOSField = tos;
            // BitRate follows the chosen quality, while AverageBitRate is set separately from the
            // settings further down.
            this._sender.BitRate = this._bitRate;
            // A SetMediaFormat failure is only logged and Begin carries on; Convert.ToUInt16
            // throws OverflowException for a negative side or one above 65535.
            if (!this._sendingMediaSize.IsEmpty)
            {
                this._loggingNet.Information(string.Format("_sender.SetMediaFormat in"));
                ret = this._sender.SetMediaFormat(System.Convert.ToUInt16(this._sendingMediaSize.Width), System.Convert.ToUInt16(this._sendingMediaSize.Height), this._frameRate);
                if (ret != 0)
                {
                    this._loggingNet.Error(string.Format("_sender.SetMediaFormat ErrorCode:[{0}]", ret));
                }
                else
                {
                    this._loggingNet.Information(string.Format("_sender.SetMediaFormat out"));
                }
            }

            // The encoder and packet parameters are copied from the settings after CreateFilter
            // and before ConnectFilter.
            this._sender.EventLevel = this._senderParam.EventLevel;
            this._sender.N = this._senderParam.N;
            this._sender.Profile = this._senderParam.Profile;
            this._sender.Level = this._senderParam.Level;
            this._sender.AverageBitRate = this._senderParam.AverageBitRate;
            this._sender.ResyncMarkerDisable = this._senderParam.ResyncMarkerDisable;
            this._sender.DataPartitioned = this._senderParam.DataPartitioned;
            this._sender.ReversibleVLC = this._senderParam.ReversibleVLC;
            this._sender.HeaderExtensionCode = this._senderParam.HeaderExtensionCode;
            this._sender.TargetVideoPacketLength = this._senderParam.TargetVideoPacketLength;
            this._sender.PayloadType = this._senderParam.PayloadType;
            this._sender.PacketSize = this._senderParam.PacketSize;
            this._sender.InitialSeqNo = this._senderParam.InitialSeqNo;
            // The stored timestamp is a ushort and is widened here to the uint the wrapper takes.
            this._sender.InitialTimeStamp = System.Convert.ToUInt32(this._senderParam.InitialTimeStamp);
            this._sender.SendSocketBufferSize = this._senderParam.SendSocketBufferSize;

            // ConnectFilter.
            this._loggingNet.Information(string.Format("_sender.ConnectFilter in"));
            // A ConnectFilter failure throws; the Initialize and CreateFilter done above are not
            // undone in this method.
            ret = this._sender.ConnectFilter();
            if (ret != 0)
            {
                this._loggingNet.Error(string.Format("_sender.ConnectFilter ErrorCode:[{0}]", ret));
                throw new VideoSenderException(string.Format("ConnectFilter Faild ErrorCode:[{0}]", ret));
            }
            else
            {
                this._loggingNet.Information(string.Format("_sender.ConnectFilter out"));
            }
            this._loggingNet.Information(string.Format("_sender.SetVideoWindow in"));
            // Shows the local preview in the given control; a failure is only logged. Reading
            // Handle makes WinForms create the control's handle if it does not exist yet.
            ret = this._sender.SetVideoWindow(senderVideoWindow.Handle, senderVideoWindow.Size);
            if (ret != 0)
            {
                this._loggingNet.Error(string.Format("_sender.SetVideoWindow ErrorCode:[{0}]", ret));
            }
            else
            {
                this._loggingNet.Information(string.Format("_sender.SetVideoWindow out"));
            }

            // Assigned before Start, so the chosen local address is in place when sending begins.
            if (this._senderNetworkDevice != IPAddress.None)
            {
                this._sender.SourceIPAddress = this._senderNetworkDevice.ToString();
            }

            // Add Encoding Session.
            foreach (SendSession session in this._sessionList.Values)
            {
                // Registers every session added before Begin; a failure is logged as a warning and
                // the loop continues. Sessions added after Begin are registered at once by
                // AddSender.
                this._loggingNet.Information(string.Format("_sender.AddEncodingSession in[{0}]", session.EncodingSession.SessionID));
                ret = this._sender.AddEncodingSession(session.EncodingSession);
                if (ret != 0)
                {
                    this._loggingNet.Warning(string.Format("_sender.AddEncodingSession ErrorCode:[{0}]", ret));
                }
                else
                {
                    this._loggingNet.Information(string.Format("_sender.AddEncodingSession out"));
                }
            }

            //送信ポートが指定されている
            if (this._sourcePort != null)
            {
                // The loop keeps the first port on which Start returns 0; ret2 starts at -1 so an
                // empty range counts as failure.
                ushort port;
                int ret2 = -1;
                for (port = this._sourcePort.Min; port <= this._sourcePort.Max; port++)
                {
                    // Each attempt rebinds the wrapper to the next port in the range before
                    // calling Start.
                    this._sender.SourcePort = port;
                    this._loggingNet.Information(string.Format("_sender.Start in"));
                    ret2 = this._sender.Start();
                    this._loggingNet.Information(string.Format("_sender.Start out"));
                    //成功したらループを抜ける
                    if (ret2 == 0)
                    {
                        break;
                    }
                    //エラー処理
                    else
                    {
                        //ポート競合
                        if (this._sourcePortErrorMessageEvent.WaitOne(SourcePortErrorMessageEventTimeOut, false))
                        {
                            // A signal within the timeout marks a port conflict: the event is
                            // reset so the next port's wait starts clear, and the loop moves on.
                            // Example: range 5000–5002, 5000 conflicts, the event is reset, 5001
                            // starts and the loop breaks.
                            this._sourcePortErrorMessageEvent.Reset();
                        }
                        //その他のエラー
                        else
                        {
                            // Start failed with no conflict notice within the timeout, so the
                            // remaining ports are not tried.
                            throw new VideoSenderException(string.Format(" SendStart Failed：ErrorCode[{0}] ", ret2));
                        }
                    }
                }

                //見つからなかった場合はエラー処理
                if (ret2 != 0)
                {
                    // Reached when every port in the range reported a conflict, or when Min is
                    // greater than Max so the loop never ran and ret2 is still -1.
                    this._loggingNet.Error(string.Format("_sender.Start ErrorCode:[{0}]", ret2));
                    throw new VideoSenderException(string.Format(" SendStart Failed：ErrorCode[{0}] ", ret2));
                }
            }
            //送信ポートが指定されていない
            else
            {
                this._loggingNet.Information(string.Format("_sender.Start in"));
                // With no port range, a single Start is attempted on the wrapper's default port
                // and any failure throws.
                ret = this._sender.Start();
                if (ret != 0)
                {
                    this._loggingNet.Error(string.Format("_sender.Start ErrorCode:[{0}]", ret));
                    throw new VideoSenderException(string.Format(" SendStart Failed：ErrorCode[{0}] ", ret));
                }
                else
                {
                    this._loggingNet.Information(string.Format("_sender.Start out"));
                }
            }


            this._loggingNet.Information("VideoSender::Begin_O");
        }

        /// <summary>
        /// 送信を終了
        /// </summary>
        internal void End()
        {
            // Undoes Begin with Stop and then Uninitialize; failures are only logged, never
            // thrown. The session list is kept, so a later Begin registers the same sessions again
            // after a fresh Initialize.
            this._loggingNet.Information("VideoSender::End_I");

            // Stop.
            this._loggingNet.Information(string.Format("_sender.Stop in"));
            int ret = this._sender.Stop();
            if (ret != 0)
            {
                this._loggingNet.Error(string.Format("_sender.Stop ErrorCode:[{0}]", ret));
            }
            else
            {
                this._loggingNet.Information(string.Format("_sender.Stop out"));
            }

            // Uninitialize.
            this._loggingNet.Information(string.Format("_sender.Uninitialize in"));
            ret = this._sender.Uninitialize();
            if (ret != 0)
            {
                this._loggingNet.Error(string.Format("_sender.Uninitialize ErrorCode:[{0}]", ret));
            }
            else
            {
                this._loggingNet.Information(string.Format("_sender.Uninitialize out"));
            }

            this._loggingNet.Information("VideoSender::End_O");
        }

        /// <summary>
        /// AddSender メソッド
        /// </summary>
        /// <param name="key">セッションKey</param>
        /// <param name="data">VIDEO設定情報</param>
        internal void AddSender(string key, VideoClientInfo data)
        {
            this._loggingNet.Information("VideoSender::AddSender_I");
            // The data is validated before the key, so null or invalid data throws first, even
            // when the key is also empty.
            if (data == null || !data.IsValidate())
            {
                throw new ArgumentException("It is an illegal value.", "data");
            }

            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("key");
            }

            this._loggingNet.Information(string.Format("SessionList Access Start"));
            // A key that is already present is ignored: the existing session and its settings stay
            // unchanged and the call returns normally.
            if (this._sessionList.ContainsKey(key))
            {
                //二重登録はおかしい
                this._loggingNet.Information("VideoSender::AddSender_O Double registration");
                return;
            }

            // Each destination gets its own encoding session carrying the peer's address and port,
            // taken from the VIDEO settings.
            CALTETIXVideoEncodingSessionWrapper wrapper = new CALTETIXVideoEncodingSessionWrapper();
            wrapper.DestinationIPAddress = data.IpAddress.ToString();
            wrapper.DestinationPort = data.VideoInfo.Port;
            // SSRC is this side's own identifier, while SessionID takes the remote peer's SSRC;
            // DeleteSender, Start, Stop, StartAll and StopAll all address the wrapper session by
            // that SessionID.
            wrapper.SSRC = data.MySSRC;
            wrapper.SessionID = data.VideoInfo.SSRC;
            // Copies the current global suspend state, so a peer added after StartAll sends at
            // once and one added after StopAll stays silent.
            wrapper.Suspended = this._isSuspend;

            SendSession session = new SendSession();
            session.EncodingSession = wrapper;

            // The session enters the list before wrapper registration, so it stays listed even if
            // AddEncodingSession fails, and Begin registers it again.
            this._sessionList.Add(key, session);

            this._loggingNet.Information(string.Format("_sender.AddEncodingSession in[{0}]", session.EncodingSession.SessionID));
            // Called even before Begin has run; its result is only logged and never thrown.
            int ret = this._sender.AddEncodingSession(session.EncodingSession);
            if (ret != 0)
            {
                this._loggingNet.Error(string.Format("AddEncodingSession ErrorCode:[{0}]", ret));
            }
            else
            {
                this._loggingNet.Information(string.Format("_sender.AddEncodingSession out"));
            }

            this._loggingNet.Information(string.Format("SessionList Access End"));

            this._loggingNet.Information("VideoSender::AddSender_O");
            return;
        }

        /// <summary>
        /// DeleteSender メソッド
        /// </summary>
        /// <param name="key">送信端末IP</param>
        internal void DeleteSender(string key)
        {
            // An unknown key returns quietly; a known key is removed from the wrapper by its
            // SessionID and then dropped from the list.
            this._loggingNet.Information("VideoSender::DeleteSender_I");
            this._loggingNet.Information(string.Format("SessionList Access Start"));

            CALTETIXVideoEncodingSessionWrapper wrapper = null;
            try
            {
                if (!this._sessionList.ContainsKey(key))
                {
                    return;
                }
                // The wrapper is fetched inside the try, so a missing key at this point surfaces
                // as KeyNotFoundException.
                wrapper = this._sessionList[key].EncodingSession;
            }
            catch (KeyNotFoundException e)
            {
                throw e;
            }

            this._loggingNet.Information(string.Format("_sender.DeleteEncodingSession in[{0}]", wrapper.SessionID));
            // The result is only logged; the entry is removed from the list below whether or not
            // this call succeeds.
            int ret = this._sender.DeleteEncodingSession(wrapper.SessionID);
            if (ret != 0)
            {
                this._loggingNet.Error(string.Format("_sender.DeleteEncodingSession ErrorCode:[{0}]", ret));
            }
            else
            {
                this._loggingNet.Information(string.Format("_sender.DeleteEncodingSession out"));
            }


            //送信先リストから端末IPを削除する
            if (this._sessionList.ContainsKey(key))
            {
                // Drops the entry from the list; the encoding-session wrapper is not disposed
                // here.
                this._sessionList.Remove(key);
            }

            this._loggingNet.Information(string.Format("SessionList Access End"));

            this._loggingNet.Information("VideoSender::DeleteSender_O");

            return;
        }

        /// <summary>
        /// 送信を開始(単独の指定されたセッション)
        /// </summary>
        /// <param name="key">Sessionのキー</param>
        internal void Start(string key)
        {
            // Resumes one session by key; unlike StartAll it throws on wrapper failure and changes
            // neither _isSuspend nor the session's Suspended flag.
            CALTETIXVideoEncodingSessionWrapper wrapper = null;

            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("key");
            }

            // An unknown key throws ArgumentException, the same as an empty key.
            if (!this._sessionList.ContainsKey(key))
            {
                throw new ArgumentException("key");
            }
            
            // The key is known at this point, so the lookup cannot miss.
            wrapper = this._sessionList[key].EncodingSession;

            this._loggingNet.Information(string.Format("_sender.ResumeEncodingSession in[{0}]", wrapper.SessionID));
            // Resumes by the session's SessionID, the remote peer's SSRC assigned in AddSender.
            int ret = this._sender.ResumeEncodingSession(wrapper.SessionID);
            if (ret != 0)
            {
                this._loggingNet.Error(string.Format("_sender.ResumeEncodingSession ErrorCode:[{0}]", ret));
                throw new VideoSenderException(string.Format(" Start Failed：ErrorCode[{0}] ", ret));
            }
            else
            {
                this._loggingNet.Information(string.Format("_sender.ResumeEncodingSession out"));
            }
        }

        /// <summary>
        /// 送信を終了(単独の指定されたセッション)
        /// </summary>
        /// <param name="key">Sessionのキー</param>
        internal void Stop(string key)
        {
            // Suspends one session by key; unlike StopAll it throws on wrapper failure and leaves
            // _isSuspend and the session's Suspended flag unchanged.
            CALTETIXVideoEncodingSessionWrapper wrapper = null;

            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("key");
            }

            if (!this._sessionList.ContainsKey(key))
            {
                // An unknown key throws ArgumentException, the same as an empty key.
                throw new ArgumentException("key");
            }

            wrapper = this._sessionList[key].EncodingSession;

            this._loggingNet.Information(string.Format("_sender.SuspendEncodingSession in[{0}]", wrapper.SessionID));
            // Suspends by the session's SessionID; a non-zero result is logged and then thrown as
            // VideoSenderException.
            int ret = this._sender.SuspendEncodingSession(wrapper.SessionID);
            if (ret != 0)
            {
                this._loggingNet.Error(string.Format("_sender.SuspendEncodingSession ErrorCode:[{0}]", ret));
                throw new VideoSenderException(string.Format(" Stop Failed：ErrorCode[{0}] ", ret));
            }
            else
            {
                this._loggingNet.Information(string.Format("_sender.SuspendEncodingSession out"));
            }
        }

        /// <summary>
        /// 送信開始
        /// </summary>
        internal void StartAll()
        {
            this._loggingNet.Information("VideoSender::StartAll_I");

            // Cleared before the loop so that sessions added later through AddSender are also
            // created unsuspended.
            this._isSuspend = false;

            foreach (SendSession session in this._sessionList.Values)
            {

                // The session's Suspended flag is updated before the wrapper call, so it changes
                // even when the resume below fails.
                session.EncodingSession.Suspended = false;

                this._loggingNet.Information(string.Format("_sender.ResumeEncodingSession in[{0}]", session.EncodingSession.SessionID));
                // A failure is logged as a warning and the loop continues with the remaining
                // sessions.
                int ret = this._sender.ResumeEncodingSession(session.EncodingSession.SessionID);
                if (ret != 0)
                {
                    this._loggingNet.Warning(string.Format("ResumeEncodingSession ErrorCode:[{0}]", ret));
                }
                else
                {
                    this._loggingNet.Information(string.Format("_sender.ResumeEncodingSession out"));
                }
            }


            this._loggingNet.Information("VideoSender::Start_O");
        }

        /// <summary>
        /// 送信停止
        /// </summary>
        internal void StopAll()
        {
            this._loggingNet.Information("VideoSender::StopAll_I");
            // Set before the loop so that sessions added later through AddSender are created
            // suspended.
            this._isSuspend = true;

            foreach (SendSession session in this._sessionList.Values)
            {
                // The Suspended flag is updated before the wrapper call, so it changes even when
                // the suspend below fails.
                session.EncodingSession.Suspended = true;

                this._loggingNet.Information(string.Format("_sender.SuspendEncodingSession in[{0}]", session.EncodingSession.SessionID));
                // A failure is logged as a warning and the loop continues with the remaining
                // sessions.
                int ret = this._sender.SuspendEncodingSession(session.EncodingSession.SessionID);
                if (ret != 0)
                {
                    this._loggingNet.Warning(string.Format("SuspendEncodingSession ErrorCode:[{0}]", ret));
                }
                else
                {
                    this._loggingNet.Information(string.Format("_sender.SuspendEncodingSession out"));
                }
            }

            this._loggingNet.Information("VideoSender::StopAll_O");
        }

        /// <summary>
        /// AVMiddleのSender用パラメータクラス
        /// </summary>
        private class AVMiddleSenderParam
        {
            /// <summary>
            /// Separate from the outer logger; the constructor points it at the trace folder and
            /// the GUI log level.
            /// </summary>
            private LoggingNet _loggingNet;  //ログクラス

            private ushort _eventLevel = (ushort)0;                         // Video Encoding SDK Event Level
            private short _profile = 0;                                     // Video Encoding SDK Profile
            private short _level = 0;                                       // Video Encoding SDK Level
            private bool _resyncMarkerDisable = false;                      // Resync Marker Disable : bool
            private bool _dataPartitioned = false;                          // Data Partitioned : bool
            private bool _reversibleVLC = false;                            // Reversible VLC : bool
            private bool _headerExtensionCode = false;                      // Header Extension Code : bool
            private ushort _initialTimeStamp = 0;                           // Initial Timestamp : ushort
            /// <summary>
            /// Default 1, kept whenever the configured value fails the 1–5 check in the RenderType
            /// setter.
            /// </summary>
            private ushort _renderType = 1;
            /// <summary>
            /// Default 1, kept whenever the configured value falls outside 1–2.
            /// </summary>
            private ushort _overlayMode = 1;

            // Video Encoding SDK content :
            private ushort _payloadType = 98;                               // Payload Type : ushort
            private int _n = 15;                                            // N : int
            private int _averageBitRate = 384000;                           // Average BitRate In Kbps : int
            private int _targetVideoPacketLength = 11200;                   // Target Video Packet Length : int

            // VSFrame Send Common Pram :
            private uint _packetSize = 1400;                                // Packet size : uint
            private ushort _initialSeqNo = 1;                               // Initial Secquence No : ushort
            private int _sendSocketBufferSize = -1;                         // sockt SO_SNDBUF Size : int
            /// <summary>
            /// Loaded from the settings without any range check.
            /// </summary>
            private ushort _mirrorMode = 1;
            /// <summary>
            /// The three bitrates are chosen by quality in Begin; each setter accepts only 20000 to
            /// 384000, so a bad configured value leaves the default here.
            /// </summary>
            private int _bitrate_High = 128000;
            private int _bitrate_Normal = 64000;
            private int _bitrate_Low = 32000;
            /// <summary>
            /// The three frame rates are chosen by quality in Begin; each setter accepts only 1 to
            /// 30.
            /// </summary>
            private ushort _framerate_High = 30;
            private ushort _framerate_Normal = 15;
            private ushort _framerate_Low = 5;


            /// <summary>
            /// コンストラクタ
            /// </summary>
            public AVMiddleSenderParam()
            {
                // The logger is created before Reset because the setters that Reset calls, such as
                // RenderType, write to it.
                this._loggingNet = new LoggingNet(Path.Combine(LogUtil.TraceLogFolder, "DataMeeting"));
                this._loggingNet.SetoutLevel(LogUtil.GuiLogLevel);
                this._loggingNet.SetfunctionName("VideoControl");
                this._loggingNet.SetfileName("VideoSender.cs");

                // 設定値を読み込む
                this.Reset();
            }

            /// <summary>
            /// イベントレベル取得設定
            /// </summary>
            public ushort EventLevel
            {
                get { return this._eventLevel; }
                // Accepts 0 to 5 only; anything higher throws and keeps the previous value.
                set
                {
                    //値の範囲が不正な場合は例外
                    if (value < 0 || 5 < value)
                    {
                        throw new ArgumentOutOfRangeException("EventLevel", string.Format("The value is outside the range. Please set it within the range of 0 - 5. value:{0}", value));
                    }
                    this._eventLevel = value;
                }
            }

            /// <summary>
            /// 描画タイプ取得設定
            /// </summary>
            public ushort RenderType
            {
                get
                {
                    return this._renderType;
                }
                set
                {
                    // Accepts 1 to 5; a value of 5 is then lowered to VR when the OS major version
                    // is below 6. Example: 5 on major version 5 stores VR; 5 on major version 6 or
                    // later stays 5.
                    if (value < 1 || 5 < value)
                    {
                        throw new ArgumentOutOfRangeException("RenderType", string.Format("The value is outside the range. Please set it within the range of 1 - 5. value:{0}", value));
                    }

                    if (value == 5)
                    {
                        OperatingSystem os = Environment.OSVersion;
                        if (os.Version.Major < 6)
                        {
                            value = (ushort)CALTETIXVideoStreamDefine.RenderType.VR;
                            this._loggingNet.Information(string.Format("set sender RenderType VR(OS <= XP)"));
                        }
                    }

                    this._renderType = value;
                    this._loggingNet.Debug(string.Format("set sender RenderType [{0}]", this._renderType));
                }
            }

            /// <summary>
            /// 描画モード取得設定
            /// </summary>
            public ushort OverlayMode
            {
                get { return this._overlayMode; }
                set
                {
                    // Accepts only 1 or 2.
                    if (value < 1 || 2 < value)
                    {
                        throw new ArgumentOutOfRangeException("OverlayMode", string.Format("The value is outside the range. Please set it within the range of 1 - 2. value:{0}", value));
                    }
                    this._overlayMode = value;
                }
            }

            /// <summary>
            /// 送信ペイロードタイプ取得設定
            /// </summary>
            public ushort PayloadType
            {
                get
                {
                    return this._payloadType;
                }
                set
                {
                    // Accepts 0 to 127; higher values throw and keep the previous value, default
                    // 98.
                    if (value < 0 || 127 < value)
                    {
                        throw new ArgumentOutOfRangeException("PayloadType", string.Format("The value is outside the range. Please set it within the range of 0 - 127. value:{0}", value));
                    }
                    this._payloadType = value;
                }
            }

            /// <summary>
            /// N取得設定
            /// </summary>
            public int N
            {
                get
                {
                    return this._n;
                }
                set
                {
                    // Any positive value is accepted; 0 or a negative number throws.
                    if (value < 1)
                    {
                        throw new ArgumentOutOfRangeException("N", string.Format("The value is outside the range. Please set it within the range of 1 - 2,147,483,647. value:{0}", value));
                    }
                    this._n = value;
                }
            }

            /// <summary>
            /// プロファイル取得設定
            /// </summary>
            public short Profile
            {
                get
                {
                    return this._profile;
                }
                set
                {
                    // Only 0 and 15 are stored; every other value throws
                    // ArgumentOutOfRangeException.
                    switch (value)
                    {
                        case 0:
                        case 15:
                            this._profile = value;
                            return;
                        default:
                            throw new ArgumentOutOfRangeException("Profile", string.Format("The value is outside regulations. Please set either of 1 or 15. value:{0}", value));
                    }
                }
            }

            /// <summary>
            /// レベル取得設定
            /// </summary>
            public short Level
            {
                get
                {
                    return this._level;
                }
                set
                {
                    if (value < 0 && 5 < value)
                    {
                        throw new ArgumentOutOfRangeException("Level", string.Format("The value is outside regulations. Please set it within the range of 0 - 5. value:{0}", value));
                    }
                    this._level = value;
                }
            }

            /// <summary>
            /// 平均ビットレート取得ビット
            /// </summary>
            public int AverageBitRate
            {
                get
                {
                    return this._averageBitRate;
                }
                set
                {
                    if (value < 20000 && 384000 < value)
                    {
                        throw new ArgumentOutOfRangeException("AverageBitRate", string.Format("The value is outside regulations. Please set it within the range of 20000 - 384000. value:{0}", value));
                    }
                    this._averageBitRate = value;
                }
            }

            /// <summary>
            /// 再同期マーカー無効取得設定
            /// </summary>
            public bool ResyncMarkerDisable
            {
                get { return this._resyncMarkerDisable; }
                set { this._resyncMarkerDisable = value; }
            }

            /// <summary>
            /// パーテション取得設定
            /// </summary>
            public bool DataPartitioned
            {
                get { return this._dataPartitioned; }
                set { this._dataPartitioned = value; }
            }

            /// <summary>
            /// 逆方向可変長符号取得設定
            /// </summary>
            public bool ReversibleVLC
            {
                get { return this._reversibleVLC; }
                set { this._reversibleVLC = value; }
            }

            /// <summary>
            /// ヘッダーエクステンションコード取得設定
            /// </summary>
            public bool HeaderExtensionCode
            {
                get { return this._headerExtensionCode; }
                set { this._headerExtensionCode = value; }
            }

            /// <summary>
            /// 目標ビデオパケットサイズ取得設定
            /// </summary>
            public int TargetVideoPacketLength
            {
                get
                {
                    return this._targetVideoPacketLength;
                }
                set
                {
                    // Must be at least 2048; the default is 11200.
                    if (value < 2048)
                    {
                        throw new ArgumentOutOfRangeException("TargetVideoPacketLength", string.Format("The value is outside regulations. Please set it within the range of 2048 - 2,147,483,647. value:{0}", value));
                    }
                    this._targetVideoPacketLength = value;
                }
            }

            /// <summary>
            /// パケットサイズ取得設定
            /// </summary>
            public uint PacketSize
            {
                get
                {
                    return this._packetSize;
                }
                // Stored as given with no range check; Begin hands it to the wrapper unchanged.
                set
                {
                    this._packetSize = value;
                }
            }

            /// <summary>
            /// 初期シーケンス番号取得設定
            /// </summary>
            public ushort InitialSeqNo
            {
                get
                {
                    return this._initialSeqNo;
                }
                set
                {
                    // Stored as given; any ushort value is accepted.
                    this._initialSeqNo = value;
                }
            }

            /// <summary>
            /// 初期タイムスタンプ取得設定
            /// </summary>
            public ushort InitialTimeStamp
            {
                get
                {
                    return this._initialTimeStamp;
                }
                set
                {
                    this._initialTimeStamp = value;
                }
            }

            /// <summary>
            /// 送信バッファ取得設定
            /// </summary>
            public int SendSocketBufferSize
            {
                get
                {
                    return this._sendSocketBufferSize;
                }
                set
                {
                    // -1 is the lowest accepted value and is also the default; anything lower
                    // throws.
                    if (value < -1)
                    {
                        throw new ArgumentOutOfRangeException("SendSocketBufferSize", string.Format("The value is outside regulations. Please set it within the range of -1 - 2,147,483,647. value:{0}", value));
                    }
                    this._sendSocketBufferSize = value;
                }
            }

            /// <summary>
            /// 描画方向取得設定
            /// </summary>
            public ushort MirrorMode
            {
                get
                {
                    return this._mirrorMode;
                }
                set
                {
                    this._mirrorMode = value;
                }
            }

            /// <summary>
            /// 品質向上時ビットレート取得設定
            /// </summary>
            public int Bitrate_High
            {
                get
                {
                    return this._bitrate_High;
                }
                set
                {
                    // Out-of-range values throw, so Reset keeps the previous value and logs a
                    // warning.
                    if (value < 20000 || 384000 < value)
                    {
                        throw new ArgumentOutOfRangeException("Bitrate_High", string.Format("The value is outside regulations. Please set it within the range of 20000 - 384000. value:{0}", value));
                    }
                    this._bitrate_High = value;
                }
            }

            /// <summary>
            /// 通常時ビットレート取得設定
            /// </summary>
            public int Bitrate_Normal
            {
                get
                {
                    return this._bitrate_Normal;
                }
                set
                {
                    if (value < 20000 || 384000 < value)
                    {
                        throw new ArgumentOutOfRangeException("Bitrate_Normal", string.Format("The value is outside regulations. Please set it within the range of 20000 - 384000. value:{0}", value));
                    }
                    this._bitrate_Normal = value;
                }
            }

            /// <summary>
            /// 品質向下時ビットレート取得設定
            /// </summary>
            public int Bitrate_Low
            {
                get
                {
                    return this._bitrate_Low;
                }
                set
                {
                    if (value < 20000 || 384000 < value)
                    {
                        throw new ArgumentOutOfRangeException("Bitrate_Low", string.Format("The value is outside regulations. Please set it within the range of 20000 - 384000. value:{0}", value));
                    }
                    this._bitrate_Low = value;
                }
            }

            /// <summary>
            /// 品質向上時フレームレート取得設定
            /// </summary>
            public ushort Framerate_High
            {
                get
                {
                    return this._framerate_High;
                }
                set
                {
                    // Limited to 1–30 like the other frame rates; out-of-range values keep the
                    // previous value.
                    if (value < 1 || 30 < value)
                    {
                        throw new ArgumentOutOfRangeException("Framerate_High", string.Format("The value is outside regulations. Please set it within the range of 1 - 30. value:{0}", value));
                    }
                    this._framerate_High = value;
                }
            }

            /// <summary>
            /// 通常時フレームレート取得設定
            /// </summary>
            public ushort Framerate_Normal
            {
                get
                {
                    return this._framerate_Normal;
                }
                set
                {
                    if (value < 1 || 30 < value)
                    {
                        throw new ArgumentOutOfRangeException("Framerate_Normal", string.Format("The value is outside regulations. Please set it within the range of 1 - 30. value:{0}", value));
                    }
                    this._framerate_Normal = value;
                }
            }

            /// <summary>
            /// 品質向下時フレームレート取得設定
            /// </summary>
            public ushort Framerate_Low
            {
                get
                {
                    return this._framerate_Low;
                }
                set
                {
                    if (value < 1 || 30 < value)
                    {
                        throw new ArgumentOutOfRangeException("Framerate_Low", string.Format("The value is outside regulations. Please set it within the range of 1 - 30. value:{0}", value));
                    }
                    this._framerate_Low = value;
                }
            }



            /// <summary>
            /// Settingsから読み込む
            /// </summary>
            public void Reset()
            {
                // Each setting is applied through its property setter in its own try block, so one
                // out-of-range value logs a warning and keeps the current value while the others
                // still load. Example: a configured high frame rate of 60 is logged and 30 stays.
                AVMiddleSettings settings = AVMiddleSettings.Default;
                try
                {
                    this.EventLevel = settings.Sender_EventLevel;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.AverageBitRate = settings.Sender_AverageBitRate;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.DataPartitioned = settings.Sender_DataPartitioned;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.HeaderExtensionCode = settings.Sender_HeaderExtensionCode;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.InitialSeqNo = settings.Sender_InitialSeqNo;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.InitialTimeStamp = settings.Sender_InitialTimeStamp;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.Level = settings.Sender_Level;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.MirrorMode = settings.Sender_MirrorMode;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.N = settings.Sender_N;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.OverlayMode = settings.Sender_OverlayMode;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.PacketSize = settings.Sender_PacketSize;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.PayloadType = settings.Sender_PayloadType;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.Profile = settings.Sender_Profile;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    // An OS-based downgrade from 5 to VR happens inside the setter and does not
                    // throw, so nothing is logged here for it.
                    this.RenderType = settings.Sender_RenderType;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.ResyncMarkerDisable = settings.Sender_ResyncMarkerDisable;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.ReversibleVLC = settings.Sender_ReversibleVLC;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.SendSocketBufferSize = settings.Sender_SendSocketBufferSize;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.TargetVideoPacketLength = settings.Sender_TargetVideoPacketLength;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.Bitrate_High = settings.Sender_BitRate_High;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.Bitrate_Normal = settings.Sender_BitRate_Normal;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.Bitrate_Low = settings.Sender_BitRate_Low;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.Framerate_High = settings.Sender_FrameRate_High;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.Framerate_Normal = settings.Sender_FrameRate_Normal;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }

                try
                {
                    this.Framerate_Low = settings.Sender_FrameRate_Low;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    this._loggingNet.Warning(e.Message);
                }
            }

        }

        /// <summary>
        /// Senderセッション
        /// </summary>
        private class SendSession
        {
            /// <summary>
            /// Owned by this session; VideoSender.Dispose disposes it for every listed session.
            /// </summary>
            private CALTETIXVideoEncodingSessionWrapper _encodingSession;         // VIDEO情報
            private bool _isAppended;                                 // エンコードセッションが追加されているかどうか
            public CALTETIXVideoEncodingSessionWrapper EncodingSession { get { return this._encodingSession; } set { this._encodingSession = value; } }
            public bool IsAppended { get { return this._isAppended; } set { this._isAppended = value; } }
        }

    }
}
