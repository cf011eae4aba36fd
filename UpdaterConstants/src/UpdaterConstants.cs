/*
 * Supplies the text and fixed settings an updater program looks up by key, with a built-in
 * fallback table behind the Localizer resources. Strings keys each entry by a constant whose value
 * is its own name. GetString first asks Localizer for the key in a culture. When asked for a
 * default, it falls back to the same key with spaces made underscores, then to the table
 * InitDefaults fills, then to the key itself. The table and its init flag are static and shared by
 * all callers, and the constructor, Initialize and GetString each fill it on first use. SetCulture
 * picks a culture from a settings file or the Windows user setting and applies it to the current
 * thread, and the Format overloads wrap string.Format so a bad pattern yields the text unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.IO;
using Microsoft.Win32;
using Localization;

namespace UpdaterConstants
{
	public class Strings
	{
		/// <summary>
		/// Creating an instance only makes sure the shared default table is filled; all lookups are
		/// static.
		/// </summary>
		public Strings()
		{
			if (!init)
			{
				Strings.InitDefaults();
			}
		}
		/// <summary>
		/// Passes the name and path to Localizer before filling the defaults, so later GetString
		/// calls can find its resources; the defaults are filled only if nothing has filled them
		/// yet.
		/// </summary>
		public static void Initialize(string name, string path)
		{
			Localizer.Initialize(name, path);
			if (!init)
			{
				Strings.InitDefaults();
			}
		}
		/// <summary>
		/// Chooses a culture name and, when one is found, sets both the culture and UI culture of
		/// the calling thread only. A Locale in the CultureSettings.xml file under path wins; if
		/// the file is missing or its Locale is empty, the Windows user language is tried instead.
		/// Returns the chosen name, or an empty string when nothing was chosen.
		/// </summary>
		public static string SetCulture(string path)
		{
			string location = string.Empty;
			RegistryKey rk;
			string settings_path = path + "\\CultureSettings.xml";
			bool exists = File.Exists(settings_path);
			if (exists)
			{
				CultureSettings rpSettings = CultureSettings.Load(settings_path);
				location = rpSettings.Locale;
			}
			// Reached even when the file supplied a locale; a null or empty Locale counts as none.
			exists = string.IsNullOrEmpty(location);
			if (exists)
			{
				rk = Registry.CurrentUser.OpenSubKey("Control Panel\\International");
				exists = rk != null;
				if (exists)
				{
					// sLanguage holds a three-letter Windows language abbreviation, matched below
					// against ThreeLetterWindowsLanguageName without regard to case; a missing
					// value reads as empty and skips the search.
					string lang = (string)rk.GetValue("sLanguage", string.Empty);
					exists = lang.Length > 0;
					if (exists)
					{
						CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
						// Stops at the first installed culture whose abbreviation matches. If that
						// culture object is the current UI culture, location stays empty and
						// nothing changes; otherwise its name, in a form such as en-US, is kept.
						for (int i = 0; i < cultures.Length; i++)
						{
							Console.WriteLine("Checking Culture {0}", cultures[i]);
							exists = string.Compare(lang, cultures[i].ThreeLetterWindowsLanguageName, true) == 0;
							if (exists)
							{
								exists = CultureInfo.CurrentUICulture != cultures[i];
								if (exists)
								{
									location = cultures[i].Name;
								}
								break;
							}
						}
					}
					rk.Close();
				}
			}
			exists = !string.IsNullOrEmpty(location);
			if (exists)
			{
				// GetCultureInfo throws for a name it does not know, such as a misspelled Locale
				// in the settings file; the empty catch then leaves the thread cultures unchanged,
				// while the name is still returned.
				try
				{
					CultureInfo new_culture = CultureInfo.GetCultureInfo(location);
					exists = new_culture != null;
					if (exists)
					{
						System.Threading.Thread.CurrentThread.CurrentCulture = new_culture;
						System.Threading.Thread.CurrentThread.CurrentUICulture = new_culture;
					}
				}
				catch
				{
				}
			}
			return location;
		}
		/// <summary>
		/// Shorthand for a lookup in the current UI culture that falls back to defaults.
		/// </summary>
		public static string GetString(string key)
		{
			return GetString(key, true);
		}
		public static string GetString(string key, bool genDefault)
		{
			return GetString(key, CultureInfo.CurrentUICulture, genDefault);
		}
		/// <summary>
		/// Resolves key in three steps. Localizer's answer for key and culture is returned as is
		/// when genDefault is false or Localizer has key. Otherwise, if Localizer has the key with
		/// spaces made underscores, that entry is used, looked up without the culture argument.
		/// Failing that, the built-in default for the original key is used, and if none exists the
		/// key comes back with underscores made spaces.
		/// </summary>
		public static string GetString(string key, CultureInfo culture, bool genDefault)
		{
			string ret = key;
			bool exists = !init;
			if (exists)
			{
				Strings.InitDefaults();
			}
			ret = Localizer.GetString(key, culture);
			exists = !genDefault || Localizer.HasResource(key);
			if (!exists)
			{
				// Example: "Download failed" becomes "Download_failed"; if Localizer lacks that
				// too and the table has no "Download failed" key, a missing-token line is printed
				// and "Download failed" is returned.
				string replaced = key.Replace(' ', '_');
				exists = !Localizer.HasResource(replaced);
				if (!exists)
				{
					ret = Localizer.GetString(replaced);
				}
				else
				{
					// Any exception in this fallback leaves ret holding Localizer's answer from
					// above.
					try
					{
						// The table is indexed by the original key, not the underscored form, so a
						// constant such as DOWNLOAD_FAILED gives its English default here.
						exists = Strings.defaultStrings[key] != null;
						if (exists)
						{
							ret = (string)Strings.defaultStrings[key];
						}
						else
						{
							// Example: an unknown key NO_SUCH_KEY returns "NO SUCH KEY".
							Console.WriteLine("Missing token {0}", key);
							ret = key.Replace('_', ' ');
						}
					}
					catch
					{
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// True when Localizer has key or the default table holds a value for it. It does not fill
		/// the table, so before any initialization only Localizer resources count, and the key is
		/// taken as given, with no space-to-underscore retry as in GetString.
		/// </summary>
		public static bool HasString(string key)
		{
			bool test = Localizer.HasResource(key);
			bool exists = !test;
			if (exists)
			{
				try
				{
					exists = Strings.defaultStrings[key] != null;
					if (exists)
					{
						test = true;
					}
				}
				finally
				{
				}
			}
			return test;
		}
		/// <summary>
		/// Each Format overload returns the formatted text, or text unchanged when string.Format
		/// throws; for example "{1}" given only arg0 is out of range, raises FormatException and
		/// comes back as "{1}".
		/// </summary>
		public static string Format(string text, object arg0)
		{
			string ret = null;
			try
			{
				ret = string.Format(text, arg0);
			}
			catch
			{
				ret = text;
			}
			return ret;
		}
		public static string Format(string text, object arg0, object arg1)
		{
			string ret = null;
			try
			{
				ret = string.Format(text, arg0, arg1);
			}
			catch
			{
				ret = text;
			}
			return ret;
		}
		public static string Format(string text, object arg0, object arg1, object arg2)
		{
			string ret = null;
			try
			{
				ret = string.Format(text, arg0, arg1, arg2);
			}
			catch
			{
				ret = text;
			}
			return ret;
		}
		/// <summary>
		/// args is passed as the params array, so its elements fill {0}, {1} and so on in order.
		/// </summary>
		public static string Format(string text, object[] args)
		{
			string ret = null;
			try
			{
				ret = string.Format(text, args);
			}
			catch
			{
				ret = text;
			}
			return ret;
		}
		/// <summary>
		/// Asks Localizer afresh on every read; the list is whatever Localizer returns.
		/// </summary>
		public static List<CultureInfo> MissingCultures
		{
			get
			{
				return Localizer.MissingCultures();
			}
		}
		/// <summary>
		/// Sets init first, then adds every default. NameValueCollection.Add appends to an existing
		/// key rather than replacing it, so each caller checks init before calling this.
		/// </summary>
		public static void InitDefaults()
		{
			Strings.init = true;
			Strings.defaultStrings.Add(APPLICATION_DISPLAY_NAME, "UpdaterView");
			Strings.defaultStrings.Add(APPLICATION_RUNNING, "{0} is already running.");
			Strings.defaultStrings.Add(AVAILABLE_UPDATES, "AVAILABLE UPDATES");
			Strings.defaultStrings.Add(BACKUPS, "Backups");
			Strings.defaultStrings.Add(CHECK_FOR_UPDATES_FAILED, "Check for updates failed.");
			Strings.defaultStrings.Add(CONFIG_RESTART, "{0} must restart for these changes to take effect.");
			// DEFAULT_FILENAME's value is taken from DEFAULT_MANIFEST_NAME, which is itself a
			// value, not a table key.
			Strings.defaultStrings.Add(DEFAULT_FILENAME, Strings.DEFAULT_MANIFEST_NAME);
			// Stored as text; callers needing a port number must parse it.
			Strings.defaultStrings.Add(DEFAULT_UPDATER_VIEW_PORT, "8888");
			Strings.defaultStrings.Add(DOWNLOAD_FAILED, "Download failed.");
			Strings.defaultStrings.Add(DOWNLOAD_IN_PROGRESS, "A download is already in progress.");
			Strings.defaultStrings.Add(DOWNLOAD_PROGRESS, "Download progress");
			Strings.defaultStrings.Add(DOWNLOAD_SELECTED_INSTALLERS, "Download selected installers");
			Strings.defaultStrings.Add(DOWNLOADED_UPDATES, "DOWNLOADED UPDATES");
			Strings.defaultStrings.Add(EMAIL_FAILED, "Sending of email failed: ");
			Strings.defaultStrings.Add(EMAIL_SENT, "Email sent.");
			Strings.defaultStrings.Add(EMAIL_SETTINGS_INCOMPLETE, "Email settings incomplete.");
			Strings.defaultStrings.Add(EMAIL_SUBJECT, "TorvoTix application updates");
			Strings.defaultStrings.Add(EXE_STRING, ".exe");
			Strings.defaultStrings.Add(FAILED_TO_ARCHIVE_INSTALLER, "Failed to archive {0}");
			Strings.defaultStrings.Add(FAILED_TO_DELETE_INSTALLER, "Failed to delete {0}");
			Strings.defaultStrings.Add(FAILED_TO_DOWNLOAD, "Failed to download {0}");
			Strings.defaultStrings.Add(FAILED_TO_INSTALL, "Failed to run installer {0}");
			Strings.defaultStrings.Add(FAILED_TO_UPDATE_INSTALLER, "Failed to update {0}");
			Strings.defaultStrings.Add(FETCH_MANIFEST_FAILED, "Failed to fetch the manifest");
			Strings.defaultStrings.Add(FRIENDLY_SERVICE_NAME, "TorvoTix Updating Service");
			// Folder paths here are relative, with backslash separators and no leading one;
			// UPDATER_SETTINGS_SUBPATH alone ends in a backslash.
			Strings.defaultStrings.Add(INSTALL_FOLDER_PATH, "TorvoTix\\RP_Updater\\Downloads\\Install");
			Strings.defaultStrings.Add(HOST_FOLDER_PATH, "TorvoTix\\RP_Updater\\Downloads\\Host");
			Strings.defaultStrings.Add(HOSTED_INSTALLERS, "Hosted installers:");
			Strings.defaultStrings.Add(INSTALLED_APPLICATIONS, "Installed applications:");
			Strings.defaultStrings.Add(MANIFEST_BUILDER_SETTINGS_FILE, "ManifestBuilderConfig.xml");
			Strings.defaultStrings.Add(MANIFESTS_FOLDER_PATH, "TorvoTix\\RP_Updater\\Manifests");
			Strings.defaultStrings.Add(MANUAL_START, "Unable to start {0}, it will require a manual restart.");
			Strings.defaultStrings.Add(MANUAL_STOP, "Unable to stop {0}, it will require a manual restart.");
			Strings.defaultStrings.Add(MISSING_MANIFEST_URL, "Manifest URL field cannot be blank.");
			Strings.defaultStrings.Add(MISSING_RECIPIENT, "Recipient field cannot be blank.");
			Strings.defaultStrings.Add(MISSING_SENDER, "Sender field cannot be blank.");
			Strings.defaultStrings.Add(MISSING_SERVER, "Server field cannot be blank.");
			Strings.defaultStrings.Add(MSI_STRING, ".msi");
			Strings.defaultStrings.Add(NO_UPDATES_AVAILABLE, "There are no updates available.");
			Strings.defaultStrings.Add(RELEASES, "Releases");
			Strings.defaultStrings.Add(RP_WEB_ADMIN, "TorvoTix Web Admin");
			Strings.defaultStrings.Add(RUN_INSTALLERS_FAILED, "Running the installers failed.");
			Strings.defaultStrings.Add(SERVICE_LOG_NAME, "RP_UpdateSvcLog");
			Strings.defaultStrings.Add(SERVICE_NAME, "RP_UpdateSvc");
			Strings.defaultStrings.Add(SERVICE_NOT_CONNECTED, "Could not connect to {0}. {1} will now close.");
			Strings.defaultStrings.Add(SERVICE_NOT_INSTALLED, "{0} is not installed, {1} will now close.");
			Strings.defaultStrings.Add(SERVICE_NOT_RUNNING, "{0} is not running, {1} will now close.");
			Strings.defaultStrings.Add(UPDATED_APPS, "UPDATED APPLICATIONS");
			Strings.defaultStrings.Add(UPDATED_INSTALLERS, "UPDATED HOSTED INSTALLERS");
			Strings.defaultStrings.Add(UPDATER_SETTINGS_FILE, "UpdaterConfig.xml");
			Strings.defaultStrings.Add(UPDATER_SETTINGS_SUBPATH, "TorvoTix\\RP_Updater\\");
			Strings.defaultStrings.Add(UPDATING_INSTALLERS_FAILED, "Updating the hosted installers failed.");
			// Uses the description|pattern form that Windows Forms file dialog filters expect.
			Strings.defaultStrings.Add(XML_FILTER, "xml files (*.xml)|*.xml");
			Strings.defaultStrings.Add(XML_STRING, ".xml");
		}
		/// <summary>
		/// Shared by every caller and keyed by the constants below; looking up an absent key yields
		/// null rather than throwing.
		/// </summary>
		internal static NameValueCollection defaultStrings = new NameValueCollection();
		/// <summary>
		/// Becomes true at the start of InitDefaults and is never reset.
		/// </summary>
		internal static bool init = false;
		/// <summary>
		/// Each key constant's value equals its own name, so the same text serves as Localizer
		/// resource name and table key.
		/// </summary>
		public const string APPLICATION_DISPLAY_NAME = "APPLICATION_DISPLAY_NAME";
		public const string APPLICATION_RUNNING = "APPLICATION_RUNNING";
		public const string AVAILABLE_UPDATES = "AVAILABLE_UPDATES";
		public const string BACKUPS = "BACKUPS";
		public const string CHECK_FOR_UPDATES_FAILED = "CHECK_FOR_UPDATES_FAILED";
		public const string CONFIG_RESTART = "CONFIG_RESTART";
		public const string DEFAULT_FILENAME = "DEFAULT_FILENAME";
		/// <summary>
		/// Unlike its neighbours this is a file name used directly, not a key.
		/// </summary>
		public const string DEFAULT_MANIFEST_NAME = "RP_Manifest.xml";
		public const string DEFAULT_UPDATER_VIEW_PORT = "DEFAULT_UPDATER_VIEW_PORT";
		public const string DOWNLOAD_FAILED = "DOWNLOAD_FAILED";
		public const string DOWNLOAD_IN_PROGRESS = "DOWNLOAD_IN_PROGRESS";
		public const string DOWNLOAD_PROGRESS = "DOWNLOAD_PROGRESS";
		public const string DOWNLOAD_SELECTED_INSTALLERS = "DOWNLOAD_SELECTED_INSTALLERS";
		public const string DOWNLOADED_UPDATES = "DOWNLOADED_UPDATES";
		public const string EMAIL_FAILED = "EMAIL_FAILED";
		public const string EMAIL_SENT = "EMAIL_SENT";
		public const string EMAIL_SETTINGS_INCOMPLETE = "EMAIL_SETTINGS_INCOMPLETE";
		public const string EMAIL_SUBJECT = "EMAIL_SUBJECT";
		public const string EXE_STRING = "EXE_STRING";
		public const string FAILED_TO_ARCHIVE_INSTALLER = "FAILED_TO_ARCHIVE_INSTALLER";
		public const string FAILED_TO_DELETE_INSTALLER = "FAILED_TO_DELETE_INSTALLER";
		public const string FAILED_TO_DOWNLOAD = "FAILED_TO_DOWNLOAD";
		public const string FAILED_TO_INSTALL = "FAILED_TO_INSTALL";
		public const string FAILED_TO_UPDATE_INSTALLER = "FAILED_TO_UPDATE_INSTALLER";
		public const string FETCH_MANIFEST_FAILED = "FETCH_MANIFEST_FAILED";
		public const string FRIENDLY_SERVICE_NAME = "FRIENDLY_SERVICE_NAME";
		public const string INSTALL_FOLDER_PATH = "INSTALL_FOLDER_PATH";
		public const string HOST_FOLDER_PATH = "HOST_FOLDER_PATH";
		public const string HOSTED_INSTALLERS = "HOSTED_INSTALLERS";
		public const string INSTALLED_APPLICATIONS = "INSTALLED_APPLICATIONS";
		public const string MANIFEST_BUILDER_SETTINGS_FILE = "MANIFEST_BUILDER_SETTINGS_FILE";
		public const string MANIFESTS_FOLDER_PATH = "MANIFESTS_FOLDER_PATH";
		public const string MANUAL_START = "MANUAL_START";
		public const string MANUAL_STOP = "MANUAL_STOP";
		public const string MISSING_MANIFEST_URL = "MISSING_MANIFEST_URL";
		public const string MISSING_RECIPIENT = "MISSING_RECIPIENT";
		public const string MISSING_SENDER = "MISSING_SENDER";
		public const string MISSING_SERVER = "MISSING_SERVER";
		public const string MSI_STRING = "MSI_STRING";
		public const string NO_UPDATES_AVAILABLE = "NO_UPDATES_AVAILABLE";
		public const string RELEASES = "RELEASES";
		/// <summary>
		/// Likewise a folder name used directly; it has no table entry.
		/// </summary>
		public const string RELEASES_FOLDER = "RP_Updates";
		public const string RP_WEB_ADMIN = "RP_WEB_ADMIN";
		public const string RUN_INSTALLERS_FAILED = "RUN_INSTALLERS_FAILED";
		public const string SERVICE_LOG_NAME = "SERVICE_LOG_NAME";
		public const string SERVICE_NAME = "SERVICE_NAME";
		public const string SERVICE_NOT_CONNECTED = "SERVICE_NOT_CONNECTED";
		public const string SERVICE_NOT_INSTALLED = "SERVICE_NOT_INSTALLED";
		public const string SERVICE_NOT_RUNNING = "SERVICE_NOT_RUNNING";
		public const string UPDATED_APPS = "UPDATED_APPS";
		public const string UPDATED_INSTALLERS = "UPDATED_INSTALLERS";
		public const string UPDATER_SETTINGS_FILE = "UPDATER_SETTINGS_FILE";
		public const string UPDATER_SETTINGS_SUBPATH = "UPDATER_SETTINGS_SUBPATH";
		public const string UPDATING_INSTALLERS_FAILED = "UPDATING_INSTALLERS_FAILED";
		public const string XML_FILTER = "XML_FILTER";
		public const string XML_STRING = "XML_STRING";
	}

	public class Constants
	{
		/// <summary>
		/// 1000, one second counted in milliseconds.
		/// </summary>
		public const int TIME_1_SECOND = 1000;
	}
}
