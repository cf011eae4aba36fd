/*
 * Exposes the phone client to CRM programs as a CSTA XML server, and keeps the settings file that
 * the CRM plug-in reads in step with it. Initialize writes the port and the enhanced flag to the
 * ini file, starts the server and wires each incoming CSTA request to a handler that acts on the
 * client's phone or on the owning client. In the other direction, the client reports call state
 * through CallStateChanged and RemoveCall. The last state sent for each call handle is kept so
 * that each change yields its events only once, and Broadcast stamps each event with the
 * cross-reference ID of every started monitor. m_monitors and m_calls are touched both by server
 * callbacks and by client notifications, so each is read and changed only under its own lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BranoTia;
using CtiClientCommon;
using ElriNia;
using TorvoTix.UdpEvent;
using WinUtils;
using Csta = BranoTia.XmlApiCommon;

namespace CrmIntegration
{
	/// <summary>
	/// The phone client's Open API: a CSTA XML server (083 XmlApiServer) on LocalPort that CRM
	/// programs reach through the CRM plug-in (044 DSApi). A client that starts a monitor gets the
	/// client's own extension as its device; its call-control requests are carried out on the
	/// client's phone, and the client's call state changes are sent to every monitor as CSTA events.
	/// OpenAPI.ini in the common application data folder tells the plug-in the port and whether the
	/// enhanced CRM option is on (the plug-in connects only then).
	/// </summary>
	public class CRMMapper : ContactMapper
	{
		private const string SECTION = "Settings";
		/// <summary>
		/// Port used when the ini file is missing, unreadable or has no Port key, and, through
		/// LocalPort, when the constructor is given a port of zero or less.
		/// </summary>
		private const int DEFAULT_PORT = 20864;

		private readonly ICtiClient m_owner;
		private readonly bool m_enhanced;
		private readonly int m_port;
		/// <summary>
		/// Null until Initialize creates it and again after Shutdown; Available and Broadcast both
		/// test it.
		/// </summary>
		private XmlApiServer m_server;
		private CallEntryList m_entryList;
		/// <summary>
		/// Number reported as our own device in every event and monitor status; it stays empty
		/// until Initialize or DeviceChange supplies one, so anything sent before that carries an
		/// empty device ID.
		/// </summary>
		private string m_device = string.Empty;
		/// <summary>
		/// Counter behind the monitor cross-reference IDs; it only grows, so within one instance
		/// the IDs run mon1, mon2, mon3 and are never reused.
		/// </summary>
		private int m_nextMonitor;
		// client ID -> monitor cross reference ID
		private readonly Dictionary<string, string> m_monitors = new Dictionary<string, string>();
		// call handle -> last state sent
		private readonly Dictionary<int, CallStates> m_calls = new Dictionary<int, CallStates>();

		public CRMMapper(ICtiClient owner, bool enhanced, int port)
		{
			m_owner = owner;
			m_enhanced = enhanced;
			// A port of zero or less means the one stored in the ini file, which itself falls back
			// to DEFAULT_PORT.
			m_port = port > 0 ? port : LocalPort;
		}

		/// <summary>OpenAPI.ini, which the CRM plug-in reads: %ProgramData%\CALTETIX-i\PC Phone\OpenAPI.ini.</summary>
		public static string SettingsFile
		{
			get
			{
				string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CALTETIX-i");
				return Path.Combine(Path.Combine(dir, "PC Phone"), "OpenAPI.ini");
			}
		}

		/// <summary>The Open API port kept in OpenAPI.ini (20864 until one is set).</summary>
		public static int LocalPort
		{
			get
			{
				try
				{
					// The file is only read when it exists, so a fresh machine gets DEFAULT_PORT
					// without anything being created; a read error is logged and also yields the
					// default.
					if (File.Exists(SettingsFile))
						return new IniFile(SettingsFile).ReadInteger(SECTION, "Port", DEFAULT_PORT);
				}
				catch (Exception ex)
				{
					LogUtil.Log("CRMMapper.LocalPort Error: {0}", ex.Message);
				}
				return DEFAULT_PORT;
			}
			// Writing goes through OpenSettings, so the folder and a file holding the section
			// header are created first when missing.
			set { OpenSettings().WriteString(SECTION, "Port", value.ToString()); }
		}

		private static IniFile OpenSettings()
		{
			string file = SettingsFile;
			// CreateDirectory does nothing when the folder already exists, so this is harmless on
			// every call.
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			if (!File.Exists(file))
				File.WriteAllText(file, "[" + SECTION + "]\r\n");
			return new IniFile(file);
		}

		#region ContactMapper
		public string Name
		{
			get { return "OpenAPI"; }
		}

		public bool Available
		{
			get { return m_server != null; }
		}

		public int ProviderNumber
		{
			get { return -1; }
		}

		public bool CanUserPop
		{
			get { return false; }
		}

		public CallEntryList CallEntries
		{
			get { return m_entryList; }
			set { m_entryList = value; }
		}

		/// <summary>Number of CRM clients with a monitor started.</summary>
		public int MonitorCount
		{
			// Locked like every other access to m_monitors, since server callbacks add and remove
			// entries.
			get { lock (m_monitors) return m_monitors.Count; }
		}

		public bool Initialize()
		{
			try
			{
				// The device must be known before the server starts, because the reply to the
				// first MonitorStart reports m_device.
				if (m_owner != null && m_owner.CurrentExtension != null)
					m_device = m_owner.CurrentExtension;
				// Runs before the server is created, so the ini file holds this port and flag even
				// if creating the server fails; SyncSettings logs its own errors rather than
				// throwing.
				SyncSettings();
				m_server = new XmlApiServer(m_port);
				// Each request type is handled only if subscribed here; any other request gets no
				// action from this class.
				m_server.MonitorStartEvent += new XmlApiServer.MonitorStartEventEventHandler(Server_MonitorStart);
				m_server.MonitorStopEvent += new XmlApiServer.MonitorStopEventEventHandler(Server_MonitorStop);
				m_server.ClientRemovedEvent += new XmlApiServer.ClientRemovedEventEventHandler(Server_ClientRemoved);
				m_server.MakeCallEvent += new XmlApiServer.MakeCallEventEventHandler(Server_MakeCall);
				m_server.AnswerCallEvent += new XmlApiServer.AnswerCallEventEventHandler(Server_AnswerCall);
				m_server.ClearConnectionEvent += new XmlApiServer.ClearConnectionEventEventHandler(Server_ClearConnection);
				m_server.HoldCallEvent += new XmlApiServer.HoldCallEventEventHandler(Server_HoldCall);
				m_server.RetrieveCallEvent += new XmlApiServer.RetrieveCallEventEventHandler(Server_RetrieveCall);
				m_server.SingleStepTransferCallEvent += new XmlApiServer.SingleStepTransferCallEventEventHandler(Server_Transfer);
				m_server.SingleStepConferenceCallEvent += new XmlApiServer.SingleStepConferenceCallEventEventHandler(Server_Conference);
				m_server.DeflectCallEvent += new XmlApiServer.DeflectCallEventEventHandler(Server_DeflectCall);
				LogUtil.Log("CRMMapper: Open API listening on port {0}", m_port);
				return true;
			}
			catch (Exception ex)
			{
				// Failure is logged and returned as false instead of thrown, leaving the caller to
				// go on without the Open API.
				LogUtil.Log("CRMMapper.Initialize Error: {0}", ex.Message);
				return false;
			}
		}

		public void Shutdown()
		{
			if (m_server != null)
			{
				m_server.Shutdown();
				// Clearing the field right after the server stops makes Broadcast, which checks it
				// first, send nothing further.
				m_server = null;
			}
			// Dropping both maps means a later Initialize starts with no monitors, and every call
			// is treated as new, with a previous state of Idle.
			lock (m_monitors)
				m_monitors.Clear();
			lock (m_calls)
				m_calls.Clear();
		}

		/// <summary>Writes the port and the enhanced CRM flag to OpenAPI.ini for the plug-in.</summary>
		public void SyncSettings()
		{
			try
			{
				IniFile ini = OpenSettings();
				ini.WriteString(SECTION, "Port", m_port.ToString());
				ini.WriteString(SECTION, "EnhancedCrm", m_enhanced ? "1" : "0");
			}
			catch (Exception ex)
			{
				LogUtil.Log("CRMMapper.SyncSettings Error: {0}", ex.Message);
			}
		}

		/// <summary>The Open API pops nothing itself; the CRM program does its own lookups.</summary>
		public bool ShowContact(string number, CallTableEntry entry)
		{
			return false;
		}

		public bool FindContact(string number, CallTableEntry entry)
		{
			return false;
		}

		/// <summary>Sends the CSTA event for the call's new state to every monitor.</summary>
		public void CallStateChanged(CallDescriptor call)
		{
			if (call == null)
				return;
			CallStates previous;
			lock (m_calls)
			{
				// A handle not seen before counts as Idle, so its first non-Idle state produces
				// events, while an Idle report for an unknown call returns here with none.
				if (!m_calls.TryGetValue(call.Handle, out previous))
					previous = CallStates.Idle;
				// Repeated reports of the same state stop here, so monitors never get the same
				// event twice in a row for one call.
				if (previous == call.State)
					return;
				// Stored before the events are built; BuildEvents takes the entry out again when
				// the new state is Idle.
				m_calls[call.Handle] = call.State;
			}
			// Events are built and sent outside the lock, so sending does not hold up other state
			// reports.
			foreach (object evt in BuildEvents(call, previous))
				Broadcast(evt);
		}

		/// <summary>The call is gone from the client: monitors get CallCleared once.</summary>
		public void RemoveCall(int handle)
		{
			lock (m_calls)
			{
				// Only a call that is still tracked gets CallCleared; if an Idle state already
				// removed it in BuildEvents, Remove fails and no second CallCleared is sent.
				if (!m_calls.Remove(handle))
					return;
			}
			Csta.CallClearedEvent evt = new Csta.CallClearedEvent();
			evt.clearedCall = NewCall(handle);
			evt.cause = Csta.CAUSE.normalClearing;
			Broadcast(evt);
		}

		/// <summary>The client's own device changed: later monitors and events use its number.</summary>
		public void DeviceChange(DeviceDescriptor device)
		{
			// A null device or an empty number keeps the previous number, so m_device never goes
			// from a number back to empty here.
			if (device != null && !string.IsNullOrEmpty(device.Number))
				m_device = device.Number;
		}

		#endregion

		#region CSTA events out
		private Csta.Call NewCall(int handle)
		{
			Csta.Call c = new Csta.Call();
			// The call ID is the client's handle as decimal text; Handle parses it back when a CRM
			// request names the call.
			c.callID = handle.ToString();
			c.deviceID = m_device;
			return c;
		}

		private static Csta.Device NewDevice(string id)
		{
			Csta.Device d = new Csta.Device();
			// A null number becomes an empty identifier, so callers can pass CallerID or CalledID
			// without checking them.
			d.deviceIdentifier = id ?? string.Empty;
			return d;
		}

		/// <summary>The events that report a change from previous to call.State.</summary>
		internal List<object> BuildEvents(CallDescriptor call, CallStates previous)
		{
			List<object> events = new List<object>();
			Csta.Call conn = NewCall(call.Handle);
			// Caller and called depend on direction. For an outbound call from extension 201 to
			// 5551234, the caller is 201 and the called party is 5551234; for an inbound call,
			// CallerID is the caller and 201 is the called party.
			string caller = call.Outbound ? m_device : call.CallerID;
			string called = call.Outbound ? call.CalledID : m_device;
			switch (call.State)
			{
				case CallStates.Dialtone:
				case CallStates.Dialing:
				{
					// One Originated per call: dialing after dial tone adds nothing for the CRM.
					if (previous == CallStates.Dialtone || previous == CallStates.Dialing)
						break;
					// Here the calling device is always m_device whatever the direction, and the
					// called device is whatever CalledID holds so far, or empty if it is null.
					Csta.OriginatedEvent e = new Csta.OriginatedEvent();
					e.originatedConnection = conn;
					e.callingDevice = NewDevice(m_device);
					e.calledDevice = NewDevice(call.CalledID);
					e.cause = Csta.CAUSE.makeCall;
					events.Add(e);
					break;
				}
				case CallStates.Proceeding:
				{
					Csta.NetworkReachedEvent e = new Csta.NetworkReachedEvent();
					e.outboundConnection = conn;
					e.callingDevice = NewDevice(caller);
					e.calledDevice = NewDevice(called);
					events.Add(e);
					break;
				}
				case CallStates.Offering:
				case CallStates.Ringback:
				{
					Csta.DeliveredEvent e = new Csta.DeliveredEvent();
					e.connection = conn;
					// The alerting device is the far end on an outbound call and our own device on
					// an inbound one; the cause likewise tells a new inbound call from an outbound
					// one.
					e.alertingDevice = NewDevice(call.Outbound ? call.CalledID : m_device);
					e.callingDevice = NewDevice(caller);
					e.calledDevice = NewDevice(called);
					e.cause = call.Outbound ? Csta.CAUSE.normal : Csta.CAUSE.newCall;
					// The trunk is added only for inbound calls and only when positive, so a zero
					// trunk leaves associatedCalledDevice unset.
					if (!call.Outbound && call.Trunk > 0)
						e.associatedCalledDevice = NewDevice(call.Trunk.ToString());
					events.Add(e);
					break;
				}
				case CallStates.Connected:
					// Reaching Connected from any of the three hold states means the call came off
					// hold, so Retrieved is sent; from any other state, such as Offering or
					// Ringback, Established is sent instead.
					if (previous == CallStates.OnHold || previous == CallStates.OnHoldPendConf || previous == CallStates.OnHoldPendTransfer)
					{
						Csta.RetrievedEvent r = new Csta.RetrievedEvent();
						r.retrievedConnection = conn;
						r.retrievingDevice = NewDevice(m_device);
						events.Add(r);
					}
					else
					{
						Csta.EstablishedEvent e = new Csta.EstablishedEvent();
						e.establishedConnection = conn;
						e.answeringDevice = NewDevice(call.Outbound ? call.CalledID : m_device);
						e.callingDevice = NewDevice(caller);
						e.calledDevice = NewDevice(called);
						events.Add(e);
					}
					break;
				case CallStates.OnHold:
				case CallStates.OnHoldPendConf:
				case CallStates.OnHoldPendTransfer:
				{
					Csta.HeldEvent e = new Csta.HeldEvent();
					e.heldConnection = conn;
					e.holdingDevice = NewDevice(m_device);
					events.Add(e);
					break;
				}
				case CallStates.Conferenced:
				{
					Csta.ConferencedEvent e = new Csta.ConferencedEvent();
					e.primaryOldCall = conn;
					e.conferencingDevice = NewDevice(m_device);
					// The added party is the far end: CalledID on an outbound call, CallerID on an
					// inbound one.
					e.addedParty = NewDevice(call.Outbound ? call.CalledID : call.CallerID);
					events.Add(e);
					break;
				}
				case CallStates.Busy:
				case CallStates.SpecialInfo:
				{
					Csta.FailedEvent e = new Csta.FailedEvent();
					e.failedConnection = conn;
					// The failing device is always the called party, which on an inbound call is
					// our own device.
					e.failingDevice = NewDevice(called);
					e.callingDevice = NewDevice(caller);
					e.calledDevice = NewDevice(called);
					e.cause = call.State == CallStates.Busy ? Csta.CAUSE.busy : Csta.CAUSE.blocked;
					events.Add(e);
					break;
				}
				case CallStates.Disconnected:
				{
					Csta.ConnectionClearedEvent e = new Csta.ConnectionClearedEvent();
					e.droppedConnection = conn;
					e.releasingDevice = NewDevice(m_device);
					e.cause = Csta.CAUSE.normalClearing;
					events.Add(e);
					break;
				}
				case CallStates.Idle:
				{
					Csta.CallClearedEvent e = new Csta.CallClearedEvent();
					e.clearedCall = conn;
					e.cause = Csta.CAUSE.normalClearing;
					events.Add(e);
					// Dropping the record means a later report for this handle starts again from
					// Idle, and a later RemoveCall sends no second CallCleared.
					lock (m_calls)
						m_calls.Remove(call.Handle);
					break;
				}
			}
			// The list is empty when the change needs no event, for example Dialing after
			// Dialtone, or a state with no case above.
			return events;
		}

		private void Broadcast(object evt)
		{
			// Copied to a local so that Shutdown setting m_server to null cannot break the loop
			// midway.
			XmlApiServer server = m_server;
			if (server == null)
				return;
			List<KeyValuePair<string, string>> monitors;
			lock (m_monitors)
				monitors = new List<KeyValuePair<string, string>>(m_monitors);
			foreach (KeyValuePair<string, string> mon in monitors)
			{
				// One event object serves every monitor: its monitorCrossRefID is overwritten
				// before each send, so each client gets its own ID; an event type without that
				// property is sent unchanged.
				System.Reflection.PropertyInfo crossRef = evt.GetType().GetProperty("monitorCrossRefID");
				if (crossRef != null)
					crossRef.SetValue(evt, mon.Value, null);
				server.SendMsg(evt, mon.Key);
			}
		}
		#endregion

		#region CSTA requests in
		private void Server_MonitorStart(Csta.MonitorStart msg, string clientID)
		{
			string crossRef;
			lock (m_monitors)
			{
				// A client that starts a second monitor gets a new ID that replaces its old one,
				// since entries are keyed by client ID.
				crossRef = "mon" + (++m_nextMonitor);
				m_monitors[clientID] = crossRef;
			}
			// The status naming our device goes out before the start response that carries the
			// cross-reference ID.
			Csta.MonitorStatus status = new Csta.MonitorStatus();
			status.monitorObject = new Csta.MonitorObject();
			status.monitorObject.deviceObject = m_device;
			m_server.SendMsg(status, clientID);
			Csta.MonitorStartResponse resp = new Csta.MonitorStartResponse();
			resp.monitorCrossRefID = crossRef;
			m_server.SendMsg(resp, clientID);
			LogUtil.Log("CRMMapper: monitor {0} started for device {1}", crossRef, m_device);
		}

		private void Server_MonitorStop(Csta.MonitorStop msg, string clientID)
		{
			lock (m_monitors)
				m_monitors.Remove(clientID);
		}

		private void Server_ClientRemoved(string clientID)
		{
			// A client that goes away without stopping its monitor is dropped here too, so
			// Broadcast stops sending to it.
			lock (m_monitors)
				m_monitors.Remove(clientID);
		}

		private static int Handle(Csta.Call call)
		{
			int handle;
			// A missing call, or a callID that is not an integer, gives handle 0, and that 0 is
			// passed on to the phone as it is.
			return call != null && int.TryParse(call.callID, out handle) ? handle : 0;
		}

		private SelteLioDevice Phone
		{
			get { return m_owner == null ? null : m_owner.Provider; }
		}

		private void Server_MakeCall(Csta.MakeCall msg, string clientID)
		{
			// Empty numbers are ignored; dialing goes through the owning client rather than Phone,
			// as transfer and conference do below.
			if (!string.IsNullOrEmpty(msg.calledDirectoryNumber))
				m_owner.InitiateDial(msg.calledDirectoryNumber);
		}

		private void Server_AnswerCall(Csta.AnswerCall msg, string clientID)
		{
			// Phone requests are ignored when there is no owner or its Provider is null.
			if (Phone != null)
				Phone.answer(Handle(msg.callToBeAnswered));
		}

		private void Server_ClearConnection(Csta.ClearConnection msg, string clientID)
		{
			if (Phone != null)
				Phone.drop(Handle(msg.connectionToBeCleared));
		}

		private void Server_HoldCall(Csta.HoldCall msg, string clientID)
		{
			if (Phone != null)
				Phone.hold(Handle(msg.callToBeHeld));
		}

		private void Server_RetrieveCall(Csta.RetrieveCall msg, string clientID)
		{
			if (Phone != null)
				Phone.unhold(Handle(msg.callToBeRetrieved));
		}

		private void Server_Transfer(Csta.SingleStepTransferCall msg, string clientID)
		{
			if (!string.IsNullOrEmpty(msg.transferredTo))
				m_owner.BlindTransfer(msg.transferredTo);
		}

		private void Server_Conference(Csta.SingleStepConferenceCall msg, string clientID)
		{
			if (!string.IsNullOrEmpty(msg.deviceToJoin))
				m_owner.InitiateConference(msg.deviceToJoin);
		}

		private void Server_DeflectCall(Csta.DeflectCall msg, string clientID)
		{
			// Redirect needs both a phone and a destination; the call is found through Handle, so
			// an unparseable callID gives 0.
			if (Phone != null && !string.IsNullOrEmpty(msg.newDestination))
				Phone.Redirect(Handle(msg.callToBeDiverted), msg.newDestination);
		}
		#endregion
	}
}
