/*
 * Drives one TAPI line (plus any extra line appearances) and its matching phone device. It exposes
 * call control to remote clients: dial, answer, hold, transfer, conference, park and forward. It
 * turns the TAPI line and phone listener callbacks into call descriptors, a device state and a
 * feature mask. Commands call ICall or ILine methods that return asynchronous request ids, which
 * are kept in replyPending or phonePending until the reply callbacks clear them; WaitForReply and
 * WaitPhoneReply poll for that. Callbacks run under the static TapiLock and keep m_calls and
 * m_tapiCalls in step with the special call slots (current, active, transfer, consult, conference,
 * pending, park). They then recompute the feature mask and post events through QueueEvent, which
 * feeds the event dispatcher and the UDP monitors; the Fire methods deliver to subscribers from a
 * snapshot of each delegate list. Open must succeed before most commands, because they use m_line
 * without checking it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.InteropServices;
using System.Text;

using ElriNia;
using MimeVio;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// A single object is the remotable device for clients and also the listener for its own line
    /// and phone. Every TAPI callback for the opened lines and phone therefore arrives at the
    /// handlers in this class.
    /// </summary>
    public class CiscoDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener
    {
        // Lock shared by all devices for TAPI event processing
        internal static object TapiLock = new object();

        #region Tapi

        # region data structures
        /// <summary>
        /// Marshaled with Marshal.StructureToPtr by the park monitoring methods, so its two fields
        /// must stay in this order. IntPtr fields take the pointer width of the process. The
        /// constructor preselects the set-status-messages command and a park-status mask;
        /// StartParkMonitoring and StopParkMonitoring then overwrite dwStatusMessage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class CiscoSetStatusMessages
        {
            public IntPtr dwCmd;
            public IntPtr dwStatusMessage;

            public CiscoSetStatusMessages()
            {
                dwCmd = (IntPtr)(int)CiscoLineDevSpecificType.SLDST_SET_STATUS_MESSAGES;
                dwStatusMessage = (IntPtr)(int)CiscoDevSpecStatusFlags.ParkStatus;
            }
        }

        /// <summary>
        /// Sequential layout keeps the command first and the lamp value second when marshaled. The
        /// constructor preselects the message-waiting command with a lamp value of 4.
        /// </summary>
        [StructLayout (LayoutKind.Sequential)]
		public class CiscoMessageWaiting
		{
			public CiscoLineDevSpecificType dwCmd;
			public int	 dwLamp;				// (newState & SCCP_LAMP_STATE_ON != 0) ? 4 : 0;

			public CiscoMessageWaiting()
			{
				dwCmd = CiscoLineDevSpecificType.SLDST_MSG_WAITING;
				dwLamp = 4;
			}
		}

        /// <summary>
        /// The ByValArray attribute makes the marshaler embed exactly 14 unsigned call handles
        /// inline after the count. dwCallCount tells the receiver how many of those slots are
        /// meaningful.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class CiscoJoin
        {
            public CiscoLineDevSpecificType dwCmd;
            public int dwCallCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
            public uint[] dwCalls;

            public CiscoJoin()
            {
                this.dwCmd = CiscoLineDevSpecificType.SLDST_JOIN;
                // Allocated at the full SizeConst length so the managed array matches the fixed
                // inline size the marshaler writes.
                this.dwCalls = new uint[14];
                this.dwCallCount = 0;
            }
        }

        /// <summary>
        /// Carries exactly one of a response, an error code or a key press to a phone message
        /// client. The constructor used decides which field is set, and SendPhoneMsgResponse checks
        /// them in the order Response, Button, ReturnCode.
        /// </summary>
        internal class PhoneMsgShimArgs
        {
            internal IPhoneMsgClient Client;
            internal PhoneMsgResponse Response;
            internal PhoneKeyEventArgs Button;
            internal PhoneMsgError ReturnCode;

            internal PhoneMsgShimArgs(IPhoneMsgClient client, PhoneMsgResponse resp)
            {
                Client = client;
                Response = resp;
            }

            internal PhoneMsgShimArgs(IPhoneMsgClient client, PhoneMsgError error)
            {
                Client = client;
                ReturnCode = error;
            }

            internal PhoneMsgShimArgs(IPhoneMsgClient client, PhoneKeyEventArgs btn)
            {
                Client = client;
                Button = btn;
            }
        }

        #endregion

        #region fields

        internal const int PHONE_STATES_NORMAL = 0x3C0066;
        /// <summary>
        /// Status-message mask passed to setStatusMessages when an IP phone type is opened in
        /// initializeTapi.
        /// </summary>
        internal const int PHONE_STATES_OTHER = 0x3C0067;
        /// <summary>
        /// Held-call threshold used by UpdateFeatureMask. Once more than 32 eligible calls are
        /// held, the mask collapses to a minimal set instead of offering further call features.
        /// </summary>
        internal const int MAX_HOLD = 32;

        /// <summary>
        /// Primary line; null until initializeTapi opens it and again after Close. Dial,
        /// translateNumber, the wave ids, forwarding and park monitoring all dereference it, so
        /// they assume a successful Open.
        /// </summary>
        ILine	m_line = null;
		IPhone	m_phone = null;

		/// <summary>
		/// Copied from the CtiManager providers at open time and used for opening, closing and
		/// unregistering calls. removeCall and DeleteCall skip the provider unregister while
		/// tapiLine is still null.
		/// </summary>
		ITapiLine	tapiLine = null;
		ITapiPhone	tapiPhone = null;

		/// <summary>
		/// Extra call appearances opened from m_appearances with this object as listener, so their
		/// call events go through the same handlers. Close closes and clears them.
		/// </summary>
		List<ILine> m_additionalLines = new List<ILine>();
		/// <summary>
		/// A call that went Busy or Disconnected straight from Offering on an owned device. It is
		/// kept so it can be hidden and removed when a trunk offering or an answered call shows
		/// that the call moved elsewhere. While it is set, callStateChange does not remove it on
		/// Idle and defers its cleanup to DeleteWait.
		/// </summary>
		ICall		pendingCall = null;
		/// <summary>
		/// The call with an outstanding park request. reply(ICall) compares against it to run park
		/// completion, and clears it on both success and failure.
		/// </summary>
		ICall		parker = null;

		bool		m_open = false;
		/// <summary>
		/// Set at open for CTI port devices; offering calls on such devices are accepted
		/// automatically by AcceptProc.
		/// </summary>
		bool		m_isCtiPort = false;

        /// <summary>
        /// Read by CloneDescriptor to decide whether call details may be published with the device
        /// state.
        /// </summary>
        CtiUser m_curUser = null;

		DeviceDescriptor			m_desc = null;
		PhoneDescriptor				m_phoneDesc = null;
		/// <summary>
		/// Descriptors of additional line appearances to open with the primary line; null means
		/// only the primary line is opened.
		/// </summary>
		DeviceDescriptorList		m_appearances;

		/// <summary>
		/// m_SupportedFeatures is fixed at construction. m_FeatureMask is rewritten by
		/// UpdateFeatureMask after each call change, and IsOffhook reads it.
		/// </summary>
		TelephonyFeatures			m_SupportedFeatures;
		TelephonyFeatures			m_FeatureMask;

		/// <summary>
		/// Call shown as current to clients. It can be ringing, dialing or connected, and it is
		/// null while only held calls remain.
		/// </summary>
		CallDescriptor 				m_curCall = null;
		/// <summary>
		/// The connected call that hold, transfer, conference and park act on. callStateChange sets
		/// it on Connected and clears it when that call leaves Connected.
		/// </summary>
		CallDescriptor				m_activeCall = null;
		/// <summary>
		/// The call being transferred while a consult leg is in progress. completeTransfer, a
		/// conference join, or deletion of either call clears it.
		/// </summary>
		CallDescriptor				m_xferCall = null;
		/// <summary>
		/// On a park target device, the local call that holds a parked call. When it is deleted,
		/// the originator is told its call is recalled.
		/// </summary>
		CallDescriptor				m_localParkCall = null;
		CallDescriptor				campCall = null;
		CallDescriptor				pageCall = null;
		/// <summary>
		/// Consult leg created by setupTransfer or setupConference. callStateChange captures it at
		/// Dialtone while waitForConsult is set.
		/// </summary>
		CallDescriptor				m_consultCall = null;
		/// <summary>
		/// Parent conference descriptor. Participants are recorded as child handles on it, and it
		/// is removed once its last child is deleted.
		/// </summary>
		CallDescriptor				m_confCall = null;
		/// <summary>
		/// Snapshot of m_curCall taken at the start of every callStateChange. DeleteCall uses it to
		/// pick a new current call when that snapshot is the call being deleted.
		/// </summary>
		CallDescriptor				saveCurrent = null;
		/// <summary>
		/// When positive and different from a newly connected call's trunk, callStateChange copies
		/// it onto that call.
		/// </summary>
		int							saveTrunk = 0;

		/// <summary>
		/// On a park target, the device that parked the call and its parked call. Both are set
		/// together by CreateParkLinkage and cleared together.
		/// </summary>
		CiscoDevice					m_parkOriginator = null;
		ICall						m_parkOrigCall = null;

		/// <summary>
		/// TAPI call objects that belong to this device, matched to descriptors through CallHandle.
		/// FindTapiCall searches only this list, so a call missing here cannot be controlled by
		/// handle.
		/// </summary>
		List<ICall>	m_tapiCalls = new List<ICall>();
		/// <summary>
		/// Descriptors published to clients. Entries are added by FindOrAddCall and removed by
		/// DeleteCall; their order decides which call answer(), unhold() and drop() pick.
		/// </summary>
		CallDescriptorList	m_calls = new CallDescriptorList();

		/// <summary>
		/// Forwarding state and target read back from the line by CheckDndForward or set by
		/// setForward. UpdateFeatureMask uses the state to turn Idle into Forward or Dnd.
		/// </summary>
		ForwardStates			m_fwdState = ForwardStates.Off;
		string					m_fwdDest = string.Empty;
		/// <summary>
		/// Last display text from phoneState, never null. UpdateFeatureMask inspects its first 24
		/// characters.
		/// </summary>
		string					m_display = string.Empty;
		bool					m_force = false;
		bool					m_barging = false;
		/// <summary>
		/// Local switch; the UseBlindTransfer property also requires the global telephony setting.
		/// </summary>
		bool					m_useBlindTransfer = true;

		// CtiDevice fields
		bool					m_showAll = true;

		bool					refreshing = false;

		/// <summary>
		/// Set before a transfer or conference setup asks for a consult leg. The next Dialtone
		/// callback clears it and records m_consultCall; setupTransfer polls it to know the consult
		/// exists.
		/// </summary>
		bool					waitForConsult = false;
		/// <summary>
		/// Set when a transfer setup starts and cleared once the consult leg rings back or its
		/// progress check in ConsultWait ends.
		/// </summary>
		bool					waitCompleteTransfer = false;

		/// <summary>
		/// Set after a conference consult is dialed so that ConsultWait adds the consult leg as a
		/// conference child.
		/// </summary>
		bool					confPending = false;
		/// <summary>
		/// Outstanding line request: a positive value is an async request id still waiting, 0 means
		/// the last reply succeeded, and a negative value is a TAPI error. The reply callbacks
		/// overwrite it and WaitForReply polls it.
		/// </summary>
		int						replyPending = 0;
		/// <summary>
		/// Same convention as replyPending for phone requests; phoneReply resets it to 0 whatever
		/// the status.
		/// </summary>
		int						phonePending = 0;
		/// <summary>
		/// Marks that the command came through ProcessTspCommand, so the next reply is also posted
		/// as a CallReply event. It is cleared when that reply is sent.
		/// </summary>
		internal bool			m_tspReq = false;
		bool					m_msgWait = false;
		string					lastDisplay = string.Empty;
		/// <summary>
		/// Column count reported by the phone capabilities; stays 0 when the phone has no display.
		/// </summary>
		int						m_displayWidth;
		IntPtr					tempIntPtr = IntPtr.Zero;
		CiscoJoin				join = new CiscoJoin();
		/// <summary>
		/// Unmanaged buffer allocated on first use by StartParkMonitoring or StopParkMonitoring and
		/// reused by both. It is sized for one CiscoSetStatusMessages.
		/// </summary>
		IntPtr					pCiscoStatus = IntPtr.Zero;

		// CtiManager.BlfMonitors
		ArrayList				m_monitors = null;
		// CtiManager.BlfMonitors
		ArrayList				m_blfMonitors = null;

        #endregion

        /// <summary>
        /// Binds the TAPI lineDevSpecific export with a join structure passed by reference, so the
        /// marshaler copies CiscoJoin in and out around the call.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineDevSpecific", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineDevSpecificJoin(IntPtr hLine, uint dwAddressID, IntPtr hCall, ref CiscoJoin lpParams, int dwSize);

        /// <summary>
        /// Same export taking a raw parameter pointer, for callers that marshal their own buffer.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineDevSpecific", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineDevSpecific(IntPtr hLine, uint dwAddressID, IntPtr hCall, IntPtr lpParams, int dwSize);

        #region Constructor/Destructor

        /// <summary>
        /// Opens nothing; the device only exists until Open is called.
        /// </summary>
        public CiscoDevice (DeviceDescriptor line, PhoneDescriptor phone) : this(line, phone, null)
        {
        }

        /// <summary>
        /// Only records the descriptors and prepares the monitor lists; no TAPI work happens until
        /// Open. The device is marked Idle here and both feature masks start from fixed values.
        /// </summary>
        public CiscoDevice (DeviceDescriptor line, PhoneDescriptor phone, DeviceDescriptorList moreLines)
		{
			m_desc = line;
			m_phoneDesc = phone;
			m_appearances = moreLines;

			m_tapiCalls = new List<ICall>();

			m_monitors = ArrayList.Synchronized(new ArrayList());
			m_blfMonitors = ArrayList.Synchronized(new ArrayList());

			m_desc.CurrentState = DeviceStates.Idle;
			m_SupportedFeatures = (TelephonyFeatures)0x3707FFFF;
			m_FeatureMask = (TelephonyFeatures)0x01061F81;
		}

		#endregion

		#region SelteLioDevice Members

		/// <summary>
		/// Lease properties can only be set while the lease is still Initial, so later calls return
		/// the existing lease unchanged. Each remote call renews the lease to the same 168 hours.
		/// </summary>
		public override object InitializeLifetimeService()
		{// keep remote object alive for one week

			ILease lease = (ILease)base.InitializeLifetimeService(); 
			if(lease.CurrentState == LeaseState.Initial)
			{// interval to keep remote object alive (TimeSpan)  
                lease.InitialLeaseTime = TimeSpan.FromHours(168);
                lease.SponsorshipTimeout = TimeSpan.FromHours(168);
                lease.RenewOnCallTime = TimeSpan.FromHours(168);
			}
			return lease; 
		} 

		/// <summary>
		/// Backing delegates for the public events. The Fire methods read them after a snapshot
		/// under _EventLock.
		/// </summary>
		internal ElriNia.CallRemoveEvent			_RemoveCall = null;
		internal ElriNia.CallStateEvent			_CallStateChange = null;
		internal ElriNia.CallInfoEvent			_CallInfoChange = null;
		internal ElriNia.CallReplyEvent			_CallReply = null;
		internal ElriNia.DisplayChangeEvent		_DisplayChanged = null;
		internal ElriNia.LampChangeEvent			_LampChanged = null;
		internal ElriNia.FeatureChangeEvent		_FeatureChanged = null;
		internal ElriNia.DeviceStateChangeEvent	_StateChanged = null;
		internal ElriNia.MessageWaitingChangeEvent _MsgWaitChanged = null;
		internal ElriNia.AcdAgentStateEvent		_AgentStateChanged = null;
		internal ElriNia.ParkStateEvent			_ParkOrbitChanged = null;

		/// <summary>
		/// _EventLock guards subscription changes and snapshots. _CallLock serializes call-state
		/// and call-remove delivery, and _StateLock serializes device-state delivery.
		/// </summary>
		internal object					_EventLock = new object();
		internal object					_CallLock = new object();
		internal object					_StateLock = new object();

		/// <summary>
		/// Each accessor takes _EventLock so that adding or removing a handler cannot race the
		/// GetInvocationList snapshot taken in the matching Fire method. The same pattern repeats
		/// for every event below.
		/// </summary>
		public event CallRemoveEvent RemoveCall
		{
			add { lock (_EventLock) { _RemoveCall += value; } }
			remove { lock (_EventLock) { _RemoveCall -= value; } }
		}

		public event CallStateEvent CallStateChange
		{
			add { lock (_EventLock) { _CallStateChange += value; } }
			remove { lock (_EventLock) { _CallStateChange -= value; } }
		}

		public event CallInfoEvent CallInfoChange
		{
			add { lock (_EventLock) { _CallInfoChange += value; } }
			remove { lock (_EventLock) { _CallInfoChange -= value; } }
		}

		public event CallReplyEvent CallReply
		{
			add { lock (_EventLock) { _CallReply += value; } }
			remove { lock (_EventLock) { _CallReply -= value; } }
		}

		public event DisplayChangeEvent DisplayChanged
		{
			add { lock (_EventLock) { _DisplayChanged += value; } }
			remove { lock (_EventLock) { _DisplayChanged -= value; } }
		}

		public event LampChangeEvent LampChanged
		{
			add { lock (_EventLock) { _LampChanged += value; } }
			remove { lock (_EventLock) { _LampChanged -= value; } }
		}

		public event FeatureChangeEvent FeatureChanged
		{
			add { lock (_EventLock) { _FeatureChanged += value; } }
			remove { lock (_EventLock) { _FeatureChanged -= value; } }
		}

		public event DeviceStateChangeEvent StateChanged
		{
			add { lock (_EventLock) { _StateChanged += value; } }
			remove { lock (_EventLock) { _StateChanged -= value; } }
		}

		public event MessageWaitingChangeEvent MsgWaitingChanged
		{
			add { lock (_EventLock) { _MsgWaitChanged += value; } }
			remove { lock (_EventLock) { _MsgWaitChanged -= value; } }
		}

		public event AcdAgentStateEvent AgentStateChanged
		{
			add { lock (_EventLock) { _AgentStateChanged += value; } }
			remove { lock (_EventLock) { _AgentStateChanged -= value; } }
		}

		public event ParkStateEvent ParkOrbitChanged
		{
			add { lock (_EventLock) { _ParkOrbitChanged += value; } }
			remove { lock (_EventLock) { _ParkOrbitChanged -= value; } }
		}

		/// <summary>
		/// These three field-like events are raised directly and synchronously from QueueEvent, the
		/// reply handlers, DeleteCall and SendTspReply, without _EventLock or exception handling.
		/// </summary>
		public event CallInfoEvent	OnTspCallInfo;

		public event CallStateEvent	OnTspCallState;

		public event CallReplyEvent	OnTspReply;

		public int DeviceID
		{
			get { return m_desc.ID; }
		}

		public string DeviceName
		{
			get { return m_desc.Name; }
		}

		public bool IsOpen
		{
			get { return m_open; }
			set { m_open = value; }
		}

		public virtual CtiUser CurrentUser 
		{ 
			get 
			{
				return m_curUser; 
			}
			set 
			{ 
				m_curUser = value; 
			} 
		}
 
		public DeviceDescriptor Descriptor
		{
			get { return m_desc; }
			set { m_desc = value; }
		}


		public TelephonyFeatures SupportedFeatures
		{
			get { return m_SupportedFeatures; }
		}

		public TelephonyFeatures FeatureMask
		{
			get { return m_FeatureMask; }
		}

		public CallDescriptor CurrentCall
		{
			get { return m_curCall; }
		}

		public CallDescriptor ActiveCall
		{
			get { return m_activeCall; }
		}

		public CallDescriptor ConsultCall
		{
			get { return m_consultCall; }
		}

		public CallDescriptor ConferenceCall
		{
			get { return m_confCall; }
		}

		public CallDescriptor TransferCall
		{
			get { return m_xferCall; }
		}

		public int CallCount
		{
			get { return m_calls.Count; }
		}

		public ForwardStates ForwardState
		{
			get { return this.m_fwdState; }
		}

		public string ForwardDestination
		{
			get { return this.m_fwdDest; }
		}

		public int LineKeyCount
		{
			get { return 0; }
		}

		public int ButtonCount
		{
			get { return 0; }
		}

		public int SpeedDialCount
		{
			get { return 0; }
		}

		public List<KeyLamp> LocalLamps
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public List<KeyLamp> ExtendedLamps
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public string CurrentDisplay
		{
			get { return this.m_display; }
		}

		/// <summary>
		/// Any state whose mask offers Drop counts as off-hook. For example, a ringing call with
		/// the mask set to Answer alone reads false, while a connected call reads true.
		/// </summary>
		public bool IsOffhook
		{
			get { return (m_FeatureMask & TelephonyFeatures.Drop) != 0; }
		}

		public bool IsOnline
		{
			// Only lineClose sets the Offline state, so the device reads online until its line has
			// closed.
			get { return m_desc.CurrentState != DeviceStates.Offline; }
		}

		public bool CanControlHook
		{
			get { return false; }
		}

		public bool RtpEncrypted
		{
			get { return false; }
		}

		public bool IsMsgWaiting
		{
			get { return false; }
		}

		public int Volume
		{
			get { return 0; }
			set {}
		}

		public int HeadsetKey
		{
			get { return -1; }
		}

		public bool AutoHeadset
		{
			get { return false; }
		}

		public bool ShowAllInbound
		{
			get { return this.m_showAll; }
			set { this.m_showAll = value; }
		}

		/// <summary>
		/// True only when both this device and the global telephony settings allow blind transfer.
		/// </summary>
		public bool UseBlindTransfer
		{
			get 
			{ 
				return this.m_useBlindTransfer && CtiManager.TelephonySettings.UseBlindTransfer; 
			}
			set { this.m_useBlindTransfer = value; }
		}
    
		/// <summary>
		/// Asks the line for the id of its wave input device class, so it needs an open line.
		/// </summary>
		public int WaveInID
		{
			get 
			{ 
				int retVal = -1;
				retVal = this.m_line.getID("ciscowave/in");
				return retVal; 
			}
		}

		public int WaveOutID
		{
			get 
			{
				int retVal = -1;
				retVal = this.m_line.getID("ciscowave/out");
				return retVal; 
			}
		}

		/// <summary>
		/// Returns 0 on success, 2 when the primary line could not be opened, and -1 if
		/// initializeTapi threw. A phone that fails to open still yields 0 because only the line
		/// decides the result.
		/// </summary>
		public int Open()
		{
			try
			{
				// Initialize line and phone
				int res = this.initializeTapi();

				return Convert.ToInt32(res);
			}
			catch (Exception e)
			{
				Log("CiscoDevice.Open Error: {0}", e.Message);
			}

			return -1;
		}

		/// <summary>
		/// Opens the primary line, any extra appearances and the phone under lock(this), and wires
		/// each to this listener. Line failures set the result to 2 and skip the phone. For IP
		/// phones it also registers for status and device-specific messages, waiting up to 2.5 s
		/// for each reply. Finally it seeds the display text and the forward/DND state.
		/// </summary>
		internal virtual int initializeTapi()
		{
			int			timeOut, res = 0;
            ILine cur;

            // Holds the instance lock so NewCall and the conference methods, which lock on the
            // same object, cannot run against a half-opened line.
            lock (this)
			{
				m_phone = null;
				m_line = null;
				res = 0;

				tapiLine = CtiManager.tapiLine;
				tapiPhone = CtiManager.tapiPhone;
				
				m_desc.HasDisplay = false;

				// Open Tapi Line Device

				try
				{
                    refreshing = true;
                    Log("Opening Tapi Line Device");
					timeOut = 2;

					// Get Line Device
					m_line = tapiLine.lineOpen(this.m_desc.ID, this.m_desc.ApiVersion, this.m_desc.ExtendedVersion, timeOut);
					// A null line means the open failed. LastOpenResult is logged in hex and the
					// phone stage is skipped because m_line stays null.
					if (m_line == null)
					{
                        refreshing = false;
						res = 2;
                        LogUtil.Log(m_desc.Name + " LineOpen failed: " + Convert.ToString(tapiLine.LastOpenResult, 16));
					}
					else
					{
                        LogUtil.Log(m_desc.Name + " LineOpen OK");

						// The listener is attached before monitoring is enabled so that the first
						// line and address events already reach this object.
						m_line.Listener = this;
						res = 0;

                        m_desc.CurrentState = DeviceStates.Idle;

						// Register for address and line states
						m_line.setMonitorStates(0x1FFFFF, 0x1FF);

						// Read again by callStateChange on each offering call to decide on
						// auto-accept.
						m_isCtiPort = m_desc.DeviceType == DeviceTypes.CtiPort;

						// An appearance that fails to open is logged and skipped, so the device
						// still works with fewer lines.
						if (m_appearances != null)
						{
							// Open additional call appearances
							foreach (DeviceDescriptor desc in m_appearances)
							{
								cur = tapiLine.lineOpen(desc.ID, desc.ApiVersion,
									desc.ExtendedVersion, timeOut);	
								if (cur == null)
								{
									LogUtil.Log("{0} Unable to open additiona line {1}", m_desc.Number, desc.Name);
									continue;
								}

								LogUtil.Log("{0} Opened additional line {1}", m_desc.Number, desc.Name);

								cur.Listener = this;

                                desc.CurrentState = DeviceStates.Idle;

								// Register for address and line states
								cur.setMonitorStates(0x1FFFFF, 0x1FF);

								// Save desc for when these handles are passed back in parameters
								m_additionalLines.Add (cur);
							}
						}
					}
				}
                catch (Exception e)
                {
                    // An exception after the primary open can leave m_line set, so the phone stage
                    // below may still run even though the result is 2.
                    res = 2;
                    LogUtil.Log("Line Init Exception: " + e.Message);
                }

				// Open Tapi Phone Device
				if (m_phoneDesc != null && m_line != null)
				{
					try
					{
						timeOut = 2;
						m_phone = tapiPhone.phoneOpen(this.m_phoneDesc.ID, this.m_desc.Number, this.m_phoneDesc.ApiVersion, 
							this.m_phoneDesc.ExtendedVersion, timeOut);
						// Reset to 0 before the phone result is known, so phone failures are
						// reported only in the log.
						res = 0;
						if (m_phone == null)
						{
							// The raw open result is cast through uint into the phone error
							// enumeration just to log a readable name.
							PhoneErrReturn pr = (PhoneErrReturn)(uint)tapiPhone.LastOpenResult;
							LogUtil.Log("{0} PhoneOpen failed: {1}", 
								this.m_phoneDesc.Name, pr);
						}
						else
						{
							LogUtil.Log("{0} PhoneOpen OK Version=0x{1} ExtVersion=0x{2}", 
								this.m_phoneDesc.Name, Convert.ToString(this.m_phoneDesc.ApiVersion, 16),
								Convert.ToString(this.m_phoneDesc.ExtendedVersion, 16));

							m_phone.Listener = this;

							// Get Phone Capabilities
                            IPhoneCapabilities caps = tapiPhone.getDeviceCapabilities(m_phoneDesc.ID, m_phoneDesc.ApiVersion, m_phoneDesc.ExtendedVersion);

							// HasDisplay was cleared at the start, so it becomes true only when
							// the capabilities report display columns.
							if (caps.DisplayNumColumns > 0)
							{
								m_displayWidth = caps.DisplayNumColumns;
								m_desc.HasDisplay = true;
							}

							LogUtil.Log("    {0} Display Width {1}", m_desc.Number, m_displayWidth);

							// Only this device type registers for phone status messages. Each
							// request returns an async id in phonePending; a negative value is an
							// immediate failure, otherwise WaitPhoneReply waits up to 50 × 50 ms =
							// 2.5 s for phoneReply.
							if (m_desc.DeviceType == DeviceTypes.CiscoIP)
							{
								const int supportedButtons = 0x3F;
								const int numButtons = 3;
								
								this.Log(true, string.Format("phoneSetStatusMessages(0x{0}, 0x{1}, 0x{2}", 
									Convert.ToString(PHONE_STATES_OTHER, 16),
									Convert.ToString(supportedButtons, 16), 
									Convert.ToString(numButtons, 16)));
								// The button values go along with the status mask; a negative
								// return means TAPI rejected the request at once.
								this.phonePending = this.m_phone.setStatusMessages(PHONE_STATES_OTHER, supportedButtons, numButtons);
								if (this.phonePending < 0)
								{
									this.Log(true, "Phone.setStatusMessages Failed: 0x" + Convert.ToString(this.phonePending, 16));
								}
								else
									if (!this.WaitPhoneReply())
								{
									this.Log(true, "Phone.setStatusMessages no reply received");
								}

								// Get DevSpec messages
								this.phonePending = this.m_phone.setDevSpecificStatusMessages(
									(int)(
										CiscoDevSpecStatusFlags.MediaStream |
										CiscoDevSpecStatusFlags.CallToneChanged |
										CiscoDevSpecStatusFlags.IdleTransferReason |
										CiscoDevSpecStatusFlags.SpeedDialChanged));

								// Same handling as the status request: log an immediate failure,
								// otherwise wait for the phone reply.
								if (this.phonePending < 0)
								{
									this.Log(true, "Phone.setDevSpecificStatusMessages Failed: 0x" + Convert.ToString(this.phonePending, 16));
								}
								else
									if (!this.WaitPhoneReply())
								{
									this.Log(true, "Phone.setDevSpecificStatusMessages no reply received");
								}
							}
							else
							{
								Log("CiscoDevice.Open Skip PhoneSetStatusMessages for device type {0}", m_desc.DeviceType);
							}

							// Get Initial Display
							string display = m_phone.getDisplay();
							if (!String.IsNullOrEmpty(display))
							{
								LogUtil.Log("{0}  Display Size = {1}", m_desc.Number, display.Length);
                                lastDisplay = display;
							}

							// Reads the current forwarding entries so that the device state starts
							// as Forward, Dnd or Idle.
							CheckDndForward();

							IPhoneStatus 	stat;
							// Get Phone State
							stat = m_phone.getStatus();
							// The status flag value is only used for logging here and does not
							// change the open result.
							if (stat != null && stat.StatusFlags == 2)
							{
								Log(true, "Phone is offline");
							}
						}
					}
					catch (Exception e)
					{
						LogUtil.Log("Phone Init Exception: " + e.Message);
					}
				}
            }

            return res;
		}

		/// <summary>
		/// Closes the phone, then the primary line, then every extra appearance. Tracked calls are
		/// not removed here. Because the fields are nulled and the list cleared, calling it twice
		/// is harmless.
		/// </summary>
		public void Close()
		{
			this.Log("CiscoDevice.Close");
			
			if (m_phone != null)
			{
				tapiPhone.phoneClose(m_phone); 
				m_phone = null;
			}

			if (m_line != null)
			{
				// Close line object
				tapiLine.lineClose(m_line);
				m_line = null;
			}
			foreach (ILine apLine in m_additionalLines)
				tapiLine.lineClose(apLine);
			m_additionalLines.Clear();
		}

		/// <summary>
		/// Addresses of 0 or below map to the device number, anything else to its decimal text. For
		/// example, 0 gives the device number and 3 gives "3".
		/// </summary>
		public string GetNameForAddress(int addr)
		{
			string		result = addr.ToString();

			if (addr <= 0)
			{
				result = m_desc.Number;
			}

			return result;
		}

		public void NewCall()
		{
			this.NewCall(false);
		}

		/// <summary>
		/// Creates a call on the primary line under lock(this). With offhook set, it polls the call
		/// state up to 20 × 100 ms = 2 s for Dialtone, but it returns the call even if dial tone
		/// never came. The result is null when the line is not open or creation threw.
		/// </summary>
		public virtual ICall NewCall(bool offhook)
		{
			ICall		resultCall = null;


			lock(this)
			{
				try
				{
					if (m_line != null)
					{
						// make call on line device
						resultCall = m_line.createCall(offhook);
						if (offhook && resultCall != null)
						{
							for (int i = 20 ; i > 0 ; i--)
							{
								if (resultCall.State == CallStates.Dialtone)
									break;
								Thread.Sleep(100);
							}
						}
					}
				}
				catch (Exception ex)
				{
					this.Log("NewCall Error: " + ex.Message);
				}
			}

			return resultCall;
		}

		/// <summary>
		/// Answers the first Offering call in m_calls order; nothing happens when none is offering.
		/// </summary>
		public void answer()
		{
			try
			{
				CallDescriptor cdesc = this.FindOfferingCall();
				if (cdesc != null)
					this.answer (cdesc.Handle);
			}
			catch (Exception ex)
			{
				this.Log("Answer Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Needs both a descriptor in m_calls and a TAPI object in m_tapiCalls for the handle; if
		/// either is missing the request is ignored silently.
		/// </summary>
		public void answer(int callHandle)
		{
			try
			{
				CallDescriptor		cdesc = this.FindCall(callHandle);
				
				if (cdesc != null)
				{
					ICall tapiCall = this.FindTapiCall(callHandle);
					if (tapiCall != null)
						tapiCall.answer(null);
				}
			}
			catch (Exception ex)
			{
				this.Log("Answer Error: {0}", ex.Message);
			}
		}

		public void dial(string dest)
		{
			this.dial(dest, true);
		}

		/// <summary>
		/// Dials on the current call when there is one, for example a call already at dial tone;
		/// otherwise it creates a new call without waiting for dial tone. An empty dest throws at
		/// dest[0], and the outer catch only logs it.
		/// </summary>
		public void dial(string dest, bool translate)
		{
			try
			{
				ICall	tapiCall = null;

				string realDest = dest;
				if (translate)
				{
					// Scan for Cisco reserved characters # and *
					realDest = this.translateNumber(dest);
				}
				
				// Without a current call a fresh call is created; with one, its TAPI object is
				// reused, which can be null if the handle is untracked.
				if (m_curCall == null)
				{
					tapiCall = this.NewCall(false);
				}
				else
				{
					tapiCall = this.FindTapiCall(m_curCall.Handle);
				}

				if (tapiCall != null)
				{
					// A destination starting with a letter is treated as a group name and no
					// caller ID is forced. For a numeric destination with no caller ID, the
					// formatted untranslated destination is forced as the displayed number.
					if (Char.IsLetter(dest[0]))
					{
						// alpha numeric group
						Log("Don't Force Called ID for " + dest);
					}
					else if (String.IsNullOrEmpty(tapiCall.Descriptor.CallerID))
					{
						((CCall)tapiCall).forceID(CtiManager.formatPhoneNumber(dest, true)); 
					}

					// Cleared so a stale id from an earlier request is not mistaken for this
					// dial's reply.
					this.replyPending = 0;

					//method of ICall which will invoke TSPI's lineMakeCall or lineDial
					int retVal = tapiCall.dial(realDest, 0);
					Log ("Dialed " + realDest); 
					// A return of zero or below counts as failure, and the new call is dropped so
					// no dial-tone call is left behind.
					if (retVal <= 0)
					{
						Log(string.Format("Dial Error: {0}", Convert.ToString(retVal, 16)));
						tapiCall.drop(null);
						tapiCall = null;
					}
					else
					{
						Log ("Dial returned " + Convert.ToString(retVal, 16));
						this.replyPending = retVal;
					}
				}
				else
				{
					// Reached only when no call object could be found or created. makeCall starts
					// the call from the line itself, and a positive return is the async request
					// id.
					int retVal = m_line.makeCall(realDest, 0);
					if (retVal > 0)
					{
						// make call returned async request id
						this.replyPending = retVal;
						this.Log("MakeCall Result = " + Convert.ToString(this.replyPending, 16));
					}
				}
			}
			catch (Exception ex)
			{
				this.Log("Dial Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Chooses what to hang up in this order: the active call, then the current call unless it
		/// is still ringing in, then the first call in m_calls that is not held, ringing in,
		/// conferenced, pending transfer or parked. For example, with one held call and one ringing
		/// call nothing is dropped and only a log line is written.
		/// </summary>
		public void drop()
		{
            if (m_activeCall != null)
            {
                this.drop(m_activeCall.Handle);
            }
            else if (m_curCall != null && m_curCall.State != CallStates.Offering)
            {
                this.drop(m_curCall.Handle);
            }
            else
            {
                CallDescriptor sel = null;
                foreach(CallDescriptor cd in m_calls)
                {
                    if (cd.State != CallStates.OnHold && cd.State != CallStates.Offering && 
                        cd.State != CallStates.Conferenced && cd.State != CallStates.OnHoldPendTransfer &&
                        cd.State != CallStates.ParkHold)
                    {
                        sel = cd;
                        break;
                    }
                }

                if (sel == null)
                {
                    this.Log("CiscoDevice.drop:  Unable to find suitable call to drop");
                }
                else
                {
                    this.drop(sel.Handle);
                }
			}
        }

        /// <summary>
        /// Like answer(int), it needs both the descriptor and the TAPI object for the handle before
        /// it drops the call.
        /// </summary>
        public void drop(int callHandle)
		{
			try
			{
				CallDescriptor	cdesc = this.FindCall(callHandle);

				if (cdesc != null)
				{
					Log("Drop call {0}", cdesc);
					ICall tapiCall = this.FindTapiCall(callHandle);
					if (tapiCall != null)
						tapiCall.drop(null);
				}
			}
			catch (Exception ex)
			{
				this.Log("Drop Error: {0}", ex.Message);
			}
		}

		public CallDescriptor setupTransfer(string dest)
		{
			return this.setupTransfer(dest, true);
		}

		/// <summary>
		/// Moves the active call into m_xferCall and asks TAPI for a transfer setup. It then polls
		/// up to 50 × 100 ms = 5 s for callStateChange to see the consult leg at Dialtone and clear
		/// waitForConsult. If that leg is at dial tone it dials dest and hands progress tracking to
		/// ConsultWait on a pool thread. The return value is m_consultCall, which can be null or an
		/// undialed consult when setup did not progress.
		/// </summary>
		public CallDescriptor setupTransfer(string dest, bool translate)
		{
			try
			{
				Log("SetupTransfer to {0}", dest);

				// Without an active call nothing is set up and the method returns the current
				// m_consultCall unchanged.
				if (this.m_activeCall != null)
				{
					// Move active call to transfer variable
					this.m_xferCall = this.m_activeCall;
				
					// Find tapi call for setupTransfer method
					ICall tCall = this.FindTapiCall(this.m_activeCall.Handle);
					if (tCall == null)
					{
						this.Log("SetupTransfer:  No active call to transfer");
						return null;
					}

					// Send setup transfer message
					this.waitForConsult = true;
					// Both flags must be set before the request is sent, because the Dialtone
					// callback can arrive on another thread before setupTransfer returns.
					this.waitCompleteTransfer = true;
                    // A positive return is the async request id; zero or a negative error skips
                    // the wait and the dial.
                    int retVal = tCall.setupTransfer();//method of ICall interface which invokes TSPI's lineSetupTransfer method
                    if (retVal > 0)
					{
						try
						{
							int count = 0;
							// The loop ends early as soon as callStateChange clears waitForConsult
							// on the consult leg's Dialtone event.
							while (count < 50)
							{
								Thread.Sleep(100);
								count++;
								if (!waitForConsult)
									break;
							}
						}
						catch (Exception e)
						{
							Log("Transfer Exception: " + e.Message);
						}

						ICall consultCall = null;

						// Dials only when the consult leg reached dial tone. In any other state
						// nothing is dialed and the transfer slot stays set.
						if (m_consultCall != null && m_consultCall.State == CallStates.Dialtone)
						{
							consultCall = this.FindTapiCall(m_consultCall.Handle);
							if (consultCall != null)
							{
								m_consultCall = this.FindOrAddCall(consultCall);
                                if (translate)
                                    dest = translateNumber(dest);

								// The request id is stored so that ConsultWait can first wait for
								// the dial reply.
								this.replyPending = consultCall.dial(dest, 0);

								if (this.replyPending > 0)
								{
									// Progress tracking runs on a pool thread, so setupTransfer
									// returns right after the dial is accepted.
									ThreadPool.QueueUserWorkItem(new WaitCallback(this.ConsultWait), dest);
								}
							}
							else
							{
								// A consult descriptor without a TAPI object cannot be used, so it
								// is dropped and both transfer slots are cleared.
								if (m_consultCall != null)
								{
									this.drop(m_consultCall.Handle);
									Log("SetupTransfer Quit: Consult Call State = " + m_consultCall);
								}
								m_consultCall = null;
								m_xferCall = null;
							}
						}
					} // end transfer

				} //end of m_activeCall != null
			}
			catch (Exception e)
			{
				this.Log("SetupTransfer Error: {0}", e.Message);
			}

			return m_consultCall;
		}

		/// <summary>
		/// Runs on a pool thread after a consult leg is dialed, or again after the consult
		/// disconnects. It waits for the dial reply, then up to 300 × 50 ms = 15 s for the consult
		/// to gain a trunk or reach Proceeding or Ringback. After that it marks the consult with
		/// the dialed number, links it into a pending conference, and clears waitForConsult. If the
		/// consult vanished in the meantime, the transfer slot is reset instead.
		/// </summary>
		internal void ConsultWait(object state)
		{
			string dialed = state as string;


			// Gives the dial request up to 1 s to be answered before progress polling starts.
			this.WaitForReply();

			// Wait for consult call to progress
			int count = 0;
			// The consult slot can be cleared by DeleteCall while this loop runs, so every check
			// re-reads m_consultCall.
			while (count < 300)
			{
				System.Threading.Thread.Sleep(50);
				count++;
				if (m_consultCall != null && 
					(m_consultCall.Trunk > 0 || m_consultCall.State == CallStates.Proceeding || 
					 m_consultCall.State == CallStates.Ringback))
					break;
			}

			if (m_consultCall != null)
			{
				Log(string.Format("ConsultWait complete for call {0}", m_consultCall));
				m_consultCall.IsConsultCall = true;
				m_consultCall.CalledID = dialed;

				// Only a conference setup sets confPending, so only then is the consult recorded
				// as a child of the conference.
				if (m_confCall != null && confPending)
				{
					Log(string.Format("ConsultWait:  Add call {0} to Conference", m_consultCall));
					// Add new consult call to conference
					m_confCall.AddChild(m_consultCall.Handle);
					m_consultCall.IsChildCall = true;
				}
					
				// A consult that has not yet connected clears waitCompleteTransfer here.
				if (m_consultCall.State != CallStates.Connected)
                {
                    waitCompleteTransfer = false;
                }
			}
			else if (m_xferCall != null)
			{
				// The consult disappeared before making progress, so the transfer has nothing to
				// complete and the held transfer call is released from its slot.
				Log(string.Format("ConsultWait:  Reset Transfer Call {0}", m_xferCall));
				m_xferCall = null;
				waitCompleteTransfer = false;
			}

			// Cleared in every case so a later Dialtone event is not mistaken for this consult
			// leg.
			waitForConsult = false;

            if (m_consultCall != null)
            {
                try
                {
                    CallDescriptor consult = m_consultCall;
                    // A consult over a trunk that is already connected triggers a forced
                    // feature-mask update and device event.
                    if (consult.Trunk > 0 && consult.State == CallStates.Connected)
                    {
                        waitCompleteTransfer = false;
                        if (consult.State == CallStates.Connected)
                        {
                            Log("ConsultWait:  Update feature mask for {0}", consult);
                            UpdateFeatureMask(true);
                        }
                        else
                        {
                            Log("ConsultWait:  Skip update feature mask for {0}", consult);
                        }
                    }
                }
                catch (Exception e1)
                {
                    Log("ConsultWait:  Check trunk consult call error: " + e1.Message);
                }
            }
		}

		/// <summary>
		/// Joins the held transfer call with the consult leg. Both slots are cleared before the
		/// result is checked, so after a failed request neither slot is set. A positive return is
		/// the async id, which the reply handlers resolve.
		/// </summary>
		public void completeTransfer()
		{
			try
			{
				Log("CompleteTransfer");
				if (m_xferCall != null && m_consultCall != null)
				{
					ICall xferTapi = this.FindTapiCall(m_xferCall.Handle);
					ICall consultTapi = this.FindTapiCall(m_consultCall.Handle);
					if (xferTapi != null && consultTapi != null)
					{
						int retVal = xferTapi.completeTransfer(consultTapi);
						// Cleared immediately, so a second completeTransfer before the reply
						// arrives does nothing.
						m_consultCall = null;
						m_xferCall = null;
						if (retVal > 0)
						{
							this.replyPending = retVal;
						}
						else
						{
							Log("CompleteTransfer Failed: {0}", Convert.ToString(retVal, 16));
						}
					}
				}
			}
			catch (Exception e)
			{
				Log("CompleteTransfer Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// Only drops the consult leg; the held transfer call keeps its slot. When the dropped leg
		/// is removed, DeleteCall clears m_consultCall.
		/// </summary>
		public void stopTransfer()
		{
			try
			{
				if (m_xferCall != null && m_consultCall != null)
				{
					this.drop(m_consultCall.Handle);
				}
			}
			catch (Exception e)
			{
				Log("StopTransfer Error: {0}", e.Message);
			}
		}

        public CallDescriptor setupConference(string dest)
		{
			return setupConference(dest, true);
		}

		/// <summary>
		/// Builds or extends a conference under lock(this). With an existing conference, the
		/// conference call prepares an add and supplies the consult leg; if it cannot, the
		/// conference is dropped and a new setup starts from the active call. The method waits up
		/// to 5 s for the consult to reach dial tone, then dials dest and queues ConsultWait. An
		/// empty dest leaves the consult at dial tone without dialing. It returns m_consultCall.
		/// </summary>
		public CallDescriptor setupConference(string dest, bool translate)
		{
		    // Shares the instance lock with addToConference and NewCall so that conference state
		    // cannot be changed by two commands at once.
		    lock (this)
			{
				try
				{
					ICall consultCall = null;
					ICall actTapi = null;
					ICall confTapi = null;

					if (this.m_activeCall != null)
					{
						actTapi = FindTapiCall(this.m_activeCall.Handle);
						// use existing conference call if present
						if (this.m_confCall != null)
						{
							// A conference descriptor without a TAPI object is discarded and a
							// fresh conference is set up from the active call.
							confTapi = this.FindTapiCall(this.m_confCall.Handle);

							if (confTapi != null)
							{
								replyPending = confTapi.prepareAddToConference();
								consultCall = confTapi.getConsultCall();
								// No consult leg means the add could not be prepared, so the stale
								// conference is dropped before a new setup.
								if (consultCall == null)
								{
									this.drop(this.m_confCall.Handle);
									this.m_confCall = null;
								}
							}
							else
							{
								this.m_confCall = null;
							}
						}


						// waitForConsult is set only for a fresh setup, so callStateChange marks
						// the next Dialtone call as the consult leg.
						if (consultCall == null)
						{
							this.waitForConsult = true;
							Log("CiscoDevice.SetupConference to {0}", dest);
							// A negative return aborts at once with null; a positive one is the
							// async id that WaitForReply waits on below.
							int retVal = actTapi.setupConference(3);
							this.replyPending = retVal;
							if (retVal < 0)
							{
								Log("Error setting up conference call: " + Convert.ToString(retVal, 16));
								return null;
							}

							// Let's wait for something to be entered for the other party
							consultCall = actTapi.getConsultCall();

							// The conference parent is recorded only if no conference was already
							// tracked.
							if (this.m_confCall == null)
							{
								ICall conf = actTapi.getConferenceCall();
								this.m_confCall = conf.Descriptor;
							}
						}

						// Waits up to 1 s for the setup or prepare-add reply before polling the
						// consult leg.
						this.WaitForReply();

						int count = 0;
						try
						{
							// Polls up to 50 × 100 ms = 5 s; if the consult is null, the resulting
							// exception is caught and only logged.
							while (count < 50)
							{
								if (consultCall.State == CallStates.Dialtone)
									break;
								Thread.Sleep(100);
								count++;
							}
						}
						catch (Exception e1)
						{
							Log("Conference Exception: " + e1.Message);
						}

						if (consultCall.State == CallStates.Dialtone)
						{
							// An empty destination leaves the consult leg at dial tone for a later
							// dial.
							if (!string.IsNullOrEmpty(dest))
							{
								((CCall)consultCall).forceID(CtiManager.formatPhoneNumber(dest, false));

								// Scan for Cisco reserved characters # and *
								dest = this.translateNumber(dest);
								Log("SetupConference:  Dial " + dest);

                                // The forced caller ID uses the untranslated number formatted
                                // without the flag used in dial, while the dial itself uses the
                                // translated number.
                                int ret = consultCall.dial(dest, 0);
								if (ret > 0)
								{
									m_consultCall = consultCall.Descriptor;
									confPending = true;
									this.WaitForReply();

									ThreadPool.QueueUserWorkItem(new WaitCallback(this.ConsultWait), dest);
								}
								else
								{
									waitForConsult = false;
								}
								// Filled in when the conference parent only became available after
								// the consult was dialed.
								if (this.m_confCall == null)
								{
									ICall conf = actTapi.getConferenceCall();
									if (conf != null)
										m_confCall = conf.Descriptor;
								}
							}
						}
						else
						{
							// A consult leg that never reached dial tone is dropped so no orphan
							// leg stays on the line.
							this.Log("SetupConference:  Unexpected consult state {0}", consultCall.State);
							this.drop(consultCall.CallHandle);
							m_consultCall = null;
							Log("Conference Quit: Consult Call State = {0}", consultCall.State);
						}
					}
					else
					{
						Log("No active Call for Conference");
					}
				}
				catch (Exception e)
				{
					this.Log("SetupConference Error: " + e.Message);
				}
			}

			return m_consultCall;
		}

        /// <summary>
        /// Same as setupConference with number translation on; ProcessTspCommand uses it for
        /// prepare-add requests.
        /// </summary>
        public CallDescriptor extendConference(string dest)
        {
            return setupConference(dest);
        }

		/// <summary>
		/// Adds the active call to the tracked conference and returns true only when the reply
		/// arrives within 1 s with success. If the reply is an error, the conference is taken off
		/// hold when the active call is still connected. Without a tracked conference, the first
		/// held call is merged with the active call through a transfer-to-conference, and true then
		/// only means the request was accepted. All other cases return false.
		/// </summary>
		public bool addToConference()
		{
			lock (this)
			{
			    if (this.m_activeCall != null)
				{
					ICall actTapi = FindTapiCall(this.m_activeCall.Handle);
					// With a conference present, the active call is added as a participant.
					if (this.m_confCall != null)
					{
						try
						{
							this.Log("AddToConference: {0}", this.m_activeCall);
							ICall confcall = this.FindTapiCall(this.m_confCall.Handle);
							if (confcall != null && actTapi != null)
							{
								// The consult slot is cleared before the outcome is known, since
								// the leg is now meant to be part of the conference.
								this.replyPending = confcall.addToConference(actTapi);

								m_consultCall = null;
			
								if (this.replyPending > 0)
								{
									// WaitForReply returns true once any reply arrived, so the
									// sign of replyPending still has to be checked for success.
									if (this.WaitForReply())
									{
										if (this.replyPending < 0)
										{
											// The negative status is cast through uint into the
											// TAPI error enumeration so it is logged by name.
											LineErrReturn status = (LineErrReturn)(uint)this.replyPending;
											Log("CiscoDevice.addToConference Failed: {0}", status);
											// remove from conference!
											if (actTapi.State == CallStates.Connected && 
												confcall.State == CallStates.OnHold)
											{
												confcall.unhold();
											}
										}
										else
										{
											return true;
										}
									}
								}
							}
						}
						catch (Exception e)
						{
							Log("AddToConference Error: " + e.Message);
						}
					}
					else
					{
						// With no conference tracked, the method looks for a held call it can
						// merge with the active one.
						Log("AddToConference:  No Conference Call");
                        ICall heldTapi = null;
						// Check for an incoming completeTransfer and add to conference
						foreach(ICall tcall in m_tapiCalls)
						{
							if (tcall.State == CallStates.OnHold)
							{
								heldTapi = tcall;
								break;
							}
						}

						// The held call found first in m_tapiCalls order becomes the other
						// conference party.
						if (heldTapi != null && actTapi != null)
						{
							Log("AddToConference via complete transfer of {0} to {1}", 
								heldTapi.Descriptor, actTapi.Descriptor);
							// A positive return is the async id; true is returned after waiting,
							// whatever the reply status turns out to be.
							replyPending = ((CCall)heldTapi).Line.completeTransferToConference(heldTapi, actTapi);
							if (replyPending > 0)
							{
								this.WaitForReply();
								return true;
							}
							else
							{
								Log("AddToConference:  Failed to complete transfer to conference 0x{0}", Convert.ToString(replyPending, 16));
							}
						}
					}
				}
				else
				{
					Log("AddToConference:  No active call");
				}
			}


			return false;
		}

		/// <summary>
		/// Holds only the active call; with no active call nothing happens.
		/// </summary>
		public void hold()
		{
			try
			{
				if (this.m_activeCall != null)
				{
					Log("Hold {0}", this.m_activeCall);
					ICall tapiCall = this.FindTapiCall(this.m_activeCall.Handle);
					if (tapiCall != null)
						tapiCall.hold();
				}
			}
			catch (Exception ex)
			{
				this.Log("Hold Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Like drop(int), it needs both the descriptor and the TAPI object for the handle.
		/// </summary>
		public void hold(int callHandle)
		{
			try
			{
				CallDescriptor cdesc = this.FindCall(callHandle);
				if (cdesc != null)
				{
					Log("Hold {0}", cdesc);
					ICall tapiCall = this.FindTapiCall(callHandle);
					if (tapiCall != null)
						tapiCall.hold();
				}
			}
			catch (Exception ex)
			{
				this.Log("Hold Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Retrieves the first OnHold call in m_calls order; other held states such as pending
		/// transfer or park are skipped.
		/// </summary>
		public void unhold()
		{
			try
			{
				foreach (CallDescriptor cdesc in m_calls)
				{
					if (cdesc.State == CallStates.OnHold)
					{
						unhold(cdesc.Handle);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				this.Log("Unhold Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Only needs the TAPI object; the descriptor is looked up just for the log line and may be
		/// null.
		/// </summary>
		public void unhold(int callHandle)
		{
			try
			{
				ICall tapiCall = this.FindTapiCall(callHandle);
				if (tapiCall != null)
				{
					CallDescriptor cdesc = FindCall(callHandle);
					Log("Unhold call {0}", cdesc);
					tapiCall.unhold();
				}
			}
			catch (Exception ex)
			{
				this.Log("Unhold Error: {0}", ex.Message);
			}
		}

		public void blindTransfer(string dest)
		{
			this.blindTransfer(dest, true);
		}

		/// <summary>
		/// Transfers the active call without consultation. The destination is translated unless
		/// translate is false, as for TSP requests.
		/// </summary>
		public void blindTransfer(string dest, bool translate)
		{
			try
			{
                if (m_activeCall != null)
				{
					Log("BlindTransfer {0} to {1}", m_activeCall, dest);
                    ICall tapiCall = FindTapiCall(m_activeCall.Handle);
					if (tapiCall != null)
					{
						// Scan for Cisco reserved characters # and *
						string realDest = dest;
						if (translate)
						{
							realDest = this.translateNumber(dest);
						}
						// A negative return is an immediate error; a positive one is the async id.
						int retVal = tapiCall.blindTransfer(realDest, 0); //method of ICall interface which calls TSPI's lineBlindTransfer method
						this.replyPending = retVal;
						if (retVal < 0)
						{
							LineErrReturn status = (LineErrReturn)(uint)retVal;
							Log("BlindTransfer Failed: 0x{0}/{1}", Convert.ToString(retVal, 16),
								status);
							// An immediate error is pushed through the same reply path as an
							// asynchronous failure, so clients get the same CallReply event.
							this.reply(tapiCall, retVal);
						}
						else
						{
							this.WaitForReply();
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.Log("BlindTransfer Error: " + ex.Message);
			}
		}

		public void park(string dest)
		{
			try
			{
				if (this.m_activeCall != null)
				{
					Log("Park call {0} at {1}", this.m_activeCall, dest);
					ICall tapiCall = this.FindTapiCall(this.m_activeCall.Handle);
					if (tapiCall != null)
					{
						// Passes 1 when a destination orbit is given and 2 when dest is null or
						// empty.
						int status = 1;
						if (dest == null || dest.Length == 0)
						{
							status = 2;
						}
						int retVal = tapiCall.park(status, dest);
						if (retVal > 0)
						{
							this.replyPending = retVal;
							// Recording the call as parker lets reply(ICall) recognize the park
							// result and link the parked call to the target device.
							parker = tapiCall;
							this.WaitForReply();
						}
						else
						{
							LineErrReturn ler = (LineErrReturn)((uint)retVal);
							Log("CiscoDevice.Park:  Unable to park call " + ler.ToString());
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.Log("Park Error: {0}", ex.Message);
			}
		}

		public CallDescriptor page(string dest)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public CallDescriptor page(PagingType pageType, string dest)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Returns the line's result, or 0 if the call threw, for example when the line is not
		/// open.
		/// </summary>
		public int unpark(string dest)
		{
			int result = 0;

			try
			{
				this.Log("Unpark from orbit {0}", dest);
				result = this.m_line.unpark(dest);
			}
			catch (Exception ex)
			{
				this.Log("Unpark Error: {0}", ex.Message);
			}

			return result;
		}

		/// <summary>
		/// Picks up a call at dest through the line; the feature code is not passed on and the
		/// second argument is always empty.
		/// </summary>
		public int pickup(FeatureCodes code, string dest)
		{
			int result = 0;

			try
			{
				this.Log("Pickup call on {0}", dest);
				result = m_line.pickup(dest, string.Empty);
			}
			catch (Exception ex)
			{
				this.Log("Pickup Error: " + ex.Message);
			}

			return result;
		}

		public CallDescriptor bargeIn (String dest, bool trunk)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool SwitchVoiceSignaling (Int32 callHandle)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool VoiceOver (Int32 callHandle)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool VoiceOver (String dest)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void AutoCallback(Int32 callHandle)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void AutoRedial(Int32 callHandle)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void CallbackRequest (Int32 callHandle)
		{
			throw new Exception("The method or operation is not implemented.");
		}

        public void CampOn(string dest)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void CampOn(Int32 callHandle)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Redirects the given call to dest untranslated, with the same error and wait handling as
		/// blindTransfer.
		/// </summary>
		public void Redirect(Int32 callHandle, String dest)
		{
			try
			{
				CallDescriptor cdesc = this.FindCall(callHandle);
				if (cdesc != null)
				{
					Log("Redirect {0} to {1}", cdesc, dest);
					ICall tapiCall = this.FindTapiCall(callHandle);
					if (tapiCall != null)
					{
						// A negative return goes through reply(ICall) at once; otherwise
						// WaitForReply waits up to 1 s.
						int retVal = tapiCall.redirect(dest, 0);
						this.replyPending = retVal;
						if (retVal < 0)
						{
							LineErrReturn status = (LineErrReturn)(uint)retVal;
							Log("Redirect Failed: 0x{0}/{1}", Convert.ToString(retVal, 16),
								status);
							this.reply(tapiCall, retVal);
						}
						else
						{
							this.WaitForReply();
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.Log("Redirect Error: {0}", ex.Message);
			}
		}

		public void LastNumberRedial()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void KeyPress(ButtonIds button)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Indexes outside 0 to Count−1 return null instead of throwing.
		/// </summary>
		public CallDescriptor GetCallAt (Int32 idx)
		{
			if (idx >= 0 && idx < this.m_calls.Count)
				return m_calls[idx];
			return null;
		}

		public void refreshLamps()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Always false, so UpdateFeatureMask never adds the VoiceMail feature for this device.
		/// </summary>
		public Boolean hasVoiceMail()
		{
			bool retVal = false;

			return retVal;
		}

		public Int32 voiceMailTransfer(Int32 callHandle, String mailBox)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public Int32 voiceMailTransfer(String mailBox)
		{
			throw new Exception("The method or operation is not implemented.");
        }

        public Int32 transferVoiceMail()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void CheckVoiceMail()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Publishes a copy of the call with the device state. It returns null when the current
        /// user may block BLF details and has chosen to, so monitors then see the device state
        /// without call data.
        /// </summary>
        private CallDescriptor CloneDescriptor(CallDescriptor original)
        {
            CallDescriptor retVal = original.Clone() as CallDescriptor;
            if (m_curUser != null && m_curUser.CanBlockDetails && m_curUser.BlockBlfDetails)
            {
                retVal = null;
            }
            return retVal;
        }

		public CallDescriptor voiceMailDial(String mailBox)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void setupLineConfig()
		{
			throw new Exception("The method or operation is not implemented.");
		}

        public bool forwardAllCalls (String dest)
        {
            return setForward (dest, ForwardModes.Unconditional);
        }

        /// <summary>
        /// Sets forwarding on the line and returns true when the line returns a positive request
        /// id. Mode values above 0x8000 are sent as 1. On success the state becomes On with dest
        /// and a forced feature-mask update follows. An empty dest also records On; the next
        /// forward address event lets CheckDndForward read it back as Dnd.
        /// </summary>
        public bool setForward(string dest, ForwardModes mode)
        {
            bool retVal = false;

            try
            {
                this.Log("SetForward Mode {0} to {1}", mode, dest);
                int fwd = (int)mode;
                // For example, a mode of 0x10000 is sent as 1 and logged as converted.
                if (mode > (ForwardModes)0x8000)
                {
                    Log(true, "setForward:  Convert unsupported mode to Unconditional");
                    fwd = 1;
                }
                int res = m_line.setForward(dest, fwd);
                // The line returns a request id, so only positive values count as success.
                retVal = res > 0;
                if (!retVal)
                {
                    Log(true, "setForward failed: 0x" + Convert.ToString(res, 16));
                }
                else
                {
                    m_fwdState = ForwardStates.On;
                    m_fwdDest = dest;
                    UpdateFeatureMask(true);
                }
            }
            catch (Exception e)
            {
                this.Log("ForwardAllCall Error: {0}", e.Message);
            }

            return retVal;
        }

        public bool cancelForward(ForwardModes mode)
        {
            return forwardCancel();
        }

		public bool forwardCancel()
		{
			bool retVal = false;

			try
			{
				this.Log("CancelForward");
				retVal = true;
			}
			catch (Exception e)
			{
				this.Log("CancelForward Error: {0}", e.Message);
			}
			
			return retVal;
		}

        /// <summary>
        /// Cancel goes to cancelForward. Every other mode sets unconditional forwarding with an
        /// empty destination, which CheckDndForward treats as DND.
        /// </summary>
        public bool DoNotDisturb(DndTypes mode)
		{
            bool retVal = false;

			if (mode == DndTypes.Cancel)
			{
				retVal = this.cancelForward(ForwardModes.Unconditional);
			}
			else
			{
				retVal = this.setForward(string.Empty, ForwardModes.Unconditional);
			}

			return retVal;
		}

		public void CustomMessage(Int32 num, DateTime back)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void CustomMessage(Int32 num, String data)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void CancelMessage()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool ToggleBackgroundMusic()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public Int32 ProgramSpeedDial(Int32 loc, String dest, String label)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public SpeedDial GetSpeedDial(Int32 loc)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public ParkChangeArgs[] GetParkedCalls()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public Int32 ProgramOneTouch(Int32 loc, String dest, bool isLineKey)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void SetNightService(String password, NightServiceModes mode)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public NightServiceModes toggleNightMode()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Needs an open line because it translates through the line's device id.
		/// </summary>
		public String translateNumber(String number)
		{
            return CtiManager.TranslateNumber(number, this.m_line.DeviceID);
		}

		public String getDisplayableNumber(String number)
		{
            return CtiManager.formatPhoneNumber(number, false);
		}

		public String checkButtons()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Reads the forwarding entries of address 0 and derives m_fwdState and m_fwdDest. An
		/// unconditional entry without destination means DND; with a destination it means forward.
		/// No-answer and busy entries only supply a destination when none is set. Unless the device
		/// is Busy or Ringing, the forward state is then mapped onto the device state, and a
		/// DevChange is posted when it changed.
		/// </summary>
		internal virtual void CheckDndForward()
		{
			ILineAddressStatus stat = this.m_line.getAddressStatus(0);

			ForwardStates	lastFwdState = this.m_fwdState;
            ForwardModes forMode = ForwardModes.Unconditional;

			// Route points and a missing address status keep the previous forward state, although
			// the device state mapping below still runs.
			if (stat != null && m_desc.DeviceType != DeviceTypes.CiscoRoutePoint)
			{
				Log("CheckDndForward");
				// Check DND/Forward
				this.m_fwdState = ForwardStates.Off;
				// The state was reset to Off first, so a line with no entries ends up Off with the
				// old destination kept.
				if (stat.ForwardNumEntries > 0)
				{
					ILineForward fwd;
					string tempDest = null;
					string noAnsDest = null;
					string busyDest = null;
					this.m_fwdDest = string.Empty;

					for (int idx = 0 ; idx < stat.ForwardNumEntries ; idx++)
					{
						fwd = stat.GetForwardEntry(idx);
						if (fwd != null)
						{
							string curDest = fwd.DestAddress;
							forMode = (ForwardModes)fwd.ForwardMode;
                           
							// An unconditional entry without destination stops the scan as DND;
							// one with a destination overrides any destination taken from earlier
							// no-answer or busy entries.
							if (forMode == ForwardModes.Unconditional)
							{
								// Unconditional forward without destination means DND
								if (String.IsNullOrEmpty(curDest))
								{
									Log("Set DND");

									this.m_fwdState = ForwardStates.Dnd;
									break;
								}

								tempDest = curDest;

								Log("Forward Immediate is set to " + curDest);
								this.m_fwdState = ForwardStates.On;
                                this.m_fwdDest = curDest;
							}
							else
							{
								this.Log("Forward Mode = {0}", forMode);
								// Conditional entries never switch the state to On; they only fill
								// in an empty destination.
								if (forMode == ForwardModes.NoAnswer)
								{
                                    noAnsDest = curDest;
									if (String.IsNullOrEmpty(this.m_fwdDest))
										this.m_fwdDest = curDest;
								}
                                else if(forMode == ForwardModes.Busy)
                                {
                                    busyDest = curDest;
                                    if(String.IsNullOrEmpty(this.m_fwdDest))
                                        this.m_fwdDest = curDest;
                                }
							}
						}
					}

					// A second DND form: the unconditional target equals the no-answer target and
					// is the busy target written twice. For example, busy "123" with unconditional
					// and no-answer "123123" gives Dnd.
					if (tempDest != null && noAnsDest != null && busyDest != null &&
						noAnsDest.Equals(tempDest) && tempDest.StartsWith(busyDest) && 
						tempDest.EndsWith(busyDest) && tempDest.Length == busyDest.Length * 2)
					{
						this.m_fwdState = ForwardStates.Dnd;
					}
                }
			}

			if (lastFwdState != this.m_fwdState)
				Log("Change Forward State from " + lastFwdState + " to " + this.m_fwdState);

			// See if we need to update the state
			if (m_desc.CurrentState != DeviceStates.Busy && 
				m_desc.CurrentState != DeviceStates.Ringing)
			{
				// Busy and Ringing take priority, so forwarding changes during a call show up only
				// after the call ends.
				DeviceStates last = m_desc.CurrentState;
				if (this.m_fwdState == ForwardStates.On)
				{
					m_desc.CurrentState = DeviceStates.Forward;
				}
				else if (this.m_fwdState == ForwardStates.Dnd)					
				{
					m_desc.CurrentState = DeviceStates.Dnd;
				}
				else
				{
					m_desc.CurrentState = DeviceStates.Idle;
				}

				// Only an actual change is posted, so repeated address events do not flood the
				// monitors.
				if (last != m_desc.CurrentState)
				{
					QueueEvent(new DevEventArgs(this, DevEventType.DevChange, 
						new DeviceChangeArgs(m_desc, String.Empty)));
				}
			}
		}

		public bool UpdateButtonDefinitions()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Duplicate monitors are ignored. A newly added monitor triggers a DevChange carrying the
		/// current call text when the device is not idle. QueueEvent sends DevChange events to the
		/// dispatcher and every BLF monitor.
		/// </summary>
		public virtual void AddMonitor(UdpEventSource mon)
		{
			if (!m_monitors.Contains(mon))
			{
				m_monitors.Add(mon);

                // Push current device state to the new monitor
                string info = String.Empty;
                if (m_curCall != null && m_desc.CurrentState != DeviceStates.Idle)
                {
                    info = m_curCall.ToString();
                }
                // Uses the same payload that UpdateFeatureMask posts, so the new state report
                // matches ordinary updates.
                QueueEvent(new DevEventArgs(this, DevEventType.DevChange, 
                    new DeviceChangeArgs(m_desc, info)));
			}
		}

		public virtual void RemoveMonitor(UdpEventSource mon)
		{
			if (m_monitors.Contains(mon))
			{
				m_monitors.Remove(mon);
			}
		}

		/// <summary>
		/// The first registration posts the current device state; BLF monitors receive it together
		/// with all later DevChange events.
		/// </summary>
		public virtual void AddBlfMonitor(UdpEventSource mon)
		{
			if (!m_blfMonitors.Contains (mon))
			{
				m_blfMonitors.Add (mon);

                // Push current device state to the new monitor
                string info = String.Empty;
                if (m_curCall != null && m_desc.CurrentState != DeviceStates.Idle)
                {
                    info = m_curCall.ToString();
                }
                QueueEvent(new DevEventArgs(this, DevEventType.DevChange,
                                            new DeviceChangeArgs(m_desc, info)));
			}
		}

		/// <summary>
		/// Removing a monitor that was never added does nothing.
		/// </summary>
		public virtual void RemoveBlfMonitor(UdpEventSource mon)
		{
			if (m_blfMonitors.Contains(mon))
			{
				m_blfMonitors.Remove(mon);
			}
		}

		public LicenseMode AcquiredLicense
		{
			get
			{
				return LicenseMode.None;
			}
		}

		public LicenseMode CheckLicenses()
		{
			return LicenseMode.None;
		}

		public LicenseMode AcquireLicenses(bool ctiMode, LicenseMode requested)
		{
			return LicenseMode.None;
		}

		public bool ReleaseLicenses()
		{
			return false;
		}

		public LicenseMode ReleaseLicense(LicenseMode licenses)
		{
			return LicenseMode.None;
		}

		public bool SetUseHeadset(bool headset)
		{
			return false;
		}
		#endregion

		# region Internal/TAPI methods
		internal void Shutdown()
		{
			Close();
		}

		/// <summary>
		/// Runs on a pool thread for CTI port devices. After a 100 ms pause it accepts the call
		/// only if it is still Offering; a failed accept or a null state is only logged.
		/// </summary>
		internal void AcceptProc(object state)
		{
			try
			{
				System.Threading.Thread.Sleep(100);

				ICall call = state as ICall;

				if (call.State == CallStates.Offering)
				{
					if (CtiManager.verbose)
					{
						Log("CiscoDevice.AcceptProc:  Accept call {0}", call.Descriptor);
					}

					int retVal = call.accept();
					if (retVal < 0)
					{
						LineErrReturn status = (LineErrReturn)(uint)retVal;
						Log("AcceptProc:  Accept Failed 0x{0}/{1}", Convert.ToString(retVal, 16), status);
					}
				}
			}
			catch (Exception e)
			{

				this.Log("AcceptProc:  Accept failed: {0}", e.Message);
			}
		}

		/// <summary>
		/// Pool-thread entry that re-runs caller ID processing for the given call.
		/// </summary>
		internal void CheckCallerID(object state)
		{
			ICall call = state as ICall;
			callInfoChange(call,(int)CallInfoStates.CallerId);
		}

		/// <summary>
		/// Linear search; the first descriptor with the handle wins and null means the call is
		/// unknown.
		/// </summary>
		internal CallDescriptor FindCall (int handle)
		{
			CallDescriptor		resultDesc = null;

			foreach (CallDescriptor cdesc in m_calls)
			{
				if (cdesc.Handle == handle)
				{
					resultDesc = cdesc;
					break;
				}
			}

			return resultDesc;
		}

		/// <summary>
		/// Creates an empty descriptor with only the handle set and appends it to m_calls; the
		/// caller fills in the rest.
		/// </summary>
		internal CallDescriptor AddCall (int handle)
		{
			CallDescriptor		resultDesc = new CallDescriptor ();

			resultDesc.Handle = handle;

			m_calls.Add (resultDesc);

			return resultDesc;
		}

		/// <summary>
		/// Makes sure a TAPI call has a descriptor in m_calls and is tracked in m_tapiCalls. A
		/// known handle keeps its descriptor. Otherwise the call's own descriptor is reused and
		/// re-added, or a new one is built from the call's numbers, names, address and origin and
		/// attached to the call.
		/// </summary>
		internal CallDescriptor FindOrAddCall (ICall call)
		{
			CallDescriptor		resultDesc;
			int					handle;


			handle = Convert.ToInt32 (call.CallHandle);
			resultDesc = FindCall(handle);
			// A descriptor already attached to the call is re-added, so a call that was removed
			// and comes back keeps its flags and children.
			if (resultDesc == null)
			{
				resultDesc = call.Descriptor;
				// Outbound is derived from the origin bit. For example, an origin with the
				// outbound flag set gives Outbound true.
				if (resultDesc == null)
				{
					resultDesc = AddCall(handle);
					resultDesc.CalledID = call.CalledID;
					resultDesc.CalledName = call.CalledName;
					resultDesc.CallerID = call.CallerID;
					resultDesc.CallerName = call.CallerName;
					int addr = call.Address;
					resultDesc.Address = addr;
					resultDesc.Outbound = (call.Origin & (int)CallOrigins.Outbound) != 0;
					call.Descriptor = resultDesc;
				}
				else if (!m_calls.Contains(resultDesc)) 
				{
					// Re-adds an attached descriptor that was missing from m_calls.
					m_calls.Add(resultDesc);
				}
			}

			// make sure we have TAPI object too
			if (!m_tapiCalls.Contains(call))
				m_tapiCalls.Add(call);

			return resultDesc;
		}

		// Remove and release call
		internal void removeCall (ICall tcall)
		{
			// DeleteCall removes and frees the TAPI object when it finds it by the descriptor's
			// handle. The block below catches a call object that was still tracked but not matched
			// that way, unregistering and deallocating it too.
			DeleteCall (tcall.Descriptor);

			// Make sure we don't have a reference hanging around
			if (m_tapiCalls.Contains(tcall))
			{
				// Unregisters the call from the shared line provider before it is deallocated.
				if (tapiLine != null)
					tapiLine.removeCall(tcall);

				m_tapiCalls.Remove(tcall);

				// Free call
				int status = tcall.deallocate();
				if (status < 0)
				{
					LineErrReturn lr = (LineErrReturn)(uint)status;
					Log(string.Format("CiscoDevice.removeCall: Error deallocating call {0} -- {1}", 
						tcall.Descriptor, lr), true);
				}
			}
		}

		/// <summary>
		/// Removes a descriptor and its TAPI object, then repairs every slot that may point at it.
		/// That includes the consult, camp, conference, active, page, current, transfer and
		/// saved-current calls, as well as the local park link. Afterwards it forces a feature-mask
		/// update and posts CallRemove. Any exception is only logged, so a partially finished
		/// cleanup is possible.
		/// </summary>
		public void DeleteCall (CallDescriptor call)
		{
			try
			{
				Log(string.Format("DeleteCall {0}", call));

				// Removed from the published list first, so the replacement-current searches below
				// cannot pick this call.
				m_calls.Remove(call);

				ICall tcall = this.FindTapiCall(call.Handle);
				if (tcall != null)
				{
                    if(tapiLine != null)
                        tapiLine.removeCall(tcall);
					m_tapiCalls.Remove(tcall);
					// Free call
					int status = tcall.deallocate();
					if (status < 0)
					{
						LineErrReturn lr = (LineErrReturn)(uint)status;
						Log(string.Format("CiscoDevice.DeleteCall: Error deallocating call {0} -- {1}", 
							call, lr), true);
					}
					tcall = null;
				}

				// Check for special calls
				if (call.Equals (this.m_consultCall))
				{
					// A deleted consult leg frees the consult slot, which is what stopTransfer
					// relies on.
					this.m_consultCall = null;
				}

				if (call.Equals(this.campCall))
				{
					campCall = null;
				}

				// When the conference parent itself goes away, each remaining child is released
				// back to an ordinary call and the child list is emptied.
				if (call.Equals (this.m_confCall))
				{
					Log("DeleteCall:  Removing Conference call {0}", call);

					this.m_confCall = null;
					for (int idx = 0 ; idx < call.ChildCallCount ; idx++)
					{
						CallDescriptor childDesc = this.m_calls.Find(call.GetChildHandleAt(idx));
						if (childDesc != null)
						{
							Log("Reset child flag for call {0}", childDesc.ToString());
							childDesc.IsChildCall = false;
						}
					}
					call.RemoveAllChildren();
				}

				// A child leaving the conference reduces its child count; the parent is removed
				// only when no child is left.
				if (call.IsChildCall && this.m_confCall != null)
				{
					// Remove from conference
					Log(string.Format("Remove call {0} from Conference", call.ToString()));

					m_confCall.RemoveChild(call.Handle);
					Log(string.Format("Conference Child Count = {0}", m_confCall.ChildCallCount));
					// The last child has gone, so the parent descriptor and its TAPI object are
					// removed and a CallRemove is posted for the parent handle. The slots pointing
					// at it are cleared too.
					if (this.m_confCall.ChildCallCount == 0)
					{
						// Remove from list
						Log("Remove Conference call");

						this.m_calls.Remove(this.m_confCall);

						tcall = this.FindTapiCall(this.m_confCall.Handle);
						if (tcall != null)
						{
							this.m_tapiCalls.Remove(tcall);
							// Free call
							int status = tcall.deallocate();
							if (status < 0)
							{
								LineErrReturn lr = (LineErrReturn)(uint)status;
								Log(string.Format("CiscoDevice.DeleteCall: Error deallocating call {0} -- {1}", 
									call, lr), true);
							}
							tcall = null;
						}

						// Slots are cleared before the event so listeners do not see a removed
						// conference as active or current.
						if (this.m_confCall == this.m_activeCall)
							this.m_activeCall = null;

						if (this.m_confCall == this.m_curCall)
							m_curCall = null;

						QueueEvent(new DevEventArgs(this, DevEventType.CallRemove, this.m_confCall.Handle));

						this.m_confCall = null;
					}
				}

				// Checked after conference handling so a removed parent or child does not leave a
				// dangling active call.
				if (call.Equals (this.m_activeCall))
				{
					this.m_activeCall = null;
				}

				// A page call is marked hidden before its removal is announced.
				if(call.Equals(pageCall))
				{
					call.IsHidden = true;
					pageCall = null;
				}

				// A new current call is chosen: the active call if one exists, otherwise the first
				// visible call that is not on hold. If that call is connected it also becomes
				// active. For example, with calls [held A, ringing B, connected C], B becomes
				// current, no call becomes active, and the scan stops without reaching C.
				if (call.Equals (this.m_curCall))
				{
				    // Starts from the active call; the loop below runs only when there is none.
				    this.m_curCall = this.m_activeCall;
					if (this.m_activeCall == null)
					{
						Log("Attempting to set current call");
						// See if there is another call to make current
						for (int i = 0 ; i < m_calls.Count ; i++)
						{
							if (!m_calls[i].IsHidden && m_calls[i].State != CallStates.OnHold &&
								m_calls[i].State != CallStates.OnHoldPendTransfer)
							{
								if (this.m_curCall == null)
								{
									this.m_curCall = m_calls[i];
								}
								if (m_calls[i].State == CallStates.Connected)
								{
									this.m_activeCall = m_calls[i];
									this.m_curCall = m_activeCall;
								}
								break;
							}
						}
					}
				}

				// Deleting the held transfer call ends the transfer. The consult leg becomes an
				// ordinary call, which is announced with a CallState event if it is still tracked.
				if (call.Equals (this.m_xferCall))
				{
					Log("CygnusDevice.DeleteCall:  Clear Transfer call {0}", m_xferCall);
					this.m_xferCall = null;
					if (this.m_consultCall != null)
					{
						m_consultCall.IsConsultCall = false;
						if (m_calls.Contains(m_consultCall))
						{
							this.QueueEvent(new DevEventArgs(
								this, DevEventType.CallState, m_consultCall));
						}
						this.m_consultCall = null;
					}
				}

				// saveCurrent is the call that was current when the callStateChange causing this
				// deletion began. The scan re-selects a current call from the remaining calls,
				// refreshes its TAPI state and replays a changed state through callStateChange.
				if (call.Equals (this.saveCurrent))
				{
					this.m_curCall = m_activeCall;
					this.saveCurrent = null;

					// The loop leaves m_curCall null when it finds no visible, unheld call with a
					// TAPI object.
					if (this.m_activeCall == null)
					{
						Log("Attempting to set current call");
						for (int i = 0 ; i < m_calls.Count ; i++)
						{
							m_curCall = m_calls[i];
							if (!m_curCall.IsHidden)
							{
								if (m_curCall.State != CallStates.OnHold &&
									m_curCall.State != CallStates.OnHoldPendTransfer &&
									m_curCall.State != CallStates.ParkHold)
								{
									CallStates last = m_curCall.State;
									ICall callInfo = FindTapiCall(m_curCall.Handle);
									// A descriptor without a TAPI object is skipped, but it stays
									// in m_curCall unless a later entry replaces it.
									if (callInfo == null) 
										continue;
									((CCall)callInfo).RefreshState();
									if (last == callInfo.State)
										break;
									callStateChange(callInfo, callInfo.State, 0, 0);
									break;
								}
								else
								{
									m_curCall = null;
								}
							}
							else
							{
								m_curCall = null;
							}
						}
					}
				}

				// Check local park call
				if (call.Equals(this.m_localParkCall))
				{
					// On the park target, losing the local park call ends the link. The
					// originator's parked call is sent a ParkRecall unless it is connected, so the
					// originator sees it return.
					m_localParkCall = null;

					// Release the originator's parked call
					if (m_parkOriginator != null && m_parkOrigCall != null)
					{
						Log(true, string.Format("CiscoDevice.removeCall:  Remove park linkage call {0} for {1}", this.m_parkOrigCall, this.m_parkOriginator.Descriptor.Number));
						// The originator's callStateChange maps ParkRecall to Idle and removes the
						// call there; the shared TapiLock is reentrant here.
						if (m_parkOrigCall.State != CallStates.Connected)
						{
							m_parkOrigCall.State = CallStates.ParkRecall;
							m_parkOriginator.callStateChange(m_parkOrigCall, CallStates.ParkRecall, 0, 0);
						}
						m_parkOrigCall = null;
						m_parkOriginator = null;
						m_localParkCall = null;
					}
				}

				// Forced so that monitors always get a device state after a removal, even when the
				// state itself did not change.
				this.UpdateFeatureMask(true);

				QueueEvent(new DevEventArgs(this, DevEventType.CallRemove, call.Handle));
				// The TSP hook receives the removed descriptor synchronously after the CallRemove
				// event has been queued.
				if (OnTspCallState != null) OnTspCallState(call);
			}
			catch (Exception e)
			{
				this.Log("DeleteCall Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// Trunk values of 0 or below never match. Otherwise it returns the first other call on the
		/// same trunk, ignoring the handle given.
		/// </summary>
		internal virtual ICall FindDuplicateCall(int trunk, int ignoreHandle)
		{
			if (trunk > 0)
			{
				foreach (ICall cal in this.m_tapiCalls)
				{
					if (cal.Trunk == trunk && cal.CallHandle != ignoreHandle)
						return cal;
				}
			}

			return null;
		}

		/// <summary>
		/// The first Offering call in m_calls order; UpdateFeatureMask uses it to offer Redirect
		/// and Page while another call is current.
		/// </summary>
		internal CallDescriptor FindOfferingCall()
		{
			foreach (CallDescriptor cdesc in m_calls)
			{
				if (cdesc.State == CallStates.Offering)
				{
					return cdesc;
				}
			}

			return null;
		}

		internal void AddTapiCall (ICall call)
		{
			if (!m_tapiCalls.Contains(call))
				this.m_tapiCalls.Add(call);
		}

		/// <summary>
		/// Index loop over m_tapiCalls; the first call whose handle matches wins, and null means
		/// untracked.
		/// </summary>
		internal ICall FindTapiCall (int handle)
		{
			ICall	resultCall = null;

            for (int idx = 0; idx < m_tapiCalls.Count; idx++)
            {
                if (m_tapiCalls[idx].CallHandle == handle)
                {
                    resultCall = m_tapiCalls[idx];
                    break;
                }
            }

			return resultCall;
		}



		internal bool ForceLogging
		{
			get { return m_force; }
			set { m_force = value; }
		}

		/// <summary>
		/// Messages are dropped unless forced or IsOpen is true. IsOpen only changes through its
		/// setter, so Open alone does not enable ordinary logging.
		/// </summary>
		internal void Log (bool force, string msg)
		{
			if (force || IsOpen)
			{
				LogUtil.Log("{0} {1}", m_desc.Name, msg);
			}
		}

		/// <summary>
		/// Verbose mode or ForceLogging turns every ordinary message into a forced one.
		/// </summary>
		internal void Log(string msg)
		{
			bool force = CtiManager.verbose || ForceLogging;

			Log(force, msg);
		}

		internal void Log(string msg, object arg)
		{
			Log(string.Format(msg, arg));
		}

		internal void Log(string msg, object arg0, object arg1)
		{
			Log(string.Format(msg, arg0, arg1));
		}

        /// <summary>
        /// Audits every tracked call against TAPI. A call whose status query returns null, reports
        /// Idle or throws is removed through removeCall, and a call unchanged for over an hour is
        /// logged. The result is a copy of the calls that remain, or null when none were tracked at
        /// the start. For example, two tracked calls that are both idle give an empty list, not
        /// null.
        /// </summary>
        internal List<ICall> CheckCalls()
        {
            List<ICall> clone = null;

            if (m_tapiCalls.Count > 0)
            {
                // Iterates over a copy because removeCall changes m_tapiCalls during the loop.
                ICall[] calls = m_tapiCalls.ToArray();
                for (int idx = 0; idx < calls.Length; idx++)
                {
                    try
                    {
                        ILineCallStatus status = calls[idx].getCallStatus();
                        if (status == null)
                        {
                            Log("CiscoDevice.CheckCalls for removal of phantom call {0}", calls[idx].Descriptor);
                            removeCall(calls[idx]);
                        }
                        else if (status.CallState == (int)CallStates.Idle)
                        {
                            Log("CiscoDevice.CheckCalls for removal of idle call {0}", calls[idx].Descriptor);
                            ICall idle = calls[idx];
                            idle.Descriptor.State = CallStates.Idle;
                            removeCall(idle);
                        }
                        else
                        {
                            // Only logs long-lived states; such calls are not removed.
                            TimeSpan ts = DateTime.Now.Subtract(calls[idx].LastChangeTime);
                            if (ts.TotalHours > 1)
                            {
                                Log("CiscoDevice.CheckCalls: Long call state for call {0}", calls[idx].Descriptor);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log("CiscoDevice.CheckCalls Error for {0}: {1}", calls[idx].Descriptor, ex.Message);
                        // A call whose status query throws is treated as lost and removed.
                        removeCall(calls[idx]);
                    }
                }

                // Taken after the removals, so the copy reflects the cleaned list.
                calls = m_tapiCalls.ToArray();
                if (calls != null)
                {
                    clone = new List<ICall>(calls);
                }
            }

            return clone;
        }

        /// <summary>
        /// Pool-thread sweep. A tracked TAPI call without a published descriptor is unregistered
        /// and freed directly, with no DeleteCall and so no events; an idle call goes through
        /// removeCall. Any exception ends the sweep and is only logged.
        /// </summary>
        internal void SendDeviceStatus(object state)
        {
            try
            {
                foreach (ICall cal in m_tapiCalls.ToArray())
                {
                    CallDescriptor cdesc = FindCall(cal.Descriptor.Handle);
                    // Lookup by the descriptor's handle; a call whose descriptor is null throws
                    // here and ends the whole sweep.
                    if (cdesc == null)
                    {
                        Log("CiscoDevice.CheckStatus: No descriptor found for call {0}", cal.Descriptor);

                        if(tapiLine != null)
                            tapiLine.removeCall(cal);
                        m_tapiCalls.Remove(cal);
                        cal.deallocate();
                    }
                    else if (cal.State == CallStates.Idle)
                    {
                        // Idle calls go through removeCall so the usual slot cleanup and
                        // CallRemove event happen.
                        removeCall(cal);
                    }
                    
                }
            }
            catch (Exception e)
            {
                Log("CiscoDevice.CheckStatus Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Returns the phone's async request id, or 0 when no phone is open; it does not wait for
        /// the reply.
        /// </summary>
        public int SendXml(string xml)
        {
            int trans = 0;
            if (m_phone != null)
            {
                Log(true, "SendXml");
                phonePending = m_phone.SendXml(xml);
                trans = phonePending;
            }
            return trans;
        }

		/// <summary>
		/// Recomputes m_FeatureMask and the device state from the calls. With no current call it
		/// gives Idle and an idle mask. Otherwise it gives Busy or Ringing and builds the mask from
		/// the current, active, conference, transfer and offering calls, with the held count
		/// capping it. An Idle result becomes Forward or Dnd when forwarding is set. The state and
		/// a DevChange are published when forceEvent is set or the state changed.
		/// </summary>
		internal void UpdateFeatureMask(bool forceEvent)
		{
			try
			{
				bool isRinging = false;
				bool addTransfer = true;
				bool hasIncoming = false;
				bool addDrop = false;
				bool noDrop = true;
				bool fullConf = true;
				bool inUse = false;

				DeviceStates state = m_desc.CurrentState;

				CallDescriptor cdesc;
				// Counts held, pending-transfer and conferenced calls that are not trunk calls,
				// conference children or conference parents. Any Ringback or Proceeding call marks
				// hasIncoming.
				int held = 0;

                // Count held calls
				for (int idx = 0 ; idx < m_calls.Count ; idx++)
				{
					cdesc = m_calls[idx];
					if (cdesc.State == CallStates.OnHoldPendTransfer || cdesc.State == CallStates.Conferenced || 
						cdesc.State == CallStates.OnHold)
					{
						if (cdesc.Trunk <= 0 && !cdesc.IsChildCall && !cdesc.IsConferenceCall)
							held++;
					}
					else if (cdesc.State == CallStates.Ringback || cdesc.State == CallStates.Proceeding) 
					{
						hasIncoming = true;
					}
				}

				// No current call means the device is idle, with only Dial offered once the held
				// limit is exceeded.
				if (this.m_curCall == null)
				{
					// Set feature mask when no current call exists
					if (held > MAX_HOLD)
					{
						this.m_FeatureMask = TelephonyFeatures.Dial;
					}
					else
					{
						// The mask for a device with no current call.
						this.m_FeatureMask = (TelephonyFeatures)0x07041F81;
					}

					state = DeviceStates.Idle;
				}
				else
				{
					// Busy is the default whenever a current call exists; the offering and idle
					// branches below override it.
					state = DeviceStates.Busy;
					if (this.m_activeCall == null)
					{
						CallStates cst = m_curCall.State;
						if (cst == CallStates.Offering)
						{
							// A call offered on address 0 makes the device Ringing. On other
							// addresses the previous state is kept unless it was Idle.
							if (m_curCall.Address == 0)
							{
                                state = DeviceStates.Ringing;
							}
							else
							{
								state = m_desc.CurrentState;
								if (state == DeviceStates.Idle)
								{
                                    state = DeviceStates.Ringing;
								}
							}
						}

						// These in-call states all go through the in-call branch below; despite
						// its name, isRinging marks that branch. Proceeding and Ringback also set
						// hasIncoming, Busy sets addDrop and InUse sets inUse, and any of these
						// three clears noDrop.
						if (cst == CallStates.Busy ||
							cst == CallStates.Connected ||
							cst == CallStates.Dialtone ||
							cst == CallStates.Proceeding ||
							cst == CallStates.Ringback ||
							cst == CallStates.InUse ||
							cst == CallStates.SpecialInfo)
						{
							isRinging = true;

							// Replaces whatever the held-call loop found with the current call's
							// own state.
							hasIncoming = cst == CallStates.Proceeding || cst == CallStates.Ringback;
							addDrop = cst == CallStates.Busy;
							inUse = cst == CallStates.InUse;
							if (m_curCall.Trunk > 0)
								addTransfer = false;
							if (hasIncoming || addDrop || inUse)
								noDrop = false;
						}
						else if (cst == CallStates.Disconnected || cst == CallStates.SpecialInfo)
						{
							// A disconnected current call offers only Drop and returns early, so
							// the device state and DevChange are left untouched.
							isRinging = true;
							m_FeatureMask = TelephonyFeatures.Drop;
							return;
						}
					}
					else
					{
						// An active call always takes the in-call branch.
						isRinging = true;

						// Currently on active call
						if (!m_activeCall.IsConferenceCall && !m_activeCall.IsChildCall)
						{
							// fullConf stays true only when the active call is a conference or a
							// conference child. That is the only case in which Conference is
							// offered while a conference is tracked.
							fullConf = false;
                        
                            // Can't transfer non-trunk calls to conference
							if (m_activeCall.Trunk <= 0 && this.m_confCall != null)
								noDrop = false;
						}

						// Trunk calls never get the Transfer-related extras added below.
						if (m_activeCall.Trunk > 0)
						{
							addTransfer = false;
						}
					}

					// In-call mask: starts from Hold or None, adds conference and transfer or
					// complete-transfer options, then Drop, Park, Page, Redirect and the callback,
					// redial or voice-over extras.
					if (isRinging)
					{
						// Reset feature mask since we are in call
						if (this.pageCall == null && m_curCall.State != CallStates.Dialtone)
						{
							// noDrop set means nothing rings out or is busy, so Hold can be
							// offered.
							if (noDrop)
								m_FeatureMask = TelephonyFeatures.Hold;
							else
								m_FeatureMask = TelephonyFeatures.None;

							// Without a transfer in progress, a fresh conference or transfer can
							// be offered; during a transfer only CompleteTransfer is added, once
							// the consult has progressed.
							if (this.m_xferCall == null)
							{
								if (noDrop)
								{
									if (this.m_confCall == null)
									{
										m_FeatureMask |= TelephonyFeatures.Conference;
										m_FeatureMask |= TelephonyFeatures.Transfer;
									}
									else if (m_confCall.ChildCallCount < 31)
									{
										// Max of 32 total calls
										if (fullConf)
											m_FeatureMask |= TelephonyFeatures.Conference;
									}
								}
							}
							else if (m_xferCall.State == CallStates.Connected || m_xferCall.State == CallStates.Proceeding ||
								m_xferCall.State == CallStates.Ringback)
							{
								// The transfer slot holds a call in a progressing state, so the
								// transfer can now be completed.
								m_FeatureMask |= TelephonyFeatures.CompleteTransfer;
							}

							// Too many calls -- screws up client accounting
							if (held > MAX_HOLD)
							{
								// Over the held limit the mask is reset to Drop, although the
								// steps below may add features back before the final cap.
								m_FeatureMask = TelephonyFeatures.Drop;
							}

							// A second call still ringing in allows Redirect, and the exclusive-or
							// toggles Page.
							cdesc = FindOfferingCall();
							if (cdesc != null)
							{
								// None of the steps above sets Page, so the exclusive-or adds it
								// here.
								m_FeatureMask ^= TelephonyFeatures.Page;
								// Trunk values of zero and above allow Redirect; only negative
								// trunk values skip it.
								if (cdesc.Trunk >= 0)
								{
									m_FeatureMask |= TelephonyFeatures.Redirect;
								}
							}

							// Drop is always offered while in a call.
							m_FeatureMask |= TelephonyFeatures.Drop;

							// Park requires that the call is not InUse and that nothing is ringing
							// out or busy.
							if (!inUse)
							{
								if (noDrop)
								{
									m_FeatureMask |= TelephonyFeatures.Park;
								}
							}

							// Non-trunk calls can get AutoCallback on busy or ringback, and
							// VoiceOver when nothing is active.
							if (addTransfer)
							{
								if (addDrop)
								{
									m_FeatureMask |= TelephonyFeatures.AutoCallback;
									if (this.hasVoiceMail())
									{
										m_FeatureMask |= TelephonyFeatures.VoiceMail;
									}
								}
								else if (hasIncoming)
								{
									m_FeatureMask |= TelephonyFeatures.AutoCallback;
									if (this.hasVoiceMail())
									{
										m_FeatureMask |= TelephonyFeatures.VoiceMail;
									}
								}

								// VoiceOver is offered only while no call is connected and the
								// call is not InUse.
								if (this.m_activeCall == null && !inUse)
								{
									m_FeatureMask |= TelephonyFeatures.VoiceOver;
								}
							}
							else
							{// check for caller ID name
								// Trunk calls get AutoRedial unless the first 24 display
								// characters, trimmed, have ':' three characters from their end.
								// For example, a display whose first 24 characters trim to "ABC
								// 12:45" turns AutoRedial off.
								bool display = true;
								if (this.m_display.Length > 24)
								{// Check for caller ID presentation
									string chk = m_display.Substring(0, 24).Trim();
									if (chk.Length > 3 && chk[chk.Length - 3] == ':')
									{
										display = false;
									}
								}

								if (display)
								{
									m_FeatureMask |= TelephonyFeatures.AutoRedial;
								}
							}

						}
						else
						{
							// A page call or a current call at dial tone allows only Drop.
							m_FeatureMask = TelephonyFeatures.Drop;
						}
					}
					else if (m_curCall.State == CallStates.Offering || this.FindOfferingCall() != null)
					{
						// Not in a call but something is offered: Answer, plus Drop when another
						// call is ringing out and Redirect for trunk calls.
						m_FeatureMask = TelephonyFeatures.Answer;

						if (hasIncoming)
						{
							m_FeatureMask |= TelephonyFeatures.Drop;
						}
						if (m_curCall.Trunk > 0)
						{
							m_FeatureMask |= TelephonyFeatures.Redirect;
						}
					}
					else
					{
						// Any other current call state is treated as idle with the full idle
						// feature set.
						this.m_FeatureMask = TelephonyFeatures.Dial;

						this.m_FeatureMask |= TelephonyFeatures.Page;
						this.m_FeatureMask |= TelephonyFeatures.Unpark;
						this.m_FeatureMask |= TelephonyFeatures.Forward;
						this.m_FeatureMask |= TelephonyFeatures.DoNotDisturb;
						this.m_FeatureMask |= TelephonyFeatures.BackgroundMusic;
						this.m_FeatureMask |= TelephonyFeatures.BargeIn;
						this.m_FeatureMask |= TelephonyFeatures.Pickup;

						// reset state to Online to enable dial out
						state = DeviceStates.Idle;

						Log("Setting idle device with call in state " + m_curCall.State);
					}

					// Final cap over the held limit: a mask with Drop collapses to a fixed small
					// mask, and one with Dial collapses to Dial only.
					if (held > MAX_HOLD)
					{
						if ((m_FeatureMask & TelephonyFeatures.Drop) != 0)
						{
							m_FeatureMask = (TelephonyFeatures)0x00000048;
						}
						else if ((m_FeatureMask & TelephonyFeatures.Dial) != 0)
						{
							m_FeatureMask = TelephonyFeatures.Dial;
						}
					}
				}

				// Forwarding and DND only replace an Idle state, never Busy or Ringing.
				if (state == DeviceStates.Idle)
				{
					if (this.m_fwdState == ForwardStates.On)
					{
						Log("UpdateFeatureMask: Forcing Forward On");
						state = DeviceStates.Forward;
					}
					else if (this.m_fwdState == ForwardStates.Dnd)					
					{
						state = DeviceStates.Dnd;
					}
				}

                // Without forceEvent, unchanged states post nothing.
                if (forceEvent || state != m_desc.CurrentState)
				{
					m_desc.CurrentState = state;

					string info = String.Empty;
					if (m_curCall != null && m_desc.CurrentState != DeviceStates.Idle)
					{
						info = m_curCall.ToString();
						// Send park info for parked device state
						if (m_desc.CurrentState == DeviceStates.Parked)
						{
							// For a parked device the info text becomes the park location instead
							// of the call text.
							info = m_curCall.ParkLocation;
							m_desc.CurrentCall = null;
						}
                        // May be null when the current user blocks BLF details; the state is still
                        // published.
                        m_desc.CurrentCall = CloneDescriptor(m_curCall);
					}
					else
					{
						if (m_desc.CurrentState == DeviceStates.Busy)
						{
							Log("CaltetixDevice.UpdateFeatureMask:  Device is busy with no current call");
						}
						m_desc.CurrentCall = null;
					}

					// Push eventhandler
					this.QueueEvent(new DevEventArgs(
						this, DevEventType.DevChange, new DeviceChangeArgs(m_desc, info)));
				}
			}
			catch (Exception e2)
			{
				this.Log("UpdateFeatureMask Exception: " + e2.Message);
				this.Log(e2.StackTrace);
			}
		}

		/// <summary>
		/// Polls up to 20 × 50 ms = 1 s. It returns true once replyPending is 0 or negative,
		/// meaning a reply arrived or nothing was pending, so callers must still check its sign for
		/// success.
		/// </summary>
		bool WaitForReply()
		{
			int count = 20;
			while (this.replyPending > 0 && count > 0)
			{
				Thread.Sleep(50);
				count--;
			}

			return this.replyPending <= 0;
		}

		/// <summary>
		/// Phone counterpart, polling up to 50 × 50 ms = 2.5 s. phoneReply always resets
		/// phonePending to 0, so true does not imply success.
		/// </summary>
		public bool WaitPhoneReply()
		{
			int count = 50;
			while (this.phonePending > 0 && count > 0)
			{
				Thread.Sleep(50);
				count--;
			}

			return this.phonePending <= 0;
		}
		#endregion
		#region SelteLioDevice ACD methods
		public AcdButtons AcdCommands
		{
			get
			{
				return AcdButtons.None;
			}
		}

		public Boolean AcdIsLoggedIn
		{
			get
			{
				return false;
			}
		}

		public AcdAgentStates AcdState
		{
			get
			{
				return AcdAgentStates.Ready;
			}
		}

		public Boolean AcdLogin (String id, String aic)
		{
			return false;
		}

		public Boolean AcdLogout()
		{
			return false;
		}

		public Boolean AcdSetAgentState(AcdAgentStates state)
		{
			return false;
		}

		public Boolean AcdCallMonitor(String ext)
		{
			return false;
		}

		public Boolean AcdEmergencyCall(AcdEmergencyModes mode, String info)
		{
			return false;
		}
		#endregion

		/// <summary>
		/// Pool-thread delivery of one phone message result. Exceptions are only logged, so a
		/// failing client does not stop the caller.
		/// </summary>
		internal void SendPhoneMsgResponse(object state)
		{
			try
			{
				PhoneMsgShimArgs args = (PhoneMsgShimArgs)state;
				if (args.Response != null)
				{
					args.Client.PhoneResponse(args.Response);
				}
				else if (args.Button != null)
				{
					args.Client.PhoneKeyPress(args.Button);
				}
				else if (args.ReturnCode != null)
				{
					args.Client.RequestError(args.ReturnCode);
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("SendPhoneMsgResponse Error: " + e.Message);
			}
		}

		#region MimeVio.ILineListener Members

		/// <summary>
		/// A forward-state change on address 0 triggers a re-read of forwarding and possibly a
		/// DevChange; every other address event is only logged.
		/// </summary>
		public void addressStateChange(ILine line, int addressId, int state, int reason)
		{
			// Address State
			if (state == (int)LineAddressState.Forward && addressId == 0)
			{
				Log(true, "CiscoDevice.AddressStateChange(Forward) for address " + addressId.ToString());
				CheckDndForward();
				return;
			}

			Log("CiscoDevice.AddressStateChange: {0} = {1}", 
				addressId, Convert.ToString(state, 16));
		}

		/// <summary>
		/// New calls are not tracked here; they join m_calls on their first state change through
		/// FindOrAddCall. The only action is taking owner privilege so that later commands are
		/// allowed.
		/// </summary>
		public void newCall (ILine line, int addressId, ICall call, int priv)
		{
			int				status;

			lock(TapiLock)
			{
				// A call already owned is left alone and not logged.
				if (priv != (int)LineCallPrivilege.Owner)
				{
					status = call.SetCallPrivilege((int)LineCallPrivilege.Owner);
					if (status < 0)
					{
						this.Log("Unable to own call {0}", call.ToString());
					}
					else
					{
						this.Log("CiscoDevice.newCall {0}", call.Descriptor);
					}
				}
			}
		}

		/// <summary>
		/// Applies changed call info flags to a tracked call under TapiLock. Display-only changes
		/// are ignored here because phoneState handles the display. Each bit set in state is
		/// processed: redirecting and redirection ids, reason, caller, called and connected ids,
		/// and device-specific data. If the call is visible, a CallInfo event follows, preceded by
		/// a forced feature-mask update when an id changed.
		/// </summary>
		public void callInfoChange (ICall call,int state)
		{
			ILineCallInfo		info = null;
			string				tmpStr = string.Empty;
			bool				update = false;
			CallDescriptor		cdesc = null;
			CallInfoStates		csi;
            CallReasons cr;

			lock (TapiLock)
			{
				// Display changes are handled in phoneState, so they are skipped here.
				if (state != (int)CallInfoStates.Display)
				{
					// Negative addresses are clamped to 0 so that later address-0 checks treat the
					// call as on the primary address.
					if (call.Address < 0)
						call.Address = 0;

					csi = (CallInfoStates)state;

					// Calls that are not yet in m_calls are ignored; their info is fetched later
					// by callStateChange.
					cdesc = FindCall(call.CallHandle);
					if (cdesc != null)
					{
						info = ((CCall)call).NewCallInfo;
						// A redirecting id makes a hidden call visible again, unless its state is
						// Unknown.
						if ((state & (int)CallInfoStates.RedirectingId) != 0)
						{
							if (call.isHidden() && call.State != CallStates.Unknown)
							{
								this.Log("Unhiding call " + call.ToString() + " due to redirecting");
								((CCall)call).setHidden(false);
							}

							if (info != null)
							{
								tmpStr = info.RedirectingID;
								if (!string.IsNullOrEmpty(tmpStr))
								{
									call.Descriptor.RedirectingID = getDisplayableNumber(tmpStr);
									call.Descriptor.RedirectingName = info.RedirectingIDName;
									this.Log(string.Format("CallInfoChange: Redirecting ID: {0} Redirection ID: {1}", 
										info.RedirectingID, info.RedirectionID));
								}
							}
						}

						// The redirection id is only logged, never stored.
						if ((state & (int)CallInfoStates.RedirectionId) != 0 && info != null)
						{
							tmpStr = info.RedirectionID;
							if (!string.IsNullOrEmpty(tmpStr))
							{
								this.Log(string.Format("CallInfoChange: Redirecting ID: {0} Redirection ID: {1}",
									info.RedirectingID, tmpStr));
							}
						}

						// A transfer reason unhides the call. If the reason arrives on the pending
						// call, that call is hidden, invalidated, announced once and removed. A
						// reminder reason marks the call as recalling until the next state change.
						if ((state & (int)CallInfoStates.Reason) != 0)
						{
							cr = (CallReasons)info.Reason;
	                        Log(string.Format("CallInfoState Reason = {0} for call {1}", cr, call.Descriptor));
	                        if (cr == CallReasons.Transfer)
							{
								if (call.isHidden() && call.State != CallStates.Unknown)
								{
									Log("Unhiding call " + call.ToString() + " due to transfer");
									((CCall)call).setHidden(false);
								}

								// The pending call is the leftover of a call that moved; once it
								// is reported as transferred it is no longer needed.
								if (call == this.pendingCall)
								{
									Log(string.Format("callInfoState Reason = Transfer hiding pending call {0}", 
										this.pendingCall.Descriptor));

									((CCall)this.pendingCall).setHidden(true);
									pendingCall.Descriptor.IsValid = false;

									QueueEvent(new DevEventArgs(
										this, DevEventType.CallState, this.pendingCall.Descriptor));

									this.removeCall(pendingCall);

								}
	                        }
	                        else if (cr == CallReasons.Reminder)
	                        {
								// callStateChange clears this flag again on the call's next state
								// change.
								call.Descriptor.IsRecalling = true;
	                        }

							call.Descriptor.Reason = cr;
						}

						// A call whose text is "Conference" becomes the tracked conference when
						// none is set. Caller ids on inbound calls are then formatted and stored.
						if ((state & (int)CallInfoStates.CallerId) != 0)
						{
							if (this.m_confCall == null && call.ToString().Equals("Conference"))
							{
								((CCall)call).setConferenceCall(true);
								this.m_confCall = call.Descriptor;
							}

							// Only inbound calls take caller ID from this bit; outbound calls keep
							// the numbers they were dialed with.
							if (call.Inbound)
							{
								bool updateCaller = true;
								tmpStr = info.CallerID;
								if (!string.IsNullOrEmpty(tmpStr))
								{
									// A caller ID equal to this device's number is ignored and the
									// caller name is left as is, but the info event is still sent.
									if (tmpStr.Equals(this.m_desc.Number))
									{
										this.Log("CallInfoChange:  Ignore CallerID = self for {0}", call.Descriptor);
										updateCaller = false;
									}
									else
									{
										call.Descriptor.CallerID = getDisplayableNumber(tmpStr);
									}
								}
								else
								{
									call.Descriptor.CallerID = string.Empty;
								}

								if (updateCaller)
								{
									this.Log(string.Format("Updating caller ID for call {0} to {1}", 
										call.ToString(), call.Descriptor.CallerID));

									tmpStr = info.CallerIDName;
									if (!string.IsNullOrEmpty(tmpStr))
									{
										call.Descriptor.CallerName = tmpStr;
									}
									else
									{
										call.Descriptor.CallerName = string.Empty;
									}
								}

								update = true;
							}
						}

						// Called id and name are always overwritten, with empty strings when the
						// provider has none.
						if ((state & (int)CallInfoStates.CalledId) != 0)
						{
							tmpStr = info.CalledID;

							if (!string.IsNullOrEmpty(tmpStr))
							{
								call.Descriptor.CalledID = getDisplayableNumber(tmpStr);
							}
							else
							{
								call.Descriptor.CalledID = string.Empty;
							}
							this.Log(string.Format("Updating called ID for call {0} to {1}", 
								call.ToString(), call.Descriptor.CalledID));
	              
	                        tmpStr = info.CalledIDName;

							if (!string.IsNullOrEmpty(tmpStr))
							{
								call.Descriptor.CalledName = tmpStr;
							}
							else
							{
								call.Descriptor.CalledName = string.Empty;
							}

							update = true;
						}

						// A parked device becomes Busy again once the connected party is known.
						if ((state & (int)CallInfoStates.ConnectedId) != 0)
						{
	                        if (m_desc.CurrentState == DeviceStates.Parked)
							{
								m_desc.CurrentState = DeviceStates.Busy;
							}

							tmpStr = info.ConnectedID;
							if (string.IsNullOrEmpty(tmpStr))
							{
								tmpStr = string.Empty;
							}
							// A connected id equal to this device's number changes nothing.
							// Otherwise inbound calls take it as caller ID, and outbound calls
							// only mark the update.
							if (!tmpStr.Equals(this.m_desc.Number))
							{
								if (call.Inbound)
								{
									call.Descriptor.CallerID = getDisplayableNumber(tmpStr);
								}
								this.Log(string.Format("Updating caller/connected ID for call {0} to {1}", 
									call.ToString(), call.Descriptor.CallerID));

								update = true;
							}
						}

						// Device-specific data is only logged; read errors are swallowed.
						if ((state & (int)CallInfoStates.DevSpecific) != 0 && info.DevSpecificSize > 0)
						{
							try
							{
								tmpStr = info.DevSpecific;
								Log(string.Format("CallInfoChange DevSpecific {0}", tmpStr));
							}
							catch
							{
							}
						}

						Log(string.Format("CiscoDevice.CallInfoChange {0} for Call {1}", csi, call.ToString()));

						// Hidden calls still have their descriptor updated but produce no event or
						// mask update.
						if (!call.isHidden())
						{
							if (update)
							{
								UpdateFeatureMask(true);
							}
							QueueEvent(new DevEventArgs(
								this, DevEventType.CallInfo, new CallInfoArgs(call.Descriptor, (CallInfoStates)state)));
						}

					} // cdesc != null
				}
			} // lock
		}

		/// <summary>
		/// Core call state handler, run under TapiLock. It tracks the call and manages pending and
		/// duplicate calls, and hides or unhides calls as needed. It updates the current, active,
		/// consult, conference and transfer slots, and maps ParkRecall to Idle. An Idle call is
		/// then removed; any other state gets a feature-mask update and, where the call is or was
		/// visible, a CallState event. DeleteCall and the park code call it directly to replay
		/// states.
		/// </summary>
		public virtual void callStateChange (ICall call, CallStates state, int stateDetail, int priv)
		{
			bool newCall = false;
			// Taken before any processing, so the event decision at the end can tell whether the
			// call was visible when the event came in.
			bool wasHidden = call.isHidden();

			lock(TapiLock)
			{
				if (call.Address < 0)
					call.Address = 0;

				// Lets DeleteCall re-pick a current call if this event leads to removing the call
				// that was current.
				saveCurrent = this.m_curCall;

				Log("CallState Change for Call: {0}", call.Descriptor);

				if (state == CallStates.Connected)
				{
					ConnectedModes mode = (ConnectedModes)stateDetail;
					Log("CallStateChange Connected:  ConnectedMode = {0}", mode);
				}
				else if (stateDetail > 0 && CtiManager.verbose)
				{
					this.Log("CallStateChange State Detail = {0}", Convert.ToString(stateDetail, 16));
				}

				// A parked call must be visible so its park state can be shown.
				if (state == CallStates.ParkHold && call.isHidden())
				{
					((CCall)call).setHidden(false);
				}

				// Every state change ends a reminder recall set by callInfoChange.
				call.Descriptor.IsRecalling = false;

				// Dial tone marks an outbound call and adds it to the lists. If a transfer or
				// conference setup is waiting for a consult leg, this call becomes that leg.
				if (state == CallStates.Dialtone)
				{
					this.Log("New dialtone call {0}  hash: {1}", 
						Convert.ToString(((CCall)call).CallHandle, 16),
						call.GetHashCode());

					call.Outbound = true;
					this.FindOrAddCall(call);

					// Only set consult call when one is expected
					if (this.waitForConsult)
					{
						// Cleared first so only one Dialtone call is taken as the consult leg.
						this.waitForConsult = false;
						this.m_consultCall = call.Descriptor;
						this.m_consultCall.IsConsultCall = true;
						this.Log("callStateChange setting Consult call " + call.ToString());
					}
				}
				else if (state != CallStates.Disconnected && state != CallStates.Idle &&
					state != CallStates.Unknown)
				{
					// A trunk call offered while a non-trunk pending call exists means the pending
					// call was the previous leg of this call. It is hidden, invalidated, announced
					// once and deleted.
					if (state == CallStates.Offering && call.Trunk > 0)
					{
						if (this.pendingCall != null && this.pendingCall.Trunk <= 0)
						{
							// Only allow one pending call to hide.
							this.Log(string.Format("callStateChange:  Hide pending call {0} for offering call {1}", pendingCall.Descriptor, call.Descriptor));
							((CCall)pendingCall).setHidden(true);
							pendingCall.Descriptor.IsValid = false;

							QueueEvent(new DevEventArgs(
								this, DevEventType.CallState, this.pendingCall.Descriptor));

							DeleteCall(this.pendingCall.Descriptor);
						}
					}
					else if (state == CallStates.Connected && pendingCall != null && pendingCall.State == CallStates.Idle)
					{
						// An answered call replaces a pending call that already went idle. The
						// pending call is hidden, invalidated and removed.
						this.Log(string.Format("callStateChange:  Hide pending call {0} for answered call {1}", pendingCall.Descriptor, call.Descriptor));
						((CCall)pendingCall).setHidden(true);
						pendingCall.Descriptor.IsValid = false;

						QueueEvent(new DevEventArgs(
							this, DevEventType.CallState, this.pendingCall.Descriptor));

						this.removeCall(pendingCall);
					}

					// All live states make sure the call is in both lists before the slot logic
					// below reads its descriptor.
					this.FindOrAddCall(call);

					if (state == CallStates.Offering || state == CallStates.Connected)
					{
						call.AutoGenerated = false;
					}

					// A held call that was never seen in a known state stays hidden.
					if (state == CallStates.OnHold && call.PreviousState == CallStates.Unknown)
					{
						// Leave all held calls with Unknown previous state hidden
						Log("Leaving held call hidden with previous state Unknown");
						((CCall)call).setHidden(true);
					}

                    // The first Conferenced event with no children makes this call the conference
                    // parent. The active call and any held transfer call become its children, and
                    // the transfer slot is cleared.
                    if (state == CallStates.Conferenced && this.m_activeCall != null && call.ChildCount == 0)
					{
						// Join original call 
						Log("Adding active call " + m_activeCall + " as child of conference");
						Log("Setting call " + call + " as conference call");
						if (this.m_activeCall.Handle == call.CallHandle)
						{
							Log("Active call is conference call??");
						}
						((CCall)call).setConferenceCall(true);
						call.Descriptor.AddChild(this.m_activeCall.Handle);
						m_activeCall.IsChildCall = true;

						// Add held call as well
						if (this.m_xferCall != null)
						{
							Log("Adding " + m_xferCall + " as child of conference");
							call.Descriptor.AddChild(this.m_xferCall.Handle);
							m_xferCall.IsChildCall = true;
							m_xferCall = null;
						}
						this.m_confCall = call.Descriptor;
					}
					else if (m_barging && state == CallStates.OnHold)
					{// barge / conf?
						((CCall)call).setConferenceCall(true);
						this.m_confCall = call.Descriptor;
						this.Log("Set call {0} as Conference call", m_confCall);
					}

					// The barge flag only applies to the first live state after it was set.
					m_barging = false;
				}
				else if (state == CallStates.Unknown)
				{
					call.AutoGenerated = true;
				}


				// A recalled park is treated as Idle, so the call is removed below and its state
				// is overwritten.
				if (state == CallStates.ParkRecall)
				{
					state = CallStates.Idle;
					call.State = CallStates.Idle;
				}

				// update position on our keys
				switch (state)
				{
					case CallStates.Idle:
						break;
					case CallStates.Disconnected:
						break;
					default:
						// In states a user should see, a hidden call is made visible unless
						// another call holds the same trunk. If this call has connected, the
						// duplicate is hidden and invalidated instead; an offering duplicate is
						// ignored.
						if (state == CallStates.Connected || state == CallStates.Offering ||
							state == CallStates.OnHoldPendTransfer || state == CallStates.Conferenced)
						{
							if (call.Descriptor.IsHidden)
							{
								ICall del = null;
								// Only trunk calls can have duplicates.
								if (call.Trunk > 0)
								{
									del = this.FindDuplicateCall(call.Trunk, call.CallHandle);
								}

								if (del == null)
								{
									this.Log("Unhiding call " + call.ToString() + " in state " + state.ToString());
									call.Descriptor.IsHidden = false;
								}
								else if (call.State == CallStates.Connected)
								{
									del.Descriptor.IsHidden = true;
									del.Descriptor.IsValid = false;
									this.Log(string.Format(
										"callStateChange Connected:  Hide call {0} for duplicate call {1}",
										del, call));

									QueueEvent(new DevEventArgs(
									this, DevEventType.CallState, del.Descriptor));
								}
								else
								{
									this.Log("Ignoring offering call with duplicate on address " + del.getAddress());
								}
							}
						}

						if (state == CallStates.Unknown && call.Descriptor.IsValid)
						{
							// Only Hide non-trunk calls
							if (call.Trunk > 0 || call.PreviousState != CallStates.Offering)
							{
								// Unknown hides a valid call unless it is a non-trunk call that
								// was previously Offering.
								this.Log("Hiding call " + call.ToString() + 
									" in Unknown state with previous state of " + call.PreviousState);
								call.Descriptor.IsHidden = true;
							}
						}

						// Only visible calls may change the current call. An offering call does
						// not replace a current call that is ringing out; the break leaves the
						// switch at once.
						if (!call.isHidden())
						{	// Don't update unless call is visible
							if (state == CallStates.Offering && m_curCall != null)
							{
								if (m_curCall.State == CallStates.Ringback ||
									m_curCall.State == CallStates.Proceeding)
								{
									this.Log("Leaving Ringback call as current");
									break;
								}
							}

							// Held states leave no current call; every other visible state makes
							// this call current.
							if (state == CallStates.OnHold || state == CallStates.Conferenced ||
								state == CallStates.OnHoldPendTransfer || state == CallStates.ParkHold)
							{
								m_curCall = null;
							}
							else
							{
								m_curCall = call.Descriptor;
							}
						}
						break;
				}

				// A call put on hold pending a conference is marked as a child and added to the
				// tracked conference.
				if (state == CallStates.OnHoldPendConf && !call.ChildCall)
				{// Seems to happen when conferencing in a "pending" call
					((CCall)call).Child = true;
					if (this.m_confCall != null)
					{
						this.m_confCall.AddChild(call.CallHandle);
					}
				}

				// An idle current call frees the current slot before removal.
				if (state == CallStates.Idle && call.Equals(m_curCall))
				{
					m_curCall = null;
				}
				else if (state == CallStates.Connected)
				{
					// A connected call becomes the active call, is unhidden, rejoins a conference
					// if it was a child before being hidden, and leaves the transfer slot.
					m_activeCall = call.Descriptor;
				
					newCall = true;
					if (call.isHidden())
					{
						// Hidden as result of blind xfer
						this.Log("Unhiding call " + call.ToString() + " due to connected");
						((CCall)call).setHidden(false);
					}

					// A call coming back from Unknown while a conference exists is restored as a
					// conference child.
					if (call.PreviousState == CallStates.Unknown && m_confCall != null 
						&& !call.ChildCall)
					{
						// Restore as conference child after being hidden
						((CCall)call).Child = true;
						m_confCall.AddChild(call.CallHandle);
					}

					if (saveTrunk > 0 && saveTrunk != call.Trunk)
					{
						((CCall)call).setTrunk(saveTrunk);
					}

					// The transfer call has reconnected, so the transfer is over.
					if (call.Descriptor == m_xferCall)
					{
						m_xferCall = null;
					}

					this.Log("Done processing connected event");
				}
				else
				{
					if (state == CallStates.Offering)
					{// check for early CID.. some are presenting this way
						// CTI ports accept offered calls on a pool thread after a short delay, so
						// this lock is not held during the accept.
						if (this.m_isCtiPort)
						{
							ThreadPool.QueueUserWorkItem(new WaitCallback(this.AcceptProc), call);
						}

						// Fetches caller ID at once when the offer arrived without one.
						if (string.IsNullOrEmpty(call.CallerID))
						{
							this.callInfoChange(call, (int)CallInfoStates.CallerId);
						}

						newCall = true;
						if (!call.isHidden())
						{
							if (m_curCall != null &&
								(m_curCall.State == CallStates.Ringback ||
								 m_curCall.State == CallStates.Proceeding))
							{
								this.Log("Leaving Ringback call as current");
							}
							else
							{
								m_curCall = call.Descriptor;
							}
						}
					}
					else if (state == CallStates.Proceeding)
					{
                        // Proceeding makes a visible call current without the ringback check used
                        // for offering calls.
                        if (!call.isHidden())
                        {
                            m_curCall = call.Descriptor;
                        }
					}
					else if (state == CallStates.Ringback)
					{
						// The consult leg is ringing out, so there is no longer a transfer waiting
						// for its consult to progress.
						this.waitCompleteTransfer = false;
					}
					else if (state == CallStates.Dialtone)
					{
						// A second Dialtone event on a call with a negative trunk sets the trunk
						// to 99.
						if (call.PreviousState == CallStates.Dialtone && call.Trunk < 0)
						{// To display Trunk Blocked correctly
							((CCall)call).setTrunk(99);
						}
					}
					else if (state == CallStates.Unknown && call.PreviousState == CallStates.Offering && call.Trunk > 0)
					{
						// A trunk call falling from Offering to Unknown was taken elsewhere and is
						// hidden.
						this.Log("Hiding call " + call.ToString() + " state=Unknown with Trunk = " + call.Trunk.ToString());
						call.Descriptor.IsHidden = true;
					}
					else if (call.Descriptor.Equals(m_activeCall) || 
						(m_activeCall == null && call.Descriptor.Equals(m_curCall)))
					{
						// A call that was active or current but is no longer connected gives up
						// the active slot.
						if (state != CallStates.Connected)
							m_activeCall = null;
					}

					// Only runs for devices with an owner. A busy or disconnected offer becomes
					// the pending call, after removing an idle pending call older than 2 s. A
					// disconnected consult re-runs ConsultWait. A call that was connected is
					// dropped after 1 s if it is still Busy.
					if (state == CallStates.Busy || state == CallStates.Disconnected)
					{
						CallDescriptor cd = call.Descriptor;
						if (this.m_desc.Owner != null && this.m_desc.Owner.Length > 0)
						{
							if (cd.PreviousState == CallStates.Offering)
							{
								// An older pending call that has been idle for over 2 s is removed
								// first so that the new one can take its place.
								if (this.pendingCall != null && pendingCall.State == CallStates.Idle)
								{
									TimeSpan ts = DateTime.Now.Subtract(pendingCall.LastChangeTime);
									if (ts.TotalSeconds > 2)
									{
										this.Log("OnCallStateDisconnected: Remove old pending call {0}", 
											pendingCall.Descriptor);
										removeCall(pendingCall);
										pendingCall = null;
									}
								}

								// Only one pending call is kept; later candidates are only logged.
								if (this.pendingCall == null)
								{
									this.Log("OnCallStateDisconnected:  Set {0} as Pending Call", cd);
									this.pendingCall = call;
								}
								else
								{
									this.Log("OnCallStateDisconnected:  Pending call already set to {0}", pendingCall.Descriptor);
								}
							}
							else if (cd.Equals(this.m_consultCall))
							{
								// The consult leg dropped out, so ConsultWait runs again to
								// re-check it and reset the transfer state.
								this.Log("OnCallStateDisconnected:  Set waitForConsult for current consult {0}", cd);
								waitForConsult = true;
								ThreadPool.QueueUserWorkItem(new WaitCallback(this.ConsultWait), call.CalledID);
							}
							else if (call.PreviousState == CallStates.Connected)
							{
								// Delay to make sure we don't have any
								// permanent dial toned call left around.
								new System.Threading.Timer(new TimerCallback(this.WaitDrop), call, 1000, -1);
							}
						}
					}
				} // end of Offering
 
				// Idle calls are removed, except the pending call, which DeleteWait or a later
				// event clears.
				if (state == CallStates.Idle)
				{
					if (call == pendingCall)
					{
						this.Log("CiscoDevice.callStateChange:  don't remove idle pending call");
					}
					else
					{
						this.Log("CALTETIXDevice Removing call {0} hash = {1}", call, call.GetHashCode());
						removeCall(call);
					}
				}
				else			// must be made after active call processing done
				{
					// The mask update is forced only for Connected and Offering calls; other
					// states publish only when the device state changed.
					UpdateFeatureMask(newCall);

					// The pending call is cleaned up later by DeleteWait rather than announced
					// now.
					if (call == pendingCall)
					{
						// Delete after delay because of possibility of barge-in
						ThreadPool.QueueUserWorkItem(new WaitCallback(this.DeleteWait), call);
					}
					else if (state == CallStates.Unknown || !wasHidden || !call.isHidden())
					{
						// An event is posted when the state is Unknown, the call was visible
						// before this event, or it is visible now; a call that stayed hidden sends
						// nothing.
						QueueEvent(new DevEventArgs(
							this, DevEventType.CallState, call.Descriptor));
					}
				}
			}
		}

		/// <summary>
		/// Pool-thread cleanup that acts on whatever pendingCall is after 1 s, not on its argument.
		/// Idle removes it. Disconnected for over 2 s drops it and clears the slot; a shorter
		/// disconnect re-queues the check. Any other state re-announces it.
		/// </summary>
		internal void DeleteWait(object state)
		{
			System.Threading.Thread.Sleep(1000);
			// Read once, so a concurrent change to pendingCall does not affect this pass.
			ICall pdg = this.pendingCall;
			if (pdg != null)
			{
				CallDescriptor cdesc = pdg.Descriptor;
				if (cdesc.State == CallStates.Idle)
				{
					Log("DeleteWait:  Delete pending call " + cdesc);
					removeCall(pdg);
				}
				else if (cdesc.State == CallStates.Disconnected)
				{
					// Measured from the descriptor's last state change; for example, 1.5 s after
					// disconnecting leads to one more queued check.
					TimeSpan ts = DateTime.Now.Subtract(cdesc.LastStateChangeTime);
					if (ts.TotalSeconds > 2)
					{
						Log("DeleteWait: Pending call {0} is still disconnected -- drop it", cdesc);
						this.drop(cdesc.Handle);
						pendingCall = null;
					}
					else
					{
						Log("DeleteWait: Pending call {0} still disconnected -- wait another second");
						ThreadPool.QueueUserWorkItem(new WaitCallback(this.DeleteWait), cdesc);
					}
				}
				else
				{
					Log("DeleteWait:  Leave call " + cdesc);
					QueueEvent(new DevEventArgs(
						this, DevEventType.CallState, cdesc));
				}
			}
			else
			{
				Log("DeleteWait:  Pending call was cleared");
			}
		}

		/// <summary>
		/// Timer callback: drops the call only if it is still Busy after the delay; failures are
		/// ignored.
		/// </summary>
		void WaitDrop(object state)
		{
			try
			{
				ICall call = (ICall)state;
				if (call.State == CallStates.Busy)
				{
					drop(call.CallHandle);
				}
			}
			catch
			{// don't really care if this fails
			}
		}

		#endregion

		#region MimeVio.ILineListener Members
		/// <summary>
		/// Removes every tracked call, then marks the device Offline and posts a DevChange.
		/// </summary>
		public virtual void lineClose(ILine line)
		{
			Log("Line Close: " + line.DeviceID);

			// removeCall takes each call out of m_tapiCalls, so taking index 0 repeatedly empties
			// the list.
			while (m_tapiCalls.Count > 0)
			{
				ICall call = m_tapiCalls[0];
				this.removeCall(call);
			}

			m_desc.CurrentState = DeviceStates.Offline;
			QueueEvent(new DevEventArgs(
				this, DevEventType.DevChange, new DeviceChangeArgs(m_desc, string.Empty)));
		}

		public virtual void lineCreate(ILine line)
		{
			Log("Line Create for Device " + line.DeviceID);
		}

		public virtual void devSpecific(int lineOrCall, int dspec1, int dspec2, int dspec3)
		{
			if (CtiManager.verbose)
			{
				Log("Device Specific Event " + Convert.ToString(lineOrCall, 16) + " " + Convert.ToString(dspec1, 16) + 
					" " + Convert.ToString(dspec2, 16) + " " + Convert.ToString(dspec3, 16));
			}
		}

		public virtual void devSpecificFeature(int lineOrCall, int dspec1, int dspec2, int dspec3)
		{
			if (CtiManager.verbose)
			{
				Log("Device Specific Feature " + Convert.ToString(lineOrCall, 16) + " " + Convert.ToString(dspec1, 16) + 
					" " + Convert.ToString(dspec2, 16) + " " + Convert.ToString(dspec3, 16));
			}
		}

		public virtual void gatherDigits(ICall call, int reason)
		{
			Log("Gather Digits Terminated " + call + " Reason = " + Convert.ToString(reason, 16));
		}

		public virtual void generation(ICall call, int reason)
		{
			Log("Generate Tone Complete " + call + " Reason = " + Convert.ToString(reason, 16));
		}
  
		/// <summary>
		/// Only state 32 and state 16 are acted on; they clear and set m_msgWait. Every other value
		/// is logged in hex.
		/// </summary>
		public virtual void deviceStateChange(ILine line, int state, int detail1, int detail2)
		{
            if (state == 32)
            {
                Log("Message Waiting Off");
                m_msgWait = false;
            }
            else if (state == 16)
            {
                Log("Message Waiting On");
                m_msgWait = true;
            }
            else
            {
                Log(string.Format("DeviceStatusChange({0}, {1}, {2})", Convert.ToString(state, 16), 
                    Convert.ToString(detail1, 16), Convert.ToString(detail2, 16)));
            }
        }

        public virtual void monitorDigits(ICall call, int digit, int digitMode)
		{
			Log("Monitor Digits " + call + " Digit=" + Convert.ToString(digit, 16) + 
				" Mode=" + Convert.ToString(digitMode, 16));
		}

		public virtual void monitorMedia(ICall call, int mode, int tickCount)
		{
			Log("Monitor Media " + call + " mode=" + Convert.ToString(mode, 16) + 
				" TickCount=" + Convert.ToString(tickCount, 16));
		}

		public virtual void monitorTone(ICall call, int appSpec)
		{
			Log("Monitor Tone " + call + " AppSpec=" + Convert.ToString(appSpec, 16));
		}

		public virtual void lineRemove(ILine line)
		{
			Log("Line Remove " + line.DeviceID); 
		}

		/// <summary>
		/// Line-level reply for requests such as makeCall and park monitoring. The TSP hook gets
		/// the current replyPending as request id, a TSP-originated request also gets a CallReply
		/// event with handle -1, and replyPending becomes 0 on success or -1 on error, which ends
		/// WaitForReply.
		/// </summary>
		public virtual void reply(ILine line, int status, int reqID)
		{

			if (this.OnTspReply != null)
			{
				OnTspReply(new CallReplyArgs(replyPending, status));
			}

			// Only one reply per TSP command is posted as an event; the flag is cleared here.
			if (this.m_tspReq)
			{
				this.m_tspReq = false;

				QueueEvent(new DevEventArgs(
					this, DevEventType.CallReply, new CallReplyArgs(-1, status)));
			}

			if (status != 0)
			{
				Log ("Line Reply " + line.ToString() + " Status=" + Convert.ToString(status, 16));
				this.replyPending = -1;
			}
			else
			{
				this.replyPending = 0;
			}
		}

		/// <summary>
		/// Call-level reply. It logs errors, informs the TSP hook, and sets replyPending to 0 or
		/// the negative status. Errors and TSP requests also post a CallReply event for visible
		/// calls and turn a ParkHold call Idle. A failed call with handle 0 is removed. The reply
		/// to a park request, or any reply on a ParkHold call, completes or rolls back the park.
		/// </summary>
		public virtual void reply(ICall call, int status)
		{
			if (status != 0)
			{
				LineErrReturn lr = (LineErrReturn)(uint)status;
				Log(string.Format("Call Reply Error 0x{0}/{1} for call {2}", 
					Convert.ToString(status, 16), lr, call.Descriptor));
			}

			if (OnTspReply != null)
			{
				OnTspReply(new CallReplyArgs(replyPending, status));
			}

			// Cleared before the error check, so WaitForReply ends on any reply and a negative
			// status is restored just below.
			this.replyPending = 0;

			if (status != 0 || this.m_tspReq)
			{
				if (status < 0)
				{
					this.replyPending = status;
				}

				this.m_tspReq = false;

				// A parked call whose request failed or came from the TSP is replayed as Idle,
				// which removes it.
				if (call.State == CallStates.ParkHold)
				{
					Log("Removing ParkHold call " + call.ToString());

					call.State = CallStates.Idle;
					callStateChange(call, call.State, 0, 4);
				}

				if (!call.isHidden())
				{
				QueueEvent(new DevEventArgs(
					this, DevEventType.CallReply, new CallReplyArgs(call.CallHandle, status)));
				}
				else
				{
					Log("Ignoring reply for hidden call");
				}
			}

			// A failed request on a call that never got a handle cannot be used, so it is removed.
			if (status != 0 && ((CCall)call).CallHandle == 0)
			{
				removeCall(call);
			}

			// Set park location when park succeeds
			if (this.parker == call || call.State == CallStates.ParkHold)
			{
				// Park failure: the call is marked Disconnected, refreshed from TAPI and replayed
				// through callStateChange.
				ICall cur = call;
				if (status != 0)
				{
					this.parker = null;
					Log("CallReply:  Park failed for " + cur.ToString());
					cur.State = CallStates.Disconnected;
					((CCall)cur).RefreshState();
					callStateChange(cur, cur.State, 0, 4);
				}
				else
				{
					Log("CallReply:  Park succeeded for " + call.ToString());

					// Set remote end to holding tone
					SelteLioDevice park = null;
					if (!string.IsNullOrEmpty(cur.ParkLocation))
					{
						// Extract number from this.ParkLocation
						Log("Park Location = [{0}]", cur.ParkLocation);
						// Keeps only the digits after the first ':' in the park location. Without
						// a ':' IndexOf returns -1, so the scan starts at index 0. For example,
						// "Orbit: 12-34" yields "1234".
						int chk = cur.ParkLocation.IndexOf(':');
						chk++;
						StringBuilder sb = new StringBuilder();
						for (int idx = chk ; idx < cur.ParkLocation.Length ; idx++)
						{
							if (Char.IsDigit(cur.ParkLocation[idx]))
								sb.Append(cur.ParkLocation[idx]);
							else
							{
                                Log("Skip park location char " + cur.ParkLocation[idx]);
							}
						}

						cur.Descriptor.ParkLocation = sb.ToString();

						// The target device is looked up by the call's park location; a device
						// that is not in the current list leaves park null.
						park = CtiManager.CurrentDevices.FindByNumber(cur.ParkLocation);
					}

					// Without a target device the call is treated as Idle. A successful link puts
					// it in ParkHold, and a failed link turns a ParkHold call Disconnected.
					if (park == null)
					{
						cur.State = CallStates.Idle;
					}
					else if (((CiscoDevice)park).CreateParkLinkage(this, cur))
					{
						if (cur.State != CallStates.ParkHold)
						{
							cur.State = CallStates.ParkHold;
						}
					}
					else if (cur.State == CallStates.ParkHold)
					{
						cur.State = CallStates.Disconnected;
						((CCall)cur).RefreshState();
					}

					Log("CallReply:  Deallocate call handle for parked call " + cur.ToString());
					// The parked call's handle is released here in every success case, before the
					// CallState event is queued.
					cur.deallocate();

					this.parker = null;

					QueueEvent(new DevEventArgs(
						this, DevEventType.CallState, cur.Descriptor));
				}
			}
		}

		public virtual void newRequest(int registration, int reqMode, int detail1, int detail2)
		{
			Log("New Line Request " + Convert.ToString(registration, 16) + " Mode=" + 
				Convert.ToString(reqMode, 16) + " Details=" + 
				Convert.ToString(detail1, 16) + " " + 
				Convert.ToString(detail2, 16));
		}

		#endregion


		/// <summary>
		/// Runs one TSP command under lock(this) and returns 0 when it was started, or a TAPI error
		/// otherwise. Numbers from the TSP are dialed untranslated. On failure a reply with the
		/// current replyPending is sent at once; every non-zero result, including the
		/// call-unavailable value set for handle commands, is returned as invalid call state.
		/// </summary>
		public int ProcessTspCommand(TspCommands cmd, int handle, string number)
		{
			// Commands not listed in the switch keep this default and get an immediate error
			// reply.
			int result = unchecked((int)LineErrReturn.LINEERR_INVALCALLSTATE);
			ICall call = null;
			// Set before the command runs so the reply handlers post the outcome as a CallReply
			// event.
			this.m_tspReq = true;
			lock (this)
			{
				try
				{
					switch (cmd)
					{
						case TspCommands.MakeCall:
							if (!string.IsNullOrEmpty(number))
							{
								Log("OnReceiveTsp MakeCall {0}", number);
								this.dial(number, false);
								result = 0;
							}
							break;
						case TspCommands.Dial:
							if (!string.IsNullOrEmpty(number))
							{
								Log("OnReceiveTsp Dial {0}", number);
								this.dial(number, false);
								result = 0;
							}
							break;
						case TspCommands.Drop:
							result = unchecked((int)LineErrReturn.LINEERR_CALLUNAVAIL);
							if (handle > 0)
							{
								call = this.FindTapiCall(handle);
								if (call != null)
								{
									Log("OnReceiveTsp Drop {0}", call.Descriptor);
									this.drop(call.CallHandle);
									result = 0;
								}
							}
							break;
						case TspCommands.Answer:
							result = unchecked((int)LineErrReturn.LINEERR_CALLUNAVAIL);
							if (handle > 0)
							{
								call = this.FindTapiCall(handle);
								if (call != null)
								{
									Log("OnReceiveTsp Answer {0}", call.Descriptor);
									this.answer(handle);
									result = 0;
								}
							}
							break;
						case TspCommands.Hold:
							result = unchecked((int)LineErrReturn.LINEERR_CALLUNAVAIL);
							if (handle > 0)
							{
								call = this.FindTapiCall(handle);
								if (call != null)
								{
									Log("OnReceiveTsp Hold");
									this.hold(handle);
									result = 0;
								}
							}
							break;
						case TspCommands.Unhold:
							result = unchecked((int)LineErrReturn.LINEERR_CALLUNAVAIL);
							if (handle > 0)
							{
								call = this.FindTapiCall(handle);
								if (call != null)
								{
									Log("OnReceiveTsp Unhold {0}", call.Descriptor);
									this.unhold(handle);
									result = 0;
								}
							}
							break;
						case TspCommands.BlindTransfer:
							if (!string.IsNullOrEmpty(number))
							{
								Log("OnReceiveTsp BlindTransfer to {0}", number);
								this.blindTransfer(number, false);
								result = 0;
							}
							break;
						case TspCommands.SetupTransfer:
							Log("OnReceiveTsp SetupTransfer");
							// Success means a consult leg exists afterwards; it has not been
							// dialed because the destination is empty.
							this.setupTransfer(string.Empty, false);
							if (this.m_consultCall != null)
							{
								result = 0;
							}
							break;
						case TspCommands.SetupConference:
							Log("OnReceiveTsp SetupConference");
							this.setupConference(string.Empty);
							if (this.m_consultCall != null)
							{
                                result = 0;
							}
							break;
						case TspCommands.CompleteTransfer:
							Log("OnReceiveTsp CompleteTransfer");
							this.completeTransfer();
							result = 0;
							break;
						case TspCommands.AddToConference:
							Log("OnReceiveTsp AddToConference");
							this.addToConference();
							result = 0;
							break;
						case TspCommands.PrepareAddToConference:
							Log("OnReceiveTsp PrepareAddToConference");
							this.extendConference(string.Empty);
							if (this.m_consultCall != null)
							{
                                result = 0;
							}
							break;
					}

					// An immediate failure gets its reply now, because no asynchronous reply will
					// come.
					if (result != 0)
					{
						result = unchecked((int)LineErrReturn.LINEERR_INVALCALLSTATE);
						SendTspReply(replyPending, result);
					}
				}
				catch (Exception ex)
				{
					Log(string.Format("ProcessTspCommand Error: {0}", ex.Message));
					Log(ex.StackTrace);
				}
			}

			return result;
		}

		/// <summary>
		/// Always tells the TSP hook. A CallReply event is posted only while a TSP request is still
		/// flagged, and the flag is cleared then. Exceptions are swallowed.
		/// </summary>
		internal void SendTspReply(int reqId, int result)
		{
			try
			{
			if (OnTspReply != null)
			{
				OnTspReply(new CallReplyArgs(reqId, result));
			}

				if (m_tspReq)
				{
					this.QueueEvent(new DevEventArgs(
						this, DevEventType.CallReply, new CallReplyArgs(reqId, result)));

					this.m_tspReq = false;
				}
			}
			catch
			{
			}
		}

		#region IPhoneListener Members

		public virtual void phoneCreate(IPhone phone)
		{
			Log(true, "Phone Created");
		}

		public virtual void phoneClose(IPhone phone)
		{
			Log(true, "Phone Closed");
		}

		public virtual void phoneRemove(IPhone phone)
		{
			Log(true, "Phone Removed");
		}

		public virtual void phoneButton(IPhone phone, int buttonID, int mode, int state)
		{
			try
			{
				PhoneButtonModes bm = (PhoneButtonModes)mode;
				PhoneButtonStates bs = (PhoneButtonStates)state;

				this.Log(string.Format("phoneButton: {0} mode {1} state {2}", buttonID, bm, bs));
			}
			catch (Exception e)
			{
				Log(true, "phoneButton Error: " + e.Message);
			}
		}

		/// <summary>
		/// Any phone reply, whether success or error, ends WaitPhoneReply; non-zero statuses are
		/// only logged.
		/// </summary>
		public virtual void phoneReply(IPhone phone, int requestID, int status)
		{
			try
			{
				if (status != 0)
				{
					Log("Phone Reply " + Convert.ToString(requestID, 16) + " " +
						Convert.ToString(status, 16) + "(" + status.ToString() + ")");
				}
				else if (LogUtil.Verbose)
				{
					Log(string.Format("PhoneReply Success for {0}", Convert.ToString(requestID, 16)));
				}

				this.phonePending = 0;
			}
			catch (Exception e)
			{
				Log(true, "PhoneReply Error: " + e.Message);
			}
		}

		/// <summary>
		/// Runs under TapiLock so phone display events are ordered with line events. A display
		/// change stores the text in lastDisplay and, never null, in m_display, then posts a
		/// Display event. A lamp change logs the lamp mode for the lamp id in details. Anything
		/// else is logged raw unless a display was just handled.
		/// </summary>
		public virtual void phoneState(IPhone phone, int phoneState, int details)
		{
			bool hasDetail = false;
			string text;

			// Get lock to ensure TSP and dlg events are synchronized
			lock(TapiLock)
			{
				try
				{
					// Process Display message
					if ((phoneState & (int)PhoneStates.Display) != 0)
					{
						text = phone.getDisplay();
						try
						{
							if (!tapiLine.Online)
							{
								Log("Tapi Line is Offline!");
							}
							// lastDisplay can be null here while m_display falls back to an empty
							// string; the event carries lastDisplay.
							this.lastDisplay = text;
							this.m_display = text ?? string.Empty;
							this.QueueEvent(new DevEventArgs(
								this, DevEventType.Display, this.lastDisplay));
						}
						catch (Exception e)
						{
							Log("phoneDisplay Error: " + e.Message);
							Log(e.StackTrace);
						}

						hasDetail = true;
					}

					if ((phoneState & (int)PhoneStates.Lamp) != 0)
					{
						LampModes lm = (LampModes)phone.getPhoneLamp(details);
						this.Log("CiscoDevice.phoneState:  Lamp update {0} mode = {1}", details, lm);
					}
					else
					{
						if (!hasDetail)
							Log("Phone State Event: " + 
								Convert.ToString(phoneState, 16) + "; Details: " + Convert.ToString(details, 16));
					}
				}
				catch (Exception ex)
				{
					Log(string.Format("PhoneState Error: {0}", ex.Message));
				}
			}
		}

		/// <summary>
		/// Logs the event parameters and the phone's device-specific status bytes. Up to 12 bytes
		/// are printed in hex; anything longer has its first 12 bytes in hex and the rest as ASCII
		/// text. For example, 20 bytes give 12 hex values and 8 characters.
		/// </summary>
		public virtual void phoneDevSpecific(IPhone phone, int parm1, int parm2, int parm3)
		{
			Log("Phone Dev Specific " + Convert.ToString(parm1, 16) + " " + Convert.ToString(parm2, 16) + 
				" " + Convert.ToString(parm3, 16));

            IPhoneStatus status = m_phone.getStatus();
            if (status != null)
            {
                StringBuilder sb = new StringBuilder();
                byte[] devSpec = status.DevSpecificBytes;
                sb.Append("Data Length = ");
                sb.Append(devSpec.Length);
                if (devSpec.Length > 12)
                {
                    for (int idx = 0; idx < 12; idx++)
                    {
                        if (idx > 0)
                            sb.Append(", ");
                        sb.Append(String.Format("0x{0}", Convert.ToString(devSpec[idx], 16)));
                    }

                    string data = System.Text.Encoding.ASCII.GetString(devSpec, 12, devSpec.Length - 12);
                    sb.Append("              \r\nDeviceSpecific Text = ");
                    sb.Append(data);
                }
                else
                {
                    for (int idx = 0; idx < devSpec.Length; idx++)
                    {
                        if (idx > 0)
                            sb.Append(", ");
                        sb.Append (string.Format("0x{0}", Convert.ToString(devSpec[idx], 16)));
                    }
                }
                Log("DevSpecific Status = " + sb.ToString());
            }
		}

		/// <summary>
		/// Called on the park target by the originator's park reply. It chooses the local call that
		/// carries the parked call: the active call, else the current call, else the only call. It
		/// then records the originator and its call so that DeleteCall can send a recall. Returns
		/// false when no local call fits.
		/// </summary>
		public virtual bool CreateParkLinkage(CiscoDevice originator, ICall origCall)
		{
			bool retVal = false;

			try
			{
				// Cleared first, so a failed link leaves no stale local park call.
				m_localParkCall = null;

				// With no calls the method returns false without logging.
				if (m_calls.Count > 0)
				{
					if (this.m_activeCall != null)
					{
						m_localParkCall = m_activeCall;
					}
					else if (this.m_curCall != null)
					{
						m_localParkCall = m_curCall;
					}
					else if (m_calls.Count == 1)
					{
						m_localParkCall = m_calls[0];
					}

					if (m_localParkCall != null)
					{
						// An existing link is replaced; the previous originator's parked call is
						// sent a ParkRecall first, so it does not stay parked with nothing
						// tracking it.
						if (this.m_parkOriginator != null && this.m_parkOrigCall != null)
						{
							Log(true, string.Format("CiscoDevice.CreateParkLinkage:  Force removal of linked call {0} for {1}", 
								m_parkOrigCall, m_parkOriginator.Descriptor.Number));
							m_parkOrigCall.State = CallStates.ParkRecall;
							m_parkOriginator.callStateChange(m_parkOrigCall, CallStates.ParkRecall, 0, 0);
						}

						m_parkOriginator = originator;
						m_parkOrigCall = origCall;

						Log(true, string.Format("CiscoDevice.CreateParkLinkage:  Created linkage to originator call " + m_parkOrigCall));
						retVal = true;
					}
					else
					{
						Log(true, "CreateParkLinkage:  Unable to find local call for originator " + origCall);
					}
				}
			}
			catch (Exception ex)
			{
				Log(true, "Exception creating Park linkage: " + ex.Message);
			}

			return retVal;
		}

		/// <summary>
		/// Clears the park link silently, without sending a recall to the originator, unlike the
		/// DeleteCall path. It then forces a feature-mask update.
		/// </summary>
		public virtual void RemoveParkLinkage()
		{
			if (this.m_localParkCall != null)
			{
				m_localParkCall.ParkLocation = string.Empty;
			}
			m_localParkCall = null;

			this.m_parkOrigCall = null;
			this.m_parkOriginator = null;

			UpdateFeatureMask(true);
		}

		/// <summary>
		/// Enables the device-specific status messages, park status included, on the line. The
		/// structure is copied into a reused unmanaged buffer and sent with lineDevSpecific through
		/// SendDevSpecific, and the method waits up to 1 s for the reply.
		/// </summary>
		public void StartParkMonitoring()
		{
			// Set up structure
			CiscoSetStatusMessages path = new CiscoSetStatusMessages();

			path.dwStatusMessage = (IntPtr)(int)(
				CiscoDevSpecStatusFlags.MediaStream |
				CiscoDevSpecStatusFlags.CallToneChanged |
				CiscoDevSpecStatusFlags.IdleTransferReason |
				CiscoDevSpecStatusFlags.SpeedDialChanged |
				CiscoDevSpecStatusFlags.ParkStatus |
				CiscoDevSpecStatusFlags.DeviceState |
				CiscoDevSpecStatusFlags.SilentMonitoringTerminated |
				CiscoDevSpecStatusFlags.OtherDeviceStateNotify |
				CiscoDevSpecStatusFlags.GetIPPort);

			// Allocated once per device and shared with StopParkMonitoring; both write the same
			// structure size.
			if (this.pCiscoStatus == IntPtr.Zero)
			{
				this.pCiscoStatus = Marshal.AllocHGlobal(Marshal.SizeOf (path));
			}
			// fDeleteOld is false because the structure holds only pointer-sized values and no
			// references that would need freeing.
			Marshal.StructureToPtr (path, this.pCiscoStatus, false); 	

			int length = Marshal.SizeOf (path);

			this.Log("CiscoDevice.StartParkMonitoring:  Call lineDevSpecific");
			// A negative return is an immediate error; a positive one is the request id resolved
			// by reply(ILine).
			this.replyPending = this.m_line.SendDevSpecific(pCiscoStatus, length);
			if (this.replyPending < 0)
			{
				Log("CiscoDevice.StartParkMonitoring failed 0x{0}", Convert.ToString(this.replyPending, 16));
			}
			else
			{
				if (this.WaitForReply())
				{
					Log("CiscoDevice.StartParkMonitoring complete.  Set state message to {0}/0x{1}", 
						path.dwStatusMessage, Convert.ToString(((IntPtr)path.dwStatusMessage).ToInt32(), 16));
				}
				else
				{
					Log("CiscoDevice.StartParkMonitoring never completed for request 0x{0}", 
						Convert.ToString(this.replyPending, 16));
				}
			}
		}

		/// <summary>
		/// Sends the same command with a zero message mask to turn the status messages off. It
		/// calls the provider's lineDevSpecific with the line handle, address 0 and call 0 instead
		/// of going through the line object.
		/// </summary>
		public void StopParkMonitoring()
		{
			// Set up structure

			CiscoSetStatusMessages path = new CiscoSetStatusMessages();

			path.dwStatusMessage = IntPtr.Zero;

			if (this.pCiscoStatus == IntPtr.Zero)
			{
				this.pCiscoStatus = Marshal.AllocHGlobal(Marshal.SizeOf(path));
			}

			Marshal.StructureToPtr(path, this.pCiscoStatus, false); 	

			this.replyPending = TapiProvider.lineDevSpecific(m_line.Handle, 0, 0, pCiscoStatus,
				Marshal.SizeOf(path));
			if (this.replyPending < 0)
			{
				Log("CiscoDevice.StopParkMonitoring failed 0x{0}", Convert.ToString(this.replyPending, 16));
			}
			else
			{
			this.WaitForReply();
			Log("CiscoDevice.StopParkMonitoring complete");
			}
		}

		/// <summary>
		/// Records the client's UC state and last input time and posts a DevChange whose info is
		/// that time in sortable form. It always returns true.
		/// </summary>
		public bool SetClientState(UcClientStates state, DateTime lastInput)
		{
			bool retVal = false;

			m_desc.UcState = state;
			m_desc.LastUIActivity = lastInput;

			this.QueueEvent(new DevEventArgs(
					this, DevEventType.DevChange, 
					new DeviceChangeArgs(m_desc, lastInput.ToString("yyyy-MM-ddTHH:mm:ss"))));

			retVal = true;

			return retVal;
		}

		/// <summary>
		/// A non-empty owner enables the pending-call handling in callStateChange for busy and
		/// disconnected calls.
		/// </summary>
		public void SetOwner(string owner)
		{
			this.m_desc.Owner = owner;

		}

		/// <summary>
		/// Clears the owner only when the name matches, ignoring case, so one client cannot clear
		/// another's ownership.
		/// </summary>
		public void ClearOwner(string owner)
		{
			if (string.Compare(this.m_desc.Owner, owner, true) == 0)
			{
				this.m_desc.Owner = string.Empty;

			}
		}

		#region Cisco SCCP Dev Special Structures
		/// <summary>
		/// Bit values combined with | into the status-message masks used at open and in park
		/// monitoring.
		/// </summary>
		[Flags]	// Bitflags
			public enum CiscoDevSpecStatusFlags : int
		{
			MediaStream = 0x0001,
			CallToneChanged = 0x0002,
			IdleTransferReason = 0x004,
			SpeedDialChanged = 0x008,
			ParkStatus = 0x080,
			DeviceState = 0x100,
			SilentMonitoringTerminated = 0x200,
			OtherDeviceStateNotify = 0x400,
			GetIPPort = 0x800
		}

		/// <summary>
		/// Command codes written as the first field of the device-specific structures above.
		/// </summary>
		public enum CiscoLineDevSpecificType : int
		{
			SLDST_MSG_WAITING = 0x01,			// enables MwiOnCallback/MwiOffCallback.
			SLDST_MSG_WAITING_DIRN = 0x02,
			SLDST_USER_CRTL_OF_RTP_STREAM = 0x03,

			//This structure is used as the lpParams buffer in the lineDevSpecific function, if the dwSpecific argument contains SLDST_SET_STATUS_MESSAGES. 
			//Only the dwStatusMessage member is used. The object indicates whether the CTI task monitors the statistics status messages. 
			//If absent, no CTI application performs monitoring on the statistics status messages.

			SLDST_SET_STATUS_MESSAGES = 0x04,
			SLDST_NUM_TYPE = 0x05,
			SLDST_SWAP_HOLD_SETUP_TRANSFER = 0x06,

			//This structure is used as the lpParams buffer in the lineDevSpecific function, if the dwSpecific argument contains SLDST_REDIRECT_RESET_ORIG_CALLED. 
			//This structure is used to set the original called party information prior to a call redirect.

			SLDST_REDIRECT_RESET_ORIG_CALLED = 0x07,
			SLDST_USER_RECEIVE_RTP_INFO = 0x08,
			SLDST_USER_SET_RTP_INFO = 0x09,
			SLDST_JOIN = 0x0A,
			SLDST_USER_SET_SRTP_ALGORITHM_ID = 0x0B,

			SLDST_SEND_LINE_OPEN = 0X0C
		}
		#endregion
		#endregion
		#endregion

		/// <summary>
		/// Routes one device event. It is passed to the dispatcher only when the matching public
		/// event has a subscriber, and the TSP hooks for call info and call state are called
		/// synchronously. A payload is also built for the UDP monitors: DevChange goes to BLF
		/// monitors and everything else to general monitors. EventData must match the type cast for
		/// its event type, for example an int handle for CallRemove and a string for Display.
		/// </summary>
		internal void QueueEvent (DevEventArgs args)
		{
			// Capture delegate lists before dispatching
			bool fire = true;
			// Event types not in the switch are still dispatched but reach no monitor, because no
			// payload is built.
			CtiEventArgs blf = null;

			switch (args.EventType)
			{
                #region CallInfo
                case DevEventType.CallInfo:
                    // Without a subscriber the dispatcher is skipped, but the payload still goes
                    // to the monitors.
                    if (this._CallInfoChange == null)
                        fire = false;

                    blf = (CtiEventArgs)args.EventData;
					if (OnTspCallInfo != null)
					{
						OnTspCallInfo((CallInfoArgs)blf);
					}
                    break;
                #endregion
                #region RemoveCall
                case DevEventType.CallRemove:
                    if (_RemoveCall == null)
                        fire = false;
                    // CallRemove data must be the boxed int handle, as posted by DeleteCall.
                    blf = new CallRemoveArgs((int)args.EventData);
                    break;
                #endregion
                #region CallReply
                case DevEventType.CallReply:
                    if (_CallReply == null)
                        fire = false;
                    blf = (CtiEventArgs)args.EventData;
                    break;
                #endregion
                #region CallState
                case DevEventType.CallState:
                    if (_CallStateChange == null)
                        fire = false;

                    blf = new CallStateArgs((CallDescriptor)args.EventData);
					if (OnTspCallState != null)
					{
						OnTspCallState((CallDescriptor)args.EventData);
					}
                    break;
                #endregion
                #region StateChange
                case DevEventType.DevChange:
                    if (_StateChanged == null)
                        fire = false;
                    blf = (DeviceChangeArgs)args.EventData;
                    break;
                #endregion
                #region DisplayChanged
                case DevEventType.Display:
                    if (_DisplayChanged == null)
                        fire = false;

                    blf = new DisplayChangeArgs((string)args.EventData);
                    break;
                #endregion
                #region FeatureChange
                case DevEventType.FeatureChange:
                    if (_FeatureChanged == null)
                        fire = false;

                    blf = (CtiEventArgs)args.EventData;
                    break;
                #endregion
                #region LampChange
                case DevEventType.LampChange:
                    if (_LampChanged == null)
                        fire = false;

                    blf = (CtiEventArgs)args.EventData;
                    break;
                #endregion
                #region ParkStateChange
                case DevEventType.ParkState:
                    if (_ParkOrbitChanged == null)
                        fire = false;

                    blf = (CtiEventArgs)args.EventData;
                    break;
                #endregion
            }

			// The dispatcher receives the original arguments.
			if (fire)
			{
				CtiEventDispatch.QueueEvent(args);
			}

			// Now queue state changes to anyone interested
			if (blf != null)
			{
				// The payload's own event type picks the monitor list.
				if (blf.EventType == DevEventType.DevChange)
				{
					foreach (UdpEventSource mon in m_blfMonitors)
					{
						mon.QueueEvent(blf);
					}
				}
				else
				{
					foreach (UdpEventSource mon in m_monitors)
					{
						mon.QueueEvent(blf);
					}
				}
			}
		}

		/// <summary>
		/// Copies the subscriber list under _EventLock and calls each handler outside the lock. Any
		/// handler that throws is unsubscribed, so one broken remote client cannot block the
		/// others.
		/// </summary>
		public void FireDisplayChange(object state)
		{
			string cur = (string)state;
			Delegate[] dels;

			if (this._DisplayChanged != null)
			{
				dels = null;

				lock (this._EventLock)
				{
					try
					{
						// Snapshot under the lock; removing a handler during the loop changes the
						// event field, not this array.
						dels = this._DisplayChanged.GetInvocationList();
					}
					catch
					{
						dels = null;
					}
				}

				if (dels == null)
					return;

				foreach (DisplayChangeEvent del in dels)
				{
					try
					{
						del(cur);
					}
					catch
					{
						// Unsubscribes through the event accessor, which takes _EventLock again.
						this.DisplayChanged -= del;
					}
				}
			}
		}

		/// <summary>
		/// Same delivery as FireDisplayChange. In addition, _CallLock, shared with FireCallRemove,
		/// means call-state and call-remove deliveries for this device run one at a time.
		/// </summary>
		public void FireCallState(object state)
		{
			lock (this._CallLock)
			{
				CallDescriptor cur = (CallDescriptor)state;
				Delegate[] dels;
				CallStateEvent del;

				if (this._CallStateChange != null)
				{
					dels = null;

					lock (this._EventLock)
					{
						try
						{
							dels = this._CallStateChange.GetInvocationList();
						}
						catch
						{
							dels = null;
						}
					}

					if (dels == null)
						return;

					foreach (Delegate d in dels)
					{
						del = (CallStateEvent)d;

						try
						{
							del(cur);
						}
						catch (Exception ex)
						{
							this.Log("CallStateChange Error: " + ex.Message);
							this.CallStateChange -= del;
						}
					}
				}
			}
		}
    
		/// <summary>
		/// Delivers a removed call handle under _CallLock, so it cannot overlap a call-state
		/// delivery.
		/// </summary>
		public void FireCallRemove(object state)
		{
			lock (this._CallLock)
			{
				int cur = (int)state;
				Delegate[] dels;
				CallRemoveEvent del;

				if (this._RemoveCall != null)
				{
					dels = null;

					lock (this._EventLock)
					{
						try
						{
							dels = this._RemoveCall.GetInvocationList();
						}
						catch
						{
							dels = null;
						}
					}

					if (dels == null)
						return;

					foreach (Delegate d in dels)
					{
						del = (CallRemoveEvent)d;

						try
						{
							del(cur);
						}
						catch
						{
							this.RemoveCall -= del;
						}
					}
				}
			}
		}

		/// <summary>
		/// Delivers call info changes with the snapshot-and-unsubscribe pattern, without the call
		/// lock.
		/// </summary>
		public void FireCallInfo(object state)
		{
			CallInfoArgs cur = (CallInfoArgs)state;
			Delegate[] dels;
			CallInfoEvent del;

			if (this._CallInfoChange != null)
			{
				dels = null;

				lock (this._EventLock)
				{
					try
					{
						dels = this._CallInfoChange.GetInvocationList();
					}
					catch
					{
						dels = null;
					}
				}

				if (dels == null)
					return;

				foreach (Delegate d in dels)
				{
					del = (CallInfoEvent)d;

					try
					{
						del(cur);
					}
					catch
					{
						this.CallInfoChange -= del;
					}
				}
			}
		}

		/// <summary>
		/// Successful replies, with status 0, are dropped here, so subscribers only hear about
		/// failures.
		/// </summary>
		public void FireCallReply(object state)
		{
			CallReplyArgs cur = (CallReplyArgs)state;
			Delegate[] dels;
			CallReplyEvent del;

			if (cur.Status == 0)
				return;

			if (this._CallReply != null)
			{
				dels = null;

				lock (this._EventLock)
				{
					try
					{
						dels = this._CallReply.GetInvocationList();
					}
					catch
					{
						dels = null;
					}
				}

				if (dels == null)
					return;

				foreach (Delegate d in dels)
				{
					del = (CallReplyEvent)d;

					try
					{
						del(cur);
					}
					catch
					{
						this.CallReply -= del;
					}
				}
			}
		}

		/// <summary>
		/// Feature change delivery with the same snapshot pattern; handlers that throw are removed.
		/// </summary>
		public void FireFeatureChange(object state)
		{
			FeatureChangeArgs cur = (FeatureChangeArgs)state;
			Delegate[] dels;
			FeatureChangeEvent del;

			if (this._FeatureChanged != null)
			{
				dels = null;

				lock (this._EventLock)
				{
					try
					{
						dels = this._FeatureChanged.GetInvocationList();
					}
					catch
					{
						dels = null;
					}
				}

				if (dels == null)
					return;

				foreach (Delegate d in dels)
				{
					del = (FeatureChangeEvent)d;

					try
					{
						del(cur);
					}
					catch
					{
						this.FeatureChanged -= del;
					}
				}
			}
		}

		/// <summary>
		/// Lamp change delivery with the same snapshot pattern.
		/// </summary>
		public void FireLampChange(object state)
		{
			LampChangeArgs cur = (LampChangeArgs)state;
			Delegate[] dels;
			LampChangeEvent del;

			if (this._LampChanged != null)
			{
				dels = null;

				lock (this._EventLock)
				{
					try
					{
						dels = this._LampChanged.GetInvocationList();
					}
					catch
					{
						dels = null;
					}
				}

				if (dels == null)
					return;

				foreach (Delegate d in dels)
				{
					del = (LampChangeEvent)d;

					try
					{
						del(cur);
					}
					catch
					{
						this.LampChanged -= del;
					}
				}
			}
		}

		/// <summary>
		/// Serialized by _StateLock so device-state updates reach each subscriber in the order they
		/// are delivered. Failures are logged in every mode.
		/// </summary>
		public void FireDevChange(object state)
		{
			lock(this._StateLock)
			{
				DeviceChangeArgs cur = (DeviceChangeArgs)state;
				Delegate[] dels;
				DeviceStateChangeEvent del;

				if (this._StateChanged != null)
				{
					dels = null;

					lock (this._EventLock)
					{
						try
						{
							dels = this._StateChanged.GetInvocationList();
						}
						catch
						{
							dels = null;
						}
					}

					if (dels == null)
						return;

					foreach (Delegate d in dels)
					{
						del = (DeviceStateChangeEvent)d;

						try
						{
							del(cur);
						}
						catch (Exception ex)
						{
							Log(true, "DeviceStateChange Error: " + ex.Message);

							this.StateChanged -= del;
						}
					}
				}
			}
		}

		/// <summary>
		/// Message-waiting delivery with the same snapshot pattern.
		/// </summary>
		public void FireMsgWaiting(object state)
		{
			MsgWaitingArgs cur = (MsgWaitingArgs)state;
			Delegate[] dels;
			MessageWaitingChangeEvent del;

			if (this._MsgWaitChanged != null)
			{
				dels = null;

				lock (this._EventLock)
				{
					try
					{
						dels = this._MsgWaitChanged.GetInvocationList();
					}
					catch
					{
						dels = null;
					}
				}

				if (dels == null)
					return;

				foreach (Delegate d in dels)
				{
					del = (MessageWaitingChangeEvent)d;

					try
					{
						del (cur);
					}
					catch
					{
						this.MsgWaitingChanged -= del;
					}
				}
			}
		}

		/// <summary>
		/// Agent-state delivery with the same snapshot pattern.
		/// </summary>
		public void FireAgentState(object state)
		{
			AgentStateArgs cur = (AgentStateArgs)state;
			Delegate[] dels;
			AcdAgentStateEvent del;

			if (this._AgentStateChanged != null)
			{
				dels = null;

				lock (this._EventLock)
				{
					try
					{
						dels = this._AgentStateChanged.GetInvocationList();
					}
					catch
					{
						dels = null;
					}
				}

				if (dels == null)
					return;

				foreach (Delegate d in dels)
				{
					del = (AcdAgentStateEvent)d;

					try
					{
						del(cur);
					}
					catch
					{
						this.AgentStateChanged -= del;
					}
				}
			}
		}

		/// <summary>
		/// Park-orbit delivery with the same snapshot pattern.
		/// </summary>
		public void FireParkState(object state)
		{
			ParkChangeArgs cur = (ParkChangeArgs)state;
			Delegate[] dels;
			ParkStateEvent del;

			if (this._ParkOrbitChanged != null)
			{
				dels = null;

				lock (this._EventLock)
				{
					try
					{
						dels = this._ParkOrbitChanged.GetInvocationList();
					}
					catch
					{
						dels = null;
					}
				}

				if (dels == null)
					return;

				foreach (Delegate d in dels)
				{
					del = (ParkStateEvent)d;

					try
					{
						del(cur);
					}
					catch
					{
						this.ParkOrbitChanged -= del;
					}
				}
			}
		}

		// Do nothing handlers
		public void FireVmResult(object state)
		{

		}

		public void FireVmMsgCount(object state)
		{

		}

		public void FireVmMsgInfo(object state)
		{

		}

		public void FireVmPlayFinished(object state)
		{

		}
	}
}
