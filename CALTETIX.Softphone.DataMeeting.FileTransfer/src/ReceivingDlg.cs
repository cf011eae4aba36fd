/*
 * A dialog that lists the files being received from one user. Its Cancel button calls
 * CancelReceive for this transfer and user. The button sets no DialogResult and does not close the
 * dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>Shown while files are received; Cancel stops receiving them.</summary>
	public class ReceivingDlg : Form
	{
		public ReceivingDlg( FileTransferClient client, long transID, string userID, string[] fileNames )
		{
			this.Text = MessageUtil.GetMessageString( "2_5_3_0_ReceivingDlg_Text" );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size( 320, 200 );
			Label lblMsg = new Label();
			lblMsg.SetBounds( 10, 10, 300, 20 );
			lblMsg.Text = MessageUtil.GetMessageString( "2_5_3_0_ReceivingDlg_lblMsg" ) + " " + userID;
			ListBox listFiles = new ListBox();
			listFiles.SetBounds( 10, 35, 300, 120 );
			// A null list is shown as an empty one.
			listFiles.Items.AddRange( fileNames ?? new string[0] );
			Button btnCancel = new Button();
			btnCancel.SetBounds( 225, 162, 85, 28 );
			btnCancel.Text = MessageUtil.GetMessageString( "2_0_0_0 Cancel" );
			// CancelReceive returns at once when the transfer has already been removed, so clicks
			// after the first do nothing.
			btnCancel.Click += delegate { client.CancelReceive( transID, userID ); };
			this.Controls.AddRange( new Control[] { lblMsg, listFiles, btnCancel } );
		}
	}
}
