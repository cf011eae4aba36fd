/*
 * Starts the program in one of two modes, chosen by the first command-line argument, after
 * pointing Mono's per-user settings store at the standard configuration paths. A fixed token runs
 * the main form, with a named mutex that turns away a second instance. -GetSettings, -SetDefault
 * or -Setting followed by a file path runs a settings command instead. That command exports the
 * user's settings, installs a file as the program-wide defaults, or imports a file as the user's
 * settings. Every path returns a process exit code taken from the constants below. SetTemplate
 * reuses ImportSettings and then restores the user's own file. ImportSettings ends by blanking the
 * tool folders and capture device.
 */
using System;
using System.IO;
using System.Configuration;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Xml;
using System.Reflection;
using CALTETIX.Softphone.DataMeeting.Chat;
using CALTETIX.Softphone.DataMeeting.Whiteboard;
using CALTETIX.Softphone.DataMeeting.Video;
using CALTETIX.Softphone.DataMeeting.FileTransfer;

namespace CALTETIX.Softphone.DataMeeting {
	internal static class Program {
		/// <summary>
		/// These values are the process exit codes: 0 success, 1 bad arguments, 2 already running,
		/// 3 missing file, -1 any other failure.
		/// </summary>
		private const int NO_ERROR = 0;
		private const int ERROR_INVALIDARGUMENTS = 1;
		private const int ERROR_PROCESSALREADYSTART = 2;
		private const int ERROR_FILENOTFOUND = 3;
		private const int ERROR_UNKNOWN = -1;

		private const string MUTEX_NAME_DOUBLE_START = "CALTETIX.Softphone.DataMeeting.MainForm";

		/// <summary>
		/// The mutex is held in a static field so it stays referenced while the form runs. It is
		/// released only when the process ends.
		/// </summary>
		private static Mutex doubleStart;

