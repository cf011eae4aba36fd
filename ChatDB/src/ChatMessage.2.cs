/*
 * Holds one chat message: its row ID, sender, text, inbound flag, timestamp and recipient list.
 * The constructor sets the time to local now and leaves the flag false. ChatSql.CreateMessage
 * overwrites ID with the new database row ID, and FetchMessages restores MessageTime and IsInbound
 * from stored rows. Recipients returns the live list, so AddRecipient and callers change the same
 * list.
 */
using System;
using System.Collections.Generic;

namespace ChatDB
{
    public class ChatMessage
    {
        private int m_ID;
        private bool m_inbound;
        private string m_sender;
        private string m_message;
        private DateTime m_time;

        private List<ChatParticipant> m_recipients;


        public ChatMessage(int id, string sender, string msg)
        {
            m_ID = id;
            m_inbound = false;
            m_sender = sender;
            m_message = msg;
            // Defaults to construction time; FetchMessages replaces it with the stored MsgTime.
            m_time = DateTime.Now;

            // starts with no recipients, caller
            // adds them
            m_recipients = new List<ChatParticipant>();
        }


        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }

        }


        public bool IsInbound
        {
            get { return m_inbound; }
            set { m_inbound = value; }
        }


        public string Sender
        {
            get { return m_sender; }
        }


        public string Message
        {
            get { return m_message; }
        }

        public DateTime MessageTime
        {
            get { return m_time; }
            set { m_time = value; }
        }

        public List<ChatParticipant> Recipients
        {
            get { return m_recipients; }
        }

        public void AddRecipient(ChatParticipant party)
        {
            m_recipients.Add(party);
        }

        /// <summary>
        /// Joins time, sender and text with single spaces; the time uses the current culture's
        /// default DateTime format.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2}", m_time, m_sender, m_message);
        }

    }
}
