/*
 * Manages the assistant form's speed-dial directory drop-down, its clipboard-driven dial hotkey
 * and its call-control toolbar and menu handlers. LoadDirList builds a private Tree, speedTree,
 * from the client's speed-dial id list. populateSpeedDialList then copies it into the cbtDir
 * drop-down after a leading new-entry node, so drop-down index i matches speedTree index i - 1.
 * Directory listener handlers re-post themselves with BeginInvoke when InvokeRequired is set, then
 * either patch one node in place or rebuild everything through LoadDirList. The hotkey methods
 * keep a global atom id in HighlightedDialHotkeyID, and most toolbar handlers forward to m_client,
 * often only while no destination selection is active.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

using UtilityLibrary.Combos;
using UtilityLibrary.Classes;

using CtiClientCommon;
using ElriNia;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using TorvoTix.QuickMessage;
using TorvoTix.Controls;
using Constants;
using TorvoTix;



namespace Assistant
{
	public partial class frmAssist : System.Windows.Forms.Form
	{
        /// <summary>
        /// Takes no action when a company directory entry is added; the list changes only through
        /// the other handlers here.
        /// </summary>
        void CompanyListener_EntryAdded(ContactItem entry)
        {
        }

        /// <summary>
        /// Opens the maintenance dialog for the contact behind a tree node and refreshes the
        /// speed-dial list if the user saves a change. A null node does nothing, and any exception
        /// is logged rather than thrown.
        /// </summary>
        void UpdateDirectory(Tree tn)
        {
            if (tn == null) return;

            try
            {
                Tree tn2 = tn;

                // Climbs from the clicked node to the nearest ancestor tagged with a ContactItem,
                // so an alternate-number child node edits its owning contact.
                while (!(tn2.Tag is ContactItem))
                {
                    try
                    {
                        tn2 = (Tree)tn2.Parent;
                    }
                    catch
                    {
                        // A parent that cannot be cast to Tree ends the edit silently.
                        return;
                    }
                }
                ContactItem item = (ContactItem)tn2.Tag;

                ContactDirectory myDir = null;
                if (item != null)
                    myDir = m_client.FindDirectory(item.UniqueID);

                if (myDir != null)
                {
                    DialogResult o;
                    if (myDir == m_client.CompanyDirectory)
                    {
                        if (item == null)
                            item = new ContactItem();

                        // Company entries get the full directory dialog, which also takes the
                        // contacts list and the user's directory edit right.
                        frmDirMaint dialog = new frmDirMaint(m_client.CompanyDirectory, m_client.Contacts, item, m_client.CurrentUser.CanEditDirectory, true);
                        // The dialog is owned by this form only while it is shown and is released
                        // again after ShowDialog returns.
                        AddOwnedForm(dialog);
                        if (m_client.IsJapan) dialog.LayoutJapan();
                        dialog.Client = m_client;
                        o = dialog.ShowDialog(this);
                        // The tree is refreshed only when the user pressed OK and the dialog
                        // reports an actual change, so cancelling or saving unchanged data leaves
                        // both trees untouched.
                        if (o == DialogResult.OK && dialog.HasChanged)
                        {
                            UpdateTreeNode(tn2, speedTree, item, true);
                            populateSpeedDialList();
                        }
                        RemoveOwnedForm(dialog);
                    }
                    else
                    {
                        // Field types stay editable for every other directory; only the shared
                        // contacts directory ties them to the user's CanEditContacts right.
                        bool useTypes = true;
                        if (myDir == m_client.ContactsDirectory){
                            useTypes = m_client.CurrentUser.CanEditContacts;
                        }
                        frmContactMaint dialog = new frmContactMaint(myDir, item, useTypes);
                        AddOwnedForm(dialog);
                        if (m_client.IsJapan) dialog.LayoutJapan();
                        o = dialog.ShowDialog(this);
                        if (o == DialogResult.OK && dialog.HasChanged)
                        {
                            UpdateTreeNode(tn2, speedTree, item, true);
                            populateSpeedDialList();
                        }
                        RemoveOwnedForm(dialog);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("UpdateDirectory Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
 
            }
        }


        /// <summary>
        /// Takes no action when a shared contacts entry is added.
        /// </summary>
        void ContactsListener_EntryAdded(ContactItem entry)
        {
        }
       
        /// <summary>
        /// Takes no action when a private entry is added.
        /// </summary>
        void PrivateListener_EntryAdded(ContactItem entry)
        {
        }

        #region Event Handlers
        /// <summary>
        /// Reloads the whole directory list when a removed entry is currently shown. Entries not in
        /// the drop-down cause no rebuild.
        /// </summary>
        void Listener_EntryRemoved(ContactItem entry)
        {
            if (InvokeRequired)
            {
                // Re-posts the call to the UI thread, because the drop-down may only be touched
                // there.
                this.BeginInvoke(new EntryChangedEvent(Listener_EntryRemoved), new object[] { entry });
                return;
            }

            try
            {
                ContactItem item;
                // Starts at 1 to skip the new-entry node at index 0, whose tag is not a contact.
                for (int i = 1; i < cbtDir.TreeDropDown.Nodes.Count; i++)
                {
                    try
                    {
                        item = (ContactItem)cbtDir.TreeDropDown.Nodes[i].Tag;
                        if (item != null && item.UniqueID == entry.UniqueID)
                        {
                            LoadDirList();
                            // One reload rebuilds every node, so the scan stops at the first
                            // match.
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("Listener_EntryRemoved Error: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Listener_EntryRemoved Outer Error: " + ex.Message);
            }
        }    

        /// <summary>
        /// Dials the first entry in the number combo's history list; an empty list does nothing.
        /// </summary>
        private void mnuLNR_Click(object sender, EventArgs e)
        {
            if (cbNumber.Items.Count > 0)
                m_client.InitiateDial(cbNumber.Items[0].ToString());
        }

        /// <summary>
        /// Creates a new contact in a directory the user picks, adds it to the speed-dial list and
        /// commits it. Cancelling the type dialog or the maintenance dialog adds nothing.
        /// </summary>
        internal void NewDirEntry(object state)
        {
            if (this.InvokeRequired)
            {
                Console.WriteLine("Invoke Required");
            }
            ContactDirectory myDir = null;
            ContactItem item = new ContactItem();
            // A standalone node tagged with the blank item receives the new entry's display data
            // from UpdateTreeNode.
            Tree tn = new Tree();

            tn.Tag = item;
            frmDirectoryType dlgDirType = new frmDirectoryType();
            
            DialogResult o = dlgDirType.ShowDialog(this);
            if (o != DialogResult.OK)
                return;

            // The type dialog selects the company directory, the shared contacts directory, or,
            // when neither flag is set, the private directory.
            if (dlgDirType.isCompany)
            {
                myDir = m_client.CompanyDirectory;
                frmDirMaint dialog = new frmDirMaint(myDir, m_client.Contacts, item, m_client.CurrentUser.CanEditDirectory, true);
                AddOwnedForm(dialog);
                if (m_client.IsJapan) dialog.LayoutJapan();
                dialog.Client = m_client;
                o = dialog.ShowDialog(this);
                // Unlike editing, only OK is checked here, not HasChanged, so an untouched new
                // entry is still added and committed.
                if (o == DialogResult.OK)
                {
                    UpdateTreeNode(tn, speedTree, item, true);

                    //add the contact to the speed dial list, as is is now possible for new contacts not to
                    //be hidden, and so not automatically added to the speed dial list
                    m_client.SpeedDialList.Add(item.UniqueID);
                    LogUtil.Log("Add Company Speed Dial for " + item.Name);
                    myDir.CommitChanges();
                    populateSpeedDialList();
                }
                RemoveOwnedForm(dialog);
            }
            else if (dlgDirType.isContacts)
            {
                myDir = m_client.ContactsDirectory;

                // Shared contacts respect the user's CanEditContacts right, while private contacts
                // below always allow edits.
                frmContactMaint dialog = new frmContactMaint(myDir, item, m_client.CurrentUser.CanEditContacts);
                AddOwnedForm(dialog);
                if (m_client.IsJapan) dialog.LayoutJapan();

                o = dialog.ShowDialog(this);
                if (o == DialogResult.OK)
                {
                    UpdateTreeNode(tn, speedTree, item, true);
                    //add the contact to the speed dial list, as is is now possible for new contacts not to
                    //be hidden, and so not automatically added to the speed dial list
                    m_client.SpeedDialList.Add(item.UniqueID);
                    LogUtil.Log("Add Contacts Speed Dial for " + item.Name);
                    myDir.CommitChanges();
                    populateSpeedDialList();
                }
                RemoveOwnedForm(dialog);
            }
            else
            {
                myDir = m_client.ContactsPrivate;
                frmContactMaint dialog = new frmContactMaint(myDir, item, true);
                AddOwnedForm(dialog);
                if (m_client.IsJapan) dialog.LayoutJapan();

                o = dialog.ShowDialog(this);
                if (o == DialogResult.OK)
                {
                    UpdateTreeNode(tn, speedTree, item, true);
                    //add the contact to the speed dial list, as is is now possible for new contacts not to
                    //be hidden, and so not automatically added to the speed dial list
                    m_client.SpeedDialList.Add(item.UniqueID);
                    LogUtil.Log("Add Private Speed Dial for " + item.Name);
                    myDir.CommitChanges();
                    populateSpeedDialList();
                }
                RemoveOwnedForm(dialog);
            }
            // Brings this form back to the front once the dialogs close.
            Activate();
        }

        /// <summary>
        /// Rebuilds speedTree from scratch from the client's speed-dial ids and then refreshes the
        /// drop-down from it. For example, the ids [7, 9, 4] where 9 is unknown and 4 is hidden
        /// produce a single node for 7.
        /// </summary>
        internal virtual void LoadDirList()
        {
            try
            {
                int i = 0;
                // A new Tree replaces the old one, so nodes already in the drop-down are no longer
                // linked to speedTree.
                speedTree = new Tree();
                speedTree.Nodes.Clear();
                
                ContactItem item;
                for (i = 0; i < m_client.SpeedDialList.Count; i++)
                {
                    bool found = false;
                    item = m_client.FindContactById(m_client.SpeedDialList[i]);
                    if (item != null)
                        found = true;

                    // Ids with no contact and contacts marked hidden are skipped.
                    if (found && !item.IsHidden)
                    {
                        Tree tn;
                        // A contact with an empty name is labelled by its main number instead.
                        if (item.Name.ToString().Length > 0)
                            tn = speedTree.AddSortedTreeNode(item.Name.ToString());
                        else
                            tn = speedTree.AddSortedTreeNode(item.Number);

                        tn.Tag = item;

                        AlternateList alts = item.AlternateNumbers;
                        AlternateNumber alt;
                        Tree tn3;
                        for (int j = 0; j < alts.Count; j++)
                        {
                            alt = alts[j];
                            // Each alternate number becomes a child labelled "Type - Number" and
                            // tagged with the AlternateNumber itself, which cbNumber_TextChanged
                            // and UpdateDirectory rely on.
                            tn3 = tn.AddSortedTreeNode(alt.Type + " - " + alt.Number);
                            tn3.Tag = alt;
                        }
                    }
                }
                populateSpeedDialList();
            }
            catch (Exception ex)
            {
                // On an exception the drop-down is not refreshed, and speedTree keeps whatever
                // nodes were added so far.
                LogUtil.Log(ex.Message);
                LogUtil.Log(ex.StackTrace);
 
            }
        }

        /// <summary>
        /// Copies speedTree into the drop-down behind a new-entry node and restores the previous
        /// selection by contact id where possible. Callers must have built speedTree first.
        /// </summary>
        void populateSpeedDialList()
        {
            LogUtil.Log("Populate Speed Dial with node count = " + speedTree.Nodes.Count.ToString());
            string u_id = string.Empty;
            // Only a selected contact node supplies an id; a selected alternate-number node leaves
            // u_id empty, so no selection is restored by id.
            if (cbtDir.TreeDropDown.SelectedNode != null && cbtDir.TreeDropDown.SelectedNode.Tag is ContactItem)
                u_id = ((ContactItem)cbtDir.TreeDropDown.SelectedNode.Tag).UniqueID;

            cbtDir.TreeDropDown.Nodes.Clear();
            cbtDir.TreeDropDown.Nodes.Add(Strings.GetString("NewEntry"));
            for (int i = 0; i < speedTree.Nodes.Count; i++)
            {
                cbtDir.TreeDropDown.Nodes.Add(speedTree.Nodes[i]);
            }

            // More than one node means at least one contact follows the new-entry node.
            if (cbtDir.TreeDropDown.Nodes.Count > 1)
            {
                if (u_id.Length > 0)
                {
                    for (int i = 1; i < cbtDir.TreeDropDown.Nodes.Count; i++ )
                    {
                        if(cbtDir.TreeDropDown.Nodes[i].Tag != null && ((ContactItem)cbtDir.TreeDropDown.Nodes[i].Tag).UniqueID.Equals(u_id))
                        {
                            cbtDir.TreeDropDown.SelectedNode = cbtDir.TreeDropDown.Nodes[i];
                            break;
                        }
                    }
                }

                if (cbtDir.TreeDropDown.SelectedNode == null)
                {
                    // Falls back to the first contact, never to the new-entry node at index 0.
                    cbtDir.TreeDropDown.SelectedNode = cbtDir.TreeDropDown.Nodes[1];
                }
                // Passes null sender and args to run the usual after-select logic for the chosen
                // node.
                TreeDropDown_AfterSelect(null, null);
            }
            else
            {
                // With no contacts, the combo's value is cleared.
                cbtDir.Value = string.Empty;
            }
        }

        /// <summary>
        /// Applies a changed directory entry to the speed-dial list, either patching its node in
        /// place or rebuilding the whole list.
        /// </summary>
        void Listener_EntryChanged(ContactItem entry)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new EntryChangedEvent(Listener_EntryChanged), new object[] { entry });
                return;
            }

            try
            {
                ContactItem item;
                Tree tn = null;
                Tree tn2 = null;
                for (int i = 1; i < cbtDir.TreeDropDown.Nodes.Count; i++)
                {
                    try
                    {
                        tn = (Tree)cbtDir.TreeDropDown.Nodes[i];
                        item = (ContactItem)cbtDir.TreeDropDown.Nodes[i].Tag;
                        if (item != null && item.UniqueID == entry.UniqueID)
                        {
                            Console.WriteLine("Speed Node = " + speedTree.Nodes[i - 1].Text);
                            bool changed = false;
                            // A name that differs from the node text, ignoring case, changes the
                            // node's sorted position, so it forces a full reload. For example, the
                            // text "smith" and the new name "Smith" compare equal, so the node is
                            // only relabelled.
                            if (string.Compare(entry.Name.ToString(), tn.Text, true) != 0)
                                changed = true;
                            else if (entry.Name.ToString().Length == 0 || entry.IsHidden == true)
                                changed = true;

                            if (!changed)
                            {
                                // Index i - 1 is used because speedTree has no new-entry node at
                                // its front.
                                tn = (Tree)speedTree.Nodes[i - 1];
                                tn.Tag = entry;

                                tn.Text = entry.Name.ToString();
                                // The alternate-number children are rebuilt from the entry, so
                                // removed alternates disappear.
                                tn.Nodes.Clear();

                                //handle the Alternate Numbers
                                AlternateList alts = entry.AlternateNumbers;
                                AlternateNumber f;
                                for (int j = 0; j < alts.Count; j++)
                                {
                                    f = alts[j];
                                    tn2 = tn.AddSortedTreeNode(f.Type + " - " + f.Number);
                                    tn2.Tag = f;
                                }
                                populateSpeedDialList();
                            }
                            else
                            {
                                LoadDirList();
                            }
                            // Only the first matching node is handled.
                            return;
                        }
                        if (item == null)
                        {
                            Console.WriteLine("This would fail");
                        }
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


        /// <summary>
        /// Selects and shows the first top-level speed-dial node whose text starts with the combo's
        /// current value. The prefix test is case-sensitive, and an empty value does nothing.
        /// </summary>
        private void quickDirScroll()
        {
            string delta = ((TreeCombo)cbtDir).Text;
            string delta2 = cbtDir.Value;

            if (delta2.Length == 0)
                return;

            for (int i = 0; i < speedTree.Nodes.Count; i++)
            {
                // An IndexOf result of 0 means the text begins with the typed value.
                if (((System.Windows.Forms.TreeNode)speedTree.Nodes[i]).Text.IndexOf(delta2, 0) == 0)
                {
                    if (!((TreeCombo)cbtDir).DroppedDown)
                        ((TreeCombo)cbtDir).DroppedDown = true;

                    cbtDir.TreeDropDown.SelectedNode = ((System.Windows.Forms.TreeNode)speedTree.Nodes[i]);
                    return;
                }
            }
        }

        private void cbtDir_ValueChanged(object sender, EventArgs e)
        {
            Console.WriteLine("New Tree Value = " + cbtDir.Value);
        }

        /// <summary>
        /// Handles a contact added to the speed dials: a contact already present at the top level
        /// is treated as a change, and a new one gets a fresh node.
        /// </summary>
        void SpeedDialAdded(ContactItem entry)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SpeedDialAddedEvent(SpeedDialAdded), new object[] { entry });
                return;
            }

            try
            {
                if (entry != null)
                {
                    bool found = false;
                    for (int i = 0; i < speedTree.Nodes.Count; i++)
                    {
                        // Presence is tested with Equals against each top-level tag;
                        // alternate-number children are not searched.
                        if (((TreeNode)speedTree.Nodes[i]).Tag != null && entry.Equals(((TreeNode)speedTree.Nodes[i]).Tag))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        Listener_EntryChanged(entry);
                    }
                    else
                    {
                        Tree tn = new Tree();
                        tn.Tag = entry;
                        // UpdateTreeNode fills the new node for the entry, and the drop-down is
                        // then refreshed from speedTree.
                        UpdateTreeNode(tn, speedTree, entry, true);
                        populateSpeedDialList();
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("SpeedDialAdded error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Reloads the whole list on the UI thread when the client asks for it.
        /// </summary>
        void m_client_ReloadSpeedDials()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ReloadSpeedDialsEvent(m_client_ReloadSpeedDials), new object[] { });
                return;
            }

            LoadDirList();
        }
        #endregion

        /// <summary>
        /// Jumps to the first contact whose label starts with the typed letter or digit, ignoring
        /// case. Other keys pass through unchanged.
        /// </summary>
        private void TreeDropDown_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (Char.IsLetterOrDigit(e.KeyChar))
            {
                if (!((TreeCombo)cbtDir).DroppedDown)
                    ((TreeCombo)cbtDir).DroppedDown = true;

                string s = e.KeyChar.ToString().ToLower();
                TreeNode nd;
                // Starts at 1 to skip the new-entry node. Because every search restarts there,
                // pressing the same letter again selects the same node.
                for(int i = 1; i < cbtDir.TreeDropDown.Nodes.Count; i++)
                {
                    nd = ((TreeNode)cbtDir.TreeDropDown.Nodes[i]);
                    if (nd.Text.ToLower().StartsWith(s))
                    {
                        cbtDir.TreeDropDown.SelectedNode = nd;
                        break;
                    }
                }
                // Marks the key handled so the character is not also typed into the control.
                e.Handled = true;
            }
        }

        #region Button Event Handlers

        /// <summary>
        /// Both pickup handlers act only while their menu item is enabled and no destination
        /// selection is active; the flag passed to GroupPickup is the only difference between them.
        /// </summary>
        private void mnuGrpPickup_Click(object sender, EventArgs e)
        {
            if (mnuGrpPickup.Enabled && !m_client.DestinationActive)
                m_client.GroupPickup(false);
        }

        private void mnuOtherGrp_Click(object sender, EventArgs e)
        {
            if(mnuOtherGrp.Enabled && !m_client.DestinationActive)
                m_client.GroupPickup(true);
        }

        /// <summary>
        /// Edits the note of the call whose toolbar button shows image index 0, taking the first
        /// such button found.
        /// </summary>
        private void mnuNote_Click(object sender, EventArgs e)
        {
            if (mnuNote.Enabled)
            {
                //edit note
                ToolStripButton theCall = null;
                for (int i = 0; i < tbCalls.Items.Count; i++)
                {
                    if (tbCalls.Items[i].ImageIndex == 0)
                    {
                        theCall = (ToolStripButton)tbCalls.Items[i];
                        break;
                    }
                }

                if (theCall != null)
                {
                    CtiClientCommon.CallTableEntry entry = (CtiClientCommon.CallTableEntry)theCall.Tag;

                    // The button's tag must be a CallTableEntry that is an actual call; anything
                    // else is ignored.
                    if (entry != null && entry.IsCall)
                    {
                        m_client.EditNote(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the directory selection when the typed number no longer matches the number of the
        /// selected node.
        /// </summary>
        private void cbNumber_TextChanged(object sender, EventArgs e)
        {
            string number = string.Empty;
            try
            {
                TreeNode tn = cbtDir.TreeDropDown.SelectedNode;
                ContactItem ci = null;

                if (tn != null)
                {
                    // An alternate-number node supplies its own number, and a contact node
                    // supplies the contact's main number.
                    if (tn.Tag is AlternateNumber)
                    {
                        number = ((AlternateNumber)tn.Tag).Number;
                    }
                    else if (tn.Tag is ContactItem)
                    {
                        ci = ((ContactItem)tn.Tag);
                        number = ci.Number;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log(ex.Message);
                LogUtil.Log(ex.StackTrace);

            }

            // The comparison ignores case. With no selected node, number stays empty, so any
            // non-empty text clears the value.
            if(string.Compare(number, cbNumber.Text, true) != 0)
                cbtDir.Value = string.Empty;
        }

        /// <summary>
        /// Double-clicking a node applies the selection and then dials at once, but only when the
        /// dial button is enabled and currently shows the dial image.
        /// </summary>
        private void TreeDropDown_DoubleClick(object sender, EventArgs e)
        {
            TreeDropDown_AfterSelect(sender, null);
            if (btnDial.Enabled && ReferenceEquals(btnDial.Image, imgDial))
                btnDial_Click(sender, e);
        }

        /// <summary>
        /// A single click only applies the selection.
        /// </summary>
        private void TreeDropDown_Click(object sender, EventArgs e)
        {
            TreeDropDown_AfterSelect(sender, null);
        }

        private void cbNumber_GotFocus(object sender, EventArgs e)
        {
            cbNumber.SelectAll();
        }

        /// <summary>
        /// Closes the drop-down whenever its tree loses focus.
        /// </summary>
        private void TreeDropDown_LostFocus(object sender, EventArgs e)
        {
            cbtDir.DroppedDown = false;
        }

        /// <summary>
        /// Restores the normal background of a button when it becomes disabled, so a hover
        /// highlight is not left on a disabled control.
        /// </summary>
        private void ToolStripButton_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                // Plain Buttons and ToolStripButtons share these handlers; any other sender type
                // raises an exception, which is logged.
                if (sender is Button)
                {
                    if (!(sender as Button).Enabled)
                        (sender as Button).BackColor = _backColor;
                }
                else
                {
                    if (!(sender as ToolStripButton).Enabled)
                        (sender as ToolStripButton).BackColor = _backColor;
                } 
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.ToolStripButton_EnabledChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Highlights a hovered button in orange, and the leave and mouse-up handlers below restore
        /// _backColor.
        /// </summary>
        private void ToolStripButton_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                if (sender is Button)
                {
                    (sender as Button).BackColor = Color.Orange;
                }
                else
                {
                    (sender as ToolStripButton).BackColor = Color.Orange;
                }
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
                {
                    (sender as Button).BackColor = _backColor;
                }
                else
                {
                    (sender as ToolStripButton).BackColor = _backColor;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.ToolStripButton_MouseLeave: " + ex.Message);
            }
        }
        private void ToolStripButton_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                
                if (sender is Button)
                {
                    (sender as Button).BackColor = _backColor;
                }
                else
                {
                    (sender as ToolStripButton).BackColor = _backColor;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmAssist.ToolStripButton_MouseUp: " + ex.Message);
            }
        }
        /// <summary>
        /// Applies the same orange hover highlight to drop-down toolbar buttons, restored on leave
        /// and mouse-up.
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

        /// <summary>
        /// Puts short clipboard text into the number field when highlighted-dial is enabled and
        /// every character is a digit or appears in validChars. Optionally it dials the number
        /// immediately.
        /// </summary>
        private void ClipboardUpdate(string clipText)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new ClipboardUpdateEvent(ClipboardUpdate), new object[] { clipText });
                return;
            }

            if (m_client.EnableHighlightedDial)
            {
                bool hasDigits = true;
                char c;
                // Text made up only of allowed characters keeps hasDigits true; an empty string
                // also passes because the loop never runs.
                for (int i = 0; i < clipText.Length; i++)
                {
                    c = clipText[i];
                    if (!Char.IsDigit(c))
                    {
                        if (validChars.IndexOf(c) < 0)
                        {
                            hasDigits = false;
                            break;
                        }
                    }
                }

                if (hasDigits)
                {
                    cbNumber.Text = clipText;
                    // Automatic dialing also requires the dial button to currently show the dial
                    // image.
                    if (m_client.EnableAutomaticDial && ReferenceEquals(btnDial.Image, imgDial))
                    {
                        btnDial_Click(btnDial, null);
                        try
                        {
                            //Clear clipboard, so multiple hotkey hits don't cause
                            //dupplicate contacts. Don't clear complete clipboard,
                            //since other applications may check clipboard at same time
                            //so clear a space character out
                            LogUtil.Log("frmAssist.ClipboardUpdate:  Set clipboard text to single space");
                            Clipboard.SetText(" ");
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Log("frmAssist.ClipboardUpdate:  Unable to set clipboard text to blank space: " + ex.Message);
                            // If writing a space fails, the clipboard is emptied instead.
                            Clipboard.Clear();
                        }
                        
                    }
                }
            }

        }

        /// <summary>
        /// Forwards trimmed clipboard text shorter than 32 characters, and only while m_clipping is
        /// set. For example, " 555-0100 " becomes "555-0100" (8 characters) and is forwarded.
        /// </summary>
        private void ClipboardChanged()
        {
            if (Clipboard.ContainsText() && m_clipping)
            {
                string clipText = Clipboard.GetText();
                clipText = clipText.Trim();
                if (clipText.Length < 32)
                {
                    ClipboardUpdate(clipText);
                }
            }
        }

        /// <summary>
        /// Registers the highlighted-dial hotkey on this form's window and returns true on success.
        /// On any failure it logs, releases whatever was reserved and returns false.
        /// </summary>
        public bool RegisterHighlightedDialHotKey(System.Windows.Forms.Keys hotkey)
        {
            bool ret = false;
            try
            {
                // Releases any earlier registration first, so calling this again replaces the old
                // hotkey.
                UnregisterHighlightedDialHotKey();
                Console.WriteLine("frmAssist.RegisterHighlightedDialHotKey: UnregisterHighlightedDialHotKey");

                string atom_name;
                // The atom name joins the thread id as 8 hex digits with the form name; thread 10
                // gives "0000000A" followed by the name.
                atom_name = Thread.CurrentThread.ManagedThreadId.ToString("X8") + this.Name;
                HighlightedDialHotkeyID = GlobalAddAtom(atom_name);

                // GlobalAddAtom returns 0 when it fails, which is also the value meaning "no
                // hotkey" in UnregisterHighlightedDialHotKey.
                if (HighlightedDialHotkeyID == 0)
                    throw new Exception("Unable to generate unique hotkey ID. Error code: " + Marshal.GetLastWin32Error().ToString());

                int llkey = (int)hotkey;
                int modifiers = 0;

                // The high word of a Keys value holds the modifier flags: Shift 0x1, Control 0x2,
                // Alt 0x4. Each maps to the Win32 MOD_ value: MOD_SHIFT 0x0004, MOD_CONTROL
                // 0x0002, MOD_ALT 0x0001. Each flag set adds its value, so Ctrl+Shift (high word
                // 3) registers with 0x0006.
                if ((hotkey & Keys.Shift) != 0) modifiers |= 0x0004;
                if ((hotkey & Keys.Control) != 0) modifiers |= 0x0002;
                if ((hotkey & Keys.Alt) != 0) modifiers |= 0x0001;

                // Keeps only the low word, the virtual key code, after the modifier bits have been
                // read out.
                llkey &= 0xFFFF;

                if (RegisterHotKey(this.Handle, HighlightedDialHotkeyID, modifiers, llkey) == 0)
                {
                    // Only the already-registered error is shown to the user, naming the key
                    // combination; every failure is still thrown to the logging catch.
                    if (Marshal.GetLastWin32Error() == Constants.ErrorConstants.ERROR_HOTKEY_ALREADY_REGISTERED)
                        MessageBox.Show(Strings.GetString("RegisterHighlightedDialHotkeyFailed") + " " + string.Format(Strings.GetString("HotkeyInUse"), (new CtiClientCommon.AcceleratorKey(hotkey)).ToKeyString()));
                    throw new Exception("Unable to register hotkey. Error code: " + Marshal.GetLastWin32Error().ToString());
                }
                ret = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("RegisterHighlightedDialHotKey: " + ex.Message);
                UnregisterHighlightedDialHotKey();
                Console.WriteLine("frmAssist.RegisterHighlightedDialHotKey: UnregisterHighlightedDialHotKey");
            }
            return ret;
        }

        /// <summary>
        /// Unregisters the hotkey before deleting its atom, then resets the id to 0 so repeated
        /// calls do nothing.
        /// </summary>
        private void UnregisterHighlightedDialHotKey()
        {

            if (HighlightedDialHotkeyID != 0)
            {
                UnregisterHotKey(this.Handle, HighlightedDialHotkeyID);
                GlobalDeleteAtom(HighlightedDialHotkeyID);
                HighlightedDialHotkeyID = 0;
            }
        }

        /// <summary>
        /// Forward, conference, direct transfer, barge-in, message, park, unpark and user-pickup
        /// buttons each enter their destination-selection state, but only while no destination
        /// selection is already active.
        /// </summary>
        private void tbFwd_Click(object sender, EventArgs e)
        {
            if (!m_client.DestinationActive)
                m_client.EnableDestination(CtiClientCommon.DestinationStates.DST_TRANSFER);
        }

        private void tbConf_Click(object sender, EventArgs e)
        {
            if (!m_client.DestinationActive)
                m_client.EnableDestination(CtiClientCommon.DestinationStates.DST_CONFERENCE);
        }

        private void tbDrop_Click(object sender, EventArgs e)
        {
            m_client.HandleDrop();
        }

        private void tbTransfer_Click(object sender, EventArgs e)
        {
            if (!m_client.DestinationActive)
                m_client.EnableDestination(CtiClientCommon.DestinationStates.DST_TRANSFER_DIRECT);
        }

        /// <summary>
        /// While tmrDelay is running, further answer clicks are ignored, so a double click cannot
        /// answer twice.
        /// </summary>
        private void tbAnswer_Click(object sender, EventArgs e)
        {
            if (tmrDelay.Enabled)
                return;

            tmrDelay.Enabled = true;
            m_client.HandleAnswer();
        }

        private void tbHold_Click(object sender, EventArgs e)
        {
            m_client.HandleHold();
        }

        private void tbRecord_Click(object sender, EventArgs e)
        {
            m_client.ToggleRecording(false);
        }

        private void tbFtp_Click(object sender, EventArgs e)
        {
            m_client.ShowFtpWindow(null);
        }

        /// <summary>
        /// The chat, sharing and whiteboard buttons act only when collaboration is available, and
        /// the video button acts only when video is.
        /// </summary>
        private void tbChat_Click(object sender, EventArgs e)
        {
            if (m_client.HasCollaboration)
                m_client.ShowChatWindow(null, null);
        }

        private void tbShare_Click(object sender, EventArgs e)
        {
            if (m_client.HasCollaboration)
                m_client.ShowSharingWindow(null, RtcSessionType.rstDesktopSharingUnicast);
        }

        private void tbWhiteboard_Click(object sender, EventArgs e)
        {
            if (m_client.HasCollaboration)
                m_client.ShowSharingWindow(null, RtcSessionType.rstWhiteboardMulticast);
        }

        private void tbVideo_Click(object sender, EventArgs e)
        {
            if (m_client.HasVideo)
                m_client.ShowVideoWindow(null, true);
        }

        /// <summary>
        /// These toolbar buttons reuse the matching menu handlers, so the same enabled checks
        /// apply.
        /// </summary>
        private void tbNote_Click(object sender, EventArgs e)
        {
            mnuNote_Click(sender, e);
        }

        private void tbLNR_Click(object sender, EventArgs e)
        {
            mnuLNR_Click(sender, e);
        }

        private void tbAutoRedial_Click(object sender, EventArgs e)
        {
            m_client.HandleAutoRedial();
        }

        private void tbAutoCB_Click(object sender, EventArgs e)
        {
            m_client.HandleAutoCallback();
        }

        private void tbCBRequest_Click(object sender, EventArgs e)
        {
            m_client.HandleCallbackRequest();
        }

        private void tbVOSplit_Click(object sender, EventArgs e)
        {
            m_client.HandleVoiceOver();
        }

        private void btnVAnnounce_Click(object sender, EventArgs e)
        {
            m_client.HandleVoiceAnnounce();
        }

        private void tbMusic_Click(object sender, EventArgs e)
        {
            m_client.HandleBackgroundMusic();
        }

        private void tbBarge_Click(object sender, EventArgs e)
        {
            if (!m_client.DestinationActive)
                m_client.EnableDestination(CtiClientCommon.DestinationStates.DST_BARGEIN);
        }

        private void tbCustMsg_Click(object sender, EventArgs e)
        {
            if (!m_client.DestinationActive)
                m_client.EnableDestination(CtiClientCommon.DestinationStates.DST_SENDMESSAGE);
        }

        /// <summary>
        /// Do-not-disturb is passed on even while another destination selection is active.
        /// </summary>
        private void tbDND_Click(object sender, EventArgs e)
        {
            m_client.EnableDestination(CtiClientCommon.DestinationStates.DST_DND);
        }

        private void tbPickup_Click(object sender, EventArgs e)
        {
            if (!m_client.DestinationActive)
                m_client.EnableDestination(CtiClientCommon.DestinationStates.DST_PARKUSER);
        }

        private void tbOtherGrp_Click(object sender, EventArgs e)
        {
            mnuOtherGrp_Click(sender, e);
        }

       

        private void tbGrpPickup_Click(object sender, EventArgs e)
        {
            mnuGrpPickup_Click(sender, e);
        }

        private void tbUnpark_Click(object sender, EventArgs e)
        {
            if (!m_client.DestinationActive)
                m_client.EnableDestination(CtiClientCommon.DestinationStates.DST_UNPARK);
        }

        private void tbPark_Click(object sender, EventArgs e)
        {
            if (!m_client.DestinationActive)
                m_client.EnableDestination(CtiClientCommon.DestinationStates.DST_PARK);
        }

        /// <summary>
        /// Forwards the phone image click to the phone menu handler with cmPhone as sender.
        /// </summary>
        private void tbPhoneImage_Click(object sender, EventArgs e)
        {
            cmPhone_Click(cmPhone, e);
        }
    }
}
