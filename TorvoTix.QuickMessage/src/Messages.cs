/*
 * Holds one user's server-side session. A QMsgClientImpl records the user, the app names logged in
 * under it and the UDP sources ("surrogates") its events go to. Outgoing messages and replies go
 * to the static QMsgServiceImpl, which finds the target's client and calls HandleMsgReceived or
 * HandleReply; these wrap the data in MsgArgs and queue one event per source. Ping refreshes the
 * times the service watchdog uses to expire idle sessions. ProcessLogout drops app entries and
 * detaches surrogates, removing each from the shared sender only when the service no longer
 * monitors it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;

using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
    /// <summary>
    /// Message args passed to client when a message event is dispatched.
    /// </summary>
    [Serializable()]
    public class MsgArgs
    {
        public QMsgUser Sender;
        public QMsgMessage Msg;
        /// <summary>
        /// Null when the event carries a new message; holds the answer text when it carries a reply
        /// to Msg.
        /// </summary>
        public string Reply;

        public MsgArgs(QMsgUser sender, QMsgMessage msg, string reply)
        {
            Sender = sender;
            Msg = msg;
            Reply = reply;
        }
    }

    /// <summary>
    /// One application name logged in under a user, with its own last-ping time; names are matched
    /// case-insensitively.
    /// </summary>
    internal class ClientApp
    {
        internal string AppName;
        internal DateTime LastPing;
        internal ClientApp(string app)
        {
            AppName = app;
            LastPing = DateTime.Now;
        }
    }

    /// <summary>
    /// Client class that remoting interface to message dispatch events.
    /// </summary>
    public class QMsgClientImpl : MarshalByRefObject, IQMsgClient
    {

        public QMsgClientImpl(QMsgUser user, string appName)
        {
            m_user = user;
            // A null user is replaced by a new QMsgUser, so the Name and UniqueID getters always
            // have an object to read.
            if (user == null)
                m_user = new QMsgUser();
            m_lastPing = DateTime.Now;
            m_monitors = new UdpSourceList();
            m_clients = new List<ClientApp>();
            // The app that created the session becomes the first entry of m_clients.
            ClientApp a = new ClientApp(appName);
            m_clients.Add(a);
        }

        ~QMsgClientImpl()
        {
            ProcessLogout(null);
        }

        public override object InitializeLifetimeService()
        {
            System.Runtime.Remoting.Lifetime.ILease lease =
                (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            // Lease times are set only while the lease is still Initial; 168 hours keeps the
            // remote object alive for a week between calls.
            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                lease.InitialLeaseTime = TimeSpan.FromHours(168);
                lease.SponsorshipTimeout = TimeSpan.FromHours(168);
                lease.RenewOnCallTime = TimeSpan.FromHours(168);
            }
            return lease;
        }

        internal void ProcessLogout(string appName)
        {
            try
            {
                // With a name, only the first case-insensitive match is removed, e.g. apps "Desk"
                // and "Phone" with "desk" leaves "Phone"; an unknown, null or empty name clears
                // every entry.
                if (!string.IsNullOrEmpty(appName))
                {
                    ClientApp thisApp = null;
                    foreach (ClientApp c in m_clients)
                    {
                        if (string.Compare(c.AppName, appName, true) == 0)
                        {
                            thisApp = c;
                            break;
                        }
                    }
                    if (thisApp != null)
                        m_clients.Remove(thisApp);
                    else
                        m_clients.Clear();
                }
                else
                    m_clients.Clear();

                // Surrogates are detached whatever apps remain; each pass removes the first entry,
                // and if the count did not drop the loop stops instead of spinning.
                while (m_monitors.Count > 0)
                {
                    int cnt = m_monitors.Count;
                    RemoveSurrogate(m_monitors[0].ID);
                    if (cnt == m_monitors.Count)
                    {
                        if (m_user != null)
                            LogUtil.Log("{0} QMsgClient.ProcessLogout: Unable to remove all surrogates", m_user.Name);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_user != null)
                    LogUtil.Log("{0} QMsgClient.ProcessLogout Error: {1}", m_user.Name, ex.Message);
            }
        }

        public string UniqueID
        {
            get { return m_user.UniqueID; }
        }

        public string Name
        {
            get { return m_user.Name; }
        }

        public QMsgUser User
        {
            get { return m_user; }
        }

        public DateTime LastPingTime
        {
            get { return m_lastPing;}
        }
        public QMsgList MessageTemplates
        {
            // Templates come from the service's shared static data, so every client sees the same
            // list.
            get { return QMsgServiceImpl.dataMessage.MessageTemplates; }
        }

        /// <summary>
        /// Send a message to the specified recipients.
        /// The remote service will queue the event to each of the recipient's client.
        /// </summary>
        public virtual void SendMessage(QMsgMessage msg)
        {
            // Stamps the sender so recipients know who wrote it and QMsgServiceImpl.HandleReply
            // can route an answer back.
            msg.Sender = m_user;
            StringBuilder sb = new StringBuilder();
            // Builds a log list of names, e.g. recipients A and B give "[A, B]".
            foreach (QMsgUser u in msg.Recipients)
            {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(u.Name);
            }
            LogUtil.Log("QMsgClient.SendMessage from {0} to [{1}]", m_user.Name, sb.ToString());

            QMsgServiceImpl.HandleMsgSend(this, msg);

        }

        /// <summary>
        /// Send a reply to a message.
        /// The remote service will queue the event to original sender's client.
        /// </summary>
        public virtual void SendReply(QMsgMessage original, string reply)
        {
            LogUtil.Log("QMsgClient.SendReply from {0} to {1}", m_user.Name, original.Sender.Name);

            QMsgServiceImpl.HandleReply(this, original, reply);
        }

        /// <summary>
        /// Signal that we are alive between logins.
        /// </summary>
        public virtual void Ping()
        {
            // Uses the user name as the app name, matching the entry created when Login(user)
            // passes user.Name.
            Ping(m_user.Name);
        }

        public void Ping(string appName)
        {
            m_lastPing = DateTime.Now;

            // Also re-adds this client to the service's active list if it had been dropped from
            // it.
            QMsgServiceImpl.HandlePing(this);

            // Every entry whose name matches case-insensitively is refreshed; an unknown name
            // updates only m_lastPing.
            foreach (ClientApp c in m_clients)
            {
                if (string.Compare(c.AppName, appName, true) == 0)
                {
                    c.LastPing = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Add an UDP surrogate (i.e., sink).
        /// Events will also be queued to the surrogate.
        /// </summary>
        public virtual 
            UdpEventSource AddSurrogate(Guid id, IPEndPoint ep)
        {
            try
            {
                // Sources are shared: one with this id is reused from the global sender, and a new
                // one is created and registered only when none exists.
                UdpEventSource m = QMsgServiceImpl.EventSender.Sources.Find(id);
                if (m == null)
                {
                    m = new UdpEventSource(id, ep);
                    QMsgServiceImpl.EventSender.AddSource(m);
                    LogUtil.Log("QMsgClient.AddSurrogate for {0}", m.ToString());
                }
                // Adding the same source twice leaves a single entry.
                if (m_monitors.IndexOf(m) < 0)
                    m_monitors.Add(m);
                return m;
            }
            catch (Exception ex)
            {
                LogUtil.Log("QMsgClient.AddSurrogate Error: {0}", ex.Message);
                LogUtil.Log(ex.ToString());
            }
            // Null tells the caller the surrogate could not be added after the error is logged.
            return null;
        }

        /// <summary>
        /// Remove an UDP surrogate.
        /// </summary>
        public virtual void RemoveSurrogate(Guid id)
        {
            UdpEventSource m = m_monitors.Find(id);
            if (m != null)
            {
                // Removing from m_monitors first lets the ProcessLogout loop see the count drop
                // even when the sender keeps the source.
                m_monitors.Remove(m);

                // Check if message server still monitors
                if (!
                    QMsgServiceImpl.currentService.HasMonitor(m))
                    QMsgServiceImpl.EventSender.RemoveSource(m);

                LogUtil.Log("QMsgClient.RemoveSurrogate for {0}", m.ToString());
            }
        }

        public virtual void HandleMsgReceived(QMsgUser sender, QMsgMessage msg)
        {
            MsgArgs a = new MsgArgs(sender, msg, null);

            // With no sources the event is only logged; this method keeps nothing for later
            // delivery.
            if (m_monitors.Count == 0)
                LogUtil.Log("QMsgClient.HandleMsgReceived: No monitor on {0} for msg from {1}", m_user.Name, sender.Name);                    
            
            foreach (UdpEventSource m in m_monitors)
            {
                // Each source gets its own event args object, all wrapping the same MsgArgs.
                m.QueueEvent(new QMsgEventArgs(QMsgEventTypes.MsgReceived, a));
            }
        }

        public virtual void HandleReply(QMsgUser sender, QMsgMessage original, string reply)
        {
            MsgArgs a = new MsgArgs(sender, original, reply);

            if (m_monitors.Count == 0)
                LogUtil.Log("QMsgClient.HandleReply: No monitor on {0} for reply from {1}", m_user.Name, sender.Name);                    
            
            foreach (UdpEventSource m in m_monitors)
            {
                m.QueueEvent(new QMsgEventArgs(QMsgEventTypes.ReplyReceived, a));
            }
        }

        internal QMsgUser               m_user;
        internal DateTime               m_lastPing;
        /// <summary>
        /// UDP sources this client's events are queued to; the same objects may also sit in the
        /// service's list.
        /// </summary>
        internal UdpSourceList          m_monitors;
        /// <summary>
        /// App names logged in under this user; ProcessLogout removes one or all of them.
        /// </summary>
        internal List<ClientApp>        m_clients;
   }
}
