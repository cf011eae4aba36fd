/*
 * Collects the archive range, the target file and the recordings choice, which the caller reads
 * back through the properties after the dialog closes with OK. The constructor proposes a dated
 * CSV in the user's documents folder, Browse replaces it through a save dialog, and the OK handler
 * keeps the dialog open while the file box is blank.
 */
namespace CtiCallLog
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// Asks for the date range and the CSV file that CallLogList.Archive moves the call log
	/// entries to, and whether the recordings go into a zip beside it.
	/// </summary>
	public class frmArchiveLog : System.Windows.Forms.Form
	{
		private Label lblStart;
		private Label lblEnd;
		private Label lblFile;
		private DateTimePicker dtStart;
		private DateTimePicker dtEnd;
		private TextBox txtFile;
		private Button btnBrowse;
		private CheckBox chkRecordings;
		private Button btnOK;
		private Button btnCancel;

		public frmArchiveLog()
		{
			InitializeComponent();
			// The default name carries today's date as yyyyMMdd digits.
			txtFile.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
				"CallLog" + DateTime.Now.ToString("yyyyMMdd") + ".csv");
		}

		private void InitializeComponent()
		{
			this.lblStart = new Label();
			this.lblEnd = new Label();
			this.lblFile = new Label();
			this.dtStart = new DateTimePicker();
			this.dtEnd = new DateTimePicker();
			this.txtFile = new TextBox();
			this.btnBrowse = new Button();
			this.chkRecordings = new CheckBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblStart.Location = new Point(12, 15);
			this.lblStart.Size = new Size(80, 20);
			this.lblStart.Name = "lblStart";
			this.lblStart.Text = "Start date";
			this.dtStart.Format = DateTimePickerFormat.Short;
			this.dtStart.Location = new Point(100, 12);
			this.dtStart.Size = new Size(120, 20);
			this.dtStart.Name = "dtStart";
			this.lblEnd.Location = new Point(12, 43);
			this.lblEnd.Size = new Size(80, 20);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Text = "End date";
			this.dtEnd.Format = DateTimePickerFormat.Short;
			this.dtEnd.Location = new Point(100, 40);
			this.dtEnd.Size = new Size(120, 20);
			this.dtEnd.Name = "dtEnd";
			this.lblFile.Location = new Point(12, 71);
			this.lblFile.Size = new Size(80, 20);
			this.lblFile.Name = "lblFile";
			this.lblFile.Text = "Archive file";
			this.txtFile.Location = new Point(100, 68);
			this.txtFile.Size = new Size(220, 20);
			this.txtFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtFile.Name = "txtFile";
			this.btnBrowse.Location = new Point(326, 66);
			this.btnBrowse.Size = new Size(30, 23);
			this.btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Text = "...";
			this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
			this.chkRecordings.Location = new Point(100, 96);
			this.chkRecordings.Size = new Size(220, 20);
			this.chkRecordings.Name = "chkRecordings";
			this.chkRecordings.Text = "Zip recordings";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(200, 128);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(281, 128);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(368, 163);
			this.Controls.AddRange(new Control[] { this.lblStart, this.dtStart, this.lblEnd, this.dtEnd, this.lblFile,
				this.txtFile, this.btnBrowse, this.chkRecordings, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "frmArchiveLog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = global::Constants.Strings.GetString(global::Constants.Strings.Archive_Log);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public DateTime StartDate
		{
			get { return dtStart.Value.Date; }
			// Values before the picker's MinDate are raised to it, because the picker rejects
			// earlier values. The getters drop the time of day.
			set { dtStart.Value = value < dtStart.MinDate ? dtStart.MinDate : value; }
		}

		public DateTime EndDate
		{
			get { return dtEnd.Value.Date; }
			set { dtEnd.Value = value < dtEnd.MinDate ? dtEnd.MinDate : value; }
		}

		public string FileName
		{
			get { return txtFile.Text; }
			set { txtFile.Text = value; }
		}

		/// <summary>False hides the option where the PBX keeps no recordings.</summary>
		public bool HasRecordings
		{
			get { return chkRecordings.Visible; }
			set { chkRecordings.Visible = value; if (!value) chkRecordings.Checked = false; }
		}

		public bool ZipRecordings
		{
			// HasRecordings(false) clears the choice; Visible is false once the dialog has closed.
			get { return chkRecordings.Checked; }
			set { chkRecordings.Checked = value; }
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
				dlg.FileName = txtFile.Text;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					txtFile.Text = dlg.FileName;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The dialog stays open until a file is named.
			if (txtFile.Text.Trim().Length == 0)
				this.DialogResult = DialogResult.None;
		}
	}
}
