/*
 * Runs the preferences dialog and copies the accepted values from each preference page into the
 * client's runtime fields, the shared currentSettings object and the live devices and connectors,
 * then saves the settings. ShowPreferences first prepares the pages and shows the modal dialog
 * over mainForm. Only on OK does it walk the pages one by one inside a single try block, and
 * SaveSettings runs afterwards even if that block threw. When the screen-pop setup changes, it
 * shuts down the connectors and queues InitScreenPops on the thread pool, which rebuilds m_crm and
 * m_openApi from m_contactMgr and currentSettings.ScreenPopSettings. RefreshDevices separately
 * rebuilds m_devList and adds a bare directory entry for each unknown extension.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using AcdClient;
using AcdCommon;
using Constants;
using CrmIntegration;
using CtiClientCommon;
using PresenceClient;
using ElriNia;
using TorvoTix.CtiServer;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using WaveLib;

namespace TorvoTix.CtiClient
{
	public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent, TorvoTix.Directory.IContactManager, IVmPlayer
    {
        #region Internals

        /// <summary>
        /// Returns true whenever the dialog closed with OK, even if applying stopped part way
        /// through, because prefsApplied is set before any page is read. SelectedPref is handed to
        /// the dialog unchanged before it is shown.
        /// </summary>
        public bool ShowPreferences(string SelectedPref)
        {
            bool prefsApplied = false;
            // Declared at method scope because it is set inside the try block but read after
            // SaveSettings, outside it, when deciding whether to push the hidden voicemail
            // profile.
            bool profileChanged_VM = false;

            // The recording page can only be edited when a recorder is present.
            recPrefs.Enabled = recorderPresent;

            // Cleared on every call, before the dialog opens, so a set flag afterwards can only
            // come from this session.
            toolPrefs.HasChanged = false;

            // These steps run on every call, before ShowDialog, so each page is reinitialized from
            // the client's current groups and devices. The trunk and custom-window pages may be
            // absent, so they are checked for null.
            m_allBlfs = BlfGroups;
            FetchDevices();
            blfPrefs.Initialize();
            if (trunkPrefs != null)
            {
                trunkPrefs.Initialize();
            }
            if (fwPrefs != null)
            {
                fwPrefs.Initialize();
            }
            // Seeds the screen-pop page from the stored setting. After OK, the page value is
            // compared back against the stored one to decide whether the open API must be rebuilt.
            popPrefs.EnableEnhanced = currentSettings.ScreenPopSettings.EnableEnhanced;
            m_prefs.SelectedPref = SelectedPref;

            // With remote call control the dialing page is read-only. For the same reason, the
            // dial plan is not applied later when m_remoteCC is set.
            if (m_remoteCC && dialPrefs != null)
            {
                dialPrefs.Enabled = false;
            }

            // Any result other than OK, such as Cancel or closing the window, skips all of the
            // apply steps and SaveSettings, and the method returns false.
            DialogResult result = m_prefs.ShowDialog(mainForm);

            if (result == DialogResult.OK)
            {
                try
                {
                    // Set before any page is read, so the caller is told the preferences were
                    // applied even if an exception below cuts the apply short.
                    prefsApplied = true;

                    m_edge = genPrefs.Edge;
                    this.EMailEnabled = genPrefs.EMailEnabled;

                    // An empty greeting path clears the greeting file rather than keeping the old
                    // one.
                    if (greetPrefs.GreetingFile.Length > 0)
                    {
                        greeting = new FileInfo(greetPrefs.GreetingFile);
                    }
                    else
                    {
                        greeting = null;
                    }

                    // greetingEnabled changes only when the page enables the greeting and playback
                    // hardware exists. In every other case it keeps its previous value; it is
                    // never cleared here.
                    if (greetPrefs.GreetingEnabled && playbackPresent)
                    {
                        greetingEnabled = greetPrefs.GreetingPresent;
                    }

                    // The new greeting device is always stored in settings, but it reaches m_Audio
                    // only in CTI mode and when m_Audio exists.
                    if (greetPrefs.PlaybackDevice != currentSettings.GreetSettings.PlaybackDevice)
                    {
                        currentSettings.GreetSettings.PlaybackDevice = greetPrefs.PlaybackDevice;

                        if (m_Audio != null && m_ctiMode)
                        {
                            m_Audio.PlaybackDevice = greetPrefs.PlaybackDevice;
                        }
                    }

                    // A change to either the device or UseAda triggers this block. In CTI mode
                    // with UseAda on, the wave player is dropped; otherwise a new one is built for
                    // the stored device and its id and name are logged.
                    if (playPrefs.PlaybackDevice != currentSettings.RecordSettings.PlaybackDevice || playPrefs.UseAda != currentSettings.RecordSettings.UseAda)
                    {
                        currentSettings.RecordSettings.UseAda = playPrefs.UseAda;
                        currentSettings.RecordSettings.PlaybackDevice = playPrefs.PlaybackDevice;

                        if (m_ctiMode && currentSettings.RecordSettings.UseAda)
                        {
                            m_Playback = null;
                        }
                        else
                        {
                            CreateWavePlayer(currentSettings.RecordSettings.PlaybackDevice);
                            LogUtil.Log("ShowPreferences:  Use playback device {0}:{1}", m_Playback.DeviceID, WavePlayer.GetDeviceName(m_Playback.DeviceID));
                        }
                    }

                    m_popup = genPrefs.Popup;
                    m_autoHide = genPrefs.AutoHide;
                    m_makeTop = genPrefs.MakeTop;
                    m_confirmExit = genPrefs.ConfirmExit;
                    m_enableQMsg = genPrefs.EnableQuickMessage;
                    m_chimeOnMsg = genPrefs.ChimeOnMessage;
                    m_ringing = genPrefs.SpeakerRing;

                    // Recording options are copied from the page on every OK. Below, they are
                    // pushed to whichever recorder object exists.
                    recordAll = recPrefs.RecordAll;
                    this.BeepRecord = recPrefs.Beep;
                    recordCompression = recPrefs.RecordCompression;

                    // A recording device change is applied only in CTI mode; outside it, the new
                    // device is not even stored. WaveRecorder receives the page value minus one,
                    // so a page value of 2 builds WaveRecorder(1), while m_Audio receives the
                    // value unchanged.
                    if (recPrefs.RecordingDevice != currentSettings.RecordSettings.RecordingDevice && m_ctiMode)
                    {
                        currentSettings.RecordSettings.RecordingDevice = recPrefs.RecordingDevice;

                        if (m_Audio == null)
                        {
                            m_Recorder = new WaveRecorder(recPrefs.RecordingDevice - 1);
                        }
                        else
                        {
                            m_Audio.RecordingDevice = recPrefs.RecordingDevice;
                        }
                    }

                    // m_Recorder takes precedence; m_Audio gets the compression only when no
                    // m_Recorder exists.
                    if (m_Recorder != null)
                    {
                        m_Recorder.CompressionMode = recordCompression;
                    }
                    else if (m_Audio != null)
                    {
                        m_Audio.CurrentCompression = recordCompression;
                        // The confirmation settings are copied out, changed and then assigned
                        // back, so that the new PlayTone value goes through the m_Audio setter.
                        LiveRecordConfig liveRec = m_Audio.LiveRecordConfirmation;
                        liveRec.PlayTone = BeepRecord;
                        m_Audio.LiveRecordConfirmation = liveRec;
                    }

                    // Shortcut and dialing behaviour flags are copied straight from the shortcuts
                    // page.
                    m_oneTouch = shortPrefs.OneTouchTransfer;
                    m_DCAction = shortPrefs.DoubleClickAction;
                    currentSettings.ChatEnterSend = shortPrefs.SendOnEnter;
                    this.EnableHighlightedDial = shortPrefs.EnableHighlightedDial;
                    this.m_EnableAutomaticDial = shortPrefs.EnableAutomaticDial;
                    this.m_HighlightedDialHotkey = shortPrefs.HighlightedDialHotkey;

                    // The BLF sort follows the label mode unless it is Manual, which is never
                    // overwritten. ExtOnly gives Extension. LabelOnly gives FirstName or LastName
                    // depending on the name order. Any other mode keeps an existing Extension sort
                    // and otherwise picks FirstName or LastName the same way.
                    switch (blfPrefs.DisplayMode)
                    {
                        case BlfLabelModes.ExtOnly:
                            if (BlfSort != BlfSortModes.Manual)
                            {
                                BlfSort = BlfSortModes.Extension;
                            }
                            break;

                        case BlfLabelModes.LabelOnly:
                            if (BlfSort != BlfSortModes.Manual)
                            {
                                if (blfPrefs.FirstLast == NameDisplayModes.FirstLast)
                                {
                                    BlfSort = BlfSortModes.FirstName;
                                }
                                else
                                {
                                    BlfSort = BlfSortModes.LastName;
                                }
                            }
                            break;

                        default:
                            if (BlfSort != BlfSortModes.Extension && BlfSort != BlfSortModes.Manual)
                            {
                                if (blfPrefs.FirstLast == NameDisplayModes.FirstLast)
                                {
                                    BlfSort = BlfSortModes.FirstName;
                                }
                                else
                                {
                                    BlfSort = BlfSortModes.LastName;
                                }
                            }
                            break;
                    }

                    m_blfDisplay = blfPrefs.DisplayMode;

                    // Every value other than FirstLast, including one not listed, ends up as
                    // LastFirst.
                    if (blfPrefs.FirstLast == NameDisplayModes.FirstLast)
                    {
                        m_blfName = NameDisplayModes.FirstLast;
                    }
                    else if (blfPrefs.FirstLast == NameDisplayModes.LastFirst)
                    {
                        m_blfName = NameDisplayModes.LastFirst;
                    }
                    else
                    {
                        m_blfName = NameDisplayModes.LastFirst;
                    }

                    // This only runs when the name order actually changed. It updates
                    // FullName.DisplayMode, reloads the directory views that exist, and recomputes
                    // the conference user name.
                    if (m_blfName != FullName.DisplayMode)
                    {
                        FullName.DisplayMode = m_blfName;
                        if (m_dirForm != null)
                        {
                            m_dirForm.Reload();
                        }
                        if (mainForm is CtiConsole.frmConsole)
                            ((CtiConsole.frmConsole)mainForm).ReloadDirectory();

                        // The conference display name is set only when the device implements
                        // IDataConference and m_canDC is true.
                        if (m_device is IDataConference)
                        {
                            IDataConference idc = m_device as IDataConference;
                            if (m_canDC)
                            {
                                // Setup DC window display name from preferences
                                string displayName = m_devDesc.Number; // Start with extension

                                // Then replace with First/Last/LastFirst name if available
                                ContactItem contact = FindContactByPhone(m_devDesc.Number);
                                // Falls back to the extension number when no contact matches or
                                // its name is empty; for example, extension 201 whose contact has
                                // an empty name shows as "201".
                                if (contact != null)
                                {
                                    string contactName = contact.Name.ToString();
                                    if (!string.IsNullOrEmpty(contactName))
                                    {
                                        displayName = contactName;
                                    }
                                }
                                idc.MyConferenceUserName = displayName;
                            }
                        }
                    }

                    currentSettings.BlfSettings.UsePbxNames = blfPrefs.UsePbxNames;
                    // The list is cleared first and then refilled, so groups removed on the page
                    // also disappear from m_groups.
                    m_groups.Clear();

                    foreach (BlfGroup bg in blfPrefs.CurrentGroups)
                    {
                        m_groups.Add(bg);
                    }

                    this.BlfGroups = blfPrefs.AllGroups;
                    currentSettings.BlfSettings.ShowCurrentCall = blfPrefs.ShowCallerID;
                    currentSettings.BlfSettings.ShowCallDirection = blfPrefs.ShowCallDirection;
                    currentSettings.BlfSettings.BlfView = blfPrefs.BlfView;
                    // Large buttons are on for every BLF view except ExtOnly. The same value is
                    // kept both in settings and in m_LargeButtons.
                    currentSettings.BlfSettings.LargeButtons = (blfPrefs.BlfView == ElLabelEx.DisplayFormats.ExtOnly ? false : true);
                    currentSettings.BlfSettings.AnimatePresence = blfPrefs.AnimatePresence;

                    m_BlfView = blfPrefs.BlfView;
                    m_LargeButtons = (blfPrefs.BlfView == ElLabelEx.DisplayFormats.ExtOnly ? false : true);
                    m_AnimatePresence = blfPrefs.AnimatePresence;

                    m_usePbxNames = blfPrefs.UsePbxNames;

                    // Auto-remove flags and delays for messages and responses are copied only when
                    // the active-call page exists.
                    if (actCallPrefs != null)
                    {
                        m_autoMsgRemove = actCallPrefs.MessageAutoRemove;
                        m_autoRespRemove = actCallPrefs.ResponseAutoRemove;
                        m_msgRemoveTime = actCallPrefs.MessageRemoveTime;
                        m_respRemoveTime = actCallPrefs.ResponseRemoveTime;
                    }

                    if (popPrefs != null)
                    {
                        // The previous manager name is kept so the change check below can compare
                        // it with the new one.
                        string oldContactMgr = m_contactMgr;

                        m_contactMgr = popPrefs.ContactManager;
                        m_contactShow = popPrefs.PopAllCalls;
                        m_contactShowExternal = popPrefs.PopExternalOnly;
                        m_popRinging = popPrefs.PopRinging;
                        m_popAnswer = popPrefs.PopAnswer;
                        m_contactFolder = popPrefs.ContactFolder;
                        // These two values come from static mapper properties, not from the page.
                        m_gmCache = GoldmineMapper.UseCache;
                        m_gmRefresh = GoldmineMapper.RefreshInterval;
                        currentSettings.ScreenPopSettings.EnableApi = popPrefs.EnableApi;
                        // The port is read from the CRMMapper static, which holds the value the
                        // screen-pop page left there.
                        currentSettings.ScreenPopSettings.TcpPort = CRMMapper.LocalPort;

                        bool modeChange = false;

                        // A null manager shuts down and drops m_crm at once. A different name,
                        // including a first choice when the old one was null, requests a restart.
                        // The same OUTLOOK_TAG manager with a folder only switches the folder on
                        // the live connector.
                        if (m_contactMgr == null)
                        {
                            if (m_crm != null)
                            {
                                m_crm.Shutdown();
                            }
                            m_crm = null;
                        }
                        else if (!m_contactMgr.Equals(oldContactMgr))
                        {
                            modeChange = true;
                        }
                        else if (oldContactMgr.Equals(OUTLOOK_TAG) && m_crm != null && m_contactFolder != null && m_contactFolder.Length > 0)
                        {
                            ((OutlookMapper)m_crm).SetFolder(m_contactFolder);
                        }

                        // Enabling the API when no API connector exists requests a restart.
                        // Disabling it shuts down an existing connector right away.
                        if (popPrefs.EnableApi)
                        {
                            if (m_openApi == null)
                            {
                                modeChange = true;
                            }
                        }
                        else if (m_openApi != null)
                        {
                            m_openApi.Shutdown();
                            m_openApi = null;
                        }

                        // A port or enhanced-mode change stores the new values and clears
                        // PortChanged, so the next session starts clean. modeChange is then
                        // assigned from EnableApi, replacing any earlier value. Without such a
                        // change, a running API connector is only asked to resync.
                        if (popPrefs.PortChanged || currentSettings.ScreenPopSettings.EnableEnhanced != popPrefs.EnableEnhanced)
                        {
                            currentSettings.ScreenPopSettings.EnableEnhanced = popPrefs.EnableEnhanced;
                            currentSettings.ScreenPopSettings.TcpPort = CRMMapper.LocalPort;
                            popPrefs.PortChanged = false;
                            modeChange = popPrefs.EnableApi;
                        }
                        else if (m_openApi != null)
                        {
                            m_openApi.SyncSettings();
                        }

                        // A restart stops both connectors on this thread first. It then queues
                        // InitScreenPops with state 1000, which InitScreenPops reads as a delay in
                        // milliseconds before rebuilding.
                        if (modeChange)
                        {
                            if (m_crm != null)
                            {
                                m_crm.Shutdown();
                                m_crm = null;
                            }
                            if (m_openApi != null)
                            {
                                m_openApi.Shutdown();
                                m_openApi = null;
                            }
                            ThreadPool.QueueUserWorkItem(new WaitCallback(InitScreenPops), 1000);
                        }
                    }

                    // The dial plan, dialing rules and emergency number apply only to the local
                    // manager and only without remote call control.
                    if (dialPrefs != null && !m_remoteCC)
                    {
                        LogUtil.Log("ShowPreferences:  Set local dialplan length to {0}", dialPrefs.DialPlanLength);
                        m_localMgr.DialPlanLength = dialPrefs.DialPlanLength;
                        m_localMgr.DialingRules = dialPrefs.ExceptionNumbers;
                        m_localMgr.EmergencyNumber = dialPrefs.EmergencyNumber;
                    }

                    // The telephony page applies only to PBX types ordered below SipLineProxy in
                    // the enum. One-digit paging gives 9 internal zones; otherwise 64.
                    if (telePrefs != null && m_currentPbx < ElriNia.PbxType.SipLineProxy)
                    {
                        m_localMgr.AllFeatureCodes = telePrefs.AllFeatureCodes;
                        if (telePrefs.OneDigitPage)
                            m_localMgr.InternalPagingZones = 9;
                        else
                            m_localMgr.InternalPagingZones = 64;

                        currentSettings.UseHeadset = telePrefs.UseHeadset;
                        m_localMgr.CurrentSettings.UseBlindTransfer = telePrefs.UseBlindTransfer;
                        m_localMgr.CurrentSettings.ShowAllInbound = telePrefs.ShowAllInbound;

                        // The zone count is mirrored to the shared manager only for an attendant
                        // working with remote call control.
                        if (m_manager != null && IsAttendant && m_remoteCC)
                        {
                            m_manager.InternalPagingZones = m_localMgr.InternalPagingZones;
                        }

                        // Any exception from the device setters is swallowed, so a device that
                        // rejects them does not stop the remaining pages from being applied.
                        if (m_device != null)
                        {
                            try
                            {
                                m_device.UseBlindTransfer = telePrefs.UseBlindTransfer;
                                m_device.ShowAllInbound = telePrefs.ShowAllInbound;
                            }
                            catch { }
                        }

                        // The park monitoring, valet button and monitored orbit choices are stored
                        // in settings only.
                        currentSettings.EnhancedParkSettings.DisplayParkMonitoring = telePrefs.DisplayParkMonitoring;
                        currentSettings.EnhancedParkSettings.DisplayValetButton = telePrefs.DisplayValet;
                        currentSettings.EnhancedParkSettings.MonitoredOrbits = telePrefs.MonitoredOrbits;
                    }

                    // HiddenChanged is kept for after SaveSettings, where it decides whether the
                    // hidden profile is sent to the server.
                    if (vmPrefs != null)
                    {
                        profileChanged_VM = vmPrefs.HiddenChanged;
                        m_localMgr.VoiceMailEnabled = vmPrefs.VoiceMailEnabled;
                        m_localMgr.VoiceMailPilot = vmPrefs.VoiceMailPilot;
                        vmailEnabled = vmPrefs.VoiceMailEnabled;

                        if (myPresenceClient != null)
                        {
                            // The presence client gets the pilot only after m_localMgr holds the
                            // new value.
                            myPresenceClient.VoiceMail = m_localMgr.VoiceMailPilot;
                        }

                        // As with paging zones, the voicemail values are mirrored to the shared
                        // manager only for an attendant with remote call control.
                        if (m_manager != null && IsAttendant && m_remoteCC)
                        {
                            m_manager.VoiceMailEnabled = m_localMgr.VoiceMailEnabled;
                            m_manager.VoiceMailPilot = m_localMgr.VoiceMailPilot;
                        }

                        // Access, password and address details are copied only when one of the two
                        // enhanced voicemail kinds is active.
                        if (EnhancedVM || BelnetiaVM)
                        {
                            currentSettings.EnhancedVMSettings.EnableAccess = vmPrefs.VoicemailAccess;
                            currentSettings.EnhancedVMSettings.PasswordRequired = vmPrefs.VoicemailPasswordRequired;
                            currentSettings.EnhancedVMSettings.Password = vmPrefs.VoicemailPassword;
                            currentSettings.BelnetiaVmSettings.BelnetiaAddress = vmPrefs.BelnetiaAddress;
                            currentSettings.BelnetiaVmSettings.BelnetiaID = vmPrefs.BelnetiaID;
                            currentSettings.BelnetiaVmSettings.BelnetiaPort = vmPrefs.BelnetiaPort;

                            if (_VmHandler != null)
                            {
                                // The BELNETIA handler is keyed by BelnetiaID, while the other enhanced
                                // voicemail is keyed by the extension number as its mailbox.
                                if (BelnetiaVM)
                                {
                                    _VmHandler.BelnetiaID = vmPrefs.BelnetiaID;
                                }
                                else
                                {
                                    _VmHandler.Mailbox = m_devDesc.Number;
                                }
                                // Password and access apply to both handler kinds; only the key
                                // differs.
                                _VmHandler.Password = vmPrefs.VoicemailPassword;
                                _VmHandler.Enabled = vmPrefs.VoicemailAccess;
                            }

                            if (myPresenceClient != null)
                            {
                                myPresenceClient.EnableGreetings = vmPrefs.VoicemailAccess;
                            }
                        }
                    }

                    // Alert options are copied one by one onto NotifySettings.
                    if (notPrefs != null)
                    {
                        // Alerts
                        currentSettings.NotifySettings.AlertMissing = notPrefs.AlertMissed;
                        currentSettings.NotifySettings.AlertVoiceMail = notPrefs.AlertVoiceMail;
                        currentSettings.NotifySettings.AutoFade = notPrefs.AutoFade;
                        currentSettings.NotifySettings.AutoShow = notPrefs.AutoShow;
                        currentSettings.NotifySettings.IgnoreMissedVirtuals = notPrefs.IgnoreMissedVirtuals;
                    }

                    // Trunk edits also mark the BLF page as updated. They reach the shared manager
                    // only when the current user may edit the directory.
                    if (trunkPrefs != null && trunkPrefs.UpdatesMade)
                    {
                        blfPrefs.UpdatesMade = true;
                        m_localMgr.UpdateBlfInfo(trunkPrefs.DeviceList);
                        if (m_manager != null && CurrentUser.CanEditDirectory)
                        {
                            m_manager.UpdateBlfInfo(trunkPrefs.DeviceList);
                        }
                    }

                    // Quick message templates and response lists replace the current data objects
                    // wholesale.
                    if (qmsgPrefs != null)
                    {
                        m_qmData.MessageTemplates = qmsgPrefs.QuickMsgList;
                        m_qmData.ResponseList = qmsgPrefs.ResponseList;
                    }

                    if (pmsgPrefs != null)
                    {
                        m_pmData = pmsgPrefs.Templates;
                    }

                    // The video values come from m_vidSettings, not from the page object.
                    // LastVideoError is reset first, so the value read afterwards reflects only
                    // the setters called here.
                    if (vidPrefs != null && m_device is IVideoDevice)
                    {
                        IVideoDevice isav = (IVideoDevice)m_device;
                        isav.LastVideoError = 0;
                        // The frame settings are copied out and assigned back only when the frame
                        // rate or bit rate changed, so TransmitSettings is written at most once.
                        VideoFrameSettings vfs = isav.TransmitSettings;
                        bool needUpdate = false;

                        if (vfs.FrameRate != m_vidSettings.FrameRate)
                        {
                            LogUtil.Log("Update Video Preferences FrameRate from {0} to {1}", vfs.FrameRate, m_vidSettings.FrameRate);
                            vfs.FrameRate = m_vidSettings.FrameRate;
                            needUpdate = true;
                        }

                        if (vfs.BitRate != m_vidSettings.BitRate)
                        {
                            LogUtil.Log("Update Video Preferences BitRate from {0} to {1}", vfs.BitRate, m_vidSettings.BitRate);
                            needUpdate = true;
                            vfs.BitRate = m_vidSettings.BitRate;
                        }

                        if (needUpdate)
                        {
                            isav.TransmitSettings = vfs;
                        }

                        if (isav.VideoCaptureDevice != m_vidSettings.CaptureDevice)
                        {
                            LogUtil.Log("Update Video Capture Device from {0} to {1}", isav.VideoCaptureDevice, m_vidSettings.CaptureDevice);
                            isav.VideoCaptureDevice = m_vidSettings.CaptureDevice;
                        }

                        if (isav.MirrorSelf != m_vidSettings.MirrorSelf)
                        {
                            LogUtil.Log("Update Video Mirror from {0} to {1}", isav.MirrorSelf, m_vidSettings.MirrorSelf);
                            isav.MirrorSelf = m_vidSettings.MirrorSelf;
                        }

                        int vidError = isav.LastVideoError;

                        // The error box appears only when a capture device is named; an error with
                        // no capture device is ignored.
                        if (vidError != 0 && !string.IsNullOrEmpty(m_vidSettings.CaptureDevice))
                        {
                            MessageBox.Show(mainForm, Strings.GetString("VideoSettingsError"), Strings.GetString("Video Settings"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }

                    // The image size is stored, passed to the presence client if one exists, and
                    // logged through the ToolPrefs.ImageSizes table.
                    if (toolPrefs != null)
                    {
                        m_imgSize = toolPrefs.ImageSize;
                        if (myPresenceClient != null)
                        {
                            myPresenceClient.IconSize = m_imgSize;
                        }
                        LogUtil.Log("ShowPreferences:  ImageSize = {0}", ToolPrefs.ImageSizes[m_imgSize]);
                    }

                    // For PBX types from SipLineProxy upward, only DssModule is compared, and it
                    // is taken from CurSettings.ExpansionModule rather than from the page. Other
                    // types take both modules from the page.
                    if (phPrefs != null)
                    {
                        bool bUpdate = false;
                        if (CurrentPbx >= ElriNia.PbxType.SipLineProxy)
                        {
                            if (m_cygSettings.DssModule != CurSettings.ExpansionModule)
                            {
                                m_cygSettings.DssModule = CurSettings.ExpansionModule;
                                bUpdate = true;
                            }
                        }
                        else
                        {
                            if (m_cygSettings.OptionModule != phPrefs.OptionModule16)
                            {
                                m_cygSettings.OptionModule = phPrefs.OptionModule16;
                                bUpdate = true;
                            }

                            if (m_cygSettings.DssModule != phPrefs.DssModule)
                            {
                                m_cygSettings.DssModule = phPrefs.DssModule;
                                bUpdate = true;
                            }
                        }

                        // ClientSettings is reassigned on every OK, whether or not a module
                        // changed.
                        CtiManager.ClientSettings = m_cygSettings;

                        if (bUpdate)
                        {
                            // On a change, the settings are written to Settings.xml in m_appPath,
                            // m_Dterm is shut down, and the BLF page is marked as updated.
                            m_cygSettings.Save(Path.Combine(m_appPath, "Settings.xml"));
                            if (m_Dterm != null)
                            {
                                m_Dterm.Shutdown();
                                m_Dterm = null;
                            }
                            blfPrefs.UpdatesMade = true;

                            // Add-ons are reinstalled only on a CygnusDevice. The wait cursor is
                            // reset after the catch, so it is restored even when the reinstall
                            // fails.
                            if (m_device is CygnusDevice)
                            {
                                try
                                {
                                    if (mainForm != null)
                                    {
                                        mainForm.Cursor = Cursors.WaitCursor;
                                    }

                                    ((CygnusDevice)m_device).InstallAddOns(m_cygSettings.OptionModule, m_cygSettings.DssModule);

                                    // Without a shared manager the device list is resynced
                                    // locally. When DssModule is on, it first waits 2000 ms.
                                    if (m_manager == null)
                                    {
                                        if (m_cygSettings.DssModule)
                                        {
                                            Thread.Sleep(2000);
                                        }

                                        m_localMgr.SynchronizeDevices();
                                        m_devList = m_localMgr.ListDevices();
                                    }

                                }
                                catch (Exception ex)
                                {
                                    Log("ShowPreference Reopen Error: " + ex.Message);
                                }

                                if (mainForm != null)
                                {
                                    mainForm.Cursor = Cursors.Default;
                                }
                            }
                        }
                        else
                        {
                            // Even if the OptionModule or DSS settings did not change, we still need to update if we used a special audio device
                            if (!string.IsNullOrEmpty(m_cygSettings.SpecialAudioName) && m_device is CygnusDevice)
                            {
                                ((CygnusDevice)m_device).SetSpecialAudioConfig();
                            }
                        }
                    }

                    // The custom window settings are replaced, and UpdateCustomWindow is raised
                    // only if it has subscribers.
                    if (fwPrefs != null)
                    {
                        currentSettings.CustomWindowSettings = fwPrefs.Settings;

                        if (UpdateCustomWindow != null)
                        {
                            UpdateCustomWindow();
                        }
                    }

                    // The chat client, when present, receives the same settings object that was
                    // just stored.
                    if (imPrefs != null)
                    {
                        currentSettings.InstantMsgSettings = imPrefs.Settings;

                        if (m_chatClient != null)
                        {
                            m_chatClient.UpdateSettings(currentSettings.InstantMsgSettings);
                        }
                    }

                    // The AgentId and AIC values are stored without affecting the restart decision
                    // below.
                    if (acdPrefs != null)
                    {
                        if (currentSettings.AcdSettings.AgentId != acdPrefs.AgentId)
                        {
                            currentSettings.AcdSettings.AgentId = acdPrefs.AgentId;
                        }
                        currentSettings.AcdSettings.Aic = acdPrefs.AIC;
                        currentSettings.AcdSettings.AicEnabled = acdPrefs.AicEnabled;

                        // The old values are compared before they are overwritten. A change to the
                        // enabled flag, server IP or server port (both compared
                        // case-insensitively) or the alert enable flag forces a reconnect.
                        bool needRestart = false;
                        bool needAlertUpdate = false;

                        if (currentSettings.AcdSettings.IsEnabled != acdPrefs.AcdEnabled)
                        {
                            needRestart = true;
                        }

                        if (string.Compare(currentSettings.AcdSettings.ServerIp, acdPrefs.ServerIP, true) != 0)
                        {
                            needRestart = true;
                        }

                        if (string.Compare(currentSettings.AcdSettings.ServerPort, acdPrefs.ServerPort, true) != 0)
                        {
                            needRestart = true;
                        }
                        currentSettings.AcdSettings.IsEnabled = acdPrefs.AcdEnabled;
                        currentSettings.AcdSettings.IdRequired = acdPrefs.IdRequired;
                        currentSettings.AcdSettings.ServerIp = acdPrefs.ServerIP;
                        currentSettings.AcdSettings.ServerPort = acdPrefs.ServerPort;
                        if (currentSettings.AlertSettings.EnableAlerts != acdPrefs.EnableAlerts)
                        {
                            needRestart = true;
                        }
                        currentSettings.AlertSettings.EnableAlerts = acdPrefs.EnableAlerts;

                        currentSettings.AlertSettings.AlertAudible = acdPrefs.AlertAudible;
                        currentSettings.AlertSettings.AlertPopup = acdPrefs.AlertPopup;
                        currentSettings.AlertSettings.ActiveQueues = acdPrefs.ActiveQueues;

                        // Any existing connection is stopped and then restarted with the same
                        // object rather than rebuilt. A new one is created only when none exists.
                        // Starting requires both the setting and the Acd license bit.
                        if (needRestart)
                        {
                            // stop the connection first
                            if (m_acdConn != null)
                            {
                                m_acdConn.Stop();
                            }

                            if (currentSettings.AcdSettings.IsEnabled && (m_license & ElriNia.LicenseMode.Acd) != 0)
                            {
                                if (m_acdConn == null)
                                {
                                    m_acdConn = new AcdConnection(this, currentSettings.AcdSettings);
                                }
                                m_acdConn.Start();
                                needAlertUpdate = acdPrefs.EnableAlerts;
                            }
                            else if (!acdPrefs.EnableAlerts)
                            {
                                if (callWindow != null && !callWindow.IsDisposed)
                                {
                                    if (callWindow.FormBorderStyle == FormBorderStyle.None)
                                    {
                                        HandleAbandonCallsPin(false);
                                    }
                                    callWindow.Close();
                                }
                            }
                        }

                        // SetupAlerts runs only after a connection started with alerts on.
                        // Otherwise, a queue change alone raises AlertConfigChanged through
                        // OnAcdAlertsEvent with a null sender.
                        if (needAlertUpdate)
                        {
                            Log("ShowPreferences SetupAlerts()");
                            SetupAlerts();
                        }
                        else if (acdPrefs.EnableAlerts && acdPrefs.ActiveQueuesChanged)
                        {
                            // if ActiveQueues changed, fire a redraw event for the alerts
                            AlertEventArgs alArgs = new AlertEventArgs();
                            alArgs.EventType = AlertTypes.AlertConfigChanged;
                            this.OnAcdAlertsEvent(null, alArgs);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // An exception skips every page after the one that threw. Only the message is
                    // logged, and the settings are still saved below.
                    Log("ShowPreferences Error: " + exc.Message);
                }

                // Runs after every OK, including one whose apply step threw, so values copied
                // before the failure are kept.
                SaveSettings();

                // The hidden voicemail profile is pushed to the server only when the voicemail
                // page reports a change and Shared Services are in use (m_manager is set). A
                // non-empty result string means the save failed; it is only logged.
                if (profileChanged_VM && m_manager != null)
                {
                    // profile change is OK to push from root.
                    HiddenProfile hp = new HiddenProfile();
                    hp.EnableAccess = currentSettings.EnhancedVMSettings.EnableAccess;
                    hp.PasswordRequired = currentSettings.EnhancedVMSettings.PasswordRequired;
                    hp.Password = currentSettings.EnhancedVMSettings.Password;
                    hp.BelnetiaAddress = currentSettings.BelnetiaVmSettings.BelnetiaAddress;
                    hp.BelnetiaID = currentSettings.BelnetiaVmSettings.BelnetiaID;
                    hp.BelnetiaPort = currentSettings.BelnetiaVmSettings.BelnetiaPort;

                    // The profile is keyed by the current extension and saved under the current
                    // user's UniqueID.
                    hp.Extension = CurrentExtension;

                    string saveResult = ((ElriNia.IProfilesManager)m_manager).SaveHiddenProfile(hp, CurrentUser.UniqueID);
                    if (saveResult != string.Empty)
                    {
                        LogUtil.Log("ShowPreferences: SaveHiddenProfile failed for {0}: {1}", CurrentUser.UniqueID, saveResult);
                    }
                }
            }

            return prefsApplied;
        }

		/// <summary>
		/// Rebuilds m_devList, either locally after refreshing the CygnusDevice buttons when there
		/// is no shared manager, or from m_manager. It then adds a directory entry holding only the
		/// number for each device missing from m_extensions.
		/// </summary>
		public void RefreshDevices()
		{
			try
			{
				if (m_manager == null)
				{
					CygnusDevice cd = m_device as CygnusDevice;
					cd.FetchButtonInfo();
					m_localMgr.SynchronizeDevices();
					m_devList = m_localMgr.ListDevices();
                }
                else
                {
                    m_manager.SynchronizeDevices();
                    m_devList = m_manager.ListDevices();
				}

				// Virtual extensions are skipped. Entries already found by phone number are left
				// as they are, so calling this again adds no duplicates for known numbers.
				foreach (DeviceDescriptor dd in m_devList)
				{
                    if (dd.DeviceType != DeviceTypes.VirtualExtension)
                    {
						ContactItem ci = m_extensions.FindByPhone(dd.Number);
                        if (ci == null)
						{
							ci = new ContactItem();
							ci.Number = dd.Number;
							LogUtil.Log("RefreshDevices:  Add Directory Entry for {0}", dd.Number);
							m_companyDir.AddEntry(ci);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("CtiClient.RefreshDevices Error: " + ex.Message);
			}
        }

        /// <summary>
        /// Runs on a thread-pool thread when queued from ShowPreferences. An int state is a delay
        /// in milliseconds (1000 from ShowPreferences); any other state means no delay.
        /// </summary>
        internal void InitScreenPops(object state)
        {
            try
            {
                if (state is int)
                {
                    int delay = (int)state;
                    Thread.Sleep(delay);
                }

                string errMsg = string.Empty;
                string title = string.Empty;

                // The contact manager is skipped when the name is empty or equals "None" in any
                // letter case.
                if (!string.IsNullOrEmpty(m_contactMgr) && string.Compare(m_contactMgr, "None", true) != 0)
                {
                    Log("Initializing Contact Manager " + m_contactMgr);
                    // The factory's Tsp is set before the connector is created.
                    CrmFactory.Tsp = m_tspStub;
                    m_crm = CrmFactory.CreateConnector(this, currentSettings.ScreenPopSettings);

                    // A null connector builds an error message. An unavailable connector is
                    // dropped without any message, because errMsg stays empty.
                    if (m_crm == null)
                    {
                        errMsg = GetString("CtiClient_MsgBox11");
                        title = GetString("ACT_Failure");
                    }
                    else if (!m_crm.Available)
                    {
                        m_crm = null;
                    }
                    else if (m_localMgr != null && m_crm is OutlookMapper)
                    {
                        ((OutlookMapper)m_crm).CountryCode = m_localMgr.CountryCode;
                    }

                    if (m_crm != null)
                    {
                        // A failed Initialize drops the connector, so the check below shows the
                        // error text built here.
                        if (!m_crm.Initialize())
                        {
                            // The message is formatted with the localized manager name and the
                            // main form's title.
                            errMsg = string.Format(GetString("CtiClient_MsgBox12"), GetString(m_contactMgr), mainForm.Text);
                            title = mainForm.Text;
                            m_crm = null;
                        }
                        else
                        {
                            // A working connector shares m_callEntries and, for OutlookMapper, is
                            // pointed at the stored folder.
                            m_crm.CallEntries = m_callEntries;

                            if (m_crm is OutlookMapper && m_contactFolder != null && m_contactFolder.Length > 0)
                            {
                                ((OutlookMapper)m_crm).SetFolder(m_contactFolder);
                            }
                        }
                        Log("Contact Manager Initialization Complete");
                    }

                    if (m_crm == null && !string.IsNullOrEmpty(errMsg))
                    {
                        ShowError(errMsg, title);
                    }
                }

                // The open API connector is created from the stored settings, whether or not a
                // contact manager was set up above.
                if (currentSettings.ScreenPopSettings.EnableApi)
                {
                    Log("Create CrmMapper for Open API");
                    m_openApi = CrmFactory.CreateOpenApi(this, currentSettings.ScreenPopSettings.EnableEnhanced, currentSettings.ScreenPopSettings.TcpPort) as CRMMapper;
                    m_openApi.Initialize();
                    m_openApi.CallEntries = m_callEntries;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("InitScreenPops Error: {0}", ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

        #endregion
    }
}
