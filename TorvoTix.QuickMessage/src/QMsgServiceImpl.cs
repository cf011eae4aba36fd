/*
 * Runs the message service from static state shared by every instance: defined users, active
 * sessions, templates and service-level UDP monitors. Initialize loads templates, starts a
 * 15-second watchdog and creates the UDP sender, which surrogate and event calls rely on. Login
 * returns a QMsgClientImpl per user; messages and replies are routed between clients by UniqueID,
 * and pings keep sessions alive. The watchdog logs out clients silent over 270 seconds and drops
 * sources whose pending events stay unfetched as long. Login and logout events are broadcast to
 * the service monitors, and template edits are written to an XML file beside the executable.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.IO;
using System.Runtime.Remoting.Lifetime;
using System.Net;
using System.Threading;

using TorvoTix.UdpEvent;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TorvoTix.QuickMessage
{
    /// <summary>
    /// QMsgServiceImpl class is the main entry point for the QuickMessage service.
    /// This class supports remote and local CreateInstance.
    /// </summary>
    public class QMsgServiceImpl : MarshalByRefObject, IQMsgService
    {
        /// <summary>
        /// One sender for the whole process; client-level and service-level surrogates are all
        /// registered on it.
        /// </summary>
        internal static UdpEventSender udpSender;

        public static UdpEventSender EventSender
        {
            get { return udpSender;}
            set { udpSender = value;}
        }

        /// <summary>
        /// Perform at server startup
        /// </summary>
        public static void Initialize()
        {
            // Templates load first; the watchdog then fires every 15000 ms, the first time 15000
            // ms after this call.
            LoadTemplates();

            // Watchdog for cancelled clients
            watchDog = new System.Threading.Timer(new TimerCallback(WatchdogProc), string.Empty, 15000, 15000);
            
            // Set up the UDP sender
            if (udpSender == null)
            {
                // Created only when none was assigned through EventSender, so a host can supply
                // its own sender before calling Initialize.
                udpSender = new UdpEventSender(0);
                udpSender.Initialize();
            }
        }

        public static QMsgUserList GetUserList()
        {
            // Returns the live static list itself, so callers see and can change the shared data.
            return definedUsers;
        }

        public static void HandleMsgSend(IQMsgClient sender, QMsgMessage msg)
        {
            QMsgClientImpl  client;
            // Each recipient is looked up among active clients by UniqueID; one not logged in at
            // that moment is logged and skipped.
            foreach (QMsgUser u in msg.Recipients)
            {
                // The cast relies on every active client being a QMsgClientImpl.
                client = (QMsgClientImpl)currentClients.FindById(u.UniqueID);
                if (client != null)
                    client.HandleMsgReceived(sender.User, msg);
                else
                    LogUtil.Log("QMsgService.HandleMsgSend:  No client found for receiver {0} for msg from {1}", u.Name, sender.Name);
            }
        }

        public static void HandleReply(IQMsgClient sender, QMsgMessage msg, string reply)
        {
            // The reply goes to the original message's sender, set by QMsgClientImpl.SendMessage;
            // a message without one cannot be answered.
            if (msg.Sender != null) 
            {
                QMsgClientImpl client = (QMsgClientImpl)currentClients.FindById(msg.Sender.UniqueID);
                if (client != null)
                    client.HandleReply(sender.User, msg, reply);
                else
                    LogUtil.Log("QMsgService.HandleReply:  No client found for sender {0} on reply from {1}", msg.Sender.Name, sender.Name);
            }
            else
                LogUtil.Log("QMsgService.HandleReply:  No sender on original msg found for reply from {0}", sender.Name);
        }

        public static void HandlePing(IQMsgClient sender)
        {
            // Locked because Login and the watchdog change currentClients from other threads; a
            // client already present is not added again.
            lock (currentClients)
            {
                if (currentClients.IndexOf(sender) < 0)
                    currentClients.Add(sender);
            }
        }

        public static void LoadTemplates()
        {
            try
            {
                string filePath = Path.Combine(baseDir, TEMPLATE_FILE);
                // Without a file, built-in defaults are added to the existing lists; they reach
                // disk only when a later edit calls SaveTemplates.
                if (File.Exists(filePath))
                {
                    // The type is taken from the current dataMessage, and deserializing replaces
                    // the whole object, response list included.
                    XmlSerializer ser = new XmlSerializer(dataMessage.GetType());
                    StreamReader reader = new StreamReader(filePath);
                    dataMessage = (QDataMsg)ser.Deserialize(reader);
                    reader.Close();
                }
                else
                    SetupDefaults();
            }
            catch (System.Exception ex)
            {
                // A missing folder or bad XML leaves dataMessage as it was and is only logged.
                LogUtil.Log("QMsgService.LoadTemplates Error: " + ex.Message);                
            }
        }

        internal static void SetupDefaults()
        {
            // Texts are looked up by key through GetString; each response is both a reply option
            // and a prompt reused by the templates below.
            string sendToMe = GetString("QMSendToMe");
            dataMessage.ResponseList.Add(sendToMe);
            string voicemail = GetString("QMVoiceMail");
            dataMessage.ResponseList.Add(voicemail);
            string takeMsg = GetString("QMTakeMsg");
            dataMessage.ResponseList.Add(takeMsg);
            string park= GetString("QMPark");
            dataMessage.ResponseList.Add(park);
            string ok= GetString("QMOK");
            dataMessage.ResponseList.Add(ok);
            string onMyWay = GetString("QMOnMyWay");
            dataMessage.ResponseList.Add(onMyWay);
            // This text is not added as a response; it becomes the first template's text, and the
            // variable is then reused for each later template.
            string onPhone = GetString("QMOnPhone");

            // The first template offers four prompts; the rest offer the OK response, some also
            // the on-my-way one.
            QMsgMessage msg = new QMsgMessage();
            msg.Text = onPhone;
            msg.Prompts.Add(sendToMe);
            msg.Prompts.Add(voicemail);
            msg.Prompts.Add(takeMsg);
            msg.Prompts.Add(park);
            dataMessage.MessageTemplates.Add(msg);

            onPhone = GetString("QMSomeoneCalled");
            msg = new QMsgMessage(onPhone);
            msg.Prompts.Add(ok);
            dataMessage.MessageTemplates.Add(msg);

            onPhone = GetString("QMPleaseCallBack");
            msg = new QMsgMessage(onPhone);
            msg.Prompts.Add(ok);
            dataMessage.MessageTemplates.Add(msg);

            onPhone = GetString("QMParkedAt");
            msg = new QMsgMessage(onPhone);
            msg.Prompts.Add(ok);
            dataMessage.MessageTemplates.Add(msg);

            onPhone = GetString("QMSomeonToSeeYou");
            msg = new QMsgMessage(onPhone);
            msg.Prompts.Add(ok);
            msg.Prompts.Add(onMyWay);
            dataMessage.MessageTemplates.Add(msg);

            onPhone= GetString("QMLookingForYou");
            msg = new QMsgMessage(onPhone);
            msg.Prompts.Add(ok);
            dataMessage.MessageTemplates.Add(msg);

            onPhone = GetString("QMLateForMeeting");
            msg = new QMsgMessage(onPhone);
            msg.Prompts.Add(ok);
            msg.Prompts.Add(onMyWay);
            dataMessage.MessageTemplates.Add(msg);

        }

        public static void SaveTemplates()
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(dataMessage.GetType());
                // Writes the file beside the executable; a failure is logged and the in-memory
                // data stays unchanged.
                StreamWriter writer = new StreamWriter(baseDir + "\\" + TEMPLATE_FILE);
                ser.Serialize(writer, dataMessage);
                writer.Flush();
                writer.Close();
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("QMsgService.SaveTemplates Error: " + ex.Message);                
            }
        }

        public static string GetString(string key) 
        {
            return Constants.Strings.GetString(key);
        }

        internal static void WatchdogProc(object state)
        {
            try
            {
                // Clean up orphan clients
                QMsgClientList removeList = new QMsgClientList();
                // Stale clients are only collected here, because Logout removes from
                // currentClients, which cannot change while being enumerated.
                lock (currentClients)
                {
                    foreach (IQMsgClient c in currentClients)
                    {
                        TimeSpan t = DateTime.Now.Subtract(c.LastPingTime);
                        // A client pinging at least every 270 seconds stays; with the 15-second
                        // timer a silent one goes within about 285 seconds.
                        if (t.TotalSeconds > 270)
                            removeList.Add(c);
                    }
                }

                foreach (IQMsgClient c in removeList)
                {
                    // With a service instance, a full Logout broadcasts the event and detaches the
                    // client's surrogates; without one, the client is only dropped from the list.
                    if (currentService != null)
                    {
                        LogUtil.Log("QMsgService.Watchdog: Logout client {0} with last ping of {1}", c.Name, c.LastPingTime.ToLongTimeString());
                        currentService.Logout(c.User);
                        // Logout has normally removed it already, so the membership is checked
                        // before removing again.
                        if (currentClients.IndexOf(c) >= 0)
                            currentClients.Remove(c);
                    }
                    else
                    {			
                        LogUtil.Log("QMsgService.Watchdog: Removing client {0}", c.Name);
                        currentClients.Remove(c);
                    }
                }
                removeList.Clear();

                // Clean up stale monitors
                UdpSourceList removeSrc = null;
                lock (m_monitors)
                {
                    foreach (UdpEventSource m in m_monitors)
                    {
                        // Only sources holding undelivered events are judged: one goes when its
                        // last fetch is over 270 seconds old or it reports itself orphaned.
                        if (m.IsEventPending)
                        {
                            TimeSpan t = DateTime.Now.Subtract(m.LastFetchTime);
                            if (t.TotalSeconds > 270 || m.IsOrphan)
                            {
                                if (removeSrc == null)
                                    removeSrc = new UdpSourceList();
                                removeSrc.Add(m);
                            }
                        }
                    }
                }

                if (removeSrc != null)
                {
                    foreach (UdpEventSource m in removeSrc)
                    {
                        lock (m_monitors)
                        {
                            // Each source leaves the service list under the lock, then the shared
                            // sender outside it.
                            m_monitors.Remove(m);
                        }
                        udpSender.RemoveSource(m);
                        LogUtil.Log("QMsgService.Watchdog Remove orphan monitor {0} with last fetch time of {1} and event count = {2}", m.ToString(), m.LastFetchTime.ToLongTimeString(), m.PendingCount);
                    }
                    removeSrc.Clear();
                }
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("QMsgService.WatchdogProc Error: " + ex.Message);
            }
        }
        public QMsgServiceImpl()
        {
            // The first instance becomes currentService, which clients and the watchdog use for
            // HasMonitor and Logout; later instances do not replace it.
            if (currentService == null)
                currentService = this;
        }

        ~QMsgServiceImpl()
        {
            try
            {
                // Only the registered instance clears the reference, so the next constructed
                // instance can take its place.
                if (this == currentService)
                    currentService = null;
            }
            catch {}
        }

        internal bool HasMonitor(UdpEventSource mon)
        {
            // Checks only the service-level list, not any client's surrogates.
            return (m_monitors.IndexOf(mon) >= 0) ;
        }

        public override object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == LeaseState.Initial)
            {
                lease.InitialLeaseTime = TimeSpan.FromHours(168);
                lease.SponsorshipTimeout = TimeSpan.FromHours(168);
                lease.RenewOnCallTime = TimeSpan.FromHours(168);
            }

            return lease;
        }

        /// <summary>
        /// Return the list of defined users.
        /// </summary>
        public QMsgUserList AllUsers
        {
            get { return definedUsers;}
        }

        /// <summary>
        /// Return the message templates cache.
        /// </summary>
        public QMsgList MessageTemplates
        {
            get { return  dataMessage.MessageTemplates;}
            set { dataMessage.MessageTemplates = value;}
        }

        /// <summary>
        /// Return the list of currently logged in users.
        /// </summary>
        public QMsgUserList ActiveUsers
        {
            get 
            { 
                QMsgUserList aList = new QMsgUserList();
                // Built fresh on every call from the users held by the active clients.
                foreach (IQMsgClient c in currentClients)
                    aList.Add(c.User);
                return aList;
            }
        }

        /// <summary>
        /// Return the response templates cache.
        /// </summary>
        public StringCollection Responses
        {
            get { return dataMessage.ResponseList; }
            set 
            { 
                // Replacing the response list saves all template data to disk at once.
                dataMessage.ResponseList = value;
                SaveTemplates();
            }
        }

        /// <summary>
        /// Return the list of currently inactive users.
        /// </summary>
        public QMsgUserList InactiveUsers
        {
            get
            {
                QMsgUserList allUsers = new QMsgUserList();
                foreach (QMsgUser u in definedUsers)
                {
                    // A defined user counts as inactive when no active client has the same
                    // UniqueID.
                    if (currentClients.FindById(u.UniqueID) == null)
                        allUsers.Add(u);
                }
                return allUsers;
            }
        }

        /// <summary>
        /// Add a message to the template cache.
        /// </summary>
        public void AddTemplate(QMsgMessage msg)
        {
            // Goes through UpdateTemplate, so a template whose UniqueID already exists is
            // overwritten rather than duplicated.
            UpdateTemplate(msg);
        }

        /// <summary>
        /// Remove a message from the template cache.
        /// </summary>
        public void RemoveTemplate(QMsgMessage msg)
        {
            dataMessage.MessageTemplates.Remove(msg.UniqueID);
            SaveTemplates();
        }

        /// <summary>
        /// Update a message in the template cache if it exists.
        /// </summary>
        public void UpdateTemplate(QMsgMessage msg)
        {
            QMsgMessage m  = dataMessage.MessageTemplates.FindById(msg.UniqueID);
            if (m == null) 
            {
                dataMessage.MessageTemplates.Add(msg);
            }
            else
            {
                // An existing template is edited in place: its text is copied and its prompts
                // replaced wholesale, keeping the stored object and its UniqueID.
                m.Text = msg.Text;
                m.Prompts.Clear();
                foreach (string s in msg.Prompts)
                    m.Prompts.Add(s);
            }
            SaveTemplates();
        }

        /// <summary>
        /// Add a user to the defined users list.
        /// </summary>
        public void AddUser(QMsgUser user)
        {
            // A user whose UniqueID is already defined is ignored.
            if (definedUsers.FindById(user.UniqueID) == null)
            {
                definedUsers.Add(user);
            }
        }

        /// <summary>
        /// Remove a user from the defined users list.
        /// </summary>
        public void RemoveUser(QMsgUser user)
        {
            definedUsers.Remove(user.UniqueID);
        }

        /// <summary>
        /// Update the user in the defined users list if it exists.
        /// </summary>
        public void UpdateUser(QMsgUser user)
        {
            QMsgUser u = definedUsers.FindById(user.UniqueID);
            if (u == null)
            {
                definedUsers.Add(user);
            }
            else
            {
                // Only Name and Description are copied; other fields of the stored user keep their
                // values.
                u.Name = user.Name;
                u.Description = user.Description;
            }
        }

        /// <summary>
        /// Login a defined user and return a client interface object.
        /// </summary>
        public IQMsgClient Login(QMsgUser user)
        {
            return Login(user, user.Name);
        }

        public IQMsgClient Login(QMsgUser user, string appName)
        {
            // One session per user: a second login with the same UniqueID reuses it and pings it
            // under the user name, so a different appName is not added to its app list.
            IQMsgClient client = currentClients.FindById(user.UniqueID);
            if (client == null)
            {
                // Verify that the user is in the defined user list
                QMsgUser u = definedUsers.FindById(user.UniqueID);
                // A user missing from definedUsers gets null back, with nothing logged.
                if (u != null)
                {
                    // The caller's user object is stored in the session, not the matching entry
                    // from definedUsers.
                    client = new QMsgClientImpl(user, appName);
                    lock (currentClients)
                    {
                        currentClients.Add(client);
                    }
                    LogUtil.Log("QMsgService.Login: Add Client {0}", client.Name);
                    try
                    {
                        QMsgEventArgs evt = new QMsgEventArgs(QMsgEventTypes.UserLogin, user);
                        // A broadcast failure is swallowed so the login still returns its client.
                        QueueEvent(evt);
                    }
                    catch {}
                }
            }
            else
            {
                LogUtil.Log("QMsgService.Login: Client Exists for user {0}", user.Name);
                client.Ping();
            }
            return client;
        }

        public void Logout(QMsgUser user)
        {
            Logout(user, user.Name);
        }
        public void Logout(QMsgUser user, string appName)
        {
            // Found before removal so its per-app cleanup can run after it leaves the active list.
            QMsgClientImpl client = currentClients.FindById(user.UniqueID) as QMsgClientImpl;
            try
            {
                QMsgEventArgs evt = new QMsgEventArgs(QMsgEventTypes.UserLogout, user);
                // The logout event is broadcast even when the user had no active session.
                QueueEvent(evt);
            }
            catch {}         
            
            lock (currentClients)
            {
                // The whole session leaves the active list even when appName names one of several
                // apps; ProcessLogout then removes only that app entry.
                currentClients.Remove(user.UniqueID);
            }

            if (client != null)
                client.ProcessLogout(appName);

            LogUtil.Log("QMsgService.Logout: Remove Client {0}", user.Name);
        }

        public UdpEventSource AddSurrogate(Guid id, IPEndPoint ep)
        {
            // Works like QMsgClientImpl.AddSurrogate and reuses a registered source with this id,
            // so one source can sit in both lists.
            UdpEventSource m = udpSender.Sources.Find(id);
            if (m == null)
            {
                m = new UdpEventSource(id, ep);
                udpSender.AddSource(m);			
                LogUtil.Log("QMsgService.AddSurrogate for {0}", m.ToString());
            }
            lock (m_monitors)
            {
                if (m_monitors.IndexOf(m) < 0)
                    m_monitors.Add(m);
            }
            return m;
        }

        public void RemoveSurrogate(Guid id)
        {
            UdpEventSource m;
            lock (m_monitors)
            {
                // Lookup and removal share one lock, so two callers cannot both take the same
                // source out.
                m = m_monitors.Find(id);
                if (m != null)
                    m_monitors.Remove(m);
            }
            if (m != null)
            {
                udpSender.RemoveSource(m);
                LogUtil.Log("QMsgService.RemoveSurrogate for {0}", m.ToString());
            }
        }

        public virtual bool SendNotify(Guid id, IPEndPoint receiver)
        {
            // When no sender exists yet, runs the full Initialize, including template loading and
            // starting the watchdog.
            if (udpSender == null)
                Initialize();

            LogUtil.Log("Send Event Notify to " + receiver.ToString());

            bool done = false;
            try
            {
                done = udpSender.SendNotify(id, receiver);   
            }
            catch (Exception ex)
            {
                LogUtil.Log("QMsgService.SendNotify Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
            
            // False both when the sender reports failure and when it throws.
            return done;
        }

        internal void QueueEvent(QMsgEventArgs evt) 
        {
            List<UdpEventSource> removeList = null;
            // A source that throws while queuing is collected and dropped after the loop, since
            // m_monitors cannot change during the foreach.
            lock (m_monitors)
            {
                foreach (UdpEventSource m in m_monitors)
                {
                    try
                    {
                        m.QueueEvent(evt);
                    }
                    catch (Exception)
                    {
                        // This monitor id has problems;
                        if (removeList == null)
                            removeList = new List<UdpEventSource>();
                        removeList.Add(m);
                    }
                }
            }
            
            if (removeList != null)
            {
                for (int i=0; i < removeList.Count; i++)
                {
                    // Each removal takes the lock briefly; removal from the shared sender happens
                    // outside it.
                    lock (m_monitors)
                    {
                        m_monitors.Remove(removeList[i]);
                    }
                    EventSender.RemoveSource(removeList[i]);
                }
            }

        }

        internal static QMsgUserList     definedUsers = new QMsgUserList();
        /// <summary>
        /// Active sessions matched by user UniqueID; writers lock the list object itself.
        /// </summary>
        internal static QMsgClientList   currentClients = new QMsgClientList();        
        internal static QDataMsg         dataMessage = new QDataMsg();
        internal const  string           TEMPLATE_FILE   = "MsgTemplates.xml";        
        /// <summary>
        /// The executable's startup folder, where the template file is read and written.
        /// </summary>
        static string baseDir = Application.StartupPath;
        /// <summary>
        /// Kept in a static field so the timer stays referenced while the process runs.
        /// </summary>
        private static System.Threading.Timer watchDog = null;

        // Since this object is created via new, we set the following reference 
        // in case the remote manager needs to handle client logout
        internal static QMsgServiceImpl  currentService = null; 

        /// <summary>
        /// Service-level sources that receive login and logout broadcasts; accessed under a lock on
        /// the list itself.
        /// </summary>
        internal static UdpSourceList m_monitors = new UdpSourceList();

     }
}
