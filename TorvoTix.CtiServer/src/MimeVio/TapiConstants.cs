/*
 * Gives names to the numeric codes used when calling TAPI: callback results, line and phone
 * message IDs, bit-flag sets for capabilities, states and features, and the negative error codes
 * that line and phone functions return. Nothing here runs. Each value is a compile-time constant
 * read through the type name, so callers switch on or mask against these names instead of raw
 * numbers. Most regions hold single-bit flags that are combined with bitwise OR and tested with
 * AND, while some hold plain enumerated values that must be compared with ==. Which kind a region
 * is follows from its values, not its title. Values from different regions overlap freely, so a
 * number means something only together with the field or message it came from.
 */
using System;

namespace MimeVio
{
    /// <summary>
    /// Holds only const members, so it carries no instance state and needs no instance; every
    /// member is reached as TapiConstants.Name. Because these are public const fields, each value
    /// is fixed into calling code when that code is built. A changed number here therefore reaches
    /// another assembly only after that assembly is rebuilt.
    /// </summary>
    public struct TapiConstants
    {
        #region call back msg constants
        /// <summary>
        /// Results delivered to a request callback. Zero marks a completed connection, and each
        /// failure is a distinct negative number from -1 down to -18, one apart with no gaps. A
        /// result can be tested with == against one constant, or with &lt; 0 for any failure. These
        /// are declared as Int32 while the rest of the struct uses int; the two are the same type
        /// in C#, so they compare and assign without casts.
        /// </summary>
        public const Int32 TapiErrorConnected = 0;
        public const Int32 TapiErrorDropped = -1;
        public const Int32 TapiErrorNoRequestRecipient = -2;
        public const Int32 TapiErrorRequestQueueFull = -3;
        public const Int32 TapiErrorInvalidDestAddress = -4;
        public const Int32 TapiErrorInvalidWindowHandle = -5;
        public const Int32 TapiErrorInvalidDeviceClass = -6;
        public const Int32 TapiErrorInvalidDeviceId = -7;
        public const Int32 TapiErrorDeviceClassUnavailable = -8;
        public const Int32 TapiErrorDeviceIdUnavailable = -9;
        public const Int32 TapiErrorDeviceInUse = -10;
        public const Int32 TapiErrorDestBusy = -11;
        public const Int32 TapiErrorDestNoAnswer = -12;
        public const Int32 TapiErrorDestUnavail = -13;
        public const Int32 TapiErrorUnknownWindowHandle = -14;
        public const Int32 TapiErrorUnknownRequestId = -15;
        public const Int32 TapiErrorRequestFailed = -16;
        public const Int32 TapiErrorRequestCancelled = -17;
        /// <summary>
        /// TapiErrorInvalidPointer at -18 is the lowest value in this group, so a callback result
        /// below -18 matches none of these names.
        /// </summary>
        public const Int32 TapiErrorInvalidPointer = -18;
        #endregion

        #region Line Messages
        /// <summary>
        /// Message IDs arrive as one number, and this group shares its numbering with the phone
        /// messages below. Line messages take 0 to 13 plus 19, 23 and 25; phone messages take 14 to
        /// 18 plus 20 and 26. No ID appears in both groups, so one switch over the raw number can
        /// route line and phone events without first knowing the device. That switch still needs a
        /// default branch, because numbers such as 21, 22 and 24 have no name here. These are
        /// enumerated values, not flags.
        /// </summary>
        public const int LineMsgAddressState        = 0;
        public const int LineMsgCallInfo            = 1;
        public const int LineMsgCallState           = 2;
        public const int LineMsgClose               = 3;
        public const int LineMsgDevSpecific         = 4;
        public const int LineMsgDevSpecificFeature  = 5;                      
        public const int LineMsgGatherDigits        = 6;
        public const int LineMsgGenerate            = 7;       
        public const int LineMsgLineDeviceState     = 8;
        public const int LineMsgMonitorDigits       = 9;
        public const int LineMsgMonitorMedia        = 10;
        public const int LineMsgMonitorTone         = 11;
        public const int LineMsgReply               = 12;             
        public const int LineMsgRequest             = 13;
        /// <summary>
        /// From 19 onward the line IDs step past the phone block at 14 to 18, which is why the two
        /// kinds interleave instead of forming two ranges.
        /// </summary>
        public const int LineMsgCreate              = 19;
        public const int LineMsgAppNewCall          = 23;
        public const int LineMsgRemove              = 25;
        #endregion Line Messages
        
        #region Phone Messages
        /// <summary>
        /// Phone message IDs fill the gap the line messages leave, 14 to 18, then continue at 20
        /// and 26. A range test such as 14 &lt;= id &lt;= 18 would miss PhoneMsgCreate and
        /// PhoneMsgRemove, so match by name.
        /// </summary>
        public const int PhoneMsgButton         = 14;
        public const int PhoneMsgClose          = 15;
        public const int PhoneMsgDevSpecific    = 16;
        public const int PhoneMsgReply          = 17;
        public const int PhoneMsgState          = 18;
        public const int PhoneMsgCreate         = 20;
        public const int PhoneMsgRemove         = 26;
        #endregion Phone Messages

        #region String Encoding Messages
        /// <summary>
        /// String format codes are enumerated, not bit flags. StringFmtUnicode is 3, which equals
        /// StringFmtAscii | StringFmtDBCS as a number but names a different format. Test the field
        /// with == rather than with a mask; a value outside 1 to 4 matches none of them.
        /// </summary>
        public const int StringFmtAscii     = 1;
        public const int StringFmtDBCS      = 2;
        public const int StringFmtUnicode   = 3;
        public const int StringFmtBinary    = 4;
        #endregion

        #region Address CapabilityFlags
        /// <summary>
        /// Capability bits for an address, each a power of two from 1 (bit 0) to 4194304 (bit 22),
        /// so any set of them fits in one int by OR-ing. Example: a mask of 12288 is 4096 + 8192,
        /// which sets LineAddressCapFlagsTransferHeld and LineAddressCapFlagsTransferMake. (mask
        /// &amp; LineAddressCapFlagsTransferMake) != 0 is the check for one of them. The highest
        /// bit stays below bit 31, so masks built from this group never turn negative.
        /// </summary>
        public const int LineAddressCapFlagsFwdNumRings = 1;
        public const int LineAddressCapFlagsPickupGroupId = 2;
        public const int LineAddressCapFlagsSecure = 4;
        public const int LineAddressCapFlagsBlockIdDefault = 8;
        public const int LineAddressCapFlagsBlockIdOverride = 16;
        public const int LineAddressCapFlagsDialed = 32;
        public const int LineAddressCapFlagsOrigOffhook = 64;
        public const int LineAddressCapFlagsDestOffhook = 128;
        public const int LineAddressCapFlagsFwdConsult = 256;
        public const int LineAddressCapFlagsSetupConfNull = 512;
        public const int LineAddressCapFlagsAutoReconnect = 1024;
        public const int LineAddressCapFlagsCompletionId = 2048;
        public const int LineAddressCapFlagsTransferHeld = 4096;
        public const int LineAddressCapFlagsTransferMake = 8192;
        public const int LineAddressCapFlagsConferenceHeld = 16384;
        public const int LineAddressCapFlagsConferenceMake = 32768;
        public const int LineAddressCapFlagsPartialDial = 65536;
        public const int LineAddressCapFlagsFwdStatusValid = 131072;
        public const int LineAddressCapFlagsFwdIntExtAddr = 262144;
        public const int LineAddressCapFlagsFwdBusyNAAddr = 524288;
        public const int LineAddressCapFlagsAcceptToAlert = 1048576;
        public const int LineAddressCapFlagsConferenceDrop = 2097152;
        public const int LineAddressCapFlagsPickupCallWait = 4194304;
        #endregion CapabilityFlags

