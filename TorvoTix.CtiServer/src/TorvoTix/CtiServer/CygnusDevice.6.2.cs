/*
 * Part of CygnusDevice: brings up the device's data-conference, video, collaboration and recording
 * components, manages its licenses, exposes its events and reopens its session. The Init methods
 * are guarded by the m_dcOK, m_videoOK, m_collabOK and m_recordOK flags, so repeated calls mostly
 * skip work already done, and each returns its flag. Several steps start an asynchronous request,
 * raise replyPending or licPending, then poll with short sleeps until the flag drops or a loop
 * count runs out. The license methods build on CheckLicenses, which resets m_acquiredLicense and
 * licPending before refreshing them, and AcquireLicenses relies on that reset to detect a missed
 * notification.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;

using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, ElriNia.SelteLioDevice, ElriNia.DeviceEventHandler, ElriNia.BlfHandler, ElriNia.IVideoDevice, ElriNia.ICollaboration, ElriNia.IAudioDevice, ElriNia.IDataConference, ElriNia.IVoiceMail
    {
        #region Remoting event list and handlers
        /// <summary>
        /// Each of these four internal events forwards straight to its backing member (k, l, m, n)
        /// without a lock; the public FeatureChanged, StateChanged, MsgWaitingChanged and
        /// AgentStateChanged events add to them under _EventLock, so a public subscription passes
        /// through here in two steps.
        /// </summary>
        internal event ElriNia.FeatureChangeEvent _FeatureChanged
        {
            add { k += value; }
            remove { k -= value; }
        }
        internal event ElriNia.DeviceStateChangeEvent _StateChanged
        {
            add { l += value; }
            remove { l -= value; }
        }
        internal event ElriNia.MessageWaitingChangeEvent _MsgWaitChanged
        {
            add { m += value; }
            remove { m -= value; }
        }
        internal event ElriNia.AcdAgentStateEvent _AgentStateChanged
        {
            add { n += value; }
            remove { n -= value; }
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Returns the current value and then increments it, wrapping once it passes 0x5000: a call
        /// that finds 0x5000 returns 0x5000 and leaves 0x5001, so the next call resets to 0x4000
        /// and returns that, giving ids from 0x4000 to 0x5000 inclusive after the first wrap.
        /// </summary>
        internal int NextRequestId
        { get { if (nextRequest > 0x5000) { nextRequest = 0x4000; } return nextRequest++; } }

        /// <summary>
        /// Initializes the data-conference component once and returns m_dcOK; when it is already
        /// true, or m_dataConf is null, nothing is initialized and the current flag is returned.
        /// </summary>
        internal bool InitDataConf()
        {
            try
            {
                if (!m_dcOK && m_dataConf != null)
                {
                    int language = 0;
                    // A case-insensitive match on ja-JP selects language 1; every other UI culture
                    // uses 0, which also turns on the lookup of localized help and string files
                    // below.
                    if (string.Compare(System.Globalization.CultureInfo.CurrentUICulture.Name, "ja-JP", true) == 0)
                    {
                        language = 1;
                    }

                    // Only a zero result counts as success, and the hex form of the result is
                    // logged for diagnosis.
                    int res = m_dataConf.Initialize(language, 0);
                    m_dcOK = res == 0;
                    Log("CygnusDevice.InitDataConf: {0}", Convert.ToString(res, 16));

                    //  If success, set files for non-Japanese help and language strings
                    if (m_dcOK && language == 0)
                    {
                        // Files next to the executing assembly are set first; a culture subfolder
                        // checked afterwards can override them, so the most specific file wins.
                        Log("CygnusDevice.InitDataConf:  Check for localized help/string files");
                        string countryCode = System.Globalization.CultureInfo.CurrentUICulture.Name;
                        Assembly daApp = Assembly.GetExecutingAssembly();
                        FileInfo dafInfo = new FileInfo(daApp.Location);
                        string daFolder = dafInfo.Directory.FullName;
                        string file = Path.Combine(daFolder, DATAHELP);
                        string file2 = Path.Combine(daFolder, DATASTRINGS);

                        if (File.Exists(file))
                        {
                            Log("Set DataMeeting help path to {0}", file);
                            m_dataConf.SetHelpPath(file);
                        }
                        if (File.Exists(file2))
                        {
                            Log("Set DataMeeting language path to {0}", file2);
                            m_dataConf.SetLanguagePath(file2);
                        }
                        // For culture fr-FR this looks in the fr-FR subfolder of the assembly
                        // folder; with an empty culture name Path.Combine returns the folder
                        // unchanged, so the same files are found and set a second time.
                        daFolder = Path.Combine(daFolder, countryCode);
                        if (Directory.Exists(daFolder))
                        {
                            file = Path.Combine(daFolder, DATAHELP);
                            file2 = Path.Combine(daFolder, DATASTRINGS);

                            if (File.Exists(file))
                            {
                                Log("Set DataMeeting help path to {0}", file);
                                m_dataConf.SetHelpPath(file);
                            }
                            if (File.Exists(file2))
                            {
                                Log("Set DataMeeting language path to {0}", file2);
                                m_dataConf.SetLanguagePath(file2);
                            }
                        }
                    }
                }
                else
                {
                    // Reached both when initialization already succeeded and when m_dataConf is
                    // null; the log shows only the flag, so a null component also logs False here.
                    Log("CygnusDevice.InitDataConf:  Skip initialize with DC OK = {0}", m_dcOK);
                }
            }
            catch(Exception X)
            {
                // An exception leaves m_dcOK at whatever it held when the throw happened, so a
                // failure inside the help or language setup still returns true once Initialize
                // itself has succeeded.
                Log("InitDataConf Error: {0}", X.Message);
            }
            return m_dcOK;
        }

        /// <summary>
        /// Initializes video once, then binds the first capture device reported by
        /// GetVideoCaptureDevices; m_videoOK is true only when initialization returned zero and at
        /// least one camera was listed.
        /// </summary>
        internal bool InitVideo()
        {
            try
            {
                if (!m_videoOK)
                {
                    // replyPending is raised before InitializeVideo so the wait loop below can see
                    // the reply clear it.
                    replyPending = 1;
                    int res = m_video.InitializeVideo(0);
                    if (res == 0)
                    {
                        //  This can be slow
                        int delay = 20;
                        // Polls for up to 20 rounds of 100 ms, about 2 seconds, then carries on
                        // even if replyPending is still set.
                        while (replyPending > 0 && delay > 0)
                        {
                            delay--;
                            Thread.Sleep(100);
                        }
                        string[] cams = GetVideoCaptureDevices();
                        if (cams != null && cams.Length > 0)
                        {
                            m_video.SetUseVideoCaptureDevice(cams[0]);
                            m_videoOK = true;
                            Log("CygnusDevice.InitVideo OK for camera {0}", cams[0]);
                        }
                        else
                        {
                            m_videoOK = false;
                            Log("CygnusDevice.InitVideo No Cameras found.");
                        }
                    }
                    else
                    {
                        m_videoOK = false;
                        Log("CygnusDevice.Open InitializeVideo Failed: {0}", Convert.ToString(res, 16));
                    }
                }
            }
            catch (Exception X)
            {
                Log("InitializeVideo Error: {0}", X.Message);
                // After an exception the video component reference is dropped, and m_videoOK keeps
                // its earlier value.
                m_video = null;
            }
            // Cleared on every exit so a timed-out or failed wait does not leave a stale pending
            // flag for the next request.
            replyPending = 0;
            return m_videoOK;
        }

        /// <summary>
        /// Initializes the collaboration component once; the value returned is whatever m_collabOK
        /// holds after waitForReply completes.
        /// </summary>
        internal bool InitRtc()
        {
            try
            {
                Log("CygnusDevice.InitRtc");
                if (!m_collabOK)
                {
                    int res = m_collab.LcInitialize(0);
                    if (res == 0)
                    {
                        this.waitForReply();
                        Log("CygnusDevice.InitRtc OK = {0}", m_collabOK);
                    }
                    else if (res == 0x40601)
                    {
                        // This specific result code is treated as success without waiting: the
                        // flag is set directly.
                        Log("CygnusDevice.InitRtc OK.  Already Initialized");
                        m_collabOK = true;
                    }
                    else
                    {
                        Log("CygnusDevice.Open Collab Initialize Failed: {0}", Convert.ToString(res, 16));
                    }
                }
                else
                {
                    Log("CygnusDevice.InitRtc Already done");
                }
            }
            catch (Exception X)
            {
                Log("CygCollab.LcInitialize Error: {0}", X.Message);
            }
            replyPending = 0;
            return m_collabOK;
        }

        /// <summary>
        /// Initializes recording if needed, then in every successful case sets the record source
        /// and outputs and reconfigures the confirmation tone from RecTone.ini.
        /// </summary>
        internal bool InitRecord()
        {
            try
            {
                // res starts at zero, so when recording is already initialized the Initialize call
                // is skipped but routing and tone setup still run again.
                int res = 0;
                replyPending = 0;
                if (!m_recordOK)
                {
                    replyPending = 1;
                    res = m_record.Initialize(0);
                }

                if (res == 0)
                {
                    this.waitForReply();
                    // CTI mode routes recording, answer-message and file-play output with 0, 0, 0;
                    // otherwise it uses 1, 1, 2, and the result codes of these calls are not
                    // checked.
                    if (m_ctiMode)
                    {
                        res = m_record.SetRecordSource(0);
                        res = m_record.SetAnsMessageOutput(0);
                        res = m_record.SetRecFilePlayOutput(0);
                    }
                    else
                    {
                        res = m_record.SetRecordSource(1);
                        res = m_record.SetAnsMessageOutput(1);
                        res = m_record.SetRecFilePlayOutput(2);
                    }

                    //  Set record tone parameters, if this is enabled
                    string fpath = Path.Combine(LogUtil.WorkingFolder, "RecTone.ini");
                    Assembly daApp = Assembly.GetExecutingAssembly();
                    FileInfo dafInfo = new FileInfo(daApp.Location);
                    string daFolder = dafInfo.Directory.FullName;
                    // A missing working copy of RecTone.ini is seeded from the copy beside the
                    // assembly, so later runs read the file in the working folder.
                    if (!File.Exists(fpath))
                    {
                        string daPath = Path.Combine(daFolder, "RecTone.ini");
                        if (File.Exists(daPath))
                        {
                            File.Copy(daPath, fpath);
                        }
                    }

                    // These defaults are passed on unchanged when the ini file is absent or has no
                    // Path, which configures no tone file, no repeat and the tone switch off.
                    string WAVE_PATH = string.Empty;
                    int toneRepeatFlag = 0;
                    int intervalTime = 0;
                    // Starts at 0, so the tone switch is off when the file is missing or Play
                    // is false. The Play setting turns it on.
                    int toneOnOffFlag = 0;

                    if (File.Exists(fpath))
                    {
                        Localization.IniFile iniFile = new Localization.IniFile(fpath);
                        WAVE_PATH = iniFile.ReadString("RecToneSetting", "Path", string.Empty);
                        if (!string.IsNullOrEmpty(WAVE_PATH))
                        {
                            // The Path value is resolved against the assembly folder; Path.Combine
                            // returns it unchanged if it is already rooted. If the resulting file
                            // does not exist, this combined path is still passed on, with all
                            // flags left at 0.
                            WAVE_PATH = Path.Combine(daFolder, WAVE_PATH);
                            if (File.Exists(WAVE_PATH))
                            {
                                Boolean playTone = iniFile.ReadBoolean("RecToneSetting", "Play", false);
                                if (playTone) toneOnOffFlag = 1;
                                playTone = iniFile.ReadBoolean("RecToneSetting", "Repeat", false);
                                if (playTone)
                                {
                                    toneRepeatFlag = 1;
                                    // Interval is read only when Repeat is true, so without Repeat
                                    // the interval stays 0.
                                    intervalTime = iniFile.ReadInteger("RecToneSetting", "Interval", 0);
                                }
                            }
                        }
                    }
                    
                    //  Set the TONE file
                    res = m_record.SetLiveRecConfirmToneConfig(WAVE_PATH, toneRepeatFlag, intervalTime);

                    res = m_record.SetLiveRecConfirmToneSwitch(toneOnOffFlag); //0 :不使用(tone非表示,Play は発行する) 1:使用（tone表示、Play は発行する）
                    Log("CygnusDevice.InitRecord OK = {0}", m_recordOK);
                }
                else
                {
                    // Reached only when Initialize was actually called and returned non-zero.
                    Log("CygnusDevice.Open Record Initialize Failed: {0}", Convert.ToString(res, 16));
                    m_recordOK = false;
                }

            }
            catch (Exception X)
            {
                Log("CygnusDevice.InitRecord Error: {0}", X.Message);
                Log(X.StackTrace);
            }
            // replyPending is cleared on every exit, including after an exception.
            replyPending = 0;
            return m_recordOK;
        }
        #endregion


        #region ICTIDevice Implementation
        public ElriNia.LicenseMode AcquiredLicense { get { return m_acquiredLicense; } }

        /// <summary>
        /// Refreshes and returns m_acquiredLicense, which is reset to No_License first. On the
        /// Japan path this method assigns no license itself: the result is whatever the field holds
        /// once the wait ends.
        /// </summary>
        public ElriNia.LicenseMode CheckLicenses()
        {
            licPending = false;

            m_acquiredLicense = ElriNia.LicenseMode.No_License;
            if (m_isJapan)
            {
                licPending = true;
                int res = m_license.LicenseInfoCheck();
                if (res == 0)
                {
                    // Waits up to 150 rounds of 100 ms, about 15 seconds, pumping the Windows
                    // message queue each round, until licPending clears.
                    int loops = 150;
                    while (loops > 0 && licPending)
                    {
                        Thread.Sleep(100);
                        loops--;
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }
            else //This is New LicenseServer
            {
                // The final argument tells the license client whether the current PBX platform is
                // Cygnus2_0 or later, judged by enum order.
                ElriNia.PbxLicenseClient serverLicense = new ElriNia.PbxLicenseClient(CtiManager.ClientSettings.ServerIP, CtiManager.ClientSettings.LicensePort, (CtiManager.currentPbx >= ElriNia.PbxPlatform.Cygnus2_0));
                m_acquiredLicense = serverLicense.GetAllocatedLicenses();
            }
            Log("CheckLicenses: Current assigned licenses = {0}", m_acquiredLicense);
            return m_acquiredLicense;
        }

        /// <summary>
        /// Returns true only when a release is confirmed: on the Japan path licPending must clear
        /// within the wait and licOK must be set; otherwise the result comes from the license
        /// server.
        /// </summary>
        public bool ReleaseLicenses()
        {
            bool res = false;
            // The fresh check supplies both the count released below and the m_acquiredLicense
            // value tested on the server path.
            ElriNia.LicenseMode count = CheckLicenses();
            if (m_isJapan)
            {
                licPending = true;
                int result;
                Log("ReleaseLicenses(Japan Softphone)");
                result = m_license.DeActivate(6, 1);
                if (result == 0)
                {
                    // Waits up to 50 rounds of 100 ms, about 5 seconds, for the deactivation
                    // notification.
                    int loops = 50;
                    while (licPending && loops > 0)
                    {
                        loops--;
                        Thread.Sleep(100);
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (!licPending && licOK)
                    {
                        res = true;
                    }
                }
            }
            else if (m_acquiredLicense != ElriNia.LicenseMode.No_License)
            {
                ElriNia.PbxLicenseClient serverLicense = new ElriNia.PbxLicenseClient(CtiManager.ClientSettings.ServerIP, CtiManager.ClientSettings.LicensePort, (CtiManager.currentPbx >= ElriNia.PbxPlatform.Cygnus2_0));
                res = serverLicense.ReleaseLicenses(count);
                // Cleared even when the server reports failure, so the device stops counting these
                // licenses as held.
                m_acquiredLicense = ElriNia.LicenseMode.No_License;
            }
            return res;
        }

        /// <summary>
        /// Compares the current licenses with the requested ones and asks the license server only
        /// when they differ, first releasing any different set it holds.
        /// </summary>
        public ElriNia.LicenseMode AcquireLicenses(bool ctiOnly, ElriNia.LicenseMode requested)
        {
            ElriNia.LicenseMode result = ElriNia.LicenseMode.No_License;
            licPending = true;
            Thread.Sleep(500);
            ElriNia.LicenseMode count = CheckLicenses();
            // CheckLicenses resets licPending to false at its start, so it can still be true here
            // only when the Japan path timed out waiting for its notification.
            if (licPending)
            {
                Log("CygnusDevice.AcquireLicenses: Failed to receive License Info notification");
                licPending = false;
            }

            // An exact match means no server call; for example, requesting the mode already held
            // returns it unchanged.
            if (count == requested)
            {
                Log("CygnusDevice.AcquireLicenses:  Already acquired licenses {0}", requested);
                result = requested;
            }
            else
            {
                ElriNia.PbxLicenseClient serverLicense = new ElriNia.PbxLicenseClient(CtiManager.ClientSettings.ServerIP, CtiManager.ClientSettings.LicensePort, (CtiManager.currentPbx >= ElriNia.PbxPlatform.Cygnus2_0));
                // An existing, different set is released first so the request below starts from no
                // licenses.
                if (count != ElriNia.LicenseMode.No_License)
                {
                    Log("CygnusDevice.AcquireLicenses:  Release licenses {0} to acquire {1}", count, requested);
                    serverLicense.ReleaseLicenses(count);
                    count = ElriNia.LicenseMode.No_License;
                }
                // The server's answer, including No_License on refusal, becomes the stored license
                // state.
                result = serverLicense.RequestLicenses(requested, ctiOnly, true, true);
            }

            m_acquiredLicense = result;
            Log("CygnusDevice.AcquireLicenses result = {0}", result);
            return result;
        }

        /// <summary>
        /// These public events change their handler lists under _EventLock, so subscribers on
        /// different threads do not lose each other's handlers.
        /// </summary>
        public event ElriNia.CallRemoveEvent RemoveCall
        {
            add { lock (_EventLock) { _RemoveCall += value; } }
            remove { lock (_EventLock) { _RemoveCall -= value; } }
        }
        public event ElriNia.CallStateEvent CallStateChange
        {
            add { lock (_EventLock) { _CallStateChange += value; } }
            remove { lock (_EventLock) { _CallStateChange -= value; } }
        }
        public event ElriNia.CallInfoEvent CallInfoChange
        {
            add { lock (_EventLock) { _CallInfoChange += value; } }
            remove { lock (_EventLock) { _CallInfoChange -= value; } }
        }
        public event ElriNia.CallReplyEvent CallReply
        {
            add { lock (_EventLock) { _CallReply += value; } }
            remove { lock (_EventLock) { _CallReply -= value; } }
        }
        public event ElriNia.DisplayChangeEvent DisplayChanged
        {
            add { lock (_EventLock) { _DisplayChanged += value; } }
            remove { lock (_EventLock) { _DisplayChanged -= value; } }
        }
        public event ElriNia.LampChangeEvent LampChanged
        {
            add { lock (_EventLock) { _LampChanged += value; } }
            remove { lock (_EventLock) { _LampChanged -= value; } }
        }

        public event ElriNia.FeatureChangeEvent FeatureChanged
        {
            add { lock (_EventLock) { _FeatureChanged += value; } }
            remove { lock (_EventLock) { _FeatureChanged -= value; } }
        }
        public event ElriNia.DeviceStateChangeEvent StateChanged
        {
            add { lock (_EventLock) { _StateChanged += value; } }
            remove { lock (_EventLock) { _StateChanged -= value; } }
        }
        public event ElriNia.MessageWaitingChangeEvent MsgWaitingChanged
        {
            add { lock (_EventLock) { _MsgWaitChanged += value; } }
            remove { lock (_EventLock) { _MsgWaitChanged -= value; } }
        }
        public event ElriNia.AcdAgentStateEvent AgentStateChanged
        {
            add { lock (_EventLock) { _AgentStateChanged += value; } }
            remove { lock (_EventLock) { _AgentStateChanged -= value; } }
        }
        public event ElriNia.ParkStateEvent ParkOrbitChanged
        {
            add { lock (_EventLock) { _ParkOrbitChanged += value; } }
            remove { lock (_EventLock) { _ParkOrbitChanged -= value; } }
        }

        /// <summary>
        /// The TSP events add directly to o, p and q without taking _EventLock.
        /// </summary>
        public event ElriNia.CallInfoEvent OnTspCallInfo
        {
            add { o += value; }
            remove { o -= value; }
        }
        public event ElriNia.CallStateEvent OnTspCallState
        {
            add { p += value; }
            remove { p -= value; }
        }
        public event ElriNia.CallReplyEvent OnTspReply
        {
            add { q += value; }
            remove { q -= value; }
        }

        /// <summary>
        /// Returns 0 on success and 1 on failure; an already open device is logged out first and
        /// then reopened with the current client settings.
        /// </summary>
        public int Open()
        {
            int res = 1;    //  Assume fail until proven
            if (m_opened)
            {
                //  Already open, so log out for a new session
                try
                {
                    Log("CygnusDevice Logout existing session");
                    replyPending = 1;
                    m_telBasic.Logout();
                    // waitForReply is called up to CRM_CODE times, stopping early once
                    // replyPending reaches zero.
                    for (int i = CRM_CODE; replyPending > 0 && i > 0; i--)
                    {
                        waitForReply();
                    }
                    if (replyPending != 0)
                    {
                        Log("CygnusDevice No repsonse to Logout");
                    }
                }
                catch { }
            }
            // Both flags are cleared before reopening, so a failed reopen leaves the device marked
            // closed and logged out; errors during logout are ignored so the reopen still runs.
            m_opened = false;
            m_loggedIn = false;
            if (this.Open(CtiManager.ClientSettings))
            {
                m_opened = true;
                res = 0;
            }
            return res;
        }
        #endregion
    }
}
