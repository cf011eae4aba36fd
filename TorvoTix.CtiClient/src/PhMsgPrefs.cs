/*
 * A preferences page for phone-message templates: one list holds the messages and a checkbox list
 * holds the responses, with the checks showing which responses the selected message offers.
 * Initialize passes the owner's PhoneMessages to Setup, which builds a new PhoneMsgTemplates with
 * new PhoneMsg objects and fills both lists from it. The button and list handlers then edit that
 * instance, which callers read back through Templates. Row i of lvResponses stays aligned with
 * m_templates.Prompts[i], and the manualCheck flag keeps check changes made by code from being
 * written back into a message.
 */
using System;
using System.Drawing;
using CtiClientCommon;
using ElriNia;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	public class PhMsgPrefs : System.Windows.Forms.UserControl, IPreferences
	{
		private System.ComponentModel.IContainer components;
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
		private PhoneMsgTemplates m_templates;
		/// <summary>
		/// True only while code itself sets response checks, so lvResponses_ItemCheck leaves
		/// message prompts alone during those loops.
		/// </summary>
		private bool manualCheck = false;
		private string m_prefName = "PhoneMessage";
		private CtiClientCommon.ICtiClient m_owner;

		public PhMsgPrefs()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhMsgPrefs));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lvMessages = new System.Windows.Forms.ListView();
			this.btnNewM = new System.Windows.Forms.Button();
			this.btnDeleteM = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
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
			// btnDeleteM
			// 
			this.btnDeleteM.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnDeleteM, "btnDeleteM");
			this.btnDeleteM.Name = "btnDeleteM";
			this.btnDeleteM.Click += new System.EventHandler(this.btnDeleteM_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnNewM);
			this.panel1.Controls.Add(this.btnDeleteM);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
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
			// PhMsgPrefs
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.groupBox1);
			this.Name = "PhMsgPrefs";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public PhoneMsgTemplates Templates 
		{
			get { return m_templates; }
		}
		/// <summary>
		/// Both lists are cleared first. Each message row's Tag holds its PhoneMsg, and response
		/// rows are added in the same order as Prompts so the IndexOf results below can be used as
		/// row indices.
		/// </summary>
		public void Setup(PhoneMsgTemplates templates)
		{
			lvMessages.Items.Clear();
			lvResponses.Items.Clear();

			m_templates = new PhoneMsgTemplates();

			int i = 0;
			for (i = 0;i < templates.Prompts.Count; i++)
			{
				m_templates.Prompts.Add(templates.Prompts[i]);
			}
			for (i = 0;i < templates.Messages.Count; i++)
			{
				m_templates.Messages.Add(new PhoneMsg(templates.Messages[i].Message, 
					templates.Messages[i].Prompts));
			}
		
			ListViewItem item;
			for (i = 0;i < m_templates.Messages.Count; i++)
			{
				item = new ListViewItem();
				item.Text = m_templates.Messages[i].Message;
				item.Tag = m_templates.Messages[i];
				lvMessages.Items.Add(item);
			}
			for (i = 0;i < m_templates.Prompts.Count; i++)
			{
				item = new ListViewItem();
				item.Text = m_templates.Prompts[i];
				lvResponses.Items.Add(item);
			}

			// A message prompt missing from Prompts gives idx -1 and gets no check.
			if (lvMessages.Items.Count > 0)
			{
				lvMessages.Items[0].Selected = true;
				manualCheck = true;
				for (i = 0;i < m_templates.Messages[0].Prompts.Count; i++)
				{
					int idx = -1;
					idx = m_templates.Prompts.IndexOf(m_templates.Messages[0].Prompts[i]);
					if (idx > -1) 
					{
						lvResponses.Items[idx].Checked = true;
					}
				}
				manualCheck = false;
			}
		}
		#region IPreferences Members

		public ICtiClient Owner
		{
			set 
			{ 
				m_owner = value; 
			}	
			get
			{
				return m_owner; 
			}
		}
		public string PreferenceName
		{
			set 
			{ 
				m_prefName = value;
			}
			get 
			{ 
				return m_prefName; 
			}
		}

		public bool Hidden 
		{
			set 
			{ 
				this.Visible = value; 
			}
			get 
			{ 
				return this.Visible; 
			}
		}

		/// <summary>
		/// With no owner nothing is reloaded; CancelChanges relies on this reload to drop unsaved
		/// edits.
		/// </summary>
		public virtual void Initialize()
		{
			if (m_owner != null) 
			{
				Setup(m_owner.PhoneMessages);
			}
		}

		public bool UpdatePreferences()
		{

			return true;
		}

		public void CancelChanges()
		{
			Initialize();
		}

		#endregion

		/// <summary>
		/// Every check is cleared, then the selected message's prompts are checked again. For
		/// example, with Prompts [Yes, No, Later] and a message holding [No], only row 1 ends up
		/// checked.
		/// </summary>
		private void lvMessages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lvMessages.SelectedItems.Count > 0) 
			{
				ListViewItem item = lvMessages.SelectedItems[0];
				PhoneMsg t = (PhoneMsg) item.Tag;
				int i = 0;
			
				manualCheck = true;
				for (i = 0;i < lvResponses.Items.Count; i++)
				{
					lvResponses.Items[i].Checked = false;
				}
				for (i = 0;i < t.Prompts.Count; i++)
				{
					int idx = -1;
					idx = m_templates.Prompts.IndexOf(t.Prompts[i]);
					if (idx > -1) 
					{
						lvResponses.Items[idx].Checked = true;
					}
				}
				manualCheck = false;
			}
		}

		/// <summary>
		/// The text is trimmed before it is stored; the dialog limits it to 24 characters.
		/// </summary>
		private void btnNewM_Click(object sender, System.EventArgs e)
		{
			frmNewQMsg f = new frmNewQMsg();
			f.SetMaxLength(24);
			DialogResult res = f.ShowDialog(this);
			if (res == DialogResult.OK) 
			{
				PhoneMsg t = new PhoneMsg();
				t.Message = f.tbMessage.Text.Trim();
				m_templates.Messages.Add(t);
				ListViewItem item = new ListViewItem();
				item.Text = t.Message;
				item.Tag = t;
				lvMessages.Items.Add(item);
			}
		}

		private void btnDeleteM_Click(object sender, System.EventArgs e)
		{
			if (lvMessages.SelectedItems.Count > 0) 
			{
				// The loop runs backwards because removing an item also removes it from
				// SelectedItems, and going from the end keeps the lower indices valid.
				for(int i = lvMessages.SelectedItems.Count - 1; i > -1 ;i--)
				{
					ListViewItem item = lvMessages.SelectedItems[i];
					PhoneMsg t = (PhoneMsg) item.Tag;
					m_templates.Messages.Remove(t);
					lvMessages.Items.Remove(item);
				}
			
			}
		}

		/// <summary>
		/// The text is stored untrimmed with a 7-character limit, and the new row lands at the same
		/// index as the new Prompts entry. If the text is a duplicate, IndexOf lookups resolve to
		/// the first matching row.
		/// </summary>
		private void btnNewR_Click(object sender, System.EventArgs e)
		{
			frmNewResponse f = new frmNewResponse();
			f.SetMaxLength(7);
			DialogResult res = f.ShowDialog(this);
			if (res == DialogResult.OK) 
			{
				m_templates.Prompts.Add(f.tbResponse.Text);
				lvResponses.Items.Add(f.tbResponse.Text);
			}
		}

		/// <summary>
		/// Each selected response is first removed from every message's prompts and then from
		/// Prompts and the list, so no message keeps a prompt with no row.
		/// </summary>
		private void btnDeleteR_Click(object sender, System.EventArgs e)
		{
			if (lvResponses.SelectedItems.Count > 0) 
			{
				for(int i = lvResponses.SelectedItems.Count - 1; i > -1 ;i--)
				{
					ListViewItem item = lvResponses.SelectedItems[i];
					for (int j = 0;j < m_templates.Messages.Count; j++)
					{
						if (m_templates.Messages[j].Prompts.IndexOf(item.Text) > -1) 
						{
							m_templates.Messages[j].Prompts.Remove(item.Text);
						}
					}
					m_templates.Prompts.Remove(item.Text);
					lvResponses.Items.Remove(item);
				}
			}
		}

		/// <summary>
		/// ItemCheck is raised before the check state changes, so e.NewValue gives the new state
		/// rather than item.Checked. The change applies to every selected message, and the IndexOf
		/// tests stop a prompt from being added twice.
		/// </summary>
		private void lvResponses_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (manualCheck != true && lvMessages.SelectedItems.Count > 0) 
			{
					ListViewItem item = lvResponses.Items[e.Index];
				for(int i = 0; i < lvMessages.SelectedItems.Count; i++)
				{
					PhoneMsg t = (PhoneMsg) lvMessages.SelectedItems[i].Tag;
					if (e.NewValue == CheckState.Checked)
					{
						if (t.Prompts.IndexOf(item.Text) < 0) 
						{
							t.Prompts.Add(item.Text);
						}
					} 
					else 
					{
						if (t.Prompts.IndexOf(item.Text) > -1) 
						{
							t.Prompts.Remove(item.Text);
						}
					}
				}
			}
		}
	}
}
