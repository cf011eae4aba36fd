/*
 * Runs a shared messaging hub through static state. It keeps the defined users, the logged-in
 * clients, message templates with canned responses, and a list of UDP event sources that receive
 * queued login and logout events. Instance members implement IQMsgService and all read and write
 * the same static lists, so every instance sees the same data. Call Initialize first: it starts
 * the 15-second watchdog, which logs out silent clients and drops stale monitors, and it creates
 * the UDP sender if none was set. The first ChatService constructed becomes currentService, which
 * the watchdog uses to log clients out.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Net;
using System.Xml.Serialization;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;

using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
	public class ChatService : MarshalByRefObject, IQMsgService
	{
		#region Private Data
		/// <summary>
		/// Users allowed to log in; Login rejects any id not found here.
		/// </summary>
		internal static QMsgUserList		definedUsers = new QMsgUserList();
		/// <summary>
		/// Logged-in clients, matched by user id; message delivery, replies and the active and
		/// inactive user views all read from this list.
		/// </summary>
		internal static QMsgClientList		currentClients = new QMsgClientList();
		internal static UdpEventSender		udpSender = null;
		/// <summary>
		/// Holds the message templates and the response strings served by MessageTemplates and
		/// Responses.
		/// </summary>
		internal static QDataMsg			dataMessage = new QDataMsg();
		private	static string baseDir = Application.StartupPath;
		private static System.Threading.Timer watchDog = null;
		/// <summary>
		/// The instance the watchdog calls Logout on; while it is null, stale clients are removed
		/// without logout events.
		/// </summary>
		internal static ChatService		currentService = null;
		/// <summary>
		/// Event sources that QueueEvent feeds and the watchdog prunes; AddSurrogate adds to it and
		/// RemoveSurrogate removes from it.
		/// </summary>
		internal static UdpSourceList m_monitors = new UdpSourceList();
		#endregion

		public static UdpEventSender EventSender
		{
			get { return udpSender; }
			set { udpSender = value; }
		}
		#region Operations

		public static void Initialize()
		{
			// Each call creates a new timer that first fires 15 seconds after the call and then
			// every 15 seconds.
			watchDog = new System.Threading.Timer(new TimerCallback(WatchdogProc), string.Empty, 15*1000, 15*1000);
			if( udpSender == null )
			{
				udpSender = new UdpEventSender(0);
				udpSender.Initialize();
			}
		}

		public static QMsgUserList GetUserList()
		{
			return definedUsers;
		}

		public static void HandleMsgSend(IQMsgClient sender, QMsgMessage msg)
		{			
			foreach(QMsgUser user in msg.Recipients)
			{
				// Each recipient is matched to a logged-in client by UniqueID; recipients who are
				// not logged in are logged and skipped, and the rest still receive the message.
				ChatClientImpl	res = (ChatClientImpl)currentClients.FindById(user.UniqueID);
				if( res != null )
				{		
					// Deliver message
					res.HandleMsgReceived(sender.User, msg);
				}
				else
				{
                    LogUtil.Log("ChatService.HandleMsgSend: No client found for receiver {0} for msg from {1}", user.Name, sender.Name);
				}
			}
		}

		public static void HandleReply(IQMsgClient sender, QMsgMessage msg, string reply)
		{
			if( msg.Sender != null )
			{
				// The reply goes back to the client of the original message's sender, not to the
				// client passed in as sender.
				ChatClientImpl res = (ChatClientImpl)currentClients.FindById(msg.Sender.UniqueID);
				if( res != null )
				{		
					// Deliver reply
					res.HandleReply(sender.User, msg, reply);
				}
				else
				{
                    LogUtil.Log("ChatService.HandleReply: No client found for sender {0} on reply from {1}", msg.Sender.Name, sender.Name);
				}
			}
			else
			{
                LogUtil.Log("ChatService.HandleReply: No sender on original msg found for reply from {0}", sender.Name);
			}
		}

		public static void HandlePing(IQMsgClient sender)
		{
			lock(currentClients)
			{
				// A pinging client that is not in the list, for example one the watchdog removed,
				// is added back.
				if( currentClients.IndexOf(sender) < 0 )
				{
					currentClients.Add(sender);
				}
			}
		}

		public static string GetString(string key)
		{
			return Constants.Strings.GetString(key);
		}
		#endregion

		internal static void WatchdogProc(object state)
		{
			try
			{
				TimeSpan diff;

				// Stale clients are gathered while the lock is held and logged out only after the
				// foreach ends, so the list is not changed while it is being enumerated.
				QMsgClientList removers = new QMsgClientList();
				lock(currentClients)
				{
					foreach(IQMsgClient cli in currentClients)
					{
						DateTime now = DateTime.Now;
						diff = now.Subtract(cli.LastPingTime);
						// A client whose last ping is 271 seconds old is removed; at 270 seconds
						// it is kept.
						if( diff.TotalSeconds > 270 )
						{
							removers.Add(cli);
						}
					}
				}
				foreach(IQMsgClient rem in removers)
				{
					// A full Logout queues a UserLogout event and removes the client; the later
					// Remove is skipped when the client is already gone.
					if( currentService != null )
					{
						LogUtil.Log("ChatService.Watchdog: Logout client {0} with last ping of {1}", rem.Name, rem.LastPingTime.ToLongTimeString());
						currentService.Logout(rem.User);
						if( currentClients.IndexOf(rem) >= 0 )
						{
							currentClients.Remove(rem);
						}
					}
					else
					{
						LogUtil.Log("ChatService.Watchdog: Remove client {0}", rem.Name);
						currentClients.Remove(rem);
					}
				}
				removers.Clear();

				// Cleanup event monitors with outstanding events not retrieved in 4.5 minutes
				lock(m_monitors)
				{
					UdpSourceList map = null;
					foreach(UdpEventSource mon in m_monitors)
					{
						// A monitor is dropped only if it has unfetched events and either its last
						// fetch is more than 270 seconds old or it is marked orphan; idle monitors
						// with nothing pending stay.
						if( mon.IsEventPending )
						{
							diff = DateTime.Now.Subtract(mon.LastFetchTime);
							if( diff.TotalSeconds > 270 || mon.IsOrphan )
							{
								if( map == null )
								{
									map = new UdpSourceList();
								}
								map.Add(mon);
							}
						}
					}
					if( map != null )
					{
						foreach(UdpEventSource del in map)
						{
							lock(m_monitors)
							{
								m_monitors.Remove(del);
							}
							// Removing the source from the sender as well stops further events
							// from going to that endpoint.
							udpSender.RemoveSource(del);
							LogUtil.Log("ChatService.Watchdog Remove orphan monitor {0} with last fetch time of {1} and event count = {2}", del.ToString(), del.LastFetchTime.ToLongTimeString(), del.PendingCount);
						}
						map.Clear();
					}
				}

			}
			catch(Exception ex)
			{
				LogUtil.Log("ChatService.WatchdogProc Error: " + ex.Message);
			}
		}

		#region Constructors

		public ChatService()
		{
			// Only the first instance is kept; later instances still work but are not used by the
			// watchdog.
			if( currentService == null )
			{
				currentService = this;
			}
		}

		~ChatService()
		{
			try
			{
				// Clears the static reference only when it points to this instance.
				if( this == currentService )
				{
					currentService = null;
				}
			}
			catch {}
		}
		#endregion

		#region Private Methods
		internal bool HasMonitor(UdpEventSource mon)
		{
			return m_monitors.IndexOf(mon) >= 0;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Configure this single instance of the remoted object to
		/// never time out.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			System.Runtime.Remoting.Lifetime.ILease lease =
				(System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();

			if (lease.CurrentState ==
				System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				// 168 hours is one week; lease times can only be set while the lease is in its
				// Initial state.
				lease.InitialLeaseTime    = TimeSpan.FromHours(168);
				lease.SponsorshipTimeout  = TimeSpan.FromHours(168);
				lease.RenewOnCallTime     = TimeSpan.FromHours(168);
			}

			return lease;
		}
		#endregion

		#region IQMsgService Implementation

		public QMsgUserList AllUsers
		{
			get 
			{
				return definedUsers;
			}
		}

		public QMsgList MessageTemplates
		{
			get 
			{
				return dataMessage.MessageTemplates;
			}
			set 
			{
				dataMessage.MessageTemplates = value;
			}
		}

		public QMsgUserList ActiveUsers
		{
			get 
			{
				// Returns a new list built from the clients at the time of the call, so later
				// logins and logouts do not change it.
				QMsgUserList users = new QMsgUserList();
				foreach(IQMsgClient cli in currentClients)
				{
					users.Add(cli.User);
				}
				return users;
			}
		}

		public StringCollection Responses
		{
			get 
			{
				return dataMessage.ResponseList;
			}
			set 
			{
				dataMessage.ResponseList = value;
			}
		}

		public QMsgUserList InactiveUsers
		{
			get 
			{
				QMsgUserList users = new QMsgUserList();
				foreach(QMsgUser user in definedUsers)
				{
					// A defined user counts as inactive when no current client has that user's
					// UniqueID.
					if( currentClients.FindById(user.UniqueID) == null )
					{
						users.Add(user);
					}
				}
				return users;
			}
		}

		public void AddTemplate(QMsgMessage msg)
		{
			// Goes through UpdateTemplate, so adding a template whose UniqueID already exists
			// updates that template instead of adding a second one.
			UpdateTemplate(msg);
		}

		public void RemoveTemplate(QMsgMessage msg)
		{
			// Yes, message equality handled with UniqueID
			dataMessage.MessageTemplates.Remove(msg.UniqueID);
		}

		public void UpdateTemplate(QMsgMessage msg)
		{
			// An existing template is changed in place, replacing its text and prompts, so anyone
			// holding a reference to it sees the new values.
			QMsgMessage orig = dataMessage.MessageTemplates.FindById(msg.UniqueID);
			if( orig == null )
			{
				dataMessage.MessageTemplates.Add(msg);
			}
			else
			{
				orig.Text = msg.Text;
				orig.Prompts.Clear();
				foreach(string prompt in msg.Prompts)
				{
					orig.Prompts.Add(prompt);
				}
			}
		}


		public void AddUser(QMsgUser user)
		{
			// A user whose id is already defined is ignored without any log entry.
			if( definedUsers.FindById(user.UniqueID) == null )
			{
				LogUtil.Log("ChatService.AddUser({0})", user.Name);
				definedUsers.Add(user);
			}
		}

		public void RemoveUser(QMsgUser user)
		{
			LogUtil.Log("ChatService.RemoveUser({0})", user.Name);
			// The definition is removed first, and a user who is still logged in is then logged
			// out with a UserLogout event.
			definedUsers.Remove(user.UniqueID);
			IQMsgClient log = currentClients.FindById(user.UniqueID);
			if( log != null )
			{
				LogUtil.Log("ChatService.RemoveUser: Force logout of {0}", user.Name);
				Logout(user);
			}
		}

		public void UpdateUser(QMsgUser user)
		{
			QMsgUser orig = definedUsers.FindById(user.UniqueID);
			LogUtil.Log("ChatService.UpdateUser({0})", user.Name);
			// Adds the user if no one has this id; otherwise only Name and Description are copied,
			// and the stored user keeps its other fields.
			if( orig == null )
			{
				definedUsers.Add(user);
			}
			else
			{
				orig.Name = user.Name;
				orig.Description = user.Description;
			}
		}

		public IQMsgClient Login(QMsgUser user)
		{
			// The user's Name serves as the application name.
			return Login(user, user.Name);
		}

		public IQMsgClient Login(QMsgUser user, string appName)
		{
			// When the user already has a client, the application is added to it and the client is
			// pinged instead of creating a second client.
			IQMsgClient client = currentClients.FindById(user.UniqueID);
			if( client == null )
			{
				//Check to make sure the user is defined
				QMsgUser def = definedUsers.FindById(user.UniqueID);
				// Undefined users get no client, and the method then returns null.
				if( def != null )
				{
					LogUtil.Log("ChatService.Login({0})", user.Name);
					client = new ChatClientImpl(user, appName);
					lock(currentClients)
					{
						currentClients.Add(client);
					}
					try
					{
						QMsgEventArgs args = new QMsgEventArgs(QMsgEventTypes.UserLogin, user);
						// Failures while queueing the login event are ignored, so the login still
						// succeeds.
						QueueEvent(args);
					}
					catch {}
				}
				else
				{
                    LogUtil.Log("ChatService.Login: No defined user found for {0} with id {1}", user.Name, user.UniqueID);
				}
			}
			else
			{
				LogUtil.Log("ChatService.Login: Client Exists for user {0}", user.Name);
				((ChatClientImpl)client).AddApp(appName);
				client.Ping(appName);
			}

			return client;
		}

		public void Logout(QMsgUser user)
		{
			// The UserLogout event is queued even when the user has no client, and removal from
			// the list comes before the client's ProcessLogout runs.
			ChatClientImpl client = currentClients.FindById(user.UniqueID) as ChatClientImpl;
			try
			{
				QMsgEventArgs args = new QMsgEventArgs(QMsgEventTypes.UserLogout, user);
				QueueEvent(args);
			}

			catch {}
			lock(currentClients)
			{
				currentClients.Remove(user.UniqueID);
			}
			if( client != null )
			{
				client.ProcessLogout();
			}

			LogUtil.Log("ChatService.Logout({0})", user.Name);
		}

		/// <summary>
		/// Signs out one application of the user; the user stays logged in while another of its
		/// applications is.
		/// </summary>
		public void Logout(QMsgUser user, string appName)
		{
			ChatClientImpl client = currentClients.FindById(user.UniqueID) as ChatClientImpl;
			// If no client is found, this falls through to a full Logout, which still queues a
			// logout event.
			if( client != null && client.RemoveApp(appName) > 0 )
			{
				return;
			}
			Logout(user);
		}

		public UdpEventSource AddSurrogate(Guid id, IPEndPoint ep)
		{
			// Reuses the sender's source with this id, so a repeat call keeps the existing
			// endpoint and does not use the new ep.
			UdpEventSource client = udpSender.Sources.Find(id);
			if( client == null )
			{
				// New client
				client = new UdpEventSource(id, ep);
				udpSender.AddSource(client);
                LogUtil.Log("ChatService.AddSurrogate for {0}", client.ToString());
			}

			// Listen for pending events
			lock(m_monitors)
			{
				// Each source is added to the monitor list once, however often AddSurrogate is
				// called.
				if( m_monitors.IndexOf(client) < 0 )
				{
					m_monitors.Add(client);
				}
			}
			return client;
		}

		public void RemoveSurrogate(Guid id)
		{
			// Remove monitor
			UdpEventSource mon = m_monitors.Find(id);
			// Ids that are not in the monitor list are ignored.
			if( mon != null )
			{
				lock(m_monitors)
				{
					m_monitors.Remove(mon);
				}
				udpSender.RemoveSource(mon);
                LogUtil.Log("ChatService.RemoveSurrogate for {0}", mon.ToString());
			}
		}

		public virtual bool SendNotify(Guid id, IPEndPoint receiver)
		{
			// This lazy Initialize also starts a new watchdog timer.
			if( udpSender == null )
			{
				Initialize();
			}

            LogUtil.Log("Send Event Notify to " + receiver.ToString());
			bool ok = false;
			try
			{
				// Exceptions are logged with their stack trace and the method returns false.
				ok = udpSender.SendNotify(id, receiver);
			}
			catch(Exception ex)
			{
                LogUtil.Log("ChatService.SendNotify Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
			}

			return ok;
		}

		internal void QueueEvent(QMsgEventArgs evt)
		{
			// Monitors that throw while an event is queued are collected and, after the loop,
			// removed from both the monitor list and the sender's sources; other monitors still
			// get the event.
			List<UdpEventSource> removers = null;
			lock(m_monitors)
			{
				foreach(UdpEventSource mon in m_monitors)
				{
					try
					{
						mon.QueueEvent(evt);
					}
					catch(Exception)
					{
						if( removers == null )
						{
							removers = new List<UdpEventSource>();
						}
						removers.Add(mon);
					}
				}
			}
			if( removers != null )
			{
				for(int i=0; i<removers.Count; i++)
				{
					lock(m_monitors)
					{
						m_monitors.Remove(removers[i]);
					}
					ChatService.EventSender.RemoveSource(removers[i]);
				}
			}
		}
		#endregion
	}
}
