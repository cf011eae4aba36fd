/*
 * Static asynchronous file logger. Log prefixes a time, initializes on first use, queues a LogMsg
 * and signals a background thread. That thread, MsgPump, drains the queue in order and hands each
 * message to LogHandler. LogHandler appends to <path>\<prefix><day-of-month>.txt, starts a fresh
 * file when the date changes, and raises LogEvent for messages not marked FileOnly. Initialize
 * picks the directory and file and starts the thread. Close releases the writer and aborts the
 * thread, and the next Log initializes again.
 */
using System;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Collections;

namespace Vision.Data
{
	/// <summary>
	/// Summary description for LogUtil.
	/// </summary>
	public class LogUtil
	{
        #region Variables
        public const string LOG_FILE = "EventLog.txt";
        /// <summary>
        /// Compared in LogHandler against the log file's length in bytes (1024 × 1024).
        /// </summary>
        public const int MAX_SIZE = 1048576;
		protected static string logName = null;
		protected static string logPrefix = null;
		/// <summary>
		/// Stays null until Initialize sets the logfiles directory or LogPath assigns a directory;
		/// Initialize only derives one while it is null.
		/// </summary>
		protected static string path = null;
		protected static FileInfo info = null;
		protected static bool initialized = false;
		protected static bool verbose = false;
		protected static string fullName;
		/// <summary>
		/// Lock object that lets only one LogHandler call touch the writer and file fields at a
		/// time.
		/// </summary>
		protected static string busy = "LOCK";
		/// <summary>
		/// The day the current file belongs to; LogHandler compares it with today to detect a date
		/// change.
		/// </summary>
		protected static DateTime currentDate = DateTime.Today;
		/// <summary>
		/// Normally closed after each write; it stays open between messages only in the size case
		/// described in LogHandler.
		/// </summary>
		protected static StreamWriter m_writer = null;
		protected static bool m_leaveOpen = false;

        // Message queue implementation
        protected static AutoResetEvent m_signal = new AutoResetEvent(false);
        /// <summary>
        /// Synchronized wrapper so that Log callers on any thread can Add while the pump thread
        /// removes items.
        /// </summary>
        protected static ArrayList msgQueue = ArrayList.Synchronized(new ArrayList());
        protected static Thread worker = null;
        #endregion

        #region Events and delegates
        public static event EventNotifcation LogEvent = null;
        static WaitCallback logShim = new WaitCallback(LogHandler);
        #endregion


        public static void Log(string msg)
        {
            Log(msg, true, false);
        }

        public static void Log(string msg, bool fileOnly)
        {
            Log(msg, true, fileOnly);
        }

        /// <summary>
        /// The time is prefixed before queuing, so it records when Log was called rather than when
        /// the line is written; ToLongTimeString gives the time only, in the current culture.
        /// </summary>
        public static void Log(string msg, bool addTimestamp, bool fileOnly)
        {
            // Add timestamp if requested
            if (addTimestamp)
                msg = DateTime.Now.ToLongTimeString() + " " + msg;

            // Initialize the log
            if (!initialized)
                Initialize();

            // Queue the message and signal the worker thread
            LogMsg escapseMarkup = new LogMsg(msg, fileOnly);
            msgQueue.Add(escapseMarkup);
            // Several Set calls before the pump wakes merge into one signal, which is enough
            // because the pump drains the whole queue on each wake.
            m_signal.Set();

        }

        /// <summary>
        /// Calling it again on a running logger first calls Close, so the writer is released and a
        /// new worker thread is started below.
        /// </summary>
        public static void Initialize()
        {
            // Clear any existing log
            if (initialized)
                LogUtil.Close();

            // Set up UnhandledException handlers just once
            if (!initialized)
            {
                try
                {
                    System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                }
                catch { }
            }

            // Create the logfiles diretory is non-existant
            if (path == null)
            {
                // The default directory is a logfiles folder beside the executing assembly's file.
                Assembly entry = Assembly.GetExecutingAssembly();
                FileInfo fileInfo = new FileInfo(entry.Location);
                path = fileInfo.Directory.FullName;
                path += "\\logfiles";
                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception e)
                    {
                        // path is assigned before the Log call, so the nested Initialize that Log
                        // triggers skips this block and returns; this call then carries on.
                        path = System.Environment.CurrentDirectory;
                        LogUtil.Log("Error creating logfiles directory: " + e.Message);
                    }
                }
            }

            // Build the new log file name
            if (logPrefix == null)
                logPrefix = "log";
            // The file name uses only the day of the month, so with the default prefix the 7th
            // gives log07.txt, and that name comes back each month.
            logName = logPrefix + DateTime.Today.ToString("dd") + ".txt";

            fullName = path + "\\" + logName;
            info = new FileInfo(fullName);

            if (File.Exists(fullName))
            {
                DateTime time = info.LastWriteTime;
                // A same-named file last written on another day belongs to an earlier month, so
                // it is deleted and not appended to.
                if (!time.Date.Equals(DateTime.Today))
                {
                    // Delete the file
                    currentDate = DateTime.Today;
                    try
                    {
                        File.Delete(fullName);
                    }
                    catch { }
                }
            }

