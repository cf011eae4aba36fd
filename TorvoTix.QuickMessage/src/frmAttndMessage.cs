/*
 * Dialog in which a user picks recipients and a message, then fills in up to four response prompts
 * for an attention message. Before showing it, the caller sets Users, Templates and Destination;
 * Users must not be null because Load reads its Count. Load builds a display-name map of the
 * users, preselects the one named by Destination and fills the message box from the templates. A
 * 50 ms one-shot timer then finishes focus setup and highlights a placeholder in the text. On
 * Send, the dialog builds Message from the chosen names and prompts and closes with OK, after
 * which the caller reads Message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TorvoTix.QuickMessage;
using Constants;
using CtiClientCommon;


namespace TorvoTix.QuickMessage
{
	/// <summary>
	/// Provide server with a dialog for sending attention messages
	/// to one or more selected users
	/// </summary>
	public class frmAttndMessage : System.Windows.Forms.Form
	{
		/// <summary>
		/// Prompts copied from a template are cut to this many characters.
		/// </summary>
		private const int MAX_PROMPT_LEN = 32;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ComboBox cbMessage;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox tbResponse1;
		private System.Windows.Forms.TextBox tbResponse2;
		private System.Windows.Forms.TextBox tbResponse3;
		private System.Windows.Forms.TextBox tbResponse4;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button btnSend;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ListBox lbParties;
		private System.Windows.Forms.Button label1;
		private System.Windows.Forms.RadioButton rbResp;
		private System.Windows.Forms.RadioButton rbNoResp;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Compared exactly with QMsgUser.Name to decide which user is listed as a recipient at
		/// load.
		/// </summary>
		internal string				m_destination;
		internal QMsgMessage			m_message;
		internal QMsgList			m_templates;
		internal QMsgUserList		m_users;
		internal QMsgUserList		m_sorted;

		/// <summary>
		/// False until the first timer tick after Load; later ticks only reposition the selection.
		/// </summary>
		private bool				initialized;
		/// <summary>
		/// Maps each display text, "Description - Name" or just Name, to its user. SortedList keeps
		/// the keys alphabetical, and a duplicate display text makes Add throw.
		/// </summary>
		internal SortedList<string,QMsgUser>	m_list = new SortedList<string,QMsgUser>();

		/// <summary>
		/// Initializes a new instance of frmAttndMessage.
		/// </summary>
		public frmAttndMessage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			cbMessage.GotFocus += new EventHandler(cbMessage_GotFocus);
			timer1.Tick += new EventHandler(timer1_Tick);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAttndMessage));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lbParties = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbMessage = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.rbResp = new System.Windows.Forms.RadioButton();
			this.rbNoResp = new System.Windows.Forms.RadioButton();
			this.tbResponse4 = new System.Windows.Forms.TextBox();
			this.tbResponse3 = new System.Windows.Forms.TextBox();
			this.tbResponse2 = new System.Windows.Forms.TextBox();
			this.tbResponse1 = new System.Windows.Forms.TextBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.btnSend = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lbParties);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.ForeColor = System.Drawing.Color.RoyalBlue;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// lbParties
			// 
			this.lbParties.FormattingEnabled = true;
			resources.ApplyResources(this.lbParties, "lbParties");
			this.lbParties.Name = "lbParties";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Name = "label1";
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cbMessage);
			this.groupBox2.Controls.Add(this.label2);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.ForeColor = System.Drawing.Color.RoyalBlue;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// cbMessage
			// 
			resources.ApplyResources(this.cbMessage, "cbMessage");
			this.cbMessage.Name = "cbMessage";
			this.cbMessage.SelectedIndexChanged += new System.EventHandler(this.cbMessage_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.rbResp);
			this.groupBox3.Controls.Add(this.rbNoResp);
			this.groupBox3.Controls.Add(this.tbResponse4);
			this.groupBox3.Controls.Add(this.tbResponse3);
			this.groupBox3.Controls.Add(this.tbResponse2);
			this.groupBox3.Controls.Add(this.tbResponse1);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.ForeColor = System.Drawing.Color.RoyalBlue;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// rbResp
			// 
			resources.ApplyResources(this.rbResp, "rbResp");
			this.rbResp.Checked = true;
			this.rbResp.Name = "rbResp";
			this.rbResp.TabStop = true;
			this.rbResp.UseVisualStyleBackColor = true;
			// 
			// rbNoResp
			// 
			resources.ApplyResources(this.rbNoResp, "rbNoResp");
			this.rbNoResp.Name = "rbNoResp";
			this.rbNoResp.UseVisualStyleBackColor = true;
			// 
			// tbResponse4
			// 
			resources.ApplyResources(this.tbResponse4, "tbResponse4");
			this.tbResponse4.Name = "tbResponse4";
			// 
			// tbResponse3
			// 
			resources.ApplyResources(this.tbResponse3, "tbResponse3");
			this.tbResponse3.Name = "tbResponse3";
			// 
			// tbResponse2
			// 
			resources.ApplyResources(this.tbResponse2, "tbResponse2");
			this.tbResponse2.Name = "tbResponse2";
			// 
			// tbResponse1
			// 
			resources.ApplyResources(this.tbResponse1, "tbResponse1");
			this.tbResponse1.Name = "tbResponse1";
			// 
			// timer1
			// 
			this.timer1.Interval = 50;
			// 
			// btnSend
			// 
			resources.ApplyResources(this.btnSend, "btnSend");
			this.btnSend.Name = "btnSend";
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click_1);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click_1);
			// 
			// frmAttndMessage
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAttndMessage";
			this.Load += new System.EventHandler(this.frmAttndMessage_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		public string Destination
		{
			get { return m_destination; }
			set { m_destination = value; }
		}

		/// <summary>
		/// True when the no-response radio button is checked, which makes Send attach a single OK
		/// prompt.
		/// </summary>
		public bool IgnoreResponse
		{
			get { return this.rbNoResp.Checked; }
		}


		public QMsgUserList Recipients
		{
			get 
			{
				QMsgUserList users = new QMsgUserList();
				return users;
			}
		}

		public QMsgMessage Message
		{
			get {return m_message; }
		}

		public QMsgList Templates
		{
			set { m_templates = value; }
		}

		public QMsgUserList Users
		{
			set { m_users = value; }
		}

		public void SetPicture(Image pic)
		{
			this.pictureBox1.Image = pic;
		}

		private void frmAttndMessage_Load(object sender, System.EventArgs e)
		{
			m_list.Clear();
			m_sorted = new QMsgUserList();
			// Every user is keyed by the same display text the list boxes show, so selected items
			// can be mapped back to users on Send.
			for (int i = 0; i < m_users.Count; i++)
			{
				string name = m_users[i].Description;
				if (name == null || name.Length == 0)
				{
					name = m_users[i].Name;
				}
				else
				{
					name += " - " + m_users[i].Name;
				}
				m_list.Add(name, m_users[i]);
			}
			lbParties.Items.Clear();
			btnSend.Enabled = false;
			foreach(QMsgUser usr in m_list.Values)
			{
				m_sorted.Add(usr);
				string name = usr.Description;
				if (name == null || name.Length == 0)
				{
					name = usr.Name;
				}
				else
				{
					name += " - " + usr.Name;
				}
				// Only the user whose Name equals Destination starts as a recipient, so a null or
				// unmatched Destination leaves the recipient list empty.
				if (usr.Name.Equals(Destination))
				{
					lbParties.Items.Add(name);
				}
			}
			this.cbMessage.Items.Clear();
			cbMessage.Text = string.Empty;
			this.ClearResponses();
			if (m_templates != null)
			{
				for (int i = 0; i < m_templates.Count; i++)
				{
					this.cbMessage.Items.Add(m_templates[i].Text);
				}
				if (cbMessage.Items.Count > 0)
				{
					// Shows the first template's text, but the prompt boxes stay empty until a
					// selection change fills them.
					this.cbMessage.Text = cbMessage.Items[0].ToString();
				}
			}
			// Resetting the flag and starting the timer defers focus handling until after the form
			// has finished loading.
			initialized = false;
			this.timer1.Start();
		}

		private void cbMessage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ClearResponses();
			// The template is found by SelectedIndex, which depends on the combo items having been
			// added in template order in Load. Prompts beyond the fourth are ignored.
			if (m_templates[cbMessage.SelectedIndex].Prompts.Count > 3 )
			{
				this.tbResponse4.Text = getSubstring(m_templates[cbMessage.SelectedIndex].Prompts[3],0,MAX_PROMPT_LEN);
			}
			if (m_templates[cbMessage.SelectedIndex].Prompts.Count > 2 )
			{
				this.tbResponse3.Text = getSubstring(m_templates[cbMessage.SelectedIndex].Prompts[2],0,MAX_PROMPT_LEN);
			}
			if (m_templates[cbMessage.SelectedIndex].Prompts.Count > 1 )
			{
				this.tbResponse2.Text = getSubstring(m_templates[cbMessage.SelectedIndex].Prompts[1],0,MAX_PROMPT_LEN);
			}
			if (m_templates[cbMessage.SelectedIndex].Prompts.Count > 0 )
			{
				this.tbResponse1.Text = getSubstring(m_templates[cbMessage.SelectedIndex].Prompts[0],0,MAX_PROMPT_LEN);
			}
			// Restarts the one-shot timer, so SetSelection runs on the next tick after this
			// handler returns.
			timer1.Start();
		}

		
		private void ClearResponses()
		{
			this.tbResponse1.Clear();
			this.tbResponse2.Clear();
			this.tbResponse3.Clear();
			this.tbResponse4.Clear();
		}
		private void cbMessage_GotFocus(object sender, EventArgs e)
		{
			SetSelection();
		}

		/// <summary>
		/// Places the caret at the end, then selects the first &lt;...&gt; placeholder. For "Call
		/// &lt;name&gt; now", Start is 5 and End is 10, so six characters, "&lt;name&gt;", are
		/// selected.
		/// </summary>
		private void SetSelection()
		{
			cbMessage.SelectionStart = cbMessage.Text.Length;
			cbMessage.SelectionLength = 0;

			int Start = cbMessage.Text.IndexOf('<');
			if (Start >= 0)
			{
				int End = cbMessage.Text.IndexOf('>', Start);
				if (End > Start)
				{	// select text between < and >
					cbMessage.SelectionStart = Start;
					cbMessage.SelectionLength = End-Start+1;
				}
			}

		}

		/// <summary>
		/// Returns the first len characters, or str unchanged when it is shorter; a 40-character
		/// prompt with len 32 keeps its first 32.
		/// </summary>
		private string getSubstring(string str, int start, int len)
		{
			if ( str.Length > len )
			{
				return str.Substring(0, len);
			}
			return str;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// Stopping first makes each Start produce exactly one tick.
			timer1.Stop();
			if (!initialized)
			{
				initialized = true;
				// With no recipient, message entry and Send are disabled and focus goes to the
				// recipient button until someone is chosen.
				if (lbParties.Items.Count == 0)
				{
					cbMessage.Enabled = false;
					label1.Focus();
					btnSend.Enabled = false;
				}
				else
				{
					cbMessage.Focus();
					btnSend.Enabled = true;
				}
			}
			else
			{
				SetSelection();
			}
		}

		private void btnSend_Click_1(object sender, System.EventArgs e)
		{
			if (lbParties.Items.Count == 0)
			{
				MessageBox.Show(this, Strings.GetString("PhMsg_MsgBox1"), Strings.GetString("NoDestination"), MessageBoxButtons.OK,  MessageBoxIcon.Information);
				this.label1.Focus();
				return;
			}
			m_message = new QMsgMessage();
			// Names missing from m_list are skipped, so the recipients always come from Users.
			for (int i = 0; i < lbParties.Items.Count; i++)
			{
				string name = lbParties.Items[i].ToString();
				if (m_list.ContainsKey(name))
				{
					m_message.Recipients.Add(m_list[name]);
				}
			}

			m_message.Text = cbMessage.Text;
			m_message.Prompts.Clear();
			if (IgnoreResponse)
			{	// just add a single 'OK' prompt
				m_message.Prompts.Add(Strings.GetString("OK"));
				m_message.IgnoreResponse = true;
			}
			else
			{
				// Empty boxes are skipped, so prompts keep the order of the boxes without gaps;
				// for example, filled boxes 1 and 3 give two prompts.
				if (tbResponse1.Text.Length > 0)
				{
					m_message.Prompts.Add(tbResponse1.Text);
				}
				if (tbResponse2.Text.Length > 0)
				{
					m_message.Prompts.Add(tbResponse2.Text);
				}
				if (tbResponse3.Text.Length > 0)
				{
					m_message.Prompts.Add(tbResponse3.Text);
				}
				if (tbResponse4.Text.Length > 0)
				{
					m_message.Prompts.Add(tbResponse4.Text);
				}
			}
			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click_1(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Lists every display name in key order, with current recipients checked. Because the
		/// checked-list rows follow that same order, each checked index maps straight back through
		/// m_list.Keys.
		/// </summary>
		private void label1_Click(object sender, System.EventArgs e)
		{
			frmChkList dlg = new frmChkList();
			bool chk = false;
			string name;
			int i;
			for (i = 0; i < this.m_list.Count; i++)
			{
				chk = false;
				name = m_list.Keys[i];
				chk = this.lbParties.Items.Contains(name);
				dlg.CheckedList.Items.Add(name, chk);
			}
			dlg.Text = Strings.GetString("SelectRecipients");
			DialogResult rs = dlg.ShowDialog(this);
			if (rs == DialogResult.OK)
			{
				this.lbParties.Items.Clear();
				CheckedListBox.CheckedIndexCollection indices = dlg.CheckedList.CheckedIndices;

				foreach (int index in indices)
				{
					lbParties.Items.Add(m_list.Keys[index]);
				}
			}
			dlg.Dispose();
			btnSend.Enabled = (lbParties.Items.Count > 0);
			// Undoes the disabling done on the first tick when the form opened with no recipient.
			if (!cbMessage.Enabled)
			{
				cbMessage.Enabled = true;
				cbMessage.Focus();
			}
		}
	}
}
