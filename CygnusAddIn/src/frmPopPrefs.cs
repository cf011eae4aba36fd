/*
 * Preferences dialog whose choices callers set and read through properties that map directly onto
 * controls. The choices are an activation mode (Ring, Answer or Disabled), a call filter (External
 * or All), CTI enable and auto start, and a contact folder. The caller reads the results after OK
 * or Cancel closes the dialog with the matching DialogResult. The constructor localizes texts by
 * walking the control tree. The pick and reinitialize buttons only record results in fields for
 * the caller to read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using Constants;

namespace CygnusAddIn
{
    /// <summary>
    /// Summary description for frmPopPrefs.
    /// </summary>
    internal class frmPopPrefs : System.Windows.Forms.Form
    {
        /// <summary>
        /// Supplies the folder picker; while it is null, the pick button does nothing.
        /// </summary>
        internal OutlookMapper m_mapper = null;
        /// <summary>
        /// Set by the reinitialize button and never cleared by this form, so it reports whether
        /// that button was pressed at any point in the form's life.
        /// </summary>
        internal bool m_reinit = false;

        #region Properties
        public bool CtiEnabled
        {
            get { return this.chkCtiEnable.Checked; }
            set { this.chkCtiEnable.Checked = value; }
        }

        public bool AutoStartApplication
        {
            get { return this.chkAutoStart.Checked; }
            set { this.chkAutoStart.Checked = value; }
        }

        public bool Reinitialize
        {
            get { return m_reinit; }
        }

        /// <summary>
        /// Ring, Answer and Disabled share one group box, so checking one unchecks the others;
        /// setting one to false does not check another.
        /// </summary>
        public bool PopRinging
        {
            get { return this.rbRing.Checked; }
            set { this.rbRing.Checked = value; }
        }

        public bool PopAnswer
        {
            get { return this.rbAnswer.Checked; }
            set { this.rbAnswer.Checked = value; }
        }

        public bool PopDisabled
        {
            get { return this.rbDisabled.Checked; }
            set { this.rbDisabled.Checked = value; }
        }

        /// <summary>
        /// All and External form a second, independent group; the designer starts the form with
        /// Ring and External checked.
        /// </summary>
        public bool PopAllCalls
        {
            get { return this.rbAll.Checked; }
            set { this.rbAll.Checked = value; }
        }

        public bool PopExternal
        {
            get { return this.rbExternal.Checked; }
            set { this.rbExternal.Checked = value; }
        }

        public void SetTrialExpired(bool expired)
        {
            // Expiry forces Disabled and locks the other activation and filter choices; clearing
            // expiry re-enables them but keeps the current selection.
            if (expired)
            {
                this.rbDisabled.Checked = true;
            }
            this.rbExternal.Enabled = !expired;
            this.rbAll.Enabled = !expired;
            this.rbAnswer.Enabled = !expired;
            this.rbRing.Enabled = !expired;
        }

        public void SetStatus(string status)
        {
            lblStatus.Text = Strings.Format(Strings.GetString("AddinStatus"), status);
        }

        public OutlookMapper ScreenPop
        {
            get { return m_mapper; }
            set { this.m_mapper = value; }
        }

        public string ContactFolder      // property
        {
            get { 
                return m_folder; }
            set { 
                this.m_folder = value;
            }
        }
        /// <summary>
        /// Filled by the pick button, where whatever PickFolder returns replaces the previous
        /// value.
        /// </summary>
        internal string m_folder = String.Empty;

        #endregion

        #region Constructor
        public frmPopPrefs()
        {
            InitializeComponent();

            TorvoTix.UdpEvent.LogUtil.Log("frmPopPrefs.Localize for locale {0}", System.Globalization.CultureInfo.CurrentUICulture.Name);
            this.Localize(this);
        }
        #endregion

        internal void Localize(Control container)
        {
            string name;
            foreach (Control c in container.Controls)
            {
                // Keys take the form "CygnusAddIn.<form name>.<control name>.Text", for example
                // "CygnusAddIn.frmPopPrefs.btnOK.Text"; a control with no matching string keeps
                // its resource text.
                name = "CygnusAddIn." + this.Name + "." + c.Name + ".Text";
                if (Strings.HasString(name))
                {
                    c.Text = Strings.GetString(name);
                }
                // Recursing into group boxes and the button panel reaches the nested buttons,
                // radio buttons and checkboxes as well.
                if (c.HasChildren)
                {   // recursive call to localize any children controls
                    this.Localize(c);
                }
            }
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region InitializeComponent

        private System.Windows.Forms.GroupBox gbActivation;
        private System.Windows.Forms.RadioButton rbAnswer;
        private System.Windows.Forms.RadioButton rbRing;
        private System.Windows.Forms.RadioButton rbDisabled;
        private System.Windows.Forms.GroupBox gbFilter;
        private System.Windows.Forms.RadioButton rbExternal;
        private System.Windows.Forms.RadioButton rbAll;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPick;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.GroupBox gbCti;
        private System.Windows.Forms.CheckBox chkCtiEnable;
        private System.Windows.Forms.Button btnReinit;
        private System.Windows.Forms.CheckBox chkAutoStart;
        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPopPrefs));
            this.gbActivation = new System.Windows.Forms.GroupBox();
            this.btnPick = new System.Windows.Forms.Button();
            this.rbDisabled = new System.Windows.Forms.RadioButton();
            this.rbAnswer = new System.Windows.Forms.RadioButton();
            this.rbRing = new System.Windows.Forms.RadioButton();
            this.gbFilter = new System.Windows.Forms.GroupBox();
            this.rbExternal = new System.Windows.Forms.RadioButton();
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gbCti = new System.Windows.Forms.GroupBox();
            this.chkAutoStart = new System.Windows.Forms.CheckBox();
            this.btnReinit = new System.Windows.Forms.Button();
            this.chkCtiEnable = new System.Windows.Forms.CheckBox();
            this.gbActivation.SuspendLayout();
            this.gbFilter.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.gbCti.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbActivation
            // 
            this.gbActivation.Controls.Add(this.btnPick);
            this.gbActivation.Controls.Add(this.rbDisabled);
            this.gbActivation.Controls.Add(this.rbAnswer);
            this.gbActivation.Controls.Add(this.rbRing);
            resources.ApplyResources(this.gbActivation, "gbActivation");
            this.gbActivation.Name = "gbActivation";
            this.gbActivation.TabStop = false;
            // 
            // btnPick
            // 
            resources.ApplyResources(this.btnPick, "btnPick");
            this.btnPick.Name = "btnPick";
            this.btnPick.Click += new System.EventHandler(this.btnPick_Click);
            // 
            // rbDisabled
            // 
            resources.ApplyResources(this.rbDisabled, "rbDisabled");
            this.rbDisabled.Name = "rbDisabled";
            // 
            // rbAnswer
            // 
            resources.ApplyResources(this.rbAnswer, "rbAnswer");
            this.rbAnswer.Name = "rbAnswer";
            // 
            // rbRing
            // 
            resources.ApplyResources(this.rbRing, "rbRing");
            this.rbRing.Checked = true;
            this.rbRing.Name = "rbRing";
            this.rbRing.TabStop = true;
            // 
            // gbFilter
            // 
            this.gbFilter.Controls.Add(this.rbExternal);
            this.gbFilter.Controls.Add(this.rbAll);
            resources.ApplyResources(this.gbFilter, "gbFilter");
            this.gbFilter.Name = "gbFilter";
            this.gbFilter.TabStop = false;
            // 
            // rbExternal
            // 
            resources.ApplyResources(this.rbExternal, "rbExternal");
            this.rbExternal.Checked = true;
            this.rbExternal.Name = "rbExternal";
            this.rbExternal.TabStop = true;
            // 
            // rbAll
            // 
            resources.ApplyResources(this.rbAll, "rbAll");
            this.rbAll.Name = "rbAll";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.lblStatus);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOK);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // gbCti
            // 
            this.gbCti.Controls.Add(this.chkAutoStart);
            this.gbCti.Controls.Add(this.btnReinit);
            this.gbCti.Controls.Add(this.chkCtiEnable);
            resources.ApplyResources(this.gbCti, "gbCti");
            this.gbCti.Name = "gbCti";
            this.gbCti.TabStop = false;
            // 
            // chkAutoStart
            // 
            resources.ApplyResources(this.chkAutoStart, "chkAutoStart");
            this.chkAutoStart.Name = "chkAutoStart";
            this.chkAutoStart.UseVisualStyleBackColor = true;
            // 
            // btnReinit
            // 
            resources.ApplyResources(this.btnReinit, "btnReinit");
            this.btnReinit.Name = "btnReinit";
            this.btnReinit.Click += new System.EventHandler(this.btnReinit_Click);
            // 
            // chkCtiEnable
            // 
            resources.ApplyResources(this.chkCtiEnable, "chkCtiEnable");
            this.chkCtiEnable.Name = "chkCtiEnable";
            this.chkCtiEnable.UseVisualStyleBackColor = true;
            this.chkCtiEnable.CheckedChanged += new System.EventHandler(this.chkCtiEnable_CheckedChanged);
            // 
            // frmPopPrefs
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.gbFilter);
            this.Controls.Add(this.gbActivation);
            this.Controls.Add(this.gbCti);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPopPrefs";
            this.Load += new System.EventHandler(this.frmPopPrefs_Load);
            this.gbActivation.ResumeLayout(false);
            this.gbActivation.PerformLayout();
            this.gbFilter.ResumeLayout(false);
            this.gbFilter.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.gbCti.ResumeLayout(false);
            this.gbCti.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion InitializeComponent

        #region Event Handlers
        private void btnPick_Click(object sender, System.EventArgs e)
        {
            if (m_mapper != null)
            {
                m_folder = m_mapper.PickFolder();
            }
        }

        private void frmPopPrefs_Load(object sender, System.EventArgs e)
        {

        }

        private void btnReinit_Click(object sender, System.EventArgs e)
        {
            m_reinit = true;
        }

        private void chkCtiEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            // Auto start can be changed only while CTI is checked; this runs only when the checked
            // state actually changes, including changes made through CtiEnabled.
            chkAutoStart.Enabled = chkCtiEnable.Checked;
        }
        #endregion
    }
}
