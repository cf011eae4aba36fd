/*
 * Wraps the middleware video stream receiver so that remote video streams are decoded into
 * WinForms controls. Begin initializes the receiver, applies the render and RTP settings from
 * AVMiddleReceiverParam, creates the filter on the main window handle and starts listening, trying
 * each port of ListenPortRange in turn; End stops and uninitializes it. AddReceiver and
 * DeleteReceiver register or remove one decoding session per key in _sessionList, using the SSRC
 * as SessionID. StartAll and StopAll resume or suspend every session and set the suspend state
 * that later additions start with. Middleware notifications about new and timed-out sessions are
 * marshalled to VideoControl's UI thread, where the matching session is re-added or deleted.
 */
using System;
using CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using CALTETIX.Rtc.RtcLoggingNet;
using System.Reflection;
using System.Threading;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// An owner must call Begin before sessions can receive and End after them. Dispose then
    /// releases the decoding sessions and the receiver wrapper.
    /// </summary>
    internal class VideoReceiver:IDisposable
    {
        /// <summary>The middleware's render types that the client switches to.</summary>
        internal static class VRRenderType
        {
            /// <summary>
            /// The VR render type converted to ushort. AVMiddleReceiverParam.RenderType substitutes
            /// the same enum value on older operating systems.
            /// </summary>
            internal const ushort VR = (ushort)CALTETIXVideoStreamDefine.RenderType.VR;
        }

        /// <summary>Listenポートのバインドに失敗したときのメッセージコード</summary>
        private const int ListenPortErrorMessage = -2113765347;
        /// <summary>Listenポートが使用中のときのStart戻り値</summary>
        private const int ListenPortInUse = -2113797879;

        /// <summary>
        /// Passed to CreateFilter in Begin, so it must be set before Begin is called.
        /// </summary>
        private IntPtr _mainWndHandle = IntPtr.Zero;
        private LoggingNet _loggingNet;
        /// <summary>
        /// Created once per receiver; its constructor calls Reset, so the values from
        /// AVMiddleSettings are read when the VideoReceiver is built, not at Begin.
        /// </summary>
        private AVMiddleReceiverParam _receiverParam = new AVMiddleReceiverParam();
        private CALTETIXVideoStreamReceiverWrapper _receiver;
        private SessionList<ReceiveSession> _sessionList;
        /// <summary>
        /// Starts as true, so sessions added through AddReceiver before the first StartAll are
        /// created suspended.
        /// </summary>
        private bool _isSuspend = true;
        private UshortRange _listenPortRange;
        /// <summary>
        /// Only overwritten when the port range loop in Begin succeeds; when ListenPortRange is
        /// null it keeps this initial value.
        /// </summary>
        private ushort _listenPort = 20003;
        /// <summary>
        /// Used by AddReceiver to read a control's window handle synchronously on this context's
        /// thread. When it is null, the handle stays IntPtr.Zero.
        /// </summary>
        private SynchronizationContext _mainContext;
        /// <summary>
        /// Set by OnMessage when the middleware reports ListenPortErrorMessage. Nothing here resets
        /// it.
        /// </summary>
        private ManualResetEvent _listenPortErrorMessageEvent = new ManualResetEvent(false);
        /// <summary>
        /// The notification handlers run their work through this control's BeginInvoke. When it is
        /// null or has no created handle, those notifications are dropped.
        /// </summary>
        private Control _videoControl;
        /// <summary>
        /// ushort.MaxValue means not set; Begin then uses the render type from _receiverParam
        /// instead.
        /// </summary>
        private ushort _renderType = ushort.MaxValue;
        /// <summary>
        /// The callback delegates are kept in fields so they stay referenced for as long as this
        /// receiver lives, after being handed to the wrapper.
        /// </summary>
        private CALTETIXVideoStreamReceiverWrapper.NewDecodingSessionNotify _newDecodingSessionNotifyDelegate;
        private CALTETIXVideoStreamReceiverWrapper.DecodingSessionTimeoutNotify _decodingSessionTimeoutNotifyDelegate;
        private CALTETIXVideoStreamReceiverWrapper.MessageNotify _messageNotifyDelegate;

        /// <summary>
        /// Control
        /// </summary>
        public Control VideoControl
        {
            get { return _videoControl; }
            set { _videoControl = value; }
        }
        /// <summary>
        /// 実行中SynchronizationContext
        /// </summary>
        public SynchronizationContext MainContext
        {
            get { return _mainContext; }
            set { _mainContext = value; }
        }

        #region プロパティ

        internal IntPtr MainWndHandle
        {
            get { return _mainWndHandle; }
            set { _mainWndHandle = value; }
        }


        /// <summary>
        /// 中断中フラグ
        /// </summary>
        public bool IsSuspend
        {
            get { return _isSuspend; }
        }

        /// <summary>
        /// LstenPortの範囲
        /// </summary>
        public UshortRange ListenPortRange
        {
            get { return _listenPortRange; }
            set { _listenPortRange = value; }
        }

        /// <summary>
        /// 起動後のLstenPort
        /// </summary>
        public ushort ListenPort
        {
            get { return _listenPort; }
        }

        /// <summary>
        /// RenderType
        /// </summary>
        public ushort RenderType
        {
            get { return _renderType; }
            set { _renderType = value; }
        }
        #endregion


        #region コンストラクタ・デストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal VideoReceiver()
        {
            // The logger is configured here, before any handler is registered, so callbacks can
            // log from the first notification.
            _loggingNet = LogUtil.CreateGuiLogInstance("DataMeeting");
            _loggingNet.SetfunctionName("VideoControl");
            _loggingNet.SetfileName("VideoReceiver.cs");
            _receiver = new CALTETIXVideoStreamReceiverWrapper();
            _newDecodingSessionNotifyDelegate = new CALTETIXVideoStreamReceiverWrapper.NewDecodingSessionNotify(OnNewDecodingSession);
            _decodingSessionTimeoutNotifyDelegate = new CALTETIXVideoStreamReceiverWrapper.DecodingSessionTimeoutNotify(OnDecodingSessionTimeout);
            _messageNotifyDelegate = new CALTETIXVideoStreamReceiverWrapper.MessageNotify(OnMessage);
            // The session list is created before the handlers are added, because
            // OnNewDecodingSession and OnDecodingSessionTimeout enumerate it.
            _sessionList = new SessionList<ReceiveSession>();
            _receiver.AddNewDecodingSessionNotifyHandler(_newDecodingSessionNotifyDelegate);
            _receiver.AddDecodingSessionTimeoutNotifyHandler(_decodingSessionTimeoutNotifyDelegate);
            _receiver.AddMessageNotifyHandler(_messageNotifyDelegate);
        }

        /// <summary>
        /// デコードセッションが生成されたときのイベントハンドラ
        /// </summary>
        /// <param name="ssrc"></param>
        internal void OnNewDecodingSession(uint ssrc)
        {
            // May be called on a middleware thread. The work is posted only when a created control
            // exists to marshal it onto the UI thread.
            if (_videoControl != null && _videoControl.Created)
            {
                _loggingNet.Information(string.Format("OnNewDecodingSession Invoke Start"));
                // BeginInvoke queues the delegate and returns at once, so the "Invoke End" log
                // below is usually written before the queued work runs.
                _videoControl.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        _loggingNet.Information(string.Format("OnNewDecodingSession_I SSRC[{0}]", ssrc));
                        _loggingNet.Information(string.Format("SessionList Access Start"));
                        ReceiveSession s = null;
                        // Linear search that matches the notified ssrc against SessionID, which
                        // AddReceiver set equal to the SSRC. An unknown ssrc finds nothing and is
                        // ignored.
                        foreach (ReceiveSession ss in _sessionList.Values)
                        {
                            if (ss.DecodingSession.SessionID == ssrc)
                            {
                                s = ss;
                                break;
                            }
                        }
                        if (s != null)
                        {
                            _loggingNet.Information(string.Format("_receiver.AddDecodingSession in[{0}]", ssrc));
                            // Re-registers a session that the middleware dropped earlier on
                            // timeout; the entry in _sessionList was kept, so the same wrapper
                            // object is reused.
                            int ret = _receiver.AddDecodingSession(s.DecodingSession);
                            if (ret != 0)
                            {
                                _loggingNet.Warning(string.Format("_receiver.AddDecodingSession ReturnCode:[{0}]", ret));
                            }
                            else
                            {
                                _loggingNet.Information(string.Format("_receiver.AddDecodingSession out"));
                            }
                            // Marked as appended even when AddDecodingSession returned a nonzero
                            // code; that code is only logged.
                            s.IsAppended = true;
                        }
                        _loggingNet.Information(string.Format("SessionList Access End"));
                        _loggingNet.Information(string.Format("OnNewDecodingSession_O SSRC[{0}]", ssrc));
                    }
                    catch (Exception e)
                    {
                        // Any exception inside the queued delegate is logged here, so it does not
                        // propagate out of the UI thread's message processing.
                        _loggingNet.Warning(string.Format("OnNewDecodingSession Warning \n {0}", e.ToString()));
                    }
                }
                );
                _loggingNet.Information(string.Format("OnNewDecodingSession Invoke End"));
            }
        }

        /// <summary>
        /// DecodingセッションがCloseされたとき
        /// </summary>
        /// <param name="ssrc"></param>
        internal void OnDecodingSessionTimeout(uint ssrc)
        {
            // Same marshalling rule as OnNewDecodingSession: without a created VideoControl the
            // timeout notification is dropped.
            if (_videoControl != null && _videoControl.Created)
            {
                _loggingNet.Information(string.Format("OnDecodingSessionTimeout Invoke Start"));
                _videoControl.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        _loggingNet.Information(string.Format("OnDecodingSessionTimeout_I SSRC[{0}]", ssrc));
                        _loggingNet.Information(string.Format("SessionList Access Start"));
                        ReceiveSession s = null;
                        foreach (ReceiveSession ss in _sessionList.Values)
                        {
                            if (ss.DecodingSession.SessionID == ssrc)
                            {
                                s = ss;
                                break;
                            }
                        }
                        if (s != null)
                        {
                            _loggingNet.Information(string.Format("_receiver.DeleteDecodingSession in[{0}]", ssrc));
                            // Removes the session from the middleware only. The ReceiveSession
                            // stays in _sessionList, so a later OnNewDecodingSession for the same
                            // ssrc can add it back.
                            int ret = _receiver.DeleteDecodingSession(s.DecodingSession.SessionID);
                            if (ret != 0)
                            {
                                _loggingNet.Warning(string.Format("_receiver.DeleteDecodingSession ReturnCode:[{0}]", ret));
                            }
                            else
                            {
                                _loggingNet.Information(string.Format("_receiver.DeleteDecodingSession out"));
                            }
                            // Cleared whether or not DeleteDecodingSession succeeded.
                            s.IsAppended = false;
                        }
                        _loggingNet.Information(string.Format("SessionList Access End"));
                        _loggingNet.Information(string.Format("OnDecodingSessionTimeout_O SSRC[{0}]", ssrc));
                    }
                    catch (Exception e)
                    {
                        _loggingNet.Warning(string.Format("OnDecodingSessionTimeout Warning \n {0}", e.ToString()));
                    }
                }
                );
                _loggingNet.Information(string.Format("OnDecodingSessionTimeout Invoke End"));
            }
        }

        /// <summary>
        /// AVMiddlewareからのメッセージ
        /// </summary>
        /// <param name="nCode"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        internal void OnMessage(int nCode, uint wParam, int lParam)
        {
            // Only the listen port error code signals the event; every other code, whatever wParam
            // and lParam carry, is just written to the debug log.
            if (nCode == ListenPortErrorMessage)
            {
                _listenPortErrorMessageEvent.Set();
            }
            else
            {
                string message = string.Format("VideoReceiver OnMessage Code:[{0}]", nCode);
                _loggingNet.Debug(message);
            }
        }
        /// <summary>
        /// デストラクタ
        /// </summary>
        public void Dispose()
        {
            // Every decoding session is disposed while the list is locked; the receiver wrapper is
            // disposed afterwards.
            _sessionList.CallLockList(CallSessionListDispose);
            _receiver.Dispose();
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        /// <param name="list"></param>
        private void CallSessionListDispose(SessionList<ReceiveSession> list)
        {
            foreach (ReceiveSession s in list.Values)
            {
                s.DecodingSession.Dispose();
            }
        }


        #endregion

        #region メソッド
        /// <summary>
        /// 映像受信開始
        /// </summary>
        internal void Begin()
        {
            _loggingNet.Information(string.Format("VideoReceiver::Begin_I"));
            int ret = 0;

            #region AVMWメソッド呼出し(Initialize)
            _loggingNet.Information(string.Format("_receiver.Initialize in"));
            // Initializes the receiver for UDP over IPv6. A nonzero return stops Begin with a
            // VideoReceiverException before anything else is configured.
            ret = _receiver.Initialize(CALTETIXVideoStreamDefine.TransmissionMode.UDP, CALTETIXVideoStreamDefine.IPVersion.IPV6);
            if (ret != 0)
            {
                _loggingNet.Error(string.Format("_receiver.Initialize : ReturnCode[{0}]", ret));
                throw new VideoReceiverException(string.Format("Initialize Faild ErrorCode:[{0}]", ret));
            }
            else
            {
                _loggingNet.Information(string.Format("_receiver.Initialize out"));
            }
            #endregion
            #region AVMW設定(表示方式)
            // An explicit RenderType set on this receiver wins over the configured one; the
            // sentinel ushort.MaxValue falls back to the settings value.
            if (_renderType == ushort.MaxValue)
            {
                _receiver.RenderType = _receiverParam.RenderType;
            }
            else
            {
                _receiver.RenderType = _renderType;
            }
            // Overlay and rendering modes come only from settings and are applied before
            // CreateFilter.
            _receiver.OverlayMode = _receiverParam.OverlayMode;
            _receiver.UseRenderingMode = _receiverParam.UseRenderingMode;
            #endregion
            #region AVミドルウェアメソッド呼出し(CreateFilter)
            _loggingNet.Information(string.Format("_receiver.CreateFilter in"));
            // The filter is created on the main window handle; a nonzero return throws and Start
            // is never reached.
            ret = _receiver.CreateFilter(_mainWndHandle);
            if (ret != 0)
            {
                _loggingNet.Error(string.Format("_receiver.CreateFilter : ReturnCode[{0}]", ret));
                throw new VideoReceiverException(string.Format("CreateFilter Faild ErrorCode:[{0}]", ret));
            }
            else
            {
                _loggingNet.Information(string.Format("_receiver.CreateFilter out"));
            }
            #endregion
            #region AVミドルウェアメソッド呼出し(SetEventLevel)
            // The settings from here down to Start are assigned without checking return codes.
            _receiver.EventLevel = _receiverParam.EventLevel;
            #endregion
            #region AVMW設定(RTP)
            _receiver.PayloadType = _receiverParam.PayloadType;
            _receiver.RecvSocketBufferSize = _receiverParam.RecvSocketBufferSize;
            _receiver.DecodingSessionTimeout = _receiverParam.DecodingSessionTimeout;
            #endregion
            #region AVミドルウェアメソッド呼出し(Start)
            // With a range, each port from Min to Max is tried in turn. Without one, Start runs
            // once on whatever port the receiver already has.
            if (_listenPortRange != null)
            {
                int startRet = -1;
                // Example: with the range 20003–20005, if 20003 returns ListenPortInUse and 20004
                // returns 0, then _listenPort becomes 20004 and the loop ends.
                for (ushort port = _listenPortRange.Min; port <= _listenPortRange.Max; port++)
                {
                    _receiver.ListenPort = port;
                    _loggingNet.Information(string.Format("_receiver.Start in[{0}]", port));
                    startRet = _receiver.Start();
                    _loggingNet.Information(string.Format("_receiver.Start out"));
                    // The port is read back from the receiver rather than from the loop variable.
                    if (startRet == 0)
                    {
                        _listenPort = _receiver.ListenPort;
                        break;
                    }
                    else if (startRet != ListenPortInUse)
                    {
                        // Any failure other than port-in-use stops the search at once, without
                        // trying the remaining ports.
                        string errormessage = string.Format("VideoReceiver::Begin receiver.Start Error ErrorCode:[{0}]", startRet);
                        _loggingNet.Error(errormessage);
                        throw new VideoReceiverException(string.Format("Start Faild ErrorCode:[{0}]", startRet));
                    }
                    // Ends the loop at 65535, because port++ would wrap a ushort to 0 and the loop
                    // condition would then stay true forever.
                    if (port == ushort.MaxValue)
                    {
                        break;
                    }
                }
                // Reached after the loop when every port in the range was in use, or when the
                // range was empty and startRet is still -1.
                if (startRet != 0)
                {
                    _loggingNet.Error(string.Format("_receiver.Start ErrorCode:[{0}]", startRet));
                    throw new VideoReceiverException(string.Format("Start Faild ErrorCode:[{0}]", startRet));
                }
            }
            else
            {
                // _listenPort is not updated in this branch.
                _loggingNet.Information(string.Format("_receiver.Start in"));
                ret = _receiver.Start();
                if (ret != 0)
                {
                    _loggingNet.Error(string.Format("_receiver.Start : ReturnCode[{0}]", ret));
                    throw new VideoReceiverException(string.Format("Start Faild ErrorCode:[{0}]", ret));
                }
                _loggingNet.Information(string.Format("_receiver.Start out"));
            }
            #endregion
            _loggingNet.Information("VideoReceiver::Begin_O");
        }

        /// <summary>
        /// 映像受信終了
        /// </summary>
        internal void End()
        {
            _loggingNet.Information(string.Format("VideoReceiver::End I"));
            #region AVMWメソッド呼出し(Stop)
            _loggingNet.Information(string.Format("_receiver.Stop in"));
            // Stop and Uninitialize failures are only logged, never thrown, so End always attempts
            // both steps in this order.
            int ret = _receiver.Stop();
            if (ret != 0)
            {
                _loggingNet.Error(string.Format("_receiver.Stop : ReturnCode[{0}]", ret));
            }
            else
            {
                _loggingNet.Information(string.Format("_receiver.Stop out"));
            }
            #endregion
            #region AVMWメソッド呼出し(Uninitialize)
            _loggingNet.Information(string.Format("_receiver.Uninitialize in"));
            ret = _receiver.Uninitialize();
            if (ret != 0)
            {
                _loggingNet.Error(string.Format("_receiver.Uninitialize : ReturnCode[{0}]", ret));
            }
            else
            {
                _loggingNet.Information(string.Format("_receiver.Uninitialize out"));
            }
            #endregion
            _loggingNet.Information(string.Format("VideoReceiver::End O"));
        }

        /// <summary>
        /// Carries a control in and its window handle out across SynchronizationContext.Send in
        /// AddReceiver. The private constructor forces callers to supply a control.
        /// </summary>
        internal class GetWindowHandleState
        {
            private Control _control;
            private IntPtr _windowHandle;
            /// <summary>
            /// コンストラクタ
            /// </summary>
            private GetWindowHandleState()
            {
            }
            public GetWindowHandleState(Control control)
            {
                _control = control;
                // Stays IntPtr.Zero unless GetControlWindowHandle runs and the control is not
                // null.
                _windowHandle = IntPtr.Zero;
            }
            public Control Control
            {
                get { return _control; }
            }
            public IntPtr WindowHandle
            {
                get { return _windowHandle; }
                set { _windowHandle = value; }
            }
        }

        /// <summary>
        /// 受信セッション
        /// </summary>
        private class ReceiveSession
        {
            /// <summary>
            /// Pairs one middleware decoding session with the control it renders into.
            /// </summary>
            private CALTETIXVideoDecodingSessionWrapper _decodingSession;
            private Control _control;
            private bool _isAppended;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ReceiveSession()
            {
            }

            internal CALTETIXVideoDecodingSessionWrapper DecodingSession
            {
                get { return _decodingSession; }
                set { _decodingSession = value; }
            }

            internal Control Control
            {
                get { return _control; }
                set { _control = value; }
            }

            /// <summary>
            /// True after OnNewDecodingSession re-adds the session and false after
            /// OnDecodingSessionTimeout deletes it.
            /// </summary>
            internal bool IsAppended
            {
                get { return _isAppended; }
                set { _isAppended = value; }
            }
        }

        /// <summary>
        /// 受信者の追加
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        internal void AddReceiver(string key, VideoClientInfo data)
        {
            _loggingNet.Information(string.Format("VideoReceiver::AddReceiver I"));
            // Data is checked before the key. Data is valid only when its IP address, video info
            // and control are set and MySSRC is not uint.MaxValue.
            if (!data.IsValidate())
            {
                throw new ArgumentException("data");
            }
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("key");
            }

            #region メインスレッドでコントロールのウィンドウハンドルの取得(Delegate呼出し)
            _loggingNet.Debug("GetControlWindowHandleDeleagate Invoke ");
            GetWindowHandleState wndState = new GetWindowHandleState(data.Control);
            SendOrPostCallback callBack = new SendOrPostCallback(GetControlWindowHandle);
            // Send blocks until GetControlWindowHandle has run on the context's thread, so the
            // handle is read on the thread that owns the control before it is used below.
            if (_mainContext != null)
                _mainContext.Send(callBack, wndState);
            IntPtr hwnd = wndState.WindowHandle;
            _loggingNet.Debug("GetControlWindowHandleDeleagate Invoke end");
            #endregion
            #region デコードセッション生成(AVミドルウェアメソッド呼出し)
            _loggingNet.Information(string.Format("SessionList Access Start"));
            // A key that is already registered leaves the existing session unchanged and returns,
            // after the handle lookup above has already run.
            if (_sessionList.ContainsKey(key))
            {
                _loggingNet.Information(string.Format("VideoReceiver::AddReceiver O Double registration"));
                return;
            }
            CALTETIXVideoDecodingSessionWrapper newDecoding = new CALTETIXVideoDecodingSessionWrapper();
            newDecoding.SSRC = data.VideoInfo.SSRC;
            // The SSRC doubles as SessionID. This is what lets the notification handlers, which
            // receive only an ssrc, find the session.
            newDecoding.SessionID = data.VideoInfo.SSRC;
            newDecoding.MirrorMode = 0;
            // New sessions inherit the current suspend state, so a receiver added after StartAll
            // begins decoding unsuspended.
            newDecoding.Suspended = _isSuspend;
            // The video window covers the whole control, from 0,0 at its current width and height.
            newDecoding.SetVideoWindow(hwnd, 0, 0, data.Control.Width, data.Control.Height);
            ReceiveSession s1 = new ReceiveSession();
            s1.DecodingSession = newDecoding;
            s1.Control = data.Control;
            // The session is stored before AddDecodingSession is called. If that call fails, the
            // error is logged and the entry stays in the list.
            _sessionList.Add(key, s1);

            _loggingNet.Information(string.Format("_receiver.AddDecodingSession in[{0}]", s1.DecodingSession.SessionID));
            int ret = _receiver.AddDecodingSession(s1.DecodingSession);
            if (ret != 0)
            {
                _loggingNet.Error(string.Format("_receiver.AddDecodingSession ErrorCode:[{0}]", ret));
            }
            else
            {
                _loggingNet.Information(string.Format("_receiver.AddDecodingSession out"));
            }
            #endregion
            _loggingNet.Information(string.Format("SessionList Access End"));
            _loggingNet.Information(string.Format("VideoReceiver::AddReceiver O"));
        }

        /// <summary>
        /// コントロールのウィンドウハンドルの取得
        /// </summary>
        /// <param name="state"></param>
        private void GetControlWindowHandle(object state)
        {
            // Anything that is not a GetWindowHandleState is ignored, leaving the caller's handle
            // at IntPtr.Zero.
            if (state != null && state is GetWindowHandleState)
            {
                GetWindowHandleState s = (GetWindowHandleState)state;
                if (s.Control != null)
                {
                    // Reading Control.Handle can create the handle if the control does not have
                    // one yet, which is why it is done on the context's thread.
                    s.WindowHandle = s.Control.Handle;
                }
            }
        }

        /// <summary>
        /// 受信者の削除
        /// </summary>
        /// <param name="key"></param>
        internal void DeleteReceiver(string key)
        {
            _loggingNet.Information(string.Format("VideoReceiver::DeleteReceiver I"));

            CALTETIXVideoDecodingSessionWrapper decoding = null;
            _loggingNet.Information(string.Format("SessionList Access Start"));
            // An unknown key returns quietly, without the exit log.
            if (!_sessionList.ContainsKey(key))
            {
                return;
            }
            decoding = _sessionList[key].DecodingSession;
            #region デコードセッションの削除(AVミドルウェアメソッド呼出し)
            _loggingNet.Information(string.Format("_receiver.DeleteDecodingSession in[{0}]", decoding.SessionID));
            // The session is removed from the middleware first. The list entry is removed whether
            // or not this call succeeds.
            int ret = _receiver.DeleteDecodingSession(decoding.SessionID);
            if (ret != 0)
            {
                _loggingNet.Error(string.Format("_receiver.DeleteDecodingSession ErrorCode:[{0}]", ret));
            }
            else
            {
                _loggingNet.Information(string.Format("_receiver.DeleteDecodingSession out"));
            }
            #endregion
            // The key is checked again before Remove.
            if (_sessionList.ContainsKey(key))
            {
                _sessionList.Remove(key);
            }
            _loggingNet.Information(string.Format("SessionList Access End"));
            _loggingNet.Information(string.Format("VideoReceiver::DeleteReceiver O"));
        }

        /// <summary>
        /// 受信開始
        /// </summary>
        internal void StartAll()
        {
            _loggingNet.Information(string.Format("VideoReceiver::StartAll I"));
            // The suspend state is set first, so receivers added later also start unsuspended.
            _isSuspend = false;
            _loggingNet.Information(string.Format("SessionList Access Start"));
            foreach (ReceiveSession s in _sessionList.Values)
            {
                s.DecodingSession.Suspended = false;
                #region デコードセッションのResume(AVミドルウェアメソッド呼出し)
                _loggingNet.Information(string.Format("_receiver.ResumeDecodingSession in[{0}]", s.DecodingSession.SessionID));
                // Each session is resumed by its SessionID; a failure is logged and the loop
                // continues with the next session.
                int ret = _receiver.ResumeDecodingSession(s.DecodingSession.SessionID);
                if (ret != 0)
                {
                    _loggingNet.Error(string.Format("R_receiver.esumeDecodingSession ErrorCode:[{0}]", ret));
                }
                else
                {
                    _loggingNet.Information(string.Format("_receiver.ResumeDecodingSession out"));
                }
                #endregion
            }
            _loggingNet.Information(string.Format("SessionList Access End"));
            _loggingNet.Information(string.Format("VideoReceiver::StartAll O"));
        }

        /// <summary>
        /// 受信停止
        /// </summary>
        internal void StopAll()
        {
            _loggingNet.Information(string.Format("VideoReceiver::StopAll I"));
            // The mirror of StartAll: the flag makes later AddReceiver calls create suspended
            // sessions.
            _isSuspend = true;
            _loggingNet.Information(string.Format("SessionList Access Start"));
            foreach (ReceiveSession s in _sessionList.Values)
            {
                s.DecodingSession.Suspended = true;
                #region デコードセッションのSuspend(AVミドルウェアメソッド呼出し)
                _loggingNet.Information(string.Format("_receiver.SuspendDecodingSession int[{0}]", s.DecodingSession.SessionID));
                // Each session is suspended by its SessionID, after its Suspended flag has been
                // set; failures are logged and do not stop the loop.
                int ret = _receiver.SuspendDecodingSession(s.DecodingSession.SessionID);
                if (ret != 0)
                {
                    _loggingNet.Error(string.Format("_receiver.SuspendDecodingSession ErrorCode:[{0}]", ret));
                }
                else
                {
                    _loggingNet.Information(string.Format("_receiver.SuspendDecodingSession out"));
                }
                #endregion
            }
            _loggingNet.Information(string.Format("SessionList Access End"));
            _loggingNet.Information(string.Format("VideoReceiver::StopAll O"));
        }
        #endregion

        #region 受信機用パラメータ群クラス
        /// <summary>
        /// 受信機用パラメータ群
        /// </summary>
        private class AVMiddleReceiverParam
        {
            /// <summary>ログ</summary>
            private LoggingNet _loggingNet;

            /// <summary>トレースログの出力レベル</summary>
            private ushort _eventLevel = 2;
            /// <summary>ビデオウィンドウへのレンダリング方式</summary>
            private ushort _renderType = 1;
            /// <summary>受信ビデオストリームを表示するバック処理の仕方を選択</summary>
            private ushort _overlayMode = 1;
            /// <summary>レンダリングの方法を指示する</summary>
            private uint _useRenderingMode = 1;
            /// <summary>ペイロードタイプ</summary>
            private ushort _payloadType = 98;
            /// <summary>受信口のソケットバッファサイズ</summary>
            private int _recvSocketBufferSize = -1;
            /// <summary>デコードセッション保存時間（ミリ秒）</summary>
            private uint _decodingSessionTimeout = 5000;
            /// <summary>左右反転の有無</summary>
            private ushort _mirrorMode = 1;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public AVMiddleReceiverParam()
            {
                // Builds its own logger instead of sharing VideoReceiver's, because this object is
                // created in a field initializer before the VideoReceiver constructor runs.
                _loggingNet = new LoggingNet(Path.Combine(LogUtil.TraceLogFolder, "DataMeeting"));
                _loggingNet.SetoutLevel(LogUtil.GuiLogLevel);
                _loggingNet.SetfunctionName("VideoControl");
                _loggingNet.SetfileName("VideoReceiver.cs");
                // Reset overwrites the field defaults with AVMiddleSettings values. Any value a
                // setter rejects keeps its default.
                Reset();
            }

            #region プロパティ
            /// <summary>
            /// EventLevel
            /// </summary>
            public ushort EventLevel
            {
                get { return _eventLevel; }
                set
                {
                    if (value < 0 || 5 < value)
                    {
                        throw new ArgumentOutOfRangeException("EventLevel", string.Format("The value is outside the range. Please set it within the range of 0-5.  value:{0}", value));
                    }
                    _eventLevel = value;
                }
            }

            /// <summary>
            /// RenderType
            /// </summary>
            public ushort RenderType
            {
                get { return _renderType; }
                set
                {
                    // Values outside 1–5 throw; Reset catches the exception and keeps the previous
                    // value.
                    if (value < 1 || 5 < value)
                    {
                        throw new ArgumentOutOfRangeException("RenderType", string.Format("The value is outside the range. Please set it within the range of 1-5. value:{0}", value));
                    }
                    // A value of 5 is replaced by VR when the OS major version is below 6; on
                    // other systems it is stored unchanged.
                    if (value == 5)
                    {
                        OperatingSystem os = System.Environment.OSVersion;
                        if (os.Version.Major < 6)
                        {
                            value = (ushort)CALTETIXVideoStreamDefine.RenderType.VR;
                            _loggingNet.Information(string.Format("set receiver RenderType VR(OS <= XP)"));
                        }
                    }
                    _renderType = value;
                    _loggingNet.Debug(string.Format("set receiver RenderType [{0}]", _renderType));
                }
            }

            /// <summary>
            /// OverlayMode
            /// </summary>
            public ushort OverlayMode
            {
                get { return _overlayMode; }
                set
                {
                    if (value < 1 || 2 < value)
                    {
                        throw new ArgumentOutOfRangeException("OverlayMode", string.Format("The value is outside the range. Please set it within the range of 1-2.  value:{0}", value));
                    }
                    _overlayMode = value;
                }
            }

            /// <summary>
            /// UseRenderingMode
            /// </summary>
            public uint UseRenderingMode
            {
                get { return _useRenderingMode; }
                set
                {
                    if (value < 1 || 2 < value)
                    {
                        throw new ArgumentOutOfRangeException("UseRenderingMode", string.Format("The value is outside the range. Please set it within the range of 1-2.  value:{0}", value));
                    }
                    _useRenderingMode = value;
                }
            }

            /// <summary>
            /// PayloadType
            /// </summary>
            public ushort PayloadType
            {
                get { return _payloadType; }
                set
                {
                    // Values above 127 throw; RTP payload types are seven bits wide.
                    if (value < 0 || 127 < value)
                    {
                        throw new ArgumentOutOfRangeException("PayloadType", string.Format("The value is outside the range. Please set it within the range of 0-127.  value:{0}", value));
                    }
                    _payloadType = value;
                }
            }

            /// <summary>
            /// RecvSocketBufferSize
            /// </summary>
            public int RecvSocketBufferSize
            {
                get { return _recvSocketBufferSize; }
                set
                {
                    // Any value from -1 upward is accepted; only values below -1 are rejected.
                    if (value < -1)
                    {
                        throw new ArgumentOutOfRangeException("RecvSocketBufferSize", string.Format("The value is outside the range. Please set it within the range of -1 - 2,147,483,647. value:{0}", value));
                    }
                    _recvSocketBufferSize = value;
                }
            }

            /// <summary>
            /// DecodingSessionTimeout
            /// </summary>
            public uint DecodingSessionTimeout
            {
                get { return _decodingSessionTimeout; }
                set { _decodingSessionTimeout = value; }
            }

            /// <summary>
            /// MirrorMode
            /// </summary>
            public ushort MirrorMode
            {
                get { return _mirrorMode; }
                set { _mirrorMode = value; }
            }




            #endregion

            #region メソッド
            /// <summary>
            /// iniファイルの再読み込み
            /// </summary>
            public void Reset()
            {
                // Every setting is assigned in its own try block, so one out-of-range value logs a
                // warning and keeps its old value while the rest still load.
                AVMiddleSettings _settings = AVMiddleSettings.Default;
                #region 受信機共通設定の読込み

                //受信機用パラメータ群のリセットを行う。
                try
                {
                    EventLevel = _settings.Receiver_EventLevel;
                }
                catch (ArgumentOutOfRangeException aoore)
                {
                    _loggingNet.Warning(aoore.Message);
                }
                try
                {
                    MirrorMode = _settings.Receiver_MirrorMode;
                }
                catch (ArgumentOutOfRangeException aoore)
                {
                    _loggingNet.Warning(aoore.Message);
                }
                try
                {
                    DecodingSessionTimeout = _settings.Receiver_DecodingSessionTimeout;
                }
                catch (ArgumentOutOfRangeException aoore)
                {
                    _loggingNet.Warning(aoore.Message);
                }
                try
                {
                    OverlayMode = _settings.Receiver_OverlayMode;
                }
                catch (ArgumentOutOfRangeException aoore)
                {
                    _loggingNet.Warning(aoore.Message);
                }
                try
                {
                    UseRenderingMode = _settings.Receiver_UseRenderingMode;
                }
                catch (ArgumentOutOfRangeException aoore)
                {
                    _loggingNet.Warning(aoore.Message);
                }
                try
                {
                    PayloadType = _settings.Receiver_PayloadType;
                }
                catch (ArgumentOutOfRangeException aoore)
                {
                    _loggingNet.Warning(aoore.Message);
                }
                try
                {
                    RecvSocketBufferSize = _settings.Receiver_RecvSocketBufferSize;
                }
                catch (ArgumentOutOfRangeException aoore)
                {
                    _loggingNet.Warning(aoore.Message);
                }
                try
                {
                    // RenderType is assigned last, and its setter may replace a configured 5 with
                    // VR depending on the OS version.
                    RenderType = _settings.Receiver_RenderType;
                }
                catch (ArgumentOutOfRangeException aoore)
                {
                    _loggingNet.Warning(aoore.Message);
                }


                #endregion
            }
            #endregion
        }
        #endregion
    }
}
