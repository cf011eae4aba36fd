using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Edits the note of a call table entry or of a busy lamp.
	/// </summary>
	public class frmNote : Form
	{
		private readonly TextBox txtNote = new TextBox();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();

		public frmNote()
		{
			Text = "Note";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(300, 160);
			txtNote.SetBounds(12, 12, 276, 100);
			txtNote.Multiline = true;
			btnOK.SetBounds(132, 122, 75, 25);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnCancel.SetBounds(213, 122, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { txtNote, btnOK, btnCancel });
			CancelButton = btnCancel;
		}

		public string Note
		{
			get { return txtNote.Text; }
			set { txtNote.Text = value; }
		}

		/// <summary>Type B faceplates use the plain window colours.</summary>
		public void SetTypeB()
		{
			BackColor = SystemColors.Window;
		}
	}
}
