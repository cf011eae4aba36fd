using System;
using System.IO;

namespace AppLogger
{
    /// <summary>
    /// A plain per-application log file: <folder>/<name>.log, one time-stamped line per message.
    /// Used by the uninstaller, the profiles and presence servers and their clients.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Full path of the log file; callers hand it on to the remote objects they create.
        /// </summary>
        public string logFile;

        private readonly object sync = new object();
        private StreamWriter writer;

        public Logger(string name)
            : this(name, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData))
        {
        }

        public Logger(string name, string folder)
        {
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            logFile = Path.Combine(folder, name + ".log");
        }

        public void Log(string s)
        {
            lock (sync)
            {
                if (writer == null)
                    writer = new StreamWriter(logFile, true) { AutoFlush = true };
                writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  " + s);
            }
        }

        public void Close()
        {
            lock (sync)
            {
                if (writer != null)
                    writer.Close();
                writer = null;
            }
        }
    }
}
