using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace PresenceClient {
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGeneratedAttribute()]
	public partial class frmListPresence : System.Windows.Forms.Form {
		
		//Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing) {
			try {
				if (disposing && components != null) {
					components.Dispose();
				}
			} finally {
				base.Dispose(disposing);
			}
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmListPresence));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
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
            //dgvEvents
            //
            this.dgvEvents.AllowUserToAddRows = false;
            this.dgvEvents.AllowUserToResizeRows = false;
            this.dgvEvents.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvEvents.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvEvents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEvents.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colEvent, this.colStart, this.colEnd, this.colState });
            this.dgvEvents.ContextMenuStrip = this.cmPresence;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvEvents.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dgvEvents, "dgvEvents");
            this.dgvEvents.MultiSelect = false;
            this.dgvEvents.Name = "dgvEvents";
            this.dgvEvents.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("0"));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvEvents.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvEvents.RowHeadersVisible = false;
            this.dgvEvents.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvEvents.ShowEditingIcon = false;
            //
            //colEvent
            //
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.colEvent.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.colEvent, "colEvent");
            this.colEvent.Name = "colEvent";
            this.colEvent.ReadOnly = true;
            this.colEvent.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colEvent.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            //
            //colStart
            //
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.Gainsboro;
            this.colStart.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.colStart, "colStart");
            this.colStart.Name = "colStart";
            this.colStart.ReadOnly = true;
            //
            //colEnd
            //
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.Gainsboro;
            this.colEnd.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.colEnd, "colEnd");
            this.colEnd.Name = "colEnd";
            this.colEnd.ReadOnly = true;
            //
            //colState
            //
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.Color.Gainsboro;
            this.colState.DefaultCellStyle = dataGridViewCellStyle9;
            resources.ApplyResources(this.colState, "colState");
            this.colState.Name = "colState";
            this.colState.ReadOnly = true;
            //
            //cmPresence
            //
            this.cmPresence.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.ModifyToolStripMenuItem, this.DeleteToolStripMenuItem });
            this.cmPresence.Name = "cmPresence";
            resources.ApplyResources(this.cmPresence, "cmPresence");
            //
            //ModifyToolStripMenuItem
            //
            this.ModifyToolStripMenuItem.Name = "ModifyToolStripMenuItem";
            resources.ApplyResources(this.ModifyToolStripMenuItem, "ModifyToolStripMenuItem");
            //
            //DeleteToolStripMenuItem
            //
            this.DeleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
            resources.ApplyResources(this.DeleteToolStripMenuItem, "DeleteToolStripMenuItem");
            //
            //pnlButtons
            //
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Controls.Add(this.btnNew);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            //
            //btnClose
            //
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            //
            //btnNew
            //
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            //
            //DataGridViewTextBoxColumn1
            //
            resources.ApplyResources(this.DataGridViewTextBoxColumn1, "DataGridViewTextBoxColumn1");
            this.DataGridViewTextBoxColumn1.Name = "DataGridViewTextBoxColumn1";
            this.DataGridViewTextBoxColumn1.ReadOnly = true;
            //
            //DataGridViewTextBoxColumn2
            //
            resources.ApplyResources(this.DataGridViewTextBoxColumn2, "DataGridViewTextBoxColumn2");
            this.DataGridViewTextBoxColumn2.Name = "DataGridViewTextBoxColumn2";
            this.DataGridViewTextBoxColumn2.ReadOnly = true;
            //
            //DataGridViewTextBoxColumn3
            //
            resources.ApplyResources(this.DataGridViewTextBoxColumn3, "DataGridViewTextBoxColumn3");
            this.DataGridViewTextBoxColumn3.Name = "DataGridViewTextBoxColumn3";
            this.DataGridViewTextBoxColumn3.ReadOnly = true;
            //
            //frmListPresence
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

        private DataGridView _dgvEvents;

        internal virtual DataGridView dgvEvents {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _dgvEvents; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set {
				DataGridViewRowEventHandler userDeletedRow = dgvEvents_UserDeletedRow;
				DataGridViewCellMouseEventHandler cellMouseDown = dgvEvents_CellMouseDown;
				 DataGridViewCellEventHandler cellContentClick = dgvEvents_CellContentClick;
				if (_dgvEvents != null) {
					_dgvEvents.UserDeletedRow -= userDeletedRow;
					_dgvEvents.CellMouseDown -= cellMouseDown;
					_dgvEvents.CellContentClick -= cellContentClick;
				}
				_dgvEvents = value;
				if (_dgvEvents != null) {
					_dgvEvents.UserDeletedRow += userDeletedRow;
					_dgvEvents.CellMouseDown += cellMouseDown;
					_dgvEvents.CellContentClick += cellContentClick;
				}
			}
		}
		private DataGridViewTextBoxColumn _DataGridViewTextBoxColumn1;

		internal virtual DataGridViewTextBoxColumn DataGridViewTextBoxColumn1 {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _DataGridViewTextBoxColumn1; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set { _DataGridViewTextBoxColumn1 = value; }
		}
		private DataGridViewTextBoxColumn _DataGridViewTextBoxColumn2;

		internal virtual DataGridViewTextBoxColumn DataGridViewTextBoxColumn2 {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _DataGridViewTextBoxColumn2; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set { _DataGridViewTextBoxColumn2 = value; }
		}
		private DataGridViewTextBoxColumn _DataGridViewTextBoxColumn3;

		internal virtual DataGridViewTextBoxColumn DataGridViewTextBoxColumn3 {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _DataGridViewTextBoxColumn3; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set { _DataGridViewTextBoxColumn3 = value; }
		}
		private ContextMenuStrip _cmPresence;

		internal virtual ContextMenuStrip cmPresence {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _cmPresence; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set {
				CancelEventHandler handler = this.cmPresence_Opening;
				if (_cmPresence != null) {
					_cmPresence.Opening -= handler;
				}
				_cmPresence = value;
				if (_cmPresence != null) {
					_cmPresence.Opening += handler;
				}
			}
		}
		private ToolStripMenuItem _ModifyToolStripMenuItem;

		internal virtual ToolStripMenuItem ModifyToolStripMenuItem {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _ModifyToolStripMenuItem; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set {
				EventHandler handler = this.ModifyToolStripMenuItem_Click;
				if (_ModifyToolStripMenuItem != null) {
					_ModifyToolStripMenuItem.Click -= handler;
				}
				_ModifyToolStripMenuItem = value;
				if (_ModifyToolStripMenuItem != null) {
					_ModifyToolStripMenuItem.Click += handler;
				}
			}
		}
		private ToolStripMenuItem _DeleteToolStripMenuItem;

		internal virtual ToolStripMenuItem DeleteToolStripMenuItem {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _DeleteToolStripMenuItem; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set {
				 EventHandler handler = DeleteToolStripMenuItem_Click;
				if (_DeleteToolStripMenuItem != null) {
					_DeleteToolStripMenuItem.Click -= handler;
				}
				_DeleteToolStripMenuItem = value;
				if (_DeleteToolStripMenuItem != null) {
					_DeleteToolStripMenuItem.Click += handler;
				}
			}
		}
		private Panel _pnlButtons;

		internal virtual Panel pnlButtons {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _pnlButtons; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set { _pnlButtons = value; }
		}
		private Button _btnNew;

		internal virtual Button btnNew {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _btnNew; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set {
				 EventHandler handler = btnNew_Click;
				if (_btnNew != null) {
					_btnNew.Click -= handler;
				}
				_btnNew = value;
				if (_btnNew != null) {
					_btnNew.Click += handler;
				}
			}
		}
		private Button _btnClose;

		internal virtual Button btnClose {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _btnClose; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set {
				 EventHandler handler = btnClose_Click;
				if (_btnClose != null) {
					_btnClose.Click -= handler;
				}
				_btnClose = value;
				if (_btnClose != null) {
					_btnClose.Click += handler;
				}
			}
		}
		private DataGridViewLinkColumn _colEvent;

		internal virtual DataGridViewLinkColumn colEvent {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _colEvent; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set { _colEvent = value; }
		}
		private DataGridViewTextBoxColumn _colStart;

		internal virtual DataGridViewTextBoxColumn colStart {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _colStart; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set { _colStart = value; }
		}
		private DataGridViewTextBoxColumn _colEnd;

		internal virtual DataGridViewTextBoxColumn colEnd {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _colEnd; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set { _colEnd = value; }
		}
		private DataGridViewTextBoxColumn _colState;

		internal virtual DataGridViewTextBoxColumn colState {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _colState; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			[System.Diagnostics.DebuggerNonUserCode()]
			set { _colState = value; }
		}
	}
}
