/*
 * Shows a fixed-size modal dialog with three mutually exclusive radio buttons plus OK and Cancel.
 * The caller opens it, checks the returned DialogResult, then reads isCompany and isContacts to
 * learn which directory was picked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Assistant
{
    /// <summary>
    /// Asks which directory a new speed-dial entry goes into: the company directory, the
    /// contacts directory or the private contacts (neither flag set).
    /// </summary>
    public class frmDirectoryType : Form
    {
        private readonly RadioButton rbCompany = new RadioButton();
        private readonly RadioButton rbContacts = new RadioButton();
        private readonly RadioButton rbPrivate = new RadioButton();

        public frmDirectoryType()
        {
            Text = "Directory";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(220, 140);
            rbCompany.Text = "Company directory";
            rbContacts.Text = "Contacts";
            rbPrivate.Text = "Private contacts";
            // All three buttons share the form as their container, so checking one clears the
            // others.
            RadioButton[] all = { rbCompany, rbContacts, rbPrivate };
            for (int i = 0; i < all.Length; i++)
            {
                // Rows sit 26 pixels apart, with top edges at 10, 36 and 62, which leaves room
                // above the buttons at 100.
                all[i].SetBounds(16, 10 + i * 26, 190, 22);
                Controls.Add(all[i]);
            }
            rbCompany.Checked = true;
            Button ok = new Button();
            ok.Text = "OK";
            // With DialogResult set, clicking either button closes a dialog opened with ShowDialog
            // and returns that value; AcceptButton and CancelButton tie Enter and Esc to them.
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(40, 100, 75, 25);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(124, 100, 75, 25);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool isCompany
        {
            get { return rbCompany.Checked; }
        }

        public bool isContacts
        {
            get { return rbContacts.Checked; }
        }
    }
}
