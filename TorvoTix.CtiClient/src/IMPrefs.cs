/*
 * A preferences page that shows instant-message settings in check boxes, spinners and a folder
 * box, and writes them back. Initialize takes the settings object and the enabled state from the
 * owner when one is set, then fills the controls. UpdatePreferences checks the auto-save folder
 * first and copies the control values into the same settings object only if that check passes.
 * CancelChanges reloads the controls through Initialize only when updatesMade is true. The two
 * CheckedChanged handlers keep the dependent controls enabled in step with their boxes.
 */
using System;
using System.Windows.Forms;

using Constants;
using CtiClientCommon;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Instant Message Preferences
	/// </summary>
	public partial class IMPrefs : UserControl, IPreferences
	{
		#region Data members
		internal string m_prefName      = "Instant_Message";
		/// <summary>
		/// Starts as a fresh IMSettings, so Initialize and UpdatePreferences still have an object
		/// to read and write when no owner has been assigned.
		/// </summary>
		internal IMSettings m_settings  = new IMSettings();
		internal bool updatesMade;
        internal ICtiClient m_owner;
		#endregion // Data members

		/// <summary>
		/// Parameterless constructor
		/// </summary>
		public IMPrefs()
		{
			InitializeComponent();
		}

		#region Properties
        /// <summary>
        /// Returns owner reference
        /// </summary>
        public ICtiClient CtiClient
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

		/// <summary>
		/// Instant Message data
		/// </summary>
		public IMSettings Settings
		{
			get { return m_settings; }
		}

		/// <summary>
		/// Get/Set preference page name
		/// </summary>
		public string PreferenceName
		{
			get
			{
				return m_prefName;
			}
			set
			{
				m_prefName = value;
			}
		}

		/// <summary>
		/// Get/Set whether page is hidden
		/// </summary>
		public bool Hidden
		{
			get
			{
				return Visible;
			}
			set
			{
				Visible = value;
			}
		}
		#endregion // Properties

		#region IPreferences Members
		/// <summary>
		/// Display initial data
		/// </summary>
		public void Initialize()
		{
			try
			{
                if (m_owner != null) // core settings
                {
                    m_settings  = m_owner.CurSettings.InstantMsgSettings;
                    Enabled     = m_owner.CanChat;
                }

				// assign local values
				chkShowInvite.Checked       = m_settings.ShowInvite;
				chkSendEnter.Checked        = m_settings.SendOnEnter;
				// NumericUpDown throws if the value is outside its designer range of 8 to 14. The
				// catch below then skips every assignment after this one, leaving those controls
				// unchanged.
				nudFont.Value               = m_settings.FontSize;
                chkSavePrompt.Checked       = m_settings.SavePrompt;
				chkAutoSave.Checked         = m_settings.SaveAll;
				txtLoc.Text                 = m_settings.SaveLocation;
                chkDisplayHistory.Checked   = m_settings.DisplayRecent;
				chkHistoryMax.Checked       = m_settings.LimitHistory;
				// The allowed range here is 5 to 50. A stored value of 60, for example, throws and
				// leaves the alert and pop-up boxes below unassigned.
				nudSessionMax.Value         = m_settings.MaxHistory;
                chkInviteAlert.Checked      = m_settings.ChimeOnInvite;
				chkMessageAlert.Checked     = m_settings.ChimeOnMessage;
                chkPopMessage.Checked       = m_settings.PopOnMessage;

                // set state
                txtLoc.Enabled              = chkAutoSave.Checked;
                // These are set directly because assigning Checked raises CheckedChanged only when
                // the value actually changes. If the box already matched the setting, the handlers
                // would not run.
                btnBrowse.Enabled           = chkAutoSave.Checked;
                nudSessionMax.Enabled       = chkHistoryMax.Checked;
			}
			catch	(Exception ex)
			{
				Console.WriteLine("IMPrefs.Initialize: " + ex.Message);
			}
		}

		/// <summary>
		/// Update data
		/// </summary>
		/// <returns></returns>
		public bool UpdatePreferences()
		{
			bool result = true;

			// test value
			if (chkAutoSave.Checked)
			{
				try
				{
					// The folder must already exist. For example, an empty location with auto-save
					// checked gives false, which shows the message and returns focus to the box.
					result  = System.IO.Directory.Exists(txtLoc.Text);
				}
				catch (Exception ex)
				{
					Console.WriteLine("IMPrefs.UpdatePreferences: " + ex.Message);
					result  = false;
				}

				// report invalid location
				if (!result)
				{
					MessageBox.Show(this, Strings.GetString("InvalidIM_Location"), Strings.GetString("InvalidInput"));
					txtLoc.Focus();
				}
			}

			// assign local values
			if (result)
			{
				// Either every value is written or none is. A failed folder check leaves the
				// settings exactly as they were.
				m_settings.ShowInvite        = chkShowInvite.Checked;
				m_settings.SendOnEnter       = chkSendEnter.Checked;
				// The spinner steps by 2 from 8, so this holds 8, 10, 12 or 14.
				m_settings.FontSize          = Convert.ToInt32(nudFont.Value);
                m_settings.SavePrompt        = chkSavePrompt.Checked;
				m_settings.SaveAll           = chkAutoSave.Checked;
				m_settings.SaveLocation      = txtLoc.Text;
                m_settings.DisplayRecent     = chkDisplayHistory.Checked;
				m_settings.LimitHistory      = chkHistoryMax.Checked;
				m_settings.MaxHistory        = Convert.ToInt32(nudSessionMax.Value);
                m_settings.ChimeOnInvite     = chkInviteAlert.Checked;
				m_settings.ChimeOnMessage    = chkMessageAlert.Checked;
                m_settings.PopOnMessage      = chkPopMessage.Checked;
			}

			return result;
		}

		/// <summary>
		/// Cancel changes
		/// </summary>
		public void CancelChanges()
		{
			// With the flag false, control edits made since the last Initialize stay on screen.
			if (updatesMade)
			{
				Initialize();
			}

			// reset
			updatesMade = false;
		}
		#endregion // IPreferences Members

		#region Control events
		/// <summary>
		/// Change save location
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e)
		{
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath        = txtLoc.Text;
            // With no saved location, the dialog opens at an IM folder under the working folder.
            // That folder is created here even if the user then cancels.
            if (String.IsNullOrEmpty(txtLoc.Text))
            {
                // default to IM folder under the working folder if no setting
                string path     = LogUtil.WorkingFolder;
                string imDir    = System.IO.Path.Combine(path, "IM");
                if (!System.IO.Directory.Exists(imDir))
                {
                    System.IO.Directory.CreateDirectory(imDir);
                }
                fbd.SelectedPath    = imDir;
            }
            fbd.ShowNewFolderButton = true;
            // process
            DialogResult result = fbd.ShowDialog(ParentForm);
            // Only an OK result replaces the text. The folder is not checked here;
            // UpdatePreferences does that later.
            if (result == DialogResult.OK)
            {
                txtLoc.Text     = fbd.SelectedPath;
            }
		}

		/// <summary>
		/// If checked then enable save files
		/// </summary>
		private void chkAutoSave_CheckedChanged(object sender, EventArgs e)
		{
			txtLoc.Enabled      = chkAutoSave.Checked;
			btnBrowse.Enabled   = chkAutoSave.Checked;
		}

		/// <summary>
		/// Toggle max control
		/// </summary>
		private void chkHistoryMax_CheckedChanged(object sender, EventArgs e)
		{
			nudSessionMax.Enabled   = chkHistoryMax.Checked;
		}
		#endregion // Control events
	}
}
