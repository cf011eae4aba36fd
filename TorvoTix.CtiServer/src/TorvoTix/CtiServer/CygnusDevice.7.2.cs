/*
 * Connects a CygnusDevice to the phone system, disconnects it again, and exposes its audio
 * devices, key lamps and state as properties. Open runs in a fixed order. It picks SIP-only and
 * phone-type options, initializes the basic telephony layer until that succeeds once, sets SIP
 * encryption, and logs in in CTI or softphone mode. It then calls waitForReply until replyPending
 * drops to zero, and only after a successful login starts the call-event thread and sets up
 * recording, video, collaboration, data conference, add-on key modules, ACD, voicemail and the
 * lamp table. FetchButtonInfo rebuilds m_lamps from the phone's button report and runs again from
 * InstallAddOns when the modules change. The audio methods cache device name and ID arrays that
 * Open and SetAudioDevice share.
 */
using System;
using System.Collections.Generic;
using TorvoTix.UdpEvent;
using System.Threading;
using ElriNia;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice
        : MarshalByRefObject,
        SelteLioDevice,
        DeviceEventHandler,
        BlfHandler,
        IVideoDevice,
        ICollaboration,
        IAudioDevice,
        IDataConference,
        IVoiceMail
    {
        /// <summary>
        /// Returns m_loggedIn, so a failed login, a missed reply or an exception yields false, and
        /// the error code is also published through CtiManager.lastError. The settings object is
        /// changed in place: an empty CtiExtension is filled from Extension, and RingVolume is
        /// capped at 9.
        /// </summary>
        public bool Open(ElriNia.CygSettings settings)
        {
            // err carries the most recent call result to the end of the method, where it is logged
            // and copied to CtiManager.lastError if no earlier error was stored there.
            int err = 0;
            try
            {
                int sipenc = 0;
                m_sipOnly = false;
                // SIP-only applies only outside CTI mode. With CtiMode set, SipOnly is ignored,
                // m_sipOnly stays false and SupportedFeatures reports the full mask.
                if (settings.SipOnly && (!settings.CtiMode))
                {
                    sipenc = 1;
                    m_sipOnly = true;
                }
                m_phoneSpec = settings.PhoneType;
                m_ctiMode = settings.CtiMode;
                myIP = settings.LocalIP;
                LogUtil.Log("Open: Cygnus IP: {0} SipOnly: {1} SIP: {2} CTI: {3} SystemMode: {4}",
                    settings.ServerIP, settings.SipOnly, settings.SipPort, settings.CtiPort, settings.SystemMode);
                LogUtil.Log("Open: Local IP: {0} MAC {1}", settings.LocalIP, settings.LocalMAC);
                LogUtil.Log("Open: PhoneType = {0}", m_phoneSpec);
                // Phone types starting with "AJ" put the AM/PM marker before the hour. In an
                // English culture, 3:05 PM on March 7 shows as "03-7 <day> PM 3:05" here and "03-7
                // <day> 3:05PM" in the other branch.
                if (m_phoneSpec.StartsWith("AJ"))
                {
                    m_timeFormat = "MM-d ddd tt h:mm";
                    m_isJapan = true;
                }
                else
                {
                    m_timeFormat = "MM-d ddd h:mmtt";
                    m_isJapan = false;
                    // This branch is reached only for types not starting with "AJ", so m_isAspire
                    // is set only for types beginning with "B".
                    if (m_phoneSpec.StartsWith("B"))
                    {
                        m_isAspire = true;
                    }
                }

                sipenc = 0;
                if (!settings.ShowE911 || settings.PhoneType.StartsWith("AJ"))
                {
                    sipenc = 0;
                }
                // m_initDone is set before the attempt and cleared again if Initialize fails, so a
                // later Open retries. The audio option is chosen before Initialize runs, and its
                // failures or exceptions are only logged. sipenc is 0 at the Initialize call,
                // because it is reset above whatever the settings say.
                if (!m_initDone)
                {
                    m_initDone = true;
                    try
                    {
                        if (CtiManager.coreAudio)
                        {
                            err = 0;
                            // Core Audio is requested only when the OS major version is above 5
                            // and the settings ask for it. Per the log text, option 1 is Core
                            // Audio and 0 is DirectSound.
                            if (OSVersionInfo.MajorVersion > 5 && settings.UseCoreAudio)
                            {
                                LogUtil.Log("CgyCmn.SetAudioOption(CoreAudio)");
                                err = CygnusCommon.SetAudioOption(1);
                            }
                            else
                            {
                                LogUtil.Log("CygCmn.SetAudioOption(DirectSound)");
                                err = CygnusCommon.SetAudioOption(0);
                            }
                            if (err != 0)
                            {
                                LogUtil.Log("   SetAudioOption failed: 0x{0}", Convert.ToString(err, 16));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("CygnusDevice.Open:  Error setting audio option on CygCmn: {0}", ex.Message);
                    }
                    // On failure Open returns at once, before any login. m_opened is left as it
                    // was and the end-of-method bookkeeping is skipped.
                    err = m_telBasic.Initialize(sipenc);
                    if (err != 0)
                    {
                        LogUtil.Log(String.Format("TellaViaBasic.Initialize Failed {0}", Convert.ToString(err, 16)));
                        CtiManager.lastError = err;
                        m_initDone = false;
                        return false;
                    }
                }
                // Unlike the one-time initialization, encryption is taken from SipEncrypt and
                // applied on every Open.
                sipenc = 0;
                if (settings.SipEncrypt)
                {
                    sipenc = 1;
                }
                Log("CygnusDevice.Open SIP Encrypt = {0}", settings.SipEncrypt);
                m_telExpand.SetEncryption(sipenc);
                // replyPending is raised before any login request so the wait loop below has a
                // reply to wait for.
                replyPending = 1;
                m_msgWait = false;

                if (m_ctiMode)
                {
                    // In CTI mode hook control is never offered, and the CtiExtension (defaulting
                    // to Extension) becomes the device number. A login error is recorded but
                    // leaves replyPending at 1; the wait loop is then skipped because err is
                    // nonzero.
                    m_canHook = false;
                    if (String.IsNullOrEmpty(settings.CtiExtension))
                    {
                        settings.CtiExtension = settings.Extension;
                    }
                    Log(String.Format("Open {0} in CTI Mode", settings.CtiExtension));
                    m_desc.Number = settings.CtiExtension;
                    m_desc.Name = String.Format("Extension {0}", m_desc.Number);
                    err = m_telBasic.LoginByCti(settings.CtiExtension, settings.UserName, settings.Password, settings.LocalMAC);
                    if (err != 0)
                    {
                        CtiManager.lastError = err;
                        Log(String.Format("LoginByCti Error: {0}", Convert.ToString(err, 16)));
                    }
                }
                else
                {
                    // Finds the cached audio name that matches settings.AudioDeviceName
                    // case-insensitively and parses its ID string into inx. With no match, or an
                    // ID that does not parse, inx stays 0.
                    GetAudioDeviceNames();
                    int inx = 0;
                    if (m_audioNames != null)
                    {
                        for (int i = 0; i < m_audioNames.Length; ++i)
                        {
                            if (String.Compare(settings.AudioDeviceName, m_audioNames[i], true) == 0)
                            {
                                Int32.TryParse(m_audioIds[i], out inx);
                                break;
                            }
                        }
                    }
                    m_validWaveFmt = true;
                    // SelectAudioDevice is called only when inx is below the ID count. For
                    // example, with three devices and a matching ID of "2", inx is 2 and device 2
                    // is selected.
                    if (m_audioIds != null && m_audioIds.Length > inx)
                    {
                        Log("CynusDevice.Open:  SelectAudioDevice({0}:{1})", m_audioNames[inx], settings.AudioDeviceName);
                        m_usb.SelectAudioDevice(inx);
                    }
                    int cph;
                    // A hook-availability value of 0 means the software can operate the hook. The
                    // return code left in err is replaced by the softphone login below.
                    err = m_telBasic.GetPhoneOperateHookAvailability(out cph);
                    m_canHook = (cph == 0);
                    Log("CygnusDevice.Open:  Can Control Hook = {0}", m_canHook);
                    // The special device is chosen only when a name is configured, and its config
                    // is applied only when more than nine entries are present, the same length
                    // rule SetSpecialAudioConfig checks.
                    if (!String.IsNullOrEmpty(settings.SpecialAudioName))
                    {
                        SetSpecialAudioDevice(settings.SpecialAudioName);
                        if (settings.SpecialSettings != null && settings.SpecialSettings.Length > 9)
                        {
                            SetSpecialAudioConfig(settings.SpecialSettings);
                        }
                    }

                    // The device number falls back to the user name when no extension is given,
                    // while the login call still receives the raw Extension value.
                    if (!String.IsNullOrEmpty(settings.Extension))
                    {
                        m_desc.Number = settings.Extension;
                    }
                    else
                    {
                        m_desc.Number = settings.UserName;
                    }
                    m_desc.Name = String.Format("Extension {0}", m_desc.Number);
                    sipenc = 0;
                    Log(String.Format("Open {0} in Softphone Mode", settings.Extension));
                    replyPending = 1;
                    // On a login error replyPending is cleared, so both the wait loop and the
                    // post-login setup are skipped.
                    err = m_telBasic.LoginBySoftPhone(settings.UserName, settings.Password, settings.Extension, settings.LocalMAC);
                    if (err != 0)
                    {
                        CtiManager.lastError = err;
                        Log(String.Format("LoginBySoftphone Error: {0}", Convert.ToString(err, 16)));
                        replyPending = 0;
                    }
                }
                // Waits for the login reply up to seven times: wait starts at 6 and the loop
                // breaks once it falls below zero. If a reply sets needOverride, LoginOverride is
                // sent, replyPending is raised again and the count restarts at 6. A nonzero result
                // from LoginOverride ends the loop.
                int wait = 6;
                while (replyPending != 0 && err == 0)
                {
                    waitForReply();
                    --wait;
                    if (needOverride)
                    {
                        replyPending = 1;
                        err = m_telBasic.LoginOverride(0);
                        needOverride = false;
                        wait = 6;
                    }
                    if (wait < 0) break;
                }
                // Post-login setup runs only when the reply arrived and m_loggedIn is true;
                // otherwise Open falls through and returns false.
                if (replyPending == 0 && m_loggedIn)
                {
                    // A new dispatch thread is created only if none is alive, so repeated Opens
                    // reuse a running one. As a background thread it does not keep the process
                    // alive.
                    if (m_callQThread == null || !m_callQThread.IsAlive)
                    {
                        m_callQThread = new Thread(CallEventDispatch);
                        m_callQThread.IsBackground = true;
                        m_callQThread.Name = "CallEventDispatch";
                        m_callQThread.Start();
                    }
                    m_recordOK = InitRecord();
                    // Video is skipped only when both CtiOnly and CtiMode are set.
                    if (settings.CtiOnly && settings.CtiMode)
                    {
                        m_videoOK = false;
                    }
                    else
                    {
                        m_videoOK = InitVideo();
                    }
                    // Collaboration needs a Japanese phone type or the RtcAvailable license bit, a
                    // setup that is not CTI-only, and an OS version of 6.0 or lower. On major
                    // above 6, or major 6 with minor above 0, m_collabOK is false.
                    if (m_isJapan || ((settings.License & LicenseSettings.RtcAvailable) != 0))
                    {
                        if (!settings.CtiOnly)
                        {
                            if (System.Environment.OSVersion.Version.Major > 6 || (System.Environment.OSVersion.Version.Major == 6 && System.Environment.OSVersion.Version.Minor > 0))
                            {
                                m_collabOK = false;
                            }
                            else
                            {
                                m_collabOK = InitRtc();
                            }
                        }
                        else
                        {
                            m_collabOK = false;
                        }
                    }
                    else
                    {
                        m_collabOK = false;
                    }

                    // When either add-on module is configured, a half-second pause comes before
                    // data-conference setup, and another follows each module install.
                    if (settings.OptionModule || settings.DssModule) System.Threading.Thread.Sleep(500);
                    if (m_dataConf != null && !settings.CtiOnly)
                    {
                        m_dcOK = InitDataConf();
                    }
                    // The module flags are recorded so InstallAddOns can later compare against
                    // them.
                    m_dss60 = settings.DssModule;
                    m_opt16 = settings.OptionModule;
                    if (settings.OptionModule)
                    {
                        // Option module type 2 is used for "AJ" and "B" phone types, and type 1
                        // for the rest, here and in InstallAddOns.
                        if (m_phoneSpec.StartsWith("AJ") || m_phoneSpec.StartsWith("B"))
                        {
                            err = m_telExpand.InstallOptionPKey(2);
                        }
                        else
                        {
                            err = m_telExpand.InstallOptionPKey(1);
                        }
                        System.Threading.Thread.Sleep(500);
                        Log("   Install Option Module Result {0}", Convert.ToString(err, 16));
                    }
                    if (settings.DssModule)
                    {
                        // The DSS console is installed with argument 17, the same value
                        // InstallAddOns uses.
                        err = m_telExpand.InstallConsolePKey(17);
                        Log("   Install DSS Console Result {0}", Convert.ToString(err, 16));
                        System.Threading.Thread.Sleep(500);
                    }
                    // Ring volume is set only in softphone mode, through volume selector 3. Values
                    // above 9 are capped and written back into settings, so 12 becomes 9.
                    if (!m_ctiMode)
                    {
                        if (settings.RingVolume > 9)
                        {
                            settings.RingVolume = 9;
                        }
                        Log("CygnusDevice.Open:  Set ring volume to {0}", settings.RingVolume);
                        m_telExpand.SetVolume(3, settings.RingVolume);
                    }
                    // In CTI mode, status messages are requested and the reply is awaited only if
                    // the call succeeded. The out parameter overwrites replyPending with the value
                    // the call reports.
                    if (settings.CtiMode)
                    {
                        replyPending = 1;
                        err = m_telExpand.PhoneSetStatusMessages(PHONE_STATES_NORMAL, BUTTON_MODES_NORMAL, 1, out replyPending);
                        if (err != 0)
                        {
                            Log("PhoneSetStatusMessages failed " + Convert.ToString(err, 16));
                        }
                        else
                        {
                            waitForReply();
                        }
                    }
                    // ACD status is requested only after a successful initialization. Errors from
                    // either step are only logged, but they remain in err for the final result
                    // code.
                    err = m_cygAcd.InitializeAcd();
                    if (err != 0)
                    {
                        Log("CygnusDevice.Open:  Unable to Initialize ACD {0}", Convert.ToString(err, 16));
                    }
                    else
                    {
                        Log("CygnusDevice.Open:  ACD Init OK");
                        err = m_cygAcd.GetAcdStatus();
                    }
                    // Voicemail is initialized only when the voicemail object exists and the
                    // license has the VoiceMailAvailable bit. The outcome is logged but does not
                    // change Open's return value.
                    if (m_cygVm != null)
                    {
                        if ((settings.License & LicenseSettings.VoiceMailAvailable) != 0)
                        {
                            if (InitVMail())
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
                    // The lamp table is built last, after the add-on modules are installed, so
                    // their keys are included.
                    FetchButtonInfo();
                }
            }
            catch (Exception er)
            {
                // An exception skips the rest of setup but not the bookkeeping below, so the
                // result still depends on whether m_loggedIn was already set.
                Log(String.Format("Open Error: {0}", er.Message));
                Log(er.StackTrace);
            }
            // m_opened mirrors m_loggedIn. Lamp events queued in m_pendLamps are replayed only
            // after a successful login, and the queue is cleared either way so they are not
            // replayed by a later Open.
            m_opened = m_loggedIn;
            if (m_opened)
            {
                UpdateFeatureMask(false);
                // TimeHandler first fires after one second and then every second. A new timer is
                // created on each successful Open.
                m_timeHandler = new System.Threading.Timer(TimeHandler, String.Empty, 1000, 1000);
                for (int i = 0; i < m_pendLamps.Count; ++i)
                {
                    OnPhoneStatusKeyLamp(m_pendLamps[i]);
                }
                if (m_ctiMode)
                {
                    // CTI mode refreshes all lamps after the queued ones are replayed.
                    refreshLamps();
                }
            }
            m_pendLamps.Clear();
            // An error already stored in CtiManager.lastError is kept; err fills it only while it
            // is still 0.
            if (CtiManager.lastError == 0)
            {
                CtiManager.lastError = err;
            }
            replyPending = 0;
            Log("CygnusDevice.Open Result = {0}", Convert.ToString(err, 16));
            return m_loggedIn;
        }

        /// <summary>
        /// Runs the teardown only when logged in. m_loggedIn is cleared first, then video,
        /// recording and collaboration shut down. An active data conference is ended before the
        /// conference object shuts down, and Logout is sent and its reply awaited. An exception
        /// skips the remaining steps, and m_opened is cleared in every case.
        /// </summary>
        public void Close()
        {
            Log("Close Device");
            if (m_loggedIn)
            {
                m_loggedIn = false;
                try
                {
                    m_videoOK = false;
                    m_video.ShutdownVideo(0);
                    m_record.Shutdown(0);
                    m_collab.LcClose(0);
                    if (m_cygVm != null)
                    {
                        // For voicemail, only the availability flag is cleared.
                        m_vmAvail = false;
                    }
                    if (m_dataConf != null && m_dcOK)
                    {
                        if (m_dcActive)
                        {
                            OnConfEnd();
                        }
                        m_dataConf.Shutdown(0);
                        m_dcOK = false;
                    }
                    // replyPending is raised before Logout so waitForReply has a reply to wait
                    // for, and cleared directly if Logout fails.
                    replyPending = 1;
                    int err = m_telBasic.Logout();
                    if (err != 0)
                    {
                        replyPending = 0;
                        Log("CygnusDevice.Close:  Logout failed 0x{0}", Convert.ToString(err, 16));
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
        /// Callers can set IsOpen directly, without going through Open or Close.
        /// </summary>
        public bool IsOpen { get { return m_opened; } set { m_opened = value; } }

        /// <summary>
        /// Requires both the open flag and a live login, so it turns false as soon as Close clears
        /// m_loggedIn.
        /// </summary>
        public bool IsOnline { get { return (m_opened && m_loggedIn); } }

        /// <summary>
        /// Compares the requested module states with those recorded by Open or a previous call, and
        /// installs or uninstalls only the ones that differ. For example, going from opt16=false,
        /// dss60=true to opt16=true, dss60=true installs only the option module. The new flags are
        /// stored even if an install fails, and the lamp table is rebuilt only when something
        /// changed.
        /// </summary>
        public void InstallAddOns(bool opt16, bool dss60)
        {
            bool change = false;
            int err;
            if (opt16 != m_opt16)
            {
                change = true;
                if (opt16)
                {
                    err = m_telExpand.InstallOptionPKey((m_phoneSpec.StartsWith("AJ") || m_phoneSpec.StartsWith("B")) ? 2 : 1);
                    Log("   Install Option Module Result {0}", Convert.ToString(err, 16));
                }
                else
                {
                    err = m_telExpand.UninstallOptionPKey();
                    Log("   Uninstall Option Module Result {0}", Convert.ToString(err, 16));
                }
            }
            if (dss60 != m_dss60)
            {
                change = true;
                if (dss60)
                {
                    err = m_telExpand.InstallConsolePKey(17);
                    Log("   Install DSS Console Result {0}", Convert.ToString(err, 16));
                }
                else
                {
                    err = m_telExpand.UninstallConsolePKey();
                    Log("   Uninstall DSS Console Result {0}", Convert.ToString(err, 16));
                }
            }
            // Unlike Open, no pause follows these install calls before FetchButtonInfo queries the
            // buttons.
            m_opt16 = opt16; m_dss60 = dss60;
            if (change) FetchButtonInfo();
        }

        /// <summary>
        /// Rebuilds m_lamps from the three parallel arrays PhoneGetButtonInfo returns: key numbers,
        /// type codes and descriptions. The message-waiting lamp is always put back as the first
        /// entry, and m_headsetKey is reset to -1 until a headset code is found. A cast or index
        /// error is caught and logged, keeping the lamps added up to that point.
        /// </summary>
        public void FetchButtonInfo()
        {

            m_lamps.Clear();
            m_lamps.Add(m_MWLamp);
            object btncts, btntypes, msgs;
            btncts = null; btntypes = null; msgs = null;
            m_headsetKey = -1;
            m_telExpand.PhoneGetButtonInfo(out btncts, out btntypes, out msgs);
            // When the phone returns no key numbers, the list holds only the message-waiting lamp.
            if (btncts != null)
            {
                 try
                 {
                    string[] btns = (string[])btntypes;
                    int[] cnt = (int[])btncts;
                    string[] desc = (string[])msgs;
                    KeyLamp key = null;
                    int ctv = 0;
                    ButtonIds btid;
                    DeviceTypes dt = DeviceTypes.Button;
                    Log("Phone Button Count = {0}", cnt.Length);
                    // The loop runs over the type array and uses the same index into the count and
                    // description arrays.
                    for (int i = 0; i < btns.Length; ++i)
                    {
                        key = null;
                        dt = DeviceTypes.Unknown;
                        ctv = cnt[i];
                        // btid is used only in the ACD log lines: key number 1 maps to ButtonIds
                        // value 49, 2 to 50, and so on.
                        btid = (ButtonIds)(ctv - 1 + 49);
                        // Entries with a key number of 0 or less are skipped entirely.
                        if (ctv > 0)
                        {
                            // Type codes are compared case-sensitively: "*01" is Call, "1" and
                            // "01" are Key, "*03" is SpeedDial and "*04" is AudioPath. Code "05"
                            // stores the array index, not the key number, as the headset key.
                            if (String.Compare("*01", btns[i]) == 0) dt = DeviceTypes.Call;
                            else if (String.Compare("1", btns[i]) == 0) dt = DeviceTypes.Key;
                            else if (String.Compare("*03", btns[i]) == 0) dt = DeviceTypes.SpeedDial;
                            else if (String.Compare("01", btns[i]) == 0) dt = DeviceTypes.Key;
                            else if (String.Compare("*04", btns[i]) == 0) dt = DeviceTypes.AudioPath;
                            else if (String.Compare("05", btns[i]) == 0)
                            {
                                m_headsetKey = i;
                                Log("FetchButtonInfo:  Found headset key on {0}", i);
                            }
                            else if (String.Compare(btns[i], ACDLOGIN, true) == 0)
                            {
                                m_acdCommands |= AcdButtons.DirectLogin;
                                loginKey = ctv;
                                LogUtil.Log("{0} ACD Login Key = {1}", m_desc.Number, btid);
                            }
                            else if (String.Compare(btns[i], ACDOFFDUTY, true) == 0)
                            {
                                m_acdCommands |= AcdButtons.Rest;
                                LogUtil.Log("{0} ACD Off Duty Key = {1}", m_desc.Number, btid);
                                restKey = ctv;
                            }
                            else if (String.Compare(btns[i], ACDWRAPUP, true) == 0)
                            {
                                m_acdCommands |= AcdButtons.WrapUp;
                                LogUtil.Log("{0} ACD Wrapup Key = {1}", m_desc.Number, btid);
                                wrapKey = ctv;
                            }
                            else if (String.Compare(btns[i], ACDEMERGENCYCALL, true) == 0)
                            {
                                m_acdCommands |= AcdButtons.EmergencyCall;
                                LogUtil.Log("{0} ACD Emergency Key = {1}", m_desc.Number, btid);
                                emgKey = ctv;
                            }
                            if (dt == ElriNia.DeviceTypes.Button || dt == ElriNia.DeviceTypes.Expansion)
                            {
                                Log(String.Format("FetchButtonInfo: Ignore Lamp {0} type {1} desc {2}",
                                    cnt[i], btns[i], desc[i]));
                            }
                            else
                            {
                                // Key numbers at or above DSS_MASK are moved into a range starting
                                // at 40; for example, DSS_MASK + 3 becomes 43. Lamps are matched
                                // on this adjusted number.
                                if (ctv >= DSS_MASK)
                                {
                                    ctv -= DSS_MASK;
                                    ctv += 40;
                                }
                                // An existing lamp with the same adjusted number is reused, so
                                // duplicate entries update one lamp and the last entry's type,
                                // code and description win.
                                foreach (KeyLamp kl in m_lamps)
                                {
                                    if (kl.KeyNumber == ctv)
                                    {
                                        key = kl;
                                        break;
                                    }
                                }
                                if (key == null)
                                {
                                    key = new KeyLamp();
                                    key.KeyNumber = ctv;
                                    key.KeyType = dt;
                                    if (desc[i] != null)
                                    {
                                        key.Description = desc[i];
                                    }
                                    Log("FetchButtonInfo:  Add Lamp kind {0}: {1}", btns[i], key.ToString());
                                    m_lamps.Add(key);
                                }
                                key.KeyType = dt;
                                key.Code = btns[i];
                                // A missing description or "000" becomes empty. For Key and
                                // SpeedDial lamps, a three-character description starting with '0'
                                // drops that zero, so "012" shows as "12".
                                if (desc[i] == null || desc[i].Equals("000"))
                                {
                                    key.Description = string.Empty;
                                }
                                else
                                {
                                    key.Description = desc[i];
                                    if (key.KeyType == DeviceTypes.Key || key.KeyType == DeviceTypes.SpeedDial)
                                    {
                                        if (desc[i].Length == 3 && desc[i][0] == '0')
                                        {
                                            key.Description = desc[i].Substring(1);
                                        }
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
        /// Passes 1 to SetTalkMode for headset and 0 otherwise. m_autoHead changes only when the
        /// call returns 0, and an exception returns false.
        /// </summary>
        public bool SetUseHeadset(bool headset)
        {
            bool ok = false;
            try
            {
                int mode = 0;
                if (headset) mode = 1;
                int err = m_telExpand.SetTalkMode(mode);
                ok = (err == 0);
                if(ok)
                {
                m_autoHead = headset;
                }
            }
            catch (Exception ex)
            {
                Log("SetTalkMode Error: " + ex.Message);
            }
            return ok;
        }

        #region Audio Device Management 

        /// <summary>
        /// Queries the USB layer only on the first call and caches names and IDs in two parallel
        /// arrays; later calls return the cache unchanged. A name with '#' after its first
        /// character is cut there, so "Headset#2" becomes "Headset", while a '#' at position 0 is
        /// kept.
        /// </summary>
        public string[] GetAudioDeviceNames()
        {
            if (m_audioNames == null)
            {
                object ids = new object();
                object names = new object();
                m_usb.GetAudioDeviceList(out ids, out names);
                m_audioNames = (string[])names;
                m_audioIds = (string[])ids;
                int pos;
                for (int i = 0; i < m_audioNames.Length; ++i)
                {
                    pos = m_audioNames[i].IndexOf('#');
                    if (pos > 0)
                    {
                        m_audioNames[i] = m_audioNames[i].Substring(0, pos);
                    }
                    Log(String.Format("Audio ID {0} = {1}", m_audioIds[i], m_audioNames[i]));
                }
            }
            return m_audioNames;
        }

        /// <summary>
        /// Matches the name case-insensitively against the cached list and selects the first match
        /// by its ID string converted to an integer. When nothing matches, the method only logs.
        /// </summary>
        public void SetAudioDevice(string name)
        {
            Log("CygnusDevice.SetAudioDevice({0})", name);
            bool set = false;
            GetAudioDeviceNames();
            if (m_audioNames != null)
            {
                for (int i = 0; i < m_audioNames.Length; ++i)
                {
                    if (String.Compare(name, m_audioNames[i], true) == 0)
                    {
                        Log("SelectAudioDevice({0})", name);
                        m_usb.SelectAudioDevice(Convert.ToInt32(m_audioIds[i]));
                        set = true;
                        break;
                    }
                }
            }
            if (!set)
            {
                Log("CygnusDevice.SetAudioDevice:  Unable to find device by name");
            }
        }

        /// <summary>
        /// Refreshes the special device lists on every call. A null name list becomes an empty
        /// array so callers can loop over the result. Errors are logged, and the names stored
        /// before the error are returned.
        /// </summary>
        public string[] GetSpecialAudioDevices()
        {
            try
            {
                object ids, names;
                m_usb.GetSpecialAudioDeviceList(out ids, out names);
                if (ids == null) m_specialAudioIds = null;
                else m_specialAudioIds = (string[])ids;
                if (names == null) m_specialAudioNames = new string[0];
                else m_specialAudioNames = (string[])names;
                for (int i = 0; i < m_specialAudioNames.Length; ++i)
                {
                    Log(String.Format("Special Audio ID {0} = {1}", m_specialAudioIds[i], m_specialAudioNames[i]));
                }
            }
            catch (Exception ex)
            {
                Log("GetSpecialAudioDevices Error: {0}", ex.Message);
            }
            return m_specialAudioNames;
        }

        /// <summary>
        /// Selects the first matching special device by its position in the name list, not by its
        /// ID, and does nothing when no name matches.
        /// </summary>
        public void SetSpecialAudioDevice(string name)
        {
            GetSpecialAudioDevices();
            for (int i = 0; i < m_specialAudioNames.Length; ++i)
            {
                if (String.Compare(name, m_specialAudioNames[i], true) == 0)
                {
                    m_usb.SelectSpecialAudioDevice(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Reapplies the special audio settings held in CtiManager.ClientSettings.
        /// </summary>
        public void SetSpecialAudioConfig()
        {
            string[] special = CtiManager.ClientSettings.SpecialSettings;
            SetSpecialAudioConfig(special);
        }

        /// <summary>
        /// Applies the array only when it has more than nine entries and CtiManager.cygnusSettings
        /// names a special device. An eleventh value is logged only when the array is longer than
        /// CRM_CODE.
        /// </summary>
        internal void SetSpecialAudioConfig(string[] special)
        {
            try
            {
                string aud = CtiManager.cygnusSettings.SpecialAudioName;
                if (special != null && special.Length > 9 && !String.IsNullOrEmpty(aud))
                {
                    if (special.Length > CRM_CODE)
                    {
                        Log("SetSpecialAudioConfig {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9} {10}", special);
                    }
                    else
                    {
                        Log("SetSpecialAudioConfig {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}", special);
                    }

                    int err = m_usb.SetSpecialAudioDeviceConfig(special);
                    if (err != 0)
                    {
                        Log("SetSpecialAudioConfig Error: {0}", Convert.ToString(err, 16));
                    }
                    else
                    {
                        // After a successful apply, hook control is read again. If it is
                        // available, an entry picked by the upper-cased device name decides it:
                        // index 9 for names containing "UTR" (checked first), index 1 for "CS" or
                        // "PHONE". Hook control stays on only when that entry is "0", and is off
                        // when no name rule matches.
                        int cph;
                        m_telBasic.GetPhoneOperateHookAvailability(out cph);
                        m_canHook = (cph == 0);
                        if (m_canHook && !String.IsNullOrEmpty(aud))
                        {
                            aud = aud.ToUpper();
                            string phconfig = String.Empty;
                            if (aud.IndexOf("UTR") >= 0)
                            {
                                if (!String.IsNullOrEmpty(special[9]))
                                {
                                    phconfig = special[9];
                                }
                            }
                            else if (aud.IndexOf("CS") >= 0)
                            {
                                if (!String.IsNullOrEmpty(special[1]))
                                {
                                    phconfig = special[1];
                                }
                            }
                            else if (aud.IndexOf("PHONE") >= 0)
                            {
                                if (!String.IsNullOrEmpty(special[1]))
                                {
                                    phconfig = special[1];
                                }
                            }

                            if (phconfig.Equals("0")) m_canHook = true;
                            else m_canHook = false;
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

        #endregion

        public virtual ElriNia.CtiUser CurrentUser
        {
            get { return m_curUser; }
            set { m_curUser = value; }
        }

        /// <summary>
        /// Creates an empty descriptor on the first read if none is set, and a null stored through
        /// the setter is replaced on the next read.
        /// </summary>
        public ElriNia.DeviceDescriptor Descriptor
        {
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
        /// DeviceID, LineKeyCount, ButtonCount and SpeedDialCount are fixed at 0, and ExtendedLamps
        /// is null; lamps are exposed only through LocalLamps.
        /// </summary>
        public int DeviceID
        {
            get { return 0; }
        }

        public string DeviceName { get { return Descriptor.Name; } }

        /// <summary>
        /// Outside SIP-only mode the fixed full feature mask is reported; SIP-only devices report
        /// just AddToConference and Forward.
        /// </summary>
        public ElriNia.TelephonyFeatures SupportedFeatures 
        {
            get {
                ElriNia.TelephonyFeatures sf = (TelephonyFeatures)0;
                if (!m_sipOnly)
                {
                    sf = (TelephonyFeatures)0x301FBFFF;
                }
                else
                {
                    sf = (TelephonyFeatures)(int)(TelephonyFeatures.AddToConference | TelephonyFeatures.Forward);
                }
                return sf;

            }
        }

        /// <summary>
        /// Returns the stored m_FeatureMask, which Open refreshes through UpdateFeatureMask after a
        /// successful login.
        /// </summary>
        public TelephonyFeatures FeatureMask
        {
            get { return m_FeatureMask; }
        }

        public CallDescriptor CurrentCall 
        {
            get { return m_curCall; }
        }

        public CallDescriptor ActiveCall
        {
            get { return m_actCall; }
        }

        public CallDescriptor ConsultCall
        {
            get { return m_consultCall; }
        }

        public CallDescriptor ConferenceCall
        {
            get { return m_confCall; }
        }

        public CallDescriptor TransferCall
        {
            get { return m_xferCall; }
        }

        public int CallCount
        {
            get { 
                return m_calls.Count;
            }
        }

        public ElriNia.ForwardStates ForwardState { get { return m_fwdState; } }

        public int LineKeyCount { get { return 0; } }

        public int ButtonCount
        {
            get { return 0; }
        }

        public int SpeedDialCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Returns the list itself rather than a copy, so callers see FetchButtonInfo clear and
        /// refill it.
        /// </summary>
        public List<ElriNia.KeyLamp> LocalLamps
        {
            get { return m_lamps; }
        }

        public List<ElriNia.KeyLamp> ExtendedLamps
        {
            get { return null; }
        }

        /// <summary>
        /// The last display text, which IsAlerting also scans for call words.
        /// </summary>
        public string CurrentDisplay
        {
            get { return lastDisplay; }
        }

        /// <summary>
        /// Checks in order until one check hits: the ShowAllInbound flag, a fast-blinking or
        /// flashing message-waiting lamp, any non-Off pattern on lamps 250 and 251 in CTI mode,
        /// then the display text. Errors are logged and the value found so far is returned.
        /// </summary>
        internal bool IsAlerting
        {
            get
            {
                bool alert = m_showAll;
                try
                {
                    if (!alert)
                    {
                        if (m_MWLamp != null)
                        {
                            if (m_MWLamp.Pattern == ElriNia.LampPattern.BlinkFast ||
                                m_MWLamp.Pattern == LampPattern.OnWithFlash)
                            {
                                alert = true;
                                Log("CygnusDevice.IsAlerting based on MW lamp of {0}", m_MWLamp.Pattern);
                            }
                        }
                        if (!alert)
                        {
                            if (m_ctiMode)
                            {
                                int err;
                                int patt = 0; int col = 0;
                                err = m_telExpand.PhoneGetLamp(250, out patt, out col);
                                LampPattern lp;
                                if (err == 0)
                                {
                                    lp = (LampPattern)patt;
                                    if (lp != LampPattern.Off)
                                    {
                                        Log("CygnusDevice.IsAlerting based on Call1 lamp of {0}", lp);
                                        alert = true;
                                    }
                                }
                                err = m_telExpand.PhoneGetLamp(251, out patt, out col);
                                if (err == 0)
                                {
                                    lp = (LampPattern)patt;
                                    if (lp != LampPattern.Off)
                                    {
                                        Log("CygnusDevice.IsAlerting based on Call2 lamp of {0}", lp);
                                        alert = true;
                                    }
                                }
                            }
                        }
                        if (!alert && lastDisplay != null)
                        {
                            // IndexOf(...) > 0 needs the word after the first character, so a
                            // display starting with "RING" does not count, while " RINGING" (index
                            // 1) does.
                            if (lastDisplay.IndexOf("RING") > 0 ||
                                lastDisplay.IndexOf("CALL") > 0 ||
                                lastDisplay.IndexOf("TRANS") > 0)
                            {
                                alert = true;
                                Log("CygnusDevice.IsAlerting:  Set device ringing based on display with Offering call {0}", m_curCall);
                            }
                            else Log("CygnusDevice.IsAlerting:  Leaving device idle with Offering call {0}", m_curCall);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("CygnusDevice.IsAlerting Error: {0}", ex.Message, true);
                }
                return alert;
            }
        }

        /// <summary>
        /// IsOffhook and CanControlHook return flags that this code sets during Open and
        /// SetSpecialAudioConfig and elsewhere.
        /// </summary>
        public bool IsOffhook { get { return m_offhook; } }

        public bool CanControlHook { get { return m_canHook; } }

        /// <summary>
        /// Uses volume selector 2 through PhoneGetVolume and PhoneSetVolume in CTI mode, and
        /// selector 0 through GetVolume and SetVolume in softphone mode. Writes cap values above 9,
        /// so 15 becomes 9. Errors are swallowed, and a read that throws before level is set
        /// returns 0.
        /// </summary>
        public int Volume
        {
            get
            {
                int level = 0;
                try
                {
                    if (m_ctiMode)
                    {
                        m_telExpand.PhoneGetVolume(2, out level);
                    }
                    else
                    {
                        m_telExpand.GetVolume(0, out level);
                    }
                }
                catch { }
                return level;
            }
            set
            {
                Log("SetVolume to {0}", value);
                try
                {
                    int val = (value > 9) ? 9 : value;
                    if (m_ctiMode)
                    {
                        int err = 1;
                        m_telExpand.PhoneSetVolume(2, val, out err);
                    }
                    else
                    {
                        m_telExpand.SetVolume(0, val);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// The array index found by the last FetchButtonInfo, or -1 when no headset code was seen.
        /// </summary>
        public int HeadsetKey { get { return m_headsetKey; } }

        public bool ShowAllInbound
        {
            get { return m_showAll; }
            set { m_showAll = value; }
        }

        /// <summary>
        /// WaveInID and WaveOutID always report -1.
        /// </summary>
        public int WaveInID
        {
            get
            {
                int wave = -1;
                return wave;
            }
        }

        public int WaveOutID
        {
            get
            {
                int wave = -1;
                return wave;
            }
        }
        /// <summary>
        /// Encryption is reported only in softphone mode; in CTI mode it is always false.
        /// </summary>
        public bool RtpEncrypted
        {
            get
            {
                bool enc = false;
                try
                {
                    if (!m_ctiMode)
                    {
                        enc = m_rtpEncrypt;
                    }
                }
                catch { }
                return enc;
            }
        }

        /// <summary>
        /// Open resets this flag to false on every call.
        /// </summary>
        public bool IsMsgWaiting
        {
            get { return m_msgWait; }
        }

        /// <summary>
        /// Reads and writes CtiManager.TelephonySettings, so the value is not kept on this device.
        /// </summary>
        public bool UseBlindTransfer
        {
            get { return CtiManager.TelephonySettings.UseBlindTransfer; }
            set
            {
                CtiManager.TelephonySettings.UseBlindTransfer = value;
            }
        }


    }
}
