using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace OandM
{
	public enum OMFeatureCodes{
		/// <summary>
		/// All codes share the 111 prefix, and the numbering has gaps, such as 111105 to 111107 and
		/// 111118 to 111122. Each value is set explicitly, so keep the numbers when reordering
		/// members.
		/// </summary>
		NightMode =111001,		/* Night Mode	*/
		FwdImmediate =111101,	/*Immdiate Forwarding	*/
		FwdBusy =111102,		/*busy Forwarding	*/
		FwdNoAnswer =111103,	/*No Answer Forwarding	*/
		FwdBNA =111104,		/*Busy&No Answer Forwarding	*/
		FwdBothRing =111105,	/*Both Ring Forwarding	*/
		FwdFollowMe =111107,	/*Follow-Me Destination Setting Forwarding	*/
		Dnd =111108,			/*Do Not Disturb	*/
		AnsMsgWaiting =111109,	/*Answer Message Waiting	*/
		CancelAllMsgWait =111110,/*Cancel All Message Waiting	*/
		CancelMsgWait =111111,	/*Cancel Message Waiting	*/
		CustMsgSet =111114,		/*Customer Definable Message Setting	*/
		BackMusic =111118,		/*Background Music	*/
		SetExtName =111122,		/*Extension Name Setting	*/
		AdjustRingVol =111137,	/*Adjustable Ringing Volume	*/
		SetMsgIndication =111150,/*Message Indication	*/
		CancelMsgIndication=111151,/*Cancel Message Indication	*/
		SetCampOn =111204,	/*Extension Camp-On	*/
		CancelCampOn =111205,	/*Extension Camp-On Cancel	*/
		StepCall =111207,		/*Step Calling	*/
		BargeIn =111208,		/*Barge-In	*/
		LastNumberDial =111212,	/*Last Number Redial	*/
		TrunkGroupAccess =111214,/*Trunk Group Access	*/
		SpecTrunkAccess =111215,/*Specific Outside Line Access 	*/
		InternalPage =111219,	/*Internal Paging	*/
		ExternalPage =111220,	/*External Paging	*/
		AnsInternalPage =111221,/*Internal Paging Answer	*/
		AnsExternalPage =111222,/*External Paging Answer	*/
		AnsSameGrpPage =111223,	/*Answering Paged Call for Same Group	*/
		CombinedPage =111224,	/*Combined Internal and External Paging	*/
		GroupPickup =111225,	/*Pickup for Same Group	*/
		SpecGroupPickup =111226,/*Directed Group Pickup	*/
		CallPickup =111227,	/*Specific Call Pickup	*/
		OtherGrpPickup =111228,/*Pickup for Other Group	*/
		DirectPickup =111229,	/*Designated Extension Call Pickup	*/
		TrunkPickup =111230,	/*Outside Call Pickup	*/
		Park =111231,			/*Call Park	*/
		Unpark =111232,	/*Call Retrieve	*/
		GroupHold =111233,		/*Group Hold	*/
		GroupUnhold =111234,	/*Group Hold	*/
		PersonalPark =111235,	/*Personal Park	*/
		Doorphone =111236,		/*Doorphone	*/
		VoiceOver =111241		/*VOICE OVER IP Volume Control	*/
	}

	//template 3
	public enum OMForwardMode{
		/// <summary>
		/// AllCancel is 0, so a default or uninitialised OMForwardMode means every forwarding mode
		/// is cancelled.
		/// </summary>
		AllCancel = 0,
		Immediate = 1,
		Busy = 2,
		NoAnswer = 3,
		BusyNoAnswer = 4,
		BothRing = 5
	}


	//template 6
	public enum OMDnDMode{
		/// <summary>
		/// AllCancel is 0, so a default OMDnDMode clears do-not-disturb.
		/// </summary>
		AllCancel = 0,
		OutsideLine = 1,
		Intercom = 2,
		/// <summary>
		/// All is 3, which equals OutsideLine | Intercom, that is 1 | 2. Transfer is a separate
		/// value, 4.
		/// </summary>
		All = 3,
		Transfer = 4,
		// Members the CTI server (053) uses.
		Auto = 5,
	}

	//template 8
	public struct OpModeDef{
		public uint Mode; 		/* Ordinary Mode          : 0 */
		public uint GroupNo;	/* Group Call Mode        : 1 */
	}
	//template 8
	public delegate void NightModeEvent(int ResultCode, OpModeDef[] modes);

	//template 9
	public delegate void ExtensionEvent(int ResultCode, String[] extensions);

	//template 10
	public delegate void TrunkEvent(int ResultCode, int[] trunks);

	//template 13
	public struct ForwardDef{
		/// <summary>
		/// A default ForwardDef has Condition 0, a null Number and On false.
		/// </summary>
		public uint Condition; 	/* The Forwarding Mode that the data notifies : 0-4 */
		public String Number;   	/* Forwarding Destination */
		public bool On;
	}
	public delegate void ForwardEvent(int ResultCode, String ext, ForwardDef[] fwdItems);

	//template 14
	public delegate void FollowMeEvent(int ResultCode, String ext, String[] numbers);

	//template 15
	public delegate void AcdAgentForGrpEvent(int ResultCode,String ext, AcdModeDef[] items);
	public struct AcdModeDef{
		public uint Mode;  		/* Login/Logout status of the ACD Agent: 0 Logout, 1 Login,  2  Not Agent */
		public uint ACDGroupNo; 	/* ACD Group Number    : */
	}

	//template 16
	public delegate void AllAcdAgentForGrpEvent(int ResultCode,AllAcdModeDef[] items);

	public struct AllAcdModeDef{
		public String ExtNo;   	/* The extension number of the ringing destination */
		/// <summary>
		/// Only bit 0 of each element carries the flag. Mask with 1 rather than comparing the whole
		/// value to 0 or 1. The array is null in a default instance.
		/// </summary>
		public uint[] flags;   	/* Bit 0 :  flag(0/1) 0-Login 1-Logout */
	}	

	//template 19
	public struct IncomingRingGroupDef{
		public uint Mode;/*Specifies the Incoming Ring Group Mode :1 UCD/Sequential Hunting/Multiple Call, 2 Rotary, 3 Overflow, 4 Section */
		public uint ACDGroupNo; 		/* Group number */
		public uint NightAnnouncement; /* 0: without 1 :Night Transfer Extension Number 2: Trunk Extension Number 3: Do Not Transfer */
		public uint PriorityData;
	}
	//template 19
	public delegate void AcdIncomingForGrpEvent(int ResultCode,uint ringGrp, IncomingRingGroupDef[] items);

	//template 26
	public delegate void DndEvent(int ResultCode, String ext, OMDnDMode mode);

	//template 36
	public delegate void ExtNameEvent(int ResultCode, String extNo, String name);

	//template 37
	public struct AllExtNamesDef{
		public string ExtNo;		/* The extension number of which the name is notified */
		public string Name;		/* Extension Name */
		/// <summary>
		/// Name and NameFullChar are separate strings, and either can be null in a default
		/// instance.
		/// </summary>
		public string NameFullChar;  /* Extension Name(only specified by the full-widthed character) */
	}
		//template 38
	public delegate void AllExtNameEvent(int ResultCode,AllExtNamesDef[] items);

	//template 42
	public delegate void PersonalGreetEvent(int ResultCode, String ext, int msg);


	//template 45
	public struct ButtonDef{
		public uint ButtonNo;  	//DSS or Prog button number
		public String FunctionNo; 	//Function number
		/// <summary>
		/// This holds the fixed feature code, with the 111 prefix, when the function is one.
		/// DssKeyEvent reports its keys as ButtonDef values.
		/// </summary>
		public String ExpansionData;  	//Fixed Feature(111) Feature code or not
		public String FunctionName; 	//Function Name
	}
	public struct DssKeyDef{
		public uint KeyNo;  	//DSS key number
		public String FunctionNo; 	//Function number
		public String ExpansionData;  	//Fixed Feature(111) Feature code or not
		public String FunctionName; 	//Function Name
	}
	//template 45
	public delegate void DssKeyEvent(int ResultCode, uint dssNo, ButtonDef[] items);
	public delegate void ProgKeyEvent(int ResultCode,String extNo, ButtonDef[] keys);



	//template 102
	public delegate void TextMsgEvent(int ResultCode, TextMsgDef[] items);
	public struct TextMsgDef{
		public uint TxtNo; 		/* Text Message Number see table */
		public String TxtData;   	/* Optional Data */
	}

	
	//template103
	public delegate void MyTextMsgEvent(int ResultCode,String ext, int msgNo, String addData);

	//template 106
	public delegate void GetTermTypeEvent(int ResultCode,String ext,OMTerminalType termType);
	public enum OMTerminalType{
		UNASSIGNED = 0,
		UNKNOWN ,
		IP_PHONE ,
		MLT ,
		SLT ,
		DSS_CONSOLE ,
		SLT_ADAPTOR ,
		RS232_ADAPTOR ,
		LAN_ADAPTOR ,
		VMSU ,
		PHS ,
		S_POINT ,
		S_POINT_LOOP ,
		/// <summary>
		/// Members up to S_POINT_LOOP take implicit values 1 to 12, and the explicit numbering
		/// picks up at 13. Inserting a member above this line would shift the implicit values and
		/// give two names the value 13.
		/// </summary>
		IP_NGT = 13,
		IP_H323 = 14,
		IP_SIP = 15,
		IP_MEGACO = 16,
		IP_DT700 = 17,
		MOBILE_EXT = 18,
		INMAIL = 19,
		HANDSETCORD = 20,
		SINGLE_PHS = 21,
		SPEAKER = 22,
		RINGER = 23,
		DOORPHONE = 24,
		AUDIO = 25,
		DISPLAY = 26,
		APR = 27
	}

	//template 900
	public delegate void VirtualExtEvent(int ResultCode, String[] virtualExtensions);

	
	//template 110
	public delegate void SetResultEvent(int ResultCode, int FunctionId);

	//template 115
	public enum OMPriority{
		None = 0,
	 	/// <summary>
	 	/// Values are implicit, so High is 1, Level2 to Level6 are 2 to 6, and Low is 7; a smaller
	 	/// nonzero number is a higher priority. Adding or reordering members renumbers everything
	 	/// after the change.
	 	/// </summary>
	 	High,  /* High Priority	*/
		Level2, /* Low Level2 Priority	*/
		Level3, /* Low Level3 Priority	*/
		Level4, /* Low Level4 Priority	*/
		Level5, /* Low Level5 Priority	*/
		Level6, /* Low Level6 Priority	*/
		Low /* Low Priority	*/
	}

	//template 122
	public struct ServiceCodeDef{		 
		/// <summary>
		/// Both fields are strings holding digits, with at most 4 digits here and 9 in ServiceCode.
		/// Keep them as strings so that leading zeros survive.
		/// </summary>
		public String ProgNo;	/* N(4) The programming number used in FURTURE  For KeyMap */
		public String ServiceCode;/* N(9) The Service Code used by the User to make modifications from a extenson */		 
	}
		
	//template 122
	public delegate void SvcCodeEvent(int ResultCode,ServiceCodeDef[] codes);

	//OMResultCode, FAIL/PASS
	public enum OMErrorCodes {
		/// <summary>
		/// The trailing numbers are only the position of each code in the list, not its value; the
		/// values jump in groups of hundreds. Success is 1, not 0, so a zero or default ResultCode
		/// never reads as success. Callbacks pass ResultCode as int, so cast to OMErrorCodes before
		/// comparing.
		/// </summary>
		Success = 1,		/*1*/
		ParamSetting = 100,	/*2*/
		ParamRange = 101,	/*3*/
		NotFound = 200,	/*4*/
		Timeout = 201,	/*5*/
		NotLogin = 202,	/*6*/
		Over = 203,		/*7*/
		ProtocolVersion = 204,/*8*/
		Destination = 205,	/*9*/
		CygnusVersion = 206,/*10*/
		Authority = 300,	/*11*/
		Reject = 400,		/*12*/
		Server	= 800,		/*13*/
		ApiInside = 900	/*14*/
	}

}
