/*
 * Shows the mailbox counts and messages, and turns button clicks into pending requests on the
 * handler. Values pushed in by the handler are stored in fields and redrawn through OnUi, which
 * runs the update directly on the UI thread and uses BeginInvoke from other threads. The handler's
 * done-waiting event reports failures in a message box. The greeting list loads at construction
 * and again when the window is shown with none loaded. Commands are enabled only while the window
 * is not suspended and something is listed.
 */
namespace CtiClientCommon
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using ElriNia;
    using global::Constants;

    /// <summary>
    /// The voicemail window of VoicemailHandler (ShowForm, MsgForm): the mailbox counts, the
    /// message list and the greeting choice. Play, delete, save and a new greeting are handed to
    /// the handler as pending requests (PendingToPlay, PendingToDelete, PendingToArchive,
    /// PendingGreeting), which its state machine carries out against the device. The handler sets
    /// the counts and messages from its timer thread, so they reach the controls through Invoke.
    /// </summary>
    public class frmMessages : System.Windows.Forms.Form
    {
        private VoicemailHandler m_handler;
        private ICtiClient m_client;
        /// <summary>
        /// This field is never null, because the Messages setter turns null into an empty array.
        /// </summary>
        private VmMessageInfo[] m_messages = new VmMessageInfo[0];
        private int m_newCount, m_archiveCount, m_urgentCount, m_openCount;
        private bool m_suspend;

        private Label lblCounts;
        private ListView lvMessages;
        private Button btnPlay;
        private Button btnSave;
        private Button btnDelete;
        private Label lblGreeting;
        private ComboBox cbGreeting;
        private Button btnGreeting;

        public frmMessages(VoicemailHandler handler, ICtiClient client)
        {
            m_handler = handler;
            m_client = client;
            InitializeComponent();
            LoadGreetings();
            ShowCounts();
            m_handler.OnVmDoneWaiting += new VmStringEvent(this.handler_OnVmDoneWaiting);
            // Unsubscribing on dispose stops the handler from calling into a disposed form.
            // Delegate removal matches on target and method, so removing a new delegate still
            // works.
            this.Disposed += delegate { m_handler.OnVmDoneWaiting -= new VmStringEvent(this.handler_OnVmDoneWaiting); };
        }

        private void InitializeComponent()
        {
            this.lblCounts = new Label();
            this.lvMessages = new ListView();
            this.btnPlay = new Button();
            this.btnSave = new Button();
            this.btnDelete = new Button();
            this.lblGreeting = new Label();
            this.cbGreeting = new ComboBox();
            this.btnGreeting = new Button();
            this.SuspendLayout();
            this.lblCounts.Location = new Point(12, 9);
            this.lblCounts.Size = new Size(456, 20);
            this.lblCounts.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblCounts.Name = "lblCounts";
            this.lvMessages.Location = new Point(12, 32);
            this.lvMessages.Size = new Size(456, 180);
            this.lvMessages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvMessages.Name = "lvMessages";
            this.lvMessages.View = View.Details;
            this.lvMessages.FullRowSelect = true;
            this.lvMessages.MultiSelect = false;
            this.lvMessages.HideSelection = false;
            this.lvMessages.Columns.Add("Status", 70);
            this.lvMessages.Columns.Add("Name", 120);
            this.lvMessages.Columns.Add("Number", 100);
            this.lvMessages.Columns.Add("Time", 110);
            this.lvMessages.Columns.Add("Length", 50);
            this.lvMessages.DoubleClick += new EventHandler(this.btnPlay_Click);
            this.btnPlay.Location = new Point(12, 220);
            this.btnPlay.Size = new Size(75, 23);
            this.btnPlay.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Text = "Play";
            this.btnPlay.Click += new EventHandler(this.btnPlay_Click);
            this.btnSave.Location = new Point(93, 220);
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnSave.Name = "btnSave";
            this.btnSave.Text = "Save";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnDelete.Location = new Point(174, 220);
            this.btnDelete.Size = new Size(75, 23);
            this.btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.lblGreeting.Location = new Point(12, 256);
            this.lblGreeting.Size = new Size(60, 20);
            this.lblGreeting.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblGreeting.Text = "Greeting";
            this.cbGreeting.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbGreeting.Location = new Point(78, 253);
            this.cbGreeting.Size = new Size(200, 21);
            this.cbGreeting.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cbGreeting.Name = "cbGreeting";
            this.btnGreeting.Location = new Point(284, 252);
            this.btnGreeting.Size = new Size(75, 23);
            this.btnGreeting.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnGreeting.Name = "btnGreeting";
            this.btnGreeting.Text = "Set";
            this.btnGreeting.Click += new EventHandler(this.btnGreeting_Click);
            this.ClientSize = new Size(480, 288);
            this.Controls.AddRange(new Control[] { this.lblCounts, this.lvMessages, this.btnPlay, this.btnSave, this.btnDelete, this.lblGreeting, this.cbGreeting, this.btnGreeting });
            this.MinimumSize = new Size(400, 250);
            this.Name = "frmMessages";
            this.Text = "Voicemail";
            this.ResumeLayout(false);
        }

        #region Properties set by VoicemailHandler
        public int NewCount
        {
            get { return m_newCount; }
            // Each count setter redraws the whole counts line.
            set { m_newCount = value; ShowCounts(); }
        }

        public int ArchiveCount
        {
            get { return m_archiveCount; }
            set { m_archiveCount = value; ShowCounts(); }
        }

        public int UrgentCount
        {
            get { return m_urgentCount; }
            set { m_urgentCount = value; ShowCounts(); }
        }

        public int OpenCount
        {
            get { return m_openCount; }
            set { m_openCount = value; ShowCounts(); }
        }

        /// <summary>
        /// While the mailbox is in use elsewhere the message commands are off.
        /// </summary>
        public bool Suspend
        {
            get { return m_suspend; }
            set { m_suspend = value; OnUi(EnableCommands); }
        }

        public VmMessageInfo[] Messages
        {
            get { return m_messages; }
            set { m_messages = value ?? new VmMessageInfo[0]; OnUi(ShowMessages); }
        }
        #endregion

        private void OnUi(MethodInvoker work)
        {
            // Updates that arrive after the form is disposed are dropped.
            if (IsDisposed)
                return;
            // Before any window handle exists, InvokeRequired is false, so calls from the
            // constructor run inline.
            if (InvokeRequired)
                BeginInvoke(work);
            else
                work();
        }

        /// <summary>
        /// The handler hands on an empty text when the mailbox did what was asked, else the reason
        /// it did not (a refused password, an unreachable server), which the user is shown.
        /// </summary>
        private void handler_OnVmDoneWaiting(string reason)
        {
            if (!string.IsNullOrEmpty(reason))
                OnUi(delegate { MessageBox.Show(this, reason, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation); });
        }

        private void ShowCounts()
        {
            OnUi(delegate
            {
                // The VM_* texts are format strings ("New: {0}").
                lblCounts.Text = string.Join("   ", Strings.Format(Strings.GetString("VM_New"), m_newCount),
                    Strings.Format(Strings.GetString("VM_Urgent"), m_urgentCount), Strings.Format(Strings.GetString("VM_Open"), m_openCount),
                    Strings.Format(Strings.GetString("VM_Archived"), m_archiveCount));
            });
        }

        private void ShowMessages()
        {
            // A refresh keeps the message that the user has selected.
            int selected = SelectedMessage;
            lvMessages.BeginUpdate();
            // The list is rebuilt from scratch, and the earlier selection is restored by matching
            // MessageNo.
            lvMessages.Items.Clear();
            foreach (VmMessageInfo m in m_messages)
            {
                // The status is the count's label ("New: {0}" without its count).
                string status = Strings.Format(m.IsUrgent ? Strings.GetString("VM_Urgent")
                    : m.IsUnread ? Strings.GetString("VM_New")
                    : m.IsArchived ? Strings.GetString("VM_Archived") : Strings.GetString("VM_Open"), string.Empty).TrimEnd(':', ' ');
                ListViewItem item = new ListViewItem(new string[] { status, m.CallerName, m.CallerID,
                    m.MessageTime.ToString("g"), TimeSpan.FromSeconds(m.Length).ToString() });
                // The tag carries the message number that SelectedMessage reads and the command
                // buttons hand to the handler.
                item.Tag = m.MessageNo;
                lvMessages.Items.Add(item).Selected = m.MessageNo == selected;
            }
            lvMessages.EndUpdate();
            EnableCommands();
        }

        private void EnableCommands()
        {
            bool on = !m_suspend && lvMessages.Items.Count > 0;
            btnPlay.Enabled = on;
            btnSave.Enabled = on;
            btnDelete.Enabled = on;
            // The greeting button depends on the greeting list, not on the messages.
            btnGreeting.Enabled = !m_suspend && cbGreeting.Items.Count > 0;
        }

        /// <summary>
        /// Entry 0 leaves the greeting as it is; entry n is the device's greeting n. The client's
        /// devices list that entry first ("Do Not Change"); one that lists only the mailbox's
        /// greetings gets an empty entry 0 here.
        /// </summary>
        private void LoadGreetings()
        {
            cbGreeting.Items.Clear();
            IVoiceMail device = m_handler != null ? m_handler.VMDevice : null;
            if (device == null || device.VmGreetingNames == null || device.VmGreetingNames.Count == 0)
                return;
            // A list whose first name is the Do Not Change text is treated as already having entry
            // 0.
            if (device.VmGreetingNames[0] != Strings.GetString("DO_NOT_CHANGE"))
                cbGreeting.Items.Add(string.Empty);
            cbGreeting.Items.AddRange(device.VmGreetingNames.ToArray());
            // The device's active greeting is shifted by one to make room for entry 0, so active
            // greeting 1 selects entry 2. A result past the end, or a device that is not signed
            // in, selects entry 0.
            int active = device.VmIsSignedIn ? device.VmGetActiveGreeting() + 1 : 0;
            cbGreeting.SelectedIndex = active < cbGreeting.Items.Count ? active : 0;
        }

        private int SelectedMessage
        {
            get
            {
                if (lvMessages.SelectedItems.Count == 1)
                    return (int)lvMessages.SelectedItems[0].Tag;
                // -1 means nothing is selected, so the command handlers do nothing.
                return -1;
            }
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            int msg = SelectedMessage;
            // Each command only records a request, and the handler carries it out later.
            if (msg >= 0)
                m_handler.PendingToPlay = msg;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            int msg = SelectedMessage;
            if (msg >= 0)
                m_handler.PendingToArchive = msg;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int msg = SelectedMessage;
            if (msg >= 0)
                m_handler.PendingToDelete = msg;
        }

        private void btnGreeting_Click(object sender, EventArgs e)
        {
            // Entry 0 means no change, so it is never sent; the list index itself is handed on as
            // the greeting number.
            if (cbGreeting.SelectedIndex > 0)
                m_handler.PendingGreeting = cbGreeting.SelectedIndex;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Reloads the greetings if the device had none when the form was built, and refreshes
            // the buttons for the current suspend state.
            if (Visible && cbGreeting.Items.Count == 0)
                LoadGreetings();
            EnableCommands();
        }
    }
}
