using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Asks for the name under which the current settings are saved as a shared profile; the
	/// existing profile names are offered in the list.
	/// </summary>
	public class frmSaveProfile : Form
	{
		private readonly ComboBox cboName = new ComboBox();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();

		public frmSaveProfile()
		{
			Text = "Save Profile";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(300, 80);
			cboName.SetBounds(12, 12, 276, 21);
			btnOK.SetBounds(132, 45, 75, 25);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Enabled = false;
			btnCancel.SetBounds(213, 45, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			cboName.TextChanged += delegate { btnOK.Enabled = cboName.Text.Trim().Length > 0; };
			Controls.AddRange(new Control[] { cboName, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		public string[] Names
		{
			set
			{
				cboName.Items.Clear();
				if (value != null)
					cboName.Items.AddRange(value);
			}
		}

		public string ProfileName
		{
			get { return cboName.Text.Trim(); }
		}
	}
}
