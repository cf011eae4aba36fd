using System;
using System.Text;
using System.Data.SQLite;
using System.Collections.Generic;

namespace ChatDB
{
    /// <summary>
    /// Holds one chat session in memory: its ID, originating party, participant list and message
    /// list, with start and end times that both start at the moment of construction.
    /// </summary>
    public class ChatSession
    {
        private int m_ID;

        private String m_originator;
        private List<ChatParticipant> m_parties;

        private DateTime m_start;
        private DateTime m_end;
        private List<ChatMessage> m_messages;

        public ChatSession(int ID, string originator)
        {
            m_ID = ID;
            m_originator = originator;
            m_parties = new List<ChatParticipant>();
            m_messages = new List<ChatMessage>();
            // Start and end are both set here, so SessionEnd equals SessionStart (give or take a
            // tick) until a caller assigns it.
            m_start = DateTime.Now;
            m_end = DateTime.Now;
        }

        public int SessionID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public String Originator
        {
            get { return m_originator; }
        }

        /// <summary>
        /// The getter returns the stored list itself, so callers can add messages to it directly;
        /// the setter replaces it.
        /// </summary>
        public List<ChatMessage> Messages
        {
            get { return m_messages; }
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

        /// <summary>
        /// No duplicate check is made, so the same party can be added more than once.
        /// </summary>
        public void AddParticipant( ChatParticipant party )
        {
            m_parties.Add(party);
        }

        /// <summary>
        /// Builds "ID start originator to" followed by the other participants, comma-separated. For
        /// example, ID 5 with originator "Ann" and parties "ann", "Bob" and "Cy" gives "5
        /// &lt;start&gt; Ann to Bob, Cy". With no other parties the text ends in "to ".
        /// </summary>
        public override string ToString()
        {
            int count = 0;
            StringBuilder output = new StringBuilder();
            output.Append(String.Format("{0} {1} {2} to ", m_ID, m_start.ToString(), m_originator));

            foreach (ChatParticipant p in m_parties)
            {
                // The comparison ignores case, so the originator is skipped even if stored with
                // different casing.
                if (String.Compare(m_originator, p.Party, true) != 0)
                {
                    if (count > 0)
                    {
                        output.Append(", ");
                    }
                    count++;
                    output.Append(p.Party);
                }
            }

            return output.ToString();
        }
    }

    public class ChatParticipant
    {
        private string m_party;
        private DateTime m_arrive;
        private DateTime m_leave;

        /// <summary>
        /// Not set by the constructor, so it stays 0 until assigned through ID.
        /// </summary>
        private int m_id;

        public ChatParticipant(string party)
        {
            m_party = party;
            m_arrive = DateTime.Now;
            m_leave = DateTime.Now;
        }

        public String Party
        {
            get { return m_party; }
        }

        public DateTime ArrivalTime
        {
            get { return m_arrive; }
            set { m_arrive = value; }
        }

        public DateTime DepartureTime
        {
            get { return m_leave; }
            set { m_leave = value; }
        }

        public int ID
        {
            get { return m_id; }
            set { m_id = value; }
        }
    }

    /// <summary>
    /// Callback signature carrying a sender, a message text and the exception behind the error.
    /// </summary>
    public delegate void DbErrorHandler(Object sender, string msg, Exception ex);
}
