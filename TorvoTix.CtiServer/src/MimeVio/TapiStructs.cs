/*
 * Gives managed shapes to the telephony API's message IDs, option values and data blocks, so the
 * line and phone wrappers can marshal them to and from Tapi32. Reference-type blocks such as
 * VarString, CallInfo and the caps and status classes reach native code as a pointer to a buffer
 * that the API fills. The caller sets dwTotalSize, and the API reports dwNeededSize and
 * dwUsedSize; when dwNeededSize exceeds dwTotalSize, the caller must retry with a larger buffer.
 * DialParams, LineForward and ProviderEntry are value types, either embedded inline in a larger
 * block or read as array items from its variable part.
 */
using System;
using System.Runtime.InteropServices;

namespace MimeVio
{
    // The TAPI 2.x structures and enumerations that the line and phone wrappers pass to Tapi32.
    // Field order and sizes follow the native TAPI 2.x layouts (every DW field is a 32-bit
    // DWORD); the variable part of each structure follows its fixed part in the same buffer and
    // is found through the Size/Offset pairs.

    #region << Enumerations >>
    /// <summary>LINE_* and PHONE_* message identifiers (TapiConstants.LineMsg*/PhoneMsg*).</summary>
    public enum HandleMessage
    {
        /// <summary>
        /// Line and phone messages share one numbering, 0 through 26, so the dwMessageID of a
        /// TapiMessage can be cast straight to this enum and switched on.
        /// </summary>
        LINE_ADDRESSSTATE = 0,
        LINE_CALLINFO = 1,
        LINE_CALLSTATE = 2,
        LINE_CLOSE = 3,
        LINE_DEVSPECIFIC = 4,
        LINE_DEVSPECIFICFEATURE = 5,
        LINE_GATHERDIGITS = 6,
        LINE_GENERATE = 7,
        /// <summary>
        /// LINE_LINEDEVSTATE and LINE_DEVSTATE both equal 8. Enum.ToString on the value 8 may print
        /// either name, so compare values and not names.
        /// </summary>
        LINE_LINEDEVSTATE = 8,
        LINE_DEVSTATE = 8,
        LINE_MONITORDIGITS = 9,
        LINE_MONITORMEDIA = 10,
        LINE_MONITORTONE = 11,
        LINE_REPLY = 12,
        LINE_REQUEST = 13,
        /// <summary>
        /// Phone messages begin at 14 but do not form a separate block. Line messages resume at 19,
        /// interleaved with PHONE_CREATE and PHONE_REMOVE.
        /// </summary>
        PHONE_BUTTON = 14,
        PHONE_CLOSE = 15,
        PHONE_DEVSPECIFIC = 16,
        PHONE_REPLY = 17,
        PHONE_STATE = 18,
        LINE_CREATE = 19,
        PHONE_CREATE = 20,
        LINE_AGENTSPECIFIC = 21,
        LINE_AGENTSTATUS = 22,
        LINE_NEWCALL = 23,
        LINE_PROXYREQUEST = 24,
        LINE_REMOVE = 25,
        PHONE_REMOVE = 26,
    }

    /// <summary>STRINGFORMAT_* values of the dwStringFormat fields.</summary>
    public enum StringFormat
    {
        /// <summary>
        /// Says how to read the bytes at a string's offset: ASCII uses one byte per character,
        /// UNICODE uses two, and BINARY is not text at all. The values start at 1, so a zeroed
        /// dwStringFormat matches no member.
        /// </summary>
        ASCII = 1,
        DBCS = 2,
        UNICODE = 3,
        BINARY = 4,
    }

