/*
 * Runs a meeting's file sending and receiving as a Windows Forms control on top of a
 * FileTransferClient. Initialize reads settings, creates the client and wires its notifications to
 * the OnClient* handlers. A send is checked, confirmed in SendExecuteDlg, started with
 * client.SendFile and then tracked through sendTransID, sendUserList and sendFileList until it
 * completes or is canceled. Receives are tracked per transaction in recvDlgTable, and each
 * finished receive is saved on a background STA thread that reports every file back to the UI
 * thread through Invoke. UserList and MyUserID must be set before Initialize.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;

using CALTETIX.Rtc.RtcApSdk;
using CALTETIX.Rtc.RtcLoggingNet;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>
	/// Holds one outgoing transfer at a time, in three fields, but any number of incoming ones,
	/// each keyed by transaction ID and sender ID. Its IEdit members turn every edit command off.
	/// </summary>
	public class FileTransferControl : UserControl, IEdit
	{
		#region Constant

		/// <summary>
		/// 転送可能な最大ファイルサイズ
		/// </summary>
		public const long MAX_FILE_SIZE = 2000 * 1000 * 1000;

		/// <summary>
		/// 転送可能なパスの最大文字数
		/// </summary>
		public const long MAX_FILE_PATH = 255;

		/// <summary>
		/// 転送可能なファイル名の最大文字数
		/// </summary>
		public const long MAX_FILE_NAME = 255;

		/// <summary>
		/// ログ出力ファイル名
		/// </summary>
		private const string LOG_FILE_NAME = "DataMeeting";

		/// <summary>
		/// ログ出力関数名
		/// </summary>
		private const string LOG_FUNCTION_NAME = "FileTransfer";

		/// <summary>
		/// ログ出力コードファイル名
		/// </summary>
		private const string LOG_CODE_NAME = "FileTransferControl.cs";

		/// <summary>
		/// Vistaのメジャーバージョン
		/// </summary>
		private const int OS_VERSION_MAJOR_VISTA = 6;

		/// <summary>
		/// Vistaのマイナーバージョン
		/// </summary>
		private const int OS_VERSION_MINOR_VISTA = 0;

		#endregion

		#region Member

		/// <summary>
		/// ファイル転送クライアント
		/// </summary>
		private FileTransferClient client;

		/// <summary>
		/// ソフトウェアフォンの電話帳
		/// </summary>
		private UserList sphoneUserList;

		/// <summary>
		/// ユーザ ID
		/// </summary>
		private string myUserID;

		/// <summary>
		/// ファイル転送の設定情報
		/// </summary>
		private FileTransferControlSettings settings;

		/// <summary>
		/// 送信ファイル選択用の拡張子リスト
		/// </summary>
		private FileExtensionList fileExtList;

		/// <summary>
		/// ファイルオープンの許可された拡張子リスト
		/// </summary>
		private FileExtensionList enableFileOpenExtList;

		/// <summary>
		/// 送信中の転送ID
		/// </summary>
		private long sendTransID = 0;

		/// <summary>
		/// ファイルの転送送信相手のユーザ ID
		/// </summary>
		private string[] sendUserList;

		/// <summary>
		/// ファイルの転送送信のファイルのパス
		/// </summary>
		private string[] sendFileList;

		/// <summary>
		/// 送信決定ダイアログ
		/// </summary>
		private SendExecuteDlg sendExecuteDlg;

		/// <summary>
		/// ファイル送信ダイアログ管理テーブル
		/// </summary>
		private FTTransactionTable sendDlgTable;

		/// <summary>
		/// ファイル受信ダイアログ管理テーブル
		/// </summary>
		private FTTransactionTable recvDlgTable;

		/// <summary>
		/// ログ
		/// </summary>
		private LoggingNet logger;

		/// <summary>
		/// コンポーネント
		/// </summary>
		private IContainer components;

		#endregion

		#region Event

		/// <summary>
		/// ファイル転送開始へ通知
		/// </summary>
		public event FileTransferToSphone_SendStart ToSphoneSendStart;

		/// <summary>
		/// ファイル送信中止へ通知
		/// </summary>
		public event FileTransferToSphone_SendCanceled ToSphoneSendCanceled;

		/// <summary>
		/// ファイル送信完了へ通知
		/// </summary>
		public event FileTransferToSphone_SendCompleted ToSphoneSendCompleted;

		/// <summary>
		/// ファイル受信開始へ通知
		/// </summary>
		public event FileTransferToSphone_ReceiveStart ToSphoneReceiveStart;

		/// <summary>
		/// ファイル受信中止へ通知
		/// </summary>
		public event FileTransferToSphone_ReceiveCanceled ToSphoneReceiveCanceled;

		/// <summary>
		/// ファイル受信完了へ通知
		/// </summary>
		public event FileTransferToSphone_ReceiveCompleted ToSphoneReceiveCompleted;

		/// <summary>
		/// ファイル保存確認へ通知
		/// </summary>
		public event FileSavedHandler ToSphoneReceiveFileSaved;

		/// <summary>
		/// 他の参加者が送信開始へ通知
		/// </summary>
		public event FileTransferToSphone_MemberSendStart ToSphoneMemberSendStart;

		/// <summary>
		/// 他の参加者が送信終了へ通知
		/// </summary>
		public event FileTransferToSphone_MemberSendEnd ToSphoneMemberSendEnd;

		#endregion

		#region Function

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FileTransferControl()
		{
			// The two tables are created here rather than in Initialize, so they exist for the
			// control's whole life whether or not Initialize ever succeeds.
			InitializeComponent();
			this.sendDlgTable = new FTTransactionTable();
			this.recvDlgTable = new FTTransactionTable();
			// The logger must exist before RegisterFileExtension below, because that method logs.
			this.logger = LogUtil.CreateGuiLogInstance( LOG_FILE_NAME );
			this.logger.SetfunctionName( LOG_FUNCTION_NAME );
			this.logger.SetfileName( LOG_CODE_NAME );
			// Control_Disposed disposes the client and clears the receive table; Dispose(bool)
			// disposes both tables afterwards.
			this.Disposed += new EventHandler( this.Control_Disposed );

			// The send filter needs only message strings, so it is built here; the list of
			// extensions allowed to open depends on settings and is built in Initialize.
			RegisterFileExtension();
		}

		/// <summary>
		/// コンポーネントの初期化
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			this.AutoScaleMode = AutoScaleMode.Font;
		}

		/// <summary>
		/// ファイル拡張子登録
		/// </summary>
		private void RegisterFileExtension()
		{
			// Builds the filter shown in the send dialog's file picker, with the display text for
			// each entry taken from MessageUtil.
			logger.Information("RegisterFileExtension");

			// The explicit size must equal the number of initializers or the code will not
			// compile. The first entry matches all files, and the JPEG and HTML entries each cover
			// two extensions.
			FileExtension[] extarray = new FileExtension[13] {
				new FileExtension(new string[] { ".*"}          , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_All")),
				new FileExtension(new string[] { ".txt"}        , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_Text")),
				new FileExtension(new string[] { ".doc"}        , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_Word")),
				new FileExtension(new string[] { ".xls"}        , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_Excel")),
				new FileExtension(new string[] { ".ppt"}        , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_PPT")),
				new FileExtension(new string[] { ".pdf"}        , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_PDF")),
				new FileExtension(new string[] { ".jpeg",".jpg"}, MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_JPEG")),
				new FileExtension(new string[] { ".gif"}        , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_GIF")),
				new FileExtension(new string[] { ".tiff"}       , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_TIFF")),
				new FileExtension(new string[] { ".mp3"}        , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_MP3")),
				new FileExtension(new string[] { ".wmv"}        , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_WMV")),
				new FileExtension(new string[] { ".avi"}        , MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_AVI")),
				new FileExtension(new string[] { ".html",".htm"}, MessageUtil.GetMessageString("2_5_1_0_Send_FileFilter_Text_HTML")),
			};

			// Handed to each SendExecuteDlg as its Filter in ExecuteTransferCommand.
			fileExtList = new FileExtensionList( extarray );
		}

		#region Public Property

		/// <summary>
		/// 内部で保持している、ファイル転送に使用するRtcApSDK Clientの取得（読み取り専用）
		/// </summary>
		[Browsable(false)]
		public RtcApSdkClient Client
		{
			// Returns null until Initialize has created the client.
			get{ return client; }
		}

		/// <summary>
		/// ソフトウェアフォンの電話帳
		/// </summary>
		[Browsable(false)]
		public UserList UserList
		{
			// CheckControlStatus refuses to send while this is null, and every phone-book lookup
			// below returns null or false without it.
			get{ return sphoneUserList; }
			set{ sphoneUserList = value; }
		}

		/// <summary>
		/// ユーザ ID
		/// </summary>
		[Browsable(false)]
		public string MyUserID
		{
			// Initialize refuses to run while this is null. The value also keys the send table and
			// is left out of default recipient lists.
			get{ return myUserID; }
			set{ myUserID = value; }
		}

		/// <summary>
		/// 会議主催者のユーザ ID
		/// </summary>
		[Browsable(false)]
		public string MasterID
		{
			get
			{
				// With no client there is nowhere to keep the organizer address. The getter then
				// returns null, which makes CheckControlStatus fail, and the setter silently drops
				// the value, so set this only after Initialize.
				if( client == null ){
					return null;
				}
				return client.MasterAddress;
			}
			set
			{
				if( client == null ){
					return;
				}
				client.MasterAddress = value;
			}
		}

		/// <summary>
		/// ファイル転送の設定情報（読み取り専用）
		/// </summary>
		[Browsable(false)]
		internal FileTransferControlSettings Settings
		{
			// Stays null until Initialize; CheckControlStatus takes null to mean the control is
			// not initialized.
			get{ return settings; }
		}

		#endregion

		#region Private Event Handler

		/// <summary>
		/// Disposedイベントハンドラ
		/// </summary>
		public void Control_Disposed( Object sender, EventArgs e )
		{
			// Runs from the Disposed event wired in the constructor.
			if( client != null ){
				client.Dispose();
			}
			// Only the receive table is cleared here; Dispose(bool) disposes both tables after
			// this handler has run.
			if( recvDlgTable != null ){
				recvDlgTable.Clear();
			}
		}

		/// <summary>
		/// RtcApSdk.Boot ハンドラ
		/// </summary>
		protected void OnClientBoot( object sender, EventArgs args )
		{
			// Raised by the client once it has booted. From this point the client accepts incoming
			// transfers.
			logger.Information( "OnClientBoot" );
			client.StartAccept();
		}

		/// <summary>
		/// RtcApSdk.Error ハンドラ
		/// </summary>
		protected void OnClientError( object sender, ClientErrorEventArgs args )
		{
			// Client errors are only logged; no dialog is shown and no state changes.
			logger.Error( 0, "FileTransferManager_Error", string.Format( "errorCode = {0}", args.ErrorCode ));
		}

		#endregion

		#region Public

		/// <summary>
		/// ファイル転送の初期化
		/// </summary>
		public bool Initialize()
		{
			// Order matters here. It checks for a second call and a missing user ID, creates
			// settings, reads the configuration, builds the open-extension list, creates the
			// client and then subscribes to its events. On any early return the client stays null.
			logger.Information( "IN: Initialize" );

			// 初期化の重複確認
			if( client != null ){
				// A non-null client is the sign that initialization has finished; a second call
				// returns false and changes nothing.
				logger.Error("The control has already been initialized.");
				return false;
			}

			// ユーザ ID の確認
			if( myUserID == null ){
				logger.Error("User ID of the user unsets it.");
				return false;
			}

			// ReadConfigFile reads through this.settings, so the settings object must exist first.
			// If reading fails, settings stays set while client stays null.
			this.settings = new FileTransferControlSettings();

			// 設定情報の取得
			FTClientInfo clientInfo = new FTClientInfo();
			// The object created just above is replaced, because ReadConfigFile always assigns its
			// out parameter.
			if( ReadConfigFile( out clientInfo ) == false ){
				string title	= MessageUtil.GetMessageString("2_5_2_0_Control_Error");
				string message	= MessageUtil.GetMessageString("2_5_2_0_Control_ReadConfigError");
				ShowMessageBox( message, title );
				return false;
			}

			// 拡張子の登録
			SetEnableOpenFileExtention();

			// 新規クライアントの初期化
			client = new FileTransferClient( myUserID, clientInfo, Path.Combine( LogUtil.TraceLogFolder, LOG_FILE_NAME ) );
			// Gives the client a reference back to this control.
			client.Control = this;
			// The Client property returns the same object just created, so these two lines
			// configure the new client.
			this.Client.LogLevel = LogUtil.GuiLogLevel;
			this.Client.LogFunctionName = LOG_FUNCTION_NAME;

			// イベントハンドラの設定
			this.client.Boot		+= new ClientBootEventHandler(OnClientBoot);
			// Boot starts accepting incoming transfers; errors are only logged.
			this.client.Error		+= new ClientErrorEventHandler(OnClientError);

			// Each send notification leads to an OnClientSend* handler that opens or closes
			// dialogs and raises the matching ToSphone event. Busy and Ready only toggle the busy
			// state of the sending dialog.
			this.client.ToControlSendStart			+= new FileTransferClient_SendStart( OnClientSendStart );
			this.client.ToControlSendCanceled		+= new FileTransferClient_SendCanceled( OnClientSendCanceled );
			this.client.ToControlSendCompleted		+= new FileTransferClient_SendCompleted( OnClientSendCompleted );
			this.client.ToControlSendBusy			+= new FileTransferClient_SendBusy( OnClientSendBusy );
			this.client.ToControlSendReady			+= new FileTransferClient_SendReady( OnClientSendReady );

			// The ReceiveRequested handler returns a bool, and that value is what decides whether
			// an incoming transfer is accepted.
			this.client.ToControlReceiveRequested	+= new FileTransferClient_ReceiveRequested( OnClientReceiveRequested );
			this.client.ToControlReceiveStart		+= new FileTransferClient_ReceiveStart( OnClientReceiveStart );
			this.client.ToControlReceiveCanceled	+= new FileTransferClient_ReceiveCanceled( OnClientReceiveCanceled );
			this.client.ToControlReceiveCompleted	+= new FileTransferClient_ReceiveCompleted( OnClientReceiveCompleted );

			// Transfers by other members are only logged and forwarded to subscribers.
			this.client.ToControlMemberSendStart	+= new FileTransferClient_MemberSendStart( OnClientMemberSendStart );
			this.client.ToControlMemberSendEnd		+= new FileTransferClient_MemberSendEnd( OnClientMemberSendEnd );

			logger.Information( "OUT: Initialize" );
			// True means the client exists and is wired up; incoming transfers are accepted only
			// after its Boot event.
			return true;
		}

		/// <summary>
		/// 設定ファイルの読み込みを行う
		/// </summary>
		public bool ReadConfigFile( out FTClientInfo clientInfo )
		{
			// clientInfo is assigned before anything else, so the caller receives an object on
			// every path, even when loading fails partway through.
			logger.Information( "IN: ReadConfigFile" );
			clientInfo = new FTClientInfo();

			// ファイル転送設定情報の取得
			try {
				// Any exception thrown while reloading or reading a property returns false,
				// leaving clientInfo partly filled.
				this.settings.Reload();

				clientInfo.TempFolderPath		= this.settings.StoreFolderPath;
				clientInfo.SaveFolderPath		= this.settings.DefaultSavePath;
				clientInfo.TempFileExt			= this.settings.TempFileExt;
				clientInfo.ReceiveFileMax		= this.settings.ReceiveFileMax;
				clientInfo.PacketDataSize		= this.settings.PacketDataSize;
				clientInfo.TransferID			= this.settings.FileTransferID;
				clientInfo.SendFileMax			= this.settings.SendFileMax;
			}
			catch {
				logger.Error("It failed in reading the set up information.");

				return false;
			}

			// テンポラリファイルの保存先（フルパス）
			if( clientInfo.TempFolderPath == null || clientInfo.TempFolderPath == "" ){
				// A missing or empty temporary folder falls back to the system temp path.
				clientInfo.TempFolderPath = System.IO.Path.GetTempPath();
			}

			// デフォルトの保存先（フルパス）
			if( clientInfo.SaveFolderPath == null || clientInfo.SaveFolderPath == "" ){
				// A missing or empty save folder falls back to the user's Personal (documents)
				// folder.
				clientInfo.SaveFolderPath = Environment.GetFolderPath( System.Environment.SpecialFolder.Personal );
			}

			// The values are logged after the defaults above have been applied, so the log shows
			// what the client will actually use.
			logger.Information( string.Format( "StoreFolderPath( {0} )", clientInfo.TempFolderPath ) );
			logger.Information( string.Format( "DefaultSavePath( {0} )", clientInfo.SaveFolderPath ) );
			logger.Information( string.Format( "TempFileExt( {0} )", clientInfo.TempFileExt ) );
			logger.Information( string.Format( "ReceiveFileMax( {0} )", clientInfo.ReceiveFileMax ) );
			logger.Information( string.Format( "PacketDataSize( {0} )", clientInfo.PacketDataSize ) );
			logger.Information( string.Format( "TransferID( {0} )", clientInfo.TransferID ) );
			logger.Information( string.Format( "SendFileMax( {0} )", clientInfo.SendFileMax ) );
			logger.Information( "OUT: ReadConfigFile" );
			return true;
		}

		/// <summary>
		/// 設定ファイルの書き込みを行う（CP終了時に呼ぶ）
		/// </summary>
		public void WriteConfigFile()
		{
			// Only the save folder and the last transfer ID are copied back into settings. This
			// reads client.ClientInfo, so it may be called only after Initialize has succeeded. It
			// is also called from the file-save thread, so it can run off the UI thread.
			logger.Information( "IN: WriteConfigFile" );

			// 保存先
			FTClientInfo clientInfo	= client.ClientInfo;
			this.settings.DefaultSavePath = clientInfo.SaveFolderPath;

			// 転送ID
			this.settings.FileTransferID = clientInfo.TransferID;

			// ファイル転送設定情報の書き込み
			try {
				// A failed save is logged and swallowed; the caller is not told.
				this.settings.Save();
			}
			catch {
				logger.Error("It failed in writing the set up information.");
			}

			logger.Information( string.Format( "DefaultSavePath( {0} )", clientInfo.SaveFolderPath ) );
			logger.Information( string.Format( "TransferID( {0} )", clientInfo.TransferID ) );
			logger.Information( "OUT: WriteConfigFile" );
		}

		/// <summary>
		/// メッセージボックスを表示する（UI スレッドの中で実行すること）
		/// </summary>
		public void ShowMessageBox( string message, string title )
		{
			// MessageBoxOptions.DefaultDesktopOnly shows the box on the active desktop with no
			// owner window, so it does not depend on this control's window.
			MessageBox.Show( message, title, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly );
		}

		/// <summary>
		/// ファイル送受信転送機能が有効か？（読み取り専用）
		/// </summary>
		[Browsable(false)]
		public bool CanExecuteTransfer
		{
			// True only when the client exists, its send state is Ready and no confirmation dialog
			// is open. Unlike ExecuteTransferCommand, it does not look at the phone book or at
			// meeting members.
			get
			{
				// ファイル転送自体が有効か（会議接続中でない可能性）
				if( client == null ){
					return false;
				}
				if( client.SendState != FTClientSendState.Ready ){
					return false;
				}
				// 送信ダイアログは無いか
				if( sendExecuteDlg != null ){
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// ファイル送信を開始する
		/// </summary>
		public bool ExecuteTransferCommand( string[] userID, string[] filePath, bool flagSphone, Point point )
		{
			// Starts a send request. The checks run in order, and each failure raises
			// ToSphoneSendCanceled(0, null) and returns false. On success it only opens the
			// non-modal confirmation dialog and returns true; the files are sent later, from the
			// dialog's OK handler.
			logger.Information( "IN: ExecuteTransferCommand" );
			logger.Information( string.Format( "flagSphone({0})", flagSphone ));

			// 送信ダイアログが有効かの確認
			if( sendExecuteDlg != null ){
				// A second request brings the open dialog to the front and returns false without
				// raising the cancel event, so the first request is left untouched.
				sendExecuteDlg.Activate();
				return false;
			}
			// コントロール状態の確認
			if( CheckControlStatus() == false ){
				// CheckControlStatus only logs, so its failure message box is shown here.
				// CheckSenderStatus shows its own boxes, so its failure below only logs.
				string title	= MessageUtil.GetMessageString("2_5_2_0_Control_CanNotSend");
				string message	= MessageUtil.GetMessageString("2_5_2_0_Control_ErrorControlStatus");
				ShowMessageBox( message, title );
				if( ToSphoneSendCanceled != null ){
					ToSphoneSendCanceled( 0L, null );
				}
				return false;
			}
			// 送信側状態の確認
			if( CheckSenderStatus() == false ){
				logger.Error("It is not in the state that transmission person's state can begin forwarding.");
				if( ToSphoneSendCanceled != null ){
					ToSphoneSendCanceled( 0L, null );
				}
				return false;
			}
			// 会議メンバー存在確認
			if( ExistMeetingMember() == false ){
				string title	= MessageUtil.GetMessageString("2_5_2_0_Control_CanNotSend");
				string message	= MessageUtil.GetMessageString("2_5_2_0_Control_NoReceiveUser");
				ShowMessageBox( message, title );
				if( ToSphoneSendCanceled != null ){
					ToSphoneSendCanceled( 0L, null );
				}
				return false;
			}
			// 送信ファイルの確認
			if( filePath == null ){
				// A null list becomes an empty array so CheckSendFilesStatus can read its Length.
				// An empty list passes every file check, and the dialog then opens with no files.
				filePath = new string[0];
			}
			if( CheckSendFilesStatus( filePath ) == false ){
				logger.Error("It makes an error because of the transmission file check.");
				if( ToSphoneSendCanceled != null ){
					ToSphoneSendCanceled( 0L, null );
				}
				return false;
			}
			// 送信相手が省略されているとき、会議参加者全員を追加
			if( userID == null || userID.Length == 0 ){
				// When no recipients are given, every active meeting member except this user is
				// used instead. GetMeetingMemberList returns null only when the phone book is
				// unset.
				userID = GetMeetingMemberList( myUserID );
			}

			// ユーザ名の取得
			if( userID != null ){
				GetUserNameList( userID );
			}
			else{
				// With no recipient list the request ends like every other failure: a cancel event
				// with ID 0 and no users.
				logger.Error("The user-name list cannot be acquired.");
				if( ToSphoneSendCanceled != null ){
					ToSphoneSendCanceled( 0L, null );
				}
				return false;
			}

			// ファイル転送の決定ダイアログ
			sendExecuteDlg = new SendExecuteDlg( this, userID, filePath, flagSphone );
			// Uses the extension list built by RegisterFileExtension.
			sendExecuteDlg.Filter = fileExtList;
			// OK leads to ExecuteTransfer, Cancel raises the cancel event, and FormClosed clears
			// sendExecuteDlg so that the next request, and CanExecuteTransfer, see that no dialog
			// is open.
			sendExecuteDlg.ClickOK += new EventHandler(SendExecuteDlg_OnOK);
			sendExecuteDlg.ClickCancel += new EventHandler(SendExecuteDlg_OnCancel);
			sendExecuteDlg.FormClosed += new FormClosedEventHandler(SendExecuteDlg_OnClosed);
			// Show(this) opens an owned, non-modal dialog and returns at once.
			sendExecuteDlg.Show( this );
			sendExecuteDlg.Activate();
			
			// Centers the dialog on the requested point. For example, a point of (500, 400) and a
			// 300×200 dialog give the location (350, 300). The dialog is moved after it has first
			// been shown.
			Point sendDlgPoint = point;
			sendDlgPoint.X -= sendExecuteDlg.Width / 2;
			sendDlgPoint.Y -= sendExecuteDlg.Height / 2;
			sendExecuteDlg.Location = sendDlgPoint;

			logger.Information( "OUT: ExecuteTransferCommand" );
			// True means the dialog opened; no file has been sent yet.
			return true;
		}

		/// <summary>
		/// 送信ダイアログ（OK）
		/// </summary>
		private void SendExecuteDlg_OnOK( object sender, EventArgs e )
		{
			// The users and files are read back from the dialog, because the user may have changed
			// them there. ExecuteTransfer then checks everything again, since state may have
			// changed while the dialog was open.
			logger.Information( "SendExecuteDlg_OnOK" );
			// 送信条件の取得
			string[] userIDList = sendExecuteDlg.SendUsers;
			string[] filePath = sendExecuteDlg.SendFiles;
			// ファイル転送
			if( ExecuteTransfer( userIDList, filePath ) == false ){
				// ExecuteTransfer never raises the cancel event itself, so it is raised here when
				// it fails.
				if( ToSphoneSendCanceled != null ){
					ToSphoneSendCanceled( 0L, null );
				}
			}
		}

		/// <summary>
		/// 送信決定ダイアログ（キャンセル）
		/// </summary>
		private void SendExecuteDlg_OnCancel( object sender, EventArgs e )
		{
			// Only the event is raised here; the dialog reference is cleared by the close handler.
			logger.Information( "SendExecuteDlg_OnCancel" );
			if( ToSphoneSendCanceled != null ){
				ToSphoneSendCanceled( 0L, null );
			}
		}

		/// <summary>
		/// 送信決定ダイアログ（クローズ）
		/// </summary>
		private void SendExecuteDlg_OnClosed( object sender, EventArgs e )
		{
			// Clearing this reference is what lets ExecuteTransferCommand open a new dialog and
			// lets CanExecuteTransfer return true again.
			logger.Information( "SendExecuteDlg_OnClosed" );
			// 送信決定ダイアログの参照を解放する
			sendExecuteDlg = null;
		}

		/// <summary>
		/// ファイルの送信を開始する
		/// </summary>
		private bool ExecuteTransfer( string[] userID, string[] filePath )
		{
			// Repeats the control, sender and file checks, settles the final recipients, checks
			// that each one is still present, sends, and records the transfer. It shows message
			// boxes but leaves the cancel event to its caller.
			logger.Information( "IN: ExecuteTransfer" );

			// コントロール状態の確認
			if( CheckControlStatus() == false ){
				string title	= MessageUtil.GetMessageString("2_5_2_0_Control_CanNotSend");
				string message	= MessageUtil.GetMessageString("2_5_2_0_Control_ErrorControlStatus");
				ShowMessageBox( message, title );
				return false;
			}
			// 送信側状態の確認
			if( CheckSenderStatus() == false ){
				logger.Error("It is not in the state that transmission person's state can begin forwarding.");
				return false;
			}
			// 送信ファイルの確認
			if( CheckSendFilesStatus( filePath ) == false ){
				logger.Error("It makes an error because of the transmission file check.");
				return false;
			}
			// 送信相手
			string[] sendMemberList = userID;
			// Used when the dialog returns no recipients; a null member list means there is no
			// phone book and the send is refused.
			if( userID == null || userID.Length == 0 ){
				string[] memberList = GetMeetingMemberList( myUserID );
				if( memberList == null ){
					string title	= MessageUtil.GetMessageString("2_5_2_0_Control_CanNotSend");
					string message	= MessageUtil.GetMessageString("2_5_2_0_Control_NoMeetingMemberList");
					ShowMessageBox( message, title );
					return false;
				}
				List<string> temp = new List<string>( memberList );
				temp.Remove( myUserID );
				sendMemberList = temp.ToArray();
			}
			// 送信相手の存在確認
			bool notExist = false;
			// Every missing recipient is collected before the send fails, so the message lists all
			// of them: by phone-book name when one is known, otherwise by ID. A recipient passes
			// only if it is in the phone book and marked as using the meeting.
			string notExistUserList = "";
			foreach( string target in sendMemberList ){
				if( FindUserList( target ) == false || FindMeetingMemberList( target ) == false ){
					notExist = true;
					string userName = GetUserName( target );
					if( userName != null ){
						notExistUserList += "\n  - " + userName;
					}
					else{
						notExistUserList += "\n  - " + target;
					}
				}
			}
			if( notExist ){
				string title	= MessageUtil.GetMessageString("2_5_2_0_Control_CanNotSend");
				string message	= MessageUtil.GetMessageString("2_5_2_0_Control_ErrorSendTargetUsersStatus");
				ShowMessageBox( message, title + notExistUserList );
				return false;
			}
			// 送信処理
			sendTransID = client.SendFile( sendMemberList, filePath );
			if( sendTransID <= 0 ){
				logger.Information("this.client.SendFile() <= 0");
				string title	= MessageUtil.GetMessageString("2_5_2_0_Control_SendError");
				string message	= MessageUtil.GetMessageString("2_5_2_0_Control_ErrorSendFile");
				ShowMessageBox( message, title );
				return false;
			}
			// The recipients and files are recorded only on success. The send handlers read them
			// later, and they are reset when the send completes or is canceled.
			sendUserList = sendMemberList;
			sendFileList = filePath;
			logger.Information( "OUT: ExecuteTransfer" );
			return true;
		}

		/// <summary>
		/// コントロールの状態を確認する
		/// </summary>
		private bool CheckControlStatus()
		{
			// コントロールの初期化
			if( this.settings == null ){
				// Settings are created in Initialize, so null means Initialize never got that far.
				logger.Error("The control has not been initialized.");
				return false;
			}
			// ソフトウェアフォンの電話帳の確認
			if( sphoneUserList == null ){
				logger.Error("The soft phone user list unsets it.");
				return false;
			}
			// 会議主催者のユーザ ID の確認
			if( MasterID == null ){
				// MasterID is null when there is no client, so this check also guarantees that the
				// client exists before CheckSenderStatus reads client.SendState; that is why the
				// two checks are always called in this order.
				logger.Error("Conference sponsoring person's user ID unsets it.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// 送信側の状態を確認する
		/// </summary>
		private bool CheckSenderStatus()
		{
			// 送信中か
			if( client.SendState == FTClientSendState.Sending ){
				// Sending and Disable each show their own message; any other send state goes on to
				// the membership check.
				string title	= MessageUtil.GetMessageString("2_5_2_0_Control_Message");
				string message	= MessageUtil.GetMessageString("2_5_2_0_Control_NowSending");
				ShowMessageBox( message, title );
				return false;
			}
			// 送信可能になっているか
			if( client.SendState == FTClientSendState.Disable ){
				string title	= MessageUtil.GetMessageString("2_5_2_0_Control_CanNotSend");
				string message	= MessageUtil.GetMessageString("2_5_2_0_Control_NotConnectedMCU");
				ShowMessageBox( message, title );
				return false;
			}
			// 送信者が会議に参加しているか
			if( FindUserList() == false || FindMeetingMemberList() == false ){
				// This user must be in the phone book and marked as using the meeting.
				string title	= MessageUtil.GetMessageString("2_5_2_0_Control_CanNotSend");
				string message	= MessageUtil.GetMessageString("2_5_2_0_Control_ErrorSenderStatus");
				ShowMessageBox( message, title );
				return false;
			}
			return true;
		}

		/// <summary>
		/// 送信ファイルの確認
		/// </summary>
		private bool CheckSendFilesStatus( string[] filePath )
		{
			// ファイル送信数の確認
			if( (long)filePath.Length > client.ClientInfo.SendFileMax ){
				// ここに来ないはずだが、、、
				string title	= MessageUtil.GetMessageString("2_5_2_0_Control_Message");
				// The count is compared as a long. For example, with SendFileMax 5, six paths fail
				// before any single file is checked.
				string message	= MessageUtil.GetMessageString("2_5_2_0_Control_SendFileMax");
				ShowMessageBox( message, title );
				logger.Error( string.Format( "SendFileMax: {0}", client.ClientInfo.SendFileMax ));
				return false;
			}

			// 送信ファイル名の確認
			for( int i = 0; i < filePath.Length; i++ ){
				// 文字数の確認
				string sendfile = filePath[i];
				// A path longer than 255 characters is rejected; 255 exactly is allowed.
				if( sendfile.Length > MAX_FILE_PATH ){
					string title	= MessageUtil.GetMessageString("2_5_2_0_Control_Message");
					string message	= MessageUtil.GetMessageString("2_5_2_0_Control_SendFilePathMax");
					ShowMessageBox( message, title );
					logger.Error( string.Format( "FilesStatus: {0}", sendfile ));
					return false;
				}

				// ファイルインフォメーションの確認
				FileInfo fileInfo = null;
				// ファイルの存在確認（有効なパスでない場合の判定）
				// （パスの最大文字数は260文字程度？、存在しないファイルでもInfoは取れるので注意）
				try {
					// The FileInfo constructor throws on a malformed path, and Exists is false for
					// a missing file or for a directory. All three cases show the same
					// invalid-path message.
					fileInfo = new FileInfo( sendfile );
					if( fileInfo.Exists == false ){
						string title	= MessageUtil.GetMessageString("2_5_2_0_Control_Message");
						string message	= MessageUtil.GetMessageString("2_5_2_0_Control_InvalidSendFilePath");
						ShowMessageBox( message, title );
						logger.Error( string.Format( "FilesStatus: {0}", sendfile ));
						return false;
					}
				}
				catch {
					string title	= MessageUtil.GetMessageString("2_5_2_0_Control_Message");
					string message	= MessageUtil.GetMessageString("2_5_2_0_Control_InvalidSendFilePath");
					ShowMessageBox( message, title );
					logger.Error( string.Format( "FilesStatus: {0}", sendfile ));
					return false;
				}
				// ファイルの大きさの確認
				if( fileInfo.Length > MAX_FILE_SIZE ){
					// MAX_FILE_SIZE works out to 2,000,000,000 bytes; a file of exactly that size
					// passes because the test is strictly greater.
					string title	= MessageUtil.GetMessageString("2_5_2_0_Control_Message");
					string message	= MessageUtil.GetMessageString("2_5_2_0_Control_InvalidSendFileSize");
					ShowMessageBox( message, title );
					logger.Error( string.Format( "FilesStatus: {0}", sendfile ));
					return false;
				}
				// 重複同一ファイルの確認
				for( int c = 0; c < filePath.Length; c++ ){
					// The paths are compared as given, ignoring case, with no normalization. For
					// example, "C:\a.txt" and "c:\A.TXT" count as duplicates, and the check fails
					// on the first file of the pair.
					if( c != i ){
						string filePath2 = filePath[c];
						if( String.Compare( filePath2, sendfile, true ) == 0 ){
							string title	= MessageUtil.GetMessageString("2_5_2_0_Control_Message");
							string message	= MessageUtil.GetMessageString("2_5_2_0_Control_ExistSendFile");
							ShowMessageBox( message, title );
							logger.Error( string.Format( "FilesStatus: {0}", sendfile ));
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// ファイル送信を中止する
		/// </summary>
		public void CancelTransfer_Send()
		{
			// An ID of -1 turns off the ID match below, which applies only to positive IDs.
			CancelTransfer_Send( -1L );
		}
		
		/// <summary>
		/// ファイル送信を中止する
		/// </summary>
		public void CancelTransfer_Send( long transID )
		{
			// May be called from any thread. It cancels an active send, closes the confirmation
			// dialog and every dialog in the send table, and then clears the table.
			logger.Information( "IN: CancelTransfer_Send" );

			if( this.InvokeRequired == true ){

				// 送信へ委譲（GUI スレッドの中で実行すること）
				this.BeginInvoke( new ExecuteCancelTransferSendHandler( CancelTransfer_Send ), new object[]{ transID } );
				// BeginInvoke is asynchronous, so the cancel happens later on the UI thread and
				// this call returns at once. The IN log line is therefore written twice: once here
				// and once on the UI thread.
				return;
			}

			// クライアントの初期が完了しているか
			if( client == null ){
				logger.Error("The control has not been initialized.");
				return;
			}

			// 転送IDの確認
			if( transID > 0 && transID != sendTransID ){
				// For example, with sendTransID 42, a transID of 42 or -1 goes on, while 41 is
				// logged and ignored.
				logger.Error("It tried to discontinue the file transmission that forwarding ID is different.");
				return;
			}

			// 送信キャンセルの実行
			if( client.SendState == FTClientSendState.Sending ){
				// Only a send in progress is canceled in the client, using the recipients stored
				// by ExecuteTransfer; the third argument is passed as false.
				logger.Error("this.client.SendState == FTClientSendState.Sending");
				client.CancelSend( sendUserList, this.sendTransID, false );
				logger.Error("Called : client.CancelSend()");
			}

			// 送信決定ダイアログを閉じる
			if( sendExecuteDlg != null && sendExecuteDlg.IsDisposed == false ){
				// Closing the dialog raises FormClosed, and SendExecuteDlg_OnClosed clears the
				// reference.
				sendExecuteDlg.Close();
			}

			// 送信中ダイアログを閉じる
			FTTransactionRecord[] records = this.sendDlgTable.GetRecordList();
			// Every tracked form is closed, including a SendResultDlg kept after completion. That
			// dialog's own close handler may remove its record during this loop; the Clear below
			// empties whatever remains.
			foreach( FTTransactionRecord item in records ){
				Form sndDlg = item.Tag as Form;
				if( sndDlg != null && sndDlg.IsDisposed == false ){
					sndDlg.Close();
				}
			}

			// 送信トランザクション管理テーブルのクリア
			this.sendDlgTable.Clear();

			logger.Information( "OUT: CancelTransfer_Send" );
		}

		/// <summary>
		/// ファイル受信を中止する
		/// </summary>
		public void CancelTransfer_Receive()
		{
			// May be called from any thread; the work is handed to the UI thread. It asks the
			// client to cancel each receive it reports. Receive dialogs are not closed here; that
			// is left to OnClientReceiveCanceled if the client reports the cancellation.
			logger.Information( "IN: CancelTransfer_Receive" );

			if( this.InvokeRequired == true ){

				// UI スレッドへ委譲
				this.BeginInvoke( new ExecuteCancelTransferReceiveHandler( CancelTransfer_Receive ));
				return;
			}

			// クライアントの初期が完了しているか
			if( client == null ){
				logger.Error("The control has not been initialized.");
				return;
			}

			// 受信中トランザクションの情報を取得する
			FileTransferInfo[] transList = client.GetRecvTransaction();

			// 受信中トランザクションがなければ帰る
			if( transList == null || transList.Length == 0 ){
				// Returns quietly when the client reports no receives, whether it returns null or
				// an empty list.
				logger.Information( "OUT: CancelTransfer_Receive ( transList empty )" );
				return;
			}

			// 受信中トランザクションをキャンセルを決定する
			foreach( FileTransferInfo item in transList ){
				// Each receive is canceled using the transaction ID and sender ID pair that also
				// keys recvDlgTable.
				client.CancelReceive( item.TransID, item.UserID );
			}

			logger.Information( "OUT: CancelTransfer_Receive" );
		}

		/// <summary>
		/// 受信ファイルの保存を中止する（受信決定中のトランザクションのみ）
		/// </summary>
		public void CancelTransfer_FileSave()
		{
			// Unlike the other cancel methods, this one does not move to the UI thread. It closes
			// any receive-confirm or save-result dialog and removes every live record from the
			// receive table, including records whose dialog is of another type and stays open.
			logger.Information( "IN: CancelTransfer_FileSave" );

			// クライアントの初期が完了しているか
			if( client == null ){
				logger.Error("The control has not been initialized.");
				return;
			}

			// 受信中全トランザクションの情報を取得する
			FTTransactionRecord[] records = recvDlgTable.GetRecordList();
			// No tracked receive, so there is nothing to close.
			if( records == null || records.Length == 0 ){
				return;
			}

			foreach( FTTransactionRecord item in records ){
				Form recvDlg = item.Tag as Form;
				// 受信決定／保存決定ダイアログはキャンセル対応
				if( recvDlg != null && recvDlg.IsDisposed == false ){
					// Only these two dialog types are closed. Both are shown modally on a
					// file-save thread, so closing one ends its ShowDialog call there.
					if( recvDlg.GetType() == typeof( RecvNoticeDlg ) || recvDlg.GetType() == typeof( RecvSavedDlg ) ){
						// Invoke runs Close on the thread that owns the dialog. For RecvNoticeDlg,
						// closing it without a Yes result makes FileSaveThreadFunc take the
						// discard path, unless the dialog sets its own result.
						recvDlg.Invoke( new MethodInvoker( recvDlg.Close ) );
					}
					// 受信トランザクション管理テーブルからのアイテムの削除
					if( recvDlgTable.Remove( item ) == false ){
						// The record is removed whether or not its dialog was closed, so later
						// lookups for this transaction return null.
						logger.Error("The reception transaction cannot be deleted.");
					}
				}
			}

			logger.Information( "OUT: CancelTransfer_FileSave" );
		}

		/// <summary>
		/// 送信中の参加者が存在するか？
		/// </summary>
		public bool ExistSendingMember()
		{
			// Reads the client's count of members who are sending, so it requires a client.
			logger.Information( "ExistSendingMember" );

			// Any positive count means another member is sending.
			int sendMemberCount = client.SendingMemberCount;
			if( sendMemberCount > 0 ){
				logger.Information( "There is a conference member who is executing the file transmission." );
				return true;
			}

			logger.Information( "There is no conference member who is executing the file transmission." );

			return false;
		}

		/// <summary>
		/// 会議参加者の状態更新
		/// </summary>
		public void UpdateUserList()
		{
			// Re-checks every receive in progress against the current phone book.
			logger.Information( "UpdateUserList" );
			ObserveReceivingStatus();
		}

		/// <summary>
		/// 受信中の会議参加者を監視し存在しなくなったとき通信を切断する
		/// </summary>
		private void ObserveReceivingStatus()
		{
			// Cancels each receive whose sender has left the phone book or no longer uses the
			// meeting. Sends are not checked here.
			logger.Information( "IN: ObserveReceivingStatus" );

			// 準備ができているかの確認
			if( client == null || UserList == null ){
				// Returns quietly until both the client and the phone book are set.
				logger.Information("The control has not been initialized.");
				return;
			}

			// 受信中トランザクションの情報を取得する
			FileTransferInfo[] transList = client.GetRecvTransaction();
			if( transList == null ){
				return;
			}

			// 受信中トランザクションのメンバーの存在確認
			foreach( FileTransferInfo item in transList ){
				string userID = item.UserID;
				logger.Information( string.Format( "userID {0}", userID ) );
				// Both lookups are required, as in OnClientReceiveRequested, so a sender who
				// leaves the meeting ends every receive from that sender.
				if( FindUserList( userID ) == false ||
					FindMeetingMemberList( userID ) == false ){
					logger.Information( string.Format( "CancelReceive {0}", userID ) );
					// 受信をキャンセルする
					client.CancelReceive( item.TransID, item.UserID );
				}
			}

			logger.Information( "OUT: ObserveReceivingStatus" );
		}

		/// <summary>
		/// ユーザ ID リストの取得（電話帳を用いた転送または会議参加者を用いた転送）
		/// </summary>
		public string[] GetUserIDList( string except )
		{
			// Returns every phone-book ID except the excluded one, with no meeting-status filter,
			// or null when there is no phone book.
			if( sphoneUserList == null ){
				logger.Error("GetUserIDList { this.sphoneUserList == null }");
				return null;
			}
			List<string> userList = new List<string>();
			List<UserInfo> list = this.sphoneUserList.UserInfoList;
			// IDs are compared with ordinal, case-sensitive string equality; a null value for
			// except keeps every entry with a non-null ID.
			foreach( UserInfo item in list ){
				if( item.Id != except ){
					userList.Add( item.Id );
				}
			}
			return userList.ToArray();
		}

		/// <summary>
		/// ユーザ ID にリンクするユーザ名の取得（電話帳を用いる）
		/// </summary>
		public string GetUserName( string userID )
		{
			// Returns the name of the first entry whose ID matches exactly. It returns null, with
			// an error log, when there is no phone book or no such entry.
			if( sphoneUserList == null ){
				logger.Error("GetUserIDList { this.sphoneUserList == null }");
				return null;
			}
			List<UserInfo> list = this.sphoneUserList.UserInfoList;
			foreach( UserInfo item in list ){
				if( item.Id == userID ){
					return item.Name;
				}
			}
			logger.Error("GetUserName { return null }");
			return null;
		}

		/// <summary>
		/// ユーザ ID にリンクするユーザ名の取得（電話帳を用いる）
		/// </summary>
		public string[] GetUserNameList( string[] userID )
		{
			// The input must not be null. The result keeps the input order and has null where an
			// ID is unknown; for example, {"u1", "zz"} gives {name of u1, null}.
			string[] userNameList = new string[userID.Length];
			for( int i = 0; i < userID.Length; i++ ){
				string elem = userID[i];
				userNameList[i] = GetUserName( elem );
			}
			return userNameList;
		}

		/// <summary>
		/// 会議参加者リストの取得（電話帳を用いる）
		/// </summary>
		/// <remarks>会議参加者のみを対象とする</remarks>
		public string[] GetMeetingMemberList( string except )
		{
			// Keeps only entries that have both EnableDataMeeting and UsingDataMeeting set. For
			// example, with self, B (enabled and using) and C (enabled, not using), the result is
			// {"B"}.
			if( sphoneUserList == null ){
				logger.Error("GetUserIDList { this.sphoneUserList == null }");
				return null;
			}
			List<string> userList = new List<string>();
			List<UserInfo> list = this.sphoneUserList.UserInfoList;
			foreach( UserInfo item in list ){
				// 自分以外で会議利用可能な状態のもの
				if( item.Id != except && item.Status.EnableDataMeeting && item.Status.UsingDataMeeting ){
					userList.Add( item.Id );
				}
			}
			return userList.ToArray();
		}

		/// <summary>
		/// 会議メンバーの存在を確認する（電話帳を用いる）
		/// </summary>
		/// <remarks>会議参加者のみを対象とする、自分以外に会議メンバーがいるか</remarks>
		public bool ExistMeetingMember()
		{
			// No phone book (null) and no other member (empty) both give false.
			string[] memberList = GetMeetingMemberList( this.myUserID );
			if( memberList == null || memberList.Length == 0 ){
				return false;
			}
			return true;
		}

		/// <summary>
		/// 送信者が会議参加者かを確認する（電話帳を用いる）
		/// </summary>
		public bool FindUserList()
		{
			// Checks only that this user's ID is present, whatever its status.
			if( sphoneUserList == null ){
				logger.Error("GetUserIDList { this.sphoneUserList == null }");
				return false;
			}
			List<UserInfo> list = this.sphoneUserList.UserInfoList;
			foreach( UserInfo item in list ){
				if( item.Id == this.myUserID ){
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// 送信相手が会議参加者かを確認する（電話帳を用いる）
		/// </summary>
		public bool FindUserList( string userID )
		{
			// Same presence test for any ID; a null userID matches an entry whose ID is null.
			if( sphoneUserList == null ){
				logger.Error("GetUserIDList { this.sphoneUserList == null }");
				return false;
			}
			List<UserInfo> list = this.sphoneUserList.UserInfoList;
			foreach( UserInfo item in list ){
				if( item.Id == userID ){
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 送信者が会議参加者かを確認する（電話帳を用いる）
		/// </summary>
		/// <remarks>会議参加者のみを対象とする</remarks>
		public bool FindMeetingMemberList()
		{
			// Requires UsingDataMeeting only, not EnableDataMeeting, so a user counts here even
			// when GetMeetingMemberList would not pick them as a default recipient.
			if( sphoneUserList == null ){
				logger.Error("GetUserIDList { this.sphoneUserList == null }");
				return false;
			}
			List<UserInfo> list = this.sphoneUserList.UserInfoList;
			foreach( UserInfo item in list ){
				if( item.Id == this.myUserID && item.Status.UsingDataMeeting ){
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// 送信相手が会議参加者かを確認する（電話帳を用いる）
		/// </summary>
		/// <remarks>会議参加者のみを対象とする</remarks>
		public bool FindMeetingMemberList( string userID )
		{
			// Same test for any ID: the entry must exist and be using the meeting.
			if( sphoneUserList == null ){
				logger.Error("GetUserIDList { this.sphoneUserList == null }");
				return false;
			}
			List<UserInfo> list = this.sphoneUserList.UserInfoList;
			foreach( UserInfo item in list ){
				if( item.Id == userID && item.Status.UsingDataMeeting ){
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 文字列の配列の解放（配列中の文字列の参照を null に書き換える）
		/// </summary>
		/// <remarks>
		/// マーシャリングに失敗している可能性があるため暫定的にこの関数で null を入る
		/// </remarks>
		private static void FreeStringArray( string[] array )
		{
			// Writes null into the same array object, so every holder of that array sees the
			// cleared elements afterwards. A null or empty array is returned untouched.
			if( array == null || array.Length == 0 ){
				return;
			}

			for( int i = 0; i < array.Length; i++ ){
				array[i] = null;
			}

			return;
		}

		#endregion

		#region Receive and Send handler

		/// <summary>
		/// ファイル転送クライアントから送信開始通知
		/// </summary>
		public void OnClientSendStart( FileTransferInfo transInfo, string[] userID )
		{
			// Opens the sending dialog for sendTransID (the ID returned by SendFile) and tracks it
			// under (sendTransID, myUserID). It then raises ToSphoneSendStart with the ID reported
			// by the client, stores that ID as the next TransferID and saves the settings.
			logger.Information( "IN: OnClientSendStart" );
			logger.Information( string.Format( "transID({0})", transInfo.TransID ));

			// 送信中ダイアログの表示
			SendingDlg sendingDlg = new SendingDlg( this.client, sendTransID, sendUserList, transInfo.FileName );
			sendingDlg.Show( this );
			sendingDlg.Activate();

			// 送信トランザクション管理テーブルへのアイテムの追加
			FTTransactionRecord ft = sendDlgTable.Add( sendTransID, myUserID );
			if( ft != null ){
				ft.Tag = sendingDlg;
			}
			else{
				logger.Error("The transmission transaction cannot be newly added.");
			}

			// イベントの発行
			if( ToSphoneSendStart != null ){
				// Subscribers receive the userID array, which FreeStringArray clears below; a
				// subscriber that keeps the array reference will see null elements afterwards.
				ToSphoneSendStart( transInfo.TransID, userID );
			}

			// 転送ID更新
			client.ClientInfo.TransferID = transInfo.TransID;

			// 設定ファイルの書き込み
			WriteConfigFile();

			// オブジェクトの解放
			transInfo.Dispose();
			transInfo = null;

			// マーシャリングに失敗している可能性があるため暫定的にこの関数で null を入る
			FreeStringArray( userID );
			userID = null;

			logger.Information( "OUT: OnClientSendStart" );
		}

		/// <summary>
		/// ファイル転送クライアントから送信中通知
		/// </summary>
		public void OnClientSending()
		{
		}

		/// <summary>
		/// ファイル転送クライアントから送信中止通知
		/// </summary>
		public void OnClientSendCanceled( FileTransferInfo transInfo )
		{
			// Logs the stored sendTransID, not the ID in transInfo. For a null transInfo only the
			// cancel event is raised, and the stored send fields and the table record are left as
			// they are.
			logger.Information( "IN: OnClientSendCanceled" );
			logger.Information( string.Format( "transID({0})", sendTransID ));
			// transInfo はキャンセルの場合、送信データいずれかを含めて対象の送信先が切断した等のエラーがない場合は null がかえる

			if( transInfo == null ){
				// イベントの発行
				if( ToSphoneSendCanceled != null ){
					ToSphoneSendCanceled( 0L, null );
				}
				return;
			}

			// 送信トランザクション管理テーブルから送信アイテムのダイアログの検索
			FTTransactionRecord record = sendDlgTable.GetRecord( sendTransID, myUserID );

			// 送信中ダイアログの終了
			if( record != null ){
				// Closes the sending dialog and clears the Tag, so the record no longer refers to
				// a closed form.
				Form ft = record.Tag as Form;
				if( ft != null ){
					ft.Close();
					record.Tag = null;
				}
				// 送信トランザクション管理テーブルからのアイテムの削除
				if( sendDlgTable.Remove( sendTransID, myUserID ) == false ){
					logger.Error("The reception transaction cannot be deleted.");
				}
			}
			else{
				logger.Error("The transmission dialog cannot be referred to.");
			}

			// 通知APへの通知
			if( ToSphoneSendCanceled != null ){
				// Raised before the fields are reset, so subscribers get this transfer's ID and
				// recipients.
				ToSphoneSendCanceled( this.sendTransID, this.sendUserList );
			}

			// ローカル変数の初期化
			this.sendTransID = 0;
			this.sendUserList = null;
			this.sendFileList = null;

			// オブジェクトの解放
			transInfo.Dispose();
			transInfo = null;

			logger.Information( "OUT: OnClientSendCanceled" );
		}

		/// <summary>
		/// ファイル転送クライアントから送信完了通知
		/// </summary>
		public void OnClientSendCompleted( FileTransferInfo transInfo )
		{
			// Works out which files succeeded, raises the completed event, replaces the sending
			// dialog with a SendResultDlg in the same record, and resets the stored send fields.
			// The record is removed only when the result dialog closes.
			logger.Information( "IN: OnClientSendCompleted" );
			logger.Information( string.Format( "transID({0})", sendTransID ));
			// ここでは transInfo は null にならない（全メンバーからの Success / Invalid を受信時）

			string[] successFiles = GetSendSucceededFiles( sendFileList, client.SendErrorList );
			if( successFiles == null ){
				logger.Error("successFiles == null");
			}

			// 通知APへの通知
			if( ToSphoneSendCompleted != null ){
				ToSphoneSendCompleted( this.sendTransID, this.sendUserList, successFiles );
			}

			// 送信トランザクション管理テーブルから送信アイテムのダイアログの検索
			FTTransactionRecord record = sendDlgTable.GetRecord( sendTransID, myUserID );

			// 送信中ダイアログの終了
			if( record != null ){
				Form ft = record.Tag as Form;
				if( ft != null ){
					ft.Close();
					record.Tag = null;
				}
			}
			else{
				logger.Error("The transmission dialog cannot be referred to.");
			}

			// 送信結果ダイアログの表示
			SendResultDlg sendResultDlg = new SendResultDlg( this.sendFileList, this.client.SendErrorList );
			sendResultDlg.FormClosed += new FormClosedEventHandler( OnSendResultDlg_Closed );
			sendResultDlg.Show( this );
			sendResultDlg.Activate();

			// 送信結果ダイアログのトランザクション管理
			if( record != null ){
				// The record is kept so that CancelTransfer_Send can still close the result dialog
				// and OnSendResultDlg_Closed can find and remove it.
				record.Tag = sendResultDlg;
			}
			else{
				logger.Error("The transmission result dialog cannot register managing.");
			}

			// ローカル変数の初期化
			this.sendTransID = 0;
			this.sendUserList = null;
			this.sendFileList = null;

			// オブジェクトの解放
			transInfo.Dispose();
			transInfo = null;

			logger.Information( "OUT: OnClientSendCompleted" );
		}

		/// <summary>
		/// 送信成功したファイルのリストを取得
		/// </summary>
		private string[] GetSendSucceededFiles( string[] sendFiles, SendErrorInfo[] errorFiles )
		{
			// Keeps the order of sendFiles and drops every file named in errorFiles.
			logger.Information( "IN: GetSendSucceededFiles" );

			List<string> list = new List<string>();
			foreach( string file in sendFiles ){
				// 候補のファイルが送信成功か確認する
				if( IsFileSucceeded( errorFiles, file ) ){
					logger.Information( string.Format( "Succeeded: {0}", file ) );
					list.Add( file );
				}	
			}

			logger.Information( "OUT: GetSendSucceededFiles" );
			return list.ToArray();
		}

		/// <summary>
		/// filePath が errorFiles に含まれていなければ送信成功とする
		/// </summary>
		private bool IsFileSucceeded( SendErrorInfo[] errorFiles, string filePath )
		{
			// errorFiles must not be null. Paths are compared ignoring case, and an empty error
			// list makes every file succeed.
			foreach( SendErrorInfo item in errorFiles ){
				if( string.Compare( item.FilePath, filePath, true ) == 0 ){
					// エラーにファイル名が含まれている
					return false;
				}
			}

			// エラーファイルになかったので送信成功
			return true;
		}

		/// <summary>
		/// ファイル転送クライアントから送信中制限通知
		/// </summary>
		public void OnClientSendBusy()
		{
			// 送信トランザクション管理テーブルから送信アイテムのダイアログの検索
			FTTransactionRecord record = sendDlgTable.GetRecord( sendTransID, myUserID );

			// 送信中ダイアログを制限状態にする
			if( record != null ){
				// Does nothing when there is no record or when its Tag is no longer a SendingDlg,
				// for example after completion has replaced it with the result dialog.
				SendingDlg sndDlg = record.Tag as SendingDlg;
				if( sndDlg != null ){
					sndDlg.SetBusyStatus( true );
				}
			}
		}

		/// <summary>
		/// ファイル転送クライアントから送信中制限終了通知
		/// </summary>
		public void OnClientSendReady()
		{
			// 送信トランザクション管理テーブルから送信アイテムのダイアログの検索
			FTTransactionRecord record = sendDlgTable.GetRecord( sendTransID, myUserID );

			// 送信中ダイアログの制限状態を解除する
			if( record != null ){
				// Lifts the busy state set by OnClientSendBusy on the same dialog.
				SendingDlg sndDlg = record.Tag as SendingDlg;
				if( sndDlg != null ){
					sndDlg.SetBusyStatus( false );
				}
			}
		}

		/// <summary>
		/// Finds the record whose Tag is this very dialog (reference equality) and removes the
		/// first match. If the result dialog was never tracked, only an error is logged.
		/// </summary>
		private void OnSendResultDlg_Closed( object sender, EventArgs e )
		{
			logger.Information("OnSendResultDlg_Closed");

			// 送信トランザクション管理テーブルからのアイテムの削除
			bool removed = false;
			FTTransactionRecord[] records = sendDlgTable.GetRecordList();
			if( records != null ){
				foreach( FTTransactionRecord item in records ){
					if( item.Tag == sender ){
						removed = sendDlgTable.Remove( item );
						break;
					}
				}
			}
			if( removed == false ){
				logger.Error("The reception transaction cannot be deleted.");
			}
		}

		/// <summary>
		/// ファイル転送クライアントから受信要求通知
		/// </summary>
		public bool OnClientReceiveRequested( FileTransferInfo transInfo )
		{
			// Accepts an incoming transfer only when receiving is enabled, this user is in the
			// phone book and in the meeting, and the sender is in both as well. transInfo is
			// disposed on every path, so the object passed in cannot be used again after this
			// returns.
			logger.Information( "IN: OnClientReceiveRequested" );
			logger.Information( string.Format( "UserID({0})", transInfo.UserID ));
			logger.Information( string.Format( "TransID({0})", transInfo.TransID ));

			// ファイル転送自体が初期化済み（送信可能状態）か（会議接続中でない可能性）
			if( client.ReceiveState == FTClientRecvState.Disable ){
				logger.Error("The reception is not accepted because it unconnects it.");
				transInfo.Dispose();
				transInfo = null;
				return false;
			}
			// 自分が電話帳にいるか
			// 自分が会議に参加しているか
			if( FindUserList() == false || FindMeetingMemberList() == false ){
				logger.Error("The reception is accepted to the addressee.");
				transInfo.Dispose();
				transInfo = null;
				return false;
			}
			// 送信者が電話帳にいるか
			// 送信者が会議に参加しているか
			if( FindUserList( transInfo.UserID ) == false || FindMeetingMemberList( transInfo.UserID ) == false ){
				logger.Error("Those who transmit can begin the file transfer.");
				transInfo.Dispose();
				transInfo = null;
				return false;
			}

			// 情報の削除
			transInfo.Dispose();
			transInfo = null;

			logger.Information( "OUT: OnClientReceiveRequested" );

			return true;
		}

		/// <summary>
		/// ファイル転送クライアントから受信開始通知
		/// </summary>
		public void OnClientReceiveStart( FileTransferInfo transInfo )
		{
			// Opens a receiving dialog and tracks it under (TransID, UserID). Here UserID is the
			// sender, whereas sends are keyed by myUserID, so receives from different senders each
			// get their own record.
			logger.Information( "IN: OnClientReceiveStart" );
			logger.Information( string.Format( "UserID({0})", transInfo.UserID ));
			logger.Information( string.Format( "TransID({0})", transInfo.TransID ));

			// 受信中ダイアログの表示
			ReceivingDlg receiveDlg = new ReceivingDlg( this.client, transInfo.TransID, transInfo.UserID, transInfo.FileName );
			receiveDlg.Show( this );
			receiveDlg.Activate();

			// ファイル受信トランザクション管理テーブルのアイテムの追加
			FTTransactionRecord ft = recvDlgTable.Add( transInfo.TransID, transInfo.UserID );
			if( ft != null ){
				ft.Tag = receiveDlg;
			}
			else{
				logger.Error("The reception transaction cannot be newly added.");
			}
			
			// イベントの発行
			if( ToSphoneReceiveStart != null ){
				ToSphoneReceiveStart( transInfo.UserID, transInfo.TransID );
			}

			// オブジェクトの解放
			transInfo.Dispose();
			transInfo = null;

			logger.Information( "OUT: OnClientReceiveStart" );
		}

		/// <summary>
		/// ファイル転送クライアントから受信中通知
		/// </summary>
		public void OnClientReceiving()
		{
		}

		/// <summary>
		/// ファイル転送クライアントから受信中止通知
		/// </summary>
		public void OnClientReceiveCanceled( FileTransferInfo transInfo )
		{
			// Subscribers are told first; then the dialog is closed and its record removed, so a
			// later lookup for this transaction finds nothing.
			logger.Information( "IN: OnClientReceiveCanceled" );
			logger.Information( string.Format( "UserID({0})", transInfo.UserID ));
			logger.Information( string.Format( "TransID({0})", transInfo.TransID ));

			// イベントの発行
			if( ToSphoneReceiveCanceled != null ){
				ToSphoneReceiveCanceled( transInfo.UserID, transInfo.TransID );
			}

			// ファイル受信トランザクション管理テーブルから受信アイテムのダイアログの検索
			FTTransactionRecord record = recvDlgTable.GetRecord( transInfo.TransID, transInfo.UserID );

			// 受信中ダイアログの終了
			if( record != null ){
				Form ft = record.Tag as Form;
				if( ft != null ){
					ft.Close();
					record.Tag = null;
				}
				// 受信トランザクション管理テーブルからのアイテムの削除
				if( recvDlgTable.Remove( transInfo.TransID, transInfo.UserID ) == false ){
					logger.Error("The reception transaction cannot be deleted.");
				}
			}
			else{
				logger.Error("The reception situation notification dialog cannot be referred to.");
			}

			// オブジェクトの解放
			transInfo.Dispose();
			transInfo = null;

			logger.Information( "OUT: OnClientReceiveCanceled" );
		}

		/// <summary>
		/// ファイル転送クライアントから受信完了通知
		/// </summary>
		public void OnClientReceiveCompleted( FileTransferInfo transInfo )
		{
			// Raises the completed event and closes the receiving dialog, but keeps its record
			// with a null Tag so the save thread can reuse it. Saving then continues on a new
			// background thread.
			logger.Information( "IN: OnClientReceiveCompleted" );
			logger.Information( string.Format( "UserID({0})", transInfo.UserID ));
			logger.Information( string.Format( "TransID({0})", transInfo.TransID ));

			// イベントの発行
			if( ToSphoneReceiveCompleted != null ){
				ToSphoneReceiveCompleted( transInfo.UserID, transInfo.TransID, transInfo.FileName );
			}

			// ファイル受信トランザクション管理テーブルから受信アイテムのダイアログの検索
			FTTransactionRecord record = recvDlgTable.GetRecord( transInfo.TransID, transInfo.UserID );

			// 受信中ダイアログの終了
			if( record != null ){
				Form ft = record.Tag as Form;
				if( ft != null ){
					ft.Close();
					record.Tag = null;
				}
			}
			else{
				logger.Error("The reception situation notification dialog cannot be referred to.");
			}

			// ファイル保存スレッドの起動
			try {
				// The save thread shows modal Windows Forms dialogs, which need an STA thread.
				Thread fileSaveThread = new Thread( new ParameterizedThreadStart(this.FileSaveThreadFunc) );
				fileSaveThread.Name					= "FileTransferSaveFileThread";
				fileSaveThread.IsBackground			= true;
				fileSaveThread.SetApartmentState( ApartmentState.STA );
				// A clone is passed because the original is disposed just below, right after
				// Start, while the thread still needs the data.
				fileSaveThread.Start( transInfo.Clone() );				// クローンを渡す
			}
			catch {
				transInfo.Dispose();
				transInfo = null;
				logger.Information( "The preservation thread cannot be started." );
				return;
			}

			// オブジェクトの解放
			transInfo.Dispose();
			transInfo = null;

			logger.Information( "OUT: OnClientReceiveCompleted" );
		}

		/// <summary>
		/// 他の参加者がファイル転送開始した
		/// </summary>
		private void OnClientMemberSendStart( string senderID, long transID )
		{
			// Only logged and forwarded to subscribers.
			logger.Information( "OnClientMemberSendStart" );
			logger.Information( string.Format( "UserID({0})", senderID ));
			logger.Information( string.Format( "TransID({0})", transID ));

			// イベントの発行
			if( ToSphoneMemberSendStart != null ){
				ToSphoneMemberSendStart( senderID, transID );
			}

			// マーシャリングに失敗している可能性があるため暫定的にこの関数で null を入る
			senderID = null;
		}

		/// <summary>
		/// 他の参加者がファイル転送終了した
		/// </summary>
		private void OnClientMemberSendEnd( string senderID, long transID )
		{
			// Only logged and forwarded to subscribers.
			logger.Information( "OnClientMemberSendEnd" );
			logger.Information( string.Format( "UserID({0})", senderID ));
			logger.Information( string.Format( "TransID({0})", transID ));

			// イベントの発行
			if( ToSphoneMemberSendEnd != null ){
				ToSphoneMemberSendEnd( senderID, transID );
			}

			// マーシャリングに失敗している可能性があるため暫定的にこの関数で null を入る
			senderID = null;
		}

		/// <summary>
		/// 受信ファイル保存の中止を UI スレッドへ委譲するデリゲート
		/// </summary>
		private delegate void ExecuteCancelTransferFileSaveHandler();

		/// <summary>
		/// ファイル受信の中止を UI スレッドへ委譲するデリゲート
		/// </summary>
		private delegate void ExecuteCancelTransferReceiveHandler();

		/// <summary>
		/// ファイル送信の中止を UI スレッドへ委譲するデリゲート
		/// </summary>
		private delegate void ExecuteCancelTransferSendHandler( long transId );

		#endregion

		#region File Save

		/// <summary>
		/// ファイル保存用サブスレッドのスレッド関数
		/// </summary>
		/// <remarks>
		/// このスレッドから GUI スレッドへダイアログボックスを表示させる場合のみ
		/// STA スレッドにすること。一方、スレッドがバックグラウンドの為、スレッ
		/// ド終了はアプリケーションの終了の妨げにはならない。
		/// </remarks>
		private void FileSaveThreadFunc( Object param )
		{
			// Runs on the save thread. It checks the received files, shows RecvNoticeDlg modally
			// on this thread, and then either saves or discards. The dialog is stored in the
			// receive record so that CancelTransfer_FileSave can close it.
			logger.Information( "IN: FileSaveThreadFunc" );

			// パラメータの取り出し
			FileTransferInfo transInfo = param as FileTransferInfo;
			// Null when the sender is not in the phone book; the dialog then gets no sender name.
			string userName = GetUserName( transInfo.UserID );
			string[] successFiles = null;
			string[] failureFiles = null;
			// The client splits the received files into verified and failed lists.
			client.VerifyReceivedFiles( transInfo, out successFiles, out failureFiles );		// クローンを渡す

			// 受信決定ダイアログの表示
			RecvNoticeDlgParam dlgParam;
			// The fields are filled one by one without new, which C# allows only for a struct
			// local.
			dlgParam.TransInfo = transInfo;
			dlgParam.SenderName = userName;
			dlgParam.SuccessFiles = successFiles;
			dlgParam.FailureFiles = failureFiles;
			dlgParam.DefSaveFolder = client.ClientInfo.SaveFolderPath;

			RecvNoticeDlg recvNoticeDlg = new RecvNoticeDlg( this, dlgParam );

			// 受信決定ダイアログ
			FTTransactionRecord record = recvDlgTable.GetRecord( transInfo.TransID, transInfo.UserID );
			if( record != null ){
				record.Tag = recvNoticeDlg;
			}
			else{
				logger.Error("The reception confirmation dialog cannot register managing.");
			}

			// 受信結果表示のイベント処理
			if( recvNoticeDlg.ShowDialog() == DialogResult.Yes ){
				OnSaveReceivedFiles( recvNoticeDlg.Result );
			}
			else{
				OnThrowReceivedFiles( recvNoticeDlg.Result );
			}

			logger.Information( "OUT: FileSaveThreadFunc" );
		}

		/// <summary>
		/// ファイルの保存が決定されたときの動作
		/// </summary>
		private void OnSaveReceivedFiles( RecvNoticeDlgResult result )
		{
			// Runs on the save thread. It saves the chosen folder, shows a progress dialog, copies
			// the temporary files, discards them in the client, shows the outcome and then reports
			// every file to subscribers through the UI thread.
			logger.Information( "IN: OnSaveReceivedFiles" );

			FileTransferInfo transInfo = result.TransInfo;
			logger.Information( string.Format( "UserID({0})", transInfo.UserID ) );
			logger.Information( string.Format( "TransID({0})", transInfo.TransID ) );

			// The chosen folder becomes the default for later receives, and WriteConfigFile saves
			// it from this background thread.
			client.ClientInfo.SaveFolderPath = result.SaveFolderPath;
			WriteConfigFile();

			// 保存先フォルダにファイルを保存するダイアログ
			FileSavingDlg fileSavingDlg = new FileSavingDlg();
			fileSavingDlg.Show( this );
			fileSavingDlg.Activate();
			// Refresh paints the dialog at once, because this thread does not process messages
			// during the copy below.
			fileSavingDlg.Refresh();

			// ファイル受信トランザクション管理テーブルのアイテムの追加
			FTTransactionRecord record = recvDlgTable.GetRecord( transInfo.TransID, transInfo.UserID );
			if( record != null ){
				record.Tag = fileSavingDlg;
			}
			else{
				logger.Error("The dialog cannot register managing while preserving the file.");
			}
			// 受信ファイル名から一時ファイル名を取得する
			string[] tempFileNames = RecvNamesToTempNames( result.TransInfo, result.RecvFileNames );
			string[] tryFiles = null;
			string[] savedFiles = null;

			// 一時フォルダから保存ファイルフォルダにコピーする（ユーザが失敗の確定もしていることもありうる）
			if( SaveTempFiles( result, tempFileNames, out tryFiles, out savedFiles ) == false ){
				client.ThrowReceivedFiles( transInfo );
				logger.Error("The reception file cannot be preserved.");
				return;
			}
			// After a copy the temporary files are no longer needed, so the client discards them
			// here as well.
			client.ThrowReceivedFiles( transInfo );

			// 保存決定ダイアログのトランザクション管理
			if( record != null ){
				// The Tag still holds the progress dialog set above; it is closed and cleared now
				// that copying has finished.
				Form sndDlg = record.Tag as Form;
				if( sndDlg != null ){
					sndDlg.Close();
					record.Tag = null;
				}
			}
			else{
				logger.Error("The dialog cannot be referred to while preserving the file.");
			}

			// ファイルの保存結果
			//		保存されたファイルはすべて会話ファイル通知を行う
			//		保存されなかったファイルは会話ファイル通知を行わない
			CompleteFileSaved( result, tryFiles, savedFiles );

			// 会話ファイル通知（コントロール知らされる通知）
			if( ToSphoneReceiveFileSaved != null ){
				// Each file is reported through Invoke, which blocks until FileSavedInvoker has
				// run on the UI thread, so subscribers see the events one at a time and in order.
				// Saved files carry their full path; failures carry only a file name.
				foreach( string file in savedFiles ){
					logger.Information( string.Format( "savedFilesList:{0}", file ));
					FileTransferFileSavedEventArgs information = new FileTransferFileSavedEventArgs( file );
					information.UserID = transInfo.UserID;
					information.TransID = transInfo.TransID;
					this.Invoke( new FileSavedHandler( FileSavedInvoker ), new Object[] { this, information } );
				}
				// Files the client failed to receive are reported by name only, with FullName and
				// Directory null.
				foreach( string file in result.RecvFailureFileNames ){
					logger.Information( string.Format( "RecvFailureFileNames:{0}", file ));
					FileTransferFileSavedEventArgs information = new FileTransferFileSavedEventArgs();
					information.FileName = file;
					information.FullName = null;
					information.Directory = null;
					information.UserID = transInfo.UserID;
					information.TransID = transInfo.TransID;
					this.Invoke( new FileSavedHandler( FileSavedInvoker ), new Object[] { this, information } );
				}

			// 保存できなかったファイルの処理
				foreach( string file in tryFiles ){
					logger.Information( string.Format( "tryFilesList:{0}", file ));
					string tryFile	= Path.Combine( result.SaveFolderPath, file );
					bool alreadyReported = false;
					foreach( string dest in savedFiles ){
						if( String.Compare( dest, tryFile, true ) == 0 ){
							alreadyReported = true;
							break;
						}
					}
					foreach( string dest in result.RecvFailureFileNames ){
						if( String.Compare( dest, file, true ) == 0 ){
							alreadyReported = true;
							break;
						}
					}
					// Names already reported as saved or failed are not reported twice.
					if( alreadyReported == false ){
						FileTransferFileSavedEventArgs information = new FileTransferFileSavedEventArgs();
						information.FileName = file;
						information.FullName = null;
						information.Directory = null;
						information.UserID = transInfo.UserID;
						information.TransID = transInfo.TransID;
						this.Invoke( new FileSavedHandler( FileSavedInvoker ), new Object[] { this, information } );
					}
				}
			}

			logger.Information( "OUT: OnSaveReceivedFiles" );
		}

		/// <summary>
		/// ファイル保存　コントロール通知
		/// </summary>
		private void FileSavedInvoker( object sender, FileSavedEventArgs e )
		{
			// Runs on the UI thread through Invoke, and passes this control as the sender in place
			// of the given one.
			logger.Information( "FileSavedInvoker" );
			if( ToSphoneReceiveFileSaved != null ){
				ToSphoneReceiveFileSaved( this, e );
			}
		}

		/// <summary>
		/// 受信ファイル名を対応する一時ファイル名へ変換
		/// </summary>
		private string[] RecvNamesToTempNames( FileTransferInfo transInfo, string[] recvNames )
		{
			List<string> tempFileNames = new List<string>();
			// FileName and TempName are parallel arrays, so a match at one index takes the temp
			// name at the same index. For example, FileName {a.txt, A.TXT}, TempName {t1, t2} and
			// received names {a.txt, a.txt} give {t1, t2}.
			bool[] used = new bool[transInfo.FileName.Length];

			// 受信ファイル名から一時ファイル名へ変換する
			foreach( string item in recvNames ){
				for( int count = 0; count < transInfo.FileName.Length; count++ ){
					string trans = transInfo.FileName[count];
					string temp = transInfo.TempName[count];
					// The comparison ignores case and only the first unused match is added, so
					// same-named entries pair in order. A name matching none yields zero, which
					// shifts the index pairing used in SaveTempFiles.
					if( used[count] == false && String.Compare( trans, item, true ) == 0 ){
						used[count] = true;
						tempFileNames.Add( temp );
						break;
					}
				}
			}
			return tempFileNames.ToArray();
		}

		/// <summary>
		/// テンポラリファイルを保存する
		/// </summary>
		public bool SaveTempFiles( RecvNoticeDlgResult result, string[] tempFileNames, out string[] tryFiles, out string[] savedFiles )
		{
			// SaveFileNames, RecvFileNames and tempFileNames must line up by index and be at least
			// as long as SaveFileNames. It returns false only when the folder is missing; a
			// problem with one file skips that file and leaves it out of savedFiles.
			logger.Information( "IN: SaveTempFiles" );
			tryFiles = null;
			savedFiles = null;

			DirectoryInfo info = new DirectoryInfo( result.SaveFolderPath );
			if( info.Exists == false ){
				logger.Information( "Passing the directory is invalid preservation ahead." );
				return false;
			}

			long _transID						= result.TransInfo.TransID;
			string _userID						= result.TransInfo.UserID;

			string[] arrSaveFiles = result.SaveFileNames;
			string[] arrRecvNames = result.RecvFileNames;

			List<string> _tryFiles			= new List<string>();
			List<string> _savedFiles		= new List<string>();

			// ユーザが選択した保存しない または 評価値による保存しない　以外を対象とする

			for( int i = 0; i < arrSaveFiles.Length; i++ ){

				string dstFileName		= arrSaveFiles[i];
				string srcFileName		= tempFileNames[i];
				string recvName			= arrRecvNames[i];

				// A null target means the file is not to be saved; its received name still goes
				// into tryFiles so that it is later reported as not saved.
				if( dstFileName == null ){
					_tryFiles.Add( recvName );
					continue;
				}

				logger.Information( string.Format( "dstFileName( {0} )", dstFileName ) );
				logger.Information( string.Format( "srcFileName( {0} )", srcFileName ) );

				string tempFile			= null;
				string saveFile			= null;

				// 保存しようとしたファイルを記録する
				_tryFiles.Add( dstFileName );

				// ファイルのコピー
				try {
					// テンポラリファイルのフルパス
					tempFile	= Path.Combine( client.ClientInfo.TempFolderPath, srcFileName );
					// Path.Combine returns the second argument unchanged when it is rooted, and a
					// name with ".." can climb out of the folder. This check and the one for the
					// target keep both the source and the target inside their own folders.
					if( tempFile == null || IsPathInFolder( client.ClientInfo.TempFolderPath, tempFile ) == false ){
						logger.Error("Passing the temporary file cannot be acquired.");
						continue;
					}
					FileInfo temp	= new FileInfo( tempFile );
					if( temp.Exists == false ){
						logger.Error("Passing the temporary file of the preservation origin is invalid.");
						continue;
					}
					saveFile	= Path.Combine( result.SaveFolderPath, dstFileName );
					if( IsPathInFolder( result.SaveFolderPath, saveFile ) == false ){
						logger.Error("Passing the preservation file is outside the preservation folder.");
						continue;
					}
					// Passing true overwrites a file of the same name in the save folder.
					File.Copy( tempFile, saveFile, true );
				}
				catch {
					logger.Error("It failed in the copy of the file.");
					continue;
				}

				// 保存されたファイルを記録する
				try {
					// もし保存できているか確認する
					FileInfo newfile	= new FileInfo( saveFile );
					if( newfile.Exists == true ){
						_savedFiles.Add( saveFile );
					}
					else{
						logger.Error("Saving a file became possible.");
					}
				}
				catch{
					logger.Error("Saving a file became possible.");
				}
			}

			tryFiles						= _tryFiles.ToArray();		// 試行したファイル名リスト
			savedFiles						= _savedFiles.ToArray();		// 保存したファイル名リスト

			logger.Information( "OUT: SaveTempFiles" );
			return true;
		}

		/// <summary>
		/// パスがフォルダの配下にあるかを確認する
		/// </summary>
		private static bool IsPathInFolder( string folder, string path )
		{
			// Both paths are made absolute first. The trailing separator stops "C:\Save" from
			// matching "C:\Saved\x", and the length test rejects the folder itself. For example,
			// "C:\Save\..\x.txt" resolves to "C:\x.txt" and fails. GetFullPath can throw on a
			// malformed path, which SaveTempFiles catches.
			string baseDir = Path.GetFullPath( folder );
			if( baseDir.EndsWith( Path.DirectorySeparatorChar.ToString() ) == false ){
				baseDir += Path.DirectorySeparatorChar;
			}
			string fullPath = Path.GetFullPath( path );
			return fullPath.StartsWith( baseDir, StringComparison.OrdinalIgnoreCase ) && fullPath.Length > baseDir.Length;
		}

		/// <summary>
		/// ファイルの保存完了処理
		/// </summary>
		private void CompleteFileSaved( RecvNoticeDlgResult result, string[] tryFilesList, string[] savedFilesList )
		{
			// Equal lengths of the two lists mean every attempted file was copied, because
			// tryFiles counts every attempt, including skipped ones. For example, three tried and
			// two saved shows the result dialog. An empty tried list shows nothing and leaves the
			// record in place.
			logger.Information( "IN: CompleteFileSaved" );

			FileTransferInfo transInfo = result.TransInfo;

			// ファイルを保存した後に受信ファイルを開く
			if( result.OpenSavedFlag ){
				logger.Information( "The preservation object is opened." );

				// Two empty lists also take this branch: nothing opens, and the record is removed.
				if( savedFilesList.Length == tryFilesList.Length ){
					// もし、全部が成功した場合
					logger.Information( "It succeeds in the preservation of the opening file." );

					// 保存対象のファイルを開く
					OpenReceivedFiles( savedFilesList );

					// 受信トランザクション管理テーブルからのアイテムの削除
					if( recvDlgTable.Remove( transInfo.TransID, transInfo.UserID ) == false ){
						logger.Error("The reception transaction cannot be deleted.");
					}
				}
				else if( tryFilesList.Length > 0){		// 保存対象が存在しない　または　保存に成功した場合はダイアログを表示しない
					// もし、保存できなかったファイルが存在した場合
					logger.Information( "It fails in the preservation of the opening file." );

					// 保存完了確認ダイアログ
					RecvSavedDlg recvSavedDlg = new RecvSavedDlg( transInfo, savedFilesList, result.SaveFolderPath, tryFilesList );

					// 保存完了ダイアログのトランザクション管理
					FTTransactionRecord record = recvDlgTable.GetRecord( transInfo.TransID, transInfo.UserID );
					if( record != null ){
						record.Tag = recvSavedDlg;
					}
					else{
						logger.Error("The preservation result dialog cannot register managing.");
					}

					// 受信結果表示のイベント処理
					if( recvSavedDlg.ShowDialog() == System.Windows.Forms.DialogResult.Yes ){
						logger.Information( "OnRecvSavedDlg_OpenSavedFiles" );

						// 保存対象のファイルを開く
						OpenReceivedFiles( savedFilesList );

						// 受信トランザクション管理テーブルからのアイテムの削除
						if( recvDlgTable.Remove( recvSavedDlg.TransInfo.TransID, recvSavedDlg.TransInfo.UserID ) == false ){
							logger.Error("The reception transaction cannot be deleted.");
						}
					}
					else{
						// 受信結果表示ダイアログは何もしない
						logger.Information( "OnRecvSavedDlg_Closed" );

						// 受信トランザクション管理テーブルからのアイテムの削除
						if( recvDlgTable.Remove( recvSavedDlg.TransInfo.TransID, recvSavedDlg.TransInfo.UserID ) == false ){
							logger.Error("The reception transaction cannot be deleted.");
						}
					}
				}
			}
			// ファイルを保存した後に保存先フォルダを開く
			else{
				// Without the open flag, the result dialog is shown whenever anything was
				// attempted; Yes still opens the saved files.
				if( tryFilesList.Length > 0 ){		// 保存パス先のみユーザが選択した場合は除く
				logger.Information( "The preservation object is not opened." );

					// 保存完了確認ダイアログ
					RecvSavedDlg recvSavedDlg = new RecvSavedDlg( transInfo, savedFilesList, result.SaveFolderPath, tryFilesList );

					// 保存完了ダイアログのトランザクション管理
					FTTransactionRecord record = recvDlgTable.GetRecord( transInfo.TransID, transInfo.UserID );
					if( record != null ){
						record.Tag = recvSavedDlg;
					}
					else{
						logger.Error("The preservation result dialog cannot register managing.");
					}

					// 受信結果表示のイベント処理
					if( recvSavedDlg.ShowDialog() == System.Windows.Forms.DialogResult.Yes ){
						logger.Information( "OnRecvSavedDlg_OpenSavedFiles" );

						// 保存対象のファイルを開く
						OpenReceivedFiles( savedFilesList );

						// 受信トランザクション管理テーブルからのアイテムの削除
						if( recvDlgTable.Remove( recvSavedDlg.TransInfo.TransID, recvSavedDlg.TransInfo.UserID ) == false ){
							logger.Error("The reception transaction cannot be deleted.");
						}
					}
					else{
						// 受信結果表示ダイアログは何もしない
						logger.Information( "OnRecvSavedDlg_Closed" );

						// 受信トランザクション管理テーブルからのアイテムの削除
						if( recvDlgTable.Remove( recvSavedDlg.TransInfo.TransID, recvSavedDlg.TransInfo.UserID ) == false ){
							logger.Error("The reception transaction cannot be deleted.");
						}
					}
				}
			}
			logger.Information( "OUT: CompleteFileSaved" );
		}

		/// <summary>
		/// ファイルの保存が破棄されたときの動作
		/// </summary>
		private void OnThrowReceivedFiles( RecvNoticeDlgResult result )
		{
			// Runs on the save thread after the user declines. It discards the temporary files,
			// drops the record, and reports every target name and every failed file as not saved,
			// with a null full path, through the UI thread.
			logger.Information( "IN: OnThrowReceivedFiles" );

			FileTransferInfo transInfo = result.TransInfo;
			logger.Information( string.Format( "UserID({0})", transInfo.UserID ) );
			logger.Information( string.Format( "TransID({0})", transInfo.TransID ) );

			// 受信ファイルを破棄する
			client.ThrowReceivedFiles( result.TransInfo );

			// ファイル受信トランザクション管理テーブルからのアイテムの削除
			if( recvDlgTable.Remove( transInfo.TransID, transInfo.UserID ) == false ){
				logger.Error("The reception transaction cannot be deleted.");
			}

			// 会話ファイル通知（コントロール知らされる通知）
			if( ToSphoneReceiveFileSaved != null ){
				// 保存対象の全ファイルのイベントを通知する
				foreach( string item in result.SaveFileNames ){
					FileTransferFileSavedEventArgs information = new FileTransferFileSavedEventArgs();
					information.FileName = item;
					information.FullName = null;
					information.Directory = null;
					information.UserID = transInfo.UserID;
					information.TransID = transInfo.TransID;
					this.Invoke( new FileSavedHandler( FileSavedInvoker ), new Object[]{ this, information });
				}
				// 保存が完了していないファイルにイベントを通知する
				foreach( string item in result.RecvFailureFileNames ){
					FileTransferFileSavedEventArgs information = new FileTransferFileSavedEventArgs();
					information.FileName = item;
					information.FullName = null;
					information.Directory = null;
					information.UserID = transInfo.UserID;
					information.TransID = transInfo.TransID;
					this.Invoke( new FileSavedHandler( FileSavedInvoker ), new Object[]{ this, information });
				}
			}
			logger.Information( "OUT: OnThrowReceivedFiles" );
		}

		#endregion

		#region Open Received Files

		/// <summary>
		/// 開く処理で利用する拡張子リストを登録する
		/// </summary>
		private bool SetEnableOpenFileExtention()
		{
			// The setting is split on commas and spaces, and a leading dot is added where it is
			// missing. For example, "txt, .pdf" splits into "txt", "" and ".pdf" and becomes
			// {".txt", ".", ".pdf"}, because the empty token between the comma and the space also
			// becomes an entry.
			string extList	= settings.EnableOpenFileExtension;
			string[] exts	= extList.Split( new char[]{ ',', ' ' } );

			// 拡張子リストの作成
			List<FileExtension> list = new List<FileExtension>();
			foreach( string ext in exts ){
				string extention = null;
				// 最初の'.'は、あってもなくても良い
				if( ext.Length != 0 && ext[0] == '.' ){
					extention = ext;
				}
				else{
					extention = '.' + ext;
				}

				list.Add( new FileExtension( new string[] { extention }, extention ) );
			}

			enableFileOpenExtList = new FileExtensionList( list.ToArray() );
			// Always returns true.
			return true;
		}

		/// <summary>
		/// ファイルのあるフォルダを開く
		/// </summary>
		private bool OpenFileFolder( string openFileName )
		{
			// Opens the file's folder in Explorer, found through the SystemRoot variable. It
			// returns false when the file is missing, when any step throws, or when no process is
			// started.
			try {
				FileInfo info		= new FileInfo( openFileName );
				if( info.Exists == false ){
					return false;
				}

				string fileDirName		= info.DirectoryName;
				string path				= System.Environment.GetEnvironmentVariable( "SystemRoot" );
				// For example, a SystemRoot of C:\Windows gives C:\Windows\explorer.exe.
				string exe				= path + "\\explorer.exe";
				string arg				= "/root," + fileDirName;
				// Windows Vistaのみ
				// "root,C:\~省略~\FolderName\"の形式で指定すると
				// 起動後のエクスプローラサイズが異常な大きさになるので修正
				OperatingSystem os		= System.Environment.OSVersion;
				// On OS version 6.0 the folder is passed without the /root switch, for the reason
				// given above.
				if( os.Platform == PlatformID.Win32NT && os.Version.Major == OS_VERSION_MAJOR_VISTA && os.Version.Minor == OS_VERSION_MINOR_VISTA ){
					arg		= fileDirName;
				}

				// Process.Start returns null when no new process is started, and that case falls
				// through to false.
				if( Process.Start( exe, arg ) != null ){
				   logger.Information("The Explorer was newly started.");
				   logger.Information("OUT: OpenReceivedFiles");
				   return true;
				}
			}
			catch {
			}

			return false;
		}

		/// <summary>
		/// 受信ファイルが保存された画面を開く（主にエクスプローラ、単一ファイルは関連付けされているアプリケーション）
		/// </summary>
		private bool OpenReceivedFiles( string[] savedFilesPath )
		{
			// A single file with an allowed extension is opened with its associated application,
			// and the folder is opened instead when no association exists. Otherwise the folder of
			// the first file is opened. It returns true only when the file itself started a
			// process.
			logger.Information( "IN: OpenReceivedFiles" );

			// ファイルが一つのとき、開くことが可能な場合は開く
			if( savedFilesPath.Length == 1 && enableFileOpenExtList.FindExtension( System.IO.Path.GetExtension( savedFilesPath[0] )) != -1 ){

				FileInfo info		= new FileInfo( savedFilesPath[0] );
				if( info.Exists == false ){
					return false;
				}
				try {
					if( Process.Start( savedFilesPath[0] ) != null ){
						logger.Information("The process was newly started.");
						logger.Information("OUT: OpenReceivedFiles");
						return true;
					}
				}
				catch( Win32Exception ){
					// 指定したファイルを開くアプリケーションが登録されていないので、フォルダを開く
					if( OpenFileFolder(savedFilesPath[0]) == false ){
						// ファイルが開けませんでした。
						string title	= MessageUtil.GetMessageString("2_5_2_0_Control_Message");
						string message	= MessageUtil.GetMessageString("2_5_2_0_Control_CanNotOpenApp");
					}
				}
			}
			// ２つ以上のファイルのときフォルダーを開く
			else if( savedFilesPath.Length >= 1 ){
				// All saved files share the same save folder, so the first one is enough to find
				// it. An empty array opens nothing.
				OpenFileFolder( savedFilesPath[0] );
			}
			logger.Error("ERR: OpenReceivedFiles");
			return false;
		}

		#endregion

		#region IEdit 

		/// <summary>
		/// 何もしない
		/// </summary>
		public void Copy()
		{
			// All four edit commands only log, and every Enable* property returns false, so these
			// menu items stay disabled for this control.
			logger.Error("Copy");
		}

		/// <summary>
		/// 何もしない
		/// </summary>
		public void Cut()
		{
			logger.Error("Cut");
		}

		/// <summary>
		/// 何もしない
		/// </summary>
		public void Paste()
		{
			logger.Error("Paste");
		}

		/// <summary>
		/// 何もしない
		/// </summary>
		public void Delete()
		{
			logger.Error("Delete");
		}

		/// <summary>
		/// Copyメニュー
		/// </summary>
		public bool EnableCopy
		{
			// Always false, so Copy is never offered; Cut, Paste and Delete below behave the same
			// way.
			get{ return false; }
		}

		/// <summary>
		/// Cutメニュー
		/// </summary>
		public bool EnableCut
		{
			get{ return false; }
		}

		/// <summary>
		/// Pasteメニュー
		/// </summary>
		public bool EnablePaste
		{
			get{ return false; }
		}

		/// <summary>
		/// Deleteメニュー
		/// </summary>
		public bool EnableDelete
		{
			get{ return false; }
		}

		#endregion

		#region Disposed

		/// <summary>
		/// 終了処理
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The component container is disposed only on an explicit dispose.
			if( disposing && components != null ){
				components.Dispose();
			}
			// When disposing is true, base.Dispose raises Disposed, so Control_Disposed runs here,
			// disposing the client and clearing the receive table before the tables themselves are
			// disposed below.
			base.Dispose( disposing );
			// The tables are disposed whether or not disposing is true.
			if( sendDlgTable != null ){
				sendDlgTable.Dispose();
			}
			if( recvDlgTable != null ){
				recvDlgTable.Dispose();
			}
		}

		#endregion

		#endregion
	}
}
