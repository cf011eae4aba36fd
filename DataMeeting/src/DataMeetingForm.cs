/*
 * Hosts a data meeting window that lays out video, whiteboard, chat and file transfer controls,
 * logs each selected tool's client into the meeting server, and re-raises tool and lifecycle
 * events to the softphone host with the meeting id attached. BeginMeeting counts pending client
 * boots in bootPending, and the callback that brings the count to zero marks the meeting started
 * on the UI thread and raises BeginMeetingEndedEvent. Client errors map to an ErrorCode chosen by
 * whether the meeting has started, and they are reported at most once and not while exiting. Exit
 * runs on a background thread: it saves chat and whiteboard data through Invoke unless the exit is
 * abnormal or saving was canceled, stops the booted clients, then sets canClose so the close box
 * stops being turned into an exit request. Window bounds and splitter ratios are read from
 * settings when the form is built and loaded, and written back when it closes.
 */
namespace CALTETIX.Softphone.DataMeeting
{
    /// <summary>
    /// Handler signature for form events, carrying DataMeetingFormEventArgs.
    /// </summary>
    public delegate void DataMeetingFormEventHandler(object sender, DataMeetingFormEventArgs e);
}

namespace CALTETIX.Softphone.DataMeeting
{
    using System;
    using System.Drawing;
    using System.Net;
    using System.Threading;
    using System.Windows.Forms;
    using CALTETIX.Rtc.RtcApSdk;
    using CALTETIX.Rtc.RtcFoundationNet;
    using CALTETIX.Rtc.RtcLoggingNet;
    using CALTETIX.Softphone.DataMeeting.Chat;
    using CALTETIX.Softphone.DataMeeting.Common;
    using CALTETIX.Softphone.DataMeeting.FileTransfer;
    using CALTETIX.Softphone.DataMeeting.SoftphoneConnector;
    using CALTETIX.Softphone.DataMeeting.Video;
    using CALTETIX.Softphone.DataMeeting.Whiteboard;

    /// <summary>
    /// DataMeetingForm のエラー通知コード（DataMeetingErrorEvent の ErrorCode）
    /// </summary>
    public enum ErrorCode : int
    {
        /// <summary>会議への接続（ログイン）失敗</summary>
        MEMBER_GROUP_CONNECT_FAILED = unchecked((int)0x72003201),
        /// <summary>会議中の接続断</summary>
        MEMBER_GROUP_CONNECT_ABORTED = unchecked((int)0x72003202),
        /// <summary>会議からの強制離脱（会議終了）</summary>
        MEMBER_GROUP_DISCONNECT_ABORTED = unchecked((int)0x72003203),
    }

    /// <summary>
    /// データ会議画面。ビデオ、ホワイトボード、チャット、ファイル転送の各ツールを並べ、各ツールの
    /// クライアントを会議（セッションマネージャ）にログインさせる。
    /// </summary>
    public class DataMeetingForm : Form
    {
        private const string LOG_FILE_NAME = "DataMeeting";

        /// <summary>
        /// Raised only by the boot callback that brings bootPending to zero, with a success result.
        /// </summary>
        public event EventHandler<DataMeetingFormEventArgs> BeginMeetingEndedEvent;
        public event EventHandler<DataMeetingFormEventArgs> ExitMeetingEvent;
        public event EventHandler<DataMeetingExitBegunEventArgs> ExitMeetingBegunEvent;
        public event EventHandler<DataMeetingFormEventArgs> ExitMeetingEndedEvent;
        /// <summary>
        /// Raised by the end-meeting menu item, while ExitMeetingEvent comes from the exit menu
        /// item and from the window close box.
        /// </summary>
        public event EventHandler<DataMeetingFormEventArgs> ExitMeetingRequestedEvent;
        public event EventHandler<DataMeetingFormFileSavedEventArgs> FileSavedEvent;
        public event EventHandler<DataMeetingFormEventArgs> UpdateUserListRequestedEvent;
        public event EventHandler<DataMeetingFormEventArgs> DataMeetingErrorEvent;
        /// <summary>
        /// Raised when the view menu leaves no tool visible, after the form has been hidden.
        /// </summary>
        public event EventHandler<DataMeetingFormEventArgs> AllToolEnded;
        /// <summary>
        /// The ToSphone events relay fileTransferControl events with the current meeting id; the
        /// member send events keep the transfer id as long, and the others narrow it to int.
        /// </summary>
        public event EventHandler<FileTransferMemberSendEventArgs> ToSphoneMemberSendStart;
        public event EventHandler<FileTransferMemberSendEventArgs> ToSphoneMemberSendEnd;
        public event EventHandler<FileTransferSendEventArgs> ToSphoneSendStart;
        public event EventHandler<FileTransferSendEventArgs> ToSphoneSendCompleted;
        public event EventHandler<FileTransferSendEventArgs> ToSphoneSendCanceled;
        public event EventHandler<FileTransferReceiveEventArgs> ToSphoneReceiveStart;
        public event EventHandler<FileTransferReceiveEventArgs> ToSphoneReceiveCompleted;
        public event EventHandler<FileTransferReceiveEventArgs> ToSphoneReceiveCanceled;