    /// <summary>PHONEBUTTONFUNCTION_* values of a button's dwButtonFunction.</summary>
    public enum PhoneButtonFunctions
    {
        /// <summary>
        /// Unknown is 0, so a zero-filled dwButtonFunction reads as Unknown and not as None.
        /// </summary>
        Unknown = 0,
        Conference = 1,
        Transfer = 2,
        Drop = 3,
        Hold = 4,
        Recall = 5,
        Disconnect = 6,
        Connect = 7,
        MsgWaitOn = 8,
        MsgWaitOff = 9,
        SelectRing = 10,
        AbbrevDial = 11,
        Forward = 12,
        Pickup = 13,
        RingAgain = 14,
        Park = 15,
        Reject = 16,
        Redirect = 17,
        Mute = 18,
        VolumeUp = 19,
        VolumeDown = 20,
        SpeakerOn = 21,
        SpeakerOff = 22,
        Flash = 23,
        DataOn = 24,
        DataOff = 25,
        DoNotDisturb = 26,
        Intercom = 27,
        BridgedApp = 28,
        Busy = 29,
        CallApp = 30,
        DateTime = 31,
        Directory = 32,
        Cover = 33,
        CallId = 34,
        LastNum = 35,
        NightSrv = 36,
        SendCalls = 37,
        MsgIndicator = 38,
        RepDial = 39,
        SetRepDial = 40,
        SystemSpeed = 41,
        StationSpeed = 42,
        CampOn = 43,
        SaveRepeat = 44,
        QueueCall = 45,
        /// <summary>
        /// None is an ordinary value, 46, separate from Unknown at 0.
        /// </summary>
        None = 46,
        Send = 47,
    }

    /// <summary>
    /// Values of LineCallParams.dwAddressMode. With 1, dwAddressID picks the originating address;
    /// with 2, an address string is supplied instead.
    /// </summary>
    public enum LineAddressMode
    {
        LINEADDRESSMODE_ADDRESSID = 1,
        LINEADDRESSMODE_DIALABLEADDR = 2,
    }

    /// <summary>
    /// Each member is a separate bit (1, 2, 4, 8, 16), so selections can be OR-ed. For example,
    /// LINECALLSELECT_LINE | LINECALLSELECT_ADDRESS is 3.
    /// </summary>
    public enum LineCallSelect
    {
        LINECALLSELECT_LINE = 1,
        LINECALLSELECT_ADDRESS = 2,
        LINECALLSELECT_CALL = 4,
        LINECALLSELECT_DEVICEID = 8,
        LINECALLSELECT_CALLID = 16,
    }

    /// <summary>
    /// The first three members are alternatives, not bits: 3 is an option of its own and not
    /// USEHIDDENWINDOW | USEEVENT. Only CALLHUBTRACKING, the top bit, is meant to be OR-ed onto one
    /// of them.
    /// </summary>
    public enum LineInitializeOptionsMask
    {
        LINEINITIALIZEEXOPTION_USEHIDDENWINDOW = 1,
        LINEINITIALIZEEXOPTION_USEEVENT = 2,
        LINEINITIALIZEEXOPTION_USECOMPLETIONPORT = 3,
        /// <summary>
        /// 0x80000000 is above int.MaxValue, so the unchecked cast wraps it to int.MinValue. The
        /// bit pattern passed to native code stays the same.
        /// </summary>
        LINEINITIALIZEEXOPTION_CALLHUBTRACKING = unchecked((int)0x80000000),
    }
    #endregion

    #region << Structures >>
    /// <summary>LINEMESSAGE, as lineGetMessage hands it out.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class TapiMessage
    {
        /// <summary>
        /// hDevice and dwMessageID stay 32-bit while the four fields after them are IntPtr. The
        /// block is therefore 4 + 4 + 4 × 4 = 24 bytes in a 32-bit process and 8 + 4 × 8 = 40 bytes
        /// in a 64-bit one.
        /// </summary>
        public int hDevice;
        public int dwMessageID;
        public IntPtr dwCallbackInstance;
        /// <summary>
        /// What dwParam1 to dwParam3 hold depends on dwMessageID, read as a HandleMessage value.
        /// </summary>
        public IntPtr dwParam1;
        public IntPtr dwParam2;
        public IntPtr dwParam3;
    }

    /// <summary>LINEDIALPARAMS.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DialParams
    {
        /// <summary>
        /// A value type, so it is laid out inline inside LineCallParams, CallInfo and LineDevCaps
        /// rather than referenced. It is four ints, 16 bytes.
        /// </summary>
        public int dwDialPause;
        public int dwDialSpeed;
        public int dwDigitDuration;
        public int dwWaitForDialtone;
    }

