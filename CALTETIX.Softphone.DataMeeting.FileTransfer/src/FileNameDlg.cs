/*
 * A dialog that asks for a replacement file name. Pressing OK runs CheckName on the text box's
 * contents. The dialog closes with OK only when CheckName returns null; otherwise it shows the
 * message under the box and stays open. Cancel closes it through its DialogResult. The caller
 * reads FileName after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>
	/// Asks for a new name for a received file: it must be a plain file name that is neither in
	/// the folder nor among the other names being saved.
	/// </summary>
	public class FileNameDlg : Form
	{
		private readonly string folder;
		private readonly string[] saveFileNames;
		private readonly TextBox txtName = new TextBox();
		private readonly Label lblError = new Label();

		public FileNameDlg( string folder, string fileName, string[] saveFileNames )
		{
			this.folder = folder;
			// A null list of names is treated as empty.
			this.saveFileNames = saveFileNames ?? new string[0];
			this.Text = MessageUtil.GetMessageString( "2_5_3_0_FileNameDlg_Text" );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size( 320, 110 );
			txtName.SetBounds( 10, 10, 300, 22 );
			txtName.Text = fileName;
			lblError.SetBounds( 10, 40, 300, 20 );
			Button btnOK = new Button();
			btnOK.SetBounds( 130, 72, 85, 28 );
			btnOK.Text = MessageUtil.GetMessageString( "2_0_0_0 OK" );
			// OK has no DialogResult of its own, so Enter (through AcceptButton) still goes
			// through the check before the dialog closes.
			btnOK.Click += new EventHandler( btnOK_Click );
			Button btnCancel = new Button();
			btnCancel.SetBounds( 225, 72, 85, 28 );
			btnCancel.Text = MessageUtil.GetMessageString( "2_0_0_0 Cancel" );
			btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.Controls.AddRange( new Control[] { txtName, lblError, btnOK, btnCancel } );
		}

		public string FileName
		{
			get { return txtName.Text; }
		}

		/// <summary>Why name cannot be used, or null when it can.</summary>
		public string CheckName( string name )
		{
			// CheckName returns a message key, not display text. A name is invalid when it is
			// empty, contains an invalid file-name character, or contains a separator or colon.
			if( name.Length == 0 || name.IndexOfAny( Path.GetInvalidFileNameChars() ) >= 0 || name.IndexOfAny( new char[] { '\\', '/', ':' } ) >= 0 ){
				return "2_5_3_0_FileNameDlg_InvalidName";
			}
			// A name that already exists as a file in the target folder is refused.
			if( File.Exists( Path.Combine( folder, name ) ) ){
				return "2_5_3_0_FileNameDlg_ExistName";
			}
			foreach( string other in saveFileNames ){
				// The comparison ignores case, so "a.txt" clashes with an entry "A.TXT".
				if( string.Compare( other, name, true ) == 0 ){
					return "2_5_3_0_FileNameDlg_ExistName";
				}
			}
			return null;
		}

		private void btnOK_Click( object sender, EventArgs e )
		{
			string error = CheckName( FileName );
			if( error != null ){
				// The key is turned into display text here, and the dialog stays open.
				lblError.Text = MessageUtil.GetMessageString( error );
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