        #region AddressModes
        /// <summary>
        /// Two single-bit values that start over at 1. A raw 1 means LineAddressModeAddressId here
        /// but LineAddrSharingPrivate in the next group, so its meaning comes only from the field
        /// that holds it.
        /// </summary>
        public const int LineAddressModeAddressId = 1;
        public const int LineAddressModeDialableAddress = 2;
        #endregion

        #region Address Sharing
        /// <summary>
        /// Sharing modes are single bits 1 through 16, so a capability field can report several at
        /// once. For example, 6 is LineAddrSharingBridgedExclusive | LineAddrSharingBridgedNew.
        /// </summary>
        public const int LineAddrSharingPrivate = 1;
        public const int LineAddrSharingBridgedExclusive = 2;
        public const int LineAddrSharingBridgedNew = 4;
        public const int LineAddrSharingBridgedShared = 8;
        public const int LineAddrSharingMonitored = 16;
        #endregion

        #region Address States
        /// <summary>
        /// Address state bits 1 to 128, usable as a mask of what changed. The three in-use values
        /// 4, 8 and 16 are separate bits, not a counter. A mask can carry more than one of them, so
        /// each must be tested on its own.
        /// </summary>
        public const int LineAddrStateOther             = 1;
        public const int LineAddrStateDevSpecific       = 2;
        public const int LineAddrStateInUseZero         = 4;
        public const int LineAddrStateInUseOne          = 8;
        public const int LineAddrStateInUseMany         = 16;
        public const int LineAddrStateNumCalls          = 32;
        public const int LineAddrStateForward           = 64;
        public const int LineAddrStateTerminals         = 128;
        #endregion

        #region Address Features
        /// <summary>
        /// Feature bits for an address, 1 to 128. They share names but not values with the
        /// line-level features further down: LineAddrFeatureMakeCall is 2 while LineFeatureMakeCall
        /// is 8. A mask read for an address must therefore be tested against this group.
        /// </summary>
        public const int LineAddrFeatureForward         = 1;
        public const int LineAddrFeatureMakeCall        = 2;
        public const int LineAddrFeaturePickup          = 4;
        public const int LineAddrFeatureSetMediaControl = 8;
        public const int LineAddrFeatureSetTerminal     = 16;
        public const int LineAddrFeatureSetupConference = 32;
        public const int LineAddrFeatureUncompleteCall  = 64;
        public const int LineAddrFeatureUnpark          = 128;
        #endregion

        #region Answer Modes
        /// <summary>
        /// Answer modes are single bits 1, 2 and 4. A capability mask of 5 names LineAnswerModeNone
        /// and LineAnswerModeHold together.
        /// </summary>
        public const int LineAnswerModeNone = 1;
        public const int LineAnswerModeDrop = 2;
        public const int LineAnswerModeHold = 4;
        #endregion

        #region Bearer Mode
        /// <summary>
        /// Bearer mode values are single bits 1 to 32, so they can be OR-ed into a mask. For
        /// example, 3 is LineBearerModeVoice | LineBearerModeSpeech.
        /// </summary>
        public const int LineBearerModeVoice = 1;
        public const int LineBearerModeSpeech = 2;
        public const int LineBearerModeMultiuse = 4;
        public const int LineBearerModeData = 8;
        public const int LineBearerModeAltSpeechData = 16;
        public const int LineBearerModeNonCallSignalling = 32;
        #endregion

        #region Busy Modes
        /// <summary>
        /// Busy kinds as single bits 1 to 8. LineBusyModeUnknown and LineBusyModeUnavail are bits
        /// of their own, so a nonzero value does not by itself mean station or trunk; test those
        /// bits directly.
        /// </summary>
        public const int LineBusyModeStation = 1;
        public const int LineBusyModeTrunk = 2;
        public const int LineBusyModeUnknown = 4;
        public const int LineBusyModeUnavail = 8;
        #endregion

        #region Call Completion
        #region Conditions
        /// <summary>
        /// Completion conditions and completion modes are separate groups that both start at 1. So
        /// 1 means LineCallComplCondBusy in a condition field and LineCallComplModeCampon in a mode
        /// field. The nested regions sit together, but their values are not interchangeable.
        /// </summary>
        public const int LineCallComplCondBusy = 1;
        public const int LineCallComplCondNoAnswer = 2;
        #endregion

        #region Mode
        /// <summary>
        /// Mode bits 1, 2, 4 and 8; a mask of 10 combines LineCallComplModeCallback and
        /// LineCallComplModeMessage.
        /// </summary>
        public const int LineCallComplModeCampon = 1;
        public const int LineCallComplModeCallback = 2;
        public const int LineCallComplModeIntrude = 4;
        public const int LineCallComplModeMessage = 8;
        #endregion
        #endregion