    /// <summary>VARSTRING.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class VarString
    {
        /// <summary>
        /// Only the 24-byte header is declared. The caller marshals it into a larger buffer and
        /// sets dwTotalSize to that buffer's full size, which leaves the API room to append the
        /// string after the header.
        /// </summary>
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        public int dwStringFormat;
        /// <summary>
        /// The string is dwStringSize bytes long and starts dwStringOffset bytes from the start of
        /// this header, in the format named by dwStringFormat. An offset of 24 points just past the
        /// six header fields.
        /// </summary>
        public int dwStringSize;
        public int dwStringOffset;
    }

    /// <summary>LINECALLPARAMS (TAPI 2.x).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class LineCallParams
    {
        /// <summary>
        /// With no appended items, dwTotalSize is just the fixed part: 8 ints, a 16-byte DialParams
        /// and 32 more ints, giving 32 + 16 + 128 = 176 bytes.
        /// </summary>
        public int dwTotalSize;
        public int dwBearerMode;
        public int dwMinRate;
        public int dwMaxRate;
        public int dwMediaMode;
        public int dwCallParamFlags;
        /// <summary>
        /// Takes a LineAddressMode value, which decides whether dwAddressID is read.
        /// </summary>
        public int dwAddressMode;
        public int dwAddressID;
        /// <summary>
        /// Embedded by value, so it occupies 16 bytes between dwAddressID and dwOrigAddressSize.
        /// </summary>
        public DialParams DialParams;
        /// <summary>
        /// Each Size/Offset pair is zero when the item is absent. Offsets count from the start of
        /// this block, so every item must lie within dwTotalSize.
        /// </summary>
        public int dwOrigAddressSize;
        public int dwOrigAddressOffset;
        public int dwDisplayableAddressSize;
        public int dwDisplayableAddressOffset;
        public int dwCalledPartySize;
        public int dwCalledPartyOffset;
        public int dwCommentSize;
        public int dwCommentOffset;
        public int dwUserUserInfoSize;
        public int dwUserUserInfoOffset;
        public int dwHighLevelCompSize;
        public int dwHighLevelCompOffset;
        public int dwLowLevelCompSize;
        public int dwLowLevelCompOffset;
        public int dwDevSpecificSize;
        public int dwDevSpecificOffset;
        public int dwPredictiveAutoTransferStates;
        public int dwTargetAddressSize;
        public int dwTargetAddressOffset;
        public int dwSendingFlowspecSize;
        public int dwSendingFlowspecOffset;
        public int dwReceivingFlowspecSize;
        public int dwReceivingFlowspecOffset;
        public int dwDeviceClassSize;
        public int dwDeviceClassOffset;
        public int dwDeviceConfigSize;
        public int dwDeviceConfigOffset;
        public int dwCallDataSize;
        public int dwCallDataOffset;
        public int dwNoAnswerTimeout;
        public int dwCallingPartyIDSize;
        public int dwCallingPartyIDOffset;
    }

