namespace PresenceClient
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class frmListPresence: System.Windows.Forms.Form
    {

        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing & components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmListPresence));
            this.dgvEvents = new System.Windows.Forms.DataGridView();
            this.colEvent = new System.Windows.Forms.DataGridViewLinkColumn();
            this.colStart = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEnd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmPresence = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ModifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.DataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEvents)).BeginInit();
            this.cmPresence.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvEvents
            // 
            this.dgvEvents.AllowUserToAddRows = false;
            this.dgvEvents.AllowUserToResizeRows = false;
            this.dgvEvents.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            DataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            DataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            DataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            DataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            DataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            DataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            DataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvEvents.ColumnHeadersDefaultCellStyle = DataGridViewCellStyle1;
            this.dgvEvents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEvents.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colEvent, this.colStart, this.colEnd, this.colState });
            this.dgvEvents.ContextMenuStrip = this.cmPresence;
            DataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            DataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            DataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            DataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            DataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            DataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            DataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvEvents.DefaultCellStyle = DataGridViewCellStyle2;
            resources.ApplyResources(this.dgvEvents, "dgvEvents");
            this.dgvEvents.MultiSelect = false;
            this.dgvEvents.Name = "dgvEvents";
            this.dgvEvents.ReadOnly = true;
            DataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            DataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            DataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            DataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            DataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            DataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            DataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvEvents.RowHeadersDefaultCellStyle = DataGridViewCellStyle5;
            this.dgvEvents.RowHeadersVisible = false;
            this.dgvEvents.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvEvents.ShowEditingIcon = false;
            DataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.Gainsboro;
            DataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.colEvent.DefaultCellStyle = DataGridViewCellStyle4;
            resources.ApplyResources(this.colEvent, "colEvent");
            this.colEvent.Name = "colEvent";
            this.colEvent.ReadOnly = true;
            this.colEvent.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colEvent.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            DataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Gainsboro;
            this.colStart.DefaultCellStyle = DataGridViewCellStyle3;
            resources.ApplyResources(this.colStart, "colStart");
            this.colStart.Name = "colStart";
            this.colStart.ReadOnly = true;
            DataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.Gainsboro;
            this.colEnd.DefaultCellStyle = DataGridViewCellStyle6;
            resources.ApplyResources(this.colEnd, "colEnd");
            this.colEnd.Name = "colEnd";
            this.colEnd.ReadOnly = true;
            DataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.Gainsboro;
            this.colState.DefaultCellStyle = DataGridViewCellStyle7;
            resources.ApplyResources(this.colState, "colState");
            this.colState.Name = "colState";
            this.colState.ReadOnly = true;
            // 
            // cmPresence
            // 
            this.cmPresence.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.ModifyToolStripMenuItem, this.DeleteToolStripMenuItem });
            this.cmPresence.Name = "cmPresence";
            resources.ApplyResources(this.cmPresence, "cmPresence");
            // 
            // ModifyToolStripMenuItem
            // 
            this.ModifyToolStripMenuItem.Name = "ModifyToolStripMenuItem";
            resources.ApplyResources(this.ModifyToolStripMenuItem, "ModifyToolStripMenuItem");
            // 
            // DeleteToolStripMenuItem
            // 
            this.DeleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
            resources.ApplyResources(this.DeleteToolStripMenuItem, "DeleteToolStripMenuItem");
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Controls.Add(this.btnNew);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            // 
            // DataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.DataGridViewTextBoxColumn1, "DataGridViewTextBoxColumn1");
            this.DataGridViewTextBoxColumn1.Name = "DataGridViewTextBoxColumn1";
            this.DataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // DataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(this.DataGridViewTextBoxColumn2, "DataGridViewTextBoxColumn2");
            this.DataGridViewTextBoxColumn2.Name = "DataGridViewTextBoxColumn2";
            this.DataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // DataGridViewTextBoxColumn3
            // 
            resources.ApplyResources(this.DataGridViewTextBoxColumn3, "DataGridViewTextBoxColumn3");
            this.DataGridViewTextBoxColumn3.Name = "DataGridViewTextBoxColumn3";
            this.DataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // frmListPresence
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.dgvEvents);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmListPresence";
            ((System.ComponentModel.ISupportInitialize)(this.dgvEvents)).EndInit();
            this.cmPresence.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal virtual System.Windows.Forms.DataGridView dgvEvents
        {
            get { return _dgvEvents; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.DataGridViewRowEventHandler deletedHandler = dgvEvents_UserDeletedRow;
                System.Windows.Forms.DataGridViewCellMouseEventHandler mouseDownHandler = dgvEvents_CellMouseDown;
                System.Windows.Forms.DataGridViewCellEventHandler contentClickHandler = dgvEvents_CellContentClick;
                if (_dgvEvents != null)
                {
                    _dgvEvents.UserDeletedRow -= deletedHandler;
                    _dgvEvents.CellMouseDown -= mouseDownHandler;
                    _dgvEvents.CellContentClick -= contentClickHandler;
                }
                _dgvEvents = value;
                if (_dgvEvents != null)
                {
                    _dgvEvents.UserDeletedRow += deletedHandler;
                    _dgvEvents.CellMouseDown += mouseDownHandler;
                    _dgvEvents.CellContentClick += contentClickHandler;
                }
            }
        }
        private System.Windows.Forms.DataGridView _dgvEvents;

        internal virtual System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumn1
        {
            get { return _DataGridViewTextBoxColumn1; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _DataGridViewTextBoxColumn1 = value;
            }
        }
        private System.Windows.Forms.DataGridViewTextBoxColumn _DataGridViewTextBoxColumn1;

        internal virtual System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumn2
        {
            get { return _DataGridViewTextBoxColumn2; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _DataGridViewTextBoxColumn2 = value;
            }
        }
        private System.Windows.Forms.DataGridViewTextBoxColumn _DataGridViewTextBoxColumn2;

        internal virtual System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumn3
        {
            get { return _DataGridViewTextBoxColumn3; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _DataGridViewTextBoxColumn3 = value;
            }
        }
        private System.Windows.Forms.DataGridViewTextBoxColumn _DataGridViewTextBoxColumn3;

        internal virtual System.Windows.Forms.ContextMenuStrip cmPresence
        {
            get { return _cmPresence; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.ComponentModel.CancelEventHandler handler = cmPresence_Opening;
                if (_cmPresence != null)
                {
                    _cmPresence.Opening -= handler;
                }
                _cmPresence = value;
                if (_cmPresence != null)
                {
                    _cmPresence.Opening += handler;
                }
            }
        }
        private System.Windows.Forms.ContextMenuStrip _cmPresence;

        internal virtual System.Windows.Forms.ToolStripMenuItem ModifyToolStripMenuItem
        {
            get { return _ModifyToolStripMenuItem; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler handler = ModifyToolStripMenuItem_Click;
                if (_ModifyToolStripMenuItem != null)
                {
                    _ModifyToolStripMenuItem.Click -= handler;
                }
                _ModifyToolStripMenuItem = value;
                if (_ModifyToolStripMenuItem != null)
                {
                    _ModifyToolStripMenuItem.Click += handler;
                }
            }
        }
        private System.Windows.Forms.ToolStripMenuItem _ModifyToolStripMenuItem;

        internal virtual System.Windows.Forms.ToolStripMenuItem DeleteToolStripMenuItem
        {
            get { return _DeleteToolStripMenuItem; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler handler = DeleteToolStripMenuItem_Click;
                if (_DeleteToolStripMenuItem != null)
                {
                    _DeleteToolStripMenuItem.Click -= handler;
                }
                _DeleteToolStripMenuItem = value;
                if (_DeleteToolStripMenuItem != null)
                {
                    _DeleteToolStripMenuItem.Click += handler;
                }
            }
        }
        private System.Windows.Forms.ToolStripMenuItem _DeleteToolStripMenuItem;

        internal virtual System.Windows.Forms.Panel pnlButtons
        {
            get { return _pnlButtons; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _pnlButtons = value;
            }
        }
        private System.Windows.Forms.Panel _pnlButtons;

        internal virtual System.Windows.Forms.Button btnNew
        {
            get { return _btnNew; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler handler = btnNew_Click;
                if (_btnNew != null)
                {
                    _btnNew.Click -= handler;
                }
                _btnNew = value;
                if (_btnNew != null)
                {
                    _btnNew.Click += handler;
                }
            }
        }
        private System.Windows.Forms.Button _btnNew;

        internal virtual System.Windows.Forms.Button btnClose
        {
            get { return _btnClose; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler handler = btnClose_Click;
                if (_btnClose != null)
                {
                    _btnClose.Click -= handler;
                }
                _btnClose = value;
                if (_btnClose != null)
                {
                    _btnClose.Click += handler;
                }
            }
        }
        private System.Windows.Forms.Button _btnClose;

        internal virtual System.Windows.Forms.DataGridViewLinkColumn colEvent
        {
            get { return _colEvent; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _colEvent = value;
            }
        }
        private System.Windows.Forms.DataGridViewLinkColumn _colEvent;

        internal virtual System.Windows.Forms.DataGridViewTextBoxColumn colStart
        {
            get { return _colStart; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _colStart = value;
            }
        }
        private System.Windows.Forms.DataGridViewTextBoxColumn _colStart;

        internal virtual System.Windows.Forms.DataGridViewTextBoxColumn colEnd
        {
            get { return _colEnd; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _colEnd = value;
            }
        }
        private System.Windows.Forms.DataGridViewTextBoxColumn _colEnd;

        internal virtual System.Windows.Forms.DataGridViewTextBoxColumn colState
        {
            get { return _colState; }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _colState = value;
            }
        }
        private System.Windows.Forms.DataGridViewTextBoxColumn _colState;
    }

}
