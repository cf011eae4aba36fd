/*
 * Shows an update message with three choices and reports the choice only through the dialog
 * result: Yes to install, No to save, Cancel for later, with Enter and Esc mapped to install and
 * later.
 */
namespace CtiClientCommon
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Offers an available update (020 and 055 on the updater's UpdateAvailableEvent): Yes
    /// installs it now, No saves the installer to a folder, Cancel leaves it for later.
    /// </summary>
    public class frmAction : System.Windows.Forms.Form
    {
        private Label lblMessage;
        private Button btnInstall;
        private Button btnSave;
        private Button btnLater;

        public frmAction(string message)
        {
            InitializeComponent();
            lblMessage.Text = message;
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.btnInstall = new Button();
            this.btnSave = new Button();
            this.btnLater = new Button();
            this.SuspendLayout();
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Size = new Size(330, 70);
            this.lblMessage.Name = "lblMessage";
            this.btnInstall.DialogResult = DialogResult.Yes;
            this.btnInstall.Location = new Point(12, 90);
            this.btnInstall.Size = new Size(106, 23);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Text = "Install now";
            this.btnSave.DialogResult = DialogResult.No;
            this.btnSave.Location = new Point(124, 90);
            this.btnSave.Size = new Size(106, 23);
            this.btnSave.Name = "btnSave";
            this.btnSave.Text = "Save installer";
            this.btnLater.DialogResult = DialogResult.Cancel;
            this.btnLater.Location = new Point(236, 90);
            this.btnLater.Size = new Size(106, 23);
            this.btnLater.Name = "btnLater";
            this.btnLater.Text = "Later";
            this.AcceptButton = this.btnInstall;
            this.CancelButton = this.btnLater;
            this.ClientSize = new Size(354, 125);
            this.Controls.AddRange(new Control[] { this.lblMessage, this.btnInstall, this.btnSave, this.btnLater });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAction";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Update";
            this.ResumeLayout(false);
        }
    }
}