    /// <summary>LINECALLINFO (TAPI 2.x).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CallInfo
    {
        /// <summary>
        /// Filled by the API. Only the first dwUsedSize bytes are valid, and a dwNeededSize above
        /// dwTotalSize means the buffer was too small and the ID strings were left out.
        /// </summary>
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        /// <summary>
        /// A line handle held in 32 bits, as the native handles of this API are plain DWORDs.
        /// </summary>
        public int hLine;
        public int dwLineDeviceID;
        public int dwAddressID;
        public int dwBearerMode;
        public int dwRate;
        public int dwMediaMode;
        public int dwAppSpecific;
        public int dwCallID;
        public int dwRelatedCallID;
        public int dwCallParamFlags;
        public int dwCallStates;
        public int dwMonitorDigitModes;
        public int dwMonitorMediaModes;
        public DialParams DialParameters;
        public int dwOrigin;
        public int dwReason;
        public int dwCompletionID;
        public int dwNumOwners;
        public int dwNumMonitors;
        public int dwCountryCode;
        public int dwTrunk;
        /// <summary>
        /// Each party (caller, called, connected, redirection, redirecting) has the same group of
        /// five fields: a flags mask, then the number and the name as Size/Offset pairs.
        /// </summary>
        public int dwCallerIDFlags;
        public int dwCallerIDSize;
        public int dwCallerIDOffset;
        public int dwCallerIDNameSize;
        public int dwCallerIDNameOffset;
        public int dwCalledIDFlags;
        public int dwCalledIDSize;
        public int dwCalledIDOffset;
        public int dwCalledIDNameSize;
        public int dwCalledIDNameOffset;
        public int dwConnectedIDFlags;
        public int dwConnectedIDSize;
        public int dwConnectedIDOffset;
        public int dwConnectedIDNameSize;
        public int dwConnectedIDNameOffset;
        public int dwRedirectionIDFlags;
        public int dwRedirectionIDSize;
        public int dwRedirectionIDOffset;
        public int dwRedirectionIDNameSize;
        public int dwRedirectionIDNameOffset;
        public int dwRedirectingIDFlags;
        public int dwRedirectingIDSize;
        public int dwRedirectingIDOffset;
        public int dwRedirectingIDNameSize;
        public int dwRedirectingIDNameOffset;
        public int dwAppNameSize;
        public int dwAppNameOffset;
        public int dwDisplayableAddressSize;
        public int dwDisplayableAddressOffset;
        public int dwCalledPartySize;
        public int dwCalledPartyOffset;
        public int dwCommentSize;
        public int dwCommentOffset;
        public int dwDisplaySize;
        public int dwDisplayOffset;
        public int dwUserUserInfoSize;
        public int dwUserUserInfoOffset;
        public int dwHighLevelCompSize;
        public int dwHighLevelCompOffset;
        public int dwLowLevelCompSize;
        public int dwLowLevelCompOffset;
        public int dwChargingInfoSize;
        public int dwChargingInfoOffset;
        public int dwTerminalModesSize;
        public int dwTerminalModesOffset;
        public int dwDevSpecificSize;
        public int dwDevSpecificOffset;
        public int dwCallTreatment;
        public int dwCallDataSize;
        public int dwCallDataOffset;
        public int dwSendingFlowspecSize;
        public int dwSendingFlowspecOffset;
        public int dwReceivingFlowspecSize;
        public int dwReceivingFlowspecOffset;
    }

    /// <summary>LINECALLSTATUS (TAPI 2.x).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class LineCallStatus
    {
        /// <summary>
        /// dwCallState carries a single state bit. dwCallFeatures and dwCallFeatures2 are masks of
        /// the operations the call allows now.
        /// </summary>
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        public int dwCallState;
        public int dwCallStateMode;
        public int dwCallPrivilege;
        public int dwCallFeatures;
        public int dwDevSpecificSize;
        public int dwDevSpecificOffset;
        public int dwCallFeatures2;
        /// <summary>
        /// Eight 16-bit fields in the order of a Windows SYSTEMTIME, 8 × 2 = 16 bytes, closing the
        /// fixed part inline and not as a nested struct.
        /// </summary>
        public short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
    }

    /// <summary>LINEDEVCAPS (TAPI 2.x).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class LineDevCaps
    {
        /// <summary>
        /// When the buffer is too small the API still fills dwNeededSize, so a wrapper can size a
        /// second buffer from it.
        /// </summary>
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        public int dwProviderInfoSize;
        public int dwProviderInfoOffset;
        public int dwSwitchInfoSize;
        public int dwSwitchInfoOffset;
        public int dwPermanentLineID;
        public int dwLineNameSize;
        public int dwLineNameOffset;
        /// <summary>
        /// dwStringFormat applies to the provider, switch and line name strings of this block.
        /// </summary>
        public int dwStringFormat;
        public int dwAddressModes;
        public int dwNumAddresses;
        public int dwBearerModes;
        public int dwMaxRate;
        public int dwMediaModes;
        public int dwGenerateToneModes;
        public int dwGenerateToneMaxNumFreq;
        public int dwGenerateDigitModes;
        public int dwMonitorToneMaxNumFreq;
        public int dwMonitorToneMaxNumEntries;
        public int dwMonitorDigitModes;
        public int dwGatherDigitsMinTimeout;
        public int dwGatherDigitsMaxTimeout;
        public int dwMedCtlDigitMaxListSize;
        public int dwMedCtlMediaMaxListSize;
        public int dwMedCtlToneMaxListSize;
        public int dwMedCtlCallStateMaxListSize;
        public int dwDevCapFlags;
        public int dwMaxNumActiveCalls;
        public int dwAnswerMode;
        public int dwRingModes;
        public int dwLineStates;
        public int dwUUIAcceptSize;
        public int dwUUIAnswerSize;
        public int dwUUIMakeCallSize;
        public int dwUUIDropSize;
        public int dwUUISendUserUserInfoSize;
        public int dwUUICallInfoSize;
        /// <summary>
        /// Three inline DialParams, 48 bytes in all, giving the lowest, highest and default dialing
        /// parameters.
        /// </summary>
        public DialParams MinDialParams;
        public DialParams MaxDialParams;
        public DialParams DefaultDialParams;
        public int dwNumTerminals;
        public int dwTerminalCapsSize;
        public int dwTerminalCapsOffset;
        public int dwTerminalTextEntrySize;
        public int dwTerminalTextSize;
        public int dwTerminalTextOffset;
        public int dwDevSpecificSize;
        public int dwDevSpecificOffset;
        public int dwLineFeatures;
        public int dwSettableDevStatus;
        public int dwDeviceClassesSize;
        public int dwDeviceClassesOffset;
        /// <summary>
        /// System.Guid marshals as 16 bytes inline, matching the native GUID at the end of the
        /// fixed part.
        /// </summary>
        public Guid PermanentLineGuid;
    }

