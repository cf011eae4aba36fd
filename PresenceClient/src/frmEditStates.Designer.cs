using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PresenceClient
{
    public partial class frmEditStates : Form
    {
        private System.ComponentModel.IContainer components;

        // Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditStates));
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.dgvDetails = new System.Windows.Forms.DataGridView();
            this.colEnabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.DataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsIcons = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.dgvDetails).BeginInit();
            this.cmsIcons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnOK);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 358);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(277, 50);
            this.pnlBottom.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(208, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(54, 27);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(12, 9);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(54, 27);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // dgvDetails
            // 
            this.dgvDetails.AllowUserToAddRows = false;
            this.dgvDetails.AllowUserToDeleteRows = false;
            this.dgvDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDetails.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colEnabled,
            this.colDesc,
            this.colImage});
            this.dgvDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvDetails.Location = new System.Drawing.Point(0, 0);
            this.dgvDetails.Name = "dgvDetails";
            this.dgvDetails.RowHeadersVisible = false;
            this.dgvDetails.RowTemplate.Height = 32;
            this.dgvDetails.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvDetails.Size = new System.Drawing.Size(277, 358);
            this.dgvDetails.TabIndex = 1;
            // 
            // colEnabled
            // 
            this.colEnabled.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colEnabled.HeaderText = "Enabled";
            this.colEnabled.Name = "colEnabled";
            this.colEnabled.Width = 52;
            // 
            // colDesc
            // 
            this.colDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDesc.HeaderText = "State";
            this.colDesc.Name = "colDesc";
            // 
            // colImage
            // 
            this.colImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colImage.HeaderText = "Icon";
            this.colImage.Name = "colImage";
            this.colImage.Width = 34;
            // 
            // DataGridViewTextBoxColumn1
            // 
            this.DataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DataGridViewTextBoxColumn1.HeaderText = "State";
            this.DataGridViewTextBoxColumn1.Name = "DataGridViewTextBoxColumn1";
            // 
            // cmsIcons
            // 
            this.cmsIcons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ResetToolStripMenuItem});
            this.cmsIcons.Name = "cmsIcons";
            this.cmsIcons.Size = new System.Drawing.Size(153, 48);
            // 
            // ResetToolStripMenuItem
            // 
            this.ResetToolStripMenuItem.Name = "ResetToolStripMenuItem";
            this.ResetToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ResetToolStripMenuItem.Text = "Reset";
            // 
            // frmEditStates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(277, 408);
            this.Controls.Add(this.dgvDetails);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmEditStates";
            this.ShowInTaskbar = false;
            this.Text = "Presence State Details";
            this.pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.dgvDetails).EndInit();
            this.cmsIcons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        internal virtual Panel pnlBottom { get; set; }
        internal virtual Button btnCancel { get; set; }
        internal virtual Button btnOK { get; set; }
        internal virtual DataGridView dgvDetails
        {
            get
            {
                return _dgvDetails;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DataGridViewCellEventHandler cellValueChanged = new DataGridViewCellEventHandler(dgvDetails_CellValueChanged);
                DataGridViewCellMouseEventHandler cellMouseDown = new DataGridViewCellMouseEventHandler(dgvDetails_CellMouseDown);
                DataGridViewCellEventHandler cellContentClick = new DataGridViewCellEventHandler(DataGridView1_CellContentClick);
                if (_dgvDetails != null)
                {
                    _dgvDetails.CellValueChanged -= cellValueChanged;
                    _dgvDetails.CellMouseDown -= cellMouseDown;
                    _dgvDetails.CellContentClick -= cellContentClick;
                }
                _dgvDetails = value;
                if (_dgvDetails != null)
                {
                    _dgvDetails.CellValueChanged += cellValueChanged;
                    _dgvDetails.CellMouseDown += cellMouseDown;
                    _dgvDetails.CellContentClick += cellContentClick;
                }
            }
        }
        private DataGridView _dgvDetails;


        internal virtual DataGridViewCheckBoxColumn colEnabled { get; set; }
        internal virtual DataGridViewTextBoxColumn colDesc { get; set; }
        internal virtual DataGridViewImageColumn colImage { get; set; }
        internal virtual DataGridViewTextBoxColumn DataGridViewTextBoxColumn1 { get; set; }
        internal virtual ContextMenuStrip cmsIcons { get; set; }
        internal virtual ToolStripMenuItem ResetToolStripMenuItem
        {
            get
            {
                return _ResetToolStripMenuItem;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(ResetToolStripMenuItem_Click);
                if (_ResetToolStripMenuItem != null)
                {
                    _ResetToolStripMenuItem.Click -= handler;
                }
                _ResetToolStripMenuItem = value;
                if (_ResetToolStripMenuItem != null)
                {
                    _ResetToolStripMenuItem.Click += handler;
                }
            }
        }
        private ToolStripMenuItem _ResetToolStripMenuItem;
    }
}
