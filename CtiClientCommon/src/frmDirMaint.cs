/*
 * Provides a dialog for viewing, creating and editing a single directory contact. The constructor
 * copies a ContactItem's fields into the controls, and allowSave, hasBlf and inUc decide which
 * controls are editable or shown. Save copies the controls back into that entry, or into a new
 * one, and passes it to the ContactDirectory through AddEntry or UpdateEntry; Add saves and then
 * clears the form for another contact. Alternate numbers are edited in m_nums, which stays
 * index-aligned with the lvAlt rows. When a client with a photo manager is set before Load, the
 * user can replace or clear the contact's profile photo, and the change is written only when the
 * form closes with DialogResult OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Constants;
using TorvoTix;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using CtiClientCommon.Properties;

namespace CtiClientCommon
{
	/// <summary>
	/// After the dialog closes, callers read EntryAdded, HasChanged, AddedEntry and HideBlf.
	/// </summary>
	public class frmDirMaint : System.Windows.Forms.Form
	{
        private System.Windows.Forms.GroupBox gbGeneral;
		private System.Windows.Forms.GroupBox gbSuper;
		private System.Windows.Forms.GroupBox gbAsst;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.GroupBox gbAlt;
		private System.Windows.Forms.Label lblFirst;
		private System.Windows.Forms.TextBox txtFirst;
		private System.Windows.Forms.Label lblLast;
		private System.Windows.Forms.TextBox txtLast;
		private System.Windows.Forms.Label lblPhone;
		private System.Windows.Forms.TextBox txtPhone;
		private System.Windows.Forms.Label lblEMail;
		private System.Windows.Forms.TextBox txtEMail;
		private System.Windows.Forms.Label lblLoc;
		private System.Windows.Forms.TextBox txtLoc;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.Label lblSupName;
		private System.Windows.Forms.TextBox txtSupName;
		private System.Windows.Forms.Label lblSupNum;
		private System.Windows.Forms.TextBox txtSupNum;
		private System.Windows.Forms.TextBox txtAsstNum;
		private System.Windows.Forms.Label lblAsstNum;
		private System.Windows.Forms.TextBox txtAsstName;
		private System.Windows.Forms.Label lblAsstName;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ListView lvAlt;
		private System.Windows.Forms.ColumnHeader chNum;
		private System.Windows.Forms.ColumnHeader chType;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button btnAltDel;
		private System.Windows.Forms.Button btnAltNew;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// This directory receives AddEntry, UpdateEntry and AddOrganization calls, and supplies
		/// the department list and the alternate-number types.
		/// </summary>
		protected TorvoTix.Directory.ContactDirectory m_dir;
		/// <summary>
		/// Holds the contact being edited; null means a new contact. Save fills it in or creates
		/// it, and Add resets it to null afterwards.
		/// </summary>
		protected TorvoTix.Directory.ContactItem m_entry;
		/// <summary>
		/// Searched for a duplicate phone number only when a new contact is saved; null skips that
		/// check.
		/// </summary>
		protected TorvoTix.Directory.ContactList m_contacts;
		/// <summary>
		/// Working list of alternate numbers, copied into the entry only on Save. Entry i always
		/// matches lvAlt row i, because every add and remove touches both lists.
		/// </summary>
		protected TorvoTix.Directory.AlternateList m_nums;
		/// <summary>
		/// Taken once from the directory in the constructor; Save checks a typed department against
		/// it before creating a new organization.
		/// </summary>
		protected TorvoTix.Directory.OrgList m_orgs;
		/// <summary>
		/// Set when Save builds a new ContactItem and again after each Add.
		/// </summary>
		protected bool m_entryAdded;
		/// <summary>
		/// Set by a save that reaches the directory call, and by deleting or editing an alternate
		/// number.
		/// </summary>
		protected bool m_changed;
        private System.Windows.Forms.Label lblDept;
		private System.Windows.Forms.ComboBox cbDept;
		private System.Windows.Forms.GroupBox gbVis;
		private System.Windows.Forms.CheckBox chkHideDir;
		private System.Windows.Forms.CheckBox chkHideBlf;
        private System.Windows.Forms.GroupBox gbNotes;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Timer tmrRefresh;
		private System.Windows.Forms.Button btnAltEdit;
		private TextBox txtExtName;
		private Label lblExtName;
        private GroupBox gbProfile;
        private Button btnClear;
        private Button btnBrowse;
        private PictureBox pictureBox1;
        protected bool m_deptChanged;
        private OpenFileDialog openFileDialog1;
        /// <summary>
        /// Must be set through Client before the form loads; while it is null, the profile photo
        /// group stays hidden.
        /// </summary>
        private ICtiClient m_client;
        /// <summary>
        /// Set when a new photo is browsed in. It and imageClearPending are never both true, and
        /// FormClosing acts on whichever is set.
        /// </summary>
        private bool imageChanged;
        /// <summary>
        /// Set by Clear; FormClosing removes the stored photo only if no new image was chosen
        /// afterwards.
        /// </summary>
        private bool imageClearPending;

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

        /// <summary>
        /// True only when the photo was replaced or cleared for the contact whose number equals the
        /// client's CurrentExtension; Load resets it.
        /// </summary>
        private bool _profileImageChanged = false;
        public bool ProfileImageChanged
        {
            get
            {
                return _profileImageChanged;
            }
            set
            {
                _profileImageChanged = value;
            }
        }

        /// <summary>
        /// A null entry means a new contact, so the Add button is shown and the phone box is
        /// editable when allowSave is true. With allowSave false, every field is read-only and the
        /// save and alternate buttons are disabled. The hasBlf argument enables the hide-BLF box,
        /// and inUc hides fields.
        /// </summary>
        public frmDirMaint(ContactDirectory dir, ContactList contacts, ContactItem entry, bool allowSave, bool hasBlf, bool inUc)
		{
			InitializeComponent();

			m_dir = dir;
			m_contacts = contacts;
			m_entry = entry;
			m_entryAdded = false;
			m_changed = false;
            m_deptChanged = false;

			// Add saves and then clears the form for another contact, so it is offered only when
			// the dialog starts empty.
			btnAdd.Visible = (m_entry == null);

			// create list of available departments
			cbDept.Items.Clear();

            m_orgs = dir.GetOrganizations();
            
            // The "None" item sits at index 0. Selecting it clears the selection through
            // cbDept_SelectedIndexChanged, and Save then stores an empty department unless text
            // was typed.
            cbDept.Items.Add(Strings.GetString("None"));
			
			foreach(TorvoTix.Directory.Organization o in m_orgs)
				cbDept.Items.Add(o.Name);

			if (entry != null)
			{
				FullName name = m_entry.Name;

				if (name.First != null)
					txtFirst.Text = name.First;
				txtFirst.ReadOnly = !allowSave;
				if (name.Last != null)
					txtLast.Text = name.Last;
				txtLast.ReadOnly = !allowSave;

				if (m_entry.Number != null)
					txtPhone.Text = m_entry.Number;
				// The number and extension name of an existing entry stay read-only even when
				// saving is allowed.
				txtPhone.ReadOnly = true;
				if (m_entry.ExtensionName != null)
					txtExtName.Text = m_entry.ExtensionName;
				txtExtName.ReadOnly = true;

				if (m_entry.Title != null)
					txtTitle.Text = m_entry.Title;
				txtTitle.ReadOnly = !allowSave;

				if (m_entry.Location != null)
					txtLoc.Text = m_entry.Location;
				txtLoc.ReadOnly = !allowSave;

				if (m_entry.EMail != null)
					txtEMail.Text = m_entry.EMail;
				txtEMail.ReadOnly = !allowSave;

				if (m_entry.AssistantName != null)
					txtAsstName.Text = m_entry.AssistantName;
				txtAsstName.ReadOnly = !allowSave;
				if (m_entry.AssistantNumber != null)
					txtAsstNum.Text = m_entry.AssistantNumber;
				txtAsstNum.ReadOnly = !allowSave;

				if (m_entry.SupervisorName != null)
					txtSupName.Text = m_entry.SupervisorName;
				txtSupName.ReadOnly = !allowSave;
				if (m_entry.SupervisorNumber != null)
					txtSupNum.Text = m_entry.SupervisorNumber;
				txtSupNum.ReadOnly = !allowSave;

				// Matches the department by exact string equality against the combo items; with no
				// match, no item is selected.
				if (m_entry.Department != null)
				{
					for(int i = 0; i < cbDept.Items.Count; i++)
					{
						if (m_entry.Department.Equals(cbDept.Items[i].ToString()))
						{
							cbDept.SelectedIndex = i;
							break;
						}
					}
				}
				cbDept.Enabled = allowSave;

				// Rows are added in the same order as m_nums, which btnAltDel_Click and
				// btnAltEdit_Click rely on when they use one index for both lists.
				m_nums = new AlternateList();
				for (int i=0; i < m_entry.AlternateNumbers.Count; i++)
				{
					AlternateNumber a = m_entry.AlternateNumbers[i];
					m_nums.Add(a);

					ListViewItem lvi = lvAlt.Items.Add(a.Number);
					lvi.SubItems.Add(a.Type);
				}

				if (m_entry.Notes != null)
					txtNote.Text = entry.Notes;

				// The checkbox has inverted sense: checked means the entry has no BLF.
				chkHideBlf.Checked = !entry.HasBlf;
				chkHideDir.Checked = entry.IsHidden;
			}
			else
			{
				m_nums = new AlternateList();
				txtPhone.ReadOnly = !allowSave;
				// For a new contact the box starts unchecked; when allowSave is true, the branch
				// below re-enables it from hasBlf.
				chkHideBlf.Enabled = false;
				chkHideBlf.Checked = false;
			}
           

			if (!allowSave)
			{
				btnSave.Enabled = false;
				btnAltNew.Enabled = false;
				btnAltEdit.Enabled = false;
				btnAltDel.Enabled = false;

				chkHideBlf.Enabled = false;
				chkHideDir.Enabled = false;
			}
			else
			{
				chkHideBlf.Enabled = hasBlf;
			}

			// Edit and delete always start disabled; lvAlt_SelectedIndexChanged enables them
			// later.
			btnAltEdit.Enabled = false;
			btnAltDel.Enabled = false;

			if (inUc)
			{
				// hide fields not valid in Unified Contacts
				lblTitle.Visible = false;
				txtTitle.Visible = false;
				lblLoc.Visible = false;
				txtLoc.Visible = false;
				gbSuper.Visible = false;
				gbAsst.Visible = false;
				btnAltNew.Visible = false;

                gbVis.Visible = false;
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
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDirMaint));
			this.gbGeneral = new System.Windows.Forms.GroupBox();
			this.txtExtName = new System.Windows.Forms.TextBox();
			this.lblExtName = new System.Windows.Forms.Label();
			this.cbDept = new System.Windows.Forms.ComboBox();
			this.lblDept = new System.Windows.Forms.Label();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.txtLoc = new System.Windows.Forms.TextBox();
			this.lblLoc = new System.Windows.Forms.Label();
			this.txtEMail = new System.Windows.Forms.TextBox();
			this.lblEMail = new System.Windows.Forms.Label();
			this.txtPhone = new System.Windows.Forms.TextBox();
			this.lblPhone = new System.Windows.Forms.Label();
			this.txtLast = new System.Windows.Forms.TextBox();
			this.lblLast = new System.Windows.Forms.Label();
			this.txtFirst = new System.Windows.Forms.TextBox();
			this.lblFirst = new System.Windows.Forms.Label();
			this.gbSuper = new System.Windows.Forms.GroupBox();
			this.txtSupNum = new System.Windows.Forms.TextBox();
			this.lblSupNum = new System.Windows.Forms.Label();
			this.txtSupName = new System.Windows.Forms.TextBox();
			this.lblSupName = new System.Windows.Forms.Label();
			this.gbAsst = new System.Windows.Forms.GroupBox();
			this.txtAsstNum = new System.Windows.Forms.TextBox();
			this.lblAsstNum = new System.Windows.Forms.Label();
			this.txtAsstName = new System.Windows.Forms.TextBox();
			this.lblAsstName = new System.Windows.Forms.Label();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.gbAlt = new System.Windows.Forms.GroupBox();
			this.lvAlt = new System.Windows.Forms.ListView();
			this.chNum = new System.Windows.Forms.ColumnHeader();
			this.chType = new System.Windows.Forms.ColumnHeader();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnAltEdit = new System.Windows.Forms.Button();
			this.btnAltDel = new System.Windows.Forms.Button();
			this.btnAltNew = new System.Windows.Forms.Button();
			this.gbVis = new System.Windows.Forms.GroupBox();
			this.chkHideBlf = new System.Windows.Forms.CheckBox();
			this.chkHideDir = new System.Windows.Forms.CheckBox();
			this.gbNotes = new System.Windows.Forms.GroupBox();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
			this.gbProfile = new System.Windows.Forms.GroupBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.gbGeneral.SuspendLayout();
			this.gbSuper.SuspendLayout();
			this.gbAsst.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.gbAlt.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.gbVis.SuspendLayout();
			this.gbNotes.SuspendLayout();
			this.gbProfile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// gbGeneral
			// 
			this.gbGeneral.Controls.Add(this.txtExtName);
			this.gbGeneral.Controls.Add(this.lblExtName);
			this.gbGeneral.Controls.Add(this.cbDept);
			this.gbGeneral.Controls.Add(this.lblDept);
			this.gbGeneral.Controls.Add(this.txtTitle);
			this.gbGeneral.Controls.Add(this.lblTitle);
			this.gbGeneral.Controls.Add(this.txtLoc);
			this.gbGeneral.Controls.Add(this.lblLoc);
			this.gbGeneral.Controls.Add(this.txtEMail);
			this.gbGeneral.Controls.Add(this.lblEMail);
			this.gbGeneral.Controls.Add(this.txtPhone);
			this.gbGeneral.Controls.Add(this.lblPhone);
			this.gbGeneral.Controls.Add(this.txtLast);
			this.gbGeneral.Controls.Add(this.lblLast);
			this.gbGeneral.Controls.Add(this.txtFirst);
			this.gbGeneral.Controls.Add(this.lblFirst);
			resources.ApplyResources(this.gbGeneral, "gbGeneral");
			this.gbGeneral.Name = "gbGeneral";
			this.gbGeneral.TabStop = false;
			// 
			// txtExtName
			// 
			resources.ApplyResources(this.txtExtName, "txtExtName");
			this.txtExtName.Name = "txtExtName";
			this.txtExtName.ReadOnly = true;
			// 
			// lblExtName
			// 
			resources.ApplyResources(this.lblExtName, "lblExtName");
			this.lblExtName.Name = "lblExtName";
			// 
			// cbDept
			// 
			resources.ApplyResources(this.cbDept, "cbDept");
			this.cbDept.Name = "cbDept";
			this.cbDept.SelectedIndexChanged += new System.EventHandler(this.cbDept_SelectedIndexChanged);
			// 
			// lblDept
			// 
			resources.ApplyResources(this.lblDept, "lblDept");
			this.lblDept.Name = "lblDept";
			// 
			// txtTitle
			// 
			resources.ApplyResources(this.txtTitle, "txtTitle");
			this.txtTitle.Name = "txtTitle";
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// txtLoc
			// 
			resources.ApplyResources(this.txtLoc, "txtLoc");
			this.txtLoc.Name = "txtLoc";
			// 
			// lblLoc
			// 
			resources.ApplyResources(this.lblLoc, "lblLoc");
			this.lblLoc.Name = "lblLoc";
			// 
			// txtEMail
			// 
			resources.ApplyResources(this.txtEMail, "txtEMail");
			this.txtEMail.Name = "txtEMail";
			// 
			// lblEMail
			// 
			resources.ApplyResources(this.lblEMail, "lblEMail");
			this.lblEMail.Name = "lblEMail";
			// 
			// txtPhone
			// 
			resources.ApplyResources(this.txtPhone, "txtPhone");
			this.txtPhone.Name = "txtPhone";
			this.txtPhone.ReadOnly = true;
			// 
			// lblPhone
			// 
			resources.ApplyResources(this.lblPhone, "lblPhone");
			this.lblPhone.Name = "lblPhone";
			// 
			// txtLast
			// 
			resources.ApplyResources(this.txtLast, "txtLast");
			this.txtLast.Name = "txtLast";
			// 
			// lblLast
			// 
			resources.ApplyResources(this.lblLast, "lblLast");
			this.lblLast.Name = "lblLast";
			// 
			// txtFirst
			// 
			resources.ApplyResources(this.txtFirst, "txtFirst");
			this.txtFirst.Name = "txtFirst";
			// 
			// lblFirst
			// 
			resources.ApplyResources(this.lblFirst, "lblFirst");
			this.lblFirst.Name = "lblFirst";
			// 
			// gbSuper
			// 
			this.gbSuper.Controls.Add(this.txtSupNum);
			this.gbSuper.Controls.Add(this.lblSupNum);
			this.gbSuper.Controls.Add(this.txtSupName);
			this.gbSuper.Controls.Add(this.lblSupName);
			resources.ApplyResources(this.gbSuper, "gbSuper");
			this.gbSuper.Name = "gbSuper";
			this.gbSuper.TabStop = false;
			// 
			// txtSupNum
			// 
			resources.ApplyResources(this.txtSupNum, "txtSupNum");
			this.txtSupNum.Name = "txtSupNum";
			// 
			// lblSupNum
			// 
			resources.ApplyResources(this.lblSupNum, "lblSupNum");
			this.lblSupNum.Name = "lblSupNum";
			// 
			// txtSupName
			// 
			resources.ApplyResources(this.txtSupName, "txtSupName");
			this.txtSupName.Name = "txtSupName";
			// 
			// lblSupName
			// 
			resources.ApplyResources(this.lblSupName, "lblSupName");
			this.lblSupName.Name = "lblSupName";
			// 
			// gbAsst
			// 
			this.gbAsst.Controls.Add(this.txtAsstNum);
			this.gbAsst.Controls.Add(this.lblAsstNum);
			this.gbAsst.Controls.Add(this.txtAsstName);
			this.gbAsst.Controls.Add(this.lblAsstName);
			resources.ApplyResources(this.gbAsst, "gbAsst");
			this.gbAsst.Name = "gbAsst";
			this.gbAsst.TabStop = false;
			// 
			// txtAsstNum
			// 
			resources.ApplyResources(this.txtAsstNum, "txtAsstNum");
			this.txtAsstNum.Name = "txtAsstNum";
			// 
			// lblAsstNum
			// 
			resources.ApplyResources(this.lblAsstNum, "lblAsstNum");
			this.lblAsstNum.Name = "lblAsstNum";
			// 
			// txtAsstName
			// 
			resources.ApplyResources(this.txtAsstName, "txtAsstName");
			this.txtAsstName.Name = "txtAsstName";
			// 
			// lblAsstName
			// 
			resources.ApplyResources(this.lblAsstName, "lblAsstName");
			this.lblAsstName.Name = "lblAsstName";
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnAdd);
			this.pnlButtons.Controls.Add(this.btnSave);
			resources.ApplyResources(this.pnlButtons, "pnlButtons");
			this.pnlButtons.Name = "pnlButtons";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnSave
			// 
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// gbAlt
			// 
			this.gbAlt.Controls.Add(this.lvAlt);
			this.gbAlt.Controls.Add(this.groupBox2);
			resources.ApplyResources(this.gbAlt, "gbAlt");
			this.gbAlt.Name = "gbAlt";
			this.gbAlt.TabStop = false;
			// 
			// lvAlt
			// 
			this.lvAlt.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chNum,
            this.chType});
			resources.ApplyResources(this.lvAlt, "lvAlt");
			this.lvAlt.GridLines = true;
			this.lvAlt.MultiSelect = false;
			this.lvAlt.Name = "lvAlt";
			this.lvAlt.UseCompatibleStateImageBehavior = false;
			this.lvAlt.View = System.Windows.Forms.View.Details;
			this.lvAlt.SelectedIndexChanged += new System.EventHandler(this.lvAlt_SelectedIndexChanged);
			// 
			// chNum
			// 
			resources.ApplyResources(this.chNum, "chNum");
			// 
			// chType
			// 
			resources.ApplyResources(this.chType, "chType");
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.btnAltEdit);
			this.groupBox2.Controls.Add(this.btnAltDel);
			this.groupBox2.Controls.Add(this.btnAltNew);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// btnAltEdit
			// 
			resources.ApplyResources(this.btnAltEdit, "btnAltEdit");
			this.btnAltEdit.Name = "btnAltEdit";
			this.btnAltEdit.Click += new System.EventHandler(this.btnAltEdit_Click);
			// 
			// btnAltDel
			// 
			resources.ApplyResources(this.btnAltDel, "btnAltDel");
			this.btnAltDel.Name = "btnAltDel";
			this.btnAltDel.Click += new System.EventHandler(this.btnAltDel_Click);
			// 
			// btnAltNew
			// 
			resources.ApplyResources(this.btnAltNew, "btnAltNew");
			this.btnAltNew.Name = "btnAltNew";
			this.btnAltNew.Click += new System.EventHandler(this.btnAltNew_Click);
			// 
			// gbVis
			// 
			this.gbVis.Controls.Add(this.chkHideBlf);
			this.gbVis.Controls.Add(this.chkHideDir);
			resources.ApplyResources(this.gbVis, "gbVis");
			this.gbVis.Name = "gbVis";
			this.gbVis.TabStop = false;
			// 
			// chkHideBlf
			// 
			resources.ApplyResources(this.chkHideBlf, "chkHideBlf");
			this.chkHideBlf.Name = "chkHideBlf";
			// 
			// chkHideDir
			// 
			resources.ApplyResources(this.chkHideDir, "chkHideDir");
			this.chkHideDir.Name = "chkHideDir";
			// 
			// gbNotes
			// 
			this.gbNotes.Controls.Add(this.txtNote);
			resources.ApplyResources(this.gbNotes, "gbNotes");
			this.gbNotes.Name = "gbNotes";
			this.gbNotes.TabStop = false;
			// 
			// txtNote
			// 
			resources.ApplyResources(this.txtNote, "txtNote");
			this.txtNote.Name = "txtNote";
			// 
			// tmrRefresh
			// 
			this.tmrRefresh.Enabled = true;
			this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
			// 
			// gbProfile
			// 
			this.gbProfile.Controls.Add(this.btnClear);
			this.gbProfile.Controls.Add(this.btnBrowse);
			this.gbProfile.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.gbProfile, "gbProfile");
			this.gbProfile.Name = "gbProfile";
			this.gbProfile.TabStop = false;
			// 
			// btnClear
			// 
			resources.ApplyResources(this.btnClear, "btnClear");
			this.btnClear.Name = "btnClear";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// frmDirMaint
			// 
            resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.gbProfile);
			this.Controls.Add(this.gbNotes);
			this.Controls.Add(this.gbVis);
			this.Controls.Add(this.gbAlt);
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.gbAsst);
			this.Controls.Add(this.gbSuper);
			this.Controls.Add(this.gbGeneral);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmDirMaint";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDirMaint_FormClosing);
			this.Load += new System.EventHandler(this.frmDirMaint_Load);
			this.gbGeneral.ResumeLayout(false);
			this.gbGeneral.PerformLayout();
			this.gbSuper.ResumeLayout(false);
			this.gbSuper.PerformLayout();
			this.gbAsst.ResumeLayout(false);
			this.gbAsst.PerformLayout();
			this.pnlButtons.ResumeLayout(false);
			this.gbAlt.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.gbVis.ResumeLayout(false);
			this.gbVis.PerformLayout();
			this.gbNotes.ResumeLayout(false);
			this.gbNotes.PerformLayout();
			this.gbProfile.ResumeLayout(false);
			this.gbProfile.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Swaps the positions and tab order of the first-name and last-name controls so that the
		/// last name comes first. A second call restores the original layout. btnAdd_Click compares
		/// the Top values to focus whichever box is now uppermost.
		/// </summary>
		public void LayoutJapan()
		{
			Point p = lblFirst.Location;
			lblFirst.Location = lblLast.Location;
			lblLast.Location = p;

			p = txtFirst.Location;
			txtFirst.Location = txtLast.Location;
			txtLast.Location = p;

			int i = txtFirst.TabIndex;
			txtFirst.TabIndex = txtLast.TabIndex;
			txtLast.TabIndex = i;
		}

		#region Public Properties

		public bool EntryAdded
		{
			get 
			{
				return m_entryAdded;
			}
		}

		public bool HasChanged
		{
			get
			{
				return m_changed;
			}
		}

		/// <summary>
		/// Returns the saved entry after Save. After Add it returns null, because m_entry is
		/// cleared for the next contact.
		/// </summary>
		public ContactItem AddedEntry
		{
			get
			{
				return m_entry;
			}
		}

		/// <summary>
		/// Save never copies this box into the entry; callers read the user's choice here instead.
		/// Checked means hide, the opposite of HasBlf.
		/// </summary>
		public bool HideBlf
		{
			get
			{
				return chkHideBlf.Checked;
			}
			set
			{
				chkHideBlf.Checked = value;
			}
		}

		#endregion

		// Name(first, last), number, department, title, location, email, 
		// asst(name, number), super(name, number)
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Any exception is logged and reported as a communication failure. The code after the
			// catch still closes the dialog unless Add was the sender.
			try
			{
				string text;

				// if not already in list - check for duplicate phone number
				text = txtPhone.Text.Trim();
				// The duplicate check runs only for a new contact with a phone number. Answering
				// Yes edits the existing entry with this form's values, and it is saved through
				// UpdateEntry because it is not a new entry.
				if (m_entry == null && m_contacts != null && text.Length > 0)
				{
					// search list (alias for sharedlist) for phone number in text
					ContactItem item = m_contacts.FindByPhone(text);
					if (item != null)
					{
						DialogResult dr;
						dr = MessageBox.Show(this, 
							Strings.Format(Strings.GetString("DuplicateContactPrompt"), text),
							Strings.GetString("DuplicateContact"),
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question);
						if (dr == DialogResult.Yes)
						{
							m_entry = item;
                            // Unhide it for backwards compatibility
                            m_entry.IsHidden = false;
						}
					}
				}

				// isNew selects AddEntry or UpdateEntry. An existing contact chosen through the
				// duplicate prompt is not new, so it is updated.
				bool isNew = false;
				if (m_entry == null)
				{
					FullName fname = new FullName(txtFirst.Text.Trim(), txtLast.Text.Trim());
					m_entry = new ContactItem(fname, text);
					m_entryAdded = true;
					isNew = true;
				}
				else
				{
					// For an existing entry, the number is overwritten with the trimmed phone
					// text.
					m_entry.Number = text;
					m_entry.Name.First = txtFirst.Text.Trim();
					m_entry.Name.Last = txtLast.Text.Trim();
				}

				// set email address
				text = txtEMail.Text.Trim();
				// Optional text fields left blank are stored as null rather than as an empty
				// string.
				if (text.Length == 0)
					text = null;
				m_entry.EMail = text;

				// build title field
				text = txtTitle.Text.Trim();
				if (text.Length == 0)
					text = null;
				m_entry.Title = text;

				// build location field
				text = txtLoc.Text;
				if (text.Length == 0)
					text = null;
				m_entry.Location = text;

				text = txtSupName.Text.Trim();
				if (text.Length == 0)
					text = null;
				m_entry.SupervisorName = text;
				text = txtSupNum.Text.Trim();
				if (text.Length == 0)
					text = null;
				m_entry.SupervisorNumber = text;

				// build assistant fields
				text = txtAsstName.Text.Trim();
				if (text.Length == 0)
					text = null;
				m_entry.AssistantName = text;
				text = txtAsstNum.Text.Trim();
				if (text.Length == 0)
					text = null;
				m_entry.AssistantNumber = text;

				// The entry's alternates are rebuilt from m_nums, so deletions made in this dialog
				// take effect only here.
				m_entry.AlternateNumbers.Clear();
				foreach(AlternateNumber an in m_nums)
				{
					m_entry.AlternateNumbers.Add(an);
				}

				// There are three cases. An index above 0 picks an existing organization name. An
				// index of -1 with typed text uses that text, and if m_orgs lacks it a new
				// Organization is added first; for example, typing "Sales" creates that
				// organization. Otherwise, for None or blank text, the department becomes an empty
				// string.
				if (cbDept.SelectedIndex > 0)
				{
					// build department field
					m_entry.Department = cbDept.SelectedItem.ToString();
				}
				else if (cbDept.SelectedIndex < 0 && cbDept.Text.Trim().Length > 0)
				{
					m_entry.Department = cbDept.Text.Trim();
					if (m_orgs.Find(m_entry.Department) == null)
					{
						// create new org
						TorvoTix.Directory.Organization org;
						org = new TorvoTix.Directory.Organization();
						org.Name = m_entry.Department;
						m_dir.AddOrganization(org);
					}
				}
				else
				{
					m_entry.Department = string.Empty;
				}

				text = txtNote.Text.Trim();
				// Notes are stored trimmed, and as an empty string when blank, not as null.
				m_entry.Notes = text;
				m_entry.IsHidden = chkHideDir.Checked;

				// Set before the directory call, so HasChanged is true even if AddEntry or
				// UpdateEntry throws.
				m_changed = true;

				if (isNew)
				{
					// new entry - add to directory
					m_dir.AddEntry(m_entry);
				}
				else
				{
					// existing entry - update directory
					m_dir.UpdateEntry(m_entry);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("frmDirMaint Save Error: " + ex.Message);
				LogUtil.Log(ex.StackTrace);

				MessageBox.Show(this, 
					Strings.GetString("CtiClient_MsgBox2"), 
					Strings.GetString("Comm_Failure"),
					MessageBoxButtons.OK, 
					MessageBoxIcon.Exclamation);
			}
			// dismiss the dialog
			if (!sender.Equals(btnAdd))
			{
				// Save carries DialogResult OK, so frmDirMaint_FormClosing sees OK and writes any
				// pending photo change.
				Close();
				Dispose();
			}
		}

		/// <summary>
		/// Runs Save with btnAdd as sender, so the dialog stays open. Then it clears the text
		/// fields and alternates, and sets m_entry to null so the next save creates another
		/// contact.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			btnSave_Click(sender, e);

			// m_entry is non-null here when Save created a contact or took over a duplicate.
			if (m_entry != null)
			{
				m_entryAdded = true;
				m_changed = true;
			}

			m_entry = null;

			txtFirst.Text = "";
			txtLast.Text = "";
			txtPhone.Text = "";
			txtTitle.Text = "";
			txtLoc.Text = "";
			txtEMail.Text = "";
			txtAsstName.Text = "";
			txtAsstNum.Text = "";
			txtSupName.Text = "";
			txtSupNum.Text = "";
			txtNote.Text = "";

			m_nums = new AlternateList();
			lvAlt.Items.Clear();

		
			// Focuses whichever name box sits higher, which stays correct after LayoutJapan.
			if (txtLast.Top < txtFirst.Top)
				txtLast.Focus();
			else
				txtFirst.Focus();
		}

		/// <summary>
		/// Closes without DialogResult OK, so FormClosing skips all photo writes.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
			Dispose();
		}

		// Add alternate number to member array
		private void btnAltNew_Click(object sender, System.EventArgs e)
		{
			// The types come from the directory. Only a non-empty number is kept, and it is
			// appended to both m_nums and lvAlt so their indices stay aligned.
			frmNewAlt fnew = new frmNewAlt();
			fnew.SetupTypes(m_dir);
			DialogResult r = fnew.ShowDialog(this);
			
			if (r == DialogResult.OK)
			{
				if (fnew.AlternateNumber != null && fnew.AlternateNumber.Length > 0)
				{
					AlternateNumber alt = 
						new AlternateNumber(fnew.AlternateType, fnew.AlternateNumber);
					m_nums.Add(alt);

					ListViewItem lvi = lvAlt.Items.Add(alt.Number);
					lvi.SubItems.Add(alt.Type);
				}
			}
		}

		// delete selected alternate number
		private void btnAltDel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Acts only on a single selection, whose index addresses both m_nums and lvAlt.
				if (lvAlt.SelectedIndices.Count == 1)
				{
					int si = lvAlt.SelectedIndices[0];
					AlternateNumber an = (AlternateNumber)m_nums[si];

					if (an != null)
					{
						string msg = Strings.Format(Strings.GetString("Dir_MsgBox3"), an.Number);
						DialogResult dr = MessageBox.Show(this, msg, 
							Strings.GetString("DeleteAlternate"), MessageBoxButtons.YesNo);
						if (dr == DialogResult.Yes)
						{
							m_nums.Remove(an);
							lvAlt.Items.RemoveAt(si);
							m_changed = true;
						}
					}
				}
			}
			catch	{}
		}

        /// <summary>
        /// Runs only when a client is set, profile images are allowed and a PhotoMgr exists. It
        /// moves the profile group under the general group and the supervisor group under the
        /// profile group, and puts the assistant group beside the supervisor group. An existing
        /// entry's photo is looked up by its number. When the entry has no photo, or when decoding
        /// yields null, the NoPhoto48 placeholder is shown and Clear is disabled. Errors are only
        /// logged.
        /// </summary>
        private void frmDirMaint_Load(object sender, System.EventArgs e)
        {
            try
            {
                if (m_client != null)
                {
                    if (m_client.AllowProfileImages && m_client.PhotoMgr != null)
                    {
                        gbProfile.Visible = true;
                        gbProfile.Left = gbGeneral.Left;
                        gbProfile.Top = gbGeneral.Bottom + 6;
                        gbSuper.Top = gbProfile.Bottom + 6;
                        gbNotes.Height = gbProfile.Height;
                        gbAsst.Left = gbNotes.Left;
                        gbAsst.Top = gbSuper.Top;
                        gbAsst.Height = gbSuper.Height;

                        openFileDialog1.InitialDirectory =
                            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CALTETIX-i");
                        openFileDialog1.Filter = Strings.GetString("PROFILE_PHOTO_FILES");
                        openFileDialog1.FilterIndex = 0;


                        if (m_entry != null && m_client.PhotoMgr != null)
                        {
                            Image i;
                            if (m_client.PhotoMgr.HasPhoto(m_entry.Number))
                            {
                                byte[] buffer = m_client.PhotoMgr.GetPhotoData(m_entry.Number);
                                MemoryStream ms = new MemoryStream(buffer);
                                i = Image.FromStream(ms);
                                if (i != null)
                                    btnClear.Enabled = true;
                                else
                                {
                                    i = CtiClientCommon.Properties.Resources.NoPhoto48;
                                    btnClear.Enabled = false;
                                }
                            }
                            else
                            {
                                i = CtiClientCommon.Properties.Resources.NoPhoto48;
                                btnClear.Enabled = false;
                            }
                            pictureBox1.Image = i;
                        }
                    }

                    _profileImageChanged = false;
                }
            }
            catch (Exception x)
            {
                LogUtil.Log("frmDirMaint_Load: " + x.Message);
            }
        }

		// Override the combo box selection to set the value to the actual text
		private void cbDept_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Choosing "None" at index 0 resets the selection to -1, so Save stores no department
			// unless text is typed.
			if (cbDept.SelectedIndex == 0)
				cbDept.SelectedIndex = -1;
		}

		// Process Windows message queue on each timer tick
		private void tmrRefresh_Tick(object sender, System.EventArgs e)
		{
			// Pumps pending messages on each tick; the designer enables the timer with no interval
			// set.
			Application.DoEvents();
		}

		/// <summary>
		/// Edits the selected alternate in place. If the edit dialog returns an empty number, the
		/// alternate is removed from both m_nums and lvAlt.
		/// </summary>
		private void btnAltEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (lvAlt.SelectedIndices.Count == 1)
				{
					int si = lvAlt.SelectedIndices[0];
					AlternateNumber an = (AlternateNumber)m_nums[si];

					if (an != null)
					{
						frmNewAlt fnew = new frmNewAlt();
						fnew.SetupTypes(m_dir);
						fnew.SetupAlternate(an);
						DialogResult dr = fnew.ShowDialog(this);
						if (dr == DialogResult.OK)
						{
							if (fnew.AlternateNumber != null && fnew.AlternateNumber.Length > 0)
							{
								// Updates the object held in m_nums, then mirrors the new values
								// into both columns of the same row.
								an.Type = fnew.AlternateType;
								an.Number = fnew.AlternateNumber;

								lvAlt.Items[si].SubItems[0].Text = an.Number;
								lvAlt.Items[si].SubItems[1].Text = an.Type;

								m_changed = true;
							}
							else
							{
								m_nums.Remove(an);
								lvAlt.Items.RemoveAt(si);
								m_changed = true;
							}							
						}
					}
				}
			}
			catch	{}
		}

		private void lvAlt_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Also requires Save to be enabled, so a read-only dialog never enables edit or
			// delete.
			if (lvAlt.SelectedIndices.Count == 1 && btnSave.Enabled)
			{
				btnAltEdit.Enabled = true;
				btnAltDel.Enabled = true;
			}
			else
			{
				btnAltEdit.Enabled = false;
				btnAltDel.Enabled = false;
			}
		}

        /// <summary>
        /// Loads the chosen file and center-crops it to a square of side min(width, height). For
        /// example, a 640x480 image gives x = (640-480)/2 = 80, y = 0 and side 480. A 300x500 image
        /// gives y = 100 and side 300. The crop is stored only when the form closes with OK.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        Image img = Image.FromFile(openFileDialog1.FileName);
                        if (img != null)
                        {
                            Bitmap bmp = new Bitmap(img);
                            int x = 0;
                            int y = 0;
                            int side = bmp.Height;
                            if (bmp.Width > bmp.Height)
                            {
                                x = (bmp.Width - bmp.Height) / 2;
                            }
                            else if (bmp.Height > bmp.Width)
                            {
                                y = (bmp.Height - bmp.Width) / 2;
                                side = bmp.Width;
                            }

                            Rectangle cropped = new Rectangle(new Point(x, y), new Size(side, side));
                            Bitmap cropBmp = bmp.Clone(cropped, bmp.PixelFormat);
                            pictureBox1.Image = cropBmp;
                            imageChanged = true;
                            imageClearPending = false;
                            btnClear.Enabled = true;

                            // Flags the change for callers only when the contact is the client's
                            // own extension.
                            if (m_entry != null && m_entry.Number == m_client.CurrentExtension)
                            {
                                _profileImageChanged = true;
                            }
                        }

                        openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
                    }
                    catch (Exception x)
                    {
                        // Image loading errors are shown to the user; the outer catch only logs
                        // failures from the dialog itself.
                        MessageBox.Show(x.Message);
                    }

                }
            }
            catch (Exception x)
            {
                LogUtil.Log("btnBrowse_Click: " + x.Message);
            }
        }

        /// <summary>
        /// Shows the placeholder, marks the stored photo for removal and cancels any pending new
        /// image; nothing is deleted until the form closes with OK.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                pictureBox1.Image = CtiClientCommon.Properties.Resources.NoPhoto48;
                imageClearPending = true;
                imageChanged = false;
                btnClear.Enabled = false;

                if (m_entry.Number == m_client.CurrentExtension)
                {
                    _profileImageChanged = true;
                }
            }
            catch (Exception x)
            {
                LogUtil.Log("btnClear_Click: " + x.Message);
            }
        }

        /// <summary>
        /// Acts only when DialogResult is OK, as set by Save. A pending new image takes precedence
        /// over a pending clear. Both actions use the entry's number as the PhotoMgr key, and
        /// errors are logged.
        /// </summary>
        private void frmDirMaint_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (DialogResult == DialogResult.OK)
                {
                    if (imageChanged)
                    {
                        // The square crop is scaled to 48x48 with high-quality settings; a 480x480
                        // crop is reduced by a factor of ten. The result is stored as PNG bytes.
                        Bitmap bmpOut = new Bitmap(48, 48);
                        Graphics g = Graphics.FromImage(bmpOut);
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.DrawImage(pictureBox1.Image, new Rectangle(0, 0, 48, 48));
                        MemoryStream ms = new MemoryStream();
                        bmpOut.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        ms.Flush();
                        // Whether the save succeeds or fails, the outcome is only logged, and
                        // imageChanged is cleared either way.
                        if (m_client.PhotoMgr.SavePhotoData(m_entry.Number, ms.GetBuffer()))
                        {
                            LogUtil.Log("Saved photo for " + m_entry.Number);
                        }
                        else
                        {
                            LogUtil.Log("Unable to save photo for " + m_entry.Number);
                        }
                        imageChanged = false;
                    }
                    else if (imageClearPending)
                    {
                        m_client.PhotoMgr.RemovePhoto(m_entry.Number);
                        imageClearPending = false;
                    }
                }
            }
            catch (Exception x)
            {
                LogUtil.Log("frmDirMaint_FormClosing: " + x.Message);
            }
        }
	}
}
