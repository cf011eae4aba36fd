/*
 * Collects an agent ID and an optional AIC in a fixed modal dialog whose OK and Cancel buttons
 * close it with DialogResult.OK or Cancel, so callers read the properties after ShowDialog
 * returns.
 */
namespace AcdClient
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using Constants;

  /// <summary>
  /// ACD agent login: asks for the agent ID and, in AIC mode, the agent identification code.
  /// AcdConnection.Login sets both, shows the dialog and logs in with them on OK.
  /// </summary>
  public class frmLogin : System.Windows.Forms.Form
  {
    private Label lblAgent;
    private TextBox txtAgent;
    private Label lblAic;
    private TextBox txtAic;
    private Button btnOK;
    private Button btnCancel;

    public frmLogin()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      this.lblAgent = new Label();
      this.txtAgent = new TextBox();
      this.lblAic = new Label();
      this.txtAic = new TextBox();
      this.btnOK = new Button();
      this.btnCancel = new Button();
      this.SuspendLayout();
      this.lblAgent.Location = new Point(12, 15);
      this.lblAgent.Size = new Size(80, 20);
      this.lblAgent.Name = "lblAgent";
      this.lblAgent.Text = "Agent ID";
      this.txtAgent.Location = new Point(100, 12);
      this.txtAgent.Size = new Size(140, 20);
      this.txtAgent.Name = "txtAgent";
      this.lblAic.Location = new Point(12, 43);
      this.lblAic.Size = new Size(80, 20);
      this.lblAic.Name = "lblAic";
      this.lblAic.Text = "AIC";
      this.txtAic.Location = new Point(100, 40);
      this.txtAic.Size = new Size(140, 20);
      this.txtAic.Name = "txtAic";
      this.txtAic.UseSystemPasswordChar = true;
      this.btnOK.DialogResult = DialogResult.OK;
      this.btnOK.Location = new Point(84, 72);
      this.btnOK.Size = new Size(75, 23);
      this.btnOK.Name = "btnOK";
      this.btnOK.Text = "OK";
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Location = new Point(165, 72);
      this.btnCancel.Size = new Size(75, 23);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Text = "Cancel";
      this.AcceptButton = this.btnOK;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new Size(252, 107);
      this.Controls.AddRange(new Control[] { this.lblAgent, this.txtAgent, this.lblAic, this.txtAic, this.btnOK, this.btnCancel });
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MinimizeBox = false;
      this.MaximizeBox = false;
      this.Name = "frmLogin";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = Strings.GetString("Login");
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    public string AgentID
    {
      // Blanks at either end are dropped on read, and setting null leaves the box empty.
      get { return txtAgent.Text.Trim(); }
      set { txtAgent.Text = value ?? string.Empty; }
    }

    public string AIC
    {
      get { return txtAic.Text.Trim(); }
      set { txtAic.Text = value ?? string.Empty; }
    }

    /// <summary>Shows the AIC field only in AIC mode.</summary>
    public void ShowAic(bool show)
    {
      lblAic.Visible = show;
      txtAic.Visible = show;
      // Clearing the hidden field makes AIC read back as empty while AIC mode is off.
      if (!show)
        txtAic.Text = string.Empty;
    }
  }
}
