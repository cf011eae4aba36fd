using System;
using System.Collections.Generic;

namespace ChatDB
{
    /// <summary>
    /// Represents a user-initiated instant message.
    /// If the user sent the message, the recipient list contains each
    /// system that was sent a copy of the message
    /// </summary>
    public class ChatMessage
    {
        int m_ID;
        bool m_inbound;
        string m_sender;
        string m_message;
        DateTime m_time;
        List<ChatParticipant> m_recipients;

        /// <summary>
        /// Construct a new chat message instance. Message should be only user initiated text message responses.
        /// System-to-system text messages should not need to be recorded, but can be.
        /// </summary>
        /// <param name="id">Message ID</param>
        /// <param name="sender">Source of message (is sender)</param>
        /// <param name="msg">The text of the message</param>
        //*************************************************************************
        public
        ChatMessage(int id, string sender, string msg)
        {
            // An ID of 0 means the message has not been stored yet. ChatSql.CreateMessage sets the
            // real key.
            m_ID = id;
            // New messages count as outbound until IsInbound is set.
            m_inbound = false;
            m_sender = sender;
            m_message = msg;
            // Defaults to the local time when the object is created. Messages loaded from the
            // database have this replaced with the stored MsgTime.
            m_time = DateTime.Now;
            m_recipients = new List<ChatParticipant>();
        }

        /// <summary>
        /// Message Id
        /// </summary>
        //*************************************************************************
        public
        int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>
        /// Flag to specify direction of message
        /// </summary>
        //*************************************************************************
        public
        bool IsInbound
        {
            get { return m_inbound; }
            set { m_inbound = value; }
        }

        /// <summary>
        /// ID of the sender
        /// </summary>
        //*************************************************************************
        public
        string Sender
        {
            // Sender and Message are read-only after construction.
            get { return m_sender; }
        }

        /// <summary>
        /// Actual message Text
        /// </summary>
        //*************************************************************************
        public
        string Message
        {
            get { return m_message; }
        }

        /// <summary>
        /// When was this message sent, or received?
        /// </summary>
        //*************************************************************************
        public
        DateTime MessageTime
        {
            get { return m_time; }
            set { m_time = value; }
        }

        /// <summary>
        /// List of recipients
        /// </summary>
        //*************************************************************************
        public
        List<ChatParticipant> Recipients
        {
            get { return m_recipients; }
        }

        /// <summary>
        /// Adds a message recipient
        /// </summary>
        /// <param name="party"></param>
        //*************************************************************************
        public
        void AddRecipient(ChatParticipant party)
        {
            // This adds to the in-memory list only. Nothing is written until ChatSql.CreateMessage
            // or ChatSql.AddRecipient runs.
            m_recipients.Add(party);
        }

        //-------------------------------------------------------------------
        public override string ToString()
        {
            return string.Format("{0} {1} {2}", m_time, m_sender, m_message);
        }

    }
}
