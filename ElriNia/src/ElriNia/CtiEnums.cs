/*
 * Defines the integer codes shared across the CTI layer for events, device and lamp states,
 * forwarding, licensing, keys and errors. Several enums use single-bit values so that members can
 * be combined with bitwise OR. Those marked [Flags] print a combined value as a list of names.
 * DeviceStates, DndTypes and PhoneStates also use bit values but lack the attribute, so a
 * combination prints as a number. The remaining enums are plain sequences or fixed codes.
 */
using System;

namespace ElriNia
{
	/// <summary>
	/// Values are fixed numeric codes. InviteMaxOver through InviteNoFlash run consecutively from
	/// 264273 to 264285, while FlashNotInstalled stands apart at 264209.
	/// </summary>
	public enum DataConferenceError
	{
		FlashNotInstalled = 264209,
		InviteMaxOver = 264273,
		InviteUnable = 264274,
		InviteSend = 264275,
		ReplyRefuse = 264276,
		ReplyAccept = 264277,
		AddMember = 264278,
		GetMemberList = 264279,
		InviteKeepAlive = 264280,
		AbnormalGui = 264281,
		CreateGui = 264282,
		EndGui = 264283,
		DeleteGui = 264284,
		InviteNoFlash = 264285
	}

	/// <summary>
	/// Values run from 0 to 37 with no gaps.
	/// </summary>
	public enum DevEventType
	{
		CallState = 0,
		CallRemove = 1,
		CallInfo = 2,
		CallReply = 3,
		Display = 4,
		LampChange = 5,
		FeatureChange = 6,
		DevChange = 7,
		PlaybackComplete = 8,
		RecordingSaved = 9,
		InvalidAudio = 10,
		RtcInvite = 11,
		RtcMsg = 12,
		RtcError = 13,
		RtcStatus = 14,
		RtcMember = 15,
		VideoRequest = 16,
		VideoAnswer = 17,
		VideoEnd = 18,
		VideoError = 19,
		VideoLicense = 20,
		VideoMember = 21,
		PhoneMsgKey = 22,
		PhoneMsgError = 23,
		PhoneMsgResponse = 24,
		MsgWaiting = 25,
		AcdState = 26,
		ParkState = 27,
		VmPlayFinished = 28,
		VmRecordingFinished = 29,
		VmMsgInfo = 30,
		VmBoxInfo = 31,
		VmBoxCount = 32,
		VmMsgCount = 33,
		VmResult = 34,
		VmConnectionEnded = 35,
		VmMsgRecordBegin = 36,
		VmMsgRecordEnd = 37
	}

	/// <summary>
	/// These are bit values without [Flags]. A combination such as Busy | OnHold (68) is legal, but
	/// ToString prints the number rather than names. Unknown is 0, and HasFlag returns true for 0
	/// on any value, so Unknown can only be tested by equality.
	/// </summary>
	public enum DeviceStates
	{
		Unknown = 0,
		Offline = 1,
		Idle = 2,
		Busy = 4,
		Ringing = 8,
		Dnd = 16,
		Forward = 32,
		OnHold = 64,
		Parked = 128
	}

	/// <summary>
	/// Extension is 0 while the other members are single bits. OR-ing Extension into a value
	/// therefore changes nothing, and Extension can only be detected by equality.
	/// </summary>
	public enum DeviceTypes
	{
		Extension = 0,
		Trunk = 1,
		VirtualExtension = 2,
		Ordinary = 4,
		CtiPort = 8,
		ParkOrbit = 16,
		LocalKey = 32,
		Unknown = 64
	}

	/// <summary>
	/// Rows combine by bit; for example, Row1 | Row3 = 5. None (0) means no row.
	/// </summary>
	[Flags]
	public enum DisplayRows
	{
		None = 0,
		Row1 = 1,
		Row2 = 2,
		Row3 = 4,
		Row4 = 8
	}

	public enum DndTypes
	{
		Cancel = 0,
		AllCalls = 1,
		InternalCalls = 2,
		ExternalCalls = 4,
		ForwardCalls = 8
	}

	public enum EventInterval
	{
		Never = 0,
		Daily = 1,
		Weekly = 2,
		Monthly = 3
	}