        #region Call Feature
        /// <summary>
        /// Call feature bits run from 1 (bit 0) to 134217728 (bit 27), one bit per operation. Test
        /// the operation's bit against a call's feature mask before issuing it. Example: with a
        /// mask of 2176, which is 2048 + 128, LineCallFeatureHold and LineCallFeatureDrop are set
        /// but LineCallFeatureUnhold (134217728) is not. The top bit is below bit 31, so these
        /// masks stay positive in an int.
        /// </summary>
        public const int LineCallFeatureAccept = 1;
        public const int LineCallFeatureAddToConference = 2;
        public const int LineCallFeatureAnswer = 4;
        public const int LineCallFeatureBlindTransfer = 8;
        public const int LineCallFeatureCompleteCall = 16;
        public const int LineCallFeatureCompleteTransfer = 32;
        public const int LineCallFeatureDial = 64;
        public const int LineCallFeatureDrop = 128;
        public const int LineCallFeatureGatherDigits = 256;
        public const int LineCallFeatureGenreateDigits = 512;
        public const int LineCallFeatureGenerateTone = 1024;
        public const int LineCallFeatureHold = 2048;
        public const int LineCallFeatureMonitorDigits = 4096;
        public const int LineCallFeatureMonitorMedia = 8192;
        public const int LineCallFeatureMonitorTones = 16384;
        public const int LineCallFeaturePark = 32768;
        public const int LineCallFeaturePrepareAddConf = 65536;
        public const int LineCallFeatureRedirect = 131072;
        public const int LineCallFeatureRemoveFromConf = 262144;
        public const int LineCallFeatureSecureCall = 524288;
        public const int LineCallFeatureSendUserUser = 1048576;
        public const int LineCallFeatureSetCallParams = 2097152;
        public const int LineCallFeatureSetMediaControl = 4194304;
        public const int LineCallFeatureSetTerminal = 8388608;
        public const int LineCallFeatureSetupConf = 16777216;
        public const int LineCallFeatureSetupTransfer = 33554432;
        public const int LineCallFeatureSwapHold = 67108864;
        public const int LineCallFeatureUnhold = 134217728;
        #endregion

        #region Call Info State
        /// <summary>
        /// Bits naming which parts of the call information changed. One mask may carry several, so
        /// test each bit of interest with &amp; instead of comparing the whole mask with ==.
        /// Example: 98304 is 32768 + 65536, which sets both LineCallInfoStateCallerId and
        /// LineCallInfoStateCalledId. Here mask == LineCallInfoStateCallerId is false while the
        /// &amp; test is true.
        /// </summary>
        public const int LineCallInfoStateOther = 1;
        public const int LineCallInfoStateDevSpecific = 2;
        public const int LineCallInfoStateBearerMode = 4;
        public const int LineCallInfoStateRate = 8;
        public const int LineCallInfoStateMediaMode = 16;
        public const int LineCallInfoStateAppSpecific = 32;
        public const int LineCallInfoStateCallId = 64;
        public const int LineCallInfoStateRelatedCallId = 128;
        public const int LineCallInfoStateOrigin = 256;
        public const int LineCallInfoStateReason = 512;
        public const int LineCallInfoStateCompletionId = 1024;
        public const int LineCallInfoStateNumOwnerIncr = 2048;
        public const int LineCallInfoStateNumOwnerDecr = 4096;
        public const int LineCallInfoStateNumMonitors = 8192;
        public const int LineCallInfoStateTrunk = 16384;
        public const int LineCallInfoStateCallerId = 32768;
        public const int LineCallInfoStateCalledId = 65536;
        public const int LineCallInfoStateConnectedId = 131072;
        public const int LineCallInfoStateRedirectionId = 262144;
        public const int LineCallInfoStateRedirectingId = 524288;
        public const int LineCallInfoStateDisplay = 1048576;
        public const int LineCallInfoStateUserUserInfo = 2097152;
        public const int LineCallInfoStateHighLevelComp = 4194304;
        public const int LineCallInfoStateLowLevelComp = 8388608;
        public const int LineCallInfoStateChargingInfo = 16777216;
        public const int LineCallInfoStateTerminal = 33554432;
        public const int LineCallInfoStateDialParams = 67108864;
        public const int LineCallInfoStateMonitorModes = 134217728;
        #endregion

        #region Call Origins
        /// <summary>
        /// Origin values are single bits, but they step from LineCallOriginExternal at 4 to
        /// LineCallOriginUnknown at 16. Origin checks should name the constant rather than shift a
        /// counter.
        /// </summary>
        public const int LineCallOriginOutbound = 1;
        public const int LineCallOriginInternal = 2;
        public const int LineCallOriginExternal = 4;
        public const int LineCallOriginUnknown = 16;
        public const int LineCallOriginUnavail = 32;
        public const int LineCallOriginConference = 64;
        public const int LineCallOriginInbound = 128;
        #endregion

        #region Call Param Flags
        /// <summary>
        /// Flags 1 to 16 that are OR-ed into call parameters. For example, 9 is
        /// LineCallParamFlagsSecure | LineCallParamFlagsOrigOffhook.
        /// </summary>
        public const int LineCallParamFlagsSecure = 1;
        public const int LineCallParamFlagsIdle = 2;
        public const int LineCallParamFlagsBlockId = 4;
        public const int LineCallParamFlagsOrigOffhook = 8;
        public const int LineCallParamFlagsDestOffhook = 16;
        #endregion

        #region Call Party Id
        /// <summary>
        /// Party ID bits 1 to 64. LineCallPartyIdName and LineCallPartyIdAddress are separate bits,
        /// so a value of 12 carries both, and a test for either must mask rather than compare.
        /// </summary>
        public const int LineCallPartyIdBlocked = 1;
        public const int LineCallPartyIdOutOfArea = 2;
        public const int LineCallPartyIdName = 4;
        public const int LineCallPartyIdAddress = 8;
        public const int LineCallPartyIdPartial = 16;
        public const int LineCallPartyIdUnknown = 32;
        public const int LineCallPartyIdUnavail = 64;
        #endregion

        #region Call Priv
        /// <summary>
        /// Privilege values 1, 2 and 4 are single bits. LineCallPrivOwner is 4 here while
        /// PhonePrivOwner further down is 2, so line and phone privilege values cannot be swapped.
        /// </summary>
        public const int LineCallPrivNone = 1;
        public const int LineCallPrivMonitor = 2;
        public const int LineCallPrivOwner = 4;
        #endregion

        #region Call Reasons
        /// <summary>
        /// Reason values are single bits 1 to 2048. LineCallReasonUnknown (1024) and
        /// LineCallReasonUnavail (2048) are the top two bits, apart from every named specific
        /// reason.
        /// </summary>
        public const int LineCallReasonDirect = 1;
        public const int LineCallReasonFwdBusy = 2;
        public const int LineCallReasonFwdNoAnswer = 4;
        public const int LineCallReasonFwdUncond = 8;
        public const int LineCallReasonPickup = 16;
        public const int LineCallReasonUnpark = 32;
        public const int LineCallReasonRedirect = 64;
        public const int LineCallReasonCallCompletion = 128;
        public const int LineCallReasonTransfer = 256;
        public const int LineCallReasonReminder = 512;
        public const int LineCallReasonUnknown = 1024;
        public const int LineCallReasonUnavail = 2048;
        #endregion

        #region Call Select
        /// <summary>
        /// Scope selector bits 1, 2 and 4. Being bits, they can be combined: 6 is
        /// LineCallSelectAddress | LineCallSelectCall.
        /// </summary>
        public const int LineCallSelectLine = 1;
        public const int LineCallSelectAddress = 2;
        public const int LineCallSelectCall = 4;
        #endregion

