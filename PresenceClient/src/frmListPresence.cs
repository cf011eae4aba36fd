/*
 * Shows one contact's presence schedule in a grid and lets the user add, edit and delete entries.
 * The owning PresenceClient supplies everything: the contact looked up by m_itemID, state text,
 * edit dialogs, saving through UpdateContact, and logging, so the form does nothing useful until
 * it is built with an owner. LoadGrid fills one row per schedule item and stores that item in the
 * row's Tag, and every later action reads the item back from there. A right mouse-down records the
 * row in m_lastRow, and the context menu then enables Modify and Delete for that row.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PresenceCommon;
using Constants;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections.Generic;

namespace PresenceClient
{
    public partial class frmListPresence : System.Windows.Forms.Form
    {
        /// <summary>
        /// LoadGrid overwrites this from the owner, so the Load handler only prefixes the title
        /// when a caller set PresenceItem before the form was shown.
        /// </summary>
        private PresenceContactItem m_item = null;      // filled on load
        private string m_itemID;                        // filled on create
        private PresenceClient m_owner = null;          // filled on create
        /// <summary>
        /// -1 means no row; a mouse-down on a column header also yields -1.
        /// </summary>
        private int m_lastRow = -1;                     // filled on mouse down
        /// <summary>
        /// Only used when creating a new event, where it is handed to the owner's EditFutureUI.
        /// </summary>
        private ElriNia.IVoiceMail _ivm = null;

        public frmListPresence()
        {
            // InitializeComponent must run before localization, because LocalizeForm needs the
            // controls to exist already.
            Load += new EventHandler(frmListPresence_Load);

            InitializeComponent();
            Localization.Localizer.LocalizeForm(this);
        }

        /// <summary>
        /// Chains to the parameterless constructor, so designer setup and localization finish
        /// before the owner and ID are stored.
        /// </summary>
        public frmListPresence(PresenceClient owner, string itemID) : this()
        {
            m_owner = owner;
            m_itemID = itemID;
        }

        public PresenceContactItem PresenceItem
        {
            get { return m_item; }
            set { m_item = value; }
        }

        public string PresenceItemID
        {
            get { return m_itemID; }
            set { m_itemID = value; }
        }

        public ElriNia.IVoiceMail IVM
        {
            get { return _ivm; }
            set { _ivm = value; }
        }

        /// <summary>
        /// Cell indexes 0 to 3 follow the designer's column order: event, start, end, state.
        /// </summary>
        private void AddItem(PresenceScheduleItem presItem)
        {
            int newrow = dgvEvents.Rows.Add();       // adds to end of grid
            System.Windows.Forms.DataGridViewRow row = dgvEvents.Rows[newrow];

            if (string.IsNullOrEmpty(presItem.Title))
                row.Cells[0].Value = Constants.Strings.GetString("None");
            else
                row.Cells[0].Value = presItem.Title;    // event

            row.Cells[1].Value = presItem.StartTime.ToString();    // start
            row.Cells[2].Value = presItem.ReturnTime.ToString();   // end
            // Needs m_owner; the only caller, LoadGrid, has already returned early when it is
            // null.
            row.Cells[3].Value = m_owner.GetStateText(presItem.Status); // status
            // The Tag is the link back to the data; EditItem, both delete paths and the
            // menu-opening check all cast it back.
            row.Tag = presItem;
        }

        private void EditItem(int rowindex)
        {
            if (m_owner == null)
                return;
            if (rowindex < 0 || rowindex >= dgvEvents.Rows.Count)
                return;

            PresenceScheduleItem si = (PresenceScheduleItem)dgvEvents.Rows[rowindex].Tag;
            // An empty ForeignID marks an event entered in this client, and only those are edited
            // here.
            if (string.IsNullOrEmpty(si.ForeignID))
            {
                // edit this row of data
                if (m_owner.EditFutureItem(m_itemID, si) == DialogResult.OK)
                {
                    // Cells are rewritten from si itself after OK, so only changes made to that
                    // same object show up.
                    if (string.IsNullOrEmpty(si.Title))
                        dgvEvents.Rows[rowindex].Cells[0].Value = Constants.Strings.GetString("None");
                    else
                        dgvEvents.Rows[rowindex].Cells[0].Value = si.Title; // event
                    dgvEvents.Rows[rowindex].Cells[1].Value = si.StartTime.ToString(); // start
                    dgvEvents.Rows[rowindex].Cells[2].Value = si.ReturnTime.ToString(); // end
                    dgvEvents.Rows[rowindex].Cells[3].Value = m_owner.GetStateText(si.Status); // status
                }
            }
            else
            {
                // the appointment is in outlook, tell the user to modify through outlook
                string msg = Constants.Strings.GetString("PresenceOutlookEvent");
                string tle = Constants.Strings.GetString("OutlookAppointment");
                MessageBox.Show(msg, tle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        internal void LoadGrid()
        {
            if (m_owner == null)
                return;

            // Clearing first lets LoadGrid run again (after New) without duplicating rows.
            dgvEvents.Rows.Clear();
            m_item = (PresenceContactItem)m_owner.PresenceContactItems[m_itemID];
            if (m_item != null)
            {
                if (m_item.CurrentDetails != null)
                {
                    // if the current event isn't past or future add it...shouldn't happen
                    if (DateTime.Compare(m_item.CurrentDetails.ReturnTime, DateTime.Now) > 0 &&
                        DateTime.Compare(m_item.CurrentDetails.StartTime, DateTime.Now) < 0)
                    {
                        // The current event shows only when now lies strictly between its start
                        // and return times, e.g. 9:00 to 11:00 at 10:00. Even then it must match
                        // the contact's actual status; otherwise the mismatch is logged and no row
                        // is added.
                        if (m_item.CurrentDetails.Status == m_item.PresenceStatus)
                            AddItem(m_item.CurrentDetails);
                        else
                            m_owner.Log(string.Format("frmListPresence_Load:  State mismatch actual = {0} and expected = {1}", m_item.PresenceStatus, m_item.CurrentDetails.Status));
                    }
                }
                // Future events follow the current one in the collection's own order.
                foreach (PresenceScheduleItem si in m_item.FutureEvents)
                {
                    AddItem(si);
                }
            }
        }

        private void frmListPresence_Load(Object sender, EventArgs e)
        {
            if (m_item != null)
                Text = m_item.Name + " " + Text;
            LoadGrid();
        }        
        
        private void dgvEvents_CellContentClick(Object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
                EditItem(e.RowIndex);
        }

        private void dgvEvents_CellMouseDown(Object sender, DataGridViewCellMouseEventArgs e)
        {
            // Save off the row as we right click
            m_lastRow = e.RowIndex;
        }

        /// <summary>
        /// Keeps the data in step when the grid itself removes a row; the row is already gone, so
        /// only its Tag is used.
        /// </summary>
        private void dgvEvents_UserDeletedRow(Object sender, DataGridViewRowEventArgs e)
        {
            PresenceScheduleItem si = (PresenceScheduleItem)e.Row.Tag;
            if (m_owner != null)
            {
                if (m_item != null)
                {
                    m_item.FutureEvents.Remove(si);
                    m_owner.UpdateContact(m_item);
                }
            }
        }

        private void DeleteToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            try
            {
                // m_lastRow can be stale after the grid is reloaded, so it is checked against the
                // current row count.
                if (m_lastRow >= 0 & m_lastRow < dgvEvents.Rows.Count)
                {
                    PresenceScheduleItem si = (PresenceScheduleItem)dgvEvents.Rows[m_lastRow].Tag;
                    if (m_owner != null)
                    {
                        if (m_item != null)
                        {
                            m_item.FutureEvents.Remove(si);
                            m_owner.UpdateContact(m_item);
                        }
                    }
                    // The grid row is removed only after the item has left FutureEvents and the
                    // contact has been saved.
                    dgvEvents.Rows.RemoveAt(m_lastRow);
                    dgvEvents.Refresh();
                }
            }
            catch (Exception ex)
            {
                m_owner.Log(string.Format("frmListPresence.DeleteToolStripMenuItem_Click: {0}", ex.Message));
            }
        }

        private void ModifyToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            if (m_lastRow >= 0 & m_lastRow < dgvEvents.Rows.Count)
                EditItem(m_lastRow);
        }

        // Only allow delete if it is a future event
        private void cmPresence_Opening(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // A header click or no click at all leaves nothing to act on.
                if (m_lastRow < 0)
                {
                    DeleteToolStripMenuItem.Enabled = false;
                    ModifyToolStripMenuItem.Enabled = false;
                }
                else
                {
                    PresenceScheduleItem si = (PresenceScheduleItem)dgvEvents.Rows[m_lastRow].Tag;
                    // Events with a ForeignID lose both Delete and Modify.
                    DeleteToolStripMenuItem.Enabled = string.IsNullOrEmpty(si.ForeignID);
                    ModifyToolStripMenuItem.Enabled = DeleteToolStripMenuItem.Enabled;
                    if (m_owner != null)
                    {
                        if (DeleteToolStripMenuItem.Enabled == true)
                        {
                            // The event that is running now can still be modified but not deleted.
                            if ((m_item != null) && (m_item.CurrentDetails != null))
                                DeleteToolStripMenuItem.Enabled = !(string.Compare(m_item.CurrentDetails.UniqueID, si.UniqueID) == 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, for instance a stale m_lastRow past the last row, disables both
                // items.
                DeleteToolStripMenuItem.Enabled = false;
                ModifyToolStripMenuItem.Enabled = false;
            }
        }

        private void btnNew_Click(Object sender, EventArgs e)
        {
            if (m_owner != null)
            {
                if (m_item != null)
                {
                    // On OK the whole grid is rebuilt from the owner's data instead of adding one
                    // row.
                    if (m_owner.EditFutureUI(m_item.UniqueID, _ivm) == DialogResult.OK)
                    {
                        LoadGrid();
                    }
                }
            }
        }

        private void btnClose_Click(Object sender, EventArgs e)
        {
            Close();
        }
    }
}