        private LoggingNet log;
        private MenuStrip menuStrip;
        private SplitContainerExt splitContainerMain;
        private SplitContainerExt splitContainerRight;
        private VideoControl videoControl;
        private WhiteboardControl whiteboardControl;
        private ChatControl chatControl;
        private FileTransferControl fileTransferControl;
        private WhiteboardMenu whiteboardMenu;
        private ToolStripMenuItem viewAttendees;
        private ToolStripMenuItem viewChat;
        private ToolStripMenuItem viewWhiteboard;

        /// <summary>
        /// Set by BeginMeeting; the event lambdas read this field when they fire, so they carry the
        /// id assigned after construction.
        /// </summary>
        private string meetingId = string.Empty;
        private string userId = string.Empty;
        private UserList userList;
        private uint toolList;
        /// <summary>
        /// Number of boot callbacks still awaited, plus one that BeginMeeting holds until every
        /// client has been started.
        /// </summary>
        private int bootPending;
        /// <summary>
        /// Set on the UI thread once all boots arrive; client_Error uses it to tell a failed login
        /// from a dropped meeting.
        /// </summary>
        private bool meetingStarted;
        /// <summary>
        /// Limits DataMeetingErrorEvent to the first error.
        /// </summary>
        private bool errorNotified;
        /// <summary>
        /// Set by StartExitMeetingThread; it blocks a second exit and silences error reports raised
        /// during shutdown.
        /// </summary>
        private bool exiting;
        /// <summary>
        /// Read inside the exit thread's Invoke, so it only skips saving if CancelSaveData runs
        /// before that point.
        /// </summary>
        private bool cancelSaving;
        /// <summary>
        /// False until the exit thread has stopped the clients; until then WndProc turns the close
        /// box into an exit request.
        /// </summary>
        private bool canClose;

        public DataMeetingForm(TraceLogInformation traceLogInformation)
        {
            this.log = LogUtil.CreateGuiLogInstance(LOG_FILE_NAME);
            this.log.SetfunctionName("DataMeeting");
            this.log.SetfileName("DataMeetingForm.cs");
            InitializeComponent();
        }

        #region 画面構成
        /// <summary>
        /// Builds the menus, the split layout and the window geometry, then wires tool events to
        /// the form's events.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.splitContainerMain = new SplitContainerExt();
            this.splitContainerRight = new SplitContainerExt();
            this.videoControl = new VideoControl();
            this.whiteboardControl = new WhiteboardControl();
            this.chatControl = new ChatControl();
            this.fileTransferControl = new FileTransferControl();
            this.whiteboardMenu = new WhiteboardMenu();

