namespace CtiClientCommon
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using global::Constants;

    /// <summary>
    /// About box of the client programs (020, 033, 055): the owner's icon and name, the version,
    /// the copyright, an extra line (ExtraString) and, when the call audio is encrypted, the
    /// encryption sign.
    /// </summary>
    public class frmAbout : System.Windows.Forms.Form
    {
        private PictureBox pic;
        private Label lblAbout;
        private PictureBox picEncrypted;
        private Button btnOK;
        private string _extraString = string.Empty;
        private bool _encrypted;

        public frmAbout(Form owner, string version, string additional)
        {
            InitializeComponent();
            string product = Application.ProductName;
            // Without an owner icon, the picture box stays empty.
            if (owner != null && owner.Icon != null)
            {
                this.Icon = owner.Icon;
                pic.Image = owner.Icon.ToBitmap();
            }
            this.Text = Strings.Format(Strings.GetString("About"), product);
            lblAbout.Text = product + "\n" + Strings.Format(Strings.GetString("Version"), version) + "\n" + Strings.GetString("COPYRIGHT");
            // A null or empty additional adds no line.
            if (!string.IsNullOrEmpty(additional))
            {
                lblAbout.Text += "\n" + additional;
            }
        }

        private void InitializeComponent()
        {
            this.pic = new PictureBox();
            this.lblAbout = new Label();
            this.picEncrypted = new PictureBox();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.pic.Location = new Point(12, 12);
            this.pic.Size = new Size(48, 48);
            this.pic.SizeMode = PictureBoxSizeMode.StretchImage;
            this.lblAbout.Location = new Point(72, 12);
            this.lblAbout.Size = new Size(296, 110);
            this.lblAbout.Name = "lblAbout";
            this.picEncrypted.Location = new Point(12, 72);
            this.picEncrypted.Size = new Size(32, 32);
            this.picEncrypted.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picEncrypted.Image = Properties.Resources.Encrypt;
            this.picEncrypted.Visible = false;
            this.picEncrypted.Name = "picEncrypted";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(152, 130);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(380, 165);
            this.Controls.AddRange(new Control[] { this.pic, this.lblAbout, this.picEncrypted, this.btnOK });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        public bool Encrypted
        {
            get { return _encrypted; }
            // The field and the picture's visibility change together.
            set { _encrypted = value; picEncrypted.Visible = value; }
        }

        /// <summary>
        /// One more line under the version, e.g. the current extension.
        /// </summary>
        public string ExtraString
        {
            get { return _extraString; }
            set
            {
                _extraString = value;
                // Each non-empty value is appended after the text already in the label; an empty
                // one only updates the field.
                if (_extraString.Length > 0)
                    lblAbout.Text += "\n" + _extraString;
            }
        }
    }
}
