using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Security.Permissions;
using System.Reflection;

namespace TorvoTix.UdpEvent
{
    /// <summary>
    /// Simple loggin utility.
    /// New log file is created each day the logger runs.
    /// </summary>
    public class LogUtil
    {    
        public const string LOG_FILE = "EventLog.txt";
        protected static string logName = null;
        protected static string logPrefix = null;
        protected static string path = null;
        protected static string workDir = null;
        protected static FileInfo info = null;
        protected static bool initialized = false;
        protected static bool verbose = false;
        protected static string busy = "LOCK";
        protected static DateTime currentDate = DateTime.Today;
        protected static StreamWriter m_writer = null;
        protected static bool m_leaveOpen = false;
        /// <summary>
        /// 1048576 bytes is 1 MiB (1024 × 1024).
        /// </summary>
        private static int maxSeekSize = 1048576;
        protected static AutoResetEvent m_signal = new AutoResetEvent(false);
        protected static ArrayList msgQueue =
                            ArrayList.Synchronized(new ArrayList());
        protected static Thread worker = null; // LogUtil message writer thread
        private static EventNotifcation logEventHandler = null; // Event for LogEvent
        public const int MAX_SIZE = 1048576; // Max log size for rotation
        protected static string fullName;  // file name.
        private static WaitCallback logShim =
                            new WaitCallback(LogHandler); // Thread pool wrapper

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LogUtil()
        {
        }

        #region Static methods

        /// <summary>
        /// Event notification when a message is logged.
        /// </summary>
        public static event EventNotifcation LogEvent
        {
            add
            {
                EventNotifcation onLog, was;
                // Lock-free add: if another thread changed the handler between the read and the
                // exchange, the combine is retried on the new value.
                do
                {
                    was = logEventHandler;
                    onLog = (EventNotifcation) Delegate.Combine(was, value);
                } while (Interlocked.CompareExchange(ref logEventHandler, onLog, was) != was);
            }

            remove
            {
                EventNotifcation onLog, was;
                // Same retry loop for removal; removing a handler that is not subscribed leaves
                // the list unchanged.
                do
                {
                    was = logEventHandler;
                    onLog = (EventNotifcation) Delegate.Remove(was, value);
                } while (Interlocked.CompareExchange(ref logEventHandler, onLog, was) != was);
            }
        }

        /// <summary>
        /// Logs a formatted message.
        /// </summary>
        /// <param name="format">Format string</param>
        /// <param name="arg">Argument reference</param>
        public static void Log(String format, Object arg)
        {
            // Any exception, including a format string that does not match its arguments, is
            // swallowed and the message is dropped; the other formatting overloads behave the same
            // way.
            try
            {
                Log(String.Format(format, arg));
            }
            catch
            {
                // we don't handle this!
            }
        }

        /// <summary>
        /// Logs a formatted message.
        /// </summary>
        /// <param name="format">Format string</param>
        /// <param name="arg1">Argument reference</param>
        /// <param name="arg2">Argument reference</param>
        public static void Log(String format, Object arg1, Object arg2)
        {
            try
            {
                Log(String.Format(format, arg1, arg2));
            }
            catch
            {
                // we don't handle this!
            }
        }

        /// <summary>
        /// Logs a formatted message.
        /// </summary>
        /// <param name="format">Format string</param>
        /// <param name="arg1">Argument reference</param>
        /// <param name="arg2">Argument reference</param>
        /// <param name="arg3">Argument reference</param>
        public static void Log(String format, Object arg1, Object arg2, Object arg3)
        {
            try
            {
                Log(String.Format(format, arg1, arg2, arg3));
            }
            catch
            {
                // we don't handle this!
            }
        }

        /// <summary>
        /// Logs a formatted message.
        /// </summary>
        /// <param name="format">Format string</param>
        /// <param name="args">Arguments array reference</param>
        public static void Log(String format, params Object[] args)
        {
            try
            {
                Log(String.Format(format, args));
            }
            catch
            {
                // we don't handle this!
            }
        }

