/*
 * Fixed-size dialog that shows a picture on the left and text beside it. Its OK button closes the
 * dialog with DialogResult.OK and is also pressed by Enter. The caller sets Image and Message
 * before showing it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Message box with an image beside the text (function key properties).
	/// </summary>
	public class RpMsgBox : Form
	{
		private readonly PictureBox picImage = new PictureBox();
		private readonly Label lblMessage = new Label();
		private readonly Button btnOK = new Button();

		public RpMsgBox()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(320, 140);
			picImage.SetBounds(12, 12, 32, 32);
			// Scales the image to fit the 32-by-32 box while keeping its aspect ratio.
			picImage.SizeMode = PictureBoxSizeMode.Zoom;
			lblMessage.SetBounds(56, 12, 252, 84);
			btnOK.SetBounds(233, 105, 75, 25);
			btnOK.Text = "OK";
			// Clicking the button closes the modal dialog with this result.
			btnOK.DialogResult = DialogResult.OK;
			Controls.AddRange(new Control[] { picImage, lblMessage, btnOK });
			AcceptButton = btnOK;
		}

		public Image Image
		{
			get { return picImage.Image; }
			set { picImage.Image = value; }
		}

		public string Message
		{
			get { return lblMessage.Text; }
			set { lblMessage.Text = value; }
		}
	}
}
