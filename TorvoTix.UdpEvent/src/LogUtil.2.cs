using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Threading;

namespace TorvoTix.UdpEvent
{
	/// <summary>
	/// Primitive Log to file or other files-system text reporting system
	/// Note:  Each log line has been written formatted similar to this
    ///   HH:mm:ss.fff message...
	/// </summary>
	public class LogUtil
	{
		public const string LOG_FILE = "EventLog.txt";
		public const int MAX_SIZE = 1048576;
		protected static string fullName = null;

		protected static string logName = null;
		protected static string logPrefix = null;
		protected static string path = null;
		protected static string workDir = null;
		protected static FileInfo info = null;
		protected static bool initialized = false;
		protected static bool verbose = false;
		/// <summary>
		/// Lock object for file writes, separate from the queue lock.
		/// </summary>
		protected static string busy = "LOCK";
		protected static DateTime currentDate = DateTime.Today;
        protected static StreamWriter m_writer = null;
        protected static bool m_leaveOpen = false;

        /// <summary>
        /// Event raised as the log changes.  If you would
        /// prefer another richer text class that supports things like color
        /// for each line (the UI..not the raw file) feel free to redefine this
        /// EventNotification and make your own handlers
        /// </summary>
        public static event EventNotifcation LogEvent;


        /// <summary>
        /// maximum log file size allowed, 1 Meg is default
        /// smaller file size if you need to look at it in an
        /// unimaginative editor that can't handle large files
        /// w/o going much higher
        /// </summary>
        private static int maxSeekSize = MAX_SIZE;


        /// <summary>
        /// create the signal we use to notify our worker
        /// thread to wake up and check for more log messages
        /// Note, it will wait for up too 60 seconds even if there
        /// isn't a message.  Fixed interval
        /// instead of a timer for this
        /// </summary>
        protected static AutoResetEvent m_signal = new AutoResetEvent(false);


        /// <summary>
        /// Message queue for log messages.  We don't want to hold
        /// up a thread that wants to log a message just because we are
        /// flushing or doing anything else, so we use a queue
        /// if the worker thread falls behind.  Note the Synchronized()
        /// flag which gives us a thread safe queue though we add protect also
        /// </summary>
		protected static ArrayList msgQueue = ArrayList.Synchronized (new ArrayList ());


        // worker thread pumps messages
		protected static Thread worker = null;

        // shim for pump function if we can find a ThreadPool.QueueUserWorkItem
        private static WaitCallback logShim = new WaitCallback (LogHandler);

		/// <summary>
		/// Method to log with fileOnly set to FALSE
		/// </summary>
		/// <param name="format"></param>
		/// <param name="arg"></param>
		public static void Log(string format, object arg)
		{
			try
			{
				// Formatting errors are swallowed, so a bad format string drops the line instead
				// of throwing into the caller.
				Log (string.Format(format, arg));
			}
			catch {}
		}

		/// <summary>
		/// Method to log with fileOnly set to FALSE
		/// </summary>
		/// <param name="format"></param>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		public static void Log(string format, object arg1, object arg2)
		{
			try
			{
				Log (string.Format(format, arg1, arg2));
			}
			catch {}
		}

		/// <summary>
		/// Method to log with fileOnly set to FALSE
		/// </summary>
		/// <param name="format"></param>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		/// <param name="arg3"></param>
		public static void Log(string format, object arg1, object arg2, object arg3)
		{
			try
			{
				Log (string.Format(format, arg1, arg2, arg3));
			}
			catch {}
		}

		/// <summary>
		/// Method to log with fileOnly set to FALSE
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		public static void Log(string format, object[] args)
		{
			try
			{
				Log (string.Format(format, args));
			}
			catch {}
		}


		/// <summary>
		/// Method to log with fileOnly set to FALSE.  After
		/// we format it, we add it to our list of msg to be written
		/// </summary>
		/// <param name="msg"></param>
        public static void Log (string msg)
		{
			// The first Log call sets up the folder, file and worker thread. initialized isn't
			// guarded by a lock, so racing first calls can both run Initialize.
			if (initialized == false)
			{
				Initialize();
			}

                string stamp = "{0} {1}";
                DateTime date = DateTime.Now;
                // Example line: "14:03:07.250 Local Port: 5000".
                msg = string.Format(stamp, date.ToString("HH:mm:ss.fff"), msg);

                lock (msgQueue)
                {
                    msgQueue.Add(new LogMsg(msg, false));
                    m_signal.Set();
                }
		}



