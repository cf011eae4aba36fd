/*
 * Drives the phone form's visible state: it chooses a background image and width for the add-on
 * key panels, wires the dial pad and 92 line, optional and DSS buttons, and turns display and lamp
 * events into label text and button images. Display and lamp updates that arrive on a thread other
 * than the UI thread are only stored under m_evtLock, in m_display or the m_lampEvents queue. On
 * the UI thread they update the controls directly. The numbers in m_BlfKeys tie lamp events to
 * buttons. Clicks on those buttons become key presses or custom-function registrations through the
 * client.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Constants;
using CtiClientCommon;
using TorvoTix.Controls;
using ElriNia;
using TorvoTix.UdpEvent;

namespace SoftPhoneUSA
{
    public partial class frmPhoneUSA : Form, CtiClientCommon.IPhoneForm
    {
        internal Point MyMousePos = Point.Empty;
        /// <summary>
        /// Maps lamp number to button: 1 to 24 are line keys, 25 to 32 optional keys and 41 to 100
        /// DSS keys. Numbers 33 to 40 have no button, so lamp events for them reach the not-found
        /// log in OnLampChange.
        /// </summary>
        internal Dictionary<int, PicListButton> m_BlfKeys = new Dictionary<int, PicListButton>();
        /// <summary>
        /// Per-lamp state that OnLampChange reads and updates; entries with KeyNumber above 40 also
        /// keep a separate green pattern.
        /// </summary>
        internal Dictionary<int, KeyLamp> m_CurLamps = new Dictionary<int, KeyLamp>();
        /// <summary>
        /// Last lamp event applied to each soft button, for local keys only; the indexer write
        /// keeps one entry per button.
        /// </summary>
        internal Dictionary<PicListButton, LampChangeArgs> m_FixedLamps = new Dictionary<PicListButton, LampChangeArgs>();
        /// <summary>
        /// Lamp events received off the UI thread, queued under m_evtLock instead of being drawn.
        /// </summary>
        internal Queue<LampChangeArgs> m_lampEvents = new Queue<LampChangeArgs>();
        /// <summary>
        /// Last display text received off the UI thread, written under m_evtLock.
        /// </summary>
        internal string m_display = string.Empty;
        internal object m_evtLock = new object();

        #region Properties

        /// <summary>
        /// Setting the client also picks the window frame. With transparency the border is removed
        /// and the current BackColor (magenta after construction) becomes the transparency key, so
        /// those areas show through. Otherwise a tool-window border is shown and the key becomes
        /// ARGB(255,0,0,1), so the magenta background is drawn. The value must not be null, since
        /// AllowTransparency is read at once.
        /// </summary>
        public ICtiClient Client
        {
            get
            {
                return m_client;
            }
            set
            {
                m_client = value;
                if (m_client.AllowTransparency)
                {
                    LogUtil.Log("frmPhoneUSA:  Hide border");
                    FormBorderStyle = FormBorderStyle.None;
                    TransparencyKey = BackColor;
                }
                else
                {
                    LogUtil.Log("frmPhoneUSA:  Show border");
                    FormBorderStyle = FormBorderStyle.FixedToolWindow;
                    TransparencyKey = Color.FromArgb(255, 0, 0, 1);
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Set the Add Ons option in the form
        /// </summary>
        /// <param name="opt16">true for the 16 optional keys</param>
        /// <param name="dss60">true for the dss 60 keys</param>
        public void SetAddOns(bool opt16, bool dss60)
        {
            // Captured before any width changes; the button layout is adjusted only when a large
            // width is configured.
            bool isDssVis = widthLarge > 0;

            // Four layouts: DSS and optional keys use imgLarge, DSS alone uses imgMedLarge,
            // optional alone uses imgMedium, and neither uses imgSmall. Width changes only when
            // the checked width is above zero.
            if (dss60)
            {
                if (opt16)
                {
                    BackgroundImage = imgLarge;
                    if (widthLarge > 0)
                        Width = widthLarge;
                }
                else
                {
                    BackgroundImage = imgMedLarge;
                    if (widthLarge > 0)
                        Width = widthMedLarge;
                }
            }
            //No dss60
            else if (opt16)
            {
                BackgroundImage = imgMedium;
                if (widthMedium > 0)
                    Width = widthMedium;
            }
            else
            {
                BackgroundImage = imgSmall;
                if (widthSmall > 0)
                    Width = widthSmall;
            }

            if (isDssVis == true)
            {
                // AdjustButtons decides from BackgroundImage, so it must run after the image above
                // is set.
                AdjustButtons();
            }
        }

        internal void AdjustButtons()
        {
            // Example: dssLeft 300 and optLeft 200 give a delta of 104, so the shift moves dss1
            // from 300 to 196, four pixels left of the optional column.
            int delta = (dssLeft - optLeft) + 4;
            // Only imgMedLarge, DSS without optional keys, uses the shifted layout. Any other
            // image makes the next shift move the DSS keys back and show the optional keys.
            bool isDssVis = (BackgroundImage == imgMedLarge);

            // The dss keys are moved by a relative offset, so the shift runs only when the visible
            // panel and the dss1 position (moved from dssLeft or not) disagree. An unconditional
            // shift would move them further on every call.
            if (isDssVis != (dss1.Left != dssLeft))
            {
                // Matching is by name prefix, so every control whose name starts with opt or dss
                // is included, not just the keys registered in m_BlfKeys.
                foreach (Control ctrl in this.Controls)
                {
                    if (ctrl.Name.StartsWith("opt"))
                    {
                        ctrl.Visible = !isDssVis;
                    }
                    else if (ctrl.Name.StartsWith("dss"))
                    {
                        if (isDssVis == true)
                        {
                            // Subtracting moves the DSS keys left into the space of the hidden
                            // optional keys; adding returns them, and the guard above keeps the
                            // two in alternation.
                            ctrl.Left -= delta;
                        }
                        else
                        {
                            ctrl.Left += delta;
                        }

                        ctrl.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shutdown the form and all processing
        /// </summary>
        public void Shutdown()
        {
            // The flag is set before Close, so it is already true when the closing events run.
            stopping = true;
            Close();
        }

        #endregion Methods

        #region Form

        /// <summary>
        /// Registers click handlers, fills m_BlfKeys and loads the four background images, leaving
        /// the form in the large layout with magenta as the see-through color.
        /// </summary>
        public frmPhoneUSA()
        {
            InitializeComponent();
            // Hook up the mouse events to our dialpad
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

            //Add all the Button Lights
            lk1.MouseClick += Blf_Click; m_BlfKeys.Add(1, lk1);
            // Dictionary.Add throws on a repeated number, so each number here must be unique. It
            // is the lamp number that OnLampChange looks up; Blf_Click takes its key from the
            // control's Tag instead.
            lk2.MouseClick += Blf_Click; m_BlfKeys.Add(2, lk2);
            lk3.MouseClick += Blf_Click; m_BlfKeys.Add(3, lk3);
            lk4.MouseClick += Blf_Click; m_BlfKeys.Add(4, lk4);
            lk5.MouseClick += Blf_Click; m_BlfKeys.Add(5, lk5);
            lk6.MouseClick += Blf_Click; m_BlfKeys.Add(6, lk6);
            lk7.MouseClick += Blf_Click; m_BlfKeys.Add(7, lk7);
            lk8.MouseClick += Blf_Click; m_BlfKeys.Add(8, lk8);
            lk9.MouseClick += Blf_Click; m_BlfKeys.Add(9, lk9);
            lk10.MouseClick += Blf_Click; m_BlfKeys.Add(10, lk10);
            lk11.MouseClick += Blf_Click; m_BlfKeys.Add(11, lk11);
            lk12.MouseClick += Blf_Click; m_BlfKeys.Add(12, lk12);
            lk13.MouseClick += Blf_Click; m_BlfKeys.Add(13, lk13);
            lk14.MouseClick += Blf_Click; m_BlfKeys.Add(14, lk14);
            lk15.MouseClick += Blf_Click; m_BlfKeys.Add(15, lk15);
            lk16.MouseClick += Blf_Click; m_BlfKeys.Add(16, lk16);
            lk17.MouseClick += Blf_Click; m_BlfKeys.Add(17, lk17);
            lk18.MouseClick += Blf_Click; m_BlfKeys.Add(18, lk18);
            lk19.MouseClick += Blf_Click; m_BlfKeys.Add(19, lk19);
            lk20.MouseClick += Blf_Click; m_BlfKeys.Add(20, lk20);
            lk21.MouseClick += Blf_Click; m_BlfKeys.Add(21, lk21);
            lk22.MouseClick += Blf_Click; m_BlfKeys.Add(22, lk22);
            lk23.MouseClick += Blf_Click; m_BlfKeys.Add(23, lk23);
            lk24.MouseClick += Blf_Click; m_BlfKeys.Add(24, lk24);
            //Optional Keys
            opt1.MouseClick += Blf_Click; m_BlfKeys.Add(25, opt1);
            // Optional keys continue at 25, right after the 24 line keys.
            opt2.MouseClick += Blf_Click; m_BlfKeys.Add(26, opt2);
            opt3.MouseClick += Blf_Click; m_BlfKeys.Add(27, opt3);
            opt4.MouseClick += Blf_Click; m_BlfKeys.Add(28, opt4);
            opt5.MouseClick += Blf_Click; m_BlfKeys.Add(29, opt5);
            opt6.MouseClick += Blf_Click; m_BlfKeys.Add(30, opt6);
            opt7.MouseClick += Blf_Click; m_BlfKeys.Add(31, opt7);
            opt8.MouseClick += Blf_Click; m_BlfKeys.Add(32, opt8);
            //DSS keys
            dss1.MouseClick += Blf_Click; m_BlfKeys.Add(41, dss1);
            // DSS keys start at 41. OnLampChange treats lamps whose KeyNumber is above 40 as these
            // bottom-bar keys.
            dss2.MouseClick += Blf_Click; m_BlfKeys.Add(42, dss2);
            dss3.MouseClick += Blf_Click; m_BlfKeys.Add(43, dss3);
            dss4.MouseClick += Blf_Click; m_BlfKeys.Add(44, dss4);
            dss5.MouseClick += Blf_Click; m_BlfKeys.Add(45, dss5);
            dss6.MouseClick += Blf_Click; m_BlfKeys.Add(46, dss6);
            dss7.MouseClick += Blf_Click; m_BlfKeys.Add(47, dss7);
            dss8.MouseClick += Blf_Click; m_BlfKeys.Add(48, dss8);
            dss9.MouseClick += Blf_Click; m_BlfKeys.Add(49, dss9);
            dss10.MouseClick += Blf_Click; m_BlfKeys.Add(50, dss10);
            dss11.MouseClick += Blf_Click; m_BlfKeys.Add(51, dss11);
            dss12.MouseClick += Blf_Click; m_BlfKeys.Add(52, dss12);
            dss13.MouseClick += Blf_Click; m_BlfKeys.Add(53, dss13);
            dss14.MouseClick += Blf_Click; m_BlfKeys.Add(54, dss14);
            dss15.MouseClick += Blf_Click; m_BlfKeys.Add(55, dss15);
            dss16.MouseClick += Blf_Click; m_BlfKeys.Add(56, dss16);
            dss17.MouseClick += Blf_Click; m_BlfKeys.Add(57, dss17);
            dss18.MouseClick += Blf_Click; m_BlfKeys.Add(58, dss18);
            dss19.MouseClick += Blf_Click; m_BlfKeys.Add(59, dss19);
            dss20.MouseClick += Blf_Click; m_BlfKeys.Add(60, dss20);
            dss21.MouseClick += Blf_Click; m_BlfKeys.Add(61, dss21);
            dss22.MouseClick += Blf_Click; m_BlfKeys.Add(62, dss22);
            dss23.MouseClick += Blf_Click; m_BlfKeys.Add(63, dss23);
            dss24.MouseClick += Blf_Click; m_BlfKeys.Add(64, dss24);
            dss25.MouseClick += Blf_Click; m_BlfKeys.Add(65, dss25);
            dss26.MouseClick += Blf_Click; m_BlfKeys.Add(66, dss26);
            dss27.MouseClick += Blf_Click; m_BlfKeys.Add(67, dss27);
            dss28.MouseClick += Blf_Click; m_BlfKeys.Add(68, dss28);
            dss29.MouseClick += Blf_Click; m_BlfKeys.Add(69, dss29);
            dss30.MouseClick += Blf_Click; m_BlfKeys.Add(70, dss30);
            dss31.MouseClick += Blf_Click; m_BlfKeys.Add(71, dss31);
            dss32.MouseClick += Blf_Click; m_BlfKeys.Add(72, dss32);
            dss33.MouseClick += Blf_Click; m_BlfKeys.Add(73, dss33);
            dss34.MouseClick += Blf_Click; m_BlfKeys.Add(74, dss34);
            dss35.MouseClick += Blf_Click; m_BlfKeys.Add(75, dss35);
            dss36.MouseClick += Blf_Click; m_BlfKeys.Add(76, dss36);
            dss37.MouseClick += Blf_Click; m_BlfKeys.Add(77, dss37);
            dss38.MouseClick += Blf_Click; m_BlfKeys.Add(78, dss38);
            dss39.MouseClick += Blf_Click; m_BlfKeys.Add(79, dss39);
            dss40.MouseClick += Blf_Click; m_BlfKeys.Add(80, dss40);
            dss41.MouseClick += Blf_Click; m_BlfKeys.Add(81, dss41);
            dss42.MouseClick += Blf_Click; m_BlfKeys.Add(82, dss42);
            dss43.MouseClick += Blf_Click; m_BlfKeys.Add(83, dss43);
            dss44.MouseClick += Blf_Click; m_BlfKeys.Add(84, dss44);
            dss45.MouseClick += Blf_Click; m_BlfKeys.Add(85, dss45);
            dss46.MouseClick += Blf_Click; m_BlfKeys.Add(86, dss46);
            dss47.MouseClick += Blf_Click; m_BlfKeys.Add(87, dss47);
            dss48.MouseClick += Blf_Click; m_BlfKeys.Add(88, dss48);
            dss49.MouseClick += Blf_Click; m_BlfKeys.Add(89, dss49);
            dss50.MouseClick += Blf_Click; m_BlfKeys.Add(90, dss50);
            dss51.MouseClick += Blf_Click; m_BlfKeys.Add(91, dss51);
            dss52.MouseClick += Blf_Click; m_BlfKeys.Add(92, dss52);
            dss53.MouseClick += Blf_Click; m_BlfKeys.Add(93, dss53);
            dss54.MouseClick += Blf_Click; m_BlfKeys.Add(94, dss54);
            dss55.MouseClick += Blf_Click; m_BlfKeys.Add(95, dss55);
            dss56.MouseClick += Blf_Click; m_BlfKeys.Add(96, dss56);
            dss57.MouseClick += Blf_Click; m_BlfKeys.Add(97, dss57);
            dss58.MouseClick += Blf_Click; m_BlfKeys.Add(98, dss58);
            dss59.MouseClick += Blf_Click; m_BlfKeys.Add(99, dss59);
            dss60.MouseClick += Blf_Click; m_BlfKeys.Add(100, dss60);

            // Hook up the mouse events to our buttons
            foreach (PicListButton btn in m_BlfKeys.Values)
            {
                // The same four mouse handlers serve every lamp button.
                btn.MouseDown += button_MouseDown;
                btn.MouseHover += button_MouseHover;
                btn.MouseUp += button_MouseUp;
                btn.MouseLeave += button_MouseLeave;
            }

            // imgLarge and imgSmall are built as new Bitmap objects, while the other two use the
            // resource images as returned.
            imgLarge = new Bitmap(global::SoftPhoneUSA.Properties.Resources.PhoneUS_8_60);
            imgSmall = new Bitmap(global::SoftPhoneUSA.Properties.Resources.PhoneUS_Base);
            imgMedLarge = global::SoftPhoneUSA.Properties.Resources.PhoneUS_60;
            imgMedium = global::SoftPhoneUSA.Properties.Resources.PhoneUS_8;
            Color trans = Color.FromArgb(237, 38, 144);
            // Pixels of this pink become transparent in each image, so they reveal the magenta
            // BackColor, which the TransparencyKey then cuts out of the window.
            imgLarge.MakeTransparent(trans);
            // Logs the bottom-right pixel of the base image before it is made transparent.
            Color cbf = imgSmall.GetPixel(imgSmall.Width - 1, imgSmall.Height - 1);
            LogUtil.Log("Small Image BackColor {0}", cbf);
            imgSmall.MakeTransparent(trans);
            imgMedium.MakeTransparent(trans);
            imgMedLarge.MakeTransparent(trans);
            // The form starts in the largest layout until SetAddOns chooses another.
            BackgroundImage = imgLarge;
            BackColor = Color.Magenta;
            TransparencyKey = Color.Magenta;
            MouseDown += frmPhone_MouseDown;
            MouseMove += frmPhone_MouseMove;
            MouseUp += frmPhone_MouseUp;
            btnMenu.Enabled = false;
        }

        private void frmPhone_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void frmPhone_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void frmPhone_MouseDown(object sender, MouseEventArgs e)
        {
            // this needs to be here so the window can be moved
            if (e.Button == MouseButtons.Left)
            {
                // ReleaseCapture drops the mouse capture that mouse down takes, and sending
                // WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat the press as one on a title
                // bar. That starts a window drag even when the border is hidden.
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        #endregion Form

        #region Events

        /// <summary>
        /// Shows at most four lines of display text in lblRow1 to lblRow4; text after the fourth
        /// line is not shown.
        /// </summary>
        private void OnDisplayChange(string display)
        {
            int i;
            int start;
            int idx;
            string[] lines;
            string line;

            // Off the UI thread only the raw text is stored under m_evtLock, and no label changes
            // in this call.
            if (InvokeRequired)
            {
                lock (m_evtLock)
                {
                    m_display = display;
                }
            }
            else
            {
                lines = new string[4];
                lines[0] = string.Empty;
                lines[1] = string.Empty;
                lines[2] = string.Empty;
                lines[3] = string.Empty;

                // Splits on LF and drops a CR just before it; rows with no text stay empty.
                // Example: "AB\r\nCD\nEF\nGH" gives AB, CD and EF, and because no newline follows
                // EF, the fourth row takes the remainder GH.
                idx = display.IndexOf("\n");
                start = 0;
                for (i = 0; i < 4; i++)
                {
                    line = string.Empty;
                    if (idx > start)
                    {
                        if (display[idx - 1] == '\r')
                        {
                            if ((idx - 1) > start)
                            {
                                line = display.Substring(start, (idx - start) - 1);
                            }
                        }
                        else
                        {
                            line = display.Substring(start, idx - start);
                        }
                    }
                    else if (i == 3)
                    {
                        // The fourth row takes the text after the last newline only when at least
                        // two characters remain.
                        if (start < (display.Length - 1))
                        {
                            line = display.Substring(start);
                        }
                    }

                    start = idx + 1;
                    if (String.IsNullOrEmpty(line) == false)
                    {
                        lines[i] = line;
                    }

                    if (start < display.Length)
                    {
                        idx = display.IndexOf("\n", start);
                    }
                    else
                    {
                        idx = -1;
                    }
                }

                // Each row's font is shrunk to fit before its text is set, and the panel is
                // repainted once for all four rows.
                EnsureFit(lblRow1, lines[0]);
                lblRow1.Text = lines[0];
                EnsureFit(lblRow2, lines[1]);
                lblRow2.Text = lines[1];
                EnsureFit(lblRow3, lines[2]);
                lblRow3.Text = lines[2];
                EnsureFit(lblRow4, lines[3]);
                lblRow4.Text = lines[3];
                tlpDisplay.Refresh();
                if (Visible)
                {
                    LogUtil.Log("frmPhone.OnDisplayChange");
                }
            }
        }

        /// <summary>
        /// Lowers the label's font one point at a time until the measured text is narrower than the
        /// label. The smaller font stays on the label, so later, shorter text keeps it. Example:
        /// text 130 wide in a 120-wide label at 12pt is measured again at 11pt, then 10pt, and so
        /// on until it fits.
        /// </summary>
        private void EnsureFit(Label lbl, string text)
        {
            Graphics g = lbl.CreateGraphics();
            SizeF stringSize = g.MeasureString(text, lbl.Font);
            while (stringSize.Width >= lbl.Width)
            {
                lbl.Font = new Font(lbl.Font.FontFamily, lbl.Font.Size - 1);
                stringSize = g.MeasureString(text, lbl.Font);
            }
        }

        private void OnLampChange(LampChangeArgs args)
        {
            // Off the UI thread the event is only queued under m_evtLock.
            if (InvokeRequired)
            {
                lock (m_evtLock)
                {
                    m_lampEvents.Enqueue(args);
                }
            }
            else
            {
                try
                {
                    KeyLamp lamp = null;
                    int index = 0;
                    PicListButton btn = null;
                    bool bottomBar = false;
                    // Base image positions before doubling: off, on and blink.
                    int ImgOn = 1, ImgOff = 0, ImgBlink = 2;

                    LogUtil.Log("frmPhoneUSA.OnLampChange {0}", args);
                    // Non-local keys update the stored lamp state and find their button by number;
                    // local keys map soft-button values to fixed buttons.
                    if (args.KeyKind != DeviceTypes.LocalKey)
                    {
                        if (m_CurLamps.ContainsKey(args.Number) == true)
                        {
                            lamp = m_CurLamps[args.Number];
                            // For keys above 40, a green event only records the green pattern. The
                            // event is then drawn with the lamp's stored pattern and color, so the
                            // green LED and the other color are shown together.
                            if (lamp.KeyNumber > 40)
                            {
                                bottomBar = true;
                                if (args.Color == LampColor.Green)
                                {
                                    lamp.GreenPattern = args.State;
                                    args.State = lamp.Pattern;
                                    args.Color = lamp.Color;
                                }
                            }
                            else
                            {
                                // Lower keys keep just the latest color and pattern.
                                lamp.Color = args.Color;
                                lamp.Pattern = args.State;
                            }
                        }
                        if (m_BlfKeys.ContainsKey(args.Number) == true)
                        {
                            btn = m_BlfKeys[args.Number];
                        }
                    }
                    else
                    {
                        // Both speaker values drive btnSpeaker; any other local number leaves btn
                        // null.
                        switch (args.Number)
                        {
                            case ((int)DeviceSoftButtonValues.TRANSFER):
                                btn = btnTransfer;
                                break;
                            case ((int)DeviceSoftButtonValues.FEATURE):
                                btn = btnFeature;
                                break;
                            case ((int)DeviceSoftButtonValues.ANSWER):
                                btn = btnAnswer;
                                break;
                            case ((int)DeviceSoftButtonValues.SPEAKER_STATUS):
                            case ((int)DeviceSoftButtonValues.SPEAKER):
                                btn = btnSpeaker;
                                break;
                            case ((int)DeviceSoftButtonValues.MICROPHONE_STATUS):
                                btn = btnMic;
                                break;
                        }
                    }
                    if (btn != null)
                    {
                        // Base index: Off gives 0. Flash gives 2 for bottom-bar keys, 1 for green
                        // and 2 otherwise. Any other state gives 2 for a non-green bottom-bar key
                        // and 1 otherwise.
                        if (args.State == LampPattern.Off)
                        {
                            index = ImgOff;
                        }
                        else if (args.State == LampPattern.Flash)
                        {
                            // With Flash, bottom-bar keys always blink, while other keys with
                            // color 32768 show steady on.
                            if (bottomBar == true)
                            {
                                index = ImgBlink;
                            }

                            else if (args.Color == LampColor.Green)
                            {
                                index = ImgOn;
                            }
                            else
                            {
                                index = ImgBlink;
                            }
                        }
                        else
                        {
                            if (bottomBar == true && args.Color != LampColor.Green)
                            {
                                index = ImgBlink;
                            }

                            else
                            {
                                index = ImgOn;
                            }
                        }
                        // Doubling spaces the images in pairs, and a bottom-bar key whose green
                        // pattern is not off moves up one pair. Example: a bottom-bar blink with
                        // green on gives 2*2+2 = 6. The modulo keeps the index inside the image
                        // list, so with six images 6 becomes 0. An empty list throws, and the
                        // catch below logs it.
                        index *= 2;
                        if (bottomBar == true && lamp != null && lamp.GreenPattern != LampPattern.Off)
                        {
                            index += 2;//Green LED ON
                        }
                        index = index % btn.ImageList.Images.Count;
                        btn.ImageIndex = index;

                        btn.Refresh();
                        LogUtil.Log("frmPhoneUsa.OnLampChange image index {0} for button {1}", index, args.Number);
                        // Only local-key events are remembered per button.
                        if (args.KeyKind == DeviceTypes.LocalKey)
                        {
                            m_FixedLamps[btn] = args;
                        }
                    }
                    else
                    {
                        // A lamp number with no button is handled only if it is 515. That event
                        // drives btnMW and is kept in its Tag: red gives image 1, green 2 and
                        // amber 4, while other colors leave the image unchanged.
                        if (args.Number == 515)
                        {
                            btnMW.Tag = args;
                            if (args.Color == LampColor.Green)
                            {
                                btnMW.ImageIndex = ImgOn * 2;
                            }
                            else if (args.Color == LampColor.Red)
                            {
                                btnMW.ImageIndex = ImgOn;
                            }
                            else if (args.Color == LampColor.Amber)
                            {
                                btnMW.ImageIndex = 4;
                            }
                            btnMW.Refresh();
                        }
                        else
                        {
                            LogUtil.Log("OnLampChange:  Unable to find button for lamp {0}", args.Number);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any error is logged by its message only, and the event is dropped.
                    LogUtil.Log("frmPhoneUSA.OnLampChange Error: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Button Blf clicked
        /// </summary>
        private void Blf_Click(object sender, MouseEventArgs e)
        {
            try
            {
                int buttonNum = -1;
                Control control = (Control)sender;
                // The key number comes from the control's Tag, as a string or an int. Any other
                // Tag type leaves it at -1, and the click is ignored.
                if (control.Tag is string)
                {
                    string tag = (string)control.Tag;
                    int.TryParse(tag, out buttonNum);
                }
                else if (control.Tag is int)
                {
                    buttonNum = (int)control.Tag;
                }
                if (buttonNum >= 0)
                {
                    // Tags are 1-based: Tag "1" gives LineKey1, and Tag "3" gives LineKey1 + 2.
                    buttonNum--;
                    ButtonIds key = (ButtonIds)(buttonNum + (int)ButtonIds.LineKey1);
                    LogUtil.Log("frmPhone.Blf_Click Control {0} Key {1}", control.Name, key);
                    // A left click presses the key. A right click registers the key as a custom
                    // function, but only when the client allows a custom window.
                    if (e.Button == MouseButtons.Left)
                    {
                        PressKey(key);
                    }
                    else if (e.Button == MouseButtons.Right && m_client.AllowCustomWindow == true)
                    {
                        if (key >= ButtonIds.LineKey1 && key <= ButtonIds.DSSKey60)
                        {
                            CustomFunction cf = new CustomFunction();

                            int index = 0;
                            // Names are numbered per group. Line keys start at 1, optional keys
                            // continue from 25 (OptKey1 gives 25), and DSS keys restart at 1 with
                            // three digits (DSSKey1 gives 001).
                            if (key < ButtonIds.OptKey1)//BLF
                            {
                                index = (int)key - (int)ButtonIds.LineKey1 + 1;
                                cf.TypeName = string.Format(Constants.Strings.GetString("LKxx"), index.ToString("D2"));
                            }
                            else if (key < ButtonIds.DSSKey1)//Optional
                            {
                                index = (int)key - (int)ButtonIds.OptKey1 + 1;
                                index += 24;
                                cf.TypeName = string.Format(Constants.Strings.GetString("LKxx"), index.ToString("D2"));
                            }
                            else//DSS
                            {
                                index = (int)key - (int)ButtonIds.DSSKey1 + 1;
                                cf.TypeName = string.Format(Constants.Strings.GetString("DSSxxx"), index.ToString("D3"));
                            }

                            cf.TypeValue = key;
                            // The key text is the button's tooltip with surrounding whitespace
                            // removed. A sender that is not a PicListButton throws on this cast,
                            // and the catch logs it.
                            cf.KeyText = tipPhone.GetToolTip((PicListButton)sender).Trim();
                            cf.IsPhoneButton = true;
                            m_client.RegisterToCustomWindow(cf);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmPhone.Blf_Click Error {0}", ex.Message);
            }
        }

        #endregion Events
    }
}
