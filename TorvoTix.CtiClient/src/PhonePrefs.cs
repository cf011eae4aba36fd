/*
 * A preferences page that edits a phone type and two module flags, one of which is the Option
 * Module 16 flag. The private fields hold the values, and the controls only mirror them.
 * Initialize loads the fields from the owner's CygnusSettings and then calls CancelChanges, which
 * copies the fields into the controls. UpdatePreferences copies the controls back into the fields,
 * and the public properties read those fields. CtiOwner must be set before Initialize, or the
 * fields keep their current values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElriNia;
using CtiClientCommon;
using TorvoTix.CtiClient;
namespace TorvoTix.CtiClient {
    ///<summary>Personal preferences.</summary>
    public class PhonePrefs : System.Windows.Forms.UserControl, CtiClientCommon.IPreferences {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbType;
        private System.Windows.Forms.RadioButton rbJpn24;
        private System.Windows.Forms.RadioButton rbUS24;
        private System.Windows.Forms.GroupBox gbOptions;
        private System.Windows.Forms.CheckBox chkDss60;
        private System.Windows.Forms.CheckBox chkOpt16;
        private System.Windows.Forms.RadioButton rbUSB24;
        // Member variables
        private CtiClientCommon.ICtiClient m_owner;
        private CygSettings m_settings;
        /// <summary>
        /// Returned by PreferenceName, and nothing in this class changes it.
        /// </summary>
        private string prefName = "PhoneImage";
        /// <summary>
        /// Starts empty rather than null, because CancelChanges calls Equals on it. An empty or
        /// unknown type matches no tag and leaves the radio buttons as they are.
        /// </summary>
        private string m_phoneType = string.Empty;
        private bool m_opt16;
        private bool m_dss60;
        /// <summary>
        /// The type group is hidden, but its radio buttons still carry the type through their Tag
        /// values.
        /// </summary>
        public PhonePrefs() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Only JPN phones for now
            this.gbType.Visible = false;
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing) {
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows.Forms designer generated code
        /// <summary>
        /// Each radio button's Tag holds the exact string that is stored in m_phoneType. Text, size
        /// and position come from the resource file.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhonePrefs));
            this.gbType = new System.Windows.Forms.GroupBox();
            this.rbUSB24 = new System.Windows.Forms.RadioButton();
            this.rbUS24 = new System.Windows.Forms.RadioButton();
            this.rbJpn24 = new System.Windows.Forms.RadioButton();
            this.gbOptions = new System.Windows.Forms.GroupBox();
            this.chkDss60 = new System.Windows.Forms.CheckBox();
            this.chkOpt16 = new System.Windows.Forms.CheckBox();
            this.gbType.SuspendLayout();
            this.gbOptions.SuspendLayout();
            this.SuspendLayout();
            // gbType
            this.gbType.Controls.Add(this.rbUSB24);
            this.gbType.Controls.Add(this.rbUS24);
            this.gbType.Controls.Add(this.rbJpn24);
            resources.ApplyResources(this.gbType, "gbType");
            this.gbType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbType.Name = "gbType";
            this.gbType.TabStop = false;
            // rbUSB24
            resources.ApplyResources(this.rbUSB24, "rbUSB24");
            this.rbUSB24.Name = "rbUSB24";
            this.rbUSB24.TabStop = true;
            this.rbUSB24.Tag = "B-24";
            this.rbUSB24.UseVisualStyleBackColor = true;
            this.rbUSB24.CheckedChanged += new System.EventHandler(this.rbUSB24_CheckedChanged);
            // rbUS24
            resources.ApplyResources(this.rbUS24, "rbUS24");
            this.rbUS24.Name = "rbUS24";
            this.rbUS24.TabStop = true;
            this.rbUS24.Tag = "A-24";
            this.rbUS24.UseVisualStyleBackColor = true;
            this.rbUS24.CheckedChanged += new System.EventHandler(this.rbUS24_CheckedChanged);
            // rbJpn24
            resources.ApplyResources(this.rbJpn24, "rbJpn24");
            this.rbJpn24.Name = "rbJpn24";
            this.rbJpn24.TabStop = true;
            this.rbJpn24.Tag = "AJ-24";
            this.rbJpn24.UseVisualStyleBackColor = true;
            this.rbJpn24.CheckedChanged += new System.EventHandler(this.rbJpn24_CheckedChanged);
            // gbOptions
            this.gbOptions.Controls.Add(this.chkDss60);
            this.gbOptions.Controls.Add(this.chkOpt16);
            resources.ApplyResources(this.gbOptions, "gbOptions");
            this.gbOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.TabStop = false;
            // chkDss60
            resources.ApplyResources(this.chkDss60, "chkDss60");
            this.chkDss60.Name = "chkDss60";
            this.chkDss60.UseVisualStyleBackColor = true;
            // chkOpt16
            resources.ApplyResources(this.chkOpt16, "chkOpt16");
            this.chkOpt16.Name = "chkOpt16";
            this.chkOpt16.UseVisualStyleBackColor = true;
            this.chkOpt16.CheckedChanged += new System.EventHandler(this.chkOpt16_CheckedChanged);
            // PhonePrefs
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.gbOptions);
            this.Controls.Add(this.gbType);
            this.Name = "PhonePrefs";
            this.gbType.ResumeLayout(false);
            this.gbType.PerformLayout();
            this.gbOptions.ResumeLayout(false);
            this.gbOptions.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        #region Member variables and Properties
        ///<summary>The owning client.</summary>
        public virtual CtiClientCommon.ICtiClient CtiOwner {
            get {
                return this.m_owner;
            }
            set {
                m_owner = value;
            }
        }
        ///<summary>The phone type.</summary>
        public string PhoneType {
            get {
                return m_phoneType;
            }
            set {
                m_phoneType = value;
            }
        }
        ///<summary>Flag to indicate whether the Cygnus phone has Option Module 16.</summary>
        public bool OptionModule16 {
            get {
                return m_opt16;
            }
            set {
                m_opt16 = value;
            }
        }
        ///<summary>Flag to indicate whether the Office Phone has DSS60 module.</summary>
        public bool DssModule {
            get {
                return m_dss60;
            }
            set {
                m_dss60 = value;
            }
        }
        #endregion


        #region IPreferences Members
        ///<summary>Preferences key.</summary>
        public string PreferenceName {
            get {
                return prefName;
            }
        }
        ///<summary>Visible property.</summary>
        public bool Hidden {
            get {
                return this.Visible;
            }
            set {
                this.Visible = value;
            }
        }
        /// <summary>
        /// Loads the fields from the owner, then syncs the controls to them.
        /// </summary>
        public virtual void Initialize() {
            // Intial values
            if(this.m_owner != null) {
                this.m_phoneType = this.m_owner.CygnusSettings.PhoneType;
                this.m_dss60 = this.m_owner.CygnusSettings.DssModule;
                this.m_opt16 = this.m_owner.CygnusSettings.OptionModule;
                this.m_settings = this.m_owner.CygnusSettings;
                // The type "B-24" first checks rbJpn24 here. CancelChanges then checks rbUSB24,
                // whose Tag matches, and that unchecks rbJpn24 because the two share a group box.
                if(m_phoneType.StartsWith("AJ") || m_phoneType.StartsWith("B")) {
                    this.rbJpn24.Checked = true;
                    this.rbUS24.Checked = false;
                }
            }
            // Runs even without an owner, so the controls always end up reflecting the fields.
            this.CancelChanges();
        }

        /// <summary>
        /// Only rbJpn24 and rbUS24 are tested. If rbUSB24 is the checked button, m_phoneType keeps
        /// its previous value. The method always returns true.
        /// </summary>
        public bool UpdatePreferences() {
            if(rbJpn24.Checked) {
                m_phoneType = (string)rbJpn24.Tag;
            } else if(rbUS24.Checked) {
                m_phoneType = (string)rbUS24.Tag;
            }
            m_opt16 = chkOpt16.Checked;
            m_dss60 = chkDss60.Checked;
            return true;
        }
        /// <summary>
        /// Reverts the controls to the stored field values. Equals(object) compares the string
        /// contents of each Tag.
        /// </summary>
        public void CancelChanges() {
            if(m_phoneType.Equals(rbJpn24.Tag)) {
                rbJpn24.Checked = true;
            } else if(m_phoneType.Equals(rbUS24.Tag)) {
                rbUS24.Checked = true;
            } else if(m_phoneType.Equals(rbUSB24.Tag)) {
                rbUSB24.Checked = true;
            }
            chkDss60.Checked = m_dss60;
            chkOpt16.Checked = m_opt16;
        }
        #endregion



        /// <summary>
        /// Both check boxes are enabled when this type is selected. Nothing in this class disables
        /// them.
        /// </summary>
        private void rbUS24_CheckedChanged(object sender, System.EventArgs e) {
            if(rbUS24.Checked) {
                chkOpt16.Enabled = true;
                chkDss60.Enabled = true;
            }
        }

        private void rbJpn24_CheckedChanged(object sender, System.EventArgs e) {
            if(rbJpn24.Checked) {
                chkOpt16.Enabled = true;
                chkDss60.Enabled = true;
            }
        }

        private void chkOpt16_CheckedChanged(object sender, System.EventArgs e) {

        }

        private void rbUSB24_CheckedChanged(object sender, System.EventArgs e) {
        }
    }
}
