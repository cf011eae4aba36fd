using System;

namespace LogLibrary
{
    /// <summary>
    /// log module for using, this class is multiple-threaded safe
    /// </summary>
    public class LogOperator : IDisposable
    {
        /// <summary>
        /// Cached reference to the shared LogWriter singleton, common to every LogOperator
        /// instance.
        /// </summary>
        private static LogWriter lwInstance;
        private LogWriter WriteOperator
        {
            get
            {
                if (LogOperator.lwInstance == null)
                {
                    LogOperator.lwInstance = LogWriter.GetInstance();
                }
                return LogOperator.lwInstance;
            }
        }
        //close thread
        public static bool IsExit = false; 
        //write log thread is run or not
        private static bool IsRuningWrite = false;
        //guards IsExit and IsRuningWrite between WriteStart and the loop
        private static readonly object loopLock = new object();
        private Caller caller;
        /// <summary>
        /// Log Operator
        /// </summary>
        /// <param name="source"></param>
        public LogOperator(Caller source)
        {
            caller = source;
        }
        /// <summary>
        /// write error message
        /// </summary>
        /// <param name="message"></param>
        public void Error(string message)
        {
            WriteOperator.Add(caller, LogLevel.ERROR, message);
            WriteStart();
        }
        /// <summary>
        /// write info message
        /// 
        /// 
        /// this version obsolete.
        /// </summary>
        /// <param name="message"></param>
        public void Info(string message)
        {
            // Logged at TRACE, so it is dropped unless LogLevel in the config is at least 1.
            this.Trace(message);
        }
        /// <summary>
        /// write trace message
        /// </summary>
        /// <param name="message"></param>
        public void Trace(string message)
        {
            WriteOperator.Add(caller, LogLevel.TRACE, message);
            WriteStart();
        }
        /// <summary>
        /// write warn message
        /// 
        /// 
        /// this version obsolete.
        /// </summary>
        /// <param name="message"></param>
        public void Warn(string message)
        {
            this.Trace(message);
        }
        /// <summary>
        /// write debug message.
        /// 
        /// 
        /// this version obsolete.
        /// </summary>
        /// <param name="message"></param>
        public void Debug(string message)
        {
            this.Trace(message);
        }
        /// <summary>
        /// reload config file
        /// </summary>
        public void ReloadConfig()
        {
            // Config is reread first. AfterReloadConfig then reopens a file only if LoadConfig
            // closed the writer because LogDir changed.
            WriteOperator.LoadConfig(true);
            WriteOperator.AfterReloadConfig();
        }

        /// <summary>
        /// Create write log thread
        /// </summary>
        private void WriteStart()
        {
            // The static flag lets one background loop serve every LogOperator; later calls only
            // enqueue.
            lock (loopLock)
            {
                // A message after a Dispose cancels the pending stop, or starts the loop again once
                // the old one has ended.
                IsExit = false;
                if (null != WriteOperator && !IsRuningWrite)
                {
                    IsRuningWrite = true;
                    // Drains the queue every 5 ms until IsExit is set. IsExit is static, so the loop
                    // stops for all instances at once.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        while (true)
                        {
                            //exit thread: what is queued is written first, and only then may a new
                            //loop start
                            lock (loopLock)
                            {
                                if (IsExit)
                                {
                                    WriteOperator.Write();
                                    IsRuningWrite = false;
                                    break;
                                }
                            }

                            //write into file
                            WriteOperator.Write();

                            //wait for 5ms
                            System.Threading.Thread.Sleep(5);

                        }
                    });
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        bool disposed = false;
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposed)
            {
                return;
            }

            // The flags are static, so disposing any one LogOperator stops the loop of every
            // caller; the loop clears IsRuningWrite itself when it ends.
            if (disposing)
            {
                IsExit = true; //close write thread
            }
            disposed = true;
        }
        ~LogOperator()
        {
            // Finalizer leaves the shared flags alone; it touches no file handles.
            Dispose(false);
        }
    }
}
