/*
 * A dialog where the user picks the remote number for a spy, coach or monitor operation from one
 * of three sources: parties on current non-trunk calls, numbers in the contact directory, or the
 * shared most-recently-used list, which is the only list that also accepts typed text. Setup fills
 * the three combo boxes and checks a radio button. Each combo box checks its own radio button when
 * it gets focus or its selection changes. SelectedParty returns the text of the combo box that
 * matches the checked radio button. Start and Cancel close the dialog with OK or Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElriNia;
using TorvoTix.Directory;
using System.Collections.Specialized;
using CtiClientCommon.Properties;

namespace CtiClientCommon
{
    /// <summary>
    /// Window to choose remote extension for spy, coach or monitor
    /// operations
    /// </summary>
    public class frmRmtChoose : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be 
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRmtChoose));
            this.label1 = new System.Windows.Forms.Label();
            this.rbTalking = new System.Windows.Forms.RadioButton();
            this.rbDir = new System.Windows.Forms.RadioButton();
            this.rbExt = new System.Windows.Forms.RadioButton();
            this.cbTalk = new System.Windows.Forms.ComboBox();
            this.cbDir = new System.Windows.Forms.ComboBox();
            this.cbExt = new System.Windows.Forms.ComboBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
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
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // frmRmtChoose
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(45)))), ((int)(((byte)(75)))));
            this.BackgroundImage = global::CtiClientCommon.Properties.Resources.WindowBack;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.cbExt);
            this.Controls.Add(this.cbDir);
            this.Controls.Add(this.cbTalk);
            this.Controls.Add(this.rbExt);
            this.Controls.Add(this.rbDir);
            this.Controls.Add(this.rbTalking);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmRmtChoose";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbTalking;
        private System.Windows.Forms.RadioButton rbDir;
        private System.Windows.Forms.RadioButton rbExt;
        private System.Windows.Forms.ComboBox cbTalk;
        private System.Windows.Forms.ComboBox cbDir;
        private System.Windows.Forms.ComboBox cbExt;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnCancel;

        private ICtiClient m_client;

        public frmRmtChoose()
        {
            InitializeComponent();
            cbExt.GotFocus += new EventHandler(cbExt_GotFocus);
            cbTalk.GotFocus += new EventHandler(cbTalk_GotFocus);
            cbDir.GotFocus += new EventHandler(cbDir_GotFocus);
            // Overrides the designer's false, so the dialog appears in the taskbar.
            this.ShowInTaskbar = true;
        }

        /// <summary>
        /// Switches to the light theme: the background image is replaced, and the combo boxes,
        /// label and radio buttons all take cbExt's black-on-light-gray colors, so changing those
        /// two lines changes the whole scheme.
        /// </summary>
        public void SetTypeB()
        {
            this.BackgroundImage = new Bitmap(Resources.TypeBWindowBack);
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

        /// <summary>
        /// Entering a combo box selects its source, so the user never has to click the radio button
        /// first.
        /// </summary>
        void cbDir_GotFocus(object sender, EventArgs e)
        {
            rbDir.Checked = true;
        }

        void cbTalk_GotFocus(object sender, EventArgs e)
        {
            rbTalking.Checked = true;
        }

        void cbExt_GotFocus(object sender, EventArgs e)
        {
            rbExt.Checked = true;
        }

        /// <summary>
        /// Fill lists according to CTI state data
        /// </summary>
        /// <param name="client">Client to be used for data</param>
        public void Setup(ICtiClient client)
        {
            m_client = client;
            if (client.MainForm != null)
            {
                Icon = client.MainForm.Icon;
            }
            // The client is cast to ITelephonyApplication here and below, so it must also
            // implement that interface or the cast throws InvalidCastException.
            CallEntryList calls = ((ITelephonyApplication)client).CallEntries;
            String party = null;
            if (((ITelephonyApplication)m_client).IsTypeB)
            {
                SetTypeB();
            }
            cbTalk.Items.Clear();
            cbDir.Items.Clear();
            cbExt.Items.Clear();
            foreach (CallDescriptor call in ((ITelephonyApplication)client).Calls)
            {
                // Only calls with a Trunk of zero or below are offered; for an inbound call the
                // party is the caller, for an outbound call it is the called number, and calls
                // with a null or empty number are skipped.
                if (call.Trunk <= 0)
                {
                    if (call.Inbound)
                    {
                        party = call.CallerID;
                    }
                    else
                    {
                        party = call.CalledID;
                    }
                    if ((party != null) && (party.Length > 0))
                    {
                        cbTalk.Items.Add(party);
                    }
                }
            }
            if (cbTalk.Items.Count > 0)
            {
                // This also fires cbTalk_SelectedIndexChanged, which checks rbTalking, matching
                // the choice made below.
                cbTalk.SelectedIndex = 0;
            }
            ContactList dir = ((ITelephonyApplication)client).Contacts;
            StringCollection parties = new StringCollection();
            foreach (ContactItem item in dir)
            {
                // The StringCollection removes duplicates, so a number shared by several contacts
                // appears once; no item is selected in cbDir.
                if (!parties.Contains(item.Number))
                {
                    parties.Add(item.Number);
                    cbDir.Items.Add(item.Number);
                }
            }
            if (cbTalk.Items.Count > 0)
            {
                rbTalking.Checked = true;
            }
            else
            {
                // With no call parties, the talking option is disabled and the directory option is
                // checked, even if the directory list is empty.
                cbTalk.Enabled = false;
                rbTalking.Enabled = false;
                rbDir.Checked = true;
            }
            for (int i = 0; i < client.CurSettings.SharedMru.Count; i++)
            {
                cbExt.Items.Add(client.CurSettings.SharedMru[i]);
            }
            if (cbExt.Items.Count > 0)
            {
                // The handler is detached while the first MRU entry is selected, because it would
                // otherwise check rbExt and override the talking or directory choice made above.
                cbExt.SelectedIndexChanged -= new EventHandler(this.cbExt_SelectedIndexChanged);
                cbExt.SelectedIndex = 0;
                cbExt.SelectedIndexChanged += new EventHandler(this.cbExt_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// True if user has chosen one party on the line
        /// </summary>
        public Boolean IsCall
        {
            get { return rbTalking.Checked; }
        }
        /// <summary>
        /// True if user has chosen an item from the directory
        /// </summary>
        public Boolean IsDirectory
        {
            get { return rbDir.Checked; }
        }
        /// <summary>
        /// The number chosen by the user, whether by text entry or by
        /// one of the radio options
        /// </summary>
        public String SelectedParty
        {
            get
            {
                // Returns null when no radio button is checked, which is the case before Setup
                // runs; with rbExt checked, the text may have been typed rather than chosen from
                // the list.
                String party = null;
                if (rbTalking.Checked)
                {
                    party = cbTalk.Text;
                }
                else if (rbDir.Checked)
                {
                    party = cbDir.Text;
                }
                else if (rbExt.Checked)
                {
                    party = cbExt.Text;
                }
                return party;
            }
        }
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


    }
}
