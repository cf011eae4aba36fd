/*
 * Keeps one shared writer that drains a concurrent queue of log entries into dated, numbered files
 * named uc100Log_yyyyMMdd-N.log. Add filters each entry by level and enqueues it. Write is called
 * by a background loop; it closes the file on a day change, opens one when none is open, then
 * dequeues each entry, skips callers whose switch is off and appends a formatted line. LoadConfig
 * reads settings from an XML file beside the executable and falls back to defaults on any error.
 * Settings and file handles are static; Dispose closes the file and makes Write return early until
 * AfterReloadConfig reopens it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace LogLibrary
{
    class LogWriter : IDisposable
    {
        /// <summary>
        /// One mebibyte; the configured LogFileSize counts in these units, so a value of 5 becomes
        /// 5,242,880 bytes.
        /// </summary>
        private readonly long SIZE_UNIT = 1024 * 1024;
        /// <summary>
        /// Second directory that SetLogFile tries when the file cannot be opened in the configured
        /// directory.
        /// </summary>
        internal static string LOG_DIR = @"C:\Program Files\Fabrikam\UC100\LOG";
        /// <summary>
        /// Appended to the local application data folder whenever the configuration cannot be read
        /// or a directory cannot be created.
        /// </summary>
        internal static string LOG_Defualt_DIR = @"\Fabrikam\UCAPP\LOG";

        #region Config
        private const string XML_FILENAME = @"\ConfigSettings.xml";
        private static string xmlFile;

        private static int logLevel;
        private static string logDir;
        private static long logFileSize;
        private static int logFileDay;
        private static bool logCtiOcxEnable;
        private static bool logXmlProEnable;
        private static bool logLicenseEnable;
        private static bool logContactLibEnable;
        private static bool logIMPreLibEnable;
        private static bool logAppEnable;

        /// <summary>
        /// Day of the file being written, as yyyyMMdd; clearing it makes LoadLogConfig reset the
        /// number and rescan the directory.
        /// </summary>
        private static string logCurrentDate;
        /// <summary>
        /// The N suffix of the current file name, raised by one on each size rollover.
        /// </summary>
        private static int logCurrentNumber;
        /// <summary>
        /// Running size estimate that CheckFileSize compares with logFileSize; it is set from the
        /// real file length whenever a file is opened.
        /// </summary>
        private static long logCurrentSize;
        #endregion

        //singleton
        private static LogWriter lwInstance;
        //date of the last file expiration check
        private static string checkDate;

        #region log file
        private static FileStream fsLogFile;
        private static StreamWriter swLogFile;
        /// <summary>
        /// current file which to write
        /// </summary>
        private static string logFileName;
        #endregion

        //log saved queue
        private static readonly ConcurrentQueue<LogInfo> queue = new ConcurrentQueue<LogInfo>();

        /// <summary>
        /// create configuration, structure method
        /// </summary>
        private LogWriter()
        {
            // Settings are static, so configuration is read only while no directory has been set
            // yet.
            if (string.IsNullOrEmpty(LogWriter.logDir))
            {
                this.LoadConfig(false);
            }
        }
        /// <summary>
        /// create instance
        /// </summary>
        /// <returns></returns>
        public static LogWriter GetInstance()
        {
            // Lazily creates the instance on the first call and hands back the same object
            // afterwards.
            if (LogWriter.lwInstance == null)
            {
                LogWriter.lwInstance = new LogWriter();
            }
            return LogWriter.lwInstance;
        }
        /// <summary>
        /// get the folder of the executable
        /// </summary>
        /// <returns>folder of the executable</returns>
        private string GetDllFolder()
        {
            // Uses the running executable's path, so the configuration file is looked for next to
            // the host program.
            string exePath = Application.ExecutablePath;
            FileInfo fi = new FileInfo(exePath);
            return fi.DirectoryName;
        }
        /// <summary>
        /// get the number of the log file by regex.
        /// 
        /// 'the log filename format:[(uc100Log_yyyyMMdd-19),(uc100Log_yyyyMMdd-20),(uc100Log_yyyyMMdd-21)]'
        /// </summary>
        /// <param name="filter">the regex for query</param>
        /// <param name="content">string which will query</param>
        /// <returns>the number from the log file</returns>
        private int GetRegx(string filter, string content)
        {
            // All matches of the content group are joined; for uc100Log_{date}-3.log the lazy
            // group stops before ".log" and yields 3, and for -12.log it yields 12.
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(filter, System.Text.RegularExpressions.RegexOptions.IgnoreCase);//正则表达式分析器，不区分大小写
            System.Text.RegularExpressions.Match m = r.Match(content);//根据content，不断查询正则式
            string result = "";
            while (m.Success)
            {
                result += m.Groups["content"].Value;
                m = m.NextMatch();
            }
            // A suffix that does not parse as an integer, such as 3a, counts as file number 1.
            int value = 1;
            try
            {
                value = int.Parse(result);
            }
            catch (Exception) { }
            return value;
        }
        /// <summary>
        /// load log config
        /// </summary>
        public void LoadLogConfig()
        {
            // An empty date means a new day or a forced rescan: start from today with file number
            // 1 unless existing files show a higher number.
            if (string.IsNullOrEmpty(logCurrentDate))
            {
                logCurrentDate = DateTime.Now.ToString("yyyyMMdd");
                logCurrentNumber = 1;
            }

            #region create the dir
            try
            {
                // If neither the configured nor the fallback directory can be created, every
                // caller that has an enable switch is turned off.
                if (!Directory.Exists(logDir)) Directory.CreateDirectory(logDir);
            }
            catch
            {
                logDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).ToString() + LOG_Defualt_DIR;
                try
                {
                    if (!Directory.Exists(logDir)) Directory.CreateDirectory(logDir);
                }
                catch (Exception)
                {
                    logCtiOcxEnable = false;
                    logXmlProEnable = false;
                    logLicenseEnable = false;
                    logContactLibEnable = false;
                    logIMPreLibEnable = false;
                    logAppEnable = false;
                }
            }
            #endregion

            #region find the last log by file name
            // The wildcard selects today's files, and the regex pulls the number out of each name.
            string fileName = string.Format("uc100Log_{0}-*.log", logCurrentDate);
            string strPattern = string.Format("uc100Log_{0}-(?<content>.+?).log", logCurrentDate);
            FileInfo[] files = new DirectoryInfo(logDir).GetFiles(fileName);
            if (files != null && files.Length > 0)
            {
                // Numbers are ordered as integers, so files -1, -2 and -10 give 10, not 2; writing
                // then continues in that highest file.
                logCurrentNumber = files.Select(n => GetRegx(strPattern, n.Name)).OrderBy(item => item).Last();
            }
            #endregion
        }
        /// <summary>
        /// new the log writer instance
        /// </summary>
        public void AfterReloadConfig()
        {
            // Acts only after a Dispose, for example one triggered by LoadConfig when the
            // directory changed. It clears the date so LogFileInit rescans the new directory and
            // opens a file there, then clears the flag so Write runs again.
            if (disposed)
            {
                logCurrentDate = "";
                LogFileInit();
                disposed = false;//resume writing the log file
            }
        }
        /// <summary>
        /// load config value from config file and format
        /// </summary>
        public void LoadConfig(bool isReload)
        {
            // The configuration file sits in the executable's folder.
            xmlFile = GetDllFolder() + XML_FILENAME;
            string filename = xmlFile;
            try
            {
                XMLOperator xmlDoc = new XMLOperator(filename, true);
                // A missing element returns an empty string, so any absent or malformed value
                // throws and the catch block replaces every setting with its default, including
                // values parsed before the failure.
                logLevel = int.Parse(xmlDoc.GetValue("LogLevel"));
                // oldDir is null on the first load, so the current file is closed only on a later
                // load whose directory differs.
                var oldDir = logDir;
                logDir = xmlDoc.GetValue("LogDir");
                // The MB count is multiplied by a long; 10 gives 10,485,760 bytes.
                logFileSize = int.Parse(xmlDoc.GetValue("LogFileSize")) * SIZE_UNIT;
                logFileDay = int.Parse(xmlDoc.GetValue("LogFileDay"));
                logCtiOcxEnable = bool.Parse(xmlDoc.GetValue("LogCtiOcxEnable"));
                logXmlProEnable = bool.Parse(xmlDoc.GetValue("LogXmlProEnable"));
                logLicenseEnable = bool.Parse(xmlDoc.GetValue("LogLicenseEnable"));
                logContactLibEnable = bool.Parse(xmlDoc.GetValue("LogContactLibEnable"));
                logIMPreLibEnable = bool.Parse(xmlDoc.GetValue("LogIMPreLibEnable"));
                logAppEnable = bool.Parse(xmlDoc.GetValue("LogAppEnable"));
                if (oldDir != null && !oldDir.Equals(logDir))
                {
                    Dispose();
                }
            }
            catch
            {
                // Defaults let only ERROR entries through Add, roll files at 5 MB and keep them 30
                // days.
                logLevel = LogLevel.ERROR;
                logFileSize = 5 * SIZE_UNIT;
                logFileDay = 30;
                logCtiOcxEnable = true;
                logXmlProEnable = true;
                logLicenseEnable = true;
                logContactLibEnable = true;
                logIMPreLibEnable = true;
                logAppEnable = true;
                logDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).ToString() + LOG_Defualt_DIR;

            }
            #region create the dir
            try
            {
                // Same two-step directory fallback as in LoadLogConfig.
                if (!Directory.Exists(logDir)) Directory.CreateDirectory(logDir);
            }
            catch
            {
                logDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).ToString() + LOG_Defualt_DIR;
                try
                {
                    if (!Directory.Exists(logDir)) Directory.CreateDirectory(logDir);
                }
                catch (Exception)
                {
                    logCtiOcxEnable = false;
                    logXmlProEnable = false;
                    logLicenseEnable = false;
                    logContactLibEnable = false;
                    logIMPreLibEnable = false;
                    logAppEnable = false;
                }
            }
            #endregion
        }

        /// <summary>
        /// Check the date and log file expiration.
        /// </summary>
        private static void CheckDate()
        {
            // The expiry scan runs at most once per calendar day, on the first file open of that
            // day.
            if (string.IsNullOrEmpty(checkDate) || checkDate != DateTime.Now.Date.ToString())
            {
                checkDate = DateTime.Now.Date.ToString();
                if (Directory.Exists(logDir))
                {
                    string fileName = string.Format("uc100Log_*.log");
                    string[] files = Directory.GetFiles(logDir, fileName);
                    if (null != files && files.GetLength(0) > 0)
                    {
                        foreach (string file in files)
                        {
                            #region file expiration (delete)
                            FileInfo filelog = new FileInfo(file);
                            // Whole days since the last write are compared; with 30, a file last
                            // written 30 days and one hour ago is deleted, one at 29 days and 23
                            // hours is kept.
                            if ((new TimeSpan(DateTime.Now.Ticks - filelog.LastWriteTime.Ticks)).Days >= logFileDay)
                                filelog.Delete();
                            #endregion
                        }
                    }
                }
            }
        }
        /// <summary>
        /// init the log file object
        /// </summary>
        private void SetLogFile()
        {
            //load file
            try
            {
                // Append creates the file if missing, and FileShare.Read lets other programs read
                // the log while it is open.
                fsLogFile = File.Open(logFileName, FileMode.Append, FileAccess.Write, FileShare.Read);
            }
            catch
            {
                // logDir itself is switched, so later rolled files also go to this directory.
                logDir = LOG_DIR;
                logFileName = string.Format(@"{0}\uc100Log_{1}-{2}.log", logDir, logCurrentDate, logCurrentNumber);
                try
                {
                    fsLogFile = File.Open(logFileName, FileMode.Append, FileAccess.Write, FileShare.Read);
                }
                catch
                {
                    // No writer is created here, so Write's WriteLine throws inside its try and
                    // dequeued entries are dropped; the next Write call tries to open the file
                    // again.
                    return;
                }
            }
            //init the stream writer
            swLogFile = new StreamWriter(new BufferedStream(fsLogFile), Encoding.UTF8);
            // The estimate restarts from the real length, so appending to an existing file keeps
            // counting toward its limit.
            logCurrentSize = fsLogFile.Length;
        }
        /// <summary>
        /// Set the current log file
        /// </summary>
        private void LogFileInit()
        {
            // Expired files are removed before a file is opened.
            CheckDate();

            //check the date for log file, if the date is modified, create the new dir
            string date = DateTime.Now.Date.ToString("yyyyMMdd");
            // A changed or cleared date triggers a rescan for the highest file number of the day.
            if (date != logCurrentDate)
            {
                LoadLogConfig();
            }

            // A name is built only when no stream is open; otherwise the current logFileName is
            // kept.
            if (fsLogFile == null)
            {
                //get last Log file
                logFileName = string.Format(@"{0}\uc100Log_{1}-{2}.log", logDir, date, logCurrentNumber);
            }

            //get the last length for log file
            if (!string.IsNullOrEmpty(logFileName) && File.Exists(logFileName))
            {
                FileInfo fileInfo = new FileInfo(logFileName);
                logCurrentSize = fileInfo.Length;
            }

            SetLogFile();//create instance
        }
        /// <summary>
        /// check the log file size to limited
        /// </summary>
        public void CheckFileSize(int size)
        {
            // 47 is the fixed part of each line: 21 time characters, a space, a 5-letter level, a
            // space, a 14-column name, " - " and CRLF. A 100-character message therefore adds 147.
            // The estimate counts characters rather than UTF-8 bytes, and it is made before the
            // caller switch, so entries that are later skipped still count.
            logCurrentSize += size + 47;//Record size plus characters
            // With a 5 MB limit, the entry that pushes the total past 5,242,880 closes the file
            // and opens the next number. The entry itself goes into the new file.
            if (logCurrentSize > logFileSize)
            {
                logCurrentSize = 0;
                logCurrentNumber++;
                logFileName = string.Format(@"{0}\uc100Log_{1}-{2}.log", logDir, logCurrentDate, logCurrentNumber);
                if (swLogFile != null)
                {
                    swLogFile.Close();
                    swLogFile = null;
                }
                if (fsLogFile != null)
                {
                    fsLogFile.Close();
                    fsLogFile = null;
                }
                SetLogFile();//create
            }

        }
        /// <summary>
        /// get info from queue and write ino file
        /// </summary>
        public void Write()
        {
            // Set by Dispose; Write stays idle until AfterReloadConfig clears it.
            if (disposed)
            {
                return;
            }
            //close the previous day's file so the new day starts its own file
            if (null != swLogFile && DateTime.Now.ToString("yyyyMMdd") != logCurrentDate)
            {
                swLogFile.Close();
                swLogFile = null;
                if (fsLogFile != null)
                {
                    fsLogFile.Close();
                    fsLogFile = null;
                }
                logCurrentDate = "";
            }
            //open the log file when no writer exists
            if (null == swLogFile) { LogFileInit(); }

            LogInfo info;
            //the info in the queue is written to the log file when it is taken out from the queue.
            while (queue.TryDequeue(out info))
            {
                try
                {
                    // Each entry has its own try, so a failure drops that entry and draining goes
                    // on.
                    CheckFileSize(info.Message.Length);
                    string name = "";
                    // continue skips to the next entry when a caller's switch is off. Callers with
                    // no case, such as UC100 or UC600, are written with an empty name.
                    switch (info.Source)
                    {
                        case Caller.CtiOcx:
                            {
                                if (!logCtiOcxEnable) continue;
                                name = "CtiOcx";
                            }
                            break;
                        case Caller.XmlPro:
                            {
                                if (!logXmlProEnable) continue;
                                name = "XmlPro";
                            }
                            break;
                        case Caller.License:
                            {
                                if (!logLicenseEnable) continue;
                                name = "License";
                            }
                            break;
                        case Caller.ContactLibrary:
                            {
                                if (!logContactLibEnable) continue;
                                name = "ContactLibrary";
                            }
                            break;
                        case Caller.IMPreLibrary:
                            {
                                if (!logIMPreLibEnable) continue;
                                name = "IMPreLibrary";
                            }
                            break;
                        case Caller.Application:
                            {
                                if (!logAppEnable) continue;
                                name = "Application";
                            }
                            break;
                    }
                    string currentTime = info.TimeSpan.ToString(@"yyyyMMdd HH:mm:ss.fff");
                    // The line holds the time, the level label and the name left-aligned in 14
                    // columns, then the message.
                    swLogFile.WriteLine(string.Format("{0} {1} {2,-14} - {3}", currentTime, LogLevel.GetString(info.Level), name, info.Message));
                    // Flushing after each line pushes it through the BufferedStream, so the file
                    // is current after every entry.
                    swLogFile.Flush();
                }
                catch { }
            }
        }
        /// <summary>
        /// add info into queue to write
        /// </summary>
        /// <param name="source">caller of the log</param>
        /// <param name="level">level for message</param>
        /// <param name="message">log message</param>
        public void Add(Caller source, int level, string message)
        {
            // Lower numbers are more severe: with logLevel 0 only ERROR (0) is queued, while 1
            // queues ERROR and TRACE; the filter applies at enqueue time.
            if (logLevel < level) { return; }
            // The timestamp is taken here, so lines show when a message was raised rather than
            // when the loop wrote it.
            queue.Enqueue(new LogInfo(source, level, DateTime.Now, message));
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
            // Pending entries are written first, while disposed is still false and Write still
            // runs.
            if (queue != null && queue.Count > 0)
            {
                this.Write();
            }
            if (swLogFile != null)
            {
                swLogFile.Close();
                swLogFile = null;
            }
            if (fsLogFile != null)
            {
                fsLogFile.Close();
                fsLogFile = null;
            }
            // From here Write returns at once, and AfterReloadConfig is the one path that clears
            // this flag.
            disposed = true;
        }
        ~LogWriter()
        {
            // The body does not branch on disposing, so finalization writes pending entries and
            // closes the files just as Dispose does.
            Dispose(false);
        }
    }
}
