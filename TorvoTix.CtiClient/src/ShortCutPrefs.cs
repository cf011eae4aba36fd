/*
 * Preference page for call-transfer mode, the double-click action, sending chat on Enter, and the
 * highlighted-dial options. Initialize loads these from the owning ICtiClient into fields and
 * controls. UpdatePreferences copies the checked buttons back into the fields, and CancelChanges
 * reloads everything from the owner. The hotkey lives as an AcceleratorKey in txtHotkey.Tag, and
 * key presses in that box register a new hotkey through the owner. Owner must be set before
 * Initialize runs, including the call made when Hidden is set to true.
 */
using CtiClientCommon;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace TorvoTix.CtiClient
{
	public class ShortCutPrefs : System.Windows.Forms.UserControl, IPreferences
	{
		/// <summary>
		/// Distinct powers of two, so several can be combined with bitwise OR into one modifier
		/// value.
		/// </summary>
		internal const int MOD_ALT = 1;
		internal const int MOD_CONTROL = 2;
		internal const int MOD_SHIFT = 4;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel pnlTransfer;
		private System.Windows.Forms.RadioButton rbXfrBlind;
		private System.Windows.Forms.Label lblOneTouch;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton rbCamp;
		private System.Windows.Forms.RadioButton rbVM;
		private System.Windows.Forms.RadioButton rbVO;
		private System.Windows.Forms.Label lblDblClick;
		/// <summary>
		/// Source of every setting that Initialize loads; it is used without a null check.
		/// </summary>
		internal CtiClientCommon.ICtiClient m_owner;
		/// <summary>
		/// Cleared by both UpdatePreferences and CancelChanges.
		/// </summary>
		internal bool updatesMade;
		internal bool m_oneTouch;
		internal CtiClientCommon.DoubleClickActions m_dblClickAction;
		internal string m_prefName = "Shortcuts";
		private System.Windows.Forms.RadioButton rbXfrSuper;
        private System.Windows.Forms.GroupBox gbChat;
        private System.Windows.Forms.CheckBox chkEnterSend;
        internal bool m_entSend = true;
        private System.Windows.Forms.GroupBox gbHighlightedDial;
        private System.Windows.Forms.CheckBox chkEnableHighlightedDial;
        private System.Windows.Forms.Label lblHighlightedDial;
        private System.Windows.Forms.CheckBox chkEnableAutomaticDial;
        private System.Windows.Forms.Label lblHotkey;
        private System.Windows.Forms.TextBox txtHotkey;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ShortCutPrefs()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Default key is Alt+F12. The Tag must always hold an AcceleratorKey, because
            // Initialize, HighlightedDialHotkey and the KeyDown handler cast it directly.
            txtHotkey.Tag = new AcceleratorKey(Keys.F12 | Keys.Alt);
		}

		#region IPreferences Members
		
		public string PreferenceName
		{
			get
			{
				return this.m_prefName;
			}
			set
			{
				m_prefName = value;
			}
		}

		public bool Hidden
		{
			get
			{
				return this.Visible;		
			}
			set 
			{
				// Showing the page reloads it from the owner, which discards edits not yet
				// accepted. Hiding it does not reload.
				this.Visible = value;
                if (value) 
                {
                    this.Initialize();
                }
			}
		}

		public bool UpdatePreferences()
		{
			// Only the blind-transfer button is read; the supervised button is its partner within
			// pnlTransfer.
			m_oneTouch = this.rbXfrBlind.Checked;
            m_entSend = chkEnterSend.Checked;
			// rbCamp maps to CampOn and rbVO to VoiceMail. Anything else, including rbVM or no
			// selection, maps to VoiceOver.
			if (rbCamp.Checked)
			{
				m_dblClickAction = CtiClientCommon.DoubleClickActions.CampOn;
			}
			else if (rbVO.Checked)
			{
				m_dblClickAction = CtiClientCommon.DoubleClickActions.VoiceMail;
			}
			else
			{
				m_dblClickAction = CtiClientCommon.DoubleClickActions.VoiceOver;
			}

			updatesMade = false;
			return true;
		} 

		public void CancelChanges()
		{
			// Reloads from the owner, not from the fields, so the controls show whatever the owner
			// currently reports.
			Initialize();
			updatesMade = false;
		}

		public CtiClientCommon.ICtiClient Owner
		{
			get
			{
				return m_owner;
			}
			set
			{
				m_owner = value;
			}
		}

        public void Initialize()
        {
            m_oneTouch = m_owner.OneTouchTransfer;
            m_dblClickAction = m_owner.DoubleClickBehavior;

            // Both buttons are set explicitly, so exactly one transfer mode shows as checked.
            this.rbXfrSuper.Checked = !m_oneTouch;
            rbXfrBlind.Checked = m_oneTouch;

            // This cast assumes the active manager is an ElriNiaManager, or it throws
            // InvalidCastException.
            ElriNia.FeatureCode[] AllFeatureCodes = ((ElriNia.ElriNiaManager)m_owner.ActiveManager).AllFeatureCodes;
            // The voicemail choice starts hidden and disabled. It is shown only if some feature
            // code is VoiceMailLocal.
            rbVM.Visible = false;
            rbVM.Enabled = false;

            m_entSend = m_owner.CurSettings.ChatEnterSend;
            chkEnterSend.Checked = m_entSend;

            // see if voicemail pickup feature code exists
            // if so we will make it available to the user
            for (int i = 0; i < AllFeatureCodes.Length; i++)
            {
                if (AllFeatureCodes[i].Feature == ElriNia.FeatureCodes.VoiceMailLocal)
                {
                    rbVM.Visible = true;
                    rbVM.Enabled = true;
                }
            }
            // Hide these if we're in RPM mode (dblClick == voicemail)
            if (m_owner.CurrentPbx >= ElriNia.PbxType.Generic)
            {
                rbVM.Checked = true;
                panel1.Visible = false;
            }
            else
            {
                // VoiceOver selects rbVM when it is visible and rbVO otherwise. VoiceMail and
                // unknown values select rbVO, and CampOn selects rbCamp.
                switch (m_dblClickAction)
                {
                    case DoubleClickActions.VoiceOver:
                        if (rbVM.Visible)
                            rbVM.Checked = true;
                        else
                            rbVO.Checked = true;
                        break;
                    case DoubleClickActions.VoiceMail:
                        rbVO.Checked = true;
                        break;
                    case DoubleClickActions.CampOn:
                        rbCamp.Checked = true;
                        break;
                    default:
                        rbVO.Checked = true;
                        break;

                }

                // Users who are neither assistant nor attendant cannot change the action. rbVM is
                // checked only if visible, and the other two buttons are disabled while keeping
                // whatever the switch selected.
                if ((!m_owner.IsAssistant) && (!(m_owner.IsAttendant)))
                {
                    rbVM.Checked = rbVM.Visible;
                    rbCamp.Enabled = false;
                    rbVO.Enabled = false;
                }
            }

            // Japan doesn't support hotkey highlighted dial
            if (m_owner.IsJapan)
            {
                // The whole dial group is hidden and both options are forced off.
                gbHighlightedDial.Visible = false;
                chkEnableAutomaticDial.Checked = false;
                chkEnableHighlightedDial.Checked = false;
            }
            else
            {
                chkEnableAutomaticDial.Checked = m_owner.EnableAutomaticDial;

                // Registers the owner's hotkey only when it differs from the key in Tag. For
                // example, on first load Tag holds Alt+F12, so any other stored key is registered
                // before Tag is updated to match.
                if (((AcceleratorKey)txtHotkey.Tag).Key != m_owner.HighlightedDialHotkey.Key)
                {
                    m_owner.RegisterHotKey(m_owner.HighlightedDialHotkey.Key);
                }
                ((AcceleratorKey)txtHotkey.Tag).Key = m_owner.HighlightedDialHotkey.Key;
                txtHotkey.Text = ((AcceleratorKey)txtHotkey.Tag).ToKeyString();

                chkEnableHighlightedDial.Checked = m_owner.EnableHighlightedDial;
                Graphics g = lblHotkey.CreateGraphics();
                // Sizes the label to its wrapped text height plus 15 pixels, then ends the group
                // box 20 pixels below the label.
                lblHotkey.Height = (int)g.MeasureString(lblHotkey.Text, lblHotkey.Font, lblHotkey.Width).Height + 15;
                gbHighlightedDial.Height = lblHotkey.Bottom + 20;
            }

            // Hide chat prefs for PBXs that don't have chat
            if (m_owner.CurrentPbx >= ElriNia.PbxType.Generic)
            {
                gbChat.Visible = false;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the field, which changes only through Initialize, UpdatePreferences or this
        /// setter, not when the radio button is clicked.
        /// </summary>
        public bool OneTouchTransfer
        {
            get
            {
                return m_oneTouch;
            }
            set
            {
                m_oneTouch = value;
                rbXfrBlind.Checked = value;
            }
        }

        public CtiClientCommon.DoubleClickActions DoubleClickAction
        {
            get
            {
                return m_dblClickAction;
            }
            set
            {
                m_dblClickAction = value;
                // VoiceOver maps to rbVM, CampOn to rbCamp, and every other action to rbVO.
                if (m_dblClickAction == DoubleClickActions.CampOn)
                {
                    rbCamp.Checked = true;
                }
                else if (m_dblClickAction == DoubleClickActions.VoiceOver)
                {
                    rbVM.Checked = true;
                }
                else
                {
                    rbVO.Checked = true;
                }
            }
        }

        public bool SendOnEnter
        {
            get
            {
                return m_entSend;
            }
            set
            {
                m_entSend = value;
                chkEnterSend.Checked = m_entSend;
            }
        }

        /// <summary>
        /// Read straight from the check box, so unlike the field-backed properties above, this
        /// includes changes not yet accepted.
        /// </summary>
        public bool EnableHighlightedDial
        {
            get
            {
                return chkEnableHighlightedDial.Checked;
            }
            set
            {
                chkEnableHighlightedDial.Checked = value;
            }
        }

        public bool EnableAutomaticDial
        {
            get
            {
                return chkEnableAutomaticDial.Checked;
            }
            set
            {
                chkEnableAutomaticDial.Checked = value;
            }
        }

        public AcceleratorKey HighlightedDialHotkey
        {
            get
            {
                return (AcceleratorKey)(txtHotkey.Tag);
            }
            set
            {
                // value must be non-null, since ToKeyString is called on it.
                txtHotkey.Tag = value;
                txtHotkey.Text = value.ToKeyString();
            }
        }

        #endregion
        #region Event Handlers

        private void txtHotkey_Click(object sender, System.EventArgs e)
        {
            // Clears only the text. Tag keeps the previous key, so HighlightedDialHotkey is
            // unchanged until a new combination registers.
            txtHotkey.Clear();
        }


        private void chkEnableHighlightedDial_CheckedChanged(object sender, System.EventArgs e)
        {
        
        }

        private void txtHotkey_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            bool registered = false;
            // Pressing Alt, Ctrl or Shift alone is ignored; handling waits for a non-modifier key.
            // For example, Ctrl+Shift+D arrives as KeyData of D with the Control and Shift flags.
            if ((e.KeyCode != Keys.Menu) &&
                (e.KeyCode != Keys.ControlKey) &&
                (e.KeyCode != Keys.ShiftKey)) 
            {
                // A plain key without any modifier is rejected silently.
                if ((e.Alt || e.Control || e.Shift))
                {
                    if(m_owner.HotkeyAvailable(e.KeyData))
                    {
                        // If registration fails, the owner's current hotkey is registered again so
                        // a working key remains.
                        if (m_owner.RegisterHotKey(e.KeyData))
                        {
                            registered = true;
                        }
                        else
                        {
                            // Restore the old hotkey
                            m_owner.RegisterHotKey(m_owner.HighlightedDialHotkey.Key);
                        }


                        // Tag and text change only after a successful registration. Otherwise a
                        // message is shown and the old key stays displayed.
                        if (registered)
                        {
                            ((AcceleratorKey)txtHotkey.Tag).Key = e.KeyData;
                            txtHotkey.Text = ((AcceleratorKey)txtHotkey.Tag).ToKeyString();
                        }
                        else
                        {
                            MessageBox.Show(Constants.Strings.GetString("RegisterHotkeyFailed"));
                        }
                    }
                    else
                    {
                        // Reached when the owner reports the combination unavailable; nothing is
                        // registered.
                        MessageBox.Show(Constants.Strings.GetString("RegisterHighlightedDialHotkeyFailed") + " " +
                            String.Format(Constants.Strings.GetString("HotkeyInUse"), new AcceleratorKey(e.KeyData).ToKeyString()));
                    }
                }
            }
        }

        #endregion
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases designer components only on an explicit dispose, not during finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShortCutPrefs));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbCamp = new System.Windows.Forms.RadioButton();
            this.rbVM = new System.Windows.Forms.RadioButton();
            this.rbVO = new System.Windows.Forms.RadioButton();
            this.lblDblClick = new System.Windows.Forms.Label();
            this.pnlTransfer = new System.Windows.Forms.Panel();
            this.rbXfrSuper = new System.Windows.Forms.RadioButton();
            this.rbXfrBlind = new System.Windows.Forms.RadioButton();
            this.lblOneTouch = new System.Windows.Forms.Label();
            this.gbChat = new System.Windows.Forms.GroupBox();
            this.chkEnterSend = new System.Windows.Forms.CheckBox();
            this.gbHighlightedDial = new System.Windows.Forms.GroupBox();
            this.lblHotkey = new System.Windows.Forms.Label();
            this.txtHotkey = new System.Windows.Forms.TextBox();
            this.lblHighlightedDial = new System.Windows.Forms.Label();
            this.chkEnableAutomaticDial = new System.Windows.Forms.CheckBox();
            this.chkEnableHighlightedDial = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlTransfer.SuspendLayout();
            this.gbChat.SuspendLayout();
            this.gbHighlightedDial.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.pnlTransfer);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbCamp);
            this.panel1.Controls.Add(this.rbVM);
            this.panel1.Controls.Add(this.rbVO);
            this.panel1.Controls.Add(this.lblDblClick);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rbCamp
            // 
            resources.ApplyResources(this.rbCamp, "rbCamp");
            this.rbCamp.Name = "rbCamp";
            this.rbCamp.TabStop = true;
            this.rbCamp.UseVisualStyleBackColor = true;
            // 
            // rbVM
            // 
            resources.ApplyResources(this.rbVM, "rbVM");
            this.rbVM.Name = "rbVM";
            this.rbVM.TabStop = true;
            this.rbVM.UseVisualStyleBackColor = true;
            // 
            // rbVO
            // 
            resources.ApplyResources(this.rbVO, "rbVO");
            this.rbVO.Name = "rbVO";
            this.rbVO.TabStop = true;
            this.rbVO.UseVisualStyleBackColor = true;
            // 
            // lblDblClick
            // 
            resources.ApplyResources(this.lblDblClick, "lblDblClick");
            this.lblDblClick.Name = "lblDblClick";
            // 
            // pnlTransfer
            // 
            this.pnlTransfer.Controls.Add(this.rbXfrSuper);
            this.pnlTransfer.Controls.Add(this.rbXfrBlind);
            this.pnlTransfer.Controls.Add(this.lblOneTouch);
            resources.ApplyResources(this.pnlTransfer, "pnlTransfer");
            this.pnlTransfer.Name = "pnlTransfer";
            // 
            // rbXfrSuper
            // 
            resources.ApplyResources(this.rbXfrSuper, "rbXfrSuper");
            this.rbXfrSuper.Name = "rbXfrSuper";
            this.rbXfrSuper.TabStop = true;
            this.rbXfrSuper.UseVisualStyleBackColor = true;
            // 
            // rbXfrBlind
            // 
            resources.ApplyResources(this.rbXfrBlind, "rbXfrBlind");
            this.rbXfrBlind.Name = "rbXfrBlind";
            this.rbXfrBlind.TabStop = true;
            this.rbXfrBlind.UseVisualStyleBackColor = true;
            // 
            // lblOneTouch
            // 
            resources.ApplyResources(this.lblOneTouch, "lblOneTouch");
            this.lblOneTouch.Name = "lblOneTouch";
            // 
            // gbChat
            // 
            this.gbChat.Controls.Add(this.chkEnterSend);
            resources.ApplyResources(this.gbChat, "gbChat");
            this.gbChat.Name = "gbChat";
            this.gbChat.TabStop = false;
            // 
            // chkEnterSend
            // 
            resources.ApplyResources(this.chkEnterSend, "chkEnterSend");
            this.chkEnterSend.Checked = true;
            this.chkEnterSend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnterSend.Name = "chkEnterSend";
            this.chkEnterSend.UseVisualStyleBackColor = true;
            // 
            // gbHighlightedDial
            // 
            this.gbHighlightedDial.Controls.Add(this.lblHotkey);
            this.gbHighlightedDial.Controls.Add(this.txtHotkey);
            this.gbHighlightedDial.Controls.Add(this.lblHighlightedDial);
            this.gbHighlightedDial.Controls.Add(this.chkEnableAutomaticDial);
            this.gbHighlightedDial.Controls.Add(this.chkEnableHighlightedDial);
            resources.ApplyResources(this.gbHighlightedDial, "gbHighlightedDial");
            this.gbHighlightedDial.Name = "gbHighlightedDial";
            this.gbHighlightedDial.TabStop = false;
            // 
            // lblHotkey
            // 
            resources.ApplyResources(this.lblHotkey, "lblHotkey");
            this.lblHotkey.Name = "lblHotkey";
            // 
            // txtHotkey
            // 
            resources.ApplyResources(this.txtHotkey, "txtHotkey");
            this.txtHotkey.Name = "txtHotkey";
            this.txtHotkey.Click += new System.EventHandler(this.txtHotkey_Click);
            this.txtHotkey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHotkey_KeyDown);
            // 
            // lblHighlightedDial
            // 
            resources.ApplyResources(this.lblHighlightedDial, "lblHighlightedDial");
            this.lblHighlightedDial.Name = "lblHighlightedDial";
            // 
            // chkEnableAutomaticDial
            // 
            resources.ApplyResources(this.chkEnableAutomaticDial, "chkEnableAutomaticDial");
            this.chkEnableAutomaticDial.Checked = true;
            this.chkEnableAutomaticDial.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnableAutomaticDial.Name = "chkEnableAutomaticDial";
            this.chkEnableAutomaticDial.UseVisualStyleBackColor = true;
            // 
            // chkEnableHighlightedDial
            // 
            resources.ApplyResources(this.chkEnableHighlightedDial, "chkEnableHighlightedDial");
            this.chkEnableHighlightedDial.Checked = true;
            this.chkEnableHighlightedDial.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnableHighlightedDial.Name = "chkEnableHighlightedDial";
            this.chkEnableHighlightedDial.UseVisualStyleBackColor = true;
            this.chkEnableHighlightedDial.CheckedChanged += new System.EventHandler(this.chkEnableHighlightedDial_CheckedChanged);
            // 
            // ShortCutPrefs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.gbHighlightedDial);
            this.Controls.Add(this.gbChat);
            this.Controls.Add(this.groupBox1);
            this.Name = "ShortCutPrefs";
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlTransfer.ResumeLayout(false);
            this.pnlTransfer.PerformLayout();
            this.gbChat.ResumeLayout(false);
            this.gbChat.PerformLayout();
            this.gbHighlightedDial.ResumeLayout(false);
            this.gbHighlightedDial.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
	}
}
