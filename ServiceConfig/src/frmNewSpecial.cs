/*
 * Modal dialog that asks for a single number; OK and Cancel set the form's DialogResult, which
 * ShowDialog returns to the caller.
 */
namespace ServiceConfig
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmNewSpecial : Form
    {
        private IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private Label label1;
        private Label lblNote;
        private TextBox txtNumber;

        public frmNewSpecial()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(frmNewSpecial));
            this.label1 = new Label();
            this.txtNumber = new TextBox();
            this.lblNote = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            manager.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            manager.ApplyResources(this.txtNumber, "txtNumber");
            this.txtNumber.Name = "txtNumber";
            manager.ApplyResources(this.lblNote, "lblNote");
            this.lblNote.Name = "lblNote";
            this.btnOK.DialogResult = DialogResult.OK;
            manager.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            manager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            manager.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.GhostWhite;
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.lblNote);
            base.Controls.Add(this.txtNumber);
            base.Controls.Add(this.label1);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmNewSpecial";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Raw text box contents, unvalidated; callers should read it only after ShowDialog returns
        /// OK.
        /// </summary>
        public string Number
        {
            get
            {
                return this.txtNumber.Text;
            }
        }
    }
}
