/*
 * A fixed dialog showing one message label, with no control box and no buttons, so the user cannot
 * close it. The code that shows it has to close it when saving ends.
 */
using System.Drawing;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>Shown while the received files are copied to the chosen folder.</summary>
	public class FileSavingDlg : Form
	{
		public FileSavingDlg()
		{
			this.Text = MessageUtil.GetMessageString( "2_5_3_0_FileSavingDlg_Text" );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size( 280, 60 );
			Label lblMsg = new Label();
			lblMsg.SetBounds( 10, 20, 260, 20 );
			lblMsg.Text = MessageUtil.GetMessageString( "2_5_3_0_FileSavingDlg_lblMsg" );
			this.Controls.Add( lblMsg );
		}
	}
}
