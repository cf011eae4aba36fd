/*
 * Converts a Word, Excel or PowerPoint file to PDF. It prints the file through Office interop, or
 * through a shell PrintTo verb, to a shared virtual PDF printer, then waits for the printed file
 * and copies it to the requested path. Init creates the shared SkyPDF property object and saves
 * the printer's device mode. Each Convert sets the output folder, a random temporary file name,
 * the resolution and the paper size, writes the resulting device mode into the printer, prints,
 * polls for the PDF and lets AfterPrint shut Office down and delete the temporary file. End
 * restores the saved device mode. Only one conversion runs per instance at a time, guarded by a
 * lock and flags that Cancel can set from another thread.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Runtime.InteropServices;
using SkyPDFWriterLibLib;
using System.Reflection;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using CALTETIX.Rtc.RtcLoggingNet;
using System.Threading;
using CALTETIX.Softphone.DataMeeting.Common;
using System.Security.Cryptography;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	/// <summary>
	/// Keeps the Office automation objects of the running conversion in fields so AfterPrint can
	/// close whichever application was used. The SkyPDF property object is static, so every
	/// instance in the process shares it and the settings left on it.
	/// </summary>
	public class OfficeToPDF
	{
		/// <summary>
		/// 変換成功
		/// </summary>
		public const int OFFICETOPDF_OK = 0;

		/// <summary>
		/// 変換中を判断するクリティカルオブジェクト
		/// </summary>
		private object lockObjectIsConverting = new Object();

#region ローカル定数

		/// <summary>
		/// プリンタ名
		/// </summary>
		private const string printDriverNameSky = "SkyPDF Pro for Softphone";
		/// <summary>
		/// Quoted form passed as the PrintTo verb argument, so the printer name, which contains
		/// spaces, reaches the printing application as a single argument.
		/// </summary>
		private const string printDriverNameSkyDQ = "\"SkyPDF Pro for Softphone\"";

		// 拡張子
		private const string EXT_PPT = ".ppt";
		/// <summary>
		/// Extensions are matched with IndexOf on the lowercased full path, not on the file's
		/// actual extension, so these strings can match anywhere in the path, including folder
		/// names.
		/// </summary>
		private const string EXT_DOC = ".doc";
		private const string EXT_XLS = ".xls";
		private const string EXT_PDF = ".pdf";

		// 2007対応
		private const string EXT_PPTX = ".pptx";
		private const string EXT_DOCX = ".docx";
		private const string EXT_XLSX = ".xlsx";

		// 2007対応(マクロ)
		private const string EXT_PPTM = ".pptm";
		private const string EXT_DOCM = ".docm";
		private const string EXT_XLSM = ".xlsm";

		/// <summary>
		/// Only the initial value of temporaryPDFFileName; Convert replaces it with a random name
		/// before every print.
		/// </summary>
		private const string TEMP_PDF_NAME = "temp";

		#region 用紙サイズ
		/// <summary>レター</summary>
		private const short DMPAPER_LETTER = 1;
		/// <summary>タブロイド</summary>
		private const short DMPAPER_TABLOID = 3;
		/// <summary>リーガル</summary>
		private const short DMPAPER_LEGAL = 5;
		/// <summary>エグゼクティブ</summary>
		private const short DMPAPER_EXECUTIVE = 7;
		/// <summary>A3</summary>
		private const short DMPAPER_A3 = 8;
		/// <summary>A4</summary>
		private const short DMPAPER_A4 = 9;
		/// <summary>A5</summary>
		private const short DMPAPER_A5 = 11;
		/// <summary>B4</summary>
		private const short DMPAPER_B4 = 12;
		/// <summary>B5</summary>
		private const short DMPAPER_B5 = 13;
		/// <summary>ハガキ</summary>
		private const short DMPAPER_JAPANESE_POSTCARD = 43;

		/// <summary>ユーザ定義</summary>
		private const short DMPAPER_USER = 256;
		#endregion 用紙サイズ

		#region 用紙の向き
		/// <summary>縦</summary>
		private const short DMORIENTATION_VERT = 1;
		/// <summary>横</summary>
		private const short DMORIENTATION_HORZ = 2;
		#endregion
		#region ドキュメントの解像度

		/// <summary>
		/// PDF画質指定時の解像度
		/// </summary>
		private const short PAGE_RESOLUTION = 600;

		/// <summary>
		/// 通常画質のドキュメントの解像度
		/// </summary>
		private const short DEFAULT_PAGE_RESOLUTION = 300;

		#endregion
		#endregion

		#region メンバ変数
		/// <summary>
		/// 変換中かを示す。IsReadyメソッドを使用して取得する。 
		/// </summary>
		private bool isConverting = false;

		/// <summary>
		/// 強制終了が実行されたかを示す。Cancelメソッドを使用して取得する。 
		/// </summary>
		private bool isCancel = false;

		/// <summary>
		/// PrintTo中に異常が発生したかを示す。
		/// </summary>
		private bool isPrintThreadStatus = false;

		/// <summary>
		/// PDF出力ディレクトリ
		/// </summary>
		private string outputPDFPath = string.Empty;

		/// <summary>
		/// 変換後のファイル名
		/// </summary>
		private string temporaryPDFFileName = TEMP_PDF_NAME + EXT_PDF;

		/// <summary>
		/// Restore用
		/// </summary>
		private string defaultPrinter = string.Empty;
		/// <summary>
		/// Restore用
		/// </summary>
		private string defaultPDFPath = string.Empty;
		/// <summary>
		/// Restore用
		/// </summary>
		private string defaultFont = string.Empty;
		/// <summary>
		/// 生成したPDFの出力パス
		/// </summary>
		private string printOutPDFPath = string.Empty;
		/// <summary>
		/// PDF変換処理のタイムアウト時間(秒)
		/// </summary>
		private int timeOut = 0;

		/// <summary>
		/// 削除時のパラメータ
		/// </summary>
		private int deleteFileTimeout = 100;

		/// <summary>
		/// SkyPDFのプロパティ値をセットする為
		/// </summary>
		static IPDFProperty prop = null;

		/// <summary>
		/// 計測処理用オブジェクト
		/// </summary>
		LoggingNet logger = LogUtil.CreateGuiLogInstance("DataMeeting");

		#region Office別のオブジェクト
		//Word
		private Word._Application docApp = null;
		/// <summary>
		/// AfterPrint uses a non-null value here to decide to close the document without saving and
		/// release it; ProceedDOC assigns it after a successful open.
		/// </summary>
		private Word._Document oDataDoc = null;

		//Excel
		private Excel._Application xlsApp = null;
		/// <summary>
		/// Kept separately from the workbook so AfterPrint can release the collection wrapper on
		/// its own after closing the workbook.
		/// </summary>
		private Excel.Workbooks oWorkBooks = null;
		private Excel.Workbook oDataBook = null;

		//Powerpoint
		private PowerPoint._Application pptApp = null;
		private PowerPoint.Presentations oPresentations = null;
		private PowerPoint.Presentation oDataPresen = null;

		/// <summary>
		/// Process started by the PrintTo verb on the background thread; AfterPrint asks its main
		/// window to close if it is still running.
		/// </summary>
		private Process printAnyFile = null;

		/// <summary>
		/// STA background thread used for the shell PrintTo path; AfterPrint aborts it if it is
		/// still alive and then clears the field.
		/// </summary>
		private Thread threadProceedAnyFile = null;
		#endregion

		/// <summary>
		/// PDF画質のフラグ
		/// </summary>
		private bool isPrintQuality = false;
		#endregion

		/// <summary>
		/// Native helpers that act on the one printer named through PrinterUtil_SetPrinterName,
		/// which marshals the name as an ANSI string. Every caller here treats a return value of 0
		/// as success and logs any other value as an error code.
		/// </summary>
		[DllImport("PrinterUtil.dll", CharSet = CharSet.Ansi, SetLastError = false)]
		[return: MarshalAs(UnmanagedType.I4)]
		static extern int PrinterUtil_SetPrinterName([MarshalAs(UnmanagedType.LPStr)]StringBuilder printerName);
		[DllImport("PrinterUtil.dll", CharSet = CharSet.Ansi, SetLastError = false)]
		[return: MarshalAs(UnmanagedType.I4)]
		static extern int PrinterUtil_SaveDeviceMode();
		/// <summary>
		/// Receives the value read from prop.Devmode and applies it to the named printer, which is
		/// how SkyPDF settings reach the printer Office prints to.
		/// </summary>
		[DllImport("PrinterUtil.dll", CharSet = CharSet.Ansi, SetLastError = false)]
		[return: MarshalAs(UnmanagedType.I4)]
		static extern int PrinterUtil_ReplaceDeviceMode(
			[MarshalAs(UnmanagedType.I4)] int devMode
			);
		[DllImport("PrinterUtil.dll", CharSet = CharSet.Ansi, SetLastError = false)]
		[return: MarshalAs(UnmanagedType.I4)]
		static extern int PrinterUtil_RestoreDeviceMode();
		[DllImport("PrinterUtil.dll", CharSet = CharSet.Ansi, SetLastError = false)]
		[return: MarshalAs(UnmanagedType.I4)]
		static extern int PrinterUtil_GetPrinterJobCount();
		[DllImport("PrinterUtil.dll", CharSet = CharSet.Ansi, SetLastError = false)]
		[return: MarshalAs(UnmanagedType.I4)]
		static extern int PrinterUtil_CancelPrinterJob();

		/// <summary>
		/// PDF画質のフラグ
		/// </summary>
		public bool IsPrintQuality
		{
			// Write-only. SetSkyPDFSetting reads it (600 when true, 300 otherwise), and so does
			// ProceedXLS, both during Convert, so it must be set before Convert to take effect.
			set
			{
				isPrintQuality = value;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public OfficeToPDF()
		{
			logger.SetfunctionName("OfficeToPDF");
			logger.SetfileName("OfficeToPDF.cs");

			logger.Debug("OfficeToPDFIN");
			// 念の為デフォルト値を入力しておく。
			outputPDFPath = string.Empty;

			defaultPrinter = string.Empty;
			defaultPDFPath = string.Empty;
			defaultFont = string.Empty;

			timeOut = 0;

			logger.Debug("OfficeToPDFOUT");
		}

		/// <summary>
		/// 変換の為の初期化処理
		/// </summary>
		/// <param name="outPDFPath">PDF出力先フォルダ</param>
		/// <param name="timeOut">PDF変換処理のタイムアウト時間(秒)</param>
		/// <returns>0：変換出来る状態、0以外：変換出来ない状態(原因はエラーログを参照)</returns>
		public int Init(string outPDFPath, int timeOut)
		{
			// Must succeed before Convert, because Convert relies on prop, the saved device mode
			// and outputPDFPath set here.
			logger.Information("InitIN outPDFPath (" + outPDFPath + ")");

			// PDF出力ディレクトリが存在するかチェック
			if (!Directory.Exists(outPDFPath))
			{
				logger.Error(149958979,
					"Init",
					"出力先フォルダがありません。 outPDFPath (" + outPDFPath + ")");
				// Returns before prop or the printer are touched, so a failed Init leaves all
				// state as it was.
				return 149958979;
			}

			// PDF変換SDK用クラスのインスタンス生成
			try
			{
				// Because prop is static, only the first Init in the process creates it; later
				// instances reuse the same object.
				if (prop == null)
				{
					prop = new PDFPropertyClass();
				}
			}
			catch (Exception ex)
			{
				logger.Error(149958980,
				 "Init",
				 "SkyPDF SDKクラスの初期化時に異常が発生しました。\n" + ex.ToString());
				return 149958980;
			}

			// プリンタドライバ、デバイスモードの初期化
			// ※ アプリケーション毎にプリンターデバイスを生成するとこれらの初期化が必用になるが、
			//    アプリケーション毎にプリンターを生成するとMSOfficeの連続印刷がエラーになるため
			//    共通のプリンタデバイスを設定し、アプリケーション毎にデバイスモードを上書きする方法をとる
			int result = 0;
			try
			{
				//プリンタデバイス名を設定
				PrinterUtil_SetPrinterName(new StringBuilder(printDriverNameSky));

				// The device mode is saved before any Convert replaces it, so End has the earlier
				// settings to restore.
				result = PrinterUtil_SaveDeviceMode();
				if (result != 0)
				{
					logger.Error(string.Format("PrinterUtil_SaveDeviceMode Error : {0}", result));
					return 149958992;
				}
			}
			catch (Exception ex)
			{
				logger.Error(149958992,
				 "Init",
				 "プリンターのデバイスモード取得時に異常が発生しました。\n" + ex.ToString());
				return 149958992;
			}

			// Stored only after every check has passed, so a failed Init does not change the
			// output folder or timeout.
			outputPDFPath = outPDFPath;
			this.timeOut = timeOut;

			logger.Information("InitOUT");
			return OFFICETOPDF_OK;
		}
		
		/// <summary>
		/// 変換処理メインメソッド
		/// </summary>
		/// <param name="inFileName">入力ファイル名</param>
		/// <param name="outFileName">PDF出力ファイル名</param>
		/// <param name="index">変換最中１オリジンで現在変換している文書の番号</param>
		/// <returns>0：変換成功、0以外：変換失敗(原因はエラーログを参照)</returns>
		public int Convert(string inFileName, string outFileName, int index)
		{
			logger.Information("ConvertinFile (" + inFileName + ") outFile (" + outFileName + ")");

			// クリティカルセクション開始
			lock (this.lockObjectIsConverting)
			{
				// A second call while a conversion is running returns 149960961 at once and leaves
				// the running conversion's flags untouched. Otherwise the busy flag is taken, and
				// the cancel and print-thread failure flags left by the previous run are cleared.
				if(isConverting)
				{
					return 149960961;
				}
				else
				{
					// 排他開始
					isConverting = true;

					// 変数初期化
					isCancel = false;

					isPrintThreadStatus = false;
				}
			} // クリティカルセクション終了


			// 引数がnullかチェックする。
			if ((inFileName == null) || (outFileName == null))
			{
				logger.Error(149958981,
							 "Convert",
							 "引数が設定されていません。");
				// These early exits come before the try whose finally calls AfterPrint, so each
				// one must clear isConverting itself, or every later Convert would be refused as
				// busy.
				lock (this.lockObjectIsConverting) { isConverting = false; }
				return 149958981;
			}

			// inFileNameがしっかり存在しているか、チェックを行う。
			if (!File.Exists(inFileName))
			{
				logger.Error(149958982,
							 "Convert",
							 "Office文書ファイルが見つかりません。 inFileName (" + inFileName + ")");

				lock (this.lockObjectIsConverting) { isConverting = false; }
				return 149958982;
			}

			// outFileNameがしっかり存在しているか、チェックを行う。
			try
			{
				// Only the parent folder must exist; the output file itself is overwritten later
				// by File.Copy.
				string outDirectoryPath = new FileInfo(outFileName).Directory.ToString();
				if (!Directory.Exists(outDirectoryPath))
				{
					logger.Error(149958983,
								 "Convert",
								 "出力先フォルダがありません。 outFileName (" + outFileName + ")");

					lock (this.lockObjectIsConverting) { isConverting = false; }
					return 149958983;
				}
			}
			catch (DirectoryNotFoundException e)
			{
				logger.Error(149958995,
				 "Convert",
				 "出力PDFファイル名の親ディレクトリパスは無効です。outFileName (" + outFileName + ")\n" + e.ToString());
				lock (this.lockObjectIsConverting) { isConverting = false; }
				return 149958995;
			}
			catch (System.Security.SecurityException e)
			{
				logger.Error(149954900,
				 "Convert",
				 "出力PDFファイル名の親ディレクトリへのアクセス権がありません。outFileName (" + outFileName + ")\n" + e.ToString());
				lock (this.lockObjectIsConverting) { isConverting = false; }
				return 149954900;
			}

			// From here on, every return, including the early ones, passes through the finally
			// that calls AfterPrint. That call releases the Office objects, deletes the temporary
			// PDF and clears isConverting and isCancel.
			try
			{
				// タイムアウトまで待ち続けるためのカウンタ変数
				int loopCount = 0;

				// timeOutが秒単位だった為、SleepMillisecondsを乗算する
				int timeoutLoopCount = this.timeOut * 10;

				// 生成したPDFの出力パス
				this.printOutPDFPath = string.Empty;
				// A random name for each call means the file polled for below can only come from
				// this print job. The printer writes it into outputPDFPath as set in
				// SetSkyPDFSetting.
				this.temporaryPDFFileName = Path.GetRandomFileName() + EXT_PDF;

				logger.Information("temporaryPDFFileName : " + temporaryPDFFileName);

				// SkyPDFを使用するためのPropertyセット(異常時は戻り値(Int型)が返却される)
				int result = SetSkyPDFSetting();
				// If no Init has succeeded in the process, prop is still null here; the exception
				// this causes inside SetSkyPDFSetting is caught and returned as its device-mode
				// error code.
				if (result != OFFICETOPDF_OK)
				{
					return result;
				}

				// This is where the printer is told to write. It is reset to empty just above so
				// that a failure before this point makes AfterPrint delete nothing.
				this.printOutPDFPath = Path.Combine(outputPDFPath, temporaryPDFFileName);

				//既にPDFが存在した場合は削除しておく
				if (File.Exists(printOutPDFPath))
				{
					File.Delete(printOutPDFPath);
				}

				// PDF作成処理
				try
				{
					// ExecFile2Pdf may only start printing, because the PrintTo path runs on a
					// separate thread. A normal return therefore does not mean the PDF exists; the
					// loop below waits for it.
					ExecFile2Pdf(inFileName);
				}
				catch (COMException cEx)
				{
					//Office未インストール時はCOMException (0x80040154)
					if (cEx.ErrorCode == -2147221164)
					{
						return 149960962;
					}
					//暗号化ファイル等で開けない場合
					if (cEx.ErrorCode == -2146823167 || cEx.ErrorCode == -2147467259 || cEx.ErrorCode == -2146827284)
					{
                        return 149960963;
					}

					logger.Error(149958986,
								 "Convert",
								 "PDF変換に失敗しました。\n" + cEx.ToString());

					return 149960963;
				}
				catch (Exception ex)
				{
					// Any other exception, including the plain Exception thrown for an
					// unrecognised extension, yields 149958986.
					logger.Error(149958986,
								 "Convert",
								 "PDF変換に失敗しました。\n" + ex.ToString());

					return 149958986;
				}

				// サービスから印刷する都合上、少し待つ
				System.Threading.Thread.Sleep(1000);
				
				// Officeソフトから当アプリケーションにフォーカスが変わってから
				// 作りたいファイルを取得する
				FileStream outFileStream = null;

				// タイムアウトの回数分繰り返してチェック
				for (; loopCount < timeoutLoopCount; loopCount++)
				{
					// キャンセルされていたら処理終了
					if (CheckCancel())
					{
						logger.Information("OfficeToPDF(CheckCancel) Cancel");

						return 149960960;
					}

					// 印刷に失敗していたら処理終了
					if (CheckPrintThreadStatus())
					{
						logger.Information("OfficeToPDF(CheckPrintThreadStatus) NoApplication");

						return 149958986;
					}

					// SkyPDFのアイドル時間を減らしても次のようにエラーが出る。
					// 原因は不明。prop.SetOutputFile();によりタイムアウトした場合も
					// 何も設定しないままPrintToを実行させている。
					try
					{
						if (File.Exists(printOutPDFPath))
						{
							// Opening with FileShare.None fails while the printer still holds the
							// file open. The exception is caught below and treated like a missing
							// file, with another try after 100 ms.
							outFileStream = File.Open(printOutPDFPath, FileMode.Open, FileAccess.Read, FileShare.None);
							if (outFileStream != null)
							{
								//0バイトのPDFができあがることがあるのでその場合はリトライ
								if (outFileStream.Length == 0)
								{
									outFileStream.Close();
									outFileStream = null;
									System.Threading.Thread.Sleep(100);
									continue;
								}

								// PDFに変換されていた場合はそこで処理を終了する
								break;
							}
						}
						else
						{
							// なかったら指定時間スリープさせたのち、再度実行する
							System.Threading.Thread.Sleep(100);
						}
					}
					catch //例外はとりあえず全て捕捉
					{
						// なかったら指定時間スリープさせたのち、再度実行する
						System.Threading.Thread.Sleep(100);
					}
				}

				// timeOutした場合はoutFileStreamがnullのままとなる
				if (outFileStream == null)
				{
					// outFileStream is non-null only when the loop broke on a non-empty file that
					// could be opened exclusively.
					logger.Error(149958987,
								 "Convert",
								 "PDF変換でタイムアウトしました。");

					return 149958987;
				}

				// A second check catches a Cancel that arrived during the same pass in which the
				// file was found.
				if (CheckCancel())
				{
					outFileStream.Close();

					logger.Information("OfficeToPDF(CheckCancel) Cancel");

					return 149960960;
				}

				// The exclusive stream stays open until here, so the printer cannot change the
				// file between the checks and this size log.
				logger.Information("Convert出力PDFファイルサイズ(" + temporaryPDFFileName + ")：" + outFileStream.Length);

				outFileStream.Close();

				// 指定したフォルダへ作成したファイルをコピー
				try
				{
					// Overwrites outFileName if it exists. The temporary copy in outputPDFPath is
					// removed afterwards by AfterPrint.
					File.Copy(printOutPDFPath, outFileName, true);
				}
				catch (Exception ex)
				{
					logger.Error(149958988,
								 "Convert",
								 "ファイルコピー時にエラーが発生しました。 コピー元[" + outputPDFPath + @"\" + temporaryPDFFileName + "] コピー先 [" + outFileName + "]\n" + ex.ToString());
					return 149958988;
                }
			}
			catch (ThreadAbortException)
			{
				// On a thread abort the finally still runs AfterPrint. ResetAbort is not called,
				// so the runtime raises the abort again at the end of this catch.
				logger.Information("DocumentToSwf Stop ThreadAbortException");
			}
			catch (Exception ex)
			{
				logger.Error(149958991,
							 "Convert",
							 "予期せぬエラーが発生しました。\n" + ex.ToString());

				return 149958991;
			}
			finally
			{
				try
				{
					// 終了処理
					AfterPrint();
				}
				catch (Exception ex)
				{
					logger.Error(149958989,
								 "Convert",
								 "Officeの終了に失敗しました。\n" + ex.ToString());
				}
			}

			logger.Information("ConvertOUT Convert");

			return OFFICETOPDF_OK;
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		/// <returns>0：成功、0以外：失敗</returns>
		public int End()
		{
			try
			{
				// Puts back the device mode saved by Init. Call it after the last Convert so the
				// shared printer returns to its earlier settings.
				int result = PrinterUtil_RestoreDeviceMode();
				if (result != 0)
				{
					logger.Error(string.Format("PrinterUtil_RestoreDeviceMode Error : {0}", result));
					return 149958992;
				}
			}
			catch (Exception ex)
			{
				logger.Error(149958992,
				 "End",
				 "プリンターの設定情報を元に戻す際に異常が発生しました。\n" + ex.ToString());
				return 149958992;
			}


			return OFFICETOPDF_OK;
		}

		/// <summary>
		/// 変換中止処理
		/// </summary>
		/// <returns>true：成功、false：失敗</returns>
		public bool Cancel()
		{
			// クリティカルセクション開始
			lock (this.lockObjectIsConverting)
			{
				// Returns false when no conversion is running, so a Cancel issued before Convert
				// has no effect. Convert's start and AfterPrint both clear the flag again.
				if(isConverting)
				{
					isCancel = true;
					return true;
				}
			} // クリティカルセクション終了

			return false;
		}

		/// <summary>
		/// キャンセルされていたらtrueを返す
		/// </summary>
		/// <returns>true：中止実行済み、false：中止実行前</returns>
		private bool CheckCancel()
		{
			// クリティカルセクション開始
			lock (this.lockObjectIsConverting)
			{
				// Read under the same lock that Cancel writes under, so the polling loop sees a
				// cancel set from another thread.
				if(isCancel)
				{
					return true;
				}
			} // クリティカルセクション終了

			return false;
		}

		/// <summary>
		/// プリント中にアプリケーション異常が発生したらtrueを返す
		/// </summary>
		/// <returns>true：アプリケーション異常あり、false：アプリケーション異常なし</returns>
		private bool CheckPrintThreadStatus()
		{
			// クリティカルセクション開始
			lock (this.lockObjectIsConverting)
			{
				// Reported as a print failure by Convert's polling loop, which then stops with
				// 149958986.
				if(isPrintThreadStatus)
				{
					return true;
				}
			} // クリティカルセクション終了

			return false;
		}

		/// <summary>
		/// SkyPDFを使用するためのPropertyセット
		/// </summary>
		/// <returns>エラーコード</returns>
		private int SetSkyPDFSetting()
		{
			// Must run before printing, because the printer takes the output folder, file name,
			// resolution and paper size from the device mode copied at the end. prop.Init with the
			// printer name comes first, so the properties set after it apply to that printer.
			try
			{
				//SkyPDF ホットフォルダ起動設定
				prop.Init(printDriverNameSky);

				prop.SaveDialog = 0;			// プロパティダイアログ抑制
				prop.Preview = 0;				// ビューワ起動無効
				prop.Overwrite = 1;				// 既存ファイルの上書き
				prop.SetEmbedAll(1);			// 埋込みフォント使用

				// 出力先指定
				// 出力経路のフォルダの存在確認はしている為、ここではエラーチェックしていない。
				prop.SetOutputPath(outputPDFPath);

				// PDF名称指定
				prop.SetOutputFile(temporaryPDFFileName);

				//解像度を設定する(SkyPDFデフォルト設定では150が設定されている)
				if (isPrintQuality)
				{
					// 600 when IsPrintQuality was set to true, otherwise 300.
					prop.Resolution = PAGE_RESOLUTION;
				}
				else
				{
					prop.Resolution = DEFAULT_PAGE_RESOLUTION;
				}
				// SkyPDF 用紙サイズ指定(A4)
				SetSkyPDFPaperSize(DMPAPER_A4);


				// A4 portrait set just above is the default. ProceedPPT later overrides it with
				// the slide size and writes the device mode again, while the Word and Excel paths
				// leave it in place.
				int devMode = prop.Devmode;
				int result = PrinterUtil_ReplaceDeviceMode(devMode);
				if (result != 0)
				{
					logger.Error(string.Format("PrinterUtil_ReplaceDeviceMode Error : {0}", result));
					return 149958993;
				}
			}
			catch (Exception ex)
			{
				logger.Error(149958993,
				 "SetSkyPDFSetting",
				 "プリンターのデバイスモード設定時に異常が発生しました。\n" + ex.ToString());
				return 149958993;
			}

			return OFFICETOPDF_OK;
		}

		/// <summary>
		/// SkyPDF用紙サイズ設定メソッド(用紙Idで設定)
		/// </summary>
		/// <param name="paperSize">用紙サイズ</param>
		private void SetSkyPDFPaperSize(short paperSize)
		{
			//SkyPDF 用紙サイズ指定
			prop.SetPaperSize(
				paperSize,
				0,
				0,
				0,
				DMORIENTATION_VERT);

			// The printer sees a change to prop only after Devmode is written back, so each
			// paper-size setter replaces the device mode itself. Failures here are only logged and
			// do not stop the conversion.
			int devMode = prop.Devmode;
			int result = PrinterUtil_ReplaceDeviceMode(devMode);
			if (result != 0)
			{
				logger.Error(string.Format("PrinterUtil_ReplaceDeviceMode Error : {0}", result));
			}
		}

		/// <summary>
		/// SkyPDF用紙サイズ設定メソッド(用紙の横幅と高さで設定)
		/// </summary>
		/// <param name="width">横幅</param>
		/// <param name="height">高さ</param>
		private void SetSkyPDFPaperSize(short width, short height)
		{
			//SkyPDF 用紙サイズ指定
			if (width > height)
			{
				// The larger dimension always goes first, both are multiplied by 10, and portrait
				// is passed. For example, a 720 x 540 slide gives 7200 then 5400, and 540 x 720
				// gives the same call. Any dimension above 3276 exceeds short when multiplied and
				// wraps on the cast.
				prop.SetPaperSize(
					DMPAPER_USER,
					(short)(width * 10),
					(short)(height * 10),
					0,
					DMORIENTATION_VERT
				);
			}
			else
			{
				prop.SetPaperSize(
					DMPAPER_USER,
					(short)(height * 10),
					(short)(width * 10),
					0,
					DMORIENTATION_VERT
				);
			}

			int devMode = prop.Devmode;
			int result = PrinterUtil_ReplaceDeviceMode(devMode);
			if (result != 0)
			{
				logger.Error(string.Format("PrinterUtil_ReplaceDeviceMode Error : {0}", result));
			}
		}

		/// <summary>
		/// SkyPDF用紙サイズ設定メソッド(用紙の横幅・高さ・用紙の向きで設定)
		/// </summary>
		/// <param name="width">横幅</param>
		/// <param name="height">高さ</param>
		/// <param name="orientation">用紙の向き(1：縦, 2：横)</param>
		private void SetSkyPDFPaperSize(short width, short height, short orientation)
		{
			//用紙の向きをセットする
			prop.Orientation = orientation;
			// Orientation is set on prop before the size call, so the device mode written by that
			// call already carries it.
			SetSkyPDFPaperSize(width, height);
		}

		/// <summary>
		/// COMオブジェクトを解放する
		/// </summary>
		private void ReleaseObject(object releaseObject)
		{
			int releaseResult = 0;
			do
			{
				// Repeats until the wrapper's reported reference count reaches zero, fully
				// releasing it. The same object must not be used afterwards, which is why callers
				// set their fields to null.
				releaseResult = Marshal.ReleaseComObject(releaseObject);
			} while (releaseResult > 0);
		}

		/// <summary>
		/// 入力ファイルをPDFへ変換を行う。
		/// </summary>
		/// <param name="inFileName">入力ファイル名</param>
		private void ExecFile2Pdf(string inFileName)
		{
			try
			{
				// Branch order matters because matching is by substring. A path containing ".ppt"
				// anywhere goes to PowerPoint before the Word and Excel tests, and ".ppt" also
				// covers ".pptx" and ".pptm". In each branch, COMExceptions are logged and
				// rethrown for Convert to map. An InvalidCastException, such as the one the
				// Proceed methods throw for version "9.0", switches to the shell PrintTo path.
				if ((inFileName.ToLower().IndexOf(EXT_PPT) != -1) ||
					(inFileName.ToLower().IndexOf(EXT_PPTX) != -1) ||
					(inFileName.ToLower().IndexOf(EXT_PPTM) != -1))
				{
					try
					{
						try
						{
							ProceedPPT(inFileName);
						}
						catch (COMException cEx)
						{
							logger.Error(string.Format("COMException ErrorCode:{0}", cEx.ErrorCode));

							//Office未インストール時はCOMException (0x80040154)
							if (cEx.ErrorCode == -2147221164)
							{
								logger.Error(string.Format("Not install Microsoft PowerPoint.", cEx.ErrorCode));
								throw cEx;
							}
							//暗号化ファイル等で開けない場合
							if (cEx.ErrorCode == -2146823167 || cEx.ErrorCode == -2147467259 || cEx.ErrorCode == -2146827284)
							{
								logger.Error(string.Format("Cannot open PowerPoint file. Encrypted file?"));
								throw cEx;
							}
							else
							{
								logger.Error(string.Format("Cannot open PowerPoint file."));
								throw cEx;
							}
						}
						catch (InvalidCastException)
						{
							logger.Information(string.Format("Installed office version 2000."));
							try
							{
								//MicrosoftOffice2000/XP
								ProceedAnyFile(inFileName);
							}
							catch (Exception ex)
							{
								logger.Error("ProceedAnyFile Cannot Translate.");
								LogUtil.ExceptionLogError(logger, ex);
								throw ex;
							}
							finally
							{
								logger.Information("ProceedAnyFile End.");
							}
						}
					}
					finally
					{
						logger.Information("ProceedPPT End.");
					}
				}
				else if ((inFileName.ToLower().IndexOf(EXT_DOC) != -1) ||
						 (inFileName.ToLower().IndexOf(EXT_DOCX) != -1) ||
						 (inFileName.ToLower().IndexOf(EXT_DOCM) != -1))
				{
					try
					{
						try
						{
							ProceedDOC(inFileName);
						}
						catch (COMException cEx)
						{
							logger.Error(string.Format("COMException ErrorCode:{0}", cEx.ErrorCode));

							//Office未インストール時はCOMException (0x80040154)
							if (cEx.ErrorCode == -2147221164)
							{
								logger.Error(string.Format("Not install Microsoft Word.", cEx.ErrorCode));
								throw cEx;
							}
							//暗号化ファイル等で開けない場合
							if (cEx.ErrorCode == -2146823167 || cEx.ErrorCode == -2147467259 || cEx.ErrorCode == -2146827284)
							{
								logger.Error(string.Format("Cannot open Word file. Encrypted file?"));
								throw cEx;
							}
							else
							{
								logger.Error(string.Format("Cannot open Word file."));
								throw cEx;
							}
						}
						catch (InvalidCastException)
						{
							logger.Information(string.Format("Installed office version 2000."));

							try
							{
								//MicrosoftOffice2000/XP
								ProceedAnyFile(inFileName);
							}
							catch (Exception ex)
							{
								logger.Error("ProceedAnyFile Cannot Translate.");
								LogUtil.ExceptionLogError(logger, ex);
								throw ex;
							}
							finally
							{
								logger.Information("ProceedAnyFile End.");
							}
						}
					}
					finally
					{
						logger.Information("ProceedDOC End.");
					}
				}
				else if ((inFileName.ToLower().IndexOf(EXT_XLS) != -1) ||
						 (inFileName.ToLower().IndexOf(EXT_XLSX) != -1) ||
						 (inFileName.ToLower().IndexOf(EXT_XLSM) != -1))
				{
					try
					{
						ProceedXLS(inFileName);
					}
					catch (COMException cEx)
					{
						logger.Error(string.Format("COMException ErrorCode:{0}", cEx.ErrorCode));

						//Office未インストール時はCOMException (0x80040154)
						if (cEx.ErrorCode == -2147221164)
						{
							logger.Error(string.Format("Not install Microsoft Word.", cEx.ErrorCode));
							throw cEx;
						}
						//暗号化ファイル等で開けない場合
						if (cEx.ErrorCode == -2146823167 || cEx.ErrorCode == -2147467259 || cEx.ErrorCode == -2146827284)
						{
							logger.Error(string.Format("Cannot open Excel file. Encrypted file?"));
							throw cEx;
						}
						else
						{
							logger.Error(string.Format("Cannot open Excel file."));
							throw cEx;
						}
					}
					catch (InvalidCastException)
					{
						logger.Information(string.Format("Installed office version 2000."));

						try
						{
							//MicrosoftOffice2000/XP
							ProceedAnyFile(inFileName);
						}
						catch (Exception ex)
						{
							logger.Error("ProceedAnyFile Cannot Translate.");
							LogUtil.ExceptionLogError(logger, ex);
							throw ex;
						}
						finally
						{
							logger.Information("ProceedAnyFile End.");
						}
					}
					finally
					{
						logger.Information("ProceedXLS End.");
					}
				}
				else
				{
					// Unrecognised extension; Convert turns this into its generic conversion
					// failure code.
					throw new Exception();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// InvokeVerbスレッド処理
		/// </summary>
		/// <param name="fileName"></param>
		private void PrintThreadProc(object fileName)
		{
			// Runs on the STA thread started by ProceedAnyFile. It hands the file to its
			// registered application through the shell PrintTo verb, with the PDF printer as
			// argument, and returns as soon as that process has started, not when printing ends.
			logger.Information("I_PrintThreadProc");

			try
			{
				try
				{
					// スレッド引数のためObject型で受け取りstring型にキャスト
					string fname = (string)fileName;

					// PrintTo呼び出し
					ProcessStartInfo info = new ProcessStartInfo();
					info.FileName = fname;
					info.Verb = "PrintTo";
					info.Arguments = printDriverNameSkyDQ;
					info.UseShellExecute = true;

					// オブジェクトを参照し結果を受け取ることができます。
					printAnyFile = Process.Start(info);
				}
				catch (ThreadAbortException)
				{
					logger.Debug("ThreadAbortException");
					// ResetAbort lets this thread finish normally when AfterPrint aborts it while
					// Process.Start is still running.
					Thread.ResetAbort();
				}
				catch (Exception)
				{
					logger.Information("PrintThreadProc Exception");
					// Convert's polling loop reads this flag and ends the conversion with a
					// failure code instead of waiting for the timeout.
					isPrintThreadStatus = true;
				}
			}
			finally
			{
				logger.Information("O_PrintThreadProc");
			}
			
		}
		
		/// <summary>
		/// MS Officeを使用しないドキュメント変換処理
		/// </summary>
		/// <param name="inFileName">入力ファイル名</param>
		private void ProceedAnyFile(string inFileName)
		{
			try
			{
				logger.Information("I_ProceedAnyFile");

				// スレッド内で動かす
				ParameterizedThreadStart threadProceedEntry = new ParameterizedThreadStart(PrintThreadProc);
				// The method returns right after starting the thread, and Convert's polling loop
				// waits for the PDF. As a background thread it does not keep the process alive on
				// exit.
				threadProceedAnyFile = new Thread(threadProceedEntry);
				threadProceedAnyFile.IsBackground = true;
				
				// この宣言がないと印刷できない
				threadProceedAnyFile.SetApartmentState(ApartmentState.STA);
				threadProceedAnyFile.Name = "ProceedAnyFileThread";
				threadProceedAnyFile.Start(inFileName);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				logger.Information("O_ProceedAnyFile");
			}
		}

		/// <summary>
		/// PPTファイルへの変換を行う。
		/// </summary>
		/// <param name="inFileName">入力ファイル名</param>
		private void ProceedPPT(string inFileName)
		{
			// Creates a PowerPoint instance and opens the file read-only without a window. It then
			// sizes the paper to the slide, selects the PDF printer and prints every slide.
			try
			{
				try
				{
					// Office01.PowerPoint.ApplicationGetObject()使用時に
					// COMExceptionが発生した場合の対応としてCOMインスタンス生成の
					// 判断を自前で行わなければいけないHandmade
					pptApp = new PowerPoint.ApplicationClass();

					// PDFファイル作成は2003以降で出来る
					// 2003未満は途中で変換を止める。
					if (pptApp.Version.CompareTo("9.0") == 0)
					{
						// Treated like a cast failure so that ExecFile2Pdf sends the file to the
						// shell PrintTo path instead.
						throw new InvalidCastException("PowerPoint Version Invalid");
					}

					logger.Information(string.Format("Office PowerPoint Version : {0}", pptApp.Version));
				}
				catch (Exception err)
				{
					logger.Information("PowerPoint Object Create Error");

					if (pptApp != null)
					{
						// Releases the half-created instance and nulls the field, so AfterPrint
						// does not quit or release it a second time.
						ReleaseObject(pptApp);
						pptApp = null;
					}

					throw err;
				}

				object value = Missing.Value;
				MsoTriState missTriState = Microsoft.Office.Core.MsoTriState.msoFalse;

				// Microsoft Powerpointがバックグラウンドで起動する
				oPresentations = pptApp.Presentations;

				// ReadOnlyで開く
				oDataPresen = oPresentations.Open(inFileName, MsoTriState.msoTrue, missTriState, missTriState);

				// ページ設定用に設定を行う
				PowerPoint.PageSetup pptPS = oDataPresen.PageSetup;

				// Slide dimensions are floats truncated to short here before SetSkyPDFPaperSize
				// multiplies them by 10.
				short slideWidth = (short)pptPS.SlideWidth;
				short slideHeight = (short)pptPS.SlideHeight;

				// SkyPDFに設定値を渡す
				// PPTファイルの向きは横向きなので
				// SkyPDFの向きは横向きに設定する。
				SetSkyPDFPaperSize(slideWidth, slideHeight, DMORIENTATION_HORZ);

				// The page setup wrapper is released as soon as its dimensions have been read, so
				// it does not stay alive until PowerPoint quits.
				ReleaseObject(pptPS);
				pptPS = null;

				// スライド枚数
				int slideCount = oDataPresen.Slides.Count;

				// 2006/10/12 プリンタドライバ変更対応
				oDataPresen.PrintOptions.ActivePrinter = printDriverNameSky;

				// The arguments are From, To, PrintToFile, Copies and Collate. The output goes to
				// the ActivePrinter set just before.
				oDataPresen.PrintOut(0, slideCount, string.Empty, 1, missTriState);

				ReleaseObject(oDataPresen.Slides);

				// 2006/10/12 プリンタドライバ変更対応
				ReleaseObject(oDataPresen.PrintOptions);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// DOCファイルへの変換を行う。
		/// </summary>
		/// <param name="inFileName">入力ファイル名</param>
		/// <returns>ドキュメントのページ数</returns>
		private int ProceedDOC(string inFileName)
		{
			int pageCount = 0;
			try
			{
				object fileName = inFileName;
				try
				{
					// Word.Application.GetObject()メソッドを使用した場合の
					// COMExceptionへの対応HandMade
					docApp = new Word.ApplicationClass();

					// PDFを作成するには2003以上
					// 2003未満は途中で終了させる。
					if (docApp.Version.CompareTo("9.0") == 0)
					{
						// Same routing as in ProceedPPT: the cast exception sends the file to the
						// shell PrintTo path.
						throw new InvalidCastException("Word Version Invalid");
					}

					logger.Information(string.Format("Office Word Version : {0}", docApp.Version));

					// デフォルトプリンタを指定したプリンタに設定する
					object oWordBasic = docApp.WordBasic;
					object[] oParam = new object[2] { printDriverNameSky, 1 };	//第1引数に設定するデフォルトプリンタ名を、第2引数に1を設定
					string[] oParamName = new string[2] { "Printer", "DoNotSetAsSysDefault" };
					// Calls WordBasic FilePrintSetup through reflection with named parameters.
					// With DoNotSetAsSysDefault 1, Word prints to the PDF printer without changing
					// the system default printer.
					oWordBasic.GetType().InvokeMember("FilePrintSetup", BindingFlags.InvokeMethod, null, oWordBasic, oParam, null, null, oParamName);
				}
				catch (Exception err)
				{
					logger.Information("Word Object Create Error");
					if (docApp != null)
					{
						ReleaseObject(docApp);
						docApp = null;
					}
					// docApp is nulled after release, so AfterPrint does not call Quit on it
					// again.
					throw err;
				}

				object oMissing = System.Reflection.Missing.Value;

				object readOnly = true;
				// The third positional argument is ReadOnly; the rest are Missing, so Word uses
				// its defaults.
				oDataDoc = docApp.Documents.Open(
					ref fileName,
					ref oMissing,
					// ReadOnlyで開く
					ref readOnly,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing);

				// PDF化する前にページ数を取得しておく
				pageCount = oDataDoc.ComputeStatistics(
					Word.WdStatistic.wdStatisticPages, ref oMissing);

				// アウトライン、マスター文書表示のページを印刷できないため
				// 印刷レイアウトに変更する
				if ((oDataDoc.ActiveWindow.View.Type == Word.WdViewType.wdOutlineView) ||
					(oDataDoc.ActiveWindow.View.Type == Word.WdViewType.wdMasterView))
				{
					oDataDoc.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;
				}

				// All arguments are Missing, so the whole document goes to the printer selected
				// through FilePrintSetup.
				oDataDoc.PrintOut(
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing,
					ref oMissing);
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return pageCount;
		}

		/// <summary>
		/// XLSファイルへの変換を行う。
		/// </summary>
		/// <param name="inFileName">入力ファイル名</param>
		/// <returns>シートの枚数</returns>
		private int ProceedXLS(string inFileName)
		{
			int sheetCount = 0;

			// 現在のスレッドのCulture情報を保持しておく。
			Thread currentThread = Thread.CurrentThread;
			// The culture is saved here and restored in the finally, so the calling thread gets
			// its culture back even when Excel fails to start or open the file.
			CultureInfo keepCulture = currentThread.CurrentCulture;

			try
			{
				try
				{
					// Set before the Excel object is created, so every interop call in this method
					// runs under en-US.
					currentThread.CurrentCulture = new CultureInfo("en-US");

					// Excel.Application.GetObject()メソッドを使用した場合の
					// COMExceptionへの対応HandMade
					xlsApp = new Excel.ApplicationClass();

					// PDFを作成するには2003以上
					// 2003未満は途中で終了させる。
					if (xlsApp.Version.CompareTo("9.0") == 0)
					{
						throw new InvalidCastException("Excel Version Invalid");
					}

					logger.Information(string.Format("Office Excel Version : {0}", xlsApp.Version));
				}
				catch (Exception err)
				{
					logger.Information("Excel Object Create Error");
					if (xlsApp != null)
					{
						ReleaseObject(xlsApp);
						xlsApp = null;
					}
					throw err;
				}

				object missing = Missing.Value;

				// trueで読み込み専用
				object readOnly = true;

				// Excelが画面に表示されてもらっては困る
				xlsApp.Visible = false;

				// Kept in fields so AfterPrint can close the workbook and release both wrappers
				// even if printing fails.
				oWorkBooks = (Excel.Workbooks)xlsApp.Workbooks;
				oDataBook = (Excel.Workbook)oWorkBooks.Open(
					inFileName,
					missing,
					readOnly,
					missing,
					missing,
					missing,
					missing,
					missing,
					missing,
					missing,
					missing,
					missing,
					missing,
					missing,
					missing);
				Excel.Sheets sheets = oDataBook.Sheets;

				sheetCount = sheets.Count;

				short pageResolution = DEFAULT_PAGE_RESOLUTION;
				if (this.isPrintQuality)
				{
					pageResolution = PAGE_RESOLUTION;
				}

				// The Sheets collection is 1-based. Each chart or worksheet gets PrintQuality
				// indexes 1 and 2 set to the chosen resolution, and a failure is ignored per sheet
				// so one sheet cannot stop the print.
				for (int i = 1; i <= sheetCount; i++)
				{
					object sheet = sheets[i];

					if (sheet is Excel.Chart)
					{
						Excel.Chart chart = sheet as Excel.Chart;
						Excel.PageSetup chartPS = chart.PageSetup;

						try
						{
							// グラフ用の設定を行っている
							// 画質の高低をセットする。いきなりInt型を入れると処理にコケるためobjectではさむ処理
							chartPS.set_PrintQuality(1, pageResolution);
							chartPS.set_PrintQuality(2, pageResolution);
						}
						catch
						{
							//処理を続ける為何もしない
						}

						ReleaseObject(chartPS);
						ReleaseObject(chart);
					}
					else if (sheet is Excel.Worksheet)
					{
						Excel.Worksheet workSheet = sheet as Excel.Worksheet;
						Excel.PageSetup sheetPS = workSheet.PageSetup;

						try
						{
							// 画質の高低をセットする。いきなりInt型を入れると処理にコケるためobjectではさむ処理
							sheetPS.set_PrintQuality(1, pageResolution);
							sheetPS.set_PrintQuality(2, pageResolution);
						}
						catch
						{
							//処理を続ける為何もしない
						}

						ReleaseObject(sheetPS);
						ReleaseObject(workSheet);
					}

					// Each sheet's wrappers are released inside the loop, so no sheet reference
					// stays alive until Excel quits.
					ReleaseObject(sheet);
				}

				// 2006/10/12 プリンタドライバ変更対応
				oDataBook.PrintOut(missing, missing, missing, false, printDriverNameSky, missing, missing, missing);

				// Released after PrintOut, which sent the whole workbook, with Preview false, to
				// the PDF printer named as ActivePrinter.
				ReleaseObject(sheets);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// スレッドのCulture情報を元に戻す。
				currentThread.CurrentCulture = keepCulture;
			}

			return sheetCount;
		}

		/// <summary>
		/// 指定したファイルが存在した場合削除を行う。
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		private void DeleteFile(string fileName)
		{
			// An empty name means no PDF path was set for this run, so nothing is deleted and
			// nothing is logged.
			if (fileName.Length != 0)
			{
				// 指定されたファイル名が存在するかチェック
				if (System.IO.File.Exists(fileName))
				{
					// ファイルが作られてしまうため、しばらくリトライしつづける
					int loopCount = 0;
					// Up to deleteFileTimeout attempts 100 ms apart, about 10 s with the default
					// 100, because the printer may still hold the file. The loop stops at the
					// first delete that does not throw.
					for (loopCount = 0; loopCount < deleteFileTimeout; loopCount++)
					{
						// ファイルが存在していたら削除を行う。
						try
						{
							System.IO.File.Delete(fileName);

							// 削除した場合、ループを抜ける
						}
						catch
						{
							// 指定時間待機させる
							System.Threading.Thread.Sleep(100);

							continue;
						}
						break;
					}

					// 規定回数削除できなかったらログを出力する
					if (loopCount == deleteFileTimeout)
					{
						// loopCount reaches deleteFileTimeout only when every attempt threw; the
						// file is then left in place.
						logger.Information("Cannot Delete File");
						return;
					}
				}
				else
				{
					logger.Information("Not Exists File");
				}
			}
		}

		/// <summary>
		/// 変換処理が終わったら、生成したオブジェクトを削除する
		/// </summary>
		private void AfterPrint()
		{
			// Cleanup order is Word, Excel, PowerPoint, the PrintTo thread, the print process,
			// then the temporary PDF. If one step throws, the rest are skipped, but the finally
			// still clears the flags so the next Convert can start.
			logger.Information("I_AfterPrint");

			try
			{
				if (oDataDoc != null)
				{
					object oMissing = System.Reflection.Missing.Value;

					// 保存が必要な場合は1保存判定ダイアログ出てしまうので
					// SaveChangesにfalseを指定し、更新はしない
					object saveChanges = false;

					oDataDoc.Close(ref saveChanges, ref oMissing, ref oMissing);

					ReleaseObject(oDataDoc);
					oDataDoc = null;
				}

				// DOcファイルを開いていただける起動なら
				if (docApp != null)
				{
					logger.Information("Word Quit");

					object oMissing = System.Reflection.Missing.Value;
					object saveChanges = false;

					//openしている文書があっても閉じる
					docApp.Quit(ref saveChanges, ref oMissing, ref oMissing);

					ReleaseObject(docApp);
					docApp = null;
				}

				if (oDataBook != null)
				{
					object oMissing = System.Reflection.Missing.Value;

					oDataBook.Close(false, oMissing, oMissing);
					ReleaseObject(oDataBook);
					oDataBook = null;
				}

				if (oWorkBooks != null)
				{
					ReleaseObject(oWorkBooks);
					oWorkBooks = null;
				}

				if (xlsApp != null)
				{
					logger.Information("Excel Quit");

					xlsApp.Quit();
					xlsApp = null;
				}

				if (oDataPresen != null)
				{
					oDataPresen.Close();
					ReleaseObject(oDataPresen);
					oDataPresen = null;
				}

				if (oPresentations != null)
				{
					ReleaseObject(oPresentations);
					oPresentations = null;
				}

				if (pptApp != null)
				{
					// The open presentations are counted from a fresh collection. PowerPoint quits
					// only when none remain, so presentations opened elsewhere in the same
					// application are not closed.
					PowerPoint.Presentations presens = pptApp.Presentations;
					int presenCount = presens.Count;

					ReleaseObject(presens);

					//開いていたプレゼンテーションファイルがすべて閉じられてたらアプリケーションを終了させる
					if (presenCount == 0)
					{
						logger.Information("PowerPoint Quit");
						pptApp.Quit();
					}

					ReleaseObject(pptApp);
					pptApp = null;
				}
				if (threadProceedAnyFile != null)
				{
					try
					{
						if (threadProceedAnyFile.IsAlive)
						{
							logger.Debug("threadProceedAnyFile Abort");
							// PrintThreadProc catches the abort and calls ResetAbort, so the
							// thread ends quietly.
							threadProceedAnyFile.Abort();
						}
					}
					catch (Exception)
					{
					}
					finally
					{
						threadProceedAnyFile = null;
					}
				}
				if (printAnyFile != null)
				{
					try
					{
						// Processが参照できなくなっている場合がある
						if (!printAnyFile.HasExited)
						{
							logger.Debug("printAnyFile CloseMainWindow");
							// Asks the application started by PrintTo to close now that the PDF
							// has been taken or the wait has ended.
							printAnyFile.CloseMainWindow();
						}
					}
					catch (InvalidOperationException)
					{
						// pdf生成後に印刷ソフトを起動し再印刷を行うと、HasExitedは使用できないと怒られる。
						// 原因：すでにメインウィンドウが死んでいる様子。
					}
					finally
					{
						printAnyFile = null;
					}
				}
				logger.Information("Delete printOutPDFPath : " + printOutPDFPath);

				// Deletes the temporary PDF whether or not the conversion succeeded; the copy at
				// outFileName is not affected.
				DeleteFile(printOutPDFPath);
				printOutPDFPath = string.Empty;
			}
			finally
			{
				// クリティカルセクション開始
				lock (this.lockObjectIsConverting)
				{
					// 排他終了
					isConverting = false;
					// Both flags are cleared under the lock even when cleanup failed, which ends
					// the exclusive run begun in Convert.
					isCancel = false;
				} // クリティカルセクション終了

				logger.Information("O_AfterPrint");
			}
		}

	}
}
