namespace PresenceClient {
    using System;
    
    
    public partial class frmEditStates : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;

        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing) {
            try {
                if (disposing && this.components != null) {
                    this.components.Dispose();
                }
            }
            finally {
                base.Dispose(disposing);
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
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
            ((System.ComponentModel.ISupportInitialize)(this.dgvDetails)).BeginInit();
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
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
            ((System.ComponentModel.ISupportInitialize)(this.dgvDetails)).EndInit();
            this.cmsIcons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        private System.Windows.Forms.Panel _pnlBottom;
        internal virtual System.Windows.Forms.Panel pnlBottom {
            get {
                return this._pnlBottom;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._pnlBottom = value;
            }
        }
        
        private System.Windows.Forms.Button _btnCancel;
        internal virtual System.Windows.Forms.Button btnCancel {
            get {
                return this._btnCancel;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._btnCancel = value;
            }
        }
        
        private System.Windows.Forms.Button _btnOK;
        internal virtual System.Windows.Forms.Button btnOK {
            get {
                return this._btnOK;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._btnOK = value;
            }
        }
        
        private System.Windows.Forms.DataGridView _dgvDetails;
        internal virtual System.Windows.Forms.DataGridView dgvDetails {
            get {
                return this._dgvDetails;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                System.Windows.Forms.DataGridViewCellEventHandler CellValueChangedEventHandler = new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDetails_CellValueChanged);
                System.Windows.Forms.DataGridViewCellMouseEventHandler CellMouseDownEventHandler = new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvDetails_CellMouseDown);
                System.Windows.Forms.DataGridViewCellEventHandler CellContentClickEventHandler = new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView1_CellContentClick);
                if ((this._dgvDetails != null)) {
                    this._dgvDetails.CellValueChanged -= CellValueChangedEventHandler;
                    this._dgvDetails.CellMouseDown -= CellMouseDownEventHandler;
                    this._dgvDetails.CellContentClick -= CellContentClickEventHandler;
                }
                this._dgvDetails = value;
                if ((this._dgvDetails != null)) {
                    this._dgvDetails.CellValueChanged += CellValueChangedEventHandler;
                    this._dgvDetails.CellMouseDown += CellMouseDownEventHandler;
                    this._dgvDetails.CellContentClick += CellContentClickEventHandler;
                }
            }
        }
        
        private System.Windows.Forms.DataGridViewCheckBoxColumn _colEnabled;
        internal virtual System.Windows.Forms.DataGridViewCheckBoxColumn colEnabled {
            get {
                return this._colEnabled;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._colEnabled = value;
            }
        }
        
        private System.Windows.Forms.DataGridViewTextBoxColumn _colDesc;
        internal virtual System.Windows.Forms.DataGridViewTextBoxColumn colDesc {
            get {
                return this._colDesc;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._colDesc = value;
            }
        }
        
        private System.Windows.Forms.DataGridViewImageColumn _colImage;
        internal virtual System.Windows.Forms.DataGridViewImageColumn colImage {
            get {
                return this._colImage;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._colImage = value;
            }
        }
        
        private System.Windows.Forms.DataGridViewTextBoxColumn _DataGridViewTextBoxColumn1;
        internal virtual System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumn1 {
            get {
                return this._DataGridViewTextBoxColumn1;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._DataGridViewTextBoxColumn1 = value;
            }
        }
        
        private System.Windows.Forms.ContextMenuStrip _cmsIcons;
        internal virtual System.Windows.Forms.ContextMenuStrip cmsIcons {
            get {
                return this._cmsIcons;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._cmsIcons = value;
            }
        }
        
        private System.Windows.Forms.ToolStripMenuItem _ResetToolStripMenuItem;
        internal virtual System.Windows.Forms.ToolStripMenuItem ResetToolStripMenuItem {
            get {
                return this._ResetToolStripMenuItem;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                System.EventHandler ClickEventHandler = new System.EventHandler(this.ResetToolStripMenuItem_Click);
                if ((this._ResetToolStripMenuItem != null)) {
                    this._ResetToolStripMenuItem.Click -= ClickEventHandler;
                }
                this._ResetToolStripMenuItem = value;
                if ((this._ResetToolStripMenuItem != null)) {
                    this._ResetToolStripMenuItem.Click += ClickEventHandler;
                }
            }
        }
    }
}