		/// <summary>
		/// Initialize the logging system.  Note, this will remove
		/// previous log files if they are from a previous day.
		/// </summary>
		public static void Initialize()
		{
			bool deleted = false;
			DateTime lastWrite = DateTime.Now;
			bool exists = false;

			// Calling it again (for example from the LogName setter) first stops the worker and
			// closes the file, then rebuilds both.
			if (initialized == true)
			{
				Close();
			}

			if (initialized == false)
			{
				try
				{
					AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
				}
				catch {}
			}

			if (path == null)
			{
                // default to folder app assembly is in
				Assembly asm = Assembly.GetExecutingAssembly();
				FileInfo dll = new FileInfo(asm.Location);
				path = dll.Directory.FullName;

                // but fallback to working if read-only test says we can't write here
                // TEMP,  CurrentDir, ApplicationData
                DirectoryInfo destDir = new DirectoryInfo(path);
                // Only the directory's read-only attribute is checked. A folder that is denied by
                // permissions but not marked read-only still passes.
                if ((destDir.Attributes & FileAttributes.ReadOnly) != 0)
                {
                    path = Environment.GetEnvironmentVariable("TEMP");
                    if (path == null || path.Length == 0)
                    {
                        path = Environment.CurrentDirectory;
                    }
                    destDir = new DirectoryInfo(path);
                    if ((destDir.Attributes & FileAttributes.ReadOnly) != 0)
                    {
                        path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    }
                }

				// Backslash joins assume Windows paths.
				path += @"\logfiles";
			}

			if (Directory.Exists(path) == false)
			{
				try
				{
					Directory.CreateDirectory(path);
				}
				catch (Exception)
				{
					// If the logfiles folder can't be created, logs go into the current directory
					// itself.
					path = Environment.CurrentDirectory;
				}
			}

			if (logPrefix == null)
			{
				logPrefix = "log";
			}

			// Example: prefix "log" on the 7th gives log07.txt, so a file from the previous
			// month's 7th is found here.
			logName = logPrefix + DateTime.Today.ToString("dd") + ".txt";
            fullName = path + @"\" + logName;
			info = new FileInfo(fullName);
			if (File.Exists(fullName) == true)
			{
				lastWrite = info.LastWriteTime;
                exists = true;
				// A file from any earlier day is deleted; one written today is appended to.
				if (lastWrite.Date.Equals(DateTime.Today) == false)
				{
					currentDate = DateTime.Today;
					deleted = true;
					try
					{
						File.Delete(fullName);
					}
					catch {}
				}
			}

			if (worker == null)
			{
				worker = new Thread (new ThreadStart (MsgPump));            
                worker.IsBackground = true;
				worker.Name = "LoggingThread";
				worker.Start ();
			}

			// Set before the Log calls below; otherwise Log would reenter Initialize without end.
			initialized = true;
            Log("Using log path " + path);
			if (deleted == true)
			{
				Log("Deleted previous log with last write time {0}", lastWrite);
			}
			else if (exists)
			{
				Log("Append to previous log with last write time {0}", lastWrite);
			}
			else
			{
				Log("No previous log to delete");
			}

		}



        /// <summary>
        /// Stop the logging thread and write pending messages
        /// </summary>
        public static void Close()
        {
            // abort the worker thread, it always writes with flush
            // so we may have lost the last message if it was outside the lock that wrote it to file
            if (worker != null)
            {
                // Aborting can drop queued lines that aren't written yet.
                worker.Abort();
                worker = null;
            }

            if (m_writer != null)
            {
                try
                {
                    m_writer.Flush();
                    m_writer.Close();
                }
                catch { }
            }
            m_writer = null;


            initialized = false;
        }


		/// <summary>
		/// Base name of log file including .txt if you want it
        /// This logger worries about creating a new log file
        /// every day with the date (1 through 31)
		/// </summary>
		public static string LogName
		{
			get { return logPrefix; }
			set 
            { 
                // Setting the prefix rebuilds the file name at once. LogPath has no such step, so
                // a new path takes effect at the next Initialize.
                logPrefix = value;
                Initialize();
            }
        }


		/// <summary>
		/// Path you would like to place log files into
		/// </summary>
		public static string LogPath
		{
			get	{ return path; }
			set { path = value; }
		}


        // Working Folder to keep track of
        public static string WorkingFolder
        {
            get { return workDir; }
            set { workDir = value; }
        }

        /// <summary>
        /// Flag indicating we should log virtually every message
        /// which can help diagnose a problem, but will severely
        /// impact performance
        /// </summary>
        public static bool Verbose
        {
            get { return verbose; }
            set { verbose = value; }
        }


        /// <summary>
        /// Set a flag that the file should be left open even after
        /// MaxSeekSize is exceeded.  This allows a client that needs
        /// to get the logs immediately to do so.  Call Close to flush
        /// and shutdown logging if you leave this open.
        /// </summary>
        public static bool LeaveOpen
        {
            get { return m_leaveOpen; }
            set { m_leaveOpen = value; }
        }


