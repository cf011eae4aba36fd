/*
 * Shows trunk groups in an upper grid and the trunks of the selected group in a lower grid, and
 * lets the user rename both. Setup hands in the group array, and Load fills the group grid from
 * it. Each change of group selection first writes the edited trunk names of the previous group
 * back through SyncGroup, then refills the trunk grid. GetGroups writes edited group names into
 * the same array objects and returns that array, so callers see the edits in place.
 */
using System;
using System.Windows.Forms;
using AcdCommon;
using TorvoTix.UdpEvent;

namespace ServiceConfig
{
    public partial class UcTrunkGroups : UserControl
    {
        /// <summary>
        /// Supplied by Setup before the control loads. Each grid row holds its group in Tag, since
        /// the grid can be sorted; GetGroups copies names back only where row i still shows m_groups[i].
        /// </summary>
        private TrunkGroup[] m_groups;
        /// <summary>
        /// Group whose trunks fill dgvTrunks and whose Trunks array SyncGroup writes into; null
        /// while no single valid row is selected.
        /// </summary>
        private TrunkGroup m_curGroup;

        public UcTrunkGroups()
        {
            this.InitializeComponent();
            dgvGroups.SelectionChanged += new EventHandler(dgvGroups_SelectionChanged);
            dgvGroups.CellMouseUp += new DataGridViewCellMouseEventHandler(dgvGroups_CellMouseUp);
            dgvGroups.MultiSelect = false;
            dgvTrunks.MultiSelect = false;
            
        }
        /// <summary>
        /// A mouse-up on a row other than the one showing m_curGroup selects that row, which raises
        /// SelectionChanged and switches the trunk grid; header clicks give RowIndex -1 and fail
        /// the range check.
        /// </summary>
        private void dgvGroups_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            int index = e.RowIndex;
            if ((index >= 0) && (index < m_groups.Length))
            {
                if (m_curGroup != dgvGroups.Rows[index].Tag)
                {
                    dgvGroups.Rows[index].Selected = true;
                }
            }
        }

        internal TrunkGroup[] GetGroups()
        {
            int groupNum;
            string stmp;
            DataGridViewRow row;
            for (int i = 0; i < dgvGroups.Rows.Count; i++)
            {
                row = dgvGroups.Rows[i];
                // Cell 0 holds padded text such as "05", which Convert.ToInt32 turns back into 5
                // for the comparison with the group number.
                groupNum = Convert.ToInt32(row.Cells[0].Value);
                stmp = Convert.ToString(row.Cells[1].Value);
                if (i < m_groups.Length)
                {
                    if (groupNum == m_groups[i].Number)
                    {
                        if (stmp == null)
                        {
                            stmp = string.Empty;
                        }
                        m_groups[i].Name = stmp;
                    }
                }
            }

            return m_groups;
        }

        /// <summary>
        /// Order matters: the edits in dgvTrunks belong to the previously shown group, so they must
        /// be copied out before the grid is cleared, or they are lost.
        /// </summary>
        void dgvGroups_SelectionChanged(object sender, EventArgs e)
        {
            if (m_curGroup != null)
            {
                SyncGroup(m_curGroup);
            }
            m_curGroup = null;
            if (dgvGroups.SelectedRows.Count == 1)
            {
                int row = dgvGroups.CurrentRow.Index;
                if ((m_groups != null) && (row < m_groups.Length))
                {
                    // The group is taken from Tag rather than m_groups[row], so a sorted grid
                    // still maps to the right group.
                    m_curGroup = dgvGroups.CurrentRow.Tag as TrunkGroup;
                }
            }
            
            dgvTrunks.Rows.Clear();
            if (m_curGroup != null)
            {
                foreach (TrunkDesc trunk in m_curGroup.Trunks)
                {
                    int index = dgvTrunks.Rows.Add();
                    // Numbers are padded to three digits, so 7 shows as "007"; SyncGroup parses
                    // that back to 7.
                    dgvTrunks.Rows[index].Cells[0].Value = trunk.Number.ToString("000");
                    if (!string.IsNullOrEmpty(trunk.Name))
                    {
                        dgvTrunks.Rows[index].Cells[1].Value = trunk.Name;
                    }
                }
                

            }


        }

        /// <summary>
        /// Must run before the control loads, because Load and the grid handlers read m_groups.
        /// </summary>
        internal void Setup(TrunkGroup[] groups)
        {
            m_groups = groups;
        }

        /// <summary>
        /// Copies trunk names from dgvTrunks into m_curGroup.Trunks by row position, so row i must
        /// show Trunks[i]. On a number mismatch it logs and leaves that name unchanged, and a blank
        /// cell is stored as an empty name.
        /// </summary>
        internal void SyncGroup(TrunkGroup grp)
        {
            int trunkNum;
            string stmp;
            DataGridViewRow row;

            for (int i = 0; i < dgvTrunks.Rows.Count; i++)
            {
                row = dgvTrunks.Rows[i];
                trunkNum = Convert.ToInt32(row.Cells[0].Value);
                stmp = Convert.ToString(row.Cells[1].Value);

                // Rows whose number cell parses to 0 are skipped, as are rows past the end of the
                // trunk array.
                if ((trunkNum > 0) && (i < m_curGroup.Trunks.Length))
                {
                    if (trunkNum == m_curGroup.Trunks[i].Number)
                    {
                        if (stmp == null)
                        {
                            stmp = string.Empty;
                        }
                        m_curGroup.Trunks[i].Name = stmp;
                    }
                    else
                    {
                        LogUtil.Log("SyncGroup Trunk number mismatch. Expected {0} Actual {1}", 
                            m_curGroup.Trunks[i].Number, 
                            trunkNum);
                    }

                }
            }
        }

        void UcTrunkGroups_Load(object sender, EventArgs e)
        {
            dgvGroups.Rows.Clear();
            dgvTrunks.Rows.Clear();
            if (m_groups != null)
            {
                foreach (TrunkGroup grp in m_groups)
                {
                    int index = dgvGroups.Rows.Add();
                    dgvGroups.Rows[index].Tag = grp;
                    // Padded to two digits, so 3 shows as "03"; an empty name leaves the Name cell
                    // blank.
                    dgvGroups.Rows[index].Cells[0].Value = grp.Number.ToString("00");
                    if (!string.IsNullOrEmpty(grp.Name))
                    {
                        dgvGroups.Rows[index].Cells[1].Value = grp.Name;
                    }
                }

                if (dgvGroups.Rows.Count > 0)
                {
                    // Selecting the first row drives the selection handler, which fills the trunk
                    // grid for that group.
                    dgvGroups.Rows[0].Selected = true;
                }
            }
        }
    }
}