	public enum FKeyTypes
	{
		ProgramKey = 0,
		Dialpad = 1,
		FixedKey = 2,
		JogKey = 3,
		SoftKey = 4,
		OptPKey = 8,
		ConsoleKey = 16
	}

	/// <summary>
	/// Codes are non-contiguous numbers in the 111xxx range and are not bit values, so they cannot
	/// be combined.
	/// </summary>
	public enum FeatureCodes
	{
		BackgroundMusic = 111118,
		BargeIn = 111208,
		BargeInOneDigit = 111602,
		CallForward = 111106,
		CallForwardAll = 111101,
		CallForwardBusy = 111102,
		CallForwardNoAns = 111103,
		CallForwardBNA = 111104,
		CallForwardRing = 111105,
		CampOn = 111204,
		CampOnCancel = 111205,
		CampOnOneDigit = 111605,
		DirectedCallPickup = 111229,
		DoNotDisturb = 111108,
		DoorBox = 111236,
		ForceTrunkDisconnect = 111026,
		TrunkAccess = 111215,
		GeneralMessage = 111022,
		OwnGroupPickup = 111225,
		GroupPickupSpecified = 111226,
		CallPickup = 111227,
		GroupCallPickup = 111228,
		LastNumberRedial = 111212,
		MeetMePageInitiateExternal = 111213,
		MeetMePageInitiateInternal = 111214,
		MeetMePageJoinExternal = 111222,
		MeetMePageJoinInternal = 111221,
		MessageWaitingSet = 111016,
		MessageWaitingReset = 111111,
		MsgWaiting = 111607,
		NightService = 111001,
		OffHookSignaling = 111604,
		PagingExternal = 111220,
		PagingInternal = 111219,
		PagingCombined = 111224,
		PersonalGreeting = 111158,
		CustomMessage = 111114,
		RingTone = 111120,
		RingToneCheck = 111121,
		RingVolume = 111137,
		SwitchVoiceSignaling = 111603,
		VoiceMailLocal = 111251,
		VoiceMailTransfer = 111609,
		VoiceOver = 111241,
		VoiceOverOneDigit = 111608,
		Park = 111231,
		Unpark = 111232,
		FwdOffPremise = 111140,
		FwdOffPremiseAll = 111141,
		FwdOffPremiseBusy = 111142,
		FwdOffPremiseNoAns = 111143,
		FwdOffPremiseBNA = 111144
	}

	public enum FileSessionStates
	{
		Asking = 0,
		Accepted = 1,
		Rejected = 2,
		Complete = 3,
		Canceled = 4,
		Queued = 5
	}

	public enum FixedKeys
	{
		Transfer = 1,
		Lnd = 2,
		Conf = 3,
		Hold = 4,
		Hook = 5,
		Dnd = 6,
		Call1 = 7,
		Speaker = 8,
		Call2 = 9,
		Mic = 10,
		Message = 11,
		Dial = 12,
		Down = 13,
		Up = 14,
		Left = 15,
		Right = 16
	}

	/// <summary>
	/// Immediate, Busy, NoAnswer and BusyNoAnswer have the same numbers as
	/// ForwardModes.Unconditional (1), Busy (16), NoAnswer (256) and BusyNA (4096). A cast between
	/// the two enums maps each of these onto the equally numbered member.
	/// </summary>
	public enum ForwardConditions
	{
		Cancel = 0,
		Immediate = 1,
		Busy = 16,
		NoAnswer = 256,
		BusyNoAnswer = 4096,
		ImmediateRinging = 9
	}

	/// <summary>
	/// Each condition has a base bit, followed by Internal, External and Specific variants on the
	/// next three bits. For example: NoAnswer 256, NoAnswerInternal 512, NoAnswerExternal 1024,
	/// NoAnswerSpecific 2048.
	/// </summary>
	[Flags]
	public enum ForwardModes
	{
		None = 0,
		Unconditional = 1,
		UnconditionalInternal = 2,
		UnconditionalExternal = 4,
		UnconditionalSpecific = 8,
		Busy = 16,
		BusyInternal = 32,
		BusyExternal = 64,
		BusySpecific = 128,
		NoAnswer = 256,
		NoAnswerInternal = 512,
		NoAnswerExternal = 1024,
		NoAnswerSpecific = 2048,
		BusyNA = 4096,
		BusyNAInternal = 8192,
		BusyNAExternal = 16384,
		BusyNASpecific = 32768,
		BothRing = 65536,
		BothRingInternal = 131072,
		BothRingExternal = 262144,
		BothRingSpecific = 524288,
		OffPremise = 1048576
	}

