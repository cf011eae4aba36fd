/*
 * Defines the shared enumerations that the rest of the namespace uses to describe ACD agent
 * status, phone button identity and behaviour, and telephony call data. Nothing here runs; each
 * enum only fixes a set of numeric codes, so the numbers are the contract: changing an existing
 * value changes what any stored, logged or transmitted number means. Several enums are bit sets
 * marked [Flags] and are combined with | and tested with &. Others list single-bit values without
 * the attribute and are meant to be compared one value at a time.
 */
#region Using directives

using System;

#endregion

namespace ElriNia
{
    #region Enums


    /// <summary>
    /// Ordinals run from Ready = 0 to Emergency = 6 in declaration order, so inserting or
    /// reordering members renumbers every later state.
    /// </summary>
    public enum AcdAgentStates
    {
        Ready,
        Out,
        OffDuty,
        WrapUp,
        Busy,
        NonAcd,
        Emergency,
    }

    /// <summary>
    /// Each member has its own bit, so one value can carry several buttons at once: Login | Wrapup
    /// is 1 + 4 = 5, and None (0) means no button is set.
    /// </summary>
    [Flags]
    public enum AcdButtons
    {
        None = 0,
        Login = 1,
        OffDuty = 2,
        Wrapup = 4,
        Emergency = 8,
    }

    /// <summary>
    /// No explicit values are given: EmgCall is 0 and Revert is 5, so order matters for any code
    /// that stores or compares the numbers.
    /// </summary>
    public enum AcdEmergencyModes
    {
        EmgCall,
        BargeIn,
        Idle,
        Monitor,
        Conference,
        Revert,
    }

