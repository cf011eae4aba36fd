/*
 * Builds configured LoggingNet instances and writes exceptions to them. The public static fields
 * act as shared settings and must be filled before any instance is created, because
 * CreateLogInstance reads the folder, size and count limits at that moment. Exception output walks
 * the InnerException chain and uses the logger method that matches the requested level.
 */
using System;
using System.IO;
using CALTETIX.Rtc.RtcLoggingNet;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	public static class LogUtil
	{
		public static int IsSaveTraceLog = 0;
		public static int MaxLengthLogFile = 0;
		public static int MaxCountSmallLogFile = 0;
		public static int MaxCountMiddleLogFile = 0;
		public static int MaxCountLargeLogFile = 0;

		// ログレベル
		public static int GuiLogLevel = 0;
		public static int ContainerLogLevel = 0;

		public static string TraceLogFolder = string.Empty;

		private const string LOG_FUNCTION_NAME = "DummyFunctionName";
		private const string LOG_CODE_NAME = "DummySourceName";
		private const int LOG_COMPRESS_TYPE = 0;

		private delegate bool LogHandler(string message);

		/// <summary>
		/// Common setup for both factories; each public factory overwrites the file count set here.
		/// </summary>
		private static LoggingNet CreateLogInstance(string logFileName)
		{
			string logFilePath = Path.Combine(TraceLogFolder, logFileName);
			LoggingNet log = new LoggingNet(logFilePath);
			log.SetfileCompressType(LOG_COMPRESS_TYPE);
			log.SetfunctionName(LOG_FUNCTION_NAME);
			log.SetfileName(LOG_CODE_NAME);
			log.SetfileCountMax(MaxCountMiddleLogFile);
			log.SetfileSizeMax(MaxLengthLogFile);
			return log;
		}

		public static LoggingNet CreateGuiLogInstance(string logFileName)
		{
			LoggingNet log = CreateLogInstance(logFileName);
			log.SetoutLevel(GuiLogLevel);
			// GUI logs keep the large file count instead of the middle one set by
			// CreateLogInstance.
			log.SetfileCountMax(MaxCountLargeLogFile);
			return log;
		}

		public static LoggingNet CreateContainerLogInstance(string logFileName)
		{
			LoggingNet log = CreateLogInstance(logFileName);
			log.SetoutLevel(ContainerLogLevel);
			log.SetfileCountMax(MaxCountMiddleLogFile);
			return log;
		}

		public static void ExceptionLogFatal(LoggingNet log, Exception e)
		{
			ExceptionLog(log, (int)EnumLogLevel.LOG_APPMCH_LVL_FATAL, e, true);
		}

		public static void ExceptionLogError(LoggingNet log, Exception e)
		{
			ExceptionLog(log, (int)EnumLogLevel.LOG_APPMCH_LVL_ERROR, e, true);
		}

		public static void ExceptionLogWarning(LoggingNet log, Exception e)
		{
			ExceptionLog(log, (int)EnumLogLevel.LOG_APPMCH_LVL_WARNING, e, true);
		}

		public static void ExceptionLogInformation(LoggingNet log, Exception e)
		{
			ExceptionLog(log, (int)EnumLogLevel.LOG_APPMCH_LVL_INFO, e, true);
		}

		public static void ExceptionLogDebug(LoggingNet log, Exception e)
		{
			ExceptionLog(log, (int)EnumLogLevel.LOG_APPMCH_LVL_DEBUG, e, true);
		}

		private static void ExceptionLog(LoggingNet log, int logLevel, Exception e, bool isOutputStackTrace)
		{
			// A null logger silently drops the exception, including its inner ones.
			if(log == null) {
				return;
			}

			LogHandler handler = null;
			// A level outside the five cases leaves handler null, so nothing is written, though
			// the recursion below still runs.
			switch(logLevel) {
				case (int)EnumLogLevel.LOG_APPMCH_LVL_FATAL:
					handler = log.Fatal;
					break;
				case (int)EnumLogLevel.LOG_APPMCH_LVL_ERROR:
					handler = log.Error;
					break;
				case (int)EnumLogLevel.LOG_APPMCH_LVL_WARNING:
					handler = log.Warning;
					break;
				case (int)EnumLogLevel.LOG_APPMCH_LVL_INFO:
					handler = log.Information;
					break;
				case (int)EnumLogLevel.LOG_APPMCH_LVL_DEBUG:
					handler = log.Debug;
					break;
				default:
					break;
			}
			
			if(handler != null) {
				handler("\r\n----- Exception Log -----\r\n");
				if(isOutputStackTrace) {
					// Only the outermost exception is written with e.ToString(), which carries its
					// stack trace; each inner exception adds just its Message.
					handler(string.Format("- StackTrace\r\n{0}\r\n", e.ToString()));
				}else {
					handler(string.Format("- Message\r\n{0}\r\n", e.Message));
				}
			}
			// For an exception wrapping A, which wraps B, three header blocks are written at the
			// same level: the outer exception's full text, then A's message, then B's message.
			if(e.InnerException != null) {
				ExceptionLog(log, logLevel, e.InnerException, false);
			}
		}
	}
}