            // Kick off the worker thread if not already there
            if (worker == null)
            {
                // A background thread, so it does not keep the process alive after the foreground
                // threads end.
                worker = new Thread(new ThreadStart(MsgPump));
                worker.IsBackground = true;
                worker.Name = "LoggingThread";
                worker.Start();
            }

            initialized = true;
        }

        /// <summary>
        /// Safe to call when nothing is open: each step checks for null first.
        /// </summary>
        public static void Close()
        {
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

            if (worker != null)
            {
                // Abort raises ThreadAbortException in MsgPump, whose handler breaks out of its
                // loop.
                worker.Abort();
                worker = null;
            }

            initialized = false;
        }

        // Get/set LogName -- force a new log file name and initialization
        public static string LogName
        {
            get
            {
                return logPrefix;
            }
            // Setting the prefix re-runs Initialize, so later messages go to a file with the new
            // prefix.
            set
            {
                logPrefix = value;
                Initialize();
            }
        }

        // Get/set directory path
        public static string LogPath
        {
            get
            {
                return path;
            }
            // Only stored here; it takes effect the next time Initialize builds fullName.
            set
            {
                path = value;
            }
        }

        // Get/set verbosity
        public static bool Verbose
        {
            get
            {
                return verbose;
            }
            set
            {
                verbose = value;
            }
        }
        public static bool LeaveOpen
        {
            get
            {
                return m_leaveOpen;
            }
            set
            {
                m_leaveOpen = value;
            }
        }


        // Message pump thread
        internal static void MsgPump()
        {
            for (; ; )
            {
                try
                {
                    // Wait for a message
                    m_signal.WaitOne(1000, false);

                    // Every queued message is handled per wake; the 1000 ms timeout on WaitOne
                    // also lets the loop pick up messages without a signal.
                    while (msgQueue.Count > 0)
                    {
                        // Messages are taken from index 0, so they are written in the order Log
                        // queued them.
                        lock (msgQueue)
                        {
                            // Get the message object
                            object msg = msgQueue[0];
                            msgQueue.RemoveAt(0);

                            LogHandler(msg);
                        }
                    }
                }
                catch (ThreadAbortException ex)
                {
                    System.Console.WriteLine("LogUtil.MsgPump: " + ex.Message);
                    // The thread ends only when aborted, as done by Close.
                    break;
                }
                catch (Exception ex)
                {
                    // Any other exception is printed, and the loop keeps going so later messages
                    // are still written.
                    System.Console.WriteLine("LogUtil.MsgPump: " + ex.Message);
                }
            }
        }

        // Main delegate to log messages
        private static void LogHandler(object o)
        {
            // Cast the LogMsg parameter
            LogMsg msg = (LogMsg)o;
            string s = msg.Message;

            lock (busy)
            {
                try
                {
                    // Writes append to an existing file unless the date changed since the last
                    // write.
                    bool append = true;

                    // See of we switched days
                    if (!currentDate.Equals(DateTime.Today))
                    {
                        // On a date change the name is rebuilt for the new day, and append is
                        // false, so a same-named file from an earlier month is overwritten.
                        currentDate = DateTime.Today;
                        logName = logPrefix + DateTime.Today.ToString("dd") + ".txt";
                        fullName = path + "\\" + logName;
                        info = new FileInfo(fullName);
                        append = false;
                        if (m_writer != null)
                        {
                            m_writer.Close();
                            m_writer = null;
                        }
                    }

                    // Open the stream if needed
                    if (m_writer == null)
                        m_writer = new StreamWriter(fullName, append);
                        
                    // Write the message
                    m_writer.WriteLine(s);
                    // Flushing after every line puts the text on disk even while the writer stays
                    // open.
                    m_writer.Flush();

                    // close the writer if needed
                    if (info == null)
                        info = new FileInfo(fullName);
                    // While the file is under MAX_SIZE bytes, the writer is closed after every
                    // message. At or above MAX_SIZE it is left open and reused by the next call.
                    if (info.Length < MAX_SIZE)
                    {
                        // close the writer
                        m_writer.Close();
                        m_writer = null;
                    }
                }
                catch (Exception e)
                {
                    // Write errors go only to the console; the event below is still raised because
                    // it sits outside the try.
                    System.Console.WriteLine("Log Write Exception: " + e.Message);
                }
                // Event
                if (LogEvent != null && !msg.FileOnly)
                    LogEvent(s);

            }
        }

        /// <summary>
        /// Each report queues two entries, the message and the stack trace, through the normal Log
        /// path. A ThreadAbortException, such as the one Close causes, is not logged.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // If ExceptionObject is not an Exception, the cast throws, and the empty catch
                // below absorbs it.
                Exception ex = (Exception)e.ExceptionObject;
                if (ex != null && !(ex is ThreadAbortException))
                {
                    LogUtil.Log("Domain Unhandled Exception: " + ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
            catch
            {
            }
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
        }
    }
}