        #region Call State
        /// <summary>
        /// Call states are powers of two from 1 to 32768, so a set of states fits in one mask. For
        /// example, 1280 is LineCallStateConnected | LineCallStateOnHold. Compare a single reported
        /// state with ==; check a state list with (mask &amp; state) != 0. LineCallStateIdle is 1,
        /// not 0, so a zero value is no state at all.
        /// </summary>
        public const int LineCallStateIdle = 1;
        public const int LineCallStateOffering = 2;
        public const int LineCallStateAccepted = 4;
        public const int LineCallStateDialtone = 8;
        public const int LineCallStateDialing = 16;
        public const int LineCallStateRingback = 32;
        public const int LineCallStateBusy = 64;
        public const int LineCallStateSpecialInfo = 128;
        public const int LineCallStateConnected = 256;
        public const int LineCallStateProceeding = 512;
        public const int LineCallStateOnHold = 1024;
        public const int LineCallStateConferenced = 2048;
        public const int LineCallStateOnHoldPendConf = 4096;
        public const int LineCallStateOnHoldPendTransfer = 8192;
        public const int LineCallStateDisconnected = 16384;
        public const int LineCallStateUnknown = 32768;
        #endregion

        #region Connected Mode
        /// <summary>
        /// Connected sub-modes as bits 1 to 16. They form a separate group from the call states, so
        /// LineConnectedModeActive at 1 is unrelated to LineCallStateIdle, which is also 1.
        /// </summary>
        public const int LineConnectedModeActive = 1;
        public const int LineConnectedModeInactive = 2;
        public const int LineConnectedModeActiveHeld = 4;
        public const int LineConnectedModeInactiveHeld = 8;
        public const int LineConnectedModeConfirmed = 16;
        #endregion

        #region Device Cap Flags
        /// <summary>
        /// Line device capability bits 1 to 256, each tested with &amp; against the capability
        /// mask. For example, a mask of 384 is 128 + 256, which sets LineDeviceCapFlagsDialQuiet
        /// and LineDeviceCapFlagsDialDialtone.
        /// </summary>
        public const int LineDeviceCapFlagsCrossAddrConf = 1;
        public const int LineDeviceCapFlagsHighLevComp = 2;
        public const int LineDeviceCapFlagsLowLevComp = 4;
        public const int LineDeviceCapFlagsMediaControl = 8;
        public const int LineDeviceCapFlagsMultipleAddr = 16;
        public const int LineDeviceCapFlagsCloseDrop = 32;
        public const int LineDeviceCapFlagsDialBilling = 64;
        public const int LineDeviceCapFlagsDialQuiet = 128;
        public const int LineDeviceCapFlagsDialDialtone = 256;
        #endregion

        #region Device States
        /// <summary>
        /// Bits 1 to 524288 marking which line device properties changed. Keep them apart from the
        /// status flags below: LineDevStateConnected is 4 but LineDevStatusConnected is 1. Testing
        /// a status field with the state constant checks the wrong bit.
        /// </summary>
        public const int LineDevStateOther = 1;
        public const int LineDevStateRinging = 2;
        public const int LineDevStateConnected = 4;
        public const int LineDevStateDisconnected = 8;
        public const int LineDevStateMsgWaitOn = 16;
        public const int LineDevStateMsgWaitOff = 32;
        public const int LineDevStateInService = 64;
        public const int LineDevStateOutOfService = 128;
        public const int LineDevStateMaintenance = 256;
        public const int LineDevStateOpen = 512;
        public const int LineDevStateClose = 1024;
        public const int LineDevStateNumCalls = 2048;
        public const int LineDevStateNumCompletions = 4096;
        public const int LineDevStateTerminals = 8192;
        public const int LineDevStateRoamMode = 16384;
        public const int LineDevStateBattery = 32768;
        public const int LineDevStateSignal = 65536;
        public const int LineDevStateDevSpecific = 131072;
        public const int LineDevStateReinit = 262144;
        public const int LineDevStateLock = 524288;
        #endregion

        #region Device Status
        /// <summary>
        /// Status bits 1, 2, 4 and 8. A status of 5 is LineDevStatusConnected |
        /// LineDevStatusInService and reports both at once.
        /// </summary>
        public const int LineDevStatusConnected = 1;
        public const int LineDevStatusMsgWait = 2;
        public const int LineDevStatusInService = 4;
        public const int LineDevStatusLocked = 8;
        #endregion

        #region Dial Tone Mode
        /// <summary>
        /// Dial tone kinds as single bits 1 to 32, with LineDialtoneModeUnknown and
        /// LineDialtoneModeUnavail as the top two bits.
        /// </summary>
        public const int LineDialtoneModeNormal = 1;
        public const int LineDialtoneModeSpecial = 2;
        public const int LineDialtoneModeInternal = 4;
        public const int LineDialtoneModeExternal = 8;
        public const int LineDialtoneModeUnknown = 16;
        public const int LineDialtoneModeUnavail = 32;
        #endregion

        #region Digit Mode
        /// <summary>
        /// Digit modes 1, 2 and 4. LineDigitModeDTMF and LineDigitModeDTMFEnd are distinct bits, so
        /// a mask of 6 holds both and a check for one must use &amp;.
        /// </summary>
        public const int LineDigitModePulse = 1;
        public const int LineDigitModeDTMF = 2;
        public const int LineDigitModeDTMFEnd = 4;
        #endregion

        #region Disconnect Modes
        /// <summary>
        /// Disconnect modes as single bits 1 to 2048. LineDisconnectModeNormal is 1, so a value of
        /// 0 matches no constant in this group.
        /// </summary>
        public const int LineDisconnectModeNormal = 1;
        public const int LineDisconnectModeUnknown = 2;
        public const int LineDisconnectModeReject = 4;
        public const int LineDisconnectModePickup = 8;
        public const int LineDisconnectModeForwarded = 16;
        public const int LineDisconnectModeBusy = 32;
        public const int LineDisconnectModeNoAnswer = 64;
        public const int LineDisconnectModeBadAddress = 128;
        public const int LineDisconnectModeUnreachable = 256;
        public const int LineDisconnectModeCongestion = 512;
        public const int LineDisconnectModeIncompatible = 1024;
        public const int LineDisconnectModeUnavail = 2048;
        #endregion

