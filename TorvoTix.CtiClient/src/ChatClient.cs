/*
 * Runs one-to-one instant-message chats for the phone client over a QuickMessage-style service: it
 * logs the user in, listens for incoming messages, replies and user login/logout events, and opens
 * one chat window per other party. A chat starts with an invite message carrying Accept/Reject
 * prompts; the accepting reply on either side opens a database session for the conversation, and
 * ended non-empty sessions move into a trimmed history list. Incoming events can arrive off the UI
 * thread and are marshalled onto the main form before any window is touched. A one-minute timer
 * pings the service to keep the login alive. Suspend/Resume and Release tear down and rebuild the
 * listener, handlers and timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using SoundUtilities;
using TorvoTix.UdpEvent;
using TorvoTix.QuickMessage;
using ChatDB;
using CtiClientCommon;
using CtiClientCommon.Properties;

namespace TorvoTix.CtiClient
{
    public class ChatClient
    {
        /// <summary>
        /// Event source for incoming messages, replies and user presence; null until login succeeds
        /// in the service constructor or Resume, and set back to null by Release.
        /// </summary>
        internal QMsgListener listener 
            = null;

        /// <summary>
        /// Host client; supplies the main form used for dialogs and thread marshalling, the contact
        /// directory, settings and the event receiver the listener is built on.
        /// </summary>
        internal CtiClient m_CtiClient 
            = null; 

        internal IQMsgService m_server 
            = null;

        /// <summary>
        /// Logged-in message client; a null value means not logged in, which is what IsActive
        /// reports and what Login checks before asking the server again.
        /// </summary>
        internal IQMsgClient m_QMsgClient 
            = null;

        internal QMsgUser m_user
            = null;

        /// <summary>
        /// Online users, replaced by the server's snapshot on login and then kept current by
        /// UserLoggedIn/UserLoggedOut; Release swaps in an empty list so lookups fail while
        /// suspended.
        /// </summary>
        internal QMsgUserList users
            = null;

        /// <summary>
        /// The four handler delegates are kept in fields so Release can detach exactly the
        /// delegates that were attached to the listener.
        /// </summary>
        internal MessageReceivedEvent msgRecvHandler
            = null;

        internal MessageReplyEvent msgReplyHandler
            = null;

        internal QMUserLoggedInEvent userLoginHandler
            = null;

        internal QMUserLoggedOutEvent userLogoutHandler
            = null;

        /// <summary>
        /// Keep-alive timer that calls OnTimer every 60000 ms (one minute); it raises Elapsed on a
        /// thread-pool thread, not the UI thread.
        /// </summary>
        internal System.Timers.Timer aTimer
            = null;

        /// <summary>
        /// Open chat windows, one per other party; StartChat adds a window and SessionFormClosing
        /// removes it, and IsAvailable refuses new chats once it reaches MAX_CHAT.
        /// </summary>
        internal List<IfrmSSChat> m_sessions
            = new List<IfrmSSChat>();

        /// <summary>
        /// Set first thing in Release so a second Release, from Suspend and then the finalizer,
        /// returns at once; Resume clears it after rebuilding the listener.
        /// </summary>
        internal bool released
            = false;

        /// <summary>
        /// Database sessions for chats that have been accepted and not yet ended, looked up by the
        /// other party's name through FindChatSession.
        /// </summary>
        internal List<ChatSession> m_currentChats
            = new List<ChatSession>();

        /// <summary>
        /// Ended sessions, loaded from the database at startup and appended to by EndChat;
        /// TrimHistory deletes from the front of this list.
        /// </summary>
        internal List<ChatSession> m_history
            = new List<ChatSession>();

        /// <summary>
        /// Chime and history-limit options; replaced wholesale by UpdateSettings.
        /// </summary>
        internal IMSettings m_settings
           = new IMSettings();

        private const string NEW_TEXT_WAVE = "NewTextMessage.wav";

        internal ChatSql m_db 
            = null;

        public event QMUserLoggedInEvent IMUserLoggedIn;

        public event QMUserLoggedOutEvent IMUserLoggedOut;

        internal frmChat2 f;

        #region Public Members

        /// <summary>
        /// Message texts equal to these marker strings are control messages, told apart by exact
        /// comparison in OnMessageReceived and never stored as chat text; CHAT_ACCEPT and
        /// CHAT_REJECT are the reply prompts attached to an invite.
        /// </summary>
        public const string CHAT_INVITE = "{3A16057C-50B0-4D31-8A7C-8D5E19D0A3DA}";
        public const string CHAT_END = "{EB5413D6-B0D3-4A5B-A002-DC6649E9FE66}";
        public const string CHAT_ACTIVITY = "{B247B160-A4B8-422F-B212-1567AC8BB804}";
        public const string CHAT_IDLE = "{6A549DB2-BF10-4775-B713-884C39268B4D}";
        public const string CHAT_ACCEPT = "Accept";
        public const string CHAT_REJECT = "Reject";
        /// <summary>
        /// MAX_CHAT caps open windows in IsAvailable and also sets the cascade cycle for window
        /// positions in StartChat; MAX_SESSIONS is the history cap used when no limit is
        /// configured.
        /// </summary>
        private const int MAX_CHAT = 8;
        private const int MAX_SESSIONS = 1000;
        private const string DB_NAME = "ChatHistory.db";

        public QMsgUserList QMsgUsers
        {
            get
            {
                return users;
            }
        }
        public QMsgListener MessageListener
        {
            get
            {
                return listener;
            }
        }


        /// <summary>
        /// Logs in through the given server and, only when login succeeds, wires up the listener,
        /// handlers and keep-alive timer; the history database is opened either way, so past chats
        /// stay readable without a login.
        /// </summary>
        public ChatClient( CtiClient client, IQMsgService server, QMsgUser user )
        {

            m_CtiClient = client;
            m_server = server;
            m_user = user;

            if (Login())
            { 
                // When the user's display name is empty or just repeats the Name (looked up as a
                // phone number), it is replaced by the matching contact's name, or cleared if no
                // contact matches.
                if (string.IsNullOrEmpty(m_user.UserName) || m_user.Name.Equals(m_user.UserName))
                {
                    TorvoTix.Directory.ContactItem contact = m_CtiClient.FindContactByPhone(m_user.Name);
                    if (contact != null)
                    {
                        m_user.UserName = contact.Name.ToString();
                    }
                    else
                        m_user.UserName = string.Empty;
                }

                m_QMsgClient.Ping();

                // The listener adopts the host listener's polled mode at creation; OnTimer later
                // switches it to polled if the host listener changes to polled afterwards.
                listener = new QMsgListener(m_CtiClient.EvtReceiver); 
                if (m_CtiClient.m_listener != null)
                {
                    listener.Polled = m_CtiClient.m_listener.Polled;
                }
                // Monitor must follow Login because it needs the live message client; the handlers
                // are attached before MonitorUsers so user events raised from then on reach
                // UserLoggedIn and UserLoggedOut.
                listener.Monitor(m_QMsgClient);
                userLoginHandler = new QMUserLoggedInEvent(UserLoggedIn);
                userLogoutHandler = new QMUserLoggedOutEvent(UserLoggedOut);
                msgRecvHandler = new MessageReceivedEvent(OnMessageReceived);
                msgReplyHandler = new MessageReplyEvent(OnReplyReceived);
                listener.MsgReceived += msgRecvHandler;
                listener.ReplyReceived += msgReplyHandler;
                listener.UserLoggedIn += userLoginHandler;
                listener.UserLoggedOut += userLogoutHandler;
                listener.MonitorUsers(m_server);
                // Taken after MonitorUsers so logins reported after this point update the same
                // list through UserLoggedIn and UserLoggedOut.
                users = m_server.ActiveUsers; // gets the current list of QuickMessage users, all are online;

                aTimer = new System.Timers.Timer();
                aTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimer);
                aTimer.Interval = 60000;
                aTimer.Enabled = true;

                m_QMsgClient.Ping();
            }

            OpenHistory();
        }

        /// <summary>
        /// Chat over the InUC handler's peer-to-peer IM: the handler is the message client, its
        /// signed-in buddies are the online users, and its events stand for the chat service's.
        /// </summary>
        public ChatClient(CtiClient client, InUcHandler handler)
        {
            m_CtiClient = client;
            m_user = handler.ChatUser;
            m_QMsgClient = handler;
            // In this mode no listener or keep-alive timer is created and m_server stays null; the
            // handler's own events drive the same message and presence methods as the service
            // path.
            users = handler.ActiveUsers;
            handler.MsgReceived += OnMessageReceived;
            handler.ReplyReceived += OnReplyReceived;
            handler.ImUserLoggedIn += UserLoggedIn;
            handler.ImUserLoggedOut += UserLoggedOut;
            OpenHistory();
        }

        /// <summary>
        /// Opens or creates the history database in the working folder and loads all stored
        /// sessions; on failure m_db stays null, and every history and storage path then skips the
        /// database or returns empty lists.
        /// </summary>
        private void OpenHistory()
        {
            // open/create history database
            try
            {
                string dbName = Path.Combine(LogUtil.WorkingFolder, DB_NAME);
                m_db = new ChatSql(dbName);
                m_history = m_db.FetchAllSessions(false);
            }
            catch(Exception ex)
            {
                LogUtil.Log("ChatClient:  Open/Create database error: {0}", ex.Message);
            }
        }

        #endregion //Public Members

        #region Construction and Destruction

        /// <summary>
        /// Releases the listener and timer if Suspend or an explicit Release has not already done
        /// so.
        /// </summary>
        ~ChatClient()
        {
            if (!released)
                Release();
        }

        #endregion //Construction and Destruction

        #region Public Interface

        public bool IsActive
        {
            get
            {
                return m_QMsgClient != null;
            }
        }

        public IQMsgService Server
        {
            get
            {
                return m_server;
            }
            set
            {
                m_server = value;
            }
        }

        public QMsgUser User
        {
            get
            {
                return m_user;
            }
            set
            {
                m_user = value;
            }
        }

        /// <summary>
        /// True only while fewer than MAX_CHAT (8) windows are open and the name is in the current
        /// online list; with 8 windows open every name is reported unavailable.
        /// </summary>
        public bool IsAvailable( string name )
        {
            bool bAvail = false;

            if (m_sessions.Count < MAX_CHAT)
            {
                QMsgUser user = users.Find(name);
                bAvail = (user != null);
            }

            return bAvail;
        }

        /// <summary>
        /// Asks the server for a message client only when none is held, so repeated calls after
        /// success just report true; any exception is logged and reported as false.
        /// </summary>
        public bool Login()
        {
            bool bOk = false;

            try
            {
                if (m_QMsgClient == null)
                {
                    LogUtil.Log("ChatClient.Login for " + m_user.Name);
                    m_QMsgClient = m_server.Login(m_user);
                }
                bOk = (m_QMsgClient != null);
                if (bOk)
                {
                    LogUtil.Log("ChatClient.Login Succeeded");
                }
                else
                {
                    LogUtil.Log("ChatClient.Login failed");
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("ChatClient.Login Error: {0}", ex.Message);
            }

            return bOk;
        }

        /// <summary>
        /// Tears down the listener and timer, then drops the client so IsActive turns false and the
        /// next Resume performs a fresh server login.
        /// </summary>
        public void Suspend()
        {
            try
            {
                if (!released)
                    Release();
                m_QMsgClient = null;
            }
            catch (Exception ex)
            {
                LogUtil.Log("ChatClient Suspend Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns early when still logged in; otherwise rebuilds the listener, handlers and timer
        /// if Release cleared them, then logs in again and restarts monitoring and pinging.
        /// </summary>
        public void Resume()
        {
            try
            {
                if (IsActive)
                {
                    LogUtil.Log("ChatClient.Resume:  Chat already logged in");
                    return;
                }

                // A listener that survived, without Release having run, is reused as is; only a
                // released or missing listener is rebuilt.
                if (released || listener == null)
                {
                    userLoginHandler = new QMUserLoggedInEvent(UserLoggedIn);
                    userLogoutHandler = new QMUserLoggedOutEvent(UserLoggedOut);
                    msgRecvHandler = new MessageReceivedEvent(OnMessageReceived);
                    msgReplyHandler = new MessageReplyEvent(OnReplyReceived);
                    listener = new QMsgListener(m_CtiClient.EvtReceiver);
                    listener.MsgReceived += msgRecvHandler;
                    listener.ReplyReceived += msgReplyHandler;
                    listener.UserLoggedIn += userLoginHandler;
                    listener.UserLoggedOut += userLogoutHandler;
                    listener.MonitorUsers(m_server);
                    aTimer = new System.Timers.Timer();
                    aTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimer);
                    aTimer.Interval = 60000;
                    aTimer.Enabled = true;

                    released = false;
                }

                // Monitoring is started only after a successful login because Monitor needs the
                // new client; if login fails the rebuilt listener and the already enabled timer
                // stay in place, and OnTimer does nothing while the client is null.
                if (Login())
                {
                    m_QMsgClient.Ping();
                    listener.Monitor(m_QMsgClient);
                    listener.MonitorUsers(m_server);
                    users = m_server.ActiveUsers; // gets the current list of QuickMessage users, all are online;
                    aTimer.Start();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("ChatClient Resume Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Stops and disposes the timer, detaches the four handlers and releases the listener; any
        /// exception, including one from a listener that is already null, is swallowed so teardown
        /// from the finalizer cannot throw.
        /// </summary>
        public void Release()
        {
            if (released)
                return;

            released = true;
            try
            {
                // Replacing the user list makes IsAvailable, StartChat and SendMessage(name, text)
                // find nobody until the next login refills it.
                users = new QMsgUserList();

                if (aTimer != null)
                {
                    aTimer.Stop();
                    aTimer.Dispose();
                }

                listener.MsgReceived -= msgRecvHandler;
                listener.ReplyReceived -= msgReplyHandler;
                listener.UserLoggedIn -= userLoginHandler;
                listener.UserLoggedOut -= userLogoutHandler;
                listener.Release();
                listener = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets the user pick a partner from the filtered online list and starts an inviting chat
        /// with the choice; cancelling the dialog or choosing an empty name starts nothing.
        /// </summary>
        public bool StartChat()
        {
            bool bOk = false;

            try
            {
                // Refreshing descriptions before filtering gives users in the picker their
                // directory names.
                SyncDirectory();
                frmImChoose choose = new frmImChoose();
                QMsgUserList filteredUsers = FilterUsers();
                choose.QMsgUsers = filteredUsers;
                if ((choose.ShowDialog(m_CtiClient.MainForm) == DialogResult.OK)
                    && (!string.IsNullOrEmpty(choose.User)))
                {
                    StartChat(choose.User);
                }
                choose.Dispose();
            }
            catch (Exception ex)
            {
                LogUtil.Log("ChatClient.StartChat Error: {0}", ex.Message);
            }

            return bOk;
        }

        public bool StartChat( string name )
        {
            return StartChat(name, true);
        }

        /// <summary>
        /// Opens or reuses the chat window for a named online user; with invite true this side is
        /// asking and sends an invite, with invite false this side has accepted an incoming invite
        /// and the chat is marked accepted at once.
        /// </summary>
        public bool StartChat(string name, bool invite)
        {
            bool bSuccess = false;

            try
            {
                // A name not in the online list returns false without opening anything.
                QMsgUser user = users.Find(name);
                if (user != null)
                {

                    // Windows are matched by the other party's Name; a match that is already
                    // disposed does not count, so a fresh window is created for that name.
                    foreach (IfrmSSChat form in m_sessions)
                    {
                        if (form.OtherParty.Name.Equals(name))
                        {
                            if (((Form)form).IsDisposed)
                            {
                                LogUtil.Log("ChatClient.StartChat:  Old window is disposed for {0}", name);
                                break; // this form is being removed, we can start a new session
                            }

                            bSuccess = true;
                            LogUtil.Log("ChatClient.StartChat:  Activate existing window for {0}", name);
                            ((Form)form).Activate();
                            // Reusing a window while accepting an invite still marks the chat
                            // accepted, but no new database session is created on this path.
                            if (!invite)
                            {
                                form.ChatAccepted();
                            }
                            break;
                        }
                    }

                    if (!bSuccess)
                    {
                        // The invite carries Accept and Reject prompts; the other side's answer
                        // arrives in OnReplyReceived, which marks the window accepted or declined.
                        if (invite)
                        {
                            LogUtil.Log("ChatClient.StartChat:  Send invite to {0}", name);
                            QMsgMessage msg = new QMsgMessage(CHAT_INVITE);
                            msg.Prompts.Add(CHAT_ACCEPT);
                            msg.Prompts.Add(CHAT_REJECT);
                            msg.Sender = m_QMsgClient.User;
                            msg.Recipients.Add(user);
                            m_QMsgClient.SendMessage(msg);
                        }

                        // need windows user name for 'Me' when logging chat

                        // make sure user has user name of contact
                        TorvoTix.Directory.ContactItem item = null;
                        // The other party's display name is filled from the directory the same way
                        // as for the local user in the constructor, so history and windows show a
                        // name rather than a bare number.
                        if (string.IsNullOrEmpty(user.UserName) || user.Name.Equals(user.UserName))
                        {
                            item = m_CtiClient.FindContactByPhone(user.Name);
                            if (item != null)
                            {
                                user.UserName = item.Name.ToString();
                            }
                            else
                                user.UserName = string.Empty;
                        }

                        if (string.IsNullOrEmpty(m_user.UserName))
                        {
                            item = m_CtiClient.FindContactByPhone(m_user.Name);
                            if (item != null)
                            {
                                m_user.UserName = item.Name.ToString();
                            }
                        }

                        frmChat2 form = new frmChat2(true);
                        form.Chat = this;
                        form.CtiClient = m_CtiClient;
                        form.OtherParty = user;

                        // With profile images allowed, a stored photo for the name is decoded into
                        // an image; with no photo manager or no photo the built-in default profile
                        // picture is used.
                        if(m_CtiClient.AllowProfileImages)
                        {
                            Image img = null;

                            if ( m_CtiClient.PhotoMgr != null && m_CtiClient.PhotoMgr.HasPhoto( name ) )
                            {
                              byte[] imageData = m_CtiClient.PhotoMgr.GetPhotoData( name );
                              MemoryStream ms = new MemoryStream( imageData );
                              img = System.Drawing.Image.FromStream( ms );
                            }							

                            if( img == null )
                              img = Resources.DefaultProfile;

                            form.OtherPartyImage = img;
                        }

                        // The closing handler is what ends the chat, notifies the other party and
                        // removes the window from m_sessions.
                        form.FormClosing += new FormClosingEventHandler(this.SessionFormClosing);
                        m_sessions.Add(form);
                        // Only the accepting side creates its database session here; the inviting
                        // side creates its own when the Accept reply arrives. Either way the
                        // session's originator is the other party's name, which is what
                        // FindChatSession matches on.
                        if (!invite && (m_db != null))
                        {
                            ChatSession session = new ChatSession(0, user.Name);
                            session.AddParticipant(ToChatParticipant(user));
                            session.AddParticipant(ToChatParticipant(m_user));
                            if (m_db.CreateSession(session) > 0)
                            {
                                m_currentChats.Add(session);
                            }
                        }

                        LogUtil.Log("ChatClient.StartChat:  Show chat window with {0}", name);
                        // shift position for each new session
                        int offset = m_sessions.IndexOf(form);
                        offset = (offset + 1) % MAX_CHAT;
                        Point pos = new Point(50, 50);
                        pos.X *= offset;
                        pos.Y *= offset;
                        // Offsets are relative to the top-left of the screen holding the main
                        // form, so windows open on the same monitor as the application.
                        Point currLoc = Screen.FromControl(m_CtiClient.MainForm).Bounds.Location;
                        pos = new Point(currLoc.X + pos.X, currLoc.Y + pos.Y);
                        form.Location = pos;

                        form.Show();
                        if (!invite)
                        {
                            form.ChatAccepted();
                        }
                        bSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("ChatClient.StartChat Error: {0}", ex.Message);
            }

            return bSuccess;
        }

        /// <summary>
        /// Ends the chat for the closing window and removes it from m_sessions; a window not in the
        /// list is only logged. In both cases its location and size are saved as the defaults for
        /// chat windows.
        /// </summary>
        void SessionFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                IfrmSSChat form = sender as IfrmSSChat;

                if (m_sessions.Contains(form))
                {
                    EndChat(form.OtherParty);
                    LogUtil.Log("ChatClient.SessionFormClosing:  Remove session for window {0}", ((Form)form).Text);
                    m_sessions.Remove(form);
                }
                else
                {
                    LogUtil.Log("ChatClient.SessionFormClosing:  No session for window {0}", ((Form)form).Text);
                }
                m_CtiClient.currentSettings.InstantMsgSettings.Location = new Point(((Form)form).Location.X, ((Form)form).Location.Y);
                m_CtiClient.currentSettings.InstantMsgSettings.Size = new Size(((Form)form).Size.Width, ((Form)form).Size.Height);

            }

            catch (Exception ex)
            {
                LogUtil.Log("ChatClient.SessionFormClosing Error: {0}", ex.Message);
            }
        }

  
        /// <summary>
        /// Sends the end marker when logged in, then closes the database session: an empty session
        /// is deleted, otherwise it is stamped with the end time, moved into the history list and
        /// the history is trimmed. With no current session for the user, only the end message is
        /// sent.
        /// </summary>
        public void EndChat(QMsgUser user)
        {
            QMsgMessage msg = new QMsgMessage(CHAT_END);
            msg.Sender = m_user;
            msg.Recipients.Add(user);
            LogUtil.Log("ChatClient.EndChat with {0}", user.Name);
            if (m_QMsgClient != null)
                m_QMsgClient.SendMessage(msg);

            if (m_db != null)
            {
                ChatSession session = FindChatSession(user);
                if (session == null)
                {
                    LogUtil.Log("ChatClient.EndChat:  No current session for {0}", user.Name);
                    return;
                }

                m_currentChats.Remove(session);
                if (session.Messages.Count == 0)
                {
                    LogUtil.Log("ChatClient.EndChat:  Delete empty session from database");
                    m_db.DeleteSession(session);
                }
                else
                {
                    session.SessionEnd = DateTime.Now;
                    m_db.EndSession(session);
                    m_history.Add(session);
                    TrimHistory();
                }
            }
        }

        /// <summary>
        /// Logs out on the server and drops the client so IsActive becomes false; the listener and
        /// timer are left in place.
        /// </summary>
        public void Logout()
        {
            LogUtil.Log("ChatClient.Logout");
            m_server.Logout(m_user);
            m_QMsgClient = null;
        }

        public void SendActivityMessage(QMsgUser user)
        {
            SendMessage(user, CHAT_ACTIVITY);
        }

        public void SendIdleMessage(QMsgUser user)
        {
            SendMessage(user, CHAT_IDLE);
        }

        public void SendMessage(string name, string text)
        {
            QMsgUser user = users.Find(name);
            if (user != null)
            {
                SendMessage(user, text);
            }
        }

        /// <summary>
        /// Sends text to one user with no reply expected, then stores it in the open database
        /// session for that user. Activity and idle markers are sent but never stored, and nothing
        /// is stored before a session exists, such as while an invite is still unanswered.
        /// </summary>
        public void SendMessage(QMsgUser user, string text)
        {
            try
            {
                QMsgMessage msg = new QMsgMessage(text);
                msg.Sender = m_user;
                msg.IgnoreResponse = true;
                msg.Recipients.Add(user);
                LogUtil.Log("ChatClient.SendMessage to {0}", user.Name);
                m_QMsgClient.SendMessage(msg);
                if ((m_db != null) && !text.Equals(CHAT_ACTIVITY) && !text.Equals(CHAT_IDLE))
                {
                    ChatSession session = FindChatSession(user);
                    if (session != null)
                    {
                        ChatMessage chatmsg = ToChatMessage(msg);
                        m_db.CreateMessage(session, chatmsg);
                    }
                }
            }
            catch ( Exception ex )
            {
                LogUtil.Log("ChatClient.SendMessage Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Applies new options, trims history at once in case the limit dropped, and pushes the
        /// settings into every open chat window of the concrete window type.
        /// </summary>
        public void UpdateSettings(IMSettings settings)
        {
            m_settings = settings;
            TrimHistory();
            foreach (IfrmSSChat form in m_sessions)
            {
                if (form is frmChat2)
                {
                    ((frmChat2)form).settings = settings;
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread; pings to keep the login alive and switches the listener to
        /// polled mode once the host listener is polled. It never switches back from polled.
        /// </summary>
        public void OnTimer(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (m_QMsgClient != null)
                {
                    m_QMsgClient.Ping();
                    if ((listener != null) && (m_CtiClient.m_listener != null))
                    {
                        if (m_CtiClient.m_listener.Polled && !listener.Polled)
                        {
                            LogUtil.Log("ChatClient.OnTimer:  Switch listener to polled");
                            listener.Polled = true;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                LogUtil.Log("ChatClient.Ping Error: {0}", ex.Message);
            }
        }


        #endregion Public Interface

        #region local event handler

        // reply handling
        private void OnReplyReceived( QMsgUser sender, QMsgMessage original, string reply )
        {
            // Replies can arrive on a non-UI thread; the method re-invokes itself on the main
            // form's thread with the same arguments and returns, so the window code below always
            // runs on the UI thread.
            if ( m_CtiClient.MainForm.InvokeRequired )
            {
                m_CtiClient.MainForm.Invoke( 
                    new MessageReplyEvent( this.OnReplyReceived ), new Object[]{ sender, original, reply } );
                return;
            }
            try
            {
                bool bHandled = false;
                // On Accept the first window whose other party has the sender's name is marked
                // accepted and its database session is created; a reply with no matching window is
                // only logged.
                if ( reply.Equals( CHAT_ACCEPT ) )
                {
                    LogUtil.Log("ChatClient.OnReplyReceived:  Accept from {0}", sender.Name);
                    foreach ( IfrmSSChat form in m_sessions )
                    {
                        if (form.OtherParty.Name.Equals(sender.Name))
                        {
                            ((Form)form).Activate();
                            form.ChatAccepted();
                            if (m_db != null)
                            {
                                ChatSession session = new ChatSession(0, sender.Name);
                                session.AddParticipant(ToChatParticipant(sender));
                                session.AddParticipant(ToChatParticipant(m_user));
                                if (m_db.CreateSession(session) > 0)
                                {
                                    m_currentChats.Add(session);
                                }
                            }
                            bHandled = true;
                            break;
                        }
                    }
                    if (!bHandled)
                    {
                        LogUtil.Log("ChatClient.OnReplyReceived:  No chat window found for accept from {0}", sender.Name);
                    }
                }
                else if ( reply.Equals( CHAT_REJECT ) )
                {
                    // Reject marks the matching window declined and creates no database session.
                    LogUtil.Log("ChatClient.OnReplyReceived:  Reject from {0}", sender.Name);
                    foreach (IfrmSSChat form in m_sessions)
                    {
                        if (form.OtherParty.Name.Equals(sender.Name))
                        {
                            ((Form)form).Activate();
                            form.ChatDeclined();
                            bHandled = true;
                            break;
                        }
                    }
                    if (!bHandled)
                    {
                        LogUtil.Log("ChatClient.OnReplyReceived:  No chat window found for reject from {0}", sender.Name);
                    }
                }
                else
                {
                    LogUtil.Log("ChatClient.OnReplyReceived:  Unexpected reply {0} from {1}", reply, sender.UserName);
                }

            }
            catch ( Exception ex )
            {
                LogUtil.Log("ChatClient.OnReplyReceived Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Asks the user about an incoming invite and replies Accept or Reject; when the invite
        /// dialog is turned off the result stays OK, so invites are accepted automatically.
        /// </summary>
        private void HandleInvite( QMsgMessage msg )
        {
            DialogResult result = DialogResult.OK;
            string prompt = msg.Sender.Name;
            
            if (m_settings.ChimeOnInvite)
            {
                PlayWave(NEW_TEXT_WAVE);
            }

            if (m_CtiClient.currentSettings.InstantMsgSettings.ShowInvite)
            {
                frmInvite invite = new frmInvite();
                if (m_CtiClient.MainForm != null)
                {
                    invite.Icon = m_CtiClient.MainForm.Icon;
                    invite.ShowInTaskbar = true;
                }

                // The prompt shows number and display name: a sender named 2001 whose display name
                // is empty gets the directory name, giving "2001/Front Desk"; with no directory
                // match it stays "2001". A real display name is used directly.
                if (string.IsNullOrEmpty(msg.Sender.UserName) || msg.Sender.Name.Equals(msg.Sender.UserName))
                {
                    TorvoTix.Directory.ContactItem contact = m_CtiClient.FindContactByPhone(msg.Sender.Name);
                    if (contact != null)
                    {
                        prompt = string.Format("{0}/{1}", msg.Sender.Name, contact.Name.ToString());
                    }
                }
                else
                {
                    prompt = string.Format("{0}/{1}", msg.Sender.Name, msg.Sender.UserName);
                }
                string text = string.Empty;

                text = Constants.Strings.Format(Constants.Strings.GetString("ChatInvite"), prompt);

                invite.Prompt = text;

                invite.SetTypeB();

                // Places the dialog in the bottom-right corner of the primary monitor's maximized
                // area, 12 pixels in from the right edge, and keeps it on top.
                invite.Top = SystemInformation.PrimaryMonitorMaximizedWindowSize.Height - invite.Height;
                invite.Left = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width - invite.Width - 12;
                invite.TopMost = true;
                result = invite.ShowDialog(m_CtiClient.MainForm);
            }

            // Accepting opens the local window in accepted mode, which also creates the local
            // database session.
            if (result == DialogResult.OK)
            {
                LogUtil.Log("ChatClient.HandleInvite:  Send Accept to {0}", prompt);
                m_QMsgClient.SendReply( msg, CHAT_ACCEPT );
                StartChat( msg.Sender.Name, false );
            }
            else
            {
                LogUtil.Log("ChatClient.HandleInvite:  Send reject to {0}", prompt);
                m_QMsgClient.SendReply( msg, CHAT_REJECT );
            }
        }

        /// <summary>
        /// Dispatches an incoming message by its text after marshalling to the UI thread: invite,
        /// end, activity and idle markers are control messages, and anything else is chat text for
        /// the sender's window.
        /// </summary>
        private void OnMessageReceived( QMsgUser sender, QMsgMessage msg )
        {
            if ( m_CtiClient.MainForm.InvokeRequired )
            {
                m_CtiClient.MainForm.Invoke( 
                   new MessageReceivedEvent( this.OnMessageReceived ), new Object[] { sender, msg } );
                return;
            }

            try
            {
                if ( string.Compare( msg.Text, CHAT_INVITE ) == 0 )
                {
                    LogUtil.Log("ChatClient.OnMessageReceived:  Invite from {0}", sender.Name);
                    HandleInvite( msg );
                }
                else if (string.Compare(msg.Text, CHAT_END) == 0)
                {
                    foreach (IfrmSSChat form in m_sessions)
                    {
                        // Incoming messages find their window by the sender's UniqueID, whereas
                        // StartChat and OnReplyReceived match by Name.
                        if (form.OtherParty.UniqueID.Equals(sender.UniqueID))
                        {
                            LogUtil.Log("ChatClient.OnMessageReceived: End Chat with {0}", sender.Name);
                            form.ChatEnd();
                            break;
                        }
                    }
                }
                else if (string.Compare(msg.Text, CHAT_ACTIVITY) == 0)
                {
                    foreach (IfrmSSChat form in m_sessions)
                    {
                        if (form.OtherParty.UniqueID.Equals(sender.UniqueID))
                        {
                            LogUtil.Log("ChatClient.OnMessageReceived: Remote activity {0}", sender.Name);
                            form.RemoteActive(sender);
                            break;
                        }
                    }
                }
                else if (string.Compare(msg.Text, CHAT_IDLE) == 0)
                {
                    foreach (IfrmSSChat form in m_sessions)
                    {
                        if (form.OtherParty.UniqueID.Equals(sender.UniqueID))
                        {
                            LogUtil.Log("ChatClient.OnMessageReceived: remote idle {0}", sender.Name);
                            form.RemoteIdle(sender);
                            break;
                        }
                    }
                }
                else
                {
                    // Chat text is shown, chimed and stored only when a window for the sender is
                    // open; with no window the message is dropped without being stored.
                    foreach( IfrmSSChat form in m_sessions )
                    {
                        if ( form.OtherParty.UniqueID.Equals( sender.UniqueID ) )
                        {
                            LogUtil.Log("ChatClient.OnMessageReceived:  Message from {0}", sender.Name);
                            form.ReceiveMessage( msg );
                            if (m_settings.ChimeOnMessage)
                            {
                                PlayWave(NEW_TEXT_WAVE);
                            }
                            // Stored with IsInbound set so the history can tell received lines
                            // from those sent through SendMessage.
                            if(m_db != null)
                            {
                                ChatSession session = FindChatSession(sender);
                                if (session != null)
                                {
                                    ChatMessage chatmsg = ToChatMessage(msg);
                                    chatmsg.IsInbound = true;
                                    m_db.CreateMessage(session, chatmsg);
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                LogUtil.Log("ChatClient.OnMessageReceived Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Adds the user unless one with the same UniqueID is already listed, then raises
        /// IMUserLoggedIn whether or not the list changed.
        /// </summary>
        public void UserLoggedIn( QMsgUser user )
        {
            LogUtil.Log("ChatClient.UserLoggedIn {0}", user.Name);
            QMsgUser matchUser = users.FindById(user.UniqueID);
            if (matchUser == null)
                users.Add(user);

            if (IMUserLoggedIn != null)
            {
                IMUserLoggedIn(user);
            }
        }

        /// <summary>
        /// Removes the listed user with the same UniqueID, if any, then raises IMUserLoggedOut in
        /// every case.
        /// </summary>
        public void UserLoggedOut( QMsgUser user )
        {
            LogUtil.Log("ChatClient.UserLoggedIn {0}", user.Name);
            QMsgUser matchUser = users.FindById(user.UniqueID);
            if (matchUser != null)
            {
                int i = users.IndexOf(user.UniqueID);
                users.RemoveAt(i);
            }
            if (IMUserLoggedOut != null)
            {
                IMUserLoggedOut(user);
            }
        }

        #endregion local event handler

        #region helpers

        // sync directory with online users, fill in missing values
        internal void SyncDirectory()
        {
            // For each online user whose Name matches a contact's phone, the contact's name
            // becomes the user's description when it is empty or differs ignoring case, and the
            // change is sent to the server when one is available.
            TorvoTix.Directory.ContactList contacts = m_CtiClient.Contacts;
            for (int i = 0; i < users.Count; i++)
            {
                // Errors are caught per user, so one bad entry is logged and the loop continues
                // with the rest.
                try
                {
                    QMsgUser user = users[i];
                    TorvoTix.Directory.ContactItem contact = contacts.FindByPhone(user.Name);
                    if (contact != null)
                    {
                        string userDescription = contact.Name.ToString();
                        bool bUpdate = false;
                        if (string.IsNullOrEmpty(user.Description))
                        {
                            bUpdate = true;
                        }
                        else if (string.Compare(user.Description, userDescription, true) != 0)
                        {
                            bUpdate = true;
                        }
                        if (bUpdate)
                        {
                            user.Description = userDescription;
                            if (m_CtiClient.QuickMessageServer != null)
                            {
                                m_CtiClient.QuickMessageServer.UpdateUser(user);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("ChatClient.SyncDirectory Error: {0}", ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Builds the picker list: the user on this client's own device number is skipped, and a
        /// user is kept only if a directory contact has that number and the contact's presence is
        /// not Unavailable. Users with no contact are left out.
        /// </summary>
        internal QMsgUserList FilterUsers()
        {
            QMsgUserList list = new QMsgUserList();
            TorvoTix.Directory.ContactList contacts = m_CtiClient.Contacts;
            for (int i = 0; i < users.Count; i++)
            {
                try
                {
                    QMsgUser user = users[i];
                    if (m_CtiClient.CurrentDevice.Number.Equals(user.Name))
                        continue;

                    TorvoTix.Directory.ContactItem contact = contacts.FindByPhone(user.Name);
                    if (contact != null)
                    {
                        if (m_CtiClient.GetPresenceState(contact) != PresenceCommon.PresenceStates.Unavailable)
                        {
                            list.Add(user);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("ChatClient.FilterUsers Error: {0}", ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }

            return list;
        }

        /// <summary>
        /// Closes every open chat window; a copy of the list is iterated because each close runs
        /// SessionFormClosing, which removes the window from m_sessions.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                foreach (IfrmSSChat form in new List<IfrmSSChat>(m_sessions))
                {
                    ((Form)form).Close();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("ChatClient.OnMessageReceived Error: {0}", ex.Message);
            }
        }

        #endregion helpers

        #region History
        /// <summary>
        /// Returns stored sessions whose originator is the given party's name, or an empty list
        /// when the database did not open.
        /// </summary>
        public List<ChatSession> FetchSessions(QMsgUser otherParty)
        {
            List<ChatDB.ChatSession> sessions = null;
            if (m_db == null)
                sessions = new List<ChatDB.ChatSession>();
            else
                sessions = m_db.FetchSessionsByOriginator(otherParty.Name);

            return sessions;
        }

        public List<ChatMessage> FetchMessages(ChatSession session)
        {
            List<ChatDB.ChatMessage> messages = null;
            if (m_db == null)
                messages = new List<ChatDB.ChatMessage>();
            else
                messages = m_db.FetchMessages(session);

            return messages;
        }

        #endregion

        #region database helpers
        /// <summary>
        /// Returns the first active session whose originator equals the user's Name, or null;
        /// callers treat null as nothing to store or end.
        /// </summary>
        internal ChatSession FindChatSession(QMsgUser user)
        {
            ChatSession session = null;

            for (int i = 0; i < m_currentChats.Count; i++)
            {
                if (m_currentChats[i].Originator.Equals(user.Name))
                {
                    session = m_currentChats[i];
                    break;
                }
            }

            return session;
        }

        internal ChatParticipant ToChatParticipant(QMsgUser user)
        {
            ChatParticipant participant = new ChatParticipant(user.Name);
            
            return participant;
        }

        /// <summary>
        /// Builds a storable message with id 0 from the sender's and recipients' names only.
        /// </summary>
        internal ChatMessage ToChatMessage(QMsgMessage msg)
        {
            ChatMessage message = new ChatMessage(0, msg.Sender.Name, msg.Text);
            foreach (QMsgUser user in msg.Recipients)
            {
                message.Recipients.Add(ToChatParticipant(user));
            }
            return message;
        }

        internal QMsgUser ToQMsgUser(ChatParticipant party)
        {
            QMsgUser user = new QMsgUser();
            user.Name = party.Party;
            return user;
        }

        /// <summary>
        /// Rebuilds a message from stored history; the users created here carry only a Name.
        /// </summary>
        internal QMsgMessage ToQMsgMessage(ChatMessage msg)
        {
            QMsgMessage message = new QMsgMessage(msg.Message);
            QMsgUser user = new QMsgUser();
            user.Name = msg.Sender;
            message.Sender = user;
            foreach (ChatParticipant participant in msg.Recipients)
            {
                message.Recipients.Add(ToQMsgUser(participant));
            }
            return message;
        }

        /// <summary>
        /// Deletes sessions from the front of the history list, and from the database, until at
        /// most maxhist remain, returning how many were removed; nothing is trimmed when the
        /// database is not open.
        /// </summary>
        internal int TrimHistory()
        {
            int removed = 0;
            int maxhist;

            if (m_settings.LimitHistory)
            {
                maxhist = m_settings.MaxHistory;
            }
            else
            {
                // With no history limit set, maxhist falls to MAX_SESSIONS, the built-in cap; a
                // non-positive MaxHistory with LimitHistory on empties the list.
                maxhist = MAX_SESSIONS;
            }

            if (m_db != null)
            {
                // With a limit of 5 and 7 entries, the first two entries are deleted and the
                // method returns 2.
                while(m_history.Count > maxhist)
                {
                    LogUtil.Log("ChatClient.TrimHistory:  Remove session {0} from database", m_history[0]);
                    m_db.DeleteSession(m_history[0]);
                    removed++;
                    m_history.RemoveAt(0);
                }
            }
            return removed;
        }

        #endregion database helpers

        #region private methods

        /// <summary>
        /// Plays an embedded sound whose resource name is the assembly name plus ".embedded." plus
        /// the file name, so assembly X and NewTextMessage.wav give
        /// "X.embedded.NewTextMessage.wav"; a missing resource or any playback error is ignored.
        /// </summary>
        internal void PlayWave( string fileName)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string waveName = assembly.GetName().Name;
                waveName += ".embedded.";
                waveName += fileName;
                Stream s = assembly.GetManifestResourceStream(waveName);
                // The whole resource is read into a byte array sized from the stream length and
                // handed to the player in one piece.
                byte[] wave = new byte[s.Length];
                s.Read(wave, 0, Convert.ToInt32(s.Length));
                SoundPlayer.Play(wave);

            }
            catch
            {/* sound not critical */}
        }

        #endregion private methods
    }
}
