/*
 * Exposes the telephony client's state to its UI and to other components, mostly as thin accessors
 * over private fields. Several properties are computed on every read instead: from license flags,
 * from the configuration file in the startup folder, from the phone device, or from the CTI
 * manager's clock. The methods change state through three paths: dialed-number history,
 * window-mode teardown and speed-dial management. Work that touches forms is sent to the main
 * form's thread with a synchronous Invoke, and most failures are logged or swallowed rather than
 * thrown.
 */
#define TRACE 

using System;
using System.Data.OleDb;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using Microsoft.Win32;

using System.Xml;
using System.Management;
using System.Data.Odbc;
using System.Windows.Forms;

using Licensing;


using TorvoTix;
using TorvoTix.Controls;
using TorvoTix.CtiClient;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using TorvoTix.QuickMessage;
using ElriNia;
using AcdClient;
using AcdCommon;
using CtiClientCommon;

using Localization;

using Ext = ElriNia.ElriNiaManager;
using WinUtils;

namespace TorvoTix.CtiClient
{
    public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IVideoEvent, 
        ICollabEvent, IDataConfEvent, IContactManager, IVmPlayer
    {
        #region Public Events
        public event PlaybackChanged OnPlaybackClosed;
        public event PlaybackChanged OnPlaybackOpened;
        public event RecordingStateChanged OnRecordingPause;
        public event RecordingStateChanged OnRecordingResume;
        public event RecordingSaved OnRecordingSaved;
        public event RecordingStateChanged OnRecordingStart;
        public event RecordingStateChanged OnRecordingStop;
        public event UpdateCustomWindowEvent UpdateCustomWindow;
        public event ParkStateEvent OrbitChanged;
        public event QMUserLoggedInEvent IMUserLoggedIn;
        public event QMUserLoggedOutEvent IMUserLoggedOut;
        public event VoidEventHandler PresenceReadyEvent;
        #endregion

        public IQMsgService QMsgSvc
        {
            get
            {
                return m_chatSvc;
            }
        }
        #region - Public Properties for HighlightedDial & AutomaticDial
        public bool EnableHighlightedDial
        {
            get { return this.m_EnableHighlightedDial; }
            set
            {
                this.m_EnableHighlightedDial = value;
                // The setting is mirrored into the short preferences only once they are loaded.
                // Turning the feature off also drops the hotkey, but turning it on does not
                // register one here.
                if (shortPrefs != null)
                    shortPrefs.EnableHighlightedDial = value;
                if (!this.m_EnableHighlightedDial)
                    UnregisterHighlightDialHotKey();
            }
        }

        public bool EnableAutomaticDial
        {
            get { return this.m_EnableAutomaticDial; }
            set { this.m_EnableAutomaticDial = value; }
        }

        public AcceleratorKey HighlightedDialHotkey
        {
            get { return this.m_HighlightedDialHotkey; }
            set
            {
                this.m_HighlightedDialHotkey = value;
                // Mirrored into the short preferences when they exist, so the change persists with
                // them.
                if (shortPrefs != null)
                    shortPrefs.HighlightedDialHotkey = value;
            }
        }
        #endregion

        public ContactMapper Crm
        {
            get { return m_crm; }
        }

        public ICtiManager CTIManager
        {
            get { return m_manager; }
        }

        public IAcdConnection AcdConnection
        {
            get { return m_acdConn; }
        }

        public IQMsgClient QuickMessageClient
        {
            get { return m_qmclient; }
        }

        public IQMsgService QuickMessageServer
        {
            get { return m_qmserver; }
        }

        public QMsgProcCls QuickMessageProcessing
        {
            get { return m_qmProcCls; }
        }

        public IVideoWindow VidWindow
        {
            get { return m_vidWindow; }
        }

        public bool VoiceMailEnabled
        {
            get { return vmailEnabled; }
        }

        public bool OneTouchTransfer
        {
            get { return m_oneTouch; }
        }

        public DoubleClickActions DoubleClickBehavior
        {
            get { return m_DCAction; }
        }

        public CtiClientCommon.BlfLabelModes BlfDisplayMode
        {
            get { return m_blfDisplay; }
        }

        public BlfGroupList CurrentBlfGroups
        {
            get { return m_groups; }
        }

        public DirectoryListener CompanyListener
        {
            get { return m_dirListener; }
        }

        public DirectoryListener ContactsListener
        {
            get { return m_conListener; }
        }

        public DirectoryListener PrivateListener
        {
            get { return m_privListener; }
        }

        public CtiUser CurrentUser
        {
            get { return m_curUser; }
        }

        public StartupMode CurrentMode
        {
            get { return m_startupMode; }
        }

        private DateTime ServerTime
        {
            // Reading this getter also recomputes the bias exposed by ServerTimeBias and
            // ServerTimeOffset, so those values only reflect the most recent read.
            get
            {
                DateTime now = DateTime.Now;
                if (m_manager != null)
                {
                    // Without a manager the local clock is returned and the bias is reset to zero.
                    now = ((Ext)m_manager).ServerTime;
                    // The bias is measured only for a remote connection; otherwise it is forced to
                    // zero even though the time still comes from the manager. For example, a local
                    // time of 10:00:05 against a server time of 10:00:00 gives a bias of +5
                    // seconds.
                    if (m_remoteCC)
                    {
                        m_svrTimeBias = DateTime.Now.Subtract(now);
                    }
                    else
                        m_svrTimeBias = new TimeSpan(0L);
                    // Logs only when the bias is nonzero and differs from the previous read, so a
                    // steady offset is written once rather than on every access.
                    if ((m_svrTimeBias != TimeSpan.Zero) && (m_svrTimeBias != lastTimeBias))
                    {
                        this.Log("CtiClient.Server Time Bias = " + this.m_svrTimeBias.TotalSeconds.ToString());
                    }
                    this.lastTimeBias = this.m_svrTimeBias;
                }
                else
                    m_svrTimeBias = new TimeSpan(0L);
                return now;
            }
        }
        public string SwitchIP
        {
            get
            {
                return this.m_switch;
            }
            set
            {
                this.m_switch = value;
            }
        }

        public TimeSpan ServerTimeBias
        {
            get { return m_svrTimeBias; }
        }
        private int ServerTimeOffset
        {
            // Rounds the bias to whole seconds with Convert.ToInt32, which rounds halves to the
            // even number: a bias of 2.5 s gives 2 and 3.5 s gives 4.
            get { return Convert.ToInt32(m_svrTimeBias.TotalSeconds); }
        }

        public bool GoldmineCache
        {
            get
            {
                return m_gmCache;
            }
        }

        public int GoldmineRefresh
        {
            get
            {
                return m_gmRefresh;
            }
        }

        public bool GreetEnabled
        {
            get { return greetingEnabled; }
        }
        public FileInfo GreetingFile
        {
            get { return greeting; }
        }

        public bool HasCallControl
        {
            // True as soon as a phone device object has been assigned, whether or not that device
            // is online.
            get { return (m_device != null); }
        }

        public System.Collections.Specialized.StringCollection MRUDialed
        {
            // Passes straight through to the dial panel, so the history it holds is the one shown
            // there.
            get { return dialPanel.MRU; }
            set { dialPanel.MRU = value; }
        }

        public string ContactMgr
        {
            get { return m_contactMgr; }
        }

        public string CurrentExtension
        {
            get
            {
                // Falls back to an empty string, never null, when no device descriptor is set.
                string ext = string.Empty;
                if (m_devDesc != null)
                    ext = m_devDesc.Number;
                return ext;
            }
        }

        public DeviceDescriptor CurrentDevice
        {
            get { return m_devDesc; }
        }

        public CallTableEntry CurrentEntry
        {
            get { return currentRow; }
        }

        public bool QuickMessageEnabled
        {
            get { return m_enableQMsg; }
        }

        public bool HasVideo
        {
            // Video is reported as unavailable while a data conference is active or pending, so
            // the two features are not offered together.
            get { return (m_hasVideo && !(m_DCActive || m_DCPending)); }
        }

        public bool HasCollaboration
        {
            get { return (m_hasCollab); }
        }

        public bool HasVMail
        {
            get { return (m_hasVMail); }
        }

        public bool AllowDataConference
        {
            get
            {
                bool res = false;
                // The configuration file is read again on every access. A missing file or key
                // yields false.
                string cfgFile = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgFile))
                {
                    IniFile ini = new IniFile(cfgFile);
                    res = ini.ReadBoolean("Features", "DataConference", false);
                }
                return res;
            }
        }

        public bool AllowBlfDetails
        {
            get
            {
                if (m_curUser != null)
                {
                    bool canSeeBlfDetails = m_curUser.CanSeeBlfDetails;
                }
                bool res = false;
                // Reads the feature switch from the same configuration file on each access,
                // defaulting to false.
                string cfgFile = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgFile))
                {
                    IniFile ini = new IniFile(cfgFile);
                    res = ini.ReadBoolean("Features", "BLFDetails", false);
                }
                return res;
            }
        }

        public bool CanChat
        {
            get
            {
                bool res = false;
                // Checks the chat client first, so the current user is only dereferenced once a
                // chat client exists. The QuickMessage license bit must also be set.
                res = (m_chatClient != null && m_curUser.CanChat &&
                    ((m_license & LicenseMode.QuickMessage) != 0));
                // If the chat test fails, the value falls back to collaboration support combined
                // with a PBX type check.
                if (!res)
                    res = HasCollaboration && ((int)CurrentPbx < 6);
                return res;
            }
        }
        public bool CanDataConference
        {
            get
            {
                // Requires both the capability flag and the DataConference license bit before any
                // blocking condition is checked.
                bool res = (m_canDC && ((m_license & LicenseMode.DataConference) != 0));
                if (res)
                {
                    // The owner of an active conference can still use it, but a participant
                    // cannot. A pending conference or a visible video window also blocks it.
                    if (m_DCActive && !m_DCOwner)
                        res = false;
                    else if (m_DCPending)
                        res = false;
                    else if ((m_vidWindow != null) && m_vidWindow.Visible)
                        res = false;
                }
                return res;
            }
        }

        public bool HasDataConference
        {
            get { return m_hasDC; }
        }

        public bool HasQuickMessage
        {
            // The stand-alone flag and the server reference are tested before the user, so the
            // user is only dereferenced when both pass. The attendant test here uses the user's
            // own flag, not the license bit behind IsAttendant.
            get { return (!m_standAlone && (m_qmserver != null) && m_curUser.IsAttendant); }
        }

        public bool HasPhoneMessage
        {
            get { return (!m_standAlone && (m_manager != null) && m_curUser.IsAttendant); }
        }

        public bool IsAttendant
        {
            // The Superior and Basic bits are tested independently, so IsAttendant and IsAssistant
            // can both be true, or both false, for one license value.
            get { return ((m_license & LicenseMode.Superior) != 0); }
        }

        public bool IsAssistant
        {
            get { return ((m_license & LicenseMode.Basic) != 0); }
        }

        public bool ConnectionLost
        {
            get { return m_connectionDead; }
        }

        public string LastDialedNumber
        {
            get { return m_lastNumber; }
        }

        public bool AnimatePresence
        {
            get
            {
                return this.m_AnimatePresence;
            }
            set
            {
                this.m_AnimatePresence = value;
            }

        }

        public PresenceCommon.PresenceAnimationStyles PresenceAnimationStyle
        {
            get
            {
                return this.m_PresenceAnimationStyle;
            }
            set
            {
                this.m_PresenceAnimationStyle = value;
            }

        }

        public PresenceClient.ElLabelEx.DisplayFormats BlfView
        {
            get
            {
                return m_BlfView;
            }
            set
            {
                this.m_BlfView = value;
                // Written through to the BLF section of the current settings, so those settings
                // must be loaded before this setter runs.
                this.currentSettings.BlfSettings.BlfView = value;
            }
        }

        public IPhotoMgr PhotoMgr
        {
            get 
            { 
                return this.m_photoMgr; 
            }
        }

        public bool UsePbxNames
        {
            get 
            { 
                return this.m_usePbxNames; 
            }
            set 
            { 
                this.m_usePbxNames = value; 
            }
        }
        #region - Private Methods used for HighlightedDial ********************************
        private void AddToDialedMRU(string dest)
        {
            try
            {
                // Calls from other threads are re-dispatched synchronously to the main form's
                // thread, where this method runs again and takes the else branch.
                if ((mainForm != null) && mainForm.InvokeRequired)
                {
                    TextDelegate d = new TextDelegate(AddToDialedMRU);
                    mainForm.Invoke(d, new object[] { dest });
                }
                else if ((dest != null) && (dest.Length > 0) && (string.Compare(dest, m_lastNumber, true) != 0))
                {
                    dialPanel.AddToMRU(dest, true);
                    this.m_lastNumber = dest;
                    if (DialedNumber != null)
                    {
                        // The DialedNumber event fires only after the panel and the last-number
                        // field are updated, so handlers see the new state.
                        DialedNumber.Invoke(dest);
                    }
                }
            }
            catch { }
        }
        #endregion - Private Methods useed for HighlightedDial *****************************

        #region External UI Integration
        public TorvoTix.Controls.PopupNotify.AppBarEdges Edge
        {
            get
            {
                // The comparisons are case-sensitive: "bottom" or a null edge string falls through
                // to Top, which is also the default for any other value.
                if (string.Compare(m_edge, "Bottom") == 0)
                    return TorvoTix.Controls.PopupNotify.AppBarEdges.Bottom;
                if (string.Compare(m_edge, "Left") == 0)
                    return TorvoTix.Controls.PopupNotify.AppBarEdges.Left;
                if (string.Compare(m_edge, "Right") == 0)
                    return TorvoTix.Controls.PopupNotify.AppBarEdges.Right;
                return TorvoTix.Controls.PopupNotify.AppBarEdges.Top;
            }
        }

        public bool AutoHide
        {
            get { return m_autoHide; }
        }

        private bool IsSuspended
        {
            get { return m_suspended; }
        }

        public bool CtiMode
        {
            get { return m_ctiMode; }
        }

        private bool IsOnline
        {
            get 
            {
                bool res = false;
                // Reports offline when no device exists, rather than throwing.
                if (m_device != null)
                    res = m_device.IsOnline;
                return res; 
            }
        }

        public GuiMode WindowMode
        {
            get { return m_gui; }
            set
            {
                // Setting the current mode again does nothing. On a real change the old mode is
                // kept in the previous-mode field before the new one is stored.
                if (m_gui != value)
                {
                    m_prevMode = m_gui;
                    m_gui = value;
                    if (mainForm != null)
                    {
                        // The call-log layout is written to its XML file, which File.CreateText
                        // truncates, before the call form is shut down, so the saved layout
                        // reflects the form's final state.
                        if (m_callForm != null)
                        {
                            XmlTextWriter xmlfile = new XmlTextWriter(
                                File.CreateText(Path.Combine(m_appPath, CALL_LOG_SETTINGS)));
                            xmlfile.Formatting = Formatting.Indented;
                            m_callForm.SaveSettings(xmlfile);
                            xmlfile.Flush();
                            xmlfile.Close();
                            m_callForm.Shutdown();
                        }
                        if (m_dirForm != null)
                        {
                            m_dirForm.Hide();
                        }

                        if (m_vidWindow != null)
                        {
                            m_vidWindow.ShutdownVideo();
                            m_vidWindow = null;
                        }

                        // Forms are torn down in a fixed order: call log, directory (hidden only),
                        // video, the main form itself, then the terminal object. No replacement UI
                        // is created here.
                        mainForm.Close();
                        if (m_Dterm != null)
                        {
                            m_Dterm.Shutdown();
                            m_Dterm = null;
                        }

                        if (PresenceReady)
                        {
                            // Detaches the presence client from the closed UI so it no longer
                            // refers to the disposed controls.
                            myPresenceClient.UI_Control = null;
                        }
                    }
                }
            }
        }
        #endregion External UI Integration

        public int PhoneVolume
        {
            get
            {
                int val = 0;
                try
                {
                    // Returns 0 with no device or on any error. A successful read is also cached
                    // into the current settings.
                    if (m_device != null)
                    {
                        val = m_device.Volume;
                        if (currentSettings != null)
                            currentSettings.PhoneVolume = val;
                    }
                }
                catch { }

                return val;
            }
            set
            {
                try
                {
                    // Updates the device, the current settings and the saved ring volume in that
                    // order. Errors are swallowed, so a failure partway through leaves the earlier
                    // steps applied.
                    if (m_device != null)
                    {
                        m_device.Volume = value;
                        if (currentSettings != null)
                            currentSettings.PhoneVolume = value;
                        if (m_cygSettings != null)
                        {
                            m_cygSettings.RingVolume = value;
                            m_cygSettings.Save(Path.Combine(m_appPath, "Settings.xml"));
                        }
                    }
                }
                catch { }
            }
        }

        public LicenseMode CurrentLicense
        {
            get { return m_license; }
            set { m_license = value; }
        }

        public bool SetTrialLicense(LicenseMode lic)
        {
            bool res = false;
            // The license changes only while a trial object exists, its period has not expired and
            // the settings are in trial mode. Otherwise the current license is kept and false is
            // returned.
            if ((m_trial != null) && !m_trial.TrialPeriodExpired &&
                (m_cygSettings != null) && m_cygSettings.TrialMode)
            {
                m_license = lic;
                res = true;
                Log(string.Format("CtiClient.SetTrialLicense to {0}", lic));
            }
            return res;
        }

        public WaveLib.RecordingSession CurrentSession
        {
            get { return curSession; }
        }

        public bool IsTypeB
        {
            get { return false; }
        }

        public bool IsUXMode
        {
            // Depends on the settings object being loaded. The forceB flag makes this true
            // whatever the phone type says.
            get { return m_cygSettings.PhoneType.StartsWith("B") || forceB; }
        }

        public bool IsJapan
        {
            get
            {
                return m_cygSettings.PhoneType.StartsWith("AJ");
            }
        }

        internal bool IsVirtual(CallDescriptor theCall)
        {
            bool res = false;
            try
            {
                // Only positive addresses are looked up; zero or negative addresses are treated as
                // not virtual.
                if (theCall.Address > 0)
                {
                    // The local lamp list is fetched from the device on first use, logged once,
                    // and cached for later calls.
                    if (m_lamps == null)
                    {
                        m_lamps = m_device.LocalLamps;
                        LogUtil.Log("Local Button/Lamps:");
                        foreach (KeyLamp kitem in m_lamps)
                            LogUtil.Log("    {0}", kitem.ToString());
                    }
                    List<KeyLamp> klist = m_lamps;
                    for (int idx = 0; idx < klist.Count; idx++)
                    {
                        // The scan stops at the first lamp whose key number matches, so only that
                        // lamp's type decides the result.
                        if (klist[idx].KeyNumber == theCall.Address)
                        {
                            if (klist[idx].KeyType == DeviceTypes.VirtualExtension)
                                res = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Log("CtiClient.IsVirtual Error: " + ex.Message);
            }
            return res;
        }

        public NightServiceModes CurrentNightMode
        {
            get
            {
                NightServiceModes mode = m_nightMode;
                try
                {
                    // Refreshes the night mode before returning it. If the refresh throws, the
                    // value held before the call is returned.
                    CheckNightMode();
                    mode = m_nightMode;
                }
                catch { }
                return mode;
            }
        }

        public VoicemailHandler VmHandler
        {
            get
            {
                return _VmHandler;
            }
        }

        #region *** IContactManager Interface ***
        public bool AddSpeedDialEntry(TorvoTix.Directory.ContactItem item)
        {
            bool res = false;
            try
            {
                // Calls from other threads are re-run on the main form's thread, and true is
                // returned here whatever the marshalled call actually achieved.
                if ((mainForm != null) && mainForm.InvokeRequired)
                {
                    SpeedDialHandler d = new SpeedDialHandler(AddSpeedDialEntry);
                    mainForm.Invoke(d, new object[] { item });
                    return true;
                }

                // The contact is updated in whichever directory already holds its id. A new
                // contact goes to the private directory, and if that is absent nothing is saved
                // and false is returned.
                ContactDirectory dir = FindDirectory(item.UniqueID);
                if (dir == null)
                {
                    LogUtil.Log("AddSpeedDialEntry:  Add {0}:{1} to private contacts", item.UniqueID, item.Name);
                    if (m_privateDir != null)
                        dir = m_privateDir;

                }
                else
                    LogUtil.Log("AddSpeedDialEntry:  Replace contact {0}:{1}", item.UniqueID, item.Name);

                if (dir != null)
                {
                    dir.UpdateEntry(item);
                    // The directory entry is written before the id is added to the speed-dial
                    // list, so listeners of the add event can already resolve the contact.
                    AddToSpeedDial(item);
                    res = true;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("AddSpeedDialEntry Error: {0}", ex.Message);
            }
            return res;
        }

        public ContactList GetSpeedDialList()
        {
            ContactList lst = new ContactList();
            try
            {
                
                // Ids that no longer resolve to a contact are skipped silently; the rest keep the
                // stored order.
                foreach (string item in m_speedList)
                {
                    ContactItem c = FindContactById(item);
                    if (c != null)
                        lst.Add(c);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("GetSpeedDialList Error: {0}", ex.Message);
            }

            return lst;
        }

        public bool UpdateSpeedDialEntry(TorvoTix.Directory.ContactItem item)
        {
            // Adding and updating share one path, because the directory update replaces an
            // existing entry with the same id.
            return this.AddSpeedDialEntry(item);
        }

        public bool RemoveSpeedDialEntry(TorvoTix.Directory.ContactItem item)
        {
            bool res = false;
            try
            {
                // The id leaves the speed-dial list before the directory removal is attempted. Any
                // exception, including one from the lookup or removal, is logged and false is
                // returned, and the list change is not rolled back.
                RemoveFromSpeedDial(item.UniqueID);
                ContactDirectory dir = FindDirectory(item.UniqueID);
                dir.RemoveEntry(item);
                res = true;
            }
            catch (Exception ex )
            {
                LogUtil.Log("RemoveSpeedDialEntry Error: {0}", ex.Message);
            }

            return res;
        }

        public System.Collections.Specialized.StringCollection SpeedDialList
        {
            get
            {
                return m_speedList;
            }
        }

        public void ReloadSpeedDialList()
        {
            // Listeners are told to rebuild the whole speed-dial view rather than being given a
            // single change.
            if (ReloadSpeedDials != null)
                ReloadSpeedDials.Invoke();
        }

        public void AddToSpeedDial(ContactItem item)
        {
            // Duplicate ids are ignored, so the SpeedDialAdded event fires only for ids newly
            // added.
            if (!m_speedList.Contains(item.UniqueID))
            {
                try
                {
                    m_speedList.Add(item.UniqueID);
                    if (SpeedDialAdded != null)
                        SpeedDialAdded.Invoke(item);
                }
                catch (Exception ex)
                {
                    Log("AddToSpeedDial Error: " + ex.Message);
                }
            }
        }

        public void RemoveFromSpeedDial(string id)
        {
            try
            {
                // Removal is reported through a full reload rather than a per-item event; errors
                // are swallowed.
                m_speedList.Remove(id);
                this.ReloadSpeedDialList();
            }
            catch { }
        }
        #endregion *** IContactManager Interface ***

        public Licensing.LicenseClient LicensingClient
        {
            get { return m_licClient; }
        }

        public clsTrialPeriod TrialPeriod
        {
            get { return m_trial; }
        }

        public bool PlayPresent
        {
            get { return playbackPresent; }
        }

        public bool PopAllCalls
        {
            get { return m_contactShow; }
        }

        public bool PopRinging
        {
            get { return m_popRinging; }
        }

        public bool PopAnswer
        {
            get { return m_popAnswer; }
        }

        public bool PopExternalCalls
        {
            get { return m_contactShowExternal; }
        }

        public VideoSettings VideoSettings
        {
            get { return m_vidSettings; }
        }
    }
}
