using System;
using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
	/// <summary>
	/// MsgArgs is sent to clients in an event message when a new message arrives or 
	/// when a new reply is received.
	/// </summary>
	[Serializable]
	public class MsgArgs
	{
		public QMsgUser Sender;
		public QMsgMessage Msg;
		// This reply is set by the recipient when it is sending a reply. When
		// the recipient needs to reply to the sender of a message it creates 
		// a MsgArgs and fills in the Msg and Reply properties then hands the
		// MsgArgs object to UdpSource.QueueEvent to call the client with the result.
		public string Reply;

		/// <summary>
		/// Reply is null for a new message and carries the text for a reply. The object is
		/// serializable so it can travel to clients inside an event.
		/// </summary>
		public MsgArgs(QMsgUser sender, QMsgMessage msg, string reply)
		{
			Sender = sender;
			Msg = msg;
			Reply = reply;
		}
	}

	/// <summary>
	/// QMsgClientImpl contains the actual code running in the "Hub" executable that accepts requests
	/// for messaging.
	/// </summary>
	public class QMsgClientImpl : MarshalByRefObject, IQMsgClient
	{
		internal QMsgUser m_user;
		internal DateTime m_lastPing;
		internal UdpSourceList m_monitors;

		/// <summary>
		/// QMsgClientImpl constructor.  This constructor is called when someone is logging in
		/// to receive messages through a client application.
		/// </summary>
		/// <param name="user">user is a QMsgUser object that specifies the name and ID of the user</param>
		public QMsgClientImpl(QMsgUser user)
		{
			m_user = user;
			// A null user is replaced by a default QMsgUser, so the properties and logging below
			// can dereference m_user.
			if(user == null)
			{
				m_user = new QMsgUser();
			}
			// This is local time, taken at login so LastPingTime has a value before the first
			// ping.
			m_lastPing = DateTime.Now;
			m_monitors = new UdpSourceList();
		}

		/// <summary>
		/// Destructor.  Cleans up monitors when this object is garbage collected.
		/// </summary>
		~QMsgClientImpl()
		{
			// Logout also runs from the finalizer thread. The try/catch in ProcessLogout keeps an
			// exception from escaping there.
			ProcessLogout();
		}

		/// <summary>
		/// Actually waits 7 days before dying.  This could be trouble.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
			// Lease properties can only be set while the lease is still in the Initial state, so
			// an already active lease is returned unchanged.
			if(lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				// 168 hours is seven days, so an idle object stays alive for a week after
				// activation.
				lease.InitialLeaseTime = TimeSpan.FromHours(168);
				lease.SponsorshipTimeout = TimeSpan.FromHours(168);
				// Each remote call resets the remaining lease to at least seven days.
				lease.RenewOnCallTime = TimeSpan.FromHours(168);
			}
			return lease;
		}

		internal void ProcessLogout()
		{
			// Remove references to surrogates.
			// This code makes very sure we remove references to surrogates so the surrogates
			// can be thrown away (and a new one created if the user logs in again).
			try
			{
				// Each pass removes the first monitor, so the loop ends only when the list
				// empties. If a pass leaves Count unchanged (for example, Find cannot match that
				// ID), the loop breaks instead of spinning forever.
				while(m_monitors.Count > 0)
				{
					// This is the count before removal, kept to detect a pass that removed
					// nothing.
					int index = m_monitors.Count;
					RemoveSurrogate(m_monitors[0].ID);
					if(index == m_monitors.Count)
					{
						if(m_user == null)
						{
							break;
						}
						LogUtil.Log("{0} QMsgClient.ProcessLogout: Unable to remove all surrogates", m_user.Name);
						break;
					}
				}
			}
			catch(Exception ex)
			{
				if(m_user != null)
				{
					LogUtil.Log("{0} QMsgClient.ProcessLogout Error: {1}", m_user.Name, ex.Message);
				}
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
			get { return m_lastPing; }
		}

		public QMsgList MessageTemplates
		{
			get { return QMsgServiceImpl.dataMessage.MessageTemplates; }
		}

		public virtual void SendMessage(QMsgMessage msg)
		{
			// The sender is always set to this object's user, whatever the caller put in
			// msg.Sender.
			msg.Sender = m_user;
			System.Text.StringBuilder recilist = new System.Text.StringBuilder();
			// If msg.Recipients is null, an exception propagates to the remote caller, because
			// this version has no try/catch.
			foreach(QMsgUser user in msg.Recipients)
			{
				if(recilist.Length > 0)
				{
					recilist.Append(", ");
				}
				recilist.Append(user.Name);
			}
			LogUtil.Log("QMsgClient.SendMessage from {0} to [{1}]", m_user.Name, recilist.ToString());
			QMsgServiceImpl.HandleMsgSend(this, msg);
		}

		public virtual void SendReply(QMsgMessage original, string reply)
		{
			LogUtil.Log("QMsgClient.SendReply from {0} to {1}", m_user.Name, original.Sender.Name);
			QMsgServiceImpl.HandleReply(this, original, reply);
		}

		// This function serves to indicate that a client exists and is monitoring for messages.  The
		// client needs to ping periodically (at least once every seven days).
		public virtual void Ping()
		{
			m_lastPing = DateTime.Now;
			QMsgServiceImpl.HandlePing(this);
		}

		public virtual UdpEventSource AddSurrogate(Guid id, System.Net.IPEndPoint ep)
		{
			try
			{
				// Sources are looked up by ID in the shared sender, so clients registering the
				// same ID share one source. When one already exists, ep is ignored.
				UdpEventSource monitor = QMsgServiceImpl.EventSender.Sources.Find(id);
				if(monitor == null)
				{
					monitor = new UdpEventSource(id, ep);
					QMsgServiceImpl.EventSender.AddSource(monitor);
					LogUtil.Log("QMsgClient.AddSurrogate for {0}", monitor.ToString());
				}

				// The IndexOf check means registering the same source twice leaves a single entry
				// in this client's list.
				if(m_monitors.IndexOf(monitor) < 0)
				{
					m_monitors.Add(monitor);
				}

				return monitor;
			}
			catch(Exception ex)
			{
				LogUtil.Log("QMsgClient.AddSurrogate Error: {0}", ex.Message);
				LogUtil.Log(ex.ToString());
			}

			// Any failure is logged and reported to the caller as null rather than as an
			// exception.
			return null;
		}

		public virtual void RemoveSurrogate(Guid id)
		{
			UdpEventSource monitor = m_monitors.Find(id);
			if(monitor != null)
			{
				m_monitors.Remove(monitor);

				// The event source is shared through EventSender, so it is dropped there only when
				// no other client of the service still holds it. This client's own entry is
				// removed before the check.
				if(!QMsgServiceImpl.currentService.HasMonitor(monitor))
				{
					QMsgServiceImpl.EventSender.RemoveSource(monitor);
				}
				LogUtil.Log("QMsgClient.RemoveSurrogate for {0}", monitor.ToString());
			}
		}

		public virtual void HandleMsgReceived(QMsgUser sender, QMsgMessage msg)
		{
			MsgArgs args = new MsgArgs(sender, msg, null);
			// With no monitors, the message is only logged and is not delivered or kept.
			if(m_monitors.Count == 0)
			{
				LogUtil.Log("QMsgClient.HandleMsgReceived: No monitor on {0} for msg from {1}", m_user.Name, sender.Name);
			}
			foreach(UdpEventSource monitor in m_monitors)
			{
				// Every monitor gets its own event object, but all of them share the same MsgArgs.
				monitor.QueueEvent(new QMsgEventArgs(QMsgEventTypes.MsgReceived, args));
			}
		}

		public virtual void HandleReply(QMsgUser sender, QMsgMessage original, string reply)
		{
			MsgArgs args = new MsgArgs(sender, original, reply);
			if(m_monitors.Count == 0)
			{
				LogUtil.Log("QMsgClient.HandleReply: No monitor on {0} for reply from {1}", m_user.Name, sender.Name);
			}
			foreach(UdpEventSource monitor in m_monitors)
			{
				monitor.QueueEvent(new QMsgEventArgs(QMsgEventTypes.ReplyReceived, args));
			}
		}
	}

	/// <summary>
	/// Chat Service.
	/// </summary>
	public class ChatClientImpl : MarshalByRefObject, IQMsgClient
	{
		internal QMsgUser m_user;
		internal DateTime m_lastPing;
		internal UdpSourceList m_monitors;

		/// <summary>
		/// ChatClientImpl constructor.  This constructor is called when someone is logging in
		/// to receive messages through a client application.
		/// </summary>
		/// <param name="user">user is a QMsgUser object that specifies the name and ID of the user</param>
		public ChatClientImpl(QMsgUser user)
		{
            m_user = user;
            if(user == null)
			{
				m_user = new QMsgUser();
			}
			m_lastPing = DateTime.Now;
			m_monitors = new UdpSourceList();
		}

		// Destructor
		~ChatClientImpl()
		{
			ProcessLogout();
		}

		public override object InitializeLifetimeService()
		{
			System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
			if(lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				lease.InitialLeaseTime = TimeSpan.FromHours(168);
				lease.SponsorshipTimeout = TimeSpan.FromHours(168);
				lease.RenewOnCallTime = TimeSpan.FromHours(168);
			}
			return lease;
		}

		/// <summary>
		/// Cleans up this object when the user logs out.  It cleans up the monitors.
		/// ProcessLogout destroys the monitors.
		/// </summary>
		internal void ProcessLogout()
		{
			// Remove references to surrogates.
			// This code makes very sure we remove references to surrogates so the surrogates
			// can be thrown away (and a new one created if the user logs in again).
			try
			{
				// This is the same guarded removal loop as QMsgClientImpl.ProcessLogout, for the
				// same reason.
				while(m_monitors.Count > 0)
				{
					int index = m_monitors.Count;
					RemoveSurrogate(m_monitors[0].ID);
					if(index == m_monitors.Count)
					{
						if(m_user == null)
						{
							break;
						}
						LogUtil.Log("{0} ChatClient.ProcessLogout: Unable to remove all surrogates", m_user.Name);
						break;
					}
				}
			}
			catch(Exception ex)
			{
				if(m_user != null)
				{
					LogUtil.Log("{0} ChatClient.ProcessLogout Error: {1}", m_user.Name, ex.Message);
				}
			}
		}

		/// <summary>
		/// Returns the unique ID of the current Chat client object.
		/// </summary>
		public string UniqueID
		{
			get { return m_user.UniqueID; }
		}
		/// <summary>
		/// Returns the name associated with the Chat client object.
		/// </summary>
		public string Name
		{
			get { return m_user.Name; }
		}

		/// <summary>
		/// Returns the QMsgUser object associated with the current Chat client.
		/// </summary>
		public QMsgUser User
		{
			get { return m_user; }
		}

		/// <summary>
		/// Returns the last time the client pinged the service.
		/// </summary>
		public DateTime LastPingTime
		{
			get { return m_lastPing; }
		}
        /// <summary>
        /// The dataMessage services used for the chat client, so that the templates match the standard 
        /// </summary>
		public QMsgList MessageTemplates
		{
			get { return ChatService.dataMessage.MessageTemplates; }
		}

		/// <summary>
		/// Called by the client to send a message to one or more other clients.
		/// </summary>
		public virtual void SendMessage(QMsgMessage msg)
		{
			// Errors are logged here instead of being returned to the remote caller.
			try
			{
				msg.Sender = m_user;
				System.Text.StringBuilder recilist = new System.Text.StringBuilder();
				foreach(QMsgUser user in msg.Recipients)
				{
					if(recilist.Length > 0)
					{
						recilist.Append(", ");
					}
					recilist.Append(user.Name);
				}
				LogUtil.Log("{0} ChatClient.SendMessage to [{1}]", m_user.Name, recilist.ToString());
				ChatService.HandleMsgSend(this, msg);
			}
			catch(Exception ex)
			{
				LogUtil.Log("{0} ChatClient.SendMessage Error: {1}", m_user.Name, ex.Message);
			}
		}

		/// <summary>
		/// Called by the client to send a reply to a message.
		/// </summary>
		public virtual void SendReply(QMsgMessage original, string reply)
		{
			try
			{
			LogUtil.Log("{0} ChatClient.SendReply to {1}", m_user.Name, original.Sender.Name);
				ChatService.HandleReply(this, original, reply);
			}
			catch(Exception ex)
			{
				LogUtil.Log("{0} ChatClient.SendReply Error: {1}", m_user.Name, ex.Message);
			}
		}

		// This function serves to indicate that a client exists and is monitoring for messages.  The
		// client needs to ping periodically (at least once every seven days).
		public virtual void Ping()
		{
			m_lastPing = DateTime.Now;
			ChatService.HandlePing(this);
		}

		/// <summary>
		/// Called by the client to register a UdpEventSource object with the service.  This is where
		/// the service actually creates and stores UdpEventSource objects it needs to bring events to
		/// the client.
		/// </summary>
		public virtual UdpEventSource AddSurrogate(Guid id, System.Net.IPEndPoint ep)
		{
			try
			{
				UdpEventSource monitor = ChatService.EventSender.Sources.Find(id);
				if(monitor == null)
				{
					monitor = new UdpEventSource(id, ep);
					ChatService.EventSender.AddSource(monitor);
					LogUtil.Log("{0} ChatClient.AddSurrogate for {1}", m_user.Name, monitor.ToString());
				}
				else
				{
					// Reusing an existing source is logged so duplicate registrations show up in
					// the log.
					LogUtil.Log("{0} ChatClient.AddSurrogate {1} already exists", m_user.Name, monitor.ToString());
				}

				if(m_monitors.IndexOf(monitor) < 0)
				{
					m_monitors.Add(monitor);
				}

				return monitor;
			}
			catch(Exception ex)
			{
				LogUtil.Log("{0} ChatClient.AddSurrogate Error: {1}", m_user.Name, ex.Message);
				LogUtil.Log(ex.ToString());
			}

			return null;
		}

		/// <summary>
		/// Called by the client to remove a UdpEventSource object that was registered.  Use this to 
		/// clean up from logout.
		/// </summary>
		public virtual void RemoveSurrogate(Guid id)
		{
			UdpEventSource monitor = m_monitors.Find(id);
			if(monitor != null)
			{
				try
				{
					m_monitors.Remove(monitor);

					// Drop the source from the shared sender only when no other chat client still
					// uses it.
					if(!ChatService.currentService.HasMonitor(monitor))
					{
						ChatService.EventSender.RemoveSource(monitor);
					}
					LogUtil.Log("{0} ChatClient.RemoveSurrogate for {1}", m_user.Name, monitor.ToString());
				}
				catch(Exception ex)
				{
					LogUtil.Log("{0} ChatClient.RemoveSurrogate Error for {1}: {2}", m_user.Name, monitor.ToString(), ex.Message);
				}
			}
		}

		/// <summary>
		/// Sends an event message to the client that a message has been received from someone else.
		/// </summary>
		public virtual void HandleMsgReceived(QMsgUser sender, QMsgMessage msg)
		{
			try
			{
			MsgArgs args = new MsgArgs(sender, msg, null);
			if(m_monitors.Count == 0)
			{
				LogUtil.Log("{0} ChatClient.HandleMsgReceived:  No monitor for msg from {1}", m_user.Name, sender.Name);
			}
			foreach(UdpEventSource monitor in m_monitors)
			{
				LogUtil.Log("{0} ChatClient.HandleMsgReceived: Queue message from {1} for {2}", m_user.Name, sender.Name, monitor);
				monitor.QueueEvent(new QMsgEventArgs(QMsgEventTypes.MsgReceived, args));
			}
		}
		catch(Exception ex)
		{
			LogUtil.Log("{0} ChatClient.HandleMsgReceived Error: {1}", m_user.Name, ex.Message);
		}
  	}

		/// <summary>
		/// Sends an event message to the client that a reply has been received from someone to whom they sent a message.
		/// </summary>
		public virtual void HandleReply(QMsgUser sender, QMsgMessage original, string reply)
		{
			try
			{
			MsgArgs args = new MsgArgs(sender, original, reply);
			if(m_monitors.Count == 0)
			{
				LogUtil.Log("{0} ChatClient.HandleReply:  No monitor for reply from {1}", m_user.Name, sender.Name);
			}
			foreach(UdpEventSource monitor in m_monitors)
			{
				LogUtil.Log("{0} ChatClient.HandleReply: Queue reply from {1} for {2}", m_user.Name, sender.Name, monitor);
				monitor.QueueEvent(new QMsgEventArgs(QMsgEventTypes.ReplyReceived, args));
			}
		}
		catch(Exception ex)
		{
			LogUtil.Log("{0} ChatClient.HandleReply Error: {1}", m_user.Name, ex.Message);
		}
  	}
	}

	/// <summary>
	/// Implements a simple ArrayList-based collection of QMsgClients
	/// </summary>
	[Serializable]
	public class QMsgClientList : System.Collections.ICollection
	{
		protected System.Collections.ArrayList m_list;

        public QMsgClientList()
		{
			// The synchronized wrapper makes single calls such as Add and Remove thread-safe. It
			// does not protect the multi-step searches below.
			m_list = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
		}

		public System.Collections.ArrayList List
		{
			get
			{
				return m_list;
			}
			set
			{
				// A list assigned here is used as given and replaces the synchronized wrapper.
				m_list = value;
			}
		}
		public void Clear()
		{
			m_list.Clear();
		}

		public void Add(IQMsgClient user)
		{
			m_list.Add(user);
		}

		public void RemoveAt(int index)
		{
			// Out-of-range indexes throw IndexOutOfRangeException here, not the
			// ArgumentOutOfRangeException that ArrayList would throw.
			if(index >= Count || index < 0)
			{
				throw new System.IndexOutOfRangeException("The supplied index is out of range");
			}

			m_list.RemoveAt(index);
		}

		public void Remove(IQMsgClient user)
		{
			// Removing a client that is not in the list, or any error during removal, is silently
			// ignored.
			try
			{
				m_list.Remove(user);
			}
			catch
			{
			}
		}

		public void Remove(string id)
		{
			int index = IndexOf(id);
			// An ID that is not found leaves the list unchanged.
			if(index >= 0)
			{
				m_list.RemoveAt(index);
			}
		}

		public IQMsgClient this[int index]
		{
			get
			{
				if(index >= Count || index < 0)
				{
					throw new System.IndexOutOfRangeException("The supplied index is out of range");
				}

				return (IQMsgClient)m_list[index];
			}
			set
			{
				if(index >= Count || index < 0)
				{
					throw new System.IndexOutOfRangeException("The supplied index is out of range");
				}

				m_list[index] = value;
			}
		}

		public void Insert(int index, IQMsgClient user)
		{
			// There is no range check here, so a bad index surfaces as ArrayList's
			// ArgumentOutOfRangeException.
			m_list.Insert(index, user);
		}

		public void CopyTo(Array array, int index)
		{
			m_list.CopyTo(array, index);
		}

		public int IndexOf(IQMsgClient user)
		{
			return m_list.IndexOf(user);
		}

		public int IndexOf(string id)
		{
			IQMsgClient found = null;
			for(int i=0;i<m_list.Count;i++)
			{
				found = (IQMsgClient)m_list[i];
				// IDs are compared ignoring case, and the first match wins. A null id matches only
				// a client whose UniqueID is also null.
				if(String.Compare(id, found.UniqueID, true) == 0)
				{
					return i;
				}
			}

			return -1;
		}


		public int Count
		{
			get { return m_list.Count; }
		}

		/// <summary>
		/// Find based on name
		/// </summary>
		public IQMsgClient Find(string name)
		{
			IQMsgClient found = null;
			for(int i=0;i<m_list.Count;i++)
			{
				found = (IQMsgClient)m_list[i];
				// Names are compared ignoring case. If two clients share a name differing only in
				// case, the earlier one is returned.
				if(String.Compare(name, found.Name, true) == 0)
				{
					return found;
				}
			}

			return null;
		}

		public IQMsgClient FindById(string id)
		{
			IQMsgClient found = null;
			for(int i=0;i<m_list.Count;i++)
			{
				found = (IQMsgClient)m_list[i];
				// This is the same case-insensitive ID match as IndexOf, but it returns the client
				// itself.
				if(String.Compare(id, found.UniqueID, true) == 0)
				{
					return found;
				}
			}

			return null;
		}
		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			IQMsgClient user = null;

			for(int i=0; i<m_list.Count; i++)
			{
				user = this[i];
				// Each client is written on its own line, ending with "\n". An empty list gives an
				// empty string.
				sb.Append(user.ToString());
				sb.Append("\n");
			}

			return sb.ToString();
		}
	}
}
