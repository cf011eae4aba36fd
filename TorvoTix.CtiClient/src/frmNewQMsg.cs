/*
 * A modal prompt for one line of text. The caller can cap the length with SetMaxLength, shows the
 * dialog, and on an OK result reads the public tbMessage directly. OK is enabled only while the
 * box holds text. Enter submits with the same OK result, but only when OK is enabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Summary description for frmNewQMsg.
	/// </summary>
	public class frmNewQMsg : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.TextBox tbMessage;
		private System.ComponentModel.Container components = null;

		public frmNewQMsg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Until the first edit raises TextChanged, OK keeps whatever enabled state
			// InitializeComponent and its resources gave it.
			this.tbMessage.KeyDown += new KeyEventHandler(tbMessage_KeyDown);
			this.tbMessage.TextChanged +=new EventHandler(tbMessage_TextChanged);
		}

		private void tbMessage_TextChanged(object sender, EventArgs e)
		{
			this.btnOK.Enabled = this.tbMessage.Text.Length>0;
		}

		internal void SetMaxLength(int len)
		{
			this.tbMessage.MaxLength = len;
		}

		private void tbMessage_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// With an empty box OK is disabled, so Enter falls through to the text box unhandled.
			if(e.KeyCode==Keys.Return && this.btnOK.Enabled)
			{
				e.Handled = true;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewQMsg));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // tbMessage
            // 
            resources.ApplyResources(this.tbMessage, "tbMessage");
            this.tbMessage.Name = "tbMessage";
            // 
            // frmNewQMsg
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.tbMessage);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewQMsg";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