    /// <summary>LINEADDRESSCAPS (TAPI 2.x).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class AddressCaps
    {
        /// <summary>
        /// Per-address capabilities. Most dw fields are bit masks, while the dwMax and dwNum fields
        /// are counts.
        /// </summary>
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        public int dwLineDeviceID;
        public int dwAddressSize;
        public int dwAddressOffset;
        public int dwDevSpecificSize;
        public int dwDevSpecificOffset;
        public int dwAddressSharing;
        public int dwAddressStates;
        public int dwCallInfoStates;
        public int dwCallerIDFlags;
        public int dwCalledIDFlags;
        public int dwConnectedIDFlags;
        public int dwRedirectionIDFlags;
        public int dwRedirectingIDFlags;
        public int dwCallStates;
        public int dwDialToneModes;
        public int dwBusyModes;
        public int dwSpecialInfo;
        public int dwDisconnectModes;
        public int dwMaxNumActiveCalls;
        public int dwMaxNumOnHoldCalls;
        public int dwMaxNumOnHoldPendingCalls;
        public int dwMaxNumConference;
        public int dwMaxNumTransConf;
        public int dwAddrCapFlags;
        public int dwCallFeatures;
        public int dwRemoveFromConfCaps;
        public int dwRemoveFromConfState;
        public int dwTransferModes;
        public int dwParkModes;
        public int dwForwardModes;
        public int dwMaxForwardEntries;
        public int dwMaxSpecificEntries;
        public int dwMinFwdNumRings;
        public int dwMaxFwdNumRings;
        public int dwMaxCallCompletions;
        public int dwCallCompletionConds;
        public int dwCallCompletionModes;
        public int dwNumCompletionMessages;
        public int dwCompletionMsgTextEntrySize;
        public int dwCompletionMsgTextSize;
        public int dwCompletionMsgTextOffset;
        public int dwAddressFeatures;
        public int dwPredictiveAutoTransferStates;
        public int dwNumCallTreatments;
        public int dwCallTreatmentListSize;
        public int dwCallTreatmentListOffset;
        public int dwDeviceClassesSize;
        public int dwDeviceClassesOffset;
        public int dwMaxCallDataSize;
        public int dwCallFeatures2;
        public int dwMaxNoAnswerTimeout;
        public int dwConnectedModes;
        public int dwOfferingModes;
        public int dwAvailableMediaModes;
    }

    /// <summary>LINEADDRESSSTATUS.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class LineAddressStatus
    {
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        public int dwNumInUse;
        public int dwNumActiveCalls;
        public int dwNumOnHoldCalls;
        public int dwNumOnHoldPendCalls;
        public int dwAddressFeatures;
        public int dwNumRingsNoAnswer;
        /// <summary>
        /// dwForwardNumEntries LineForward items start at dwForwardOffset. Each is six ints, 24
        /// bytes, so item i begins at dwForwardOffset + 24 × i; item 2, for example, begins at the
        /// offset plus 48.
        /// </summary>
        public int dwForwardNumEntries;
        public int dwForwardSize;
        public int dwForwardOffset;
        public int dwTerminalModesSize;
        public int dwTerminalModesOffset;
        public int dwDevSpecificSize;
        public int dwDevSpecificOffset;
    }