        /// <summary>
        /// Logs a message.
        /// </summary>
        /// <param name="msg">Message string</param>
        public static void Log(String msg)
        {
            if (!initialized) Initialize();

            // Prefixes the local time of day to the millisecond, e.g. "14:03:07.125 Started"; no
            // date is written into the line.
            msg = String.Format("{0} {1}", DateTime.Now.ToString("HH:mm:ss.fff"), msg);

            // The message is queued and the worker signalled under one lock; the worker writes it
            // later, so Log returns without touching the file.
            lock (msgQueue)
            {
                msgQueue.Add(new LogMsg(msg, false));
                m_signal.Set();
            } // end lock
        }

        /// <summary>
        /// This private internal method logs a message.
        /// </summary>
        /// <param name="o">Message string</param>
        private static void LogHandler(Object o)
        {
            LogMsg lmsg = (LogMsg)o;
            String msg = lmsg.Message;

            lock (busy)
            {
                try
                {

                    bool previous = false;
                    bool close = false;
                    DateTime timestamp = DateTime.Now;
                    FileMode mode;

                    // Checked on every message, so a process that runs past midnight switches
                    // files with the first message of the new day.
                    if (!currentDate.Equals(DateTime.Today))
                    {
                        currentDate = DateTime.Today;
                        // Only the day of the month goes into the file name, so the same name
                        // comes back every month; a prefix of "log" on the 7th gives "log07.txt"
                        // in every month.
                        logName = logPrefix + DateTime.Today.ToString("dd") + ".txt";
                        fullName = path + "\\" + logName;
                        info = new FileInfo(fullName);
                        if (m_writer != null)
                        {
                            m_writer.Close();
                            m_writer = null;
                        }
                        close = true;
                    }

                    if (m_writer == null)
                    {
                        mode = FileMode.Append;
                        // On a day change, an existing file with the new name was written in an
                        // earlier month. It is recreated rather than appended to, and its last
                        // write time becomes the first line.
                        if (File.Exists(fullName) && close)
                        {
                            info = new FileInfo(fullName);
                            timestamp = info.LastWriteTime;
                            previous = true;
                            mode = FileMode.Create;
                        }

                        // FileShare.ReadWrite lets other processes open the log while it is being
                        // written.
                        FileStream m_fileStream = File.Open(fullName, mode, FileAccess.Write, FileShare.ReadWrite);
                        m_writer = new StreamWriter(m_fileStream);

                        if (close && previous)
                        {
                            m_writer.WriteLine("Deleted previous log with last write time = {0}", timestamp);
                        }

                    } // end open

                    m_writer.WriteLine(msg);
                    m_writer.Flush();

                    if (info == null) info = new FileInfo(fullName);

                    if (info.Length < maxSeekSize)
                    {
                        m_writer.Close();
                        m_writer = null;
                    }
                } // end try
                catch (Exception e)
                {
                    // Write errors go only to the console, and the message is not retried.
                    Console.WriteLine("Log Write Exception: " + e.Message);
                } // end catch

                // Handlers run inside the file lock after the write attempt, even when the write
                // failed; messages marked FileOnly reach only the file.
                if (logEventHandler != null && !lmsg.FileOnly)
                {
                    logEventHandler(msg);
                }
            }  // end lock
        } // End logHandler method

        /// <summary>
        /// Handles any unhandled exceptions in the server domain.
        /// </summary>
        /// <param name="sender">Exception sender object</param>
        /// <param name="e">Exception Arguments</param>
        private static void CurrentDomain_UnhandledException(object sender,
                                                            UnhandledExceptionEventArgs e)
        {
            try
            {
                if (e.IsTerminating)
                {
                    Log("Domain Unhandled Exception Shutdown");
                } // end if

                Exception ex = (Exception)e.ExceptionObject;
                if (ex != null)
                {
                    // Thread aborts are not recorded as domain faults.
                    if (!(ex is ThreadAbortException))
                    {
                        Log("Domain Unhandled Exception: " + ex.Message);
                        Log(ex.ToString());

                        Thread.Sleep(10); // Give the logging worker a chance to print the log

                        // Waits at most 10 ms plus 10 × 20 ms, about 210 ms, for the worker to
                        // empty the queue before the handler returns.
                        for (int i = 0; i < 10; ++i)
                        {
                            if (LogUtil.msgQueue.Count == 0)
                            {
                                break;
                            }
                            Thread.Sleep(20);
                        } // end for loop
                    } // end if
                } // end if
            } // end try
            catch (Exception lex)
            {
                LogUtil.Log("Exception processing Domain exception: " + lex.Message);
            } // end catch
        } // End CurrentDomain_UnhandledException method

