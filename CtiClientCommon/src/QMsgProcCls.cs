/*
 * Connects a quick-message client to the CTI client. A listener monitors the client and the
 * server's users, and login and logout events keep a local user list current. A one-minute timer
 * pings the client. BeginMessage syncs user descriptions from the contact directory, shows a
 * compose dialog, sends the message and records call entries for the recipients. The released flag
 * is shared by Release, Resume and the finalizer, and it decides whether Resume must rebuild the
 * listener and timer.
 */
using System;

using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using TorvoTix.QuickMessage;
using System.Windows.Forms;
using System.Timers;

using ConstVars = Constants.Strings;


namespace CtiClientCommon
{
	public class QMsgProcCls
	{
		internal QMsgListener listener;
		
		internal ICtiClient m_CtiClient;
		internal IQMsgClient m_QMsgClient;
		internal QMsgUserList users;
		
		internal MessageReceivedEvent msgRecvHandler;
		internal MessageReplyEvent msgReplyHandler;
		/// <summary>
		/// The handler delegates are kept in fields so the same instances can be detached in
		/// Release and attached to a new listener in Resume.
		/// </summary>
		internal QMUserLoggedInEvent userLoginHandler;
		internal QMUserLoggedOutEvent userLogoutHandler;
		
		internal System.Timers.Timer aTimer;
		
		/// <summary>
		/// Release sets this flag, and Resume checks it to decide between reusing and recreating
		/// the listener and timer.
		/// </summary>
		internal bool released;
		
		
		public QMsgUserList QMsgUsers
		{
			get { return users; }
		}
		
		public QMsgListener MessageListener
		{
			get { return listener; }
		}
		
		public QMsgProcCls(ICtiClient client)
		{
			m_CtiClient = client;
			m_QMsgClient = m_CtiClient.QuickMessageClient;
			listener = new QMsgListener(m_CtiClient.EvtReceiver);
			listener.Monitor(m_QMsgClient);
			
			userLoginHandler = new QMUserLoggedInEvent(UserLoggedIn);
			userLogoutHandler = new QMUserLoggedOutEvent(UserLoggedOut);
			
			listener.UserLoggedIn += userLoginHandler;
			listener.UserLoggedOut += userLogoutHandler;
			
			listener.MonitorUsers(m_CtiClient.QuickMessageServer);
			users = m_CtiClient.QuickMessageServer.ActiveUsers;
			
			aTimer = new System.Timers.Timer();
			aTimer.Elapsed += new ElapsedEventHandler(OnTimer);
			// The client is pinged every 60000 ms, which is one minute.
			aTimer.Interval = 60000;
			aTimer.Enabled = true;
		}
		
		/// <summary>
		/// Releases the listener and timer if no earlier Release call ran.
		/// </summary>
		~QMsgProcCls()
		{
			if (!released)
				Release();
		}
		
		public void Suspend()
		{
			try
			{
				if (!released)
				{
					// Replaces the local user list with an empty one; Resume reloads it from the
					// server's ActiveUsers.
					users = new QMsgUserList();
					listener.Release();
					aTimer.Stop();
				}
			}
			catch (Exception err)
			{ LogUtil.Log("QMsgProc Suspend Error: " + err.Message); }
		}
		
		public void Resume()
		{
			try
			{
				// Only after Release have the listener been nulled and the timer disposed, so both
				// are built anew and the stored handlers reattached; otherwise the existing ones
				// are reused.
				if (released)
				{
					listener = new QMsgListener(m_CtiClient.EvtReceiver);
					listener.UserLoggedIn += userLoginHandler;
					listener.UserLoggedOut += userLogoutHandler;
					listener.MonitorUsers(m_CtiClient.QuickMessageServer);
					
					aTimer = new System.Timers.Timer();
					aTimer.Elapsed += new ElapsedEventHandler(OnTimer);
					aTimer.Interval = 60000;
					aTimer.Enabled = true;
					released = false;
				}
	
				// Re-reads the client from the CTI client and points the listener at it before the
				// timer restarts.
				m_QMsgClient = m_CtiClient.QuickMessageClient;
				listener.Monitor(m_QMsgClient);
				listener.MonitorUsers(m_CtiClient.QuickMessageServer);
				users = m_CtiClient.QuickMessageServer.ActiveUsers;
				aTimer.Start();
			}
			catch (Exception err)
			{ LogUtil.Log("QMsgProc Resume Error: " + err.Message); }
		}
		
