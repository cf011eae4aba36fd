/*
 * Handles the console form's call-control buttons and the context menus for ACD agent state, BLF
 * lamps and call panels. Most button handlers pass the request straight to the shared m_client
 * object inside a try/catch, which logs the exception message under a "Form1." prefix and swallows
 * it so a failed command does not reach the UI thread. The menu Opening and Popup handlers
 * recompute each item's Enabled and Visible state just before the menu shows. They draw on the
 * client's feature mask, PBX type, device state and ACD connection, and the action-menu Click
 * handlers then act on CurrentDevice. Switching login mode is the one multi-step flow: it shuts
 * down the voicemail handler, switches, rebuilds the BLF and button layouts, and starts the
 * handler again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

using Application = System.Windows.Forms.Application;

using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.Controls;
using TorvoTix.UdpEvent;

using PresenceCommon;
using PresenceClient;

using ElriNia;
using Constants;
using UpdaterCommon;
using CtiClientCommon;


namespace CtiConsole
{
    public partial class frmConsole : System.Windows.Forms.Form, CtiClientCommon.IConsoleForm
    {
        /// <summary>
        /// Passes the background-music request to the client. Like the handlers below, an exception
        /// is logged with the handler name and not rethrown, so the form keeps running.
        /// </summary>
        private void btnMusic_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.HandleBackgroundMusic();
            }
            catch (Exception ex)
            {
                Log("Form1.btnMusic_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Enters the Night destination mode through EnableDestination. Page, Park, Transfer and
        /// Unpark below use the same entry point and differ only in the DestinationStates value.
        /// </summary>
        private void btnNight_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.Night);
            }
            catch (Exception ex)
            {
                Log("Form1.btnNight_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the note editor for the entry shown in the active call panel. It does so only when
        /// that panel is visible, its Tag holds an entry, and the entry is a call rather than a
        /// non-call entry.
        /// </summary>
        private void btnNote_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (cpActive.Visible)
                {
                    // The Tag is cast directly, so any other object type there raises an exception
                    // that lands in the catch below.
                    CallTableEntry cte = (CallTableEntry)cpActive.Tag;
                    if (cte != null)
                    {
                        if (cte.IsCall)
                            m_client.EditNote(cte);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.btnNote_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Requests a pickup with GroupPickup(true). Because the button's Enabled state is checked,
        /// calling this handler directly does nothing while the button is disabled.
        /// </summary>
        private void btnOtherGrp_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (btnOtherGrp.Enabled)
                    m_client.GroupPickup(true);
            }
            catch (Exception ex)
            {
                Log("Form1.btnOtherGrp_Click: " + ex.Message);
            }
        }


        /// <summary>
        /// Enters the Page destination mode through the shared EnableDestination entry point.
        /// </summary>
        private void btnPage_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.Page);
            }
            catch (Exception ex)
            {
                Log("Form1.btnPage_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Enters the Park destination mode through the shared EnableDestination entry point.
        /// </summary>
        private void btnPark_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.Park);
            }
            catch (Exception ex)
            {
                Log("Form1.btnPark_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Reuses the phone menu's handler, passing mnuPhone as sender, so the phone image button
        /// and the mnuPhone item run the same code.
        /// </summary>
        private void btnPhoneImage_Click(object sender, System.EventArgs e)
        {
            try
            {
                mnuPhone_Click(mnuPhone, e);
            }
            catch (Exception ex)
            {
                Log("Form1.btnPhoneImage_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends a phone message with an empty string argument; SendPhoneMessage decides what an
        /// empty value means.
        /// </summary>
        private void btnPhoneMsg_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.SendPhoneMessage(string.Empty);
            }
            catch (Exception ex)
            {
                Log("Form1.btnPhoneMsg_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes false to ToggleRecording; the meaning of that flag lies inside the client.
        /// </summary>
        private void btnRecord_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.ToggleRecording(false);
            }
            catch (Exception ex)
            {
                Log("Form1.btnRecord_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Redials the client's LastDialedNumber. A null or empty value makes the click do nothing.
        /// </summary>
        private void btnRedial_Click(object sender, System.EventArgs e)
        {
            string last = m_client.LastDialedNumber;
            try
            {
                if (!string.IsNullOrEmpty(last))
                    m_client.InitiateDial(last);
            }
            catch (Exception ex)
            {
                Log("Form1.btnRedial_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts a redirect with a null argument, so no particular call entry is chosen here.
        /// </summary>
        private void btnRedirect_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.HandleRedirect(null);
            }
            catch (Exception ex)
            {
                Log("Form1.btnRedirect_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the sharing window with no target and the Application session type; the whiteboard
        /// button below differs only in the session type.
        /// </summary>
        private void btnShare_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.ShowSharingWindow(null, RtcSessionType.Application);
            }
            catch (Exception ex)
            {
                Log("Form1.btnShare_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Switches the login mode when CanSwitchLogin allows it. The voicemail handler is closed
        /// and shut down before the switch. Layouts, menu and button states are rebuilt only if
        /// SwitchLoginMode reports success. The handler is then started again with the identity
        /// that applies after the switch.
        /// </summary>
        private void btnSwitch_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_client.CanSwitchLogin)
                {
                    // The wait cursor, Refresh and DoEvents let the cursor change paint before the
                    // switch occupies the UI thread.
                    this.Cursor = Cursors.WaitCursor;
                    this.Refresh();
                    Application.DoEvents();
                    if (m_client.VmHandler != null)
                    {
                        // CloseForm runs before Shutdown, and both run before the switch whether
                        // or not it later succeeds.
                        m_client.VmHandler.CloseForm();
                        Log("Form1.btnSwitch_Click: VmHandler.CloseForm()");
                        m_client.VmHandler.Shutdown();
                    }
                    // When the switch fails, the status text, BLF layout, buttons and presence
                    // client are left as they were.
                    if (m_client.SwitchLoginMode())
                    {
                        // The status bar shows the new device number; with no current device it
                        // keeps its old text.
                        if (m_client.CurrentDevice != null)
                            sbpUser.Text = m_client.CurrentDevice.Number;

                        // BLF tabs are laid out first and then the buttons, so both match the
                        // login state now in force.
                        LayoutBlfs();
                        LayoutButtons();

                        // The phone menu item appears only when neither CtiMode nor IsSL is set.
                        mnuPhone.Visible = (!m_client.CtiMode && !m_client.IsSL);

                        // Buttons are enabled from the client's current telephony feature mask.
                        EnableButtons(m_client.CurrentMask);
                        if (m_client != null && m_client.PresenceAllowed)
                            m_client.CreatePresenceClient();
                    }
                    // This block runs even when SwitchLoginMode returned false, so the handler
                    // shut down above is started again in both cases. Without BelnetiaVM and with
                    // no current device, the handler stays shut down.
                    if (m_client.VmHandler != null)
                    {
                        // With BelnetiaVM the handler starts with the BELNETIA ID, otherwise with the
                        // current device number. Both use the enhanced voicemail password.
                        if (m_client.BelnetiaVM)
                            m_client.VmHandler.Startup(m_client.CurSettings.BelnetiaVmSettings.BelnetiaID, m_client.CurSettings.EnhancedVMSettings.Password);
                        else if (m_client.CurrentDevice != null)
                            m_client.VmHandler.Startup(m_client.CurrentDevice.Number, m_client.CurSettings.EnhancedVMSettings.Password);
                    }
                    // Restores the normal cursor once the switch and the handler restart are done.
                    this.Cursor = Cursors.Default;
                    this.Refresh();
                }
            }
            catch (Exception ex)
            {
                Log("Form1.btnSwitch_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Enters the Transfer destination mode through the shared EnableDestination entry point.
        /// </summary>
        private void btnTransfer_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.Transfer);
            }
            catch (Exception ex)
            {
                Log("Form1.btnTransfer_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Enters the Unpark destination mode through the shared EnableDestination entry point.
        /// </summary>
        private void btnUnpark_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.Unpark);
            }
            catch (Exception ex)
            {
                Log("Form1.btnUnpark_Click: " + ex.Message);
            }
        }


        /// <summary>
        /// Valet park calls ProcessPark with an empty string. It is gated on btnPark being enabled,
        /// so it follows the same availability as the regular Park button.
        /// </summary>
        private void btnValet_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (btnPark.Enabled)
                    m_client.ProcessPark(string.Empty);
            }
            catch (Exception ex)
            {
                Log("Form1.btnValet_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the video window with no target and true as the second argument.
        /// </summary>
        private void btnVideo_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.ShowVideoWindow(null, true);
            }
            catch (Exception ex)
            {
                Log("Form1.btnVideo_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Transfers to voice mail only while the voice mail button is enabled, so a direct call
        /// does nothing when the feature is off.
        /// </summary>
        private void btnVoiceMail_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (btnVoiceMail.Enabled)
                    m_client.TransferVoiceMail();
            }
            catch (Exception ex)
            {
                Log("Form1.btnVoiceMail_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes the voice-over request to the client with no further checks here.
        /// </summary>
        private void btnVoiceOver_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.HandleVoiceOver();

            }
            catch (Exception ex)
            {
                Log("Form1.btnVoiceOver_Click: " + ex.Message);
            }

        }

        /// <summary>
        /// Passes the voice-announce request to the client with no further checks here.
        /// </summary>
        private void btnVAnnounce_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.HandleVoiceAnnounce();
            }
            catch (Exception ex)
            {
                Log("Form1.btnVAnnounce_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the sharing window with no target and the Whiteboard session type.
        /// </summary>
        private void btnWhiteboard_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.ShowSharingWindow(null, RtcSessionType.Whiteboard);
            }
            catch (Exception ex)
            {
                Log("Form1.btnWhiteboard_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// The XL meeting button carries its link in Tag. The type check makes a click do nothing
        /// when no AppLink is attached.
        /// </summary>
        private void btnXLMeeting_Click(object sender, System.EventArgs e)
        {
            try
            {
                if ((btnXLMeeting.Tag is AppLink))
                    m_client.LaunchLink(btnXLMeeting.Tag as AppLink);
            }
            catch (Exception ex)
            {
                Log("Form1.btnXLMeeting_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Processes the double-clicked panel's entry at most once while tmrDelay is enabled: the
        /// first double-click turns the timer on, and later ones return immediately until the timer
        /// is disabled again.
        /// </summary>
        private void CallPanelDoubleClick(object sender, System.EventArgs e)
        {
            try
            {
                if (tmrDelay.Enabled)
                {
                    return;
                }
                // The timer is enabled before the cast and the lookup, so the guard holds even if
                // the panel has no entry.
                tmrDelay.Enabled = true;
                CallPanel cp = (CallPanel)sender;
                CallTableEntry cte = (CallTableEntry)cp.Tag;
                if (cte != null)
                    m_client.ProcessEntryClick(cte);
            }
            catch (Exception ex)
            {
                Log("Form1.CallPanelDoubleClick: " + ex.Message);
            }
        }
        #region ACD Menu Events

        /// <summary>
        /// Prepares the ACD agent menu each time it opens. Each item's Tag stores whether the
        /// connection supports that action, and the final loop makes the Tag the item's visibility.
        /// Enabled also considers the current agent state; for example, with CanRest true and state
        /// Busy, Rest is visible but disabled.
        /// </summary>
        private void cmAcd_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no ACD connection every item is disabled, but their Tags are not reassigned
            // here.
            if (m_acdConn == null)
            {
                cmWrap.Enabled = false;
                cmRest.Enabled = false;
                cmLogin.Enabled = false;
                cmLogout.Enabled = false;
                cmEmergency.Enabled = false;
            }
            else
            {
                cmLogin.Enabled = m_acdConn.CanLogin;
                cmLogin.Tag = m_acdConn.CanLogin;
                cmLogout.Enabled = m_acdConn.CanLogout;
                cmLogout.Tag = m_acdConn.CanLogout;
                // Rest cannot be picked while the agent is Busy, and Wrap cannot be picked while
                // the agent is Ready.
                cmRest.Enabled = (m_acdConn.CanRest && (m_acdConn.CurrentState != AcdAgentStates.Busy));
                cmRest.Tag = m_acdConn.CanRest;
                cmWrap.Enabled = (m_acdConn.CanWrap && (m_acdConn.CurrentState != AcdAgentStates.Ready));
                cmWrap.Tag = m_acdConn.CanWrap;
                cmEmergency.Enabled = m_acdConn.CanEmergency;
                cmEmergency.Tag = m_acdConn.CanEmergency;

                // All three check marks are cleared first, so at most one is set by the chain
                // below. Busy checks Wrap, Ready checks Rest, Emergency checks Emergency, and any
                // other state checks none.
                cmWrap.Checked = false;
                cmRest.Checked = false;
                cmEmergency.Checked = false;

                if (m_acdConn.CurrentState == AcdAgentStates.Busy)
                    cmWrap.Checked = true;
                else if (m_acdConn.CurrentState == AcdAgentStates.Ready)
                    cmRest.Checked = true;
                else if (m_acdConn.CurrentState == AcdAgentStates.Emergency)
                    cmEmergency.Checked = true;
            }
            // Each item is cast to ToolStripMenuItem and its Tag to bool. Every entry in cmAcd
            // therefore has to be a menu item carrying a bool Tag; a separator or a null Tag would
            // raise an exception here.
            foreach (ToolStripMenuItem tmi in cmAcd.Items)
                tmi.Visible = (bool)tmi.Tag;
        }
        #endregion

        #region Action (BLF) Menu Event Handlers
        /// <summary>
        /// Removes the highlight that cmAction_Popup puts on the panel's current label, so the
        /// label returns to normal once the action menu closes.
        /// </summary>
        private void cmAction_Closed(object sender, System.Windows.Forms.ToolStripDropDownClosedEventArgs e)
        {
            try
            {
                // m_blfPanels is indexed by the selected tab index, so the panel list and the tab
                // pages must stay in the same order.
                BLFPanel pnl = (BLFPanel)m_blfPanels[tabBlfs.SelectedIndex];
                if (pnl.CurrentElLabelEx != null)
                    pnl.CurrentElLabelEx.HighLight = false;
            }
            catch (Exception ex)
            {
                Log("Form1.cmAction_Closed: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds the BLF action menu for CurrentDevice. It cancels the popup when there is no
        /// device, and derives each item's Enabled state from client features, PBX type, the
        /// feature mask and the device state. It then fills the alternate-number submenus, makes
        /// every non-separator item visible only when enabled, and shows a separator only when an
        /// enabled item follows it.
        /// </summary>
        private void cmAction_Popup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            BLFPanel pnl = (BLFPanel)m_blfPanels[tabBlfs.SelectedIndex];
            TabPage pg = tabBlfs.SelectedTab;
            bool allowRemove = false;
            string type;
            // Remove is offered only on tabs whose Tag text equals "BLF", compared
            // case-insensitively; a tab without a Tag leaves it off.
            if ((pg != null) && (pg.Tag != null))
            {
                type = pg.Tag.ToString();
                allowRemove = (string.Compare(type, "BLF", true) == 0);
            }

            // While a lamp is current, each active tooltip is switched off and on again, which
            // resets it while leaving it active.
            if (pnl.CurrentLamp != null)
            {
                if (pnl.tool_tip.Active)
                {
                    pnl.tool_tip.Active = false;
                    pnl.tool_tip.Active = true;
                }
                if (pnl.presence_tool_tip.Active)
                {
                    pnl.presence_tool_tip.Active = false;
                    pnl.presence_tool_tip.Active = true;
                }
            }
            DeviceDescriptor dd = CurrentDevice;

            try
            {
                // Without a device there is nothing to act on, so the popup is cancelled and the
                // menu is not shown.
                if (dd == null)
                {
                    e.Cancel = true;
                    LogUtil.Log("cmAction_Popup:  Ignore popup with null device");
                    return;
                }

                foreach (ToolStripItem tmi in cmAction.Items)
                {
                    tmi.Visible = !((dd.DeviceType == DeviceTypes.APP));
                }

                bool mgrActive = (m_client.CTIManager != null);
                // PBX-specific items require CurrentPbx to be below PbxType.Generic. This
                // comparison recurs throughout the method, so the order of the PbxType values
                // matters.
                cmPickup.Enabled = (mgrActive && (m_client.CurrentPbx < PbxType.Generic));
                cmPhoneMsg.Enabled = (m_client.HasPhoneMessage && dd.HasDisplay && (m_client.CurrentPbx < PbxType.Generic));
                cmQuick.Enabled = (m_client.HasQuickMessage && (m_client.CurrentPbx < PbxType.Generic));
                cmVoiceMail.Enabled = (!m_client.IsJapan);
                // Presence items need presence allowed, an active CTI manager and CanEditPresence;
                // the separator follows the same rule.
                if (m_client != null && m_client.PresenceAllowed && mgrActive == true)
                {
                    cmPresence.Enabled = m_client.CanEditPresence;
                    cmViewPresence.Enabled = m_client.CanEditPresence;
                    PresenceSeparator.Enabled = m_client.CanEditPresence;
                }
                else
                {
                    cmPresence.Enabled = false;
                    cmViewPresence.Enabled = false;
                    PresenceSeparator.Enabled = false;
                }

                // While DestinationActive is set, every call, messaging and collaboration item is
                // disabled, whatever the feature mask says.
                if ((m_client == null) || (m_client.DestinationActive) || (dd == null))
                {
                    cmDial.Enabled = false;
                    cmDialAlt.Enabled = false;
                    cmVoiceMail.Enabled = false;
                    cmTransfer.Enabled = false;
                    cmXfrAlt.Enabled = false;
                    cmConf.Enabled = false;
                    cmVoiceOver.Enabled = false;
                    cmCamp.Enabled = false;
                    cmRedirect.Enabled = false;
                    cmPickup.Enabled = false;
                    cmEmail.Enabled = false;
                    cmQuick.Enabled = false;
                    cmPhoneMsg.Enabled = false;
                    cmNote.Enabled = false;
                    cmClrNote.Enabled = false;
                    cmChat.Enabled = false;
                    cmWhiteboard.Enabled = false;
                    cmShare.Enabled = false;
                    cmVideo.Enabled = false;
                    cmFtp.Enabled = false;
                    cmIM.Enabled = false;
                }
                else
                {
                    try
                    {
                        // Dial, Transfer and Conference come directly from bits of the current
                        // feature mask. For example, a mask with only the Dial bit enables Dial
                        // and leaves Transfer and Conference off.
                        TelephonyFeatures mask = m_client.CurrentMask;

                        cmDial.Enabled = (((int)mask & (int)TelephonyFeatures.Dial) != 0);

                        cmTransfer.Enabled = (((int)mask & (int)TelephonyFeatures.Transfer) != 0);
                        cmConf.Enabled = (((int)mask & (int)TelephonyFeatures.Conference) != 0);

                        // Voice mail is offered when there is nothing to drop (btnDrop disabled)
                        // or a transfer is possible, and only while voice mail is enabled.
                        cmVoiceMail.Enabled = (((btnDrop.Enabled == false) || (cmTransfer.Enabled == true))
                                && m_client.VoiceMailEnabled);

                        // Voice-over and camp-on require an idle target device, and pickup a
                        // ringing one. Each also builds on Dial or, for camp-on, Transfer.
                        cmVoiceOver.Enabled = cmDial.Enabled && (dd.CurrentState == DeviceStates.Idle)
                                && (m_client.CurrentPbx < PbxType.Generic);
                        cmCamp.Enabled = cmTransfer.Enabled && (dd.CurrentState == DeviceStates.Idle)
                                && (m_client.CurrentPbx < PbxType.Generic);
                        cmRedirect.Enabled = (btnRedirect.Enabled) && (m_client.CurrentPbx < PbxType.Generic);
                        cmPickup.Enabled = cmDial.Enabled && (dd.CurrentState == DeviceStates.Ringing) && (m_client.CurrentPbx < PbxType.Generic);

                        cmChat.Enabled = m_client.HasCollaboration;
                        // The directory contact for the device number feeds the IM, email and
                        // alternate-number items below; a null contact turns them off or leaves
                        // their submenus empty.
                        ContactItem ci = m_client.FindContactByPhone(CurrentDevice.Number);

                        cmIM.Enabled = false;

                        // Instant messaging needs a contact that is not the user's own device, a
                        // presence client, enhanced chat, a chat invite allowed for the number,
                        // and a presence state other than Unavailable.
                        if (ci != null)
                        {
                            if (!CurrentDevice.Number.Equals(m_client.CurrentDevice.Number))
                            {
                                if (m_client.PresenceClient != null)
                                {
                                    cmIM.Enabled = m_client.EnhancedChat && m_client.CanChatInvite(dd.Number) && (m_client.GetPresenceState(ci) != PresenceStates.Unavailable);
                                }
                            }
                        }
                        cmWhiteboard.Enabled = m_client.HasCollaboration && (m_client.CurrentPbx < PbxType.Generic);
                        cmShare.Enabled = m_client.HasCollaboration && (m_client.CurrentPbx < PbxType.Generic);
                        cmFtp.Enabled = m_client.HasCollaboration && (m_client.CurrentPbx < PbxType.Generic);
                        cmVideo.Enabled = m_client.HasVideo && (m_client.CurrentPbx < PbxType.Generic);

                        // Quick message is reset first and turned on only when the number is found
                        // in the QMsg user list. A failure in that lookup is logged on its own, so
                        // the rest of the menu is still built.
                        cmQuick.Enabled = false;
                        try
                        {
                            if (mgrActive)
                            {
                                if ((QMsg != null) && (QMsg.QMsgUsers != null) && (m_client.CurrentPbx < PbxType.Generic))
                                {
                                    QMsgUser dev = QMsg.QMsgUsers.Find(dd.Number);
                                    cmQuick.Enabled = (dev != null);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Log("Action Popup Error for QMsg: " + ex.Message);
                        }

                        cmPhoneMsg.Enabled = (m_client.HasPhoneMessage && dd.HasDisplay && (m_client.CurrentPbx < PbxType.Generic));

                        // Email starts disabled and turns on only for a contact with a non-empty
                        // address while email is enabled.
                        cmEmail.Enabled = false;

                        // Setting and clearing notes both require directory edit rights for the
                        // current user.
                        cmNote.Enabled = (m_client.CurrentUser.CanEditDirectory && (m_client.CurrentPbx < PbxType.Generic));
                        cmClrNote.Enabled = (m_client.CurrentUser.CanEditDirectory && (m_client.CurrentPbx < PbxType.Generic));

                        if (ci != null)
                        {
                            if (m_client.EMailEnabled)
                            {
                                if ((ci.EMail != null) && (ci.EMail.Length > 0))
                                    cmEmail.Enabled = true;
                            }
                        }

                        // The dial-alternates submenu is used only when dialing works but
                        // transferring does not. Otherwise the transfer-alternates submenu takes
                        // over, so at most one of the two is enabled.
                        if (cmDial.Enabled && (cmTransfer.Enabled == false))
                        {
                            // indx counts filled slots. Existing submenu items are reused in order
                            // and new ones are added only when the alternates outnumber them, so
                            // the submenu never shrinks and surplus items stay hidden.
                            int indx = 0;

                            // hide all possibles
                            for (int add = 0; (add < cmDialAlt.DropDownItems.Count); add++)
                            {
                                ToolStripMenuItem tsi = (ToolStripMenuItem)cmDialAlt.DropDownItems[add];
                                tsi.Visible = false;
                            }

                            // Now show the ones with data
                            for (int add = 0; ci != null && add < ci.AlternateNumbers.Count; add++)
                            {
                                AlternateNumber alt = ci.AlternateNumbers[add];
                                // Alternates with an empty number are skipped without using a
                                // slot. For example, Home with no number followed by Mobile 555
                                // fills slot 0 with "Mobile[555]".
                                if (string.IsNullOrEmpty(alt.Number) == false)
                                {
                                    ToolStripMenuItem tmi;
                                    if (indx >= cmDialAlt.DropDownItems.Count)
                                    {
                                        tmi = new ToolStripMenuItem(string.Empty, null, new System.EventHandler(AltDialClick));
                                        cmDialAlt.DropDownItems.Add(tmi);
                                    }
                                    else
                                        tmi = (ToolStripMenuItem)cmDialAlt.DropDownItems[indx];
                                    tmi.Text = alt.Type + "[" + alt.Number + "]";
                                    // The bare number goes into Tag, separate from the display
                                    // text that includes the type.
                                    tmi.Tag = alt.Number;
                                    Log("cmAction_Popup: set menu alternate " + tmi.Text);

                                    tmi.Visible = true;
                                    tmi.Enabled = true;

                                    indx++;
                                }
                            }
                            // The submenu is enabled only when at least one alternate was shown.
                            cmDialAlt.Enabled = (indx > 0);
                        }
                        else
                            cmDialAlt.Enabled = false;

                        // Transfer alternates use the same slot reuse scheme, with AltXfrClick
                        // attached to any new items.
                        if (cmTransfer.Enabled)
                        {
                            int indx = 0;

                            // hide all possibles
                            for (int add = 0; (add < cmXfrAlt.DropDownItems.Count); add++)
                            {
                                ToolStripMenuItem tsi = (ToolStripMenuItem)cmXfrAlt.DropDownItems[add];
                                tsi.Visible = false;
                            }

                            // Now show the ones with data
                            for (int add = 0; ci != null && add < ci.AlternateNumbers.Count; add++)
                            {
                                AlternateNumber alt = ci.AlternateNumbers[add];
                                if (string.IsNullOrEmpty(alt.Number) == false)
                                {
                                    ToolStripMenuItem tmi;
                                    if (indx >= cmXfrAlt.DropDownItems.Count)
                                    {
                                        tmi = new ToolStripMenuItem(string.Empty, null, new System.EventHandler(AltXfrClick));
                                        cmXfrAlt.DropDownItems.Add(tmi);
                                    }
                                    else
                                        tmi = (ToolStripMenuItem)cmXfrAlt.DropDownItems[indx];
                                    tmi.Text = alt.Type + "[" + alt.Number + "]";
                                    tmi.Tag = alt.Number;
                                    Log("cmAction_Popup: set transfer alternate " + tmi.Text);

                                    tmi.Visible = true;
                                    tmi.Enabled = true;

                                    indx++;
                                }
                            }
                            cmXfrAlt.Enabled = (indx > 0);
                        }
                        else
                            cmXfrAlt.Enabled = false;
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("Action Popup Error: " + ex.Message);
                    }
                }
                // The station park and retrieve-parked-call items are always hidden and disabled
                // in this menu.
                cmStationPark.Enabled = false;
                cmStationPark.Visible = false;

                cmRetrieveParkedCall.Enabled = false;
                cmRetrieveParkedCall.Visible = false;
                mnuRemove.Enabled = allowRemove;
                mnuRemove.Visible = mnuRemove.Enabled;
                // Now, hide separators that are not needed
                ToolStripSeparator separator = null;
                // Each separator is hidden when reached and shown again only if an enabled item
                // follows it before the next separator. For example, [Sep, disabled Dial, Sep,
                // enabled Chat] shows only the second separator, and trailing separators stay
                // hidden.
                for (int i = 0; (i < cmAction.Items.Count); i++)
                {
                    if ((cmAction.Items[i] is ToolStripSeparator) == false)
                    {
                        cmAction.Items[i].Visible = cmAction.Items[i].Enabled;
                        if ((cmAction.Items[i].Enabled) && (separator != null))
                        {
                            separator.Visible = true;
                            separator = null;
                        }
                    }
                    else
                    {
                        separator = (ToolStripSeparator)cmAction.Items[i];
                        separator.Visible = false;
                    }
                }

                // Marks the label the menu applies to with an orange highlight, which
                // cmAction_Closed clears again.
                if (pnl.CurrentElLabelEx != null)
                {
                    pnl.CurrentElLabelEx.Tag = null;
                    pnl.CurrentElLabelEx.HighLightColor = Color.Orange;
                    pnl.CurrentElLabelEx.HighLight = true;
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmAction_Popup: " + ex.Message);
            }
        }
        #endregion
        #region Calls Menu Event Handlers
        /// <summary>
        /// Configures the call menu from the control it opened on, recording that panel in
        /// m_curPanel, or null for any other control. The active call panel shows the note item and
        /// possibly valet park. Any other CallPanel shows redirect items for an offering call, the
        /// note item for other calls, or Remove for a non-call entry.
        /// </summary>
        private void cmCalls_Popup(object sender, System.EventArgs e)
        {
            try
            {
                m_curPanel = null;

                CallTableEntry cte = null;
                if (((ContextMenuStrip)sender).SourceControl == cpActive)
                {
                    mnuCallNote.Visible = true;
                    mnuCallRemove.Visible = false;
                    mnuCallRedir.Visible = false;
                    mnuRedirectVM.Visible = false;
                    mnuValetPark.Visible = false;
                    // Valet park appears only with enhanced park, park monitoring displayed and
                    // the valet button setting on, and it follows btnPark's enabled state.
                    if (m_client.EnhancedPark && m_client.CurSettings.EnhancedParkSettings.DisplayParkMonitoring)
                    {
                        mnuValetPark.Visible = m_client.CurSettings.EnhancedParkSettings.DisplayValetButton;
                        mnuValetPark.Enabled = btnPark.Enabled;
                    }
                    m_curPanel = cpActive;
                    cte = (CallTableEntry)cpActive.Tag;
                }
                else if ((((ContextMenuStrip)sender).SourceControl is CallPanel))
                {
                    CallPanel cp = (CallPanel)((ContextMenuStrip)sender).SourceControl;
                    m_curPanel = cp;
                    cte = (CallTableEntry)cp.Tag;
                    mnuCallRedir.Visible = false;
                    mnuCallRemove.Visible = false;
                    mnuCallNote.Visible = false;
                    mnuRedirectVM.Visible = false;
                    mnuValetPark.Visible = false;
                    mnuPersonalPark.Visible = false;

                    if (cte != null)
                    {
                        if (cte.IsCall)
                        {
                            mnuCmShow.Visible = true;
                            // Only the entry's first call decides. An Offering state gets the
                            // redirect items, and any other state gets the note item; with no
                            // first call, none of these items appear.
                            if (cte.FirstCall != null)
                            {
                                if (cte.FirstCall.State == CallStates.Offering)
                                {
                                    mnuCallRedir.Visible = true;
                                    mnuCallRedir.Enabled = btnRedirect.Enabled;
                                    LogUtil.Log("cmCalls_Popup Offering Call with redirect {0}", cte.FirstCall.CanRedirect);

                                    // Redirect to voice mail needs voice mail enabled and a
                                    // non-empty pilot number, and it is enabled only while
                                    // btnRedirect is enabled.
                                    mnuRedirectVM.Visible = m_client.VoiceMailEnabled && (m_client.ActiveManager.VoiceMailPilot.Length > 0);
                                    mnuRedirectVM.Enabled = mnuRedirectVM.Visible && btnRedirect.Enabled;
                                }
                                else
                                    mnuCallNote.Visible = true;
                            }
                        }
                        else
                        {
                            mnuCallRemove.Visible = true;
                            mnuCmShow.Visible = false;
                        }
                    }
                }
                // Show-contact keeps the visibility set above but is enabled only for an entry
                // with a contact name, a contact manager, and a CRM that can pop for the user.
                bool showcontact = false;
                if (cte != null && m_client.ContactMgr != null && !string.IsNullOrEmpty(cte.ContactName))
                {
                    if (m_client.Crm != null && m_client.Crm.CanUserPop)
                        showcontact = true;
                }
                mnuCmShow.Enabled = showcontact;
            }
            catch (Exception ex)
            {
                Log("Form1.cmCalls_Popup: " + ex.Message);
            }
        }
        #endregion
        #region IM Click Event Handlers
        #region Action context menu events
        /// <summary>
        /// Camps on the number of CurrentDevice. Like the action handlers below, it ignores a
        /// missing device or an empty number and logs the stack trace along with the message.
        /// </summary>
        private void cmCamp_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dd = CurrentDevice;
                if (dd != null)
                {
                    string cldNbr = dd.Number;
                    if (cldNbr != null && cldNbr.Length > 0)
                        m_client.InitiateCamp(cldNbr);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmCamp_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens a chat window for the device number, with no existing session passed.
        /// </summary>
        private void cmChat_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dd = CurrentDevice;
                if (dd != null)
                {
                    string number = dd.Number;
                    if (!string.IsNullOrEmpty(number))
                        m_client.ShowChatWindow(null, number);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmChat_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// CanChatInvite is checked again at click time as well as in cmAction_Popup.
        /// </summary>
        private void cmIM_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dd = CurrentDevice;
                if (dd != null)
                {
                    string number = dd.Number;
                    if (!string.IsNullOrEmpty(number) && m_client.CanChatInvite(number))
                        m_client.ChatInvite(number);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmIM_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Clears the note on the selected panel's current lamp. It then refreshes every other BLF
        /// panel for the matching contact, so the cleared note is reflected on the other tabs.
        /// </summary>
        private void cmClrNote_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The selected tab index is range-checked against m_blfPanels before use, unlike
                // in the popup handler.
                if (tabBlfs.SelectedIndex >= 0 && tabBlfs.SelectedIndex < m_blfPanels.Count)
                {
                    if (m_blfPanels[tabBlfs.SelectedIndex] is BLFPanel)
                    {
                        BLFPanel blfPanel = m_blfPanels[tabBlfs.SelectedIndex] as BLFPanel;
                        if (blfPanel.CurrentLamp == null)
                            return;
                        // With no lamp or no existing note there is nothing to clear, and the
                        // handler returns early.
                        string msg = blfPanel.GetNote();
                        if (msg == null || msg.Length == 0)
                            return;
                        try
                        {
                            blfPanel.SetNote(string.Empty) ;
                            ContactItem ci = m_client.FindContactByPhone(blfPanel.CurrentLamp.Number);
                            if (ci != null)
                            {
                                // The panel already cleared is skipped, and only BLFPanel entries
                                // receive UpdateNote.
                                for (int x = 0; x < m_blfPanels.Count; x++)
                                {
                                    if (blfPanel.Equals(m_blfPanels[x]) == false && m_blfPanels[x] is BLFPanel)
                                        (m_blfPanels[x] as BLFPanel).UpdateNote(ci);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Log("Clear Note Error: " + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmClrNote_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts a conference with the number of CurrentDevice when the number is not empty.
        /// </summary>
        private void cmConf_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dd = CurrentDevice;
                if (dd != null)
                {
                    string cldNbr = dd.Number;
                    if (cldNbr != null && cldNbr.Length > 0)
                        m_client.InitiateConference(cldNbr);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmConf_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Dials the number of CurrentDevice when the number is not empty.
        /// </summary>
        private void cmDial_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dd = CurrentDevice;
                if (dd != null)
                {
                    string cldNbr = dd.Number;
                    if (cldNbr != null && cldNbr.Length > 0)
                        m_client.InitiateDial(cldNbr);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmDial_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Looks the contact up again at click time; with no matching contact, no email is created.
        /// </summary>
        private void cmEmail_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (CurrentDevice != null)
                {
                    ContactItem ci = m_client.FindContactByPhone(CurrentDevice.Number);
                    if (ci != null)
                        m_client.CreateEMail(ci.EMail);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmEmail_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens the file transfer window for the device number when the number is not empty.
        /// </summary>
        private void cmFtp_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dd = CurrentDevice;
                if (dd != null)
                {
                    string number = dd.Number;
                    if (number != null && number.Length > 0)
                        m_client.ShowFtpWindow(number);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmFtp_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }
        #endregion
        #endregion
    }
}
