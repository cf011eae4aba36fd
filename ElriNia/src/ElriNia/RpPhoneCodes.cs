/*
 * Declares the enumerated constants shared across the telephony code: PBX and terminal types,
 * night-service and paging modes, button, ring and presence states, user modes and XML error
 * codes. Most values are explicit or follow declaration order, so a member's number changes if
 * members before it are reordered or inserted.
 */
namespace ElriNia
{
    #region Enumerated Constant Types

    public enum MailboxType { Group, Personal }

    public enum PbxType
    {
        /// <summary>
        /// The first ten members take 0 to 9 by position, so Generic = 10 continues the sequence
        /// without a gap.
        /// </summary>
        SV8100, SV9100, UX5000, Japan, Europe, Australia, Cisco, SL1100, SL_Europe, SL_Other,
        // Members the CTI server (053) uses.
        Generic = 10,
        CiscoCallM = 11,
        CS1K = 12,
        ACSLinux = 13,
        Slinux = 14,
        TMW = 15,
        CALTETIX_P10 = 16,
        CiscoTapi = 17,
        Cygnus = 18,
        CALTETIX = 19,
        XmlPro = 20,
        IpStandard = 21,
        StarPlus = 22,
        // Members the client (075) uses: SIP line proxy types sort after all others.
        SipLineProxy = 23,
        archtel = 24,
        // Members the service configuration tool (040) uses.
        AlcatelOmni = 25, ShoreTel = 26,
    }

    public enum NightServiceModes
    {
        /// <summary>
        /// Unknown is 0, and the second set of modes repeats the first four at 5 to 8, so each is
        /// its counterpart plus 4; for example Day2 = Day (1) + 4 = 5.
        /// </summary>
        Unknown = 0, Day = 1, Night = 2, Mignight = 3, Rest = 4,
        Day2 = 5, Night2 = 6, Midnight2 = 7, Rest2 = 8,
        // Members the CTI server (053) uses.
        Extn = 9,
    }

    public enum MobilePresenceState { Missing, Active, Inactive,
    // Members the CTI server (053) uses.
    Configured = 3,
}

    public enum MoHSource { System, BackgroundMusic, AciPort }

    public enum MsgPlaybackOrder { FIFO, LIFO }

    /// <summary>
    /// Values start at 1 and skip 4, running 1 to 3 and then 5 to 7.
    /// </summary>
    public enum PagingType { Internal = 1, External = 2, Combined = 3,
    // Members the CTI server (053) uses.
    PaGroup = 5,
    PaCustom = 6,
    ExtFlex = 7,
}

    public enum PhoneButtonModes
    {
        /// <summary>
        /// Each mode is a single bit, so modes can be combined; for example Feature | Keypad =
        /// 0x000C.
        /// </summary>
        Dummy = 0x0001, CallButton = 0x0002, Feature = 0x0004,
        Keypad = 0x0008, Local = 0x0010, Display = 0x0020
    }

    public enum PhoneButtonStates { Up = 1, Down = 2 }

    public enum PhonePrivilege { Monitor = 1, Owner = 2 }

    /// <summary>
    /// None = 0 sits beside the single-bit values 1, 2 and 4, so Internal | Alarm = 5 stays
    /// distinct from either one alone.
    /// </summary>
    public enum RingTypes { None = 0, Internal = 1, External = 2, Alarm = 4 }

    /// <summary>
    /// Each value times 8 gives the seconds in its name: Seconds24 = 3, and 3 × 8 = 24.
    /// </summary>
    public enum SkipStep { Seconds8 = 1, Seconds16 = 2, Seconds24 = 3, Seconds32 = 4, Seconds40 = 5 }

    public enum SvrTypes { Disable, STUN, TURN }

    public enum SystemMode { PlugNPlay, Auto, Manual }

    public enum TerminalType
    {
        /// <summary>
        /// Unknown is -1, outside the 0 to 8 range of the other members.
        /// </summary>
        Terminal = 0, SoftPhone = 1, Wireless = 2, Cti = 3, Gateway = 4, Line = 5, Ums = 6, Unknown = -1,
        // Members the CTI server (053) uses.
        Desktop = 7,
        Suite = 8,
    }

    public enum UcClientStates { Out, Active, Inactive }

    public enum UcDndModes { DndOff, DndExternal, DndInternal, DndTransfer, DndAll }

    public enum UcForwardState
    {
        /// <summary>
        /// The first six members take 0 to 5 by position; the named combinations continue at 6 to
        /// 8.
        /// </summary>
        NoForward, ForwardBothRing, ForwardNoAnswer, ForwardAll, ForwardBNA, ForwardBusy,
        // Members the CTI server (053) uses.
        F_INTERNAL_AND_EXTERNAL = 6,
        F_INTERNAL_AND_EXTERNAL_BUSY = 7,
        F_INTERNAL_AND_EXTERNAL_NOANSWER = 8,
    }

    public enum UcLicenseLevel { Softphone, Deskset, Both }

    public enum UcPresenceStates
    {
        InTheOffice = 0, OnVacation = 1, BusinessTravel = 2, InMeeting = 3, OutToLunch = 4,
        Sick = 5, GoneForTheDay = 6, OutOfOffice = 7, Unavailable = 8,
        UserDefined1 = 9, UserDefined2 = 10, UserDefined3 = 11, UserDefined4 = 12,
        /// <summary>
        /// Inactive = 64 sits apart from the consecutive run of 0 to 13.
        /// </summary>
        Unknown = 13, Inactive = 64
    }

    public enum UserMode { Attendant, Assistant, Admin,
    // Members the CTI server (053) uses.
    Standard = 3,
}

    /// <summary>
    /// There are only four members; the fourth, value 3, is Last rather than a fourth week.
    /// </summary>
    public enum WeekOfMonth { First, Second, Third, Last }

    public enum XmlErrors
    {
        /// <summary>
        /// Codes are grouped by hundreds (100–114, 201–206 and 301–309), with NoError = 0.
        /// </summary>
        NoError = 0,
        Prologue = 100, MissingStart = 101, MissingEnd = 102, MissingEqual = 103,
        MissingQuote = 104, MismatchEnd = 105, BadAttribute = 106, BadElement = 107,
        BadAxis = 108, BadMethod = 109, ResponseOverflow = 110, DuplicateAxis = 111,
        InvalidBlock = 112, NoPermission = 113, ServerBusy = 114,
        TooShort = 201, TooLong = 202, InvalidText = 203, OutOfRange = 204,
        InvalidExpression = 205, InvalidSelection = 206,
        InvalidValue = 301, StringLengthError = 302, DuplicateEntry = 303, AxisIllegal = 304,
        AxisOutOfRange = 305, NoSystemAccess = 306, UnableToDeleteSlot = 307, SlotEmpty = 308,
        CardBusy = 309
    }

    #endregion
}
