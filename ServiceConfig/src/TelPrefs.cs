/*
 * Edits telephony preferences: paging digits, feature access codes and blind transfer. Setup
 * copies values from a ConfigSettings into the controls and keeps that object, and Commit writes
 * the paging and transfer choices back into it, so Setup with non-null settings must come before
 * Commit. Feature codes are listed with each FeatureCode in its item's Tag, and the text box edits
 * the selected one. The fetch button replaces the list with codes from OMHelper, using the
 * CygSettings connection values. The code box becomes read-only once a fetch time is known.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

using ElriNia;
using TorvoTix.UdpEvent;
using Constants;

namespace ServiceConfig
{
    public class TelPrefs : UserControl
    {
        #region Variables

        /// <summary>
        /// Replaced by Setup from the PBX settings and by a successful fetch from
        /// OMHelper.CurrentSettings; the list view is rebuilt from it each time.
        /// </summary>
        public FeatureCode[] AllFeatureCodes;
        private CygSettings m_settings;
        private ConfigSettings m_configSettings;        // from PBX
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox7;
        private RadioButton rbTwoDigit;
        private RadioButton rbOneDigit;
        private GroupBox groupBox1;
        private ListView lvFeatures;
        private ColumnHeader columnHeader1;
        private TextBox tbFeatureCode;
        private Label label2;
        private Button btnFetch;
        private Label txtDate;
        private Label lblDate;
        private GroupBox gbHeadset;
        private CheckBox chkHeadset;
        private GroupBox gbTransfer;
        private CheckBox chkBlindTransfer;

        #endregion Variables

        public TelPrefs()
        {
            InitializeComponent();
            this.tbFeatureCode.KeyUp += new KeyEventHandler(this.tbFeatureCode_KeyUp);

            // The headset group is hidden here, while UseHeadset still reads and writes its check
            // box.
            gbHeadset.Visible = false;
        }
		
		public ElriNia.CygSettings OMSettings
		{
			get
			{
				return m_settings;
			}
			set
			{
				// A null value is stored without touching the controls; otherwise fetch is enabled
				// and the code box made read-only only when IsOMAvailable holds.
				m_settings = value;
				if (m_settings != null)
				{
					btnFetch.Enabled = IsOMAvailable;
					tbFeatureCode.ReadOnly = IsOMAvailable;
				}
			}
		}
		public ElriNia.ConfigSettings PbxSettings
		{
			get
			{
				return m_configSettings;
			}
            set
            {
                m_configSettings = value;
            }
		}

        public bool OneDigitPage
        {
            get { return rbOneDigit.Checked; }
        }

        public bool UseHeadset
        {
            get { return chkHeadset.Checked; }
            set { chkHeadset.Checked = value; }
        }

        /// <summary>
        /// Inverted: a checked box means blind transfer is off, so setting true clears the box and
        /// reading an unchecked box gives true.
        /// </summary>
        public bool UseBlindTransfer
        {
            get { return !chkBlindTransfer.Checked; }
            set { chkBlindTransfer.Checked = !value; }
        }

        public void Commit()
        {
            m_configSettings.UseBlindTransfer = UseBlindTransfer;

            // One digit stores 9 zones and two digits store 64; these are the values Setup reads
            // back.
            if (OneDigitPage)
            {
                m_configSettings.InternalPagingZones = 9;
            }
            else
            {
                m_configSettings.InternalPagingZones = 64;
            }
        }

        internal bool IsOMAvailable
        {
            get
            {
                // All four connection values must be set and the port positive; m_settings itself
                // must be non-null or this throws.
                return   !string.IsNullOrEmpty(m_settings.ServerIP)
                      && !string.IsNullOrEmpty(m_settings.OMPassword)
                      && !string.IsNullOrEmpty(m_settings.OMUser)
                      && m_settings.OMPort > 0;
            }
        }

        public bool Setup(ElriNia.ConfigSettings pbxSettings, ElriNia.CygSettings omSettings)
        {
            bool bRetVal = false;

            try
            {
                // omSettings is stored even when pbxSettings is null, in which case the controls
                // are left as they were and false is returned.
                m_settings = omSettings;
                if (pbxSettings != null)
                {
                    m_configSettings = pbxSettings;
                    AllFeatureCodes = m_configSettings.AllFeatureCodes;
                    SetupFeatureCodes();
                    
                    // Only exactly 64 selects two digits; any other stored count, such as 32,
                    // shows as one digit and a later Commit writes 9.
                    if (m_configSettings.InternalPagingZones == 64)
                    {
                        rbTwoDigit.Checked = true;
                        rbOneDigit.Checked = false;
                    }
                    else
                    {
                        rbTwoDigit.Checked = false;
                        rbOneDigit.Checked = true;
                    }

                    DateTime lastFetchTime = DateTime.MinValue;
                    lastFetchTime = OMHelper.LastFetchTime;

                    btnFetch.Enabled = IsOMAvailable;

                    txtDate.Visible = true;
                    // MinValue marks that no fetch has happened, so the code box stays editable
                    // and the date shows the localized Never text; after a fetch the codes become
                    // read-only.
                    if (lastFetchTime.Equals(DateTime.MinValue))
                    {
                        txtDate.Text = Strings.GetString("Never");
                        tbFeatureCode.ReadOnly = false;
                    }
                    else
                    {
                        txtDate.Text = lastFetchTime.ToString();
                        tbFeatureCode.ReadOnly = true;
                    }
					
					// blind transfer is a PBX setting
					gbTransfer.Visible = true;
					UseBlindTransfer = m_configSettings.UseBlindTransfer;
					
                    bRetVal = true;
                }
            }
            catch (Exception oEx)
            {
                LogUtil.Log("TelephonySettings.Setup Error: " + oEx.Message);
                LogUtil.Log(oEx.StackTrace);
            }

            return bRetVal;
        }

        private void SetupFeatureCodes()
        {
            ListViewItem li;
            int i = 0;

            lvFeatures.Items.Clear();

            // A null AllFeatureCodes throws here; an empty array leaves the list empty with
            // nothing selected.
            for (i = 0; i < AllFeatureCodes.Length; ++i)
            {
                li = new ListViewItem();
                li.Text = Strings.GetString(AllFeatureCodes[i].Description);
                li.Tag = AllFeatureCodes[i];
                lvFeatures.Items.Add(li);
            }

            if (lvFeatures.Items.Count > 0)
            {
                // The list sorts ascending by text, so item 0 is the first code alphabetically,
                // not necessarily AllFeatureCodes[0].
                lvFeatures.Items[0].Selected = true;
                FeatureCode fc = (FeatureCode)lvFeatures.Items[0].Tag;
                tbFeatureCode.Text = fc.AccessCode;
            }
        }

        /// <summary>
        /// Keeps the two radio buttons exclusive when one is checked, including when Setup checks
        /// them in code.
        /// </summary>
        private void rbOneDigit_CheckedChanged(object sender, EventArgs e)
        {
            if (rbOneDigit.Checked)
            {
                rbTwoDigit.Checked = false;
            }
        }

        private void rbTwoDigit_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTwoDigit.Checked)
            {
                rbOneDigit.Checked = false;
            }
        }

        private void lvFeatures_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvFeatures.SelectedItems.Count > 0)
            {
				ListViewItem li = lvFeatures.SelectedItems[0];
				FeatureCode fc = (FeatureCode)li.Tag;
				tbFeatureCode.Text = fc.AccessCode;
            }
        }

        private void tbFeatureCode_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release assigns the whole text box content to AccessCode of the FeatureCode
            // in the selected item's Tag; with no selection the edit is dropped.
            if (lvFeatures.SelectedItems.Count > 0)
            {
                ListViewItem li = lvFeatures.SelectedItems[0];
                FeatureCode fc = (FeatureCode)li.Tag;
                fc.AccessCode = tbFeatureCode.Text;
            }
        }

        private void btnFetch_Click(object sender, EventArgs e)
        {
            bool bOK = false;

            // The wait cursor stays until after the try, so it is reset whether the fetch
            // succeeds, returns false or throws.
            ParentForm.Cursor = Cursors.WaitCursor;
            try
            {
                // A fetch returning false or any exception leaves bOK false and shows the
                // localized failure box below.
                if (OMHelper.FetchOMInfo(m_settings.ServerIP
                    , m_settings.OMPort
                    , m_settings.OMUser
                    , m_settings.OMPassword))
                {
                    bOK = true;
                    AllFeatureCodes = OMHelper.CurrentSettings.AllFeatureCodes;
                    SetupFeatureCodes();

                    txtDate.Visible = true;
                    DateTime lastFetchTime = OMHelper.LastFetchTime;
                    if (lastFetchTime.Equals(DateTime.MinValue))
                    {
                        txtDate.Text = Strings.GetString("Never");
                        tbFeatureCode.ReadOnly = false;
                    }
                    else
                    {
                        txtDate.Text = lastFetchTime.ToString();
                        tbFeatureCode.ReadOnly = true;
                    }
                    Refresh();
                }
            }
            catch (Exception err)
            {
                LogUtil.Log("LoadOM Error: " + err.Message ); 
            }
            
            ParentForm.Cursor = Cursors.Default;
            if (!bOK)
            {
                MessageBox.Show( ParentForm
                               , Strings.GetString("LoadOMFailure")
                               , Strings.GetString("OMFailed")
                               , MessageBoxButtons.OK
                               , MessageBoxIcon.Error);
            }
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, size and position of every control come from the resource file through
        /// ApplyResources; handlers are wired here except the code box KeyUp, which the constructor
        /// adds.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TelPrefs));
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.rbTwoDigit = new System.Windows.Forms.RadioButton();
            this.rbOneDigit = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtDate = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.btnFetch = new System.Windows.Forms.Button();
            this.lvFeatures = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.tbFeatureCode = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbHeadset = new System.Windows.Forms.GroupBox();
            this.chkHeadset = new System.Windows.Forms.CheckBox();
            this.gbTransfer = new System.Windows.Forms.GroupBox();
            this.chkBlindTransfer = new System.Windows.Forms.CheckBox();
            this.groupBox7.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbHeadset.SuspendLayout();
            this.gbTransfer.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.rbTwoDigit);
            this.groupBox7.Controls.Add(this.rbOneDigit);
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.ForeColor = System.Drawing.Color.RoyalBlue;
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // rbTwoDigit
            // 
            resources.ApplyResources(this.rbTwoDigit, "rbTwoDigit");
            this.rbTwoDigit.ForeColor = System.Drawing.Color.Black;
            this.rbTwoDigit.Name = "rbTwoDigit";
            this.rbTwoDigit.CheckedChanged += new System.EventHandler(this.rbTwoDigit_CheckedChanged);
            // 
            // rbOneDigit
            // 
            resources.ApplyResources(this.rbOneDigit, "rbOneDigit");
            this.rbOneDigit.ForeColor = System.Drawing.Color.Black;
            this.rbOneDigit.Name = "rbOneDigit";
            this.rbOneDigit.CheckedChanged += new System.EventHandler(this.rbOneDigit_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtDate);
            this.groupBox1.Controls.Add(this.lblDate);
            this.groupBox1.Controls.Add(this.btnFetch);
            this.groupBox1.Controls.Add(this.lvFeatures);
            this.groupBox1.Controls.Add(this.tbFeatureCode);
            this.groupBox1.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.ForeColor = System.Drawing.Color.RoyalBlue;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtDate
            // 
            resources.ApplyResources(this.txtDate, "txtDate");
            this.txtDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtDate.Name = "txtDate";
            // 
            // lblDate
            // 
            resources.ApplyResources(this.lblDate, "lblDate");
            this.lblDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDate.Name = "lblDate";
            // 
            // btnFetch
            // 
            resources.ApplyResources(this.btnFetch, "btnFetch");
            this.btnFetch.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.UseVisualStyleBackColor = true;
            this.btnFetch.Click += new System.EventHandler(this.btnFetch_Click);
            // 
            // lvFeatures
            // 
            resources.ApplyResources(this.lvFeatures, "lvFeatures");
            this.lvFeatures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvFeatures.HideSelection = false;
            this.lvFeatures.MultiSelect = false;
            this.lvFeatures.Name = "lvFeatures";
            this.lvFeatures.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvFeatures.UseCompatibleStateImageBehavior = false;
            this.lvFeatures.View = System.Windows.Forms.View.Details;
            this.lvFeatures.SelectedIndexChanged += new System.EventHandler(this.lvFeatures_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // tbFeatureCode
            // 
            resources.ApplyResources(this.tbFeatureCode, "tbFeatureCode");
            this.tbFeatureCode.Name = "tbFeatureCode";
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // gbHeadset
            // 
            this.gbHeadset.Controls.Add(this.chkHeadset);
            resources.ApplyResources(this.gbHeadset, "gbHeadset");
            this.gbHeadset.Name = "gbHeadset";
            this.gbHeadset.TabStop = false;
            // 
            // chkHeadset
            // 
            resources.ApplyResources(this.chkHeadset, "chkHeadset");
            this.chkHeadset.Name = "chkHeadset";
            this.chkHeadset.UseVisualStyleBackColor = true;
            // 
            // gbTransfer
            // 
            this.gbTransfer.Controls.Add(this.chkBlindTransfer);
            resources.ApplyResources(this.gbTransfer, "gbTransfer");
            this.gbTransfer.Name = "gbTransfer";
            this.gbTransfer.TabStop = false;
            // 
            // chkBlindTransfer
            // 
            resources.ApplyResources(this.chkBlindTransfer, "chkBlindTransfer");
            this.chkBlindTransfer.Name = "chkBlindTransfer";
            this.chkBlindTransfer.UseVisualStyleBackColor = true;
            // 
            // TelPrefs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.gbTransfer);
            this.Controls.Add(this.gbHeadset);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.groupBox1);
            this.Name = "TelPrefs";
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbHeadset.ResumeLayout(false);
            this.gbHeadset.PerformLayout();
            this.gbTransfer.ResumeLayout(false);
            this.gbTransfer.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
