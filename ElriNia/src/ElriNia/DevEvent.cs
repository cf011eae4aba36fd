/*
 * Declares the shared vocabulary of device events: delegates for ACD agent state and activity
 * changes, and enums for agent states, emergency modes, admin and autosave modes, and the ids,
 * functions, modes, states and types of phone buttons. BusyLamp holds one busy-lamp entry (number,
 * extension, label, trunk and local flags, lamp mode) and decides from its extension whether it
 * counts as DSS. BlfHandler is a one-method callback contract that takes an untyped state. In each
 * enum, the members marked as used by the CTI server come after the highest original value.
 */
using System;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	#region ACD Events
	public delegate void AcdAgentStateEvent(AgentStateArgs args);
	
	public enum AcdAgentStates
	{
		Ready		= 0,
		Out			= 1,
		OffDuty		= 2,
		WrapUp		= 3,
		Busy		= 4,
		NonAcd		= 5,
		Emergency	= 6
	}

	public enum AcdEmergencyModes
	{
		EmgCall	= 0,
		BargeIn	= 1,
		Idle	= 2,
		Monitor	= 3,
		Conference	= 4,
		Revert	= 5,
		// Members the CTI server (053) uses.
		terminateEmergency = 6,
		silentMonitor = 7,
		silentCoach = 8,
	}
	
	/// <summary>
	/// As a Flags enum, buttons combine with bitwise OR, e.g. Login | Wrapup = 5, and None (0)
	/// means no button.
	/// </summary>
	[Flags]
	public enum AcdButtons
	{
		None		=	0,
		Login		=   1,
		OffDuty		=   2,
		Wrapup		=   4,
		Emergency	=   8
	}
	#endregion ACD Events
	
	#region Device Events
	
	#region Activity
	public delegate void ActivityChangeEvent(DateTime lastTime);
	#endregion Activity
	/// <summary>
	/// Prohibited is 0, so an AdminModes field that was never assigned reads as Prohibited.
	/// </summary>
	public enum AdminModes
	{
		Prohibited  = 0,
		BuiltIn		= 1,
		Installer	= 2,
		SysAdminA	= 3,
		SysAdminB	= 4,
		UserAdmin	= 5
	}

	
	/// <summary>
	/// Erase is 0, so an unassigned AutoSaveMode field reads as Erase.
	/// </summary>
	public enum AutoSaveMode
	{
		Erase =0,	// SaveNot
		Save  =1	// SaveLcl
	}

	#region Button Functions

	/// <summary>
	/// Every value has the high bit 0x80000000 set, which is why the enum is based on uint: these
	/// constants do not fit in an int. The low bits carry the function code, which runs from 0x00
	/// to 0x5B and then continues from 0x100.
	/// </summary>
	public enum ButtonFunctions : uint
	{
		Unassigned	= 0x80000000,
		Dss			= 0x80000001,
		MicKey		= 0x80000002,
		DndKey		= 0x80000003,
		BgmKey		= 0x80000004,
		Headset		= 0x80000005,
		Transfer	= 0x80000006,
		Conference	= 0x80000007,
		CallHistory	= 0x80000008,
		NightSvc	= 0x80000009,
		FwdImmed	= 0x8000000A,
		FwdBusy		= 0x8000000B,
		FwdNoAns	= 0x8000000C,
		FwdBNA		= 0x8000000D,
		FwdBothRing	= 0x8000000E,
		FollowMe	= 0x8000000F,
		Unused1		= 0x80000010, // OutBndProhibit
		Unused2		= 0x80000011, // VrsHostPause
		TextMsg		= 0x80000012,
		ExtPage		= 0x80000013,
		ExtAllPage	= 0x80000014,
		IntPage		= 0x80000015,
		IntAllPage	= 0x80000016,
		PrivacyRls	= 0x80000017,
		PickupOwn	= 0x80000018,
		PickupAny	= 0x80000019,
		PickupSpec	= 0x8000001A,
		CommonAbbr	= 0x8000001B,
		GroupAbbr	= 0x8000001C,
		RepeatDial	= 0x8000001D,
		SavedRedial	= 0x8000001E,
		MemoDial	= 0x8000001F,
		Unused20	= 0x80000020, // ManualDal
		CallWaiting	= 0x80000021,
		BargeIn		= 0x80000022,
		CampOn		= 0x80000023,
		StepCall	= 0x80000024,
		DndOverride	= 0x80000025,
		MsgWaiting	= 0x80000026,
		RoomMonitor	= 0x80000027,
		TransmitCut	= 0x80000028,
		Buzzer		= 0x80000029,
		BossFwd		= 0x8000002A,
		SeriesCall	= 0x8000002B,
		Hold		= 0x8000002C,
		ExcHold		= 0x8000002D,
		HuntWdraw	= 0x8000002E,
		RevVOver	= 0x8000002F,
		VoiceOver	= 0x80000030,
		Redirect	= 0x80000031,
		AcctCode	= 0x80000032,
		GenRelay	= 0x80000033,
		VrsMsgIRG	= 0x80000034,
		WaitMsg		= 0x80000035,
		ExtFwdByDP	= 0x80000036,
		NameChange	= 0x80000037,
		PresenceA	= 0x80000038,
		PresenceB	= 0x80000039,
		FwdImmGrp	= 0x8000003A,
		FwdRnaGrp	= 0x8000003B,
		FwdDndGrp	= 0x8000003C,
		Unused3D	= 0x8000003D, // GrpDnd
		Unused3E	= 0x8000003E, // CpgPkup
		CliRestrict	= 0x8000003F,
		Unused40	= 0x80000040, // OutbndOverride
		Unused41	= 0x80000041, // VrsPagePause
		CtiConn		= 0x80000042,
		Unused43	= 0x80000043, // PriLogin
		Unused44	= 0x80000044, // SecLogin
		Unused45	= 0x80000045, // Logoff
		Unused46	= 0x80000046, // Notify
		Unused47	= 0x80000047, // PriLogoff
		KeyPadFac	= 0x80000048,
		KeyPadHold	= 0x80000049,
		KeyPadRetv	= 0x8000004A,
		KeyPadConf	= 0x8000004B,
		TollRestrict= 0x8000004C,
		VMailMsg	= 0x8000004D,
		ConvRecord	= 0x8000004E,
		AuotAttend	= 0x8000004F,
		TandemRing	= 0x80000050,
		FwdLine		= 0x80000051,
		IpCallLog	= 0x80000052,
		RecordFunc	= 0x80000053,
		LineDrop	= 0x80000054,
		DirDialing	= 0x80000055,
		CallRefuse	= 0x80000056,
		CliRefuse	= 0x80000057,
		DdiModeChg	= 0x80000058,
		DoNotCall	= 0x80000059,
		DncData		= 0x8000005A,
		LiveMon		= 0x8000005B,
		Unused100	= 0x80000100, // TrkGrp2nd
		LineKey		= 0x80000101,
		TrunkGrp	= 0x80000102,
		VirtExt		= 0x80000103,
		ParkHold	= 0x80000104,
		LoopKey		= 0x80000105,
		NetTrunk	= 0x80000106,
		StationPark	= 0x80000107,
		CapKey		= 0x80000108,
		Unused109	= 0x80000109, // CapHold
		AcdLogin	= 0x8000010A,
		Unused10B	= 0x8000010B, // AcdLogoff
		EmgCall		= 0x8000010C,
		AcdOffDuty	= 0x8000010D,
		AcdWorkEnd	= 0x8000010E,
		AcdMonitor	= 0x8000010F,
		AcdWaiting	= 0x80000110,
		AcdWrapup	= 0x80000111,
		AcdOverflow	= 0x80000112,
		AcdQCheck	= 0x80000113,
		// Members the CTI server (053) uses.
		PhoneButtonTrunk = 2147483924,
		PhoneButtonCfwdToggle = 2147483926,
		PhoneButtonLine = 2147483928,
	}
	#endregion Button Functions

	#region Button Ids
	public enum ButtonIds
	{
		// IS 8000 Series 24-Key selector
		Dialpad0	= 0,
		Dialpad1	= 1,
		Dialpad2	= 2,
		Dialpad3	= 3,
		Dialpad4	= 4,
		Dialpad5	= 5,
		Dialpad6	= 6,
		Dialpad7	= 7,
		Dialpad8	= 8,
		Dialpad9	= 9,
		Asterisk	= 10,
		Pound		= 11,
		/// <summary>
		/// FKeyOffset is a base, not a key: function key n has id 16 + n, so Transfer (F1) is 17
		/// and Dir (F12) is 28.
		/// </summary>
		FKeyOffset	= 16,
		Transfer	= 17,	// F1 (F0)
		Redial		= 18,	// F2 (F1)
		Conf		= 19,	// F3 (F2)
		Hold		= 20,	// F4 (F3)
		HookFlash	= 21,	// F5 (F4)
		Feature		= 22,	// F6 (F5)
		Answer		= 23,	// F7 (F6)
		Speaker		= 24,	// F8 (F7)
		Call2		= 25,	// F9 (F8)
		Mic			= 26,	// F10 (F9)
		Msg			= 27,	// F11 (F10)
		Dir			= 28,	// F12 (F11)
		VolDown	   = 31,
		VolUp      = 32,
		Page	   = 40,
		Protect	   = 41,
		Menu	   = 42,
		Clear	   = 43,	// A (F12)
		Enter	   = 44,	// B (F13)
		Up		   = 45,	// C (F14)
		Down	   = 46,	// D (F15)
		Left	   = 47,	// E (F16)
		Right	   = 48,	// F (F17)
		/// <summary>
		/// Line keys run from 49 to 72, so LineKeyN = 48 + N; e.g. LineKey24 is 72.
		/// </summary>
		LineKey1	= 49,
		LineKey2	= 50,
		LineKey3	= 51,
		LineKey4	= 52,
		LineKey5	= 53,
		LineKey6	= 54,
		LineKey7	= 55,
		LineKey8	= 56,
		LineKey9	= 57,
		LineKey10	= 58,
		LineKey11	= 59,
		LineKey12	= 60,
		LineKey13	= 61,
		LineKey14	= 62,
		LineKey15	= 63,
		LineKey16	= 64,
		LineKey17	= 65,
		LineKey18	= 66,
		LineKey19	= 67,
		LineKey20	= 68,
		LineKey21	= 69,
		LineKey22	= 70,
		LineKey23	= 71,
		LineKey24	= 72,
		/// <summary>
		/// Option keys follow as 72 + N, up to OptKey16 = 88.
		/// </summary>
		OptKey1	= 73,
		OptKey2	= 74,
		OptKey3	= 75,
		OptKey4	= 76,
		OptKey5	= 77,
		OptKey6	= 78,
		OptKey7	= 79,
		OptKey8	= 80,
		OptKey9	= 81,
		OptKey10   = 82,
		OptKey11   = 83,
		OptKey12   = 84,
		OptKey13   = 85,
		OptKey14   = 86,
		OptKey15   = 87,
		OptKey16   = 88,
		/// <summary>
		/// DSS keys follow as 88 + N, so DSSKey1 is 89 and DSSKey60 is 148.
		/// </summary>
		DSSKey1	= 89,
		DSSKey2	= 90,
		DSSKey3	= 91,
		DSSKey4	= 92,
		DSSKey5	= 93,
		DSSKey6	= 94,
		DSSKey7	= 95,
		DSSKey8	= 96,
		DSSKey9	= 97,
		DSSKey10   = 98,
		DSSKey11   = 99,
		DSSKey12   = 100,
		DSSKey13   = 101,
		DSSKey14   = 102,
		DSSKey15   = 103,
		DSSKey16   = 104,
		DSSKey17   = 105,
		DSSKey18   = 106,
		DSSKey19   = 107,
		DSSKey20   = 108,
		DSSKey21   = 109,
		DSSKey22   = 110,
		DSSKey23   = 111,
		DSSKey24   = 112,
		DSSKey25   = 113,
		DSSKey26   = 114,
		DSSKey27   = 115,
		DSSKey28   = 116,
		DSSKey29   = 117,
		DSSKey30   = 118,
		DSSKey31   = 119,
		DSSKey32   = 120,
		DSSKey33   = 121,
		DSSKey34   = 122,
		DSSKey35   = 123,
		DSSKey36   = 124,
		DSSKey37   = 125,
		DSSKey38   = 126,
		DSSKey39   = 127,
		DSSKey40   = 128,
		DSSKey41   = 129,
		DSSKey42   = 130,
		DSSKey43   = 131,
		DSSKey44   = 132,
		DSSKey45   = 133,
		DSSKey46   = 134,
		DSSKey47   = 135,
		DSSKey48   = 136,
		DSSKey49   = 137,
		DSSKey50   = 138,
		DSSKey51   = 139,
		DSSKey52   = 140,
		DSSKey53   = 141,
		DSSKey54   = 142,
		DSSKey55   = 143,
		DSSKey56   = 144,
		DSSKey57   = 145,
		DSSKey58   = 146,
		DSSKey59   = 147,
		DSSKey60   = 148,
		/// <summary>
		/// Soft keys, Help and Exit form a separate block from 253 to 258, and the hook and LED ids
		/// form another that starts at 512.
		/// </summary>
		SoftKey1   = 253,
		SoftKey2   = 254,
		SoftKey3   = 255,
		SoftKey4   = 256,
		Help	   = 257,
		Exit	   = 258,
		HookSwitch = 512,
		HookOff	   = 513,
		HookOn	   = 514,
		BigLed     = 515,
		// Members the CTI server (053) uses.
		XStart = 517,
		FwdSkip = 520,
		RevSkip = 521,
		Pause = 522,
		RECALL = 528,
		BACK = 529,
		K3 = 534,
		Key1 = 536,
		Directory = 537,
		Key0 = 539,
		DN1 = 540,
		Drop = 541,
		Mute = 542,
		TrunkAccess = 543,
		LP20 = 544,
		LP1 = 545,
		HF1 = 546,
		Fixed1 = 547,
		SaveRepeat = 548,
		DN25 = 549,
		// Member the client library (056 CustomFunction) uses.
		BNT_APPEARANCE = 552,
	}
	#endregion Button Ids

	#region Button Modes
	/// <summary>
	/// Each key type is a distinct single bit, from 0x01 to 0x20.
	/// </summary>
	public enum ButtonModes
	{
		// Key Types
		Dummy	=	0x01,
		Call	=	0x02,
		Feature	=	0x04,
		Keypad	=	0x08,
		Local	=	0x10,
		Display	=	0x20
	}
	#endregion Button Modes
	#region Button States
	public enum ButtonStates
	{
		Down	=	1,
		Up		=	2,
		/// <summary>
		/// DownAndUp equals Down | Up numerically (1 | 2 = 3).
		/// </summary>
		DownAndUp	= 3,
		// Members the CTI server (053) uses.
		Idle = 4,
	}
	#endregion Button States

	#region Button Types
	/// <summary>
	/// The original types run from 0x00 to 0x07; the CTI members use 9, 11, 12 and 14, leaving 8,
	/// 10 and 13 unassigned.
	/// </summary>
	public enum ButtonTypes
	{
		Other			= 0x00,
		OneTouchInternal= 0x01,
		OneTouchExternal= 0x02,
		CO				= 0x03,
		CAP				= 0x04,
		SIE_CAR			= 0x05,
		TrunkGroup		= 0x06,
		RouteAdvance	= 0x07,
		// Members the CTI server (053) uses.
		Speed = 9,
		RingAgain = 11,
		Login = 12,
		DirectDial = 14,
	}
	#endregion Button Types
	#endregion Device Events

    /// <summary>
    /// A single-method contract whose FireDevChange receives its state as a plain object.
    /// </summary>
    public interface BlfHandler
    {
        void FireDevChange(object state);
    }
    [Serializable]
    public class BusyLamp : ICloneable
    {
        protected internal int m_num;
        protected internal string m_ext;
        protected internal string m_label;
        protected internal string m_last;
        protected internal bool m_trunk;
        protected internal bool m_local;
        protected internal LampModes m_mode;
        /// <summary>
        /// Starts true through its initializer, which runs before the constructor body, so the
        /// Extension assignment in the constructor always tests a new lamp starting from true.
        /// </summary>
        protected internal bool m_DSS = true;

        /// <summary>
        /// The extension goes through the Extension setter rather than straight into m_ext, so DSS
        /// is decided at construction: "1234" keeps DSS true, while "12A4" or null makes it false.
        /// </summary>
        public BusyLamp(int num, string ext, bool local)
        {
            m_num = num;
            Extension = ext;
            m_local = local;
            m_label = string.Empty;
            m_last = string.Empty;
            m_trunk = false;
            m_mode = LampModes.Off;
        } // constructor

        virtual public int LampNumber
        {
            get { return (m_num); }
            set { m_num = value; }
        } // LampNumber

        virtual public string Extension
        {
            // A null extension reads back as an empty string.
            get { if (m_ext != null) return (m_ext); else return (string.Empty); }
            // DSS only moves from true to false here. Once a non-digit or null extension has
            // cleared it, assigning "200" later does not set it back; only the DSS setter can do
            // that.
            set
            {
                m_ext = value;
                if (value != null)
                {
                    if (m_DSS)
                    {
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (!Char.IsDigit(value[i]))
                            {
                                m_DSS = false;
                                break;
                            }
                        } // for i
                    } // if DSS
                }
                else
                    m_DSS = false;
            }
        } // Extension

        virtual public string Label
        {
            get { if (m_label != null) return (m_label); else return (string.Empty); }
            set { m_label = value; }
        } // Label

        virtual public bool IsTrunk
        {
            get { return (m_trunk); }
            set { m_trunk = value; }
        } // IsTrunk

        virtual public bool Local
        {
            get { return (m_local); }
            set { m_local = value; }
        }

        virtual public bool DSS
        {
            get { return (m_DSS); }
            set { m_DSS = value; }
        }

        virtual public LampModes Mode
        {
            get { return (m_mode); }
            set { m_mode = value; }
        }

        /// <summary>
        /// Passing m_ext through the constructor reruns the DSS check, so DSS is copied explicitly
        /// afterwards to keep the source's value, including one set directly. m_last is copied
        /// field to field because it has no property. The result is always a plain BusyLamp, even
        /// when Clone is called on a subclass instance.
        /// </summary>
        virtual public object Clone()
        {
            BusyLamp newLamp = new BusyLamp(m_num, m_ext, m_local);
            newLamp.Mode = m_mode;
            newLamp.DSS = m_DSS;
            newLamp.IsTrunk = m_trunk;
            newLamp.m_last = m_last;
            // A null label is left as the constructor's empty string.
            if (m_label != null)
                newLamp.Label = m_label;
            return (newLamp);
        }
    } // class BusyLamp
}
