/*
 * Edits a working copy of quick message templates and of a list of response strings, shown in two
 * list views. Setup copies the given lists into new collections and fills both views, each message
 * item keeping its message object in Tag. Selecting a message checks the responses named in its
 * prompts, and checking or unchecking a response adds or removes that text in the prompts of every
 * selected message. The manualCheck flag keeps the code's own check changes from being written
 * back into prompts. Initialize loads from the owner, CancelChanges reloads, and the edited lists
 * are read back through QuickMsgList and ResponseList.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using TorvoTix.QuickMessage;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	public class QMPrefs : System.Windows.Forms.UserControl, CtiClientCommon.IPreferences
	{
		QMsgList m_QuickMsgList;
		StringCollection m_ResponseList;

		private string m_prefName = "QuickMsg";

		//Required designer variable
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnDeleteR;
		private System.Windows.Forms.Button btnNewR;
		private System.Windows.Forms.Button btnDeleteM;
		private System.Windows.Forms.Button btnNewM;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ListView lvResponses;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ListView lvMessages;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// True while the code itself sets response checks, so lvResponses_ItemCheck leaves prompts
		/// unchanged.
		/// </summary>
		private bool manualCheck;
		private ICtiClient m_owner;

		public QuickMessage.QMsgList QuickMsgList
		{
			get { return m_QuickMsgList; }
		}

		public System.Collections.Specialized.StringCollection ResponseList
		{
			get { return m_ResponseList; }
		}

		public QMPrefs()
		{
			InitializeComponent();
		}

		public void Setup(QuickMessage.QMsgList quickMessageList, StringCollection responses)
		{
			lvMessages.Items.Clear();
			lvResponses.Items.Clear();

			// New lists and new message objects are built, so edits on this page change these
			// copies and not the lists passed in.
			m_QuickMsgList = new QMsgList();
			m_ResponseList = new StringCollection();

			for (int i = 0; i < quickMessageList.Count; i++)
			{
				QMsgMessage msg = new QMsgMessage(quickMessageList[i].Text);
				for (int j = 0; j < quickMessageList[i].Prompts.Count; j++)
				{
					msg.Prompts.Add(quickMessageList[i].Prompts[j]);
				}
				m_QuickMsgList.Add( msg );
			}
			
			for (int i = 0; i < responses.Count; i++)
			{
				m_ResponseList.Add(responses[i]);
			}

			for (int i = 0; i < m_QuickMsgList.Count; i++)
			{
				ListViewItem item = new ListViewItem();
				item.Text = m_QuickMsgList[i].Text;
				// Tag holds the message object so handlers reach it from the selected item.
				item.Tag = m_QuickMsgList[i];
				lvMessages.Items.Add(item);
			}

			// Response items keep the order of m_ResponseList, so an index from IndexOf is also
			// the list view index: with responses "Yes","No" and a prompt "No", IndexOf gives 1
			// and item 1 is checked.
			for (int i = 0; i < m_ResponseList.Count; i++)
			{
				ListViewItem item = new ListViewItem();
				item.Text = m_ResponseList[i];
				lvResponses.Items.Add(item);
			}

			if (lvMessages.Items.Count > 0)
			{
				lvMessages.Items[0].Selected = true;
				manualCheck = true;
				for (int i = 0; i < m_QuickMsgList[0].Prompts.Count; i++)
				{
					int j = -1;
					j = m_ResponseList.IndexOf(m_QuickMsgList[0].Prompts[i]);
					if (j > -1)
					{
						// Setting Checked raises ItemCheck; manualCheck being true stops it from
						// adding the prompt again.
						lvResponses.Items[j].Checked = true;
					}
				}
				manualCheck = false;
			}
		}

		#region IPreferences Members

		public string PreferenceName
		{
			get
			{
				return m_prefName;
			}
			set
			{
				m_prefName = value;
			}
		}

		public bool Hidden
		{
			get
			{
				return this.Visible;
			}
			set
			{
				this.Visible = value;
			}
		}

		public CtiClientCommon.ICtiClient Owner
		{
			get
			{
				return m_owner;
			}
			set
			{
				m_owner = value;
			}
		}

		/// <summary>
		/// With no owner set nothing is loaded and both lists stay as they were, null before the
		/// first Setup.
		/// </summary>
		public virtual void Initialize()
		{
			if (m_owner != null)
			{
				Setup(m_owner.QuickMessageData.MessageTemplates, m_owner.QuickMessageData.ResponseList);
			}
		}

		public bool UpdatePreferences()
		{
			return true;
		}

		/// <summary>
		/// Discards edits by rebuilding the copies and views from the owner's data.
		/// </summary>
		public void CancelChanges()
		{
			Initialize();
		}

		#endregion

		/// <summary>
		/// Only the first selected message drives the checks; prompts not found in the response
		/// list are skipped.
		/// </summary>
		private void lvMessages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lvMessages.SelectedItems.Count > 0)
			{
				ListViewItem item = lvMessages.SelectedItems[0];
				QMsgMessage msg = (QMsgMessage)item.Tag;

				manualCheck = true;
				for (int i = 0; i < lvResponses.Items.Count; i++)
				{
					lvResponses.Items[i].Checked = false;
				}
				for (int i = 0; i < msg.Prompts.Count; i++)
				{
					int j = -1;
					j = m_ResponseList.IndexOf(msg.Prompts[i]);
					if (j > -1)
					{
						lvResponses.Items[j].Checked = true;
					}
				}
				manualCheck = false;
			}
		}

		/// <summary>
		/// A new message starts with no prompts and is added to both the list and the view.
		/// </summary>
		private void btnNewM_Click(object sender, System.EventArgs e)
		{
			frmNewQMsg dlg = new frmNewQMsg();
			DialogResult result = dlg.ShowDialog(this);

			if (result == DialogResult.OK)
			{
				QMsgMessage msg = new QMsgMessage(dlg.tbMessage.Text);
				m_QuickMsgList.Add(msg);

				ListViewItem item = new ListViewItem();
				item.Text = msg.Text;
				item.Tag = msg;

				lvMessages.Items.Add(item);
			}
		}

		private void btnDeleteM_Click(object sender, System.EventArgs e)
		{
			if (lvMessages.SelectedItems.Count > 0)
			{
				// Walks backward because removing an item from Items also drops it from
				// SelectedItems.
				for (int i = lvMessages.SelectedItems.Count - 1; i > -1; i--)
				{
					ListViewItem item = lvMessages.SelectedItems[i];
					QMsgMessage msg = (QMsgMessage)item.Tag;

					m_QuickMsgList.Remove(msg);
					lvMessages.Items.Remove(item);
				}
			}
		}

		private void btnNewR_Click(object sender, System.EventArgs e)
		{
			frmNewResponse dlg = new frmNewResponse();
			DialogResult result = dlg.ShowDialog(this);

			if (result == DialogResult.OK)
			{
				m_ResponseList.Add(dlg.tbResponse.Text);
				lvResponses.Items.Add(dlg.tbResponse.Text);
			}
		}

		private void btnDeleteR_Click(object sender, System.EventArgs e)
		{
			if (lvResponses.SelectedItems.Count > 0)
			{
				int index = 0;
				for (int i = lvResponses.SelectedItems.Count - 1; i > -1; i--)
				{
					ListViewItem item = lvResponses.SelectedItems[i];
					
					// The response text is removed from every message's prompts before it leaves
					// the response list, so no prompt names a deleted response.
					for (index = 0; index < m_QuickMsgList.Count; index++)
					{
						if (m_QuickMsgList[index].Prompts.IndexOf(item.Text) > -1)
						{
							m_QuickMsgList[index].Prompts.Remove(item.Text);
						}
					}
					m_ResponseList.Remove(item.Text);
					lvResponses.Items.Remove(item);
				}
			}
		}

		/// <summary>
		/// ItemCheck fires before the check changes, so e.NewValue gives the state being set; the
		/// IndexOf tests keep a prompt from being added twice or removed when absent.
		/// </summary>
		private void lvResponses_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (!manualCheck && lvMessages.SelectedItems.Count > 0)
			{
				ListViewItem item = lvResponses.Items[e.Index];

				for (int i = 0; i < lvMessages.SelectedItems.Count; i++)
				{
					QMsgMessage msg = (QMsgMessage)lvMessages.SelectedItems[i].Tag;
				
					if (e.NewValue == CheckState.Checked)
					{
						if (msg.Prompts.IndexOf(item.Text) < 0)
						{
							msg.Prompts.Add(item.Text);
						}
					}
					else
					{
						if (msg.Prompts.IndexOf(item.Text) > -1)
						{
							msg.Prompts.Remove(item.Text);
						}
					}
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QMPrefs));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lvMessages = new System.Windows.Forms.ListView();
			this.btnNewM = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnDeleteM = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.btnNewR = new System.Windows.Forms.Button();
			this.lvResponses = new System.Windows.Forms.ListView();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnDeleteR = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.groupBox2);
			this.groupBox1.Controls.Add(this.groupBox3);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.lvMessages);
			this.groupBox2.Controls.Add(this.panel1);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.ForeColor = System.Drawing.Color.RoyalBlue;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// lvMessages
			// 
			resources.ApplyResources(this.lvMessages, "lvMessages");
			this.lvMessages.Name = "lvMessages";
			this.lvMessages.UseCompatibleStateImageBehavior = false;
			this.lvMessages.View = System.Windows.Forms.View.List;
			this.lvMessages.SelectedIndexChanged += new System.EventHandler(this.lvMessages_SelectedIndexChanged);
			// 
			// btnNewM
			// 
			this.btnNewM.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnNewM, "btnNewM");
			this.btnNewM.Name = "btnNewM";
			this.btnNewM.Click += new System.EventHandler(this.btnNewM_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnDeleteM);
			this.panel1.Controls.Add(this.btnNewM);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// btnDeleteM
			// 
			this.btnDeleteM.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnDeleteM, "btnDeleteM");
			this.btnDeleteM.Name = "btnDeleteM";
			this.btnDeleteM.Click += new System.EventHandler(this.btnDeleteM_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.lvResponses);
			this.groupBox3.Controls.Add(this.panel2);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.ForeColor = System.Drawing.Color.RoyalBlue;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// btnNewR
			// 
			this.btnNewR.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnNewR, "btnNewR");
			this.btnNewR.Name = "btnNewR";
			this.btnNewR.Click += new System.EventHandler(this.btnNewR_Click);
			// 
			// lvResponses
			// 
			this.lvResponses.CheckBoxes = true;
			resources.ApplyResources(this.lvResponses, "lvResponses");
			this.lvResponses.Name = "lvResponses";
			this.lvResponses.UseCompatibleStateImageBehavior = false;
			this.lvResponses.View = System.Windows.Forms.View.List;
			this.lvResponses.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvResponses_ItemCheck);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.btnNewR);
			this.panel2.Controls.Add(this.btnDeleteR);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// btnDeleteR
			// 
			this.btnDeleteR.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnDeleteR, "btnDeleteR");
			this.btnDeleteR.Name = "btnDeleteR";
			this.btnDeleteR.Click += new System.EventHandler(this.btnDeleteR_Click);
			// 
			// QMPrefs
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.groupBox1);
			this.Name = "QMPrefs";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