    /// <summary>LINEDEVSTATUS (TAPI 2.x).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class LineDevStatus
    {
        /// <summary>
        /// Live line state rather than capabilities: counts of opens and calls, plus the current
        /// modes.
        /// </summary>
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        public int dwNumOpens;
        public int dwOpenMediaModes;
        public int dwNumActiveCalls;
        public int dwNumOnHoldCalls;
        public int dwNumOnHoldPendCalls;
        public int dwLineFeatures;
        public int dwNumCallCompletions;
        public int dwRingMode;
        public int dwSignalLevel;
        public int dwBatteryLevel;
        public int dwRoamMode;
        public int dwDevStatusFlags;
        public int dwTerminalModesSize;
        public int dwTerminalModesOffset;
        public int dwDevSpecificSize;
        public int dwDevSpecificOffset;
        public int dwAvailableMediaModes;
        public int dwAppInfoSize;
        public int dwAppInfoOffset;
    }

    /// <summary>LINEFORWARD, one entry of a forward list.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LineForward
    {
        /// <summary>
        /// Six ints, 24 bytes. Its address offsets point into the enclosing block and count from
        /// that block's start, not from this entry.
        /// </summary>
        public int dwForwardMode;
        public int dwCallerAddressSize;
        public int dwCallerAddressOffset;
        public int dwDestCountryCode;
        public int dwDestAddressSize;
        public int dwDestAddressOffset;
    }

    /// <summary>LINEFORWARDLIST holding a single LINEFORWARD entry.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LineForwardSingle
    {
        /// <summary>
        /// A forward list flattened to exactly one entry: dwTotalSize and dwNumEntries followed by
        /// the six LineForward fields, 8 × 4 = 32 bytes. Any address strings go after those 32
        /// bytes, with offsets counted from the start of the list.
        /// </summary>
        public int dwTotalSize;
        public int dwNumEntries;
        public int dwForwardMode;
        public int dwCallerAddressSize;
        public int dwCallerAddressOffset;
        public int dwDestCountryCode;
        public int dwDestAddressSize;
        public int dwDestAddressOffset;
    }

    /// <summary>LINETRANSLATECAPS.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class TranslateCaps
    {
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        /// <summary>
        /// dwNumLocations location records lie at dwLocationListOffset and dwNumCards card records
        /// lie at dwCardListOffset, both within this same buffer.
        /// </summary>
        public int dwNumLocations;
        public int dwLocationListSize;
        public int dwLocationListOffset;
        public int dwCurrentLocationID;
        public int dwNumCards;
        public int dwCardListSize;
        public int dwCardListOffset;
        public int dwCurrentPreferredCardID;
    }

    /// <summary>LINETRANSLATEOUTPUT.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class TranslateOutput
    {
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        /// <summary>
        /// The same number in two forms, a dialable string and a displayable one, each at its own
        /// offset.
        /// </summary>
        public int dwDialableStringSize;
        public int dwDialableStringOffset;
        public int dwDisplayableStringSize;
        public int dwDisplayableStringOffset;
        public int dwCurrentCountry;
        public int dwDestCountry;
        /// <summary>
        /// dwTranslateResults is a bit mask of how the translation was done.
        /// </summary>
        public int dwTranslateResults;
    }

    /// <summary>LINEPROVIDERLIST.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ProviderList
    {
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        /// <summary>
        /// dwNumProviders ProviderEntry records start at dwProviderListOffset.
        /// </summary>
        public int dwNumProviders;
        public int dwProviderListSize;
        public int dwProviderListOffset;
    }

    /// <summary>LINEPROVIDERENTRY.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ProviderEntry
    {
        /// <summary>
        /// Three ints, 12 bytes, so record i of a ProviderList begins at dwProviderListOffset + 12
        /// × i. Its file name offset counts from the start of the list block.
        /// </summary>
        public int dwPermanentProviderID;
        public int dwProviderFilenameSize;
        public int dwProviderFilenameOffset;
    }

