/*
 * Runs the compact phone form's skins, button art, layout for 120 dpi screens, load-time hookup to
 * the client, and its video partner panels. On load the form reads the skin type and screen dpi.
 * LoadImages then sizes the background bitmaps and panels, ApplyButtons swaps in type B button
 * art, and the client's display and call table events are subscribed. VideoInvite picks or prompts
 * for a destination, moves it to the front of the shared recent list, and starts video in the
 * first partner panel whose Tag is empty; the returned partner info then sits in that Tag and
 * marks the panel as taken. The topState and botState values select what buildBotScreen shows, and
 * the video window's visibility is kept in step with the TV state.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Constants;
using CtiClientCommon;
using Draterio.Windows.Forms.v1.Common;
using Draterio.Windows.Forms.v1.EntryLib;
using TorvoTix.UdpEvent;
using CtiClientCommon.DirectorySearch;
using TorvoTix.Directory;
using TorvoTix.Controls;
using ElriNia;

namespace CompactPhone
{
    public partial class frmCPhoneBot : Form, IVideoWindow
    {
        /// <summary>
        /// Pickup, Menu, CallLog, PPhone and TV carry explicit values, so Conf, Dial and closed
        /// continue from TV as 201, 202 and 203; the numeric gaps matter only if these values are
        /// compared or stored as numbers.
        /// </summary>
        enum TopStates { Pickup = 0, Menu = 20, CallLog = 80, PPhone = 100, TV = 200, Conf, Dial, closed };
        /// <summary>
        /// Implicit values 0, 1 and 2; closed is the zero value, so a botState field that was never
        /// assigned reads as closed.
        /// </summary>
        enum BottomStates { closed = 0, Menu, Dial };

        #region IVideoWindow Interface
        /// <summary>
        /// An empty dest means the user picks the party in a dialog. If the dialog is cancelled,
        /// dest stays empty and only the video buttons are refreshed.
        /// </summary>
        public void VideoInvite(string dest)
        {
            if (String.IsNullOrEmpty(dest))
            {
                frmRmtChoose dlg = new frmRmtChoose();
                dlg.Setup(m_client);
                DialogResult dr = dlg.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                    dest = dlg.SelectedParty;
                }
            }
            // A destination is refused when any occupied partner panel already matches it by
            // extension or by IP address, so the same party cannot fill two panels.
            if (!String.IsNullOrEmpty(dest))
            {   // see if the same destination is already being monitored
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i].Tag != null && m_children[i].Tag is VideoPartnerInfo)
                    {
                        VideoPartnerInfo vpi = (VideoPartnerInfo)m_children[i].Tag;
                        if (dest.Equals(vpi.Extension))
                        {
                            m_client.Log("Ignore VideoInvite to existing party " + dest);
                            return;
                        }
                        if (dest.Equals(vpi.IPAddress))
                        {
                            m_client.Log("Ignore VideoInvite to existing party " + dest);
                            return;
                        }
                    }
                }
                // Keeps the shared recent list free of duplicates, newest first, with at most 20
                // entries. For example, if the list already holds 20 entries and dest is new, the
                // insert makes 21 and the loop removes index 20. If dest was already in the list,
                // it only moves to the front.
                if (m_client.CurSettings.SharedMru.IndexOf(dest) >= 0)
                {
                    m_client.CurSettings.SharedMru.Remove(dest);
                }
                m_client.CurSettings.SharedMru.Insert(0, dest);
                while (m_client.CurSettings.SharedMru.Count > 20)
                {
                    m_client.CurSettings.SharedMru.RemoveAt(20);
                }
                // Only the first panel with a null Tag is used, and the loop stops after it. If
                // every panel is occupied, nothing starts, but the recent list has still been
                // updated.
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i].Tag == null)
                    {   // see if there is an empty partner position
                        ELRichPanel top = m_children[i];
                        top.Visible = true;
                        // Video is rendered into the panel's first child control, so that child's
                        // window handle and current pixel size go to the client. The panel is made
                        // visible first, which ensures the control has a real size when it is
                        // passed.
                        VideoPartnerInfo vpi = m_client.VideoStart(dest, top.Controls[0].Handle, top.Controls[0].Width, top.Controls[0].Height);
                        // An empty IPAddress means nobody answered. The panel is hidden again and
                        // its Tag stays null, so the slot remains free for the next invite.
                        if (String.IsNullOrEmpty(vpi.IPAddress))
                        {   // there was no-one there to connect to
                            top.Visible = false;
                            break;
                        }
                        top.Tag = vpi;
                        string remote = dest;
                        // Shows "Name - number" when a contact with a non-empty name matches the
                        // destination; otherwise it shows the raw destination.
                        ContactItem contact = m_client.FindContactByPhone(dest);
                        if (contact != null && !String.IsNullOrEmpty(contact.Name.ToString()))
                        {
                            remote = String.Format("{0} - {1}", contact.Name.ToString(), dest);
                        }
                        top.HeaderStyle.TextStyle.Text = remote;

                        // When the new panel extends past the form's right edge, the form widens
                        // to the third video panel's right edge plus a 24 pixel margin and keeps
                        // its centre. For example, Left 100 and Width 400 give centre 300; a new
                        // width of 800 gives Left -100, which the clamp below raises to 0.
                        if (top.Right > this.Width)
                        {   // the whole window has to move over to accommodate the new window
                            int center = this.Left + this.Width / 2;
                            this.Width = rpVideo3.Right + 24;
                            pnlBack.Width = this.Width;
                            this.Left = center - this.Width / 2;

                            // The wide four-video background replaces the two-video one. The exit
                            // button and the opened panel are repositioned because both depend on
                            // the new width.
                            pnlBack.BackgroundImage = m_bmpVid4;
                            if (m_typeB)
                            {
                                btnExit.Left = pnlBack.Width - 60;
                            }
                            else
                            {
                                btnExit.Left = ClientSize.Width - 24;
                            }
                            pnlOpened.Left = (pnlBack.Width - pnlOpened.Width) / 2;

                            if (this.Left < 0)
                            {
                                this.Left = 0;
                            }
                            // After the left clamp the form is pushed back inside the primary
                            // monitor's right edge. If the form is wider than the monitor, this
                            // second clamp wins and Left can end up negative.
                            if (this.Right > SystemInformation.PrimaryMonitorMaximizedWindowSize.Width)
                            {
                                this.Left = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width - this.Width;
                            }
                        }
                        break;
                    }
                }
            }
            // Runs on every path, including a cancelled dialog, a duplicate party or a failed
            // start, so the button states always match the panels.
            EnableVideoButtons();
        }
        #endregion

        #region GUI Functions
        /// <summary>
        /// Gives the type B skin its own button images; the form load calls it only in that mode.
        /// Most images are keyed transparent on their top-left pixel, but the dial, encrypt, redial
        /// and mode bitmaps use magenta as the key.
        /// </summary>
        internal void ApplyButtons()
        {
            Bitmap bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_Answer);
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            btnAns.Image = bmp;
            bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_Hold);
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            btnHold.Image = bmp;
            bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_Transfer);
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            btnTransfer.Image = bmp;
            bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_Drop);
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            btnHangup.Image = bmp;
            bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_Dial);
            bmp.MakeTransparent(Color.Magenta);
            btnDial.Image = bmp;
            bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_Conf);
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            btnConf.Image = bmp;
            // The record and stop images are kept in fields as well as on the button, so the
            // record button's image can be switched between them later.
            bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_Record);
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            imgRecord = bmp;
            btnRecord.Image = imgRecord;
            bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_Stop);
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            imgRecStop = bmp;

            // The encrypt image is only stored here; no button gets it in this method.
            bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_Encrypt);
            bmp.MakeTransparent(Color.Magenta);
            imgEncrypt = bmp;

            bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.B_Cti_Soft);
            bmpCti.MakeTransparent(Color.Magenta);
            bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.B_Soft_Cti);
            bmpSoft.MakeTransparent(Color.Magenta);

            btnPage.Image = CtiClientCommon.Properties.Resources.B_Page;
            btnPark.Image = CtiClientCommon.Properties.Resources.B_Park;
            btnUnpark.Image = CtiClientCommon.Properties.Resources.B_Unpark;
            btnMsg.Image = CtiClientCommon.Properties.Resources.B_QMsg;
            btnPhoneMsg.Image = CtiClientCommon.Properties.Resources.B_PhMsg;

            btnVideo.Image = CtiClientCommon.Properties.Resources.B_Video;
            btnChat.Image = CtiClientCommon.Properties.Resources.B_Chat;
            btnShare.Image = CtiClientCommon.Properties.Resources.B_Share;
            btnWhiteboard.Image = CtiClientCommon.Properties.Resources.B_Whiteboard;

            btnVoiceMail.Image = CtiClientCommon.Properties.Resources.B_VMail;
            btnVoiceOver.Image = CtiClientCommon.Properties.Resources.B_VoiceOver;
            btnRedirect.Image = CtiClientCommon.Properties.Resources.B_Redirect;

            bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_Redial);
            bmp.MakeTransparent(Color.Magenta);
            btnRedial.Image = bmp;
            btnOtherGrp.Image = CtiClientCommon.Properties.Resources.B_OtherPU;
            btnNote.Image = CtiClientCommon.Properties.Resources.B_Note;
            btnNight.Image = CtiClientCommon.Properties.Resources.B_Night;
            btnMusic.Image = CtiClientCommon.Properties.Resources.B_Music;
            btnGrpPickup.Image = CtiClientCommon.Properties.Resources.B_Pickup2;
            btnDirPickup.Image = CtiClientCommon.Properties.Resources.B_Pickup;
            btnCustMsg.Image = CtiClientCommon.Properties.Resources.B_CustMsg;
            btnFwd.Image = CtiClientCommon.Properties.Resources.B_Fwd;
            btnFTP.Image = CtiClientCommon.Properties.Resources.B_Ftp;
            btnDND.Image = CtiClientCommon.Properties.Resources.B_Dnd;
            btnCBReq.Image = CtiClientCommon.Properties.Resources.B_CBReq;
            btnBarge.Image = CtiClientCommon.Properties.Resources.B_Barge;
            btnAutoRedial.Image = CtiClientCommon.Properties.Resources.B_AutoRedial;
            btnAutoCB.Image = CtiClientCommon.Properties.Resources.B_AutoCB;

            // Places the info label 45 percent of the way down the closed panel. The volume
            // control is also made 10 pixels taller for this skin.
            lblInfo.Top = Convert.ToInt32(pnlClosed.Height * 0.45f);
            volumeControl1.Height += 10;
        }

        /// <summary>
        /// Builds the skin bitmaps at a base size of 230 by 350 times scale. The two-video bitmap
        /// is 420 by 230 times scale. The four-video bitmap reuses that height with width 800,
        /// because size.Height is not reset before it. Each panel is then sized to its bitmap.
        /// </summary>
        private void LoadImages(float scale)
        {
            Size size = new Size();
            size.Width = Convert.ToInt32(230 * scale);
            size.Height = Convert.ToInt32(350 * scale);
            // Checks the base height against the primary monitor's maximised window height; the
            // log records the ratio between them.
            if (size.Height > System.Windows.Forms.SystemInformation.PrimaryMonitorMaximizedWindowSize.Height)
            {
                float scale2 = System.Windows.Forms.SystemInformation.PrimaryMonitorMaximizedWindowSize.Height / size.Height;
                LogUtil.Log("CompactPhone:  Adjust size from {0} by scale {1}", size, scale2);
                size.Width = Convert.ToInt32(size.Width * scale);
                size.Height = Convert.ToInt32(size.Height * scale);
            }
            LogUtil.Log("CompactPhone scale = {0} Standard Size = {1}", scale, size);
            if (m_typeB)
            {
                m_bmpClosed = new Bitmap(CtiClientCommon.Properties.Resources.TypeBClosed);
                m_bmpBottom = new Bitmap(CtiClientCommon.Properties.Resources.TypeBBottom);
                m_bmpTop = new Bitmap(CtiClientCommon.Properties.Resources.TypeBTop);
                // The three standard-size type B bitmaps are resized to stdSize, which is captured
                // before size is changed for the video backgrounds.
                Size stdSize = size;
                size.Width = Convert.ToInt32(420 * scale);
                size.Height = Convert.ToInt32(230 * scale);
                m_bmpVid2 = new Bitmap(CtiClientCommon.Properties.Resources.TypeBVideo2);
                Size vid2Size = size;
                size.Width = Convert.ToInt32(800 * scale);
                m_bmpVid4 = new Bitmap(CtiClientCommon.Properties.Resources.TypeBVideo4);
                // In type B the transparency key is taken from pixel (1,1) of each source image
                // before it is resized. Keying the original pixels means the key colour matches
                // exactly, rather than matching colours blended by scaling.
                m_bmpClosed.MakeTransparent(m_bmpClosed.GetPixel(1, 1));
                m_bmpClosed = new Bitmap(m_bmpClosed, stdSize);
                m_bmpBottom.MakeTransparent(m_bmpBottom.GetPixel(1, 1));
                m_bmpBottom = new Bitmap(m_bmpBottom, stdSize);
                m_bmpTop.MakeTransparent(m_bmpTop.GetPixel(1, 1));
                m_bmpTop = new Bitmap(m_bmpTop, stdSize);
                m_bmpVid2.MakeTransparent(m_bmpVid2.GetPixel(1, 1));
                m_bmpVid2 = new Bitmap(m_bmpVid2, vid2Size);
                m_bmpVid4.MakeTransparent(m_bmpVid4.GetPixel(1, 1));
                m_bmpVid4 = new Bitmap(m_bmpVid4, size);
            }
            else
            {
                // Type A bitmaps are resized straight from the resources and are not made
                // transparent here.
                m_bmpClosed = new Bitmap(CtiClientCommon.Properties.Resources.TypeAClosed, size);
                m_bmpBottom = new Bitmap(CtiClientCommon.Properties.Resources.under_01, size);
                m_bmpTop = new Bitmap(CtiClientCommon.Properties.Resources.top_02, size);
                size.Width = Convert.ToInt32(420 * scale);
                size.Height = Convert.ToInt32(230 * scale);
                m_bmpVid2 = new Bitmap(CtiClientCommon.Properties.Resources.tv_2, size);
                size.Width = Convert.ToInt32(800 * scale);
                m_bmpVid4 = new Bitmap(CtiClientCommon.Properties.Resources.tv_4, size);

                bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.Cti_Soft);

                bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.Soft_Cti);
            }

            pnlClosed.BackgroundImage = m_bmpClosed;
            pnlClosed.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            pnlClosed.Size = m_bmpClosed.Size;
            pnlClosed.BringToFront();
            pnlOpened.BackgroundImage = m_bmpBottom;
            pnlOpened.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            pnlOpened.Size = m_bmpBottom.Size;
            pnlTop.BackgroundImage = m_bmpTop;
            pnlTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            pnlTop.Size = m_bmpTop.Size;
            pnlBack.BackgroundImage = m_bmpVid2;
            pnlBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            // Docking is switched off so the explicit locations hold. The opened panel sits
            // directly below the top panel, while the closed, back and top panels all start at the
            // form's origin.
            pnlClosed.Dock = DockStyle.None;
            pnlClosed.Location = new Point(0, 0);
            pnlOpened.Dock = DockStyle.None;
            pnlOpened.Location = new Point(0, pnlTop.Height);
            pnlBack.Dock = DockStyle.None;
            pnlBack.Location = new Point(0, 0);
            pnlTop.Dock = DockStyle.None;
            pnlTop.Location = new Point(0, 0);
            // In 120 dpi mode the list, info and title fonts shrink by two points and the two
            // opened panels get wider padding, so the larger text still fits the fixed skin size.
            if (is120)
            {
                TorvoTix.UdpEvent.LogUtil.Log("Adjust list font size from {0} to {1}", lbTop.Font.Size, lbTop.Font.Size - 2);
                lbTop.Font = new Font(lbTop.Font.FontFamily, lbTop.Font.Size - 2);
                lblInfo.Font = new Font(lblInfo.Font.FontFamily, lblInfo.Font.Size - 2);
                lblTitle.Font = new Font(lblTitle.Font.FontFamily, lblTitle.Font.Size - 2);
                TorvoTix.UdpEvent.LogUtil.Log("CompactPhone:  Adjust for 120 dpi with padding {0}", pnlOpened.Padding);
                TorvoTix.UdpEvent.LogUtil.Log("CompactPhone:  Top Padding {0}", pnlTop.Padding);
                pnlOpened.Padding = new Padding(12, 12, 12, 12);
                pnlTop.Padding = new Padding(16, 16, 16, 16);
            }
            // Scans down column 60 of the bottom bitmap, starting at row 40, until it reaches a
            // pixel whose blue channel is at least 50. The menu panel ends just above that row.
            // For example, if row 40 is dark and row 41 qualifies, y leaves the loop as 42 and
            // becomes 43; if row 40 already qualifies, y ends as 42. Either way y is two rows
            // below the first qualifying row. The bitmap must be at least 61 pixels wide, and if
            // no row qualifies, GetPixel is asked for a row past the bottom and throws.
            Color green = m_bmpBottom.GetPixel(60, 40);
            int y = 41;
            while (green.B < 50)
            {
                green = m_bmpBottom.GetPixel(60, y);
                y++;
            }
            y++;
            TorvoTix.UdpEvent.LogUtil.Log("pnlMenu/pnlDial should start at {0}", y);
            pnlMainMenu.Height = y - pnlMainMenu.Top - 1;
            if (is120)
            {
                volumeControl1.Height = Convert.ToInt32(volumeControl1.Height * 0.8f);

                // Splits the menu panel into four equal cells and puts a square button, 4 pixels
                // smaller than its cell, in each one, centred vertically. For example, a width of
                // 200 gives cells of 50 and sides of 46, with buttons at x = 2, 52, 102 and 152.
                int width = pnlMainMenu.Width / 4;
                int side = width - 4;
                int top = (pnlMainMenu.Height - side) / 2;
                btnAnswer.Size = new Size(side, side);
                btnAnswer.Location = new Point(2, top);
                btnCallLog.Size = btnAnswer.Size;
                btnCallLog.Location = new Point(width + 2, top);
                btnDir.Size = btnAnswer.Size;
                btnDir.Location = new Point(width * 2 + 2, top);
                btnDrop.Size = btnAnswer.Size;
                btnDrop.Location = new Point(width * 3 + 2, top);

                // Lays the dial pad out as 3 columns by 5 rows; the fifth row holds the menu
                // button. Each key is a square 2 pixels shorter than its row and centred in its
                // column. For example, a 150 by 200 pad gives rows of 40, keys of 38, columns of
                // 50 and a left inset of 6.
                int buttonHeight = Convert.ToInt32(pnlDial.Height / 5);
                int keyHeight = buttonHeight - 2;
                width = Convert.ToInt32(pnlDial.Width / 3);
                int left = (width - keyHeight) / 2;
                TorvoTix.UdpEvent.LogUtil.Log("CompactPhone:  Bottom Width {0} DialPad Width {1}", pnlOpened.Width, pnlDial.Width);
                TorvoTix.UdpEvent.LogUtil.Log("CompactPhone DialPad Adjust Left={0} CellWidth={1} KeyHeight={2}", left, width, keyHeight);
                // Keys are only ever shrunk. If the computed key is not smaller than the current
                // button, the designer layout is kept unchanged.
                if (keyHeight < btn1.Height)
                {
                    btn1.Size = new Size(keyHeight, keyHeight);
                    btn1.Location = new Point(left, 1);
                    btn2.Size = btn1.Size;
                    btn2.Location = new Point(left + width, 1);
                    btn3.Size = btn1.Size;
                    btn3.Location = new Point(left + width * 2, 1);
                    btn4.Size = btn1.Size;
                    btn4.Location = new Point(left, buttonHeight + 1);
                    btn5.Size = btn1.Size;
                    btn5.Location = new Point(left + width, buttonHeight + 1);
                    btn6.Size = btn1.Size;
                    btn6.Location = new Point(left + width * 2, buttonHeight + 1);
                    btn7.Size = btn1.Size;
                    btn7.Location = new Point(left, buttonHeight * 2 + 1);
                    btn8.Size = btn1.Size;
                    btn8.Location = new Point(left + width, buttonHeight * 2 + 1);
                    btn9.Size = btn1.Size;
                    btn9.Location = new Point(left + width * 2, buttonHeight * 2 + 1);
                    btnaster.Size = btn1.Size;
                    btnaster.Location = new Point(left, buttonHeight * 3 + 1);
                    btn0.Size = btn1.Size;
                    btn0.Location = new Point(left + width, buttonHeight * 3 + 1);
                    btnPound.Size = btn1.Size;
                    btnPound.Location = new Point(left + width * 2, buttonHeight * 3 + 1);

                    // The menu button spans one column and is centred under the 0 key in the fifth
                    // row.
                    btnMenu.Width = width;
                    btnMenu.Left = (btn0).Left + (btn0.Width - btnMenu.Width) / 2;
                    btnMenu.Top = buttonHeight * 4 + 1;
                }
            }
            // Centres the info label on the closed panel after that panel has taken its bitmap's
            // size.
            lblInfo.Left = (pnlClosed.Width - lblInfo.Width) / 2;
        }
        #endregion

        #region GUI Actions
        /// <summary>
        /// The order matters here. Skin type and dpi mode must be known before LoadImages, and
        /// LoadImages must size the panels before the video toolstrip and buttons are positioned
        /// against them.
        /// </summary>
        private void frmCPhoneBot_Load(object sender, EventArgs e)
        {
            float scale = 1.0f;
            // The four main buttons get a 2 pixel margin on each side around their background
            // image.
            Size buttonSize = new Size(btnAnswer.BackgroundImage.Width + 4, btnAnswer.BackgroundImage.Height + 4);
            btnAnswer.Size = buttonSize;
            btnCallLog.Size = buttonSize;
            btnDir.Size = buttonSize;
            btnDrop.Size = buttonSize;
            if (m_client.IsTypeB)
            {
                m_typeB = true;
            }
            // Only the 120 dpi flag is set from the dpi; scale stays 1.0, so the bitmap sizes do
            // not change with dpi.
            float ddpi = CreateGraphics().DpiX;
            if (ddpi > 100)
            {   // scale 96 dpi to 120 dpi (1.25 scale)
                is120 = true;
            }

            LoadImages(scale);

            if (m_typeB)
            { 
                ApplyButtons();
            }
            // Only logs when the volume control runs past the bottom panel; the layout is not
            // changed.
            if (volumeControl1.Bottom > pnlOpened.Height)
            {
                LogUtil.Log("CompactPhone:  Bottom Panel is too small.  Actual {0} Required {1}", pnlOpened.Height, volumeControl1.Bottom);
            }

            // Video
            tsVideo.Top = pnlBack.Height - tsVideo.Height;
            tsVideo.Left = 30;
            btnExit.Size = new Size(16, 16);

            LayoutButtons();
            EnableButtons(m_client.CommandMask);

            string title = string.Empty;
            // The Japan title takes priority over the type B title; the US title applies when
            // neither is set.
            if (m_client.IsJapan)
            {
                title = Strings.GetString("CompactTitle_JP");
            }
            else if (m_typeB)
            {
                title = Strings.GetString("CompactTitle_B");
            }
            else
            {
                title = Strings.GetString("CompactTitle_US");
            }

            Text = title;
            volumeControl1.Volume = m_client.PhoneVolume;
            // The bottom starts closed, and loaded is set only after the first buildBotScreen has
            // run.
            botState = BottomStates.closed;
            buildBotScreen();
            loaded = true;

            // Everything in this block shares one catch. If an image resource fails to load, the
            // display, call table and video window subscriptions after it are skipped too, and
            // only the message is logged.
            try
            {
                // Type A uses 32 pixel record and stop images and a 24 pixel encrypt image. Type B
                // already set these in ApplyButtons. An image already on the record button takes
                // the place of the loaded record bitmap.
                if (!m_typeB)
                {
                    imgRecord = new Bitmap(CtiClientCommon.Properties.Resources.record);
                    if (imgRecord.Width != 32)
                    {
                        Bitmap bmp = new Bitmap(imgRecord, new Size(32, 32));
                        bmp.MakeTransparent(bmp.GetPixel(0, 0));
                        imgRecord = bmp;
                    }
                    imgRecStop = new Bitmap(CtiClientCommon.Properties.Resources.recstop);
                    if (imgRecStop.Width != 32)
                    {
                        imgRecStop = new Bitmap(imgRecStop, new Size(32, 32));
                    }
                    if (btnRecord.Image != null)
                    {
                        imgRecord = btnRecord.Image;
                    }
                    Bitmap bmp2 = new Bitmap(CtiClientCommon.Properties.Resources.Encrypt);
                    bmp2.MakeTransparent(bmp2.GetPixel(0, 0));
                    bmp2 = new Bitmap(bmp2, new Size(24, 24));
                    imgEncrypt = bmp2;
                }

                if (m_client != null)
                {
                    // The current display text is applied before subscribing, so m_line2 holds a
                    // value even before the first change event arrives.
                    OnDisplayChange(m_client.Display);
                    m_client.OnDisplayChange += new DisplayChangeEvent(OnDisplayChange);
                    m_client.UpdateCallTable += new UpdateCallTableEvent(m_client_UpdateCallTable);

                    // The self panel's header uses "Name - number" when a contact with a non-empty
                    // name matches the device number; otherwise it shows just the number.
                    DeviceDescriptor device =  m_client.CurrentDevice;
                    if (device != null)
                    {
                        ContactItem contact = m_client.FindContactByPhone(device.Number);
                        if (contact != null && !String.IsNullOrEmpty(contact.Name.ToString()))
                        {
                            rpSelf.HeaderStyle.TextStyle.Text = String.Format("{0} - {1}", contact.Name.ToString(), device.Number);
                        }
                        else
                        {
                            rpSelf.HeaderStyle.TextStyle.Text = device.Number;
                        }
                    }
                    // Watches the client's separate video window so the TV state can follow
                    // whether that window is shown.
                    if (m_client.VidWindow != null)
                    {
                        Form f = (Form)m_client.VidWindow;
                        f.VisibleChanged += new EventHandler(VideoVisibleChanged);
                    }

                    m_client.PopulateLinks(mnuLinks, Text);
                    // The links menu is disabled when the client added no entries.
                    mnuLinks.Enabled = mnuLinks.DropDownItems.Count > 0;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Record Image Load Error: " + ex.Message);
            }
            // Setting TopMost on and then off brings the form in front of other windows without
            // leaving it pinned above them.
            TopMost = true;
            TopMost = false;
        }

        /// <summary>
        /// The start and end indices are ignored. While the pickup list is showing, the list is
        /// cleared and the status timer's handler runs at once to refill it, rather than waiting
        /// for the next tick.
        /// </summary>
        void m_client_UpdateCallTable(int startIdx, int endIdx)
        {
            if (topState == TopStates.Pickup)
            {
                lbTop.Items.Clear();
                tmrStatus_Tick(tmrStatus, null);
            }
        }
        /// <summary>
        /// Keeps the whole display text and takes its third line, with a trailing carriage return
        /// removed, trimmed, as m_line2. For example, "A\r\nB\r\nC\r\n" gives "C". With fewer than
        /// three lines, m_line2 keeps its earlier value.
        /// </summary>
        void OnDisplayChange(string display)
        {
            m_lastDisplay = display;
            string[] lines = m_lastDisplay.Split('\n');
            if (lines.Length > 2)
            {
                string line = lines[2];
                if (line.Length > 0 && line[line.Length - 1] == '\r')
                {
                    line = line.Substring(0, line.Length - 1);
                }
                m_line2 = line.Trim();
            }

        }

        #region Mouse Move
        /// <summary>
        /// Repositioning only happens while m_mouseDown is set.
        /// </summary>
        private void frmCPhoneBot_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_mouseDown)
            {
                moveScreens();
            }
        }
        internal void moveScreens()
        {
        }
        #endregion
        #region Video Form Event Handlers
        /// <summary>
        /// Keeps topState matched to the video window. When the window appears outside the TV
        /// state, the video button's click handler runs as if the user had pressed it. When the
        /// window hides during the TV state, the top switches to Dial and the screen is rebuilt.
        /// </summary>
        void VideoVisibleChanged(object sender, EventArgs e)
        {
            LogUtil.Log("VideoWindowVisibleChanged");
            if (m_client.VidWindow.Visible)
            {
                if (topState != TopStates.TV)
                {
                    btnVideo_Click(btnVideo, null);
                }
            }
            else if (topState == TopStates.TV)
            {
                topState = TopStates.Dial;
                buildBotScreen();
            }
        }

        /// <summary>
        /// Only logs the move; nothing is laid out again.
        /// </summary>
        void VideoLocationChanged(object sender, EventArgs e)
        {
            LogUtil.Log("VideoLocationChanged");
        }

        #endregion
        /// <summary>
        /// Only hides features. It hides the phone message button when it is unsupported, and the
        /// quick message button when the client has no quick message server. Neither button is ever
        /// shown again here.
        /// </summary>
        public void SetFeatures(bool supportsPhoneMsg)
        {
            if (!supportsPhoneMsg)
            {
                btnPhoneMsg.Enabled = false;
                btnPhoneMsg.Visible = false;
            }

            if (this.m_client != null)
            {
                if (m_client.QuickMessageServer == null)
                {
                    btnMsg.Enabled = false;
                    btnMsg.Visible = false;
                }
            }
        }
        #endregion            
    }
}
