/*
 * Keeps call records in a SQLite file and tells per-user log objects when records change.
 * Initialize opens the database, or recreates it, and then starts a background thread that drains
 * a queue of change events. AddEntry, RemoveEntry and UpdateEntry run their SQL under dbLock,
 * adjust the cached row count and queue an event. ProcessEvents passes each event to every
 * registered CallLogImpl whose user matches the entry's user, ignoring case. When the cached count
 * goes above the maximum, a thread-pool worker deletes the rows with the oldest CallTime. The
 * entry methods use the connection that Initialize opens, so Initialize must run first.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading;
using System.IO;
using System.Text;
using System.Timers;
using ElriNia;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
	/// <summary>
	/// Derives from MarshalByRefObject, so remoting callers in another application domain work with
	/// this one instance by reference instead of a copy.
	/// </summary>
	public class CallLogManager : MarshalByRefObject
	{
		private string m_curPath = string.Empty;
		SQLiteConnection sql_conn = null;
		SQLiteCommand sql_cmd = null;
		/// <summary>
		/// Insert and update commands are built on first use and reused after that; Shutdown sets
		/// them to null so they are rebuilt against the next connection.
		/// </summary>
		SQLiteCommand insertCmd = null;
		SQLiteCommand updateCmd = null;
		/// <summary>
		/// Guards the connection and every command. Monitor locks are reentrant, so
		/// DeleteOldestCalls can call RemoveEntry while it already holds this lock.
		/// </summary>
		private object dbLock = new object();
		public const int DEFAULT_MAX_CALLS = 100000;
		private const string DEFAULT_DB = "CallLog.db";
		private int m_maxCalls = DEFAULT_MAX_CALLS;
		/// <summary>
		/// Cached row count. GetTotalCalls sets it, inserts and deletes adjust it, and it is
		/// compared with m_maxCalls to decide when to trim.
		/// </summary>
		private int m_totalCalls = 0;
		/// <summary>
		/// True while DeleteOldestCalls runs; checked before queuing another trim worker.
		/// </summary>
		private bool m_deleting = false;
		/// <summary>
		/// Every log handed out by GetCallLog; ProcessEvents walks this list to deliver events.
		/// </summary>
		internal List<CallLogImpl> CurrentLogs = new List<CallLogImpl>();

		/// <summary>
		/// Locked on itself by QueueEvent and ProcessEvents; EvtSignal wakes the event thread after
		/// each enqueue.
		/// </summary>
		private Queue<LogEventData> PendingEvents = new Queue<LogEventData>();
		private Thread EventThread = null;
		private AutoResetEvent EvtSignal = new AutoResetEvent(false);

		public CallLogManager()
		{
		}

		/// <summary>
		/// Creates a new log on every call, even for the same user, and registers it; each
		/// registered log receives events for its own user.
		/// </summary>
		public ICallLog GetCallLog(string user)
		{
			CallLogImpl call_log = new CallLogImpl(this, user);
			CurrentLogs.Add(call_log);
			return call_log;
		}

		public int MaximumCallCount
		{
			get {return m_maxCalls;}
			// Lowering the limit below the cached count queues a trim. For example, with 1200 rows
			// and a new limit of 1000, the worker deletes 200 of the oldest rows. Raising the
			// limit deletes nothing.
			set
			{
				m_maxCalls = value;
				if (m_maxCalls < m_totalCalls)
				{
					if (!m_deleting)
					{
						ThreadPool.QueueUserWorkItem(DeleteOldestWorker, string.Empty);
					}
				}
			}
		}

		public int TotalCallCount {get {return m_totalCalls;}}

		/// <summary>
		/// Opening a connection to a path with no file makes SQLite create it. The method then
		/// builds the table, the CallTime index and the AnsweredCalls view (rows with Duration &gt;
		/// 0). Any exception returns false and leaves the steps already done in place.
		/// </summary>
		private bool CreateDB(string path)
		{
			bool retVal = false;
			try
			{
				sql_conn = new SQLiteConnection(@"Data Source=" + path + ";Version=3;Compress=True;");
				sql_conn.Open();
				sql_cmd = sql_conn.CreateCommand();

				sql_cmd.CommandText = "CREATE TABLE CallLogList (ID INTEGER PRIMARY KEY, CallTime DATETIME, " +
					"Direction INTEGER, User TEXT(20), PhoneNumber TEXT(20), Name TEXT(32), Line TEXT(10), Duration NUMERIC, " +
					"AudioFile TEXT(255), Notes TEXT)";
				int result = sql_cmd.ExecuteNonQuery();
				LogUtil.Log("Create Table CallLogList Result = {0}", result);

				sql_cmd.CommandText = "CREATE INDEX CallTimeIndex On CallLogList (CallTime);";
				result = sql_cmd.ExecuteNonQuery();
				LogUtil.Log("Create Index CallTimeIndex Result = {0}", result);

				sql_cmd.CommandText = "CREATE VIEW AnsweredCalls AS SELECT * FROM CallLogList WHERE Duration > 0";
				result = sql_cmd.ExecuteNonQuery();
				LogUtil.Log("Create View AnsweredCalls Result = {0}", result);

				retVal = true;
			}
			catch (Exception ex)
			{
				LogUtil.Log("CallLogManager.CreateDB Error: {0}", ex.Message);
			}
			return retVal;
		}

		/// <summary>
		/// An existing file may lack the CallTime index, so this counts sqlite_master rows named
		/// CallTimeIndex and creates the index when the count is zero. Errors are only logged.
		/// </summary>
		private void CheckIndex()
		{
			try
			{
				bool indexExists = false;

				sql_cmd = sql_conn.CreateCommand();
				sql_cmd.CommandText = "SELECT COUNT(name) FROM sqlite_master WHERE name = 'CallTimeIndex';";
				object queryRes = sql_cmd.ExecuteScalar();
				if (queryRes != null)
				{
					int rows = Convert.ToInt32(queryRes);
					indexExists = rows > 0;
				}
				if (!indexExists)
				{
					sql_cmd.CommandText = "CREATE INDEX CallTimeIndex On CallLogList (CallTime);";
					int result = sql_cmd.ExecuteNonQuery();
					LogUtil.Log("Create Index CallTimeIndex Result = {0}", result);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("CallLogManager.CheckIndex Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Any earlier connection is shut down first. The event thread starts only when OpenDB
		/// succeeds, and it runs as a background thread so it does not keep the process alive.
		/// </summary>
		internal bool Initialize(string dbPath)
		{
			bool retVal = false;
			
			try
			{
				if (sql_conn != null) Shutdown();

				retVal = OpenDB(dbPath);
				if (retVal)
				{
					// Start event thread
					EventThread = new Thread(ProcessEvents);
					EventThread.IsBackground = true;
					EventThread.Start();
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("CallLogManager.Initialize Error: {0}", ex.Message);
			}

			return retVal;
		}

		/// <summary>
		/// AddEntry calls this right after an insert to learn the new row's ID, on the basis that
		/// the newest row holds the largest ID. Returns 0 on any error.
		/// </summary>
		private int GetMaxID()
		{
			int retVal = 0;

			lock (dbLock)
			{
				try
				{
					SQLiteCommand maxcmd = new SQLiteCommand();
					string cmd = "SELECT MAX(ID) FROM CallLogList";
					maxcmd.CommandText = cmd;
					maxcmd.CommandType = System.Data.CommandType.Text;
					maxcmd.Connection = sql_conn;

					object result = maxcmd.ExecuteScalar();

					// SQLite integer results can arrive as a long instead of an int, and
					// Convert.ToInt32 covers that case.
					if (result is int)
					{
						retVal = (int) result;
					}
					else
					{
						retVal = Convert.ToInt32(result);
					}


				}
				catch (Exception e)
				{
					LogUtil.Log("GetMaxID Error: " + e.Message);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Deletes the cnt rows with the oldest CallTime. Counts above 10 take a single bulk DELETE
		/// that sends no events and returns the number of rows deleted. Counts of 10 or less remove
		/// rows one at a time through RemoveEntry, which sends events, and return 0.
		/// </summary>
		public int DeleteOldestCalls(int cnt)
		{
			int retVal = 0;
			m_deleting = true;
			lock (dbLock)
			{
				try
				{
					SQLiteCommand mycmd = new SQLiteCommand();
					StringBuilder sb = new StringBuilder(512);
					SQLiteParameter p = mycmd.Parameters.Add("@cnt", System.Data.DbType.Int32);
					mycmd.Connection = sql_conn;
					mycmd.CommandType = System.Data.CommandType.Text;

					p.Value = cnt;
					// The trim worker always passes at least 100, so it always takes this bulk
					// path.
					if (cnt > 10)
					{
						LogUtil.Log("DeleteOldestCalls:  Bulk delete -- no notification event sent");
						sb.Append("delete from CallLogList where ID in (select ID from CallLogList order by CallTime Limit @cnt)");
						mycmd.CommandText = sb.ToString();
						retVal = mycmd.ExecuteNonQuery();
						LogUtil.Log("Delete Oldest Rows: {0}", retVal);
						// The per-row path needs no adjustment here, because RemoveEntry adjusts
						// the count itself.
						m_totalCalls -= retVal;
					}
					else
					{
						LogUtil.Log("DeleteOldestCalls:  Loop through single remove");
						// This is pretty inefficient, but it shouldn't matter
						sb.Append("SELECT ID FROM CallLogList ORDER BY CallTime LIMIT @cnt");
						mycmd.CommandText = sb.ToString();
						SQLiteDataReader result = mycmd.ExecuteReader();
						if (result.HasRows)
						{
							// IDs are collected before any deletes run, so each row is removed by
							// its ID rather than by its time.
							List<LogEntry> toRemove = new List<LogEntry>();
							while (result.Read())
							{
								LogEntry old = new LogEntry();
								old.UniqueID = result.GetInt32(0);
								toRemove.Add(old);
							}

							// this will send delete events
							foreach (LogEntry c in toRemove)
							{
								RemoveEntry(c);
							}

							toRemove.Clear();
							toRemove = null;
						}
					}

				}
				catch (Exception e)
				{
					LogUtil.Log("DeleteOldestCalls Error: " + e.Message);
				}
			}
			m_deleting = false;
			return retVal;
		}

		/// <summary>
		/// The state argument is ignored; the amount to delete is recomputed from the current
		/// fields.
		/// </summary>
		private void DeleteOldestWorker(object state)
		{
			if (!m_deleting)
			{
				int diff = m_totalCalls - m_maxCalls;
				if (diff > 0)
				{
					if (diff < 100)
					{
						// For example, 100005 rows with a limit of 100000 gives a diff of 5, which
						// is raised to 100. The count drops to 99905, leaving room for many
						// inserts before another trim is needed.
						diff = 100;	// Just do a bunch at a time
					}
					DeleteOldestCalls(diff);
				}
			}
		}

		/// <summary>
		/// The cache is reset to 0 before the recount. On error the method returns -1 and the cache
		/// stays 0; OpenDB treats -1 as an unusable file.
		/// </summary>
		public int GetTotalCalls()
		{
			int retVal = 0;
			m_totalCalls = 0; // We should refresh this at this point
			lock (dbLock)
			{
				try
				{
					SQLiteCommand maxcmd = new SQLiteCommand();
					string cmd = "SELECT COUNT(ID) FROM CallLogList";
					maxcmd.CommandText = cmd;
					maxcmd.CommandType = System.Data.CommandType.Text;
					maxcmd.Connection = sql_conn;

					object result = maxcmd.ExecuteScalar();

					if (result is int)
					{
						retVal = (int) result;
					}
					else
					{
						retVal = Convert.ToInt32(result);
					}
					m_totalCalls = retVal;
				}
				catch (Exception e)
				{
					LogUtil.Log("GetTotalCalls Error: " + e.Message);
					retVal = -1;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns 0 on any error and logs every result.
		/// </summary>
		public int GetCallCountForUser(string user)
		{
			int retVal = 0;
			lock (dbLock)
			{
				try
				{
					SQLiteCommand maxcmd = new SQLiteCommand();
					string cmd = "SELECT COUNT(ID) FROM CallLogList WHERE User = @user";
					SQLiteParameter p = maxcmd.Parameters.Add("@user", System.Data.DbType.String);
					p.Value = user;
					maxcmd.CommandText = cmd;
					maxcmd.CommandType = System.Data.CommandType.Text;
					maxcmd.Connection = sql_conn;

					object result = maxcmd.ExecuteScalar();

					if (result is int)
					{
						retVal = (int) result;
					}
					else
					{
						retVal = Convert.ToInt32(result);
					}
					
				}
				catch (Exception e)
				{
					LogUtil.Log("GetCallCountForUser Error: " + e.Message);
				}
			}

			LogUtil.Log("GetCallCountForUser({0}) = {1}", user, retVal);

			return retVal;
		}

		/// <summary>
		/// Returns null when no connection is open. A null or empty user loads all rows, oldest
		/// CallTime first. If an error occurs partway, the method still returns the entries read
		/// before the failure.
		/// </summary>
		internal LogEntry[] LoadCallRecords(string user)
		{
			int tmpID = 0;
			DateTime time;
			byte dir;
			int recCnt = 0;
			List<LogEntry> list = new List<LogEntry>();

			LogEntry entry;

			if (sql_conn == null) return null;
			lock (dbLock)
			{
				try
				{
					SQLiteCommand test_cmd = new SQLiteCommand();

					string cmd = "SELECT ID, CallTime, Direction, PhoneNumber, Name, User, Line, Duration, AudioFile, Notes " +
						"FROM CallLogList";
					if (!string.IsNullOrEmpty(user))
					{
						cmd += " WHERE User = @user";
						SQLiteParameter p = test_cmd.Parameters.Add("@user", System.Data.DbType.String);
						p.Value = user;
					}

					cmd += " ORDER BY CallTime";

					test_cmd.CommandText = cmd;
					test_cmd.CommandType = System.Data.CommandType.Text;
					test_cmd.Connection = sql_conn;

					SQLiteDataReader result = test_cmd.ExecuteReader();
					if (result.HasRows)
					{
						while (result.Read())
						{
							entry = new LogEntry();
							tmpID = result.GetInt32(0);
							entry.UniqueID = tmpID;
							time = result.GetDateTime(1);
							entry.Date = time;
							dir = result.GetByte(2);
							// Direction is stored as 1 for outbound and 0 for inbound by AddEntry
							// and UpdateEntry.
							entry.Outbound = dir > 0;
							// NULL text columns, which the writers store for empty strings, leave
							// the entry's field at its default.
							if (!result.IsDBNull(3))
							{
								entry.Number = result.GetString(3);
							}
							if (!result.IsDBNull(4))
							{
								entry.Name = result.GetString(4);
							}
							if (!result.IsDBNull(5))
							{
								entry.User = result.GetString(5);
							}
							if (!result.IsDBNull(6))
							{
								entry.Line = result.GetString(6);
							}
							entry.Duration = result.GetInt32(7);
							if (!result.IsDBNull(8))
							{
								entry.AudioFile = result.GetString(8);
							}
							if (!result.IsDBNull(9))
							{
								entry.Notes = result.GetString(9);
							}
							list.Add(entry);
							recCnt++;
						}
					}
					result.Close();
				}
				catch (Exception ex)
				{
					LogUtil.Log("LoadCallRecords Error: " + ex.Message);
					LogUtil.Log(ex.StackTrace);
				}
			}
			return list.ToArray();
		}
 
		/// <summary>
		/// An existing file is opened with New=False, and the row count doubles as a check that the
		/// file is a readable call log. If the file is missing, fails the count or does not reach
		/// the Open state, a fresh database is created at the same path.
		/// </summary>
		private bool OpenDB(string path)
		{
			bool retVal = false;
			try
			{
				m_curPath = path; // Save the full path
				if (File.Exists(path))
				{
					sql_conn = new SQLiteConnection(@"Data Source=" + path + ";Version=3;New=False;Compress=True;");
					sql_conn.Open();
					Thread.Sleep(10);
					if (sql_conn.State == System.Data.ConnectionState.Open)
					{
						// This is also where m_totalCalls is first filled in after a connection
						// opens.
						int totalCalls = GetTotalCalls();
						if (totalCalls >= 0)
						{
							CheckIndex();
							// A file that is already over the limit is trimmed in the background
							// while opening continues.
							if (totalCalls > m_maxCalls)
							{
								ThreadPool.QueueUserWorkItem(DeleteOldestWorker, totalCalls);
							}
							retVal = true;
						}
						else
						{
							// The existing file is deleted here, which loses its stored calls; the
							// code below then recreates it.
							sql_conn.Close();
							File.Delete(path);
						}
					}
					else
					{
						LogUtil.Log("CallLogManager.OpenDB Error with connection state {0}", sql_conn.State);
						sql_conn.Close();
					}
				}

				// Reached when the file did not exist, the count failed or the connection was not
				// open.
				if (!retVal)
				{
					if (File.Exists(path))
					{
						File.Delete(path);
					}
					retVal = CreateDB(path);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("CallLogManager.OpenDB Error: " + ex.Message);
			}
			return retVal;
		}

		/// <summary>
		/// Called by the entry methods while they hold dbLock. The signal is set after the queue
		/// lock is released.
		/// </summary>
		internal void QueueEvent(LogEventType type, LogEntry entry)
		{
			lock (PendingEvents)
			{
				PendingEvents.Enqueue(new LogEventData(type, entry));
			}
			EvtSignal.Set();
		}

		/// <summary>
		/// Clearing sql_conn is what ends the ProcessEvents loop, and setting the signal wakes the
		/// thread so it sees this at once instead of after up to five seconds.
		/// </summary>
		internal void Shutdown()
		{
			try
			{
				if (sql_conn != null) sql_conn.Close();
			}
			catch 
			{
			}
			sql_conn = null;
			insertCmd = null;
			updateCmd = null;

			if (EventThread != null)
			{
				EvtSignal.Set(); // this should break the loop
				EventThread = null;
			}
		}

		/// <summary>
		/// Parameters are addressed by position, 0 to 8, in the same order as the VALUES list.
		/// Empty strings are stored as NULL and Outbound as 1 or 0. After the insert, the entry
		/// gets its ID from GetMaxID, an Add event is queued, and a trim is started if the count is
		/// over the limit.
		/// </summary>
		public void AddEntry(LogEntry entry)
		{
			lock (dbLock)
			{
				try
				{
					if (insertCmd == null)
					{
						insertCmd = sql_conn.CreateCommand();
						StringBuilder cmd = new StringBuilder(512);

						cmd.Append("INSERT INTO CallLogList (CallTime, Direction, PhoneNumber, Name, ");
						cmd.Append("User, Line, Duration, AudioFile, Notes) VALUES (@ctime, @dir, @phone, @name, @user, @line, @duration, @recording, @note)");
						insertCmd.CommandText = cmd.ToString();
						insertCmd.Parameters.Add("@ctime", System.Data.DbType.DateTime);
						insertCmd.Parameters.Add("@dir", System.Data.DbType.Int16);
						insertCmd.Parameters.Add("@phone", System.Data.DbType.String);
						insertCmd.Parameters.Add("@name", System.Data.DbType.String);
						insertCmd.Parameters.Add("@user", System.Data.DbType.String);
						insertCmd.Parameters.Add("@line", System.Data.DbType.String);
						insertCmd.Parameters.Add("@duration", System.Data.DbType.Int32);
						insertCmd.Parameters.Add("@recording", System.Data.DbType.String);
						insertCmd.Parameters.Add("@note", System.Data.DbType.String);
					}

					// Index 0 is @ctime; keep these indexes in step with the Add calls above.
					insertCmd.Parameters[0].Value = entry.Date;
					if (entry.Outbound)
					{
						insertCmd.Parameters[1].Value = 1;
					}
					else
					{
						insertCmd.Parameters[1].Value = 0;
					}

					if (string.IsNullOrEmpty(entry.Number))
					{
						insertCmd.Parameters[2].Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters[2].Value = entry.Number;
					}

					if (string.IsNullOrEmpty(entry.Name))
					{
						insertCmd.Parameters[3].Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters[3].Value = entry.Name;
					}

					if (string.IsNullOrEmpty(entry.User))
					{
						insertCmd.Parameters[4].Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters[4].Value = entry.User;
					}

					if (string.IsNullOrEmpty(entry.Line))
					{
						insertCmd.Parameters[5].Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters[5].Value = entry.Line;
					}

					insertCmd.Parameters[6].Value = entry.Duration;
					
					if (string.IsNullOrEmpty(entry.AudioFile))
					{
						insertCmd.Parameters[7].Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters[7].Value = entry.AudioFile;
					}

					if (string.IsNullOrEmpty(entry.Notes))
					{
						insertCmd.Parameters[8].Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters[8].Value = entry.Notes;
					}
					
					int result = insertCmd.ExecuteNonQuery();
					m_totalCalls += result;
					entry.UniqueID = GetMaxID();
					QueueEvent(LogEventType.Add, entry);
					if (m_totalCalls > m_maxCalls && !m_deleting)
					{
						ThreadPool.QueueUserWorkItem(DeleteOldestWorker, m_maxCalls);
					}
				}
				catch (Exception e)
				{
					LogUtil.Log("CallLogManager.AddEntry Error: " + e.Message);
				}
			}
		}

		/// <summary>
		/// Deletes by ID when UniqueID is set. Otherwise it deletes rows whose CallTime equals the
		/// entry date's tick count, written straight into the SQL. The count is reduced by the rows
		/// affected, and a Remove event is queued even when no row matched.
		/// </summary>
		public void RemoveEntry(LogEntry entry)
		{
			lock (dbLock)
			{
				try
				{
					SQLiteCommand cmd = new SQLiteCommand();
					StringBuilder sb = new StringBuilder(512);

					if (entry.UniqueID != null)
					{
						sb.Append("DELETE FROM CallLogList WHERE ID = @id");
						cmd.Parameters.AddWithValue("@id", entry.UniqueID);
					}
					else
					{
						sb.Append("DELETE FROM CallLogList WHERE CallTime = ");
						sb.Append(entry.Date.Ticks.ToString());
					}

					cmd.CommandText = sb.ToString();
					cmd.CommandType = System.Data.CommandType.Text;
					cmd.Connection = sql_conn;
					int result = cmd.ExecuteNonQuery();

					LogUtil.Log("Remove Rows: " + result.ToString());
					m_totalCalls -= result;
					QueueEvent(LogEventType.Remove, entry);
				}
				catch (Exception e)
				{
					LogUtil.Log("RemoveEntry Error: " + e.Message);
				}
			}
		}

		public void UpdateEntry(LogEntry entry)
		{
			lock (dbLock)
			{
				try
				{
					if (updateCmd == null)
					{
						updateCmd = sql_conn.CreateCommand();
						StringBuilder cmd = new StringBuilder(512);

						cmd.Append("UPDATE CallLogList SET CallTime = @ctime, Direction = @dir, PhoneNumber = @phone, Name = @name, User = @user, ");
						cmd.Append("Line = @line, Duration = @duration, ");
						cmd.Append("AudioFile = @recording, Notes = @note WHERE ID = @id");
						updateCmd.CommandText = cmd.ToString();
						updateCmd.Parameters.Add("@ctime", System.Data.DbType.DateTime);
						updateCmd.Parameters.Add("@dir", System.Data.DbType.Int16);
						updateCmd.Parameters.Add("@phone", System.Data.DbType.String);
						updateCmd.Parameters.Add("@name", System.Data.DbType.String);
						updateCmd.Parameters.Add("@user", System.Data.DbType.String);
						updateCmd.Parameters.Add("@line", System.Data.DbType.String);
						updateCmd.Parameters.Add("@duration", System.Data.DbType.Int32);
						updateCmd.Parameters.Add("@recording", System.Data.DbType.String);
						updateCmd.Parameters.Add("@note", System.Data.DbType.String);
						updateCmd.Parameters.Add("@id", System.Data.DbType.Int64);
					}

					updateCmd.Parameters[0].Value = entry.Date;
					if (entry.Outbound)
					{
						updateCmd.Parameters[1].Value = 1;
					}
					else
					{
						updateCmd.Parameters[1].Value = 0;
					}

					if (string.IsNullOrEmpty(entry.Number))
					{
						updateCmd.Parameters[2].Value = DBNull.Value;
					}
					else
					{
						updateCmd.Parameters[2].Value = entry.Number;
					}

					if (string.IsNullOrEmpty(entry.Name))
					{
						updateCmd.Parameters[3].Value = DBNull.Value;
					}
					else
					{
						updateCmd.Parameters[3].Value = entry.Name;
					}

					if (string.IsNullOrEmpty(entry.User))
					{
						updateCmd.Parameters[4].Value = DBNull.Value;
					}
					else
					{
						updateCmd.Parameters[4].Value = entry.User;
					}
					
					if (string.IsNullOrEmpty(entry.Line))
					{
						updateCmd.Parameters[5].Value = DBNull.Value;
					}
					else
					{
						updateCmd.Parameters[5].Value = entry.Line;
					}
					
					updateCmd.Parameters[6].Value = entry.Duration;

					if (string.IsNullOrEmpty(entry.AudioFile))
					{
						updateCmd.Parameters[7].Value = DBNull.Value;
					}
					else
					{
						updateCmd.Parameters[7].Value = entry.AudioFile;
					}

					if (string.IsNullOrEmpty(entry.Notes))
					{
						updateCmd.Parameters[8].Value = DBNull.Value;
					}
					else
					{
						updateCmd.Parameters[8].Value = entry.Notes;
					}
					// The ID is bound as Int64 to match the @id parameter's declared type.
					updateCmd.Parameters[9].Value = Convert.ToInt64(entry.UniqueID);

					int result = updateCmd.ExecuteNonQuery();
					LogUtil.Log("Update Rows: " + result.ToString());
					QueueEvent(LogEventType.Update, entry);

				}
				catch (Exception e)
				{
					LogUtil.Log("UpdateEntry Error: " + e.Message);
				}
			}
		}

		/// <summary>
		/// Runs until Shutdown clears sql_conn. Each event goes to every registered log whose User
		/// matches the entry's User, ignoring case. Logs listed in toRemove are skipped and then
		/// dropped from CurrentLogs after the event.
		/// </summary>
		private void ProcessEvents()
		{
			LogEventData data;
			CallLogImpl req;
			List<CallLogImpl> toRemove = new List<CallLogImpl>(); // Release was called

			while (sql_conn != null)
			{
				try
				{
					// The timeout lets the loop recheck sql_conn at least every five seconds, even
					// when no event arrives.
					EvtSignal.WaitOne(5000);
					while (PendingEvents.Count > 0)
					{
						lock (PendingEvents)
						{
							data = PendingEvents.Dequeue();
						}

						for (int i = 0; i < CurrentLogs.Count; i++)
						{
							req = CurrentLogs[i];
							// string.Compare treats two null strings as equal, so a log with no
							// user receives events for entries that also have no user.
							if (string.Compare(req.User, data.Entry.User, true) == 0)
							{
								if (!toRemove.Contains(req))
								{
									req.FireEvent(data);
								}
							}
						}

						for (int i = 0; i < toRemove.Count; i++)
						{
							CurrentLogs.Remove(toRemove[i]);
						}
						toRemove.Clear();
					}
				}
				catch (Exception e)
				{
					LogUtil.Log("CallLogManager.ProcessEvents Error: {0}", e.Message);
				}
			}
		}
	}
}
