/*
 * Lets the user add, rename and delete companies or departments in a single-column list view
 * without touching the organizations it was given. Original fills the list, tagging each row with
 * its Organization; button clicks and in-place label edits then record the changes in the added,
 * renamed and deleted lists. The caller reads those lists back after the dialog closes. IsInternal
 * only picks the title and the caption used for duplicate-name warnings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Constants;

using TorvoTix.Directory;

namespace Directory
{
	public class frmOrgMaint : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnRename;
		private System.Windows.Forms.Button btnDel;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ListView lvOrgs;
		private System.Windows.Forms.ColumnHeader chName;
		private System.ComponentModel.Container components = null;

		private TorvoTix.Directory.OrgList m_original;
		/// <summary>
		/// These three lists hold the pending changes the caller reads back. Original clears
		/// deleted and renamed but not added.
		/// </summary>
		private TorvoTix.Directory.OrgList m_deleted;
		private TorvoTix.Directory.OrgList m_renamed;
		private TorvoTix.Directory.OrgList m_added;

		private bool			m_internal;
		/// <summary>
		/// Caption for the duplicate-name message box. It starts as "Company" and IsInternal
		/// replaces it.
		/// </summary>
		private string			m_hdr;
		/// <summary>
		/// Set only by the Cancel button. Any other way of closing reports OK.
		/// </summary>
		private bool			m_cancel;

		public frmOrgMaint()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			lvOrgs.AfterLabelEdit += new LabelEditEventHandler(lvOrgs_AfterLabelEdit);

			m_deleted = new TorvoTix.Directory.OrgList();
			m_renamed = new TorvoTix.Directory.OrgList();
			m_added = new TorvoTix.Directory.OrgList();

			m_internal = false;
			m_hdr = Constants.Strings.GetString("Company");

			DialogResult = DialogResult.OK;

			Closing += new System.ComponentModel.CancelEventHandler(frmOrgMaint_Closing);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOrgMaint));
			this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
			this.btnDel = new System.Windows.Forms.Button();
			this.btnRename = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.lvOrgs = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnDel);
			this.pnlButtons.Controls.Add(this.btnRename);
			this.pnlButtons.Controls.Add(this.btnNew);
			resources.ApplyResources(this.pnlButtons, "pnlButtons");
			this.pnlButtons.Name = "pnlButtons";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnDel
			// 
			resources.ApplyResources(this.btnDel, "btnDel");
			this.btnDel.Name = "btnDel";
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnRename
			// 
			resources.ApplyResources(this.btnRename, "btnRename");
			this.btnRename.Name = "btnRename";
			this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Name = "btnNew";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// lvOrgs
			// 
			this.lvOrgs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName});
			resources.ApplyResources(this.lvOrgs, "lvOrgs");
			this.lvOrgs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvOrgs.LabelEdit = true;
			this.lvOrgs.MultiSelect = false;
			this.lvOrgs.Name = "lvOrgs";
			this.lvOrgs.UseCompatibleStateImageBehavior = false;
			this.lvOrgs.View = System.Windows.Forms.View.Details;
			// 
			// chName
			// 
			resources.ApplyResources(this.chName, "chName");
			// 
			// frmOrgMaint
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.lvOrgs);
			this.Controls.Add(this.pnlButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOrgMaint";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmOrgMaint_Load);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Setting this changes the window title and the message caption, so set it before the
		/// dialog is shown.
		/// </summary>
		public bool IsInternal
		{
			get { return m_internal; }
			set 
			{ 
				m_internal = value;
				if (m_internal == false)
				{
					this.Text = Constants.Strings.GetString("Companies");
					m_hdr = Constants.Strings.GetString("New_Company");
				}
				else
				{
					this.Text = Constants.Strings.GetString("Departments");
					m_hdr = Constants.Strings.GetString("New_Department");
				}
			}
		}

		public TorvoTix.Directory.OrgList Original
		{
			set
			{
				m_original = value;

				lvOrgs.Items.Clear();

				foreach (TorvoTix.Directory.Organization org in m_original)
				{
					ListViewItem lvi = new ListViewItem(org.Name);
					lvi.Tag = org;
					lvOrgs.Items.Add(lvi);
				}

				m_deleted.Clear();
				m_renamed.Clear();

				// Rows are listed in name order, while new rows are inserted at the top until the
				// next sort.
				lvOrgs.Sorting = System.Windows.Forms.SortOrder.Ascending;
				lvOrgs.Sort();
			}
		}

		public TorvoTix.Directory.OrgList RenamedOrgs
		{
			get { return m_renamed; }
		}

		public TorvoTix.Directory.OrgList AddedOrgs
		{
			get { return m_added; }
		}

		public TorvoTix.Directory.OrgList RemovedOrgs
		{
			get { return m_deleted; }
		}

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			// The new row has no Tag. AfterLabelEdit uses that to tell a new entry from an
			// existing one.
			ListViewItem lvi = new ListViewItem("<New>");
			lvOrgs.Items.Insert(0, lvi);
			lvi.Selected = true;
			lvi.BeginEdit();
		}

		private void btnRename_Click(object sender, System.EventArgs e)
		{
			if (lvOrgs.SelectedIndices.Count == 1)
			{
				ListViewItem lvi = lvOrgs.SelectedItems[0];
				lvi.BeginEdit();
			}
		}

		private void btnDel_Click(object sender, System.EventArgs e)
		{
			if (lvOrgs.SelectedIndices.Count > 0)
			{
				// Only the first selected row is handled, because MultiSelect is off.
				Organization org = (Organization)lvOrgs.SelectedItems[0].Tag;

				m_deleted.Add(org);
				lvOrgs.Items.RemoveAt(lvOrgs.SelectedIndices[0]);
	
				// Once an organization is deleted, any pending add or rename for it is dropped.
				if (m_added.IndexOf(org) >= 0)
				{
					m_added.Remove(org);
				}
				if (m_renamed.IndexOf(org) >= 0)
				{
					m_renamed.Remove(org);
				}
			}
		}

		private void lvOrgs_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
            // The Tag is null only for a row made by btnNew_Click.
            Organization org = (Organization)lvOrgs.Items[e.Item].Tag;

			if (org != null)
			{
				// A null label means the edit was cancelled or left unchanged, so nothing is
				// recorded.
				if (e.Label == null)
				{
					return;
				}

				if (IsDuplicate(e.Label, org.UniqueID))
				{
					e.CancelEdit = true;
                    MessageBox.Show(this, Constants.Strings.GetString("Dir_MsgBox10"), m_hdr, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					// An entry already in renamed or added is reused, so renaming one organization
					// twice leaves one record holding the latest name.
					Organization ren = m_renamed.FindByID(org.UniqueID);
					if (ren == null)
					{
						ren = m_added.FindByID(org.UniqueID);
					}
					if (ren == null)
					{
						ren = new Organization();
						ren.UniqueID = org.UniqueID;
						m_renamed.Add(ren);
					}

					ren.Name = e.Label;
					// The row now points at the copy, so IsDuplicate sees the new name and
					// btnDel_Click can find it in renamed.
					lvOrgs.Items[e.Item].Tag = ren;
				}
			}
			else
			{
				// A null label here means the text was left as "<New>", and that text is used as
				// the name.
				string name = (e.Label != null) ? e.Label : lvOrgs.Items[e.Item].Text;
				if (IsDuplicate(name, String.Empty))
				{
					e.CancelEdit = true;
					MessageBox.Show(this, Constants.Strings.GetString("Dir_MsgBox10"), m_hdr, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					// A rejected new row is removed rather than left untagged.
					lvOrgs.Items.RemoveAt(e.Item);
				}
				else
				{
					org = new Organization();
					org.Name = name;
					lvOrgs.Items[e.Item].Tag = org;
					m_added.Add(org);
				}
			}
		}

		/// <summary>
		/// Case-insensitive match against every tagged row, skipping the row whose UniqueID equals
		/// id. For example, renaming "Sales" to "SALES" is allowed, while another row named "sales"
		/// would be a duplicate.
		/// </summary>
		private bool IsDuplicate(string name, string id)
		{
			bool dup = false;

			for (int i = 0; i < lvOrgs.Items.Count; i++)
			{
				Organization org = (Organization)lvOrgs.Items[i].Tag;
				if ((org != null) &&
					String.Compare(name, org.Name, true) == 0)
				{
					if (!id.Equals(org.UniqueID))
					{
						dup = true;
						break;
					}
				}
			}

			return dup;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			m_cancel = true;
		}

		private void frmOrgMaint_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (m_cancel)
			{
				DialogResult = DialogResult.Cancel;
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
		}

		private void frmOrgMaint_Load(object sender, System.EventArgs e)
		{
			// Leaves 24 pixels beside the single column.
			chName.Width = lvOrgs.Width - 24;
		}
	}
}