		public void Release()
		{
			if (released) return;
			// The flag is set before teardown, so a second call, including the finalizer's,
			// returns at once even if teardown throws.
			released = true;
			try
			{
				if (aTimer != null)
				{
					aTimer.Stop();
					aTimer.Dispose();
				}
				
				listener.UserLoggedIn -= userLoginHandler;
				listener.UserLoggedOut -= userLogoutHandler;
				
				listener.Release();
				listener = null;
			}
			catch { }
		}
		
		public void BeginMessage(string name)
		{
			frmAttndMessage dlg = new frmAttndMessage();
			dlg.Destination = name;
			dlg.Templates = m_CtiClient.QuickMessageData.MessageTemplates;

			// Refreshes user descriptions from the contact directory before the list is shown in
			// the dialog.
			SyncDirectory();
			dlg.Users = users;
			
			DialogResult result = dlg.ShowDialog();
			if (result != DialogResult.OK) return;
			
			int idx;
			try
			{
				QMsgMessage msg = dlg.Message;
				msg.Sender = m_QMsgClient.User;
				m_QMsgClient.SendMessage(msg);
				
				// Unless replies are ignored, one call table entry is added per recipient, each
				// built from the same message; three recipients give three entries.
				if (!dlg.IgnoreResponse)
				{
					for (idx = 0; idx < msg.Recipients.Count; idx++)
					{
						CallTableEntry etr = new CallTableEntry(m_CtiClient, msg);
						etr.Recipient = msg.Recipients[idx].Name;
						m_CtiClient.AddCallEntry(etr);
					}
				}
			}
			catch (Exception err)
			{
				MessageBox.Show(ConstVars.GetString("QMsg_MsgBox1"), ConstVars.GetString("QMsgSend"));
				
				LogUtil.Log("QMsg Unable to deliver Message: " + err.Message);
			}
		}
		
		public void OnTimer(Object source, System.Timers.ElapsedEventArgs e)
		{
			// Failures are only logged; the timer keeps running and tries again on the next tick.
			try { m_QMsgClient.Ping(); }
			catch(Exception err)
			{ LogUtil.Log("QMsgClient.Ping Error: {0}", err.Message); }
		}
		
		public void UserLoggedIn(QMsgUser user)
		{
			// Adds the user only if no entry with the same UniqueID exists, so a repeated login
			// event adds no duplicate.
			QMsgUser oldUser = users.FindById(user.UniqueID);
			if (oldUser == null)
				users.Add((QMsgUser)user);
		}
		
		public void UserLoggedOut(QMsgUser user)
		{
			// Removes the user by UniqueID; a logout for an unknown user is ignored.
			QMsgUser oldUser = users.FindById(user.UniqueID);
			if (oldUser != null)
			{
				int idx = users.IndexOf(user.UniqueID);
				users.RemoveAt(idx);
			}
		}
		
		internal void SyncDirectory()
		{
			ContactList lib = ((ITelephonyApplication)m_CtiClient).Contacts;
			QMsgUser user;
			ContactItem entry;
			string name;
			bool change;
			
			int idx;
			for (idx = 0; idx < users.Count; idx++)
			{
				try
				{
					user = users[idx];
					
					// The user's UserName is looked up as a phone number in the contacts; users
					// with no match are left unchanged.
					entry = lib.FindByPhone(user.UserName);
					if (entry != null)
					{
						name = entry.Name.ToString();
						
						change = false;
						// Updates when the description is empty or differs from the contact name
						// ignoring case; "ann lee" against "Ann Lee" counts as no change.
						if (String.IsNullOrEmpty(user.Description))
							change = true;
						else if (String.Compare(user.Description, name, true) != 0)
							change = true;
						
						if (change)
						{
							user.Description = name;
							
							// The change is pushed to the server only when a server is set; the
							// local description changes either way.
							if (m_CtiClient.QuickMessageServer != null)
								m_CtiClient.QuickMessageServer.UpdateUser(user);
						}
					}
				}
				catch (Exception err)
				{
					// Errors are logged per user, so one failure doesn't stop the rest of the
					// loop.
					LogUtil.Log("QMsgProcCls.SyncDirectory Error: {0}", err.Message);
					LogUtil.Log(err.StackTrace);
				}
			}
		}
	}
}
