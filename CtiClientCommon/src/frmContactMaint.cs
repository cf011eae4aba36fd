/*
 * A dialog for adding one contact to a ContactDirectory or editing one in it. The constructor
 * fills the fields from the given entry, or leaves them blank in add mode. It also copies the
 * entry's alternate numbers into the local list m_nums, which lvAlt shows row for row. The New,
 * Edit and Delete handlers change only m_nums and lvAlt, always together. Of the shown handlers,
 * only btnOK_Click writes to the entry and the directory: it copies every field and m_nums into
 * the entry, may add a new organization, then calls AddEntry or UpdateEntry. After the form
 * closes, the caller reads EntryAdded, HasChanged and AddedEntry to learn the outcome.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoTix.Directory;
using Constants;
using TorvoTix.UdpEvent;

namespace CtiClientCommon
{
	/// <summary>
	/// Summary description for frmContactMaint.
	/// </summary>
	public class frmContactMaint : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set once in the constructor. It supplies the organization list, is handed to the
        /// alternate-number sub-dialog, and receives the entry and any new organization on OK.
        /// </summary>
        protected ContactDirectory m_dir;
        /// <summary>
        /// In edit mode this is the caller's own object, and OK changes it in place. In add mode it
        /// stays null until OK builds it, and it is set back to null if that save fails.
        /// </summary>
        protected ContactItem m_entry;
        /// <summary>
        /// Working copy of the alternate numbers. Index i here is row i in lvAlt, and the entry
        /// receives this list only on OK.
        /// </summary>
        protected AlternateList m_nums;
        /// <summary>
        /// The organizations read at construction. OK searches it by name to decide whether a typed
        /// company must be added to the directory.
        /// </summary>
        protected OrgList m_orgs;
        /// <summary>
        /// Set only in the add branch of OK, and cleared again in its catch.
        /// </summary>
        protected bool m_entryAdded;
        /// <summary>
        /// Set by a successful OK and by any alternate-number edit or delete. Adding a number does
        /// not set it.
        /// </summary>
        protected bool m_changed;

        private System.Windows.Forms.GroupBox gbGeneral;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox txtEMail;
        private System.Windows.Forms.Label lblEMail;
        private System.Windows.Forms.TextBox txtPhone;
        private System.Windows.Forms.Label lblPhone;
        private System.Windows.Forms.TextBox txtLast;
        private System.Windows.Forms.Label lblLast;
        private System.Windows.Forms.TextBox txtFirst;
        private System.Windows.Forms.Label lblFirst;
        private System.Windows.Forms.GroupBox gbAlt;
        private System.Windows.Forms.Button btnAltDel;
        private System.Windows.Forms.Button btnAltNew;
        private System.Windows.Forms.ListView lvAlt;
        private System.Windows.Forms.ColumnHeader chNum;
        private System.Windows.Forms.ColumnHeader chType;
        private System.Windows.Forms.GroupBox gbNotes;
        private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.GroupBox gbCompany;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.Label lblAddr;
        private System.Windows.Forms.Label lblCity;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Label lblZip;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtAddr;
        private System.Windows.Forms.TextBox txtCity;
        private System.Windows.Forms.TextBox txtState;
        private System.Windows.Forms.TextBox txtZip;
        private System.Windows.Forms.TextBox txtCountry;
		/// <summary>
		/// Item 0 is the "&lt;None&gt;" text and items 1 onward are organization names in m_orgs
		/// order. An index above 0 therefore always names an organization that already exists.
		/// </summary>
		private System.Windows.Forms.ComboBox cbCompany;
        /// <summary>
        /// The designer enables it, and its tick only pumps the message queue.
        /// </summary>
        private System.Windows.Forms.Timer tmrRefresh;
        private System.Windows.Forms.Button btnAltEdit;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Passing a null entry opens the form in add mode; otherwise the given entry is shown and
		/// edited in place. The dir argument must not be null, because its Identifier is read at
		/// once. When allowSave is false every field is read-only and OK, New and Delete are
		/// disabled.
		/// </summary>
		public frmContactMaint(ContactDirectory dir,ContactItem entry, bool allowSave)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            m_dir = dir;
            // This reads dir before any other use, so a null directory fails here, before any
            // field is filled.
            System.Console.WriteLine("Loading " + m_dir.Identifier);
            m_entry = entry;
            m_entryAdded = false;
            m_changed = false;

            // Clearing first guarantees that "<None>" lands at index 0, which
            // comboBox1_SelectedIndexChanged and OK both depend on.
            cbCompany.Items.Clear();
            m_orgs = dir.GetOrganizations();

            // put everything in.
            cbCompany.Items.Add("<None>");
            foreach(Organization o in m_orgs)
            {
                cbCompany.Items.Add(o.Name);
            }

            // Each field is copied only when its value is not null, so a null value leaves that
            // box with its designer text.
            if (entry != null)
            {
                FullName fn = m_entry.Name;
                if (fn.First != null)
                    txtFirst.Text = fn.First;
                // Read-only is set whether or not text was copied, so an empty field is locked too
                // when saving is not allowed.
                txtFirst.ReadOnly = !allowSave;

                if (fn.Last != null)
                    txtLast.Text = fn.Last;
                txtLast.ReadOnly = !allowSave;

                if (m_entry.Number != null)
                    txtPhone.Text = m_entry.Number;
                txtPhone.ReadOnly = !allowSave;

                if (m_entry.Title != null)
                    txtTitle.Text = m_entry.Title;
                txtTitle.ReadOnly = !allowSave;

                if (m_entry.EMail != null)
                    txtEMail.Text = m_entry.EMail;
                txtEMail.ReadOnly = !allowSave;
           
                if (m_entry.Company != null)
                {
                    // find the company
                    for (int ii = 0; ii < cbCompany.Items.Count; ii++)
                    {
                        // This is an exact, case-sensitive match on the displayed name. If nothing
                        // matches, the stored name is placed in the text so saving keeps it.
                        if (m_entry.Company.Equals(cbCompany.Items[ii].ToString()))
                        {
                            // Setting the index raises comboBox1_SelectedIndexChanged. For any
                            // match above 0 that handler does nothing.
                            cbCompany.SelectedIndex = ii;
                            break;
                        }
                    }
                    if (cbCompany.SelectedIndex < 0)
                        cbCompany.Text = m_entry.Company;
                }

                // A ComboBox has no ReadOnly, so the whole control is disabled instead.
                cbCompany.Enabled = allowSave;

                if (m_entry.StreetAddress != null)
                    txtAddr.Text = m_entry.StreetAddress;

                txtAddr.ReadOnly = !allowSave;

                if (m_entry.City != null)
                    txtCity.Text = m_entry.City;
                txtCity.ReadOnly = !allowSave;

                if (m_entry.PostalCode != null)
                    txtZip.Text = m_entry.PostalCode;
                txtZip.ReadOnly = !allowSave;

                if (m_entry.StateProvince != null)
                    txtState.Text = m_entry.StateProvince;
                txtState.ReadOnly = !allowSave;

                if (m_entry.Country != null)
                    txtCountry.Text = m_entry.Country;
                txtCountry.ReadOnly = !allowSave;

                if (m_entry.Notes != null)
                    txtNote.Text = m_entry.Notes;
                txtNote.ReadOnly = !allowSave;

                // copy alt numbers.
                m_nums = new AlternateList();
                // Rows are added in the same order as m_nums. The edit and delete handlers use a
                // row index directly as an m_nums index, so the two lists must stay aligned.
                for (int ii = 0; ii < m_entry.AlternateNumbers.Count; ii++)
                {
                    // A new AlternateNumber is built for each one, so edits in this form change
                    // the copies, not the entry's own list, until OK replaces that list.
                    AlternateNumber alt = m_entry.AlternateNumbers[ii];

                    // add it to the local copy.
                    m_nums.Add(new AlternateNumber(alt.Type, alt.Number));

                    // display it.
                    ListViewItem lli = lvAlt.Items.Add(alt.Number);
                    // The row's own text is the number and its one subitem is the type.
                    // btnAltEdit_Click relies on this column order.
                    lli.SubItems.Add(alt.Type);
                }
            }
            else
            {
                // In add mode no field is set read-only. Only the buttons below react to
                // allowSave.
                m_nums = new AlternateList();
            }

            if (allowSave == false)
            {
                btnOK.Enabled = false;
                btnAltNew.Enabled = false;
                btnAltDel.Enabled = false;
            }
            // Edit and Delete always start disabled. lvAlt_SelectedIndexChanged enables them only
            // when exactly one row is selected and OK is enabled.
            btnAltDel.Enabled = false;
            // Edit is never disabled by the read-only branch above, so it relies on this line to
            // start off.
            btnAltEdit.Enabled = false;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmContactMaint));
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtEMail = new System.Windows.Forms.TextBox();
            this.lblEMail = new System.Windows.Forms.Label();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.lblPhone = new System.Windows.Forms.Label();
            this.txtLast = new System.Windows.Forms.TextBox();
            this.lblLast = new System.Windows.Forms.Label();
            this.txtFirst = new System.Windows.Forms.TextBox();
            this.lblFirst = new System.Windows.Forms.Label();
            this.gbAlt = new System.Windows.Forms.GroupBox();
            this.lvAlt = new System.Windows.Forms.ListView();
            this.chNum = new System.Windows.Forms.ColumnHeader();
            this.chType = new System.Windows.Forms.ColumnHeader();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnAltEdit = new System.Windows.Forms.Button();
            this.btnAltDel = new System.Windows.Forms.Button();
            this.btnAltNew = new System.Windows.Forms.Button();
            this.gbNotes = new System.Windows.Forms.GroupBox();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.gbCompany = new System.Windows.Forms.GroupBox();
            this.txtCountry = new System.Windows.Forms.TextBox();
            this.txtZip = new System.Windows.Forms.TextBox();
            this.txtState = new System.Windows.Forms.TextBox();
            this.txtCity = new System.Windows.Forms.TextBox();
            this.txtAddr = new System.Windows.Forms.TextBox();
            this.lblCountry = new System.Windows.Forms.Label();
            this.lblZip = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.lblCity = new System.Windows.Forms.Label();
            this.lblAddr = new System.Windows.Forms.Label();
            this.cbCompany = new System.Windows.Forms.ComboBox();
            this.lblCompany = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.gbGeneral.SuspendLayout();
            this.gbAlt.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbNotes.SuspendLayout();
            this.gbCompany.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbGeneral
            // 
            this.gbGeneral.Controls.Add(this.txtTitle);
            this.gbGeneral.Controls.Add(this.lblTitle);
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
            this.txtPhone.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPhone_KeyPress);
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
            // gbCompany
            // 
            this.gbCompany.Controls.Add(this.txtCountry);
            this.gbCompany.Controls.Add(this.txtZip);
            this.gbCompany.Controls.Add(this.txtState);
            this.gbCompany.Controls.Add(this.txtCity);
            this.gbCompany.Controls.Add(this.txtAddr);
            this.gbCompany.Controls.Add(this.lblCountry);
            this.gbCompany.Controls.Add(this.lblZip);
            this.gbCompany.Controls.Add(this.lblState);
            this.gbCompany.Controls.Add(this.lblCity);
            this.gbCompany.Controls.Add(this.lblAddr);
            this.gbCompany.Controls.Add(this.cbCompany);
            this.gbCompany.Controls.Add(this.lblCompany);
            resources.ApplyResources(this.gbCompany, "gbCompany");
            this.gbCompany.Name = "gbCompany";
            this.gbCompany.TabStop = false;
            // 
            // txtCountry
            // 
            resources.ApplyResources(this.txtCountry, "txtCountry");
            this.txtCountry.Name = "txtCountry";
            // 
            // txtZip
            // 
            resources.ApplyResources(this.txtZip, "txtZip");
            this.txtZip.Name = "txtZip";
            // 
            // txtState
            // 
            resources.ApplyResources(this.txtState, "txtState");
            this.txtState.Name = "txtState";
            // 
            // txtCity
            // 
            resources.ApplyResources(this.txtCity, "txtCity");
            this.txtCity.Name = "txtCity";
            // 
            // txtAddr
            // 
            resources.ApplyResources(this.txtAddr, "txtAddr");
            this.txtAddr.Name = "txtAddr";
            // 
            // lblCountry
            // 
            resources.ApplyResources(this.lblCountry, "lblCountry");
            this.lblCountry.Name = "lblCountry";
            // 
            // lblZip
            // 
            resources.ApplyResources(this.lblZip, "lblZip");
            this.lblZip.Name = "lblZip";
            // 
            // lblState
            // 
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            // 
            // lblCity
            // 
            resources.ApplyResources(this.lblCity, "lblCity");
            this.lblCity.Name = "lblCity";
            // 
            // lblAddr
            // 
            resources.ApplyResources(this.lblAddr, "lblAddr");
            this.lblAddr.Name = "lblAddr";
            // 
            // cbCompany
            // 
            resources.ApplyResources(this.cbCompany, "cbCompany");
            this.cbCompany.Name = "cbCompany";
            this.cbCompany.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // lblCompany
            // 
            resources.ApplyResources(this.lblCompany, "lblCompany");
            this.lblCompany.Name = "lblCompany";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Enabled = true;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // frmContactMaint
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbCompany);
            this.Controls.Add(this.gbNotes);
            this.Controls.Add(this.gbAlt);
            this.Controls.Add(this.gbGeneral);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmContactMaint";
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            this.gbAlt.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.gbNotes.ResumeLayout(false);
            this.gbNotes.PerformLayout();
            this.gbCompany.ResumeLayout(false);
            this.gbCompany.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

        /// <summary>
        /// Moves the first and last name fields, address and postal code, and city and state into
        /// each other's places, tab order included. Each step is a plain swap, so a second call
        /// restores the designer layout.
        /// </summary>
        public void LayoutJapan()
        {
            Point tempPoint = this.lblFirst.Location;
            this.lblFirst.Location = this.lblLast.Location;
            this.lblLast.Location = tempPoint;

            tempPoint = this.txtFirst.Location;
            this.txtFirst.Location = this.txtLast.Location;
            this.txtLast.Location = tempPoint;

            // Tab indexes are swapped only for the text boxes, so Tab follows the new visual
            // order. The labels keep theirs.
            int tempTabIndex = this.txtFirst.TabIndex;
            this.txtFirst.TabIndex = this.txtLast.TabIndex;
            this.txtLast.TabIndex = tempTabIndex;

            tempPoint = this.lblAddr.Location;
            this.lblAddr.Location = this.lblZip.Location;
            this.lblZip.Location = tempPoint;

            // Location and tab index are saved together before either is overwritten, because both
            // values of txtAddr are needed after the overwrite.
            tempPoint = this.txtAddr.Location;
            tempTabIndex = this.txtAddr.TabIndex;
            this.txtAddr.Location = this.txtZip.Location;
            this.txtAddr.TabIndex = this.txtZip.TabIndex;
            this.txtZip.Location = tempPoint;
            this.txtZip.TabIndex = tempTabIndex;

            tempPoint = this.lblCity.Location;
            this.lblCity.Location = this.lblState.Location;
            this.lblState.Location = tempPoint;

            tempPoint = this.txtCity.Location;
            tempTabIndex = this.txtCity.TabIndex;
            this.txtCity.Location = this.txtState.Location;
            this.txtCity.TabIndex = this.txtState.TabIndex;
            this.txtState.Location = tempPoint;
            this.txtState.TabIndex = tempTabIndex;
        }

        //-- Public Properties ------------------------------ 
        public bool EntryAdded
        {
            // True only after OK has created and added a new entry.
            get
            {
                return m_entryAdded;
            }
        }

        public bool HasChanged
        {
            // Set by OK and by any alternate-number edit or delete. It stays true even if the
            // dialog is later cancelled.
            get
            {
                return m_changed;
            }
        }

        public ContactItem AddedEntry
        {
            // In edit mode this is the entry passed to the constructor. In add mode it is null
            // until OK creates the entry.
            get
            {
                return m_entry;
            }
        }

        //-- Event Handlers --------------------------------------------------- 

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Any exception from building the entry or from the directory calls below goes to the
            // catch, which still lets the form close.
            try
            {
                // A null entry means the form was opened to add a new contact.
                if (m_entry == null)
                {
                    // create and add the entry
                    FullName fn = new FullName(txtFirst.Text, txtLast.Text);
                    // The entry starts from name and phone only. The remaining fields are filled
                    // in below for both modes.
                    m_entry = new ContactItem(fn, txtPhone.Text);
                    m_entryAdded = true;
                }
                else
                {
                    // Phone and names are stored as typed, while the fields below are trimmed
                    // first.
                    m_entry.Number = txtPhone.Text;
                    m_entry.Name.First = txtFirst.Text;
                    m_entry.Name.Last = txtLast.Text;
                }

                string tmp;

                tmp = txtEMail.Text.Trim();
                m_entry.EMail = tmp;

                tmp = txtTitle.Text.Trim();
                m_entry.Title = tmp;

                // add the company, if necessary.
                if (cbCompany.SelectedIndex > 0)
                {
                    // Index 0 cannot remain selected because the change handler resets it to -1. A
                    // "<None>" choice therefore falls through to the empty-company branch.
                    m_entry.Company = cbCompany.SelectedItem.ToString();
                }
                else if ((cbCompany.SelectedIndex < 0) && (cbCompany.Text.Trim().Length > 0))
                {
                    // Index -1 with text means the user typed a name, or the constructor placed an
                    // unmatched stored name in the text.
                    m_entry.Company = cbCompany.Text.Trim();

                    // see if this is a new company - if so, add it.
                    if (m_orgs.Find(m_entry.Company) == null)
                    {
                        // Only the name is set. The organization is added before the entry is
                        // saved, so a later failure in the save leaves it in the directory.
                        Organization org = new Organization();
                        org.Name = m_entry.Company;
                        m_dir.AddOrganization(org);
                    }
                }
                else
                {
                    // Company becomes an empty string, never null.
                    m_entry.Company = string.Empty;
                }

                tmp = txtNote.Text.Trim();
                m_entry.Notes = tmp;

                m_entry.StreetAddress = txtAddr.Text.Trim();
                m_entry.City = txtCity.Text.Trim();
                m_entry.PostalCode = txtZip.Text.Trim();
                m_entry.StateProvince = txtState.Text.Trim();
                m_entry.Country = txtCountry.Text.Trim();

                // add alternate numbers, if any.
                m_entry.AlternateNumbers.Clear();
                // The AlternateNumber objects themselves are added, so the entry and m_nums share
                // them after OK.
                foreach(AlternateNumber alt in m_nums)
                {
                    m_entry.AlternateNumbers.Add(alt);
                }

                // This tests m_entryAdded rather than m_entry, because m_entry is no longer null
                // at this point.
                if (!m_entryAdded)
                {
                    // In edit mode the caller's object already holds the new values before this
                    // call, whether or not the call succeeds.
                    m_dir.UpdateEntry(m_entry);
                }
                else
                {
                    // In add mode the entry is new, so the directory adds it instead of updating
                    // it.
                    m_dir.AddEntry(m_entry);
                }

                // Set after the directory call, so it is only set once the save has succeeded.
                m_changed = true;
            }
            catch (Exception ex)
            {
                // A failed save is logged and shown as a warning, but the form still closes below.
                // The caller sees Cancel in that case.
                this.DialogResult = DialogResult.Cancel;
                // Only a newly created entry is discarded, so AddedEntry returns null and
                // EntryAdded false. In edit mode the in-place changes stay on the caller's object.
                if (m_entryAdded)
                {
                    m_entryAdded = false;
                    m_entry = null;
                }
                // Both the message and the stack trace go to the log before the user sees a
                // generic warning.
                LogUtil.Log("frmContactMaint Save Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
                MessageBox.Show(this, 
                    Strings.GetString("CtiClient_MsgBox2"), 
                    Strings.GetString("Comm_Failure"), 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning);
            }

            // The properties the caller reads afterwards only return fields, so they still give
            // their values after Dispose.
            Close();
            Dispose();
        }

        /// <summary>
        /// The designer gives this button DialogResult Cancel, so the modal result is Cancel
        /// whatever was changed.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
            Dispose();
        }

        private void btnAltNew_Click(object sender, System.EventArgs e)
        {
            // A new sub-dialog is created for each click and is not disposed here.
            frmNewAlt fm = new frmNewAlt();

            fm.SetupTypes(m_dir);
            DialogResult res = fm.ShowDialog(this);
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                if (fm.AlternateNumber != null)
                {
                    // A null or empty number from the sub-dialog adds nothing.
                    if (fm.AlternateNumber.Length > 0)
                    {
                        AlternateNumber alt = new AlternateNumber(fm.AlternateType, fm.AlternateNumber);

                        // Appending to both lists at their ends keeps row index and list index
                        // equal.
                        m_nums.Add(alt);

                        // add to the listctrl.
                        ListViewItem lli = lvAlt.Items.Add(alt.Number);
                        lli.SubItems.Add(alt.Type);
                    }
                }
            }
        }

        private void btnAltDel_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The index is valid for m_nums only while rows and list entries stay in matching
                // order. Any exception here, such as an out-of-range index, is swallowed by the
                // catch below.
                if (lvAlt.SelectedIndices.Count == 1) // we'll assume they're single select.
                {
                    int idx = lvAlt.SelectedIndices[0];
                    // Row idx selects the same number in m_nums only because both lists are kept
                    // in matching order.
                    AlternateNumber alt = (AlternateNumber)m_nums[idx];
                    if (alt != null)
                    {
                        // The confirmation text comes from a localized format string, with the
                        // number filled in.
                        string msg = Strings.Format(Strings.GetString("Dir_MsgBox3"), alt.Number);
                        DialogResult res = MessageBox.Show(this, msg,
                            Strings.GetString("DeleteAlternate"), 
                            MessageBoxButtons.YesNo);
                        if (res == System.Windows.Forms.DialogResult.Yes)
                        {
                            // remove it after all.
                            m_nums.Remove(alt);
                            // Removing at the same index from both lists keeps them aligned for
                            // later edits.
                            lvAlt.Items.RemoveAt(idx);
                            m_changed = true;
                        }
                    }
                }
            }
            catch
            {
                // ignore.
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Choosing "<None>" clears the selection. That raises this event again with index -1,
            // which does nothing, so there is no loop. An empty selection with empty text saves an
            // empty company.
            if (cbCompany.SelectedIndex == 0)
            {
                // Example: picking "<None>" sets index 0, and this line sets it to -1. On OK,
                // index -1 with empty text then stores an empty company.
                cbCompany.SelectedIndex = -1;
                // we have chosen the <None>.
            }
        }

        /// <summary>
        /// No Interval is set in the designer code, so the Timer default of 100 milliseconds
        /// applies.
        /// </summary>
        private void tmrRefresh_Tick(object sender, System.EventArgs e)
        {
            // The timer is enabled by the designer code, so this runs from construction until the
            // form is disposed.
            Application.DoEvents();
        }

        private void btnAltEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (lvAlt.SelectedIndices.Count == 1) // we'll assume they're single select.
                {
                    int idx = lvAlt.SelectedIndices[0];
                    AlternateNumber alt = (AlternateNumber)m_nums[idx];
                    if (alt != null)
                    {
                        frmNewAlt fm = new frmNewAlt();
                        // The same type list as for a new number is loaded first, and the
                        // sub-dialog is then filled from the selected number.
                        fm.SetupTypes(m_dir);
                        fm.SetupAlternate(alt);
                        DialogResult res = fm.ShowDialog(this);
                        if (res == DialogResult.OK)
                        {
                            if (fm.AlternateNumber != null)
                            {
                                if (fm.AlternateNumber.Length > 0)
                                {
                                    // The AlternateNumber object is changed in place, so the
                                    // matching m_nums entry reflects the edit without being
                                    // replaced.
                                    alt.Type = fm.AlternateType;
                                    // Type and number are both updated on the shared object before
                                    // the row text is refreshed from it.
                                    alt.Number = fm.AlternateNumber;
                                    // SubItems[0] holds the item's own text (the number) and
                                    // SubItems[1] holds the type, as added in the constructor and
                                    // btnAltNew_Click.
                                    lvAlt.Items[idx].SubItems[0].Text = alt.Number;
                                    lvAlt.Items[idx].SubItems[1].Text = alt.Type;
                                    m_changed = true;
                                }
                                else
                                {
                                    // remove it after all.
                                    m_nums.Remove(alt);
                                    // Accepting the dialog with an empty number deletes the row
                                    // instead of saving an empty one.
                                    lvAlt.Items.RemoveAt(idx);
                                    m_changed = true;
                                }
                            }
                            else
                            {
                                // remove it after all.
                                m_nums.Remove(alt);
                                // A null number from the sub-dialog is handled the same way as an
                                // empty one.
                                lvAlt.Items.RemoveAt(idx);
                                m_changed = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignore.
            }
        }

        private void lvAlt_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tying this to btnOK.Enabled keeps Edit and Delete off in read-only mode.
            if ((lvAlt.SelectedIndices.Count == 1) && btnOK.Enabled)
            {
                // Because OK is disabled in read-only mode, this branch only runs when saving is
                // allowed.
                btnAltEdit.Enabled = true;
                btnAltDel.Enabled = true;
            }
            else
            {
                btnAltEdit.Enabled = false;
                btnAltDel.Enabled = false;
            }
        }

        private void txtPhone_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Dialable characters, control keys and '.' are accepted. Any other key is swallowed
            // before it reaches the text box.
            bool allow = TextUtil.isDialable(e.KeyChar);
            // Setting Handled stops the character from reaching the text box. Pasted text does not
            // raise KeyPress, so it is not filtered here.
            if(!allow &&!Char.IsControl(e.KeyChar)
                && e.KeyChar!='.'&&e.KeyChar!=8){
                e.Handled = true;
            }
        }
	}
}
