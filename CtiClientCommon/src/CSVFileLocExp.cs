/*
 * Holds the export file name and the encoding choice for a wizard page. The host reads FileName
 * and CurrentEncoding, and Browse fills in the name through a save dialog owned by the parent
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CtiClientCommon
{
    /// <summary>
    /// Export page of the CSV wizard (033 frmCSVImport): asks for the file to write and its
    /// encoding, as CSVFileLocImp does for an import.
    /// </summary>
    public class CSVFileLocExp : System.Windows.Forms.UserControl
    {
        private Label label1;
        private TextBox tbExport;
        private Button btnBrowse;
        private SaveFileDialog saveFileDialog;
        private Label lblEncoding;
        private ComboBox cbEncoding;

        public CSVFileLocExp()
        {
            InitializeComponent();
            // Starts on the first encoding, Shift JIS; index 1 is UTF-8.
            cbEncoding.SelectedIndex = 0;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbExport = new TextBox();
            this.btnBrowse = new Button();
            this.saveFileDialog = new SaveFileDialog();
            this.lblEncoding = new Label();
            this.cbEncoding = new ComboBox();
            this.SuspendLayout();
            this.label1.Location = new Point(8, 8);
            this.label1.Size = new Size(340, 20);
            this.label1.Text = "Export to file";
            this.tbExport.Location = new Point(8, 32);
            this.tbExport.Size = new Size(250, 20);
            this.tbExport.Name = "tbExport";
            this.btnBrowse.Location = new Point(264, 31);
            this.btnBrowse.Size = new Size(84, 23);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.saveFileDialog.DefaultExt = "csv";
            this.saveFileDialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
            this.lblEncoding.Location = new Point(8, 66);
            this.lblEncoding.Size = new Size(100, 20);
            this.lblEncoding.Text = "Encoding";
            this.cbEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbEncoding.Items.AddRange(new object[] { "Shift JIS", "UTF-8" });
            this.cbEncoding.Location = new Point(112, 63);
            this.cbEncoding.Size = new Size(146, 21);
            this.cbEncoding.Name = "cbEncoding";
            this.BackColor = Color.GhostWhite;
            this.Controls.AddRange(new Control[] { this.label1, this.tbExport, this.btnBrowse, this.lblEncoding, this.cbEncoding });
            this.Name = "CSVFileLocExp";
            this.Size = new Size(360, 100);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The dialog opens at the typed name. Cancelling leaves the text unchanged, and a name
            // typed without an extension gets .csv.
            saveFileDialog.FileName = tbExport.Text;
            if (saveFileDialog.ShowDialog(this.ParentForm) == DialogResult.OK)
            {
                tbExport.Text = saveFileDialog.FileName;
            }
        }

        /// <summary>
        /// The file name chosen for the export
        /// </summary>
        public String FileName
        {
            get { return tbExport.Text; }
            set { tbExport.Text = value; }
        }

        /// <summary>
        /// Index of the encoding, as CSVFileLocImp.CurrentEncoding
        /// </summary>
        public Int32 CurrentEncoding
        {
            get { return cbEncoding.SelectedIndex; }
            // Values other than -1, 0 and 1 make the ComboBox throw.
            set { cbEncoding.SelectedIndex = value; }
        }
    }
}