        private static void Application_ThreadException(object sender,
                                         System.Threading.ThreadExceptionEventArgs e)
        {
            // intentionally left blank

        } // end Application_ThreadException method

        /// <summary>
        /// Close the Log
        /// </summary>
        public static void Close()
        {
            // Messages still queued stay in msgQueue for the worker started by the next
            // Initialize.
            if (worker != null)
            {
                worker.Abort();
                worker = null;
            }

            if (m_writer != null)
            {
                try
                {
                    m_writer.Flush();
                    m_writer.Close();
                } // end try
                catch
                {
                    // don't care
                } // end catch
            } // end if
            m_writer = null;
            // Cleared so that the next Log call runs Initialize and starts a new worker.
            initialized = false;
        } // end close method

        /// <summary>
        /// Initialize the log for writing.
        /// This method is automatically called by the Log method.
        /// It can be called prior to logging in order to overwrite a previous log.
        /// </summary>
        // One caller at a time: the first log calls may come from several threads at once, and
        // each would otherwise start the writer thread.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void Initialize()
        {
            bool previous = false;
            DateTime timestamp = DateTime.Now;
            bool found = false;

            if (initialized)
            {
                // Re-initializing closes the writer and aborts the worker, so a fresh worker
                // thread is started below for the new file name.
                Close();
            } // end if

            // add unhandled exception handler if not already done.
            
            if (!initialized)
            {
                try
                {
                    AppDomain.CurrentDomain.UnhandledException +=
                        new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                }
                catch
                {
                    // intentionally left blank
                }
            } // end if

            if (path == null)
            {
                // Get the assemblies folder path first
                
                Assembly curAssembly = Assembly.GetExecutingAssembly();
                FileInfo info = new FileInfo(curAssembly.Location);
                path = info.Directory.FullName; // The folder with the binary DLL/EXE.

                DirectoryInfo dinfo = new DirectoryInfo(path);
                // The folder of this assembly is used unless it is read-only. In that case TEMP is
                // used, or the current directory when TEMP is unset or empty, and application data
                // if that folder is read-only too.
                if ((dinfo.Attributes & FileAttributes.ReadOnly) != 0)
                {
                    // Try TEMP path first.
                    path = Environment.GetEnvironmentVariable("TEMP");
                    // If its not set
                    if (path == null || path.Length == 0)
                    {
                        path = Environment.CurrentDirectory;
                    }

                    dinfo = new DirectoryInfo(path);
                    if ((dinfo.Attributes & FileAttributes.ReadOnly) != 0)
                    {
                        path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    } // end inner if
                } // end outer if
                // Only a derived default path gets the "logfiles" subfolder; a path set through
                // LogPath is used as given.
                path += "\\logfiles";
            } // end if

            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                } // end try
                catch (Exception)
                {
                    // If the folder cannot be created, logging falls back to the current directory
                    // itself, without the subfolder.
                    path = Environment.CurrentDirectory;
                } // end catch
            } // end if

            if (logPrefix == null)
            {
                logPrefix = "log";
            } // end if

            // Log name with date as part of the file name
            logName = logPrefix + DateTime.Today.ToString("dd") + ".txt";

            fullName = path + "\\" + logName; // The full log file name with path

            info = new FileInfo(fullName);
            if (File.Exists(fullName))
            {
                timestamp = info.LastWriteTime;
                found = true;
                // A file last written on another date but carrying today's day number is from an
                // earlier month, so it is deleted; a file written today is appended to.
                if (!timestamp.Date.Equals(DateTime.Today))
                {
                    currentDate = DateTime.Today;
                    previous = true;
                    try
                    {
                        // A failed delete is ignored and the existing content is then appended to.
                        File.Delete(fullName);
                    } // end try
                    catch
                    {
                        // intentionaly left blank
                    } // end catch
                } // end if DateTime
            } // end if 

            if (worker == null)
            {
                // Start the LogUtil message writer thread
                worker = new Thread(new ThreadStart(LogUtil.MsgPump));
                worker.IsBackground = true; // Allow the host to shutdown
                worker.Name = "LoggingThread";
                worker.Start();
            } // end if

