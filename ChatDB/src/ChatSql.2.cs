/*
 * Stores chat sessions, their participants, messages and message recipients in a SQLite file, and
 * rebuilds the object model from it. The constructor opens an existing file or creates one with
 * four tables and three delete triggers; every other call needs that connection. Each write runs
 * one parameterized command under m_lock. It then reads MAX(ID) of that table to learn the new
 * row's key and writes the key back into the object. Creates and fetches cascade: sessions pull
 * their participants and messages pull their recipients through nested calls inside the same lock.
 * Errors are printed to the console and become a 0 or an empty or partial result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SQLite;   // install from http://system.data.sqlite.org/
using System.IO;


namespace ChatDB
{
    public class ChatSql
    {
        /// <summary>
        /// Single connection shared by every command. CreateDB or OpenDB assign it and CloseDB sets
        /// it to null. Most methods call CreateCommand on it before their try block, so a null
        /// connection throws to the caller instead of being logged.
        /// </summary>
        internal SQLiteConnection sql_conn;
        /// <summary>
        /// Records the path given to the constructor; CloseDB resets it to empty.
        /// </summary>
        internal string m_curPath = string.Empty;
        /// <summary>
        /// Serializes the commands of this instance across threads. Monitor locks are re-entrant,
        /// so CreateSession and CreateMessage can call AddParticipant and AddRecipient while
        /// already holding it. GetMaxID takes no lock and is called from inside a writer's lock.
        /// </summary>
        internal object m_lock = new Object();


        /// <summary>
        /// An existing file is opened as it is, without creating tables in it; a missing file is
        /// created with the schema. If opening an existing file fails, the error is only printed
        /// and no new database is made.
        /// </summary>
        public ChatSql( string path)
        {
            m_curPath = path;

            // see if it exists, try to open it if it does,
            // create it if it doesn't
            if (File.Exists(path))
            {
                if (OpenDB(path) == true)
                {
                    return;
                }
            }
            else
            {
                CreateDB(path);
            }

        }


        //
        // CreateSession:
        //   given a ChatSession object create a database entry
        //
        //   Note: the session object and db must have an implicit agreement
        //         on the interpretation of the SessionID, otherwise you'll 
        //         be begging for trouble
        //
        
        public int CreateSession(ChatSession session)
        {
            // Returns the new session ID, or 0 if the insert changed no row or threw.
            int retCode = 0;

            SQLiteCommand cmd = sql_conn.CreateCommand();

            lock (m_lock)
            {
                try
                {
                    // Only start time and originator are written. EndTime stays NULL until
                    // EndSession, and the fetch methods report a NULL end as the start time.
                    cmd.CommandText = "INSERT INTO ChatSessions(StartTime, Originator) VALUES (@stime, @orig)";

                    cmd.Parameters.Add("@stime", DbType.DateTime);
                    cmd.Parameters.Add("@orig", DbType.String);

                    cmd.Parameters[0].Value = session.SessionStart;
                    cmd.Parameters[1].Value = session.Originator;

                    int rows = cmd.ExecuteNonQuery();
                    if (rows > 0)
                    {
                        // ID is an INTEGER PRIMARY KEY, so SQLite assigns it as the rowid,
                        // normally one above the current maximum. Reading MAX(ID) under the same
                        // lock therefore yields the row just inserted. For example, with rows 1 to
                        // 4 present the insert gets 5 and this returns 5.
                        retCode = GetMaxSessionID();

                        // save it off always
                        session.SessionID = retCode;

                        // save off the initial participants as well
                        if (session.Participants.Count > 0)
                        {
                            // Each participant is inserted under the new session ID and gets its
                            // own ChatParties ID. AddParticipant logs its own errors, so a failure
                            // partway leaves the earlier rows stored, and this method still
                            // returns the session ID.
                            foreach (ChatParticipant person in session.Participants)
                            {
                                AddParticipant(person, retCode);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Callers can detect failure only through the 0 return value.
                    Console.WriteLine("CreateSession Error: {0}", ex.Message);
                }
            }

            return retCode;
        }


        //
        // DeleteSession:
        //   given a ChatSession object delete its database entry
        //
        //   Note: the session object and db must have an implicit agreement
        //         on the interpretation of the SessionID, otherwise you'll 
        //         be begging for trouble
        //

        public int DeleteSession(ChatSession session)
        {
            // Returns the number of ChatSessions rows removed: 1 for a stored ID, or 0 for an
            // unknown ID or an error. The in-memory session, including its SessionID, is left as
            // it was.
            int retCode = 0;

            SQLiteCommand cmd = sql_conn.CreateCommand();

            lock (m_lock)
            {
                try
                {
                    // The delete_parties and delete_messages triggers remove this session's rows.
                    // Removing the messages fires delete_recipients, so this one statement clears
                    // the session's data in all four tables.
                    cmd.CommandText = "DELETE FROM ChatSessions WHERE ID = @id";

                    cmd.Parameters.Add("@id", DbType.Int64);

                    cmd.Parameters[0].Value = session.SessionID;

                    retCode = cmd.ExecuteNonQuery();

                    // the db triggers propegate the delete to the 
                    // dependent records
                }
                catch (Exception ex)
                {
                    Console.WriteLine("DeleteSession Error: {0}", ex.Message);
                }
            }

            return retCode;
        }


        //
        // EndSession:
        //

        public int EndSession(ChatSession session)
        {
            // Writes SessionEnd exactly as the object holds it, so the caller sets it first;
            // otherwise the constructor default, the creation time, is stored. Returns rows
            // updated, or 0 when the ID has no row.
            int retCode = 0;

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

                    retCode = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("EndSession Error: {0}", ex.Message);
                }
            }

            return retCode;
        }


        //
        // AddParticipant:
        //   equiv of a sign-in
        

        public int AddParticipant(ChatParticipant party, int session)
        {
            // Inserts one ChatParties row under the given session ID, which is not checked against
            // ChatSessions. The new row ID is stored in party.ID and returned, or 0 is returned on
            // failure. The party is not added to any ChatSession's Participants list.
            int retCode = 0;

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
                    // Both times come from the object. A freshly constructed participant has
                    // arrival equal to departure, its creation time, until ParticipantLeave
                    // updates the departure.
                    cmd.Parameters[2].Value = party.ArrivalTime;
                    cmd.Parameters[3].Value = party.DepartureTime;

                    int rows = cmd.ExecuteNonQuery();
                    if (rows > 0)
                    {
                        retCode = GetMaxPartyID();
                        party.ID = retCode;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("AddParticipant Error: {0}", ex.Message);
                }
            }

            return retCode;
        }


        //
        // ParticipantLeave:
        //   equiv of a sign-off
        //

        public int ParticipantLeave(ChatParticipant party)
        {
            // Matches the row by party.ID, so the party must first be stored by AddParticipant or
            // loaded by FetchParticipants. The shown inserts never assign ID 0, so an unsaved
            // party updates nothing and 0 is returned.
            int retCode = 0;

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

                    retCode = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ParticipantLeave Error: {0}", ex.Message);
                }
            }
            
            return retCode;

        }


        public int CreateMessage(ChatSession session, ChatMessage msg)
        {
            // Returns the new ChatMessages ID, or 0 on failure.
            int retCode = 0;

            SQLiteCommand cmd = sql_conn.CreateCommand();

            lock (m_lock)
            {
                try
                {
                    // The flag is stored as 0 or 1; FetchMessages reads it back with GetByte and
                    // treats any nonzero value as inbound.
                    int bInbound = 0;
                    if (msg.IsInbound)
                    {
                        bInbound = 1;
                    }

                    // FK_Session comes from session.SessionID, so the session must already be
                    // created for its messages to be found by FetchMessages.
                    cmd.CommandText = "INSERT INTO ChatMessages(FK_Session, Sender, Inbound, MsgTime, Message) VALUES (@sess, @sender, @inbound, @mtime, @msg)";

                    cmd.Parameters.Add("@sess", DbType.Int64);
                    cmd.Parameters.Add("@sender", DbType.String);
                    cmd.Parameters.Add("@inbound", DbType.Byte);
                    cmd.Parameters.Add("@mtime", DbType.DateTime);
                    cmd.Parameters.Add("@msg", DbType.String);

                    cmd.Parameters[0].Value = session.SessionID;
                    cmd.Parameters[1].Value = msg.Sender;
                    cmd.Parameters[2].Value = bInbound;
                    cmd.Parameters[3].Value = msg.MessageTime;
                    cmd.Parameters[4].Value = msg.Message;

                    int rows = cmd.ExecuteNonQuery();
                    if (rows > 0)
                    {
                        // msg.ID has to be set before the recipient loop because AddRecipient keys
                        // each ChatRecipients row by msg.ID.
                        retCode = GetMaxMessageID();
                        msg.ID = retCode;


                        // write the recipients into the separate table
                        foreach (ChatParticipant party in msg.Recipients)
                        {
                            // AddRecipient gives each recipient object the ID of its
                            // ChatRecipients row, replacing any ChatParties ID the same object
                            // held.
                            AddRecipient(msg, party);
                        }

                        // ChatMessage does not override Equals, so Contains compares references.
                        // The same object is never added twice, but a separate object with equal
                        // fields would be.
                        if (session.Messages.Contains(msg) == false)
                        {
                            session.Messages.Add(msg);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("CreateMessage Error: {0}", ex.Message);
                }
            }

            return retCode;
        }

        public int AddRecipient(ChatMessage msg, ChatParticipant recipient)
        {
            // Stores only the recipient's Party name, not its times. Returns the new
            // ChatRecipients ID, or 0.
            int retCode = 0;

            SQLiteCommand cmd = sql_conn.CreateCommand();

            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "INSERT INTO ChatRecipients(FK_Message, receiver) VALUES (@msg, @receiver)";

                    cmd.Parameters.Add("@msg", DbType.Int64);
                    cmd.Parameters.Add("@receiver", DbType.String);

                    // Links the row through msg.ID, so the message must already be stored;
                    // CreateMessage sets the ID before it calls here.
                    cmd.Parameters[0].Value = msg.ID;
                    cmd.Parameters[1].Value = recipient.Party;

                    int rows = cmd.ExecuteNonQuery();
                    if (rows > 0)
                    {
                        retCode = GetMaxRecipientID();
                        recipient.ID = retCode;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("AddRecipient Error: {0}", ex.Message);
                }
            }

            return retCode;
        }


        public List<ChatMessage> FetchMessages(ChatSession session)
        {
            // Rows come back in ascending ID, which is insertion order. Each message is loaded
            // with its recipients.
            List<ChatMessage> msgList = new List<ChatMessage>();

            SQLiteCommand cmd = sql_conn.CreateCommand();

            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "SELECT ID, Sender, Inbound, MsgTime, Message FROM ChatMessages WHERE FK_Session = @session ORDER BY ID ASC";

                    cmd.Parameters.Add("@session", DbType.Int64);

                    cmd.Parameters[0].Value = session.SessionID;

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            int id = reader.GetInt32(0);
                            string party = reader.GetString(1);
                            int inbound = (int)reader.GetByte(2);
                            DateTime whenTime = reader.GetDateTime(3);
                            string message = reader.GetString(4);

                            // The constructor stamps the current time; it is replaced by the
                            // stored MsgTime on the next line.
                            ChatMessage msg = new ChatMessage(id, party, message);
                            msg.MessageTime = whenTime;
                            // Any nonzero stored byte counts as inbound.
                            msg.IsInbound = (inbound == 0) ? false : true;

                            msgList.Add(msg);

                            // go get the recipients
                            FetchRecipients(msg);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FetchMessages Error: {0}", ex.Message);
                }
            }

            // The session's Messages list is replaced, not merged, even after an error. It then
            // holds only the messages read before the failure.
            session.Messages = msgList;

            return msgList;
        }

        public int FetchRecipients(ChatMessage msg)
        {
            // Returns how many recipients were loaded for the message.
            int retCode = 0;

            SQLiteCommand cmd = sql_conn.CreateCommand();

            // Clearing first makes repeated fetches replace the list instead of appending to it.
            // Because this happens before the query, the list stays empty if the query fails.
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
                        while (reader.Read())
                        {
                            int id = reader.GetInt32(0);
                            string party = reader.GetString(1);

                            // Each recipient gets its ChatRecipients row ID. Its arrival and
                            // departure are the load time because the table has no time columns.
                            ChatParticipant person = new ChatParticipant(party);
                            person.ID = id;

                            msg.Recipients.Add(person);

                            retCode++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FetchRecipients Error: {0}", ex.Message);
                }
            }

            return retCode;
        }

        public List<ChatSession> FetchSessionsByOriginator(string party)
        {
            // Matches Originator with SQL '=', which uses SQLite's default binary collation here
            // and so is case-sensitive, unlike the case-insensitive check in ChatSession.ToString.
            List<ChatSession> sessList = new List<ChatSession>();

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
                        while (reader.Read())
                        {
                            int id = reader.GetInt32(0);
                            DateTime startTime = reader.GetDateTime(1);
                            DateTime endTime;

                            // A session that was never ended has a NULL EndTime and is reported
                            // with its end equal to its start.
                            if (reader.IsDBNull(2))
                            {
                                endTime = startTime;
                            }
                            else
                            {
                                endTime = reader.GetDateTime(2);
                            }

                            string originator = reader.GetString(3);

                            ChatSession session = new ChatSession(id, originator);
                            session.SessionStart = startTime;
                            session.SessionEnd = endTime;

                            sessList.Add(session);

                            // go get the participant list
                            FetchParticipants(session);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FetchSessionsByOriginator Error: {0}", ex.Message);
                }
            }

            return sessList;
        }


        //
        // FetchAllSessions:
        //    returns a list of all of the sessions stored within
        //    the database.  Set the includeParticipants parameter to true if
        //    you want to also populate the Participants array in each ChatSession
        //    object in the result.
        //

        public List<ChatSession> FetchAllSessions(bool includeParticipants)
        {
            List<ChatSession> sessList = new List<ChatSession>();

            SQLiteCommand cmd = sql_conn.CreateCommand();

            lock (m_lock)
            {
                try
                {
                    // Sorted by start time; sessions with equal starts come in whatever order
                    // SQLite returns them.
                    cmd.CommandText = "SELECT ChatSessions.ID, ChatSessions.StartTime, ChatSessions.EndTime, ChatSessions.Originator FROM ChatSessions ORDER BY StartTime ASC";

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            int id = reader.GetInt32(0);
                            DateTime startTime = reader.GetDateTime(1);
                            // The end defaults to the start and is overwritten only when the
                            // column is not NULL.
                            DateTime endTime = startTime;

                            if (!reader.IsDBNull(2))
                            {
                                // see if there's an end time
                                endTime = reader.GetDateTime(2);
                            }

                            string originator = reader.GetString(3);

                            ChatSession session = new ChatSession(id, originator);
                            session.SessionStart = startTime;
                            session.SessionEnd = endTime;

                            sessList.Add(session);

                            if (includeParticipants == true)
                            {
                                // the caller has asked for the participant list
                                FetchParticipants(session);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FetchAllSessions Error: {0}", ex.Message);
                }
            }

            return sessList;

        }

        public List<ChatSession> FetchSessions(string party)
        {
            // Finds sessions in which the party has a ChatParties row by joining the two tables on
            // FK_Session. A session yields one entry per matching ChatParties row, so a party
            // added to the same session twice makes that session appear twice.
            List<ChatSession> sessList = new List<ChatSession>();

            SQLiteCommand cmd = sql_conn.CreateCommand();

            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "SELECT ChatSessions.ID, ChatSessions.StartTime, ChatSessions.EndTime, ChatSessions.Originator, ChatParties.Party from ChatSessions, ChatParties ";
                    cmd.CommandText += "WHERE ChatParties.Party = @party and ChatParties.FK_Session = ChatSessions.ID ORDER BY ChatSessions.StartTime ASC";

                    cmd.Parameters.Add("@party", DbType.String);

                    cmd.Parameters[0].Value = party;

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            int id = reader.GetInt32(0);
                            DateTime startTime = reader.GetDateTime(1);
                            DateTime endTime;

                            if (!reader.IsDBNull(2))
                            {
                                // see if there's an end time
                                endTime = reader.GetDateTime(2);
                            }
                            else
                            {
                                // default to the start time
                                endTime = startTime;
                            }

                            string originator = reader.GetString(3);

                            // FetchParticipants then fills this object with every party of the
                            // session, not only the one searched for.
                            ChatSession session = new ChatSession(id, originator);
                            session.SessionStart = startTime;
                            session.SessionEnd = endTime;

                            sessList.Add(session);

                            // go get the participant list
                            FetchParticipants(session);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FetchSessions Error: {0}", ex.Message);
                }
            }

            return sessList;
        }


        public List<ChatSession> FetchSessions(string orig, string party)
        {
            // Like the one-argument overload, but also requires the given originator. It keeps a
            // session only if it starts no earlier than the end of the last session kept.
            List<ChatSession> sessList = new List<ChatSession>();

            SQLiteCommand cmd = sql_conn.CreateCommand();

            lock (m_lock)
            {
                try
                {
                    cmd.CommandText = "SELECT ChatSessions.ID, ChatSessions.StartTime, ChatSessions.EndTime, ChatSessions.Originator, ChatParties.Party from ChatSessions, ChatParties ";
                    cmd.CommandText += "WHERE ChatSessions.Originator = @originator AND ChatParties.Party = @party and ChatParties.FK_Session = ChatSessions.ID ORDER BY ChatSessions.StartTime ASC";

                    cmd.Parameters.Add("@originator", DbType.String);
                    cmd.Parameters[0].Value = orig;

                    cmd.Parameters.Add("@party", DbType.String);

                    cmd.Parameters[1].Value = party;

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    // An empty result skips the loop and returns an empty list.
                    if (reader != null && reader.HasRows)
                    {
                        // Holds the end time of the most recently kept session; MinValue lets the
                        // first row always pass.
                        DateTime largest = DateTime.MinValue;       // earliest possible date

                        while (reader.Read())
                        {
                            int id = reader.GetInt32(0);
                            DateTime startTime = reader.GetDateTime(1);
                            DateTime endTime;

                            if (!reader.IsDBNull(2))
                            {
                                // see if there's an end time
                                endTime = reader.GetDateTime(2);
                            }
                            else
                            {
                                // default to the start time
                                endTime = startTime;
                            }

                            string originator = reader.GetString(3);
                            string me = reader.GetString(4);

                            // skip sessions that start before the end of the
                            // last one taken; sessions without an end time
                            // make this impossible to do in the sql

                            if (startTime >= largest)
                            {
                                // Example: rows start at 10:00 (ending 10:30), 10:15 (ending
                                // 10:20) and 10:30. The first is kept and sets largest to 10:30.
                                // The second is skipped because 10:15 is before 10:30, and the
                                // third is kept because 10:30 is not earlier than 10:30. Skipped
                                // rows never change largest.
                                ChatSession session = new ChatSession(id, originator);
                                session.SessionStart = startTime;
                                session.SessionEnd = endTime;

                                sessList.Add(session);

                                // save off
                                largest = endTime;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FetchSessions Error: {0}", ex.Message);
                }

                // Participants are fetched only after the reader loop has finished, and still
                // under m_lock. Sessions kept before an exception still get their participants.
                foreach (ChatSession session in sessList)
                {
                    // go get the participant list
                    FetchParticipants(session);
                }
            }

            return sessList;
        }


        public int FetchParticipants(ChatSession session)
        {
            // Returns the number of participants loaded. The list is cleared before the query, so
            // it stays empty if the query fails.
            int retCode = 0;

            SQLiteCommand cmd = sql_conn.CreateCommand();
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
                        while (reader.Read())
                        {
                            int id = reader.GetInt32(0);
                            string party = reader.GetString(1);
                            DateTime arrive = reader.GetDateTime(2);
                            DateTime depart;

                            // A NULL DepartureTime is reported as the arrival time.
                            if (reader.IsDBNull(3))
                            {
                                depart = arrive;
                            }
                            else
                            {
                                depart = reader.GetDateTime(3);
                            }

                            ChatParticipant person = new ChatParticipant(party);
                            person.ID = id;
                            person.ArrivalTime = arrive;
                            person.DepartureTime = depart;

                            session.Participants.Add(person);

                            retCode++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FetchParticipants Error: {0}", ex.Message);
                }
            }

            return retCode;
        }


        public int GetSessionCount()
        {
            // Counts the rows in ChatSessions. An INTEGER PRIMARY KEY is never NULL, so COUNT(ID)
            // equals the row count.
            int retCode = 0;

            try
            {
                string strCount = "SELECT COUNT(ID) FROM ChatSessions;";

                SQLiteCommand cmd = new SQLiteCommand();
                cmd.CommandText = strCount;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = sql_conn;

                object result = cmd.ExecuteScalar();

                // System.Data.SQLite returns integer results as a 64-bit long, so the Convert
                // branch is the one normally taken. A value above int.MaxValue would throw
                // OverflowException, be logged, and 0 would be returned.
                if (result is int)
                {
                    retCode = (int)result;
                }
                else
                {
                    retCode = Convert.ToInt32(result);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("GetSessionCount Error: " + ex.Message);
            }

            return retCode;
        }


        //
        // CreateDB:
        //   given a path, create the database
        //
        //   a session will group the message traffic for a given
        //    connect/disconnect cycle, so define a new one 
        //    each time a new connection is established.  All
        //    message traffic occurring within the span of a
        //    given session (# connections, with N messages 
        //    flowing) will be grouped together
        //
        //   a message in turn will have # recipients, which
        //   are stored in a separate table
        //

        internal bool CreateDB(string path)
        {
            // Returns true only when the connection opens and all seven statements succeed. A
            // failure partway leaves sql_conn open with only the tables created so far.
            bool retCode = false;

            try
            {
                // SQLite creates the file during Open when it does not exist.
                sql_conn = new SQLiteConnection("Data Source=" + path + ";Version=3;Compress=True;");
                sql_conn.Open();

                // One command object is reused for every statement, and only CommandText changes
                // between them.
                SQLiteCommand cmd = sql_conn.CreateCommand();


                //
                // create a table that stores the logon/logoff
                // the mobile connection will start a new
                // session, and logoff will close it
                //

                cmd.CommandText = "CREATE TABLE ChatSessions(ID INTEGER PRIMARY KEY, StartTime DATETIME, EndTime DATETIME, Originator TEXT(10))";
                // SQLite does not enforce the length in TEXT(10), so longer originator names are
                // stored whole.
                cmd.ExecuteNonQuery();


                //
                // create a table that stores the connection
                // to the parties in each chat
                //

                cmd.CommandText = "CREATE TABLE ChatParties(ID INTEGER PRIMARY KEY, FK_Session INTEGER, Party TEXT(10), ArrivalTime DATETIME, DepartureTime DATETIME)";
                // FK_Session is a plain INTEGER with no FOREIGN KEY clause, so SQLite does not
                // check it. Cleanup on delete relies on the triggers below.
                cmd.ExecuteNonQuery();


                //
                // create a message table.  this table stores each
                // message received/sent in the context of the
                // chat session that it belongs to
                //

                cmd.CommandText = "CREATE TABLE ChatMessages(ID INTEGER PRIMARY KEY, FK_Session INTEGER, Inbound BYTE, Sender TEXT(10), MsgTime DATETIME, Message TEXT)";
                // SQLite gives the BYTE type numeric affinity, so the 0 or 1 flag is stored as an
                // integer.
                cmd.ExecuteNonQuery();


                //
                // create a table that stores the recipients of a message.  since
                // a 'one to many' exists (1 message, many recipients), we split
                // the recipient list into  a separate table
                //

                cmd.CommandText = "CREATE TABLE ChatRecipients(ID INTEGER PRIMARY KEY, FK_Message INTEGER, Receiver TEXT(10))";
                cmd.ExecuteNonQuery();


                //
                // set up an integrity links between tables
                // so that after a delete, all dependent records
                // deleted
                //

                cmd.CommandText = "CREATE TRIGGER delete_parties DELETE ON ChatSessions\n" +
                                  "BEGIN\n" +
                                  "DELETE FROM ChatParties WHERE ChatParties.FK_Session = old.ID;\n" +
                                  "END;";
                // Deleting a session removes all of its participant rows.
                cmd.ExecuteNonQuery();


                cmd.CommandText = "CREATE TRIGGER delete_messages DELETE ON ChatSessions\n" +
                                  "BEGIN\n" +
                                  "DELETE FROM ChatMessages WHERE ChatMessages.FK_Session = old.ID;\n" +
                                  "END;";
                cmd.ExecuteNonQuery();



                // delete_messages deletes from ChatMessages, so this trigger also fires for those
                // rows. That chains a session delete down to its recipients.
                cmd.CommandText = "CREATE TRIGGER delete_recipients DELETE ON ChatMessages\n" +
                                  "BEGIN\n" +
                                  "DELETE FROM ChatRecipients WHERE ChatRecipients.FK_Message = old.ID;\n" +
                                  "END;";
                cmd.ExecuteNonQuery();

                retCode = true;

            }
            catch (Exception ex)
            {
                Console.WriteLine("CreateDB Error: {0}", ex.Message);
            }

            return retCode;
        }


        //
        // OpenDB:
        //   on a given path, attempt to open a database
        //

        internal bool OpenDB(string path)
        {
            // New=False asks the provider to open an existing file rather than create one. On
            // failure the error is logged, false is returned, and sql_conn stays assigned to the
            // unopened connection.
            bool retCode = false;

            try
            {
                sql_conn = new SQLiteConnection("Data Source=" + path + ";Version=3;New=False;Compress=True;");
                sql_conn.Open();

                retCode = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error Opening database: " + ex.Message);
            }

            return retCode;
        }


        //
        // CloseDB:
        //

        internal void CloseDB()
        {
            // Does nothing when there is no connection. Close errors are ignored, so both fields
            // are reset either way; later calls then fail because sql_conn is null.
            if (sql_conn != null)
            {
                try
                {
                    sql_conn.Close();
                }
                catch { }

                sql_conn = null;

                m_curPath = string.Empty;
            }
        }


        //
        // GetMaxSessionID:
        //
        
        internal int GetMaxSessionID()
        {
            // Each of these wrappers is called right after an insert into its table, under m_lock,
            // to learn the new row's ID.
            return GetMaxID("ChatSessions");
        }


        //
        // GetMaxPartyID:
        //

        internal int GetMaxPartyID()
        {
            return GetMaxID("ChatParties");

        }


        //
        // GetMaxMessageID:
        //

        internal int GetMaxMessageID()
        {
            return GetMaxID("ChatMessages");
        }



        //
        // GetMaxRecipientID:
        //

        internal int GetMaxRecipientID()
        {
            return GetMaxID("ChatRecipients");
        }


        //
        // GetMaxID:
        //   get the max ID from the given table name
        //   we presume here that it has an ID field, and
        //   it is an integer typed value
        //

        internal int GetMaxID(string tableName)
        {
            // tableName is joined into the SQL text as it is, so callers pass only the four fixed
            // table names used by the wrappers.
            int retCode = 0;

            try
            {
                string strCount = "SELECT MAX(ID) FROM " + tableName + ";";

                SQLiteCommand cmd = new SQLiteCommand();
                cmd.CommandText = strCount;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = sql_conn;

                object result = cmd.ExecuteScalar();

                // An empty table yields NULL, which reaches Convert.ToInt32 as DBNull and throws
                // InvalidCastException. That is logged and 0 is returned.
                if (result is int)
                {
                    retCode = (int)result;
                }
                else
                {
                    retCode = Convert.ToInt32(result);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetMaxID Error: " + ex.Message);
            }

            return retCode;
        }

    }
}
