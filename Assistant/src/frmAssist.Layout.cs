/*
 * Drives the docked assistant bar: it shows the voice-message indicator, records session unlocks,
 * docks or floats the toolbar as the form is shown or hidden, binds the client's function keys to
 * toolbar buttons, sizes the RTC and presence images, and positions every control for a horizontal
 * or vertical dock. Voice-message events can arrive on a non-UI thread, so they are re-posted with
 * BeginInvoke before lblVM is touched. lblVM's back color then serves as the state that the mouse
 * handler reads. Setting Client attaches the form to the client and runs BindButtons, so m_client
 * must be assigned before ChangeLayout, SetupRtcImage or the menu handlers run. ChangeLayout calls
 * SetupRtcImage in its horizontal branch and LayoutButtons in every case, and both it and
 * SetupRtcImage finish by resizing btnAcd to the presence image size.
 */
namespace Assistant
{
    using Constants;
    using CtiClientCommon;
    using TorvoTix.QuickMessage;
    using ElriNia;
    using ShellLib;
    using static TorvoTix.Controls.PopupNotify;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using UtilityLibrary.Combos;

    public partial class frmAssist : Form
    {
        #region VoiceMessageHandling

        /// <summary>
        /// Clears the active-message indicator. Off the UI thread the method re-posts itself with
        /// BeginInvoke and returns at once, so the label is changed only on the UI thread and the
        /// caller does not wait. WhiteSmoke is no longer equal to ActiveVmColor, so lblVM_MouseUp
        /// stops offering the voice-message action menu until the next VmHandler_VmMessageBegin.
        /// </summary>
        private void VmHandler_VmMessageEnd()
        {
            try
            {
                if (InvokeRequired)
                {
                    this.BeginInvoke(new VoidEventHandler(VmHandler_VmMessageEnd));
                    return;
                }
                lblVM.BackColor = Color.WhiteSmoke;
                toolTip1.SetToolTip(lblVM, string.Empty);
            }
            catch (Exception ex)
            {
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.VmHandler_VmMessageEnd: " + ex.Message);
            }
        }

        /// <summary>
        /// Marks a message as active: the label takes ActiveVmColor and its tooltip shows
        /// callerInfo. When marshalled, callerInfo is passed in an object array as the single
        /// argument of the VmStringEvent delegate, so the re-posted call receives the same text.
        /// </summary>
        private void VmHandler_VmMessageBegin(string callerInfo)
        {
            try
            {
                if (InvokeRequired)
                {
                    this.BeginInvoke(new ElriNia.VmStringEvent(VmHandler_VmMessageBegin), new object[] { callerInfo });
                    return;
                }
                this.lblVM.BackColor = this.ActiveVmColor;
                this.toolTip1.SetToolTip(lblVM, callerInfo);
            }
            catch (Exception ex)
            {
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.VmHandler_VmMessageBegin: " + ex.Message);
            }
        }

        /// <summary>
        /// A right click opens cmVmActions only while the label shows ActiveVmColor, so the back
        /// color acts as the "message in progress" flag. Any other button opens the voicemail
        /// messages through the menu's own click handler, but only while that menu item is enabled.
        /// </summary>
        private void lblVM_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    if (lblVM.BackColor == this.ActiveVmColor)
                    {
                        // e.Location is relative to lblVM. Offsetting it by the label's position
                        // gives form client coordinates, which PointToScreen turns into screen
                        // coordinates. Example: a click at (5,3) on a label placed at (120,10)
                        // becomes (125,13) in the form.
                        Point pt = e.Location;
                        pt.Offset(lblVM.Bounds.Location);
                        cmVmActions.Show(this.PointToScreen(pt));
                    }
                }
                else if (mnuVoicemailMessages.Enabled)
                {
                    mnuVoicemailMessages_Click(mnuVoicemailMessages, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.lblVM: " + ex.Message);
            }
        }

