/*
 * Runs a compact phone window through two state fields: topState picks the upper view (calls, call
 * log, directory or TV) and botState picks the lower one (closed, dial pad or feature menu).
 * Handlers change a state or a view filter, reload contacts or the log when needed, and then call
 * buildBotScreen. buildBotScreen places the panels, sizes the window and calls tmrStatus_Tick,
 * which keeps the list's item count equal to the current view's row count. Telephony actions go to
 * m_client, and EnableButtons maps its feature mask onto the buttons on the UI thread. The video
 * handlers track the self pane rpSelf and the partner panes in m_children, then refresh the video
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using TorvoTix.Directory;
using LogUtil = TorvoTix.UdpEvent.LogUtil;
using Strings = Constants.Strings;

namespace CompactPhone
{
    // The screen states and button handlers of frmCPhoneBot, rebuilt from the fields and from the
    // calls the other pieces make (buildBotScreen, EnableButtons, LayoutButtons, EnableVideoButtons,
    // DigitPress, tmrStatus_Tick and the handlers the layout wires).
    public partial class frmCPhoneBot
    {
        #region Screen states

        /// <summary>
        /// Shows the panels of the current states: closed shows pnlClosed alone; otherwise the top
        /// screen (pnlTop, or pnlBack in the TV view) stands over pnlOpened, whose middle holds the
        /// dial pad (dial) or the feature buttons (menu). The list is refilled for the top state.
        /// </summary>
        internal void buildBotScreen()
        {
            // SuspendLayout pairs with ResumeLayout(true) below, so the panel moves and the window
            // resize are laid out once rather than after each change.
            SuspendLayout();
            if (botState == BottomStates.closed)
            {
                pnlTop.Visible = false;
                pnlBack.Visible = false;
                pnlOpened.Visible = false;
                pnlClosed.Visible = true;
                // The closed label shows the digits being dialled while there are any, and m_line2
                // otherwise.
                lblInfo.Text = string.IsNullOrEmpty(m_preDial) ? m_line2 : m_preDial;
                // The closed window shrinks to exactly the closed panel.
                ClientSize = pnlClosed.Size;
            }
            else
            {
                // The TV view uses pnlBack as its top screen in place of pnlTop, and the next line
                // hides whichever of the two is not used.
                Panel top = (topState == TopStates.TV) ? pnlBack : pnlTop;
                pnlClosed.Visible = false;
                (top == pnlBack ? pnlTop : pnlBack).Visible = false;
                top.Location = new Point(0, 0);
                top.Visible = true;
                // pnlOpened sits directly under the top panel, so its Y equals the top panel's
                // height; a top panel 120 high puts it at y 120.
                pnlOpened.Location = new Point(0, top.Height);
                pnlOpened.Visible = true;
                pnlDial.Visible = (botState == BottomStates.dial);
                pnlMenu.Visible = (botState == BottomStates.menu);
                // Width is the wider of the two panels and height is their sum; a 240x120 top over
                // a 220x200 pnlOpened gives a 240x320 client area.
                ClientSize = new Size(Math.Max(top.Width, pnlOpened.Width), top.Height + pnlOpened.Height);
            }

            // The title is set whether the phone is closed or open; the dial and TV views show the
            // digits being dialled, or the form's own Text when there are none.
            switch (topState)
            {
                case TopStates.CallLog: lblTitle.Text = Strings.GetString("CallLog"); break;
                case TopStates.Dir: lblTitle.Text = Strings.GetString("Directory"); break;
                default: lblTitle.Text = string.IsNullOrEmpty(m_preDial) ? Text : m_preDial; break;
            }
            // The directory tabs show only in the directory view and the log tabs only in the call
            // log view, but their checks are set every time, so they are correct when the view
            // opens.
            tbDir.Visible = tbContacts.Visible = tbPersonal.Visible = (topState == TopStates.Dir);
            tbAllCalls.Visible = tbMissed.Visible = tbInbound.Visible = tbOutbound.Visible = (topState == TopStates.CallLog);
            tbDir.Checked = (m_dirView == DirView.Company);
            tbContacts.Checked = (m_dirView == DirView.Shared);
            tbPersonal.Checked = (m_dirView == DirView.Personal);
            tbAllCalls.Checked = (m_logView == LogView.All);
            tbMissed.Checked = (m_logView == LogView.Missed);
            tbInbound.Checked = (m_logView == LogView.Inbound);
            tbOutbound.Checked = (m_logView == LogView.Outbound);
            ResumeLayout(true);

            // Clearing the list and then running the tick refills it with fresh empty items up to
            // the new view's row count, so no item from the previous view survives a switch.
            lbTop.Items.Clear();
            // Calling the tick directly updates the list now instead of at the next timer
            // interval; the null event argument is not used there.
            tmrStatus_Tick(tmrStatus, null);
            // Only the TV view refreshes the video buttons, since their state depends on which
            // panes are showing.
            if (topState == TopStates.TV)
                EnableVideoButtons();
        }

        /// <summary>
        /// Keeps one list item for each row of the current view (the calls, the call log or the
        /// directory), repaints the list and follows changes of the command mask.
        /// </summary>
        private void tmrStatus_Tick(object sender, EventArgs e)
        {
            // With no client, the tick does nothing at all, including the closed label.
            if (m_client == null)
                return;
            try
            {
                // EnableButtons runs only when the mask has changed, and it records m_lastMask
                // itself, so a steady mask costs one comparison per tick.
                TelephonyFeatures mask = m_client.CommandMask;
                if (mask != m_lastMask)
                    EnableButtons(mask);

                int count = 0;
                switch (topState)
                {
                    case TopStates.Dial:
                        // In SIP-only mode without CTI, the call view always shows one row,
                        // whatever the number of call entries.
                        if (m_client.CygnusSettings != null && m_client.CygnusSettings.SipOnly && !m_client.CygnusSettings.CtiMode)
                            count = 1;
                        else
                            count = m_client.CallEntries.Count;
                        break;
                    // These counts come from the lists that LoadLog and LoadContacts build; before
                    // the first load they are null and count as 0. The TV view keeps count 0, so
                    // its list empties.
                    case TopStates.CallLog: count = (m_curList == null) ? 0 : m_curList.Count; break;
                    case TopStates.Dir: count = (m_contacts == null) ? 0 : m_contacts.Count; break;
                }
                // Items are only added or removed at the end; for example, 2 items and a count of
                // 5 adds 3 items, and a count of 0 removes both.
                while (lbTop.Items.Count < count)
                    lbTop.Items.Add(new CallListBoxItem());
                while (lbTop.Items.Count > count)
                    lbTop.Items.RemoveAt(lbTop.Items.Count - 1);
                lbTop.Invalidate();
                // While closed, the info label is refreshed on every tick, so it follows changes
                // to m_line2.
                if (botState == BottomStates.closed)
                    lblInfo.Text = string.IsNullOrEmpty(m_preDial) ? m_line2 : m_preDial;
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so the timer keeps firing on later ticks.
                LogUtil.Log("frmCPhoneBot.tmrStatus_Tick Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills m_contacts from the directory chosen by m_dirView, keyed by name, a tab and the
        /// unique id. A missing company directory or contact list leaves it empty.
        /// </summary>
        private void LoadContacts()
        {
            ContactList list = null;
            switch (m_dirView)
            {
                case DirView.Company:
                    // The company directory itself may be missing; then list stays null and the
                    // view shows no rows.
                    if (m_client.CompanyDirectory != null) list = m_client.CompanyDirectory.Entries;
                    break;
                case DirView.Shared: list = m_client.SharedContacts; break;
                case DirView.Personal: list = m_client.PersonalContacts; break;
            }
            // m_contacts is replaced before the null check, so the contacts of the previous view
            // never carry over into an empty one.
            m_contacts = new SortedList<string, ContactItem>();
            if (list == null)
                return;
            foreach (ContactItem item in list)
            {
                // The id keeps two contacts of one name apart.
                string key = item.Name + "\t" + item.UniqueID;
                // When two entries have the same name and id, only the first is kept, because a
                // duplicate key would make Add throw.
                if (!m_contacts.ContainsKey(key))
                    m_contacts.Add(key, item);
            }
        }

        /// <summary>
        /// Rebuilds m_curList from the call log, filtered by m_logView and kept in the log's order.
        /// tmrStatus_Tick and btnAnswer_Click both map list rows to it by index.
        /// </summary>
        private void LoadLog()
        {
            // The new list is made before the null check, so an absent log shows no rows rather
            // than old ones.
            m_curList = new List<ElriNia.LogEntry>();
            ElriNia.CallLog log = m_client.CallLog;
            if (log == null)
                return;
            foreach (ElriNia.LogEntry entry in log.LogEntries)
            {
                bool show;
                switch (m_logView)
                {
                    // A missed call is an inbound entry with zero duration; an inbound call of any
                    // duration also shows under Inbound.
                    case LogView.Missed: show = !entry.Outbound && entry.Duration == 0; break;
                    case LogView.Inbound: show = !entry.Outbound; break;
                    case LogView.Outbound: show = entry.Outbound; break;
                    default: show = true; break;
                }
                if (show)
                    m_curList.Add(entry);
            }
        }

        /// <summary>
        /// A digit goes to the phone while a call is up (tones); otherwise it is added to the
        /// number being dialled. The index is the digit's position in dialpad, the ButtonIds of
        /// the dial pad (10 is *, 11 is #).
        /// </summary>
        internal void DigitPress(int digit)
        {
            // An index outside dialpad, or no client, is ignored.
            if (digit < 0 || digit >= dialpad.Length || m_client == null)
                return;
            // While a call is up, the digit goes to the phone by its ButtonIds value and is not
            // added to the digits being dialled.
            if (m_client.ActiveEntry != null)
            {
                m_client.KeyPress((ButtonIds)digit);
                return;
            }
            // The dialpad entry at this index is appended to m_preDial, which the title, the
            // closed label and btnAnswer_Click read.
            m_preDial += dialpad[digit];
            // A digit typed on a closed phone opens it at the dial pad.
            if (botState == BottomStates.closed)
                botState = BottomStates.dial;
            // The TV view stays in place while digits are typed; any other top view returns to the
            // call list.
            topState = (topState == TopStates.TV) ? topState : TopStates.Dial;
            buildBotScreen();
        }

        private void dialKey_Click(object sender, EventArgs e)
        {
            // Each dial key's Tag holds its dialpad index as a boxed int; a Tag of any other type
            // makes this cast throw.
            DigitPress((int)((Control)sender).Tag);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Enables each button by its feature bit of the mask, as the other main windows do; all
        /// are off while a destination is being chosen.
        /// </summary>
        internal void EnableButtons(TelephonyFeatures mask)
        {
            // A call from another thread is posted to the UI thread with BeginInvoke and returns
            // at once, so the code below only ever runs on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new EnableCommandsEvent(EnableButtons), new object[] { mask });
                return;
            }
            // The mask is recorded before anything can throw, so tmrStatus_Tick does not call
            // again for the same mask after a failure.
            m_lastMask = mask;
            try
            {
                // While a destination is being chosen, on is false and every button that tests it
                // is disabled.
                bool on = !m_client.DestinationActive;
                btnAns.Enabled = on && (mask & TelephonyFeatures.Answer) != 0;
                btnHold.Enabled = on && (mask & TelephonyFeatures.Hold) != 0;
                btnTransfer.Enabled = on && (mask & TelephonyFeatures.Transfer) != 0;
                btnHangup.Enabled = on && (mask & TelephonyFeatures.Drop) != 0;
                btnDial.Enabled = on && (mask & TelephonyFeatures.Dial) != 0;
                btnConf.Enabled = on && (mask & TelephonyFeatures.Conference) != 0;
                btnPage.Enabled = on && (mask & TelephonyFeatures.Page) != 0;
                btnPark.Enabled = on && (mask & TelephonyFeatures.Park) != 0;
                btnUnpark.Enabled = on && (mask & TelephonyFeatures.Unpark) != 0;
                btnFwd.Enabled = on && (mask & TelephonyFeatures.Forward) != 0;
                btnDND.Enabled = on && (mask & TelephonyFeatures.DoNotDisturb) != 0;
                btnDirPickup.Enabled = on && (mask & TelephonyFeatures.Pickup) != 0;
                // Both group pickups follow the plain pickup feature; they have no bit of their own.
                btnGrpPickup.Enabled = btnDirPickup.Enabled;
                btnOtherGrp.Enabled = btnDirPickup.Enabled;
                btnBarge.Enabled = on && (mask & TelephonyFeatures.BargeIn) != 0;
                btnMusic.Enabled = on && (mask & TelephonyFeatures.BackgroundMusic) != 0;
                btnVoiceOver.Enabled = on && (mask & TelephonyFeatures.VoiceOver) != 0;
                btnCustMsg.Enabled = on && (mask & TelephonyFeatures.CustomMessage) != 0;
                btnAutoCB.Enabled = on && (mask & TelephonyFeatures.AutoCallback) != 0;
                btnAutoRedial.Enabled = on && (mask & TelephonyFeatures.AutoRedial) != 0;
                btnCBReq.Enabled = on && (mask & TelephonyFeatures.CallbackRequest) != 0;
                btnVoiceMail.Enabled = on && (mask & TelephonyFeatures.VoiceMail) != 0;
                btnRedirect.Enabled = on && (mask & TelephonyFeatures.Redirect) != 0;
                btnNight.Enabled = on && (mask & TelephonyFeatures.NightMode) != 0;
                // Recording is not in the mask; it needs the client's record setting and an active
                // call.
                btnRecord.Enabled = on && m_client.CanRecord && m_client.ActiveEntry != null;
                // Redial needs dialing allowed and no call to drop.
                btnRedial.Enabled = btnDial.Enabled && !btnHangup.Enabled;
                // Notes follow the hang-up button, that is, whether there is a call to drop.
                btnNote.Enabled = btnHangup.Enabled;
                // Switching login is allowed only with no calls at all.
                btnSwitch.Enabled = on && m_client.CanSwitchLogin && m_client.Calls.Count == 0;
                btnCustomWindow.Enabled = on && m_client.AllowCustomWindow;
                btnHead.Enabled = on && m_client.CanToggleHeadset;
                // The combined answer button serves both answering and dialling, so either feature
                // enables it.
                btnAnswer.Enabled = on && (btnAns.Enabled || btnDial.Enabled);
                // The combined drop button also clears the digits being dialled, so it stays
                // enabled while there are digits even with no call to drop.
                btnDrop.Enabled = on && (btnHangup.Enabled || !string.IsNullOrEmpty(m_preDial));
            }
            catch (Exception ex)
            {
                // After a failure, the buttons already set keep their new state and the rest keep
                // their old one.
                LogUtil.Log("frmCPhoneBot.EnableButtons Error: " + ex.Message);
            }
        }

        /// <summary>
        /// The feature panel holds the buttons of the enabled function keys, as BindButtons bound
        /// them; the headset and custom window buttons also need their client setting.
        /// </summary>
        internal void LayoutButtons()
        {
            // Every item is hidden first, so an item that is not the action of an enabled function
            // key stays hidden.
            pnlButtons.SuspendLayout();
            foreach (ToolStripItem item in pnlButtons.Items)
                item.Visible = false;
            foreach (AcceleratorKey key in m_client.FunctionKeys)
            {
                // Keys whose action is not a toolbar button, and disabled keys, add nothing to the
                // panel.
                ToolStripButton button = key.Action as ToolStripButton;
                if (button == null || !key.Enabled)
                    continue;
                if (button == btnHead && !m_client.HasHeadset)
                    continue;
                if (button == btnCustomWindow && !m_client.AllowCustomWindow)
                    continue;
                // The tooltip is the key's string, a dash and the description; a key with no key
                // code shows its description alone.
                button.ToolTipText = (key.Key == Keys.None) ? key.Description : key.ToKeyString() + " - " + key.Description;
                button.Visible = true;
            }
            pnlButtons.ResumeLayout(true);
            // The headset button's text is set after layout, once its visibility is known.
            SetHeadsetText();
        }

        private void btnAnswer_Click(object sender, EventArgs e)
        {
            // Priority order: answer an offering call, else dial the typed digits, else dial the
            // selected directory row, else dial the selected log row.
            if (m_client.FindOfferingCall() != null)
                m_client.HandleAnswer();
            else if (!string.IsNullOrEmpty(m_preDial))
            {
                // The digits are cleared after dialling and the screen is rebuilt, so the title
                // and label drop them.
                m_client.InitiateDial(m_preDial);
                m_preDial = string.Empty;
                buildBotScreen();
            }
            else if (topState == TopStates.Dir && lbTop.SelectedIndex >= 0 && lbTop.SelectedIndex < lbTop.Items.Count)
                m_client.InitiateDial(((CallListBoxItem)lbTop.SelectedItem).Line2);
            else if (topState == TopStates.CallLog && lbTop.SelectedIndex >= 0 && lbTop.SelectedIndex < m_curList.Count)
                m_client.InitiateDial(m_curList[lbTop.SelectedIndex].Number);
        }

        private void btnDrop_Click(object sender, EventArgs e)
        {
            // Digits being dialled are cleared before any call is dropped.
            if (!string.IsNullOrEmpty(m_preDial))
            {
                m_preDial = string.Empty;
                // Rebuilding the screen removes the cleared digits from the title and label; no
                // call is dropped on this press.
                buildBotScreen();
            }
            else
                m_client.HandleDrop();
        }

        private void btnDir_Click(object sender, EventArgs e)
        {
            // A second press returns to the call view; each entry into the directory reloads the
            // contacts, so changes to the lists show up.
            topState = (topState == TopStates.Dir) ? TopStates.Dial : TopStates.Dir;
            if (topState == TopStates.Dir)
                LoadContacts();
            buildBotScreen();
        }

        private void btnCallLog_Click(object sender, EventArgs e)
        {
            topState = (topState == TopStates.CallLog) ? TopStates.Dial : TopStates.CallLog;
            if (topState == TopStates.CallLog)
                LoadLog();
            buildBotScreen();
        }

        private void tbDir_Click(object sender, EventArgs e)
        {
            // Any sender other than the shared or personal tab selects the company directory.
            m_dirView = (sender == tbContacts) ? DirView.Shared : (sender == tbPersonal) ? DirView.Personal : DirView.Company;
            LoadContacts();
            buildBotScreen();
        }

        private void tbLog_Click(object sender, EventArgs e)
        {
            // Any sender other than the three filter tabs selects all calls.
            m_logView = (sender == tbMissed) ? LogView.Missed : (sender == tbInbound) ? LogView.Inbound
                : (sender == tbOutbound) ? LogView.Outbound : LogView.All;
            LoadLog();
            buildBotScreen();
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            // This toggles between menu and dial pad; from a closed phone it opens at the menu.
            botState = (botState == BottomStates.menu) ? BottomStates.dial : BottomStates.menu;
            buildBotScreen();
        }

        /// <summary>
        /// Opens a closed phone at the dial pad; on an open phone it dials the digits entered.
        /// </summary>
        private void mnuOpen_Click(object sender, EventArgs e)
        {
            // A closed phone only opens here; it does not dial.
            if (botState == BottomStates.closed)
            {
                botState = BottomStates.dial;
                buildBotScreen();
            }
            else if (!string.IsNullOrEmpty(m_preDial))
                btnAnswer_Click(btnAnswer, e);
        }

        private void mnuClose_Click(object sender, EventArgs e)
        {
            botState = BottomStates.closed;
            buildBotScreen();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Closing from the picture button works the same as the menu item.
            mnuClose_Click(sender, e);
        }

        private void picMax_Click(object sender, EventArgs e)
        {
            // Dial turns to menu, and any other state, including closed, turns to the dial pad.
            botState = (botState == BottomStates.dial) ? BottomStates.menu : BottomStates.dial;
            buildBotScreen();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            // m_exit is set before the client shuts down.
            m_exit = true;
            m_client.Shutdown();
        }

        private void mnuWindow_Click(object sender, EventArgs e)
        {
            m_client.WindowMode = GuiMode.Window;
        }

        private void mnuToolbar_Click(object sender, EventArgs e)
        {
            m_client.WindowMode = GuiMode.Toolbar;
        }

        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_client.ShowHelpFile(HELP_FILE);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The using block disposes the modal about box once it closes.
            using (frmAbout about = new frmAbout(this, Application.ProductVersion, string.Empty))
                about.ShowDialog(this);
        }

        private CallTableEntry SelectedCall()
        {
            // Only the call view maps rows to call entries, so any other view, no selection, or an
            // index past the entries gives null.
            if (topState != TopStates.Dial || lbTop.SelectedIndex < 0 || lbTop.SelectedIndex >= m_client.CallEntries.Count)
                return null;
            return m_client.CallEntries[lbTop.SelectedIndex];
        }

        private void cmNote_Click(object sender, EventArgs e)
        {
            CallTableEntry entry = SelectedCall();
            if (entry != null)
                m_client.EditNote(entry);
        }

        private void cmRedirect_Click(object sender, EventArgs e)
        {
            CallTableEntry entry = SelectedCall();
            if (entry != null)
                m_client.HandleRedirect(entry);
        }

        private void cmRemove_Click(object sender, EventArgs e)
        {
            CallTableEntry entry = SelectedCall();
            // Only entries that are not live calls can be removed from the list.
            if (entry != null && !entry.IsCall)
            {
                m_client.CallEntries.Remove(entry);
                buildBotScreen();
            }
        }

        // The feature buttons, as the other main windows run them.
        private void btnAns_Click(object sender, EventArgs e) { m_client.HandleAnswer(); }
        private void btnHold_Click(object sender, EventArgs e) { m_client.HandleHold(); }
        private void btnHangup_Click(object sender, EventArgs e) { m_client.HandleDrop(); }
        private void btnDial_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(m_preDial))
                btnAnswer_Click(sender, e);
            else
            {
                botState = BottomStates.dial;
                buildBotScreen();
            }
        }
        private void Destination(DestinationStates state)
        {
            // A new destination is not started while one is already being chosen.
            if (!m_client.DestinationActive)
                m_client.EnableDestination(state);
        }
        private void btnTransfer_Click(object sender, EventArgs e) { Destination(DestinationStates.Transfer); }
        private void btnConf_Click(object sender, EventArgs e) { Destination(DestinationStates.Conference); }
        private void btnPark_Click(object sender, EventArgs e) { Destination(DestinationStates.Park); }
        private void btnUnpark_Click(object sender, EventArgs e) { Destination(DestinationStates.Unpark); }
        private void btnPage_Click(object sender, EventArgs e) { Destination(DestinationStates.Page); }
        private void btnFwd_Click(object sender, EventArgs e) { Destination(DestinationStates.Forward); }
        private void btnDirPickup_Click(object sender, EventArgs e) { Destination(DestinationStates.Pickup); }
        private void btnGrpPickup_Click(object sender, EventArgs e) { if (!m_client.DestinationActive) m_client.GroupPickup(false); }
        private void btnOtherGrp_Click(object sender, EventArgs e) { if (!m_client.DestinationActive) m_client.GroupPickup(true); }
        private void btnBarge_Click(object sender, EventArgs e) { Destination(DestinationStates.Barge); }
        private void btnCustMsg_Click(object sender, EventArgs e) { Destination(DestinationStates.CustMsg); }
        /// <summary>
        /// Do not disturb starts even while another destination is active, since it has no such
        /// check.
        /// </summary>
        private void btnDND_Click(object sender, EventArgs e) { m_client.EnableDestination(DestinationStates.Dnd); }
        /// <summary>
        /// Night mode, redirect and voice mail act only while their buttons are enabled.
        /// </summary>
        private void btnNight_Click(object sender, EventArgs e) { if (btnNight.Enabled) m_client.EnableDestination(DestinationStates.Night); }
        private void btnRedirect_Click(object sender, EventArgs e) { if (btnRedirect.Enabled) m_client.EnableDestination(DestinationStates.Redirect); }
        private void btnVoiceMail_Click(object sender, EventArgs e) { if (btnVoiceMail.Enabled) m_client.TransferVoiceMail(); }
        private void btnVoiceOver_Click(object sender, EventArgs e) { m_client.HandleVoiceOver(); }
        private void btnMusic_Click(object sender, EventArgs e) { m_client.HandleBackgroundMusic(); }
        private void btnAutoCB_Click(object sender, EventArgs e) { m_client.HandleAutoCallback(); }
        private void btnCBReq_Click(object sender, EventArgs e) { m_client.HandleCallbackRequest(); }
        private void btnAutoRedial_Click(object sender, EventArgs e) { m_client.HandleAutoRedial(); }
        /// <summary>
        /// Last-number redial dials the newest outbound entry of the call log.
        /// </summary>
        private void btnRedial_Click(object sender, EventArgs e)
        {
            if (m_client.CallLog == null)
                return;
            List<ElriNia.LogEntry> entries = m_client.CallLog.LogEntries;
            // The log is walked from its end, so the last matching entry in LogEntries is dialled;
            // entries with an empty number are skipped, and no match does nothing.
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                if (entries[i].Outbound && !string.IsNullOrEmpty(entries[i].Number))
                {
                    m_client.InitiateDial(entries[i].Number);
                    return;
                }
            }
        }
        /// <summary>
        /// Recording is toggled with false as its only argument.
        /// </summary>
        private void btnRecord_Click(object sender, EventArgs e) { m_client.ToggleRecording(false); }
        private void btnNote_Click(object sender, EventArgs e)
        {
            if (m_client.ActiveEntry != null)
                m_client.EditNote(m_client.ActiveEntry);
        }
        private void btnMsg_Click(object sender, EventArgs e) { m_client.QuickMessageProcessing.BeginMessage(string.Empty); }
        private void btnPhoneMsg_Click(object sender, EventArgs e) { m_client.SendPhoneMessage(string.Empty); }
        /// <summary>
        /// Chat and sharing open only when the client has collaboration.
        /// </summary>
        private void btnChat_Click(object sender, EventArgs e) { if (m_client.HasCollaboration) m_client.ShowChatWindow(null, null); }
        private void btnShare_Click(object sender, EventArgs e) { if (m_client.HasCollaboration) m_client.ShowSharingWindow(null, RtcSessionType.Application); }
        private void btnWhiteboard_Click(object sender, EventArgs e) { if (m_client.HasCollaboration) m_client.ShowSharingWindow(null, RtcSessionType.Whiteboard); }
        private void btnFTP_Click(object sender, EventArgs e) { m_client.ShowFtpWindow(null); }
        private void btnDataConf_Click(object sender, EventArgs e) { m_client.ShowDataConference(string.Empty); }
        private void mnuShareEnd_Click(object sender, EventArgs e) { m_client.EndSharing(); }
        private void btnHead_Click(object sender, EventArgs e)
        {
            // The headset flag flips only when toggling is allowed, and the text follows it.
            if (m_client.CanToggleHeadset)
            {
                m_client.UseHeadset = !m_client.UseHeadset;
                SetHeadsetText();
            }
        }
        private void btnSwitch_Click(object sender, EventArgs e)
        {
            // The rest runs only when switching is allowed and SwitchLoginMode reports success.
            if (m_client.CanSwitchLogin && m_client.SwitchLoginMode())
            {
                // The image follows the new mode, and the layout and enabled states are rebuilt
                // for that mode's keys and mask.
                btnSwitch.Image = m_client.CtiMode ? bmpCti : bmpSoft;
                LayoutButtons();
                EnableButtons(m_client.CurrentMask);
            }
        }

        #endregion

        #region Video

        /// <summary>
        /// Add stays enabled while a partner pane is free; Play while a pane is shown.
        /// </summary>
        internal void EnableVideoButtons()
        {
            // Preview is offered only while the self pane is hidden, and masking only while it
            // shows.
            btnPreview.Enabled = !rpSelf.Visible;
            btnMask.Enabled = rpSelf.Visible;
            int kids = 0;
            for (int i = 0; i < m_children.Count; i++)
                if (m_children[i].Visible) kids++;
            // Pause needs a visible pane and no pause in effect; Play needs a partner or a paused
            // self pane; Stop needs a partner or the self pane.
            btnPause.Enabled = !m_paused && (kids > 0 || rpSelf.Visible);
            btnPlay.Enabled = kids > 0 || (m_paused && rpSelf.Visible);
            btnStop.Enabled = kids > 0 || btnMask.Enabled;
            // Add stays enabled while some partner pane is hidden; with 3 panes and 2 visible, it
            // is enabled.
            btnAdd.Enabled = kids < m_children.Count;
        }

        private void btnVideo_Click(object sender, EventArgs e)
        {
            // The return states are saved only when entering from outside the TV view, so a second
            // press inside it does not overwrite them with TV.
            if (topState != TopStates.TV)
            {
                prevTopState = topState;
                prevBottomState = botState;
            }
            SetVideoMode();
        }

        /// <summary>
        /// Leaves the TV view for the states it was entered from, once the video has ended.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            // When CloseVideo returns true, the TV view stays as it is.
            if (CloseVideo())
                return;
            // A saved TV state falls back to the call view.
            topState = (prevTopState == TopStates.TV) ? TopStates.Dial : prevTopState;
            botState = prevBottomState;
            buildBotScreen();
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            if (m_client.HasVideo)
            {
                // The pane is shown before VideoShowSelf, which gets its first child's handle and
                // size; a null result hides it again, otherwise the returned handle is kept in Tag
                // for VideoEndSelf.
                rpSelf.Visible = true;
                string handle = m_client.VideoShowSelf(rpSelf.Controls[0].Handle, rpSelf.Controls[0].Width, rpSelf.Controls[0].Height);
                if (handle == null)
                    rpSelf.Visible = false;
                else
                    rpSelf.Tag = handle;
            }
            EnableVideoButtons();
        }

        private void btnMask_Click(object sender, EventArgs e)
        {
            if (rpSelf.Tag != null)
            {
                // The self video is ended by the handle stored when the preview started, and
                // clearing Tag stops later pauses from reaching it.
                m_client.VideoEndSelf(Convert.ToString(rpSelf.Tag));
                rpSelf.Tag = null;
                rpSelf.Visible = false;
            }
            EnableVideoButtons();
        }

        private void btnMirror_Click(object sender, EventArgs e)
        {
            // Each press flips the mirror flag and passes the new value on.
            m_mirror = !m_mirror;
            m_client.VideoMirrorSelf(m_mirror);
        }

        /// <summary>
        /// Sets m_paused, pauses or resumes the self video when it shows with a handle, and stops
        /// or resumes every partner whose Tag holds partner info, visible or not.
        /// </summary>
        private void PauseAll(bool pause)
        {
            m_paused = pause;
            if (rpSelf.Visible && rpSelf.Tag != null)
                m_client.VideoPauseSelf(m_paused);
            for (int i = 0; i < m_children.Count; i++)
            {
                if (m_children[i].Tag is VideoPartnerInfo)
                {
                    VideoPartnerInfo partner = (VideoPartnerInfo)m_children[i].Tag;
                    if (m_paused)
                        m_client.VideoStop(partner.Handle);
                    else
                        m_client.VideoResume(partner.Handle);
                }
            }
            EnableVideoButtons();
        }

        /// <summary>
        /// Pause toggles, so pressing it again resumes; Play only resumes.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e) { PauseAll(!m_paused); }
        private void btnPlay_Click(object sender, EventArgs e) { PauseAll(false); }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Stop ends the self video and every visible partner, clearing each Tag so that
            // PauseAll and mnuEndCall skip those panes.
            if (rpSelf.Visible && rpSelf.Tag != null)
            {
                m_client.VideoEndSelf(Convert.ToString(rpSelf.Tag));
                rpSelf.Tag = null;
                rpSelf.Visible = false;
            }
            for (int i = 0; i < m_children.Count; i++)
            {
                if (m_children[i].Visible && m_children[i].Tag is VideoPartnerInfo)
                {
                    m_client.VideoEnd((VideoPartnerInfo)m_children[i].Tag);
                    m_children[i].Tag = null;
                    m_children[i].Visible = false;
                }
            }
            EnableVideoButtons();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Add invites with an empty string.
            VideoInvite(string.Empty);
        }

        private void cmVideo_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Tag records which pane opened the menu so mnuEndCall can find it; with no source
            // control, the menu does not open.
            cmVideo.Tag = cmVideo.SourceControl;
            if (cmVideo.Tag == null)
                e.Cancel = true;
        }

        private void mnuEndCall_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_children.Count; i++)
            {
                // Only the pane that opened the menu, and only when it holds partner info, is
                // ended and hidden.
                if (m_children[i] == cmVideo.Tag && m_children[i].Tag is VideoPartnerInfo)
                {
                    m_client.VideoEnd((VideoPartnerInfo)m_children[i].Tag);
                    m_children[i].Tag = null;
                    m_children[i].Visible = false;
                }
            }
            // Clearing Tag stops a later click from acting on the old pane.
            cmVideo.Tag = null;
            EnableVideoButtons();
        }

        /// <summary>
        /// The small size shows the self pane and one partner on the two-screen skin; the large
        /// size shows all four panes on the four-screen skin.
        /// </summary>
        private void mnuSmall_Click(object sender, EventArgs e)
        {
            mnuSmall.Checked = true;
            mnuLarge.Checked = false;
            // SizeVideo takes the two-pane width and skin; the large item passes the four-pane
            // ones.
            SizeVideo(VIDEO2_WIDTH, m_bmpVid2);
        }

        private void mnuLarge_Click(object sender, EventArgs e)
        {
            mnuSmall.Checked = false;
            mnuLarge.Checked = true;
            SizeVideo(VIDEO4_WIDTH, m_bmpVid4);
        }

        private void SizeVideo(int width, Bitmap skin)
        {
            // A skin's width overrides the given width; with no skin, the previous background
            // image is kept.
            pnlBack.Width = (skin != null) ? skin.Width : width;
            if (skin != null)
                pnlBack.BackgroundImage = skin;
            // The exit button is placed 24 pixels left of the panel's right edge.
            btnExit.Left = pnlBack.Width - 24;
            // The screen is rebuilt only once the form is loaded and in the TV view, so the new
            // width resizes the window.
            if (loaded && topState == TopStates.TV)
                buildBotScreen();
        }

        #endregion
    }
}
