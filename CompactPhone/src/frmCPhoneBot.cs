/*
 * Runs a borderless phone window whose magenta backdrop is its transparency key, so only the
 * painted panels show and the rest of the screen stays clickable through it. The constructor reads
 * a per-user double-buffer setting, wires the handlers and gives each video panel one inner child
 * panel. Presses on the panels hand the window to Windows as a title-bar drag, and m_mouseDown
 * lets moves call moveScreens only while such a drag runs. Video panels are dragged inside the
 * form by their headers, and clipboard text or a registered hotkey can feed or toggle highlighted
 * dialing. The top list box is owner-drawn from CallListBoxItem rows, where a click cycles a
 * contact's numbers and a double-click dials.
 */
using System;
using System.Text;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Win32 = Microsoft.Win32;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1;

using Constants;
using TorvoTix.UdpEvent;
using CtiClientCommon;
using TorvoTix.Directory;
using ElriNia;

using LogUtil = TorvoTix.UdpEvent.LogUtil;


using System.Runtime.InteropServices;

namespace CompactPhone {
    public partial class frmCPhoneBot : Form, IVideoWindow {
        internal ElriNia.GuiMode PreviousMode = 0;
        internal string m_preDial = string.Empty;
        internal string m_lastDisplay = string.Empty;
        internal string m_line2 = string.Empty;
        /// <summary>
        /// These fallback captions are replaced in the constructor by the localized "Unknown",
        /// "Connected" and "Incoming" strings.
        /// </summary>
        internal string unknown = "Unknown Caller";
        internal string connected = "Connected";
        internal string incoming = "Incoming";
        internal Bitmap m_leftArrow = new Bitmap(CtiClientCommon.Properties.Resources.LeftArrow);
        /// <summary>
        /// Each point holds where the left button grabbed a panel's header, relative to that panel.
        /// Point.Empty means no drag is under way, so a press exactly at pixel (0,0) starts no drag
        /// either.
        /// </summary>
        internal Point MyMousePosition = Point.Empty;
        internal Point RP1MousePosition = Point.Empty;
        internal Point RP2MousePosition = Point.Empty;
        internal Point RP3MousePosition = Point.Empty;
        /// <summary>
        /// The remote video panels in the order rpVideo1, rpVideo2, rpVideo3. The constructor and
        /// CloseVideo walk this list, and the self view rpSelf is kept apart from it.
        /// </summary>
        internal List<ELRichPanel> m_children = new List<ELRichPanel>();

        internal Color m_transColor = Color.Transparent;

        private void pnlBack_MouseUp(object sender, MouseEventArgs e) {
            m_mouseDown = true;
        }

        /// <summary>
        /// Forwarding to the opened panel's handler means a press on the back panel also starts a
        /// window drag.
        /// </summary>
        private void pnlBack_MouseDown(object sender, MouseEventArgs e) {
            pnlOpened_MouseDown(sender, e);
        }

        private void pnlOpened_MouseUp(object sender, MouseEventArgs e) {
            m_mouseDown = false;
        }

        private void pnlTop_MouseDown(object sender, MouseEventArgs e) {
            pnlOpened_MouseDown(sender, e);
        }

