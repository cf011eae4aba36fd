/*
 * Wraps a native logging library loaded through P/Invoke. Each instance creates one native logger
 * with CreateRTCLogging and keeps the returned int id. Every logging call and setter passes that
 * id back to the native side. The constructors fill in defaults for missing or out-of-range
 * arguments before creating the logger, and both write to static settings that all instances
 * share. Dispose, Close and the finalizer all go through one guarded DestroyRTCLogging call, so
 * the native instance is released at most once. GetLogFolder resolves the log folder from
 * app.config and creates it when it is missing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace CALTETIX.Rtc.RtcLoggingNet
{
    /// <summary>
    /// A managed handle to one native logger. Instances are independent only through their id; the
    /// static settings below are overwritten by every constructor call.
    /// </summary>
    public class LoggingNet : IDisposable  
    {
        #region 定数
        // 読み取り専用指定のログファイル開いた時に、メッセージ文言
        private const string MESSAGE_FILE_READONLY = "{0}は読み取り専用で、例外を発生して処理を中止する。";

        // ログファイル名をNULLは開いた時に、メッセージ文言
        private const string MESSAGE_LOGFILE_ISNULL = "<ファイル名=NULL>ファイル名がNullで処理を中止する。";

        // デフォルトファイル件数の最大数
        private const int DEFAULT_MAX_FILENUM = 10;

        // デフォルトログファイルの最大長さ
        private const int DEFAULT_MAX_FILESIZE = 1024000;

        // ファイル名をRotateする時に、メッセージ文言
        private const string MESSAGE_LOGFILE_ROTATE = "<infomationKey={0}>ファイル名をRotateする時に、例外を発生して処理を中止する。";

        //ログレベルの定義（致命エラー）
        public const int LOG_LEVEL_FATAL = 1;

        //ログレベルの定義（エラー）
        public const int LOG_LEVEL_ERROR = 2;
        
        //ログレベルの定義（警告）
        public const int LOG_LEVEL_WARNING = 3;

        //ログレベルの定義（情報）
        public const int LOG_LEVEL_INFO = 4;

        //ログレベルの定義（デバッグ）
        public const int LOG_LEVEL_DEBUG = 5;
        
        // ログファイルの初期化用作成モード
        private const string FILEMODE_CREAT = "CREAT";
        #endregion

        #region 変数
        // Windowsイベントログ出力の有無
        public static bool eventLogFlag = false;
        /// <summary>
        /// These settings are static, so they are shared by every LoggingNet in the process.
        /// Constructing a second logger resets them, and any code that later reads them sees the
        /// newest values.
        /// </summary>
        private static int logLevel = Constant.DEFAULT_RTC_LOG_LEVEL;
        private static int outLevel = Constant.DEFAULT_RTC_LOG_LEVEL;
        private static int queueSize = 1000000;
        private static int retryMax = 10000;
        private static int logSizeMax = DEFAULT_MAX_FILESIZE;
        private static int fileSizeMax = DEFAULT_MAX_FILESIZE;
        private static int logLineMax = Constant.DEFAULT_RTC_LOG_LOG_LINE_MAX;
        private static bool logMode = Constant.CLIENT_PROPERTY_DEFAULT_RTC_LOGMODE;
        private static int backupHours = Constant.DEFAULT_RTC_LOG_BACKUP_HOURS;
        private static int fileCountMax = Constant.DEFAULT_RTC_LOG_FILE_COUNT_MAX;
        private static int fileCompressType = Constant.RTC_LOG_DEFAULT_FILECOMP;

        /// <summary>
        /// Handle returned by CreateRTCLogging. Every native call, including DestroyRTCLogging, is
        /// made against this value.
        /// </summary>
        private int id;

        // True once the native instance for id has been destroyed.
        private bool destroyed = false;

        /// <summary>
        /// functionName and fileName are what initLogParam fills from configuration. The log
        /// methods use _functionName and _fileName instead.
        /// </summary>
        private string functionName = "";
        private string fileName = Constant.RTC_LOG_FILE_NAME;

        /// <summary>
        /// Prepended to messages and passed as the file-name argument by every log method.
        /// SetfunctionName and SetfileName can change them after construction.
        /// </summary>
        private string _functionName = "";
        private string _fileName = "";
        #endregion

        #region DLLインポート(required by .NET)
        [DllImport("RTCLoggingWrapper.dll", CharSet = CharSet.Ansi)]
        static extern int CreateRTCLogging(string logFileName, int outLevel, int backupHour, int fileSizeMax, int lineNoMax, bool logMode, int queueSizeMax, int retryMax, int fileCompressType, int fileCountMax);

        [DllImport("RTCLoggingWrapper.dll")]
        static extern void DestroyRTCLogging(int id);

        [DllImport("RTCLoggingWrapper.dll", CharSet = CharSet.Ansi)]
        static extern bool Log(int logLv, string filename, string message, int id);

        [DllImport("RTCLoggingWrapper.dll")]
        static extern bool SetOutLogLevel(int outLevel, int id);

        [DllImport("RTCLoggingWrapper.dll")]
        static extern int GetOutLogLevel(int id);

        [DllImport("RTCLoggingWrapper.dll")]
        static extern bool SetDumpMaxSize(uint dumpMaxSize, int id);

        [DllImport("RTCLoggingWrapper.dll")]
        static extern uint GetDumpMaxSize(int id);

        [DllImport("RTCLoggingWrapper.dll")]
        static extern bool SetfileSizeMax(int fileSizeMax, int id);

        [DllImport("RTCLoggingWrapper.dll")]
        static extern bool SetfileCountMax(int fileCountMax, int id);

        [DllImport("RTCLoggingWrapper.dll")]
        static extern bool SetfileCompressType(int fileCompressType, int id);

        #endregion
        /// <summary>
        /// The finalizer only reaches the native side if Dispose has not already set destroyed.
        /// Dispose also calls SuppressFinalize, so after an explicit Dispose this does not run.
        /// </summary>
        ~LoggingNet() {

            Dispose();
        }

        /// <summary>
        /// Calls GetLogFolder for its side effect of creating the log folder. It then replaces
        /// missing or out-of-range arguments with defaults before creating the native logger. The
        /// parameters outLevel, fileSizeMax, fileCountMax and fileCompressType shadow the static
        /// fields of the same names, so the defaults below change only the local arguments.
        /// </summary>
        public LoggingNet(string logFileName, int outLevel, int fileSizeMax, int fileCountMax, int fileCompressType, string functionName, string fileName) {

            //...Functions name.
            _functionName = functionName;
            // Both names are copied before the empty-value defaults below are applied, so these
            // hold the caller's arguments as given, including null or empty.
            _fileName = fileName;

            //...Supplement log file name and log file directory
            string strLogFilePath = GetLogFolder();
            StringBuilder sbLogPath = new StringBuilder(strLogFilePath);
            sbLogPath.Append("\\");
            sbLogPath.Append(fileName);

            // A null or empty log file name becomes "Sphone" before it reaches the native side.
            if(logFileName == null || logFileName == String.Empty){
                // Set default file name
                logFileName = Constant.RTC_LOG_FILE_NAME;
            }

            // file name when config does not exist
            if (fileName == null || fileName == String.Empty) {
                fileName = Constant.RTC_LOG_FILE_NAME;
            }

            // log level when config does not exist                   
            if (outLevel <= 0) {
                // Zero or negative means "not configured" and maps to level 4 (information). For
                // example, 0 becomes 4, while 7 passes through unchanged.
                outLevel = Constant.DEFAULT_RTC_LOG_LEVEL;
            }

            // function name when config does not exist
            if (functionName == null || functionName == String.Empty) {
                functionName = Constant.RTC_LOG_FUNCTION_NAME;
            }

            //file count when config does not exist                   
            if (fileCountMax <= 0) {
                // Zero or negative file counts fall back to 10.
                fileCountMax = DEFAULT_MAX_FILENUM;
            }

            //file size when config does not exist                   
            if (fileSizeMax <= 0) {
                // Zero or negative sizes fall back to 10000000.
                fileSizeMax = Constant.DEFAULT_RTC_LOG_LOG_SIZE_MAX;
            }

            // file compression mode when config does not exist.
            if (fileCompressType >= 2) {
                // Only values of 2 or more are clamped, to 1 (zip). For example, 5 becomes 1, 0
                // stays uncompressed, and a negative value passes through unchanged.
                fileCompressType = Constant.RTC_LOG_FILECOMP_ZIP;
            }

            // These are static assignments, so they also change the values any other instance
            // would read. logLineMax is not reset here, so it keeps whatever the static currently
            // holds, which is 10000 unless changed.
            backupHours = Constant.DEFAULT_RTC_LOG_BACKUP_HOURS;
            logMode = Constant.CLIENT_PROPERTY_DEFAULT_RTC_LOGMODE;
            queueSize = Constant.DEFAULT_RTC_LOG_QUEUE_SIZE;
            retryMax = Constant.DEFAULT_RTC_LOG_RETRY_MAX;

            // The argument order must match the native signature exactly. The tenth position is
            // fileCountMax, and lineNoMax takes logLineMax. The returned id is stored without any
            // check.
            id = CreateRTCLogging(logFileName, outLevel, backupHours, fileSizeMax, logLineMax,
                logMode, queueSize, retryMax, fileCompressType, fileCountMax);
        }

        /// <summary>
        /// Creates a logger with library defaults and zip compression. Only the log file name comes
        /// from the caller.
        /// </summary>
        public LoggingNet(string logFileName) {

            //...Functions name.
            _functionName = functionName;
            // The field initializers have already run, so this sets _fileName to "Sphone" and
            // _functionName to an empty string. Messages from this instance therefore start with
            // an empty function name and a comma.
            _fileName = fileName;

            //...Supplement log file name and log file directory
            string strLogFilePath = GetLogFolder();
            StringBuilder sbLogPath = new StringBuilder(strLogFilePath);
            sbLogPath.Append("\\");
            sbLogPath.Append(logFileName);

            // A null or empty name becomes "Sphone".
            if (logFileName == null || logFileName == String.Empty) {
                // Set default file name
                logFileName = Constant.RTC_LOG_FILE_NAME;
            }

            // There is no parameter shadowing in this constructor, so these assignments write the
            // shared statics directly. fileCountMax is not reset and keeps its current static
            // value, which is 10 unless changed elsewhere.
            outLevel = Constant.DEFAULT_RTC_LOG_LEVEL;
            backupHours = Constant.DEFAULT_RTC_LOG_BACKUP_HOURS;
            fileSizeMax = Constant.DEFAULT_RTC_LOG_LOG_SIZE_MAX;
            logLineMax = Constant.DEFAULT_RTC_LOG_LOG_LINE_MAX;
            logMode = Constant.CLIENT_PROPERTY_DEFAULT_RTC_LOGMODE;
            queueSize = Constant.DEFAULT_RTC_LOG_QUEUE_SIZE;
            retryMax = Constant.DEFAULT_RTC_LOG_RETRY_MAX;
            fileCompressType = Constant.RTC_LOG_FILECOMP_ZIP;

            id = CreateRTCLogging(logFileName, outLevel, backupHours, fileSizeMax, logLineMax,
                logMode, queueSize, retryMax, fileCompressType, fileCountMax);
        }

        /// <summary>
        /// Idempotent: the destroyed flag makes repeated calls, whether from Close, Dispose or the
        /// finalizer, release the native logger only once.
        /// </summary>
        public void Dispose() {

            //...Close the current log file.
            if (!destroyed) {
                DestroyRTCLogging(id);
                destroyed = true;
            }

            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// exe.configFileから以下の文字列を読み込ませる。
        /// 1.ログレベル
        /// 2.内部ログ保存件数
        /// 3.ログ保存サイズ
        /// 4.ログ稼動最大行数
        /// 5.ログ出力先
        /// 6.ログ出力機能ID
        /// 7.ログ出力ファイル
        /// </summary>
        private void initLogParam() {

            // Log Level
            if (logLevel > 0) {
                // The configuration is only consulted while the current level is positive. A value
                // that fails to parse is swallowed and leaves the previous level unchanged, unlike
                // the settings below, which fall back to their defaults.
                string logLevelString = ConfigurationManager.AppSettings[Constant.PROPERTY_LOG_LEVEL];
                try {
                    logLevel = int.Parse(logLevelString);
                }
                catch {
                }
            }
            

            // Internal Queue Capacity Size
            if (queueSize > 0) {
                try {
                    // int.Parse throws on a missing key (null) and on text such as "abc". Both
                    // cases land in the catch and restore 16777216.
                    queueSize = int.Parse(ConfigurationManager.AppSettings[Constant.RTC_LOG_QUEUE_SIZE]);
                }
                catch {
                    queueSize = Constant.DEFAULT_RTC_LOG_QUEUE_SIZE;
                }
            }


            // Maximum Retry Number
            if (retryMax > 0) {
                try {
                    retryMax = int.Parse(ConfigurationManager.AppSettings[Constant.RTC_LOG_RETRY_MAX]);
                }
                catch {
                    retryMax = Constant.DEFAULT_RTC_LOG_RETRY_MAX;
                }
            }


            // Log file size
            if (logSizeMax >= 0) {
                try {
                    // Same pattern: a missing or non-numeric value restores 10000000.
                    logSizeMax = int.Parse(ConfigurationManager.AppSettings[Constant.RTC_LOG_LOG_SIZE_MAX]);
                }
                catch {
                    logSizeMax = Constant.DEFAULT_RTC_LOG_LOG_SIZE_MAX;
                }
            }

            // Maximum Log Line Number
            if (logLineMax >= 0) {
                try {
                    logLineMax = int.Parse(ConfigurationManager.AppSettings[Constant.RTC_LOG_LOG_LINE_MAX]);
                }
                catch {
                    logLineMax = Constant.DEFAULT_RTC_LOG_LOG_LINE_MAX;
                }
            }


            // Log should be out or not.
            if (!logMode) {
                try {
                    // Read only while logMode is false. Exactly "1" turns logging on; any other
                    // value, including a missing key, yields false.
                    logMode = (ConfigurationManager.AppSettings[Constant.CLIENT_PROPERTY_RTC_LOGMODE] == "1" ? true : false);
                }
                catch {
                    logMode = Constant.CLIENT_PROPERTY_DEFAULT_RTC_LOGMODE;
                }
            }

            // Backup Time
            if (backupHours >= 0) {
                try {
                    // A missing or non-numeric value restores 0.
                    backupHours = int.Parse(ConfigurationManager.AppSettings[Constant.RTC_LOG_BACKUP_HOURS]);
                }
                catch {
                    backupHours = Constant.DEFAULT_RTC_LOG_BACKUP_HOURS;
                }
            }
       
            // Setting the file name is Sphone
            if(!String.IsNullOrEmpty(fileName)){
                try {
                    // The key looked up is the constant's value "Sphone". A missing key makes the
                    // AppSettings indexer return null rather than throw, so fileName then becomes
                    // null without reaching the catch.
                    fileName = ConfigurationManager.AppSettings[Constant.RTC_LOG_FILE_NAME];
                }
                catch {
                    fileName = Constant.RTC_LOG_FILE_NAME;
                }
            }
        
            //　Setting Log Sequencial Function ID
            if (!String.IsNullOrEmpty(functionName)) {
                try {
                    functionName = ConfigurationManager.AppSettings[Constant.RTC_LOG_FUNCTION_NAME];
                }
                catch {
                    functionName = Constant.RTC_LOG_FUNCTION_NAME;
                }
            }


            // Log File Number
            if (fileCountMax >= 0) {
                try {
                    // A missing or non-numeric value restores 10.
                    fileCountMax = int.Parse(ConfigurationManager.AppSettings[Constant.RTC_LOG_FILE_COUNT_MAX]);
                }
                catch {
                    fileCountMax = DEFAULT_MAX_FILENUM;
                }
            }
       }

        /// <summary>
        /// ログファイルの出力場所を決めるフォルダパスを取る
        /// </summary>
        /// <returns>Path文字列</returns>
        public static string GetLogFolder() {
            // Example: a missing LogFolder key gives "Logs", which is relative, so the result
            // becomes StartupPath\Logs. An absolute value is returned as configured.
            string strFolder = ConfigurationManager.AppSettings[Constant.RTC_LOG_FOLDER_NAME];

            //..DefaultFolserName
            if (strFolder == null || strFolder == String.Empty) {
                strFolder = Constant.DEFAULT_RTC_LOG_LOG_FOLDER_NAME;
            }

            // 絶対パスか相対パスかは確かめて、相対パスだったらexeのパスをつける
            try {
                // Path.IsPathRooted can throw ArgumentException for paths containing invalid
                // characters. The catch then substitutes a Logs folder under the startup path.
                if (!Path.IsPathRooted( strFolder ) ) {
                    strFolder = Path.Combine(Application.StartupPath, strFolder);
                }
            }
            catch (System.ArgumentException) {
                // invalid path characters: fall back to a folder beneath the startup path.
                strFolder = Application.StartupPath + @"\Logs";
            }

            // 出力場所を決めるフォルダ名を見つかければ DirectはIOExceptionなら作る
            if( ! Directory.Exists( strFolder ) ) {
                // Creation failures are swallowed, so callers may receive a path that does not
                // exist.
                try {
                    Directory.CreateDirectory( strFolder );
                } catch {
                }
            }
            return strFolder;
        }

        //
        // ログファイルを閉じる
        //
        public void Close() {

            // Releases the native instance through Dispose.
            Dispose();
        }

        //
        // ログレベル：致命的なエラー
        //
        public bool Fatal(string message) {

                // The native side receives "_functionName,message", for example "Init,failed",
                // with _fileName as the file-name argument. The native bool result is returned
                // unchanged.
                bool retStatus = Log(LOG_LEVEL_FATAL, _fileName, _functionName + "," + message, id);

                return retStatus;
        }

        public bool Fatal(int errorCode, string methodName, string message) {

            // The method name replaces _functionName as the message prefix.
            string rtcMessage = string.Format("{0},{1}",methodName, message);
            bool retStatus = Log(LOG_LEVEL_FATAL, _fileName, rtcMessage, id);

            return retStatus;
        }
        //
        // ログレベル：エラー
        //
        public bool Error(string message) {

            // Same format as Fatal(string), at the error level.
            bool retStatus = Log(LOG_LEVEL_ERROR, _fileName, _functionName + "," + message, id);

            return retStatus;

            }

        public bool Error(int errorCode, string methodName, string message) {


            // Prefixes methodName instead of _functionName.
            bool retStatus = Log(LOG_LEVEL_ERROR, _fileName, methodName + "," + message, id);

            return retStatus;
        }

        //
        // ログレベル：警告
        //
        public bool Warning(string message) {

            // Warning level (3) with the "_functionName,message" format.
            bool retStatus = Log(LOG_LEVEL_WARNING, _fileName, _functionName + "," + message, id);

            return retStatus;
        }

        //
        // ログレベル：情報
        //
        public bool Information(string message) {

            // Information level (4). Whether it is written depends on the native output level set
            // at creation or through SetoutLevel.
            bool retStatus = Log(LOG_LEVEL_INFO, _fileName, _functionName + "," + message, id);
            return retStatus;

        }
        //
        // ログレベル：デバック
        //
        public bool Debug(string message) {

            // Debug level (5). string.Format produces the same "_functionName,message" text as
            // concatenation in the other methods.
            string rtcMessage = string.Format("{0},{1}", _functionName, message);
            bool retStatus = Log(LOG_LEVEL_DEBUG, _fileName, rtcMessage, id);
            return retStatus;
        }

        //
        // WindowsのApplicationログへ出力
        //
        // errorCode : エラーコード
        // block     : ブロック名
        // className : クラス名
        // messageName : 機能メッセージ名
        // message   : オプションメッセージ
        //
        private static void WriteEventLog(string errorCode,
                                        string block,
                                        string className,
                                        string messageName,
                                        string message) {
                // Windows EventLogへ出力
                StringBuilder sb = new StringBuilder();
                // The parts are appended with no separator, so callers must include their own
                // delimiters. The entry is always written with the Error entry type.
                EventLog evLog = new EventLog();

                // The event source is set to "Application", the name used for the log itself.
                evLog.Source = "Application";

                sb.Append(errorCode);
                sb.Append(block);
                sb.Append(className);
                sb.Append(messageName);
                sb.Append(message);
                
                evLog.WriteEntry(sb.ToString(), System.Diagnostics.EventLogEntryType.Error);
                // Set only after WriteEntry returns. If writing throws, eventLogFlag keeps its
                // previous value.
                eventLogFlag = true;
        }

        //
        // 指定されたログメッセージパラメータを再取得とセットする
        // ログメッセージを除きすべてのパラメータ
        //

        public void SetoutLevel(int outLevel) {
            // Changes the level on the native instance for this id only. The native result is
            // discarded.
            SetOutLogLevel(outLevel, id);
        }

        public void SetfileSizeMax(int fileSizeMax) {
            // The two-argument call resolves to the native import, not to this one-argument
            // method, so there is no recursion.
            SetfileSizeMax(fileSizeMax, id);
        }

        public void SetfileCountMax(int fileCountMax) {
            SetfileCountMax(fileCountMax, id);
        }

        public void SetfileCompressType(int fileCompressType) {
            SetfileCompressType(fileCompressType, id);
        }

        public void SetfileName(string fileName) {

            // Affects only the file-name argument passed by later log calls. The native logger
            // created in the constructor is not recreated.
            _fileName = fileName;
        }

        public void SetfunctionName(string functionName) {
            // Changes the prefix used by the message-only log methods from the next call onward.
            _functionName = functionName;
        }
    }
}
