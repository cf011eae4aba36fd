/*
 * Wraps a native video stream receiver. The constructor creates the native object and keeps its
 * pointer, and the property setters push listen address, port, rendering, payload and buffer
 * settings to it. The methods forward lifecycle calls and per-session calls: initialize, create
 * filter, start, stop and uninitialize, plus add, suspend, resume and delete decoding sessions,
 * and window and mirror settings. Each method first checks the stored pointer and returns -1 if it
 * is null; otherwise it returns the native result code unchanged. Decoding sessions are built
 * separately as CALTETIXVideoDecodingSessionWrapper objects, joined through their raw native
 * pointer, and then addressed by session ID. The wrapper itself enforces no call order.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using CALTETIX.AVM;
using CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper.Wrapping;

namespace CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper
{
    /// <summary>
    /// \class CALTETIXVideoStreamReceiverWrapper
    /// \brief CALTETIXVideoStreamReceiverを生成するC#のラップクラスです.
    /// \version 1.0.0
    /// \date create 2008/02/13
    /// \date update 2008/02/13
    /// </summary>
    public partial class CALTETIXVideoStreamReceiverWrapper : IDisposable
    {
        /// <summary>
        /// \delegate	NewDecodingSessionNotify
        /// \brief		新規デコードセッション通知デリゲート
        /// </summary>
        /// <param name="ssrc">   { SSRC } </param>
        public delegate void NewDecodingSessionNotify(uint ssrc);

        /// <summary>
        /// \delegate	DecodingSessionTimeoutNotify
        /// \brief		デコードセッションタイムアウト通知デリゲート
        /// </summary>
        /// <param name="sessionID">   { セッションID } </param>
        public delegate void DecodingSessionTimeoutNotify(uint sessionID);

        /// <summary>
        /// \delegate	MessageNotify
        /// \brief		イベントメッセージ通知デリゲート
        /// </summary>
        /// <param name="nCode">   {　IDOK: イベント発生 } </param>
        /// <param name="wParam">   { 識別子 } </param>
        /// <param name="lParam">   { 送信先ポート } </param>
        public delegate void MessageNotify(int nCode, uint wParam, int lParam);

        /// <summary>
        /// The native receiver is created in the constructor. The methods below return -1 when this
        /// pointer is null, while the property accessors pass it to the native layer as it is.
        /// </summary>
        unsafe private CVideoReceiverWrapper* _pCaltetixVideoStreamReceiver;
        private NewDecodingSessionNotify _newDecodingSessionNotifyDelegate = null;
        private DecodingSessionTimeoutNotify _decodingSessionTimeoutNotifyDelegate = null;
        private MessageNotify _messageNotifyDelegate = null;


        /// <summary>
        /// \property CALTETIXVideoStreamReceiver PropertySet Method
        /// </summary>
        public UInt16 ListenPort
        {
            get
            {
                unsafe
                {
                    // The ushort cast keeps only the low 16 bits, so a native value of 70000 would
                    // read as 4464.
                    return (ushort)CALTETIX.AVM.NativeMethods.get_CALTETIXVideoStreamReceiver_ListenPort(_pCaltetixVideoStreamReceiver);
                }
            }
            set
            {
                unsafe
                {
                    // The UInt16 type already bounds the port to 0–65535.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamReceiver_ListenPort(_pCaltetixVideoStreamReceiver, value);
                }
            }
        }
        /// <summary>
        /// \property CALTETIXVideoStreamReceiver PropertySet Method
        /// </summary>
        public UInt16 EventLevel
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamReceiver_EventLevel(_pCaltetixVideoStreamReceiver, value);
                }
            }
        }
        /// <summary>
        /// \property CALTETIXVideoStreamReceiver PropertySet Method
        /// </summary>
        public UInt16 RenderType
        {
            set  
            {
                unsafe
                {
                    // Any UInt16 is accepted here; it is not checked against the
                    // CALTETIXVideoStreamDefine.RenderType values.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamReceiver_RenderType(_pCaltetixVideoStreamReceiver, value);
                }
            }
        }
        /// <summary>
        /// \property CALTETIXVideoStreamReceiver PropertySet Method
        /// </summary>
        public UInt16 OverlayMode
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamReceiver_OverlayMode(_pCaltetixVideoStreamReceiver, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamReceiver PropertySet Method
        /// </summary>
        public UInt32 UseRenderingMode
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamReceiver_UseRenderingMode(_pCaltetixVideoStreamReceiver, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamReceiver PropertySet Method
        /// </summary>
        public UInt16 PayloadType
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamReceiver_PayloadType(_pCaltetixVideoStreamReceiver, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamReceiver PropertySet Method
        /// </summary>
        public int RecvSocketBufferSize
        {
            set
            {
                unsafe
                {
                    // The size is forwarded unchanged, including zero or negative values.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamReceiver_RecvSocketBufferSize(_pCaltetixVideoStreamReceiver, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamReceiver PropertySet Method
        /// </summary>
        public UInt32 DecodingSessionTimeout
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamReceiver_DecodingSessionTimeout(_pCaltetixVideoStreamReceiver, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamReceiver PropertySet Method
        /// </summary>
        public String ListenIPAddress
        {
            set
            {
                unsafe
                {
                    sbyte* pSbyte;
                    // ユニコード文字列を取り出す
                    IntPtr ansiname = Marshal.StringToHGlobalAnsi(value);
                    // Points at the temporary ANSI copy of the address; a null string yields a
                    // zero pointer.
                    pSbyte = (sbyte*)ansiname.ToPointer();
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamReceiver_ListenIPAddress(_pCaltetixVideoStreamReceiver, pSbyte);
                    // The buffer is freed once the native setter returns, so the native side
                    // receives a pointer that is valid only during that call.
                    Marshal.FreeHGlobal(ansiname);
                }
            }
        }



       

        /// <summary>
        /// \brief コンストラクタ
        /// </summary>
        unsafe public CALTETIXVideoStreamReceiverWrapper()
        {
            // メンバ変数初期化（NULLポインタを指す)
            _pCaltetixVideoStreamReceiver = CALTETIX.AVM.NativeMethods.new_CALTETIXVideoStreamReceiver();

            // The three notification delegates start as null whatever the native creation
            // returned.
            _newDecodingSessionNotifyDelegate = null;
            _decodingSessionTimeoutNotifyDelegate = null;
            _messageNotifyDelegate = null;
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="transmissionMode"></param>
        /// <param name="ipVersion"></param>
        /// <returns></returns>
        unsafe public int Initialize(CALTETIXVideoStreamDefine.TransmissionMode transmissionMode, CALTETIXVideoStreamDefine.IPVersion ipVersion)
        {
            // This guard runs if the native factory gave a null pointer. When it passes, the enums
            // are narrowed to ushort by value, so UDP passes 1 and IPV6 passes 6.
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_Initialize(
                _pCaltetixVideoStreamReceiver,
                (ushort)transmissionMode,
                (ushort)ipVersion);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        unsafe public int CreateFilter(IntPtr hWnd)
        {
            // The window handle crosses as a raw void*, and IntPtr.Zero becomes a null pointer.
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return  CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_CreateFilter(_pCaltetixVideoStreamReceiver, (void*)hWnd);

        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int Start()
        {
            // Takes no arguments; it returns -1 on a null native pointer and otherwise the native
            // code as it is.
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_Start(_pCaltetixVideoStreamReceiver );

        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int Stop()
        {
            // Same pattern as Start: the result is either -1 from the guard or the native stop
            // result.
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_Stop(_pCaltetixVideoStreamReceiver);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int Uninitialize()
        {
            // Like Stop, this only forwards the call; the wrapper does not track whether
            // Initialize was called before.
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_Uninitialize(_pCaltetixVideoStreamReceiver);

        }


        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="videoDecodingSession"></param>
        /// <returns></returns>
        unsafe public int AddDecodingSession(CALTETIXVideoDecodingSessionWrapper videoDecodingSession)
        {
            // The session's raw native pointer from SourceInstance is handed over. This class
            // keeps no reference to the managed session wrapper, and a null argument throws
            // NullReferenceException when SourceInstance is read.
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_AddDecodingSession(_pCaltetixVideoStreamReceiver, videoDecodingSession.SourceInstance);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="hWnd"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        unsafe public int SetVideoWindow(uint sessionID, IntPtr hWnd, Size size)
        {
            if( _pCaltetixVideoStreamReceiver == null ) return -1;
                
            // The video area always starts at offset (0, 0) and only its width and height come
            // from size, so a 320×240 Size sends 0, 0, 320, 240 for the given session ID.
            int lResult = CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_SetVideoWindow(
                _pCaltetixVideoStreamReceiver,				
                sessionID,
                (void*)hWnd,									
                0, 0,
                size.Width, size.Height
                );

           


            // The native result is returned without any translation of codes.
            return lResult;
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="mirrorMode"></param>
        /// <returns></returns>
        unsafe public int SetMirrorMode(uint sessionID, ushort mirrorMode)
        {
            // mirrorMode is forwarded for the given session ID without any range check.
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_SetMirrorMode(_pCaltetixVideoStreamReceiver, sessionID, mirrorMode);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="sessionID"></param>
        /// <returns></returns>
        unsafe public int SuspendDecodingSession(uint sessionID)
        {
            // Sessions are addressed by their numeric ID here, not by a session wrapper object.
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_SuspendDecodingSession(_pCaltetixVideoStreamReceiver, sessionID);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="sessionID"></param>
        /// <returns></returns>
        unsafe public int ResumeDecodingSession(uint sessionID)
        {
            // Counterpart of SuspendDecodingSession, using the same session ID.
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_ResumeDecodingSession(_pCaltetixVideoStreamReceiver, sessionID);
        }


        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="sessionID"></param>
        /// <returns></returns>
        unsafe public int DeleteDecodingSession(uint sessionID)
        {
            // Deletes one session by ID, while DeleteAllDecodingSession below removes every
            // session in a single native call.
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_DeleteDecodingSession(_pCaltetixVideoStreamReceiver, sessionID);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int DeleteAllDecodingSession()
        {
            if (_pCaltetixVideoStreamReceiver == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_DeleteAllDecodingSession(_pCaltetixVideoStreamReceiver);

        }


        #region IDisposable Member
        /// <summary>
        /// \fn             Dispose
        /// \brief static呼び出し用Dispose
        /// </summary>
        public void Dispose()
        {
            // Runs the disposing overload first, then GC.SuppressFinalize tells the runtime not to
            // call this object's finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
