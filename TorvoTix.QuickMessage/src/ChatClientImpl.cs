/*
 * Represents one logged-in user on the chat service and passes that user's traffic through the
 * static ChatService. Outgoing messages and replies are stamped with this client and handed to
 * ChatService. Incoming ones are queued as events on every UDP event source in m_monitors.
 * m_clients tracks the named applications sharing this login, each with its own LastPing.
 * CheckApps prunes applications that stop pinging, and ProcessLogout, which the finalizer also
 * runs, clears the applications and detaches every monitor.
 */
using System;
using System.Collections.Generic;
using System.Net;
using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
	public class ChatClientImpl : MarshalByRefObject, IQMsgClient
	{
		internal QMsgUser				m_user;
		internal DateTime				m_lastPing;
		/// <summary>
		/// UDP event sources this client queues events on; each one is also registered with the
		/// shared ChatService.EventSender.
		/// </summary>
		internal UdpSourceList			m_monitors;
		/// <summary>
		/// Applications registered under this login, matched by case-insensitive name; CheckApps
		/// uses each entry's LastPing to expire it.
		/// </summary>
		internal List<ClientApp>		m_clients;

		/// <summary>
		/// A null user is replaced by a new QMsgUser, so m_user is set once construction completes.
		/// The creating application becomes the first entry in m_clients.
		/// </summary>
		public ChatClientImpl(QMsgUser user, string appName)
		{
			m_user = user;
			if (user == null) m_user = new QMsgUser();
			m_lastPing = System.DateTime.Now;
			m_monitors = new UdpSourceList();
			m_clients = new List<ClientApp>();

			ClientApp app = new ClientApp(appName);
			m_clients.Add(app);
		}

		/// <summary>
		/// Runs the same cleanup as an explicit logout, so surrogates can still be detached when
		/// the object is collected.
		/// </summary>
		~ChatClientImpl()
		{
			ProcessLogout();
		}

		/// <summary>
		/// Gives the remote object a lease of one week so that it
		///	is not released shortly after being created.
		/// </summary>
		/// <returns></returns>
		public override object InitializeLifetimeService()
		{
			System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
			// Lease times can only be changed while the lease is in its Initial state. All three
			// are set to 168 hours, so each remote call renews the lease to a full week.
			if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				lease.InitialLeaseTime = System.TimeSpan.FromHours(168);
				lease.SponsorshipTimeout = System.TimeSpan.FromHours(168);
				lease.RenewOnCallTime = System.TimeSpan.FromHours(168);
			}
			return lease;
		}

		#region internal methods
		internal void AddApp(string appName)
		{
			ClientApp app = FindApp(appName);
			if (app == null)
			{
				app = new ClientApp(appName);
				m_clients.Add(app);
				LogUtil.Log("{0} ChatClient.AddApp({1})", Name, appName);
			}
			else app.LastPing = DateTime.Now;
		}

		/// <summary>
		/// Removes every application whose last ping is more than 270 seconds old, then returns how
		/// many remain. For example, an app last pinged 300 seconds ago is dropped, while one
		/// pinged 200 seconds ago stays.
		/// </summary>
		internal int CheckApps()
		{
			try
			{
				// The loop walks backwards, so RemoveAt does not shift an unvisited entry into the
				// slot just checked.
				for (int i = (m_clients.Count-1); i >= 0; i--)
				{
					TimeSpan elap = DateTime.Now.Subtract(m_clients[i].LastPing);
					if (elap.TotalSeconds > 270)
					{
						LogUtil.Log("{0} ChatClient.CheckApps: Remove orphan app {1}", Name, m_clients[i].AppName);
						m_clients.RemoveAt(i);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("{0} ChatClient.CheckApps Error: {1}", Name, ex.Message);
			}
			return m_clients.Count;
		}

		/// <summary>
		/// Returns the first application whose name matches, ignoring case, or null when none does.
		/// </summary>
		internal ClientApp FindApp(string appName)
		{
			ClientApp app = null;
			foreach (ClientApp c in m_clients)
			{
				if (string.Compare(c.AppName, appName,true) == 0)
				{
					app = c;
					break;
				}
			}
			return app;
		}

		/// <summary>
		/// Returns the number of applications left, and the count is unchanged when no name
		/// matches.
		/// </summary>
		internal int RemoveApp(string appName)
		{
			ClientApp app = FindApp(appName);
			if (app != null)
			{
				LogUtil.Log("{0} ChatClient.RemoveApp({1})", Name, appName);
				m_clients.Remove(app);
			}
			return m_clients.Count;
		}

		/// <summary>
		/// Each pass detaches the first monitor through RemoveSurrogate, which is also what takes
		/// the source off the shared EventSender.
		/// </summary>
		internal void ProcessLogout()
		{
			try
			{
				m_clients.Clear();
				while (m_monitors.Count > 0)
				{	// when logging out we remove all monitors,
					// not just the one associated with this client
					int cnt = m_monitors.Count;
					RemoveSurrogate(m_monitors[0].ID);
					// If the count did not drop, the same monitor would be tried forever, so the
					// loop stops.
					if (cnt == m_monitors.Count)
					{	// unable to remove a monitor, bail out
						// Name reads m_user.Name, so logging is skipped when there is no user.
						if (m_user == null) break;
						LogUtil.Log("{0} ChatClient.ProcessLogout: Unable to remove all surrogates",Name);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				if (m_user != null)
					LogUtil.Log("{0} ChatClient.ProcessLogout Error: {1}",Name, ex.Message);
			}
		}
		#endregion

		#region IQMsgClient Members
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
			get { return m_lastPing; }
		}
		public QMsgList MessageTemplates
		{
			get	{ return ChatService.dataMessage.MessageTemplates;	}
		}

		public virtual void SendMessage(QMsgMessage msg)
		{
			try
			{
				// The sender is always overwritten with this client's user, whatever the caller
				// set. The name list exists only for the log; recipients A and B give "A, B".
				// Exceptions are logged and swallowed, so the caller sees no failure.
				msg.Sender = m_user;

				string nameList = "";
				foreach (QMsgUser r in msg.Recipients)
				{
					if (nameList.Length > 0) nameList += ", ";
					nameList += r.Name;
				}
				LogUtil.Log("{0} ChatClient.SendMessage to [{1}]", Name, nameList);

				ChatService.HandleMsgSend(this, msg);
			}
			catch (Exception ex)
			{
				LogUtil.Log("{0} ChatClient.SendMessage Error: {1}", Name, ex.Message);
			}
		}

		public virtual void SendReply(QMsgMessage original, string reply)
		{
			try
			{
				LogUtil.Log("{0} ChatClient.SendReply to {1}", Name, original.Sender.Name);
				ChatService.HandleReply(this, original, reply);
			}
			catch (Exception ex)
			{
				LogUtil.Log("{0} ChatClient.SendReply Error: {1}", Name, ex.Message);
			}
		}


		/// <summary>
		/// Uses the user's Name as the application name, so only applications registered under that
		/// exact name get their LastPing refreshed.
		/// </summary>
		public virtual void Ping()
		{
			Ping(Name);
		}

		public void Ping(string appName)
		{
			// The client-level timestamp is refreshed before ChatService.HandlePing and regardless
			// of whether appName matches any application.
			m_lastPing = DateTime.Now;
			ChatService.HandlePing(this);
			foreach (ClientApp c in m_clients)
			{
				if (string.Compare(appName, c.AppName, true) == 0)
				{
					c.LastPing = DateTime.Now;
				}
			}
		}

		/// <summary>
		/// An existing source with this id in EventSender is reused, not replaced, so several
		/// clients can share one surrogate. Returns null if anything throws.
		/// </summary>
		public virtual UdpEventSource AddSurrogate(Guid id, IPEndPoint ep)
		{
			try
			{
				UdpEventSource source = ChatService.EventSender.Sources.Find(id);
				if (source == null)
				{
					source = new UdpEventSource(id, ep);
					ChatService.EventSender.AddSource(source);
					LogUtil.Log("{0} ChatClient.AddSurrogate for {1}", Name, source.ToString());
				}
				else
				{
					LogUtil.Log("{0} ChatClient.AddSurrogate {1} already exists", Name, source.ToString());
				}
				// Prevents the same source from being listed twice, which would queue every event
				// twice.
				if (m_monitors.IndexOf(source) < 0)
				{

					m_monitors.Add(source);
				}

				return source;
			}
			catch (Exception ex)
			{
				LogUtil.Log("{0} ChatClient.AddSurrogate Error: {1}", Name, ex.Message);
				LogUtil.Log(ex.ToString());
			}
			return null;
		}

		/// <summary>
		/// Only ids in this client's own monitor list are handled. The source leaves the local list
		/// first, and it is dropped from the shared EventSender only when HasMonitor reports it is
		/// no longer in use.
		/// </summary>
		public virtual void RemoveSurrogate(Guid id)
		{
			UdpEventSource source = m_monitors.Find(id);
			if (source != null)
			{
				try
				{
					m_monitors.Remove(source);
					if (!ChatService.currentService.HasMonitor(source))
					{
						ChatService.EventSender.RemoveSource(source);
					}
					LogUtil.Log("{0} ChatClient.RemoveSurrogate for {1}", Name, source.ToString());
				}
				catch (Exception ex)
				{
					LogUtil.Log("{0} ChatClient.RemoveSurrogate Error for {1}: {2}", Name, source.ToString(), ex.Message);
				}
			}
		}

		/// <summary>
		/// The message is wrapped with a null reply and queued as MsgReceived on every monitor.
		/// With no monitors, it is only logged and is not kept.
		/// </summary>
		public virtual void HandleMsgReceived(QMsgUser sender, QMsgMessage msg)
		{
			try
			{
                MsgArgs args = new MsgArgs(sender, msg, null);

				if (m_monitors.Count == 0)
				{
					LogUtil.Log("{0} ChatClient.HandleMsgReceived:  No monitor for msg from {1}", Name, sender.Name);
				}
				foreach (UdpEventSource source in m_monitors)
				{	// queue message for all monitors
					LogUtil.Log("{0} ChatClient.HandleMsgReceived: Queue message from {1} for {2}", Name, sender.Name, source);
					source.QueueEvent(new QMsgEventArgs(QMsgEventTypes.MsgReceived, args));
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("{0} ChatClient.HandleMsgReceived Error: {1}", Name, ex.Message);
			}
		}

		/// <summary>
		/// Same delivery as HandleMsgReceived, except the args carry the reply text and the event
		/// type is ReplyReceived.
		/// </summary>
		public virtual void HandleReply(QMsgUser sender, QMsgMessage original, string reply)
		{
			try
			{
                MsgArgs args = new MsgArgs(sender, original, reply);
				if (m_monitors.Count == 0)
				{
					LogUtil.Log("{0} ChatClient.HandleReply:  No monitor for reply from {1}", Name, sender.Name);
				}
				foreach (UdpEventSource source in m_monitors)
				{	// queue reply for all monitors
					LogUtil.Log("{0} ChatClient.HandleReply: Queue reply from {1} for {2}", Name, sender.Name, source);
					source.QueueEvent(new QMsgEventArgs(QMsgEventTypes.ReplyReceived, args));
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("{0} ChatClient.HandleReply Error: {1}", Name, ex.Message);
			}
		}

		#endregion
	}
}
