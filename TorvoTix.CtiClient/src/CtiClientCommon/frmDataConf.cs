/*
 * Runs a dialog where the user picks a party from one of three sources and builds a list of
 * conference participants. The sources are the client's active calls, its contact numbers and a
 * shared list of recent entries. Setup fills the three combo boxes from the client and lists the
 * existing members first. Add resolves the chosen party through the device's ICollaboration
 * interface, checks the result and appends a row. Delete removes only rows added in this dialog.
 * After the dialog closes, the caller reads IsCall, IsDirectory, SelectedParty and NewMembers;
 * setting Cancel together with EnableTimer lets other code close the dialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing;

using ElriNia;
using TorvoTix.UdpEvent;
using CtiClientCommon.Properties;
using TorvoTix.Directory;
using System.Net;
using Constants;

namespace CtiClientCommon
{
	public class frmDataConf : System.Windows.Forms.Form
	{
        /// <summary>
        /// Owns the cancel timer and the image list, so disposing it in Dispose releases both.
        /// </summary>
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbTalking;
		private System.Windows.Forms.RadioButton rbDir;
		private System.Windows.Forms.RadioButton rbExt;
		private System.Windows.Forms.ComboBox cbTalk;
		private System.Windows.Forms.ComboBox cbDir;
		private System.Windows.Forms.ComboBox cbExt;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Button btnCancel;
        private ListView lvMembers;
        private ColumnHeader chMember;
        private ColumnHeader chExt;
        private Button btnAdd;
        private Button btnDelete;
        private Timer tmrCancel;
        private ImageList ilMembers;
		
		/// <summary>
		/// Assigned only by Setup. btnAdd_Click dereferences it, so Setup must run before the user
		/// can press Add.
		/// </summary>
		private ICtiClient m_client;
		/// <summary>
		/// Only tmrCancel_Tick reads this flag, so setting Cancel has no effect until EnableTimer
		/// turns the timer on.
		/// </summary>
		private bool m_cancel;
        /// <summary>
        /// Holds the members that existed before the dialog opened. Its Count is the first row
        /// index that counts as newly added.
        /// </summary>
        private List<ConfParticipant> m_curMembers;

		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the controls and takes text and layout from the form's resources. btnStart and
		/// btnCancel also carry DialogResult values, so either one closes the dialog with OK or
		/// Cancel. cbExt is not set to DropDownList, so the user can type an extension that is not
		/// in the list, while cbTalk and cbDir accept only listed items.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDataConf));
            this.label1 = new System.Windows.Forms.Label();
            this.rbTalking = new System.Windows.Forms.RadioButton();
            this.rbDir = new System.Windows.Forms.RadioButton();
            this.rbExt = new System.Windows.Forms.RadioButton();
            this.cbTalk = new System.Windows.Forms.ComboBox();
            this.cbDir = new System.Windows.Forms.ComboBox();
            this.cbExt = new System.Windows.Forms.ComboBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lvMembers = new System.Windows.Forms.ListView();
            this.chMember = new System.Windows.Forms.ColumnHeader();
            this.chExt = new System.Windows.Forms.ColumnHeader();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.tmrCancel = new System.Windows.Forms.Timer(this.components);
            this.ilMembers = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Gainsboro;
            this.label1.Name = "label1";
            // 
            // rbTalking
            // 
            resources.ApplyResources(this.rbTalking, "rbTalking");
            this.rbTalking.BackColor = System.Drawing.Color.Transparent;
            this.rbTalking.ForeColor = System.Drawing.Color.Gainsboro;
            this.rbTalking.Name = "rbTalking";
            this.rbTalking.TabStop = true;
            this.rbTalking.UseVisualStyleBackColor = false;
            // 
            // rbDir
            // 
            resources.ApplyResources(this.rbDir, "rbDir");
            this.rbDir.BackColor = System.Drawing.Color.Transparent;
            this.rbDir.ForeColor = System.Drawing.Color.Gainsboro;
            this.rbDir.Name = "rbDir";
            this.rbDir.TabStop = true;
            this.rbDir.UseVisualStyleBackColor = false;
            // 
            // rbExt
            // 
            resources.ApplyResources(this.rbExt, "rbExt");
            this.rbExt.BackColor = System.Drawing.Color.Transparent;
            this.rbExt.ForeColor = System.Drawing.Color.Gainsboro;
            this.rbExt.Name = "rbExt";
            this.rbExt.TabStop = true;
            this.rbExt.UseVisualStyleBackColor = false;
            // 
            // cbTalk
            // 
            this.cbTalk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(88)))));
            this.cbTalk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbTalk, "cbTalk");
            this.cbTalk.ForeColor = System.Drawing.Color.Gainsboro;
            this.cbTalk.FormattingEnabled = true;
            this.cbTalk.Name = "cbTalk";
            this.cbTalk.SelectedIndexChanged += new System.EventHandler(this.cbTalk_SelectedIndexChanged);
            // 
            // cbDir
            // 
            this.cbDir.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(88)))));
            this.cbDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbDir, "cbDir");
            this.cbDir.ForeColor = System.Drawing.Color.Gainsboro;
            this.cbDir.FormattingEnabled = true;
            this.cbDir.Name = "cbDir";
            this.cbDir.SelectedIndexChanged += new System.EventHandler(this.cbDir_SelectedIndexChanged);
            // 
            // cbExt
            // 
            this.cbExt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(88)))));
            resources.ApplyResources(this.cbExt, "cbExt");
            this.cbExt.ForeColor = System.Drawing.Color.Gainsboro;
            this.cbExt.FormattingEnabled = true;
            this.cbExt.Name = "cbExt";
            this.cbExt.SelectedIndexChanged += new System.EventHandler(this.cbExt_SelectedIndexChanged);
            // 
            // btnStart
            // 
            this.btnStart.BackColor = System.Drawing.Color.Transparent;
            this.btnStart.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnStart.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.UseVisualStyleBackColor = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lvMembers
            // 
            this.lvMembers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chMember,
            this.chExt});
            resources.ApplyResources(this.lvMembers, "lvMembers");
            this.lvMembers.Name = "lvMembers";
            this.lvMembers.SmallImageList = this.ilMembers;
            this.lvMembers.StateImageList = this.ilMembers;
            this.lvMembers.UseCompatibleStateImageBehavior = false;
            this.lvMembers.View = System.Windows.Forms.View.Details;
            // 
            // chMember
            // 
            resources.ApplyResources(this.chMember, "chMember");
            // 
            // chExt
            // 
            resources.ApplyResources(this.chExt, "chExt");
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // tmrCancel
            // 
            this.tmrCancel.Tick += new System.EventHandler(this.tmrCancel_Tick);
            // 
            // ilMembers
            // 
            this.ilMembers.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMembers.ImageStream")));
            this.ilMembers.TransparentColor = System.Drawing.Color.Magenta;
            this.ilMembers.Images.SetKeyName(0, "dc16.bmp");
            // 
            // frmDataConf
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(45)))), ((int)(((byte)(75)))));
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lvMembers);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.cbExt);
            this.Controls.Add(this.cbDir);
            this.Controls.Add(this.cbTalk);
            this.Controls.Add(this.rbExt);
            this.Controls.Add(this.rbDir);
            this.Controls.Add(this.rbTalking);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmDataConf";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        public frmDataConf()
        {
            // Builds the designer's controls before any handler below is attached to them.
            InitializeComponent();
            // Focus and selection changes check the matching radio button, so SelectedParty reads
            // the list the user last touched.
            cbExt.GotFocus += new EventHandler(cbExt_GotFocus);
            cbTalk.GotFocus += new EventHandler(cbTalk_GotFocus);
            cbDir.GotFocus += new EventHandler(cbDir_GotFocus);
            // Overrides the designer's false so the dialog shows in the taskbar.
            ShowInTaskbar = true;
            // Starts as an empty list so NewMembers and Delete still work if Setup is never
            // called.
            m_curMembers = new List<ConfParticipant>();
            lvMembers.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(lvMembers_ItemSelectionChanged);
        }

        void lvMembers_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Switches to the alternate light colour scheme; Setup calls it when client.IsTypeB is
        /// true. Each call loads a new Bitmap from the resources for the background.
        /// </summary>
        public void SetTypeB()
        {
            // The other controls copy the colours of cbExt, so cbExt must be set first.
            BackgroundImage = new Bitmap(Resources.TypeBWindowBack);
            cbExt.ForeColor = Color.Black;
            cbExt.BackColor = Color.LightGray;
            cbTalk.ForeColor = cbExt.ForeColor;
            cbTalk.BackColor = cbExt.BackColor;
            cbDir.ForeColor = cbExt.ForeColor;
            cbDir.BackColor = cbExt.BackColor;
            label1.ForeColor = cbExt.ForeColor;
            rbDir.ForeColor = cbExt.ForeColor;
            rbExt.ForeColor = cbExt.ForeColor;
            rbTalking.ForeColor = cbExt.ForeColor;
        }

		//on combobox get focus, change radio button
		private void cbDir_GotFocus(object sender, EventArgs e)
		{
			rbDir.Checked = true;
		}

		private void cbTalk_GotFocus(object sender, EventArgs e)
		{
			rbTalking.Checked = true;
		}

		private void cbExt_GotFocus(object sender, EventArgs e)
		{
			rbExt.Checked = true;
		}

        /// <summary>
        /// Fills all three party sources and the member list from the client. It then sets the
        /// initial radio choice and the button states. Every combo box is cleared first, so a
        /// second call replaces the entries instead of adding to them.
        /// </summary>
        public void Setup(ICtiClient client, List<ConfParticipant> members)
		{
			m_client = client;
            // The caller's list itself is kept, not a copy. Its Count at any later time marks the
            // boundary used by NewMembers and Delete.
            m_curMembers = members;
			// With no main form, the dialog keeps the icon from its resources.
			if (client.MainForm != null)
				this.Icon = client.MainForm.Icon;

			CallEntryList primaryEntryList = client.CallEntries;
            // Reassigned by both branches of the inbound test on each eligible call, so no value
            // carries over from an earlier call.
            String ccallerid = null;
			if (client.IsTypeB)
                SetTypeB();
		
			cbTalk.Items.Clear();
			cbDir.Items.Clear();
			cbExt.Items.Clear();

			//fill in talking combobox
            foreach (CallDescriptor call in client.Calls)
            {
                // Offers only calls with Trunk <= 0 that are not conference calls. It takes the
                // caller ID for inbound calls and the called ID otherwise.
                if ((call.Trunk <= 0)&&(!call.IsConferenceCall))
                {
                    if (call.Inbound == true)
                    {
                        ccallerid = call.CallerID;
                    }
                    else
                    {
                        ccallerid = call.CalledID;
                    }
                    if (!String.IsNullOrEmpty(ccallerid))
                    {
                        // Two calls with the same number produce one entry. For example, two
                        // inbound calls from the same caller give one item and one log line.
                        if (cbTalk.Items.Contains(ccallerid))
                        {
                            LogUtil.Log("frmDataConf.Setup:  Ignore duplicate extension {0}",
                                ccallerid);
                        }
                        else
                        {
                            cbTalk.Items.Add(ccallerid);
                        }
                    }
                }

            }

			// Setting SelectedIndex raises cbTalk_SelectedIndexChanged, which already checks
			// rbTalking before the explicit check further down.
			if (cbTalk.Items.Count > 0)
				cbTalk.SelectedIndex = 0;

			//fill in directory combobox
            ContactList contactList = client.Contacts;
            // Used only to skip repeats while cbDir is filled; the combo box itself is not
            // searched.
            StringCollection collection = new StringCollection();

            foreach (ContactItem selectedContact in contactList)
            {
                // The directory list skips repeated numbers, matched case-sensitively.
                if (!collection.Contains(selectedContact.Number))
                {
                    collection.Add(selectedContact.Number);
                    // No directory entry is preselected, so if the directory option is checked
                    // before the user picks one, SelectedParty returns cbDir's empty Text.
                    cbDir.Items.Add(selectedContact.Number);
                }
            }

			// With no eligible call, the call option is disabled and the directory option is
			// preselected.
			if (cbTalk.Items.Count > 0)
				rbTalking.Checked = true;
			else
			{
				cbTalk.Enabled = false;
				this.rbTalking.Enabled = false;
				this.rbDir.Checked = true;
			}

			//fill in extension combo box
			for (int i = 0; i < client.CurSettings.SharedMru.Count; i++)
				cbExt.Items.Add(client.CurSettings.SharedMru[i]);
			// The handler is detached while the first recent entry is preselected. Otherwise
			// cbExt_SelectedIndexChanged would check rbExt and override the call or directory
			// choice made above.
			if (cbExt.Items.Count > 0)
			{
				cbExt.SelectedIndexChanged -= cbExt_SelectedIndexChanged;
				cbExt.SelectedIndex = 0;
				cbExt.SelectedIndexChanged += cbExt_SelectedIndexChanged;
			}
            // Each existing member becomes a row tagged with its ConfParticipant. ImageIndex 0 is
            // the only image in ilMembers.
            lvMembers.Items.Clear();
            for (int i = 0; i < members.Count; i++)
            {
                ListViewItem item = lvMembers.Items.Add(members[i].UserName);
                item.SubItems.Add(members[i].Extension);
                item.Tag = members[i];
                item.ImageIndex = 0;
            }
            btnDelete.Enabled = false;
            // Start begins enabled only when there are existing members, and Delete begins
            // disabled until a row is added.
            btnStart.Enabled = members.Count > 0;

        }

		
		//properties
		public bool Cancel
		{
			// Holds the flag that tmrCancel_Tick reads.
			get
			{
				return m_cancel;
			}
			set
			{
				m_cancel = value;
			}
		}			

		public bool IsCall
		{
			// When both IsCall and IsDirectory are false, the extension option is checked, or no
			// option is checked at all.
			get
			{
				return this.rbTalking.Checked;
			}
		}

		public bool IsDirectory
		{
			get
			{
				return this.rbDir.Checked;
			}
		}

		public string SelectedParty
		{
			// Returns the Text of the combo box whose radio button is checked. For cbExt this can
			// be text the user typed rather than a listed item.
			get
			{
				string party = null;
				if (rbTalking.Checked == true)
					party = cbTalk.Text;
				else if (rbDir.Checked == true)
					party = cbDir.Text;
				else if (rbExt.Checked == true)
					party = cbExt.Text;
				return party;
			}
		}

        public List<ConfParticipant> NewMembers
        {
            // Builds a new list on each read, so changes the caller makes to it do not affect the
            // dialog.
            get
            {
                List<ConfParticipant> newMembers = new List<ConfParticipant>();
                // Rows follow the order they were added: the first m_curMembers.Count rows are the
                // existing members and anything after them was added here. Deleting never removes
                // an existing row, so this split stays correct. With 3 existing members and 5
                // rows, rows 3 and 4 are returned.
                for (int i = m_curMembers.Count; i < lvMembers.Items.Count; i++)
                {
                    // Every row added by btnAdd_Click is tagged with a ConfParticipant, so this
                    // cast finds one for new rows.
                    ConfParticipant part = lvMembers.Items[i].Tag as ConfParticipant;
                    newMembers.Add(part);
                }
                return newMembers;
            }
        }
		

		
		//events handler
		
		private void cbTalk_SelectedIndexChanged(object sender, EventArgs e)
		{
			rbTalking.Checked = true;
		}

		private void cbDir_SelectedIndexChanged(object sender, EventArgs e)
		{
			rbDir.Checked = true;
		}

		private void cbExt_SelectedIndexChanged(object sender, EventArgs e)
		{
			rbExt.Checked = true;
		}

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Adding a member depends on the device supporting ICollaboration to turn a party
            // string into a terminal.
            ICollaboration iCollab = m_client.Device as ICollaboration;
            if (iCollab != null)
            {
                // SelectedParty is null when no radio button is checked. If the device has no
                // ICollaboration, Add does nothing and shows no message.
                TerminalInfo term = iCollab.ResolveExtension(this.SelectedParty);
                // A party that cannot be resolved gets the same unsupported-endpoint message as a
                // terminal of the wrong kind.
                if (term != null)
                {
                    // IsValidEndpoint shows its own message when the kind is unsupported, so no
                    // second message is shown here.
                    if (IsValidEndpoint(term) == true)
                    {
                        // Duplicates are detected by IP address, not by extension. Two extensions
                        // that resolve to the same address therefore count as the same
                        // participant.
                        if (IsDuplicate(term.IPAddress))
                        {
                            MessageBox.Show(this, 
                                Strings.GetString("DuplicateEndpoint"), 
                                Strings.GetString("InvalidEndpoint"), 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Asterisk);
                            return;
                        }
                        // The contact name takes priority over the terminal nickname. The
                        // extension is used when both are empty.
                        string name = term.Nickname;
                        // The contact is looked up by the resolved extension, not by the text the
                        // user selected.
                        ContactItem contact = m_client.FindContactByPhone(term.Extension);
                        if (contact != null)
                            name = contact.Name.ToString();
                        if (String.IsNullOrEmpty(name))
                            name = term.Extension;
                        ListViewItem item = lvMembers.Items.Add(name);
                        item.SubItems.Add(term.Extension);
                        ConfParticipant part = new ConfParticipant();
                        part.IPAddress = term.IPAddress;
                        part.UserName = name;
                        part.Extension = term.Extension;
                        // NewMembers later reads this tag to return the participant.
                        item.Tag = part;
                        // The limit counts every row, existing members included. Adding a seventh
                        // row disables Add until a new row is deleted.
                        btnAdd.Enabled = lvMembers.Items.Count < 7;
                        btnDelete.Enabled = true;
                        // A row has just been added, so this always enables Start here.
                        btnStart.Enabled = lvMembers.Items.Count > 0;
                    }
                }
                else
                {
                    MessageBox.Show(this, 
                        Strings.GetString("UnsupportedEndpoint"), 
                        Strings.GetString("InvalidEndpoint"), 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Removes the selected rows that lie at or beyond the existing-member boundary. It shows
        /// an error for each selected existing member, then recomputes all three button states from
        /// the remaining row count.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // With no row selected, both branches are skipped and only the button states are
            // refreshed.
            ListView.SelectedIndexCollection indices = lvMembers.SelectedIndices;
            if (indices.Count == 1)
            {
                // Rows below m_curMembers.Count are existing members and cannot be removed.
                // Removing one would also break the split that NewMembers relies on.
                if (indices[0] < m_curMembers.Count)
                {
                    MessageBox.Show(this, 
                        Strings.GetString("UnableToDelete"), 
                        Strings.GetString("DeleteError"), 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Asterisk);
                }
                else
                {
                    lvMembers.Items.RemoveAt(indices[0]);
                }
            }
            else if (indices.Count > 1)
            {
                // Walks from the last selected position down, so removing a row does not shift the
                // lower rows still to be visited.
                for (int i = indices.Count - 1; i >= 0; i--)
                {
                    if (indices[i] < m_curMembers.Count)
                    {
                        MessageBox.Show(this, 
                            Strings.GetString("UnableToDelete"), 
                            Strings.GetString("DeleteError"), 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        lvMembers.Items.RemoveAt(indices[i]);
                    }
                }
            }
            // Re-enables Add once the row count falls back below the limit.
            btnAdd.Enabled = lvMembers.Items.Count < 7;
            // Delete stays enabled while any row remains, even if every remaining row is an
            // existing member.
            btnDelete.Enabled = lvMembers.Items.Count > 0;
            // Start follows Delete, so Start is disabled only when the list is empty.
            btnStart.Enabled = btnDelete.Enabled;
        }
        /// <summary>
        /// Called from btnAdd_Click before a resolved terminal is appended, so a match blocks the
        /// add.
        /// </summary>
        internal bool IsDuplicate(string ip)
        {
            bool duplicate = false;
            try
            {
                for (int i = 0; i < lvMembers.Items.Count; i++)
                {
                    ConfParticipant part = lvMembers.Items[i].Tag as ConfParticipant;
                    // Case-insensitive match against every row, existing members included. Any
                    // exception is logged and the address is then treated as not a duplicate.
                    if (String.Compare(ip, part.IPAddress, true) == 0)
                    {
                        duplicate = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmDataConf.IsDuplicate Error: {0}", ex.Message);
            }
            return duplicate;
        }
        /// <summary>
        /// Returns true only for SoftPhone and Terminal kinds. A false result caused by the kind
        /// also shows a message, which is why btnAdd_Click shows nothing more.
        /// </summary>
        internal bool IsValidEndpoint(TerminalInfo term)
        {
            bool valid = false;
            
            if (term != null)
            {
                // Only Software and Hardware terminals are accepted. A null terminal returns false
                // without a message.
                if (term.TerminalKind == TerminalType.SoftPhone ||
                    term.TerminalKind == TerminalType.Terminal)
                {
                    valid = true;
                }
                else
                {
                    valid = false;
                    MessageBox.Show(this, 
                        Strings.GetString("UnsupportedEndpoint"), 
                        Strings.GetString("InvalidEndpoint"), 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Asterisk);
                }
            }
            return valid;
        }
		private void btnEnd_Click(object sender, EventArgs e)
		{
            this.DialogResult = DialogResult.Abort;
			this.Close();
		}

		/// <summary>
		/// Sets OK again even though the designer already gave the button that result, then closes
		/// the dialog.
		/// </summary>
		private void btnStart_Click(object sender, EventArgs e)
		{
            this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Closes with Cancel. The caller then ignores the selection and NewMembers.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
            this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Lets other code close the dialog by setting Cancel and turning on EnableTimer. No
		/// Interval is set, so the timer uses its default.
		/// </summary>
		private void tmrCancel_Tick(object sender, EventArgs e)
		{
			// While the flag is false, each tick does nothing and the timer keeps running.
			if (m_cancel == true)
			{
                this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

        #region Public Methods

        /// <summary>
        /// Starts or stops the timer that polls Cancel. Turning it off leaves Cancel set but no
        /// longer acted on.
        /// </summary>
        public bool EnableTimer
        {
            get
            {
                return tmrCancel.Enabled;
            }
            set
            {
                tmrCancel.Enabled = value;
            }
        }

        #endregion
    }
}
