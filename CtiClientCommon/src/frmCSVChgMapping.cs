/*
 * Edits the mapping of one CSV column. The caller fills in the target names, the field label, the
 * import flag and the current index, shows the dialog, then reads ImportField and CurrentMapping
 * back after OK. The checkbox enables the target list, so a mapping can only be picked while the
 * field is imported.
 */
namespace CtiClientCommon
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Maps one column of a CSV file to a directory field (CSVSelFields.ChangeMapping). The field
    /// list is the header names without the first entry, so CurrentMapping n stands for names[n + 1].
    /// </summary>
    public class frmCSVChgMapping : System.Windows.Forms.Form
    {
        private Label lblField;
        private CheckBox chkImport;
        private ComboBox cbMapping;
        private Button btnOK;
        private Button btnCancel;

        public frmCSVChgMapping()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblField = new Label();
            this.chkImport = new CheckBox();
            this.cbMapping = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblField.Location = new Point(12, 12);
            this.lblField.Size = new Size(260, 20);
            this.lblField.Name = "lblField";
            this.chkImport.Location = new Point(12, 38);
            this.chkImport.Size = new Size(260, 20);
            this.chkImport.Name = "chkImport";
            this.chkImport.Text = "Import this field as";
            this.chkImport.CheckedChanged += new EventHandler(this.chkImport_CheckedChanged);
            this.cbMapping.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMapping.Location = new Point(30, 62);
            this.cbMapping.Size = new Size(242, 21);
            this.cbMapping.Name = "cbMapping";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(116, 96);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(197, 96);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 131);
            this.Controls.AddRange(new Control[] { this.lblField, this.chkImport, this.cbMapping, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCSVChgMapping";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Change Mapping";
            this.ResumeLayout(false);
        }

        private void chkImport_CheckedChanged(object sender, EventArgs e)
        {
            cbMapping.Enabled = chkImport.Checked;
        }

        public void SetFieldNames(string[] names)
        {
            cbMapping.Items.Clear();
            // Starting at 1 leaves names[0] out, so CurrentMapping 2 stands for names[3].
            for (int loop = 1; loop < names.Length; loop++)
            {
                cbMapping.Items.Add(names[loop]);
            }
        }

        public string FieldName
        {
            get { return lblField.Text; }
            set { lblField.Text = value; }
        }

        public bool ImportField
        {
            get { return chkImport.Checked; }
            // Enabled is set here as well because CheckedChanged does not fire when the value is
            // unchanged.
            set { chkImport.Checked = value; cbMapping.Enabled = value; }
        }

        /// <summary>
        /// A value past the end of the list selects nothing.
        /// </summary>
        public int CurrentMapping
        {
            get { return cbMapping.SelectedIndex; }
            set { cbMapping.SelectedIndex = (value >= 0 && value < cbMapping.Items.Count) ? value : -1; }
        }
    }
}
