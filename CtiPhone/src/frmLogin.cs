/*
 * Builds a fixed-size log-in dialog entirely in code, with no designer file: two labelled text
 * boxes and OK and Cancel buttons. The buttons' DialogResult values close the form when it is
 * shown with ShowDialog. Callers read the entered values through UserName and Password after the
 * dialog returns.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CtiPhone
{
    /// <summary>
    /// Operator log-in asked at start when the settings require a user name and password.
    /// </summary>
    public class frmLogin : Form
    {
        private readonly TextBox txtUser = new TextBox();
        private readonly TextBox txtPassword = new TextBox();

        public frmLogin()
        {
            Text = "Login";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(280, 120);
            Label lblUser = new Label();
            lblUser.SetBounds(12, 15, 80, 20);
            lblUser.Text = "User name";
            txtUser.SetBounds(100, 12, 168, 20);
            Label lblPassword = new Label();
            lblPassword.SetBounds(12, 45, 80, 20);
            lblPassword.Text = "Password";
            txtPassword.SetBounds(100, 42, 168, 20);
            txtPassword.UseSystemPasswordChar = true;
            Button btnOK = new Button();
            btnOK.SetBounds(112, 82, 75, 25);
            btnOK.Text = "OK";
            // Setting DialogResult on the button means a click closes the modal dialog and returns
            // OK without any click handler.
            btnOK.DialogResult = DialogResult.OK;
            Button btnCancel = new Button();
            btnCancel.SetBounds(193, 82, 75, 25);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lblUser, txtUser, lblPassword, txtPassword, btnOK, btnCancel });
            // Enter triggers OK and Esc triggers Cancel, even while focus is in a text box.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public string UserName
        {
            // Spaces around the user name are trimmed, e.g. "  ops " gives "ops", while the
            // password is returned exactly as typed.
            get { return txtUser.Text.Trim(); }
            set { txtUser.Text = value; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
            set { txtPassword.Text = value; }
        }
    }
}
