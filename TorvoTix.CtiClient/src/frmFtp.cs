/*
 * Shows the progress of a file send session in a small dialog. Client and Session are read in
 * Load, so they must be set before the form is shown. Load fixes the caption, sets the prompt and
 * starts a timer; each tick compares the session's state with the last one shown and rewrites the
 * prompt and button text only when it differs. The cancel button closes the form, first asking the
 * service's server to cancel while the session is still Asking.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CtiClientCommon;
using Constants;

namespace TorvoTix.CtiClient
{
	public class frmFtp : Form
	{
		internal ICtiClient m_client;
		internal ElriNia.FileSession m_session;
		internal FileService m_svc;
		/// <summary>
		/// Last state shown; Load sets it to Asking, so a tick changes nothing until the session
		/// leaves that state.
		/// </summary>
		internal ElriNia.FileSessionStates m_state;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.Timer tmrCheck;

		public frmFtp()
		{
			InitializeComponent();
		}

		public ICtiClient Client
		{
			get
			{
				return m_client;
			}
			set
			{
				m_client = value;
			}
		}

		public ElriNia.FileSession Session
		{
			get
			{
				return m_session;
			}
			set
			{
				m_session = value;
			}
		}

		public FileService Service
		{
			get
			{
				return m_svc;
			}
			set
			{
				m_svc = value;
			}
		}

		private string caption = string.Empty;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFtp));
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblPrompt = new System.Windows.Forms.Label();
			this.tmrCheck = new System.Windows.Forms.Timer(this.components);
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.BackColor = System.Drawing.Color.Transparent;
			this.pnlBottom.Controls.Add(this.btnCancel);
			resources.ApplyResources(this.pnlBottom, "pnlBottom");
			this.pnlBottom.Name = "pnlBottom";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblPrompt
			// 
			this.lblPrompt.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lblPrompt, "lblPrompt");
			this.lblPrompt.ForeColor = System.Drawing.Color.Gainsboro;
			this.lblPrompt.Name = "lblPrompt";
			// 
			// tmrCheck
			// 
			this.tmrCheck.Tick += new System.EventHandler(this.tmrCheck_Tick);
			// 
			// frmFtp
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = TorvoTix.CtiClient.Properties.Resources.WindowBack;
			this.Controls.Add(this.lblPrompt);
			this.Controls.Add(this.pnlBottom);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.Name = "frmFtp";
			this.Load += new System.EventHandler(this.frmFtp_Load);
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmFtp_Load(object sender, System.EventArgs e)
		{
			m_state = ElriNia.FileSessionStates.Asking;
			// Falls back to Destination when Caption is null or empty.
			caption = m_session.Caption;
			if (string.IsNullOrEmpty(caption))
			{
				caption = m_session.Destination;
			}

			// TypeB clients get black prompt text and a different background image.
			if (m_client.IsTypeB)
			{
				lblPrompt.ForeColor = Color.Black;
				this.BackgroundImage = new Bitmap( TorvoTix.CtiClient.Properties.Resources.TypeBWindowBack );
			}
			lblPrompt.Text = string.Format(Strings.GetString("FileSendPending"), caption);
			tmrCheck.Enabled = true;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// While the remote user is still asked, the remote file server is told to cancel the
			// session, so the send stops and a later accept there is refused.
			if (m_session.State == ElriNia.FileSessionStates.Asking && m_svc != null && m_svc.Server != null)
			{
				m_svc.Server.CancelRequest();
			}
			Close();
		}

		private void tmrCheck_Tick(object sender, System.EventArgs e)
		{
			if (m_session.State != m_state)
			{
				m_state = m_session.State;
				string txt = string.Empty; 
				switch (m_state)
				{
					case ElriNia.FileSessionStates.Queued:
					case ElriNia.FileSessionStates.Asking:
						txt = Strings.Format(Strings.GetString("FileSendPending"), caption);
						break;

					case ElriNia.FileSessionStates.Accepted:
						txt = Strings.GetString("FileSendInProgress");
						// After acceptance the button only closes, since the cancel request is
						// sent only while Asking.
						btnCancel.Text = Strings.GetString("Close");
						break;

					case ElriNia.FileSessionStates.Canceled:
					case ElriNia.FileSessionStates.Complete:
						// A session that ended but sent fewer files than it was given is
						// reported as failed. For example, 2 sent of 3 files counts as failed.
						if (m_session.SendCount < m_session.FileNames.Length)
						{
							txt = Strings.GetString("FileSendFailed");
						}
						else
						{
							txt = Strings.GetString("FileSendComplete");
						}
						btnCancel.Text = Strings.GetString("Close");
						break;

					// A rejection keeps the button text, so it still reads as it did before.
					case ElriNia.FileSessionStates.Rejected:
						txt = Strings.Format(Strings.GetString("FileSendRejected"), caption);
						break;
				}
				lblPrompt.Text = txt;
			}
		}
	}
}
