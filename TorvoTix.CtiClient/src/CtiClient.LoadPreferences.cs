/*
 * Builds a user's working session when LoadPreferences runs. It resolves the user record, loads
 * the call log and the XML settings files, and then either fills in defaults or restores the saved
 * UserSettings into fields, BLF groups and dial panels. After that it connects the personal
 * directory, audio, video, collaboration, data conferencing, voice mail, window placement, screen
 * pops, ACD and chat. currentSettings is the shared state that ties these steps together. It is
 * assigned before SetupAudio and the device steps, because they read it. SetupAudio picks
 * device-provided audio or WaveLib recorder and player objects, and CreateWavePlayer maps a listed
 * device position to a WaveLib player index by matching names.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;

using ACD = global::AcdClient;
using ChatData = global::ChatDB;
using COMMON = global::CtiClientCommon;
using CRM = global::CrmIntegration;
using CTI = global::TorvoTix.CtiServer;
using DIR = global::TorvoTix.Directory;
using EVENT = global::TorvoTix.UdpEvent;
using QMSG = global::TorvoTix.QuickMessage;
namespace TorvoTix.CtiClient
{
    #region CtiClient class
    public partial class CtiClient : MarshalByRefObject,
      COMMON.ICtiClient,
      COMMON.ITelephonyApplication,
      ElriNia.IPhoneMsgClient,
      ElriNia.IVideoEvent,
      ElriNia.ICollabEvent,
      ElriNia.IDataConfEvent,
      DIR.IContactManager,
      ElriNia.IVmPlayer
    {
        #region Preferences
        /// <summary>
        /// Sets up the session for userName. extension is used only to look up the user on the
        /// server manager. The directory form, TSP stub and call log are created only while their
        /// fields are null, so a later call reuses them. The BLF group list, user record, settings
        /// and device wiring are rebuilt on every call. The order of steps matters: currentSettings
        /// and BeepRecord are set before SetupAudio reads them, and m_blfName is final before
        /// DIR.FullName.DisplayMode is set from it.
        /// </summary>
        public void LoadPreferences(string userName, string extension)
        {
            Log(string.Format("LoadPreferences for {0}", userName));
            m_user = userName;
            // m_groups is refilled below, either from the default group names or from the saved
            // group names, so stale groups from an earlier load must go first.
            m_groups.Clear();

            if (m_dirForm == null)
            {
                // DoEvents lets the UI process pending messages during this long synchronous load.
                // The same happens after the user lookup and after the call log load.
                InitDirectory();
                Application.DoEvents();
            }

            if (m_tspStub == null)
            {
                // In remote mode the stub also receives m_listener and -1. Start runs only for a
                // newly created stub, so an existing stub is not restarted.
                if (m_remoteCC)
                {
                    m_tspStub = new ElriNia.TspStub(m_device, m_listener, -1);
                }
                else
                {
                    m_tspStub = new ElriNia.TspStub(m_device);
                }

                m_tspStub.Start();
            }

            // Only a CRM mapper of this exact type is handed the stub. Other mapper types never
            // get it.
            if (m_crm != null && m_crm is CRM.GoldmineMapper)
            {
                ((CRM.GoldmineMapper)m_crm).TSP = m_tspStub;
            }

            // The server manager takes priority over the local manager. If neither exists,
            // m_allBlfs and m_curUser keep whatever they held before this call.
            if (m_manager != null)
            {
                m_allBlfs = m_manager.BlfGroups;
                // The lookup uses the extension and the license from m_cygSettings. A null result
                // means the server has no record, and a local fallback user is built below with
                // the given name.
                m_curUser = m_manager.GetUser(extension, m_cygSettings.License);
                if (m_curUser == null)
                {
                    m_curUser = new ElriNia.CtiUser();
                    m_curUser.Name = userName;
                    // Both branches grant the fallback user contact and directory editing, so the
                    // admin name check does not change the result.
                    if (string.Compare(userName, DEFAULT_ADMIN) == 0)
                    {
                        m_curUser.CanEditContacts = true;
                        m_curUser.CanEditDirectory = true;
                    }
                    else
                    {
                        m_curUser.CanEditContacts = true;
                        m_curUser.CanEditDirectory = true;
                    }
                    m_curUser.IsAttendant = IsAttendant;
                }
                Application.DoEvents();
            }
            else if (m_localMgr != null)
            {
                // With only a local manager there is no user lookup. Every load creates a fresh
                // user with both edit rights, and then reads the extra values from the current
                // user's registry key.
                m_allBlfs = m_localMgr.BlfGroups;
                m_curUser = new ElriNia.CtiUser();
                m_curUser.Name = userName;
                m_curUser.CanEditContacts = true;
                m_curUser.CanEditDirectory = true;
                m_curUser.IsAttendant = IsAttendant;

                //Load Omni Momentum Parameters
                RegistryKey key = Registry.CurrentUser.OpenSubKey(APP_KEY);
                // OpenSubKey gives null when the key is absent. In that case lastOmFetch and
                // forceB keep their previous values.
                if (key != null)
                {
                    // The empty-string default means a missing value skips the parse entirely.
                    object lastFetch = key.GetValue("LastOMFetch", string.Empty);
                    if (lastFetch != null)
                    {
                        string s = lastFetch.ToString();
                        if (!string.IsNullOrEmpty(s))
                        {
                            // When the stored text does not parse, TryParse sets lastOmFetch to
                            // DateTime.MinValue.
                            DateTime.TryParse(s, out lastOmFetch);
                        }
                    }

                    // The "as string" cast gives null for a non-string registry value.
                    // bool.TryParse on null or unparsable text sets forceB to false.
                    string b = key.GetValue("ForceUbsd", bool.FalseString) as string;
                    bool.TryParse(b, out forceB);
                }
            }

            // The worker runs only when an OMUser is configured. It is a background thread, so it
            // does not keep the process alive at exit, and below-normal priority keeps it from
            // competing with the UI thread.
            if (!string.IsNullOrEmpty(m_cygSettings.OMUser))
            {
                omThread = new Thread(new ThreadStart(LoadOMProc));
                omThread.IsBackground = true;
                omThread.Priority = ThreadPriority.BelowNormal;
                omThread.Start();
            }

            // Passes the user resolved above to the directory form, so the form picks up that
            // user's edit rights.
            if (m_dirForm != null)
            {
                m_dirForm.CurrentUser = m_curUser;
            }

            // Load Call Log
            if (m_callLog == null)
            {
                // The call log file sits under the application path and is loaded once per
                // process, because later calls see a non-null m_callLog.
                m_callLog = m_logProvider.load(Path.Combine(
                   m_appPath, CALL_LOG_PATH));
                Application.DoEvents();
            }

            // Load User Settings
            Log("LoadPrefences:  Load User Settings");
            // settings stays null when the file is missing or fails to deserialize. A null value
            // selects the defaults branch further down.
            COMMON.UserSettings settings = null;
            XmlSerializer settingsSerializer = new XmlSerializer(typeof(COMMON.UserSettings));
            TextReader reader;

            string path = Path.Combine(m_appPath, USER_SETTINGS);
            if (File.Exists(path))
            {
                try
                {
                    reader = File.OpenText(path);
                    settings = (COMMON.UserSettings)settingsSerializer.Deserialize(reader);
                    reader.Close();
                    Log(string.Format("{0} loaded", Path.Combine(m_appPath, USER_SETTINGS)));
                }
                catch (Exception ex)
                {
                    Log("Load User Settings Error: " + ex.Message);
                }
            }

            path = Path.Combine(m_appPath, VIDEO_SETTINGS);
            // m_vidSettings is replaced only when the file parses. Otherwise the previous object
            // stays, and the video setup below reads its FrameRate, BitRate, CaptureDevice and
            // MirrorSelf.
            if (File.Exists(path))
            {
                try
                {
                    reader = File.OpenText(path);
                    settingsSerializer = new XmlSerializer(typeof(COMMON.VideoSettings));
                    m_vidSettings = (COMMON.VideoSettings)settingsSerializer.Deserialize(reader);
                    reader.Close();
                    // "<None>" is only log text for an empty capture device name and is never
                    // stored.
                    string cam = "<None>";
                    if(!string.IsNullOrEmpty(m_vidSettings.CaptureDevice))
                    {
                        cam = m_vidSettings.CaptureDevice;
                    }
                    Log("CtiClient.LoadPreferences: Current WebCam device is " + cam);
                }
                catch (Exception ex)
                {
                    Log("Load Video Settings Error: " + ex.Message);
                }
            }
            else
            {
                Log("CtiClient.LoadPreferences: No Video Settings file found");
            }

            // Load Quick Message Settings
            try
            {
                Log("LoadPrefences:  Load Quick Message Settings");
                // Defaults are built first, so a missing file keeps them. If deserialization
                // throws, the assignment never happens and the defaults also remain.
                m_qmData = new QMSG.QDataMsg();
                m_qmData.SetupDefaults();
                path = Path.Combine(m_appPath, QMSG_SETTINGS);
                if (File.Exists(path))
                {
                    reader = File.OpenText(path);
                    settingsSerializer = new XmlSerializer(typeof(QMSG.QDataMsg));
                    m_qmData = (QMSG.QDataMsg)settingsSerializer.Deserialize(reader);
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                Log("LoadPreferences QMsg XML Error: " + ex.Message);
            }

            // Load Phone Message Templates
            try
            {
                Log("LoadPrefences:  Load Phone Message Templates");
                // Starts from an empty template set. Defaults are added only when the result,
                // whether loaded or empty, has no messages.
                m_pmData = new ElriNia.PhoneMsgTemplates();
                path = Path.Combine(m_appPath, PMSG_SETTINGS);
                if (File.Exists(path))
                {
                    reader = File.OpenText(path);
                    settingsSerializer = new XmlSerializer(typeof(ElriNia.PhoneMsgTemplates));
                    m_pmData = (ElriNia.PhoneMsgTemplates)settingsSerializer.Deserialize(reader);
                    reader.Close();
                }

                if (m_pmData.Messages.Count == 0)
                {
                    LoadPhMsgDefaults(m_pmData);
                }
            }
            catch (Exception ex)
            {
                Log("LoadPreferences PhoneMsg XML Error: " + ex.Message);
            }


            Log("LoadPreferences SetupAlerts() 1");
            // SetupAlerts runs here, before the saved user settings are applied, and again at the
            // very end, after everything else has been restored.
            SetupAlerts();

            // Restore User Settings
            if (settings == null)
            {
                // Defaults branch: there is no saved or readable settings file. Reset fills the
                // custom window settings, and the group name list is seeded with "All" and
                // "Trunks".
                currentSettings = new COMMON.UserSettings();
                currentSettings.CustomWindowSettings.Reset();

                currentSettings.BlfSettings.BlfGroups.Add("All");
                currentSettings.BlfSettings.BlfGroups.Add("Trunks");

                // The masked compare is true only when every bit of AutoAttended is set in
                // m_license. The PBX test relies on the enum ordering, so only types declared
                // before Generic qualify.
                if (((m_license & ElriNia.LicenseMode.AutoAttended) == ElriNia.LicenseMode.AutoAttended) && CurrentPbx < ElriNia.PbxType.Generic)
                {
                    currentSettings.BlfSettings.BlfGroups.Add("Call Log");
                    currentSettings.BlfSettings.BlfGroups.Add("Directory");
                    currentSettings.BlfSettings.BlfGroups.Add("Voice Mail");
                }

                // For Japan, names are shown last-first in both the BLF and the speed list and in
                // the global name display mode. Automatic and highlighted dial are turned off, and
                // the API and enhanced screen pops are turned on.
                if (IsJapan)
                {
                    m_blfName = DIR.NameDisplayModes.LastFirst;
                    m_speedSort = DIR.NameDisplayModes.LastFirst;
                    DIR.FullName.DisplayMode = DIR.NameDisplayModes.LastFirst;

                    currentSettings.BlfSettings.NameMode = m_blfName;
                    currentSettings.SpeedListSort = m_speedSort;

                    currentSettings.EnableAutomaticDial = false;
                    currentSettings.EnableHighlightedDial = false;

                    currentSettings.ScreenPopSettings.EnableApi = true;
                    currentSettings.ScreenPopSettings.EnableEnhanced = true;
                }

                // The screen pop TCP port always follows CRMMapper.LocalPort. For example, a
                // default of 5000 with a LocalPort of 5001 logs the change and stores 5001.
                int port = CRM.CRMMapper.LocalPort;
                if (port != currentSettings.ScreenPopSettings.TcpPort)
                {
                    EVENT.LogUtil.Log("LoadPreferences:  Override OpenAPI port from {0} to {1}", currentSettings.ScreenPopSettings.TcpPort,
                       port);
                    currentSettings.ScreenPopSettings.TcpPort = port;
                }

                // A group is added to m_groups only if m_allBlfs knows its name. The names match
                // the ones seeded into BlfGroups above, except "Abandoned Calls", which is added
                // to m_groups without being put in the saved name list.
                ElriNia.BlfGroup grp = m_allBlfs.Find("All");
                if (grp != null)
                {
                    Log("Add BLF Group " + "All");
                    m_groups.Add(grp);
                }
                grp = m_allBlfs.Find("Trunks");
                if (grp != null)
                {
                    Log("Add BLF Group " + "Trunks");
                    m_groups.Add(grp);
                }

                if (((m_license & ElriNia.LicenseMode.AutoAttended) == ElriNia.LicenseMode.AutoAttended) && CurrentPbx < ElriNia.PbxType.Generic)
                {
                    grp = m_allBlfs.Find("Call Log");
                    if (grp != null)
                    {
                        Log("Add BLF Group " + "Call Log");
                        m_groups.Add(grp);
                    }

                    grp = m_allBlfs.Find("Directory");
                    if (grp != null)
                    {
                        Log("Add BLF Group " + "Directory");
                        m_groups.Add(grp);
                    }

                    grp = m_allBlfs.Find("Voice Mail");
                    if (grp != null)
                    {
                        Log("Add BLF Group " + "Voice Mail");
                        m_groups.Add(grp);
                    }
                }

                if (AllowAbandonedCallAlerts)
                {
                    grp = m_allBlfs.Find("Abandoned Calls");
                    if (grp != null)
                    {
                        Log("Add BLF Group " + "Abandoned Calls");
                        m_groups.Add(grp);
                    }
                }
                // Japan turns off the record beep and Enter-to-send in chat. Elsewhere the beep
                // follows the server's telephony RecordConfirmTone setting. BeepRecord is read
                // later by SetupAudio.
                if (IsJapan)
                {
                    currentSettings.ChatEnterSend = false;
                    currentSettings.RecordSettings.PlayBeep = false;
                    BeepRecord = false;
                }
                else
                {
                    BeepRecord = CTI.CtiManager.TelephonySettings.RecordConfirmTone;
                    currentSettings.RecordSettings.PlayBeep = BeepRecord;
                }

                //Re-check size of icons
                if (m_cygSettings != null && m_cygSettings.WindowMode == ElriNia.GuiMode.Window)
                {
                    // Window GUI mode forces icon size 1 in the settings, in m_imgSize and in the
                    // presence client.
                    currentSettings.ImageSize = 1;
                    m_imgSize = 1;

                    if (myPresenceClient != null)
                    {
                        myPresenceClient.IconSize = m_imgSize;
                    }
                }

                // The default window size and position come from the primary screen. For example,
                // on a 1920x1080 screen Y and X are 108, Height is 864 and Width is 576, with each
                // value truncated by the int cast.
                currentSettings.Y = (int)(Screen.PrimaryScreen.Bounds.Height * 0.1);
                currentSettings.X = currentSettings.Y;
                currentSettings.Height = (int)(Screen.PrimaryScreen.Bounds.Height * 0.8);
                currentSettings.Width = (int)(Screen.PrimaryScreen.Bounds.Width * 0.3);

                // PBX types at or after Generic in the enum get the Short BLF view.
                if (CurrentPbx >= ElriNia.PbxType.Generic)
                {
                    currentSettings.BlfSettings.BlfView = global::PresenceClient.ElLabelEx.DisplayFormats.Short;
                    m_BlfView = global::PresenceClient.ElLabelEx.DisplayFormats.Short;
                }
            }
            else
            {
                try
                {
                    // Saved custom window settings must contain exactly four group names, or they
                    // are reset. If reading them throws, for example because the object is null, a
                    // new object is created and reset.
                    if (settings.CustomWindowSettings.GroupNames.Count != 4)
                    {
                        settings.CustomWindowSettings.Reset();
                    }
                }
                catch (Exception ex)
                {
                    Log("CtiClient.LoadPreferences: " + ex.Message);
                    settings.CustomWindowSettings = new COMMON.CustomWindowSettings();
                    settings.CustomWindowSettings.Reset();
                }

                Log("LoadPreferences Restore User Settings");
                currentSettings = settings;
                // Outside CTI mode, the saved phone volume is replaced by the configured
                // RingVolume whenever the two differ. The change is logged.
                if (m_cygSettings != null && currentSettings != null
                   && m_ctiMode == false && currentSettings.PhoneVolume != m_cygSettings.RingVolume)
                {
                    Log(string.Format("LoadPreferences:  Change phone volume from {0} to RingVolume {1}",
                       currentSettings.PhoneVolume, m_cygSettings.RingVolume));
                    currentSettings.PhoneVolume = m_cygSettings.RingVolume;
                }
                // Copies the restored record, window and call-behavior values into fields. xPos
                // and yPos feed the window placement logic near the end.
                recordCompression = currentSettings.RecordSettings.RecordCompression;
                recordAll = currentSettings.RecordSettings.RecordAllCalls;
                BeepRecord = currentSettings.RecordSettings.PlayBeep;

                xPos = currentSettings.X;
                yPos = currentSettings.Y;
                m_width = currentSettings.Width;
                m_height = currentSettings.Height;
                m_max = currentSettings.Maximized;

                m_autoHide = currentSettings.AutoHide;
                m_popup = currentSettings.PopupOnCall;
                m_ringing = currentSettings.RingOnCall;
                m_makeTop = currentSettings.MakeTopOnCall;

                EMailEnabled = currentSettings.EMailEnabled;

                if (!m_ctiMode)
                {
                    PhoneVolume = currentSettings.PhoneVolume;
                }

                // An empty saved edge keeps the current m_edge.
                if (!string.IsNullOrEmpty(currentSettings.CurrentEdge))
                {
                    m_edge = currentSettings.CurrentEdge;
                }

                m_confirmExit = currentSettings.ConfirmExit;

                // greeting is replaced only when a file name was saved. greetingEnabled is always
                // taken from the settings.
                if (!string.IsNullOrEmpty(currentSettings.GreetSettings.GreetingFile))
                {
                    greeting = new FileInfo(currentSettings.GreetSettings.GreetingFile);
                }
                greetingEnabled = currentSettings.GreetSettings.Enabled;

                m_enableQMsg = currentSettings.QuickMsgSettings.Enabled;
                m_chimeOnMsg = currentSettings.QuickMsgSettings.ChimeOnMsg;
                m_autoMsgRemove = currentSettings.QuickMsgSettings.MessageRemove;
                m_msgRemoveTime = currentSettings.QuickMsgSettings.MessageRemoveTime;
                m_autoRespRemove = currentSettings.QuickMsgSettings.ResponseRemove;
                m_respRemoveTime = currentSettings.QuickMsgSettings.ResponseRemoveTime;

                m_DCAction = currentSettings.BlfSettings.DCAction;
                m_oneTouch = currentSettings.BlfSettings.OneTouchTransfer;
                m_blfDisplay = currentSettings.BlfSettings.DisplayMode;
                m_blfName = currentSettings.BlfSettings.NameMode;
                m_blfSort = currentSettings.BlfSettings.SortMode;
                // Manual sort is allowed only when AllowManualLayout is true. Otherwise it falls
                // back to sorting by extension.
                if (m_blfSort == COMMON.BlfSortModes.Manual && AllowManualLayout == false)
                {
                    m_blfSort = COMMON.BlfSortModes.Extension;
                }

                // Each saved name is first looked up in m_allBlfs. Names not found there are
                // compared case-insensitively against the special identifiers, and a match builds
                // a local group whose UniqueID is the saved name and whose display name comes from
                // GetString. Unknown names are dropped.
                foreach (string groupName in currentSettings.BlfSettings.BlfGroups)
                {
                    ElriNia.BlfGroup grp = m_allBlfs.Find(groupName);
                    if (grp != null)
                    {
                        m_groups.Add(grp);
                    }
                    else
                    {
                        //Support consolidation
                        if (string.Compare(groupName, "SPEED", true) == 0)
                        {
                            grp = new ElriNia.BlfGroup();
                            grp.UniqueID = groupName;
                            grp.Name = GetString("Speed_Dial");
                            m_groups.Add(grp);
                        }
                        else if (string.Compare(groupName, "CALL_LOG", true) == 0)
                        {
                            // The call log, directory and voice mail groups require all
                            // AutoAttended license bits. The abandoned calls group instead
                            // requires AllowAbandonedCallAlerts.
                            if ((m_license & ElriNia.LicenseMode.AutoAttended) == ElriNia.LicenseMode.AutoAttended)
                            {
                                grp = new ElriNia.BlfGroup();
                                grp.UniqueID = groupName;
                                grp.Name = GetString("Call Log");
                                m_groups.Add(grp);
                            }
                        }
                        else if (string.Compare(groupName, "DIRECTORY", true) == 0)
                        {
                            if ((m_license & ElriNia.LicenseMode.AutoAttended) == ElriNia.LicenseMode.AutoAttended)
                            {
                                grp = new ElriNia.BlfGroup();
                                grp.UniqueID = groupName;
                                grp.Name = GetString("Directory");
                                m_groups.Add(grp);
                            }
                        }
                        else if (string.Compare(groupName, "VOICE_MAIL", true) == 0)
                        {
                            if ((m_license & ElriNia.LicenseMode.AutoAttended) == ElriNia.LicenseMode.AutoAttended)
                            {
                                grp = new ElriNia.BlfGroup();
                                grp.UniqueID = groupName;
                                grp.Name = GetString(VMAIL);
                                m_groups.Add(grp);
                            }
                        }
                        else if (string.Compare(groupName, "ABANDONED_CALLS", true) == 0 && AllowAbandonedCallAlerts)
                        {
                            grp = new ElriNia.BlfGroup();
                            grp.UniqueID = groupName;
                            grp.Name = GetString("ABANDONED_CALLS");
                            m_groups.Add(grp);
                        }
                    }
                }

                m_BlfView = currentSettings.BlfSettings.BlfView;
                // Any view other than Short counts as large buttons.
                m_LargeButtons = (currentSettings.BlfSettings.BlfView != global::PresenceClient.ElLabelEx.DisplayFormats.Short);
                m_AnimatePresence = currentSettings.BlfSettings.AnimatePresence;
                m_PresenceAnimationStyle = currentSettings.BlfSettings.PresenceAnimationStyle;
                m_usePbxNames = currentSettings.BlfSettings.UsePbxNames;

                // Screen pop fields are restored only for attendants and assistants. Everyone else
                // gets an empty m_contactMgr, and the other pop fields keep their previous values.
                if (IsAttendant || IsAssistant)
                {
                    m_contactMgr = currentSettings.ScreenPopSettings.ContactMgr;
                    m_popRinging = currentSettings.ScreenPopSettings.PopRinging;
                    m_popAnswer = currentSettings.ScreenPopSettings.PopAnswer;
                    m_contactShow = currentSettings.ScreenPopSettings.PopAllCalls;
                    m_contactShowExternal = currentSettings.ScreenPopSettings.PopExternalCalls;
                    m_contactFolder = currentSettings.ScreenPopSettings.ContactFolder;
                    m_gmCache = currentSettings.ScreenPopSettings.UseCache;
                    // UseCache is set on the mapper type itself, not on m_crm.
                    CRM.GoldmineMapper.UseCache = m_gmCache;
                    m_gmRefresh = currentSettings.ScreenPopSettings.CacheRefreshHours;
                    // Applies the same port override as the defaults branch, so a saved port never
                    // outlives a change to CRMMapper.LocalPort.
                    int port = CRM.CRMMapper.LocalPort;
                    if (port != currentSettings.ScreenPopSettings.TcpPort)
                    {
                        EVENT.LogUtil.Log("LoadPreferences:  Override OpenAPI port from {0} to {1}", currentSettings.ScreenPopSettings.TcpPort,
                           port);
                        currentSettings.ScreenPopSettings.TcpPort = port;
                    }
                }
                else
                {
                    m_contactMgr = string.Empty;
                }

                // Restore my dial, xfer, conf, and barge in MRU
                for (int i = 0; i < currentSettings.DialMru.Count; i++)
                {
                    dialPanel.AddToMRU(currentSettings.DialMru[i]);
                }

                m_lastNumber = dialPanel.Destination;

                for (int i = 0; i < currentSettings.TransferMru.Count; i++)
                {
                    transferPanel.AddToMRU(currentSettings.TransferMru[i]);
                }

                for (int i = 0; i < currentSettings.ConferenceMru.Count; i++)
                {
                    confPanel.AddToMRU(currentSettings.ConferenceMru[i]);
                }

                for (int i = 0; i < currentSettings.BargeMru.Count; i++)
                {
                    bargePanel.AddToMRU(currentSettings.BargeMru[i]);
                }

                for (int i = 0; i < currentSettings.PickupMru.Count; i++)
                {
                    pickupPanel.AddToMRU(currentSettings.PickupMru[i]);
                }

                for (int i = 0; i < currentSettings.ForwardMru.Count; i++)
                {
                    forwardPanel.AddToMRU(currentSettings.ForwardMru[i]);
                }

                m_speedList = currentSettings.SpeedList;
                m_speedSort = currentSettings.SpeedListSort;
                // Any sort mode at or after Manual in the enum falls back to first-last when
                // manual layout is not allowed.
                if (m_speedSort >= DIR.NameDisplayModes.Manual && AllowManualLayout == false)
                {
                    m_speedSort = DIR.NameDisplayModes.FirstLast;
                }

                // Move saved accelerator keys
                for (int i = 0; i < currentSettings.Accelerators.Count; i++)
                {
                    COMMON.AcceleratorKey accel = currentSettings.Accelerators[i];
                    for (int pos = 0; pos < accelKeys.Length; pos++)
                    {
                        if (accelKeys[pos] != null && accel.Function == accelKeys[pos].Function)
                        {
                            accelKeys[pos].Enabled = accel.Enabled;
                            accelKeys[pos].Key = accel.Key;
                            try
                            {
                                // The i bound stops the swap when there are more saved keys than
                                // slots. Those extra keys still get their values copied.
                                if (pos != i && i < accelKeys.Length)
                                {
                                    COMMON.AcceleratorKey tmp = accelKeys[i];
                                    accelKeys[i] = accelKeys[pos];
                                    accelKeys[pos] = tmp;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log("LoadPreferences move key error: " + ex.Message);
                            }
                            break;
                        }
                    }
                }

                // settings and currentSettings are the same object here, so ImageSize comes from
                // the restored settings.
                toolPrefs.Initialize(accelKeys, settings.ImageSize, CtiMode);
                m_imgSize = settings.ImageSize;

                if (myPresenceClient != null)
                {
                    myPresenceClient.IconSize = m_imgSize;
                }

                m_EnableHighlightedDial = currentSettings.EnableHighlightedDial;
                EnableAutomaticDial = currentSettings.EnableAutomaticDial;
                // A stored hotkey of Keys.None keeps the existing m_HighlightedDialHotkey.
                if (currentSettings.HighlightedDialHotkey.Key != Keys.None)
                {
                    m_HighlightedDialHotkey = currentSettings.HighlightedDialHotkey;
                }
            }

            // Create separate directory for each user
            try
            {
                // Each user name has its own personal directory from the local store. Any failure
                // while loading or wiring it is logged with its stack trace, and loading
                // continues.
                Log("Load Personal Directory " + userName);
                m_privateDir = m_localDir.FetchDirectory(userName);
                m_dirForm.PersonalDirectory = m_privateDir;

                // Link private directory and personal contacts form listener
                m_privListener = new DIR.DirectoryListener(m_privateDir, m_localReceiver);
                m_privListener.EntryRemoved += new DIR.EntryChangedEvent(EntryDelete);
                m_dirForm.PersonalPanel.CurrentListener = m_privListener;
            }
            catch (Exception ex)
            {
                Log("Personal Directory Error: " + ex.Message);
                Log(ex.StackTrace);
            }

            // Setup audio
            SetupAudio();

            // If the device supports video then setup webcam preferences.
            if (m_device is ElriNia.IVideoDevice)
            {
                // Video devices get this object as their event handler. Frame rate and bit rate
                // come from m_vidSettings, whether it was loaded from file above or kept from
                // before.
                ElriNia.IVideoDevice dev = (ElriNia.IVideoDevice)m_device;
                dev.EventHandler = this;

                ElriNia.VideoFrameSettings vidFmt = new ElriNia.VideoFrameSettings();
                vidFmt.FrameRate = m_vidSettings.FrameRate;
                vidFmt.BitRate = m_vidSettings.BitRate;
                if (vidPrefs != null)
                {
                    string[] vidDevs = dev.GetVideoCaptureDevices();
                    // Transmit settings, the capture device and mirroring are pushed, and
                    // m_hasVideo updated, only when the device reports at least one capture
                    // device. vidPrefs.Initialize runs either way.
                    if (vidDevs != null && vidDevs.Length > 0)
                    {
                        vidPrefs.CaptureDevices = vidDevs;
                        dev.TransmitSettings = vidFmt;
                        dev.VideoCaptureDevice = m_vidSettings.CaptureDevice;
                        dev.MirrorSelf = m_vidSettings.MirrorSelf;
                        m_hasVideo = dev.IsVideoAvailable;
                    }
                    vidPrefs.Initialize();
                }
            }

            // If the device supports collaboration then setup collaboration.
            if (m_device is ElriNia.ICollaboration)
            {
                ElriNia.ICollaboration dev = (ElriNia.ICollaboration)m_device;
                dev.RtcEventHandler = this;
                // RTC Screen is tied to the Data Conferencing licence
                if (IsJapan || (m_license & ElriNia.LicenseMode.DataConference) != 0)
                {
                    m_hasCollab = dev.IsRtcAvailable;
                }
                else
                {
                    m_hasCollab = false;
                }
            }

            // Applies the final BLF name mode globally. This is the restored value, the Japan
            // default, or the previous m_blfName.
            DIR.FullName.DisplayMode = m_blfName;

            // If the device supports it then setup 
            // Data Conferencing.
            if (m_device is ElriNia.IDataConference)
            {
                ElriNia.IDataConference dev = m_device as ElriNia.IDataConference;
                dev.DataConferenceListener = this;
                m_hasDC = dev.IsConfAvailable;
                m_canDC = m_hasDC;

                if (m_canDC)
                {
                    // The conference user name defaults to the device number. It is replaced by
                    // the name of the contact found for that number, when that name is non-empty.
                    string name = m_devDesc.Number;
                    DIR.ContactItem contact = this.FindContactByPhone(m_devDesc.Number);
                    if (contact != null)
                    {
                        string loc = contact.Name.ToString();
                        if (!string.IsNullOrEmpty(loc))
                        {
                            name = loc;
                        }
                    }

                    dev.MyConferenceUserName = name;
                }
            }


            // If using TsapiVM then update enabled setting
            if (_VmHandler != null)
            {
                // The voice mail handler's enabled state follows the saved EnhancedVMSettings. The
                // Belnetia settings are pushed only when BelnetiaVM is set and a device exists.
                _VmHandler.Enabled = currentSettings.EnhancedVMSettings.EnableAccess;
                if (BelnetiaVM && _VmHandler.VMDevice != null)
                {
                    ((TorvoTix.CtiServer.BelnetiaDevice)_VmHandler.VMDevice).Settings = currentSettings.BelnetiaVmSettings;
                }
            }

            Log("Initialize Preferences");
            m_prefs.Initialize();

            // The recordings folder sits under the application path. If creating it fails, the
            // failure is only logged.
            recordOutput = new DirectoryInfo(Path.Combine(m_appPath, RECORD_DIR));
            if (System.IO.Directory.Exists(recordOutput.FullName) == false)
            {
                try
                {
                    System.IO.Directory.CreateDirectory(recordOutput.FullName);
                }
                catch (Exception ex)
                {
                    Log("Unable to create recording directory: " + ex.Message);
                }
            }

            if (m_dirForm != null)
            {
                Log("Loading Directory GUI");
                m_dirForm.Reload();
            }

            // The console keeps its own directory view, which is reloaded separately from
            // m_dirForm.
            if (mainForm is CtiConsole.frmConsole)
            {
                ((CtiConsole.frmConsole)mainForm).ReloadDirectory();
            }

            Size sz = Screen.PrimaryScreen.Bounds.Size;
            Size sz2 = mainForm.Size;

            // A negative saved coordinate centers the window. The form size is first clamped to
            // the screen in a local copy only. For example, on 1920x1080 with an 800x1200 form,
            // the height is clamped to 1080, giving x=560 and y=0.
            if (xPos < 0 || yPos < 0)
            {
                if (sz2.Height > sz.Height)
                {
                    sz2.Height = sz.Height;
                }

                if (sz2.Width > sz.Width)
                {
                    sz2.Width = sz.Width;
                }

                xPos = (sz.Width - sz2.Width) / 2;
                yPos = (sz.Height - sz2.Height) / 2;
            }

            // The console (frmConsole) sets its own position, so the saved location and maximized state
            // are not applied to it.
            if (!(mainForm is CtiConsole.frmConsole))
            {
                mainForm.Location = new Point(xPos, yPos);

                // The saved maximized state applies only in Window GUI mode.
                if (m_max && m_gui == ElriNia.GuiMode.Window)
                {
                    mainForm.WindowState = FormWindowState.Maximized;
                }
            }

            if (m_callForm != null)
            {
                Log("Initialize Call Log GUI");
                m_callForm.initialize();
            }

            // Setup screen pops
            if (popPrefs != null)
            {
                Log("Initializing Screen Pop Operations");
                // Screen pop setup runs on a thread pool thread with the boxed value 10000 as its
                // state, so this call returns without waiting for it.
                ThreadPool.QueueUserWorkItem(InitScreenPops, 10000);
            }
            try
            {
                if (m_device != null)
                {
                    // The headset setting applies only in CTI mode. Blind transfer and
                    // show-all-inbound come from the local manager and are mirrored into the
                    // telephony preferences panel when one exists.
                    if (m_cygSettings.CtiMode)
                    {
                        m_device.SetUseHeadset(currentSettings.UseHeadset);
                    }

                    if (m_localMgr != null)
                    {
                        m_device.UseBlindTransfer = m_localMgr.CurrentSettings.UseBlindTransfer;
                        m_device.ShowAllInbound = m_localMgr.CurrentSettings.ShowAllInbound;
                        if (telePrefs != null)
                        {
                            telePrefs.UseBlindTransfer = m_localMgr.CurrentSettings.UseBlindTransfer;
                            telePrefs.ShowAllInbound = m_localMgr.CurrentSettings.ShowAllInbound;
                        }
                    }

                    // A message already waiting at load time is reported through the normal change
                    // handler, so the indicator reflects it straight away.
                    if (m_device.IsMsgWaiting)
                    {
                        MsgWaitingChanged(new ElriNia.MsgWaitingArgs(true, true));
                    }
                }
            }
            catch (Exception ex)
            {
                Log("LoadPreferences:  Headset Error: " + ex.Message);
            }

            // Start ACD connection
            if ((m_license & ElriNia.LicenseMode.Acd) == ElriNia.LicenseMode.Acd)
            {
                m_acdConn = new ACD.AcdConnection(this, currentSettings.AcdSettings);
                if (currentSettings.AcdSettings.IsEnabled)
                {
                    m_acdConn.Start();
                }
            }

            // Restore chat status
            if (m_chatClient != null)
            {
                m_chatClient.UpdateSettings(currentSettings.InstantMsgSettings);
            }

            // Reconcile links
            if (CurrentPbx < ElriNia.PbxType.Generic)
            {
                // Links are reconciled only for PBX types before Generic in the enum.
                LoadLinks();
            }

            Log("LoadPreferences SetupAlerts() 2");
            SetupAlerts();
        }

        // Setup audio devices
        internal void SetupAudio()
        {
            Log("SetupAudio");
            try
            {
                if (m_device is ElriNia.IAudioDevice)
                {
                    m_Audio = (ElriNia.IAudioDevice)m_device;
                    recorderPresent = m_Audio.IsAudioAvailable;
                    if (recorderPresent)
                    {
                        // With device audio, the recording device is set only in CTI mode, while
                        // the compression mode is always set.
                        if (m_ctiMode)
                        {
                            m_Audio.RecordingDevice = currentSettings.RecordSettings.RecordingDevice;
                        }
                        m_Audio.CurrentCompression = currentSettings.RecordSettings.RecordCompression;
                        // The confirmation config is read, changed and written back through the
                        // setter, so the tone flag takes effect even if the property returns a
                        // copy.
                        ElriNia.LiveRecordConfig recordConfig = m_Audio.LiveRecordConfirmation;
                        recordConfig.PlayTone = BeepRecord;
                        m_Audio.LiveRecordConfirmation = recordConfig;
                        // The playback-complete and record-saved handlers are attached on every
                        // SetupAudio call.
                        m_Audio.OnPlaybackComplete += new ElriNia.PlaybackCompleteEvent(AudioOnPlaybackComplete);
                        m_Audio.OnRecordSaved += new ElriNia.RecordingSaved(AudioOnRecordSaved);
                    }
                }
                else if (currentSettings.RecordSettings.RecordingDevice <= WaveLib.WaveRecorder.DeviceCount)
                {
                    m_Recorder = new WaveLib.WaveRecorder(currentSettings.RecordSettings.RecordingDevice - 1);
                    m_Recorder.CompressionMode = currentSettings.RecordSettings.RecordCompression;
                    recorderPresent = true;
                }
            }
            catch
            {
            }

            try
            {
                if (m_device is ElriNia.IAudioDevice)
                {
                    m_Audio = (ElriNia.IAudioDevice)m_device;
                    // In CTI mode, playback goes through the device and m_Playback is cleared.
                    // playbackPresent follows the device's audio availability.
                    if (m_ctiMode)
                    {
                        m_Audio.PlaybackDevice = currentSettings.GreetSettings.PlaybackDevice;
                        m_Playback = null;
                    }
                    playbackPresent = m_Audio.IsAudioAvailable;
                }

                // Unless UseAda is set, a WaveLib player is also created. A device number within
                // DeviceCount goes through name matching in CreateWavePlayer, and any other value
                // creates WavePlayer(-1).
                if (!currentSettings.RecordSettings.UseAda)
                {
                    if (currentSettings.RecordSettings.PlaybackDevice <= WaveLib.WavePlayer.DeviceCount)
                    {
                        CreateWavePlayer(currentSettings.RecordSettings.PlaybackDevice);
                    }
                    else
                    {
                        m_Playback = new WaveLib.WavePlayer(-1);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Exception creating Greeting player: " + ex.Message);
            }
        }

        /// <summary>
        /// devID is a position in the GetAudioDevices list, not a WaveLib index. The device name at
        /// that position is matched against each WaveLib device name, and the first that is equal
        /// or is a prefix of it wins. An empty WaveLib name matches any listed name.
        /// </summary>
        internal void CreateWavePlayer(int devID)
        {
            string odevName = string.Empty;
            int nextID = -1;
            string[] odevices = GetAudioDevices();
            string nextDevice;
            if (devID >= 0 && devID < odevices.Length)
            {
                odevName = odevices[devID];

                //Try to find device by name
                for (int ndx = 0; ndx < WaveLib.WavePlayer.DeviceCount; ndx++)
                {
                    nextDevice = WaveLib.WavePlayer.GetDeviceName(ndx);
                    EVENT.LogUtil.Log("CreateWavePlayer:  Check wave device {0} against {1}", nextDevice, odevName);
                    // The prefix test lets a shorter WaveLib name match, as when "Speakers (USB
                    // Audio" matches "Speakers (USB Audio Device)".
                    if (odevName.Equals(nextDevice) || odevName.StartsWith(nextDevice))
                    {
                        nextID = ndx;
                        EVENT.LogUtil.Log("CreateWavePlayer:  Match device {0} at {1}", odevName, ndx);
                        break;
                    }
                }
            }
            // If devID is out of range or no name matches, nextID stays -1. The miss is logged,
            // and the player is still created with -1.
            if (nextID < 0)
            {
                EVENT.LogUtil.Log("Unable to find device {0}:{1} from Windows Playback Devices", devID, odevName);
            }

            m_Playback = new WaveLib.WavePlayer(nextID);
            EVENT.LogUtil.Log("CreateWavePlayer:  Use playback device {0}:{1}", m_Playback.DeviceID, WaveLib.WavePlayer.GetDeviceName(m_Playback.DeviceID));
        }
        #endregion
    }
    #endregion
}
