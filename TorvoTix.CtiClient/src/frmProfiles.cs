/*
 * Manages named shared profiles kept by the client's CTI manager, which is reached through
 * IProfilesManager. Load lists the names and allows Save and Delete only for users who can edit
 * the directory. Save snapshots the current telephony, Cygnus, user, quick-message and
 * phone-message settings, blanking the values that belong to one machine or user. Apply does the
 * reverse: it fills those blanked values back in from the running client, writes the merged
 * settings to XML files in the working folder, updates the client's Cygnus settings, and closes
 * with OK. After an OK result, uiMode gives the window mode stored in the applied profile.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;

using TorvoTix.UdpEvent;
using CtiClientCommon;
using CtiServer = TorvoTix.CtiServer;

using System.IO;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Summary description for frmProfiles.
	/// </summary>
	public class frmProfiles : System.Windows.Forms.Form
	{
		/// <summary>
		/// File names, relative to the client's WorkingFolder, that Apply overwrites with the
		/// merged profile.
		/// </summary>
		private const string CONFIG_SETTINGS = "TapiConfig.xml";
		private const string CYG_SETTINGS = "Settings.xml";
		private const string USER_SETTINGS = "UserSettings.xml";
		private const string QMSG_SETTINGS = "QMsgSettings.xml";
		private const string PMSG_SETTINGS = "PMsgSettings.xml";

        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.ListView lvProfiles;

		//
		//for external use
		//
        internal ICtiClient _client = null;
		/// <summary>
		/// Last name list from LoadNames; Save passes it to the name prompt.
		/// </summary>
		private string[] _profileNames = null;
		/// <summary>
		/// Stays Window unless a profile is applied, which replaces it with that profile's stored
		/// mode.
		/// </summary>
		private ElriNia.GuiMode _uiMode = ElriNia.GuiMode.Window;

		//
		//property
		//
		public ElriNia.GuiMode uiMode
		{
			get {return _uiMode;}
		}

		#region constructor/destructor
		public frmProfiles()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Every handler reaches the profile manager, settings and main form through this client.
		/// </summary>
		public frmProfiles(ICtiClient Client)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			//initialize variables
			//
			_client = Client;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProfiles));
            this.btnSave = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lvProfiles = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnRetrieve_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lvProfiles
            // 
            resources.ApplyResources(this.lvProfiles, "lvProfiles");
            this.lvProfiles.MultiSelect = false;
            this.lvProfiles.Name = "lvProfiles";
            this.lvProfiles.UseCompatibleStateImageBehavior = false;
            this.lvProfiles.View = System.Windows.Forms.View.Details;
            // 
            // frmProfiles
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvProfiles);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmProfiles";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmProfiles_Load);
            this.ResumeLayout(false);

		}
		#endregion

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch(Exception exc)
			{
				LogUtil.Log("frmProfiles.btnClose_Click: " + exc.Message);
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this.lvProfiles.SelectedItems.Count==1)
				{
					string _retVal = string.Empty;
					// The manager returns an empty string on success and a reason otherwise; the
					// reason is appended to the localized failure text.
					_retVal = ((ElriNia.IProfilesManager)this._client.CTIManager).DeleteProfile(
						this.lvProfiles.SelectedItems[0].Text);
					
					if(_retVal==string.Empty)
					{
						this.LoadNames();
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(
							Constants.Strings.GetString("PROFILE_DELETE_FAILED") + 
							_retVal	,	this.Text, 
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
					}
				}
			}
			catch(Exception exc)
			{
				LogUtil.Log("frmProfiles.btnDelete_Click: " + exc.Message);
			}
		}

		private void btnRetrieve_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this.lvProfiles.SelectedItems.Count==1)
				{
					// Applying overwrites local settings files, so the user must confirm first.
					if(System.Windows.Forms.MessageBox.Show(
						Constants.Strings.GetString("PROFILE_WARNING"),
						Constants.Strings.GetString("APPLY_PROFILE"),
						System.Windows.Forms.MessageBoxButtons.OKCancel,
						System.Windows.Forms.MessageBoxIcon.Asterisk)
						== System.Windows.Forms.DialogResult.OK)
					{
						// The as cast yields null if the stored object is not a SharedProfile,
						// which leads to the error message below.
						SharedProfile _sharedProfile = 
							((ElriNia.IProfilesManager)this._client.CTIManager).RetrieveProfile(
							this.lvProfiles.SelectedItems[0].Text, typeof(SharedProfile)) 
							as SharedProfile;

                        ElriNia.ConfigSettings _configSettings = null;
                        ElriNia.CygSettings _cygSettings = null;
                        UserSettings _userSettings = null;
						TorvoTix.QuickMessage.QDataMsg _quickSettings = null;
                        ElriNia.PhoneMsgTemplates _phoneMsgSettings = null;
						// lic is the license held in the client's Cygnus settings and is the one
						// written to the settings file; curlic is what the running client holds.
						ElriNia.LicenseMode lic = _client.CygnusSettings.License;
						ElriNia.LicenseMode curlic = _client.CurrentLicense;

						if(_sharedProfile!=null)
						{
							try
							{
								// Saved profiles carry empty device, feature code and country code
								// lists, so the live telephony settings supply them.
								ElriNia.DeviceDescriptorList list = 
									CtiServer.CtiManager.TelephonySettings.DefinedDevices;
                                ElriNia.FeatureCode[] fc = CtiServer.CtiManager.TelephonySettings.AllFeatureCodes;
                                ElriNia.CountryCodeList ccl = CtiServer.CtiManager.TelephonySettings.CountryCodes;

								//
								//config settings
								//
								_configSettings = _sharedProfile.Config_Settings;
								_configSettings.DefinedDevices = list;
								_configSettings.AllFeatureCodes = fc;
								_configSettings.CountryCodes = ccl;

								//
								//cyg settings
								//
								string ctie = _client.CygnusSettings.CtiExtension;
								string ext = _client.CygnusSettings.Extension;
								string localip = _client.CygnusSettings.LocalIP;
								string localmac = _client.CygnusSettings.LocalMAC;
								string localnic = _client.CygnusSettings.LocalNIC;
								string pwd = _client.CygnusSettings.Password;
								string uid = _client.CygnusSettings.UserName;

								_cygSettings = _sharedProfile.Cyg_Settings;
								_cygSettings.CtiExtension = ctie;
								_cygSettings.Extension = ext;
								_cygSettings.LocalIP = localip;
								_cygSettings.LocalMAC = localmac;
								_cygSettings.LocalNIC = localnic;
								_cygSettings.Password = pwd;
								_cygSettings.UserName = uid;

								_cygSettings.License = lic;

								//
								//user settings
								//
								string vmpwd = _client.CurSettings.EnhancedVMSettings.Password;
								bool vmpwdreq = _client.CurSettings.EnhancedVMSettings.PasswordRequired;

								bool im_auto = _client.CurSettings.InstantMsgSettings.SaveAll;
								string im_dir = _client.CurSettings.InstantMsgSettings.SaveLocation;

								_userSettings = _sharedProfile.User_Settings;
								_userSettings.EnhancedVMSettings.Password = vmpwd;
								_userSettings.EnhancedVMSettings.PasswordRequired = vmpwdreq;

								_userSettings.InstantMsgSettings.SaveAll = im_auto;
								_userSettings.InstantMsgSettings.SaveLocation = im_dir;

								// These two are assigned last. If anything above throws,
								// _phoneMsgSettings is still null, and the check below reports
								// PROFILE_ERROR instead of writing partial settings.
								_quickSettings = _sharedProfile.Q_Data_Msg;
								_phoneMsgSettings = _sharedProfile.Phone_Msg_Templates;
							}
							catch(Exception exc)
							{
								LogUtil.Log("frmProfiles.btnRetrieve_Click: " + exc.Message);
							}
						}

						if(_sharedProfile==null || _configSettings==null || 
							_cygSettings==null || _userSettings==null  
							|| _quickSettings==null || _phoneMsgSettings==null)
						{
							System.Windows.Forms.MessageBox.Show(
								Constants.Strings.GetString("PROFILE_ERROR"));
						}
						else
						{
							//
							//Save window mode and overwrite with current one
							//
							_uiMode = _cygSettings.WindowMode;
							_cygSettings.WindowMode = this._client.WindowMode;

							System.Xml.Serialization.XmlSerializer s = 
								new System.Xml.Serialization.XmlSerializer(typeof(UserSettings));
							// File.CreateText replaces any existing file. If a later write throws,
							// files already written stay replaced and the outer catch reports the
							// message.
							System.IO.TextWriter w = System.IO.File.CreateText(
							System.IO.Path.Combine(this._client.WorkingFolder, 
							USER_SETTINGS));
							s.Serialize(w, _userSettings);
							w.Flush();
							w.Close();

							_configSettings.SaveSettings(System.IO.Path.Combine(
								this._client.WorkingFolder, CONFIG_SETTINGS));

							s = new System.Xml.Serialization.XmlSerializer(typeof(ElriNia.CygSettings));
							w = System.IO.File.CreateText(
								System.IO.Path.Combine(this._client.WorkingFolder, CYG_SETTINGS));
							s.Serialize(w, _cygSettings);
							w.Flush();
							w.Close();

							s = new System.Xml.Serialization.XmlSerializer(
								typeof(TorvoTix.QuickMessage.QDataMsg));
							w = System.IO.File.CreateText(
								System.IO.Path.Combine(this._client.WorkingFolder, 
								QMSG_SETTINGS));
							s.Serialize(w, _quickSettings);
							w.Flush();
							w.Close();

							s = new System.Xml.Serialization.XmlSerializer(
								typeof(ElriNia.PhoneMsgTemplates));
							w = System.IO.File.CreateText(
								System.IO.Path.Combine(this._client.WorkingFolder, 
								PMSG_SETTINGS));
							s.Serialize(w, _phoneMsgSettings);
							w.Flush();
							w.Close();

							// The client is given settings carrying its current license, then the
							// object's license is set back to lic.
							_cygSettings.License = curlic;
							this._client.CygnusSettings = _cygSettings;
							_cygSettings.License = lic;

							// OK tells the owner that settings were applied and uiMode is valid.
							this.DialogResult = System.Windows.Forms.DialogResult.OK;
							this.Close();
						}
					}
				}
			}
			catch(Exception exc)
			{
				LogUtil.Log("frmProfiles.btnRetrieve_Click: " + exc.Message);
				System.Windows.Forms.MessageBox.Show(exc.Message);
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The prompt gets the existing names and returns the chosen one in ProfileName.
				frmSaveProfile _ask = new frmSaveProfile();
				_ask.Names = this._profileNames;
				string _retVal = string.Empty;
				if(_ask.ShowDialog()==System.Windows.Forms.DialogResult.OK)
				{
					//
					//update gui settings
					//
					if(this._client.WindowMode==ElriNia.GuiMode.Window)
					{
						this._client.CurSettings.X = this._client.MainForm.Location.X;
						this._client.CurSettings.Y = this._client.MainForm.Location.Y;
						this._client.CurSettings.Height = this._client.MainForm.Height;
						this._client.CurSettings.Width = this._client.MainForm.Width;
						this._client.CurSettings.BlfSettings.SortMode = 
							this._client.BlfSort;
					}

					SharedProfile _profile = new SharedProfile();
					// A BinaryFormatter round trip makes a separate copy, so clearing the device
					// lists below does not touch the live telephony settings.
					System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f =
						new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					System.IO.MemoryStream str = new System.IO.MemoryStream();
					f.Serialize(str, CtiServer.CtiManager.TelephonySettings);
					str.Seek(0, System.IO.SeekOrigin.Begin);
					_profile.Config_Settings = (ElriNia.ConfigSettings)f.Deserialize(str);

					// The cloned Cygnus settings are blanked below. Apply restores these fields
					// from whichever machine loads the profile.
					_profile.Cyg_Settings = this._client.CygnusSettings.Clone();
					// Devices, feature codes and country codes belong to the local telephony
					// setup; Apply fills them back from the live settings.
					_profile.Config_Settings.DefinedDevices = new 
						ElriNia.DeviceDescriptorList();
                    _profile.Config_Settings.AllFeatureCodes = new ElriNia.FeatureCode[0];
                    _profile.Config_Settings.CountryCodes = new ElriNia.CountryCodeList();

					_profile.Cyg_Settings.CtiExtension = string.Empty;
					_profile.Cyg_Settings.Extension = string.Empty;
					_profile.Cyg_Settings.LocalIP = string.Empty;
					_profile.Cyg_Settings.LocalMAC = string.Empty;
					_profile.Cyg_Settings.LocalNIC = string.Empty;
					_profile.Cyg_Settings.Password = string.Empty;
					_profile.Cyg_Settings.UserName = string.Empty;

					// The phone templates and quick-message data go into the profile as the client
					// holds them, with nothing cleared.
					_profile.Phone_Msg_Templates = this._client.PhoneMessages;
					_profile.Q_Data_Msg = this._client.QuickMessageData;

					// User settings are copied the same way before the voicemail password and
					// instant-message save options are cleared.
					str = new System.IO.MemoryStream();
					f.Serialize(str, this._client.CurSettings);
					str.Seek(0, System.IO.SeekOrigin.Begin);
					_profile.User_Settings = (UserSettings)f.Deserialize(str);
					_profile.User_Settings.EnhancedVMSettings.Password = string.Empty;
					_profile.User_Settings.EnhancedVMSettings.PasswordRequired = false;
					_profile.User_Settings.InstantMsgSettings.SaveAll = false;
					_profile.User_Settings.InstantMsgSettings.SaveLocation = string.Empty;

					// As with delete, an empty return means success and the list is reloaded to
					// show the new name.
					_retVal = ((ElriNia.IProfilesManager)this._client.CTIManager).SaveProfile(_profile,
						_ask.ProfileName);

					if(_retVal==string.Empty)
					{
						this.LoadNames();
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(
							Constants.Strings.GetString("PROFILE_SAVE_FAILED") + 
								_retVal	,	this.Text, 
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
					}
				}

				_ask.Dispose();
			}
			catch(Exception exc)
			{
				LogUtil.Log("frmProfiles.btnSave_Click: " + exc.Message);
			}
		}

		private void frmProfiles_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.LoadNames();

				//
				//verify directory permissions
				//
				this.btnSave.Enabled = this._client.CurrentUser.CanEditDirectory;
				this.btnDelete.Enabled = this._client.CurrentUser.CanEditDirectory;
			}
			catch(Exception exc)
			{
				LogUtil.Log("frmProfiles_Load: " + exc.Message);
			}
		}

		private void LoadNames()
		{
			try
			{
				this._profileNames = ((ElriNia.IProfilesManager)this._client.CTIManager).ProfileNames;

				// Clear drops columns as well as items, so the single column is added again on
				// every reload.
				this.lvProfiles.Clear();

				this.lvProfiles.View = View.Details;

				this.lvProfiles.Columns.Add("Name");
				// The width subtracts two scroll bar widths so the column fits without a
				// horizontal scroll bar, and the header is hidden.
				this.lvProfiles.Columns[0].Width = this.lvProfiles.Width - 
					SystemInformation.VerticalScrollBarWidth * 2;
				this.lvProfiles.HeaderStyle = ColumnHeaderStyle.None;

				// A null or empty name array leaves the list empty and nothing selected.
				if(this._profileNames!=null && this._profileNames.Length>0)
				{
					foreach(string s in this._profileNames)
					{
						this.lvProfiles.Items.Add(s);
					}
				}

				if(this.lvProfiles.Items.Count>0)
				{
					// Selecting the first entry lets Apply or Delete act without a click, since
					// both need exactly one selected item.
					this.lvProfiles.Focus();
					this.lvProfiles.Items[0].Selected = true;
				}
			}
			catch(Exception exc)
			{
				LogUtil.Log("frmProfiles.LoadNames: " + exc.Message);
			}
		}
	}
}
