using System;
using System.Runtime.InteropServices;
using CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper.Wrapping;

namespace CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper
{
    /// <summary>
    ///  \class CALTETIXVideoDecodingSessionWrapper
    /// \brief CALTETIXVideoDecodingSession を生成するC#のラップクラスです.
    /// \version 1.0.0
    /// \date create 2008/02/13
    /// \date update 2008/02/13
    /// </summary>
    public partial class CALTETIXVideoDecodingSessionWrapper : IDisposable
    {
        #region メンバー変数、プロパティ、コンストラクタ

        /// <summary>
        /// \brief CALTETIXVideoDecodingSessionWrapper オブジェクトへのポインタ
        /// </summary>
        unsafe private CVideoDecodingSessionWrapper* _pVideoDecodingSessionWrapper;

        /// <summary>
        /// \property VideoDecodingSession PropertySet Method
        /// </summary>
        public uint SessionID
        {
            get
            {
                unsafe
                {
                    return (uint)CALTETIX.AVM.NativeMethods.get_CALTETIXVideoDecodingSession_SessionID(_pVideoDecodingSessionWrapper);
                }
            }
            // The setters are write-only. Each value goes straight to the native decoding session
            // and cannot be read back through this wrapper.
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoDecodingSession_SessionID(_pVideoDecodingSessionWrapper, value);
                }
            }
        }

        /// <summary>
        /// \property VideoDecodingSession PropertySet Method
        /// </summary>
        public uint SSRC
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoDecodingSession_SSRC(_pVideoDecodingSessionWrapper, value);
                }
            }
        }
        /// <summary>
        /// \property VideoDecodingSession PropertySet Method
        /// </summary>
        public bool Suspended
        {
            // U1 marshals the bool as a single byte, 0 or 1, to match a one-byte native bool
            // instead of the four-byte default.
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoDecodingSession_Suspended(_pVideoDecodingSessionWrapper, value);
                }
            }
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="lLeft"></param>
        /// <param name="lTop"></param>
        /// <param name="lWidth"></param>
        /// <param name="lHeight"></param>
        /// <returns></returns>
        public int SetVideoWindow(IntPtr hWnd, int lLeft, int lTop, int lWidth, int lHeight)
        {
            unsafe
            {
                // The window handle is passed as a raw pointer. Left, top, width and height are
                // forwarded as given, with no range check here.
                return CALTETIX.AVM.NativeMethods.CALTETIXVideoDecodingSession_SetVideoWindow(_pVideoDecodingSessionWrapper, (void*)hWnd, lLeft, lTop, lWidth, lHeight);
            }
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="phWnd"></param>
        /// <param name="plLeft"></param>
        /// <param name="plTop"></param>
        /// <param name="plWidth"></param>
        /// <param name="plHeight"></param>
        /// <returns></returns>
        public unsafe int GetVideoWindow(void** phWnd, int* plLeft, int* plTop, int* plWidth, int* plHeight)
        {
            // The caller supplies writable storage for all five outputs; the native call fills
            // them in. The handle comes back as a raw pointer, not an IntPtr.
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoDecodingSession_GetVideoWindow(_pVideoDecodingSessionWrapper, phWnd, plLeft, plTop, plWidth, plHeight);
        }

        /// <summary>
        /// \property VideoDecodingSession PropertySet Method
        /// </summary>
        public unsafe ushort MirrorMode
        {
            set
            {
                CALTETIX.AVM.NativeMethods.set_CALTETIXVideoDecodingSession_MirrorMode(_pVideoDecodingSessionWrapper, value);
            }
        }

        /// <summary>
        /// \brief コンストラクタ
        /// </summary>
        unsafe public CALTETIXVideoDecodingSessionWrapper()
        {
            // One native session is allocated per wrapper, and SourceInstance hands out this same
            // pointer.
            _pVideoDecodingSessionWrapper = CALTETIX.AVM.NativeMethods.new_CALTETIXVideoDecodingSession();
        }

        /// <summary>
        /// \function CALTETIXVideoDecodingSessionWrapper
        /// 　   コピーコンストラクタ
        /// </summary>
        private CALTETIXVideoDecodingSessionWrapper(CALTETIXVideoDecodingSessionWrapper copy)
        {
        }

        /// <summary>
        /// \brief         VideoDecodingSesssionオブジェクト　アクセサ
        /// </summary>
        public unsafe void* SourceInstance
        {
            get
            {
                // The receiver's AddDecodingSession passes this raw pointer to native code, so the
                // wrapper has to stay alive while the receiver may use the session.
                return _pVideoDecodingSessionWrapper;
            }
        }

        #endregion

        #region IDisposable メンバー

        /// <summary>
        /// \fn             Dispose
        /// \brief static呼び出し用Dispose
        /// </summary>
        public void Dispose()
        {
            // Once Dispose(true) has run, SuppressFinalize stops the garbage collector from
            // calling a finalizer on this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
