/*
 * Hosts a shared drawing board: flashControl is the drawing surface and whiteboardClient is the
 * connection that carries documents, pages, drawings, locks and errors between participants. Local
 * actions go one way: surface events such as FlashDraw and FlashOperate are turned into client
 * requests. Remote changes come back through the client events handled in the whiteboardClient_*
 * methods, which update the surface, combo boxes, buttons and the optional WhiteboardMenu. Toolbar
 * buttons and menu items share the same handlers. Lock and synchronization state decide which
 * controls are enabled. Manual saving runs on a background thread that reaches the UI only through
 * BeginInvoke, and every error is routed through ProcessError and its lookup table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using CALTETIX.Softphone.DataMeeting.Common;
using System.IO;
using CALTETIX.Softphone.DataMeeting.Whiteboard.Properties;
using CALTETIX.Rtc.RtcLoggingNet;
using System.Threading;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	public partial class WhiteboardControl : UserControl, IEdit, ISaveFile
	{
		/// <summary>セパレータ文字</summary>
		private const char SPRITTER_CHAR = ',';

		/// <summary>ページセパレータ</summary>
		private const string PAGE_SEPARATOR = "/";

		/// <summary>パーセント記号</summary>
		private const string PERCENT = "%";

		/// <summary>幅単位</summary>
		private const string WIDTH_UNIT = " pt";

		/// <summary>ファイルダイアログのフィルタセパレータ</summary>
		private const string FILETER_SEPARATOR = "|";

		/// <summary>ボタンテキスト ...</summary>
		private const string OPENDIALOG_TEXT = "...";

		/// <summary>資料登録メッセージダイアログメッセージフォーマット</summary>
		private const string REGISTER_MESSAGE_FORMAT = "{0}\n{1}";

		/// <summary>文字列の最大長</summary>
		private const int MAX_PATH = 260;
		
		/// <summary>エラー処理デリゲート</summary>
		/// <param name="obj">エラーに付加される情報</param>
		private delegate void WhiteboardErrorhandler(object obj);
			
		/// <summary>エラー種別とハンドラのテーブル</summary>
		private Dictionary<WhiteboardError, WhiteboardErrorhandler> errorHandler = new Dictionary<WhiteboardError, WhiteboardErrorhandler>();
			
		/// <summary>ボタンとツール種別の対応テーブル</summary>
		private Dictionary<WhiteboardToolType, ImageToggleButton> toolTable = new Dictionary<WhiteboardToolType, ImageToggleButton>();
		
		/// <summary>図形ボタンとツール種別の対応テーブル</summary>
		private Dictionary<WhiteboardToolType, ImageToggleButton> figureTable = new Dictionary<WhiteboardToolType, ImageToggleButton>();


		/// <summary>資料をレジスタ処理中メッセージボックス</summary>
		private AnimationMessageBox registeringMessageBox;

		/// <summary>資料を保存処理中メッセージボックス</summary>
		private AnimationMessageBox savingDocumentForm = null;

		/// <summary>FCClient</summary>
		private WhiteboardClient whiteboardClient;
		/// <summary>FCClient</summary>
		public CALTETIX.Rtc.RtcApSdk.RtcApSdkClient ClientAp
		{
			// Returns the whiteboardClient instance typed as the SDK client; Dispose disposes this
			// same field unconditionally, so callers must not use it after the control is
			// disposed.
			get { return this.whiteboardClient; }
		}

		/// <summary>メニュー</summary>
		private WhiteboardMenu menu;
		/// <summary>メニュー</summary>
		public WhiteboardMenu Menu
		{
			get { return this.menu; }
			set
			{
				// Only stores the reference; every later menu update in this class is guarded by a
				// menu != null check, so a null menu simply turns those updates off.
				this.menu = value;
				// AddMenu subscribes this control's handlers to the new menu's events; assigning
				// the same menu again would subscribe them a second time, and each click would
				// then run twice.
				this.AddMenu();
			}
		}

		/// <summary>ログ出力コンポーネント</summary>
		private LoggingNet logger;


		/// <summary>ユーザID</summary>
		public string UserId
		{
			// The user id is held by flashControl rather than a field here; SetSaveButtonEnabled
			// compares it with a document's RegistUserId and looks it up in userList to test for
			// master rights.
			get { return this.flashControl.UserId; }
			set { this.flashControl.UserId = value; }
		}

		/// <summary>ユーザ一覧</summary>
		private UserList userList;
		/// <summary>ユーザ一覧</summary>
		public UserList UserList
		{
			get { return this.userList; }
			set
			{
				// Kept locally because SetSaveButtonEnabled searches it for the meeting master;
				// the same list is also handed to the client.
				this.userList = value;
				this.whiteboardClient.UserList = value;
			}
		}


		/// <summary>資料保存中フラグ</summary>
		private bool savingDocument = false;

		/// <summary>テキスト属性変更中フラグ</summary>
		private bool textPropertyChanging;


		/// <summary>資料保存スレッド</summary>
		private Thread saveDocumentThread = null;

		
		/// <summary>保存処理開始イベント</summary>
		public event EventHandler BeginFileSave;

		/// <summary>保存処理終了イベント</summary>
		public event EventHandler EndFileSave;

		/// <summary>保存完了イベント</summary>
		public event EventHandler<FileSavedEventArgs> FileSaved;
		
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public WhiteboardControl()
		{
			// Must run first: every line below dereferences designer-created members such as
			// flashControl, figureControl and openFileDialog, which are null until
			// InitializeComponent builds them.
			InitializeComponent();

			// ログ出力設定
			string logPath = Path.Combine(LogUtil.TraceLogFolder, @"DataMeeting");
			// Read once and shared, so the client and this control's logger use the same trace
			// folder and level.
			int debugLevel = LogUtil.GuiLogLevel;

			WhiteboardControlSettings settings = new WhiteboardControlSettings();
			// Replaces the 5x5 selection area assigned in InitializeComponent with the configured
			// value.
			this.flashControl.SelectionAreaSize = settings.SelectionAreaSize;

			// FCClient設定
			this.whiteboardClient = new WhiteboardClient(logPath);
			this.whiteboardClient.Parent = this;
			this.whiteboardClient.LogLevel = debugLevel;

			// On boot the handler fetches the document list and the shared page, but only once the
			// window handle exists; WhiteboardControl_Load covers the case where boot finished
			// before that.
			this.whiteboardClient.Boot += new CALTETIX.Rtc.RtcApSdk.ClientBootEventHandler(whiteboardClient_Boot);

			// Each client event is routed to a whiteboardClient_* handler; those handlers clear
			// the fields of their event arguments after use, so they must read everything they
			// need first.
			this.whiteboardClient.DocumentListUpdated += new EventHandler<DocumentListEventArgs>(whiteboardClient_DocumentListUpdated);
			this.whiteboardClient.DocumentRegistering += new EventHandler<DocumentEventArgs>(whiteboardClient_DocumentRegistering);
			this.whiteboardClient.RegisteringProcessChanged += new EventHandler<RegisterDocumentEventArgs>(whiteboardClient_RegisteringProcessChanged);
			this.whiteboardClient.DocumentRegistered += new EventHandler<DocumentEventArgs>(whiteboardClient_DocumentRegistered);
			this.whiteboardClient.PageAdd += new EventHandler<CacheEventArgs>(whiteboardClient_PageAdd);
			this.whiteboardClient.DocumentChanged += new EventHandler<DocumentEventArgs>(whiteboardClient_DocumentChanged);
			this.whiteboardClient.PageChanging += new EventHandler<PageEventArgs>(whiteboardClient_PageChanging);
			this.whiteboardClient.PageShow += new EventHandler<PageEventArgs>(whiteboardClient_PageShow);
			this.whiteboardClient.DocumentInfoUpdated += new EventHandler<DocumentEventArgs>(whiteboardClient_DocumentInfoUpdated);
			this.whiteboardClient.ObjectDrawn += new EventHandler<DrawEventArgs>(whiteboardClient_ObjectDrawn);
			this.whiteboardClient.AllObjectErased += new EventHandler<EraseEventArgs>(whiteboardClient_AllObjectErased);
			this.whiteboardClient.ZOrderChanged += new EventHandler<OperationEventArgs>(whiteboardClient_ZOrderChanged);
			this.whiteboardClient.LockGot += new EventHandler(whiteboardClient_LockGot);
			this.whiteboardClient.LockReleased += new EventHandler(whiteboardClient_LockReleased);
			this.whiteboardClient.Locked += new EventHandler(whiteboardClient_Locked);
			this.whiteboardClient.Unlocked += new EventHandler(whiteboardClient_Unlocked);
			this.whiteboardClient.RegisterDocumentStop += new EventHandler(whiteboardClient_RegisterDocumentStop);
			this.whiteboardClient.AddPageStop += new EventHandler(whiteboardClient_AddPageStop);
			this.whiteboardClient.Error += new EventHandler<ErrorEventArgs>(whiteboardClient_Error);

			// エラーハンドリング設定
			this.errorHandler[WhiteboardError.DocumentTranslateError] = this.OnDocumentTranslateError;
			this.errorHandler[WhiteboardError.RegisterDocumentError] = this.OnRegisterDocumentError;
			this.errorHandler[WhiteboardError.MaxRegisterCountOverError] = this.OnMaxRegisterCountOverError;
			this.errorHandler[WhiteboardError.HandoutPageDataError] = this.OnHandoutPageDataError;
			this.errorHandler[WhiteboardError.OverwriteBaseDocumentError] = this.OnOverwriteBaseDocumentError;
			this.errorHandler[WhiteboardError.NoImageCapturedError] = this.OnNoImageCapturedError;
			this.errorHandler[WhiteboardError.SaveDocumentError] = this.OnSaveDocumentError;
			this.errorHandler[WhiteboardError.UnsupportedDocumentError] = this.OnUnsupportedDocument;
			this.errorHandler[WhiteboardError.CapturedImageTooLargeError] = this.OnCapturedImageTooLarge;
			this.errorHandler[WhiteboardError.InvalidSaveFileExtensionError] = this.OnInvalidSaveFileExtension;
			this.errorHandler[WhiteboardError.CannotSaveReadonlyFileError] = this.OnCannotSaveReadonlyFile;



			// Maps each tool to the toggle button that shows it as active; the three figure tools
			// map to buttons that figureControl.GetButton returns from inside the drop-down, not
			// to buttonFigure.
			this.toolTable[WhiteboardToolType.Ellipse] = this.figureControl.GetButton(WhiteboardToolType.Ellipse);
			this.toolTable[WhiteboardToolType.Eraser] = this.buttonEraser;
			this.toolTable[WhiteboardToolType.Hand] = this.buttonHand;
			this.toolTable[WhiteboardToolType.Line] = this.figureControl.GetButton(WhiteboardToolType.Line);
			this.toolTable[WhiteboardToolType.Marker] = this.buttonMarker;
			this.toolTable[WhiteboardToolType.Pen] = this.buttonPen;
			this.toolTable[WhiteboardToolType.Rectangle] = this.figureControl.GetButton(WhiteboardToolType.Rectangle);
			this.toolTable[WhiteboardToolType.Selection] = this.buttonSelection;
			this.toolTable[WhiteboardToolType.TextBox] = this.buttonTextBox;

			// A second table for the figure tools only: SelectTool sets buttonFigure.Selected to
			// whether the chosen tool is a key here, so the drop-down button stays lit for
			// Ellipse, Line and Rectangle.
			this.figureTable[WhiteboardToolType.Ellipse] = this.buttonFigure;
			this.figureTable[WhiteboardToolType.Line] = this.buttonFigure;
			this.figureTable[WhiteboardToolType.Rectangle] = this.buttonFigure;

			// The settings string is a format pattern: {0} receives the "|" separator and {1}
			// onward receive the localized labels in the order listed, so any change to the
			// pattern must keep that argument order.
			this.openFileDialog.Filter = string.Format(settings.RegisterDocumentExtentionFilter,
											FILETER_SEPARATOR,
											MessageUtil.GetMessageString(WhiteboardMessageKey.REGISTER_REGISTABLEFILES),
											MessageUtil.GetMessageString(WhiteboardMessageKey.REGISTER_WORD_FILE),
											MessageUtil.GetMessageString(WhiteboardMessageKey.REGISTER_PPT_FILE),
											MessageUtil.GetMessageString(WhiteboardMessageKey.REGISTER_EXCEL_FILE),
											MessageUtil.GetMessageString(WhiteboardMessageKey.REGISTER_PDF_FILE),
											MessageUtil.GetMessageString(WhiteboardMessageKey.REGISTER_TEXT_FILE));

			// The handlers subscribed above all write through this.logger, which stays null until
			// this point, so none of them can run before the constructor finishes.
			this.logger = new LoggingNet(logPath);
			this.logger.SetfileName(@"WhiteboardControl.cs");
			this.logger.SetfunctionName(@"WhiteboardControl");
			this.logger.SetoutLevel(debugLevel);
		}

		#region IEdit メンバ

		/// <summary>
		/// 複写
		/// </summary>
		public void Copy()
		{
			// Each of the four edit commands only logs and forwards to flashControl; the lock and
			// synchronization rule is enforced by the Enable* properties, which callers are
			// expected to consult.
			this.logger.Information(@"Edit:Copy");
			this.flashControl.CopyObject();
		}

		/// <summary>
		/// 切取り
		/// </summary>
		public void Cut()
		{
			this.logger.Information(@"Edit:Cut");
			this.flashControl.CutObject();
		}

		/// <summary>
		/// 貼り付け
		/// </summary>
		public void Paste()
		{
			this.logger.Information(@"Edit:Paste");
			this.flashControl.PasteObject();
		}

		/// <summary>
		/// 削除
		/// </summary>
		public void Delete()
		{
			this.logger.Information(@"Edit:Delete");
			this.flashControl.DeleteObject();
		}

		/// <summary>
		/// 複写有効フラグ
		/// </summary>
		public bool EnableCopy
		{
			get
			{
				// Copy needs a selected object, and it is disabled whenever the board is locked or
				// this user is out of sync. For example, with an object selected after switching
				// to asynchronous mode, the result is false.
				bool enable = this.flashControl.ObjectSelected;
				if (this.whiteboardClient.IsLocked || !this.whiteboardClient.IsSynchronized)
				{
					enable = false;
				}
				return enable;
			}
		}

		/// <summary>
		/// 切取り有効フラグ
		/// </summary>
		public bool EnableCut
		{
			get
			{
				// Same rule as EnableCopy: a selection is required, and lock or asynchronous mode
				// disables it.
				bool enable = this.flashControl.ObjectSelected;
				if (this.whiteboardClient.IsLocked || !this.whiteboardClient.IsSynchronized)
				{
					enable = false;
				}
				return enable;
			}
		}

		/// <summary>
		/// 貼り付け有効フラグ
		/// </summary>
		public bool EnablePaste
		{
			get
			{
				// Paste depends on whether the surface already holds a copied object, not on a
				// current selection; lock and asynchronous mode still disable it.
				bool enable = this.flashControl.ObjectCopyed;
				if (this.whiteboardClient.IsLocked || !this.whiteboardClient.IsSynchronized)
				{
					enable = false;
				}
				return enable;
			}
		}

		/// <summary>
		/// 削除有効フラグ
		/// </summary>
		public bool EnableDelete
		{
			get
			{
				// Same gate as EnableCopy and EnableCut.
				bool enable = this.flashControl.ObjectSelected;
				if (this.whiteboardClient.IsLocked || !this.whiteboardClient.IsSynchronized)
				{
					enable = false;
				}
				return enable;
			}
		}

		/// <summary>
		/// 即時保存
		/// </summary>
		public void SaveImmediately()
		{
			// 何もしない
		}

		/// <summary>
		/// 自分自身のクローズによる最終状態保存
		/// </summary>
		public void SaveOnClose()
		{
			// Dialogs and controls are touched below, so a call from another thread is re-run on
			// the UI thread; Invoke blocks the caller until that re-run finishes, and the return
			// stops the original call.
			if (this.InvokeRequired)
			{
				// メインUIスレッドで実行する
				this.Invoke(new MethodInvoker(this.SaveOnClose));
				return;
			}

			// 資料登録を中止する。
			if (this.whiteboardClient.RegisteringDocument)
			{
				// Cancels a registration still in progress before closing; this path passes true,
				// while the cancel button in registeringMessageBox_Canceled passes false.
				this.whiteboardClient.CancelRegisteringDocument(true);
			}

			// 保存終了を待つ
			if (this.savingDocument)
			{
				// Waits for a manual save started by SaveDocument to finish, so the close-time
				// save below does not overlap it; the worker clears saveDocumentThread itself in
				// its finally block.
				if (this.saveDocumentThread != null && this.saveDocumentThread.IsAlive)
				{
					this.saveDocumentThread.Join();
				}
			}

			// Flushes the objects on the current page into the client first, so the documents
			// collected next include the latest strokes.
			this.flashControl.SaveObject(this.whiteboardClient.CurrentPageInfo);

			// 保存すべき資料はあるか
            DocumentInfo[] docList = this.whiteboardClient.GetSaveDocumentInfo();
			// An empty list ends the method with no prompt and no save.
			if (docList.Length > 0)
			{
				WhiteboardControlSettings settings = new WhiteboardControlSettings();
				FolderBrowserDialog fbDialog = new FolderBrowserDialog();
				
				string outputFolder = string.Empty;
				List<SaveDocumentInfo> saveDocumentList = new List<SaveDocumentInfo>();
				DialogResult openResult = DialogResult.OK;

				// Auto-save mode uses AutoSaveFolder without asking. Only when that folder is
				// empty or no longer exists does the user get an OK/Cancel prompt and then a
				// folder browser that starts in the Personal folder; a chosen folder is saved back
				// to settings for next time.
				if (settings.AutoSave)
				{
					// フォルダ選択ダイアログを開く
					outputFolder = settings.AutoSaveFolder;
					if (outputFolder.Length == 0 || !Directory.Exists(outputFolder))
					{
						openResult = MessageBox.Show(this,
													MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGEBOX_AUTOSAVE),
													MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGEBOX_TITLE),
													MessageBoxButtons.OKCancel);
						if (openResult == DialogResult.OK)
						{
							fbDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
							openResult = fbDialog.ShowDialog();
							if (openResult == DialogResult.OK)
							{
								// フォルダパスを保存しておく
								outputFolder = fbDialog.SelectedPath;
								settings.AutoSaveFolder = outputFolder;
								settings.Save();
							}
						}
					}
				}
				else
				{
					// Manual mode always asks Yes/No, and then takes DefaultSaveFolder, falling
					// back to the Personal folder when it is empty or missing; the answer is
					// checked after the branch.
					openResult = MessageBox.Show(this,
												MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGEBOX_MANUALSAVE),
												MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGEBOX_TITLE),
												MessageBoxButtons.YesNo);

					outputFolder = settings.DefaultSaveFolder;
					if (outputFolder.Length == 0 || !Directory.Exists(outputFolder))
					{
						outputFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
					}
				}
				
				// Stops for No in manual mode, and in auto mode for Cancel on either the prompt or
				// the folder browser; nothing is saved in either case.
				if (openResult == DialogResult.No || openResult == DialogResult.Cancel)
				{
					// キャンセルされたら保存確認ダイアログは開かない
					return;
				}
					
				// Builds one target path per document from outputFolder and the name that
				// SaveFileUtil.GetSaveFileName returns; a name with no extension gets .ppt, so a
				// result of C:\out\notes becomes C:\out\notes.ppt.
				foreach (DocumentInfo info in docList)
				{
					// 保存先ファイルのフルパス作成
					SaveDocumentInfo saveDocumentInfo = new SaveDocumentInfo();
					
                    string saveFileName = SaveFileUtil.GetSaveFileName(outputFolder, info.DocName);
                    saveDocumentInfo.FileName = Path.Combine(outputFolder, saveFileName);
					if (!Path.HasExtension(saveDocumentInfo.FileName))
					{
						// 拡張子がない場合
						saveDocumentInfo.FileName = Path.ChangeExtension(saveDocumentInfo.FileName, @".ppt");
					}

					saveDocumentInfo.SaveDocInfo = info;
					saveDocumentList.Add(saveDocumentInfo);
				}

				DialogResult buttonResult = DialogResult.OK;
				// The confirmation form appears when CheckSaveFiles reports a problem, which its
				// comment describes as a name clash, or whenever the mode is manual. A
				// conflict-free auto-save skips it and keeps the default OK.
				if (!SaveFileUtil.CheckSaveFiles(saveDocumentList.ToArray()) || !settings.AutoSave)
				{
					// (1) 保存先に同じファイル名の資料がある場合 または
					// (2) 手動保存の場合は確認メッセージボックスを表示する。
					SaveConfirmationForm saveConfirmationForm = new SaveConfirmationForm();
					// Errors raised inside the confirmation form go through whiteboardClient_Error
					// and therefore through ProcessError, the same route as client errors.
					saveConfirmationForm.Error += whiteboardClient_Error; 
					saveConfirmationForm.IsAutoSave = settings.AutoSave;
					saveConfirmationForm.AddDocument(saveDocumentList.ToArray());

					buttonResult = saveConfirmationForm.ShowDialog();
				}
				
				// Only Cancel aborts; any other result from the form saves every entry in
				// saveDocumentList.
				if (buttonResult == DialogResult.Cancel)
				{
					this.logger.Information("SaveOnClose canceled.");
					return;
				}

				StringBuilder errorFiles = new StringBuilder();
				
				string filePath;
				// 保存実行
				foreach (SaveDocumentInfo info in saveDocumentList)
				{
					filePath = info.FileName;
					try
					{
						this.logger.Information("Save document to: " + filePath);
						// The order matches the manual path: CreateSaveCache builds the table that
						// SaveDrawnDocument writes, and RemoveSaveCache runs after each document.
						info.CacheList = this.whiteboardClient.CreateSaveCache(info.SaveDocInfo);

						this.whiteboardClient.SaveDrawnDocument(info);
						this.whiteboardClient.RemoveSaveCache();

						if (this.FileSaved != null)
						{
							this.logger.Debug("Notify file saved to GUI.");
							FileSavedEventArgs fsEvtArgs = new FileSavedEventArgs(filePath);
							// FileSaved is posted with BeginInvoke even though this already runs
							// on the UI thread, so listeners run only after this method returns to
							// the message loop.
							this.BeginInvoke(this.FileSaved, this, fsEvtArgs);
						}
					}
					catch (Exception exc)
					{
                        this.logger.Error(@"保存失敗：" + exc.ToString());
						errorFiles.Append(filePath + "\n");
					}
				}
				
				// Failed paths are joined with "\n" into Tag; OnSaveDocumentError prints that text
				// under its base message.
				if (errorFiles.Length > 0)
				{
					ErrorInfo errorInfo = new ErrorInfo();
					errorInfo.Error = WhiteboardError.SaveDocumentError;
					errorInfo.Tag = errorFiles.ToString();

					this.ProcessError(errorInfo);
				}
			}
		}

		#endregion

		/// <summary>
		/// 資料選択を開く
		/// </summary>
		public void OpenDocumentList()
		{
			// Refuses while another user's lock applies to a synchronized view, matching
			// LockTools, which disables the document combo in that state.
			if (this.whiteboardClient.IsLocked && this.whiteboardClient.IsSynchronized)
			{
				return;
			}

			// The drop-down is skipped when there is no parent or when the parent is narrower than
			// the combo's left edge. For example, a parent 30 pixels wide against the combo's left
			// of 34 means the combo is off-screen.
			if (this.Parent == null || this.Parent.Width < this.comboBoxDocList.Left)
			{
				// ウィンドウ幅
				return;
			}

			// Focus moves first so the combo owns the keyboard when its list opens.
			this.comboBoxDocList.Focus();
			this.comboBoxDocList.ShowDropDown();
		}

		/// <summary>
		/// フォーカス情報
		/// </summary>
		/// <param name="isVisible">フォーカス情報表示フラグ</param>
		public void SetDefaultCursorVisible(bool isVisible)
		{
			this.flashControl.SetDefaultCursorVisible(isVisible);
		}

		#region オーバーライドメソッド

		/// <summary>
		/// OnHandleCreatedイベント
		/// </summary>
		/// <param name="e">イベント情報</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			//親画面のディアクティブで、フォーカスを解除する
			//イベント解除もれを防ぎたいので、ハンドル作成時に登録する
			((Form)this.TopLevelControl).Deactivate += new EventHandler(WhiteboardControl_Deactivate);

			// The Deactivate subscription above requires TopLevelControl to be a non-null Form
			// when the handle is created, or the cast throws; it runs on every handle creation and
			// adds one subscription each time.
			base.OnHandleCreated(e);
		}

		#endregion

		#region プライベートメソッド

		/// <summary>
		/// ページ数表示を更新
		/// </summary>
		private void UpdatePageNum()
		{
			// Shows "page/total", for example "3/10" for page 3 of 10; the tooltip repeats the
			// text because the label is only 48 pixels wide.
			DocumentInfo docInfo = this.whiteboardClient.CurrentDocInfo;
			PageInfo pageInfo = this.whiteboardClient.CurrentPageInfo;

			labelPageNum.Text = pageInfo.PageNum + PAGE_SEPARATOR + docInfo.TotalPageNum;
			toolTip.SetToolTip(labelPageNum, labelPageNum.Text);

			bool enabled = false;
			// Navigation stays enabled unless the board is locked and this user is synchronized;
			// locked but asynchronous (IsLocked true, IsSynchronized false) still gives true.
			if (!this.whiteboardClient.IsLocked || !whiteboardClient.IsSynchronized)
			{
				enabled = true;
			}
			this.SetPageOperationEnabled(enabled);
		}

		/// <summary>
		/// 保存ファイルパスの長さ検査
		/// </summary>
		/// <param name="fileName">資料パス</param>
		/// <returns>検査結果 true / false</returns>
		private bool CheckSaveFileLength(string fileName)
		{
			// Returns true when a save path would be too long, so true means warn. Only
			// DocumentType.PowerPoint and DocumentType.Word are checked, because
			// SetSaveButtonEnabled allows saving only those types; every other type returns false.
			FileInfo fileInfo = new FileInfo(fileName);
			DocumentType docType = this.whiteboardClient.GetDocumentType(fileInfo);
			
			switch (docType)
			{
				case DocumentType.PowerPoint:
				case DocumentType.Word:
					WhiteboardControlSettings settings = new WhiteboardControlSettings();
					// The manual save path is DefaultSaveFolder joined with the file name. For
					// example, a 250-character folder plus a separator plus a 15-character name
					// gives 266 characters, which exceeds MAX_PATH (260).
					string manualPath = Path.Combine(settings.DefaultSaveFolder, fileInfo.Name);
					if (manualPath.Length > MAX_PATH)
					{
						// 手動保存のパスが長すぎる
						return true;
					}

					// 自動保存のパスの長さもチェックする
					bool autoSave = settings.AutoSave;
					// The auto-save path is built every time but counts only when AutoSave is on.
					string autoPath = Path.Combine(settings.AutoSaveFolder, fileInfo.Name);
					if (autoSave && autoPath.Length > MAX_PATH)
					{
						// 自動保存が有効で、自動保存のパスが長すぎる
						return true;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// 資料をレジスタ開始
		/// </summary>
		private void RegisterDocument()
		{
			// The dialog comes first; openFileDialog_FileOk has already rejected unsupported types
			// before it closes.
			DialogResult result = this.openFileDialog.ShowDialog();
			// The lock is read after the dialog closes, so a lock taken by another user while the
			// dialog was open is still caught. This check runs before the result is tested, so the
			// warning also appears when the dialog was cancelled.
			if (this.whiteboardClient.IsLocked)
			{
				this.logger.Warning("Documents can not be registered while operations are locked by another user.");
				MessageBox.Show(this,
								MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_CANNOTREGISTERINLOCK),
								MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_REGISTERINGCAPTION),
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
			
				return;
			}

			if (result == DialogResult.OK)
			{
				string filePath = this.openFileDialog.FileName;
				this.logger.Information("Registering file selected: " + filePath);

				// True here means the path would be too long: OK continues with registration, and
				// any other answer drops it.
				if (CheckSaveFileLength(filePath))
				{
					if (MessageBox.Show(this,
										MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_SAVEFILELENGTHTOOLONG),
										MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_REGISTERINGCAPTION),
										MessageBoxButtons.OKCancel ) != DialogResult.OK)
					{
						return;
					}
				}

				// Only hands the path to the client; the progress box is opened later by
				// whiteboardClient_DocumentRegistering, not here.
				this.whiteboardClient.RegisterDocument(filePath);
			}
		}

		/// <summary>
		/// 資料保存
		/// </summary>
		/// <param name="docInfo">対象資料情報</param>
		private void SaveDocument(DocumentInfo docInfo)
		{
			// Set only once the save thread has started; it decides after the try block whether to
			// disable the register menu item.
			bool isSavingStarted = false;
			try
			{
				this.logger.Debug("Output object data file.");
				// Flushes the current page's objects into the client before the document is cloned
				// and cached, so the saved file includes them.
				this.flashControl.SaveObject(this.whiteboardClient.CurrentPageInfo);

				if (this.BeginFileSave != null)
				{
					this.logger.Debug("Notify file saving to GUI.");
					// BeginFileSave is posted asynchronously. A matching EndFileSave follows on
					// every later path: a cancelled dialog and the catch block call
					// NotifyEndFileSave directly, and a started save calls it from the worker's
					// finally block.
					this.BeginInvoke(this.BeginFileSave, this, new EventArgs());
				}

				string fileName = docInfo.DocName;
				string basePath = string.Empty;
				
				WhiteboardControlSettings settings = new WhiteboardControlSettings(); 
				// The dialog opens in the last folder used for saving, or the Personal folder if
				// that folder no longer exists.
				string initDir = settings.DefaultSaveFolder;
				if (!Directory.Exists(initDir))
				{
					initDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
				this.saveFileDialog.InitialDirectory = initDir;

				this.logger.Debug("Manual save document:" + docInfo);
				// Sets the filter for this document's type; during ShowDialog,
				// saveFileDialog_FileOk casts saveFileDialog.Tag to a DocumentInfo to check the
				// extension and the overwrite rule.
				SaveFileUtil.SetSaveFileFilter(docInfo, ref this.saveFileDialog);

				DialogResult result = this.saveFileDialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					isSavingStarted = true;

					// 保存中に資料登録ボタンを無効にするため、フラグを立てる。
					this.savingDocument = true;
					this.SetSaveButtonEnabled(this.whiteboardClient.CurrentDocInfo);
					
					basePath = this.saveFileDialog.FileName;
					
					// 資料情報を取得
					// 保存時点で終了できることを想定し、資料情報はクローンを作成する。
					SaveDocumentInfo saveDocumentInfo = new SaveDocumentInfo();
					DocumentInfo info = new DocumentInfo();
					// The worker gets its own DocumentInfo filled by Copy, so a later change of
					// the current document does not alter what is being saved.
					info.Copy(docInfo);

					saveDocumentInfo.SaveDocInfo = info;
					saveDocumentInfo.FileName = basePath;
					// 保存対象テーブル作成
					saveDocumentInfo.CacheList = this.whiteboardClient.CreateSaveCache(info);

					this.saveDocumentThread = new Thread(this.ExecuteSaveDocument);
					// A background thread does not keep the process alive; SaveOnClose joins it
					// explicitly when it must finish first.
					this.saveDocumentThread.IsBackground = true;
					this.saveDocumentThread.Name = @"ImmediatelySaveThread";
					// Wrapped in a one-element array because ExecuteSaveDocument casts its object
					// argument to SaveDocumentInfo[].
					this.saveDocumentThread.Start(new SaveDocumentInfo[]{saveDocumentInfo});

					// フォルダパスを保存しておく
					FileInfo fileInfo = new FileInfo(basePath);
					// The chosen folder becomes the next DefaultSaveFolder; this runs on the UI
					// thread while the worker may already be writing.
					settings.DefaultSaveFolder = fileInfo.Directory.FullName;
					settings.Save();
				}
				else
				{
					this.logger.Information("File saving has canceled.");
					this.NotifyEndFileSave();
				}
			}
			catch (Exception exc)
			{
				// An exception still sends EndFileSave, so listeners that received BeginFileSave
				// can reset.
				this.NotifyEndFileSave();
				isSavingStarted = false;
				this.logger.Error(exc.ToString());
			}

			if (isSavingStarted)
			{
				// Registration is blocked only when a save really started; CloseSavingMessage
				// turns it back on when the save ends.
				if (this.menu != null)
				{
					this.menu.RegisterDocumentEnabled = false;
				}
			}
		}

		/// <summary>
		/// 手動保存スレッド実行メソッド
		/// </summary>
		/// <param name="obj">SaveDocumentInfo[]</param>
		private void ExecuteSaveDocument(object obj)
		{
			try
			{
				// Runs on the worker thread; every UI action below goes through BeginInvoke, and a
				// bad cast here lands in the general catch.
				SaveDocumentInfo[] saveInfoList = (SaveDocumentInfo[])obj;
				
				//メインスレッドへ実行依頼:保存スレッドに保存中のメッセージを表示させる為
				this.BeginInvoke(new MethodInvoker(this.ShowSavingMessage));

				// ShowSavingMessage was queued before any file is written, so the progress box
				// opens as soon as the UI thread is free; it returns early if a box already
				// exists.
				foreach (SaveDocumentInfo info in saveInfoList)
				{
					string filePath = info.FileName;
					this.logger.Information("Save document to: " + filePath);

					// RemoveSaveCache follows each write, so the cache built in SaveDocument does
					// not outlive the save.
					this.whiteboardClient.SaveDrawnDocument(info);
					this.whiteboardClient.RemoveSaveCache();

					if (this.FileSaved != null)
					{
						this.logger.Debug("Notify file saved to GUI.");
						FileSavedEventArgs fsEvtArgs = new FileSavedEventArgs(filePath);
						this.BeginInvoke(this.FileSaved, this, fsEvtArgs);
					}
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				// A read-only target is reported as CannotSaveReadonlyFileError; the error is
				// posted to the UI thread through whiteboardClient_Error rather than shown from
				// this thread.
				this.logger.Error("Document is not able to save to file which is only reading." + ex.ToString());
				
				ErrorEventArgs eea = new ErrorEventArgs();
				eea.errorInfo = new ErrorInfo();
				eea.errorInfo.Tag = string.Empty;
				eea.errorInfo.Error = WhiteboardError.CannotSaveReadonlyFileError;

				this.BeginInvoke(new EventHandler<ErrorEventArgs>(whiteboardClient_Error), this, eea);
			}
			catch (Exception ex)
			{
				// Any other failure becomes SaveDocumentError with an empty Tag, so
				// OnSaveDocumentError shows its base message with no file list.
				this.logger.Error("Failed to Save Document." + ex.ToString());

				ErrorEventArgs eea = new ErrorEventArgs();
				eea.errorInfo = new ErrorInfo();
				eea.errorInfo.Tag = string.Empty;
				eea.errorInfo.Error = WhiteboardError.SaveDocumentError;

				this.BeginInvoke(new EventHandler<ErrorEventArgs>(whiteboardClient_Error), this, eea);
			}
			finally
			{
				// Cleared before CloseSavingMessage runs on the UI thread, because that method
				// calls SetSaveButtonEnabled, which reads this flag to re-enable the save button.
				this.savingDocument = false;

				// Queued after ShowSavingMessage on the same UI queue, so the box that
				// CloseSavingMessage closes has already been created.
				this.BeginInvoke(new MethodInvoker(this.CloseSavingMessage));

				this.NotifyEndFileSave();
				// Cleared so that SaveOnClose finds no thread to join once the save has ended.
				this.saveDocumentThread = null;
			}
		}

		/// <summary>
		/// 資料保存終了通知
		/// </summary>
		private void NotifyEndFileSave()
		{
			// Posts with BeginInvoke, so it can be called from the worker thread as well as from
			// the UI thread.
			if (this.EndFileSave != null)
			{
				this.logger.Debug("Notify file saved to GUI.");
				this.BeginInvoke(this.EndFileSave, this, new EventArgs());
			}
		}

		#endregion

		#region イベントハンドラ（フラッシュコントロール）

		/// <summary>
		/// フラッシュコントロール初期化完了通知
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void flashControl_FlashInitialized(object sender, FlashStatusEventArgs e)
		{
		}

		/// <summary>
		/// ページ表示通知
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void flashControl_FlashShowPage(object sender, FlashStatusEventArgs e)
		{
			// スケールを設定
			float scale = this.flashControl.GetScale();
			// The cast truncates: a scale of 1.25 gives 125 and "125%", while 0.666 gives 66 and
			// "66%".
			int percent = (int)(scale * 100);

			this.comboBoxZoom.Text = percent.ToString() + PERCENT;
			if (this.menu != null)
			{
				// Keeps the menu's zoom check in step with the combo.
				this.menu.ZoomScale = percent;
			}
		}

		/// <summary>
		/// オブジェクト描画通知
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void flashControl_FlashDraw(object sender, FlashDrawEventArgs e)
		{
			try
			{
				// Turns a finished drawing on the local surface into a client request. View
				// elements are dropped, Marker elements get DrawType.Marker, and every other
				// element keeps the default type of a new DrawInfo.
				PageInfo pageInfo = new PageInfo();
				DrawInfo drawInfo = new DrawInfo();

				switch (e.elementType)
				{
					case FlashElementType.View:
						this.logger.Debug("Ignore view object.");
						return;
					case FlashElementType.Marker:
						drawInfo.Type = DrawType.Marker;
						break;
					default:
						break;
				}
				
				this.logger.Debug("Object is drawn. Object: " + e.Object);

				// ページ情報
				pageInfo.GId = this.whiteboardClient.CurrentPageInfo.GId;
				pageInfo.DocId = e.DocId;
				pageInfo.PageNum = e.PageNum;

				drawInfo.DrawXml = e.Object;
				// An image name is resolved inside the client's CaptureFolder, the same folder
				// WhiteboardControl_Load gives to flashControl.
				if (e.image.Length > 0)
				{
					// 画像情報
					string fileName = Path.Combine(this.whiteboardClient.CaptureFolder, e.image);
					FileInfo fileInfo = new FileInfo(fileName);
					if (fileInfo == null)
					{
						this.logger.Warning("Captured image not exist.");
						return;
					}
					ImageInfo imageInfo = new ImageInfo();
					imageInfo.Filename = e.image;
					// FileInfo.Length reads the file on disk and throws FileNotFoundException if
					// the file is missing; the catch below logs it, and nothing is sent.
					imageInfo.Size = fileInfo.Length;
					drawInfo.ImageInfos.Add(imageInfo);
				}

				// ソケット送信
				this.whiteboardClient.RequestDrawObject(pageInfo, drawInfo);
			}
			catch (Exception exc)
			{
				// Any failure is only logged; the drawing stays on the local surface and is not
				// retried.
				this.logger.Error(exc.ToString());
			}
		}

		/// <summary>
		/// オブジェクトＺ順通知
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void flashControl_FlashOperate(object sender, FlashOperateEventArgs e)
		{
			// Forwards a local Z-order change (object XML plus move type) to the client; remote
			// changes come back through whiteboardClient_ZOrderChanged.
			OperationInfo opeInfo = new OperationInfo();
			opeInfo.DrawXml = e.ObjectXml;
			opeInfo.Type = e.Type;

			//送信要求
			this.whiteboardClient.RequestReplaceZOrder(opeInfo);
		}

		/// <summary>
		/// エラー検知イベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void flashControl_FlashError(object sender, EventArgs e)
		{
			// Surface errors are logged and have no other effect.
			this.logger.Debug("Error occurred: ");
		}

		/// <summary>
		/// オブジェクト選択状態変更通知
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void flashControl_ObjectSelectionChanged(object sender, EventArgs e)
		{
			// The menu's Unselect and Change Order items are enabled only with a selection while
			// synchronized and unlocked; in any other state both are disabled.
			this.logger.Debug(@"Object selection has changed: " + this.flashControl.ObjectSelected);

			if (this.menu != null)
			{
				bool isEnabled = false;
		
				if (this.whiteboardClient.IsSynchronized && !this.whiteboardClient.IsLocked)
				{
					isEnabled = this.flashControl.ObjectSelected;
				}

				this.menu.UnselecteionEnabled = isEnabled;
				this.menu.ChangeOrderEnabled = isEnabled;
			}
		}

		/// <summary>
		/// 入力キー判定開始前に発報
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void flashControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Tab on the surface is re-raised as a KeyDown on this control, so focus moves out of
			// the surface instead of being handled inside it.
			if (e.KeyCode == Keys.Tab)
			{
				//TABキーが入力された場合は、フォーカスを変える
				//キーイベントでフォーカスの初期化を行わない
				KeyEventArgs keyE = new KeyEventArgs(e.KeyData);
				this.OnKeyDown(keyE);
			}

			//Ctrl+Wキーは別途処理を行わせるための呼び出し
			this.OnControlKeyDown(e);
		}
		#endregion

		#region イベントハンドラー (ホワイトボードクライアント)

        /// <summary>
        /// クライアント起動完了時に発火するイベント
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント情報</param>
        private void whiteboardClient_Boot(object sender, EventArgs e)
        {
            // Fetches the list and the shared page only when the window handle exists;
            // WhiteboardControl_Load does the same when boot has already completed, so whichever
            // happens later does the fetching.
            this.logger.Debug("WhiteboardClient is Booted.");
            if(IsHandleCreated)
            {
                 this.whiteboardClient.RequestGetDocumentList();
                 this.whiteboardClient.ShowSyncPage();
            }
        }

		/// <summary>
		/// 資料登録完了時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_DocumentListUpdated(object sender, DocumentListEventArgs e)
		{
			// Rebuilds the combo while keeping the user's choice by DocId. If document A was
			// selected and A is still in the new list, the new A item is selected; if A is gone,
			// the combo ends with no selection.
			this.logger.Debug("Update documentlist. Count of document: " + e.DocumentList.Length);

			// 現在選択中の資料は戻す
			DocumentInfo nowSelected = (DocumentInfo)this.comboBoxDocList.SelectedItem;

			// Clear runs before BeginUpdate, so only the additions are batched.
			this.comboBoxDocList.Items.Clear();
			this.comboBoxDocList.BeginUpdate();
			foreach (DocumentInfo info in e.DocumentList)
			{
				this.comboBoxDocList.Items.Add(info);
				if (nowSelected != null && info.DocId.Equals(nowSelected.DocId))
				{
					this.comboBoxDocList.SelectedItem = info;
				}
			}
			this.comboBoxDocList.EndUpdate();

			if (this.menu != null)
			{
				this.menu.AddDocumentList(e.DocumentList);
			}
			// Dropping the array reference after use is the same clearing pattern that every
			// client handler here follows.
			e.DocumentList = null;
		}

		/// <summary>
		/// 資料登録開始時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_DocumentRegistering(object sender, DocumentEventArgs e)
		{
			this.logger.Debug("Show message of registering document.");

			// A new box is created for each registration; RegisteringProcessChanged updates it and
			// OnDocumentRegistered closes it and clears the field.
			this.registeringMessageBox = new AnimationMessageBox();
			this.registeringMessageBox.Canceled += new EventHandler(registeringMessageBox_Canceled);
			this.registeringMessageBox.StartPosition = FormStartPosition.Manual;
			this.registeringMessageBox.HintVisible = true;
			this.registeringMessageBox.Hint = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_REGISTERINGHINT);

			// 資料登録ウィンドウの座標を設定
			Point location = new Point(0, 0);

			// topLevelControlの座標から算出する
			GetLocation(this.TopLevelControl, ref location);
			// Centers the box over the top-level window: GetLocation adds up the window's
			// position, and half the size difference is added. An 800-pixel-wide window and a
			// 300-pixel-wide box give an X offset of 250.
			location.X += (this.TopLevelControl.Width - this.registeringMessageBox.Width) / 2;
			location.Y += (this.TopLevelControl.Height - this.registeringMessageBox.Height) / 2;
			this.registeringMessageBox.Location = location;

			//WhiteBoardControlからの座標を画面の座標で表す
			this.registeringMessageBox.Show(this.TopLevelControl,
											string.Format(REGISTER_MESSAGE_FORMAT, MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_REGISTERINGMESSAGE),
																					e.DocInfo.DocName),
											MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_REGISTERINGCAPTION));
			// The save button is re-evaluated while registration is active, which disables it;
			// OnDocumentRegistered re-evaluates it again at the end.
			this.SetSaveButtonEnabled(this.whiteboardClient.CurrentDocInfo);
			if (this.menu != null)
			{
				this.menu.RegisterDocumentEnabled = false;
			}

			e.DocInfo = null;
		}

		/// <summary>
		/// 資料登録状態変更時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_RegisteringProcessChanged(object sender, RegisterDocumentEventArgs e)
		{
			this.logger.Debug("Registering status changed. Stats: " + e.Status);

			string message = string.Empty;
			bool cancelEnabled = false;

			// Maps the status to a message. Only Translating allows cancelling, so the Cancel
			// button is enabled only during translation. An unknown status leaves the message
			// empty with the document name on the second line.
			switch (e.Status)
			{
				case RegisterDocumentStatus.Translating:
					cancelEnabled = true;
					message = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_TRANSLATINGMESSAGE);
					break;
				case RegisterDocumentStatus.Registering:
					message = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_REGISTERINGMESSAGE);
					break;
				case RegisterDocumentStatus.Handouting:
					message = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_HANDOUTINGMESSAGE);
					break;
				default:
					break;
			}
			
			// The box exists only between DocumentRegistering and OnDocumentRegistered, so a
			// status arriving outside that window is ignored.
			if (this.registeringMessageBox != null)
			{
				this.registeringMessageBox.Message = string.Format(REGISTER_MESSAGE_FORMAT, message, e.RegisteringDocument.DocName);
				this.registeringMessageBox.CancelEnabled = cancelEnabled;
			}
			e.RegisteringDocument = null;
		}

		/// <summary>
		/// 資料登録完了時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_DocumentRegistered(object sender, DocumentEventArgs e)
		{
			this.logger.Information("Success to register document: " + e.DocInfo.BaseDocument);

			// The success path shares OnDocumentRegistered with the registration error handlers,
			// so the UI reset is the same after success and after failure.
			this.OnDocumentRegistered();
			e.DocInfo = null;
		}

		/// <summary>
		/// 登録完了時に実行する処理
		/// </summary>
		/// <remarks>RegisterDocumentEventArgsを衝突させない為、引数は省く</remarks>
		private void OnDocumentRegistered()
		{
			// Closes the progress box, re-evaluates the save button, and turns registration back
			// on only when the board is not locked.
			if (this.registeringMessageBox != null)
			{
				this.logger.Debug("Hide message of registering document.");
				this.registeringMessageBox.Close();
				this.registeringMessageBox = null;
			}
			this.SetSaveButtonEnabled(this.whiteboardClient.CurrentDocInfo);
			if (this.menu != null && !this.whiteboardClient.IsLocked)
			{
				this.menu.RegisterDocumentEnabled = true;
			}
		}

		/// <summary>
		/// ページ追加完了時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_PageAdd(object sender, CacheEventArgs e)
		{
			this.logger.Information("Page has Added. Page: " + e.CacheInfo.CachePageInfo.PageNum);
			// The page is added to the surface before UpdatePageNum, so the counter reflects the
			// new total.
			this.flashControl.AddPage(e.CacheInfo);
			this.UpdatePageNum();

			e.CacheInfo = null;
		}

		/// <summary>
		/// 表示資料変更時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_DocumentChanged(object sender, DocumentEventArgs e)
		{
			this.logger.Information("Document has changed. Document: " + e.DocInfo.DocName);

			// コンボボックスの選択状態を更新
			foreach (DocumentInfo info in this.comboBoxDocList.Items)
			{
				if (e.DocInfo.DocId.Equals(info.DocId))
				{
					this.comboBoxDocList.SelectedItem = info;
					break;
				}
			}

			// Add Page requires synchronized, unlocked, CanAddPage and a whiteboard-attribute
			// document. The button is updated only inside that check, while the menu always
			// receives canAdd, which is false when the check fails.
			bool canAdd = false;
			if (this.whiteboardClient.IsSynchronized && !this.whiteboardClient.IsLocked && this.whiteboardClient.CanAddPage)
			{
				if (DocumentAttribute.WHITEBOARD.Equals(e.DocInfo.Attribute))
				{
					canAdd = true;
				}
				this.buttonAddPage.Enabled = canAdd;
			}
			// Saving rights depend on the document, so the save button is re-evaluated for the new
			// document.
			this.SetSaveButtonEnabled(e.DocInfo);
			if (this.menu != null)
			{
				this.menu.SetDocument(e.DocInfo);
				this.menu.AddPageEnabled = canAdd;
			}
			// The tooltip shows the full description of the current document, which the 123-pixel
			// combo may truncate.
			toolTip.SetToolTip(comboBoxDocList, this.whiteboardClient.CurrentDocInfo.ToString());
		
			e.DocInfo = null;
		}

		/// <summary>
		/// 資料保存ボタン有効化設定
		/// </summary>
		/// <param name="docInfo">対象資料情報</param>
		private void SetSaveButtonEnabled(DocumentInfo docInfo)
		{
			// Saving is possible only when no save or registration is running, and only for
			// DocumentType.PowerPoint or Word documents that this user registered, or whiteboard
			// documents when this user is meeting master. For example, a master viewing another
			// user's whiteboard document of type PowerPoint gets an enabled button.
			bool isSaveEnabled = false;
			
			if (!this.savingDocument && !this.whiteboardClient.RegisteringDocument)
			{
				// 資料保存中でも資料登録中でもない場合
				
				bool isMaster = false;
				if (this.userList != null)
				{
					// Master rights count only when a user list has been set and contains this
					// UserId; otherwise isMaster stays false.
					UserInfo userInfo = this.userList.Search(this.UserId);
					if (userInfo != null && userInfo.Status.IsMeetingMaster == true)
					{
						// マスター権限がある
						isMaster = true;
					}
				}

				if (this.UserId.Equals(docInfo.RegistUserId) || ((DocumentAttribute.WHITEBOARD.Equals(docInfo.Attribute) && isMaster == true)))
				{
					// (1) 資料の登録者と自分が一致する場合 または
					// (2) ホワイトボード資料で自分がマスターの場合

					if (DocumentType.PowerPoint.Equals(docInfo.Type) || DocumentType.Word.Equals(docInfo.Type))
					{
						// PowerPointかWordならば有効化
						isSaveEnabled = true;
					}
				}
			}
			this.buttonSaveDocument.Enabled = isSaveEnabled;
			if (this.menu != null)
			{
				this.menu.SaveDocumentEnabled = isSaveEnabled;
			}
		}

		/// <summary>
		/// ページ変更時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_PageChanging(object sender, PageEventArgs e)
		{
			this.logger.Information("Page has changed. Page: " + e.PageInfo);

			// Saves the objects of the page being left, using the outgoing PageInfo, before the
			// client switches pages.
			this.flashControl.SaveObject(e.PageInfo);
			e.PageInfo = null;
		}

		/// <summary>
		/// ページ変更完了時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_PageShow(object sender, PageEventArgs e)
		{
			// Pages are loaded into the surface lazily: the client's cached data is added only if
			// the surface does not already hold that page.
			if (!this.flashControl.IsPageExist(e.PageInfo))
			{
				// 表示すべきデータが未登録の場合
				this.logger.Debug("Add pagedata to Flash.");
				CacheInfo info = this.whiteboardClient.GetCacheInfo(e.PageInfo);
				this.flashControl.AddPage(info);
			}
			
			this.logger.Debug("Show page: " + e.PageInfo);
			// The counter is refreshed from the client's current page before the surface shows the
			// page.
			this.UpdatePageNum();
			this.flashControl.ShowPage(e.PageInfo);
			e.PageInfo = null;
		}

		/// <summary>
		/// 資料情報最新化時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_DocumentInfoUpdated(object sender, DocumentEventArgs e)
		{
			this.logger.Debug("Document info has updated. Document: " + e.DocInfo);
			// The total page count can change, for example when a page is added, so the counter is
			// recomputed.
			this.UpdatePageNum();
			e.DocInfo = null;
		}

		/// <summary>
		/// オブジェクト描画時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_ObjectDrawn(object sender, DrawEventArgs e)
		{
			try
			{
				this.logger.Debug(@"Object has drawn. Page: " + e.PageInfo 
									+ @" object: " + e.DrawInfo.DrawXml 
									+ @" Type: " + e.DrawInfo.Type);

				// Applies a remote drawing; a failure is logged so that one bad object does not
				// stop the event.
				this.flashControl.Draw(e.PageInfo, e.DrawInfo);
			}
			catch (Exception exc)
			{
				this.logger.Error(exc.ToString());
			}
			
			e.DrawInfo = null;
			e.PageInfo = null;
		}

		/// <summary>
		/// オブジェクト削除時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_AllObjectErased(object sender, EraseEventArgs e)
		{
			this.logger.Debug(@"All object has erased. Page: " + e.PageInfo + @" UserID: " + e.UserInfo);

			// Erasure is scoped by the page and by the UserInfo carried in the event.
			this.flashControl.RemoveAllDrawnObject(e.PageInfo, e.UserInfo);

			e.PageInfo = null;
			e.UserInfo = null;
		}

		/// <summary>
		/// オブジェクトＺ順変更時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_ZOrderChanged(object sender, OperationEventArgs e)
		{
			this.logger.Debug(@"Object Z-Order has changed. Page: " + e.PageInfo + @" Object: " + e.OperationInfo.DrawXml + @" Type: " + e.OperationInfo.Type);

			// Applies a remote Z-order change; local changes travel the other way through
			// flashControl_FlashOperate.
			this.flashControl.ReplaceZOrder(e.OperationInfo);

			e.OperationInfo = null;
			e.PageInfo = null;
		}

		/// <summary>
		/// ロック取得開始時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_LockGot(object sender, EventArgs e)
		{
			// Selects the sync button before SetLockGotTools disables it, so the lock holder stays
			// synchronized while holding the lock.
			this.buttonSynchronize.Selected = true;
			this.SetLockGotTools(true);
		}

		/// <summary>
		/// ロック取得解除時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_LockReleased(object sender, EventArgs e)
		{
			// Re-enables the sync button and clears the lock display for this user.
			this.SetLockGotTools(false);
		}

		/// <summary>
		/// ロック完了時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_Locked(object sender, EventArgs e)
		{
			// Locked and Unlocked both go through LockTools, which handles the toolbar, page
			// navigation and menu in one place.
			this.LockTools(true);
		}

		/// <summary>
		/// ロック解除時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_Unlocked(object sender, EventArgs e)
		{
			this.LockTools(false);
		}

		/// <summary>
		/// 資料登録がキャンセルされた際に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_RegisterDocumentStop(object sender, EventArgs e)
		{
			return;
		}

		/// <summary>
		/// ページを追加できなくなった際に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void whiteboardClient_AddPageStop(object sender, EventArgs e)
		{
			// Disables Add Page on both the button and the menu; SetToolsEnabled or
			// DocumentChanged can enable it again only while CanAddPage allows it.
			this.buttonAddPage.Enabled = false;
			if (this.menu != null)
			{
				this.menu.AddPageEnabled = false;
			}
		}

		/// <summary>
		/// エラー発生時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">エラー情報</param>
		private void whiteboardClient_Error(object sender, ErrorEventArgs e)
		{
			// Client errors, save-thread errors and confirmation-form errors all arrive here and
			// are passed to ProcessError.
			this.ProcessError(e.errorInfo);
			e.errorInfo = null;
		}
		#endregion

		#region イベントハンドラー (画面日品)

		/// <summary>
		/// オープンピンボタンの選択状態変更時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonOpenClose_SelectedChanged(object sender, EventArgs e)
		{
			// Open shows both tool rows at the full height of the background image; closed halves
			// that height and disables the lower row. For example, an image 54 pixels high gives
			// 54 open and 27 closed.
			this.panelLowerTool.Enabled = this.buttonOpenClose.Selected;

			int height = this.panelTool.BackgroundImage.Height;
			if (!buttonOpenClose.Selected)
			{
				height /= 2;
			}
			panelTool.Height = height;

			// メニューバーのチェック状態を更新
			if (this.menu != null)
			{
				this.menu.DisplayToolChecked = buttonOpenClose.Selected;
			}

			string messageID = string.Empty;
			if (buttonOpenClose.Selected)
			{
				// The tooltip names the action a click would perform, so an open bar offers
				// "close".
				messageID = WhiteboardMessageKey.TOOLTIP_CLOSE;
			}
			else
			{
				messageID = WhiteboardMessageKey.TOOLTIP_OPEN;
			}
			toolTip.SetToolTip(this.buttonOpenClose.ToolTipControl, MessageUtil.GetMessageString(messageID));
		}

		/// <summary>
		/// 資料選択時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void comboBoxDocList_SelectionChangeCommitted(object sender, EventArgs e)
		{
			DocumentInfo selectedInfo = (DocumentInfo)this.comboBoxDocList.SelectedItem;
			// Only asks the client to switch; the combo selection is confirmed afterwards by
			// whiteboardClient_DocumentChanged.
			this.whiteboardClient.ChangeDocument(selectedInfo);
		}

		/// <summary>
		/// 先頭ページボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonHeadPage_Click(object sender, EventArgs e)
		{
			// Builds a new PageInfo from the current one with only PageNum changed; the client
			// reports the switch back through PageChanging and PageShow.
			PageInfo pageInfo = new PageInfo(this.whiteboardClient.CurrentPageInfo);			
			pageInfo.PageNum = 1;

			this.whiteboardClient.ChangePage(pageInfo);
		}

		/// <summary>
		/// 前ページボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonPrevPage_Click(object sender, EventArgs e)
		{
			PageInfo pageInfo = new PageInfo(this.whiteboardClient.CurrentPageInfo);
			// On page 1 the request is logged and dropped; from page 4 it asks for page 3.
			if (pageInfo.PageNum == 1)
			{
				this.logger.Warning("No more previous page exists.");
				return;
			}
			
			pageInfo.PageNum--;
			this.whiteboardClient.ChangePage(pageInfo);
		}

		/// <summary>
		/// 次ページボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonNextPage_Click(object sender, EventArgs e)
		{
			PageInfo pageInfo = new PageInfo(this.whiteboardClient.CurrentPageInfo);
			// On the last page the request is dropped; with 10 pages, page 7 asks for 8.
			if (pageInfo.PageNum == this.whiteboardClient.CurrentDocInfo.TotalPageNum)
			{
				this.logger.Warning("No more next page exists.");
				return;
			}

			pageInfo.PageNum++;
			this.whiteboardClient.ChangePage(pageInfo);
		}

		/// <summary>
		/// 最終ページボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonTailPage_Click(object sender, EventArgs e)
		{
			PageInfo pageInfo = new PageInfo(this.whiteboardClient.CurrentPageInfo);
			// Jumps straight to the total page count.
			pageInfo.PageNum = this.whiteboardClient.CurrentDocInfo.TotalPageNum;

			this.whiteboardClient.ChangePage(pageInfo);
		}

		/// <summary>
		/// 同期ボタンの選択状態変更時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonSynchronize_SelectedChanged(object sender, EventArgs e)
		{
			// The client's sync flag is set first. When the board is locked, only page navigation
			// follows, and an asynchronous user may browse; when it is unlocked, the drawing tools
			// follow the sync state instead.
			this.whiteboardClient.IsSynchronized = this.buttonSynchronize.Selected;

			if (this.whiteboardClient.IsLocked)
			{
				this.SetPageOperationEnabled(!this.whiteboardClient.IsSynchronized);
			}
			else
			{
				this.SetToolsEnabled(this.whiteboardClient.IsSynchronized);
			}

			string messageID = string.Empty;
			if (this.buttonSynchronize.Selected)
			{
				// The tooltip names the action a click would perform: while synchronized it offers
				// going asynchronous.
				messageID = WhiteboardMessageKey.TOOLTIP_ASYNCHRONIZE;
			}
			else
			{
				messageID = WhiteboardMessageKey.TOOLTIP_SYNCHRONIZE;
			}

			toolTip.SetToolTip(this.buttonSynchronize.ToolTipControl, MessageUtil.GetMessageString(messageID));

			// メニューバーのチェック状態変更
			if (this.menu != null)
			{
				this.menu.SynchronizationChecked = this.whiteboardClient.IsSynchronized;
				
				// Under a lock, the menu's page-change item follows the same rule as the buttons:
				// enabled only when asynchronous.
				if (this.whiteboardClient.IsLocked)
				{
					// 非同期にされた場合、ページ切り替え可能
					this.menu.ChangePageEnabled = !this.whiteboardClient.IsSynchronized;
				}
			}

		}
				

		/// <summary>
		/// ページ追加ボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonAddPage_Click(object sender, EventArgs e)
		{
			// The new page reaches the surface later through whiteboardClient_PageAdd.
			this.whiteboardClient.AddPage();
		}

		/// <summary>
		/// 資料保存ボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonSaveDocument_Click(object sender, EventArgs e)
		{
			// Always saves the document currently shown; SaveDocument handles the dialog and the
			// background thread.
			this.SaveDocument(this.whiteboardClient.CurrentDocInfo);
		}

		/// <summary>
		/// ズーム変更時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void comboBoxZoom_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Reads the selected item, or the text if nothing is selected, and strips "%"; "150%"
			// becomes 150 and a scale of 1.5. Int32.Parse throws on non-numeric text, and the
			// items built in WhiteboardControl_Load are all integers.
			string text = (this.comboBoxZoom.SelectedItem != null ? this.comboBoxZoom.SelectedItem.ToString() : this.comboBoxZoom.Text).Replace(PERCENT, string.Empty);
			int percent = Int32.Parse(text);
			float scale = percent/100f;

			this.flashControl.SetScale(scale);
			if (this.menu != null)
			{
				this.menu.ZoomScale = percent;
			}
		}

		/// <summary>
		/// 選択ボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonSelection_Click(object sender, EventArgs e)
		{
			// Every tool button goes through SelectTool, which keeps the buttons, the surface and
			// the menu consistent.
			this.SelectTool(WhiteboardToolType.Selection);
		}

		/// <summary>
		/// 手のひらツールボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonHand_Click(object sender, EventArgs e)
		{
			this.SelectTool(WhiteboardToolType.Hand);
		}

		/// <summary>
		/// 消しゴムボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonEraser_Click(object sender, EventArgs e)
		{
			this.SelectTool(WhiteboardToolType.Eraser);
		}

		/// <summary>
		/// 全消去ボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonAllErase_Click(object sender, EventArgs e)
		{
			// The page is captured before the confirmation, so the erase targets the page that was
			// current at click time; the lock is checked only after the user confirms.
			PageInfo pageInfo = new PageInfo(this.whiteboardClient.CurrentPageInfo);
			DialogResult result = MessageBox.Show(MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_ERASEALLCONFIRMATIONMESSAGE),
											MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_ERASEALLCONFIRMATIONCAPTION),
											MessageBoxButtons.OKCancel);

			if (result == DialogResult.OK)
			{
				if (this.whiteboardClient.IsLocked)
				{
					MessageBox.Show(MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_CANNOTALLCLEARINLOCK),
												MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_ERASEALLCONFIRMATIONCAPTION),
												MessageBoxButtons.OK,
												MessageBoxIcon.Warning);
					return;
				}

				this.logger.Information("Erase all object. Document: " + pageInfo);
				// The surface is cleared when the client reports back through
				// whiteboardClient_AllObjectErased.
				this.whiteboardClient.RemoveAllObject(pageInfo);
			}
		}

		/// <summary>
		/// テキストボックスボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonTextBox_Click(object sender, EventArgs e)
		{
			// Chooses the text box tool through SelectTool.
			this.SelectTool(WhiteboardToolType.TextBox);
		}
		
		/// <summary>
		/// ペンボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonPen_Click(object sender, EventArgs e)
		{
			// Chooses the pen tool through SelectTool.
			this.SelectTool(WhiteboardToolType.Pen);
		}

		/// <summary>
		/// マーカークリック時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonMarker_Click(object sender, EventArgs e)
		{
			// Chooses the marker tool through SelectTool.
			this.SelectTool(WhiteboardToolType.Marker);
		}

		/// <summary>
		/// 図形ボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonFigure_Click(object sender, EventArgs e)
		{
			// A plain click reuses the figure last chosen in figureControl without opening the
			// drop-down.
			this.SelectTool(this.figureControl.FigureTool);
		}

		/// <summary>
		/// 取得画面貼り付けボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonCapture_Click(object sender, EventArgs e)
		{
			try
			{
				// A null image means the clipboard held no usable picture and is reported as
				// NoImageCapturedError; an InvalidOperationException is mapped to
				// CapturedImageTooLargeError; other exceptions are only logged.
				ImageInfo cache = this.whiteboardClient.CreateCaptureImage();
				if (cache == null)
				{
					// クリップボードからのキャプチャ情報がnullだったら終了
					this.logger.Warning("No Image object in Clipboard.");
					ErrorInfo eventArgs = new ErrorInfo();
					eventArgs.Error = WhiteboardError.NoImageCapturedError;
					this.ProcessError(eventArgs);

					return;
				}

				this.logger.Information(@"Paste capture image. Document: "
										+ this.whiteboardClient.CurrentDocInfo 
										+ @" Page: "
										+ this.whiteboardClient.CurrentPageInfo.PageNum);

				// The image is placed on the local surface; it is not sent to the client here.
				this.flashControl.DrawImage(cache);
			}
			catch (InvalidOperationException)
			{
				ErrorInfo eventArgs = new ErrorInfo();
				eventArgs.Error = WhiteboardError.CapturedImageTooLargeError;
				this.ProcessError(eventArgs);
			}
			catch (Exception exc)
			{
				this.logger.Error(exc.ToString());
			}
		}

		/// <summary>
		/// 色選択ボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonSelectColor_Click(object sender, EventArgs e)
		{
			// テキスト描画中か
			if (this.flashControl.InputingText)
			{
				// Marks a text attribute change in progress so that WhiteboardControl_Deactivate,
				// which fires when the modal dialog takes focus, leaves the text input focused.
				this.textPropertyChanging = true;
			}

			// 現在の色を記録
			Color originalColor = this.colorDialog.Color;
			// The previous color is kept so that it can be restored if a lock arrives while the
			// dialog is open.
			DialogResult result = this.colorDialog.ShowDialog();

			if (this.whiteboardClient.IsLocked)
			{
				//現在ロック中の場合
				this.colorDialog.Color = originalColor;
				// Under a lock the dialog's color is restored and the surface is left unchanged.
				return;
			}

			this.textPropertyChanging = false;

			// 色付け操作中
			if (result == DialogResult.OK)
			{
				this.logger.Information("Color changed: " + this.colorDialog.Color);
				// On OK both the drawing color and the sample swatch take the new color.
				this.flashControl.LineColor = this.colorDialog.Color;
				this.colorSample.BackColor = this.colorDialog.Color;
			}

			if (this.flashControl.InputingText)
			{
				// After the dialog the surface gets its text input focus back, so typing continues
				// in the same text box.
				this.flashControl.Focus();
				this.flashControl.SetInputFocus();
			}
		}

		/// <summary>
		/// フォント選択ボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonSelectFont_Click(object sender, EventArgs e)
		{
			// テキスト描画中か
			if (this.flashControl.InputingText)
			{
				this.textPropertyChanging = true;
			}

			// 現在のフォントを記憶
			Font originalFont = (Font)this.fontDialog.Font.Clone();
			DialogResult result = this.fontDialog.ShowDialog();

			if (this.whiteboardClient.IsLocked)
			{
				//ロック中である場合
				this.fontDialog.Font.Dispose();
				this.fontDialog.Font = originalFont;
				return;
			}

			this.textPropertyChanging = false;

			// フォント付け操作中
			if (result == DialogResult.OK)
			{
				this.logger.Information("Textbox font changed: " + this.fontDialog.Font);
				// The surface receives the dialog's own Font instance.
				this.flashControl.TextFont = this.fontDialog.Font;
			}

			if (this.flashControl.InputingText)
			{
				this.flashControl.Focus();
				this.flashControl.SetInputFocus();
			}
		}

		/// <summary>
		/// ロックボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonLock_Click(object sender, EventArgs e)
		{
			// Toggles the lock according to whether this user holds it; the resulting state
			// arrives through whiteboardClient_LockGot or whiteboardClient_LockReleased.
			if (this.whiteboardClient.HasLock)
			{
				this.logger.Information("Release lock.");

				this.whiteboardClient.RequestReleaseLock();
			}
			else
			{
				this.logger.Information("Get lock.");

				this.whiteboardClient.RequestGetLock();
			}
		}

		/// <summary>
		/// Tabキーが押された時の処理
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">キー押下イベント引数</param>
		private void Control_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Tab is handled here so that focus moves between toolbar controls; Ctrl+Tab is left
			// alone and Shift+Tab moves backward.
			if (e.KeyCode == Keys.Tab)
			{
				//TABキーが入力された場合は、フォーカスを変える
				//キーイベントでフォーカスの初期化を行わない
				if (!e.Control)
				{
					bool forward = true;
					if (e.Shift)
					{
						//SHIFTキーが押されている場合は、フォーカスを前に戻す
						forward = false;
					}

					// Moves to the next or previous tab stop, including nested controls and
					// wrapping at the ends; setting IsInputKey stops the key from also being
					// processed as normal dialog navigation.
					this.SelectNextControl((Control)sender, forward, true, true, true);
					e.IsInputKey = true;
				}
			}
			else if (e.KeyCode == Keys.W && e.Control)
			{
				this.OpenDocumentList();
			}

			//Ctrl+Wキーは別途処理を行わせるための呼び出し
			this.OnControlKeyDown(e);
		}
		#endregion

		#region イベントハンドラ（メニュー）

		/// <summary>
		/// 資料登録メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_RegisterDocumentClicked(object sender, EventArgs e)
		{
			// The registration count is checked before any dialog opens, the same check that
			// WhiteboardControl_DragDrop makes.
			if (!this.whiteboardClient.CanRegisterDocument)
			{
				this.logger.Warning("Max count of documents has registerd.");
				ErrorInfo info = new ErrorInfo();
				info.Error = WhiteboardError.MaxRegisterCountOverError;
				this.ProcessError(info);
				return;
			}
			this.RegisterDocument();
		}

		/// <summary>
		/// ページ追加メニュー押下時に実行するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_AddPageClicked(object sender, EventArgs e)
		{
			// The menu items reuse the button handlers, so menu and toolbar behave identically.
			this.buttonAddPage_Click(sender, e);
		}

		/// <summary>
		/// 資料保存メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_SaveDocumentCliked(object sender, EventArgs e)
		{
			this.buttonSaveDocument_Click(sender, e);
		}

		/// <summary>
		/// 表示資料変更メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_DocumentSelected(object sender, DocumentEventArgs e)
		{
			this.whiteboardClient.ChangeDocument(e.DocInfo);
		}

		/// <summary>
		/// 選択解除メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_UnselectionClieked(object sender, EventArgs e)
		{
			this.flashControl.UnselectObject();
			// Disables the menu item directly instead of waiting for a selection-change event.
			this.menu.UnselecteionEnabled = false;
		}

		/// <summary>
		/// 取得画面貼り付けメニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_DrawCaptureImageClicked(object sender, EventArgs e)
		{
			this.buttonCapture_Click(sender, e);
		}

		/// <summary>
		/// 表示倍率変更メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_ZoomChanged(object sender, ZoomEventArgs e)
		{
			// A menu scale of 200 selects "200%" and then runs the same handler as a user choice,
			// which falls back to the combo text if no item is selected.
			this.comboBoxZoom.SelectedItem = e.Scale + PERCENT;
			this.comboBoxZoom_SelectionChangeCommitted(this, new EventArgs());
		}

		/// <summary>
		/// フォント選択メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_SelectFontClicked(object sender, EventArgs e)
		{
			this.buttonSelectFont_Click(sender, e);
		}

		/// <summary>
		/// 線の太さ変更メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_LineWidthChanged(object sender, LineWidthEventArgs e)
		{
			// True steps the width up and false steps it down; SetLineWidth then pushes the result
			// to the surface.
			this.SetLineWidth(e.IsBold);
		}

		/// <summary>
		/// 色選択メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_SelectColorClicked(object sender, EventArgs e)
		{
			this.buttonSelectColor_Click(sender, e);
		}

		/// <summary>
		/// ツール変更メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情便</param>
		private void menu_ToolSelected(object sender, ToolEventArgs e)
		{
			this.SelectTool(e.Tool);
		}

		/// <summary>
		/// 全消去メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_AllEraseClicked(object sender, EventArgs e)
		{
			this.buttonAllErase_Click(sender, e);
		}

		/// <summary>
		/// ページ変更メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_PageChanged(object sender, PageChangedEventArgs e)
		{
			// Each menu page command reuses the matching button handler and its boundary checks;
			// any other type does nothing.
			switch (e.Type)
			{
				case ChangePageType.Head:
					this.buttonHeadPage_Click(sender, e);
					break;
				case ChangePageType.Previous:
					this.buttonPrevPage_Click(sender, e);
					break;
				case ChangePageType.Next:
					this.buttonNextPage_Click(sender, e);
					break;
				case ChangePageType.Tail:
					this.buttonTailPage_Click(sender, e);
					break;
			}
		}

		/// <summary>
		/// Ｚ順変更メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_OrderClicked(object sender, OrderChangedEventArgs e)
		{
			MoveType type = e.Type;
			// Only asks the surface for the move; the request to the client is sent from
			// flashControl_FlashOperate.
			this.flashControl.GetReplaceZOrderInfo(type);
		}

		/// <summary>
		/// ロックメニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_LockChanged(object sender, EventArgs e)
		{
			this.buttonLock_Click(sender, e);
		}

		/// <summary>
		/// 同期メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_SynchronizationChanged(object sender, EventArgs e)
		{
			// Flipping the button's selection lets buttonSynchronize_SelectedChanged do the actual
			// work.
			this.buttonSynchronize.Selected = !this.buttonSynchronize.Selected;
		}

		/// <summary>
		/// 水平ツールバー表示メニュー押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void menu_ToolDisplayChanged(object sender, EventArgs e)
		{
			// Flipping the button's selection lets buttonOpenClose_SelectedChanged resize the bar
			// and update the menu.
			this.buttonOpenClose.Selected = !this.buttonOpenClose.Selected;
		}

		#endregion

		#region イベントハンドラ (その他)

		/// <summary>
		/// 資料登録ファイルオープンボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void openFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// An unknown document type shows a warning, and e.Cancel keeps the dialog open for
			// another choice.
			FileInfo fileInfo = new FileInfo(this.openFileDialog.FileName);
			DocumentType type = this.whiteboardClient.GetDocumentType(fileInfo);
			if (DocumentType.Unknown.Equals(type))
			{
				ErrorInfo info = new ErrorInfo();
				info.Error = WhiteboardError.UnsupportedDocumentError;
				this.ProcessError(info);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// 資料保存ファイルオープンボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void saveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The required extension is .ppt for whiteboard documents and the base document's
			// extension for all others. The comparison is exact, so ".PPT" does not match ".ppt".
			DocumentInfo target = (DocumentInfo)this.saveFileDialog.Tag;
			string fileName = this.saveFileDialog.FileName;
			FileInfo fileInfo = new FileInfo(fileName);

			string extension = string.Empty;
			if (DocumentAttribute.WHITEBOARD.Equals(target.Attribute))
			{
				// ホワイトボード資料はpptに決め打ちする
				extension = @".ppt";
			}
			else
			{
				FileInfo targetFileInfo = new FileInfo(target.BaseDocument);
				extension = targetFileInfo.Extension;
			}
			
			if (!fileInfo.Extension.Equals(extension))
			{
				ErrorInfo info = new ErrorInfo();
				info.Error = WhiteboardError.InvalidSaveFileExtensionError;
				this.ProcessError(info);
				e.Cancel = true;
			}

			// Saving over the original base document is refused; both checks can fail together,
			// showing two messages before the dialog stays open.
			if(fileName.Equals(target.BaseDocument))
			{
				//保存ファイルと選択された資料が同じである場合
				this.logger.Warning("Can not overwrite base document.");
				ErrorInfo info = new ErrorInfo();
				info.Error = WhiteboardError.OverwriteBaseDocumentError;
				this.ProcessError(info);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// 資料事前登録キャンセルボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void registeringMessageBox_Canceled(object sender, EventArgs e)
		{
			// Cancels only while registration is still running; the box's Cancel button is enabled
			// only during translation.
			if (this.whiteboardClient.RegisteringDocument)
			{
				this.whiteboardClient.CancelRegisteringDocument(false);
			}
		}

		/// <summary>
		///  クリップボードタイマー通知時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void ClipboardTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// Runs every 1000 ms, as set in InitializeComponent, and polls the clipboard.
				// Capture is enabled only when an image is present, the board is unlocked and this
				// user is synchronized.
				bool captureEnabled = false;
				if (Clipboard.ContainsImage() && !this.whiteboardClient.IsLocked && this.whiteboardClient.IsSynchronized)
				{
					captureEnabled = true;
				}

				// This overrides within a second the capture state that SetToolsEnabled set.
				this.buttonCapture.Enabled = captureEnabled;
				if (this.menu != null)
				{
					this.menu.DrawCaptureImageEnabled = captureEnabled;
				}
			}
			catch
			{
				// 無視
			}
		}

		/// <summary>
		/// コントロールロードイベント処理
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void WhiteboardControl_Load(object sender, EventArgs e)
		{
			this.logger.Debug(@"WhiteboardControl is loaded.");
			// Sharing the client's capture folder lets flashControl_FlashDraw find image files in
			// the same place.
			this.flashControl.CaptureFolder = this.whiteboardClient.CaptureFolder;

			// 各コンポーネントを設定
			// ズーム商品の設定
			WhiteboardControlSettings settings = new WhiteboardControlSettings();
			string zoomScale = settings.ZoomScale;

			// Replaces the designer's zoom list with the configured one; entries that are not
			// integers are skipped, so "400,abc,100" yields "400%" and "100%".
			string[] zoomList = zoomScale.Split(SPRITTER_CHAR);
			List<int> intZoomList = new List<int>();
			int intValue = 0;

			this.comboBoxZoom.Items.Clear();
			foreach(string item in zoomList)
			{
				if(Int32.TryParse(item,out intValue))
				{
					//文字列整数を整数にパースできる場合
					intZoomList.Add(intValue);
					this.comboBoxZoom.Items.Add(intValue.ToString() + PERCENT);
				}
			}

			// Shows the configured default scale; the surface reports the actual scale later
			// through flashControl_FlashShowPage.
			this.comboBoxZoom.Text = settings.ZoomScaleDefault + PERCENT;

			//線の太さ
			upDownLineWidth.PointMaxSize = settings.LineWidthMax;
			upDownLineWidth.PointMinSize = settings.LineWidthMinimum;
			upDownLineWidth.PointSize = settings.LineWidthDefault;

			//フォント
			Font font = MessageUtil.GetMessageFont("$font_Whiteboard_TextBoxFont");
			// The dialog gets a new font with only family and size, while the surface keeps the
			// message font itself.
			this.fontDialog.Font = new Font(font.FontFamily, font.Size);
			this.flashControl.TextFont = font;
		
			#region 多言語
			// All captions and fonts are replaced with localized strings here, overriding the text
			// set in InitializeComponent.
			this.labelHeader.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.TITLE);
			this.labelHeader.Font = MessageUtil.GetMessageFont(WhiteboardMessageKey.FONT_TITLE);

			this.buttonOpenClose.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_OPENCLOSE);
			this.comboBoxDocList.Font = MessageUtil.GetMessageFont(WhiteboardMessageKey.FONT_TOOL);
			this.buttonHeadPage.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_HEADPAGE);
			this.buttonPrevPage.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_PREVIOUSPAGE);
			this.buttonNextPage.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_NEXTPAGE);
			this.buttonTailPage.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_TAILPAGE);
			this.buttonLock.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_LOCK);
			this.buttonSynchronize.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_SYNCHRONIZE);
			this.buttonAddPage.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_ADDPAGE);
			this.buttonSaveDocument.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_SAVEDOCUMENT);

			this.comboBoxZoom.Font = MessageUtil.GetMessageFont(WhiteboardMessageKey.FONT_TOOL);
			this.buttonSelection.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_SELECTION);
			this.buttonHand.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_HAND);
			this.buttonEraser.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_ERASER);
			this.buttonAllErase.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_ALLERASE);
			this.buttonTextBox.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_TEXTBOX);
			this.buttonPen.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_PEN);
			this.buttonMarker.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_MARKER);
			this.buttonFigure.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_FIGURE);
			this.buttonCapture.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_PASTECAPTURE);
			this.buttonSelectColor.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_COLOR);
			this.labelLineWidth.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.LABEL_LINEWIDTH);
			this.labelLineWidth.Font = MessageUtil.GetMessageFont(WhiteboardMessageKey.FONT_TOOL);
			// Appends "..." to show that the button opens a dialog.
			this.buttonSelectFont.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_FONT) + OPENDIALOG_TEXT;
			this.buttonSelectFont.Font = MessageUtil.GetMessageFont(WhiteboardMessageKey.FONT_TOOL);

			// The initial tooltips assume an open bar and a synchronized view, matching Selected =
			// true on buttonOpenClose and buttonSynchronize in InitializeComponent.
			this.toolTip.SetToolTip(this.buttonOpenClose.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_CLOSE));
			this.toolTip.SetToolTip(this.buttonHeadPage.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_HEADPAGE));
			this.toolTip.SetToolTip(this.buttonPrevPage.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_PREVIOUSPAGE));
			this.toolTip.SetToolTip(this.buttonNextPage.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_NEXTPAGE));
			this.toolTip.SetToolTip(this.buttonTailPage.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_TAILPAGE));
			this.toolTip.SetToolTip(this.buttonLock.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_LOCK));
			this.toolTip.SetToolTip(this.buttonSynchronize.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_ASYNCHRONIZE));
			this.toolTip.SetToolTip(this.buttonAddPage.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_ADDPAGE));
			this.toolTip.SetToolTip(this.buttonSaveDocument.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_SAVEDOCUMENT));
			this.toolTip.SetToolTip(this.comboBoxZoom, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_ZOOM));
			this.toolTip.SetToolTip(this.buttonSelection.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_SELECTION));
			this.toolTip.SetToolTip(this.buttonHand.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_HAND));
			this.toolTip.SetToolTip(this.buttonEraser.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_ERASER));
			this.toolTip.SetToolTip(this.buttonAllErase.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_ALLERASE));
			this.toolTip.SetToolTip(this.buttonTextBox.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_TEXTBOX));
			this.toolTip.SetToolTip(this.buttonPen.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_PEN));
			this.toolTip.SetToolTip(this.buttonMarker.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_MARKER));
			this.toolTip.SetToolTip(this.buttonFigure.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_FIGURE));
			this.toolTip.SetToolTip(this.buttonCapture.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_PASTECAPTURE));
			this.toolTip.SetToolTip(this.buttonSelectColor.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_COLOR));
			this.toolTip.SetToolTip(this.upDownLineWidth, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_LINEWIDTH));
			this.toolTip.SetToolTip(this.buttonSelectFont.ToolTipControl, MessageUtil.GetMessageString(WhiteboardMessageKey.TOOLTIP_FONT));
			#endregion

			// The menu's zoom list is the same filtered list as the combo's, with the same
			// default.
			if (this.menu != null)
			{
				// ズーム商品の設定
				this.menu.AddZoomScale(intZoomList.ToArray(), settings.ZoomScaleDefault);
			}
            //ロードイベントはウィンドウが作られる際に２度以上発生する。
            //起動イベントが動作していた場合は、ロード時にデータを持ってこない
            if(whiteboardClient.BootCompleted)
            {            
			    //フォームがロードした時点では、ファイクラは起動していないため、リストの取得は出来ない
			    this.whiteboardClient.RequestGetDocumentList();
			    //フォームがロードした時にファイクラが起動していた場合、共有ページを受け取る場合
			    //資料リストを表示後、共有ページ表示は反映されないが
			    //チェック表示を反映させるために共有ページ情報の取得を行う
			    this.whiteboardClient.ShowSyncPage();
            }
			//ロックしていた場合は、ロックを反映させる
			LockTools(whiteboardClient.IsLocked);
		}
		#endregion

		#region 図形描画のドラッグアンドドロップ管理

		/// <summary>
		/// ドラッグエンター
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void WhiteboardControl_DragEnter(object sender, DragEventArgs e)
		{
			//ドラッグエンターイベントのエフェクトの設定だけでは
			//WhiteboardControlのエリア内にドラッグした場合に
			//DragOverイベントでデフォルトのエフェクト(Copy)になるため
			//ドラッグエンター・ドラッグオーバーイベント両方でエフェクトを設定する
			this.CheckDragedFile(e);
		}

		/// <summary>
		/// ドラッグオーバー
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void WhiteboardControl_DragOver(object sender, DragEventArgs e)
		{
			// DragEnter and DragOver both set the effect, as the comment in
			// WhiteboardControl_DragEnter explains.
			this.CheckDragedFile(e);
		}

		/// <summary>
		/// ドラッグファイルチェック
		/// </summary>
		/// <param name="e">ドラッグイベント情報</param>
		private void CheckDragedFile(DragEventArgs e)
		{
			// GetData returns null for data that is not a file drop; the condition tests
			// GetDataPresent before filePathList.Length, so that null is never dereferenced.
			string[] filePathList = (string[])e.Data.GetData(DataFormats.FileDrop, false);

			// Dropping is allowed only while unlocked, synchronized and idle (no registration, no
			// save) and with exactly one file; two files give DragDropEffects.None.
			if (!this.whiteboardClient.IsLocked && this.whiteboardClient.IsSynchronized
				&& !this.whiteboardClient.RegisteringDocument && !this.savingDocument
				&& e.Data.GetDataPresent(DataFormats.FileDrop) && filePathList.Length == 1)
			{
				//ロック中では無い かつ 同期中 かつ 資料登録中ではない かつ 資料保存中ではない かつ ファイル形式であり かつ ドラッグされたデータのファイル数が1ファイル の場合

				FileInfo fileInfo = new FileInfo(filePathList[0]);
				// A supported document type allows the drop; an unknown type falls through to
				// None.
				DocumentType docType = this.whiteboardClient.GetDocumentType(fileInfo);

				if (docType != DocumentType.Unknown)
				{
					//処理可能なファイルである場合
					e.Effect = DragDropEffects.All;	//全てを可
					return;
				}
			}

			//上記条件を満たさない場合
			e.Effect= DragDropEffects.None;	//無効
		}

		/// <summary>
		/// ドラッグドロップイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void WhiteboardControl_DragDrop(object sender, DragEventArgs e)
		{
			// The registration count is checked first, as for the menu command; an earlier refusal
			// in CheckDragedFile means this runs only for a single accepted file.
			if (!this.whiteboardClient.CanRegisterDocument)
			{
				this.logger.Warning("Max count of documents has registerd.");
				ErrorInfo info = new ErrorInfo();
				info.Error = WhiteboardError.MaxRegisterCountOverError;
				this.ProcessError(info);
				return;
			}

			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			// Only the first path is used; CheckDragedFile allowed the drop only when there was
			// exactly one.
			string filePath = files[0];
			this.logger.Information("Register document: " + filePath);

			//保存時にファイル長が260文字を超えそうならば、警告する。
			//ユーザから変更してOKのクリックがあれば、登録を開始する。
			if (CheckSaveFileLength(filePath))
			{
				// CheckSaveFileLength returning true means a future save path would exceed 260
				// characters; only OK continues with registration.
				if (MessageBox.Show(this,
									MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_SAVEFILELENGTHTOOLONG),
									MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_REGISTERINGCAPTION),
									MessageBoxButtons.OKCancel) != DialogResult.OK)
				{
					return;
				}
			}

			//レジスタ開始
			this.whiteboardClient.RegisterDocument(filePath);
		}

		#endregion

		/// <summary>
		/// パネル大きさ変更時のパネル（ページ表示用）表示位置更新
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void panelTool_SizeChanged(object sender, EventArgs e)
		{
			// Centers the page tools: a 714-pixel bar and a 145-pixel group give 357 - 72 = 285
			// with integer division.
			this.panelPageTool.Left = this.panelTool.Width / 2 - this.panelPageTool.Width / 2; 
		}

		/// <summary>
		/// 資料描画図形選択ボタン押下時に発火するイベント
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void figureControl_FigureChanged(object sender, EventArgs e)
		{
			// The drop-down closes before the tool changes, and the chosen figure becomes the
			// active tool.
			this.buttonFigure.CloseDropDown();
			this.SelectTool(this.figureControl.FigureTool);
		}


		#region プライベートメソッド
		
		/// <summary>
		/// メニュー追加
		/// </summary>
		private void AddMenu()
		{
			// Without a menu there is nothing to subscribe; each call with a menu adds one
			// subscription per event.
			if (this.menu == null)
			{
				return;
			}
			menu.ToolDisplayChanged += new EventHandler(menu_ToolDisplayChanged);
			menu.SynchronizationChanged += new EventHandler(menu_SynchronizationChanged);
			menu.LockChanged += new EventHandler(menu_LockChanged);
			menu.OrderChanged += new EventHandler<OrderChangedEventArgs>(menu_OrderClicked);
			menu.PageChanged += new EventHandler<PageChangedEventArgs>(menu_PageChanged);
			menu.ToolSelected += new EventHandler<ToolEventArgs>(menu_ToolSelected);
			menu.AllEraseClicked += new EventHandler(menu_AllEraseClicked);
			menu.SelectColorClicked += new EventHandler(menu_SelectColorClicked);
			menu.LineWidthChanged += new EventHandler<LineWidthEventArgs>(menu_LineWidthChanged);
			menu.SelectFontClicked += new EventHandler(menu_SelectFontClicked);
			menu.ZoomChanged += new EventHandler<ZoomEventArgs>(menu_ZoomChanged);
			menu.DrawCaptureImageClicked += new EventHandler(menu_DrawCaptureImageClicked);
			menu.UnselectionClieked += new EventHandler(menu_UnselectionClieked);
			menu.DocumentSelected += new EventHandler<DocumentEventArgs>(menu_DocumentSelected);
			menu.SaveDocumentCliked += new EventHandler(menu_SaveDocumentCliked);
			menu.AddPageClicked += new EventHandler(menu_AddPageClicked);
			menu.RegisterDocumentClicked += new EventHandler(menu_RegisterDocumentClicked);
		}

		/// <summary>
		/// 操作ツール選択
		/// </summary>
		/// <param name="tool">操作ツール</param>
		private void SelectTool(WhiteboardToolType tool)
		{
			// The button for the surface's current tool is looked up before flashControl.Tool
			// changes; reversing the order would deselect the new tool's button instead of the old
			// one.
			ImageToggleButton unselect = null;
			this.toolTable.TryGetValue(this.flashControl.Tool, out unselect);
			if (unselect != null)
			{
				unselect.Selected = false;
			}

			ImageToggleButton select = null;
			this.toolTable.TryGetValue(tool, out select);
			if (select != null)
			{
				// Going from Pen to Rectangle turns buttonPen off and the rectangle button inside
				// figureControl on.
				select.Selected = true;
			}

			ImageToggleButton figure = null;
			// Only the boolean result of TryGetValue is used, so buttonFigure is lit exactly for
			// Ellipse, Line and Rectangle.
			this.buttonFigure.Selected = this.figureTable.TryGetValue(tool, out figure);

			this.flashControl.Tool = tool;
			if (this.menu != null)
			{
				this.menu.SelectedTool = tool;
			}
		}

		/// <summary>
		/// ロック操作取得状態による操作スイッチ
		/// </summary>
		/// <param name="getsLock">ロック取得状態</param>
		private void SetLockGotTools(bool getsLock)
		{
			// ロックボタン表示変更
			this.buttonLock.Selected = getsLock;

			// 同期ボタン無効化・有効化
			this.buttonSynchronize.Enabled = !getsLock;

			// ロック表示
			this.flashControl.ShowLockIcon(getsLock);

			// While this user holds the lock, synchronization cannot be switched off from the
			// toolbar or the menu.
			if (this.menu != null)
			{
				this.menu.SynchronizationEnabled = !getsLock;
				this.menu.LockChecked = getsLock;
			}
		}

		/// <summary>
		/// ロック状態による操作スイッチ
		/// </summary>
		/// <param name="isLocked">ロック状態</param>
		private void LockTools(bool isLocked)
		{
			// The lock button is disabled while someone else holds the lock; tools and navigation
			// change only for synchronized users. Locked while asynchronous, for example, leaves
			// pageOperationEnabled true.
			this.logger.Debug("Lock tools: " + isLocked);

			// ロック状態切り替え
			this.buttonLock.Enabled = !isLocked;

			// ロック表示
			this.flashControl.ShowLockIcon(isLocked);

			bool pageOperationEnabled = true;
			if (this.whiteboardClient.IsSynchronized)
			{
				// 同期中であれば、ツールバー有効化
				this.SetToolsEnabled(!isLocked);
				this.SetPageOperationEnabled(!isLocked);

				pageOperationEnabled = !isLocked;
			}

			// メニューバー更新
			if (this.menu != null)
			{
				this.menu.LockEnabled = !isLocked;
				this.menu.ChangePageEnabled = pageOperationEnabled;
			}
		}

		/// <summary>
		/// 操作ツール有効化設定
		/// </summary>
		/// <param name="enabled">有効化フラグ</param>
		private void SetToolsEnabled(bool enabled)
		{
			this.logger.Debug("Set tools to " + enabled);

			// 各種ツール / 同期中 かつ 現在表示中の資料がホワイトボードであれば、ページ追加ボタン有効

			bool canAdd = false;
			// Add Page needs a whiteboard-attribute document and CanAddPage, and then follows
			// enabled; in every other case it is off.
			if (DocumentAttribute.WHITEBOARD.Equals(this.whiteboardClient.CurrentDocInfo.Attribute) 
				&& this.whiteboardClient.CanAddPage)
			{
				// 現在表示中の資料がホワイトボードであれば、ページ追加
				canAdd = enabled;
			}
			this.buttonAddPage.Enabled = canAdd;

			// 選択ツール
			this.buttonSelection.Enabled = enabled;

			// 消しゴムや全消去ボタンも有効
			this.buttonEraser.Enabled = enabled;
			this.buttonAllErase.Enabled = enabled;
			this.buttonTextBox.Enabled = enabled;
			this.buttonPen.Enabled = enabled;
			this.buttonMarker.Enabled = enabled;
			this.buttonFigure.Enabled = enabled;
			this.buttonCapture.Enabled = enabled;
			this.buttonSelectColor.Enabled = enabled;
			this.buttonSelectFont.Enabled = enabled;
			this.upDownLineWidth.Enabled = enabled;

			// With the Hand tool active, flashControl.Locked is left unchanged.
			if (this.flashControl.Tool != WhiteboardToolType.Hand)
			{
				// 手のひらツールではない場合のみロックする。
				this.flashControl.Locked = !enabled;
			}

			// メニューに反映
			if (this.menu != null)
			{
				this.menu.ToolEnabled = enabled;
				this.menu.AddPageEnabled = canAdd;

				// 資料を事前登録中または保存中では無い場合、事前登録可能とする。
				bool register = false;
				// Registration from the menu needs enabled tools and neither a registration nor a
				// save in progress.
				if (enabled && !this.whiteboardClient.RegisteringDocument && !this.savingDocument) 
				{
					register = true;
				}
				this.menu.RegisterDocumentEnabled = register;

				this.menu.SelectColorEnabled = enabled;
				this.menu.LineWidthEnabled = enabled;
				this.menu.SelectFontEnabled = enabled;
				// Change Order follows the current selection rather than the enabled flag.
				this.menu.ChangeOrderEnabled = this.flashControl.ObjectSelected;
			}
		}

		/// <summary>
		/// ページ操作設定
		/// </summary>
		/// <param name="enabled">操作可能フラグ</param>
		private void SetPageOperationEnabled(bool enabled)
		{
			this.logger.Debug("Set page operation to " + enabled);

			// 資料選択
			this.comboBoxDocList.Enabled = enabled;

			// 先頭ページ・前ページボタン
			bool prevPageEnabled = false;
			// Head and Previous require a page after the first; Next and Tail require a page
			// before the last. On page 1 of 1 all four are off; on page 2 of 3 all four follow
			// enabled.
			if (this.whiteboardClient.CurrentPageInfo.PageNum > 1)
			{
				// 現在表示中のページが最初のページ以外であれば、遷移可能
				prevPageEnabled = enabled;
			}
			this.buttonHeadPage.Enabled = prevPageEnabled;
			this.buttonPrevPage.Enabled = prevPageEnabled;

			// 次ページ・最終ページボタン
			bool nextPageEnabled = false;
			if (this.whiteboardClient.CurrentPageInfo.PageNum < this.whiteboardClient.CurrentDocInfo.TotalPageNum)
			{
				// 現在表示中のページが最後のページでなければ、遷移可能
				nextPageEnabled = enabled;
			}
			this.buttonNextPage.Enabled = nextPageEnabled;
			this.buttonTailPage.Enabled = nextPageEnabled;

			if (this.menu != null)
			{
				// メニューに反映
				this.menu.ChangeDocumentEnabled = enabled;
				this.menu.PrevPageEnabled = prevPageEnabled;
				this.menu.NextPageEnabled = nextPageEnabled;
			}
		}

		/// <summary>
		/// 線の太さを設定
		/// </summary>
		/// <param name="isBold">線の太さを太くする=true  線の太さを細くする=false</param>
		private void SetLineWidth(bool isBold)
		{
			if (isBold)
			{
				// Steps within the PointMinSize to PointMaxSize range set in
				// WhiteboardControl_Load.
				upDownLineWidth.UpButton();
			}
			else
			{
				upDownLineWidth.DownButton();
			}

			// Pushes the new value to the surface and the menu, because a programmatic step may
			// not reach the MouseUp handler.
			this.UpdateLineWidth();
		}

		/// <summary>
		/// 線の太さを更新
		/// </summary>
		private void UpdateLineWidth()
		{
			// The integer point size becomes the surface's float LineWidth; 5 gives 5.0.
			int lineWidth = upDownLineWidth.PointSize;
			this.logger.Debug("Update linewidth to " + lineWidth);
			this.flashControl.LineWidth = Convert.ToSingle(lineWidth);
			if (this.menu != null)
			{
				this.menu.LineWidth = lineWidth;
			}
		}

		/// <summary>
		/// 資料保存処理中のメッセージを表示
		/// </summary>
		private void ShowSavingMessage()
		{
			// Only one saving box exists at a time; a second request keeps the current one.
			if (this.savingDocumentForm != null)
			{
				return;
			}

			this.savingDocumentForm = new AnimationMessageBox();
			this.savingDocumentForm.StartPosition = FormStartPosition.Manual;
			// The saving box has no Cancel button, because a started save cannot be stopped from
			// here.
			this.savingDocumentForm.Animation = CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources.Ani_save;
			this.savingDocumentForm.CancelVisible = false;

			// topLevelControlの座標から算出する
			Point location = new Point(0 , 0);

			// Centered over the top-level window in the same way as the registering box.
			GetLocation(this.TopLevelControl, ref location);
            location.X += ((this.TopLevelControl.Width - this.savingDocumentForm.Width) / 2);
			location.Y += ((this.TopLevelControl.Height - this.savingDocumentForm.Height) / 2);
			this.savingDocumentForm.Location = location;

			this.savingDocumentForm.Show(this.TopLevelControl,
												MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_SAVINGMESSAGE),
												MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_SAVINGCAPTION));
		}

		/// <summary>
		/// 資料保存処理完了のメッセージ画面を終了
		/// </summary>
		private void CloseSavingMessage()
		{
			// After closing, the save button is re-evaluated and registration returns only when
			// unlocked, synchronized and not registering.
			this.savingDocumentForm.Close();
			this.savingDocumentForm = null;
			this.SetSaveButtonEnabled(this.whiteboardClient.CurrentDocInfo);
			if (this.menu != null && !this.whiteboardClient.IsLocked && this.whiteboardClient.IsSynchronized && !this.whiteboardClient.RegisteringDocument)
			{
				this.menu.RegisterDocumentEnabled = true;
			}
		}

		/// <summary>
		/// Ctrl + W が押下された場合の処理
		/// </summary>
		/// <param name="e">イベント情報</param>
		private void OnControlKeyDown(PreviewKeyDownEventArgs e)
		{
			// Ctrl+W opens the document list from any control that forwards its PreviewKeyDown
			// here.
			if (e.Control)
			{
				if (e.KeyCode == Keys.W)
				{
					this.OpenDocumentList();
				}
			}
		}

		/// <summary>
		/// 座標取得
		/// </summary>
		/// <param name="control">コントロール</param>
		/// <param name="location">座標</param>
		private void GetLocation(Control control, ref Point location)
		{
            // Adds each control's Location up through its parents; for a top-level form at (100,
            // 50) with no parent, the result is (100, 50).
            location.X += control.Location.X;
			location.Y += control.Location.Y;
			
			if (control.Parent != null)
			{
				this.GetLocation(control.Parent, ref location);
			}
		}

		#region エラー制御

		/// <summary>
		/// エラー処理
		/// </summary>
		/// <param name="errorInfo">エラーの種別</param>
		private void ProcessError(ErrorInfo errorInfo)
		{
			// Looks up the handler for the error type and passes it errorInfo.Tag; types with no
			// entry in errorHandler are only logged.
			this.logger.Information("Error occurred: " + errorInfo.Error);
			WhiteboardErrorhandler handler = null;

			if (this.errorHandler.TryGetValue(errorInfo.Error, out handler))
			{
				handler(errorInfo.Tag);
			}
		}

		/// <summary>
		/// 資料登録変換失敗時処理
		/// </summary>
		/// <param name="obj">エラー情報</param>
		private void OnDocumentTranslateError(object obj)
		{
			// A null Tag gives the generic translation-failure message. Any other Tag is read as
			// DocumentToSwfException; a different type makes `as` return null, the ErrorCode
			// access then throws, and the catch falls back to None.
			if (obj == null)
			{
				// エラー情報ファイルがない
				MessageBox.Show(this,
								MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_FAILEDTRANSLATEDOCUMENT),
								MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_ERROR),
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
			}
			else
			{
				DocumentToSwfException docSwfEx = null;
				DocumentToSwfException.DocumentToSwfErrorCode errorCode = DocumentToSwfException.DocumentToSwfErrorCode.None;
				try
				{
					docSwfEx = obj as DocumentToSwfException;
					errorCode = docSwfEx.ErrorCode;
				}
				catch
				{
					errorCode = DocumentToSwfException.DocumentToSwfErrorCode.None;
				}
				
				string message = string.Empty;
				string caption = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_ERROR);
				MessageBoxIcon icon = MessageBoxIcon.Error;

				// Timeouts, missing converters, user cancellation, page size and I/O errors each
				// have their own message; None and any other code get the generic registration
				// failure.
				switch (errorCode)
				{
					case DocumentToSwfException.DocumentToSwfErrorCode.PdfConversionTimeout:
					case DocumentToSwfException.DocumentToSwfErrorCode.SwfConversionTimeout:
						// タイムアウトエラー
						message = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_REGISTERDOCUMENTTIMEOUT);
						break;
					case DocumentToSwfException.DocumentToSwfErrorCode.SkyPDFInvalid:
						// SkyPDFがインストールされていない
						message = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_NOTINSTALLSKYPDF);
						break;
					case DocumentToSwfException.DocumentToSwfErrorCode.OfficeInvalid:
						// Officeがインストールされていない
						message = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_NOTINSTALLOFFICE);
						break;
					case DocumentToSwfException.DocumentToSwfErrorCode.SwfToolsInvalid:
						// swfToolsがインストールされていない
						message = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_NOTINSTALLSWFTOOLS);
						break;
					case DocumentToSwfException.DocumentToSwfErrorCode.ConversionCancel:
						// ユーザ操作によるキャンセル
						message = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_REGISTERDOCUMENTCANCELED);
						// A cancel by the user is shown as a plain notice under the registering
						// caption, with no error icon.
						caption = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_REGISTERINGCAPTION);
						icon = MessageBoxIcon.None;
						break;
					case DocumentToSwfException.DocumentToSwfErrorCode.PageSizeInvalid:
						// ページサイズが大きすぎた
						message = string.Format(MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_PAGESIZEILLEGAL), docSwfEx.ErrorInfo);
						break;
					case DocumentToSwfException.DocumentToSwfErrorCode.IOError:
						// 入出力エラー
						message = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_IOERROR);
						break;
					default:
						// 失敗した
						message = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_FAILEDREGISTERDOCUMENT);
						break;
				}
				MessageBox.Show(this,
							message,
							caption,
							MessageBoxButtons.OK,
							icon);

			}

			// Every translation error ends the registration UI: the box closes and the buttons are
			// restored.
			this.OnDocumentRegistered();
		}

		/// <summary>
		/// 資料登録失敗時処理
		/// </summary>
		private void OnRegisterDocumentError(object obj)
		{
			MessageBox.Show(this,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_FAILEDREGISTERDOCUMENT),
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_ERROR),
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
			// Also ends the registration UI after the message.
			this.OnDocumentRegistered();
		}

		/// <summary>
		/// 資料登録数最大値超過時処理
		/// </summary>
		private void OnMaxRegisterCountOverError(object obj)
		{
			MessageBox.Show(this,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_NOMOREREGISTERIDOCUMENT),
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_ERROR),
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
            // Also used when the limit is hit before registration starts; the effect is then only
            // a re-evaluation of the save and register states.
            this.OnDocumentRegistered();
		}

		/// <summary>
		/// 資料情報配布失敗時処理
		/// </summary>
		private void OnHandoutPageDataError(object obj)
		{
			// A List<int> Tag is printed as a braced list, so pages 1, 3 and 7 become "{1, 3, 7}";
			// any other Tag leaves the list empty.
			StringBuilder failedPages = new StringBuilder();
			if (obj is List<int>)
			{
				failedPages = new StringBuilder("{");
				List<int> failedPageList = (List<int>)obj;
				foreach (int failedPage in failedPageList)
				{
					failedPages.Append(failedPage);
					if (failedPageList.IndexOf(failedPage) < failedPageList.Count - 1)
					{
						failedPages.Append(", ");
					}
				}

				failedPages.Append("}");
			}
			
            // Joins two localized lines with "\n" and inserts the page list at {0}.
            string message = string.Format(MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_FAILEDHANDOUT1)
											+ "\n"
											+ MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_FAILEDHANDOUT2),
											failedPages.ToString());
			
			MessageBox.Show(this,
							message,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_ERROR),
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
		}

		/// <summary>
		/// 元資料保存失敗時処理
		/// </summary>
		private void OnOverwriteBaseDocumentError(object obj)
		{
			MessageBox.Show(this,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_OVERWRITEBASEDOCUMENT),
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_WARNING),
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
		}

		/// <summary>
		/// 画像取得なし時処理
		/// </summary>
		private void OnNoImageCapturedError(object obj)
		{
			MessageBox.Show(this,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_NOCAPTUREDIMAGE),
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_ERROR),
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
		}

		/// <summary>
		/// 資料保存時エラー処理
		/// </summary>
		private void OnSaveDocumentError(object obj)
		{
			// Tag holds the failed paths from SaveOnClose, or an empty string from the save
			// thread, in which case only the base message shows.
			string saveFiles = (string)obj;
			MessageBox.Show(this,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_FAILEDSAVEDOCUMENT) + "\n" + saveFiles,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_ERROR),
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
		}

		/// <summary>
		/// 未対応資料発見時処理
		/// </summary>
		private void OnUnsupportedDocument(object obj)
		{
			MessageBox.Show(this,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_UNSUPPORTEDDOCUMENT),
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_WARNING),
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
		}

		/// <summary>
		/// 資料貼付け時取得画面過大時処理
		/// </summary>
		private void OnCapturedImageTooLarge(object obj)
		{
			MessageBox.Show(this,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_CAPTUREDIMAGETOOLARGE),
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_WARNING),
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
		}

		/// <summary>
		/// 保存ファイル名拡張子不整合時処理
		/// </summary>
		private void OnInvalidSaveFileExtension(object obj)
		{
			MessageBox.Show(this,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_INVALIDSAVEFILEEXTENSION),
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_WARNING),
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
		}

		/// <summary>
		/// 保存ファイルが読取専用時の処理
		/// </summary>
		/// <param name="obj">エラー情報</param>
		private void OnCannotSaveReadonlyFile(object obj)
		{
			MessageBox.Show(this,
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_CANNOTSAVEREADONLYFILE),
							MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGE_WARNING),
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
		}
		#endregion

		/// <summary>
		/// 線の太さ変更後の処理
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void upDownLineWidth_MouseUp(object sender, MouseEventArgs e)
		{
			// MouseUp and TextChanged both call UpdateLineWidth, so the width reaches the surface
			// whichever one fires.
			this.UpdateLineWidth();
		}

		/// <summary>
		/// 親画面ディアクティブによるフラッシュフォーカス解除
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void WhiteboardControl_Deactivate(object sender, EventArgs e)
		{
			//DataMeeting.csで親画面のディアクティブによってはフォーカス処理を行った時に一緒に解除されてしまった
			//テキスト描画中のみ発生するので、テキスト入力を行っていない以外は解除する
			if (!textPropertyChanging)
			{
				// Keeps text input focus only while a color or font dialog is open for text in
				// progress; every other deactivation removes focus from the surface.
				flashControl.KillFocus();
			}
		}

		/// <summary>
		/// フォーカス消失時
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void flashControl_Leave(object sender, EventArgs e)
		{
			//テキスト入力時に、ボタンを押下すると、flashのフォーカスが消失するため、
			//色選択やフォント選択を行った時点でflash側のフォーカスを解除する

			if (!this.buttonSelectColor.ContainsFocus && !this.buttonSelectFont.ContainsFocus)
			{
				//色選択でパネル色部分をクリックした場合や
				//フォント選択でフォントのサンプル部分を選択した時には発火しないようにする
				this.logger.Debug("Focus leave from FlashControl.");
				// Focus is kept when it moves to the color or font button, so the choice can be
				// applied to the text being typed.
				this.flashControl.KillFocus();
			}
		}

		/// <summary>
		/// フラッシュコントロールクリック時
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void flashControl_MouseDown(object sender, MouseEventArgs e)
		{
			// Clicking inside a text box being edited lets the menu's Unselect item end the edit.
			if (menu != null && this.flashControl.InputingText)
			{
				//テキストボックスの中をクリックの場合
				//テキスト編集中の選択解除を出来るようにする
				menu.UnselecteionEnabled = true;
			}
		}

		/// <summary>
		/// 図形描画DropDown開いた時
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonFigure_DropDownOpening(object sender, EventArgs e)
		{
			//コンテキストメニュー表示時に、flashControl上でのカーソル表示
			flashControl.SetDefaultCursorVisible(true);
		}

		/// <summary>
		/// 図形描画DropDown閉じるとき
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void buttonFigure_DropDownClosing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			//コンテキストメニューを閉じるとき、カーソル非表示に戻す
			flashControl.SetDefaultCursorVisible(false);
		}

		/// <summary>
		/// コンボボックス開いた時
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void comboBox_DropDown(object sender, EventArgs e)
		{
			//コンテキストメニュー表示時に、flashControl上でのカーソル表示
			flashControl.SetDefaultCursorVisible(true);
		}

		/// <summary>
		/// コンボボックス閉じた時
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void comboBox_DropDownClosed(object sender, EventArgs e)
		{
			//コンテキストメニューを閉じるとき、カーソル非表示に戻す
			flashControl.SetDefaultCursorVisible(false);
		}

		/// <summary>
		/// テキスト入力後の処理
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント情報</param>
		private void upDownLineWidth_TextChanged(object sender, EventArgs e)
		{
			// The surface width tracks every text change of the up-down, including changes from
			// UpButton and DownButton.
			this.UpdateLineWidth();
		}
		#endregion
	}
}
