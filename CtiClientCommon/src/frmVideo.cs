/*
 * A Windows Forms window that shows up to three remote video sessions and one local self-view.
 * Each view draws into an inner Panel whose window handle and size are passed to the ICtiClient
 * video calls such as VideoStart, VideoShowSelf and VideoChangeSettings. Session state lives only
 * in each ELRichPanel's Tag: a VideoPartnerInfo on the three panels in m_children, a handle string
 * on rpSelf, and null for a free slot. Every start, end, pause and resize path reads and writes
 * those tags and then calls EnableButtons to bring the toolbar back in line. frmVideo_Load must
 * run before SwitchView does anything, and SwitchView picks either a borderless horizontal strip
 * for GuiMode.SportsBar, which widens and narrows as sessions come and go, or a sizable two-by-two
 * grid. A normal close ends the sessions and hides the form, while ShutdownVideo sets m_exit so
 * the close goes through without a prompt.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Constants;
using Draterio.Windows.Forms.EntryLib.v1;

using ElriNia;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;

namespace CtiClientCommon
{
	/// <summary>
	/// Implements IVideoWindow; the explicit Visible member at the end of the class forwards to
	/// Form.Visible.
	/// </summary>
	public class frmVideo : System.Windows.Forms.Form, IVideoWindow
	{
        /// <summary>
        /// Win32 SendMessage, used with ReleaseCapture in frmVideo_MouseDown to pass a mouse press
        /// to the system as if it had landed on the title bar, so the borderless layout can still
        /// be dragged.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(System.IntPtr hWnd,
              int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// Non-client left-button-down message and the caption hit-test code; sent together, they
        /// make Windows start its usual window move.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;


        /// <summary>
        /// Set through ClientApp. frmVideo_Load and SwitchView tolerate null, but the session and
        /// button handlers dereference it directly.
        /// </summary>
        internal ICtiClient m_client = null;
        /// <summary>
        /// Pause state, toggled by btnPause_Click and cleared by btnPlay_Click; EnableButtons reads
        /// it.
        /// </summary>
        internal bool m_paused = false;
        internal bool m_mirror = false;
        /// <summary>
        /// Set by ShutdownVideo. It suppresses the end prompt in CloseVideo and stops MyFormClosing
        /// from cancelling the close.
        /// </summary>
        internal bool m_exit = false;
        /// <summary>
        /// Becomes true in frmVideo_Load; SwitchView does nothing until then.
        /// </summary>
        internal bool m_loaded = false;
        /// <summary>
        /// Taken from the client's IsTypeB in frmVideo_Load. It selects the alternate artwork, the
        /// transparency key and the exit button offsets.
        /// </summary>
        internal bool m_typeB = false;
        /// <summary>
        /// Drag anchors, one per panel: the press point inside the panel's header in panel
        /// coordinates, or Point.Empty when no drag is armed. A press at exactly (0,0) equals
        /// Point.Empty and so starts no drag.
        /// </summary>
        internal Point MyMousePosition = Point.Empty;
        internal Point RP1MousePosition = Point.Empty;
        internal Point RP2MousePosition = Point.Empty;
        internal Point RP3MousePosition = Point.Empty;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip tsVideo;
        private System.Windows.Forms.ToolStripButton btnMask;
        private System.Windows.Forms.ToolStripButton btnPause;
        private System.Windows.Forms.ToolStripButton btnPlay;
        private System.Windows.Forms.ToolStripButton btnStop;
        private System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripDropDownButton btnSize;
        private System.Windows.Forms.ToolStripMenuItem mnuSmall;
        private System.Windows.Forms.ToolStripMenuItem mnuLarge;
        private System.Windows.Forms.ToolStripButton btnPreview;
        private System.Windows.Forms.ToolStripButton btnMirror;
        private ELRichPanel rpSelf;
        private ELRichPanel rpVideo2;
        private ELRichPanel rpVideo1;
        /// <summary>
        /// The three remote slots in fill order. AddParty and VideoInvite take the first entry with
        /// a null Tag, so rpVideo1 fills first and rpVideo3 last.
        /// </summary>
        internal List<ELRichPanel> m_children = new List<ELRichPanel>();
        private ELRichPanel rpVideo3;
        private ContextMenuStrip cmVideo;
        private ToolStripMenuItem mnuEndCall;
        /// <summary>
        /// Strip backgrounds built in frmVideo_Load. The small one covers the self view plus one
        /// remote; the large one is swapped in when a later slot widens the borderless form.
        /// </summary>
        internal Bitmap m_smallImage = null;
        internal Bitmap m_largeImage = null;
        /// <summary>
        /// Colour sampled from the small type-B image and used as the form's TransparencyKey.
        /// </summary>
        internal Color m_transColor = Color.Transparent;
        private Timer tmrCheck;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem chatToolStripMenuItem;
        private ToolStripMenuItem whiteboardToolStripMenuItem;
        private ToolStripMenuItem applicationSharingToolStripMenuItem;
        private ToolStripMenuItem fileTransferToolStripMenuItem;
        private ImageList ilButtons;
        private ToolStripLabel lblTitle;
        private Button btnExit;
        private Panel pnlBack;

        /// <summary>
        /// Pixel size of the strip background bitmaps: both are VIDEO_HEIGHT high, the small one
        /// VIDEO2_WIDTH wide and the large one VIDEO4_WIDTH wide.
        /// </summary>
        private const int VIDEO_HEIGHT = 230;
        private const int VIDEO2_WIDTH = 420;
        private const int VIDEO4_WIDTH = 800;

        /// <summary>
        /// Each ELRichPanel gets exactly one child Panel at Controls[0]. That inner panel is the
        /// render target whose Handle and size go to the client, and SizePanel, ChangeSize and
        /// every session method expect it at index 0. All video panels start hidden until a session
        /// claims them.
        /// </summary>
        public frmVideo()
		{
			InitializeComponent();
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(MyFormClosing);

            m_children.Add(rpVideo1);
            m_children.Add(rpVideo2);
            m_children.Add(rpVideo3);

            // Remote panels get drag handlers; their MouseDown handler also marks the panel as the
            // context menu target.
            rpVideo1.MouseDown += new MouseEventHandler(rpVideo1_MouseDown);
            rpVideo1.MouseMove += new MouseEventHandler(rpVideo1_MouseMove);
            rpVideo2.MouseDown += new MouseEventHandler(rpVideo2_MouseDown);
            rpVideo2.MouseMove += new MouseEventHandler(rpVideo2_MouseMove);
            rpVideo3.MouseDown += new MouseEventHandler(rpVideo3_MouseDown);
            rpVideo3.MouseMove += new MouseEventHandler(rpVideo3_MouseMove);

            rpSelf.MouseMove += new MouseEventHandler(rpSelf_MouseMove);
            rpSelf.MouseDown += new MouseEventHandler(rpSelf_MouseDown);
            rpSelf.MouseUp += new MouseEventHandler(rpSelf_MouseUp);

            // Replaces the toolbar renderer with one that draws no border.
            tsVideo.Renderer = new MyToolStripRenderer();

            System.Windows.Forms.Panel pnl = new Panel();
            rpSelf.Controls.Add(pnl);
            // Only rpSelf refits its inner panel on SizeChanged; ChangeSize calls PanelSizeChanged
            // for the remote panels explicitly.
            rpSelf.SizeChanged += new EventHandler(PanelSizeChanged);
            pnl.Left = 0;
            pnl.Top = rpSelf.HeaderStyle.Height;
            SizePanel(rpSelf);
            for (int i = 0; i < m_children.Count; i++)
            {
                pnl = new Panel();
                m_children[i].Controls.Add(pnl);
                SizePanel(m_children[i]);
                m_children[i].GotFocus += new EventHandler(PanelGotFocus);
                m_children[i].Visible = false;
            }
            rpSelf.GotFocus += new EventHandler(PanelGotFocus);
            rpSelf.Visible = false;

            // Forces the small tile size at construction even though the designer checks mnuLarge,
            // so the inner panels have their small size before any session starts.
            mnuSmall_Click(mnuSmall, null);

            EnableButtons();

            this.Activated += new EventHandler(frmVideo_Activated);

            // Presses on the form or on its background panel start a window move, but only in the
            // borderless layout.
            this.MouseDown += new MouseEventHandler(frmVideo_MouseDown);
            pnlBack.MouseDown += new MouseEventHandler(frmVideo_MouseDown);
        }

        /// <summary>
        /// In the bordered layout, each activation moves the window back if its top or left edge
        /// has gone past the top or left of the screen.
        /// </summary>
        void frmVideo_Activated(object sender, EventArgs e)
        {
            if (this.FormBorderStyle != FormBorderStyle.None)
            {
                if (this.Top < 0)
                    this.Top = 0;
                if (this.Left < 0)
                    this.Left = 0;
            }
        }

        /// <summary>
        /// Lets other code attach or detach extra MouseDown handlers on the background panel, which
        /// covers the client area.
        /// </summary>
        internal void AddMouseDownHandler(MouseEventHandler handler)
        {
            pnlBack.MouseDown += handler;
        }
        internal void RemoveMouseDown(MouseEventHandler handler)
        {
            pnlBack.MouseDown -= handler;
        }

        /// <summary>
        /// Records the panel that last took focus as the target for cmVideo's commands; rpSelf is
        /// also wired to this handler.
        /// </summary>
        private void PanelGotFocus(object sender, EventArgs e)
        {
            this.cmVideo.Tag = sender;
            Console.WriteLine("cmVideo.Tag = " + cmVideo.Tag);
        }

        /// <summary>
        /// Raises the panel above its siblings and makes it the context menu target. In the
        /// bordered layout, a left press inside the header strip arms a drag and any other press
        /// disarms it. In the borderless layout the anchor is left unchanged.
        /// </summary>
        private void rpVideo3_MouseDown(object sender, MouseEventArgs e)
        {
            this.rpVideo3.BringToFront();
            cmVideo.Tag = rpVideo3;
            if (this.FormBorderStyle != FormBorderStyle.None)
            {
                if ((e.Y < rpVideo3.HeaderStyle.Height) && (e.Button == MouseButtons.Left))
                    this.RP3MousePosition = new Point(e.X, e.Y);
                else
                    this.RP3MousePosition = Point.Empty;
            }
        }

        /// <summary>
        /// Moves the panel by the mouse offset from the anchor, clamped so its top-left corner
        /// stays at or above 0 and at least 20 pixels inside the form's right and bottom edges.
        /// Example: anchor (50,10), panel at (300,30) and mouse at (80,12) give (330,32); on a
        /// 724-wide form, a computed Left of 710 is clamped to 704.
        /// </summary>
        private void rpVideo3_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && (RP3MousePosition != Point.Empty))
            {
                int Left;
                int Top;
                Left = ((e.X - RP3MousePosition.X) + this.rpVideo3.Left);
                Top = ((e.Y - RP3MousePosition.Y) + this.rpVideo3.Top);
                if (Left < 0)
                    Left = 0;
                if (Left > (this.Width - 20))
                    Left = this.Width - 20;
                if (Top < 0)
                    Top = 0;
                if (Top > (this.Height - 20))
                    Top = this.Height - 20;
                this.rpVideo3.Location = new Point(Left, Top);
            }
        }

        /// <summary>
        /// Same press handling as rpVideo3_MouseDown, for rpVideo2 and RP2MousePosition.
        /// </summary>
        private void rpVideo2_MouseDown(object sender, MouseEventArgs e)
        {
            this.rpVideo2.BringToFront();
            this.cmVideo.Tag = rpVideo2;
            if (this.FormBorderStyle != FormBorderStyle.None)
            {
                if ((e.Y < rpVideo2.HeaderStyle.Height) && (e.Button == MouseButtons.Left))
                    this.RP2MousePosition = new Point(e.X, e.Y);
                else
                    this.RP2MousePosition = Point.Empty;
            }
        }

        /// <summary>
        /// Same drag arithmetic and clamping as rpVideo3_MouseMove, using RP2MousePosition.
        /// </summary>
        private void rpVideo2_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && (RP2MousePosition != Point.Empty))
            {
                int Left;
                int Top;
                Left = ((e.X - RP2MousePosition.X) + this.rpVideo2.Left);
                Top = ((e.Y - RP2MousePosition.Y) + this.rpVideo2.Top);
                if (Left < 0)
                    Left = 0;
                if (Left > (this.Width - 20))
                    Left = this.Width - 20;
                if (Top < 0)
                    Top = 0;
                if (Top > (this.Height - 20))
                    Top = this.Height - 20;
                this.rpVideo2.Location = new Point(Left, Top);
            }
        }

        /// <summary>
        /// Same press handling as rpVideo3_MouseDown, for rpVideo1 and RP1MousePosition, with a
        /// console trace of the new target.
        /// </summary>
        private void rpVideo1_MouseDown(object sender, MouseEventArgs e)
        {
            this.rpVideo1.BringToFront();
            this.cmVideo.Tag = rpVideo1;
            Console.WriteLine("cmVideo.Tag = rpVideo1");
            if (this.FormBorderStyle != FormBorderStyle.None)
            {
                if ((e.Y < rpVideo1.HeaderStyle.Height) && (e.Button == MouseButtons.Left))
                    this.RP1MousePosition = new Point(e.X, e.Y);
                else
                    this.RP1MousePosition = Point.Empty;
            }
        }

        /// <summary>
        /// Same drag arithmetic and clamping as rpVideo3_MouseMove, using RP1MousePosition.
        /// </summary>
        private void rpVideo1_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && (RP1MousePosition != Point.Empty))
            {
                int Left;
                int Top;
                Left = ((e.X - RP1MousePosition.X) + this.rpVideo1.Left);
                Top = ((e.Y - RP1MousePosition.Y) + this.rpVideo1.Top);
                if (Left < 0)
                    Left = 0;
                if (Left > (this.Width - 20))
                    Left = this.Width - 20;
                if (Top< 0)
                    Top = 0;
                if (Top > (this.Height - 20))
                    Top = this.Height - 20;
                this.rpVideo1.Location = new Point(Left, Top);
            }
        }

        /// <summary>
        /// Drag move for the self view, using MyMousePosition as the anchor, with the same clamping
        /// as the remote panels.
        /// </summary>
        private void rpSelf_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && (MyMousePosition != Point.Empty))
            {
                int Left;
                int Top;
                Left = ((e.X - MyMousePosition.X) + this.rpSelf.Left);
                Top = ((e.Y - MyMousePosition.Y) + this.rpSelf.Top);
                if (Left < 0)
                    Left = 0;
                if (Left > (this.Width - 20))
                    Left = this.Width - 20;
                if (Top < 0)
                    Top = 0;
                if (Top > (this.Height - 20))
                    Top = this.Height - 20;
                this.rpSelf.Location = new Point(Left, Top);
            }
        }

        /// <summary>
        /// Raises the self view and arms a drag the same way the remote panels do, but clears the
        /// context menu target so cmVideo_Opening cancels the menu.
        /// </summary>
        private void rpSelf_MouseDown(object sender, MouseEventArgs e)
        {
            this.rpSelf.BringToFront();
            if (this.FormBorderStyle != FormBorderStyle.None)
            {
                if ((e.Y < rpSelf.HeaderStyle.Height) && (e.Button == MouseButtons.Left))
                    this.MyMousePosition = new Point(e.X, e.Y);
                else
                    this.MyMousePosition = Point.Empty;
            }
            this.cmVideo.Tag = null;
            Console.WriteLine("cmVideo.Tag = null");
        }

        /// <summary>
        /// Makes the inner video panel visible again if it was hidden while the self view is shown.
        /// </summary>
        private void rpSelf_MouseUp(object sender, MouseEventArgs e)
        {
            if (rpSelf.Visible && !rpSelf.Controls[0].Visible)
                rpSelf.Controls[0].Visible = rpSelf.Visible;
        }

        /// <summary>
        /// Refits the inner panel of whichever ELRichPanel raised SizeChanged or was passed in
        /// directly; any other sender is ignored.
        /// </summary>
        private void PanelSizeChanged(object sender, EventArgs e)
        {
            if (sender is ELRichPanel)
                SizePanel((ELRichPanel)sender);
        }

        /// <summary>
        /// Fits the inner panel below the header with a 2-pixel margin on the left and right. The
        /// bottom leaves room for the footer, or 2 pixels if the footer is hidden. Example: a
        /// 180x170 panel with a visible 24-pixel header and a hidden footer gets a 176x144 inner
        /// panel at (2,24).
        /// </summary>
        private void SizePanel(ELRichPanel rp)
        {
            Panel pnl = (Panel)rp.Controls[0];
            int hdrFtrHeight = 0;

            pnl.Left = 2;
            pnl.Top = rp.HeaderStyle.Height;
            pnl.Width = rp.Width - 4;
            if (rp.HeaderStyle.Visible)
                hdrFtrHeight = rp.HeaderStyle.Height;
            if (rp.FooterStyle.Visible)
                hdrFtrHeight += rp.FooterStyle.Height;
            else
                hdrFtrHeight += 2;
            pnl.Height = rp.Height - hdrFtrHeight;

        }

        /// <summary>
        /// First tries CloseVideo, which may prompt. If every session ended, or the app is shutting
        /// down, the self view is ended too. A normal close is then cancelled and the form hidden,
        /// so the same instance can be shown again. If the user declined, the close is cancelled
        /// and the sessions stay up.
        /// </summary>
        private void MyFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            bool closeOk = CloseVideo();

            if (closeOk || m_exit)
            {
                if (rpSelf.Visible && (rpSelf.Tag != null))
                {
                    // rpSelf.Tag holds the handle string returned by VideoShowSelf.
                    m_client.VideoEndSelf(rpSelf.Tag.ToString());
                    rpSelf.Tag = null;
                    rpSelf.Visible = false;
                }
                if (!m_exit)
                {
                    EnableButtons();
                    e.Cancel = true;
                    this.Hide();
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        #region properties
        /// <summary>
        /// Must be set before the form loads, or frmVideo_Load skips the self label and artwork and
        /// SwitchView skips the layout.
        /// </summary>
        public ICtiClient ClientApp
        {
            get { return m_client; }
            set { m_client = value; }
        }

        /// <summary>
        /// Counts remote slots that hold a session tag. The self view is not included, and
        /// visibility is not checked.
        /// </summary>
        public int SessionCount
        {
            get
            {
                int sessions = 0;

                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i].Tag != null)
                        sessions++;
                }

                return sessions;
            }
        }

        #endregion

        #region Window API
        /// <summary>
        /// Ends every visible remote session. The user is asked once, with the prompt naming the
        /// first active session, and a Yes then covers the rest because res resets to Yes and no
        /// further prompt is shown. A No stops at once and returns false, leaving all sessions
        /// running. With m_exit set no prompt appears. On success the self view is ended and the
        /// form hidden, even when there were no sessions.
        /// </summary>
        public bool CloseVideo()
        {
            bool closeOk = true;
            bool asked = false;

            for (int i = 0; i < m_children.Count; i++)
            {
                if (m_children[i].Visible && (m_children[i].Tag != null))
                {
                    DialogResult res = DialogResult.Yes;

                    if (!m_exit && !asked)
                    {
                        res = MessageBox.Show(this, Strings.Format(Strings.GetString("VideoEndPrompt"), m_children[i].HeaderStyle.TextStyle.Text),
                            Strings.GetString("VideoEnd"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        asked = true;
                    }

                    if (res == DialogResult.Yes)
                    {
                        // Only VideoPartnerInfo tags are reported to the client, but the slot is
                        // freed either way.
                        if (m_children[i].Tag is VideoPartnerInfo)
                        {
                            VideoPartnerInfo partner = (VideoPartnerInfo)m_children[i].Tag;
                            m_client.VideoEnd(partner);
                        }
                        m_children[i].Tag = null;
                        m_children[i].Visible = false;
                    }
                    else
                    {
                        closeOk = false;
                        break;
                    }
                }
            }

            if (closeOk)
            {
                // btnMask_Click ends the self view only if it holds a handle tag.
                btnMask_Click(btnMask, null); // close self view
                this.Hide();
            }

            return closeOk;
        }

        /// <summary>
        /// On the first show in the borderless layout, centres the window horizontally on the
        /// primary monitor and places its bottom edge at the main form's top, clamped so Top is not
        /// negative. Example: a 1920-wide monitor and a 444-wide window give Left 738; with the
        /// main form at Top 800 and a 300-high window, Top becomes 500. MainForm must be non-null
        /// in that case.
        /// </summary>
        public void ShowVideo()
        {
            bool setPos = (!this.Visible && (FormBorderStyle == FormBorderStyle.None));

            if (setPos)
            {
                this.Left = (SystemInformation.PrimaryMonitorSize.Width - this.Width) / 2;
                this.Top = m_client.MainForm.Top - this.Height;
                if (this.Top < 0)
                    this.Top = 0;
            }
            
            base.Show();
        }

        /// <summary>
        /// Marks shutdown, so the FormClosing path ends sessions without asking and does not cancel
        /// the close.
        /// </summary>
        public void ShutdownVideo()
        {
            m_exit = true;
            Close();
        }

        /// <summary>
        /// Rebuilds the layout for the client's WindowMode. It has no effect before frmVideo_Load
        /// has run or when there is no client.
        /// </summary>
        public void SwitchView()
        {
            if (m_loaded && (m_client != null))
            {
                // Borderless strip: toolbar at the bottom with icon-only buttons, small tiles in
                // one row 20 pixels down, and the form sized to show the self view and the first
                // remote slot. The variable top is used here as the left offset of the row: 36, or
                // 40 for type B.
                if (m_client.WindowMode == GuiMode.SportsBar)
                {
                    SuspendLayout();
                    tsVideo.Dock = DockStyle.Bottom;
                    foreach (ToolStripItem tsi in tsVideo.Items)
                    {
                        if (tsi is ToolStripButton)
                            tsi.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    }
                    int top = 36;
                    if (m_typeB)
                        top = 40;
                    // Small tiles are forced and the size menu is hidden, so the strip keeps the
                    // small tile size.
                    mnuSmall_Click(mnuSmall, null);

                    rpSelf.Top = 20;
                    rpSelf.Left = top;
                    rpVideo1.Top = 20;
                    rpVideo2.Top = 20;
                    rpVideo3.Top = 20;
                    rpVideo1.Left = rpSelf.Left + rpSelf.Width;
                    rpVideo2.Left = rpVideo1.Left + rpVideo1.Width;
                    rpVideo3.Left = rpVideo2.Left + rpVideo2.Width;

                    lblTitle.Visible = true;
                    if (mnuLarge.Checked)
                        mnuSmall_Click(mnuSmall, new EventArgs());
                    btnSize.Enabled = false;
                    btnSize.Visible = false;
                    this.FormBorderStyle = FormBorderStyle.None;
                    // Example: with top 36 and 180-wide tiles, rpVideo1.Right is 36 + 180 + 180 =
                    // 396, so the form is 432 wide.
                    this.Width = top + rpVideo1.Right;
                    this.Height = 40 + this.rpSelf.Height + this.tsVideo.Height;
                    pnlBack.BackgroundImage = m_smallImage;
                    // Type B uses the sampled colour as the form's TransparencyKey, and its exit
                    // button sits 60 pixels from the right edge instead of 24.
                    if (m_typeB)
                    {
                        this.btnExit.Left = (this.pnlBack.Width - 60);
                        this.btnExit.Top = 1;
                        pnlBack.BackColor = Color.Transparent;
                        this.BackColor = m_transColor;
                        this.TransparencyKey = m_transColor;
                    }
                    else
                    {
                        pnlBack.BackColor = Color.Transparent;
                        this.btnExit.Left = this.pnlBack.Width - 24;
                        this.btnExit.Top = 1;
                    }
                    btnExit.Visible = true;
                    btnExit.BringToFront();

                    // Centres the window on the primary monitor and places it directly above the
                    // main form, clamped to the top of the screen.
                    if (m_client.MainForm != null)
                    {
                        this.Top = m_client.MainForm.Top - this.Height;
                        if (this.Top < 0)
                            this.Top = 0;
                        this.Left = (SystemInformation.PrimaryMonitorSize.Width - this.Width) / 2;
                    }
                    ResumeLayout();
                }
                else
                {
                    // Sizable grid: toolbar on top, buttons with text, and a window sized for a
                    // two-by-two grid of 352x288 tiles plus 8 pixels of width and 48 of height.
                    // The self view sits top-left, rpVideo1 top-right, rpVideo2 below the self
                    // view and rpVideo3 below rpVideo1.
                    SuspendLayout();
                    FormBorderStyle = FormBorderStyle.Sizable;
                    tsVideo.Dock = DockStyle.Top;
                    foreach (ToolStripItem tsi in tsVideo.Items)
                    {
                        if (tsi is ToolStripButton)
                            tsi.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    }
                    lblTitle.Visible = false;
                    btnExit.Visible = false;
                    btnSize.Enabled = true;
                    btnSize.Visible = true;

                    // The difference between Width and ClientSize.Width is the frame thickness;
                    // for example, a 16-pixel frame gives 704 + 8 + 16 = 728.
                    int wd = 352 * 2 + 8 + (Width - ClientSize.Width);
                    int ht = 288 * 2 + 48 + tsVideo.Height + (Height - ClientSize.Height);
                    Size = new Size(wd, ht);
                    LogUtil.Log("Set Video Size to " + Size.ToString());
                    LogUtil.Log("Child Size = " + rpSelf.Size);

                    rpSelf.Top = tsVideo.Height + tsVideo.Top;
                    rpSelf.Left = 0;
                    rpVideo1.Top = tsVideo.Height;
                    rpVideo1.Left = rpSelf.Left + rpSelf.Width;
                    LogUtil.Log("Video1 Location = " + rpVideo1.Location);
                    rpVideo2.Top = rpSelf.Top + rpSelf.Height;
                    rpVideo2.Left = rpSelf.Left;
                    LogUtil.Log("Video2 Location = " + rpVideo2.Location);
                    rpVideo3.Top = rpVideo2.Top;
                    rpVideo3.Left = rpVideo1.Left;
                    LogUtil.Log("Video3 Location = " + rpVideo3.Location);

                    // A fresh copy of the bordered background artwork is made each time this
                    // branch runs.
                    if (m_typeB)
                        pnlBack.BackgroundImage = new Bitmap(CtiClientCommon.Properties.Resources.TypeBWindowBack);
                    else
                        pnlBack.BackgroundImage = new Bitmap(CtiClientCommon.Properties.Resources.WindowBack);
                    ResumeLayout();
                    // Keeps the top-left corner on screen after the resize.
                    if (this.Top < 0)
                        this.Top = 0;
                    if (this.Left < 0)
                        this.Left = 0;
                }
            }
        }

        /// <summary>
        /// Looks up a remote session by Handle and returns a new empty VideoPartnerInfo, never
        /// null, when no slot matches. handle must not be null while any slot is tagged, since
        /// Equals is called on it.
        /// </summary>
        public VideoPartnerInfo FindPartner(string handle)
        {
            VideoPartnerInfo partner = new VideoPartnerInfo();

            for (int i = 0; i < m_children.Count; i++)
            {
                if ((m_children[i].Tag != null) && (m_children[i].Tag is VideoPartnerInfo) &&
                    handle.Equals(((VideoPartnerInfo)m_children[i].Tag).Handle))
                {
                    partner = (VideoPartnerInfo)m_children[i].Tag;
                    break;
                }
            }

            return partner;
        }


        /// <summary>
        /// Matches on Extension rather than Handle and returns true if any tagged slot has the same
        /// extension. partner.Extension must be non-null while a slot is tagged.
        /// </summary>
        public bool HasParty(VideoPartnerInfo partner)
        {
            bool has = false;

            for (int i = 0; i < m_children.Count; i++)
            {
                if ((m_children[i].Tag != null) && (m_children[i].Tag is VideoPartnerInfo) &&
                    partner.Extension.Equals(((VideoPartnerInfo)m_children[i].Tag).Extension))
                {
                    has = true;
                    break;
                }
            }

            return has;
        }

        /// <summary>
        /// Binds a partner to a panel and returns the inner panel's handle and size for rendering.
        /// A slot that already holds the same Handle is reused; otherwise the first free slot in
        /// m_children is taken. With all three slots busy nothing changes and the descriptor is
        /// returned as constructed.
        /// </summary>
        public VideoDescriptor AddParty(VideoPartnerInfo partner)
        {
            VideoDescriptor retVal = new VideoDescriptor();

            ELRichPanel rp = null;
            for (int i = 0; i < m_children.Count; i++)
            {
                if ((m_children[i].Tag != null) && (m_children[i].Tag is VideoPartnerInfo) &&
                    partner.Handle.Equals(((VideoPartnerInfo)m_children[i].Tag).Handle))
                {
                    rp = m_children[i];
                    break;
                }
            }

            if (rp == null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i].Tag == null)
                    {
                        rp = m_children[i];
                        break;
                    }
                }
            }

            if (rp != null)
            {
                rp.Tag = partner;
                // Header text is the nickname unless it is empty or 'unknown' or 'none' in any
                // letter case. Otherwise it is the extension, prefixed with 'Name - ' when a
                // contact matches. Failing both, it is the IP address.
                string txt = partner.IPAddress;
                  if (!string.IsNullOrEmpty(partner.NickName) && string.Compare(partner.NickName, "unknown", true) != 0 && string.Compare(partner.NickName, "none", true) != 0)
                      txt = partner.NickName;
                else if (partner.Extension != null && partner.Extension.Length > 0){
                    txt = partner.Extension;
                    // m_client must also implement ITelephonyApplication, or this cast throws.
                    ContactItem ci = ((ITelephonyApplication)m_client).FindContactByPhone(txt);
                    if (ci != null && !string.IsNullOrEmpty(ci.Name.ToString()))
                        txt = String.Format("{0} - {1}", ci.Name.ToString(), txt);
                }
                rp.HeaderStyle.TextStyle.Text = txt;
                rp.Visible = true;

                // In the borderless strip, a slot past the right edge widens the form to
                // rpVideo3.Right plus 24 pixels and keeps its centre in place. Example: Left 500
                // and Width 432 give a centre of 716; a new width of 800 moves Left to 316.
                if (this.FormBorderStyle == FormBorderStyle.None)
                {
                    if (rp.Right > this.Width)
                    {
                        int saveCenter = this.Left + (this.Width / 2);
                        this.Width = rpVideo3.Right + 24;
                        this.Left = saveCenter - (this.Width / 2);
                        this.pnlBack.BackgroundImage = m_largeImage;
                        if (this.m_typeB)
                        {
                            this.btnExit.Left = (this.pnlBack.Width - 60);
                        }
                        else
                        {
                            this.btnExit.Left = this.ClientSize.Width - 24;
                        }
                    }
                }

                // The descriptor points at the inner panel at Controls[0], whose size excludes the
                // header.
                retVal.Handle = partner.Handle;
                retVal.Hwnd = rp.Controls[0].Handle;
                retVal.Width = rp.Controls[0].Width;
                retVal.Height = rp.Controls[0].Height;
            }

            EnableButtons();
            return retVal;
        }

        /// <summary>
        /// Ends the first session whose Extension equals ext, tells the client through VideoEnd,
        /// and returns that partner or a new empty one. The borderless width is not reduced here.
        /// </summary>
        public VideoPartnerInfo EndIndirectVideo(string ext)
        {
            VideoPartnerInfo retVal = new VideoPartnerInfo();

            VideoPartnerInfo partner;
            foreach (ELRichPanel rp in m_children)
            {
                if ((rp.Tag != null) && (rp.Tag is VideoPartnerInfo))
                {
                    partner = (VideoPartnerInfo)rp.Tag;
                    if (ext.Equals(partner.Extension))
                    {
                        rp.Tag = null;
                        rp.Visible = false;
                        m_client.VideoEnd(partner);
                        retVal = partner;
                        break;
                    }
                }
            }

            EnableButtons();
            return retVal;
        }

        /// <summary>
        /// Frees the slot whose Handle matches without calling VideoEnd on the client. In the
        /// borderless strip it then shrinks the form back to the self-plus-one width once rpVideo2
        /// and rpVideo3 are both hidden, using a 40-pixel margin for type B and 24 otherwise and
        /// keeping the centre. Example: Left 316 and Width 800 (centre 716) with rpVideo1.Right at
        /// 396 give Width 420 and Left 506.
        /// </summary>
        public VideoPartnerInfo EndVideo(string handle)
        {
            VideoPartnerInfo retVal = new VideoPartnerInfo();

            VideoPartnerInfo partner;
            foreach (ELRichPanel rp in m_children)
            {
                if ((rp.Tag != null) && (rp.Tag is VideoPartnerInfo))
                {
                    partner = (VideoPartnerInfo)rp.Tag;
                    if (handle.Equals(partner.Handle))
                    {
                        rp.Tag = null;
                        rp.Visible = false;
                        retVal = partner;
                        break;
                    }
                }
            }

            if ((this.FormBorderStyle == FormBorderStyle.None))
            {
                int def = (this.m_typeB) ? 40 : 24;
                if (!rpVideo2.Visible && !rpVideo3.Visible && (this.Width != (def + this.rpVideo1.Right)))
                {
                    int saveCenter = this.Left + (this.Width / 2);
                    this.Width = def + this.rpVideo1.Right;
                    this.Left = saveCenter - (this.Width / 2);
                    this.pnlBack.BackgroundImage = m_smallImage;
                    if (this.m_typeB)
                    {
                        this.btnExit.Left = (this.pnlBack.Width - 60);
                    }
                    else
                    {
                        this.btnExit.Left = this.ClientSize.Width - 24;
                    }

                }
            }

            EnableButtons();
            this.Refresh();
            return retVal;
        }

        private delegate void VideoInviteCallback(VideoPartnerInfo partner);
        /// <summary>
        /// Marshals to the UI thread with a blocking Invoke, then invites the partner's extension.
        /// A caller on another thread waits until VideoInvite returns, including the chooser dialog
        /// if the extension is empty.
        /// </summary>
        public void IndirectInvite(VideoPartnerInfo partner)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new VideoInviteCallback(IndirectInvite), partner);
            }
            else
            {
                VideoInvite(partner.Extension);
            }
        }

        /// <summary>
        /// Starts an outgoing video session. An empty dest opens frmRmtChoose; cancelling it, or
        /// getting an empty choice back, goes straight to EnableButtons.
        /// </summary>
        public void VideoInvite(string dest)
        {
            if (string.IsNullOrEmpty(dest))
            {
                frmRmtChoose frm = new frmRmtChoose();
                frm.Setup(m_client);
                DialogResult dr = frm.ShowDialog(this);
                if (dr == DialogResult.OK)
                    dest = frm.SelectedParty;
            }

            // A destination already on screen, matched by extension or by IP address, is only
            // logged; this early return also skips EnableButtons.
            if (!string.IsNullOrEmpty(dest))
            {
                VideoPartnerInfo partner;
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i].Tag != null && m_children[i].Tag is VideoPartnerInfo)
                    {
                        partner = (VideoPartnerInfo)m_children[i].Tag;

                        if (dest.Equals(partner.Extension))
                        {
                            m_client.Log("Ignore VideoInvite to existing party " + dest);
                            return;
                        }
                        else if (dest.Equals(partner.IPAddress))
                        {
                            m_client.Log("Ignore VideoInvite to existing party " + dest);
                            return;
                        }
                    }
                }

                // Moves dest to the front of the shared recent list and caps the list at 20
                // entries. Example: with 20 entries and a new dest, the insert makes 21 and the
                // entry at index 20 is dropped, while an existing dest simply moves to index 0.
                // This happens before a free slot is found or the start succeeds.
                if (m_client.CurSettings.SharedMru.IndexOf(dest) >= 0)
                    m_client.CurSettings.SharedMru.Remove(dest);
                m_client.CurSettings.SharedMru.Insert(0, dest);
                while (m_client.CurSettings.SharedMru.Count > 20)
                    m_client.CurSettings.SharedMru.RemoveAt(20);

                // Uses the first free slot; if none is free, no session starts.
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i].Tag == null)
                    {
                        ELRichPanel rp = (ELRichPanel)m_children[i];
                        // The panel is shown before VideoStart is called with its inner panel's
                        // handle and size. An empty IPAddress in the result means the start
                        // failed, so the slot is hidden again and left free.
                        rp.Visible = true;
                        partner = m_client.VideoStart(dest, rp.Controls[0].Handle, rp.Controls[0].Width, rp.Controls[0].Height);
                        if (string.IsNullOrEmpty(partner.IPAddress))
                        {
                            rp.Visible = false;
                            break;
                        }
                        rp.Tag = partner;
                        string txt = dest;
                        ContactItem ci = ((ITelephonyApplication)m_client).FindContactByPhone(dest);
                        if (ci != null && !string.IsNullOrEmpty(ci.Name.ToString()))
                            txt = String.Format("{0} - {1}", ci.Name.ToString(), dest);
                        rp.HeaderStyle.TextStyle.Text = txt;

                        // Only the borderless strip needs widening, and only when this slot
                        // reaches past the form's right edge.
                        if ((FormBorderStyle != FormBorderStyle.None) || (rp.Right <= this.Width))
                            break;

                        // Widens to fit rpVideo3 around the old centre, as AddParty does, then
                        // keeps the window within the primary monitor's maximized width. Left is
                        // clamped at 0, and if Right passes that width the window is moved left to
                        // end at it.
                        int saveCenter = Left + (Width / 2);
                        Width = rpVideo3.Right + 24;
                        pnlBack.Width = Width;
                        Left = saveCenter - (Width / 2);
                        this.pnlBack.BackgroundImage = m_largeImage;
                        if (m_typeB)
                        {
                            btnExit.Left = (pnlBack.Width - 60);
                        }
                        else
                        {
                            btnExit.Left = ClientSize.Width - 24;
                        }
                        if (Left < 0)
                            Left = 0;
                        if (Right > SystemInformation.PrimaryMonitorMaximizedWindowSize.Width)
                            Left = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width - Width;
                        break;
                    }
                }
            }
            EnableButtons();
        }
        #endregion



        #region local management code
        /// <summary>
        /// Derives the toolbar state from panel visibility and m_paused. Example: one remote
        /// visible, self view hidden, not paused gives Preview on, Mask off, Pause on, Play on,
        /// Stop on, and Add on because 1 of 3 slots is in use. With all three remote slots visible,
        /// Add is disabled.
        /// </summary>
        internal void EnableButtons()
        {
            btnPreview.Enabled = !rpSelf.Visible;
            btnMask.Enabled = rpSelf.Visible;

            bool kids = false;
            int kidCount = 0;
            for (int i = 0; i < m_children.Count; i++)
            {
                if (m_children[i].Visible)
                {
                    kids = true;
                    kidCount++;
                }
            }

            btnPause.Enabled = (!m_paused && (kids || rpSelf.Visible));
            btnPlay.Enabled = (kids || (m_paused && rpSelf.Visible));
            btnStop.Enabled = (kids || btnMask.Enabled);
            btnAdd.Enabled = (kidCount < m_children.Count);
        }

        /// <summary>
        /// Shows the self view only if the client reports video. VideoShowSelf returns a handle
        /// string that is kept in rpSelf.Tag; a null return means failure, so the panel is hidden
        /// again.
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            if (m_client.HasVideo)
            {
                this.rpSelf.Visible = true;
                string handle = m_client.VideoShowSelf(rpSelf.Controls[0].Handle, rpSelf.Controls[0].Width, rpSelf.Controls[0].Height);
                if (handle == null)
                {
                    this.rpSelf.Visible = false;
                }
                else
                {
                    this.rpSelf.Tag = handle;
                }
            }
            EnableButtons();
        }

        /// <summary>
        /// Toggles pause. The self view is paused or resumed through VideoPauseSelf, and each
        /// tagged remote slot is stopped or resumed by Handle; every non-null remote tag is cast to
        /// VideoPartnerInfo.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            m_paused = !m_paused;
            if (rpSelf.Visible && (rpSelf.Tag != null))
            {
                m_client.VideoPauseSelf(m_paused);
            }
            for (int i = 0; i < m_children.Count; i++)
            {
                if (m_children[i].Tag != null)
                {
                    VideoPartnerInfo partner = (VideoPartnerInfo)m_children[i].Tag;
                    if (m_paused)
                        m_client.VideoStop(partner.Handle);
                    else
                        m_client.VideoResume(partner.Handle);
                }
            }
            EnableButtons();
        }

        /// <summary>
        /// Ends the self view and every visible remote session. In the borderless strip it then
        /// restores the self-plus-one width with a fixed 24-pixel margin around the old centre and
        /// switches back to the small background.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            if (rpSelf.Visible && (rpSelf.Tag != null))
            {
                m_client.VideoEndSelf(Convert.ToString(rpSelf.Tag));
                rpSelf.Tag = null;
                rpSelf.Visible = false;
            }

            for (int i = 0; i < m_children.Count; i++)
            {
                if (m_children[i].Visible && (m_children[i].Tag != null))
                {
                    VideoPartnerInfo partner = (VideoPartnerInfo)m_children[i].Tag;
                    m_client.VideoEnd(partner);
                    m_children[i].Tag = null;
                    m_children[i].Visible = false;
                }
            }

            if ((this.FormBorderStyle == FormBorderStyle.None) && (this.Width != (24 + this.rpVideo1.Right)))
            {
                int saveCenter = this.Left + (this.Width / 2);
                this.Width = 24 + this.rpVideo1.Right;
                this.Left = saveCenter - (this.Width / 2);
                this.pnlBack.BackgroundImage = m_smallImage;
                if (m_typeB)
                {
                    this.btnExit.Left = (this.pnlBack.Width - 60);
                }
                else
                {
                    this.btnExit.Left = this.ClientSize.Width - 24;
                }
            }

            EnableButtons();
        }

        /// <summary>
        /// An empty destination makes VideoInvite show the chooser dialog.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            VideoInvite(string.Empty);
        }

        /// <summary>
        /// Ends the session in the panel recorded as the context menu target, then clears the
        /// target. A target panel whose Tag is null is left alone.
        /// </summary>
        private void mnuEndCall_Click(object sender, EventArgs e)
        {
            if (cmVideo.Tag != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] == cmVideo.Tag)
                    {
                        if (m_children[i].Tag != null)
                        {
                            VideoPartnerInfo partner = (VideoPartnerInfo)m_children[i].Tag;
                            m_client.VideoEnd(partner);
                            m_children[i].Tag = null;
                            m_children[i].Visible = false;
                        }
                    }
                }
                cmVideo.Tag = null;
            }
            EnableButtons();
        }

        /// <summary>
        /// Mirroring is toggled locally and sent to the client; no button state depends on it.
        /// </summary>
        private void btnMirror_Click(object sender, EventArgs e)
        {
            m_mirror = !m_mirror;
            m_client.VideoMirrorSelf(m_mirror);
        }

        /// <summary>
        /// Small and large are mutually exclusive, and the checked item decides the tile size in
        /// ChangeSize.
        /// </summary>
        private void mnuSmall_Click(object sender, EventArgs e)
        {
            mnuSmall.Checked = true;
            mnuLarge.Checked = false;
            ChangeSize();
        }

        /// <summary>
        /// Sets the inner video area of every panel to 176x144 (small) or 352x288 (large). The
        /// outer size adds rpSelf's current chrome, the difference between rpSelf and its inner
        /// panel, so SizePanel must already have run on rpSelf. Example: a chrome of 4x26 gives an
        /// outer size of 180x170 for small.
        /// </summary>
        private void ChangeSize()
        {
            Size sz = new Size(352, 288);
            if (mnuSmall.Checked)
                sz = new Size(176, 144);

            int extra;

            extra = (rpSelf.Height - rpSelf.Controls[0].Height);
            sz.Height += extra;

            extra = (rpSelf.Width - rpSelf.Controls[0].Width);
            sz.Width += extra;
            rpSelf.Size = sz;
            PanelSizeChanged(rpSelf, null);

            // Live sessions are told their new render size: the self view through
            // VideoChangeSelfSettings, and each tagged remote slot through VideoChangeSettings.
            if (rpSelf.Tag != null)
            {
                VideoDescriptor descrip = new VideoDescriptor();
                descrip.Handle = (string)rpSelf.Tag;
                descrip.Hwnd = rpSelf.Controls[0].Handle;
                descrip.Width = rpSelf.Controls[0].Width;
                descrip.Height = rpSelf.Controls[0].Height;
                m_client.VideoChangeSelfSettings(descrip);
            }

            // Remote panels copy rpSelf's size, and their inner panels are refitted by calling
            // PanelSizeChanged directly because their SizeChanged event is not wired.
            for (int i = 0; i < m_children.Count; i++)
            {
                m_children[i].Size = rpSelf.Size;
                PanelSizeChanged(m_children[i], null);
                if (m_children[i].Tag != null)
                {
                    VideoDescriptor descrip = new VideoDescriptor();
                    descrip.Handle = ((VideoPartnerInfo)m_children[i].Tag).Handle;
                    descrip.Hwnd = m_children[i].Controls[0].Handle;
                    descrip.Width = m_children[i].Controls[0].Width;
                    descrip.Height = m_children[i].Controls[0].Height;
                    m_client.VideoChangeSettings(descrip);
                }
            }

            LogUtil.Log("Child Size = " + rpSelf.Size);
            // Lays the grid out around rpSelf: rpVideo1 to its right, rpVideo2 below it, and
            // rpVideo3 below rpVideo1; rpVideo2.Left is not touched. In the strip layout,
            // SwitchView overwrites these positions afterwards.
            rpVideo1.Left = rpSelf.Left + rpSelf.Width;
            LogUtil.Log("Video1 Location = " + rpVideo1.Location);
            rpVideo2.Top = rpSelf.Top + rpSelf.Height;
            LogUtil.Log("Video2 Location = " + rpVideo2.Location);
            rpVideo3.Top = rpVideo2.Top;
            rpVideo3.Left = rpVideo1.Left;
            LogUtil.Log("Video3 Location = " + rpVideo3.Location);
        }
        
        private void mnuLarge_Click(object sender, EventArgs e)
        {
            mnuSmall.Checked = false;
            mnuLarge.Checked = true;
            ChangeSize();
        }

        /// <summary>
        /// Unlike btnPause_Click, this always resumes instead of toggling.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            m_paused = false;
            if (rpSelf.Visible && (rpSelf.Tag != null))
            {
                m_client.VideoPauseSelf(m_paused);
            }
            for (int i = 0; i < m_children.Count; i++)
            {
                if (m_children[i].Tag != null)
                {
                    VideoPartnerInfo partner = (VideoPartnerInfo)m_children[i].Tag;
                    m_client.VideoResume(partner.Handle);
                }
            }
            EnableButtons();
        }

        /// <summary>
        /// Ends the self view only when it holds a handle tag; CloseVideo also calls this.
        /// </summary>
        private void btnMask_Click(object sender, EventArgs e)
        {
            if (rpSelf.Tag != null)
            {
                m_client.VideoEndSelf(Convert.ToString(rpSelf.Tag));
                rpSelf.Tag = null;
                rpSelf.Visible = false;
            }
            EnableButtons();
        }

        /// <summary>
        /// Marks the form loaded, labels the self view with the current device number (prefixed
        /// with a matching contact name), builds the two strip backgrounds, and applies the layout
        /// through SwitchView. Without a client, only m_loaded is set and SwitchView returns early.
        /// </summary>
        private void frmVideo_Load(object sender, EventArgs e)
        {
            m_loaded = true;

            Size sz = new Size();

            if (m_client != null)
            {
                DeviceDescriptor dd = m_client.CurrentDevice;
                if (dd != null)
                {
                    ContactItem ci = ((ITelephonyApplication)m_client).FindContactByPhone(dd.Number);
                    if (ci != null && !string.IsNullOrEmpty(ci.Name.ToString()))
                        rpSelf.HeaderStyle.TextStyle.Text = String.Format("{0} - {1}", ci.Name.ToString(), dd.Number);
                    else
                        rpSelf.HeaderStyle.TextStyle.Text = dd.Number;
                }

                // Both backgrounds are scaled to VIDEO_HEIGHT; the small one is VIDEO2_WIDTH wide
                // and the large one VIDEO4_WIDTH wide.
                sz.Width = Convert.ToInt32(VIDEO2_WIDTH);
                sz.Height = Convert.ToInt32(VIDEO_HEIGHT);
                if (((ITelephonyApplication)m_client).IsTypeB)
                {
                    m_typeB = true;
                    m_smallImage = new Bitmap(CtiClientCommon.Properties.Resources.TypeBVideo2, sz);
                    sz.Width = Convert.ToInt32(VIDEO4_WIDTH);
                    m_largeImage = new Bitmap(CtiClientCommon.Properties.Resources.TypeBVideo4, sz);

                    // The colour at pixel (1,1) of the scaled type-B artwork becomes the form's
                    // transparency key and is made transparent in both strip images.
                    Color pink = m_smallImage.GetPixel(1, 1);

                    this.m_transColor = pink;
                    this.TransparencyKey = pink;
                    pnlBack.BackColor = Color.Transparent;
                    m_smallImage.MakeTransparent(pink);
                    m_largeImage.MakeTransparent(pink);
                    foreach (ToolStripItem tsi in tsVideo.Items)
                    {
                        tsi.ForeColor = Color.Black;
                    }
                    Bitmap bmp;

                    // Type-B button icons use magenta as their transparent colour.
                    bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_VideoAdd);
                    bmp.MakeTransparent(Color.Magenta);
                    btnAdd.Image = bmp;
                    bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_VideoEnd);
                    bmp.MakeTransparent(Color.Magenta);
                    this.btnStop.Image = bmp;
                    bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_VideoPause);
                    bmp.MakeTransparent(Color.Magenta);
                    this.btnPause.Image = bmp;
                    bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_VideoSelfHide);
                    bmp.MakeTransparent(Color.Magenta);
                    this.btnMask.Image = bmp;
                    bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_VideoSelfShow);
                    bmp.MakeTransparent(Color.Magenta);
                    this.btnPreview.Image = bmp;
                    bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_VideoSend);
                    bmp.MakeTransparent(Color.Magenta);
                    this.btnPlay.Image = bmp;
                    bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_VideoSize);
                    bmp.MakeTransparent(Color.Magenta);
                    this.btnSize.Image = bmp;
                }
                else
                {
                    m_smallImage = new Bitmap(CtiClientCommon.Properties.Resources.tv_2, sz);
                    sz.Width = Convert.ToInt32(VIDEO4_WIDTH);
                    m_largeImage = new Bitmap(CtiClientCommon.Properties.Resources.tv_4, sz);
                }
            }

            SwitchView();
        }

        /// <summary>
        /// Borderless drag: releasing mouse capture and sending a caption hit to the form makes
        /// Windows run its normal move loop.
        /// </summary>
        private void frmVideo_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.None)
            {
                if (e.Button == MouseButtons.Left)
                {
                    ReleaseCapture();
                    SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                }
            }
        }

        /// <summary>
        /// Starts a chat using the targeted panel's header text, which is the label set by AddParty
        /// or VideoInvite rather than a session handle.
        /// </summary>
        private void chatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cmVideo.Tag != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] == cmVideo.Tag)
                    {
                        if (m_children[i].Tag != null)
                        {
                            m_client.ChatStart(m_children[i].HeaderStyle.TextStyle.Text);
                        }
                    }
                }
                cmVideo.Tag = null;
            }
        }

        /// <summary>
        /// Opens a whiteboard sharing window for the targeted panel's header text, found the same
        /// way as in chatToolStripMenuItem_Click.
        /// </summary>
        private void whiteboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cmVideo.Tag != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] == cmVideo.Tag)
                    {
                        if (m_children[i].Tag != null)
                        {
                            m_client.ShowSharingWindow(m_children[i].HeaderStyle.TextStyle.Text, RtcSessionType.Whiteboard);
                        }
                    }
                }
                cmVideo.Tag = null;
            }
        }

        /// <summary>
        /// Opens an application sharing window for the targeted panel's header text, found the same
        /// way as in chatToolStripMenuItem_Click.
        /// </summary>
        private void applicationSharingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cmVideo.Tag != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] == cmVideo.Tag)
                    {
                        if (m_children[i].Tag != null)
                        {
                            m_client.ShowSharingWindow(m_children[i].HeaderStyle.TextStyle.Text, RtcSessionType.Application);
                        }
                    }
                }
                cmVideo.Tag = null;
            }
        }

        /// <summary>
        /// Opens the file transfer window for the targeted panel's header text, found the same way
        /// as in chatToolStripMenuItem_Click.
        /// </summary>
        private void fileTransferToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cmVideo.Tag != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] == cmVideo.Tag)
                    {
                        if (m_children[i].Tag != null)
                        {
                            m_client.ShowFtpWindow(m_children[i].HeaderStyle.TextStyle.Text);
                        }
                    }
                }
                cmVideo.Tag = null;
            }
        }

        /// <summary>
        /// Goes through MyFormClosing like any other close, so it ends or prompts for sessions and
        /// then hides the form.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void tmrCheck_Tick(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Suppresses the menu when no remote panel is targeted, for example after a press on the
        /// self view.
        /// </summary>
        private void cmVideo_Opening(object sender, CancelEventArgs e)
        {
            if (this.cmVideo.Tag == null)
                e.Cancel = true;
        }

        #region drawing code

        /// <summary>
        /// System renderer whose toolbar border drawing is left empty.
        /// </summary>
        internal class MyToolStripRenderer : ToolStripSystemRenderer
        {
            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
            }
        }
        #endregion

        #region  Windows Form Designer generated code
		/// <summary>
		/// Disposes the designer components together with the form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        /// <summary>
        /// Designer layout: the four panels, the toolbar and the exit button sit on pnlBack, and
        /// the three remote panels share cmVideo as their context menu while rpSelf has none.
        /// mnuLarge starts checked, but the constructor switches to small.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVideo));
            this.tsVideo = new System.Windows.Forms.ToolStrip();
            this.lblTitle = new System.Windows.Forms.ToolStripLabel();
            this.btnPreview = new System.Windows.Forms.ToolStripButton();
            this.btnMask = new System.Windows.Forms.ToolStripButton();
            this.btnMirror = new System.Windows.Forms.ToolStripButton();
            this.btnPause = new System.Windows.Forms.ToolStripButton();
            this.btnPlay = new System.Windows.Forms.ToolStripButton();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnSize = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnuSmall = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLarge = new System.Windows.Forms.ToolStripMenuItem();
            this.rpVideo3 = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.cmVideo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuEndCall = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.chatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.whiteboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.applicationSharingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileTransferToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rpVideo2 = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.rpVideo1 = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.rpSelf = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.tmrCheck = new System.Windows.Forms.Timer(this.components);
            this.ilButtons = new System.Windows.Forms.ImageList(this.components);
            this.btnExit = new System.Windows.Forms.Button();
            this.pnlBack = new System.Windows.Forms.Panel();
            this.tsVideo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rpVideo3)).BeginInit();
            this.cmVideo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rpVideo2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpVideo1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpSelf)).BeginInit();
            this.pnlBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsVideo
            // 
            this.tsVideo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tsVideo, "tsVideo");
            this.tsVideo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblTitle,
            this.btnPreview,
            this.btnMask,
            this.btnMirror,
            this.btnPause,
            this.btnPlay,
            this.btnStop,
            this.btnAdd,
            this.btnSize});
            this.tsVideo.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.tsVideo.Name = "tsVideo";
            this.tsVideo.Stretch = true;
            // 
            // lblTitle
            // 
            this.lblTitle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.ForeColor = System.Drawing.Color.Gainsboro;
            this.lblTitle.Margin = new System.Windows.Forms.Padding(30, 1, 0, 2);
            this.lblTitle.Name = "lblTitle";
            // 
            // btnPreview
            // 
            this.btnPreview.BackColor = System.Drawing.Color.Transparent;
            this.btnPreview.ForeColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnMask
            // 
            this.btnMask.BackColor = System.Drawing.Color.Transparent;
            this.btnMask.ForeColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btnMask, "btnMask");
            this.btnMask.Name = "btnMask";
            this.btnMask.Click += new System.EventHandler(this.btnMask_Click);
            // 
            // btnMirror
            // 
            this.btnMirror.BackColor = System.Drawing.Color.Transparent;
            this.btnMirror.ForeColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btnMirror, "btnMirror");
            this.btnMirror.Name = "btnMirror";
            this.btnMirror.Click += new System.EventHandler(this.btnMirror_Click);
            // 
            // btnPause
            // 
            this.btnPause.BackColor = System.Drawing.Color.Transparent;
            this.btnPause.ForeColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.Name = "btnPause";
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnPlay
            // 
            this.btnPlay.BackColor = System.Drawing.Color.Transparent;
            this.btnPlay.ForeColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnStop
            // 
            this.btnStop.BackColor = System.Drawing.Color.Transparent;
            this.btnStop.ForeColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.Color.Transparent;
            this.btnAdd.ForeColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnSize
            // 
            this.btnSize.BackColor = System.Drawing.Color.Transparent;
            this.btnSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSmall,
            this.mnuLarge});
            this.btnSize.ForeColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.btnSize, "btnSize");
            this.btnSize.Name = "btnSize";
            // 
            // mnuSmall
            // 
            this.mnuSmall.BackColor = System.Drawing.SystemColors.Control;
            this.mnuSmall.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mnuSmall.Name = "mnuSmall";
            resources.ApplyResources(this.mnuSmall, "mnuSmall");
            this.mnuSmall.Click += new System.EventHandler(this.mnuSmall_Click);
            // 
            // mnuLarge
            // 
            this.mnuLarge.BackColor = System.Drawing.SystemColors.Control;
            this.mnuLarge.Checked = true;
            this.mnuLarge.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuLarge.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mnuLarge.Name = "mnuLarge";
            resources.ApplyResources(this.mnuLarge, "mnuLarge");
            this.mnuLarge.Click += new System.EventHandler(this.mnuLarge_Click);
            // 
            // rpVideo3
            // 
            this.rpVideo3.ContainerStyle.BackgroundStyle.GradientAngle = 45F;
            this.rpVideo3.ContainerStyle.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpVideo3.ContainerStyle.BackgroundStyle.SolidColor = System.Drawing.Color.Gray;
            this.rpVideo3.ContainerStyle.BorderStyle.BorderColor = System.Drawing.Color.Gainsboro;
            this.rpVideo3.ContainerStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Office2003;
            this.rpVideo3.ContextMenuStrip = this.cmVideo;
            this.rpVideo3.Expanded = true;
            this.rpVideo3.FooterStyle.BackgroundStyle.GradientAngle = 45F;
            this.rpVideo3.FooterStyle.FlashStyle.GradientAngle = 0F;
            this.rpVideo3.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpVideo3.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.rpVideo3.FooterStyle.Visible = false;
            this.rpVideo3.HeaderStyle.BackgroundStyle.GradientAngle = 0F;
            this.rpVideo3.HeaderStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(49)))));
            this.rpVideo3.HeaderStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(88)))));
            this.rpVideo3.HeaderStyle.BackgroundStyle.SolidColor = System.Drawing.Color.DimGray;
            this.rpVideo3.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpVideo3.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.rpVideo3.HeaderStyle.Height = 24;
            this.rpVideo3.HeaderStyle.TextStyle.ForeColor = System.Drawing.Color.Gainsboro;
            this.rpVideo3.HeaderStyle.TextStyle.Text = resources.GetString("resource.Text");
            this.rpVideo3.HeaderStyle.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rpVideo3.HeaderStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Office2003;
            resources.ApplyResources(this.rpVideo3, "rpVideo3");
            this.rpVideo3.Name = "rpVideo3";
            // 
            // cmVideo
            // 
            this.cmVideo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEndCall,
            this.toolStripSeparator1,
            this.chatToolStripMenuItem,
            this.whiteboardToolStripMenuItem,
            this.applicationSharingToolStripMenuItem,
            this.fileTransferToolStripMenuItem});
            this.cmVideo.Name = "cmVideo";
            resources.ApplyResources(this.cmVideo, "cmVideo");
            this.cmVideo.Opening += new System.ComponentModel.CancelEventHandler(this.cmVideo_Opening);
            // 
            // mnuEndCall
            // 
            this.mnuEndCall.Name = "mnuEndCall";
            resources.ApplyResources(this.mnuEndCall, "mnuEndCall");
            this.mnuEndCall.Click += new System.EventHandler(this.mnuEndCall_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // chatToolStripMenuItem
            // 
            this.chatToolStripMenuItem.Name = "chatToolStripMenuItem";
            resources.ApplyResources(this.chatToolStripMenuItem, "chatToolStripMenuItem");
            this.chatToolStripMenuItem.Click += new System.EventHandler(this.chatToolStripMenuItem_Click);
            // 
            // whiteboardToolStripMenuItem
            // 
            this.whiteboardToolStripMenuItem.Name = "whiteboardToolStripMenuItem";
            resources.ApplyResources(this.whiteboardToolStripMenuItem, "whiteboardToolStripMenuItem");
            this.whiteboardToolStripMenuItem.Click += new System.EventHandler(this.whiteboardToolStripMenuItem_Click);
            // 
            // applicationSharingToolStripMenuItem
            // 
            this.applicationSharingToolStripMenuItem.Name = "applicationSharingToolStripMenuItem";
            resources.ApplyResources(this.applicationSharingToolStripMenuItem, "applicationSharingToolStripMenuItem");
            this.applicationSharingToolStripMenuItem.Click += new System.EventHandler(this.applicationSharingToolStripMenuItem_Click);
            // 
            // fileTransferToolStripMenuItem
            // 
            this.fileTransferToolStripMenuItem.Name = "fileTransferToolStripMenuItem";
            resources.ApplyResources(this.fileTransferToolStripMenuItem, "fileTransferToolStripMenuItem");
            this.fileTransferToolStripMenuItem.Click += new System.EventHandler(this.fileTransferToolStripMenuItem_Click);
            // 
            // rpVideo2
            // 
            this.rpVideo2.ContainerStyle.BackgroundStyle.GradientAngle = 45F;
            this.rpVideo2.ContainerStyle.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpVideo2.ContainerStyle.BackgroundStyle.SolidColor = System.Drawing.Color.Gray;
            this.rpVideo2.ContainerStyle.BorderStyle.BorderColor = System.Drawing.Color.Gainsboro;
            this.rpVideo2.ContainerStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Office2003;
            this.rpVideo2.ContextMenuStrip = this.cmVideo;
            this.rpVideo2.Expanded = true;
            this.rpVideo2.FooterStyle.BackgroundStyle.GradientAngle = 45F;
            this.rpVideo2.FooterStyle.FlashStyle.GradientAngle = 0F;
            this.rpVideo2.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpVideo2.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.rpVideo2.FooterStyle.Visible = false;
            this.rpVideo2.HeaderStyle.BackgroundStyle.GradientAngle = 0F;
            this.rpVideo2.HeaderStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(49)))));
            this.rpVideo2.HeaderStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(88)))));
            this.rpVideo2.HeaderStyle.BackgroundStyle.SolidColor = System.Drawing.Color.DimGray;
            this.rpVideo2.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpVideo2.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.rpVideo2.HeaderStyle.Height = 24;
            this.rpVideo2.HeaderStyle.TextStyle.ForeColor = System.Drawing.Color.Gainsboro;
            this.rpVideo2.HeaderStyle.TextStyle.Text = resources.GetString("resource.Text1");
            this.rpVideo2.HeaderStyle.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rpVideo2.HeaderStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Office2003;
            resources.ApplyResources(this.rpVideo2, "rpVideo2");
            this.rpVideo2.Name = "rpVideo2";
            // 
            // rpVideo1
            // 
            this.rpVideo1.ContainerStyle.BackgroundStyle.GradientAngle = 45F;
            this.rpVideo1.ContainerStyle.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpVideo1.ContainerStyle.BackgroundStyle.SolidColor = System.Drawing.Color.Gray;
            this.rpVideo1.ContainerStyle.BorderStyle.BorderColor = System.Drawing.Color.Gainsboro;
            this.rpVideo1.ContainerStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Office2003;
            this.rpVideo1.ContextMenuStrip = this.cmVideo;
            this.rpVideo1.Expanded = true;
            this.rpVideo1.FooterStyle.BackgroundStyle.GradientAngle = 45F;
            this.rpVideo1.FooterStyle.FlashStyle.GradientAngle = 0F;
            this.rpVideo1.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpVideo1.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.rpVideo1.FooterStyle.Visible = false;
            this.rpVideo1.HeaderStyle.BackgroundStyle.GradientAngle = 0F;
            this.rpVideo1.HeaderStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(49)))));
            this.rpVideo1.HeaderStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(88)))));
            this.rpVideo1.HeaderStyle.BackgroundStyle.SolidColor = System.Drawing.Color.DimGray;
            this.rpVideo1.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpVideo1.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.rpVideo1.HeaderStyle.Height = 24;
            this.rpVideo1.HeaderStyle.TextStyle.ForeColor = System.Drawing.Color.Gainsboro;
            this.rpVideo1.HeaderStyle.TextStyle.Text = resources.GetString("resource.Text2");
            this.rpVideo1.HeaderStyle.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rpVideo1.HeaderStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Office2003;
            resources.ApplyResources(this.rpVideo1, "rpVideo1");
            this.rpVideo1.Name = "rpVideo1";
            // 
            // rpSelf
            // 
            this.rpSelf.ContainerStyle.BackgroundStyle.GradientAngle = 45F;
            this.rpSelf.ContainerStyle.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpSelf.ContainerStyle.BackgroundStyle.SolidColor = System.Drawing.Color.Gray;
            this.rpSelf.ContainerStyle.BorderStyle.BorderColor = System.Drawing.Color.Gainsboro;
            this.rpSelf.ContainerStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Office2003;
            this.rpSelf.Expanded = true;
            this.rpSelf.FooterStyle.BackgroundStyle.GradientAngle = 45F;
            this.rpSelf.FooterStyle.FlashStyle.GradientAngle = 0F;
            this.rpSelf.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpSelf.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.rpSelf.FooterStyle.Visible = false;
            this.rpSelf.HeaderStyle.BackgroundStyle.GradientAngle = 0F;
            this.rpSelf.HeaderStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(49)))));
            this.rpSelf.HeaderStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(88)))));
            this.rpSelf.HeaderStyle.BackgroundStyle.SolidColor = System.Drawing.Color.DimGray;
            this.rpSelf.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpSelf.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.rpSelf.HeaderStyle.Height = 24;
            this.rpSelf.HeaderStyle.TextStyle.ForeColor = System.Drawing.Color.Gainsboro;
            this.rpSelf.HeaderStyle.TextStyle.Text = resources.GetString("resource.Text3");
            this.rpSelf.HeaderStyle.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rpSelf.HeaderStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Office2003;
            resources.ApplyResources(this.rpSelf, "rpSelf");
            this.rpSelf.Name = "rpSelf";
            // 
            // tmrCheck
            // 
            this.tmrCheck.Interval = 1000;
            this.tmrCheck.Tick += new System.EventHandler(this.tmrCheck_Tick);
            // 
            // ilButtons
            // 
            this.ilButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtons.ImageStream")));
            this.ilButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilButtons.Images.SetKeyName(0, "Video - Show.png");
            this.ilButtons.Images.SetKeyName(1, "Video - Hide.png");
            this.ilButtons.Images.SetKeyName(2, "Video - Pause.png");
            this.ilButtons.Images.SetKeyName(3, "Video - Send.png");
            this.ilButtons.Images.SetKeyName(4, "Video - End.png");
            this.ilButtons.Images.SetKeyName(5, "Video - Add.png");
            this.ilButtons.Images.SetKeyName(6, "Video - Size.png");
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.Name = "btnExit";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // pnlBack
            // 
            this.pnlBack.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlBack, "pnlBack");
            this.pnlBack.Controls.Add(this.tsVideo);
            this.pnlBack.Controls.Add(this.rpVideo3);
            this.pnlBack.Controls.Add(this.rpVideo2);
            this.pnlBack.Controls.Add(this.rpVideo1);
            this.pnlBack.Controls.Add(this.rpSelf);
            this.pnlBack.Controls.Add(this.btnExit);
            this.pnlBack.Name = "pnlBack";
            // 
            // frmVideo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Red;
            this.Controls.Add(this.pnlBack);
            this.DoubleBuffered = true;
            this.IsMdiContainer = true;
            this.MaximizeBox = false;
            this.Name = "frmVideo";
            this.TransparencyKey = System.Drawing.Color.Magenta;
            this.Load += new System.EventHandler(this.frmVideo_Load);
            this.tsVideo.ResumeLayout(false);
            this.tsVideo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rpVideo3)).EndInit();
            this.cmVideo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rpVideo2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpVideo1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpSelf)).EndInit();
            this.pnlBack.ResumeLayout(false);
            this.pnlBack.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        #region IVideoWindow Members

        /// <summary>
        /// Explicit interface member that reads and writes Form.Visible directly.
        /// </summary>
        bool IVideoWindow.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        #endregion

    }
}