    /// <summary>
    /// Stored as uint because every code has the high bit 0x80000000 set, which does not fit in a
    /// positive int. Each member is an offset from Unassigned, and the trailing comment gives the
    /// resulting hex value, for example Dss = 0x80000000 + 1 = 0x80000001.
    /// </summary>
    public enum ButtonFunctions : uint
    {
        Unassigned = 0x80000000, //80000000
        Dss = Unassigned + 1,  //80000001
        MicKey = Unassigned + 2,  //80000002
        DndKey = Unassigned + 3,  //80000003
        BgmKey = Unassigned + 4,  //80000004
        Headset = Unassigned + 5,  //80000005
        Transfer = Unassigned + 6,  //80000006
        Conference = Unassigned + 7, //80000007
        CallHistory = Unassigned + 8, //80000008
        NightSvc = Unassigned + 9, //80000009
        FwdImmed = Unassigned + 10, //8000000A
        FwdBusy = Unassigned + 11, //8000000B
        FwdNoAns = Unassigned + 12, //8000000C
        FwdBNA = Unassigned + 13, //8000000D
        FwdBothRing = Unassigned + 14, //8000000E
        FollowMe = Unassigned + 15, //8000000F
        /// <summary>
        /// Members named UnusedNN take codes in the sequence; because every member is an explicit
        /// offset from Unassigned, deleting or moving one does not shift the codes of its
        /// neighbours.
        /// </summary>
        Unused1 = Unassigned + 16, //80000010
        Unused2 = Unassigned + 17, //80000011
        TextMsg = Unassigned + 18, //80000012
        ExtPage = Unassigned + 19, //80000013
        ExtAllPage = Unassigned + 20, //80000014
        IntPage = Unassigned + 21, //80000015
        IntAllPage = Unassigned + 22, //80000016
        PrivacyRls = Unassigned + 23, //80000017
        PickupOwn = Unassigned + 24, //80000018
        PickupAny = Unassigned + 25, //80000019
        PickupSpec = Unassigned + 26, //8000001A
        CommonAbbr = Unassigned + 27, //8000001B
        GroupAbbr = Unassigned + 28, //8000001C
        RepeatDial = Unassigned + 29, //8000001D
        SavedRedial = Unassigned + 30, //8000001E
        MemoDial = Unassigned + 31, //8000001F
        Unused20 = Unassigned + 32, //80000020
        CallWaiting = Unassigned + 33, //80000021
        BargeIn = Unassigned + 34, //80000022
        CampOn = Unassigned + 35, //80000023
        StepCall = Unassigned + 36, //80000024
        DndOverride = Unassigned + 37, //80000025
        MsgWaiting = Unassigned + 38, //80000026
        RoomMonitor = Unassigned + 39, //80000027
        TransmitCut = Unassigned + 40, //80000028
        Buzzer = Unassigned + 41, //80000029
        BossFwd = Unassigned + 42, //8000002A
        SeriesCall = Unassigned + 43, //8000002B
        Hold = Unassigned + 44, //8000002C
        ExcHold = Unassigned + 45, //8000002D
        HuntWdraw = Unassigned + 46, //8000002E
        RevVOver = Unassigned + 47, //8000002F
        VoiceOver = Unassigned + 48, //80000030
        Redirect = Unassigned + 49, //80000031
        AcctCode = Unassigned + 50, //80000032
        GenRelay = Unassigned + 51, //80000033
        VrsMsgIRG = Unassigned + 52, //80000034
        WaitMsg = Unassigned + 53, //80000035
        ExtFwdByDP = Unassigned + 54, //80000036
        NameChange = Unassigned + 55, //80000037
        PresenceA = Unassigned + 56, //80000038
        PresenceB = Unassigned + 57, //80000039
        FwdImmGrp = Unassigned + 58, //8000003A
        FwdRnaGrp = Unassigned + 59, //8000003B
        FwdDndGrp = Unassigned + 60, //8000003C
        Unused3D = Unassigned + 61, //8000003D
        Unused3E = Unassigned + 62, //8000003E
        CliRestrict = Unassigned + 63, //8000003F
        Unused40 = Unassigned + 64, //80000040
        Unused41 = Unassigned + 65, //80000041
        CtiConn = Unassigned + 66, //80000042
        Unused43 = Unassigned + 67, //80000043
        Unused44 = Unassigned + 68, //80000044
        Unused45 = Unassigned + 69, //80000045
        Unused46 = Unassigned + 70, //80000046
        Unused47 = Unassigned + 71, //80000047
        KeyPadFac = Unassigned + 72, //80000048
        KeyPadHold = Unassigned + 73, //80000049
        KeyPadRetv = Unassigned + 74, //8000004A
        KeyPadConf = Unassigned + 75, //8000004B
        TollRestrict = Unassigned + 76, //8000004C
        VMailMsg = Unassigned + 77, //8000004D
        ConvRecord = Unassigned + 78, //8000004E
        AuotAttend = Unassigned + 79, //8000004F
        TandemRing = Unassigned + 80, //80000050
        FwdLine = Unassigned + 81, //80000051
        IpCallLog = Unassigned + 82, //80000052
        RecordFunc = Unassigned + 83, //80000053
        LineDrop = Unassigned + 84, //80000054
        DirDialing = Unassigned + 85, //80000055
        CallRefuse = Unassigned + 86, //80000056
        CliRefuse = Unassigned + 87, //80000057
        DdiModeChg = Unassigned + 88, //80000058
        DoNotCall = Unassigned + 89, //80000059
        DncData = Unassigned + 90, //8000005A
        LiveMon = Unassigned + 91, //8000005B
        /// <summary>
        /// A second block starts here. 0x80000100 equals Unassigned + 256, so LineKey = Unassigned
        /// + 257 lands on 0x80000101, and the block rises by one per member up to AcdQCheck at
        /// 0x80000113. Codes 0x8000005C to 0x800000FF belong to no member.
        /// </summary>
        Unused100 = 0x80000100, //80000100
        LineKey = Unassigned + 257, //80000101
        TrunkGrp = Unassigned + 258, //80000102
        VirtExt = Unassigned + 259, //80000103
        ParkHold = Unassigned + 260, //80000104
        LoopKey = Unassigned + 261, //80000105
        NetTrunk = Unassigned + 262, //80000106
        StationPark = Unassigned + 263, //80000107
        CapKey = Unassigned + 264, //80000108
        Unused109 = Unassigned + 265, //80000109
        AcdLogin = Unassigned + 266, //8000010A
        Unused10B = Unassigned + 267, //8000010B
        EmgCall = Unassigned + 268, //8000010C
        AcdOffDuty = Unassigned + 269, //8000010D
        AcdWorkEnd = Unassigned + 270, //8000010E
        AcdMonitor = Unassigned + 271, //8000010F
        AcdWaiting = Unassigned + 272, //80000110
        AcdWrapup = Unassigned + 273, //80000111
        AcdOverflow = Unassigned + 274, //80000112
        AcdQCheck = Unassigned + 275, //80000113
    }