		[STAThread]
		static int Main() {
			// If the user's configuration file cannot be parsed, the file named by the exception
			// is deleted and startup continues. The Mono redirection is then skipped for this run.
			try {
				Configuration config 
					= ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
				// Mono's settings classes keep a per-user file of their own, apart from this one that
				// the settings commands read and write; they are pointed at this one.
				Type settingsFiles = typeof(LocalFileSettingsProvider).Assembly.GetType("System.Configuration.CustomizableFileSettingsProvider");
				// GetType returns null where this provider type does not exist, and then nothing
				// is redirected.
				if (settingsFiles != null) {
					// The fields are static, so SetValue is given a null target.
					settingsFiles.GetField("userLocalPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path.GetDirectoryName(config.FilePath));
					settingsFiles.GetField("userRoamingPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming).FilePath));
					settingsFiles.GetField("userDefine", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
				}
			}
			catch (System.Configuration.ConfigurationErrorsException e) {
				File.Delete(e.Filename);
			}
			try {
				string[] cmds = System.Environment.GetCommandLineArgs();

				// A run without arguments returns 1.
				if (cmds.Length > 1) {
					if (cmds[1].Equals("4DG13ENA42I709TB4dE05BE106M7C1A8BAT9C7AF43D")) {
						doubleStart = new Mutex(false, MUTEX_NAME_DOUBLE_START);
						// WaitOne(0) does not block; false means another process holds the mutex.
						// If a previous holder ended without releasing it, an
						// AbandonedMutexException is thrown, which the outer handler reports with
						// exit code -1.
						if (!doubleStart.WaitOne(0, false)) {
							MessageBox.Show("DataMeeting is already started.",
								"DataMeeting",
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
							return ERROR_PROCESSALREADYSTART;
						}

						ProcessStartInfo stInf = new ProcessStartInfo("cmd.exe");
						stInf.CreateNoWindow = true;
						stInf.Arguments = "/C exit";
						stInf.WindowStyle = ProcessWindowStyle.Hidden;
						Process.Start(stInf);

						Application.EnableVisualStyles();
						Application.SetCompatibleTextRenderingDefault(false);
						// Run blocks until the main form closes. Control then falls through to
						// return 0.
						Application.Run(new MainForm());
					}
					else {
						// Exceptions from a settings command become -1 without a message box. Only
						// the outer handlers show a dialog.
						int result = NO_ERROR;
						try {
							// For example, "DataMeeting.exe -GetSettings out.config" gives cmds a
							// length of 3, with the path in cmds[2]. A known switch without a path
							// returns 1.
							if (cmds.Length > 2) {
								if (cmds[1].Equals("-GetSettings")) {
									result = GetSettings(cmds[2]);
								}
								else if (cmds[1].Equals("-SetDefault")) {
									result = SetTemplate(cmds[2]);
								}
								else if (cmds[1].Equals("-Setting")) {
									result = ImportSettings(cmds[2]);
								}
								else {
									result = ERROR_INVALIDARGUMENTS;
								}
							}
							else {
								result = ERROR_INVALIDARGUMENTS;
							}
						}
						catch {
							result = ERROR_UNKNOWN;
						}
						return result;
					}
				}
				else {
					return ERROR_INVALIDARGUMENTS;
				}
			}
			catch (AbandonedMutexException) {
				MessageBox.Show("DataMeeting has encountered a problem and needs to close.\r\nWe are sorry for the inconvenience.",
					"DataMeeting",
					MessageBoxButtons.OK,
					MessageBoxIcon.None);
				return ERROR_UNKNOWN;
			} 
			catch {
				MessageBox.Show("DataMeeting has encountered a problem and needs to close.\r\nWe are sorry for the inconvenience.",
					"DataMeeting",
					MessageBoxButtons.OK,
					MessageBoxIcon.None);
				return ERROR_UNKNOWN;
			}
			return NO_ERROR;
		}

		/// <summary>
		/// All three configuration levels are mapped to the same file, so the merged open reads
		/// every setting from it. The result is then written over the current user's file. A
		/// missing file returns 3 and nothing is changed.
		/// </summary>
		private static int ImportSettings (string filename) {
			if (!CheckFile(filename)) {
				return ERROR_FILENOTFOUND;
			}
			ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
			fileMap.ExeConfigFilename = filename;
			fileMap.LocalUserConfigFilename = filename;
			fileMap.RoamingUserConfigFilename = filename;

			Configuration config
				= ConfigurationManager.OpenMappedExeConfiguration(
				fileMap, ConfigurationUserLevel.PerUserRoamingAndLocal);
			string userConfigFilePath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
			// Mono's SaveAs writes only changed sections unless forced, and does not truncate a
			// longer old file, so the old file goes first and the save is forced.
			File.Delete(userConfigFilePath);
			config.SaveAs(userConfigFilePath, ConfigurationSaveMode.Modified, true);

			SetPrivateSettings();
			return NO_ERROR;
		}

		/// <summary>
		/// Exports the user's merged settings. The file is not checked first, and any existing file
		/// at that path is replaced.
		/// </summary>
		private static int GetSettings(string filename) {
			Configuration config
				= ConfigurationManager.OpenExeConfiguration(
				ConfigurationUserLevel.PerUserRoamingAndLocal);
			File.Delete(filename);
			config.SaveAs(filename, ConfigurationSaveMode.Modified, true);
			// Mono saves the user's level without the declarations that the program's .config holds
			// (DataMeetingSettings); they are copied in, so that -Setting can read the file.
			XmlDocument exported = new XmlDocument();
			exported.Load(filename);
			XmlDocument own = new XmlDocument();
			own.Load(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath);
			// If the export has no userSettings group, the program's whole configSections element
			// is put first in the file. Otherwise each section declaration from the program's
			// group is appended to the exported group.
			XmlNode group = exported.SelectSingleNode("configuration/configSections/sectionGroup[@name='userSettings']");
			if (group == null) {
				exported.DocumentElement.PrependChild(exported.ImportNode(own.SelectSingleNode("configuration/configSections"), true));
			}
			else {
				foreach (XmlNode section in own.SelectNodes("configuration/configSections/sectionGroup[@name='userSettings']/section")) {
					group.AppendChild(exported.ImportNode(section, true));
				}
			}
			exported.Save(filename);

			return NO_ERROR;
		}

		/// <summary>
		/// Makes the given file's user settings the defaults in the program's .config. The current
		/// user's file ends up as it was. A missing file returns 3.
		/// </summary>
		private static int SetTemplate(string filename) {
			if (!CheckFile(filename)) {
				return ERROR_FILENOTFOUND;
			}

			DataMeetingSettings settings = new DataMeetingSettings();
			// Changing a value and saving forces a write, so the user's file exists with current
			// values before it is backed up below. The second save puts the interval back.
			int tempInterval = settings.DataMeeting_CheckMemoryInterval;
			settings.DataMeeting_CheckMemoryInterval = 0;
			settings.Save();
			settings.DataMeeting_CheckMemoryInterval = tempInterval;
			settings.Save();
			
			string localConfigFilePath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
			string localTempFilePath = localConfigFilePath +  ".tmp";
			// The backup overwrites any .tmp file left from an earlier run.
			File.Copy(localConfigFilePath, localTempFilePath, true);

			// The return value is ignored because the file was already checked. This call replaces
			// the user's file with the template, and the program's .config takes its userSettings
			// from that file.
			ImportSettings(filename);
			XmlDocument xmlDoc1 = new XmlDocument();
			xmlDoc1.XmlResolver = null;
			xmlDoc1.Load(localConfigFilePath);
			XmlNode xmlNode1 = xmlDoc1.DocumentElement;
			XmlNode userSettingElementNode = xmlDoc1.SelectSingleNode("configuration/userSettings");
			string allConfigFilePath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
			XmlDocument xmlDoc2 = new XmlDocument();
			xmlDoc2.XmlResolver = null;
			xmlDoc2.Load(allConfigFilePath);

			XmlNode xmlNode2 = xmlDoc2.DocumentElement;
			XmlNode oldElementNode = xmlDoc2.SelectSingleNode("configuration/userSettings");
			XmlNode newElementNode = xmlDoc2.ImportNode(userSettingElementNode, true);
			// A section that the program's .config does not declare (the tools' settings, declared in
			// the user's file) would leave it unreadable; those stay in the user's own file.
			for (int i = newElementNode.ChildNodes.Count - 1; i >= 0; i--) {
				if (xmlDoc2.SelectSingleNode("configuration/configSections/sectionGroup[@name='userSettings']/section[@name='" + newElementNode.ChildNodes[i].Name + "']") == null) {
					newElementNode.RemoveChild(newElementNode.ChildNodes[i]);
				}
			}
			// The program's whole userSettings element is replaced, so any default not present in
			// the template is dropped.
			xmlNode2.ReplaceChild(newElementNode, oldElementNode);
			xmlDoc2.Save(allConfigFilePath);

			// The backup is moved back over the user's file, so only the program's .config keeps
			// the template values.
			File.Delete(localConfigFilePath);
			File.Move(localTempFilePath, localConfigFilePath);
	
			return NO_ERROR;
		}

		/// <summary>
		/// File.Exists returns false for a null, empty or unreadable path, so each of these returns
		/// 3 from the callers.
		/// </summary>
		private static bool CheckFile (string filename) {
			bool result = true;
			if (!File.Exists(filename)) {
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Mono's settings provider saves a setting that still holds its default as an empty value,
		/// which reads back empty (a colour as Color.Empty); each value is set once so that the save
		/// writes it.
		/// </summary>
		private static void KeepValues(ApplicationSettingsBase settings) {
			foreach (SettingsProperty property in settings.Properties) {
				settings[property.Name] = settings[property.Name];
			}
		}

		/// <summary>
		/// Runs after an import. It blanks the save folders, transfer paths and capture device
		/// fields in the four tool settings classes and saves each class. KeepValues runs first, so
		/// every other value is written out as well.
		/// </summary>
		private static void SetPrivateSettings() {
			ChatControlSettings chatCtrlSettings = new ChatControlSettings();
			KeepValues(chatCtrlSettings);
			chatCtrlSettings.AutoSaveFolder = string.Empty;
			chatCtrlSettings.DefaultSaveFolder = string.Empty;
			chatCtrlSettings.Save();

			WhiteboardControlSettings whiteboardCtrlSettings = new WhiteboardControlSettings();
			KeepValues(whiteboardCtrlSettings);
			whiteboardCtrlSettings.AutoSaveFolder = string.Empty;
			whiteboardCtrlSettings.DefaultSaveFolder = string.Empty;
			whiteboardCtrlSettings.Save();

			VideoControlSettings videoCtrlSettings = new VideoControlSettings();
			KeepValues(videoCtrlSettings);
			videoCtrlSettings.CaptureDeviceGuid = new Guid("00000000000000000000000000000000");
			videoCtrlSettings.CaptureDeviceName = string.Empty;
			videoCtrlSettings.Save();

			FileTransferControlSettings fileTransferCtrlSettings = new FileTransferControlSettings();
			KeepValues(fileTransferCtrlSettings);
			fileTransferCtrlSettings.DefaultSavePath = string.Empty;
			fileTransferCtrlSettings.StoreFolderPath = string.Empty;
			fileTransferCtrlSettings.Save();
		}
	}
}
