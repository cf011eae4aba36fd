/*
 * Declares the events this client raises, the file names and XML element names used for saved
 * settings, and the fields that hold shared client state: devices, call table, directories,
 * messaging, recording, preferences and notifications. It also handles three kinds of
 * phone-message reply. Each handler scans the call table rows in order and picks the first row
 * that is not a call, carries a phone message, matches the reply's extension and has no reply yet.
 * It marks that row as replied and stores response text. If the message chime is enabled it plays
 * a sound embedded in the assembly, then stops scanning.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using CtiClientCommon;
using AcdCommon;
using AcdClient;
using ElriNia;
using CrmIntegration;
using PresenceCommon;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// CTI client integration event definitions and method implementations.
	/// </summary>
	public partial class CtiClient : MarshalByRefObject, ICollabEvent, IContactManager, ICtiClient, ITelephonyApplication, IDataConfEvent, IPhoneMsgClient, IVideoEvent, IVmPlayer
	{
		#region Event delegate definitions
		/// <summary>
		/// Delegate definition for the UpdateCallTable event.
		/// </summary>
		public event UpdateCallTableEvent UpdateCallTable;
		/// <summary>
		/// Delegate definition for the RemoveCallEntery event.
		/// </summary>
		public event RemoveCallEntryEvent RemoveCallEntry;
		/// <summary>
		/// Delegate definition for the EnableButtons event.
		/// </summary>
		public event EnableCommandsEvent EnableButtons;
		/// <summary>
		/// Delegate definition for the BlfChange event.
		/// </summary>
		public event DeviceChangeEvent BlfChange;
		/// <summary>
		/// Delegate definition for the DialedNumber event.
		/// </summary>
		public event AddToDialedList DialedNumber;
		/// <summary>
		/// Delegate definition for the SpeedDialAdded event.
		/// </summary>
		public event SpeedDialAddedEvent SpeedDialAdded;
		/// <summary>
		/// Delegate definition for the ReloadSpeedDials event.
		/// </summary>
		public event ReloadSpeedDialsEvent ReloadSpeedDials;
		/// <summary>
		/// Delegate definition for the OnDisplayChange event.
		/// </summary>
		public event DisplayChangeEvent OnDisplayChange;
		/// <summary>
		/// Delegate definition for the OnLampChange event.
		/// </summary>
		public event LampChangeEvent OnLampChange;
		#endregion

		/// <summary>
		/// Compile-time constant fixed at true, so any branch that tests it is always taken.
		/// </summary>
		private const bool TOAST = true;
		private const string DEFAULT_USER = "Admin";
		/// <summary>
		/// A bare file name with no directory part; code that uses it must supply a folder or rely
		/// on the working directory.
		/// </summary>
		private const string CALL_LOG_PATH = @"CallLog.xml";
		private const string DEFAULT_ADMIN = "$$Administrator";
		private const string FILE_SERVER_URI = "FileServer";

		/// <summary>
		/// Each settings file is named on its own with no directory part, so one folder can hold
		/// all of them side by side.
		/// </summary>
		private const string VIDEO_SETTINGS = "VideoSettings.xml";
		private const string CALL_LOG_SETTINGS = "CallLogSettings.xml";
		private const string DIR_SETTINGS = "DirSettings.xml";
		private const string USER_SETTINGS = "UserSettings.xml";
		private const string QMSG_SETTINGS = "QMsgSettings.xml";
		private const string PMSG_SETTINGS = "PMsgSettings.xml";

		#region XML Setting keys
		/// <summary>
		/// Element names for the XML settings. They are internal so other classes in this assembly
		/// read and write the same names. XML names are case-sensitive, so renaming or recasing a
		/// value changes the element looked up in existing files.
		/// </summary>
		internal const string ROOT_TAG = "UserSettings";
		internal const string RECORD_COMP_TAG = "RecordCompression";
		internal const string RECORD_ALL_TAG = "RecordAll";
		internal const string X_TAG = "X";
		internal const string Y_TAG = "Y";
		internal const string WIDTH_TAG = "Width";
		internal const string HEIGHT_TAG = "Height";
		internal const string MAXIMIZED_TAG = "Maximized";
		internal const string TAB_TAG = "Tab";
		internal const string GREETING_TAG = "Greeting";
		internal const string BLF_TAG = "BLF";
		internal const string FILE_TAG = "File";
		internal const string ENABLED_TAG = "Enabled";
		internal const string POPUP_TAG = "PopupOnCall";
		internal const string MAKE_TOP_TAG = "MakeTopOnCall";
		internal const string CONFIRM_EXIT_TAG = "ConfirmExit";
		internal const string ENABLE_Q_MSG_TAG = "EnableQuickMessage";
		internal const string CHIME_ON_MSG_TAG = "QMsgChime";
		internal const string RINGING_TAG = "Ringing";
		/// <summary>
		/// These three names use lower camel case, unlike the surrounding tags, and must be matched
		/// in exactly this case.
		/// </summary>
		internal const string LAST_STATION_NUMBER = "lastStationNumber";
		internal const string SERIAL_NO = "serialNo";
		internal const string ACT_CODE = "actCode";
		internal const string PROD_NO = "prodNo";
		internal const string NIGHT_LAMP_TAG = "NightLamp";
		internal const string EDGE_TAG = "Edge";
		internal const string AUTO_HIDE_TAG = "AutoHide";
		internal const string EMAIL_TAG = "EMail";
		internal const string OUTLOOK_TAG = "Outlook";
		internal const string OUTLOOK2_TAG = "Outlook2";
		internal const string CONTACT_MGR_TAG = "ContactMgr";
		internal const string NAME_TAG = "Name";
		internal const string POP_RINGING_TAG = "PopOnRing";
		internal const string POP_ANSWER_TAG = "PopOnAnswer";
		internal const string POP_ALL_CALLS_TAG = "PopAllCalls";
		internal const string FOLDER_TAG = "FolderPath";
		internal const string TOOL_BUTTONS_TAG = "ToolButtons";
		internal const string QMSG_TAG = "QuickMessage";
		internal const string MSG_AUTO_REMOVE_TAG = "MsgAutoRemove";
		internal const string RESP_AUTO_REMOVE_TAG = "RespAutoRemove";
		internal const string MSG_REMOVE_TIME_TAG = "MsgRemoveTime";
		internal const string RESP_REMOVE_TIME_TAG = "RespRemoveTime";
		internal const string BUTTON_TAG = "Button";
		internal const string DESC_TAG = "Description";
		internal const string HOTKEY_TAG = "HotKey";
		internal const string VISIBLE_TAG = "Visible";
		internal const string MRU_TAG = "MRU";
		internal const string NUMBER_TAG = "Number";
		internal const string VALUE_TAG = "Value";
		/// <summary>
		/// Names for separate most-recently-used lists, one per operation: transfer, conference,
		/// pickup, barge-in and forward.
		/// </summary>
		internal const string TRANSFER_MRU_TAG = "Transfer";
		internal const string CONF_MRU_TAG = "Conference";
		internal const string PICKUP_MRU_TAG = "Pickup";
		internal const string BARGEIN_MRU_TAG = "Bargein";
		internal const string FORWARD_MRU_TAG = "Forward";
		internal const string DC_ACTION_TAG = "DoubleClickAction";
		internal const string ONE_TOUCH_TAG = "OneTouchTransfer";
		internal const string LABEL_TAG = "LabelMode";
		internal const string SORT_TAG = "Sort";
		internal const string FIRST_LAST_TAG = "FirstLast";
		internal const string BLF_GROUPS_TAG = "BLFGroups";
		internal const string BLF_GROUP_TAG = "BLFGroup";
		internal const string ID_TAG = "ID";
		internal const string SPEED_LIST_TAG = "SpeedDialList";
		internal const string CONTACT_TAG = "Contact";
		internal const string SHARED_TAG = "SharedMru";
		#endregion

		/// <summary>
		/// Names that tell notification kinds apart, held as constants so every use spells them the
		/// same way.
		/// </summary>
		internal const string MISSED_CALL = "MissedCall";
		internal const string ABANDONED_CALL = "AbandonedCall";
		internal const string VMAIL = "VoiceMail";
		internal const string HIGHLIGHTED_DIAL = "HighlightedDial";

		internal const int MAX_ADDRS = 240;
		internal const int MSG_TTL = 60000;

		internal const string RECORD_DIR = "recordings";

		/// <summary>
		/// The character set is kept as one string and includes a space, so a search within it
		/// treats a space as valid along with the listed punctuation.
		/// </summary>
		private const string validChars = "()-#* +.";
		const string CONFIG_FILE = "Config.ini";

		internal Form mainForm;
		internal ICtiManager		m_manager;
		/// <summary>
		/// Paired with m_localReceiver below; the two serve the virtual device alongside m_manager
		/// and m_evtReceiver.
		/// </summary>
		internal ICtiManager		m_localMgr;			// Local event manager for virtual device
		internal SelteLioDevice		m_device;
		internal SelteLioDevice		m_peerDevice;		// Shadowed device from remote CC
		internal bool				m_remoteCC;			// True if implicated from a remote CC
		internal DeviceDescriptor	m_devDesc;
		/// <summary>
		/// A generic list of lamp objects, unlike the untyped Hashtable used for m_trunkXref, whose
		/// keys and values need casts when read.
		/// </summary>
		internal System.Collections.Generic.List<KeyLamp>  m_lamps;
		internal CtiUser			m_curUser;
		internal string[]			m_addrNames;
		internal Hashtable			m_trunkXref;
		internal AutoGen			callGen;
		internal UdpEvent.UdpEventReceiver	m_evtReceiver;
		internal UdpEvent.UdpEventReceiver	m_localReceiver;// Local receiver for virtual device
		internal CtiEventMonitor	m_listener;
		internal frmBusyLamps		m_blfForm;
		internal IPhoneForm			m_Dterm;
		internal frmFunctionWindow	m_CustomWindow;
		internal bool				forceB;
		internal DeviceDescriptorList m_devList;
		/// <summary>
		/// Two feature sets of the same type, kept as separate fields so each can be held and
		/// changed on its own.
		/// </summary>
		internal TelephonyFeatures	m_curMask;
		internal TelephonyFeatures	m_licMask;

		// Call Log containers/members
		private const string		NEW_TEXT_WAVE			= "NewTextMessage.wav";
		/// <summary>
		/// Call log state: the call list, the log object and its provider, and the form used to
		/// show the log.
		/// </summary>
		internal CallDescriptorList	m_calls;
		internal string				m_appPath;
		internal string				m_user;
		private const string APP_KEY = @"Software\TorvoTix\CtiPhone";
		/// <summary>
		/// Fully qualified through the ElriNia namespace so the type name resolves to that
		/// library's CallLog.
		/// </summary>
		internal ElriNia.CallLog		m_callLog;
		internal ElriNia.LogProvider		m_logProvider;
		protected CtiCallLog.frmCallLog			m_callForm;
		internal CtiCallLog.frmCallLog			m_missedForm;

		// Directory containers/members
		internal DirectoryService	m_dirProvider;
		/// <summary>
		/// A second DirectoryService instance, held apart from m_dirProvider so the two can be used
		/// independently.
		/// </summary>
		internal DirectoryService	m_localDir;

		// Messaging containers/members
		internal PhoneMsgTemplates	m_pmData;
		/// <summary>
		/// Quick-message and chat objects; client and service interfaces are held separately for
		/// each channel.
		/// </summary>
		internal QDataMsg			m_qmData;
		internal IQMsgClient		m_qmclient;
		internal IQMsgService		m_qmserver;
		internal QMsgUser			m_qmuser;
		internal QMsgProcCls		m_qmProcCls;
		internal IQMsgService		m_chatSvc;
		internal ChatClient			m_chatClient;

		// ACD integration
		internal AcdConnection		m_acdConn;

		// Contact manager fields
		internal ContactDirectory	m_companyDir;
		/// <summary>
		/// Three separate contact directories, each with its own listener below, so changes in one
		/// reach only that directory's listener.
		/// </summary>
		internal ContactDirectory	m_contactDir;
		internal ContactDirectory	m_privateDir;
		/// <summary>
		/// The global:: prefix makes the Directory namespace resolve from the root and not from
		/// TorvoTix.Directory, which is imported above.
		/// </summary>
		internal global::Directory.frmDirectory m_dirForm;
		internal ContactList		m_extensions;
		internal DirectoryListener	m_dirListener;
		internal DirectoryListener	m_conListener;
		internal DirectoryListener	m_privListener;

		// CallTable containers/members
		internal CallEntryList				m_callEntries;
		/// <summary>
		/// Dictionary from an int key to a row. Its indexer throws KeyNotFoundException for an
		/// absent key, so a lookup that may miss needs TryGetValue or ContainsKey.
		/// </summary>
		internal System.Collections.Generic.Dictionary<int, CallTableEntry> m_callXref;
		/// <summary>
		/// Each of these slots holds at most one entry or call at a time; assigning a new one
		/// replaces the previous reference.
		/// </summary>
		internal CallTableEntry				currentRow;
		internal CallTableEntry				activeEntry;
		internal CallDescriptor				consultCall;
		internal CallDescriptor				confCall;
		internal CallDescriptor				actCall;
		internal CallDescriptor				restoreCall;
		internal CallDescriptor				redirCall;	// Redirect destination call
		internal CallDescriptor				parkingCall;			// Destination call of park operation

		// Call Control Cached mode settings
		internal bool				verbose;
		/// <summary>
		/// Cached copies of call-control modes, read locally without querying the call manager.
		/// </summary>
		internal NightServiceModes	nightMode;
		internal ForwardStates		fwdMode;
		internal bool				vmailEnabled;

		// Miscellaneous flags/members
		internal System.Threading.Timer	m_keepAlive;
		/// <summary>
		/// Flags for the client's run state and detected capabilities. Bool fields start false
		/// until code sets them.
		/// </summary>
		internal bool				m_suspended;
		internal bool				m_ctiMode;
		internal bool				m_headsetFound;
		internal bool				m_hasVideo;
		internal bool				m_hasCollab;		// Data conferencing active
		internal bool				m_hasDC;			// PBX supports data conferencing
		internal bool				m_canDC;			// Data conferencing active
		internal bool				m_DCActive;			// Service state (active|inactive)
		internal bool				m_DCOwner;			// Initiator of collaboration 
		internal bool				m_DCPending;		// A request is pending (someone must accept it)
		internal bool				m_hasVMail;			// SPP/CCMM mailbox present?

		#region Call Event handler methods
		/// <summary>
		/// Handler delegates held as fields so the instances subscribed to call and device events
		/// stay reachable from this object.
		/// </summary>
		CallStateEvent m_callStateHandler;
		CallRemoveEvent m_callRemoveHandler;
		CallInfoEvent m_callInfoHandler;
		CallReplyEvent m_callReplyHandler;
		DisplayChangeEvent m_displayChangeHandler;
		DeviceStateChangeEvent m_deviceChangeHandler;
		#endregion
		#region Directory Event handler methods
		/// <summary>
		/// Separate delegates for directory entries added, removed and changed, and for merged
		/// entry sets.
		/// </summary>
		EntryChangedEvent addHandler;
		EntryChangedEvent removeHandler;
		EntryChangedEvent changeHandler;
		EntriesMergedEvent mergeHandler;
		#endregion

		// Control members used by the notification process
		internal DestinationStates destState;
		internal Panel pnlDest;
		internal Form fDest;
		#region Context menu panel members
		/// <summary>
		/// One context-menu panel object per telephony action, each held in its own field.
		/// </summary>
		internal TransferPanel transferPanel;
		internal DialPanel dialPanel;
		internal ConfPanel confPanel;
		internal PagePanel pagePanel;
		internal ParkPanel parkPanel;
		internal UnparkPanel unparkPanel;
		internal ForwardPanel forwardPanel;
		internal dndPanel dndPanel;
		internal NightPanel nightPanel;
		internal PickupPanel pickupPanel;
		internal BargePanel bargePanel;
		internal CustMsgPanel custPanel;

		#endregion

		#region Preferences section
		// Preferences members
		internal frmPrefs m_prefs;
		/// <summary>
		/// One preferences object per settings area, all grouped under the m_prefs form.
		/// </summary>
		internal GeneralPrefs				genPrefs;
		internal PopPrefs					popPrefs;
		internal RecordPrefs				recPrefs;
		internal BLFPrefs					blfPrefs;
		internal GreetingPrefs				greetPrefs;
		internal PlaybackPrefs				playPrefs;
		internal ToolPrefs					toolPrefs;
		internal ActiveCallList				actCallPrefs;
		internal ShortCutPrefs				shortPrefs;
		internal DialPrefs					dialPrefs;
		internal TelPrefs					telePrefs;
		internal VMailPrefs					vmPrefs;
		internal NotifyPrefs				notPrefs;
		internal QMPrefs					qmsgPrefs;
		internal PhMsgPrefs					pmsgPrefs;
		internal TrunkPrefs					trunkPrefs;
		internal VideoPrefs					vidPrefs;
		internal PhonePrefs					phPrefs;
		internal FunctionWindowPrefs		fwPrefs;
		internal AcdPrefs					acdPrefs;
		internal IMPrefs					imPrefs;
		#endregion

		// Notification support
		internal TorvoTix.Controls.PopupNotify		m_notify;
		/// <summary>
		/// Notification items are kept apart from the m_notify control so each kind can be referred
		/// to on its own.
		/// </summary>
		internal TorvoTix.Controls.PopupNotify.NotifyItem m_vmNotify;
		internal TorvoTix.Controls.PopupNotify.NotifyItem m_abandonedNotify;
		internal TorvoTix.Controls.PopupNotify.NotifyItem m_mcNotify;
		
		// Video support
		internal IVideoWindow m_vidWindow;
		internal frmChat m_chat;

		// Trial support
		internal Licensing.LicenseClient m_licClient;
		internal clsTrialPeriod m_trial;

		// Record Voice Call members
		internal bool recording;					// Recorder is in use (Toggle)
		internal bool recordAll;					// Full Recording state
		internal WaveLib.Compression recordCompression;	// Last known compression
		internal WaveLib.RecordingSession curSession;	// The current Recording Session
		/// <summary>
		/// Untyped ArrayList, so every element read back must be cast to the session type.
		/// </summary>
		internal ArrayList recordingSessions; 		// List of all Recorded Sessions
		internal DirectoryInfo recordOutput;		// Directory to save files to

		// Playback/Recording members & methods
		internal IAudioDevice		m_Audio;
		internal frmPlayback		m_PlayWindow;
		internal WaveLib.WavePlayer	m_Playback;
		internal WaveLib.WaveRecorder	m_Recorder;

		// Greeting members
		internal FileInfo greeting;				// The current greeting file
		internal bool greetingEnabled;			// True if a greeting has been recorded
		internal bool checkGreeting;			// We can skip checking the first time
		internal CallDescriptor greetingCall;	// The current greeting call
		internal bool m_playing;				// Playing the greeting message

		/// <summary>
		/// Selected double-click behaviour, held as an enum value.
		/// </summary>
		internal DoubleClickActions m_DCAction;
		
		// Miscellaneous members

		#region Control Alignment methods
		internal BlfLabelModes	m_blfDisplay;
		/// <summary>
		/// Display and sort modes for busy-lamp and speed-dial lists, plus the one-touch transfer
		/// flag.
		/// </summary>
		internal BlfSortModes	m_blfSort;
		internal NameDisplayModes m_speedSort;
		internal bool			m_oneTouch;
		internal NameDisplayModes m_blfName;
		#endregion

		// Configuration support members
		internal CygSettings	m_cygSettings;
		/// <summary>
		/// Starts false and is tested to decide whether reading the configuration file has already
		/// been attempted.
		/// </summary>
		internal bool			m_iniTried;
		internal bool			m_custWinAllowed;

		internal AppLink		m_xlLink;

		internal bool m_blfDetails;
		internal bool keyStroke;
		internal bool outlookPopped;

		internal ContactMapper m_crm;
		internal CRMMapper m_openApi;
		internal TspStub	m_tspStub;
		/// <summary>
		/// Remoting channel, used with this class deriving from MarshalByRefObject so the object
		/// can be reached across application domains.
		/// </summary>
		internal System.Runtime.Remoting.Channels.IChannel m_rmtChannel;

		private CallDescriptor destCall;
		private CallDescriptor unheldCall;
		private bool m_dialing;
		internal bool m_ringing;
		internal bool m_ringPlaying;
		internal bool m_EmailEnabled;
		internal Win32Mapi.Mapi m_mapiProvider;
		internal EMailMsg m_msg;
		/// <summary>
		/// Starts false; it records whether setting up the mail provider was attempted, whether or
		/// not that succeeded.
		/// </summary>
		internal bool m_mapiTried;
		internal TimeSpan		m_svrTimeBias;

		#region Application settings
		// Menu members
		internal UserSettings currentSettings;
		/// <summary>
		/// Application settings loaded from and saved to the settings files. They use the tag names
		/// above.
		/// </summary>
		internal bool			m_max;
		internal int			m_imgSize;
		internal bool			m_popup;
		internal bool			m_makeTop;
		internal bool			m_autoHide;
		internal bool			m_forceExit;
		internal bool			m_restart;
		internal bool			m_enableQMsg;
		internal bool			m_chimeOnMsg;
		internal bool			m_cancelHide;
		internal int			buttonIdx;		// Used during CtiButton construction
		internal bool			recorderPresent;
		internal bool			playbackPresent;
		internal bool			m_autoMsgRemove;
		internal bool			m_autoRespRemove;
		internal bool			m_connectionDead;
		internal int			m_lastLogHour;
		internal StartupMode	m_startupMode;
		internal int			m_port;
		internal int			myPort;
		internal bool			m_standAlone;
		internal PbxType		m_currentPbx;
		internal bool			m_cte;
		internal bool			m_initComplete;
		protected bool			m_popRinging;
		protected bool			m_popAnswer;
		protected bool			m_contactShowExternal;
		internal string			m_contactFolder;
		internal bool			m_gmCache;
		#endregion
		#region File Server members
		/// <summary>
		/// File service object used with the FILE_SERVER_URI name declared above.
		/// </summary>
		internal FileService m_fileSvr;
		#endregion

		/// <summary>
		/// Private flags, false until set, recording whether the phone form and the custom window
		/// are shown.
		/// </summary>
		private bool ShowingPhone;
		private bool ShowingCustomWindow;

		internal HighlightGrabber m_hlGrabber;
		internal bool m_LargeButtons;

		#region PresenceClient instance members
		internal bool m_AnimatePresence;
		internal PresenceAnimationStyles m_PresenceAnimationStyle;
		internal PresenceClient.ElLabelEx.DisplayFormats m_BlfView;

		#endregion

		#region Directory instance members
		internal bool m_usePbxNames;
		internal IPhotoMgr m_photoMgr;

		#endregion

		internal CtiClientCommon.VoicemailHandler _VmHandler;
		#region Presence and Acd members and props
		/// <summary>
		/// This is the only flag here with an explicit initializer, so abandoned-call alerts are on
		/// from construction until changed.
		/// </summary>
		internal bool m_AllowAbandonedCallAlerts = true;
		/// <summary>
		/// A distinct field from nightMode declared earlier, though both have the same type; each
		/// holds its own value.
		/// </summary>
		internal NightServiceModes m_nightMode;
		#endregion
		internal bool openPending;	// To avoid re-entrant openApp for DC invitation

		/// <summary>
		/// Created with the object, so it is never null after construction; StringCollection
		/// accepts duplicates and null strings.
		/// </summary>
		internal StringCollection m_nightLabels = new StringCollection();

		#region Terminate method and safe dispose members
		/// <summary>
		/// Starts false; it marks whether client shutdown has finished.
		/// </summary>
		private bool ClientShutdownComplete;

		#endregion

		#region Presence Members and Props
		/// <summary>
		/// Presence client reference and a ready flag that starts false.
		/// </summary>
		private PresenceCommon.IPresenceClient myPresenceClient;
		private bool presenceClientReady;
		#endregion

		#region Notification support
		private TorvoTix.Controls.PopupNotify pnHighlight;
		#endregion
	
		#region OpenMedia implementation
		/// <summary>
		/// Forms for a data-conference invitation and for starting one, held so each can be reached
		/// again while open.
		/// </summary>
		private frmInvite m_dcInviteForm;
		private frmDataConf m_dcStartForm;
		#endregion

		/// <summary>
		/// Untyped Hashtable, so stored values must be cast when read and keys compare by their
		/// Equals.
		/// </summary>
		internal Hashtable _AbandonedCalls;
		internal IAcdFacilitor m_acdProxy;
		internal AcdListener m_alertsHandler;
		internal TorvoTix.UdpEvent.UdpEventReceiver alertsUdpReceiver;
		internal frmCalls callWindow;
		internal IAbandonMgr m_mgr;
		/// <summary>
		/// Outcome flag and worker thread for the open-media work. The flag starts false.
		/// </summary>
		private bool omSucceeded;
		private Thread omThread;

		#region Phone message callbacks
		/// <summary>
		/// A key press from the extension in args answers the oldest unanswered message to that
		/// extension with the localized "No_Response" text. Repeated presses answer later messages
		/// one by one: with two pending rows for the same extension, the first press marks row one,
		/// the second marks row two, and a third changes nothing.
		/// </summary>
		public void PhoneKeyPress(PhoneKeyEventArgs args) {
			// Declared outside the loop and reassigned on each pass; only the row that matches is
			// changed.
			CallTableEntry row = null;
			// Indexed loop over CallEntries, with Count read again on each iteration.
			for(int i=0; i < CallEntries.Count; i++) {
				row = CallEntries[i];
				// Call rows and rows without a phone message are passed over, so only message rows
				// can take a reply.
				if(!row.IsCall && row.PhoneMessage != null) {
					if(row.PhoneMessage.Extension.Equals(args.Extension)) {
						// Rows that already have a reply are skipped and the scan moves on to the
						// next matching row.
						if(!row.ReplyReceived) {
							row.ReplyReceived = true;
							row.ResponseText = GetString("No_Response");
							if(ChimeOnMessage) {
								// Any failure while loading or playing the sound is swallowed, so
								// the reply already stored on the row stands and the loop still
								// breaks.
								try {
									System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
									// The resource name is the assembly's simple name, then
									// ".embedded.", then the file name; for an assembly named
									// CtiClient this gives
									// "CtiClient.embedded.NewTextMessage.wav".
									string resourceName = asm.GetName().Name;
									resourceName += ".embedded.";
									resourceName += NEW_TEXT_WAVE;
									// GetManifestResourceStream returns null when no resource has
									// that name; the Length access that follows then throws, which
									// the catch absorbs.
									Stream stream = asm.GetManifestResourceStream(resourceName);
									// The whole sound is buffered in memory and handed to the
									// player as a byte array.
									byte[] sound = new byte[stream.Length];
									// Convert.ToInt32 throws OverflowException for a length above
									// int.MaxValue; the catch absorbs that too.
									stream.Read(sound, 0, Convert.ToInt32(stream.Length));
									SoundUtilities.SoundPlayer.Play(sound);
								}
								catch { }
							}
							// Leaves after the first update, so each event fills in at most one
							// row.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// An error reported for an extension resolves the oldest unanswered message to that
		/// extension with the localized "ERROR" text. Matching, skipping of answered rows and the
		/// chime work the same way as for a key press.
		/// </summary>
		public void RequestError(PhoneMsgError error) {
			CallTableEntry row = null;
			for(int i=0; i < CallEntries.Count; i++) {
				row = CallEntries[i];
				if(!row.IsCall && row.PhoneMessage != null) {
					// Matched on the message's own extension, the same field PhoneKeyPress
					// compares.
					if(row.PhoneMessage.Extension.Equals(error.Extension)) {
						if(!row.ReplyReceived) {
							row.ReplyReceived = true;
							row.ResponseText = GetString("ERROR");
							if(ChimeOnMessage) {
								try {
									System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
									string resourceName = asm.GetName().Name;
									resourceName += ".embedded.";
									resourceName += NEW_TEXT_WAVE;
									Stream stream = asm.GetManifestResourceStream(resourceName);
									byte[] sound = new byte[stream.Length];
									stream.Read(sound, 0, Convert.ToInt32(stream.Length));
									SoundUtilities.SoundPlayer.Play(sound);
								}
								catch { }
							}
							// Stops after one row, so one error marks only one pending message.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Stores the reply text on the oldest unanswered message row for the sending extension.
		/// Unlike the two handlers above, the match is on the row's Recipient and not on the
		/// message's Extension, though the row must still carry a phone message.
		/// </summary>
		public void PhoneResponse(PhoneMsgResponse response) {
			CallTableEntry row = null;
			for(int i=0; i < CallEntries.Count; i++) {
				row = CallEntries[i];
				if(!row.IsCall && row.PhoneMessage != null) {
					// Recipient is compared with the reply's extension; rows whose recipient
					// differs are left untouched even if their message extension matches.
					if(row.Recipient.Equals((response.Extension))) {
						if(!row.ReplyReceived) {
							row.ReplyReceived = true;
							// The reply text is stored as received, with no localized lookup,
							// unlike the fixed texts set for key presses and errors.
							row.ResponseText = response.Response;
							if(ChimeOnMessage) {
								try {
									System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
									string resourceName = asm.GetName().Name;
									resourceName += ".embedded.";
									resourceName += NEW_TEXT_WAVE;
									Stream stream = asm.GetManifestResourceStream(resourceName);
									byte[] sound = new byte[stream.Length];
									stream.Read(sound, 0, Convert.ToInt32(stream.Length));
									SoundUtilities.SoundPlayer.Play(sound);
								}
								catch { }
							}
							// Only the first unanswered matching row takes this reply; other rows
							// for the same recipient wait for later replies.
							break;
						}
					}
				}
			}
		}
		#endregion
	}
}
