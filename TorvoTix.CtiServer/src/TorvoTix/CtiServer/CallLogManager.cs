/*
 * Keeps a call history in a SQLite file and fans each change out to per-user listener handles.
 * Initialize opens or rebuilds the database and then starts a background thread. AddEntry,
 * RemoveEntry and UpdateEntry change rows under dbLock, adjust the cached totals, and put an event
 * on PendingEvents. ProcessEvents drains that queue and delivers each event to every registered
 * CallLogImpl whose user matches the entry's user. When the whole table or one user's rows grow
 * past their limits, thread-pool workers delete the oldest rows by CallTime.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data.SQLite;
using System.IO;
using System.Data;
using System.Threading;
using ElriNia;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer {
	/// <summary>
	/// Derives from MarshalByRefObject, so remote callers work on this instance rather than on a
	/// copy; all database access goes through the single shared connection guarded by dbLock.
	/// </summary>
	public class CallLogManager : MarshalByRefObject {
		#region Internals and Constants
		#region Private Vars
		/// <summary>
		/// Remembers the path that OpenDB last tried to open.
		/// </summary>
		private string m_curPath = string.Empty;
		private object dbLock = new object();
		private const string DEFAULT_DB = "CallLog.db";
		/// <summary>
		/// Table-wide row limit and the starting value of MaximumCallCount.
		/// </summary>
		public const int DEFAULT_MAX_CALLS = 100000;
		/// <summary>
		/// Per-user row limit; AddEntry queues a trim of that user's oldest rows once their cached
		/// count exceeds it.
		/// </summary>
		public const int MAX_USER_CALLS = 1000;

		private SQLiteConnection sql_conn;
        private SQLiteCommand sql_cmd;
		/// <summary>
		/// Prepared lazily on first use and reused with new parameter values; Shutdown clears both
		/// so they are rebuilt against the next connection.
		/// </summary>
		private SQLiteCommand insertCmd;
		private SQLiteCommand updateCmd;
		/// <summary>
		/// Cached row count: GetTotalCalls sets it from the table, and inserts and deletes adjust
		/// it so limit checks need no query.
		/// </summary>
		private int m_totalCalls;
		private int m_maxCalls = DEFAULT_MAX_CALLS;
		/// <summary>
		/// Set while a delete runs so the trim workers and limit checks skip starting another one.
		/// </summary>
		private bool m_deleting;

		#region Event Queueing Vars
		/// <summary>
		/// Registered listener handles; ProcessEvents drops any handle whose event delivery throws.
		/// </summary>
		internal List<CallLogImpl> CurrentLogs = new List<CallLogImpl>();
		/// <summary>
		/// Cached per-user row counts, filled by GetCallCountForUser the first time a user adds an
		/// entry and then adjusted by inserts and deletes.
		/// </summary>
		internal Dictionary<string, int> CallCounts = new Dictionary<string, int>();
		/// <summary>
		/// Locked only while enqueuing or dequeuing, so a slow remote handler never blocks the
		/// threads that produce events.
		/// </summary>
		private Queue<LogEventData> PendingEvents = new Queue<LogEventData>();
		/// <summary>
		/// Wakes ProcessEvents as soon as QueueEvent adds an event or Shutdown runs.
		/// </summary>
		private AutoResetEvent EvtSignal = new AutoResetEvent(false);
		Thread EventThread;
		#endregion
		#endregion

		#region Constructor
		public CallLogManager() { 
		}

		#endregion
		#endregion

		#region Internal Methods
		#region Public Methods
		public int MaximumCallCount {
			get {
				return m_maxCalls;
			}
			// Lowering the limit below the current total queues a background trim; raising it
			// deletes nothing.
			set {
				m_maxCalls = value;
				if ((m_maxCalls < m_totalCalls) && (!m_deleting)){
					ThreadPool.QueueUserWorkItem(DeleteOldestWorker, String.Empty);
				}
			}
		}

		public int TotalCallCount {
			get {
				return m_totalCalls;
			}
		}
		#endregion

		#region DB Initialization/Management

		/// <summary>
		/// Connects to a new file at path, then creates the table, both indexes and the
		/// AnsweredCalls view. It returns false if any statement throws, and the remaining
		/// statements are then skipped.
		/// </summary>
		private bool CreateDB(string path) {
			bool result = false;
			try {
				sql_conn = new SQLiteConnection("Data Source=" + path + ";Version=3;Compress=True;");
				sql_conn.Open();
				sql_cmd = sql_conn.CreateCommand();
				// ID is an INTEGER PRIMARY KEY, so SQLite assigns each new row the next ID.
				sql_cmd.CommandText = "CREATE TABLE CallLogList (ID INTEGER PRIMARY KEY, CallTime DATETIME, Direction INTEGER, User TEXT(20), PhoneNumber TEXT(20), Name TEXT(32), Line TEXT(10), Duration NUMERIC, AudioFile TEXT(255), Notes TEXT)";
				int ret = sql_cmd.ExecuteNonQuery();
				LogUtil.Log("Create Table CallLogList Result = {0}", ret);
				sql_cmd.CommandText = "CREATE INDEX CallTimeIndex On CallLogList (CallTime);";
				ret = sql_cmd.ExecuteNonQuery();
				LogUtil.Log("Create Index CallTimeIndex Result = {0}", ret);
				// Serves the per-user queries, which filter on User and sort or limit by CallTime.
				sql_cmd.CommandText = "CREATE INDEX UserTimeIndex ON CallLogList (USER, CallTime);";
				ret = sql_cmd.ExecuteNonQuery();
				LogUtil.Log("Create Index UserTimeIndex Result = {0}", ret);
                // AnsweredCalls is the subset of calls with a positive Duration.
                sql_cmd.CommandText = "CREATE VIEW AnsweredCalls AS SELECT * FROM CallLogList WHERE Duration > 0";
                ret = sql_cmd.ExecuteNonQuery();
                LogUtil.Log("Create View AnsweredCalls Result = {0}", ret);
				result = true;
			}
			catch (Exception ex) {
				LogUtil.Log("CallLogManager.CreateDB Error: {0}", ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Checks to verify the time index exists
		/// </summary>
		private void CheckIndex() {
			try {
				bool indexOk = false;
				// Looks up each index by name in sqlite_master and recreates only the missing
				// ones; the names and definitions match those in CreateDB.
				sql_cmd = sql_conn.CreateCommand();
				sql_cmd.CommandText = "SELECT COUNT(name) FROM sqlite_master WHERE name = 'CallTimeIndex';";
                object indexCount = sql_cmd.ExecuteScalar();
				if (indexCount != null) {
					int cnt = Convert.ToInt32(indexCount);
					indexOk = (cnt > 0);
				}
				if (!indexOk) {
					sql_cmd.CommandText = "CREATE INDEX CallTimeIndex On CallLogList (CallTime);";
					int ret = sql_cmd.ExecuteNonQuery();
					LogUtil.Log("Create Index CallTimeIndex Result = {0}", ret);
				}
				indexOk = false;
				sql_cmd.CommandText = "SELECT COUNT(name) FROM sqlite_master WHERE name = 'UserTimeIndex';";
				indexCount = sql_cmd.ExecuteScalar();
				if (indexCount != null) {
					int cnt = Convert.ToInt32(indexCount);
					indexOk = (cnt > 0);
				}
				if (!indexOk) {
					sql_cmd.CommandText = "CREATE INDEX UserTimeIndex ON CallLogList (USER, CallTime);";
					int ret = sql_cmd.ExecuteNonQuery();
					LogUtil.Log("Create Index UserTimeIndex Result = {0}", ret);
				}

			}
			catch (Exception ex) {
				LogUtil.Log("CallLogManager.CheckIndex Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Any connection that is already open is shut down first. The event thread starts only if
		/// OpenDB succeeds, so a failed open leaves no thread running.
		/// </summary>
		internal bool Initialize(string dbPath) {
			bool ret = false;
			try {
				if (sql_conn != null) {
					Shutdown();
				}
				ret = OpenDB(dbPath);
				if (ret) {
					EventThread = new Thread(ProcessEvents);
					// Runs as a background thread so it does not keep the process alive on exit.
					EventThread.IsBackground = true;
					EventThread.Start();
				}
			}
			catch (Exception ex) {
				LogUtil.Log("CallLogManager.Initialize Error: {0}", ex.Message);
			}
			return ret;
		}

		/// <summary>
		/// Returns the largest ID in the table, or 0 if the query throws.
		/// </summary>
		private int GetMaxID() {
			int maxID = 0;
			lock (dbLock) {
				try {
					SQLiteCommand dcmd = new SQLiteCommand();
					string sql = "SELECT MAX(ID) FROM CallLogList";
					dcmd.CommandText = sql;
					dcmd.CommandType = CommandType.Text;
					dcmd.Connection = sql_conn;
					object dbObj = dcmd.ExecuteScalar();
					if (dbObj is int) {
						maxID = (int)dbObj;
					}
					else {
						maxID = Convert.ToInt32(dbObj);
					}
				}
				catch (Exception ex) {
					LogUtil.Log("GetMaxID Error: " + ex.Message);
				}
			}
			return maxID;
		}

		/// <summary>
		/// Deletes the cnt rows with the earliest CallTime. When cnt is more than 10, one bulk
		/// DELETE runs, the cached total drops by the affected row count, and no listener is
		/// notified. When cnt is 10 or fewer, it reads the IDs and calls RemoveEntry on each, and
		/// each removal queues a Delete event. RemoveEntry takes dbLock again on the same thread,
		/// which the C# lock permits.
		/// </summary>
		public int DeleteOldestCalls(int cnt) {
			int ret = 0;
			m_deleting = true;
			lock (dbLock) {
				try {
					SQLiteCommand dcmd = new SQLiteCommand();
					StringBuilder sbSql = new StringBuilder(512);
					SQLiteParameter p1 = dcmd.Parameters.Add("@cnt", DbType.Int32);
					dcmd.Connection = sql_conn;
					dcmd.CommandType = CommandType.Text;
					p1.Value = cnt;
					if (cnt > 10) {
						LogUtil.Log("DeleteOldestCalls:  Bulk delete -- no notification event sent");
						sbSql.Append("delete from CallLogList where ID in (select ID from CallLogList order by CallTime Limit @cnt)");
						dcmd.CommandText = sbSql.ToString();
						ret = dcmd.ExecuteNonQuery();
						LogUtil.Log("Delete Oldest Rows: " + ret);
						m_totalCalls -= ret;
					}
					else {
						LogUtil.Log("DeleteOldestCalls:  Loop through single remove");
						sbSql.Append("SELECT ID FROM CallLogList ORDER BY CallTime LIMIT @cnt");
						dcmd.CommandText = sbSql.ToString();
						// All IDs are read into a list before any removal starts.
						SQLiteDataReader sqlReader = dcmd.ExecuteReader();
						if (sqlReader.HasRows) {
							List<LogEntry> removedList = new List<LogEntry>();
							while (sqlReader.Read()) {
								LogEntry entry = new LogEntry();
								entry.UniqueID = sqlReader.GetInt32(0);
								removedList.Add(entry);
							}
							foreach (LogEntry removed in removedList) {
								RemoveEntry(removed);
							}
							removedList.Clear();
							removedList = null;
						}
					}
				}
				catch (Exception ex) {
					LogUtil.Log("DeleteOldestCalls Error: " + ex.Message);
				}
			}
			m_deleting = false;
			return ret;
		}

		/// <summary>
		/// Same two paths as the overload above, but limited to rows whose User matches. The bulk
		/// threshold is 9 here, so a count of 10, which DeleteOldestUserCalls passes, takes the
		/// single-statement path.
		/// </summary>
		public int DeleteOldestCalls(string user, int cnt) {
			int ret = 0;
			m_deleting = true;
			lock (dbLock) {
				try {
					SQLiteCommand dcmd = new SQLiteCommand();
					StringBuilder sbSql = new StringBuilder(512);
					SQLiteParameter p0 = dcmd.Parameters.Add("@user", DbType.String);
					p0.Value = user;
					SQLiteParameter p1 = dcmd.Parameters.Add("@cnt", DbType.Int32);
					dcmd.Connection = sql_conn;
					dcmd.CommandType = CommandType.Text;
					p1.Value = cnt;
					if (cnt > 9) {
						LogUtil.Log("DeleteOldestCalls({0}, {1}):  Bulk delete -- no notification event sent", user, cnt);
						sbSql.Append("delete from CallLogList where ID in (select ID from CallLogList where user = @user order by CallTime Limit @cnt)");
						dcmd.CommandText = sbSql.ToString();
						ret = dcmd.ExecuteNonQuery();
						LogUtil.Log("Delete Oldest Rows: " + ret);
						m_totalCalls -= ret;
					}
					else {
						LogUtil.Log("DeleteOldestCalls({0}, {1}):  Loop through single remove", user, cnt);
						sbSql.Append("SELECT ID FROM CallLogList where User = @user ORDER BY CallTime LIMIT @cnt");
						dcmd.CommandText = sbSql.ToString();
						SQLiteDataReader sqlReader = dcmd.ExecuteReader();
						if (sqlReader.HasRows) {
							List<LogEntry> removedList = new List<LogEntry>();
							while (sqlReader.Read()) {
								LogEntry entry = new LogEntry();
								entry.UniqueID = sqlReader.GetInt32(0);
								removedList.Add(entry);
							}
							foreach (LogEntry removed in removedList) {
								RemoveEntry(removed);
							}
							removedList.Clear();
							removedList = null;
						}
					}
				}
				catch (Exception ex) {
					LogUtil.Log("DeleteOldestCalls Error: " + ex.Message);
				}
			}
			m_deleting = false;
			return ret;
		}

		/// <summary>
		/// Trims the table down to the limit but always deletes at least 100 rows. Example: a total
		/// of 100050 against a limit of 100000 gives 50, which is raised to 100. Because 100 is
		/// more than 10, the trim takes the bulk path and sends no events. The state argument is
		/// ignored.
		/// </summary>
		private void DeleteOldestWorker(object state) {
			if (!m_deleting) {
				int toRemove = m_totalCalls - m_maxCalls;
				if (toRemove > 0) {
					if (toRemove < 100) {
						toRemove = 100;
					}
					DeleteOldestCalls(toRemove);
				}
			}
		}

		/// <summary>
		/// state carries the user name. Only a user already in CallCounts with more than
		/// MAX_USER_CALLS rows is trimmed, ten of their oldest rows at a time. The cached count is
		/// then reduced by the number of rows actually deleted.
		/// </summary>
		private void DeleteOldestUserCalls(object state) {
			if (!m_deleting) {
				string user = state as string;
				if ((!string.IsNullOrEmpty(user)) && (CallCounts.ContainsKey(user))) {
					int userCount = CallCounts[user];
					if (userCount > MAX_USER_CALLS) {
						int toRemove = DeleteOldestCalls(user, 10);
						userCount -= toRemove;
						CallCounts[user] = userCount;
					}
				}
			}
		}

		/// <summary>
		/// m_totalCalls is zeroed before the query, so it stays 0 if the query throws. The -1
		/// returned in that case is what tells OpenDB that the file is unusable.
		/// </summary>
		public int GetTotalCalls() {
			int ret = 0;
			m_totalCalls = 0;
			lock (dbLock) {
				try {
					SQLiteCommand dcmd = new SQLiteCommand();
					string sql = "SELECT COUNT(ID) FROM CallLogList";
					dcmd.CommandText = sql;
					dcmd.CommandType = CommandType.Text;
					dcmd.Connection = sql_conn;
					object dbObj = dcmd.ExecuteScalar();
					if (dbObj is int) {
						ret = (int)dbObj;
					}
					else {
						ret = Convert.ToInt32(dbObj);
					}
					m_totalCalls = ret;
				}
				catch (Exception ex) {
					LogUtil.Log("GetTotalCalls Error: " + ex.Message);
					ret = -1;
				}
			}
			return ret;
		}

		/// <summary>
		/// Counts the user's rows and caches the result in CallCounts. If the query throws, it
		/// returns 0 and the cache is left unchanged.
		/// </summary>
		public int GetCallCountForUser(string user) {
			int ret = 0;
			lock (dbLock) {
				try {
					SQLiteCommand dcmd = new SQLiteCommand();
					string sql = "SELECT COUNT(ID) FROM CallLogList WHERE User = @user";
					SQLiteParameter p0 = dcmd.Parameters.Add("@user", DbType.String);
					p0.Value = user;
					dcmd.CommandText = sql;
					dcmd.CommandType = CommandType.Text;
					dcmd.Connection = sql_conn;
					object dbObj = dcmd.ExecuteScalar();
					if (dbObj is int) {
						ret = (int)dbObj;
					}
					else {
						ret = Convert.ToInt32(dbObj);
					}
					CallCounts[user] = ret;
				}
				catch (Exception ex) {
					LogUtil.Log("GetCallCountForUser Error: " + ex.Message);
				}
			}
			LogUtil.Log("GetCallCountForUser({0}) = {1}", user, ret);
			return ret;
		}

		/// <summary>
		/// Returns null when there is no connection. A null or empty user selects every row,
		/// otherwise only that user's rows, ordered oldest first. Text columns that hold NULL leave
		/// the matching LogEntry field unset. If reading throws, the entries collected so far are
		/// still returned.
		/// </summary>
		internal LogEntry[] LoadCallRecords(string user) {
            int count = 0;
			if (sql_conn == null)
				return null;
			List<LogEntry> entries = new List<LogEntry>();
			lock (dbLock) {
				try {
					SQLiteCommand dcmd = new SQLiteCommand();
					string sql = "SELECT ID, CallTime, Direction, PhoneNumber, Name, User, Line, Duration, AudioFile, Notes FROM CallLogList";
					if (!string.IsNullOrEmpty(user)) {
						sql += " WHERE User = @user";
						SQLiteParameter p0 = dcmd.Parameters.Add("@user", DbType.String);
						p0.Value = user;
					}
					sql += " ORDER BY CallTime";
					dcmd.CommandText = sql;
					dcmd.CommandType = CommandType.Text;
					dcmd.Connection = sql_conn;
					SQLiteDataReader sqlReader = dcmd.ExecuteReader();
					if (sqlReader.HasRows) {
						while (sqlReader.Read()) {
							LogEntry entry = new LogEntry();
							int id = sqlReader.GetInt32(0);
							entry.UniqueID = id;
							DateTime cTime = sqlReader.GetDateTime(1);
							entry.Date = cTime;
							DirectionFlags dir = (DirectionFlags)sqlReader.GetInt32(2);
							entry.Direction = dir;
							if (!sqlReader.IsDBNull(3)) {
								entry.Number = sqlReader.GetString(3);
							}
							if (!sqlReader.IsDBNull(4)) {
								entry.Name = sqlReader.GetString(4);
							}
							if (!sqlReader.IsDBNull(5)) {
								entry.User = sqlReader.GetString(5);
							}
							if (!sqlReader.IsDBNull(6)) {
								entry.Line = sqlReader.GetString(6);
							}
							entry.Duration = sqlReader.GetInt32(7);
							if (!sqlReader.IsDBNull(8)) {
								entry.AudioFile = sqlReader.GetString(8);
							}
							if (!sqlReader.IsDBNull(9)) {
								entry.Notes = sqlReader.GetString(9);
							}
							entries.Add(entry);
							count++;
						}
					}
					sqlReader.Close();
				}
				catch (Exception ex) {
					LogUtil.Log("LoadCallRecords Error: " + ex.Message);
					LogUtil.Log(ex.StackTrace);
				}
			}
			return entries.ToArray();
		}

		/// <summary>
		/// An existing file is opened without being recreated and kept only if it connects and can
		/// be counted. Otherwise it is closed, deleted and rebuilt through CreateDB. A missing file
		/// goes straight to CreateDB.
		/// </summary>
		private bool OpenDB(string path) {
			bool result = false;
			try {
				m_curPath = path;
				if (File.Exists(path)) {
					sql_conn = new SQLiteConnection("Data Source=" + path + ";Version=3;New=False;Compress=True;");
					sql_conn.Open();
					// Pauses briefly after Open before the connection state is checked.
					Thread.Sleep(10);
					if (sql_conn.State == System.Data.ConnectionState.Open) {
						int count = GetTotalCalls();
						if (count >= 0) {
							CheckIndex();
							// A file that is already over the limit is trimmed in the background
							// so that opening is not delayed.
							if (count > m_maxCalls) {
								ThreadPool.QueueUserWorkItem(DeleteOldestWorker, count);
							}
							result = true;
						}
						else {
							sql_conn.Close();
							File.Delete(path);
						}
					}
					else {
						LogUtil.Log("CallLogManager.OpenDB Error with connection state {0}", sql_conn.State);
						sql_conn.Close();
					}
				}
				// Reached when the file did not exist, could not be counted, or did not reach the
				// Open state. Any leftover file is deleted so that CreateDB starts empty.
				if (!result) {
					if (File.Exists(path)) {
						File.Delete(path);
					}
					result = CreateDB(path);
				}
			}
			catch (Exception ex) {
				LogUtil.Log("CallLogManager.OpenDB Error: " + ex.Message);
			}
			return result;
		}
		#endregion
		#region Event Queuing/Processing
		internal void QueueEvent(LogEventType type, LogEntry entry) {
			LogEventData data = new LogEventData(type, entry);
			lock (PendingEvents) {
				PendingEvents.Enqueue(data);
			}
			// Signalled outside the queue lock; the event is an auto-reset one, so one Set can
			// wake the worker for several queued events, and the worker drains them all.
			EvtSignal.Set();
		}

		/// <summary>
		/// Setting sql_conn to null is what ends the ProcessEvents loop. The Set wakes that thread
		/// now instead of after its 5-second timeout.
		/// </summary>
		internal void Shutdown() {
			try {
				if (sql_conn != null) {
					sql_conn.Close();
				}
			}
			catch { }
			sql_conn = null;
			insertCmd = null;
			updateCmd = null;
			if (EventThread != null) {
				EvtSignal.Set();
				EventThread = null;
			}
		}
		#endregion
		#region Event Processing

		/// <summary>
		/// Inserts the row, then updates the cached totals and may queue a per-user or table-wide
		/// trim. It sets entry.UniqueID from the largest ID now in the table and queues an Add
		/// event. Empty strings are stored as NULL, and LoadCallRecords then leaves those fields
		/// unset.
		/// </summary>
		public void AddEntry(LogEntry entry) {
			lock (dbLock) {
				try {
					if (insertCmd == null) {
						insertCmd = sql_conn.CreateCommand();
						StringBuilder sql = new StringBuilder(512);
						sql.Append("INSERT INTO CallLogList (CallTime, Direction, PhoneNumber, Name, ");
						sql.Append("User, Line, Duration, AudioFile, Notes) VALUES (@ctime, @dir, @phone, @name, @user, @line, @duration, @recording, @note)");
						insertCmd.CommandText = sql.ToString();
						insertCmd.Parameters.Add("@ctime", DbType.DateTime);
						insertCmd.Parameters.Add("@dir", DbType.Int16);
						insertCmd.Parameters.Add("@phone", DbType.String);
						insertCmd.Parameters.Add("@name", DbType.String);
						insertCmd.Parameters.Add("@user", DbType.String);
						insertCmd.Parameters.Add("@line", DbType.String);
						insertCmd.Parameters.Add("@duration", DbType.Int32);
						insertCmd.Parameters.Add("@recording", DbType.String);
						insertCmd.Parameters.Add("@note", DbType.String);
					}
					insertCmd.Parameters[0].Value = entry.Date;
					// The DirectionFlags value is stored as a 16-bit integer, and LoadCallRecords
					// casts it back.
					insertCmd.Parameters[1].Value = Convert.ToInt16(entry.Direction);
					if (string.IsNullOrEmpty(entry.Number)) {
						insertCmd.Parameters[2].Value = DBNull.Value;
					}
					else {
						insertCmd.Parameters[2].Value = entry.Number;
					}
					if (string.IsNullOrEmpty(entry.Name)) {
						insertCmd.Parameters[3].Value = DBNull.Value;
					}
					else {
						insertCmd.Parameters[3].Value = entry.Name;
					}
					if (string.IsNullOrEmpty(entry.User)) {
						insertCmd.Parameters[4].Value = DBNull.Value;
					}
					else {
						insertCmd.Parameters[4].Value = entry.User;
					}
					if (string.IsNullOrEmpty(entry.Line)) {
						insertCmd.Parameters[5].Value = DBNull.Value;
					}
					else {
						insertCmd.Parameters[5].Value = entry.Line;
					}
					insertCmd.Parameters[6].Value = entry.Duration;
					if (string.IsNullOrEmpty(entry.AudioFile)) {
						insertCmd.Parameters[7].Value = DBNull.Value;
					}
					else {
						insertCmd.Parameters[7].Value = entry.AudioFile;
					}
					if (string.IsNullOrEmpty(entry.Notes)) {
						insertCmd.Parameters[8].Value = DBNull.Value;
					}
					else {
						insertCmd.Parameters[8].Value = entry.Notes;
					}
					int ret = insertCmd.ExecuteNonQuery();
					m_totalCalls += ret;
					// A user already cached has the inserted row count added in memory. Example:
					// 1000 cached plus 1 inserted gives 1001, which is over MAX_USER_CALLS, so a
					// trim of that user's oldest rows is queued. A user not yet cached is counted
					// from the table, and that count already includes the new row.
					if (CallCounts.ContainsKey(entry.User)) {
						ret += CallCounts[entry.User];
						CallCounts[entry.User] = ret;
						if (ret > CallLogManager.MAX_USER_CALLS) {
							ThreadPool.QueueUserWorkItem(DeleteOldestUserCalls, entry.User);
						}
					}
					else {
						GetCallCountForUser(entry.User);
					}
					// Runs after the insert, while dbLock is still held by this thread.
					entry.UniqueID = GetMaxID();
					QueueEvent(LogEventType.Add, entry);
					if ((m_totalCalls > m_maxCalls) && (!m_deleting)) {
						ThreadPool.QueueUserWorkItem(DeleteOldestWorker, m_maxCalls);
					}
				}
				catch (Exception ex) {
					LogUtil.Log("CallLogManager.AddEntry Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Deletes by ID when UniqueID is set and by CallTime ticks otherwise. It then lowers the
		/// cached counts by the rows removed and queues a Delete event even when no row matched.
		/// </summary>
		public void RemoveEntry(LogEntry entry) {
			lock (dbLock) {
				try {
					SQLiteCommand dcmd = new SQLiteCommand();
					StringBuilder sql = new StringBuilder(512);
					if (entry.UniqueID != null) {
						sql.Append("DELETE FROM CallLogList WHERE ID = @id");
						dcmd.Parameters.AddWithValue("@id", entry.UniqueID);
					}
					else {
						sql.Append("DELETE FROM CallLogList WHERE CallTime = @ctime");
						dcmd.Parameters.AddWithValue("@ctime", entry.Date.Ticks);
					}
					dcmd.CommandText = sql.ToString();
					dcmd.CommandType = CommandType.Text;
					dcmd.Connection = sql_conn;
					int ret = dcmd.ExecuteNonQuery();
					LogUtil.Log("Remove Rows: " + ret.ToString());
					m_totalCalls -= ret;
					if ((ret > 0) && CallCounts.ContainsKey(entry.User)) {
						int count = CallCounts[entry.User] - ret;
						CallCounts[entry.User] = count;
					}
					QueueEvent(LogEventType.Delete, entry);
				}
				catch (Exception ex) {
					LogUtil.Log("RemoveEntry Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Rewrites every column of the row whose ID equals entry.UniqueID, using the same NULL
		/// rules as AddEntry. A Change event is queued whether or not a row matched.
		/// </summary>
		public void UpdateEntry(LogEntry entry) {
			lock (dbLock) {
				try {
					if (updateCmd == null) {
						updateCmd = sql_conn.CreateCommand();
						StringBuilder sql = new StringBuilder(512);
						sql.Append("UPDATE CallLogList SET CallTime = @ctime, Direction = @dir, PhoneNumber = @phone, Name = @name, User = @user, ");
						sql.Append("Line = @line, Duration = @duration, ");
						sql.Append("AudioFile = @recording, Notes = @note WHERE ID = @id");
						updateCmd.CommandText = sql.ToString();
						updateCmd.Parameters.Add("@ctime", DbType.DateTime);
						updateCmd.Parameters.Add("@dir", DbType.Int16);
						updateCmd.Parameters.Add("@phone", DbType.String);
						updateCmd.Parameters.Add("@name", DbType.String);
						updateCmd.Parameters.Add("@user", DbType.String);
						updateCmd.Parameters.Add("@line", DbType.String);
						updateCmd.Parameters.Add("@duration", DbType.Int32);
						updateCmd.Parameters.Add("@recording", DbType.String);
						updateCmd.Parameters.Add("@note", DbType.String);
						// The ID parameter is added last, so it is at index 9 below.
						updateCmd.Parameters.Add("@id", DbType.Int64);
					}
					updateCmd.Parameters[0].Value = entry.Date;
					updateCmd.Parameters[1].Value = Convert.ToInt16(entry.Direction);
					if (string.IsNullOrEmpty(entry.Number)) {
						updateCmd.Parameters[2].Value = DBNull.Value;
					}
					else {
						updateCmd.Parameters[2].Value = entry.Number;
					}
					if (string.IsNullOrEmpty(entry.Name)) {
						updateCmd.Parameters[3].Value = DBNull.Value;
					}
					else {
						updateCmd.Parameters[3].Value = entry.Name;
					}
					if (string.IsNullOrEmpty(entry.User)) {
						updateCmd.Parameters[4].Value = DBNull.Value;
					}
					else {
						updateCmd.Parameters[4].Value = entry.User;
					}
					if (string.IsNullOrEmpty(entry.Line)) {
						updateCmd.Parameters[5].Value = DBNull.Value;
					}
					else {
						updateCmd.Parameters[5].Value = entry.Line;
					}
					updateCmd.Parameters[6].Value = entry.Duration;
					if (string.IsNullOrEmpty(entry.AudioFile)) {
						updateCmd.Parameters[7].Value = DBNull.Value;
					}
					else {
						updateCmd.Parameters[7].Value = entry.AudioFile;
					}
					if (string.IsNullOrEmpty(entry.Notes)) {
						updateCmd.Parameters[8].Value = DBNull.Value;
					}
					else {
						updateCmd.Parameters[8].Value = entry.Notes;
					}
					updateCmd.Parameters[9].Value = Convert.ToInt64(entry.UniqueID);
					int ret = updateCmd.ExecuteNonQuery();
					LogUtil.Log("Update Rows: " + ret.ToString());
					QueueEvent(LogEventType.Change, entry);
				}
				catch (Exception ex) {
					LogUtil.Log("UpdateEntry Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Runs on the background thread until Shutdown sets sql_conn to null. It wakes on a signal
		/// or after 5 seconds and drains the queue one event at a time. Each event goes to every
		/// handle whose User equals the event entry's User, compared ignoring case.
		/// </summary>
		private void ProcessEvents() {
			List<CallLogImpl> removedList = new List<CallLogImpl>();
			while (sql_conn != null) {
				try {
					EvtSignal.WaitOne(5000);
					while (true) {
						LogEventData entry;
						lock (PendingEvents) {
							if (PendingEvents.Count == 0) {
								break;
							}
							entry = PendingEvents.Dequeue();
						}
						for (int i = 0; i < CurrentLogs.Count; i++) {
							CallLogImpl log = CurrentLogs[i];
							if (string.Compare(log.User, entry.Entry.User, true) == 0) {
								// A handle that has already failed during this event is not called
								// again before it is removed.
								if (!removedList.Contains(log)) {
									if (!log.FireEvent(entry)) {
										removedList.Add(log);
									}
								}
							}
						}
						// Failed handles are removed after the delivery loop so that CurrentLogs
						// is not changed while it is being indexed.
						for (int i = 0; i < removedList.Count; i++) {
							LogUtil.Log("CallLogManager{0} Remove disconnected call log", removedList[i].User);
							CurrentLogs.Remove(removedList[i]);
						}
						removedList.Clear();
					}
				}
				catch (Exception ex) {
					LogUtil.Log("CallLogManager.ProcessEvents Error: {0}", ex.Message);
				}
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Each call registers a new handle, so the same user can hold several handles and each one
		/// receives the events.
		/// </summary>
		public ICallLog GetCallLog(string user) {
			CallLogImpl log = new CallLogImpl(this, user);
			CurrentLogs.Add(log);
			return log;
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// Per-user handle given to clients by reference. Each call records LastContact and passes the
	/// work to the owning manager. The handle receives events only while it is in the owner's
	/// CurrentLogs.
	/// </summary>
	class CallLogImpl : MarshalByRefObject, ICallLog
	{
		CallLogManager m_owner;

		internal CallLogImpl(CallLogManager owner, string user)
		{
			m_owner = owner;
			User = user;
		}

		public event CallLogEvent CallLogChanged;

		public string User
		{
			get;
			set;
		}

		public DateTime LastContact
		{
			get;
			set;
		}

		public bool IsConnected
		{
			get
			{
				LastContact = DateTime.Now;
				// Becomes false after Release is called or after ProcessEvents drops this handle
				// because a handler threw.
				return (m_owner.CurrentLogs.Contains(this));
			}
		}

		public LogEntry[] FetchEntries()
		{
			LastContact = DateTime.Now;
			// Returns only the rows whose User equals this handle's user; a null or empty User
			// returns every row.
			return m_owner.LoadCallRecords(User);
		}

		/// <summary>
		/// The entry is stored under its own User field, not under this handle's user.
		/// </summary>
		public void AddEntry(LogEntry entry)
		{
			LastContact = DateTime.Now;
			m_owner.AddEntry(entry);
		}

		public void RemoveEntry(LogEntry entry)
		{
			LastContact = DateTime.Now;
			m_owner.RemoveEntry(entry);
		}

		public void UpdateEntry(LogEntry entry)
		{
			LastContact = DateTime.Now;
			m_owner.UpdateEntry(entry);
		}

		/// <summary>
		/// Unregisters the handle so that ProcessEvents stops delivering events to it.
		/// </summary>
		public void Release()
		{
			LastContact = DateTime.Now;
			if (m_owner.CurrentLogs.Contains(this))
			{
				m_owner.CurrentLogs.Remove(this);
			}
		}

		/// <summary>
		/// Returns false when a subscribed handler throws, and ProcessEvents then removes this
		/// handle. With no subscribers it returns true and the handle stays registered.
		/// </summary>
		internal bool FireEvent(LogEventData data)
		{
			bool retVal = true;
			try
			{
				if (CallLogChanged != null)
				{
					CallLogChanged(data);
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("CallLogImpl {0} FireEvent Error: {1}", User, e.Message);
				retVal = false;
			}
			return retVal;
		}
	}
}
