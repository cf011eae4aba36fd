/*
 * Declares the shared types for a telephony client. The ElriNia namespace holds mode, terminal,
 * switch and feature enumerations, Windows registry access-right bits, and the SelteLioDevice
 * interface through which a phone device exposes its call state, events and call-control
 * operations. It also holds video, RTC and voicemail enumerations and the delegate shapes for
 * their callbacks. WaveLib holds sequential-layout structs that mirror the Windows ACM and
 * waveIn/waveOut capability records, plus recording enumerations and buffer callbacks. None of
 * these types contains logic; they only fix values and signatures.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Management;

using TorvoTix.UdpEvent;

namespace ElriNia
{
    public enum UserMode
    {
        Attendant,
        Assistant,
        Admin
    };

    public enum SystemMode
    {
        PlugNPlay,
        Auto,
        Manual
    };

    public enum TerminalType
    {
        Terminal,
        SoftPhone,
        Wireless,
        Cti,
        Gateway,
        Line,
        Ums,
        /// <summary>
        /// Unknown is set to -1 so the real kinds keep counting from Terminal = 0; as a result
        /// default(TerminalType) is Terminal, not Unknown.
        /// </summary>
        Unknown = -1
    };

    public enum SwitchType
    {
        /// <summary>
        /// Unknown is pinned to 0, so an uninitialised SwitchType field reads as Unknown; the
        /// remaining members follow as 1, 2 and 3.
        /// </summary>
        Unknown = 0,
        Japan,
        AspireUS,
        IPK,
    }

    /// <summary>
    /// The values are the Windows registry access-right bits, so a member cast to int can be passed
    /// where a REGSAM mask is expected. Members combine by bitwise OR even though the enum has no
    /// [Flags]; for example, Read | WOW64_64Key gives 0x20119, which opens the 64-bit registry view
    /// for reading.
    /// </summary>
    public enum RegSAM
    {
        QueryValue = 0x00001,
        SetValue = 0x00002,
        CreateSubKey = 0x00004,
        EnumerateSubKeys = 0x00008,
        Notify = 0x00010,
        CreateLink = 0x00020,
        WOW64_32Key = 0x00200,
        WOW64_64Key = 0x00100,
        /// <summary>
        /// WOW64_Res covers both view bits (0x100 | 0x200), so it can be used as a mask to test
        /// for, or clear, whichever view was requested.
        /// </summary>
        WOW64_Res = 0x00300,
        Read = 0x20019,
        Write = 0x20006,
        /// <summary>
        /// Execute has the same value as Read, so ToString or a switch on 0x20019 cannot tell the
        /// two apart.
        /// </summary>
        Execute = 0x20019,
        AllAccess = 0xF003F
    }

	/// <summary>
	/// TelephonyFeatures indicated the functional capabilities of the user.
	/// These properties must be agreed upon by both ends of the application
	/// as TAPI merely provides a list of computer properties, whereas the
	/// eServer Telephony Api provides a list of telephone system functions.
    /// </summary>
    [Flags]
	public enum TelephonyFeatures
	{
        None = 0,
        Dial = 0x0001,
        Answer = 0x0002,
        Hold = 0x0004,
        Drop = 0x0008,
        Transfer = 0x0010,
        Conference = 0x0020,
        Park = 0x0040,
        Unpark = 0x0080,
        Page = 0x0100,
        Forward = 0x0200,
        DoNotDisturb = 0x0400,
        Pickup = 0x0800,
        BargeIn = 0x1000,
        VoiceOver = 0x2000,
        AutoRedial = 0x4000,
        AutoCallback = 0x8000,
        CallbackRequest = 0x10000,
        CustomMessage = 0x20000,
        BackgroundMusic = 0x40000,
        Redirect = 0x80000,
        VoiceMail = 0x100000,
        /// <summary>
        /// The three Unspecified entries fill bits 0x200000 to 0x800000, which fixes ButtonCheck at
        /// 0x1000000. Removing or reordering entries would change the numbers that both ends must
        /// agree on.
        /// </summary>
        Unspecified3 = 0x200000,
        Unspecified4 = 0x400000,
        Unspecified5 = 0x800000,
        ButtonCheck = 0x1000000,
        ProgramSpeedDial = 0x2000000,
        ProgramOneTouch = 0x4000000,
        /// <summary>
        /// Bit 0x8000000 has no member, so CompleteTransfer is 0x10000000.
        /// </summary>
        CompleteTransfer = 0x10000000,
        CompleteConference = 0x20000000,
    }

    /// <summary>
    /// The members are distinct bits but the enum has no [Flags]. Internal | External is a valid
    /// value of 0x03, but ToString prints it as "3" rather than as names.
    /// </summary>
    public enum RingTypes
    {
        None     = 0x00,       // the phone will not ring
        Internal = 0x01,       // ring for internal (private) callers
        External = 0x02,       // ring for external (public) callers
        Alarm    = 0x04,       // ring for alarm calls
    }
    
    /// <summary>
    /// The commands take their declaration order, from MakeCall = 0 through PrepareAddToConference
    /// = 11, so inserting a member renumbers every later one. None = 999 sits far outside that
    /// range as a no-command value.
    /// </summary>
    public enum TspCommands
    {
        MakeCall,
        Dial,
        Drop,
        Answer,
        Hold,
        Unhold,
        BlindTransfer,
        SetupTransfer,
        SetupConference,
        CompleteTransfer,
        AddToConference,
        PrepareAddToConference,
        None = 999,
    }

    /// <summary>
    /// Each Tsp-prefixed event reuses the delegate type of its general counterpart (CallInfoEvent,
    /// CallStateEvent, CallReplyEvent), so the same handler method can be attached to either event.
    /// </summary>
    public interface SelteLioDevice
    {
        DeviceDescriptor Descriptor { get; set; }

		event CallRemoveEvent			RemoveCall;
        event CallStateEvent            CallStateChange;
        event CallInfoEvent				CallInfoChange;
        event CallReplyEvent			CallReply;
        event DisplayChangeEvent        DisplayChanged;
        event LampChangeEvent         LampChanged;
        event FeatureChangeEvent        FeatureChanged;
        event DeviceStateChangeEvent    StateChanged;
        event MessageWaitingChangeEvent MsgWaitingChanged;
        event AcdAgentStateEvent        AgentStateChanged;
        event ParkStateEvent            ParkOrbitChanged;
        event CallInfoEvent				OnTspCallInfo;
        event CallStateEvent			OnTspCallState;
        event CallReplyEvent			OnTspReply;

        int DeviceID { get; }
        string DeviceName { get; }
        /// <summary>
        /// Both properties are TelephonyFeatures bit sets, so they can be compared or intersected
        /// bit by bit.
        /// </summary>
        TelephonyFeatures SupportedFeatures { get; }
        TelephonyFeatures FeatureMask { get; }
        CallDescriptor CurrentCall { get; }
        CallDescriptor ActiveCall { get; }
        CallDescriptor ConsultCall { get; }
        CallDescriptor ConferenceCall { get; }
        CallDescriptor TransferCall { get; }
        int CallCount { get; }
        ForwardStates ForwardState { get; }
        int LineKeyCount { get; }
        int ButtonCount { get; }
        int SpeedDialCount { get; }
        List<KeyLamp> LocalLamps { get; }
        List<KeyLamp> ExtendedLamps { get; }
        string CurrentDisplay { get; }
        CtiUser CurrentUser { get; set; }
        bool IsOffhook { get; }
        bool IsOpen { get; set; }
        bool IsOnline { get; }
        bool CanControlHook { get; }
        bool RtpEncrypted { get; }
        bool IsMsgWaiting { get; }
        int Volume { get; set; }
        int HeadsetKey { get; }
        bool ShowAllInbound { get; set; }
        bool UseBlindTransfer { get; set; }
        int WaveInID { get; }
        int WaveOutID { get; }

        int Open();
        void Close();
        string GetNameForAddress(int addr);
        void NewCall();
        void answer();
        void answer(int callHandle);
        void dial (string dest);
        void drop();
        void drop(int callHandle);
        CallDescriptor setupTransfer(string dest);
        void completeTransfer();
        void stopTransfer();
        CallDescriptor setupConference(string dest);
        CallDescriptor extendConference(string dest);
        bool addToConference();
        void hold();
        void hold(int callHandle);
        void unhold();
        void unhold(int callHandle);
        void blindTransfer(string dest);
        void park(string dest);
        CallDescriptor page(string dest);
        CallDescriptor page(PagingType pageType, string dest);
        int unpark(string dest);
        int pickup(FeatureCodes code, string dest);
        CallDescriptor bargeIn (string dest, bool trunk);
        bool SwitchVoiceSignaling(int callHandle);
        bool VoiceOver(int callHandle);
        bool VoiceOver(string dest);
        void AutoCallback(int callHandle);
        void AutoRedial(int callHandle);
        void CallbackRequest(int callHandle);
        void CampOn(string dest);
        void CampOn(int callHandle);
        void DeleteCall(CallDescriptor call);
        void Redirect(int callHandle, string dest);
        void LastNumberRedial();
        void KeyPress(ButtonIds button);
        CallDescriptor GetCallAt(int idx);
        void refreshLamps();
        bool hasVoiceMail();
        int voiceMailTransfer(int callHandle, string mailBox);
        int voiceMailTransfer(string mailBox);
        int transferVoiceMail();
        void CheckVoiceMail();
        CallDescriptor voiceMailDial(string mailBox);
        void setupLineConfig();
        bool forwardAllCalls(string dest);
        bool setForward(string dest, ForwardModes mode);
        bool cancelForward(ForwardModes mode);
        bool forwardCancel();
        bool DoNotDisturb(DndTypes mode);
        void CustomMessage(int num, DateTime back);
        void CustomMessage(int num, string data);
        void CancelMessage();
        bool ToggleBackgroundMusic();
        int ProgramSpeedDial(int loc, string dest, string label);
        SpeedDial GetSpeedDial(int loc);
        int ProgramOneTouch(int loc, string dest, bool isLineKey);
        void SetNightService(string password, NightServiceModes mode);
        NightServiceModes toggleNightMode();
        string translateNumber(string number);
        string getDisplayableNumber(string number);
        string checkButtons();
        bool UpdateButtonDefinitions();
        /// <summary>
        /// Monitors are UdpEventSource instances, and each Add method has a matching Remove method
        /// for detaching the same instance.
        /// </summary>
        void AddMonitor(UdpEventSource mon);
        void AddBlfMonitor(UdpEventSource mon);
        void RemoveMonitor(UdpEventSource mon);
        void RemoveBlfMonitor(UdpEventSource mon);
        LicenseMode AcquiredLicense { get; }
        LicenseMode CheckLicenses();
        LicenseMode AcquireLicenses(bool ctiMode, LicenseMode requested);
        bool ReleaseLicenses();
        bool SetUseHeadset(bool headset);
        /// <summary>
        /// This is a single entry point for the TspCommands values: the command selects the
        /// operation, and the handle and number supply its call and destination.
        /// </summary>
        int ProcessTspCommand(TspCommands cmd, int handle, string number);
        AcdButtons AcdCommands { get; }
        bool AcdIsLoggedIn { get; }
        AcdAgentStates AcdState { get; }
        void AcdLogin(string id, string aic);
        void AcdLogout();
        void AcdSetAgentState(AcdAgentStates state);
        void AcdCallMonitor(string ext);
        void AcdEmergencyCall(AcdEmergencyModes mode, string info);
    }

    #region structures
    /// <summary>
    /// The [Serializable] attribute lets formatter-based serialization include this struct; Hwnd is
    /// stored as a raw pointer-sized number.
    /// </summary>
    [Serializable]
    public struct VideoDescriptor
    {
        public string Handle;
        public IntPtr Hwnd;
        public int Width;
        public int Height;
    }
    
    [Serializable]
    public struct VideoPartnerInfo
    {
        public string Handle;
        public string NickName;
        public string Extension;
        public string IPAddress;
        public int SignalPort;
        public TerminalType TerminalType;
        public bool Adding;     // partner is asking to add another RI
    }

    [Serializable]
    public struct VideoFrameSettings
    {
        public int FrameRate;
        public int BitRate;
    }
    #endregion

    #region enumerations
    /// <summary>
    /// The values run from 1 to 5, so default(SkipStep) is 0, which matches no member.
    /// </summary>
    public enum SkipStep
    {
        Seconds8 = 1,
        Seconds16,
        Seconds24,
        Seconds32,
        Seconds40,
    }

    /// <summary>
    /// The greetings use 0x02 to 0x08 and Paging uses 0x80, leaving 0x10 to 0x40 unassigned. For
    /// example, Name | Greeting2 is 0x05.
    /// </summary>
    [Flags]
    public enum VmRecordingMask
    {
        Name = 0x01,
        Greeting1 = 0x02,
        Greeting2 = 0x04,
        Greeting3 = 0x08,
        Paging = 0x80
    }

    /// <summary>
    /// The Other entries begin at 16, so each one equals its matching base entry plus 16. For
    /// example, OtherDiskFull is 19, which is DiskFull (3) + 16; value &amp; 0x0F recovers the
    /// base, and value &gt;= 16 marks the Other group.
    /// </summary>
    public enum VmRecordingStatus
    {
        Normal,
        SystemOverflow,
        BoxOverflow,
        DiskFull,
        BadSector,
        OtherNormal = 16,
        OtherSysOverflow,
        OtherBoxOverflow,
        OtherDiskFull,
        OtherBadSector
    }
    
    /// <summary>
    /// Last takes the value 3, so only four positions can be expressed.
    /// </summary>
    public enum WeekOfMonth
    {
        First = 0,
        Second,
        Third,
        Last
    }

    public enum VideoState
    {
        None,
        Conference,
        ReceiveWait,
        SendWait,
        EndWait
    }

    public enum RtcSessionType
    {
        Unknown,
        Chat,
        Whiteboard,
        Application,
        FileTransfer,
    }

    public enum RtcSessionState
    {
        Idle,
        Incoming,
        Answering,
        InProgress,
        Connected,
        Disconnected,
    }

    public enum RtcMemberState
    {
	    Idle,
	    Pending,
	    Incoming,
	    Answering,
	    InProgress,
	    Alerting,
	    Connected,
	    Disconnecting,
	    Disconnected,
    }

    public enum RtcError
    {
	    Initialize,
	    SignIn,
	    SignOut,
	    PresenceChange,
	    BuddyAdd,
	    BuddyDelete,
	    WatcherState,
	    WatcherDelete,
	    SessionStart,
	    SessionAdd,
	    SessionEnd,
	    SessionAnswer,
	    SendIM,
	    AddMember,
    }
    #endregion

    #region event handlers
    /// <summary>
    /// These delegates give the callback shapes for voicemail, recording, RTC and video events.
    /// Each one passes either nothing, a single value, or a single argument object.
    /// </summary>
    public delegate void VmVoidEvent();
    public delegate void VmStringEvent(string s);
    public delegate void VmBoolEvent(bool b);
    public delegate void VmResultEvent(VmResultArgs e);
    public delegate void VmMessageCountEvent(VmMessageCountArgs e);
    public delegate void VmMessageEvent(VmMessageArgs e);
    public delegate void VmRecordingEvent(VmRecordingArgs e);
    public delegate void VmBoxCountEvent(int count);
    public delegate void VmBoxInfoEvent(VmBoxArgs e);
    public delegate void RecordingSaved(AudioEventData e);
    public delegate void RtcErrorInfo(RtcErrorData e);
    public delegate void RtcMemberUpdate(RtcMember member);
    public delegate void RtcSessionStatusChange(RtcSession session);
    public delegate void RtcInvite(RtcSession session);
    public delegate void RtcReceiveMessage(RtcMessageData e);
    public delegate void VideoErrorEvent(VideoEventArgs e);
    public delegate void VideoEndEvent(VideoEventArgs e);
    public delegate void VideoStartRequest(VideoPartnerInfo partner);
    public delegate void VideoStartAnswer(VideoEventArgs e);
    public delegate void VideoIndirectChange(VideoPartnerInfo partner);
    #endregion

}

namespace WaveLib
{
    #region structures
    /// <summary>
    /// The layout matches the ACM ACMFORMATDETAILS record. cbStruct must be set to Marshal.SizeOf
    /// of this struct before the record is passed to ACM. szFormat is a fixed 128-byte ANSI buffer
    /// whose text ends at the first zero byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AcmFormatDetails
    {
        public int     cbStruct;
        public int     dwFormatIndex;
        public int     dwFormatTag;
        public int     fdwSupport;
        /// <summary>
        /// pwfx points to a caller-owned WAVEFORMATEX-style buffer, and cbwfx gives that buffer's
        /// size.
        /// </summary>
        public IntPtr  pwfx;
        public int     cbwfx;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=128)]
        public byte[]  szFormat;
    }

    /// <summary>
    /// The layout matches ACMFORMATTAGDETAILS. Its name buffer is 48 ANSI bytes, and cbStruct must
    /// again hold the struct size before any call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AcmFormatTagDetails
    {
        public int     cbStruct;
        public int     dwFormatTagIndex;
        public int     dwFormatTag;
        public int     cbFormatSize;
        public int     fdwSupport;
        public int     cStandardFormats;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=48)]
        public byte[]  szFormatTag;
    }
    
    /// <summary>
    /// The layout matches ACMSTREAMHEADER. The IntPtr fields change width with process bitness, so
    /// Marshal.SizeOf, and therefore the value written to cbStruct, differs between 32-bit and
    /// 64-bit processes. The source and destination buffers must stay pinned for as long as the
    /// header is prepared with a stream.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AcmStreamHeader
    {
        public int     cbStruct;
        public int     fdwStatus;
        public IntPtr  dwUser;
        public IntPtr  pbSrc;
        public int     cbSrcLength;
        public int     cbSrcLengthUsed;
        public IntPtr  dwSrcUser;
        public IntPtr  pbDst;
        public int     cbDstLength;
        public int     cbDstLengthUsed;
        public IntPtr  dwDstUser;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=15)]
        public int[]   dwReservedDriver;
    }

    /// <summary>
    /// The layout matches the ANSI WAVEINCAPS record. szPName is a 32-byte, zero-terminated device
    /// name, and dwFormats is a bit set of supported standard formats.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WaveInCaps
    {
        public short  wMid;
        public short  wPid;
        public int    mwVersion;
        [MarshalAs (UnmanagedType.ByValArray, SizeConst=32)]
        public byte[]  szPName;
        public int    dwFormats;
        public short  wChannels;
        public short  wReserved1;
    } // WAVEINCAPS
    
    /// <summary>
    /// The layout is identical to WaveInCaps apart from the trailing dwSupport bit set, which is
    /// why the two structs cannot be marshalled interchangeably.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WaveOutCaps
    {
        public short  wMid;
        public short  wPid;
        public int    mwVersion;
        [MarshalAs (UnmanagedType.ByValArray, SizeConst=32)]
        public byte[]  szPName;
        public int    dwFormats;
        public short  wChannels;
        public short  wReserved1;
        public int    dwSupport;
    } // WAVEOUTCAP
    #endregion

	#region enumerations
    /// <summary>
    /// The explicit values 0 to 4 let a state stored or passed as an int map back to the same
    /// member.
    /// </summary>
    public enum RecordState : int
    {
        UNKNOWN = 0,
        OPEN = 1,
        STARTED = 2,
        PAUSED = 3,
        CLOSED = 4,
    }
	
	public enum RecordMode : int
	{
		AUTO		= 0,
		MANUAL		= 1,
	}
	
	/// <summary>
	/// The values are the standard Windows WAVE_FORMAT tags, such as 1 for PCM and 34 for
	/// TrueSpeech, so they can be compared directly with dwFormatTag in the ACM structs above.
	/// </summary>
	public enum WaveFormats	: int
	{
		Pcm = 1,
		Float = 3,
        ALaw = 6,
        MuLaw = 7,
        TrueSpeech = 34,
    }

	
	public enum Compression : int
	{
		Low		= 0,
		Medium	= 1,
		High	= 2,
	}
	#endregion
	
	#region event handlers
    /// <summary>
    /// Handlers receive a raw pointer and a size rather than a managed array, so they read the data
    /// by copying it out, for example with Marshal.Copy.
    /// </summary>
    public delegate void BufferFillEventHandler(IntPtr data, int size);
    public delegate void BufferDoneEventHandler(IntPtr data, int size);
    public delegate void PlayCompleteEvent();
    #endregion
} // namespace WaveLib
