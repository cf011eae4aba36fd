/*
 * Builds in code a modal dialog that reports a lost connection and asks whether to restart:
 * Restart returns DialogResult.OK and Exit returns Cancel, and the caller acts on the result.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CtiPhone
{
    /// <summary>
    /// Asked after the connection to the PBX is lost: OK starts the program again.
    /// </summary>
    public class frmRestart : Form
    {
        public frmRestart()
        {
            Text = "PC Phone";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 100);
            Label lblMessage = new Label();
            lblMessage.SetBounds(12, 12, 296, 40);
            // The message starts with the localized "Connection_Loss" text from Constants.Strings
            // and ends with a fixed English question.
            lblMessage.Text = Constants.Strings.GetString("Connection_Loss") + " Restart the program?";
            Button btnOK = new Button();
            btnOK.SetBounds(152, 64, 75, 25);
            btnOK.Text = "Restart";
            btnOK.DialogResult = DialogResult.OK;
            Button btnCancel = new Button();
            btnCancel.SetBounds(233, 64, 75, 25);
            btnCancel.Text = "Exit";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lblMessage, btnOK, btnCancel });
            // Enter picks Restart and Esc picks Exit, matching the buttons' DialogResult values.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
