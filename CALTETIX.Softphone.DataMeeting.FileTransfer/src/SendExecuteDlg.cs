/*
 * Builds a fixed-size dialog in code where the user checks members and collects file paths, then
 * reports the result through ClickOK or ClickCancel. The constructor fills the member list from
 * the given IDs, using names from the FileTransferControl where it has them and checking every
 * member, and fills the file list from the given paths. The add button opens a multi-select file
 * chooser built from Filter and appends only paths not already listed. SendUsers and SendFiles
 * read the lists as they stand, and ClickOK is raised before Close, so its handler can still read
 * them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>
	/// Chooses the files to send and the members to send them to; OK raises ClickOK with the
	/// choice in SendFiles and SendUsers.
	/// </summary>
	public class SendExecuteDlg : Form
	{
		private readonly FileTransferControl control;
		/// <summary>
		/// Kept in the same order as the items of listUsers, so a checked index in SendUsers maps
		/// straight back to its ID.
		/// </summary>
		private readonly string[] userIDs;
		private readonly CheckedListBox listUsers = new CheckedListBox();
		private readonly ListBox listFiles = new ListBox();
		private readonly Button btnAdd = new Button();
		private readonly Button btnRemove = new Button();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();
		/// <summary>
		/// Set only by an accepted OK. Every other way of closing (the cancel button, Escape
		/// through CancelButton, or the window's close box) leaves it false, and OnFormClosed then
		/// raises ClickCancel.
		/// </summary>
		private bool okClicked;

		public event EventHandler ClickOK;
		public event EventHandler ClickCancel;

		/// <summary>The file types offered by the file chooser.</summary>
		public FileExtensionList Filter;

		public SendExecuteDlg( FileTransferControl control, string[] userID, string[] filePath, bool flagSphone )
		{
			this.control = control;
			this.userIDs = userID;
			this.Text = MessageUtil.GetMessageString( "2_5_1_0_SendExecuteDlg_Text" );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.ClientSize = new Size( 420, 300 );

			listUsers.SetBounds( 10, 10, 170, 240 );
			listUsers.CheckOnClick = true;
			string[] names = control.GetUserNameList( userID );
			for( int i = 0; i < userID.Length; i++ ){
				// names[i] is read for every index of userID, so the returned name array must be
				// at least that long. A null name falls back to the ID itself.
				listUsers.Items.Add( names[i] ?? userID[i], true );
			}
			listFiles.SetBounds( 190, 10, 220, 200 );
			listFiles.HorizontalScrollbar = true;
			foreach( string file in filePath ){
				listFiles.Items.Add( file );
			}
			btnAdd.SetBounds( 190, 220, 105, 28 );
			btnAdd.Text = MessageUtil.GetMessageString( "2_5_1_0_SendExecuteDlg_btnAdd" );
			btnAdd.Click += new EventHandler( btnAdd_Click );
			btnRemove.SetBounds( 305, 220, 105, 28 );
			btnRemove.Text = MessageUtil.GetMessageString( "2_5_1_0_SendExecuteDlg_btnRemove" );
			btnRemove.Click += delegate { if( listFiles.SelectedIndex >= 0 ) listFiles.Items.RemoveAt( listFiles.SelectedIndex ); };
			btnOK.SetBounds( 230, 262, 85, 28 );
			btnOK.Text = MessageUtil.GetMessageString( "2_0_0_0 OK" );
			btnOK.Click += new EventHandler( btnOK_Click );
			btnCancel.SetBounds( 325, 262, 85, 28 );
			btnCancel.Text = MessageUtil.GetMessageString( "2_0_0_0 Cancel" );
			btnCancel.Click += delegate { Close(); };
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.Controls.AddRange( new Control[] { listUsers, listFiles, btnAdd, btnRemove, btnOK, btnCancel } );
		}

		/// <summary>The checked members' user IDs.</summary>
		public string[] SendUsers
		{
			get
			{
				List<string> list = new List<string>();
				// CheckedIndices lists positions in ascending order, so IDs come back in list
				// order. An empty array is returned when nothing is checked.
				foreach( int index in listUsers.CheckedIndices ){
					list.Add( userIDs[index] );
				}
				return list.ToArray();
			}
		}

		public string[] SendFiles
		{
			get
			{
				List<string> list = new List<string>();
				foreach( object item in listFiles.Items ){
					list.Add( (string)item );
				}
				return list.ToArray();
			}
		}

		private void btnAdd_Click( object sender, EventArgs e )
		{
			using( OpenFileDialog dlg = new OpenFileDialog() ){
				dlg.Multiselect = true;
				if( Filter != null ){
					List<string> parts = new List<string>();
					for( int i = 0; i < Filter.Count; i++ ){
						// With extensions .txt and .log this gives *.txt;*.log. An entry with no
						// extensions gives a lone *, which matches every file.
						string pattern = "*" + string.Join( ";*", Filter[i].Extensions );
						parts.Add( Filter[i].FilterText + "|" + pattern );
					}
					// The chooser's filter is text|pattern pairs joined by |, and this all-files
					// pair is always the last one. When Filter is null, the chooser keeps its
					// default filter.
					parts.Add( "*.*|*.*" );
					dlg.Filter = string.Join( "|", parts.ToArray() );
				}
				if( dlg.ShowDialog( this ) == DialogResult.OK ){
					foreach( string file in dlg.FileNames ){
						// Duplicates are judged by exact string equality, so a path already in the
						// list, even one from the constructor, is not added a second time.
						if( !listFiles.Items.Contains( file ) ){
							listFiles.Items.Add( file );
						}
					}
				}
			}
		}

		private void btnOK_Click( object sender, EventArgs e )
		{
			// With no file or no checked member, OK does nothing and shows no message, and the
			// dialog stays open.
			if( listFiles.Items.Count == 0 || listUsers.CheckedIndices.Count == 0 ){
				return;
			}
			// This is set before ClickOK and Close because OnFormClosed runs inside Close and
			// would otherwise also raise ClickCancel. Each dialog therefore raises one of the two
			// events, never both.
			okClicked = true;
			if( ClickOK != null ){
				ClickOK( this, EventArgs.Empty );
			}
			Close();
		}

		protected override void OnFormClosed( FormClosedEventArgs e )
		{
			if( !okClicked && ClickCancel != null ){
				ClickCancel( this, EventArgs.Empty );
			}
			base.OnFormClosed( e );
		}
	}
}
