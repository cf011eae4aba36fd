/*
 * Shows the video-meeting panel: a title bar, a tool bar of toggle buttons, and a flow panel of
 * watch boxes, where the local user's sender box always comes first and up to seven receiver boxes
 * follow. The constructor creates the VideoClient SDK client and gives it the UI
 * SynchronizationContext. Activate chooses the capture device, applies the saved quality, starts
 * the SDK with the sender box's video window and applies the AutoStart mode; DeActivate ends the
 * SDK session. AddUser queues receivers that arrive before Load and hands them to the SDK once
 * Load runs, and the other user methods find boxes by the key given to AddUser. The stop buttons
 * drive sending and receiving from their SelectedChanged handlers and are locked by one-shot
 * timers, while OneStep and TwoStep switch the panel layout and report the new height to the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using CALTETIX.Rtc.RtcApSdk;
using CALTETIX.Rtc.RtcLoggingNet;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Softphone.DataMeeting.Video.Properties;
using CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper;

namespace CALTETIX.Softphone.DataMeeting.Video {
    /// <summary>
    /// Implements IEdit with Copy, Cut, Paste and Delete as empty methods and with every Enable
    /// property returning false, so edit commands never act on this control.
    /// </summary>
    public class VideoControl : UserControl, IEdit {

        /// <summary>
        /// 映像ユーザ情報
        /// </summary>
        internal class VideoUserInfo {

            /// <summary>
            /// ユーザ情報
            /// </summary>
            private UserInfo _userInfo;

            /// <summary>
            /// ビデオウィンドウのコントロール
            /// </summary>
            private System.Windows.Forms.Control _control;

            /// <summary>
            /// UserInfoの取得、設定を行います。
            /// </summary>
            public UserInfo UserInfo {
                get { return _userInfo; }
                set { _userInfo = value; }
            }

            /// <summary>
            /// Controlの取得、設定を行います。
            /// </summary>
            public System.Windows.Forms.Control Control {
                get { return _control; }
                set { _control = value; }
            }
        }

        #region Private Const
        private const int FLOWBREAK_COUNT = 3;
        #endregion
        //ページに2on2のレイアウトを表示する人数
        #region Private Fileds
        private const int MAX_USER = 8;

        private IContainer components;
        private PictureBox PicBoxButtomRight;
        private PictureBox PicBoxBottomLeft;
        private PictureBox PicBoxTopRight;
        private PictureBox PicBoxTopLeft;
        private PictureBox PicBoxCenterRight;
        private PictureBox PicBoxCenterLeft;
        private Panel TitleBar;
        private PictureBox pictureBox10;
        private PictureBox pictureBox11;
        /// <summary>
        /// Holds the watch boxes in a fixed order: index 0 is always senderWatchBox, added in the
        /// constructor, and every later item is a ReceiverWatchBox. AddFileDropEventHandler and the
        /// flow-break code rely on those positions.
        /// </summary>
        private VideoFlowLayoutPanel VSLayoutPanel;
        private Panel ToolSideBar;
        private Label VideoTitleLabel;
        private FlowLayoutPanel ToolLayoutPanel;
        private Panel ChengeRankPanel;
        private ImageButton UpdateUserListButton;
        /// <summary>
        /// Selected means that sending is stopped. StopSend and Activate set it, and its
        /// SelectedChanged handler makes the SDK call.
        /// </summary>
        private ImageToggleButton SendVideoStopButton;
        /// <summary>
        /// Selected means that both sending and receiving are stopped. Sending resumes only when
        /// this button and SendVideoStopButton are both off.
        /// </summary>
        private ImageToggleButton SendRecvVideoStopButton;
        /// <summary>
        /// OneStepButton and TwoStepButton act as a pair: OneStep and TwoStep always leave exactly
        /// one of them selected, and isChangeStep records which.
        /// </summary>
        private ImageToggleButton OneStepButton;
        private ImageToggleButton TwoStepButton;
        private Panel panelTopBase;
        private Panel panelBottomBase;
        private Panel panelCenterBase;
        private PictureBox separaterPictureBox1;
        private PictureBox separaterPictureBox2;
        /// <summary>
        /// Backing fields for the public events. Each one is raised only through its On method,
        /// which skips the call when nothing is subscribed.
        /// </summary>
        private OneStepEventHandler oneStepEvent;
        private TwoStepEventHandler twoStepEvent;
        private MinimizationSizeChangedEventHandler minimizationSizeChanged;

        /// <summary>
        /// UIスレッドのSynchronizationContextです。<br></br>
        /// メインスレッドで更新が行われるため<br></br>
        /// MainContext.Postを使用する際はSendしてください。
        /// </summary>
        private SynchronizationContext _mainContext;

        /// <summary>
        /// Created in the constructor and used for the whole life of the control.
        /// VideoControl_Disposed ends its session and disposes it.
        /// </summary>
        private VideoClient videoClientAp;
        /// <summary>
        /// Built around videoClientAp and returned by VideoSettings, unless the host replaces it
        /// through the setter.
        /// </summary>
        private VideoClientWrapper videoClientApWrapper;
        /// <summary>
        /// The local user's box. Its video window is the one passed to Begin, and AddUser fills it
        /// with the owner's data instead of creating a new box.
        /// </summary>
        private SenderWatchBox senderWatchBox;
        private ToolTip toolTip;
        private LoggingNet _loggingNet = null;
        /// <summary>
        /// The last handler given to AddFileDropEventHandler. AddUser attaches only this one to
        /// boxes created later, while boxes that already exist keep every handler they were given.
        /// </summary>
        private FileDropEventHandler fileDropData;
        private bool videoEnabled;
        /// <summary>
        /// Copied from the settings once in the constructor, so a changed AutoStart setting affects
        /// only controls created after the change.
        /// </summary>
        private int autoStart;
        private Size minimumSize;
        private Size defaultSize;
        /// <summary>
        /// The collapsed square used while video is off; the constructor computes it from the
        /// refresh button's size and margin.
        /// </summary>
        private Size miniSize;
        /// <summary>
        /// The tool bar's designer size, captured in the constructor so that the VideoEnabled
        /// setter can restore it.
        /// </summary>
        private Size defaultBarSize;
        /// <summary>
        /// The smallest size the host should allow. It stays Size.Empty until Load and is then
        /// recomputed whenever the panel's scrollbar style changes.
        /// </summary>
        private Size minimizationSize;
        /// <summary>
        /// True while the two-row layout is shown. It starts false, which matches OneStepButton
        /// being selected in the constructor.
        /// </summary>
        private bool isChangeStep;

        /// <summary>
        /// 他の領域のドラッグアンドドロップを有効にします。
        /// 通話直後には他の領域のドラッグアンドドロップを無効にします。
        /// </summary>
        private bool _dragAndDropEnable = true;

        /// <summary>
        /// Activateが呼ばれた場合にtrueが設定されます。
        /// </summary>
        private bool _isLoaded;


        /// <summary>
        /// ビデオのユーザ情報
        /// </summary>
        private List<VideoUserInfo> _videoUserInfoList
            = new List<VideoUserInfo>();

        /// <summary>
        /// 送受信ボタンの連打を制御するためのタイマ
        /// </summary>
        private System.Timers.Timer _sendreceiveStopButtonLockTimer;

        /// <summary>
        /// 送信ボタンの連打を制御するためのタイマ
        /// </summary> 
        private System.Timers.Timer _sendStopButtonLockTimer;

        /// <summary>
        /// While one of these flags is true, StopSendReceive or StopSend ignores calls. The flags
        /// are set there and cleared on the UI thread by the matching timer's Elapsed handler.
        /// </summary>
        private bool _sendreceiveLockFlag;
        private bool _sendLockFlag;

        /// <summary>
        /// 送信・受信停止ボタンなどのロック時間
        /// </summary>
        private uint _toggleLockTime;

        //送受信ボタン連打制御用フラグ
        #endregion
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            // base.Dispose raises Disposed, so VideoControl_Disposed ends and disposes the SDK
            // client after the components have been disposed.
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out fixed pixel sizes, because AutoScaleMode is None: the control is 686 x 214, the
        /// title bar is 19 high and the tool bar is 33 wide. The constructor captures those sizes
        /// right after this call returns.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoControl));
            ToolSideBar = new Panel();

			panelCenterBase = new System.Windows.Forms.Panel();
            ToolLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			UpdateUserListButton = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			separaterPictureBox1 = new System.Windows.Forms.PictureBox();
			SendVideoStopButton = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			SendRecvVideoStopButton = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			separaterPictureBox2 = new System.Windows.Forms.PictureBox();
            ChengeRankPanel = new System.Windows.Forms.Panel();
			OneStepButton = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			TwoStepButton = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			PicBoxCenterRight = new System.Windows.Forms.PictureBox();
			PicBoxCenterLeft = new System.Windows.Forms.PictureBox();
			panelTopBase = new System.Windows.Forms.Panel();
			PicBoxTopRight = new System.Windows.Forms.PictureBox();
			PicBoxTopLeft = new System.Windows.Forms.PictureBox();
			panelBottomBase = new System.Windows.Forms.Panel();
			PicBoxButtomRight = new System.Windows.Forms.PictureBox();
			PicBoxBottomLeft = new System.Windows.Forms.PictureBox();
			VSLayoutPanel = new CALTETIX.Softphone.DataMeeting.Video.VideoFlowLayoutPanel();
			TitleBar = new System.Windows.Forms.Panel();
			VideoTitleLabel = new System.Windows.Forms.Label();
			pictureBox11 = new System.Windows.Forms.PictureBox();
			pictureBox10 = new System.Windows.Forms.PictureBox();

			ToolSideBar.SuspendLayout();
			panelCenterBase.SuspendLayout();
			ToolLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.separaterPictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.separaterPictureBox2)).BeginInit();
			ChengeRankPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PicBoxCenterRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PicBoxCenterLeft)).BeginInit();
			panelTopBase.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PicBoxTopRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PicBoxTopLeft)).BeginInit();
			panelBottomBase.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PicBoxButtomRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PicBoxBottomLeft)).BeginInit();
			TitleBar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
			this.SuspendLayout();
			// 
			// ToolSideBar
			// 
			ToolSideBar.BackColor = System.Drawing.Color.Transparent;
			ToolSideBar.Controls.Add((System.Windows.Forms.Control)panelCenterBase);
			ToolSideBar.Controls.Add((System.Windows.Forms.Control)panelTopBase);
			ToolSideBar.Controls.Add((System.Windows.Forms.Control)panelBottomBase);
			ToolSideBar.Dock = System.Windows.Forms.DockStyle.Left;
			ToolSideBar.Location = new System.Drawing.Point(0, 19);
			ToolSideBar.Margin = new System.Windows.Forms.Padding(0);
			ToolSideBar.Name = "ToolSideBar";
			ToolSideBar.Size = new System.Drawing.Size(33, 195);
			ToolSideBar.TabIndex = 0;
			// 
			// panelCenterBase
			// 
			panelCenterBase.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.V_T_base5;
			panelCenterBase.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			panelCenterBase.Controls.Add((System.Windows.Forms.Control)ToolLayoutPanel);
			panelCenterBase.Controls.Add((System.Windows.Forms.Control)PicBoxCenterRight);
			panelCenterBase.Controls.Add((System.Windows.Forms.Control)PicBoxCenterLeft);
			panelCenterBase.Dock = System.Windows.Forms.DockStyle.Fill;
			panelCenterBase.Location = new System.Drawing.Point(0, 3);
			panelCenterBase.Name = "panelCenterBase";
			panelCenterBase.Size = new System.Drawing.Size(33, 189);
			panelCenterBase.TabIndex = 1;
			// 
			// ToolLayoutPanel
			// 
			ToolLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			ToolLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			ToolLayoutPanel.Controls.Add((System.Windows.Forms.Control)UpdateUserListButton);
			ToolLayoutPanel.Controls.Add((System.Windows.Forms.Control)separaterPictureBox1);
			ToolLayoutPanel.Controls.Add((System.Windows.Forms.Control)SendVideoStopButton);
			ToolLayoutPanel.Controls.Add((System.Windows.Forms.Control)SendRecvVideoStopButton);
			ToolLayoutPanel.Controls.Add((System.Windows.Forms.Control)separaterPictureBox2);
			ToolLayoutPanel.Controls.Add((System.Windows.Forms.Control)ChengeRankPanel);
			ToolLayoutPanel.Location = new System.Drawing.Point(5, 3);
			ToolLayoutPanel.MaximumSize = new System.Drawing.Size(60, 0);
			ToolLayoutPanel.Name = "ToolLayoutPanel";
			ToolLayoutPanel.Size = new System.Drawing.Size(26, 154);
			ToolLayoutPanel.TabIndex = 1;
			// 
			// UpdateUserListButton
			// 
			UpdateUserListButton.AutoSize = true;
			UpdateUserListButton.BackColor = System.Drawing.Color.Transparent;
			UpdateUserListButton.ClickedImage = ((System.Drawing.Image)(resources.GetObject("UpdateUserListButton.ClickedImage")));
			UpdateUserListButton.DisabledImage = ((System.Drawing.Image)(resources.GetObject("UpdateUserListButton.DisabledImage")));
			UpdateUserListButton.FlatAppearance.BorderSize = 0;
			UpdateUserListButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			UpdateUserListButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			UpdateUserListButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			UpdateUserListButton.FocusedImage = ((System.Drawing.Image)(resources.GetObject("UpdateUserListButton.FocusedImage")));
			UpdateUserListButton.Location = new System.Drawing.Point(0, 0);
			UpdateUserListButton.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			UpdateUserListButton.Name = "UpdateUserListButton";
			UpdateUserListButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("UpdateUserListButton.NormalImage")));
			UpdateUserListButton.Size = new System.Drawing.Size(23, 22);
			UpdateUserListButton.TabIndex = 0;
			UpdateUserListButton.Text = "imageButton1";
			UpdateUserListButton.TextVisible = false;
			UpdateUserListButton.UseOnMouseFocus = true;
			UpdateUserListButton.UseVisualStyleBackColor = true;
			UpdateUserListButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.VideoControl_PreviewKeyDown);
			UpdateUserListButton.Click += new System.EventHandler(this.UpdateUserListButton_Click);
			// 
			// separaterPictureBox1
			// 
			this.separaterPictureBox1.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.separater1;
			this.separaterPictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.separaterPictureBox1.Location = new System.Drawing.Point(0, 28);
			this.separaterPictureBox1.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
			this.separaterPictureBox1.Name = "separaterPictureBox1";
			this.separaterPictureBox1.Size = new System.Drawing.Size(23, 2);
			this.separaterPictureBox1.TabIndex = 4;
			this.separaterPictureBox1.TabStop = false;
			// 
			// SendVideoStopButton
			// 
			SendVideoStopButton.AutoSize = true;
			SendVideoStopButton.BackColor = System.Drawing.Color.Transparent;
			SendVideoStopButton.ClickedImage = ((System.Drawing.Image)(resources.GetObject("SendVideoStopButton.ClickedImage")));
			SendVideoStopButton.DisabledImage = null;
			SendVideoStopButton.FlatAppearance.BorderSize = 0;
			SendVideoStopButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			SendVideoStopButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			SendVideoStopButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			SendVideoStopButton.FocusedImage = ((System.Drawing.Image)(resources.GetObject("SendVideoStopButton.FocusedImage")));
			SendVideoStopButton.Location = new System.Drawing.Point(0, 36);
			SendVideoStopButton.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
			SendVideoStopButton.Name = "SendVideoStopButton";
			SendVideoStopButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("SendVideoStopButton.NormalImage")));
			SendVideoStopButton.PrimaryStatus = (CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus)(0);
			SendVideoStopButton.Selected = false;
			SendVideoStopButton.SelectedClickedImage = ((System.Drawing.Image)(resources.GetObject("SendVideoStopButton.SelectedClickedImage")));
			SendVideoStopButton.SelectedDisabledImage = null;
			SendVideoStopButton.SelectedFocusedImage = ((System.Drawing.Image)(resources.GetObject("SendVideoStopButton.SelectedFocusedImage")));
			SendVideoStopButton.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("SendVideoStopButton.SelectedNormalImage")));
			SendVideoStopButton.Size = new System.Drawing.Size(23, 22);
			SendVideoStopButton.TabIndex = 1;
			SendVideoStopButton.Text = "imageToggleButton1";
			SendVideoStopButton.TextVisible = false;
			SendVideoStopButton.UseOnMouseFocus = true;
			SendVideoStopButton.UseVisualStyleBackColor = true;
			SendVideoStopButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.VideoControl_PreviewKeyDown);
			SendVideoStopButton.SelectedChanged += new System.EventHandler(this.SendVideoStopButton_SelectedChanged);
			// 
			// SendRecvVideoStopButton
			// 
			SendRecvVideoStopButton.AutoSize = true;
			SendRecvVideoStopButton.BackColor = System.Drawing.Color.Transparent;
			SendRecvVideoStopButton.ClickedImage = ((System.Drawing.Image)(resources.GetObject("SendRecvVideoStopButton.ClickedImage")));
			SendRecvVideoStopButton.DisabledImage = null;
			SendRecvVideoStopButton.FlatAppearance.BorderSize = 0;
			SendRecvVideoStopButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			SendRecvVideoStopButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			SendRecvVideoStopButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			SendRecvVideoStopButton.FocusedImage = ((System.Drawing.Image)(resources.GetObject("SendRecvVideoStopButton.FocusedImage")));
			SendRecvVideoStopButton.Location = new System.Drawing.Point(0, 61);
			SendRecvVideoStopButton.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			SendRecvVideoStopButton.Name = "SendRecvVideoStopButton";
			SendRecvVideoStopButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("SendRecvVideoStopButton.NormalImage")));
			SendRecvVideoStopButton.PrimaryStatus = (CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus)(0);
			SendRecvVideoStopButton.Selected = false;
			SendRecvVideoStopButton.SelectedClickedImage = ((System.Drawing.Image)(resources.GetObject("SendRecvVideoStopButton.SelectedClickedImage")));
			SendRecvVideoStopButton.SelectedDisabledImage = null;
			SendRecvVideoStopButton.SelectedFocusedImage = ((System.Drawing.Image)(resources.GetObject("SendRecvVideoStopButton.SelectedFocusedImage")));
			SendRecvVideoStopButton.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("SendRecvVideoStopButton.SelectedNormalImage")));
			SendRecvVideoStopButton.Size = new System.Drawing.Size(23, 22);
			SendRecvVideoStopButton.TabIndex = 2;
			SendRecvVideoStopButton.Text = "imageToggleButton1";
			SendRecvVideoStopButton.TextVisible = false;
			SendRecvVideoStopButton.UseOnMouseFocus = true;
			SendRecvVideoStopButton.UseVisualStyleBackColor = true;
			SendRecvVideoStopButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.VideoControl_PreviewKeyDown);
			SendRecvVideoStopButton.SelectedChanged += new System.EventHandler(this.SendRecvVideoStopButton_SelectedChanged);
			// 
			// separaterPictureBox2
			// 
			this.separaterPictureBox2.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.separater1;
			this.separaterPictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.separaterPictureBox2.Location = new System.Drawing.Point(0, 89);
			this.separaterPictureBox2.Margin = new System.Windows.Forms.Padding(0, 6, 3, 6);
			this.separaterPictureBox2.Name = "separaterPictureBox2";
			this.separaterPictureBox2.Size = new System.Drawing.Size(23, 2);
			this.separaterPictureBox2.TabIndex = 5;
			this.separaterPictureBox2.TabStop = false;
			// 
			// ChengeRankPanel
			// 
			ChengeRankPanel.AutoSize = true;
			ChengeRankPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			ChengeRankPanel.Controls.Add((System.Windows.Forms.Control)OneStepButton);
			ChengeRankPanel.Controls.Add((System.Windows.Forms.Control)TwoStepButton);
			ChengeRankPanel.Location = new System.Drawing.Point(0, 97);
			ChengeRankPanel.Margin = new System.Windows.Forms.Padding(0);
			ChengeRankPanel.Name = "ChengeRankPanel";
			ChengeRankPanel.Size = new System.Drawing.Size(26, 47);
			ChengeRankPanel.TabIndex = 3;
			// 
			// OneStepButton
			// 
			OneStepButton.AutoSize = true;
			OneStepButton.BackColor = System.Drawing.Color.Transparent;
			OneStepButton.ClickedImage = ((System.Drawing.Image)(resources.GetObject("OneStepButton.ClickedImage")));
			OneStepButton.DisabledImage = null;
			OneStepButton.FlatAppearance.BorderSize = 0;
			OneStepButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			OneStepButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			OneStepButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			OneStepButton.FocusedImage = ((System.Drawing.Image)(resources.GetObject("OneStepButton.FocusedImage")));
			OneStepButton.Location = new System.Drawing.Point(0, 0);
			OneStepButton.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
			OneStepButton.Name = "OneStepButton";
			OneStepButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("OneStepButton.NormalImage")));
			OneStepButton.PrimaryStatus = (CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus)(0);
			OneStepButton.Selected = false;
			OneStepButton.SelectedClickedImage = null;
			OneStepButton.SelectedDisabledImage = null;
			OneStepButton.SelectedFocusedImage = null;
			OneStepButton.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("OneStepButton.SelectedNormalImage")));
			OneStepButton.Size = new System.Drawing.Size(23, 22);
			OneStepButton.TabIndex = 0;
			OneStepButton.Text = "imageToggleButton1";
			OneStepButton.TextVisible = false;
			OneStepButton.UseOnMouseFocus = true;
			OneStepButton.UseVisualStyleBackColor = true;
			OneStepButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.VideoControl_PreviewKeyDown);
			OneStepButton.Click += new System.EventHandler(this.OneStepButton_Click);
			// 
			// TwoStepButton
			// 
			TwoStepButton.AutoSize = true;
			TwoStepButton.BackColor = System.Drawing.Color.Transparent;
			TwoStepButton.ClickedImage = ((System.Drawing.Image)(resources.GetObject("TwoStepButton.ClickedImage")));
			TwoStepButton.DisabledImage = null;
			TwoStepButton.FlatAppearance.BorderSize = 0;
			TwoStepButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			TwoStepButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			TwoStepButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			TwoStepButton.FocusedImage = ((System.Drawing.Image)(resources.GetObject("TwoStepButton.FocusedImage")));
			TwoStepButton.Location = new System.Drawing.Point(0, 25);
			TwoStepButton.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			TwoStepButton.Name = "TwoStepButton";
			TwoStepButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("TwoStepButton.NormalImage")));
			TwoStepButton.PrimaryStatus = (CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus)(0);
			TwoStepButton.Selected = false;
			TwoStepButton.SelectedClickedImage = null;
			TwoStepButton.SelectedDisabledImage = null;
			TwoStepButton.SelectedFocusedImage = null;
			TwoStepButton.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("TwoStepButton.SelectedNormalImage")));
			TwoStepButton.Size = new System.Drawing.Size(23, 22);
			TwoStepButton.TabIndex = 1;
			TwoStepButton.Text = "imageToggleButton1";
			TwoStepButton.TextVisible = false;
			TwoStepButton.UseOnMouseFocus = true;
			TwoStepButton.UseVisualStyleBackColor = true;
			TwoStepButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.VideoControl_PreviewKeyDown);
			TwoStepButton.Click += new System.EventHandler(this.TwoStepButton_Click);
			// 
			// PicBoxCenterRight
			// 
			PicBoxCenterRight.BackColor = System.Drawing.Color.Transparent;
			PicBoxCenterRight.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.V_T_base6;
			PicBoxCenterRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			PicBoxCenterRight.Dock = System.Windows.Forms.DockStyle.Right;
			PicBoxCenterRight.Location = new System.Drawing.Point(23, 0);
			PicBoxCenterRight.Margin = new System.Windows.Forms.Padding(0);
			PicBoxCenterRight.MaximumSize = new System.Drawing.Size(10, 0);
			PicBoxCenterRight.Name = "PicBoxCenterRight";
			PicBoxCenterRight.Size = new System.Drawing.Size(10, 189);
			PicBoxCenterRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			PicBoxCenterRight.TabIndex = 14;
			PicBoxCenterRight.TabStop = false;
			// 
			// PicBoxCenterLeft
			// 
			PicBoxCenterLeft.BackColor = System.Drawing.Color.Transparent;
			PicBoxCenterLeft.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.V_T_base4;
			PicBoxCenterLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			PicBoxCenterLeft.Dock = System.Windows.Forms.DockStyle.Left;
			PicBoxCenterLeft.Location = new System.Drawing.Point(0, 0);
			PicBoxCenterLeft.Margin = new System.Windows.Forms.Padding(0);
			PicBoxCenterLeft.MaximumSize = new System.Drawing.Size(10, 0);
			PicBoxCenterLeft.Name = "PicBoxCenterLeft";
			PicBoxCenterLeft.Size = new System.Drawing.Size(10, 189);
			PicBoxCenterLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			PicBoxCenterLeft.TabIndex = 12;
			PicBoxCenterLeft.TabStop = false;
			// 
			// panelTopBase
			// 			
			panelTopBase.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.V_T_base2;
			panelTopBase.Controls.Add((System.Windows.Forms.Control)PicBoxTopRight);
			panelTopBase.Controls.Add((System.Windows.Forms.Control)PicBoxTopLeft);
			panelTopBase.Dock = System.Windows.Forms.DockStyle.Top;
			panelTopBase.Location = new System.Drawing.Point(0, 0);
			panelTopBase.MaximumSize = new System.Drawing.Size(0, 3);
			panelTopBase.Name = "panelTopBase";
			panelTopBase.Size = new System.Drawing.Size(33, 3);
			panelTopBase.TabIndex = 0;
			// 
			// PicBoxTopRight
			// 
			PicBoxTopRight.Dock = System.Windows.Forms.DockStyle.Right;
			PicBoxTopRight.Image = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.V_T_base3;
			PicBoxTopRight.Location = new System.Drawing.Point(23, 0);
			PicBoxTopRight.Margin = new System.Windows.Forms.Padding(0);
			PicBoxTopRight.MaximumSize = new System.Drawing.Size(10, 3);
			PicBoxTopRight.Name = "PicBoxTopRight";
			PicBoxTopRight.Size = new System.Drawing.Size(10, 3);
			PicBoxTopRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			PicBoxTopRight.TabIndex = 1;
			PicBoxTopRight.TabStop = false;
			// 
			// PicBoxTopLeft
			// 
			PicBoxTopLeft.Dock = System.Windows.Forms.DockStyle.Left;
			PicBoxTopLeft.Image = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.V_T_base1;
			PicBoxTopLeft.Location = new System.Drawing.Point(0, 0);
			PicBoxTopLeft.Margin = new System.Windows.Forms.Padding(0);
			PicBoxTopLeft.MaximumSize = new System.Drawing.Size(10, 3);
			PicBoxTopLeft.Name = "PicBoxTopLeft";
			PicBoxTopLeft.Size = new System.Drawing.Size(10, 3);
			PicBoxTopLeft.TabIndex = 0;
			PicBoxTopLeft.TabStop = false;
			// 
			// panelBottomBase
			// 
			panelBottomBase.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.V_T_base8;
			panelBottomBase.Controls.Add((System.Windows.Forms.Control)PicBoxButtomRight);
			panelBottomBase.Controls.Add((System.Windows.Forms.Control)PicBoxBottomLeft);
			panelBottomBase.Dock = System.Windows.Forms.DockStyle.Bottom;
			panelBottomBase.Location = new System.Drawing.Point(0, 192);
			panelBottomBase.MaximumSize = new System.Drawing.Size(0, 3);
			panelBottomBase.Name = "panelBottomBase";
			panelBottomBase.Size = new System.Drawing.Size(33, 3);
			panelBottomBase.TabIndex = 0;
			// 
			// PicBoxButtomRight
			// 
			PicBoxButtomRight.Dock = System.Windows.Forms.DockStyle.Right;
			PicBoxButtomRight.Image = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.V_T_base9;
			PicBoxButtomRight.Location = new System.Drawing.Point(23, 0);
			PicBoxButtomRight.Margin = new System.Windows.Forms.Padding(0);
			PicBoxButtomRight.MaximumSize = new System.Drawing.Size(10, 3);
			PicBoxButtomRight.Name = "PicBoxButtomRight";
			PicBoxButtomRight.Size = new System.Drawing.Size(10, 3);
			PicBoxButtomRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			PicBoxButtomRight.TabIndex = 9;
			PicBoxButtomRight.TabStop = false;
			// 
			// PicBoxBottomLeft
			// 
			PicBoxBottomLeft.Dock = System.Windows.Forms.DockStyle.Left;
			PicBoxBottomLeft.Image = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.V_T_base7;
			PicBoxBottomLeft.Location = new System.Drawing.Point(0, 0);
			PicBoxBottomLeft.Margin = new System.Windows.Forms.Padding(0);
			PicBoxBottomLeft.MaximumSize = new System.Drawing.Size(10, 3);
			PicBoxBottomLeft.Name = "PicBoxBottomLeft";
			PicBoxBottomLeft.Size = new System.Drawing.Size(10, 3);
			PicBoxBottomLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			PicBoxBottomLeft.TabIndex = 8;
			PicBoxBottomLeft.TabStop = false;
			// 
			// VSLayoutPanel
			// 
			VSLayoutPanel.AutoScroll = true;
			VSLayoutPanel.AutoScrollMinSize = new System.Drawing.Size(-1, 0);
			VSLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			VSLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			VSLayoutPanel.FlowBreakCount = 4;
			VSLayoutPanel.Location = new System.Drawing.Point(33, 19);
			VSLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			VSLayoutPanel.Name = "VSLayoutPanel";
			VSLayoutPanel.Size = new System.Drawing.Size(653, 195);
			VSLayoutPanel.TabIndex = 1;
			VSLayoutPanel.VideoEnable = false;
			VSLayoutPanel.WrapContents = false;
			// 
			// TitleBar
			// 
			TitleBar.BackColor = System.Drawing.Color.Transparent;
			TitleBar.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.Header2;
			TitleBar.Controls.Add((System.Windows.Forms.Control)VideoTitleLabel);
			TitleBar.Controls.Add((System.Windows.Forms.Control)pictureBox11);
			TitleBar.Controls.Add((System.Windows.Forms.Control)pictureBox10);
			TitleBar.Dock = System.Windows.Forms.DockStyle.Top;
			TitleBar.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			TitleBar.Location = new System.Drawing.Point(0, 0);
			TitleBar.MaximumSize = new System.Drawing.Size(0, 19);
			TitleBar.Name = "TitleBar";
			TitleBar.Size = new System.Drawing.Size(686, 19);
			TitleBar.TabIndex = 0;
			// 
			// VideoTitleLabel
			// 
			VideoTitleLabel.AutoSize = true;
			VideoTitleLabel.BackColor = System.Drawing.Color.Transparent;
			VideoTitleLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			VideoTitleLabel.Location = new System.Drawing.Point(7, 4);
			VideoTitleLabel.Name = "VideoTitleLabel";
			VideoTitleLabel.Size = new System.Drawing.Size(61, 12);
			VideoTitleLabel.TabIndex = 0;
			VideoTitleLabel.Text = "ビデオ会議";
			// 
			// pictureBox11
			// 
			pictureBox11.Dock = System.Windows.Forms.DockStyle.Right;
			pictureBox11.Image = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.Header3;
			pictureBox11.Location = new System.Drawing.Point(656, 0);
			pictureBox11.Name = "pictureBox11";
			pictureBox11.Size = new System.Drawing.Size(30, 19);
			pictureBox11.TabIndex = 1;
			pictureBox11.TabStop = false;
			// 
			// pictureBox10
			// 
			pictureBox10.Dock = System.Windows.Forms.DockStyle.Left;
			pictureBox10.Image = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.Header1;
			pictureBox10.Location = new System.Drawing.Point(0, 0);
			pictureBox10.Name = "pictureBox10";
			pictureBox10.Size = new System.Drawing.Size(10, 19);
			pictureBox10.TabIndex = 0;
			pictureBox10.TabStop = false;
			// 
			// VideoControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(65, 81, 100);
			this.Controls.Add((System.Windows.Forms.Control)VSLayoutPanel);
			this.Controls.Add((System.Windows.Forms.Control)ToolSideBar);
			this.Controls.Add((System.Windows.Forms.Control)TitleBar);
			this.Name = "VideoControl";
			this.Size = new System.Drawing.Size(686, 214);
			this.Load += new System.EventHandler(this.VideoControl_Load);
			ToolSideBar.ResumeLayout(false);
			panelCenterBase.ResumeLayout(false);
			ToolLayoutPanel.ResumeLayout(false);
			ToolLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.separaterPictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.separaterPictureBox2)).EndInit();
			ChengeRankPanel.ResumeLayout(false);
			ChengeRankPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.PicBoxCenterRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PicBoxCenterLeft)).EndInit();
			panelTopBase.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.PicBoxTopRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PicBoxTopLeft)).EndInit();
			panelBottomBase.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.PicBoxButtomRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PicBoxBottomLeft)).EndInit();
			TitleBar.ResumeLayout(false);
			TitleBar.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
			this.ResumeLayout(false);
		}

        /// <summary>
        /// RtcApSdkClientを取得します。
        /// </summary>
        public RtcApSdkClient ClientAp {
            // Returns the same object as videoClientAp, typed as its RtcApSdkClient base.
            // VideoControl_Disposed disposes it through this property.
            get { return videoClientAp; }
        }
        /// <summary>
        /// ビデオボタンプロパティ
        /// </summary>
        public bool VideoEnabled {
            get { return videoEnabled; }
            set {
                videoEnabled = value;
                // The panel is told first, so its boxes can react before the control is resized
                // below.
                VSLayoutPanel.VideoEnable = value;
                // The collapse runs only when the height differs from the collapsed height, so
                // setting false twice does nothing the second time.
                if (!videoEnabled) {
                    if (this.Size.Height != this.miniSize.Height) {
                        this.SendRecvVideoStopButton.Visible = false;
                        this.SendVideoStopButton.Visible = false;
                        this.separaterPictureBox1.Visible = false;
                        this.separaterPictureBox2.Visible = false;
                        // With the designer values, the tool bar becomes 61 x 61 and the control
                        // keeps its width but becomes 61 high. Because ToolLayoutPanel then sizes
                        // to its content, it shrinks to the buttons that are still visible.
                        this.ToolSideBar.Size = this.miniSize;
                        this.ToolLayoutPanel.AutoSize = true;
                        this.Size = new Size(this.Size.Width, this.miniSize.Height);
                    }
                } else {
                    // This restores the sizes captured in the constructor and shows the send
                    // buttons again. The same height check applies here.
                    if (this.Size.Height != this.defaultSize.Height) {
                        this.SendRecvVideoStopButton.Visible = true;
                        this.SendVideoStopButton.Visible = true;
                        this.separaterPictureBox1.Visible = true;
                        this.separaterPictureBox2.Visible = true;
                        // This brings back the 33 x 195 tool bar and the 686 x 214 control, which
                        // also undoes any size the host set in the meantime.
                        this.ToolSideBar.Size = this.defaultBarSize;
                        this.ToolLayoutPanel.AutoSize = false;
                        this.Size = this.defaultSize;
                    }
                }
            }
        }
        /// <summary>
        /// VideoSettingsプロパティ
        /// </summary>
        public IVideoSettings VideoSettings {
            // Returns the wrapper that the constructor created, or the one most recently assigned.
            get { return videoClientApWrapper; }
            // The cast throws InvalidCastException for any IVideoSettings that is not a
            // VideoClientWrapper.
            set { videoClientApWrapper = (VideoClientWrapper)value; }
        }
        /// <summary>
        /// ユーザ一覧更新ボタンプロパティ
        /// </summary>
        public bool UpdateUserList {
            // Reports the refresh button's Enabled state, which AddUser and SetPhoneStatus change
            // only for a host owner.
            get { return UpdateUserListButton.Enabled; }
        }
        /// <summary>
        /// 送信停止プロパティ
        /// </summary>
        public bool SendStop {
            get { return SendVideoStopButton.Selected; }
        }
        /// <summary>
        /// 送受信停止プロパティ
        /// </summary>
        public bool SendReceiveStop {
            get { return SendRecvVideoStopButton.Selected; }
        }
        /// <summary>
        /// 1step、2step切り替えプロパティ
        /// </summary>
        public bool StepChange {
            // True means one-row layout. The step buttons are kept mutually exclusive by OneStep
            // and TwoStep.
            get { return OneStepButton.Selected; }
        }
        /// <summary>
        /// 各コントロールの最小サイズプロパティ
        /// </summary>
        public Size MinimizationSize {
            // Returns Size.Empty until Load has computed the value.
            get { return this.minimizationSize; }
        }
        /// <summary>
        /// ドラッグアンドドロップを有効にするかどうかを取得・設定します。
        /// </summary>
        public bool DragAndDropEnable {
            get {
                return this._dragAndDropEnable;
            }
            set {
                // 以前と値が違って接続先があるなら
                if (this._dragAndDropEnable != value
                    && this.VSLayoutPanel.Controls != null) {

                    WatchBox watchBox;

                    // Every panel control is cast to WatchBox. Boxes created later take the stored
                    // value in AddUser.
                    foreach (Control con in VSLayoutPanel.Controls) {
                        watchBox = (WatchBox)con;
                        watchBox.AllowDrop = value;
                    }
                }
                this._dragAndDropEnable = value;
            }
    }

        /// <summary>
        /// コピー処理を実行できるかを返します
        /// </summary>
        public bool EnableCopy {
            get { return false; }
        }

        /// <summary>
        /// 切り取り処理を実行できるかを返します
        /// </summary>
        public bool EnableCut {
            get { return false; }
        }

        /// <summary>
        /// 貼り付け処理を実行できるかを返します
        /// </summary>
        public bool EnablePaste {
            get { return false; }
        }

        /// <summary>
        /// 削除処理を実行できるかを返します
        /// </summary>
        public bool EnableDelete {
            get { return false; }
        }

        #region Public Events
        /// <summary>
        /// Raised only when OneStep actually switches from the two-row layout. Its arguments carry
        /// the height that the host should give this control.
        /// </summary>
        public event OneStepEventHandler OneStepEvent {
            add { this.oneStepEvent += value; }
            remove { this.oneStepEvent -= value; }
        }

        private void OnOneStepEvent(StatusChangeEventArgs e) {
            if (this.oneStepEvent != null) {
                this.oneStepEvent(this, e);
            }
        }

        /// <summary>
        /// Raised only when TwoStep actually switches from the one-row layout.
        /// </summary>
        public event TwoStepEventHandler TwoStepEvent {
            add { this.twoStepEvent += value; }
            remove { this.twoStepEvent -= value; }
        }

        private void OnTwoStepEvent(StatusChangeEventArgs e) {
            if (this.twoStepEvent != null) {
                this.twoStepEvent(this, e);
            }
        }

        /// <summary>
        /// Raised on every scrollbar style change of the panel, after minimizationSize has been
        /// recomputed.
        /// </summary>
        public event MinimizationSizeChangedEventHandler MinimizationSizeChanged {
            add { this.minimizationSizeChanged += value; }
            remove { this.minimizationSizeChanged -= value; }
        }

        private void OnMinimizationSizeChanged(EventArgs e) {
            if (this.minimizationSizeChanged != null) {
                this.minimizationSizeChanged(this, e);
            }
        }

        /// <summary>
        /// Can only be subscribed through AddUserListRefreshEventHandler; no method removes a
        /// handler. The refresh button's click raises it.
        /// </summary>
        private event UserListRefreshEventHandler userListRefreshEvent;
        #endregion
        #region Constructors
        public VideoControl() {
            // This is read before anything else and is the UI context only if the constructor runs
            // on the UI thread. It is passed on to the SDK client.
            this._mainContext = SynchronizationContext.Current;
            InitializeComponent();

            // ログフォルダはCommon.LogUtilと統一
            string logPath = System.IO.Path.Combine(
                    LogUtil.TraceLogFolder, "DataMeeting");
            // One log level is shared by this control's log and the SDK client's log.
            int logLevel = LogUtil.GuiLogLevel;
            string functionName = "VideoControl";

            // LoggingNetのインスタンス生成
            _loggingNet = new LoggingNet(logPath);
            // でバックで使うログレベルの設定
            _loggingNet.SetoutLevel(logLevel);
            // ログファイルにデフォルトで出力される関数名
            _loggingNet.SetfunctionName(functionName);
            // ログファイルにデフォルトで出力されるファイル名
            _loggingNet.SetfileName("VideoControl.cs");

            // ビデオをSDKを使って操作するクラスを生成
            videoClientAp = new VideoClient(logPath);
            // Sdkが出力するログレベルを設定
            this.videoClientAp.LogLevel = logLevel;
            // Sdkが出力するログファイルの関数名を設定
            this.videoClientAp.LogFunctionName = functionName;

            this.videoClientAp.MainContext = this._mainContext;
            // Gives the SDK client a reference back to this control.
            this.videoClientAp.VideoControl = this;

            videoClientApWrapper = new VideoClientWrapper(this.videoClientAp);
            // Created before the timers and added to the panel below as its first control, which
            // is the position the rest of the class expects.
            senderWatchBox = new SenderWatchBox();
            toolTip = new ToolTip();

            videoEnabled = false;

            // These are captured right after InitializeComponent (686 x 214 and 33 x 195), before
            // any resize, because the VideoEnabled setter restores them.
            defaultSize = this.Size;
            minimumSize = Size.Empty;
            miniSize = Size.Empty;
            defaultBarSize = this.ToolSideBar.Size;
            // AutoStart is read here once, and Activate uses this copy.
            autoStart = VideoControlSettings.Default.AutoStart;

            // Selecting one-row here matches isChangeStep being false. Setting Selected directly
            // does not run OneStep, so no event is raised.
            OneStepButton.Selected = true;
            minimizationSize = Size.Empty;
            isChangeStep = false;
            fileDropData = null;

            // The square fitting the tool bar when video is off: 23 * 2 + 3 * 5 = 61, giving 61 x
            // 61 with the designer values.
            int localMiniSize = this.UpdateUserListButton.Size.Width * 2 + this.UpdateUserListButton.Margin.Right * 5;
            miniSize = new Size(localMiniSize, localMiniSize);
            // Disposed is raised when the control is disposed, which is when the SDK session is
            // ended.
            this.Disposed += new EventHandler(VideoControl_Disposed);
            VSLayoutPanel.ScrollbarStyleChanged += new VideoFlowLayoutPanel.ScrollbarStyleChangedEventHandler(VSLayoutPanel_ScrollbarStyleChanged);
            // Index 0 of the panel from now on; RemoveUser never removes it.
            VSLayoutPanel.Controls.Add(senderWatchBox);

            // 送信・受信停止ボタンの連打と送信停止ボタンの連打を制御するタイマ
            this._toggleLockTime = VideoControlSettings.Default.ToggleButtonLockTime;
            this._sendreceiveStopButtonLockTimer =
                new System.Timers.Timer(this._toggleLockTime);
            this._sendStopButtonLockTimer =
                new System.Timers.Timer(this._toggleLockTime);
            // AutoReset false makes each Start a single shot: one Elapsed per lock window.
            this._sendreceiveStopButtonLockTimer.AutoReset = false;
            this._sendStopButtonLockTimer.AutoReset = false;
            // Enabled starts both timers here, so one Elapsed occurs after the first window even
            // with no press. It only re-enables the buttons and clears the flags.
            this._sendreceiveStopButtonLockTimer.Enabled = true;
            this._sendStopButtonLockTimer.Enabled = true;
            // Both timers share one lock time but have separate handlers, so each handler
            // re-enables only its own button and clears only its own flag.
            this._sendreceiveStopButtonLockTimer.Elapsed +=
                new ElapsedEventHandler(this._sendreceiveStopButtonLockTimer_Elapsed);
            this._sendStopButtonLockTimer.Elapsed +=
                new ElapsedEventHandler(this._sendStopButtonLockTimer_Elapsed);
        }
        #endregion
        #region EventHandler for Timer
        /// <summary>
        /// Closes the send/receive lock window: the button can be pressed again, and
        /// StopSendReceive accepts calls again.
        /// </summary>
        private void _sendreceiveStopButtonLockTimer_Elapsed(object sender,
            System.Timers.ElapsedEventArgs e) {

            MethodInvoker process = null;

            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the button and flag
            // are updated through BeginInvoke on the UI thread.
            if (this.InvokeRequired) {
                if (process == null) {
                    process = delegate {
                        this.SendRecvVideoStopButton.Enabled = true;
                        this._sendreceiveLockFlag = false;
                    };
                }
                this.BeginInvoke(process);
            } else {
                this.SendRecvVideoStopButton.Enabled = true;
                this._sendreceiveLockFlag = false;
            }
        }
        /// <summary>
        /// 送信停止ボタン制御用タイマのイベント<br></br>
        /// 指定の時間動作したらイベント発生
        /// </summary>
        private void _sendStopButtonLockTimer_Elapsed(object sender,
            System.Timers.ElapsedEventArgs e) {

            MethodInvoker process = null;

            if (this.InvokeRequired) {
                if (process == null) {
                    process = delegate {
                        this.SendVideoStopButton.Enabled = true;
                        this._sendLockFlag = false;
                    };
                }
                this.BeginInvoke(process);
            } else {
                this.SendVideoStopButton.Enabled = true;
                this._sendLockFlag = false;
            }
        }
        #endregion


        #region Private Methods
        private void VideoControl_Disposed(object sender, EventArgs e) {
            // The using block disposes the client after End, once the block exits.
            using (videoClientAp) {
                this.videoClientAp.End();
            }
            ClientAp.Dispose();
        }

        /// <summary>
        /// Called at the start of each Activate, and it may show a modal dialog, so Activate has to
        /// run on the UI thread. On OK nothing is written here, and Activate reads whatever the
        /// settings hold afterwards.
        /// </summary>
        private void SelectCaptureDevice() {

            VideoControlSettings videoControlSettings
                = VideoControlSettings.Default;

            string name = videoControlSettings.CaptureDeviceName;
            Guid guid = videoControlSettings.CaptureDeviceGuid;

            using (CaptureDeviceSelector selector = new CaptureDeviceSelector()) {
                CaptureDeviceSelector.DeviceInfo[] infos = selector.GetVideoDeviceInfo();
                // A null list leaves the settings untouched and shows no dialog.
                if (infos != null) {
                    // With no device the saved choice is kept as it is, so Activate may still pass
                    // a device that is absent.
                    if (infos.Length <= 0) {
                        return;
                    } else if (infos.Length == 1) {
                        // A single device is saved as the choice, replacing any other saved device
                        // and showing no dialog.
                        videoControlSettings.CaptureDeviceGuid = infos[0].Guid;
                        videoControlSettings.CaptureDeviceName = infos[0].DeviceName;
                        videoControlSettings.Save();
                        return;
                    } else {
                        // With several devices, the saved choice is kept only if both GUID and
                        // name match one of them. Otherwise the user is asked.
                        foreach (CaptureDeviceSelector.DeviceInfo info in infos) {
                            if (info.Guid.Equals(guid)
                                && info.DeviceName == name) {
                                videoControlSettings.CaptureDeviceGuid = info.Guid;
                                videoControlSettings.CaptureDeviceName = info.DeviceName;
                                videoControlSettings.Save();
                                return;
                            }
                        }
                    }

                    CaptureDeviceDialog dialog = new CaptureDeviceDialog();
                    DialogResult result = dialog.ShowDialog();
                    // On cancel the choice is cleared in memory only, with no Save call. Activate
                    // then leaves the SDK device unset.
                    if (result != DialogResult.OK) {
                        videoControlSettings.CaptureDeviceGuid = Guid.Empty;
                        videoControlSettings.CaptureDeviceName = string.Empty;
                    }
                }
            }
        }

        #region IEdit Methods
        /// <summary>
        /// Order matters: the device and quality are given to the SDK before Begin, and the
        /// AutoStart mode is applied only after Begin returns.
        /// </summary>
        public void Activate() {

            // 動作前にログを出力
            _loggingNet.Debug("I_Activate");

            VideoControlSettings settings = VideoControlSettings.Default;

            // VideoControlSettings.Defaultの内容は
            // ユーザが設定を保存した時のみ更新する
            // PCスペックに見合わないビデオ設定でDataMeetingを
            // アクティベートしてしまうとビデオ設定が初期化され
            // 後の不具合の原因となり、大変見つけずらいので...
            SelectCaptureDevice();

            // Both GUID and name must be set. A partial choice leaves the SDK's device as it was.
            if (!settings.CaptureDeviceGuid.Equals(Guid.Empty) &&
                !string.IsNullOrEmpty(settings.CaptureDeviceName)) {
                // These are set only when both values are present, as checked above; otherwise the
                // SDK keeps the device it already has.
                this.videoClientAp.CaptureDeviceGuid = settings.CaptureDeviceGuid;
                this.videoClientAp.CaptureDeviceName = settings.CaptureDeviceName;
            }

            int quality = settings.VideoQuality;

            // Values other than 1 to 3 leave the SDK's quality unchanged.
            switch (quality) {
                case 1:
                    this.videoClientAp.VideoQualityValue =
                        VideoClient.VideoQuality.NORMAL;
                    break;

                case 2:
                    this.videoClientAp.VideoQualityValue =
                        VideoClient.VideoQuality.DATA1BW;
                    break;

                case 3:
                    this.videoClientAp.VideoQualityValue =
                        VideoClient.VideoQuality.DATA2BW;
                    break;
            }

            // If Begin throws, the auto-start step is skipped as well, and the failure is only
            // logged.
            try {
                // Reading Handle creates the control's window if it does not exist yet, so Begin
                // always gets a real window handle.
                videoClientAp.Begin(this.Handle, this.senderWatchBox.VideoWindow);

                // フラグによって送受信の状態を設定
                switch (this.autoStart) {
                    // Here both stop buttons keep whatever state they have, and the SDK is told to
                    // send and receive.
                    case (int)AutoStart.SendingReceiving:
                        this.videoClientAp.StartSend();
                        this.videoClientAp.StartReceive();
                        break;
                    // Selecting the send-stop button here also locks it for _toggleLockTime
                    // through its SelectedChanged handler.
                    case (int)AutoStart.Receiving:
                        this.videoClientAp.StopSend();
                        this.videoClientAp.StartReceive();
                        this.SendVideoStopButton.Selected = true;
                        break;
                    // Setting the send/receive button's selection keeps the UI in step with the
                    // stopped state. The send-only button stays unselected.
                    case (int)AutoStart.None:
                        this.videoClientAp.StopSend();
                        this.videoClientAp.StopReceive();
                        this.SendRecvVideoStopButton.Selected = true;
                        break;
                    // Any other value starts neither sending nor receiving.
                    default:
                        break;
                }
            } catch {
                _loggingNet.Error("Begin failure");
            }

            _loggingNet.Debug("O_Activate");
        }

        /// <summary>
        /// Ends the SDK session but leaves the boxes, the button states and the lock timers as they
        /// are.
        /// </summary>
        public void DeActivate() {

            _loggingNet.Information("I_DeActivate");
            if (this.videoClientAp != null) {
                this.videoClientAp.End();
            }
            _loggingNet.Information("O_DeActivate");
        }

        public void AddUser(string key, UserInfo userInfo) {
            _loggingNet.Debug("I_AddUser" + "(key:" + key + ")");
            // The owner's data goes into the single sender box. No new box is created, and no SDK
            // user is added for it.
            if (userInfo.Owner) {
                        // Refresh is disabled for a host on hold and enabled for a host
                        // otherwise, as in SetPhoneStatus.
                        if (userInfo.AttendeeType == AttendeeType.Host && userInfo.PhoneStatus == PhoneStatus.Hold) {
                                this.UpdateUserListButton.Enabled = false;
                            } else if (userInfo.AttendeeType == AttendeeType.Host) {
                                this.UpdateUserListButton.Enabled = true;
                            }
                            // The sender box takes the owner's key as its name. RemoveUser,
                            // SetPhoneStatus and SetDataMeetingStatus compare against that name to
                            // tell it apart from receivers.
                            this.senderWatchBox.Name = key;
                            this.senderWatchBox.PhoneNumber = userInfo.PhoneNumber;
                            this.senderWatchBox.UserName = userInfo.UserName;
                            this.senderWatchBox.AttendeeType = userInfo.AttendeeType;
                            this.senderWatchBox.DataMeetingStatus = userInfo.DataMeetingStatus;
                            this.senderWatchBox.PhoneStatus = userInfo.PhoneStatus;
                            this.senderWatchBox.AllowDrop = this._dragAndDropEnable;
            } else {
                // The count includes senderWatchBox, which the constructor adds first, so at most
                // seven receiver boxes fit beside it. The owner never reaches this branch, so it
                // is not limited here.
                if (VSLayoutPanel.Controls.Count == MAX_USER) {
                    _loggingNet.Error(
                        "The user can't be added anymore." + "(key:" + key
                        + ")");
                    return;
                }

                ReceiverWatchBox watchBox = new ReceiverWatchBox();
                watchBox.Name = key;
                watchBox.PhoneNumber = userInfo.PhoneNumber;
                watchBox.UserName = userInfo.UserName;
                watchBox.AttendeeType = userInfo.AttendeeType;
                watchBox.DataMeetingStatus = userInfo.DataMeetingStatus;
                watchBox.PhoneStatus = userInfo.PhoneStatus;
                // Takes the current VideoEnabled value when the box is created. The VideoEnabled
                // setter itself passes changes to the panel, not to each box.
                watchBox.VideoVisible = this.VideoEnabled;
                watchBox.AllowDrop = this._dragAndDropEnable;
                try {
                    if (TwoStepButton.Selected) {
                        // In two-row mode with four boxes already shown (sender plus three
                        // receivers), the break on the fourth box makes the new fifth box start
                        // the second row.
                        if (VSLayoutPanel.Controls.Count == 4) {
                            VSLayoutPanel.SetFlowBreak(VSLayoutPanel.Controls[3],
                                true);
                        }
                    }

                    // _isLoaded is set only in VideoControl_Load. Users added before that are
                    // queued with their video window and handed to the SDK when Load drains the
                    // list.
                    if (this._isLoaded) {
                        // Passes the phone number, IP address and the new box's video window. If
                        // this call throws, the catch below logs the failure and the box is never
                        // added to the panel.
                        this.videoClientAp.AddUser(userInfo.PhoneNumber,
                            userInfo.IPAddress,
                            watchBox.VideoWindow);
                    } else {

                        // This lock is shared with the delegate that VideoControl_Load posts, so a
                        // user added now is neither lost nor handed over twice.
                        lock (this._videoUserInfoList) {

                            _loggingNet.Debug("_videoUserInfoList lock");

                            VideoUserInfo videoUserInfo = new VideoUserInfo();
                            videoUserInfo.UserInfo = userInfo;
                            videoUserInfo.Control = watchBox.VideoWindow;
                            this._videoUserInfoList.Add(videoUserInfo);

                            _loggingNet.Debug("_videoUserInfoList unlock");
                        }
                    }

                    // The box is added after the SDK call or the queuing, so a user that the SDK
                    // rejected leaves no box behind.
                    VSLayoutPanel.Controls.Add(watchBox);
                    if (this.fileDropData != null) {
                        watchBox.AddFileDropEventHandler(this.fileDropData);
                    }
                } catch {
                    _loggingNet.Error("Add() failure");
                }
            }
            _loggingNet.Debug("O_AddUser");
        }

        /// <summary>
        /// Removes a receiver's box and its SDK user, then redoes the flow breaks for the rows that
        /// remain.
        /// </summary>
        public void RemoveUser(string key) {

            _loggingNet.Debug(
                "I_RemoveUser" + "(key:" + key + ")");

            // The sender box is never removed from the panel. A request for its key only logs and
            // returns.
            if (key == senderWatchBox.Name) {

                _loggingNet.Debug("O_RemoveUser");
                return;
            }

            //ビデオユーザから除外
            if (VSLayoutPanel.Controls.ContainsKey(key)) {
                // ContainsKey and the key indexer match the control's Name without regard to case.
                WatchBox watchBox = (WatchBox)VSLayoutPanel.Controls[key];
                if (watchBox is ReceiverWatchBox) {
                    // Only receiver boxes have an SDK user to delete.
                    this.videoClientAp.DeleteUser(key);
                }
                VSLayoutPanel.Controls.RemoveByKey(key);

                Control lastControl = null;
                // WrapContents is true only in two-row mode. After a removal the fourth remaining
                // box takes the row break, so rows stay at four boxes. For example, removing the
                // second of six boxes moves the break from the old fifth box to the new fourth
                // one.
                if (VSLayoutPanel.WrapContents) {
                    if (VSLayoutPanel.Controls.Count > 3) {
                        lastControl = VSLayoutPanel.Controls[3];
                        VSLayoutPanel.SetFlowBreak(lastControl, true);
                    }
                }
                // Every other break is cleared, including the one on the box that shifted out of
                // fourth place. In one-row mode lastControl stays null, so all breaks are cleared.
                foreach (Control con in VSLayoutPanel.Controls) {
                    if (VSLayoutPanel.GetFlowBreak(con)) {
                        if (lastControl == null || con != lastControl) {
                            VSLayoutPanel.SetFlowBreak(con, false);
                        }
                    }
                }
            } else {
                _loggingNet.Error(
                    "Remove failure. Not found such a User:" + "(key:" + key
                    + ")");
            }
            _loggingNet.Debug("O_RemoveUser");

        }

        /// <summary>
        /// Updates one box's phone status. An unknown key is only logged.
        /// </summary>
        public void SetPhoneStatus(string key, PhoneStatus phoneStatus) {

            _loggingNet.Debug(
                "I_SetPhoneStatus" + "(key:" + key + ")" + "(phoneStatus:" +
                phoneStatus + ")");

            // The key must already be a panel control. The sender box's name comes from AddUser,
            // and any other key is cast to ReceiverWatchBox.
            if (VSLayoutPanel.Controls.ContainsKey(key)) {
                if (key == senderWatchBox.Name) {
                    senderWatchBox.PhoneStatus = phoneStatus;
                    // Refresh is toggled only for a host: on hold it is off, otherwise on. For a
                    // non-host the button state is left as it is.
                    if (senderWatchBox.AttendeeType == AttendeeType.Host 
                        && phoneStatus == PhoneStatus.Hold) {
                        this.UpdateUserListButton.Enabled = false;
                    } else if(senderWatchBox.AttendeeType == AttendeeType.Host){
                        this.UpdateUserListButton.Enabled = true;
                    }
                } else {
                    ReceiverWatchBox receiverWatchBox =
                        (ReceiverWatchBox)VSLayoutPanel.Controls[key];
                    receiverWatchBox.PhoneStatus = phoneStatus;
                }
            } else {
                _loggingNet.Error(
                    "SetPhoneStatus failure. Not found such a User:" +
                    "(key:" + key + ")");
            }
            _loggingNet.Debug("O_SetPhoneStatus");

        }

        /// <summary>
        /// Follows the same lookup as SetPhoneStatus: the sender box is matched by name, and every
        /// other key is treated as a receiver.
        /// </summary>
        public void SetDataMeetingStatus(string key, DataMeetingStatus dataMeegingStatus) {

            _loggingNet.Debug(
                "I_SetDataMeetingStatus"
                + "(key:" + key + ")"
                + "(dataMeegingStatus:" + dataMeegingStatus + ")");

            if (VSLayoutPanel.Controls.ContainsKey(key)) {
                if (key == senderWatchBox.Name) {
                    senderWatchBox.DataMeetingStatus = dataMeegingStatus;
                } else {
                    ReceiverWatchBox receiverWatchBox =
                        (ReceiverWatchBox)VSLayoutPanel.Controls[key];
                    receiverWatchBox.DataMeetingStatus = dataMeegingStatus;
                }
            } else {
                _loggingNet.Error(
                    "SetDataMeetingStatus failure. Not found such a User:" +
                    "(key:" + key + ")");
            }
            _loggingNet.Debug("O_SetDataMeetingStatus");
        }

        /// <summary>
        /// Adds the handler to the sender box and to every receiver box that exists now, then
        /// stores it for boxes that are added later.
        /// </summary>
        public void AddFileDropEventHandler(FileDropEventHandler fileDrop) {
            _loggingNet.Debug(
                "I_AddFileDropEventHandler" + "(filedrop:" + fileDrop + ")");

            this.senderWatchBox.AddFileDropEventHandler(fileDrop);

            // senderWatchBox(Controls[0])はAddFileDropEventHandlerを行わない
            int endIndex = VSLayoutPanel.Controls.Count;
            // The cast assumes every control after the sender box is a ReceiverWatchBox.
            for (int contindex = 1; contindex < endIndex; contindex++) {
                ReceiverWatchBox receiverWatchBox =
                    (ReceiverWatchBox)VSLayoutPanel.Controls[contindex];
                receiverWatchBox.AddFileDropEventHandler(fileDrop);
            }
            // The handler is kept so that AddUser can attach it to receiver boxes created later.
            this.fileDropData = fileDrop;
            _loggingNet.Debug("O_AddFileDropEventHandler");
        }

        public void AddUserListRefreshEventHandler(
            UserListRefreshEventHandler refresh) {
            _loggingNet.Debug(
                "I_AddUserListRefreshEventHandler" + "(refresh:" + refresh +
                ")");

            this.userListRefreshEvent += refresh;
            _loggingNet.Debug("O_AddUserListRefreshEventHandler");
        }
        #endregion

        #endregion

        #region Public Methods
        /// <summary>
        /// Each accepted call flips the send-stop state. With a lock time of 1000 ms, calls at 0,
        /// 500 and 1200 ms stop sending, are dropped, and restart sending.
        /// </summary>
        public void StopSend() {
            // Calls within _toggleLockTime of the previous one are dropped. The lock timer's
            // Elapsed handler clears the flag again.
            if (this._sendLockFlag) {
                return;
            } else {
                this._sendLockFlag = true;
                // Setting Interval again before Start makes the lock window count from this call.
                this._sendStopButtonLockTimer.Interval =
                this._toggleLockTime;
                this._sendStopButtonLockTimer.Start();
                // Only the button state is flipped here. SendVideoStopButton_SelectedChanged makes
                // the SDK call and disables the button.
                if (this.SendVideoStopButton.Selected) {
                    this.SendVideoStopButton.Selected = false;
                } else {
                    this.SendVideoStopButton.Selected = true;
                }
            }
        }

        /// <summary>
        /// Works on the send/receive button the way StopSend works on the send button. Each
        /// accepted call flips between stopping both directions and resuming them.
        /// </summary>
        public void StopSendReceive() {

            if (this._sendreceiveLockFlag) {
                return;
            } else {
                // This has the same lock rule as StopSend, with its own flag and timer, so the two
                // buttons lock independently.
                this._sendreceiveLockFlag = true;
                this._sendreceiveStopButtonLockTimer.Interval =
                this._toggleLockTime;
                this._sendreceiveStopButtonLockTimer.Start();

                if (this.SendRecvVideoStopButton.Selected) {
                    this.SendRecvVideoStopButton.Selected = false;
                } else {
                    this.SendRecvVideoStopButton.Selected = true;
                }
            }
        }

        /// <summary>
        /// 停止している時だけ命令する。
        /// </summary>
        public void OneStep() {

            _loggingNet.Debug("I_OneStep");

            // isChangeStep true means two-row mode. When already one-row, the button is only
            // reselected, so clicking it cannot leave both step buttons off.
            if (isChangeStep) {
                // The panel changes its own layout before the buttons and isChangeStep are
                // updated.
                VSLayoutPanel.OneStep();
                OneStepButton.Selected = true;
                TwoStepButton.Selected = false;
                isChangeStep = false;
                int height = 0;
                if (VideoEnabled) {
                    // With video on, the one-row height is the minimum height plus one top margin
                    // of the sender box.
                    height = this.minimizationSize.Height
                       + senderWatchBox.Margin.Top;
                }else{
                   // With video off the host height is the title bar plus the collapsed bar: 19 +
                   // 61 = 80 with the designer values.
                   height = TitleBar.Height+miniSize.Height;}
     
                // The host receives the height it should apply; this control does not resize
                // itself here.
                OnOneStepEvent(new StatusChangeEventArgs(height));
            } else {
                OneStepButton.Selected = true;
            }
            _loggingNet.Debug("O_OneStep");
        }

        /// <summary>
        /// 停止している時だけ命令する。
        /// </summary>
        public void TwoStep() {

            _loggingNet.Debug("I_TwoStep");

            // When already two-row, the button is only reselected, and no event is raised.
            if (!isChangeStep) {
                // The panel is switched to two rows first, and then the break on the fourth box is
                // set here.
                VSLayoutPanel.TwoStep();
                TwoStepButton.Selected = true;
                OneStepButton.Selected = false;
                isChangeStep = true;
                // The break on the fourth box (sender plus three receivers) wraps later boxes onto
                // the second row.
                if (VSLayoutPanel.Controls.Count > 3) {
                    VSLayoutPanel.SetFlowBreak(VSLayoutPanel.Controls[3],
                        true);
                }
                int height = 0;
                if (VideoEnabled) {
                    // With video on, the second row adds one full sender-box height and two top
                    // margins to the minimum height.
                    height = this.minimizationSize.Height
                            + senderWatchBox.Height
                            + senderWatchBox.Margin.Top * 2;
                }else{
                    // Without video the second row is one box without its video window, so that
                    // window's height is subtracted.
                    height = this.minimizationSize.Height
                            + senderWatchBox.Height
                            + senderWatchBox.Margin.Top * 2-senderWatchBox.VideoWindow.Size.Height;}

                OnTwoStepEvent(new StatusChangeEventArgs(height));
            } else {
                TwoStepButton.Selected = true;
            }
            _loggingNet.Debug("O_TwoStep");
        }
        #endregion
        #region IEdit Member
        /// <summary>
        /// コピー処理を実行します
        /// </summary>
        public void Copy() {
        }

        /// <summary>
        /// 切り取り処理を実行します
        /// </summary>
        public void Cut() {
        }

        /// <summary>
        /// 貼り付け処理を実行します
        /// </summary>
        public void Paste() {
        }

        /// <summary>
        /// 削除処理を実行します
        /// </summary>
        public void Delete() {
        }

        #endregion
        #region Private Event
        /// <summary>
        /// Computes the minimum size, sets the tool tips and the localized title, then marks the
        /// control loaded and posts the queued users to the SDK. An exception anywhere in this is
        /// only logged.
        /// </summary>
        private void VideoControl_Load(object sender, EventArgs e) {

            this._loggingNet.Information("I_VideoControl_Load");

            try {
                // This is recomputed in VSLayoutPanel_ScrollbarStyleChanged, which also notifies
                // the host through MinimizationSizeChanged.
                this.minimizationSize = new Size(this.ToolSideBar.Width + this.VSLayoutPanel.MinimizationSize.Width
                                               , this.TitleBar.Height + this.VSLayoutPanel.MinimizationSize.Height);

                // 各ボタンのツールチップにメッセージ設定
                this.toolTip.SetToolTip(this.UpdateUserListButton.ToolTipControl
                        , MessageUtil.GetMessageString("2_2_2_0 Video_Button_UpdataUserList"));
                this.toolTip.SetToolTip(this.SendVideoStopButton.ToolTipControl
                        , MessageUtil.GetMessageString("2_2_2_0 Video_Button_SendStop"));
                this.toolTip.SetToolTip(this.SendRecvVideoStopButton.ToolTipControl
                        , MessageUtil.GetMessageString("2_2_2_0 Video_Button_SendReceiveStop"));
                this.toolTip.SetToolTip(this.OneStepButton.ToolTipControl
                        , MessageUtil.GetMessageString("2_2_2_0 Video_Button_Step1"));
                this.toolTip.SetToolTip(this.TwoStepButton.ToolTipControl
                        , MessageUtil.GetMessageString("2_2_2_0 Video_Button_Step2"));

                // The font and text from the message resources replace the designer's font and
                // title.
                this.VideoTitleLabel.Font = MessageUtil.GetMessageFont("$font_Video_HeaderTitleFont");
                this.VideoTitleLabel.Text = MessageUtil.GetMessageString("2_2_1_0 Video_Title_Attendees");
                // This is set before the drain is posted. AddUser calls from now on go straight to
                // the SDK instead of the queue.
                this._isLoaded = true;

                // The queued users are added after Load returns. The list is cleared inside the
                // lock so that each user is added only once.
                MethodInvoker process = delegate {

                    // The posted delegate runs later on the UI thread, and this lock keeps a
                    // concurrent AddUser from changing the list while it is drained.
                    lock (this._videoUserInfoList) {
                        
                        _loggingNet.Debug("_videoUserInfoList lock");

                        foreach (VideoUserInfo videoUserInfo in this._videoUserInfoList) {

                            videoClientAp.AddUser(videoUserInfo.UserInfo.PhoneNumber,
                                videoUserInfo.UserInfo.IPAddress,
                                videoUserInfo.Control);
                        }

                        // Listをクリア
                        this._videoUserInfoList.Clear();

                        _loggingNet.Debug("_videoUserInfoList unlock");
                    }
                };

                // BackgroundWorkerではイベントが投げられないので
                this.BeginInvoke(process);
            } catch (Exception ex) {

                this._loggingNet.Error(
                    String.Format("VideoControl_Load Error Exception:{0}",
                    ex.ToString()));
            }
            this._loggingNet.Information("O_VideoControl_Load");
        }
        #endregion
        #region Private Events
        /// <summary>
        /// Forwards the refresh button as the sender, not this control, so handlers see the button.
        /// </summary>
        private void UpdateUserListButton_Click(object sender, EventArgs e) {
            if (userListRefreshEvent != null) {
                userListRefreshEvent(sender, e);
            }
        }

        private void OneStepButton_Click(object sender, EventArgs e) {
            OneStep();
        }

        private void TwoStepButton_Click(object sender, EventArgs e) {
            TwoStep();
        }

        /// <summary>
        /// Runs on every change of Selected, including those made by StopSend and by Activate's
        /// Receiving mode, so each change also restarts the send lock timer.
        /// </summary>
        private void SendVideoStopButton_SelectedChanged(object sender, EventArgs e) {

            _loggingNet.Debug("I_StopSend");

            // The button stays disabled until the lock timer's Elapsed handler re-enables it on
            // the UI thread.
            this.SendVideoStopButton.Enabled = false;
            this._sendStopButtonLockTimer.Interval =
                this._toggleLockTime;
            this._sendStopButtonLockTimer.Start();
            // Stopping always reaches the SDK. Resuming does so only while send/receive-stop is
            // off, so sending stays stopped until that button is released too.
            if (this.SendVideoStopButton.Selected) {
                videoClientAp.StopSend();
            } else if (this.SendRecvVideoStopButton.Selected == false) {
                videoClientAp.StartSend();
            }
            _loggingNet.Debug("O_StopSend");
        }

        /// <summary>
        /// Disables the button and restarts its lock timer on every change, as the send handler
        /// does.
        /// </summary>
        private void SendRecvVideoStopButton_SelectedChanged(object sender, EventArgs e) {

            _loggingNet.Debug("I_StopSendReceive");

            this.SendRecvVideoStopButton.Enabled = false;
            this._sendreceiveStopButtonLockTimer.Interval =
                this._toggleLockTime;
            this._sendreceiveStopButtonLockTimer.Start();
            if (this.SendRecvVideoStopButton.Selected) {
                videoClientAp.StopSend();
                videoClientAp.StopReceive();
            } else {
                videoClientAp.StartReceive();
                // Receiving always resumes, but sending resumes only if the send-only stop is not
                // selected, so both buttons must be off for video to be sent.
                if (!this.SendVideoStopButton.Selected) {
                    videoClientAp.StartSend();
                }
            }
            _loggingNet.Debug("O_StopSendReceive");
        }

        /// <summary>
        /// Shared by all five tool buttons. Tab and Shift+Tab move focus among this control's tab
        /// stops, going into nested controls and wrapping at the ends, while Ctrl+Tab is left to
        /// normal handling.
        /// </summary>
        private void VideoControl_PreviewKeyDown(object sender,
            PreviewKeyDownEventArgs e) {
            //Tab が押されているかどうか調べる
            if (e.KeyCode == Keys.Tab && !e.Control) {
                //前のコントロールにフォーカスを移動するか調べる
                bool forward = true;
                if (e.Shift) {
                    forward = false;
                }
                //次のコントロールを選択する
                this.SelectNextControl((Control)sender, forward, true,
                    true, true);
                //KeyDownイベントハンドラでTABが処理されないようにする
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Uses the same formula as Load: the tool bar's width plus the panel's minimum width, by
        /// the title bar's height plus the panel's minimum height.
        /// </summary>
        private void VSLayoutPanel_ScrollbarStyleChanged(object sender, ScrollbarStyleChangedEventArgs args) {
            this.minimizationSize = new Size(this.ToolSideBar.Width + this.VSLayoutPanel.MinimizationSize.Width,
                                             this.TitleBar.Height + this.VSLayoutPanel.MinimizationSize.Height);
            // The host is told on every scrollbar style change, even if the computed size did not
            // change.
            OnMinimizationSizeChanged(EventArgs.Empty);
        }
        #endregion
    }
}