            // Set before the Log calls below; otherwise Log would find the logger uninitialized
            // and call Initialize again without end.
            initialized = true;
            Log("Using log path " + path);
            if (previous)
            {
                Log("Deleted previous log with last write time {0}", (Object)timestamp);
            } // end if
            else if (found)
            {
                Log("Append to previous log with last write time {0}", (Object)timestamp);
            }
            else
            {
                Log("No previous log to delete");
            }

        } // end initialize method

        /*
         * This method / task is a paranoid solution for a multithreaded logging
         * application. It requires that all log events be passed to a single
         * LogUtil worker thread so that log messages are in a total order.
         * Additionally, no log quues should be shared so that they get backed
         * up. Finally, we need to make sure that log handler code does not
         * throw exceptions which will result in the loss of not only the logger
         * but all of the other threads.
         */

        /// <summary>
        /// LogUtil message writer thread
        /// </summary>
        internal static void MsgPump()
        {
            Object packet;

            while (true)
            {
                try
                {
                    // Rather than run a spinlock, we wait
                    m_signal.WaitOne(60000, false);

                    // The wait above times out after 60000 ms, so the queue is drained at least
                    // once a minute even if a signal is missed.
                    while (msgQueue.Count > 0)
                    {
                        // While we hold a lock, pull the first element in the queue.
                        lock (msgQueue)
                        {
                            // The lock is held while the message is written and LogEvent handlers
                            // run, so Log callers on other threads wait for that write. The worker
                            // thread itself can still queue more, because the lock is reentrant.
                            packet = msgQueue[0];
                            msgQueue.RemoveAt(0);
                            LogHandler(packet);
                        } // end lock
                    } // end while
                } // end try inner
                catch (ThreadAbortException)
                {
                    // Close aborts this thread; the abort ends the pump instead of being treated
                    // as a write error.
                    return; // forced exit
                } // end try inner catch
                catch (Exception)
                {
                    msgQueue.Clear(); // failsafe - try not to allow log events to storm.
                } // end try inner catch
            } // end while true
        } // end msgPump method

        #endregion Static methods

        #region Static properties

        /// <summary>
        /// This property accesses the name of the currentLog file.
        /// <note>
        /// Updating this property after logging will initiate a new
        /// logfile with the new name after it is closed. It will
        /// also reset the logging to the directory returned by the
        /// LogPath property.
        /// </note>
        /// </summary>
        public static string LogName
        {
            set
            {
                // The new prefix applies at once: Initialize closes the current file and opens
                // prefix + day + ".txt", e.g. "server" on the 7th gives "server07.txt".
                logPrefix = value;
                Initialize();
            } // end set
            get
            {
                return logPrefix;
            } // end get
        } // end LogName property

        /// <summary>
        /// This property accesses the path to the log files.
        /// <note>
        /// The setting of the property must be done prior to the first
        /// log call, otherwise, the property is ignored.
        /// </note>
        /// </summary>
        public static string LogPath
        {
            set
            {
                // Read only by Initialize, so a new path takes effect at the next Initialize, for
                // instance when LogName is set.
                path = value;
            } // end set
            get
            {
                return path;
            } // end get
        } // end LogPath property

        /// <summary>
        /// This property accesses the working folder of the executable.
        /// </summary>
        public static string WorkingFolder
        {
            set
            {
                workDir = value;
            } // end set
            get
            {
                return workDir;
            } // end get
        } // end WorkingFolder property

        public static bool Verbose
        {
            get
            {
                return verbose;
            } // end get
            set
            {
                verbose = value;
            } // end set
        } // end Verbose property

        /// <summary>
        /// This property is a flag denoting whether to keep the
        /// log file open or not.
        /// </summary>
        public static bool LeaveOpen
        {
            get
            {
                return m_leaveOpen;
            } // end get
            set
            {
                m_leaveOpen = value;
            } // end set
        } // end LeaveOpen property

        /// <summary>
        /// This property is the size of the rotating log.
        /// </summary>
        /// <remarks>
        /// This value is checked after each write of a log message.
        /// </remarks>
        public static int MaxSeekSize
        {
            get
            {
                return maxSeekSize;
            }
            set
            {
                maxSeekSize = value;
            }
        }

        #endregion Static properties

    } // end class LogUtil
} // end namespace
