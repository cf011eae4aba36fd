/*
 * A WinForms preferences page for screen pops. It lets the user pick a contact-manager connector,
 * choose when a pop fires (on ring, on answer, or on click) and for which calls (all or external
 * only), and switch a local API with an enhanced option on or off. Initialize reads the owner's
 * current values and fills the provider list, UpdatePreferences copies the controls into the save*
 * fields and pushes settings out to CrmFactory and TimeMatters, and CancelChanges restores the
 * controls from those fields. Combo box item 0 is the None entry, so item n maps to
 * CrmFactory.GetConnectors()[n - 1], and every index conversion here depends on that offset and on
 * a stable connector order. Owner must be set before the page loads, because the Load handler,
 * chkApi_CheckedChanged and UpdatePreferences use it without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using TorvoTix.UdpEvent;
using Constants;
using CtiClientCommon;

namespace CrmIntegration
{
	/// <summary>
	/// Summary description for PopPrefs.
	/// </summary>
	public class PopPrefs : UserControl, IPreferences
	{
		/// <summary>
		/// Connector names compared against CrmProviderInfo.Name. NONE is also the ContactManager
		/// result when nothing is selected, and it is the string key looked up for the combo box's
		/// first item.
		/// </summary>
		public const string ACT_2005 = "ACT! 2005";
        public const string OUTLOOK = "Outlook";
        public const string GOLDMINE = "Goldmine";
        public const string CRM = "CRM";
        public const string NONE = "None";

        /// <summary>
        /// The client whose settings this page reads and writes. It is assigned through Owner.
        /// </summary>
        internal ICtiClient m_owner;
        /// <summary>
        /// Set by the Outlook folder picker in btnCRM_Click and exposed through ContactFolder.
        /// </summary>
        internal string m_contactFolder = string.Empty;

		/// <summary>
		/// The save* fields hold the last committed values. CancelChanges rebuilds the controls
		/// from them, and UpdatePreferences and the property setters refresh them. saveCM holds a
		/// connector Name, an empty string (after UpdatePreferences) or NONE (after construction).
		/// </summary>
		internal string saveCM;
        internal bool saveAllCalls;
        internal bool savePopRinging;
        internal bool savePopAnswer;
        internal bool saveUseParens;
        internal string prefName;
        /// <summary>
        /// Raised when the API port or the Goldmine cache settings change in this page, so the
        /// caller can react after the page is saved.
        /// </summary>
        internal bool portChanged;

		private System.Windows.Forms.GroupBox gbCM;
        private System.Windows.Forms.GroupBox gbFilter;
        private System.Windows.Forms.RadioButton rbAll;
        private System.Windows.Forms.RadioButton rbExternal;
        private System.Windows.Forms.GroupBox gbActivation;
        private System.Windows.Forms.RadioButton rbAnswer;
        private System.Windows.Forms.RadioButton rbRing;
        private System.Windows.Forms.RadioButton rbClick;
		private System.Windows.Forms.ImageList ilContacts;
        private System.Windows.Forms.Button btnCRM;
        private GroupBox gbApi;
        private Button btnApiSet;
        private ComboBox cbProvider;
        private CheckBox chkEnhanced;
        private CheckBox chkApi;
		private IContainer components;

		public PopPrefs()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Wired here rather than in the designer block, so that EnableSettings runs on every
            // provider selection change.
            cbProvider.SelectedIndexChanged += cbProvider_SelectedIndexChanged;

            prefName = "Screen Pop";
            saveCM = NONE;
            savePopRinging = false;
            savePopAnswer = false;
            saveAllCalls = false;
            saveUseParens = false;

            cbProvider.Enabled = true;

            btnCRM.Enabled = true;

            rbRing.Enabled = true;
            rbAnswer.Enabled = true;
            rbClick.Enabled = true;

            rbAll.Enabled = true;
            rbExternal.Enabled = true;

            // Each radio group starts with one choice checked, which is what PopClick and
            // PopAllCalls report until Initialize runs.
            rbClick.Checked = true;
            rbAll.Checked = true;
		}

        void cbProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the settings button in step with the newly selected connector.
            EnableSettings();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PopPrefs));
            this.gbCM = new System.Windows.Forms.GroupBox();
            this.btnCRM = new System.Windows.Forms.Button();
            this.gbFilter = new System.Windows.Forms.GroupBox();
            this.rbExternal = new System.Windows.Forms.RadioButton();
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.gbActivation = new System.Windows.Forms.GroupBox();
            this.rbClick = new System.Windows.Forms.RadioButton();
            this.rbAnswer = new System.Windows.Forms.RadioButton();
            this.rbRing = new System.Windows.Forms.RadioButton();
            this.ilContacts = new System.Windows.Forms.ImageList(this.components);
            this.gbApi = new System.Windows.Forms.GroupBox();
            this.chkEnhanced = new System.Windows.Forms.CheckBox();
            this.chkApi = new System.Windows.Forms.CheckBox();
            this.btnApiSet = new System.Windows.Forms.Button();
            this.cbProvider = new System.Windows.Forms.ComboBox();
            this.gbCM.SuspendLayout();
            this.gbFilter.SuspendLayout();
            this.gbActivation.SuspendLayout();
            this.gbApi.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCM
            // 
            this.gbCM.Controls.Add(this.cbProvider);
            this.gbCM.Controls.Add(this.btnCRM);
            resources.ApplyResources(this.gbCM, "gbCM");
            this.gbCM.Name = "gbCM";
            this.gbCM.TabStop = false;
            // 
            // btnCRM
            // 
            resources.ApplyResources(this.btnCRM, "btnCRM");
            this.btnCRM.Name = "btnCRM";
            this.btnCRM.Click += new System.EventHandler(this.btnCRM_Click);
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
            this.rbExternal.Name = "rbExternal";
            // 
            // rbAll
            // 
            resources.ApplyResources(this.rbAll, "rbAll");
            this.rbAll.Name = "rbAll";
            // 
            // gbActivation
            // 
            this.gbActivation.Controls.Add(this.rbClick);
            this.gbActivation.Controls.Add(this.rbAnswer);
            this.gbActivation.Controls.Add(this.rbRing);
            resources.ApplyResources(this.gbActivation, "gbActivation");
            this.gbActivation.Name = "gbActivation";
            this.gbActivation.TabStop = false;
            // 
            // rbClick
            // 
            resources.ApplyResources(this.rbClick, "rbClick");
            this.rbClick.Name = "rbClick";
            // 
            // rbAnswer
            // 
            resources.ApplyResources(this.rbAnswer, "rbAnswer");
            this.rbAnswer.Name = "rbAnswer";
            // 
            // rbRing
            // 
            resources.ApplyResources(this.rbRing, "rbRing");
            this.rbRing.Name = "rbRing";
            // 
            // ilContacts
            // 
            this.ilContacts.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilContacts.ImageStream")));
            this.ilContacts.TransparentColor = System.Drawing.Color.Transparent;
            this.ilContacts.Images.SetKeyName(0, "");
            this.ilContacts.Images.SetKeyName(1, "");
            // 
            // gbApi
            // 
            this.gbApi.Controls.Add(this.chkEnhanced);
            this.gbApi.Controls.Add(this.chkApi);
            this.gbApi.Controls.Add(this.btnApiSet);
            resources.ApplyResources(this.gbApi, "gbApi");
            this.gbApi.Name = "gbApi";
            this.gbApi.TabStop = false;
            // 
            // chkEnhanced
            // 
            resources.ApplyResources(this.chkEnhanced, "chkEnhanced");
            this.chkEnhanced.Name = "chkEnhanced";
            this.chkEnhanced.UseVisualStyleBackColor = true;
            // 
            // chkApi
            // 
            resources.ApplyResources(this.chkApi, "chkApi");
            this.chkApi.Name = "chkApi";
            this.chkApi.UseVisualStyleBackColor = true;
            this.chkApi.CheckedChanged += new System.EventHandler(this.chkApi_CheckedChanged);
            // 
            // btnApiSet
            // 
            resources.ApplyResources(this.btnApiSet, "btnApiSet");
            this.btnApiSet.Name = "btnApiSet";
            this.btnApiSet.Click += new System.EventHandler(this.btnApiSet_Click);
            // 
            // cbProvider
            // 
            this.cbProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProvider.FormattingEnabled = true;
            resources.ApplyResources(this.cbProvider, "cbProvider");
            this.cbProvider.Name = "cbProvider";
            // 
            // PopPrefs
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.gbApi);
            this.Controls.Add(this.gbFilter);
            this.Controls.Add(this.gbActivation);
            this.Controls.Add(this.gbCM);
            this.Name = "PopPrefs";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.PopPrefs_Load);
            this.gbCM.ResumeLayout(false);
            this.gbFilter.ResumeLayout(false);
            this.gbFilter.PerformLayout();
            this.gbActivation.ResumeLayout(false);
            this.gbActivation.PerformLayout();
            this.gbApi.ResumeLayout(false);
            this.gbApi.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        public CtiClientCommon.ICtiClient Owner
        {
            get { return m_owner; }
            set { m_owner = value; }
        }
        /// <summary>
        /// The setter records the value as committed. Clearing the ring choice can leave no
        /// activation button checked, so CheckActivation then falls back to click.
        /// </summary>
        public bool PopRinging
        {
            get { return rbRing.Checked; }
            set
            {
                savePopRinging = value;
                rbRing.Checked = value;
                CheckActivation();
            }
        }

        public bool PopAnswer
        {
            get { return rbAnswer.Checked;  }
            set
            {
                savePopAnswer = value;
                rbAnswer.Checked = value;
                CheckActivation();
            }
        }

        /// <summary>
        /// Derived from the other two buttons, so click counts as active whenever neither ring nor
        /// answer is checked.
        /// </summary>
        public bool PopClick
        {
            get { return ((!rbAnswer.Checked) && (!rbRing.Checked)); }
        }

        public bool PortChanged
        {
            get { return portChanged; }
            set { portChanged = value; }
        }

        public string ContactManager
        {
            get
            {
                string retName = NONE;

                // Item 0 is None. For example, SelectedIndex 3 returns GetConnectors()[2].Name.
                if (cbProvider.SelectedIndex > 0)
                {
                    retName = CrmFactory.GetConnectors()[cbProvider.SelectedIndex - 1].Name;
                }

                return retName;
            }
            // The setter first resets the selection to None, then selects the first connector in
            // list order whose Name the saved value starts with. If the combo box holds too few
            // items, for example when an unlicensed list shows only two connectors, the mismatch
            // is logged and None stays selected.
            set
            {
                saveCM = value;

                if (cbProvider.Items.Count > 0)
                {
                    cbProvider.SelectedIndex = 0;

                    List<CrmProviderInfo> providers = CrmFactory.GetConnectors();
                    for (int i = 0; i < providers.Count; i++)
                    {
                        if (saveCM.StartsWith(providers[i].Name))
                        {
                            if (cbProvider.Items.Count > (i + 1))
                            {
                                cbProvider.SelectedIndex  = i + 1;
                                break;
                            }
                            else
                            {
                                LogUtil.Log("Provider index out of range for {0} with item count {1}", providers[i].Name, i);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // An empty combo box, as happens before Initialize or in the Japan layout, is
                    // left with no selection.
                    cbProvider.SelectedIndex = -1;
                }

                gbActivation.Enabled = true;
            }
        }

        public bool EnableApi
        {
            get { return chkApi.Checked; }
            set 
            { 
                // Changing Checked here also fires chkApi_CheckedChanged, which applies the
                // license check to chkEnhanced. The line after this one then overrides that with
                // the plain checkbox state.
                chkApi.Checked = value;
                chkEnhanced.Enabled = chkApi.Checked;
            }
        }
        public bool EnableEnhanced
        {
            get { return chkEnhanced.Checked; }
            set { chkEnhanced.Checked = value; }
        }

 
        public bool PopAllCalls
        {
            get { return rbAll.Checked; }
            set
            {
                rbAll.Checked = value;
                saveAllCalls = value;
                // rbExternal is always set opposite to rbAll, so exactly one filter stays checked
                // even when the value is false.
                rbExternal.Checked = !rbAll.Checked;
            }
        }

        public bool PopExternalOnly
        {
            get { return rbExternal.Checked; }
            set 
            { 
                // Initialize applies this after PopAllCalls, so the owner's external-calls flag
                // decides the final filter.
                rbExternal.Checked = value;
            }
        }

        public string ContactFolder
        {
            get { return m_contactFolder; }
            set { m_contactFolder = value; }
        }

        /// <summary>
        /// Guarantees that one activation button is checked. With both ring and answer off, click
        /// is selected.
        /// </summary>
        internal void CheckActivation()
        {
            if ((!rbRing.Checked) && (!rbAnswer.Checked))
            {
                rbClick.Checked = true;
            }
        }

        #region IPreferences Members
        public string PreferenceName
        {
            get{ return prefName; }
        }

        public bool Hidden
        {
            // Maps straight to Visible: the getter returns Visible and the setter assigns the
            // value unchanged.
            get{ return this.Visible; }
            set{ this.Visible = value; }
        }

        /// <summary>
        /// Settings are applied in a fixed order. If the owner reports both ring and answer as
        /// true, PopAnswer runs last, and because checking rbAnswer unchecks rbRing in the same
        /// group, answer wins. The whole page is disabled for SIP-only clients. The provider list
        /// must be filled before ContactManager is assigned at the end, or the saved connector
        /// cannot be matched.
        /// </summary>
        public virtual void Initialize()
        {
            if (m_owner != null)
            {
                EnableApi = m_owner.CurSettings.ScreenPopSettings.EnableApi;
                EnableEnhanced = m_owner.CurSettings.ScreenPopSettings.EnableEnhanced;

 				PopAllCalls = m_owner.PopAllCalls;
                PopRinging = m_owner.PopRinging;
                PopAnswer = m_owner.PopAnswer;
                PopExternalOnly = m_owner.PopExternalCalls;
                this.Enabled = !m_owner.IsSipOnly;

                // In the non-Japan branch this value is replaced by the unconditional true further
                // down.
                chkEnhanced.Enabled = EnableApi;

				// The Japan layout hides and disables the connector, filter and activation groups.
				// The combo box stays empty, so the later ContactManager assignment leaves no
				// selection.
				if (m_owner.IsJapan)
				{
					gbCM.Enabled = false;
					gbCM.Visible = false;

					gbFilter.Enabled = false;
					gbFilter.Visible = false;

					gbActivation.Enabled = false;
					gbActivation.Visible = false;
				}
				else
				{ 
					bool enableAll = true;

					chkEnhanced.Enabled = true;
					// Trial mode, or the EnhanceCrm license bit, keeps every connector listed.
					// Without either, only the first two connectors are listed. With five
					// connectors and no license, the list becomes None plus two items.
					if (m_owner.CygnusSettings.TrialMode)
					{
						chkEnhanced.Enabled = true;
					}
					else if ((m_owner.CurrentLicense & ElriNia.LicenseMode.EnhanceCrm) == 0)
					{
						enableAll = false;
					}
				
                    List<CrmProviderInfo> providers = CrmFactory.GetConnectors();
                    cbProvider.Items.Clear();
                    cbProvider.Items.Add(Constants.Strings.GetString(NONE));
                    for (int i = 0; i < providers.Count; i++)
                    {
                        // Filtering keeps a prefix of the connector list, so item n still maps to
                        // connector n - 1.
                        if (enableAll || (i < 2))
                        {
                            cbProvider.Items.Add(providers[i].Description);
                        }
                    }
				}

                ContactManager = m_owner.CurSettings.ScreenPopSettings.ContactMgr;
                saveUseParens = m_owner.CurSettings.ScreenPopSettings.UseParens;
            }
        }

        public bool UpdatePreferences()
        {
            // When nothing is selected, saveCM becomes an empty string rather than NONE, and
            // CancelChanges treats that empty string as a request to select None.
            if (cbProvider.SelectedIndex > 0)
            {
                saveCM = CrmFactory.GetConnectors()[cbProvider.SelectedIndex - 1].Name;
            }
            else
            {
                saveCM = string.Empty;
            }

            // These branches mirror the radio buttons: ring alone, answer alone, or neither, which
            // means click.
            if (rbRing.Checked)
            {
                savePopRinging = true;
                savePopAnswer = false;
            }
            else if (rbAnswer.Checked)
            {
                savePopRinging = false;
                savePopAnswer = true;
            }
            else
            {
                savePopRinging = false;
                savePopAnswer = false;
            }

            // The parentheses flag is written into the owner's settings first, so the
            // ScreenPopSettings object handed to CrmFactory already carries it. The same flag is
            // mirrored to TimeMatters. The method always reports success.
            m_owner.CurSettings.ScreenPopSettings.UseParens = saveUseParens;
            CrmFactory.CrmSettings = m_owner.CurSettings.ScreenPopSettings;
            TimeMatters.UseParens = saveUseParens;

            return true;
        }

        /// <summary>
        /// Restores the controls from the save* fields. Connector matching here is an exact,
        /// case-insensitive name compare, unlike the prefix match in the ContactManager setter. Any
        /// exception is logged and swallowed, which can leave the controls only partly restored.
        /// </summary>
        public void CancelChanges()
        {
            try
            {
                if (string.IsNullOrEmpty(saveCM))
                {
                    cbProvider.SelectedIndex = 0;
                }
                else
                {
                    List<CrmProviderInfo> providers = CrmFactory.GetConnectors();
                    for (int i = 0; i < providers.Count; i++)
                    {
                        if (String.Compare(saveCM, providers[i].Name, true) == 0)
                        {
                            if (cbProvider.Items.Count > (i + 1))
                            {
                                cbProvider.SelectedIndex = i + 1;
                                break;
                            }
                            else
                            {
                                LogUtil.Log("Provider index out of range for {0} with item count {1}", providers[i].Name, i);
                                break;
                            }
                        }
                    }
                }

                if (savePopRinging)
                {
                    rbRing.Checked = true;
                }
                else if (savePopAnswer)
                {
                    rbAnswer.Checked = true;
                }
                else
                {
                    rbClick.Checked = true;
                }

                if (saveAllCalls)
                {
                    rbAll.Checked = true;
                }
                else
                {
                    rbExternal.Checked = true;
                }

                // The parentheses flag is reloaded from the owner's settings, which discards any
                // choice made in the TimeMatters dialog since the last save.
                saveUseParens = m_owner.CurSettings.ScreenPopSettings.UseParens;
                TimeMatters.UseParens = saveUseParens;
            }
            catch (Exception ex)
            {
                LogUtil.Log("PopPrefs.CancelChanges Error: {0}", ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Opens the settings UI for the selected connector, but only when that connector reports
        /// HasSettings, and dispatches by connector Name. Every exception is swallowed without
        /// logging.
        /// </summary>
        private void btnCRM_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (cbProvider.SelectedIndex > 0)
                {
                    CrmProviderInfo connInfo = CrmFactory.GetConnectors()[cbProvider.SelectedIndex - 1];

                    if (connInfo.HasSettings)
                    {
                        if (connInfo.Name.Equals(OUTLOOK))
                        {
                            OutlookMapper om = null;
                            // Reuses the owner's live Outlook mapper when it has one. Otherwise it
                            // builds a fresh mapper, and if that mapper fails to initialize, a
                            // warning is shown instead of the folder picker.
                            if ((m_owner.Crm != null) && (m_owner.Crm is OutlookMapper))
                            {
                                om = (OutlookMapper)m_owner.Crm;
                            }
                            else
                            {
                                om = new OutlookMapper();
                                if (!om.Initialize())
                                {
                                    om = null;
                                }
                            }

                            if (om == null)
                            {
                                MessageBox.Show(this.ParentForm, Strings.GetString("Pop_MsgBox2"), Strings.GetString("OutlookFailed"),
			                        MessageBoxButtons.OK, MessageBoxIcon.Warning);                        
                            }
                            else
                            {
                                m_contactFolder = om.PickFolder();
                            }
                        }
                        else if (connInfo.Name.Equals(GOLDMINE))
                        {
                            frmGoldmine dlg = new frmGoldmine();
                            dlg.UseCache = m_owner.GoldmineCache;
                            dlg.Hours = m_owner.GoldmineRefresh;
                            // The dialog is prefilled from the owner. On OK, the static
                            // GoldmineMapper values are written only when they differ, and each
                            // write marks portChanged.
                            if (dlg.ShowDialog(this.ParentForm) == DialogResult.OK)
                            {
                                if (dlg.UseCache != GoldmineMapper.UseCache)
                                {
                                    GoldmineMapper.UseCache = dlg.UseCache;
                                    portChanged = true;
                                }

                                if (dlg.Hours != GoldmineMapper.RefreshInterval)
                                {
                                    GoldmineMapper.RefreshInterval = dlg.Hours;
                                    portChanged = true;
                                }
                            }
                        }
                        else if (connInfo.Name.Equals("TimeMatters"))
                        {
                            frmTimeMatters dlg = new frmTimeMatters();
                            dlg.UseParens = saveUseParens;
                            if (dlg.ShowDialog(this.ParentForm) == DialogResult.OK)
                            {
                                // The choice is only staged in saveUseParens. It reaches the
                                // settings on UpdatePreferences and is dropped by CancelChanges.
                                saveUseParens = dlg.UseParens;
                            }
                            dlg.Dispose();
                        }
                        else if (connInfo.Name.Equals("WebPop"))
                        {
                            var r = InputBox.Show(Strings.GetString(Strings.WebPopPrompt), Strings.GetString(Strings.WebPopTitle), m_owner.CurSettings.ScreenPopSettings.WebAddress, null);
                            if (r.OK)
                            {
                                // Unlike the other connectors, the web address is written straight
                                // into the owner's settings, so CancelChanges does not revert it.
                                m_owner.CurSettings.ScreenPopSettings.WebAddress = r.Text;
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Validates the port text in the input box. Empty text leaves Cancel untouched. Text that
        /// Int32.Parse rejects, such as "80a", or that overflows, such as "99999999999", cancels
        /// the box with a message.
        /// </summary>
        private void PortInputHandler(object sender, InputBoxValidatingArgs e)
        {
            try
            {
                if (e.Text.Length > 0)
                {
                    Int32.Parse(e.Text);
                    e.Cancel = false;
                }
            }
            catch
            {
                e.Cancel = true;
                e.Message = "TCP port number must be numeric.";
            }
        }
        /// <summary>
        /// The settings button is enabled only for a real connector that reports HasSettings.
        /// Selecting None, or having no selection, always disables it.
        /// </summary>
        private void EnableSettings()
        {
            btnCRM.Enabled = false;

            if (cbProvider.SelectedIndex > 0)
            {
                var connInfo = CrmFactory.GetConnectors()[cbProvider.SelectedIndex - 1];
                btnCRM.Enabled = connInfo.HasSettings;
                gbActivation.Enabled = true;
            }
            else
            {
                btnCRM.Enabled = false;
            }
        }

        /// <summary>
        /// The input box is prefilled with the current static port. Parsing happens again here
        /// because empty text passes the validator, so an empty OK leaves the port and portChanged
        /// unchanged.
        /// </summary>
        private void btnApiSet_Click(object sender, System.EventArgs e)
        {
            var r = InputBox.Show(Strings.GetString("Pop_MsgBox1"), Strings.GetString("EnterPort"), CRMMapper.LocalPort.ToString(), new InputBoxValidatingHandler(PortInputHandler));
            Int32 NewVal;
            if (r.OK && Int32.TryParse(r.Text, out NewVal))
            {
                CRMMapper.LocalPort = NewVal;
                portChanged = true;
            }
        }

        private void chkApi_CheckedChanged(object sender, System.EventArgs e)
        {
            // Enhanced mode needs both the API checkbox and the EnhanceCrm license bit. Trial mode
            // is not consulted here, unlike in Initialize.
            this.chkEnhanced.Enabled = this.chkApi.Checked && ((m_owner.CurrentLicense & ElriNia.LicenseMode.EnhanceCrm) != 0);
            this.btnApiSet.Enabled = this.chkApi.Checked;

            // A disabled enhanced box is also unchecked, so a stale enhanced value is never
            // reported while it cannot be changed.
            if (this.chkEnhanced.Enabled == false)
            {
                this.chkEnhanced.Checked = false;
            }
        }

        private void PopPrefs_Load(object sender, System.EventArgs e)
        {
            // The enhanced option is shown only when the owner allows enhanced XML.
            chkEnhanced.Visible = m_owner.AllowEnhancedXml;
            if (chkEnhanced.Checked)
            {
                // Checked takes the value of chkEnhanced.Visible, so a checked box stays checked
                // only while it reads as visible.
                chkEnhanced.Checked = chkEnhanced.Visible;
            }
        }

        /// <summary>
        /// Widens the combo box drop-down to fit its longest item text. Each candidate width is the
        /// measured text width, plus the scrollbar width when the item count exceeds
        /// MaxDropDownItems, plus 2 pixels. The drop-down is never narrowed below its current
        /// width. Errors are logged, not thrown.
        /// </summary>
        private void cb_DropDown(object sender, EventArgs e)
        {
            try
            {
                ComboBox senderComboBox = (ComboBox)sender;
                int width = senderComboBox.DropDownWidth;
                Graphics g = senderComboBox.CreateGraphics();
                Font font = senderComboBox.Font;

                int scrollBarWidth =
                    senderComboBox.Items.Count > senderComboBox.MaxDropDownItems
                    ? SystemInformation.VerticalScrollBarWidth : 0;

                int newWidth;
                foreach (object s in ((ComboBox)sender).Items)
                {
                    newWidth = (int)g.MeasureString(s.ToString(), font).Width
                        + scrollBarWidth + 2;
                    if (width < newWidth)
                        width = newWidth;
                }
                senderComboBox.DropDownWidth = width;
            }
            catch (Exception ex)
            {
                LogUtil.Log("PopPrefs.cb_DropDown: " + ex.Message);
            }
        }
	}
}
