/*
 * Holds the state and setup of one phone device that links TAPI line and phone objects, key lamps,
 * ACD, parking and voice-mail handling to the listeners that subscribe to its events. Constants
 * give the key, lamp and LED codes and the XML tag names for the configuration file, and fields
 * keep the calls in play, key assignments and pending-operation flags that the rest of the partial
 * class reads and changes. Every public event stores its handlers in an internal delegate and adds
 * or removes them only while holding _EventLock. AcquireLicenses builds m_acquiredLicenses from
 * the requested modes, asking the license server only for modes not already held, and
 * ReleaseLicenses hands them back and drops the device to CtiManager.sharedLicenses. The remoting
 * lease is stretched to seven days so the object can stay reachable across long idle periods.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using BraviRia;
using ElriNia;
using MimeVio;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
	public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, ILineListener, IPhoneListener, BlfHandler, IVoiceMail
	{
		/// <summary>
		/// Initial value of m_phoneStates; PHONE_STATES_OTHER is the only other state constant
		/// declared here.
		/// </summary>
		internal const int PHONE_STATES_NORMAL = 0xe0;
		internal const int PHONE_STATES_OTHER = 0xe1;
		
		private const int MAX_LOCAL_LAMPS = 44;
		private const int MAX_EXT_LAMPS = 96;

		private const int FIRST_LINEKEY = 28;
		private const int FIRST_LAMP = 28;

		private const int LAST_LINE_KEY = 76;

		private const int FIRST_DSS = 52;
		private const int LAST_DSS = 67;
		private const int NUM_BLF = 40;

		private const int LAST_LINE_ADDRESS = 24;

		private const int FIRST_DSS_ADDR = 26;
		private const int LAST_DSS_ADDR = 41;
		
		private const int ANSWER_TIMEOUT = 20;

		private const int BIG_LED = 80;
	
		internal const int FUNCTION_TRANSFER = 2;
		internal const int FUNCTION_REDIAL = 35;
		internal const int FUNCTION_CONF = 1;
		internal const int FUNCTION_HOLD = 4;
		internal const int FUNCTION_RECALL = 5;
		internal const int FUNCTION_SPEAKER = 21;
		internal const int FUNCTION_VOL_DOWN = 20;
		internal const int FUNCTION_VOL_UP = 19;

		/// <summary>
		/// 0x90000000 is larger than int.MaxValue, so the cast needs unchecked and gives the
		/// negative value -1879048192.
		/// </summary>
		internal const int FUNCTION_BASE = unchecked((int)0x90000000);

		private const int FIRST_LINE_LED = 0;
		private const int MAX_LINE_LEDS = 24;
		private const int MAX_FUNC_LEDS = 16;
		private const int MAX_BLF_LEDS = 20;

		/// <summary>
		/// LED mode codes; the set goes from 0 to 7 and has no code for 5.
		/// </summary>
		private const int LED_OFF = 0;
		private const int LED_FLUTTER = 1;
		private const int LED_WINK = 2;
		private const int LED_FLASHING = 3;
		private const int LED_RAPIDWINK = 4;
		private const int LED_INTUNLIT = 6;
		private const int LED_STEADY = 7;

		private const string CALLFORWARD		= "CALLFORWARD";
		private const string DNDKEY				= "DNDKEY";
		private const string HEADSET			= "HEADSET";

		private const string ACDLOGIN			= "ACDLOGIN/OUT";
		private const string ACDOFFDUTY			= "ACDOFFDUTY";
		private const string ACDWRAPUP			= "ACDWRAPUP";
		private const string ACDWAITING			= "ACDWAITING";

		private const string ACDMONITOR			= "ACDMONITOR";
		private const string ACDEMERGENCYCALL	= "ACDEMERGENCYCALL";

		internal const string DIALPAD			= "0123456789*#";

		/// <summary>
		/// Name of the XML configuration file and the element names looked up in it.
		/// </summary>
		private const string CONFIG_FILE_NAME	= "TapiConfig.xml";
		private const string CONFIG_TAG			= "TapiConfig";
		private const string HEADSET_TAG		= "HeadsetKey";
		private const string LOCAL_TAG			= "Local";
		private const string EXTENDED_TAG		= "Extended";
		private const string LAMP_TAG			= "Lamp";
		private const string NUMBER_TAG			= "Number";
		private const string EXTENSION_TAG		= "Extension";
		private const string ICM_TAG			= "ICM";
		private const string LABEL_TAG			= "Label";
		private const string DIRECTORY_TAG		= "Directory";
		private const string TYPE_TAG			= "Type";
		private const string LOCATION_TAG		= "Location";
		private const string CDATA_TOKEN		= "CDATA";
		private const string EMPTY_STRING		= "";

		private const string VOICE_MAIL_TAG		= "VoiceMail";
		private const string VMAIL_ENABLED_TAG	= "Enabled";

		private const string TERMINATOR_TAG		= "Terminator";
		private const string DIAL_TERM_TAG		= "DialTerminator";

		private const string SPEED_DIAL_TAG		= "SpeedDial";

		private const string PAGING_TAG			= "Paging";
		private const string ZONE_TAG			= "Zone";
		private const string CODE_TAG			= "Code";

		private const string INT_A				= "InternalA";
		private const string INT_B				= "InternalB";
		private const string INT_C				= "InternalC";
		private const string INT_ALL			= "InternalAll";

		private const string EXT_A				= "ExternalA";
		private const string EXT_B				= "ExternalB";
		private const string EXT_C				= "ExternalC";
		private const string EXT_ALL			= "ExternalAll";

		private const string ALL_ZONES			= "AllZones";

		private const string EMERGENCY_NUMBER	= "EmergencyNumber";

		private const string DIAL_RULE			= "DialingRule";
		private const string PLAN_LENGTH		= "PlanLength";

		private const string FEATURE_TAG		= "Feature";

		internal const string VM_BI				= "BI";
		internal const string VM_ML				= "ML";
		internal const string VM_MD				= "MD";
		internal const string VM_MS				= "MS";
		internal const string VM_MN				= "MN";
		internal const string VM_SC				= "SC";
		internal const string VM_AG				= "AG";
		
		internal const string BOGUS_PASSWORD	= "0000";

		/// <summary>
		/// Both feature fields are filled by the constructor with fixed bit patterns cast to
		/// TelephonyFeatures.
		/// </summary>
		private TelephonyFeatures m_SupportedFeatures;
		private TelephonyFeatures m_FeatureMask;
		
		private DateTime m_writeTime = DateTime.Now;		// limits device updates (shared lines wash out the display)
		internal int curCALTETIXLine = -1;							// line of the last button referenced
		internal int replyPending = -1;							// line number with a reply pending
		internal int keyPending = -1;							// line number with function keys that need to be reset
		internal int lampPending = -1;
		
		internal LampModes m_saveMW = LampModes.Off;
		internal LampModes m_ringMW = LampModes.Off;
		
		private DeviceDescriptor m_desc;
		private DeviceDescriptor m_phoneDesc;

		private ArrayList m_monitors;
		private ArrayList m_blfMonitors;
		
		/// <summary>
		/// Created here rather than in the constructor, so it is non-null for both constructors.
		/// </summary>
		internal ArrayList m_dropList = new ArrayList();

		private IPhoneMsgClient m_skHandler;
		private UdpEventSource m_skMonitor;
		private PhoneMsg m_displayReq;
		
		//
		//	telephony objects
		//------------------------------------------------------------------------------------------
		//
		internal ArrayList m_Calls;
		internal string lastDisplay = "";
		internal int dndKey = -1;
		internal int fwdKey = -1;
		internal int ansKey = -1;
		internal int headsetKey = -1;
		internal int loginKey = -1;
		internal int wrapKey = -1;
		internal int restKey = -1;
		internal int emgKey = -1;

		internal AcdAgentStates m_acdState = AcdAgentStates.NotReady;

		internal int saveTrunk = -1;
		internal int answerAddress = -1;
		internal int completeTransferWaitTime = -1;
		internal bool m_useBlindTransfer = true;

		internal ITapiLine  tapiLine;
		internal ITapiPhone tapiPhone;
		internal IPhone		m_Phone;
		internal ILine		m_Line;
		
		internal bool m_isElite;
		internal bool m_IPK2;

		internal int linePermID;
		internal bool m_tspReq;
		internal int m_ringRequest;
		internal bool m_msgWait;

		internal bool m_showAll = true;

		internal bool refreshing;

		internal ForwardStates	m_fwdState = ForwardStates.Clear;
		/// <summary>
		/// Evaluates to the two-character string "4*".
		/// </summary>
		internal string parkCode = new System.Text.StringBuilder("4*").ToString();
		
		internal ICall m_ConsultCall = null;
		internal ICall m_ConfCall = null;
		internal ICall m_ActiveCall = null;
		internal ICall m_CurrentCall = null;
		internal ICall m_XfrCall = null;
		private ICall pendingCall = null;
		internal ICall saveCurrent;
		internal ICall internalHold;

		internal int m_displayWidth = 28;
		internal int m_phoneStates = PHONE_STATES_NORMAL; 

		/// <summary>
		/// Starts as an empty array rather than null, so it can be read for its length or looped
		/// over before anything is stored.
		/// </summary>
		internal ForwardingMode[] m_fwdModeList = new ForwardingMode[0];
		/// <summary>
		/// Holds a ForwardingMode built for the DND mode, kept apart from the other forwarding
		/// modes in m_fwdModeList.
		/// </summary>
		internal ForwardingMode m_dnd = new ForwardingMode(ForwardModes.DND);

		internal string m_autoCallback = "0";
		internal string m_CBRequest = "#";

		internal int m_NumExtDSS;
		
		internal int periodicUpdate;
			
		internal List<KeyLamp> m_localLamps;
		internal List<KeyLamp> m_extLamps;
		
		internal string[] m_KeyDefs;
		internal ButtonList m_btnDefs;

		internal bool lineKeysOnOneTouch;
		internal int buttonCount;
		internal int lineKeyCount;

		internal bool loaded;

		internal string primaryName;

		internal AcdButtons m_acdCommands;
		internal int m_acdGrp;

		internal Timer riw;
		internal bool shuttingDown;

		internal ICall headsetCall;
		internal bool headsetPending = false;
		internal bool autoHeadset = false;
		internal bool loggedIn = false;

		internal bool checkTrunk = false;
		internal bool autoAnswer = false;

		internal bool waitForConsult = false;
		internal bool waitCompleteTransfer = false;
		internal bool confPending = false;
		internal bool fakeConsult = false;
		internal string[] CharMap;

		internal bool parking = false;
		internal ICall parker = null;
		internal ICall pageCall = null;
		internal ICall voCall = null;
		internal bool holding = false;
		internal bool m_barging = false;
		internal DisplayRows m_allocRows;

		internal int m_buttonStates;

		internal CALTETIXDevice m_parkOriginator = null;
		internal ICall m_parkOrigCall = null;
		internal ICall m_localParkCall = null;
		/// <summary>
		/// The constructor replaces this empty array with twenty allocated entries.
		/// </summary>
		internal SpeedDial[] m_speedDials = new SpeedDial[0];

		internal DateTime lastContact = DateTime.Now;

		/// <summary>
		/// _EventLock is taken by every add and remove accessor below; _CallLock and _StateLock are
		/// separate locks, so holding one does not block code waiting on another.
		/// </summary>
		internal object _EventLock = new object();
		internal object _CallLock = new object();
		internal object _StateLock = new object();

		internal bool m_open;		// set when made selected window

		internal bool ForceLogging = false;
		internal bool LongOffering = false;
		internal CtiUser m_curUser;
		internal LicenseMode m_acquiredLicenses;
		internal bool m_hasAssistantLicense;
	
		/// <summary>
		/// Each event follows the same pattern: the backing delegate is internal so other parts of
		/// this partial class can raise it, and += and -= on a delegate field are not atomic, so
		/// the lock keeps two subscribers added at once from losing one of them.
		/// </summary>
		internal CallRemoveEvent			_RemoveCall;
		public event CallRemoveEvent		RemoveCall
		{
			add
			{
				lock(_EventLock)
				{
					this._RemoveCall += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._RemoveCall -= value;
				}
			}
		}		

		internal CallStateEvent				_CallStateChange;
		public event CallStateEvent			CallStateChange
		{
			add
			{
				lock(_EventLock)
				{
					this._CallStateChange += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._CallStateChange -= value;
				}
			}
		}
		
		internal CallInfoEvent				_CallInfoChange;
		public event CallInfoEvent			CallInfoChange
		{
			add
			{
				lock(_EventLock)
				{
					this._CallInfoChange += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._CallInfoChange -= value;
				}
			}
		}

		internal CallReplyEvent				_CallReply;
		public event CallReplyEvent			CallReply
		{
			add
			{
				lock(_EventLock)
				{
					this._CallReply += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._CallReply -= value;
				}
			}
		}

		internal DisplayChangeEvent			_DisplayChanged;
		public event DisplayChangeEvent 	DisplayChanged
		{
			add
			{
				lock(_EventLock)
				{
					this._DisplayChanged += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._DisplayChanged -= value;
				}
			}
		}

		internal LampChangeEvent			_LampChanged;
		public event LampChangeEvent		LampChanged
		{
			add
			{
				lock(_EventLock)
				{
					this._LampChanged += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._LampChanged -= value;
				}
			}
		}

		internal FeatureChangeEvent			_FeatureChanged;
		public event FeatureChangeEvent FeatureChanged
		{
			add
			{
				lock(_EventLock)
				{
					this._FeatureChanged += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._FeatureChanged -= value;
				}
			}
		}
		
		internal DeviceStateChangeEvent		_StateChanged;
		public event DeviceStateChangeEvent StateChanged
		{
			add
			{
				lock(_EventLock)
				{
					this._StateChanged += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._StateChanged -= value;
				}
			}
		}
		
		internal MessageWaitingChangeEvent	_MsgWaitChanged;
		public event MessageWaitingChangeEvent MsgWaitingChanged
		{
			add
			{
				lock(_EventLock)
				{
					this._MsgWaitChanged += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._MsgWaitChanged -= value;
				}
			}
		}
		
		internal AcdAgentStateEvent			_AgentStateChanged;
		public event AcdAgentStateEvent AgentStateChanged
		{
			add
			{
				lock(_EventLock)
				{
					this._AgentStateChanged += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._AgentStateChanged -= value;
				}
			}
		}
		internal ParkStateEvent			_ParkOrbitChanged;
		public event ParkStateEvent ParkOrbitChanged
		{
			add
			{
				lock(_EventLock)
				{
					this._ParkOrbitChanged += value;
				}
			}
			remove
			{
				lock(_EventLock)
				{
					this._ParkOrbitChanged -= value;
				}
			}
		}
	
		//------------------------------------------------------------------------------
		//			TSP device messages to application
		//------------------------------------------------------------------------------
#pragma warning disable 67
		public event CallInfoEvent OnTspCallInfo;
		public event CallStateEvent OnTspCallState;
		public event CallReplyEvent OnTspReply;
#pragma warning restore 67
		
		/// <summary>
		/// Starts false; set nowhere in the code shown here.
		/// </summary>
		private bool m_offPremActive = false;
		
		private VmRecordingEvent m_vmRecordingEvent;
		private VmBoxInfoEvent m_vmBoxInfoEvent;
		private VmBoxCountEvent m_vmBoxCountEvent;
		private VmVoidEvent m_vmVoidEvent1;
		private VmStringEvent m_vmStringEvent1;
		private VmVoidEvent m_vmVoidEvent2;
		private VmStringEvent m_vmStringEvent2;
		private VmStringEvent m_vmStringEvent3;

		// stuff for voice mail
		internal bool m_vmAvail = false;
		/// <summary>
		/// Voice-mail flags and counters all start cleared; m_vmInfo and m_vmMsgInfo stay null
		/// until assigned.
		/// </summary>
		internal bool _signedIn = false;
		internal bool m_vmOpen = false;
		internal int m_vmOpenCount = 0;
		internal bool m_vmPlaying = false;
		internal bool m_vmPaused = false;
		internal bool m_vmInfoPending = false;
		internal VmMessageCountArgs m_vmInfo;
		internal List<VmMessageInfo> m_vmMsgInfo;
		internal byte[] m_vmResponse;
		internal byte[] m_vmEvent;
		internal GCHandle m_vmEvtHandle;
		internal GCHandle m_vmRespHandle;
		/// <summary>
		/// Both pointers start as IntPtr.Zero and the GCHandle fields start unallocated.
		/// </summary>
		internal IntPtr m_vmEvtPtr = IntPtr.Zero;
		internal IntPtr m_vmRespPtr = IntPtr.Zero;

		internal object VmLock = new object();
		internal object VmRespLock = new object();
		/// <summary>
		/// Created signaled, so the first WaitOne passes at once and resets it; a second waiter
		/// then blocks until Set is called.
		/// </summary>
		internal AutoResetEvent VmGreetLock = new AutoResetEvent(true);
		internal DateTime m_vmLastEventTime = DateTime.Now;
		private List<string> _greetingNames = new List<string>();

		internal VmResultEvent					_VmResultHandler;
		internal VmMessageCountEvent			_VmMsgCountHandler;
		internal VmMessageEvent					_VmMsgInfoHandler;
		internal VmVoidEvent					_VmPlayFinished;

		//------------------------------------------------------------------------------
		//		constructor
		//------------------------------------------------------------------------------
		//
		public CALTETIXDevice() : this (null, null, false) { }
		public CALTETIXDevice(DeviceDescriptor desc, DeviceDescriptor phone, bool ipk)
		{
			this.m_IPK2 = ipk;
		
			this.m_desc = desc;
			this.m_phoneDesc = phone;

			// Synchronized wrappers make each single ArrayList call thread safe, but enumerating
			// one still needs a lock on its SyncRoot.
			this.m_Calls = ArrayList.Synchronized(new ArrayList());

			m_monitors = ArrayList.Synchronized(new ArrayList());
			m_blfMonitors = ArrayList.Synchronized(new ArrayList());
			
			// Skipped for the parameterless constructor, whose descriptor is null.
			if (m_desc != null)
			{
				this.m_desc.CurrentState = DeviceStates.Normal;
			}

			// Fixed bit patterns cast to the flags enum: supported features first, then the mask.
			m_SupportedFeatures = (TelephonyFeatures)0x3707FFFF;
				
			m_FeatureMask = (TelephonyFeatures)0x01061F81;
			
			// Every call reference starts null, meaning no call of that kind is in progress.
			m_ConsultCall = null;
			m_ConfCall = null;
			m_ActiveCall = null;
			m_CurrentCall = null;
			m_XfrCall = null;

			// Twenty slots, each given its own SpeedDial object so no entry is null.
			m_speedDials = new SpeedDial[20];
			for (int i=0;i<m_speedDials.Length;i++)
				m_speedDials[i] = new SpeedDial();

			this.m_localLamps = new List<KeyLamp>();
			this.m_extLamps = new List<KeyLamp>();
			// The count starts at NUM_BLF, which is 40.
			this.m_NumExtDSS = NUM_BLF;

			this.periodicUpdate = 0;

			// Twelve entries, the same count as the characters in DIALPAD; entries 0 through 9
			// each contain their own digit, with the keypad letters in upper and lower case for
			// entries 2 through 9, entry 10 holds punctuation, and entry 11 a single space.
			CharMap = new string[12];
			CharMap[0] = "0!\"#$%&'()";
			// The backslash is joined as an escaped literal and the set ends with the DEL
			// character (0x7f).
			CharMap[1] = "1@[" + "\\" + "]^_`{|}" + "~" + ((char)0x7f);
			CharMap[2] = "ABCabc2";
			CharMap[3] = "DEFdef3";
			CharMap[4] = "GHIghi4";
			CharMap[5] = "JKLjkl5";
			CharMap[6] = "MNOmno6";
			CharMap[7] = "PQRSpqrs7";
			CharMap[8] = "TUVtuv8";
			CharMap[9] = "WXYZwxyz9";
			CharMap[10] = "*+,-./:;<=>?";
			CharMap[11] = " ";
			
		}

		#region IRPCtiDevice Members

		/// <summary>
		/// Reading this property can change state: when nothing has been acquired it stores
		/// CtiManager.sharedLicenses in the field, so every later read, and CheckLicenses too,
		/// return the shared set.
		/// </summary>
		public LicenseMode AcquiredLicense
		{
			get
			{
				if (this.m_acquiredLicenses == LicenseMode.None)
				{
					this.m_acquiredLicenses = CtiManager.sharedLicenses;	// enforce a minimum operation for TSP users or phone-only configs
				}
				return this.m_acquiredLicenses;
			}
		}

		/// <summary>
		/// Returns the field as it is, without the shared-license fallback, so it can still report
		/// None where AcquiredLicense would not.
		/// </summary>
		public LicenseMode CheckLicenses()
		{
			return this.m_acquiredLicenses;
		}

		/// <summary>
		/// Example: with nothing held, not in demo mode, and AssistantES and Web requested, a
		/// granted "0x05" sets the field to AssistantES plus the shared licenses and sets
		/// m_hasAssistantLicense, then a granted "0x0d" adds Web. If the server refuses, the field
		/// keeps its earlier value. Any exception is logged and the method returns whatever was set
		/// before it.
		/// </summary>
		public LicenseMode AcquireLicenses(bool ctiMode, LicenseMode requested)
		{	// figure out what is actually available, and allocate one for use...
			// Snapshot taken before any change, so the Web check below still tests what was held
			// on entry even after the assistant branch has rewritten the field.
			LicenseMode current = m_acquiredLicenses;
			try
			{
				// Connects to the license server at the IP address and port given in
				// CtiManager.cygnusSettings.
				PbxLicenseClient pbxLicenses = new PbxLicenseClient(CtiManager.cygnusSettings.ServerIP,CtiManager.cygnusSettings.LicensePort);
				if (((requested & LicenseMode.AssistantES) == LicenseMode.AssistantES) ||
					((requested & LicenseMode.AssistantPOP) == LicenseMode.AssistantPOP))
				{
					if (((current & LicenseMode.AssistantES) == LicenseMode.AssistantES) ||
						((current & LicenseMode.AssistantPOP) == LicenseMode.AssistantPOP))
					{
						// An assistant mode is already held, so the requested assistant bits are
						// kept without asking the server and m_hasAssistantLicense is not set in
						// this branch.
						m_acquiredLicenses = (requested & (LicenseMode.AssistantES | LicenseMode.AssistantPOP));
						m_acquiredLicenses |= CtiManager.sharedLicenses;
					}
					else if (CtiManager.demoMode || pbxLicenses.AcquireLicense("0x05"))
					{
						// Marks that this device took an assistant license from the server;
						// ReleaseLicenses returns one only when this flag is set.
						m_hasAssistantLicense = true;
						m_acquiredLicenses = (requested & (LicenseMode.AssistantES | LicenseMode.AssistantPOP));
						m_acquiredLicenses |= CtiManager.sharedLicenses;
					}
				}

				if ((requested & LicenseMode.Web) == LicenseMode.Web)
				{
					// Asks the server only when Web was not already held on entry, so repeated
					// requests do not take extra Web licenses.
					if ((current & LicenseMode.Web) != LicenseMode.Web)
					{	// request it from the license server
						if (CtiManager.demoMode || pbxLicenses.AcquireLicense("0x0d"))
						{
							m_acquiredLicenses |= LicenseMode.Web;
							m_acquiredLicenses |= CtiManager.sharedLicenses;
						}
					}
				}
			}
			catch (Exception ex)
			{
				log("CaltetixDevice.AcquireLicenses Error: " + ex.Message);
			}
			this.log(string.Format("CaltetixDevice.AcquireLicenses({0}) returns {1}",requested,m_acquiredLicenses),true);
			return m_acquiredLicenses;
		}

		/// <summary>
		/// Returns the server-side assistant and Web licenses one at a time, each in its own try
		/// block so a failure on the first does not skip the second. res is never changed, so the
		/// result is true even when a release fails; failures appear only in the log. It ends by
		/// clearing the descriptor's owner and falling back to the shared licenses.
		/// </summary>
		public bool ReleaseLicenses()
		{
			bool res = true;
			int ct = 0;
			// Only a license this device took from the server is returned; the shared licenses are
			// never released.
			if (true == m_hasAssistantLicense)
			{	// we will never free up the shared licenses...
				try
				{
					log("CaltetixDevice.ReleaseLicenses:  Release ASSISTANT license",true);
					PbxLicenseClient pbxLicenses = new PbxLicenseClient(CtiManager.cygnusSettings.ServerIP,CtiManager.cygnusSettings.LicensePort);
					if (pbxLicenses.ReleaseLicense("0x05", 1))
					{
						// Reads back the server's count for that license type, for logging only.
						ct = pbxLicenses.GetLicenseCount("0x05");
						log("CaltetixDevice.ReleaseLicenses(ASSISTANT): License released. Remaining allocated = " + ct.ToString(),true);
					}
					else
					{
						log("CaltetixDevice.ReleaseLicenses(ASSISTANT): failed");
					}

				}
				catch (Exception ex)
				{
					log("CaltetixDevice.ReleaseLicenses(ASSISTANT) Error: " + ex.Message);
				}
			}
			// Decided from the current field, so a Web bit that came in through the shared
			// licenses also leads to a release call.
			if ((m_acquiredLicenses & LicenseMode.Web) == LicenseMode.Web)
			{	// we will never free up the shared licenses...
				try
				{
					log("CaltetixDevice.ReleaseLicenses:  Release WEB license",true);
					PbxLicenseClient pbxLicenses = new PbxLicenseClient(CtiManager.cygnusSettings.ServerIP,CtiManager.cygnusSettings.LicensePort);
					if (pbxLicenses.ReleaseLicense("0x0d", 1))
					{
						ct = pbxLicenses.GetLicenseCount("0x0d");
						log("CaltetixDevice.ReleaseLicenses(WEB): License released. Remaining allocated = " + ct.ToString(),true);
					}
					else
					{
						log("CaltetixDevice.ReleaseLicenses(WEB): failed");
					}

				}
				catch (Exception ex)
				{
					log("CaltetixDevice.ReleaseLicenses(WEB) Error: " + ex.Message);
				}
			}
			// Runs after both release attempts, whether they succeeded or not.
			m_desc.Owner = string.Empty;
			m_acquiredLicenses = CtiManager.sharedLicenses; // shut down any critical functions, but allow unlicensed mode
			return res;
		}

		/// <summary>
		/// Sets the remoting lease to 168 hours (seven days) for its first lifetime, renewal on
		/// each call and sponsor timeout. The properties are changed only while the lease is still
		/// in its Initial state, because remoting does not allow them to change once the lease is
		/// active.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
			if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				lease.InitialLeaseTime = TimeSpan.FromHours(168);
				lease.SponsorshipTimeout = TimeSpan.FromHours(168);
				lease.RenewOnCallTime = TimeSpan.FromHours(168);
			}

			return lease;

		}
		#endregion
	
	}
	
}
