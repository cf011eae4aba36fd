/*
 * Drives the docked toolbar form's speed-dial drop-down, its toolbar and menu click routing,
 * button hover colours, a global hotkey, and dialing a number highlighted in another window.
 * LoadDirList builds speedTree from the client's speed-dial ids. populateSpeedDialList then copies
 * those nodes into cbtDir.TreeDropDown behind a placeholder at index 0, so drop-down index i lines
 * up with speedTree index i - 1. Listener_EntryChanged and SpeedDialAdded move themselves onto the
 * UI thread and then either patch one node or rebuild the list. For highlighted dial,
 * HookMouseMoved sends WM_COPY to the window under a right click with m_clipping raised, so
 * ClipboardChanged and ClipboardUpdate can put the copied digits into cbNumber. Most toolbar
 * clicks forward to m_client, and many are gated on DestinationActive.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CtiClientCommon;
using TorvoTix.QuickMessage;
using TorvoTix.Controls;
using TorvoTix.Directory;
using Microsoft.Win32;
using ElriNia;
using UtilityLibrary;
using UtilityLibrary.Combos;
using TorvoTix.UdpEvent;
using Constants;
using PresenceCommon;
using ShellLib;
using static TorvoTix.Controls.PopupNotify;
using CustomControls.Tree;
using Tree = CustomControls.Tree.Tree;


namespace Assistant
{
	public partial class frmAssist : System.Windows.Forms.Form
	{
        /// <summary>
        /// Rebuilds speedTree from scratch out of m_client.SpeedDialList, in list order, through
        /// AddSortedTreeNode. Ids with no matching contact are skipped, and so are hidden contacts.
        /// If anything throws, it is logged and populateSpeedDialList is skipped, so the drop-down
        /// keeps its previous contents.
        /// </summary>
        internal virtual void LoadDirList()
        {
            try
            {
                int i;
                ContactItem ci;
                Tree tn, subNode;

                int iIndex = 0;

                speedTree = new Tree();
                speedTree.Nodes.Clear();
                for (i = 0; i < m_client.SpeedDialList.Count; i++)
                {
                    bool foundEntry = false;
                    // FindContactById can return null for an id with no contact, which is why
                    // foundEntry gates the ci access below.
                    ci = m_client.FindContactById(m_client.SpeedDialList[i]);
                    if (ci != null)
                        foundEntry = true;

                    if ((foundEntry) && (!ci.IsHidden))
                    {
                        // A contact with an empty name is labelled by its number instead. For
                        // example, Name "" and Number "2001" gives a node with the text "2001".
                        if (ci.Name.ToString().Length > 0)
                            tn = speedTree.AddSortedTreeNode(ci.Name.ToString());
                        else
                            tn = speedTree.AddSortedTreeNode(ci.Number);

                        // Every top-level node carries its ContactItem in Tag.
                        // populateSpeedDialList and Listener_EntryChanged cast Tag to ContactItem
                        // and depend on this.
                        tn.Tag = ci;

                        AlternateList tmpAltList = ci.AlternateNumbers;
                        AlternateNumber an = null;

                        // Each alternate number becomes a child labelled "Type - Number" and
                        // tagged with the AlternateNumber itself. cbNumber_TextChanged tells child
                        // nodes apart from contact nodes by this Tag type.
                        for (iIndex = 0; iIndex < tmpAltList.Count; iIndex++)
                        {
                            an = tmpAltList[iIndex];

                            subNode = tn.AddSortedTreeNode(an.Type + " - " + an.Number);
                            subNode.Tag = an;
                        }
                    }
                }
				populateSpeedDialList();
            }
            catch (Exception ex)
            {
                LogUtil.Log(ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

		/// <summary>
		/// Rebuilds the drop-down as the localized "NewEntry" placeholder followed by every
		/// speedTree node. It first remembers the selected contact's UniqueID and afterwards
		/// reselects the node with the same id, so the selection survives a reload. When no contact
		/// is left, cbtDir.Value is cleared instead.
		/// </summary>
		private void populateSpeedDialList()
		{
            LogUtil.Log("Populate Speed Dial with node count = " + speedTree.Nodes.Count.ToString());
            string selText = string.Empty;
            // Only a contact node supplies a key to restore. When an alternate-number child or the
            // placeholder is selected, selText stays empty and no id matching is done.
            if ((cbtDir.TreeDropDown.SelectedNode != null) && (cbtDir.TreeDropDown.SelectedNode.Tag is ContactItem))
                selText = ((ContactItem)cbtDir.TreeDropDown.SelectedNode.Tag).UniqueID;

			cbtDir.TreeDropDown.Nodes.Clear();
			cbtDir.TreeDropDown.Nodes.Add(Strings.GetString("NewEntry"));

            // populate the Speed Dial list with the modified Tree Items
			for (int i = 0; i < speedTree.Nodes.Count; i++)
				cbtDir.TreeDropDown.Nodes.Add(speedTree.Nodes[i]);

            if (cbtDir.TreeDropDown.Nodes.Count > 1)
            {
                if (selText.Length > 0)
                {
                    // The search starts at 1 to skip the placeholder. The placeholder has no Tag,
                    // and the null check guards the ContactItem cast.
                    for (int i = 1; i < cbtDir.TreeDropDown.Nodes.Count; i++)
                    {
                        if ((cbtDir.TreeDropDown.Nodes[i].Tag != null) &&
                            (((ContactItem)cbtDir.TreeDropDown.Nodes[i].Tag).UniqueID.Equals(selText)))
                        {
                            cbtDir.TreeDropDown.SelectedNode = (Tree)cbtDir.TreeDropDown.Nodes[i];
                            break;
                        }
                    }
                }

                // Falls back to index 1, the first real contact, so a non-empty list always ends
                // with a selection.
                if (cbtDir.TreeDropDown.SelectedNode == null)
                    cbtDir.TreeDropDown.SelectedNode = cbtDir.TreeDropDown.Nodes[1];

                // Runs the selection handler directly with null sender and args, so that handler
                // has to accept nulls.
                TreeDropDown_AfterSelect(null, null);
            }
            else
                cbtDir.Value = string.Empty;
        }
        
		/// <summary>
		/// Reacts to a changed contact, and when called off the UI thread it re-posts itself with
		/// BeginInvoke. It finds the first drop-down node whose contact has the same UniqueID. If
		/// the name is unchanged, non-empty and the contact is not hidden, it patches the matching
		/// speedTree node and repopulates. Otherwise it calls LoadDirList, because the label, the
		/// sort position or the visibility can change. If no node matches, nothing happens.
		/// </summary>
		private void Listener_EntryChanged(ContactItem entry)
		{
            if (InvokeRequired)
            {
                EntryChangedEvent ece = new EntryChangedEvent(Listener_EntryChanged);
                this.BeginInvoke(ece, new object[] { entry });
            }
            else
            {
                try
                {
                    ContactItem ci = null;
                    Tree tn = null;
                    Tree subNode = null;
                    int i = 0;

                    // Index 0 is the placeholder and is skipped. An exception for one node is
                    // logged by the inner catch, and the loop goes on to the next node.
                    for (i = 1; i < cbtDir.TreeDropDown.Nodes.Count; i++)
                    {
                        try
                        {
                            tn = (Tree)cbtDir.TreeDropDown.Nodes[i];
                            ci = (ContactItem)cbtDir.TreeDropDown.Nodes[i].Tag;

                            if ((ci != null) && (ci.UniqueID == entry.UniqueID))
                            {
                                Console.WriteLine("Speed Node = " + speedTree.Nodes[i - 1].Text);
                                bool mustReload = false;

                                // The comparison ignores case. Renaming "smith" to "Smith"
                                // therefore takes the in-place path: the text is rewritten with
                                // the new casing, and the node is not re-sorted.
                                if (String.Compare(entry.Name.ToString(), tn.Text, true) != 0)
                                    mustReload = true;
                                else if ((entry.Name.ToString().Length == 0) || (entry.IsHidden))
                                    mustReload = true;

                                if (!mustReload)
                                {
                                    // Uses i - 1 because drop-down index i maps to speedTree index
                                    // i - 1 past the placeholder. An index that is out of range
                                    // throws, and the inner catch logs it.
                                    tn = (Tree)speedTree.Nodes[i - 1];

                                    tn.Tag = entry;
                                    tn.Text = entry.Name.ToString();
                                    // The children are cleared and rebuilt from the new
                                    // AlternateNumbers, so alternate numbers that were removed
                                    // disappear as well.
                                    tn.Nodes.Clear();
                                    AlternateList tmpAltList = entry.AlternateNumbers;
                                    AlternateNumber an = null;

                                    for (int j = 0; j < tmpAltList.Count; j++)
                                    {
                                        an = tmpAltList[j];

                                        subNode = tn.AddSortedTreeNode(an.Type + " - " + an.Number);
                                        subNode.Tag = an;
                                    }

                                    populateSpeedDialList();
                                }
                                else
                                    LoadDirList();

                                // Only the first node with a matching UniqueID is handled.
                                return;
                            }
                            else if (ci == null)
                                System.Console.WriteLine("This would fail");
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Log("Dir EntryChanged Error: " + ex.Message);
                            LogUtil.Log(ex.StackTrace);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("Listener_EntryChanged Error: " + ex.Message);
                }
            }
		}

        /// <summary>
        /// Uses cbtDir.Value as a prefix, opens the drop-down and selects the first speedTree node
        /// whose text starts with it. IndexOf(key, 0) == 0 makes the match case-sensitive. An empty
        /// value does nothing.
        /// </summary>
        private void quickDirScroll()
        {
            string textValue = cbtDir.Text;
            string key = cbtDir.Value;

            if (key.Length == 0)
                return;
            for (int i = 0; i < speedTree.Nodes.Count; i++)
            {
                if (speedTree.Nodes[i].Text.IndexOf(key, 0) == 0)
                {
                    if (!cbtDir.DroppedDown)
                        cbtDir.DroppedDown = true;

                    cbtDir.TreeDropDown.SelectedNode = speedTree.Nodes[i];
                    return;
                }
            }
        }

        private void cbtDir_ValueChanged(object sender, EventArgs e)
        {
            Console.WriteLine("New Tree Value = " + cbtDir.Value);
        }

        /// <summary>
        /// Adds a contact to the speed-dial tree on the UI thread, and a null entry is ignored. A
        /// contact already present, found by entry.Equals against the node Tags, is routed to
        /// Listener_EntryChanged. Otherwise a new tagged node is handed to UpdateTreeNode with
        /// speedTree, and the drop-down is rebuilt.
        /// </summary>
        private void SpeedDialAdded(ContactItem entry)
        {
            if (InvokeRequired)
            {
                SpeedDialAddedEvent sde = new SpeedDialAddedEvent(SpeedDialAdded);
                this.BeginInvoke(sde, new object[] { entry });
            }
            else
            {
                try
                {
                    if (entry != null)
                    {
                        bool exists = false;

                        for (int i = 0; i < speedTree.Nodes.Count; i++)
                        {
                            if ((speedTree.Nodes[i].Tag != null) && entry.Equals(speedTree.Nodes[i].Tag))
                            {
                                exists = true;
                                break;
                            }
                        }

                        if (exists)
                            Listener_EntryChanged(entry);
                        else
                        {
                            Tree tn = new Tree();
                            tn.Tag = entry;
                            
                            UpdateTreeNode(tn, speedTree, entry, true);
                            
                            this.populateSpeedDialList();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("SpeedDialAdded error: " + ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole list, always on the UI thread.
        /// </summary>
        private void m_client_ReloadSpeedDials()
        {
            if (InvokeRequired)
                this.BeginInvoke(new ReloadSpeedDialsEvent(m_client_ReloadSpeedDials));
            else
                LoadDirList();
        }

		#region Events
        /// <summary>
        /// A letter or digit opens the drop-down and selects the first top-level node, past the
        /// placeholder, whose text starts with that character in either case. For example, typing
        /// 'S' selects the first of "sam" or "Steve" in list order. Only alphanumeric keys are
        /// marked handled, so other keys behave normally.
        /// </summary>
        private void TreeDropDown_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if ( char.IsLetterOrDigit(e.KeyChar) )
			{
                if (!cbtDir.DroppedDown)
                    cbtDir.DroppedDown = true;
                TreeNode tn;
                string key = e.KeyChar.ToString().ToLower();
                int i;

                for (i = 1; i < cbtDir.TreeDropDown.Nodes.Count; i++)
                {
                    tn = cbtDir.TreeDropDown.Nodes[i];

                    if (tn.Text.ToLower().StartsWith(key))
                    {
                        cbtDir.TreeDropDown.SelectedNode = tn;
                        break;
                    }
                }

				e.Handled = true;
			}
		}

		private void mnuGrpPickup_Click(object sender, System.EventArgs e)
		{
			// Both the menu item's Enabled state and an idle destination are required.
			// tbGrpPickup_Click and tbOtherGrp_Click go through here, so the toolbar buttons obey
			// the same gate.
			if ( mnuGrpPickup.Enabled && !m_client.DestinationActive )
				m_client.GroupPickup(false);
		}

		private void mnuOtherGrp_Click(object sender, System.EventArgs e)
		{
			if ( mnuOtherGrp.Enabled && !m_client.DestinationActive)
				m_client.GroupPickup(true);
		}

		/// <summary>
		/// Edits the note of the call on the first tbCalls item whose ImageIndex is 0. It does
		/// nothing when no item matches or when that item's CallTableEntry is not a call.
		/// </summary>
		private void mnuNote_Click(object sender, System.EventArgs e)
		{
			if ( mnuNote.Enabled )
			{
				ToolStripButton curItem = null;

				for( int i = 0; i < tbCalls.Items.Count; i++ )
				{
					if( tbCalls.Items[i].ImageIndex == 0 )
					{
						curItem = (ToolStripButton)tbCalls.Items[i];
						break;
					}
				}

				if ( curItem != null )
				{
					CallTableEntry cte = (CallTableEntry)curItem.Tag;
					if ( cte != null && cte.IsCall )
						m_client.EditNote(cte);
				}
			}
		}

        /// <summary>
        /// Works out the number of the current selection: an alternate number's own Number, or a
        /// contact's main Number. If cbNumber holds anything else, ignoring case, cbtDir.Value is
        /// cleared. For example, with a selected contact at "100", typing "1001" clears it. With
        /// the placeholder selected, selValue stays empty, so any non-empty text clears it.
        /// </summary>
        private void cbNumber_TextChanged(object sender, EventArgs e)
        {
            string selValue = string.Empty;

            try
            {
                TreeNode item = cbtDir.TreeDropDown.SelectedNode;
                ContactItem ci = null;

                if (item != null)
                {
                    if (item.Tag is AlternateNumber)
                        selValue = ((AlternateNumber)item.Tag).Number;
                    else if (item.Tag is ContactItem)
                    {
                        ci = (ContactItem)item.Tag;
                        selValue = ci.Number;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log(ex.Message);
                LogUtil.Log(ex.StackTrace);
            }

            if (String.Compare(selValue, cbNumber.Text, true) != 0)
                cbtDir.Value = string.Empty;
        }

        /// <summary>
        /// Applies the selection first so the number is in place. It then dials only when btnDial
        /// is enabled and shows imgDial, the same image check ClipboardUpdate uses before dialing.
        /// </summary>
        private void TreeDropDown_DoubleClick(object sender, EventArgs e)
        {
            TreeDropDown_AfterSelect(sender, null);
            if ((btnDial.Enabled) && (btnDial.Image == imgDial))
                btnDial_Click(sender, e);
        }

        private void TreeDropDown_Click(object sender, EventArgs e)
        {
            TreeDropDown_AfterSelect(sender, null);
        }

        private void cbNumber_GotFocus(object sender, EventArgs e)
        {
            cbNumber.SelectAll();
        }

        private void TreeDropDown_LostFocus(object sender, EventArgs e)
        {
            cbtDir.DroppedDown = false;
        }

        #region Additional Temp hot key functionality

        /// <summary>
        /// Handles both Button and ToolStripButton senders. When either becomes disabled its colour
        /// is reset to _backColor, so it does not keep the orange set by the hover handlers. Any
        /// other sender type fails the cast and is only logged.
        /// </summary>
        private void ToolStripButton_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is Button)
                {
                    if (!(sender as Button).Enabled)
                        (sender as Button).BackColor = _backColor;
                }
                else if (!(sender as ToolStripButton).Enabled)
                    (sender as ToolStripButton).BackColor = _backColor;
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.ToolStripButton_EnabledChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Orange marks the control under the pointer. MouseLeave and MouseUp put _backColor back.
        /// </summary>
        private void ToolStripButton_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                if (sender is Button)
                    (sender as Button).BackColor = Color.Orange;
                else
                    (sender as ToolStripButton).BackColor = Color.Orange;
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.ToolStripButton_MouseEnter: " + ex.Message);
            }
        }

        private void ToolStripButton_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (sender is Button)
                    (sender as Button).BackColor = _backColor;
                else
                    (sender as ToolStripButton).BackColor = _backColor;
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.ToolStripButton_MouseLeave: " + ex.Message);
            }
        }

        /// <summary>
        /// Resets the colour on release, so a clicked button goes back to _backColor even while the
        /// pointer is still over it.
        /// </summary>
        private void ToolStripButton_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender is Button)
                    (sender as Button).BackColor = _backColor;
                else
                    (sender as ToolStripButton).BackColor = _backColor;
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.ToolStripButton_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// The same hover colouring for drop-down buttons, which the ToolStripButton handlers do
        /// not cover.
        /// </summary>
        private void ToolStripDropDownButton_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                (sender as ToolStripDropDownButton).BackColor = Color.Orange;
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.ToolStripDropDownButton_MouseEnter: " + ex.Message);
            }
        }

        private void ToolStripDropDownButton_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                (sender as ToolStripDropDownButton).BackColor = _backColor;
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.ToolStripDropDownButton_MouseLeave: " + ex.Message);
            }
        }

        private void ToolStripDropDownButton_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                (sender as ToolStripDropDownButton).BackColor = _backColor;
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.ToolStripDropDownButton_MouseUp: " + ex.Message);
            }
        }

        #endregion
        #endregion

        #region UI Functions for Alternate Hotkeys

        /// <summary>
        /// Runs on the UI thread and does nothing unless EnableHighlightedDial is set. The text is
        /// accepted only if every character is a digit or appears in validChars; a letter passes
        /// only when validChars contains it. An empty string passes, because the loop never runs.
        /// Accepted text goes into cbNumber, and it is dialed straight away when
        /// EnableAutomaticDial is on and btnDial shows imgDial.
        /// </summary>
        private void ClipboardUpdate(string clipText)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new ClipboardUpdateEvent(ClipboardUpdate), new object[] { clipText });
            else
            {
                if (m_client.EnableHighlightedDial)
                {
                    bool valid = true;
                    char c;

                    for (int i = 0; i < clipText.Length; i++)
                    {
                        c = clipText[i];
                        if ((!Char.IsDigit(c) && (validChars.IndexOf(c) < 0)))
                        {
                            valid = false;
                            break;
                        }
                    }

                    if (valid)
                    {
                        this.cbNumber.Text = clipText;
                        if (m_client.EnableAutomaticDial && (btnDial.Image == imgDial))
                        {
                            btnDial_Click(btnDial, null);

                            try
                            {
                                LogUtil.Log("frmAssist.ClipboardUpdate:  Set clipboard text to single space");
                                // After an automatic dial the clipboard is overwritten with a
                                // single space, replacing the copied number. If SetText throws,
                                // the clipboard is cleared instead.
                                Clipboard.SetText(" ");
                            }
                            catch (Exception exception)
                            {
                                LogUtil.Log("frmAssist.ClipboardUpdate:  Unable to set clipboard text to blank space: " + exception.Message);
                                Clipboard.Clear();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only while m_clipping is raised, which HookMouseMoved does around its WM_COPY.
        /// Other clipboard changes are therefore ignored.
        /// </summary>
        private void ClipboardChanged()
        {
            if (Clipboard.ContainsText() && m_clipping)
            {
                string clipText = Clipboard.GetText();
                clipText = clipText.Trim();
                // After trimming, text of 31 characters is passed on, while 32 or more is dropped.
                if (clipText.Length < 32) // don't consider a numeric string > 32
                    ClipboardUpdate(clipText);
            }
        }

        #endregion
        #region Temp Hot Key Functions

        /// <summary>
        /// Registers a system-wide hotkey on this form's handle. Any earlier registration is
        /// removed first, so at most one is held. The id is a global atom built from the thread id
        /// as eight hex digits plus the form name; for example, thread 10 with Name "frmAssist"
        /// gives "0000000AfrmAssist". It returns false on any failure after logging it and
        /// releasing the atom.
        /// </summary>
        public bool RegisterHighlightedDialHotKey(Keys hotkey)
        {
            bool registered = false;

            try
            {
                UnregisterHighlightedDialHotKey();
                Console.WriteLine("frmAssist.RegisterHighlightedDialHotKey: UnregisterHighlightedDialHotKey");

                string tag = Thread.CurrentThread.ManagedThreadId.ToString("X8") + this.Name;

                HighlightedDialHotkeyID = GlobalAddAtom(tag);

                // GlobalAddAtom returns 0 on failure, and 0 also means "nothing registered" to
                // UnregisterHighlightedDialHotKey.
                if (HighlightedDialHotkeyID == 0)
                    throw new Exception("Unable to generate unique hotkey ID. Error code: " + Marshal.GetLastWin32Error().ToString());

                int key = (int)hotkey;
                int modifier = 0;

                // Each modifier in the high word adds its flag. For example, Keys.Control |
                // Keys.D (0x20044) gives 2, which is Control with key 0x44, and Ctrl+Shift gives
                // Control and Shift together.
                if ((hotkey & Keys.Alt) != 0) modifier |= (int)KeyboardModifier.Alt;
                if ((hotkey & Keys.Control) != 0) modifier |= (int)KeyboardModifier.Control;
                if ((hotkey & Keys.Shift) != 0) modifier |= (int)KeyboardModifier.Shift;
                
                // RegisterHotKey takes the modifiers separately, so the Keys modifier bits in the
                // high word are cleared here, leaving only the key code.
                key &= 0x0000FFFF;

                if (RegisterHotKey(Handle, HighlightedDialHotkeyID, modifier, key) == 0)
                {
                    // Error 1409 means another registration already holds this key combination.
                    // The user is told which keys are taken before the failure is thrown.
                    if (Marshal.GetLastWin32Error() == 1409)
                        MessageBox.Show(Strings.GetString("RegisterHighlightedDialHotkeyFailed") + " " + string.Format(Strings.GetString("HotkeyInUse"), new AcceleratorKey(hotkey).ToKeyString()));

                    throw new Exception("Unable to register hotkey. Error code: " + Marshal.GetLastWin32Error().ToString());
                }

                registered = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("RegisterHighlightedDialHotKey: " + ex.Message);
                // Cleans up on failure, so a failed registration does not leave the atom allocated
                // or a stale id behind.
                UnregisterHighlightedDialHotKey();
                Console.WriteLine("frmAssist.RegisterHighlightedDialHotKey: UnregisterHighlightedDialHotKey");
            }

            return registered;
        }

        /// <summary>
        /// Releases the hotkey and its atom and resets the id to 0, so a second call does nothing.
        /// </summary>
        private void UnregisterHighlightedDialHotKey()
        {
            if (HighlightedDialHotkeyID != 0)
            {
                UnregisterHotKey(Handle, HighlightedDialHotkeyID);
                GlobalDeleteAtom(HighlightedDialHotkeyID);
                HighlightedDialHotkeyID = 0;
            }
        }

        #endregion
        #region Toolbar button-click events

        private void tbFwd_Click(object sender, System.EventArgs e)
		{
			// Destination modes such as forward, conference and transfer start only when no
			// destination is already active. This keeps one selection at a time.
			if ( !m_client.DestinationActive )
    			m_client.EnableDestination(DestinationStates.Forward);
		}

		private void tbConf_Click(object sender, System.EventArgs e)
		{
			if ( !m_client.DestinationActive )
                m_client.EnableDestination(DestinationStates.Conference);
		}

		private void tbDrop_Click(object sender, System.EventArgs e)
		{
            m_client.HandleDrop();
		}

		private void tbTransfer_Click(object sender, System.EventArgs e)
		{
			if (!m_client.DestinationActive)
                m_client.EnableDestination(DestinationStates.Transfer);
		}

		private void tbAnswer_Click(object sender, System.EventArgs e)
		{
            // The answer is sent only when tmrDelay is not running. Enabling it here makes repeat
            // clicks do nothing until the timer is off again.
            if (!tmrDelay.Enabled)
            {
                tmrDelay.Enabled = true;
                m_client.HandleAnswer();
            }
		}

		private void tbHold_Click(object sender, System.EventArgs e)
		{
            m_client.HandleHold();
		}

		private void tbRecord_Click(object sender, System.EventArgs e)
		{
			m_client.ToggleRecording(false);
		}

        private void tbFtp_Click(object sender, System.EventArgs e)
        {
            m_client.ShowFtpWindow(null);
        }

        private void tbChat_Click(object sender, System.EventArgs e)
        {
            if (m_client.HasCollaboration)
                m_client.ShowChatWindow(null, null);
        }

        private void tbShare_Click(object sender, System.EventArgs e)
        {
            if ( m_client.HasCollaboration )
                m_client.ShowSharingWindow(null, RtcSessionType.Application);
        }

        private void tbWhiteboard_Click(object sender, System.EventArgs e)
        {
            if ( m_client.HasCollaboration )
                m_client.ShowSharingWindow(null, RtcSessionType.Whiteboard);
        }

        private void tbVideo_Click(object sender, System.EventArgs e)
        {
            if ( m_client.HasVideo )
                m_client.ShowVideoWindow(null, true);
        }

		private void tbNote_Click(object sender, System.EventArgs e)
		{
            // The toolbar button reuses the menu handler, so it is also subject to
            // mnuNote.Enabled.
            mnuNote_Click(sender, e);
		}

        private void tbLNR_Click(object sender, System.EventArgs e)
        {
            mnuLNR_Click(sender, e);
        }

        private void tbAutoRedial_Click(object sender, System.EventArgs e)
        {
            m_client.HandleAutoRedial();
        }

        private void tbAutoCB_Click(object sender, System.EventArgs e)
        {
            m_client.HandleAutoCallback();
        }

        private void tbCBRequest_Click(object sender, System.EventArgs e)
        {
            m_client.HandleCallbackRequest();
        }

		private void tbVOSplit_Click(object sender, System.EventArgs e)
		{
			m_client.HandleVoiceOver();
		}

		private void btnVAnnounce_Click(object sender, System.EventArgs e)
		{
			m_client.HandleVoiceAnnounce();
		}

        private void tbMusic_Click(object sender, System.EventArgs e)
        {
            m_client.HandleBackgroundMusic();
        }

		private void tbBarge_Click(object sender, System.EventArgs e)
		{
			if ( !m_client.DestinationActive )
				m_client.EnableDestination(DestinationStates.Barge);
		}

        private void tbCustMsg_Click(object sender, EventArgs e)
        {
            if (!m_client.DestinationActive)
                m_client.EnableDestination(DestinationStates.CustMsg);
        }

		private void tbDND_Click(object sender, System.EventArgs e)
		{
			// Unlike the other destination buttons, Do Not Disturb does not check
			// DestinationActive.
			m_client.EnableDestination(DestinationStates.Dnd);
		}

		private void tbPickup_Click(object sender, System.EventArgs e)
		{
			if ( !m_client.DestinationActive )
				m_client.EnableDestination(DestinationStates.Pickup);
		}

		private void tbOtherGrp_Click(object sender, System.EventArgs e)
		{
			mnuOtherGrp_Click(sender, e);
		}

		private void tbGrpPickup_Click(object sender, System.EventArgs e)
		{
			mnuGrpPickup_Click(sender, e);
		}

		private void tbUnpark_Click(object sender, System.EventArgs e)
		{
			if ( !m_client.DestinationActive )
				m_client.EnableDestination(DestinationStates.Unpark);
		}

		private void tbPark_Click(object sender, System.EventArgs e)
		{
			if ( !m_client.DestinationActive )
				m_client.EnableDestination(DestinationStates.Park);
		}

		private void tbPhoneImage_Click(object sender, System.EventArgs e)
		{
			cmPhone_Click(cmPhone, e);
		}

        private void tbCustomWindow_Click(object sender, EventArgs e)
        {
            m_client.ToggleCustomWindow();
        }

		private void tbPage_Click(object sender, System.EventArgs e)
		{
			if ( !m_client.DestinationActive )
				m_client.EnableDestination(DestinationStates.Page);
		}

        private void mnuWhiteboard_Click(object sender, EventArgs e)
        {
            // The menu entries forward to the toolbar handlers and pass the toolbar control as the
            // sender.
            tbWhiteboard_Click(tbWhiteboard, e);
        }

        private void mnuShare_Click(object sender, EventArgs e)
        {
            tbShare_Click(tbShare, e);
        }

        private void mnuVideo_Click(object sender, EventArgs e)
        {
            tbVideo_Click(tbVideo, e);
        }

        private void mnuChat_Click(object sender, EventArgs e)
        {
            tbChat_Click(tbChat, e);
        }

        private void mnuFtp_Click(object sender, EventArgs e)
        {
            tbFtp_Click(tbFtp, e);
        }

        #endregion

        #region Global / Form Events

        /// <summary>
        /// On a single right click, while the toolbar is shown and a target window is known, it
        /// sends WM_COPY to that window. This copies its selection into the clipboard while
        /// m_clipping is raised. DoEvents lets the clipboard change be processed before m_clipping
        /// drops. The earlier clipboard data is then put back; when there was none, the copied text
        /// stays.
        /// </summary>
        public void HookMouseMoved(object sender, MouseEventArgs e)
        {
            if ((e.Clicks == 1) && (e.Button == System.Windows.Forms.MouseButtons.Right))
            {
                IntPtr ptr = actHook.LastHwnd;

                if ((!ptr.Equals(IntPtr.Zero)) && (toolbar.IsHidden == false))
                {
                    m_clipping = true;
                    IDataObject currentData = Clipboard.GetDataObject();

                    UserActivityHook.SendMessage(ptr, WM_COPY, IntPtr.Zero, IntPtr.Zero);
                    System.Windows.Forms.Application.DoEvents();
                    m_clipping = false;

                    if (currentData != null)
                    {
                        Clipboard.SetDataObject(currentData);
                        currentData = null;
                    }
                }
            }
        }

        public void HookKeyDown(object sender, KeyEventArgs e)
        {
        }

        public void HookKeyPress(object sender, KeyPressEventArgs e)
        {
        }

        public void HookKeyUp(object sender, KeyEventArgs e)
        {
        }

        #endregion

        #region Context-Menu Events

        /// <summary>
        /// Hides the voicemail form and detaches the owned forms, because WinForms closes owned
        /// forms together with their owner. It then records the new window mode and closes this
        /// form.
        /// </summary>
        private void mnuFull_Click(object sender, System.EventArgs e)
        {
            if (m_client.VmHandler != null)
                m_client.VmHandler.HideForm();

            Form[] ownedForms = OwnedForms;

            for (int i = 0; i < ownedForms.Length; i++)
                this.RemoveOwnedForm(ownedForms[i]);

            m_client.WindowMode = GuiMode.Window;
            Close();
        }

		private void mnuToolbar_Click(object sender, System.EventArgs e)
		{

		}

		private void mnuCompact_Click(object sender, System.EventArgs e)
		{
            if (m_client.VmHandler != null)
                m_client.VmHandler.HideForm();

            Form[] ownedForms = OwnedForms;

            for (int i = 0; i < ownedForms.Length; i++)
                this.RemoveOwnedForm(ownedForms[i]);

            m_client.WindowMode = GuiMode.Compact;
            Close();
        }

		private void cmCustomWindow_Click(object sender, System.EventArgs e)
		{
			m_client.ToggleCustomWindow();
		}

        private void cmPhone_Click(object sender, EventArgs e)
		{
			m_client.ToggleDterm();
		}

		private void mnuConfig_Click(object sender, System.EventArgs e)
		{
            // Configuration opens only with no call entries, matching the menu state set in
            // cmMain_Opening.
            if (m_client.CallEntries.Count == 0)
                m_client.ShowConfig();
		}

        /// <summary>
        /// Recomputes the menu state each time the menu opens. Mode switching, configuration and
        /// preferences are disabled while a video session or any call entry exists. The monitors
        /// need a connected ACD connection, and the voicemail and abandoned-call items follow the
        /// client's features and settings.
        /// </summary>
        private void cmMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool allowMode = true;

            if ((m_client.VidWindow != null) && (m_client.VidWindow.SessionCount > 0))
                allowMode = false;
            else if (m_client.CallEntries.Count > 0)
                allowMode = false;

            mnuFull.Enabled = allowMode;
            mnuToolbar.Enabled = allowMode;
            mnuCompact.Enabled = allowMode;
            mnuConfig.Enabled = allowMode;
            mnuPrefs.Enabled = allowMode;
            
            mnuAgentMon.Enabled = ((m_acdConn != null) && (m_acdConn.IsConnected));
            mnuQueueMon.Enabled = mnuAgentMon.Enabled;
            mnuVoicemailMessages.Visible = (m_client.EnhancedVM || (m_client.BelnetiaVM && (m_client.VmHandler != null) && m_client.VmHandler.VMDevice.VmIsSignedIn));
            mnuVoicemailMessages.Enabled = ((m_client.EnhancedVM || (m_client.BelnetiaVM)) && (m_client.CurSettings.EnhancedVMSettings.EnableAccess) && (m_client.VmHandler != null));

            mnuAbandonedCalls.Visible = m_client.AllowAbandonedCallAlerts;
            mnuAbandonedCalls.Enabled = (m_client.AllowAbandonedCallAlerts && m_client.CurSettings.AlertSettings.EnableAlerts);
        }

		#endregion

        #region Sharing Menu Stip Events

        private void mnuRtcEnd_Click(object sender, System.EventArgs e)
        {
            m_client.EndSharing();
        }

        private void cmRtc_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the Opening event suppresses the sharing menu entirely when no sharing
            // session is active.
            e.Cancel = !m_client.SharingActive;
        }

        #endregion

        #region Button Events

        /// <summary>
        /// Closes and shuts down the voicemail handler before switching login mode; this happens
        /// even if the switch then fails. On success the phone item is shown only outside CTI mode,
        /// and the buttons are laid out and enabled again for the current mask.
        /// </summary>
        private void btnSwitch_Click(object sender, System.EventArgs e)
        {
            if (m_client.CanSwitchLogin)
            {
                if(m_client.VmHandler != null)
                {
                    m_client.VmHandler.CloseForm();
                    m_client.Log("frmAssist.btnSwitch_Click: VmHandler.CloseForm()");
                    m_client.VmHandler.Shutdown();
                }
                if (m_client.SwitchLoginMode())
                {
                    m_client.Log("Login Mode Switched");
                    cmPhone.Visible = !m_client.CtiMode;
                    LayoutButtons();
                    EnableButtons(m_client.CurrentMask);
                    this.Refresh();
                }
            }
        }

        private void mnuSwitch_Click(object sender, System.EventArgs e)
        {
            btnSwitch_Click(btnSwitch, e);
        }

        private void btnNight_Click(object sender, System.EventArgs e)
        {
            if (btnNight.Enabled)
                m_client.EnableDestination(DestinationStates.Night);
        }

        private void btnRedirect_Click(object sender, System.EventArgs e)
        {
            if (btnRedirect.Enabled)
                m_client.EnableDestination(DestinationStates.Redirect);
        }

        private void mnuNight_Click(object sender, System.EventArgs e)
        {
            btnNight_Click(btnNight, e);
        }

        private void mnuRedirect_Click(object sender, System.EventArgs e)
        {
            btnRedirect_Click(btnRedirect, e);
        }

        private void btnVoiceMail_Click(object sender, System.EventArgs e)
        {
            if (btnVoiceMail.Enabled)
                m_client.TransferVoiceMail();
        }

        private void mnuVoiceMail_Click(object sender, System.EventArgs e)
        {
            btnVoiceMail_Click(btnVoiceMail, e);
        }
        #endregion

        private void tipCalls_Popup(object sender, System.Windows.Forms.PopupEventArgs e)
        {
        }

        private void mnuVolume_Click(object sender, EventArgs e)
        {
            Point pos = Point.Empty;
            // Docked at the top, the volume window appears just below the form, at y = Height in
            // client coordinates. Otherwise it appears 40 pixels above the form's top edge, in
            // both cases aligned with btnFile.
            if (m_client.Edge == AppBarEdges.Top)
                pos = this.PointToScreen(new Point(btnFile.Left, this.Height));
            else
                pos = this.PointToScreen(new Point(btnFile.Left, -40));
            m_client.ShowVolume(pos);
        }

        private void tbHead_Click(object sender, EventArgs e)
        {
            try
            {
                // The headset setting is flipped only when the client allows it, and the label is
                // refreshed afterwards. Errors are logged.
                if (m_client.CanToggleHeadset)
                {
                    m_client.UseHeadset = !m_client.UseHeadset;
                    SetHeadsetText();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Toggle Headset Error: {0}", ex.Message);
            }
        }

        private void mnuHead_Click(object sender, EventArgs e)
        {
            tbHead_Click(sender, e);
        }
    }
}
