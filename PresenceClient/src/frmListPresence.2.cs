/*
 * Shows one contact's schedule in a grid and lets the user add, edit and delete entries through
 * the owning PresenceClient. The constructor stores the owner and the item key, and on Load the
 * form calls LoadGrid, which fetches the contact again and builds one row per schedule item. Each
 * row's Tag holds its PresenceScheduleItem, so the edit and delete paths recover the item from the
 * row rather than from the cell text. A mouse press in the grid records m_lastRow, and the context
 * menu's Opening, Modify and Delete handlers all act on that row. CalendarColumn and CalendarCell
 * make up a grid column whose cells hold DateTime values and are edited with
 * CalendarEditingControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using PresenceCommon;
using Microsoft.VisualBasic;
using ElriNia;
using TorvoTix.Controls;

namespace PresenceClient
{
    public partial class frmListPresence : Form
    {
        /// <summary>
        /// Contact whose schedule is shown; LoadGrid replaces it on every rebuild with the entry it
        /// looks up by m_itemID.
        /// </summary>
        private PresenceContactItem m_item;
        private string m_itemID;
        private PresenceClient m_owner;
        /// <summary>
        /// Row index of the last mouse press in the grid; it stays -1 until a press, and a press on
        /// the column header also sets it to -1.
        /// </summary>
        int m_lastRow;
        private IVoiceMail _ivm = null;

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

        public IVoiceMail IVM
        {
            get { return _ivm; }
            set { _ivm = value; }
        }

        /// <summary>
        /// Appends one row whose cells 0 to 3 follow the column order colEvent, colStart, colEnd,
        /// colState, and keeps the item in Tag for later edits and deletes.
        /// </summary>
        private void AddItem(PresenceScheduleItem presItem)
        {
            DataGridViewRow dgvRow;

            int rowIndex = dgvEvents.Rows.Add();

            dgvRow = dgvEvents.Rows[rowIndex];

            // An empty title shows the localized "None" text instead, so the link cell is not
            // blank.
            if (String.IsNullOrEmpty(presItem.Title))
            {
                dgvRow.Cells[0].Value = Constants.Strings.GetString("None");
            }
            else
            {
                dgvRow.Cells[0].Value = presItem.Title;
            }

            dgvRow.Cells[1].Value = presItem.StartTime.ToString();
            dgvRow.Cells[2].Value = presItem.ReturnTime.ToString();
            dgvRow.Cells[3].Value = m_owner.GetStateText(presItem.Status);
            dgvRow.Tag = presItem;
        }

        /// <summary>
        /// Only items with an empty ForeignID can be edited; any other item shows a message box
        /// instead. The bounds check drops invalid indexes such as -1.
        /// </summary>
        private void EditItem(int rowindex)
        {
            if (m_owner != null && rowindex >= 0 && rowindex < dgvEvents.Rows.Count)
            {
                PresenceScheduleItem item = (PresenceScheduleItem)dgvEvents.Rows[rowindex].Tag;

                if (String.IsNullOrEmpty(item.ForeignID))
                {
                    // On OK the cells are rewritten from the same item object held in Tag, so the
                    // row shows whatever EditFutureItem changed on it.
                    if (m_owner.EditFutureItem(m_itemID, item) == DialogResult.OK)
                    {
                        // Need to update the grid!
                        if (String.IsNullOrEmpty(item.Title))
                        {
                            dgvEvents.Rows[rowindex].Cells[0].Value = Constants.Strings.GetString("None");
                        }
                        else
                        {
                            dgvEvents.Rows[rowindex].Cells[0].Value = item.Title;
                        }

                        dgvEvents.Rows[rowindex].Cells[1].Value = item.StartTime.ToString();
                        dgvEvents.Rows[rowindex].Cells[2].Value = item.ReturnTime.ToString();
                        dgvEvents.Rows[rowindex].Cells[3].Value = m_owner.GetStateText(item.Status);
                    }
                }
                else
                {
                    string t = Constants.Strings.GetString("PresenceOutlookEvent");
                    string c = Constants.Strings.GetString("OutlookAppointment");

                    MessageBox.Show(t, c, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid. The current entry is listed only if it is in progress right now and
        /// its Status matches the contact's PresenceStatus. For example, with start 9:00, return
        /// 11:00 and now 10:00, both Compare results pass; when now equals the start exactly, the
        /// result is 0 and the row is skipped.
        /// </summary>
        internal void LoadGrid()
        {
            dgvEvents.Rows.Clear();

            m_item = (PresenceContactItem)m_owner.PresenceContactItems[m_itemID];

            if (m_item != null)
            {
                if (m_item.CurrentDetails != null)
                {
                    int result;

                    result = DateTime.Compare(m_item.CurrentDetails.ReturnTime, DateTime.Now);

                    if (result > 0)
                    {
                        result = DateTime.Compare(m_item.CurrentDetails.StartTime, DateTime.Now);

                        if (result < 0)
                        {
                            // A status mismatch is written to the log and not shown to the user.
                            if (m_item.CurrentDetails.Status == m_item.PresenceStatus)
                                AddItem(m_item.CurrentDetails);
                            else
                                m_owner.Log(String.Format("frmListPresence_Load:  State mismatch actual = {0} and expected = {1}", m_item.PresenceStatus, m_item.CurrentDetails.Status));
                        }
                    }
                }

                // Future events are added after the current entry, in their stored order.
                for (int i = 0; i <= m_item.FutureEvents.Count - 1; i++)
                {
                    PresenceScheduleItem presItem = (PresenceScheduleItem)m_item.FutureEvents[i];

                    AddItem(presItem);
                }
            }
        }

        void frmListPresence_Load(object sender, EventArgs e)
        {
            // m_item is only set at this point if a caller assigned PresenceItem first, because
            // LoadGrid fills it only afterwards.
            if ((m_item != null))
            {
                this.Text = m_item.Name + " " + this.Text;
            }

            LoadGrid();
        }

        /// <summary>
        /// m_lastRow starts at -1 so the context menu opens with both items disabled until a row is
        /// pressed.
        /// </summary>
        public frmListPresence()
        {
            Load += new System.EventHandler(frmListPresence_Load);
            m_lastRow = -1;
            InitializeComponent();
        }

        public frmListPresence(PresenceClient owner, string itemID) : this()
        {
            m_owner = owner;
            m_itemID = itemID;
        }

        private void dgvEvents_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                EditItem(e.RowIndex);
            }
        }

        /// <summary>
        /// Records the pressed row so the context menu, which opens from the same press, acts on
        /// that row and not on the current selection.
        /// </summary>
        private void dgvEvents_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            m_lastRow = e.RowIndex;
        }

        /// <summary>
        /// Removes the deleted row's item from the contact and sends the updated contact through
        /// UpdateContact.
        /// </summary>
        private void dgvEvents_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            PresenceScheduleItem item = (PresenceScheduleItem)e.Row.Tag;

            if (m_owner != null && m_item != null)
            {
                m_item.FutureEvents.Remove(item);
                m_owner.UpdateContact(m_item);
            }
        }

        private void DeleteToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The model is updated before the row is removed; removing a row in code does not
                // raise UserDeletedRow, so the item is not removed twice.
                if (m_lastRow >= 0 & m_lastRow < dgvEvents.Rows.Count)
                {
                    PresenceScheduleItem item = (PresenceScheduleItem)dgvEvents.Rows[m_lastRow].Tag;

                    if (m_owner != null && m_item != null)
                    {
                        m_item.FutureEvents.Remove(item);
                        m_owner.UpdateContact(m_item);
                    }

                    dgvEvents.Rows.RemoveAt(m_lastRow);
                    dgvEvents.Refresh();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an item missing from the list, is only logged.
                m_owner.Log(String.Format("frmListPresence.DeleteToolStripMenuItem_Click: {0}", ex.Message));
            }
        }

        private void ModifyToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            if (m_lastRow >= 0 & m_lastRow < dgvEvents.Rows.Count)
            {
                EditItem(m_lastRow);
            }
        }

        /// <summary>
        /// Sets which menu items are enabled for the pressed row. Items with a ForeignID get both
        /// disabled. The entry matching CurrentDetails by UniqueID can be modified but not deleted.
        /// Any exception, such as a stale index after the grid reloads, disables both.
        /// </summary>
        private void cmPresence_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (m_lastRow < 0)
                {
                    DeleteToolStripMenuItem.Enabled = false;
                    ModifyToolStripMenuItem.Enabled = false;
                    return;
                }

                PresenceScheduleItem item = (PresenceScheduleItem)dgvEvents.Rows[m_lastRow].Tag;

                DeleteToolStripMenuItem.Enabled = String.IsNullOrEmpty(item.ForeignID);
                ModifyToolStripMenuItem.Enabled = DeleteToolStripMenuItem.Enabled;

                if (m_owner != null && DeleteToolStripMenuItem.Enabled && m_item != null)
                {
                    if (m_item.CurrentDetails != null)
                    {
                        DeleteToolStripMenuItem.Enabled = !(Strings.StrComp(m_item.CurrentDetails.UniqueID, item.UniqueID, CompareMethod.Binary) == 0);
                    }
                }
            }
            catch (Exception)
            {
                DeleteToolStripMenuItem.Enabled = false;
                ModifyToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Passes the contact's UniqueID, not m_itemID, along with the voice-mail object, and
        /// rebuilds the grid only if the dialog returns OK.
        /// </summary>
        private void btnNew_Click(System.Object sender, System.EventArgs e)
        {
            if (m_owner != null && m_item != null)
            {
                if (m_owner.EditFutureUI(m_item.UniqueID, _ivm) == DialogResult.OK)
                {
                    LoadGrid();
                }
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }

    /// <summary>
    /// Column whose new cells are copies of a CalendarCell template. The setter throws
    /// InvalidCastException for templates that fail the type check; a null template is accepted.
    /// </summary>
    public class CalendarColumn : DataGridViewColumn
    {
        public CalendarColumn() : base(new CalendarCell()) {}

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                if (value != null && !value.GetType().IsAssignableFrom(typeof(CalendarCell)))
                {
                    throw new InvalidCastException("Must be a CalendarCell");
                }
                base.CellTemplate = value;
            }
        }
    }

    /// <summary>
    /// Text cell that shows its DateTime value in short date format ("d"), is edited with
    /// CalendarEditingControl, and defaults to the current time in new rows.
    /// </summary>
    public class CalendarCell : DataGridViewTextBoxCell
    {
        public CalendarCell()
            : base()
        {
            // Use the short date format.
            this.Style.Format = "d";
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Set the value of the editing control to the current cell value.
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            // The grid has already created the control from EditType, so this cast matches the
            // type that EditType returns.
            CalendarEditingControl ctl = (CalendarEditingControl)DataGridView.EditingControl;

            // An empty value leaves the control's own date; any other value is converted to a date
            // with the Visual Basic conversion rules.
            if (Strings.StrComp(this.Value.ToString(), "", CompareMethod.Binary) != 0)
            {
                ctl.Value = Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(this.Value);
            }
        }

        public override Type EditType
        {
            get
            {
                // Return the type of the editing contol that CalendarCell uses.
                return typeof(CalendarEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                // Return the type of the value that CalendarCell contains.
                return typeof(DateTime);
            }
        }

        public override object DefaultNewRowValue
        {
            get
            {
                // Use the current date and time as the default value.
                return DateTime.Now;
            }
        }
    }
}