    /// <summary>PHONECAPS (TAPI 2.x).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PhoneCaps
    {
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        public int dwProviderInfoSize;
        public int dwProviderInfoOffset;
        public int dwPhoneInfoSize;
        public int dwPhoneInfoOffset;
        public int dwPermanentPhoneID;
        public int dwPhoneNameSize;
        public int dwPhoneNameOffset;
        public int dwStringFormat;
        public int dwPhoneStates;
        public int dwHookswitchDevs;
        public int dwHandsetHookswitchModes;
        public int dwSpeakerHookswitchModes;
        public int dwHeadsetHookswitchModes;
        public int dwVolumeFlags;
        public int dwGainFlags;
        /// <summary>
        /// dwDisplayNumRows × dwDisplayNumColumns is the display size in characters; for example, 2
        /// rows of 20 columns give 40.
        /// </summary>
        public int dwDisplayNumRows;
        public int dwDisplayNumColumns;
        public int dwNumRingModes;
        /// <summary>
        /// dwNumButtonLamps also sizes the button mode and function arrays at their offsets, one
        /// DWORD per button. The functions are PhoneButtonFunctions values.
        /// </summary>
        public int dwNumButtonLamps;
        public int dwButtonModesSize;
        public int dwButtonModesOffset;
        public int dwButtonFunctionsSize;
        public int dwButtonFunctionsOffset;
        public int dwLampModesSize;
        public int dwLampModesOffset;
        public int dwNumSetData;
        public int dwSetDataSize;
        public int dwSetDataOffset;
        public int dwNumGetData;
        public int dwGetDataSize;
        public int dwGetDataOffset;
        public int dwDevSpecificSize;
        public int dwDevSpecificOffset;
        public int dwDeviceClassesSize;
        public int dwDeviceClassesOffset;
        public int dwPhoneFeatures;
        public int dwSettableHandsetHookswitchModes;
        public int dwSettableSpeakerHookswitchModes;
        public int dwSettableHeadsetHookswitchModes;
        public int dwMonitoredHandsetHookswitchModes;
        public int dwMonitoredSpeakerHookswitchModes;
        public int dwMonitoredHeadsetHookswitchModes;
        /// <summary>
        /// A 16-byte GUID inline, as at the end of LineDevCaps.
        /// </summary>
        public Guid PermanentPhoneGuid;
    }

    /// <summary>PHONESTATUS (TAPI 2.x).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PhoneStatus
    {
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        public int dwStatusFlags;
        public int dwNumOwners;
        public int dwNumMonitors;
        /// <summary>
        /// The ring, handset, speaker and headset fields report the current settings. Handset,
        /// speaker and headset each have a hookswitch mode, a volume and a gain.
        /// </summary>
        public int dwRingMode;
        public int dwRingVolume;
        public int dwHandsetHookSwitchMode;
        public int dwHandsetVolume;
        public int dwHandsetGain;
        public int dwSpeakerHookSwitchMode;
        public int dwSpeakerVolume;
        public int dwSpeakerGain;
        public int dwHeadsetHookSwitchMode;
        public int dwHeadsetVolume;
        public int dwHeadsetGain;
        public int dwDisplaySize;
        public int dwDisplayOffset;
        public int dwLampModesSize;
        public int dwLampModesOffset;
        public int dwOwnerNameSize;
        public int dwOwnerNameOffset;
        public int dwDevSpecificSize;
        public int dwDevSpecificOffset;
        public int dwPhoneFeatures;
    }

    /// <summary>PHONEBUTTONINFO (TAPI 2.x).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PhoneButtonInfo
    {
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        /// <summary>
        /// dwButtonFunction takes a PhoneButtonFunctions value, and the button label lies at
        /// dwButtonTextOffset in this buffer.
        /// </summary>
        public int dwButtonMode;
        public int dwButtonFunction;
        public int dwButtonTextSize;
        public int dwButtonTextOffset;
        public int dwDevSpecificSize;
        public int dwDevSpecificOffset;
        public int dwButtonState;
    }
    #endregion
}