        #region Line Errors
        /// <summary>
        /// Line error codes, written in decimal. Each has the top bit of a 32-bit value set:
        /// -2147483647 is 0x80000001, -2147483646 is 0x80000002, and so on. Every one is therefore
        /// negative, which is how TAPI tells a failure apart from zero and from a positive
        /// asynchronous request ID. A result &lt; 0 is an error and can then be matched against
        /// these names. The phone errors use the 0x90000000 block, so the two sets never collide.
        /// </summary>
        public const int LineErrAllocated                   = -2147483647;
        public const int LineErrBadDeviceId                 = -2147483646;
        public const int LineErrBearerModeUnavail           = -2147483645;
        /// <summary>
        /// Codes are not always one apart. LineErrCallUnavail is 0x80000005, two past
        /// LineErrBearerModeUnavail at 0x80000003, so any table indexed by code minus
        /// LineErrAllocated has slots with no name.
        /// </summary>
        public const int LineErrCallUnavail                 = -2147483643;
        public const int LineErrCompletionOverrun           = -2147483642;
        public const int LineErrConferenceFull              = -2147483641;
        public const int LineErrDialBilling                 = -2147483640;
        public const int LineErrDailDialtone                = -2147483639;
        public const int LineErrDialPrompt                  = -2147483638;
        public const int LineErrDialQuiet                   = -2147483637;
        public const int LineErrIncompatAPIVersion          = -2147483636;
        public const int LineErrIncompatExtVersion          = -2147483635;
        public const int LineErrIniFileCorrupt              = -2147483634;
        public const int LineErrInUse                       = -2147483633;
        public const int LineErrInvalidAddress              = -2147483632;
        public const int LineErrInvalidAddressId            = -2147483631;
        public const int LineErrInvalidAddressMode          = -2147483630;
        public const int LineErrInvalidAddressState         = -2147483629;
        public const int LineErrInvalidAppHandle            = -2147483628;
        public const int LineErrInvalidAppName              = -2147483627;
        public const int LineErrInvalidBearerMode           = -2147483626;
        public const int LineErrInvalidCallComplMode        = -2147483625;
        public const int LineErrInvalidCallHandle           = -2147483624;
        public const int LineErrInvalidCallParams           = -2147483623;
        public const int LineErrInvalidCallPriv             = -2147483622;
        public const int LineErrInvalidCallSelect           = -2147483621;
        public const int LineErrInvalidCallState            = -2147483620;
        public const int LineErrInvalidCallStateList        = -2147483619;
        public const int LineErrInvalidCard                 = -2147483618;
        public const int LineErrInvalidCompletionId         = -2147483617;
        public const int LineErrInvalidConfCallHandle       = -2147483616;
        public const int LineErrInvalidConsultCallHandle    = -2147483615;
        public const int LineErrInvalidCountryCode          = -2147483614;
        public const int LineErrInvlaidDeviceClass          = -2147483613;
        public const int LineErrInvalidDeviceHandle         = -2147483612;
        public const int LineErrInvlaidDigitList            = -2147483610;
        public const int LineErrInvalidDigitMode            = -2147483609;
        public const int LineErrInvalidDigits               = -2147483608;
        public const int LineErrInvalidExtVersion           = -2147483607;
        public const int LineErrInvalidGroupId              = -2147483606;
        public const int LineErrInvalidLineHandle           = -2147483605;
        public const int LineErrInvalidLineState            = -2147483604;
        public const int LineErrInvalidLocation             = -2147483603;
        public const int LineErrInvalidMediaList            = -2147483602;
        public const int LineErrInvalidMediaMode            = -2147483601;
        public const int LineErrInvalidMsgId                = -2147483600;
        public const int LineErrInvalidParam                = -2147483598;
        public const int LineErrInvalidParkId               = -2147483597;
        public const int LineErrInvalidParkMode             = -2147483596;
        public const int LineErrInvalidPointer              = -2147483595;
        public const int LineErrInvalidPrivSelect           = -2147483594;
        public const int LineErrInvalidRate                 = -2147483593;
        public const int LineErrInvalidReqMode              = -2147483592;
        public const int LineErrInvalidTermId               = -2147483591;
        public const int LineErrInvalidTermMode             = -2147483590;
        public const int LineErrInvalidTimeout              = -2147483589;
        public const int LineErrInvalidTone                 = -2147483588;
        public const int LineErrInvalidToneList             = -2147483587;
        public const int LineErrInvalidToneMode             = -2147483586;
        public const int LineErrInvalidTransferMode         = -2147483585;
        public const int LineErrLineMapperFailed            = -2147483584;
        public const int LineErrNoConference                = -2147483583;
        public const int LineErrNoDevice                    = -2147483582;
        public const int LineErrNoDriver                    = -2147483581;
        public const int LineErrNoMem                       = -2147483580;
        public const int LineErrNoRequest                   = -2147483579;
        public const int LineErrNotOwner                    = -2147483578;
        public const int LineErrNotRegistered               = -2147483577;
        public const int LineErrOpFailed                    = -2147483576;
        public const int LineErrOpUnavail                   = -2147483575;
        public const int LineErrRateUnavail                 = -2147483574;
        public const int LineErrResourceUnavail             = -2147483573;
        public const int LineErrRequestOverrun              = -2147483572;
        public const int LineErrStructureTooSmall           = -2147483571;
        public const int LineErrTargetNotFound              = -2147483570;
        public const int LineErrTargetSelf                  = -2147483569;
        public const int LineErrUninitialized               = -2147483568;
        public const int LineErrUserUserInfoTooBig          = -2147483567;
        public const int LineErrReinit                      = -2147483566;
        public const int LineErrAddressBlocked              = -2147483565;
        public const int LineErrBillingRejected             = -2147483564;
        public const int LineErrInvalidFeature              = -2147483563;
        /// <summary>
        /// LineErrNoMultiInstance at -2147483562 is 0x80000056, the highest line error named here.
        /// </summary>
        public const int LineErrNoMultiInstance             = -2147483562;
        #endregion

        #region Line Features
        /// <summary>
        /// Line-level feature bits 1 to 32, separate from the address and call feature groups.
        /// LineFeatureForward is 4 while LineAddrFeatureForward is 1.
        /// </summary>
        public const int LineFeatureDevSpecific     = 1;
        public const int LineFeatureDevSpecFeature  = 2;
        public const int LineFeatureForward         = 4;
        public const int LineFeatureMakeCall        = 8;
        public const int LineFeatureSetMediaControl = 16;
        public const int LineFeatureSetTerminal     = 32;
        #endregion

        #region Forward Mode
        /// <summary>
        /// Forwarding bits 1 to 32768, laid out in runs of four consecutive bits. LineFwdModeBusy
        /// through LineFwdModeBusySpecific are 16, 32, 64 and 128, so a mask of 240 covers that
        /// whole run.
        /// </summary>
        public const int LineFwdModeUncond       = 1;
        public const int LineFwdModeUncondInt    = 2;
        public const int LineFwdModeUncondExt    = 4;
        public const int LineFwdModeUncondSpec   = 8;
        public const int LineFwdModeBusy         = 16;
        public const int LineFwdModeBusyInternal = 32;
        public const int LineFwdModeBusyExternal = 64;
        public const int LineFwdModeBusySpecific = 128;
        public const int LineFwdModeNowAnsw      = 256;
        public const int LineFwdModeNoAnswInt    = 512;
        public const int LineFwdModeNoAnswExt    = 1024;
        public const int LineFwdModeNoAnswSpec   = 2048;
        public const int LineFwdModeBusyNA       = 4096;
        public const int LineFwdModeBusyNAInt    = 8192;
        public const int LineFwdModeBusyNAExt    = 16384;
        public const int LineFwdModeBusyNASpec   = 32768;
        #endregion

