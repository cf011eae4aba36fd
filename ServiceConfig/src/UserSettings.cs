/*
 * Lets an administrator grant per-user rights for each visible directory contact and save them.
 * LoadUsers clones the manager's users into a working list and tags each grid row with one of
 * those copies. The selection handler writes the checkboxes back into the previously selected copy
 * and then fills them from the new row. UpdateSettings compares each copy with the original it
 * came from and sends only new or changed users to the manager. Manager and Contacts must be
 * assigned before the control's Load event, because loading runs once there and saving is refused
 * until it has.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using ElriNia;
using Constants;

namespace ServiceConfig
{
    /// <summary>
    /// Assign Manager and Contacts before the control is shown. Nothing is loaded from the manager
    /// afterwards.
    /// </summary>
    public class UserSettings : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlDir;
        private System.Windows.Forms.DataGridView dgvDir;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumber;
        private System.Windows.Forms.Label lblDir;
        private System.Windows.Forms.CheckBox chkEdit;
        private System.Windows.Forms.CheckBox chkPresence;
        private System.Windows.Forms.CheckBox chkMessage;
        private System.Windows.Forms.CheckBox chkMobile;
        private System.Windows.Forms.Label lblID;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtLoginId;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckBox chkSeeClid;
        private System.Windows.Forms.CheckBox chkBlockClid;
        private System.Windows.Forms.CheckBox chkChat;

        /// <summary>
        /// The manager is cast to ElriNiaManager for every read and write of users.
        /// </summary>
        private ICtiManager m_manager;
        private ContactList m_contacts;
        /// <summary>
        /// The working list of clones and newly created users. Grid rows point into it, and
        /// UpdateSettings saves from it.
        /// </summary>
        private CtiUserList m_users;
        /// <summary>
        /// The manager's own user list as it was at load time. It is compared against, never
        /// edited.
        /// </summary>
        private CtiUserList curUsers;
        /// <summary>
        /// The user whose values the boxes show right now. It is null when no row is selected.
        /// </summary>
        private CtiUser m_curUser;

        /// <summary>
        /// Set only in UserSettings_Load, and only when a manager is present. It gates
        /// UpdateSettings.
        /// </summary>
        private bool loaded;

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Layout and captions come from the resource file. The grid is read-only and allows no
        /// added or deleted rows, so its rows are exactly those LoadUsers creates.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserSettings));
            this.pnlDir = new System.Windows.Forms.Panel();
            this.dgvDir = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblDir = new System.Windows.Forms.Label();
            this.chkEdit = new System.Windows.Forms.CheckBox();
            this.chkPresence = new System.Windows.Forms.CheckBox();
            this.chkMessage = new System.Windows.Forms.CheckBox();
            this.chkMobile = new System.Windows.Forms.CheckBox();
            this.lblID = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtLoginId = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkSeeClid = new System.Windows.Forms.CheckBox();
            this.chkBlockClid = new System.Windows.Forms.CheckBox();
            this.chkChat = new System.Windows.Forms.CheckBox();
            this.pnlDir.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDir)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlDir
            // 
            resources.ApplyResources(this.pnlDir, "pnlDir");
            this.pnlDir.Controls.Add(this.dgvDir);
            this.pnlDir.Controls.Add(this.lblDir);
            this.pnlDir.Name = "pnlDir";
            // 
            // dgvDir
            // 
            resources.ApplyResources(this.dgvDir, "dgvDir");
            this.dgvDir.AllowUserToAddRows = false;
            this.dgvDir.AllowUserToDeleteRows = false;
            this.dgvDir.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDir.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colNumber});
            this.dgvDir.Name = "dgvDir";
            this.dgvDir.ReadOnly = true;
            this.dgvDir.RowHeadersVisible = false;
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colName, "colName");
            this.colName.MaxInputLength = 128;
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            // 
            // colNumber
            // 
            resources.ApplyResources(this.colNumber, "colNumber");
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            // 
            // lblDir
            // 
            resources.ApplyResources(this.lblDir, "lblDir");
            this.lblDir.BackColor = System.Drawing.Color.MediumTurquoise;
            this.lblDir.ForeColor = System.Drawing.Color.White;
            this.lblDir.Name = "lblDir";
            // 
            // chkEdit
            // 
            resources.ApplyResources(this.chkEdit, "chkEdit");
            this.chkEdit.Name = "chkEdit";
            this.chkEdit.UseVisualStyleBackColor = true;
            // 
            // chkPresence
            // 
            resources.ApplyResources(this.chkPresence, "chkPresence");
            this.chkPresence.Name = "chkPresence";
            this.chkPresence.UseVisualStyleBackColor = true;
            // 
            // chkMessage
            // 
            resources.ApplyResources(this.chkMessage, "chkMessage");
            this.chkMessage.Name = "chkMessage";
            this.chkMessage.UseVisualStyleBackColor = true;
            // 
            // chkMobile
            // 
            resources.ApplyResources(this.chkMobile, "chkMobile");
            this.chkMobile.Name = "chkMobile";
            this.chkMobile.UseVisualStyleBackColor = true;
            // 
            // lblID
            // 
            resources.ApplyResources(this.lblID, "lblID");
            this.lblID.Name = "lblID";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // txtLoginId
            // 
            resources.ApplyResources(this.txtLoginId, "txtLoginId");
            this.txtLoginId.Name = "txtLoginId";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            // 
            // chkSeeClid
            // 
            resources.ApplyResources(this.chkSeeClid, "chkSeeClid");
            this.chkSeeClid.Name = "chkSeeClid";
            this.chkSeeClid.UseVisualStyleBackColor = true;
            // 
            // chkBlockClid
            // 
            resources.ApplyResources(this.chkBlockClid, "chkBlockClid");
            this.chkBlockClid.Name = "chkBlockClid";
            this.chkBlockClid.UseVisualStyleBackColor = true;
            // 
            // chkChat
            // 
            resources.ApplyResources(this.chkChat, "chkChat");
            this.chkChat.Name = "chkChat";
            this.chkChat.UseVisualStyleBackColor = true;
            // 
            // UserSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkChat);
            this.Controls.Add(this.chkBlockClid);
            this.Controls.Add(this.chkSeeClid);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtLoginId);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblID);
            this.Controls.Add(this.chkMobile);
            this.Controls.Add(this.chkMessage);
            this.Controls.Add(this.chkPresence);
            this.Controls.Add(this.chkEdit);
            this.Controls.Add(this.pnlDir);
            this.Name = "UserSettings";
            this.Load += new System.EventHandler(this.UserSettings_Load);
            this.pnlDir.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDir)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public UserSettings()
        {
            InitializeComponent();

            dgvDir.SelectionChanged += new EventHandler(dgvDir_SelectionChanged);
            // Full-row selection is needed because the selection handler reads SelectedRows, which
            // stays empty when only single cells are selected.
            dgvDir.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // With a single selection there is only ever one previous user to write back and one
            // new user to load.
            dgvDir.MultiSelect = false;

            txtLoginId.LostFocus += new EventHandler(txtLoginId_LostFocus);
            chkMobile.CheckedChanged += new EventHandler(chkMobile_CheckedChanged);
        }

        /// <summary>
        /// Login and password can be edited only while mobile access is ticked. This also runs when
        /// a row is loaded, so the fields follow each user's stored flag.
        /// </summary>
        private void chkMobile_CheckedChanged(object sender, EventArgs e)
        {
            txtLoginId.Enabled = chkMobile.Checked;
            txtPassword.Enabled = chkMobile.Checked;
        }

        /// <summary>
        /// Mobile login IDs must be unique across users, ignoring case. A clash restores the user's
        /// saved ID, or blank if there is none, and puts focus back so the value can be fixed. An
        /// empty or blank login is not checked.
        /// </summary>
        void txtLoginId_LostFocus(object sender, EventArgs e)
        {
            if (m_curUser != null)
            {
                if (chkMobile.Checked)
                {
                    // Only the trimmed text is compared. The untrimmed box text is what the
                    // selection handler saves.
                    string login = txtLoginId.Text.Trim();
                    if (!string.IsNullOrEmpty(login))
                    {
                        foreach (CtiUser tmp in m_users)
                        {
                            // Users are matched by UniqueID, so the current user's own saved login
                            // never counts as a clash.
                            if (!tmp.UniqueID.Equals(m_curUser.UniqueID))
                            {
                                if (!string.IsNullOrEmpty(tmp.MobileLoginID))
                                {
                                    // The third argument makes the comparison ignore case, so
                                    // "Desk1" clashes with "desk1".
                                    if (string.Compare(tmp.MobileLoginID, login, true) == 0)
                                    {
                                        // ParentForm owns the warning so it appears over the
                                        // hosting window.
                                        MessageBox.Show(this.ParentForm, Strings.GetString("Duplicate_Login_Prompt"), Strings.GetString("Duplicate_Login"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        if (string.IsNullOrEmpty(m_curUser.MobileLoginID))
                                            txtLoginId.Text = string.Empty;
                                        else
                                            txtLoginId.Text = m_curUser.MobileLoginID;
                                        txtLoginId.Focus();
                                        // Stops at the first clash, so only one warning appears.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The order is required. The boxes are first written back to the previously selected user,
        /// then filled from the new row. Reassigning m_curUser earlier would save one user's edits
        /// onto another.
        /// </summary>
        void dgvDir_SelectionChanged(object sender, EventArgs e)
        {
            // Any failure is logged and swallowed, so a bad row never stops the selection from
            // changing.
            try
            {
                if (m_curUser != null)
                {
                    // One checkbox drives both rights, so CanEditContacts and CanEditDirectory are
                    // always saved with the same value.
                    m_curUser.CanEditContacts = chkEdit.Checked;
                    m_curUser.CanEditDirectory = chkEdit.Checked;
                    m_curUser.IsAttendant = chkMessage.Checked;
                    m_curUser.CanEditPresence = chkPresence.Checked;
                    m_curUser.CanMobileAccess = chkMobile.Checked;
                    // The login and password are copied even when mobile access is unticked, so a
                    // user keeps the saved values while the fields are disabled.
                    m_curUser.MobileLoginID = txtLoginId.Text;
                    m_curUser.MobilePassword = txtPassword.Text;
                    m_curUser.CanSeeBlfDetails = chkSeeClid.Checked;
                    m_curUser.BlockBlfDetails = chkBlockClid.Checked;
                    m_curUser.CanChat = chkChat.Checked;
                }

                // MultiSelect is off, so the count is 0 or 1. With 0, the boxes reset to defaults
                // and nothing is bound.
                if (dgvDir.SelectedRows.Count == 1)
                {
                    DataGridViewRow row = dgvDir.SelectedRows[0];
                    // A row with no Tag changes nothing: the boxes and m_curUser stay as they
                    // were.
                    if (row.Tag != null)
                    {
                        // LoadUsers tags rows only with CtiUser objects, so this cast finds one.
                        CtiUser user = row.Tag as CtiUser;
                        chkEdit.Checked = user.CanEditDirectory;
                        chkMessage.Checked = user.IsAttendant;
                        chkMobile.Checked = user.CanMobileAccess;
                        chkPresence.Checked = user.CanEditPresence;
                        txtLoginId.Text = user.MobileLoginID;
                        txtPassword.Text = user.MobilePassword;
                        chkBlockClid.Checked = user.BlockBlfDetails;
                        chkSeeClid.Checked = user.CanSeeBlfDetails;
                        chkChat.Checked = user.CanChat;
                        m_curUser = user;
                    }
                }
                else
                {
                    chkEdit.Checked = false;
                    chkMessage.Checked = false;
                    chkMobile.Checked = false;
                    chkPresence.Checked = false;
                    chkBlockClid.Checked = false;
                    // With no user selected, seeing caller details defaults to on while every
                    // other right defaults to off.
                    chkSeeClid.Checked = true;
                    txtLoginId.Text = string.Empty;
                    txtPassword.Text = string.Empty;
                    m_curUser = null;
                    chkChat.Checked = false;
                }
            }
            catch (Exception ex)
            {
                // The message is logged without the stack trace.
                LogUtil.Log("UserSettings.SelectionChanged Error: {0}", ex.Message);
            }
        }

        #region Public Properties

        /// <summary>
        /// Must hold an ElriNiaManager. LoadUsers and UpdateSettings cast to that type.
        /// </summary>
        internal ICtiManager Manager
        {
            get { return m_manager; }
            set { m_manager = value; }
        }

        /// <summary>
        /// The contacts that become grid rows. If this is null at load time, the grid stays empty.
        /// </summary>
        internal ContactList Contacts
        {
            get { return m_contacts; }
            set { m_contacts = value; }
        }

        /// <summary>
        /// After loading, this returns the working clones, not the manager's originals. LoadUsers
        /// replaces whatever was assigned before it.
        /// </summary>
        internal CtiUserList UserList
        {
            get { return m_users; }
            set { m_users = value; }
        }

        internal bool EnableMobility
        {
            get { return chkMobile.Enabled; }
            set
            {
                // The mobile checkbox, both labels and both text boxes are shown or hidden
                // together.
                chkMobile.Visible = value;
                lblID.Visible = value;
                lblPassword.Visible = value;
                txtLoginId.Visible = value;
                txtPassword.Visible = value;
            }
        }

        internal bool AllowChat
        {
            get { return chkChat.Visible; }
            // Hiding the chat box does not stop its state from being saved into CanChat.
            set { chkChat.Visible = value; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The grid rows point at clones, so edits never touch curUsers. UpdateSettings relies on
        /// those untouched originals to detect changes.
        /// </summary>
        internal void LoadUsers()
        {
            try
            {
                // A fresh list is made on every call, so earlier edits held in the clones are
                // discarded.
                m_users = new CtiUserList();

                ContactItem contact = null;
                CtiUser user;
                DataGridViewRow row;
                // The contact numbers that have already been given a row.
                List<string> numbers = new List<string>();

                // The manager must be an ElriNiaManager. Any other type throws, and the exception is
                // caught and logged here.
                curUsers = ((ElriNiaManager)m_manager).Users;
                if (curUsers != null)
                {
                    foreach (CtiUser u in curUsers)
                    {
                        // Each user is cloned so that edits in the grid land on the copy.
                        user = u.Clone() as CtiUser;
                        m_users.Add(user);
                    }
                }

                if (m_contacts != null)
                {
                    for (int pos = 0; pos < m_contacts.Count; pos++)
                    {
                        bool allowadd = true;
                        contact = m_contacts[pos];

                        // Hidden contacts get no row and no user entry.
                        if (!contact.IsHidden)
                        {
                            // The user is looked up by the contact's number.
                            user = m_users.Find(contact.Number);
                            // A contact with no matching user gets a new user, named by its number
                            // and keyed by the contact's UniqueID. UpdateSettings later adds it
                            // through the manager.
                            if (user == null)
                            {
                                user = new CtiUser();
                                user.Name = contact.Number;
                                user.UniqueID = contact.UniqueID;
                                m_users.Add(user);
                            }
                            else if (string.Compare(user.UniqueID, contact.UniqueID, true) != 0)
                            {
                                // A matched user whose UniqueID differs from the contact's gets a
                                // row only if no earlier row shows the same number. For example,
                                // with contacts A(200, id1) and B(200, id2) and a user with id1, A
                                // gets a row and B is skipped. If B came first, both would get
                                // rows.
                                allowadd = (numbers.IndexOf(contact.Number) < 0);
                            }

                            if (allowadd)
                            {
                                int np = dgvDir.Rows.Add();
                                row = dgvDir.Rows[np];
                                // Column 0 shows the contact's name and column 1 its number.
                                row.Cells[0].Value = contact.Name.ToString();
                                row.Cells[1].Value = contact.Number;
                                // The Tag links the row to the user that the selection handler
                                // edits.
                                row.Tag = user;
                                numbers.Add(contact.Number);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("UserSettings.LoadUsers Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Nothing is saved unless the list was actually loaded. This keeps an empty list from
        /// replacing the manager's users.
        /// </summary>
        internal void UpdateSettings()
        {
            try
            {
                if (loaded)
                {
                    // Flushes the checkbox state of the selected user into m_users. The selection
                    // is unchanged, so the same user is then reloaded.
                    dgvDir_SelectionChanged(dgvDir, new EventArgs());

                    CtiUser old = null;

                    // These null guards let the loop run on empty lists. When m_users is null,
                    // nothing is sent, and an empty list is still given to the manager below.
                    if (m_users == null)
                    {
                        m_users = new CtiUserList();
                    }
                    if (curUsers == null)
                    {
                        curUsers = new CtiUserList();
                    }
                    // A user with no original under the same UniqueID is added. An existing user
                    // is sent only if a compared field differs. Afterwards the edited list becomes
                    // the manager's current list.
                    foreach (CtiUser user in m_users)
                    {
                        // Originals are matched by UniqueID, the same key LoadUsers gives to newly
                        // created users.
                        old = curUsers.FindById(user.UniqueID);
                        if (old == null)
                        {
                            ((ElriNiaManager)m_manager).AddUser(user);
                        }
                        else
                        {
                            if (this.HasChanged(user, old))
                            {
                                ((ElriNiaManager)m_manager).UpdateUser(user);
                            }
                        }
                    }
                    ((ElriNiaManager)m_manager).Users = m_users;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("UserSettings.UpdateSettings Error: {0}", ex.Message);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns true when a field differs or the comparison throws, so a failed check still
        /// sends an update. The string comparisons here are case-sensitive.
        /// </summary>
        private bool HasChanged(CtiUser current, CtiUser old)
        {
            // Starts at true, so an exception leaves the user marked as changed.
            bool changed = true;
            try
            {
                // Name and Password are compared but never edited by this control, so a difference
                // there comes from elsewhere. New users are named by their contact number in
                // LoadUsers.
                if (current.IsAttendant == old.IsAttendant
                    && current.CanEditContacts == old.CanEditContacts
                    && current.CanEditDirectory == old.CanEditDirectory
                    && current.CanEditPresence == old.CanEditPresence
                    && current.CanSeeBlfDetails == old.CanSeeBlfDetails
                    && current.BlockBlfDetails == old.BlockBlfDetails
                    && current.CanMobileAccess == old.CanMobileAccess
                    && current.CanChat == old.CanChat
                    && string.Compare(current.Name, old.Name) == 0
                    && string.Compare(current.Password, old.Password) == 0
                    && string.Compare(current.MobileLoginID, old.MobileLoginID) == 0
                    && string.Compare(current.MobilePassword, old.MobilePassword) == 0)
                {
                    changed = false;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("UserSettings.HasChanged({0}) Error: {1}", current.Name, ex.Message);
            }
            return changed;
        }

        #endregion

        /// <summary>
        /// Users load only once a manager has been assigned. The selection handler runs either way,
        /// so the boxes start in the state for the current selection, or the defaults if nothing is
        /// selected.
        /// </summary>
        private void UserSettings_Load(object sender, EventArgs e)
        {
            if (m_manager != null)
            {
                LoadUsers();
                // Set even if LoadUsers logged an exception, because LoadUsers catches its own
                // errors.
                loaded = true;
            }
            dgvDir_SelectionChanged(dgvDir, new EventArgs());
        }
    }
}
