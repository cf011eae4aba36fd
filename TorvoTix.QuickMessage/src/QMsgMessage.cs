using System;
using System.Collections.Specialized;


namespace TorvoTix.QuickMessage
{
	// A message sent from one user to a list of recipients

	[Serializable]
	public class QMsgMessage
	{
		/// <summary>
		/// Each new message gets a fresh Guid string. The id is settable so a copy can keep the
		/// original id, and list lookups compare it ignoring case.
		/// </summary>
		internal string	m_id;

		/// <summary>
		/// The message. The receiver of this message should respond
		/// with one of the items in Prompts.
		/// </summary>
		internal string	m_text;
		
		internal StringCollection	m_prompts;

		/// <summary>
		/// The user who waits for a response from the recipients.
		/// </summary>
		internal QMsgUser		 m_sender;

		/// <summary>
		/// The list of people this message shall be sent to.
		/// </summary>
		internal QMsgUserList	 m_recipients;

		/// <summary>
		/// Indicates this message is a response to another message.
		/// It should not be sent to an actual recipient...it should
		/// be recognized as a response to another outstanding message.
		/// </summary>
		internal bool					  m_isResp;

		/// <summary>
		/// Indicates the recipients of this message do not have
		/// to respond.
		/// </summary>
		internal bool					  m_ignoreResp;


		/// <summary>
		/// Starts with empty text and no Sender. ChatClientImpl.SendMessage sets Sender when the
		/// message is sent.
		/// </summary>
		public QMsgMessage() : this(string.Empty)
		{
		}

		public QMsgMessage(string text)
		{
			m_id			= Guid.NewGuid().ToString();
			m_text			= text;
			m_prompts		= new StringCollection();
			m_recipients	= new QMsgUserList();
			m_sender		= null;
			m_isResp		= false;
			m_ignoreResp	= false;
		}

		public string  UniqueID
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public string Text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		/// <summary>
		/// Prompts and Recipients have no setters. They are never null after construction and are
		/// edited in place.
		/// </summary>
		public StringCollection Prompts
		{
			get { return m_prompts; }
		}

		public QMsgUser  Sender
		{
			get { return m_sender; }
			set { m_sender = value; }
		}

		public QMsgUserList  Recipients
		{
			get { return m_recipients; }
		}

		public bool IsResponse
		{
			get { return m_isResp; }
			set {m_isResp = value; }
		}

		public bool IgnoreResponse
		{
			get { return m_ignoreResp; }
			set { m_ignoreResp = value; }
		}
	}
}