	public enum ForwardStates
	{
		Unknown = 0,
		Off = 1,
		On = 2,
		Dnd = 4
	}

	/// <summary>
	/// There is no member for 0, so default(ForwardTypes) holds an unnamed value.
	/// </summary>
	public enum ForwardTypes
	{
		AllCalls = 2,
		ExternalCalls = 3,
		InternalCalls = 4
	}

	/// <summary>
	/// No member is 0, so an unset GuiMode holds no named mode. Window | Toolbar is 3.
	/// </summary>
	[Flags]
	public enum GuiMode
	{
		Window = 1,
		Toolbar = 2,
		Compact = 4,
		Emulation = 8
	}

	public enum KeyFunction
	{
		Ignored = 0,
		DSS = 1,
		Trunk = 901,
		VirtualExtension = 903
	}

	public enum KeyTypes
	{
		LineKey = 0,
		OneTouchKey = 1,
		FunctionKey = 2,
		SoftKey = 3
	}

	/// <summary>
	/// Values are 0xRRGGBB integers: Red is 0xFF0000, Green is 0x008000 and Amber is 0xFFA500.
	/// </summary>
	public enum LampColor
	{
		None = 0,
		Red = 16711680,
		Green = 32768,
		Amber = 16753920
	}

	/// <summary>
	/// Each Green variant is its base mode with bit 31 set; for example, GreenSteady 2147483652 =
	/// 2147483648 + Steady 4. That bit needs the uint base type. Masking any member with 0xFF
	/// yields the matching LampStates number.
	/// </summary>
	public enum LampModes : uint
	{
		Dummy = 1u,
		Off = 2u,
		Steady = 4u,
		Wink = 8u,
		Flash = 16u,
		Flutter = 32u,
		BrokenFlutter = 64u,
		Unknown = 128u,
		GreenDummy = 2147483649u,
		GreenOff = 2147483650u,
		GreenSteady = 2147483652u,
		GreenWink = 2147483656u,
		GreenFlash = 2147483664u,
		GreenFlutter = 2147483680u,
		GreenBrokenFlutter = 2147483712u,
		GreenUnknown = 2147483776u
	}

	/// <summary>
	/// This is a 0-to-7 sequence, unlike the bit values of LampStates and LampModes, so its numbers
	/// do not correspond to theirs.
	/// </summary>
	public enum LampPattern
	{
		Off = 0,
		Flash = 1,
		Wink = 2,
		RapidWink = 3,
		Flutter = 4,
		BrokenFlutter = 5,
		InterruptedWink = 6,
		Steady = 7
	}

	public enum LampStates
	{
		Dummy = 1,
		Off = 2,
		Steady = 4,
		Wink = 8,
		Flash = 16,
		Flutter = 32,
		BrokenFlutter = 64,
		Unknown = 128
	}

	public enum LcsSigninStates
	{
		Logon = 0,
		Login = 1,
		LogPending = 2,
		LogFail = 3,
		Authorized = 4,
		AuthPending = 5,
		AuthFailed = 6
	}

	/// <summary>
	/// Licences combine by bit; for example, Basic | Acd = 258.
	/// </summary>
	[Flags]
	public enum LicenseMode
	{
		None = 0,
		Value = 1,
		Basic = 2,
		Superior = 4,
		Enhanced = 8,
		SharedServices = 16,
		Calendar = 32,
		EnhanceCrm = 64,
		MobilePresence = 128,
		Acd = 256,
		Version5 = 512,
		InMail = 1024,
		Version6 = 2048,
		Web = 4096
	}

	[Flags]
	public enum LineAddressState : uint
	{
		Other = 1u,
		DevSpecific = 2u,
		InUseZero = 4u,
		InUseOne = 8u,
		InUseMany = 16u,
		NumCalls = 32u,
		Forward = 64u,
		Terminals = 128u,
		CapsChange = 256u
	}

