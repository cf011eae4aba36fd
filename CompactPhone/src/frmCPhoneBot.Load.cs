/*
 * Prepares the compact phone window when it loads and keeps it in step with the telephony client
 * afterwards. frmCPhoneBot_Load first works out type B mode and high-DPI (is120) mode. It then
 * calls LoadImages to pick and size the skin bitmaps and lay out the panels, menu buttons and dial
 * keys, and, for type B only, ApplyButtons to put transparent images on the call buttons. Next it
 * sets the title and volume, builds the bottom screen, loads type A record and encrypt images, and
 * subscribes to display, call-table and video-visibility events from m_client. OnDisplayChange
 * keeps the third display line in m_line2, VideoVisibleChanged switches between video and dial
 * mode, and BindButtons maps each configured function key to the button it triggers.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using ElriNia;
using TorvoTix.UdpEvent;
using TorvoTix.QuickMessage;
using TorvoTix.Directory;

namespace CompactPhone
{
    public partial class frmCPhoneBot : Form, CtiClientCommon.IVideoWindow
    {
        /// <summary>
        /// Gives the call-control buttons their type B images; frmCPhoneBot_Load calls it only when
        /// m_typeB is set and only after LoadImages. Most images are keyed transparent on their
        /// top-left pixel colour, while Dial, Encrypt, Redial and the two CTI/soft bitmaps use
        /// Color.Magenta. bmpCti and bmpSoft are set here because the type B branch of LoadImages
        /// does not load them.
        /// </summary>
        internal void ApplyButtons()
        {
            Bitmap img;

            btnAns.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Answer);
            // The image is copied into img, which is made transparent and then replaces the button
            // image.
            img = new Bitmap(btnAns.Image);
            img.MakeTransparent(img.GetPixel(0, 0));
            btnAns.Image = img;

            btnHold.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Hold);
            img = new Bitmap(btnHold.Image);
            img.MakeTransparent(img.GetPixel(0, 0));
            btnHold.Image = img;

            btnTransfer.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Transfer);
            img = new Bitmap(btnTransfer.Image);
            img.MakeTransparent(img.GetPixel(0, 0));
            btnTransfer.Image = img;

            btnHangup.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Drop);
            img = new Bitmap(btnHangup.Image);
            img.MakeTransparent(img.GetPixel(0, 0));
            btnHangup.Image = img;
            btnDial.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Dial);
            img = new Bitmap(btnDial.Image);
            img.MakeTransparent(Color.Magenta);
            btnDial.Image = img;

            btnConf.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Conf);
            img = new Bitmap(btnConf.Image);
            img.MakeTransparent(img.GetPixel(0, 0));
            btnConf.Image = img;

            btnRecord.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Record);
            img = new Bitmap(btnRecord.Image);
            img.MakeTransparent(img.GetPixel(0, 0));
            // The record image is kept in imgRecord as well as on btnRecord, and the stop image
            // below goes only into imgRecStop, so both remain reachable through fields and not
            // only through the button.
            imgRecord = img;
            btnRecord.Image = imgRecord;

            img = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Stop);
            img.MakeTransparent(img.GetPixel(0, 0));
            imgRecStop = img;

            img = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Encrypt);
            img.MakeTransparent(Color.Magenta);
            imgEncrypt = img;

            // The nested Bitmap constructors give a fresh copy of each resource before Magenta is
            // made transparent.
            bmpCti = new Bitmap(new Bitmap(global::CtiClientCommon.Properties.Resources.B_Cti_Soft));
            bmpCti.MakeTransparent(Color.Magenta);
            bmpSoft = new Bitmap(new Bitmap(global::CtiClientCommon.Properties.Resources.B_Soft_Cti));
            bmpSoft.MakeTransparent(Color.Magenta);

            // The remaining buttons take their images as loaded with no transparency step, apart
            // from Redial, which is keyed on Magenta.
            btnPage.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Page);
            btnPark.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Park);
            btnUnpark.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Unpark);
            btnMsg.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_QMsg);
            btnPhoneMsg.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_PhMsg);
            btnVideo.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Video);
            btnChat.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Chat);
            btnShare.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Share);
            btnWhiteboard.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Whiteboard);
            btnVoiceMail.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_VMail);
            btnVoiceOver.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_VoiceOver);
            btnRedirect.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Redirect);
            img = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Redial);
            img.MakeTransparent(Color.Magenta);
            btnRedial.Image = img;
            btnOtherGrp.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_OtherPU);
            btnNote.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Note);
            btnNight.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Night);
            btnMusic.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Music);
            btnGrpPickup.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Pickup2);
            btnDirPickup.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Pickup);
            btnCustMsg.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_CustMsg);
            btnFwd.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Fwd);
            btnFTP.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Ftp);
            btnDND.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Dnd);
            btnCBReq.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_CBReq);
            btnBarge.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_Barge);
            btnAutoRedial.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_AutoRedial);
            btnAutoCB.Image = new Bitmap(global::CtiClientCommon.Properties.Resources.B_AutoCB);
            // Places the info label at 45% of the closed panel's height; for a 350-pixel panel,
            // 157.5 rounds to 158.
            lblInfo.Top = Convert.ToInt32(pnlClosed.Height * 0.45F);
            volumeControl1.Height += 10;
        }
        /// <summary>
        /// Loads the type A or type B skin bitmaps, sizes them from a 230 by 350 base times scale,
        /// and lays the panels and buttons out from them. frmCPhoneBot_Load calls it with scale 1
        /// after setting m_typeB and is120, because both flags choose the branches taken here.
        /// </summary>
        private void LoadImages(float scale)
        {
            Size sz = new Size();
            sz.Width = Convert.ToInt32(230 * scale);
            sz.Height = Convert.ToInt32(350 * scale);
            float f;
            if (sz.Height > SystemInformation.PrimaryMonitorMaximizedWindowSize.Height)
            {
                f = SystemInformation.PrimaryMonitorMaximizedWindowSize.Height / sz.Height;
                LogUtil.Log("CompactPhone:  Adjust size from {0} by scale {1}", sz, f);
                sz.Width = Convert.ToInt32(sz.Width * scale);
                sz.Height = Convert.ToInt32(sz.Height * scale);
            }

            LogUtil.Log("CompactPhone scale = {0} Standard Size = {1}", scale, sz);
            // Type B bitmaps are loaded at their own size first; stdSz and vid2Sz keep the target
            // sizes while sz moves on to the wider four-screen size.
            if (m_typeB)
            {
                m_bmpClosed = new Bitmap(global::CtiClientCommon.Properties.Resources.TypeBClosed);
                m_bmpBottom = new Bitmap(global::CtiClientCommon.Properties.Resources.TypeBBottom);
                m_bmpTop = new Bitmap(global::CtiClientCommon.Properties.Resources.TypeBTop);
                Size stdSz = sz;
                sz.Width = Convert.ToInt32(420 * scale);
                sz.Height = Convert.ToInt32(230 * scale);
                m_bmpVid2 = new Bitmap(global::CtiClientCommon.Properties.Resources.TypeBVideo2);
                Size vid2Sz = sz;
                sz.Width = Convert.ToInt32(800 * scale);
                m_bmpVid4 = new Bitmap(global::CtiClientCommon.Properties.Resources.TypeBVideo4);
                // Transparency is keyed on pixel (1,1) before resizing, while the colour is still
                // exact. After resampling, edge pixels blend and would no longer match. As in type
                // A, closed, bottom and top are resized to the standard size saved in stdSz, the
                // two-screen video to 420 by 230 (vid2Sz) and the four-screen one to 800 by 230,
                // all times scale.
                m_bmpClosed.MakeTransparent(m_bmpClosed.GetPixel(1, 1));
                m_bmpClosed = new Bitmap(m_bmpClosed, stdSz);
                m_bmpBottom.MakeTransparent(m_bmpBottom.GetPixel(1, 1));
                m_bmpBottom = new Bitmap(m_bmpBottom, stdSz);
                m_bmpTop.MakeTransparent(m_bmpTop.GetPixel(1, 1));
                m_bmpTop = new Bitmap(m_bmpTop, stdSz);
                m_bmpVid2.MakeTransparent(m_bmpVid2.GetPixel(1, 1));
                m_bmpVid2 = new Bitmap(m_bmpVid2, vid2Sz);
                m_bmpVid4.MakeTransparent(m_bmpVid4.GetPixel(1, 1));
                m_bmpVid4 = new Bitmap(m_bmpVid4, sz);
            }
            else
            {
                // Type A resources are resized straight to sz in the constructor with no
                // transparency step. sz then becomes 420 by 230 and 800 by 230 for the video
                // backgrounds. The CTI/soft bitmaps are loaded here because ApplyButtons does not
                // run for type A.
                m_bmpClosed = new Bitmap(global::CtiClientCommon.Properties.Resources.TypeAClosed, sz);
                m_bmpBottom = new Bitmap(global::CtiClientCommon.Properties.Resources.under_01, sz);
                m_bmpTop = new Bitmap(global::CtiClientCommon.Properties.Resources.top_02, sz);
                sz.Width = Convert.ToInt32(420 * scale);
                sz.Height = Convert.ToInt32(230 * scale);
                m_bmpVid2 = new Bitmap(global::CtiClientCommon.Properties.Resources.tv_2, sz);
                sz.Width = Convert.ToInt32(800 * scale);
                m_bmpVid4 = new Bitmap(global::CtiClientCommon.Properties.Resources.tv_4, sz);
                bmpCti = new Bitmap(global::CtiClientCommon.Properties.Resources.Cti_Soft);
                bmpSoft = new Bitmap(global::CtiClientCommon.Properties.Resources.Soft_Cti);
            }

            // Each panel takes its bitmap as a stretched background and takes its size from that
            // bitmap, so panel sizes follow the scaled images; pnlBack starts on the two-screen
            // video image.
            pnlClosed.BackgroundImage = m_bmpClosed;
            pnlClosed.BackgroundImageLayout = ImageLayout.Stretch;
            pnlClosed.Size = m_bmpClosed.Size;
            pnlClosed.BringToFront();
            pnlOpened.BackgroundImage = m_bmpBottom;
            pnlOpened.BackgroundImageLayout = ImageLayout.Stretch;
            pnlOpened.Size = m_bmpBottom.Size;
            pnlTop.BackgroundImage = m_bmpTop;
            pnlTop.BackgroundImageLayout = ImageLayout.Stretch;
            pnlTop.Size = m_bmpTop.Size;
            pnlBack.BackgroundImage = m_bmpVid2;
            pnlBack.BackgroundImageLayout = ImageLayout.Stretch;

            // Docking is turned off so the explicit locations hold. pnlClosed, pnlBack and pnlTop
            // all sit at the origin, and pnlOpened starts just below pnlTop, so pnlTop must
            // already be sized.
            pnlClosed.Dock = DockStyle.None;
            pnlClosed.Location = new Point(0, 0);
            pnlOpened.Dock = DockStyle.None;
            pnlOpened.Location = new Point(0, pnlTop.Height);
            pnlBack.Dock = DockStyle.None;
            pnlBack.Location = new Point(0, 0);
            pnlTop.Dock = DockStyle.None;
            pnlTop.Location = new Point(0, 0);

            // Above 100 DPI the list, info and title fonts each shrink by 2 points, and the opened
            // and top panels get fixed padding of 12 and 16 pixels on every side.
            if (is120)
            {
                LogUtil.Log("Adjust list font size from {0} to {1}", lbTop.Font.Size, lbTop.Font.Size - 2F);
                lbTop.Font = new Font(lbTop.Font.FontFamily, lbTop.Font.Size - 2F);
                lblInfo.Font = new Font(lblInfo.Font.FontFamily, lblInfo.Font.Size - 2F);
                lblTitle.Font = new Font(lblTitle.Font.FontFamily, lblTitle.Font.Size - 2F);
                LogUtil.Log("CompactPhone:  Adjust for 120 dpi with padding {0}", pnlOpened.Padding);
				LogUtil.Log("CompactPhone:  Top Padding {0}", pnlTop.Padding);
                pnlOpened.Padding = new Padding(12, 12, 12, 12);
                pnlTop.Padding = new Padding(16, 16, 16, 16);
            }

            //adjust menu size
            Color pix = m_bmpBottom.GetPixel(60, 40);
            // Walks down column 60 of the bottom bitmap from row 40 until it finds a pixel whose
            // blue is 50 or more; top ends at that row plus 2. If rows 40 to 44 are dark and row
            // 45 is not, top becomes 47 and the main menu height becomes 46 minus its Top.
            int top = 41;
            
            while (pix.B < 50)
            {
                pix = m_bmpBottom.GetPixel(60, top);
                ++top;
            }

            ++top;
            LogUtil.Log("pnlMenu/pnlDial should start at {0}", top);
            pnlMainMenu.Height = top - pnlMainMenu.Top - 1;

            //adjust menu buttons
            int cellDim;
            int btnDim;
            int pad;
            int cellDimY;
            int col1;
            // Only at high DPI are the four main menu buttons and the dial keys resized; otherwise
            // they keep the sizes they already have.
            if (is120)
            {
                volumeControl1.Height = Convert.ToInt32(volumeControl1.Height * 0.8F);
                // The menu width is split into four equal cells, with each button 4 pixels
                // narrower than its cell, set 2 pixels in and centred vertically by pad. For a 200
                // by 60 menu: cellDim 50, btnDim 46, pad 7, buttons at x 2, 52, 102 and 152.
                cellDim = pnlMainMenu.Width / 4;
                btnDim = cellDim - 4;
                pad = (pnlMainMenu.Height - btnDim) / 2;
                btnAnswer.Size = new Size(btnDim, btnDim);
                btnAnswer.Location = new Point(2, pad);
                btnCallLog.Size = btnAnswer.Size;
                btnCallLog.Location = new Point(cellDim + 2, pad);
                btnDir.Size = btnAnswer.Size;
                btnDir.Location = new Point(cellDim * 2 + 2, pad);
                btnDrop.Size = btnAnswer.Size;
                btnDrop.Location = new Point(cellDim * 3 + 2, pad);

                //Dial below
                cellDimY = Convert.ToInt32(pnlDial.Height / 5);
                // The dial panel height is split into five rows, four for the keypad and one for
                // btnMenu, and its width into three columns. Keys are square at row height minus
                // 2, and col1 centres each key in its column. For a 150 by 200 panel: cellDimY 40,
                // btnDim 38, cellDim 50, col1 6.
                btnDim = cellDimY - 2;
                cellDim = Convert.ToInt32(pnlDial.Width / 3);
                col1 = (cellDim - btnDim) / 2;
                LogUtil.Log("CompactPhone:  Bottom Width {0} DialPad Width {1}", pnlOpened.Width, pnlDial.Width);
                LogUtil.Log("CompactPhone DialPad Adjust Left={0} CellWidth={1} KeyHeight={2}", col1, cellDim, btnDim);
                // Keys are only ever shrunk: if the computed size is not smaller than btn1's
                // current height, the keypad keeps its layout.
                if (btnDim < btn1.Height)
                {
                    btn1.Size = new Size(btnDim, btnDim);
                    btn1.Location = new Point(col1, 1);
                    btn2.Size = btn1.Size;
                    btn2.Location = new Point(col1 + cellDim, 1);
                    btn3.Size = btn1.Size;
                    btn3.Location = new Point(col1 + cellDim * 2, 1);
                    btn4.Size = btn1.Size;
                    btn4.Location = new Point(col1, cellDimY + 1);
                    btn5.Size = btn1.Size;
                    btn5.Location = new Point(col1 + cellDim, cellDimY + 1);
                    btn6.Size = btn1.Size;
                    btn6.Location = new Point(col1 + cellDim * 2, cellDimY + 1);
                    btn7.Size = btn1.Size;
                    btn7.Location = new Point(col1, cellDimY * 2 + 1);
                    btn8.Size = btn1.Size;
                    btn8.Location = new Point(col1 + cellDim, cellDimY * 2 + 1);
                    btn9.Size = btn1.Size;
                    btn9.Location = new Point(col1 + cellDim * 2, cellDimY * 2 + 1);
                    btnaster.Size = btn1.Size;
                    btnaster.Location = new Point(col1, cellDimY * 3 + 1);
                    btn0.Size = btn1.Size;
                    btn0.Location = new Point(col1 + cellDim, cellDimY * 3 + 1);
                    btnPound.Size = btn1.Size;
                    btnPound.Location = new Point(col1 + cellDim * 2, cellDimY * 3 + 1);
                    // btnMenu is one column wide and is centred under btn0 on the fifth row.
                    btnMenu.Width = cellDim;
                    btnMenu.Left = btn0.Left + (btn0.Width - btnMenu.Width) / 2;
                    btnMenu.Top = cellDimY * 4 + 1;
                }
            }

            // Centres the info label across the closed panel; a 100-pixel label on a 230-pixel
            // panel gets Left 65.
            lblInfo.Left = (pnlClosed.Width - lblInfo.Width) / 2;
        }
        /// <summary>
        /// Runs the load steps in a fixed order. m_typeB and is120 are set before LoadImages
        /// because its branches depend on them. ApplyButtons runs after LoadImages because it
        /// positions lblInfo from the panel height that LoadImages sets.
        /// </summary>
        private void frmCPhoneBot_Load(object sender, EventArgs e)
        {
            float scale = 1F;

            // The four main menu buttons are sized to their background image plus 4 pixels, so a
            // 32 by 32 image gives 36 by 36; at high DPI, LoadImages later resizes them again.
            Size stdSz = new Size(btnAnswer.BackgroundImage.Width + 4, btnAnswer.BackgroundImage.Height + 4);
            btnAnswer.Size = stdSz;
            btnCallLog.Size = stdSz;
            btnDir.Size = stdSz;
            btnDrop.Size = stdSz;

            if (m_client.IsTypeB)
            {
                m_typeB = true;
            }

            // Any horizontal DPI above 100, such as the 120 of 125% display scaling, counts as
            // high DPI.
            float dpiX = CreateGraphics().DpiX;
            if (dpiX > 100.0)
            {
                is120 = true;
            }
            LoadImages(scale);

            if (m_typeB)
            {
                ApplyButtons();
            }
            // This only logs when the volume control reaches below the opened panel; nothing is
            // resized.
            if(volumeControl1.Bottom > pnlOpened.Height)
			{
                LogUtil.Log("CompactPhone:  Bottom Panel is too small.  Actual {0} Required {1}", pnlOpened.Height, volumeControl1.Bottom);
			}
            // The video toolbar is pinned to the bottom of pnlBack, 30 pixels from its left edge.
            tsVideo.Top = pnlBack.Height - tsVideo.Height;
            tsVideo.Left = 30;
            btnExit.Size = new Size(16, 16);
            LayoutButtons();
            EnableButtons(m_client.CommandMask);
            string strTitle = string.Empty;
            // Japan mode takes precedence over type B when choosing the title string.
            if (m_client.IsJapan)
            {
                strTitle = Constants.Strings.GetString("CompactTitle_JP");
            }
            else
            {
                if (m_typeB)
                {
                    strTitle = Constants.Strings.GetString("CompactTitle_B");
                }
                else
                {
                    strTitle = Constants.Strings.GetString("CompactTitle_US");
                }
            }
            Text = strTitle;
            volumeControl1.Volume = m_client.PhoneVolume;
            // The bottom screen is first built in the closed state, and loaded is set only once
            // that build is done.
            botState = BottomStates.closed;
            buildBotScreen();
            loaded = true;
            // Everything in this block shares one catch that logs and carries on. An exception in
            // an early step therefore also skips the event subscriptions and hotkey registration
            // that come after it.
            try
            {
                // Type A loads its own record, stop and encrypt images, scaled to 32 and 24
                // pixels; for type B these fields were already set in ApplyButtons.
                if (!m_typeB)
                {
                    imgRecord = new Bitmap(global::CtiClientCommon.Properties.Resources.record);
                    Bitmap img;
                    // After resizing, only the record image is made transparent; the stop image is
                    // resized without that step.
                    if (imgRecord.Width != 32)
                    {
                        img = new Bitmap(imgRecord, new Size(32, 32));
                        img.MakeTransparent(img.GetPixel(0, 0));
                        imgRecord = img;
                    }
                    imgRecStop = new Bitmap(global::CtiClientCommon.Properties.Resources.recstop);
                    if (imgRecStop.Width != 32)
                    {
                        imgRecStop = new Bitmap(imgRecStop, new Size(32, 32));
                    }
                    // If the record button already carries an image, that image replaces the one
                    // just loaded.
                    if (btnRecord.Image != null)
                    {
                        imgRecord = btnRecord.Image;
                    }
                    img = new Bitmap(global::CtiClientCommon.Properties.Resources.Encrypt);
                    img.MakeTransparent(img.GetPixel(0, 0));
                    // The encrypt image is made transparent at full size and then scaled to 24 by
                    // 24.
                    img = new Bitmap(img, new Size(24, 24));
                    imgEncrypt = img;
                }
                if (m_client != null)
                {
                    // The current display is passed through the handler before subscribing, so
                    // m_line2 gets a value at once rather than only on the next change.
                    OnDisplayChange(m_client.Display);
                    m_client.OnDisplayChange += new ElriNia.DisplayChangeEvent(OnDisplayChange);
                    m_client.UpdateCallTable += new CtiClientCommon.UpdateCallTableEvent(m_client_UpdateCallTable);
                    ElriNia.DeviceDescriptor dev = m_client.CurrentDevice;
                    // The header shows "name - number" when the directory has a contact with a
                    // non-empty name for the current device number; otherwise it shows just the
                    // number.
                    if (dev != null)
                    {
                        CtiClientCommon.ITelephonyApplication tel = m_client;
                        TorvoTix.Directory.ContactItem contact = tel.FindContactByPhone(dev.Number);
                        if ((contact != null) && (string.IsNullOrEmpty(contact.Name.ToString()) == false))
                            rpSelf.HeaderStyle.TextStyle.Text = string.Format("{0} - {1}", contact.Name.ToString(), dev.Number);
                        else
                            rpSelf.HeaderStyle.TextStyle.Text = dev.Number;
                    }
                    // The video window is cast to Form so its VisibleChanged event can drive
                    // VideoVisibleChanged.
                    if (m_client.VidWindow != null)
                    {
                        Form f = (Form)(m_client.VidWindow);
                        f.VisibleChanged += new EventHandler(VideoVisibleChanged);
                    }

                    m_client.PopulateLinks(mnuLinks, Text);
                    // The links menu is disabled when PopulateLinks adds no items.
                    mnuLinks.Enabled = (mnuLinks.DropDownItems.Count > 0);
                    // Clipboard watching and the highlighted-dial hotkey are set up only outside
                    // Japan mode, and TmrClipboardPrescaler is reset to 0 before tmrClipboard
                    // starts.
                    if (m_client.IsJapan == false)
                    {
                        m_cbViewer = new CtiClientCommon.ClipboardViewer();
                        m_cbViewer.ClipboardChanged += new CtiClientCommon.VoidEventHandler(ClipboardChanged);
                        m_cbViewer.Enabled = true;
                        TmrClipboardPrescaler = 0;
                        tmrClipboard.Start();
                        m_clipping = true;

                        //register hightlighted dial hotkey
                        if ((m_client.HighlightedDialHotkey != null) && (m_client.HighlightedDialHotkey.Key != Keys.None))
                        {
                            // If the key is already in use or registration fails, the configured
                            // hotkey is cleared to Keys.None and a message is shown. In the in-use
                            // case the message names the key, so ToKeyString is read before the
                            // key is cleared.
                            if (m_client.HotkeyAvailable(m_client.HighlightedDialHotkey.Key))
                            {
                                if (!this.RegisterHighlightedDialHotKey(m_client.HighlightedDialHotkey.Key))
                                {
                                    m_client.HighlightedDialHotkey = new CtiClientCommon.AcceleratorKey(Keys.None);
                                    MessageBox.Show(global::Constants.Strings.GetString("RegisterHighlightedDialHotkeyFailed"));
                                }
                            }
                            else
                            {
                                MessageBox.Show(global::Constants.Strings.GetString("RegisterHighlightedDialHotkeyFailed") + " " + string.Format(global::Constants.Strings.GetString("HotkeyInUse"), m_client.HighlightedDialHotkey.ToKeyString()));
                                m_client.HighlightedDialHotkey = new CtiClientCommon.AcceleratorKey(Keys.None);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LogUtil.Log("Record Image Load Error: " + exc.Message);
            }
            // Setting TopMost and then clearing it raises the window above others once without
            // leaving it pinned on top.
            TopMost = true;
            TopMost = false;
        }
        /// <summary>
        /// The index range is ignored. Only when the top area shows the dial list is that list
        /// cleared and tmrStatus_Tick run straight away instead of waiting for the timer.
        /// </summary>
        private void m_client_UpdateCallTable(int startIdx, int endIdx)
        {
            if (topState == TopStates.Dial)
            {
                lbTop.Items.Clear();
                tmrStatus_Tick(tmrStatus, null);
            }
        }
        /// <summary>
        /// Stores the full display text and puts its third line (index 2) into m_line2, without a
        /// trailing carriage return or surrounding spaces. For "A\r\nB\r\n  Ext 201\r\n", lines[2]
        /// is "  Ext 201\r" and m_line2 becomes "Ext 201". With fewer than three lines, m_line2
        /// keeps its previous value.
        /// </summary>
        private void OnDisplayChange(string display)
        {
            m_lastDisplay = display;
            char[] separator = new char[] { '\n' };
            string[] lines = m_lastDisplay.Split(separator);
            if (lines.Length > 2)
            {
                string line2 = lines[2];
                if (line2.Length > 0 && line2[line2.Length - 1] == '\r')
                    line2 = line2.Substring(0, line2.Length - 1);
                m_line2 = line2.Trim();
            }
        }
        private void frmCPhoneBot_MouseMove(object sender, MouseEventArgs e)
        {
            // While m_mouseDown is set, every mouse move over the form calls moveScreens.
            if (m_mouseDown)
            {
                moveScreens();
            }
        }

        internal void moveScreens()
        {
        }

        private void VideoVisibleChanged(object sender, EventArgs e)
        {
            //We need to do the following:
            //If the video window has been made visible and we aren't in Video mode, switch to it
            //If the video window has been made invisible and we are in video mode, revert back to dial mode.

            LogUtil.Log("VideoWindowVisibleChanged");

            // Switching to video goes through btnVideo_Click, the same path as pressing the
            // button. Leaving video sets topState to Dial before the rebuild so that
            // buildBotScreen shows the dial screen.
            if (m_client.VidWindow.Visible)
            {
                if (topState != TopStates.TV)
                {
                    btnVideo_Click(btnVideo, null);
                }
            }
            else
            {
                if (topState == TopStates.TV)
                {
                    topState = TopStates.Dial;
                    buildBotScreen();
                }
            }

        }

        private void VideoLocationChanged(object sender, EventArgs e)
        {
            LogUtil.Log("VideoLocationChanged");
        }



        #region IVideoWindow Members
        /// <summary>
        /// Hides and disables the phone-message button when phone messages are unsupported, and the
        /// quick-message button when the client has no QuickMessageServer. BindButtons checks these
        /// buttons' Visible flags, so a hidden button gets no function key when binding happens
        /// afterwards.
        /// </summary>
        public void SetFeatures(bool supportsPhoneMsg)
        {
            if (supportsPhoneMsg == false)
            {
                this.btnPhoneMsg.Enabled = false;
                this.btnPhoneMsg.Visible = false;
            }
            if (m_client != null && m_client.QuickMessageServer == null)
            {
                this.btnMsg.Enabled = false;
                this.btnMsg.Visible = false;
            }
        }
        #endregion



        /// <summary>
        /// Rebinds every function key from m_client.FunctionKeys to the form button it should
        /// trigger. Each key is first unlocked and cleared, so a key with an unmatched function, an
        /// unsupported feature or a hidden target button ends with no Action.
        /// </summary>
        private void BindButtons()
        {
            CtiClientCommon.AcceleratorKey[] afks = m_client.FunctionKeys;
            bool blCBReq = false;
            bool blAutoRedial = false;
            bool blAutoCB = false;
            TelephonyFeatures tf = m_client.SupportedFeatures;
            for (int i = 0; i < afks.Length; ++i)
            {
                afks[i].Locked = false;
                afks[i].Action = null;

                switch (afks[i].Function)
                {
                    case CtiClientCommon.Accelerators.Answer:
                        afks[i].Action = btnAns;
                        break;
                    // AutoCallback, AutoRedial and CallbackRequest bind only when the matching
                    // flag is set in SupportedFeatures. Their buttons are shown at the end only if
                    // at least one key was bound to them.
                    case CtiClientCommon.Accelerators.AutoCallback:
                        if ((tf & TelephonyFeatures.AutoCallback) != 0)
                        {
                            afks[i].Action = btnAutoCB;
                            blAutoCB = true;
                        }
                        break;
                    case CtiClientCommon.Accelerators.AutoRedial:
                        if ((tf & TelephonyFeatures.AutoRedial) != 0)
                        {
                            afks[i].Action = btnAutoRedial;
                            blAutoRedial = true;
                        }
                        break;

                    case CtiClientCommon.Accelerators.BackgroundMusic:
                        afks[i].Action = btnMusic;
                        break;
                    case CtiClientCommon.Accelerators.Barge:
                        afks[i].Action = btnBarge;
                        break;
                    case CtiClientCommon.Accelerators.CallbackRequest:
                        if ((tf & TelephonyFeatures.CallbackRequest) != 0)
                        {
                            afks[i].Action = btnCBReq;
                            blCBReq = true;
                        }
                        break;
                    case CtiClientCommon.Accelerators.Conference:
                        afks[i].Action = btnConf;
                        break;
                    case CtiClientCommon.Accelerators.CustomMessage:
                        afks[i].Action = btnCustMsg;
                        break;
                    case CtiClientCommon.Accelerators.Dial:
                        afks[i].Action = btnDial;
                        break;
                    case CtiClientCommon.Accelerators.DND:
                        afks[i].Action = btnDND;
                        break;
                    case CtiClientCommon.Accelerators.Drop:
                        afks[i].Action = btnHangup;
                        break;
                    case CtiClientCommon.Accelerators.Forward:
                        afks[i].Action = btnFwd;
                        break;
                    case CtiClientCommon.Accelerators.Hold:
                        afks[i].Action = btnHold;
                        break;
                    case CtiClientCommon.Accelerators.Message:
                        // The Message key binds only while btnMsg is visible, which SetFeatures
                        // turns off when there is no quick-message server.
                        if (btnMsg.Visible == true)
                        {
                            afks[i].Action = btnMsg;
                        }
                        else
                        {
                            afks[i].Action = null;
                        }
                        break;
                    case CtiClientCommon.Accelerators.Night:
                        afks[i].Action = btnNight;
                        break;
                    case CtiClientCommon.Accelerators.Page:
                        afks[i].Action = btnPage;
                        break;
                    case CtiClientCommon.Accelerators.VoiceMail:
                        afks[i].Action = btnVoiceMail;
                        break;
                    case CtiClientCommon.Accelerators.Park:
                        afks[i].Action = btnPark;
                        break;
                    case CtiClientCommon.Accelerators.Pickup:
                        afks[i].Action = btnDirPickup;
                        break;
                    case CtiClientCommon.Accelerators.Record:
                        afks[i].Action = btnRecord;
                        break;
                    case CtiClientCommon.Accelerators.Transfer:
                        afks[i].Action = btnTransfer;
                        break;
                    case CtiClientCommon.Accelerators.Unpark:
                        afks[i].Action = btnUnpark;
                        break;
                    case CtiClientCommon.Accelerators.VoiceOver:
                        afks[i].Action = btnVoiceOver;
                        break;
                    case CtiClientCommon.Accelerators.LastNumberRedial:
                        afks[i].Action = btnRedial;
                        break;
                    case CtiClientCommon.Accelerators.Redirect:
                        afks[i].Action = btnRedirect;
                        break;
                    case CtiClientCommon.Accelerators.GroupPickup:
                        afks[i].Action = btnGrpPickup;
                        break;
                    case CtiClientCommon.Accelerators.GroupPickupOther:
                        afks[i].Action = btnOtherGrp;
                        break;
                    case CtiClientCommon.Accelerators.Note:
                        afks[i].Action = btnNote;
                        break;
                    case CtiClientCommon.Accelerators.PhoneMsg:
                        // When the phone-message button is hidden, continue moves on to the next
                        // key; that key's Action was already cleared before the switch.
                        if (btnPhoneMsg.Visible == false)
                        {
                            continue;
                        }
                        afks[i].Action = btnPhoneMsg;
                        break; ;
                    case CtiClientCommon.Accelerators.Video:
                        afks[i].Action = btnVideo;
                        break; ;
                    case CtiClientCommon.Accelerators.Whiteboard:
                        afks[i].Action = btnWhiteboard;
                        break; ;
                    case CtiClientCommon.Accelerators.Sharing:
                        afks[i].Action = btnShare;
                        break; ;
                    case CtiClientCommon.Accelerators.Chat:
                        afks[i].Action = btnChat;
                        break; ;
                    case CtiClientCommon.Accelerators.FTP:
                        afks[i].Action = btnFTP;
                        break; ;
                    case CtiClientCommon.Accelerators.SwitchVoiceSignaling:
                        afks[i].Action = btnSwitch;
                        break; ;
                    case CtiClientCommon.Accelerators.Headset:
                        afks[i].Action = btnHead;
                        break; ;
                    case CtiClientCommon.Accelerators.CustomWindow:
                        afks[i].Action = btnCustomWindow;
                        break; ;
                    case CtiClientCommon.Accelerators.XLMeeting:
                        afks[i].Action = btnXLMeeting;
                        // The meeting button's Tag carries the client's XLMeetingLink.
                        btnXLMeeting.Tag = m_client.XLMeetingLink;
                        break;
                    case CtiClientCommon.Accelerators.DataConference:
                        afks[i].Action = btnDataConf;
                        break;
                    default:
                        // Functions with no button on this form are logged and left without an
                        // Action.
                        LogUtil.Log("frmConsole.BindButtons:  Ignore {0}", afks[i].Function);
                        break;
                }
            }
            // Each of the three feature-gated buttons is visible only if at least one key was
            // bound to it in the loop.
            btnCBReq.Visible = blCBReq;
            btnAutoRedial.Visible = blAutoRedial;
            btnAutoCB.Visible = blAutoCB;
        }
    }
}