        #region Gather Terms
        /// <summary>
        /// Gather termination reasons, one bit each from 1 to 16. LineGatherTermCancel (16) is
        /// separate from the timeout bits 4 and 8.
        /// </summary>
        public const int LineGatherTermBufferFull    = 1;
        public const int LineGatherTermTermDigit     = 2;
        public const int LineGatherTermFirstTimeout  = 4;
        public const int LineGatherTermInterTimeout  = 8;
        public const int LineGatherTermCancel        = 16;
        #endregion

        #region Generate Terms
        /// <summary>
        /// Two generation outcomes, 1 and 2.
        /// </summary>
        public const int LineGenTermDone       = 1;
        public const int LineGenTermCancel     = 2;
        #endregion

        #region LineInitializeExParamsUsage
        /// <summary>
        /// Notification mechanism choices, written in hex. They are enumerated, not bits.
        /// LineInitializeExParamsUseCompletionPort is 3, the same number as UseHiddenWindow |
        /// UseEvent. Exactly one is passed, and OR-ing the other two together would select the
        /// completion port.
        /// </summary>
        public const int LineInitializeExParamsUseHiddenWindow      = 0x00000001;
        public const int LineInitializeExParamsUseEvent             = 0x00000002;
        public const int LineInitializeExParamsUseCompletionPort    = 0x00000003;
        #endregion

        #region Media Control Modes
        /// <summary>
        /// Media control actions as single bits 1 to 1024. The rate bits are 32, 64 and 128 and the
        /// volume bits 256, 512 and 1024; each is independent, not a value inside a shared field.
        /// </summary>
        public const int LineMediaCtlNone          = 1;
        public const int LineMediaCtlStart         = 2;
        public const int LineMediaCtlReset         = 4;
        public const int LineMediaCtlPause         = 8;
        public const int LineMediaCtlResume        = 16;
        public const int LineMediaCtlRateUp        = 32;
        public const int LineMediaCtlRateDown      = 64;
        public const int LineMediaCtlRateNormal    = 128;
        public const int LineMediaCtlVolumeUp      = 256;
        public const int LineMediaCtlVolumeDown    = 512;
        public const int LineMediaCtlVolumeNormal  = 1024;
        #endregion

        #region Media Mode
        /// <summary>
        /// Media mode bits start at 2, not 1, and run to 8192, so a mask with only bit 0 set names
        /// no mode here. For example, 48 is LineMediaModeDataModem | LineMediaModeG3Fax.
        /// </summary>
        public const int LineMediaModeUnknown           = 2;
        public const int LineMediaModeInterpelraVio  = 4;
        public const int LineMediaModeAutomatedVoice    = 8;
        public const int LineMediaModeDataModem         = 16;
        public const int LineMediaModeG3Fax             = 32;
        public const int LineMediaModeTDD               = 64;
        public const int LineMediaModeG4Fax             = 128;
        public const int LineMediaModeDigitalData       = 256;
        public const int LineMediaModeTeleTex           = 512;
        public const int LineMediaModeVideoTex          = 1024;
        public const int LineMediaModeTelex             = 2048;
        public const int LineMediaModeMixed             = 4096;
        public const int LineMediaModeADSI              = 8192;
        #endregion

        #region Park Modes
        /// <summary>
        /// Park methods as the values 1 and 2.
        /// </summary>
        public const int LineParkModeDirected = 1;
        public const int LineParkModeNondirected = 2;
        #endregion

        #region Remove from Conference Callback
        /// <summary>
        /// Enumerated values 1, 2 and 3. LineRemFromConfAny is 3, equal by number to None | Last,
        /// so compare with == and never build this value with OR.
        /// </summary>
        public const int LineRemFromConfNone = 1;
        public const int LineRemFromConfLast = 2;
        public const int LineRemFromConfAny = 3;
        #endregion

        #region Req Modes
        /// <summary>
        /// Request mode bits 1, 2 and 4, which can be combined; 5 is LineReqModeMakeCall |
        /// LineReqModeDrop.
        /// </summary>
        public const int LineReqModeMakeCall = 1;
        public const int LineReqModeMediaCall = 2;
        public const int LineReqModeDrop = 4;
        #endregion

        #region Roam Modes
        /// <summary>
        /// Roaming mode bits 1 to 16. LineRoamModeUnknown and LineRoamModeUnavail take 1 and 2, and
        /// the rest follow as 4, 8 and 16.
        /// </summary>
        public const int LineRoamModeUnknown = 1;
        public const int LineRoamModeUnavail = 2;
        public const int LineRoamModeHome = 4;
        public const int LineRoamModeRomeA = 8;
        public const int LineRoamModeRomeB = 16;
        #endregion

        #region Special Info
        /// <summary>
        /// Special information bits 1 to 16. LineSpecialInfoUnknown (8) and LineSpecialInfoUnavail
        /// (16) sit above the three specific kinds.
        /// </summary>
        public const int LineSpecialInfoNoCircuit = 1;
        public const int LineSpecialInfoCustIrreg = 2;
        public const int LineSpecialInfoReorder = 4;
        public const int LineSpecialInfoUnknown = 8;
        public const int LineSpecialInfoUnavail = 16;
        #endregion

        #region Terminal Device
        /// <summary>
        /// Terminal device bits 1, 2 and 4, so one mask can name several. For example, 6 is
        /// LineTerminaDevHeadset | LineTerminalDevSpeaker.
        /// </summary>
        public const int LineTerminaDevPhone = 1;
        public const int LineTerminaDevHeadset = 2;
        public const int LineTerminalDevSpeaker = 4;
        #endregion

        #region Terminal Modes
        /// <summary>
        /// Terminal mode bits 1 to 128. The media bits 32, 64 and 128 are independent, so
        /// LineTerminalModeMediaBidirect is its own bit. It is not LineTerminalModeMediaToLine |
        /// LineTerminalModeMediaFromLine, which would be 96.
        /// </summary>
        public const int LineTerminalModeButtons = 1;
        public const int LineTerminalModeLamps = 2;
        public const int LineTerminalModeDisplay = 4;
        public const int LineTerminalModeRinger = 8;
        public const int LineTerminalModeHookswitch = 16;
        public const int LineTerminalModeMediaToLine = 32;
        public const int LineTerminalModeMediaFromLine = 64;
        public const int LineTerminalModeMediaBidirect = 128;
        #endregion

