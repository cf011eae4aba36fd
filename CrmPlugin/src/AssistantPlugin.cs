/*
 * Connects a host application to a telephony assistant over one TCP connection and exposes the
 * link to COM. Connect opens the socket and starts a background thread running ReceiveProc. That
 * thread keeps reading, cuts the stream into KTSToCRMMessage documents and hands each one to
 * ArrivalCallback, which parses it into a CallEventArgs and raises DataReceived and TelephonyEvent
 * on the receive thread. Dial and Hangup build small CRMMessageToKTS documents and write them
 * through Send. The caller's thread and the receive thread share the socket field: either side may
 * close it and set it to null, and the receive thread reopens it whenever it finds it null.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using System.Text;
namespace CrmPlugin
{
    /// <summary>
    /// COM sees this class only through _AssistantPlugin, because ClassInterfaceType.None is set.
    /// ComSourceInterfaces names the nested __AssistantPlugin as the event source, so COM sinks
    /// receive DataReceived and TelephonyEvent through its dispatch members.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("8261B912-B35A-4222-BCEC-C02183FAECEA")]
    [ComSourceInterfaces("CrmPlugin.AssistantPlugin+__AssistantPlugin")]
    [ComClass( "8261B912-B35A-4222-BCEC-C02183FAECEA",  "EE3CA69C-4B42-4D95-867C-1F4A5855279E",  "883F707C-2B9B-434D-BD7B-4F77C59CC2F4")]
    public class AssistantPlugin : AssistantPlugin._AssistantPlugin
    {
        /// <summary>
        /// These three constants repeat the GUIDs in the attributes above; ComClass takes them in
        /// class, interface, events order, so they must stay in step with the attributes.
        /// </summary>
        public const string ClassId = "8261B912-B35A-4222-BCEC-C02183FAECEA";
        public const string InterfaceId = "EE3CA69C-4B42-4D95-867C-1F4A5855279E";
        public const string EventsId = "883F707C-2B9B-434D-BD7B-4F77C59CC2F4";
        public delegate void DataReceivedEventHandler(string data);
        public delegate void TelephonyEventEventHandler(CallEventArgs e);
        /// <summary>
        /// Dispatch interface that COM callers bind to. Late-bound clients identify each member by
        /// its DispId, so renumbering breaks existing callers and reordering does not.
        /// </summary>
        [Guid("EE3CA69C-4B42-4D95-867C-1F4A5855279E")]
        [ComVisible(true)]
        public interface _AssistantPlugin
        {
            [DispId(1)]
            string AssistantHost { get; set; }
            [DispId(2)]
            int AssistantPort { get; set; }
            [DispId(3)]
            int Connect();
            [DispId(4)]
            void Disconnect();
            [DispId(5)]
            void Send(string msg);
            [DispId(6)]
            void Dial(string phone);
            [DispId(7)]
            void Hangup();
        }
        /// <summary>
        /// Event source interface. COM connects a class event to the method here with the same
        /// name, so DataReceived and TelephonyEvent must keep matching these names; the DispIds
        /// identify them to late-bound sinks.
        /// </summary>
        [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
        [ComVisible(true)]
        [Guid("883F707C-2B9B-434D-BD7B-4F77C59CC2F4")]
        public interface __AssistantPlugin
        {
            [DispId(1)]
            void DataReceived(string data);
            [DispId(2)]
            void TelephonyEvent(CallEventArgs e);
        }

        /// <summary>
        /// Target host for Connect and for every reconnect in ReceiveProc, so a change made while
        /// connected takes effect at the next reconnect.
        /// </summary>
        private string asstIP;
        private int asstPort;
        /// <summary>
        /// Per-user registry key that the constructor reads once; only its Port value is used.
        /// </summary>
        private const string KEY_NAME = @"Software\\VB and VBA Program Settings\\DtermAssistant\\CRMPlugin";
        private const string PORT_NAME = "Port";
        private const int DEFAULT_PORT = 20864;
        /// <summary>
        /// Holds the open connection, or null when there is none. Both threads read and write it,
        /// and null tells ReceiveProc to reconnect on its next pass.
        /// </summary>
        private TcpClient m_sock;
        private Thread m_rcvThread;
        /// <summary>
        /// KTS_ROOT_TAG frames incoming messages in ReceiveProc; CRM_ROOT_TAG wraps outgoing ones
        /// in Dial and Hangup.
        /// </summary>
        internal const string KTS_ROOT_TAG = "KTSToCRMMessage";
        internal const string CRM_ROOT_TAG = "CRMMessageToKTS";
        /// <summary>
        /// Child tag names of incoming messages. CallEventArgs.Parse matches the same text as
        /// string literals, so renaming a tag means changing both places.
        /// </summary>
        internal const string EXT_TAG = "extension_number";
        internal const string TRUNK_TAG = "TrunkNumber";
        internal const string CALLID_TAG = "CallerID";
        internal const string CALLNAME_TAG = "CallerName";
        internal const string STATUS_TAG = "Status";
        internal const string CALLSTATUS_TAG = "CallStatus";
        internal const string HANDLE_TAG = "Handle";
        internal const string TIME_TAG = "ChangeTime";
        internal const string MISC_TAG = "Misc";
        internal const string TYPE_TAG = "type";
        internal const string DIAL_TAG = "DIALOUT";
        internal const string DROP_TAG = "HANGUP";
        internal const string STATUS_RECEIVED = "RECEIVED";
        internal const string STATUS_OFFERING = "OFFERING";
        internal const string STATUS_ANSWERED = "ANSWERED";
        internal const string STATUS_DISCONNECTED = "DISCONNECTED";
        internal const string STATUS_BUSY = "BUSY";
        internal const string STATUS_FAIL = "FAIL";
        internal const string EXT_RINGING = "INCOMINGExternalCall";
        internal const string INT_RINGING = "INCOMINGInternalCall";
        internal const string ANSWER = "ANSWER";
        internal const string DISCONNECTED = "DISCONNECT";
        internal const string HOLD = "HOLD";
        internal const string TRANSFER = "TRANSFER";
        /// <summary>
        /// Backing delegate for DataReceived. It is null while no handler is attached, which
        /// ArrivalCallback checks before invoking it.
        /// </summary>
        private AssistantPlugin.DataReceivedEventHandler DataReceivedEvent;
        public event AssistantPlugin.DataReceivedEventHandler DataReceived
        {
            // Synchronized locks on the instance, so adds and removes from different threads
            // cannot lose a handler in the read-combine-write step; TelephonyEvent below follows
            // the same pattern.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                DataReceivedEvent = (AssistantPlugin.DataReceivedEventHandler)Delegate.Combine(DataReceivedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                DataReceivedEvent = (AssistantPlugin.DataReceivedEventHandler)Delegate.Remove(DataReceivedEvent, value);
            }
        }
        private AssistantPlugin.TelephonyEventEventHandler TelephonyEventEvent;
        public event AssistantPlugin.TelephonyEventEventHandler TelephonyEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                TelephonyEventEvent = (AssistantPlugin.TelephonyEventEventHandler)Delegate.Combine(TelephonyEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                TelephonyEventEvent = (AssistantPlugin.TelephonyEventEventHandler)Delegate.Remove(TelephonyEventEvent, value);
            }
        }
        /// <summary>
        /// Starts with the loopback host and the default port, then takes Port from the per-user
        /// key if that key exists. A missing value falls back to DEFAULT_PORT through GetValue's
        /// default argument. A value that cannot convert to an integer throws, the catch swallows
        /// it, and the default stays. The host is never read from the registry.
        /// </summary>
        public AssistantPlugin() : base()
        {
            RegistryKey rk;
            asstIP = "127.0.0.1";
            asstPort = DEFAULT_PORT;
            try
            {
                rk = Registry.CurrentUser.OpenSubKey(KEY_NAME);
                if (rk is object)
                {
                    asstPort = Conversions.ToInteger(rk.GetValue(PORT_NAME, DEFAULT_PORT));
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }
        public string AssistantHost
        {
            get
            {
                return asstIP;
            }

            set
            {
                asstIP = value;
            }
        }
        public int AssistantPort
        {
            get
            {
                return asstPort;
            }

            set
            {
                asstPort = value;
            }
        }
        /// <summary>
        /// Returns 0 when the socket opens. On a SocketException it returns that exception's error
        /// code, but only if one of three listed process names is running; otherwise it returns -1.
        /// A failure that is not a SocketException returns -1 either way. The receive thread starts
        /// even after a failed attempt: it finds m_sock null and retries after a one-second pause,
        /// waiting a further ten seconds each time that retry fails.
        /// </summary>
        public int Connect()
        {
            var result = -1;
            // Tears down any earlier socket and thread first, so a repeated Connect replaces them
            // instead of adding a second reader.
            Disconnect();
            try
            {
                m_sock = new TcpClient(asstIP, asstPort);
                result = 0;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var exp = ex;
                m_sock = null;
                if (exp is SocketException)
                {
                    var sex = (SocketException)exp;
                    result = sex.ErrorCode;
                }
                // The scan decides whether the error code is reported. When none of the names is
                // running the result is forced back to -1, which lets callers tell an absent
                // application apart from a socket failure against a running one.
                var ps = Process.GetProcesses();
                var found = false;
                var end = Information.UBound(ps);
                for (var i = 0; i <= end; i++)
                {
                    string p;
                    // Mono reads the name only now; a process that has ended since the list was
                    // taken has none and is not the phone application.
                    try { p = ps[i].ProcessName.ToLower(); }
                    catch (InvalidOperationException) { continue; }
                    // Names are compared without regard to case, and the loop stops at the first
                    // match.
                    if (string.Compare(p, "torvotix.assistant", true) == 0)
                    {
                        found = true;
                    }
                    else if (string.Compare(p, "torvotix.console", true) == 0)
                    {
                        found = true;
                    }
                    else if (string.Compare(p, "necphone", true) == 0)
                    {
                        found = true;
                    }
                    if (found)
                    {
                        break;
                    }
                }
                if (!found)
                {
                    result = -1;
                }
                // Only the failure path writes to the console; a successful connect is silent.
                Console.WriteLine("AssistantPlugin Connect error: " + exp.Message);
                ProjectData.ClearProjectError();
            }
            // Marked as a background thread so it does not keep the process alive at exit.
            m_rcvThread = new Thread(new ThreadStart(ReceiveProc));
            m_rcvThread.IsBackground = true;
            m_rcvThread.Start();
            return result;
        }
        /// <summary>
        /// Closes the socket before aborting the receive thread. The abort reaches ReceiveProc as a
        /// ThreadAbortException, which it catches and uses to return. Every error here is
        /// swallowed, so calling Disconnect with nothing open does nothing.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (m_sock is object)
                {
                    m_sock.Close();
                    m_sock = null;
                }
                if (m_rcvThread is object)
                {
                    if (m_rcvThread.IsAlive)
                    {
                        m_rcvThread.Abort();
                    }
                    m_rcvThread = null;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var exp = ex;
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Writes the UTF-8 bytes of msg with no length prefix or terminator, so the other side
        /// must find message boundaries from the XML root tags. Nothing is sent while m_sock is
        /// null, and a failed write is swallowed without telling the caller.
        /// </summary>
        public void Send(string msg)
        {
            try
            {
                if (m_sock is object)
                {
                    var outbuf = System.Text.Encoding.UTF8.GetBytes(msg);
                    m_sock.GetStream().Write(outbuf, 0, outbuf.Length);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var exp = ex;
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Builds
        /// &lt;CRMMessageToKTS&gt;&lt;DIALOUT&gt;phone&lt;/DIALOUT&gt;&lt;/CRMMessageToKTS&gt; with
        /// no XML declaration, because WriteStartDocument is never called. WriteString escapes
        /// markup characters in phone, so a number containing &lt; or &amp; cannot break the
        /// document.
        /// </summary>
        public void Dial(string phone)
        {
            var swXml = new StringWriter();
            var xml = new XmlTextWriter(swXml);
            try
            {
                xml.WriteStartElement(CRM_ROOT_TAG);
                xml.WriteStartElement(DIAL_TAG);
                xml.WriteString(phone);
                xml.WriteEndElement();
                xml.WriteEndElement();
                Send(swXml.ToString());
                xml.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var exp = ex;
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Sends the same wrapper as Dial around an empty HANGUP element, which XmlTextWriter
        /// writes as a self-closing tag. The message carries no number or call handle.
        /// </summary>
        public void Hangup()
        {
            var swXml = new StringWriter();
            var xml = new XmlTextWriter(swXml);
            try
            {
                xml.WriteStartElement(CRM_ROOT_TAG);
                xml.WriteStartElement(DROP_TAG);
                xml.WriteEndElement();
                xml.WriteEndElement();
                Send(swXml.ToString());
                xml.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var exp = ex;
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Runs on the receive thread, so both events' handlers run there and not on the thread
        /// that called Connect. The message is parsed once, before either event, and DataReceived
        /// gets the raw text. An exception thrown by a handler reaches ReceiveProc's general catch,
        /// which drops the connection and waits ten seconds before reconnecting.
        /// </summary>
        private void ArrivalCallback(object state)
        {
            CallEventArgs e;
            e = new CallEventArgs();
            e.Parse(state.ToString());
            if (DataReceivedEvent is object)
            {
                DataReceivedEvent(state.ToString());
            }
            if (TelephonyEventEvent is object)
            {
                TelephonyEventEvent(e);
            }
        }
        /// <summary>
        /// Endless loop that belongs to the background thread. Each pass does one of two things: it
        /// reconnects when m_sock is null, or it reads up to 1025 bytes, appends their UTF-8 text
        /// to body and dispatches every complete KTSToCRMMessage now in body. A zero-length read
        /// means the peer has closed, so the socket is dropped and the next pass reconnects. Only a
        /// thread abort ends the loop.
        /// </summary>
        private void ReceiveProc()
        {
            byte[] data;
            var rcvLen = 0;
            string buffer;
            var batchPos = 0;
            string KTS_START;
            string KTS_END;
            string body = "";
            // A message longer than one read is assembled across passes in body.
            data = new byte[1025];
            KTS_START = "<" + KTS_ROOT_TAG;
            KTS_END = "</" + KTS_ROOT_TAG + ">";
            do
            {
                try
                {
                    if (m_sock is null)
                    {
                        Thread.Sleep(1000);
                        m_sock = new TcpClient(asstIP, asstPort);
                        // Clearing body on each new connection keeps a partial message from the
                        // old connection from being joined to new data.
                        body = "";
                    }
                    else
                    {
                        rcvLen = m_sock.GetStream().Read(data, 0, data.Length);
                        if (rcvLen > 0)
                        {
                            buffer = System.Text.Encoding.UTF8.GetString(data, 0, rcvLen);
                            if (Strings.Len(buffer) > 0)
                            {
                                body += buffer;
                                batchPos = body.IndexOf(KTS_START);
                                while (batchPos >= 0)
                                {
                                    // Text before the start tag is thrown away, so every
                                    // dispatched message begins with the start tag.
                                    if (batchPos > 0)
                                    {
                                        body = body.Substring(batchPos);
                                    }
                                    // batchPos now holds the end tag's position, or -1 if no end
                                    // tag has arrived yet. In that case the while ends and the
                                    // partial message waits in body for the next read. The
                                    // position cannot be 0, because body starts with the start
                                    // tag.
                                    batchPos = body.IndexOf(KTS_END);
                                    if (batchPos > 0)
                                    {
                                        checked
                                        {
                                            // One message is dispatched per pass of the loop; text
                                            // after its end tag stays in body. For example,
                                            // "<KTSToCRMMessage>x</KTSToCRMMessage><KTS" has its
                                            // end tag at 18. That gives batchEnd 36: the first 36
                                            // characters are dispatched and "<KTS" is kept.
                                            int batchEnd = batchPos + KTS_END.Length;
                                            // When the end tag closes body exactly, the else
                                            // branch hands over all of body; the two branches
                                            // dispatch the same text.
                                            if (body.Length > batchEnd)
                                            {
                                                var rcvMsg = body.Substring(0, batchPos + KTS_END.Length);
                                                body = body.Substring(batchEnd);
                                                ArrivalCallback(rcvMsg);
                                            }
                                            else
                                            {
                                                var rcvMsg = body;
                                                body = "";
                                                ArrivalCallback(rcvMsg);
                                            }
                                        }
                                        // Searches again so that one read carrying several
                                        // messages dispatches them all.
                                        batchPos = body.IndexOf(KTS_START);
                                    }
                                }
                            }
                        }
                        else
                        {
                            m_sock.Close();
                            m_sock = null;
                        }
                    }
                }
                catch (ThreadAbortException ex)
                {
                    ProjectData.SetProjectError(ex);
                    ThreadAbortException exp = ex;
                    ProjectData.ClearProjectError();
                    return;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    if (m_sock is object)
                    {
                        m_sock.Close();
                    }
                    m_sock = null;
                    Thread.Sleep(10000);
                    ProjectData.ClearProjectError();
                }
            }
            while (true);
        }
    }
}
