/*
 * Collects the PBX address, XML port, user name, password, network adapter and mode options, then
 * checks them against the PBX when OK is clicked. The OK handler builds an XmlProWrapper from the
 * typed values, looks up the user and compares passwords; only on a match does it store the user
 * and close with DialogResult.OK. On failure the reason appears in the red label and the form
 * stays open, so the user can correct the input and retry. Callers read CurrentUser, SelectedNic
 * and the other properties after the dialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElriNia;

namespace CtiPhone
{
    /// <summary>
    /// Sign-in of a UC user on an SV9100: the PBX address and XML port, the user and password,
    /// softphone or desk-set mode, the network adapter. OK reads the user from the PBX's XML
    /// interface and accepts it only when the password matches.
    /// </summary>
    public class frmConnect : Form
    {
        private readonly TextBox txtPbx = new TextBox(), txtPort = new TextBox(), txtUser = new TextBox(), txtPassword = new TextBox();
        private readonly CheckBox chkSoftphone = new CheckBox(), chkAdvanced = new CheckBox(), chkAudio = new CheckBox();
        private readonly ComboBox cbNic = new ComboBox();
        private readonly Label lblError = new Label();
        private UcUserSetting m_user;

        public frmConnect()
        {
            Text = "Connect";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 290);
            // Each text row moves y down by 28, so after the five rows y is 152; the three check
            // boxes then sit at 152, 176 and 200, and the error label at 224.
            int y = 12;
            foreach (object[] row in new object[][] { new object[] { "PBX address", txtPbx }, new object[] { "XML port", txtPort }, new object[] { "User name", txtUser }, new object[] { "Password", txtPassword }, new object[] { "Network", cbNic } })
            {
                Label lbl = new Label();
                lbl.SetBounds(12, y + 3, 90, 20);
                lbl.Text = (string)row[0];
                ((Control)row[1]).SetBounds(110, y, 198, 20);
                Controls.Add(lbl);
                Controls.Add((Control)row[1]);
                y += 28;
            }
            txtPassword.UseSystemPasswordChar = true;
            cbNic.DropDownStyle = ComboBoxStyle.DropDownList;
            // Items are added in the order of Startup.AllNics, so SelectedNic can be used as an
            // index into that list; nothing is preselected, so it stays -1 until the user picks
            // one.
            foreach (NicDetails nic in Startup.AllNics)
                cbNic.Items.Add(nic.Name + " " + nic.IPAddress);
            foreach (object[] row in new object[][] { new object[] { "Softphone", chkSoftphone }, new object[] { "Advanced features", chkAdvanced }, new object[] { "Change audio device", chkAudio } })
            {
                CheckBox chk = (CheckBox)row[1];
                chk.SetBounds(12, y, 296, 20);
                chk.Text = (string)row[0];
                Controls.Add(chk);
                y += 24;
            }
            lblError.SetBounds(12, y, 296, 20);
            lblError.ForeColor = Color.Red;
            Button btnOK = new Button();
            btnOK.SetBounds(152, 256, 75, 25);
            btnOK.Text = "OK";
            // OK has no DialogResult of its own; the dialog stays open until btnOK_Click sets one
            // after a successful check.
            btnOK.Click += new EventHandler(btnOK_Click);
            Button btnCancel = new Button();
            btnCancel.SetBounds(233, 256, 75, 25);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lblError, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public string PbxAddress { get { return txtPbx.Text.Trim(); } set { txtPbx.Text = value; } }

        public int XmlPort
        {
            // Text that is not a number, such as an empty box or "abc", yields 80; numbers outside
            // the valid port range, such as 70000, pass through unchanged.
            get { int port; return int.TryParse(txtPort.Text, out port) ? port : 80; }
            set { txtPort.Text = value.ToString(); }
        }

        public string UserName { get { return txtUser.Text.Trim(); } set { txtUser.Text = value; } }

        public string Password { get { return txtPassword.Text; } set { txtPassword.Text = value; } }

        public bool SoftphoneMode { get { return chkSoftphone.Checked; } set { chkSoftphone.Checked = value; } }

        public bool AdvancedLicense { get { return chkAdvanced.Checked; } set { chkAdvanced.Checked = value; } }

        /// <summary>
        /// Hiding the check box does not clear it, so AdvancedLicense still reports its checked
        /// state while it is invisible.
        /// </summary>
        public bool ShowAdvanced { get { return chkAdvanced.Visible; } set { chkAdvanced.Visible = value; } }

        /// <summary>Only the user's information is used; call control stays with the desk set.</summary>
        public bool UcInfoOnly { get; set; }

        /// <summary>
        /// This flag and UcInfoOnly are only stored here; the form itself never reads them.
        /// </summary>
        public bool InUcMode { get; set; }

        public bool ChangeAudio { get { return chkAudio.Checked; } }

        /// <summary>Index of the chosen adapter in Startup.AllNics, or -1.</summary>
        public int SelectedNic { get { return cbNic.SelectedIndex; } }

        /// <summary>The signed-in user, read from the PBX.</summary>
        public UcUserSetting CurrentUser { get { return m_user; } }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Clears any error from an earlier attempt so that a stale message does not remain
            // after a retry.
            lblError.Text = string.Empty;
            XmlProWrapper pbx = new XmlProWrapper(PbxAddress, XmlPort, UserName, Password, true);
            UcUserSetting user = pbx.FindUser(UserName);
            // A null user covers both a failed request and a missing user; the wrapper's last
            // error text is shown when there is one, otherwise "Unknown user".
            if (user == null)
            {
                lblError.Text = pbx.LastError != null ? pbx.LastError.Message : "Unknown user";
                return;
            }
            // A null stored password counts as empty, so an empty password box matches it; the
            // comparison is ordinal and case-sensitive.
            if (!string.Equals(user.Password ?? string.Empty, Password))
            {
                lblError.Text = "Wrong password";
                return;
            }
            // The user is stored before DialogResult is set, because setting DialogResult closes
            // the modal form; CurrentUser stays null unless a check succeeded.
            m_user = user;
            DialogResult = DialogResult.OK;
        }
    }
}
