/*
 * Defines named integer codes for call information changes, call origins, call states, lamp modes
 * and call commands, grouped by name prefix. Every value except CallStateUndefined is a single
 * bit, so values from one group can be combined with bitwise OR into a mask and tested with
 * bitwise AND. The groups reuse the same bit values, so an int alone does not say which group it
 * came from, and callers must know the group from context.
 */
namespace ElriNia
{
    /// <summary>
    /// All members are const, so the compiler copies their values into every assembly that
    /// references them; changing a value here only takes effect once those assemblies are rebuilt.
    /// </summary>
    public class TeleConstants
    {
        /// <summary>
        /// Each CallInfoState flag takes the next bit, from bit 0 up to bit 27 at
        /// CallInfoStateMonitorModes, leaving the sign bit clear; for example CallInfoStateRate |
        /// CallInfoStateCallerId gives 0x00008008.
        /// </summary>
        public const int CallInfoStateOther = 0x00000001;
        public const int CallInfoStateDevSpecific = 0x00000002;
        public const int CallInfoStateBearerMode = 0x00000004;
        public const int CallInfoStateRate = 0x00000008;
        public const int CallInfoStateMediaMode = 0x00000010;
        public const int CallInfoStateAppSpecific = 0x00000020;
        public const int CallInfoStateCallId = 0x00000040;
        public const int CallInfoStateRelatedCallId = 0x00000080;
        public const int CallInfoStateOrigin = 0x00000100;
        public const int CallInfoStateReason = 0x00000200;
        public const int CallInfoStateCompletionId = 0x00000400;
        public const int CallInfoStateNumOwnerIncr = 0x00000800;
        public const int CallInfoStateNumOwnerDecr = 0x00001000;
        public const int CallInfoStateNumMonitors = 0x00002000;
        public const int CallInfoStateTrunk = 0x00004000;
        public const int CallInfoStateCallerId = 0x00008000;
        public const int CallInfoStateCalledId = 0x00010000;
        public const int CallInfoStateConnectedId = 0x00020000;
        public const int CallInfoStateRedirectionId = 0x00040000;
        public const int CallInfoStateRedirectingId = 0x00080000;
        public const int CallInfoStateDisplay = 0x00100000;
        public const int CallInfoStateUserUserInfo = 0x00200000;
        public const int CallInfoStateHighLevelComp = 0x00400000;
        public const int CallInfoStateLowLevelComp = 0x00800000;
        public const int CallInfoStateChargingInfo = 0x01000000;
        public const int CallInfoStateTerminal = 0x02000000;
        public const int CallInfoStateDialParams = 0x04000000;
        public const int CallInfoStateMonitorModes = 0x08000000;

        public const int CallOriginOutbound = 0x00000001;
        public const int CallOriginInternal = 0x00000002;
        public const int CallOriginExternal = 0x00000004;
        /// <summary>
        /// Bit 0x00000008 is not assigned in the origin group, so the values jump from 0x04 at
        /// CallOriginExternal to 0x10 here.
        /// </summary>
        public const int CallOriginUnknown = 0x00000010;
        public const int CallOriginUnavail = 0x00000020;
        public const int CallOriginConference = 0x00000040;
        public const int CallOriginInbound = 0x00000080;

        /// <summary>
        /// CallStateUndefined is -1, which has all bits set in two's complement, so a test like
        /// (state &amp; CallStateBusy) != 0 succeeds for it with every flag; it has to be checked
        /// by equality instead.
        /// </summary>
        public const int CallStateUndefined = -1;
        public const int CallStateIdle = 0x00000001;
        public const int CallStateOffering = 0x00000002;
        public const int CallStateAccepted = 0x00000004;
        public const int CallStateDialtone = 0x00000008;
        public const int CallStateDialing = 0x00000010;
        public const int CallStateRingback = 0x00000020;
        public const int CallStateBusy = 0x00000040;
        public const int CallStateSpecialInfo = 0x00000080;
        public const int CallStateConnected = 0x00000100;
        public const int CallStateProceeding = 0x00000200;
        public const int CallStateOnHold = 0x00000400;
        public const int CallStateConferenced = 0x00000800;
        public const int CallStateOnHoldPendConf = 0x00001000;
        public const int CallStateOnHoldPendTransfer = 0x00002000;
        public const int CallStateDisconnected = 0x00004000;
        /// <summary>
        /// CallStateUnknown is bit 15, the highest call state, so any mask of call states fits in
        /// 16 bits, for example CallStateOnHold | CallStateConferenced = 0x00000C00.
        /// </summary>
        public const int CallStateUnknown = 0x00008000;

        /// <summary>
        /// The eight lamp modes occupy bits 0 through 7 only, so any combination of them fits in
        /// the low byte.
        /// </summary>
        public const int LampModeDummy = 0x00000001;
        public const int LampModeOff = 0x00000002;
        public const int LampModeSteady = 0x00000004;
        public const int LampModeWink = 0x00000008;
        public const int LampModeFlash = 0x00000010;
        public const int LampModeFlutter = 0x00000020;
        public const int LampModeBrokenFlutter = 0x00000040;
        public const int LampModeUnknown = 0x00000080;

        /// <summary>
        /// Command flags run from bit 0 up to bit 18 at CommandRemoveConf, so a mask such as
        /// CommandAnswer | CommandDrop | CommandHold = 0x00000105 stays small, but one including
        /// the higher commands needs more than 16 bits.
        /// </summary>
        public const int CommandAnswer = 0x00000001;
        public const int CommandDial = 0x00000002;
        public const int CommandDrop = 0x00000004;
        public const int CommandSetupXfr = 0x00000008;
        public const int CommandFinishXfr = 0x00000010;
        public const int CommandSetupConf = 0x00000020;
        public const int CommandAddToConf = 0x00000040;
        public const int CommandExtendConf = 0x00000080;
        public const int CommandHold = 0x00000100;
        public const int CommandUnhold = 0x00000200;
        public const int CommandSwapHold = 0x00000400;
        public const int CommandBlindXfr = 0x00000800;
        public const int CommandPark = 0x00001000;
        public const int CommandUnpark = 0x00002000;
        public const int CommandPickup = 0x00004000;
        public const int CommandBargeIn = 0x00008000;
        public const int CommandCampOn = 0x00010000;
        public const int CommandRedirect = 0x00020000;
        public const int CommandRemoveConf = 0x00040000;
    }
}
