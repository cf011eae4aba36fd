/*
 * Handles power-state changes, presence, highlighted dial, screen placement and collaboration
 * windows for the CTI client. On a power suspend PowerModeChanged calls Suspend once and records
 * m_suspended; on the matching resume it queues Resume(true) on a thread pool thread. Resume waits
 * a configurable delay, probes the server, reconnects and reopens the device, re-arms the
 * keep-alive, refetches directories, rebuilds presence, and then re-enables commands on the main
 * form's thread. The presence client's ready, shutdown, log and contact-update events drive the
 * presence buttons, directory panels and BLF views, with presenceClientReady and
 * ClientShutdownComplete shared between these handlers. The remaining methods open the chat and
 * data-conference windows and place forms on visible screens.
 */
using System;
using System.IO;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ElriNia;
using Constants;
using Directory;
using AcdClient;
using PresenceClient;
using PresenceCommon;
using CtiClientCommon;
using TorvoTix.UdpEvent;
using TorvoTix.Controls;
using TorvoTix.Directory;


namespace TorvoTix.CtiClient
{
    public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent, IContactManager, IVmPlayer
    {
		#region Resume

		/// <summary>
		/// Runs on a thread pool thread when queued by PowerModeChanged, so any form work at the
		/// end is marshalled with BeginInvoke. A full resume (state true) adds a startup delay,
		/// refreshes the private directory and re-enables commands. A partial resume reconnects
		/// only when no device is open.
		/// </summary>
		internal void Resume(Object state)
		{
            // PowerModeChanged passes a boxed true. Convert.ToBoolean returns false for a null
            // state, which selects the partial path.
            bool fullResume = Convert.ToBoolean(state);

            try
			{
                if (fullResume)
                {
                    // The 2000 ms default applies when the config file is absent, and it is also
                    // the fallback ReadInteger returns when the ResumeDelay key is missing.
                    int resumeDelay = 2000;
                    string configPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                    if (File.Exists(configPath))
                    {
                        WinUtils.IniFile ini = new WinUtils.IniFile(configPath);
                        resumeDelay = ini.ReadInteger("Connection", "ResumeDelay", 2000);
                    }
                    LogUtil.Log("CtiClient.Resume:  Sleep {0} milliseconds before recovery", resumeDelay);

                    // m_suspended stays true for the whole delay and is cleared only afterwards.
                    // Until then PowerModeChanged treats the client as suspended and does not call
                    // Suspend again.
                    Thread.Sleep(resumeDelay);

                    m_suspended = false;
                }

                LogUtil.Log("CtiClient.Resume start");

                // Reconnection, keep-alive and directory sync all need a local manager. Without
                // one, only the log lines and the command re-enable below run.
                if (m_localMgr != null)
                {
                    // Reading ServerTime is used only as a connectivity probe. A successful read
                    // breaks out at once, and each failed read waits 200 ms. Ten failed tries add
                    // about 2 seconds of sleep, after which the code continues anyway rather than
                    // giving up.
                    int tries = 10;
                    while (tries > 0)
                    {
                        try
                        {
                            // The value is discarded. An exception from the read, or from the cast
                            // if the manager is another type, is swallowed below and counted as
                            // one failed try.
                            DateTime dt = ((ElriNiaManager)m_localMgr).ServerTime;
                            break;
                        }
                        catch
                        {
                            // Sometimes we wake up before ethernet is ready to go
                        }
                        tries--;
                        System.Threading.Thread.Sleep(200);
                    }

                    // A full resume always reconnects. A partial resume reconnects only when the
                    // device reference has been lost.
                    if (fullResume || m_device == null)
                    {
                        // Reconnect to server...

                        if (m_remoteCC)
                        {
                            // In remote mode the server startup runs before the device is opened.
                            // A failure is only logged, and OpenDevice is still attempted.
                            if (CompleteStartup(false) == CtiErrorCodes.NoError)
                            {
                                LogUtil.Log("CtiClient.Resume:  CompleteStartup OK");
                            }
                            else
                            {
                                LogUtil.Log("CtiClient.Resume:  CompleteStartup Failed");
                            }
                        }

                        // ...and device

                        LogUtil.Log("Resume OpenDevice " + m_devDesc.Number);
                        // The device is reopened from the stored descriptor m_devDesc. In
                        // standalone and remote modes a successful open alone clears the
                        // dead-connection flag.
                        if (OpenDevice(m_devDesc) == CtiErrorCodes.NoError)
                        {
                            Log("Resume OpenDevice Succeeded");
                            if (this.m_standAlone || this.m_remoteCC)
                            {
                                m_connectionDead = false;
                            }
                        }
                        else
                        {
                            Log("Resume OpenDevice Failed");
                        }

                        // In the remaining mode (neither standalone nor remote), CompleteStartup
                        // runs only after a device was obtained. m_connectionDead is cleared only
                        // if that startup succeeds, so a failed open leaves the connection marked
                        // dead.
                        if (m_device != null && !m_standAlone && !m_remoteCC)
                        {
                            if (CompleteStartup(false) == CtiErrorCodes.NoError)
                            {
                                LogUtil.Log("CtiClient.Resume:  CompleteStartup OK");
                                m_connectionDead = false;
                            }
                            else
                            {
                                LogUtil.Log("CtiClient.Resume:  CompleteStartup Failed");
                            }
                        }
                    }

                    if (m_keepAlive != null)
                    {
                        Log("CtiClient.Resume:  Turn on Keep Alive Timer");
                        // Re-arms the keep-alive, using MSG_TTL both as the first delay and as the
                        // repeat interval.
                        m_keepAlive.Change(MSG_TTL, MSG_TTL);
                    }

                    // Fetch new directories
                    // If the new ones are different from the old, they'll
                    // get picked up as add-updates from the dir addon handler

                    LogUtil.Log("Resume synchronizing directories");

                    // With a directory provider, the Internal and External directories are
                    // refetched, wrapped in proxies bound to m_evtReceiver, and pushed into the
                    // directory form. Without a provider, the local store is read directly, with
                    // no proxies and no form update.
                    if (m_dirProvider != null)
                    {
                        LogUtil.Log("CtiClient.Resume:  Fetch Company Dir");
                        m_companyDir = m_dirProvider.FetchDirectory("Internal");
                        LogUtil.Log("CtiClient.Resume:  Fetch Contacts Dir");
                        m_contactDir = m_dirProvider.FetchDirectory("External");
                        LogUtil.Log("CtiClient.Resume:  Create Dir Proxies");
                        // The proxies replace the fetched objects, so the listeners and panels set
                        // below receive the proxied instances.
                        m_companyDir = DirectoryService.AddProxy(m_companyDir, m_evtReceiver);
                        m_contactDir = DirectoryService.AddProxy(m_contactDir, m_evtReceiver);

                        if (m_dirForm != null)
                        {
                            m_dirForm.CompanyPanel.CurrentDirectory = m_companyDir;
                            m_dirForm.ContactsPanel.CurrentDirectory = m_contactDir;
                        }
                    }
                    else
                    {
                        m_companyDir = m_localDir.FetchDirectory("Internal");
                        m_contactDir = m_localDir.FetchDirectory("External");
                    }
                    // The listeners are pointed at the new directory instances. A directory that
                    // came back null is skipped and leaves its listener unchanged.
                    if (this.m_dirListener != null && this.m_companyDir != null)
                    {
                        m_dirListener.MonitorDirectory(m_companyDir);
                    }

                    if (m_conListener != null && m_contactDir != null)
                    {
                        m_conListener.MonitorDirectory(m_contactDir);
                    }

                    // CreatePresenceClient reuses an existing client and re-runs ready handling,
                    // or creates a new one that reports readiness later through its ReadyEvent.
                    if (this.PresenceAllowed)
                    {
                        this.CreatePresenceClient();
                    }

                    // The personal directory, keyed by m_user, is refreshed only on a full resume
                    // and always comes from the local store.
                    if (fullResume)
                    {
                        m_privateDir = m_localDir.FetchDirectory(this.m_user);

                        if (this.m_privListener != null && this.m_privateDir != null)
                        {
                            m_privListener.MonitorDirectory(m_privateDir);
                        }

                        if (m_dirForm != null)
                        {
                            m_dirForm.PersonalPanel.CurrentDirectory = m_privateDir;
                        }
                    }

                    LogUtil.Log("Resume directory synchronization complete");
                }

                LogUtil.Log("CtiClient.Resume complete");
            }
            catch (Exception ex)
            {
                // Any exception ends the rest of the reconnect sequence here, but the command
                // re-enable below still runs for a full resume.
                LogUtil.Log("Resume Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
			
			// BeginInvoke queues the work on the main form's thread and returns immediately. The
			// return prevents EnableCommands from also running on this pool thread. With no main
			// form, the commands are re-enabled directly on the current thread.
			if (fullResume)
            {
                if (mainForm != null && mainForm.InvokeRequired)
                {
                    mainForm.BeginInvoke(new MethodInvoker(delegate
                    {
                        this.EnableCommands();
                        // mainForm is checked again because the delegate runs later on the UI
                        // thread, after the outer check.
                        if (mainForm != null)
                            mainForm.Cursor = System.Windows.Forms.Cursors.Default;
                    }));
                    return;
                }

                this.EnableCommands();

                if (mainForm != null)
                    mainForm.Cursor = System.Windows.Forms.Cursors.Default;
            }
            
		}

        /// <summary>
        /// Raised through SystemEvents when Windows logs off or shuts down. This handler only sets
        /// the exit flag and leaves e.Cancel untouched, so the session end is never blocked.
        /// </summary>
        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            Log("CtiClient.SessionEnding");
            m_forceExit = true;
        }
		

        /// <summary>
        /// m_suspended makes Suspend run once per suspend and makes Resume run only after a
        /// recorded suspend. Resume goes to the thread pool so this SystemEvents callback returns
        /// quickly despite the delay and retries. Other modes, such as status changes, are ignored.
        /// </summary>
        public void PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            try
			{
				if (e.Mode == PowerModes.Suspend)
				{
					if (!m_suspended)
					{
						m_suspended = true;
						this.Suspend();
					}
				}
				else if (e.Mode == PowerModes.Resume)
				{
					// The boxed true selects the full resume path.
					if (m_suspended)
						ThreadPool.QueueUserWorkItem(new WaitCallback(Resume), true);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("CtiClient.PowerModeChanged Error: " + ex.Message);
			}
        }

        

		/// <summary>
		/// Writes exactly one log line per call: the error message when the args carry a non-null
		/// Error, and otherwise a bare marker line.
		/// </summary>
		private void DeviceEventFetchError(object sender, EventArgs e)
		{
			Exception error = null;
            if (e is FetchErrorArgs)
			{
                FetchErrorArgs args = (FetchErrorArgs) e;
				error = args.Error;

				if (error != null)
				{
                    LogUtil.Log("CtiClient.DeviceEventFetchError: " + error.Message);
					return;
				}
			}

            LogUtil.Log("CtiClient.DeviceEventFetchError");
        }

        public void KeyPress(ButtonIds button)
        {
            // Without an open device the key press is silently dropped.
            if (m_device != null)
            {
                m_device.KeyPress(button);
            }
        }

        /// <summary>
        /// Offers highlighted text as a dial destination when it only holds dialable characters.
        /// </summary>
        /// <param name="clipText"></param>
        /// <param name="clearText">blanks the clipboard after a valid number was taken</param>
        private void ClipboardUpdate(string clipText, bool clearText)
        {
            // A null clipText throws on Length and is logged by the outer catch. Every exception
            // here ends in a log line rather than propagating.
            try
            {
                if (EnableHighlightedDial)
                {
                    char ch;
                    // Empty text starts as invalid, so an empty selection never enables dialing.
                    // Each character must be a digit per Char.IsDigit or appear in validChars. For
                    // example, "555-1234" passes only if '-' is listed in validChars.
                    bool dialStrValid = clipText.Length > 0;

                    for (int index = 0; index < clipText.Length; index++)
                    {
                        ch = clipText[index];
                        if (!Char.IsDigit(ch) && validChars.IndexOf(ch) < 0)
                        {
                            dialStrValid = false;
                            break;
                        }
                    }

                    if (dialStrValid)
                    {
                        // The text is offered exactly as received, with no characters stripped.
                        EnableDestination(DestinationStates.Dial, clipText);

                        if (clearText)
                        {
                            try
                            {
                                Log("ClipboardUpdate:  Set clipboard text to single space");
                                // The clipboard is set to a single space rather than emptied. If
                                // SetText throws (for example, when the clipboard is held by
                                // another process), Clear is tried instead, and an exception from
                                // Clear is caught by the outer handler.
                                Clipboard.SetText(" ");
                            }
                            catch (Exception ex)
                            {
                                Log("ClipboardUpdate:  Unable to set clipboard text to blank space: " + ex.Message);
                                Clipboard.Clear();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("ClipboardUpdate: " + ex.Message);
            }
        }

        private void OnHighlightTextReceived(string data)
        {
            // Clipboard access requires an STA thread, so the text is reposted to the main form's
            // thread before ClipboardUpdate runs. Text arriving this way never clears the
            // clipboard because clearText is false.
            if (MainForm != null && MainForm.InvokeRequired)
            {
                MainForm.BeginInvoke(new HighlightTextHandler(OnHighlightTextReceived), data);
                return;
            }
            ClipboardUpdate(data, false);
        }

        public bool RegisterHotKey(System.Windows.Forms.Keys hotkey)
        {
            bool hotKeyRegistered = false;
            // Returns whatever the grabber reports. m_hlGrabber must already exist, or the call
            // throws to the caller.
            hotKeyRegistered = m_hlGrabber.RegisterHighlightedDialHotKey(hotkey);
            return hotKeyRegistered;
        }

        public void UnregisterHighlightDialHotKey()
        {
            Log("CtiClient.UnregisterHighlightDialHotKey");
            m_hlGrabber.UnregisterHighlightedDialHotKey();
        }

        /// <summary>
        /// Shows the registration dialog modally over the main form. Only OK stores the function,
        /// and the method returns true only when OK completes without an exception; Cancel or an
        /// error returns false.
        /// </summary>
        public bool RegisterToCustomWindow(CustomFunction cf)
        {
            bool success = false;
            try
            {
                frmRegisterFunction frmRegister = new frmRegisterFunction(this);
                frmRegister.Function = cf;
                frmRegister.TopMost = true;

                string localizedFeatureKey, localizedDescription;
                DialogResult dr = frmRegister.ShowDialog(this.mainForm);
                if (dr == DialogResult.OK)
                {
                    cf.Group = frmRegister.Group;
                    // For phone-button functions, FunctionText is rebuilt from the matching device
                    // lamp. If no lamp matches, FunctionText becomes an empty string.
                    if (cf.IsPhoneButton)
                    {
                        localizedFeatureKey = string.Empty;
                        localizedDescription = string.Empty;
                        foreach (KeyLamp kl in m_device.LocalLamps)
                        {
                            // The lamp whose KeyNumber equals TypeValue minus 0x30 is used, so a
                            // TypeValue of 0x35 selects key 5. Only the first match is used.
                            if (kl.KeyNumber == (int)cf.TypeValue - 0x30)
                            {
                                localizedFeatureKey = "FeatureDesc" + kl.Code;
                                // The resource key is "FeatureDesc" plus the lamp code, with '*'
                                // replaced by '_'. A code of "*8" gives "FeatureDesc_8", which is
                                // then followed by a space and the lamp description.
                                localizedFeatureKey = localizedFeatureKey.Replace('*', '_');
                                localizedDescription = Strings.GetString(localizedFeatureKey) + " " + kl.Description;
                                break;
                            }
                        }
                        cf.FunctionText = localizedDescription;
                    }
                    // The function is added to the settings before the UpdateCustomWindow
                    // subscribers are notified, so they see the new entry.
                    currentSettings.CustomWindowSettings.AddFunction(cf);
                    if (UpdateCustomWindow != null)
                    {
                        UpdateCustomWindow.Invoke();
                    }
                    success = true;
                }
                frmRegister.Dispose();
            }
            catch (Exception ex)
            {
                Log("RegisterToCustomWindow: " + ex.Message);
            }
            return success;
        }

        public void LogToForm(string s)
        {
            try
            {
                // Messages are ignored for main forms that are not console forms, and for a null
                // main form, because 'is' fails on null.
                if (mainForm is IConsoleForm)
                {
                    IConsoleForm consoleForm = (IConsoleForm)mainForm;
                    consoleForm.LogToForm(s);
                }
            }
            catch (Exception ex)
            {
                Log("LogToForm: " + ex.Message);
            }
        }
        #endregion

        private void _VmHandler_VmConnected()
        {
            try
            {
                // The current user's UniqueID is forwarded to the presence client. The call does
                // nothing without a client, and errors such as a missing current user are logged.
                if (this.myPresenceClient != null)
                {
                    this.myPresenceClient.VmConnected(this.CurrentUser.UniqueID);
                }
            }
            catch (Exception ex)
            {
                this.Log("VmHandler_VmConnected Error: " + ex.Message);
            }
        }
        private void _VmHandler_VmConnectionEnded()
        {
            try
            {
                if (this.myPresenceClient != null)
                {
                    this.myPresenceClient.VmConnectionEnded(this.CurrentUser.UniqueID);
                }
            }
            catch (Exception ex)
            {
                this.Log("VmHandler_VmConnectionEnded Error: " + ex.Message);
            }
        }
        

        #region AllScreens

        /// <summary>
        /// Returns _preferred if it lies within any screen, otherwise returns 
        /// _default so the form stays visible.
        /// </summary>
        /// <param name="_preferred"></param>
        /// <param name="_default"></param>
        public Point NormalizeLocation(Point _preferred, Point _default)
        {
            // The first screen whose Bounds contains the point wins. Bounds.Contains includes the
            // left and top edges but excludes the right and bottom ones, so on a single 1920x1080
            // screen at 0,0 the point (1920,10) falls back to _default. An exception also returns
            // _default.
            Point returnValue = _default;
            try
            {
                foreach (Screen sc in System.Windows.Forms.Screen.AllScreens)
                {
                    if (sc.Bounds.Contains(_preferred))
                    {
                        returnValue = _preferred;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("CtiClient.NormalizeLocation: " + ex.Message);
            }
            return returnValue;
        }


        public Point NormalizeOrigin(Point _point)
        {
            // Returns the top-left corner of the screen containing the point. With a second
            // monitor at (1920,0), the point (2000,300) gives (1920,0). A point on no screen gives
            // (0,0), which is the primary screen's origin.
            Point returnValue = new Point(0, 0);
            try
            {
                foreach (Screen sc in System.Windows.Forms.Screen.AllScreens)
                {
                    if (sc.Bounds.Contains(_point))
                    {
                        returnValue = sc.Bounds.Location;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("CtiClient.NormalizeOrigin: " + ex.Message);
            }
            return returnValue;
        }

        public Point MainformScreenOrigin
        {
            get
            {
                if (mainForm != null)
                {
                    // Screen.FromControl picks the screen holding the largest part of the form, or
                    // the nearest one. Point.Empty is returned only when there is no main form.
                    Point location = Screen.FromControl(mainForm).Bounds.Location;
                    return location;
                }
                return Point.Empty;
            }
        }

        #endregion

        #region Presence

        public bool PresenceAllowed
        {
            get
            {
                // Presence requires a non-standalone client and a license mode other than None.
                // Resume and CreatePresenceClient both gate on this flag, except in InUC mode.
                return !m_standAlone && m_license != LicenseMode.None;
            }
        }

        public PresenceCommon.IPresenceClient PresenceClient
        {
            get
            {
                return this.myPresenceClient;
            }
            set
            {
                this.myPresenceClient = value;
            }
        }
        public bool PresenceReady
        {
            get
            {
                // Becomes true only when ClientReadyEvent finds the current extension among the
                // presence contacts, and returns to false on shutdown or re-evaluation.
                return this.presenceClientReady;
            }
        }

        public bool Standalone
        {
            get
            {
                return this.m_standAlone;
            }
            set
            {
                this.m_standAlone = value;
            }
        }


        /// <summary>
        /// Creates the presence client when presence is allowed, otherwise
        /// shuts it down.  Registers current CTI user, receives 
        /// new and modified presence profiles from the integration server.
        /// </summary>
        public void CreatePresenceClient()
        {
            try
            {
                // In InUC mode PresenceAllowed is not consulted. Handlers are attached only when
                // the handler's client differs from the current one, so repeated calls such as
                // those from Resume do not subscribe twice. Ready and shutdown events are not
                // subscribed here; ready handling is invoked directly.
                if (m_inUcHandler != null)
                {
                    // InUC mode: the handler's presence client, ready once the handler signed in.
                    if (this.myPresenceClient != m_inUcHandler.PresenceClient)
                    {
                        this.myPresenceClient = m_inUcHandler.PresenceClient;
                        myPresenceClient.LogEvent += ClientLogEvent;
                        myPresenceClient.ContactUpdatedEvent += ClientContactUpdatedEvent;
                        myPresenceClient.IconSize = m_imgSize;
                    }
                    // The flag is reset before ClientReadyEvent re-evaluates it, because that
                    // method only ever sets it to true.
                    presenceClientReady = false;
                    ClientReadyEvent();
                }
                else if (this.PresenceAllowed)
                {
                    if (this.myPresenceClient == null)
                    {
                        // Clearing ClientShutdownComplete lets DestroyPresenceClient shut this new
                        // client down later. Readiness is not set here; it arrives later through
                        // ReadyEvent once the client has connected to the service IP and port.
                        ClientShutdownComplete = false;
                        this.myPresenceClient = new PresenceClient.PresenceClient(m_cygSettings.ServiceIP,
                                                                                  m_cygSettings.ServicePort.ToString());
                        myPresenceClient.ReadyEvent += ClientReadyEvent;
                        myPresenceClient.ShutdownEvent += ClientShutdownEvent;
                        myPresenceClient.LogEvent += ClientLogEvent;
                        myPresenceClient.ContactUpdatedEvent += ClientContactUpdatedEvent;
                        myPresenceClient.IconSize = m_imgSize;
                        ((PresenceClient.PresenceClient)myPresenceClient).ProManager = (ElriNia.IProfilesManager)m_manager;
                    }
                    else
                    {
                        // An existing client is not reconnected. Its current contact list is
                        // re-evaluated immediately.
                        presenceClientReady = false;
                        ClientReadyEvent();
                    }
                }
                else
                {
                    this.DestroyPresenceClient();
                }
            }
            catch (Exception ex)
            {
                Log("CreatePresenceClient: " + ex.Message);
            }
        }

        private void DestroyPresenceClient()
        {
            try
            {
                // Shutdown is skipped once ClientShutdownEvent has marked completion, because that
                // handler already cleared the reference. If Shutdown throws, the reference is kept
                // and the error is logged.
                if (this.myPresenceClient != null && !ClientShutdownComplete)
                {
                    this.myPresenceClient.Shutdown();
                    this.myPresenceClient = null;
                }
            }
            catch (Exception ex)
            {
                Log("DestroyPresenceClient: " + ex.Message);
            }
        }

        /// Dispose Dterm if it exists
        private void DisposeDterm()
        {
            // m_Dterm ends up null whether or not it existed.
            if (m_Dterm != null)
            {
                m_Dterm.Shutdown();
            }
            m_Dterm = null;
        }

        /// <summary>
        /// Signature used to repost HighlightedDialToast to the main form's thread.
        /// </summary>
        public delegate void HighlightedDialToastEvent(bool enabled);

        public void HighlightedDialToast(bool enabled)
		{
            try
            {
                // This waits for the main form, blocking the calling thread. The counter exceeds
                // 100 on the 101st 100 ms sleep, so the method gives up after about 10.1 seconds
                // without showing anything.
                int cntWait = 0;
                while (this.mainForm == null)
                {
                    Thread.Sleep(100);
                    cntWait++;
                    if (cntWait > 100)
                    {
                        this.Log("HighlightedDialToast:  No main form");
                        return;
                    }
                }
                // On a non-UI thread the call reposts itself and returns. The repost then finds
                // mainForm already set, skips the wait, and builds the popup on the UI thread.
                if (this.mainForm.InvokeRequired)
                {
                    this.mainForm.BeginInvoke(new HighlightedDialToastEvent(HighlightedDialToast), enabled);
                    return;
                }
                // A popup that was disposed elsewhere is discarded so that a fresh one with the
                // same colours and fonts is built.
                if (pnHighlight !=null && pnHighlight.IsDisposed) pnHighlight = null;
                if (pnHighlight == null)
                {
                    pnHighlight = new PopupNotify();
                    pnHighlight.BodyColor = Color.SteelBlue;
                    pnHighlight.BorderColor = Color.Navy;
                    pnHighlight.ButtonHoverColor = Color.Orange;
                    pnHighlight.ContentColor = Color.White;
                    pnHighlight.TitleFont = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
                    pnHighlight.TextFont = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                    pnHighlight.HeaderColor = Color.Navy;
                    pnHighlight.ShowCloseButton = true;
                    
                }
                if (enabled)
                    pnHighlight.TooltipText = Constants.Strings.GetString("HighlightedDialEnabled");
                else
                    pnHighlight.TooltipText = Constants.Strings.GetString("HighlightedDialDisabled");
                pnHighlight.VisibleChanged += new EventHandler(pnHighlight_VisibleChanged);
                pnHighlight.CloseClick += new EventHandler(pnHighlight_CloseClick);
                // A new popup gets one item. A reused popup has its first item's title replaced,
                // so it keeps a single entry that reflects the latest state.
                if (pnHighlight.Items.Length == 0)
                    pnHighlight.AddItem(pnHighlight.TooltipText, string.Empty, null, HIGHLIGHTED_DIAL);
                else
                    pnHighlight.Items[0].Title = pnHighlight.TooltipText;
                // With AutoHide, the popup hides itself, and the VisibleChanged handler then
                // disposes it and clears the field.
                pnHighlight.AutoHide = true;
                pnHighlight.Popup(0);
            }
            catch (Exception ex)
            {
                Log("HighlightedDialToast Error: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        void pnHighlight_CloseClick(object sender, EventArgs e)
        {
            // Closing through the button disposes the popup and clears the field, so the next
            // toast builds a new one.
            Form notifier = sender as Form;
            notifier.Close();
            notifier.Dispose();
            pnHighlight = null;
        }

        void pnHighlight_VisibleChanged(object sender, EventArgs e)
        {
            Form notifier = sender as Form;
            // Any hide, including AutoHide, is treated as final: the form is closed, disposed and
            // forgotten. Becoming visible does nothing here.
            if (!notifier.Visible)
            {
                notifier.Close();
                notifier.Dispose();
                pnHighlight = null;
            }
        }


        /// <summary>
        /// "Callback" for updated contact received from the integration server.
        /// </summary>
        /// <param name="item"></param>
        private void ClientContactUpdatedEvent(PresenceContactItem item)
        {
            try
            {
                Log("CtiCient.PresenceContactUpdateEvent for " + item.Name);
                // When the update concerns the signed-in user and a voicemail device exists, the
                // contact's current greeting is staged as PendingGreeting. The update is then
                // pushed to the console form, the directory panel (as the whole contact set) and
                // the BLF form.
                if (myPresenceClient.CurrentUserID == item.UniqueID && _VmHandler != null && _VmHandler.VMDevice != null)
                {
                    Log("Changing CurrentVmGreeting for " + item.Name);
                    _VmHandler.PendingGreeting = item.CurrentVmGreeting;
                }
                if (mainForm is IConsoleForm)
                {
                    IConsoleForm frm = (IConsoleForm)mainForm;
                    frm.UpdatePresence(item);
                }
                if (m_dirForm != null)
                    m_dirForm.CompanyPanel.PresenceContactItems = this.myPresenceClient.PresenceContactItems;
                if (m_blfForm != null)
                    m_blfForm.UpdatePresence(item);
            }
            catch (Exception ex)
            {
                Log("ClientContactUpdatedEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes log messages from the presence client to the client log.
        /// </summary>
        /// <param name="s"></param>
        private void ClientLogEvent(string s)
        {
            try
            {
                // A failure while logging goes to the console so that it never propagates back
                // into the presence client's event.
                Log(s);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("CtiClient.ClientLogEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Called when PresenceClient connects and pulls its presence contacts.
        /// </summary>
        private void ClientReadyEvent()
        {
            try
            {
                Log("CtiClient.PresenceReadyEvent");

                // Without a contact list the client is marked not ready, and the method returns
                // before any button, directory or BLF update and before PresenceReadyEvent is
                // raised.
                if (myPresenceClient.PresenceContactItems == null)
                {
                    Log("CtiClient.PresenceReadyEvent:  PresenceContactItems is null!");
                    presenceClientReady = false;
                    return;
                }

                Assistant.frmAssist assist = mainForm as Assistant.frmAssist;
                IConsoleForm consoleForm = mainForm as IConsoleForm;

                // The contacts are scanned for the one whose Number equals CurrentExtension. The
                // first match marks presence ready and records its UniqueID as CurrentUserID; with
                // no match, CurrentUserID is set to an empty string below.
                foreach (DictionaryEntry de in myPresenceClient.PresenceContactItems)
                {
                    if (((PresenceContactItem)de.Value).Number == CurrentExtension)
                    {
                        presenceClientReady = true;
                        myPresenceClient.CurrentUserID = ((PresenceContactItem)de.Value).UniqueID;
                        break;
                    }
                }
                if (presenceClientReady)
                {
                    // The voicemail pilot is copied only when the active manager has one that
                    // differs from the empty string.
                    if (ActiveManager != null && ((ElriNiaManager)ActiveManager).VoiceMailPilot != string.Empty)
                        this.myPresenceClient.VoiceMail = ((ElriNiaManager)ActiveManager).VoiceMailPilot;

                    // Greeting names need both the handler and its voicemail device. The other two
                    // branches only log which of them was missing.
                    if (this._VmHandler != null && this._VmHandler.VMDevice != null)
                    {
                        myPresenceClient.GreetingNames = VmHandler.VMDevice.VmGreetingNames;
                        Log("ClientReadyEvent VmGreetingNames.Count=" + VmHandler.VMDevice.VmGreetingNames.Count.ToString());
                    }
                    else if (this._VmHandler == null)
                    {
                        Log("ClientReadyEvent _VmHandler=null");
                    }
                    else
                    {
                        Log("ClientReadyEvent _VmHandler.VMDevice=null");
                    }

                    if (currentSettings != null)
                    {
                        // Greeting controls follow the EnableAccess setting of the enhanced
                        // voicemail settings.
                        myPresenceClient.EnableGreetings = currentSettings.EnhancedVMSettings.EnableAccess;
                        Log("ClientReadyEvent EnhancedVMSettings.EnableAccess=" + currentSettings.EnhancedVMSettings.EnableAccess.ToString());
                    }
                    else
                    {
                        Log("ClientReadyEvent currentSettings=null");
                    }
                }
                else
                {
                    myPresenceClient.CurrentUserID = string.Empty;
                }

                // An assistant main form takes precedence over a console form. In either case, the
                // presence button becomes the client's UI_Control only when ready and is unlinked
                // otherwise.
                if (assist != null)
                {
                    if (presenceClientReady)
                    {
                        assist.PresenceButton.Enabled = true;
                        myPresenceClient.UI_Control = assist.PresenceButton;
                    }
                    else
                    {
                        assist.PresenceButton.Enabled = false;
                        myPresenceClient.UI_Control = null;
                    }
                }
                else if (consoleForm != null)
                {
                    if (presenceClientReady)
                    {
                        consoleForm.PresenceMenuItem.Enabled = true;
                        consoleForm.PresenceButton.Enabled = true;
                        myPresenceClient.UI_Control = consoleForm.PresenceButton;
                    }
                    else
                    {
                        consoleForm.PresenceMenuItem.Enabled = false;
                        consoleForm.PresenceButton.Enabled = false;
                        myPresenceClient.UI_Control = null;
                    }
                    // BLFs are resized only in the IconText display format, before the full
                    // contact set is applied to the console.
                    if (m_BlfView == ElLabelEx.DisplayFormats.IconText)
                        consoleForm.ResizeBlfs();

                    consoleForm.UpdatePresence(myPresenceClient.PresenceContactItems, true);
                }
                // The directory panel, the BLF form and the PresenceReadyEvent subscribers are
                // updated even when the current user was not found.
                if (m_dirForm != null)
                    m_dirForm.CompanyPanel.PresenceContactItems = this.myPresenceClient.PresenceContactItems;
                if (m_blfForm != null)
                    m_blfForm.UpdatePresence(myPresenceClient.PresenceContactItems);

                if (PresenceReadyEvent != null)
                    PresenceReadyEvent();
            }
            catch (Exception ex)
            {
                Log("ClientReadyEvent: " + ex.Message);
            }
        }

        private void ClientShutdownEvent()
        {
            try
            {
                Log("CtiClient.PresenceShutdownEvent");
                // Setting ClientShutdownComplete keeps DestroyPresenceClient from calling Shutdown
                // again on a client that has already stopped.
                ClientShutdownComplete = true;
                presenceClientReady = false;

                if (mainForm != null)
                {
                    if (mainForm is Assistant.frmAssist)
                    {
                        Assistant.frmAssist assist = (Assistant.frmAssist)mainForm;
                        assist.PresenceButton.Enabled = false;
                    }
                    else if (mainForm is IConsoleForm)
                    {
                        IConsoleForm consoleForm = (IConsoleForm)mainForm;
                        consoleForm.PresenceMenuItem.Enabled = false;
                        // On console forms the menu item and status label are disabled here, while
                        // the presence button is left as it is.
                        consoleForm.PresenceStatusLabel.Enabled = false;
                    }
                }
                // All four handlers are detached before the reference is dropped, so the old
                // client can no longer call back into this instance.
                myPresenceClient.ReadyEvent -= ClientReadyEvent;
                myPresenceClient.ShutdownEvent -= ClientShutdownEvent;
                myPresenceClient.LogEvent -= ClientLogEvent;
                myPresenceClient.ContactUpdatedEvent -= ClientContactUpdatedEvent;
                myPresenceClient = null;
            }
            catch (Exception ex)
            {
                Log("ClientShutdownEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the presence state of the given contact.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public PresenceStates GetPresenceState(ContactItem item)
        {
            PresenceStates state = PresenceStates.Unknown;
            try
            {
                // The state is Unknown unless the contact's UniqueID is a key in the presence
                // contacts. A null client or item throws, and the exception is logged with Unknown
                // returned.
                if (myPresenceClient.PresenceContactItems.ContainsKey(item.UniqueID))
                    state = ((PresenceContactItem)myPresenceClient.PresenceContactItems[item.UniqueID]).PresenceStatus;
            }
            catch (Exception ex)
            {
                this.Log("CtiClient.Presence.GetPresenceState: " + ex.Message);
            }
            return state;
        }

        #endregion

        #region CollabEvent

        #region Instant Messaging

        public void ShowChatWindow(RtcSession session, string dest)
        {
            // Create chat dialog if it doesn't exist, and one isn't requested to be created
            if (m_chat == null)
            {
                // The chat window is created once and reused for later calls.
                m_chat = new frmChat();
                m_chat.Client = this;
            }
			
			// if given a session, just add it and leave
			if (session != null)
			{
				// An incoming session is only added; the window is not explicitly shown from this
				// path.
				m_chat.AddSession(session);
				return;
			}
			
			bool newSession = true;
			
			// Determine if a new session is needed (if one doesn't exist for the destination)
			if (!String.IsNullOrEmpty(dest))
			{
				for (int index = 0; index < m_chat.Sessions.Count; index++)
				{
					if (m_chat.Sessions[index].Destination.Equals(dest))
					{
						newSession = false;
						break;
					}
				}
			}
				
			// Default to the extension of an existing session, for the purposes of the window shown
			if (newSession && String.IsNullOrEmpty(dest) && m_chat.Sessions.Count == 0
			 && m_chat.SharedSession != null)
			{
				dest = m_chat.SharedSession.Destination;
			}
			
			// Create a session, if one doesn't already exist
			if (newSession)
			{
				// When a session for the destination already exists, the window is shown instead
				// of sending an invite.
				m_chat.Invite(dest, RtcSessionType.Chat);
			}

            // give focus and make visible
            else m_chat.Show();
        }

        #endregion

        #region ElriNia Shared Context

        public void ShowDataConference(string remote)
        {
            // The start form is created only when none is pending. It is disposed after the dialog
            // and cleared at the end, so the next call builds a new one.
            if (m_dcStartForm == null)
            {
                frmDataConf frmShare = new frmDataConf();
                frmShare.Setup(this, m_confMembers);
                frmShare.TopMost = true;
                m_dcStartForm = frmShare;
            }

			// m_DCPending stays true for the dialog. Every path below clears it, except a
			// successful OpenConference by a non-owner.
			m_DCPending = true;

			try
			{
                DialogResult answer = m_dcStartForm.ShowDialog(this.mainForm);
                if (answer == DialogResult.OK)
                {
                    List<ConfParticipant> members = m_dcStartForm.NewMembers;
                    if (members.Count > 0)
                    {
                        // extensions and ipAddresses are parallel arrays: the same index always
                        // refers to the same participant.
                        string[] extensions = new string[members.Count];
                        string[] ipAddresses = new string[members.Count];

                        for (int index = 0; index < members.Count; index++)
                        {
                            extensions[index] = members[index].Extension;
                            ipAddresses[index] = members[index].IPAddress;
                            // Each selected extension moves to the front of the MRU list, without
                            // duplicates. If the list is [A,B,C] and B is chosen, it becomes
                            // [B,A,C].
                            if (currentSettings.SharedMru.IndexOf(extensions[index]) >= 0)
                                currentSettings.SharedMru.Remove(extensions[index]);

                            currentSettings.SharedMru.Insert(0, extensions[index]);
                            // At most one entry is removed per insert. With 20 entries, an insert
                            // makes 21, and RemoveAt(20) drops the former last entry.
                            while (currentSettings.SharedMru.Count > 20)
                                currentSettings.SharedMru.RemoveAt(20);
                        }

                        // If the device does not implement IDataConference, conf is null, and the
                        // call below throws into the catch, which clears m_DCPending.
                        IDataConference conf = m_device as IDataConference;
                        int retVal = 0;
                        // An owner adds members to the running conference, and pending is cleared
                        // whether or not the add succeeded. A non-owner opens a new conference
                        // instead.
                        if (m_DCOwner)
                        {
                            retVal = conf.AddConferenceMember(extensions, ipAddresses);
                            if (retVal != CtiErrorCodes.NoError)
                            {
                                string strResp = MessageBox.Show(mainForm, Strings.GetString("DataConfStartError"),
                                                                                    Strings.GetString("DataConference"),
                                                                                    MessageBoxButtons.OK,
                                                                                    MessageBoxIcon.Error).ToString();
                            }
                            m_DCPending = false;
                        }
                        else
                        {
                            retVal = conf.OpenConference(extensions, ipAddresses);
                            if (retVal != CtiErrorCodes.NoError)
                            {
                                // Error code 0x40811 gets a three-part message from the NO_FLASH
                                // strings. Any other code is shown in lowercase hex without a
                                // prefix, so 0x40812 appears as "40812" in DataConfAddError.
                                if (retVal == 0x40811)
                                {
                                    string errorMessage = Strings.Format("{0}\r\n\r\n{1}\r\n{2}",
																		 Strings.GetString("NO_FLASH5"),
																		 Strings.GetString("NO_FLASH3"),
																		 Strings.GetString("NO_FLASH4"));
                                    string strResp = MessageBox.Show(mainForm, errorMessage,
                                                                                    Strings.GetString("DataConference"),
                                                                                    MessageBoxButtons.OK,
                                                                                    MessageBoxIcon.Error).ToString();
                                }
                                else
                                {
                                    string strResp = MessageBox.Show(mainForm, Strings.Format(Strings.GetString("DataConfAddError"), Convert.ToString(retVal, 16)),
                                                                                    Strings.GetString("DataConference"),
                                                                                    MessageBoxButtons.OK,
                                                                                    MessageBoxIcon.Error).ToString();
                                }
                                m_DCPending = false;
                            }
                        }
                    }
                    else
                    {
                        m_DCPending = false;
                    }

                }
                else
                {
                    m_DCPending = false;
                }
                m_dcStartForm.Dispose();
            }
			catch (Exception ex)
			{
				LogUtil.Log("DataConfStartFormClosed Error: {0}", ex.Message);
				m_DCPending = false;
			}
			m_dcStartForm = null;
        }
		

        public void LeaveDataConference()
        {
            // Nothing happens unless a conference is active. m_DCActive itself is not changed
            // here.
            if (m_DCActive)
            {
                Log("CtiClient.LeaveDataConference");
                IDataConference conf = m_device as IDataConference;
                int retVal = CtiErrorCodes.NoError;
                // An owner closes the whole conference, while a participant only leaves it. A
                // failure is logged with its hex code.
                if (m_DCOwner)
                {
                    retVal = conf.CloseConference();
                }
                else
                {
                    retVal = conf.LeaveConference();
                }
                if (retVal != CtiErrorCodes.NoError)
                    Log("CtiClient.LeaveDataConference Failed: 0x" + Convert.ToString(retVal, 16));
            }
        }

        #endregion

        #endregion
    } 
}
