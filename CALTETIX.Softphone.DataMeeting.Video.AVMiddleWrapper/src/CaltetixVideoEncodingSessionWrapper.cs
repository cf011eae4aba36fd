/*
 * Wraps a native video encoding session. The constructor creates the native object and keeps its
 * pointer, and each property accessor passes one value to that object through NativeMethods. The
 * unsigned session ID, SSRC and port values are reinterpreted as int before they cross to the
 * native layer. The destination address string crosses as a temporary ANSI buffer that exists only
 * for the duration of one call. SourceInstance exposes the raw pointer so that a stream sender can
 * register this session, and Dispose hands teardown to the disposing overload.
 */
using System;
using System.Runtime.InteropServices;
using CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper.Wrapping;

namespace CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper
{
    /// <summary>
    ///  \class CALTETIXVideoEncodingSessionWrapper
    /// \brief CALTETIXVideoEncodingSession を生成するC#のラップクラスです.
    /// \version 1.0.0
    /// \date create 2008/02/13
    /// \date update 2008/02/13
    /// </summary>
    ///
    public partial class CALTETIXVideoEncodingSessionWrapper : IDisposable
    {
        #region defined parameter
        #endregion

        #region メンバー変数、プロパティ、コンストラクタ

        /// <summary>
        /// \brief CALTETIXVideoEncodingSession オブジェクトへのポインタ
        /// </summary>
        unsafe private CVideoEncodingSessionWrapper* _pVideoEncodingSessionWrapper;

        /// <summary>
        /// \property VideoEncodingSession PropertySet Method
        /// </summary>
        public uint SessionID
        {
            get
            {
                unsafe
                {
                    return (uint)CALTETIX.AVM.NativeMethods.get_CALTETIXVideoEncodingSession_SessionID(_pVideoEncodingSessionWrapper);
                }
            }
            set
            {
                unsafe
                {
                    // The uint is reinterpreted as int in an unchecked context, so 3000000000 is
                    // passed as -1294967296, while values up to 2147483647 pass unchanged.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoEncodingSession_SessionID(_pVideoEncodingSessionWrapper, (int)value);
                }
            }
        }
        /// <summary>
        /// \property VideoEncodingSession PropertySet Method
        /// </summary>
        public uint SSRC
        {
            set
            {
                unsafe
                {
                    // SSRC is reinterpreted the same way as SessionID, so values above 2147483647
                    // cross as negative ints with the same bits.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoEncodingSession_SSRC(_pVideoEncodingSessionWrapper, (int)value);
                }
            }
        }
        /// <summary>
        /// \property VideoEncodingSession PropertySet Method
        /// </summary>
        public bool Suspended
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoEncodingSession_Suspended(_pVideoEncodingSessionWrapper, value);
                }
            }
        }
        /// <summary>
        /// \property VideoEncodingSession PropertySet Method
        /// </summary>
        public String DestinationIPAddress
        {
            set
            {
                unsafe
                {
                    sbyte*  pSbytes;
                    // ユニコード文字列を取り出す
                    IntPtr ansiname =  Marshal.StringToHGlobalAnsi ( value );
                    // StringToHGlobalAnsi has allocated an unmanaged, null-terminated ANSI copy of
                    // the string, and a null value gives a zero pointer.
                    pSbytes   = (sbyte*)ansiname.ToPointer();

                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoEncodingSession_DestinationIPAddress(_pVideoEncodingSessionWrapper,pSbytes);
                    // The ANSI buffer is freed as soon as the native setter returns, so the
                    // pointer is valid only while that call runs.
                    Marshal.FreeHGlobal(ansiname);
                }
            }
        }
        /// <summary>
        /// \property VideoEncodingSession PropertySet Method
        /// </summary>
        public uint DestinationPort
        {
            set
            {
                unsafe
                {
                    // The port is passed as int, and values above 65535 are not rejected here.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoEncodingSession_DestinationPort(_pVideoEncodingSessionWrapper, (int)value);
                }
            }
        }


        /// <summary>
        /// \brief コンストラクタ
        /// </summary>
        unsafe public CALTETIXVideoEncodingSessionWrapper()
        {
            // Each wrapper instance gets its own newly created native session, and every accessor
            // in this class passes this pointer to NativeMethods.
            _pVideoEncodingSessionWrapper = CALTETIX.AVM.NativeMethods.new_CALTETIXVideoEncodingSession();
        }

        /// <summary>
        /// \function CALTETIXVideoEncodingSessionWrapper
        /// 　   コピーコンストラクタ
        /// </summary>
        private CALTETIXVideoEncodingSessionWrapper(CALTETIXVideoEncodingSessionWrapper copy)
        {
        }


        /// <summary>
        /// \brief         VideoEncodingSesssionオブジェクト　アクセサ
        /// </summary>
        public unsafe void* SourceInstance
        {
            get
            {
                // Returns the pointer the constructor stored, typed as void*, so that
                // CALTETIXVideoStreamSenderWrapper.AddEncodingSession can hand it to the native
                // sender.
                return _pVideoEncodingSessionWrapper;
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
            // Runs the disposing overload first, then GC.SuppressFinalize tells the runtime not to
            // call this object's finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
