/*
 * Connects the CTI client to a presence and instant-message server. It keeps a device list, a
 * buddy table and presence contact items in step with what that server reports, and it sends and
 * receives chat messages. The constructor attaches fourteen m_presence callbacks and reads a port
 * override through xpWrapper. Initialize then loads contacts, connects over TCP and builds Devices
 * from the directory, and Login authenticates, starts the IM listener and seeds the user's
 * presence. Blocking requests pair with their completion handler through the shared AutoResetEvent
 * m_sync, each waiting at most five seconds. Buddy updates pass through ProcessBuddyList and
 * HandleBuddy, while VerifyForward and ChangeActivityStatus push local state back to the PBX and
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using LorveTroLibrary;
using LorveTroLibrary.Common;
using ElriNia;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using PresenceCommon;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiClient
{
    /// <summary>
    /// Serves two roles: IQMsgClient for the chat views, through the members in the MonitorProvider
    /// region, and a presence and device source for the owning CtiClient. The class holds no locks,
    /// so the shared fields are read and written both by the callers' methods and by the m_presence
    /// completion handlers.
    /// </summary>
    public class InUcHandler : IQMsgClient
    {
        /// <summary>
        /// Default port for the TCP connection made in Initialize. The constructor replaces it only
        /// when xpWrapper.GetValue returns text that parses as an integer, so empty or non-numeric
        /// text keeps 8383.
        /// </summary>
        private int inUcPort = 8383;
        /// <summary>
        /// GetDigits keeps digits and only these characters. Matching is case-sensitive, so "P" and
        /// "R" survive and "p" does not. For example, "(555) 12-34#" becomes "5551234#".
        /// </summary>
        private const string validChars = "PR@,#*0123456789";

        /// <summary>
        /// Splits message IDs into two ranges. SendMessage numbers ordinary messages from 1 to
        /// 65535, and SendReply adds this offset to the original ID. OnReceiveIM therefore treats
        /// any numeric ID of 65536 or more as a reply. For example, a reply to message "7" travels
        /// as "65543".
        /// </summary>
        private const int REPLY_OFFSET = 65536;
        public const string CHAT_INVITE = "{3A16057C-50B0-4D31-8A7C-8D5E19D0A3DA}";
        public const string CHAT_END = "{EB5413D6-B0D3-4A5B-A002-DC6649E9FE66}";
        public const string CHAT_ACTIVITY = "{B247B160-A4B8-422F-B212-1567AC8BB804}";
        public const string CHAT_IDLE = "{6A549DB2-BF10-4775-B713-884C39268B4D}";
        public const string CHAT_ACCEPT = "Accept";
        public const string CHAT_REJECT = "Reject";

        /// <summary>
        /// Connection to the presence server. Logins, buddy-list requests, IM sends and SetPresence
        /// calls go out through it, and the handlers attached in the constructor receive its
        /// results.
        /// </summary>
        private UniCornClient m_presence;
        private ContactDirInUc m_dir;
        /// <summary>
        /// Reads and writes PBX configuration: extensions, user settings, conference groups,
        /// forwarding and numbered values. The constructor obtains it through GetWrapper for the
        /// PBX address and XML port, and ContactDirInUc also receives it.
        /// </summary>
        private XmlProWrapper xpWrapper;
        private InUcPresClient m_presClient;
        /// <summary>
        /// Replaced in the constructor by the executing assembly's version string, which Login
        /// sends to the server.
        /// </summary>
        private string appVersion = "1.0";

        private CtiClient m_client;
        private string m_pbx;
        private string m_user;
        /// <summary>
        /// Only OnLoginComplete sets this, and only on a zero result code. Login clears it before
        /// each request, so a true left over from an earlier login cannot make a failed or
        /// timed-out login look successful.
        /// </summary>
        private bool m_loggedIn;
        private InUcLogProvider m_logProvider;
        private SelteLioDevice m_device;
        /// <summary>
        /// Buddy record of the logged-in user. OnLoginComplete sets it, and HandleBuddy replaces it
        /// whenever an update with the same UserID arrives. SendMessage, SendReply,
        /// ChangeActivityStatus, VerifyForward, CheckLogAllCalls and Logout read its address, IM
        /// port, extension and presence. UniqueID dereferences it directly, so that property needs
        /// a completed login.
        /// </summary>
        private PresenceBuddyInfo self;
        /// <summary>
        /// This client's own chat identity, built in Login from the user name and the extension.
        /// OnReceiveIM adds it as the recipient of every incoming message.
        /// </summary>
        private QMsgUser imUser;
        /// <summary>
        /// PBX extensions keyed by number, rebuilt by SyncDevices. CheckDevice and Initialize read
        /// IsAnalog from it to type devices as Ordinary and to flag contacts as SLT.
        /// </summary>
        private Dictionary<string, ElriNia.UcExtDetails> m_extHash = new Dictionary<string, ElriNia.UcExtDetails>();
        /// <summary>
        /// True while the IM listener started by Login is running. CanChat exposes it, and Logout
        /// checks it before stopping the listener.
        /// </summary>
        private bool m_imStarted;
        private ContactList m_contacts;
        private List<PresenceCommon.PresenceContactItem> m_presContacts;
        private PresenceCommon.PresenceContactItem m_presUser;
        /// <summary>
        /// Call history lists stored by OnGetCallHistoryComplete and handed out by GetCallHistory
        /// after its wait succeeds. A failed history reply still releases the wait, so the caller
        /// then receives whatever lists were stored before.
        /// </summary>
        private List<HistoryInfo> m_history;
        private List<OutGoingCallHistoryInfo> m_outbound;
        /// <summary>
        /// A single auto-reset signal shared by every blocking request. Login, GetCallHistory,
        /// AddBuddyDevice(s), RemoveBuddyDevices and GetBuddyDevices each wait up to 5000 ms on it.
        /// The matching completion handler sets it after its try block, so a failure or exception
        /// still ends the wait. Each Set releases one waiter and then resets the signal.
        /// </summary>
        private AutoResetEvent m_sync = new AutoResetEvent(false);
        /// <summary>
        /// Chat users split by login state. HandleImUser creates users in one list and moves them
        /// between the two. ActiveUsers and InactiveUsers expose these lists directly.
        /// </summary>
        private QMsgUserList m_inactiveUsers = new QMsgUserList();
        private QMsgUserList m_activeUsers = new QMsgUserList();
        /// <summary>
        /// Last ID given out by SendMessage. It counts up from 1 and wraps back to 1 before it can
        /// reach REPLY_OFFSET.
        /// </summary>
        private int nextMsgId;
        /// <summary>
        /// Presence note saved by ChangeActivityStatus when the user turns inactive, because the
        /// note sent to the server then carries the last UI activity time. It is sent again when
        /// the user becomes active.
        /// </summary>
        private string currentNote = string.Empty;
        /// <summary>
        /// Updated by both Ping overloads and exposed as LastPingTime.
        /// </summary>
        private DateTime m_lastPing = DateTime.Now;

        /// <summary>
        /// ProcessBuddyList clears this at the start of each batch, and HandleBuddy sets it when a
        /// buddy's extension no longer matches its device number. When it is set, ProcessBuddyList
        /// asks m_client to reload the BLF list once per batch rather than once per buddy.
        /// </summary>
        private bool buddyExtChanged = false;
        /// <summary>
        /// Result of the last successful add-buddy reply, written by OnAddBuddyListComplete and
        /// read by AddBuddyDevice(s) after their wait.
        /// </summary>
        private List<PresenceBuddyInfo> addedBuddies;

        /// <summary>
        /// Buddy records keyed by UserID. HandleBuddy fills and replaces them, and
        /// OnDeleteBuddyListComplete prunes them. SendMessage and SendReply take the peer's IP
        /// address and IM port from here, and GetBuddyDevices maps them back to devices.
        /// </summary>
        private Dictionary<string, PresenceBuddyInfo> MyBuddies = new Dictionary<string, PresenceBuddyInfo>();
        private Dictionary<string, PresenceBuddyInfo> NonBuddies = new Dictionary<string, PresenceBuddyInfo>(); // Unexpected IM sources from which messages were received
        /// <summary>
        /// Set by CheckLogAllCalls and exposed as LogAllCalls. It is true when the PBX value for
        /// the user's extension port parses as a positive integer.
        /// </summary>
        private bool m_logAll;

        #region Events

        public event DeviceStateChangeEvent DeviceChange;
        public event QMUserLoggedInEvent ImUserLoggedIn;
        public event QMUserLoggedOutEvent ImUserLoggedOut;
        public event MessageReceivedEvent MsgReceived;
        public event MessageReplyEvent ReplyReceived;
        public event PresenceItemEvent PresenceItemChanged;

        #endregion

        #region Constructor and Properties

        /// <summary>
        /// The constructor only attaches callbacks and reads configuration; nothing connects until
        /// Initialize. The wrapper is fetched before ContactDirInUc is created because the
        /// directory takes it as an argument.
        /// </summary>
        public InUcHandler(string pbxIP, int xmlPort, SelteLioDevice dev, CtiClient appClient)
        {
            m_pbx = pbxIP;
            m_device = dev;
            m_client = appClient;
            xpWrapper = XmlProWrapper.GetWrapper(m_pbx, xmlPort);
            m_dir = new ContactDirInUc(xpWrapper, this);
            m_presence = new UniCornClient();
            m_logProvider = new InUcLogProvider(this);

            // Every handler that sets m_sync must be attached before a blocking request goes out.
            // Otherwise the waiting caller would always run into its five-second timeout.
            m_presence.OnAddBuddyListCompleteHandler += new UniCornClient.DataBackEventHandler(OnAddBuddyListCompleteHandler);
            m_presence.OnChangingValueOfBuddyListHandler += new UniCornClient.DataBackEventHandler(OnChangingValueOfBuddyListHandler);
            m_presence.OnDeleteBuddyListCompleteHandler += new UniCornClient.DataBackEventHandler(OnDeleteBuddyListCompleteHandler);
            m_presence.OnDisconnectFromCPUHandler += new UniCornClient.DataBackEventHandler(OnDisconnectFromCPUHandler);
            m_presence.OnGetCallHistoryCompleteHandler += new UniCornClient.DataBackEventHandler(OnGetCallHistoryCompleteHandler);
            m_presence.OnGetMyBuddyListCompleteHandler += new UniCornClient.DataBackEventHandler(OnGetMyBuddyListCompleteHandler);
            m_presence.OnKeyboardMouseActiveHandler += new UniCornClient.DataBackEventHandler(OnKeyboardMouseActiveHandler);
            m_presence.OnKeyboardMouseIdleHandler += new UniCornClient.DataBackEventHandler(OnKeyboardMouseIdleHandler);
            m_presence.OnLoginCompleteHandler += new UniCornClient.DataBackEventHandler(OnLoginCompleteHandler);
            m_presence.OnLogoutCompleteHandler += new UniCornClient.DataBackEventHandler(OnLogoutCompleteHandler);
            m_presence.OnReceiveIMHandler += new UniCornClient.DataBackEventHandler(OnReceiveIMHandler);
            m_presence.OnSendIMReachHandler += new UniCornClient.DataBackEventHandler(OnSendIMReachHandler);
            m_presence.OnSendIMResultHandler += new UniCornClient.DataBackEventHandler(OnSendIMResultHandler);
            m_presence.OnSetPresenceCompleteHandler += new UniCornClient.DataBackEventHandler(OnSetPresenceCompleteHandler);

            // Optional override of the presence port. Empty or non-numeric text leaves the default
            // 8383. A parsed zero or negative value is stored anyway, and Initialize then refuses
            // to connect because it requires a port above zero.
            string portText = xpWrapper.GetValue("1020", 14, 0, 0);
            if (!string.IsNullOrEmpty(portText))
            {
                int port = 0;
                if (int.TryParse(portText, out port))
                {
                    inUcPort = port;
                }
            }

            // Devices starts empty, and SyncDevices fills it during Initialize. PresenceContacts
            // likewise starts empty until Initialize adds the visible directory entries.
            Devices = new DeviceDescriptorList();
            m_presContacts = new List<PresenceCommon.PresenceContactItem>();
            // Four-part version of the executing assembly, sent to the server as part of Login.
            appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Device list shared with callers. SyncDevices adds and removes entries in this same list
        /// rather than replacing it, so references taken earlier stay current.
        /// </summary>
        public DeviceDescriptorList Devices
        {
            get;
            set;
        }

        public SelteLioDevice Device
        {
            get { return m_device; }
        }

        public TorvoTix.Directory.ContactDirectory Directory
        {
            get { return m_dir; }
        }

        /// <summary>
        /// Returns the current list object. Initialize clears and refills this same instance.
        /// </summary>
        public List<PresenceCommon.PresenceContactItem> PresenceContacts
        {
            get { return m_presContacts; }
        }

        public PresenceCommon.PresenceContactItem PresenceUser
        {
            get { return m_presUser; }
        }

        internal UniCornClient InUcClient
        {
            get { return m_presence; }
        }

        public int InUcPort
        {
            get { return inUcPort; }
        }

        public bool CanChat
        {
            get { return m_imStarted; }
        }

        public QMsgUser ChatUser
        {
            get { return imUser; }
        }

        public ElriNia.LogProvider CallLogProvider
        {
            get { return m_logProvider; }
        }

        public InUcPresClient PresenceClient
        {
            get { return m_presClient; }
        }

        internal XmlProWrapper XmlWrapper
        {
            get { return xpWrapper; }
        }

        public bool LogAllCalls
        {
            get { return m_logAll; }
        }

        /// <summary>
        /// Read from the owning CtiClient on each access. SyncDevices uses it to choose between
        /// numbering devices from the directory alone and numbering them from the PBX user
        /// settings.
        /// </summary>
        internal bool UcInfoOnly
        {
            get { return m_client.UcInfoOnly; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Reply to a SetPresence sent by ChangeActivityStatus or Logout. A zero ReasonCode makes
        /// the presence client refresh the current user's contact, and any other code is only
        /// logged. No caller waits on a SetPresence, so this handler leaves m_sync alone.
        /// </summary>
        private void OnSetPresenceCompleteHandler(object source, DataBackEventArgs e)
        {
            if (e.ReasonCode == 0)
            {
                if (m_presClient != null && m_presClient.CurrentUser != null)
                {
                    m_presClient.RaiseContactChanged(m_presClient.CurrentUser);
                }
            }
            else
            {
                Log("OnSetPresenceComplete Failure: {0}", e.ReasonCode);
            }
        }

        private void OnSendIMResultHandler(object source, DataBackEventArgs e)
        {
            Log("OnSendIMResult: " + e.ResultCode.ToString());
        }

        private void OnSendIMReachHandler(object source, DataBackEventArgs e)
        {
            Log("OnSendIMReach: " + e.ResultCode.ToString());
        }

        /// <summary>
        /// Turns an incoming IM into a QMsgMessage and raises ReplyReceived or MsgReceived. The
        /// sender is looked up in MyBuddies first, then in NonBuddies. An unknown sender is added
        /// to NonBuddies with the address and port carried in the message, so SendReply can answer
        /// it later. NonBuddies entries get their endpoint refreshed on each message, while
        /// MyBuddies entries keep what HandleBuddy last stored.
        /// </summary>
        private void OnReceiveIMHandler(object source, DataBackEventArgs e)
        {
            if (e.ResultCode == 0)
            {
                IMInfo imInfo = e.Data as IMInfo;
                QMsgMessage msg = null;
                QMsgUser sender = null;
                PresenceBuddyInfo buddy = null;
                bool isReply = false;

                if (imInfo != null)
                {
                    if (MyBuddies.ContainsKey(imInfo.FromUser))
                    {
                        buddy = MyBuddies[imInfo.FromUser];
                    }
                    else if (NonBuddies.ContainsKey(imInfo.FromUser))
                    {
                        buddy = NonBuddies[imInfo.FromUser];
                        buddy.IMPort = imInfo.IMPort;
                        buddy.IPAddress = imInfo.IMIP;
                    }
                    else
                    {
                        buddy = new PresenceBuddyInfo();
                        buddy.UserID = imInfo.FromUser;
                        buddy.IMPort = imInfo.IMPort;
                        buddy.IPAddress = imInfo.IMIP;

                        // The name shown for an unknown sender is the number of the device that
                        // Devices.Find returns for its user ID. Without such a device the name
                        // stays empty.
                        DeviceDescriptor dev = Devices.Find(imInfo.FromUser);
                        if (dev == null)
                        {
                            buddy.Extension = string.Empty;
                        }
                        else
                        {
                            buddy.Extension = dev.Number;
                        }
                        NonBuddies.Add(imInfo.FromUser, buddy);
                    }

                    if (buddy != null)
                    {
                        msg = new QMsgMessage(imInfo.Message);
                        msg.UniqueID = imInfo.MessageID;

                        sender = new QMsgUser();
                        sender.UniqueID = imInfo.FromUser;
                        // The sender's display name is the buddy's extension, while UniqueID
                        // carries the user ID. SendReply later uses UniqueID to find the peer
                        // again.
                        sender.Name = buddy.Extension;
                        msg.Sender = sender;
                        msg.Recipients.Add(imUser);

                        // An ID that does not parse as an integer counts as an ordinary message.
                        // For example, "42" is a new message, while "65578" is a reply to message
                        // 42.
                        int reply;
                        if (int.TryParse(imInfo.MessageID, out reply))
                        {
                            if (reply >= REPLY_OFFSET)
                            {
                                isReply = true;
                            }
                        }

                        if (isReply)
                        {
                            Log("InUcHandler.OnReceiveIM: Reply from {0}", buddy.UserID);
                            if (ReplyReceived != null)
                            {
                                ReplyReceived(sender, msg, imInfo.Message);
                            }
                        }
                        else
                        {
                            Log("InUcHandler.OnReceiveIM: Message from {0}", buddy.UserID);
                            if (MsgReceived != null)
                            {
                                MsgReceived(sender, msg);
                            }
                        }
                    }
                    else
                    {
                        Log("InUcHandler.OnReceiveIM: Unable to find buddy for {0}", imInfo.FromUser);
                    }
                }
            }
            else
            {
                Log("OnReceiveIM Error: " + e.ResultCode.ToString());
            }
        }

        private void OnLogoutCompleteHandler(object source, DataBackEventArgs e)
        {
            Log("OnLogoutComplete: " + e.ResultCode.ToString());
        }

        /// <summary>
        /// On a zero result this stores the server's record for this user as self and sets
        /// m_loggedIn. An empty UserID in that record is filled with the name given to Login, so
        /// that HandleBuddy's comparison with self.UserID matches updates for this user. m_sync is
        /// set after the try block, so Login's wait ends even on failure or exception.
        /// </summary>
        private void OnLoginCompleteHandler(object source, DataBackEventArgs e)
        {
            try
            {
                Log("InUcHandler.OnLoginComplete: " + e.ResultCode.ToString());

                if (e.ResultCode == 0)
                {
                    m_loggedIn = true;
                    if (e.Data is PresenceBuddyInfo)
                    {
                        self = e.Data as PresenceBuddyInfo;
                        if (string.IsNullOrEmpty(self.UserID))
                        {
                            self.UserID = m_user;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("OnLoginComplete Error: {0}", ex.Message);
            }
            m_sync.Set();
        }

        private void OnKeyboardMouseIdleHandler(object source, DataBackEventArgs e)
        {

        }

        private void OnKeyboardMouseActiveHandler(object source, DataBackEventArgs e)
        {

        }

        /// <summary>
        /// Answers the request sent by GetBuddyDevices. The returned list goes through
        /// ProcessBuddyList, updating MyBuddies, devices and presence items before m_sync releases
        /// the caller, which then reads MyBuddies.
        /// </summary>
        private void OnGetMyBuddyListCompleteHandler(object source, DataBackEventArgs e)
        {
            try
            {
                Log("OnGetMyBuddyListComplete: " + e.ResultCode.ToString());

                List<PresenceBuddyInfo> buddies;
                if (e.ResultCode == 0)
                {
                    buddies = e.Data as List<PresenceBuddyInfo>;
                    if (buddies != null)
                    {
                        Log("MyBuddyList Count = {0}", buddies.Count);
                        ProcessBuddyList(buddies);
                    }
                }
                else
                {
                    Log("OnGetMyBuddyListComplete Returned {0}", e.ResultCode);
                }
            }
            catch (Exception ex)
            {
                Log("OnGetMyBuddyListComplete Error: {0}", ex.Message);
            }
            m_sync.Set();
        }

        /// <summary>
        /// Inbound history comes from Data and outbound history from AttachData. Each is stored
        /// only when present with the expected type, and then GetCallHistory's wait is released.
        /// </summary>
        private void OnGetCallHistoryCompleteHandler(object source, DataBackEventArgs e)
        {
            try
            {
                Log("OnGetCallHistoryComplete: " + e.ResultCode.ToString());
                if (e.ResultCode == 0)
                {
                    List<HistoryInfo> history = e.Data as List<HistoryInfo>;
                    if (history != null)
                    {
                        foreach (HistoryInfo hi in history)
                        {
                            Log(string.Format("   {0} Num: {1} Ext: {2}",hi.UserID,hi.PhoneNumber,hi.CallerExtension));
                        }
                        m_history = history;
                    }

                    List<OutGoingCallHistoryInfo> outHist = e.AttachData as List<OutGoingCallHistoryInfo>;
                    if (outHist != null)
                    {
                        m_outbound = outHist;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("OnGetCallHistoryComplete Error: {0}", ex.Message);
            }
            m_sync.Set();
        }

        private void OnDisconnectFromCPUHandler(object source, DataBackEventArgs e)
        {
            Log("OnDisconnectFromCPU: ResultCode={0}; ReasonCode={1})", e.ResultCode, e.ReasonCode);     
        }

        /// <summary>
        /// Removes each returned buddy from MyBuddies, skipping user IDs that are not stored.
        /// Devices, presence items and the chat user lists are left as they are. m_sync is set so
        /// RemoveBuddyDevices can stop waiting.
        /// </summary>
        private void OnDeleteBuddyListCompleteHandler(object source, DataBackEventArgs e)
        {
            try
            {
                if (e.ResultCode == 0)
                {
                    List<PresenceBuddyInfo> deleted = e.Data as List<PresenceBuddyInfo>;
                    if (deleted != null)
                    {
                        foreach (PresenceBuddyInfo buddy in deleted)
                        {
                            if (MyBuddies.ContainsKey(buddy.UserID))
                            {
                                MyBuddies.Remove(buddy.UserID);
                                Log("InUnHandler.OnDeleteBuddy {0}", buddy.UserID);
                            }
                        }
                    }
                }
                else
                {
                    Log("OnDeleteBuddyListComplete Error: " + e.ResultCode.ToString());
                }
            }
            catch (Exception ex)
            {
                Log("OnDeleteBuddyListComplete Error: {0}", ex.Message);
            }
            m_sync.Set();
        }

        /// <summary>
        /// Changed buddy values run through the same ProcessBuddyList path as requested lists. No
        /// caller waits on this callback, so m_sync is not set here.
        /// </summary>
        private void OnChangingValueOfBuddyListHandler(object source, DataBackEventArgs e)
        {
            try
            {
                if (e.ResultCode == 0)
                {
                    List<PresenceBuddyInfo> buddies = e.Data as List<PresenceBuddyInfo>;
                    if (buddies != null)
                    {
                        ProcessBuddyList(buddies);
                    }
                }
                else
                {
                    Log("OnChangingValueOfBuddyList Error: " + e.ResultCode.ToString());
                }
            }
            catch (Exception ex)
            {
                Log("OnChangeValueOfBuddyList Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Only stores the returned list and signals. The waiting AddBuddyDevice(s) call then runs
        /// ProcessBuddyList itself, so each added buddy is processed once and in the caller.
        /// </summary>
        private void OnAddBuddyListCompleteHandler(object source, DataBackEventArgs e)
        {
            try
            {
                Log("OnAddBuddyListComplete: " + e.ResultCode.ToString());

                List<PresenceBuddyInfo> buddies;
                if (e.ResultCode == 0)
                {
                    buddies = e.Data as List<PresenceBuddyInfo>;
                    if (buddies != null)
                    {
                        addedBuddies = buddies;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("OnAddBuddyListComplete Error: {0}", ex.Message);
            }
            m_sync.Set();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Logs a buddy's identity, line, application and telephone presence and note. The address
        /// and IM port are logged only when LinePresence is above zero.
        /// </summary>
        private void PrintBuddy(string prefix, PresenceBuddyInfo buddy)
        {
            Log(string.Format("{0} {1} Ext {2}",prefix,buddy.UserID,buddy.Extension));
            Log(string.Format("    LineState: {0} Presence: {1} TelState: {2} Text: {3}", buddy.LinePresence,buddy.AppPresence,buddy.TelPresence,buddy.ShortText));

            if (buddy.LinePresence > 0)
            {
                Log(string.Format("    IPAddress: {0} IMPort: {1}", buddy.IPAddress, buddy.IMPort));
            }
        }

        /// <summary>
        /// Matches a directory user to a device by user ID. A device still in orphans leaves that
        /// list, so SyncDevices will not delete it, and takes the new number while keeping its type
        /// and ID. Otherwise a new idle Extension device is created, typed Ordinary when m_extHash
        /// marks the number as analog, and added to Devices. For example, user "anna" at analog 205
        /// becomes an Ordinary device named "anna" numbered 205.
        /// </summary>
        private void CheckDevice(UcUserInfo user, string number, DeviceDescriptorList orphans)
        {
            DeviceDescriptor desc = orphans.Find(user.UserID);
            if (desc != null)
            {
                orphans.Remove(desc);
                desc.Number = number;
            }
            else
            {
                desc = new DeviceDescriptor();
                desc.Number = number;
                desc.Name = user.UserID;
                desc.DeviceType = DeviceTypes.Extension;
                desc.ID = user.Index;
                desc.CurrentState = DeviceStates.Idle;

                if (m_extHash.ContainsKey(number))
                {
                    if (m_extHash[number].IsAnalog)
                    {
                        desc.DeviceType = DeviceTypes.Ordinary;
                    }
                }

                Devices.Add(desc);
                Log("InUcHandler.CheckDevice: Add device {0} for user {1}", number, desc.Name);
            }
        }

        /// <summary>
        /// Same steps as the UcUserInfo overload, taking UserID and Index from the settings record
        /// instead.
        /// </summary>
        private void CheckDevice(UcUserSetting user, string number, DeviceDescriptorList orphans)
        {
            DeviceDescriptor desc = orphans.Find(user.UserID);
            if (desc != null)
            {
                orphans.Remove(desc);
                desc.Number = number;
            }
            else
            {
                desc = new DeviceDescriptor();
                desc.Number = number;
                desc.Name = user.UserID;
                desc.DeviceType = DeviceTypes.Extension;
                desc.ID = user.Index;
                desc.CurrentState = DeviceStates.Idle;

                if (m_extHash.ContainsKey(number))
                {
                    if (m_extHash[number].IsAnalog)
                    {
                        desc.DeviceType = DeviceTypes.Ordinary;
                    }
                }
            
                Devices.Add(desc);
                Log("InUcHandler.CheckDevice: Add device {0} for user {1}", number, desc.Name);
            }
        }

        /// <summary>
        /// Runs HandleBuddy for each buddy and then reloads the BLF list once if any of them
        /// changed its extension. An exception stops the loop, but the reload check still covers
        /// the buddies handled up to that point.
        /// </summary>
        private void ProcessBuddyList(List<PresenceBuddyInfo> buddies)
        {
            buddyExtChanged = false;

            try
            {
                foreach (PresenceBuddyInfo buddy in buddies)
                {
                    HandleBuddy(buddy);
                }
            }
            catch (Exception ex)
            {
                Log("InUcHandler.ProcessBuddyList Error: {0}", ex.Message);
            }
            if (buddyExtChanged)
            {
                Log("UnUcHandler.ProcessBuddyList: Raise ReloadBlfList");
                m_client.ReloadBlfList();
            }
        }

        #endregion

        #region Internal Methods

        private void SyncChat()
        {

        }

        /// <summary>
        /// Attempt to add all extensions to the Device Descriptor List
        /// </summary>
        private void SyncDevices()
        {
            // Every existing device starts as an orphan. CheckDevice takes out each one that still
            // matches a user, and whatever remains is removed at the end. The copy is needed
            // because new devices are added to Devices during the same pass.
            DeviceDescriptorList orphans = new DeviceDescriptorList();
            for (int i = 0; i < Devices.Count; i++)
            {
                orphans.Add(Devices[i]);
            }

            // Start by getting all valid extensions
            //
            List<UcExtDetails> extList = xpWrapper.Extensions;
            // Rebuilt from scratch on each sync. Dictionary.Add throws if two extensions share a
            // number, and that exception propagates out of SyncDevices.
            m_extHash = new Dictionary<string, UcExtDetails>();
            foreach (UcExtDetails ext in extList)
            {
                m_extHash.Add(ext.Number, ext);
            }

            string number;
            List<UcUserInfo> userList = m_dir.Users;
            // Directory-only mode takes the user's extension and falls back to Telephone1. Users
            // without a user ID or without either number get no device.
            if (UcInfoOnly)
            {
                foreach (UcUserInfo user in userList)
                {
                    number = user.Extension;
                    if (string.IsNullOrEmpty(number))
                    {
                        number = user.Telephone1;
                    }

                    if (!string.IsNullOrEmpty(number) && !string.IsNullOrEmpty(user.UserID))
                    {
                        CheckDevice(user, number, orphans);
                    }
                }
            }
            else
            {
                // The settings path reads each user's record at position Index. If the record
                // there carries a different Index, it searches the whole list for a match. Users
                // whose Index is not below the list count are skipped. The number falls back from
                // extension to deskset, then softphone, then Telephone1. For example, a user with
                // no extension and deskset "201" gets device 201.
                List<UcUserSetting> users = xpWrapper.GetUserSettings(true);
                UcUserSetting userSetting;
                foreach (UcUserInfo user in userList)
                {
                    if (!string.IsNullOrEmpty(user.UserID))
                    {
                        if (user.Index < users.Count)
                        {
                            userSetting = users[user.Index];
                            if (userSetting.Index != user.Index)
                            {
                                for (int j = 0; j < users.Count; j++)
                                {
                                    if (users[j].Index == user.Index)
                                    {
                                        userSetting = users[j];
                                        break;
                                    }
                                }
                            }
                            number = user.Extension;
                            if (string.IsNullOrEmpty(number))
                            {
                                number = userSetting.DesksetExt;
                            }
                            if (string.IsNullOrEmpty(number))
                            {
                                number = userSetting.SoftphoneExt;
                            }
                            if (string.IsNullOrEmpty(number))
                            {
                                number = user.Telephone1;
                            }

                            if (!string.IsNullOrEmpty(number))
                            {
                                CheckDevice(user, number, orphans);
                            }
                        }
                    }
                }
            }

            // Add additional information for conference groups
            //
            List<UcConferenceGroup> groups = xpWrapper.GetConferenceGroups();
            // A device whose number equals a conference group's pilot number becomes a ConfPort
            // labelled with the group name. HandleBuddy later reports such a port at its member
            // limit as DND.
            foreach (UcConferenceGroup group in groups)
            {
                if (!string.IsNullOrEmpty(group.PilotNumber))
                {
                    DeviceDescriptor dev = Devices.FindByNumber(group.PilotNumber);
                    if (dev != null)
                    {
                        dev.DeviceType = DeviceTypes.ConfPort;
                        dev.BlfLabel = group.Name;
                    }
                }
            }

            // Remove unassociated devices
            //
            for (int i = 0; i < orphans.Count; i++)
            {
                // Devices still listed here matched no directory user during this sync.
                Log("InUcHandler.SyncDevices: Remove device {0}", orphans[i].Number);
                Devices.Remove(orphans[i]);
            }
        }

        /// <summary>
        /// Sync the PresenceItem objects with the contact directory
        /// </summary>
        private void SyncPresenceItems()
        {
            // Builds a new list with one presence item per contact in m_contacts, hidden entries
            // included. Anyone holding the previous PresenceContacts list keeps the old items.
            m_presContacts = new List<PresenceContactItem>();

            PresenceContactItem pci;
            foreach (ContactItem ci in m_contacts)
            {
                pci = new PresenceContactItem(ci);
                m_presContacts.Add(pci);
            }
        }

        /// <summary>
        /// Called by InUcPresClient to check forward state
        /// </summary>
        internal void VerifyForward(string ext, PresenceScheduleItem details)
        {
            // Applies a schedule's forwarding choice to an extension. For this client's own
            // extension, it first settles DND on m_device, then changes forwarding through the
            // wrapper when the current setting can be read, or through m_device when it cannot.
            // Other extensions are handled through the wrapper only. The wrapper paths write only
            // when the requested type or destination differs from what is stored.
            bool isCurrent = false;
            // Counts as the own extension only when a device exists and the client's current
            // extension equals ext exactly, case included.
            if (m_device != null && m_client.CurrentExtension.Equals(ext))
            {
                isCurrent = true;
            }

            if (details.ForwardMode != PresenceForwardMode.DoNotChangeForward)
            {
                if (isCurrent)
                {
                    // Not all these operations require use of XML Pro
                    // but for consistency we are doing all of them
                    // Having consistent treatment is IMPORTANT:
                    // Any attempt to do a subsequent "CancelForward" when 
                    // a forward has not been initially set is going to
                    // generate a console error message
                    //
                    if (details.ForwardMode == PresenceForwardMode.DoNotDisturb)
                    {
                        if (m_device.ForwardState != ForwardStates.Dnd)
                        {
                            m_device.DoNotDisturb(DndTypes.AllCalls);
                        }
                    }
                    else
                    {
                        // Any mode other than DND cancels an active DND before forwarding is
                        // checked.
                        if (m_device.ForwardState == ForwardStates.Dnd)
                        {
                            m_device.DoNotDisturb(DndTypes.Cancel);
                        }

                        UcForwardState forwardState = UcForwardState.NoForward;
                        string toExt = null;
                        bool changed = false;
                        // Here the destination is used as given, without translateNumber or
                        // GetDigits, whereas the other-extension branch below applies both.
                        string dest = details.ContactMethod.Number;
                        // Reads forwarding for self.Extension, so self must already be set by a
                        // completed login.
                        UcForwardSetting fwSetting = xpWrapper.GetForwardStatus(self.Extension);
                        if (fwSetting != null)
                        {
                            toExt = fwSetting.ExternalDestination;
                            forwardState = fwSetting.ForwardType;
                            if (details.ForwardMode == PresenceForwardMode.DoNotForward)
                            {
                                // Clearing writes NoForward and empties all four destinations,
                                // busy ones included.
                                if (forwardState != UcForwardState.NoForward)
                                {
                                    changed = true;
                                    fwSetting.ForwardType = UcForwardState.NoForward;
                                    fwSetting.ExternalDestination = string.Empty;
                                    fwSetting.InternalDestination = string.Empty;
                                    fwSetting.ExternalBusyDest = string.Empty;
                                    fwSetting.InternalBusyDest = string.Empty;
                                }
                            }
                            else if (details.ForwardMode == PresenceForwardMode.ForwardImmediate)
                            {
                                // The destination comparison ignores case. A forward-all already
                                // set to "300" with dest "300" is left alone, while dest "301"
                                // rewrites the type and all four destinations.
                                if (forwardState != UcForwardState.ForwardAll || string.Compare(dest, toExt, true) != 0)
                                {
                                    changed = true;
                                    fwSetting.ForwardType = UcForwardState.ForwardAll;
                                    fwSetting.ExternalBusyDest = dest;
                                    fwSetting.ExternalDestination = dest;
                                    fwSetting.InternalBusyDest = dest;
                                    fwSetting.InternalDestination = dest;
                                }
                            }
                            else if (details.ForwardMode == PresenceForwardMode.ForwardBothRinging)
                            {
                                if (forwardState != UcForwardState.ForwardBothRing || string.Compare(dest,toExt,true) != 0)
                                {
                                    changed = true;
                                    fwSetting.ForwardType = UcForwardState.ForwardBothRing;
                                    fwSetting.ExternalBusyDest = dest;
                                    fwSetting.ExternalDestination = dest;
                                    fwSetting.InternalBusyDest = dest;
                                    fwSetting.InternalDestination = dest;
                                }
                            }

                            if (changed)
                            {
                                if (xpWrapper.UpdateForwardStatus(fwSetting))
                                {
                                    LogUtil.Log("InUcHandler.VerifyForward: Updated forward setting");
                                }
                                else
                                {
                                    LogUtil.Log("InUcHandler.VerifyForward: Unable to use XML Pro to update forward: {0}", xpWrapper.LastErrorText);
                                }
                            }
                        }
                        else
                        {
                            // Without a readable setting, the device's own forward calls are used.
                            // Both forward modes are sent every time, and a cancel is sent only
                            // when the device reports forwarding On.
                            if (details.ForwardMode == PresenceForwardMode.DoNotForward)
                            {
                                if (m_device.ForwardState == ForwardStates.On)
                                {
                                    m_device.cancelForward(ForwardModes.Unconditional);
                                }
                            }
                            else if (details.ForwardMode == PresenceForwardMode.ForwardBothRinging)
                            {
                                m_device.setForward(dest, ForwardModes.BothRing);
                            }
                            else if (details.ForwardMode == PresenceForwardMode.ForwardImmediate)
                            {
                                m_device.setForward(dest, ForwardModes.Unconditional);
                            }
                        }
                    }
                }
                else if (details.ForwardMode != PresenceForwardMode.DoNotChangeForward)
                {
                    // Update forwarding for another extension
                    //
                    UcForwardSetting fwSetting = xpWrapper.GetForwardStatus(ext);
                    // If no forwarding setting can be read for the other extension, nothing is
                    // changed.
                    if (fwSetting != null)
                    {
                        string dest = string.Empty;
                        if (details.ForwardMode == PresenceForwardMode.ForwardBothRinging || details.ForwardMode == PresenceForwardMode.ForwardImmediate)
                        {
                            // The destination is translated by m_device when one exists and then
                            // reduced by GetDigits. For example, if translation yields
                            // "9-555-0100", the stored destination becomes "95550100".
                            dest = details.ContactMethod.Number;
                            if (!string.IsNullOrEmpty(dest))
                            {
                                if (m_device != null)
                                {
                                    dest = m_device.translateNumber(dest);
                                }
                                dest = GetDigits(dest);
                            }
                        }

                        if (details.ForwardMode == PresenceForwardMode.ForwardImmediate)
                        {
                            // Forward-all writes only the two non-busy destinations. The busy
                            // destinations stay as they were, which lets a later cancel fall back
                            // to them.
                            if (fwSetting.ForwardType != UcForwardState.ForwardAll || string.Compare(dest, fwSetting.ExternalDestination, true) != 0)
                            {
                                fwSetting.ForwardType = UcForwardState.ForwardAll;
                                fwSetting.InternalDestination = dest;
                                fwSetting.ExternalDestination = dest;

                                if (xpWrapper.UpdateForwardStatus(fwSetting))
                                {
                                    Log("InUcHandler.VerifyForward: Set forward all to {0} for extension {1}",dest,ext);
                                }
                                else
                                {
                                    Log("InUcHandler.VerifyForward: Unable to set forward all for ext {0}: {1}",ext,xpWrapper.LastErrorText);
                                }
                            }
                        }
                        else if (details.ForwardMode == PresenceForwardMode.DoNotForward)
                        {
                            // Cancelling applies only to forward-all. When an internal busy
                            // destination exists, the setting reverts to busy/no-answer forwarding
                            // by copying the busy destinations into the main ones; otherwise it
                            // clears to NoForward. Other forward types are left untouched.
                            if (fwSetting.ForwardType == UcForwardState.ForwardAll)
                            {
                                if (string.IsNullOrEmpty(fwSetting.InternalBusyDest))
                                {
                                    fwSetting.ForwardType = UcForwardState.NoForward;
                                    fwSetting.InternalDestination = string.Empty;
                                    fwSetting.ExternalDestination = string.Empty;
                                }
                                else
                                {
                                    fwSetting.ForwardType = UcForwardState.ForwardBNA;
                                    fwSetting.InternalDestination = fwSetting.InternalBusyDest;
                                    fwSetting.ExternalDestination = fwSetting.ExternalBusyDest;
                                }
                                if (xpWrapper.UpdateForwardStatus(fwSetting))
                                {
                                    Log("InUcHandler.VerifyForward: Cancel forward all for extension {0}",ext);
                                }
                                else
                                {
                                    Log("InUcHandler.VerifyForward: Unable to cancel forward all for ext {0}: {1}",ext,xpWrapper.LastErrorText);
                                }

                            }
                        }
                        else if (details.ForwardMode == PresenceForwardMode.ForwardBothRinging)
                        {
                            // The both-ring check compares with InternalDestination, while the
                            // forward-all check above compares with ExternalDestination.
                            if (fwSetting.ForwardType != UcForwardState.ForwardBothRing || string.Compare(dest, fwSetting.InternalDestination, true) != 0)
                            {
                                fwSetting.ForwardType = UcForwardState.ForwardBothRing;
                                fwSetting.InternalDestination = dest;
                                fwSetting.ExternalDestination = dest;

                                if (xpWrapper.UpdateForwardStatus(fwSetting))
                                {
                                    Log("InUcHandler.VerifyForward: Set forward both ring to {0} for extension {1}",dest,ext);
                                }
                                else
                                {
                                    Log("InUcHandler.VerifyForward: Unable to set forward both ring for ext {0}: {1}",ext,xpWrapper.LastErrorText);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Return only the digits and valid PBX control characters from the original number
        /// </summary>
        /// <param name="number">Original string with 0 or more non-digit characters</param>
        /// <returns>String with only valid digits</returns>
        internal string GetDigits(string number)
        {
            // Keeps digits and validChars characters in their original order, and null or empty
            // input gives an empty string. char.IsDigit also accepts non-ASCII Unicode decimal
            // digits, and those are kept unchanged.
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(number))
            {
                for (int i = 0; i < number.Length; i++)
                {
                    if (char.IsDigit(number[i]))
                    {
                        sb.Append(number[i]);
                    }
                    else if (validChars.IndexOf(number[i]) >= 0)
                    {
                        sb.Append(number[i]);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Return the number that should be displayed to the user
        /// </summary>
        /// <param name="original">String with raw number</param>
        /// <returns>String with number formatted for user consumption</returns>
        internal string GetDisplayableNumber(string original)
        {
            // Without a device the number is returned unchanged.
            string result = original;
            if (m_device != null)
            {
                result = m_device.getDisplayableNumber(original);
            }

            return result;
        }

        /// <summary>
        /// Process a BuddyInfo object from inUC
        /// If it is a known user, the presence value will be updated
        /// otherwise it will be added to the Buddy Hash.
        /// This call is used whenever we receive an update for a buddy
        /// from the inUC Presence Server
        /// </summary>
        /// <param name="buddy">The raw BuddyInfo object from inUC</param>
        internal void HandleBuddy(PresenceBuddyInfo buddy)
        {
            // Merges one buddy update into MyBuddies, the matching device, the presence item and
            // the chat user lists. oldBuddy is the record stored before this update, or the new
            // record itself on first sight. The new record replaces it in MyBuddies, but the
            // compare-and-copy steps below write into oldBuddy. The flags collect changes so
            // events fire once at the end. isKnown is true only on first sight, and then neither
            // the contact change nor DeviceChange is raised.
            DeviceChangeArgs args = null;
            PresenceBuddyInfo oldBuddy = null;
            PresenceContactItem pci = null;
            PresenceScheduleItem details = null;
            UcUserInfo user = null;
            bool stateChanged = false;
            bool blfNumChanged = false;
            bool blfRename = false;
            bool presChanged = false;
            bool isKnown = false;
            bool isSelf = false;
            string saveShortText = null;
            bool restoreMsg = false;

            // Looked up before any change and may be null. Device-state and client-activity
            // updates are then skipped, but presence and chat updates still run.
            DeviceDescriptor desc = Devices.Find(buddy.UserID);
            try
            {
                PrintBuddy("HandleBuddy", buddy);

                if (MyBuddies.ContainsKey(buddy.UserID))
                {
                    oldBuddy = MyBuddies[buddy.UserID];

                    stateChanged = false;
                    // For a stored buddy, only a changed extension counts at first, compared
                    // without regard to case. The other flags are set by the comparisons below
                    // against the previous record.
                    blfNumChanged = string.Compare(buddy.Extension, oldBuddy.Extension, true) != 0;
                    presChanged = false;
                    blfRename = false;
                    MyBuddies[buddy.UserID] = buddy;
                }
                else
                {
                    Log("InUcHandler.HandleBuddy: Add buddy to list: {0}", buddy.UserID);
                    MyBuddies.Add(buddy.UserID, buddy);
                    // On first sight old and new are the same object, so the comparisons below
                    // find no difference. The flags set here force the device, presence and chat
                    // updates instead.
                    oldBuddy = buddy;
                    if (desc != null)
                    {
                        // A new buddy without an extension takes its device's number. One whose
                        // extension differs from the device number, compared case-sensitively
                        // here, marks the BLF list for reload.
                        if (string.IsNullOrEmpty(oldBuddy.Extension))
                        {
                            oldBuddy.Extension = desc.Number;
                        }
                        else
                        {
                            blfNumChanged = string.Compare(desc.Number, oldBuddy.Extension) != 0;
                        }
                    }
                    else
                    {
                        Log("InUcHandler.HandleBuddy: Unable to find device for buddy {0}/{1}", buddy.UserID, buddy.Extension);
                    }

                    stateChanged = true;
                    presChanged = true;
                    blfRename = true;
                    isKnown = true;
                }

                // An update for the logged-in user replaces self, keeping the previous extension
                // when the new record has none. The old note is saved because, while this client
                // is inactive, the note held by the server is the activity time sent by
                // ChangeActivityStatus.
                if (self.UserID.Equals(buddy.UserID))
                {
                    if (string.IsNullOrEmpty(buddy.Extension) && !string.IsNullOrEmpty(self.Extension))
                    {
                        Log("InUcHandler.HandleBuddy: Current user extension is null. Using {0}",self.Extension);
                        buddy.Extension = self.Extension;
                    }
                    saveShortText = self.ShortText;
                    self = buddy;
                    isSelf = true;
                }

                // Buddies without an extension are only stored in MyBuddies. No device, presence
                // or chat update happens for them.
                if (!string.IsNullOrEmpty(buddy.Extension))
                {
                    if (desc != null)
                    {
                        // A differing extension renumbers the device and flags the BLF list for
                        // reload, and the device change counts as a state change.
                        if (!string.IsNullOrEmpty(buddy.Extension) && string.Compare(buddy.Extension, desc.Number, true) != 0)
                        {
                            Log("InUcHandler.HandleBuddy: Update BLF number from {0} to {1}", desc.Number, buddy.Extension);
                            desc.Number = buddy.Extension;
                            stateChanged = true;
                            blfNumChanged = true;
                        }

                        // New tel presence
                        // 0x01 - busy
                        // 0x02 - in meeting
                        // 0x04 - do not distrub
                        // 0x08 - forwarding
                        // 0x10 - 6 members conference
                        // 0x20 - 12 members conference
                        // 0x40 - 24 members conference
                        // 0x80 - 48 members conference 
                        
                        TelStatus tel = (TelStatus)buddy.TelPresence;
                        // The tests run in priority order, so only one state wins. A conference
                        // port at its member limit reads as DND, then come busy, DND and
                        // forwarding, and otherwise the device is idle. For example, a buddy that
                        // is both busy and forwarding shows Busy.
                        if (desc.DeviceType == DeviceTypes.ConfPort && ((tel & TelStatus.ConferenceMax) != 0))
                        {
                            Log("InUcHandler.HandleBuddy: Set conf max as DND for {0}", desc.Number);
                            desc.CurrentState = DeviceStates.Dnd;
                            stateChanged = true;
                        }
                        else if ((tel & TelStatus.Busy) != 0)
                        {
                            // Phone is in use
                            //
                            if (desc.CurrentState != DeviceStates.Busy)
                            {
                                stateChanged = true;
                                desc.CurrentState = DeviceStates.Busy;
                            }
                        }
                        else if ((tel & TelStatus.DoNotDisturb) != 0)
                        {
                            if (desc.CurrentState != DeviceStates.Dnd)
                            {
                                stateChanged = true;
                                desc.CurrentState = DeviceStates.Dnd;
                            }
                        }
                        else if ((tel & TelStatus.CallForward) != 0)
                        {
                            if (desc.CurrentState != DeviceStates.Forward)
                            {
                                stateChanged = true;
                                desc.CurrentState = DeviceStates.Forward;
                            }
                        }
                        else if (desc.CurrentState != DeviceStates.Idle)
                        {
                            stateChanged = true;
                            desc.CurrentState = DeviceStates.Idle;
                        }

                        // UcState follows whether the buddy's client is logged in. LinePresence
                        // above zero moves Out to Active, and zero moves any other state to Out.
                        // Each transition stamps LastUIActivity with the current time.
                        if (desc.UcState == UcClientStates.Out)
                        {
                            if (buddy.LinePresence > 0)
                            {
                                desc.UcState = UcClientStates.Active;
                                desc.LastUIActivity = DateTime.Now;
                                Log("InUcHandler.HandleBuddy: Set self {0} UcState to Active", desc.Number);
                                stateChanged = true;
                            }
                        }
                        else
                        {
                            if (buddy.LinePresence == 0)
                            {
                                desc.UcState = UcClientStates.Out;
                                desc.LastUIActivity = DateTime.Now;
                                Log("InUcHandler.HandleBuddy: Set self {0} UcState to Out", desc.Number);
                                stateChanged = true;
                            }
                        }
                    }
                    else
                    {
                        Log("HandleBuddy({0}): No device found for ext {1}", buddy.UserID, buddy.Extension);
                    }

                    // Presence counts as changed when the application presence byte differs or the
                    // note differs, ignoring case.
                    if (oldBuddy.AppPresence != buddy.AppPresence || string.Compare(oldBuddy.ShortText,buddy.ShortText,true) != 0)
                    {
                        presChanged = true;
                    }

                    if (presChanged)
                    {
                        oldBuddy.AppPresence = buddy.AppPresence;
                        user = m_dir.FindUserByUserId(oldBuddy.UserID);
                        if (user != null)
                        {
                            pci = FindPresenceItem(user.Index);
                            if (pci != null)
                            {
                                // When the value is at or above 0x40, UcPresenceStates.Inactive is
                                // subtracted. isActive then becomes true only if that flagged
                                // buddy's client is logged in. What remains, minus one, indexes
                                // both presence enums, and zero stays Unknown.
                                byte appState = oldBuddy.AppPresence;
                                bool isActive = false;
                                if (appState >= 0x40)
                                {
                                    appState -= Convert.ToByte(UcPresenceStates.Inactive);
                                    isActive = buddy.LinePresence > 0;
                                    Log("UnUcHandler.HandleBuddy({0}): Buddy is inactive with login status: {1}", buddy.UserID, buddy.LinePresence);
                                }

                                PresenceStates state = PresenceStates.Unknown;
                                ElriNia.UcPresenceStates rpState = ElriNia.UcPresenceStates.Unknown;
                                if (appState > 0)
                                {
                                    rpState = (ElriNia.UcPresenceStates)(appState - 1);
                                    state = (PresenceStates)(appState - 1);
                                }
                                // Client activity is derived only for InTheOffice buddies that
                                // have a device. A flagged, logged-in buddy is Inactive, except
                                // that self stays Active when its device already is, which also
                                // pushes self's presence through ChangeActivityStatus. An
                                // unflagged buddy is Active when its previous record showed a
                                // login, and Out otherwise.
                                if (rpState == ElriNia.UcPresenceStates.InTheOffice && desc != null)
                                {
                                    ElriNia.UcClientStates clientState = UcClientStates.Out;
                                    if (isActive)
                                    {
                                        clientState = UcClientStates.Inactive;
                                        if (isSelf && desc.UcState == UcClientStates.Active)
                                        {
                                            clientState = UcClientStates.Active;
                                            ChangeActivityStatus(desc);
                                        }
                                    }
                                    else
                                    {
                                        if (oldBuddy.LinePresence > 0)
                                        {
                                            clientState = UcClientStates.Active;
                                        }
                                    }

                                    if (clientState != desc.UcState)
                                    {
                                        if (isActive)
                                        {
                                            // For logged out users, the UI activity time is sent as the contents of the text
                                            // Scan that time so we know when the user last used the UI. What we know is that
                                            // they last touched the UI before this time so any change is recent
                                            //
                                            DateTime lastUITime = DateTime.Now;
                                            // A note that parses as a time sets LastUIActivity and
                                            // sets restoreMsg, so the time text does not become
                                            // the shown note. Unparsable text uses the current
                                            // time, or 15 minutes earlier for Inactive. An empty
                                            // note leaves LastUIActivity as it was.
                                            if (!string.IsNullOrEmpty(buddy.ShortText))
                                            {
                                                if (DateTime.TryParse(buddy.ShortText, out lastUITime))
                                                {
                                                    restoreMsg = true;
                                                    desc.LastUIActivity =lastUITime ;
                                                    Log("HandleBuddy({0}): Set last UI time to {1}", buddy.UserID,lastUITime.ToLongTimeString());
                                                }
                                                else
                                                {
                                                    desc.LastUIActivity = DateTime.Now;
                                                    if (clientState == UcClientStates.Inactive)
                                                    {
                                                        desc.LastUIActivity = DateTime.Now.AddMinutes(-15);
                                                    }
                                                    Log("HandleBuddy({0}): Unable to parse inactive time text {1}", buddy.UserID,buddy.ShortText);
                                                }
                                            }
                                            else
                                            {
                                                Log("HandleBuddy({0}): No last UI time for inactive state.", buddy.UserID);
                                            }
                                        }
                                        else
                                        {
                                            Log("HandleBuddy: Update {0} UcState from {1} to {2}", desc.Number, desc.UcState, clientState);
                                        }
                                        desc.UcState = clientState;
                                        // self was just replaced by this update, whose note is the
                                        // activity time. The note saved before the replacement is
                                        // put back.
                                        if (isSelf)
                                        {
                                            if (isActive)
                                            {
                                                self.ShortText = saveShortText;
                                            }
                                        }
                                        stateChanged = true;
                                    }
                                }

                                // The presence item receives the decoded state and the note, with
                                // an empty string standing for a null note.
                                details = new PresenceScheduleItem();
                                details.Status = state;
                                if (!restoreMsg)
                                {
                                    oldBuddy.ShortText = buddy.ShortText;
                                }
                                if (oldBuddy.ShortText == null)
                                {
                                    details.Note = string.Empty;
                                }
                                else
                                {
                                    details.Note = oldBuddy.ShortText;
                                }
                                pci.SetPresence(details);

                                if (m_presClient != null && !isKnown)
                                {
                                    m_presClient.RaiseContactChanged(pci);
                                }
                            }
                        }
                    }

                    // The chat lists are updated for a first sighting, or when the login state or
                    // IM port changed. The address is copied along with the port so SendMessage
                    // uses the new endpoint.
                    if (blfRename || oldBuddy.LinePresence != buddy.LinePresence || oldBuddy.IMPort != buddy.IMPort)
                    {
                        oldBuddy.LinePresence = buddy.LinePresence;
                        oldBuddy.IMPort = buddy.IMPort;
                        oldBuddy.IPAddress = buddy.IPAddress;
                        HandleImUser(buddy);
                    }

                    // DeviceChange fires at most once per call, and only for buddies that were
                    // stored before this update.
                    if (stateChanged && !isKnown && DeviceChange != null)
                    {
                        args = new DeviceChangeArgs(desc, string.Empty);
                        DeviceChange(args);
                    }

                    if (blfNumChanged)
                    {
                        Log("UnUcHandler.HandleBuddy: Set BuddyExtChanged");
                        this.buddyExtChanged = true;
                    }
                }
                else
                {
                    Log("InUcHandler.HandleBuddy({0}): No extension", buddy.UserID);
                }
            }
            catch (Exception ex)
            {
                Log("InUcHandler.HandleBuddy Error: {0}", ex.Message);
            }
        }

        internal void HandleImUser(PresenceBuddyInfo buddy)
        {
            // Moves a buddy's chat user between the active and inactive lists. Active requires
            // both LinePresence and IMPort above zero, and a user seen for the first time is
            // created in the matching list. An event fires only when a user is created or moved.
            // Which event fires follows LinePresence alone, so a logged-in buddy without an IM
            // port lands in the inactive list but is reported through ImUserLoggedIn.
            bool raise = false;
            QMsgUser user = null;
            if (buddy.LinePresence > 0 && buddy.IMPort > 0)
            {
                user = m_activeUsers.FindById(buddy.UserID);
                if (user == null)
                {
                    user = m_inactiveUsers.FindById(buddy.UserID);
                    if (user == null)
                    {
                        user = new QMsgUser();
                        user.UniqueID = buddy.UserID;
                        user.Name = buddy.Extension;
                        m_activeUsers.Add(user);
                        raise = true;
                    }
                    else
                    {
                        m_activeUsers.Add(user);
                        m_inactiveUsers.Remove(user);
                        // Renaming happens only on the way to active. A user moved to inactive
                        // keeps its previous name.
                        if (user.Name != buddy.Extension)
                        {
                            LogUtil.Log("InUcHandler.HandleImUser: Change user ext from {0} to {1}", user.Name, buddy.Extension);
                            user.Name = buddy.Extension;
                        }
                        raise = true;
                    }
                }
            }
            else
            {
                user = m_inactiveUsers.FindById(buddy.UserID);
                if (user == null)
                {
                    user = m_activeUsers.FindById(buddy.UserID);
                    if (user == null)
                    {
                        user = new QMsgUser();
                        user.UniqueID = buddy.UserID;
                        user.Name = buddy.Extension;
                        m_inactiveUsers.Add(user);
                        raise = true;
                    }
                    else
                    {
                        m_inactiveUsers.Add(user);
                        m_activeUsers.Remove(user);
                        raise = true;
                    }
                }
            }
            if (raise)
            {
                if (buddy.LinePresence > 0)
                {
                    Log("HandleImUser: Login {0}", buddy.Extension);
                    if (ImUserLoggedIn != null)
                    {
                        ImUserLoggedIn(user);
                    }
                }
                else
                {
                    Log("HandleImUser: Logout {0}", buddy.Extension);
                    if (ImUserLoggedOut != null)
                    {
                        ImUserLoggedOut(user);
                    }
                }
            }
        }

        /// <summary>
        /// Thin overloads that pass the format string and arguments straight to LogUtil.Log.
        /// </summary>
        internal void Log(string msg)
        {
            LogUtil.Log(msg);
        }

        internal void Log(string msg, object arg)
        {
            LogUtil.Log(msg, arg);
        }

        internal void Log(string msg, object arg0, object arg1)
        {
            LogUtil.Log(msg, arg0, arg1);
        }

        internal void Log(string msg, object arg0, object arg1, object arg2)
        {
            LogUtil.Log(msg, arg0, arg1, arg2);
        }

        #endregion

        #region Properties and Methods used by MonitorProvider

        // IMonitor methods

        /// <summary>
        /// Used by surrogates
        /// To indicate that a client wants to receive events
        /// </summary>
        /// <param name="id">Unique ID for the client adding the surrogate</param>
        /// <param name="ep">UDP Endpoint definition for the client</param>
        /// <returns>Always null</returns>
        public UdpEventSource AddSurrogate(Guid id, System.Net.IPEndPoint ep)
        {
            return null;
        }

        /// <summary>
        /// Last time the server pinged this client
        /// </summary>
        public DateTime LastPingTime
        {
            get { return m_lastPing; }
        }

        /// <summary>
        /// Always returns null since templates are not supported by this protocol
        /// </summary>
        public QMsgList MessageTemplates
        {
            get { return null; }
        }

        /// <summary>
        /// Return the current user's name
        /// </summary>
        public string Name
        {
            get
            {
                return m_user;
            }
        }

        /// <summary>
        /// Called from the inUC Tcp Thread to update the server clock
        /// </summary>
        public void Ping()
        {
            m_lastPing = DateTime.Now;
        }

        /// <summary>
        /// Called from the inUC Tcp Thread to update the server clock
        /// </summary>
        /// <param name="appName"></param>
        public void Ping(string appName)
        {
            // appName is not used; both overloads only record the current time.
            m_lastPing = DateTime.Now;
        }

        /// <summary>
        /// Called from the inUC thread
        /// Since events are always sent, this has no actual function
        /// </summary>
        /// <param name="id">Unique ID for surrogate</param>
        public void RemoveSurrogate(Guid id)
        {
        }

        /// <summary>
        /// Called from the IMListView to send a text message provided by the user
        /// </summary>
        /// <param name="msg">QMsgMessage object containing message text, sender, and recipient</param>
        public void SendMessage(QMsgMessage msg)
        {
            // Sends to the first recipient only. The ID is assigned before the lookup, so it
            // advances even when nothing is sent. A recipient from MyBuddies must show
            // LinePresence above zero, while a NonBuddies entry is used without that check.
            // Sending needs an address and a positive IM port for the peer, and self supplies this
            // client's endpoint.
            PresenceBuddyInfo buddy = null;
            if (msg.Recipients.Count > 0)
            {
                nextMsgId++;
                // For example, after 65535 the next ID is 1, so ordinary IDs never enter the reply
                // range.
                if (nextMsgId >= (REPLY_OFFSET))
                {
                    nextMsgId = 1;
                }
                msg.UniqueID = nextMsgId.ToString();

                if (MyBuddies.ContainsKey(msg.Recipients[0].UniqueID))
                {
                    buddy = MyBuddies[msg.Recipients[0].UniqueID];
                    if (buddy.LinePresence <= 0)
                    {
                        Log("InUcHandler.SendMessage: Ignore request to {0} with LinePresence: {1}",buddy.UserID,buddy.LinePresence);
                        buddy = null;
                    }
                }
                else if (NonBuddies.ContainsKey(msg.Recipients[0].UniqueID))
                {
                    buddy = NonBuddies[msg.Recipients[0].UniqueID];
                }
            }

            if (buddy != null && !string.IsNullOrEmpty(buddy.IPAddress) && buddy.IMPort > 0)
            {
                m_presence.SendIM(self.UserID, buddy.UserID, self.IPAddress, self.IMPort, buddy.IPAddress, buddy.IMPort, msg.UniqueID, msg.Text, DateTime.Now);
            }
            else
            {
                if (buddy == null)
                {
                    Log("InUcHandler.SendMessage: No valid user to receive message for {0}", msg.Recipients[0].Name);
                }
                else
                {
                    Log("InUcHandler.SendMessage: Invalid IP settings for {0}", buddy.UserID);
                }
            }
        }        

        /// <summary>
        /// Called from the IMListView when the user wants to reply to a received message
        /// using a standard reply
        /// </summary>
        /// <param name="msg">Original received message object</param>
        /// <param name="reply">Text of reply from current user</param>
        public void SendReply(QMsgMessage msg, string reply)
        {
            // Answers the sender of a received message using the original ID plus REPLY_OFFSET, so
            // the peer's OnReceiveIM sees a reply. For example, original "12" goes out as "65548".
            // A non-numeric original ID falls back to 65537. The peer lookup and endpoint checks
            // work as in SendMessage.
            PresenceBuddyInfo buddy = null;
            if (msg.Sender != null)
            {
                int id;
                if (int.TryParse(msg.UniqueID, out id))
                {
                    id += REPLY_OFFSET;
                }
                else
                {
                    Log("InUcHandler.SendReply: Unable to parse original message ID {0} as integer",msg.UniqueID);
                    id = 65537;
                }

                if (MyBuddies.ContainsKey(msg.Sender.UniqueID))
                {
                    buddy = MyBuddies[msg.Sender.UniqueID];
                    if (buddy.LinePresence <= 0)
                    {
                        Log("InUcHandler.SendReply: Message Sender {0} is no longer logged in", msg.Sender.Name);
                        buddy = null;
                    }
                }
                else if (NonBuddies.ContainsKey(msg.Sender.UniqueID))
                {
                    buddy = NonBuddies[msg.Sender.UniqueID];
                }
                else
                {
                    Log("InUcHandler.SendReply: Message Sender {0} is not in current buddy list", msg.Sender.Name);
                }

                if (buddy != null && !string.IsNullOrEmpty(buddy.IPAddress) && buddy.IMPort > 0)
                {
                    Log("InUcHandler.SendReply to {0}", buddy.UserID);
                    m_presence.SendIM(self.UserID, buddy.UserID, self.IPAddress, self.IMPort, buddy.IPAddress, buddy.IMPort, id.ToString(), reply, DateTime.Now);
                }
                else
                {
                    Log("InUcHandler.SendReply: Unable to resolve remote endpoint for Sender {0}", msg.Sender.Name);
                }
            }
            else
            {
                Log("InUcHandler.SendReply: Original message sender is null");
            }        
        }

        /// <summary>
        /// IMListView uses this to look up senders for sent and received messages in the conversation list
        /// </summary>
        public string UniqueID
        {
            get { return self.UserID; }
        }

        /// <summary>
        /// ListView uses this to get the sender for sent and received messages
        /// </summary>
        public QMsgUser User
        {
            get { return imUser; }
        }

        public QMsgUserList ActiveUsers
        {
            get { return m_activeUsers; }
        }

        public QMsgUserList InactiveUsers
        {
            get { return m_inactiveUsers; }
        }

        #endregion

        #region Internal Properties and Methods

        /// <summary>
        /// Called from the CtiClient to make sure we are in the correct UC State
        /// when a device state changes locally or remotely locally
        /// </summary>
        /// <param name="desc">The DeviceDescriptor for the device that changed</param>
        internal void ChangeActivityStatus(ElriNia.DeviceDescriptor desc)
        {
            // Pushes this client's activity to the server when the changed device has self's
            // extension. The device's UcState is first copied to the Devices entry with that
            // number if it is a different object. It is then compared with the state implied by
            // self's stored presence. SetPresence is sent only in the InTheOffice state, and only
            // when the two states differ.
            if (self != null)
            {
                if (self.Extension.Equals(desc.Number))
                {
                    ElriNia.DeviceDescriptor imDesc = Devices.FindByNumber(desc.Number);
                    if (imDesc != null && imDesc != desc)
                    {
                        // CtiClient UC State is most accurate apparently
                        //
                        imDesc.UcState = desc.UcState;
                        imDesc.LastUIActivity = desc.LastUIActivity;
                        Log("ChangeActivityStatus: Copy UcState {0} from CtiClient instance to InUcHandler Instance", imDesc.UcState);
                    }

                    byte appState = self.AppPresence;
                    ElriNia.UcPresenceStates state = UcPresenceStates.Unknown;

                    // The 0x40 bit flags inactivity, and the low six bits hold the state plus one.
                    // For example, 0x43 means inactive with appState 3, giving
                    // (UcPresenceStates)2, and a low value of zero gives Unknown.
                    bool isInactive = appState >= 0x40;
                    appState &= 0x3F;
                    if (appState > 0)
                    {
                        state = (UcPresenceStates)(appState - 1);
                    }

                    ElriNia.UcClientStates clientState = UcClientStates.Out;
                    if (state == UcPresenceStates.InTheOffice)
                    {
                        if (self.LinePresence > 0)
                        {
                            clientState = UcClientStates.Active;
                            if (isInactive)
                            {
                                clientState = UcClientStates.Inactive;
                            }
                        }
                        else
                        {
                            Log("InUcHandler.ChangeActivityStatus: LinePresence = 0 -- no IM");
                        }
                        if (desc.UcState != clientState)
                        {
                            string stringValue = self.ShortText;
                            // Going Active sends the state plus one without the flag and restores
                            // the saved note. Any other UcState sends 0x41 with the last UI
                            // activity as a sortable timestamp, saving the current note first.
                            // HandleBuddy parses that timestamp back into LastUIActivity.
                            // self.AppPresence is updated before the request, so the next call
                            // compares against the value just sent.
                            if (desc.UcState == UcClientStates.Active)
                            {
                                appState = Convert.ToByte(state + 1);
                                stringValue = currentNote;
                                Log("InUcHandler.ChangeActivityStatus(Active): Restore current note {0}", currentNote);
                            }
                            else
                            {
                                appState = 0x41;
                                stringValue = desc.LastUIActivity.ToString("yyyy-MM-ddTHH:mm:ss");
                                currentNote = self.ShortText;
                                Log("InUcHandler.ChangeActivityStatus(Inactive): Save current note {0}", currentNote);
                            }
                            Log("InUcHandler.ChangeActivityStatus from {0} to {1} with appPres 0x{2}", clientState, desc.UcState, Convert.ToString(appState, 16));
                            self.AppPresence = appState;
                            m_presence.SetPresence(self.UserID, self.TelPresence, appState, stringValue, (ushort)self.IMPort);
                        }
                        else
                        {
                            Log("InUcHandler.ChangeActivityStatus: Leave current UC State {0} with LinePresence = {1} & AppPres:{2}", desc.UcState, self.LinePresence, self.AppPresence);
                        }
                    }
                    else
                    {
                        Log("inUcHandle.ChangeActivityStatus: Ignore UC state {0} with presence state {1}", desc.UcState, state);
                    }
                }
                else
                {
                    Log("InUcHandler.ChangeActivityStatus: self ext {0} does not match device ext {1}", self.Extension, desc.Number);
                }
            }
            else
            {
                Log("InUcHandler.ChangeActivityStatus: No buddy for self");
            }
        }

        /// <summary>
        /// Linear search comparing each item's UniqueID with the directory index written as text,
        /// ordinally. For example, index 12 matches only "12". Returns the first match, or null.
        /// </summary>
        internal PresenceContactItem FindPresenceItem(int id)
        {
            PresenceContactItem result = null;
            string idString = id.ToString();
            foreach (PresenceContactItem pci in m_presContacts)
            {
                if (string.Compare(pci.UniqueID, idString) == 0)
                {
                    result = pci;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Looks only in MyBuddies, so senders held in NonBuddies give null.
        /// </summary>
        internal PresenceBuddyInfo GetBuddy(string userId)
        {
            PresenceBuddyInfo result = null;
            if (MyBuddies.ContainsKey(userId))
            {
                result = MyBuddies[userId];
            }
            return result;
        }

        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Compares the device Name with each buddy's user ID, case included. Because user IDs are
        /// the dictionary keys, at most one buddy matches.
        /// </summary>
        public PresenceBuddyInfo FindBuddyForDevice(DeviceDescriptor desc)
        {
            PresenceBuddyInfo result = null;
            foreach (PresenceBuddyInfo buddy in MyBuddies.Values)
            {
                if (buddy.UserID.Equals(desc.Name))
                {
                    result = buddy;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Contact IDs are directory indexes written as text. A non-numeric id, an unknown index,
        /// or a user who is not a buddy all give null.
        /// </summary>
        public PresenceBuddyInfo FindBuddyForContact(string id)
        {
            PresenceBuddyInfo buddy = null;
            int userId = 0;
            if (int.TryParse(id,out userId))
            {
                UcUserInfo user = m_dir.FindUserByIndex(userId);
                if (user != null)
                {
                    buddy = GetBuddy(user.UserID);
                }
            }
            return buddy;
        }

        /// <summary>
        /// Waits up to five seconds for the history reply. On timeout the result's lists are not
        /// assigned. A reply that reports failure still releases the wait, and the result then
        /// carries the lists stored before.
        /// </summary>
        public CallHistory GetCallHistory()
        {
            CallHistory result = new CallHistory();

            m_presence.GetCallHistory(m_user, true, true);
            if (m_sync.WaitOne(5000))
            {
                result.InboundCalls = m_history;
                result.OutboundCalls = m_outbound;
            }

            return result;
        }

        #endregion
        #region Initialization Methods

        /// <summary>
        /// Adds one device's user ID as a buddy, and when the reply arrives within five seconds,
        /// processes the returned records. addedBuddies is cleared first, so a failed add returns
        /// false instead of reusing an earlier result.
        /// </summary>
        public bool AddBuddyDevice(DeviceDescriptor desc)
        {
            bool result = false;
            List<string> buddies = new List<string>();
            buddies.Add(desc.Name);
            addedBuddies = null;
            m_presence.AddBuddyList(buddies);
            if (m_sync.WaitOne(5000))
            {
                if (addedBuddies != null)
                {
                    ProcessBuddyList(addedBuddies);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Same as AddBuddyDevice but for many devices in one request, using each device Name as
        /// the user ID.
        /// </summary>
        public bool AddBuddyDevices(List<DeviceDescriptor> devices)
        {
            bool result = false;
            List<string> buddies = new List<string>();
            foreach (DeviceDescriptor desc in devices)
            {
                buddies.Add(desc.Name);
            }
            m_presence.AddBuddyList(buddies);
            if (m_sync.WaitOne(5000))
            {
                if (addedBuddies != null)
                {
                    ProcessBuddyList(addedBuddies);
                    result = true;
                }
            }
            return result;
        }

        public void RemoveBuddyDevice(DeviceDescriptor desc)
        {
            DeviceDescriptorList list = new DeviceDescriptorList();
            list.Add(desc);
            RemoveBuddyDevices(list);
        }

        /// <summary>
        /// Only devices with a matching buddy are sent. When none match, no request is made and
        /// nothing waits. MyBuddies shrinks in OnDeleteBuddyListComplete, not here.
        /// </summary>
        public void RemoveBuddyDevices(DeviceDescriptorList buddies)
        {
            try
            {
                List<string> list = new List<string>();
                PresenceBuddyInfo pbi;
                foreach (DeviceDescriptor desc in buddies)
                {
                    pbi = FindBuddyForDevice(desc);
                    if (pbi != null)
                    {
                        Log("InUcHandler.RemoveBuddy({0}/{1})", pbi.UserID, pbi.Extension);
                        list.Add(pbi.UserID);
                    }
                }

                if (list.Count > 0)
                {
                    m_presence.DeleteBuddyList(list);
                    if (!m_sync.WaitOne(5000))
                    {
                        Log("InUcHandler.RemoveBuddy did not succeed");
                    }
                }
            }
            catch (Exception ex)
            {
                Log("InUcHandler.RemoveBuddyDevices Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Requests the buddy list, which OnGetMyBuddyListComplete merges into MyBuddies before
        /// signalling. It then returns the devices of all stored buddies, including buddies kept
        /// from earlier calls. On timeout or error the list comes back empty.
        /// </summary>
        public DeviceDescriptorList GetBuddyDevices()
        {
            DeviceDescriptorList result = new DeviceDescriptorList();

            List<UcUserInfo> users = m_dir.Users;

            try
            {
                m_presence.GetMyBuddyList(m_user);
                if (m_sync.WaitOne(5000))
                {
                    DeviceDescriptor dev;
                    foreach (PresenceBuddyInfo buddy in MyBuddies.Values)
                    {
                        dev = Devices.Find(buddy.UserID);
                        if (dev != null)
                        {
                            result.Add(dev);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("GetBuddies Error: {0}", ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Initialize the presence client
        /// </summary>
        /// <returns>true if tcp init was successful</returns>
        public bool Initialize()
        {
            // Loads directory contacts into PresenceContacts, skipping hidden ones. The list is
            // cleared first, so repeated calls do not duplicate items.
            m_contacts = m_dir.GetEntries();
            m_presContacts.Clear();
            PresenceContactItem pci;
            foreach (ContactItem ci in m_contacts)
            {
                if (!ci.IsHidden)
                {
                    pci = new PresenceContactItem(ci);
                    this.PresenceContacts.Add(pci);
                }
            }

            // The PBX string is used directly when it parses as an IP address. Otherwise it is
            // resolved through DNS and the first address is taken. A failed TryParse sets addr to
            // null, so an unresolvable name reaches the check below as null.
            System.Net.IPAddress addr = System.Net.IPAddress.Any;
            if (System.Net.IPAddress.TryParse(m_pbx,out addr))
            {
            }
            else
            {
                System.Net.IPAddress[] list = null;
                try
                {
                    list = System.Net.Dns.GetHostAddresses(m_pbx);
                }
                catch (System.Net.Sockets.SocketException)
                {
                    // A name that does not resolve leaves list null.
                }
                if (list != null && list.Length > 0)
                {
                    addr = list[0];
                }
            }

            bool success = false;
            if (addr != null && inUcPort > 0)
            {
                // Devices and the presence client are set up only after a successful TCP connect.
                // Logout calls m_presClient without a null check, so it needs this step to have
                // succeeded.
                if (m_presence.TcpInit(addr, inUcPort))
                {
                    success = true;
                    Log("Presence TcpInit Succeeded");

                    SyncDevices();
                    SyncChat();

                    m_presClient = new InUcPresClient(this);

                    // Flags contacts whose number is an analog extension as SLT, using the map
                    // SyncDevices has just rebuilt.
                    if (m_extHash.Count > 0)
                    {
                        foreach (PresenceContactItem pci2 in PresenceContacts)
                        {
                            if (m_extHash.ContainsKey(pci2.Number))
                            {
                                UcExtDetails ed = m_extHash[pci2.Number];
                                if (ed.IsAnalog)
                                {
                                    pci2.IsSLT = true;
                                    Log("InUcHandler.Initialize: {0}:{1} is SLT", pci2.Number, pci2.Name);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Log("Presence TcpInit Failed");
                }
            }
            else
            {
                Log("InUcHandler.Initialize: Invalid IP/Port: {0} {1}",addr,inUcPort);
            }

            return success;
        }

        /// <summary>
        /// Attempt to login to the inUC UniCorn Platform
        /// </summary>
        /// <param name="user">User name to login with</param>
        /// <param name="pwd">Password to login with</param>
        /// <param name="ext">Extension number</param>
        /// <param name="imPort">Used by IM Listen Thread</param>
        /// <returns>true if login succeeded</returns>
        public bool Login(string user, string pwd, string ext, int imPort)
        {
            // Sends the login and waits up to five seconds for OnLoginComplete. On success it
            // starts the IM listener on the address and port the server returned, but only when
            // imPort is positive. It then fills a missing extension and seeds the current user's
            // presence item and the log-all flag. NonBuddies is cleared whether or not the login
            // succeeded.
            bool success = false;
            m_user = user;
            imUser = new QMsgUser();
            imUser.UniqueID = m_user;
            imUser.Name = ext;

            Log("InUcHandler.Login using IM Port {0}",imPort);

            // Only this login's answer counts; OnLoginComplete sets the flag again on success.
            m_loggedIn = false;
            m_presence.Login((byte)2, user, (byte)0, ext, (byte)2, pwd, imPort, 30, appVersion, (byte)1);
            if (m_sync.WaitOne(5000) && m_loggedIn)
            {
                success = m_loggedIn;
                if (imPort > 0)
                {
                    // The listener binds to self's address and port as reported by the server, not
                    // to the imPort argument.
                    if (m_presence.StartIMServer(self.IPAddress, self.IMPort))
                    {
                        m_imStarted = true;
                        Log("InUcHandler.Login: Started IM Server for {0}:{1}",self.IPAddress,self.IMPort);
                    }
                    else
                    {
                        m_imStarted = false;
                        Log("InUcHandler.Login: Unable to start IM Server for {0}:{1}",self.IPAddress,self.IMPort);
                    }
                }
                else
                {
                    Log("InUcHandler.Login: Don't start IM server with no IM Port given");
                }

                if (string.IsNullOrEmpty(self.Extension))
                {
                    self.Extension = ext;
                }

                // Set Presence Properties
                int appState;
                // Finds the user's own presence item by matching the directory index, as text,
                // against each contact's UniqueID.
                UcUserInfo user2 = m_dir.FindUserByUserId(m_user);
                if (user2 != null)
                {
                    for (int i = 0; i < PresenceContacts.Count; i++)
                    {
                        if (user2.Index.ToString().Equals(PresenceContacts[i].UniqueID))
                        {
                            m_presUser = PresenceContacts[i];
                            // Decoded as in HandleBuddy: the inactive value is removed, one is
                            // subtracted, and anything below zero stays Unknown. For example, a
                            // stored value of 1 becomes state 0.
                            appState = self.AppPresence;
                            if (appState >= 64)
                            {
                                appState -= Convert.ToByte(UcPresenceStates.Inactive);
                            }
                            appState--;
                            PresenceStates newState = PresenceStates.Unknown;
                            if (appState >= 0)
                            {
                                newState = (PresenceStates)appState;
                            }

                            PresenceScheduleItem psi = new PresenceScheduleItem();
                            psi.Status = newState;
                            if (self.ShortText == null)
                            {
                                psi.Note = string.Empty;
                            }
                            else
                            {
                                psi.Note = self.ShortText;
                            }                            
                        
                            m_presUser.SetPresence(psi);
                            // The presence client becomes Ready and gets its CurrentUser only when
                            // the user's own item is found.
                            if (m_presClient != null)
                            {
                                m_presClient.CurrentUser = m_presUser;
                                m_presClient.Ready = true;
                                m_presClient.RaiseContactChanged(m_presUser);
                            }
                            break;
                        }
                    }
                }

                CheckLogAllCalls();
            }
            else
            {
                Log("InUcHandler.Initialize: Unable to log in to inUC");
            }
            NonBuddies.Clear();
            return success;
        }        

        /// <summary>
        /// Logout from the UniCorn Platform
        /// </summary>
        public void Logout()
        {
            // A presence still carrying the inactive flag is sent again without it, with the
            // current note, before the IM listener is stopped and the session ends.
            if (self != null && self.AppPresence > 0x40)
            {
                byte state = Convert.ToByte(self.AppPresence - Convert.ToByte(UcPresenceStates.Inactive));
                ElriNia.UcPresenceStates oldState = (ElriNia.UcPresenceStates)(state - 1);
                Log("InUcHandler.Logout: Remove 'inactive' flag for presence state {0}", oldState);
                m_presence.SetPresence(self.UserID, self.TelPresence, state, self.ShortText, (ushort)self.IMPort);
            }
            if (m_imStarted)
            {
                m_presence.StopIMServer();
                m_imStarted = false;
            }
            m_presence.Logout();
            // Assumes Initialize succeeded, because only that creates m_presClient.
            m_presClient.Disable();
            NonBuddies.Clear();
        }

        /// <summary>
        /// Reads a per-port PBX value for self's extension, and a positive integer turns logging of
        /// all calls on. Empty or non-numeric data, or a missing extension, leaves the previous
        /// value. For example, "0" turns it off and "1" turns it on.
        /// </summary>
        public bool CheckLogAllCalls()
        {
            if (self != null && !string.IsNullOrEmpty(self.Extension))
            {
                int port = xpWrapper.GetExtensionPort(self.Extension);
                string data = xpWrapper.GetValue("1502", port, 0, 33);
                if (!string.IsNullOrEmpty(data))
                {
                    int logAllSetting = 0;
                    if (int.TryParse(data, out logAllSetting))
                    {
                        m_logAll = logAllSetting > 0;
                    }
                }
            }

            return m_logAll;
        }

        #endregion
    }
}
