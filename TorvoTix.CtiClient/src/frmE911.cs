/*
 * Lays out a fixed dialog with a message label, a read-only scrolling box for further detail, and
 * OK and Cancel buttons that close it with the matching DialogResult. Message and MoreInfo read
 * and write those two controls directly.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Emergency-call notice shown at start when the settings ask for it (CygSettings.ShowE911):
	/// the user acknowledges it with OK; any other answer closes the client.
	/// </summary>
	public class frmE911 : Form
	{
		private readonly Label lblMessage = new Label();
		private readonly TextBox txtMoreInfo = new TextBox();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();

		public frmE911()
		{
			Text = "E911";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(420, 260);
			lblMessage.SetBounds(12, 12, 396, 90);
			txtMoreInfo.SetBounds(12, 108, 396, 100);
			txtMoreInfo.Multiline = true;
			txtMoreInfo.ReadOnly = true;
			txtMoreInfo.ScrollBars = ScrollBars.Vertical;
			btnOK.SetBounds(252, 222, 75, 25);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnCancel.SetBounds(333, 222, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { lblMessage, txtMoreInfo, btnOK, btnCancel });
			AcceptButton = btnOK;
			// Enter answers OK and Escape answers Cancel, so the keyboard gives the same two
			// results as the buttons.
			CancelButton = btnCancel;
		}

		public string Message
		{
			get { return lblMessage.Text; }
			set { lblMessage.Text = value; }
		}

		public string MoreInfo
		{
			get { return txtMoreInfo.Text; }
			set { txtMoreInfo.Text = value; }
		}
	}
}
