/*
 * Runs a borderless, always-on-top phone toolbar form that docks to a screen edge through an
 * ApplicationDesktopToolbar wrapper. The constructor wires handlers and fixed sizes. Load picks
 * button artwork and titles from the client's PBX value and phone type, subscribes to client
 * events, and starts the timers. Resizing decides which toolbar buttons fit and pushes the rest
 * behind tbMore. Voicemail callbacks recolor lblVM, and its context menu forwards commands to the
 * client's VmHandler. Load reads m_client from its first steps, so Client is set before the form
 * loads; any failure inside Load is only logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Constants;
using ElriNia;
using CtiClientCommon;
using TorvoTix.UdpEvent;
using TorvoTix.Controls;
using TorvoTix.QuickMessage;
using ShellLib;

namespace Assistant
{
    public partial class frmAssist : System.Windows.Forms.Form
    {
        internal Color _backColor = System.Drawing.Color.WhiteSmoke;
        protected string user = string.Empty;
        internal string server = string.Empty;
        /// <summary>
        /// Starts at Int32.MaxValue, which is outside the 0–65535 range of a network port.
        /// </summary>
        internal int portNo = Int32.MaxValue;
        /// <summary>
        /// Starts as OUT, matching the logged-out ACD image and tooltip that Load puts on btnAcd.
        /// </summary>
        internal AcdAgentStates m_acdState = AcdAgentStates.OUT;
        /// <summary>
        /// Load scales the first ilAcd image to this size for btnAcd, so the ACD icon is 20x20
        /// pixels.
        /// </summary>
        internal Size m_acdSize = new Size(20, 20);

        /// <summary>
        /// VmHandler_VmMessageBegin paints lblVM this color. lblVM_MouseUp compares the label's
        /// BackColor against it to tell whether a message is active.
        /// </summary>
        private Color ActiveVmColor = Color.LightGreen;

        /// <summary>
        /// Load overwrites this default with the client's Edge.
        /// </summary>
        internal ShellLib.AppBarEdges m_edge = AppBarEdges.Top;

        private SortedList monitoredOrbits = new SortedList();
        /// <summary>
        /// frmAssist_VisibleChanged does nothing while this is true.
        /// </summary>
        private bool bInitial = true;
        private bool bStarting = true;

        public frmAssist()
        {
            InitializeComponent();
            // Both tool strips get the same custom renderer, so calls and buttons are drawn alike.
            tbCalls.Renderer = new MyToolStripRenderer();
            tbButtons.Renderer = new MyToolStripRenderer();

            // The wrapper takes this form and manages its docking as a desktop app bar; BeforeHide
            // is hooked below.
            toolbar = new ApplicationDesktopToolbar(this);
            // Kept off until frmAssist_Load sets a 50 ms interval and enables it, so startup work
            // cannot tick before the form has loaded.
            tmrStart.Enabled = false;
            cbNumber.KeyDown += new KeyEventHandler(cbNumber_KeyDown);
            cbNumber.TextChanged += new System.EventHandler(this.cbNumber_TextChanged);
            this.FormBorderStyle = FormBorderStyle.None;
            this.LocationChanged += new System.EventHandler(this.frmAssist_LocationChanged);
            this.Load += new System.EventHandler(this.frmAssist_Load);
            toolbar.BeforeHide += new System.ComponentModel.CancelEventHandler(this.frmAssist_BeforeHide);
            // The form height and the app bar's preferred height are both 54, so the docked bar
            // and the form agree.
            this.Height = 54;
            toolbar.PreferredHeight = 54;
            toolbar.PreferredWidth = +120;
            // A provisional width; frmAssist_Load later widens the form to the primary monitor's
            // maximized width, which raises SizeChanged and lays out the buttons.
            this.Width = cbtDir.Width + 8;
            // Clears the designer's placeholder call buttons so the strip starts empty.
            tbCalls.Items.Clear();
            cbNumber.GotFocus += new System.EventHandler(this.cbNumber_GotFocus);
            tmrTrialPeriod.Enabled = false;
            picRtc.Visible = false;

            this.SizeChanged +=new EventHandler(frmAssist_SizeChanged);

            // The form stays out of the taskbar and keeps itself above other windows; Load also
            // gives the tray icon niTaskTray the window title.
            this.ShowInTaskbar = false;
            this.TopMost = true;
        }

        /// <summary>
        /// Decides which tbButtons items fit. Running widths are summed in item order, and an item
        /// shows only while the sum stays under maxWidth. Example: form 800 wide with
        /// pnlButtons.Left 300 gives a panel 476 wide; with tbMore 40 wide, maxWidth is 416. With
        /// 100-wide items, the sums are 100, 200, 300 and 400 (shown), then 500 (hidden).
        /// </summary>
        void frmAssist_SizeChanged(object sender, EventArgs e)
        {
            // Auto show/hide tbButtons based on size.
            int w = 0;
            // Leaves a 24-pixel margin at the right of the panel.
            this.pnlButtons.Width = this.Width - this.pnlButtons.Left - 24;
            // Holds back tbMore's width plus 20 pixels so tbMore still fits if it must appear.
            int maxWidth = this.pnlButtons.Width - this.tbMore.Width - 20;
            // Hidden by default; it reappears only if some enabled item is pushed out below.
            this.tbMore.Visible = false;
            for (int i = 0; i < tbButtons.Items.Count; i++)
            {
                // Every item's width goes into the sum, tbMore's included, but tbMore itself is
                // never shown or hidden by this loop.
                w = w + tbButtons.Items[i].Width;

                if (tbButtons.Items[i] != tbMore)
                {
                    if (w < maxWidth)
                    {
                        tbButtons.Items[i].Visible = true;
                        // tbHead's Tag records whether it currently fits: TrueString when shown,
                        // null when hidden.
                        if (tbButtons.Items[i] == this.tbHead)
                            tbButtons.Items[i].Tag = bool.TrueString;
                    }
                    else
                    {
                        tbButtons.Items[i].Visible = false;
                        if (tbButtons.Items[i] == this.tbHead)
                            tbButtons.Items[i].Tag = null;
                        // Only enabled items that don't fit bring up tbMore, so a hidden disabled
                        // button alone leaves tbMore hidden.
                        if (tbButtons.Items[i].Enabled == true)
                            tbMore.Visible = true;
                    }
                }
            }
            // Sets the m_sizeChanged flag, then repaints at once so the new visibility shows.
            m_sizeChanged = true;
            this.Refresh();
        }
        /// <summary>
        /// Finalizer: Shutdown runs when the garbage collector finalizes the form.
        /// </summary>
        ~frmAssist()
        {
            this.Shutdown();
        }
        /// <summary>
        /// Replaces button, menu and background images with the alternate artwork set. When
        /// CurrentPbx is 6 or more, several buttons get the resources with the SL1100 prefix;
        /// otherwise they get the B_ resources. Load calls this for type B clients and for
        /// CurrentPbx 6 or more.
        /// </summary>
        internal void ApplyButtons()
        {
            this.ForeColor = Color.Black;
            this.lblName.ForeColor = Color.Black;

            // Apply new button bitmaps
            Bitmap b;
            if ((int)m_client.CurrentPbx >= 6)
            {
                b = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Answer);
            }
            else
            {
                b = new Bitmap(CtiClientCommon.Properties.Resources.B_Answer);
            }
            // MakeTransparent with the top-left pixel turns every pixel of that color transparent,
            // so the corner color acts as the background key.
            b.MakeTransparent(b.GetPixel(0, 0));
            if ((int)m_client.CurrentPbx >= 6)
            {
                this.tbAnswer.Image = b;
            }
            if ((int)m_client.CurrentPbx >= 6)
            {
                b = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Hold);
            }
            else
            {
                b = new Bitmap(CtiClientCommon.Properties.Resources.B_Hold);
            }
            b.MakeTransparent(b.GetPixel(0, 0));
            this.tbHold.Image = b;
            if ((int)m_client.CurrentPbx >= 6)
            {
                b = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Transfer);
            }
            else
            {
                b = new Bitmap(CtiClientCommon.Properties.Resources.B_Transfer);
            }
            b.MakeTransparent(b.GetPixel(0, 0));
            this.tbTransfer.Image = b;
            if ((int)m_client.CurrentPbx >= 6)
            {
                b = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Drop);
            }
            else
            {
                b = new Bitmap(CtiClientCommon.Properties.Resources.B_Drop);
            }
            b.MakeTransparent(b.GetPixel(0, 0));
            this.tbDrop.Image = b;
            if ((int)m_client.CurrentPbx >= 6)
            {
                b = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Conf);
            }
            else
            {
                b = new Bitmap(CtiClientCommon.Properties.Resources.B_Conf);
            }
            b.MakeTransparent(b.GetPixel(0, 0));
            this.tbConf.Image = b;
            // The record images are the same for every PBX value. imgRecStop is only stored here
            // and is not put on a button.
            b = new Bitmap(CtiClientCommon.Properties.Resources.B_Record);
            b.MakeTransparent(b.GetPixel(0, 0));
            this.imgRecord = b;
            this.tbRecord.Image = this.imgRecord;
            b = new Bitmap(CtiClientCommon.Properties.Resources.Stop_Record_32);
            b.MakeTransparent(b.GetPixel(0, 0));
            this.imgRecStop = b;

            b = new Bitmap(CtiClientCommon.Properties.Resources.B_Encrypt);
            // The encrypt, CTI/soft and redial bitmaps use magenta as their transparency key
            // instead of the corner pixel.
            b.MakeTransparent(Color.Magenta);
            this.imgEncrypt = b;

            this.bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.B_Cti_Soft);
            this.bmpCti.MakeTransparent(Color.Magenta);
            this.bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.B_Soft_Cti);
            this.bmpSoft.MakeTransparent(Color.Magenta);
            // tbUnpark and tbAutoCB (below) are given images only in the branch for values under
            // 6.
            if ((int)m_client.CurrentPbx >= 6)
            {
                this.tbPage.Image = CtiClientCommon.Properties.Resources.SL1100_Page;
                this.tbPark.Image = CtiClientCommon.Properties.Resources.SL1100_Park;
            }
            else
            {
                this.tbPage.Image = CtiClientCommon.Properties.Resources.B_Page;
                this.tbPark.Image = CtiClientCommon.Properties.Resources.B_Park;
                this.tbUnpark.Image = CtiClientCommon.Properties.Resources.B_Unpark;
            }
            this.tbVideo.Image = CtiClientCommon.Properties.Resources.B_Video;
            this.tbChat.Image = CtiClientCommon.Properties.Resources.B_Chat;
            this.tbShare.Image = CtiClientCommon.Properties.Resources.B_Share;
            this.tbWhiteboard.Image = CtiClientCommon.Properties.Resources.B_Whiteboard;
            this.tbVOSplit.Image = CtiClientCommon.Properties.Resources.B_VoiceOver;
            if ((int)m_client.CurrentPbx >= 6)
            {
                this.btnRedirect.Image = CtiClientCommon.Properties.Resources.SL1100_Redirect;
            }
            else
            {
                this.btnRedirect.Image = CtiClientCommon.Properties.Resources.B_Redirect;
            }
            b = new Bitmap(CtiClientCommon.Properties.Resources.B_Redial);
            b.MakeTransparent(Color.Magenta);
            this.tbLNR.Image = b;

            this.tbOtherGrp.Image = CtiClientCommon.Properties.Resources.B_OtherPU;
            this.tbNote.Image = CtiClientCommon.Properties.Resources.B_Note;
            this.btnNight.Image = CtiClientCommon.Properties.Resources.B_Night;
            this.tbMusic.Image = CtiClientCommon.Properties.Resources.B_Music;
            this.tbMore.Image = CtiClientCommon.Properties.Resources.B_More;
            this.tbGrpPickup.Image = CtiClientCommon.Properties.Resources.B_Pickup2;
            this.tbPickup.Image = CtiClientCommon.Properties.Resources.B_Pickup;
            this.tbCustMsg.Image = CtiClientCommon.Properties.Resources.B_CustMsg;
            this.tbFwd.Image = CtiClientCommon.Properties.Resources.B_Fwd;
            this.tbFtp.Image = CtiClientCommon.Properties.Resources.B_Ftp;
            this.tbDND.Image = CtiClientCommon.Properties.Resources.B_Dnd;
            if ((int)m_client.CurrentPbx >= 6)
            {
                this.tbBarge.Image = CtiClientCommon.Properties.Resources.SL1100_Barge;
            }
            else
            {
                this.tbBarge.Image = CtiClientCommon.Properties.Resources.B_Barge;
                this.tbAutoCB.Image = CtiClientCommon.Properties.Resources.B_AutoCB;
            }

            this.tbAutoRedial.Image = CtiClientCommon.Properties.Resources.B_AutoRedial;

            // personal status menu icons
            b = new Bitmap(CtiClientCommon.Properties.Resources.TypeBToolbar);
            // Reloads both mode bitmaps without the magenta transparency applied a few lines
            // above.
            this.bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.B_Cti_Soft);
            this.bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.B_Soft_Cti);

            // Menu icons
            this.mnuDirectory.Image = CtiClientCommon.Properties.Resources.B_Directory;
            this.mnuCallLog.Image = CtiClientCommon.Properties.Resources.B_CallLog;
            this.mnuPrefs.Image = CtiClientCommon.Properties.Resources.B_Prefs;
            this.menuItem7.Image = CtiClientCommon.Properties.Resources.B_Help;
            this.mnuExit.Image = CtiClientCommon.Properties.Resources.B_Exit;

            // Change background only if using IP DECT style phone image
            if ((int)m_client.CurrentPbx < 6)
            {
                // Samples pixel (10,10) so that any area the stretched image leaves uncovered
                // matches the image's color.
                this.BackColor = b.GetPixel(10, 10);
                this.BackgroundImage = b;
                this.BackgroundImageLayout = ImageLayout.Stretch;
            }
        }

        /// <summary>
        /// Recursively applies the form's current back and fore colors to a menu and to every item
        /// below it. Submenu items recurse, which colors them and their own dropdowns. Other items,
        /// such as separators, are colored directly. A menu with no dropdown items only recolors
        /// itself.
        /// </summary>
        internal void FormatMenu(System.Windows.Forms.ToolStripMenuItem menu)
        {
            menu.BackColor = this.BackColor;
            menu.ForeColor = this.ForeColor;
            foreach (ToolStripItem tsi in menu.DropDownItems)
            {
                if (tsi is System.Windows.Forms.ToolStripMenuItem)
                {
                    FormatMenu((System.Windows.Forms.ToolStripMenuItem)tsi);
                }
                else
                {
                    tsi.BackColor = this.BackColor;
                    tsi.ForeColor = this.ForeColor;
                }
            }
        }
        private void frmAssist_Load(System.Object sender, System.EventArgs e)
        {
            // The whole load sequence is in one try. The first exception skips all later steps and
            // is logged with its stack trace, but TopMost is still set at the end.
            try
            {
                // Keeps a Graphics object for lblVM in lblGraphics for drawing on the voicemail
                // label.
                lblGraphics = lblVM.CreateGraphics();
                // Clears the designer buttons so BindButtons (also run by the Client setter) fills
                // the strip.
                tbButtons.Items.Clear();
                // Widening the form raises SizeChanged, which lays out which buttons fit.
                this.Width = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width;
                // The test passes when the OS major version is above 5 or the minor version is
                // above 0. If subscribing to SessionSwitch throws, the error is ignored and
                // loading goes on.
                if (System.Environment.OSVersion.Version.Major > 5 || System.Environment.OSVersion.Version.Minor > 0) 
                {
                    try
                    {
                        Microsoft.Win32.SystemEvents.SessionSwitch += new Microsoft.Win32.SessionSwitchEventHandler(SystemEvents_SessionSwitch);
                    }
                    catch { }
                }
                btnFile.Width = btnMainHold.Width;
                Bitmap b = null;
                BindButtons();
                // Default mode bitmaps; ApplyButtons, when it runs, replaces them with its B_
                // versions.
                this.bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.Cti_Soft);
                this.bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.Soft_Cti);
                // ApplyButtons runs for type B clients, and otherwise only when CurrentPbx is 6 or
                // more. Both branches produce the same logo: its corner color made transparent,
                // then copied and scaled to 90x27.
                if (((ITelephonyApplication)m_client).IsTypeB == true)
                {
                    this.ApplyButtons();
                    b = new Bitmap(CtiClientCommon.Properties.Resources.BlueLogo);
                    b.MakeTransparent(b.GetPixel(0, 0));
                    b = new Bitmap(b, new Size(90, 27));
                }
                else
                {
                    if ((int)m_client.CurrentPbx >= 6)
                        this.ApplyButtons();
                    b = new Bitmap(CtiClientCommon.Properties.Resources.BlueLogo);
                    b.MakeTransparent(b.GetPixel(0, 0));
                    b = new Bitmap(b, new Size(90, 27));
                }
                this.InitOrbits();
                if (m_client.CTIManager != null)
                {
                    // ServerTimeOffset is local time minus server time in seconds. Example: local
                    // 10:00:05 against server 10:00:00 gives 5; a server ahead of the local clock
                    // gives a negative value.
                    ServerTimeOffset = Convert.ToInt32(DateTime.Now.Subtract(((ElriNiaManager)m_client.CTIManager).ServerTime).TotalSeconds);
                }
                tbCalls.MouseHover += new EventHandler(CallButtons_MouseHover);
                // The links menu exists only for clients that are not Japan and have a PBX value
                // below 6; later in Load it is also disabled when it has no items.
                mnuLinks.Visible = !m_client.IsJapan && ((int)m_client.CurrentPbx < 6);
                lblName.Image = b;

                float dpiX = this.CreateGraphics().DpiX;
                // Above 100 DPI (for example 120), the two labels' fonts drop by 2 size units so
                // their text still fits the fixed button widths.
                if (dpiX > 100)
                {
                    this.btnFile.Font = new Font(btnFile.Font.FontFamily, btnFile.Font.Size - 2);

                    this.btnMainHold.Font = new Font(btnMainHold.Font.FontFamily, btnMainHold.Font.Size - 2);
                }

                // Starts from a mask of 0; the client's real CommandMask is applied once the
                // client events are hooked below.
                this.EnableButtons(0);

                if (((ITelephonyApplication)this.m_client).IsTypeB == true)
                {
                    bmpRtc = new Bitmap(CtiClientCommon.Properties.Resources.B_Rtc);
                    bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
                    this.tbPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
                    this.tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;
                }
                else
                {
                    // Non type B clients copy the tbShare image as the RTC bitmap. The active RTC
                    // bitmap depends on IsJapan.
                    bmpRtc = new Bitmap(this.tbShare.Image);
                    if (this.m_client.IsJapan)
                        bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.px24_018);
                    else
                        bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
                    this.tbPhoneImage.Image = CtiClientCommon.Properties.Resources._32px;
                    this.tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowBSSD;
                }
                this.cmPhone.Visible = !this.m_client.CtiMode;
                // The directory button works only for attendant or assistant clients.
                this.cbtDir.Enabled = this.m_client.IsAttendant || this.m_client.IsAssistant;

                // If any subscription or call in this block throws, the error is swallowed and the
                // later steps of the block (for example MonitorAllDevices) are skipped, while
                // loading continues.
                try
                {
                    this.m_client.RemoveCallEntry += new RemoveCallEntryEvent(RemoveCallEntry);
                    this.m_client.EnableButtons += new EnableCommandsEvent(EnableButtons);
                    this.m_client.SpeedDialAdded += new SpeedDialAddedEvent(SpeedDialAdded);
                    this.m_client.ReloadSpeedDials += new ReloadSpeedDialsEvent(m_client_ReloadSpeedDials);

                    // Caches the client's current mask in m_lastMask before applying it, so it can
                    // be compared against later masks.
                    this.m_lastMask = this.m_client.CommandMask;
                    // tmrRefresh ticks every 500 ms once it is enabled near the end of Load.
                    this.tmrRefresh.Interval = 500;
                    this.m_client.DialedNumber += new AddToDialedList(AddToMRU);
                    this.EnableButtons(this.m_lastMask);
                    this.m_client.MonitorAllDevices();
                    
                    if (this.m_client.QuickMessageEnabled == true)
                        this.QMsgHandling(true);
                }
                catch
                {
                }
                #region Assign text strings and icons
                string wt = string.Empty;
                string tt = string.Empty;
                // The order of checks decides the title: a phone type starting with "AJ" wins,
                // then one starting with "B", then CurrentPbx 6 or more, else the US strings. A
                // "B…" phone type with CurrentPbx 7 therefore gets the B titles.
                string phoneType = this.m_client.CygnusSettings.PhoneType;
                if (phoneType.StartsWith("AJ"))
                {
                    wt = Strings.GetString("WindowTitle_JP");
                    tt = Strings.GetString("ToolbarTitle_JP");
                }
                else if (phoneType.StartsWith("B"))
                {
                    wt = Strings.GetString("WindowTitle_B");
                    tt = Strings.GetString("ToolbarTitle_B");
                }
                else if ((int)this.m_client.CurrentPbx >= 6)
                {
                    wt = Strings.GetString("WindowTitle_SL1100");
                    tt = Strings.GetString("ToolbarTitle_SL1100");
                }
                else
                {
                    wt = Strings.GetString("WindowTitle_US");
                    tt = Strings.GetString("ToolbarTitle_US");
                }

                // The window title also serves as the tray icon's tooltip; the toolbar label gets
                // the shorter toolbar title.
                this.Text = wt;
                this.niTaskTray.Text = wt;
                this.lblName.Text = tt;
                #endregion
                #region Assign icons
                Bitmap icon;
                Color transColor;
                try
                {
                    

                    // First fills the images from the image lists. If a later step in this try
                    // throws, the image-list values set before it remain in place.
                    this.imgDial = this.ilPhone.Images[0];
                    this.imgDrop = this.ilPhone.Images[1];
                    this.imgAnswer = this.ilPhone.Images[2];

                    this.imgRecord = this.ilButtons.Images[0];
                    this.imgRecStop = this.ilButtons.Images[1];
                    // Clearing ImageList lets images assigned directly to btnDial be used.
                    this.btnDial.ImageList = null;


                    // Reuses the record image that ApplyButtons set. Otherwise it loads the
                    // resource, keys out its corner color unless that color is already
                    // Transparent, and scales it to 32x32 when it is not 32 wide.
                    if (this.tbRecord.Image != null)
                    {
                        this.imgRecord = this.tbRecord.Image;
                    }
                    else
                    { 
                        icon = new Bitmap(CtiClientCommon.Properties.Resources.record);
                        transColor = icon.GetPixel(0, 0);
                        if (transColor.Equals(Color.Transparent) == false)
                            icon.MakeTransparent(transColor);
                        if (icon.Width != 32)
                            icon = new Bitmap(icon, new Size(32, 32));
                        this.imgRecord = icon;
                        this.tbRecord.Image = this.imgRecord;
                    }

                    // Replaces any stop-record image that ApplyButtons stored.
                    icon = new Bitmap(CtiClientCommon.Properties.Resources.recstop);
                    if (icon.Width != 32)
                        icon = new Bitmap(icon, new Size(32, 32));
                    this.imgRecStop = icon;

                    if ((int)this.m_client.CurrentPbx >= 6)
                        icon = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Drop);
                    else
                        icon = new Bitmap(CtiClientCommon.Properties.Resources.Hangup_32);
                    icon.MakeTransparent(icon.GetPixel(0, 0));
                    // The drop, dial and answer icons are all scaled to 24x24 after their
                    // transparency is set.
                    icon = new Bitmap(icon, new Size(24, 24));
                    this.imgDrop = icon;

                    if ((int)this.m_client.CurrentPbx >= 6)
                        icon = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Dial);
                    else
                        icon = new Bitmap(CtiClientCommon.Properties.Resources.Dial32);
                    // The dial resources use magenta as the key instead of the corner pixel.
                    icon.MakeTransparent(Color.Magenta);
                    icon = new Bitmap(icon, new Size(24, 24));
                    this.imgDial = icon;

                    if ((int)this.m_client.CurrentPbx >= 6)
                        icon = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Answer);
                    else
                        icon = new Bitmap(CtiClientCommon.Properties.Resources.Answer_32);
                    icon.MakeTransparent(icon.GetPixel(0, 0));
                    icon = new Bitmap(icon, new Size(24, 24));
                    this.imgAnswer = icon;

                    // Replaces ApplyButtons' encrypt image; picEncrypt shows the icon stretched in
                    // a 24x24 box.
                    icon = new Bitmap(CtiClientCommon.Properties.Resources.Encrypt);
                    icon.MakeTransparent(icon.GetPixel(0, 0));
                    icon = new Bitmap(icon, new Size(24, 24));
                    this.imgEncrypt = icon;
                    this.picEncrypt.BackgroundImage = icon;
                    this.picEncrypt.BackgroundImageLayout = ImageLayout.Stretch;
                    this.picEncrypt.Size = new Size(24, 24);

                    bmpWarning = new Bitmap(CtiClientCommon.Properties.Resources.Connectivity_Loss_32);
                    bmpWarning.MakeTransparent(bmpWarning.GetPixel(0, 0));

                    // These lines run for every client type, so they override the type-dependent
                    // RTC bitmaps and phone/custom-window images set earlier in Load. That holds
                    // unless an earlier step in this try threw.
                    bmpRtc = new Bitmap(this.tbShare.Image);
                    bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
                    this.tbPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
                    this.tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;

                    // The car bitmap is drawn at 16x16 and stored at index 3 of ilLamps. If
                    // ilLamps has fewer than four images, the assignment throws and the catch logs
                    // it.
                    icon = new Bitmap(CtiClientCommon.Properties.Resources.Car, 16, 16);
                    icon.MakeTransparent(icon.GetPixel(0, 0));
                    this.ilLamps.Images[3] = icon;
                }
                catch (Exception ex)
                {
                    // Every failure in this icon block is logged under the same message.
                    LogUtil.Log("Record Image Load Error: " + ex.Message);
                }
                #endregion
                if (m_client != null)
                {
                    this.m_edge = m_client.Edge;
                    // Japan clients get their own active RTC bitmap, set again after the icon
                    // block.
                    if (this.m_client.IsJapan == true)
                        bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.px24_018);

                    // The handler is attached before the check so a later ready signal is not
                    // missed. The voicemail handler starts now if the service setting is off or
                    // presence is already ready; otherwise VmInitPending defers it to
                    // PresenceReadyEvent.
                    this.m_client.PresenceReadyEvent += new VoidEventHandler(this.PresenceReadyEvent);
                    if (this.m_client.CygnusSettings.EnableSvc == false ||
                        (this.m_client.PresenceClient != null && this.m_client.PresenceClient.Ready == true))
                    {
                        InitVmHandler();
                    }
                    else
                    {
                        VmInitPending = true;
                    }
                }
                // lblAlerts starts with a boxed integer 0 as its Tag.
                lblAlerts.Tag = 0;
                this.tmrStart.Interval = 50;
                this.tmrStart.Enabled = true;
                this.tmrRefresh.Enabled = true;

                // Shrinks lblName's font by 1 unit at a time until the measured text is narrower
                // than the label minus 16 pixels. Example: with a 150-pixel label, the text must
                // measure 134 or less.
                Graphics g = lblName.CreateGraphics();
                SizeF size = g.MeasureString(lblName.Text, lblName.Font);
                if ((int)this.m_client.CurrentPbx >= 6)
                {
                    while (size.Width > (this.lblName.Width - 16))
                    {
                        this.lblName.Font = new Font(lblName.Font.FontFamily, lblName.Font.Size - 1, lblName.Font.Style);
                        size = g.MeasureString(lblName.Text, lblName.Font);
                    }
                }
                else
                {
                    while (size.Width > (this.lblName.Width - 16))
                    {
                        this.lblName.Font = new Font(lblName.Font.FontFamily, lblName.Font.Size - 1, lblName.Font.Style);
                        size = g.MeasureString(lblName.Text, lblName.Font);
                    }
                }

                // Links are populated only for PBX values below 6 and not for Japan. The menu is
                // enabled only when that produced at least one item.
                if ((int)m_client.CurrentPbx < 6)
                {
                    if (this.m_client.IsJapan == false)
                        this.m_client.PopulateLinks(this.mnuLinks, this.Text);
                    mnuLinks.Enabled = (mnuLinks.DropDownItems.Count > 0);
                }
                m_acdConn = m_client.AcdConnection;
                // Draws the first ilAcd image at m_acdSize and shows the logged-out tooltip,
                // matching the initial OUT state.
                btnAcd.Image = new Bitmap(ilAcd.Images[0], m_acdSize);
                btnAcd.ToolTipText = Strings.GetString("AcdLoggedOut");
                this.Initialize("init");
                // Hooked last, so visibility changes made while loading are not handled by
                // frmAssist_VisibleChanged.
                this.VisibleChanged += new EventHandler(frmAssist_VisibleChanged);
            }
                
            catch (Exception ex)
            {
                LogUtil.Log("Form Load Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
            // Runs even after a logged load failure, keeping the form above other windows.
            TopMost = true;
        }
        /// <summary>
        /// Runs the deferred voicemail setup once. Clearing the flag stops later ready events from
        /// starting it again, and it does nothing when Load already ran InitVmHandler.
        /// </summary>
        private void PresenceReadyEvent()
        {
            if (this.VmInitPending)
            {
                InitVmHandler();
                this.VmInitPending = false;
            }
        }
        /// <summary>
        /// May be raised off the UI thread. BeginInvoke queues this same method on the form's
        /// thread and returns at once; on the UI thread it clears the pending transfer, resets
        /// lblVM's color and removes the tooltip.
        /// </summary>
        void VmHandler_VmMessageEnd()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    BeginInvoke(new VoidEventHandler(this.VmHandler_VmMessageEnd));
                    return;
                }

                vmTransferPending = false;
                // Once the color is no longer ActiveVmColor, a right-click on lblVM stops opening
                // the voicemail actions menu.
                this.lblVM.BackColor = Color.WhiteSmoke;
                toolTip1.SetToolTip(lblVM, string.Empty);
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.VmHandler_VmMessageEnd: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same marshalling as VmHandler_VmMessageEnd, passing callerInfo through
        /// BeginInvoke's argument array. It marks a message as active and shows the caller as
        /// lblVM's tooltip.
        /// </summary>
        void VmHandler_VmMessageBegin(string callerInfo)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new VmStringEvent(VmHandler_VmMessageBegin), new object[] { callerInfo });
                    return;
                }

                this.lblVM.BackColor = ActiveVmColor;
                toolTip1.SetToolTip(lblVM, callerInfo);
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.VmHandler_VmMessageBegin: " + ex.Message);
            }
        }

        private void lblVM_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // A right-click opens the actions menu only while a message is active. Any other
                // button opens voicemail messages when that menu item is enabled, by calling its
                // click handler directly.
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    if (this.lblVM.BackColor == ActiveVmColor)
                    {
                        Point p = e.Location;
                        // The click point is relative to lblVM. Offsetting by the label's location
                        // makes it relative to the form, and PointToScreen then converts it to
                        // screen coordinates.
                        p.Offset(this.lblVM.Bounds.Location);
                        this.cmVmActions.Show(this.PointToScreen(p));
                    }
                }
                else if (this.mnuVoicemailMessages.Enabled)
                {
                    mnuVoicemailMessages_Click(mnuVoicemailMessages, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.lblVM: " + ex.Message);
            }
        }

        private void cmVmActions_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                // Transfer needs a target number, and mnuVmTransfer_Click passes cbNumber.Text, so
                // the item is enabled only when that box has text.
                mnuVmTransfer.Enabled = (this.cbNumber.Text.Length > 0);
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.cmVmActions_Opening: " + ex.Message);
            }
        }

        /// <summary>
        /// Each of these voicemail menu handlers forwards one command to the client's VmHandler and
        /// only logs failures.
        /// </summary>
        private void mnuVmMonitor_Click(object sender, EventArgs e)
        {
            try
            {
                m_client.VmHandler.DoMonitor();
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.mnuVmMonitor_Click: " + ex.Message);
            }
        }

        private void mnuVmHold_Click(object sender, EventArgs e)
        {
            try
            {
                m_client.VmHandler.DoHold();
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.mnuVmHold_Click: " + ex.Message);
            }
        }

        private void mnuVmSayWho_Click(object sender, EventArgs e)
        {
            try
            {
                m_client.VmHandler.DoSayWho();
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.mnuVmSayWho_Click: " + ex.Message);
            }
        }

        private void mnuVmTakeCall_Click(object sender, EventArgs e)
        {
            try
            {
                m_client.VmHandler.DoTakeCall();
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.mnuVmTakeCall_Click: " + ex.Message);
            }
        }

        private void mnuVmTakeMessage_Click(object sender, EventArgs e)
        {
            try
            {
                m_client.VmHandler.DoTakeMessage();
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.mnuVmTakeMessage_Click: " + ex.Message);
            }
        }

        private void mnuVmTransfer_Click(object sender, EventArgs e)
        {
            try
            {
                // Set before DoTransfer runs and cleared by VmHandler_VmMessageEnd. If DoTransfer
                // throws, the flag stays true until the message ends.
                vmTransferPending = true;
                m_client.VmHandler.DoTransfer(cbNumber.Text);
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.mnuVmTransfer_Click: " + ex.Message);
            }
        }

        void SystemEvents_SessionSwitch(object sender, Microsoft.Win32.SessionSwitchEventArgs e)
        {
            try
            {
                // Only an unlock is recorded, in m_unlocked; locks and other session changes are
                // ignored.
                if (e.Reason == Microsoft.Win32.SessionSwitchReason.SessionUnlock)
                {
                    m_unlocked = true;
                }
            }
            catch (Exception ex)
            {
                ((ITelephonyApplication)m_client).Log("frmAssist.SystemEvents_SessionSwitch: " + ex.Message);
            }
        }

        /// <summary>
        /// Once bInitial is false, showing the form restores the client's dock edge and starts
        /// actHook. Hiding it sets the edge to None and stops the hook. Each edge is assigned only
        /// when it differs from the current one.
        /// </summary>
        void frmAssist_VisibleChanged(object sender, EventArgs e)
        {
            if (this.bInitial == false)
            {
                if (this.Visible == true)
                {
                    if (toolbar.Edge != m_client.Edge)
                        toolbar.Edge = m_client.Edge;
                    if (actHook != null)
                        actHook.Start(true, false);
                }
                else
                {
                    if (toolbar.Edge != AppBarEdges.None)
                        toolbar.Edge = AppBarEdges.None;
                    if (actHook != null)
                        actHook.Stop(true, true, false);
                }
            }
        }
        public ICtiClient Client
        {
            get { return m_client; }
            set
            {
                // Casts the client to ITelephonyApplication to register this form as its MainForm,
                // then binds the buttons again. A client that does not implement that interface
                // makes the setter throw InvalidCastException.
                m_client = value;
                ((ITelephonyApplication)m_client).MainForm = this;
                BindButtons();
            }
        }
        public ToolStripSplitButton PresenceButton
        {
            get{return this.btnPresence;}
        }

        /// <summary>
        /// Takes the client's quick message processor. With none, it logs and returns without
        /// subscribing. Otherwise it stores new received and reply delegates in fields and adds
        /// them to the listener. Each call adds another subscription, so two calls deliver each
        /// message twice.
        /// </summary>
        private void QMsgHandling(bool init)
        {
            this.QMsg = this.m_client.QuickMessageProcessing;
            if (this.QMsg == null)
            {
                LogUtil.Log("QuickMessage Client not active!");
                return;
            }
            MsgReceiveHandler = new MessageReceivedEvent(this.m_QMsgClient_MsgReceived);
            MsgReplyHandler = new MessageReplyEvent(this.m_QMsgClient_ReplyReceived);
            this.QMsg.MessageListener.MsgReceived += MsgReceiveHandler;
            this.QMsg.MessageListener.ReplyReceived += MsgReplyHandler;
        }
    }
}
