namespace CALTETIX.Rtc.RtcLoggingNet
{
    /// <summary>
    /// ログ出力用定数定義
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// Differs from Error.SPHONE (0x10000000) by one hex digit; the two are not
        /// interchangeable.
        /// </summary>
        public const int APP_CODE_SPHONE_AP     = 0x1000000;

        /// プロパティ名
        public const string CLIENT_PROPERTY_RTC_LOGMODE = "Client_RTC_LogMode";

        /// プロパティのデフォルト値
        public const bool CLIENT_PROPERTY_DEFAULT_RTC_LOGMODE = true;       // RTCログ有効

        /// プロパティ名
        public const string PROPERTY_LOG_LEVEL = "LogLevel";

        /// プロパティのデフォルト値
        public const int DEFAULT_RTC_LOG_LEVEL = 4;

        ///<summary>
        /// ログレベルの定義（致命エラー）
        ///</summary>
        public const int LOG_LEVEL_FATAL = 1;
        
        ///<summary>
        /// ログレベルの定義（エラー）
        ///</summary>
        public const int LOG_LEVEL_ERROR = 2;

        ///<summary>
        /// ログレベルの定義（警告）
        ///</summary>
        public const int LOG_LEVEL_WARNING = 3;

        ///<summary>
        /// ログレベルの定義（情報）
        ///</summary>
        public const int LOG_LEVEL_INFO = 4;

        ///<summary>
        /// ログレベルの定義（デバッグ）
        ///</summary>
        public const int LOG_LEVEL_DEBUG = 5;

        /// プロパティ名
        internal const string RTC_LOG_QUEUE_SIZE = "RTC_LOG_QueueSize";

        /// プロパティのデフォルト値
        public const int DEFAULT_RTC_LOG_QUEUE_SIZE = 16777216;

        /// プロパティ名
        internal const string RTC_LOG_RETRY_MAX = "RTC_LOG_RetryMax";

        /// プロパティのデフォルト値
        public const int DEFAULT_RTC_LOG_RETRY_MAX = 1057792;

        /// プロパティ名
        internal const string RTC_LOG_LOG_SIZE_MAX = "RTC_LOG_LogSizeMax";

        /// プロパティのデフォルト値
        public const int DEFAULT_RTC_LOG_LOG_SIZE_MAX = 10000000;

        /// プロパティ名
        internal const string RTC_LOG_LOG_LINE_MAX = "RTC_LOG_LogLineMax";

        /// プロパティのデフォルト値
        public const int DEFAULT_RTC_LOG_LOG_LINE_MAX = 10000;

        /// プロパティ名
        internal const string RTC_LOG_BACKUP_HOURS = "RTC_LOG_BackupHours";

        /// プロパティのデフォルト値
        public const int DEFAULT_RTC_LOG_BACKUP_HOURS = 0;          //システム日付切り替え）同一ファイルに出力。

        //proper log file name if config data does not exit.
        public const string RTC_LOG_FILE_NAME = "Sphone";

        /// プロパティ名
        public const string RTC_LOG_FOLDER_NAME = "LogFolder";

        /// プロパティのデフォルト値
        public const string DEFAULT_RTC_LOG_LOG_FOLDER_NAME = "Logs";

        /// プロパティ名
        public const string SERVER_PROPERTY_AUTO_INSERT_USER = "AutoInsertUser";

        /// <summary>
        /// =0:fileCompressType no compression.
        /// =1:fileCompressType zip..
        /// </summary>
        public const int RTC_LOG_DEFAULT_FILECOMP = 0;
        /// <summary>
        /// Compression types are 0 for none (the default) and 1 for zip. The full LoggingNet
        /// constructor turns any value of 2 or more into this one, but passes negative values
        /// through.
        /// </summary>
        public const int RTC_LOG_FILECOMP_ZIP = 1;

        /// <summary>
        /// Functions Name :
        /// </summary>
        internal const string RTC_LOG_FUNCTION_NAME = "";

        /// プロパティ名
        internal const string RTC_LOG_FILE_COUNT_MAX = "RTC_LOG_fileCountMax";

        /// プロパティのデフォルト値
        public const int DEFAULT_RTC_LOG_FILE_COUNT_MAX = 10;
    }
}