        /// <summary>
        /// Set/get the MaxSeekSize of the log file
        /// </summary>
        public static int MaxSeekSize
        {
            get { return maxSeekSize; }
            set { maxSeekSize = value; }
        }


        /// <summary>
        /// Internal pump for logging messages.  We wake up every
        /// 60 seconds or if a handler raises our signal method.
        /// If we record a message, we continue spinning until the
        /// message queue is empty.
        /// </summary>
        internal static void MsgPump()
        {
            while (true)
            {
                try
                {
                    // wait up to a minute for more stuff
                    m_signal.WaitOne(60000, false);

                    // Drains the whole queue after each wake, so many lines cost one signal.
                    while (msgQueue.Count > 0)
                    {
                        object o;
                        lock (msgQueue)
                        {
                            o = msgQueue[0];
                            msgQueue.RemoveAt(0);
                            // Writing happens under the queue lock, so Log callers block while a
                            // line is written.
                            LogHandler(o);
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    break;      // exit the worker thread
                }
                catch (Exception ex)
                {
                    // Any write-loop failure throws away every queued line.
                    if (ex != null)
                        msgQueue.Clear();
                }
            }

        }
        

		/// <summary>
		/// Internal worker thread that actually writes log data to file
		/// </summary>
		/// <param name="o"></param>
		private static void LogHandler(object o)
		{
			bool bAppend;
			bool reason = false;
			bool bMadeNewFolder = false;
			DateTime deleteTime;
			LogMsg logMsg = (LogMsg) o;
			string msg = logMsg.Message;

            lock (busy)
            {
                try
                {
                    bAppend = true;
                    reason = false;
                    bMadeNewFolder = false;
                    deleteTime = DateTime.Now;

                    // if we are immediately after midnight, workaround the starting problem
                    if (currentDate.Equals(DateTime.Today) == false)
                    {
                        currentDate = DateTime.Today;
                        logName = logPrefix + DateTime.Today.ToString("dd") + ".txt";
                        fullName = path + @"\" + logName;
                        info = new FileInfo(fullName);
                        bAppend = false;

                        // flush old day
                        if (m_writer != null)
                        {
                            m_writer.Close();
                            m_writer = null;
                        }
                        bMadeNewFolder = true;
                    }

                    // open file and erase each day, then write log
                    if (m_writer == null)
                    {
                        // assume we are new if the file doesn't exist
                        if (File.Exists(fullName))
                        {
                            // fullName may point to a different file if we rolled folders due to date
                            // but the change to m_writer needs to be thread synchronous
                            if (bMadeNewFolder)
                            {
                                info = new FileInfo(fullName);
                                deleteTime = info.LastWriteTime;
                                reason = true;
                            }
                        }

                        // The file is reopened for every line while it is under maxSeekSize. Past
                        // that size the writer stays open between lines.
                        m_writer = new StreamWriter(fullName, bAppend);
                        if (bMadeNewFolder)
                        {
                            if (reason)
                            {
                                m_writer.WriteLine("Deleted previous log with last write time = {0}", deleteTime);
                            }
                        }
                    }
                    m_writer.WriteLine(msg);
                    m_writer.Flush();

                    if (info == null)
                    {
                        info = new FileInfo(fullName);
                    }

                    // info is a FileInfo whose Length comes from the file as it was when first
                    // read and isn't refreshed here.
                    if (info.Length < maxSeekSize)
                    {
                        m_writer.Close();
                        m_writer = null;
                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine("Log Write Exception: " + ex.Message);
                }

                // LogEvent handlers run on the logging thread while the busy lock is held.
                if (LogEvent != null && !logMsg.FileOnly)
                {
                    LogEvent(msg);
                }
            }
		}


        /// <summary>
        /// Catch exceptions before going any further.  We can
        /// probably catch stuff that isn't terminatng, but shuts down
        /// certain threads unexpectedly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                if (e.IsTerminating)
                {
                    Log("Domain Unhandled Exception Shutdown");
                }

                Exception ex = (Exception)e.ExceptionObject;
                if (ex != null && (ex is ThreadAbortException) == false)
                {
                    Log("Domain Unhandled Exception: " + ex.Message);
                    Log(ex.ToString());

                    // let the log flush before we return
                    Thread.Sleep(10);
                    for (int i = 0; i < 10; i++)
                    {
                        if (msgQueue.Count == 0)
                            break;
                        Thread.Sleep(20);
                    }
                }

            }
            catch (Exception ex)
            {
                Log("Exception processing Domain exception: " + ex.Message);
            }

        }


        /// <summary>
        /// Thread landed exception handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {

        }

	}
}
