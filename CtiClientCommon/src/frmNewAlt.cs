/*
 * A fixed-size dialog whose OK and Cancel buttons close it with their DialogResult; the caller
 * fills the list with SetupTypes, may preload a number with SetupAlternate, shows it, and on OK
 * reads AlternateType and AlternateNumber.
 */
namespace CtiClientCommon
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using TorvoTix.Directory;

    /// <summary>
    /// Asks for one alternate number of a contact: its type, from the directory's alternate
    /// types, and the number. frmDirMaint and frmContactMaint open it to add or edit a number.
    /// </summary>
    public class frmNewAlt : System.Windows.Forms.Form
    {
        private Label lblType;
        private ComboBox cbType;
        private Label lblNumber;
        private TextBox txtNumber;
        private Button btnOK;
        private Button btnCancel;

        public frmNewAlt()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblType = new Label();
            this.cbType = new ComboBox();
            this.lblNumber = new Label();
            this.txtNumber = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblType.Location = new Point(12, 15);
            this.lblType.Size = new Size(60, 20);
            this.lblType.Text = "Type";
            this.cbType.Location = new Point(80, 12);
            this.cbType.Size = new Size(180, 21);
            this.cbType.Name = "cbType";
            this.lblNumber.Location = new Point(12, 45);
            this.lblNumber.Size = new Size(60, 20);
            this.lblNumber.Text = "Number";
            this.txtNumber.Location = new Point(80, 42);
            this.txtNumber.Size = new Size(180, 20);
            this.txtNumber.Name = "txtNumber";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(104, 78);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(185, 78);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(274, 113);
            this.Controls.AddRange(new Control[] { this.lblType, this.cbType, this.lblNumber, this.txtNumber, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewAlt";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Alternate Number";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Fills the type list from the directory; the first type is preselected.
        /// </summary>
        public void SetupTypes(ContactDirectory dir)
        {
            cbType.Items.Clear();
            if (dir != null && dir.AlternateTypes != null)
            {
                foreach (string type in dir.AlternateTypes)
                {
                    cbType.Items.Add(type);
                }
            }
            // With a null directory or no types, nothing is selected and the type starts blank.
            if (cbType.Items.Count > 0)
            {
                cbType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Call this after SetupTypes, because SetupTypes selects the first type and would
        /// overwrite the type set here.
        /// </summary>
        public void SetupAlternate(AlternateNumber alt)
        {
            // The combo box keeps its default editable style, so a type missing from the list
            // still shows and AlternateType returns it as typed.
            cbType.Text = alt.Type;
            txtNumber.Text = alt.Number;
        }

        public string AlternateType
        {
            get { return cbType.Text; }
        }

        public string AlternateNumber
        {
            get { return txtNumber.Text.Trim(); }
        }
    }
}