            this.menuStrip.Items.Add(Menu(DataMeetingMessageKey.MENU_FILE,
                Menu(DataMeetingMessageKey.MENU_FILE_FILETRANSFER, delegate { SendFile(null, null, Cursor.Position); }),
                Menu(DataMeetingMessageKey.MENU_FILE_ENDMEETING, delegate { Raise(ExitMeetingRequestedEvent, new DataMeetingFormEventArgs(0, 0, this.meetingId)); }),
                Menu(DataMeetingMessageKey.MENU_FILE_EXITMEETING, delegate { Raise(ExitMeetingEvent, new DataMeetingFormEventArgs(0, 0, this.meetingId)); })));
            this.menuStrip.Items.Add(Menu(DataMeetingMessageKey.MENU_EDIT,
                Menu(DataMeetingMessageKey.MENU_EDIT_COPY, delegate { ActiveEdit().Copy(); }),
                Menu(DataMeetingMessageKey.MENU_EDIT_CUT, delegate { ActiveEdit().Cut(); }),
                Menu(DataMeetingMessageKey.MENU_EDIT_PASTE, delegate { ActiveEdit().Paste(); }),
                Menu(DataMeetingMessageKey.MENU_EDIT_DELETE, delegate { ActiveEdit().Delete(); })));
            this.viewAttendees = ViewMenu(DataMeetingMessageKey.MENU_VIEW_ATTENDEES);
            this.viewChat = ViewMenu(DataMeetingMessageKey.MENU_VIEW_CHAT);
            this.viewWhiteboard = ViewMenu(DataMeetingMessageKey.MENU_VIEW_WHITEBOARD);
            this.menuStrip.Items.Add(Menu(DataMeetingMessageKey.MENU_VIEW, this.viewAttendees, this.viewChat, this.viewWhiteboard));
            this.menuStrip.Items.Add(Menu(DataMeetingMessageKey.MENU_ATTENDEES,
                Menu(DataMeetingMessageKey.MENU_ATTENDEES_UPDATEATTENDEELIST, delegate { Raise(UpdateUserListRequestedEvent, new DataMeetingFormEventArgs(0, 0, this.meetingId)); }),
                Menu(DataMeetingMessageKey.MENU_ATTENDEES_SENDSTOP, delegate { this.videoControl.StopSend(); }),
                Menu(DataMeetingMessageKey.MENU_ATTENDEES_SENDRECEIVESTOP, delegate { this.videoControl.StopSendReceive(); })));
            this.whiteboardMenu.Text = MessageUtil.GetMessageString(DataMeetingMessageKey.MENU_WHITEBOARD);
            this.menuStrip.Items.Add(this.whiteboardMenu);
            this.menuStrip.Items.Add(Menu(DataMeetingMessageKey.MENU_CHAT,
                Menu(DataMeetingMessageKey.MENU_CHAT_SAVE, delegate { this.chatControl.SaveImmediately(); }),
                Menu(DataMeetingMessageKey.MENU_CHAT_SEND, delegate { this.chatControl.SendChatText(); }),
                Menu(DataMeetingMessageKey.MENU_CHAT_WHISPER, delegate { this.chatControl.WhisperDiaplayChange(!this.chatControl.IsWhisperDisplayed); })));

            // 左：ビデオ、右上：ホワイトボード、右下：チャット
            this.splitContainerMain.Dock = DockStyle.Fill;
            this.splitContainerMain.Orientation = Orientation.Vertical;
            this.splitContainerMain.BitmapButton1Up = Properties.Resources.B_Close1_U;
            this.splitContainerMain.BitmapButton1Down = Properties.Resources.B_Close1_D;
            this.splitContainerMain.BitmapButton1Over = Properties.Resources.B_Close1_O;
            this.splitContainerMain.BitmapButton1Hide = Properties.Resources.B_Close1_R;
            this.splitContainerMain.BitmapButton2Up = Properties.Resources.B_Open1_U;
            this.splitContainerMain.BitmapButton2Down = Properties.Resources.B_Open1_D;
            this.splitContainerMain.BitmapButton2Over = Properties.Resources.B_Open1_O;
            this.splitContainerMain.BitmapButton2Hide = Properties.Resources.B_Open1_R;
            this.splitContainerMain.CreateButtons();
            this.splitContainerRight.Dock = DockStyle.Fill;
            this.splitContainerRight.Orientation = Orientation.Horizontal;
            this.splitContainerRight.BitmapButton1Up = Properties.Resources.B_Close2_U;
            this.splitContainerRight.BitmapButton1Down = Properties.Resources.B_Close2_D;
            this.splitContainerRight.BitmapButton1Over = Properties.Resources.B_Close2_O;
            this.splitContainerRight.BitmapButton1Hide = Properties.Resources.B_Close2_R;
            this.splitContainerRight.BitmapButton2Up = Properties.Resources.B_Open2_U;
            this.splitContainerRight.BitmapButton2Down = Properties.Resources.B_Open2_D;
            this.splitContainerRight.BitmapButton2Over = Properties.Resources.B_Open2_O;
            this.splitContainerRight.BitmapButton2Hide = Properties.Resources.B_Open2_R;
            this.splitContainerRight.CreateButtons();
            this.videoControl.Dock = DockStyle.Fill;
            this.whiteboardControl.Dock = DockStyle.Fill;
            this.chatControl.Dock = DockStyle.Fill;
            this.fileTransferControl.Size = Size.Empty;
            this.splitContainerMain.Panel1.Controls.Add(this.videoControl);
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerRight);
            this.splitContainerRight.Panel1.Controls.Add(this.whiteboardControl);
            this.splitContainerRight.Panel2.Controls.Add(this.chatControl);

