/*
 * Builds the event surface and the startup and licensing routines of CygnusDevice. Each internal
 * event keeps its handlers in a private delegate field that a lock-free compare-and-swap loop
 * updates. Each public event of the same kind takes _EventLock and forwards to the internal one.
 * The Init methods bring up the data conference, video, collaboration and recording components,
 * skip the component's initialize call once their OK flag is set, and some wait on the shared
 * replyPending counter or waitForReply before reading results. Licensing branches on m_isJapan:
 * the local m_license component is polled through licPending, while other setups ask a
 * PbxLicenseClient built from CtiManager settings, and AcquireLicenses runs CheckLicenses before
 * deciding whether to release and re-request.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime;
using System.Threading;
using System.Windows.Forms;

using ElriNia;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
	public partial class CygnusDevice : MarshalByRefObject, 
        SelteLioDevice, DeviceEventHandler, BlfHandler,
        IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
	{
        /********* START OF EVENTS *********/
        #region Events
        private CallRemoveEvent m_removeCall;
        /// <summary>
        /// The add accessor reads the current delegate and builds a new combined one.
        /// CompareExchange stores it only if the field still holds the value that was read. If
        /// another thread changed the field in between, the exchange returns that other value, the
        /// comparison fails, and the loop retries with fresh state, so no concurrent subscription
        /// is lost.
        /// </summary>
        internal virtual event CallRemoveEvent _RemoveCall
        {
            add
            {
                CallRemoveEvent oldValue;
                CallRemoveEvent newValue;
                do
                {
                    // Snapshot of the current handler list; delegates are immutable, so this
                    // reference stays valid even if the field is replaced meanwhile.
                    oldValue = this.m_removeCall;
                    // Combine with a null snapshot simply returns value, which is how the first
                    // subscriber gets stored.
                    newValue = (CallRemoveEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_removeCall, newValue, oldValue));
            }
            remove
            {
                CallRemoveEvent oldValue;
                CallRemoveEvent newValue;

                do
                {
                    oldValue = this.m_removeCall;
                    // Remove returns null once the last handler goes. When value isn't subscribed
                    // it returns the snapshot unchanged, and the exchange then succeeds as a
                    // no-op. A handler added twice loses only its last occurrence per removal, so
                    // it must be removed as often as it was added.
                    newValue = (CallRemoveEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_removeCall, newValue, oldValue));
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern as _RemoveCall, applied to field m_callStateChange. The following
        /// internal events use fields m_callInfoChange through m_agentStateChanged in the same way.
        /// </summary>
        private CallStateEvent m_callStateChange;
        internal virtual event CallStateEvent _CallStateChange
        {
            add
            {
                CallStateEvent oldValue;
                CallStateEvent newValue;
                do
                {
                    oldValue = this.m_callStateChange;
                    newValue = (CallStateEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_callStateChange, newValue, oldValue));
            }
            remove
            {
                CallStateEvent oldValue;
                CallStateEvent newValue;
                do
                {
                    oldValue = this.m_callStateChange;
                    newValue = (CallStateEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_callStateChange, newValue, oldValue));
            }
        }

        /// <summary>
        /// Null until the first handler is added and again after the last one is removed, so code
        /// raising the event has to check for null before invoking it.
        /// </summary>
        private CallInfoEvent m_callInfoChange;
        internal virtual event CallInfoEvent _CallInfoChange
        {
            add
            {
                CallInfoEvent oldValue;
                CallInfoEvent newValue;
                do
                {
                    oldValue = this.m_callInfoChange;
                    newValue = (CallInfoEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_callInfoChange, newValue, oldValue));
            }
            remove
            {
                CallInfoEvent oldValue;
                CallInfoEvent newValue;

                do
                {
                    oldValue = this.m_callInfoChange;
                    newValue = (CallInfoEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_callInfoChange, newValue, oldValue));
            }
        }

        private CallReplyEvent m_callReply;
        internal virtual event CallReplyEvent _CallReply
        {
            add
            {
                CallReplyEvent oldValue;
                CallReplyEvent newValue;
                do
                {
                    oldValue = this.m_callReply;
                    newValue = (CallReplyEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_callReply, newValue, oldValue));
            }
            remove
            {
                CallReplyEvent oldValue;
                CallReplyEvent newValue;
                do
                {
                    oldValue = this.m_callReply;
                    newValue = (CallReplyEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_callReply, newValue, oldValue));
            }
        }

        private DisplayChangeEvent m_displayChanged;
        internal virtual event DisplayChangeEvent _DisplayChanged
        {
            add
            {
                DisplayChangeEvent oldValue;
                DisplayChangeEvent newValue;
                do
                {
                    oldValue = this.m_displayChanged;
                    newValue = (DisplayChangeEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_displayChanged, newValue, oldValue));
            }
            remove
            {
                DisplayChangeEvent oldValue;
                DisplayChangeEvent newValue;
                do
                {
                    oldValue = this.m_displayChanged;
                    newValue = (DisplayChangeEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_displayChanged, newValue, oldValue));
            }
        }

        private LampChangeEvent m_lampChanged;
        internal virtual event LampChangeEvent _LampChanged
        {
            add
            {
                LampChangeEvent oldValue;
                LampChangeEvent newValue;
                do
                {
                    oldValue = this.m_lampChanged;
                    newValue = (LampChangeEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_lampChanged, newValue, oldValue));
            }
            remove
            {
                LampChangeEvent oldValue;
                LampChangeEvent newValue;
                do
                {
                    oldValue = this.m_lampChanged;
                    newValue = (LampChangeEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_lampChanged, newValue, oldValue));
            }
        }

        private FeatureChangeEvent m_featureChanged;
        internal virtual event FeatureChangeEvent _FeatureChanged
        {
            add
            {
                FeatureChangeEvent oldValue;
                FeatureChangeEvent newValue;
                do
                {
                    oldValue = this.m_featureChanged;
                    newValue = (FeatureChangeEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_featureChanged, newValue, oldValue));
            }
            remove
            {
                FeatureChangeEvent oldValue;
                FeatureChangeEvent newValue;
                do
                {
                    oldValue = this.m_featureChanged;
                    newValue = (FeatureChangeEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_featureChanged, newValue, oldValue));
            }
        }

        private DeviceStateChangeEvent m_stateChanged;
        internal virtual event DeviceStateChangeEvent _StateChanged
        {
            add
            {
                DeviceStateChangeEvent oldValue;
                DeviceStateChangeEvent newValue;
                do
                {
                    oldValue = this.m_stateChanged;
                    newValue = (DeviceStateChangeEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_stateChanged, newValue, oldValue));
            }
            remove
            {
                DeviceStateChangeEvent oldValue;
                DeviceStateChangeEvent newValue;
                do
                {
                    oldValue = this.m_stateChanged;
                    newValue = (DeviceStateChangeEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_stateChanged, newValue, oldValue));
            }
        }

        private MessageWaitingChangeEvent m_msgWaitChanged;
        internal virtual event MessageWaitingChangeEvent _MsgWaitChanged
        {
            add
            {
                MessageWaitingChangeEvent oldValue;
                MessageWaitingChangeEvent newValue;
                do
                {
                    oldValue = this.m_msgWaitChanged;
                    newValue = (MessageWaitingChangeEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_msgWaitChanged, newValue, oldValue));
            }
            remove
            {
                MessageWaitingChangeEvent oldValue;
                MessageWaitingChangeEvent newValue;
                do
                {
                    oldValue = this.m_msgWaitChanged;
                    newValue = (MessageWaitingChangeEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_msgWaitChanged, newValue, oldValue));
            }
        }

        private AcdAgentStateEvent m_agentStateChanged;
        internal virtual event AcdAgentStateEvent _AgentStateChanged
        {
            add
            {
                AcdAgentStateEvent oldValue;
                AcdAgentStateEvent newValue;
                do
                {
                    oldValue = this.m_agentStateChanged;
                    newValue = (AcdAgentStateEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_agentStateChanged, newValue, oldValue));
            }
            remove
            {
                AcdAgentStateEvent oldValue;
                AcdAgentStateEvent newValue;
                do
                {
                    oldValue = this.m_agentStateChanged;
                    newValue = (AcdAgentStateEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_agentStateChanged, newValue, oldValue));
            }
        }

        /// <summary>
        /// Public subscriptions first take _EventLock and then go through the internal virtual
        /// event, so an override of the internal accessors in a derived class also applies here.
        /// The lock serializes public add and remove calls that share _EventLock, while the inner
        /// compare-and-swap still protects against code that uses the internal event directly.
        /// </summary>
        public event CallRemoveEvent RemoveCall
        {
            add
            {
                lock (_EventLock)
                {
                    _RemoveCall += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _RemoveCall -= value;
                }
            }
        }
        public event CallStateEvent CallStateChange
        {
            add
            {
                lock (_EventLock)
                {
                    _CallStateChange += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _CallStateChange -= value;
                }
            }
        }
        public event CallInfoEvent CallInfoChange
        {
            add
            {
                lock (_EventLock)
                {
                    _CallInfoChange += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _CallInfoChange -= value;
                }
            }
        }
        public event CallReplyEvent CallReply
        {
            add
            {
                lock (_EventLock)
                {
                    _CallReply += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _CallReply -= value;
                }
            }
        }
        public event DisplayChangeEvent DisplayChanged
        {
            add
            {
                lock (_EventLock)
                {
                    _DisplayChanged += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _DisplayChanged -= value;
                }
            }
        }
        public event LampChangeEvent LampChanged
        {
            add
            {
                lock (_EventLock)
                {
                    _LampChanged += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _LampChanged -= value;
                }
            }
        }
        public event FeatureChangeEvent FeatureChanged
        {
            add
            {
                lock (_EventLock)
                {
                    _FeatureChanged += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _FeatureChanged -= value;
                }
            }
        }
        public event DeviceStateChangeEvent StateChanged
        {
            add
            {
                lock (_EventLock)
                {
                    _StateChanged += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _StateChanged -= value;
                }
            }
        }
        /// <summary>
        /// The public name MsgWaitingChanged differs from the internal _MsgWaitChanged, but both
        /// reach the same m_msgWaitChanged field.
        /// </summary>
        public event MessageWaitingChangeEvent MsgWaitingChanged
        {
            add
            {
                lock (_EventLock)
                {
                    _MsgWaitChanged += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _MsgWaitChanged -= value;
                }
            }
        }
        public event AcdAgentStateEvent AgentStateChanged
        {
            add
            {
                lock (_EventLock)
                {
                    _AgentStateChanged += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _AgentStateChanged -= value;
                }
            }
        }
        /// <summary>
        /// Same lock-and-forward pattern, targeting _ParkOrbitChanged.
        /// </summary>
        public event ParkStateEvent ParkOrbitChanged
        {
            add
            {
                lock (_EventLock)
                {
                    _ParkOrbitChanged += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _ParkOrbitChanged -= value;
                }
            }
        }

        #endregion Events
        /********* END OF EVENTS *********/

        internal int NextRequestId
        {
            get
            {
                // Wraps the counter: once it has passed 20480 it restarts at 16384, so after the
                // first wrap ids cycle through 16384..20480. With nextRequest at 20480 the getter
                // returns 20480 and leaves 20481; the next call resets it to 16384 and returns
                // 16384.
                if (nextRequest > 20480)
                {
                    nextRequest = 16384;
                }
                return nextRequest++;
            }
        }

        /// <summary>
        /// Initializes the data conference component once and reports whether it is usable. The
        /// return value is m_dcOK, which stays false when m_dataConf is null or Initialize returns
        /// nonzero.
        /// </summary>
        internal bool InitDataConf()
        {
            int rslt;
            try
            {
                // Skips everything when initialization already succeeded or there is no component;
                // both cases go to the else branch, which only logs the current flag.
                if (!m_dcOK && m_dataConf != null)
                {
                    int lang = 0;
                    // Selects language code 1 for a Japanese UI culture (case-insensitive match on
                    // "ja-JP") and 0 for every other culture. The same value is passed to
                    // Initialize and also gates the localized file lookup below.
                    if (string.Compare(System.Globalization.CultureInfo.CurrentUICulture.Name, "ja-JP", true) == 0)
                    {
                        lang = 1;
                    }
                    rslt = m_dataConf.Initialize(lang, 0);
                    // Only a zero result counts as success; the result is logged in hexadecimal
                    // right after.
                    m_dcOK = (0 == rslt);
                    Log("CygnusDevice.InitDataConf: {0}", Convert.ToString(rslt,16));
                    // Localized help and string files are probed only when initialization
                    // succeeded and the culture isn't Japanese.
                    if (m_dcOK && lang == 0)
                    {
                        Log("CygnusDevice.InitDataConf:  Check for localized help/string files");
                        string uiCulture = System.Globalization.CultureInfo.CurrentUICulture.Name;
                        Assembly assm = Assembly.GetExecutingAssembly();
                        FileInfo fileinfo = new FileInfo(assm.Location);
                        string exeFolder = fileinfo.Directory.FullName;
                        // First probe: DATAHELP and DATASTRINGS directly beside the executing
                        // assembly.
                        string helpFile = Path.Combine(exeFolder, DATAHELP);
                        string langFile = Path.Combine(exeFolder, DATASTRINGS);
                        if (System.IO.File.Exists(helpFile))
                        {
                            Log("Set DataMeeting help path to {0}", helpFile);
                            m_dataConf.SetHelpPath(helpFile);
                        }
                        if (System.IO.File.Exists(langFile))
                        {
                            Log("Set DataMeeting language path to {0}", langFile);
                            m_dataConf.SetLanguagePath(langFile);
                        }
                        // Second probe: a subfolder named after the UI culture, e.g. de-DE under
                        // the assembly folder. Because it runs after the first probe, a file found
                        // here replaces the path set from the assembly folder, so the
                        // culture-specific file wins when both exist.
                        exeFolder = Path.Combine(exeFolder, uiCulture);
                        if (System.IO.Directory.Exists(exeFolder))
                        {
                            helpFile = Path.Combine(exeFolder, DATAHELP);
                            langFile = Path.Combine(exeFolder, DATASTRINGS);
                            if (System.IO.File.Exists(helpFile))
                            {
                                Log("Set DataMeeting help path to {0}", helpFile);
                                m_dataConf.SetHelpPath(helpFile);
                            }
                            if (System.IO.File.Exists(langFile))
                            {
                                Log("Set DataMeeting language path to {0}", langFile);
                                m_dataConf.SetLanguagePath(langFile);
                            }
                        }
                    }
                }
                else
                {
                    Log("CygnusDevice.InitDataConf:  Skip initialize with DC OK = {0}", m_dcOK);
                }
            }
            catch (Exception e)    
            {
                // Any exception is logged and swallowed, including one from the path setters after
                // a successful Initialize. The method then returns whatever m_dcOK already holds,
                // which can be true.
                Log("InitDataConf Error: {0}", e.Message);
            }
            return m_dcOK;
        }
        /// <summary>
        /// Initializes video once and selects a capture device; returns m_videoOK, which becomes
        /// true only when a camera is found.
        /// </summary>
        internal bool InitVideo()
        {
            string[] cameras;
            try
            {
                if (!m_videoOK)
                {
                    // Raised before InitializeVideo so the wait below has something to wait on;
                    // the loop ends as soon as anything drops it to zero.
                    replyPending = 1;
                    int rslt = m_video.InitializeVideo(0);
                    if (rslt == 0)
                    {
                        // Waits at most 20 polls of 100 ms, about 2 seconds, and then continues
                        // even if replyPending is still set, so camera enumeration can run before
                        // a reply has arrived.
                        int count = 20;
                        while (replyPending > 0 && count > 0)
                        {
                            count--;
                            Thread.Sleep(100);
                        }
                        // Only the first entry returned by GetVideoCaptureDevices is used; a null
                        // or empty array leaves video marked not OK.
                        cameras = this.GetVideoCaptureDevices();
                        if (cameras != null && cameras.Length > 0)
                        {
                            m_video.SetUseVideoCaptureDevice(cameras[0]);
                            m_videoOK = true;
                            Log("CygnusDevice.InitVideo OK for camera {0}", cameras[0]);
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
                        Log("CygnusDevice.Open InitializeVideo Failed: {0}", Convert.ToString(rslt, 16));
                    }
                }
            }
            catch (Exception e)
            {
                // On an exception the video component reference is dropped, so later uses of
                // m_video see null; m_videoOK keeps its previous value.
                Log("InitializeVideo Error: {0}", e.Message);
                m_video = null;
            }
            // Cleared on every exit path, including the already-initialized and exception paths,
            // so a stale pending count never carries into the next wait.
            replyPending = 0;
            return m_videoOK;
        }

        /// <summary>
        /// Initializes the collaboration component once and returns m_collabOK.
        /// </summary>
        internal bool InitRtc()
        {
            try
            {
                Log("CygnusDevice.InitRtc");
                if (!m_collabOK)
                {
                    int rslt = m_collab.LcInitialize(0);
                    if (rslt == 0)
                    {
                        // On success this path doesn't set m_collabOK itself; the logged and
                        // returned value is whatever the flag holds once waitForReply returns.
                        waitForReply();
                        Log("CygnusDevice.InitRtc OK = {0}", m_collabOK);
                    }
                    else if (rslt == 0x40601)
                    {
                        // The code treats result 0x40601 as success, and the log calls it already
                        // initialized, so the flag is set directly without waiting.
                        Log("CygnusDevice.InitRtc OK.  Already Initialized");
                        m_collabOK = true;
                    }
                    else
                    {
                        Log("CygnusDevice.Open Collab Initialize Failed: {0}", Convert.ToString(rslt, 16));
                    }
                }
                else
                {
                    Log("CygnusDevice.InitRtc Already done");
                }
            }
            catch (Exception e)
            {
                Log("CygCollab.LcInitialize Error: {0}", e.Message);
            }
            // Reset regardless of outcome, as in InitVideo.
            replyPending = 0;
            return m_collabOK;
        }

        /// <summary>
        /// Initializes recording once, then on every call reapplies audio routing and the
        /// live-recording confirmation tone; returns m_recordOK.
        /// </summary>
        internal bool InitRecord()
        {
            // rslt starts at 0, so when m_recordOK is already true the Initialize call is skipped
            // but the success branch below still runs.
            int rslt = 0;
            replyPending = 0;
            try
            {
                if (!m_recordOK)
                {
                    // Raised only when Initialize is actually called; otherwise it stays at the 0
                    // set above.
                    replyPending = 1;
                    rslt = m_record.Initialize(0);
                }
                if (rslt == 0)
                {
                    waitForReply();

                    // m_ctiMode chooses between two fixed routing sets: 0/0/0 in CTI mode and
                    // 1/1/2 otherwise. The return codes of these setters are overwritten and not
                    // checked.
                    if (m_ctiMode)
                    {
                        rslt = this.m_record.SetRecordSource(0);
                        rslt = this.m_record.SetAnsMessageOutput(0);
                        rslt = this.m_record.SetRecFilePlayOutput(0);
                    }
                    else
                    {
                        rslt = this.m_record.SetRecordSource(1);
                        rslt = this.m_record.SetAnsMessageOutput(1);
                        rslt = this.m_record.SetRecFilePlayOutput(2);
                    }

                    // set up voice file to play for start recording
                    string iniFile = Path.Combine(LogUtil.WorkingFolder, "RecTone.ini");
                    // The working-folder copy is created from the template beside the assembly
                    // only when it doesn't exist yet, so an existing RecTone.ini is never
                    // overwritten. If neither file exists, the tone stays disabled.
                    if (!System.IO.File.Exists(iniFile))
                    {
                        Assembly assy = Assembly.GetExecutingAssembly();
                        FileInfo fi = new FileInfo(assy.Location);
                        string folder = fi.Directory.FullName;
                        string templateFile = Path.Combine(folder, @"RecTone.ini");
                        if (System.IO.File.Exists(templateFile))
                        {
                            System.IO.File.Copy(templateFile, iniFile);
                        }
                    }
                    // Defaults used when the ini is missing or incomplete: empty path, tone off,
                    // no repeat, zero interval.
                    string voiceFile = String.Empty;
                    int repeat = 0;
                    int interval = 0;
                    int enable = 0;
                    if (System.IO.File.Exists(iniFile))
                    {
                        WinUtils.IniFile ini = new WinUtils.IniFile(iniFile);
                        voiceFile = ini.ReadString("RecToneSetting", "Path", String.Empty);
                        if (!String.IsNullOrEmpty(voiceFile))
                        {
                            Assembly assy = Assembly.GetExecutingAssembly();
                            FileInfo fi = new FileInfo(assy.Location);
                            string folder = fi.Directory.FullName;
                            // A relative Path is resolved against the assembly folder.
                            // Path.Combine returns the second argument unchanged when it is
                            // rooted, so an absolute path is kept.
                            voiceFile = Path.Combine(folder, voiceFile);
                            if (System.IO.File.Exists(voiceFile))
                            {
                                // Play and Repeat are read only if the voice file exists. If it
                                // doesn't, the combined path is still passed to
                                // SetLiveRecConfirmToneConfig, but enable stays 0.
                                bool enablePrompt = ini.ReadBoolean("RecToneSetting", "Play", false);
                                if (enablePrompt)
                                {
                                    enable = 1;
                                }
                                enablePrompt = ini.ReadBoolean("RecToneSetting", "Repeat", false);
                                if (enablePrompt)
                                {
                                    repeat = 1;
                                    // Interval is read only when Repeat is true, so a configured
                                    // interval has no effect otherwise; e.g. Repeat=false with
                                    // Interval=30 passes repeat 0 and interval 0.
                                    interval = ini.ReadInteger("RecToneSetting", "Interval", 0);
                                }
                            }
                        }
                    }

                    // Config is applied before the switch, and both are applied on every
                    // successful pass even when the tone is disabled, replacing any earlier
                    // setting.
                    rslt = this.m_record.SetLiveRecConfirmToneConfig(voiceFile, repeat, interval);
                    rslt = this.m_record.SetLiveRecConfirmToneSwitch(enable);

                    // m_recordOK isn't set on this path, so the logged and returned value is
                    // whatever the flag already holds.
                    Log("CygnusDevice.InitRecord OK = {0}", m_recordOK);
                }
                else
                {
                    // Any nonzero Initialize result marks recording as not OK and skips the tone
                    // setup.
                    Log("CygnusDevice.Open Record Initialize Failed: {0}", Convert.ToString(rslt,16));
                    m_recordOK = false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with their stack trace, and m_recordOK keeps its previous
                // value.
                Log("CygnusDevice.InitRecord Error: {0}", e.Message);
                Log(e.StackTrace);
            }
            replyPending = 0;
            return m_recordOK;
        }

        /// <summary>
        /// Holds the license set last stored by CheckLicenses, AcquireLicenses or the non-Japan
        /// branch of ReleaseLicenses; CheckLicenses resets it to Undefined before refreshing it.
        /// </summary>
        public LicenseMode AcquiredLicense
        {
            get
            {
                return m_acquiredLicense;
            }
        }

        /// <summary>
        /// Refreshes m_acquiredLicense and returns it. Because the value is reset to Undefined
        /// first, a failed or timed-out query reports Undefined unless something stores a value
        /// while the loop waits.
        /// </summary>
        public LicenseMode CheckLicenses()
        {
            licPending = false;
            m_acquiredLicense = LicenseMode.Undefined;
            if (this.m_isJapan)
            {
                // licPending is raised before the call so the wait loop below can tell when it has
                // been cleared.
                licPending = true;
                int rslt = m_license.LicenseInfoCheck();
                if (rslt == 0)
                {
                    // Polls for at most 150 × 100 ms, about 15 seconds, pumping the Windows
                    // message queue with Application.DoEvents each round so messages for this
                    // thread still get processed while it waits. A nonzero LicenseInfoCheck result
                    // skips the wait entirely.
                    int count = 150;
                    while ((count > 0) && licPending)
                    {
                        Thread.Sleep(100);
                        count--;
                        Application.DoEvents();
                    }
                }
            }
            else
            {
                // Outside Japan the allocation is requested directly from the license server,
                // using CtiManager's configured address and license port for the current PBX.
                PbxLicenseClient license = new PbxLicenseClient(CtiManager.ClientSettings.ServerIP, CtiManager.ClientSettings.LicensePort, CtiManager.currentPbx);
                m_acquiredLicense = license.GetAllocatedLicenses();
            }
            Log("CheckLicenses: Current assigned licenses = {0}", m_acquiredLicense);
            return m_acquiredLicense;
        }

        /// <summary>
        /// Releases the current licenses and reports success. Returns false when nothing was
        /// acquired outside Japan, or when the Japan deactivation fails or doesn't finish in time.
        /// </summary>
        public bool ReleaseLicenses()
        {
            bool retc = false;
            int rslt;
            // Snapshot taken before anything changes, so the log and the release request use the
            // set held at entry.
            LicenseMode licenses = m_acquiredLicense;
            Log("ReleaseLicenses({0})", licenses);        

            if (m_isJapan)
            {
                this.licPending = true;
                Log("ReleaseLicenses(Japan Softphone)");
                // The Japan path deactivates one license of a single fixed type rather than the
                // set in licenses, and it leaves m_acquiredLicense unchanged.
                rslt = m_license.DeActivate((int)LicenseType.TYPE_CYGUSER_NML_CONSOLE, 1);
                if (rslt == 0)
                {
                    // Waits at most 50 × 100 ms, about 5 seconds. Success needs both licPending
                    // cleared and licOK true, so a timeout returns false even if the deactivation
                    // completes later.
                    int count = 50;
                    while (licPending && (count > 0))
                    {
                        count--;
                        Thread.Sleep(100);
                        Application.DoEvents();
                    }
                    if (licPending == false && licOK)
                    {
                        retc = true;
                    }
                }
            }
            else if (m_acquiredLicense != LicenseMode.Undefined)
            {
                PbxLicenseClient license = new PbxLicenseClient(CtiManager.ClientSettings.ServerIP, CtiManager.ClientSettings.LicensePort, CtiManager.currentPbx);
                retc = license.ReleaseLicenses(licenses);
                // The stored set is cleared whether or not the server confirmed the release.
                m_acquiredLicense = LicenseMode.Undefined;
            }
            return retc;
        }

        /// <summary>
        /// Makes the held licenses match requested. It checks what is currently held and keeps it
        /// when it already equals requested; otherwise it releases the held set and asks the server
        /// for requested. The result becomes m_acquiredLicense and is returned.
        /// </summary>
        public LicenseMode AcquireLicenses(bool ctiOnly, LicenseMode requested)
        {
            LicenseMode assigned = LicenseMode.Undefined;
            // Fixed half-second pause before every acquisition.
            Thread.Sleep(500);
            // CheckLicenses also overwrites m_acquiredLicense, so it has to run before the
            // comparison below.
            LicenseMode acquired = CheckLicenses();
            // Built on every call and used for both release and request, regardless of m_isJapan.
            PbxLicenseClient remote = new PbxLicenseClient(CtiManager.ClientSettings.ServerIP, CtiManager.ClientSettings.LicensePort, CtiManager.currentPbx);
            // Bit test on the flags: preview is true when requested includes the PortalPreview
            // bit, alone or combined with other modes.
            bool preview = (((int)requested & ((int)LicenseMode.PortalPreview)) != 0);
            // Equality compares the whole flag set, so a held set that is a superset of requested
            // still counts as different and is released.
            if (acquired == requested)
            {
                Log("CygnusDevice.AcquireLicenses:  Already acquired licenses {0}", requested);
                assigned = requested;
            }
            else
            {
                if (acquired != LicenseMode.Undefined)
                {
                    Log("CygnusDevice.AcquireLicenses:  Release licenses {0} to acquire {1}", acquired, requested);
                    // The release result is ignored; the request is sent even if the release
                    // failed.
                    remote.ReleaseLicenses(acquired);
                    acquired = LicenseMode.Undefined;
                }
                // Whatever the server returns, Undefined included, is what gets stored and
                // returned.
                assigned = remote.RequestLicenses(requested, ctiOnly, preview);
            }
            m_acquiredLicense = assigned;
            Log("CygnusDevice.AcquireLicenses result = {0}", assigned);
            return assigned;
        }
        public LicenseMode ReleaseLicense(LicenseMode licenses)
        {
 	        return m_acquiredLicense;
        }

        /// <summary>
        /// Unlike the other public events, this one and OnTspCallState take no _EventLock. They
        /// rely only on the compare-and-swap loop over fields m_tspCallInfo and m_tspCallState.
        /// </summary>
        public event CallInfoEvent OnTspCallInfo
        {
            add
            {
                CallInfoEvent oldValue;
                CallInfoEvent newValue;
                do
                {
                    oldValue = this.m_tspCallInfo;
                    newValue = (CallInfoEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_tspCallInfo, newValue, oldValue));
            }
            remove
            {
                CallInfoEvent oldValue;
                CallInfoEvent newValue;
                do
                {
                    oldValue = this.m_tspCallInfo;
                    newValue = (CallInfoEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_tspCallInfo, newValue, oldValue));
            }
        }

        /// <summary>
        /// Null while no handler is subscribed to OnTspCallState; removing the last handler sets it
        /// back to null.
        /// </summary>
        private CallStateEvent m_tspCallState;
        /// <summary>
        /// Unlike the public events above, this one has no internal counterpart; handlers are
        /// stored directly in m_tspCallState.
        /// </summary>
        public event CallStateEvent OnTspCallState
        {
            add
            {
                CallStateEvent oldValue;
                CallStateEvent newValue;
                do
                {
                    oldValue = this.m_tspCallState;
                    newValue = (CallStateEvent)System.Delegate.Combine(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_tspCallState, newValue, oldValue));
            }
            remove
            {
                CallStateEvent oldValue;
                CallStateEvent newValue;
                do
                {
                    oldValue = this.m_tspCallState;
                    // Removing a handler that was never added leaves the field unchanged and ends
                    // the loop on the first pass.
                    newValue = (CallStateEvent)System.Delegate.Remove(oldValue, value);
                } while (oldValue != System.Threading.Interlocked.CompareExchange(ref m_tspCallState, newValue, oldValue));
            }
        }
	}
}