    /// <summary>
    /// Physical key codes. Dialpad digits map to their own value (Dialpad7 = 7), and Asterisk and
    /// Pound follow at 0x0A and 0x0B.
    /// </summary>
    public enum ButtonIds
    {
        Dialpad0 = 0x00,
        Dialpad1 = 0x01,
        Dialpad2 = 0x02,
        Dialpad3 = 0x03,
        Dialpad4 = 0x04,
        Dialpad5 = 0x05,
        Dialpad6 = 0x06,
        Dialpad7 = 0x07,
        Dialpad8 = 0x08,
        Dialpad9 = 0x09,
        Asterisk = 0x0A,
        Pound = 0x0B,
        /// <summary>
        /// Function keys start just past FKeyOffset = 0x10. The values 0x1D, 0x1E and 0x21 to 0x27
        /// belong to no member, so casting one of them gives an unnamed ButtonIds value.
        /// </summary>
        FKeyOffset = 0x10,
        Transfer = 0x11,
        Redial = 0x12,
        Conf = 0x13,
        Hold = 0x14,
        HookFlash = 0x15,
        Feature = 0x16,
        Answer = 0x17,
        Speaker = 0x18,
        Call2 = 0x19,
        Mic = 0x1A,
        Msg = 0x1B,
        Dir = 0x1c,
        VolDown = 0x1F,
        VolUp = 0x20,
        Page = 0x28,
        Protect = 0x29,
        Menu = 0x2a,
        Clear = 0x2b,
        Enter = 0x2c,
        Up = 0x2d,
        Down = 0x2e,
        Left = 0x2f,
        Right = 0x30,
        /// <summary>
        /// Line, option and DSS keys form one unbroken run: LineKey n is 0x30 + n (LineKey12 =
        /// 0x3c), OptKey n is 0x48 + n (OptKey1 = 0x49), and DSSKey n is 0x58 + n (DSSKey60 =
        /// 0x94).
        /// </summary>
        LineKey1 = 0x31,
        LineKey2 = 0x32,
        LineKey3 = 0x33,
        LineKey4 = 0x34,
        LineKey5 = 0x35,
        LineKey6 = 0x36,
        LineKey7 = 0x37,
        LineKey8 = 0x38,
        LineKey9 = 0x39,
        LineKey10 = 0x3a,
        LineKey11 = 0x3b,
        LineKey12 = 0x3c,
        LineKey13 = 0x3d,
        LineKey14 = 0x3e,
        LineKey15 = 0x3f,
        LineKey16 = 0x40,
        LineKey17 = 0x41,
        LineKey18 = 0x42,
        LineKey19 = 0x43,
        LineKey20 = 0x44,
        LineKey21 = 0x45,
        LineKey22 = 0x46,
        LineKey23 = 0x47,
        LineKey24 = 0x48,
        OptKey1 = 0x49,
        OptKey2 = 0x4a,
        OptKey3 = 0x4b,
        OptKey4 = 0x4c,
        OptKey5 = 0x4d,
        OptKey6 = 0x4e,
        OptKey7 = 0x4f,
        OptKey8 = 0x50,
        OptKey9 = 0x51,
        OptKey10 = 0x52,
        OptKey11 = 0x53,
        OptKey12 = 0x54,
        OptKey13 = 0x55,
        OptKey14 = 0x56,
        OptKey15 = 0x57,
        OptKey16 = 0x58,
        DSSKey1 = 0x59,
        DSSKey2 = 0x5a,
        DSSKey3 = 0x5b,
        DSSKey4 = 0x5c,
        DSSKey5 = 0x5d,
        DSSKey6 = 0x5e,
        DSSKey7 = 0x5f,
        DSSKey8 = 0x60,
        DSSKey9 = 0x61,
        DSSKey10 = 0x62,
        DSSKey11 = 0x63,
        DSSKey12 = 0x64,
        DSSKey13 = 0x65,
        DSSKey14 = 0x66,
        DSSKey15 = 0x67,
        DSSKey16 = 0x68,
        DSSKey17 = 0x69,
        DSSKey18 = 0x6a,
        DSSKey19 = 0x6b,
        DSSKey20 = 0x6c,
        DSSKey21 = 0x6d,
        DSSKey22 = 0x6e,
        DSSKey23 = 0x6f,
        DSSKey24 = 0x70,
        DSSKey25 = 0x71,
        DSSKey26 = 0x72,
        DSSKey27 = 0x73,
        DSSKey28 = 0x74,
        DSSKey29 = 0x75,
        DSSKey30 = 0x76,
        DSSKey31 = 0x77,
        DSSKey32 = 0x78,
        DSSKey33 = 0x79,
        DSSKey34 = 0x7a,
        DSSKey35 = 0x7b,
        DSSKey36 = 0x7c,
        DSSKey37 = 0x7d,
        DSSKey38 = 0x7e,
        DSSKey39 = 0x7f,
        DSSKey40 = 0x80,
        DSSKey41 = 0x81,
        DSSKey42 = 0x82,
        DSSKey43 = 0x83,
        DSSKey44 = 0x84,
        DSSKey45 = 0x85,
        DSSKey46 = 0x86,
        DSSKey47 = 0x87,
        DSSKey48 = 0x88,
        DSSKey49 = 0x89,
        DSSKey50 = 0x8a,
        DSSKey51 = 0x8b,
        DSSKey52 = 0x8c,
        DSSKey53 = 0x8d,
        DSSKey54 = 0x8e,
        DSSKey55 = 0x8f,
        DSSKey56 = 0x90,
        DSSKey57 = 0x91,
        DSSKey58 = 0x92,
        DSSKey59 = 0x93,
        DSSKey60 = 0x94,
        /// <summary>
        /// Soft keys jump to a separate range that ends at 0x100, followed by Help and Exit; the
        /// hook and BigLed entries sit apart in the 0x200 block.
        /// </summary>
        SoftKey1 = 0xfd,
        SoftKey2 = 0xfe,
        SoftKey3 = 0xff,
        SoftKey4 = 0x100,
        Help = 0x101,
        Exit = 0x102,
        HookSwitch = 0x200,
        HookOff = 0x201,
        HookOn = 0x202,
        BigLed = 0x203,
    }

