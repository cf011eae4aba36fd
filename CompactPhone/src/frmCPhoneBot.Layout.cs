/*
 * Builds the phone's whole control tree in code, using bitmaps drawn at run time instead of stored
 * images. Small factories create a button, menu item or pane, wire its click handler and, for tool
 * strip buttons, add it to its strip. InitializeComponent calls them in an order where each strip
 * exists before the helpers that fill it. The form itself receives the closed, top, opened and TV
 * panels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1;
using TorvoTix.Controls;
using Strings = Constants.Strings;

namespace CompactPhone
{
    // The layout of frmCPhoneBot, rebuilt from its fields and the code that uses them. The phone is
    // STANDARD_WIDTH wide: the top screen (pnlTop: title, view buttons tsTop, list lbTop) over the
    // bottom (pnlOpened: the four main buttons, the dial pad pnlDial or the feature buttons pnlMenu,
    // and the volume); closed, only pnlClosed shows. pnlBack holds the video panes of the TV view.
    // LoadImages sizes and places the panels from their skins at load.
    partial class frmCPhoneBot
    {
        // Placeholder images of the lists: direction (in, out), lamps (active, held, ringing).
        private static ImageList Images(IContainer container, int size, params Color[] colors)
        {
            // Each color becomes one image, so the list index follows the argument order.
            ImageList list = new ImageList(container);
            list.ColorDepth = ColorDepth.Depth24Bit;
            list.ImageSize = new Size(size, size);
            foreach (Color c in colors)
            {
                Bitmap bmp = new Bitmap(size, size);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Magenta);
                    using (Brush b = new SolidBrush(c))
                        g.FillEllipse(b, 2, 2, size - 4, size - 4);
                }
                list.Images.Add(bmp);
            }
            list.TransparentColor = Color.Magenta;
            return list;
        }

        private static Bitmap KeyImage(int width, int height, Color color)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The rectangle is inset by one pixel, which leaves a one-pixel magenta frame
                // around the key.
                g.Clear(Color.Magenta);
                using (Brush b = new SolidBrush(color))
                    g.FillRectangle(b, 1, 1, width - 2, height - 2);
            }
            return bmp;
        }

        private ToolStripButton Feature(string name, string text, EventHandler click)
        {
            ToolStripButton b = new ToolStripButton();
            b.Name = name;
            b.Text = text;
            b.ToolTipText = text;
            b.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            b.TextImageRelation = TextImageRelation.ImageAboveText;
            b.AutoSize = false;
            // With AutoSize off, every feature button is a fixed 58x48 cell, and pnlButtons'
            // 188-pixel width limit wraps them into rows.
            b.Size = new Size(58, 48);
            b.Click += click;
            // The button joins pnlButtons here, so pnlButtons must be created before the first
            // call.
            pnlButtons.Items.Add(b);
            return b;
        }

        private ToolStripMenuItem Item(string name, string text, EventHandler click)
        {
            ToolStripMenuItem m = new ToolStripMenuItem(text);
            m.Name = name;
            // A null handler gives a parent item such as View or Help, which only opens its
            // drop-down.
            if (click != null) m.Click += click;
            return m;
        }

        /// <summary>
        /// Dial keys use a 3x4 grid; for i = 10 (btn0), the column is 10 % 3 = 1 and the row is 10
        /// / 3 = 3, so the key sits at (75, 130).
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            SuspendLayout();
            ilDirection = Images(components, 16, Color.SeaGreen, Color.SteelBlue);
            ilLamps = Images(components, 16, Color.LimeGreen, Color.Orange, Color.Red);
            ilMotion = Images(components, 16, Color.Gray, Color.DarkGray);
            ilButtons = Images(components, 24, Color.Gray, Color.DarkGray);
            tmrStatus = new Timer(components);
            tmrKeyPress = new Timer(components);
            tmrClipboard = new Timer(components);
            tmrStatus.Interval = 1000;
            tmrStatus.Enabled = true;
            tmrStatus.Tick += tmrStatus_Tick;
            tmrKeyPress.Tick += delegate { tmrKeyPress.Stop(); Cursor = Cursors.Default; };
            tmrClipboard.Interval = 500;
            tmrClipboard.Tick += tmrClipboard_Tick;

            // context menu of the phone
            cmMenu = new ContextMenuStrip(components);
            mnuOpen = Item("mnuOpen", Strings.GetString("Open"), mnuOpen_Click);
            mnuClose = Item("mnuClose", Strings.GetString("Close"), mnuClose_Click);
            mnuView = Item("mnuView", Strings.GetString("View"), null);
            mnuWindow = Item("mnuWindow", Strings.GetString("Window"), mnuWindow_Click);
            mnuToolbar = Item("mnuToolbar", Strings.GetString("Toolbar"), mnuToolbar_Click);
            mnuView.DropDownItems.AddRange(new ToolStripItem[] { mnuWindow, mnuToolbar });
            mnuLinks = Item("mnuLinks", Strings.GetString("Links"), null);
            helpToolStripMenuItem = Item("helpToolStripMenuItem", Strings.GetString("Help"), null);
            contentsToolStripMenuItem = Item("contentsToolStripMenuItem", Strings.GetString("Contents"), contentsToolStripMenuItem_Click);
            aboutToolStripMenuItem = Item("aboutToolStripMenuItem", Strings.GetString("About"), aboutToolStripMenuItem_Click);
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { contentsToolStripMenuItem, aboutToolStripMenuItem });
            mnuExit = Item("mnuExit", Strings.GetString("Exit"), mnuExit_Click);
            cmMenu.Items.AddRange(new ToolStripItem[] { mnuOpen, mnuClose, mnuView, mnuLinks, helpToolStripMenuItem, mnuExit });
            cmMenu.Name = "cmMenu";

            // context menu of the call list
            cmCalls = new ContextMenuStrip(components);
            cmNote = Item("cmNote", Strings.GetString("Note"), cmNote_Click);
            cmRedirect = Item("cmRedirect", Strings.GetString("Redirect"), cmRedirect_Click);
            cmRemove = Item("cmRemove", Strings.GetString("Remove"), cmRemove_Click);
            cmCalls.Items.AddRange(new ToolStripItem[] { cmNote, cmRedirect, cmRemove });
            cmCalls.Name = "cmCalls";

            // context menu of a video pane
            cmVideo = new ContextMenuStrip(components);
            mnuEndCall = Item("mnuEndCall", Strings.GetString("VideoEnd"), mnuEndCall_Click);
            toolStripSeparator1 = new ToolStripSeparator();
            chatToolStripMenuItem = Item("chatToolStripMenuItem", Strings.GetString("Chat"), btnChat_Click);
            whiteboardToolStripMenuItem = Item("whiteboardToolStripMenuItem", Strings.GetString("Whiteboard"), btnWhiteboard_Click);
            applicationSharingToolStripMenuItem = Item("applicationSharingToolStripMenuItem", Strings.GetString("Share"), btnShare_Click);
            fileTransferToolStripMenuItem = Item("fileTransferToolStripMenuItem", Strings.GetString("FileTransfer"), btnFTP_Click);
            mnuShareEnd = Item("mnuShareEnd", Strings.GetString("EndSharing"), mnuShareEnd_Click);
            cmVideo.Items.AddRange(new ToolStripItem[] { mnuEndCall, toolStripSeparator1, chatToolStripMenuItem, whiteboardToolStripMenuItem,
                applicationSharingToolStripMenuItem, fileTransferToolStripMenuItem, mnuShareEnd });
            cmVideo.Name = "cmVideo";
            cmVideo.Opening += cmVideo_Opening;

            // top screen
            pnlTop = new Panel();
            lblTitle = new Label();
            picMax = new PictureBox();
            picClose = new PictureBox();
            tsTop = new ToolStrip();
            lbTop = new ListBox();
            pnlTop.SuspendLayout();
            pnlTop.Name = "pnlTop";
            pnlTop.Size = new Size(STANDARD_WIDTH, STANDARD_HEIGHT);
            pnlTop.ContextMenuStrip = cmMenu;
            pnlTop.MouseDown += pnlTop_MouseDown;
            lblTitle.BackColor = Color.Transparent;
            lblTitle.ForeColor = Color.White;
            lblTitle.Location = new Point(12, 10);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(166, 18);
            lblTitle.MouseDown += pnlTop_MouseDown;
            picMax.BackgroundImage = KeyImage(14, 14, Color.SteelBlue);
            picMax.Location = new Point(184, 10);
            picMax.Name = "picMax";
            picMax.Size = new Size(14, 14);
            picMax.Click += picMax_Click;
            picClose.BackgroundImage = KeyImage(14, 14, Color.IndianRed);
            picClose.Location = new Point(204, 10);
            picClose.Name = "picClose";
            picClose.Size = new Size(14, 14);
            picClose.Click += picClose_Click;
            tsTop.Dock = DockStyle.None;
            tsTop.GripStyle = ToolStripGripStyle.Hidden;
            tsTop.Location = new Point(8, 32);
            tsTop.Name = "tsTop";
            tsTop.Size = new Size(214, 25);
            tbDir = ViewButton("tbDir", "Company", tbDir_Click);
            tbContacts = ViewButton("tbContacts", "Shared", tbDir_Click);
            tbPersonal = ViewButton("tbPersonal", "Personal", tbDir_Click);
            tbAllCalls = ViewButton("tbAllCalls", "All", tbLog_Click);
            tbMissed = ViewButton("tbMissed", "Missed", tbLog_Click);
            tbInbound = ViewButton("tbInbound", "Inbound", tbLog_Click);
            tbOutbound = ViewButton("tbOutbound", "Outbound", tbLog_Click);
            lbTop.BackColor = Color.FromArgb(22, 22, 49);
            lbTop.BorderStyle = BorderStyle.None;
            lbTop.DrawMode = DrawMode.OwnerDrawVariable;
            lbTop.ForeColor = Color.White;
            lbTop.IntegralHeight = false;
            lbTop.Location = new Point(8, 60);
            lbTop.Name = "lbTop";
            lbTop.Size = new Size(214, 278);
            lbTop.ContextMenuStrip = cmCalls;
            pnlTop.Controls.AddRange(new Control[] { lblTitle, picMax, picClose, tsTop, lbTop });

            // bottom: the four main buttons
            pnlOpened = new Panel();
            pnlMainMenu = new Panel();
            btnAnswer = MainButton("btnAnswer", Strings.GetString("Answer"), Color.SeaGreen, 0, btnAnswer_Click);
            btnCallLog = MainButton("btnCallLog", Strings.GetString("CallLog"), Color.SteelBlue, 1, btnCallLog_Click);
            btnDir = MainButton("btnDir", Strings.GetString("Directory"), Color.SteelBlue, 2, btnDir_Click);
            btnDrop = MainButton("btnDrop", Strings.GetString("HangUp"), Color.IndianRed, 3, btnDrop_Click);
            pnlOpened.SuspendLayout();
            pnlOpened.Name = "pnlOpened";
            pnlOpened.Size = new Size(STANDARD_WIDTH, STANDARD_HEIGHT);
            pnlOpened.ContextMenuStrip = cmMenu;
            pnlOpened.MouseDown += pnlOpened_MouseDown;
            pnlOpened.MouseUp += pnlOpened_MouseUp;
            pnlOpened.MouseMove += pnlOpened_MouseMove;
            pnlOpened.MouseClick += pnlOpened_MouseClick;
            pnlOpened.MouseDoubleClick += pnlOpened_MouseDoubleClick;
            pnlMainMenu.BackColor = Color.Transparent;
            pnlMainMenu.Location = new Point(11, 10);
            pnlMainMenu.Name = "pnlMainMenu";
            pnlMainMenu.Size = new Size(208, 60);
            pnlMainMenu.Controls.AddRange(new Control[] { btnAnswer, btnCallLog, btnDir, btnDrop });

            // bottom: the dial pad, with the menu key under 0; the tag is the digit's index in dialpad
            pnlDial = new Panel();
            pnlDial.BackColor = Color.Transparent;
            pnlDial.Location = new Point(11, 74);
            pnlDial.Name = "pnlDial";
            pnlDial.Size = new Size(208, 220);
            PictureButton[] keys = {
                btn1 = new PictureButton(), btn2 = new PictureButton(), btn3 = new PictureButton(),
                btn4 = new PictureButton(), btn5 = new PictureButton(), btn6 = new PictureButton(),
                btn7 = new PictureButton(), btn8 = new PictureButton(), btn9 = new PictureButton(),
                btnaster = new PictureButton(), btn0 = new PictureButton(), btnPound = new PictureButton() };
            string[] keyNames = { "btn1", "btn2", "btn3", "btn4", "btn5", "btn6", "btn7", "btn8", "btn9", "btnaster", "btn0", "btnPound" };
            for (int i = 0; i < keys.Length; i++)
            {
                PictureButton k = keys[i];
                ((ISupportInitialize)k).BeginInit();
                k.BackColor = Color.Transparent;
                k.Location = new Point(9 + (i % 3) * 66, 1 + (i / 3) * 43);
                k.Size = new Size(58, 40);
                k.Name = keyNames[i];
                k.MakeTransparent = true;
                k.NormalImage = KeyImage(58, 40, Color.DimGray);
                k.PressedImage = KeyImage(58, 40, Color.Gray);
                k.Tag = dialpad.IndexOf("123456789*0#"[i]);
                k.Click += dialKey_Click;
                ((ISupportInitialize)k).EndInit();
                pnlDial.Controls.Add(k);
            }
            btnMenu = new PictureButton();
            ((ISupportInitialize)btnMenu).BeginInit();
            btnMenu.BackColor = Color.Transparent;
            btnMenu.Location = new Point(75, 176);
            btnMenu.Size = new Size(58, 36);
            btnMenu.Name = "btnMenu";
            btnMenu.MakeTransparent = true;
            btnMenu.NormalImage = KeyImage(58, 36, Color.SlateGray);
            btnMenu.PressedImage = KeyImage(58, 36, Color.Gray);
            btnMenu.Click += btnMenu_Click;
            ((ISupportInitialize)btnMenu).EndInit();
            pnlDial.Controls.Add(btnMenu);

            // bottom: the feature buttons, wrapped in a scrolling panel
            pnlMenu = new FlowLayoutPanel();
            pnlButtons = new ToolStrip();
            pnlMenu.AutoScroll = true;
            pnlMenu.BackColor = Color.FromArgb(22, 22, 49);
            pnlMenu.Location = new Point(11, 74);
            pnlMenu.Name = "pnlMenu";
            pnlMenu.Size = new Size(208, 220);
            pnlButtons.SuspendLayout();
            pnlButtons.Dock = DockStyle.None;
            pnlButtons.GripStyle = ToolStripGripStyle.Hidden;
            pnlButtons.LayoutStyle = ToolStripLayoutStyle.Flow;
            pnlButtons.BackColor = Color.FromArgb(22, 22, 49);
            pnlButtons.ForeColor = Color.White;
            pnlButtons.Name = "pnlButtons";
            pnlButtons.AutoSize = true;
            pnlButtons.MaximumSize = new Size(188, 0);
            btnAns = Feature("btnAns", Strings.GetString("Answer"), btnAns_Click);
            btnHold = Feature("btnHold", Strings.GetString("Hold"), btnHold_Click);
            btnTransfer = Feature("btnTransfer", Strings.GetString("Transfer"), btnTransfer_Click);
            btnHangup = Feature("btnHangup", Strings.GetString("HangUp"), btnHangup_Click);
            btnDial = Feature("btnDial", Strings.GetString("Dial"), btnDial_Click);
            btnConf = Feature("btnConf", Strings.GetString("Conference"), btnConf_Click);
            btnRecord = Feature("btnRecord", Strings.GetString("Record"), btnRecord_Click);
            btnRedial = Feature("btnRedial", Strings.GetString("Redial"), btnRedial_Click);
            btnPark = Feature("btnPark", Strings.GetString("Park"), btnPark_Click);
            btnUnpark = Feature("btnUnpark", Strings.GetString("Unpark"), btnUnpark_Click);
            btnPage = Feature("btnPage", Strings.GetString("Page"), btnPage_Click);
            btnFwd = Feature("btnFwd", Strings.GetString("Forward"), btnFwd_Click);
            btnDND = Feature("btnDND", Strings.GetString("DND"), btnDND_Click);
            btnDirPickup = Feature("btnDirPickup", Strings.GetString("Pickup"), btnDirPickup_Click);
            btnGrpPickup = Feature("btnGrpPickup", Strings.GetString("GroupPickup"), btnGrpPickup_Click);
            btnOtherGrp = Feature("btnOtherGrp", Strings.GetString("OtherGroup"), btnOtherGrp_Click);
            btnBarge = Feature("btnBarge", Strings.GetString("Barge"), btnBarge_Click);
            btnVoiceOver = Feature("btnVoiceOver", Strings.GetString("VoiceOver"), btnVoiceOver_Click);
            btnMusic = Feature("btnMusic", Strings.GetString("Music"), btnMusic_Click);
            btnCustMsg = Feature("btnCustMsg", Strings.GetString("CustomMessage"), btnCustMsg_Click);
            btnAutoCB = Feature("btnAutoCB", Strings.GetString("AutoCallback"), btnAutoCB_Click);
            btnCBReq = Feature("btnCBReq", Strings.GetString("CallbackRequest"), btnCBReq_Click);
            btnAutoRedial = Feature("btnAutoRedial", Strings.GetString("AutoRedial"), btnAutoRedial_Click);
            btnRedirect = Feature("btnRedirect", Strings.GetString("Redirect"), btnRedirect_Click);
            btnVoiceMail = Feature("btnVoiceMail", Strings.GetString("VoiceMail"), btnVoiceMail_Click);
            btnNight = Feature("btnNight", Strings.GetString("Night"), btnNight_Click);
            btnNote = Feature("btnNote", Strings.GetString("Note"), btnNote_Click);
            btnMsg = Feature("btnMsg", Strings.GetString("QuickMessage"), btnMsg_Click);
            btnPhoneMsg = Feature("btnPhoneMsg", Strings.GetString("PhoneMessage"), btnPhoneMsg_Click);
            btnVideo = Feature("btnVideo", Strings.GetString("Video"), btnVideo_Click);
            btnChat = Feature("btnChat", Strings.GetString("Chat"), btnChat_Click);
            btnShare = Feature("btnShare", Strings.GetString("Share"), btnShare_Click);
            btnWhiteboard = Feature("btnWhiteboard", Strings.GetString("Whiteboard"), btnWhiteboard_Click);
            btnFTP = Feature("btnFTP", Strings.GetString("FileTransfer"), btnFTP_Click);
            btnDataConf = Feature("btnDataConf", Strings.GetString("DataConference"), btnDataConf_Click);
            btnXLMeeting = Feature("btnXLMeeting", Strings.GetString("XLMeeting"), btnXLMeeting_Click);
            btnCustomWindow = Feature("btnCustomWindow", Strings.GetString("CustomWindow"), btnCustomWindow_Click);
            btnHead = Feature("btnHead", Strings.GetString("Headset"), btnHead_Click);
            btnSwitch = Feature("btnSwitch", Strings.GetString("Switch"), btnSwitch_Click);
            pnlMenu.Controls.Add(pnlButtons);

            volumeControl1 = new VolumeControl();
            volumeControl1.Location = new Point(11, 300);
            volumeControl1.Name = "volumeControl1";
            volumeControl1.Size = new Size(208, 36);
            pnlOpened.Controls.AddRange(new Control[] { pnlMainMenu, pnlDial, pnlMenu, volumeControl1 });

            // closed phone
            pnlClosed = new Panel();
            lblInfo = new Label();
            pnlClosed.Name = "pnlClosed";
            pnlClosed.Size = new Size(STANDARD_WIDTH, STANDARD_HEIGHT);
            pnlClosed.ContextMenuStrip = cmMenu;
            pnlClosed.MouseDown += pnlClosed_MouseDown;
            pnlClosed.MouseUp += pnlClosed_MouseUp;
            pnlClosed.MouseClick += pnlClosed_MouseClick;
            pnlClosed.MouseDoubleClick += pnlClosed_MouseDoubleClick;
            lblInfo.BackColor = Color.Transparent;
            lblInfo.ForeColor = Color.White;
            lblInfo.Name = "lblInfo";
            lblInfo.Size = new Size(190, 40);
            lblInfo.Location = new Point(20, 157);
            lblInfo.TextAlign = ContentAlignment.MiddleCenter;
            lblInfo.MouseDown += pnlClosed_MouseDown;
            lblInfo.MouseDoubleClick += pnlClosed_MouseDoubleClick;
            pnlClosed.Controls.Add(lblInfo);

            // TV view: the self pane and three partner panes in a row (the small size shows two), the video tool bar and the exit box
            pnlBack = new Panel();
            pnlBack.Name = "pnlBack";
            pnlBack.Size = new Size(VIDEO2_WIDTH, VIDEO_HEIGHT);
            pnlBack.Visible = false;
            pnlBack.MouseDown += pnlBack_MouseDown;
            pnlBack.MouseUp += pnlBack_MouseUp;
            rpSelf = VideoPane("rpSelf", 12, 8);
            rpVideo1 = VideoPane("rpVideo1", 204, 8);
            rpVideo2 = VideoPane("rpVideo2", 396, 8);
            rpVideo3 = VideoPane("rpVideo3", 588, 8);
            rpVideo1.ContextMenuStrip = cmVideo;
            rpVideo2.ContextMenuStrip = cmVideo;
            rpVideo3.ContextMenuStrip = cmVideo;
            tsVideo = new ToolStrip();
            tsVideo.Dock = DockStyle.None;
            tsVideo.GripStyle = ToolStripGripStyle.Hidden;
            tsVideo.Name = "tsVideo";
            toolStripLabel1 = new ToolStripLabel(Strings.GetString("Video"));
            btnPreview = VideoButton("btnPreview", "Preview", btnPreview_Click);
            btnMask = VideoButton("btnMask", "Mask", btnMask_Click);
            btnMirror = VideoButton("btnMirror", "Mirror", btnMirror_Click);
            btnPause = VideoButton("btnPause", "Pause", btnPause_Click);
            btnPlay = VideoButton("btnPlay", "Play", btnPlay_Click);
            btnStop = VideoButton("btnStop", "Stop", btnStop_Click);
            btnAdd = VideoButton("btnAdd", "Add", btnAdd_Click);
            btnSize = new ToolStripDropDownButton(Strings.GetString("Size"));
            btnSize.Name = "btnSize";
            mnuSmall = Item("mnuSmall", Strings.GetString("Small"), mnuSmall_Click);
            mnuLarge = Item("mnuLarge", Strings.GetString("Large"), mnuLarge_Click);
            btnSize.DropDownItems.AddRange(new ToolStripItem[] { mnuSmall, mnuLarge });
            tsVideo.Items.Insert(0, toolStripLabel1);
            tsVideo.Items.Add(btnSize);
            btnExit = new Button();
            btnExit.FlatStyle = FlatStyle.Flat;
            btnExit.BackColor = Color.IndianRed;
            btnExit.Location = new Point(VIDEO2_WIDTH - 24, 4);
            btnExit.Name = "btnExit";
            btnExit.Size = new Size(16, 16);
            btnExit.Click += btnExit_Click;
            pnlBack.Controls.AddRange(new Control[] { rpSelf, rpVideo1, rpVideo2, rpVideo3, tsVideo, btnExit });

            // frmCPhoneBot
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(STANDARD_WIDTH, STANDARD_HEIGHT);
            ContextMenuStrip = cmMenu;
            Controls.AddRange(new Control[] { pnlClosed, pnlTop, pnlOpened, pnlBack });
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmCPhoneBot";
            ShowInTaskbar = true;
            Text = "Compact Phone";
            Load += frmCPhoneBot_Load;
            KeyDown += frmCPhoneBot_KeyDown;
            Move += frmCPhoneBot_Move;
            LocationChanged += frmCPhoneBot_LocationChanged;
            MouseDown += frmCPhoneBot_MouseDown;
            MouseUp += frmCPhoneBot_MouseUp;
            MouseMove += frmCPhoneBot_MouseMove;
            MouseHover += frmCPhoneBot_MouseHover;
            DoubleClick += frmCPhoneBot_DoubleClick;
            pnlButtons.ResumeLayout(false);
            pnlButtons.PerformLayout();
            pnlOpened.ResumeLayout(false);
            pnlTop.ResumeLayout(false);
            ResumeLayout(false);
        }

        private ToolStripButton ViewButton(string name, string text, EventHandler click)
        {
            ToolStripButton b = new ToolStripButton(Strings.GetString(text));
            b.Name = name;
            b.DisplayStyle = ToolStripItemDisplayStyle.Text;
            b.Click += click;
            // The button is appended to tsTop, so the tab order follows the call order.
            tsTop.Items.Add(b);
            return b;
        }

        private ToolStripButton VideoButton(string name, string text, EventHandler click)
        {
            ToolStripButton b = new ToolStripButton(Strings.GetString(text));
            b.Name = name;
            b.DisplayStyle = ToolStripItemDisplayStyle.Text;
            b.Click += click;
            // The button is appended after existing items; the label and size button are inserted
            // around these later.
            tsVideo.Items.Add(b);
            return b;
        }

        private Button MainButton(string name, string text, Color color, int cell, EventHandler click)
        {
            Button b = new Button();
            b.BackColor = color;
            b.BackgroundImage = KeyImage(44, 44, color);
            b.BackgroundImageLayout = ImageLayout.Center;
            b.FlatStyle = FlatStyle.Flat;
            b.FlatAppearance.BorderSize = 0;
            // Cells are 52 pixels apart; cell 3 starts at x = 158 and ends at 206, inside the
            // 208-wide pnlMainMenu.
            b.Location = new Point(2 + cell * 52, 6);
            b.Name = name;
            b.Size = new Size(48, 48);
            b.TabStop = false;
            b.Click += click;
            toolTips.SetToolTip(b, text);
            return b;
        }

        private ELRichPanel VideoPane(string name, int x, int y)
        {
            ELRichPanel p = new ELRichPanel();
            p.Location = new Point(x, y);
            p.Name = name;
            p.Size = new Size(180, 170);
            return p;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so MainButton already finds this
        /// set.
        /// </summary>
        private readonly ToolTip toolTips = new ToolTip();
    }
}
