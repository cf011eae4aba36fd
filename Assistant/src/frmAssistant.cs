/*
 * Connects the client's function-key table to this appbar form's controls, lays the form out for
 * whichever screen edge it is docked to, and routes keystrokes to button handlers. BindButtons
 * writes an Action control into each AcceleratorKey. LayoutButtons reads those Actions back to
 * fill the tbButtons toolbar, and ProcessCmdKey reads Key, Enabled and Action to choose a handler.
 * ChangeLayout places the fixed controls from m_edge, calls SetupRtcImage to size images from
 * m_client.ImageSize, and then calls LayoutButtons. The methods share m_client, m_edge, bmpRtcA
 * and m_acdSize, so BindButtons has to run before the toolbar is built or keys are handled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;

using ElriNia;
using CtiClientCommon;
using TorvoTix.UdpEvent;
using TorvoTix.Controls;
using PresenceClient;
using Constants;

namespace Assistant
{
	public partial class frmAssist: System.Windows.Forms.Form
    {
        #region variables
        /// <summary>
        /// Works through every AcceleratorKey and assigns the control that carries out its
        /// Function. An entry whose PBX feature is missing, or whose function is barred under the
        /// Base license, is skipped with continue and keeps the null Action it was reset to.
        /// LayoutButtons then never puts it on the toolbar. The three flags record which
        /// feature-gated buttons were bound, and the end of the method uses them to show or hide
        /// those buttons and their menu items.
        /// </summary>
        private void BindButtons()
        {
            // The entries are changed through this array. LayoutButtons and ProcessCmdKey read
            // m_client.FunctionKeys again and depend on these Action and Locked assignments
            // reaching the same entries.
            AcceleratorKey[] accnTable = m_client.FunctionKeys;
            // isOps becomes true only through the CallbackRequest case. isAutoRedial and isAutoCB
            // are set only by their own cases, and only when the PBX supports the feature.
            bool isOps = false;
            bool isAutoRedial = false;
            bool isAutoCB = false;
            // SupportedFeatures is a bit set. Each gated case tests its own flag with a bitwise
            // AND and treats a zero result as "not supported".
            TelephonyFeatures pbxFeatures = m_client.SupportedFeatures;
            for (int i = 0; i < accnTable.Length; i++)
            {
                // Both fields are cleared before the switch, so any entry that leaves through
                // continue or through default ends up unlocked and with no Action, even if an
                // earlier call had bound it.
                accnTable[i].Locked = false;
                accnTable[i].Action = null;

                switch (accnTable[i].Function)
                {
                    case Accelerators.Answer:
                        accnTable[i].Action = tbAnswer;
                        break;
                    case Accelerators.AutoCB:
                        // When the AutoCB bit is clear, continue skips the assignment, so isAutoCB
                        // stays false and tbAutoCB is hidden at the end.
                        if ((pbxFeatures & TelephonyFeatures.AutoCB) == 0)
                            continue;
                        accnTable[i].Action = tbAutoCB;
                        isAutoCB = true;
                        break;
                    case Accelerators.Autodial:
                        if ((pbxFeatures & TelephonyFeatures.AutomaticRedial) == 0)
                            continue;
                        accnTable[i].Action = tbAutoRedial;
                        isAutoRedial = true;
                        break;
                    case Accelerators.BargeIn:
						// The BargeIn function is bound to tbMusic. ProcessCmdKey uses the same
						// pairing and calls tbMusic_Click for BargeIn.
						accnTable[i].Action = tbMusic;
						break;
                    case Accelerators.Barge:
                        accnTable[i].Action = tbBarge;
                        break;
                    case Accelerators.CallbackRequest:
                        if ((pbxFeatures & TelephonyFeatures.CallbackRequest) == 0)
                            continue;
                        accnTable[i].Action = tbCBRequest;
                        // Binding the callback-request button is what makes mnuCBReq and
                        // tbCBRequest visible below.
                        isOps = true;
                        break;

                    case Accelerators.Conference:
                        accnTable[i].Action = tbConf;
                        break;
                    case Accelerators.CustomerMessage:
                        // A Base license leaves this function unbound. The same check gates
                        // Pickup, VoiceOverSplit, GroupPickup and OtherGroup.
                        if (m_client.CurrentLicense == LicenseMode.Base)
                            continue;
                        accnTable[i].Action = tbCustMsg;
                        break;
                    case Accelerators.Dial:
                        // Dial and Hold are bound to positioned form controls, not toolbar
                        // buttons, and are marked Locked. LayoutButtons adds only ToolStripButton
                        // actions, and ProcessCmdKey reaches these two through its separate
                        // btnMainHold and btnDial branches.
                        accnTable[i].Action = btnDial;
                        accnTable[i].Locked = true;
                        break;
                    case Accelerators.DoNotDisturb:
                        accnTable[i].Action = tbDND;
                        break;
                    case Accelerators.Drop:
                        accnTable[i].Action = tbDrop;
                        break;
                    case Accelerators.Following:
                        accnTable[i].Action = tbFwd;
                        break;
                    case Accelerators.Hold:
                        accnTable[i].Action = btnMainHold;
                        accnTable[i].Locked = true;
                        break;
                    case Accelerators.ChatIM:
                        accnTable[i].Action = tbIM;
                        break;
                    case Accelerators.NightMode:
                        accnTable[i].Action = btnNight;
                        break;
                    case Accelerators.Page:
                        accnTable[i].Action = tbPage;
                        break;
                    case Accelerators.Park:
                        accnTable[i].Action = tbPark;
                        break;
                    case Accelerators.Pickup:
                        if (m_client.CurrentLicense == LicenseMode.Base)
                            continue;
                        accnTable[i].Action = tbPickup;
                        break;
                    case Accelerators.Record:
                        accnTable[i].Action = tbRecord;
                        break;
                    case Accelerators.Transfer:
                        accnTable[i].Action = tbTransfer;
                        break;
                    case Accelerators.Unpark:
                        accnTable[i].Action = tbUnpark;
                        break;
                    case Accelerators.VoiceOverSplit:
                        if (m_client.CurrentLicense == LicenseMode.Base)
                            continue;
                        accnTable[i].Action = tbVOSplit;
                        break;
                    case Accelerators.VoiceAnnounce:
                        accnTable[i].Action = btnVAnnounce;
                        break;
                    case Accelerators.ListenAndRecord:
                        accnTable[i].Action = tbLNR;
                        break;
                    case Accelerators.GroupPickup:
                        if (m_client.CurrentLicense == LicenseMode.Base)
                            continue;
                        accnTable[i].Action = tbGrpPickup;
                        break;
                    case Accelerators.OtherGroup:
                        if (m_client.CurrentLicense == LicenseMode.Base)
                            continue;
                        accnTable[i].Action = tbOtherGrp;
                        break;
                    case Accelerators.Note:
                        accnTable[i].Action = tbNote;
                        break;
                    case Accelerators.Redirect:
                        accnTable[i].Action = btnRedirect;
                        break;
                    case Accelerators.VoiceMail:
                        accnTable[i].Action = btnVoiceMail;
                        break;

                    case Accelerators.BCNChat:
                        accnTable[i].Action = tbChat;
                        break;
                    case Accelerators.BCNFTP:
                        accnTable[i].Action = tbFtp;
                        break;
                    case Accelerators.BCNShare :
                        accnTable[i].Action = tbShare;
                        break;
                    case Accelerators.BCNVideo:
                        accnTable[i].Action = tbVideo;
                        break;
                    case Accelerators.BCNWhiteboard:
                        accnTable[i].Action = tbWhiteboard;
                        break;

                    case Accelerators.SwitchClient:
                        accnTable[i].Action = btnSwitch;
                        break;
                    case Accelerators.ClientPopup:
                        accnTable[i].Action = tbPhoneImage;
                        break;
                    case Accelerators.SetHead:
                        accnTable[i].Action = tbHead;
                        break;
                    case Accelerators.CustomWindow:
                        accnTable[i].Action = tbCustomWindow;
                        break;
                    case Accelerators.XLMeeting:
                        accnTable[i].Action = tbXLMeeting;
                        // The meeting link is stored in the button's Tag and the button is enabled
                        // here. ProcessCmdKey triggers this button with PerformClick rather than
                        // by calling a handler.
                        tbXLMeeting.Tag = m_client.XLMeetingLink;
                        tbXLMeeting.Enabled = true;
                        break;
                    case Accelerators.DataConference:
                        accnTable[i].Action = tbDataConf;
                        break;

                    default:
                        // Functions with no case are only logged. Their Action stays null from the
                        // reset above.
                        LogUtil.Log("frmConsole.BindButtons:  Ignore {0}",accnTable[i].Function);
                        break;
                }
            }


            // Menu items and toolbar buttons for the feature-gated commands follow the flags. A
            // feature with no entry in the table stays hidden even if the PBX supports it.
            mnuCBReq.Visible = isOps;
            mnuAutoCB.Visible = isAutoCB;
            mnuAutoRedial.Visible = isAutoRedial;

            tbCBRequest.Visible = isOps;
            tbAutoRedial.Visible = isAutoRedial;
            tbAutoCB.Visible = isAutoCB;
        }

        /// <summary>
        /// When disposing is true, disposes the designer's components container if one exists, then
        /// always passes the call to the base Form.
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
        #endregion

        #region Misc event handlers
        /// <summary>
        /// Showing the busy lamps is handled by the client object, so this handler only forwards
        /// the request.
        /// </summary>
        private void mnuLamps_Click(object sender, System.EventArgs e)
        {
            m_client.ShowBusyLamps();
        }

        /// <summary>
        /// The Exit menu item reuses the Exit button's handler, so both ways of exiting run the
        /// same code.
        /// </summary>
        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            btnExit_Click(sender, e);
        }

        #endregion

        #region Appbar-related event handlers
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The test passes for any Windows version newer than 5.0. For example 5.1 passes
            // through Minor > 0 and 6.x passes through Major > 5, while 5.0 fails both.
            if (Environment.OSVersion.Version.Major > 5 ||
                Environment.OSVersion.Version.Minor > 0)
            {
                try
                {
                    // SystemEvents is static, so a handler left attached keeps this form
                    // referenced. Removing a new delegate works because delegates compare equal
                    // when they have the same target and method. Any exception is swallowed so
                    // that closing goes on.
                    SystemEvents.SessionSwitch -= new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
                }
                catch { }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Chooses the RTC session bitmap, the picRtc box size, the phone-image and custom-window
        /// button images, and the presence state image from m_client.ImageSize. Value 0 gives a
        /// 16-pixel image in an 18x18 box, 1 gives a 24-pixel image in a 26x26 box, and any other
        /// value gives a 34x34 box. The box is always 2 pixels larger than the image. Type B
        /// clients take an early branch that uses the same phone and custom-window images at every
        /// size. Other clients get size-specific images.
        /// </summary>
        internal void SetupRtcImage()
        {
            // The type B branch returns at its end, so the switch further down runs only for other
            // clients.
            if (((ITelephonyApplication)m_client).IsTypeB)
            {
                switch (m_client.ImageSize)
                {
                    case 0:
                        bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_16);
                        picRtc.Height = 18;
                        picRtc.Width = 18;
                        tbPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
                        tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;
                        if (m_client.PresenceReady)
                            btnPresence.Image = m_client.PresenceClient.StateImagesSmall.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                        break;
                    case 1:
                        bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
                        picRtc.Height = 26;
                        picRtc.Width = 26;
                        tbPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
                        tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;
                        if (m_client.PresenceReady)
                            btnPresence.Image = m_client.PresenceClient.StateImagesMedium.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                        break;
                    default:
                        bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_32);
                        picRtc.Height = 34;
                        picRtc.Width = 34;
                        tbPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
                        tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;
                        if (m_client.PresenceReady)
                            btnPresence.Image = m_client.PresenceClient.StateImagesLarge.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                        break;
                }

                // When IsJapan is true the session bitmap is replaced with the px24_018 resource,
                // scaled to the box minus 2. For example, a 26x26 box gives a 24x24 bitmap.
                if (m_client.IsJapan)
                    bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.px24_018, new Size(picRtc.Width - 2, picRtc.Height - 2));
                picRtc.Image = bmpRtcA;
                if (btnPresence.Image != null)
                {
                    // The ACD button image is redrawn at the presence image's size, and that size
                    // is kept in m_acdSize so that both buttons in the presence panel match.
                    m_acdSize = btnPresence.Image.Size; // the size of the flags may have changed...set back
                    if (btnAcd.Image != null)
                        btnAcd.Image = new Bitmap(btnAcd.Image, m_acdSize);
                }
                return;
            }

            switch (m_client.ImageSize)
            {
                case 0:
                    bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_16);
                    picRtc.Height = 18;
                    picRtc.Width = 18;
                    tbPhoneImage.Image = CtiClientCommon.Properties.Resources._16px;
                    tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowBSSD16px;
                    if (m_client.PresenceReady)
                        btnPresence.Image = m_client.PresenceClient.StateImagesSmall.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                    break;
                case 1:
                    bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
                    picRtc.Height = 26;
                    picRtc.Width = 26;
                    tbPhoneImage.Image = CtiClientCommon.Properties.Resources._24px;
                    tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowBSSD24px;
                    if (m_client.PresenceReady)
                        btnPresence.Image = m_client.PresenceClient.StateImagesMedium.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                    break;
                default:
                    // In this non-type-B large case the 24-pixel session resource is stretched to
                    // 32x32 instead of loading a 32-pixel one.
                    bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24, new Size(32, 32));
                    picRtc.Height = 34;
                    picRtc.Width = 34;
                    tbPhoneImage.Image = CtiClientCommon.Properties.Resources._32px;
                    tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowBSSD;
                    if (m_client.PresenceReady)
                        btnPresence.Image = m_client.PresenceClient.StateImagesLarge.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                    break;
            }

            if (m_client.IsJapan)
                bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.px24_018, new Size(picRtc.Width - 2, picRtc.Height - 2));
            picRtc.Image = bmpRtcA;
            if (btnPresence.Image != null)
            {
                m_acdSize = btnPresence.Image.Size; // the size of the flags may have changed...set back
                if (btnAcd.Image != null)
                    btnAcd.Image = new Bitmap(btnAcd.Image, m_acdSize);
            }
        }

        /// <summary>
        /// Repositions every fixed control for the docked edge. Top and Bottom use a horizontal
        /// layout driven by a running x value, pos. Left and Right use a vertical layout driven by
        /// a running y value, posY. If the form is visible it is hidden and its layout suspended
        /// during the moves, then shown again after LayoutButtons has rebuilt the toolbar. Any
        /// other edge value skips both branches and only the toolbar rebuild and the final checks
        /// run.
        /// </summary>
        protected internal void ChangeLayout()
        {
            bool vis = Visible;
            if (vis)
            {
                Visible = false;
                SuspendLayout();
            }
            int pos = 0;
            int posY = 0;
            int nImage = 0;
            // firstXShow holds the x position btnMainHold is meant to have. Each branch records it
            // right after placing the button, and it is checked after LayoutButtons runs.
            int firstXShow = btnMainHold.Left;

            if (m_edge == ShellLib.AppBarEdges.Top ||
                m_edge == ShellLib.AppBarEdges.Bottom)
            {
                #region Horizontal layout

                // The horizontal layout starts just to the right of the name label and moves left
                // to right.
                pos = lblName.Left + lblName.Width;

                // btnCM and picRtc share one column: btnCM at the top and picRtc aligned to the
                // bottom.
                btnCM.Left = pos;
                btnCM.Top = 1;
                this.picRtc.Left = pos;

                // SetupRtcImage must run before picRtc.Top is computed, because it sets picRtc's
                // height. With a fixed form height of 54 and a 26-pixel box, Top comes out as 54 -
                // 27 = 27.
                SetupRtcImage();

                Height = 54;

                picRtc.Top = Height - (picRtc.Height + 1);

                // 38 pixels are reserved for the btnCM and picRtc column before the number combo.
                pos += 38;

                cbNumber.Left = pos;
                cbNumber.Top = 4;

                // The calls display sits directly under the number combo in the same column, at a
                // fixed 190x28.
                tbCalls.Left = pos;
                tbCalls.Top = cbNumber.Top + cbNumber.Height;
                tbCalls.Height = 28;
                tbCalls.Width = 190;

                pos += cbNumber.Width;
                pos += 4;

                btnDial.Left = pos;
                btnDial.Top = 4;
                pos += btnDial.Width;

                pos += 4; // padding for dir combo

                // The directory combo is told which edge the bar is on: false on the bottom edge
                // and true on the top edge.
                if (m_edge == ShellLib.AppBarEdges.Bottom)
                    cbtDir.dockTopRightLeft = false;
                else
                    cbtDir.dockTopRightLeft = true;

                cbtDir.Left = pos;
                cbtDir.Top = 4;

                // picEncrypt sits one pixel below the directory combo, in the same column.
                picEncrypt.Left = pos;
                picEncrypt.Top = cbtDir.Top + cbtDir.Height + 1;
                pos += cbtDir.Width;
 
                pos += 14;

                btnFile.Left = pos;
                // The File and Hold buttons stack in one column, each Height / 2 - 6 high. For
                // Height 54 that is 21, so File covers y 2 to 23 and Hold starts at 25.
                btnFile.Height = Height / 2 - 6;
                btnFile.Top = 2;

                btnMainHold.Height = btnFile.Height;
                btnMainHold.Left = pos;
                btnMainHold.Top = btnFile.Bottom + 2;

                
                if (btnMainHold.Top < btnFile.Bottom)
                    btnMainHold.Top = btnFile.Bottom + 1;
                firstXShow = btnMainHold.Left;
                pos += btnFile.Width;
                pos += 14;

                // The presence client is created before its IconSize, image lists and current
                // status are read below.
                if (m_client.PresenceAllowed)
                {
                    m_client.CreatePresenceClient();

                    pnlPresence.Left = pos;
                    pnlPresence.Top = 2;
                    pnlPresence.Height = Height - 4;

                    // IconSize 0 makes the panel only as tall as the image plus 5 and centres it
                    // vertically. For example, a 16-pixel image gives a 21-pixel panel at top (54
                    // - 21) / 2 = 16 with integer division. Other sizes keep the full Height - 4
                    // panel.
                    switch (m_client.PresenceClient.IconSize)
                    {
                        case 0:
                            btnPresence.Image = m_client.PresenceClient.StateImagesSmall.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                            btnPresence.Height = btnPresence.Image.Height + 5;
                            pnlPresence.Height = btnPresence.Height;
                            pnlPresence.Top = (Height - pnlPresence.Height) / 2;

                            break;
                        case 1:
                            btnPresence.Image = m_client.PresenceClient.StateImagesMedium.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                            break;
                        default:
                            btnPresence.Image = m_client.PresenceClient.StateImagesLarge.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                            break;
                    }

                    // The button width is the image width, plus the drop-down arrow width, plus 5
                    // pixels of padding.
                    btnPresence.Width = btnPresence.Image.Width + btnPresence.DropDownButtonWidth + 5;

                    // The ACD button appears beside the presence button only when an ACD
                    // connection exists and is enabled. The panel then widens by the ACD button's
                    // width plus 5.
                    if (m_client.AcdConnection != null && m_client.AcdConnection.IsEnabled)
                    {
                        pnlPresence.Width = btnPresence.Width + btnAcd.Width + 5;
                        btnAcd.Visible = true;
                    }
                    else
                    {
                        pnlPresence.Width = btnPresence.Width;
                        btnAcd.Visible = false;
                    }
                    pnlPresence.Visible = true;
                    pos += pnlPresence.Width;
                    pos += 14;

                    // The agent and queue monitor menu items are shown only when presence is
                    // allowed.
                    mnuAgentMon.Visible = true;
                    mnuQueueMon.Visible = true;
                }
                else
                {
                    pnlPresence.Visible = false;
                    mnuAgentMon.Visible = false;
                    mnuQueueMon.Visible = false;
                }
                // The toolbar panel starts after all the fixed controls and takes the rest of the
                // form width, less 24 pixels. LayoutButtons resizes it again later.
                pnlButtons.Left = pos;
                pnlButtons.Top = 0;
                pnlButtons.Dock = DockStyle.None;
                pnlButtons.Height = Height - pnlButtons.Top;

                int nWidth = Width;

                pnlButtons.Width = nWidth - pos - 24;
                
                // btnExit is brought to the front so it draws above the button panel where the two
                // overlap.
                btnExit.BringToFront();
                btnExit.Visible = true;
                #endregion
            }
            else if (m_edge == ShellLib.AppBarEdges.Left ||
                m_edge == ShellLib.AppBarEdges.Right)
            {
                #region Vertical layout
                // Name label
                lblName.ImageList = ilTopLeftVertical;
                // In the vertical layout the name label takes its size from the ilTopLeftVertical
                // image list. That width then sets how wide the calls display is, the label width
                // minus 10.
                lblName.ImageIndex = nImage;
                lblName.Size = ilTopLeftVertical.ImageSize;
                posY += lblName.Height;

                posY += 4;

                // Number combo
                cbNumber.Left = 4;
                cbNumber.Top = posY;
                posY += cbNumber.Height;

                // Call label
                tbCalls.Left = 4;
                tbCalls.Top = posY;
                tbCalls.Height = 50;
                tbCalls.Width = lblName.Width - 10;
                posY += tbCalls.Height;
                posY += 4;

                // Dial button
                btnDial.Left = 4;
                btnDial.Top = posY;
                // In the vertical layout btnCM sits on the dial button's row, 3 pixels to its
                // right.
                Point loc = new Point(btnDial.Left + btnDial.Width + 3, posY);
                btnCM.Location = loc;
                posY += btnDial.Height;
                posY += 4;

                // Dir combo
                cbtDir.Left = 4;
                cbtDir.Top = posY;
                posY += cbtDir.Height;
                posY += 4;
                // File button
                btnFile.Left = 4;
                btnFile.Top = posY;

                // Hold sits beside File, with 4 pixels on each side of the File button, and one
                // pixel higher than File.
                btnMainHold.Left = btnFile.Width + 8;
                btnMainHold.Top = posY - 1;

                firstXShow = btnMainHold.Left;

                posY += btnFile.Height;
                posY += 4;

                #region Presence section, vertical
                // The vertical presence panel has a fixed height of 60. The button width is
                // recomputed only when an image is already assigned, because this branch does not
                // assign one.
                if (m_client.PresenceAllowed)
                {
                    m_client.CreatePresenceClient();

                    pnlPresence.Left = 4;
                    pnlPresence.Top = posY;
                    pnlPresence.Height = 60;

                    if (btnPresence.Image != null)
                        btnPresence.Width = btnPresence.Image.Width + btnPresence.DropDownButtonWidth + 5;

                    if (m_client.AcdConnection != null && m_client.AcdConnection.IsEnabled)
                    {
                        pnlPresence.Width = btnPresence.Width + btnAcd.Width + 5;
                        btnAcd.Visible = true;
                     }
                    else
                    {
                        pnlPresence.Width = btnPresence.Width;
                        btnAcd.Visible = false; ;
                    }
                    pnlPresence.Visible = true;
                    posY += pnlPresence.Height;
                    posY += 4;
                }
                else
                    pnlPresence.Visible = false;
                #endregion

                pnlButtons.Left = 0;
                pnlButtons.Top = posY;
                pnlButtons.Width = cbtDir.Width + 8;
                // Only toolbar items that are Available are counted. These are the items from the
                // previous LayoutButtons call, because the toolbar is rebuilt only after this
                // layout finishes.
                int nShowing = 0;
                btnExit.BringToFront();
                for (int i = 0; i < tbButtons.Items.Count; i++)
                {
                    if (tbButtons.Items[i].Available)
                        nShowing++;
                }
                // Rows of buttons are #btns / (toolbar width / 24);
                // multiply that by 24 for height.
                int nRows = nShowing / (tbButtons.Width / 24) + 1;
                // Each button cell is taken as 24 pixels square. For example, 10 showing buttons
                // in a 96-pixel-wide toolbar fit 4 per row, giving 10 / 4 + 1 = 3 rows and a
                // height of 72. An exact multiple such as 8 also gets the extra row, 8 / 4 + 1 =
                // 3. tbButtons.Width must be at least 24 for the division to work.
                pnlButtons.Height = 24 * nRows;

                // The form is made as wide as the directory combo plus 8, which matches the button
                // panel width set above.
                Width = cbtDir.Width + 8;
                btnExit.Visible = true;

                #endregion
            }
            // LayoutButtons runs for every edge. It calls SetupRtcImage again and moves picRtc to
            // the bottom of the final form height.
            LayoutButtons();
            if (vis)
            {
                Visible = true;
                ResumeLayout();
            }
            // If something moved Hold away from its recorded x position, the position is logged
            // and Hold is snapped to btnFile.Left. In the horizontal layout that is the same x it
            // was given.
            if (btnMainHold.Left != firstXShow)
            {
                LogUtil.Log("btnMainHold.Left = {0}.  Instead of {1} with btnFile.Left = {2}", btnMainHold.Left, firstXShow, btnFile.Left);
                btnMainHold.Left = btnFile.Left;
            }

            LogUtil.Log("btnMainHold.Location = {0}", btnMainHold.Location);

            // The ACD image is resized again here because LayoutButtons may have changed the
            // presence image size.
            if (btnPresence.Image != null)
            {
                m_acdSize = btnPresence.Image.Size; // the size of the flags may have changed...set back
                if (btnAcd.Image != null)
                    btnAcd.Image = new Bitmap(btnAcd.Image, m_acdSize);
            }
        }

        /// <summary>
        /// Rebuilds the toolbar from the accelerator table. It first refreshes the RTC image and
        /// sizes the presence panel for horizontal edges. It then chooses button metrics from
        /// m_client.ImageSize, clears tbButtons, adds each enabled ToolStripButton Action in table
        /// order, and appends tbMore last. Finally it sorts the More drop-down and runs the
        /// size-changed handler. It relies on BindButtons having assigned the Actions.
        /// </summary>
        private void LayoutButtons()
        {
            bool bAutoSize;
            ToolStripItemDisplayStyle dispStyle;

            SetupRtcImage();
            picRtc.Top = Height - (picRtc.Height + 1);
            picRtc.Invalidate();

            // This block reads btnPresence.Image directly, so it relies on ChangeLayout having set
            // the image and created the presence client first.
            if (m_client.PresenceAllowed &&
                (m_edge == ShellLib.AppBarEdges.Top || m_edge == ShellLib.AppBarEdges.Bottom))
            {
                #region Presence button layout
                pnlPresence.Top = 2;
                pnlPresence.Height = Height - 4;
                int knt = m_client.PresenceClient.IconSize;
                // Icon size 0 gets a compact button, the image height plus 5, centred vertically.
                // Other sizes fill the panel height.
                if (knt == 0)
                {
                    btnPresence.Height = btnPresence.Image.Height + 5;
                    pnlPresence.Height = btnPresence.Height;
                    pnlPresence.Top = (Height - pnlPresence.Height) / 2;
                }
                else
                    btnPresence.Height = pnlPresence.Height;
                btnPresence.Width = btnPresence.Image.Width + btnPresence.DropDownButtonWidth + 5;

                if (m_client.AcdConnection != null && m_client.AcdConnection.IsEnabled)
                {
                    btnAcd.Visible = true;
                    // In this layout the ACD button is given the presence button's size, so the
                    // two sit side by side as equal cells.
                    btnAcd.Width = btnPresence.Width;
                    btnAcd.Height = btnPresence.Height;
                    pnlPresence.Width = btnPresence.Width + btnAcd.Width + 5;
                }
                else
                    pnlPresence.Width = btnPresence.Width;

                // The button panel starts 14 pixels after the presence panel's right edge, which
                // replaces the position ChangeLayout computed.
                pnlButtons.Left = pnlPresence.Right + 14;
            
                #endregion
            }

            int tbHeight = 32;
            int tbWidth = 32;
            bAutoSize = false;
            dispStyle = ToolStripItemDisplayStyle.Image;
            // The toolbar is emptied before it is refilled, so repeated layouts do not add
            // duplicate items and buttons that have become unavailable drop out.
            tbButtons.Items.Clear();
            // The panel runs from its left edge to 32 pixels short of the form's right edge.
            pnlButtons.Width = Width - pnlButtons.Left - 32;
            AcceleratorKey[] accnTable = m_client.FunctionKeys;
            Color clrButtonFore = Color.Black;
            if (((ITelephonyApplication)m_client).IsTypeB)
                clrButtonFore = Color.Black;
            tbButtons.ForeColor = clrButtonFore;

            // ImageSize is used as an index into ToolPrefs.ImageSizes, so it must be a valid index
            // into that array.
            LogUtil.Log("frmAssist.LayoutButtons:  ImageSize = {0}", ToolPrefs.ImageSizes[m_client.ImageSize]);
            // Metrics for each image size. Size 0 gives a 32-high strip, fixed 24x24 buttons,
            // 16-pixel images and images only. Size 1 gives a 51-high strip, 40x40 auto-sized
            // buttons, 24-pixel images and image plus text. Any other value gives a 59-high strip,
            // 51x51 buttons and 32-pixel images.
            switch (m_client.ImageSize)
            {
                case 0:
                    tbButtons.Height = 32;
                    tbHeight = 24;
                    tbWidth = 24;
                    bAutoSize = false;
                    tbButtons.ImageScalingSize = new Size(16, 16);
                    dispStyle = ToolStripItemDisplayStyle.Image;
                    break;
                case 1:
                    tbButtons.Height = 51;
                    tbHeight = 40;
                    tbWidth = 40;
                    bAutoSize = true;
                    tbButtons.ImageScalingSize = new Size(24, 24);
                    dispStyle = ToolStripItemDisplayStyle.ImageAndText;
                    break;
                default:
                    tbButtons.Height = 59;
                    tbButtons.ImageScalingSize = new Size(32, 32);
                    tbHeight = 51;
                    tbWidth = 51;
                    bAutoSize = true;
                    dispStyle = ToolStripItemDisplayStyle.ImageAndText;
                    break;
            }
            // One small font is created on each call and shared by every toolbar button.
            Font fntBtn = new Font(FontFamily.GenericSansSerif, 6.75f); // we're going to be cramped for space

            for (int i = 0; i < accnTable.Length; i++)
            {
                if (accnTable[i].Action != null && accnTable[i].Action is ToolStripButton)
                {
                    ToolStripButton tbCmd = (ToolStripButton)accnTable[i].Action;
                    // The comparison uses the PbxType enum's order. PBX types at or after iBusDual
                    // get a button background that AverageColor derives from the two gradient
                    // colours in the current settings.
                    if (m_client.CurrentPbx >= PbxType.iBusDual)
                        tbCmd.BackColor = AverageColor(m_client.CurSettings.GradientStart, m_client.CurSettings.GradientEnd);
                    // A disabled entry is hidden and also left off the toolbar by the Enabled
                    // check below.
                    tbCmd.Visible = accnTable[i].Enabled;
                    // With no key assigned the tooltip is only the description. Otherwise it is
                    // the key text, " - ", and then the description.
                    if (accnTable[i].Key == Keys.None)
                        tbCmd.ToolTipText = accnTable[i].Description;
                    else
                        tbCmd.ToolTipText = accnTable[i].ToKeyString() + " - " + accnTable[i].Description;
                    tbCmd.Height = tbHeight;
                    tbCmd.AutoSize = bAutoSize;
                    tbCmd.Width = tbWidth;
                    tbCmd.DisplayStyle = dispStyle;
                    tbCmd.Font = fntBtn;
                    tbCmd.ForeColor = clrButtonFore;
                    if (accnTable[i].Enabled)
                    {
                        // The headset button is added only when the client reports a headset, and
                        // the custom-window button only when custom windows are allowed.
                        if (tbCmd == tbHead)
                        {
                            if (m_client.HasHeadset)
                                tbButtons.Items.Add(tbCmd);
                        }
                        else if (tbCmd == tbCustomWindow)
                        {
                            if (m_client.AllowCustomWindow)
                                tbButtons.Items.Add(tbCmd);
                        }
                        else
                        {
                            tbButtons.Items.Add(tbCmd);
                        }
                    }
                }
            }

            // The switch button's image reflects whether the client is in CTI mode.
            if (m_client.CtiMode)
                btnSwitch.Image = bmpCti;
            else
                btnSwitch.Image = bmpSoft;
            // tbMore gets the same metrics as the other buttons and always goes last on the
            // toolbar.
            tbMore.Height = tbHeight;
            tbMore.AutoSize = bAutoSize;
            tbMore.Width = tbWidth;
            tbMore.DisplayStyle = dispStyle;
            tbMore.ForeColor = clrButtonFore;
            tbButtons.Items.Add(tbMore);

            SetHeadsetText();
            mnuDataConf.Visible = m_client.AllowDataConference;
            this.pnlButtons.Refresh();

            #region More drop-down items
            // ToolStripItemCollection has no sort, so the items are copied to an array, sorted
            // with a comparer built from tbButtons, and added back after Clear. The copy has to be
            // made before Clear empties the collection.
            ToolStripItem[] tbis = new ToolStripItem[tbMore.DropDownItems.Count];
            tbMore.DropDownItems.CopyTo(tbis, 0);
            Array.Sort(tbis, new MoreMenuItemComparer(tbButtons));
            tbMore.DropDownItems.Clear();
            tbMore.DropDownItems.AddRange(tbis);
            #endregion

            // The size-changed handler is called directly with null EventArgs to apply the new
            // sizes, so it must not use its EventArgs.
            frmAssist_SizeChanged(this, null);
        }

        /// <summary>
        /// Handles function keys before normal form key processing. Nothing is intercepted when
        /// there is no client or when the client's DestinationActive is true. Only the first table
        /// entry whose Key equals keyData and is enabled is acted on.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool bHandled = false;

            if (m_client != null && !((ITelephonyApplication)m_client).DestinationActive)
            {
                AcceleratorKey[] accnTable = m_client.FunctionKeys;

                for (int i = 0; i < accnTable.Length; i++)
                {
                    // keyData includes modifier flags, so an entry matches only when its Key
                    // carries the same combination, for example Keys.Control | Keys.H.
                    if (accnTable[i].Key == keyData && accnTable[i].Enabled)
                    {
                        // bHandled is set before the Action is checked. Once an entry matches, the
                        // key is consumed and not passed to the base form, even if no handler
                        // below runs.
                        bHandled = true;
                        if (accnTable[i].Action is ToolStripButton)
                        {
                            ToolStripButton tbCmd = (ToolStripButton)accnTable[i].Action;
                            EventArgs e = new EventArgs();
                            // A disabled toolbar button ends the search with the key still marked
                            // handled, so nothing happens.
                            if (!tbCmd.Enabled)
                                break;

                            // Most cases call the Click handler directly, with the toolbar button
                            // as sender. Hold entries bound by BindButtons point at btnMainHold
                            // rather than a ToolStripButton, so they reach the btnMainHold branch
                            // below instead of this switch.
                            switch (accnTable[i].Function)
                            {
                                case Accelerators.Answer:
                                    tbAnswer_Click(tbAnswer, e);
                                    break;
                                case Accelerators.AutoCB:
                                    tbAutoCB_Click(tbAutoCB, e);
                                    break;
                                case Accelerators.Autodial:
                                    tbAutoRedial_Click(tbAutoRedial, e);
                                    break;
                                case Accelerators.BargeIn:
									tbMusic_Click(tbMusic, e);
									break;
                                case Accelerators.Barge:
                                    tbBarge_Click(tbBarge, e);
                                    break;
                                case Accelerators.CallbackRequest:
                                    tbCBRequest_Click(tbCBRequest, e);
                                    break;
                                case Accelerators.BCNChat:
                                    tbChat_Click(tbChat, e);
                                    break;
                                case Accelerators.Conference:
                                    tbConf_Click(tbConf, e);
                                    break;
                                case Accelerators.CustomerMessage:
                                    tbCustMsg_Click(tbCustMsg, e);
                                    break;
                                case Accelerators.DoNotDisturb:
                                    tbDND_Click(tbDND, e);
                                    break;
                                case Accelerators.Drop:
                                    tbDrop_Click(tbDrop, e);
                                    break;
                                case Accelerators.Following:
                                    tbFwd_Click(tbFwd, e);
                                    break;
                                case Accelerators.BCNFTP:
                                    tbFtp_Click(tbFtp, e);
                                    break;
                                case Accelerators.GroupPickup:
                                    tbGrpPickup_Click(tbGrpPickup, e);
                                    break;
                                case Accelerators.OtherGroup:
                                    tbOtherGrp_Click(tbOtherGrp, e);
                                    break;
                                case Accelerators.SetHead:
                                    tbHead_Click(tbHead, e);
                                    break;
                                case Accelerators.Hold:
                                    tbHold_Click(tbHold, e);
                                    break;
                                case Accelerators.ListenAndRecord:
                                    tbLNR_Click(tbLNR, e);
                                    break;
                                case Accelerators.NightMode:
                                    btnNight_Click(btnNight, e);
                                    break;
                                case Accelerators.Note:
                                    tbNote_Click(tbNote, e);
                                    break;
                                case Accelerators.Page:
                                    tbPage_Click(tbPage, e);
                                    break;
                                case Accelerators.Park:
                                    tbPark_Click(tbPark, e);
                                    break;
                                case Accelerators.Pickup:
                                    tbPickup_Click(tbPickup, e);
                                    break;
                                case Accelerators.Record:
                                    tbRecord_Click(tbRecord, e);
                                    break;
                                case Accelerators.Redirect:
                                    btnRedirect_Click(btnRedirect, e);
                                    break;
                                case Accelerators.BCNShare:
                                    tbShare_Click(tbShare, e);
                                    break;
                                case Accelerators.Transfer:
                                    tbTransfer_Click(tbTransfer, e);
                                    break;
                                case Accelerators.Unpark:
                                    tbUnpark_Click(tbUnpark, e);
                                    break;
                                case Accelerators.BCNVideo:
                                    tbVideo_Click(tbVideo, e);
                                    break;
                                case Accelerators.VoiceMail:
                                    btnVoiceMail_Click(btnVoiceMail, e);
                                    break;
                                case Accelerators.VoiceOverSplit:
                                    tbVOSplit_Click(tbVOSplit, e);
                                    break;
                                case Accelerators.BCNWhiteboard:
                                    tbWhiteboard_Click(tbWhiteboard, e);
                                    break;
                                case Accelerators.SwitchClient:
                                    btnSwitch_Click(btnSwitch, e);
                                    break;
                                case Accelerators.ClientPopup:
                                    tbPhoneImage_Click(tbPhoneImage, e);
                                    break;
                                case Accelerators.CustomWindow:
                                    tbCustomWindow_Click(tbCustomWindow, e);
                                    break;
                                case Accelerators.ChatIM:
                                    // These two use PerformClick, which raises the item's Click
                                    // event the same way a mouse click does.
                                    tbIM.PerformClick();
                                    break;
                                case Accelerators.XLMeeting:
                                    tbXLMeeting.PerformClick();
                                    break;
                                case Accelerators.DataConference:
                                    if (tbDataConf.Enabled)
                                        tbDataConf_Click(tbDataConf, e);
                                    break;
                            }
                        }
                        else if (accnTable[i].Action == btnMainHold)
                            btnMainHold_Click(btnMainHold, null);
                        else if (accnTable[i].Action == btnDial)
                            btnDial_Click(btnDial, null);
                        break;
                    }
                }
            }
            // Keys that match no enabled entry go to the base Form, so standard keyboard handling
            // still works.
            if (!bHandled)
                bHandled = base.ProcessCmdKey(ref msg, keyData);

            return bHandled;
        }
        #endregion
    }
}
