/*
 * Holds one party in a chat: its name, arrival and departure times, and a row ID that ChatSql
 * assigns on insert or load.
 */
using System;


namespace ChatDB
{
    public class ChatParticipant
    {
        private string m_party;
        private DateTime m_arrive;
        private DateTime m_leave;

        private int m_id;


        /// <summary>
        /// Both times start at the same local now, so a party never marked as leaving has equal
        /// arrival and departure.
        /// </summary>
        public ChatParticipant(string party)
        {
            m_party = party;
            m_arrive = DateTime.Now;
            m_leave = DateTime.Now;

        }

        public string Party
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

}
