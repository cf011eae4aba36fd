/*
 * Context menus for the busy-lamp (BLF) panels, the call panels and the ACD agent menu, together
 * with the handlers for the BLF menu's items. When the BLF action menu opens, it decides which
 * items apply to the selected lamp's device: it combines connection state, the client's telephony
 * feature mask, the device state, contact lookups and presence. It then shows only the enabled
 * items and the separators that have an enabled item after them, and highlights the lamp label
 * until the menu closes. The call-panel menu records which panel opened it in m_curPanel and picks
 * items by call state. The item handlers act on the current device's number, and the note handlers
 * copy a changed note to every other BLF panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TorvoTix.UdpEvent;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.Constants;
using CtiClientCommon;
using ElriNia;
using PresenceCommon;

namespace CtiConsole
{
    public partial class Form1 : System.Windows.Forms.Form, IConsoleForm
    {

        /// <summary>
        /// The selected tab index is used directly as an index into m_blfPanels. This happens
        /// before the try block, so a BLFPanel must exist at that index when the menu opens.
        /// </summary>
        private void cmAction_Popup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            BLFPanel thisPanel = (BLFPanel)m_blfPanels[tabBlfs.SelectedIndex];

            if (!(thisPanel.CurrentLamp == null))
            {

                // Turning Active off and back on hides any tooltip already showing over the lamp,
                // so it does not cover the menu, and tooltips stay enabled for later hovers.
                if (thisPanel.tool_tip.Active)
                {
                    thisPanel.tool_tip.Active = false;
                    thisPanel.tool_tip.Active = true;
                }


                if (thisPanel.presence_tool_tip.Active)
                {
                    thisPanel.presence_tool_tip.Active = false;
                    thisPanel.presence_tool_tip.Active = true;
                }
            }

            DeviceDescriptor dev = CurrentDevice;

            try
            {
                // With no device under the cursor the menu is cancelled and never shown.
                if (dev == null)
                {
                    e.Cancel = true;
                    LogUtil.Log("cmAction_Popup:  Ignore popup with null device");
                    return;

                }


                // For a hunt group every item starts hidden. The loop near the end then sets each
                // item's visibility again, other than separators, from its enabled state.
                foreach (ToolStripItem tool in cmAction.Items)
                {
                    tool.Visible = (dev.DeviceType != DeviceTypes.HUNT_GROUP);
                }


                bool bConnected;
                // The connection counts as up whenever a CTI manager object exists.
                bConnected = !(m_client.CTIManager == null);


                // These first values apply on every path. Most of them are overwritten below,
                // either all set to false or recomputed from the feature mask.
                cmPickup.Enabled = bConnected && ((int)m_client.CurrentPbx < 6);
                cmPhoneMsg.Enabled = m_client.HasPhoneMessage && dev.HasDisplay && ((int)m_client.CurrentPbx < 6);
                cmQuick.Enabled = m_client.HasQuickMessage && ((int)m_client.CurrentPbx < 6);
                cmVoiceMail.Enabled = !m_client.IsJapan;

                if (!(m_client == null))
                {
                    // == binds tighter than &, so this is PresenceAllowed & (bConnected == true).
                    // Both are evaluated, and both must be true before the user's CanEditPresence
                    // decides the presence items.
                    if (m_client.PresenceAllowed & bConnected == true)
                    {
                        cmPresence.Enabled = m_client.CurrentUser.CanEditPresence;
                        cmViewPresence.Enabled = m_client.CurrentUser.CanEditPresence;
                        PresenceSeparator.Enabled = m_client.CurrentUser.CanEditPresence;
                    }
                    else
                    {
                        cmPresence.Enabled = false;
                        cmViewPresence.Enabled = false;
                        PresenceSeparator.Enabled = false;
                    }
                }


                TelephonyFeatures sbits;
                // While a destination selection is active, every device-specific action is
                // disabled.
                if (m_client == null || m_client.DestinationActive || (dev == null))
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
                        // The DIAL, TRANSFER and CONFERENCE bits of the current mask drive the
                        // items below, and several later items are derived from cmDial and
                        // cmTransfer.
                        sbits = m_client.CurrentMask;

                        cmDial.Enabled = ((sbits & TelephonyFeatures.DIAL) != 0);
                        cmTransfer.Enabled = ((sbits & TelephonyFeatures.TRANSFER) != 0);
                        cmConf.Enabled = ((sbits & TelephonyFeatures.CONFERENCE) != 0);
                        // Voicemail is offered when VoiceMailEnabled is true and either the Drop
                        // button is disabled or transfer is allowed. For example, Drop enabled
                        // with the TRANSFER bit clear gives false.
                        cmVoiceMail.Enabled = ((btnDrop.Enabled == false || cmTransfer.Enabled == true) && m_client.VoiceMailEnabled == true);
                        // Voice over and camp both need the device in RINGBACK and CurrentPbx
                        // below 6. Voice over also needs the DIAL bit, camp the TRANSFER bit.
                        // Pickup below instead needs DIAL and RINGING.
                        cmVoiceOver.Enabled = ((cmDial.Enabled == true) && (dev.CurrentState == DeviceStates.RINGBACK) && ((int)m_client.CurrentPbx < 6));
                        cmCamp.Enabled = ((cmTransfer.Enabled == true) && (dev.CurrentState == DeviceStates.RINGBACK) && ((int)m_client.CurrentPbx < 6));
                        cmRedirect.Enabled = (btnRedirect.Enabled && ((int)m_client.CurrentPbx < 6));
                        cmPickup.Enabled = (cmDial.Enabled && (dev.CurrentState == DeviceStates.RINGING) && ((int)m_client.CurrentPbx < 6));

                        cmChat.Enabled = m_client.HasCollaboration;


                        ContactItem CurrentTransferTargetContact;

                        // The contact matched to the device's number is used by the IM, email and
                        // alternate-number items. It may be null, and each use checks for that.
                        CurrentTransferTargetContact = m_client.FindContactByPhone(CurrentDevice.Number);
                        cmIM.Enabled = false;

                        // IM is considered only for a contact whose number differs from the user's
                        // own device and only while a presence client exists. It then needs
                        // enhanced chat, chat-invite permission and a presence state other than
                        // Offline.
                        if ((CurrentTransferTargetContact != null) && !CurrentDevice.Number.Equals(m_client.CurrentDevice.Number)
                             && (m_client.PresenceClient != null))
                        {
                            cmIM.Enabled = m_client.EnhancedChat &&
                                            m_client.CanChatInvite(dev.Number) &&
                                            (m_client.GetPresenceState(CurrentTransferTargetContact) != PresenceStates.Offline);
                        }


                        cmWhiteboard.Enabled = m_client.HasCollaboration && ((int)m_client.CurrentPbx < 6);
                        cmShare.Enabled = m_client.HasCollaboration && ((int)m_client.CurrentPbx < 6);
                        cmFtp.Enabled = m_client.HasCollaboration && ((int)m_client.CurrentPbx < 6);

                        cmVideo.Enabled = m_client.HasVideo && ((int)m_client.CurrentPbx < 6);

                        // Quick message starts disabled and is enabled only if the device number
                        // is found among the quick-message users. Its own try block means a
                        // failure here is logged and leaves it disabled, while the rest of the
                        // menu setup carries on.
                        cmQuick.Enabled = false;
                        try
                        {
                            if (bConnected && QMsg != null && QMsg.QMsgUsers != null && ((int)m_client.CurrentPbx < 6))
                            {
                                TorvoTix.QuickMessage.QMsgUser qmUser;
                                qmUser = QMsg.QMsgUsers.Find(dev.Number);
                                cmQuick.Enabled = !(qmUser == null);
                            }
                        }
                        catch (Exception er)
                        {
                            LogUtil.Log("Action Popup Error for QMsg: " + er.Message);
                        }


                        cmPhoneMsg.Enabled = m_client.HasPhoneMessage && dev.HasDisplay && ((int)m_client.CurrentPbx < 6);

                        // Email is enabled only when email is on and the matched contact has a
                        // non-empty address.
                        cmEmail.Enabled = false;
                        cmNote.Enabled = (m_client.CurrentUser.CanEditDirectory && ((int)m_client.CurrentPbx < 6));
                        cmClrNote.Enabled = (m_client.CurrentUser.CanEditDirectory && ((int)m_client.CurrentPbx < 6));

                        if (CurrentTransferTargetContact != null && m_client.EMailEnabled && ((CurrentTransferTargetContact.EMail != null) && (CurrentTransferTargetContact.EMail.Length > 0)))
                        {
                            cmEmail.Enabled = true;
                        }

                        // The alternate-dial submenu is built only when dialing is allowed and
                        // transfer is not. When transfer is allowed, the alternate-transfer
                        // submenu below is used instead.
                        if (cmDial.Enabled && !cmTransfer.Enabled)
                        {
                            int i;
                            ToolStripMenuItem mnu;
                            // Existing submenu items are hidden first, then reused by index, and
                            // new ones are appended only when the contact has more numbers than
                            // there are items. The submenu grows but never shrinks. With 3 items
                            // and a contact with 2 numbers, items 0 and 1 are relabelled and shown
                            // and item 2 stays hidden. With 5 numbers, two items are added.
                            for (i = 0; i < cmDialAlt.DropDownItems.Count; i += 1)
                            {
                                mnu = (ToolStripMenuItem)(cmDialAlt.DropDownItems[i]);
                                mnu.Visible = false;
                            }
                            // With no matching contact the submenu is disabled and no alternate
                            // numbers are listed.
                            if (CurrentTransferTargetContact == null || CurrentTransferTargetContact.AlternateNumbers.Count == 0)
                            {
                                cmDialAlt.Enabled = false;
                            }
                            else
                            {
                                cmDialAlt.Enabled = true;
                            }
                            for (i = 0; CurrentTransferTargetContact != null && i < CurrentTransferTargetContact.AlternateNumbers.Count; i += 1)
                            {
                                TorvoTix.Directory.AlternateNumber altNumber = CurrentTransferTargetContact.AlternateNumbers[i];
                                if (i >= cmDialAlt.DropDownItems.Count)
                                {
                                    mnu = new ToolStripMenuItem(string.Empty, null, new EventHandler(AltDialClick));
                                    cmDialAlt.DropDownItems.Add(mnu);
                                }
                                else
                                {
                                    mnu = (ToolStripMenuItem)(cmDialAlt.DropDownItems[i]);
                                }
                                // The label is the number's type followed by the number in
                                // brackets, as in "Mobile[1234]".
                                mnu.Text = altNumber.Type + "[" + altNumber.Number + "]";
                                mnu.Visible = true;
                                mnu.Enabled = true;
                            }
                        }
                        else
                        {
                            cmDialAlt.Enabled = false;

                        }

                        // Same reuse-and-append scheme as the dial submenu, with new items wired
                        // to AltXfrClick.
                        if (cmTransfer.Enabled)
                        {

                            int i;
                            ToolStripMenuItem mnu;
                            for (i = 0; i < cmXfrAlt.DropDownItems.Count; i += 1)
                            {
                                mnu = (ToolStripMenuItem)(cmXfrAlt.DropDownItems[i]);
                                mnu.Visible = false;
                            }
                            if (CurrentTransferTargetContact == null || CurrentTransferTargetContact.AlternateNumbers.Count == 0)
                            {
                                cmXfrAlt.Enabled = false;
                            }
                            else
                            {
                                cmXfrAlt.Enabled = true;
                            }
                            for (i = 0; CurrentTransferTargetContact != null && i < CurrentTransferTargetContact.AlternateNumbers.Count; i += 1)
                            {
                                TorvoTix.Directory.AlternateNumber altNumber = CurrentTransferTargetContact.AlternateNumbers[i];
                                if (i >= cmXfrAlt.DropDownItems.Count)
                                {
                                    mnu = new ToolStripMenuItem(string.Empty, null, new EventHandler(AltXfrClick));
                                    cmXfrAlt.DropDownItems.Add(mnu);
                                }
                                else
                                {
                                    mnu = (ToolStripMenuItem)(cmXfrAlt.DropDownItems[i]);
                                }
                                mnu.Text = altNumber.Type + "[" + altNumber.Number + "]";
                                mnu.Visible = true;
                                mnu.Enabled = true;
                            }
                        }
                        else
                        {
                            cmXfrAlt.Enabled = false;
                        }
                    }
                    catch (Exception er)
                    {
                        LogUtil.Log("Action Popup Error: " + er.Message);
                    }

                }

                // The station park and retrieve-parked-call items are always hidden and disabled
                // here.
                cmStationPark.Enabled = false;
                cmStationPark.Visible = false;
                cmRetrieveParkedCall.Enabled = false;
                cmRetrieveParkedCall.Visible = false;

                ToolStripSeparator lastSeparator;
                lastSeparator = null;
                int nItem;
                // Each item other than a separator is made visible exactly when it is enabled.
                // Each separator is hidden when it is reached and shown again only if an enabled
                // item follows it before the next separator. So [Dial on, Sep1, Note off, Sep2,
                // Email on] hides Sep1 and shows Sep2, and a trailing separator stays hidden.
                for (nItem = 0; nItem < cmAction.Items.Count; nItem += 1)
                {
                    if (!(cmAction.Items[nItem] is ToolStripSeparator))
                    {
                        cmAction.Items[nItem].Visible = cmAction.Items[nItem].Enabled;
                        if (cmAction.Items[nItem].Enabled && lastSeparator != null)
                        {
                            lastSeparator.Visible = true;
                            lastSeparator = null;
                        }
                    }
                    else
                    {
                        lastSeparator = (ToolStripSeparator)(cmAction.Items[nItem]);
                        lastSeparator.Visible = false;
                    }
                }

                // The lamp label under the menu is highlighted orange and its Tag cleared while
                // the menu is open. cmAction_Closed turns the highlight off.
                if (thisPanel.CurrentElLabelEx != null)
                {
                    thisPanel.CurrentElLabelEx.Tag = null;
                    thisPanel.CurrentElLabelEx.HighLightColor = Color.Orange;
                    thisPanel.CurrentElLabelEx.HighLight = true;
                }

                return;
            }
            catch (Exception er)
            {
                Log("Form1.cmAction_Popup: " + er.Message);
            }
        }

        private void cmAction_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            try
            {
                // This reads the same selected BLF panel as the popup, so the label highlighted on
                // opening is the one un-highlighted here.
                BLFPanel thisPanel = (BLFPanel)m_blfPanels[tabBlfs.SelectedIndex];
                if (thisPanel.CurrentElLabelEx != null)
                {
                    thisPanel.CurrentElLabelEx.HighLight = false;
                }

            }
            catch (Exception er)
            {
                Log("Form1.cmAction_Closed: " + er.Message);
            }
        }

        private void cmCalls_Popup(object sender, System.EventArgs e)
        {
            try
            {
                // m_curPanel is cleared first, so a menu opened from any other control leaves it
                // null.
                m_curPanel = null;
                CallTableEntry hPanel = null;

                if (((ContextMenuStrip)sender).SourceControl == cpActive)
                {

                    mnuCallNote.Visible = true;
                    mnuCallRemove.Visible = false;
                    mnuCallRedir.Visible = false;
                    mnuRedirectVM.Visible = false;
                    mnuValetPark.Visible = false;

                    // The valet park item appears only with enhanced park and park monitoring
                    // display both on. DisplayValetButton then decides visibility, and the Park
                    // button's state decides whether it is enabled.
                    if (m_client.EnhancedPark && m_client.CurSettings.EnhancedParkSettings.DisplayParkMonitoring)
                    {
                        mnuValetPark.Visible = m_client.CurSettings.EnhancedParkSettings.DisplayValetButton;
                        mnuValetPark.Enabled = btnPark.Enabled;
                    }

                    // The active call panel always offers the note item. Redirect, remove and
                    // voicemail redirect stay hidden for it.
                    m_curPanel = cpActive;
                    hPanel = (CallTableEntry)(cpActive.Tag);

                }
                else if (((ContextMenuStrip)sender).SourceControl is CallPanel)
                {
                    CallPanel hisPanel;
                    hisPanel = (CallPanel)(((ContextMenuStrip)sender).SourceControl);
                    m_curPanel = hisPanel;
                    hPanel = (CallTableEntry)(hisPanel.Tag);
                    mnuCallRedir.Visible = false;
                    mnuCallRemove.Visible = false;
                    mnuCallNote.Visible = false;
                    mnuRedirectVM.Visible = false;
                    mnuValetPark.Visible = false;
                    mnuPersonalPark.Visible = false;
                    // For a call, an offering first call gets the redirect items and any other
                    // state gets the note item. An entry that is not a call gets Remove and loses
                    // the contact item.
                    if (hPanel != null)
                    {
                        if (hPanel.IsCall)
                        {
                            mnuCmShow.Visible = true;

                            if (hPanel.FirstCall != null)
                            {
                                if (hPanel.FirstCall.State == CallStates.OFFERING)
                                {
                                    mnuCallRedir.Visible = true;
                                    mnuCallRedir.Enabled = btnRedirect.Enabled;
                                    LogUtil.Log("cmCalls_Popup Offering Call with redirect {0}", hPanel.FirstCall.CanRedirect);

                                    // Redirect to voicemail needs voicemail enabled and a
                                    // non-empty voicemail pilot number. The active manager is cast
                                    // to ElriNiaManager, and any other manager type throws into the
                                    // logged catch.
                                    mnuRedirectVM.Visible = m_client.VoiceMailEnabled && ((ElriNiaManager)m_client.ActiveManager).VoiceMailPilot.Length > 0;
                                    mnuRedirectVM.Enabled = mnuRedirectVM.Visible && btnRedirect.Enabled;

                                }
                                else mnuCallNote.Visible = true;

                            }

                        }
                        else
                        {
                            mnuCallRemove.Visible = true;
                            mnuCmShow.Visible = false;
                        }
                    }
                }

                bool bcontactLookup;
                bcontactLookup = false;


                // Showing the contact needs an entry with a contact name, a contact manager, and a
                // CRM that allows the user to pop it. Otherwise the item stays disabled whichever
                // panel opened the menu.
                if (hPanel != null && m_client.ContactMgr != null && !string.IsNullOrEmpty(hPanel.ContactName) && m_client.Crm != null && (m_client.Crm.CanUserPop == true))
                {
                    bcontactLookup = true;
                }

                mnuCmShow.Enabled = bcontactLookup;


                return;
            }
            catch (Exception er)
            {
                Log("Form1.cmCalls_Popup: " + er.Message);
            }
        }

        /// <summary>
        /// The item handlers from here on act on the current device's number, skip a null device or
        /// empty number, and log both the message and the stack trace on failure.
        /// </summary>
        private void cmCamp_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dev = CurrentDevice;
                if ((dev != null))
                {
                    string targetNumber = dev.Number;
                    if ((targetNumber != null) && (targetNumber.Length > 0))
                    {
                        m_client.InitiateCamp(targetNumber);
                    }
                }
            }
            catch (Exception er)
            {
                Log("Form1.cmCamp_Click: " + er.Message);
                Log(er.StackTrace);
            }
        }

        private void cmChat_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dev = CurrentDevice;
                if ((dev != null))
                {
                    string targetNumber = dev.Number;
                    if (!String.IsNullOrEmpty(targetNumber))
                    {
                        m_client.ShowChatWindow(null, targetNumber);
                    }
                }
            }
            catch (Exception er)
            {
                Log("Form1.cmChat_Click: " + er.Message);
                Log(er.StackTrace);
            }
        }

        private void cmIM_Click(object sender, EventArgs e)
        {
            try
            {
                DeviceDescriptor dev = CurrentDevice;
                if ((dev != null))
                {
                    bool bResult = false;
                    string targetNumber = dev.Number;
                    if (!String.IsNullOrEmpty(targetNumber))
                    {
                        // Chat-invite permission is checked again at click time, not only when the
                        // menu was built.
                        bResult = m_client.CanChatInvite(targetNumber);
                        if (bResult == true)
                        {
                            m_client.ChatInvite(targetNumber);
                        }

                    }
                }
            }
            catch (Exception er)
            {
                Log("Form1.cmIM_Click: " + er.Message);
                Log(er.StackTrace);
            }

        }


        private void cmClrNote_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The selected index is range-checked and type-checked here, so a missing or
                // non-BLF panel just makes the click do nothing.
                if (tabBlfs.SelectedIndex >= 0 && tabBlfs.SelectedIndex < m_blfPanels.Count &&
                    m_blfPanels[tabBlfs.SelectedIndex] is BLFPanel)
                {
                    BLFPanel thisPanel;
                    thisPanel = (BLFPanel)m_blfPanels[tabBlfs.SelectedIndex];
                    if (thisPanel.CurrentLamp == null)
                    {
                        return;
                    }
                    string note;
                    note = thisPanel.GetNote();
                    // An empty or missing note means there is nothing to clear, and the other
                    // panels are not touched.
                    if (note == null || note.Length == 0)
                    {
                        return;
                    }

                    try
                    {
                        thisPanel.SetNote(string.Empty);

                        ContactItem contactItem;
                        // Other panels are refreshed through the contact that matches the lamp's
                        // number. With no matching contact, only this panel's note changes.
                        contactItem = m_client.FindContactByPhone(thisPanel.CurrentLamp.Number);
                        if (contactItem != null)
                        {
                            for (int i = 0; i < m_blfPanels.Count; i += 1)
                            {
                                // The panel just edited, and any entry that is not a BLFPanel, are
                                // skipped.
                                if (!(thisPanel.Equals(m_blfPanels[i])) && (m_blfPanels[i] is BLFPanel))
                                {
                                    ((BLFPanel)m_blfPanels[i]).UpdateNote(contactItem);
                                }
                            }

                        }
                    }
                    catch (Exception er)
                    {
                        LogUtil.Log("Clear Note Error: " + er.Message);
                    }
                }
            }
            catch (Exception er)
            {
                Log("Form1.cmClrNote_Click: " + er.Message);
            }
        }

        private void cmConf_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dev = CurrentDevice;
                if ((dev != null))
                {
                    string targetNumber = dev.Number;
                    if (targetNumber != null && targetNumber.Length > 0)
                    {
                        m_client.InitiateConference(targetNumber);
                    }
                }
            }
            catch (Exception er)
            {
                Log("Form1.cmConf_Click: " + er.Message);
                Log(er.StackTrace);
            }
        }

        private void cmDial_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dev = CurrentDevice;
                if ((dev != null))
                {
                    string targetNumber = dev.Number;
                    if ((targetNumber != null) && (targetNumber.Length > 0))
                    {
                        m_client.InitiateDial(targetNumber);
                    }
                }
            }
            catch (Exception er)
            {
                Log("Form1.cmDial_Click: " + er.Message);
                Log(er.StackTrace);
            }
        }

        private void cmEmail_Click(object sender, System.EventArgs e)
        {
            try
            {
                if ((CurrentDevice != null))
                {
                    ContactItem contact;
                    // The address comes from a fresh contact lookup at click time, not from the
                    // state when the menu opened.
                    contact = m_client.FindContactByPhone(CurrentDevice.Number);
                    if ((contact != null))
                    {
                        m_client.CreateEMail(contact.EMail);
                    }
                }
            }
            catch (Exception er)
            {
                Log("Form1.cmEmail_Click: " + er.Message);
                Log(er.StackTrace);
            }
        }

        private void cmFtp_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor dev = CurrentDevice;
                if ((dev != null))
                {
                    string target = dev.Number;
                    if (target != null && target.Length > 0)
                    {
                        m_client.ShowFtpWindow(target);
                    }
                }
            }
            catch (Exception er)
            {
                Log("Form1.cmFtp_Click: " + er.Message);
                Log(er.StackTrace);
            }
        }

        private void cmNote_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (tabBlfs.SelectedIndex >= 0 && tabBlfs.SelectedIndex < m_blfPanels.Count &&
                    m_blfPanels[tabBlfs.SelectedIndex] is BLFPanel)
                {
                    BLFPanel thisPanel;
                    thisPanel = (BLFPanel)m_blfPanels[tabBlfs.SelectedIndex];
                    if (thisPanel.CurrentLamp == null)
                    {
                        return;
                    }
                    CtiClientCommon.frmNote frmNote = new CtiClientCommon.frmNote();
                    // The note dialog is prefilled with the lamp's current note. Only an OK result
                    // writes the note back and copies it to the other BLF panels, the same way
                    // cmClrNote_Click does.
                    if (m_client.IsTypeB)
                    {
                        frmNote.SetTypeB();
                    }
                    frmNote.Note = thisPanel.GetNote();
                    DialogResult dlgResult = frmNote.ShowDialog(this);
                    if (dlgResult == DialogResult.OK)
                    {
                        try
                        {
                            thisPanel.SetNote(frmNote.Note);
                            ContactItem contactItem;
                            contactItem = m_client.FindContactByPhone(thisPanel.CurrentLamp.Number);
                            if (contactItem != null)
                            {
                                for (int i = 0; i < m_blfPanels.Count; i += 1)
                                {
                                    if (!(thisPanel.Equals(m_blfPanels[i])) && (m_blfPanels[i] is BLFPanel))
                                    {
                                        ((BLFPanel)m_blfPanels[i]).UpdateNote(contactItem);
                                    }
                                }

                            }
                        }
                        catch (Exception er)
                        {
                            LogUtil.Log("Update Note Error: " + er.Message);
                        }
                    }

                    // The dialog is disposed after both OK and cancel. Only an exception thrown
                    // outside the inner try would skip this.
                    frmNote.Dispose();
                }
            }
            catch (Exception er)
            {
                Log("Form1.cmNote_Click: " + er.Message);
            }
        }

        private void cmPhoneMsg_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if ((CurrentDevice != null))
                {
                    m_client.SendPhoneMessage(CurrentDevice.Number);
                }
            }
            catch (Exception er)
            {
                Log("Form1.cmPhoneMsg_Click: " + er.Message);
            }
        }

        private void cmAcd_Opening(object sender, CancelEventArgs e)
        {
            // With no ACD connection every item is disabled. The Tags are not set on this path, so
            // the visibility loop below uses whatever bools they already hold.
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
                // Each Tag stores the raw capability, while Enabled also depends on the agent
                // state. For example, CanRest true in WRAP_UP leaves Rest visible but disabled.
                cmLogin.Tag = m_acdConn.CanLogin;
                cmLogout.Enabled = m_acdConn.CanLogout;
                cmLogout.Tag = m_acdConn.CanLogout;
                cmRest.Enabled = m_acdConn.CanRest && !(m_acdConn.CurrentState == AcdAgentStates.WRAP_UP);
                cmRest.Tag = m_acdConn.CanRest;
                cmWrap.Enabled = m_acdConn.CanWrap && !(m_acdConn.CurrentState == AcdAgentStates.ACTIVE);
                cmWrap.Tag = m_acdConn.CanWrap;
                cmEmergency.Enabled = m_acdConn.CanEmergency;
                cmEmergency.Tag = m_acdConn.CanEmergency;

                cmWrap.Checked = false;
                cmRest.Checked = false;
                cmEmergency.Checked = false;

                // The check mark shows the current agent state: WRAP_UP checks Wrap, ACTIVE checks
                // Rest and EMERGENCY checks Emergency.
                if (m_acdConn.CurrentState == AcdAgentStates.WRAP_UP)
                {
                    cmWrap.Checked = true;
                }
                else if (m_acdConn.CurrentState == AcdAgentStates.ACTIVE)
                {
                    cmRest.Checked = true;
                }
                else if (m_acdConn.CurrentState == AcdAgentStates.EMERGENCY)
                {
                    cmEmergency.Checked = true;
                }
            }

            // Visibility follows the capability stored in each Tag. The cast needs every item in
            // cmAcd to be a ToolStripMenuItem whose Tag holds a bool, or this throws, because the
            // handler has no try block.
            foreach (ToolStripMenuItem mnu in cmAcd.Items)
            {
                mnu.Visible = (bool)mnu.Tag;
            }
        }
    }
}