        #region Terminal Sharing
        /// <summary>
        /// Terminal sharing bits 1, 2 and 4. They use the same numbers as the address sharing group
        /// but have different meanings.
        /// </summary>
        public const int LineTerminalSharingPrivate = 1;
        public const int LineTerminalSharingSharedExcl = 2;
        public const int LineTerminalSharingSharedConf = 4;
        #endregion

        #region Tone Modes
        /// <summary>
        /// Tone mode bits 1 to 16. LineToneModeCustom is the lowest bit, so a custom tone is shown
        /// by bit 0, not by zero.
        /// </summary>
        public const int LineToneModeCustom = 1;
        public const int LineToneModeRingback = 2;
        public const int LineToneModeBusy = 4;
        public const int LineToneModeBeep = 8;
        public const int LineToneModeBilling = 16;
        #endregion

        #region Transfer Modes
        /// <summary>
        /// Two transfer modes as the values 1 and 2.
        /// </summary>
        public const int LineTransferModeTransfer = 1;
        public const int LineTransferModeConference = 2;
        #endregion

        #region Toll List Option
        /// <summary>
        /// Toll list actions as the values 1 and 2.
        /// </summary>
        public const int LineTollListAdd = 1;
        public const int LineTollListRemove = 2;
        #endregion

        #region Translation Options
        /// <summary>
        /// The only translation option named here, bit 0.
        /// </summary>
        public const int LineTranOptionCardOverride = 1;
        #endregion

        #region Trans Result
        /// <summary>
        /// Translation result bits 1 to 512. The dial bits from 64 up can be set alongside the bits
        /// below 64; for example, 72 is LineTransResultLocal | LineTransResultDialBilling.
        /// </summary>
        public const int LineTransResultCanonical = 1;
        public const int LineTransResultInternational = 2;
        public const int LineTransResultLongDistance = 4;
        public const int LineTransResultLocal = 8;
        public const int LineTransResultInTollList = 16;
        public const int LineTransResultNotInTollList = 32;
        public const int LineTransResultDialBilling = 64;
        public const int LineTransResultDialQuiet = 128;
        public const int LineTransResultDialDialtone = 256;
        public const int LineTransResultDialPrompt = 512;
        #endregion

        #region PhoneButtonFunctions
        /// <summary>
        /// Button functions are enumerated 0 to 46, not flags, so compare with ==. Zero is a real
        /// value, PhoneButtonFunctionUnknown, while PhoneButtonFunctionNone is 46. A zero field
        /// therefore reads as unknown, not none.
        /// </summary>
        public const int PhoneButtonFunctionUnknown = 0;
        public const int PhoneButtonFunctionConference = 1;
        public const int PhoneButtonFunctionTransfer = 2;
        public const int PhoneButtonFunctionDrop = 3;
        public const int PhoneButtonFunctionHold = 4;
        public const int PhoneButtonFunctionRecall = 5;
        public const int PhoneButtonFunctionDisconnect = 6;
        public const int PhoneButtonFunctionConnect = 7;
        public const int PhoneButtonFunctionMsgWaitOn = 8;
        public const int PhoneButtonFunctionMsgWaitOff = 9;
        public const int PhoneButtonFunctionSelectRing = 10;
        public const int PhoneButtonFunctionAbbrevDial = 11;
        public const int PhoneButtonFunctionForward = 12;
        public const int PhoneButtonFunctionPickup = 13;
        public const int PhoneButtonFunctionRingAgain = 14;
        public const int PhoneButtonFunctionPark = 15;
        public const int PhoneButtonFunctionReject = 16;
        public const int PhoneButtonFunctionRedirect = 17;
        public const int PhoneButtonFunctionMute = 18;
        public const int PhoneButtonFunctionVolumeUp = 19;
        public const int PhoneButtonFunctionVolumeDown = 20;
        public const int PhoneButtonFunctionSpeakerOn = 21;
        public const int PhoneButtonFunctionSpeakerOff = 22;
        public const int PhoneButtonFunctionFlash = 23;
        public const int PhoneButtonFunctionDataOn = 24;
        public const int PhoneButtonFunctionDataOff = 25;
        public const int PhoneButtonFunctionDoNotDisturb = 26;
        public const int PhoneButtonFunctionIntercom = 27;
        public const int PhoneButtonFunctionBridgedApp = 28;
        public const int PhoneButtonFunctionBusy = 29;
        public const int PhoneButtonFunctionCallApp = 30;
        public const int PhoneButtonFunctionDateTime = 31;
        public const int PhoneButtonFunctionDirectory = 32;
        public const int PhoneButtonFunctionCover = 33;
        public const int PhoneButtonFunctionCallId = 34;
        public const int PhoneButtonFunctionLastNum = 35;
        public const int PhoneButtonFunctionNightSrv = 36;
        public const int PhoneButtonFunctionSendCalls = 37;
        public const int PhoneButtonFunctionMsgIndicator = 38;
        public const int PhoneButtonFunctionRepDial = 39;
        public const int PhoneButtonFunctionSetRepDial = 40;
        public const int PhoneButtonFunctionSystemSpeed = 41;
        public const int PhoneButtonFunctionStationSpeed = 42;
        public const int PhoneButtonFunctionCampOn = 43;
        public const int PhoneButtonFunctionSaveRepeat = 44;
        public const int PhoneButtonFunctionQueueCall = 45;
        public const int PhoneButtonFunctionNone = 46;
        #endregion 

        #region PhoneButtonMode
        /// <summary>
        /// Button mode bits in hex: 0x10 is 16 and 0x20 is 32, so this group covers bits 0 to 5.
        /// </summary>
        public const int PhoneButtonModeDummy    = 0x00000001;
        public const int PhoneButtonModeCall     = 0x00000002;
        public const int PhoneButtonModeFeature  = 0x00000004;
        public const int PhoneButtonModeKeypad   = 0x00000008;
        public const int PhoneButtonModeLocal    = 0x00000010;
        public const int PhoneButtonModeDisplay  = 0x00000020;
        #endregion

        #region PhoneButtonState
        /// <summary>
        /// Up and down are separate bits 1 and 2 rather than two values of one field.
        /// </summary>
        public const int PhoneButtonStateUp      = 0x00000001;
        public const int PhoneButtonStateDown    = 0x00000002;
        #endregion

