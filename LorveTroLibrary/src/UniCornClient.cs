/*
 * Client for a binary request/reply protocol over one TCP connection, with idle-input, keep-alive
 * and peer-to-peer IM helpers. Public calls such as Login or SetPresence build a message of
 * information elements and serialize it with MessageFormatEncode. SendRequest then sends it
 * asynchronously, and the send callbacks park the caller's handler in operatorList until a reply
 * arrives. A background task started by TcpInit feeds raw chunks to ReceiveCallback, which
 * reassembles split frames; DecordData cuts them into messages and DistributionFormat routes each
 * to a response handler that raises the matching event. TcpInit must succeed before Login, and
 * Login before the other requests, because later requests reuse the registration ID and local IP
 * learned from the login reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Timers;
using System.Data;
using System.Text.RegularExpressions;

using LorveTroLibrary.Common;


using LogLibrary;


namespace LorveTroLibrary
{
    public class UniCornClient : IDisposable
    {
        /// <summary>
        /// Code page used to encode and decode every presence short text; CheckShortText measures
        /// length in this encoding, so text limits are counted in bytes, not characters.
        /// </summary>
        private readonly static String ENCODING_SHIFT_JIS = "shift_jis";

        /// <summary>
        /// Signature of every public event. For the protocol events, the first DataBackEventArgs
        /// argument is 0 for success, 1 for a failure reported by the server and 2 for a local or
        /// transport failure; the second is a reason code.
        /// </summary>
        public delegate void DataBackEventHandler(Object source, DataBackEventArgs e);

        /// <summary>
        /// Mirror of the Win32 LASTINPUTINFO record used by GetIdleTick. The sequential layout of
        /// two 4-byte fields lets it be passed by reference to user32.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct LASTINPUTINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public Int32 cbSize;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 dwTime;
        }

        /// <summary>
        /// Fills dwTime with the tick count of the last keyboard or mouse input. cbSize must be set
        /// to the structure size first or the call fails; GetIdleTick does this.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);


        /// <summary>
        /// Static logger shared by every instance and by the static unhandled-exception hook.
        /// </summary>
        public static LogOperator LogLorveTro = new LogOperator(Caller.LogLorveTroLibrary);



        /// <summary>
        /// Value placed in the header of each outgoing request. It is one past the stored
        /// sequenceID, wrapped so the result stays below UInt32.MaxValue; for example, a stored
        /// value of UInt32.MaxValue - 1 yields 0.
        /// </summary>
        private UInt32 SequenceID
        {
            get {
                return (this.sequenceID + 1) % (UInt32.MaxValue);
            }
        }

        /// <summary>
        /// Handlers of requests that were sent but not yet answered. They are keyed by the same
        /// bytes DistributionFormat checks when a reply arrives; 0xfe and 0xff stand for add and
        /// delete buddy updates. If the connection fails first, every stored handler is called with
        /// result 2 and the table is cleared.
        /// </summary>
        private Dictionary<Byte, DataBackEventHandler> operatorList = new Dictionary<Byte, DataBackEventHandler>();

        /// <summary>
        /// The single server socket. Setting it to null in TcpClose is what ends the receive loop
        /// in ReceiveData.
        /// </summary>
        private Socket clientUniCorn = null;

        /// <summary>
        /// Set by ConnectCallback once the connect attempt ends, whatever the outcome; TcpInit
        /// waits on it.
        /// </summary>
        private ManualResetEvent connectDone = new ManualResetEvent(false);
        /// <summary>
        /// Serializes receiving. The loop in ReceiveData waits on this event after each
        /// BeginReceive, and ReceiveCallback sets it in finally. Only one read is therefore
        /// outstanding, and chunks enter receiveBuffer in arrival order.
        /// </summary>
        private ManualResetEvent receiveDone = new ManualResetEvent(false);
        /// <summary>
        /// Milliseconds TcpInit waits for the connect callback before giving up.
        /// </summary>
        private Int32 connectTimeOut = 10000;

        /// <summary>
        /// Buddy list from the latest successful Get_Buddy_List reply. It is replaced whole on each
        /// such reply and searched by GetBuddyDetailInfo.
        /// </summary>
        private List<PresenceBuddyInfo> localBuddyList = null;
        /// <summary>
        /// Accumulates received bytes until they form complete frames; DecordData removes each
        /// decoded frame from the front.
        /// </summary>
        private ByteBuffer receiveBuffer = new ByteBuffer();
        /// <summary>
        /// Keys are message-type bytes written as "0x" plus two hex digits. ReceiveCallback
        /// discards a new frame whose first byte is not among them.
        /// </summary>
        private Hashtable messageMaps = new Hashtable();
        /// <summary>
        /// Own IPv4 address, as reported by the server in the login presence element. It is copied
        /// into the IP slot of every presence-change request and stays all zero until a login reply
        /// has been decoded.
        /// </summary>
        private Byte[] localIPArray = new Byte[4];
        /// <summary>
        /// Text form of localIPArray. Empty means no address has been learned yet, and
        /// PresenceContentEncode then leaves the IP bytes zero.
        /// </summary>
        private String localIPString = "";

        /// <summary>
        /// Assigned from the header of the registration reply. It is sent in the header of every
        /// later request; the login request itself sends 0.
        /// </summary>
        private UInt32 registrationID = 0 ;
        /// <summary>
        /// Created on the first successful login and reused afterwards; each elapse counts as one
        /// missed keep-alive.
        /// </summary>
        private System.Timers.Timer keepAliveTimer = null;
        /// <summary>
        /// Keep-alive period in seconds, as passed to Login. InitKeepAliveTimer turns values of 0
        /// or less into 10 and multiplies by 1000 to get the timer interval.
        /// </summary>
        private Int32 keepAliveTime = 60;
        /// <summary>
        /// Timer elapses since the last successfully sent keep-alive response.
        /// KeepAliveResponseCallback resets it to 0; OnKeepAliveTimerEventHandler also resets it
        /// after it reports a disconnect.
        /// </summary>
        private Int32 keepAliveCount = 0;
        /// <summary>
        /// Set after a network-availability change has been reported as a disconnect, so further
        /// changes are not reported. Cleared when a presence reply arrives or a keep-alive response
        /// is sent.
        /// </summary>
        public Boolean isRelogin = false;
        /// <summary>
        /// Written by ConnectCallback before it signals connectDone, and read by TcpInit after the
        /// wait to tell success from failure.
        /// </summary>
        private Boolean IsConnected = false;
        /// <summary>
        /// Full byte count (5-byte prefix plus body) of a frame that is arriving over several
        /// reads; 0 when no split frame is pending.
        /// </summary>
        private Int32 multiPacketTotalLength = 0;
        /// <summary>
        /// Bytes still missing from the pending split frame. While this is above 0, ReceiveCallback
        /// treats each new chunk as a continuation rather than the start of a frame.
        /// </summary>
        private Int32 multiPacketRemainLength = 0;
        /// <summary>
        /// Stored base from which the SequenceID property derives each request's sequence number.
        /// </summary>
        private UInt32 sequenceID = 0;

        public event DataBackEventHandler OnGetMyBuddyListCompleteHandler;
        public event DataBackEventHandler OnAddBuddyListCompleteHandler;
        public event DataBackEventHandler OnDeleteBuddyListCompleteHandler;
        public event DataBackEventHandler OnSetPresenceCompleteHandler;
        public event DataBackEventHandler OnChangingValueOfBuddyListHandler;
        public event DataBackEventHandler OnLoginCompleteHandler;
        public event DataBackEventHandler OnLogoutCompleteHandler;
        public event DataBackEventHandler OnSendIMResultHandler;
        public event DataBackEventHandler OnSendIMReachHandler;
        public event DataBackEventHandler OnReceiveIMHandler;
        public event DataBackEventHandler OnGetCallHistoryCompleteHandler;
        public event DataBackEventHandler OnKeyboardMouseIdleHandler;
        public event DataBackEventHandler OnKeyboardMouseActiveHandler;
        public event DataBackEventHandler OnDisconnectFromCPUHandler;

        /// <summary>
        /// Polls idle time. Its Interval is set in milliseconds from the same number that
        /// OnTimerEventHandler treats as seconds of idle time.
        /// </summary>
        private System.Timers.Timer monitorTimer = null;
        /// <summary>
        /// Timer interval in milliseconds; 10 unless SetFreeTime passes a positive value.
        /// </summary>
        private Int32 intervalTime = 10;
        /// <summary>
        /// Idle threshold in seconds; it is multiplied by 1000 before being compared with idle
        /// milliseconds.
        /// </summary>
        private Int32 timeoutValue = 10;
        /// <summary>
        /// True after the idle event has fired and until the active event fires, so each event is
        /// raised once per transition.
        /// </summary>
        private Boolean isIdleing = false;

        /// <summary>
        /// Listener for incoming IM connections; replaced by StartIMServer and released by
        /// StopIMServer.
        /// </summary>
        private IMServer serverObj = null;

        /// <summary>
        /// Hooks the process-wide unhandled-exception logger and fills messageMaps with the message
        /// types ReceiveCallback accepts at the start of a frame.
        /// </summary>
        public UniCornClient()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(MyHandler);
            
            // BitConverter.ToString of a single byte gives two upper-case hex digits with no dash.
            // The keys therefore match the "0x" + ToString("X2") lookup in ReceiveCallback.
            this.messageMaps.Add(("0x" + BitConverter.ToString(new Byte[] { 0x81 })), 1);
            this.messageMaps.Add(("0x" + BitConverter.ToString(new Byte[] { 0x82 })), 2);
            this.messageMaps.Add(("0x" + BitConverter.ToString(new Byte[] { 0x84 })), 3);
            this.messageMaps.Add(("0x" + BitConverter.ToString(new Byte[] { 0x85 })), 4);
            this.messageMaps.Add(("0x" + BitConverter.ToString(new Byte[] { 0x86 })), 5);
            this.messageMaps.Add(("0x" + BitConverter.ToString(new Byte[] { 0x88 })), 6);
            this.messageMaps.Add(("0x" + BitConverter.ToString(new Byte[] { 0x09 })), 7);
            this.messageMaps.Add(("0x" + BitConverter.ToString(new Byte[] { 0x03 })), 8);
            this.messageMaps.Add(("0x" + BitConverter.ToString(new Byte[] { 0x07 })), 10);
        }

        /// <summary>
        /// Logging only. The runtime still ends the process after an unhandled exception, so this
        /// records the message and stack before that happens.
        /// </summary>
        static void MyHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            LogLorveTro.Info("UnhandledException happened.");
            LogLorveTro.Info(e.Message);
            LogLorveTro.Info(e.StackTrace);
        }

        /// <summary>
        /// Opens the TCP connection and starts the background receive loop. Returns true only if
        /// the connect callback reported success within connectTimeOut. Every failure path calls
        /// TcpClose, so clientUniCorn is null afterwards, and SendRequest then reports result 2 for
        /// any request.
        /// </summary>
        public Boolean TcpInit(IPAddress ipAddress, Int32 port)
        {
            LogLorveTro.Info("UniCornClient-TcpInit Begin");

            // A null address cannot build an endpoint, so this fails before any socket is created.
            if (ipAddress == null)
            {
                LogLorveTro.Error("It is failed to connect to server. Ip is null");
                TcpClose();
                LogLorveTro.Info("UniCornClient-TcpInit End");
                return false;
            }

            try
            {
                // The socket's address family follows the address, so both IPv4 and IPv6 servers
                // can be reached.
                clientUniCorn = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint remoteEP = new IPEndPoint(ipAddress, port);

                // Reset before BeginConnect so that a signal left over from an earlier attempt
                // cannot end this wait early.
                connectDone.Reset();
                // The socket is passed as state so ConnectCallback can call EndConnect on it.
                clientUniCorn.BeginConnect(remoteEP, new AsyncCallback(ConnectCallback), clientUniCorn);
                
                // WaitOne returns false only when the timeout passes without ConnectCallback
                // signalling. A signal alone does not mean the connect succeeded, hence the
                // IsConnected check.
                if (connectDone.WaitOne(connectTimeOut, false))
                {
                    if (!IsConnected)
                    {
                        LogLorveTro.Error("It is failed to connect to server.");
                        LogLorveTro.Error(String.Format("IP is {0}, Port is {1}.", ipAddress.ToString(), port.ToString()));
                        TcpClose();
                        LogLorveTro.Info("UniCornClient-TcpInit End");
                        return false;
                    }
                    else
                    {
                        LogLorveTro.Info("Server Connection Success.");
                        LogLorveTro.Info(String.Format("IP is {0}, Port is {1}.", ipAddress.ToString(), port.ToString()));
                        // Receiving starts only after a confirmed connect. The loop runs on its
                        // own task until the socket is closed or a read fails.
                        ReceiveData();
                        LogLorveTro.Info("UniCornClient-TcpInit End");
                        return true;
                    }
                }
                else
                {
                    LogLorveTro.Error("It is failed to connect to server. Connect Timeout.");
                    LogLorveTro.Error(String.Format("IP is {0}, Port is {1}.", ipAddress.ToString(), port.ToString()));
                    TcpClose();
                    LogLorveTro.Info("UniCornClient-TcpInit End");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Errors from socket creation or BeginConnect land here. The connection is torn
                // down and false is returned instead of rethrowing.
                LogLorveTro.Error("It is failed to connect to server.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                LogLorveTro.Error(String.Format("IP is {0}, Port is {1}.", ipAddress.ToString(), port.ToString()));
                TcpClose();
                LogLorveTro.Info("UniCornClient-TcpInit End");
                return false;
            }
        }

        /// <summary>
        /// Closes and drops the socket. A second call does nothing, since the field is null after
        /// the first. Clearing clientUniCorn also makes the receive loop stop at its next check.
        /// </summary>
        public void TcpClose()
        {
            LogLorveTro.Info("UniCornClient-TcpClose Start");

            try
            {
                if (clientUniCorn != null)
                {
                    clientUniCorn.Close();
                    clientUniCorn = null;
                    LogLorveTro.Info("Server Connection close successfully.");
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("Tcp close failed.");
                LogLorveTro.Error(ex.StackTrace);
            }

            LogLorveTro.Info("UniCornClient-TcpClose End");
        }

        /// <summary>
        /// Disposal only closes the socket through TcpClose.
        /// </summary>
        public void Dispose()
        {
            TcpClose();
        }

        /// <summary>
        /// Runs on an I/O thread when the connect attempt finishes. EndConnect throws for refused
        /// or failed connects, which leaves IsConnected false.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            LogLorveTro.Info("UniCornClient-ConnectCallback Begin");

            try
            {
                // Cleared first so that a failure anywhere below reports failure.
                IsConnected = false;
                Socket client = (Socket)ar.AsyncState;
                if (client != null)
                {
                    client.EndConnect(ar);
                    IsConnected = true;
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to complete server connection.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                IsConnected = false;
            }
            finally
            {
                // Signalled in finally so TcpInit wakes on every outcome and never waits the full
                // timeout after a failed connect.
                connectDone.Set();
            }

            LogLorveTro.Info("UniCornClient-ConnectCallback End");
        }

        /// <summary>
        /// Builds the registration request. The first five elements (application type, user ID,
        /// system ID, extension, interface revision) are always present, so NumberOfIE starts at 5.
        /// Each optional element that is added increments it, because MessageFormatEncode walks
        /// exactly NumberOfIE entries of IEList. Validation failures throw
        /// ArgumentOutOfRangeException, which Login turns into a result-2 event.
        /// </summary>
        public UniCornMessageInfo GetLoginRequest(byte applicationType, String strUserID, byte systemID, String extension,
                                                  byte interfaceRevision, String password, int imListenerPort, int keepAliveTimer, String applicationVersion, byte telephonePresenceNotify)
        {
            
            LogLorveTro.Info("UniCornClientMessage-GetLoginRequest Begin");

            UniCornMessageInfo mi = new UniCornMessageInfo();

            mi.MessageType = (Byte)UniCornMessageTypes.RegistrationRequest;
            mi.SequenceID = this.SequenceID;
            // Login carries registration ID 0; the real ID comes back in the reply header and
            // LoginResponse stores it.
            mi.RegistrationID = 0;
            mi.NumberOfIE = (Byte)5;
           
            //applicationType
            CheckApplicationType(applicationType);
            // Elements are appended in call order, and that order is their order on the wire.
            InformationElementEncode(
                mi,
                (Byte)UniCornElementID.Application_Type,
                (UInt32)1,
                new byte[] { applicationType });

            //UserID
            CheckAlphaNumeric((Byte)UniCornElementID.User_ID, strUserID);
            Byte[] userIdContent = Encoding.ASCII.GetBytes(strUserID);
            // User IDs travel as fixed 16-byte ASCII fields padded with zero bytes. A 4-character
            // ID becomes 4 bytes plus 12 zeros; more than 16 characters throws.
            Byte[] userIdArray = EnlargeInformationElement((Byte)UniCornElementID.User_ID, userIdContent.Length, userIdContent, 16);

            InformationElementEncode(
                mi,
                (Byte)UniCornElementID.User_ID,
                (UInt32)userIdArray.Length,
                userIdArray);

            //systemID
            InformationElementEncode(
                mi,
                (Byte)UniCornElementID.System_ID,
                (UInt32)1,
                new byte[] { systemID });

            //extension
            CheckExtensionNumber(extension);
            // The extension goes out as 4 packed BCD bytes. CheckExtensionNumber above limits it
            // to 8 symbols, which is exactly what 4 bytes hold.
            Byte[] extensionArray = ExtensionToBCD(extension);
            InformationElementEncode(
                mi,
                (Byte)UniCornElementID.Extension_Number,
                (UInt32)extensionArray.Length,
                extensionArray);

            //interfaceRevision
            InformationElementEncode(
                mi,
                (Byte)UniCornElementID.Interface_Revision,
                (UInt32)1,
                new byte[] { interfaceRevision });

            // An empty password omits the element entirely rather than sending 16 zero bytes.
            if (password != "")
            {
                
                //password
                Byte[] passwordValue = UTF8Encoding.UTF8.GetBytes(password);
                // The password is encoded as UTF-8 and padded to 16 bytes. A UTF-8 form longer
                // than 16 bytes throws, even if the string has fewer than 16 characters.
                Byte[] passwordArray = EnlargeInformationElement((Byte)UniCornElementID.Registration_Password, passwordValue.Length, passwordValue, 16);

                InformationElementEncode(
                    mi,
                    (Byte)UniCornElementID.Registration_Password,
                    (UInt32)passwordArray.Length,
                    passwordArray);
                mi.NumberOfIE = (Byte)(mi.NumberOfIE + 1);
            }
            else
            {
                LogLorveTro.Info("Password of Registration is not set.");
            }

            // A port of 0 or less means no IM listener is announced; any other value is validated
            // to 1 through 65535.
            if (imListenerPort > 0)
            {
                //imListenerPort
                CheckImListenerPort(imListenerPort);
                // BitConverter gives host byte order; reversing yields big-endian on a
                // little-endian host, matching the order used for every multi-byte field. Example:
                // port 5000 (0x1388) goes out as 13 88.
                Byte[] imListenerPortArray = BitConverter.GetBytes((UInt16)imListenerPort);
                Array.Reverse(imListenerPortArray);
                InformationElementEncode(
                    mi,
                    (Byte)UniCornElementID.Im_Listener_Port,
                    (UInt32)2,
                    imListenerPortArray);
                mi.NumberOfIE = (Byte)(mi.NumberOfIE + 1);
            }
            else
            {
                LogLorveTro.Info("IM Listener Port of Registration is not set.");
            }

            // Keep-alive seconds go out as a 4-byte big-endian value. The same number drives the
            // local timer through keepAliveTime, which Login sets.
            if (keepAliveTimer > 0)
            {
                //KeepAliveTimer
                Byte[] keepAliveTimerArray = BitConverter.GetBytes((UInt32)keepAliveTimer);
                Array.Reverse(keepAliveTimerArray);
                InformationElementEncode(
                    mi,
                    (Byte)UniCornElementID.KeepAlive_Timer,
                    (UInt32)4,
                    keepAliveTimerArray);
                mi.NumberOfIE = (Byte)(mi.NumberOfIE + 1);
            }
            else
            {
                LogLorveTro.Info("KeepAlive Time of Registration is not set.");
            }

            // A byte is never negative, so this element is included in every login request;
            // CheckTelPresenceNotify accepts only 0 or 1.
            if (telephonePresenceNotify >= 0)
            {
                //Telephone Presence Notify
                CheckTelPresenceNotify(telephonePresenceNotify);
                InformationElementEncode(
                    mi,
                    (Byte)UniCornElementID.Telephone_Presence_Notify,
                    (UInt32)1,
                    new byte[] { telephonePresenceNotify });
                mi.NumberOfIE = (Byte)(mi.NumberOfIE + 1);
            }
            else
            {
                LogLorveTro.Info("Telephone Presence Notify of Registration is not set.");
            }

            // The version string is UTF-8 in a 16-byte zero-padded field; an empty string omits
            // the element.
            if (applicationVersion != "")
            {
                //applicationVersion
                Byte[] applicationVersionValue = UTF8Encoding.UTF8.GetBytes(applicationVersion);
                Byte[] applicationVersionArray = EnlargeInformationElement((Byte)UniCornElementID.Application_Version_Information, applicationVersionValue.Length, applicationVersionValue, 16);

                InformationElementEncode(
                    mi,
                    (Byte)UniCornElementID.Application_Version_Information,
                    (UInt32)applicationVersionArray.Length,
                    applicationVersionArray);
                mi.NumberOfIE = (Byte)(mi.NumberOfIE + 1);
            }
            else
            {
                LogLorveTro.Info("Application Version Information of Registration is not set.");
            }

            LogLorveTro.Info("UniCornClientMessage-GetLoginRequest End");

            return mi;
        }
        /// <summary>
        /// Unregistration carries no elements; only the header, with the stored registration ID,
        /// identifies the session.
        /// </summary>
        public UniCornMessageInfo GetLogoutRequest()
        {
            LogLorveTro.Info("UniCornClientMessage-GetLogoutRequest Begin");

            UniCornMessageInfo mi = new UniCornMessageInfo();

            mi.MessageType = (Byte)UniCornMessageTypes.UnRegistrationRequest;
            mi.SequenceID = this.SequenceID;
            mi.RegistrationID = this.registrationID;
            mi.NumberOfIE = (Byte)0;

            LogLorveTro.Info("UniCornClientMessage-GetLogoutRequest End");

            return mi;
        }

        /// <summary>
        /// Requests the buddy list. With an empty user ID no element is added and NumberOfIE stays
        /// 0.
        /// </summary>
        public UniCornMessageInfo GetBuddyListRequest(String strUserID)
        {
            LogLorveTro.Info("UniCornClientMessage-GetBuddyListRequest Begin");

            UniCornMessageInfo mi = new UniCornMessageInfo();

            mi.MessageType = (Byte)UniCornMessageTypes.GetBuddyListRequest;
            mi.SequenceID = this.SequenceID;
            mi.RegistrationID = this.registrationID;
            mi.NumberOfIE = (Byte)0;

            if (strUserID != "")
            {
                //UserID
                CheckAlphaNumeric((Byte)UniCornElementID.User_ID, strUserID);
                Byte[] userIdContent = Encoding.ASCII.GetBytes(strUserID);
                Byte[] userIdArray = EnlargeInformationElement((Byte)UniCornElementID.User_ID, userIdContent.Length, userIdContent, 16);

                InformationElementEncode(
                    mi,
                    (Byte)UniCornElementID.User_ID,
                    (UInt32)userIdArray.Length,
                    userIdArray);
                mi.NumberOfIE = (Byte)(mi.NumberOfIE + 1);
            }
            else
            {
                LogLorveTro.Info("User ID of Get BuddyList Information is not set.");
            }

            LogLorveTro.Info("UniCornClientMessage-GetBuddyListRequest End");

            return mi;
        }

        /// <summary>
        /// Builds one List_Entities element whose content is the operation type, the entity count,
        /// then a 16-byte field for each user ID. Add passes 0x01 and delete passes 0x02;
        /// BuddyListUpdatingResponse raises the add event for action type 1 and the delete event
        /// for 2.
        /// </summary>
        public UniCornMessageInfo GetBuddyListUpdatingRequest(Byte operationType, List<String> strUserIDList)
        {
            LogLorveTro.Info("UniCornClientMessage-GetBuddyListUpdatingRequest Begin");

            UniCornMessageInfo mi = new UniCornMessageInfo();

            mi.MessageType = (Byte)UniCornMessageTypes.BuddyListUpdatingRequest;
            mi.SequenceID = this.SequenceID;
            mi.RegistrationID = this.registrationID;
            mi.NumberOfIE = (Byte)1;

            // Scratch buffer of 1 MiB. Only the trimmed copy below is sent, and at most 2 + 128 ×
            // 16 = 2050 bytes of this buffer are used.
            Byte[] ieContent = new Byte[1048576];
            Int32 ieSize = 0;

            //Operation Type
            ieContent[ieSize] = operationType;
            ieSize++;

            //Number of Entities
            Int32 entitiesCount = strUserIDList.Count;
            // The count must fit one byte, and the limit here is 128. An empty list is not
            // rejected at this point and yields a count of 0.
            if (entitiesCount > 128)
            {
                String strElement = String.Format("Element {0} Number of Entity", (Byte)UniCornElementID.List_Entities);
                String strRange = "The value range must be between 1 and 128.";
                LogLorveTro.Error(strElement + "," + strRange);
                throw new ArgumentOutOfRangeException(strElement, strRange);
            }
            Byte numberOfEntities = (Byte)entitiesCount;
            ieContent[ieSize] = numberOfEntities;
            ieSize++;

            //User ID List
            foreach (String strUserID in strUserIDList)
            {
                CheckAlphaNumeric((Byte)UniCornElementID.User_ID, strUserID);
                Byte[] userIdContent = Encoding.ASCII.GetBytes(strUserID);
                Byte[] userIdArray = EnlargeInformationElement((Byte)UniCornElementID.User_ID, userIdContent.Length, userIdContent, 16);
                Array.Copy(userIdArray, 0, ieContent, ieSize, userIdArray.Length);
                ieSize += userIdArray.Length;
            }
            // Only the used prefix is copied out. For example, two IDs give ieSize 1 + 1 + 32 =
            // 34.
            Byte[] content = new Byte[ieSize];
            Array.Copy(ieContent, 0, content, 0, ieSize);

            InformationElementEncode(
                mi,
                (Byte)UniCornElementID.List_Entities,
                (UInt32)ieSize,
                content);

            LogLorveTro.Info("UniCornClientMessage-GetBuddyListUpdatingRequest End");

            return mi;
        }

        /// <summary>
        /// Builds a presence change: an optional user ID element followed by the presence element.
        /// NumberOfIE starts at 1 for the presence element, which is always appended last; the user
        /// ID, when given, is counted by the increment.
        /// </summary>
        public UniCornMessageInfo GetPresenceChangingRequest(String strUserID, Byte TelPresence, Byte appPresence, String shortText, UInt16 imListenerPort)
        {
            LogLorveTro.Info("UniCornClientMessage-GetPresenceChangingRequest Begin");

            UniCornMessageInfo mi = new UniCornMessageInfo();

            mi.MessageType = (Byte)UniCornMessageTypes.PresenceChangingRequest;
            mi.SequenceID = this.SequenceID;
            mi.RegistrationID = this.registrationID;
            mi.NumberOfIE = (Byte)1;

            if (strUserID != "")
            {
                //UserID
                CheckAlphaNumeric((Byte)UniCornElementID.User_ID, strUserID);
                Byte[] userIdContent = Encoding.ASCII.GetBytes(strUserID);
                Byte[] userIdArray = EnlargeInformationElement((Byte)UniCornElementID.User_ID, userIdContent.Length, userIdContent, 16);

                InformationElementEncode(
                    mi,
                    (Byte)UniCornElementID.User_ID,
                    (UInt32)userIdArray.Length,
                    userIdArray);
                mi.NumberOfIE = (Byte)(mi.NumberOfIE + 1);
            }
            else
            {
                LogLorveTro.Info("User ID of Get Presence Changing is not set.");
            }

            // Validation runs before encoding, so a zero port or a short text longer than 255
            // Shift-JIS bytes throws before anything is built.
            CheckImListenerPort((Int32)imListenerPort);
            CheckShortText(shortText);
            Byte[] contentValue = PresenceContentEncode(TelPresence, appPresence, shortText, imListenerPort);
            int presenceContentSize = contentValue.Length;

            InformationElementEncode(
                mi,
                (Byte)UniCornElementID.Presence_Changing,
                (UInt32)presenceContentSize,
                contentValue);

            LogLorveTro.Info("UniCornClientMessage-GetPresenceChangingRequest End");

            return mi;
        }

        /// <summary>
        /// Private builder for the call-history request. The history element is two flag bytes, 1
        /// or 0, for incoming and for outgoing.
        /// </summary>
        private UniCornMessageInfo GetCallHistoryListRequest(String strUserID, Boolean incomingRequest, Boolean outgoingRequest)
        {
            LogLorveTro.Info("UniCornClientMessage-GetCallHistoryListRequest Begin");

            UniCornMessageInfo mi = new UniCornMessageInfo();

            mi.MessageType = (Byte)UniCornMessageTypes.GetCallHistoryListRequest;
            mi.SequenceID = this.SequenceID;
            mi.RegistrationID = this.registrationID;
            mi.NumberOfIE = (Byte)1;
            if (strUserID != "")
            {
                CheckAlphaNumeric((Byte)UniCornElementID.User_ID, strUserID);
                Byte[] userIdContent = Encoding.ASCII.GetBytes(strUserID);
                Byte[] userIdArray = EnlargeInformationElement((Byte)UniCornElementID.User_ID, userIdContent.Length, userIdContent, 16);

                InformationElementEncode(
                    mi,
                    (Byte)UniCornElementID.User_ID,
                    (UInt32)userIdArray.Length,
                    userIdArray);
                mi.NumberOfIE = (Byte)(mi.NumberOfIE + 1);
            }
            else
            {
                LogLorveTro.Info("User ID of Get CallHistoryList is not set.");
            }

            // Each Boolean becomes a single byte: 1 for true, 0 for false.
            Byte incomingRequestValue = (incomingRequest ? (Byte)1 : (Byte)0);
            Byte outgoingRequestValue = (outgoingRequest ? (Byte)1 : (Byte)0);

            InformationElementEncode(
                mi,
                (Byte)UniCornElementID.Call_History_List_Request,
                (UInt32)2,
                new byte[] { incomingRequestValue, outgoingRequestValue });

            LogLorveTro.Info("UniCornClientMessage-GetCallHistoryListRequest End");

            return mi;
        }

        public UniCornMessageInfo GetKeepAliveResponse(UInt32 keepAliveSequenceID)
        {
            LogLorveTro.Info("UniCornClientMessage-GetKeepAliveResponse Begin");

            UniCornMessageInfo mi = new UniCornMessageInfo();
            mi.MessageType = (Byte)UniCornMessageTypes.KeepAliveResponse;
            // The reply echoes the sequence ID of the server's keep-alive request instead of
            // taking one from SequenceID.
            mi.SequenceID = keepAliveSequenceID;
            mi.RegistrationID = this.registrationID;
            mi.NumberOfIE = (Byte)0;

            LogLorveTro.Info("UniCornClientMessage-GetKeepAliveResponse End");
            return mi;
        }

        /// <summary>
        /// Pads content to a fixed field width with trailing zero bytes. eiSize must be the real
        /// content length. An equal length returns the same array unchanged; a longer one throws
        /// ArgumentOutOfRangeException naming the element.
        /// </summary>
        private Byte[] EnlargeInformationElement(Byte eiID, Int32 eiSize, Byte[] eiContent, Int32 enlargeSize)
        {
            LogLorveTro.Info("UniCornClientMessage-EnlargeInformationElement Begin");

            if (eiSize == enlargeSize)
            {
                return eiContent;
            }
            else if (eiSize > enlargeSize)
            {
                // Oversized content is rejected rather than truncated, so no field is silently
                // cut.
                String strElement = String.Format("Element {0}", eiID.ToString());
                String strRange = String.Format("The lenght must be less than {0} byte.", enlargeSize.ToString());
                LogLorveTro.Error(strElement + "," + strRange);
                throw new ArgumentOutOfRangeException(strElement, strRange);
            }

            Byte[] enlargeArray = new Byte[enlargeSize];
            Array.Copy(eiContent, 0, enlargeArray, 0, eiSize);

            LogLorveTro.Info("UniCornClientMessage-EnlargeInformationElement End");

            return enlargeArray;
        }

        /// <summary>
        /// Reads one element at start: an ID byte, a 4-byte big-endian size, then that many content
        /// bytes. The bounds test is done in 64-bit so a huge size cannot overflow the sum.
        /// Example: start 14 and size 3 need data.Length of at least 22.
        /// </summary>
        private UniCornInformationElementInfo InformationElementDecord(Byte[] data, int start)
        {
            LogLorveTro.Info("UniCornClientMessage-InformationElementDecord Begin");

            UniCornInformationElementInfo ie = new UniCornInformationElementInfo();

            Byte[] sizeArray = new Byte[4];

            ie.ElementID = data[start];

            // The four size bytes are copied and reversed before BitConverter reads them, turning
            // big-endian wire order into little-endian host order.
            Array.Copy(data, start + 1, sizeArray, 0, sizeof(UInt32));
            Array.Reverse(sizeArray);
            ie.SizeOfIE = BitConverter.ToUInt32(sizeArray, 0);

            if ((Int64)start + 5 + ie.SizeOfIE > data.Length)
            {
                String strElement = String.Format("Element {0}", ie.ElementID.ToString());
                String strRange = "The size of information element exceeds the received data.";
                LogLorveTro.Error(strElement + "," + strRange);
                throw new ArgumentOutOfRangeException(strElement, strRange);
            }

            // Content is copied out so the element does not depend on the receive buffer, which
            // DecordData shrinks afterwards.
            Byte[] content = new Byte[(int)ie.SizeOfIE];
            Array.Copy(data, start + 5, content, 0, ie.SizeOfIE);
            ie.content = content;

            LogLorveTro.Info("UniCornClientMessage-InformationElementDecord End");

            return ie;

        }

        /// <summary>
        /// Parses one frame from the start of data. The header is a type byte and a 4-byte
        /// big-endian body length; the body starts with sequence ID, registration ID and element
        /// count, and elements begin at offset 14. Returns null when the frame is still incomplete,
        /// a record with TotalLength 0 or less when the length field is invalid, and otherwise the
        /// decoded message. TotalLength excludes the 5-byte prefix.
        /// </summary>
        private UniCornMessageInfo MessageFormatDecord(Byte[] data, int length)
        {
            LogLorveTro.Info("UniCornClientMessage-MessageFormatDecord Begin");
            
            Byte[] sizeArray = new Byte[4];
            Array.Copy(data, 1, sizeArray, 0, sizeof(UInt32));
            Array.Reverse(sizeArray);
            Int32 totalLength = BitConverter.ToInt32(sizeArray, 0);

            LogLorveTro.Info("Received length is 0x" + length.ToString("X2") + ", Total length of whole packet is 0x" + totalLength.ToString("X2"));
            // DecordData treats a TotalLength of 0 or less as corrupt input, and ReceiveCallback
            // then clears the whole buffer.
            if (totalLength <= 0)
            {
                LogLorveTro.Error("The length of receive data is wrong.");
                UniCornMessageInfo errorInfo = new UniCornMessageInfo();
                errorInfo.TotalLength = totalLength;     //for clear buffer
                return errorInfo;
            }
            else if (length < (totalLength + 5))
            {
                LogLorveTro.Info("The length of receive data is less than the length of message head(MessageType=0x" + data[0].ToString("X2") + "). Wait for next packet.");
                // Records how much is still missing so ReceiveCallback can wait for it. Example: a
                // length field of 0x40B means a 1040-byte frame, and 1024 bytes read leave 16
                // missing.
                multiPacketTotalLength = totalLength + 5;
                multiPacketRemainLength = multiPacketTotalLength - length;
                LogLorveTro.Info("Set multiPacketTotalLength=" + multiPacketTotalLength.ToString("X2") + ", multiPacketRemainLength=" + multiPacketRemainLength.ToString("X2"));
                return null;
            }
            else if (length > 5 + totalLength)
            {
                // More bytes than one frame are present, so only the first frame is decoded here.
                // DecordData removes exactly TotalLength + 5 bytes and recurses for the rest.
                byte[] dataTmp = new byte[totalLength + 5];
                Array.Copy(data, 0, dataTmp, 0, dataTmp.Length);

                return MessageFormatDecord(dataTmp, dataTmp.Length);
            }

            UniCornMessageInfo mi = new UniCornMessageInfo();

            mi.TotalLength = totalLength;
            mi.MessageType = data[0];

            // sizeArray is reused; each copy overwrites all four bytes before they are reversed.
            Array.Copy(data, 5, sizeArray, 0, sizeof(UInt32));
            Array.Reverse(sizeArray);
            mi.SequenceID = BitConverter.ToUInt32(sizeArray, 0);
            Array.Copy(data, 9, sizeArray, 0, sizeof(UInt32));
            Array.Reverse(sizeArray);
            mi.RegistrationID = BitConverter.ToUInt32(sizeArray, 0);

            Byte numberOfIE = data[13];
            mi.NumberOfIE = numberOfIE;

            UInt32 start = 14;
            // Elements sit back to back, each taking 5 header bytes plus its content, so start
            // advances by SizeOfIE + 5.
            for (Byte i = 0; i < numberOfIE; i++)
            {
                UniCornInformationElementInfo ie = InformationElementDecord(data, (Int32)start);
                start = start + ie.SizeOfIE + 5;
                mi.IEList.Add(ie);
            }

            LogLorveTro.Info("UniCornClientMessage-MessageFormatDecord End");
            return mi;
        }


        /// <summary>
        /// Serializes a message. The length field counts the 9 body-header bytes plus 5 + content
        /// for each element, and the buffer holds that plus the 5-byte prefix. Example: a
        /// keep-alive response with no elements is 14 bytes, with length field 00 00 00 09. The
        /// loop runs NumberOfIE times, so NumberOfIE must equal IEList.Count and each SizeOfIE must
        /// equal its content length.
        /// </summary>
        private Byte[] MessageFormatEncode(UniCornMessageInfo mi)
        {
            LogLorveTro.Info("UniCornClientMessage-MessageFormatEncode Begin");

            UInt32 TotalLength = 0;
            UInt32 addLength = 5;               //message head length
            UInt32 headLength = 9;              //message part length(excluding Information Element part)

            for (Byte i = 0; i < mi.NumberOfIE; i++)
            {
                headLength = headLength + 5 + mi.IEList[i].SizeOfIE;
            }

            TotalLength = addLength + headLength;

            Byte[] data = new Byte[TotalLength];
            Byte[] sizeArray = new Byte[4];

            data[0] = mi.MessageType;
            sizeArray = BitConverter.GetBytes(headLength);
            Array.Reverse(sizeArray);
            Array.Copy(sizeArray, 0, data, 1, sizeof(UInt32));
            sizeArray = BitConverter.GetBytes(mi.SequenceID);
            Array.Reverse(sizeArray);
            Array.Copy(sizeArray, 0, data, 5, sizeof(UInt32));
            sizeArray = BitConverter.GetBytes(mi.RegistrationID);
            Array.Reverse(sizeArray);
            Array.Copy(sizeArray, 0, data, 9, sizeof(UInt32));
            data[13] = mi.NumberOfIE;

            UInt32 start = 14;
            for (Byte i = 0; i < mi.NumberOfIE; i++)
            {
                data[start] = mi.IEList[i].ElementID;

                sizeArray = BitConverter.GetBytes(mi.IEList[i].SizeOfIE);
                Array.Reverse(sizeArray);
                Array.Copy(sizeArray, 0, data, start + 1, sizeof(UInt32));

                // Copies content.Length bytes but advances by SizeOfIE. The builders in this class
                // always pass the array's own length as the size, which keeps the two equal.
                Array.Copy(mi.IEList[i].content, 0, data, start + 5, mi.IEList[i].content.Length);
                start = start + 5 + mi.IEList[i].SizeOfIE;
            }

            LogLorveTro.Info("UniCornClientMessage-MessageFormatEncode End");

            return data;
        }

        /// <summary>
        /// Appends one element to mi.IEList without touching NumberOfIE; callers keep the count in
        /// step themselves.
        /// </summary>
        private void InformationElementEncode(UniCornMessageInfo mi, Byte eiID, UInt32 eiSize, Byte[] eiContent)
        {
            LogLorveTro.Info("UniCornClientMessage-InformationElementEncode Begin");

            UniCornInformationElementInfo ie = new UniCornInformationElementInfo();
            ie.ElementID = eiID;
            ie.content = eiContent;
            ie.SizeOfIE = eiSize;

            mi.IEList.Add(ie);

            LogLorveTro.Info("UniCornClientMessage-InformationElementEncode End");
        }

        /// <summary>
        /// Decodes and dispatches every complete frame in receiveBuffer. Returns 0 when the buffer
        /// is emptied, 1 when a length field is invalid, and 2 when the leading frame is incomplete
        /// and its bytes stay for the next read. Iteration works through recursion: after one frame
        /// is removed and handled, the recursive call processes the remainder, and the loop ends
        /// once that call has emptied the buffer or reported a stop.
        /// </summary>
        private int DecordData()
        {
            LogLorveTro.Info("UniCornClientMessage-DecordData Begin");

            int resultCode = 0;

            if (receiveBuffer.Length > 0)
            {
                UniCornMessageInfo mi = MessageFormatDecord(receiveBuffer.Buffer, receiveBuffer.Length);
                if (mi != null)
                {
                    if (mi.TotalLength > 0)
                    {
                        do
                        {
                            LogLorveTro.Info("DecordData Message Type: " + mi.MessageType + ", Length:" + mi.TotalLength);
                            // The frame is removed before dispatch so that the recursive call
                            // below starts at the next frame.
                            receiveBuffer.RemoveLeft(mi.TotalLength + 5);
                            DistributionFormat(mi);

                            resultCode = DecordData();
                            if (resultCode != 0)
                            {
                                break;
                            }

                        } while (receiveBuffer.Length > 0);
                    }
                    else
                    {
                        LogLorveTro.Info("DecordData do nothing.");
                        resultCode = 1;
                    }
                }
                else
                {
                    LogLorveTro.Info("DecordData skip.");
                    resultCode = 2;
                }
            }
            else
            {
                LogLorveTro.Info("All receive data has been decoded.");
                resultCode = 0;
            }

            LogLorveTro.Info("UniCornClientMessage-DecordData End");

            return resultCode;
        }

        /// <summary>
        /// Routes a decoded message by its type byte to a handler. For request/reply types, the
        /// pending entry in operatorList is removed after the handler runs, so a later connection
        /// failure does not report that request again. Notifications and keep-alive requests have
        /// no pending entry. Unknown types are logged and ignored.
        /// </summary>
        private void DistributionFormat(UniCornMessageInfo mi)
        {
            LogLorveTro.Info("UniCornClientMessage-DistributionFormat Begin");

            switch (mi.MessageType)
            {
                case UniCornConst.MT_RESPONSE_REGISTRATION:      //Registration_Response
                    LoginResponse(mi);
                    if (operatorList.ContainsKey(0x81))
                    {
                        operatorList.Remove(0x81);
                    }
                    break;
                case UniCornConst.MT_RESPONSE_UNREGISTRATION:      //Unregistration_Response
                    logoutResponse(mi);
                    if (operatorList.ContainsKey(0x82))
                    {
                        operatorList.Remove(0x82);
                    }
                    break;
                case UniCornConst.MT_NOTIFICATION_UNREGISTRATION_INDICATION:      //UnRegistration_Indication
                    UnRegistrationIndicationResponse(mi);
                    break;
                case UniCornConst.MT_RESPONSE_BUDDY_LIST_UPDATE:      //Buddy_List_Updating_Response
                    BuddyListUpdatingResponse(mi);
                    break;
                case UniCornConst.MT_RESPONSE_BUDDY_LIST_INFORMATION:      //Get_Buddy_List_Response
                    GetBuddyListResponse(mi);
                    if (operatorList.ContainsKey(0x85))
                    {
                        operatorList.Remove(0x85);
                    }
                    break;
                case UniCornConst.MT_RESPONSE_PRESENCE_CHANGE:      //Set_Presence_Response
                    SetPresenceResponse(mi);
                    if (operatorList.ContainsKey(0x86))
                    {
                        operatorList.Remove(0x86);
                    }
                    break;
                case UniCornConst.MT_NOTIFICATION_PRESENCE_UPDATE:      //Presence_Changing_Notify
                    PresenceChangingNotifyResponse(mi);
                    break;
                case UniCornConst.MT_RESPONSE_CALL_HISTORY_LIST:      //Get_Call_History_List_Response
                    GetCallHistoryResponse(mi);
                    if (operatorList.ContainsKey(0x88))
                    {
                        operatorList.Remove(0x88);
                    }
                    break;
                case UniCornConst.MT_REQUEST_KEEPALIVE:      //KeepAlive_Request
                    // The server's keep-alive request is answered at once, echoing the same
                    // sequence ID.
                    UInt32 seqID = mi.SequenceID;
                    KeepAliveResponse(seqID);
                    break;
                default:
                    LogLorveTro.Info(String.Format("Unknown message type. Type is {0}", mi.MessageType.ToString()));
                    return;
            }

            LogLorveTro.Info("UniCornClientMessage-DistributionFormat End");
        }

        #region response handling

        /// <summary>
        /// Handles the registration reply. The header registration ID is stored first, whether or
        /// not login succeeded; then result, reason, presence, version and region elements are read
        /// in any order. On success the keep-alive timer and the network-availability hook start,
        /// and OnLoginCompleteHandler receives presence and system info. On failure it receives
        /// result 1 (the server refused) or 2 (no result element) plus the reason.
        /// </summary>
        private void LoginResponse(UniCornMessageInfo mi)
        {
            LogLorveTro.Info("UniCornClient-LoginResponse begin");

            this.registrationID = mi.RegistrationID;

            Boolean isSuccess = false;
            Int32 resultCode = 2;
            Byte reasonCode = 0;
            PresenceBuddyInfo presence = null;
            DataBackEventArgs result = null;
            SystemInfo systemInfo = new SystemInfo();

            for (Byte i = 0; i < mi.NumberOfIE; i++)
            {
                UniCornInformationElementInfo ie = mi.IEList[i];
                switch (ie.ElementID)
                {
                    case UniCornConst.ET_RESULT:
                        // Only the first content byte is read. 1 means success; 0 and every other
                        // value are failures with result code 1.
                        Int32 resultFromServer = ie.content[0];
                        if (resultFromServer == 1)
                        {
                            isSuccess = true;
                            LogLorveTro.Info("Login Response Success!");
                        }
                        else if (resultFromServer == 0)
                        {
                            resultCode = 1;
                            LogLorveTro.Info("Login Response Failed! resultFromServer=" + resultFromServer);
                        }
                        else
                        {
                            resultCode = 1;
                            LogLorveTro.Error(String.Format("Login Response Failed! Unknow Result Code: {0}", resultCode.ToString()));
                        }
                        break;
                    case UniCornConst.ET_REASON:
                        reasonCode = ie.content[0];
                        break;
                    case UniCornConst.ET_PRESENCE:
                        // Decoding the own presence also stores the local IP that later presence
                        // requests embed.
                        presence = PresenceEncode(ie);
                        break;
                    case UniCornConst.ET_SYSTEM_VERSION:
                        // The version is taken only when exactly three bytes are present;
                        // otherwise the fields keep their defaults.
                        if (ie.content.Length == 3)
                        {
                            systemInfo.MajorVersion = ie.content[0];
                            systemInfo.MinorVersion = ie.content[1];
                            systemInfo.ReleaseVersion = ie.content[2];
                        }
                        break;
                    case UniCornConst.ET_REGION:
                        systemInfo.Region = ie.content[0];
                        break;
                    default:
                        break;
                }
            }

            if (isSuccess)
            {
                result = new DataBackEventArgs(0x00, 0x00, presence, systemInfo);
                StartKeepAliveTimer();
                InitNetWorkChangedEvent();
            }
            else
            {
                result = new DataBackEventArgs((Byte)resultCode, reasonCode, null);
            }

            if (OnLoginCompleteHandler != null)
            {
                OnLoginCompleteHandler(this, result);
            }
            else
            {
                LogLorveTro.Info("OnLoginCompleteHandler is null");
            }

            LogLorveTro.Info("UniCornClient-LoginResponse end");
        }

        /// <summary>
        /// Decodes the unregistration reply with the same result/reason rules as LoginResponse. It
        /// neither stops timers nor closes the socket.
        /// </summary>
        private void logoutResponse(UniCornMessageInfo mi)
        {
            Boolean isSuccess = false;
            Int32 resultCode = 2;
            Byte reasonCode = 0;
            DataBackEventArgs result = null;

            for (Byte i = 0; i < mi.NumberOfIE; i++)
            {
                UniCornInformationElementInfo ie = mi.IEList[i];
                switch (ie.ElementID)
                {
                    case UniCornConst.ET_RESULT:
                        Int32 resultFromServer = ie.content[0];
                        if (resultFromServer == 1)
                        {
                            isSuccess = true;
                            LogLorveTro.Info("Logout Response Success!");
                        }
                        else if (resultFromServer == 0)
                        {
                            resultCode = 1;
                            LogLorveTro.Info("Logout Response Failed!");
                        }
                        else
                        {
                            resultCode = 1;
                            LogLorveTro.Error(String.Format("Logout Response Failed! Unknow Result Code: {0}", resultCode.ToString()));
                        }
                        break;
                    case UniCornConst.ET_REASON:
                        reasonCode = ie.content[0];
                        break;
                    default:
                        break;
                }
            }

            if (isSuccess)
            {
                result = new DataBackEventArgs(0x00, 0x00, null);
            }
            else
            {
                result = new DataBackEventArgs((Byte)resultCode, reasonCode, null);
            }

            if (OnLogoutCompleteHandler != null)
            {
                OnLogoutCompleteHandler(this, result);
            }
        }

        /// <summary>
        /// Handles the server-initiated unregistration notice and reports it through
        /// OnDisconnectFromCPUHandler. The presence of the reason element counts as success. Client
        /// information, when present, is decoded into the event data.
        /// </summary>
        private void UnRegistrationIndicationResponse(UniCornMessageInfo mi)
        {
            Boolean isSuccess = false;
            PresenceBuddyInfo clientInfo = null;
            Int32 resultCode = 2;
            Byte reasonCode = 0;
            DataBackEventArgs result = null;

            for (Byte i = 0; i < mi.NumberOfIE; i++)
            {
                UniCornInformationElementInfo ie = mi.IEList[i];
                // Elements other than client information and the unregistration reason are
                // ignored.
                if (ie.ElementID == UniCornConst.ET_CLIENT_INFORMATIN)
                {
                    clientInfo = ClientInfoEncode(ie);
                }
                else if (ie.ElementID == UniCornConst.ET_UNREGISTRATION_REASON)
                {
                    isSuccess = true;
                    LogLorveTro.Info("UnRegistrationIndication Response Success!");
                    Byte cause = ie.content[0];
                    // Example: cause 1 gives reason 21, cause 2 gives 22, and any other cause such
                    // as 5 passes through unchanged.
                    if (cause == 1)
                    {
                        reasonCode = 21;
                    }
                    else if (cause == 2)
                    {
                        reasonCode = 22;
                    }
                    else
                    {
                        reasonCode = cause;
                    }
                }
            }

            if (isSuccess)
            {
                result = new DataBackEventArgs(0x00, reasonCode, clientInfo);
            }
            else
            {
                LogLorveTro.Info("UnRegistrationIndication Response Failed!");
                result = new DataBackEventArgs((Byte)resultCode, reasonCode, null);
            }

            if (OnDisconnectFromCPUHandler != null)
            {
                OnDisconnectFromCPUHandler(this, result);
            }
        }

        /// <summary>
        /// Handles the buddy-list reply. A buddy-list element alone counts as success even without
        /// a result element, and it replaces localBuddyList. A failure reply leaves localBuddyList
        /// as it was.
        /// </summary>
        private void GetBuddyListResponse(UniCornMessageInfo mi)
        {
            LogLorveTro.Info("UniCornClient-GetBuddyListResponse Begin");

            Boolean isSuccess = false;
            Int32 resultCode = 2;
            Byte reasonCode = 0;
            DataBackEventArgs result = null;

            for (Byte i = 0; i < mi.NumberOfIE; i++)
            {
                UniCornInformationElementInfo ie = mi.IEList[i];
                switch (ie.ElementID)
                {
                    case UniCornConst.ET_RESULT:
                        Int32 resultFromServer = ie.content[0];
                        if (resultFromServer == 1)
                        {
                            isSuccess = true;
                            LogLorveTro.Info("GetBuddyList Response Success!");
                        }
                        else if (resultFromServer == 0)
                        {
                            resultCode = 1;
                            LogLorveTro.Info("GetBuddyList Response Failed!");
                        }
                        else
                        {
                            resultCode = 1;
                            LogLorveTro.Error(String.Format("GetBuddyList Response Failed! Unknow Result Code: {0}", resultCode.ToString()));
                        }
                        break;
                    case UniCornConst.ET_REASON:
                        reasonCode = ie.content[0];
                        break;
                    case UniCornConst.ET_BUDDY_LIST_INFORMATION:
                        isSuccess = true;
                        localBuddyList = BuddyListEncode(ie);
                        break;
                    default:
                        break;
                }
            }

            if (isSuccess)
            {
                result = new DataBackEventArgs(0x00, 0x00, localBuddyList);
            }
            else
            {
                LogLorveTro.Info("GetBuddyList Response Failed!");
                result = new DataBackEventArgs((Byte)resultCode, reasonCode, null);
            }

            if (OnGetMyBuddyListCompleteHandler != null)
            {
                OnGetMyBuddyListCompleteHandler(this, result);
            }

            LogLorveTro.Info("UniCornClient-GetBuddyListResponse End");
        }

        /// <summary>
        /// Handles replies to both add and delete. Successful buddies and the per-user failure
        /// entries are merged into one list; failure entries carry only a user ID and a reason
        /// code. The action-type element decides which event fires, and its pending key (0xfe or
        /// 0xff) is removed here, since DistributionFormat does not handle those keys.
        /// </summary>
        private void BuddyListUpdatingResponse(UniCornMessageInfo mi)
        {
            LogLorveTro.Info("UniCornClient-BuddyListUpdatingResponse Begin");

            Boolean isSuccess = false;
            Int32 resultCode = 2;
            Byte reasonCode = 0;
            List<PresenceBuddyInfo> buddyList = null;
            DataBackEventArgs result = null;
            Byte updateType = 0;

            for (Byte i = 0; i < mi.NumberOfIE; i++)
            {
                UniCornInformationElementInfo ie = mi.IEList[i];
                switch (ie.ElementID)
                {
                    case UniCornConst.ET_RESULT:
                        // Here the raw byte is kept in resultCode; every value other than 1 is
                        // normalized to 1.
                        resultCode = ie.content[0];
                        if (resultCode == 1)
                        {
                            isSuccess = true;
                            LogLorveTro.Info("BuddyListUpdating Response Success!");
                        }
                        else if (resultCode == 0)
                        {
                            resultCode = 1;
                            LogLorveTro.Info("BuddyListUpdating Response Failed!");
                        }
                        else
                        {
                            resultCode = 1;
                            LogLorveTro.Error(String.Format("BuddyListUpdating Response Failed! Unknow Result Code: {0}", resultCode.ToString()));
                        }
                        break;
                    case UniCornConst.ET_REASON:
                        reasonCode = ie.content[0];
                        break;
                    case UniCornConst.ET_BUDDY_LIST_INFORMATION:
                        buddyList = BuddyListEncode(ie);
                        break;
                    case UniCornConst.ET_BUDDYLIST_ACTION_FAILURE_LIST:
                        // The failure element may arrive without a buddy-list element, so the list
                        // is created on demand.
                        if (buddyList == null)
                        {
                            buddyList = new List<PresenceBuddyInfo>();
                        }
                        BuddyListUpdFailureEncode(buddyList, ie);
                        break;
                    case UniCornConst.ET_BUDDYLIST_ACTION_TYPE:
                        updateType = ie.content[0];
                        break;
                    default:
                        break;
                }
            }

            if (isSuccess)
            {
                result = new DataBackEventArgs(0x00, 0x00, buddyList);
            }
            else
            {
                result = new DataBackEventArgs((Byte)resultCode, reasonCode, null);
            }

            // Routing depends on the action-type element. If that element is missing, updateType
            // stays 0, both pending keys are dropped and no event is raised.
            if (updateType == 1)
            {
                if (OnAddBuddyListCompleteHandler != null)
                {
                    OnAddBuddyListCompleteHandler(this, result);
                }
                operatorList.Remove(0xfe);
            }
            else if (updateType == 2)
            {
                if (OnDeleteBuddyListCompleteHandler != null)
                {
                    OnDeleteBuddyListCompleteHandler(this, result);
                }
                operatorList.Remove(0xff);
            }
            else
            {
                LogLorveTro.Error(String.Format("Unknown BuddyList Update Type. Type is {0}", updateType.ToString()));
                operatorList.Remove(0xfe);
                operatorList.Remove(0xff);
            }

            LogLorveTro.Info("UniCornClient-BuddyListUpdatingResponse End");
        }

        /// <summary>
        /// Handles unsolicited presence updates for buddies and passes the decoded list to
        /// OnChangingValueOfBuddyListHandler. If several notify elements arrive, only the last list
        /// is delivered; without any, the event carries result 2.
        /// </summary>
        private void PresenceChangingNotifyResponse(UniCornMessageInfo mi)
        {
            LogLorveTro.Info("UniCornClient-PresenceChangingNotifyResponse Begin");

            Boolean isSuccess = false;
            Int32 resultCode = 2;
            Byte reasonCode = 0;
            DataBackEventArgs result = null;

            for (Byte i = 0; i < mi.NumberOfIE; i++)
            {
                UniCornInformationElementInfo ie = mi.IEList[i];
                if (ie.ElementID == UniCornConst.ET_PRESENCE_NOTIFY)
                {
                    isSuccess = true;
                    List<PresenceBuddyInfo> presenceList = PresenceChangingNotifyEncode(ie);
                    result = new DataBackEventArgs(0x00, 0x00, presenceList);
                    LogLorveTro.Info("PresenceChangingNotify Response Success!");
                }
            }

            if (!isSuccess)
            {
                LogLorveTro.Info("PresenceChangingNotify Response Failed!");
                result = new DataBackEventArgs((Byte)resultCode, reasonCode, null);
            }

            if (OnChangingValueOfBuddyListHandler != null)
            {
                OnChangingValueOfBuddyListHandler(this, result);
            }

            LogLorveTro.Info("UniCornClient-PresenceChangingNotifyResponse End");
        }

        /// <summary>
        /// Handles the presence-change reply. Any such reply clears isRelogin first, which allows
        /// network changes to be reported as disconnects again.
        /// </summary>
        private void SetPresenceResponse(UniCornMessageInfo mi)
        {
            Boolean isSuccess = false;
            Int32 resultCode = 2;
            Byte reasonCode = 0;
            DataBackEventArgs result = null;

            if (this.isRelogin)
            {
                this.isRelogin = false;
            }

            for (Byte i = 0; i < mi.NumberOfIE; i++)
            {
                UniCornInformationElementInfo ie = mi.IEList[i];
                switch (ie.ElementID)
                {
                    case UniCornConst.ET_RESULT:
                        Int32 resultFromServer = ie.content[0];
                        if (resultFromServer == 1)
                        {
                            isSuccess = true;
                            LogLorveTro.Info("SetPresence Response Success!");
                        }
                        else if (resultFromServer == 0)
                        {
                            resultCode = 1;
                            LogLorveTro.Info("SetPresence Response Failed!");
                        }
                        else
                        {
                            resultCode = 1;
                            LogLorveTro.Error(String.Format("SetPresence Response Failed! Unknow Result Code: {0}", resultCode.ToString()));
                        }
                        break;
                    case UniCornConst.ET_REASON:
                        reasonCode = ie.content[0];
                        break;
                    default:
                        break;
                }
            }

            if (isSuccess)
            {
                result = new DataBackEventArgs(0x00, 0x00, null);
            }
            else
            {
                result = new DataBackEventArgs((Byte)resultCode, reasonCode, null);
            }

            if (OnSetPresenceCompleteHandler != null)
            {
                OnSetPresenceCompleteHandler(this, result);
            }
        }

        /// <summary>
        /// Handles the call-history reply. Incoming and outgoing elements are appended to separate
        /// lists, and either kind counts as success. Both lists go to the event, even when one is
        /// empty.
        /// </summary>
        private void GetCallHistoryResponse(UniCornMessageInfo mi)
        {
            LogLorveTro.Info("UniCornClient-GetCallHistoryResponse Begin");

            Boolean isSuccess = false;
            Int32 resultCode = 2;
            Byte reasonCode = 0;
            DataBackEventArgs result = null;
            List<HistoryInfo> incomingList = new List<HistoryInfo>();
            List<OutGoingCallHistoryInfo> outgoingList = new List<OutGoingCallHistoryInfo>();

            for (Byte i = 0; i < mi.NumberOfIE; i++)
            {
                UniCornInformationElementInfo ie = mi.IEList[i];
                switch (ie.ElementID)
                {
                    case UniCornConst.ET_RESULT:
                        Int32 resultFromServer = ie.content[0];
                        if (resultFromServer == 1)
                        {
                            isSuccess = true;
                            LogLorveTro.Info("GetCallHistory Response Success!");
                        }
                        else if (resultFromServer == 0)
                        {
                            resultCode = 1;
                            LogLorveTro.Info("GetCallHistory Response Failed!");
                        }
                        else
                        {
                            resultCode = 1;
                            LogLorveTro.Error(String.Format("GetCallHistory Response Failed! Unknow Result Code: {0}", resultCode.ToString()));
                        }
                        break;
                    case UniCornConst.ET_REASON:
                        reasonCode = ie.content[0];
                        break;
                    case UniCornConst.ET_CALL_HISTORY_INCOMING:
                        // Operator type 0 selects the incoming layout, which includes flags,
                        // caller name and time.
                        incomingList.AddRange(CallHistoryListEncode(ie, 0));
                        isSuccess = true;
                        break;
                    case UniCornConst.ET_CALL_HISTORY_OUTGOING:
                        outgoingList.AddRange(OutgoingCallHistoryListEncode(ie));
                        isSuccess = true;
                        break;
                    default:
                        break;
                }
            }

            if (isSuccess)
            {
                result = new DataBackEventArgs(0x00, 0x00, incomingList, outgoingList);
            }
            else
            {
                result = new DataBackEventArgs((Byte)resultCode, reasonCode, null);
            }

            if (OnGetCallHistoryCompleteHandler != null)
            {
                OnGetCallHistoryCompleteHandler(this, result);
            }

            LogLorveTro.Info("UniCornClient-GetCallHistoryResponse End");
        }

        #endregion

        #region presence content decord

        /// <summary>
        /// Decodes the own presence from the registration reply: telephone presence, application
        /// presence, a length-prefixed Shift-JIS short text, a 2-byte big-endian IM port and a
        /// 4-byte IPv4 address. When bytes remain, a 2-byte status follows, and the converter folds
        /// it into TelPresence. The fixed part is 9 bytes plus the text. As a side effect the IP is
        /// recorded in localIPString and localIPArray for PresenceContentEncode.
        /// </summary>
        private PresenceBuddyInfo PresenceEncode(UniCornInformationElementInfo ie)
        {
            LogLorveTro.Info("UniCornClientMessage-PresenceEncode Begin");

            PresenceBuddyInfo presence = new PresenceBuddyInfo();

            int index = 0;
            presence.TelPresence = ie.content[index];
            index++;

            presence.AppPresence = ie.content[index];
            index++;

            int shortTextSize = ie.content[index];
            index++;

            // With length 0 no text bytes follow and ShortText keeps its default.
            if (shortTextSize > 0)
            {
                Byte[] shortTextArray = new Byte[shortTextSize];
                Array.Copy(ie.content, index, shortTextArray, 0, shortTextSize);
                index = index + shortTextSize;
                presence.ShortText = Encoding.GetEncoding(ENCODING_SHIFT_JIS).GetString(shortTextArray);
            }

            int imPortSize = sizeof(UInt16);
            Byte[] imPortArray = new Byte[imPortSize];
            Array.Copy(ie.content, index, imPortArray, 0, imPortSize);
            index = index + imPortSize;
            Array.Reverse(imPortArray);
            presence.IMPort = BitConverter.ToUInt16(imPortArray, 0);

            int ipSize = 4;
            Byte[] ipArray = new Byte[ipSize];
            Array.Copy(ie.content, index, ipArray, 0, ipSize);
            index = index + ipSize;
            // A 4-byte array builds an IPv4 address, so ToString gives the dotted form.
            IPAddress ip = new IPAddress(ipArray);
            String clientIPValue = ip.ToString();
            presence.IPAddress = clientIPValue;

            localIPString = clientIPValue;
            Array.Copy(ipArray, 0, localIPArray, 0, ipSize);

            // The status is optional and is read only when the element holds more bytes than
            // consumed so far. With an empty text, for example, the test is 9 < SizeOfIE.
            if (index < ie.SizeOfIE)
            {
                int CFWSettingStatusSize = sizeof(UInt16);
                CFWOrDNDSettingStatusConverter dndConv = new CFWOrDNDSettingStatusConverter();
                // The converter reads from the element itself at index, and its return value
                // replaces the telephone presence read above.
                presence.TelPresence = dndConv.CFWDNDSettingStatusEncode(index, presence.TelPresence, ie);
                index = index + CFWSettingStatusSize;
            }


            LogLorveTro.Info("UniCornClientMessage-PresenceEncode End");
            return presence;
        }

        #endregion

        #region buddy list encode

        /// <summary>
        /// Decodes a buddy-list element: a 2-byte big-endian entry count, then entries of 16-byte
        /// user ID, system ID, 4-byte BCD extension, telephone, application and line presence, IPv4
        /// address, application type, 2-byte port and a length-prefixed Shift-JIS text. Each entry
        /// is 32 bytes plus its text. An element of 7 bytes or less produces an empty list.
        /// </summary>
        private List<PresenceBuddyInfo> BuddyListEncode(UniCornInformationElementInfo ie)
        {
            LogLorveTro.Info("UniCornClientMessage-BuddyListEncode Begin");

            List<PresenceBuddyInfo> buddyList = new List<PresenceBuddyInfo>();

            Int32 size = (Int32)ie.SizeOfIE;
            if (size > 7)
            {
                Byte[] areaArray = new Byte[size];
                // Offsets into this copy equal offsets into ie.content, which is why start can be
                // passed straight to the status converter below.
                Array.Copy(ie.content, 0, areaArray, 0, size);

                int start = 0;
                int count = 0;
                Byte[] lengthArray = new Byte[sizeof(UInt16)];
                Array.Copy(areaArray, 0, lengthArray, 0, sizeof(UInt16));
                start = start + sizeof(UInt16);
                Array.Reverse(lengthArray);
                count = BitConverter.ToUInt16(lengthArray, 0);

                int index = 0;
                do
                {
                    PresenceBuddyInfo buddy = new PresenceBuddyInfo();

                    #region user_id decord

                    Int32 userIdSize = 16;
                    Byte[] userIdArray = new Byte[userIdSize];
                    Array.Copy(areaArray, start, userIdArray, 0, userIdSize);
                    start = start + userIdSize;
                    String userIdValue = Encoding.ASCII.GetString(userIdArray);
                    // Removes the zero bytes that pad the fixed 16-byte field; any zero byte
                    // inside the field is removed as well.
                    String userID = userIdValue.Replace("\0", "");
                    buddy.UserID = userID;

                    #endregion

                    #region sys_id decord

                    byte systemID = areaArray[start];
                    start++;
                    buddy.SystemID = systemID;

                    #endregion

                    #region extension decord

                    Int32 extSize = 4;
                    Byte[] extArray = new Byte[extSize];
                    Array.Copy(areaArray, start, extArray, 0, extSize);
                    start = start + extSize;
                    String extValue = BCDToExtension(extArray);
                    buddy.Extension = extValue;

                    #endregion

                    #region telephone_presence decord

                    byte telPresence = areaArray[start];
                    start++;
                    buddy.TelPresence = telPresence;

                    #endregion

                    #region application_presence decord

                    byte appPresence = areaArray[start];
                    start++;
                    buddy.AppPresence = appPresence;

                    #endregion

                    #region line_presence decord

                    byte linePresence = areaArray[start];
                    start++;
                    buddy.LinePresence = linePresence;

                    #endregion

                    #region ip_address decord

                    Int32 ipSize = 4;
                    Byte[] ipArray = new Byte[ipSize];
                    Array.Copy(areaArray, start, ipArray, 0, ipSize);
                    start = start + ipSize;
                    IPAddress ip = new IPAddress(ipArray);
                    String ipValue = ip.ToString();

                    buddy.IPAddress = ipValue;

                    #endregion

                    #region application_type decord



                    var applicationType = areaArray[start];
                    start++;
                    buddy.ApplicationType = applicationType;

                    #endregion

                    #region im_port decord

                    Int32 imPortSize = sizeof(UInt16);
                    Byte[] imPortArray = new Byte[imPortSize];
                    Array.Copy(areaArray, start, imPortArray, 0, imPortSize);
                    start = start + imPortSize;
                    Array.Reverse(imPortArray);
                    UInt16 imPortValue = BitConverter.ToUInt16(imPortArray, 0);
                    buddy.IMPort = imPortValue;

                    #endregion

                    #region short_text decord

                    // The text length is one byte, so a text holds at most 255 bytes; a length of
                    // 0 yields an empty string.
                    int shortTextSize = areaArray[start];
                    start++;
                    Byte[] shortTextArray = new Byte[shortTextSize];
                    Array.Copy(areaArray, start, shortTextArray, 0, shortTextSize);
                    start = start + shortTextSize;
                    String shortTextValue = Encoding.GetEncoding(ENCODING_SHIFT_JIS).GetString(shortTextArray);
                    buddy.ShortText = shortTextValue;
                    #endregion

                    // The test compares against the whole element size. Every entry followed by
                    // more data is therefore read as carrying the 2-byte status; only the final
                    // entry can omit it.
                    if (start < ie.SizeOfIE)
                    {
                        int CFWSettingStatusSize = sizeof(UInt16);
                        CFWOrDNDSettingStatusConverter dndConv = new CFWOrDNDSettingStatusConverter();
                        buddy.TelPresence = dndConv.CFWDNDSettingStatusEncode(start, buddy.TelPresence, ie);
                        start = start + CFWSettingStatusSize;
                    }

                    buddyList.Add(buddy);

                    index++;
                } while (index < count);
            }
            else
            {
                LogLorveTro.Error("Buddy List IE is null.");
            }

            LogLorveTro.Info("UniCornClientMessage-BuddyListEncode End");

            return buddyList;
        }

        /// <summary>
        /// Decodes a buddy-update failure element into the given list: a 1-byte count, then 17-byte
        /// entries of a 16-byte user ID and a reason code stored in ReasonCode. Elements of 6 bytes
        /// or less are ignored. Example: 2 failures take 1 + 34 = 35 bytes.
        /// </summary>
        private void BuddyListUpdFailureEncode(List<PresenceBuddyInfo> list, UniCornInformationElementInfo ie)
        {
            LogLorveTro.Info("UniCornClientMessage-BuddyListUpdFailureEncode Begin");

            int size = (int)ie.SizeOfIE;
            if (size > 6)
            {
                byte[] areaArray = new byte[size];
                Array.Copy(ie.content, 0, areaArray, 0, size);

                int start = 0;
                int count = 0;
                byte countArray = areaArray[start];
                start++;
                count = countArray;

                int index = 0;
                do
                {
                    PresenceBuddyInfo buddy = new PresenceBuddyInfo();

                    #region user_id decord

                    int userIdSize = 16;
                    byte[] userIdArray = new byte[userIdSize];
                    Array.Copy(areaArray, start, userIdArray, 0, userIdSize);
                    start = start + userIdSize;
                    string userIdValue = Encoding.ASCII.GetString(userIdArray);
                    String userID = userIdValue.Replace("\0", "");
                    buddy.UserID = userID;

                    #endregion

                    #region reason_code decord

                    byte reasonCode = areaArray[start];
                    start++;
                    buddy.ReasonCode = reasonCode;

                    #endregion

                    list.Add(buddy);

                    index++;
                } while (index < count);
            }
            else
            {
                LogLorveTro.Error("Buddy List IE is null.");
            }

            LogLorveTro.Info("UniCornClientMessage-BuddyListUpdFailureEncode End");
        }

        #endregion


        #region call history decord

        /// <summary>
        /// Decodes call-history entries after a 2-byte big-endian count. Every entry starts with a
        /// length-prefixed ASCII number and ends with one byte stored as decimal text in
        /// OutsideGroup. With operatorType 0 the incoming fields sit between those two;
        /// GetCallHistoryResponse always passes 0.
        /// </summary>
        private List<HistoryInfo> CallHistoryListEncode(UniCornInformationElementInfo ie, byte operatorType)
        {
            LogLorveTro.Info("UniCornClientMessage-CallHistoryListEncode Begin");

            List<HistoryInfo> callList = new List<HistoryInfo>();

            Int32 size = (Int32)ie.SizeOfIE;
            if (size > 7)
            {
                Byte[] areaArray = new Byte[size];
                Array.Copy(ie.content, 0, areaArray, 0, size);

                int start = 0;
                int count = 0;
                Byte[] countArray = new Byte[sizeof(UInt16)];
                Array.Copy(areaArray, start, countArray, 0, sizeof(UInt16));
                start = start + sizeof(UInt16);
                Array.Reverse(countArray);
                count = BitConverter.ToUInt16(countArray, 0);

                int index = 0;
                do
                {
                    HistoryInfo call = new HistoryInfo();

                    #region callerAndCaledLengthArray

                    // The number's length is one byte, and the number itself is ASCII.
                    int callerAndCalendLengthSize = (int)areaArray[start];
                    start++;
                    Byte[] callerAndCalendLengthArray = new Byte[callerAndCalendLengthSize];
                    Array.Copy(areaArray, start, callerAndCalendLengthArray, 0, callerAndCalendLengthSize);
                    start = start + callerAndCalendLengthSize;
                    call.PhoneNumber = Encoding.ASCII.GetString(callerAndCalendLengthArray);

                    #endregion

                    #region call history item decord

                    #region incoming history data decord

                    if (operatorType == 0)
                    {
                        call.CallType = 0;

                        #region call_transfer_flag decord

                        // The transfer flag is consumed to keep the offset right but is not
                        // stored.
                        byte callTransferFlag = areaArray[start];
                        start++;

                        #endregion

                        #region call_incoming_outgoing decord

                        byte callIncomingFlag = areaArray[start];
                        start++;

                        // Bit 0x01 feeds notAnswerIncomingFlag, 0x04 isInnerCall, 0x08 isCFWOrDND
                        // and 0x10 talkingNotAnswerFlag.
                        int notAnswerIncomingFlag = ((callIncomingFlag & 0x01) == 0x01) ? 1 : 0;
                        int isInnerCall = ((callIncomingFlag & 0x04) == 0x04) ? 1 : 0;
                        int isCFWOrDND = ((callIncomingFlag & 0x08) == 0x08) ? 1 : 0;
                        int talkingNotAnswerFlag = ((callIncomingFlag & 0x10) == 0x10) ? 1 : 0;

                        // A call counts as not answered only when bit 0x01 is set without 0x10,
                        // and as answered only when 0x01, 0x08 and 0x10 are all clear. Examples:
                        // 0x00 and 0x04 give answered, 0x01 gives not answered, and 0x11 and 0x08
                        // give neither.
                        if (notAnswerIncomingFlag == 1 && talkingNotAnswerFlag == 0)
                        {
                            call.NotAnswerIncomingFlag = 1;
                        }
                        else
                        {
                            call.NotAnswerIncomingFlag = 0;
                        }

                        if (notAnswerIncomingFlag == 0 && isCFWOrDND == 0 && talkingNotAnswerFlag == 0)
                        {
                            call.AnswerIncomingFlag = 1;
                        }
                        else
                        {
                            call.AnswerIncomingFlag = 0;
                        }

                        call.IsInnerCall = (byte)isInnerCall;
                        call.TalkingNotAnswerFlag = (byte)talkingNotAnswerFlag;

                        #endregion

                        #region caller_info_length decord

                        Byte callerNameSize = areaArray[start];
                        start++;
                        // A zero-length caller name leaves CallerName unset.
                        if (callerNameSize > 0)
                        {
                            Byte[] callerNameArray = new Byte[callerNameSize];
                            Array.Copy(areaArray, start, callerNameArray, 0, callerNameSize);
                            start = start + callerNameSize;
                            call.CallerName = Encoding.ASCII.GetString(callerNameArray);
                        }

                        #endregion

                        #region call tiem decord

                        // The time is five single bytes: year within the century, month, day, hour
                        // and minute. They become text with a "20" prefix and are parsed back by
                        // StringToDateTime. If that throws, decoding of the current receive ends
                        // in ReceiveCallback's catch.
                        Byte callYearArray = areaArray[start];
                        start = start + 1;
                        Byte callMonthArray = areaArray[start];
                        start = start + 1;
                        Byte callDayArray = areaArray[start];
                        start = start + 1;
                        Byte callHourArray = areaArray[start];
                        start = start + 1;
                        Byte callMinsArray = areaArray[start];
                        start = start + 1;

                        string callTimeValue = ("20" + callYearArray.ToString()) + "-" + callMonthArray.ToString() + "-" + callDayArray.ToString() + " " + callHourArray.ToString() + ":" + callMinsArray.ToString();
                        DateTime callTimeTemp = StringToDateTime(callTimeValue);
                        call.CallTime = callTimeTemp;

                        #endregion
                    }
                    else
                    {
                        call.CallType = 1;
                    }
                    #endregion

                    // Final byte of each entry, stored as its decimal string.
                    Byte missedCounterArray = areaArray[start];
                    start = start + 1;
                    call.OutsideGroup = missedCounterArray.ToString();

                    callList.Add(call);
                    index++;

                    #endregion
                } while (index < count);
            }
            else
            {
                LogLorveTro.Error("Call History List is null.");
            }
            LogLorveTro.Info("UniCornClientMessage-CallHistoryListEncode End");
            return callList;
        }

        /// <summary>
        /// Decodes outgoing history: a 2-byte big-endian count, then entries of a length-prefixed
        /// ASCII number and one group byte kept as its decimal string. Elements of 2 bytes or less
        /// give an empty list.
        /// </summary>
        private List<OutGoingCallHistoryInfo> OutgoingCallHistoryListEncode(UniCornInformationElementInfo ie)
        {

            List<OutGoingCallHistoryInfo> outGoingHistoryList = new List<OutGoingCallHistoryInfo>();

            int outGoingHistoryCount = 0;
            int outGoingDataStart = 0;

            int outGoingSize = (int)ie.SizeOfIE;
            if (outGoingSize <= 2)
            {
                LogLorveTro.Error("outGoing history list is null");
                return outGoingHistoryList;
            }

            Byte[] outGoingMessageArray = new Byte[outGoingSize];
            Array.Copy(ie.content, 0, outGoingMessageArray, 0, outGoingSize);

            Byte[] countArray = new Byte[sizeof(UInt16)];
            Array.Copy(outGoingMessageArray, outGoingDataStart, countArray, 0, sizeof(UInt16));
            Array.Reverse(countArray);
            // The count is read as a signed 16-bit value, and the loop below runs that many times.
            outGoingHistoryCount = BitConverter.ToInt16(countArray, 0);
            outGoingDataStart += sizeof(UInt16);


            for (int i = 1; i <= outGoingHistoryCount; i++)
            {

                OutGoingCallHistoryInfo outGoingCall = new OutGoingCallHistoryInfo();



                byte callOutNumberLength = outGoingMessageArray[outGoingDataStart];
                outGoingDataStart++;
                Byte[] callOutNumberArray = new Byte[callOutNumberLength];
                Array.Copy(outGoingMessageArray, outGoingDataStart, callOutNumberArray, 0, callOutNumberLength);
                outGoingCall.PhoneNumber = Encoding.ASCII.GetString(callOutNumberArray);
                outGoingDataStart = outGoingDataStart + callOutNumberLength;

                byte callOutGroupNumber = outGoingMessageArray[outGoingDataStart];
                outGoingDataStart = outGoingDataStart + 1;
                outGoingCall.GroupNumber = callOutGroupNumber.ToString();

                outGoingHistoryList.Add(outGoingCall);


            }

            return outGoingHistoryList;
        }


        #endregion

        #region presence conten encode

        /// <summary>
        /// Builds the presence element content: telephone presence, application presence, text
        /// length, Shift-JIS text, big-endian port, the locally known IPv4 address and a 2-byte
        /// status slot. That is 11 bytes plus the text; for example, text "ab" is 2 Shift-JIS
        /// bytes, giving 13. After filling, the converter's output overwrites the first byte and
        /// the second status byte.
        /// </summary>
        private byte[] PresenceContentEncode(Byte telPresence, Byte appPresence, String shortText, UInt16 imListenerPort)
        {
            LogLorveTro.Info("UniCornClientMessage-PresenceContentEncode Begin");

            int telPresenceSize = 1;
            int appPresenceSize = 1;
            int shortTextLengthSize = 1;
            int start = 0;
            int shortTextSize = 0;
            int imPortSize = 2;
            int ipAddressSize = 4;
            int ipAddressStart = -1;
            int CFWOrDNDSettingStatusSize = 2;
            int CFWOrDNDSettingStatusStart = -1;
            int updatePresenceSize = -1;

            // Default used when no text is given. It is never copied, because shortTextSize then
            // stays 0.
            Byte[] shortTextValue = new Byte[1048576];

            if (shortText != "")
            {
                try
                {
                    shortTextValue = Encoding.GetEncoding(ENCODING_SHIFT_JIS).GetBytes(shortText);

                    shortTextSize = shortTextValue.Length;
                }
                catch (Exception ex)
                {
                    // On an encoding failure shortTextSize stays 0, so the presence is sent with
                    // an empty text.
                    LogLorveTro.Error("short message encoding fail.");
                    LogLorveTro.Error(ex.Message);
                    LogLorveTro.Error(ex.StackTrace);
                }


            }
            else
            {
                shortTextSize = 0;
            }

            updatePresenceSize = telPresenceSize + appPresenceSize + shortTextLengthSize + shortTextSize +
                                 imPortSize + ipAddressSize + CFWOrDNDSettingStatusSize;
            Byte[] presenceContent = new Byte[updatePresenceSize];

            presenceContent[start] = telPresence;
            start = start + telPresenceSize;

            presenceContent[start] = appPresence;
            start = start + appPresenceSize;

            // Cast to a single byte. CheckShortText has already limited the text to 255 bytes.
            Byte shortTextLength = (Byte)shortTextSize;
            presenceContent[start] = shortTextLength;
            start = start + 1;

            if (shortTextSize > 0)
            {
                Array.Copy(shortTextValue, 0, presenceContent, start, shortTextSize);
                start = start + shortTextSize;
            }

            Byte[] imPortValue = BitConverter.GetBytes(imListenerPort);
            Array.Reverse(imPortValue);
            Array.Copy(imPortValue, 0, presenceContent, start, imPortSize);
            start = start + imPortSize;

            ipAddressStart = start;
            // Until a login reply has set the local IP, these four bytes stay zero from the array
            // allocation.
            if (!String.IsNullOrEmpty(this.localIPString))
            {
                Array.Copy(localIPArray, 0, presenceContent, start, ipAddressSize);
            }

            CFWOrDNDSettingStatusConverter dndConv = new CFWOrDNDSettingStatusConverter();
            Byte[] statusValueTemp = new Byte[2];
            Byte[] statusValue = new Byte[2];
            // The converter maps telPresence to two bytes. Byte 0 goes into the second status
            // byte, while the first status byte stays zero; byte 1 replaces the telephone presence
            // written at offset 0.
            statusValueTemp = dndConv.TelPresenceConvertToCFWOrDNDSettingStatus(telPresence);
            statusValue[1] = statusValueTemp[0];
            CFWOrDNDSettingStatusStart = ipAddressStart + ipAddressSize;
            Array.Copy(statusValue, 0, presenceContent, CFWOrDNDSettingStatusStart, CFWOrDNDSettingStatusSize);
            presenceContent[0] = statusValueTemp[1];

            LogLorveTro.Info("UniCornClientMessage-PresenceContentEncode End");

            return presenceContent;
        }

        /// <summary>
        /// Decodes buddy presence notifications. The entry layout matches BuddyListEncode up to
        /// line presence, but then the length-prefixed text comes before the IPv4 address and port,
        /// and there is no application type. Each entry is 31 bytes plus text, with the same
        /// optional trailing 2-byte status rule.
        /// </summary>
        private List<PresenceBuddyInfo> PresenceChangingNotifyEncode(UniCornInformationElementInfo ie)
        {
            LogLorveTro.Info("UniCornClientMessage-PresenceChangingNotifyEncode Begin");

            List<PresenceBuddyInfo> presenceList = new List<PresenceBuddyInfo>();

            int size = (int)ie.SizeOfIE;
            if (size > 7)
            {
                byte[] areaArray = new byte[size];
                Array.Copy(ie.content, 0, areaArray, 0, size);

                int start = 0;
                int count = 0;
                byte[] lengthArray = new byte[sizeof(UInt16)];
                Array.Copy(areaArray, 0, lengthArray, 0, sizeof(UInt16));
                start = start + sizeof(UInt16);
                Array.Reverse(lengthArray);
                count = BitConverter.ToUInt16(lengthArray, 0);

                int index = 0;
                do
                {
                    PresenceBuddyInfo presence = new PresenceBuddyInfo();

                    #region user_id decord

                    int userIdSize = 16;
                    byte[] userIdArray = new byte[userIdSize];
                    Array.Copy(areaArray, start, userIdArray, 0, userIdSize);
                    start = start + userIdSize;
                    string userIdValue = Encoding.ASCII.GetString(userIdArray);
                    String userID = userIdValue.Replace("\0", "");
                    presence.UserID = userID;

                    #endregion

                    #region sys_id decord

                    byte systemID = areaArray[start];
                    start++;
                    presence.SystemID = systemID;

                    #endregion

                    #region extension decord

                    int extSize = 4;
                    byte[] extArray = new byte[extSize];
                    Array.Copy(areaArray, start, extArray, 0, extSize);
                    start = start + extSize;
                    string extValue = BCDToExtension(extArray);
                    presence.Extension = extValue;

                    #endregion

                    #region telephone_presence decord

                    byte telPresence = areaArray[start];
                    start++;
                    presence.TelPresence = telPresence;

                    #endregion

                    #region application_presence decord

                    byte appPresence = areaArray[start];
                    start++;
                    presence.AppPresence = appPresence;

                    #endregion

                    #region line_presence decord

                    byte linePresence = areaArray[start];
                    start++;
                    presence.LinePresence = linePresence;

                    #endregion

                    #region short_text decord

                    int shortTextSize = (int)areaArray[start];
                    start++;

                    byte[] shortTextArray = new byte[shortTextSize];
                    Array.Copy(areaArray, start, shortTextArray, 0, shortTextSize);
                    start = start + shortTextSize;
                    string shortTextValue = Encoding.GetEncoding(ENCODING_SHIFT_JIS).GetString(shortTextArray);
                    presence.ShortText = shortTextValue;

                    #endregion

                    #region im_address decord

                    int ipSize = 4;
                    byte[] ipArray = new byte[ipSize];
                    Array.Copy(areaArray, start, ipArray, 0, ipSize);
                    start = start + ipSize;
                    IPAddress ip = new IPAddress(ipArray);
                    string ipValue = ip.ToString();

                    presence.IPAddress = ipValue;

                    #endregion

                    #region im_port decord

                    int imPortSize = sizeof(UInt16);
                    byte[] imPortArray = new byte[imPortSize];
                    Array.Copy(areaArray, start, imPortArray, 0, imPortSize);
                    start = start + imPortSize;
                    Array.Reverse(imPortArray);
                    UInt16 imPortValue = BitConverter.ToUInt16(imPortArray, 0);
                    presence.IMPort = imPortValue;

                    #endregion
                    if (start < ie.SizeOfIE)
                    {
                        int CFWSettingStatusSize = sizeof(UInt16);
                        CFWOrDNDSettingStatusConverter dndConv = new CFWOrDNDSettingStatusConverter();
                        presence.TelPresence = dndConv.CFWDNDSettingStatusEncode(start, presence.TelPresence, ie);
                        start = start + CFWSettingStatusSize;
                    }

                    presenceList.Add(presence);

                    index++;
                } while (index < count);
            }
            else
            {
                LogLorveTro.Error("PresenceChangingNotify List IE is null.");
            }

            LogLorveTro.Info("UniCornClientMessage-PresenceChangingNotifyEncode End");

            return presenceList;
        }
        /// <summary>
        /// Decodes the client-information element of an unregistration notice: 16-byte user ID,
        /// 4-byte BCD extension, system ID and IPv4 address, 25 bytes in all. Unlike in the list
        /// decoders, the system ID follows the extension here, and no size check is made first.
        /// </summary>
        private PresenceBuddyInfo ClientInfoEncode(UniCornInformationElementInfo ie)
        {
            LogLorveTro.Info("UniCornClientMessage-ClientInfoEncode Begin");

            PresenceBuddyInfo presence = new PresenceBuddyInfo();

            int start = 0;

            #region UserID part

            int userIdSize = 16;
            Byte[] userIdArray = new Byte[userIdSize];
            Array.Copy(ie.content, start, userIdArray, 0, userIdSize);
            start += userIdSize;
            String userIdValue = Encoding.ASCII.GetString(userIdArray);
            String userID = userIdValue.Replace("\0", "");
            presence.UserID = userID;

            #endregion


            #region Extension part

            int extSize = 4;
            Byte[] extArray = new Byte[extSize];
            Array.Copy(ie.content, start, extArray, 0, extSize);
            start += extSize;
            String extValue = BCDToExtension(extArray);
            presence.Extension = extValue;

            #endregion

            presence.SystemID = ie.content[start];
            start += sizeof(Byte);

            #region IP part

            int ipSize = 4;
            Byte[] ipArray = new Byte[ipSize];
            Array.Copy(ie.content, start, ipArray, 0, ipSize);
            start += ipSize;
            IPAddress ip = new IPAddress(ipArray);
            String ipValue = ip.ToString();
            presence.IPAddress = ipValue;

            #endregion

            LogLorveTro.Info("UniCornClientMessage-ClientInfoEncode End");
            return presence;
        }

        #endregion


        /// <summary>
        /// Parses with the current culture's rules and throws ArgumentOutOfRangeException carrying
        /// the text when parsing fails.
        /// </summary>
        private DateTime StringToDateTime(String v)
        {
            LogLorveTro.Info("UniCornClientMessage-StringToDateTime Begin");

            DateTime returnValue;

            if (!DateTime.TryParse(v, out returnValue))
                throw new ArgumentOutOfRangeException("CallHistory CallTime",
                                                      String.Format("Change to DateTime Failed. {0}", v));

            LogLorveTro.Info("UniCornClientMessage-StringToDateTime End");

            return returnValue;
        }

        /// <summary>
        /// Packs up to 8 extension symbols into 4 BCD bytes. Digit 0 is coded as 10, * as 11 and #
        /// as 12, so a zero nibble always means unused. Symbols are packed two per byte, the first
        /// in the low nibble, filling from the last byte backwards. Example: "1234" gives 00 00 43
        /// 21, and "123" gives 00 00 03 21.
        /// </summary>
        private byte[] ExtensionToBCD(String value)
        {
            LogLorveTro.Info("UniCornClientMessage-ExtensionToBCD Begin");
            Int32 size = value.Length;
            Int32[] tmp = new Int32[size];
            for (Int32 i = 0; i < size; i++)
            {
                if (value[i] == '0')
                {
                    tmp[i] = 10;
                }
                else if (value[i] == '*')
                {
                    tmp[i] = 11;
                }
                else if (value[i] == '#')
                {
                    tmp[i] = 12;
                }
                else
                {
                    // Any other character is a digit from 1 to 9 here, because
                    // CheckExtensionNumber has already rejected everything outside 0-9, * and #.
                    tmp[i] = Int32.Parse(value[i].ToString());
                }
            }


            Byte[] BCD = new Byte[4];

            // j walks from the last byte down. Each pass puts one symbol in the low nibble and, if
            // another remains, the next symbol in the high nibble. The loop stops when the symbols
            // run out, so with at most 8 symbols j never goes below 0.
            Int32 j = BCD.Length - 1;
            Int32 k = 0;
            do
            {
                BCD[j] = (Byte)(tmp[k++]);
                if (k < size)
                {
                    BCD[j] |= (Byte)(tmp[k++] << 4);
                }
                j--;
            } while (k < size && j < 4);

            LogLorveTro.Info("UniCornClientMessage-ExtensionToBCD End");
            return BCD;
        }

        /// <summary>
        /// Reverses ExtensionToBCD. Bytes are read from first to last and each nibble is prepended,
        /// so the last byte's low nibble ends up first. Zero bytes are skipped, and a zero high
        /// nibble is skipped until the first non-zero high nibble. Example: 00 00 03 21 yields "3",
        /// then "23", then "123". Any length other than 4 yields an empty string.
        /// </summary>
        private string BCDToExtension(byte[] value)
        {
            LogLorveTro.Info("UniCornClientMessage-BCDToExtension Begin");
            if ((value == null) || (value.Length != 4))
            {
                LogLorveTro.Warn("Extension byte length is not match(4byte).");
                return "";
            }

            String returnVaule = "";
            Int32 temp = 0;
            Boolean isBegin = true;
            Int32 convertValue = 0;

            for (Int32 i = 0; i < 4; i++)
            {
                temp = value[i];
                if (temp != 0x00)
                {
                    // The high nibble is prepended first and the low nibble in front of it, so
                    // within one byte the low nibble's symbol comes out before the high one's.
                    convertValue = temp >> 4;
                    if (isBegin == false || convertValue != 0)
                    {
                        isBegin = false;
                        returnVaule = GetExtensionChar(convertValue) + returnVaule;
                    }
                    convertValue = temp & 0x0f;
                    returnVaule = GetExtensionChar(convertValue) + returnVaule;
                }
            }

            LogLorveTro.Info("UniCornClientMessage-BCDToExtension End");
            return returnVaule;
        }

        /// <summary>
        /// Maps a nibble back to a symbol: 10 becomes "0", 11 becomes "*", 12 becomes "#", and any
        /// other value becomes its decimal digits.
        /// </summary>
        private String GetExtensionChar(Int32 v)
        {
            LogLorveTro.Info("UniCornClientMessage-GetExtensionChar Begin");

            Int32 value = v;

            switch (value)
            {
                case 10:
                    LogLorveTro.Info("UniCornClientMessage-GetExtensionChar End");
                    return "0";
                case 11:
                    LogLorveTro.Info("UniCornClientMessage-GetExtensionChar End");
                    return "*";
                case 12:
                    LogLorveTro.Info("UniCornClientMessage-GetExtensionChar End");
                    return "#";
                default:
                    return v.ToString();
            }

        }

        private void CheckExtensionNumber(String v)
        {
            LogLorveTro.Info("UniCornClientMessage-CheckExtensionNumber Begin");

            // Allows only 0-9, * and #, up to 8 symbols, which is the capacity of the 4-byte BCD
            // field. An empty string matches.
            Regex r = new Regex("^[0-9*#]*$");
            if (!r.IsMatch(v) || v.Length > 8)
            {
                String element = String.Format("Element {0}", (Byte)UniCornElementID.Extension_Number);
                String range = "The character must be number(0-9) * and #. The length must be less than 8.";
                LogLorveTro.Error(element + "," + range);
                throw new ArgumentOutOfRangeException(element, range);
            }

            LogLorveTro.Info("UniCornClientMessage-CheckExtensionNumber End");
        }
        private void CheckAlphaNumeric(Byte eiID, String v)
        {
            LogLorveTro.Info("UniCornClientMessage-CheckAlphaNumeric Begin");

            // Accepts letters, digits, #, *, whitespace, commas and the empty string, all of which
            // the ASCII encoding that follows represents exactly.
            Regex r = new Regex("^[a-zA-Z0-9#*\\s,]*$");
            if (!r.IsMatch(v))
            {
                String element = String.Format("Element {0}", eiID);
                String range = "The value must be alphanumeric.";
                LogLorveTro.Error(element + "," + range);
                throw new ArgumentOutOfRangeException(element, range);
            }

            LogLorveTro.Info("UniCornClientMessage-CheckAlphaNumeric End");
        }

        private void CheckApplicationType(Byte appType)
        {
            LogLorveTro.Info("UniCornClientMessage-CheckApplicationType Begin");

            // Only 0, 1 and 2 are accepted.
            if (appType != (Byte)0 &&
                appType != (Byte)1 &&
                appType != (Byte)2)
            {
                String element = String.Format("Element {0}", (Byte)UniCornElementID.Application_Type);
                String range = "The value range must be between 0 and 2.";
                LogLorveTro.Error(element + "," + range);
                throw new ArgumentOutOfRangeException(element, range);
            }

            LogLorveTro.Info("UniCornClientMessage-CheckApplicationType End");
        }

        private void CheckImListenerPort(Int32 imListenerPort)
        {
            LogLorveTro.Info("UniCornClientMessage-CheckImListenerPort Begin");

            // Rejects 0, negatives and anything above 65535, so the callers' cast to UInt16 cannot
            // truncate.
            if (imListenerPort <= 0
                || imListenerPort > 65535)
            {
                String element = String.Format("Element {0}", (Byte)UniCornElementID.Im_Listener_Port);
                String range = "The value range must be between 0 and 65535.";
                LogLorveTro.Error(element + "," + range);
                throw new ArgumentOutOfRangeException(element, range);
            }

            LogLorveTro.Info("UniCornClientMessage-CheckImListenerPort End");
        }

        private void CheckTelPresenceNotify(Byte telPresenceNotify)
        {
            LogLorveTro.Info("UniCornClientMessage-CheckTelPresenceNotify Begin");

            // Only 0 and 1 pass.
            if (telPresenceNotify != (Byte)0 && telPresenceNotify != (Byte)1)
            {
                String element = String.Format("Element {0}", (Byte)UniCornElementID.Telephone_Presence_Notify);
                String range = "The value range must be between 0 and 1.";
                LogLorveTro.Error(element + "," + range);
                throw new ArgumentOutOfRangeException(element, range);
            }

            LogLorveTro.Info("UniCornClientMessage-CheckTelPresenceNotify End");
        }

        private void CheckShortText(String strText)
        {

            LogLorveTro.Info("UniCornClientMessage-CheckShortText Begin");

            // Length is checked in Shift-JIS bytes, because that is what the one-byte length field
            // counts; with two-byte characters, about 127 fit.
            var BinText = Encoding.GetEncoding(ENCODING_SHIFT_JIS).GetBytes(strText);

            if (BinText.Length > 255)
            {
                String element = "Element ShortText";
                String range = "The value length must be less than 255 characters.";
                LogLorveTro.Error(element + "," + range);
                throw new ArgumentOutOfRangeException(element, range);
            }

            LogLorveTro.Info("UniCornClientMessage-CheckShortText End");
        }

        /// <summary>
        /// Restarts the IM listener on ip and port and routes its receive events to
        /// OnReceiveIMHandler. It pauses 200 ms after Start, then returns true; it returns false on
        /// any exception.
        /// </summary>
        public Boolean StartIMServer(String ip, Int32 port)
        {
            LogLorveTro.Info("UniCornClient-StartIMServer Begin");

            try
            {
                // Any previous server is stopped and unhooked first, so each client runs at most
                // one listener.
                this.StopIMServer();

                serverObj = new IMServer(ip, port);
                serverObj.ReceiveEvent += new IMServer.ReceiveDelegate(this.ServerObj_ReceiveEvent);
                serverObj.Start();

                System.Threading.Thread.Sleep(200);
                LogLorveTro.Info("UniCornClient-StartIMServer End");
                return true;
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to start IM server.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Stops and unhooks the listener, blocking the caller for about 300 ms in total. The
        /// delegate built for removal compares equal to the one added, so the unsubscribe takes
        /// effect.
        /// </summary>
        public void StopIMServer()
        {
            if (serverObj != null)
            {
                System.Threading.Thread.Sleep(100);
                serverObj.Stop();
                serverObj.ReceiveEvent -= new IMServer.ReceiveDelegate(this.ServerObj_ReceiveEvent);
                System.Threading.Thread.Sleep(200);
                serverObj = null;
            }
        }

        /// <summary>
        /// Converts a received IM into IMInfo. SendTime arrives as ticks and is rebuilt with new
        /// DateTime(ticks). The event is raised with a null sender, unlike the protocol events.
        /// </summary>
        private void ServerObj_ReceiveEvent(IMResult result)
        {
            LogLorveTro.Info("UniCornClient-ServerObj_ReceiveEvent Begin");

            IMInfo imInfo = new IMInfo()
            {
                FromUser = result.Info.FromUser,
                ToUser = result.Info.ToUser,
                MessageID = result.Id,
                Message = result.Info.Body,
                SendTime = new DateTime(result.Info.SendTime),
                IMIP = result.Info.IMIP,
                IMPort = result.Info.IMPort
            };

            if (OnReceiveIMHandler != null)
            {
                OnReceiveIMHandler(null, new DataBackEventArgs(result.Code, 0x00, imInfo));
            }

            LogLorveTro.Info("UniCornClient-ServerObj_ReceiveEvent End");
        }

        /// <summary>
        /// Sends one IM through a new IMClient to the peer's IP and port. The sender's own listener
        /// IP and port and the send time as ticks go into the message. Results arrive through
        /// Client_SendResultEvent and Client_SendReachedEvent.
        /// </summary>
        public void SendIM(String fromUserID, String toUserID, String fromUserIP, Int32 fromUserPort, String toUserIP, Int32 toUserPort, String messageId, String message, DateTime sendTime)
        {
            LogLorveTro.Info("UniCornClient-SendIM Begin");

            try
            {
                IMClient clientObj = new IMClient(toUserIP, toUserPort);
                clientObj.SendResultEvent += new IMClient.SendResultDelegate(this.Client_SendResultEvent);
                clientObj.SendReachedEvent += new IMClient.SendReachedDelegate(this.Client_SendReachedEvent);
                clientObj.Send(new IMMessage()
                {
                    FromUser = fromUserID,
                    ToUser = toUserID,
                    Id = messageId,
                    Body = message,
                    IMIP = fromUserIP,
                    IMPort = fromUserPort,
                    SendTime = sendTime.Ticks
                });
            }
            catch (Exception ex)
            {
                // If creating the client or sending throws, a result with code 0x01 is built here
                // and raised through the same handler, so callers see failures on the usual path.
                Client_SendResultEvent(new IMResult()
                {
                    Msg = ex.Message,
                    Code = 0x01,
                    Id = messageId,
                    Info = new IMMessage()
                    {
                        Id = messageId,
                        Body = message,
                        FromUser = fromUserID,
                        ToUser = toUserID,
                        SendTime = sendTime.Ticks
                    }
                });
            }

            LogLorveTro.Info("UniCornClient-SendIM End");
        }

        /// <summary>
        /// Reports that the peer confirmed the message; ReadF is set to 0x01 on every such report.
        /// </summary>
        private void Client_SendReachedEvent(IMResult result)
        {
            LogLorveTro.Info("UniCornClient-Client_SendReachedEvent Begin");

            IMInfo imInfo = new IMInfo()
            {
                MessageID = result.Id,
                FromUser = result.FromUser,
                ToUser = result.ToUser,
                ReadF = 0x01
            };

            if (OnSendIMReachHandler != null)
            {
                OnSendIMReachHandler(null, new DataBackEventArgs(result.Code, 0x00, imInfo));
            }

            LogLorveTro.Info("UniCornClient-Client_SendReachedEvent End");
        }

        private void Client_SendResultEvent(IMResult result)
        {
            LogLorveTro.Info("UniCornClient-Client_SendResultEvent Begin");

            // Info may be null; the event then carries null user and message fields and the
            // default DateTime.
            String fromUser = (result.Info == null) ? null : result.Info.FromUser;
            String toUser = (result.Info == null) ? null : result.Info.ToUser;
            String message = (result.Info == null) ? null : result.Info.Body;
            DateTime sendTime = (result.Info == null) ? new DateTime() : new DateTime(result.Info.SendTime);

            IMInfo imInfo = new IMInfo()
            {
                MessageID = result.Id,
                FromUser = fromUser,
                ToUser = toUser,
                Message = message,
                SendTime = sendTime
            };

            if (OnSendIMResultHandler != null)
            {
                OnSendIMResultHandler(null, new DataBackEventArgs(result.Code, 0x00, imInfo));
            }

            LogLorveTro.Info("UniCornClient-Client_SendResultEvent End");
        }

        /// <summary>
        /// Completes a keep-alive response send. Success resets keepAliveCount, which is what stops
        /// OnKeepAliveTimerEventHandler from reporting a disconnect; a failed send is reported as a
        /// disconnect with result 2.
        /// </summary>
        private void KeepAliveResponseCallback(IAsyncResult ar)
        {
            LogLorveTro.Info("UniCornClient-KeepAliveResponseCallback Begin");

            DataBackEventArgs result = this.SendFinished(ar);
            if (result == null)
            {
                this.keepAliveCount = 0;
            }
            else if (OnDisconnectFromCPUHandler != null)
            {
                OnDisconnectFromCPUHandler(this, result);
            }

            LogLorveTro.Info("UniCornClient-KeepAliveResponseCallback End");
        }

        /// <summary>
        /// Pattern shared by the request callbacks. A failed send raises the request's event with
        /// result 2 at once. A successful send parks the current handler under the reply key, so
        /// ReceiveCallback or ReceiveData can fail it if the connection breaks before the reply.
        /// ContainsKey guards Add, which throws on a duplicate key, so a second pending request of
        /// the same kind keeps the first entry.
        /// </summary>
        private void GetBuddyListCallback(IAsyncResult ar)
        {
            LogLorveTro.Info("UniCornClient-GetBuddyListCallback Begin");

            DataBackEventArgs result = this.SendFinished(ar);
            if (result != null)
            {
                if (OnGetMyBuddyListCompleteHandler != null)
                {
                    OnGetMyBuddyListCompleteHandler(this, result);
                }
            }
            else if (!this.operatorList.ContainsKey(0x85))
            {
                // The stored delegate is the event's value at this moment; handlers added to the
                // event later are not part of it.
                this.operatorList.Add(0x85, this.OnGetMyBuddyListCompleteHandler);
            }


            LogLorveTro.Info("UniCornClient-GetBuddyListCallback End");
        }

        /// <summary>
        /// Add and delete updates share one message type, so they are parked under the separate
        /// keys 0xfe and 0xff.
        /// </summary>
        private void AddBuddyListUpdatingCallback(IAsyncResult ar)
        {
            LogLorveTro.Info("UniCornClient-AddBuddyListUpdatingCallback Begin");

            DataBackEventArgs result = this.SendFinished(ar);
            if (result != null)
            {
                if (OnAddBuddyListCompleteHandler != null)
                {
                    OnAddBuddyListCompleteHandler(this, result);
                }
            }
            else if (!this.operatorList.ContainsKey(0xfe))
            {
                this.operatorList.Add(0xfe, this.OnAddBuddyListCompleteHandler);
            }

            LogLorveTro.Info("UniCornClient-AddBuddyListUpdatingCallback End");
        }

        private void DeleteBuddyListUpdatingCallback(IAsyncResult ar)
        {
            LogLorveTro.Info("UniCornClient-DeleteBuddyListUpdatingCallback Begin");

            DataBackEventArgs result = this.SendFinished(ar);
            if (result != null)
            {
                if (OnDeleteBuddyListCompleteHandler != null)
                {
                    OnDeleteBuddyListCompleteHandler(this, result);
                }
            }
            else if (!this.operatorList.ContainsKey(0xff))
            {
                this.operatorList.Add(0xff, this.OnDeleteBuddyListCompleteHandler);
            }

            LogLorveTro.Info("UniCornClient-DeleteBuddyListUpdatingCallback End");
        }

        /// <summary>
        /// The parked entry under 0x81 is removed by DistributionFormat when the registration reply
        /// arrives.
        /// </summary>
        private void LoginCallback(IAsyncResult ar)
        {
            DataBackEventArgs result = this.SendFinished(ar);
            if (result != null)
            {
                if (OnLoginCompleteHandler != null)
                {
                    OnLoginCompleteHandler(this, result);
                }
            }
            else if (!this.operatorList.ContainsKey(0x81))
            {
                this.operatorList.Add(0x81, this.OnLoginCompleteHandler);
            }
        }

        private void LogoutCallback(IAsyncResult ar)
        {
            LogLorveTro.Info("UniCornClient-LogoutCallback Begin");

            DataBackEventArgs result = this.SendFinished(ar);
            if (result != null)
            {
                if (OnLogoutCompleteHandler != null)
                {
                    OnLogoutCompleteHandler(this, result);
                }
            }
            else if (!this.operatorList.ContainsKey(0x82))
            {
                this.operatorList.Add(0x82, this.OnLogoutCompleteHandler);
            }

            LogLorveTro.Info("UniCornClient-LogoutCallback End");
        }

        private void SetPresenceCallback(IAsyncResult ar)
        {
            LogLorveTro.Info("UniCornClient-SetPresenceCallback Begin");

            DataBackEventArgs result = this.SendFinished(ar);
            if (result != null)
            {
                if (OnSetPresenceCompleteHandler != null)
                {
                    OnSetPresenceCompleteHandler(this, result);
                }
            }
            else if (!this.operatorList.ContainsKey(0x86))
            {
                this.operatorList.Add(0x86, this.OnSetPresenceCompleteHandler);
            }

            LogLorveTro.Info("UniCornClient-SetPresenceCallback End");
        }

        private void GetCallHistoryCallback(IAsyncResult ar)
        {
            LogLorveTro.Info("UniCornClient-GetCallHistoryCallback Begin");

            DataBackEventArgs result = this.SendFinished(ar);
            if (result != null)
            {
                if (this.OnGetCallHistoryCompleteHandler != null)
                {
                    OnGetCallHistoryCompleteHandler(this, result);
                }
            }
            else if (!this.operatorList.ContainsKey(0x88))
            {
                this.operatorList.Add(0x88, this.OnGetCallHistoryCompleteHandler);
            }

            LogLorveTro.Info("UniCornClient-GetCallHistoryCallback End");
        }

        /// <summary>
        /// Starts an asynchronous send of a serialized message. A null socket or an exception from
        /// BeginSend raises eventHandler with result 2 synchronously. Otherwise completion is
        /// reported later through callbackFunction, which receives the socket as state for EndSend.
        /// </summary>
        private void SendRequest(DataBackEventHandler eventHandler, byte[] byteData, AsyncCallback callbackFunction)
        {
            LogLorveTro.Info("UniCornClient-SendRequest Begin");

            DataBackEventArgs result = null;

            try
            {
                if (this.clientUniCorn == null)
                {
                    LogLorveTro.Info("It is failed to begin sending data to server. clientUniCorn Socket is null.");
                    result = new DataBackEventArgs(0x02, 0x00, null);
                }
                else
                {
                    this.clientUniCorn.BeginSend(byteData, 0, byteData.Length, SocketFlags.None, new AsyncCallback(callbackFunction), this.clientUniCorn);
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to begin sending data to server.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                result = new DataBackEventArgs(0x02, 0x00, null);
            }

            if (result != null && eventHandler != null)
            {
                eventHandler(this, result);
            }

            LogLorveTro.Info("UniCornClient-SendRequest End");
        }

        /// <summary>
        /// Completes a send. It returns null on success and result-2 arguments when EndSend throws;
        /// every callback uses this to tell the two cases apart.
        /// </summary>
        private DataBackEventArgs SendFinished(IAsyncResult ar)
        {
            LogLorveTro.Info("UniCornClient-SendFinished Begin");

            DataBackEventArgs result = null;

            try
            {
                Socket handler = (Socket)ar.AsyncState;

                int bytesSent = handler.EndSend(ar);

                LogLorveTro.Info(String.Format("UniCorn Message Request is sent successfully. Sent byte is {0}.", bytesSent.ToString()));
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to compete sending data to server.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                result = new DataBackEventArgs(0x02, 0x00, null);
            }

            LogLorveTro.Info("UniCornClient-SendFinished End");

            return result;
        }

        /// <summary>
        /// Starts the background read loop. Poll with -1 blocks until the socket is readable.
        /// Readable with nothing available is how a closed connection shows; that, like any error,
        /// throws into the catch, which fails every parked request with result 2 and empties
        /// operatorList. The loop exits without error once TcpClose has set the socket to null.
        /// </summary>
        private void ReceiveData()
        {
            LogLorveTro.Info("UniCornClient-ReceiveData Begin");

            Task receiveWaiting = Task.Factory.StartNew(() =>
                {
                    StateObject state = new StateObject();
                    // The state holds the socket current at task start, and each read lands in its
                    // buffer, which must hold the 1024 bytes requested below.
                    state.workSocket = clientUniCorn;
                    try
                    {
                        while (true)
                        {
                            if (clientUniCorn != null)
                            {
                                if (clientUniCorn.Poll(-1, SelectMode.SelectRead))
                                {
                                    if (clientUniCorn.Available > 0)
                                    {
                                        // Reset before BeginReceive and waited on afterwards, so
                                        // the next Poll runs only once ReceiveCallback has stored
                                        // this chunk.
                                        receiveDone.Reset();
                                        clientUniCorn.BeginReceive(state.buffer, 0, 1024, SocketFlags.None, new AsyncCallback(ReceiveCallback), state);
                                        receiveDone.WaitOne();
                                    }
                                    else
                                    {
                                        throw new Exception("It is failed to get available data.");
                                    }
                                }
                                else
                                {
                                    throw new Exception("It is failed to poll failed.");
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        LogLorveTro.Error("It is failed to receive data.");
                        LogLorveTro.Error(ex.Message);
                        LogLorveTro.Error(ex.StackTrace);

                        if (operatorList != null && operatorList.Count > 0)
                        {
                            // The values are copied before any handler runs, and the table is
                            // cleared only after all of them have run.
                            ArrayList list = new ArrayList(operatorList.Values);
                            for (int i = list.Count - 1; i >= 0; i--)
                            {
                                if (list[i] != null)
                                {
                                    DataBackEventArgs e2 = new DataBackEventArgs(2, 0, null);
                                    DataBackEventHandler ev = (DataBackEventHandler)list[i];
                                    ev(this, e2);
                                }
                            }

                            operatorList.Clear();
                        }  
                    }
                }, new System.Threading.CancellationTokenSource().Token);

            LogLorveTro.Info("UniCornClient-ReceiveData End");
        }
        

        /// <summary>
        /// Handles one completed read and appends the chunk to receiveBuffer. A new frame with an
        /// unknown type byte discards the buffer, and a frame shorter than its length field records
        /// the missing count and waits. A continuation decrements the missing count until it
        /// reaches zero; only then does DecordData run. End of stream, decode errors and exceptions
        /// all clear the buffer, reset the framing state and fail parked requests with result 2.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            LogLorveTro.Info("UniCornClient-ReceiveCallback Begin");

            Int32 bytesRead = 0;

            try
            {
                StateObject state = (StateObject)ar.AsyncState;
                Socket handler = state.workSocket;

                bytesRead = handler.EndReceive(ar);

                if (bytesRead > 0)
                {
                    receiveBuffer.Put(state.buffer, bytesRead);
                    Byte[] sizeArray = new Byte[4];
                    // The length is read from this chunk's bytes 1-4, which only means something
                    // when the chunk starts a frame; continuation chunks do not use it.
                    Array.Copy(state.buffer, 1, sizeArray, 0, 4);
                    Array.Reverse(sizeArray);
                    Int32 totalLength = BitConverter.ToInt32(sizeArray, 0);

                    if (this.multiPacketRemainLength == 0)
                    {
                        LogLorveTro.Info("MessageType=0x" + state.buffer[0].ToString("X2") + ", bytesRead=0x" + bytesRead.ToString("X2") + ", totalLength=0x" + totalLength.ToString("X2"));
                        // The type byte is taken from the start of receiveBuffer and looked up in
                        // messageMaps.
                        string messageType = "0x" + receiveBuffer.Buffer[0].ToString("X2");
                        if (!messageMaps.ContainsKey(messageType))
                        {
                            LogLorveTro.Info("Message " + messageType + " is invalid, will not be dealed with.");
                            receiveBuffer.Clear();
                            multiPacketTotalLength = 0;
                            return;
                        }
                        else if (bytesRead == totalLength + 5)
                        {
                            // Example: a length field of 0x10 with 21 bytes read is exactly one
                            // frame.
                            LogLorveTro.Info("Found a complete packet.");
                            multiPacketTotalLength = 0;
                        }
                        else if (bytesRead < totalLength + 5)
                        {
                            // Example: a length field of 0x40B announces 1040 bytes; after a read
                            // of 1024, multiPacketRemainLength is 16.
                            LogLorveTro.Info("Found a uncomplete packet. wait for next receive.");
                            multiPacketTotalLength = totalLength + 5;
                            multiPacketRemainLength = multiPacketTotalLength - bytesRead;
                            return;
                        }
                        else
                        {
                            // More than one frame is in the chunk. Decoding continues, and
                            // DecordData splits the frames, setting the split state itself if the
                            // last one is incomplete.
                            LogLorveTro.Error("Found more than one response in one packet?");
                            multiPacketTotalLength = 0;
                        }
                    }
                    else if (multiPacketRemainLength > 0)
                    {
                        // The continuation chunk is smaller than what is missing, so this keeps
                        // waiting without decoding.
                        if (multiPacketRemainLength > bytesRead)
                        {
                            multiPacketRemainLength = multiPacketRemainLength - bytesRead;
                            LogLorveTro.Info("Found a middle part of large response. multiPacketTotalLength=0x" + multiPacketTotalLength.ToString("X2") + ", bytesRead=0x" + bytesRead.ToString("X2") + ", multiPacketRemainLength=0x" + multiPacketRemainLength.ToString("X2"));
                            return;
                        }
                        else if (multiPacketRemainLength == bytesRead)
                        {
                            // The chunk completes the pending frame exactly; decoding follows.
                            multiPacketRemainLength = multiPacketRemainLength - bytesRead;
                            LogLorveTro.Info("Found the last part of large response. multiPacketTotalLength=0x" + multiPacketTotalLength.ToString("X2") + ", bytesRead=0x" + bytesRead.ToString("X2") + ", multiPacketRemainLength=0x" + multiPacketRemainLength.ToString("X2"));
                        }
                        else
                        {
                            // The chunk is longer than what was missing, so it holds the end of
                            // the pending frame and more. The state is reset and DecordData sorts
                            // out the frame boundaries.
                            multiPacketTotalLength = 0;
                            multiPacketRemainLength = 0;
                            LogLorveTro.Error("Not a part of large response. multiPacketTotalLength=0x" + multiPacketTotalLength.ToString("X2") + ", bytesRead=0x" + bytesRead.ToString("X2") + ", multiPacketRemainLength=0x" + multiPacketRemainLength.ToString("X2"));
                        }
                    }
                    else
                    {
                        LogLorveTro.Error("This should not happen. multiPacketRemainLength=0x" + multiPacketRemainLength.ToString("X2"));
                    }

                    if (receiveBuffer.Length > 0)
                    {
                        // Result 2 (incomplete leading frame) leaves the bytes in place for the
                        // next read. Result 1 means a corrupt length field and discards
                        // everything.
                        int resultCode = DecordData();
                        if (resultCode == 1)
                        {
                            receiveBuffer.Clear();
                            multiPacketTotalLength = 0;
                            multiPacketRemainLength = 0;  

                            LogLorveTro.Error("It is failed to decorde data."); 
                            if (operatorList != null)
                            {
                                ArrayList list = new ArrayList(operatorList.Values);
                                for (int i = list.Count - 1; i >= 0; i--)
                                {
                                    if (list[i] != null)
                                    {
                                        DataBackEventArgs e2 = new DataBackEventArgs(2, 0, null);
                                        DataBackEventHandler ev = (DataBackEventHandler)list[i];
                                        ev(this, e2);
                                    }
                                }

                                operatorList.Clear();
                            }                     
                        }  
                    }
                }
                else
                {
                    // A read of 0 bytes means the server closed the connection, so everything
                    // pending is failed.
                    receiveBuffer.Clear();
                    multiPacketTotalLength = 0;
                    multiPacketRemainLength = 0;

                    LogLorveTro.Error(String.Format("It is failed to read data from server, the data length is minus. {0}", bytesRead.ToString()));
                    if (operatorList != null)
                    {
                        ArrayList list = new ArrayList(operatorList.Values);
                        for (int i = list.Count - 1; i >= 0; i--)
                        {
                            if (list[i] != null)
                            {
                                DataBackEventArgs e2 = new DataBackEventArgs(2, 0, null);
                                DataBackEventHandler ev = (DataBackEventHandler)list[i];
                                ev(this, e2);
                            }
                        }

                        operatorList.Clear();
                    }    
                }
            }
            catch (Exception ex)
            {
                receiveBuffer.Clear();
                multiPacketTotalLength = 0;
                multiPacketRemainLength = 0;

                LogLorveTro.Error("It is failed to receive data from server.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);

                if (operatorList != null)
                {
                    ArrayList list = new ArrayList(operatorList.Values);
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        if (list[i] != null)
                        {
                            DataBackEventArgs e2 = new DataBackEventArgs(2, 0, null);
                            DataBackEventHandler ev = (DataBackEventHandler)list[i];
                            ev(this, e2);
                        }
                    }

                    operatorList.Clear();
                }           
            }
            finally
            {
                // Set in finally so the read loop in ReceiveData always resumes, even after an
                // early return or an exception.
                receiveDone.Set();
            }

            LogLorveTro.Info("UniCornClient-ReceiveCallback End");
        }

        

        /// <summary>
        /// Lists every address the local host name resolves to; the list is empty if resolution
        /// fails.
        /// </summary>
        public List<IPAddress> GetActiveIpaddress()
        {
            string hostName = Dns.GetHostName();
            List<IPAddress> addressList = IPAddresses(hostName);

            return addressList;
        }

        private List<IPAddress> IPAddresses(string server)
        {
            LogLorveTro.Info("UniCornClient-IPAddresses Begin");

            List<IPAddress> addressList = new List<IPAddress>();

            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(server);
                foreach (IPAddress address in hostEntry.AddressList)
                {
                    LogLorveTro.Info("AddressFamily: " + address.AddressFamily.ToString());
                    // Compares enum names as text. InterNetworkV6 is spelled the same in
                    // AddressFamily and ProtocolFamily, so this matches IPv6 addresses and logs
                    // their scope ID.
                    if (address.AddressFamily.ToString() == ProtocolFamily.InterNetworkV6.ToString())
                    {
                        LogLorveTro.Info("Scope Id: " + address.ScopeId.ToString());
                    }
                    string ipString = address.ToString();
                    LogLorveTro.Info("Address: " + ipString);

                    // Builds a separate IPAddress from the text form of the resolved one.
                    IPAddress addr = IPAddress.Parse(ipString);
                    addressList.Add(addr);
                }
            }
            catch (Exception e)
            {
                LogLorveTro.Error("It is failed to get IP Address List.");
                LogLorveTro.Error(e.Message);
                LogLorveTro.Error(e.StackTrace);
            }

            LogLorveTro.Info("UniCornClient-IPAddresses End");

            return addressList;
        }

        /// <summary>
        /// Answers a server keep-alive request with the same sequence ID. Sending clears isRelogin,
        /// and a successful send resets keepAliveCount in KeepAliveResponseCallback. A build or
        /// send failure is reported through OnDisconnectFromCPUHandler with result 2.
        /// </summary>
        public void KeepAliveResponse(UInt32 keepAliveSequenceID)
        {
            LogLorveTro.Info("UniCornClient-KeepAliveResponse Begin");

            DataBackEventArgs result = null;

            try
            {
                UniCornMessageInfo mi = this.GetKeepAliveResponse(keepAliveSequenceID);
                if (mi != null)
                {
                    byte[] byteData = this.MessageFormatEncode(mi);

                    if (this.isRelogin)
                    {
                        this.isRelogin = false;
                    }

                    SendRequest(null, byteData, KeepAliveResponseCallback);
                }
                else
                {
                    String message = "It is failed to get keepAlive Response.";
                    LogLorveTro.Error(message);
                    result = new DataBackEventArgs(0x02, 0x00, null);
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to send keepAlive response.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                result = new DataBackEventArgs(0x02, 0x00, null);
            }

            if (this.OnDisconnectFromCPUHandler != null && result != null)
            {
                this.OnDisconnectFromCPUHandler(this, result);
            }

            LogLorveTro.Info("UniCornClient-KeepAliveResponse End");
        }


        /// <summary>
        /// Stores the keep-alive period, then builds and sends the registration request. Validation
        /// errors and send failures raise OnLoginCompleteHandler with result 2; the server's answer
        /// arrives later through LoginResponse. A connection from TcpInit is required.
        /// </summary>
        public void Login(Byte applicationType, String strUserID, Byte systemID, String extension,
                                                  Byte interfaceRevision, String password, int imListenerPort, int keepAliveTimer, String applicationVersion, byte telephonePresence)
        {
            DataBackEventArgs result = null;

            try
            {
                // Saved before sending so InitKeepAliveTimer uses it when the successful reply
                // starts the timer.
                keepAliveTime = keepAliveTimer;

                UniCornMessageInfo mi = this.GetLoginRequest(applicationType, strUserID, systemID, extension,interfaceRevision, 
                    password, imListenerPort, keepAliveTimer, applicationVersion, telephonePresence);

                if (mi != null)
                {

                    byte[] byteData = this.MessageFormatEncode(mi);

                    // This handler is raised only for an immediate send failure; LoginCallback and
                    // LoginResponse report the later outcomes.
                    SendRequest(this.OnLoginCompleteHandler, byteData, new AsyncCallback(LoginCallback));
                }
                else
                {
                    LogLorveTro.Error("It is failed to get Registration request.");
                    result = new DataBackEventArgs(0x02, 0x0, null);
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to send Registration request.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                result = new DataBackEventArgs(0x02, 0x00, null);
            }

            // Raised for build or validation errors caught above. Send errors were already
            // reported inside SendRequest, which leaves result null here.
            if (OnLoginCompleteHandler != null && result != null)
            {
                this.OnLoginCompleteHandler(this, result);
            }
        }

        /// <summary>
        /// Sends the unregistration request; the reply raises OnLogoutCompleteHandler through
        /// logoutResponse.
        /// </summary>
        public void Logout()
        {
            DataBackEventArgs result = null;

            try
            {
                UniCornMessageInfo mi = this.GetLogoutRequest();

                if (mi != null)
                {

                    byte[] byteData = this.MessageFormatEncode(mi);

                    SendRequest(this.OnLogoutCompleteHandler, byteData, new AsyncCallback(LogoutCallback));
                }
                else
                {
                    LogLorveTro.Error("It is failed to get Unregistration request.");
                    result = new DataBackEventArgs(0x02, 0x0, null);
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to send Unregistration request.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                result = new DataBackEventArgs(0x02, 0x00, null);
            }

            if (OnLogoutCompleteHandler != null && result != null)
            {
                this.OnLogoutCompleteHandler(this, result);
            }
        }

        /// <summary>
        /// Requests the buddy list. A successful reply refreshes localBuddyList before
        /// OnGetMyBuddyListCompleteHandler fires.
        /// </summary>
        public void GetMyBuddyList(String strUserID)
        {
            LogLorveTro.Info("UniCornClient-GetMyBuddyList Begin");

            DataBackEventArgs result = null;

            try
            {
                UniCornMessageInfo mi = this.GetBuddyListRequest(strUserID);

                if (mi != null)
                {
                    byte[] byteData = this.MessageFormatEncode(mi);

                    SendRequest(this.OnGetMyBuddyListCompleteHandler, byteData, new AsyncCallback(GetBuddyListCallback));
                }
                else
                {
                    String message = "It is failed to get BuddyList Infromation request.";
                    LogLorveTro.Error(message);
                    result = new DataBackEventArgs(0x02, 0x0, null);
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to send BuddyList Infromation request.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                result = new DataBackEventArgs(0x02, 0x00, null);
            }

            if (OnGetMyBuddyListCompleteHandler != null && result != null)
            {
                this.OnGetMyBuddyListCompleteHandler(this, result);
            }

            LogLorveTro.Info("UniCornClient-GetMyBuddyList End");
        }

        /// <summary>
        /// Looks up a buddy in the last received list by exact, case-sensitive user ID. Returns
        /// null when no list has been received, the ID is empty, or nothing matches. IDs in the
        /// list have their padding zeros removed, so plain IDs match.
        /// </summary>
        public PresenceBuddyInfo GetBuddyDetailInfo(String userID)
        {
            LogLorveTro.Info("UniCornClient-GetBuddyDetailInfo Begin");

            if (localBuddyList != null && userID != "")
            {
                foreach (PresenceBuddyInfo buddy in localBuddyList)
                {
                    if (buddy.UserID.Equals(userID))
                    {
                        LogLorveTro.Info("UniCornClient-GetBuddyDetailInfo End");
                        return buddy;
                    }
                }
            }

            LogLorveTro.Info("UniCornClient-GetBuddyDetailInfo End");
            return null;
        }

        /// <summary>
        /// Sends an add update (operation 0x01) for up to 128 user IDs. More than 128 IDs, or an
        /// invalid one, raise OnAddBuddyListCompleteHandler with result 2 instead of throwing.
        /// </summary>
        public void AddBuddyList(List<String> userIDList)
        {
            LogLorveTro.Info("UniCornClient-AddBuddyList Begin");

            DataBackEventArgs result = null;

            try
            {
                UniCornMessageInfo mi = this.GetBuddyListUpdatingRequest(0x01, userIDList);

                if (mi != null)
                {

                    byte[] byteData = this.MessageFormatEncode(mi);

                    SendRequest(this.OnAddBuddyListCompleteHandler, byteData, new AsyncCallback(AddBuddyListUpdatingCallback));
                }
                else
                {
                    String message = "It is failed to get BuddyList Updating(add) request.";
                    LogLorveTro.Error(message);
                    result = new DataBackEventArgs(0x02, 0x0, null);
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to send BuddyList Updating(add) request.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                result = new DataBackEventArgs(0x02, 0x00, null);
            }

            if (OnAddBuddyListCompleteHandler != null && result != null)
            {
                this.OnAddBuddyListCompleteHandler(this, result);
            }

            LogLorveTro.Info("UniCornClient-AddBuddyList End");
        }

        /// <summary>
        /// Works like AddBuddyList with operation 0x02; the reply is routed to
        /// OnDeleteBuddyListCompleteHandler.
        /// </summary>
        public void DeleteBuddyList(List<String> userIDList)
        {
            LogLorveTro.Info("UniCornClient-DeleteBuddyList Begin");

            DataBackEventArgs result = null;

            try
            {
                UniCornMessageInfo mi = this.GetBuddyListUpdatingRequest(0x02, userIDList);

                if (mi != null)
                {
                    byte[] byteData = this.MessageFormatEncode(mi);

                    SendRequest(this.OnDeleteBuddyListCompleteHandler, byteData, new AsyncCallback(DeleteBuddyListUpdatingCallback));
                }
                else
                {
                    String message = "It is failed to get BuddyList Updating(delete) request.";
                    LogLorveTro.Error(message);
                    result = new DataBackEventArgs(0x02, 0x0, null);
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to send BuddyList Updating(delete) request.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                result = new DataBackEventArgs(0x02, 0x00, null);
            }

            if (OnDeleteBuddyListCompleteHandler != null && result != null)
            {
                this.OnDeleteBuddyListCompleteHandler(this, result);
            }

            LogLorveTro.Info("UniCornClient-DeleteBuddyList End");
        }


        /// <summary>
        /// Sends a presence change. It embeds the local IP learned from the login reply, so it
        /// belongs after a successful login. Validation errors become a result-2
        /// OnSetPresenceCompleteHandler event.
        /// </summary>
        public void SetPresence(String strUserID, Byte telPresence, Byte appPresence, String shortText, UInt16 imListenerPort)
        {
            DataBackEventArgs result = null;

            try
            {
                UniCornMessageInfo mi = this.GetPresenceChangingRequest(strUserID, telPresence, appPresence, shortText, imListenerPort);

                if (mi != null)
                {
                    byte[] byteData = this.MessageFormatEncode(mi);

                    SendRequest(this.OnSetPresenceCompleteHandler, byteData, new AsyncCallback(SetPresenceCallback));

                }
                else
                {
                    String message = "It is failed to get SetPresence request.";
                    LogLorveTro.Error(message);
                    result = new DataBackEventArgs(0x02, 0x0, null);
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to send SetPresence request.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                result = new DataBackEventArgs(0x02, 0x00, null);
            }

            if (OnSetPresenceCompleteHandler != null && result != null)
            {
                this.OnSetPresenceCompleteHandler(this, result);
            }
        }

        /// <summary>
        /// Requests incoming and/or outgoing call history; the reply reaches
        /// OnGetCallHistoryCompleteHandler as two lists.
        /// </summary>
        public void GetCallHistory(String strUserID, Boolean incomingRequest, Boolean outgoingRequest)
        {
            LogLorveTro.Info("UniCornClient-GetCallHistory Begin");

            DataBackEventArgs result = null;

            try
            {
                UniCornMessageInfo mi = this.GetCallHistoryListRequest(strUserID, incomingRequest, outgoingRequest);

                if (mi != null)
                {
                    byte[] byteData = this.MessageFormatEncode(mi);

                    SendRequest(this.OnGetCallHistoryCompleteHandler, byteData, new AsyncCallback(GetCallHistoryCallback));

                }
                else
                {
                    String message = "It is failed to get CallHistoryList request.";
                    LogLorveTro.Error(message);
                    result = new DataBackEventArgs(0x02, 0x0, null);
                }
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to send CallHistoryList request.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                result = new DataBackEventArgs(0x02, 0x00, null);
            }

            if (OnGetCallHistoryCompleteHandler != null && result != null)
            {
                this.OnGetCallHistoryCompleteHandler(this, result);
            }

            LogLorveTro.Info("UniCornClient-GetCallHistory End");
        }

        /// <summary>
        /// Configures and switches the idle monitor. intervalTime serves both as the poll interval
        /// in milliseconds and as the idle threshold in seconds, and 0 or less means 10. On error,
        /// both the idle and the active events receive result 2.
        /// </summary>
        public void SetFreeTime(Boolean IsEnable, Int32 intervalTime)
        {
            LogLorveTro.Info("UniCornClient-SetFreeTime Begin");

            try
            {
                this.InitMonitor(intervalTime);
                this.EnableMonitor(IsEnable);
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to start Free Timer.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                DataBackEventArgs e = new DataBackEventArgs(0x02, 0x0, null);
                if(this.OnKeyboardMouseIdleHandler != null)
                    this.OnKeyboardMouseIdleHandler(this, e);
                if(this.OnKeyboardMouseActiveHandler != null)
                    this.OnKeyboardMouseActiveHandler(this, e);
            }


            LogLorveTro.Info("UniCornClient-SetFreeTime End");
        }

        private void InitMonitor(Int32 timeout)
        {
            // Example: a timeout of 5 gives a 5 ms poll interval and a 5000 ms idle threshold.
            if (timeout <= 0)
            {
                this.intervalTime = 10;
                this.timeoutValue = 10;
            }
            else
            {
                this.intervalTime = timeout;
                this.timeoutValue = timeout;
            }

            // Created once and reused, so repeated calls only change the interval and add no
            // further handlers.
            if (this.monitorTimer == null)
            {
                this.monitorTimer = new System.Timers.Timer();
                this.monitorTimer.Elapsed += new ElapsedEventHandler(this.OnTimerEventHandler);
            }
            this.monitorTimer.Interval = this.intervalTime;
            String memo = String.Format("KeyboardMouse timer initialize successfully. Interval is {0}.", this.intervalTime.ToString());
            LogLorveTro.Info(memo);
        }

        /// <summary>
        /// The timer must already exist, so InitMonitor has to run first; SetFreeTime keeps that
        /// order.
        /// </summary>
        private void EnableMonitor(Boolean Enabled)
        {
            if (Enabled)
            {
                this.monitorTimer.Enabled = true;
                this.monitorTimer.Start();
                LogLorveTro.Info("KeyboardMouse timer enable successfully.");
            }
            else
            {
                this.monitorTimer.Enabled = false;
                this.monitorTimer.Stop();
                LogLorveTro.Info("KeyboardMouse timer disable successfully.");
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread at each tick. OnKeyboardMouseIdleHandler fires once when
        /// idle time reaches the threshold, and OnKeyboardMouseActiveHandler fires once when input
        /// resumes; isIdleing remembers which side the monitor is on.
        /// </summary>
        private void OnTimerEventHandler(Object sender, ElapsedEventArgs e)
        {
            long idleTick = this.GetIdleTick();

            if (!this.isIdleing && idleTick >= (long)((this.timeoutValue * 1000)))
            {
                this.isIdleing = true;
                DataBackEventArgs ev = new DataBackEventArgs(0x00, 0x00, null);
                if (this.OnKeyboardMouseIdleHandler != null)
                {
                    this.OnKeyboardMouseIdleHandler(this, ev);
                    LogLorveTro.Info("KeyboardMouse timer is timeout, tigger OnKeyboardMouseIdle Event.");
                }
            }
            else if (this.isIdleing && idleTick < (long)((this.timeoutValue * 1000)))
            {
                this.isIdleing = false;
                DataBackEventArgs ev = new DataBackEventArgs(0x00, 0x00, null);
                if (this.OnKeyboardMouseActiveHandler != null)
                {
                    this.OnKeyboardMouseActiveHandler(this, ev);
                    LogLorveTro.Info("KeyboardMouse timer is timeout, tigger OnKeyboardMouseActive Event.");
                }
            }
        }

        /// <summary>
        /// Returns milliseconds since the last keyboard or mouse input in this session, or 0 if the
        /// API call fails. Both counters are 32-bit milliseconds, and the unchecked unsigned
        /// subtraction stays correct across the counter's wrap; for example, last input at
        /// 4294967000 and now at 200 gives 496.
        /// </summary>
        public Int64 GetIdleTick()
        {
            LASTINPUTINFO plii;

            plii = new LASTINPUTINFO();
            plii.cbSize = Marshal.SizeOf(plii);
            if (!GetLastInputInfo(ref plii))
            {
                return 0;
            }

            return unchecked((UInt32)Environment.TickCount - plii.dwTime);
        }

        /// <summary>
        /// Initializes and starts the keep-alive timer; LoginResponse calls it on success. Errors
        /// raise OnDisconnectFromCPUHandler with result 2.
        /// </summary>
        public void StartKeepAliveTimer()
        {
            LogLorveTro.Info("UniCornClient-StartKeepAliveTimer Begin");

            try
            {
                this.InitKeepAliveTimer();
                this.EnableKeepAliveTimer(true);
            }
            catch (Exception ex)
            {
                LogLorveTro.Error("It is failed to start KeepAlive Timer.");
                LogLorveTro.Error(ex.Message);
                LogLorveTro.Error(ex.StackTrace);
                DataBackEventArgs e = new DataBackEventArgs(0x02, 0x0, null);
                if (this.OnDisconnectFromCPUHandler != null)
                    this.OnDisconnectFromCPUHandler(this, e);
            }

            LogLorveTro.Info("UniCornClient-StartKeepAliveTimer End");
        }

        /// <summary>
        /// Example: keepAliveTime 60 gives a 60000 ms interval; 0 or less is replaced by 10
        /// seconds. The timer and its handler are created only once.
        /// </summary>
        private void InitKeepAliveTimer()
        {
            LogLorveTro.Info("UniCornClient-InitKeepAliveTimer Begin");

            if (this.keepAliveTime <= 0)
            {
                this.keepAliveTime = 10;
            }

            if (this.keepAliveTimer == null)
            {
                this.keepAliveTimer = new System.Timers.Timer();

                this.keepAliveTimer.Elapsed += new ElapsedEventHandler(this.OnKeepAliveTimerEventHandler);
            }

            this.keepAliveTimer.Interval = (this.keepAliveTime * 1000);

            String memo = String.Format("KeepAlive timer initialize successfully. Interval is {0}.", this.keepAliveTime.ToString());
            LogLorveTro.Info(memo);
        }

        private void EnableKeepAliveTimer(Boolean Enabled)
        {
            LogLorveTro.Info("UniCornClient-EnableKeepAliveTimer Begin");

            if (Enabled)
            {
                this.keepAliveTimer.Enabled = true;
                this.keepAliveTimer.Start();
                LogLorveTro.Info("KeepAlive timer enable successfully.");
            }
            else
            {
                this.keepAliveTimer.Enabled = false;
                this.keepAliveTimer.Stop();
                LogLorveTro.Info("KeepAlive timer disable successfully.");
            }

            LogLorveTro.Info("UniCornClient-EnableKeepAliveTimer End");
        }

        /// <summary>
        /// Counts elapses since the last keep-alive response was sent. On the fourth elapse without
        /// a reset it reports a disconnect with result 0 and starts counting again; with 60 s, that
        /// is about 240 s without a keep-alive. The timer keeps running afterwards.
        /// </summary>
        private void OnKeepAliveTimerEventHandler(Object sender, ElapsedEventArgs e)
        {
            LogLorveTro.Info("UniCornClient-OnKeepAliveTimerEventHandler Begin");
            
            this.keepAliveCount++;
            if (this.keepAliveCount > 3)
            {
                this.keepAliveCount = 0;
                DataBackEventArgs ev = new DataBackEventArgs(0x00, 0x00, null);
                if (this.OnDisconnectFromCPUHandler != null)
                {
                    this.OnDisconnectFromCPUHandler(this, ev);
                    LogLorveTro.Debug("KeepAlive timer is timeout, tigger OnDisconnectFromCPUHandler Event.");
                }
            }             

            LogLorveTro.Info("UniCornClient-OnKeepAliveTimerEventHandler End");
            
        }

        /// <summary>
        /// Subscribes to the system-wide network availability event, which is raised when
        /// availability is lost and again when it returns.
        /// </summary>
        private void InitNetWorkChangedEvent()
        {
            LogLorveTro.Info("UniCornClient-InitNetWorkChangedEvent Begin");
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(AvailabilityChangedCallback);
            LogLorveTro.Info("NetworkChanged Event initialize successfully.");
        }

        /// <summary>
        /// Waits 2 s, then reports a disconnect with reason 0x01 unless one has already been
        /// reported. It sets isRelogin so further availability changes stay silent until a presence
        /// reply or keep-alive response clears it. The event argument is not inspected, so
        /// regaining availability is reported the same way as losing it.
        /// </summary>
        private void AvailabilityChangedCallback(object sender, EventArgs e)
        {
            LogLorveTro.Info("UniCornClient-AvailabilityChangedCallback Begin");
            Thread.Sleep(2000);
            DataBackEventArgs ev = new DataBackEventArgs(0x00, 0x01, null);
            if (OnDisconnectFromCPUHandler != null && !this.isRelogin)
            {
                this.OnDisconnectFromCPUHandler(this, ev);
                LogLorveTro.Info("Network avaliability is changed, tigger OnDisconnectFromCPU Event.");
                this.isRelogin = true;
            }
        }
    }
}