	/// <summary>
	/// None is 1, not 0, so it is a bit of its own and a zero value has no name here.
	/// </summary>
	[Flags]
	public enum LineCallPrivilege : uint
	{
		None = 1u,
		Monitor = 2u,
		Owner = 4u
	}

	[Flags]
	public enum LineDevStatus : uint
	{
		Connected = 1u,
		MsgWait = 2u,
		Inservice = 4u,
		Locked = 8u
	}

	/// <summary>
	/// The lowest member is 2; bit value 1 has no member.
	/// </summary>
	[Flags]
	public enum LineMediaMode : uint
	{
		Unknown = 2u,
		InterpelraVio = 4u,
		AutomatedVoice = 8u,
		DataModem = 16u,
		G3Fax = 32u,
		TDD = 64u,
		G4Fax = 128u,
		DigitalData = 256u,
		Teletex = 512u,
		VideoText = 1024u,
		Telex = 2048u,
		Mixed = 4096u,
		ADSI = 8192u,
		VoiceView = 16384u,
		Video = 32768u
	}

	[Flags]
	public enum LineStates
	{
		Other = 1,
		Ringing = 2,
		Connected = 4,
		Disconnected = 8,
		MsgWaitOn = 16,
		MsgWaitOff = 32,
		InService = 64,
		OutOfService = 128,
		Maintenance = 256,
		Open = 512,
		Close = 1024,
		NumCalls = 2048,
		NumCompletions = 4096,
		Terminals = 8192,
		RoamMode = 16384,
		Battery = 32768,
		Signal = 65536,
		DevSpecific = 131072,
		Reinit = 262144,
		Lock = 524288,
		CapsChanged = 1048576,
		ConfigChanged = 2097152,
		TranslateChanged = 4194304,
		CompletionCanceled = 8388608,
		Removed = 16777216
	}

	public enum LineTransferMode : uint
	{
		Transfer = 1u,
		Conference = 2u
	}

	public enum LogEventType
	{
		Add = 0,
		Change = 1,
		Delete = 2
	}

	public enum MobilePresenceState
	{
		Missing = 0,
		Active = 1,
		Inactive = 2
	}

	/// <summary>
	/// Day through Rest are 1 to 4, and the second set repeats that order at 5 to 8.
	/// </summary>
	public enum NightServiceModes
	{
		Unknown = 0,
		Day = 1,
		Night = 2,
		Mignight = 3,
		Rest = 4,
		Day2 = 5,
		Night2 = 6,
		Midnight2 = 7,
		Rest2 = 8
	}

	public enum PagingType
	{
		Internal = 1,
		External = 2,
		Combined = 3
	}

	public enum ParkOrbitState
	{
		Initial = 0,
		Unhold = 1,
		Disconnected = 2,
		Used = 16
	}

	public enum PbxType
	{
		SV8100 = 0,
		UX5000 = 1,
		Japan = 2,
		Europe = 3,
		Australia = 4,
		Cisco = 5,
		SL1100 = 6,
		SL_Europe = 7,
		SL_Other = 8
	}

	public enum PhoneButtonModes
	{
		Dummy = 1,
		CallButton = 2,
		Feature = 4,
		Keypad = 8,
		Local = 16,
		Display = 32
	}

	public enum PhoneButtonStates
	{
		Up = 1,
		Down = 2
	}

	public enum PhonePrivilege
	{
		Monitor = 1,
		Owner = 2
	}

	public enum PhoneStates
	{
		Other = 1,
		Connected = 2,
		Disconnected = 4,
		Owner = 8,
		Monitors = 16,
		Display = 32,
		Lamp = 64,
		RingMode = 128,
		RingVolume = 256,
		HandsetHookswitch = 512,
		HandsetVolume = 1024,
		HandsetGain = 2048,
		SpeakerHookswitch = 4096,
		SpeakerVolume = 8192,
		SpeakerGain = 16384,
		HeadsetHookswitch = 32768,
		HeadsetVolume = 65536,
		HeadsetGain = 131072,
		Suspend = 262144,
		Resume = 524288,
		DevSpecific = 1048576,
		Reinit = 2097152
	}
}
