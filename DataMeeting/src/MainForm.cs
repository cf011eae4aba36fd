/*
 * Runs as an invisible helper process beside the phone. It takes commands that arrive from the
 * phone connector, checks each against three status fields, and forwards the work to a native
 * session manager (for hosting a meeting) or to a meeting form (for joining one). Every result
 * goes back to the phone as a GuiCallbackData that is sent on its own background thread. Status
 * fields are shared under lockObjectDataMeetingStatus, and the connector is shared under
 * lockObjectSoftphoneConnector. DM_GUI_BEGIN must be handled first, because it creates the log,
 * checks the temp folder, watches the phone process and starts the session manager. EndProcess
 * tears everything down once, however many error paths reach it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using CALTETIX.Rtc.RtcLoggingNet;
using CALTETIX.Softphone.DataMeeting.Chat;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Softphone.DataMeeting.FileTransfer;
using CALTETIX.Softphone.DataMeeting.SoftphoneConnector;
using CALTETIX.Softphone.DataMeeting.Whiteboard;

namespace CALTETIX.Softphone.DataMeeting
{
    /// <summary>
    /// DataMeeting メインフォームクラス
    /// </summary>
    public partial class MainForm : InvisibleForm
    {
        #region 定数定義
        /// <summary>
        /// 戻り値：正常
        /// </summary>
        public const int RC_SH_SUCCESS = 0;

        /// <summary>
        /// 戻り値：回復不能
        /// </summary>
        public const int RC_SH_FATAL = 1;

        /// <summary>
        /// 戻り値：回復可能
        /// </summary>
        public const int RC_SH_ERROR = 2;

        /// <summary>
        /// 戻り値：警告
        /// </summary>
        public const int RC_SH_WARNING = 3;

        /// <summary>
        /// 戻り値：引数エラー
        /// </summary>
        public const int RC_SH_ERROR_ARGUMENT = 16;

        /// <summary>
        /// 戻り値：呼状態が正しくありません
        /// </summary>
        public const int RC_SH_ERROR_CALL_STATUS = 32;

        /// <summary>
        /// エラーコード(システム継続不可能エラー:動的リンクライブラリエラー)
        /// </summary>        
        public const int EC_MAINFORM = unchecked((int)0x72000000);// 1912602624

        /// <summary>
        /// エラーコードの第1階層コード(システム共通)
        /// </summary>
        public const int EC_L1_SYSTEM = 0x00000000 << 12;

        /// <summary>
        /// エラーコードの第1階層コード(ファイル)
        /// </summary>
        public const int EC_L1_FILE = 0x00000001 << 12;

        /// <summary>
        /// エラーコードの第1階層コード(メモリ)
        /// </summary>
        public const int EC_L1_MEMORY = 0x00000002 << 12;

        /// <summary>
        /// エラーコードの第1階層コード(トランザクション)
        /// </summary>
        public const int EC_L1_TRANS = 0x00000003 << 12;

        /// <summary>
        /// エラーコードの第1階層コード(データベース)
        /// </summary>
        public const int EC_L1_DB = 0x00000004 << 12;

        /// <summary>
        /// エラーコードの第1階層コード(パラメーター)
        /// </summary>
        public const int EC_L1_PARAM = 0x00000005 << 12;

        /// <summary>
        /// エラーコードの第2階層コード(HOME)
        /// </summary>
        public const int EC_L2_MAINFORM = 0x00000001 << 8;

        /// <summary>
        /// エラーコードの第2階層コード(DataMeeting)
        /// </summary>
        public const int EC_L2_DATAMEETING = 0x00000002 << 8; 

        /// <summary>
        /// システム継続不可能エラー:動的リンクライブラリエラー
        /// </summary>        
        private const int EC_MAINFORM_MGMDLLERROR = unchecked(
            EC_MAINFORM
            | EC_L1_FILE
            | EC_L2_MAINFORM
            | (0x00000001));//1912606977

        /// <summary>
        /// DataMeetingツールで使用しているオペレーターツールを表す値
        /// </summary>
        public const uint DATAMEETING_TOOL_OPERATOR = 0x00000001;

        /// <summary>
        /// DataMeetingツールで使用しているビデオツールを表す値
        /// </summary>
        public const uint DATAMEETING_TOOL_VIDEO = 0x00000002;

        /// <summary>
        /// DataMeetingツールで使用しているチャットツールを表す値
        /// </summary>
        public const uint DATAMEETING_TOOL_CHAT = 0x00000004;

        /// <summary>
        /// DataMeetingツールで使用しているファイル転送ツールを表す値
        /// </summary>
        public const uint DATAMEETING_TOOL_FILE_TRANSFER = 0x00000008;

        /// <summary>
        /// DataMeetingツールで使用しているホワイトボードツールを表す値
        /// </summary>
        public const uint DATAMEETING_TOOL_WHITEBOARD = 0x00000010;

        /// <summary>
        /// DataMeetingツールで使用している全てのツールを表す値
        /// </summary>
        public const uint DATAMEETING_TOOL_ALL = 0xffffffff;

        /// <summary>
        /// Logファイル名
        /// </summary>
        private const string LOG_FILE_NAME = "DataMeeting";

        /// <summary>
        /// Log出力用 ファンクション名
        /// </summary>
        private const string LOG_FUNCTION_NAME = "DataMeeting";

        /// <summary>
        /// Log出力用 コードファイル名
        /// </summary>
        private const string LOG_CODE_NAME = "MainForm.cs";

        /// <summary>
        /// ログ圧縮フラグ
        /// </summary>
        private const int LOG_COMPRESS_TYPE = 0;

        #region 戻り値文字列
        /// <summary>
        /// 正常
        /// </summary>
        private const string EXEC_STATUS_OK = "OK";

        /// <summary>
        /// システム継続不可能
        /// </summary>
        private const string EXEC_STATUS_NG = "NG";

        /// <summary>
        /// 任意処理失敗
        /// </summary>
        private const string EXEC_STATUS_WARNING = "WARNING";
        #endregion 戻り値文字列

        /// <summary>
        /// 会議参加者の最大数
        /// </summary>
        private const int MAX_MEMBER_COUNT = 8;

        /// <summary>
        /// デバッグログレベル
        /// </summary>
        private const int DEBUG_LOG_LEVEL = 5;

        /// <summary>
        /// ログ出力なし
        /// </summary>
        private const int DEBUG_LOG_LEVEL_NONE = 0;

        /// <summary>
        /// デバッグログレベルの変換値
        /// </summary>
        private const int DEBUG_LOG_LEVEL_CONV = 1018719;
        #endregion 定数定義       
 
        #region enum定義
        /// <summary>
        /// DataMeetingサーバーモジュールの状態
        /// </summary>
        public enum DataMeetingServerModuleStatus : int
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,
            /// <summary>
            /// サーバー起動中
            /// </summary>
            StartingServer = 1,
            /// <summary>
            /// GUI表示前
            /// </summary>
            PreBiginGUI = 2,
        }

        /// <summary>
        /// DataMeetingクライアントの状態
        /// </summary>
        public enum DataMeetingClientStatus : int
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,
            /// <summary>
            /// 会議起動中
            /// </summary>
            StartingMeeting = 1,
            /// <summary>
            /// エラー
            /// </summary>
            Error = 2
        }

        /// <summary>
        /// DataMeetingサーバーの状態
        /// </summary>
        public enum DataMeetingServerStatus : int
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,
            /// <summary>
            /// 会議準備・開催中
            /// </summary>
            CreatingMeeting = 1,
            /// <summary>
            /// エラー
            /// </summary>
            Error = 2
        }
        #endregion enum定義

        #region 列挙型
        /// <summary>
        /// DataMeetingツールの状態
        /// </summary>
        public enum DataMeetingType : int
        {
            /// <summary>
            /// 不明
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// SoftPhone
            /// </summary>
            SoftPhone = 1,
            /// <summary>
            /// DataMeeting
            /// </summary>
            DataMeeting = 2
        }
        #endregion 列挙型
        
        #region プロパティ
        /// <summary>
        /// DataMeetingサーバーモジュールの状態プロパティ
        /// </summary>
        public DataMeetingServerModuleStatus OwnDataMeetingServerModuleStatus
        {
            get {
                return this.dataMeetingServerModuleStatus;
            }
            set {
                // The old and new values are both logged before the assignment, so the trace shows
                // each transition of the module status. The constructor sets PreBiginGUI before
                // BeginGui has created the log, so that first transition does nothing in
                // LogInformation and is never recorded.
                LogInformation("Set DataMeetingServerModuleStatus Property : " + this.dataMeetingServerModuleStatus + " -> " + value);
                // The setter takes no lock of its own. Callers that must test and change the value
                // as one step, such as EndProcess, hold lockObjectDataMeetingStatus around it.
                // Others, such as BeginGui setting StartingServer, assign it directly on the UI
                // thread.
                this.dataMeetingServerModuleStatus = value;
            }
        }

        /// <summary>
        /// DataMeetingクライアントの状態プロパティ
        /// </summary>
        public DataMeetingClientStatus OwnDataMeetingClientStatus
        {
            get {
                return this.dataMeetingClientStatus;
            }
            set {
                LogInformation("Set DataMeetingClientStatus Property : " + this.dataMeetingClientStatus + " -> " + value);
                // The client status moves from None to StartingMeeting when the meeting form
                // reports that its start finished. It moves to Error through
                // SetDataMeetingClientErrorStatus. It returns to None only in
                // ClearDataMeetingClient, which PostprocessingDataMeetingClient reaches after the
                // form has been deleted.
                this.dataMeetingClientStatus = value;
            }
        }

        /// <summary>
        /// DataMeetingサーバープロパティ
        /// </summary>
        public DataMeetingServerStatus OwnDataMeetingServerStatus
        {
            get {
                return this.dataMeetingServerStatus;
            }
            set {
                LogInformation("Set DataMeetingServerStatus Property : " + this.dataMeetingServerStatus + " -> " + value);
                // The server status becomes CreatingMeeting only after
                // SessionManagerEventMeetingStart has parsed a create reply. It becomes Error
                // through SetDataMeetingServerErrorStatus and returns to None in
                // ClearDataMeetingServer. Like the other status setters, this one takes no lock
                // itself.
                this.dataMeetingServerStatus = value;
            }
        }

        /// <summary>
        /// 会議マスター：true/会議マスターでない:false
        /// </summary>
        public bool IsMeetingMaster
        {
            // BeginMeeting reads this value and hands it to the meeting form. A join that follows
            // a create in the same process, while the server side is still CreatingMeeting or
            // Error, is therefore flagged as master. A plain join with the server idle is not.
            get
            {
                // Any server state other than None, including Error, counts as master.
                if (OwnDataMeetingServerStatus == DataMeetingServerStatus.None)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion プロパティ

        #region privateメンバ変数
        /// <summary>
        /// SPRSCallBackの実体
        /// </summary>
        private CallBackDelegate callBackDelegate;

        /// <summary>
        /// SPRSCallBackへのポインタ
        /// </summary>
        public static IntPtr pCallBack;

        /// <summary>
        /// ソフトフォンコネクタと通信するスレッド用のオブジェクト
        /// </summary>
        private object lockObjectSoftphoneConnector = new object();

        /// <summary>
        /// ソフトフォンコネクター
        /// </summary>
        private SoftphoneConnector.SoftphoneConnector softphoneConnector;

        /// <summary>
        /// 一時ファイル格納先
        /// </summary>
        private string temporaryFolder = string.Empty;

        /// <summary>
        /// SessionManagerConnection
        /// </summary>
        private SessionManagerConnection sessionManagerConnection;

        /// <summary>
        /// ユーザーのID(ソフトフォンのユーザーID)
        /// </summary>
        private string userId = string.Empty;

        /// <summary>
        /// セッションマネージャに設定するNICに紐付いたIPアドレス
        /// </summary>
        private string nicIpAddress = string.Empty;

        /// <summary>
        /// LoggingNet(RTCのロギング)
        /// </summary>
        private LoggingNet log;

        /// <summary>
        /// スレッド例外が発生した
        /// </summary>
        private bool isThreadException = false;

        /// <summary>
        /// ソフトフォンのトレースログに関する情報
        /// </summary>
        private TraceLogInformation traceLogInformation;

        /// <summary>
        /// 表示用の言語をもつストリング
        /// </summary>
        private LanguageInformation languageInformation;

        /// <summary>
        /// ヘルプファイルのパス
        /// </summary>
        private string helpFilePath = string.Empty;

        /// <summary>
        /// ネットワーク情報
        /// </summary>
        private NetworkInformation networkInformation;

        /// <summary>
        /// 会議ID
        /// </summary>
        private string meetingId = string.Empty;

        /// <summary>
        /// スレッド用のオブジェクト
        /// </summary>
        private object lockObjectDataMeetingStatus = new object();

        /// <summary>
        /// ユーザー一覧
        /// </summary>
        private UserList userList = new UserList();

        /// <summary>
        /// ソフトフォンのプロセス 
        /// </summary>
        private Process softphoneProcess;

        /// <summary>
        /// ソフトフォンのプロセス番号
        /// </summary>
        private int softphoneProcessId;

        /// <summary>
        /// DataMeetingサーバーモジュールの状態
        /// </summary>
        private DataMeetingServerModuleStatus dataMeetingServerModuleStatus
                                             = DataMeetingServerModuleStatus.None;

        /// <summary>
        //// DataMeetingクライアント状態
        /// </summary>
        private DataMeetingClientStatus dataMeetingClientStatus
                                       = DataMeetingClientStatus.None;

        /// <summary>
        //// DataMeetingサーバー状態
        /// </summary>
        private DataMeetingServerStatus dataMeetingServerStatus
                                       = DataMeetingServerStatus.None;

        /// <summary>
        //// DataMeetingツール種別
        /// </summary>
        private DataMeetingType dataMeetingType = DataMeetingType.Unknown;

        /// <summary>
        //// DataMeetingツールフォーム
        /// </summary>
        private DataMeetingForm dataMeetingForm;

        /// <summary>
        /// 会議開催メッセージボックス
        /// </summary>
        private ProcessingDialog creatingMeetingMessageBox;

        #region コールバック用デリゲート
        //コールバック関数のデリゲートを保持しておかないとガベージコレクタに削除される。

        /// <summary>
        /// セッションマネージャからのコールバック
        /// </summary>
        /// <param name="resCommand">コマンド</param>
        /// <param name="status">ステータス</param>
        /// <param name="param">param</param>
        public delegate void CallBackDelegate(int resCommand, int status, [MarshalAs(UnmanagedType.LPStr)] string param);
        #endregion コールバック用デリゲート
        #endregion privateメンバ変数

        #region コンストラクタ/デストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainForm()
        {
            // InitializeComponent runs first so that the Load, FormClosing and FormClosed handlers
            // are attached before the connector or any system event can reach this form.
            InitializeComponent();

            //スレッド例外ハンドラ
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            //ソフトフォンコネクタ
            this.softphoneConnector = new SoftphoneConnector.SoftphoneConnector();
            // The receive handler is attached before Initialize is called, so the event already
            // has a subscriber when the connector starts. The connector raises this event on its
            // own thread, and the handler re-posts the work to the UI thread.
            this.softphoneConnector.SoftphoneDataReceived += new SoftphoneConnector.SoftphoneDataReceivedEvent(softphoneConnector_SoftphoneDataReceived);
            // From here on, commands from the phone can arrive. At this point every command
            // handler apart from BeginGui would find the status fields in their initial state and
            // refuse to act.
            this.softphoneConnector.Initialize();

            // 一時ファイル格納先の取得
            this.temporaryFolder = DataMeetingSettings.Default.DataMeeting_TemporaryFolder;
            // An empty or missing setting falls back to the user's temp path, so temporaryFolder
            // is never empty after construction.
            if (this.temporaryFolder == null || this.temporaryFolder.Length == 0)
            {
                // The fallback path is not checked for write access here. BeginGui checks
                // whichever folder is chosen with FolderAccessUtil.CanSave and ends the process if
                // it cannot be written.
                this.temporaryFolder = System.IO.Path.GetTempPath();
            }

            // パワーマネジメントイベントハンドラ（スリープ解除時に異常終了させる）
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

            //DataMeetingサーバー状態の初期化
            OwnDataMeetingServerModuleStatus = DataMeetingServerModuleStatus.PreBiginGUI;
        }

        /// <summary>
        /// isThreadException makes the handler run its body once. A second unhandled exception
        /// raised during the error dialog or teardown is ignored instead of showing another dialog.
        /// </summary>
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // The test and the set are not under a lock. The handler relies on
            // Application.ThreadException being raised on the thread whose message loop caught the
            // exception.
            if (this.isThreadException == false)
            {
                this.isThreadException = true;

                try
                {
                    // The log exists only after DM_GUI_BEGIN has been handled. Before that, the
                    // exception is not recorded.
                    if (this.log != null)
                    {
                        LogError("Application_ThreadException");
                        LogUtil.ExceptionLogError(this.log, e.Exception);
                    }
                }
                finally
                {
                    // The nested finally blocks guarantee that shutdown is attempted even when
                    // logging or the message box throws.
                    try
                    {
                        // The message text is fixed here instead of looked up through MessageUtil,
                        // so the box can still be shown if the string table was never loaded or
                        // failed to load.
                        MessageBox.Show("DataMeeting has encountered a problem and needs to close.\r\nWe are sorry for the inconvenience.", "DataMeeting", MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                    finally
                    {
                        try
                        {
                            // 異常終了を行う
                            // 別スレッドが終了待機している可能性もあるので解除する
                            lock (this.lockObjectDataMeetingStatus)
                            {
                                // Both sides are marked Error so that EndProcess, when it runs,
                                // sends the abnormal-end notice to the phone. The empty argument
                                // is accepted because both setters ignore gId.
                                SetDataMeetingClientErrorStatus(string.Empty);
                                SetDataMeetingServerErrorStatus(string.Empty);

                                // DataMeetingフォームが存在する場合
                                if (this.dataMeetingForm != null)
                                {
                                    // 会議終了ボタンの処理を開始する
                                    this.dataMeetingForm.StartExitMeetingThread(true);
                                }
                                else
                                {
                                    // With no meeting form there is nothing to exit, so teardown
                                    // starts at once. Monitor locks are re-entrant, so EndProcess
                                    // can take lockObjectDataMeetingStatus again on this thread
                                    // while this block still holds it.
                                    EndProcess();
                                }
                            }
                        }
                        catch
                        {
                            // This is the last resort if even the orderly shutdown throws, so the
                            // process never stays alive in a broken state.
                            Application.Exit();
                        }
                    }
                }
            }
        }
        #endregion コンストラクタ/デストラクタ

        #region privateメソッド

        #region ログメソッド
        /// <summary>
        /// Debugログ出力
        /// </summary>
        /// <param name="message">message</param>
        private void LogDebug(string message)
        {
            // The helper tests the field and then calls through it. log is assigned only in
            // BeginGui and is never set back to null in this class, so it cannot become null
            // between the test and the call.
            if (log != null)
            {
                this.log.Debug(message);
            }
        }

        /// <summary>
        /// Informationログ出力
        /// </summary>
        /// <param name="message">message</param>
        private void LogInformation(string message)
        {
            // Information entries carry the I_ and O_ entry and exit traces and every status
            // transition, so reading them in order reconstructs the path that a command took.
            if (log != null)
            {
                this.log.Information(message);
            }
        }

        /// <summary>
        /// Warningログ出力
        /// </summary>
        /// <param name="message">message</param>
        private void LogWarning(string message)
        {
            // Warnings are written when a command arrives in the wrong state, or when a
            // participant limit or an empty filtered list makes a request be refused.
            if (log != null)
            {
                this.log.Warning(message);
            }
        }

        /// <summary>
        /// Errorログ出力
        /// </summary>
        /// <param name="message">message</param>
        private void LogError(string message)
        {
            // Errors cover failures to parse a session manager reply, the phone process exiting,
            // and unwritable folders. Exceptions themselves go through LogUtil.ExceptionLogError
            // instead.
            if (log != null)
            {
                this.log.Error(message);
            }
        }

        /// <summary>
        /// Fatalログ出力
        /// </summary>
        /// <param name="message">message</param>
        private void LogFatal(string message)
        {
            if (log != null)
            {
                this.log.Fatal(message);
            }
        }
        #endregion ログメソッド

        #region 各種操作
        /// <summary>
        /// データ会議フォームの表示/非表示を切り替える
        /// </summary>
        /// <param name="enable">true:表示/false:非表示</param>
        private void DisplayDataMeetingForm(bool enable)
        {
            // The form must already exist. BeginMeeting creates it just before calling this, and
            // ChangeGuiStatus runs only while the client is StartingMeeting. With a null form the
            // call throws, and the caller's catch turns that into an error reply.
            LogDebug(string.Format("I_DisplayDataMeetingForm (enable:{0})", enable));

            if (enable)
            {
                this.dataMeetingForm.Show();
            }
            else
            {
                this.dataMeetingForm.Hide();
            }

            LogDebug("O_DisplayDataMeetingForm");
        }

        /// <summary>
        /// データ会議フォームを作成する。
        /// </summary>
        private void CreateDataMeetingForm()
        {
            // A new form is created for each join. The previous one is closed by
            // DeleteDataMeetingForm during client post-processing, and BeginMeeting requires the
            // client to be None. In normal flow, this keeps at most one form alive.
            LogInformation("I_CreateDataMeetingForm");

            // メイン画面を表示
            this.dataMeetingForm = new DataMeetingForm(this.traceLogInformation);
            // 会議開始のイベントハンドラ
            this.dataMeetingForm.BeginMeetingEndedEvent += new EventHandler<DataMeetingFormEventArgs>(dataMeetingForm_BeginMeetingEndedEvent);
            // 会議終了のイベントハンドラ
            this.dataMeetingForm.ExitMeetingEvent += new EventHandler<DataMeetingFormEventArgs>(dataMeetingForm_ExitMeetingEvent);
            // 会議終了中のイベントハンドラ
            this.dataMeetingForm.ExitMeetingBegunEvent +=
                new EventHandler<DataMeetingExitBegunEventArgs>(dataMeetingForm_ExitMeetingBegunEvent);
            // 会議終了完了のイベントハンドラ
            this.dataMeetingForm.ExitMeetingEndedEvent +=
                new EventHandler<DataMeetingFormEventArgs>(dataMeetingForm_ExitMeetingEndedEvent);
            // UserListに対する終了のリクエストイベントハンドラ
            this.dataMeetingForm.ExitMeetingRequestedEvent +=
                new EventHandler<DataMeetingFormEventArgs>(dataMeetingForm_ExitMeetingRequestedEvent);

            // The save, user-list, error and tool-ended events are forwarded to the phone by the
            // handlers further below. All of them are attached before BeginMeeting starts the
            // meeting, so an event raised early in the start still has a receiver.
            this.dataMeetingForm.FileSavedEvent += new EventHandler<DataMeetingFormFileSavedEventArgs>(dataMeetingForm_FileSavedEvent);
            this.dataMeetingForm.UpdateUserListRequestedEvent +=
                new EventHandler<DataMeetingFormEventArgs>(dataMeetingForm_UpdateUserListRequestedEvent);

            this.dataMeetingForm.DataMeetingErrorEvent +=
                new EventHandler<DataMeetingFormEventArgs>(dataMeetingForm_DataMeetingErrorEvent);

            this.dataMeetingForm.AllToolEnded += new EventHandler<DataMeetingFormEventArgs>(dataMeetingForm_AllToolEnded);
            #region ファイル転送
            // Each file-transfer event maps to one message for the phone. Member sends become
            // DM_TRANSPORT_DATA_BEGIN or _END, sends become DM_FILE_SEND_BEGIN_END, _END or
            // _STOP_END, and receives become the DM_FILE_RECEIVE_*_INFORM messages.
            this.dataMeetingForm.ToSphoneMemberSendStart +=
                                 new EventHandler<FileTransferMemberSendEventArgs>(dataMeetingForm_ToSphoneMemberSendStart);
            this.dataMeetingForm.ToSphoneMemberSendEnd +=
                                 new EventHandler<FileTransferMemberSendEventArgs>(dataMeetingForm_ToSphoneMemberSendEnd);
            this.dataMeetingForm.ToSphoneSendStart +=
                                 new EventHandler<FileTransferSendEventArgs>(dataMeetingForm_ToSphoneSendStart);
            this.dataMeetingForm.ToSphoneSendCompleted +=
                                 new EventHandler<FileTransferSendEventArgs>(dataMeetingForm_ToSphoneSendCompleted);
            this.dataMeetingForm.ToSphoneSendCanceled +=
                                 new EventHandler<FileTransferSendEventArgs>(dataMeetingForm_ToSphoneSendCanceled);
            this.dataMeetingForm.ToSphoneReceiveStart +=
                                 new EventHandler<FileTransferReceiveEventArgs>(dataMeetingForm_ToSphoneReceiveStart);
            this.dataMeetingForm.ToSphoneReceiveCompleted +=
                                 new EventHandler<FileTransferReceiveEventArgs>(dataMeetingForm_ToSphoneReceiveCompleted);
            this.dataMeetingForm.ToSphoneReceiveCanceled +=
                                 new EventHandler<FileTransferReceiveEventArgs>(dataMeetingForm_ToSphoneReceiveCanceled);
            #endregion ファイル転送

            LogInformation("O_CreateDataMeetingForm");
        }

        /// <summary>
        /// データ会議フォームを削除する。
        /// </summary>
        private void DeleteDataMeetingForm()
        {
            LogInformation("I_DeleteDataMeetingForm");

            if (this.dataMeetingForm != null)
            {
                // After Close the field is cleared, so a second call does nothing. The null checks
                // in the exit, error and process-exit handlers then also see that no form is left.
                this.dataMeetingForm.Close();
                this.dataMeetingForm = null;
            }

            LogInformation("O_DeleteDataMeetingForm");
        }

        /// <summary>
        /// ClearDataMeetingClient
        /// </summary>
        private void ClearDataMeetingClient()
        {
            LogInformation("I_ClearDataMeetingClient");

            lock (lockObjectDataMeetingStatus)
            {
                // The client status is reset first, under the same lock that the server side uses.
                // A concurrent ClearDataMeetingServer therefore sees either the old or the new
                // client value, never a mixture.
                OwnDataMeetingClientStatus = DataMeetingClientStatus.None;
                // A fresh list replaces the old one, so members of a finished meeting never carry
                // over to the next.
                this.userList = new UserList();

                // DataMeetingサーバーが機能していない
                if (OwnDataMeetingServerStatus == DataMeetingServerStatus.None)
                {
                    // The meeting type and the meeting id are shared by both sides, so they are
                    // reset only when the server side is idle as well. ClearDataMeetingServer
                    // makes the mirror check against the client, so whichever side clears last
                    // resets them.
                    this.dataMeetingType = DataMeetingType.Unknown;
                    this.meetingId = string.Empty;
                }
            }

            LogInformation("O_ClearDataMeetingClient");
        }
        
        /// <summary>
        /// PostprocessingDataMeetingClient
        /// </summary>
        private void PostprocessingDataMeetingClient()
        {
            LogInformation("I_PostprocessingDataMeetingClient");

            // The form is deleted whatever the outcome. The process ends only when the client
            // failed and no server is running.
            lock (lockObjectDataMeetingStatus)
            {
                //ツール画面削除
                DeleteDataMeetingForm();

                //エラーがあった場合
                if (OwnDataMeetingClientStatus == DataMeetingClientStatus.Error)
                {
                    LogInformation("DataMeetingClientStatus.Error");

                    //サーバーが動いていない場合
                    if (OwnDataMeetingServerStatus == DataMeetingServerStatus.None)
                    {
                        LogInformation("DataMeetingServerStatus.None");
                        EndProcess();
                        return;
                    }
                    else
                    {
                        LogInformation("Not DataMeetingServerStatus.None");
                        // While a hosted meeting is still running, only the client side is reset.
                        // The meeting type and id stay in place for the server side, because
                        // ClearDataMeetingClient keeps them while the server status is not None.
                        ClearDataMeetingClient();
                    }
                }
                else
                {
                    LogInformation("Not DataMeetingClientStatus.Error");
                    // A normal exit also goes through ClearDataMeetingClient. Whether the process
                    // then ends is decided later by EndProcessForEndMeeting, which
                    // ExitMeetingEnded starts.
                    ClearDataMeetingClient();
                }
            }

            LogInformation("O_PostprocessingDataMeetingClient");
        }

        /// <summary>
        /// SetDataMeetingClientErrorStatus
        /// </summary>
        /// <param name="gId">一意没決定する文字列</param>
        private void SetDataMeetingClientErrorStatus(string gId)
        {
            LogInformation("I_SetDataMeetingClientErrorStatus");

            lock (lockObjectDataMeetingStatus)
            {
                // Setting Error is idempotent. gId is not used here.
                LogInformation("OwnDataMeetingClientStatus : " + OwnDataMeetingClientStatus);

                if (OwnDataMeetingClientStatus != DataMeetingClientStatus.Error)
                {
                    // Once set, Error stays until ClearDataMeetingClient sets None again. While it
                    // is set, every client-side command except DM_GUI_CLOSE_END fails the check in
                    // CanExecuteSoftphoneCommand.
                    OwnDataMeetingClientStatus = DataMeetingClientStatus.Error;

                }
            }

            LogInformation("O_SetDataMeetingClientErrorStatus");
        }

        /// <summary>
        /// ClearDataMeetingServer
        /// </summary>
        private void ClearDataMeetingServer()
        {
            LogInformation("I_ClearDataMeetingServer");

            lock (lockObjectDataMeetingStatus)
            {
                //DataMeetingサーバーのフラグを落とす
                OwnDataMeetingServerStatus = DataMeetingServerStatus.None;
                //DataMeetingクライアントが機能していない
                if (OwnDataMeetingClientStatus == DataMeetingClientStatus.None)
                {
                    // This is the mirror of the test in ClearDataMeetingClient. The type and the
                    // id are dropped only once the client side has no meeting either.
                    this.dataMeetingType = DataMeetingType.Unknown;
                    this.meetingId = string.Empty;
                }
            }

            LogInformation("O_ClearDataMeetingServer");
        }

        /// <summary>
        /// PostprocessingDataMeetingServer
        /// </summary>
        private void PostprocessingDataMeetingServer()
        {
            LogInformation("I_PostprocessingDataMeetingServer");

            lock (lockObjectDataMeetingStatus)
            {
                //エラーがあった場合
                if (OwnDataMeetingServerStatus == DataMeetingServerStatus.Error)
                {
                    LogInformation("DataMeetingServerStatus.Error");
                    //クライアントが動いていない場合
                    if (OwnDataMeetingClientStatus == DataMeetingClientStatus.None)
                    {
                        LogInformation("DataMeetingClientStatus.None");
                        // A failed server with no client left means the process has nothing to
                        // serve, so it ends. This path is reached from SessionManagerEventError
                        // and from SessionManagerEventMeetingEnd.
                        EndProcess();
                        return;
                    }
                    else
                    {
                        LogInformation("Not DataMeetingClientStatus.None");
                        // A client still in a meeting keeps the process alive. Only the server
                        // flag is dropped, which also makes IsMeetingMaster false from now on.
                        ClearDataMeetingServer();
                    }
                }
                else
                {
                    LogInformation("Not DataMeetingServerStatus.Error");
                    // After a normal end of the hosted meeting, the server side is cleared.
                    // EndMeetingEnded then starts the check that ends the process once the client
                    // side is idle too.
                    ClearDataMeetingServer();
                }
            }

            LogInformation("O_PostprocessingDataMeetingServer");
        }

        /// <summary>
        /// SetDataMeetingServerErrorStatus
        /// </summary>
        /// <param name="gId">一意没決定する文字列</param>
        private void SetDataMeetingServerErrorStatus(string gId)
        {
            LogInformation("I_SetDataMeetingServerErrorStatus");

            lock (lockObjectDataMeetingStatus)
            {
                LogInformation("OwnDataMeetingServerStatus : " + OwnDataMeetingServerStatus);

                if (OwnDataMeetingServerStatus != DataMeetingServerStatus.Error)
                {
                    // As on the client side, gId is accepted but not used, and a second call
                    // leaves the status unchanged. Only ClearDataMeetingServer returns it to None.
                    OwnDataMeetingServerStatus = DataMeetingServerStatus.Error;
                }
            }

            LogInformation("O_SetDataMeetingServerErrorStatus");
        }

        /// <summary>
        /// ログの終了処理を行う
        /// </summary>
        private void EndProcess()
        {
            // EndProcess can be reached from the connector thread, the process-exit thread and the
            // session manager callback. It is always re-posted to the UI thread so that the form
            // close and the connector shutdown run there. BeginInvoke is used rather than Invoke
            // so the calling thread, which may hold lockObjectSoftphoneConnector, does not block
            // waiting on the UI.
            if (InvokeRequired)
            {
                // SoftphoneConnector でロックをかけているスレッドがある可能性があるので
                // 画面更新用のスレッドで解除する
                BeginInvoke(new MethodInvoker(this.EndProcess));
                // The queued call enters again on the UI thread, where InvokeRequired is false,
                // and there does the real work. This pass only returns.
                return;
            }

            //処理終了開始
            //※会議の終了とSoftphoneの終了が同時に発生したときは
            //　会議の終了や会議室の離脱通知を行えない場合があるので、その場合は会議室を離脱せずEndProcess()を実行する
            //　再度EndProcess()が実行された場合はここでは会議室の離脱を行わず終了する
            LogInformation("EndProcess Start");
            // The abnormal-exit notice has to be queued while the connector still exists. It is
            // sent before the connector is closed further down, and only when one side is in the
            // Error state.
            lock(lockObjectSoftphoneConnector)
            {
                LogInformation("Lock lockObject(EndProcess)");

                // Either side being Error is enough to send the notice. A normal shutdown with
                // both sides None or active sends nothing here.
                if(OwnDataMeetingClientStatus == DataMeetingClientStatus.Error || OwnDataMeetingServerStatus == DataMeetingServerStatus.Error)
                {
                    LogInformation("EndProcess_Send_AbnormalMeetingStatus");
                    // A failure while queuing the notice is swallowed so that the teardown below
                    // still runs. AbnormalMeetingStatus goes through SentToSoftphone, which takes
                    // lockObjectSoftphoneConnector again, and re-entry on the same thread is
                    // allowed.
                    try
                    {
                        // meetingId may still be empty if no create or join ever set it. The
                        // notice is sent with that value as it stands.
                        AbnormalMeetingStatus(this.meetingId, AbnormalyStatus.ERROR_EXIT);
                    }
                    catch { }
                }
                LogInformation("Release lockObject(EndProcess)");
            }

            // Only the first call finds the module status not None. That call flips it to None and
            // does the teardown, so repeated EndProcess calls from several error paths run the
            // shutdown exactly once. Later calls only repeat the abnormal-status notice above.
            bool canEndProcess = false;
            lock (lockObjectDataMeetingStatus)
            {
                // The flag is tested and cleared under the status lock so that two threads cannot
                // both see a non-None status and both tear down.
                if (OwnDataMeetingServerModuleStatus != DataMeetingServerModuleStatus.None)
                {
                    LogInformation("EndProcess_canEndProcess");
                    OwnDataMeetingServerModuleStatus = DataMeetingServerModuleStatus.None;
                    canEndProcess = true;
                }
            }
            // Only the single call that won the test above reaches the teardown. Every other call
            // has already returned from this method after the optional notice.
            if (canEndProcess)
            {
                try
                {
                    // パワーマネジメントイベントハンドラを解除する（解除しないとメモリリークする）
                    SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                    // The thread-exception handler is removed first so that an exception raised
                    // during teardown does not re-enter the error path and call EndProcess again.
                    Application.ThreadException -= new ThreadExceptionEventHandler(Application_ThreadException);

                    // ソフトフォンのプロセスを取得している場合
                    if (this.softphoneProcess != null)
                    {
                        // The Exited handler is detached before the form goes away, so a softphone
                        // exit that races with shutdown does not call back into a closed form.
                        this.softphoneProcess.Exited -= new EventHandler(softphoneProcess_Exited);
                        this.softphoneProcess = null;
                    }

                    LogInformation("EndProcess_DeleteDataMeetingForm");
                    // Teardown runs in a fixed order: the meeting form first, then the session
                    // manager, and the connector last. Notices queued earlier can therefore still
                    // find the connector while the other parts are going away.
                    DeleteDataMeetingForm();
                    if (this.sessionManagerConnection != null)
                    {
                        LogInformation("EndProcess_StopSessionManager");
                        //セッションマネージャーの停止
                        this.sessionManagerConnection.StopSessionManager();
                        // Clearing the field makes the null check in any later teardown step skip
                        // the stop.
                        this.sessionManagerConnection = null;
                    }

                    LogInformation("EndProcess_CloseSoftphoneConnect");
                    //ソフトフォンコネクターの切断
                    //ロック
                    lock (lockObjectSoftphoneConnector)
                    {
                        LogInformation("Lock lockObject2(EndProcess)");

                        if (this.softphoneConnector != null)
                        {
                            LogInformation("EndProcess_SoftphoneConnectorClose");
                            // Send threads started earlier wait for this same lock. One that gets
                            // the lock after this line finds the connector null and drops its
                            // message without sending it.
                            this.softphoneConnector.CloseConnection();
                            this.softphoneConnector = null;
                        }

                        //アンロック
                        LogInformation("Release lockObject2(EndProcess)");
                    }
                    LogInformation("EndProcess_Close");
                }
                catch
                {
                }
                finally
                {
                    // Close is in finally, so the form is closed even when a teardown step throws.
                    // Because the catch above is empty, such a failure leaves no trace in the log.
                    this.Close();
                }
            }
        }
        
        /// <summary>
        /// EndProcessForEndMeeting
        /// </summary>
        private void EndProcessForEndMeetingThread()
        {
            // The status lock is taken so that the None/None check and the EndProcess call see one
            // consistent state. The process ends only when both the client side and the server
            // side have finished. If one side is still active, its own post-processing will
            // trigger the final call.
            lock (lockObjectDataMeetingStatus)
            {
                if (OwnDataMeetingClientStatus == DataMeetingClientStatus.None &&
                    OwnDataMeetingServerStatus == DataMeetingServerStatus.None)
                {
                    // EndProcess is called from this background thread. It re-posts itself to the
                    // UI thread with BeginInvoke and returns at once, so the status lock is
                    // released right away.
                    EndProcess();
                }
            }
        }

        /// <summary>
        /// EndProcessForEndMeeting
        /// </summary>
        private void EndProcessForEndMeeting()
        {
            // The both-idle check runs on a separate background thread named EndProcess, so the
            // caller, EndMeetingEnded or ExitMeetingEnded, returns before the status lock is
            // taken. Being a background thread, it does not keep the process alive by itself.
            LogInformation("EndProcessForEndMeeting Start");
            //ターゲットスレッド用オブジェクトの生成
            ThreadStart objThreadStart = new ThreadStart(EndProcessForEndMeetingThread);

            //スレッドオブジェクトの生成
            Thread objThread = new Thread( objThreadStart );

            //バックグラウンドスレッドに設定する
            objThread.IsBackground = true;

            //スレッド名づけ
            objThread.Name = "EndProcess";

            //スレッドの起動
            objThread.Start();
            LogInformation("EndProcessForEndMeeting End");
        }
        #endregion privateメソッド

        #region ソフトフォン操作
        /// <summary>
        /// ソフトフォンから受信したコマンドが実行可能かどうか
        /// </summary>
        /// <param name="ssd">ssd</param>
        /// <returns>true:実行可能/falseは実行不可</returns>
        private bool CanExecuteSoftphoneCommand(SphoneSendData ssd)
        {
            // Every case tests only the status fields that matter for that command. The fields are
            // read without taking lockObjectDataMeetingStatus, on the UI thread where
            // ExecuteSoftphoneDataReceived runs.
            switch (ssd.MethodType)
            {
                case SoftphoneConnector.SoftphoneConnector.DM_GUI_BEGIN:
                    // A DM_GUI_BEGIN is accepted in the None and PreBiginGUI states only. Once
                    // startup has moved to StartingServer, a second begin is refused.
                    if (OwnDataMeetingServerModuleStatus == DataMeetingServerModuleStatus.None ||
                        OwnDataMeetingServerModuleStatus == DataMeetingServerModuleStatus.PreBiginGUI)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_MEETING_CREATE_BEGIN:
                    // Creating a meeting needs a started server module with both sides idle. A
                    // module still at PreBiginGUI, meaning DM_GUI_BEGIN has not succeeded, refuses
                    // creation.
                    if (OwnDataMeetingServerModuleStatus == DataMeetingServerModuleStatus.StartingServer &&
                        OwnDataMeetingServerStatus == DataMeetingServerStatus.None &&
                        OwnDataMeetingClientStatus == DataMeetingClientStatus.None)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_PREPARE_FILE_SEND_BEGIN:
                    // A file-send preparation joins a meeting through BeginMeeting, so it has the
                    // same precondition as a join: no active client.
                    if (OwnDataMeetingClientStatus == DataMeetingClientStatus.None)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_FILE_SEND_BEGIN:
                    // Sending and stopping a file need a running client meeting. A client in Error
                    // fails this test, so transfers are refused once a failure has been recorded.
                    if (OwnDataMeetingClientStatus == DataMeetingClientStatus.StartingMeeting)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_FILE_SEND_STOP:
                    if (OwnDataMeetingClientStatus == DataMeetingClientStatus.StartingMeeting)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_MEETING_JOIN_BEGIN:
                    // A join needs only the client to be idle. It is therefore still accepted
                    // after this process has created a meeting and the server side is
                    // CreatingMeeting.
                    if (OwnDataMeetingClientStatus == DataMeetingClientStatus.None)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_GUI_LEVEL_CHANGE_BEGIN:
                    // Changing visibility acts on the meeting form, which exists only while the
                    // client meeting is running.
                    if (OwnDataMeetingClientStatus == DataMeetingClientStatus.StartingMeeting)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_GUI_OPERATE_BEGIN:
                    if (OwnDataMeetingClientStatus == DataMeetingClientStatus.StartingMeeting)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_MEETING_CLOSE_END:
                    // Closing the meeting and adding or removing users act on the hosted meeting.
                    // They need CreatingMeeting, which only a parsed create reply sets.
                    if (OwnDataMeetingServerStatus == DataMeetingServerStatus.CreatingMeeting)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_MEETING_ADD_USER_BEGIN:
                    if (OwnDataMeetingServerStatus == DataMeetingServerStatus.CreatingMeeting)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_MEETING_DEL_USER_BEGIN:
                    if (OwnDataMeetingServerStatus == DataMeetingServerStatus.CreatingMeeting)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_MEETING_EXIT_BEGIN:
                    // Leaving the meeting acts on the meeting form, so it is accepted only while
                    // the client meeting is running.
                    if (OwnDataMeetingClientStatus == DataMeetingClientStatus.StartingMeeting)
                    {
                        return true;
                    }
                    break;

                // A GUI close is always accepted, so the phone can shut this helper down from any
                // state.
                case SoftphoneConnector.SoftphoneConnector.DM_GUI_CLOSE_END:
                    // GUI終了は何時でも処理を行う
                    return true;

                case SoftphoneConnector.SoftphoneConnector.DM_GUI_OPERATE_USER_INFORMATION_BEGIN:
                    // The user-list query and the cancel-saving request both act on a running
                    // client meeting.
                    if (OwnDataMeetingClientStatus == DataMeetingClientStatus.StartingMeeting)
                    {
                        return true;
                    }
                    break;

                case SoftphoneConnector.SoftphoneConnector.DM_GUI_CANCEL_SAVING_BEGIN:
                    if (OwnDataMeetingClientStatus == DataMeetingClientStatus.StartingMeeting)
                    {
                        return true;
                    }
                    break;

                default:
                    // Any method type not listed falls through to false.
                    // ExecuteSoftphoneDataReceived has no case for such types either, so they are
                    // dropped without a reply.
                    break;
            }

            return false;
        }

        /// <summary>
        /// 会議のモードを取得する
        /// </summary>
        /// <param name="toolList">toolList</param>
        /// <returns>会議のモード</returns>
        private bool JudgeMeetingMode(uint toolList)
        {
            LogDebug(string.Format("I_JudgeMeetingMode(toolList:{0:X})", toolList));
            // The result starts as true and turns false only in the Unknown branch below.
            bool s_result = true;

            // 0xfffffff6 clears bits 0 and 3 (DATAMEETING_TOOL_OPERATOR and
            // DATAMEETING_TOOL_FILE_TRANSFER) and keeps every other bit. The result is zero only
            // when no other tool is requested, which is the file-transfer-only mode driven from
            // the phone. For example, 0x09 & 0xfffffff6 = 0 gives SoftPhone, and 0x0C & 0xfffffff6
            // = 0x04 does not. An empty list (0) also lands here.
            if ((toolList & 0xfffffff6) == 0)
            {
                this.dataMeetingType = DataMeetingType.SoftPhone;
            }
            else if ((toolList & 0x1f) != 0)
            {
                // This branch is reached when some bit other than 0 and 3 is set within the five
                // defined tool bits. For example, 0x04 (chat) or 0x12 (video plus whiteboard)
                // gives DataMeeting.
                this.dataMeetingType = DataMeetingType.DataMeeting;
            }
            else
            {
                // Only bits above the five defined ones land here. For example, 0x20 & 0xfffffff6
                // = 0x20 is not zero, and 0x20 & 0x1f = 0.
                this.dataMeetingType = DataMeetingType.Unknown;
                // Both callers ignore this return value, so an Unknown mode only affects later
                // branches on dataMeetingType, such as the boot dialog text and which "ended"
                // notice is sent.
                s_result = false;
            }
            LogDebug("O_JudgeMeetingMode");

            return s_result;
        }

        /// <summary>
        /// 会議開催ダイアログを表示する
        /// </summary>
        /// <param name="x">x座標</param>
        /// <param name="y">y座標</param>
        private void ShowBootDialog(int x, int y)
        {
            LogDebug(string.Format("I_ShowBootDialog(x:{0})(y:{1})", x, y));

            // The dialog is stored in creatingMeetingMessageBox, and HideBootDialog closes it when
            // RES_CMD_MEETING_START arrives.
            this.creatingMeetingMessageBox = new ProcessingDialog();

            //ファイル転送の場合
            if (dataMeetingType == DataMeetingType.SoftPhone)
            {
                // The SoftPhone type is set by JudgeMeetingMode just before this call in
                // CreateMeeting, and it picks the file-transfer wording. DataMeeting and Unknown
                // both get the meeting wording.
                this.creatingMeetingMessageBox.Text = MessageUtil.GetMessageString("2_1_2_0 Title_Boot_FileTransfer");
                this.creatingMeetingMessageBox.Message = MessageUtil.GetMessageString("2_1_2_0 Boot_FileTransfer");
            }
            else
            {
                this.creatingMeetingMessageBox.Text = MessageUtil.GetMessageString("2_1_2_0 Title_Boot_DataMeeting");
                this.creatingMeetingMessageBox.Message = MessageUtil.GetMessageString("2_1_2_0 Boot_DataMeeting");
            }
            // Show is modeless, so the UI thread keeps handling commands and session manager
            // callbacks while the dialog is visible.
            this.creatingMeetingMessageBox.Show();

            // The dialog is shown first so that its real size is known. It is then centred on the
            // point the phone sent. For example, a 300x120 dialog at (500,400) is placed at
            // (350,340).
            int mesBoxX = x - (this.creatingMeetingMessageBox.Width / 2);
            // The height uses the same integer halving as the width. An odd height such as 121
            // gives an offset of 60.
            int mesBoxY = y - (this.creatingMeetingMessageBox.Height / 2);
            this.creatingMeetingMessageBox.DesktopLocation = new System.Drawing.Point(mesBoxX, mesBoxY);

            LogDebug("O_ShowBootDialog");
        }

        /// <summary>
        /// 会議開催ダイアログを非表示にする
        /// </summary>
        private void HideBootDialog()
        {
            LogDebug("I_HideBootDialog");

            // This runs on every create reply. When IsDisplayPreparingDialog was false, no dialog
            // was created, the field is null, and nothing happens.
            if (this.creatingMeetingMessageBox != null)
            {
                this.creatingMeetingMessageBox.Close();
                this.creatingMeetingMessageBox = null;
            }

            LogDebug("O_HideBootDialog");
        }

        /// <summary>
        /// 発話状態DataMeetingからソフトフォーンへの連携値に変換する
        /// </summary>
        /// <param name="userSpeekingStatus">DataMeeting用の発話状況</param>
        /// <returns>変換された発話状況</returns>
        private Common.UserStatus.UserSpeekingStatus TranslateUserStatus(int userSpeekingStatus)
        {
            // This overload turns the phone's numeric code into the internal enum. OperateGui uses
            // it on each incoming user, and it is the inverse of the overload below for the codes
            // 1, 2 and 3.
            LogDebug("I_TranslateUserStatus(userSpeekingStatus:" + userSpeekingStatus + ")");
            Common.UserStatus.UserSpeekingStatus convertedUserStatus = Common.UserStatus.UserSpeekingStatus.SpeekingStatusStop;

            // The phone's codes map as 1 to Speaking, 3 to Waiting and 2 to NotWaiting. Any other
            // value also becomes NotWaiting.
            switch (userSpeekingStatus)
            {
                // 発話中
                case 1:
                    convertedUserStatus = Common.UserStatus.UserSpeekingStatus.SpeekingStatusCall;
                    break;
                // 発話待ち
                case 3:
                    convertedUserStatus = Common.UserStatus.UserSpeekingStatus.SpeekingStatusHold;
                    break;
                // 発話待ちでない
                case 2:
                    convertedUserStatus = Common.UserStatus.UserSpeekingStatus.SpeekingStatusStop;
                    break;
            }

            LogDebug("O_TranslateUserStatus");

            return convertedUserStatus;
        }

        /// <summary>
        /// ソフトフォン用発話状態をからDataMeetingに変換する
        /// </summary>
        /// <param name="userSpeekingStatus">ソフトフォン用の発話状況</param>
        /// <returns>変換された発話状況</returns>
        private int TranslateUserStatus(Common.UserStatus.UserSpeekingStatus userSpeekingStatus)
        {
            LogDebug("I_TranslateUserStatus(userSpeekingStatus:" + userSpeekingStatus + ")");
            // 2 (not waiting) is the fallback for any value not matched below.
            int convertedUserStatus = 2;

            // GetUserListEnded uses this direction when it reports members back to the phone. A
            // value of 2 sent in and read back yields 2 again, as do 1 and 3.
            if (userSpeekingStatus == Common.UserStatus.UserSpeekingStatus.SpeekingStatusCall)
            {
                convertedUserStatus = 1;
            }
            else if (userSpeekingStatus == Common.UserStatus.UserSpeekingStatus.SpeekingStatusHold)
            {
                convertedUserStatus = 3;
            }
            else if (userSpeekingStatus == Common.UserStatus.UserSpeekingStatus.SpeekingStatusStop)
            {
                convertedUserStatus = 2;
            }

            LogDebug("O_TranslateUserStatus");

            return convertedUserStatus;
        }

        /// <summary>
        /// GUI起動
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void BeginGui(SphoneSendData ssd)
        {
            // Any exception in the body, for example from a null StartupGuiParams or TraceLogInfo,
            // is caught below. The phone then gets an RC_SH_FATAL reply, and EndProcess follows.
            try
            {
                // Every command is checked against the current status first. Commands that arrive
                // in the wrong phase are answered with a warning or error result instead of being
                // executed.
                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    //UserIDの確保
                    this.userId = ssd.UserId;

                    //ソフトフォンプロセス番号の確保
                    this.softphoneProcessId = (int)ssd.SoftphoneProcessId;

                    //NICに割り当てられたIPアドレスを確保
                    this.nicIpAddress = ssd.StartupGuiParams.NicIpAddress;

                    //トレースログに関する情報を確保
                    this.traceLogInformation = ssd.StartupGuiParams.TraceLogInfo;

                    //表示用の言語文字列を確保
                    this.languageInformation = ssd.StartupGuiParams.LanguageInfo;

                    //ネットワーク設定情報
                    this.networkInformation = ssd.StartupGuiParams.NetworkInfo;

                    //ヘルプファイルのパス
                    this.helpFilePath = ssd.StartupGuiParams.HelpFile;

                    //トレースログの設定
                    LogUtil.IsSaveTraceLog = (int)this.traceLogInformation.IsSaveTraceLog;
                    // An IsSaveTraceLog of 0 forces both log levels to 0, whatever levels the
                    // phone sent.
                    if (this.traceLogInformation.IsSaveTraceLog == 0)
                    {
                        // With saving turned off, both levels are forced to DEBUG_LOG_LEVEL_NONE.
                        // The log instance is still created below, and the Log* helpers still call
                        // it.
                        LogUtil.GuiLogLevel = DEBUG_LOG_LEVEL_NONE;
                        LogUtil.ContainerLogLevel = DEBUG_LOG_LEVEL_NONE;
                    }
                    else
                    {
                        // Level 5 from the phone is replaced by DEBUG_LOG_LEVEL_CONV before it is
                        // passed to LogUtil. All other levels are passed through unchanged.
                        if (this.traceLogInformation.GuiLogLevel == DEBUG_LOG_LEVEL)
                        {
                            LogUtil.GuiLogLevel = DEBUG_LOG_LEVEL_CONV;
                        }
                        else
                        {
                            LogUtil.GuiLogLevel = this.traceLogInformation.GuiLogLevel;
                        }

                        if (this.traceLogInformation.ContainerLogLevel == DEBUG_LOG_LEVEL)
                        {
                            LogUtil.ContainerLogLevel = DEBUG_LOG_LEVEL_CONV;
                        }
                        else
                        {
                            LogUtil.ContainerLogLevel = this.traceLogInformation.ContainerLogLevel;
                        }
                    }

                    // The size and count limits are passed on unchanged. They and the folder are
                    // all assigned before CreateGuiLogInstance, so the new instance is created
                    // after every setting is in place.
                    LogUtil.MaxLengthLogFile = this.traceLogInformation.MaxLengthLogFile;
                    LogUtil.MaxCountSmallLogFile = this.traceLogInformation.MaxCountSmallLogFile;
                    LogUtil.MaxCountMiddleLogFile = this.traceLogInformation.MaxCountMediumLogFile;
                    LogUtil.MaxCountLargeLogFile = this.traceLogInformation.MaxCountLargeLogFile;
                    LogUtil.TraceLogFolder = this.traceLogInformation.TraceLogFolder;
                    // Before this line, this.log is null and every Log* helper is a no-op.
                    // Messages logged earlier in the process are lost.
                    this.log = LogUtil.CreateGuiLogInstance(LOG_FILE_NAME);
                    this.log.SetfunctionName(LOG_FUNCTION_NAME);
                    this.log.SetfileName(LOG_CODE_NAME);

                    LogInformation("--------------------------------------------------------------------------------");
                    LogInformation("----------                   Start DataMeeting GUI                    ----------");
                    LogInformation("--------------------------------------------------------------------------------");
                    LogInformation("--ProductName    : " + Application.ProductName);
                    LogInformation("--ProductVersion : " + Application.ProductVersion);
                    LogInformation("--CompanyName    : " + Application.CompanyName);
                    // The startup parameters are written once here, including ports, string tables
                    // and the help path, as a record of exactly what the phone sent for this run.
                    LogInformation("BeginGUI Initialize Completed");
                    LogInformation("(UserID:" + this.userId + ")");
                    LogInformation("(NicIpAddress:" + this.nicIpAddress + ")");
                    LogInformation("(IsSaveTraceLog:" + this.traceLogInformation.IsSaveTraceLog + 
                                   ")(GuiLogLevel:" + this.traceLogInformation.GuiLogLevel +
                                   ")(ContainerLogLevel:" + this.traceLogInformation.ContainerLogLevel +
                                   ")(MaxLength:" + this.traceLogInformation.MaxLengthLogFile +
                                   ")(Small:" + this.traceLogInformation.MaxCountSmallLogFile + 
                                   ")(Middle:" + this.traceLogInformation.MaxCountMediumLogFile +
                                   ")(Large:" + this.traceLogInformation.MaxCountLargeLogFile +
                                   ")(LogFolder" + this.traceLogInformation.TraceLogFolder + ")");
                    LogInformation("(DefaultStringTable:" + this.languageInformation.DefaultStringTable + ")");
                    LogInformation("(SelectedStringTable:" + this.languageInformation.SelectedStringTable + ")");
                    LogInformation("(GroupCommunicationPort:" + this.networkInformation.GroupCommunicationPortMin + "," + this.networkInformation.GroupCommunicationPortMax +
                                   ")(VideoSendPort:" + this.networkInformation.VideoSendPortMin + "," + this.networkInformation.VideoSendPortMax +
                                   ")(VideoRecvPort:" + this.networkInformation.VideoRecvPortMin + "," + this.networkInformation.VideoRecvPortMax + 
                                   ")(VideoTos:" + this.networkInformation.VideoTos + ")");
                    LogInformation("(HelpFile:" + this.helpFilePath + ")");

                    //ソフトフォンから受け取ったパスをもとに言語テーブルを読み込んでおく
                    MessageUtil.SubMessageFileName = this.languageInformation.DefaultStringTable;
                    // The default table goes to the sub name and the selected language to the main
                    // name. Both paths come from the phone and are set before ReadMessageFile
                    // loads them.
                    MessageUtil.MainMessageFileName = this.languageInformation.SelectedStringTable;

                    // A missing or unreadable string table is only logged. Startup continues, and
                    // message lookups then depend on whatever MessageUtil does without a loaded
                    // file.
                    try
                    {
                        MessageUtil.ReadMessageFile();
                    }
                    catch (Exception ex)
                    {
                        LogUtil.ExceptionLogError(this.log, ex);
                    }

                    // StartingServer is set before the remaining checks. Once this point is
                    // reached, a later failure still has a non-None module status, so EndProcess
                    // performs a real teardown.
                    OwnDataMeetingServerModuleStatus = DataMeetingServerModuleStatus.StartingServer;

                    // 一時ファイルフォルダへの書き込み権限がない場合はソフトフォンを起動させない
                    if (FolderAccessUtil.CanSave(this.temporaryFolder) == false)
                    {
                        LogError("Cannot write temporaryFolder : " + this.temporaryFolder);
                        // MessageBox.Show is modal, so the fatal reply and the teardown below wait
                        // until the user dismisses the box.
                        MessageBox.Show(string.Format(MessageUtil.GetMessageString("2_1_9_0 Message_FolderCannotAccess"), this.temporaryFolder));
                        // The fatal result is queued before EndProcess so that it goes out while
                        // the connector still exists.
                        BeginGuiEnded(RC_SH_FATAL, RC_SH_FATAL, 0);
                        // The module status is already StartingServer here, so EndProcess performs
                        // a full teardown. sessionManagerConnection is still null, so its stop
                        // step is skipped.
                        EndProcess();
                        return;
                    }
                    try
                    {
                        // Watching the phone process lets this helper shut itself down when the
                        // phone exits without sending DM_GUI_CLOSE_END. GetProcessById throws if
                        // no process has that id.
                        this.softphoneProcess
                            = Process.GetProcessById(this.softphoneProcessId);

                        // EnableRaisingEvents must be true, or Exited is never raised.
                        this.softphoneProcess.EnableRaisingEvents = true;
                        // The Process class raises Exited on a worker thread when no
                        // SynchronizingObject is set. softphoneProcess_Exited therefore re-posts
                        // itself to the UI thread.
                        this.softphoneProcess.Exited += new EventHandler(softphoneProcess_Exited);
                    }
                    catch (Exception)
                    {
                        LogError("Cannot gett softphone process");
                        // This is the same reply as for the folder failure: result and error code
                        // both RC_SH_FATAL, and port 0.
                        BeginGuiEnded(RC_SH_FATAL, RC_SH_FATAL, 0);
                        EndProcess();
                        return;
                    }

                    // The port stays 0 unless StartSessionManager returns normally. Every failure
                    // path therefore reports 0 to the phone.
                    int groupCommunicationModulePortNumber = 0;
                    try
                    {
                        // The session manager receives this form's window handle, so the form's
                        // handle is created at this point if it does not yet exist.
                        this.sessionManagerConnection = new SessionManagerConnection(Handle);
                        callBackDelegate = new CallBackDelegate(NotifySessionManagerEvent);
                        // The delegate is kept in a field because the native side holds only the
                        // raw function pointer. If the delegate were a local, the garbage
                        // collector could reclaim it while the session manager still calls back
                        // through pCallBack.
                        pCallBack = Marshal.GetFunctionPointerForDelegate(callBackDelegate);
                        // The callback is registered before StartSessionManager so that events
                        // raised during startup already have a target.
                        this.sessionManagerConnection.SetCallBackFunction(pCallBack);
                        // If this call throws, the connection object already exists. EndProcess
                        // then calls StopSessionManager on it during teardown.
                        groupCommunicationModulePortNumber = this.sessionManagerConnection.StartSessionManager(nicIpAddress, networkInformation, 
                                                                                                               traceLogInformation, temporaryFolder);
                    }
                    catch (Exception ex)
                    {
                        LogUtil.ExceptionLogError(this.log, ex);
                        BeginGuiEnded(RC_SH_FATAL, RC_SH_FATAL, 0);
                        EndProcess();
                        return;
                    }

                    // On success, the port returned by StartSessionManager is passed back to the
                    // phone. All failure paths send 0.
                    BeginGuiEnded(RC_SH_SUCCESS, SoftphoneResult.COMMON_SUCCESS, groupCommunicationModulePortNumber);
                }
                else
                {                    
                    // The reply pairs result RC_SH_FATAL with error RC_SH_WARNING. Because the
                    // check failed before any assignment, none of the fields from the first begin
                    // are overwritten.
                    LogWarning("DataMeetingGuiStatus illegal(" + this.OwnDataMeetingClientStatus + ")");
                    // This branch does not shut down. A DM_GUI_BEGIN that arrives in the wrong
                    // state is refused and the running instance is kept.
                    BeginGuiEnded(RC_SH_FATAL, RC_SH_WARNING, 0);
                }
            }
            catch (Exception ex)
            {
                // this.log is still null if the exception came before CreateGuiLogInstance. It is
                // passed to ExceptionLogError as it is.
                LogUtil.ExceptionLogError(this.log, ex);
                BeginGuiEnded(RC_SH_FATAL, RC_SH_FATAL, 0);
                // Even an exception before StartingServer was set still gets a teardown, because
                // the constructor left the module status at PreBiginGUI, which is not None.
                EndProcess();
                return;
            }
            finally
            {
                // The finally block writes the exit trace on every path, including the early
                // returns after the fatal replies.
                LogInformation("O_BeginGUI");
            }
        }

        /// <summary>
        /// ソフトフォンで終了ボタンを押下した
        /// </summary>
        /// <param name="ssd"></param>
        private void EndGui(SphoneSendData ssd)
        {
            try
            {
                LogInformation("I_EndGui");

                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    // EndProcess, in the finally below, closes the connector under the same lock
                    // that the send thread takes. Whether this reply still goes out depends on
                    // which of the two gets the lock first.
                    EndGuiEnded(RC_SH_SUCCESS, SoftphoneResult.COMMON_SUCCESS);
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    EndGuiEnded(RC_SH_FATAL, RC_SH_WARNING);
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                // An exception is answered with RC_SH_ERROR instead of the warning. EndProcess
                // still runs afterwards from the finally block.
                EndGuiEnded(RC_SH_FATAL, RC_SH_ERROR);
            }
            finally
            {
                //会議の終了がソフトフォン終了ボタンとほぼ同時に押された場合の対処で、ソフトフォンコネクター切断前にEndProcess()を呼ぶ。
                EndProcess();
            }
        }

        /// <summary>
        /// 会議開催
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void CreateMeeting(SphoneSendData ssd)
        {
            try
            {
                // The log line reads ssd.UserList.Length before the status check. A null user list
                // therefore throws here and is answered with NG in the catch.
                LogInformation("I_CreateMeeting(Gid:" + ssd.Gid + 
                               ")(ToolList:" + string.Format("{0:X}", ssd.ToolList) + 
                               ")(UserList.Length:" + ssd.UserList.Length + 
                               ")(X,Y:" + ssd.XCoordinate + "," + ssd.YCoordinate +
                               ")(isDisplayPreparingDialog:" + ssd.IsDisplayPreparingDialog + ")");
                // Meeting creation is allowed only once the server module has started and neither
                // the server nor the client side is active.
                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    //会議のモードを決める
                    JudgeMeetingMode(ssd.ToolList);

                    // Up to 8 participants (MAX_MEMBER_COUNT) are accepted. Nine or more get a
                    // WARNING result and nothing is created. The comparison is against
                    // ssd.UserList.Length and does not check for duplicate numbers.
                    if (ssd.UserList.Length > MAX_MEMBER_COUNT)
                    {
                        LogWarning("User Max");
                        CreateMeetingEnded(new RtcData(EXEC_STATUS_WARNING, ssd.Gid));
                        return;
                    }

                    // meetingId is stored only after the size check, so a refused request leaves
                    // the previous id in place.
                    this.meetingId = ssd.Gid;

                    //会議開催中表示
                    if (ssd.IsDisplayPreparingDialog)
                    {
                        // These are the coordinates the phone gave. ShowBootDialog centres the
                        // dialog on that point after it has been shown.
                        ShowBootDialog(ssd.XCoordinate, ssd.YCoordinate);
                    }

                    //ユーザーリスト用の変換
                    List<RtcTableParticipant> userList = new List<RtcTableParticipant>();
                    // Every entry is passed through as it is, including empty numbers. Only
                    // AddUser and DeleteUser filter against the current member list.
                    foreach (TelephoneUserInformation tui in ssd.UserList)
                    {
                        RtcTableParticipant item = new RtcTableParticipant();
                        item.UserID = tui.TelephoneNumber;
                        item.UserName = tui.UserName;
                        userList.Add(item);
                    }

                    // This call only requests creation. The result reaches the phone later through
                    // RES_CMD_MEETING_START, which closes the boot dialog and sends
                    // DM_MEETING_CREATE_END.
                    this.sessionManagerConnection.CreateMeeting(ssd.Gid, ssd.ToolList, userList.ToArray());
                }
                else
                {
                    // A refused create and a failed create both answer NG, while an oversized list
                    // answers WARNING. The phone can therefore tell the size refusal apart from
                    // the others.
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    CreateMeetingEnded(new RtcData(EXEC_STATUS_NG, ssd.Gid));
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                // The null check matters because the exception may come from data whose Gid was
                // never filled. The reply then omits the meeting id.
                if (ssd.Gid != null)
                {
                    CreateMeetingEnded(new RtcData(EXEC_STATUS_NG, ssd.Gid));
                }
                else
                {
                    CreateMeetingEnded(new RtcData(EXEC_STATUS_NG));
                }
            }
            finally
            {
                LogInformation("O_CreateMeeting");
            }
        }

        /// <summary>
        /// 会議終了要求
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void EndMeeting(SphoneSendData ssd)
        {
            try
            {
                LogInformation("I_EndMeeting");

                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    // ソフトフォーンのステータスを会議終了処理中に設定する
                    EndMeetingBegun(RC_SH_SUCCESS, SoftphoneResult.COMMON_SUCCESS, ssd.Gid);
                    // EndMeetingBegun is queued before the request goes to the session manager.
                    // The final result arrives later as RES_CMD_MEETING_END, which runs
                    // PostprocessingDataMeetingServer and EndMeetingEnded.
                    this.sessionManagerConnection.EndMeeting(ssd.Gid);
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    // EndMeetingEnded also starts EndProcessForEndMeeting. Provided the reply
                    // builds without an exception, a refused close can therefore still end the
                    // process when both sides are idle.
                    EndMeetingEnded(new RtcData(EXEC_STATUS_NG, ssd.Gid));
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                if (ssd.Gid != null)
                {
                    EndMeetingEnded(new RtcData(EXEC_STATUS_NG, ssd.Gid));
                }
                else
                {
                    EndMeetingEnded(new RtcData(EXEC_STATUS_NG));
                }
            }
            finally
            {
                LogInformation("O_EndMeeting");
            }
        }

        /// <summary>
        /// ユーザ追加要求
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void AddUser(SphoneSendData ssd)
        {
            try
            {
                LogInformation("I_AddUser");

                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    //追加リストの作成
                    List<RtcTableParticipant> userList = new List<RtcTableParticipant>();
                    foreach (TelephoneUserInformation tui in ssd.UserList)
                    {
                        // Empty numbers and participants already in the meeting are skipped, so a
                        // repeated add request does not send duplicates.
                        if ((tui.TelephoneNumber != string.Empty) && !(this.userList.IsExist(tui.TelephoneNumber)))
                        {
                            RtcTableParticipant item = new RtcTableParticipant();
                            item.UserID = tui.TelephoneNumber;
                            item.UserName = tui.UserName;
                            userList.Add(item);
                        }
                    }

                    // The limit counts current members plus the new ones. For example, 6 members
                    // plus 3 new gives 9, which is over the limit of 8, so the whole request is
                    // refused rather than partly applied.
                    if (this.userList.UserInfoList.Count + userList.Count > MAX_MEMBER_COUNT)
                    {
                        // The size check counts only users who passed the filter. For example, 7
                        // members plus 1 new gives 8, which is accepted, and 7 members plus 2 new
                        // gives 9, which is refused.
                        LogWarning("User Max");
                        AddUserEnded(new RtcData(EXEC_STATUS_WARNING, ssd.Gid));
                        return;
                    }

                    // If every requested user was filtered out, the result is a WARNING and
                    // nothing is sent to the session manager.
                    if (userList.Count == 0)
                    {
                        LogWarning("User Zero");
                        AddUserEnded(new RtcData(EXEC_STATUS_WARNING, ssd.Gid));
                        return;
                    }

                    // The local userList is not changed here. Membership changes only when the
                    // phone later sends DM_GUI_OPERATE_BEGIN with an add, and the result of this
                    // request arrives as RES_CMD_ADD_USER.
                    this.sessionManagerConnection.AddUser(ssd.Gid, userList.ToArray());
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    // A refusal here answers WARNING, unlike CreateMeeting, which answers NG. A
                    // parse failure in SessionManagerEventAddUser answers NG.
                    AddUserEnded(new RtcData(EXEC_STATUS_WARNING, ssd.Gid));
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                if (ssd.Gid != null)
                {
                    AddUserEnded(new RtcData(EXEC_STATUS_WARNING, ssd.Gid));
                }
                else
                {
                    AddUserEnded(new RtcData(EXEC_STATUS_WARNING));
                }
            }
            finally
            {
                LogInformation("O_AddUser");
            }
        }

        /// <summary>
        /// ユーザ削除要求
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void DeleteUser(SphoneSendData ssd)
        {
            try
            {
                LogInformation("I_DeleteUser");

                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    //削除リストの作成
                    List<RtcTableParticipant> userList = new List<RtcTableParticipant>();
                    foreach (TelephoneUserInformation tui in ssd.UserList)
                    {
                        // Only numbers that are currently in the meeting are removed. Unknown
                        // numbers are ignored.
                        if ((tui.TelephoneNumber != string.Empty) && 
                            (this.userList.IsExist(tui.TelephoneNumber)))
                        {
                            RtcTableParticipant item = new RtcTableParticipant();
                            item.UserID = tui.TelephoneNumber;
                            item.UserName = tui.UserName;
                            userList.Add(item);
                        }
                    }

                    // An empty list here means that none of the requested numbers is a current
                    // member, or that all of them were empty.
                    if (userList.Count == 0)
                    {
                        LogWarning("User Zero");
                        DeleteUserEnded(new RtcData(EXEC_STATUS_WARNING, ssd.Gid));
                        return;
                    }

                    // As with AddUser, the local list stays as it is until an OperateGui delete
                    // arrives from the phone.
                    this.sessionManagerConnection.DeleteUser(ssd.Gid, userList.ToArray());
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    DeleteUserEnded(new RtcData(EXEC_STATUS_WARNING, ssd.Gid));
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                if (ssd.Gid != null)
                {
                    DeleteUserEnded(new RtcData(EXEC_STATUS_WARNING, ssd.Gid));
                }
                else
                {
                    DeleteUserEnded(new RtcData(EXEC_STATUS_WARNING));
                }
            }
            finally
            {
                LogInformation("O_DeleteUser");
            }
        }

        /// <summary>
        /// 会議開始要求
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void BeginMeeting(SphoneSendData ssd)
        {
            try
            {
                // The log line dereferences UserOneTimePassword before the status check. A missing
                // value therefore raises an exception that is answered with RC_SH_ERROR.
                LogInformation("I_BeginMeeting(Gid:" + ssd.Gid + ")(UserId:" + ssd.UserOneTimePassword.UserId +
                               ")(Otp:" + ssd.UserOneTimePassword.Otp + ")(IpAddress:" + ssd.IpAddress +
                               ")(PortNumber:" + ssd.PortNumber + ")");

                // The form is created and subscribed before its BeginMeeting is called, so its
                // began event has a handler. That handler, dataMeetingForm_BeginMeetingEndedEvent,
                // sets the client to StartingMeeting and replies to the phone.
                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    //会議フォーム生成
                    CreateDataMeetingForm();

                    //ツール画面は非表示で起動
                    DisplayDataMeetingForm(false);

                    //会議のモードを決める
                    JudgeMeetingMode(ssd.ToolList);

                    //会議開始
                    this.dataMeetingForm.BeginMeeting(ssd.IpAddress, (uint)ssd.PortNumber, this.userId, "RtcServer", ssd.Gid, ssd.UserOneTimePassword.Otp,
                                                      ssd.ToolList, this.userList, IsMeetingMaster, this.nicIpAddress, this.networkInformation,
                                                      this.traceLogInformation, this.helpFilePath);
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    // The refusal goes out as DM_MEETING_JOIN_BEGIN_END, even when the request
                    // came in through PrepareSendFile.
                    BeginMeetingEnded(RC_SH_FATAL, RC_SH_WARNING, ssd.Gid);
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                if (ssd.Gid != null)
                {
                    BeginMeetingEnded(RC_SH_FATAL, RC_SH_ERROR, ssd.Gid);
                }
                else
                {
                    BeginMeetingEnded(RC_SH_FATAL, RC_SH_ERROR, String.Empty);
                }
            }
            finally
            {
                LogInformation("O_BeginMeeting");
            }
        }

        /// <summary>
        /// 会議終了要求
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void ExitMeeting(SphoneSendData ssd)
        {
            try
            {
                LogInformation("I_ExitMeeting");

                // The form runs the exit. Its ExitMeetingBegunEvent and ExitMeetingEndedEvent
                // later reach the phone through ExitMeetingBegun and ExitMeetingEnded.
                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    //会議終了
                    this.dataMeetingForm.ExitMeeting();
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    // The refusal and the exception both use RC_SH_WARNING here. ExitMeetingEnded
                    // also starts the both-idle check, so a refused exit can end the process when
                    // nothing is active.
                    ExitMeetingEnded(new DataMeetingFormEventArgs(RC_SH_FATAL, RC_SH_WARNING, ssd.Gid));
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                if (ssd.Gid != null)
                {
                    ExitMeetingEnded(new DataMeetingFormEventArgs(RC_SH_FATAL, RC_SH_WARNING, ssd.Gid));
                }
                else
                {
                    ExitMeetingEnded(new DataMeetingFormEventArgs(RC_SH_FATAL, RC_SH_WARNING, String.Empty));
                }
            }
            finally
            {
                LogInformation("O_ExitMeeting");
            }
        }

        /// <summary>
        /// ファイル送信準備要求
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void PrepareSendFile(SphoneSendData ssd)
        {
            try
            {
                // The success reply depends on JudgeMeetingMode. A file-transfer-only tool list
                // makes the began handler answer with DM_PREPARE_FILE_SEND_END. An exception
                // inside BeginMeeting is answered by BeginMeeting itself with
                // DM_MEETING_JOIN_BEGIN_END.
                LogInformation("I_PrepareSendFile");

                // PrepareSendFile and BeginMeeting both require client status None. Calling
                // BeginMeeting from here therefore passes its own status check again.
                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    //会議の開始
                    BeginMeeting(ssd);
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    // Only a refusal at this level replies with DM_PREPARE_FILE_SEND_END, carrying
                    // RC_SH_FATAL and RC_SH_WARNING.
                    PrepareSendFileEnded(RC_SH_FATAL, RC_SH_WARNING, ssd.Gid);
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                if (ssd.Gid != null)
                {
                    PrepareSendFileEnded(RC_SH_FATAL, RC_SH_ERROR, ssd.Gid);
                }
                else
                {
                    PrepareSendFileEnded(RC_SH_FATAL, RC_SH_ERROR, String.Empty);
                }
            }
            finally
            {
                LogInformation("O_PrepareSendFile");
            }
        }

        /// <summary>
        /// ソフトフォンからファイル送信要求が来た
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void SendFile(SphoneSendData ssd)
        {
            try
            {
                LogInformation("I_SendFile");

                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    // The phone's coordinates are passed on as a point. Progress and the outcome
                    // reach the phone later through the ToSphoneSend* events and SendFileBegun,
                    // SendFileEnded or SendFileCanceled.
                    this.dataMeetingForm.SendFile(ssd.FileList, null, new System.Drawing.Point(ssd.XCoordinate, ssd.YCoordinate));
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    // A refusal is reported as a cancel, DM_FILE_SEND_STOP_END, with transfer id 0
                    // and no partner list.
                    SendFileCanceled(new FileTransferSendEventArgs(RC_SH_FATAL, RC_SH_WARNING, ssd.Gid, 0, null));
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                if (ssd.Gid != null)
                {
                    SendFileCanceled(new FileTransferSendEventArgs(RC_SH_FATAL, RC_SH_ERROR, ssd.Gid, 0, null));
                }
                else
                {
                    SendFileCanceled(new FileTransferSendEventArgs(RC_SH_FATAL, RC_SH_ERROR, String.Empty, 0, null));
                }
            }
            finally
            {
                LogInformation("O_SendFile");
            }
        }

        /// <summary>
        /// ソフトフォンからファイル送信中止要求がきた
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void StopSendFile(SphoneSendData ssd)
        {
            try
            {
                LogInformation("I_StopSendFile");

                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    // CommandId names the transfer to stop. The confirmation comes back through
                    // ToSphoneSendCanceled and SendFileCanceled.
                    this.dataMeetingForm.StopSendFile(ssd.CommandId);
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    // A refused stop uses the same cancel message as a refused send, with transfer
                    // id 0.
                    SendFileCanceled(new FileTransferSendEventArgs(RC_SH_FATAL, RC_SH_WARNING, ssd.Gid, 0, null));
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                if (ssd.Gid != null)
                {
                    SendFileCanceled(new FileTransferSendEventArgs(RC_SH_FATAL, RC_SH_ERROR, ssd.Gid, 0, null));
                }
                else
                {
                    SendFileCanceled(new FileTransferSendEventArgs(RC_SH_FATAL, RC_SH_ERROR, String.Empty, 0, null));
                }
            }
            finally
            {
                LogInformation("O_StopSendFile");
            }
        }

        /// <summary>
        /// GUI状態変更
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void ChangeGuiStatus(SphoneSendData ssd)
        {
            try
            {
                LogInformation("I_ChangeGuiStatus");

                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    // 全ツールを対象とする指定の場合のみ表示を変更する
                    foreach (ToolComponentStatus toolComponent in ssd.ToolComponentStatusList)
                    {
                        // Entries with other tool ids are skipped here but are still echoed back
                        // unchanged in the reply. If several entries carry DATAMEETING_TOOL_ALL,
                        // each is applied in turn and the last one decides the visibility.
                        if (toolComponent.ToolComponentId == DATAMEETING_TOOL_ALL)
                        {
                            //ツール画面の表示変更
                            DisplayDataMeetingForm(toolComponent.Visible);
                        }
                    }

                    // The phone's own list is returned on success. Every error path returns null
                    // instead.
                    ChangeGuiStatusEnded(RC_SH_SUCCESS, SoftphoneResult.COMMON_SUCCESS, ssd.Gid, ssd.ToolComponentStatusList);
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    ChangeGuiStatusEnded(RC_SH_FATAL, RC_SH_ERROR, ssd.Gid, null);
                }
            }
            catch (Exception ex)
            {
                LogError("ChangeGUIStatus Error");
                LogUtil.ExceptionLogError(this.log, ex);
                if (ssd.Gid != null)
                {
                    ChangeGuiStatusEnded(RC_SH_FATAL, RC_SH_ERROR, ssd.Gid, null);
                }
                else
                {
                    ChangeGuiStatusEnded(RC_SH_FATAL, RC_SH_ERROR, String.Empty, null);
                }
            }
            finally
            {
                LogInformation("O_ChangeGuiStatus");
            }
        }

        /// <summary>
        /// GUI操作
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void OperateGui(SphoneSendData ssd)
        {
            try
            {
                // The log line dereferences OperateGuiInfo before the status check. A missing
                // value therefore throws and is answered in the catch with RC_SH_ERROR.
                LogInformation("I_OperateGui(OperateId:" + ssd.OperateId + ")(OperateType:" + ssd.OperateGuiInfo.OperateType + ")");

                // An empty user list skips all of the processing below and sends no reply at all,
                // even though the command passed the status check.
                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    // ユーザー一覧の前処理
                    if (ssd.OperateGuiInfo.UserList.Length != 0)
                    {
                        List<UserInfo> tmpUserList = new List<UserInfo>();
                        foreach (TelephoneUserInformation userInfo in ssd.OperateGuiInfo.UserList)
                        {
                            this.LogDebug("(TelephoneNumber:" + userInfo.TelephoneNumber + ")" +
                                          "(UserName:" + userInfo.UserName + ")" +
                                          "(IpAddress:" + userInfo.IpAddress + ")" +
                                          "(EnableDataMeeting:" + userInfo.Status.EnableDataMeeting + ")" +
                                          "(UsingDataMeeting:" + userInfo.Status.UsingDataMeeting + ")" +
                                          "(SpeekingStatus:" + userInfo.Status.SpeekingStatus + ")" +
                                          "(IsMeetingMaster:" + userInfo.Status.IsMeetingMaster + ")");
                            switch (ssd.OperateGuiInfo.OperateType)
                            {
                                //追加
                                case SoftphoneConnector.SoftphoneConnector.OEP_TYPE_ADD_USER:
                                    // For an add, users who are already present are dropped. For
                                    // an update or delete, users who are not present are dropped.
                                    // The form and the phone then only see entries that actually
                                    // change something. An add with an empty number is kept.
                                    if ((userInfo.TelephoneNumber != string.Empty) && this.userList.IsExist(userInfo.TelephoneNumber))
                                    {
                                        // continue skips the rest of the loop body, so this user
                                        // is not converted or added. break, in the cases below,
                                        // only leaves the switch and falls through to the
                                        // conversion.
                                        continue;
                                    }
                                    break;
                                // 更新
                                // 削除
                                case SoftphoneConnector.SoftphoneConnector.OEP_TYPE_UPDATE_USER:
                                case SoftphoneConnector.SoftphoneConnector.OEP_TYPE_DELETE_USER:
                                    // For update and delete, an empty number gets no special
                                    // treatment. It passes only if userList holds a member with
                                    // that number.
                                    if (!(this.userList.IsExist(userInfo.TelephoneNumber)))
                                    {
                                        continue;
                                    }
                                    break;
                            }
                            // The numeric speaking status from the phone is turned into the enum
                            // through TranslateUserStatus(int). Codes outside 1 to 3 become
                            // SpeekingStatusStop.
                            UserInfo tmpUserInfo = new UserInfo(userInfo.TelephoneNumber,
                                                                userInfo.UserName,
                                                                userInfo.IpAddress,
                                                                new Common.UserStatus(userInfo.Status.EnableDataMeeting,
                                                                               userInfo.Status.UsingDataMeeting,
                                                                               TranslateUserStatus(userInfo.Status.SpeekingStatus),
                                                                               userInfo.Status.IsMeetingMaster));
                            tmpUserList.Add(tmpUserInfo);
                        }

                        if (tmpUserList.Count == 0)
                        {
                            LogWarning("User Zero");
                            // When everything is filtered out, the answer is RC_SH_WARNING, and
                            // neither userList nor the form is touched.
                            OperateGuiEnded(RC_SH_FATAL, RC_SH_WARNING, null, 0, ssd.Gid);
                            return;
                        }

                        // An operate type outside the three cases passed the filter switch above
                        // unfiltered. It changes no list here but still reaches the form and gets
                        // a success reply.
                        switch (ssd.OperateGuiInfo.OperateType)
                        {
                            //追加
                            case SoftphoneConnector.SoftphoneConnector.OEP_TYPE_ADD_USER:
                                // The add is all-or-nothing against the limit of 8, counted after
                                // filtering. Nothing is applied when it would overflow.
                                if (this.userList.UserInfoList.Count + tmpUserList.Count > MAX_MEMBER_COUNT)
                                {
                                    LogWarning("User Max");
                                    OperateGuiEnded(RC_SH_FATAL, RC_SH_WARNING, null, 0, ssd.Gid);
                                    return;
                                }
                                // The local list is updated first and the form second, so the form
                                // works from the new membership.
                                this.userList.AddUser(tmpUserList.ToArray());
                                break;

                            // 削除
                            case SoftphoneConnector.SoftphoneConnector.OEP_TYPE_DELETE_USER:
                                // A delete removes exactly the users who passed the membership
                                // filter. The filtered entries are then passed to the form as
                                // well.
                                this.userList.DeleteUser(tmpUserList.ToArray());
                                break;

                            // 更新                        
                            case SoftphoneConnector.SoftphoneConnector.OEP_TYPE_UPDATE_USER:
                                // An update replaces the stored details of existing members,
                                // including their status converted from the phone's codes.
                                this.userList.UpdateUser(tmpUserList.ToArray());
                                break;
                        }

                        // ユーザー情報の更新
                        this.dataMeetingForm.OperateGui(ssd.OperateGuiInfo.OperateType, tmpUserList.ToArray());
                        // On success, the phone's own OperateGuiInfo and OperateId are echoed
                        // back. Error replies send null and 0.
                        OperateGuiEnded(RC_SH_SUCCESS, SoftphoneResult.COMMON_SUCCESS, ssd.OperateGuiInfo, ssd.OperateId, ssd.Gid);
                    }
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                    // A refusal answers RC_SH_ERROR with no operate info and id 0.
                    OperateGuiEnded(RC_SH_FATAL, RC_SH_ERROR, null, 0, ssd.Gid);
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                if (ssd.Gid != null)
                {
                    OperateGuiEnded(RC_SH_FATAL, RC_SH_ERROR, null, 0, ssd.Gid);
                }
                else
                {
                    OperateGuiEnded(RC_SH_FATAL, RC_SH_ERROR, null, 0, String.Empty);
                }
            }
            finally
            {
                LogInformation("O_OperateGui");
            }
        }

        /// <summary>
        /// ユーザー一覧情報取得要求
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void GetUserList(SphoneSendData ssd)
        {
            try
            {
                LogInformation("I_GetUserList");

                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    LogDebug("--- userList ---");
                    foreach (UserInfo user in this.userList.UserInfoList)
                    {
                        LogDebug("- userId=" + user.Id + " : userName=" + user.Name + " : IPAddress=" + user.IpAddress);
                        LogDebug("  EnableDataMeeting=" + user.Status.EnableDataMeeting
                                 + " : UsingDataMeeting=" + user.Status.UsingDataMeeting
                                 + " : SpeekingStatus=" + user.Status.SpeekingStatus
                                 + " : IsMeetingMaster=" + user.Status.IsMeetingMaster);
                    }
                    LogDebug("----------------");
                    // this.userList is passed by reference. GetUserListEnded converts it at once
                    // on this thread, before any later command can replace or change it.
                    GetUserListEnded(RC_SH_SUCCESS, SoftphoneResult.COMMON_SUCCESS, ssd.Gid, this.userList);
                }
                else
                {
                    // A request in the wrong state is only logged, and the phone gets no reply.
                    LogWarning("DataMeetingGuiStatus illegal(" + OwnDataMeetingClientStatus + ")");
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged. As in the refusal branch, the phone gets no reply.
                LogUtil.ExceptionLogError(this.log, ex);
            }
            finally
            {
                LogInformation("O_GetUserList");
            }
        }

        /// <summary>
        /// 蓄積データ保存キャンセル要求
        /// </summary>
        /// <param name="ssd">ssd</param>
        private void CancelSaveData(SphoneSendData ssd)
        {
            try
            {
                LogInformation("I_CancelSaveData");

                if (CanExecuteSoftphoneCommand(ssd) == true)
                {
                    // This handler sends no reply to the phone in any branch.
                    this.dataMeetingForm.CancelSaveData();
                }
                else
                {
                    LogWarning("DataMeetingGuiStatus illegal(" + this.OwnDataMeetingClientStatus + ")");
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
            }
            finally
            {
                LogInformation("O_CancelSaveData");
            }
        }
        #endregion ソフトフォン操作

        #region イベントハンドラ

        #region メインフォーム
        #region MainForm.Load
        /// <summary>
        /// ロードイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生インスタンス</param>
        /// <param name="e">発生された事象に関するデータが格納されているクラスのインスタンス</param>
        private void MainForm_Load(object sender, EventArgs e)
        {
        }
        #endregion MainForm.Load

        #region MainForm.FormClosing

        /// <summary>
        /// FormClosingイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生インスタンス</param>
        /// <param name="e">発生された事象に関するデータが格納されているクラスのインスタンス</param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only WindowsShutDown triggers teardown here. Every other reason is just logged, and
            // the close continues.
            LogInformation("I_MainForm_FormClosing");

            // Formを閉じる理由
            switch (e.CloseReason)
            {
                // 閉じる理由が特定できない場合
                case CloseReason.None:
                    LogInformation("CloseReason.None");
                    break;
                // ユーザーがFormを閉じようとしている場合
                // （コントロールバー右側の✕ボタン押下等）
                case CloseReason.UserClosing:
                    LogInformation("CloseReason.UserClosing");
                    break;
                // Windows がシャットダウンしようとしている場合
                case CloseReason.WindowsShutDown:
                    // A Windows shutdown is treated as an abnormal end. Marking both sides Error
                    // makes EndProcess notify the phone before the form closes.
                    LogInformation("CloseReason.WindowsShutDown");
                    // 終了処理
                    SetDataMeetingClientErrorStatus(string.Empty);
                    SetDataMeetingServerErrorStatus(string.Empty);
                    // EndProcess sends the abnormal-end notice because both sides were just set to
                    // Error. The return skips the exit trace.
                    EndProcess();                    
                    return;
                // 呼び出し元のアプリケーション スレッドが Application.Exit を呼び出しているため
                // Form を閉じています。
                case CloseReason.ApplicationExitCall:
                    LogInformation("CloseReason.ApplicationExitCall");
                    break;
                // Windows タスク マネージャーから Form を閉じようとしている場合
                case CloseReason.TaskManagerClosing:
                    LogInformation("CloseReason.TaskManagerClosing");
                    break;
                // オーナーの Form が閉じられるため、所有する Form が閉じる場合
                case CloseReason.FormOwnerClosing:
                    LogInformation("CloseReason.FormOwnerClosing");
                    break;
                // 親 MDI のウィンドウが閉じた場合
                case CloseReason.MdiFormClosing:
                    LogInformation("CloseReason.MdiFormClosing");
                    break;
                default:

                break;
            }
            LogInformation("O_MainForm_FormClosing");
        }
        #endregion MainForm.FormClosing

        /// <summary>
        /// MainFormClosed
        /// リソースの解放を行う
        /// </summary>
        /// <param name="sender">イベントの発生インスタンス</param>
        /// <param name="e">イベントデータを格納しているFormClosedEventArgs</param>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The Process object is disposed only after the form has closed. EndProcess has
            // already detached the Exited handler by then.
            if (this.softphoneProcess != null)
            {
                this.softphoneProcess.Dispose();
                this.softphoneProcess = null;
            }
        }

        #region パワーマネジメントイベントハンドラ
        /// <summary>
        /// パワーマネジメントイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生インスタンス</param>
        /// <param name="e">発生された事象に関するデータが格納されているクラスのインスタンス</param>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            // EndProcess re-posts itself to the UI thread when needed, so this handler works on
            // whichever thread SystemEvents raises it.
            LogInformation("I_SystemEvents_PowerModeChanged");

            switch (e.Mode)
            {
                case PowerModes.StatusChange:
                    LogInformation("Microsoft.Win32.PowerModes.StatusChange");
                    break;
                case PowerModes.Suspend:
                    // A suspend is only logged. Teardown waits for the matching resume.
                    LogInformation("Microsoft.Win32.PowerModes.Suspend");
                    break;
                // After a resume the network sessions cannot be assumed to be valid, so the helper
                // always ends abnormally and nothing is restored.
                case PowerModes.Resume:
                    LogInformation("Microsoft.Win32.PowerModes.Resume");
                    // 終了処理
                    SetDataMeetingClientErrorStatus(string.Empty);
                    SetDataMeetingServerErrorStatus(string.Empty);
                    // The handler is removed inside EndProcess, so a later resume cannot run this
                    // path a second time.
                    EndProcess();
                    return;
                default:
                    break;
            }

            LogInformation("O_SystemEvents_PowerModeChanged");
        }
        #endregion パワーマネジメントイベントハンドラ

        #endregion メインフォーム

        #region ソフトフォンコネクタからのコールバック
        #region ソフトフォンのデータ受信イベントハンドラ
        /// <summary>
        /// ソフトフォンのデータ受信イベントハンドラ
        /// 注意：このメソッドはソフトフォンコネクターの別スレッドから呼び出される。
        /// 本メソッドの中でUI処理を行うことはできない。
        /// </summary>
        /// <param name="ssd"></param>
        private void softphoneConnector_SoftphoneDataReceived(SphoneSendData ssd)
        {
            // The connector raises this event on its own thread. The work is posted to the UI
            // thread because every command handler touches forms and shared status without further
            // locking.
            if (InvokeRequired)
            {
                //UIスレッド以外から呼ばれたのでBeginInvokeを使って処理する
                ExecuteSoftphoneDataReceivedHandler dataReceivedHandler = new ExecuteSoftphoneDataReceivedHandler(ExecuteSoftphoneDataReceived);
                // BeginInvoke is used so the connector thread is not held until the command
                // finishes. Each command therefore runs in arrival order on the UI thread.
                BeginInvoke(dataReceivedHandler, new SphoneSendDataWrapper(ssd));
            }
            else
            {
                //UIスレッドで処理しているのでそのまま処理を実行する
                ExecuteSoftphoneDataReceived(new SphoneSendDataWrapper(ssd));
            }
        }

        /// <summary>
        /// ソフトフォンのメソッドを実行する
        /// </summary>
        /// <param name="ssdw"></param>
        private delegate void ExecuteSoftphoneDataReceivedHandler(SphoneSendDataWrapper ssdw);
        
        /// <summary>
        /// ソフトフォンから取得したアウトプットデータを解析して、渡すべきオペレータクラスの値をセットして引数にして渡す
        /// </summary>
        /// <param name="ssdw"></param>
        private void ExecuteSoftphoneDataReceived(SphoneSendDataWrapper ssdw)
        {
            SphoneSendData ssd = ssdw.Ssd;

            //このメソッドを抜ける時かならずSphoneSendDataWrapperの中身をNullにするためにtryfinallyを使用する。
            try
            {
                // Dispatch is by MethodType alone. Each handler makes its own status check and
                // sends its own reply.
                switch (ssd.MethodType)
                {
                    //GUI起動
                    case SoftphoneConnector.SoftphoneConnector.DM_GUI_BEGIN:
                        BeginGui(ssd);
                        break;

                    //会議開催
                    case SoftphoneConnector.SoftphoneConnector.DM_MEETING_CREATE_BEGIN:
                        CreateMeeting(ssd);
                        break;

                    //ファイル送信準備
                    case SoftphoneConnector.SoftphoneConnector.DM_PREPARE_FILE_SEND_BEGIN:
                        PrepareSendFile(ssd);
                        break;

                    //ファイル送信
                    case SoftphoneConnector.SoftphoneConnector.DM_FILE_SEND_BEGIN:
                        SendFile(ssd);
                        break;

                    //ファイル送信中止
                    case SoftphoneConnector.SoftphoneConnector.DM_FILE_SEND_STOP:
                        StopSendFile(ssd);
                        break;

                    //会議開始要求
                    case SoftphoneConnector.SoftphoneConnector.DM_MEETING_JOIN_BEGIN:
                        // DM_MEETING_JOIN_BEGIN comes here directly, and
                        // DM_PREPARE_FILE_SEND_BEGIN reaches the same BeginMeeting through
                        // PrepareSendFile.
                        BeginMeeting(ssd);
                        break;

                    //GUI状態変更
                    case SoftphoneConnector.SoftphoneConnector.DM_GUI_LEVEL_CHANGE_BEGIN:
                        ChangeGuiStatus(ssd);
                        break;

                    //ユーザー追加
                    case SoftphoneConnector.SoftphoneConnector.DM_MEETING_ADD_USER_BEGIN:
                        AddUser(ssd);
                        break;

                    //ユーザー削除
                    case SoftphoneConnector.SoftphoneConnector.DM_MEETING_DEL_USER_BEGIN:
                        DeleteUser(ssd);
                        break;

                    //GUI操作
                    case SoftphoneConnector.SoftphoneConnector.DM_GUI_OPERATE_BEGIN:
                        OperateGui(ssd);
                        break;

                    //ユーザー一覧情報取得
                    case SoftphoneConnector.SoftphoneConnector.DM_GUI_OPERATE_USER_INFORMATION_BEGIN:
                        GetUserList(ssd);
                        break;

                    //会議終了要求
                    case SoftphoneConnector.SoftphoneConnector.DM_MEETING_CLOSE_END:
                        // DM_MEETING_CLOSE_END acts on the session manager, the hosted side.
                        // DM_MEETING_EXIT_BEGIN below acts on the meeting form, the joined side.
                        EndMeeting(ssd);
                        break;

                    //GUI終了
                    case SoftphoneConnector.SoftphoneConnector.DM_GUI_CLOSE_END:
                        // A GUI close passes the status check in every state and always ends with
                        // EndProcess.
                        EndGui(ssd);
                        break;

                    //会議終了要求
                    case SoftphoneConnector.SoftphoneConnector.DM_MEETING_EXIT_BEGIN:
                        ExitMeeting(ssd);
                        break;
                    //蓄積中止要求
                    case SoftphoneConnector.SoftphoneConnector.DM_GUI_CANCEL_SAVING_BEGIN:
                        CancelSaveData(ssd);
                        break;
                    default:
                        // Unknown method types do nothing and get no reply.
                        break;
                }
            }
            finally
            {
                ssdw.Ssd = null;
            }
        }
        #endregion ソフトフォンのデータ受信イベントハンドラ
        #endregion ソフトフォンコネクタからのコールバック

        #region SessionManagerのコールバック
        /// <summary>
        /// イベント：DataMeetig開始
        /// </summary>
        /// <param name="param">param</param>
        private void SessionManagerEventMeetingStart(string param)
        {
            //会議開催中ダイアログを非表示
            HideBootDialog();

            // The boot dialog is closed before parsing, so it disappears whether or not the reply
            // can be read.
            try
            {
                //アナライズ失敗時はExceptionが発生する
                RtcData rtcData = (RtcData)SerializableData.Desirialize(param, typeof(RtcData));
                // The server state is set to CreatingMeeting after the reply parses, even when the
                // reply reports NG. IsMeetingMaster becomes true from this point.
                OwnDataMeetingServerStatus = DataMeetingServerStatus.CreatingMeeting;
                //アナライズ成功
                CreateMeetingEnded(rtcData);
            }
            catch
            {
                //失敗
                LogError("SessionManagerEventMeetingStart Analyze Error");
                // A parse failure leaves the server status at None. The host commands for close,
                // add and delete therefore stay refused.
                CreateMeetingEnded(new RtcData(EXEC_STATUS_NG));
            }
        }

        /// <summary>
        /// イベント：DataMeetig開催終了
        /// </summary>
        /// <param name="param">param</param>
        private void SessionManagerEventMeetingEnd(string param)
        {
            try
            {
                //アナライズ失敗時はExceptionが発生する
                RtcData rtcData = (RtcData)SerializableData.Desirialize(param, typeof(RtcData));
                //アナライズ成功
                PostprocessingDataMeetingServer();
                // Post-processing runs before the reply, and EndMeetingEnded then starts the
                // both-idle check, which may end the process.
                EndMeetingEnded(rtcData);
            }
            catch
            {
                //失敗
                LogError("SessionManagerEventMeetingEnd Analyze Error");
                // The cleanup also runs when the reply fails to parse, so the server side is never
                // left marked as active.
                PostprocessingDataMeetingServer();
                EndMeetingEnded(new RtcData(EXEC_STATUS_NG));
            }
        }

        /// <summary>
        /// イベント：参加者追加
        /// </summary>
        /// <param name="param">param</param>
        private void SessionManagerEventAddUser(string param)
        {
            try
            {
                //アナライズ失敗時はExceptionが発生する
                RtcData rtcData = (RtcData)SerializableData.Desirialize(param, typeof(RtcData));
                //アナライズ成功
                AddUserEnded(rtcData);
            }
            catch
            {
                //失敗
                LogError("SessionManagerEventAddUser Analyze Error");
                // A parse failure still answers the phone, so each add request gets exactly one
                // result, here NG.
                AddUserEnded(new RtcData(EXEC_STATUS_NG));
            }
        }

        /// <summary>
        /// イベント：参加者削除
        /// </summary>
        /// <param name="param"></param>
        private void SessionManagerEventDelUser(string param)
        {
            try
            {
                //アナライズ失敗時はExceptionが発生する
                RtcData rtcData = (RtcData)SerializableData.Desirialize(param, typeof(RtcData));
                //アナライズ成功
                DeleteUserEnded(rtcData);
            }
            catch
            {
                //失敗
                LogError("SessionManagerEventDelUser Analyze Error");
                // As with add, a parse failure answers NG so that the delete request is not left
                // without a result.
                DeleteUserEnded(new RtcData(EXEC_STATUS_NG));
            }
        }

        /// <summary>
        /// イベント：参加者ログイン
        /// </summary>
        /// <param name="param"></param>
        private void SessionManagerEventUserLogin(string param)
        {
            try
            {
                // The expected form is "userId,meetingId". A single field or the local user's own
                // id is ignored, so the phone is never told about its own login.
                string[] paramArray = param.Split(',');//まず","で区切る
                //paramArrayの中身は"ユーザーID"+","+"会議ID"なので二つで判定
                //自分または、配列のサイズが不正でないことを確認
                if (paramArray.Length > 1 && paramArray[0] != userId)
                {
                    // Fields after the second one are ignored, and the meeting id, the second
                    // field, is passed first. For example, "u2,m1" gives UserLogined("m1", "u2").
                    UserLogined(paramArray[1], paramArray[0]);
                }
            }
            catch
            {
                LogError("SessionManagerEventUserLogin Analyze Error");
            }
        }

        /// <summary>
        /// イベント：参加者ログアウト
        /// </summary>
        /// <param name="param"></param>
        private void SessionManagerEventUserLogout(string param)
        {
            try
            {
                // Same format as login: for example, with userId "u1", the text "u1,m1" is ignored
                // and "u3,m1" gives UserLogouted("m1", "u3").
                string[] paramArray = param.Split(',');
                //自分または、配列のサイズが不正でないことを確認
                if (paramArray.Length > 1 && paramArray[0] != userId)
                {
                    UserLogouted(paramArray[1], paramArray[0]);
                }
            }
            catch
            {
                LogError("SessionManagerEventUserLogout Analyze Error");
            }
        }

        /// <summary>
        /// 強制会議終了要求を受けた場合
        /// </summary>
        /// <param name="param"></param>
        private void SessionManagerEventForceMeetingEnd(string param)
        {
        }

        /// <summary>
        /// エラー通知文を受けた場合
        /// </summary>
        /// <param name="param"></param>
        private void SessionManagerEventError(string param)
        {
            // サーバーのエラー状態をセットして後処理を行う
            try
            {
                // A parse failure skips both the error status and the post-processing, so the
                // process keeps its current state and only the log records the event.
                RtcData rtcData = (RtcData)SerializableData.Desirialize(param, typeof(RtcData));
                string gId = string.Empty;

                // The meeting id is taken from the last GID table in the reply. If there is none,
                // gId stays empty.
                foreach (object item in (object[])rtcData.Items)
                {
                    if (item is RtcDataGIDTable)
                    {
                        var rtcDataGIDTable = (RtcDataGIDTable)item;
                        gId = rtcDataGIDTable.GID;
                    }
                }

                // The server is marked Error before post-processing.
                // PostprocessingDataMeetingServer then ends the process if the client is idle, or
                // otherwise only clears the server side.
                SetDataMeetingServerErrorStatus(gId);
                PostprocessingDataMeetingServer();
            }
            catch
            {
                LogError("SessionManagerEventError Analyze Error");
            }
        }

        /// <summary>
        /// セッションマネージャからのイベントをコールバックされた
        /// </summary>
        /// <param name="resCommand">コマンド</param>
        /// <param name="status">ステータス</param>
        /// <param name="param">param</param>
        public void NotifySessionManagerEvent(int resCommand, int status, [MarshalAs(UnmanagedType.LPStr)] string param)
        {
            // When called off the UI thread, this entry trace is written twice: once on the native
            // thread and once after the call is re-posted.
            LogInformation("I_NotifySessionmanagerEvent");

            // The native session manager calls this on its own thread. The call is re-posted to
            // the UI thread with the same arguments and handled there on the second entry. The
            // string is marshalled before BeginInvoke, so it remains valid after the native buffer
            // is freed.
            if (InvokeRequired)
            {
                LogDebug("NotifySessionManagerEvent BeginInvoke");

                CallBackDelegate notifyDelegate = new CallBackDelegate(NotifySessionManagerEvent);
                // BeginInvoke queues the call and returns at once, so the native thread is not
                // held while the event is handled. Queued calls run in the order they were posted.
                BeginInvoke(notifyDelegate, resCommand, status, param);
            }
            else
            {
                LogInformation("NotifySessionmanagerEvent(resCommand:" + resCommand + ")(status:" + status + ")(param:" + param + ")");

                try
                {
                    switch (resCommand)
                    {
                        case SessionManagerConnection.RES_CMD_MEETING_START:
                            LogInformation("SessionManagerEvent RES_CMD_MEETING_START");
                            SessionManagerEventMeetingStart(param);
                            break;
                        case SessionManagerConnection.RES_CMD_MEETING_END:
                            LogInformation("SessionManagerEvent RES_CMD_MEETING_END");
                            SessionManagerEventMeetingEnd(param);
                            break;
                        case SessionManagerConnection.RES_CMD_ADD_USER:
                            LogInformation("SessionManagerEvent RES_CMD_ADD_USER");
                            SessionManagerEventAddUser(param);
                            break;
                        case SessionManagerConnection.RES_CMD_DEL_USER:
                            LogInformation("SessionManagerEvent RES_CMD_DEL_USER");
                            SessionManagerEventDelUser(param);
                            break;
                        case SessionManagerConnection.RES_CMD_LOGIN_USER:
                            LogInformation("SessionManagerEvent RES_CMD_LOGIN_USER");
                            SessionManagerEventUserLogin(param);
                            break;
                        case SessionManagerConnection.RES_CMD_LOGOUT_USER:
                            LogInformation("SessionManagerEvent RES_CMD_LOGOUT_USER");
                            SessionManagerEventUserLogout(param);
                            break;
                        case SessionManagerConnection.RES_CMD_FORCE_MEETING_END:
                            //参加者が会議終了ボタンを押した。
                            LogInformation("SessionManagerEvent RES_CMD_FORCE_MEETING_END");
                            SessionManagerEventForceMeetingEnd(param);
                            break;
                        case SessionManagerConnection.RES_CMD_ERROR:
                            LogInformation("SessionManagerEvent RES_CMD_ERROR");
                            SessionManagerEventError(param);
                            break;
                        default:
                            // An unknown command is only logged. No status changes and nothing is
                            // sent to the phone.
                            LogWarning("SessionManagerEvent Unknown Event(" + resCommand + ")");
                            break;
                    }
                }
                finally
                {
                    param = null;
                }
            }

            LogInformation("O_NotifySessionManagerEvent");
            return;
        }
        #endregion SessionManagerのコールバック

        #region DataMeetingFormからのイベント
        //これらはメインスレッドから呼ばれることは今後もないと思うが、万一のために対応する。

        /// <summary>
        /// DataMeetingFormの会議開始処理完了イベント
        /// </summary>
        /// <param name="sender">DataMeetingForm</param>
        /// <param name="e"></param>
        private void dataMeetingForm_BeginMeetingEndedEvent(object sender, DataMeetingFormEventArgs e)
        {
            // The client becomes StartingMeeting before the result is sent, so commands from the
            // phone that follow the reply already pass the status check.
            OwnDataMeetingClientStatus = DataMeetingClientStatus.StartingMeeting;

            //通常会議の場合
            if (this.dataMeetingType == DataMeetingType.DataMeeting)
            {
                // The client becomes StartingMeeting regardless of e.Result. The reply type
                // follows dataMeetingType as set by JudgeMeetingMode in BeginMeeting, and
                // DataMeeting answers with DM_MEETING_JOIN_BEGIN_END.
                BeginMeetingEnded(e.Result, e.ErrorCode, e.MeetingId);
            }
            else //送信の場合
            {
                // SoftPhone and Unknown both answer DM_PREPARE_FILE_SEND_END, which matches the
                // file-transfer-only start through PrepareSendFile.
                PrepareSendFileEnded(e.Result, e.ErrorCode, e.MeetingId);
            }
        }

        /// <summary>
        /// 会議が終了した時のイベントハンドラ（外部、UIスレッドじゃないかも）
        /// </summary>
        /// <param name="sender">DataMeetingForm</param>
        /// <param name="e">会議終了イベントの引数</param>
        private void dataMeetingForm_ExitMeetingEvent(object sender, DataMeetingFormEventArgs e)
        {
            if (InvokeRequired)
            {
                // The same e is passed to the re-posted call. The return means that the finally
                // below runs only on the UI-thread pass.
                BeginInvoke(new DataMeetingFormEventHandler(dataMeetingForm_ExitMeetingEvent),
                    new object[] { sender, e });
                return;
            }

            try
            {
                lock (lockObjectDataMeetingStatus)
                {
                    if (this.dataMeetingForm != null)
                    {
                        // false marks a normal exit. Only the forced paths (thread exception and
                        // phone exit) pass true.
                        this.dataMeetingForm.StartExitMeetingThread(false);
                    }
                }
            }
            finally
            {
                // MeetingId is cleared after handling, so these args no longer carry the id once
                // the handler is done.
                e.MeetingId = null;
            }
        }

        /// <summary>
        /// 会議を終了中
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">引数を格納したDataMeetingExitBegunEventArgs</param>
        private void dataMeetingForm_ExitMeetingBegunEvent(object sender, DataMeetingExitBegunEventArgs e)
        {
            if (InvokeRequired)
            {
                // The began notice is sent only on the UI-thread pass, and the meeting id is
                // cleared after it has been copied into the message.
                BeginInvoke(new DataMeetingExitBegunEventHandler(dataMeetingForm_ExitMeetingBegunEvent),
                    new object[] { sender, e });
                return;
            }
            try
            {
                ExitMeetingBegun(e);
            }
            finally
            {
                e.MeetingId = null;
            }
        }

        /// <summary>
        /// 会議が終了した
        /// </summary>
        /// <param name="sender">DataMeetingForm</param>
        /// <param name="e">引数を格納したDataMeetingFormEventArgsのインスタンス</param>
        private void dataMeetingForm_ExitMeetingEndedEvent(object sender, DataMeetingFormEventArgs e)
        {
            if (InvokeRequired)
            {
                // As above, only the UI-thread pass post-processes and replies. The early return
                // skips the finally on the first pass.
                BeginInvoke(new DataMeetingFormEventHandler(dataMeetingForm_ExitMeetingEndedEvent),
                    new object[] { sender, e });
                return;
            }
            try
            {
                // The client is post-processed before the exit notice is sent. ExitMeetingEnded
                // then starts the exit check, which must see the client back at None. After an
                // error with the server idle, post-processing ends the process itself.
                PostprocessingDataMeetingClient();
                ExitMeetingEnded(e);
            }
            finally
            {
                e.MeetingId = null;
            }
        }

        /// <summary>
        /// ユーザーリストから会議終了を要求された
        /// </summary>
        /// <param name="sender">ソース</param>
        /// <param name="e">イベントオブジェクト</param>
        private void dataMeetingForm_ExitMeetingRequestedEvent(object sender, DataMeetingFormEventArgs e)
        {
            // This trace is written on both passes when the event arrives off the UI thread.
            LogInformation("I_dataMeetingForm_ExitMeetingRequestedEvent");
            if (InvokeRequired)
            {
                LogInformation("dataMeetingForm_ExitMeetingRequestedEvent Invoke");
                BeginInvoke(new EventHandler<DataMeetingFormEventArgs>(dataMeetingForm_ExitMeetingRequestedEvent),
                            new object[] { sender, e });
            }
            else
            {
                try
                {
                    // The request goes to the phone, which decides whether to send
                    // DM_MEETING_EXIT_BEGIN.
                    ExitMeetingRequested(e.MeetingId);
                }
                finally
                {
                    e.MeetingId = null;
                }
            }
            LogInformation("O_dataMeetingForm_ExitMeetingRequestedEvent");
        }

        /// <summary>
        /// ファイル保存された
        /// </summary>
        /// <param name="sender">ソース</param>
        /// <param name="e">イベントオブジェクト</param>
        private void dataMeetingForm_FileSavedEvent(object sender, DataMeetingFormFileSavedEventArgs e)
        {
            LogInformation("I_dataMeetingForm_FileSavedEvent" +
                                   " (FullName:" + e.FullName+ ")" +
                                   "(Directory:" + e.Directory + ")" + 
                                   "(FileName:" + e.FileName + ")");
            // There is no thread check here. SaveDataEnded only builds a message and hands it to
            // SentToSoftphone, which starts its own send thread.
            SaveDataEnded(sender, e);
            LogInformation("O_dataMeetingForm_FileSavedEvent");
        }

        /// <summary>
        /// ユーザーリスト要求
        /// </summary>
        /// <param name="sender">ソース</param>
        /// <param name="e">イベントオブジェクト</param>
        private void dataMeetingForm_UpdateUserListRequestedEvent(object sender, DataMeetingFormEventArgs e)
        {
            LogInformation("I_dataMeetingForm_UpdateUserListRequestedEvent");

            // Like the save event, this is forwarded without a thread check. The phone decides
            // what to do with the list request.
            UpdateUserListRequested(e.MeetingId);

            LogInformation("O_dataMeetingForm_UpdateUserListRequestedEvent");
        }

        /// <summary>
        /// DataMeetingのエラー通知
        /// </summary>
        /// <param name="sender">ソース</param>
        /// <param name="e">イベントオブジェクト</param>
        private void dataMeetingForm_DataMeetingErrorEvent(object sender, DataMeetingFormEventArgs e)
        {
            // The error code is logged before the thread check, so a re-posted event appears twice
            // in the trace.
            LogInformation("I_dataMeetingForm_DataMeetingErrorEvent" + 
                           " (e.ErrorCode" + string.Format("{0:X}", e.ErrorCode) + ")");

            if (InvokeRequired)
            {
                LogInformation("dataMeetingForm_DataMeetingErrorEvent Invoke");
                // The re-posted call passes this as sender instead of the original sender. The
                // handler only reads e.
                BeginInvoke(new EventHandler<DataMeetingFormEventArgs>(dataMeetingForm_DataMeetingErrorEvent), 
                            new object[]{ this, e });
            }
            else
            {
                try
                {
                    // Connect failures and aborts end only the meeting while it is running. In any
                    // other phase there is no meeting to leave, so the whole helper ends.
                    if (e.ErrorCode == (int)ErrorCode.MEMBER_GROUP_CONNECT_FAILED)
                    {
                        lock (lockObjectDataMeetingStatus)
                        {
                            // 会議開始のステータス中の場合のみエラー表示
                            if (this.dataMeetingClientStatus == DataMeetingClientStatus.StartingMeeting)
                            {
                                LogInformation("RTC_CONNECT_FAILED");
                                // エラーステータスを設定
                                SetDataMeetingClientErrorStatus(e.MeetingId);
                                // 会議終了ボタンの処理を開始する
                                if (this.dataMeetingForm != null)
                                {
                                    // The exit runs as a normal exit. Because the client is now
                                    // Error, PostprocessingDataMeetingClient later ends the
                                    // process if no server is running.
                                    this.dataMeetingForm.StartExitMeetingThread(false);
                                }
                            }
                            else
                            {
                                LogInformation("RTC_CONNECT_FAILED -> EndProcess");
                                // エラーステータスを設定
                                SetDataMeetingClientErrorStatus(e.MeetingId);
                                // Outside a running meeting, EndProcess sees the client Error just
                                // set, so it sends the abnormal notice before tearing down.
                                EndProcess();
                                return;
                            }
                        }
                    }
                    else if (e.ErrorCode == (int)ErrorCode.MEMBER_GROUP_CONNECT_ABORTED)
                    {
                        lock (lockObjectDataMeetingStatus)
                        {
                            // 会議開始のステータス中の場合のみエラー表示
                            if (this.dataMeetingClientStatus == DataMeetingClientStatus.StartingMeeting)
                            {
                                LogInformation("RTC_ABORT");
                                // エラーステータスを設定
                                SetDataMeetingClientErrorStatus(e.MeetingId);
                                // 異常終了
                                // 会議終了ボタンの処理を開始する
                                if (this.dataMeetingForm != null)
                                {
                                    this.dataMeetingForm.StartExitMeetingThread(false);
                                }
                            }
                            else
                            {
                                LogInformation("RTC_ABORT -> EndProcess");
                                // エラーステータスを設定
                                SetDataMeetingClientErrorStatus(e.MeetingId);
                                EndProcess();
                                return;
                            }

                        }
                    }
                    else if (e.ErrorCode == (int)ErrorCode.MEMBER_GROUP_DISCONNECT_ABORTED)
                    {
                        // A forced disconnect ends the process without setting an error status.
                        // EndProcess therefore sends no abnormal notice unless one side was
                        // already in Error.
                        LogInformation("EC_FORCED_EXIT");

                        // 終了処理
                        EndProcess();
                        return;
                    }
                }
                finally
                {
                    e.MeetingId = null;
                }
            }

            // Other error codes reach this line with no change to any status.
            LogInformation("O_dataMeetingForm_DataMeetingErrorEvent");
        }

        /// <summary>
        /// There is no thread check here. The tool-ended result is built and handed to
        /// SentToSoftphone straight away.
        /// </summary>
        private void dataMeetingForm_AllToolEnded(object sender, DataMeetingFormEventArgs e)
        {
            //全アクティブツール表示終了送信

            AllVisibleToolComponentEnded(e.Result, e.ErrorCode, e.MeetingId);
        }

        #region ファイル送信処理関連
        /// <summary>
        /// メンバー送信開始イベント
        /// </summary>
        /// <param name="e">引数を格納したFileTransferMemberSendEventArgs</param>
        private void dataMeetingForm_ToSphoneMemberSendStart(object sender, FileTransferMemberSendEventArgs e)
        {
            // Member send events become DM_TRANSPORT_DATA_BEGIN messages tagged with the
            // file-transfer tool id.
            TransportDataBegun(e);
        }

        /// <summary>
        /// メンバー送信完了イベント
        /// </summary>
        /// <param name="e"></param>
        private void dataMeetingForm_ToSphoneMemberSendEnd(object sender, FileTransferMemberSendEventArgs e)
        {
            TransportDataEnded(e);
        }

        /// <summary>
        /// 相手への送信開始した
        /// </summary>
        /// <param name="e">FileTransferSendEventArgsのインスタンス</param>
        private void dataMeetingForm_ToSphoneSendStart(object sender, FileTransferSendEventArgs e)
        {
            // Send events pass the event's partner address list on as it is given.
            SendFileBegun(e);
        }

        /// <summary>
        /// 相手への送信を完了した
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void dataMeetingForm_ToSphoneSendCompleted(object sender, FileTransferSendEventArgs e)
        {
            SendFileEnded(e);
        }
        
        /// <summary>
        /// 相手への送信を中止した
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void dataMeetingForm_ToSphoneSendCanceled(object sender, FileTransferSendEventArgs e)
        {
            SendFileCanceled(e);
        }

        /// <summary>
        /// 相手からの受信を開始した
        /// </summary>
        /// <param name="e">FileTransferReceiveEventArgsのインスタンス</param>
        private void dataMeetingForm_ToSphoneReceiveStart(object sender, FileTransferReceiveEventArgs e)
        {
            // Receive events wrap the single sender address in a one-element partner list.
            ReceiveFileBegun(e);
        }

        /// <summary>
        /// 相手からの受信を完了した
        /// </summary>
        /// <param name="e">FileTransferReceiveEventArgsのインスタンス</param>
        private void dataMeetingForm_ToSphoneReceiveCompleted(object sender, FileTransferReceiveEventArgs e)
        {
            ReceiveFileEnded(e);
        }

        /// <summary>
        /// 相手からの受信を中止した
        /// </summary>
        /// <param name="e">FileTransferReceiveEventArgsのインスタンス</param>
        private void dataMeetingForm_ToSphoneReceiveCanceled(object sender, FileTransferReceiveEventArgs e)
        {
            ReceiveFileCanceled(e);
        }
        #endregion ファイル送信処理関連

        #endregion DataMeetingFormからのイベント

        #region ソフトフォンプロセスの終了ハンドラ
        /// <summary>
        /// ソフトフォンプロセスの終了ハンドラ(スレッドと思われる)
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void softphoneProcess_Exited(object sender, EventArgs e)
        {
            // This is logged before the thread check. It is therefore written on the process-exit
            // thread as well as again after re-posting.
            LogError(MessageUtil.GetMessageString("2_1_9_0 Message_SoftphoneClose"));
            if (InvokeRequired)
            {
                //UIスレッド以外から呼ばれたのでBeginInvokeを使って処理する
                BeginInvoke(new EventHandler<EventArgs>(softphoneProcess_Exited), this, e);
                return;
            }

            // Everything below runs on the UI thread, after the re-post above.
            LogInformation("CloseSoftphoneConnector(softphoneProcess_Exited)");

            //ロック
            lock(lockObjectSoftphoneConnector)
            {
                LogInformation("Lock lockObject(softphoneProcess_Exited)");

                if (this.softphoneConnector != null)
                {
                    // The connector is closed before the meeting exit starts. Every later
                    // SentToSoftphone finds it null, so the exit notices to the phone are dropped.
                    this.softphoneConnector.CloseConnection();
                    this.softphoneConnector = null;
                }

                //アンロック
                LogInformation("Lock lockObject(softphoneProcess_Exited)");
            }

            lock (lockObjectDataMeetingStatus)
            {
                // DataMeeting会議フォームが存在する場合
                if (this.dataMeetingForm != null)
                {
                    // 会議終了ボタンの処理を開始する
                    this.dataMeetingForm.StartExitMeetingThread(true);
                }
                else
                {
                    // Without a form, EndProcess runs directly. It still tries the abnormal notice
                    // when one side is in Error, but with the connector already gone that send is
                    // dropped.
                    EndProcess();
                }
            }
        }
        #endregion ソフトフォンプロセスの終了ハンドラ
        #endregion イベントハンドラ

        #region ソフトフォンへのメソッド返しスレッド
        /// <summary>
        /// SentToSoftphone
        /// </summary>
        /// <param name="param">param</param>
        private void SentToSoftphoneThread(object param)
        {
            LogInformation("I_SentToSoftphoneThread");

            // The send runs under the connector lock so that EndProcess or softphoneProcess_Exited
            // cannot close and null the connector in the middle of a send. If the connector is
            // already gone, the data is dropped without any notice.
            lock (lockObjectSoftphoneConnector)
            {
                LogInformation("Lock lockObject(SentToSoftphoneThread)");

                if (this.softphoneConnector != null)
                {
                    try
                    {
                        // The cast throws if param is not a GuiCallbackData. The empty catch
                        // swallows that as well as any send failure, and leaves no log entry.
                        GuiCallbackData gcd = (GuiCallbackData)param;
                        this.softphoneConnector.SendCallbackData(gcd);
                    }
                    catch
                    {
                    }
                    // ソフトフォンが終了しているときは何もしない
                }

                LogInformation("Release lockObject(SentToSoftphoneThread)");
            }

            LogInformation("O_SentToSoftphoneThread");
        }

        /// <summary>
        /// ソフトフォンにメソッドを戻す
        /// </summary>
        /// <param name="gcd">gcd</param>
        private void SentToSoftphone(GuiCallbackData gcd)
        {
            // gcd is dereferenced here, outside the try. A null argument therefore throws to the
            // caller instead of being logged below.
            LogInformation("I_SentToSoftphone:" + gcd.MessageType);

            // Each callback is sent on its own thread. The caller, often the UI thread, therefore
            // never blocks on the pipe to the phone. Because every thread competes for the same
            // lock, the order in which callbacks reach the phone is not guaranteed to match the
            // order in which they were queued.
            try
            {
                //ロック
                lock (lockObjectSoftphoneConnector)
                {
                    LogInformation("Lock lockObject(SentToSoftphone)");

                    // The null check here is only a fast path. The thread repeats it under the
                    // lock, because the connector can be closed between this point and the moment
                    // the thread runs.
                    if (this.softphoneConnector != null)
                    {
                        LogInformation("SendCallbackData Start");

                        //ターゲットスレッド用オブジェクトの生成
                        ParameterizedThreadStart objThreadStart = new ParameterizedThreadStart(SentToSoftphoneThread);

                        //スレッドオブジェクトの生成
                        Thread objThread = new Thread(objThreadStart);

                        //バックグラウンドスレッドに設定する
                        objThread.IsBackground = true;

                        //スレッド名づけ
                        objThread.Name = "ToSoftphone";

                        //スレッドの起動
                        objThread.Start(gcd);

                        // The thread has only been started at this point. The actual send happens
                        // after this method has released the lock, once the new thread acquires
                        // it.
                        LogInformation("SendCallbackData End");
                    }
                    else
                    {
                        // Data queued after the connector has closed is logged and discarded. No
                        // error goes back to the caller.
                        LogInformation("Softphoneconnector already closed.");
                    }

                    //アンロック
                    LogInformation("Release lockObject(SentToSoftphone)");
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
            }
            finally
            {
                LogInformation("O_SentToSoftphone");
            }
        }
        #endregion ソフトフォンへのメソッド返しスレッド

        #region ソフトフォンへのコールバック
        /// <summary>
        /// GUI起動完了
        /// </summary>
        /// <param name="result">result</param>
        /// <param name="errorCode">errorCode</param>
        /// <param name="groupCommunicationModulePortNumber">groupCommunicationModulePortNumber</param>
        private void BeginGuiEnded(int result, int errorCode, int groupCommunicationModulePortNumber)
        {            
            LogDebug("I_BeginGuiEnded");

            GuiCallbackData gcd;

            // Every builder below has this shape: it fills a GuiCallbackData inside try, returns
            // without sending if filling throws, and otherwise hands the data to SentToSoftphone.
            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_GUI_BEGIN_END;
                gcd.Result = result;
                gcd.ErrorCode = errorCode;
                // The port is 0 on every failure reply and is the session manager's port on
                // success.
                gcd.GroupCommunicationModulePortNumber = groupCommunicationModulePortNumber;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_BeginGuiEnded");
        }

        /// <summary>
        /// 会議開催処理完了
        /// </summary>
        /// <param name="rtcData">rtcData</param>
        private void CreateMeetingEnded(RtcData rtcData)
        {
            LogDebug("I_CreateMeetingEnded");

            GuiCallbackData gcd;

            try
            {
                // If the reply has no result table, Result and ErrorCode are not set by this
                // method, and the GuiCallbackData keeps whatever it was constructed with.
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_CREATE_END;

                //取得したRtcDataから値をセットする。
                List<OneTimePassword> otpList = new List<OneTimePassword>();

                // The reply is a flat list of table objects, read in order. The first NG or
                // unknown result stops the scan. Any GID table or one-time keys that come after it
                // are then not read.
                foreach (object item in (object[])rtcData.Items)
                {
                    //RtcDataResultTable
                    if (item is RtcDataResultTable)
                    {
                        var rtcDataResultTable = (RtcDataResultTable)item;
                        // An OK result does not stop the scan, so a GID table and keys that follow
                        // it are still read.
                        if (rtcDataResultTable.Result == EXEC_STATUS_OK)
                        {
                            gcd.Result = RC_SH_SUCCESS;
                            gcd.ErrorCode = SoftphoneResult.COMMON_SUCCESS;
                        }
                        else if (rtcDataResultTable.Result == EXEC_STATUS_NG)
                        {
                            gcd.Result = RC_SH_FATAL;
                            gcd.ErrorCode = SoftphoneResult.CREATE_MEETING_NO_RESPONSE;
                            break;
                        }
                        else
                        {
                            gcd.Result = RC_SH_FATAL;
                            gcd.ErrorCode = SoftphoneResult.CREATE_MEETING_FAIL;
                            break;
                        }
                    }
                    //RtcDataGIDTable
                    else if (item is RtcDataGIDTable)
                    {
                        var rtcDataGIDTable = (RtcDataGIDTable)item;
                        // If the reply has more than one GID table, the last one read before any
                        // break is used.
                        gcd.Gid = rtcDataGIDTable.GID;
                    }
                    //RtcDataCommunicationKeyRegist
                    else if (item is RtcDataCommunicationKeyRegist)
                    {
                        var rtcDataCommunicationKeyRegist = (RtcDataCommunicationKeyRegist)item;
                        // Each key registration becomes one OneTimePassword that pairs a user id
                        // with its key.
                        OneTimePassword otp = new OneTimePassword();
                        otp.UserId = rtcDataCommunicationKeyRegist.USERID;
                        otp.Otp = rtcDataCommunicationKeyRegist.CommunicationKey;
                        otpList.Add(otp);
                    }

                }
                // OtpList stays unset when the reply carries no keys.
                if (otpList.Count != 0)
                {
                    gcd.OtpList = new OneTimePassword[otpList.Count];
                    otpList.CopyTo(gcd.OtpList);
                }

            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_CreateMeetingEnded");
        }

        /// <summary>
        /// ファイル送信準備完了
        /// </summary>
        /// <param name="result">result</param>
        /// <param name="errorCode">errorCode</param>
        /// <param name="gId">gId</param>
        private void PrepareSendFileEnded(int result, int errorCode, string gId)
        {
            LogDebug("I_PrepareSendFileEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                // The prepare reply carries only the result, the error code and the meeting id.
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_PREPARE_FILE_SEND_END;
                gcd.Result = result;
                gcd.ErrorCode = errorCode;
                gcd.Gid = gId;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_PrepareSendFileEnded");
        }

        /// <summary>
        /// ファイル送信開始
        /// </summary>
        /// <param name="e"></param>
        private void SendFileBegun(FileTransferSendEventArgs e)
        {
            LogDebug("I_SendFileBegun");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_FILE_SEND_BEGIN_END;
                gcd.Result = e.Result;
                gcd.ErrorCode = e.ErrorCode;
                gcd.Gid = e.MeetingId;
                gcd.CommandId = e.TransId;
                gcd.TransportPartnerUserIdList = e.Address;
                // The time is taken when the message is built on this thread, not when the
                // transfer event happened.
                gcd.Time = System.DateTime.Now;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_SendFileBegun");
        }

        /// <summary>
        /// ファイル送信完了
        /// </summary>
        /// <param name="e"></param>
        private void SendFileEnded(FileTransferSendEventArgs e)
        {
            LogDebug("I_SendFileEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_FILE_SEND_END;
                gcd.Result = e.Result;
                gcd.ErrorCode = e.ErrorCode;
                gcd.Gid = e.MeetingId;
                gcd.CommandId = e.TransId;
                gcd.TransportPartnerUserIdList = e.Address;
                // The completed-send message also carries the file paths from the event.
                gcd.FileList = e.FilePath;
                gcd.Time = System.DateTime.Now;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_SendFileEnded");
        }

        /// <summary>
        /// ファイル送信キャンセル
        /// </summary>
        /// <param name="e"></param>
        private void SendFileCanceled(FileTransferSendEventArgs e)
        {
            LogDebug("I_SendFileCanceled");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                // A cancel carries no file list. The same message type is also used for the
                // refusals in SendFile and StopSendFile.
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_FILE_SEND_STOP_END;
                gcd.Result = e.Result;
                gcd.ErrorCode = e.ErrorCode;
                gcd.Gid = e.MeetingId;
                gcd.CommandId = e.TransId;
                gcd.TransportPartnerUserIdList = e.Address;
                gcd.Time = System.DateTime.Now;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_SendFileCanceled");
        }

        /// <summary>
        /// ファイル受信開始
        /// </summary>
        /// <param name="e"></param>
        private void ReceiveFileBegun(FileTransferReceiveEventArgs e)
        {
            LogDebug("I_ReceiveFileBegun");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_FILE_RECEIVE_START_INFORM;
                gcd.Result = e.Result;
                gcd.ErrorCode = e.ErrorCode;
                gcd.Gid = e.MeetingId;
                gcd.CommandId = e.TransId;
                // The partner list always has exactly one entry, the sender's address.
                gcd.TransportPartnerUserIdList = new string[1];
                gcd.TransportPartnerUserIdList[0] = e.SenderAddr;
                gcd.Time = System.DateTime.Now;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_ReceiveFileBegun");
        }

        /// <summary>
        /// ファイル受信完了
        /// </summary>
        /// <param name="e"></param>
        private void ReceiveFileEnded(FileTransferReceiveEventArgs e)
        {
            LogDebug("I_ReceiveFileEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_FILE_RECEIVE_END_INFORM;
                gcd.Result = e.Result;
                gcd.ErrorCode = e.ErrorCode;
                gcd.Gid = e.MeetingId;
                gcd.CommandId = e.TransId;
                gcd.TransportPartnerUserIdList = new string[1];
                gcd.TransportPartnerUserIdList[0] = e.SenderAddr;
                // The completed-receive message carries the received file paths.
                gcd.FileList = e.FilePath;
                gcd.Time = System.DateTime.Now;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_ReceiveFileEnded");
        }

        /// <summary>
        /// ファイル受信キャンセル
        /// </summary>
        /// <param name="e"></param>
        private void ReceiveFileCanceled(FileTransferReceiveEventArgs e)
        {
            LogDebug("I_ReceiveFileCanceled");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_FILE_RECEIVE_CANCEL_INFORM;
                gcd.Result = e.Result;
                gcd.ErrorCode = e.ErrorCode;
                gcd.Gid = e.MeetingId;
                gcd.CommandId = e.TransId;
                gcd.TransportPartnerUserIdList = new string[1];
                gcd.TransportPartnerUserIdList[0] = e.SenderAddr;
                // The cancel type is passed through. Unlike the other receive messages, no time is
                // set.
                gcd.CancelType = e.CancelType;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_ReceiveFileCanceled");
        }

        /// <summary>
        /// メンバー送信開始
        /// </summary>
        /// <param name="e"></param>
        private void TransportDataBegun(FileTransferMemberSendEventArgs e)
        {
            LogDebug("I_TransportDataBegun");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_TRANSPORT_DATA_BEGIN;
                gcd.Result = e.Result;
                gcd.ErrorCode = e.ErrorCode;
                gcd.Gid = e.MeetingId;
                // The sender address fills both UserId and SendUserId.
                gcd.UserId = e.SenderAddr;
                gcd.TransportDataInfo = new TransportDataInformation();
                gcd.TransportDataInfo.SendUserId = e.SenderAddr;
                // If TransId is negative, the unchecked cast wraps it. For example, -1 becomes
                // 4294967295.
                gcd.TransportDataInfo.TransportId = (uint)e.TransId;
                gcd.TransportDataInfo.ToolComponentId = SoftphoneConnector.SoftphoneConnector.DM_TOOL_FILE_TRANSFER;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_TransportDataBegun");
        }

        /// <summary>
        /// メンバー送信完了
        /// </summary>
        /// <param name="e"></param>
        private void TransportDataEnded(FileTransferMemberSendEventArgs e)
        {
            LogDebug("I_TransportDataEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_TRANSPORT_DATA_END;
                gcd.Result = e.Result;
                gcd.ErrorCode = e.ErrorCode;
                gcd.Gid = e.MeetingId;
                gcd.UserId = e.SenderAddr;
                gcd.TransportDataInfo = new TransportDataInformation();
                gcd.TransportDataInfo.SendUserId = e.SenderAddr;
                gcd.TransportDataInfo.TransportId = (uint)e.TransId;
                gcd.TransportDataInfo.ToolComponentId = SoftphoneConnector.SoftphoneConnector.DM_TOOL_FILE_TRANSFER;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_TransportDataEnded");
        }

        /// <summary>
        /// 会議開始処理終了通知
        /// </summary>
        /// <param name="result">result</param>
        /// <param name="errorCode">errorCode</param>
        /// <param name="gId">一意に決定された値</param>
        private void BeginMeetingEnded(int result, int errorCode, string gId)
        {
            LogDebug("I_BeginMeetingEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                // This is the join reply, also used for failures inside BeginMeeting and for the
                // began event in DataMeeting mode.
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_JOIN_BEGIN_END;
                gcd.Result = result;
                gcd.ErrorCode = errorCode;
                gcd.Gid = gId;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_BeginMeetingEnded");
        }

        /// <summary>
        /// GUI操作処理完了通知
        /// </summary>
        /// <param name="result">result</param>
        /// <param name="errorCode">errorCode</param>
        /// <param name="toolComponentStatus">ツールコンポーネントのリスト</param>
        private void ChangeGuiStatusEnded(int result, int errorCode, string gId, ToolComponentStatus[] toolComponentStatus)
        {
            LogDebug("I_ChangeGuiStatusEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_GUI_LEVEL_CHANGE_END;
                gcd.Result = result;
                gcd.ErrorCode = errorCode;
                gcd.Gid = gId;
                // A null list, used on every error path, is passed on unchanged.
                gcd.ToolComponentStatusList = toolComponentStatus;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_ChangeGuiStatusEnded");
        }

        /// <summary>
        /// ユーザー追加
        /// </summary>
        /// <param name="rtcData">成功 ユーザーを追加：  Header、ResultTable、GIDTable、EventHeader、UserTable、CommunucationKeyRegistory、EventHeader、UserTable、CommunucationKeyRegistory・・・
        ///                      失敗 ユーザーを追加：  Header、ResultTable</param>
        private void AddUserEnded(RtcData rtcData)
        {
            LogDebug("I_AddUserEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_ADD_USER_END;

                List<OneTimePassword> otpList = new List<OneTimePassword>();

                // Unlike creation, this scan continues after a failure result. A later result
                // table overwrites an earlier one.
                foreach (object item in (object[])rtcData.Items)
                {
                    //RtcDataResultTable
                    if (item is RtcDataResultTable)
                    {
                        var rtcDataResultTable = (RtcDataResultTable)item;
                        if (rtcDataResultTable.Result == EXEC_STATUS_OK)
                        {
                            gcd.Result = RC_SH_SUCCESS;
                            gcd.ErrorCode = SoftphoneResult.COMMON_SUCCESS;
                        }
                        else if (rtcDataResultTable.Result == EXEC_STATUS_NG)
                        {
                            gcd.Result = RC_SH_FATAL;
                            // An NG result becomes ADD_USER_NO_RESPONSE, and any other non-OK text
                            // becomes ADD_USER_FAIL. For example, a reply with an OK table
                            // followed by an NG table ends as RC_SH_FATAL with
                            // ADD_USER_NO_RESPONSE.
                            gcd.ErrorCode = SoftphoneResult.ADD_USER_NO_RESPONSE;
                        }
                        else
                        {
                            gcd.Result = RC_SH_FATAL;
                            gcd.ErrorCode = SoftphoneResult.ADD_USER_FAIL;
                        }
                    }
                    //RtcDataGIDTable
                    else if (item is RtcDataGIDTable)
                    {
                        var rtcDataGIDTable = (RtcDataGIDTable)item;
                        gcd.Gid = rtcDataGIDTable.GID;
                    }
                    //RtcDataCommunicationKeyRegist
                    else if (item is RtcDataCommunicationKeyRegist)
                    {
                        var rtcDataCommunicationKeyRegist = (RtcDataCommunicationKeyRegist)item;
                        OneTimePassword otp = new OneTimePassword();
                        otp.UserId = rtcDataCommunicationKeyRegist.USERID;
                        otp.Otp = rtcDataCommunicationKeyRegist.CommunicationKey;
                        otpList.Add(otp);
                    }
                }
                if (otpList.Count != 0)
                {
                    gcd.OtpList = new OneTimePassword[otpList.Count];
                    otpList.CopyTo(gcd.OtpList);
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_AddUserEnded");
        }

        /// <summary>
        /// ユーザー削除
        /// </summary>
        /// <param name="rtcData">rtcData</param>
        private void DeleteUserEnded(RtcData rtcData)
        {
            LogDebug("I_DeleteUserEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_DEL_USER_END;

                List<OneTimePassword> otpList = new List<OneTimePassword>();

                // The same scan as for add: a later result table overwrites an earlier one, and
                // the last GID table wins.
                foreach (object item in (object[])rtcData.Items)
                {
                    //RtcDataResultTable
                    if (item is RtcDataResultTable)
                    {
                        var rtcDataResultTable = (RtcDataResultTable)item;
                        if (rtcDataResultTable.Result == EXEC_STATUS_OK)
                        {
                            gcd.Result = RC_SH_SUCCESS;
                            gcd.ErrorCode = SoftphoneResult.COMMON_SUCCESS;
                        }
                        else if (rtcDataResultTable.Result == EXEC_STATUS_NG)
                        {
                            gcd.Result = RC_SH_FATAL;
                            gcd.ErrorCode = SoftphoneResult.DEL_USER_NO_RESPONSE;
                        }
                        else
                        {
                            gcd.Result = RC_SH_FATAL;
                            gcd.ErrorCode = SoftphoneResult.DEL_USER_FAIL;
                        }
                    }
                    //RtcDataGIDTable
                    else if (item is RtcDataGIDTable)
                    {
                        var rtcDataGIDTable = (RtcDataGIDTable)item;
                        gcd.Gid = rtcDataGIDTable.GID;
                    }
                    //RtcDataCommunicationKeyRegist
                    else if (item is RtcDataCommunicationKeyRegist)
                    {
                        var rtcDataCommunicationKeyRegist = (RtcDataCommunicationKeyRegist)item;
                        OneTimePassword otp = new OneTimePassword();
                        otp.UserId = rtcDataCommunicationKeyRegist.USERID;
                        otp.Otp = rtcDataCommunicationKeyRegist.CommunicationKey;
                        otpList.Add(otp);
                    }
                }

                if (otpList.Count != 0)
                {
                    gcd.OtpList = new OneTimePassword[otpList.Count];
                    otpList.CopyTo(gcd.OtpList);
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_DeleteUserEnded");
        }

        /// <summary>
        /// GUI操作処理完了通知
        /// </summary>
        /// <param name="result">result</param>
        /// <param name="errorCode">errorCode</param>
        /// <param name="operateGuiInfo">OperateGuiInformationインスタンス</param>
        /// <param name="operateGuiType">operateGuiType</param>
        /// <param name="gId">一意に決定する文字列</param>
        private void OperateGuiEnded(int result, int errorCode, OperateGuiInformation operateGuiInfo, int operateGuiType, string gId)
        {
            LogDebug("I_OperateGuiEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_GUI_OPERATE_END;
                gcd.Result = result;
                gcd.ErrorCode = errorCode;
                // The caller passes the phone's OperateId here, or 0 on every error path.
                gcd.OperateGuiId = operateGuiType;
                gcd.OperateGuiInfo = operateGuiInfo;
                gcd.Gid = gId;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_OperateGuiEnded");
        }

        /// <summary>
        /// 会議終了
        /// </summary>
        /// <param name="rtcData">rtcData</param>
        private void EndMeetingEnded(RtcData rtcData)
        {
            LogDebug("I_EndMeetingEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_CLOSE_END_END;

                // Any result other than OK is reported as END_MEETING_NO_RESPONSE.
                foreach (object item in (object[])rtcData.Items)
                {
                    //RtcDataResultTable
                    if (item is RtcDataResultTable)
                    {
                        var rtcDataResultTable = (RtcDataResultTable)item;
                        if (rtcDataResultTable.Result == EXEC_STATUS_OK)
                        {
                            gcd.Result = RC_SH_SUCCESS;
                            gcd.ErrorCode = SoftphoneResult.COMMON_SUCCESS;
                        }
                        else
                        {
                            gcd.Result = RC_SH_FATAL;
                            gcd.ErrorCode = SoftphoneResult.END_MEETING_NO_RESPONSE;
                        }
                    }
                    //RtcDataGIDTable
                    else if (item is RtcDataGIDTable)
                    {
                        var rtcDataGIDTable = (RtcDataGIDTable)item;
                        // The last GID table in the reply sets the meeting id in the message.
                        gcd.Gid = rtcDataGIDTable.GID;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                // A build failure returns early, so the end check below does not start either.
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_EndMeetingEnded");

            // After the end result is queued, the process exits if the client side is also idle.
            EndProcessForEndMeeting();
        }

        /// <summary>
        /// 会議終了要求開始
        /// </summary>
        /// <param name="result">result</param>
        /// <param name="errorCode">errorCode</param>
        /// <param name="gId">gId</param>
        private void EndMeetingBegun(int result, int errorCode, string gId)
        {
            LogDebug("I_EndMeetingBegun");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                // The began message carries the meeting id that the phone sent with its close
                // request.
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_CLOSE_BEGIN_END;
                gcd.Result = result;
                gcd.ErrorCode = errorCode;
                gcd.Gid = gId;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_EndMeetingBegun");
        }

        /// <summary>
        /// 会議終了要求開始イベント
        /// </summary>
        /// <param name="sender">EventArgs</param>
        /// <param name="e">イベントオブジェクト</param>
        private void EndMeetingBegunEvent(object sender, GuiCallbackEventArgs e)
        {
            EndMeetingBegun(e.Result, e.ErrorCode, e.MeetingId);
        }

        /// <summary>
        /// GUI終了処理完了通知
        /// </summary>
        /// <param name="result">result</param>
        /// <param name="errorCode">errorCode</param>
        private void EndGuiEnded(int result, int errorCode)
        {
            LogDebug("I_EndGuiEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_GUI_CLOSE_END_END;
                gcd.Result = result;
                // The GUI close reply carries no meeting id.
                gcd.ErrorCode = errorCode;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_EndGuiEnded");
        }

        /// <summary>
        /// 参加者ログイン連絡
        /// </summary>
        /// <param name="gId">会議ID</param>
        /// <param name="userId">ユーザーID</param>
        private void UserLogined(string gId, string userId)
        {
            LogDebug("I_UserLogined");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_USER_LOGIN;
                gcd.Gid = gId;
                // userId here is the parameter, meaning the participant who logged in, not this
                // process's own user id field.
                gcd.UserId = userId;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_UserLogined");
        }

        /// <summary>
        /// 参加者ログアウト連絡
        /// </summary>
        /// <param name="gId">会議のID</param>
        /// <param name="userId">ユーザーのID</param>
        private void UserLogouted(string gId, string userId)
        {
            LogDebug("I_UserLogouted");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_USER_LOGOUT;
                gcd.Gid = gId;
                gcd.UserId = userId; 
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_UserLogouted");
        }

        /// <summary>
        /// 会議終了通知
        /// </summary>
        /// <param name="e">DataMeetingExitBegunEventArgs</param>
        private void ExitMeetingBegun(DataMeetingExitBegunEventArgs e)
        {
            LogDebug("I_ExitMeetingBegun");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_EXIT_BEGIN_INFORM;
                gcd.Gid = e.MeetingId;
                // The began notice tells the phone whether the meeting has data still being saved.
                gcd.HasSavingData = e.HasSaveData;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_ExitMeetingBegun");
        }

        /// <summary>
        /// 会議が終了した
        /// </summary>
        /// <param name="e">DataMeetingFormEventArgs</param>
        private void ExitMeetingEnded(DataMeetingFormEventArgs e)
        {
            LogDebug("I_ExitMeetingEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_EXIT_END_INFORM;
                gcd.Gid = e.MeetingId;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            // After the exit notice is queued, the both-idle check starts on its own thread.
            SentToSoftphone(gcd);

            LogDebug("O_ExitMeetingEnded");

            // 終了処理
            EndProcessForEndMeeting();
        }

        /// <summary>
        /// ユーザーリストから会議終了を要求された
        /// </summary>
        /// <param name="gId">gId</param>
        private void ExitMeetingRequested(string gId)
        {
            LogDebug("I_ExitMeetingRequested");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_EXIT_INFORM;
                gcd.Gid = gId;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            // Unlike the other builders, this one tests the connector and sends while holding the
            // connector lock. SentToSoftphone takes the same lock again, which Monitor allows on
            // the same thread.
            LogInformation("Request ExitMeeting");
            //ロック
            lock (lockObjectSoftphoneConnector)
            {
                LogInformation("Lock lockObject(ExitMeetingRequested)");

                if (this.softphoneConnector != null)
                {
                    SentToSoftphone(gcd);
                }
                else
                {
                    // With the connector gone there is no phone left to ask about ending the
                    // meeting, so the process ends instead.
                    EndProcess();
                }
                LogInformation("Release lockObject(ExitMeetingRequested)");
            }

            LogDebug("O_ExitMeetingRequested");
        }

        /// <summary>
        /// 蓄積終了通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveDataEnded(object sender, DataMeetingFormFileSavedEventArgs e)
        {
            LogDebug("I_SaveDataEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.Gid = e.MeetingId;
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_GUI_SAVE_DATA_INFORM;
                // A save is always reported as successful. Failures do not come through this path.
                gcd.Result = RC_SH_SUCCESS;
                gcd.ErrorCode = SoftphoneResult.COMMON_SUCCESS;
                // The tool type is chosen by the control that raised the save. Only file transfer
                // adds a partner and a transfer id.
                if (sender is ChatControl)
                {
                    gcd.ToolComponentType = SoftphoneConnector.SoftphoneConnector.DM_TOOL_CHAT;
                }
                else if (sender is FileTransferControl)
                {
                    gcd.ToolComponentType = SoftphoneConnector.SoftphoneConnector.DM_TOOL_FILE_TRANSFER;
                    // The file transfer save reports exactly one partner, the user taken from the
                    // event args.
                    gcd.TransportPartnerUserIdList =new string[1]; 
                    gcd.TransportPartnerUserIdList[0] = e.UserId;
                    gcd.CommandId = e.TransId;
                }
                else if (sender is WhiteboardControl)
                {
                    gcd.ToolComponentType = SoftphoneConnector.SoftphoneConnector.DM_TOOL_WHITEBOARD;
                }
                else
                {
                    // Any other sender type is reported as DM_TOOL_UNKOWN, with no partner or
                    // transfer id.
                    gcd.ToolComponentType = SoftphoneConnector.SoftphoneConnector.DM_TOOL_UNKOWN;
                }

                gcd.FileList = new string[1];
                // Exactly one file, the full path from the event, is reported for each save.
                gcd.FileList[0] = e.FullName;
                gcd.Time = System.DateTime.Now;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_SaveDataEnded");
        }

        /// <summary>
        /// ユーザーリストからユーザー一覧の更新が要求された
        /// </summary>
        /// <param name="gId">gId</param>
        private void UpdateUserListRequested(string gId)
        {
            LogDebug("I_UpdateUserListRequested");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_LIST_INFORM;
                // The list request carries only the meeting id.
                gcd.Gid = gId;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_UpdateUserListRequested");
        }

        /// <summary>
        /// ユーザに異常終了を知らせる
        /// </summary>
        /// <param name="gId">gId</param>
        /// <param name="errorStatus">errorStatus</param>
        private void AbnormalMeetingStatus(string gId, int errorStatus)
        {
            LogDebug("I_AbnormalMeetingStatus");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_MEETING_ABNORMALY_INFROM;
                gcd.Gid = gId;
                // The status value is passed through as given. EndProcess passes
                // AbnormalyStatus.ERROR_EXIT.
                gcd.AbnormalyStatus = errorStatus;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_AbnormalMeetingStatus");
        }

        /// <summary>
        /// 全アクティブツール表示終了
        /// </summary>
        /// <param name="result">result</param>
        /// <param name="errorCode">errorCode</param>
        private void AllVisibleToolComponentEnded(int result, int errorCode, string gId)
        {
            LogDebug("I_AllVisibleToolComponentEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_GUI_OPERATE_ALL_VISIBLE_TOOL_COMPONENT_END;
                gcd.Result = result;
                gcd.ErrorCode = errorCode;
                // The tool-ended reply passes the form's result, error code and meeting id
                // straight through.
                gcd.Gid = gId;
            }
            catch (Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_AllVisibleToolComponentEnded");
        }

        /// <summary>
        /// ユーザー一覧情報取得終了通知
        /// </summary>
        /// <param name="result">result</param>
        /// <param name="errorCode">errorCode</param>
        /// <param name="gId">一意決め込まれる文字列</param>
        /// <param name="userList">会議のユーザーのリスト</param>
        private void GetUserListEnded(int result, int errorCode, string gId, UserList userList)
        {
            LogDebug("I_GetUserListEnded");

            GuiCallbackData gcd;

            try
            {
                gcd = new GuiCallbackData();
                gcd.MessageType = SoftphoneConnector.SoftphoneConnector.DM_GUI_OPERATE_USER_INFORMATION_END;
                gcd.Result = result;
                gcd.ErrorCode = errorCode;
                gcd.Gid = gId;
                List<TelephoneUserInformation> tmpUserList = new List<TelephoneUserInformation>();
                // Members are reported in list order. An empty member list yields an empty array,
                // not null.
                foreach (UserInfo tmpUserInfo in userList.UserInfoList)
                {
                    TelephoneUserInformation userInfo = new TelephoneUserInformation();
                    userInfo.TelephoneNumber = tmpUserInfo.Id;
                    userInfo.UserName = tmpUserInfo.Name;
                    userInfo.IpAddress = tmpUserInfo.IpAddress;
                    userInfo.Status = new SoftphoneConnector.UserStatus();
                    userInfo.Status.EnableDataMeeting = tmpUserInfo.Status.EnableDataMeeting;
                    userInfo.Status.UsingDataMeeting = tmpUserInfo.Status.UsingDataMeeting;
                    // Speaking status is mapped back to the phone's numbering: 1 for speaking, 3
                    // for waiting, 2 for not waiting.
                    userInfo.Status.SpeekingStatus = TranslateUserStatus(tmpUserInfo.Status.SpeekingStatus);
                    userInfo.Status.IsMeetingMaster = tmpUserInfo.Status.IsMeetingMaster;
                    tmpUserList.Add(userInfo);
                }

                // The array is built from a copy of each member, so later changes to userList do
                // not alter the message that has already been built.
                gcd.UserList = tmpUserList.ToArray();
            }
            catch(Exception ex)
            {
                LogUtil.ExceptionLogError(this.log, ex);
                return;
            }
            SentToSoftphone(gcd);

            LogDebug("O_GetUserListEnded");
        }
        #endregion ソフトフォンへのコールバック

        #endregion privateメソッド

        #region Windowsフォーム デザイナで生成されたコード
        /// <summary>
        /// MainForm用のデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region メソッド

        /// <summary>
        /// 使用されているリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null if the designer added components. base.Dispose runs in
            // every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.SuspendLayout();
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Text = "SoftPhone";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion Windowsフォーム デザイナで生成されたコード
    }
}
