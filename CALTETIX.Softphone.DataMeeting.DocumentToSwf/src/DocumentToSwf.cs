/*
 * Converts an Office, text or PDF document into one SWF file per page and reports progress through
 * the ConversionProcessCompleted event. Convert drives the run: ConvertInitialize checks the name
 * and prepares a temporary PDF path, ConvertPDFFile has OfficeToPDF write that PDF unless the
 * input already is one, and ConvertSWFFile counts the pages and calls ExecPdf2Swf, which runs
 * pdf2swf once per page. Only one conversion per instance may run at a time. isConverting,
 * isCancel and the OfficeToPDF End and Cancel calls share lockObjectIsConverting, so Cancel can be
 * called from another thread. Temporary PDF and DOC files are removed by OnExit whether the run
 * succeeds or fails, and failures surface as DocumentToSwfException with a DocumentToSwfErrorCode.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

using System.IO;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Rtc.RtcLoggingNet;
using System.Configuration;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard {
	/// <summary>
	/// 変換処理側のメインクラス
	/// </summary>
	public class DocumentToSwf {
		/// <summary>
		/// Combined with swfToolPath, and the result is checked for existence before each page is
		/// converted.
		/// </summary>
		private const string PDF2SWF = "pdf2swf.exe";
		/// <summary>
		/// CheckExtension matches these anywhere in the lowercased path, so ".doc" alone also
		/// accepts names such as "a.docx" or "a.docm".
		/// </summary>
		private readonly string[] canConvertExt = new string[] { EXT_DOC, ".xls", ".ppt", EXT_TXT, EXT_PDF, ".docx", ".xlsx", ".pptx", ".docm", ".xlsm", ".pptm" };
		private const string EXT_DOC = ".doc";
		private const string EXT_PDF = ".pdf";
		private const string EXT_TXT = ".txt";

		/// <summary>
		/// Stays empty when the registry key is absent; Path.Combine then yields the bare
		/// executable name, resolved relative to the current directory.
		/// </summary>
		private string swfToolPath = string.Empty;
		/// <summary>
		/// Opened under LocalMachine; its default (unnamed) value holds the pdf2swf folder.
		/// </summary>
		private string rKeyName = @"SOFTWARE\quiss.org\swftools\InstallPath";
		private const string PDF_OUTPUT_PATH = "PdfOutputPath";
		/// <summary>
		/// Used only when reading the PdfOutputPath setting throws; a missing setting selects the
		/// system temp folder instead.
		/// </summary>
		private readonly string DEFAULT_PDF_OUT_PATH = @".";
		private const string PDF_TIMEOUT = "PdfTimeOut";
		/// <summary>
		/// In seconds; multiplied by 1000 for WaitForExit, so the default allows 86,400,000 ms per
		/// pdf2swf page.
		/// </summary>
		private readonly int DEFAULT_PDF_TIMEOUT = 86400; // 1 Day
		private const string FILE_REGIST_MAX_PAGE_NUM = "FileRegistMaxPageNum";
		/// <summary>
		/// A configured value of 0 disables the page-count check in ConvertSWFFile.
		/// </summary>
		private readonly int DEFAULT_MAX_FILE_PAGE_NUM = 999;

		// アプリケーション設定
		private string pdfOutPath;				// PDF変換一時出力先
		/// <summary>
		/// Seconds, shared by OfficeToPDF.Init and the per-page pdf2swf wait.
		/// </summary>
		private int timeOut;					// 変換タイムアウト時間
		private int maxFilePageNum;				// ファイルページ最大値

		private readonly string EXT_SWF = ".swf";
		/// <summary>
		/// True from the lock in Convert until its finally block; while set, a second Convert is
		/// refused with AlreadyDone, and Cancel only has an effect while it is set.
		/// </summary>
		private bool isConverting = false;
		/// <summary>
		/// Set by Cancel and polled by CheckCancel before each page; cleared both when Convert
		/// starts and when it ends.
		/// </summary>
		private bool isCancel = false;
		/// <summary>
		/// The file OfficeToPDF reads: the input itself, or the temporary .doc copy for text input.
		/// </summary>
		private string convertFileName = string.Empty;
		/// <summary>
		/// Empty unless the input was text; OnExit deletes the file and clears the field.
		/// </summary>
		private string outDocFileName = string.Empty;
		/// <summary>
		/// Random temporary PDF path; both the OfficeToPDF output and the pdf2swf source.
		/// </summary>
		private string outPdfFileName = string.Empty;
		private object lockObjectIsConverting = new object();
		
		/// <summary>
		/// Attempts 100 ms apart, so DeleteFile gives up after about 10 seconds.
		/// </summary>
		private int deleteFileTimeout = 100;

		/// <summary>
		/// One instance reused across conversions: Init before each Convert, End in
		/// ConvertPDFFile's finally.
		/// </summary>
		OfficeToPDF officeToPDF = new OfficeToPDF();

		private LoggingNet logger;
		
        /// <summary>
        /// Copied into officeToPDF.IsPrintQuality after each Init.
        /// </summary>
        private bool isPrintQuality = false;
		#region プロパティ定義
		/// <summary>
		/// PrintQuality 設定値
		/// </summary>
		public bool IsPrintQuality
		{
			// Write-only; takes effect at the next conversion of a non-PDF input.
			set { isPrintQuality = value; }
		}
		#endregion

		#region コンストラクタ定義
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DocumentToSwf() {
			// Runs before logger is assigned, so GetConfiguration must not log.
			GetConfiguration();
			logger = LogUtil.CreateGuiLogInstance("DataMeeting");
			logger.SetfunctionName("DocumentToSwf");
			logger.SetfileName("DocumentToSwf.cs");
		}


		/// <summary>
		/// Configuration(Registry)取得
		/// </summary>
		private void GetConfiguration() {
			// Registry情報取得
			using (RegistryKey regk = Registry.LocalMachine.OpenSubKey(rKeyName)) {
				if (regk != null) {
					// A missing default value yields null, normalised to empty.
					swfToolPath = (string)regk.GetValue(string.Empty) ?? string.Empty;
				}
			}

			// AppConfig設定情報取得
			try {
				string pdfTimeOut = ConfigurationManager.AppSettings[PDF_TIMEOUT];
				if (pdfTimeOut == null) {
					timeOut = DEFAULT_PDF_TIMEOUT;
				} else {
					// Parsed as decimal, e.g. "600" gives 600 s, waited as 600,000 ms. Non-numeric
					// or out-of-range text throws and the catch restores 86400.
					timeOut = System.Convert.ToInt32(pdfTimeOut, 10);
				}
			} catch (Exception) {
				timeOut = DEFAULT_PDF_TIMEOUT;
			}

			try {
				String fileRegMaxPageNum = ConfigurationManager.AppSettings[FILE_REGIST_MAX_PAGE_NUM];
				if (fileRegMaxPageNum == null) {
					maxFilePageNum = DEFAULT_MAX_FILE_PAGE_NUM;
				} else {
					// "0" turns the page limit off; unparsable text falls back to 999.
					maxFilePageNum = System.Convert.ToInt32(fileRegMaxPageNum, 10);
				}
			} catch (Exception) {
				maxFilePageNum = DEFAULT_MAX_FILE_PAGE_NUM;
			}

			try {
				pdfOutPath = ConfigurationManager.AppSettings[PDF_OUTPUT_PATH];
				if (pdfOutPath == null) {
					// A missing key selects the system temp folder.
					pdfOutPath = Path.GetTempPath();
				}
			} catch (Exception) {
				pdfOutPath = DEFAULT_PDF_OUT_PATH;
			}
		}
		#endregion

		#region 独自イベント定義
		/// <summary>
		/// 文書変換処理完了を通知するイベントハンドラをここに指定する
		/// </summary>
		public event EventHandler<DocumentToSwfEventArgs> ConversionProcessCompleted;
		#endregion

		#region 拡張子確認
		/// <summary>
		/// 指定された拡張子が変換可能かをチェックする
		/// </summary>
		/// <param name="inFileName"></param>
		private void CheckExtension(string inFileName) {
			// 拡張子が変換可能かのチェック
			bool isOk = false;
			foreach (string ext in canConvertExt) {
				// Substring test, not a suffix test: any listed extension appearing anywhere in
				// the path passes.
				if (inFileName.ToLower().IndexOf(ext) != -1) {
					isOk = true;
					break;
				}
			}
			if (!isOk) {
				// Code None, so callers receive only the message.
				throw new DocumentToSwfException("Not supported file", DocumentToSwfException.DocumentToSwfErrorCode.None);
			}
		}
		#endregion

		#region pdf2swf変換
		/// <summary>
		/// PDFファイルをSWFに変換する
		/// </summary>
		/// <param name="pdfFileName"></param>
		/// <param name="outFolderName"></param>
		/// <param name="allPageNum"></param>
		/// <returns></returns>
		private string[] ExecPdf2Swf(string pdfFileName, string outFolderName, int allPageNum) {
			logger.Information(String.Format("I_ExecPdf2Swf (pdfFileName:{0})(outFolderName:{1})(allPageNum:{2})", pdfFileName, outFolderName, allPageNum));
			// Slots for pages not yet reached stay null; File.Exists(null) returns false, so the
			// cleanup loop skips them.
			string[] outFileName = new string[allPageNum];

			// pdf2swf PDF to SWF file
			try {
				// pdf2swf pages and output names are 1-based: i = 2 writes page 3 to
				// "{outFolderName}\3.swf".
				for (int i = 0; i < allPageNum; i++) {
					// キャンセル確認
					CheckCancel();

					// CheckCancel, called just before this, throws ConversionCancel at a page
					// boundary; the outer catch then deletes pages already written.
					ProcessStartInfo process = new ProcessStartInfo();
					process.FileName = Path.Combine(swfToolPath, PDF2SWF);
					// Checked inside the loop, so a missing tool throws SwfToolsInvalid before the
					// first page is written.
					if (!File.Exists(process.FileName)) {
						throw new DocumentToSwfException("SwfTools Invalid", DocumentToSwfException.DocumentToSwfErrorCode.SwfToolsInvalid);
					}
					process.UseShellExecute = false;
					process.CreateNoWindow = true;
					process.WindowStyle = ProcessWindowStyle.Normal;
					outFileName[i] = Path.Combine(outFolderName, (i + 1).ToString() + EXT_SWF);
					// Removes a leftover from an earlier run so the existence check below reflects
					// only this run.
					if (File.Exists(outFileName[i])) {
						File.Delete(outFileName[i]);
					}
					// Paths are quoted so folders with spaces survive; e.g. page 2 becomes
					// --pages=2.
					var pagesArg = String.Format("\"{0}\" \"{1}\" --pages={2}", pdfFileName, outFileName[i], (i + 1));
					process.Arguments = pagesArg;
					Process prc = null;
					try {
						logger.Debug(String.Format("pdf2swf.exe Create({0})", pagesArg));
						prc = Process.Start(process);
						logger.Debug(String.Format("pdf2swf done."));

						// タイムアウト時間まで処理待ち
						bool isExited = prc.WaitForExit(timeOut * 1000);
						// A timed-out process is killed before throwing SwfConversionTimeout.
						if (!isExited) {
							logger.Error(String.Format("pdf2swf timeout ({0}msec)",timeOut * 1000));
							// タイムアウトになったが、プロセスは生存しているので明示的に殺す
							prc.Kill();
							throw new DocumentToSwfException("Convert(SecondStep) Timeout", DocumentToSwfException.DocumentToSwfErrorCode.SwfConversionTimeout);
						}
					} catch (System.InvalidOperationException ivoex) {
						// Logged, then the process is killed, and execution continues to the
						// existence check.
						LogUtil.ExceptionLogError(logger, ivoex);
						prc.Kill();
					} catch (System.ArgumentException aex) {
						LogUtil.ExceptionLogError(logger, aex);
						prc.Kill();
					}

					// A page counts only if its file exists; otherwise IOError ends the loop.
					if (!File.Exists(outFileName[i])) {
						throw new DocumentToSwfException(string.Format("Cannot Create File({0})", outFileName[i]), DocumentToSwfException.DocumentToSwfErrorCode.IOError);
					}

					// One event per page, carrying (allPageNum, i + 1): a 3-page PDF reports
					// (3,1), (3,2) and (3,3).
					if( ConversionProcessCompleted != null ) {
						ConversionProcessCompleted(
							this,
							new DocumentToSwfEventArgs(
								DocumentToSwfEventArgs.DocumentToSwfStatus.SwfPageFileWritten,
								allPageNum,
								i + 1)
							);
					}
				}
			} catch (Exception ex) {
				// つくりかけのファイルが出来ていたら消す
				foreach (string s in outFileName) {
					// Deletes every page produced in this call, finished ones included, so callers
					// never receive a partial set.
					if (File.Exists(s)) {
						File.Delete(s);
					}
				}
				throw ex;
			}
			logger.Information(String.Format("O_ExecPdf2Swf"));

			// With allPageNum 0 the loop never runs and an empty array comes back; Convert treats
			// that as failure.
			return outFileName;
		}
		#endregion

		#region 処理終了
		/// <summary>
		/// 処理終了
		/// </summary>
		private void OnExit() {
			// Clearing the fields makes a repeated call a no-op. This matters because
			// ConvertSWFFile's error paths and Convert's finally both call it.
			DeleteFile(outPdfFileName);
			outPdfFileName = string.Empty;

			DeleteFile(outDocFileName);
			outDocFileName = string.Empty;
		}
		#endregion

		#region ファイル削除処理
		/// <summary>
		/// ファイルを削除する
		/// </summary>
		/// <param name="fileName"></param>
		private void DeleteFile(string fileName) {
			// Empty means no file was created for this slot, such as the .doc path for non-text
			// input.
			if (fileName.Length == 0) {
				return;
			}
			if (!System.IO.File.Exists(fileName)) {
				logger.Information(String.Format("Not Exists File"));
				return;
			}
			System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
			// File.Delete refuses read-only files, so the flag is cleared first.
			if (fi.IsReadOnly) {
				System.IO.FileAttributes fatr = fi.Attributes;
				fatr &= ~System.IO.FileAttributes.ReadOnly;
				System.IO.File.SetAttributes(fileName, fatr);
			}
			// 削除できるまで繰り返す
			int n = 0;
			// Any exception, such as a file still held open, triggers another attempt after 100
			// ms.
			for (n = 0; n < deleteFileTimeout; n++) {
				try {
					System.IO.File.Delete(fileName);
				} catch {
					System.Threading.Thread.Sleep(100);
					continue;
				}
				break;
			}
			// After all attempts fail, this only logs; the caller is not told.
			if (n == deleteFileTimeout) {
				logger.Information(String.Format("Cannot Delete File"));
				return;
			}
		}
		#endregion

		#region PDF変換処理
		/// <summary>
		/// ファイルをPDFに変換する
		/// </summary>
		private void ConvertPDFFile() {
			int res = 0;

			logger.Information("I_ConvertPDFFile");

			try {
				if (ConversionProcessCompleted != null) {
					// Sent with pages 0 and 0, since the page count is not known until the PDF
					// exists.
					ConversionProcessCompleted(
						this,
						new DocumentToSwfEventArgs(
							DocumentToSwfEventArgs.DocumentToSwfStatus.PdfConversionStarted,
							0, 0));
				}

				logger.Debug(String.Format("try Lock Object 01"));
				// The lock body is empty, so this only waits for any thread currently holding the
				// lock.
				lock (lockObjectIsConverting) {
					logger.Debug(String.Format("Lock Object 01"));
				}
				logger.Debug(String.Format("Unlock Object 01"));

				// ファイルをPDFファイルに変換
				logger.Debug(String.Format("OfficeToPDF Init"));
				// Returns a DocumentToOfficeDefines code; only NO_ERROR lets the conversion go on.
				res = officeToPDF.Init(
					pdfOutPath,													// 一時出力先フォルダ
					timeOut														// 変換タイムアウト時間
				);

				// 印刷品質
				officeToPDF.IsPrintQuality = isPrintQuality;

				// Anything not listed here, including codes the Init path might add later, becomes
				// Unknown.
				switch (res) {
					case DocumentToOfficeDefines.NO_ERROR:				// OK
						break;
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_INIT_DIRNOTFOUND:
						throw new DocumentToSwfException(string.Format("DirNotFound:{0}", pdfOutPath), DocumentToSwfException.DocumentToSwfErrorCode.IOError);
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_INIT_SKYPDF_INIT:
						throw new DocumentToSwfException("SkyPDF Invalid", DocumentToSwfException.DocumentToSwfErrorCode.SkyPDFInvalid);
				// GetPrinterMode  失敗時はException 
				case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_INIT_GETPRINTERMODE:
						throw new DocumentToSwfException("Cannot GETPRINTERMODE", DocumentToSwfException.DocumentToSwfErrorCode.IOError);
				// SetPrinterMode  失敗時はException 
				case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_INIT_SETPRINTERMODE:
						throw new DocumentToSwfException("Cannot SETPRINTERMODE", DocumentToSwfException.DocumentToSwfErrorCode.IOError);
					default:
						throw new DocumentToSwfException("OTP Unknown Error", DocumentToSwfException.DocumentToSwfErrorCode.Unknown);
				}

				// ファイル変換
				logger.Information(String.Format("OfficeToPDF Convert"));
				// Writes to outPdfFileName, with option value 0.
				res = officeToPDF.Convert(
						convertFileName,						// 入力ファイル名
						outPdfFileName,							// 出力ファイル名
						0												// 変換オプション
					 );
				// An officeToPDF.Cancel issued by Cancel comes back here as CONVERT_CANCEL and
				// becomes ConversionCancel.
				switch (res) {
					case DocumentToOfficeDefines.NO_ERROR:      // PDF変換処理成功
						// PDF文書の変換完了を通知
						if( ConversionProcessCompleted != null ) {
							ConversionProcessCompleted(
							this, 
							new DocumentToSwfEventArgs(DocumentToSwfEventArgs.DocumentToSwfStatus.PdfConversionCompleted, 
							0, 0));
						}
					break;
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_CANCEL:
					throw new DocumentToSwfException("Conversion Canceled", DocumentToSwfException.DocumentToSwfErrorCode.ConversionCancel);
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_CONVERTTIMEOUT:
					throw new DocumentToSwfException("Convert(FirstStep) Timeout", DocumentToSwfException.DocumentToSwfErrorCode.PdfConversionTimeout);
					// ファイルなし
					// ダイレクトにPDFを入力した場合はここにはこない
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_NOARGS:
					// These path, argument and copy codes all map to IOError with an empty
					// message.
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_FILENOTFOUND:
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_DIRNOTFOUND:
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_DIRNOTEXIST:
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_DIRSECURITYERROR:
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_FILECOPY:
					throw new DocumentToSwfException("", DocumentToSwfException.DocumentToSwfErrorCode.IOError);
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_GETDEFAULTPRINTER:
						throw new DocumentToSwfException("Cannot GETDEFAULTPRINTER", DocumentToSwfException.DocumentToSwfErrorCode.IOError);
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_SETDEFAULTPRINTER:
						throw new DocumentToSwfException("Cannot SETDEFAULTPRINTER", DocumentToSwfException.DocumentToSwfErrorCode.IOError);
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_INIT_SETPRINTERMODE:
						throw new DocumentToSwfException("Cannot SETPRINTERMODE", DocumentToSwfException.DocumentToSwfErrorCode.IOError);
					// プリントキューイング待機タイムアウト
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_PRINTJOBTIMEOUT:
						throw new DocumentToSwfException("Cannot PRINTJOBTIMEOUT", DocumentToSwfException.DocumentToSwfErrorCode.IOError);
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_CONVERTFAILURE:
						throw new DocumentToSwfException("Office or Related Application Invalid", DocumentToSwfException.DocumentToSwfErrorCode.OfficeInvalid);
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_NOT_INSTALL_OFFICE:
						throw new DocumentToSwfException("Microsoft Office Not Installed", DocumentToSwfException.DocumentToSwfErrorCode.OfficeInvalid);
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_FILE_OPEN_ERROR:
						throw new DocumentToSwfException("File Open Error", DocumentToSwfException.DocumentToSwfErrorCode.IOError);

					// 未知のエラーです
					case DocumentToOfficeDefines.DOC_MANAGE_GENERAL_DATA_CONVERT_UNKNOWN:
					// The explicit UNKNOWN code and any unlisted code share the same exception.
					default:
						throw new DocumentToSwfException("Convert(FirstStep) Error", DocumentToSwfException.DocumentToSwfErrorCode.Unknown);
				}
			} catch (Exception ex) {
				throw ex;
			} finally {
				logger.Information("OfficeToPDF End");
				logger.Debug(String.Format("try Lock Object 02"));
				// End runs under the lock, so it cannot interleave with Cancel's
				// officeToPDF.Cancel call. It runs after success and failure alike.
				lock (lockObjectIsConverting) {
					logger.Debug(String.Format("Lock Object 02"));
					if (officeToPDF != null) {
						officeToPDF.End();
					}
				}
				logger.Debug(String.Format("Unlock Object 02"));
				logger.Information("O_ConvertPDFFile");
			}
		}
		#endregion

		#region SWF変換
		/// <summary>
		/// 指定PDFファイルをSWFファイルに変換する
		/// </summary>
		/// <param name="swfOutPath">SWF出力先</param>
		/// <returns>生成されたSWFのパス一覧</returns>
		private string[] ConvertSWFFile(string swfOutPath) {
			logger.Information("I_ConvertSWFFile");
			int pageNum = 0;

			SkyPDFFileLibLib.PDFFileClass sky = null;

			// skyPDFでページ数取得
			try {
				// Reads the page count from the PDF made by step one, or copied there for PDF
				// input.
				sky = new SkyPDFFileLibLib.PDFFileClass();
				sky.Open(outPdfFileName);
				pageNum = sky.PDFinfoPage;
			} catch (COMException) {
				//オブジェクトの定義に失敗
				OnExit();
				// Only COMException is mapped here. OnExit removes the temporary files before the
				// throw.
				throw new DocumentToSwfException("SkyPDF Invalid", DocumentToSwfException.DocumentToSwfErrorCode.SkyPDFInvalid);
			} finally {
				if (sky != null) {
					// Closed in finally even when reading the page count failed.
					sky.Close();
				}
				sky = null;
			}

			logger.Information(String.Format("Document PageNum : {0}", pageNum));
			// ページ数が上限を超えているか
			if ((maxFilePageNum != 0) && (pageNum > maxFilePageNum)) {
				OnExit();
				throw new DocumentToSwfException("The number of pages exceeds the upper bound.", DocumentToSwfException.DocumentToSwfErrorCode.PageSizeInvalid, maxFilePageNum);
			}

			// 指定したPDFファイルをSWFファイルに変換する
			string[] swfOutFiles = ExecPdf2Swf(outPdfFileName, swfOutPath, pageNum);

			return swfOutFiles;
		}
		#endregion

		#region 変換初期化処理
		/// <summary>
		/// 変換初期化処理
		/// </summary>
		/// <param name="inFileName"></param>
		private void ConvertInitialize(string inFileName) {
			logger.Information("I_ConvertInitialize");
			// ファイル拡張子確認
			try {
				// Logged here and rethrown; Convert logs it again.
				CheckExtension(inFileName);
			} catch(Exception e){
				LogUtil.ExceptionLogError(logger, e);
				throw e;
			}
			logger.Information("CheckExtension OK");

			// ファイルのカレントディレクトリのみ対応する（事前段階でUIでチェックしていること）
			outDocFileName = string.Empty;
			// Reset on every call so OnExit never deletes a previous run's paths.
			outPdfFileName = string.Empty;
			string inOnlyFileName = Path.GetFileNameWithoutExtension(inFileName);
			string inExt = Path.GetExtension(inFileName).ToLower();
			string inPath = Path.GetDirectoryName(inFileName);
			// The random name keeps its own dot, e.g. "ab12cd34.e5f" becomes "ab12cd34.e5f.pdf",
			// so concurrent instances in the same folder don't share a file.
			outPdfFileName = Path.Combine(pdfOutPath, Path.GetRandomFileName() + EXT_PDF);
			logger.Information(String.Format("outPdfFileName:{0}", outPdfFileName));

			// PDFファイルが存在したら削除
			if (File.Exists(outPdfFileName)) {
				// Needed because File.Copy for PDF input below does not overwrite.
				DeleteFile(outPdfFileName);
			}
			convertFileName = inFileName;
			// Exact extension comparison, unlike CheckExtension: "notes.txt" takes this branch,
			// "report.docx" takes neither.
			if (inExt == EXT_TXT) {
				// テキストファイルの場合、PDF変換では、ほぼ画像化され、文書化されないため
				// あらかじめDOCに変換してからPDFに変換する
				outDocFileName = Path.Combine(pdfOutPath, inOnlyFileName + EXT_DOC);
				// Builds the copy from the input's base name, e.g. "notes.txt" becomes
				// "{temp}\notes.doc". Copy failures are swallowed, and convertFileName still
				// switches to that path, so OfficeToPDF may be pointed at a file that does not
				// exist.
				try {
					// DOCファイルが存在したら削除
					if (File.Exists(outDocFileName)) {
						DeleteFile(outDocFileName);
					}
					// TXT->DOCにコピー
					File.Copy(inFileName, outDocFileName, true);
				}  catch (UnauthorizedAccessException) {
				} catch (ArgumentException) {
				} catch (System.IO.PathTooLongException) {
				} catch (System.IO.DirectoryNotFoundException) {
				} catch (System.IO.FileNotFoundException) {
				} catch (System.IO.IOException) {
				} catch (NotSupportedException ) {
				}
				// 変換対象ファイルを確認
				convertFileName = outDocFileName;
			} else if (inExt == EXT_PDF) {
				// PDFファイルも若干画像化される場合があるので、その対策
				// テンポラリ領域にコピーする
				File.Copy(inFileName, outPdfFileName);
			}
			logger.Information(String.Format("convertFileName:{0}", convertFileName));

			logger.Information("O_ConvertInitialize");
		}
		#endregion

		#region 処理中断指令確認処理
		/// <summary>
		/// 処理中にキャンセルされていないかを確認する
		/// </summary>
		private void CheckCancel() {
			// キャンセル確認
			logger.Debug(String.Format("try Lock Object 03"));
			// Reads isCancel under the same lock Cancel writes it under.
			lock (lockObjectIsConverting) {
				logger.Debug(String.Format("Lock Object 03"));
				if (isCancel) {
					throw new DocumentToSwfException("Conversion Canceled", DocumentToSwfException.DocumentToSwfErrorCode.ConversionCancel);
				}
			}
			logger.Debug(String.Format("Unlock Object 03"));
		}
		#endregion

		#region 公開メソッド
		#region 変換処理
		/// <summary>
		/// 変換処理
		/// </summary>
		/// <param name="inFileName">変換対象ファイルパス</param>
		/// <param name="swfOutPath">SWF出力先</param>
		/// <returns>生成されたSWFのパス一覧</returns>
		public string[] Convert(string inFileName, string swfOutPath) {
			logger.Information(String.Format("I_Convert (inFileName:{0})(swfOutPath:{1})", inFileName, swfOutPath));
			// Starts empty so the finally loop and the length check below work when a step throws
			// or the thread aborts.
			string[] swfOutFiles = new string[0];

			// 出力先フォルダ
			pdfOutPath = Path.GetTempPath(); //変換先フォルダをテンポラリフォルダに変更
			
			// 排他制御
			logger.Debug(String.Format("try Lock Object 04"));
			// Check and set happen under one lock, so two threads cannot both start a conversion.
			lock (lockObjectIsConverting) {
				logger.Debug(String.Format("Lock Object 04"));
				if (isConverting) {
					logger.Debug(String.Format("Unlock Object 04"));
					// Thrown before the try, so the finally block does not run and the flags of
					// the conversion already running are left untouched.
					throw new DocumentToSwfException("already done", DocumentToSwfException.DocumentToSwfErrorCode.AlreadyDone);
				}
				isConverting = true;
				isCancel = false;
			}
			logger.Debug(String.Format("Unlock Object 04"));

			try {
				// ファイル拡張子確認, PDF文書存在チェック, 
				ConvertInitialize(inFileName);

				// PDF input was already copied to outPdfFileName, so the Office step and its
				// PdfConversion events are skipped.
				if ( Path.GetExtension(inFileName).ToLower() != EXT_PDF) {
					// ファイルのPDF化
					ConvertPDFFile();
				}
				// イベントハンドラでSWF変換開始を通知
				if (ConversionProcessCompleted != null) {
					ConversionProcessCompleted(
						this,
						new DocumentToSwfEventArgs(
							DocumentToSwfEventArgs.DocumentToSwfStatus.SwfConversionStarted,
							0, 0));
				}

				swfOutFiles = ConvertSWFFile(swfOutPath);
			} catch( ThreadAbortException ) {
				// Logged without rethrowing here; swfOutFiles stays empty.
				logger.Information("DocumentToSwf Stop ThreadAbortException");
			} catch (Exception e) {
				LogUtil.ExceptionLogError(logger, e);
				throw e;
			} finally {
				// Temporary PDF and DOC files are removed on every exit path; the SWF files stay.
				OnExit();
				foreach (string outs in swfOutFiles) {
					logger.Information(String.Format("outSwfFileName:{0}", outs));
				}
				logger.Information("O_Convert");
				// 排他制御
				logger.Debug(String.Format("try Lock Object 05"));
				lock (lockObjectIsConverting) {
					logger.Debug(String.Format("Lock Object 05"));
					// Cleared even on failure, so the instance accepts the next Convert. A Cancel
					// arriving after this point returns false.
					isConverting = false;
					isCancel = false;
				}
				logger.Debug(String.Format("Unlock Object 05"));
			}

			// 変換後のSWFファイルが１つもない場合は異常終了扱い
			if (swfOutFiles.Length == 0) {
				// Reached after a thread abort, or when the PDF reported 0 pages.
				throw new DocumentToSwfException("Cannot Create SwfFiles", DocumentToSwfException.DocumentToSwfErrorCode.None);
			}

			// SWF変換完了通知
			if( ConversionProcessCompleted != null ) {
				// Raised after the flags are cleared, so a handler may start another Convert on
				// this instance.
				ConversionProcessCompleted(
					this,
					new DocumentToSwfEventArgs(
						DocumentToSwfEventArgs.DocumentToSwfStatus.SwfConversionCompleted,
						0, 0));
			}

			return swfOutFiles;
		}
		#endregion

		#region 取消処理
		/// <summary>
		/// 最新の処理を取り消す
		/// </summary>
		/// <returns>true:取消可能, false:取消不可</returns>
		public bool Cancel() {
			logger.Debug(String.Format("try Lock Object 06"));
			lock (lockObjectIsConverting) {
				logger.Debug(String.Format("Lock Object 06"));
				// When idle, this returns false and nothing is queued, since isCancel is also
				// reset when Convert starts.
				if (isConverting) {
					isCancel = true;
					if (officeToPDF != null) {
						// Interrupts the Office step directly. The pdf2swf step only notices the
						// flag at the next page boundary, and a pdf2swf process already running is
						// not stopped.
						officeToPDF.Cancel();
					}
					logger.Debug(String.Format("Unlock Object 06"));
					return true;
				}
			}
			logger.Debug(String.Format("Unlock Object 06"));
			return false;
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// 文書変換独自例外クラス
	/// </summary>
	public class DocumentToSwfException : System.ApplicationException
	{
		/// <summary>
		/// エラーコード
		/// </summary>
		public DocumentToSwfErrorCode ErrorCode;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DocumentToSwfException() { ErrorCode = DocumentToSwfErrorCode.None; }
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="message"></param>
		public DocumentToSwfException( string message ) : base( message ) { ErrorCode = DocumentToSwfErrorCode.None; }
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="message"></param>
		/// <param name="inner"></param>
		public DocumentToSwfException( string message, Exception inner ) : base( message, inner ) { ErrorCode = DocumentToSwfErrorCode.None; }
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="dtse"></param>
		public DocumentToSwfException( DocumentToSwfErrorCode dtse ) { ErrorCode = dtse; }
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="message"></param>
		/// <param name="dtse"></param>
		public DocumentToSwfException( string message, DocumentToSwfErrorCode dtse ) :base( message ) { ErrorCode = dtse; }
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="message"></param>
		/// <param name="inner"></param>
		/// <param name="dtse"></param>
		public DocumentToSwfException( string message, Exception inner, DocumentToSwfErrorCode dtse ) : base( message, inner) { ErrorCode = dtse; }
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="message"></param>
		/// <param name="dtse"></param>
		/// <param name="errorInfo"></param>
		public DocumentToSwfException(string message, DocumentToSwfErrorCode dtse, object errorInfo) : base(message) {
			ErrorCode = dtse;
			// Set only by this constructor; ConvertSWFFile passes the page limit here for
			// PageSizeInvalid.
			ErrorInfo = errorInfo;
		}

		/// <summary>
		/// エラーコード
		/// </summary>
		public enum DocumentToSwfErrorCode {
			/// <summary>
			/// 未指定、未定義、コンストラクタのメッセージのみを通知
			/// </summary>
			None,
			/// <summary>
			/// PDF変換処理のタイムアウト
			/// </summary>
			PdfConversionTimeout,
			/// <summary>
			/// SWF変換処理のタイムアウト
			/// </summary>
			SwfConversionTimeout,
			/// <summary>
			/// Officeが正しくインストールされていない
			/// </summary>
			OfficeInvalid,
			/// <summary>
			/// SkyPDFが正しくインストールされていない
			/// </summary>
			SkyPDFInvalid,
			/// <summary>
			/// SwfToolsが正しくインストールされていない
			/// </summary>
			SwfToolsInvalid,
			/// <summary>
			/// ファイルの読み書きエラー
			/// </summary>
			IOError,
			/// <summary>
			/// 既に変換処理が実行中
			/// </summary>
			AlreadyDone,
			/// <summary>
			/// 変換処理がCancelされた
			/// </summary>
			ConversionCancel,
			/// <summary>
			/// PDF変換された文書のページ数が上限を超えている
			/// </summary>
			PageSizeInvalid,
			/// <summary>
			/// 分類できないエラー
			/// </summary>
			Unknown
		}
		/// <summary>
		/// エラー時の付加情報
		/// </summary>
		/// <remarks>
		/// PageSizeInvalidのときは設定されているページ数が格納される
		/// </remarks>
		public object ErrorInfo;
	}

	/// <summary>
	/// 変換処理通知情報クラス
	/// </summary>
	public class DocumentToSwfEventArgs : System.EventArgs {
		/// <summary>
		/// 処理状態
		/// </summary>
		public DocumentToSwfStatus Status;
		/// <summary>
		/// 総ページ数
		/// </summary>
		public int TotalPage;
		/// <summary>
		/// 変換完了したページ数
		/// </summary>
		public int TargetPage;

		/// <summary>
		/// 処理状態列挙定義
		/// </summary>
		public enum DocumentToSwfStatus {
			/// <summary>
			/// 未定義の値
			/// </summary>
			None,
			/// <summary>
			/// PDF変換開始
			/// </summary>
			PdfConversionStarted,
			/// <summary>
			/// PDF変換完了
			/// </summary>
			PdfConversionCompleted,
			/// <summary>
			/// SWF変換開始
			/// </summary>
			SwfConversionStarted,
			/// <summary>
			/// SWF変換完了
			/// </summary>
			SwfConversionCompleted,
			/// <summary>
			/// SWFページファイル出力完了
			/// </summary>
			SwfPageFileWritten
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="dtss">処理状態</param>
		/// <param name="totalPage">総ページ数</param>
		/// <param name="targetPage">変換完了したページ数</param>
		public DocumentToSwfEventArgs( DocumentToSwfStatus dtss, int totalPage, int targetPage  ) {
			// The parameterless constructor routes here with None, 0 and 0.
			Status = dtss;
			TargetPage = targetPage;
			TotalPage = totalPage;
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DocumentToSwfEventArgs() : this( DocumentToSwfStatus.None, 0, 0 ) { }
	}

	/// <summary>
	/// 文書変換処理でのデリゲート定義
	/// </summary>
	public delegate void DocumentToSwfEventHandler( Object sender, DocumentToSwfEventArgs e );
}
