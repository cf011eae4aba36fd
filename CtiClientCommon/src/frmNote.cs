/*
 * The note box grows with the form while the buttons stay at its bottom right; with AcceptsReturn
 * on and no AcceptButton, Enter adds a line instead of closing the dialog.
 */
namespace CtiClientCommon
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Edits the note of a call, contact or panel (002 call log, 020 console, 033 directory,
    /// 075 client). The caller sets Note, shows the dialog and reads Note back on OK.
    /// </summary>
    public class frmNote : System.Windows.Forms.Form
    {
        private TextBox txtNote;
        private Button btnOK;
        private Button btnCancel;

        public frmNote()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtNote = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.txtNote.Multiline = true;
            this.txtNote.AcceptsReturn = true;
            this.txtNote.ScrollBars = ScrollBars.Vertical;
            this.txtNote.Location = new Point(12, 12);
            this.txtNote.Size = new Size(296, 130);
            this.txtNote.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtNote.Name = "txtNote";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(152, 150);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(233, 150);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(320, 185);
            this.Controls.AddRange(new Control[] { this.txtNote, this.btnOK, this.btnCancel });
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "frmNote";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = global::Constants.Strings.GetString("Note");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public string Note
        {
            get { return txtNote.Text; }
            // A null note is shown as an empty box.
            set { txtNote.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// The type-B client's look: its note icon and flat buttons.
        /// </summary>
        public void SetTypeB()
        {
            // The icon is built from the bitmap's handle each time this is called.
            this.Icon = Icon.FromHandle(Properties.Resources.B_Note.GetHicon());
            btnOK.FlatStyle = FlatStyle.Flat;
            btnCancel.FlatStyle = FlatStyle.Flat;
        }
    }
}
