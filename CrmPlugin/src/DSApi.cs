/*
 * Exposes a COM object that lets a host drive phone calls through an XmlApiClient and receive call
 * and connection notifications back. Start reads a port and a license flag from an INI file under
 * common application data, connects the client on that port, subscribes to its events and starts
 * monitoring. Host commands such as AnswerCall or TransferCall forward to the client, passing the
 * monitored device kept in m_device. Server events update an in-memory list of CallDescriptor
 * entries keyed by call ID, and each change raises OnCallEvent with a snapshot. Nothing talks to
 * the server before Start, because m_client, the call list and the event subscriptions are all
 * created there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using BranoTia;

namespace CrmPlugin
{
    /// <summary>
    /// The three IDs here repeat ClassId, InterfaceId and EventsId below and the Guid attributes on
    /// the class and both nested interfaces; all of them must stay identical, or COM clients
    /// registered against one set will not match the other.
    /// </summary>
    [Microsoft.VisualBasic.ComClass("840c8f84-2091-433a-979b-6a055862a65a", "d8090b1d-1b2a-45ba-aa2a-8ddada5acf52", "5603ca4f-1a98-4f1b-b33d-68bbc3f45460")]
    [ComSourceInterfaces("CrmPlugin.DSApi+__DSApi")]
    [Guid("840c8f84-2091-433a-979b-6a055862a65a")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DSApi : DSApi._DSApi
    {
        /// <summary>
        /// Same value as the class Guid attribute and the first ComClass argument.
        /// </summary>
        public const string ClassId = "840c8f84-2091-433a-979b-6a055862a65a";
        /// <summary>
        /// Same value as the Guid on _DSApi.
        /// </summary>
        public const string InterfaceId = "d8090b1d-1b2a-45ba-aa2a-8ddada5acf52";
        /// <summary>
        /// Same value as the Guid on __DSApi.
        /// </summary>
        public const string EventsId = "5603ca4f-1a98-4f1b-b33d-68bbc3f45460";

        /// <summary>
        /// Dispatch interface that COM callers use; late-bound callers bind by these DispId
        /// numbers, so renumbering or reusing one changes which method an already-compiled caller
        /// reaches.
        /// </summary>
        [Guid("d8090b1d-1b2a-45ba-aa2a-8ddada5acf52")]
        [ComVisible(true)]
        public interface _DSApi
        {
            /// <summary>
            /// The property and its getter carry the same DispId 1.
            /// </summary>
            [DispId(1)]
            bool IsConnected { [DispId(1)] get; }
            [DispId(2)]
            bool Start();
            [DispId(3)]
            void Shutdown();
            [DispId(4)]
            void AnswerCall(string callId);
            [DispId(5)]
            void MakeCall(string numberToDial);
            [DispId(6)]
            void DialDigits(string callId, string digits);
            [DispId(7)]
            void DropCall(string callId);
            [DispId(8)]
            void HoldCall(string callId);
            [DispId(9)]
            void RetrieveCall(string callId);
            [DispId(10)]
            void TransferCall(string callId, string destination);
            [DispId(11)]
            void TransferCallToVoicemail(string callId, string destination);
            [DispId(12)]
            void ConferenceCall(string callId, string destination);
        }

        /// <summary>
        /// Event interface that COM sinks implement; being IDispatch-based, each event is delivered
        /// by DispId 1 or 2 to the sink.
        /// </summary>
        [Guid("5603ca4f-1a98-4f1b-b33d-68bbc3f45460")]
        [ComVisible(true)]
        [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
        public interface __DSApi
        {
            [DispId(1)]
            void OnCallEvent(CallEventArgs e);
            [DispId(2)]
            void OnConnectionStateChanged(ConnectionStateArgs e);
        }

        // Events
        public delegate void OnCallEventEventHandler(CallEventArgs e);
        /// <summary>
        /// Raised by RaiseCallEvent after any handler changes a call's state; subscribers receive a
        /// fresh CallEventArgs copy, not the CallDescriptor itself.
        /// </summary>
        public event OnCallEventEventHandler OnCallEvent;
        public delegate void OnConnectionStateChangedEventHandler(ConnectionStateArgs e);
        /// <summary>
        /// Raised with connected true after MonitorStartResponse, and with connected false from
        /// Client_Disconnected and Client_Shutdown.
        /// </summary>
        public event OnConnectionStateChangedEventHandler OnConnectionStateChanged;

        private string asstIP = "127.0.0.1";
        /// <summary>
        /// Default port; Start overwrites it from the INI's Port key, including with 0 when that
        /// key holds non-numeric text.
        /// </summary>
        private int asstPort = 20864;
        /// <summary>
        /// Null until Start constructs a client; set back to null by a throwing Start, by Shutdown
        /// and by Client_Shutdown. IsConnected and every host command test it first.
        /// </summary>
        private XmlApiClient m_client = null;
        /// <summary>
        /// Set to ONHOOK by MonitorStartResponse and to CONNECTED by each EstablishedEvent.
        /// </summary>
        private XmlApiCommon.MONITOR_STATUS m_monStatus;
        /// <summary>
        /// Monitor cross-reference ID from the latest MonitorStartResponse, passed out as
        /// m_monitorId in every connection-state notification; empty until that response arrives.
        /// </summary>
        private string m_crossRef = string.Empty;
        /// <summary>
        /// Device passed to most host commands; empty until a MonitorStatus message reports a
        /// non-empty device, so commands sent before then carry an empty device string.
        /// </summary>
        private string m_device = string.Empty;
        /// <summary>
        /// Calls known to this object; Start replaces it with a new empty list, handlers add
        /// entries on first sight of a call ID, and only CallClearedEvent removes one.
        /// </summary>
        private List<CallDescriptor> m_calls = null;
        /// <summary>
        /// Start sets it to the base folder and then, when the INI exists, to its recordings
        /// subfolder; RecordEvent replaces it with the folder the server reports.
        /// </summary>
        private string m_recFolder = null;
        /// <summary>
        /// File names only, without folder, of the .wav files found by the last LoadRecordings run.
        /// </summary>
        private System.Collections.Specialized.StringCollection m_recordings = new System.Collections.Specialized.StringCollection();

        private XmlApiCommon.PARTICIPATION_TYPE _participationType = XmlApiCommon.PARTICIPATION_TYPE.active;

        private delegate void VoidDelegate();
        private delegate void LogDelegate(string s);

        #region Win32API
        /// <summary>
        /// ANSI import of the Win32 INI reader; the VBByRefStr parameters are marshalled as
        /// by-reference ANSI strings, the value is written as bytes into lpReturnedString, and the
        /// return value counts the characters copied without the terminating null.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileStringA", SetLastError = true, ExactSpelling = true, CharSet = CharSet.Ansi)]
        public static extern int GetPrivateProfileString(
            [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSectionName,
            [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpKeyName,
            [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDefault,
            byte[] lpReturnedString,
            int nSize,
            [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFileName);

        /// <summary>
        /// ANSI import returning the key's integer value, or lpDefault when the key is missing;
        /// non-numeric text yields 0.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileIntA", SetLastError = true, ExactSpelling = true, CharSet = CharSet.Ansi)]
        public static extern int GetPrivateProfileInt(
            [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSectionName,
            [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpKeyName,
            int lpDefault,
            [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFileName);
        #endregion

        public bool IsConnected
        {
            get
            {
                // The null test must come first, so Connected is never read on a missing client.
                if ((m_client == null) || !m_client.Connected)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Returns true only when the INI exists, EnhancedCrm is positive, the client connects and
        /// MonitorStart reports success. Every other path logs and returns false without throwing.
        /// </summary>
        public bool Start()
        {
            string file;
            bool success = false;

            bool enhancedCrm = false;

            // The folder is rebuilt from CommonApplicationData on every Start call, so a folder
            // set by an earlier RecordEvent does not carry over.
            m_recFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            m_recFolder = Path.Combine(m_recFolder, "CALTETIX-i");
            m_recFolder = Path.Combine(m_recFolder, "PC Phone");

            // The INI sits in the parent folder; the recordings subfolder is appended only
            // afterwards.
            file = Path.Combine(m_recFolder, "OpenAPI.ini");

            // A new list on each Start, so calls tracked before a restart are forgotten without
            // any Idle event.
            m_calls = new List<CallDescriptor>();

            // Only existence is checked; an empty or unreadable INI still enters this branch and
            // falls back on the defaults given to the two Win32 reads.
            if (System.IO.File.Exists(file))
            {
                // The recordings path is used only when the INI exists. A LoadRecordings error is
                // logged, and Start goes on with an empty recording list.
                m_recFolder = Path.Combine(m_recFolder, "recordings");
                try
                {
                    LoadRecordings();
                }
                catch (Exception ex)
                {
                    Log("DSApi.Start LoadRecordings Error: " + ex.Message);
                }

                // The buffer has 256 bytes but nSize is 255, so the call can never write past the
                // array; a longer value is cut short.
                byte[] returnString = new byte[256];
                int rv;
                string retStr;
                string sec = "Settings";
                string key = "Port";
                // Because a default is given, a missing Port key still returns "20864" with rv 5,
                // and the EnhancedCrm read below still happens.
                string def = "20864";

                // rv is 0 only when the key exists with an empty value (for example "Port="); then
                // the EnhancedCrm read is skipped, enhancedCrm stays false and Start returns
                // false.
                rv = GetPrivateProfileString(ref sec, ref key, ref def, returnString, 255, ref file);
                if (rv > 0)
                {
                    // Encoding.Default decodes with the system ANSI code page; the array starts
                    // zero-filled, so TrimEnd removes the unused tail, e.g. "20864" followed by
                    // 251 zero bytes becomes "20864".
                    retStr = System.Text.Encoding.Default.GetString(returnString).TrimEnd('\0');
                    // TryParse writes 0 on failure, so a value such as "abc" leaves asstPort at 0
                    // rather than 20864, and only a log line records it.
                    if (int.TryParse(retStr, out asstPort))
                    {
                        Log("DSApi.Start:  Server XML Port is " + retStr);
                    }
                    else
                    {
                        Log("DSApi.Start: Unable to parse Port " + retStr);
                    }
                    
                    // Both ref variables are reassigned because the by-ref marshalling lets the
                    // previous call write back into them.
                    key = "EnhancedCrm";
                    sec = "Settings";

                    // A default of 0 treats a missing key as unlicensed; any positive value such
                    // as 1 enables the connection, while 0, a negative number or non-numeric text
                    // leaves it off.
                    rv = GetPrivateProfileInt(ref sec, ref key, 0, ref file);
                    if (rv > 0)
                    {
                        enhancedCrm = true;
                    }
                    else
                    {
                        Log("DSApi.Start:  Enhanced CRM license is missing");
                    }
                }

                // Without the license flag no client is created or replaced, and Start returns
                // false.
                if (enhancedCrm)
                {
                    try
                    {
                        // Connected is checked straight after construction; if it is false,
                        // m_client keeps the unconnected client, no handlers are attached and
                        // Start returns false.
                        m_client = new XmlApiClient(asstPort);

                        if (m_client.Connected)
                        {
                            Log("DSApi.Start:  Connected to XML server");
                            // Handlers are attached before MonitorStart so that its
                            // MonitorStartResponse and MonitorStatus replies, which fill
                            // m_crossRef and m_device, reach this object.
                            AddHandlers();

                            // MonitorStart's own result becomes Start's result; the connected
                            // notification to the host arrives separately through
                            // Client_MonitorStartResponse.
                            success = m_client.MonitorStart(string.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Clearing the reference makes IsConnected false, so every host command
                        // becomes a no-op until Start succeeds again.
                        m_client = null;
                        Log("DSApi.Start Error: " + ex.Message);
                    }
                }
            }
            else
            {
                Log("DSApi.Start:  OpenAPI.ini doesn't exist.  Desktop Suite isn't running or XML disabled.");
            }

            return success;
        }

        public void Shutdown()
        {
            // When the client is missing or reports not connected, nothing is done and any
            // existing m_client, even an unconnected one, is kept.
            if (IsConnected)
            {
                // The client is shut down first, then its events are detached, then the reference
                // is dropped so IsConnected reads false.
                m_client.Shutdown();
                RemoveHandlers();
                m_client = null;
            }
        }

        /// <summary>
        /// Like each host command below, this does nothing when not connected and reports nothing
        /// back to the COM caller; the server's reply arrives later through the matching Response
        /// handler and state changes through call events.
        /// </summary>
        public void AnswerCall(string callId)
        {
            if (IsConnected)
            {
                m_client.AnswerCall(callId, m_device);
            }
        }

        /// <summary>
        /// The inline test is the same check IsConnected makes; doNotPrompt is passed on every
        /// call, and the new call's ID is learned from MakeCallResponse and OriginatedEvent, not
        /// from this method.
        /// </summary>
        public void MakeCall(string numberToDial)
        {
            if (m_client != null && m_client.Connected)
            {
                m_client.MakeCall(m_device, numberToDial, XmlApiCommon.AUTO_ORIGINATE.doNotPrompt);
            }
        }

        /// <summary>
        /// The only command that passes no device, only the call ID and the digit string.
        /// </summary>
        public void DialDigits(string callId, string digits)
        {
            if (m_client != null && m_client.Connected)
            {
                m_client.DialDigits(callId, digits);
            }
        }

        public void DropCall(string callId)
        {
            if (IsConnected)
            {
                // ClearConnection is sent for this device's connection to the call; the entry
                // leaves m_calls only when a CallClearedEvent for it arrives.
                m_client.ClearConnection(callId, m_device);
            }
        }

        public void HoldCall(string callId)
        {
            if (IsConnected)
            {
                // The call turns OnHold only when HeldEvent arrives; HoldCallResponse is only
                // logged.
                m_client.HoldCall(callId, m_device);
            }
        }

        public void RetrieveCall(string callId)
        {
            if (IsConnected)
            {
                m_client.RetrieveCall(callId, m_device);
            }
        }

        public void TransferCall(string callId, string destination)
        {
            if (IsConnected)
            {
                // A single-step transfer; the old call is marked Disconnected when
                // TransferredEvent arrives.
                m_client.SingleStepTransferCall(callId, m_device, destination);
            }
        }

        public void TransferCallToVoicemail(string callId, string destination)
        {
            if (IsConnected)
            {
                // Passes the destination through unchanged to the client's voicemail transfer.
                m_client.VoiceMailTransferCall(callId, m_device, destination);
            }
        }

        public void ConferenceCall(string callId, string destination)
        {
            if (IsConnected)
            {
                // Always asks for active participation of the added party.
                m_client.SingleStepConferenceCall(callId, m_device, destination, XmlApiCommon.PARTICIPATION_TYPE.active);
            }
        }

        #region xml event handlers
        /// <summary>
        /// Subscribes every Client_ handler to m_client; Start must call this before MonitorStart.
        /// If any subscription throws, the later ones and LogVerbose are skipped and only a log
        /// line remains.
        /// </summary>
        private void AddHandlers()
        {
            try
            {
                m_client.AnswerCallResponse += Client_AnswerCallResponse;
                m_client.CallClearedEvent += Client_CallClearedEvent;

                m_client.ClearConnectionResponse += Client_ClearConnectionResponse;
                m_client.ConferencedEvent += Client_ConferencedEvent;

                m_client.ConnectionClearedEvent += Client_ConnectionClearedEvent;
                m_client.CSTAErrorCode += Client_CSTAErrorCode;

                m_client.DeliveredEvent += Client_DeliveredEvent;
                m_client.DisconnectedEvent += Client_Disconnected;

                m_client.ErrorEvent += Client_Error;
                m_client.EstablishedEvent += Client_EstablishedEvent;

                m_client.FailedEvent += Client_FailedEvent;
                m_client.HeldEvent += Client_HeldEvent;

                m_client.HoldCallResponse += Client_HoldCallResponse;
                m_client.LogEvent += Client_Log;

                m_client.MakeCallResponse += Client_MakeCallResponse;
                m_client.MonitorStartResponse += Client_MonitorStartResponse;
                m_client.MonitorStatus += Client_MonitorStatus;

                m_client.NetworkReachedEvent += Client_NetworkReachedEvent;

                m_client.OriginatedEvent += Client_OriginatedEvent;
                m_client.RetrieveCallResponse += Client_RetrieveCallResponse;

                m_client.RetrievedEvent += Client_RetrievedEvent;
                m_client.ShutdownEvent += Client_Shutdown;

                m_client.SingleStepTransferCallResponse += Client_SingleStepTransferCallResponse;
                m_client.TransferredEvent += Client_TransferredEvent;
                m_client.AssociateDataResponse += Client_AssociateDataResponse;
                m_client.SendUserInformationResponse += Client_SendUserInformationResponse;
                m_client.CallInformationEvent += Client_CallInformationEvent;
                m_client.DeleteResponse += Client_DeleteResponse;
                m_client.PlaybackEvent += Client_PlaybackEvent;
                m_client.PlayResponse += Client_PlayResponse;
                m_client.PrivateDataEvent += Client_PrivateDataEvent;
                m_client.RecordingEvent += Client_RecordEvent;
                m_client.RecordResponse += Client_RecordResponse;
                m_client.ResumeResponse += Client_ResumeResponse;
                m_client.SuspendRecordingEvent += Client_SuspendRecordingEvent;
                m_client.SuspendRecordingResponse += Client_SuspendResponse;

                // Set after the subscriptions, so the client's verbose log lines go through
                // Client_Log into the plugin log.
                m_client.LogVerbose = true;
            }
            catch (Exception ex)
            {
                Log("DSApi.AddHandlers: " + ex.Message);
            }
        }

        /// <summary>
        /// Response handlers such as this one only log their name; call state changes come from the
        /// matching events instead.
        /// </summary>
        private void Client_AnswerCallResponse(XmlApiCommon.AnswerCallResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("AnswerCallResponse");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_AnswerCallResponse: " + ex.Message);
            }
        }

        private void Client_AssociateDataResponse(XmlApiCommon.AssociateDataResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("AssociateDataResponse");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_AssociateDataResponse: " + ex.Message);
            }
        }

        private void Client_ClearConnectionResponse(XmlApiCommon.ClearConnectionResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("ClearConnectionResponse");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_ClearConnectionResponse: " + ex.Message);
            }
        }

        /// <summary>
        /// The only handler that removes an entry from m_calls; the removed descriptor is still
        /// raised once more so the host sees its final Idle state.
        /// </summary>
        private void Client_CallClearedEvent(XmlApiCommon.CallClearedEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("CallClearedEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   clearedCall.callID = " + msg.clearedCall.callID);
                sb.AppendLine("   clearedCall.deviceID = " + msg.clearedCall.deviceID);
                // The @ prefix is needed because private is a C# keyword; if privateData is null
                // the exception reaches the catch before the call list is touched.
                sb.AppendLine("   privateData.keyNumber = " + msg.privateData.@private.keyNumber);
                sb.AppendLine("   cause = " + msg.cause.ToString());
                Log(sb.ToString());

                CallDescriptor cd = null;
                // Unlike FindCall, this match is case-sensitive: an entry stored as "Ab" is not
                // removed for a cleared ID "ab".
                for (int i = 0; i <= m_calls.Count - 1; i++)
                {
                    if (string.Compare(m_calls[i].CallID, msg.clearedCall.callID, false) == 0)
                    {
                        cd = m_calls[i];
                        // RemoveAt followed by break removes only the first match and stops before
                        // the shifted indexes could be misread.
                        m_calls.RemoveAt(i);
                        break;
                    }
                }

                // A cleared call ID that was never tracked raises no event.
                if (cd != null)
                {
                    cd.State = CallStates.Idle;
                    RaiseCallEvent(cd);
                }
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_CallClearedEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Only logs the message; it never creates or changes a call entry. userData, callingDevice
        /// and privateData are optional and tested for null, while device is read directly.
        /// </summary>
        private void Client_CallInformationEvent(XmlApiCommon.CallInformationEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("CallInformationEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   device = " + msg.device.deviceIdentifier);

                if (msg.userData != null)
                {
                    sb.AppendLine("   userData = " + msg.userData.Item);
                }

                if (msg.callingDevice != null)
                {
                    for (int i = 0; i <= msg.callingDevice.Count - 1; i++)
                    {
                        // callingDevice holds untyped items, so each one is cast to Device before
                        // its identifier is read.
                        XmlApiCommon.Device cd = (XmlApiCommon.Device)msg.callingDevice[i];
                        sb.AppendLine("   callingDevice = " + cd.deviceIdentifier);
                    }
                }

                if (msg.privateData != null)
                {
                    // Only privateData is null-checked; UserPrivate is read directly inside it.
                    if (msg.privateData.UserPrivate.callingDeviceInfo != null)
                    {
                        for (int i = 0; i <= msg.privateData.UserPrivate.callingDeviceInfo.Count - 1; i++)
                        {
                            XmlApiCommon.DeviceInfoListItem cdli = (XmlApiCommon.DeviceInfoListItem)msg.privateData.UserPrivate.callingDeviceInfo[i];
                            sb.AppendLine(string.Format("   callingDeviceInfo.ID = {0}, Kind = {1}", cdli.deviceID, cdli.deviceKind));
                        }
                    }

                    if (msg.privateData.UserPrivate.deviceInfoEx != null)
                    {
                        XmlApiCommon.DeviceInfo di = msg.privateData.UserPrivate.deviceInfoEx;
                        sb.AppendLine(string.Format("   deviceInfoEx.ID = {0}, Kind = {1}", di.deviceID, di.deviceKind));
                        sb.AppendLine(string.Format("      AddressType = {0}, Address = {1}", di.addressInfo.addressType, di.addressInfo.address));
                    }
                }

                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_CallInformationEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Marks the call Disconnected but keeps its entry; the later CallClearedEvent removes it
        /// and reports Idle.
        /// </summary>
        private void Client_ConnectionClearedEvent(XmlApiCommon.ConnectionClearedEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("ConnectionClearedEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   droppedConnection.callID = " + msg.droppedConnection.callID);
                sb.AppendLine("   droppedConnection.deviceID = " + msg.droppedConnection.deviceID);
                sb.AppendLine("   privateData.keyNumber = " + msg.privateData.@private.keyNumber);
                sb.AppendLine("   cause = " + msg.cause.ToString());
                Log(sb.ToString());
                // Look-up-or-create pattern shared by most event handlers: an unknown call ID gets
                // a new entry, added to m_calls before its state is set, with Outgoing direction
                // by default.
                CallDescriptor cd = FindCall(msg.droppedConnection.callID);
                if (cd == null)
                {
                    cd = new CallDescriptor();
                    cd.CallID = msg.droppedConnection.callID;
                    cd.Direct = Direction.Outgoing;
                    m_calls.Add(cd);
                }
                cd.State = CallStates.Disconnected;
                RaiseCallEvent(cd);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_ConnectionClearedEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Logs every conferenced connection, marks the primary old call Conferenced, then marks
        /// each tracked new connection. Example: primary "A" with new IDs "A" and "B" raises A
        /// once, because the second pass skips entries already Conferenced, and raises B only if B
        /// is tracked.
        /// </summary>
        private void Client_ConferencedEvent(XmlApiCommon.ConferencedEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("ConferencedEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   primaryOldCall.callID = " + msg.primaryOldCall.callID);
                sb.AppendLine("   primaryOldCall.deviceID = " + msg.primaryOldCall.deviceID);
                sb.AppendLine("   conferencingDevice.deviceIdentifier = " + msg.conferencingDevice.deviceIdentifier);
                sb.AppendLine("   addedParty.deviceIdentifier = " + msg.addedParty.deviceIdentifier);

                sb.AppendLine("   privateData.keyNumber = " + msg.privateData.@private.keyNumber);

                // conferenceConnections is iterated without a null test; a null list throws before
                // Log is reached, so only the error line is written and no state changes.
                foreach (XmlApiCommon.ConnectionListItem cli in msg.conferenceConnections)
                {
                    sb.AppendLine("   conferencedConnections.connectionListItem.newConnection.callID = " + cli.newConnection.callID);
                    sb.AppendLine("   conferencedConnections.connectionListItem.newConnection.deviceID = " + cli.newConnection.deviceID);
                    sb.AppendLine("   conferencedConnections.connectionListItem.oldConnection.callID = " + cli.oldConnection.callID);
                    sb.AppendLine("   conferencedConnections.connectionListItem.oldConnection.deviceID = " + cli.oldConnection.deviceID);
                    sb.AppendLine("   conferencedConnections.connectionListItem.newConnection.endpoint.deviceID = " + cli.endpoint.deviceID);

                    // A blank line separates items only when the list has more than one entry.
                    if (msg.conferenceConnections.Count > 1)
                    {
                        sb.AppendLine("");
                    }
                }

                sb.AppendLine("   cause = " + msg.cause.ToString());
                sb.AppendLine("   privateData.private.keyNumber = " + msg.privateData.@private.keyNumber);

                Log(sb.ToString());

                CallDescriptor cd = FindCall(msg.primaryOldCall.callID);
                if (cd == null)
                {
                    cd = new CallDescriptor();
                    cd.CallID = msg.primaryOldCall.callID;
                    cd.Direct = Direction.Outgoing;
                    m_calls.Add(cd);
                }

                cd.State = CallStates.Conferenced;
                RaiseCallEvent(cd);

                // Connections whose new call ID is not tracked are logged above but never added to
                // m_calls.
                foreach (XmlApiCommon.ConnectionListItem cli in msg.conferenceConnections)
                {
                    cd = FindCall(cli.newConnection.callID);
                    if ((cd != null) && (cd.State != CallStates.Conferenced))
                    {
                        cd.State = CallStates.Conferenced;
                        RaiseCallEvent(cd);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_ConferencedEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Logs the failed operation and private error code; no call entry is changed, so the host
        /// gets no call event for the failed request.
        /// </summary>
        private void Client_CSTAErrorCode(XmlApiCommon.CSTAErrorCode msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("CSTAErrorCode");
                sb.AppendLine("   operation = " + msg.operation);
                sb.AppendLine("   privateCode = " + msg.privateErrorCode);
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_CSTAErrorCode: " + ex.Message);
            }
        }

        private void Client_DeleteResponse(XmlApiCommon.DeleteMessageResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("DeleteMessageResponse");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_DeleteResponse: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Sets the call to Offering for incoming calls and Ringback for outgoing ones, after
        /// recording caller and called IDs.
        /// </summary>
        private void Client_DeliveredEvent(XmlApiCommon.DeliveredEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("DeliveredEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   connection.callID = " + msg.connection.callID);
                sb.AppendLine("   connection.deviceID = " + msg.connection.deviceID);
                sb.AppendLine("   alertingDevice.deviceIdentifier = " + msg.alertingDevice.deviceIdentifier);
                sb.AppendLine("   callingDevice.deviceIdentifier = " + msg.callingDevice.deviceIdentifier);
                sb.AppendLine("   calledDevice.deviceIdentifier = " + msg.calledDevice.deviceIdentifier);

                // The redirection device is logged only when it is a dialled number; other kinds
                // are left out of the log.
                if (msg.lastRedirectionDevice.ItemElementType == XmlApiCommon.LAST_REDIRECTION_DEVICE.numberDialed)
                {
                    sb.AppendLine("   lastRedirectionDevice = " + msg.lastRedirectionDevice.Item);
                }

                sb.AppendLine("   localConnectionInfo = " + msg.localConnectionInfo.ToString());
                sb.AppendLine("   cause = " + msg.cause.ToString());
                sb.AppendLine("   associatedCalledDevice.deviceIdentifier = " + msg.associatedCalledDevice.deviceIdentifier);
                sb.AppendLine("   networkCallingDevice.deviceIdentifier = " + msg.networkCallingDevice.deviceIdentifier);

                sb.AppendLine("   networkCalledDevice.deviceIdentifier = " + msg.networkCalledDevice.deviceIdentifier);
                sb.AppendLine("   associatedCallingDevice.deviceIdentifier = " + msg.associatedCallingDevice.deviceIdentifier);

                sb.AppendLine("   privateData.keyNumber = " + msg.privateData.@private.keyNumber);

                Log(sb.ToString());
                // Direction is decided only when the entry is created: cause newCall or recall
                // gives Incoming, any other cause Outgoing. An existing entry keeps its earlier
                // direction.
                CallDescriptor cd = FindCall(msg.connection.callID);
                if (cd == null)
                {
                    cd = new CallDescriptor();
                    cd.CallID = msg.connection.callID;
                    if (msg.cause == XmlApiCommon.CAUSE.newCall || msg.cause == XmlApiCommon.CAUSE.recall)
                    {
                        cd.Direct = Direction.Incoming;
                    }
                    else
                    {
                        cd.Direct = Direction.Outgoing;
                    }
                    m_calls.Add(cd);
                }
                // Caller and called IDs are overwritten on every DeliveredEvent, whatever the
                // direction.
                cd.CallerID = msg.callingDevice.deviceIdentifier;
                cd.CalledID = msg.calledDevice.deviceIdentifier;
                if (cd.Direct == Direction.Incoming)
                {
                    cd.State = CallStates.Offering;
                    if (!string.IsNullOrEmpty(msg.associatedCalledDevice.deviceIdentifier))
                    {
                        // Trunk is passed by out, so it is a field of CallDescriptor; TryParse
                        // writes 0 on failure, so an identifier such as "T5" overwrites any
                        // earlier trunk with 0.
                        int.TryParse(msg.associatedCalledDevice.deviceIdentifier, out cd.Trunk);
                    }
                }
                else
                {
                    cd.State = CallStates.Ringback;
                }
                RaiseCallEvent(cd);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_DeliveredEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Tells the host the link is down, carrying the last cross-reference ID; m_client and the
        /// call list are left unchanged.
        /// </summary>
        private void Client_Disconnected()
        {
            try
            {
                Log("Client disconnected");
                ConnectionStateArgs cse = new ConnectionStateArgs();
                cse.m_connected = false;
                cse.m_monitorId = m_crossRef;
                // Copying the delegate to a local first means an unsubscribe between the null test
                // and the call cannot leave a null to invoke.
                OnConnectionStateChangedEventHandler handler = OnConnectionStateChanged;
                if (handler != null)
                    handler(cse);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_Disconnected: " + ex.Message);
            }
        }

        private void Client_Error(XmlApiCommon.ERRORS err)
        {
            try
            {
                Log("Client_Error: " + err.ToString());

                // OTHER is ignored after logging; both socket errors shut the client down, and any
                // other value is only logged.
                switch (err)
                {
                    case XmlApiCommon.ERRORS.OTHER:
                        break;
                    case XmlApiCommon.ERRORS.CLIENT_SOCKET_ERROR:
                    case XmlApiCommon.ERRORS.SERVER_SOCKET_ERROR:
                        // m_client is not cleared here, so IsConnected then depends on the
                        // client's own Connected flag.
                        m_client.Shutdown();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Marks the call Connected with refreshed caller and called IDs, then records CONNECTED as
        /// the monitor status after the host has been notified.
        /// </summary>
        private void Client_EstablishedEvent(XmlApiCommon.EstablishedEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("EstablishedEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   establishedConnection.callID = " + msg.establishedConnection.callID);
                sb.AppendLine("   establishedConnection.deviceID = " + msg.establishedConnection.deviceID);
                sb.AppendLine("   answeringDevice.deviceIdentifier = " + msg.answeringDevice.deviceIdentifier);
                sb.AppendLine("   callingDevice.deviceIdentifier = " + msg.callingDevice.deviceIdentifier);
                sb.AppendLine("   calledDevice.deviceIdentifier = " + msg.calledDevice.deviceIdentifier);

                if (msg.lastRedirectionDevice.ItemElementType == XmlApiCommon.LAST_REDIRECTION_DEVICE.numberDialed)
                {
                    sb.AppendLine("   lastRedirectionDevice = " + msg.lastRedirectionDevice.Item);
                }

                sb.AppendLine("   localConnectionInfo = " + msg.localConnectionInfo.ToString());
                sb.AppendLine("   cause = " + msg.cause.ToString());
                sb.AppendLine("   associatedCallingDevice.deviceIdentifier = " + msg.associatedCallingDevice.deviceIdentifier);
                sb.AppendLine("   privateData.keyNumber = " + msg.privateData.@private.keyNumber);

                Log(sb.ToString());

                CallDescriptor cd = FindCall(msg.establishedConnection.callID);
                if (cd == null)
                {
                    cd = new CallDescriptor();
                    cd.CallID = msg.establishedConnection.callID;
                    cd.Direct = Direction.Outgoing;
                    m_calls.Add(cd);
                }

                cd.CalledID = msg.calledDevice.deviceIdentifier;
                cd.CallerID = msg.callingDevice.deviceIdentifier;
                cd.State = CallStates.Connected;
                RaiseCallEvent(cd);
                m_monStatus = XmlApiCommon.MONITOR_STATUS.CONNECTED;
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_EstablishedEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Marks the call Busy for every failure cause; the cause appears only in the log.
        /// </summary>
        private void Client_FailedEvent(XmlApiCommon.FailedEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("FailedEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   failedConnection.callID = " + msg.failedConnection.callID);
                sb.AppendLine("   failedConnection.deviceID = " + msg.failedConnection.deviceID);
                sb.AppendLine("   failingDevice.deviceIdentifier = " + msg.failingDevice.deviceIdentifier);
                sb.AppendLine("   callingDevice.deviceIdentifier = " + msg.callingDevice.deviceIdentifier);
                sb.AppendLine("   calledDevice.deviceIdentifier = " + msg.calledDevice.deviceIdentifier);
                // The redirection kind is always logged, with the dialled number appended only for
                // numberDialed, e.g. "numberDialed: 1234".
                string tempStr = msg.lastRedirectionDevice.ItemElementType.ToString();
                if (msg.lastRedirectionDevice.ItemElementType == XmlApiCommon.LAST_REDIRECTION_DEVICE.numberDialed)
                {
                    tempStr = tempStr + ": " + msg.lastRedirectionDevice.Item;
                }
                sb.AppendLine("   lastRedirectionDevice = " + tempStr);
                sb.AppendLine("   localConnectionInfo = " + msg.localConnectionInfo.ToString());
                sb.AppendLine("   cause = " + msg.cause.ToString());
                sb.AppendLine("   networkCallingDevice.deviceIdentifier = " + msg.networkCallingDevice.deviceIdentifier);
                sb.AppendLine("   networkCalledDevice.deviceIdentifier = " + msg.networkCalledDevice.deviceIdentifier);
                sb.AppendLine("   associatedCallingDevice.deviceIdentifier = " + msg.associatedCallingDevice.deviceIdentifier);
                sb.AppendLine("   privateData.private.keyNumber = " + msg.privateData.@private.keyNumber);

                Log(sb.ToString());
                CallDescriptor cd = FindCall(msg.failedConnection.callID);
                if (cd == null)
                {
                    cd = new CallDescriptor();
                    cd.CallID = msg.failedConnection.callID;
                    cd.Direct = Direction.Outgoing;
                    m_calls.Add(cd);
                }
                cd.CalledID = msg.calledDevice.deviceIdentifier;
                cd.CallerID = msg.callingDevice.deviceIdentifier;
                cd.State = CallStates.Busy;
                RaiseCallEvent(cd);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_FailedEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Marks the call OnHold; a held call first seen here is tracked as Outgoing by default.
        /// </summary>
        private void Client_HeldEvent(XmlApiCommon.HeldEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("HeldEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   heldConnection.callID = " + msg.heldConnection.callID);
                sb.AppendLine("   heldConnection.deviceID = " + msg.heldConnection.deviceID);
                sb.AppendLine("   privateData.keyNumber = " + msg.privateData.@private.keyNumber);
                sb.AppendLine("   cause = " + msg.cause.ToString());
                Log(sb.ToString());
                CallDescriptor cd = FindCall(msg.heldConnection.callID);
                if (cd == null)
                {
                    cd = new CallDescriptor();
                    cd.CallID = msg.heldConnection.callID;
                    cd.Direct = Direction.Outgoing;
                    m_calls.Add(cd);
                }
                cd.State = CallStates.OnHold;
                RaiseCallEvent(cd);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_HeldEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        private void Client_HoldCallResponse(XmlApiCommon.HoldCallResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("HoldCallResponse");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_HoldCallResponse: " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the client's own log lines into the plugin log, which AddHandlers makes
        /// verbose.
        /// </summary>
        private void Client_Log(string s)
        {
            try
            {
                Log(s);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_Log: " + ex.Message);
            }
        }

        /// <summary>
        /// Only logs the call ID and device the server assigned; the call entry itself is created
        /// by OriginatedEvent or a later event.
        /// </summary>
        private void Client_MakeCallResponse(XmlApiCommon.MakeCallResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("MakeCallResponse");
                sb.AppendLine("   callingDevice.callID = " + msg.callingDevice.callID);
                sb.AppendLine("   callingDevice.deviceID = " + msg.callingDevice.deviceID);
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_MakeCallResponse: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Stores the monitor cross-reference ID, sets the monitor status to ONHOOK and tells the
        /// host the link is up; this, not Start's return value, is what carries the monitor ID out.
        /// </summary>
        private void Client_MonitorStartResponse(XmlApiCommon.MonitorStartResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("MonitorStartResponse");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                Log(sb.ToString());
                m_monStatus = XmlApiCommon.MONITOR_STATUS.ONHOOK;

                m_crossRef = msg.monitorCrossRefID;
                ConnectionStateArgs cse = new ConnectionStateArgs();
                cse.m_connected = true;
                cse.m_monitorId = m_crossRef;
                OnConnectionStateChangedEventHandler handler = OnConnectionStateChanged;
                if (handler != null)
                    handler(cse);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_MonitorStartResponse: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Fills m_device, which the host commands pass to the server.
        /// </summary>
        private void Client_MonitorStatus(XmlApiCommon.MonitorStatus msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("MonitorStatus");
                sb.AppendLine("   monitorObject.deviceObject = " + msg.monitorObject.deviceObject);
                // An empty deviceObject keeps the device from an earlier status message rather
                // than clearing it.
                if (!string.IsNullOrEmpty(msg.monitorObject.deviceObject))
                {
                    m_device = msg.monitorObject.deviceObject;
                }
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_MonitorStatus: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Marks the call Proceeding and records the trunk from the network interface used; a
        /// non-numeric identifier sets Trunk to 0 through TryParse.
        /// </summary>
        private void Client_NetworkReachedEvent(XmlApiCommon.NetworkReachedEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("NetworkReachedEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   outboundConnection.callID = " + msg.outboundConnection.callID);
                sb.AppendLine("   outboundConnection.deviceID = " + msg.outboundConnection.deviceID);
                sb.AppendLine("   networkInterfaceUsed.deviceIdentifier = " + msg.networkInterfaceUsed.deviceIdentifier);
                sb.AppendLine("   callingDevice.deviceIdentifier = " + msg.callingDevice.deviceIdentifier);
                sb.AppendLine("   calledDevice.deviceIdentifier = " + msg.calledDevice.deviceIdentifier);
                if (msg.lastRedirectionDevice.ItemElementType == XmlApiCommon.LAST_REDIRECTION_DEVICE.numberDialed)
                {
                    sb.AppendLine("   lastRedirectionDevice = " + msg.lastRedirectionDevice.Item);
                }
                sb.AppendLine("   privateData.keyNumber = " + msg.privateData.@private.keyNumber);
                sb.AppendLine("   cause = " + msg.cause.ToString());

                Log(sb.ToString());
                CallDescriptor cd = FindCall(msg.outboundConnection.callID);
                if (cd == null)
                {
                    cd = new CallDescriptor();
                    cd.CallID = msg.outboundConnection.callID;
                    cd.Direct = Direction.Outgoing;
                    m_calls.Add(cd);
                }
                cd.CalledID = msg.calledDevice.deviceIdentifier;
                cd.CallerID = msg.callingDevice.deviceIdentifier;
                if (!string.IsNullOrEmpty(msg.networkInterfaceUsed.deviceIdentifier))
                {
                    int.TryParse(msg.networkInterfaceUsed.deviceIdentifier, out cd.Trunk);
                }
                cd.State = CallStates.Proceeding;
                RaiseCallEvent(cd);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_NetworkReachedEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Unlike the other events, this one sets Outgoing direction even on an existing entry,
        /// then marks the call Dialtone.
        /// </summary>
        private void Client_OriginatedEvent(XmlApiCommon.OriginatedEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("OriginatedEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   originatedConnection.callID = " + msg.originatedConnection.callID);
                sb.AppendLine("   originatedConnection.deviceID = " + msg.originatedConnection.deviceID);
                sb.AppendLine("   callingDevice.deviceIdentifier = " + msg.callingDevice.deviceIdentifier);
                sb.AppendLine("   calledDevice.deviceIdentifier = " + msg.calledDevice.deviceIdentifier);
                sb.AppendLine("   localConnectionInfo = " + msg.localConnectionInfo.ToString());
                sb.AppendLine("   privateData.keyNumber = " + msg.privateData.@private.keyNumber);
                sb.AppendLine("   cause = " + msg.cause.ToString());
                Log(sb.ToString());

                CallDescriptor cd = FindCall(msg.originatedConnection.callID);
                if (cd == null)
                {
                    cd = new CallDescriptor();
                    cd.CallID = msg.originatedConnection.callID;
                    m_calls.Add(cd);
                }
                cd.CalledID = msg.calledDevice.deviceIdentifier;
                cd.CallerID = msg.callingDevice.deviceIdentifier;
                cd.Direct = Direction.Outgoing;
                cd.State = CallStates.Dialtone;
                RaiseCallEvent(cd);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_OriginatedEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Only logs the playback connection; call entries are untouched.
        /// </summary>
        private void Client_PlaybackEvent(XmlApiCommon.PlayMessageEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("Playback");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   connection.callID = " + msg.connection.callID);
                sb.AppendLine("   Connection.deviceID = " + msg.connection.deviceID);
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_PlaybackEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Logged only; playback progress arrives through PlaybackEvent.
        /// </summary>
        private void Client_PlayResponse(XmlApiCommon.PlayMessageResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("PlayMessageResponse");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_PlayResponse: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads the deleted-message details through DeleteInfo without null checks; a message
        /// without them ends in the catch with only the error logged. The cause is cast to int so
        /// the log shows its number.
        /// </summary>
        private void Client_PrivateDataEvent(XmlApiCommon.PrivateEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("PrivateDataEvent");
                sb.AppendLine("    Message = " + msg.privateData.DeleteInfo.deletedEvent.message);
                sb.AppendLine("    Folder = " + msg.privateData.DeleteInfo.deletedEvent.folderPath);
                sb.AppendLine("    Cause = " + ((int)msg.privateData.DeleteInfo.deletedEvent.cause).ToString());
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_PrivateDataEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Logs the recording and, when the server reports a different folder, switches m_recFolder
        /// to it and rebuilds the recording list.
        /// </summary>
        private void Client_RecordEvent(XmlApiCommon.RecordEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("RecordEvent");
                sb.AppendLine("    Message = " + msg.message);
                sb.AppendLine("    Folder = " + msg.privateData.Folder.folderPath);
                sb.AppendLine("    Track = " + msg.privateData.Folder.recordingTrackNumber);
                Log(sb.ToString());
                // The comparison ignores case, so "C:\Rec" and "c:\rec" count as the same folder
                // and cause no reload.
                if (string.Compare(msg.privateData.Folder.folderPath, m_recFolder, true) != 0)
                {
                    m_recFolder = msg.privateData.Folder.folderPath;
                    // A missing folder makes LoadRecordings throw into the catch below after
                    // m_recFolder has already changed and the list has been cleared.
                    LoadRecordings();
                }
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_RecordEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        private void Client_RecordResponse(XmlApiCommon.RecordMessageResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("RecordMessageResponse");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_RecordResponse: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Logged only; no recording state is kept here.
        /// </summary>
        private void Client_ResumeResponse(XmlApiCommon.ResumeResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("ResumeResponse");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_ResumeResponse: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Logged only; the call turns Connected when RetrievedEvent arrives.
        /// </summary>
        private void Client_RetrieveCallResponse(XmlApiCommon.RetrieveCallResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("RetrieveCallResponse");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_RetrieveCallResponse: " + ex.Message);
            }
        }

        /// <summary>
        /// Marks the call Connected again after hold; the caller ID is taken from the retrieving
        /// device, since this message carries no calling device.
        /// </summary>
        private void Client_RetrievedEvent(XmlApiCommon.RetrievedEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("RetrievedEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   retrievedConnection.callID = " + msg.retrievedConnection.callID);
                sb.AppendLine("   retrievedConnection.deviceID = " + msg.retrievedConnection.deviceID);
                sb.AppendLine("   retrievingDevice.deviceIdentifier = " + msg.retrievingDevice.deviceIdentifier);
                sb.AppendLine("   calledDevice.deviceIdentifier = " + msg.calledDevice.deviceIdentifier);
                sb.AppendLine("   localConnectionInfo = " + msg.localConnectionInfo.ToString());
                sb.AppendLine("   cause = " + msg.cause.ToString());
                sb.AppendLine("   privateData.private.keyNumber = " + msg.privateData.@private.keyNumber);
                Log(sb.ToString());

                CallDescriptor cd = FindCall(msg.retrievedConnection.callID);
                if (cd == null)
                {
                    cd = new CallDescriptor();
                    cd.CallID = msg.retrievedConnection.callID;
                    cd.Direct = Direction.Outgoing;
                    m_calls.Add(cd);
                }
                cd.CalledID = msg.calledDevice.deviceIdentifier;
                cd.CallerID = msg.retrievingDevice.deviceIdentifier;
                cd.State = CallStates.Connected;
                RaiseCallEvent(cd);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_RetrievedEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Logged only; the trailing colon has no value after it.
        /// </summary>
        private void Client_SendUserInformationResponse(XmlApiCommon.SendUserInformationResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("SendUserInformationResponse: ");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_SendUserInformationResponse: " + ex.Message);
            }
        }

        /// <summary>
        /// Clears m_client so IsConnected turns false and host commands become no-ops, then tells
        /// the host the link is down; handlers are not detached here.
        /// </summary>
        private void Client_Shutdown()
        {
            try
            {
                Log("Client_Shutdown");
                m_client = null;
                ConnectionStateArgs cse = new ConnectionStateArgs();
                cse.m_connected = false;
                cse.m_monitorId = m_crossRef;
                OnConnectionStateChangedEventHandler handler = OnConnectionStateChanged;
                if (handler != null)
                    handler(cse);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_Shutdown: " + ex.Message);
            }
        }

        /// <summary>
        /// Logs the transferred call's ID and device; the call's state is changed only by
        /// TransferredEvent.
        /// </summary>
        private void Client_SingleStepTransferCallResponse(XmlApiCommon.SingleStepTransferCallResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("SingleStepTransferCallResponse");
                sb.AppendLine("   transferredCall.callID = " + msg.transferredCall.callID);
                sb.AppendLine("   transferredCall.deviceID = " + msg.transferredCall.deviceID);
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_SingleStepTransferCallResponse: " + ex.Message);
            }
        }

        /// <summary>
        /// Logs the suspend cause as a number with the folder and track; the recording list is not
        /// reloaded.
        /// </summary>
        private void Client_SuspendRecordingEvent(XmlApiCommon.SuspendRecordEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("SuspendRecordingEvent");
                sb.AppendLine("    cause = " + ((int)msg.cause).ToString());
                sb.AppendLine("    Folder = " + msg.privateData.Folder.folderPath);
                sb.AppendLine("    Track = " + msg.privateData.Folder.recordingTrackNumber);
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_SuspendRecordingEvent: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Logged only.
        /// </summary>
        private void Client_SuspendResponse(XmlApiCommon.SuspendResponse msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("SuspendResponse");
                Log(sb.ToString());
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_SuspendResponse: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Marks the primary old call Disconnected and keeps its entry; the new connections listed
        /// in the message are logged but never tracked.
        /// </summary>
        private void Client_TransferredEvent(XmlApiCommon.TransferredEvent msg)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("TransferredEvent");
                sb.AppendLine("   monitorCrossRefID = " + msg.monitorCrossRefID);
                sb.AppendLine("   primaryOldCall.callID = " + msg.primaryOldCall.callID);
                sb.AppendLine("   primaryOldCall.deviceID = " + msg.primaryOldCall.deviceID);
                sb.AppendLine("   transferringDevice.deviceIdentifier = " + msg.transferringDevice.deviceIdentifier);
                sb.AppendLine("   transferredToDevice.deviceIdentifier = " + msg.transferredToDevice.deviceIdentifier);

                foreach (XmlApiCommon.ConnectionListItem cli in msg.transferredConnections)
                {
                    sb.AppendLine("   transferredConnections.connectionListItem.newConnection.callID = " + cli.newConnection.callID);
                    sb.AppendLine("   transferredConnections.connectionListItem.newConnection.deviceID = " + cli.newConnection.deviceID);
                    sb.AppendLine("   transferredConnections.connectionListItem.oldConnection.callID = " + cli.oldConnection.callID);
                    sb.AppendLine("   transferredConnections.connectionListItem.oldConnection.deviceID = " + cli.oldConnection.deviceID);
                    sb.AppendLine("   transferredConnections.connectionListItem.newConnection.endpoint.deviceID = " + cli.endpoint.deviceID);
                    // As in ConferencedEvent, a blank line separates items only when there is more
                    // than one.
                    if (msg.transferredConnections.Count > 1)
                    {
                        sb.AppendLine("");
                    }
                }

                sb.AppendLine("   cause = " + msg.cause.ToString());
                sb.AppendLine("   privateData.private.keyNumber = " + msg.privateData.@private.keyNumber);

                Log(sb.ToString());

                CallDescriptor cd = FindCall(msg.primaryOldCall.callID);
                if (cd == null)
                {
                    cd = new CallDescriptor();
                    cd.CallID = msg.primaryOldCall.callID;
                    cd.Direct = Direction.Outgoing;
                    m_calls.Add(cd);
                }

                cd.State = CallStates.Disconnected;
                RaiseCallEvent(cd);
            }
            catch (Exception ex)
            {
                Log("DSApi.Client_TransferredEvent: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Copies a descriptor into a new CallEventArgs and hands it to the host; exceptions thrown
        /// by the host's handler are caught and logged, so the calling event handler still
        /// completes.
        /// </summary>
        private void RaiseCallEvent(CallDescriptor cd)
        {
            try
            {
                CallEventArgs e = new CallEventArgs();
                e.m_handle = cd.CallID;
                e.m_clid = cd.CallerID;
                e.m_calledID = cd.CalledID;
                // m_outbound is true only for Outgoing; any other direction value reads as
                // inbound.
                e.m_outbound = cd.Direct == Direction.Outgoing;
                e.m_state = cd.State;
                // Trunk and the state are also sent as text, e.g. a state of OnHold gives m_status
                // "OnHold".
                e.m_trunk = cd.Trunk.ToString();
                e.m_status = cd.State.ToString();
                // ChangeTime is formatted with the current culture's default date and time format.
                e.m_time = cd.ChangeTime.ToString();
                OnCallEventEventHandler handler = OnCallEvent;
                if (handler != null)
                    handler(e);
            }
            catch (Exception ex)
            {
                Log("DSApi.RaiseCallEvent Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Appends one timestamped line to a per-user log file, opening and closing it on each
        /// call; every error is swallowed so logging can never throw into its callers.
        /// </summary>
        private void Log(string s)
        {
            try
            {
                // Uses the roaming per-user folder, so each Windows user has a separate log,
                // unlike the shared INI folder Start reads.
                string pluginFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                pluginFile = Path.Combine(pluginFile, "CrmPlugin");
                if (!Directory.Exists(pluginFile))
                {
                    Directory.CreateDirectory(pluginFile);
                }
                pluginFile = Path.Combine(pluginFile, "PluginLog.txt");

                if (File.Exists(pluginFile))
                {
                    FileInfo f = new FileInfo(pluginFile);
                    // Once the file exceeds 16 MiB (16,777,216 bytes) it is deleted and the append
                    // below starts a new file, so no older entries are kept.
                    if (f.Length > (1024L * 1024 * 16))
                    {
                        File.Delete(pluginFile);
                    }
                }

                // The long time format has no date, and messages built with AppendLine already end
                // in a newline, so those entries are followed by a blank line.
                string str = string.Format("{0} {1} {2}", DateTime.Now.ToLongTimeString(), s, "\r\n");
                System.IO.File.AppendAllText(pluginFile, str);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Detaches the listed handlers from m_client; Shutdown calls it after m_client.Shutdown
        /// and before dropping the reference, and any failure is only logged.
        /// </summary>
        private void RemoveHandlers()
        {
            try
            {
                m_client.DeliveredEvent -= Client_DeliveredEvent;

                m_client.DisconnectedEvent -= Client_Disconnected;

                m_client.ErrorEvent -= Client_Error;
                m_client.EstablishedEvent -= Client_EstablishedEvent;

                m_client.MakeCallResponse -= Client_MakeCallResponse;
                m_client.LogEvent -= Client_Log;

                m_client.MonitorStartResponse -= Client_MonitorStartResponse;
                m_client.MonitorStatus -= Client_MonitorStatus;

                m_client.NetworkReachedEvent -= Client_NetworkReachedEvent;

                m_client.OriginatedEvent -= Client_OriginatedEvent;

                m_client.ShutdownEvent -= Client_Shutdown;

                m_client.AssociateDataResponse -= Client_AssociateDataResponse;
                m_client.SendUserInformationResponse -= Client_SendUserInformationResponse;
                m_client.CallInformationEvent -= Client_CallInformationEvent;
                m_client.DeleteResponse -= Client_DeleteResponse;
                m_client.PlaybackEvent -= Client_PlaybackEvent;
                m_client.PlayResponse -= Client_PlayResponse;
                m_client.PrivateDataEvent -= Client_PrivateDataEvent;
                m_client.RecordingEvent -= Client_RecordEvent;
                m_client.RecordResponse -= Client_RecordResponse;
                m_client.ResumeResponse -= Client_ResumeResponse;
                m_client.SuspendRecordingEvent -= Client_SuspendRecordingEvent;
                m_client.SuspendRecordingResponse -= Client_SuspendResponse;
            }
            catch (Exception ex)
            {
                Log("DSApi.RemoveHandlers: " + ex.Message);
            }
        }

        /// <summary>
        /// Linear search returning the first entry whose ID matches ignoring case, or null; e.g.
        /// "abc" finds an entry stored as "ABC". It needs m_calls, which Start creates before any
        /// handler is attached.
        /// </summary>
        private CallDescriptor FindCall(string id)
        {
            CallDescriptor cd = null;

            for (int i = 0; i <= m_calls.Count - 1; i++)
            {
                if (string.Compare(id, m_calls[i].CallID, true) == 0)
                {
                    cd = m_calls[i];
                    break;
                }
            }

            return cd;
        }

        /// <summary>
        /// Clears the list first, so it holds only the current folder's contents. GetFiles with a
        /// pattern searches the top directory only. It throws DirectoryNotFoundException when the
        /// folder does not exist; its callers, Start and Client_RecordEvent, log it.
        /// </summary>
        private void LoadRecordings()
        {
            // Constructing DirectoryInfo does not touch the disk; a missing folder first shows up
            // at GetFiles.
            DirectoryInfo dir = new DirectoryInfo(m_recFolder);
            m_recordings.Clear();
            // The list is already cleared at this point, so a GetFiles failure leaves it empty.
            FileInfo[] recs = dir.GetFiles("*.wav");
            for (int i = 0; i <= recs.Length - 1; i++)
            {
                m_recordings.Add(recs[i].Name);
            }
        }
    }
}
