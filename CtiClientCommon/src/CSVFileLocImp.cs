/*
 * A user control where the user names a CSV file to import, by typing a path or picking one in a
 * file dialog, and chooses an encoding and whether semicolons separate columns. The host reads the
 * choices back through FileName, CurrentEncoding and UseSemicolon. Each property reads or writes
 * its control directly, so the values are whatever is on screen when the property is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace CtiClientCommon
{
    /// <summary>
    /// Windows control to ask for the CSV name
    /// </summary>
    public class CSVFileLocImp : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbImport;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Label lblEncoding;
        private System.Windows.Forms.ComboBox cbEncoding;
        private System.Windows.Forms.CheckBox chkSemi;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CSVFileLocImp()
        {
            InitializeComponent();
            // Selects the first of the two encoding entries loaded from resources, so
            // CurrentEncoding reads 0 rather than -1 before the user touches the list.
            cbEncoding.SelectedIndex = 0;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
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

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The dialog is modal and owned by the parent form; only OK copies the path into the
            // text box, so cancelling keeps whatever was typed before.
            DialogResult result=openFileDialog.ShowDialog(this.ParentForm);
            if (result == DialogResult.OK)
            { tbImport.Text = openFileDialog.FileName; }
        }

        /// <summary>
        /// The filename selected for import
        /// </summary>
        public String FileName
        {
            get{return tbImport.Text;}
            set{tbImport.Text=value;}
        }

        /// <summary>
        /// The type of encoding for the file (on the client only,
        /// encoding is done by the server)
        /// </summary>
        public Int32 CurrentEncoding
        {
            // The value is a list position, not an encoding object: 0 or 1 for the two resource
            // entries, or -1 if nothing is selected; setting any other number makes the combo box
            // throw.
            get{return cbEncoding.SelectedIndex;}
            set{cbEncoding.SelectedIndex=value;}
        }
        /// <summary>
        /// True if the semicolon should be used as a column delimiter
        /// </summary>
        public Boolean UseSemicolon
        {
            get{return chkSemi.Checked;}
            set{chkSemi.Checked=value;}
        }
    }
}
