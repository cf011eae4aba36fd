// The global functions of the native "AVM" video middleware (capture, encoding, RTP send and
// receive, decoding, rendering) that the wrappers in this folder call. The middleware itself is
// native and not in the tree; its stand-in is stubs/native/avmiddle.c (bin/libavmiddle.so).
using System;
using System.Runtime.InteropServices;
using CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper.Wrapping;

namespace CALTETIX.AVM
{
    /// <summary>
    /// Every entry point takes or returns raw native pointers, so the class is unsafe, and being
    /// internal, it can be called only from this assembly's wrappers. None of these methods checks
    /// a pointer; callers such as AddMessageNotifyHandler test for null before calling.
    /// </summary>
    internal static unsafe class NativeMethods
    {
        /// <summary>
        /// The runtime turns this bare name into the platform's library file name, adding the usual
        /// prefix and extension, so one declaration works on every platform.
        /// </summary>
        private const string LIB = "avmiddle";

        /// <summary>
        /// Cdecl on every entry matches the C calling convention, in which the caller clears the
        /// stack. Each new_ function returns a native object that the caller owns until it is
        /// passed to the matching delete_ function.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern CVideoSenderWrapper* new_CALTETIXVideoStreamSender();
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern CVideoReceiverWrapper* new_CALTETIXVideoStreamReceiver();
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern CVideoEncodingSessionWrapper* new_CALTETIXVideoEncodingSession();
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern CVideoDecodingSessionWrapper* new_CALTETIXVideoDecodingSession();
        /// <summary>
        /// A pointer passed to a delete_ function must not be used again. The Dispose methods
        /// ensure that by nulling their pointer right after the call.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void delete_CALTETIXVideoStreamSender(CVideoSenderWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void delete_CALTETIXVideoStreamReceiver(CVideoReceiverWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void delete_CALTETIXVideoEncodingSession(CVideoEncodingSessionWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void delete_CALTETIXVideoDecodingSession(CVideoDecodingSessionWrapper* p);
        /// <summary>
        /// new_Buffer returns untyped native memory sized by its argument. It is released through
        /// delete, not through the delete_ functions of the stream and session objects.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void* new_Buffer(int size);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void delete(void* buffer);
        /// <summary>
        /// The set_ functions write one property of the native sender and return nothing, so a
        /// rejected value cannot be seen from here.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_AverageBitRate(CVideoSenderWrapper* p, int value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_BitRate(CVideoSenderWrapper* p, int value);
        /// <summary>
        /// MarshalAs U1 passes the bool as a single byte. Without it the marshaller would send a
        /// four-byte Win32 BOOL, which the native side would read differently.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_DataPartitioned(CVideoSenderWrapper* p, [MarshalAs(UnmanagedType.U1)] bool value);
        /// <summary>
        /// The managed widths (ushort, short, int, uint) set how many bytes cross the call, so a
        /// caller holding a wider value must narrow it before the call. For example, a port above
        /// 65535 cannot be passed as a ushort.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_EventLevel(CVideoSenderWrapper* p, ushort value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_HeaderExtensionCode(CVideoSenderWrapper* p, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_InitialSeqNo(CVideoSenderWrapper* p, ushort value);
        /// <summary>
        /// The initial time stamp is unsigned 32-bit and the initial sequence number is unsigned
        /// 16-bit, so both cover their type's full range.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_InitialTimeStamp(CVideoSenderWrapper* p, uint value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_Level(CVideoSenderWrapper* p, short value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_MirrorMode(CVideoSenderWrapper* p, ushort value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_N(CVideoSenderWrapper* p, int value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_OverlayMode(CVideoSenderWrapper* p, ushort value);
        /// <summary>
        /// The packet size is passed as uint, while the target packet length below is an int, so
        /// each value has to be converted to its own declared type.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_PacketSize(CVideoSenderWrapper* p, uint value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_PayloadType(CVideoSenderWrapper* p, ushort value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_Profile(CVideoSenderWrapper* p, short value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_RenderType(CVideoSenderWrapper* p, ushort value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_ResyncMarkerDisable(CVideoSenderWrapper* p, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_ReversibleVLC(CVideoSenderWrapper* p, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_SendSocketBufferSize(CVideoSenderWrapper* p, int value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_SourcePort(CVideoSenderWrapper* p, ushort value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_TargetVideoPacketLength(CVideoSenderWrapper* p, int value);
        /// <summary>
        /// The text setters take a bare sbyte pointer with no length, so the caller converts the
        /// managed string to bytes and passes their address, and the native side finds the end of
        /// the text itself.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_CaptureDeviceName(CVideoSenderWrapper* p, sbyte* value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_SenderNetworkDevice(CVideoSenderWrapper* p, sbyte* value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_SourceIPAddress(CVideoSenderWrapper* p, sbyte* value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_TOSField(CVideoSenderWrapper* p, sbyte* value);
        /// <summary>
        /// The GUID goes through a bare uint pointer with no size. The set call reads from memory
        /// that the caller provides, and the get call writes into it, so the buffer must hold a
        /// whole 16-byte GUID.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamSender_CaptureDeviceGuid(CVideoSenderWrapper* p, uint* value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void get_CALTETIXVideoStreamSender_CaptureDeviceGuid(CVideoSenderWrapper* p, uint* guid);
        /// <summary>
        /// The sender's Initialize takes int mode and version, while the receiver's takes ushort.
        /// Each wrapper has to call with the widths declared for its own object.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_Initialize(CVideoSenderWrapper* p, int transmissionMode, int ipVersion);
        /// <summary>
        /// The window handle is passed as a raw pointer, so a managed IntPtr handle has to be
        /// converted to void* before the call.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_CreateFilter(CVideoSenderWrapper* p, void* hWnd);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_ConnectFilter(CVideoSenderWrapper* p);
        /// <summary>
        /// Start, Stop and Uninitialize return an int status, and these declarations pass it
        /// through unchanged.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_Start(CVideoSenderWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_Stop(CVideoSenderWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_Uninitialize(CVideoSenderWrapper* p);
        /// <summary>
        /// Width, height and frame rate are each 16-bit unsigned, so none of them can exceed 65535.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_SetMediaFormat(CVideoSenderWrapper* p, ushort width, ushort height, ushort frameRate);
        /// <summary>
        /// The sender's window rectangle uses unsigned coordinates, while the receiver and decoding
        /// session use signed ones, so only the latter two can take a negative position.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_SetVideoWindow(CVideoSenderWrapper* p, void* hWnd, uint left, uint top, uint width, uint height);
        /// <summary>
        /// The session is passed as void*, not as a typed session pointer, so the compiler will not
        /// stop a pointer of another type from being passed here.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_AddEncodingSession(CVideoSenderWrapper* p, void* session);
        /// <summary>
        /// The encoding-session operations identify a session by its uint ID, while the session's
        /// own setter below takes an int, so callers convert between the two.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_DeleteEncodingSession(CVideoSenderWrapper* p, uint sessionID);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_DeleteAllEncodingSession(CVideoSenderWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_SuspendEncodingSession(CVideoSenderWrapper* p, uint sessionID);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_ResumeEncodingSession(CVideoSenderWrapper* p, uint sessionID);
        /// <summary>
        /// The destination address is per session. It is given as a byte-text pointer together with
        /// the session ID, the same way as the text setters.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_SetDestinationIPAddress(CVideoSenderWrapper* p, uint sessionID, sbyte* address);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_SetDestinationPort(CVideoSenderWrapper* p, uint sessionID, ushort port);
        /// <summary>
        /// The callback is a bare function pointer made by Marshal.GetFunctionPointerForDelegate.
        /// The delegate behind it must stay referenced for as long as the native object can call
        /// it, and the wrappers do that through their handler fields.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamSender_SetMessageNotify(CVideoSenderWrapper* p, IntPtr callback);
        /// <summary>
        /// The receiver's setters follow the same rules as the sender's: they return nothing, and
        /// each value is passed at its declared width.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamReceiver_DecodingSessionTimeout(CVideoReceiverWrapper* p, uint value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamReceiver_EventLevel(CVideoReceiverWrapper* p, ushort value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamReceiver_ListenPort(CVideoReceiverWrapper* p, ushort value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamReceiver_OverlayMode(CVideoReceiverWrapper* p, ushort value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamReceiver_PayloadType(CVideoReceiverWrapper* p, ushort value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamReceiver_RecvSocketBufferSize(CVideoReceiverWrapper* p, int value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamReceiver_RenderType(CVideoReceiverWrapper* p, ushort value);
        /// <summary>
        /// The rendering mode is a uint here, while the sender's render type is a ushort.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamReceiver_UseRenderingMode(CVideoReceiverWrapper* p, uint value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoStreamReceiver_ListenIPAddress(CVideoReceiverWrapper* p, sbyte* value);
        /// <summary>
        /// The receiver's lifecycle calls mirror the sender's, except that there is no
        /// ConnectFilter step.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_Initialize(CVideoReceiverWrapper* p, ushort transmissionMode, ushort ipVersion);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_CreateFilter(CVideoReceiverWrapper* p, void* hWnd);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_Start(CVideoReceiverWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_Stop(CVideoReceiverWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_Uninitialize(CVideoReceiverWrapper* p);
        /// <summary>
        /// Unlike the sender, the receiver places a video window for each session, so the session
        /// ID comes first and the coordinates are signed.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_SetVideoWindow(CVideoReceiverWrapper* p, uint sessionID, void* hWnd, int left, int top, int width, int height);
        /// <summary>
        /// As with AddEncodingSession, the decoding session goes in untyped, so the caller has to
        /// pass a decoding-session pointer.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_AddDecodingSession(CVideoReceiverWrapper* p, void* session);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_DeleteDecodingSession(CVideoReceiverWrapper* p, uint sessionID);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_DeleteAllDecodingSession(CVideoReceiverWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_SuspendDecodingSession(CVideoReceiverWrapper* p, uint sessionID);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_ResumeDecodingSession(CVideoReceiverWrapper* p, uint sessionID);
        /// <summary>
        /// Mirror mode can be changed per session here, while the decoding session's own setter
        /// sets it on that session object.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_SetMirrorMode(CVideoReceiverWrapper* p, uint sessionID, ushort mirrorMode);
        /// <summary>
        /// This and the next two calls register a callback pointer, and the matching delegate
        /// fields in the receiver wrapper keep each delegate alive.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_SetNewDecodingSessionNotify(CVideoReceiverWrapper* p, IntPtr callback);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_SetDecodingSessionTimeoutNotify(CVideoReceiverWrapper* p, IntPtr callback);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoStreamReceiver_SetMessageNotify(CVideoReceiverWrapper* p, IntPtr callback);
        /// <summary>
        /// The encoding session's ID and SSRC are signed ints, while the decoding session's below
        /// are uints.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoEncodingSession_SessionID(CVideoEncodingSessionWrapper* p, int value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoEncodingSession_SSRC(CVideoEncodingSessionWrapper* p, int value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoEncodingSession_DestinationPort(CVideoEncodingSessionWrapper* p, int value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoEncodingSession_Suspended(CVideoEncodingSessionWrapper* p, [MarshalAs(UnmanagedType.U1)] bool value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoEncodingSession_DestinationIPAddress(CVideoEncodingSessionWrapper* p, sbyte* value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoDecodingSession_SessionID(CVideoDecodingSessionWrapper* p, uint value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoDecodingSession_SSRC(CVideoDecodingSessionWrapper* p, uint value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoDecodingSession_MirrorMode(CVideoDecodingSessionWrapper* p, ushort value);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void set_CALTETIXVideoDecodingSession_Suspended(CVideoDecodingSessionWrapper* p, [MarshalAs(UnmanagedType.U1)] bool value);
        /// <summary>
        /// The decoding session sets its window with signed coordinates, the same as the receiver.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoDecodingSession_SetVideoWindow(CVideoDecodingSessionWrapper* p, void* hWnd, int left, int top, int width, int height);
        /// <summary>
        /// This writes through five out pointers, so the caller passes the addresses of a handle
        /// variable and four int variables, and reads them after the call.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CALTETIXVideoDecodingSession_GetVideoWindow(CVideoDecodingSessionWrapper* p, void** hWnd, int* left, int* top, int* width, int* height);
        /// <summary>
        /// The get_ functions return their value as int, even where the matching setter takes a
        /// uint or ushort.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int get_CALTETIXVideoEncodingSession_SessionID(CVideoEncodingSessionWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int get_CALTETIXVideoDecodingSession_SessionID(CVideoDecodingSessionWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int get_CALTETIXVideoStreamReceiver_ListenPort(CVideoReceiverWrapper* p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int get_CALTETIXVideoStreamSender_RenderType(CVideoSenderWrapper* p);
        /// <summary>
        /// The device functions take no object pointer, so they work without any sender or receiver
        /// being created.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CaptureDeviceSelector_GetCount();
        /// <summary>
        /// Fills a device's name into a caller buffer of nameSize bytes, and its GUID into a byte
        /// buffer that has no size argument. That buffer therefore has to hold a whole 16-byte
        /// GUID.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int CaptureDeviceSelector_GetDevice(int index, sbyte* name, int nameSize, byte* guid);
    }
}
