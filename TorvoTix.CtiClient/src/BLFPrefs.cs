/*
 * Keeps the BLF settings in fields that mirror the page's controls, and moves them between the
 * owner (an ICtiClient) and those controls. Property setters and Initialize push owner values into
 * the fields and controls, and UpdatePreferences copies the controls back into the fields. The
 * checked list shows the owner's current groups checked and in panel order, then the other known
 * groups and the built-in entries unchecked. Built-ins appear under localized names, which are
 * mapped back to fixed names on save. updatesMade records edits and decides whether a save
 * rebuilds the groups and whether a cancel reloads; the *Changed flags compare the page with the
 * owner's live values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Constants ;
using System.Windows.Forms.Design;
using CtiClientCommon;
using ElriNia;
using TorvoTix.UdpEvent;
using PresenceClient;
using TorvoTix.Directory;

namespace TorvoTix.CtiClient {
	public class BLFPrefs : UserControl, IPreferences
	{
		/// <summary>
		/// The constructor assigns the same default again.
		/// </summary>
		internal string m_prefName = "BLF_DSS";
		internal ICtiClient m_owner;
		/// <summary>
		/// Starts true, matching chkClid, which the designer code creates checked.
		/// </summary>
		internal bool m_clid = true;
        /// <summary>
        /// Set by any list edit, by ItemCheck, and by UpdatePreferences when a label or name-order
        /// choice differs from the stored one. Cleared at the end of Initialize and by
        /// CancelChanges.
        /// </summary>
        internal bool updatesMade = false;
        internal bool _animatePresenceChanged = false;
        internal bool m_oneTouch = false;
        internal BlfLabelModes m_dispMode;
        internal bool m_usePbxNames;
        internal DoubleClickActions m_dblClickAction;
        internal NameDisplayModes m_firstLast;
        /// <summary>
        /// Groups in their panel order, built from the checked items. CurrentGroups and
        /// UpdatePreferences replace or refill it rather than reuse the caller's list.
        /// </summary>
        internal BlfGroupList m_curGroups;
        /// <summary>
        /// Every known group, including ones created with New before they are checked. Delete
        /// removes a group from here and from m_curGroups.
        /// </summary>
        internal BlfGroupList m_allBlfs;
        /// <summary>
        /// Set to true when the GUI mode is Window, both here and in Initialize.
        /// </summary>
        internal bool m_attd = false;
        /// <summary>
        /// The localized display names of built-in groups. Initialize fills them from Strings and
        /// they are null until then; list building, UpdatePreferences and the click handlers
        /// compare item text against them.
        /// </summary>
        internal string speedName;
        internal string allName;
        internal string trunksName;
        internal string callLogName;
        internal string directoryName;
        internal string voicemailName;
        internal string abandonedCallsName;
        internal bool m_direction = false;
        /// <summary>
        /// Stored and returned only through AllowCallerID.
        /// </summary>
        internal bool m_callerIdAllowed = false;
        internal bool _usePbxNamesChanged = false;
        /// <summary>
        /// Defaults to Classic, matching rbLargeButton, which the designer code creates checked.
        /// </summary>
        internal ElLabelEx.DisplayFormats m_BlfView = ElLabelEx.DisplayFormats.Classic ;
        internal bool _blfViewChanged = false;

		private GroupBox gbBlfs;
		private Label lblGroups;
		private CheckedListBox clbGroups;
		private Button btnUp;
		private Button btnDown;
		private GroupBox gbFormat;
		private RadioButton rbExt;
		private RadioButton rbName;
		private RadioButton rbBoth;
		private GroupBox gbName;
		private RadioButton rbFirstLast;
		private RadioButton rbLastFirst;
		private Panel pnlGrpButtons;
		private Button btnNew;
		private Button btnDelete;
		private Button btnProperties;
		private GroupBox gbSync;
		private Label label1;
		private Button btnSync;
		private RadioButton rbLastSpFirst;
		private GroupBox gbTreatment;
		private CheckBox chkClid;
		private CheckBox chkDirection;
		private GroupBox groupBox1;
		private RadioButton rbSmallButton;
		private RadioButton rbLargeButton;
		private RadioButton rbDirName;
		private RadioButton rbPbxName;
		private Panel pnlName;
		private CheckBox chkAnimate;
        private RadioButton rbProfileView;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Non-attendant modes hide the group list and label format; Initialize sets the same
		/// visibility again from the owner's WindowMode.
		/// </summary>
		public BLFPrefs(ElriNia.GuiMode mode)
		{			
			// Required for Windows Form Designer support
			InitializeComponent();

			// Repeats the designer defaults so that the fields set below and the buttons agree
			// before Initialize runs.
			rbExt.Checked = true;
			rbFirstLast.Checked = true;
			rbDirName.Checked = true;

            m_usePbxNames = false;
			m_firstLast = NameDisplayModes.FirstLast;
			m_dblClickAction = DoubleClickActions.VoiceMail;
			m_dispMode = BlfLabelModes.ExtOnly;
            m_oneTouch = false;
            m_curGroups = new BlfGroupList();
            m_allBlfs = new BlfGroupList();
            m_prefName = "BLF_DSS";

            // Window mode shows the group list and the label format; every other mode hides both
            // groups of controls.
            if (mode == ElriNia.GuiMode.Window)
                m_attd = true;
            else
            {
                gbFormat.Visible = false;
                gbBlfs.Visible = false;
            }

            // Any check or uncheck marks the page dirty so UpdatePreferences rebuilds the current
            // groups.
            clbGroups.ItemCheck += new ItemCheckEventHandler(clbGroups_ItemCheck);
        }

        /// <summary>
        /// The new check value in e is not read, so unchecking counts as a change just as checking
        /// does.
        /// </summary>
        private void clbGroups_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            updatesMade = true;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BLFPrefs));
            this.gbBlfs = new System.Windows.Forms.GroupBox();
            this.pnlGrpButtons = new System.Windows.Forms.Panel();
            this.btnProperties = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.clbGroups = new System.Windows.Forms.CheckedListBox();
            this.lblGroups = new System.Windows.Forms.Label();
            this.gbFormat = new System.Windows.Forms.GroupBox();
            this.rbBoth = new System.Windows.Forms.RadioButton();
            this.rbName = new System.Windows.Forms.RadioButton();
            this.rbExt = new System.Windows.Forms.RadioButton();
            this.gbName = new System.Windows.Forms.GroupBox();
            this.rbDirName = new System.Windows.Forms.RadioButton();
            this.rbPbxName = new System.Windows.Forms.RadioButton();
            this.pnlName = new System.Windows.Forms.Panel();
            this.rbLastSpFirst = new System.Windows.Forms.RadioButton();
            this.rbFirstLast = new System.Windows.Forms.RadioButton();
            this.rbLastFirst = new System.Windows.Forms.RadioButton();
            this.gbSync = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSync = new System.Windows.Forms.Button();
            this.gbTreatment = new System.Windows.Forms.GroupBox();
            this.chkDirection = new System.Windows.Forms.CheckBox();
            this.chkClid = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkAnimate = new System.Windows.Forms.CheckBox();
            this.rbSmallButton = new System.Windows.Forms.RadioButton();
            this.rbLargeButton = new System.Windows.Forms.RadioButton();
            this.rbProfileView = new System.Windows.Forms.RadioButton();
            this.gbBlfs.SuspendLayout();
            this.pnlGrpButtons.SuspendLayout();
            this.gbFormat.SuspendLayout();
            this.gbName.SuspendLayout();
            this.pnlName.SuspendLayout();
            this.gbSync.SuspendLayout();
            this.gbTreatment.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbBlfs
            // 
            this.gbBlfs.Controls.Add(this.pnlGrpButtons);
            this.gbBlfs.Controls.Add(this.btnDown);
            this.gbBlfs.Controls.Add(this.btnUp);
            this.gbBlfs.Controls.Add(this.clbGroups);
            this.gbBlfs.Controls.Add(this.lblGroups);
            resources.ApplyResources(this.gbBlfs, "gbBlfs");
            this.gbBlfs.Name = "gbBlfs";
            this.gbBlfs.TabStop = false;
            // 
            // pnlGrpButtons
            // 
            this.pnlGrpButtons.Controls.Add(this.btnProperties);
            this.pnlGrpButtons.Controls.Add(this.btnDelete);
            this.pnlGrpButtons.Controls.Add(this.btnNew);
            resources.ApplyResources(this.pnlGrpButtons, "pnlGrpButtons");
            this.pnlGrpButtons.Name = "pnlGrpButtons";
            // 
            // btnProperties
            // 
            this.btnProperties.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnProperties, "btnProperties");
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnNew
            // 
            this.btnNew.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // clbGroups
            // 
            resources.ApplyResources(this.clbGroups, "clbGroups");
            this.clbGroups.Name = "clbGroups";
            this.clbGroups.SelectedIndexChanged += new System.EventHandler(this.clbGroups_SelectedIndexChanged);
            // 
            // lblGroups
            // 
            resources.ApplyResources(this.lblGroups, "lblGroups");
            this.lblGroups.Name = "lblGroups";
            // 
            // gbFormat
            // 
            this.gbFormat.Controls.Add(this.rbBoth);
            this.gbFormat.Controls.Add(this.rbName);
            this.gbFormat.Controls.Add(this.rbExt);
            resources.ApplyResources(this.gbFormat, "gbFormat");
            this.gbFormat.Name = "gbFormat";
            this.gbFormat.TabStop = false;
            // 
            // rbBoth
            // 
            resources.ApplyResources(this.rbBoth, "rbBoth");
            this.rbBoth.Name = "rbBoth";
            // 
            // rbName
            // 
            resources.ApplyResources(this.rbName, "rbName");
            this.rbName.Name = "rbName";
            // 
            // rbExt
            // 
            resources.ApplyResources(this.rbExt, "rbExt");
            this.rbExt.Checked = true;
            this.rbExt.Name = "rbExt";
            this.rbExt.TabStop = true;
            // 
            // gbName
            // 
            this.gbName.Controls.Add(this.rbDirName);
            this.gbName.Controls.Add(this.rbPbxName);
            this.gbName.Controls.Add(this.pnlName);
            resources.ApplyResources(this.gbName, "gbName");
            this.gbName.Name = "gbName";
            this.gbName.TabStop = false;
            // 
            // rbDirName
            // 
            resources.ApplyResources(this.rbDirName, "rbDirName");
            this.rbDirName.Name = "rbDirName";
            this.rbDirName.TabStop = true;
            this.rbDirName.UseVisualStyleBackColor = true;
            // 
            // rbPbxName
            // 
            resources.ApplyResources(this.rbPbxName, "rbPbxName");
            this.rbPbxName.Name = "rbPbxName";
            this.rbPbxName.TabStop = true;
            this.rbPbxName.UseVisualStyleBackColor = true;
            // 
            // pnlName
            // 
            this.pnlName.Controls.Add(this.rbLastSpFirst);
            this.pnlName.Controls.Add(this.rbFirstLast);
            this.pnlName.Controls.Add(this.rbLastFirst);
            resources.ApplyResources(this.pnlName, "pnlName");
            this.pnlName.Name = "pnlName";
            // 
            // rbLastSpFirst
            // 
            resources.ApplyResources(this.rbLastSpFirst, "rbLastSpFirst");
            this.rbLastSpFirst.Name = "rbLastSpFirst";
            // 
            // rbFirstLast
            // 
            resources.ApplyResources(this.rbFirstLast, "rbFirstLast");
            this.rbFirstLast.Checked = true;
            this.rbFirstLast.Name = "rbFirstLast";
            this.rbFirstLast.TabStop = true;
            // 
            // rbLastFirst
            // 
            resources.ApplyResources(this.rbLastFirst, "rbLastFirst");
            this.rbLastFirst.Name = "rbLastFirst";
            // 
            // gbSync
            // 
            this.gbSync.Controls.Add(this.label1);
            this.gbSync.Controls.Add(this.btnSync);
            resources.ApplyResources(this.gbSync, "gbSync");
            this.gbSync.Name = "gbSync";
            this.gbSync.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnSync
            // 
            resources.ApplyResources(this.btnSync, "btnSync");
            this.btnSync.Name = "btnSync";
            this.btnSync.UseVisualStyleBackColor = true;
            this.btnSync.Click += new System.EventHandler(this.btnSync_Click);
            // 
            // gbTreatment
            // 
            this.gbTreatment.Controls.Add(this.chkDirection);
            this.gbTreatment.Controls.Add(this.chkClid);
            resources.ApplyResources(this.gbTreatment, "gbTreatment");
            this.gbTreatment.Name = "gbTreatment";
            this.gbTreatment.TabStop = false;
            // 
            // chkDirection
            // 
            resources.ApplyResources(this.chkDirection, "chkDirection");
            this.chkDirection.Name = "chkDirection";
            this.chkDirection.UseVisualStyleBackColor = true;
            // 
            // chkClid
            // 
            resources.ApplyResources(this.chkClid, "chkClid");
            this.chkClid.Checked = true;
            this.chkClid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkClid.Name = "chkClid";
            this.chkClid.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbProfileView);
            this.groupBox1.Controls.Add(this.chkAnimate);
            this.groupBox1.Controls.Add(this.rbSmallButton);
            this.groupBox1.Controls.Add(this.rbLargeButton);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkAnimate
            // 
            resources.ApplyResources(this.chkAnimate, "chkAnimate");
            this.chkAnimate.Checked = true;
            this.chkAnimate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAnimate.Name = "chkAnimate";
            this.chkAnimate.UseVisualStyleBackColor = true;
            // 
            // rbSmallButton
            // 
            resources.ApplyResources(this.rbSmallButton, "rbSmallButton");
            this.rbSmallButton.Name = "rbSmallButton";
            this.rbSmallButton.UseVisualStyleBackColor = true;
            // 
            // rbLargeButton
            // 
            resources.ApplyResources(this.rbLargeButton, "rbLargeButton");
            this.rbLargeButton.Checked = true;
            this.rbLargeButton.Name = "rbLargeButton";
            this.rbLargeButton.TabStop = true;
            this.rbLargeButton.UseVisualStyleBackColor = true;
            this.rbLargeButton.CheckedChanged += new System.EventHandler(this.rbLargeButton_CheckedChanged);
            // 
            // rbProfileView
            // 
            resources.ApplyResources(this.rbProfileView, "rbProfileView");
            this.rbProfileView.Name = "rbProfileView";
            this.rbProfileView.TabStop = true;
            this.rbProfileView.UseVisualStyleBackColor = true;
            // 
            // BLFPrefs
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbTreatment);
            this.Controls.Add(this.gbName);
            this.Controls.Add(this.gbFormat);
            this.Controls.Add(this.gbBlfs);
            this.Controls.Add(this.gbSync);
            this.Name = "BLFPrefs";
            resources.ApplyResources(this, "$this");
            this.gbBlfs.ResumeLayout(false);
            this.pnlGrpButtons.ResumeLayout(false);
            this.gbFormat.ResumeLayout(false);
            this.gbFormat.PerformLayout();
            this.gbName.ResumeLayout(false);
            this.gbName.PerformLayout();
            this.pnlName.ResumeLayout(false);
            this.pnlName.PerformLayout();
            this.gbSync.ResumeLayout(false);
            this.gbTreatment.ResumeLayout(false);
            this.gbTreatment.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#region IPreferences Members and Properties

		/// <summary>
		/// The key the page is known by. It is not validated.
		/// </summary>
		public string PreferenceName
		{	get {return m_prefName;}
			set {m_prefName = value;}
		}

		/// <summary>
		/// Showing the page reloads it from the owner, dropping any unsaved edits on the controls.
		/// </summary>
		public bool Hidden
		{	get{return this.Visible;}
			// Visible is set before Initialize runs, so the reload happens on a page that is
			// already shown.
			set{this.Visible = value;
				if(value)
					Initialize();
			}
		}

		/// <summary>
		/// Copies the page's controls into the fields and returns true even when an exception is
		/// caught and logged. The group list is rebuilt only when updatesMade is set; the label and
		/// name-order choices also set it when they differ from the stored value.
		/// </summary>
		public bool UpdatePreferences()
		{	int i;
			string name;
			BlfGroup blf;

			try
			{
                // Without updatesMade, m_curGroups keeps whatever CurrentGroups or Initialize
                // stored. The checked items are then not read at all.
                if (updatesMade)
                {
                    // The current list is rebuilt from scratch in the checked items' on-screen
                    // order, so that order becomes the panel order.
                    m_curGroups.Clear();

                    // For example, [All (checked), Sales (unchecked), Speed Dial (checked)] gives
                    // [the All group from m_allBlfs, a new SPEED group], with Sales left out.
                    for (i = 0; i < clbGroups.Items.Count; i++)
                    {
                        if (clbGroups.GetItemChecked(i))
                        {
                            // Built-in groups are listed under localized names, so these are
                            // mapped back to the fixed names that FindByName matches in m_allBlfs.
                            name = clbGroups.Items[i].ToString();
                            if (name.Equals(allName))
                                name = "All";
                            else if (name.Equals(trunksName))
                                name = "Trunks";
                            else if (name.Equals(callLogName))
                                name = "Call Log";
                            else if (name.Equals(directoryName))
                                name = "Directory";
                            else if (name.Equals(voicemailName))
                                name = "Voice Mail";
                            else if (name.Equals(abandonedCallsName))
                                name = "Abandoned Calls";

                            // A group found by name in m_allBlfs is added as that same object, so
                            // its UniqueID and device names carry over. Names not found fall
                            // through to the built-in cases below.
                            blf = m_allBlfs.FindByName(name);
                            if (blf != null)
                                m_curGroups.Add(blf);
                            else if (String.Compare(name, speedName, true) == 0)
                            {
                                // A new Speed Dial group is made on each save, with a localized
                                // name and the fixed id SPEED. Initialize later looks for that id
                                // to decide whether to offer Speed Dial unchecked.
                                blf = new BlfGroup();
                                blf.Name = Strings.GetString("Speed_Dial");
                                blf.UniqueID = "SPEED";
                                m_curGroups.Add(blf);
                            }
                            else if (String.Compare(name, callLogName, true) == 0)
                            {
                                // Added only when the license has the CTI_FEATURE_CALLLOG bit;
                                // otherwise a checked item is silently dropped.
                                if ((m_owner.CurrentLicense & LicenseMode.CallLog) != 0)
                                {
                                    blf = new BlfGroup();
                                    blf.Name = Strings.GetString("Call Log");
                                    blf.UniqueID = "CALL_LOG";
                                    m_curGroups.Add(blf);
                                }
                            }
                            else if (String.Compare(name, directoryName, true) == 0)
                            {
                                // Directory is gated on the same LicenseMode.CallLog bit as the
                                // call log.
                                if ((m_owner.CurrentLicense & LicenseMode.CallLog) != 0)
                                {
                                    blf = new BlfGroup();
                                    blf.Name = Strings.GetString("Directory");
                                    blf.UniqueID = "DIRECTORY";
                                    m_curGroups.Add(blf);
                                }
                            }
                            else if (String.Compare(name, voicemailName, true) == 0)
                            {
                                // Voice Mail also needs the CallLog license bit; without it the
                                // checked item adds nothing.
                                if ((m_owner.CurrentLicense & LicenseMode.CallLog) != 0)
                                {
                                    blf = new BlfGroup();
                                    blf.Name = Strings.GetString("VoiceMail");
                                    blf.UniqueID = "VOICE_MAIL";
                                    m_curGroups.Add(blf);
                                }
                            }
                            else if (String.Compare(name, abandonedCallsName, true) == 0
                                     && m_owner.AllowAbandonedCallAlerts)
                            {
                                // Reached only when the owner allows abandoned-call alerts.
                                // Otherwise the name matches no branch and the item is skipped.
                                blf = new BlfGroup();
                                blf.Name = Strings.GetString("ABANDONED_CALLS");
                                blf.UniqueID = "ABANDONED_CALLS";
                                m_curGroups.Add(blf);
                            }
                        }
                    }

                }

				// The settings from here on are copied on every save, whether or not updatesMade
				// was set.
				m_usePbxNames = rbPbxName.Checked;

				// rbExt is the fallback when neither Name nor Both is checked. Example: stored
				// Both with rbName checked sets updatesMade and then LabelOnly.
				if(rbName.Checked)
				{	if(m_dispMode != BlfLabelModes.LabelOnly)
						updatesMade = true;
					m_dispMode = BlfLabelModes.LabelOnly;
				}
				else if(rbBoth.Checked)
				{	if(m_dispMode != BlfLabelModes.Both)
						updatesMade = true;
					m_dispMode = BlfLabelModes.Both;
				}
				else
				{	if(m_dispMode != BlfLabelModes.ExtOnly)
						updatesMade = true;
					m_dispMode = BlfLabelModes.ExtOnly;
				}

				// Name order works the same way, with LastSpFirst as the fallback when neither of
				// the other two buttons is checked.
				if(rbFirstLast.Checked)
				{	
                    if(m_firstLast != NameDisplayModes.FirstLast)
						updatesMade = true;
					m_firstLast = NameDisplayModes.FirstLast;
				}
				else if(rbLastFirst.Checked)
				{	if(m_firstLast != NameDisplayModes.LastFirst)
						updatesMade = true;
					m_firstLast = NameDisplayModes.LastFirst;
				}
				else
				{	if(m_firstLast != NameDisplayModes.LastSpFirst)
						updatesMade = true;
					m_firstLast = NameDisplayModes.LastSpFirst;
				}

				// The caller-ID and direction checkboxes are copied as they are, without marking
				// the page dirty.
				m_clid = chkClid.Checked;
				m_direction = chkDirection.Checked;

                // These flags compare the page against the owner's live values, not against the
                // previous page state, so they stay true until the owner takes the new value.
                _animatePresenceChanged = (chkAnimate.Checked != m_owner.AnimatePresence);
                _usePbxNamesChanged = (rbPbxName.Checked != m_owner.UsePbxNames);

                if (rbSmallButton.Checked)
                    m_BlfView = ElLabelEx.DisplayFormats.Small;
                else if (rbProfileView.Checked)
                    m_BlfView = ElLabelEx.DisplayFormats.Profile;
                else
                    m_BlfView = ElLabelEx.DisplayFormats.Classic;
                // The view comes from the radio buttons: Small, then Profile, and Classic when
                // neither is checked.
                _blfViewChanged = (m_BlfView != m_owner.BlfView);
			}
			catch(Exception e)
			{
				// When an exception is caught, the assignments after the failing line are skipped,
				// and the caller still gets true from the return below.
				LogUtil.Log("BlfPrefs.UpdatePreferences: {0}",e.Message);
			}
			return true;
		}

		/// <summary>
		/// Reloads from the owner only when something changed, then clears the flag.
		/// </summary>
		public void CancelChanges()
		{
            // Only edits that set updatesMade are rolled back. A changed checkbox on its own, for
            // example, stays as it is on the page after a cancel.
            if (updatesMade)
                Initialize();

            updatesMade = false;
		}

		public ICtiClient Owner
		{	get{return m_owner;}
			set{m_owner = value;}
		}
		
		public bool OneTouchTransfer
		{	get{return m_oneTouch;}
			set{m_oneTouch = value;}
		}

		/// <summary>
		/// Any value other than ExtOnly or LabelOnly checks rbBoth.
		/// </summary>
		public BlfLabelModes DisplayMode
		{	get{return m_dispMode;}
			set{m_dispMode = value;
				if(m_dispMode == BlfLabelModes.ExtOnly)
					rbExt.Checked = true;
				else if(m_dispMode == BlfLabelModes.LabelOnly)
					rbName.Checked = true;
				else
					rbBoth.Checked = true;
			}
		}

		/// <summary>
		/// The field keeps the requested mode even when a different button is checked to show it.
		/// </summary>
		public TorvoTix.Directory.NameDisplayModes FirstLast
		{	get{return m_firstLast;}
			set{m_firstLast = value;
				if(m_firstLast == TorvoTix.Directory.NameDisplayModes.FirstLast)
					rbFirstLast.Checked = true;
				else if (m_firstLast == TorvoTix.Directory.NameDisplayModes.LastFirst)
                {
                    // LastFirst shows as last-space-first when the last-first button is disabled.
                    if (rbLastFirst.Enabled)
                        rbLastFirst.Checked = true;
                    else
                        rbLastSpFirst.Checked = true;
                } 
                else
					rbLastSpFirst.Checked = true;
			}
		}

		/// <summary>
		/// Both radio buttons are on gbName, so checking one unchecks the other.
		/// </summary>
		public bool UsePbxNames
		{	get{return m_usePbxNames;}
			set{m_usePbxNames = value;
				if(m_usePbxNames)
					rbPbxName.Checked = true;
				else
					rbDirName.Checked = true;
			}
		}

		public DoubleClickActions DoubleClickAction
		{	get{return m_dblClickAction;}
			set{m_dblClickAction = value;}
		}

		/// <summary>
		/// Callers can clear or set the flag themselves, for example after applying the page.
		/// </summary>
		public bool UpdatesMade
		{	get{return updatesMade;}
			set{updatesMade = value;}
		}

        /// <summary>
        /// Read-only; the value is computed only in UpdatePreferences.
        /// </summary>
        public bool BlfViewChanged
        { get { return _blfViewChanged; } }

        /// <summary>
        /// Computed in UpdatePreferences; the setter lets callers clear it once the owner has taken
        /// the value.
        /// </summary>
        public bool AnimatePresenceChanged
        {
            get { return _animatePresenceChanged; }
            set { _animatePresenceChanged = value; }
        }

        public bool UsePbxNamesChanged
        {
            get { return _usePbxNamesChanged; }
            set { _usePbxNamesChanged = value; }
        }

		/// <summary>
		/// Stores a fresh list holding the given groups, so later edits here do not change the
		/// caller's list; null gives an empty list.
		/// </summary>
		public BlfGroupList CurrentGroups
		{	set {m_curGroups = new BlfGroupList();
					  // A null value leaves m_curGroups as the empty list just created.
					  BlfGroupList blfs = value;
				 if(blfs!=null)
					 for(int i=0;i<blfs.Count;i++)
						m_curGroups.Add(blfs[i]);
			}
			// Returns the page's own list, so callers that edit it change what the page holds.
			get{return m_curGroups;}
		}

		/// <summary>
		/// Rebuilds the check list with unchecked entries for groups not already current. Built-ins
		/// are skipped on Siemens-or-later PBX types, and m_owner must be set.
		/// </summary>
		public BlfGroupList AllGroups
		{	get{return m_allBlfs;}
			// The incoming groups are copied into a new list, so the caller's list is never
			// changed here.
			set {m_allBlfs = new BlfGroupList();
				int i;
				string name;

				if(value != null)
				{	for(i=0;i<value.Count;i++)
						m_allBlfs.Add(value[i]);
				}

				// Clearing removes every entry, checked ones too. The loop below adds back only
				// groups whose name is not in m_curGroups, and all of them unchecked.
				clbGroups.Items.Clear();

				for(i=0;i<m_allBlfs.Count;i++)
				{	name = m_allBlfs[i].Name;
					// The match against current groups is by name here, while Initialize matches
					// the known groups by UniqueID.
					if(m_curGroups.FindByName(name) == null)
					{	if(String.Compare(m_allBlfs[i].UniqueID,"All",true)==0)
							name = Strings.GetString("All");
						else if(String.Compare(m_allBlfs[i].UniqueID,"Trunks",true)==0)
						{	if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = Strings.GetString("Trunks");
						}
						else if(String.Compare(m_allBlfs[i].UniqueID,"Call Log",true)==0)
						{ if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = Strings.GetString("Call Log");
						}
						else if(String.Compare(m_allBlfs[i].UniqueID,"Directory",true)==0)
						{ if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = Strings.GetString("Directory");
						}
						else if(String.Compare(m_allBlfs[i].UniqueID,"Voice Mail",true)==0)
						{ if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = Strings.GetString("VoiceMail");
						}
						// This loop has no Abandoned Calls case, so that group is listed under its
						// own Name rather than a localized one.
						clbGroups.Items.Add(name,false);
					}
				}
			}
		}

		/// <summary>
		/// Both setters store the value and also set the matching checkbox.
		/// </summary>
		public bool ShowCallerID
		{	get{return m_clid;}
			set{m_clid = value;chkClid.Checked = value;}
		}

		public bool ShowCallDirection
		{	get{return m_direction;}
			set{m_direction = value;chkDirection.Checked = value;}
		}

		/// <summary>
		/// The value is only stored and returned; this page reads it nowhere.
		/// </summary>
		public bool AllowCallerID
		{	get{return m_callerIdAllowed;}
			set{m_callerIdAllowed = value;}
		}

        /// <summary>
        /// The getter reads the radio buttons and refreshes m_BlfView, so it reflects unsaved
        /// changes.
        /// </summary>
        public ElLabelEx.DisplayFormats BlfView
        {
            // A read therefore also overwrites m_BlfView with whatever the radio buttons currently
            // show.
            get 
            {
                if (rbSmallButton.Checked)
                    m_BlfView = ElLabelEx.DisplayFormats.Small;
                else if (rbProfileView.Checked)
                    m_BlfView = ElLabelEx.DisplayFormats.Profile;
                else
                    m_BlfView = ElLabelEx.DisplayFormats.Classic;

                return m_BlfView;
            }
            set 
            { 
                m_BlfView = value;
                // Classic and any unknown value check rbLargeButton.
                switch (value)
                {
                    case ElLabelEx.DisplayFormats.Profile:
                        rbProfileView.Checked = true;
                        break;
                    case ElLabelEx.DisplayFormats.Small:
                        rbSmallButton.Checked = true;
                        break;
                    default:
                        rbLargeButton.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Backed directly by the checkbox, with no stored field.
        /// </summary>
        public bool AnimatePresence
        {
            // It therefore reads as checked or unchecked even when the box has been hidden.
            get { return chkAnimate.Checked; }
            set { chkAnimate.Checked = value; }
        }
        #endregion

		#region Management
		/// <summary>
		/// Reloads every control from the owner and clears updatesMade at the end. The localized
		/// names are read first because the list building and UpdatePreferences compare against
		/// them.
		/// </summary>
		public void Initialize()
		{	int i;
			string name;

			// The list is cleared even when m_owner is null; in that case the later owner-based
			// steps add nothing to it.
			clbGroups.Items.Clear();

			speedName = Strings.GetString("Speed_Dial");
			allName = Strings.GetString("All");
			trunksName = Strings.GetString("Trunks");
			callLogName = Strings.GetString("Call Log");
			directoryName = Strings.GetString("Directory");
			voicemailName = Strings.GetString("VoiceMail");
			abandonedCallsName = Strings.GetString("ABANDONED_CALLS");

			// setup the check list box
			if(m_owner != null)
            {
				// Name order comes from the static FullName.DisplayMode, not from the owner.
				FirstLast = FullName.DisplayMode;
				DisplayMode = m_owner.BlfDisplayMode;
				// The setter copies the owner's list, so edits on this page stay local until a
				// save.
				CurrentGroups = m_owner.CurrentBlfGroups;
				UsePbxNames = m_owner.CurSettings.BlfSettings.UsePbxNames;

				// The owner is cast to ITelephonyApplication to read the known groups.
				m_allBlfs = new BlfGroupList();
				BlfGroupList blfs = ((ITelephonyApplication)m_owner).BlfGroups;
				if(blfs!=null)
				{	for(i=0;i<blfs.Count;i++)
						m_allBlfs.Add(blfs[i]);
                    
					// Checked items go first, in the owner's current order, so the list shows the
					// saved panel order at the top.
					for(i=0;i<m_curGroups.Count;i++)
					{	name = m_curGroups[i].Name;
						
						// On a PBX type at or above Siemens, the built-in Trunks, Call Log,
						// Directory, Voice Mail and Abandoned Calls groups are skipped entirely.
						if(String.Compare(m_curGroups[i].UniqueID,"All",true)==0)
							name = allName;
						else if(String.Compare(m_curGroups[i].UniqueID,"Trunks",true)==0)
						{	if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = trunksName;
						}
						if(String.Compare(m_curGroups[i].UniqueID,"Call Log",true)==0)
						{ if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = callLogName;
						}
						if(String.Compare(m_curGroups[i].UniqueID,"Directory",true)==0)
						{	if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = directoryName;
						}
						if(String.Compare(m_curGroups[i].UniqueID,"Voice Mail",true)==0)
						{ if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = voicemailName;
						}
                        if (String.Compare(m_curGroups[i].UniqueID, "Abandoned Calls", true) == 0)
                        {
                            if (m_owner.CurrentPbx >= ElriNia.PbxType.Generic)
                                continue;
                            name = abandonedCallsName;
                        }

						// A current group whose UniqueID is not one of the built-ins is listed
						// under its own Name.
						clbGroups.Items.Add(name,true);
					}

					// Then every known group not already current is added unchecked, under its
					// localized name for built-ins.
					for(i=0;i<m_allBlfs.Count;i++)
					{	name = m_allBlfs[i].Name;
                        if (String.Compare(m_allBlfs[i].UniqueID, "All", true) == 0)
							name = allName;
						else if(String.Compare(m_allBlfs[i].UniqueID,"Trunks",true)==0)
						{	if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = trunksName;
						}
						else if(String.Compare(m_allBlfs[i].UniqueID,"Call Log",true)==0)
						{ if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = callLogName;
						}
						else if(String.Compare(m_allBlfs[i].UniqueID,"Directory",true)==0)
						{ if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = directoryName;
						}
						else if(String.Compare(m_allBlfs[i].UniqueID,"Voice Mail",true)==0)
						{ if(m_owner.CurrentPbx>=ElriNia.PbxType.Generic)
								continue;
							name = voicemailName;
						}
                        else if (String.Compare(m_allBlfs[i].UniqueID, "Abandoned Calls", true) == 0)
                        {
                            if (m_owner.CurrentPbx >= ElriNia.PbxType.Generic)
                                continue;
                            name = abandonedCallsName;
                        }

                        // A known group already in the current list, matched by UniqueID, is not
                        // listed twice. For example, known [All, Sales] and current [Sales] list
                        // Sales checked, then All unchecked.
                        if (m_curGroups.Find(m_allBlfs[i].UniqueID) == null)
                            clbGroups.Items.Add(name, false);
					}
				}

				// Built-ins missing from m_allBlfs are offered only when absent from the current
				// list and allowed by the license or by AllowAbandonedCallAlerts.
				if(m_curGroups.Find("SPEED") == null)
					clbGroups.Items.Add(speedName,false);
				// Call Log, Directory and Voice Mail are all gated on the LicenseMode.CallLog bit.
				if(m_curGroups.Find("CALL_LOG") == null
					&& (m_owner.CurrentLicense & LicenseMode.CallLog) != 0)
					clbGroups.Items.Add(callLogName,false);
				if(m_curGroups.Find("DIRECTORY") == null
					&& (m_owner.CurrentLicense & LicenseMode.CallLog) != 0)
					clbGroups.Items.Add(directoryName,false);
				if(m_curGroups.Find("VOICE_MAIL") == null
					&& (m_owner.CurrentLicense & LicenseMode.CallLog) != 0)
					clbGroups.Items.Add(voicemailName,false);
                if (m_curGroups.Find("ABANDONED_CALLS") == null
                    && m_owner.AllowAbandonedCallAlerts )
                    clbGroups.Items.Add(abandonedCallsName, false);

				// m_attd is only ever set to true here, never back to false.
				if(m_owner.WindowMode == ElriNia.GuiMode.Window)
				{	m_attd = true;
					gbFormat.Visible = true;
					gbBlfs.Visible = true;
				}
				else
				{	gbFormat.Visible = false;
					gbBlfs.Visible = false;
				}

				// Resync is offered only when the owner has no CTIManager.
				btnSync.Enabled = (m_owner.CTIManager == null);

                if (m_owner.CurrentUser != null)
                {
                    // Both checkboxes start from CanSeeBlfDetails; the branches below then
                    // override them.
                    ShowCallerID = m_owner.CurrentUser.CanSeeBlfDetails;
                    ShowCallDirection = m_owner.CurrentUser.CanSeeBlfDetails;

                    // Caller details are forced off and the box hidden when the user may not see
                    // details or the PBX type is Siemens or later.
                    if (!m_owner.CurrentUser.CanSeeBlfDetails
                        || m_owner.CurrentPbx >= ElriNia.PbxType.Generic )
                    {
                        ShowCallerID = false;
                        ShowCallDirection = false;
                        gbTreatment.Enabled = false;
                        gbTreatment.Visible = false;
                    }
                    else if (m_owner.CurrentPbx < ElriNia.PbxType.Generic)
                    {
                        gbTreatment.Visible = true;
                        gbTreatment.Enabled = true;
                        // Only caller ID is then taken from ShowCurrentCall; the direction box
                        // keeps the CanSeeBlfDetails value.
                        chkClid.Checked = m_owner.CurSettings.BlfSettings.ShowCurrentCall;
                    }
                }

                // With IsJapan the last-first option is disabled and hidden; the FirstLast setter
                // then falls back to the last-space-first button.
                if (m_owner.IsJapan)
                {
                    // The FirstLast setter tests Enabled, so this must happen before FirstLast is
                    // applied again below.
                    rbLastFirst.Enabled = false;
                    rbLastFirst.Visible = false;
                }
                else
                    rbLastFirst.Visible = true;
            }

            // With fewer than two items there is nothing to reorder; otherwise the first item is
            // selected, so only Down starts enabled.
            if (clbGroups.Items.Count == 0 || clbGroups.Items.Count==1)
            {
                // Up and Down are both disabled for an empty list and for a list with a single
                // item.
                btnUp.Enabled = false;
                btnDown.Enabled = false;
            }
            else if (clbGroups.Items.Count > 1)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, which also sets the Delete
                // and Properties buttons for the first item.
                clbGroups.SelectedIndex = 0;

                btnUp.Enabled = false;
                btnDown.Enabled = true;
            }

            // FirstLast was applied at the top, before the IsJapan check. Applying it again here
            // lets the disabled last-first button fall back to last-space-first.
            FirstLast = m_firstLast;

            // This is the same mapping as the DisplayMode setter, except that unknown values check
            // rbExt instead of rbBoth.
            switch (m_dispMode)
            {
                case BlfLabelModes.ExtOnly:
                    rbExt.Checked = true;
                    break;
                case BlfLabelModes.LabelOnly:
                    rbName.Checked = true;
                    break;
                case BlfLabelModes.Both:
                    rbBoth.Checked = true;
                    break;
                default:
                    rbExt.Checked = true;
                    break;
            }

            // Profile images add a third button style; the buttons are laid out left to right with
            // 50 pixel gaps, starting at the animate checkbox's left edge.
            if (m_owner.AllowProfileImages)
            {
                // Example: if rbProfileView ends at x = 100, rbLargeButton starts at 150, and
                // rbSmallButton starts 50 pixels after rbLargeButton ends.
                rbLargeButton.Text = Constants.Strings.GetString("Classic_View");
                rbProfileView.Visible = true;
                rbProfileView.Left = chkAnimate.Left;
                rbLargeButton.Left = rbProfileView.Right + 50;
                rbSmallButton.Left = rbLargeButton.Right + 50;
                // With profile images the view is copied from the owner as it is, so Profile is
                // possible only on this path.
                m_BlfView = m_owner.BlfView;
            }
            else
            {
                // Without profile images only Classic or Small is possible, taken from the
                // LargeButtons setting.
                if (m_owner.CurSettings.BlfSettings.LargeButtons)
                    m_BlfView = ElLabelEx.DisplayFormats.Classic;
                else
                    m_BlfView = ElLabelEx.DisplayFormats.Small;
            }

            switch(m_BlfView)
            {
                case ElLabelEx.DisplayFormats.Profile:
                    rbProfileView.Checked = true;
                    break;
                case ElLabelEx.DisplayFormats.Small:
                    rbSmallButton.Checked = true;
                    break;
                default:
                    rbLargeButton.Checked = true;
                    break;
            }

            // Setting false only unchecks rbPbxName; rbDirName is left as the UsePbxNames setter
            // above set it.
            rbPbxName.Checked = m_owner.UsePbxNames;

            if ( m_owner.CurrentPbx < ElriNia.PbxType.Generic )
                chkAnimate.Checked  = m_owner.AnimatePresence;
            else
            {
                // Animation is hidden for Siemens-or-later PBX types, and the box is shrunk to end
                // 10 pixels below the button row.
                groupBox1.Height = rbLargeButton.Bottom + 10;
                // Hidden here, the checkbox still holds its last state, and AnimatePresence still
                // reads it.
                chkAnimate.Visible = false;
            }
			// Adding checked items and setting check states above raises ItemCheck, which sets
			// updatesMade; it is cleared last so a fresh load does not count as a change.
			updatesMade = false;
		}
		#endregion

		#region Events
		/// <summary>
		/// Swaps the selected item with the one above, keeping each item's check state, and moves
		/// the selection with it. Index 0 or no selection does nothing.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{	int i = clbGroups.SelectedIndex;
			// An index of -1 (no selection) or 0 (top item) has nothing above it to swap with.
			if(i<=0)
				return;

			object itemData = clbGroups.Items[i];
			bool itemChecked = clbGroups.GetItemChecked(i);
			
			// Assigning Items[i] replaces the entry in place. Check states are copied separately
			// because they are kept per index.
			clbGroups.Items[i] = clbGroups.Items[i-1];
			clbGroups.SetItemChecked(i,clbGroups.GetItemChecked(i-1));

			clbGroups.Items[i-1] = itemData;
			clbGroups.SetItemChecked(i-1,itemChecked);

			// Moving the selection raises SelectedIndexChanged, which sets Up and Down for the new
			// position.
			clbGroups.SelectedIndex = i-1;

			updatesMade=true;
		}

		/// <summary>
		/// Swaps the selected item with the one below, keeping check states, and moves the
		/// selection down.
		/// </summary>
		private void btnDown_Click(object sender, System.EventArgs e)
		{	int i = clbGroups.SelectedIndex;
			// A negative index, meaning no selection, returns without swapping.
			if(i>=clbGroups.Items.Count || i<0)
				return;

			object itemData = clbGroups.Items[i];
			bool itemChecked = clbGroups.GetItemChecked(i);
			
			clbGroups.Items[i] = clbGroups.Items[i+1];
			clbGroups.SetItemChecked(i,clbGroups.GetItemChecked(i+1));

			clbGroups.Items[i+1] = itemData;
			clbGroups.SetItemChecked(i+1,itemChecked);

			clbGroups.SelectedIndex = i+1;

			updatesMade=true;
		}

		/// <summary>
		/// Up and Down are enabled from the selected position. Built-in groups cannot be deleted,
		/// and Speed Dial has no properties to edit.
		/// </summary>
		private void clbGroups_SelectedIndexChanged(object sender, System.EventArgs e)
		{	if(clbGroups.SelectedIndex < clbGroups.Items.Count-1)
				btnDown.Enabled = true;
			else
				btnDown.Enabled = false;

			// Up is enabled only when the selection is below the first item.
			if(clbGroups.SelectedIndex > 0)
				btnUp.Enabled = true;
			else
				btnUp.Enabled = false;

			if(clbGroups.SelectedIndex >= 0)
			{	btnDelete.Enabled = true;
                btnProperties.Enabled = true;
				// Item text is compared case-insensitively with the localized built-in names.
				string name = clbGroups.SelectedItem.ToString();

				if(String.Compare(name,allName,true)==0)
					btnDelete.Enabled = false;
				else if(String.Compare(name,trunksName,true)==0)
					btnDelete.Enabled = false;
                else if (String.Compare(name,speedName,true)==0)
                {   btnDelete.Enabled = false;
                    btnProperties.Enabled = false;
                }
				else if(String.Compare(name,callLogName,true)==0)
					btnDelete.Enabled = false;
				else if(String.Compare(name,directoryName,true)==0)
					btnDelete.Enabled = false;
				else if(String.Compare(name,voicemailName,true)==0)
					btnDelete.Enabled = false;
                else if (String.Compare(name, abandonedCallsName, true) == 0)
					btnDelete.Enabled = false;
            }
		}

		/// <summary>
		/// Opens the group editor on a new group; on OK the member tags become its device names,
		/// and it is added unchecked at the end of the list.
		/// </summary>
		private void btnNew_Click(object sender, System.EventArgs e)
		{
            // The group editor works on bg directly. A cancelled dialog leaves nothing added,
            // because bg is not stored until OK.
            frmBLFProp frm = new frmBLFProp();
			DialogResult dlgRes;
			BlfGroup bg = new BlfGroup();

			frm.Setup(m_owner,bg);
            frm.TopMost = true;
            dlgRes = frm.ShowDialog(this);
			if(dlgRes==DialogResult.OK)
			{	bg.DeviceNames.Clear();

				for(int i=0;i<frm.lvMembers.Items.Count;i++)
				{	ListViewItem lvi = frm.lvMembers.Items[i];
					// Device names are taken from each member's Tag, cast to string, not from the
					// item text.
					bg.DeviceNames.Add((string)lvi.Tag);
				}


				bg.Name = frm.tbGroupName.Text;
				// The new group is added to m_allBlfs only; it becomes current once it is checked
				// and saved.
				m_allBlfs.Add(bg);
				clbGroups.Items.Add(bg.Name,false);

				updatesMade=true;
			}
		}

		/// <summary>
		/// Walks the selection backwards because each removal shrinks the list. Matching groups are
		/// dropped from both the known and current lists.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{	int i;
			string name;
			BlfGroup bg;

			if(clbGroups.SelectedItems.Count > 0)
			{	for(i=clbGroups.SelectedItems.Count-1;i>-1;i--)
				{	name = (string)clbGroups.SelectedItems[i];
					
					// Lookup is by the text shown in the list, so both lists must hold the group
					// under that same Name.
					bg = m_allBlfs.FindByName(name);
					if(bg!=null)
						m_allBlfs.Remove(bg);

					bg = m_curGroups.FindByName(name);
					if(bg!=null)
						m_curGroups.Remove(bg);
					
					// Items.Remove removes the first entry whose value equals this text.
					clbGroups.Items.Remove(name);
				}
				updatesMade=true;
			}
		}

		/// <summary>
		/// Edits one selected group. The localized built-in name is mapped back first; groups not
		/// in m_allBlfs, such as Speed Dial, are ignored.
		/// </summary>
		private void btnProperties_Click(object sender, System.EventArgs e)
		{	if(clbGroups.SelectedItems.Count==1)
			{	int i;
				// A single selection is required; with none or several the handler does nothing.
				string name = (string) clbGroups.SelectedItem;

				if(String.Compare(name,allName,true)==0)
					name = "All";
				else if(String.Compare(name,trunksName,true)==0)
					name = "Trunks";
				else if(String.Compare(name,callLogName,true)==0)
					name = "Call Log";
				else if(String.Compare(name,directoryName,true)==0)
					name = "Directory";
				else if(String.Compare(name,voicemailName,true)==0)
					name = "Voice Mail";
                else if (String.Compare(name, abandonedCallsName, true) == 0)
                    name = "Abandoned Calls";

				BlfGroup bg;
                DialogResult dlgRes;
				// The index is taken before the dialog opens, so a rename updates the entry the
				// user picked.
				i = clbGroups.SelectedIndex;

				// Lookup uses the mapped fixed name for built-ins, and the group's own Name for
				// the rest.
				bg = m_allBlfs.FindByName(name);
				if(bg==null)
					return;

                frmBLFProp frm = new frmBLFProp();
                frm.Setup(m_owner, bg);
                frm.TopMost = true;
                dlgRes = frm.ShowDialog(this);
                if (dlgRes == DialogResult.OK)
				{	bg.DeviceNames.Clear();

					for(int j=0;j<frm.lvMembers.Items.Count;j++)
				    {	ListViewItem lvi = frm.lvMembers.Items[j];
					    bg.DeviceNames.Add((string)lvi.Tag);
					}

					// The group name is taken from the editor's text box; nothing here checks it
					// against the other groups.
					bg.Name = frm.tbGroupName.Text;
					// A rename replaces the list text at the same index, so its position and check
					// state stay the same.
					if(!bg.Name.Equals(name))
					{	clbGroups.Items[i] = bg.Name;
						LogUtil.Log("BlfPrefs:  Change group name from {0} to {1}",name,bg.Name);
					}
					
					updatesMade = true;
				}
			}
		}

		/// <summary>
		/// The refresh runs on the UI thread under a wait cursor. Initialize then clears
		/// updatesMade, so it is set again afterwards to make the next save rebuild the groups.
		/// </summary>
		private void btnSync_Click(object sender, System.EventArgs e)
		{	if(m_owner != null)
			{	this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				// The owner reloads its devices before Initialize rebuilds the page from them.
				m_owner.RefreshDevices();
				this.Cursor = System.Windows.Forms.Cursors.Default;
				Initialize();
				updatesMade = true;
			}
		}
		#endregion

        private void rbLargeButton_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
