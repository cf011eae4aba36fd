/*
 * Builds a fixed-size confirmation dialog. Each list row carries its SaveDocumentInfo in Tag, so a
 * file chosen with the change button is written straight into that object and shown in the row.
 * The same objects are kept in documents, and OK passes them to SaveFileUtil.CheckSaveFiles. A
 * failed check raises Error and keeps the dialog open; a passing check closes it with
 * DialogResult.OK. Cancel and Escape close it with DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	/// <summary>
	/// Lists the drawn documents about to be saved and the file each goes to; a file can be
	/// changed with the save dialog. OK is refused (Error: OverwriteBaseDocumentError) while a
	/// file would overwrite the document it was made from.
	/// </summary>
	public class SaveConfirmationForm : Form
	{
		private readonly ListView listFiles = new ListView();
		private readonly Button buttonChange = new Button();
		private readonly Button buttonOK = new Button();
		private readonly Button buttonCancel = new Button();
		/// <summary>
		/// This holds the same SaveDocumentInfo objects as the rows' Tags, so the OK check sees a
		/// changed FileName without any copying back.
		/// </summary>
		private readonly List<SaveDocumentInfo> documents = new List<SaveDocumentInfo>();

		public event EventHandler<ErrorEventArgs> Error;

		/// <summary>Saving was started by the auto-save setting (the list is then only confirmed).</summary>
		public bool IsAutoSave;

		public SaveConfirmationForm()
		{
			this.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.MESSAGEBOX_TITLE);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(480, 260);
			listFiles.SetBounds(10, 10, 460, 200);
			listFiles.View = View.Details;
			listFiles.FullRowSelect = true;
			listFiles.MultiSelect = false;
			listFiles.Columns.Add(MessageUtil.GetMessageString(WhiteboardMessageKey.TITLE), 150);
			listFiles.Columns.Add(MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_SAVEDOCUMENT), 300);
			buttonChange.SetBounds(10, 222, 100, 28);
			buttonChange.Text = MessageUtil.GetMessageString(WhiteboardMessageKey.BUTTON_SAVEDOCUMENT);
			buttonChange.Click += new EventHandler(buttonChange_Click);
			buttonOK.SetBounds(290, 222, 85, 28);
			buttonOK.Text = MessageUtil.GetMessageString("2_0_0_0 OK");
			buttonOK.Click += new EventHandler(buttonOK_Click);
			buttonCancel.SetBounds(385, 222, 85, 28);
			buttonCancel.Text = MessageUtil.GetMessageString("2_0_0_0 Cancel");
			buttonCancel.DialogResult = DialogResult.Cancel;
			// Enter runs the OK check just as a click does. buttonOK has no DialogResult of its
			// own, so a failed check leaves the dialog open.
			this.AcceptButton = buttonOK;
			this.CancelButton = buttonCancel;
			this.Controls.AddRange(new Control[] { listFiles, buttonChange, buttonOK, buttonCancel });
		}

		/// <summary>
		/// Rows are appended, not replaced, so calling this twice lists both sets. An empty array
		/// adds nothing and selects nothing.
		/// </summary>
		public void AddDocument(SaveDocumentInfo[] infos)
		{
			foreach (SaveDocumentInfo info in infos)
			{
				documents.Add(info);
				ListViewItem item = new ListViewItem(new string[] { info.SaveDocInfo.DocName, info.FileName });
				item.Tag = info;
				listFiles.Items.Add(item);
			}
			if (listFiles.Items.Count > 0)
			{
				// The first row is selected so that the change button works at once, without a
				// click in the list.
				listFiles.Items[0].Selected = true;
			}
		}

		private void buttonChange_Click(object sender, EventArgs e)
		{
			if (listFiles.SelectedItems.Count == 0)
			{
				return;
			}
			ListViewItem item = listFiles.SelectedItems[0];
			SaveDocumentInfo info = (SaveDocumentInfo)item.Tag;
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				// The dialog opens in the folder of the file chosen so far. SaveFileUtil sets the
				// file filter from the document's info.
				dialog.InitialDirectory = Path.GetDirectoryName(info.FileName);
				SaveFileDialog d = dialog;
				SaveFileUtil.SetSaveFileFilter(info.SaveDocInfo, ref d);
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					info.FileName = dialog.FileName;
					// SubItems[1] is the file column, the second column added in the constructor.
					item.SubItems[1].Text = info.FileName;
				}
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (!SaveFileUtil.CheckSaveFiles(documents.ToArray()))
			{
				if (Error != null)
				{
					ErrorEventArgs args = new ErrorEventArgs();
					args.errorInfo.Error = WhiteboardError.OverwriteBaseDocumentError;
					Error(this, args);
				}
				return;
			}
			// On a modal form, setting DialogResult already closes it; Close also closes a form
			// shown modeless.
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