    /// <summary>
    /// The values are single bits but the enum has no [Flags] attribute, so combining them with |
    /// gives a number that matches no named member.
    /// </summary>
    public enum ButtonModes
    {
        Dummy = 0x01,
        Call = 0x02,
        Feature = 0x04,
        Keypad = 0x08,
        Local = 0x10,
        Display = 0x20,
    }

    /// <summary>
    /// DownAndUp is the union of the two bits, 1 | 2 = 3, so a test with &amp; Down or &amp; Up is
    /// also true for it.
    /// </summary>
    public enum ButtonStates
    {
        Down = 0x01,
        Up = 0x02,
        DownAndUp = Down | Up,
    }

    /// <summary>
    /// Plain sequential codes from 0 to 7; each value names one type, and they are not combined.
    /// </summary>
    public enum ButtonTypes
    {
        Other = 0x00,
        OneTouchInternal = 0x01,
        OneTouchExternal = 0x02,
        CO = 0x03,
        CAP = 0x04,
        SIE_CAR = 0x05,
        TrunkGroup = 0x06,
        RouteAdvance = 0x07,
    }

    /// <summary>
    /// Declared as uint because the top flag, SetCallData, is 0x80000000. A capability mask is
    /// built by OR-ing members, such as Answer | Drop = 0x04 + 0x80 = 0x84.
    /// </summary>
    [Flags]
    public enum CallFeatures : uint
    {
        None = 0,
        Accept = 0x00000001,
        AddToConference = 0x00000002,
        Answer = 0x00000004,
        BlindTransfer = 0x00000008,
        CompleteCall = 0x00000010,
        CompleteTransfer = 0x00000020,
        Dial = 0x00000040,
        Drop = 0x00000080,
        GatherDigits = 0x00000100,
        GenreateDigits = 0x00000200,
        GenerateTone = 0x00000400,
        Hold = 0x00000800,
        MonitorDigits = 0x00001000,
        MonitorMedia = 0x00002000,
        MonitorTones = 0x00004000,
        Park = 0x00008000,
        PrepareAddConf = 0x00010000,
        Redirect = 0x00020000,
        RemoveFromConf = 0x00040000,
        SecureCall = 0x00080000,
        SendUserUser = 0x00100000,
        SetCallParams = 0x00200000,
        SetMediaControl = 0x00400000,
        SetTerminal = 0x00800000,
        SetupConf = 0x01000000,
        SetupTransfer = 0x02000000,
        SwapHold = 0x04000000,
        Unhold = 0x08000000,
        ReleaseUserUser = 0x10000000,
        SetTreatment = 0x20000000,
        SetQos = 0x40000000,
        SetCallData = 0x80000000,
    }

