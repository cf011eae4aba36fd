/*
 * Keeps one TCP connection to a CSTA XML server and turns it into method calls going out and typed
 * events coming in. Request helpers fill in an XmlApiCommon request object and pass it to Send,
 * which serialises it and writes it through an auto-flushing StreamWriter. Incoming bytes pass
 * through WaitForData, OnDataReceived, ParseMessage and FindType, then XmlSerializer and
 * SendEvent, and each completion starts the next receive. All receive-side state sits in the one
 * ClientData object, and Init must connect before any send or receive works. Shutdown runs
 * ShutdownHandler on a pool thread to close everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BranoTia
{
	/// <summary>
	/// Client for a call server speaking ECMA-323 CSTA XML over one TCP socket. Requests go out
	/// through Send; replies and events come back through an asynchronous receive loop that splits
	/// the byte stream into XML documents and raises one typed event per document.
	/// </summary>
	public class XmlApiClient
	{
		/// <summary>
		/// Connects to the local machine on the given port.
		/// </summary>
		public XmlApiClient(int port)
		{
			// The loopback literal always parses as an IP address, so this constructor never
			// reaches the DNS lookup in Init.
			Init("127.0.0.1", port);
		}

        /// <summary>
        /// server may be an IPv4 literal or a host name. A port outside 0 to 65535 makes the
        /// IPEndPoint constructor throw, and Init swallows that like any other connect failure,
        /// leaving Connected false.
        /// </summary>
        public XmlApiClient(string server, int port)
		{
            Init(server, port);
		}

		/// <summary>
		/// State object for one asynchronous receive. WaitForData fills it and passes it as the
		/// AsyncState of BeginReceive. OnDataReceived casts it back to find both the socket to end
		/// the receive on and the buffer the bytes were written into.
		/// </summary>
		public class SocketPacket
		{
			public Socket thisSocket;
			/// <summary>
			/// After a completion only the first iRx bytes hold data; OnDataReceived copies exactly
			/// that many and ignores the rest.
			/// </summary>
			public byte[] dataBuffer;

			public SocketPacket()
			{
				// Each receive reads at most 1025 bytes. Longer messages arrive over several
				// callbacks and are joined in workingBuffer.
				dataBuffer = new byte[1025];
			}
		}

        /// <summary>
        /// Set on the first WaitForData call and reused by every later BeginReceive. WaitForData
        /// creates it only when it is null, so a value assigned from outside beforehand is the one
        /// that handles completions.
        /// </summary>
        public System.AsyncCallback m_pfnCallBack;

        /// <summary>
        /// Shared by the whole receive path: it holds the worker socket, the accumulated bytes, the
        /// parser's state and cursor, the root name and type picked for the current message, and
        /// the message bytes cut out for deserialising. Each completion starts the next receive
        /// only after it has finished parsing, so completions from this loop do not overlap on it.
        /// </summary>
        private XmlApiCommon.ClientData m_ClientData;

		private IAsyncResult m_result;

		/// <summary>
		/// Connect failures are swallowed here, so a constructor never throws. Callers must check
		/// Connected before relying on the client.
		/// </summary>
		private void Init(string server, int port)
		{
			// The steps run strictly in order: socket, target address, connect, streams, first
			// receive. An exception at any step skips all the later ones, so a DNS failure, for
			// example, leaves a created but unconnected socket and no stream writer.
			try
			{
                // The socket is IPv4 only, so an IPv6 address, whether parsed from server or
                // returned first by DNS, cannot be connected to and ends in the catch below.
                m_ClientData = new XmlApiCommon.ClientData(new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp));



                // IPAddress.TryParse assigns its out argument whether or not it succeeds, so this
                // initial value is overwritten before anything reads it.
                IPAddress IPaddr = System.Net.IPAddress.Loopback;

                // Anything that is not a literal IP address is resolved through DNS, and only the
                // first returned address is tried. If resolution returns no addresses, the
                // Loopback default stays in place.
                if (!IPAddress.TryParse(server, out IPaddr))
                {
                    // GetHostEntry throws when the name cannot be resolved, and that exception
                    // ends Init through the catch below.
                    IPHostEntry hostInfo = Dns.GetHostEntry(server);
                    
                    // Example: a name that resolves to two addresses connects only to
                    // AddressList[0]; the second is never tried, even if the first refuses.
                    if (hostInfo.AddressList.Length > 0) IPaddr = hostInfo.AddressList[0];
                }
                
                IPEndPoint ipEnd = new IPEndPoint(IPaddr, port);

                // Connect blocks, so the constructor returns only after the connect has succeeded
                // or thrown.
                m_ClientData.workerSocket.Connect(ipEnd);

               //Wait for data from the server
				if (m_ClientData.workerSocket.Connected)
				{
                    // The writer is created only after a successful connect. Send depends on it
                    // and fails with a logged exception if the connect did not succeed.
                    m_networkStream = new NetworkStream(m_ClientData.workerSocket);
                    m_streamWriter = new StreamWriter(m_networkStream);
                    // AutoFlush pushes each Write straight onto the socket, so a request is on the
                    // wire when Send returns.
                    m_streamWriter.AutoFlush = true;
					// Starts the receive loop. From here, OnDataReceived re-arms it after each
					// chunk.
					WaitForData();
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Reads Socket.Connected, which reflects the outcome of the most recent operation on the
		/// socket rather than probing the peer. It can therefore still report true after the server
		/// has gone, until a send or receive notices.
		/// </summary>
		public bool Connected
		{
			get
			{
                if (m_ClientData.workerSocket != null && m_ClientData.workerSocket.Connected)
					return true; 
				else 
					return false;
			}
		}

        /// <summary>
        /// Read on the receive thread by ParseMessage, which writes an extra log line per completed
        /// message only when this is true. Other log lines, such as those from FindType and Send,
        /// are written regardless.
        /// </summary>
        private bool _logVerbose = false;
        public bool LogVerbose
        {
            get
            {
                return _logVerbose;
            }
            set
            {
                _logVerbose = value;
            }
        }

        /// <summary>
        /// Both wrap the worker socket and are created in Init only after a connect succeeds.
        /// ShutdownHandler closes the writer first, then this stream, then the socket.
        /// </summary>
        private NetworkStream m_networkStream;
        private StreamWriter m_streamWriter;
        /// <summary>
        /// Serialises whole requests so that two threads calling Send cannot interleave their XML
        /// on the stream.
        /// </summary>
        private object sendLock = new object();

		/// <summary>
		/// Used only in Send to turn the serialised bytes back into a string; m_streamWriter then
		/// encodes that string again with its own encoding when writing.
		/// </summary>
		private UTF8Encoding encoder = new UTF8Encoding();

		/// <summary>
		/// Carries only a category. OnDataReceived and WaitForData raise CLIENT_SOCKET_ERROR, and
		/// Log raises OTHER when a log handler throws; the detail, where there is any, goes to
		/// LogEvent.
		/// </summary>
		public delegate void ErrorEventEventHandler(XmlApiCommon.ERRORS err);

        private ErrorEventEventHandler ErrorEventEvent;
        public event ErrorEventEventHandler ErrorEvent
        {
            // The add and remove accessors are synchronized. Raisers copy the delegate to a local
            // first, so a handler removed during dispatch cannot cause a null call.
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                // Delegate.Combine treats a null field as empty, so the first subscriber becomes
                // the whole invocation list.
                ErrorEventEvent = (ErrorEventEventHandler)System.Delegate.Combine(this.ErrorEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                // Removing a handler that was never added leaves the list unchanged. Removing the
                // last one returns null, which every raiser checks for before calling.
                ErrorEventEvent = (ErrorEventEventHandler)System.Delegate.Remove(this.ErrorEventEvent, value);
            }
        }

		/// <summary>
		/// Raised with no arguments in two cases: a receive completes with zero bytes, or
		/// EndReceive finds the socket disposed. Neither case starts another receive, so after this
		/// event no more data is read.
		/// </summary>
		public delegate void DisconnectedEventEventHandler();

        private DisconnectedEventEventHandler DisconnectedEventEvent;
        public event DisconnectedEventEventHandler DisconnectedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                DisconnectedEventEvent = (DisconnectedEventEventHandler)System.Delegate.Combine(this.DisconnectedEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                DisconnectedEventEvent = (DisconnectedEventEventHandler)System.Delegate.Remove(this.DisconnectedEventEvent, value);
            }
        }

		/// <summary>
		/// Log is the only raiser. Handlers run on whichever thread called Log: the receive thread
		/// for parse and dispatch messages, the caller's thread for Send, and a pool thread for
		/// ShutdownHandler.
		/// </summary>
		public delegate void LogEventEventHandler(string s);

        private LogEventEventHandler LogEventEvent;
        public event LogEventEventHandler LogEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                LogEventEvent = (LogEventEventHandler)System.Delegate.Combine(this.LogEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                LogEventEvent = (LogEventEventHandler)System.Delegate.Remove(this.LogEventEvent, value);
            }
        }

		/// <summary>
		/// Raised for every deserialised message before its typed event, with the object exactly as
		/// XmlSerializer produced it. One handler here therefore sees all inbound traffic,
		/// including messages whose typed event has no subscriber.
		/// </summary>
		public delegate void RxEventEventHandler(object msg);

        private RxEventEventHandler RxEventEvent;
        public event RxEventEventHandler RxEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                RxEventEvent = (RxEventEventHandler)System.Delegate.Combine(this.RxEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                RxEventEvent = (RxEventEventHandler)System.Delegate.Remove(this.RxEventEvent, value);
            }
        }


		/// <summary>
		/// Each typed event from here on follows one pattern: a delegate taking the matching
		/// XmlApiCommon class, a private backing field, and synchronized add and remove accessors.
		/// SendEvent raises it after RxEvent when the deserialised object's runtime type equals
		/// that class exactly.
		/// </summary>
		public delegate void AnswerCallResponseEventHandler(XmlApiCommon.AnswerCallResponse msg);

        private AnswerCallResponseEventHandler AnswerCallResponseEvent;
        public event AnswerCallResponseEventHandler AnswerCallResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                AnswerCallResponseEvent = (AnswerCallResponseEventHandler)System.Delegate.Combine(this.AnswerCallResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                AnswerCallResponseEvent = (AnswerCallResponseEventHandler)System.Delegate.Remove(this.AnswerCallResponseEvent, value);
            }
        }

		public delegate void AssociateDataResponseEventHandler(XmlApiCommon.AssociateDataResponse msg);

        private AssociateDataResponseEventHandler AssociateDataResponseEvent;
        public event AssociateDataResponseEventHandler AssociateDataResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                AssociateDataResponseEvent = (AssociateDataResponseEventHandler)System.Delegate.Combine(this.AssociateDataResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                AssociateDataResponseEvent = (AssociateDataResponseEventHandler)System.Delegate.Remove(this.AssociateDataResponseEvent, value);
            }
        }


		/// <summary>
		/// The two roots callclearedevent and connectionclearedevent reach two different events,
		/// here and below; a subscriber to one does not receive the other.
		/// </summary>
		public delegate void CallClearedEventEventHandler(XmlApiCommon.CallClearedEvent msg);

        private CallClearedEventEventHandler CallClearedEventEvent;
        public event CallClearedEventEventHandler CallClearedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                CallClearedEventEvent = (CallClearedEventEventHandler)System.Delegate.Combine(this.CallClearedEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                CallClearedEventEvent = (CallClearedEventEventHandler)System.Delegate.Remove(this.CallClearedEventEvent, value);
            }
        }


		/// <summary>
		/// The same CallInformationEvent class also goes out as a request from SendCallInformation;
		/// inbound messages with root callinformationevent are raised here.
		/// </summary>
		public delegate void CallInformationEventEventHandler(XmlApiCommon.CallInformationEvent msg);

        private CallInformationEventEventHandler CallInformationEventEvent;
        public event CallInformationEventEventHandler CallInformationEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                CallInformationEventEvent = (CallInformationEventEventHandler)System.Delegate.Combine(this.CallInformationEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                CallInformationEventEvent = (CallInformationEventEventHandler)System.Delegate.Remove(this.CallInformationEventEvent, value);
            }
        }

		public delegate void ClearConnectionResponseEventHandler(XmlApiCommon.ClearConnectionResponse msg);

        private ClearConnectionResponseEventHandler ClearConnectionResponseEvent;
        public event ClearConnectionResponseEventHandler ClearConnectionResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                ClearConnectionResponseEvent = (ClearConnectionResponseEventHandler)System.Delegate.Combine(this.ClearConnectionResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                ClearConnectionResponseEvent = (ClearConnectionResponseEventHandler)System.Delegate.Remove(this.ClearConnectionResponseEvent, value);
            }
        }

		public delegate void ConferencedEventEventHandler(XmlApiCommon.ConferencedEvent msg);

        private ConferencedEventEventHandler ConferencedEventEvent;
        public event ConferencedEventEventHandler ConferencedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                ConferencedEventEvent = (ConferencedEventEventHandler)System.Delegate.Combine(this.ConferencedEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                ConferencedEventEvent = (ConferencedEventEventHandler)System.Delegate.Remove(this.ConferencedEventEvent, value);
            }
        }

		public delegate void ConnectionClearedEventEventHandler(XmlApiCommon.ConnectionClearedEvent msg);

        private ConnectionClearedEventEventHandler ConnectionClearedEventEvent;
        public event ConnectionClearedEventEventHandler ConnectionClearedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                ConnectionClearedEventEvent = (ConnectionClearedEventEventHandler)System.Delegate.Combine(this.ConnectionClearedEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                ConnectionClearedEventEvent = (ConnectionClearedEventEventHandler)System.Delegate.Remove(this.ConnectionClearedEventEvent, value);
            }
        }


		/// <summary>
		/// Errors reported by the server arrive as ordinary messages with root cstaerrorcode and
		/// are raised here. ErrorEvent is separate and carries only failures inside this client.
		/// </summary>
		public delegate void CSTAErrorCodeEventHandler(XmlApiCommon.CSTAErrorCode msg);

        private CSTAErrorCodeEventHandler CSTAErrorCodeEvent;
        public event CSTAErrorCodeEventHandler CSTAErrorCode
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                CSTAErrorCodeEvent = (CSTAErrorCodeEventHandler)System.Delegate.Combine(this.CSTAErrorCodeEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                CSTAErrorCodeEvent = (CSTAErrorCodeEventHandler)System.Delegate.Remove(this.CSTAErrorCodeEvent, value);
            }
        }


		/// <summary>
		/// The event name differs from the class: it fires for root deletemessageresponse,
		/// deserialised as DeleteMessageResponse.
		/// </summary>
		public delegate void DeleteResponseEventHandler(XmlApiCommon.DeleteMessageResponse msg);

        private DeleteResponseEventHandler DeleteResponseEvent;
        public event DeleteResponseEventHandler DeleteResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                DeleteResponseEvent = (DeleteResponseEventHandler)System.Delegate.Combine(this.DeleteResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                DeleteResponseEvent = (DeleteResponseEventHandler)System.Delegate.Remove(this.DeleteResponseEvent, value);
            }
        }

		public delegate void DeliveredEventEventHandler(XmlApiCommon.DeliveredEvent msg);

        private DeliveredEventEventHandler DeliveredEventEvent;
        public event DeliveredEventEventHandler DeliveredEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                DeliveredEventEvent = (DeliveredEventEventHandler)System.Delegate.Combine(this.DeliveredEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                DeliveredEventEvent = (DeliveredEventEventHandler)System.Delegate.Remove(this.DeliveredEventEvent, value);
            }
        }

		public delegate void EstablishedEventEventHandler(XmlApiCommon.EstablishedEvent msg);

        private EstablishedEventEventHandler EstablishedEventEvent;
        public event EstablishedEventEventHandler EstablishedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                EstablishedEventEvent = (EstablishedEventEventHandler)System.Delegate.Combine(this.EstablishedEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                EstablishedEventEvent = (EstablishedEventEventHandler)System.Delegate.Remove(this.EstablishedEventEvent, value);
            }
        }

		public delegate void FailedEventEventHandler(XmlApiCommon.FailedEvent msg);

        private FailedEventEventHandler FailedEventEvent;
        public event FailedEventEventHandler FailedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                FailedEventEvent = (FailedEventEventHandler)System.Delegate.Combine(this.FailedEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                FailedEventEvent = (FailedEventEventHandler)System.Delegate.Remove(this.FailedEventEvent, value);
            }
        }

		public delegate void HeldEventEventHandler(XmlApiCommon.HeldEvent msg);

        private HeldEventEventHandler HeldEventEvent;
        public event HeldEventEventHandler HeldEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                HeldEventEvent = (HeldEventEventHandler)System.Delegate.Combine(this.HeldEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                HeldEventEvent = (HeldEventEventHandler)System.Delegate.Remove(this.HeldEventEvent, value);
            }
        }

		public delegate void HoldCallResponseEventHandler(XmlApiCommon.HoldCallResponse msg);

        private HoldCallResponseEventHandler HoldCallResponseEvent;
        public event HoldCallResponseEventHandler HoldCallResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                HoldCallResponseEvent = (HoldCallResponseEventHandler)System.Delegate.Combine(this.HoldCallResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                HoldCallResponseEvent = (HoldCallResponseEventHandler)System.Delegate.Remove(this.HoldCallResponseEvent, value);
            }
        }

		public delegate void MakeCallResponseEventHandler(XmlApiCommon.MakeCallResponse msg);

        private MakeCallResponseEventHandler MakeCallResponseEvent;
        public event MakeCallResponseEventHandler MakeCallResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                MakeCallResponseEvent = (MakeCallResponseEventHandler)System.Delegate.Combine(this.MakeCallResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                MakeCallResponseEvent = (MakeCallResponseEventHandler)System.Delegate.Remove(this.MakeCallResponseEvent, value);
            }
        }

		/// <summary>
		/// MonitorStartResponse and MonitorStatus are separate roots with separate events.
		/// SendEvent checks MonitorStartResponse before MakeCallResponse, which changes nothing,
		/// since only one exact type can match.
		/// </summary>
		public delegate void MonitorStartResponseEventHandler(XmlApiCommon.MonitorStartResponse msg);

        private MonitorStartResponseEventHandler MonitorStartResponseEvent;
        public event MonitorStartResponseEventHandler MonitorStartResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                MonitorStartResponseEvent = (MonitorStartResponseEventHandler)System.Delegate.Combine(this.MonitorStartResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                MonitorStartResponseEvent = (MonitorStartResponseEventHandler)System.Delegate.Remove(this.MonitorStartResponseEvent, value);
            }
        }

		public delegate void MonitorStatusEventHandler(XmlApiCommon.MonitorStatus msg);

        private MonitorStatusEventHandler MonitorStatusEvent;
        public event MonitorStatusEventHandler MonitorStatus
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                MonitorStatusEvent = (MonitorStatusEventHandler)System.Delegate.Combine(this.MonitorStatusEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                MonitorStatusEvent = (MonitorStatusEventHandler)System.Delegate.Remove(this.MonitorStatusEvent, value);
            }
        }

		public delegate void NetworkReachedEventEventHandler(XmlApiCommon.NetworkReachedEvent msg);

        private NetworkReachedEventEventHandler NetworkReachedEventEvent;
        public event NetworkReachedEventEventHandler NetworkReachedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                NetworkReachedEventEvent = (NetworkReachedEventEventHandler)System.Delegate.Combine(this.NetworkReachedEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                NetworkReachedEventEvent = (NetworkReachedEventEventHandler)System.Delegate.Remove(this.NetworkReachedEventEvent, value);
            }
        }

		public delegate void OriginatedEventEventHandler(XmlApiCommon.OriginatedEvent msg);

        private OriginatedEventEventHandler OriginatedEventEvent;
        public event OriginatedEventEventHandler OriginatedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                OriginatedEventEvent = (OriginatedEventEventHandler)System.Delegate.Combine(this.OriginatedEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                OriginatedEventEvent = (OriginatedEventEventHandler)System.Delegate.Remove(this.OriginatedEventEvent, value);
            }
        }


		/// <summary>
		/// Fires for the root named playevent, which FindType binds to PlayMessageEvent. A root
		/// literally named playmessageevent matches no entry and is not raised here.
		/// </summary>
		public delegate void PlaybackEventEventHandler(XmlApiCommon.PlayMessageEvent msg);

        private PlaybackEventEventHandler PlaybackEventEvent;
        public event PlaybackEventEventHandler PlaybackEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                PlaybackEventEvent = (PlaybackEventEventHandler)System.Delegate.Combine(this.PlaybackEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                PlaybackEventEvent = (PlaybackEventEventHandler)System.Delegate.Remove(this.PlaybackEventEvent, value);
            }
        }


		/// <summary>
		/// Fires for root playmessageresponse; the event name drops the Message part of the class
		/// name.
		/// </summary>
		public delegate void PlayResponseEventHandler(XmlApiCommon.PlayMessageResponse msg);

        private PlayResponseEventHandler PlayResponseEvent;
        public event PlayResponseEventHandler PlayResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                PlayResponseEvent = (PlayResponseEventHandler)System.Delegate.Combine(this.PlayResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                PlayResponseEvent = (PlayResponseEventHandler)System.Delegate.Remove(this.PlayResponseEvent, value);
            }
        }


		/// <summary>
		/// Fires for root privateevent, deserialised as PrivateEvent.
		/// </summary>
		public delegate void PrivateDataEventEventHandler(XmlApiCommon.PrivateEvent msg);

        private PrivateDataEventEventHandler PrivateDataEventEvent;
        public event PrivateDataEventEventHandler PrivateDataEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                PrivateDataEventEvent = (PrivateDataEventEventHandler)System.Delegate.Combine(this.PrivateDataEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                PrivateDataEventEvent = (PrivateDataEventEventHandler)System.Delegate.Remove(this.PrivateDataEventEvent, value);
            }
        }


		/// <summary>
		/// Fires for root recordevent; RecordResponse below handles the separate root
		/// recordmessageresponse.
		/// </summary>
		public delegate void RecordingEventEventHandler(XmlApiCommon.RecordEvent msg);

        private RecordingEventEventHandler RecordingEventEvent;
        public event RecordingEventEventHandler RecordingEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                RecordingEventEvent = (RecordingEventEventHandler)System.Delegate.Combine(this.RecordingEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                RecordingEventEvent = (RecordingEventEventHandler)System.Delegate.Remove(this.RecordingEventEvent, value);
            }
        }

		public delegate void RecordResponseEventHandler(XmlApiCommon.RecordMessageResponse msg);

        private RecordResponseEventHandler RecordResponseEvent;
        public event RecordResponseEventHandler RecordResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                RecordResponseEvent = (RecordResponseEventHandler)System.Delegate.Combine(this.RecordResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                RecordResponseEvent = (RecordResponseEventHandler)System.Delegate.Remove(this.RecordResponseEvent, value);
            }
        }

		public delegate void ResumeResponseEventHandler(XmlApiCommon.ResumeResponse msg);

        private ResumeResponseEventHandler ResumeResponseEvent;
        public event ResumeResponseEventHandler ResumeResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                ResumeResponseEvent = (ResumeResponseEventHandler)System.Delegate.Combine(this.ResumeResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                ResumeResponseEvent = (ResumeResponseEventHandler)System.Delegate.Remove(this.ResumeResponseEvent, value);
            }
        }

		public delegate void RetrieveCallResponseEventHandler(XmlApiCommon.RetrieveCallResponse msg);

        private RetrieveCallResponseEventHandler RetrieveCallResponseEvent;
        public event RetrieveCallResponseEventHandler RetrieveCallResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                RetrieveCallResponseEvent = (RetrieveCallResponseEventHandler)System.Delegate.Combine(this.RetrieveCallResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                RetrieveCallResponseEvent = (RetrieveCallResponseEventHandler)System.Delegate.Remove(this.RetrieveCallResponseEvent, value);
            }
        }

		public delegate void RetrievedEventEventHandler(XmlApiCommon.RetrievedEvent msg);

        private RetrievedEventEventHandler RetrievedEventEvent;
        public event RetrievedEventEventHandler RetrievedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                RetrievedEventEvent = (RetrievedEventEventHandler)System.Delegate.Combine(this.RetrievedEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                RetrievedEventEvent = (RetrievedEventEventHandler)System.Delegate.Remove(this.RetrievedEventEvent, value);
            }
        }


		public delegate void SendUserInformationResponseEventHandler(XmlApiCommon.SendUserInformationResponse msg);

        private SendUserInformationResponseEventHandler SendUserInformationResponseEvent;
        public event SendUserInformationResponseEventHandler SendUserInformationResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                SendUserInformationResponseEvent = (SendUserInformationResponseEventHandler)System.Delegate.Combine(this.SendUserInformationResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                SendUserInformationResponseEvent = (SendUserInformationResponseEventHandler)System.Delegate.Remove(this.SendUserInformationResponseEvent, value);
            }
        }


		/// <summary>
		/// Raised once, from the pool thread that runs ShutdownHandler, after the writer, stream
		/// and socket have been closed. If one of those close calls throws, this event is not
		/// raised.
		/// </summary>
		public delegate void ShutdownEventEventHandler();

        private ShutdownEventEventHandler ShutdownEventEvent;
        public event ShutdownEventEventHandler ShutdownEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                ShutdownEventEvent = (ShutdownEventEventHandler)System.Delegate.Combine(this.ShutdownEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                ShutdownEventEvent = (ShutdownEventEventHandler)System.Delegate.Remove(this.ShutdownEventEvent, value);
            }
        }

		/// <summary>
		/// VoiceMailTransferCall and SingleStepTransferCall send the same request class, so
		/// dispatch offers nothing that tells a response to one from a response to the other.
		/// </summary>
		public delegate void SingleStepTransferCallResponseEventHandler(XmlApiCommon.SingleStepTransferCallResponse msg);

        private SingleStepTransferCallResponseEventHandler SingleStepTransferCallResponseEvent;
        public event SingleStepTransferCallResponseEventHandler SingleStepTransferCallResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                SingleStepTransferCallResponseEvent = (SingleStepTransferCallResponseEventHandler)System.Delegate.Combine(this.SingleStepTransferCallResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                SingleStepTransferCallResponseEvent = (SingleStepTransferCallResponseEventHandler)System.Delegate.Remove(this.SingleStepTransferCallResponseEvent, value);
            }
        }

		/// <summary>
		/// Fires for root suspendrecordevent; SuspendRecordingResponse below fires for root
		/// suspendresponse.
		/// </summary>
		public delegate void SuspendRecordingEventEventHandler(XmlApiCommon.SuspendRecordEvent msg);

        private SuspendRecordingEventEventHandler SuspendRecordingEventEvent;
        public event SuspendRecordingEventEventHandler SuspendRecordingEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                SuspendRecordingEventEvent = (SuspendRecordingEventEventHandler)System.Delegate.Combine(this.SuspendRecordingEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                SuspendRecordingEventEvent = (SuspendRecordingEventEventHandler)System.Delegate.Remove(this.SuspendRecordingEventEvent, value);
            }
        }

		public delegate void SuspendRecordingResponseEventHandler(XmlApiCommon.SuspendResponse msg);

        private SuspendRecordingResponseEventHandler SuspendRecordingResponseEvent;
        public event SuspendRecordingResponseEventHandler SuspendRecordingResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                SuspendRecordingResponseEvent = (SuspendRecordingResponseEventHandler)System.Delegate.Combine(this.SuspendRecordingResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                SuspendRecordingResponseEvent = (SuspendRecordingResponseEventHandler)System.Delegate.Remove(this.SuspendRecordingResponseEvent, value);
            }
        }


		public delegate void TransferredEventEventHandler(XmlApiCommon.TransferredEvent msg);

        private TransferredEventEventHandler TransferredEventEvent;
        public event TransferredEventEventHandler TransferredEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                TransferredEventEvent = (TransferredEventEventHandler)System.Delegate.Combine(this.TransferredEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                TransferredEventEvent = (TransferredEventEventHandler)System.Delegate.Remove(this.TransferredEventEvent, value);
            }
        }

		/// <summary>
		/// Exceptions thrown by a log handler are reported as NO_EVENT_HANDLER through ErrorEvent
		/// instead of reaching the parser.
		/// </summary>
		private void Log(string s)
		{
			try
			{
                LogEventEventHandler h = LogEventEvent;
                if (h != null)
                    h(s);
			}
			catch (Exception ex)
			{
                // A throwing log handler is reported as ERRORS.OTHER through ErrorEvent and goes
                // no further, so logging never interrupts parsing, dispatch or Send.
                ErrorEventEventHandler e = ErrorEventEvent;
                if (e != null)
				    e(XmlApiCommon.ERRORS.OTHER);
			}
		}

		/// <summary>
		/// Joins two receive chunks. Every chunk carries one trailing pad byte, so y is written
		/// starting at x's last index, overwriting x's pad. The result keeps exactly one pad byte
		/// at the end. Example: x of 5 (4 data + pad) and y of 4 (3 data + pad) give z of 8, with y
		/// copied from index 4.
		/// </summary>
		private byte[] ArrayConcat(byte[] x, byte[] y)
		{
			try
			{
				// The -1 terms drop one pad from each input and the +1 adds one back, so the
				// result is always x.Length + y.Length - 1 bytes.
				byte[] z = new byte[x.Length - 1 + (y.Length - 1) + 1];
				x.CopyTo(z, 0);
				// Writing y from x.Length - 1 puts y's first data byte over x's pad, and y's own
				// pad lands in z's last slot as the new pad.
				y.CopyTo(z, (x.Length - 1));

				return z;
			}
			catch (Exception ex)
			{
				Log("ArrayConcat: "+ex.Message);
			}

			return null;
		}

		/// <summary>
		/// Returns the absolute index of the first full match of item in source[startIdx ..
		/// startIdx+count), or -1. A match that would run past the window is rejected, so a tag
		/// split across two chunks is not reported until the rest arrives.
		/// </summary>
		private int FindSubstring(byte[] source, byte[] item, int startIdx, int count)
		{
			bool found = false;
			int retVal = -1;

			found = false;
			try
			{
				// Each retry searches only the remainder of the window, which keeps the scan
				// inside startIdx+count.
				for (int idx = Array.IndexOf(source, item[0], startIdx, count); idx >= 0; idx = Array.IndexOf(source, item[0], idx + 1, count - (idx - startIdx)))
				{
					// Each candidate starts as a match; any differing byte, or any byte past the
					// window, clears it. For a one-byte item the inner loop never runs, so the
					// first occurrence is the match.
					found = true;
					for (int srcId = 1; srcId <= (item.Length - 1); srcId += 1)
					{
						// Example: window 0 to 5 (count 6), item "<?", '<' at 5: 5 + 1 is not
						// below 6, so this candidate fails and the search resumes at 6 with count
						// 1, which inspects only the pad byte the callers leave after the window.
						if (((idx+srcId) < (startIdx+count))) 
						{
							if (source[idx + srcId] != item[srcId])
							{
								found = false;
								break;
							}
						}
						else
						{
							// The loop is not left here, but nothing later sets found back to
							// true, so the candidate stays rejected.
							found = false;
						}
					}
					if (found)
					{
						retVal = idx;
						break;
					}
				}
			}
			catch (Exception ex)
			{
			}

			// Returns -1 both for no match and for an exception. Callers subtract startIndex, so
			// either way they see a negative relative index.
			return retVal;
		}

		/// <summary>
		/// Maps a root element name, compared case-insensitively, to the class used to deserialize
		/// it. Note that "playevent" maps to PlayMessageEvent.
		/// </summary>
		private System.Type FindType(string name)
		{
			try
			{
                // Logs every root name seen, independent of LogVerbose.
                Log("XmlApiClient.FindType " + name);

                // The incoming name is lower-cased and compared with lower-case literals, so roots
                // such as HeldEvent and heldevent select the same class.
                string NAME = name.ToLower();
                // Each branch returns at once and all the literals differ, so at most one
                // comparison can succeed and the branch order does not affect the result.
                if        (NAME == "answercallresponse")
                {
                    return typeof(XmlApiCommon.AnswerCallResponse);
                }
                else if (NAME == "associatedataresponse")
                {
                    return typeof(XmlApiCommon.AssociateDataResponse);
                }
                else if (NAME == "callclearedevent")
                {
                    return typeof(XmlApiCommon.CallClearedEvent);
                }
                else if (NAME == "clearconnectionresponse")
                {
                    return typeof(XmlApiCommon.ClearConnectionResponse);
                }
                else if (NAME == "callinformationevent")
                {
                    return typeof(XmlApiCommon.CallInformationEvent);
                }
                else if (NAME == "conferencedevent")
                {
                    return typeof(XmlApiCommon.ConferencedEvent);
                }
                else if (NAME == "connectionclearedevent")
                {
                    return typeof(XmlApiCommon.ConnectionClearedEvent);
                }
                else if (NAME == "cstaerrorcode")
                {
                    return typeof(XmlApiCommon.CSTAErrorCode);
                }
                else if (NAME == "deletemessageresponse")
                {
                    return typeof(XmlApiCommon.DeleteMessageResponse);
                }
                else if (NAME == "deliveredevent")
                {
                    return typeof(XmlApiCommon.DeliveredEvent);
                }
                else if (NAME == "establishedevent")
                {
                    return typeof(XmlApiCommon.EstablishedEvent);
                }
                else if (NAME == "failedevent")
                {
                    return typeof(XmlApiCommon.FailedEvent);
                }
                else if (NAME == "heldevent")
                {
                    return typeof(XmlApiCommon.HeldEvent);
                }
                else if (NAME == "holdcallresponse")
                {
                    return typeof(XmlApiCommon.HoldCallResponse);
                }
                else if (NAME == "makecallresponse")
                {
                    return typeof(XmlApiCommon.MakeCallResponse);
                }
                else if (NAME == "monitorstartresponse")
                {
                    return typeof(XmlApiCommon.MonitorStartResponse);
                }
                else if (NAME == "monitorstatus")
                {
                    return typeof(XmlApiCommon.MonitorStatus);
                }
                else if (NAME == "networkreachedevent")
                {
                    return typeof(XmlApiCommon.NetworkReachedEvent);
                }
                else if (NAME == "originatedevent")
                {
                    return typeof(XmlApiCommon.OriginatedEvent);
                }
                else if (NAME == "playevent")
                {
                    return typeof(XmlApiCommon.PlayMessageEvent);
                }
                else if (NAME == "playmessageresponse")
                {
                    return typeof(XmlApiCommon.PlayMessageResponse);
                }
                else if (NAME == "privateevent")                    
                {
                    return typeof(XmlApiCommon.PrivateEvent);
                }
                else if (NAME == "recordevent")
                {
                    return typeof(XmlApiCommon.RecordEvent);
                }
                else if (NAME == "recordmessageresponse")
                {
                    return typeof(XmlApiCommon.RecordMessageResponse);
                }
                else if (NAME == "resumeresponse")
                {
                    return typeof(XmlApiCommon.ResumeResponse);
                }
                else if (NAME == "retrievecallresponse")
                {
                    return typeof(XmlApiCommon.RetrieveCallResponse);
                }
                else if (NAME == "retrievedevent")
                {
                    return typeof(XmlApiCommon.RetrievedEvent);
                }
                else if (NAME == "senduserinformationresponse")
                {
                    return typeof(XmlApiCommon.SendUserInformationResponse);
                }
                else if (NAME == "singlesteptransfercallresponse")
                {
                    return typeof(XmlApiCommon.SingleStepTransferCallResponse);
                }
                else if (NAME == "suspendrecordevent")
                {
                    return typeof(XmlApiCommon.SuspendRecordEvent);
                }
                else if (NAME == "suspendresponse")
                {
                    return typeof(XmlApiCommon.SuspendResponse);
                }
                else if (NAME == "transferredevent")
                {
                    return typeof(XmlApiCommon.TransferredEvent);
                }
			}
			catch (Exception ex)
			{
				// Reached when lower-casing throws, for example for a null name; the method then
				// falls through to typeof(object) like an unknown name.
				Log("FindType: "+ex.Message);
			}

			// Unknown names fall through to object. A message of such a type is at most logged,
			// because the deserialize call in OnDataReceived catches and logs its failure.
			return typeof(object);
		}

		/// <summary>
		/// Completion callback for BeginReceive. It appends the new bytes, deserializes and
		/// dispatches every complete message now buffered, then issues the next receive.
		/// </summary>
		public void OnDataReceived(IAsyncResult asyn)
		{
			try
			{
				// AsyncState is the SocketPacket that WaitForData created for this receive, so its
				// buffer holds this completion's bytes and no other receive writes into it.
				SocketPacket theSockId = (SocketPacket) asyn.AsyncState;
				// EndReceive returns how many bytes arrived and rethrows any error of the receive,
				// which then lands in the matching catch at the end.
				int iRx = theSockId.thisSocket.EndReceive(asyn);
                // A zero count means the peer closed its side of the connection. DisconnectedEvent
                // is raised and the method returns without calling WaitForData, which ends the
                // receive loop.
                if (iRx == 0)
                {
                    DisconnectedEventEventHandler dc = DisconnectedEventEvent;
                    if (dc != null)
                        dc();
                    return;
                }
                // One byte longer than the data received. This is the trailing pad byte that
                // ArrayConcat and ParseMessage (length = Length - 1) both expect.
                byte[] tempBuffer = new byte[iRx+1]; 

				// Copies exactly iRx bytes; tempBuffer's last slot keeps its default value and
				// serves as the pad byte.
				Array.Copy(theSockId.dataBuffer, tempBuffer, iRx);

                // Example: right after a message has been cut off, workingBuffer holds only its
                // pad (length 1), so a chunk with iRx = 10 goes through ArrayConcat and gives 1 -
                // 1 + 10 + 1 = 11 bytes, the 10 new ones plus a pad.
                if ((m_ClientData.workingBuffer == null) || (m_ClientData.workingBuffer.Length == 0))
				{
                    m_ClientData.workingBuffer = tempBuffer;
                }
                else
                {
                    m_ClientData.workingBuffer = ArrayConcat(m_ClientData.workingBuffer, tempBuffer);
                }

                // A single chunk can hold several messages, or none. The loop drains all complete
                // ones and leaves any partial message buffered for the next callback.
                while (ParseMessage())
                {
                    // The stream reads exactly the bytes ParseMessage cut off, from the XML
                    // declaration through the end of the root element.
                    MemoryStream xmlMessage = new MemoryStream(m_ClientData.messageBuffer);
                    object tmpObj = null;

                    try
                    {
                        // The namespace must match the one Send uses, otherwise root elements
                        // would not bind to the CSTA classes.
                        XmlSerializer x = new XmlSerializer(m_ClientData.typeID, "http://www.ecma.ch/standards/ecma-323/csta/ed2");
                        // A new XmlSerializer is built for each message from the type FindType
                        // picked when the root name was read; typeID therefore belongs to the
                        // message just cut, not to a later one.
                        tmpObj = x.Deserialize(xmlMessage);
                        // SendEvent catches its own exceptions, so a failing event handler is
                        // logged there and does not reach the catch below.
                        SendEvent(tmpObj);
                    }
                    catch (Exception ex)
                    {
                        // A message that fails to deserialise is logged and skipped; the Reset
                        // after it still runs and the loop moves on to the next buffered message.
                        Log(ex.Message);
                    }

                    // Clears the per-message parse state before the next message is looked for.
                    m_ClientData.Reset();
                }

                //Since the server responder might have 
                //sent us more than one message, we wait 
                //for another client reply
                WaitForData();
            }
            catch (ObjectDisposedException oex)
            {
                // EndReceive on a socket that has been disposed throws ObjectDisposedException.
                // That is reported as a disconnect rather than an error, and no further receive is
                // started.
                DisconnectedEventEventHandler d = DisconnectedEventEvent;
                if (d != null)
                    d();
            }
            catch (SocketException se)
            {
                // A socket error ends the receive loop: this path does not call WaitForData, so no
                // more data is read unless WaitForData is called again.
                Log("OnDataReceived: SocketException: " + se.Message);
                ErrorEventEventHandler e = ErrorEventEvent;
                if (e != null)
                    e(XmlApiCommon.ERRORS.CLIENT_SOCKET_ERROR);
            }
            catch (Exception ex)
            {
                // Any other exception gets the same CLIENT_SOCKET_ERROR code and also stops the
                // loop.
                Log("OnDataReceived: "+ex.Message);
                ErrorEventEventHandler e = ErrorEventEvent;
                if (e != null)
                    e(XmlApiCommon.ERRORS.CLIENT_SOCKET_ERROR);
            }
        }

        /// <summary>
        /// State machine over workingBuffer. NO_HEADER finds "&lt;?". NO_LT finds the next "&lt;",
        /// which opens the root element. MESSAGE_NAME reads the name up to the first space. PARSING
        /// looks for "Name&gt;" or a bare "/&gt;". It returns true with messageBuffer set when one
        /// whole message is cut off the front of workingBuffer. It returns false when more bytes
        /// are needed. startIndex keeps the progress between calls.
        /// </summary>
        private bool ParseMessage()
        {
            try
            {
                string fullMessage = string.Empty;
                // Excludes the trailing pad byte, so searches never match it.
                int length = m_ClientData.workingBuffer.Length - 1;
                // Scratch array that each buffer rebuild resizes and fills. workingBuffer always
                // receives a Clone of it, so the two never share storage.
                byte[] newBuffer = new byte[2];

                // With nothing past the cursor there is nothing to scan. A buffer that holds only
                // its pad has length 0, so the call returns false at once.
                if (length > (m_ClientData.startIndex - 0))
                {
                    // The tokens are encoded with the same ClientData encoding that later decodes
                    // the root name, so the byte searches and the decoded className agree.
                    byte[] xmlHeaderCloseBytes = m_ClientData.encoding.GetBytes(">");
                    byte[] xmlHeaderOpenBytes = m_ClientData.encoding.GetBytes("<?");
                    byte[] spaceBytes = m_ClientData.encoding.GetBytes(" ");
                    byte[] xmlOpenBytes = m_ClientData.encoding.GetBytes("<");
                    byte[] slashXmlCloseBytes = m_ClientData.encoding.GetBytes("/>");

                    int index;
                    // Each pass handles the current state. A break out of the switch recomputes
                    // length and runs the next pass. A return leaves the method with state and
                    // cursor kept in ClientData, so the next call, usually after more bytes
                    // arrive, resumes where this one stopped.
                    while (true)
                    {
                        Array.Clear(newBuffer, 0, newBuffer.Length);

                        switch (m_ClientData.parseState)
                        {
                             case XmlApiCommon.PARSE_STATES.WAIT_FOR_START_OF_VERSION:
                                // Example, followed through the cases below: for "<?x?><A b>c</A>"
                                // plus pad, length is 15 and "<?" is found at 0, so the cursor
                                // moves to 2 and the state becomes WAIT_FOR_START_OF_CLASS.
                                index = FindSubstring(m_ClientData.workingBuffer, xmlHeaderOpenBytes, m_ClientData.startIndex, length- m_ClientData.startIndex);
                                // From here on, index is relative to the cursor. A miss (-1)
                                // becomes -1 - startIndex, which is always negative, so the tests
                                // below read any negative value as not found.
                                index = index - m_ClientData.startIndex;

                                // The header must sit exactly at startIndex to advance. If it sits
                                // further on, the leading bytes are dropped and the scan restarts
                                // from the header.
                                if (index == 0)
                                {
                                    m_ClientData.startIndex += index + xmlHeaderOpenBytes.Length;
                                    m_ClientData.parseState = XmlApiCommon.PARSE_STATES.WAIT_FOR_START_OF_CLASS;

                                    // Stops when the cursor has reached the end of the data, so
                                    // the next chunk resumes in the new state.
                                    if (length <= m_ClientData.startIndex)
                                    {
                                        return false;
                                    }
                                }
                                else if (index > 0)
                                {
                                    // The new array is one byte longer than the bytes kept, so the
                                    // shifted data again ends in a pad. Example: length 20 with
                                    // the header at 7 keeps 13 bytes in an array of 14.
                                    Array.Resize(ref newBuffer, length - index + 1);
                                    Array.Copy(m_ClientData.workingBuffer, index, newBuffer, 0, (length - index));

                                    m_ClientData.workingBuffer = (byte[])newBuffer.Clone();
                                    m_ClientData.Reset();
                                }
                                else
                                {
                                    // No "<?" in the unread bytes: everything is kept and the call
                                    // waits for the next chunk.
                                    return false;
                                }
							    break;
                            case XmlApiCommon.PARSE_STATES.WAIT_FOR_START_OF_CLASS:
                                // Example continued: from the cursor at 2 the next "<" is at 5,
                                // relative 3. The cursor becomes 6, the first letter of the root
                                // name, and the state becomes WAIT_FOR_END_OF_CLASS_NAME.
                                index = FindSubstring(m_ClientData.workingBuffer, xmlOpenBytes, m_ClientData.startIndex, length - m_ClientData.startIndex);
                                index = index - m_ClientData.startIndex;

                                if (index >= 0)
                                {
                                    m_ClientData.startIndex += index + xmlOpenBytes.Length;
                                    m_ClientData.parseState = XmlApiCommon.PARSE_STATES.WAIT_FOR_END_OF_CLASS_NAME;

                                    if (length <= m_ClientData.startIndex)
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    index = fullMessage.IndexOf("<?");
                                    if (index > 0)
                                    {
                                        Array.Resize(ref newBuffer, length - index + 1);
                                        Array.Copy(m_ClientData.workingBuffer, index, newBuffer, 0, (length - index));

                                        m_ClientData.workingBuffer = (byte[])newBuffer.Clone();
                                        m_ClientData.Reset();
                                    }
                                    else
                                    {
                                        // Without a "<" past the cursor yet, the state and cursor
                                        // stay as they are until more bytes arrive.
                                        return false;
                                    }
                                }
							    break;
						    // The root name ends at the first space, so the root element must
						    // carry at least one attribute, such as xmlns, before it is
						    // recognised.
						    case XmlApiCommon.PARSE_STATES.WAIT_FOR_END_OF_CLASS_NAME:
                                // Example continued: from the cursor at 6 the first space is at 7,
                                // relative 1, so className is the single byte at 6, "A", and the
                                // cursor moves to 8.
                                index = FindSubstring(m_ClientData.workingBuffer, spaceBytes, m_ClientData.startIndex, length - m_ClientData.startIndex);
                                index = index - m_ClientData.startIndex;
                            
                                if (index >= 0)
                                {
                                    // The name is taken byte for byte, in its original case,
                                    // because it is reused below to build the closing pattern,
                                    // which must match the server's bytes.
                                    m_ClientData.className = m_ClientData.encoding.GetString(m_ClientData.workingBuffer, m_ClientData.startIndex, index);
                                    // The type is chosen as soon as the name is known, before the
                                    // end of the message is found, so typeID is already set
                                    // whenever ParseMessage returns true.
                                    m_ClientData.typeID = FindType(m_ClientData.className);
                                    m_ClientData.startIndex += index + spaceBytes.Length;
                                    m_ClientData.parseState = XmlApiCommon.PARSE_STATES.WAIT_FOR_END_OF_CLASS;
                                    if (length <= m_ClientData.startIndex)
                                    {
                                        return false;
                                    }
							    }
                                else
                                {
                                    index = FindSubstring(m_ClientData.workingBuffer, xmlHeaderOpenBytes, m_ClientData.startIndex, length - m_ClientData.startIndex);
                                    index = index - m_ClientData.startIndex;

                                    // No space yet. If another "<?" appears later, the buffer is
                                    // shifted to it and parsing restarts. Otherwise the code waits
                                    // for more data.
                                    if (index > 0)
                                    {
                                        Array.Resize(ref newBuffer, length - index + 1);
                                        Array.Copy(m_ClientData.workingBuffer, index, newBuffer, 0, (length - index));

                                        m_ClientData.workingBuffer = (byte[])newBuffer.Clone();
                                        m_ClientData.Reset();
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
							    break;
                            case XmlApiCommon.PARSE_STATES.WAIT_FOR_END_OF_CLASS:
                                // Searching for "Name>" also matches the closing tag "</Name>".
                                // Example: for "<?xml ...?><HeldEvent xmlns=...>...</HeldEvent>",
                                // className is "HeldEvent" and the match ends the message.
                                byte[] closingBytes = m_ClientData.encoding.GetBytes(m_ClientData.className + ">");

                                // Example continued: from the cursor at 8 the first "A>" begins at
                                // 13, inside "</A>", relative 5.
                                index = FindSubstring(m_ClientData.workingBuffer, closingBytes, m_ClientData.startIndex, length - m_ClientData.startIndex);
                                index = index - m_ClientData.startIndex;

                                if (index >= 0)
                                {
                                    // The message runs from index 0, including the XML prolog,
                                    // through the end of the closing bytes.
                                    byte[] messageBuffer = new byte[m_ClientData.startIndex + index +  closingBytes.Length - 1 + 1];
                                    Array.Copy(m_ClientData.workingBuffer, 0, messageBuffer, 0, messageBuffer.Length);

                                    m_ClientData.messageBuffer = messageBuffer;
                                
                                    // Whatever follows the message stays at the front of
                                    // workingBuffer, pad byte included, ready for the next pass.
                                    int newSize = m_ClientData.workingBuffer.Length - messageBuffer.Length;
                                                                
                                    // Example continued: the 16-byte buffer (15 plus pad) minus 15
                                    // leaves newSize 1, just the pad, so the next call finds
                                    // length 0 and returns false.
                                    Array.Resize(ref newBuffer, newSize);
                                    Array.Copy(m_ClientData.workingBuffer, messageBuffer.Length, newBuffer, 0, newSize);

                                    m_ClientData.workingBuffer = (byte[])newBuffer.Clone();
                                    // Cursor and state return to the start, so the next pass scans
                                    // the leftover bytes from their XML declaration onward.
                                    m_ClientData.startIndex = 0;
                                    m_ClientData.parseState = XmlApiCommon.PARSE_STATES.WAIT_FOR_START_OF_VERSION;

                                    if (_logVerbose == true) Log(fullMessage + "\r\n");

                                    return true;
                                }
                                else
                                {
                                    // Reached while "Name>" is absent: either the root element
                                    // closed itself with "/>" or its closing tag has not arrived
                                    // yet.
                                    index = FindSubstring(m_ClientData.workingBuffer, slashXmlCloseBytes, m_ClientData.startIndex, length - m_ClientData.startIndex);
                                    index = index - m_ClientData.startIndex;

                                    // A "/>" counts as the end of the message only when no further
                                    // "<" follows the cursor, meaning the root element was
                                    // self-closing.
                                    if ((index >= 0) && (FindSubstring(m_ClientData.workingBuffer, xmlOpenBytes, m_ClientData.startIndex, length - m_ClientData.startIndex) < 0))
                                    {
                                        // Example: "<?x?><A b/>" has "/>" at 9, relative 1 from
                                        // the cursor at 8, and no "<" after the cursor, so the
                                        // length is 8 + 1 + 1 + 1 = 11, the whole document.
                                        byte[] messageBuffer = new byte[m_ClientData.startIndex + index + (slashXmlCloseBytes.Length - 1) + 1];

                                        Array.Copy(m_ClientData.workingBuffer, 0, messageBuffer, 0, messageBuffer.Length);

                                        m_ClientData.messageBuffer = messageBuffer;

                                        int newSize = m_ClientData.workingBuffer.Length - messageBuffer.Length;

                                        Array.Resize(ref newBuffer, newSize);
                                        Array.Copy(m_ClientData.workingBuffer, messageBuffer.Length, newBuffer, 0, newSize);

                                        m_ClientData.workingBuffer = (byte[])newBuffer.Clone();
                                        m_ClientData.startIndex = 0;
                                        m_ClientData.parseState = XmlApiCommon.PARSE_STATES.WAIT_FOR_START_OF_VERSION;

                                        if (_logVerbose == true) Log(fullMessage + "\r\n");

                                        return true;
                                    }
                                    else
                                    {
                                        index = FindSubstring(m_ClientData.workingBuffer, xmlHeaderOpenBytes, m_ClientData.startIndex, length - m_ClientData.startIndex);
                                        index = index - m_ClientData.startIndex;

                                        if (index > 0)
                                        {
                                            Array.Resize(ref newBuffer, length - index + 1);
                                            Array.Copy(m_ClientData.workingBuffer, index, newBuffer, 0, (length - index));

                                            m_ClientData.workingBuffer = (byte[])newBuffer.Clone();
                                            m_ClientData.Reset();
                                        }
                                        else
                                        {
                                            // With neither end marker present and no later "<?"
                                            // past the cursor, all bytes are kept and the state
                                            // stays WAIT_FOR_END_OF_CLASS for the next chunk.
                                            return false;
                                        }
                                    }
                                }
							    break;
						    // A state outside the four handled above is cleared through Reset, and
						    // the call waits for more data.
						    default:
							    m_ClientData.Reset();
                                return false;
					    }

                        // Recomputed because a case above may have replaced workingBuffer with a
                        // shorter copy; the pad is again left out.
                        length = m_ClientData.workingBuffer.Length - 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception leaves the loop with false; workingBuffer, cursor and state stay
                // as they were when it was thrown.
                Log("ParseMessage: " + ex.Message);
            }

			return false;
		}

		/// <summary>
		/// Every message goes to RxEvent first, then to the one event whose type matches exactly.
		/// Subclasses do not match any branch.
		/// </summary>
		private void SendEvent(object o)
		{
			try
			{
                // RxEvent runs first and inside the same try, so if one of its handlers throws,
                // the typed event for this message is skipped and only a log line remains.
                RxEventEventHandler re = RxEventEvent;
                if (re != null)
                    re(o);

                // The comparisons use exact runtime types, one for each XmlApiCommon class that
                // FindType can return, so the typed events cover the same set of root names.
                if (o.GetType() == typeof(XmlApiCommon.AnswerCallResponse))
				{
                    AnswerCallResponseEventHandler e = AnswerCallResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.AnswerCallResponse) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.AssociateDataResponse))
				{
                    AssociateDataResponseEventHandler e = AssociateDataResponseEvent;
                    if (e != null)
                        e((XmlApiCommon.AssociateDataResponse)o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.CallClearedEvent))
				{
                    CallClearedEventEventHandler e = CallClearedEventEvent;
                    if (e != null)
					    e((XmlApiCommon.CallClearedEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.CallInformationEvent))
				{
                    CallInformationEventEventHandler e = CallInformationEventEvent;
                    if (e != null)
					    e((XmlApiCommon.CallInformationEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.ClearConnectionResponse))
				{
                    ClearConnectionResponseEventHandler e = ClearConnectionResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.ClearConnectionResponse) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.ConferencedEvent))
				{
                    ConferencedEventEventHandler e = ConferencedEventEvent;
                    if (e != null)
					    e((XmlApiCommon.ConferencedEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.ConnectionClearedEvent))
				{
                    ConnectionClearedEventEventHandler e = ConnectionClearedEventEvent;
                    if (e != null)
					    e((XmlApiCommon.ConnectionClearedEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.CSTAErrorCode))
				{
                    CSTAErrorCodeEventHandler e = CSTAErrorCodeEvent;
                    if (e != null)
					    e((XmlApiCommon.CSTAErrorCode) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.DeleteMessageResponse))
				{
                    DeleteResponseEventHandler e = DeleteResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.DeleteMessageResponse) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.DeliveredEvent))
				{
                    DeliveredEventEventHandler e = DeliveredEventEvent;
                    if (e != null)
					    e((XmlApiCommon.DeliveredEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.EstablishedEvent))
				{
                    EstablishedEventEventHandler e = EstablishedEventEvent;
                    if (e != null)
					    e((XmlApiCommon.EstablishedEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.FailedEvent))
				{
                    FailedEventEventHandler e = FailedEventEvent;
                    if (e != null)
					    e((XmlApiCommon.FailedEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.HeldEvent))
				{
                    HeldEventEventHandler e = HeldEventEvent;
                    if (e != null)
					    e((XmlApiCommon.HeldEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.HoldCallResponse))
				{
                    HoldCallResponseEventHandler e = HoldCallResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.HoldCallResponse) o);
				}
                else if (o.GetType() == typeof(XmlApiCommon.MonitorStartResponse))
                {
                    MonitorStartResponseEventHandler e = MonitorStartResponseEvent;
                    if (e != null)
                        e((XmlApiCommon.MonitorStartResponse)o);
                }
                else if (o.GetType() == typeof(XmlApiCommon.MakeCallResponse))
				{
                    MakeCallResponseEventHandler e = MakeCallResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.MakeCallResponse) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.MonitorStatus))
				{
                    MonitorStatusEventHandler e = MonitorStatusEvent;
                    if (e != null)
					    e((XmlApiCommon.MonitorStatus) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.NetworkReachedEvent))
				{
                    NetworkReachedEventEventHandler e = NetworkReachedEventEvent;
                    if (e != null)
					    e((XmlApiCommon.NetworkReachedEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.OriginatedEvent))
				{
                    OriginatedEventEventHandler e = OriginatedEventEvent;
                    if (e != null)
					    e((XmlApiCommon.OriginatedEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.PlayMessageEvent))
				{
                    PlaybackEventEventHandler e = PlaybackEventEvent;
                    if (e != null)
					    e((XmlApiCommon.PlayMessageEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.PlayMessageResponse))
				{
                    PlayResponseEventHandler e = PlayResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.PlayMessageResponse) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.PrivateEvent))
				{
                    PrivateDataEventEventHandler e = PrivateDataEventEvent;
                    if (e != null)
					    e((XmlApiCommon.PrivateEvent) o);
				}
                else if (o.GetType() == typeof(XmlApiCommon.RecordEvent))
                {
                    RecordingEventEventHandler e = RecordingEventEvent;
                    if (e != null)
                        e((XmlApiCommon.RecordEvent)o);
                }
				else if (o.GetType() == typeof(XmlApiCommon.RecordMessageResponse))
				{
                    RecordResponseEventHandler e = RecordResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.RecordMessageResponse) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.ResumeResponse))
				{
                    ResumeResponseEventHandler e = ResumeResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.ResumeResponse) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.RetrieveCallResponse))
				{
                    RetrieveCallResponseEventHandler e = RetrieveCallResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.RetrieveCallResponse) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.RetrievedEvent))
				{
                    RetrievedEventEventHandler e = RetrievedEventEvent;
                    if (e != null)
					    e((XmlApiCommon.RetrievedEvent) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.SendUserInformationResponse))
				{
                    SendUserInformationResponseEventHandler e = SendUserInformationResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.SendUserInformationResponse) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.SingleStepTransferCallResponse))
				{
                    SingleStepTransferCallResponseEventHandler e = SingleStepTransferCallResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.SingleStepTransferCallResponse) o);
				}
                else if (o.GetType() == typeof(XmlApiCommon.SuspendRecordEvent))
                {
                    SuspendRecordingEventEventHandler e = SuspendRecordingEventEvent;
                    if (e != null)
                        e((XmlApiCommon.SuspendRecordEvent)o);
                }
				else if (o.GetType() == typeof(XmlApiCommon.SuspendResponse))
				{
                    SuspendRecordingResponseEventHandler e = SuspendRecordingResponseEvent;
                    if (e != null)
					    e((XmlApiCommon.SuspendResponse) o);
				}
				else if (o.GetType() == typeof(XmlApiCommon.TransferredEvent))
				{
                    TransferredEventEventHandler e = TransferredEventEvent;
                    if (e != null)
					    e((XmlApiCommon.TransferredEvent) o);
				}
				else
				{
					// An object whose type has no branch reaches subscribers only through RxEvent
					// and is logged here with its type name.
					Log("SendEvent: bad type: "+o.GetType().ToString());
				}
			}
			catch (Exception ex)
			{
				// Exceptions from typed handlers also end here. A throwing subscriber also keeps
				// later subscribers of the same event from running, because a multicast delegate
				// stops at the first exception; the receive loop itself carries on.
				Log("SendEvent: "+ex.Message);
			}
		}

        /// <summary>
        /// Each receive gets its own SocketPacket, so the buffer handed to OnDataReceived is never
        /// reused by a later receive. The callback delegate is created once and reused.
        /// </summary>
        public void WaitForData()
        {
            try
            {
                if (m_pfnCallBack == null)
                {
                    m_pfnCallBack = new AsyncCallback(OnDataReceived);
                }
                SocketPacket theSocPkt = new SocketPacket();
                // The packet keeps its own socket reference, so OnDataReceived ends the receive on
                // the socket that began it, even if ShutdownHandler clears workerSocket in the
                // meantime.
                theSocPkt.thisSocket = m_ClientData.workerSocket;

                // Start receiving any data written by the connected client
                // asynchronously
                m_result = m_ClientData.workerSocket.BeginReceive(theSocPkt.dataBuffer, 0, theSocPkt.dataBuffer.Length, SocketFlags.None, m_pfnCallBack, theSocPkt);

            }
            catch (SocketException se)
            {
                // BeginReceive throws here when the socket is closed or has failed. The error is
                // reported and no receive is left pending, so the loop stops.
                Log("WaitForData: SocketException: " + se.Message);
                ErrorEventEventHandler e = ErrorEventEvent;
                if (e != null)
                    e(XmlApiCommon.ERRORS.CLIENT_SOCKET_ERROR);
            }
            catch (Exception ex)
            {
                // A null worker socket, as after ShutdownHandler, gives a NullReferenceException
                // that ends here with the same error code.
                Log("WaitForData: "+ex.Message);
                ErrorEventEventHandler e = ErrorEventEvent;
                if (e != null)
                    e(XmlApiCommon.ERRORS.CLIENT_SOCKET_ERROR);
            }
        }

		/// <summary>
		/// Serialises o with the same CSTA namespace the receiver expects, encodes it as UTF-8
		/// without a byte order mark, and writes it under sendLock. Returns false, after logging,
		/// on any failure, including a client that never connected.
		/// </summary>
		public bool Send(object o)
		{
			try
			{
                // The lock spans serialisation as well as the write, so concurrent senders wait
                // for each whole request in turn.
                lock(sendLock) {
                    // The namespace is passed as the default for the root type, so the root
                    // element is written in it unless the class's own attributes choose another;
                    // OnDataReceived deserialises with the same namespace.
                    XmlSerializer x = new XmlSerializer(o.GetType(), "http://www.ecma.ch/standards/ecma-323/csta/ed2");

                    MemoryStream m = new MemoryStream();
                    XmlApiCommon.NonXsiTextWriter XmlTextWriter = new XmlApiCommon.NonXsiTextWriter(m, new UTF8Encoding(false));
                    XmlTextWriter.Formatting = Formatting.Indented;
                    // Serialising into a memory stream first means a serialisation failure throws
                    // before any byte reaches the socket, so it leaves nothing half-written on the
                    // wire.
                    x.Serialize(XmlTextWriter, o);

				    // The bytes are decoded back to text because the StreamWriter takes strings;
				    // it encodes them again on Write.
				    string xmlMessage = encoder.GetString(m.ToArray());

                    // The logged length counts UTF-16 characters, not the bytes sent; for
                    // non-ASCII content the two differ.
                    Log("XmlApiClient.Send message length = " + xmlMessage.Length.ToString());
                    m_streamWriter.Write(xmlMessage);
                    m.Close();
                    m.Dispose();

				    return true;
                }
			}
			catch (Exception ex)
			{
				Log("Send: "+ex.Message);
			}

			return false;
		}

		/// <summary>
		/// Every request helper below follows one pattern: build the XmlApiCommon request, copy the
		/// arguments into it, and return Send's result. An exception while filling the request is
		/// logged under the helper's name and gives false, the same result as a failed write.
		/// </summary>
		public bool AnswerCall(string callID, string deviceID)
		{
			try
			{
                XmlApiCommon.AnswerCall m = new XmlApiCommon.AnswerCall();
				m.callToBeAnswered.callID = callID;
				m.callToBeAnswered.deviceID = deviceID;

				// true means only that the request was written to the socket; whatever the server
				// sends back arrives later, on the receive thread, as an event.
				return Send(m);
			}
			catch (Exception ex)
			{
				Log("AnswerCall: "+ex.Message);
			}

			return false;
		}

        /// <summary>
        /// A non-empty deviceInfo takes precedence, and the call and device IDs are then not sent.
        /// </summary>
        public bool AssociateData(string callId, string deviceID, string deviceInfo)
		{
			try
			{
                XmlApiCommon.AssociateData m = new XmlApiCommon.AssociateData();

                // IsNullOrEmpty treats null and "" alike, so either value selects the
                // call-and-device form.
                if (string.IsNullOrEmpty(deviceInfo))
                {
                    m.existingCall.callID = callId;
                    m.existingCall.deviceID = deviceID;
                }
                else
                {
                    m.deviceInfo = deviceInfo;
                }

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("AssociateData: "+ex.Message);
			}

			return false;
		}

		public bool SendCallInformation(string deviceID, string data)
		{
			try
			{
                // The class that is dispatched inbound to CallInformationEvent is reused here as
                // an outbound request; only the device identifier and the user data are filled in.
                XmlApiCommon.CallInformationEvent m = new XmlApiCommon.CallInformationEvent();

                m.device.deviceIdentifier = deviceID;
				// A fresh UserData replaces whatever the request held before its Item is set,
				// unlike SendUserInformation below, which writes into the existing object.
				m.userData = new XmlApiCommon.UserData();
				m.userData.Item = data;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("AssociateData: "+ex.Message);
			}

			return false;
		}

		public bool ClearConnection(string callID, string deviceID)
		{
			try
			{
                XmlApiCommon.ClearConnection m = new XmlApiCommon.ClearConnection();
				m.connectionToBeCleared.callID = callID;
				m.connectionToBeCleared.deviceID = deviceID;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("ClearConnection: "+ex.Message);
			}

			return false;
		}

		public bool DeleteAudio(string name, string folder, bool all)
		{
			try
			{
                XmlApiCommon.DeleteMessage m = new XmlApiCommon.DeleteMessage();

				m.messageToBeDeleted = name;

				// privateData and Folder are created only when the request left them null, so
				// anything the request class already built is kept and only the folder path is
				// overwritten.
				if (m.privateData == null)
				{
					m.privateData = new XmlApiCommon.MsgPrivateData();
				}
				if (m.privateData.Folder == null)
				{
					m.privateData.Folder = new XmlApiCommon.MsgPrivate();
				}

				m.privateData.Folder.folderPath = folder;

                // Without this flag, deleteTarget stays at its default and only the named message
                // is addressed.
                if (all)
                {
                    m.privateData.Folder.deleteTarget = "ALL";
                }
				
				return Send(m);
			}
			catch (Exception ex)
			{
				Log("DeleteAudio Error: "+ex.Message);
			}

			return false;
		}

        public bool DeflectCall(string callID, string deviceID, string newDestination)
		{
			try
			{
                XmlApiCommon.DeflectCall m = new XmlApiCommon.DeflectCall();

				m.callToBeDiverted.callID = callID;
				m.callToBeDiverted.deviceID = deviceID;
				// newDestination is passed through unchanged; the helper does not check its form.
				m.newDestination = newDestination;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("DeflectCall: "+ex.Message);
			}

			return false;
		}

		public bool DialDigits(string callID, string digits)
		{
			try
			{
                XmlApiCommon.DialDigits m = new XmlApiCommon.DialDigits();

				// Only a call ID identifies the target here; unlike the other call helpers, no
				// device ID is set.
				m.callID = callID;
				m.digits = digits;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("DialDigits: "+ex.Message);
			}

			return false;
		}

		public bool HoldCall(string callID, string deviceID)
		{
			try
			{
                XmlApiCommon.HoldCall m = new XmlApiCommon.HoldCall();

				m.callToBeHeld.callID = callID;
				m.callToBeHeld.deviceID = deviceID;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("HoldCall: "+ex.Message);
			}

			return false;
		}

		public bool MakeCall(string callingDevice, string calledDirectoryNumber, XmlApiCommon.AUTO_ORIGINATE autoOriginate)
		{
			try
			{
                XmlApiCommon.MakeCall m = new XmlApiCommon.MakeCall();

				// The three arguments map one to one onto the request fields, with autoOriginate
				// copied as given.
				m.autoOriginate = autoOriginate;
				m.calledDirectoryNumber = calledDirectoryNumber;
				m.callingDevice = callingDevice;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("MakeCall: "+ex.Message);
			}

			return false;
		}

		public bool MonitorStart(string deviceObject)
		{
			try
			{
                XmlApiCommon.MonitorStart m = new XmlApiCommon.MonitorStart();

                // Monitors are named by device here, but MonitorStop below takes a
                // monitorCrossRefID instead, so the caller has to keep that ID to stop the monitor
                // later.
                m.monitorObject.deviceObject = deviceObject;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("MonitorStart: "+ex.Message);
			}

			return false;
		}

		public bool MonitorStop(string monitorCrossRefID)
		{
			try
			{
                XmlApiCommon.MonitorStop m = new XmlApiCommon.MonitorStop();

				m.monitorCrossRefID = monitorCrossRefID;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("MonitorStop: "+ex.Message);
			}

			return false;
		}

		public bool PlayAudio(string name, string folder)
		{
			try
			{
                XmlApiCommon.PlayMessage m = new XmlApiCommon.PlayMessage();

				m.messageToBePlayed = name;
				// Unlike DeleteAudio, this method does not create privateData and Folder, so the
				// assignment works only if PlayMessage already provides them; otherwise it throws
				// and the method logs and returns false.
				m.privateData.Folder.folderPath = folder;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("PlayAudio Error: "+ex.Message);
			}

			return false;
		}

		public bool Record(string callID, string deviceID)
		{
			try
			{
                XmlApiCommon.RecordMessage m = new XmlApiCommon.RecordMessage();

				m.callToBeRecorded.callID = callID;
				m.callToBeRecorded.deviceID = deviceID;
                
				return Send(m);
			}
			catch (Exception ex)
			{
				Log("Record Error: " + ex.Message);
			}

			return false;
		}

        public bool ResumeRecording(string callID, string deviceID, string track)
		{
			try
			{
                XmlApiCommon.ResumeRecording m = new XmlApiCommon.ResumeRecording();

				m.connection.callID = callID;
				m.connection.deviceID = deviceID;
				// The track goes into the private folder data as recordingTrackNumber, passed as a
				// string with no check; SuspendRecording below fills the same field the same way.
				m.privateData.Folder.recordingTrackNumber = track;
                
				return Send(m);
			}
			catch (Exception ex)
			{
				Log("ResumeRecording Error: "+ex.Message);
			}

			return false;
		}

		public bool RetrieveCall(string callID, string deviceID)
		{
			try
			{
                XmlApiCommon.RetrieveCall m = new XmlApiCommon.RetrieveCall();

				// Takes the same call and device ID pair as HoldCall, here in the
				// callToBeRetrieved member.
				m.callToBeRetrieved.callID = callID;
				m.callToBeRetrieved.deviceID = deviceID;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("RetrieveCall: "+ex.Message);
			}

			return false;
		}

        public bool SendUserInformation(string callID, string deviceID, string data)
		{
			try
			{
                XmlApiCommon.SendUserInformation m = new XmlApiCommon.SendUserInformation();

				m.existingCall.callID = callID;
				m.existingCall.deviceID = deviceID;
				// Item is set on the userData the request already holds; if that member is null,
				// the assignment throws and the method logs and returns false.
				m.userData.Item = data;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("SendUserInformation: "+ex.Message);
			}

			return false;
		}

		/// <summary>
		/// Addresses the user data by destination address in the private data instead of by an
		/// existing call, so no call or device ID is set.
		/// </summary>
		public bool SendUserInformationDirect(XmlApiCommon.ADDRESS_TYPE destType, string destAddress, string data)
		{
			try
			{
                XmlApiCommon.SendUserInformation m = new XmlApiCommon.SendUserInformation();

                XmlApiCommon.SendUserPrivateData x;
				x = new XmlApiCommon.SendUserPrivateData();

				m.userData.Item = data;

				// existingCall is not filled in, so the request carries only the user data and, in
				// its private data, the destination type and address.
				x.DestInfo.destinationAddressInfo.addressType = destType;
				x.DestInfo.destinationAddressInfo.address = destAddress;
                // Assigning the filled private data object replaces any private data the request
                // had.
                m.privateData = x;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("SendUserInformation: "+ex.Message);
			}

			return false;
		}

		public bool SingleStepConferenceCall(string callID, string deviceID, string deviceToJoin, XmlApiCommon.PARTICIPATION_TYPE participationType)
		{
			try
			{
                XmlApiCommon.SingleStepConferenceCall m = new XmlApiCommon.SingleStepConferenceCall();

				m.activeCall.callID = callID;
				m.activeCall.deviceID = deviceID;
                m.deviceToJoin = deviceToJoin;
                // participationType is copied as given, so the caller chooses how the joining
                // device takes part.
                m.participationType = participationType;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("SingleStepConferenceCall: "+ex.Message);
			}

			return false;
		}

		public bool SingleStepTransferCall(string callID, string deviceID, string transferredTo)
		{
			try
			{
                XmlApiCommon.SingleStepTransferCall m = new XmlApiCommon.SingleStepTransferCall();

				m.activeCall.callID = callID;
				m.activeCall.deviceID = deviceID;
				// reason is not set here, so it keeps the request's default value.
				m.transferredTo = transferredTo;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("SingleStepTransferCall: "+ex.Message);
			}

			return false;
		}

		public bool VoiceMailTransferCall(string callID, string deviceID, string transferredTo)
		{
			try
			{
                XmlApiCommon.SingleStepTransferCall m = new XmlApiCommon.SingleStepTransferCall();

				m.activeCall.callID = callID;
				m.activeCall.deviceID = deviceID;
				m.transferredTo = transferredTo;
				// This is the only difference from SingleStepTransferCall: the voice-mail reason
				// goes with the transfer.
				m.reason = XmlApiCommon.CAUSE.voiceMail;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("VoiceMailTransferCall: "+ex.Message);
			}

			return false;
		}

        public bool SuspendRecording(string callID, string deviceID, string track)
		{
			try
			{
                XmlApiCommon.SuspendRecording m = new XmlApiCommon.SuspendRecording();

				m.connection.callID = callID;
				m.connection.deviceID = deviceID;
				// Fills the same track field as ResumeRecording, in the same way.
				m.privateData.Folder.recordingTrackNumber = track;

				return Send(m);
			}
			catch (Exception ex)
			{
				Log("SuspendRecording Error: "+ex.Message);
			}

			return false;
		}

        private delegate void shutdownDelegate();

        /// <summary>
        /// Hold the delegate and the BeginInvoke result of the latest Shutdown call; each call
        /// overwrites both.
        /// </summary>
        private shutdownDelegate shutdownAsyncInvoker;
        private IAsyncResult shutdownAsyncResult;

		/// <summary>
		/// Returns at once. The actual teardown runs on a thread-pool thread through BeginInvoke.
		/// </summary>
		public void Shutdown()
		{
			try
			{
                // Each call builds a new delegate and queues another run of ShutdownHandler; a run
                // that finds shuttingDown already set does nothing.
                shutdownAsyncInvoker = new shutdownDelegate(this.ShutdownHandler);
                shutdownAsyncResult = shutdownAsyncInvoker.BeginInvoke(null, null);
			}
			catch (Exception ex)
			{
				Log("Shutdown: "+ex.Message);
			}
		}

		/// <summary>
		/// Set before any teardown step, so a run that fails partway still counts as the one
		/// shutdown.
		/// </summary>
		private bool shuttingDown = false;
		private void ShutdownHandler()
		{
			try
			{
                // Only the first call tears down. Later calls do nothing and do not raise
                // ShutdownEvent again.
                if (!shuttingDown)
                {
                    shuttingDown = true;
                    // A null socket skips the close steps, but ShutdownEvent is still raised.
                    if (m_ClientData.workerSocket != null)
                    {
                        // Lingers up to 1000 seconds on close, so unsent request bytes still get a
                        // chance to go out.
                        m_ClientData.workerSocket.LingerState.LingerTime = 1000;
                        m_ClientData.workerSocket.LingerState.Enabled = true;

                        //terminate threads and sockets
                        m_streamWriter.Close();
                        // Disposing the writer also closes the NetworkStream it wraps. That stream
                        // was created without socket ownership, so the socket still needs the
                        // explicit close below.
                        m_streamWriter.Dispose();
                        // Closing the stream again after the writer has closed it does no harm,
                        // because Close and Dispose may be repeated on these stream types.
                        m_networkStream.Close();
                        m_networkStream.Dispose();
                        // Closing the socket ends any pending receive; its completion then fails
                        // in OnDataReceived and is handled by one of its catches.
                        m_ClientData.workerSocket.Close();
                        // Clearing the socket makes Connected report false from now on.
                        m_ClientData.workerSocket = null;
                    }
                    
                    ShutdownEventEventHandler h = ShutdownEventEvent;
                    if (h != null)
                        h();
                }
			}
			catch (Exception ex)
			{
				// Any exception during teardown is logged here, and the steps after it, including
				// ShutdownEvent, do not run.
				Log("ShutdownHandler: "+ex.Message);
			}
		}
	}
}
