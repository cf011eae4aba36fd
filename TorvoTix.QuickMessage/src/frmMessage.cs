/*
 * Topmost dialog that shows queued messages one at a time, always the first entry of m_messages.
 * Up to four prompt buttons and a free-text reply each send a reply through the client, and then
 * endMessage removes that message and either shows the next one or hides the form. Closing the
 * window is cancelled and becomes a reply saying there was no response. Each time a message is
 * shown, a timer starts, and its first tick turns TopMost off.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Constants;

namespace TorvoTix.QuickMessage
{
	/// <summary>
	/// Summary description for frmMessage.
	/// </summary>
	public class frmMessage : System.Windows.Forms.Form
	{
		/// <summary>
		/// Prompt captions are cut to this many characters, so a 15-character prompt shows only its
		/// first 12.
		/// </summary>
		private const int MAX_PROMPT_LEN = 12;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tbResponse;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private NSPAControls.NSButton nsButton1;
		private NSPAControls.NSButton nsButton2;
		private NSPAControls.NSButton nsButton3;
		private NSPAControls.NSButton nsButton4;
		private NSPAControls.NSButton nsButton5;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		internal QMsgList	m_messages;
		internal IQMsgClient m_QMsgClient;

		public frmMessage( IQMsgClient client )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_QMsgClient = client;
			m_messages = new QMsgList();
			Localization.Localizer.LocalizeForm( this );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{	
				if (components != null) 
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMessage));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.nsButton1 = new NSPAControls.NSButton();
            this.tbResponse = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nsButton5 = new NSPAControls.NSButton();
            this.nsButton4 = new NSPAControls.NSButton();
            this.nsButton3 = new NSPAControls.NSButton();
            this.nsButton2 = new NSPAControls.NSButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.nsButton1);
            this.groupBox2.Controls.Add(this.tbResponse);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.ForeColor = System.Drawing.Color.RoyalBlue;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // nsButton1
            // 
            this.nsButton1.ButtonForm = NSPAControls.eButtonForm.Hot;
            this.nsButton1.Curvature = 5;
            this.nsButton1.HighlightColor = System.Drawing.Color.Cyan;
            this.nsButton1.HottrackImage = null;
            resources.ApplyResources(this.nsButton1, "nsButton1");
            this.nsButton1.Name = "nsButton1";
            this.nsButton1.NormalImage = null;
            this.nsButton1.OnlyShowBitmap = false;
            this.nsButton1.PressedImage = null;
            this.nsButton1.TextAlign = NSPAControls.eTextAlign.Left;
            this.nsButton1.ToolTip = null;
            this.nsButton1.Click += new System.EventHandler(this.nsButton1_Click);
            // 
            // tbResponse
            // 
            resources.ApplyResources(this.tbResponse, "tbResponse");
            this.tbResponse.Name = "tbResponse";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nsButton5);
            this.groupBox1.Controls.Add(this.nsButton4);
            this.groupBox1.Controls.Add(this.nsButton3);
            this.groupBox1.Controls.Add(this.nsButton2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.ForeColor = System.Drawing.Color.RoyalBlue;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // nsButton5
            // 
            this.nsButton5.ButtonForm = NSPAControls.eButtonForm.Hot;
            this.nsButton5.Curvature = 5;
            this.nsButton5.HighlightColor = System.Drawing.Color.Cyan;
            this.nsButton5.HottrackImage = null;
            resources.ApplyResources(this.nsButton5, "nsButton5");
            this.nsButton5.Name = "nsButton5";
            this.nsButton5.NormalImage = null;
            this.nsButton5.OnlyShowBitmap = false;
            this.nsButton5.PressedImage = null;
            this.nsButton5.Tag = "0";
            this.nsButton5.TextAlign = NSPAControls.eTextAlign.Left;
            this.nsButton5.ToolTip = null;
            this.nsButton5.Click += new System.EventHandler(this.nsButton5_Click);
            // 
            // nsButton4
            // 
            this.nsButton4.ButtonForm = NSPAControls.eButtonForm.Hot;
            this.nsButton4.Curvature = 5;
            this.nsButton4.HighlightColor = System.Drawing.Color.Cyan;
            this.nsButton4.HottrackImage = null;
            resources.ApplyResources(this.nsButton4, "nsButton4");
            this.nsButton4.Name = "nsButton4";
            this.nsButton4.NormalImage = null;
            this.nsButton4.OnlyShowBitmap = false;
            this.nsButton4.PressedImage = null;
            this.nsButton4.Tag = "1";
            this.nsButton4.TextAlign = NSPAControls.eTextAlign.Left;
            this.nsButton4.ToolTip = null;
            this.nsButton4.Click += new System.EventHandler(this.nsButton5_Click);
            // 
            // nsButton3
            // 
            this.nsButton3.ButtonForm = NSPAControls.eButtonForm.Hot;
            this.nsButton3.Curvature = 5;
            this.nsButton3.HighlightColor = System.Drawing.Color.Cyan;
            this.nsButton3.HottrackImage = null;
            resources.ApplyResources(this.nsButton3, "nsButton3");
            this.nsButton3.Name = "nsButton3";
            this.nsButton3.NormalImage = null;
            this.nsButton3.OnlyShowBitmap = false;
            this.nsButton3.PressedImage = null;
            this.nsButton3.Tag = "2";
            this.nsButton3.TextAlign = NSPAControls.eTextAlign.Left;
            this.nsButton3.ToolTip = null;
            this.nsButton3.Click += new System.EventHandler(this.nsButton5_Click);
            // 
            // nsButton2
            // 
            this.nsButton2.ButtonForm = NSPAControls.eButtonForm.Hot;
            this.nsButton2.Curvature = 5;
            this.nsButton2.HighlightColor = System.Drawing.Color.Cyan;
            this.nsButton2.HottrackImage = null;
            resources.ApplyResources(this.nsButton2, "nsButton2");
            this.nsButton2.Name = "nsButton2";
            this.nsButton2.NormalImage = null;
            this.nsButton2.OnlyShowBitmap = false;
            this.nsButton2.PressedImage = null;
            this.nsButton2.Tag = "3";
            this.nsButton2.TextAlign = NSPAControls.eTextAlign.Left;
            this.nsButton2.ToolTip = null;
            this.nsButton2.Click += new System.EventHandler(this.nsButton5_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmMessage
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMessage";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMessage_Closing);
            this.Load += new System.EventHandler(this.frmMessage_Load);
            this.VisibleChanged += new System.EventHandler(this.frmMessage_VisibleChanged);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		public QMsgList messages
		{
			get { return m_messages; }
			// updateUI reads m_messages[0], so the assigned list must not be empty.
			set 
			{
				m_messages = value;
				updateUI();				
			}
		}

		/// <summary>
		/// A form made visible with no messages hides itself again.
		/// </summary>
		private void frmMessage_VisibleChanged(object sender, System.EventArgs e)
		{
			if ( this.Visible && m_messages != null )
			{
				if ( m_messages.Count > 0 )
				{
					updateUI();
				}
				else
				{
					this.Visible = false;
				}
			}
		}

		private void nsButton1_Click(object sender, System.EventArgs e)
		{
			// reply button 
			try
			{
				m_QMsgClient.SendReply( m_messages[0], tbResponse.Text );
			}
			catch (Exception)
			{
				// The message is ended even when sending fails, so it is not offered again.
				MessageBox.Show( Constants.Strings.GetString("UnableToReply") );
			}
			endMessage();
		}

		private void frmMessage_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// message cancel
			e.Cancel = true;
			// Cancelling keeps the form alive; endMessage then hides it or moves on to the next
			// message.
			if( m_messages.Count > 0 )
			{
				try
				{
					m_QMsgClient.SendReply( m_messages[0], Constants.Strings.GetString("NoResponse") );
				}
				catch (Exception)
				{
					MessageBox.Show( Constants.Strings.GetString("UnableToReply") );
				}
			}
			endMessage();
		}

		private void updateUI()
		{
			// update message ui
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// The displayed name prefers UserName, then Description, then Name. The time in the
			// caption is the time of display.
			string senderName = m_messages[0].Sender.Name;
			if ( m_messages[0].Sender.UserName != null && m_messages[0].Sender.UserName.Length > 0 )
			{
				senderName = m_messages[0].Sender.UserName;
			}
			else if ( m_messages[0].Sender.Description != null && m_messages[0].Sender.Description.Length > 0 )
			{
				senderName = m_messages[0].Sender.Description;
			}
			sb.Append( Constants.Strings.Format( Constants.Strings.GetString("MsgFromFmt"), senderName ) );
			sb.Append( "        " );
			sb.Append( DateTime.Now.ToString("h:mm tt") );
			this.Text = sb.ToString();
			label1.Text = m_messages[0].Text;
			// Prompt index to button: 0 is nsButton5, 1 is nsButton4, 2 is nsButton3 and 3 is
			// nsButton2, matching their Tags. With two prompts, nsButton5 and nsButton4 are
			// enabled, and nsButton3 and nsButton2 are blank and disabled.
			if ( m_messages[0].Prompts.Count > 3 )
			{
				nsButton2.Enabled = true;
				nsButton2.Text = getSubstring( m_messages[0].Prompts[3], 0, MAX_PROMPT_LEN );
			}
			else
			{
				nsButton2.Text = String.Empty;
				nsButton2.Enabled = false;
			}
			nsButton2.Refresh();
			if ( m_messages[0].Prompts.Count > 2 )
			{
				nsButton3.Enabled = true;
				nsButton3.Text = getSubstring( m_messages[0].Prompts[2], 0, MAX_PROMPT_LEN );
			}
			else
			{
				nsButton3.Text = String.Empty;
				nsButton3.Enabled = false;
			}
			nsButton3.Refresh();
			if ( m_messages[0].Prompts.Count > 1 )
			{
				nsButton4.Enabled = true;
				nsButton4.Text = getSubstring( m_messages[0].Prompts[1], 0, MAX_PROMPT_LEN );
			}
			else
			{
				nsButton4.Text = String.Empty;
				nsButton4.Enabled = false;
			}
			nsButton4.Refresh();
			if ( m_messages[0].Prompts.Count > 0 )
			{
				nsButton5.Enabled = true;
				nsButton5.Text = getSubstring( m_messages[0].Prompts[0], 0, MAX_PROMPT_LEN );
			}
			else
			{
				nsButton5.Text = String.Empty;
				nsButton5.Enabled = false;
			}
			nsButton5.Refresh();
			tbResponse.Text = String.Empty;
			// The height checks keep the form from shrinking or growing again when consecutive
			// messages have the same IgnoreResponse setting.
			if ( m_messages[0].IgnoreResponse )
			{
				groupBox2.Visible = false;
				if ( this.Height > groupBox2.Bottom )
				{
					this.Height -= groupBox2.Height;
				}
			}
			else
			{
				groupBox2.Visible = true;
				if ( this.Height < groupBox2.Bottom )
				{
					this.Height += groupBox2.Height;
				}
			}
			// Make sure the dialog is up front
			this.TopMost = true;
			// Starts the timer whose tick turns TopMost off.
			this.timer1.Enabled = true;
		}

		/// <summary>
		/// The start argument is not used; the text is cut from index 0 to at most len characters.
		/// </summary>
		private string getSubstring( string str, int start, int len )
		{
			if ( str.Length > len )
			{
				return str.Substring(0, len);

			}
			return str;
		}

		/// <summary>
		/// Shared by all four prompt buttons. The button's Tag is parsed as an index into Prompts,
		/// and that prompt's text is sent as the reply.
		/// </summary>
		private void nsButton5_Click(object sender, System.EventArgs e)
		{
			// prompt reply
			try
			{
				m_QMsgClient.SendReply( m_messages[0], m_messages[0].Prompts[ int.Parse(((NSPAControls.NSButton)sender).Tag.ToString()) ] );
			}
			catch (Exception)
			{
				MessageBox.Show( Constants.Strings.GetString("UnableToReply") );
			}
			endMessage();
		}

		/// <summary>
		/// Removes the message just answered; the form stays up while messages remain.
		/// </summary>
		private void endMessage()
		{
			if ( m_messages.Count > 0 )
			{
				m_messages.Remove( m_messages[0] );
			}

			if ( m_messages.Count > 0 )
			{
				updateUI();
			}
			else
			{
				Hide();
			}
		}

		/// <summary>
		/// Keeps the form hidden when it first loads.
		/// </summary>
		private void frmMessage_Load(object sender, System.EventArgs e)
		{
			Visible = false;
		}

		/// <summary>
		/// One-shot: the timer disables itself so TopMost is dropped only once per message shown.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			this.timer1.Enabled = false;
			TopMost = false;
		}
	}
}
