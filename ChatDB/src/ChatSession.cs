using System;
using System.Collections.Generic;
using System.Text;

namespace ChatDB
{
    /// <summary>
    /// One connect/disconnect span of chat; SessionID is 0 until CreateSession stores it.
    /// </summary>
    public class ChatSession
    {
        // native id (actually, a row id within a db)
        private int m_ID;

        // "this session belongs to x party"
        private string m_originator;

        // logically combined 'to from' values from each message
        // that occured within the context of a given session
        private List<ChatParticipant> m_parties;

        // demarcation of start and end of chat session
        private DateTime m_start;
        private DateTime m_end;


        // the messages that occurred within the context of this session
        private List<ChatMessage> m_messages;


        public ChatSession(int ID, string originator)
        {
            m_ID = ID;
            m_originator = originator;

            m_parties = new List<ChatParticipant>();
            m_messages = new List<ChatMessage>();

            // End starts equal to start, the same convention the fetch methods use for a session
            // that has not ended.
            m_start = DateTime.Now;
            m_end = DateTime.Now;

        }

        public int SessionID
        {
             get { return m_ID; }
             set { m_ID = value; }
        }


        public string Originator
        {
            get { return m_originator; }
        }


        public List<ChatMessage> Messages
        {
            get { return m_messages; }
            // FetchMessages replaces the whole list through this setter.
            set { m_messages = value; }
        }


        public List<ChatParticipant> Participants
        {
            get { return m_parties; }
        }


        public DateTime SessionStart
        {
            get { return m_start; }
            set { m_start = value; }
        }


        public DateTime SessionEnd
        {
            get { return m_end; }
            set { m_end = value; }
        }


        public void AddParticipant(ChatParticipant party)
        {
            m_parties.Add(party);
        }


        public override string ToString()
        {
            int count = 0;

            StringBuilder txt = new StringBuilder();
            txt.Append(string.Format("{0} {1} {2} to ", m_ID, m_start.ToString(), m_originator));
            foreach (ChatParticipant party in m_parties)
            {
                // Case-insensitive compare keeps the originator out of its own "to" list.
                if (string.Compare(m_originator, party.Party, true) != 0)
                {
                    if (count > 0)
                    {
                        txt.Append(", ");
                    }
                    count++;
                    txt.Append(party.Party);
                }
            }

            return txt.ToString();
        }
    }
}
