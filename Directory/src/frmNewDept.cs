/*
 * A small modal dialog that collects one name and switches its label and title between department
 * and company wording. Setting IsInternal rewrites both texts from the shared string table. The
 * constructor sets that property to true only after the controls exist, so the dialog starts with
 * department wording. The caller shows the dialog, checks for OK and reads DepartmentName.
 */
namespace Directory
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Asks for the name of a new department (company directory) or company (contacts);
	/// frmDirectory adds it as an organization on OK.
	/// </summary>
	public class frmNewDept : System.Windows.Forms.Form
	{
		private Label lblName;
		private TextBox txtName;
		private Button btnOK;
		private Button btnCancel;
		/// <summary>
		/// Backing field for IsInternal; the label and title only stay in step with it when the
		/// property setter is used, so assign the property rather than this field.
		/// </summary>
		private bool m_internal = true;

		public frmNewDept()
		{
			this.lblName = new Label();
			this.txtName = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblName.Location = new Point(12, 15);
			this.lblName.Size = new Size(80, 20);
			this.lblName.Name = "lblName";
			this.txtName.Location = new Point(96, 12);
			this.txtName.Size = new Size(200, 20);
			this.txtName.Name = "txtName";
			// OK and Cancel close the dialog through their DialogResult without any click handler,
			// and AcceptButton and CancelButton map Enter and Esc to them.
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(140, 44);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(221, 44);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(308, 79);
			this.Controls.AddRange(new Control[] { this.lblName, this.txtName, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "frmNewDept";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
			// Assigned through the property, not the field, so the label and title get their
			// texts; the field's true default alone would leave both empty.
			IsInternal = true;
		}

		/// <summary>True for a department of the company directory, false for a company.</summary>
		public bool IsInternal
		{
			get { return m_internal; }
			set
			{
				m_internal = value;
				lblName.Text = global::Constants.Strings.GetString(value ? global::Constants.Strings.Department : global::Constants.Strings.Company);
				Text = global::Constants.Strings.GetString(value ? global::Constants.Strings.New_Department : global::Constants.Strings.New_Company);
			}
		}

		public string DepartmentName
		{
			// Returns the text exactly as typed, with no trimming and no check for an empty name.
			get { return txtName.Text; }
			set { txtName.Text = value; }
		}
	}
}
