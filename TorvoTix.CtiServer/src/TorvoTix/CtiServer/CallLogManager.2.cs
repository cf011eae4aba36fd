/*
 * Stores call history in a SQLite file and reads it back per extension. Initialize must run first.
 * It records the file path and creates the CallLog table and its index when the file does not
 * exist yet. Every later count, insert or query builds its connection from that path, opening a
 * new pooled connection and disposing it before returning. Reads give the entries newest first,
 * capped at MaximumCallCount rows, or at 100 rows when that value is zero.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SQLite;

using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// CtiManager.InitCallLog creates one instance, sets MaximumCallCount and calls Initialize
    /// before any other member is used.
    /// </summary>
    internal class CallLogManager
    {
        /// <summary>
        /// getLogsFromDb reads columns by position: 0 is ID, then 1 Date through 7 Duration.
        /// Changing the column order here breaks that reader.
        /// </summary>
        public const string CREATE_DB = "Create Table CallLog (ID INTEGER PRIMARY KEY AUTOINCREMENT, Date datetime NOT NULL, User varchar(32) NOT NULL, Number varchar(64) NULL, Name varchar(64) NULL, Outbound bool, [Line] varchar(20), Duration int)";
        /// <summary>
        /// The leading Date column does not serve the User filter in getLogsFromDb, but it
        /// does cover the Order By Date.
        /// </summary>
        public const string CREATE_INDEX = "Create INDEX idx_log ON CallLog(Date, user, Number)";

        /// <summary>
        /// Get or set the maximum number of calls returned from the log
        /// </summary>
        public int MaximumCallCount { get; set; }

        /// <summary>
        /// Get the total number of call log entries stored in the database
        /// </summary>
        public int TotalCallCount
        {
            get
            {
                // A count query runs on every read of this property. The result is 0 when
                // Initialize has not succeeded or the query fails, so 0 does not prove the table
                // is empty.
                int rowcount = GetRowCount("CallLog");
                return rowcount;
            }
        }


        /// <summary>
        /// Initialize database if necessary or open existing one
        /// </summary>
        public bool Initialize(string dbName)
        {
            bool retVal = false;
            if (String.IsNullOrEmpty(dbName) == false)
            {
                // Forward slashes become backslashes, so C:/data/log.db is checked, created or
                // opened as C:\data\log.db.
                dbName = dbName.Replace("/", "\\");
                // An existing file is accepted as it is, without checking its schema; a file
                // without the CallLog table only fails when queries run.
                if (System.IO.File.Exists(dbName) == false)
                {
                    retVal = createDatabase(dbName);
                }
                else
                {
                    retVal = openDatabase(dbName);
                }
                if (retVal)
                {
                    // createDatabase and openDatabase have already set m_dbFile themselves; on
                    // failure createDatabase has reset it to null, so this assignment only happens
                    // for a good path.
                    m_dbFile = dbName;
                }
            }
            return retVal;
        }


        /// <summary>
        /// Exceptions from the insert reach the caller, including the cast in internalAddEntry;
        /// CtiManager.LogCall catches and logs them.
        /// </summary>
        public void AddEntry(ICallLog log)
        {
            internalAddEntry(log);
        }

        /// <summary>
        /// Unlike AddEntry, errors here are logged and give null. getLogsFromDb also catches reader
        /// errors itself and then returns a partial or empty log rather than throwing.
        /// </summary>
        public ICallLog GetCallLog(string ext)
        {
            ICallLog retVal = null;
            try
            {
                retVal = getLogsFromDb(ext);
            }
            catch (Exception e)
            {
                LogUtil.Log("CtiManager.GetCallLog Error:  " + e.Message);
            }
            return retVal;
        }


#region Private Implementation

        int m_retryCount = 0;
        const int m_maxRetry = 3;

        protected string m_connect = null;
        /// <summary>
        /// Constuct a connection string from the database file name
        /// </summary>
        protected string ConnectString
        {
            get
            {
                // The string is built on first read and kept. m_dbFile must therefore be set
                // before the first read, because a later change of m_dbFile does not reach the
                // cached string.
                if (m_connect == null)
                {
                    // The same path fills both Data Source and Edit. Pooling lets the many
                    // short-lived connections opened by this class share underlying connections.
                    m_connect = String.Format("Data Source={0};Edit={0};Pooling=True", this.m_dbFile);
                }
                return m_connect;
            }
        }

        string m_dbFile = null;


        private int GetLastInsertID()
        {
            // Returns -1 when LastInsertID gives null, which happens when no file is set or its
            // query fails; otherwise the scalar is converted to int.
            int retVal = -1;
            if (LastInsertID == null)
            {
                LogMsg("GetLastInsertID: No last value found");
            }
            else
            {
                retVal = Convert.ToInt32(LastInsertID);
            }
            return retVal;
        }


        /// <summary>
        /// Create a new database with specified name
        /// </summary>
        private bool createDatabase(string fileName)
        {
            bool retVal = false;
            LogMsg("Save to new file " + fileName);
            try
            {
                // This must come before ConnectString is read, because the getter builds and
                // caches the string from m_dbFile.
                m_dbFile = fileName;
                string connect = this.ConnectString;

                LogMsg("Database connect string: " + connect);

                // SQLite creates the missing file when the connection opens. The index command
                // then runs on the same connection, which is already open.
                using (SQLiteConnection conn = new SQLiteConnection(connect))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(CREATE_DB, conn))
                    {
                        LogMsg("Open connection");
                        conn.Open();
                        LogMsg("Create table");
                        int rowCount = cmd.ExecuteNonQuery();
                        LogMsg("Create table:  Affected " + rowCount.ToString() + " rows");
                    }

                    using (SQLiteCommand cmd = new SQLiteCommand(CREATE_INDEX, conn))
                    {
                        LogMsg("Create index");
                        int rowCount = cmd.ExecuteNonQuery();
                        LogMsg("Create index:  Affected " + rowCount.ToString() + " rows");
                    }

                    retVal = true;
                }
            }
            catch (Exception e)
            {
                LogMsg("Init Error: " + e.Message);
                // Resetting the path makes Initialize report failure, and makes GetRowCount and
                // LastInsertID return their empty results.
                m_dbFile = null;
            }

            return retVal;
        }

        private bool openDatabase(string fileName)
        {
            // Only records the path and reports success; the file is first touched when a query
            // runs.
            bool retVal = false;
            m_dbFile = fileName;
            retVal = true;
            return retVal;
        }


        /// <summary>
        /// Get the number of rows in the specified table
        /// </summary>
        private int GetRowCount(string tableName)
        {
            int retVal = 0;
            if (this.m_dbFile != null)
            {
                try
                {
                    string connect = this.ConnectString;
                    // The table name is put into the SQL text directly, because SQL parameters
                    // cannot stand for table names; TotalCallCount passes the fixed name CallLog.
                    string query = String.Format("Select Count(*) from {0}", tableName);
                    LogMsg("GetRowCount: query = " + query + ", connect=" + connect);
                    using (SQLiteConnection conn = new SQLiteConnection(connect))
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(query, conn))
                        {
                            conn.Open();
                            LogMsg("Query Exec");
                            // ExecuteScalar returns the count as an object, and Convert.ToInt32
                            // turns it into the int result; a conversion failure is caught below
                            // and leaves 0.
                            int rowCount = Convert.ToInt32(cmd.ExecuteScalar());
                            LogMsg("RowCount is " + rowCount.ToString());
                            retVal = rowCount;
                        }
                    }
                }
                catch (Exception e)
                {
                    LogMsg("Row count error: " + e.Message);
                }
            }
            return retVal;
        }


        private void internalAddEntry(ICallLog log)
        {
            // A null entry is ignored. Any other object must be an ElriNia.LogEntry, or the cast
            // throws to the caller.
            if (log == null) return;
            ElriNia.LogEntry entry = (ElriNia.LogEntry) log;

            // The values are bound as parameters, so names or numbers containing quotes are stored
            // as they are and not read as SQL.
            string query = "Insert into CallLog (Date, User, Number, Name, Outbound, [Line], Duration) values (@date, @user, @number, @name, @outbound, @line, @duration)";

            LogMsg("internalAddEntry");
            int userID = -1;
            using (SQLiteConnection conn = new SQLiteConnection(this.ConnectString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(query, conn))
                {
                    SQLiteParameterCollection paramList = cmd.Parameters;
                    // The sizes follow the column widths in CREATE_DB (32, 64, 64, 20). SQLite
                    // does not enforce varchar lengths, so longer strings are stored in full.
                    paramList.Add("@date", DbType.Date, 22).Value = entry.Date;
                    paramList.Add("@user", DbType.String, 32).Value = entry.User;
                    paramList.Add("@number", DbType.String, 64).Value = entry.Number;
                    paramList.Add("@name", DbType.String, 64).Value = entry.Name;
                    paramList.Add("@outbound", DbType.Boolean, 1).Value = entry.Outbound;
                    paramList.Add("@line", DbType.String, 20).Value = entry.Line;
                    paramList.Add("@duration", DbType.Int32, 32).Value = entry.Duration;

                    conn.Open();
                    int rows = cmd.ExecuteNonQuery();
                    // A one-row insert reports 1, and any other count is logged. On success
                    // LastInsertID runs a query and logs the value it gets.
                    if (rows == 1)
                    {
                        int lastID = GetLastInsertID();
                    }
                    else
                    {
                        LogMsg("Insert failed:  Result is " + rows.ToString());
                    }
                }
            }
        }


        /// <summary>
        /// Read the call log entries of the specified extension from the database
        /// </summary>
        private ICallLog getLogsFromDb(string ext)
        {
            // The log is created before the query, so a failed open or read still returns a log
            // for ext, holding whatever entries were read.
            ElriNia.CallLog retVal = new ElriNia.CallLog(ext);
            // An exact match on User, so extension "10" returns only its own rows.
            string q = "Select * from CallLog where User = @user Order BY Date Desc";
            int count = 0;
            int totalRead = 0;
            // Uses ConnectString, which builds the cached string on first use.
            using (SQLiteConnection conn = new SQLiteConnection(this.ConnectString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(q, conn))
                {
                    // The 32 matches the User column size.
                    cmd.Parameters.Add("@user", DbType.String, 32).Value = ext;
                    int limit = 0;
                    try
                    {
                        conn.Open();
                        using (SQLiteDataReader rdr = cmd.ExecuteReader())
                        {
                            if (LogUtil.Verbose) LogMsg("ReadRows");
                            bool hasRows = rdr.HasRows;

                            DataTable names = rdr.GetSchemaTable();
                            int nameCount = names.Columns.Count;
                            int colCount = rdr.FieldCount;

                            System.Text.StringBuilder str = new System.Text.StringBuilder();
                            while (rdr.Read())
                            {
                                count++;
                                str.Length = 0;
                                try
                                {
                                    // Number and Name are null-checked because their columns allow
                                    // NULL. Line and Duration are read directly, so a row with
                                    // NULL in either throws here; the inner catch logs it and
                                    // skips the row.
                                    DateTime date = rdr.GetDateTime(1);
                                    string user = rdr.GetString(2);
                                    string number = null;
                                    if (rdr.IsDBNull(3) == false)
                                    {
                                        number = rdr.GetString(3);
                                    }
                                    string name = null;
                                    if (rdr.IsDBNull(4) == false)
                                    {
                                        name = rdr.GetString(4);
                                    }
                                    bool outbound = rdr.GetBoolean(5);
                                    string line = rdr.GetString(6);
                                    int dur = rdr.GetInt32(7);

                                    ElriNia.LogEntry entry = new ElriNia.LogEntry();
                                    entry.Date = date;
                                    entry.User = user;
                                    entry.Number = number;
                                    entry.Name = name;
                                    entry.Outbound = outbound;
                                    entry.Line = line;
                                    entry.Duration = dur;
                                    retVal.Entries.Add(entry);
                                    totalRead++;
                                }
                                catch (Exception e)
                                {
                                    LogMsg("Read Error: " + e.Message);
                                }

                                // limit counts every row read, while totalRead counts only the
                                // entries added. With MaximumCallCount 20, reading stops after the
                                // 20th good entry. With 0, it stops after 100 rows even if some
                                // failed. A negative value sets no cap.
                                limit++;
                                if (this.MaximumCallCount > 0 && totalRead >= this.MaximumCallCount)
                                {
                                    break;
                                }
                                else if (this.MaximumCallCount == 0 && limit >= 100)
                                {
                                    break;
                                }
                            }
                            conn.Close();
                            rdr.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        LogMsg("GetLastCalls:  " + e.Message);
                    }
                    finally
                    {
                        // Runs whether or not the read succeeded, just before the using block
                        // disposes the command.
                        cmd.Parameters.Clear();
                    }
                }
            }

            return retVal;
        }


        /// <summary>
        /// Extract the last insert id that is returned by a query
        /// </summary>
        private object LastInsertID
        {
            get
            {
                // Runs last_insert_rowid() on a new connection of its own and returns the raw
                // scalar. It returns null when no file is set or the query throws.
                object retVal = null;
                if (this.m_dbFile != null)
                {
                    // Reading ConnectString ensures m_connect is built before it is passed to the
                    // connection below.
                    string connect = this.ConnectString;
                    using (SQLiteConnection conn = new SQLiteConnection(m_connect))
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("Select last_insert_rowid()", conn))
                        {
                            try
                            {
                                conn.Open();
                                LogMsg("LastInsertID:  Query Exec");
                                retVal = cmd.ExecuteScalar();
                                conn.Close();   // Not necessary due to using but recommended just the same
                                LogMsg("LastInsertID:  Value returned = " + ((retVal != null) ? retVal.ToString() : "null"));
                            }
                            catch (Exception e)
                            {
                                LogMsg("Query returns ID Error: " + e.Message);
                            }
                        }
                    }
                }
                return retVal;
            }
        }

        private void LogMsg(string msg)
        {
            // Messages reach the shared log only in verbose mode, each prefixed with the class
            // name.
            if (LogUtil.Verbose) LogUtil.Log("CallLogManager." + msg);
        }

#endregion
    }
}