    /// <summary>
    /// Each bit marks one kind of call information, and several can be set in one value, for
    /// example CallerId | CalledId = 0x18000.
    /// </summary>
    [Flags]
    public enum CallInfoStates
    {
        Other = 0x01,
        DevSpecific = 0x02,
        BearerMode = 0x04,
        Rate = 0x08,
        MediaMode = 0x10,
        AppSpecific = 0x20,
        CallId = 0x40,
        RelatedCallId = 0x80,
        Origin = 0x100,
        Reason = 0x200,
        CompletionId = 0x400,
        NumOwnerIncr = 0x0800,
        NumOwnerDecr = 0x1000,
        NumMonitors = 0x2000,
        Trunk = 0x4000,
        CallerId = 0x8000,
        CalledId = 0x10000,
        ConnectedId = 0x20000,
        RedirectionId = 0x40000,
        RedirectingId = 0x80000,
        Display = 0x100000,
        UserUserInfo = 0x200000,
        HighLevelComp = 0x400000,
        LowLevelComp = 0x800000,
        ChargingInfo = 0x1000000,
        Terminal = 0x02000000,
        DialParams = 0x04000000,
        MonitorModes = 0x08000000,
    }

    /// <summary>
    /// Bit 0x08 is not assigned, so Unknown starts at 0x10; None (0) is the empty set.
    /// </summary>
    [Flags]
    public enum CallOrigins
    {
        None = 0x00,
        Outbound = 0x01,
        Internal = 0x02,
        External = 0x04,
        Unknown = 0x10,
        Unavail = 0x20,
        Conference = 0x40,
        Inbound = 0x80,
    }

    /// <summary>
    /// uint is needed for BreakIn at 0x80000000. Bits 0x2000 through 0x20000000 are unassigned, so
    /// the two break-in flags sit alone at the top of the word.
    /// </summary>
    [Flags]
    public enum CallReasons : uint
    {
        None = 0x00,
        Direct = 0x01,
        FwdBusy = 0x02,
        FwdNoAnswer = 0x04,
        FwdUncond = 0x08,
        Pickup = 0x10,
        Unpark = 0x20,
        Redirect = 0x40,
        CallCompletion = 0x80,
        Transfer = 0x100,
        Reminder = 0x200,
        Unknown = 0x400,
        Unavail = 0x800,
        Intrude = 0x1000,
        BreakInMonitor = 0x40000000,
        BreakIn = 0x80000000,
    }

    /// <summary>
    /// Each defined state is one bit, yet the enum is not marked [Flags], and Undefined is -1,
    /// which has every bit set. An &amp; test against Undefined is therefore true for any state, so
    /// compare states with ==. The values skip from Unknown (0x8000) to ParkHold (0x00100000).
    /// </summary>
    public enum CallStates
    {
        Undefined = -1,
        Idle = 0x01,
        Offering = 0x02,
        Accepted = 0x04,
        Dialtone = 0x08,
        Dialing = 0x10,
        Ringback = 0x20,
        Busy = 0x40,
        SpecialInfo = 0x80,
        Connected = 0x100,
        Proceeding = 0x200,
        OnHold = 0x400,
        Conferenced = 0x800,
        OnHoldPendConf = 0x1000,
        OnHoldPendTransfer = 0x2000,
        Disconnected = 0x4000,
        Unknown = 0x8000,
        ParkHold = 0x00100000,
        ParkRecall = 0x00200000,
        ParkIdle = 0x00400000,
        VoiceOver = 0x00800000,
    }

    /// <summary>
    /// Single-bit codes from 1 to 8, without [Flags].
    /// </summary>
    public enum CompletionCodes
    {
        CampOn = 0x01,
        Callback = 0x02,
        BargeIn = 0x04,
        MsgWaiting = 0x08,
    }

    /// <summary>
    /// Single-bit codes from 0x01 to 0x10, without [Flags].
    /// </summary>
    public enum ConnectedModes
    {
        Active = 0x01,
        Inactive = 0x02,
        ActiveHeld = 0x04,
        InactiveHeld = 0x08,
        Confirmed = 0x10,
    }

    /// <summary>
    /// Each value equals the country's international calling code, so the number itself, not the
    /// ordinal, identifies the country.
    /// </summary>
    public enum CountryCodes
    {
        UnitedStates = 1,
        UnitedKingdom = 44,
        Mexico = 52,
        Australia = 61,
        NewZealand = 64,
        Japan = 81,
    }

    #endregion Enums
}
