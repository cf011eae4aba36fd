/*
 * Drives a borderless soft-phone window: key clicks become ButtonIds sent through the ICtiClient
 * in m_client, and the client's display and lamp events come back to redraw four display rows and
 * the key lamps. Events raised off the UI thread are only parked under m_evtLock, in m_display and
 * m_lampEvents. tmrDemo ticks every 125 ms on the UI thread, replays those events and then steps
 * an eight-slice blink cycle over the message lamp, the fixed feature buttons in m_FixedLamps and
 * the numbered keys in m_CurLamps. frmPhoneB_Load subscribes to the client, labels keys from
 * Device.LocalLamps and sizes the window, but only if Client was set before it runs. SetAddOns and
 * AdjustButtons pick one of four background images and show, hide or slide the opt and dss key
 * columns to match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using CtiClientCommon;
using TorvoTix.Controls;
using TorvoTix.Directory;
using ElriNia;
using TorvoTix.UdpEvent;
using SoftPhoneB.Properties;
using S = Constants.Strings;

namespace SoftPhoneB {
    public partial class frmPhoneB : Form, IPhoneForm {
        #region Windows Forms Designer Generated Code

        /// <summary>
        /// Win32 import used only by frmPhone_MouseDown to post a message to this form's own
        /// handle.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern Int32 SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();
        /// <summary>
        /// Together these two values tell Windows that the left button went down on a caption bar,
        /// so the system runs its own window drag even though the form has no border.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;

        #endregion

        #region private and internal members

        internal Point MyMousePos = Point.Empty;
        /// <summary>
        /// Maps key numbers 1 to 100 to buttons: lk1 to lk24 are 1 to 24, opt1 to opt16 are 25 to
        /// 40, and dss1 to dss60 are 41 to 100. These are the same numbers as the key Tags, and
        /// lamp events and Device.LocalLamps entries use them as well.
        /// </summary>
        internal Dictionary<int, PicListButton> m_BlfKeys = new Dictionary<int, PicListButton>();
        /// <summary>
        /// Holds non-LocalKey lamps from Device.LocalLamps. tmrDemo_Tick redraws every
        /// entry that has a key in m_BlfKeys.
        /// </summary>
        internal Dictionary<int, KeyLamp> m_CurLamps = new Dictionary<int, KeyLamp>();
        /// <summary>
        /// Holds the last LocalKey lamp per fixed feature button; the timer animates only
        /// its blinking patterns.
        /// </summary>
        internal Dictionary<PicListButton, LampChangeArgs> m_FixedLamps = new Dictionary<PicListButton, LampChangeArgs>();
        /// <summary>
        /// Filled by OnLampChange when it is called off the UI thread and drained in order by
        /// tmrDemo_Tick, so no lamp event is lost. Every access happens under m_evtLock.
        /// </summary>
        internal Queue<LampChangeArgs> m_lampEvents = new Queue<LampChangeArgs>();
        /// <summary>
        /// Only the newest display text raised off the UI thread is kept, because each one
        /// overwrites the last. tmrDemo_Tick shows it and then resets it to empty, so an empty
        /// value means nothing is pending.
        /// </summary>
        internal string m_display = string.Empty;
        /// <summary>
        /// Guards m_display and m_lampEvents between the client's threads and the UI timer. Monitor
        /// locks are re-entrant, so tmrDemo_Tick can hold this lock while it calls back into
        /// OnDisplayChange and OnLampChange.
        /// </summary>
        internal object m_evtLock = new object();
        /// <summary>
        /// One background for each add-on combination: imgSmall has no extra columns, imgMedium has
        /// the opt column, imgMedLarge has the dss column, and imgLarge has both. AdjustButtons
        /// tells the layouts apart by comparing references to these fields.
        /// </summary>
        private Bitmap imgSmall;
        private Bitmap imgMedium;
        private Bitmap imgMedLarge;
        private Bitmap imgLarge;
        /// <summary>
        /// These stay zero until frmPhoneB_Load derives them. SetAddOns uses that zero to tell that
        /// the form has not loaded yet.
        /// </summary>
        private int widthLarge;
        private int widthMedLarge;
        private int widthMedium;
        private int widthSmall;
        /// <summary>
        /// These hold the design-time Left values of opt1 and dss1, captured in frmPhoneB_Load
        /// before any shifting. AdjustButtons compares dss1.Left against dssLeft to know whether
        /// the dss column has already been moved.
        /// </summary>
        internal int optLeft;
        internal int dssLeft;
        /// <summary>
        /// Set only by Shutdown. It lets frmPhoneB_FormClosing really close the form and unhook the
        /// client events, instead of hiding the form or asking for confirmation.
        /// </summary>
        private bool stopping;
        /// <summary>
        /// The blink phase, from 0 to 7, advanced once per tmrDemo tick and passed to IsLampOn.
        /// </summary>
        internal int lampSlice;
        #endregion
        /// <summary>
        /// Describes the low bit of a button's ImageIndex: images come in pairs, with the even
        /// index as the normal look and the odd index as the pressed look. That is why down and
        /// hover share the value 1, and why the lamp code adds 2, 4 or 6 to select a colour pair
        /// while keeping the low bit.
        /// </summary>
        private enum Behavior {
            leave = 0,
            down = 1,
            hover = 1
        };

        /// <summary>
        /// Set through the Client property. Several handlers, such as PressKey and btnHook_Click,
        /// use it without a null check, so it must be assigned before the user can click keys.
        /// </summary>
        internal ICtiClient m_client;

        #region frmPhone Constructor

        /// <summary>
        /// After the designer builds the controls, the constructor wires the key clicks, fills
        /// m_BlfKeys and prepares the four backgrounds. The constructor touches no client, so
        /// Client can be assigned afterwards.
        /// </summary>
        public frmPhoneB() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // All twelve dial-pad buttons share one handler, which reads the key from each
            // button's Tag.
            dial0.Click += dialpad_Click;
            dial1.Click += dialpad_Click;
            dial2.Click += dialpad_Click;
            dial3.Click += dialpad_Click;
            dial4.Click += dialpad_Click;
            dial5.Click += dialpad_Click;
            dial6.Click += dialpad_Click;
            dial7.Click += dialpad_Click;
            dial8.Click += dialpad_Click;
            dial9.Click += dialpad_Click;
            dialStar.Click += dialpad_Click;
            dialPound.Click += dialpad_Click;

            // The keys use MouseClick rather than Click because Blf_Click needs
            // MouseEventArgs.Button: a left click presses the key and a right click registers it
            // as a custom function. Each number added to m_BlfKeys equals the Tag that the
            // designer gave the same button, and no number may repeat because Dictionary.Add
            // throws on duplicates.
            lk1.MouseClick += Blf_Click;    // Labeled just 01 through 24
            m_BlfKeys.Add(1, lk1);
            lk2.MouseClick += Blf_Click;
            m_BlfKeys.Add(2, lk2);
            lk3.MouseClick += Blf_Click;
            m_BlfKeys.Add(3, lk3);
            lk4.MouseClick += Blf_Click;
            m_BlfKeys.Add(4, lk4);
            lk5.MouseClick += Blf_Click;
            m_BlfKeys.Add(5, lk5);
            lk6.MouseClick += Blf_Click;
            m_BlfKeys.Add(6, lk6);
            lk7.MouseClick += Blf_Click;
            m_BlfKeys.Add(7, lk7);
            lk8.MouseClick += Blf_Click;
            m_BlfKeys.Add(8, lk8);
            lk9.MouseClick += Blf_Click;
            m_BlfKeys.Add(9, lk9);
            lk10.MouseClick += Blf_Click;
            m_BlfKeys.Add(10, lk10);
            lk11.MouseClick += Blf_Click;
            m_BlfKeys.Add(11, lk11);
            lk12.MouseClick += Blf_Click;
            m_BlfKeys.Add(12, lk12);
            lk13.MouseClick += Blf_Click;
            m_BlfKeys.Add(13, lk13);
            lk14.MouseClick += Blf_Click;
            m_BlfKeys.Add(14, lk14);
            lk15.MouseClick += Blf_Click;
            m_BlfKeys.Add(15, lk15);
            lk16.MouseClick += Blf_Click;
            m_BlfKeys.Add(16, lk16);
            lk17.MouseClick += Blf_Click;
            m_BlfKeys.Add(17, lk17);
            lk18.MouseClick += Blf_Click;
            m_BlfKeys.Add(18, lk18);
            lk19.MouseClick += Blf_Click;
            m_BlfKeys.Add(19, lk19);
            lk20.MouseClick += Blf_Click;
            m_BlfKeys.Add(20, lk20);
            lk21.MouseClick += Blf_Click;
            m_BlfKeys.Add(21, lk21);
            lk22.MouseClick += Blf_Click;
            m_BlfKeys.Add(22, lk22);
            lk23.MouseClick += Blf_Click;
            m_BlfKeys.Add(23, lk23);
            lk24.MouseClick += Blf_Click;
            m_BlfKeys.Add(24, lk24);

            opt1.MouseClick += Blf_Click;   // Labeled just 25 through 40
            m_BlfKeys.Add(25, opt1);
            opt2.MouseClick += Blf_Click;
            m_BlfKeys.Add(26, opt2);
            opt3.MouseClick += Blf_Click;
            m_BlfKeys.Add(27, opt3);
            opt4.MouseClick += Blf_Click;
            m_BlfKeys.Add(28, opt4);
            opt5.MouseClick += Blf_Click;
            m_BlfKeys.Add(29, opt5);
            opt6.MouseClick += Blf_Click;
            m_BlfKeys.Add(30, opt6);
            opt7.MouseClick += Blf_Click;
            m_BlfKeys.Add(31, opt7);
            opt8.MouseClick += Blf_Click;
            m_BlfKeys.Add(32, opt8);
            opt9.MouseClick += Blf_Click;
            m_BlfKeys.Add(33, opt9);
            opt10.MouseClick += Blf_Click;
            m_BlfKeys.Add(34, opt10);
            opt11.MouseClick += Blf_Click;
            m_BlfKeys.Add(35, opt11);
            opt12.MouseClick += Blf_Click;
            m_BlfKeys.Add(36, opt12);
            opt13.MouseClick += Blf_Click;
            m_BlfKeys.Add(37, opt13);
            opt14.MouseClick += Blf_Click;
            m_BlfKeys.Add(38, opt14);
            opt15.MouseClick += Blf_Click;
            m_BlfKeys.Add(39, opt15);
            opt16.MouseClick += Blf_Click;
            m_BlfKeys.Add(40, opt16);

            // dss1 to dss60 take numbers 41 to 100, following on from the 40 numbers used by the
            // lk and opt keys.
            dss1.MouseClick += Blf_Click;
            m_BlfKeys.Add(41, dss1);
            dss2.MouseClick += Blf_Click;
            m_BlfKeys.Add(42, dss2);
            dss3.MouseClick += Blf_Click;
            m_BlfKeys.Add(43, dss3);
            dss4.MouseClick += Blf_Click;
            m_BlfKeys.Add(44, dss4);
            dss5.MouseClick += Blf_Click;
            m_BlfKeys.Add(45, dss5);
            dss6.MouseClick += Blf_Click;
            m_BlfKeys.Add(46, dss6);
            dss7.MouseClick += Blf_Click;
            m_BlfKeys.Add(47, dss7);
            dss8.MouseClick += Blf_Click;
            m_BlfKeys.Add(48, dss8);
            dss9.MouseClick += Blf_Click;
            m_BlfKeys.Add(49, dss9);
            dss10.MouseClick += Blf_Click;
            m_BlfKeys.Add(50, dss10);
            dss11.MouseClick += Blf_Click;
            m_BlfKeys.Add(51, dss11);
            dss12.MouseClick += Blf_Click;
            m_BlfKeys.Add(52, dss12);
            dss13.MouseClick += Blf_Click;
            m_BlfKeys.Add(53, dss13);
            dss14.MouseClick += Blf_Click;
            m_BlfKeys.Add(54, dss14);
            dss15.MouseClick += Blf_Click;
            m_BlfKeys.Add(55, dss15);
            dss16.MouseClick += Blf_Click;
            m_BlfKeys.Add(56, dss16);
            dss17.MouseClick += Blf_Click;
            m_BlfKeys.Add(57, dss17);
            dss18.MouseClick += Blf_Click;
            m_BlfKeys.Add(58, dss18);
            dss19.MouseClick += Blf_Click;
            m_BlfKeys.Add(59, dss19);
            dss20.MouseClick += Blf_Click;
            m_BlfKeys.Add(60, dss20);
            dss21.MouseClick += Blf_Click;
            m_BlfKeys.Add(61, dss21);
            dss22.MouseClick += Blf_Click;
            m_BlfKeys.Add(62, dss22);
            dss23.MouseClick += Blf_Click;
            m_BlfKeys.Add(63, dss23);
            dss24.MouseClick += Blf_Click;
            m_BlfKeys.Add(64, dss24);
            dss25.MouseClick += Blf_Click;
            m_BlfKeys.Add(65, dss25);
            dss26.MouseClick += Blf_Click;
            m_BlfKeys.Add(66, dss26);
            dss27.MouseClick += Blf_Click;
            m_BlfKeys.Add(67, dss27);
            dss28.MouseClick += Blf_Click;
            m_BlfKeys.Add(68, dss28);
            dss29.MouseClick += Blf_Click;
            m_BlfKeys.Add(69, dss29);
            dss30.MouseClick += Blf_Click;
            m_BlfKeys.Add(70, dss30);
            dss31.MouseClick += Blf_Click;
            m_BlfKeys.Add(71, dss31);
            dss32.MouseClick += Blf_Click;
            m_BlfKeys.Add(72, dss32);
            dss33.MouseClick += Blf_Click;
            m_BlfKeys.Add(73, dss33);
            dss34.MouseClick += Blf_Click;
            m_BlfKeys.Add(74, dss34);
            dss35.MouseClick += Blf_Click;
            m_BlfKeys.Add(75, dss35);
            dss36.MouseClick += Blf_Click;
            m_BlfKeys.Add(76, dss36);
            dss37.MouseClick += Blf_Click;
            m_BlfKeys.Add(77, dss37);
            dss38.MouseClick += Blf_Click;
            m_BlfKeys.Add(78, dss38);
            dss39.MouseClick += Blf_Click;
            m_BlfKeys.Add(79, dss39);
            dss40.MouseClick += Blf_Click;
            m_BlfKeys.Add(80, dss40);
            dss41.MouseClick += Blf_Click;
            m_BlfKeys.Add(81, dss41);
            dss42.MouseClick += Blf_Click;
            m_BlfKeys.Add(82, dss42);
            dss43.MouseClick += Blf_Click;
            m_BlfKeys.Add(83, dss43);
            dss44.MouseClick += Blf_Click;
            m_BlfKeys.Add(84, dss44);
            dss45.MouseClick += Blf_Click;
            m_BlfKeys.Add(85, dss45);
            dss46.MouseClick += Blf_Click;
            m_BlfKeys.Add(86, dss46);
            dss47.MouseClick += Blf_Click;
            m_BlfKeys.Add(87, dss47);
            dss48.MouseClick += Blf_Click;
            m_BlfKeys.Add(88, dss48);
            dss49.MouseClick += Blf_Click;
            m_BlfKeys.Add(89, dss49);
            dss50.MouseClick += Blf_Click;
            m_BlfKeys.Add(90, dss50);
            dss51.MouseClick += Blf_Click;
            m_BlfKeys.Add(91, dss51);
            dss52.MouseClick += Blf_Click;
            m_BlfKeys.Add(92, dss52);
            dss53.MouseClick += Blf_Click;
            m_BlfKeys.Add(93, dss53);
            dss54.MouseClick += Blf_Click;
            m_BlfKeys.Add(94, dss54);
            dss55.MouseClick += Blf_Click;
            m_BlfKeys.Add(95, dss55);
            dss56.MouseClick += Blf_Click;
            m_BlfKeys.Add(96, dss56);
            dss57.MouseClick += Blf_Click;
            m_BlfKeys.Add(97, dss57);
            dss58.MouseClick += Blf_Click;
            m_BlfKeys.Add(98, dss58);
            dss59.MouseClick += Blf_Click;
            m_BlfKeys.Add(99, dss59);
            dss60.MouseClick += Blf_Click;
            m_BlfKeys.Add(100, dss60);

            // The four backgrounds are kept as fields so that SetAddOns, AdjustButtons and Load
            // can swap BackgroundImage and compare it by reference.
            imgMedLarge = Resources.PhoneB_60;
            imgSmall = Resources.PhoneB_Base;
            imgLarge = Resources.PhoneB_16_60;
            imgMedium = Resources.PhoneB_16;
            var transColor = Color.Magenta;
            // Pixels of this colour in each background become transparent, giving the phone its
            // shaped outline.
            imgLarge.MakeTransparent(transColor);
            imgMedLarge.MakeTransparent(transColor);
            imgMedium.MakeTransparent(transColor);
            imgSmall.MakeTransparent(transColor);
            // The full layout is the starting state. frmPhoneB_Load keeps whichever background
            // SetAddOns has chosen by the time the form loads.
            BackgroundImage = imgLarge;
            // Only MouseDown does any work here: it lets the user drag the borderless window by
            // any bare part of the background.
            MouseDown += frmPhone_MouseDown;
            MouseMove += frmPhone_MouseMove;
            MouseUp += frmPhone_MouseUp;

            // The exit button's image is copied, and the colour of its pixel at (0, 8) is made
            // transparent, so that the image's own background colour drops out.
            if (btnExit.BackgroundImage != null) {
                var btnExitImg = new Bitmap(btnExit.BackgroundImage);

                btnExitImg.MakeTransparent(btnExitImg.GetPixel(0, 8));
                btnExit.BackgroundImage = btnExitImg;
            }
            // The menu button starts disabled, so btnMenu_Click cannot send ButtonIds.Menu while
            // it stays this way.
            btnMenu.Enabled = false;
        }
        private void frmPhone_MouseUp(object sender, MouseEventArgs e) { }

        private void frmPhone_MouseMove(object sender, MouseEventArgs e) { }

        /// <summary>
        /// Releasing the mouse capture first lets the WM_NCLBUTTONDOWN with HT_CAPTION hand the
        /// drag over to Windows. The form then moves with the mouse until the button is released.
        /// </summary>
        private void frmPhone_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }
        #endregion

        /// <summary>
        /// Setting the client also chooses the window style. The setter reads
        /// value.AllowTransparency at once, so the value cannot be null.
        /// </summary>
        public ICtiClient Client {
            get { return m_client; }
            set {
                m_client = value;
                // With transparency allowed, the form's back colour becomes the transparency key,
                // so everything drawn in that colour shows the desktop behind it and only the
                // phone image remains.
                if (m_client.AllowTransparency) {
                    LogUtil.Log("frmPhoneB:  Hide border");
                    FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                    this.TransparencyKey = this.BackColor;
                } else {
                    LogUtil.Log("frmPhoneB:  Show border");
                    FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
                    // With a bordered tool window, the transparency key is a colour the background
                    // does not use, so no part of the form turns see-through.
                    this.TransparencyKey = Color.FromArgb(255, 0, 0, 1);
                }
            }
        }

        // Add-ons for DSS keys (dss) and line keys (soft programmable buttons, here labeled opt//)

        public void SetAddOns(bool opt16, bool dss60) {
            // b records whether frmPhoneB_Load has already run, because widthLarge is zero before
            // that. Before load, only the background is chosen, and Load later sizes the form and
            // places the keys. After load, the width changes straight away and AdjustButtons
            // re-lays the columns.
            var b = (widthLarge > 0);
            if (dss60) {
                if (opt16) {
                    BackgroundImage = imgLarge;
                    if (widthLarge > 0) Width = widthLarge;
                }
                else {
                    BackgroundImage = imgMedLarge;
                    if (widthLarge > 0) Width = widthMedLarge;
                }
            }
            else {
                if (opt16) {
                    BackgroundImage = imgMedium;
                    if (widthMedium > 0) Width = widthMedium;
                }
                else {
                    BackgroundImage = imgSmall;
                    if (widthSmall > 0) Width = widthSmall;
                }
            }
            // AdjustButtons reads the BackgroundImage set just above, so the background must be
            // assigned before this call.
            if (b) AdjustButtons();
        }

        /// <summary>
        /// Shows or hides the opt and dss columns to match the current background, by matching on
        /// control names. The labels that Load adds are named after their key plus "label", for
        /// example "dss3label", so each label is hidden, shown and shifted together with its key.
        /// </summary>
        internal void AdjustButtons() {
            // shift is the distance the dss column moves left into the gap left by the hidden opt
            // column. For example, with optLeft 500 and dssLeft 600, shift is 90, and dss1 moves
            // from 600 to 510.
            int shift = dssLeft - optLeft - 10; // Would be 8 but I want about a 2 pixel gap between display and keys.
            if (BackgroundImage == imgMedLarge) {
                // The column is moved only while dss1 is still at its design position. This keeps
                // repeated calls with the same background from shifting the column twice.
                var nil = dss1.Left == dssLeft;
                foreach (Control c in Controls) {
                    if (c.Name.StartsWith("opt")) c.Visible = false;
                    else if (c.Name.StartsWith("dss")) {
                        if (nil) c.Left -= shift;
                        c.Visible = true;
                    }
                }
            }
            else if (BackgroundImage == imgLarge) {
                // Going back to the full layout, the column is moved right only if it was shifted
                // earlier, which restores the design positions.
                var b = dss1.Left != dssLeft;
                foreach (Control c in Controls) {
                    if (c.Name.StartsWith("opt")) c.Visible = true;
                    else if (c.Name.StartsWith("dss")) {
                        if (b) c.Left += shift;
                        c.Visible = true;
                    }
                }
            }
            else if (BackgroundImage == imgMedium) {
                foreach (Control c in Controls) {
                    if (c.Name.StartsWith("dss")) c.Visible = false;
                    else if (c.Name.StartsWith("opt")) c.Visible = true;
                }
            }
            else {
                foreach (Control c in Controls) {
                    if (c.Name.StartsWith("opt") || c.Name.StartsWith("dss")) c.Visible = false;
                }
            }
        }

        /// <summary>
        /// Setting stopping before Close lets frmPhoneB_FormClosing skip the hide and confirm
        /// paths, so the form actually closes.
        /// </summary>
        public void Shutdown() {
            stopping = true;
            Close();
        }

        /// <summary>
        /// CIS is notifying us that the phone display has changed.
        /// Update the display panel.
        /// </summary>
        /// <param name="display"></param>
        private void OnDisplayChange(string display) {
            // Off the UI thread, the text is only stored for tmrDemo_Tick, and each store
            // overwrites any earlier one that has not been shown yet. Label updates therefore
            // happen only on the UI thread.
            if (InvokeRequired) {
                lock (m_evtLock) m_display = display;
                return;
            }

            // Display alway comes in as 4 lines separated by newlines.
            // Not all of the lines have text so can't assume we can split($"\n") and get 4 elements

            var rows = new string[4];

            rows[0] = string.Empty;
            rows[1] = string.Empty;
            rows[2] = string.Empty;
            rows[3] = string.Empty;

            // The text is walked one newline at a time, with q as the start of the current row and
            // p as the next newline, and a trailing '\r' is dropped. For example, "A\r\nB\n\nDD"
            // gives "A", "B", an empty row, and then "DD" taken from the rest of the string once
            // no newline remains.
            var p = display.IndexOf("\n");
            var q = 0;
            for (var i = 0; i < 4; i++) {
                var row = string.Empty;
                if (p > q) {
                    if (display[p - 1] == '\r') {
                        if (p - 1 > q) row = display.Substring(q, p - q - 1);
                    }
                    else {
                        row = display.Substring(q, p - q);
                    }
                }
                else if (i == 3)    // With p=-1 the substring would fault out of range, so predicated it further.
                    if (q < display.Length - 1) row = display.Substring(q);
                // The next row starts just past this newline. When p is -1, q becomes 0, but the
                // following check sets p to -1 again only if q has reached the end, so this case
                // matters only for the last row.
                q = p + 1;
                if (!string.IsNullOrEmpty(row)) {
                    rows[i] = row;
                }
                // Searching from q would throw if q were past the end, so p is set to -1 instead,
                // and the rows that remain stay empty.
                if (q < display.Length) {
                    p = display.IndexOf("\n", q);
                }
                else p = -1;

            }
            // Each row may shrink its label's font before the new text is shown, so a long line is
            // not clipped.
            EnsureFit(lblRow1, rows[0]);
            lblRow1.Text = rows[0];
            EnsureFit(lblRow2, rows[1]);
            lblRow2.Text = rows[1];
            EnsureFit(lblRow3, rows[2]);
            lblRow3.Text = rows[2];
            EnsureFit(lblRow4, rows[3]);
            lblRow4.Text = rows[3];
            tlpDisplay.Refresh();

            if (Visible) LogUtil.Log("frmPhone.OnDisplayChange");
        }

        /// <summary>
        /// Shrinks the label's font one point at a time until the text measures narrower than the
        /// label. For example, a line that measures wider than the label at 10 pt is measured again
        /// at 9 pt, then 8 pt, until it fits. The smaller font stays for all later text on that
        /// label.
        /// </summary>
        private void EnsureFit(Label lbl, string text) {
            var g = lbl.CreateGraphics();
            var z = g.MeasureString(text, lbl.Font);

            while (z.Width >= lbl.Width) {
                lbl.Font = new Font(lbl.Font.FontFamily, lbl.Font.Size - 1.0F);
                z = g.MeasureString(text, lbl.Font);
            }
        }

        /// <summary>
        /// Turns one lamp event into a button image. Lamps on numbered keys also update their entry
        /// in m_CurLamps, which tmrDemo_Tick keeps redrawing. The message-waiting lamp is handled
        /// separately through btnMW.Tag.
        /// </summary>
        private void OnLampChange(LampChangeArgs args) {
            // Off the UI thread, the event is queued for tmrDemo_Tick and nothing is drawn here.
            if (InvokeRequired) {
                lock (m_evtLock) m_lampEvents.Enqueue(args);
                return;
            }
            try {
                LogUtil.Log("frmPhoneB.OnLampChange {0}", args);
                PicListButton btn = null;
                int i = 0;
                // Lamps of kind LocalKey address the fixed feature buttons by number (1
                // and 6 to 10). Every other kind addresses m_BlfKeys, whose numbers 1 to 100 match
                // the key tags.
                if (args.KeyKind != DeviceTypes.LocalKey) {
                    // Updating the stored KeyLamp's colour and pattern is what makes the timer
                    // start or stop this key's blinking. A number that was never loaded from
                    // Device.LocalLamps gets only the one-off image set below.
                    if (m_CurLamps.ContainsKey(args.Number)) {
                        var lamp = m_CurLamps[args.Number];
                        lamp.Color = args.Color;
                        lamp.Pattern = args.State;
                    }
                    if (m_BlfKeys.ContainsKey(args.Number))
                        btn = m_BlfKeys[args.Number];
                }
                else {
                    switch (args.Number) {
                        case 01: btn = btnConf; break;
                        case 06: btn = btnDnd; break;
                        case 07: btn = btnAnswer; break;
                        case 08: btn = btnSpeaker; break;
                        case 09: btn = btnCall2; break;
                        case 10: btn = btnMic; break;
                        default: break;
                    }
                }
                // The colour picks an image pair: Off gives pair 0, Green gives pair 1, and any
                // other colour gives pair 2. Steady and blinking patterns start from the same
                // image, and the timer handles the blinking.
                if (btn != null) {
                    if (args.State == LampPattern.Off) i = 0;
                    else if (args.State == LampPattern.Steady) {
                        if (args.Color == LampColor.Green) i = 1;
                        else i = 2;
                    }
                    else {
                        if (args.Color == LampColor.Green) i = 1;
                        else i = 2;
                    }
                    // The pair number becomes an image index: Green is 2 and red is 4, which for
                    // ilLineKey and ilAnswer are the "green_off" and "red_off" images.
                    i *= 2;
                    // The modulo keeps the index inside short image lists. btnConf's ilConf holds
                    // two images, so green 2 and red 4 both wrap to 0.
                    i %= btn.ImageList.Images.Count;
                    btn.ImageIndex = i;
                    btn.Refresh();
                    LogUtil.Log("frmPhoneUsa.OnLampChange image index {0} for button {1}", i, args.Number);
                    if (args.KeyKind == DeviceTypes.LocalKey) {
                        // Only fixed feature buttons are stored here, and each new event replaces
                        // the last one for the same button. tmrDemo_Tick reads these entries to
                        // animate blinking patterns.
                        m_FixedLamps[btn] = args;
                    }
                }
                else if (args.Number == (int)ButtonIds.Msg) {
                    // Storing the event in Tag is what turns on the message lamp's animation in
                    // tmrDemo_Tick.
                    btnMW.Tag = args;
                    // In ilNW, green shows image 2, red image 1 and amber image 4. Any other
                    // colour leaves the image as it is until the timer runs.
                    if (args.Color == LampColor.Green)
                        btnMW.ImageIndex = 2;
                    else if (args.Color == LampColor.Red)
                        btnMW.ImageIndex = 1;
                    else if (args.Color == LampColor.Amber)
                        btnMW.ImageIndex = 4;
                    btnMW.Refresh();
                }
            } catch (Exception x) { LogUtil.Log("frmPhoneB.OnLampChange Error: {0}", x.Message); }
        }

        #region Event Handlers

        /// <summary>
        /// The key number comes from the sender's Tag, which may be a string or an int. A Tag of
        /// any other type leaves key at -1, and nothing happens.
        /// </summary>
        private void Blf_Click(object sender, MouseEventArgs e) {
            try {
                var key = -1;
                var button = (Control)sender;
                if (button.Tag is string) {
                    var keyString = (string)button.Tag;
                    int.TryParse(keyString, out key);
                }
                else if (button.Tag is int) key = (int)button.Tag;
                // Key numbers start at 1 while ButtonIds start at LineKey1. So tag 1 (lk1) maps to
                // LineKey1, and tag 47 (dss7) maps to LineKey1 + 46, which means the ButtonIds
                // values must run in one unbroken series across the lk, opt and dss keys.
                if (key >= 0) {
                    --key;
                    var remoteKey = (ButtonIds)(key + (int)ButtonIds.LineKey1);
                    LogUtil.Log("frmPhone.Blf_Click Control {0} Key {1}", button.Name, remoteKey);
                    if (e.Button == MouseButtons.Left) PressKey(remoteKey);
                    else if (e.Button == MouseButtons.Right) {

                        // Only ids from LineKey1 to DSSKey60 can be registered, and only
                        // when the client allows the custom window.
                        if (m_client.AllowCustomWindow && (ButtonIds.LineKey1 <= remoteKey) && (remoteKey <= ButtonIds.DSSKey60)) {
                            var custom = new CustomFunction();
                            int keyNo = 0;
                            // Label numbers follow each range: opt1 is OptKey1, so keyNo is 1 +
                            // 24 = 25, shown as "25"; dss7 gives 7, shown as "007". This
                            // arithmetic needs each ButtonIds range to be consecutive.
                            if (remoteKey < ButtonIds.OptKey1) {
                                keyNo = remoteKey - ButtonIds.LineKey1 + 1;
                                custom.TypeName = string.Format(S.GetString("LKxx"), keyNo.ToString("D2"));
                            }
                            else if (remoteKey < ButtonIds.DSSKey1) {
                                keyNo = remoteKey - ButtonIds.OptKey1 + 1;
                                keyNo = keyNo + 24;
                                custom.TypeName = string.Format(S.GetString("LKxx"), keyNo.ToString("D2"));
                            }
                            else {
                                keyNo = remoteKey - ButtonIds.DSSKey1 + 1;
                                custom.TypeName = string.Format(S.GetString("DSSxxx"), keyNo.ToString("D3"));
                            }
                            custom.TypeValue = remoteKey;
                            // The sender's tooltip, set in frmPhoneB_Load from the lamp
                            // description or contact name, becomes the custom function's key text.
                            custom.KeyText = tipPhone.GetToolTip((PicListButton)sender).Trim();
                            custom.IsPhoneButton = true;

                            m_client.RegisterToCustomWindow(custom);
                        }
                    }
                }
            } catch (Exception x) { LogUtil.Log("frmPhone.Blf_Click Error {0}", x.Message); }
        }

        /// <summary>
        /// Maps the cursor control's current position onto ButtonIds counted from Enter.
        /// </summary>
        private void btnCursor_Click(object sender, EventArgs e) {
            Console.WriteLine("Cursor Click Behavior {0}", btnCursor.CurrentCursor);
            var key = 0;
            // A CurrentCursor value of 1 maps to ButtonIds.Enter, 2 to Enter + 1, and so on, so
            // the order of the cursor positions must follow the order of the ButtonIds values.
            key = (int)btnCursor.CurrentCursor - 1;

            var remoteKey = (ButtonIds)(key + (int)ButtonIds.Enter);
            LogUtil.Log("frmPhoneB KeyPress {0} via Jog Key (Cursor)", remoteKey);
            PressKey(remoteKey);
        }

        /// <summary>
        /// The dial-pad Tags are "0" to "9", with "10" for star and "11" for pound.
        /// </summary>
        private void dialpad_Click(object sender, EventArgs e) {
            var key = -1;
            var button = (Control)sender;
            if (button.Tag is string) {
                var keyString = (string)button.Tag;
                int.TryParse(keyString, out key);
            }
            else if (button.Tag is int) key = (int)button.Tag;
            if (key >= 0) {
                // The tag number is used directly as the ButtonIds value, so dial0 sends
                // (ButtonIds)0 and dialPound sends (ButtonIds)11. This handler alone checks for a
                // missing client.
                var remoteKey = (ButtonIds)key;
                Console.WriteLine("Dial {0}", remoteKey);
                if (m_client != null) PressKey(remoteKey);
            }
        }

        private void btnExit_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.Exit);
        }

        private void btnSoftKey1_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.SoftKey1);
        }

        private void btnSoftKey2_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.SoftKey2);
        }

        private void btnSoftKey3_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.SoftKey3);
        }

        private void btnSoftKey4_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.SoftKey4);
        }

        private void btnHelp_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.Help);
        }

        /// <summary>
        /// When the client can control the hook, the hook switch is pressed and the button swaps
        /// image pairs. Otherwise the click acts as the speaker key.
        /// </summary>
        private void btnHook_Click(object sender, EventArgs e) {
            if (m_client.CanControlHook) {
                PressKey(ButtonIds.HookSwitch);
                // IsOffhook is read right after the key press, and the result picks pair 2 or pair
                // 0. The "% 2" keeps the pressed or normal half: index 1 off-hook becomes 3, and
                // index 2 on-hook becomes 0.
                if (m_client.IsOffhook) btnHook.ImageIndex = 2 + btnHook.ImageIndex % 2;
                else btnHook.ImageIndex = btnHook.ImageIndex % 2;
            }
            else
                PressKey(ButtonIds.Speaker);
        }

        private void btnDnd_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.Feature);
        }

        private void btnCall2_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.Call2);
        }

        private void btnConf_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.Transfer);
        }

        private void btnMic_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.Mic);
        }

        private void btnMenu_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.Menu);
        }

        private void btnHold_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.Hold);
        }

        private void btnAnswer_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.Answer);
        }

        private void btnSpeaker_Click(object sender, EventArgs e) {
            PressKey(ButtonIds.Speaker);
        }
        #endregion

        /// <summary>
        /// Every key handler except btnDial_Click and btnFlash_Click goes through here. The wait
        /// cursor it sets stays until tmrKeyPress fires.
        /// </summary>
        void PressKey(ButtonIds key) {
            Cursor = Cursors.WaitCursor;
            m_client.KeyPress(key);
            // The designer sets no interval for tmrKeyPress, so it uses the Windows Forms Timer
            // default of 100 ms before tmrKeyPress_Tick restores the cursor.
            tmrKeyPress.Start();
        }

        /// <summary>
        /// Runs once the form has its designed size. The steps depend on each other: the widths and
        /// column positions are captured first, then client state builds labels and tooltips, then
        /// the display font is fitted, and finally AdjustButtons lays out the columns.
        /// </summary>
        private void frmPhoneB_Load(object sender, EventArgs e) {
            // The full-layout width comes from the actual client area. The other widths are scaled
            // from the ratio of the image widths, using integer division. For example, with a 900
            // px client area, a 900 px imgLarge and a 600 px imgMedium, widthMedium is 600.
            widthLarge = ClientSize.Width;
            widthMedium = (widthLarge * imgMedium.Width) / imgLarge.Width;
            widthSmall = (widthLarge * imgSmall.Width) / imgLarge.Width;
            widthMedLarge = (widthLarge * imgMedLarge.Width) / imgLarge.Width;
            // The column positions are captured before AdjustButtons can move dss1, so they stay
            // the design positions.
            optLeft = opt1.Left;
            dssLeft = dss1.Left;
            var shiftHeight = 9;
            var title = string.Empty;
            if (m_client != null) {
                title = m_client.IsJapan ? S.GetString("PhoneTitle_JP") :
                    (m_client.IsTypeB) ? S.GetString("PhoneTitle_B") : S.GetString("PhoneTitle_US");
            }
            Text = title;
            // The key labels sit 9 px above their keys, or 12 px when the client area is more than
            // 40 px wider than the large image.
            if (widthLarge - imgLarge.Width > 2 * 20) shiftHeight = 12;
            // Keeps the background chosen before load, whether by default or by SetAddOns, and
            // gives the form the matching width.
            if (BackgroundImage == imgLarge) {
                Width = widthLarge;
                BackgroundImage = imgLarge;
            }
            else if (BackgroundImage == imgMedLarge) {
                Width = widthMedLarge;
                BackgroundImage = imgMedLarge;
            }
            else if (BackgroundImage == imgMedium) {
                Width = widthMedium;
                BackgroundImage = imgMedium;
            }
            else {
                Width = widthSmall;
                BackgroundImage = imgSmall;
            }
            // Everything from here on needs a client, so without one the form shows no lamps,
            // labels or display text.
            if (m_client != null) {
                m_client.OnDisplayChange += OnDisplayChange;
                m_client.OnLampChange += OnLampChange;
                btnHook.Enabled = m_client.CanControlHook;
                // A hook button that cannot be used is drawn with image 1 from ilHook as its
                // background, so it looks different from the active one.
                if (!btnHook.Enabled) btnHook.BackgroundImage = ilHook.Images[1];
                var lst = this.m_client.Device.LocalLamps;

                bool found = false;
                foreach (var lamp in lst) {
                    // Fixed feature lamps that are already lit are replayed through OnLampChange.
                    // Because this runs on the UI thread, they are drawn at once and stored in
                    // m_FixedLamps.
                    if (lamp.KeyType == DeviceTypes.LocalKey) {
                        // These buttons always receive some form of a LampEvent...off or blinking...at startup.
                        if (lamp.Pattern != LampPattern.Off)
                            OnLampChange(new LampChangeArgs(DeviceTypes.LocalKey, lamp.KeyNumber, lamp.Pattern, lamp.Color));
                    }
                    else if (!m_CurLamps.ContainsKey(lamp.KeyNumber) && string.Compare(lamp.Code, "00", true) != 0) {
                        // Only the first lamp seen for each number is kept, and lamps with code
                        // "00" (in any case) are skipped, so those keys get no label and no timer
                        // redraw.
                        m_CurLamps.Add(lamp.KeyNumber, lamp);
                        {
                            // Use S.GetString because there can be multiple formats.

                            string keyDesc, keyCaption, code;

                            // Builds resource names from the lamp code, with '*' replaced by '_'
                            // and '#' by '1'. For example, code "*7" looks up "FeatureDesc_7" and
                            // "FeatureCaption_7".
                            code = "FeatureDesc" + lamp.Code;

                            code = code.Replace('*', '_');
                            code = code.Replace('#', '1');

                            string captionCode = "FeatureCaption" + lamp.Code;

                            captionCode = captionCode.Replace('*', '_');
                            captionCode = captionCode.Replace('#', '1');

                            keyDesc = S.GetString(code);
                            keyCaption = S.GetString(captionCode);

                            // A key gets a label only if its caption resource exists, or if one of
                            // the description branches below sets found.
                            found = !string.IsNullOrEmpty(keyCaption);
                            PicListButton btn = null;
                            if (m_BlfKeys.ContainsKey(lamp.KeyNumber)) {
                                btn = m_BlfKeys[lamp.KeyNumber];
                                if (!string.IsNullOrEmpty(lamp.Description)) {
                                    var dialNo = lamp.Description;
                                    btn = m_BlfKeys[lamp.KeyNumber];
                                    // so all we are doing here is setting caption and tool tip with 'lamp.Description' which is the destination to monitor.

                                    if (lamp.KeyType == DeviceTypes.Trunk) //Line Key
                                    {
                                        found = true;
                                        dialNo = lamp.Description;
                                        // A trunk number loses its "CO" prefix. A Description
                                        // shorter than two characters is padded, so "5" becomes
                                        // "05". The caption still shows the raw Description, and
                                        // only the tooltip uses dialNo.
                                        if (dialNo.StartsWith("CO")) dialNo = dialNo.Substring(2);
                                        if (lamp.Description.Length < 2) //must be single digit
                                            dialNo = "0" + dialNo;
                                        keyCaption = S.Format(S.GetString("KeyLabelFormat"), keyCaption, lamp.Description);
                                        keyDesc = S.Format(S.GetString("KeyTipFormat"), keyDesc, dialNo);
                                    }
                                    //the metaD can be provided with the dial number or extension number
                                    //modifying the method to return a contact - so that the name needs to be tool tip vs. the number
                                    else if (lamp.KeyType == DeviceTypes.Extension || //Extension Key
                                        lamp.KeyType == DeviceTypes.VirtualExtension) {
                                        found = true;
                                        keyDesc = string.Empty;
                                        dialNo = lamp.Description;

                                        // The "EXT" or "VE" prefix is stripped before the contact
                                        // lookup. For example, "EXT201" is looked up as "201", and
                                        // that number becomes the caption.
                                        if (dialNo.StartsWith("EXT")) dialNo = dialNo.Substring(3);
                                        else if (dialNo.StartsWith("VE")) dialNo = dialNo.Substring(2);

                                        // If a contact is found, its name becomes the tooltip.
                                        // Otherwise the tooltip falls back to the formatted
                                        // number.
                                        ContactItem contact = m_client.FindContactByPhone(dialNo);

                                        if (contact != null) {
                                            keyDesc = contact.Name.ToString();
                                        }

                                        if (string.IsNullOrEmpty(keyDesc)) {
                                            keyDesc = S.Format(S.GetString("KeyTipFormat"), keyDesc, dialNo);
                                        }
                                        keyCaption = dialNo;
                                    }
                                    //All other extensions 
                                    else {
                                        keyCaption = S.Format(S.GetString("KeyLabelFormat"), keyCaption, lamp.Description);
                                        keyDesc = S.Format(S.GetString("KeyTipFormat"), keyDesc, dialNo);
                                    }
                                }
                                // The label is placed shiftHeight pixels above its key and named
                                // after the key, so AdjustButtons later hides and shifts it
                                // together with that key.
                                if (found) {
                                    var lbl = new Label();
                                    lbl.AutoSize = true;
                                    lbl.Font = new Font(lbl.Font.FontFamily, 6.0F);
                                    // Captions are cut to six characters so they fit the 6-pt
                                    // label above a key.
                                    if (keyCaption.Length > 6) lbl.Text = keyCaption.Substring(0, 6);
                                    else lbl.Text = keyCaption;
                                    lbl.BackColor = Color.Transparent;
                                    lbl.Left = btn.Left;
                                    lbl.Top = btn.Top - shiftHeight;
                                    lbl.Name = btn.Name + "label";
                                    Controls.Add(lbl);
                                    lbl.BringToFront();
                                    if (!string.IsNullOrEmpty(keyDesc))
                                        tipPhone.SetToolTip(btn, keyDesc);
                                }
                            }
                        }
                    }
                }
                // Shows the client's current display right away, because OnDisplayChange is raised
                // only when the display changes.
                OnDisplayChange(m_client.Display);
            }

            // The sample is 28 wide characters, used as a worst-case display row for sizing the
            // font.
            const string sample = "MMMMMMMMMMMMMMMMMMMMMMMMMMMM";
            var g = lblRow1.CreateGraphics();
            FontFamily family = null;
            string name = string.Empty;
            FontFamily[] fams = FontFamily.GetFamilies(g);
            // The loop stops at the first match for the preferred family. The fallback family is
            // kept only while no preferred match has been found, and the last fallback match wins.
            // If neither is found, the designer font stays.
            for (int i = 0; i < fams.Length; i++) {
                name = fams[i].GetName(0);
                if (string.Compare(name, "MS Gothic", true) == 0) {
                    family = fams[i];
                    break;
                }
                if (string.Compare(name, "Courier New", true) == 0) {
                    family = fams[i];   // prefer MS Gothic but accept this as a backup.
                }
            }
            if (family == null) {
                LogUtil.Log("frmPhone: Unable to locate usable Font setting MS Gothic and letting Windows map it.");
            }
            else {
                LogUtil.Log("frmPhone using font {0}", family.Name);
                lblRow1.Font = new Font(family, 10.0F, FontStyle.Regular);
            }

            float fSize;
            var sz = g.MeasureString(sample, lblRow1.Font);

            fSize = sz.Width;
            var tSize = lblRow1.Font.Size;
            // The font shrinks in half-point steps until the sample fits within the row label's
            // width minus 15 px. For example, a 300 px label needs the sample to measure 285 px or
            // less.
            while (fSize > lblRow1.Width - 15) {
                tSize -= 0.5F;
                lblRow1.Font = new Font(lblRow1.Font.FontFamily, tSize, lblRow1.Font.Style);
                fSize = g.MeasureString(sample, lblRow1.Font).Width;
            }
            // The other three rows take row 1's fitted font, so all four lines use the same size.
            if (lblRow1.Font.Size != lblRow2.Font.Size) {
                LogUtil.Log("frmPhone reduce Display font from {0} to {1}", lblRow2.Font.Size, lblRow1.Font.Size);
                lblRow2.Font = lblRow1.Font;
                lblRow3.Font = lblRow1.Font;
                lblRow4.Font = lblRow1.Font;
            }
            lblRow4.Height = lblRow4.Font.Height + 2;

            // The closing handler is attached only here, so a form that closes before it loads
            // skips the hide and confirm logic.
            FormClosing += frmPhoneB_FormClosing;

            AdjustButtons();    // must stay at the end of the load function.
        }

        /// <summary>
        /// There are three outcomes. A Shutdown close unhooks the client events. A form that is not
        /// the client's main form, or that has a parent, is hidden rather than closed. The main
        /// form asks for confirmation if the client requires it, and then shuts the client down.
        /// </summary>
        private void frmPhoneB_FormClosing(object sender, FormClosingEventArgs e) {
            try {
                if (stopping) {
                    if (m_client != null) {
                        m_client.OnLampChange -= OnLampChange;
                        m_client.OnDisplayChange -= OnDisplayChange;
                    }
                    return;
                }
                // The close is cancelled only while the form is visible. A hidden secondary form
                // is allowed to close.
                if ((ParentForm != null) || (m_client.MainForm != this)) {
                    if (Visible) {
                        Hide();
                        e.Cancel = true;
                    }
                    return;
                }
                if (m_client != null) {
                    // Answering anything but Yes cancels the close, and the client stays running.
                    if (m_client.ConfirmExit) {
                        var msg = S.Format(S.GetString("App_Exit"), Text);
                        var res = MessageBox.Show(this, S.Format(S.GetString("App_Exit_Prompt"), Text), msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (res != DialogResult.Yes) {
                            e.Cancel = true;
                            return;
                        }
                    }
                    // Clearing m_client after Shutdown means no later handler reaches the
                    // shut-down client through this form.
                    m_client.Shutdown();
                    m_client = null;
                }
            } catch (Exception x) { LogUtil.Log("frmPhone.Closing Error: {0}", x.Message); }
        }

        /// <summary>
        /// Runs every 125 ms on the UI thread. It first replays queued display and lamp events,
        /// then advances lampSlice and redraws the message lamp, the blinking fixed buttons and all
        /// numbered keys in m_CurLamps.
        /// </summary>
        private void tmrDemo_Tick(object sender, EventArgs e) {
            // The replay happens while the lock is held, so no new event can slip in between the
            // dequeue and the redraw. Because the lock is re-entrant, the handlers it calls can
            // run here without blocking.
            lock (m_evtLock) {
                try {
                    // Send queued events
                    if (!string.IsNullOrEmpty(m_display)) {
                        // The text is processed directly here, because on the UI thread
                        // OnDisplayChange skips its queuing branch.
                        OnDisplayChange(m_display);
                        m_display = string.Empty;
                    }
                    // The queue is drained completely on each tick, so lamp events keep the order
                    // in which they arrived.
                    while (m_lampEvents.Count > 0) {
                        var args = m_lampEvents.Dequeue();
                        OnLampChange(args);
                    }
                } catch (Exception x) {
                    LogUtil.Log("tmrDemo_Tick Error: {0}", x.Message);
                    LogUtil.Log(x.StackTrace);
                }
            }
            // lampSlice counts 0 to 7 and wraps, so each blink pattern repeats every eight ticks,
            // which is about one second.
            lampSlice++;
            if (lampSlice > 7) lampSlice = 0;
            // The message lamp animates only while its Tag holds the last LampChangeArgs set by
            // OnLampChange.
            if (btnMW.Tag != null) {
                var lamp = (LampChangeArgs)btnMW.Tag;
                // A None colour ends the message-waiting animation: image 0 and no Tag.
                if (lamp.Color == LampColor.None) {
                    btnMW.ImageIndex = (int)Behavior.leave;
                    btnMW.Tag = null;
                    btnMW.Refresh();
                }
                else {
                    int newImg = 0;
                    // In the dark slices the lamp shows image 0. In the lit slices it shows its
                    // colour image: green 2, red 1, amber 4. Any other colour clears the Tag,
                    // which stops later animation.
                    if (IsLampOn(lamp.State, lampSlice)) {
                        switch (lamp.Color) {
                            case LampColor.Green: newImg = 2; break;
                            case LampColor.Red: newImg = 1; break;
                            case LampColor.Amber: newImg = 4; break;
                            default: btnMW.Tag = null; break;
                        }
                    }
                    // The button is redrawn only when its image actually changes, which avoids a
                    // repaint on every tick.
                    if (newImg != btnMW.ImageIndex) {
                        btnMW.ImageIndex = newImg;
                        btnMW.Refresh();
                    }
                }
            }
            // Fixed feature buttons are animated only for blinking patterns. Off and Steady keep
            // the image that OnLampChange set.
            foreach (var key in m_FixedLamps.Keys) {
                var lamp = m_FixedLamps[key];
                if ((lamp.State != LampPattern.Off) && (lamp.State != LampPattern.Steady)) {
                    // The low bit (normal or pressed) is kept, and the colour pair is added on top
                    // of it during lit slices. For example, red Flash on btnAnswer shows index 4
                    // in slices 0 to 3 and index 0 in slices 4 to 7.
                    var image = key.ImageIndex % 2;
                    var imgNew = image;

                    if (IsLampOn(lamp.State, lampSlice)) {
                        switch (lamp.Color) {
                            case LampColor.Green: imgNew = image + (int)Behavior.hover * 2; break;
                            case LampColor.Red: imgNew = image + (int)Behavior.hover * 4; break;
                            case LampColor.Amber: imgNew = image + (int)Behavior.hover * 6; break;
                        }
                    }
                    // An index past the end of the image list is skipped. Amber's 6 lies outside
                    // ilAnswer's six images, so an amber lamp there keeps its previous image.
                    if ((imgNew != key.ImageIndex) && (imgNew < key.ImageList.Images.Count)) {
                        key.ImageIndex = imgNew;
                        key.Refresh();
                    }
                }
            }
            // Every stored numbered-key lamp is redrawn on each tick, including Steady and Off.
            // The entries in m_CurLamps therefore decide these keys' images, using the pattern and
            // colour that OnLampChange last wrote into them.
            foreach (var lamp in m_CurLamps.Values) {
                if (m_BlfKeys.ContainsKey(lamp.KeyNumber)) {
                    var key = m_BlfKeys[lamp.KeyNumber];
                    var image = key.ImageIndex % 2;
                    var imgNew = image;
                    if (IsLampOn(lamp.Pattern, lampSlice)) {
                        switch (lamp.Color) {
                            case LampColor.Green: imgNew = image + (int)Behavior.hover * 2; break;
                            case LampColor.Red: imgNew = image + (int)Behavior.hover * 4; break;
                            case LampColor.Amber: imgNew = image + (int)Behavior.hover * 6; break;
                        }
                    }
                    if ((imgNew != key.ImageIndex) && (imgNew < key.ImageList.Images.Count)) {
                        key.ImageIndex = imgNew;
                        key.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Slices run 0 to 7, one per 125 ms tick of tmrDemo, so every pattern repeats each second.
        /// The lamp is lit for: Off never; Flash 0 to 3; BrokenFlutter 0, 1, 4 and
        /// 5; Flutter the odd slices; DblFlutter 0 and 2; Wink all but 7;
        /// InterruptedWink all but 5 and 7; On and any other pattern always.
        /// </summary>
        private bool IsLampOn(LampPattern pattern, int slice) {
            // b starts true, so Steady and any pattern without its own case are lit in every
            // slice.
            var b = true;

            switch (pattern) {
                case LampPattern.Off:
                    b = false;
                    break;
                case LampPattern.Flash:
                    if (slice >= 4) b = false;
                    break;
                case LampPattern.BrokenFlutter:
                    switch (slice) {
                        case 0:
                        case 1:
                        case 4:
                        case 5:
                            b = true;
                            break;
                        default:
                            b = false;
                            break;
                    }
                    break;
                case LampPattern.Flutter:
                    b = ((slice & 1) != 0);
                    break;
                case LampPattern.DblFlutter:
                    b = ((slice == 0) || (slice == 2));
                    break;
                case LampPattern.Wink:
                    b = !(slice == 7);
                    break;
                case LampPattern.InterruptedWink:
                    b = !(slice == 5 || slice == 7);
                    break;
                case LampPattern.Steady:
                    break;
                default:
                    break;
            }
            return b;
        }

        private void picClose_Click(object sender, EventArgs e) {
            Close();
        }

        private void button_MouseUp(object sender, MouseEventArgs e) {
            try {
                if (e.Button != MouseButtons.Left) return;
                var button = (PicListButton)sender;
                var behavior = button.ImageIndex % 2;
                var imgIndex = button.ImageIndex - behavior + (int)Behavior.hover;
                button.ImageIndex = imgIndex;
            } catch (Exception x) { LogUtil.Log("frmPhoneUsa Mouse Error: {0}", x.Message); }
        }

        private void button_MouseDown(object sender, MouseEventArgs e) {
            try {
                if (e.Button != MouseButtons.Left) return;
                var button = (PicListButton)sender;
                var behavior = button.ImageIndex % 2;
                var imgIndex = button.ImageIndex - behavior + (int)Behavior.down;
                button.ImageIndex = imgIndex;
            } catch (Exception x) { LogUtil.Log("frmPhoneUsa Mouse Error: {0}", x.Message); }
        }

        private void button_MouseLeave(object sender, EventArgs e) {
            try {
                var button = (PicListButton)sender;
                var behavior = button.ImageIndex % 2;
                if (behavior != (int)Behavior.leave) {
                    var imgIndex = button.ImageIndex - behavior;
                    button.ImageIndex = imgIndex;
                }
            } catch (Exception x) { LogUtil.Log("frmPhoneUsa Mouse Error: {0}", x.Message); }
        }

        private void button_MouseHover(object sender, EventArgs e) {
            try {
                var button = (PicListButton)sender;
                var behavior = button.ImageIndex % 2;
                if (behavior != (int)Behavior.hover) {
                    var imgIndex = button.ImageIndex - behavior + (int)Behavior.hover;
                    button.ImageIndex = imgIndex;
                }
            } catch (Exception x) { LogUtil.Log("frmPhoneUsa Mouse Error: {0}", x.Message); }
        }

        /// <summary>
        /// The timer runs once per key press: it stops itself and clears the wait cursor set by
        /// PressKey.
        /// </summary>
        private void tmrKeyPress_Tick(object sender, EventArgs e) {
            tmrKeyPress.Stop();
            Cursor = Cursors.Default;
        }

        #region Dial and Flash buttons

        /// <summary>
        /// Dial and Flash call the client directly instead of going through PressKey, so they
        /// neither show a wait cursor nor start tmrKeyPress.
        /// </summary>
        private void btnDial_Click(object sender, EventArgs e) {
            m_client.KeyPress(ButtonIds.Redial);
        }

        private void btnFlash_Click(object sender, EventArgs e) {
            m_client.KeyPress(ButtonIds.HookFlash);
        }

        #endregion
    }
}