        /// <summary>
        /// KeyPreview is set in the constructor, so the form sees Return before the focused control
        /// does. Return opens the bottom part only while it is in the dial state.
        /// </summary>
        private void frmCPhoneBot_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return && botState == BottomStates.dial) {
                mnuOpen_Click(sender, e);
            }
        }

        /// <summary>
        /// The Move event fires for every position change. moveScreens is called only while a drag
        /// started by one of the panels is in progress.
        /// </summary>
        private void frmCPhoneBot_Move(object sender, EventArgs e) {
            if (m_mouseDown) {
                moveScreens();
            }
        }

        private void pnlClosed_MouseDoubleClick(object sender, MouseEventArgs e) {
            mnuOpen_Click(sender, e);
        }

        /// <summary>
        /// The Clicks != 2 test lets the second press of a double-click through to
        /// MouseDoubleClick, which opens the window. A single press releases the mouse capture and
        /// sends WM_NCLBUTTONDOWN with HT_CAPTION, so Windows treats the press as one on a title
        /// bar and moves the borderless form itself.
        /// </summary>
        private void pnlClosed_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && e.Clicks != 2) {
                m_mouseDown = true;
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        private void pnlClosed_MouseClick(object sender, MouseEventArgs e) {
        }

        private void pnlClosed_MouseUp(object sender, MouseEventArgs e) {
            m_mouseDown = false;
        }

        private void pnlOpened_MouseDoubleClick(object sender, MouseEventArgs e) {

        }

        /// <summary>
        /// Same drag start as on the closed panel. The double-click on this panel has no action, so
        /// the Clicks test only keeps a second press from restarting the drag.
        /// </summary>
        private void pnlOpened_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && e.Clicks != 2) {
                m_mouseDown = true;
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        private void pnlOpened_MouseMove(object sender, MouseEventArgs e) {
            if (m_mouseDown) {
                moveScreens();
            }
        }

        private void pnlOpened_MouseClick(object sender, MouseEventArgs e) {

        }

        private void frmCPhoneBot_LocationChanged(object sender, EventArgs e) {
        }

        private void pbBottom_MouseUp(object sender, MouseEventArgs e) {
        }

        private void pbBottom_MouseHover(object sender, EventArgs e) {
        }

        private void frmCPhoneBot_MouseUp(object sender, MouseEventArgs e) {
            m_mouseDown = false;
        }

        private void frmCPhoneBot_MouseHover(object sender, EventArgs e) {
        }

        /// <summary>
        /// Unlike the panel handlers there is no Clicks check here, so every left press on the
        /// form's own surface starts a window drag.
        /// </summary>
        private void frmCPhoneBot_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                m_mouseDown = true;
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        private void pbBottom_MouseDown(object sender, MouseEventArgs e) {
            frmCPhoneBot_MouseDown(sender, e);
        }

        private void frmCPhoneBot_DoubleClick(object sender, EventArgs e) {
        }

        /// <summary>
        /// WM_HOTKEY carries the registered hotkey ID in WParam. A match flips
        /// EnableHighlightedDial and shows a toast for the new state. Any exception is written to
        /// the console, and base.WndProc still runs afterwards so every message gets default
        /// processing.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m) {
            try {
                if (m.Msg == WM_HOTKEY) {
                    if (HighlightedDialHotkeyID != 0 && (Int16)m.WParam == HighlightedDialHotkeyID) {
                        m_client.EnableHighlightedDial = !m_client.EnableHighlightedDial;

                        if (m_client.EnableHighlightedDial) {
                            m_client.HighlightedDialToast(true);
                        }
                        else {
                            m_client.HighlightedDialToast(false);
                        }
                    }
                }
            }
            catch(Exception e) {
                Console.WriteLine("WndProc Exception: " + e.Message);
                Console.WriteLine(e.StackTrace);
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// A missing registry key or value leaves double buffering on, since the default is "True".
        /// A stored value that bool.TryParse cannot read, such as "yes", sets doubleBuffer to false
        /// and turns buffering off.
        /// </summary>
        public frmCPhoneBot() {
            bool doubleBuffer = true;
            Win32.RegistryKey rk = Win32.Registry.CurrentUser.OpenSubKey(@"Software\TorvoTix\CaltetixPhone", false);
            string sBuffer;

            if (rk != null) {
                sBuffer = (string)rk.GetValue("DoubleBuffer", bool.TrueString);
                bool.TryParse(sBuffer, out doubleBuffer);
                rk.Close();
            }

            if (doubleBuffer) {
                this.DoubleBuffered = true;
            }
            else {
                LogUtil.Log("fromCPhoneBot:  Not setting DoubleBuffer");
            }
            InitializeComponent();
            Color c = Color.FromArgb(0, 0, 1);
            // Magenta is the color set as the transparency key, so every magenta pixel of the form
            // and of these four panels is drawn as see-through.
            c = Color.Magenta;
            this.BackColor = c;
            this.TransparencyKey = c;
            pnlTop.BackColor = c;
            pnlOpened.BackColor = c;
            pnlBack.BackColor = c;
            pnlClosed.BackColor = c;

            // With wrapping on, buttons that do not fit the width flow onto the next row.
            FlowLayoutSettings fls = (FlowLayoutSettings)pnlButtons.LayoutSettings;
            fls.WrapContents = true;

            pnlButtons.Renderer = new MyToolStripRenderer();

            this.KeyPreview = true;
            // The closed panel is given the opened panel's height and the form takes that height
            // too, so switching panels does not resize the window.
            this.pnlClosed.Height = this.pnlOpened.Height;
            this.Height = this.pnlOpened.Height;

            this.KeyPress += new KeyPressEventHandler(frmCPhoneBot_KeyPress);

            this.volumeControl1.VolumeDownClick += new EventHandler(volumeControl1_VolumeDownClick);
            this.volumeControl1.VolumeUpClick += new EventHandler(volumeControl1_VolumeUpClick);

            Activated += new EventHandler(frmCPhoneBot_Activated);
            this.FormClosing += new FormClosingEventHandler(frmCPhoneBot_FormClosing);

            lbTop.MeasureItem += new MeasureItemEventHandler(lbTop_MeasureItem);
            lbTop.DrawItem += new DrawItemEventHandler(lbTop_DrawItem);
            lbTop.DoubleClick += new EventHandler(lbTop_DoubleClick);
            lbTop.MouseClick += new MouseEventHandler(lbTop_MouseClick);

            unknown = Strings.GetString("Unknown");
            connected = Strings.GetString("Connected");
            incoming = Strings.GetString("Incoming");

            m_children.Add(rpVideo1);
            m_children.Add(rpVideo2);
            m_children.Add(rpVideo3);

            rpVideo1.MouseDown += new MouseEventHandler(rpVideo1_MouseDown);
            rpVideo1.MouseMove += new MouseEventHandler(rpVideo1_MouseMove);
            rpVideo2.MouseDown += new MouseEventHandler(rpVideo2_MouseDown);
            rpVideo2.MouseMove += new MouseEventHandler(rpVideo2_MouseMove);
            rpVideo3.MouseDown += new MouseEventHandler(rpVideo3_MouseDown);
            rpVideo3.MouseMove += new MouseEventHandler(rpVideo3_MouseMove);

            rpSelf.MouseMove += new MouseEventHandler(rpSelf_MouseMove);
            rpSelf.MouseDown += new MouseEventHandler(rpSelf_MouseDown);
            rpSelf.MouseUp += new MouseEventHandler(rpSelf_MouseUp);

            tsVideo.Renderer = new MyToolStripRenderer();

            // Every video panel gets exactly one inner Panel as Controls[0], which SizePanel and
            // rpSelf_MouseUp depend on. Only rpSelf resizes its inner panel on SizeChanged. The
            // remote panels are sized once in the loop below.
            Panel p = new Panel();
            rpSelf.Controls.Add(p);
            rpSelf.SizeChanged += new EventHandler(PanelSizeChanged);
            p.Left = 0;
            p.Top = rpSelf.HeaderStyle.Height;
            SizePanel(rpSelf);

            for (int i = 0; i < m_children.Count; i++) {
                p = new Panel();
                m_children[i].Controls.Add(p);
                SizePanel(m_children[i]);
                // Focus on any video panel records it in cmVideo.Tag. All four panels start hidden
                // until video is shown.
                m_children[i].GotFocus += new EventHandler(PanelGotFocus);
                m_children[i].Visible = false;
            }
            rpSelf.GotFocus += new EventHandler(PanelGotFocus);
            rpSelf.Visible = false;

            // Calling the menu handler directly, with mnuSmall as sender and no event args,
            // applies that menu choice as the starting layout.
            mnuSmall_Click(mnuSmall, null);

            this.pnlMenu.Scroll += new ScrollEventHandler(pnlMenu_Scroll);
        }

        private void pnlMenu_Scroll(object sender, ScrollEventArgs e) {
            pnlMenu.Refresh();
        }


        /// <summary>
        /// Closing is cancelled whenever CloseVideo reports that the user refused to end a video
        /// session.
        /// </summary>
        private void frmCPhoneBot_FormClosing(object sender, FormClosingEventArgs e) {
            e.Cancel = CloseVideo();
        }

        /// <summary>
        /// Acts only in the TV state, and otherwise returns false. Visible remote panels holding a
        /// Tag are ended in list order. Unless m_exit is set, one prompt is shown, naming the first
        /// such panel, and its answer covers the rest. For example, with two active panels, a
        /// single Yes ends both. No stops the loop and returns true. With m_exit the prompt is
        /// skipped and every panel is ended.
        /// </summary>
        public bool CloseVideo() {
            Boolean cancel = false;
            Boolean askOnce = false;

            if (topState == TopStates.TV) {
                for (int i = 0; i < m_children.Count; i++) {
                    if (m_children[i].Visible && m_children[i].Tag != null) {
                        DialogResult result = DialogResult.Yes;
                        if (!m_exit && !askOnce) {
                            result = MessageBox.Show(this, Constants.Strings.Format(Constants.Strings.GetString("VideoEndPrompt"), m_children[i].HeaderStyle.TextStyle.Text), Constants.Strings.GetString("VideoEnd"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            askOnce = true;
                        }
                        if (result == DialogResult.Yes) {
                            if (m_children[i].Tag is VideoPartnerInfo) {
                                VideoPartnerInfo v = (VideoPartnerInfo)m_children[i].Tag;

                                m_client.VideoEnd(v);
                            }

                            m_children[i].Tag = null;

                            m_children[i].Visible = false;
                        }
                        else {
                            cancel = true;
                            break;
                        }
                    }
                }

                // The self view is ended only when no panel was kept, or when exiting.
                if (!cancel || m_exit) {
                    if (rpSelf.Visible && rpSelf.Tag != null) {
                        m_client.VideoEndSelf(rpSelf.Tag.ToString());
                        rpSelf.Tag = null;
                        rpSelf.Visible = false;
                    }
                }

                if (!m_exit) {
                    EnableVideoButtons();
                }
            }

            return cancel;
        }

        /// <summary>
        /// Holds the last clipboard text that passed the length check in ClipboardChanged.
        /// </summary>
        string lastClipText = string.Empty;

        /// <summary>
        /// Acts only when clipboard capture is switched on. After trimming, the text must be under
        /// 32 characters, so a 31-character number is passed on and a 32-character one is ignored.
        /// </summary>
        private void ClipboardChanged() {
            if (Clipboard.ContainsText() && m_clipping) {
                string clipText = Clipboard.GetText();

                clipText = clipText.Trim();

                if (clipText.Length < 32) {
                    this.lastClipText = clipText;
                    ClipboardUpdate(clipText);
                }
            }
        }

        delegate void ClipboardUpdateEvent(string clipText);

        /// <summary>
        /// Calls from other threads are re-posted with BeginInvoke and return at once, so the
        /// update runs later on the UI thread. The text is used only if each character is a digit
        /// or appears in validChars, and only while the top shows Dial and the bottom is in dial
        /// mode.
        /// </summary>
        private void ClipboardUpdate(string clipText) {
            if (this.InvokeRequired) {
                ClipboardUpdateEvent cue = new ClipboardUpdateEvent(ClipboardUpdate);

                this.BeginInvoke(cue, new object[] { clipText });
                return;
            }

            if (m_client.EnableHighlightedDial) {
                Boolean valid = true;

                for (int i = 0; i < clipText.Length; i++) {
                    char c = clipText[i];

                    if ((!char.IsDigit(c)) && (validChars.IndexOf(c) < 0)) {
                        valid = false;
                        break;
                    }
                }

                if (valid && topState == TopStates.Dial && botState == BottomStates.dial) {
                    m_preDial = clipText;
                    buildBotScreen();

                    // With automatic dial, the answer button's handler is run at once and the
                    // clipboard is cleared.
                    if (m_client.EnableAutomaticDial) {
                        btnAnswer_Click(btnAnswer, null);
                        Clipboard.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Any earlier registration is removed first, so at most one hotkey ID is held. The atom
        /// name joins the thread ID, as eight hex digits, with the form name, so the ID differs per
        /// thread and form. It returns true only when RegisterHotKey succeeds. Every failure is
        /// logged, the partial registration is undone and false is returned.
        /// </summary>
        public bool RegisterHighlightedDialHotKey(Keys hotkey) {
            bool result = false;

            try {
                UnregisterHighlightedDialHotKey();

                Console.WriteLine("frmCPhoneBot.RegisterHighlightedDialHotKey: UnregisterHighlightedDialHotKey");
                
                string hotKeyAtomName = System.Threading.Thread.CurrentThread.ManagedThreadId.ToString("X8") + this.Name;
                HighlightedDialHotkeyID = GlobalAddAtom(hotKeyAtomName);
                
                if (HighlightedDialHotkeyID == 0) {
                    throw new Exception("Unable to generate unique hotkey ID. Error code: " + Marshal.GetLastWin32Error().ToString());
                }

                // Extract the hotkey and the modifier from the Keys enumeration.
                int vk = (int)hotkey;
                Int32 fsModifiers = 0x000;

                // Keys keeps modifiers above bit 16: Shift gives 1, Control 2 and Alt 4. They map
                // to the RegisterHotKey flags 0x0004, 0x0002 and 0x0001. Each bit set adds its
                // flag, so a combined value such as 3 (Control+Shift) gives 0x0006.
                if ((((int)hotkey >> 16) & 1) != 0)
                    fsModifiers |= 0x0004;
                if ((((int)hotkey >> 16) & 2) != 0)
                    fsModifiers |= 0x0002;
                if ((((int)hotkey >> 16) & 4) != 0)
                    fsModifiers |= 0x0001;

                // The low 16 bits are the virtual key code. For example, Control+D is 0x20044,
                // which gives the Control flag 0x0002 and vk 0x44.
                vk = vk & 0xFFFF;

                // Register the hotkeys.
                if (RegisterHotKey(this.Handle, HighlightedDialHotkeyID, fsModifiers, vk) == 0) {
                    // Hotkey in use
                    if (Marshal.GetLastWin32Error() == 1409) {
                        MessageBox.Show(Strings.GetString("RegisterHighlightedDialHotkeyFailed") + " " + string.Format(Strings.GetString("HotkeyInUse"), new AcceleratorKey(hotkey).ToKeyString()));
                    }

                    throw new Exception("Unable to register hotkey. Error code: " + Marshal.GetLastWin32Error().ToString());
                }

                result = true;
            }
            catch (Exception e) {
                LogUtil.Log("RegisterHighlightedDialHotKey: " + e.Message);
                UnregisterHighlightedDialHotKey();
                Console.WriteLine("frmCPhoneBot.RegisterHighlightedDialHotKey: UnregisterHighlightedDialHotKey");
            }

            return result;
        }

        /// <summary>
        /// Does nothing when no ID is held. Resetting the ID to 0 makes repeated calls harmless and
        /// tells WndProc to ignore WM_HOTKEY.
        /// </summary>
        private void UnregisterHighlightedDialHotKey() {
            if (HighlightedDialHotkeyID != 0) {
                UnregisterHotKey(this.Handle, HighlightedDialHotkeyID);
                GlobalDeleteAtom(HighlightedDialHotkeyID);
                HighlightedDialHotkeyID = 0;
            }
        }

        private void frmCPhoneBot_Activated(object sender, EventArgs e) {
        }

        private void PanelSizeChanged(object sender, EventArgs e) {
            if (sender is ELRichPanel) {
                SizePanel((ELRichPanel)sender);
            }
        }

        /// <summary>
        /// The inner panel is inset 2 px on each side and placed under the header. Its height
        /// subtracts the header when visible and the footer when visible, or a 2 px margin
        /// otherwise. For example, a 160×200 panel with a visible 20 px header and no footer gives
        /// a 156×178 inner panel. The Top offset always uses the header height, even when the
        /// header is hidden.
        /// </summary>
        private void SizePanel(ELRichPanel rp) {
            Control c = rp.Controls[0];
            int height = 0;

            c.Left = 2;
            c.Top = rp.HeaderStyle.Height;
            c.Width = rp.Width - 4;

            if (rp.HeaderStyle.Visible) {
                height = rp.HeaderStyle.Height;
            }
            if (rp.FooterStyle.Visible) {
                height += rp.FooterStyle.Height;
            }
            else {
                height += 2;
            }

            c.Height = rp.Height - height;
        }

        /// <summary>
        /// cmVideo.Tag keeps the last focused video panel, and the MouseDown handlers overwrite it
        /// the same way.
        /// </summary>
        private void PanelGotFocus(object sender, EventArgs e) {
            cmVideo.Tag = sender;
            Console.WriteLine("cmVideo.Tag = " + cmVideo.Tag);
        }

        /// <summary>
        /// Raises the panel above the others and makes it cmVideo's target. A left press inside the
        /// header records the grab point. Any other press clears it. When the form has no border,
        /// the stored point is left unchanged.
        /// </summary>
        private void rpVideo3_MouseDown(object sender, MouseEventArgs e) {
            rpVideo3.BringToFront();
            cmVideo.Tag = rpVideo3;

            if (FormBorderStyle != FormBorderStyle.None) {
                if (e.Y < rpVideo3.HeaderStyle.Height && e.Button == MouseButtons.Left) {
                    RP3MousePosition = new Point(e.X, e.Y);
                }
                else {
                    RP3MousePosition = Point.Empty;
                }
            }
        }

        /// <summary>
        /// The new location is the panel's position plus the cursor's offset from the grab point,
        /// so the grabbed pixel stays under the cursor. Results are clamped to 0 through the form
        /// size minus 20. For example, Left 50, grab X 10 and cursor X 30 give 70, and on a
        /// 300-wide form anything above 280 becomes 280.
        /// </summary>
        private void rpVideo3_MouseMove(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && RP3MousePosition != Point.Empty) {
                int tx = e.X - RP3MousePosition.X + rpVideo3.Left;
                int ty = e.Y - RP3MousePosition.Y + rpVideo3.Top;

                if (tx < 0) {
                    tx = 0;
                }
                if (tx > this.Width - 20) {
                    tx = this.Width - 20;
                }
                if (ty < 0) {
                    ty = 0;
                }
                if (ty > this.Height - 20) {
                    ty = this.Height - 20;
                }

                rpVideo3.Location = new Point(tx, ty);
            }
        }

        /// <summary>
        /// Same header-drag start as rpVideo3, tracked in RP2MousePosition.
        /// </summary>
        private void rpVideo2_MouseDown(object sender, MouseEventArgs e) {
            rpVideo2.BringToFront();
            cmVideo.Tag = rpVideo2;

            if (FormBorderStyle != FormBorderStyle.None) {
                if (e.Y < rpVideo2.HeaderStyle.Height && e.Button == MouseButtons.Left) {
                    RP2MousePosition = new Point(e.X, e.Y);
                }
                else {
                    RP2MousePosition = Point.Empty;
                }
            }
        }

        private void rpVideo2_MouseMove(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && RP2MousePosition != Point.Empty) {
                int tx = e.X - RP2MousePosition.X + rpVideo2.Left;
                int ty = e.Y - RP2MousePosition.Y + rpVideo2.Top;

                if (tx < 0) {
                    tx = 0;
                }
                if (tx > this.Width - 20) {
                    tx = this.Width - 20;
                }
                if (ty < 0) {
                    ty = 0;
                }
                if (ty > this.Height - 20) {
                    ty = this.Height - 20;
                }

                rpVideo2.Location = new Point(tx, ty);
            }
        }

        /// <summary>
        /// Same header-drag start as rpVideo3, tracked in RP1MousePosition.
        /// </summary>
        private void rpVideo1_MouseDown(object sender, MouseEventArgs e) {
            rpVideo1.BringToFront();
            cmVideo.Tag = rpVideo1;
            Console.WriteLine("cmVideo.Tag = rpVideo1");

            if (FormBorderStyle != FormBorderStyle.None) {
                if (e.Y < rpVideo1.HeaderStyle.Height && e.Button == MouseButtons.Left) {
                    RP1MousePosition = new Point(e.X, e.Y);
                }
                else {
                    RP1MousePosition = Point.Empty;
                }
            }
        }

        private void rpVideo1_MouseMove(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && RP1MousePosition != Point.Empty) {
                int tx = e.X - RP1MousePosition.X + rpVideo1.Left;
                int ty = e.Y - RP1MousePosition.Y + rpVideo1.Top;

                if (tx < 0) {
                    tx = 0;
                }
                if (tx > this.Width - 20) {
                    tx = this.Width - 20;
                }
                if (ty < 0) {
                    ty = 0;
                }
                if (ty > this.Height - 20) {
                    ty = this.Height - 20;
                }

                rpVideo1.Location = new Point(tx, ty);
            }
        }

        /// <summary>
        /// Same clamped drag as the remote panels, driven by MyMousePosition.
        /// </summary>
        private void rpSelf_MouseMove(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && MyMousePosition != Point.Empty) {
                int tx = e.X - MyMousePosition.X + rpSelf.Left;
                int ty = e.Y - MyMousePosition.Y + rpSelf.Top;

                if (tx < 0) {
                    tx = 0;
                }
                if (tx > this.Width - 20) {
                    tx = this.Width - 20;
                }
                if (ty < 0) {
                    ty = 0;
                }
                if (ty > this.Height - 20) {
                    ty = this.Height - 20;
                }

                rpSelf.Location = new Point(tx, ty);
            }
        }

        /// <summary>
        /// A press on the self view clears cmVideo.Tag, so no remote panel stays the menu's target.
        /// </summary>
        private void rpSelf_MouseDown(object sender, MouseEventArgs e) {
            rpSelf.BringToFront();
            if (FormBorderStyle != FormBorderStyle.None) {
                if (e.Y < rpSelf.HeaderStyle.Height && e.Button == MouseButtons.Left) {
                    MyMousePosition = new Point(e.X, e.Y);
                }
                else {
                    MyMousePosition = Point.Empty;
                }
            }

            cmVideo.Tag = null;
            Console.WriteLine("cmVideo.Tag = null");
        }

        /// <summary>
        /// Shows the inner panel again if it is hidden while rpSelf itself is visible.
        /// </summary>
        private void rpSelf_MouseUp(object sender, MouseEventArgs e) {
            if (rpSelf.Visible && !rpSelf.Controls[0].Visible) {
                rpSelf.Controls[0].Visible = rpSelf.Visible;
            }
        }

        /// <summary>
        /// In the directory view, a click inside the row's button area cycles the contact's
        /// numbers. Y is offset by the row's top, while X is compared to ButtonBounds directly.
        /// AlternateIndex runs from -1, meaning the primary number, through the alternates and
        /// back, so two alternates give -1, 0, 1, -1.
        /// </summary>
        private void lbTop_MouseClick(object sender, MouseEventArgs e) {
            if (this.topState == TopStates.Dir && lbTop.SelectedIndex >= 0 && lbTop.SelectedIndex <= m_contacts.Count) {
                RectangleF rf = lbTop.GetItemRectangle(lbTop.SelectedIndex);
                CallListBoxItem ci = (CallListBoxItem)lbTop.SelectedItem;

                if (ci.Button != null && (e.Y > rf.Top + ci.ButtonBounds.Top && e.Y < rf.Top + ci.ButtonBounds.Bottom &&
                    e.X >= ci.ButtonBounds.Left && e.X <= ci.ButtonBounds.Right)) {
                    ContactItem contact = m_contacts[m_contacts.Keys[lbTop.SelectedIndex]];

                    if (contact.AlternateNumbers.Count > 0) {
                        ci.AlternateIndex++;

                        if (ci.AlternateIndex >= contact.AlternateNumbers.Count) {
                            ci.AlternateIndex = -1;
                        }

                        if (ci.AlternateIndex < 0) {
                            ci.Line2 = contact.Number;
                            contact.CurrentAlternate = String.Empty;
                        }
                        else {
                            ci.Line2 = contact.AlternateNumbers[ci.AlternateIndex].Number;
                            contact.CurrentAlternate = ci.Line2;
                        }

                        // Only the clicked row is invalidated, so just that row repaints with its
                        // new second line.
                        lbTop.Invalidate(lbTop.GetItemRectangle(lbTop.SelectedIndex));
                    }
                }
            }
        }

        /// <summary>
        /// The action depends on the top state. Dial passes the selected call entry to the client.
        /// CallLog dials the selected log entry's number. Dir dials the row's Line2, and if that is
        /// empty, the contact's chosen alternate or else its main number. Both dial paths need
        /// btnDial enabled. Any exception is swallowed, so a failed double-click does nothing.
        /// </summary>
        private void lbTop_DoubleClick(object sender, EventArgs e) {
            try {
                if (this.topState == TopStates.Dial) {
                    if (lbTop.SelectedIndex >= 0 && lbTop.SelectedIndex < m_client.CallEntries.Count) {
                        CallTableEntry  ce = m_client.CallEntries[lbTop.SelectedIndex];

                        if (ce != null) {
                            m_client.ProcessEntryClick(ce);
                        }
                    }
                }
                else if (this.topState == TopStates.CallLog) {
                    if (lbTop.SelectedIndex >= 0 && lbTop.SelectedIndex < m_curList.Count) {
                        ElriNia.LogEntry le = m_curList[lbTop.SelectedIndex];

                        if (!string.IsNullOrEmpty(le.Number) && btnDial.Enabled) {
                            m_client.InitiateDial(le.Number);
                        }
                    }
                }
                else if (this.topState == TopStates.Dir && lbTop.SelectedIndex >= 0 && lbTop.SelectedIndex < m_contacts.Count) {
                    RectangleF rf = lbTop.GetItemRectangle(lbTop.SelectedIndex);
                    CallListBoxItem ci = (CallListBoxItem)lbTop.SelectedItem;
                    string number = ci.Line2;

                    if (string.IsNullOrEmpty(number)) {
                        ContactItem contact = m_contacts[m_contacts.Keys[lbTop.SelectedIndex]];
                        number = contact.Number;
                        if (!string.IsNullOrEmpty(contact.CurrentAlternate)) {
                            number = contact.CurrentAlternate;
                        }
                    }

                    if (!string.IsNullOrEmpty(number) && btnDial.Enabled) {
                        m_client.InitiateDial(number);
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Index is -1 when there is no item to paint, and nothing is drawn. A selected row is
        /// filled CornflowerBlue, and any other row gets a horizontal gradient, with a dark gray
        /// separator along its top edge.
        /// </summary>
        private void lbTop_DrawItem(object sender, DrawItemEventArgs e) {
            if (e.Index < 0) {
                return;
            }

            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                e.Graphics.FillRectangle(Brushes.CornflowerBlue, e.Bounds);
            }
            else {
                Brush a = new LinearGradientBrush(e.Bounds, Color.FromArgb(51, 51, 85), Color.FromArgb(22, 22, 49), LinearGradientMode.Horizontal);
                e.Graphics.FillRectangle(a, e.Bounds);
                a.Dispose();
            }

            e.Graphics.DrawLine(Pens.DarkGray, e.Bounds.X, e.Bounds.Y, e.Bounds.X + e.Bounds.Width, e.Bounds.Y);

            CallListBoxItem ci = (CallListBoxItem)lbTop.Items[e.Index];
            Brush b = new SolidBrush(lbTop.ForeColor);

            if (ci.Picture != null) {
                e.Graphics.DrawImage(ci.Picture, e.Bounds.Left + 2, e.Bounds.Y + 4);
            }

            // Text starts 32 px right of the row's left edge, past the picture drawn at +2. Line2
            // goes below Line1, so a Size1 height of 20 puts Line2 at top + 22. With no Line1 it
            // sits at top + 2.
            int ypos = 2;

            if (!string.IsNullOrEmpty(ci.Line1)) {
                e.Graphics.DrawString(ci.Line1, lbTop.Font, b, new RectangleF(e.Bounds.Left + 32, e.Bounds.Top + ypos, ci.Size1.Width, ci.Size1.Height));
                ypos += Convert.ToInt32(ci.Size1.Height);
            }

            if (!string.IsNullOrEmpty(ci.Line2)) {
                e.Graphics.DrawString(ci.Line2, lbTop.Font, b, new RectangleF(e.Bounds.Left + 32, e.Bounds.Top + ypos, ci.Size2.Width, ci.Size2.Height));
            }

            if (ci.Button != null) {
                e.Graphics.DrawImage(ci.Button, e.Bounds.Left + ci.ButtonBounds.X, e.Bounds.Top + ci.ButtonBounds.Y);
            }

            b.Dispose();
        }
    
		// Moved here from frmCPhoneBot.5.cs, which repeats the handlers above and stays out of the build.
		// BottomStates enumeration indicates the state of the bottom of the window
		private enum BottomStates
		{
			closed,
			/// <summary>
			/// dial is the only bottom state in which Return and clipboard text take effect.
			/// </summary>
			dial,
			menu
		}

		/// <summary>
		/// Selects what the top shows and how it reacts. Dial uses the client's call entries, Dir
		/// the contacts, CallLog the current log list, and TV the video panels that CloseVideo
		/// ends.
		/// </summary>
		private enum TopStates
		{
			Dial,
			Dir,
			CallLog,
			TV
		}

		private enum DirView
		{
			Company,
			Shared,
			Personal
		}

		private enum LogView
		{
			All,
			Missed,
			Outbound,
			Inbound
		}


		private delegate void VideoInviteCallback(ElriNia.VideoPartnerInfo partner);
		
		#region IVideoWindow Members

		/// <summary>
		/// The interface's Visible is implemented explicitly and maps straight onto the form's own
		/// Visible.
		/// </summary>
		bool CtiClientCommon.IVideoWindow.Visible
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

		#region helper classes

		/// <summary>
		/// Overriding the border pass with nothing makes pnlButtons and tsVideo, which use this
		/// renderer, draw no border.
		/// </summary>
		internal class MyToolStripRenderer: System.Windows.Forms.ToolStripSystemRenderer
		{
			protected override void OnRenderToolStripBorder(System.Windows.Forms.ToolStripRenderEventArgs e)
			{
			}
		}


		/// <summary>
		/// One row of lbTop. Size1 and Size2 bound the two text lines, and ButtonBounds sits
		/// relative to the row's top-left corner. AlternateIndex -1 means the contact's primary
		/// number, and 0 or more indexes its alternates.
		/// </summary>
		internal class CallListBoxItem
		{
			internal Image Picture;
			internal string Line1;
			internal string Line2;
			internal SizeF Size1;
			internal SizeF Size2;
			internal Image Button;
			internal Rectangle ButtonBounds;
			internal int AlternateIndex;

			internal CallListBoxItem()
			{
				this.Picture        = null;
				this.Line1          = string.Empty;
				this.Line2          = string.Empty;
				this.Size1          = new SizeF(200, 20);
				this.Size2          = new SizeF(200, 20);
				this.Button         = null;
				this.ButtonBounds   = new Rectangle(0, 0, 0, 0);
				this.AlternateIndex = -1;
			}
		}

		#endregion
}
}
