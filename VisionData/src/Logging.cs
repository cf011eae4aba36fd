/*
 * Static, queue-based file logger. Log stamps a message with the time, starts the logger on first
 * use and queues it; a background thread wakes on a signal or every second, drains the queue,
 * writes each message to the day's file under the log path and raises LogEvent for messages not
 * marked file-only. File names carry only the day of the month, so Initialize deletes a same-named
 * file last written on another date, and the handler switches files when the date changes.
 * Initialize also hooks the app domain's unhandled exceptions so they are logged.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections;
using System.Reflection;
using TorvoTix.UdpEvent;


namespace Vision.Data
{
	/// <summary>
	/// Simple logging class.
	/// </summary>
	public class LogUtil
	{
		protected static string logName = null;
		protected static string logPrefix = null;
		protected static string path = null;
		protected static string fullName;
		protected static FileInfo info = null;
		protected static bool initialized = false;
		protected static bool verbose = false;
		/// <summary>
		/// Lock object that serialises file writes and event raising in LogHandler.
		/// </summary>
		protected static string busy = "LOCK";
		/// <summary>
		/// Date the current file belongs to; it is compared on every write to detect a new day.
		/// </summary>
		protected static DateTime currentDate = DateTime.Today;
		protected static StreamWriter m_writer = null;
		protected static bool m_leaveOpen = false;

		protected static AutoResetEvent m_signal = new AutoResetEvent(false);
		/// <summary>
		/// Messages waiting for the worker thread; Log appends and MsgPump removes from the front,
		/// so order is kept.
		/// </summary>
		protected static ArrayList msgQueue = ArrayList.Synchronized(new ArrayList());
		public const string LOG_FILE = "EventLog.txt";
		/// <summary>
		/// 1 MiB, compared with the file length after each write.
		/// </summary>
		public const int MAX_SIZE = 1048576;

		public LogUtil()
		{
		}
		protected static Thread worker = null;
		private static EventNotifcation m_logEvent = null;
		private static WaitCallback logShim = new WaitCallback(LogHandler);

		/// <summary>
		/// Add and remove swap the delegate with CompareExchange in a retry loop, so concurrent
		/// subscribers do not lose each other's handlers.
		/// </summary>
		public static event EventNotifcation LogEvent
		{
			add{
				EventNotifcation del;
				do{
					del = m_logEvent;
				}while ((object)System.Threading.Interlocked.CompareExchange<EventNotifcation>(
					ref m_logEvent, 
					(EventNotifcation)System.Delegate.Combine(del, value), 
					del) != (object)del);
			}
			remove{
				EventNotifcation del;
				do{
					del = m_logEvent;
				}while ((object)System.Threading.Interlocked.CompareExchange<EventNotifcation>(
					ref m_logEvent, 
					(EventNotifcation)System.Delegate.Remove(del, value), 
					del) != (object)del);
			}
		}

		public static void Log(string msg)
		{
			Log(msg, true, false);
		}

		public static void Log(string msg, bool fileOnly)
		{
			Log(msg, true, fileOnly);
		}

		/// <summary>
		/// Lazily initialises on first use; the message is only queued here and reaches the file
		/// later, on the worker thread.
		/// </summary>
		public static void Log(string msg, bool addTimestamp, bool fileOnly)
		{
			if(addTimestamp)
			{
				msg = DateTime.Now.ToLongTimeString() + ' ' + msg;
			}
			if(!initialized)
			{
				Initialize();
			}
			msgQueue.Add(new LogMsg(msg, fileOnly));
			m_signal.Set();
		}

		/// <summary>
		/// A repeat call closes the writer and aborts the worker first, then rebuilds the file name
		/// and starts a new worker.
		/// </summary>
		public static void Initialize()
		{
			if (initialized)
			{
				Close();
			}
			if(!initialized)
			{
				try
				{
					AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
				}
				catch{}
			}
			if(path==null)
			{
				// Default to a logfile directory in the same directory as we are executing within
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				System.IO.FileInfo fi = new System.IO.FileInfo(executingAssembly.Location);
				path = fi.Directory.FullName;
				path += @"\logfiles";
				if(!Directory.Exists(path))
				{
					try
					{
						Directory.CreateDirectory(path);
					}
					catch(Exception x)
					{
						// path is set before logging because Log calls Initialize again while
						// initialized is still false; with path set, that nested call skips this
						// block.
						path = Environment.CurrentDirectory;
						LogUtil.Log("Error creating logfiles directory: "+x.Message);
					}
				}
			}
			if(logPrefix==null)
			{
				logPrefix = "log";
			}
			// For example, on the 5th with the default prefix the file is log05.txt, the same name
			// on the 5th of every month.
			logName = logPrefix + DateTime.Today.ToString("dd") + ".txt";
			fullName = path + @"\" + logName;
			info = new FileInfo(fullName);
			if(File.Exists(fullName))
			{
				// Check the last write time
				DateTime dt = info.LastWriteTime;
				// A file with the same day number last written on another date is deleted, so
				// today's log starts empty.
				if(!dt.Date.Equals(DateTime.Today))
				{
					currentDate = DateTime.Today;
					try
					{
						File.Delete(fullName);
					}
					catch{}
				}
			}
			if(worker==null)
			{
				worker = new Thread(new ThreadStart(MsgPump));
				worker.IsBackground = true;
				worker.Name="LoggingThread";
				worker.Start();
			}
			initialized = true;
		}

		/// <summary>
		/// Stops the worker with Abort; queued messages not yet written stay in the queue until a
		/// new worker starts.
		/// </summary>
		public static void Close()
		{
			if(m_writer!=null)
			{
				try
				{
					m_writer.Flush();
					m_writer.Close();
				}
				catch{}
			}
			m_writer=null;
			if(worker!=null)
			{
				worker.Abort();
				worker = null;
			}
			initialized = false;
		}

		/// <summary>
		/// The getter returns the prefix, not the full file name; setting it reinitialises so later
		/// messages go to the new file.
		/// </summary>
		public static string LogName
		{
			get{ return logPrefix; }
			set
			{
				logPrefix = value;
				Initialize();
			}
		}

		/// <summary>
		/// Setting the path does not reinitialise; it takes effect when the file name is next
		/// rebuilt, in Initialize or at a date change.
		/// </summary>
		public static string LogPath
		{
			get{ return path; }
			set{ path = value; }
		}

		public static bool Verbose
		{
			get{ return verbose; }
			set{ verbose  = value; }
		}

		public static bool LeaveOpen
		{
			get{ return m_leaveOpen; }
			set{ m_leaveOpen = value; }
		}

		internal static void MsgPump()
		{
			object msg;
			while(true)
			{
				try
				{
					// Wakes on Set from Log or after at most one second, then empties the queue.
					m_signal.WaitOne(1000,false);
					while(msgQueue.Count>0)
					{
						lock(msgQueue)
						{
							msg = msgQueue[0];
							msgQueue.RemoveAt(0);
							LogHandler(msg);
						}
					}
				}
				catch (ThreadAbortException x)
				{
					// Abort ends the loop; any other exception is printed and the pump keeps
					// running.
					Console.WriteLine("LogUtil.MsgPump: "+x.Message);
					break;
				}
				catch(Exception x)
				{
					Console.WriteLine("LogUtil.MsgPump: "+x.Message);
				}
			}
		}

		private static void LogHandler(object o)
		{
			LogMsg msg = (LogMsg)o;
			string m = msg.Message;
			bool append;
			lock(busy)
			{
				
				// Throw an entry in the file.
				try
				{
					append = true;
					if(!currentDate.Equals(DateTime.Today))
					{
						currentDate = DateTime.Today;
						logName = logPrefix + DateTime.Today.ToString("dd") + ".txt";
						fullName = path + @"\" + logName;
						info = new FileInfo(fullName);
						// On a new date the new file is opened without append, so any old content
						// under that name is overwritten.
						append = false;
						if(m_writer!=null)
						{
							m_writer.Close();
							m_writer = null;
						}
					}
					if(m_writer==null)
					{
						m_writer = new StreamWriter(fullName,append);
					}

					m_writer.WriteLine(m);
					m_writer.Flush();
					if(info==null)
						info = new FileInfo(fullName);
					// While the file is under MAX_SIZE the writer is closed after each line and
					// reopened in append mode for the next message; otherwise it stays open.
					if(info.Length<MAX_SIZE)
					{
						m_writer.Close();
						m_writer=null;
					}
				}
				catch(Exception x)
				{
					Console.WriteLine("Log Write Exception: "+x.Message);
				}
				// Notify Listeners
				if(m_logEvent != null)
				{
					// Listeners run on the worker thread while the busy lock is held.
					if(!msg.FileOnly)
					{
						m_logEvent(m);
					}
				}
			}
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				Exception x = (Exception)e.ExceptionObject;
				// Thread aborts, including the one Close uses on the worker, are not logged.
				if(x!=null && !(x is ThreadAbortException))
				{
					LogUtil.Log("Domain Unhandled Exception: "+x.Message);
					LogUtil.Log(x.StackTrace);
				}
			}
			catch{}

		}

		private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
		}
	} // end class LogUtil

	public class Logger : LogUtil
	{
		public Logger() : base()
		{
		}
	}
}
