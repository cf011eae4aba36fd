/*
 * Wraps a native video stream sender. The constructor creates the native object, and the property
 * accessors push capture device, codec, packetization, sequence, timestamp and socket settings to
 * it. The methods forward initialization, filter creation and connection, encoding-session
 * management, media format, preview window and per-session destination calls. Strings cross as
 * temporary ANSI buffers that are freed after each native call. The capture device GUID crosses as
 * a 16-byte native buffer allocated with new_Buffer and released with delete. Encoding sessions
 * are created as CALTETIXVideoEncodingSessionWrapper objects, joined through their raw pointer,
 * and then addressed by session ID. The guarded methods return -1 when the native pointer is null
 * and otherwise return the native result code.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using CALTETIX.AVM;
using CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper.Wrapping;

namespace CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper
{

    /// <summary>
    /// \class CALTETIXVideoStreamSender
    /// \brief CALTETIXVideoStreamSenderを生成するC#のラップクラスです.
    /// \version 1.0.0
    /// \date create 2008/02/13
    /// \date update 2008/02/13
    /// </summary>
    public partial class CALTETIXVideoStreamSenderWrapper : IDisposable
    {
        #region defined parameter 
        /// <summary>
        /// This is the byte length of a System.Guid. Both GUID accessors size the native buffer and
        /// the copies with it, and Guid(byte[]) requires exactly 16 bytes.
        /// </summary>
        static int  GUID_SIZE = 16;
        #endregion

        /// <summary>
        /// 
        /// \delegate	MessageNotify
        /// \brief		イベントメッセージ通知デリゲート
        /// </summary>
        /// <param name="nCode">   { IDOK: イベント発生 } </param>
        /// <param name="wParam">   { 識別子 } </param>
        /// <param name="lParam">   { 送信先ポート } </param>
        public delegate void MessageNotify(int nCode, uint wParam, int lParam);

        /// <summary>
        /// The native sender is created in the constructor and passed to every NativeMethods call
        /// below.
        /// </summary>
        unsafe private CVideoSenderWrapper* _pCaltetixVideoStreamSender;
        private MessageNotify _messageNotifyDelegate = null;


        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public Guid CaptureDeviceGuid
        {
            get
            {
                // A zero-filled managed array that first clears the native buffer and later
                // receives the GUID bytes back.
                byte[] shareVal = new byte[GUID_SIZE];

                unsafe
                {
                    // Allocates a 16-byte native buffer for the native getter to write into; it is
                    // released with delete before the getter returns.
                    uint* guid = (uint*)CALTETIX.AVM.NativeMethods.new_Buffer(GUID_SIZE);

                    IntPtr hMem = new IntPtr(guid);
                    // Copies the 16 zeros into the native buffer so that any bytes the native
                    // getter leaves unwritten read as zero.
                    Marshal.Copy(shareVal, 0, hMem, shareVal.Length);//メモリ初期化

                    CALTETIX.AVM.NativeMethods.get_CALTETIXVideoStreamSender_CaptureDeviceGuid(_pCaltetixVideoStreamSender, guid);
                    // Reads the 16 bytes the native side wrote back into the managed array.
                    Marshal.Copy(hMem, shareVal, 0, shareVal.Length);//引き渡し用データとして格納

                    // Guid(byte[]) reads the first three fields in little-endian order, matching
                    // ToByteArray in the setter, so setting and then getting a GUID returns the
                    // same value.
                    Guid videoGuid = new Guid(shareVal);

                    // The buffer is released only after the Guid has been built from the copied
                    // bytes, so videoGuid no longer depends on it.
                    CALTETIX.AVM.NativeMethods.delete(guid);

                    return videoGuid;
                }
            }
            set
            {
                unsafe
                {
                    // Uses the same 16-byte native buffer pattern as the getter, but fills it from
                    // the GUID instead of zeros.
                    uint* guid = (uint*)CALTETIX.AVM.NativeMethods.new_Buffer(GUID_SIZE);

                    IntPtr hMem = new IntPtr(guid);
                    // ToByteArray yields exactly GUID_SIZE bytes, so the whole buffer is
                    // overwritten.
                    Marshal.Copy(value.ToByteArray(), 0, hMem, GUID_SIZE);

                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_CaptureDeviceGuid(_pCaltetixVideoStreamSender, guid);

                    // The buffer is released right after the native setter returns, so the native
                    // side sees it only during that call.
                    CALTETIX.AVM.NativeMethods.delete(guid);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public int BitRate
        {
            set
            {
                unsafe
                {
                    // Forwarded unchanged; AverageBitRate below is a separate native setting.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_BitRate(_pCaltetixVideoStreamSender, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public String TOSField
        {
            set
            {
                unsafe
                {
                    sbyte*  pSbyte;
                    // ユニコード文字列を取り出す
                    IntPtr ansiname =  Marshal.StringToHGlobalAnsi ( value );
                    // Temporary ANSI copy of the value, so TOSField is sent to the native layer as
                    // text, not as a number.
                    pSbyte = (sbyte*)ansiname.ToPointer();
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_TOSField(_pCaltetixVideoStreamSender, pSbyte);
                    // Freed after the call; every string setter in this class follows the same
                    // allocate, pass and free pattern.
                    Marshal.FreeHGlobal(ansiname);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public String SenderNetworkDevice
        {
            set
            {
                unsafe
                {
                    // ユニコード文字列を取り出す
                    sbyte*  pSbyte;
                    // ユニコード文字列を取り出す
                    IntPtr ansiname =  Marshal.StringToHGlobalAnsi ( value );
                    pSbyte = (sbyte*)ansiname.ToPointer();
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_SenderNetworkDevice(_pCaltetixVideoStreamSender, pSbyte);
                    Marshal.FreeHGlobal(ansiname);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public UInt16 SourcePort
        {
            set
            {
                unsafe
                {
                    // The UInt16 type bounds the port to 0–65535 before it reaches the native
                    // layer.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_SourcePort(_pCaltetixVideoStreamSender, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public UInt16 EventLevel
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_EventLevel(_pCaltetixVideoStreamSender, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public String CaptureDeviceName
        {
            set
            {
                unsafe
                {
                    // ユニコード文字列を取り出す
                    sbyte*  pSbyte;
                    // ユニコード文字列を取り出す
                    IntPtr ansiname = Marshal.StringToHGlobalAnsi( value );
                    pSbyte = (sbyte*)ansiname.ToPointer();
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_CaptureDeviceName(_pCaltetixVideoStreamSender, pSbyte);
                    Marshal.FreeHGlobal(ansiname);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public UInt16 RenderType
        {
            get
            {
                unsafe
                {
                    // The ushort cast keeps only the low 16 bits of the native value.
                    return (ushort)CALTETIX.AVM.NativeMethods.get_CALTETIXVideoStreamSender_RenderType(_pCaltetixVideoStreamSender);
                }
            }
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_RenderType(_pCaltetixVideoStreamSender, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public UInt16 MirrorMode
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_MirrorMode(_pCaltetixVideoStreamSender, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public UInt16 OverlayMode
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_OverlayMode(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public int N
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_N(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public Int16 Profile
        {
            set
            {
                unsafe
                {
                    // Profile and Level are signed 16-bit values that are passed through without
                    // validation.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_Profile(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public Int16 Level
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_Level(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public int AverageBitRate
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_AverageBitRate(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public bool ResyncMarkerDisable
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    // This setter and the next three bool setters each forward one flag to its own
                    // native setter.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_ResyncMarkerDisable(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public bool DataPartitioned
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_DataPartitioned(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public bool ReversibleVLC
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_ReversibleVLC(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public bool HeaderExtensionCode
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_HeaderExtensionCode(_pCaltetixVideoStreamSender, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public int TargetVideoPacketLength
        {
            set
            {
                unsafe
                {
                    // TargetVideoPacketLength and PacketSize below are separate native settings
                    // with different types, int and UInt32.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_TargetVideoPacketLength(_pCaltetixVideoStreamSender, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public UInt32 PacketSize
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_PacketSize(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                  /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public UInt16 PayloadType
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_PayloadType(_pCaltetixVideoStreamSender, value);
                }
            }
        }

        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public UInt16 InitialSeqNo
        {
            set
            {
                unsafe
                {
                    // InitialSeqNo (16-bit) and InitialTimeStamp (32-bit) are forwarded exactly as
                    // given; this wrapper picks no starting value of its own.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_InitialSeqNo(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public UInt32 InitialTimeStamp
        {
            set
            {
                unsafe
                {
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_InitialTimeStamp(_pCaltetixVideoStreamSender, value);
                }
            }
        }

                /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public int SendSocketBufferSize
        {
            set
            {
                unsafe 
                {
                    // Forwarded unchanged, including zero or negative sizes.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_SendSocketBufferSize(_pCaltetixVideoStreamSender, value);
                }
            }
        }
        /// <summary>
        /// \property CALTETIXVideoStreamSender PropertySet Method
        /// </summary>
        public String SourceIPAddress
        {
            set
            {
                unsafe
                {
                    sbyte*  pSbyte;
                    // ユニコード文字列を取り出す
                    IntPtr ansiname =  Marshal.StringToHGlobalAnsi ( value );
                    pSbyte = (sbyte*)ansiname.ToPointer();
                    // The source address is sent as a temporary ANSI string and released right
                    // after the call.
                    CALTETIX.AVM.NativeMethods.set_CALTETIXVideoStreamSender_SourceIPAddress(_pCaltetixVideoStreamSender, pSbyte);
                    Marshal.FreeHGlobal(ansiname);
                }
            }
        }


        /// <summary>
        /// \brief コンストラクタ
        /// </summary>
        unsafe public CALTETIXVideoStreamSenderWrapper()
        {
            // メンバ変数初期化（NULLポインタを指す)
            _pCaltetixVideoStreamSender = CALTETIX.AVM.NativeMethods.new_CALTETIXVideoStreamSender();
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int Initialize(CALTETIXVideoStreamDefine.TransmissionMode transmissionMode, CALTETIXVideoStreamDefine.IPVersion ipVersion)
        {
            // When the guard passes, the enums are widened to int, so HTTP passes 2 and IPV4
            // passes 4; the receiver wrapper passes the same values as ushort.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_Initialize(
                _pCaltetixVideoStreamSender, (int)transmissionMode, (int)ipVersion
                );
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int CreateFilter(IntPtr hWnd)
        {
            // The window handle crosses as void*, and IntPtr.Zero becomes a null pointer.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_CreateFilter(_pCaltetixVideoStreamSender,(void*)hWnd);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int ConnectFilter()
        {
            // Takes no arguments; it returns -1 only when the native pointer is null, and
            // otherwise whatever the native layer returns.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_ConnectFilter(_pCaltetixVideoStreamSender);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="videoEncodingSession"></param>
        /// <returns></returns>
        unsafe public int AddEncodingSession(CALTETIXVideoEncodingSessionWrapper videoEncodingSession)
        {
            // Passes the encoding session's native pointer from SourceInstance. The managed
            // session wrapper is not kept, and a null argument throws NullReferenceException.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_AddEncodingSession(_pCaltetixVideoStreamSender, videoEncodingSession.SourceInstance);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int Start()
        {
            // Only forwards the call; the wrapper itself does not check that Initialize,
            // CreateFilter or ConnectFilter ran first.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_Start(_pCaltetixVideoStreamSender);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        unsafe public int SetVideoWindow(IntPtr hWnd, Size size)
        {

            if (_pCaltetixVideoStreamSender == null) {
                return -1;
            }

            // The preview area always starts at (0, 0), and width and height are cast to uint. A
            // 640×480 Size passes 0, 0, 640, 480, while a width of -1 would pass 4294967295.
            int lResult = CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_SetVideoWindow(
                _pCaltetixVideoStreamSender,
                (void*)hWnd,
                (uint)0,
                (uint)0,
                (uint) size.Width,
                (uint) size.Height
                );

            return lResult;
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int Stop()
        {
            // Returns either -1 from the guard or the native stop result.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_Stop(_pCaltetixVideoStreamSender);

        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int Uninitialize()
        {
            // Same guard and pass-through as Stop.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_Uninitialize(_pCaltetixVideoStreamSender);
        }


        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="sessionID"></param>
        /// <returns></returns>
        unsafe public int SuspendEncodingSession(uint sessionID)
        {
            // Sessions are addressed by numeric ID here rather than by a wrapper object.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_SuspendEncodingSession(_pCaltetixVideoStreamSender, sessionID);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="sessionID"></param>
        /// <returns></returns>
        unsafe public int ResumeEncodingSession(uint sessionID)
        {
            // Counterpart of SuspendEncodingSession, using the same session ID.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_ResumeEncodingSession(_pCaltetixVideoStreamSender, sessionID);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="wMediaWidth"></param>
        /// <param name="wMediaHeight"></param>
        /// <param name="wFrameRate"></param>
        /// <returns></returns>
        unsafe public int SetMediaFormat(UInt16 wMediaWidth, UInt16 wMediaHeight, UInt16 wFrameRate)
        {
            // Width, height and frame rate are each UInt16, so each lies in 0–65535. For example,
            // 640, 480 and 15 are passed as given with no further validation.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_SetMediaFormat(_pCaltetixVideoStreamSender,
                wMediaWidth, wMediaHeight, wFrameRate);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="sessionID"></param>
        /// <returns></returns>
        unsafe public int DeleteEncodingSession(uint sessionID)
        {
            // Deletes one session by ID, while DeleteAllEncodingSession below removes every
            // session in a single native call.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_DeleteEncodingSession(_pCaltetixVideoStreamSender, sessionID);
        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <returns></returns>
        unsafe public int DeleteAllEncodingSession()
        {
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_DeleteAllEncodingSession(_pCaltetixVideoStreamSender);

        }

        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="destinationIPAddress"></param>
        /// <returns></returns>
        unsafe public int SetDestinationIPAddress(uint sessionID, String destinationIPAddress)
        {
            // The null check comes before the string is converted, so no unmanaged buffer is
            // allocated when the native sender is missing.
            if (_pCaltetixVideoStreamSender == null)
            {
                return -1;
            }

            sbyte*  pSbytes;
            // ユニコード文字列を取り出す
            IntPtr ansiname =  Marshal.StringToHGlobalAnsi ( destinationIPAddress );

            // Points at the temporary ANSI copy, and a null address string gives a null pointer.
            pSbytes = (sbyte*)ansiname.ToPointer();
            // 戻り値
            int result = CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_SetDestinationIPAddress(_pCaltetixVideoStreamSender, sessionID, pSbytes);

            // The buffer is freed before the result is returned, so the native call sees it only
            // while it runs.
            Marshal.FreeHGlobal(ansiname);


            return result;
        }


        /// <summary>
        /// \brief メソッド
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="destinationPort"></param>
        /// <returns></returns>
        unsafe public int SetDestinationPort(uint sessionID, ushort destinationPort)
        {
            // 戻り値
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_SetDestinationPort(_pCaltetixVideoStreamSender, sessionID, destinationPort);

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
