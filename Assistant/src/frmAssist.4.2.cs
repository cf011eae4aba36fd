/*
 * Sets up this form's directory, dial-list and event wiring, tears that wiring down on shutdown,
 * and keeps the toolbar, menus and dial button in step with the telephony feature mask. Initialize
 * subscribes to the three directory listeners and the directory tree's events, loads the directory
 * and the recently dialed numbers, sets m_initComplete and then calls EnableButtons with the
 * client's current mask. EnableButtons runs on the UI thread: it enables each toolbar button from
 * one mask bit, or disables them all while a destination is active, and copies that state to the
 * matching menu items. It then refreshes the recording, encryption and ACD indicators and points
 * each menu item's Tag at its toolbar button. Finally it enables the More dropdown only when some
 * enabled button is hidden. Shutdown unhooks handlers, stops the hook and clipboard viewer and
 * closes the dialpad, logging any exception instead of raising it.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;

using ElriNia;
using CtiClientCommon;
using TorvoTix;
using TorvoTix.Common;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;

using ShellLib;
using UtilityLibrary;
using UtilityLibrary.Combos;
using Directories;
using Constants;
using OSDependencies;

namespace Assistant
{
    public partial class frmAssist : System.Windows.Forms.Form
    {
        #region Constructor and Dispose
        /// <summary>
        /// Returns true on every path that reaches the end, so an exception from any step
        /// propagates to the caller. The listeners and tree handlers are attached before
        /// LoadDirList runs, and EnableButtons is called last, once the directory and the dial list
        /// are filled.
        /// </summary>
        public virtual bool Initialize(object state)
        {
            // The comparison relies on the ordering of the PbxType enum: every type at or after
            // Generic gets the averaged gradient background. That colour is copied to the toolbar,
            // kept in _backColor and given to the dial button, and the links and compact menus are
            // hidden.
            if (m_client.CurrentPbx >= Constants.PbxType.Generic)
            {
                this.BackColor = AverageColor(m_client.CurSettings.GradientStart,
                    m_client.CurSettings.GradientEnd);
                tbButtons.BackColor = this.BackColor;
                _backColor = this.BackColor;
                btnDial.BackColor = _backColor;
                mnuLinks.Visible = false;
                mnuCompact.Visible = false;
            }
            // All three listeners share the same removed and changed handlers, and only the added
            // handler differs per source.
            m_client.CompanyListener.EntryAdded += new EntryChangedEvent(CompanyListener_EntryAdded);
            m_client.CompanyListener.EntryRemoved += new EntryChangedEvent(Listener_EntryRemoved);
            m_client.CompanyListener.EntryChanged += new EntryChangedEvent(Listener_EntryChanged);

            m_client.ContactsListener.EntryAdded += new EntryChangedEvent(ContactsListener_EntryAdded);
            m_client.ContactsListener.EntryRemoved += new EntryChangedEvent(Listener_EntryRemoved);
            m_client.ContactsListener.EntryChanged += new EntryChangedEvent(Listener_EntryChanged);

            m_client.PrivateListener.EntryAdded += new EntryChangedEvent(PrivateListener_EntryAdded);
            m_client.PrivateListener.EntryRemoved += new EntryChangedEvent(Listener_EntryRemoved);
            m_client.PrivateListener.EntryChanged += new EntryChangedEvent(Listener_EntryChanged);

            // These handlers attach to the inner tree of the combo, not to the combo itself, so
            // mouse, key and selection events inside the dropped list reach this form.
            cbtDir.TreeDropDown.MouseDown +=new System.Windows.Forms.MouseEventHandler(Directory_MouseDown);
            cbtDir.TreeDropDown.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(TreeDropDown_AfterSelect);
            cbtDir.TreeDropDown.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(TreeDropDown_BeforeSelect);
            cbtDir.TreeDropDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TreeDropDown_KeyPress);
            cbtDir.TreeDropDown.DoubleClick += new EventHandler(TreeDropDown_DoubleClick);
            cbtDir.TreeDropDown.Click += new EventHandler(TreeDropDown_Click);
            cbtDir.TreeDropDown.LostFocus += new EventHandler(TreeDropDown_LostFocus);

            // The drop-down tree copies the combo's back colour as it is at this point, so a later
            // change to cbtDir.BackColor is not carried over.
            cbtDir.TreeDropDown.BackColor = cbtDir.BackColor;

            // Both the combo and its tree share cmDirPop, so cmDirPop_Popup runs whichever of the
            // two opened the menu.
            cbtDir.ContextMenuStrip = cmDirPop;
            cbtDir.TreeDropDown.ContextMenuStrip = cmDirPop;
            cmDirPop.Opened += new EventHandler(cmDirPop_Popup);
            m_client.Log("Opening Directory");
            LoadDirList();
            // Dialed numbers are added in the order the client holds them. The first entry is
            // selected, and an empty list leaves the box with no selection.
            System.Collections.Specialized.StringCollection list = m_client.MRUDialed;
            for (int i= 0; i < list.Count; i++)
            {
                this.cbNumber.Items.Add(list[i]);
            }
            if (this.cbNumber.Items.Count > 0)
            {
                this.cbNumber.SelectedIndex = 0;
            }
            m_client.Log("Opening Call Log");
            RecreateBalloon();
            bool first = m_client.IsJapan;
            // The flag is raised before the first EnableButtons call below.
            m_initComplete = true;
            EnableButtons(m_client.CurrentMask);
            return true;
        }

        /// <summary>
        /// All steps share one try block, so the first exception skips every remaining step and is
        /// only written to the log.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                // Removing with a newly created delegate works because delegates compare equal
                // when target and method match. The presence handler is detached only when
                // VmHandler exists.
                if (m_client.VmHandler != null)
                {
                    m_client.VmHandler.CloseForm();
                    m_client.VmHandler.VmMessageBegin -= new VmStringEvent(VmHandler_VmMessageBegin);
                    m_client.VmHandler.VmMessageEnd -= new VmVoidEvent(VmHandler_VmMessageEnd);
                    m_client.PresenceReadyEvent -= new VoidEventHandler(PresenceReadyEvent);
                }
                // The hook reference is cleared after stopping, so a second Shutdown call skips
                // this step.
                if (actHook != null)
                {
                    actHook.Stop(true, true, false);
                    actHook = null;
                }
                // The timer is stopped before the viewer is disabled and released, and the null
                // check makes a repeated call harmless.
                if (m_cbViewer != null)
                {
                    tmrClipboard.Stop();
                    m_cbViewer.Enabled = false;
                    m_cbViewer = null;
                }
                UnregisterHighlightedDialHotKey();
                Console.WriteLine("frmAssist.Shutdown: UnregisterHighlightedDialHotKey");
                // The app bar is switched to the floating edge only when it is docked, so the form
                // leaves the docked state before it closes.
                if (toolbar.Edge != ShellLib.AppBarEdges.ABE_FLOAT)
                    toolbar.Edge = ShellLib.AppBarEdges.ABE_FLOAT;
				// Each quick-message handler is detached only when it was stored, since removing a
				// null delegate would leave nothing to match.
				if (QMsg != null)
				{
                    if (MsgReceiveHandler != null)
        				QMsg.MessageListener.MsgReceived -=  MsgReceiveHandler;
                    if (MsgReplyHandler != null)
    					QMsg.MessageListener.ReplyReceived -= MsgReplyHandler;
				}
                if (Dialpad != null)
                    Dialpad.Close();
            }
            catch (Exception exc)
            {
                m_client.Log("frmAssist.Shutdown Error: " + exc.Message);
            }
        }

        internal void SaveMRU(XmlTextWriter factory, string tag, StringCollection list)
        {
        }

        #endregion

        #region Utility Members
        public void UpdateDisplay(string text)
        {
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread, BeginInvoke queues the same call with
        /// the same mask and returns at once. m_lastMask keeps the mask as passed in, before any
        /// correction below.
        /// </summary>
        internal virtual void EnableButtons(TelephonyFeatures mask)
        {
            bool resize = false;
            if (this.InvokeRequired)
            {
                EnableCommandsEvent e = new EnableCommandsEvent(EnableButtons);
                this.BeginInvoke(e, new object[] { mask });
                return;
            }
            m_lastMask = mask;
            try
            {
                // While a destination is active, the else branch disables every call control
                // whatever the mask says.
                if (!m_client.DestinationActive)
                {
                    btnDial.Enabled = ((mask & TelephonyFeatures.MakeCall) != 0);
                    btnMainHold.Enabled = ((mask & TelephonyFeatures.Hold) != 0);
                    // The main hold button shows red when Hold is allowed and dark gray when it is
                    // not.
                    if (btnMainHold.Enabled)
                    {
                        btnMainHold.BackColor = Color.Red;
                    }
                    else
                    {
                        btnMainHold.BackColor = Color.DarkGray;
                    }
                    // This reconciles the Answer bit with the actual calls. Example: the mask
                    // lacks Answer, but there is exactly one call and it is offering, so the
                    // mismatch is logged, mask becomes CurrentMask and Answer is enabled. Another
                    // case: the mask has Answer but no call is offering, so mask becomes
                    // CurrentMask and Answer is disabled, with a log only when there are no calls
                    // at all. Every button below then reads the replaced mask.
                    CallDescriptor offering = m_client.FindOfferingCall();
                    tbAnswer.Enabled =((mask & TelephonyFeatures.Answer) != 0);
                    if (!tbAnswer.Enabled)
                    {
                        if (offering != null && m_client.Calls.Count == 1)
                        {
                            LogUtil.Log("EnableButtons Mask mismatch {0} with offerinf call", mask.ToString());
                            mask = m_client.CurrentMask;
                            tbAnswer.Enabled = true;
                        }
                    }
                    else if (offering == null)
                    {
                        if (m_client.Calls.Count == 0)
                        {
                            LogUtil.Log("EnableButtons Mask mismatch {0} with no offering call", mask);
                        }
                        mask = m_client.CurrentMask;
                        tbAnswer.Enabled = false;
                    }
                    tbHold.Enabled =((mask & TelephonyFeatures.Hold) != 0);
                    tbTransfer.Enabled =((mask & TelephonyFeatures.Transfer) != 0);
                    tbDrop.Enabled =((mask & TelephonyFeatures.Drop) != 0);
                    tbConf.Enabled =((mask & TelephonyFeatures.Conference) != 0);
                    tbPage.Enabled =((mask & TelephonyFeatures.PageComp) != 0);
                    tbPark.Enabled =((mask & TelephonyFeatures.Park) != 0);
                    tbUnpark.Enabled =((mask & TelephonyFeatures.Unpark) != 0);
                    tbFwd.Enabled =((mask & TelephonyFeatures.CallForward) != 0);
                    tbDND.Enabled =((mask & TelephonyFeatures.DND) != 0);
                    tbPickup.Enabled =((mask & TelephonyFeatures.Pickup) != 0);
                    // Group pickup and other-group pickup have no bits of their own and follow the
                    // Pickup bit.
                    tbGrpPickup.Enabled = tbPickup.Enabled;
                    tbOtherGrp.Enabled = tbPickup.Enabled;
                    tbBarge.Enabled =((mask & TelephonyFeatures.Barge) != 0);
                    tbMusic.Enabled =((mask & TelephonyFeatures.MusicSource) != 0);
                    tbVOSplit.Enabled =((mask & TelephonyFeatures.VoiceOverride) != 0);
                    // The voice-announce button shares the VoiceOverride bit with the split
                    // button.
                    btnVAnnounce.Enabled =((mask & TelephonyFeatures.VoiceOverride) != 0);
                    tbCustMsg.Enabled =((mask & TelephonyFeatures.VoiceComp) != 0);
                    tbAutoCB.Enabled =((mask & TelephonyFeatures.Webfeatures) != 0);
                    tbAutoRedial.Enabled =((mask & TelephonyFeatures.RedialCall) != 0);
                    tbCBRequest.Enabled =((mask & TelephonyFeatures.RequestCallback) != 0);
                    btnVoiceMail.Enabled = ((mask & TelephonyFeatures.VoiceMail) != 0);
                    // Chat and recording do not depend on the mask. Recording also needs an active
                    // entry.
                    tbIM.Enabled = m_client.EnhancedChat && m_client.CanChat;

                    tbRecord.Enabled = m_client.CanRecord && (m_client.ActiveEntry != null);
                    btnRedirect.Enabled =((mask & TelephonyFeatures.Redirect) != 0);
                    tbFwd.Enabled =((mask & TelephonyFeatures.CallForward) != 0);
                    // Last-number redial is offered only when a call can be made and there is
                    // nothing to drop. Night also needs an attendant that is not SIP-only.
                    // Example: MakeCall set, Drop clear, attendant, not SIP-only gives both
                    // enabled.
                    tbLNR.Enabled = btnDial.Enabled && !tbDrop.Enabled;
                    btnNight.Enabled = tbLNR.Enabled && !m_client.IsSipOnly && m_client.IsAttendant;
                    // The dial button plays three roles, and hang-up wins over answer. A mask with
                    // both Drop and Answer shows the hang-up image. In the first two cases the
                    // button's enabled state is overwritten from Drop or Answer. In the last case
                    // it keeps the MakeCall result.
                    if (tbDrop.Enabled)
                    {
                        btnDial.Image = imgDrop;
                        btnDial.Enabled = tbDrop.Enabled;
                        toolTip1.SetToolTip(this.btnDial,
                            Constants.Strings.GetString("HangUp"));
                    }
                    else if (tbAnswer.Enabled)
                    {
                        btnDial.Image = imgAnswer;
                        btnDial.Enabled = tbAnswer.Enabled;
                        toolTip1.SetToolTip(this.btnDial,
                            Constants.Strings.GetString("Answer"));
                    }
                    else
                    {
                        btnDial.Image = imgDial;
                        toolTip1.SetToolTip(this.btnDial,
                            Constants.Strings.GetString("Dial"));
                    }
                    // Notes are available exactly when a call can be dropped. Switching login is
                    // blocked while any call exists.
                    tbNote.Enabled = tbDrop.Enabled;
                    btnSwitch.Enabled = m_client.CanSwitchLogin && m_client.Calls.Count == 0;
                    tbPhoneImage.Enabled = !m_client.CtiMode;
                    tbCustomWindow.Enabled = m_client.AllowCustomWindow;
                    tbHead.Enabled = m_client.CanToggleHeadset;
                }
                else
                {
                    // The assignments below only disable controls. The image and tooltip of the
                    // dial button stay as the last branch left them.
                    tbAnswer.Enabled = false;
                    tbHold.Enabled = false;
                    tbTransfer.Enabled = false;
                    tbDrop.Enabled = false;
                    btnDial.Enabled = false;
                    tbConf.Enabled = false;
                    tbPage.Enabled = false;
                    tbPark.Enabled = false;
                    tbUnpark.Enabled = false;
                    tbRecord.Enabled = false;
                    tbFwd.Enabled = false;
                    tbGrpPickup.Enabled = false;
                    tbOtherGrp.Enabled = false;
                    tbPickup.Enabled = false;
                    tbBarge.Enabled = false;
                    tbVOSplit.Enabled = false;
                    btnVAnnounce.Enabled = false;
                    tbRecord.Enabled = false;
                    tbDND.Enabled = false;
                    tbMusic.Enabled = false;
                    tbCustMsg.Enabled = false;
                    tbAutoCB.Enabled = false;
                    tbAutoRedial.Enabled = false;
                    tbCBRequest.Enabled = false;
                    tbLNR.Enabled = false;
                    tbNote.Enabled = false;
                    btnSwitch.Enabled = false;
                    btnRedirect.Enabled = false;
                    btnNight.Enabled = false;
                    btnVoiceMail.Enabled = false;
                    tbPhoneImage.Enabled = false;
                    tbCustomWindow.Enabled = false;
                    tbHead.Enabled = false;
                }
                // Menu items are mirrored after either branch, so they always match their toolbar
                // buttons. Both conference menu items follow tbConf.
                mnuAnswer.Enabled = tbAnswer.Enabled;
                mnuHold.Enabled = tbHold.Enabled;
                mnuTransfer.Enabled = tbTransfer.Enabled;
                mnuDrop.Enabled = tbDrop.Enabled;
                mnuConf.Enabled = tbConf.Enabled;
                mnuConference.Enabled = tbConf.Enabled;
                mnuPage.Enabled = tbPage.Enabled;
                mnuPark.Enabled = tbPark.Enabled;
                mnuUnpark.Enabled = tbUnpark.Enabled;
                mnuRecord.Enabled = tbRecord.Enabled;
                mnuForward.Enabled = tbFwd.Enabled;
                mnuDND.Enabled = tbDND.Enabled;
                mnuGrpPickup.Enabled = tbGrpPickup.Enabled;
                mnuOtherGrp.Enabled = tbOtherGrp.Enabled;
                mnuPickup.Enabled = tbPickup.Enabled;
                mnuBarge.Enabled = tbBarge.Enabled;
                mnuMusic.Enabled = tbMusic.Enabled;
                mnuVOSplit.Enabled = tbVOSplit.Enabled;
                mnuRedirect.Enabled = btnRedirect.Enabled;
                mnuForward.Enabled = tbFwd.Enabled;
                mnuNight.Enabled = btnNight.Enabled;
                mnuCustMsg.Enabled = tbCustMsg.Enabled;
                mnuAutoCB.Enabled = tbAutoCB.Enabled;
                mnuAutoRedial.Enabled = tbAutoRedial.Enabled;
                mnuCBReq.Enabled = tbCBRequest.Enabled;
                mnuLNR.Enabled = tbLNR.Enabled;
                mnuNote.Enabled = tbNote.Enabled;

                // The collaboration and video controls depend only on client capabilities, not on
                // the mask or an active destination.
                tbChat.Enabled = m_client.HasCollaboration;
                tbShare.Enabled = m_client.HasCollaboration;
                tbWhiteboard.Enabled = m_client.HasCollaboration;
                tbFtp.Enabled = m_client.HasCollaboration;
                tbVideo.Enabled = m_client.HasVideo;
                tbDataConf.Enabled = m_client.CanDataConference;
                mnuVideo.Enabled = tbVideo.Enabled;
                mnuWhiteboard.Enabled = tbWhiteboard.Enabled;
                mnuShare.Enabled = tbShare.Enabled;
                mnuChat.Enabled = tbChat.Enabled;
                mnuFtp.Enabled = tbFtp.Enabled;
                mnuDataConf.Enabled = tbDataConf.Enabled;
                mnuSwitch.Enabled = btnSwitch.Enabled;
                mnuVoiceMail.Enabled = btnVoiceMail.Enabled;

                // Set the state of the messages and the images too
                if (tbRecord.Enabled)
                {
                    // tbRecord.Tag holds "Stop" or "Record" as the current display state, so the
                    // image and text are reassigned only when that state changes. Tag must already
                    // be a string: a null Tag throws, and the catch below then skips every later
                    // step of this block, including the Tag wiring.
                    if (m_client.IsRecording)
                    {
                        if (!tbRecord.Tag.Equals("Stop"))
                        {
                            this.tbRecord.Image = imgRecStop;
                            this.tbRecord.Text = Strings.GetString("Stop");
                            mnuRecord.Text = Strings.GetString("StopRecording");
                            this.tbRecord.Tag = "Stop";
                        }
                    }
                    else if (!tbRecord.Tag.Equals("Record"))
                    {
                        if (imgRecord != null)
                            this.tbRecord.Image = imgRecord;
                        this.tbRecord.Text = Strings.GetString("Record");
                        mnuRecord.Text = Strings.GetString("Record");
                        this.tbRecord.Tag = "Record";
                    }
                }
                else if (!tbRecord.Tag.Equals("Record"))
                {
                    // When recording is unavailable, the button is put back to its Record look,
                    // and an image is only assigned if imgRecord exists.
                    if (imgRecord != null)
                        this.tbRecord.Image = imgRecord;
                    this.tbRecord.Text = Strings.GetString("Record");
                    mnuRecord.Text = Strings.GetString("Record");
                    this.tbRecord.Tag = "Record";
                }
                // Set the buttons for encryption
                if (m_client.RtpEncrypted)
                {
                    picEncrypt.Visible = true;
                }
                else
                {
                    picEncrypt.Visible = false;
                }
                // The ACD indicator is refreshed only when the agent state differs from the cached
                // m_acdState. NotLoggedIn maps to image 0, AWTOut to 2, Wrap to 3, and any other
                // state to 1.
                if (m_acdConn != null &&
                    m_acdState != m_acdConn.CurrentState)
                {
                    m_acdState = m_acdConn.CurrentState;
                    int imgIndex = 0;
                    string stateString = string.Empty;
                    switch (m_acdState)
                    {

                        case AcdAgentStates.NotLoggedIn:
                            imgIndex = 0;
                            stateString = Strings.GetString("AcdLoggedOut");
                            break;
                        case AcdAgentStates.AWTOut:
                            imgIndex = 2;
                            stateString = Strings.GetString("AcdBreak");
                            break;
                        case AcdAgentStates.Wrap:
                            imgIndex = 3;
                            stateString = Strings.GetString("AcdWrap");
                            break;
                        default:
                            imgIndex = 1;
                            stateString = Strings.GetString("AcdLoggedIn");
                            break;

                    }
                    // The image is rescaled to m_acdSize. If the list holds too few images, the
                    // old image stays but the tooltip still changes. Example: Wrap needs index 3,
                    // so with three images only the tooltip updates.
                    if (ilAcd.Images.Count > imgIndex)
                    {
                        btnAcd.Image = new Bitmap(ilAcd.Images[imgIndex], m_acdSize);
                    }
                    btnAcd.ToolTipText = stateString;
                }
                // Volume is off in CTI mode, and for Generic-or-later PBX types a disabled volume
                // menu is hidden outright.
                mnuVolume.Enabled = !m_client.CtiMode;
                if (m_client.CurrentPbx >= Constants.PbxType.Generic &&
                    !mnuVolume.Enabled)
                {
                    mnuVolume.Visible = false;
                }
                mnuProfiles.Visible = m_client.CTIManager != null && !m_client.Standalone;
                mnuPhoneImage.Enabled = tbPhoneImage.Enabled;
                mnuHead.Enabled = tbHead.Enabled;
                // The headset button is hidden once when no headset is present and the toolbar is
                // relaid out. Nothing here makes it visible again, while the menu item follows
                // HasHeadset each time.
                if (tbButtons.Items.Contains(tbHead) &&
                    tbHead.Visible &&
                    !m_client.HasHeadset)
                {
                    tbHead.Visible = m_client.HasHeadset;
                    resize = true;
                }
                mnuHead.Visible = m_client.HasHeadset;

                mnuCustomWindow.Enabled = tbCustomWindow.Enabled;
                // A change of the custom-window permission also forces a relayout, but only when
                // the button is on the toolbar.
                if (tbButtons.Items.Contains(tbCustomWindow) &&
                    tbCustomWindow.Enabled != m_client.AllowCustomWindow)
                {
                    tbCustomWindow.Enabled = m_client.AllowCustomWindow;
                    resize = true;
                }
                mnuCustomWindow.Visible = m_client.AllowCustomWindow;
                // Calling the size-changed handler directly relays the toolbar out after a
                // button's visibility or state changed.
                if (resize)
                {
                    frmAssist_SizeChanged(this, new System.EventArgs());
                }
                // Each menu item's Tag points at its toolbar button. The More check below reads
                // these Tags to find the button behind each dropdown entry.
                mnuAnswer.Tag = tbAnswer;
                mnuAutoCB.Tag = tbAutoCB;
                mnuAutoRedial.Tag = tbAutoRedial;
                mnuBarge.Tag = tbBarge;
                mnuCBReq.Tag = tbCBRequest;
                mnuChat.Tag = tbChat;
                mnuConference.Tag = tbConf;
                mnuCustMsg.Tag = tbCustMsg;
                mnuCustomWindow.Tag = tbCustomWindow;
                mnuDataConf.Tag = tbDataConf;
                mnuPickup.Tag = tbPickup;
                mnuDND.Tag = tbDND;
                mnuDrop.Tag = tbDrop;
                mnuForward.Tag = tbFwd;
                mnuFtp.Tag = tbFtp;
                mnuGrpPickup.Tag = tbGrpPickup;
                mnuHead.Tag = tbHead;
                mnuHold.Tag = tbHold;
                mnuMusic.Tag = tbMusic;
                mnuNight.Tag = btnNight;
                mnuNote.Tag = tbNote;
                mnuOtherGrp.Tag = tbOtherGrp;
                mnuPage.Tag = tbPage;
                mnuPark.Tag = tbPark;
                mnuPhoneImage.Tag = tbPhoneImage;
                mnuRecord.Tag = tbRecord;
                mnuLNR.Tag = tbLNR;
                mnuRedirect.Tag = btnRedirect;
                mnuShare.Tag = tbShare;
                mnuSwitch.Tag = btnSwitch;
                mnuTransfer.Tag = tbTransfer;
                mnuUnpark.Tag = tbUnpark;
                mnuVideo.Tag = tbVideo;
                mnuVoiceMail.Tag = btnVoiceMail;
                mnuVOSplit.Tag = tbVOSplit;
                mnuVAnnounce.Tag = btnVAnnounce;
                mnuWhiteboard.Tag = tbWhiteboard;
                mnuXLMeeting.Tag = tbXLMeeting;
                mnuIM.Tag = tbIM;
            }
            catch (Exception exc)
            {
                LogUtil.Log("frmAssist.EnableButtons Error: {0}", exc.Message);
            }
            // This block has its own try, so the More button is still evaluated when the block
            // above failed. Every dropdown entry must be a ToolStripMenuItem whose Tag is a
            // ToolStripButton. Otherwise the cast throws, the error is logged and tbMore keeps its
            // previous state.
            try
            {
                int hiddenCount = 0;
                foreach (ToolStripMenuItem menu in tbMore.DropDownItems)
                {
                    // An entry counts when its button is on the toolbar, enabled and not visible.
                    // Example: only the headset button is hidden and enabled, so the count is 1
                    // and More is enabled.
                    if (tbButtons.Items.Contains((ToolStripButton)(menu.Tag))
                        && ((ToolStripButton)(menu.Tag)).Enabled
                        && !((ToolStripButton)(menu.Tag)).Visible)
                    {
                        hiddenCount++;
                    }
                }
                tbMore.Enabled = hiddenCount > 0;
            }
            catch (Exception exc)
            {
                LogUtil.Log("frmAssist.EnableButtons Error: {0}", exc.Message);
            }
        }
        #endregion
    }
}
