/*
 * Reads the process command line into read-only settings for the data meeting application.
 * GetStartArgument expects the executable path followed by exactly thirteen flag and value pairs,
 * fills the matching field for each flag, and returns false on a wrong count or an unknown flag;
 * fields that are not named keep their initial values.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	/// <summary>
	/// DataMeeting Applicationの引数
	/// </summary>
	public class StartArgument
	{
		private string gmIPAddoress = string.Empty;
		private int gmPort;
		private string slapID = string.Empty;
		private string groupID = string.Empty;
		private string idling = string.Empty;
		/// <summary>
		/// LogLevel stays at 4 whenever no -LOGLEVEL pair is parsed.
		/// </summary>
		private int logLevel = 4;
		private string logFilePath = string.Empty;
		private string localAddress = string.Empty;
		private uint localPortMin;
		private uint localPortMax;
		private int logMode;
		private int logSize;
		private int logCount;

		#region プロパティ
		public string GmIPAddoress {
			get {
				return this.gmIPAddoress;
			}
		}

		public int GmPort {
			get {
				return this.gmPort;
			}
		}

		public string SlapID {
			get {
				return this.slapID;
			}
		}

		public string GroupID {
			get {
				return this.groupID;
			}
		}

		public string Idling {
			get {
				return this.idling;
			}
		}

		public int LogLevel {
			get {
				return this.logLevel;
			}
		}

		public string LogFilePath {
			get {
				return this.logFilePath;
			}
		}

		public string LocalAddress {
			get {
				return this.localAddress;
			}
		}

		public uint LocalPortMin {
			get {
				return this.localPortMin;
			}
		}

		public uint LocalPortMax {
			get {
				return this.localPortMax;
			}
		}

		public int LogMode {
			get {
				return this.logMode;
			}
		}

		public int LogSize {
			get {
				return this.logSize;
			}
		}

		public int LogCount {
			get {
				return this.logCount;
			}
		}
		#endregion

		public StartArgument()
		{
		}

		public bool GetStartArgument()
		{
			string[] args = System.Environment.GetCommandLineArgs();
			//引数が正しいかどうかをチェックする
			if (args.Length != 27) {
				//コマンドライン引数の数が少ない場合はNG
				return false;
			}

			//Program.exe -GMIP "127.0.0.1" -GMPORT "54327"
			//-SLAPID "..." -CID "3" -IDLING "1234" -LOGLEVEL 4 -LOGPATH "C:\Temp\data"
			int index;
			// Each case advances index past its value, and the loop's own increment then moves on
			// to the next flag.
			for(index=1; index < args.Length; index++)
			{
				switch (args[index])
				{
					case "-GMIP":	// GMのIP
						index++;
						gmIPAddoress = args[index];
						break;
					case "-GMPORT":	// GMのポート番号
						index++;
						// Convert.ToInt32 throws FormatException or OverflowException on a bad
						// number instead of returning false.
						gmPort = Convert.ToInt32(args[index]);
						break;
					case "-SLAPID":	// SLAPID
						index++;
						slapID = args[index];
						break;
					case "-CID":	// 基本オペレータのC
						index++;
						groupID = args[index];
						break;
					case "-IDLING":	// アイドリングのC
						index++;
						idling = args[index];
						break;
					case "-LOGLEVEL":	// ログ出力レベル
						index++;
						logLevel = Convert.ToInt32(args[index]);
						break;
					case "-LOGPATH":	// ログ出力先パス
						index++;
						logFilePath = args[index];	
						break;
					case "-MYIP":		// 自端末のIPアドレス
						index++;
						localAddress = args[index];	
						break;
					case "-MINPORT":		// 最小ポート番号
						index++;
						// Port values are unsigned, so a negative number throws OverflowException
						// here.
						localPortMin = Convert.ToUInt32(args[index]);	
						break;
					case "-MAXPORT": 	// 最大ポート番号
						index++;
						localPortMax = Convert.ToUInt32(args[index]);	
						break;
					case "-LOGMODE":		// ログの出力モード
						index++;
						logMode = Convert.ToInt32(args[index]);	
						break;
					case "-LOGSIZE":  	// ログファイルのサイズの上限
						index++;
						logSize = Convert.ToInt32(args[index]);	
						break;
					case "-LOGCOUNT":   // ログファイルの数の上限
						index++;
						logCount = Convert.ToInt32(args[index]);				
						break;
					default:
						// An unrecognised token stops parsing, and fields set before it keep their
						// parsed values.
						return false;
				}
			}
			return true;
		}
	}
}
