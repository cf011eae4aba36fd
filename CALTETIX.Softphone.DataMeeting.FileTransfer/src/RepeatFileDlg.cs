/*
 * A dialog that lists the names already taken in the save folder. It returns OK or Cancel through
 * the buttons' DialogResult values. Enter and Escape are mapped to those buttons through
 * AcceptButton and CancelButton.
 */
using System.Drawing;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>Lists the files whose names are already taken in the save folder; OK goes on to ask for each.</summary>
	public class RepeatFileDlg : Form
	{
		public RepeatFileDlg( string[] repeatFiles )
		{
			this.Text = MessageUtil.GetMessageString( "2_5_3_0_RepeatFileDlg_Text" );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size( 320, 200 );
			Label lblMsg = new Label();
			lblMsg.SetBounds( 10, 10, 300, 20 );
			lblMsg.Text = MessageUtil.GetMessageString( "2_5_3_0_RepeatFileDlg_lblMsg" );
			ListBox listFiles = new ListBox();
			listFiles.SetBounds( 10, 35, 300, 120 );
			// The names are shown in the order given, with duplicates kept, since the ListBox is
			// not sorted.
			listFiles.Items.AddRange( repeatFiles );
			Button btnOK = new Button();
			btnOK.SetBounds( 130, 162, 85, 28 );
			btnOK.Text = MessageUtil.GetMessageString( "2_0_0_0 OK" );
			// Setting DialogResult on the button closes the dialog when clicked, with no handler
			// needed.
			btnOK.DialogResult = DialogResult.OK;
			Button btnCancel = new Button();
			btnCancel.SetBounds( 225, 162, 85, 28 );
			btnCancel.Text = MessageUtil.GetMessageString( "2_0_0_0 Cancel" );
			btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.Controls.AddRange( new Control[] { lblMsg, listFiles, btnOK, btnCancel } );
		}
	}
}
