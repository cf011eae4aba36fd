/*
 * A dialog for composing a text message with up to four response prompts and sending it to phone
 * extensions and BLF groups. Load asks the owning ICtiClient for devices, message templates and
 * BLF groups, builds m_list of extensions keyed by display text and m_sorted with the same devices
 * in the same order, then starts a short timer that sets the first focus. The recipient button
 * opens a checklist whose rows map by index to m_sorted first and then to m_blfGroups. Send
 * expands chosen groups into extension numbers, builds a PhoneMsg and hands the form to the
 * owner's ProcessPhoneMessage; a close without OK also hands it over, so the owner must check
 * DialogResult.
 */
namespace CtiClientCommon
{
    using global::Constants;
    using TorvoTix.Directory;
    using TorvoTix.UdpEvent;
    using ElriNia;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmPhoneMsg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Numbers of directly chosen extensions; Send also appends the numbers of qualifying group
        /// members, so Recipients includes them afterwards.
        /// </summary>
        internal StringCollection m_dests = new StringCollection();
        /// <summary>
        /// Names of chosen BLF groups, expanded into numbers only at send time.
        /// </summary>
        internal StringCollection m_grpDests = new StringCollection();
        internal BlfGroupList m_blfGroups = new BlfGroupList();
        private const int MAX_PROMPT_LEN = 8;
        private PictureBox pictureBox1;
        private GroupBox groupBox1;
        /// <summary>
        /// Despite its name this is a button; clicking it opens the recipient chooser.
        /// </summary>
        private Button label1;
        private GroupBox groupBox2;
        private ComboBox cbMessage;
        private Label label2;
        private GroupBox groupBox3;
        private TextBox tbResponse1;
        private TextBox tbResponse2;
        private TextBox tbResponse3;
        private TextBox tbResponse4;
        private Timer timer1;
        private Button btnSend;
        private Button btnCancel;
        private ListBox lbParties;
        private RadioButton rbResp;
        private RadioButton rbNoResp;
        private IContainer components;
        internal string m_destination;
        internal PhoneMsg m_message;
        internal PhoneMsgList m_templates;
        internal DeviceDescriptorList m_devs;
        /// <summary>
        /// Keys are "Name - number" when a contact name is known, otherwise the bare number; the
        /// SortedList keeps keys ordered, which the chooser relies on to match rows to m_sorted.
        /// </summary>
        internal SortedList<string, DeviceDescriptor> m_list = new SortedList<string, DeviceDescriptor>();
        /// <summary>
        /// The m_list values in key order, so m_sorted[i] is the device for m_list.Keys[i] and for
        /// chooser row i.
        /// </summary>
        internal DeviceDescriptorList m_sorted;
        internal ICtiClient m_owner;
        /// <summary>
        /// False until the first timer tick after Load; the tick uses it to choose between setting
        /// the first focus and placing the text selection.
        /// </summary>
        private bool initialized;

        public frmPhoneMsg()
        {
            this.InitializeComponent();
            this.cbMessage.GotFocus += new EventHandler(this.cbMessage_GotFocus);
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            base.FormClosing += new FormClosingEventHandler(this.frmPhoneMsg_FormClosing);
            // Cancel is the default so a close by any route other than Send counts as a cancel in
            // FormClosing.
            base.DialogResult = DialogResult.Cancel;
        }

        public ICtiClient CtiApplication
        {
            get
            {
                return this.m_owner;
            }
            set
            {
                this.m_owner = value;
            }
        }

        public string Destination
        {
            get
            {
                return this.m_destination;
            }
            set
            {
                this.m_destination = value;
            }
        }

        public PhoneMsg Message
        {
            get
            {
                return this.m_message;
            }
        }

        public PhoneMsgList Templates
        {
            set
            {
                this.m_templates = value;
            }
        }

        public string Recipient
        {
            get
            {
                // Always an empty string; the chosen numbers are exposed through Recipients.
                return string.Empty;
            }
        }

