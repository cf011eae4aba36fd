/*
 * Builds a resizable tool-window dialog: a check list fills the area above a bottom strip holding
 * OK and Cancel, which close it with their DialogResult and answer Enter and Escape. CheckedList
 * returns the list box itself, not a copy.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CtiClientCommon
{
	/// <summary>
	/// Check-list dialog: the caller sets Text, fills CheckedList with items and their checked
	/// states, shows it, and on OK reads the checked items back.
	/// </summary>
	public class frmChkList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckedListBox chkList;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public frmChkList()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.chkList = new System.Windows.Forms.CheckedListBox();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkList
			// 
			this.chkList.CheckOnClick = true;
			this.chkList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chkList.Name = "chkList";
			this.chkList.TabIndex = 0;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnOK);
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Height = 40;
			this.pnlButtons.Name = "pnlButtons";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(72, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = Constants.Strings.GetString("OK");
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(155, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = Constants.Strings.GetString("Cancel");
			// 
			// frmChkList
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(240, 280);
			this.Controls.Add(this.chkList);
			this.Controls.Add(this.pnlButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmChkList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The list the caller fills and reads back.
		/// </summary>
		public CheckedListBox CheckedList
		{
			get { return chkList; }
		}
	}
}