        #region PhoneErrors
        /// <summary>
        /// Phone error codes in the 0x90000000 block: -1879048191 is 0x90000001, counting up from
        /// there. Each is negative like the line errors but never equal to any of them. Codes are
        /// not all one apart: PhoneErrResourceUnavail is 0x9000001F, two past
        /// PhoneErrOperationUnknown at 0x9000001D.
        /// </summary>
        public const int PhoneErrAllocated              = -1879048191;
        public const int PhoneErrBadDeviceId            = -1879048190;
        public const int PhoneErrIncompatibleApiVersion = -1879048189;
        public const int PhoneErrIncompatibleExtVersion = -1879048188;
        public const int PhoneErrIniFileCorrupt         = -1879048187;
        public const int PhoneErrInUse                  = -1879048186;
        public const int PhoneErrInvalidAppHandle       = -1879048185;
        public const int PhoneErrInvalidAppName         = -1879048184;
        public const int PhoneErrInvalidLampButtonId    = -1879048183;
        public const int PhoneErrInvalidButtonMode      = -1879048182;
        public const int PhoneErrInvalidButtonState     = -1879048181;
        public const int PhoneErrInvalidDataId          = -1879048180;
        public const int PhoneErrInvalidDeviceClass     = -1879048179;
        public const int PhoneErrInvalidExtVersion      = -1879048178;
        public const int PhoneErrInvalidHookswitchDev   = -1879048177;
        public const int PhoneErrInvalidHookswitchMode  = -1879048176;
        public const int PhoneErrInvalidLampMode        = -1879048175;
        public const int PhoneErrInvalidParam           = -1879048174;
        public const int PhoneErrInvalidPhoneHandle     = -1879048173;
        public const int PhoneErrInvalidPhoneState      = -1879048172;
        public const int PhoneErrInvalidPointer         = -1879048171;
        public const int PhoneErrInvalidPrivilege       = -1879048170;
        public const int PhoneErrInvalidRingMode        = -1879048169;
        public const int PhoneErrNoDevice               = -1879048168;
        public const int PhoneErrNODriver               = -1879048167;
        public const int PhoneErrNoMem                  = -1879048166;
        public const int PhoneErrNotOwner               = -1879048165;
        public const int PhoneErrOperationFailed        = -1879048164;
        public const int PhoneErrOperationUnknown       = -1879048163;
        public const int PhoneErrResourceUnavail        = -1879048161;
        public const int PhoneErrRequestOverrun         = -1879048160;
        public const int PhoneErrStructureTooSmall      = -1879048159;
        public const int PhoneErrUninitialized          = -1879048158;
        /// <summary>
        /// PhoneErrReinit at -1879048157 is 0x90000023, the highest phone error named here.
        /// </summary>
        public const int PhoneErrReinit                 = -1879048157;
        #endregion

        #region PhoneHookswitchDevices
        /// <summary>
        /// Hookswitch device bits 1, 2 and 4, so 7 names handset, speaker and headset together.
        /// </summary>
        public const int PhoneHookswitchDeviceHandset       = 0x00000001;
        public const int PhoneHookswitchDeviceSpeaker       = 0x00000002;
        public const int PhoneHookswitchDeviceHeadset       = 0x00000004;
        #endregion

        #region PhoneHookswitchModes
        /// <summary>
        /// Hookswitch modes 1 to 16 in hex. PhoneHookswitchModeMicSpeaker (8) is its own bit, not
        /// Mic | Speaker, which would be 6.
        /// </summary>
        public const int PhoneHookswitchModeOnHook          = 0x00000001;
        public const int PhoneHookswitchModeMic             = 0x00000002;
        public const int PhoneHookswitchModeSpeaker         = 0x00000004;
        public const int PhoneHookswitchModeMicSpeaker      = 0x00000008;
        public const int PhoneHookswitchModeUnknown         = 0x00000010;
        #endregion

        #region PhoneLampModes
        /// <summary>
        /// Lamp mode bits from 0x01 to 0x80, that is 1 to 128, one bit per mode. A capability mask
        /// of 0x06 names PhoneLampModeOff and PhoneLampModeSteady.
        /// </summary>
        public const int PhoneLampModeDummy                 = 0x00000001;
        public const int PhoneLampModeOff                   = 0x00000002;
        public const int PhoneLampModeSteady                = 0x00000004;
        public const int PhoneLampModeWink                  = 0x00000008;
        public const int PhoneLampModeFlash                 = 0x00000010;
        public const int PhoneLampModeFlutter               = 0x00000020;
        public const int PhoneLampModeBrokenFlutter         = 0x00000040;
        public const int PhoneLampModeUnknown               = 0x00000080;
        #endregion

        #region PhonePrivileges
        /// <summary>
        /// Phone privilege bits: monitor is 1 and owner is 2, whereas the line owner privilege is
        /// 4.
        /// </summary>
        public const int PhonePrivMonitor                   = 0x00000001;
        public const int PhonePrivOwner                     = 0x00000002;
        #endregion

        #region PhoneStates
        /// <summary>
        /// Phone state change bits from 0x1 to 0x200000, that is bit 0 to bit 21. Hex makes the
        /// steps plain: 0x200 is 512 for PhoneStateHandsetHookswitch and 0x1000 is 4096 for
        /// PhoneStateSpeakerHookswitch. Like the line device states, these differ from the status
        /// flags: PhoneStateConnected is 2 while PhoneStatusFlagsConnected is 1.
        /// </summary>
        public const int PhoneStateOther                    = 0x00000001;
        public const int PhoneStateConnected                = 0x00000002;
        public const int PhoneStateDisconnected             = 0x00000004;
        public const int PhoneStateOwner                    = 0x00000008;
        public const int PhoneStateMonitors                 = 0x00000010;
        public const int PhoneStateDisplay                  = 0x00000020;
        public const int PhoneStateLamp                     = 0x00000040;
        public const int PhoneStateRingMode                 = 0x00000080;
        public const int PhoneStateRingVolume               = 0x00000100;
        public const int PhoneStateHandsetHookswitch        = 0x00000200;
        public const int PhoneStateHandsetVolume            = 0x00000400;
        public const int PhoneStateHandsetGain              = 0x00000800;
        public const int PhoneStateSpeakerHookswitch        = 0x00001000;
        public const int PhoneStateSpeakerVolume            = 0x00002000;
        public const int PhoneStateSpeakerGain              = 0x00004000;
        public const int PhoneStateHeadsetHookswitch        = 0x00008000;
        public const int PhoneStateHeadsetVolume            = 0x00010000;
        public const int PhoneStateHeadsetGain              = 0x00020000;
        public const int PhoneStateSuspend                  = 0x00040000;
        public const int PhoneStateResume                   = 0x00080000;
        public const int PhoneStateDevSpecific              = 0x00100000;
        public const int PhoneStateReinit                   = 0x00200000;
        #endregion

        #region PhoneStatusFlags
        /// <summary>
        /// Two status bits, so a value of 3 reports connected and suspended together.
        /// </summary>
        public const int PhoneStatusFlagsConnected          = 0x00000001;
        public const int PhoneStatusFlagsSuspended          = 0x00000002;
        #endregion
    }
}