        public StringCollection Recipients
        {
            get
            {
                return this.m_dests;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmPhoneMsg));
            this.pictureBox1 = new PictureBox();
            this.groupBox1 = new GroupBox();
            this.lbParties = new ListBox();
            this.label1 = new Button();
            this.groupBox2 = new GroupBox();
            this.cbMessage = new ComboBox();
            this.label2 = new Label();
            this.groupBox3 = new GroupBox();
            this.rbResp = new RadioButton();
            this.rbNoResp = new RadioButton();
            this.tbResponse4 = new TextBox();
            this.tbResponse3 = new TextBox();
            this.tbResponse2 = new TextBox();
            this.tbResponse1 = new TextBox();
            this.timer1 = new Timer(this.components);
            this.btnSend = new Button();
            this.btnCancel = new Button();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.groupBox1.Controls.Add(this.lbParties);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.ForeColor = Color.RoyalBlue;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.lbParties.FormattingEnabled = true;
            resources.ApplyResources(this.lbParties, "lbParties");
            this.lbParties.Name = "lbParties";
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = Color.Black;
            this.label1.Name = "label1";
            this.label1.Click += new EventHandler(this.label1_Click);
            this.groupBox2.Controls.Add(this.cbMessage);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.ForeColor = Color.RoyalBlue;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            resources.ApplyResources(this.cbMessage, "cbMessage");
            this.cbMessage.Name = "cbMessage";
            this.cbMessage.SelectedIndexChanged += new EventHandler(this.cbMessage_SelectedIndexChanged);
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = Color.Black;
            this.label2.Name = "label2";
            this.groupBox3.Controls.Add(this.rbResp);
            this.groupBox3.Controls.Add(this.rbNoResp);
            this.groupBox3.Controls.Add(this.tbResponse4);
            this.groupBox3.Controls.Add(this.tbResponse3);
            this.groupBox3.Controls.Add(this.tbResponse2);
            this.groupBox3.Controls.Add(this.tbResponse1);
            this.groupBox3.ForeColor = Color.RoyalBlue;
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            resources.ApplyResources(this.rbResp, "rbResp");
            this.rbResp.Checked = true;
            this.rbResp.Name = "rbResp";
            this.rbResp.TabStop = true;
            this.rbResp.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.rbNoResp, "rbNoResp");
            this.rbNoResp.Name = "rbNoResp";
            this.rbNoResp.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.tbResponse4, "tbResponse4");
            this.tbResponse4.Name = "tbResponse4";
            resources.ApplyResources(this.tbResponse3, "tbResponse3");
            this.tbResponse3.Name = "tbResponse3";
            resources.ApplyResources(this.tbResponse2, "tbResponse2");
            this.tbResponse2.Name = "tbResponse2";
            this.tbResponse2.TextChanged += new EventHandler(this.tbResponse2_TextChanged);
            resources.ApplyResources(this.tbResponse1, "tbResponse1");
            this.tbResponse1.Name = "tbResponse1";
            this.timer1.Interval = 50;
            resources.ApplyResources(this.btnSend, "btnSend");
            this.btnSend.Name = "btnSend";
            this.btnSend.Click += new EventHandler(this.btnSend_Click_1);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click_1);
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.GhostWhite;
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnSend);
            base.Controls.Add(this.groupBox3);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.pictureBox1);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmPhoneMsg";
            base.Load += new EventHandler(this.frmPhoneMsg_Load);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            base.ResumeLayout(false);
        }

        private void btnCancel_Click_1(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        /// <summary>
        /// Rejects a send with no recipients or with blank message text, then collects response
        /// prompts, builds m_message, and notifies the owner before closing.
        /// </summary>
        private void btnSend_Click_1(object sender, EventArgs e)
        {
            string messageText = this.cbMessage.Text.Trim();
            if (this.lbParties.Items.Count == 0)
            {
                MessageBox.Show(this, Strings.GetString("PhMsg_MsgBox1"), Strings.GetString("NoDestination"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.label1.Focus();
            }
            else if (messageText.Length == 0)
            {
                MessageBox.Show(this, Strings.GetString("PhMsg_MsgBox2"), Strings.GetString("NoMessage"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.cbMessage.Focus();
            }
            else
            {
                StringCollection strings = new StringCollection();
                // Prompts are gathered only when a response is wanted; the length test is on
                // untrimmed text, so a box holding only spaces adds an empty prompt.
                if (!this.rbNoResp.Checked)
                {
                    if (this.tbResponse1.Text.Length > 0)
                    {
                        strings.Add(this.tbResponse1.Text.Trim());
                    }
                    if (this.tbResponse2.Text.Length > 0)
                    {
                        strings.Add(this.tbResponse2.Text.Trim());
                    }
                    if (this.tbResponse3.Text.Length > 0)
                    {
                        strings.Add(this.tbResponse3.Text.Trim());
                    }
                    if (this.tbResponse4.Text.Length > 0)
                    {
                        strings.Add(this.tbResponse4.Text.Trim());
                    }
                }
                string[] strArray = new string[strings.Count];
                for (int i = 0; i < strArray.Length; i++)
                {
                    strArray[i] = strings[i];
                }
                string destination = string.Empty;
                // A single directly chosen extension uses the single-destination PhoneMsg
                // constructor, looking the number up in m_list by the display key shown in the
                // list box.
                if ((this.lbParties.Items.Count == 1) && (this.m_dests.Count == 1))
                {
                    string selected = this.lbParties.Items[0].ToString();
                    if (this.m_list.ContainsKey(selected))
                    {
                        destination = this.m_list[selected].Number;
                        this.m_message = new PhoneMsg(destination, messageText, strArray);
                    }
                }
                else
                {
                    // Each chosen group's member devices are added when they are extensions with a
                    // display and not already listed; others are logged and skipped. Example: with
                    // 201 already chosen and a group holding 201 and a display-less 202, m_dests
                    // is unchanged and 202 is logged.
                    for (int i = 0; i < this.m_grpDests.Count; i++)
                    {
                        BlfGroup group = this.m_blfGroups.FindByName(this.m_grpDests[i]);
                        if (group == null)
                        {
                            continue;
                        }
                        foreach (string deviceName in group.DeviceNames)
                        {
                            DeviceDescriptor descriptor = this.m_devs.Find(deviceName);
                            if (descriptor == null)
                            {
                                continue;
                            }
                            if ((descriptor.DeviceType == DeviceTypes.Extension) && descriptor.HasDisplay)
                            {
                                if (!this.m_dests.Contains(descriptor.Number))
                                {
                                    this.m_dests.Add(descriptor.Number);
                                }
                            }
                            else
                            {
                                LogUtil.Log("frmPhoneMsg.Send:  Skip BLF group device {0}", descriptor.Number);
                            }
                        }
                    }
                    this.m_message = new PhoneMsg(this.m_dests, messageText, strArray);
                }
                this.m_message.IgnoreResponse = this.rbNoResp.Checked;
                // OK is set before notifying the owner so it sees a real send and FormClosing does
                // not notify it a second time.
                base.DialogResult = DialogResult.OK;
                this.m_owner.ProcessPhoneMessage(this);
                base.Close();
            }
        }

        private void cbDestination_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.cbMessage.Enabled)
            {
                this.cbMessage.Enabled = true;
                this.cbMessage.Focus();
            }
            this.btnSend.Enabled = this.m_dests.Count > 0;
        }

        /// <summary>
        /// Focusing the message box selects its first &lt;...&gt; placeholder so typing replaces
        /// it.
        /// </summary>
        private void cbMessage_GotFocus(object sender, EventArgs e)
        {
            this.SetSelection();
        }

        /// <summary>
        /// Fills the response boxes from the chosen template's prompts, up to four, each cut to 8
        /// characters; boxes past the prompt count stay cleared.
        /// </summary>
        private void cbMessage_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.tbResponse1.ReadOnly = false;
            this.tbResponse2.ReadOnly = false;
            this.tbResponse3.ReadOnly = false;
            this.tbResponse4.ReadOnly = false;
            this.ClearResponses();
            // SelectedIndex indexes m_templates directly, which holds because Load adds the combo
            // items in template order.
            if (this.m_templates[this.cbMessage.SelectedIndex].Prompts.Count > 3)
            {
                this.tbResponse4.Text = this.getSubstring(this.m_templates[this.cbMessage.SelectedIndex].Prompts[3], 0, 8);
            }
            if (this.m_templates[this.cbMessage.SelectedIndex].Prompts.Count > 2)
            {
                this.tbResponse3.Text = this.getSubstring(this.m_templates[this.cbMessage.SelectedIndex].Prompts[2], 0, 8);
            }
            if (this.m_templates[this.cbMessage.SelectedIndex].Prompts.Count > 1)
            {
                this.tbResponse2.Text = this.getSubstring(this.m_templates[this.cbMessage.SelectedIndex].Prompts[1], 0, 8);
            }
            if (this.m_templates[this.cbMessage.SelectedIndex].Prompts.Count > 0)
            {
                this.tbResponse1.Text = this.getSubstring(this.m_templates[this.cbMessage.SelectedIndex].Prompts[0], 0, 8);
            }
            // The tick 50 ms later finds initialized set and runs SetSelection on the newly chosen
            // text once this handler has returned.
            this.timer1.Start();
        }

        private void ClearResponses()
        {
            this.tbResponse1.Clear();
            this.tbResponse2.Clear();
            this.tbResponse3.Clear();
            this.tbResponse4.Clear();
        }

        /// <summary>
        /// Trims, then keeps at most len characters from the first character: "  Accepted later "
        /// with len 8 gives "Accepted".
        /// </summary>
        private string getSubstring(string str, int start, int len)
        {
            string s = str.Trim();
            if (s.Length > len)
            {
                s = s.Substring(0, len);
            }
            return s;
        }

        /// <summary>
        /// Builds a checklist of every extension in key order followed by every BLF group,
        /// pre-checking current choices, and on OK rebuilds m_dests, m_grpDests and the list box
        /// from the checked rows.
        /// </summary>
        private void label1_Click(object sender, EventArgs e)
        {
            bool selected;
            string item;
            frmChkList list = new frmChkList();
            for (int i = 0; i < this.m_list.Count; i++)
            {
                selected = false;
                item = this.m_list.Keys[i];
                // m_sorted[i] is used for the number because it is in the same order as
                // m_list.Keys.
                selected = this.m_dests.Contains(this.m_sorted[i].Number);
                list.CheckedList.Items.Add(item, selected);
            }
            foreach (BlfGroup group in this.m_blfGroups)
            {
                item = group.Name;
                selected = this.m_grpDests.Contains(group.Name);
                list.CheckedList.Items.Add(item, selected);
            }
            list.Text = Strings.GetString("SelectRecipients");
            if (list.ShowDialog(this) == DialogResult.OK)
            {
                this.m_dests.Clear();
                this.m_grpDests.Clear();
                this.lbParties.Items.Clear();
                CheckedListBox.CheckedIndexCollection checkedIndices = list.CheckedList.CheckedIndices;
                foreach (int i in checkedIndices)
                {
                    // Rows below m_sorted.Count are devices; later rows are groups offset by that
                    // count, so with 5 devices checked row 6 is m_blfGroups[1].
                    if (i < this.m_sorted.Count)
                    {
                        this.m_dests.Add(this.m_sorted[i].Number);
                        this.lbParties.Items.Add(this.m_list.Keys[i]);
                    }
                    else
                    {
                        int index = i - this.m_sorted.Count;
                        if (index < this.m_blfGroups.Count)
                        {
                            this.m_grpDests.Add(this.m_blfGroups[index].Name);
                            this.lbParties.Items.Add(this.m_blfGroups[index].Name);
                        }
                    }
                }
            }
            list.Dispose();
            // Runs whether the chooser was confirmed or cancelled, so the send button always
            // reflects the current list.
            this.btnSend.Enabled = this.lbParties.Items.Count > 0;
            if (!this.cbMessage.Enabled)
            {
                this.cbMessage.Enabled = true;
                this.cbMessage.Focus();
            }
        }

        /// <summary>
        /// Puts the caret at the end, or, when the text holds a '&lt;' followed later by a '&gt;',
        /// selects that span: "Call &lt;name&gt; now" gives start 5, length 6, selecting
        /// "&lt;name&gt;".
        /// </summary>
        private void SetSelection()
        {
            this.cbMessage.SelectionStart = this.cbMessage.Text.Length;
            this.cbMessage.SelectionLength = 0;
            int index = this.cbMessage.Text.IndexOf('<');
            if (index >= 0)
            {
                int closeIndex = this.cbMessage.Text.IndexOf('>', index);
                if (closeIndex > index)
                {
                    this.cbMessage.SelectionStart = index;
                    this.cbMessage.SelectionLength = (closeIndex - index) + 1;
                }
            }
        }

        private void tbResponse2_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// One-shot: the first tick after Load focuses the recipient button and disables the
        /// message box when no recipient is preselected, otherwise focuses the message box; later
        /// ticks come from template changes and place the selection.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.timer1.Stop();
            if (!this.initialized)
            {
                this.initialized = true;
                if (this.lbParties.Items.Count == 0)
                {
                    this.cbMessage.Enabled = false;
                    this.label1.Focus();
                }
                else
                {
                    this.cbMessage.Enabled = true;
                    this.cbMessage.Focus();
                }
            }
            else
            {
                this.SetSelection();
            }
        }

        private void frmPhoneMsg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A cancel or window close still hands the form to the owner; the OK path already did
            // so in Send.
            if (base.DialogResult != DialogResult.OK)
            {
                this.m_owner.ProcessPhoneMessage(this);
            }
        }

        /// <summary>
        /// Fills the device list, preselected recipient, BLF groups and templates from the owner;
        /// any error is logged and the send button and timer are still set up afterwards.
        /// </summary>
        private void frmPhoneMsg_Load(object sender, EventArgs e)
        {
            int index = -1;
            this.m_sorted = new DeviceDescriptorList();
            try
            {
                // The picture is copied, swapped for another resource when the owner is type B,
                // and magenta is made transparent.
                Bitmap img = new Bitmap(pictureBox1.BackgroundImage);
                if (this.m_owner.IsTypeB)
                {
                    img = new Bitmap(CtiClientCommon.Properties.Resources.B_PhMsg48);
                }
                img.MakeTransparent(Color.Magenta);
                pictureBox1.BackgroundImage = img;

                this.m_devs = this.m_owner.GetDevices();
                this.m_templates = this.m_owner.GetPhoneMsgTemplates();
                this.lbParties.Items.Clear();
                // Only extensions are listed; a key already present is skipped, so the first
                // device producing it wins, and a device whose number equals Destination is
                // preselected.
                for (int i = 0; i < this.m_devs.Count; i++)
                {
                    if (this.m_devs[i].DeviceType == DeviceTypes.Extension)
                    {
                        string key = this.m_devs[i].Number;
                        ContactItem ci = m_owner.FindContactByPhone(key);
                        if (ci != null)
                        {
                            string dispName = ci.Name.ToString();
                            if (!string.IsNullOrEmpty(dispName))
                            {
                                key = ci.Name.ToString() + " - " + key;
                            }
                        }
                        if (!this.m_list.ContainsKey(key))
                        {
                            this.m_list.Add(key, this.m_devs[i]);
                            if (!string.IsNullOrEmpty(this.m_destination) && (this.m_devs[i].Number == this.m_destination))
                            {
                                this.lbParties.Items.Add(key);
                                this.m_dests.Add(this.m_devs[i].Number);
                            }
                        }
                    }
                }
                index = -1;
                this.btnSend.Enabled = false;
                for (int i = 0; i < this.m_list.Count; i++)
                {
                    string key = this.m_list.Keys[i];
                    DeviceDescriptor device = this.m_list[key];
                    this.m_sorted.Add(device);
                }
                m_blfGroups = new BlfGroupList();
                // Groups whose UniqueID is "All" or "Trunks", compared without case, are left out
                // of the chooser.
                foreach (BlfGroup g in m_owner.BlfGroups)
                {
                    if (String.Compare(g.UniqueID, "All", true) == 0)
                    {
                        LogUtil.Log("frmPhoneMsg:  Skip All BLF Group");
                        continue;
                    }
                    else if (System.String.Compare(g.UniqueID, "Trunks", true) == 0)
                    {
                        LogUtil.Log("frmPhoneMsg:  Skip Trunks BLF Group");
                        continue;
                    }
                    else
                    {
                        m_blfGroups.Add(g);
                    }
                }
                this.cbMessage.Items.Clear();
                this.cbMessage.Text = string.Empty;
                this.ClearResponses();
                if (this.m_templates != null)
                {
                    for (int i = 0; i < this.m_templates.Count; i++)
                    {
                        this.cbMessage.Items.Add(this.m_templates[i].Message);
                    }
                    if (this.cbMessage.Items.Count > 0)
                    {
                        // Only the text of the first template is placed; SelectedIndex is not set,
                        // so its prompts are not loaded until a template is picked.
                        this.cbMessage.Text = this.cbMessage.Items[0].ToString();
                        if (index >= 0)
                        {
                            this.cbMessage.Focus();
                        }
                    }
                }
                this.tbResponse1.ReadOnly = false;
                this.tbResponse2.ReadOnly = false;
                this.tbResponse3.ReadOnly = false;
                this.tbResponse4.ReadOnly = false;

            }
            catch (Exception ex)
            {
                LogUtil.Log("frmPhoneMsg_Load Error: " + ex.Message);
            }

            // Send starts enabled only when Load preselected a recipient; clearing initialized
            // makes the first tick set the first focus.
            this.btnSend.Enabled = (this.lbParties.Items.Count > 0);
            this.initialized = false;
            this.timer1.Start();
        }
    }
}
