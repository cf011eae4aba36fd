using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Invitation prompt (chat, video, data conference, file transfer) shown at the corner of the
	/// screen: Accept answers OK, Decline Cancel. Setting Cancel withdraws the invitation, which
	/// closes the prompt as declined.
	/// </summary>
	public class frmInvite : Form
	{
		private readonly Label lblPrompt = new Label();
		private readonly Button btnAccept = new Button();
		private readonly Button btnDecline = new Button();

		public frmInvite()
		{
			Text = "Invitation";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			ClientSize = new Size(260, 100);
			lblPrompt.SetBounds(8, 8, 244, 50);
			btnAccept.SetBounds(96, 66, 75, 25);
			btnAccept.Text = "Accept";
			btnAccept.DialogResult = DialogResult.OK;
			btnDecline.SetBounds(177, 66, 75, 25);
			btnDecline.Text = "Decline";
			btnDecline.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { lblPrompt, btnAccept, btnDecline });
			AcceptButton = btnAccept;
			CancelButton = btnDecline;
		}

		public string Prompt
		{
			get { return lblPrompt.Text; }
			set { lblPrompt.Text = value; }
		}

		public bool Cancel
		{
			set
			{
				if (value && Visible)
				{
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
		}

		/// <summary>Type B faceplates use the plain window colours.</summary>
		public void SetTypeB()
		{
			BackColor = SystemColors.Window;
		}
	}
}
