/*
 * Builds the application launcher menu, reads feature flags from the INI file beside the
 * executable, and runs the configuration dialog and the switch between login modes. LoadLinks
 * reads program shortcuts from registry subkeys into m_links. PopulateLinks turns m_links, plus
 * the "link" sections of the INI file, into menu items tagged with AppLink objects. Clicking one
 * of those items calls LaunchLink, which splits the stored command line into a program and its
 * arguments. Most flag properties open the INI file again on every read and fall back to fixed
 * defaults when the file is absent. SwitchLoginMode toggles CtiMode, reopens the device and
 * rebuilds messaging and voice mail state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.ServiceProcess;
using Microsoft.Win32;

using ElriNia;
using TorvoTix.UdpEvent;
using TorvoTix.QuickMessage;
using TorvoTix.Directory;
using CtiClientCommon;
using CtiConsole;

using WaveLib;
using VelraLin;

namespace TorvoTix.CtiClient
{
	public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent, IContactManager, IVmPlayer
    {
		/// <summary>
		/// Each subkey of the registry key becomes one link: the subkey name is the link name and
		/// its Shortcut value is the command line. Subkeys with an empty Shortcut are skipped. If
		/// anything throws, the error is logged and m_links keeps its previous value.
		/// </summary>
		internal void LoadLinks()
		{
			try
			{
				RegistryKey masterKey = Registry.LocalMachine.OpenSubKey(@"Software\CALTETIX\CALTETIXInstaller\Links", false);
				List<AppLink> linkList = new List<AppLink>();
				if (masterKey != null)
				{
					RegistryKey key;
					string[] sections = masterKey.GetSubKeyNames();
					AppLink link;
					string path;
					Bitmap bmp;
					// The entry assembly's file name is used below to recognise a shortcut that
					// points back at this program.
					Assembly asm = Assembly.GetEntryAssembly();
					string startLoc = asm.Location;
					FileInfo startInfo = new FileInfo(startLoc);
					for (int i = 0; i < sections.Length; i++)
					{
						key = masterKey.OpenSubKey(sections[i], false);
						if (key != null)
						{
							path = key.GetValue("Shortcut", string.Empty) as string;
							if (!string.IsNullOrEmpty(path))
							{
								int nextQuote = 0;
								int closingQuote = 0;
								string chkPath = path;
								// A quoted shortcut is reduced to the text inside its quotes. For
								// example, "C:\P\a.exe" /s gives C:\P\a.exe, and a missing closing
								// quote keeps everything after the opening quote. An unquoted
								// shortcut is passed to FileInfo whole, including any arguments.
								if (chkPath [0] == '\"')
								{
									nextQuote = 1;
									closingQuote = chkPath.IndexOf('\"', nextQuote);
									if (closingQuote > 0)
									{
										chkPath = chkPath.Substring(nextQuote, closingQuote - nextQuote);
									}
									else
									{
										chkPath = chkPath.Substring(nextQuote);
									}
								}
								FileInfo chkInfo = new FileInfo(chkPath);
								// Only the file names are compared, ignoring case and directory,
								// so any shortcut whose executable has the same file name as the
								// entry assembly is dropped.
								if (string.Compare(chkInfo.Name, startInfo.Name, true) == 0)
								{
									Log("LoadLinks:  Ignore own shortcut of " + path);
								}
								else
								{
									link = new AppLink();
									link.Name = sections[i];
									link.Path = path;
									LogUtil.Log("LoadLinks Add Link Name {0} at Path {1}", link.Name, link.Path);
									// An icon is attached only when IconPath names an existing
									// file; otherwise the link has no image.
									path = key.GetValue("IconPath", string.Empty) as string;
									if (!string.IsNullOrEmpty(path))
									{
										if (File.Exists(path))
										{
											Icon ic = new Icon(path);
											bmp = ic.ToBitmap();
											link.Icon = bmp;
										}
									}
									linkList.Add(link);
								}
							}
							key.Close();
						}
					}
					masterKey.Close();
				}
				// m_links is replaced entirely, and becomes an empty array when the master
				// registry key does not exist.
				m_links = linkList.ToArray();
			}
			catch(Exception ex)
			{
				Log("LoadLinks Error: " + ex.Message);
			}
		}

		/// <summary>
		/// Registry links come first, except the one whose name equals appName (case-insensitive).
		/// INI links follow under a separator. Every item's Tag holds an AppLink, which link_Click
		/// relies on.
		/// </summary>
		public void PopulateLinks(ToolStripMenuItem mnuLinks, string appName)
		{
			int i;
			ToolStripMenuItem mnu;
			
			for (i = 0; i < m_links.Length; i++)
			{
				if (string.Compare(m_links[i].Name, appName, true) != 0)
				{
					mnu = new ToolStripMenuItem();

					mnu.Text = m_links[i].Name;
					mnu.Tag = m_links[i];
					mnu.Image = (Image) m_links[i].Icon;
					mnuLinks.DropDownItems.Add(mnu);

					mnu.Click += new EventHandler(link_Click);
				}
			}
			// The same path variable is reused below for INI link targets and icon files.
			string path = Path.Combine(Application.StartupPath, CONFIG_FILE);
			if (File.Exists(path))
			{
				WinUtils.IniFile ini = new WinUtils.IniFile(path);
				string[] sections = ini.GetSectionNames();
				string section;
				bool needSeparator = true;
				for (i = 0; i < sections.Length; i++)
				{
					section = sections[i].ToLower();
					// Section names are matched in lower case, so "Link1", "LINK_Web" and "links"
					// all qualify.
					if (section.StartsWith("link"))
					{
						section = ini.ReadString(sections[i], "Program");
						bool isValid = false;
						// Program values beginning with "http" are accepted as they are. Anything
						// else is resolved against the startup folder and kept only if that file
						// exists.
						if (section.StartsWith("http"))
						{
							isValid = true;
							path = section;
						}
						else
						{
							path = Path.Combine(Application.StartupPath, section);
							isValid = File.Exists(path);
						}
						if (isValid)
						{
							// One separator is added before the first valid INI link only, so no
							// separator appears when no INI link qualifies.
							if (needSeparator)
							{
								ToolStripSeparator sep = new ToolStripSeparator();
								mnuLinks.DropDownItems.Add(sep);
								needSeparator = false;
							}

							mnu = new ToolStripMenuItem();
							AppLink link = new AppLink();
							link.Path = path;
							mnu.Tag = link;

							section = ini.ReadString(sections[i], "Text");
							// The menu text is whatever GetString returns for the section's Text
							// value.
							mnu.Text = GetString(section);
							section = ini.ReadString(sections[i], "Icon", string.Empty);
							if (!string.IsNullOrEmpty(section))
							{
								path = Path.Combine(Application.StartupPath, section);
								if (File.Exists(path))
								{
									Bitmap bmp = null;
									// Files ending in .ico are loaded as icons and converted; any
									// other extension is loaded directly as a bitmap.
									if (path.ToLower().EndsWith(".ico"))
									{
										Icon ic = new Icon(path);
										bmp = ic.ToBitmap();
									}
									else
									{
										bmp = new Bitmap(path);
									}
									if (bmp != null)
									{
										mnu.Image = (Image) bmp;
									}
								}
							}
							mnuLinks.DropDownItems.Add(mnu);
							mnu.Click += new EventHandler(link_Click);
						}
					}
				}
			}
		}

		/// <summary>
		/// Both registry and INI items store an AppLink in Tag; items with any other Tag are
		/// ignored.
		/// </summary>
		void link_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem mnu = sender as ToolStripMenuItem;
			if (mnu.Tag is AppLink)
			{
				LaunchLink(mnu.Tag as AppLink);
			}
		}

		/// <summary>
		/// The lower-cased copy of Path is used only to find quotes and ".exe". The program and
		/// arguments are cut from the original app.Path, so their case is preserved. Errors,
		/// including a start failure, are logged and not rethrown.
		/// </summary>
		public void LaunchLink(AppLink app)
		{
			try
			{
				ProcessStartInfo info = new ProcessStartInfo();
				string path = app.Path.ToLower();
                string args = string.Empty;
				int pos = 0;
				// Quoted form: for "C:\P\a.exe" /s the closing quote is at index 11, the program
				// is C:\P\a.exe, and the arguments are "/s". Arguments are taken only when at
				// least two characters follow the closing quote.
				if (path [0] == '\"')
				{
					pos = path.IndexOf('\"', 1);						
					if (pos > 0)
					{						
						path = app.Path.Substring(1, pos - 1);
						if (pos < app.Path.Length - 2)
						{
							args = app.Path.Substring(pos + 1).Trim();
						}
					}
					else
					{
						path = app.Path.Substring(1);
					}
				}
				else
				{
					// Unquoted form splits after the first ".exe", matched case-insensitively. For
					// C:\a.exe -x, pos is 4, the program is C:\a.exe and the arguments are "-x".
					// With no ".exe", or ".exe" at the very end, the whole string is the file
					// name.
					pos = path.IndexOf(".exe");
					if (pos > 0)
					{
						if (pos < path.Length - 4)
						{
							path = app.Path.Substring(0, pos + 4);
							args = app.Path.Substring(pos + 4).Trim();
						}
						else
						{
							path = app.Path;
						}
					}
					else
					{
						path = app.Path;
					}
				}

				// The working directory becomes the program's folder only for an existing local
				// file; URLs and unresolved names keep the default.
				if (!path.StartsWith("http"))
				{
					var info1 = new FileInfo(path);
					if (info1.Exists)
					{
						string folderPath = info1.DirectoryName;
						info.WorkingDirectory = folderPath;
					}
				}
				if (!string.IsNullOrEmpty(args))
				{
					info.Arguments = args;
				}
				info.FileName = path;

				Log("LaunchLink:  Process Start of " + path);
				Process p = Process.Start(info);
				// Process.Start returns null when no new process resource is started, so that
				// outcome is logged separately from a launch.
				if (p == null)
				{
					Log("LaunchLink:  No process for " + path);
				}
				else
				{
					Log(string.Format("LaunchLink:  Process {0} launched", p.ProcessName));
				}
			}
			catch(Exception ex)
			{
				Log("LaunchLink Error: " + ex.Message);
			}
		}

		/// <summary>
		/// Like most flags below, this reads the INI file on every access and returns false when
		/// the file does not exist.
		/// </summary>
		private bool AllowCtiOnly
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					allow = ini.ReadBoolean("Connection", "AllowCtiOnly", false);
				}
				return allow;
			}
		}

		private bool AllowRemoteCallControl
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					allow = ini.ReadBoolean("Connection", "AllowRemoteCallControl", false);
				}
				return allow;
			}
		}

		public bool AllowEnhancedXml
		{
			get
			{
				// When IsJapan is true the INI file is not read at all.
				bool allow = IsJapan;
				if (!allow)
				{
					string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
					if (File.Exists(iniPath))
					{
						WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
						allow = ini.ReadBoolean("Features", "EnhancedXml", false);
					}
				}
				return allow;
			}
		}


		public bool AllowCustomWindow
		{
			get
			{
				// This flag alone is cached. m_iniTried is set before the read, so only the first
				// access looks at the INI file, and later edits to it are not seen. If the file
				// was absent on that first read, m_custWinAllowed keeps its initial value.
				bool allow = m_custWinAllowed;
				if (!m_iniTried)
				{
					m_iniTried = true;
					string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
					if (File.Exists(iniPath))
					{
						WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
						allow = ini.ReadBoolean("Features", "CustomWindow", false);
						m_custWinAllowed = allow;
					}
				}
				return allow;
			}
		}

		private bool AllowTermType
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					allow = ini.ReadBoolean("Connection", "AllowTermType", false);
				}
				return allow;
			}
		}

		private bool UseXmlPro
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					// The key defaults to true, but a missing INI file still yields false.
					allow = ini.ReadBoolean("Features", "UseXmlPro", true);
				}
				return allow;
			}
		}

		public bool AllowManualLayout
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					allow = ini.ReadBoolean("Features", "AllowManualLayout", false);
				}
				return allow;
			}
		}

		public bool EnhancedPark
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					// Both the INI switch and the TapiPark license flag must be present.
					allow = ini.ReadBoolean("Features", "EnhancedPark", false) &&
						m_license.HasFlag(LicenseMode.TapiPark);
				}
				return allow;
			}
		}

		public bool EnhancedChat
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					allow = ini.ReadBoolean("Features", "Chat", false);
				}
				return allow;
			}
		}

		/// <summary>
		/// Determines if the phone uses enhanced voice mail fetching (via serial port) or
		/// if a simple flash lamp is available.
		/// </summary>
		public bool EnhancedVM
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					// the ini indicates a special voice mail integration
					// the license will say if there's a special device attached
					allow = ini.ReadBoolean("Features", VMAIL, false) &&
						m_license.HasFlag(LicenseMode.SerialPhones);
				}
				return allow;
			}
		}

		/// <summary>
		/// Indicates if this client will send abandoned call alerts.
		/// Request is denied if server is incapable.
		/// Defaults to false.
		/// </summary>
		public bool AllowAbandonedCallAlerts
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					// The INI object is not queried here. The file only has to exist, and the
					// version comes from DevVersion. With no file, or with DevVersion below 650,
					// the result is false whatever m_AllowAbandonedCallAlerts holds.
					allow = DevVersion >= 650;
				}

				// now we need to check the server version
				return allow && m_AllowAbandonedCallAlerts;
			}
		}

		public bool AllowProfileImages
		{
			get
			{
				bool allow = false;
				// Relies on the enum order: only PBX types below SL1100 can qualify. Without an
				// INI file, DevVersion is 614, so the result is false.
				if (m_currentPbx < ElriNia.PbxType.SL1100)
				{
					allow = DevVersion >= 650;
				}
				return allow;
			}
		}

		public bool AllowCustomColors
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					// As with abandoned call alerts, the file must exist and DevVersion must be at
					// least 650.
					allow = DevVersion >= 650;
				}
				return allow;
			}
		}

		public bool AllowTransparency
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					// Defaults to true when the key is absent, but to false when the INI file is
					// missing.
					allow = ini.ReadBoolean("Features", "AllowTransparency", true);
				}
				return allow;
			}
		}

		/// <summary>
		/// Indicates TAPI Voice Mail that has a multiple step login.
		/// </summary>
		public bool BelnetiaVM
		{
			// BELNETIA voicemail is assumed whenever enhanced VM is off, including when the INI file
			// is missing.
			get { return !EnhancedVM; }
		}

		/// <summary>
		/// Voice Mail polling rate in seconds.
		/// Set by Features/VmPollRate in INI file.
		/// Defaults to 60.
		/// </summary>
		public int VmPollRate
		{
			get
			{
				int rate = 60;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					// A missing file or a missing key both give 60 seconds.
					rate = ini.ReadInteger("Features", "VmPollRate", 60);
				}
				return rate;
			}
		}

		public int DevVersion
		{
			get
			{
				// The two defaults differ: 614 without an INI file, and 650 when the file exists
				// but lacks the key. Features gated on 650 are therefore on by default only when
				// the file exists.
				int val = 614; // current variable is in this value range
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					val = ini.ReadInteger("Features", "DevVersion", 650);
				}
				return val;
			}
		}

		internal string PbxType
		{
			get
			{
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				string type = "SV8100";
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					type = ini.ReadString("Connection", "PbxType", "SV8100");
					// Reading this property also sets m_currentPbx, which CurrentPbx and other
					// checks use. An unparsable value makes Enum.Parse throw. When the file is
					// absent, "SV8100" is returned but m_currentPbx is left unchanged.
					m_currentPbx = (ElriNia.PbxType) System.Enum.Parse(typeof(ElriNia.PbxType), type);
				}
				return type;
			}
		}

		public ElriNia.PbxType CurrentPbx
		{
			get { return m_currentPbx; }
		}

		public bool HasXLMeeting
		{
			get
			{
				bool allow = false;
				string iniPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
				if (File.Exists(iniPath))
				{
					WinUtils.IniFile ini = new WinUtils.IniFile(iniPath);
					allow = ini.ReadBoolean("Features", "XLMeeting", false);
					if (allow)
					{
						// The feature needs both the INI switch and an XLMeeting.url file in the
						// startup folder.
						string urlPath = Path.Combine(Application.StartupPath, "XLMeeting.url");
						allow = File.Exists(urlPath);
					}
				}
				return allow;
			}
		}

		public CtiClientCommon.AppLink XLMeetingLink
		{
			get { return m_xlLink; }
		}

		/// <summary>
		/// With a special audio device in non-CTI mode, the user is warned first and can cancel.
		/// Settings.xml is written only when the dialog returns OK and reports a change, and then
		/// the user is offered a restart.
		/// </summary>
		public void ShowConfig()
		{
			DialogResult result;
			if (!string.IsNullOrEmpty(m_cygSettings.SpecialAudioName) && !m_cygSettings.CtiMode)
			{
				result = MessageBox.Show(mainForm, Constants.Strings.GetString("HandsetWarning"),
					Constants.Strings.GetString("ConfigSettings"), MessageBoxButtons.YesNo, MessageBoxIcon.Information);
				if (result == System.Windows.Forms.DialogResult.No)
				{
					return;
				}
			}

			Form frmCfg;
			// SL1100 and later PBX types in enum order get the SL1100 dialog; earlier types get
			// the generic one.
			if (m_currentPbx >= ElriNia.PbxType.SL1100)
			{
				frmCfg = new frmSL1100_Config();
			}
			else
			{
				frmCfg = new frmConfig();
			}

			if (m_remoteCC)
			{
				// do now for audio lists
				TorvoTix.CtiServer.CtiManager.PreInitialize(m_providerName);
			}

			// Audio names from the CTI manager and WavePlayer devices are both logged by index, so
			// the two lists can be compared.
			string[] audio = TorvoTix.CtiServer.CtiManager.FetchAudioDevices();
			if (audio != null)
			{
				((IConfigForm)frmCfg).SetAudioList(audio);

				for (int i = 0; i < audio.Length; i++)
				{
					LogUtil.Log("Audio Device {0} = {1}", i, audio[i]);
				}
				for (int i = 0; i < WavePlayer.DeviceCount; i++)
				{
					LogUtil.Log("WavePlayer Device {0} = {1}", i, WavePlayer.GetDeviceName(i));
				}
			}

			((IConfigForm) frmCfg).CurrentSettings = m_cygSettings;
			((IConfigForm) frmCfg).AllowCtiOnly = AllowCtiOnly;
			((IConfigForm) frmCfg).AllowRemoteTapi = AllowRemoteCallControl;
			((IConfigForm) frmCfg).AllowTermType = AllowTermType;
			((IConfigForm) frmCfg).UseXmlPro = UseXmlPro;
			result = frmCfg.ShowDialog(mainForm);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				if (((IConfigForm) frmCfg).HasChanged)
				{
					ElriNia.CygSettings settings = ((IConfigForm) frmCfg).CurrentSettings;
					settings.Save(Path.Combine(m_appPath, "Settings.xml"));
					result = MessageBox.Show(mainForm, Constants.Strings.GetString("CtiClient_MsgBox21"),
						Constants.Strings.GetString("Restart_Required"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (result == DialogResult.Yes)
					{
						if (mainForm != null)
						{
							// m_forceExit and m_restart are set before the main form closes.
							// Without a main form, Shutdown is called directly.
							m_forceExit = true;
							m_restart = true;
							mainForm.Close();
						}
						else
						{
							this.Shutdown();
						}
					}
				}
			}
		}

		/// <summary>
		/// Toggles CtiMode, saves it and hands it to CtiManager before the device is reopened.
		/// Returns true only when m_device.Open returns 0. On failure the main form is closed
		/// without confirmation. EnableCommands and voice mail setup run in every case.
		/// </summary>
		public bool SwitchLoginMode()
		{
			if (m_cygSettings.CtiMode)
			{
				m_cygSettings.CtiMode = false;
			}
			else
			{
				m_cygSettings.CtiMode = true;
			}
			m_cygSettings.Save(Path.Combine(m_appPath, "Settings.xml"));
			TorvoTix.CtiServer.CtiManager.ClientSettings = m_cygSettings;

			if (!(mainForm is frmConsole))
			{
				mainForm.Cursor = Cursors.WaitCursor;
			}

			bool reopened = false;

			try
			{
				if (m_Dterm != null)
				{
					m_Dterm.Shutdown();
					m_Dterm = null;
				}
				// The E911 notice is shown only when the new mode is non-CTI, ShowE911 is set and
				// IsJapan is false. Declining it closes the main form without confirmation, but
				// the method keeps running.
				if (!CygnusSettings.CtiMode)
				{
					if (CygnusSettings.ShowE911 && !IsJapan)
					{
						// only prompt for ones using us amex dss
						// or have been requested
						frmE911 frm = new frmE911();
						frm.Message = TorvoTix.CtiServer.CtiManager.E911Wording;
						frm.MoreInfo = TorvoTix.CtiServer.CtiManager.E911MoreInfo;
						if (mainForm != null)
						{
							frm.Icon = mainForm.Icon;
							frm.ShowInTaskbar = true;
						}
						frm.TopMost = true;
						DialogResult dlgResult = frm.ShowDialog(mainForm);
						if (dlgResult != DialogResult.OK)
						{
							m_confirmExit = false;
							mainForm.Close();
						}
					}
				}

				if (m_keepAlive != null)
				{
					Log("CtiClient.SwitchLoginMode:  Suspend Keep Alive timer");
					// Timeout.Infinite for both values stops the keep-alive timer. It is restarted
					// with MSG_TTL below only if the device reopened.
					m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
				}

				// Quick message and chat are logged out before the device is reopened; they are
				// logged in again only on the manager path.
				loginQuickMessage(false, false);
				loginChat(false, false);

				int result = m_device.Open();
				reopened = (result == 0);
				if (reopened)
				{
					m_devDesc = m_device.Descriptor;
					LogUtil.Log("CtiClient.SwitchLoginMode:  Opened device {0}", m_devDesc.Number);
					// A null m_manager means the local CTI path: the device list comes from
					// m_localMgr, after a 2 second pause when a DSS module is configured.
					if (m_manager == null)
					{
						// CTI Mode
						if (m_cygSettings.DssModule)
						{
							Thread.Sleep(2000);
						}
						m_localMgr.SynchronizeDevices();
						m_devList = m_localMgr.ListDevices();
					}
					else
					{
						// Identifies this client to the manager as machine/user/UCDesktop, for
						// example "PC1/user1/UCDesktop".
						string ipAddress = string.Format("{0}/{1}/{2}",
							Environment.MachineName, m_user, "UCDesktop");
						try
						{
							// Any previous peer device is closed and its monitor released first,
							// so it is reopened only when EnhancedPark is now on.
							if (m_peerDevice != null)
							{
								m_manager.CloseDevice(m_peerId, ipAddress);
								if (m_listener != null)
								{
									m_listener.ReleaseMonitor(m_peerId, false);
								}
								m_peerDevice = null;
							}
							if (EnhancedPark)
							{
								if (m_listener != null && m_manager != null)
								{
									OpenPeerDevice();
									if (m_peerDevice != null && m_peerId >= 0)
									{
										m_listener.MonitorDevice(m_peerId, false);
									}
								}
							}

							CtiUser user;
							// may not be an attendant so only get if we got an attendant device
							user = m_manager.GetUser(m_devDesc.Number, m_cygSettings.License);
							// A null user leaves the previous m_curUser in place.
							if (user != null)
							{
								m_curUser = user;
							}

							loginQuickMessage(true);
							if (EnhancedChat)
							{
								loginChat(true, false);
							}
						}
						catch(Exception ex)
						{
							Log("SwitchLoginMode:  Get User Error: " + ex.Message);
						}
					}

					// A negative HeadsetKey means no headset was found.
					m_headsetFound = (m_device.HeadsetKey >= 0);
				}
				else
				{
					// do not know how to recover
					MessageBox.Show(mainForm, Constants.Strings.GetString("SwitchLoginFailed"),
						Constants.Strings.GetString("SwitchLogin"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					m_confirmExit = false;
					mainForm.Close();
				}
			}
			catch (Exception ex)
			{
				Log("Unable to switch login modes: " + ex.Message);
			}
				
			// The steps below run only after a successful reopen. EnableCommands, cursor reset and
			// voice mail setup run either way.
			if (reopened)
			{
				if (m_keepAlive != null)
				{
					Log("CtiClient.SwitchLoginMode:  Resume keep alive timer");
					m_keepAlive.Change(MSG_TTL, MSG_TTL);
				}

				m_ctiMode = m_cygSettings.CtiMode;
				if (UpdateCustomWindow != null)
				{
					UpdateCustomWindow();
				}

				if (m_prefs != null)
				{
					m_prefs.Initialize();
				}

				SetupAudio();

                if (mainForm is global::Assistant.frmAssist)
                {
                    CreatePresenceClient();
                }
			}

			EnableCommands();

			if (!(mainForm is frmConsole))
			{
				mainForm.Cursor = Cursors.Default;
			}

			// we can only have one timer running, so if we are setting up BELNETIA Vmail
			// we need to kill the card type
			if (BelnetiaVM)
			{
                IVoiceMail vm = new TorvoTix.CtiServer.BelnetiaDevice(this);

				_VmHandler = new VoicemailHandler(vm, VmPollRate, this);
				_VmHandler.VmConnectionEnded += new VmVoidEvent(_VmHandler_VmConnectionEnded);
				_VmHandler.VmConnected += new VmVoidEvent(_VmHandler_VmConnected);
				m_hasVMail = false; // we don't have infos on belnetia ...
			}
			else if (m_device is IVoiceMail)
			{
				// enhanced
				IVoiceMail vm = m_device as IVoiceMail;
				m_hasVMail = vm.VmIsAvailable;
				if (m_hasVMail)
				{
					_VmHandler = new VoicemailHandler(m_device as IVoiceMail, VmPollRate, this);
					_VmHandler.VmConnectionEnded += new VmVoidEvent(_VmHandler_VmConnectionEnded);
					_VmHandler.VmConnected += new VmVoidEvent(_VmHandler_VmConnected);
					// Only the enhanced handler's Enabled state comes from the user's
					// EnhancedVMSettings; the BELNETIA handler's Enabled is not set here.
					_VmHandler.Enabled = currentSettings.EnhancedVMSettings.EnableAccess;
				}
			}
			else
			{
				m_hasVMail = false;
			}

			return reopened;
		}


		/// <summary>
		/// Indicates that the system is in a state where switch login is not possible
		/// </summary>
		public bool CanSwitchLogin
		{
			// In CTI mode, switching needs neither m_cte nor CtiOnly set. Otherwise it needs
			// SipOnly to be off, an attendant or assistant client, and a configured CtiExtension.
			get
			{
				bool isAvail = false;
				if (m_cygSettings.CtiMode)
				{
                    if (!m_cte && !m_cygSettings.CtiOnly)
                    {
                        isAvail = true;
                    }
				}
				else
				{
					if (!m_cygSettings.SipOnly)
					{
						if (IsAttendant || IsAssistant)
						{
							if (!string.IsNullOrEmpty(m_cygSettings.CtiExtension))
							{
								isAvail = true;
							}
						}
					}
				}
				return isAvail;
			}
		}

		/// <summary>
		/// m_manager takes precedence over m_localMgr. The result is true even when both are null
		/// and nothing was synchronised; only an exception gives false.
		/// </summary>
		public bool SynchronizeDevices()
		{
			bool isOk = false;

			try
			{
				if (m_manager != null)
				{
					m_manager.SynchronizeDevices();

					// refresh device Info
					m_devList = m_manager.ListDevices();
				}
				else if (m_localMgr != null)
				{
					m_localMgr.SynchronizeDevices();

					// refresh device Info
					m_devList = m_localMgr.ListDevices();
				}
				isOk = true;
			}
			catch (Exception ex)
			{
				Log("CtiClient.Synchronize Devices Error: " + ex.Message);
			}

			return isOk;
		}

		public void ShowVolume(Point p)
		{
			Log("CtiClient.ShowVolume");
			frmVolume.Show(this, p);
		}

        public bool ShowPreferences()
        {
            // The parameterless form passes an empty string to the one-argument overload.
            return ShowPreferences(string.Empty);
        }
    }
}