        /// <summary>
        /// Transfer needs a target number, so its item is enabled only when cbNumber holds text.
        /// This is checked each time the menu opens, so it follows the current text.
        /// </summary>
        private void cmVmActions_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                mnuVmTransfer.Enabled = (cbNumber.Text.Length > 0);
            }
            catch (Exception ex)
            {
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.cmVmActions_Opening: " + ex.Message);
            }
        }

        /// <summary>
        /// This and the following menu handlers each forward one action to m_client.VmHandler.
        /// Exceptions are logged and not rethrown, so a failed action leaves the form running.
        /// </summary>
        private void mnuVmMonitor_Click(object sender, EventArgs e)
        {
            try
            {
                m_client.VmHandler.DoMonitor();
            }
            catch (Exception ex)
            {
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.mnuVmMonitor_Click: " + ex.Message);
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
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.mnuVmHold_Click: " + ex.Message);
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
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.mnuVmSayWho_Click: " + ex.Message);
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
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.mnuVmTakeCall_Click: " + ex.Message);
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
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.mnuVmTakeMessage_Click: " + ex.Message);
            }
        }

        private void mnuVmTransfer_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes cbNumber.Text exactly as typed. The Opening handler disables this item
                // when the text is empty, but this method does not check the text itself.
                m_client.VmHandler.DoTransfer(cbNumber.Text);
            }
            catch (Exception ex)
            {
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.mnuVmTransfer_Click: " + ex.Message);
            }
        }

        #endregion

        #region Session Locking

        /// <summary>
        /// Only SessionUnlock sets m_unlocked. Lock and every other reason leave it unchanged, and
        /// nothing in this method sets it back to false.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, Microsoft.Win32.SessionSwitchEventArgs e)
        {
            try
            {
                if (e.Reason == Microsoft.Win32.SessionSwitchReason.SessionUnlock)
                    m_unlocked = true;
            }
            catch (Exception ex)
            {
                m_client.Log("frmAssist.SystemEvents_SessionSwitch: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Does nothing while bInitial is true. On show, it restores the client's configured edge
        /// and starts actHook. On hide, it switches the toolbar to Float and stops the hook. Edge
        /// is compared before it is assigned, so the setter runs only when the value actually
        /// changes.
        /// </summary>
        private void frmAssist_VisibleChanged(object sender, EventArgs e)
        {
            if (bInitial)
                return;
            if (this.Visible)
            {
                if (toolbar.Edge != m_client.Edge)
                    toolbar.Edge = m_client.Edge;
                if (actHook != null)
                    actHook.Start(true, false);
            }
            else
            {
                if (toolbar.Edge != AppBarEdges.Float)
                    toolbar.Edge = AppBarEdges.Float;
                if (actHook != null)
                    actHook.Stop(true, true, false);
            }
        }

        public ICtiClient Client
        {
            get
            {
                return m_client;
            }
            set
            {
                // Each assignment registers this form as the client's MainForm and rebinds every
                // function key, so assigning a new client also refreshes the button bindings.
                m_client = value;
                m_client.MainForm = this;
                BindButtons();
            }
        }

        public ToolStripSplitButton PresenceButton
        {
            get { return btnPresence; }
        }

        private void QMsgHandling(bool init)
        {
            // If the client has no quick-message processor, the method logs and returns without
            // subscribing anything. The handlers are kept in fields so the same delegate instances
            // stay available after subscription. Each call subscribes a new pair, and nothing here
            // removes an earlier pair.
            QMsg = m_client.QuickMessageProcessing;
            if (this.QMsg == null)
            {
                TorvoTix.UdpEvent.LogUtil.Log("QuickMessage Client not active!");
                return;
            }

            MsgReceiveHandler = new MessageReceivedEvent(m_QMsgClient_MsgReceived);
            MsgReplyHandler = new MessageReplyEvent(m_QMsgClient_ReplyReceived);
            QMsg.MessageListener.MsgReceived += MsgReceiveHandler;
            QMsg.MessageListener.ReplyReceived += MsgReplyHandler;
        }

        /// <summary>
        /// Maps each configured function key to the toolbar control it triggers. Three functions
        /// (AutoCallback, AutoRedial, CallbackRequest) are bound only when their bit is set in
        /// SupportedFeatures. Five (CustomMessage, Pickup, VoiceOver, GroupPickup,
        /// GroupPickupOther) are bound only when CurrentLicense is not None. Unknown functions are
        /// logged and keep a null Action. The three flags record whether a feature-gated key was
        /// bound, and at the end they drive the visibility of the matching menu items and buttons.
        /// </summary>
        private void BindButtons()
        {
            AcceleratorKey[] aKeys = m_client.FunctionKeys;
            bool bCB = false;
            bool bAutoCB = false;
            bool bAutoRedial = false;

            var sf = m_client.SupportedFeatures;

            for (int i = 0; i < aKeys.Length; i++)
            {
                // reset in case it's been done before.
                aKeys[i].Locked = false;
                aKeys[i].Action = null;
                // Example: if SupportedFeatures lacks the AutoRedial bit, an AutoRedial key keeps
                // a null Action and bAutoRedial stays false, so both tbAutoRedial and
                // mnuAutoRedial are hidden below.
                switch (aKeys[i].Function)
                {
                    case Accelerators.Answer:
                        aKeys[i].Action = tbAnswer;
                        break;
                    case Accelerators.AutoCallback:
                        if ((sf & ElriNia.TelephonyFeatures.AutoCallback) != 0)
                        {
                            aKeys[i].Action = tbAutoCB;
                            bAutoCB = true;
                        }
                        break;
                    case Accelerators.AutoRedial:
                        if ((sf & ElriNia.TelephonyFeatures.AutoRedial) != 0)
                        {
                            aKeys[i].Action = tbAutoRedial;
                            bAutoRedial = true;
                        }
                        break;
                    case Accelerators.BackgroundMusic:
                        aKeys[i].Action = tbMusic;
                        break;
                    case Accelerators.Barge:
                        aKeys[i].Action = tbBarge;
                        break;
                    case Accelerators.CallbackRequest:
                        if ((sf & ElriNia.TelephonyFeatures.CallbackRequest) != 0)
                        {
                            aKeys[i].Action = tbCBRequest;
                            bCB = true;
                        }
                        break;
                    case Accelerators.Conference:
                        aKeys[i].Action = tbConf;
                        break;
                    case Accelerators.CustomMessage:
                        if (m_client.CurrentLicense != LicenseMode.None)
                            aKeys[i].Action = tbCustMsg;
                        break;
                    case Accelerators.Dial:
                        // Dial and Hold are the only functions whose keys are marked Locked.
                        aKeys[i].Action = btnDial;
                        aKeys[i].Locked = true;
                        break;
                    case Accelerators.DND:
                        aKeys[i].Action = tbDND;
                        break;
                    case Accelerators.Drop:
                        aKeys[i].Action = tbDrop;
                        break;
                    case Accelerators.Forward:
                        aKeys[i].Action = tbFwd;
                        break;
                    case Accelerators.Hold:
                        aKeys[i].Action = btnMainHold;
                        aKeys[i].Locked = true;
                        break;
                    case Accelerators.IM:
                        aKeys[i].Action = tbIM;
                        break;
                    case Accelerators.Night:
                        aKeys[i].Action = btnNight;
                        break;
                    case Accelerators.Page:
                        aKeys[i].Action = tbPage;
                        break;
                    case Accelerators.Park:
                        aKeys[i].Action = tbPark;
                        break;
                    case Accelerators.Pickup:
                        if (m_client.CurrentLicense != LicenseMode.None)
                            aKeys[i].Action = tbPickup;
                        break;
                    case Accelerators.Record:
                        aKeys[i].Action = tbRecord;
                        break;
                    case Accelerators.Transfer:
                        aKeys[i].Action = tbTransfer;
                        break;
                    case Accelerators.Unpark:
                        aKeys[i].Action = tbUnpark;
                        break;
                    case Accelerators.VoiceOver:
                        if (m_client.CurrentLicense != LicenseMode.None)
                            aKeys[i].Action = tbVOSplit;
                        break;
                    case Accelerators.VoiceAnnounce:
                        aKeys[i].Action = btnVAnnounce;
                        break;
                    case Accelerators.LastNumberRedial:
                        aKeys[i].Action = tbLNR;
                        break;
                    case Accelerators.GroupPickup:
                        if (m_client.CurrentLicense != LicenseMode.None)
                            aKeys[i].Action = tbGrpPickup;
                        break;
                    case Accelerators.GroupPickupOther:
                        if (m_client.CurrentLicense != LicenseMode.None)
                            aKeys[i].Action = tbOtherGrp;
                        break;
                    case Accelerators.Note:
                        aKeys[i].Action = tbNote;
                        break;
                    case Accelerators.Redirect:
                        aKeys[i].Action = btnRedirect;
                        break;
                    case Accelerators.VoiceMail:
                        aKeys[i].Action = btnVoiceMail;
                        break;
                    case Accelerators.Chat:
                        aKeys[i].Action = tbChat;
                        break;
                    case Accelerators.FTP:
                        aKeys[i].Action = tbFtp;
                        break;
                    case Accelerators.Sharing:
                        aKeys[i].Action = tbShare;
                        break;
                    case Accelerators.Video:
                        aKeys[i].Action = tbVideo;
                        break;
                    case Accelerators.Whiteboard:
                        aKeys[i].Action = tbWhiteboard;
                        break;
                    case Accelerators.SwitchLogin:
                        aKeys[i].Action = btnSwitch;
                        break;
                    case Accelerators.PhoneImage:
                        aKeys[i].Action = tbPhoneImage;
                        break;
                    case Accelerators.Headset:
                        aKeys[i].Action = tbHead;
                        break;
                    case Accelerators.CustomWindow:
                        aKeys[i].Action = tbCustomWindow;
                        break;
                    case Accelerators.XLMeeting:
                        aKeys[i].Action = tbXLMeeting;
                        // The XLMeeting button receives its link in Tag and is enabled only here,
                        // that is, only when some key carries this function.
                        tbXLMeeting.Tag = m_client.XLMeetingLink;
                        tbXLMeeting.Enabled = true;
                        break;
                    case Accelerators.DataConference:
                        aKeys[i].Action = tbDataConf;
                        break;
                    default:
                        TorvoTix.UdpEvent.LogUtil.Log("frmConsole.BindButtons:  Ignore {0}", aKeys[i].Function);
                        break;
                }
            }

            // Visibility depends on a key having been bound, not on feature support alone. A
            // supported feature that no function key maps to stays hidden.
            mnuCBReq.Visible = bCB;
            mnuAutoCB.Visible = bAutoCB;
            mnuAutoRedial.Visible = bAutoRedial;
            tbCBRequest.Visible = bCB;
            tbAutoRedial.Visible = bAutoRedial;
            tbAutoCB.Visible = bAutoCB;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void mnuLamps_Click(object sender, EventArgs e)
        {
            m_client.ShowBusyLamps();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            btnExit_Click(sender, e);
        }

        /// <summary>
        /// Unsubscribes from SessionSwitch only when the OS version is above 5.0 (major above 5, or
        /// minor above 0). So 5.1 qualifies and 5.0 does not. A new delegate instance can remove
        /// the handler because delegate equality compares the target and method. Any exception is
        /// swallowed so closing continues.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if ((Environment.OSVersion.Version.Major > 5) || (Environment.OSVersion.Version.Minor > 0))
            {
                try
                {
                    Microsoft.Win32.SystemEvents.SessionSwitch -= new Microsoft.Win32.SessionSwitchEventHandler(SystemEvents_SessionSwitch);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Chooses the RTC session bitmap, the picRtc box size (bitmap size plus 2 px) and the
        /// size-specific toolbar and presence images from ImageSize: 0 is small (16 px), 1 is
        /// medium (24 px), and any other value is large (32 px). The IsTypeB branch sets both the
        /// phone and custom window images to one resource. The other branch uses a custom window
        /// image per size. The presence image is replaced only when presence is ready and the
        /// status index is within the image list.
        /// </summary>
        internal void SetupRtcImage()
        {
            try
            {
                if (m_client.IsTypeB)
                {
                    switch (m_client.ImageSize)
                    {
                        case 0:
                            bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_16);
                            picRtc.Height = 18;
                            picRtc.Width = 18;
                            tbPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
                            tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;
                            // The status is cast to int and used as an index. If it is not below
                            // the list's Count, btnPresence keeps whatever image it already had.
                            if (m_client.PresenceReady && (int)m_client.PresenceClient.CurrentUser.PresenceStatus < m_client.PresenceClient.StateImagesSmall.Images.Count)
                                btnPresence.Image = m_client.PresenceClient.StateImagesSmall.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                            break;
                        case 1:
                            bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
                            picRtc.Height = 26;
                            picRtc.Width = 26;
                            tbPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
                            tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;
                            if (m_client.PresenceReady && (int)m_client.PresenceClient.CurrentUser.PresenceStatus < m_client.PresenceClient.StateImagesMedium.Images.Count)
                                btnPresence.Image = m_client.PresenceClient.StateImagesMedium.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                            break;
                        default:
                            bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_32);
                            picRtc.Height = 34;
                            picRtc.Width = 34;
                            tbPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
                            tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;
                            if (m_client.PresenceReady && (int)m_client.PresenceClient.CurrentUser.PresenceStatus < m_client.PresenceClient.StateImagesLarge.Images.Count)
                                btnPresence.Image = m_client.PresenceClient.StateImagesLarge.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                            break;
                    }
                }
                else
                {
                    switch (m_client.ImageSize)
                    {
                        case 0:
                            bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_16);
                            picRtc.Height = 18;
                            picRtc.Width = 18;
                            tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowBSSD16px;
                            if (m_client.PresenceReady)
                            {
                                int pIndex = (int)m_client.PresenceClient.CurrentUser.PresenceStatus;
                                if (pIndex < m_client.PresenceClient.StateImagesSmall.Images.Count)
                                    btnPresence.Image = m_client.PresenceClient.StateImagesSmall.Images[pIndex];
                            }
                            break;
                        case 1:
                            bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
                            picRtc.Height = 26;
                            picRtc.Width = 26;
                            tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowBSSD24px;
                            if (m_client.PresenceReady)
                            {
                                int pIndex = (int)m_client.PresenceClient.CurrentUser.PresenceStatus;
                                if (pIndex < m_client.PresenceClient.StateImagesMedium.Images.Count)
                                    btnPresence.Image = m_client.PresenceClient.StateImagesMedium.Images[pIndex];
                            }
                            break;
                        default:
                            // For the large size outside IsTypeB, the 24 px resource is scaled to
                            // 32x32 instead of loading the 32 px resource.
                            bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24, new Size(32, 32));
                            picRtc.Height = 34;
                            picRtc.Width = 34;
                            tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowBSSD;
                            if (m_client.PresenceReady)
                            {
                                int pIndex = (int)m_client.PresenceClient.CurrentUser.PresenceStatus;
                                if (pIndex < m_client.PresenceClient.StateImagesLarge.Images.Count)
                                    btnPresence.Image = m_client.PresenceClient.StateImagesLarge.Images[pIndex];
                            }
                            break;
                    }
                }
                // IsJapan replaces the bitmap chosen above with px24_018, scaled to the box size
                // minus 2. This depends on picRtc's size having already been set, for example 34
                // gives 32x32.
                if (m_client.IsJapan)
                    bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.px24_018,
                        new Size(picRtc.Width - 2, picRtc.Height - 2));

                picRtc.Image = bmpRtcA;
                // m_acdSize takes the presence image size, and btnAcd's image is redrawn at that
                // size so both buttons in pnlPresence match. Example: a 16x16 presence image turns
                // btnAcd's image into a new 16x16 bitmap built from its current one.
                if (btnPresence.Image != null)
                {
                    m_acdSize = btnPresence.Image.Size;
                    if (btnAcd.Image != null)
                        btnAcd.Image = new Bitmap(btnAcd.Image, m_acdSize);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so any assignments made before the failure stay in
                // place.
                TorvoTix.UdpEvent.LogUtil.Log("frmAssist.SetupRtcImage Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Positions the controls for the current m_edge. If the form is visible, it is hidden and
        /// layout is suspended while controls move, then both are restored afterwards. Top and
        /// Bottom lay controls out left to right with a fixed height of 54. Left and Right stack
        /// them top to bottom and set the form width. Any other edge skips both branches and only
        /// runs LayoutButtons and the final checks.
        /// </summary>
        protected internal void ChangeLayout()
        {
            bool bOldVis = this.Visible;
            if (bOldVis)
            {
                this.Visible = false;
                this.SuspendLayout();
            }
            int left = 0;   // horizontal position accumulator - 'left'.
            int top = 0;    // vertical position accumulator - 'top'.
            int iconIdx = 0;
            // Records where btnMainHold is expected to end up. The check after layout compares
            // against this value.
            int btnFileLeft = btnMainHold.Left;
            if (m_edge == AppBarEdges.Top || m_edge == AppBarEdges.Bottom)
            {
                // The horizontal row starts just right of lblName. btnCM sits at the top and
                // picRtc at the bottom of the same column. SetupRtcImage must run before
                // picRtc.Top is computed because it sets picRtc.Height. Example: with Height 54
                // and a 26 px box, the top is 54 - 27 = 27.
                left = lblName.Left + lblName.Width;
                btnCM.Left = left;
                btnCM.Top = 1;
                picRtc.Left = left;
                SetupRtcImage();
                this.Height = 54;
                picRtc.Top = this.Height - (picRtc.Height + 1);
                // The btnCM/picRtc column takes 38 px before cbNumber starts.
                left += 38;
                cbNumber.Left = left;
                cbNumber.Top = 4;
                tbCalls.Left = left;
                tbCalls.Top = cbNumber.Top + cbNumber.Height;
                tbCalls.Height = 28;
                tbCalls.Width = 190;
                left += cbNumber.Width;
                left += 4;
                btnDial.Left = left;
                btnDial.Top = 4;
                left += btnDial.Width;
                left += 4;
                // cbtDir gets dockTopRightLeft false on the bottom edge and true on the top edge.
                if (m_edge == AppBarEdges.Bottom)
                    cbtDir.dockTopRightLeft = false;
                else
                    cbtDir.dockTopRightLeft = true;
                cbtDir.Left = left;
                cbtDir.Top = 4;
                picEncrypt.Left = left;
                picEncrypt.Top = cbtDir.Top + cbtDir.Height + 1;
                left += cbtDir.Width;
                left += 14;
                btnFile.Left = left;
                // btnFile and btnMainHold share one column and split the height. With Height 54,
                // each is 54/2 - 6 = 21 px high, so btnFile spans 2..23 and btnMainHold 25..46.
                btnFile.Height = (this.Height / 2) - 6;
                btnFile.Top = 2;
                btnMainHold.Height = btnFile.Height;
                btnMainHold.Left = left;
                btnMainHold.Top = btnFile.Bottom + 2;
                if (btnMainHold.Top < btnFile.Bottom)
                    btnMainHold.Top = btnFile.Bottom + 1;
                btnFileLeft = btnMainHold.Left;
                left += btnFile.Width;
                left += 14;
                // If PresenceClient is still null after creation, the failure is logged and the
                // following block is skipped, so the presence panel and the agent and queue
                // monitor menus are hidden.
                if (m_client.PresenceAllowed)
                {
                    m_client.CreatePresenceClient();
                    if (m_client.PresenceClient == null)
                        m_client.Log("frmAssist.ChangeLayout: Unable to create PresenceClient");
                }

                if (m_client.PresenceAllowed && m_client.PresenceClient != null)
                {
                    pnlPresence.Left = left;
                    pnlPresence.Top = 2;
                    pnlPresence.Height = this.Height - 4;
                    int pIndex = (int)m_client.PresenceClient.CurrentUser.PresenceStatus;
                    // For IconSize 0, the button height becomes the image height plus 5, and the
                    // panel shrinks to match and centers vertically. Example: a 16 px image gives
                    // 21 px, with top (54 - 21)/2 = 16. Medium and large keep the panel at Height
                    // - 4 = 50.
                    switch (m_client.PresenceClient.IconSize)
                    {
                        case 0:
                            if (pIndex < m_client.PresenceClient.StateImagesSmall.Images.Count)
                                btnPresence.Image = m_client.PresenceClient.StateImagesSmall.Images[pIndex];
                            btnPresence.Height = btnPresence.Image.Height + 5;
                            pnlPresence.Height = btnPresence.Height;
                            pnlPresence.Top = (Height - pnlPresence.Height) / 2;
                            break;
                        case 1:
                            if (pIndex < m_client.PresenceClient.StateImagesMedium.Images.Count)
                                btnPresence.Image = m_client.PresenceClient.StateImagesMedium.Images[pIndex];
                            break;
                        default:
                            if (pIndex < m_client.PresenceClient.StateImagesLarge.Images.Count)
                                btnPresence.Image = m_client.PresenceClient.StateImagesLarge.Images[pIndex];
                            break;
                    }
                    // The button width is the image width plus the drop-down arrow plus 5 px. When
                    // an ACD connection is enabled, the panel widens by btnAcd's width and another
                    // 5 px, and btnAcd is shown.
                    btnPresence.Width = btnPresence.Image.Width + btnPresence.DropDownButtonWidth + 5;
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
                    left += pnlPresence.Width;
                    left += 14;
                    // Agent and queue monitor menus are shown only together with the presence
                    // panel.
                    mnuAgentMon.Visible = true;
                    mnuQueueMon.Visible = true;
                }
                else
                {
                    pnlPresence.Visible = false;
                    mnuAgentMon.Visible = false;
                    mnuQueueMon.Visible = false;
                }
                pnlButtons.Left = left;
                pnlButtons.Top = 0;
                pnlButtons.Dock = DockStyle.None;
                pnlButtons.Height = Height - pnlButtons.Top;
                int visibleCount = 0;
                int actualWidth = this.Width;
                for (int i = 0; i < tbButtons.Items.Count; i++)
                {
                    if (tbButtons.Items[i].Visible)
                        visibleCount++;
                }
                // The undocked button panel takes the rest of the form width, less 24 px. Example:
                // width 1280 and left 600 give 656.
                pnlButtons.Width = actualWidth - left - 24;
                // btnExit is brought to front so it is drawn above pnlButtons where they overlap.
                btnExit.BringToFront();
                btnExit.Visible = true;
            }
            else if (m_edge == AppBarEdges.Left || m_edge == AppBarEdges.Right)
            {
                // setup left/right viewing area
                lblName.ImageList = ilTopLeftVertical;
                lblName.ImageIndex = iconIdx;
                lblName.Size = ilTopLeftVertical.ImageSize;
                top += lblName.Height;
                top += 4;
                cbNumber.Left = 4;
                cbNumber.Top = top;
                top += cbNumber.Height;
                tbCalls.Left = 4;
                tbCalls.Top = top;
                tbCalls.Height = 50;
                tbCalls.Width = lblName.Width - 10;
                top += tbCalls.Height;
                top += 4;
                btnDial.Left = 4;
                btnDial.Top = top;
                // btnCM sits on the same row as btnDial, 3 px to its right.
                Point p = new Point(btnDial.Left + btnDial.Width + 3, top);
                btnCM.Location = p;
                top += btnDial.Height;
                top += 4;
                cbtDir.Left = 4;
                cbtDir.Top = top;
                top += cbtDir.Height;
                top += 4;
                btnFile.Left = 4;
                btnFile.Top = top;
                // btnMainHold sits to the right of btnFile (btnFile starts at 4, so the gap is 4
                // px), one pixel higher.
                btnMainHold.Left = btnFile.Width + 8;
                btnMainHold.Top = top - 1;
                btnFileLeft = btnMainHold.Left;
                top += btnFile.Height;
                top += 4;
                if (m_client.PresenceAllowed)
                {
                    m_client.CreatePresenceClient();
                    // The presence panel has a fixed height of 60. Its width follows the same rule
                    // as in the horizontal branch.
                    pnlPresence.Left = 4;
                    pnlPresence.Top = top;
                    pnlPresence.Height = 60;
                    btnPresence.Width = btnPresence.Image.Width + btnPresence.DropDownButtonWidth + 5;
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
                    top += pnlPresence.Height;
                    top += 4;
                }
                else
                {
                    pnlPresence.Visible = false;
                }
                pnlButtons.Left = 0;
                pnlButtons.Top = top;
                pnlButtons.Width = cbtDir.Width + 8;
                // Buttons wrap into rows of tbButtons.Width / 24. rows is visible / per-row + 1,
                // so an exact multiple still adds a row. Example: 10 available buttons in 96 px
                // gives 4 per row, 10/4 + 1 = 3 rows, 72 px. Eight buttons also give 3 rows.
                int visibleCount = 0;
                btnExit.BringToFront();
                for (int i = 0; i < tbButtons.Items.Count; i++)
                {
                    if (tbButtons.Items[i].Available)
                        visibleCount++;
                }
                int rows = (visibleCount / (tbButtons.Width / 24)) + 1;
                pnlButtons.Height = 24 * rows;
                // The form width equals the button panel width, cbtDir's width plus 8.
                Width = cbtDir.Width + 8;
                btnExit.Visible = true;
            }

            // LayoutButtons runs for every edge, after the containers above have been sized.
            LayoutButtons();

            if (bOldVis)
            {
                this.Visible = true;
                this.ResumeLayout();
            }

            // If btnMainHold ended somewhere other than the recorded position, the values are
            // logged and btnMainHold is moved to btnFile.Left.
            if (btnMainHold.Left != btnFileLeft)
            {
                TorvoTix.UdpEvent.LogUtil.Log("btnMainHold.Left = {0}.  Instead of {1} with btnFile.Left = {2}",
                    btnMainHold.Left, btnFileLeft, btnFile.Left);
                btnMainHold.Left = btnFile.Left;
            }
            TorvoTix.UdpEvent.LogUtil.Log("btnMainHold.Location = {0}", btnMainHold.Location);

            // Repeats the btnAcd resize from SetupRtcImage, because the presence branch above may
            // have assigned a different presence image.
            if (btnPresence.Image != null)
            {
                m_acdSize = btnPresence.Image.Size;
                if (btnAcd.Image != null)
                    btnAcd.Image = new Bitmap(btnAcd.Image, m_acdSize);
            }

        }
    }
}
