/*
 * Shows the client's Dn-type devices in a grid of number, label and BLF flag, and writes grid
 * edits back into those device descriptors. Setup rebuilds the grid from the owner's device list
 * and keeps each descriptor in its row's Tag. UpdatePreferences copies cell values back into those
 * same objects and raises the dirty flag on any difference. The sync button and CancelChanges both
 * rebuild through Setup, so Setup must have received a client first, since it dereferences the
 * owner directly.
 */
namespace TorvoTix.CtiClient
{
    using CtiClientCommon;
    using TorvoTix.UdpEvent;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class TrunkPrefs : UserControl, IPreferences
    {
        private IContainer components;
        private GroupBox gbSync;
        private Button btnSync;
        private Label label1;
        private GroupBox groupBox2;
        private DataGridView dgvTrunks;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dgvcNumber;
        private DataGridViewTextBoxColumn dgvcName;
        private DataGridViewCheckBoxColumn dgvcBlf;
        private ICtiClient myClient;
        /// <summary>
        /// Holds the full list from GetDevices, including the non-Dn devices that the grid leaves
        /// out.
        /// </summary>
        internal ElriNia.DeviceDescriptorList m_devList;
        /// <summary>
        /// Set by a successful sync or by UpdatePreferences finding a change, and cleared by every
        /// Setup.
        /// </summary>
        internal bool m_dirty;
        private string prefName = "Trunk Settings";

        public TrunkPrefs()
        {
            this.InitializeComponent();
        }

        public void CancelChanges()
        {
            this.Setup(this.myClient);
        }

        /// <summary>
        /// Rebuilds only when SynchronizeDevices returns true; an exception is logged and the grid
        /// is left unchanged.
        /// </summary>
        private void btnSync_Click(object sender, EventArgs e)
        {
            try
            {
                if ((this.myClient != null) && this.myClient.SynchronizeDevices())
                {
                    this.Setup(this.myClient);
                    // Must follow Setup, because Setup resets the flag to false.
                    this.m_dirty = true;
                }
            }
            catch (Exception exception)
            {
                LogUtil.Log("TrunkPrefs.Synchronize Error: {0}", new object[] { exception.Message });
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TrunkPrefs));
            this.gbSync = new GroupBox();
            this.label1 = new Label();
            this.btnSync = new Button();
            this.groupBox2 = new GroupBox();
            this.dgvTrunks = new DataGridView();
            this.dgvcNumber = new DataGridViewTextBoxColumn();
            this.dgvcName = new DataGridViewTextBoxColumn();
            this.dgvcBlf = new DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.gbSync.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize) this.dgvTrunks).BeginInit();
            base.SuspendLayout();
            this.gbSync.Controls.Add(this.label1);
            this.gbSync.Controls.Add(this.btnSync);
            resources.ApplyResources(this.gbSync, "gbSync");
            this.gbSync.FlatStyle = FlatStyle.System;
            this.gbSync.Name = "gbSync";
            this.gbSync.TabStop = false;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            resources.ApplyResources(this.btnSync, "btnSync");
            this.btnSync.Name = "btnSync";
            this.btnSync.UseVisualStyleBackColor = true;
            this.btnSync.Click += new EventHandler(this.btnSync_Click);
            this.groupBox2.Controls.Add(this.dgvTrunks);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.ForeColor = Color.RoyalBlue;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            this.dgvTrunks.AllowUserToAddRows = false;
            this.dgvTrunks.AllowUserToDeleteRows = false;
            this.dgvTrunks.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTrunks.Columns.AddRange(new DataGridViewColumn[] { this.dgvcNumber, this.dgvcName, this.dgvcBlf });
            resources.ApplyResources(this.dgvTrunks, "dgvTrunks");
            this.dgvTrunks.Name = "dgvTrunks";
            this.dgvTrunks.RowHeadersVisible = false;
            this.dgvTrunks.RowTemplate.Height = 0x18;
            resources.ApplyResources(this.dgvcNumber, "dgvcNumber");
            this.dgvcNumber.Name = "dgvcNumber";
            this.dgvcNumber.ReadOnly = true;
            resources.ApplyResources(this.dgvcName, "dgvcName");
            this.dgvcName.MaxInputLength = 0x20;
            this.dgvcName.Name = "dgvcName";
            resources.ApplyResources(this.dgvcBlf, "dgvcBlf");
            this.dgvcBlf.Name = "dgvcBlf";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.MaxInputLength = 0x20;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.GhostWhite;
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.gbSync);
            base.Name = "TrunkPrefs";
            this.gbSync.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((ISupportInitialize) this.dgvTrunks).EndInit();
            base.ResumeLayout(false);
        }

        public virtual void Initialize()
        {
            if (this.myClient != null)
            {
                this.Setup(this.myClient);
            }
        }

        public void Setup(ICtiClient owner)
        {
            this.myClient = owner;
            bool canEditDirectory = owner.CurrentUser.CanEditDirectory;
            ElriNia.DeviceDescriptorList list = new ElriNia.DeviceDescriptorList();
            ElriNia.DeviceDescriptorList devices = this.myClient.GetDevices();
            this.m_devList = devices;
            foreach (ElriNia.DeviceDescriptor descriptor in devices)
            {
                if (descriptor.DeviceType == ElriNia.DeviceTypes.Dn)
                {
                    list.Add(descriptor);
                }
            }
            this.dgvTrunks.Rows.Clear();
            // Rows.Add(int) rejects a count below one, so an empty list skips it; with three Dn
            // devices, rows 0 to 2 are created at once.
            if (list.Count > 0)
            {
                this.dgvTrunks.Rows.Add(list.Count);
            }
            for (int i = 0; i < list.Count; i++)
            {
                // Cell indexes 0, 1 and 2 follow the column order Number, Name, Blf set in
                // InitializeComponent.
                this.dgvTrunks.Rows[i].Cells[0].Value = list[i].Number;
                this.dgvTrunks.Rows[i].Cells[1].Value = list[i].BlfLabel;
                this.dgvTrunks.Rows[i].Cells[2].Value = list[i].BlfEnabled;
                // The Tag is the same descriptor object held in m_devList, so later edits change
                // that list in place.
                this.dgvTrunks.Rows[i].Tag = list[i];
            }
            this.m_dirty = false;
            // The number column stays read-only; the label and BLF columns become editable only
            // for users who may edit the directory.
            this.dgvTrunks.Columns[1].ReadOnly = !canEditDirectory;
            this.dgvTrunks.Columns[2].ReadOnly = !canEditDirectory;
            // The sync group is shown only when the client has no CTIManager.
            if (this.myClient.CTIManager != null)
            {
                this.gbSync.Visible = false;
            }
            else
            {
                this.gbSync.Visible = true;
            }
            this.dgvTrunks.Invalidate();
        }

        /// <summary>
        /// Always returns true and never clears the flag; the caller reads UpdatesMade afterwards.
        /// </summary>
        public bool UpdatePreferences()
        {
            for (int i = 0; i < this.dgvTrunks.Rows.Count; i++)
            {
                ElriNia.DeviceDescriptor tag = (ElriNia.DeviceDescriptor) this.dgvTrunks.Rows[i].Tag;
                if (tag != null)
                {
                    // Convert.ToBoolean treats an empty cell as false, and Convert.ToString turns
                    // a null cell into an empty string.
                    bool b = Convert.ToBoolean(this.dgvTrunks.Rows[i].Cells[2].Value);
                    string str = Convert.ToString(this.dgvTrunks.Rows[i].Cells[1].Value);
                    if (b != tag.BlfEnabled)
                    {
                        this.m_dirty = true;
                        tag.BlfEnabled = b;
                    }
                    // The comparison ignores case, so changing "Sales" to "SALES" is not recorded.
                    if (string.Compare(str, tag.BlfLabel, true) != 0)
                    {
                        this.m_dirty = true;
                        tag.BlfLabel = str;
                    }
                }
            }
            return true;
        }

        public bool Hidden
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        public ICtiClient Owner
        {
            get
            {
                return this.myClient;
            }
            set
            {
                this.myClient = value;
            }
        }

        public string PreferenceName
        {
            get
            {
                return this.prefName;
            }
        }

        public ElriNia.DeviceDescriptorList DeviceList
        {
            get
            {
                return this.m_devList;
            }
        }

        /// <summary>
        /// Lets the host read or reset the flag after saving.
        /// </summary>
        public bool UpdatesMade
        {
            get
            {
                return this.m_dirty;
            }
            set
            {
                this.m_dirty = value;
            }
        }
    }
}
