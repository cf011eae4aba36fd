using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace ChatDB
{
    /// <summary>
    /// Wrapper class used to write/read chat session data from SQLite database
    /// </summary>
    public class ChatSql
    {
        internal SQLiteConnection sql_conn;
        public event DbErrorHandler OnDbError;
        internal string m_curPath = string.Empty;
        internal object m_lock = new object();

        /// <summary>
        /// Open an existing database, or create and open a new one if it does not exist with specified filename
        /// </summary>
        /// <param name="path">Path to SQLite database file</param>
        //*********************************************************************
        public
        ChatSql(string path)
        {
            // m_curPath is recorded before opening, so it holds the path even if the open or
            // create fails.
            m_curPath = path;
            if (System.IO.File.Exists(path))
            {
                // Errors raised here happen inside the constructor, before any OnDbError handler
                // can be attached. A failure shows only as sql_conn being null or not open.
                if (OpenDB(path) == true)
                    return;
            }
            else
            {
                // CreateDB both opens the connection and builds the schema. If it fails partway,
                // the file can exist with only some tables, and the next run will take the OpenDB
                // branch.
                CreateDB(path);
            }
        }

        /// <summary>
        /// Create a new session in the database. Any participants that were already added to the 
        /// ChatSession instance will also be written to the database.
        /// </summary>
        /// <param name="session">A valid ChatSession instance</param>
        /// <returns>The ID of the new session if successful, otherwise 0</returns>
        //*********************************************************************
        public
        int CreateSession(ChatSession session)
        {
            int newID = 0;
            SQLiteCommand cmd = sql_conn.CreateCommand();
            // Monitor locks are re-entrant, so the nested AddParticipant call can take m_lock
            // again on the same thread without blocking. FetchMessages and FetchSessions depend on
            // the same behaviour.
            lock (m_lock)
            {
                try
                {
                    //First, create the ChatSessions record
                    cmd.CommandText = "INSERT INTO ChatSessions(StartTime, Originator) VALUES (@stime, @orig)";
                    cmd.Parameters.Add("@stime", DbType.DateTime);
                    cmd.Parameters.Add("@orig", DbType.String);

                    cmd.Parameters[0].Value = session.SessionStart;
                    cmd.Parameters[1].Value = session.Originator;

                    int result = cmd.ExecuteNonQuery();
                    if (result > 0)
                    {
                        // The new key is read back as MAX(ID) while m_lock is still held, so no
                        // other insert made through this instance can slip in between. This relies
                        // on the new rowid being the largest in the table.
                        newID = GetMaxSessionID();
                        // SessionID is set only when the insert succeeds. On failure the caller's
                        // session keeps its previous ID and the method returns 0.
                        session.SessionID = newID;

                        //Add any participants already added to the session
                        if (session.Participants.Count > 0)
                        {
                            foreach (ChatParticipant party in session.Participants)
                            {
                                // Each participant is written separately. If one insert fails it
                                // is logged and skipped, but newID is still returned and the
                                // session row is kept.
                                this.AddParticipant(party, newID);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogError(string.Format("CreateSession: {0}", ex.Message), ex);
                }
            }

            return newID;
        }

        /// <summary>
        /// Delete the specified session from the database (will delete all associated ChatParties, ChatMessages and ChatRecipients)
        /// </summary>
        /// <param name="session">A valid ChatSession instance to be deleted from the database</param>
        /// <returns>Integer > 0 if successful, otherwise 0</returns>
        //*********************************************************************
        public 
        int DeleteSession(ChatSession session)
        {
            return this.DeleteSession(session.SessionID);
        }

        /// <summary>
        /// Delete the specified session from the database (will delete all associated ChatParties, ChatMessages and ChatRecipients)
        /// </summary>
        /// <param name="ID">ID number of the session to be deleted</param>
        /// <returns>Integer > 0 if successful, otherwise 0</returns>
        //*********************************************************************
        public
        int DeleteSession(int ID)
        {
            int result = 0;
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {
                    //Database contains ON DELETE triggers to delete all parties/session/recipients
                    cmd.CommandText = "DELETE FROM ChatSessions WHERE ID = @id";
                    cmd.Parameters.Add("@id", DbType.Int64);

                    cmd.Parameters[0].Value = ID;

                    // The count covers only ChatSessions rows. Rows removed by the triggers are
                    // not included, so one deleted session returns 1 and an unknown ID returns 0.
                    result = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("DeleteSession Error: {0}", ex.Message), ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the ending time of the specified chat session
        /// </summary>
        /// <param name="session">A valid ChatSession instance</param>
        /// <returns>Integer > 0 if successful, otherwise 0</returns>
        //*********************************************************************
        public 
        int EndSession(ChatSession session)
        {
            int result = 0;
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "UPDATE ChatSessions SET EndTime = @etime WHERE ID = @id";
                    cmd.Parameters.Add("@etime", DbType.DateTime);
                    cmd.Parameters.Add("@id", DbType.Int64);

                    cmd.Parameters[0].Value = session.SessionEnd;
                    cmd.Parameters[1].Value = session.SessionID;

                    result = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("EndSession Error: {0}", ex.Message), ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Adds a new participant to the database. If the parent session ID is invalid, no record will be added,
        /// and zero (0) will be returned.
        /// </summary>
        /// <param name="party">Participant instance to be added to the database</param>
        /// <param name="session">Valid session ID to which this participant belongs</param>
        /// <returns>Any integer greater than zero = ID of new participant. Zero = error.</returns>
        //*********************************************************************
        public 
        int AddParticipant(ChatParticipant party, int session)
        {
            int partyID = 0;
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "INSERT INTO ChatParties(FK_Session, Party, ArrivalTime, DepartureTime) VALUES (@sess, @party, @atime, @dtime)";
                    cmd.Parameters.Add("@sess", DbType.Int64);
                    cmd.Parameters.Add("@party", DbType.String);
                    cmd.Parameters.Add("@atime", DbType.DateTime);
                    cmd.Parameters.Add("@dtime", DbType.DateTime);

                    cmd.Parameters[0].Value = session;
                    cmd.Parameters[1].Value = party.Party;
                    cmd.Parameters[2].Value = party.ArrivalTime;
                    cmd.Parameters[3].Value = party.DepartureTime;

                    int result = cmd.ExecuteNonQuery();
                    if (result > 0)
                    {
                        partyID = GetMaxPartyID();
                        // party.ID becomes the ChatParties key, which ParticipantLeave later uses
                        // to find the row. ParticipantLeave matches 0 rows until this has
                        // happened.
                        party.ID = partyID;
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("AddParticipant Error: {0}", ex.Message), ex);
                }
            }

            return partyID;
        }

        /// <summary>
        /// Updates a Participant's departure time in the database
        /// </summary>
        /// <param name="party">A valid ChatParticipant instance</param>
        /// <returns>Int greater than zero if successful, otherwise zero = error (record not updated)</returns>
        //*********************************************************************
        public
        int ParticipantLeave(ChatParticipant party)
        {
            int result = 0;
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "UPDATE ChatParties SET DepartureTime = @etime WHERE ID = @id";
                    cmd.Parameters.Add("@etime", DbType.DateTime);
                    cmd.Parameters.Add("@id", DbType.Int64);

                    cmd.Parameters[0].Value = party.DepartureTime;
                    cmd.Parameters[1].Value = party.ID;

                    result = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("ParticipantLeave Error: {0}", ex.Message), ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Creates a new inbound or outbound message belonging to the specified ChatSession. OutBound messages
        /// also need to have recipients. For use in flagging IM (Instant Message) messages and their attendant
        /// recipients.
        /// </summary>
        /// <param name="session">A valid ChatSession instance</param>
        /// <param name="msg">A valid ChatMessage instance represending an IM message to be recorded in the database</param>
        /// <returns>MessageID of the created message. If zero, there was an error (message not recorded)</returns>
        //*********************************************************************
        public
        int CreateMessage(ChatSession session, ChatMessage msg)
        {
            int msgID = 0;
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {
                    int dir = 0;
                    // Direction is stored as 1 for inbound and 0 for outbound. The reader side
                    // treats any nonzero value as inbound.
                    if (msg.IsInbound == true) dir = 1;

                    cmd.CommandText = "INSERT INTO ChatMessages(FK_Session, Sender, Inbound, MsgTime, Message) VALUES (@sess, @sender, @inbound, @mtime, @msg)";
                    cmd.Parameters.Add("@sess", DbType.Int64);
                    cmd.Parameters.Add("@sender", DbType.String);
                    cmd.Parameters.Add("@inbound", DbType.Byte);
                    cmd.Parameters.Add("@mtime", DbType.DateTime);
                    cmd.Parameters.Add("@msg", DbType.String);

                    cmd.Parameters[0].Value = session.SessionID;
                    cmd.Parameters[1].Value = msg.Sender;
                    cmd.Parameters[2].Value = dir;
                    cmd.Parameters[3].Value = msg.MessageTime;
                    cmd.Parameters[4].Value = msg.Message;

                    int result = cmd.ExecuteNonQuery();
                    if (result > 0)
                    {
                        msgID = GetMaxMessageID();
                        msg.ID = msgID;

                        //Write message recipients to database
                        foreach (ChatParticipant party in msg.Recipients)
                        {
                            AddRecipient(msg, party);
                        }

                        //Add the message to the specified session
                        if (session.Messages.Contains(msg) == false)
                            session.Messages.Add(msg);
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("CreateMessage Error: {0}", ex.Message), ex);

                }
            }

            return msgID;
        }

        /// <summary>
        /// For use with OutBound messages - adds recipients to a message already recorded in the database.
        /// </summary>
        /// <param name="msg">A ChatMessage instance of an outbound user message, created using the id of an exisiting message.</param>
        /// <param name="recipient">The participant to whom the message was sent.</param>
        /// <returns>Primary key to the database recipient record for this recipient number (0 indicates an error, record not added)</returns>
        //*********************************************************************
        public 
        int AddRecipient(ChatMessage msg, ChatParticipant recipient)
        {
            int partyID = 0;
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {

                    cmd.CommandText = "INSERT INTO ChatRecipients(FK_Message, receiver) VALUES (@msg, @receiver)";
                    cmd.Parameters.Add("@msg", DbType.Int64);
                    cmd.Parameters.Add("@receiver", DbType.String);

                    // msg.ID must already be the stored message key, so this runs only after the
                    // message row exists. CreateMessage calls it after setting msg.ID.
                    cmd.Parameters[0].Value = msg.ID;
                    cmd.Parameters[1].Value = recipient.Party;

                    int result = cmd.ExecuteNonQuery();
                    if (result > 0)
                    {
                        // recipient.ID takes the ChatRecipients key only when it has no key yet,
                        // so a ChatParticipant instance that is also a session participant keeps
                        // its ChatParties key.
                        partyID = GetMaxRecipientID();
                        if (recipient.ID == 0)
                            recipient.ID = partyID;
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("AddRecipient Error: {0}", ex.Message), ex);
                }
            }

            return partyID;
        }

        /// <summary>
        /// Fetches all messages for specified session
        /// </summary>
        /// <param name="sessionID">Primary key for specified ChatSession</param>
        /// <returns>
        /// If session ID exists in the database, all messages for that session are returned
        /// in a list. If there are no messages or the session id was not found, an empty list
        /// is returned.
        /// </returns>
        //*********************************************************************
        public 
        List<ChatMessage> FetchMessages(int sessionID)
        {
            List<ChatMessage> msgList = new List<ChatMessage>();
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "SELECT ID, Sender, Inbound, MsgTime, Message FROM ChatMessages WHERE FK_Session = @session ORDER BY ID ASC";
                    cmd.Parameters.Add("@session", DbType.Int64);

                    cmd.Parameters[0].Value = sessionID;

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader != null)
                    {
                        while (reader.Read() == true)
                        {
                            // IDs are stored as 64-bit integers but read as Int32, which assumes
                            // keys stay within the int range.
                            int id = reader.GetInt32(0);
                            string sender = reader.GetString(1);
                            int inbound = (int)reader.GetByte(2);
                            DateTime mtime = reader.GetDateTime(3);
                            string message = reader.GetString(4);

                            ChatMessage cm = new ChatMessage(id, sender, message);
                            cm.MessageTime = mtime;
                            if (inbound == 0)
                                cm.IsInbound = false;
                            else
                                cm.IsInbound = true;

                            msgList.Add(cm);
                            // FetchRecipients runs while this reader is still open. It takes
                            // m_lock again on the same thread.
                            this.FetchRecipients(cm);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("FetchMessages Error: {0}", ex.Message), ex);
                }
            }
            return msgList;
        }

        /// <summary>
        /// Fetches all messages for specified session. The session instance's Messages property will also be updated
        /// with collection.
        /// </summary>
        /// <param name="session">ChatSession instance</param>
        /// <returns>
        /// If session ID exists in the database, all messages for that session are returned
        /// in a list. If there are no messages or the session id was not found, an empty list
        /// is returned.
        /// </returns>
        //*********************************************************************
        public 
        List<ChatMessage> FetchMessages(ChatSession session)
        {
            // The session's Messages list is replaced by a new list, not filled in place. Any
            // reference to the old list stops tracking the session.
            session.Messages = this.FetchMessages(session.SessionID);
            return session.Messages;
        }

        /// <summary>
        /// Fetches all the outbound message recipients (if any) for the specified message
        /// </summary>
        /// <param name="msg">ChatMessage instance for which you want to retrieve message recipients</param>
        /// <returns>Count of recipients (if any) found for supplied message instance.</returns>
        //*********************************************************************
        public 
        int FetchRecipients(ChatMessage msg)
        {
            int recipientCount = 0;
            SQLiteCommand cmd = sql_conn.CreateCommand();
            // The list is cleared before the query runs, so a failed query leaves the message with
            // no recipients rather than its previous ones.
            msg.Recipients.Clear();
            lock (m_lock)
            {
                try
                {

                    cmd.CommandText = "SELECT ID, Receiver FROM ChatRecipients WHERE FK_Message = @ID";
                    cmd.Parameters.Add("@ID", DbType.Int64);

                    cmd.Parameters[0].Value = msg.ID;

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader != null)
                    {
                        while (reader.Read() == true)
                        {
                            int id = reader.GetInt32(0);
                            string party = reader.GetString(1);

                            ChatParticipant cp = new ChatParticipant(party);
                            cp.ID = id;

                            msg.Recipients.Add(cp);
                            recipientCount++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("FetchRecipients Error: {0}", ex.Message), ex);
                }
            }
            return recipientCount;
        }

        /// <summary>
        /// Fetches all sessions where the party is the session originator. Sessions that this party has joined
        /// but not originated are ignored.
        /// </summary>
        /// <param name="party">Originator name</param>
        /// <returns>
        /// If the party is found in the database as an originator, all the sessions he originated are returned
        /// in a list. If the party id was not found, an empty list is returned. The list contents also are 
        /// updated with all participants for each session.
        /// </returns>
        //*********************************************************************
        public 
        List<ChatSession> FetchSessionsByOriginator(string party)
        {
            List<ChatSession> sessionList = new List<ChatSession>();
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "SELECT ID, StartTime, EndTime, Originator FROM ChatSessions WHERE Originator = @orig ORDER BY StartTime ASC";
                    cmd.Parameters.Add("@orig", DbType.String);

                    cmd.Parameters[0].Value = party;

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader != null)
                    {
                        while (reader.Read() == true)
                        {
                            int id = reader.GetInt32(0);
                            DateTime stime = reader.GetDateTime(1);
                            DateTime etime;
                            // A NULL EndTime marks a session that has not been ended; it is
                            // reported as the start time.
                            if (reader.IsDBNull(2) == true)
                                etime = stime;
                            else
                                etime = reader.GetDateTime(2);

                            string originator = reader.GetString(3);

                            ChatSession session = new ChatSession(id, originator);
                            session.SessionStart = stime;
                            session.SessionEnd = etime;
                            sessionList.Add(session);

                            this.FetchParticipants(session);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("FetchSessionsByOriginator Error: {0}", ex.Message), ex);
                }
            }
            return sessionList;
        }

        /// <summary>
        /// Just as named, returns all sessions in the database. This is useful for writing
        /// reporting functions, etc.
        /// </summary>
        /// <param name="includeParticipants">Flag to tell API whether or not to query for session participants for each session</param>
        /// <returns>A list of all ChatSessions in the database, or an empty list if there are no sessions in the database</returns>
        //*********************************************************************
        public
        List<ChatSession> FetchAllSessions(bool includeParticipants)
        {
            List<ChatSession> sessionList = new List<ChatSession>();
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "SELECT ChatSessions.ID, ChatSessions.StartTime, ChatSessions.EndTime, ChatSessions.Originator " +
                                      "FROM ChatSessions ORDER BY StartTime ASC";
                                   
                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader != null)
                    {
                        while (reader.Read() == true)
                        {
                            int id = reader.GetInt32(0);
                            DateTime stime = reader.GetDateTime(1);
                            DateTime etime = stime;
                            // A NULL EndTime leaves etime at the start time, the same mapping the
                            // other session queries use.
                            if (reader.IsDBNull(2) == false)
                                etime = reader.GetDateTime(2);

                            string originator = reader.GetString(3);

                            ChatSession session = new ChatSession(id, originator);
                            session.SessionStart = stime;
                            session.SessionEnd = etime;
                            sessionList.Add(session);

                            if(includeParticipants == true)
                                this.FetchParticipants(session);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("FetchAllSessions Error: {0}", ex.Message), ex);
                }
            }
            return sessionList;
        }


        /// <summary>
        /// Fetches all sessions in which the party was a participant. 
        /// </summary>
        /// <param name="party">The name of particpant to be found in session records</param>
        /// <returns>
        /// If the party is found in the database, all the sessions in which he is a participant 
        /// returned in a list. If the party id was not found, an empty list is returned.
        /// The list contents also are updated with all participants for each session.
        /// </returns>
        //*********************************************************************
        public 
        List<ChatSession> FetchSessions(string party)
        {
            List<ChatSession> sessionList = new List<ChatSession>();
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {
                    // This is a join on ChatParties. If the same party appears in a session more
                    // than once, that session is returned once per matching row.
                    cmd.CommandText = "SELECT ChatSessions.ID, ChatSessions.StartTime, ChatSessions.EndTime, ChatSessions.Originator, ChatParties.Party from ChatSessions, ChatParties ";
                    cmd.CommandText += "WHERE ChatParties.Party = @party and ChatParties.FK_Session = ChatSessions.ID ORDER BY ChatSessions.StartTime ASC";

                    cmd.Parameters.Add("@party", DbType.String);

                    cmd.Parameters[0].Value = party;

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader != null)
                    {
                        while (reader.Read() == true)
                        {
                            int id = reader.GetInt32(0);
                            DateTime stime = reader.GetDateTime(1);
                            DateTime etime;
                            if (reader.IsDBNull(2) == false)
                                etime = reader.GetDateTime(2);
                            else
                                etime = stime;

                            string originator = reader.GetString(3);

                            ChatSession session = new ChatSession(id, originator);
                            session.SessionStart = stime;
                            session.SessionEnd = etime;
                            sessionList.Add(session);

                            this.FetchParticipants(session);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("FetchSessions({0}) Error: {1}", party, ex.Message), ex);
                }
            }
            return sessionList;
        }

        /// <summary>
        /// This API returns a list of Sessions that belong to the specified originator/party combination. 
        /// This is used mostly by forms that need to display messages that belong to a set of participants.
        /// one participant has moved to a new location and started a new session. Each embedded session is logged 
        /// as a separate session, so a chain of sessions (punit > pcam > punit > pcam) has 4 session records in 
        /// the database, but only the youngest child is of interest when fetching chat messages. This routine 
        /// skips sessions that start before the end of the previously returned session, so only the youngest
        /// child sessions are returned.
        /// </summary>
        /// <param name="orig">The originator party for all sessions</param>
        /// <param name="party">The other participant we are looking for</param>
        /// <returns>
        /// IF the specified session originator is found, there will be at least one session in the returned list.
        /// If the specified recipient was not found in the specified session, an empty list is returned.
        /// </returns>
        //*********************************************************************
        public
        List<ChatSession> FetchSessions(string orig, string party)
        {
            List<ChatSession> sessionList = new List<ChatSession>();
            SQLiteCommand cmd = sql_conn.CreateCommand();
            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "SELECT ChatSessions.ID, ChatSessions.StartTime, ChatSessions.EndTime, ChatSessions.Originator, ChatParties.Party from ChatSessions, ChatParties ";
                    cmd.CommandText += "WHERE ChatSessions.Originator = @originator AND ChatParties.Party = @party and ChatParties.FK_Session = ChatSessions.ID ORDER BY ChatSessions.StartTime ASC";
                    cmd.Parameters.Add("@originator", DbType.String);
                    cmd.Parameters.Add("@party", DbType.String);

                    cmd.Parameters[0].Value = orig;
                    cmd.Parameters[1].Value = party;

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    // HasRows is checked only to skip the loop setup; Read alone would also return
                    // false on an empty result.
                    if (reader != null &&  reader.HasRows == true)
                    {
                        // Starting at DateTime.MinValue means the first row always passes the
                        // filter, so at least one session comes back whenever the join matches
                        // anything.
                        DateTime prevEnd = DateTime.MinValue;
                        while (reader.Read() == true)
                        {
                            int id = reader.GetInt32(0);
                            DateTime stime = reader.GetDateTime(1);
                            DateTime etime;
                            if (reader.IsDBNull(2) == false)
                                etime = reader.GetDateTime(2);
                            else
                                etime = stime;

                            string originator = reader.GetString(3);
                            string recipient = reader.GetString(4);

                            // Rows arrive in StartTime order, and a row is kept only if it starts
                            // at or after the end of the last kept row. For example, with A
                            // 10:00–10:30, B 10:05–10:20 and C 10:40–10:50, A is kept, B is
                            // skipped because 10:05 is before 10:30, and C is kept.
                            if (stime >= prevEnd)
                            {
                                //Get only the youngest child
                                ChatSession session = new ChatSession(id, originator);
                                session.SessionStart = stime;
                                session.SessionEnd = etime;
                                sessionList.Add(session);
                                // A session with no stored EndTime has etime equal to its start
                                // time here. The next session is then kept if it starts at or
                                // after that start time, whether or not the open session has
                                // really ended.
                                prevEnd = etime;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("FetchSessions({0}, {1}) Error: {2}", orig, party, ex.Message), ex);
                }

                //fetch session participants
                foreach (ChatSession s in sessionList)
                {
                    FetchParticipants(s);
                }
            }
            return sessionList;
        }

        /// <summary>
        /// Internal function used to query and get all participants for particular session
        /// </summary>
        /// <param name="session">A valid ChatSession instance representing the session being queried</param>
        /// <returns>Number of participants found for the specified session</returns>
        //*********************************************************************
        public 
        int FetchParticipants(ChatSession session)
        {
            int partyCount = 0;
            SQLiteCommand cmd = sql_conn.CreateCommand();
            // Cleared before the query runs, so a failed query leaves the session with no
            // participants rather than stale ones.
            session.Participants.Clear();
            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "SELECT ID, Party, ArrivalTime, DepartureTime FROM ChatParties WHERE FK_Session = @ID";
                    cmd.Parameters.Add("@ID", DbType.Int64);

                    cmd.Parameters[0].Value = session.SessionID;

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader != null)
                    {
                        while (reader.Read() == true)
                        {
                            int id = reader.GetInt32(0);
                            string party = reader.GetString(1);
                            DateTime atime = reader.GetDateTime(2);
                            DateTime dtime;
                            // A NULL DepartureTime is reported as the arrival time, so a party who
                            // has not left appears to have left at arrival.
                            if (reader.IsDBNull(3) == true)
                                dtime = atime;
                            else
                                dtime = reader.GetDateTime(3);

                            ChatParticipant cp = new ChatParticipant(party);
                            cp.ID = id;
                            cp.ArrivalTime = atime;
                            cp.DepartureTime = dtime;

                            session.Participants.Add(cp);
                            partyCount++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(string.Format("FetchParticipants Error: {0}", ex.Message), ex);
                }
            }
            return partyCount;
        }

        /// <summary>
        /// Returns the count of sessions in the database.
        /// </summary>
        /// <returns>The number of session records in the table</returns>
        //*********************************************************************
        public
        int GetSessionCount()
        {
            int count = 0;
            try
            {
                string sql;
                // This command does not take m_lock, unlike the other query methods.
                SQLiteCommand cmd = new SQLiteCommand();

                sql = "SELECT COUNT(ID) FROM ChatSessions;";
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = this.sql_conn;
                object scalar = cmd.ExecuteScalar();
                if (scalar is int)
                    count = (int)scalar;
                else
                    count = Convert.ToInt32(scalar);
            }
            catch (Exception ex)
            {
                this.LogError("GetSessionCount Error: " + ex.Message, ex);
            }

            return count;
        }

    #region Internal Functions
        //*********************************************************************
        internal 
        bool CreateDB(string path)
        {
            bool result = false;
            try
            {
                // The first Open creates the file, and the tables and triggers are then created on
                // that same connection.
                this.sql_conn = new SQLiteConnection("Data Source=" + path + ";Version=3;Compress=True;");
                sql_conn.Open();
                SQLiteCommand cmd = this.sql_conn.CreateCommand();

                //ChatSessions table
                cmd.CommandText = "CREATE TABLE ChatSessions(ID INTEGER PRIMARY KEY, StartTime DATETIME, EndTime DATETIME, Originator TEXT(10))";
                cmd.ExecuteNonQuery();

                //ChatParties table
                cmd.CommandText = "CREATE TABLE ChatParties(ID INTEGER PRIMARY KEY, FK_Session INTEGER, Party TEXT(10), ArrivalTime DATETIME, DepartureTime DATETIME)";
                cmd.ExecuteNonQuery();

                //ChatMessages table
                cmd.CommandText = "CREATE TABLE ChatMessages(ID INTEGER PRIMARY KEY, FK_Session INTEGER, Inbound BYTE, Sender TEXT(10), MsgTime DATETIME, Message TEXT)";
                cmd.ExecuteNonQuery();

                //ChatRecipients table
                cmd.CommandText = "CREATE TABLE ChatRecipients(ID INTEGER PRIMARY KEY, FK_Message INTEGER, Receiver TEXT(10))";
                cmd.ExecuteNonQuery();

                //Deletion triggers
                cmd.CommandText = "CREATE TRIGGER delete_parties DELETE ON ChatSessions\n" + "BEGIN\n" + "DELETE FROM ChatParties WHERE ChatParties.FK_Session = old.ID;\n" +
                                  "END;";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "CREATE TRIGGER delete_messages DELETE ON ChatSessions\n" + "BEGIN\n" + "DELETE FROM ChatMessages WHERE ChatMessages.FK_Session = old.ID;\n" +
                                  "END;";
                cmd.ExecuteNonQuery();
                // This trigger is on ChatMessages, so deleting a session reaches recipients in two
                // steps. The session delete fires delete_messages, and each removed message then
                // fires this trigger.
                cmd.CommandText = "CREATE TRIGGER delete_recipients DELETE ON ChatMessages\n" + "BEGIN\n" + "DELETE FROM ChatRecipients WHERE ChatRecipients.FK_Message = old.ID;\n" +
                                  "END;";
                cmd.ExecuteNonQuery();
                result = true;
            }
            catch (Exception ex)
            {
                this.LogError(string.Format("CreateDB Error: {0}", ex.Message), ex);
            }

            return result;
        }

        //**********************************************************************
        internal 
        bool OpenDB(string path)
        {
            bool result = false;
            try
            {
                // New=False opens an existing file only. This branch runs only after File.Exists
                // has returned true.
                this.sql_conn = new SQLiteConnection("Data Source=" + path + ";Version=3;New=False;Compress=True;");
                sql_conn.Open();
                result = true;
            }
            catch (Exception ex)
            {
                LogError("Error Opening database: " + ex.Message, ex);
            }
            return result;
        }

        //**********************************************************************
        internal 
        void CloseDB()
        {
            if (sql_conn != null)
            {
                // Errors from Close are ignored so that the field and the path are always reset.
                try { sql_conn.Close(); }
                catch { }
                sql_conn = null;
                // After this call, every command method throws on the null connection. That
                // exception is caught and logged inside each method.
                m_curPath = string.Empty;
            }
        }

        //**********************************************************************
        internal 
        int GetMaxSessionID()
        {
            return GetMaxID("ChatSessions");
        }

        //**********************************************************************
        internal 
        int GetMaxPartyID()
        {
            return GetMaxID("ChatParties");
        }

        //**********************************************************************
        internal 
        int GetMaxMessageID()
        {
            return GetMaxID("ChatMessages");
        }

        //**********************************************************************
        internal 
        int GetMaxRecipientID()
        {
            return GetMaxID("ChatRecipients");
        }

        //**********************************************************************
        internal
        int GetMaxID(string tableName)
        {
            int id = 0; //invalid
            try
            {
                string sql;
                SQLiteCommand cmd = new SQLiteCommand();

                // The table name is pasted into the SQL text rather than bound, because
                // identifiers cannot be parameters. Callers must pass one of the four fixed table
                // names used by the wrappers above.
                sql = "SELECT MAX(ID) FROM " + tableName + ";";
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = this.sql_conn;
                // SQLite returns MAX and COUNT as a 64-bit integer, so the int branch rarely
                // matches and Convert.ToInt32 narrows the value. On an empty table MAX gives
                // DBNull, the conversion throws, and 0 comes back after the error is logged.
                object scalar = cmd.ExecuteScalar();
                if (scalar is int)
                    id = (int)scalar;
                else
                    id = Convert.ToInt32(scalar);
            }
            catch (Exception ex)
            {
                this.LogError("GetMaxID Error: " + ex.Message, ex);
            }

            return id;
        }

        //******************************************************************
        internal 
        void LogError(string msg, Exception ex)
        {
            // With no handler attached, errors are dropped. A failure then shows only through the
            // 0, false or empty-list return values.
            if (this.OnDbError != null)
                this.OnDbError(this, msg, ex);
        }

    #endregion
    }

}
