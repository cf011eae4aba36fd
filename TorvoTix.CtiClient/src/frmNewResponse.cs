/*
 * Shows one text box with OK and Cancel. OK stays disabled while the box is empty, so an OK result
 * always leaves some text in tbResponse.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Asks for the text of a new canned response (quick and phone message templates).
	/// </summary>
	public class frmNewResponse : Form
	{
		internal TextBox tbResponse = new TextBox();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();

		public frmNewResponse()
		{
			Text = "New Response";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(300, 80);
			tbResponse.SetBounds(12, 12, 276, 20);
			btnOK.SetBounds(132, 45, 75, 25);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Enabled = false;
			btnCancel.SetBounds(213, 45, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			// Any character enables OK, so a response made only of spaces is accepted.
			tbResponse.TextChanged += delegate { btnOK.Enabled = tbResponse.Text.Length > 0; };
			Controls.AddRange(new Control[] { tbResponse, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		public void SetMaxLength(int length)
		{
			tbResponse.MaxLength = length;
		}
	}
}
