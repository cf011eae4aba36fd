namespace ElriNia
{
	/// <summary>
	/// Each group below is its own set of single-bit flags, so codes within a group can be OR-ed
	/// into one mask and tested with &amp;. Values repeat across groups, for example
	/// CallOriginOutbound and CallStateIdle are both 1, so a code only has meaning together with
	/// its group.
	/// </summary>
	public class TeleConstants
	{
		/// <summary>
		/// One bit per call-info item, so several changed items can be reported in one mask, e.g.
		/// CallInfoStateCallerId | CallInfoStateCalledId = 0x00018000.
		/// </summary>
		public const int CallInfoStateOther = 0x00000001; /* other state information */ 
		public const int CallInfoStateDevSpecific = 0x00000002; /* dev-specific stuff */ 
		public const int CallInfoStateBearerMode = 0x00000004; /* bearer mode jump map index */ 
		public const int CallInfoStateRate = 0x00000008; /* rate */ 
		public const int CallInfoStateMediaMode = 0x00000010; /* media mode jump map index */ 
		public const int CallInfoStateAppSpecific = 0x00000020; /* app-specific data */ 
		public const int CallInfoStateCallId = 0x00000040; /* call ID data */ 
		public const int CallInfoStateRelatedCallId = 0x00000080; /* related call ID data */ 
		public const int CallInfoStateOrigin = 0x00000100; /* origin */ 
		public const int CallInfoStateReason = 0x00000200; /* disconnect reason jump map index */ 
		public const int CallInfoStateCompletionId = 0x00000400; /* completion ID */ 
		public const int CallInfoStateNumOwnerIncr = 0x00000800; /* # call owners has increased */ 
		public const int CallInfoStateNumOwnerDecr = 0x00001000; /* # call owners has decreased */ 
		public const int CallInfoStateNumMonitors = 0x00002000; /* # downstream monitors has changed */ 
		public const int CallInfoStateTrunk = 0x00004000; /* CO trunk number */ 
		public const int CallInfoStateCallerId = 0x00008000; /* caller ID number */ 
		public const int CallInfoStateCalledId = 0x00010000; /* called ID number */ 
		public const int CallInfoStateConnectedId = 0x00020000; /* connected ID number */ 
		public const int CallInfoStateRedirectionId = 0x00040000; /* redirection ID number */ 
		public const int CallInfoStateRedirectingId = 0x00080000; /* redirecting ID number */ 
		public const int CallInfoStateDisplay = 0x00100000; /* display information */ 
		public const int CallInfoStateUserUserInfo = 0x00200000; /* user to user info */ 
		public const int CallInfoStateHighLevelComp = 0x00400000; /* HLC */ 
		public const int CallInfoStateLowLevelComp = 0x00800000; /* LLC */ 
		public const int CallInfoStateChargingInfo = 0x01000000; /* charge/tariff info */ 
		public const int CallInfoStateTerminal = 0x02000000; /* information regarding terminals associated with this call (Request getLineInfo for details) */
		public const int CallInfoStateDialParams = 0x04000000; /* reflect changes in the LINEDIALPARAMS */ 
		public const int CallInfoStateMonitorModes = 0x08000000; /* monitor media modes have changed */ 
		/// <summary>
		/// Call origins are single bits as well; 0x00000008 is not used in this group, so Unknown
		/// follows External at 0x00000010.
		/// </summary>
		public const int CallOriginOutbound = 0x00000001;
		public const int CallOriginInternal = 0x00000002;
		public const int CallOriginExternal = 0x00000004;
		public const int CallOriginUnknown = 0x00000010;
		public const int CallOriginUnavail = 0x00000020;
		public const int CallOriginConference = 0x00000040;
		public const int CallOriginInbound = 0x00000080;
		
		/// <summary>
		/// -1 has every bit set, so (state &amp; CallStateUndefined) is nonzero for any state
		/// above.
		/// </summary>
		public const int CallStateUndefined = -1; // may be used when client does not want to check state of call
		public const int CallStateIdle      = 0x00000001;
		public const int CallStateOffering  = 0x00000002;
		public const int CallStateAccepted  = 0x00000004;
		public const int CallStateDialtone  = 0x00000008;
		public const int CallStateDialing   = 0x00000010;
		public const int CallStateRingback  = 0x00000020;
		public const int CallStateBusy      = 0x00000040;
		public const int CallStateSpecialInfo = 0x00000080;
		public const int CallStateConnected = 0x00000100;
		public const int CallStateProceeding= 0x00000200;
		public const int CallStateOnHold    = 0x00000400;
		public const int CallStateConferenced = 0x00000800;
		public const int CallStateOnHoldPendConf    = 0x00001000;
		public const int CallStateOnHoldPendTransfer = 0x00002000;
		public const int CallStateDisconnected       = 0x00004000;
		public const int CallStateUnknown   = 0x00008000;
		
		/// <summary>
		/// One bit per lamp mode, from 0x01 to 0x80.
		/// </summary>
		public const int LampModeDummy	    = 0x00000001;
		public const int LampModeOff		= 0x00000002;
		public const int LampModeSteady	    = 0x00000004;
		public const int LampModeWink		= 0x00000008;
		public const int LampModeFlash		= 0x00000010;
		public const int LampModeFlutter	= 0x00000020;
		public const int LampModeBrokenFlutter  = 0x00000040;
		public const int LampModeUnknown    = 0x00000080;

		/// <summary>
		/// Written with nine hex digits, but the values equal the eight-digit form, e.g.
		/// 0x000000100 = 256; the largest, CommandRemoveConf, is 0x40000 = 262144.
		/// </summary>
		public const int CommandAnswer		= 0x000000001;
		public const int CommandDial		= 0x000000002;
		public const int CommandDrop		= 0x000000004;
		public const int CommandSetupXfr	= 0x000000008;
		public const int CommandFinishXfr	= 0x000000010;
		public const int CommandSetupConf	= 0x000000020;
		public const int CommandAddToConf	= 0x000000040;
		public const int CommandExtendConf	= 0x000000080;
		public const int CommandHold		= 0x000000100;
		public const int CommandUnhold		= 0x000000200;
		public const int CommandSwapHold	= 0x000000400;
		public const int CommandBlindXfr		= 0x000000800;
		public const int CommandPark		= 0x000001000;
		public const int CommandUnpark		= 0x000002000;
		public const int CommandPickup		= 0x000004000;
		public const int CommandBargeIn		= 0x000008000;
		public const int CommandCampOn		= 0x000010000;
		public const int CommandRedirect	= 0x000020000;
		public const int CommandRemoveConf  = 0x000040000;

	}
}
