/*
 * A user control for choosing a CSV file to import: the path can be typed or filled in from a
 * Browse file dialog, an encoding is chosen from two entries loaded from resources, and a checkbox
 * marks semicolon-separated input. The host reads and sets these choices through FileName,
 * CurrentEncoding and UseSemicolon, and the encoding comes back as a list index, not as an
 * Encoding object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CtiClientCommon
{
	public class CSVFileLocImp : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbImport;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Label lblEncoding;
        private System.Windows.Forms.ComboBox cbEncoding;
        private System.Windows.Forms.CheckBox chkSemi;
		private System.ComponentModel.Container components = null;

        public CSVFileLocImp()
        {
            InitializeComponent();
            // Preselects the first encoding so CurrentEncoding starts at 0 instead of -1.
            cbEncoding.SelectedIndex = 0;
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSVFileLocImp));
            this.label1 = new System.Windows.Forms.Label();
            this.tbImport = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.lblEncoding = new System.Windows.Forms.Label();
            this.cbEncoding = new System.Windows.Forms.ComboBox();
            this.chkSemi = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbImport
            // 
            resources.ApplyResources(this.tbImport, "tbImport");
            this.tbImport.Name = "tbImport";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "csv";
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            this.openFileDialog.RestoreDirectory = true;
            // 
            // lblEncoding
            // 
            resources.ApplyResources(this.lblEncoding, "lblEncoding");
            this.lblEncoding.Name = "lblEncoding";
            // 
            // cbEncoding
            // 
            this.cbEncoding.FormattingEnabled = true;
            this.cbEncoding.Items.AddRange(new object[] {
            resources.GetString("cbEncoding.Items"),
            resources.GetString("cbEncoding.Items1")});
            resources.ApplyResources(this.cbEncoding, "cbEncoding");
            this.cbEncoding.Name = "cbEncoding";
            // 
            // chkSemi
            // 
            resources.ApplyResources(this.chkSemi, "chkSemi");
            this.chkSemi.Name = "chkSemi";
            this.chkSemi.UseVisualStyleBackColor = true;
            // 
            // CSVFileLocImp
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.chkSemi);
            this.Controls.Add(this.cbEncoding);
            this.Controls.Add(this.lblEncoding);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.tbImport);
            this.Controls.Add(this.label1);
            this.Name = "CSVFileLocImp";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            DialogResult result = openFileDialog.ShowDialog(this.ParentForm);
            // Cancelling the dialog leaves any path already in the text box untouched.
            if (result == DialogResult.OK)
            {
                tbImport.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Returns the text box contents exactly as they are, with no check that the file exists.
        /// </summary>
        public string FileName
        {
            get { return tbImport.Text; }
            set { tbImport.Text = value; }
        }


        /// <summary>
        /// Valid values are -1 (no selection), 0 and 1; other values make the ComboBox throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int CurrentEncoding
        {
            get { return cbEncoding.SelectedIndex; }
            set { cbEncoding.SelectedIndex = value; }
        }
        public bool UseSemicolon
        {
            get { return chkSemi.Checked; }
            set { chkSemi.Checked = value; }
        }
	}
}
