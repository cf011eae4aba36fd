namespace ServiceConfig
{
    partial class UcTrunkGroups
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcTrunkGroups));
            this.dgvGroups = new System.Windows.Forms.DataGridView();
            this.dgvColGrpNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvColGrpName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gbGroups = new System.Windows.Forms.GroupBox();
            this.gbTrunks = new System.Windows.Forms.GroupBox();
            this.dgvTrunks = new System.Windows.Forms.DataGridView();
            this.dgvColTrunkNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvColTrunkName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGroups)).BeginInit();
            this.gbGroups.SuspendLayout();
            this.gbTrunks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTrunks)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvGroups
            // 
            this.dgvGroups.AllowUserToAddRows = false;
            this.dgvGroups.AllowUserToDeleteRows = false;
            this.dgvGroups.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvGroups.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvColGrpNum,
            this.dgvColGrpName});
            resources.ApplyResources(this.dgvGroups, "dgvGroups");
            this.dgvGroups.MultiSelect = false;
            this.dgvGroups.Name = "dgvGroups";
            this.dgvGroups.RowHeadersVisible = false;
            this.dgvGroups.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // dgvColGrpNum
            // 
            resources.ApplyResources(this.dgvColGrpNum, "dgvColGrpNum");
            this.dgvColGrpNum.Name = "dgvColGrpNum";
            this.dgvColGrpNum.ReadOnly = true;
            // 
            // dgvColGrpName
            // 
            resources.ApplyResources(this.dgvColGrpName, "dgvColGrpName");
            this.dgvColGrpName.MaxInputLength = 32;
            this.dgvColGrpName.Name = "dgvColGrpName";
            // 
            // gbGroups
            // 
            this.gbGroups.Controls.Add(this.dgvGroups);
            resources.ApplyResources(this.gbGroups, "gbGroups");
            this.gbGroups.Name = "gbGroups";
            this.gbGroups.TabStop = false;
            // 
            // gbTrunks
            // 
            this.gbTrunks.Controls.Add(this.dgvTrunks);
            resources.ApplyResources(this.gbTrunks, "gbTrunks");
            this.gbTrunks.Name = "gbTrunks";
            this.gbTrunks.TabStop = false;
            // 
            // dgvTrunks
            // 
            this.dgvTrunks.AllowUserToAddRows = false;
            this.dgvTrunks.AllowUserToDeleteRows = false;
            this.dgvTrunks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTrunks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvColTrunkNum,
            this.dgvColTrunkName});
            resources.ApplyResources(this.dgvTrunks, "dgvTrunks");
            this.dgvTrunks.MultiSelect = false;
            this.dgvTrunks.Name = "dgvTrunks";
            this.dgvTrunks.RowHeadersVisible = false;
            // 
            // dgvColTrunkNum
            // 
            resources.ApplyResources(this.dgvColTrunkNum, "dgvColTrunkNum");
            this.dgvColTrunkNum.Name = "dgvColTrunkNum";
            this.dgvColTrunkNum.ReadOnly = true;
            // 
            // dgvColTrunkName
            // 
            resources.ApplyResources(this.dgvColTrunkName, "dgvColTrunkName");
            this.dgvColTrunkName.MaxInputLength = 32;
            this.dgvColTrunkName.Name = "dgvColTrunkName";
            // 
            // UcTrunkGroups
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbTrunks);
            this.Controls.Add(this.gbGroups);
            this.Name = "UcTrunkGroups";
            this.Load += new System.EventHandler(this.UcTrunkGroups_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvGroups)).EndInit();
            this.gbGroups.ResumeLayout(false);
            this.gbTrunks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTrunks)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvGroups;
        private System.Windows.Forms.GroupBox gbGroups;
        private System.Windows.Forms.GroupBox gbTrunks;
        private System.Windows.Forms.DataGridView dgvTrunks;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvColTrunkNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvColTrunkName;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvColGrpNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvColGrpName;
    }
}
