/*
 * Opens, closes and reconfigures a phone device session that runs through the m_telBasic,
 * m_telExpand and m_usb objects, in either CTI mode or softphone mode. Open() logs out any current
 * session and then calls Open(settings). That call runs one-time initialization and a login, then
 * waits in loops that poll replyPending after each waitForReply until it reaches zero. Only after
 * a login does it start the dispatch thread and the other subsystems. It also builds the key lamp
 * list in FetchButtonInfo and starts a one-second timer. Close shuts the subsystems down and logs
 * out. The IsOpen and IsOnline properties, and the features reported, depend on m_opened,
 * m_loggedIn, m_sipOnly and IsAnalog, which these methods set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;

using ElriNia;

using BraviRia;

using TorvoTix.UdpEvent;
using System.Diagnostics;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : System.MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        public event CallReplyEvent OnTspReply;

        /// <summary>
        /// Reopens the device with CtiManager.ClientSettings. It returns CygnusError.TERR_NONE when
        /// the login succeeds and 1 otherwise, so callers get no specific error code here. The
        /// specific code is left in CtiManager.lastError by Open(settings).
        /// </summary>
        public int Open()
        {
            int status = 1;

            if (m_opened)
            {
                try
                {
                    Log("CygnusDevice Logout existing session");
                    // replyPending is raised before Logout so that the wait loop below has
                    // something to wait for. If the reply never clears it, the loop gives up and
                    // the reopen still goes ahead.
                    replyPending = 1;
                    this.m_telBasic.Logout();
                    // The logout wait is bounded by 10 calls to waitForReply. Errors here
                    // are swallowed so the reopen still goes ahead.
                    int n = 10;
                    while (replyPending > 0 && (n > 0))
                    {
                        waitForReply();
                        n--;
                    }
                    if (this.replyPending != 0)
                    {
                        Log("CygnusDevice No repsonse to Logout");
                    }
                }
                catch
                {
                }
            }
            // Both flags are cleared before the new login, so IsOnline reads false while the login
            // is in progress. Open(settings) then sets m_opened from m_loggedIn.
            m_opened = false;
            m_loggedIn = false;
            if (this.Open(CtiManager.ClientSettings))
            {
                m_opened = true;
                status = CygnusError.TERR_NONE;
            }
            return status;
        }

        /// <summary>
        /// Returns m_loggedIn. The phases run in order: one-time Initialize, encryption, the login
        /// for the chosen mode, a bounded wait for the reply, and then subsystem setup only if the
        /// device is logged in. Any exception is logged and swallowed, so the final block still
        /// sets m_opened, clears the pending lamps and resets replyPending. The one exception is an
        /// early return when Initialize fails, which skips that final block.
        /// </summary>
        public bool Open(CygSettings settings)
        {
            int status = 0;
            int option;
            string ipAddress;
            int audioId;
            int hashPos;
            int audioIdx;
            int hookAvail;
            int retries;
            int lampIdx;
            try
            {
                option = 0;
                // m_sipOnly is true only when SipOnly is set and CtiMode is not. SupportedFeatures
                // reads it to report the reduced feature set.
                m_sipOnly = false;
                if (settings.SipOnly && (!settings.CtiMode))
                {
                    option = 1;
                    m_sipOnly = true;
                }
                m_phoneSpec = settings.PhoneType;
                m_ctiMode = settings.CtiMode;
                myIP = settings.LocalIP;
                new IPAddress(0L);
                ipAddress = settings.ServerIP;
                LogUtil.Log("Open: Cygnus IP: {0} SipOnly: {1} SIP: {2} CTI: {3} SystemMode: {4}", new object[] { ipAddress, settings.SipOnly, settings.SipPort, settings.CtiPort, settings.SystemMode });
                LogUtil.Log("Open: Local IP: {0} MAC {1}", settings.LocalIP, settings.LocalMAC);
                LogUtil.Log("Open: PhoneType = {0}", m_phoneSpec);
                // A phone type starting with "AJ" puts the .NET "tt" (AM/PM) marker before the
                // hour; other types place it after the minutes. A "B" prefix sets m_isAspire.
                // Nothing here sets m_isAspire back to false, so a value from an earlier open
                // carries over.
                if (m_phoneSpec.StartsWith("AJ"))
                {
                    m_timeFormat = "MM-d ddd tt h:mm";
                    m_isJapan = true;
                }
                else
                {
                    m_timeFormat = "MM-d ddd h:mmtt";
                    m_isJapan = false;
                    if (m_phoneSpec.StartsWith("B"))
                    {
                        m_isAspire = true;
                    }
                }
                option = 0;
                if (settings.ShowE911 && (!settings.PhoneType.StartsWith("AJ")))
                {
                    option = 0;
                }
                // m_initDone makes the audio option and Initialize run only once for each device
                // object. It is reset when Initialize fails, so the next Open tries again.
                if (!m_initDone)
                {
                    m_initDone = true;
                    try
                    {
                        if (CtiManager.coreAudio)
                        {
                            status = 0;
                            // The audio option is 1 (logged as CoreAudio) only when the OS major
                            // version is above 5 and UseCoreAudio is set. Otherwise it is 0. A
                            // failure is logged but does not stop the open.
                            if (OSVersionInfo.MajorVersion > 5 && settings.UseCoreAudio)
                            {
                                LogUtil.Log("CgyCmn.SetAudioOption(CoreAudio)");
                                status = this.CygnusCommon.SetAudioOption(1);
                            }
                            else
                            {
                                LogUtil.Log("CygCmn.SetAudioOption(DirectSound)");
                                status = this.CygnusCommon.SetAudioOption(0);
                            }
                            if (status != CygnusError.TERR_NONE)
                            {
                                // Convert.ToString(status, 0x10) prints the code in lowercase hex.
                                // For example, 255 is logged as "ff".
                                LogUtil.Log("   SetAudioOption failed: 0x{0}", Convert.ToString(status, 0x10));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("CygnusDevice.Open:  Error setting audio option on CygCmn: {0}", ex.Message);
                    }
                    status = this.m_telBasic.Initialize(option);
                    if (status != CygnusError.TERR_NONE)
                    {
                        LogUtil.Log(string.Format("TellaViaBasic.Initialize Failed {0}", Convert.ToString(status, 0x10)));
                        // Returning here skips the final block, so m_opened, m_pendLamps and
                        // replyPending are left as they were. Open() has already cleared m_opened.
                        CtiManager.lastError = status;
                        m_initDone = false;
                        return false;
                    }
                }
                option = 0;
                // SipEncrypt maps to option 1 or 0. It is applied on every open, not only the
                // first.
                if (settings.SipEncrypt)
                {
                    option = 1;
                }
                Log("CygnusDevice.Open SIP Encrypt = {0}", settings.SipEncrypt);
                this.m_telExpand.SetEncryption(option);
                // replyPending is raised before either login so that the wait loop runs.
                // DeviceType is reset here and decided again after the login.
                replyPending = 1;
                m_msgWait = false;
                m_desc.DeviceType = DeviceTypes.Unknown;
                if (this.m_ctiMode)
                {
                    m_canHook = false;
                    // An empty CtiExtension is filled from Extension and written back into the
                    // settings object. Later opens, and the extension lookup near the end of this
                    // method, see the filled value.
                    if (string.IsNullOrEmpty(settings.CtiExtension))
                    {
                        settings.CtiExtension = settings.Extension;
                    }
                    Log(string.Format("Open {0} in CTI Mode", settings.CtiExtension));
                    m_desc.Number = settings.CtiExtension;
                    m_desc.Name = string.Format("Extension {0}", m_desc.Number);
                    // If LoginByCti fails, status is no longer TERR_NONE, so the wait loop below
                    // is skipped. replyPending is then cleared in the final block.
                    status = this.m_telBasic.LoginByCti(settings.CtiExtension, settings.UserName, settings.Password, settings.LocalMAC);
                    if (status != CygnusError.TERR_NONE)
                    {
                        CtiManager.lastError = status;
                        Log(string.Format("LoginByCti Error: {0}", Convert.ToString(status, 0x10)));
                    }
                }
                else
                {
                    // Softphone mode: match the configured audio device name against the cached
                    // device list to find a numeric id.
                    this.GetAudioDeviceNames();
                    audioId = 0;
                    if ((this.m_audioNames != null) && (!string.IsNullOrEmpty(settings.AudioDeviceName)))
                    {
                        string strA = settings.AudioDeviceName;
                        // The name is cut at '#' only when '#' is not the first character,
                        // matching how GetAudioDeviceNames cuts the cached names. For example,
                        // "Headset#2" becomes "Headset".
                        hashPos = strA.IndexOf('#');
                        if (hashPos > 0)
                        {
                            strA = strA.Substring(0, hashPos);
                            Log("Open: Shorten Audio name from {0} to {1}", settings.AudioDeviceName, strA);
                        }
                        for (audioIdx = 0; audioIdx < this.m_audioNames.Length; audioIdx++)
                        {
                            // The comparison ignores case. int.TryParse leaves audioId at 0 when
                            // the id is not numeric, and audioId also stays 0 when no name
                            // matches.
                            if (string.Compare(strA, this.m_audioNames[audioIdx], true) == 0)
                            {
                                int.TryParse(this.m_audioIds[audioIdx], out audioId);
                                break;
                            }
                        }
                    }
                    m_validWaveFmt = true;
                    // SelectAudioDevice is called only when audioId is less than the number of
                    // known ids.
                    if ((this.m_audioIds != null) && (this.m_audioIds.Length > audioId))
                    {
                        Log("CynusDevice.Open:  SelectAudioDevice({0}:{1})", this.m_audioNames[audioId], settings.AudioDeviceName);
                        this.m_usb.SelectAudioDevice(audioId);
                    }
                    hookAvail = 0;
                    status = this.m_telBasic.GetPhoneOperateHookAvailability(out hookAvail);
                    // An availability value of 0 means hook control is possible.
                    // SetSpecialAudioConfig can change m_canHook again right after this. The
                    // status from this call is overwritten by the login status below.
                    m_canHook = 0 == hookAvail;
                    Log("CygnusDevice.Open:  Can Control Hook = {0}", m_canHook);
                    // A special audio device is selected by name. Its configuration is applied
                    // only when more than 9 entries are present, the same minimum that
                    // SetSpecialAudioConfig checks.
                    if (!string.IsNullOrEmpty(settings.SpecialAudioName))
                    {
                        this.SetSpecialAudioDevice(settings.SpecialAudioName);
                        if ((settings.SpecialSettings != null) && (settings.SpecialSettings.Length > 9))
                        {
                            this.SetSpecialAudioConfig(settings.SpecialSettings);
                        }
                    }
					// The device number falls back to UserName when Extension is empty. For
					// example, extension "201" gives the name "Extension 201".
					if (string.IsNullOrEmpty(settings.Extension))
					{
						m_desc.Number = settings.UserName;
					}
					else
					{
						m_desc.Number = settings.Extension;
					}
					m_desc.Name = string.Format("Extension {0}", m_desc.Number);

                    option = 0;
                    Log (string.Format("Open {0} in Softphone Mode", settings.Extension));
                    // If LoginBySoftPhone fails, replyPending is dropped to 0 so that neither the
                    // wait loop nor the subsystem setup runs.
                    replyPending = 1;
                    status = this.m_telBasic.LoginBySoftPhone(settings.UserName, settings.Password, settings.Extension, settings.LocalMAC);
                    if (status != CygnusError.TERR_NONE)
                    {
                        CtiManager.lastError = status;
                        Log(string.Format("LoginBySoftphone Error: {0}", Convert.ToString(status, 0x10)));
                        replyPending = 0;
                    }
                }
                // The wait loop allows seven waitForReply calls: retries goes 6, 5, …, 0, -1 and
                // breaks at -1. When needOverride is set, LoginOverride(0) is sent, replyPending
                // is raised again and retries goes back to 6, so the override gets a full budget
                // of its own. If LoginOverride fails, the non-zero status ends the loop.
                retries = 6;
                while ((replyPending != 0) && (status == CygnusError.TERR_NONE))
                {
                    this.waitForReply();
                    retries--;
                    if (this.needOverride)
                    {
                        this.replyPending = 1;
                        status = this.m_telBasic.LoginOverride(0);
                        this.needOverride = false;
                        retries = 6;
                    }
                    if (retries < 0)
                    {
                        break;
                    }
                }
                // Subsystems start only when the reply has cleared and m_loggedIn is set. A
                // timed-out or failed login skips all of them.
                if ((this.replyPending == 0) && this.m_loggedIn)
                {
                    // Only one CallEventDispatch thread exists at a time; a new one is started
                    // only if none exists or the old one has ended. IsBackground keeps it from
                    // holding the process open.
                    if ((this.m_callQThread == null) || (!this.m_callQThread.IsAlive))
                    {
                        this.m_callQThread = new Thread(new ThreadStart(this.CallEventDispatch));
                        this.m_callQThread.IsBackground = true;
                        this.m_callQThread.Name = "CallEventDispatch";
                        this.m_callQThread.Start();
                    }
                    m_recordOK = this.InitRecord();
                    // Video is turned off only when CtiOnly and CtiMode are both set. Otherwise
                    // InitVideo decides m_videoOK.
                    if (settings.CtiOnly && settings.CtiMode)
                    {
                        this.m_videoOK = false;
                    }
                    else
                    {
                        this.m_videoOK = this.InitVideo();
                    }
                    if (!settings.CtiOnly)
                    {
                        // Collaboration runs only up to version 6.0; 6.1 and every later major
                        // version, such as 10.0, turn it off.
                        if (Environment.OSVersion.Version.Major > 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 0))
                        {
                            m_collabOK = false;
                        }
                        else
                        {
                            m_collabOK = this.InitRtc();
                        }
                    }
                    else
                    {
                        m_collabOK = false;
                    }
					// There is a 500 ms pause before data conference setup and module
					// installation, but only when either module is configured.
					if (settings.OptionModule || settings.DssModule)
					{
						System.Threading.Thread.Sleep(500);
					}
					if ((m_dataConf != null) && (!settings.CtiOnly))
					{
						m_dcOK = InitDataConf();
					}
                    // The installed module flags are stored here so that InstallAddOns can later
                    // install or uninstall only what has changed.
                    m_dss60 = settings.DssModule;
                    m_opt16 = settings.OptionModule;
                    if (settings.OptionModule)
                    {
                        // The option module argument is 2 for the "AJ" and "B" phone types and 1
                        // for all others, the same rule as in InstallAddOns.
                        if (m_phoneSpec.StartsWith("AJ") || m_phoneSpec.StartsWith("B"))
                        {
                            status = this.m_telExpand.InstallOptionPKey(2);
                        }
                        else
                        {
                            status = this.m_telExpand.InstallOptionPKey(1);
                        }
                        Thread.Sleep(500);
                        Log("   Install Option Module Result {0}", Convert.ToString(status, 0x10));
                    }
                    if (settings.DssModule)
                    {
                        status = this.m_telExpand.InstallConsolePKey(17);
                        Log("   Install DSS Console Result {0}", Convert.ToString(status, 0x10));
                        Thread.Sleep(500);
                    }
                    if (!this.m_ctiMode)
                    {
                        // Ring volumes above 9 are clamped to 9 and written back into settings.
                        // For example, 12 is sent as 9.
                        if (settings.RingVolume > 9)
                        {
                            settings.RingVolume = 9;
                        }
                        Log("CygnusDevice.Open:  Set ring volume to {0}", settings.RingVolume);
                        this.m_telExpand.SetVolume(3, settings.RingVolume);
                    }
                    if (settings.CtiMode)
                    {
                        replyPending = 1;
                        // replyPending is filled through the out parameter of
                        // PhoneSetStatusMessages. A single waitForReply follows, and only when the
                        // call succeeded.
                        status = this.m_telExpand.PhoneSetStatusMessages(PHONE_STATES_NORMAL, BUTTON_MODES_NORMAL, 1, out replyPending);
                        if (status != CygnusError.TERR_NONE)
                        {
                            Log("PhoneSetStatusMessages failed " + Convert.ToString(status, 0x10));
                        }
                        else
                        {
                            waitForReply();
                        }
                    }
                    // An ACD failure is only logged. Its status still reaches lastError at the end
                    // unless an earlier error is already recorded there.
                    status = this.m_cygAcd.InitializeAcd();
                    if (status != CygnusError.TERR_NONE)
                    {
                        Log("CygnusDevice.Open:  Unable to Initialize ACD {0}", Convert.ToString(status, 0x10));
                    }
                    else
                    {
                        Log("CygnusDevice.Open:  ACD Init OK");
                        status = this.m_cygAcd.GetAcdStatus();
                    }
                    if (this.m_cygVm != null)
                    {
                        // Voicemail starts only when an m_cygVm object exists and bit 1024 of
                        // License is set.
                        if (((int)settings.License & 1024) != 0)
                        {
                            if (this.InitVMail())
                            {
                                Log("CygnusDevice.Open:  Init VoiceMail OK");
                            }
                            else
                            {
                                Log("CygnusDevice.Open:  Init VoiceMail Failed");
                            }
                        }
                        else
                        {
                            Log("CygnusDevice.Open:  Skip VMail Init with no license request");
                        }
                    }
                    // The lamp list is rebuilt, and then the device is classified. Only in CTI
                    // mode with an extension does an analog result set IsAnalog and DeviceType
                    // Extension, which changes what SupportedFeatures reports.
                    FetchButtonInfo();
                    IsAnalog = false;
                    m_desc.DeviceType = DeviceTypes.Unknown;
                    if (m_ctiMode && (!string.IsNullOrEmpty(settings.CtiExtension)))
                    {
                        UcExtDetails info = CtiManager.Instance.GetExtDetails(settings.CtiExtension);
                        if (info == null)
                        {
                            Log("CygnusDevice.Open: Unable to get extension details for {0}", settings.CtiExtension);
                        }
                        else
                        {
                            Log("CygnusDevice.Open: Extension {0} IsAnalog = {1}", info.Number, info.IsAnalog);
                            if (info.IsAnalog)
                            {
                                IsAnalog = true;
                                m_desc.DeviceType = DeviceTypes.Extension;
                            }
                        }
                        Log("CygnusDevice.Open: Supported Features = {0}", SupportedFeatures);
                    }
                }
            }
            catch (Exception ex)
            {
                Log(string.Format("Open Error: {0}", ex.Message));
                Log(ex.StackTrace);
            }
            // m_opened follows m_loggedIn here even after an exception, so a login that succeeded
            // before a later setup step threw still counts as open.
            m_opened = m_loggedIn;
            if (m_opened)
            {
                if (m_desc != null)
                {
                    // The DND and forward check runs on a thread pool thread with m_desc as its
                    // state, so Open does not wait for it.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(CheckDndForward), m_desc);
                }
                UpdateFeatureMask(false);
                // The timer first fires TimeHandler after 1000 ms and then every 1000 ms, passing
                // an empty string as its state.
                m_timeHandler = new Timer(new TimerCallback(TimeHandler), string.Empty, 1000, 1000);
                // Lamp updates held in m_pendLamps are replayed now that the lamp list exists. The
                // list is cleared afterwards whether or not the open succeeded.
                for (lampIdx = 0; lampIdx < m_pendLamps.Count; lampIdx++)
                {
                    OnPhoneStatusKeyLamp(m_pendLamps[lampIdx]);
                }
                if (m_ctiMode)
                {
                    this.refreshLamps();
                }
            }
            m_pendLamps.Clear();
            // lastError takes this status only when no earlier error is recorded. An error
            // recorded at login therefore survives later successful steps.
            if (CtiManager.lastError == CygnusError.TERR_NONE)
            {
                CtiManager.lastError = status;
            }
            // replyPending is cleared so that later requests start counting from zero.
            replyPending = 0;
            Log("CygnusDevice.Open Result = {0}", Convert.ToString(status, 0x10));
            return m_loggedIn;
        }

        /// <summary>
        /// Shutdown runs only when the device is logged in, and m_loggedIn is cleared first. The
        /// order is licenses, video, recording, collaboration, data conference and then logout.
        /// m_opened is set to false in every case, even when the device was not logged in or an
        /// exception occurred.
        /// </summary>
        public void Close()
        {
            Log("Close Device");
            if (m_loggedIn)
            {
                m_loggedIn = false;
                try
                {
                    ReleaseLicenses();
                    m_videoOK = false;
                    this.m_video.ShutdownVideo(0);
                    this.m_record.Shutdown(0);
                    this.m_collab.LcClose(0);
                    if (m_cygVm != null)
                    {
                        m_vmAvail = false;
                    }

                    if ((m_dataConf != null) && m_dcOK)
                    {
                        // An active conference is ended through OnConfEnd before Shutdown, and
                        // m_dcOK is cleared so a second Close does not shut it down again.
                        if (m_dcActive)
                        {
                            OnConfEnd();
                        }
                        m_dataConf.Shutdown(0);
                        m_dcOK = false;
                    }
                    replyPending = 1;
                    // On a successful Logout there is a single waitForReply with no retry. On a
                    // failed Logout, replyPending is dropped to 0 at once.
                    int s = this.m_telBasic.Logout();
                    if (s != CygnusError.TERR_NONE)
                    {
                        replyPending = 0;
                        Log("CygnusDevice.Close:  Logout failed 0x{0}", Convert.ToString(s, 0x10));
                    }
                    else
                    {
                        waitForReply();
                    }
                }
                catch (Exception ex)
                {
                    Log("CygnusDevice.Shutdown Error: " + ex.Message);
                }
            }
            m_opened = false;
        }

        /// <summary>
        /// The setter changes only the flag; it neither opens nor closes the device.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return m_opened;
            }
            set
            {
                m_opened = value;
            }
        }

        /// <summary>
        /// True only when both the open flag and the login flag are set. Close clears both, and
        /// Open(settings) sets m_opened from m_loggedIn.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return m_opened && m_loggedIn;
            }
        }

        /// <summary>
        /// Compares the requested modules with the stored flags and installs or uninstalls only
        /// those that differ. For example, with m_opt16 true and m_dss60 false stored, a call with
        /// (true, true) installs only the console. Buttons are fetched again only when something
        /// changed, and the flags are stored even when an install call returns an error.
        /// </summary>
        public void InstallAddOns(bool opt16, bool dss60)
        {
            bool install = false;
            if (opt16 != m_opt16)
            {
                install = true;
                if (opt16)
                {
                    int result = CygnusError.TERR_NONE;
                    result = this.m_telExpand.InstallOptionPKey((m_phoneSpec.StartsWith("AJ") || m_phoneSpec.StartsWith("B")) ? 2 : 1);
                    Log("   Install Option Module Result {0}", Convert.ToString(result, 0x10));
                }
                else
                {
                    int result = CygnusError.TERR_NONE;
                    result = this.m_telExpand.UninstallOptionPKey();
                    Log("   Uninstall Option Module Result {0}", Convert.ToString(result, 0x10));
                }
            }
            if (dss60 != m_dss60)
            {
                int result = CygnusError.TERR_NONE;
                install = true;
                if (dss60)
                {
                    result = this.m_telExpand.InstallConsolePKey(17);
                    Log("   Install DSS Console Result {0}", Convert.ToString(result, 0x10));
                }
                else
                {
                    result = this.m_telExpand.UninstallConsolePKey();
                    Log("   Uninstall DSS Console Result {0}", Convert.ToString(result, 0x10));
                }
            }
            m_opt16 = opt16;
            m_dss60 = dss60;
            if (install)
            {
                this.FetchButtonInfo();
            }
        }

        /// <summary>
        /// Rebuilds m_lamps from three parallel arrays returned by PhoneGetButtonInfo, with
        /// m_MWLamp always placed first. If a returned array has a different element type, the cast
        /// throws, and the exception is logged, leaving the list as built so far. m_headsetKey
        /// stays -1 when no headset button is found.
        /// </summary>
        public void FetchButtonInfo()
        {
            m_lamps.Clear();
            m_lamps.Add(m_MWLamp);
            object keys = null;
            object names = null;
            object desc = null;
            m_headsetKey = -1;
            this.m_telExpand.PhoneGetButtonInfo(out keys, out names, out desc);
            if (keys != null)
            {
                try
                {
                    string[] btnName = (string[])names;
                    int[] kCount = (int[])keys;
                    string[] btnDesc = (string[])desc;
                    KeyLamp myLamp = null;

                    int key = 0;
                    bool willRing = false;
                    ButtonIds id;
                    List<UcButtonDef> ringVirtuals = null;
                    DeviceTypes type = DeviceTypes.Unknown;

                    Log("Phone Button Count = {0}", kCount.Length);
                    // kCount and btnDesc are read at the same index as btnName, so the loop relies
                    // on all three arrays having at least btnName.Length entries.
                    for (int i=0; i < btnName.Length; i++)
                    {
                        myLamp = null;
                        willRing = false;
                        type = DeviceTypes.Unknown;
                        key = kCount[i];
                        // The key number is mapped onto the ButtonIds range, so key 1 is Key1 and
                        // key 3 is Key1 + 2. The id is used only in the ACD log lines.
                        id = (ButtonIds)(key - 1 + (int)ButtonIds.Key1);
                        // Entries with a key of 0 or less are skipped entirely and produce no
                        // lamp.
                        if (key > 0)
                        {
                            // The button code string picks the lamp type. Codes that match none of
                            // these branches keep the type Unknown but still get a lamp.
                            if (string.Compare("*01", btnName[i]) == 0)
                            {
                                type = DeviceTypes.Speaker;
                            }
                            else if (string.Compare("1", btnName[i]) == 0)
                            {
                                type = DeviceTypes.CallAppearance;
                            }
                            else if (string.Compare("*03", btnName[i]) == 0)
                            {
                                type = DeviceTypes.Extension;
                                // With makeCallWithOffering, the ringing list is fetched once per
                                // call of this method and reused for later "*03" buttons. A button
                                // rings when a listed ButtonNo equals the zero-based key; for
                                // example, key 5 rings if ButtonNo 4 is listed. With no wrapper or
                                // no list, WillRing is set to true.
                                if (CtiManager.makeCallWithOffering)
                                {
                                    if (CtiManager.xpWrapper != null && ringVirtuals == null)
                                    {
                                        ringVirtuals = CtiManager.xpWrapper.GetRingingVirtuals (m_desc.Number);
                                    }
                                    if (ringVirtuals != null)
                                    {
                                        willRing = false;
                                        foreach (UcButtonDef def in ringVirtuals)
                                        {
                                            if (def.ButtonNo == key - 1)
                                            {
                                                willRing = true;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        willRing = true;	// hope for the best cause we have no info
                                        Log ("FetchButtonInfo: Set WillRing = true with no info from XML Pro");
                                    }
                                }
                                else
                                {
                                    willRing = true;
                                    Log ("FetchButtonInfo: Force WillRing = true with MakeCallWithOffering = false in config file");
                                }
                            }
                            else if (string.Compare("01", btnName[i]) == 0)
                            {
                                type = DeviceTypes.Button;
                            }
                            else if (string.Compare("*04", btnName[i]) == 0) 
                            {
                                type = DeviceTypes.SpeedDial;
                            }
                            else if (string.Compare("05", btnName[i]) == 0)
                            {
                                // This stores the array index i, not the key number, and the lamp
                                // for this button is still added with type Unknown.
                                m_headsetKey = i;
                                Log("FetchButtonInfo:  Found headset key on {0}", i);
                            }
                            else if (string.Compare(btnName[i], ACDLOGIN, true) == 0)
                            {
                                m_acdCommands = m_acdCommands | AcdButtons.Login;
                                loginKey = key;
                                LogUtil.Log("{0} ACD Login Key = {1}", m_desc.Number, id);
                            }
                            else if (string.Compare(btnName[i], ACDOFFDUTY, true) == 0)
                            {
                                m_acdCommands = m_acdCommands | AcdButtons.OffDuty;
                                LogUtil.Log("{0} ACD Off Duty Key = {1}", m_desc.Number, id);
                                restKey = key;
                            }
                            else if (string.Compare(btnName[i], ACDWRAPUP, true) == 0)
                            {
                                m_acdCommands = m_acdCommands | AcdButtons.Wrapup;
                                LogUtil.Log("{0} ACD Wrapup Key = {1}", m_desc.Number, id);
                                wrapKey = key;
                            }
                            else if (string.Compare(btnName[i], ACDEMERGENCYCALL, true) == 0)
                            {
                                m_acdCommands = m_acdCommands | AcdButtons.Emergency;
                                LogUtil.Log("{0} ACD Emergency Key = {1}", m_desc.Number, id);
                                emgKey = key;
                            }

                            if (type == DeviceTypes.DSS || type == DeviceTypes.Extended)
                            {
                                Log(string.Format("FetchButtonInfo: Ignore Lamp {0} type {1} desc {2}", kCount[i], btnName[i], btnDesc[i]));
                                continue;
                            }

                            // For example, a key of DSS_MASK + 3 becomes 43.
                            if (key >= DSS_MASK)
                            {
                                key -= DSS_MASK;
                                key += 40;  // adjust DSS so it doesn't collide with real state lamps
                            }
                            // An existing lamp with the same key number is reused, including
                            // m_MWLamp, so duplicate keys update one lamp instead of adding
                            // another.
                            foreach (KeyLamp l in m_lamps)
                            {
                                if (l.KeyNumber == key)
                                {
                                    myLamp = l;
                                    break;
                                }
                            }
                            if (myLamp == null)
                            {
                                myLamp = new KeyLamp();
                                myLamp.KeyNumber = key;
                                myLamp.KeyType = type;
                                if (btnDesc[i] != null)
                                {
                                    myLamp.Description = btnDesc[i];
                                }
                                if (type == DeviceTypes.Extension)
                                {
                                    myLamp.WillRing = willRing;
                                    Log("FetchButtonInfo:  Add Lamp kind {0}: {1} WillRing = {2}", btnName[i], myLamp.ToString(), willRing);
                                }
                                else
                                {
                                    Log("FetchButtonInfo:  Add Lamp kind {0}: {1}", btnName[i], myLamp.ToString());
                                }
                                m_lamps.Add(myLamp);
                            }
                            // Type and Code are overwritten on every match, so when a key appears
                            // twice the later entry wins.
                            myLamp.KeyType = type;
                            myLamp.Code = btnName[i];
                            // A null or "000" description becomes empty. For Extension and
                            // CallAppearance lamps, a three-character description with a leading
                            // '0' loses that zero, so "012" becomes "12" while "120" stays as it
                            // is.
                            if (btnDesc[i] == null || btnDesc[i].Equals("000"))
                            {
                                myLamp.Description = string.Empty;
                            }
                            else
                            {
                                myLamp.Description = btnDesc[i];
                                if (myLamp.KeyType == DeviceTypes.Extension ||
                                    myLamp.KeyType == DeviceTypes.CallAppearance)
                                {
                                    if (btnDesc[i].Length == 3 && btnDesc[i][0] == '0')
                                    {
                                        myLamp.Description = btnDesc[i].Substring(1);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("PhoneGetButtonInfo Error: " + ex.Message);
                }
                Log("FetchButtonInfo:  Headset Key = {0}", m_headsetKey);
            }
        }

        /// <summary>
        /// Sends talk mode 1 for headset and 0 otherwise, and returns true only when SetTalkMode
        /// returns TERR_NONE. m_autoHeadset is updated even when the call returns an error, but not
        /// when it throws.
        /// </summary>
        public bool SetUseHeadset(bool headset)
        {
            bool ret = false;

            try
            {
                int value = 0;
                if (headset)
                {
                    value = 1;
                }
                int result = this.m_telExpand.SetTalkMode(value);
                ret = (result == CygnusError.TERR_NONE);
                m_autoHeadset = headset;
            }
            catch (Exception ex)
            {
                Log("SetTalkMode Error: " + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// The list is queried only on the first call and cached. Later calls return the cached
        /// names, which have already been cut at '#', for example "USB Audio#1" becomes "USB
        /// Audio". m_audioIds is kept in the same order so that an index found in the names gives
        /// the matching id.
        /// </summary>
        public string[] GetAudioDeviceNames()
        {
            if (m_audioNames == null)
            {
                object ids = new object();
                object names = new object();
                this.m_usb.GetAudioDeviceList(out ids, out names);
                m_audioNames = (string[])names;
                m_audioIds = (string[])ids;
                for (int i = 0; i < m_audioNames.Length; i++)
                {
                    // Cygnus seems to append some internal instance of the audio 
                    // identifier to the end of the name.   Truncate at the '#' so that the audio
                    // name can be given in the XML profile and we can expect a match.
                    int curPos = m_audioNames[i].IndexOf('#');
                    if (curPos > 0)
                    {
                        m_audioNames[i] = m_audioNames[i].Substring(0, curPos);
                    }

                    Log(string.Format("Audio ID {0} = {1}", m_audioIds[i], m_audioNames[i]));
                }
            }
            return m_audioNames;
        }

        /// <summary>
        /// Applies the same '#' cut to the requested name as to the cached names, then selects the
        /// first device whose name matches, ignoring case. No match is only logged, and the current
        /// selection stays as it is.
        /// </summary>
        public void SetAudioDevice(string name)
        {
            Log("CygnusDevice.SetAudioDevice({0})", name);
            bool found = false;
            GetAudioDeviceNames();
            if ((this.m_audioNames != null) && (!string.IsNullOrEmpty(name)))
            {
                string phoneName = name;
                int curPos = phoneName.IndexOf('#');
                if (curPos > 0)
                {
                    phoneName = phoneName.Substring(0, curPos);
                    Log("Open: Shorten Audio name from {0} to {1}", name, phoneName);
                }
                for (int i = 0; i < this.m_audioNames.Length; i++)
                {
                    if (string.Compare(phoneName, this.m_audioNames[i], true) == 0)
                    {
                        Log("SelectAudioDevice({0})", name);
                        this.m_usb.SelectAudioDevice(Convert.ToInt32(this.m_audioIds[i]));
                        found = true;
                        break;
                    }
                }
            }
            if (!found)
            {
                Log("CygnusDevice.SetAudioDevice:  Unable to find device by name");
            }
        }

        /// <summary>
        /// Unlike the main audio list, this queries the device every time. A null name list becomes
        /// an empty array, while a null id list stays null. On an exception it returns whatever
        /// names the previous call stored.
        /// </summary>
        public string[] GetSpecialAudioDevices()
        {
            try
            {
                object ids = new object();
                object names = new object();
                this.m_usb.GetSpecialAudioDeviceList(out ids, out names);
                if (ids == null)
                {
                    m_specialAudioIds = null;
                }
                else
                {
                    m_specialAudioIds = (string[])ids;
                }
                if (names == null)
                {
                    m_specialAudioNames = new string[0];
                }
                else
                {
                    m_specialAudioNames = (string[])names;
                }
                for (int i = 0; i < m_specialAudioNames.Length; i++)
                {
                    Log(string.Format("Special Audio ID {0} = {1}", m_specialAudioIds[i], m_specialAudioNames[i]));
                }
            }
            catch (Exception ex)
            {
                Log("GetSpecialAudioDevices Error: {0}", ex.Message);
            }
            return m_specialAudioNames;
        }

        /// <summary>
        /// Selects the first match by name, ignoring case. It passes the position in the name list,
        /// not the id from m_specialAudioIds. With no match, nothing is selected.
        /// </summary>
        public void SetSpecialAudioDevice(string name)
        {
            GetSpecialAudioDevices();
            for (int i = 0; i < m_specialAudioNames.Length; i++)
            {
                if (string.Compare(name, m_specialAudioNames[i], true) == 0)
                {
                    this.m_usb.SelectSpecialAudioDevice(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Applies the special settings stored in CtiManager.ClientSettings.
        /// </summary>
        public void SetSpecialAudioConfig()
        {
            string[] special = CtiManager.ClientSettings.SpecialSettings;
            SetSpecialAudioConfig(special);
        }

        /// <summary>
        /// Runs only with more than 9 entries and a non-empty special audio name, which is read
        /// from CtiManager.cygnusSettings and not from the settings passed to Open. After a
        /// successful config it reads hook availability again, then lets the device name pick the
        /// entry that decides hook control.
        /// </summary>
        internal void SetSpecialAudioConfig(string[] special)
        {
            try
            {
                string curSAName = CtiManager.cygnusSettings.SpecialAudioName;
                // SpecialAudioName defines the type of special audio being used
                if (special != null && special.Length > 9
                    && !string.IsNullOrEmpty(curSAName))
                {
                    // The 11-placeholder format reads special[10], so it is used only when the
                    // array is longer than 10.
                    if (special.Length > 10)
                    {
                        Log("SetSpecialAudioConfig {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9} {10}", special);
                    }
                    else
                    {
                        Log("SetSpecialAudioConfig {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}", special);
                    }
                    int result = this.m_usb.SetSpecialAudioDeviceConfig(special);
                    if (result != CygnusError.TERR_NONE)
                    {
                        Log("SetSpecialAudioConfig Error: {0}", Convert.ToString(result, 0x10));
                    }
                    else
                    {
                        int avail = 0;
                        this.m_telBasic.GetPhoneOperateHookAvailability(out avail);
                        m_canHook = (avail == 0);
                        if (m_canHook && !string.IsNullOrEmpty(curSAName))
                        {
                            // Uppercasing makes the name checks ignore case. The checks run in
                            // order, UTR, then CS, then PHONE, so a name containing both "CS" and
                            // "PHONE" uses the CS entry.
                            curSAName = curSAName.ToUpper();
                            string hook = string.Empty;
                            if (curSAName.IndexOf("UTR") >= 0)
                            {
                                // Title should contain UTR720, UTR215 or UTR210
                                if (!string.IsNullOrEmpty(special[9]))
                                {
                                    hook = special[9];
                                }
                            }
                            else if (curSAName.IndexOf("CS") >= 0)
                            {
                                // check for CS520 or CS530
                                if (!string.IsNullOrEmpty(special[1]))
                                {
                                    hook = special[1];
                                }
                            }
                            else if (curSAName.IndexOf("PHONE") >= 0)
                            {
                                // For phone adapter, determine IsHookControl setting based on
                                // max gain being '0'
                                // Title should contain UC-2000, etc.
                                if (!string.IsNullOrEmpty(special[1]))
                                {
                                    hook = special[1];
                                }
                            }
                            // Hook control stays on only when the chosen entry is exactly "0". For
                            // example, a UTR name with special[9] = "1" turns it off. A name
                            // matching none of the checks leaves hook empty, which also turns it
                            // off.
                            m_canHook = hook.Equals("0");
                        }
                        Log("SetSpecialAudioConfig Hook Control {0}", m_canHook);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("SetSpecialAudioConfig Error: {0}", ex.Message);
                Log(ex.StackTrace);
            }
        }

        public virtual CtiUser CurrentUser
        {
            get
            {
                return m_curUser;
            }
            set
            {
                m_curUser = value;
            }
        }

        /* 
         * CtiDevice implementations
         */
        public ElriNia.DeviceDescriptor Descriptor
        {
            // Creates an empty descriptor on first access, so the getter never returns null. The
            // setter can still store null.
            get
            {
                if (m_desc == null)
                {
                    m_desc = new DeviceDescriptor();
                }
                return m_desc;
            }
            set
            {
                m_desc = value;
            }
        }

        /// <summary>
        /// Always 0 for this device.
        /// </summary>
        public int DeviceID
        {
            get
            {
                return 0;
            }
        }

        public string DeviceName
        {
            get
            {
                return Descriptor.Name;
            }
        }

        /// <summary>
        /// Computed on each read from m_sipOnly and IsAnalog, both set during Open. SIP-only
        /// devices report no call control. Analog extensions get a smaller set without DSS, video,
        /// collaboration, data conference, BLF or call-limit features.
        /// </summary>
        public TelephonyFeatures SupportedFeatures
        {
            get
            {
                TelephonyFeatures ret = TelephonyFeatures.None;
                if (!m_sipOnly)
                {
                    if (IsAnalog)
                    {
                        ret = TelephonyFeatures.Forward | TelephonyFeatures.AcdLogIn | TelephonyFeatures.Conference | TelephonyFeatures.DoNotDisturb |
                            TelephonyFeatures.Hold | TelephonyFeatures.Mute | TelephonyFeatures.Speaker | TelephonyFeatures.ProgramSpeedDial |
                            TelephonyFeatures.Transfer | TelephonyFeatures.VoiceMail |
                            TelephonyFeatures.MakeCallWithOffering | (TelephonyFeatures.Ringing3 | TelephonyFeatures.Ringing1);
                    }
                    else
                    {
                        ret = TelephonyFeatures.Forward | TelephonyFeatures.AcdLogIn | TelephonyFeatures.Conference | TelephonyFeatures.DoNotDisturb |
                            TelephonyFeatures.DSSKeys | TelephonyFeatures.Hold | TelephonyFeatures.Mute | TelephonyFeatures.Speaker | TelephonyFeatures.ProgramSpeedDial |
                            TelephonyFeatures.Transfer | TelephonyFeatures.VoiceMail | TelephonyFeatures.MakeCallWithOffering |
                            TelephonyFeatures.VideoCall | TelephonyFeatures.Video | TelephonyFeatures.Whiteboard | TelephonyFeatures.ScreenShot |
                            TelephonyFeatures.Collaboration | TelephonyFeatures.DataConference | TelephonyFeatures.DataReceive | 
                            TelephonyFeatures.BLF | TelephonyFeatures.Extended | TelephonyFeatures.ManageCallLimit |
                            (TelephonyFeatures.Ringing3 | TelephonyFeatures.Ringing1);
                    }
                }
                else
                {
                    ret = TelephonyFeatures.NoCallControl | TelephonyFeatures.Speaker | TelephonyFeatures.ProgramSpeedDial;
                }
                return ret;
            }
        }

        public TelephonyFeatures FeatureMask
        {
            get { return m_FeatureMask; }
        }

        public CallDescriptor CurrentCall
        {
            get
            {
                return m_curCall;
            }
        }

        public CallDescriptor ActiveCall
        {
            get
            {
                return m_actCall;
            }
        }

        public CallDescriptor ConsultCall
        {
            get
            {
                return m_consultCall;
            }
        }

        public CallDescriptor ConferenceCall
        {
            get
            {
                return m_confCall;
            }
        }

        public CallDescriptor TransferCall
        {
            get
            {
                return m_xferCall;
            }
        }

        public int CallCount
        {
            get
            {
                // Counts the entries in m_calls at the moment it is read.
                return m_calls.Count;
            }
        }

        public ForwardStates ForwardState
        {
            get
            {
                return m_fwdState;
            }
        }

        public string ForwardDestination
        {
            get
            {
                return m_fwdDest;
            }
        }

        public int LineKeyCount
        {
            get
            {
                // LineKeyCount, ButtonCount and SpeedDialCount all return 0; the key layout is
                // held in m_lamps instead.
                return 0;
            }
        }

        public int ButtonCount
        {
            get
            {
                return 0;
            }
        }

        public int SpeedDialCount
        {
            get
            {
                return 0;
            }
        }
    };
}
