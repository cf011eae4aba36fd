/*
 * Builds a fixed progress dialog that lists the files being sent, with a status line and a Cancel
 * button. Cancel passes the user list and transfer ID captured by the constructor to the client's
 * CancelSend, and SetBusyStatus switches the status line between its busy and normal messages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>Shown while files are sent; Cancel stops the transfer.</summary>
	public class SendingDlg : Form
	{
		private readonly Label lblMsg = new Label();
		private readonly ListBox listFiles = new ListBox();
		private readonly Button btnCancel = new Button();

		public SendingDlg( FileTransferClient client, long transID, string[] userList, string[] fileNames )
		{
			this.Text = MessageUtil.GetMessageString( "2_5_1_0_SendingDlg_Text" );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size( 320, 200 );
			lblMsg.SetBounds( 10, 10, 300, 20 );
			lblMsg.Text = MessageUtil.GetMessageString( "2_5_1_0_SendingDlg_lblMsg" );
			listFiles.SetBounds( 10, 35, 300, 120 );
			// A null name array gives an empty list.
			listFiles.Items.AddRange( fileNames ?? new string[0] );
			btnCancel.SetBounds( 225, 162, 85, 28 );
			btnCancel.Text = MessageUtil.GetMessageString( "2_0_0_0 Cancel" );
			// The click only asks the client to cancel and does not close the dialog. Each further
			// click calls CancelSend again with the same arguments.
			btnCancel.Click += delegate { client.CancelSend( userList, transID, true ); };
			this.Controls.AddRange( new Control[] { lblMsg, listFiles, btnCancel } );
		}

		/// <summary>Tells that the line is busy (sending waits) or free again.</summary>
		public void SetBusyStatus( bool busy )
		{
			lblMsg.Text = MessageUtil.GetMessageString( busy ? "2_5_1_0_SendingDlg_lblMsg_Busy" : "2_5_1_0_SendingDlg_lblMsg" );
		}
	}
}