            DataMeetingSettings settings = DataMeetingSettings.Default;
            this.Text = MessageUtil.GetMessageString(DataMeetingMessageKey.TITLE);
            this.StartPosition = FormStartPosition.Manual;
            this.Location = settings.DataMeetingForm_Location;
            this.Size = new Size(settings.DataMeetingForm_Width, settings.DataMeetingForm_Height);
            this.WindowState = settings.DataMeetingForm_WindowStatus;
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.fileTransferControl);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;

            // ツールのイベント
            this.chatControl.FileSaved += delegate(object sender, FileSavedEventArgs e) { Raise(FileSavedEvent, sender, new DataMeetingFormFileSavedEventArgs(e, this.meetingId)); };
            this.whiteboardControl.FileSaved += delegate(object sender, FileSavedEventArgs e) { Raise(FileSavedEvent, sender, new DataMeetingFormFileSavedEventArgs(e, this.meetingId)); };
            this.fileTransferControl.ToSphoneReceiveFileSaved += delegate(object sender, FileSavedEventArgs e)
            {
                FileTransferFileSavedEventArgs fe = e as FileTransferFileSavedEventArgs;
                Raise(FileSavedEvent, this.fileTransferControl, fe == null ? new DataMeetingFormFileSavedEventArgs(e, this.meetingId)
                                                                : new DataMeetingFormFileSavedEventArgs(e, this.meetingId, fe.UserID, (int)fe.TransID));
            };
            this.fileTransferControl.ToSphoneSendStart += delegate(long transId, string[] address) { Raise(ToSphoneSendStart, new FileTransferSendEventArgs(0, 0, this.meetingId, (int)transId, address)); };
            this.fileTransferControl.ToSphoneSendCompleted += delegate(long transId, string[] address, string[] filePath) { Raise(ToSphoneSendCompleted, new FileTransferSendEventArgs(0, 0, this.meetingId, (int)transId, address, filePath)); };
            this.fileTransferControl.ToSphoneSendCanceled += delegate(long transId, string[] address) { Raise(ToSphoneSendCanceled, new FileTransferSendEventArgs(0, 0, this.meetingId, (int)transId, address)); };
            this.fileTransferControl.ToSphoneReceiveStart += delegate(string sender, long transId) { Raise(ToSphoneReceiveStart, new FileTransferReceiveEventArgs(0, 0, this.meetingId, sender, (int)transId)); };
            this.fileTransferControl.ToSphoneReceiveCompleted += delegate(string sender, long transId, string[] fileName) { Raise(ToSphoneReceiveCompleted, new FileTransferReceiveEventArgs(0, 0, this.meetingId, sender, (int)transId, fileName)); };
            this.fileTransferControl.ToSphoneReceiveCanceled += delegate(string sender, long transId) { Raise(ToSphoneReceiveCanceled, new FileTransferReceiveEventArgs(0, 0, this.meetingId, sender, (int)transId)); };
            this.fileTransferControl.ToSphoneMemberSendStart += delegate(string sender, long transId) { Raise(ToSphoneMemberSendStart, new FileTransferMemberSendEventArgs(0, 0, this.meetingId, sender, transId)); };
            this.fileTransferControl.ToSphoneMemberSendEnd += delegate(string sender, long transId) { Raise(ToSphoneMemberSendEnd, new FileTransferMemberSendEventArgs(0, 0, this.meetingId, sender, transId)); };
            this.videoControl.AddUserListRefreshEventHandler(delegate { Raise(UpdateUserListRequestedEvent, new DataMeetingFormEventArgs(0, 0, this.meetingId)); });
            this.videoControl.AddFileDropEventHandler(delegate(object sender, FileDropEventArgs e) { SendFile((string[])e.Data.GetData(DataFormats.FileDrop), new string[] { e.UserID }, Cursor.Position); });
        }

        private static ToolStripMenuItem Menu(string key, params ToolStripItem[] items)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(MessageUtil.GetMessageString(key));
            item.DropDownItems.AddRange(items);
            return item;
        }

        /// <summary>
        /// Leaf menu item with localized text, no image and the given click handler.
        /// </summary>
        private static ToolStripMenuItem Menu(string key, EventHandler click)
        {
            return new ToolStripMenuItem(MessageUtil.GetMessageString(key), null, click);
        }

        /// <summary>
        /// Starts checked with CheckOnClick, so each click toggles the item and ToolViewChanged
        /// runs after every change.
        /// </summary>
        private ToolStripMenuItem ViewMenu(string key)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(MessageUtil.GetMessageString(key));
            item.CheckOnClick = true;
            item.Checked = true;
            item.CheckedChanged += delegate { ToolViewChanged(); };
            return item;
        }

        /// <summary>
        /// 表示メニューに従ってツールの枠を畳む。全ツールを非表示にしたときは画面を隠し、
        /// AllToolEnded を通知する。
        /// </summary>
        private void ToolViewChanged()
        {
            bool attendees = this.viewAttendees.Checked, chat = this.viewChat.Checked, whiteboard = this.viewWhiteboard.Checked;
            if (!attendees && !chat && !whiteboard)
            {
                // The assignments run right to left, and each fires CheckedChanged, which
                // re-enters this method. Each re-entry sees at least one tool checked and sets the
                // panels, and after the last one all panels are expanded again for the next time
                // the form is shown.
                this.viewAttendees.Checked = this.viewChat.Checked = this.viewWhiteboard.Checked = true;
                Hide();
                Raise(AllToolEnded, new DataMeetingFormEventArgs(0, 0, this.meetingId));
                return;
            }
            // Example: attendees off, chat on and whiteboard off collapse the video side and the
            // whiteboard panel, leaving only chat on the right.
            this.splitContainerMain.Panel1Collapsed = !attendees;
            this.splitContainerMain.Panel2Collapsed = !chat && !whiteboard;
            this.splitContainerRight.Panel1Collapsed = !whiteboard;
            this.splitContainerRight.Panel2Collapsed = !chat;
        }

        /// <summary>フォーカスのあるツール（なければチャット）</summary>
        private IEdit ActiveEdit()
        {
            // Whiteboard is checked before video, and chat is the fallback even when no tool has
            // focus.
            if (this.whiteboardControl.ContainsFocus) return this.whiteboardControl;
            if (this.videoControl.ContainsFocus) return this.videoControl;
            return this.chatControl;
        }

        private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            Raise(handler, this, e);
        }

        private void Raise<T>(EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            // The delegate arrives as a parameter, so the null check and the call use the same
            // snapshot; an event with no subscribers is skipped.
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        #endregion 画面構成

        #region 会議
        /// <summary>
        /// 会議を開始する。toolList の各ツールのクライアントを会議サーバ（address:port）に
        /// ワンタイムパスワードでログインさせ、全ツールの起動後に BeginMeetingEndedEvent を通知する。
        /// </summary>
        public void BeginMeeting(string address, uint port, string userId, string serverId, string gId, string otp,
                                 uint toolList, UserList userList, bool isMeetingMaster, string nicIpAddress,
                                 NetworkInformation networkInformation, TraceLogInformation traceLogInformation, string helpFilePath)
        {
            this.log.Information("I_BeginMeeting");
            // Reading Handle creates the window handle, so the BeginInvoke in client_Boot has a
            // target even before the form is shown.
            IntPtr handle = this.Handle;
            this.meetingId = gId;
            this.userId = userId;
            this.userList = userList;
            this.toolList = toolList;

            this.chatControl.WhisperUserList = userList;
            this.whiteboardControl.UserId = userId;
            this.whiteboardControl.UserList = userList;
            this.whiteboardControl.Menu = this.whiteboardMenu;
            this.fileTransferControl.MyUserID = userId;
            this.fileTransferControl.UserList = userList;
            this.fileTransferControl.Initialize();
            if (isMeetingMaster)
            {
                this.fileTransferControl.MasterID = userId;
            }
            IVideoSettings video = this.videoControl.VideoSettings;
            video.Tos = (byte)networkInformation.VideoTos;
            // IPAddress.Parse throws on a malformed address before any client has been started.
            video.SenderNetworkDevice = IPAddress.Parse(nicIpAddress);
            // The port values are narrowed to ushort by casts without any range check.
            video.SourcePort = new UshortRange((ushort)networkInformation.VideoSendPortMin, (ushort)networkInformation.VideoSendPortMax);
            video.ListenPortMin = (ushort)networkInformation.VideoRecvPortMin;
            video.ListenPortMax = (ushort)networkInformation.VideoRecvPortMax;

            // (ツールのビット, クライアント, チャネル＝SLAPID)
            object[][] tools = new object[][] {
                new object[] { MainForm.DATAMEETING_TOOL_CHAT, this.chatControl.ClientAp, SessionManagerConnection.SLAPID_CHAT },
                new object[] { MainForm.DATAMEETING_TOOL_FILE_TRANSFER, this.fileTransferControl.Client, SessionManagerConnection.SLAPID_FILETRANSFER },
                new object[] { MainForm.DATAMEETING_TOOL_VIDEO, this.videoControl.ClientAp, SessionManagerConnection.SLAPID_VIDEO },
                new object[] { MainForm.DATAMEETING_TOOL_WHITEBOARD, this.whiteboardControl.ClientAp, SessionManagerConnection.SLAPID_WHITEBOARD },
            };
            // The count starts at one so boots arriving while the loop is still running cannot
            // bring it to zero early.
            this.bootPending = 1;
            foreach (object[] tool in tools)
            {
                RtcApSdkClient client = (RtcApSdkClient)tool[1];
                // Tools whose bit is not in toolList, or that have no client, are skipped and add
                // nothing to the count.
                if ((toolList & (uint)tool[0]) == 0 || client == null)
                {
                    continue;
                }
                // The increment comes before Start so that a Boot fired during Start still finds
                // its own count in place.
                Interlocked.Increment(ref this.bootPending);
                client.Boot += this.client_Boot;
                client.Error += this.client_Error;
                // The SLAPID string becomes the numeric channel; a failed Start is reported as an
                // error, which maps to a connect failure because meetingStarted is still false.
                if (client.Start(address, port, userId, serverId, gId, otp, uint.Parse((string)tool[2])) != RTCTransportAPIDefines.MCU_OK)
                {
                    client_Error(client, new ClientErrorEventArgs(RTCTransportAPIDefines.MCU_NG));
                }
            }
            // Releases the count held at the start. With chat and video selected, the count goes
            // 1, 2, 3, and the two boots plus this call bring it to zero in whatever order they
            // come; with no tools it reaches zero here.
            client_Boot(this, EventArgs.Empty);
            this.log.Information("O_BeginMeeting");
        }

        private void client_Boot(object sender, EventArgs e)
        {
            // Only the call that brings the count to zero goes on.
            if (Interlocked.Decrement(ref this.bootPending) != 0)
            {
                return;
            }
            // BeginInvoke queues the start-up work on the form's thread without blocking the
            // caller.
            BeginInvoke(new MethodInvoker(delegate
            {
                this.meetingStarted = true;
                if ((this.toolList & MainForm.DATAMEETING_TOOL_VIDEO) != 0)
                {
                    this.videoControl.VideoEnabled = true;
                    this.videoControl.Activate();
                }
                Raise(BeginMeetingEndedEvent, new DataMeetingFormEventArgs(MainForm.RC_SH_SUCCESS, SoftphoneResult.COMMON_SUCCESS, this.meetingId));
            }));
        }

        private void client_Error(object sender, ClientErrorEventArgs e)
        {
            this.log.Error("client_Error(" + sender + ":" + e.ErrorCode + ")");
            ErrorCode code;
            // Example: any error before all boots arrive gives MEMBER_GROUP_CONNECT_FAILED; after
            // that, MCU_LOGOUT_ABORT gives DISCONNECT_ABORTED and any other code gives
            // CONNECT_ABORTED.
            if (!this.meetingStarted)
            {
                code = ErrorCode.MEMBER_GROUP_CONNECT_FAILED;
            }
            else if (e.ErrorCode == RTCTransportAPIDefines.MCU_LOGOUT_ABORT)
            {
                code = ErrorCode.MEMBER_GROUP_DISCONNECT_ABORTED;
            }
            else
            {
                code = ErrorCode.MEMBER_GROUP_CONNECT_ABORTED;
            }
            // The error is logged and a code chosen even when the report is suppressed.
            if (this.exiting || this.errorNotified)
            {
                return;
            }
            // Set before raising, so later errors are dropped even while a handler is still
            // running.
            this.errorNotified = true;
            Raise(DataMeetingErrorEvent, new DataMeetingFormEventArgs(MainForm.RC_SH_FATAL, (int)code, this.meetingId));
        }

        /// <summary>参加者の追加・更新・削除を各ツールに反映する</summary>
        public void OperateGui(int operateType, Common.UserInfo[] users)
        {
            foreach (Common.UserInfo user in users)
            {
                // The master id follows any user flagged as master, even in a delete operation.
                if (user.Status.IsMeetingMaster)
                {
                    this.fileTransferControl.MasterID = user.Id;
                }
                if (operateType == SoftphoneConnector.SoftphoneConnector.OEP_TYPE_DELETE_USER)
                {
                    this.videoControl.RemoveUser(user.Id);
                    continue;
                }
                // An update removes the user and re-adds it with fresh details; an add only adds,
                // and a delete only removes.
                if (operateType == SoftphoneConnector.SoftphoneConnector.OEP_TYPE_UPDATE_USER)
                {
                    this.videoControl.RemoveUser(user.Id);
                }
                Video.UserInfo videoUser = new Video.UserInfo();
                videoUser.PhoneNumber = user.Id;
                videoUser.UserName = user.Name;
                videoUser.IPAddress = user.IpAddress;
                // Owner marks the entry for this client's own user id.
                videoUser.Owner = user.Id == this.userId;
                videoUser.AttendeeType = user.Status.IsMeetingMaster ? AttendeeType.Host : AttendeeType.Guest;
                videoUser.PhoneStatus = user.Status.SpeekingStatus == Common.UserStatus.UserSpeekingStatus.SpeekingStatusHold ? PhoneStatus.Hold : PhoneStatus.Call;
                videoUser.DataMeetingStatus = user.Status.UsingDataMeeting ? DataMeetingStatus.EnableDataMeeting : DataMeetingStatus.NoDataMeeting;
                this.videoControl.AddUser(user.Id, videoUser);
            }
            // The other tools refresh once per call, after all users have been applied to video.
            this.chatControl.UpdateUserList();
            this.fileTransferControl.UpdateUserList();
            this.whiteboardControl.UserList = this.userList;
        }

        /// <summary>ファイルを送信する（送信先 null は会議の全員）</summary>
        public void SendFile(string[] fileList, string[] userIdList, Point point)
        {
            this.fileTransferControl.ExecuteTransferCommand(userIdList, fileList, true, point);
        }

        /// <summary>ファイル送信を中止する</summary>
        public void StopSendFile(int commandId)
        {
            this.fileTransferControl.CancelTransfer_Send(commandId);
        }

        /// <summary>会議終了時の蓄積データ保存を取りやめる</summary>
        public void CancelSaveData()
        {
            // The flag is set before the transfer save is canceled.
            this.cancelSaving = true;
            this.fileTransferControl.CancelTransfer_FileSave();
        }

        /// <summary>ソフトフォンからの会議終了要求</summary>
        public void ExitMeeting()
        {
            StartExitMeetingThread(false);
        }

        /// <summary>
        /// 会議終了処理を別スレッドで開始する。abnormal のときは蓄積データを保存しない。
        /// </summary>
        public void StartExitMeetingThread(bool abnormal)
        {
            // A second call returns without starting another thread.
            if (this.exiting)
            {
                return;
            }
            this.exiting = true;
            Thread thread = new Thread(delegate() { ExitMeetingThread(abnormal); });
            // As a background thread it does not keep the process alive.
            thread.IsBackground = true;
            thread.Name = "ExitMeeting";
            thread.Start();
        }

        private void ExitMeetingThread(bool abnormal)
        {
            this.log.Information("I_ExitMeetingThread(abnormal:" + abnormal + ")");
            // Example: a toolList with only video, or any abnormal exit, gives save false.
            bool save = !abnormal && (this.toolList & (MainForm.DATAMEETING_TOOL_CHAT | MainForm.DATAMEETING_TOOL_WHITEBOARD)) != 0;
            // Raised on the exit thread, so handlers of this event run off the UI thread.
            Raise(ExitMeetingBegunEvent, new DataMeetingExitBegunEventArgs(0, 0, this.meetingId, save));
            try
            {
                // Invoke blocks until the UI thread finishes saving and deactivating video, so
                // clients are stopped only after saving.
                Invoke(new MethodInvoker(delegate
                {
                    if (save && !this.cancelSaving)
                    {
                        this.chatControl.SaveOnClose();
                        this.whiteboardControl.SaveOnClose();
                    }
                    this.chatControl.CloseDialogs();
                    this.videoControl.DeActivate();
                }));
            }
            catch (Exception ex)
            {
                // 画面が既に閉じられている（プロセス終了処理中）
                LogUtil.ExceptionLogError(this.log, ex);
            }
            // Clients that are null or never finished booting are not stopped.
            foreach (RtcApSdkClient client in new RtcApSdkClient[] { this.chatControl.ClientAp, this.fileTransferControl.Client, this.whiteboardControl.ClientAp, this.videoControl.ClientAp })
            {
                if (client != null && client.BootCompleted)
                {
                    client.Stop();
                }
            }
            // Set before ExitMeetingEndedEvent so a handler that closes the form gets through
            // WndProc.
            this.canClose = true;
            Raise(ExitMeetingEndedEvent, new DataMeetingFormEventArgs(0, 0, this.meetingId));
            this.log.Information("O_ExitMeetingThread");
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // 分割位置は幅・高さに対する割合で保存する（-1 は既定：ビデオ 1/4、ホワイトボード 2/3）
            DataMeetingSettings settings = DataMeetingSettings.Default;
            // A negative stored ratio selects the default. Example: a width of 800 with -1 stored
            // puts the splitter at 200, and a height of 600 puts the right splitter at 396.
            double left = settings.DataMeetingForm_LeftPainWidth < 0 ? 0.25 : settings.DataMeetingForm_LeftPainWidth;
            double top = settings.DataMeetingForm_TopPainHeight < 0 ? 0.66 : settings.DataMeetingForm_TopPainHeight;
            this.splitContainerMain.SplitterPosition = (int)(this.splitContainerMain.Width * left);
            this.splitContainerRight.SplitterPosition = (int)(this.splitContainerRight.Height * top);
        }

        /// <summary>
        /// The system command value is masked with 0xFFF0 because Windows uses the low four bits
        /// internally; Alt+F4 and the system menu Close reach here too, while a call to Close does
        /// not.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // ×ボタン（SC_CLOSE）は会議の退出として扱い、画面は終了処理の後に MainForm が閉じる
            if (m.Msg == 0x0112 && ((int)m.WParam & 0xFFF0) == 0xF060 && !this.canClose)
            {
                Raise(ExitMeetingEvent, new DataMeetingFormEventArgs(0, 0, this.meetingId));
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            DataMeetingSettings settings = DataMeetingSettings.Default;
            // A minimized window is stored as Normal so the form does not reopen minimized.
            settings.DataMeetingForm_WindowStatus = this.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : this.WindowState;
            // Bounds are saved only in the Normal state, so a maximized close keeps the last
            // restored bounds.
            if (this.WindowState == FormWindowState.Normal)
            {
                settings.DataMeetingForm_Location = this.Location;
                settings.DataMeetingForm_Width = this.Width;
                settings.DataMeetingForm_Height = this.Height;
            }
            // Stored as a ratio that OnLoad reads back, for example 200 / 800 = 0.25. Math.Max
            // keeps a zero width from dividing by zero.
            settings.DataMeetingForm_LeftPainWidth = (double)this.splitContainerMain.SplitterDistance / Math.Max(1, this.splitContainerMain.Width);
            settings.DataMeetingForm_TopPainHeight = (double)this.splitContainerRight.SplitterDistance / Math.Max(1, this.splitContainerRight.Height);
            settings.Save();
            base.OnFormClosing(e);
        }
        #endregion 会議
    }
}
