/*
 * Runs a TCP listener that accepts up to eight clients, finds the boundaries of the XML documents
 * each client streams in, deserializes them into XmlApiCommon message classes and raises one typed
 * event per message; it also serializes outgoing objects to a chosen client. The constructor posts
 * BeginAccept. OnClientConnect registers each socket under a new GUID and calls WaitForData, whose
 * OnDataReceived callback appends bytes to that client's ClientData buffer and loops through
 * ParseMessage, FindType and SendEvent. All per-client state lives in the synchronized
 * m_ClientList, shared by the thread-pool callbacks, SendMsg and ShutdownHandler. Shutdown sets
 * shuttingDown so that callbacks failing on the closed sockets stay quiet.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using static BranoTia.XmlApiCommon;
using Microsoft.VisualBasic.CompilerServices;
using System.Xml;

namespace BranoTia
{
    /// <summary>
    /// Subscribe to the events before clients connect: each raise is skipped while its delegate
    /// field is still null.
    /// </summary>
    public class XmlApiServer
    {
        /// <summary>
        /// Ceiling on m_ClientList.Count. OnClientConnect stops posting BeginAccept once the count
        /// reaches 8, and the removal paths post it again only when a drop brings the count back to
        /// exactly 7.
        /// </summary>
        private const int MAX_CLIENTS = 8;
        private System.Net.Sockets.NetworkStream m_networkStream;
        private System.IO.StreamWriter m_streamWriter;
        /// <summary>
        /// Closed by ShutdownHandler, which makes a pending EndAccept throw ObjectDisposedException
        /// inside OnClientConnect.
        /// </summary>
        private System.Net.Sockets.Socket m_mainSocket; // server listener socket
        /// <summary>
        /// Keys are GUID strings created in OnClientConnect, and values are XmlApiCommon.ClientData
        /// objects holding the worker socket and the parse state. The constructor wraps the table
        /// with Hashtable.Synchronized because the accept, receive and send paths use it from
        /// different threads.
        /// </summary>
        private System.Collections.Hashtable m_ClientList; // collection used to store multiple client sockets

        /// <summary>
        /// Receive callback passed to every BeginReceive. WaitForData creates it on first use and
        /// reuses that one delegate afterwards.
        /// </summary>
        public AsyncCallback pfnWorkerCallBack;
        private UTF8Encoding encoder;

        public delegate void ShutdownEventEventHandler();

        /// <summary>
        /// Backing multicast delegate for the event below. Every event in this class follows the
        /// same pattern: the raising code reads the private field directly and checks it for null
        /// first, because it stays null until something subscribes.
        /// </summary>
        private ShutdownEventEventHandler ShutdownEventEvent;

        /// <summary>
        /// Raised once, at the end of ShutdownHandler, on the thread that ran the asynchronous
        /// shutdown, after every socket is closed and the client table is cleared.
        /// </summary>
        public event ShutdownEventEventHandler ShutdownEvent
        {
            // MethodImplOptions.Synchronized makes add and remove lock on the instance, so
            // concurrent subscribe and unsubscribe calls cannot lose a handler while
            // Delegate.Combine or Delegate.Remove builds the replacement delegate.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                ShutdownEventEvent = (ShutdownEventEventHandler)System.Delegate.Combine(ShutdownEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                ShutdownEventEvent = (ShutdownEventEventHandler)System.Delegate.Remove(ShutdownEventEvent, value);
            }
        }

        /// <summary>
        /// Handler signature for RxEvent: msg is the deserialized object typed as object, and
        /// clientID is the GUID key of the connection that sent it.
        /// </summary>
        public delegate void RxEventEventHandler(object msg, string clientID);

        private RxEventEventHandler RxEventEvent;

        /// <summary>
        /// Raised by SendEvent for every successfully deserialized message, before the typed event
        /// for its class, so one handler can observe all traffic.
        /// </summary>
        public event RxEventEventHandler RxEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                RxEventEvent = (RxEventEventHandler)System.Delegate.Combine(RxEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                RxEventEvent = (RxEventEventHandler)System.Delegate.Remove(RxEventEvent, value);
            }
        }

        public delegate void LogEventEventHandler(string s);

        private LogEventEventHandler LogEventEvent;

        /// <summary>
        /// Receives every diagnostic string the server produces through Log. If a handler throws,
        /// Log swallows the exception and raises ErrorEvent with OTHER instead.
        /// </summary>
        public event LogEventEventHandler LogEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                LogEventEvent = (LogEventEventHandler)System.Delegate.Combine(LogEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                LogEventEvent = (LogEventEventHandler)System.Delegate.Remove(LogEventEvent, value);
            }
        }

        /// <summary>
        /// Handlers get only an XmlApiCommon.ERRORS value, not the exception; the text of the
        /// exception goes only to LogEvent.
        /// </summary>
        public delegate void ErrorEventEventHandler(XmlApiCommon.ERRORS err);

        private ErrorEventEventHandler ErrorEventEvent;

        /// <summary>
        /// Raised with SERVER_SOCKET_ERROR for accept and send failures, CLIENT_DISCONNECTED for
        /// receives on a closed socket and for WaitForData failures that are not SocketExceptions,
        /// and OTHER for unexpected receive failures and throwing log handlers.
        /// </summary>
        public event ErrorEventEventHandler ErrorEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                ErrorEventEvent = (ErrorEventEventHandler)System.Delegate.Combine(ErrorEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                ErrorEventEvent = (ErrorEventEventHandler)System.Delegate.Remove(ErrorEventEvent, value);
            }
        }

        public delegate void ClientAddedEventEventHandler(string clientID);

        private ClientAddedEventEventHandler ClientAddedEventEvent;

        /// <summary>
        /// Raised in OnClientConnect after the socket is stored in m_ClientList and before its
        /// first receive is posted, so SendMsg to this ID already works inside the handler.
        /// </summary>
        public event ClientAddedEventEventHandler ClientAddedEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                ClientAddedEventEvent = (ClientAddedEventEventHandler)System.Delegate.Combine(ClientAddedEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                ClientAddedEventEvent = (ClientAddedEventEventHandler)System.Delegate.Remove(ClientAddedEventEvent, value);
            }
        }

        public delegate void ClientRemovedEventEventHandler(string clientID);

        private ClientRemovedEventEventHandler ClientRemovedEventEvent;

        /// <summary>
        /// Raised after the entry has left m_ClientList, so SendMsg to that ID returns false from
        /// then on. It is not raised for the clients that ShutdownHandler drops.
        /// </summary>
        public event ClientRemovedEventEventHandler ClientRemovedEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                ClientRemovedEventEvent = (ClientRemovedEventEventHandler)System.Delegate.Combine(ClientRemovedEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                ClientRemovedEventEvent = (ClientRemovedEventEventHandler)System.Delegate.Remove(ClientRemovedEventEvent, value);
            }
        }

        public delegate void AnswerCallEventEventHandler(XmlApiCommon.AnswerCall msg, string clientID);

        private AnswerCallEventEventHandler AnswerCallEventEvent;

        /// <summary>
        /// The typed message events from here on are raised by SendEvent right after RxEvent. Each
        /// matches exactly one class that FindType can return and carries the sender's GUID key.
        /// </summary>
        public event AnswerCallEventEventHandler AnswerCallEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                AnswerCallEventEvent = (AnswerCallEventEventHandler)System.Delegate.Combine(AnswerCallEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                AnswerCallEventEvent = (AnswerCallEventEventHandler)System.Delegate.Remove(AnswerCallEventEvent, value);
            }
        }

        public delegate void AssociateDataEventEventHandler(XmlApiCommon.AssociateData msg, string clientID);

        private AssociateDataEventEventHandler AssociateDataEventEvent;

        public event AssociateDataEventEventHandler AssociateDataEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                AssociateDataEventEvent = (AssociateDataEventEventHandler)System.Delegate.Combine(AssociateDataEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                AssociateDataEventEvent = (AssociateDataEventEventHandler)System.Delegate.Remove(AssociateDataEventEvent, value);
            }
        }

        public delegate void ClearConnectionEventEventHandler(XmlApiCommon.ClearConnection msg, string clientID);

        private ClearConnectionEventEventHandler ClearConnectionEventEvent;

        public event ClearConnectionEventEventHandler ClearConnectionEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                ClearConnectionEventEvent = (ClearConnectionEventEventHandler)System.Delegate.Combine(ClearConnectionEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                ClearConnectionEventEvent = (ClearConnectionEventEventHandler)System.Delegate.Remove(ClearConnectionEventEvent, value);
            }
        }

        public delegate void DeflectCallEventEventHandler(XmlApiCommon.DeflectCall msg, string clientID);

        private DeflectCallEventEventHandler DeflectCallEventEvent;

        public event DeflectCallEventEventHandler DeflectCallEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                DeflectCallEventEvent = (DeflectCallEventEventHandler)System.Delegate.Combine(DeflectCallEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                DeflectCallEventEvent = (DeflectCallEventEventHandler)System.Delegate.Remove(DeflectCallEventEvent, value);
            }
        }

        public delegate void DeleteMessageEventEventHandler(XmlApiCommon.DeleteMessage msg, string clientID);

        private DeleteMessageEventEventHandler DeleteMessageEventEvent;

        public event DeleteMessageEventEventHandler DeleteMessageEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                DeleteMessageEventEvent = (DeleteMessageEventEventHandler)System.Delegate.Combine(DeleteMessageEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                DeleteMessageEventEvent = (DeleteMessageEventEventHandler)System.Delegate.Remove(DeleteMessageEventEvent, value);
            }
        }

        public delegate void DialDigitsEventEventHandler(XmlApiCommon.DialDigits msg, string clientID);

        private DialDigitsEventEventHandler DialDigitsEventEvent;

        public event DialDigitsEventEventHandler DialDigitsEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                DialDigitsEventEvent = (DialDigitsEventEventHandler)System.Delegate.Combine(DialDigitsEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                DialDigitsEventEvent = (DialDigitsEventEventHandler)System.Delegate.Remove(DialDigitsEventEvent, value);
            }
        }

        public delegate void HoldCallEventEventHandler(XmlApiCommon.HoldCall msg, string clientID);

        private HoldCallEventEventHandler HoldCallEventEvent;

        public event HoldCallEventEventHandler HoldCallEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                HoldCallEventEvent = (HoldCallEventEventHandler)System.Delegate.Combine(HoldCallEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                HoldCallEventEvent = (HoldCallEventEventHandler)System.Delegate.Remove(HoldCallEventEvent, value);
            }
        }

        public delegate void MakeCallEventEventHandler(XmlApiCommon.MakeCall msg, string clientID);

        private MakeCallEventEventHandler MakeCallEventEvent;

        public event MakeCallEventEventHandler MakeCallEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                MakeCallEventEvent = (MakeCallEventEventHandler)System.Delegate.Combine(MakeCallEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                MakeCallEventEvent = (MakeCallEventEventHandler)System.Delegate.Remove(MakeCallEventEvent, value);
            }
        }

        public delegate void MonitorStartEventEventHandler(XmlApiCommon.MonitorStart msg, string clientID);

        private MonitorStartEventEventHandler MonitorStartEventEvent;

        public event MonitorStartEventEventHandler MonitorStartEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                MonitorStartEventEvent = (MonitorStartEventEventHandler)System.Delegate.Combine(MonitorStartEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                MonitorStartEventEvent = (MonitorStartEventEventHandler)System.Delegate.Remove(MonitorStartEventEvent, value);
            }
        }

        public delegate void MonitorStopEventEventHandler(XmlApiCommon.MonitorStop msg, string clientID);

        private MonitorStopEventEventHandler MonitorStopEventEvent;

        public event MonitorStopEventEventHandler MonitorStopEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                MonitorStopEventEvent = (MonitorStopEventEventHandler)System.Delegate.Combine(MonitorStopEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                MonitorStopEventEvent = (MonitorStopEventEventHandler)System.Delegate.Remove(MonitorStopEventEvent, value);
            }
        }

        public delegate void PlayMessageEventEventHandler(XmlApiCommon.PlayMessage msg, string clientID);

        private PlayMessageEventEventHandler PlayMessageEventEvent;

        public event PlayMessageEventEventHandler PlayMessageEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                PlayMessageEventEvent = (PlayMessageEventEventHandler)System.Delegate.Combine(PlayMessageEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                PlayMessageEventEvent = (PlayMessageEventEventHandler)System.Delegate.Remove(PlayMessageEventEvent, value);
            }
        }

        public delegate void RecordMessageEventEventHandler(XmlApiCommon.RecordMessage msg, string clientID);

        private RecordMessageEventEventHandler RecordMessageEventEvent;

        public event RecordMessageEventEventHandler RecordMessageEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                RecordMessageEventEvent = (RecordMessageEventEventHandler)System.Delegate.Combine(RecordMessageEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                RecordMessageEventEvent = (RecordMessageEventEventHandler)System.Delegate.Remove(RecordMessageEventEvent, value);
            }
        }

        public delegate void RetrieveCallEventEventHandler(XmlApiCommon.RetrieveCall msg, string clientID);

        private RetrieveCallEventEventHandler RetrieveCallEventEvent;

        public event RetrieveCallEventEventHandler RetrieveCallEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                RetrieveCallEventEvent = (RetrieveCallEventEventHandler)System.Delegate.Combine(RetrieveCallEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                RetrieveCallEventEvent = (RetrieveCallEventEventHandler)System.Delegate.Remove(RetrieveCallEventEvent, value);
            }
        }

        public delegate void ResumeRecordingEventEventHandler(XmlApiCommon.ResumeRecording msg, string clientID);

        private ResumeRecordingEventEventHandler ResumeRecordingEventEvent;

        public event ResumeRecordingEventEventHandler ResumeRecordingEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                ResumeRecordingEventEvent = (ResumeRecordingEventEventHandler)System.Delegate.Combine(ResumeRecordingEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                ResumeRecordingEventEvent = (ResumeRecordingEventEventHandler)System.Delegate.Remove(ResumeRecordingEventEvent, value);
            }
        }

        public delegate void SuspendRecordingEventEventHandler(XmlApiCommon.SuspendRecording msg, string clientID);

        private SuspendRecordingEventEventHandler SuspendRecordingEventEvent;

        public event SuspendRecordingEventEventHandler SuspendRecordingEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                SuspendRecordingEventEvent = (SuspendRecordingEventEventHandler)System.Delegate.Combine(SuspendRecordingEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                SuspendRecordingEventEvent = (SuspendRecordingEventEventHandler)System.Delegate.Remove(SuspendRecordingEventEvent, value);
            }
        }

        /// <summary>
        /// Unlike the other message events, this one carries only the CallInformationEvent and no
        /// client ID, so a handler cannot tell which connection sent it.
        /// </summary>
        public delegate void ReceiveUserInformationEventEventHandler(CallInformationEvent msg);

        private ReceiveUserInformationEventEventHandler ReceiveUserInformationEventEvent;

        public event ReceiveUserInformationEventEventHandler ReceiveUserInformationEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                ReceiveUserInformationEventEvent = (ReceiveUserInformationEventEventHandler)System.Delegate.Combine(ReceiveUserInformationEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                ReceiveUserInformationEventEvent = (ReceiveUserInformationEventEventHandler)System.Delegate.Remove(ReceiveUserInformationEventEvent, value);
            }
        }

        public delegate void SendUserInformationEventEventHandler(XmlApiCommon.SendUserInformation msg, string clientID);

        private SendUserInformationEventEventHandler SendUserInformationEventEvent;

        public event SendUserInformationEventEventHandler SendUserInformationEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                this.SendUserInformationEventEvent = (SendUserInformationEventEventHandler)System.Delegate.Combine(this.SendUserInformationEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                this.SendUserInformationEventEvent = (SendUserInformationEventEventHandler)System.Delegate.Remove(this.SendUserInformationEventEvent, value);
            }
        }

        public delegate void SingleStepConferenceCallEventEventHandler(XmlApiCommon.SingleStepConferenceCall msg, string clientID);

        private SingleStepConferenceCallEventEventHandler SingleStepConferenceCallEventEvent;

        public event SingleStepConferenceCallEventEventHandler SingleStepConferenceCallEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                this.SingleStepConferenceCallEventEvent = (SingleStepConferenceCallEventEventHandler)System.Delegate.Combine(this.SingleStepConferenceCallEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                this.SingleStepConferenceCallEventEvent = (SingleStepConferenceCallEventEventHandler)System.Delegate.Remove(this.SingleStepConferenceCallEventEvent, value);
            }
        }

        public delegate void SingleStepTransferCallEventEventHandler(XmlApiCommon.SingleStepTransferCall msg, string clientID);

        private SingleStepTransferCallEventEventHandler SingleStepTransferCallEventEvent;

        public event SingleStepTransferCallEventEventHandler SingleStepTransferCallEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                this.SingleStepTransferCallEventEvent = (SingleStepTransferCallEventEventHandler)System.Delegate.Combine(this.SingleStepTransferCallEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                this.SingleStepTransferCallEventEvent = (SingleStepTransferCallEventEventHandler)System.Delegate.Remove(this.SingleStepTransferCallEventEvent, value);
            }
        }

        /// <summary>
        /// When true, SendMsg also logs the full serialized XML of each outgoing message; the
        /// length line is logged either way.
        /// </summary>
        public bool LogVerbose
        {
            get
            {
                return this._logVerbose;
            }
            set
            {
                this._logVerbose = value;
            }
        }

        bool _logVerbose = false;

        /// <summary>
        /// Binds to the given port on every IPv4 interface and posts the first asynchronous accept.
        /// Any socket failure, such as the port already being in use, is rethrown, so the
        /// constructor does not complete with a listener that never accepts.
        /// </summary>
        public XmlApiServer(int port)
        {
            encoder = new UTF8Encoding();
            // The synchronized wrapper locks each individual Hashtable call, since accept and
            // receive callbacks run on thread-pool threads.
            m_ClientList = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());

            try
            {
                // Step 1 Create the socket
                m_mainSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);

                // Step 2 Bind to the local IP Address and the port number
                System.Net.IPEndPoint ipLocal = new System.Net.IPEndPoint(System.Net.IPAddress.Any, port);

                // bind the listening socket to the local endpoint   
                m_mainSocket.Bind(ipLocal);

                // Step 3 Start listening
                m_mainSocket.Listen(0);
                // Step 4 Create the call back for any client connections...
                m_mainSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
            }
            catch (Exception ex)
            {
                // Rethrowing with a bare throw keeps the original exception and stack trace for
                // the caller.
                throw;
            }
        }

        /// <summary>
        /// Shared by all SendMsg calls so that whole documents from different threads go out one at
        /// a time and never interleave their bytes on a client socket.
        /// </summary>
        object sendLock = new object();

        /// <summary>
        /// Serializes o to indented UTF-8 XML and writes the bytes to the socket of clientID.
        /// Returns true after the send. Returns false when the ID is not in m_ClientList, for
        /// example after ClientRemovedEvent, or when serialization or sending throws; in the second
        /// case ErrorEvent gets SERVER_SOCKET_ERROR. No length prefix is added, so the peer must
        /// find the end of each document from the XML itself, as ParseMessage does for incoming
        /// data.
        /// </summary>
        public bool SendMsg(object o, string clientID)
        {
            try
            {
                lock (this.sendLock)
                {
                    if (m_ClientList.Contains(clientID))
                    {
                        // The serializer is built from the runtime type of o, with the same
                        // default namespace that OnDataReceived deserializes with.
                        XmlSerializer serializer = new XmlSerializer(o.GetType(), "http://www.ecma.ch/standards/ecma-323/csta/ed2");
                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                        // UTF8Encoding(false) keeps a byte-order mark out of the stream, so the
                        // first bytes sent are the XML declaration itself.
                        XmlApiCommon.NonXsiTextWriter writer = new XmlApiCommon.NonXsiTextWriter(ms, new System.Text.UTF8Encoding(false));
                        writer.Formatting = System.Xml.Formatting.Indented;
                        serializer.Serialize(writer, o);
                        // ToArray copies only the bytes written, so byData.Length is the exact
                        // document size that is logged and sent.
                        Byte[] byData = ms.ToArray();

                        if (_logVerbose) Log("Sent: " + System.Text.Encoding.UTF8.GetString(byData) + "\r\n");

                        Log("XmlApiServer Send Length = " + byData.Length.ToString());
                        ((XmlApiCommon.ClientData)m_ClientList[clientID]).workerSocket.Send(byData);

                        ms.Close(); ms.Dispose();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported through Log and ErrorEvent but not rethrown, so the caller
                // sees only the false return.
                Log("SendMsg: " + ex.Message);
                if (ErrorEventEvent != null)
                {
                    ErrorEventEvent((XmlApiCommon.ERRORS.SERVER_SOCKET_ERROR));
                }
            }

            return false;
        }

        /// <summary>
        /// Accept callback. It completes the pending accept, assigns a fresh GUID string as the
        /// client key, stores a ClientData for the socket, raises ClientAddedEvent and starts
        /// receiving. Whatever happens in that first block, the second block then posts BeginAccept
        /// again unless the server is shutting down or the table already holds MAX_CLIENTS entries.
        /// </summary>
        public void OnClientConnect(IAsyncResult asyn)
        {
            // Stays empty until the GUID is assigned, so the catch blocks can tell whether there
            // is an entry that may need removing.
            string clientID = "";
            try
            {
                // Throws ObjectDisposedException when ShutdownHandler has closed m_mainSocket
                // while this accept was pending.
                Socket workerSocket = this.m_mainSocket.EndAccept(asyn);
                // A new Guid per connection keeps keys unique even when the same remote address
                // reconnects, so the Add below cannot collide.
                Guid genid = Guid.NewGuid();
                clientID = genid.ToString();
                this.m_ClientList.Add(clientID, new XmlApiCommon.ClientData(workerSocket));
                if (ClientAddedEventEvent != null)
                {
                    ClientAddedEventEvent(clientID);
                }

                // Posts the first receive. From here on OnDataReceived keeps this client's read
                // loop going.
                WaitForData(workerSocket, clientID);
            }
            catch (ObjectDisposedException ex)
            {
                // During shutdown this exception is the expected result of closing the listener,
                // so nothing is logged, removed or raised.
                if (!(shuttingDown))
                {
                    if (!(String.IsNullOrEmpty(clientID)))
                    {
                        // Every removal path nulls the entry and then removes it;
                        // ShutdownHandler's walk skips any null value it meets.
                        m_ClientList[clientID] = null;
                        m_ClientList.Remove(clientID);
                        if (ClientRemovedEventEvent != null)
                        {
                            ClientRemovedEventEvent(clientID);
                        }
                    }
                    Log("OnClientConnect: ObjectDisposedException: " + ex.Message);
                    if (ErrorEventEvent != null)
                    {
                        ErrorEventEvent((XmlApiCommon.ERRORS.SERVER_SOCKET_ERROR));
                    }
                }
            }
            catch (SocketException err)
            {
                Log("OnClientConnect: SocketException: " + err.Message);
                if (ErrorEventEvent != null)
                {
                    ErrorEventEvent((XmlApiCommon.ERRORS.SERVER_SOCKET_ERROR));
                }
                // The non-short-circuit & evaluates both sides. The entry is dropped only when an
                // ID was assigned and the server is not shutting down.
                if (!(String.IsNullOrEmpty(clientID)) & !(shuttingDown))
                {
                    m_ClientList[clientID] = null;
                    m_ClientList.Remove(clientID);
                    if (ClientRemovedEventEvent != null)
                    {
                        ClientRemovedEventEvent(clientID);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as a throwing ClientAddedEvent handler, is logged and
                // reported; this path does not remove the entry.
                Log("OnClientConnect: " + ex.Message);
                if (ErrorEventEvent != null)
                {
                    ErrorEventEvent((XmlApiCommon.ERRORS.SERVER_SOCKET_ERROR));
                }
            }

            // Accepting is posted again in a separate try, so a failure on one connection does not
            // stop the listener from taking later ones.
            try
            {
                if (!(shuttingDown))
                {
                    // Example: the eighth client makes Count 8, so BeginAccept is not posted. When
                    // one of the eight leaves, Count becomes 7 and the removal code posts it
                    // again.
                    if (m_ClientList.Count < MAX_CLIENTS)
                    {
                        m_mainSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
                    }
                    else
                    {
                        Log("OnClientConnect:  Stop accepting connections");
                    }
                }
            }
            catch (Exception ex)
            {
                Log("OnClientConnect: " + ex.Message);
                if (ErrorEventEvent != null)
                {
                    ErrorEventEvent((XmlApiCommon.ERRORS.SERVER_SOCKET_ERROR));
                }
            }
        }

        /// <summary>
        /// Per-receive state passed as AsyncState. It pairs the socket with its client key so
        /// OnDataReceived can find the matching ClientData entry.
        /// </summary>
        public class SocketPacket : object
        {
            public string m_clientID;
            public Socket m_currentSocket;
            /// <summary>
            /// WaitForData creates a new packet for every receive, so each pending read fills its
            /// own 8193-byte buffer, and OnDataReceived copies out only the num bytes actually
            /// received.
            /// </summary>
            public byte[] dataBuffer = new byte[8193];
            public SocketPacket(Socket socket, string clientID)
            {
                m_clientID = clientID;
                m_currentSocket = socket;
            }
        }

        /// <summary>
        /// Joins two buffers that each end in one spare zero byte, as OnDataReceived builds them.
        /// It overlays y on the last byte of x so the result keeps a single trailing spare.
        /// Example: x of 5 bytes (4 data plus spare) and y of 4 bytes (3 data plus spare) give 4 +
        /// 3 + 1 = 8 bytes. x fills indexes 0 to 4, then y is copied from index 4, replacing x's
        /// spare, which leaves 7 data bytes and one spare. On an exception it logs and returns
        /// null.
        /// </summary>
        private byte[] ArrayConcat(byte[] x, byte[] y)
        {
            try
            {
                byte[] ret = new byte[x.Length - 1 + (y.Length - 1) + 1];
                x.CopyTo(ret, 0);
                y.CopyTo(ret, x.Length - 1);
                return ret;
            }
            catch (Exception ex)
            {
                Log("ArrayConcat: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns the absolute index in source of the first occurrence of the byte sequence item
        /// that lies wholly inside the window from startIdx for count bytes, or -1. Array.IndexOf
        /// jumps to each candidate first byte, and the loop then compares the remaining bytes. A
        /// candidate whose tail would run past the window is rejected. Example: source "ab&lt;?x",
        /// item "&lt;?", startIdx 0, count 5. IndexOf finds '&lt;' at 2, source[3] is '?' and lies
        /// inside the window, so 2 is returned. Any exception, such as an out-of-range start or an
        /// empty item, is swallowed and also gives -1.
        /// </summary>
        private int FindSubstring(byte[] source, byte[] item, int startIdx, int count)
        {
            int idx;
            bool found;
            int retval = -1;

            found = false;
            try
            {
                idx = Array.IndexOf(source, item[0], startIdx, count);
                while (idx >= 0)
                {
                    found = true;
                    for (int i = 1; i <= (item.Length - 1); i++)
                    {
                        // The end bound is exclusive, so the callers' windows, which stop at the
                        // spare byte, never let a match use that byte.
                        if ((idx + i) < (startIdx + count))
                        {
                            if (source[idx + i] != item[i])
                            {
                                found = false;
                                break;
                            }
                        }
                        else
                        {
                            found = false;
                        }
                    }
                    if (found)
                    {
                        retval = idx;
                        break;
                    }
                    // Resumes the scan one byte after the rejected candidate, reducing the count
                    // by the candidate's distance from the window start.
                    idx = Array.IndexOf(source, item[0], idx + 1, count - (idx - startIdx));
                }
            }
            catch (Exception ex)
            {
            }

            return retval;
        }

        /// <summary>
        /// Receive callback for one client. A positive byte count is appended to the client's
        /// workingBuffer. ParseMessage is then called repeatedly, so a read carrying several
        /// complete documents dispatches all of them: each is deserialized with the type
        /// ParseMessage chose and passed to SendEvent, and the next receive is posted afterwards. A
        /// zero count or a SocketException closes the socket, removes the client, re-arms accepting
        /// when the table had been full, and raises ClientRemovedEvent.
        /// </summary>
        public void OnDataReceived(IAsyncResult asyn)
        {
            string sData;
            SocketPacket theSockId;
            int num;
            byte[] tmpBuf;

            try
            {
                theSockId = ((SocketPacket)(asyn.AsyncState));
                try
                {
                    // EndReceive returns this read's byte count and throws the socket errors
                    // handled by the inner catches.
                    num = theSockId.m_currentSocket.EndReceive(asyn);
                    if (num > 0)
                    {
                        // One byte larger than the data, so the buffer ends in a zero spare.
                        // ArrayConcat overwrites that spare on the next append, and ParseMessage
                        // ends its searches before it.
                        tmpBuf = new byte[num + 1];
                        Array.Copy(theSockId.dataBuffer, tmpBuf, num);

                        // Bytes for a client that is no longer in the table are discarded, but the
                        // read loop is still continued below.
                        if (m_ClientList.Contains(theSockId.m_clientID))
                        {
                            // A missing or empty buffer is simply replaced; otherwise the new
                            // bytes are appended. Appending is how a document split across several
                            // reads is reassembled.
                            if ((((XmlApiCommon.ClientData)m_ClientList[theSockId.m_clientID]).workingBuffer == null) || (((XmlApiCommon.ClientData)m_ClientList[theSockId.m_clientID]).workingBuffer.Length == 0))
                            {
                                ((XmlApiCommon.ClientData)m_ClientList[theSockId.m_clientID]).workingBuffer = tmpBuf;
                            }
                            else
                            {
                                ((XmlApiCommon.ClientData)m_ClientList[theSockId.m_clientID]).workingBuffer = ArrayConcat(((XmlApiCommon.ClientData)m_ClientList[theSockId.m_clientID]).workingBuffer, tmpBuf);
                            }

                            // Taken once before the loop, so each logged duration is the time
                            // since parsing of this read began, not the time spent on one message.
                            DateTime startTime = System.DateTime.Now;

                            // Each true return means one complete document was cut off the front
                            // of workingBuffer, so the loop drains every document now buffered
                            // before reading again.
                            while (ParseMessage(theSockId.m_clientID))
                            {
                                System.DateTime endTime = System.DateTime.Now;
                                TimeSpan ts = endTime.Subtract(startTime);
                                Log("ParseMessage Milliseconds = " +
                                ts.TotalMilliseconds.ToString());
                                // ParseMessage filled messageBuffer with every byte from the start
                                // of the buffer through the '>' of the closing tag, so the text
                                // begins with the XML declaration, which the serializer reads
                                // normally.
                                string sMsgBuf = System.Text.Encoding.UTF8.GetString(((XmlApiCommon.ClientData)m_ClientList[theSockId.m_clientID]).messageBuffer);
                                object o = null;
                                try
                                {
                                    Log("XmlApiServer.OnDataReceived Message length = " + sMsgBuf.Length.ToString());
                                    // typeID came from FindType. The root element must match this
                                    // type and namespace; otherwise Deserialize throws, the catch
                                    // below logs the error and the raw text, and the message is
                                    // dropped without any event.
                                    XmlSerializer serializer = new XmlSerializer(((XmlApiCommon.ClientData)m_ClientList[theSockId.m_clientID]).typeID,
                                        "http://www.ecma.ch/standards/ecma-323/csta/ed2");
                                    o = serializer.Deserialize(new System.IO.StringReader(sMsgBuf));
                                    SendEvent(o, theSockId.m_clientID);
                                }
                                catch (Exception ex)
                                {
                                    Log(ex.Message);
                                    try
                                    {
                                        Log(sMsgBuf);
                                    }
                                    catch (Exception ex2)
                                    {
                                    }
                                }
                                ((XmlApiCommon.ClientData)m_ClientList[theSockId.m_clientID]).Reset();
                            }
                        }
                        {

                            // Posted only after the parsing loop, so at most one callback per
                            // client touches workingBuffer at a time and bytes are consumed in
                            // arrival order. It runs whether or not the client was still found in
                            // the table.
                            WaitForData(theSockId.m_currentSocket, theSockId.m_clientID);
                            return;
                        }
                    }
                    else
                    {
                        // A zero-length read means the peer closed its side, so the connection is
                        // torn down here and no further receive is posted.
                        Log(string.Format("OnDataRecevied:  Receive Length = 0.  Removing client {0} from {1}", theSockId.m_clientID, theSockId.m_currentSocket.RemoteEndPoint.ToString()));
                        theSockId.m_currentSocket.Close();
                        m_ClientList[theSockId.m_clientID] = null;
                        m_ClientList.Remove(theSockId.m_clientID);
                        // A count of MAX_CLIENTS - 1 right after a removal means the table had
                        // been full and accepting had stopped, so it is restarted. At lower
                        // counts, the accept that OnClientConnect posted is still pending.
                        if (m_ClientList.Count == MAX_CLIENTS - 1)
                        {
                            Log("OnDataReceived:  Renable BeginAccept with client count = " + Conversions.ToString(m_ClientList.Count));
                            m_mainSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
                        }
                        if (ClientRemovedEventEvent != null)
                        {
                            ClientRemovedEventEvent(theSockId.m_clientID);
                        }
                    }
                }
                catch (ObjectDisposedException ex)
                {
                    // Reached when the socket was already closed elsewhere, for example by
                    // ShutdownHandler; this path removes no entry.
                    Log("OnDataReceived: ObjectDisposedException (Socket has been closed): " + ex.Message);
                    if (ErrorEventEvent != null)
                    {
                        ErrorEventEvent((XmlApiCommon.ERRORS.CLIENT_DISCONNECTED));
                    }
                }
                catch (SocketException ex)
                {
                    // 10054 is the Winsock connection-reset code. That case is logged as a reset
                    // and raises no ErrorEvent, while other codes do.
                    if (ex.ErrorCode == 10054)
                    {
                        Log(string.Format("OnDataReceived:  Connection reset by peer.  Removing client {0} from {1}", theSockId.m_clientID, theSockId.m_currentSocket.RemoteEndPoint));
                    }
                    else
                    {
                        Log(string.Format("OnDataReceived:  SocketException {0}.  Removing client {1}", ex.ErrorCode, theSockId.m_clientID));
                    }
                    // Same teardown as the zero-length path: close the socket, drop the entry,
                    // restart a stopped listener, then notify subscribers.
                    theSockId.m_currentSocket.Close();
                    m_ClientList[theSockId.m_clientID] = null;
                    m_ClientList.Remove(theSockId.m_clientID);
                    if (m_ClientList.Count == MAX_CLIENTS - 1)
                    {
                        Log("OnDataReceived:  Renable BeginAccept with client count = " + Conversions.ToString(m_ClientList.Count));
                        m_mainSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
                    }
                    if (ClientRemovedEventEvent != null)
                    {
                        ClientRemovedEventEvent(theSockId.m_clientID);
                    }
                    if (ex.ErrorCode != 10054 && ErrorEventEvent != null)
                    {
                        ErrorEventEvent(((XmlApiCommon.ERRORS)Conversions.ToInteger(ex.Message)));
                    }

                }
            }
            catch (Exception ex)
            {
                // The outer catch covers failures outside the socket handlers, such as an
                // AsyncState that is not a SocketPacket.
                Log("OnDataReceived: " + ex.Message);
                if (ErrorEventEvent != null)
                {
                    ErrorEventEvent((XmlApiCommon.ERRORS.OTHER));
                }
            }
        }

        /// <summary>
        /// Posts one asynchronous receive for soc with a fresh SocketPacket, so OnDataReceived gets
        /// the socket and client key back through AsyncState. A SocketException here is treated as
        /// a lost connection: the socket is closed, the entry is removed, accepting is restarted if
        /// the table had been full, and ClientRemovedEvent is raised.
        /// </summary>
        public void WaitForData(Socket soc, string clientID)
        {
            try
            {
                if (pfnWorkerCallBack == null)
                {
                    // Specify the call back function which is to be invoked when there is any WRite activity by the connected client
                    pfnWorkerCallBack = new AsyncCallback(OnDataReceived);
                }
                SocketPacket theSocPkt = new SocketPacket(soc, clientID);
                // The whole buffer length is offered, so one callback delivers at most 8193 bytes
                // and longer documents arrive over several callbacks.
                soc.BeginReceive(theSocPkt.dataBuffer, 0, theSocPkt.dataBuffer.Length, System.Net.Sockets.SocketFlags.None, pfnWorkerCallBack, theSocPkt);
            }
            catch (SocketException err)
            {
                Log("WaitForData: SocketException " + Conversions.ToString(err.ErrorCode) + ": " + err.Message);
                Log(string.Format("WaitForData:  Connection reset by peer.  Removing client {0} from {1}", clientID, soc.RemoteEndPoint));
                soc.Close();
                m_ClientList[clientID] = null;
                m_ClientList.Remove(clientID);
                if (m_ClientList.Count == MAX_CLIENTS - 1)
                {
                    Log("WaitForData:  Renable BeginAccept with client count = " + Conversions.ToString(m_ClientList.Count));
                    m_mainSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
                }
                if (ClientRemovedEventEvent != null)
                {
                    ClientRemovedEventEvent(clientID);
                }
            }
            catch (Exception ex)
            {
                // Other exceptions, such as ObjectDisposedException on a socket that is already
                // closed, are reported as CLIENT_DISCONNECTED without removing the entry.
                Log("WaitForData: " + ex.Message);
                if (ErrorEventEvent != null)
                {
                    ErrorEventEvent((XmlApiCommon.ERRORS.CLIENT_DISCONNECTED));
                }
            }
        }

        /// <summary>
        /// Scans the client's workingBuffer with a four-state machine kept in ClientData;
        /// parseState and startIndex survive between calls and reads. Returns true once one
        /// complete document has been cut into messageBuffer, and false when more bytes are needed
        /// or parsing failed. The states look in turn for '&lt;?' at the current position, the next
        /// '&lt;', the space ending the root element name, and that name followed by '&gt;'.
        /// </summary>
        private bool ParseMessage(string clientID)
        {
            Log(System.DateTime.Now.ToLongTimeString() + " ParseMessage entered");
            string sMsgBuf;
            int i;
            try
            {
                sMsgBuf = string.Empty;
                XmlApiCommon.ClientData cd = (XmlApiCommon.ClientData)m_ClientList[clientID];
                // Index of the spare zero byte that ends every working buffer. It is also the
                // exclusive end of every search window below.
                int idx2 = (cd.workingBuffer.Length - 1);
                byte[] buf = new byte[2];
                byte[] EOT = cd.encoding.GetBytes(">");

                // Markers are encoded with the client's encoding, so the byte searches match the
                // way the text arrived.
                byte[] declEOT = cd.encoding.GetBytes("<?");
                byte[] space = cd.encoding.GetBytes(" ");
                byte[] idcEOT = cd.encoding.GetBytes("<");

                // There is nothing to scan once the position has reached the spare byte, and the
                // method then returns false.
                if (idx2 > cd.startIndex)
                {
                    while (true)
                    {
                        Array.Clear(buf, 0, buf.Length);
                        switch (cd.parseState)
                        {
                            // Example: <?xml version="1.0"?><MakeCall xmlns="...">...</MakeCall>.
                            // Here '<?' sits at startIndex 0, so startIndex becomes 2. The next
                            // '<' is at 21, so startIndex becomes 22. The space is 8 bytes later,
                            // giving className MakeCall and startIndex 31. The last state then
                            // searches from 31 for MakeCall> and finds it in the closing tag.
                            case XmlApiCommon.PARSE_STATES.WAIT_FOR_START_OF_VERSION:
                                //'--look for <?
                                i = FindSubstring(cd.workingBuffer, declEOT, cd.startIndex, idx2 - cd.startIndex);
                                i = (i - cd.startIndex);
                                // The declaration must start exactly at startIndex. A positive i
                                // means other bytes come before it, and a negative i means no '<?'
                                // has arrived yet.
                                if (i == 0)
                                {
                                    cd.startIndex += (i + declEOT.Length);
                                    cd.parseState = XmlApiCommon.PARSE_STATES.WAIT_FOR_START_OF_CLASS;
                                    // continue re-enters the loop at the advanced position while
                                    // unread bytes remain. Returning false instead leaves the
                                    // state saved, so the next read resumes here.
                                    if (idx2 > cd.startIndex)
                                    {
                                        continue;
                                    }
                                    return false;

                                }
                                else if (i > 0)
                                {
                                    //--trim to the start of the top elem tag
                                    Array.Resize(ref buf, idx2 - i + 1);
                                    // Copies the idx2 - i bytes from the marker onward into a
                                    // buffer one byte longer, so the trimmed buffer again ends in
                                    // a zero spare. cd.Reset runs before idx2 is re-read at the
                                    // bottom of the loop.
                                    Array.Copy(cd.workingBuffer, i, buf, 0, idx2 - i);
                                    cd.workingBuffer = (byte[])buf.Clone();
                                    cd.Reset();
                                }
                                else
                                {
                                    // No '<?' anywhere in the window: the method waits for more
                                    // data and discards nothing.
                                    return false;
                                }
                                break;

                            case XmlApiCommon.PARSE_STATES.WAIT_FOR_START_OF_CLASS:
                                //'--look for <                       
                                i = FindSubstring(cd.workingBuffer, idcEOT, cd.startIndex, idx2 - cd.startIndex);
                                i = (i - cd.startIndex);
                                // Unlike the declaration check, any distance is accepted here: the
                                // first '<' after the declaration is taken as the opening bracket
                                // of the root element.
                                if (i >= 0)
                                {
                                    cd.startIndex += (i + idcEOT.Length);
                                    cd.parseState = XmlApiCommon.PARSE_STATES.WAIT_FOR_END_OF_CLASS_NAME;
                                    if (idx2 > cd.startIndex)
                                    {
                                        continue;
                                    }
                                    return false;

                                }
                                else
                                {
                                    i = FindSubstring(cd.workingBuffer, declEOT, cd.startIndex, idx2 - cd.startIndex);
                                    if (i > 0)
                                    {
                                        //--trim to the start of the top elem tag
                                        Array.Resize(ref buf, idx2 - i + 1);
                                        Array.Copy(cd.workingBuffer, i, buf, 0, idx2 - i);
                                        cd.workingBuffer = (byte[])buf.Clone();
                                        cd.Reset();
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                break;

                            case XmlApiCommon.PARSE_STATES.WAIT_FOR_END_OF_CLASS_NAME:
                                //'--look for a space
                                i = FindSubstring(cd.workingBuffer, space, cd.startIndex, idx2 - cd.startIndex);
                                i = (i - cd.startIndex);
                                if (i >= 0)
                                {
                                    // The root name runs from startIndex up to the first space.
                                    // The root element therefore needs an attribute or whitespace
                                    // after its name, as in <MakeCall xmlns=...>. The name then
                                    // chooses the type through FindType.
                                    cd.className = cd.encoding.GetString(cd.workingBuffer, cd.startIndex, i);
                                    cd.typeID = FindType(cd.className);
                                    cd.startIndex += (i + space.Length);
                                    cd.parseState = XmlApiCommon.PARSE_STATES.WAIT_FOR_END_OF_CLASS;
                                    if (idx2 > cd.startIndex)
                                    {
                                        continue;
                                    }
                                    return false;

                                }
                                else
                                {
                                    i = FindSubstring(cd.workingBuffer, declEOT, cd.startIndex, idx2 - cd.startIndex);
                                    i = (i - cd.startIndex);
                                    if (i > 0)
                                    {
                                        //--trim to the start of the top elem tag
                                        Array.Resize(ref buf, idx2 - i + 1);
                                        Array.Copy(cd.workingBuffer, i, buf, 0, idx2 - i);
                                        cd.workingBuffer = (byte[])buf.Clone();
                                        cd.Reset();
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                break;

                            case XmlApiCommon.PARSE_STATES.WAIT_FOR_END_OF_CLASS:
                                // The closing tag is found by searching for the name followed by
                                // '>', such as MakeCall> inside </MakeCall>. The search starts
                                // after the space in the opening tag, so the opening tag itself
                                // cannot match.
                                byte[] ENDCLASS = cd.encoding.GetBytes(cd.className + ">");
                                i = FindSubstring(cd.workingBuffer, ENDCLASS, cd.startIndex, idx2 - cd.startIndex);
                                i = (i - cd.startIndex);
                                if (i >= 0)
                                {
                                    // Length is startIndex + i + ENDCLASS.Length, which covers
                                    // every byte from the buffer start through the closing '>'.
                                    // Example: with startIndex 31 and the closing MakeCall> found
                                    // 40 bytes later, the message is 31 + 40 + 9 = 80 bytes.
                                    byte[] tmpBuf = new byte[(cd.startIndex + i + ENDCLASS.Length) - 1 + 1];
                                    Array.Copy(cd.workingBuffer, 0, tmpBuf, 0, tmpBuf.Length);
                                    cd.messageBuffer = tmpBuf;
                                    // The rest, including the spare byte, becomes the new
                                    // workingBuffer, so a next document that arrived in the same
                                    // read is parsed on the following pass of OnDataReceived's
                                    // loop. With nothing left over, the buffer is just the one
                                    // spare byte, which ArrayConcat later overlays completely.
                                    int copyLength = cd.workingBuffer.Length - tmpBuf.Length;
                                    Array.Resize(ref buf, copyLength);
                                    Array.Copy(cd.workingBuffer, tmpBuf.Length, buf, 0, copyLength);
                                    cd.workingBuffer = (byte[])buf.Clone();
                                    // Back to the first state at position zero, so the next
                                    // document must again begin with '<?'.
                                    cd.startIndex = 0;
                                    cd.parseState = XmlApiCommon.PARSE_STATES.WAIT_FOR_START_OF_VERSION;
                                    if (_logVerbose)
                                    {
                                        Log(sMsgBuf + "\r\n");
                                    }
                                    // true tells OnDataReceived that messageBuffer and typeID now
                                    // describe one complete document.
                                    return true;
                                }
                                else
                                {
                                    i = FindSubstring(cd.workingBuffer, declEOT, cd.startIndex, idx2 - cd.startIndex);
                                    i = (i - cd.startIndex);
                                    if (i > 0)
                                    {
                                        //--trim to the start of the top elem tag
                                        Array.Resize(ref buf, idx2 - i + 1);
                                        Array.Copy(cd.workingBuffer, i, buf, 0, idx2 - i);
                                        cd.workingBuffer = (byte[])buf.Clone();
                                        cd.Reset();
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                break;
                            default:
                                // An unknown state resets the client's parse state and gives up on
                                // this pass.
                                cd.Reset();
                                return false;
                        }
                        // Recomputed because a trim above may have replaced workingBuffer with a
                        // shorter array.
                        idx2 = (cd.workingBuffer.Length - 1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a client entry that is no longer in the table, ends
                // OnDataReceived's loop by returning false.
                Log("ParseMessage: " + ex.Message);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Maps a root element name, compared case-insensitively, to the XmlApiCommon class used
        /// for deserializing. The names resume and suspend map to ResumeRecording and
        /// SuspendRecording. An unmatched name, or an exception such as a null name, is logged and
        /// yields typeof(object).
        /// </summary>
        private System.Type FindType(string name)
        {
            try
            {
                Log("XmlApiServer.FindType " + name);
                string tmpName = name.ToLower();

                if (string.Compare(tmpName, "answercall", true) == 0)
                {
                    return typeof(XmlApiCommon.AnswerCall);
                }
                else if (string.Compare(tmpName, "associatedata", true) == 0)
                {
                    return typeof(XmlApiCommon.AssociateData);
                }
                else if (string.Compare(tmpName, "callinformationevent", true) == 0)
                {
                    // This is the only class here that SendEvent routes to an event of a different
                    // name: it goes to ReceiveUserInformationEvent.
                    return typeof(XmlApiCommon.CallInformationEvent);
                }
                else if (string.Compare(tmpName, "clearconnection", true) == 0)
                {
                    return typeof(XmlApiCommon.ClearConnection);
                }
                else if (string.Compare(tmpName, "deflectcall", true) == 0)
                {
                    return typeof(XmlApiCommon.DeflectCall);
                }
                else if (string.Compare(tmpName, "deletemessage", true) == 0)
                {
                    return typeof(XmlApiCommon.DeleteMessage);
                }
                else if (string.Compare(tmpName, "dialdigits", true) == 0)
                {
                    return typeof(XmlApiCommon.DialDigits);
                }
                else if (string.Compare(tmpName, "holdcall", true) == 0)
                {
                    return typeof(XmlApiCommon.HoldCall);
                }
                else if (string.Compare(tmpName, "makecall", true) == 0)
                {
                    return typeof(XmlApiCommon.MakeCall);
                }
                else if (string.Compare(tmpName, "monitorstart", true) == 0)
                {
                    return typeof(XmlApiCommon.MonitorStart);
                }
                else if (string.Compare(tmpName, "monitorstop", true) == 0)
                {
                    return typeof(XmlApiCommon.MonitorStop);
                }
                else if (string.Compare(tmpName, "playmessage", true) == 0)
                {
                    return typeof(XmlApiCommon.PlayMessage);
                }
                else if (string.Compare(tmpName, "recordmessage", true) == 0)
                {
                    return typeof(XmlApiCommon.RecordMessage);
                }
                else if (string.Compare(tmpName, "retrievecall", true) == 0)
                {
                    return typeof(XmlApiCommon.RetrieveCall);
                }
                else if (string.Compare(tmpName, "resume", true) == 0)
                {
                    return typeof(XmlApiCommon.ResumeRecording);
                }
                else if (string.Compare(tmpName, "suspend", true) == 0)
                {
                    return typeof(SuspendRecording);
                }
                else if (string.Compare(tmpName, "senduserinformation", true) == 0)
                {
                    return typeof(SendUserInformation);
                }
                else if (string.Compare(tmpName, "singlestepconferencecall", true) == 0)
                {
                    return typeof(SingleStepConferenceCall);
                }
                else if (string.Compare(tmpName, "singlesteptransfercall", true) == 0)
                {
                    return typeof(SingleStepTransferCall);
                }
            }
            catch (Exception ex)
            {
                Log("FindType: " + ex.Message);
            }

            Log("FindType:  No known type found for " + name);
            return typeof(object);
        }

        /// <summary>
        /// Raises RxEvent for every message, then picks the one typed event whose class equals the
        /// exact runtime type of o, so subclasses do not match. Handler exceptions are caught and
        /// logged. A throwing subscriber ends the dispatch of that message but not the receive
        /// loop.
        /// </summary>
        private void SendEvent(object o, string clientID)
        {
            try
            {
                if (RxEventEvent != null)
                {
                    RxEventEvent(o, clientID);
                }
                if (o.GetType() == typeof(XmlApiCommon.AnswerCall))
                {
                    if (AnswerCallEventEvent != null)
                    {
                        AnswerCallEventEvent((XmlApiCommon.AnswerCall)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.AssociateData))
                {
                    if (AssociateDataEventEvent != null)
                    {
                        AssociateDataEventEvent((XmlApiCommon.AssociateData)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.CallInformationEvent))
                {
                    if (ReceiveUserInformationEventEvent != null)
                    {
                        ReceiveUserInformationEventEvent((XmlApiCommon.CallInformationEvent)o);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.ClearConnection))
                {
                    if (ClearConnectionEventEvent != null)
                    {
                        ClearConnectionEventEvent((XmlApiCommon.ClearConnection)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.DeflectCall))
                {
                    if (DeflectCallEventEvent != null)
                    {
                        DeflectCallEventEvent((XmlApiCommon.DeflectCall)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.DeleteMessage))
                {
                    if (DeleteMessageEventEvent != null)
                    {
                        DeleteMessageEventEvent((XmlApiCommon.DeleteMessage)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.DialDigits))
                {
                    if (DialDigitsEventEvent != null)
                    {
                        DialDigitsEventEvent((XmlApiCommon.DialDigits)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.HoldCall))
                {
                    if (HoldCallEventEvent != null)
                    {
                        HoldCallEventEvent((XmlApiCommon.HoldCall)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.MakeCall))
                {
                    if (MakeCallEventEvent != null)
                    {
                        MakeCallEventEvent((XmlApiCommon.MakeCall)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.MonitorStart))
                {
                    if (MonitorStartEventEvent != null)
                    {
                        MonitorStartEventEvent((XmlApiCommon.MonitorStart)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.MonitorStop))
                {
                    if (MonitorStopEventEvent != null)
                    {
                        MonitorStopEventEvent((XmlApiCommon.MonitorStop)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.PlayMessage))
                {
                    if (PlayMessageEventEvent != null)
                    {
                        PlayMessageEventEvent((XmlApiCommon.PlayMessage)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.RecordMessage))
                {
                    if (RecordMessageEventEvent != null)
                    {
                        RecordMessageEventEvent((XmlApiCommon.RecordMessage)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.ResumeRecording))
                {
                    if (ResumeRecordingEventEvent != null)
                    {
                        ResumeRecordingEventEvent((XmlApiCommon.ResumeRecording)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.RetrieveCall))
                {
                    if (RetrieveCallEventEvent != null)
                    {
                        RetrieveCallEventEvent((XmlApiCommon.RetrieveCall)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.SendUserInformation))
                {
                    if (SendUserInformationEventEvent != null)
                    {
                        SendUserInformationEventEvent((XmlApiCommon.SendUserInformation)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.SingleStepConferenceCall))
                {
                    if (SingleStepConferenceCallEventEvent != null)
                    {
                        SingleStepConferenceCallEventEvent((XmlApiCommon.SingleStepConferenceCall)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.SingleStepTransferCall))
                {
                    if (SingleStepTransferCallEventEvent != null)
                    {
                        SingleStepTransferCallEventEvent((XmlApiCommon.SingleStepTransferCall)o, clientID);
                    }
                }
                else if (o.GetType() == typeof(XmlApiCommon.SuspendRecording))
                {
                    if (SuspendRecordingEventEvent != null)
                    {
                        SuspendRecordingEventEvent((XmlApiCommon.SuspendRecording)o, clientID);
                    }
                }
                else
                {
                    // Reached when the deserialized object has a class with no branch above; only
                    // a log line results.
                    Log("SendEvent: bad type: " + o.GetType().ToString());
                }
            }
            catch (Exception ex)
            {
                Log("SendEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards s to LogEvent subscribers. A subscriber exception becomes ErrorEvent OTHER, so
        /// logging never throws into the socket callbacks that call it.
        /// </summary>
        private void Log(string s)
        {
            try
            {
                if (LogEventEvent != null)
                {
                    LogEventEvent(s);
                }
            }
            catch (Exception ex)
            {
                if (ErrorEventEvent != null)
                {
                    ErrorEventEvent((XmlApiCommon.ERRORS.OTHER));
                }
            }
        }

        /// <summary>
        /// Starts ShutdownHandler asynchronously through the delegate's BeginInvoke and returns at
        /// once; ShutdownEvent signals when it is done.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                shutdownAsyncInvoker = new shutdownDelegate(this.ShutdownHandler);
                shutdownAsyncResult = shutdownAsyncInvoker.BeginInvoke(null, null);
            }
            catch (Exception err)
            {
                Log("Shutdown: " + err.Message);
            }
        }

        private delegate void shutdownDelegate();

        private shutdownDelegate shutdownAsyncInvoker;
        private System.IAsyncResult shutdownAsyncResult;
        /// <summary>
        /// Set once by ShutdownHandler. OnClientConnect reads it to stop posting accepts and to
        /// ignore the exceptions caused by closing the listener.
        /// </summary>
        private bool shuttingDown = false;

        /// <summary>
        /// Runs at most once because of the shuttingDown check. It closes the listener first so no
        /// new client is added, then closes each client socket, clears the table and raises
        /// ShutdownEvent.
        /// </summary>
        private void ShutdownHandler()
        {
            try
            {
                if (!(shuttingDown))
                {
                    shuttingDown = true;
                    if (m_mainSocket != null)
                    {
                        m_mainSocket.Close();
                    }
                    {
                        Socket workerSocket = null;
                        // Enumerates a copy of the values, because closing sockets can make
                        // receive callbacks remove entries from m_ClientList on other threads
                        // while this loop runs.
                        foreach (object entry in new ArrayList(m_ClientList.Values))
                        {
                            // Null values can appear briefly, since the removal paths null an
                            // entry before removing it.
                            if (entry == null)
                            {
                                continue;
                            }
                            workerSocket = ((XmlApiCommon.ClientData)entry).workerSocket;
                            if (workerSocket != null)
                            {
                                workerSocket.Close();
                                workerSocket = null;
                            }
                        }
                    }

                    // After Clear, SendMsg returns false for every ID, and no ClientRemovedEvent
                    // is raised for these clients.
                    m_ClientList.Clear();

                    if (ShutdownEventEvent != null)
                    {
                        ShutdownEventEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                Log("ShutdownHandler: " + ex.Message);
            }
        }
    }
}
