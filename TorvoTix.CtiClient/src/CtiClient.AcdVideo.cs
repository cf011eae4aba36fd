/*
 * Connects this client to the phone server's ACD abandoned-call alerts, data conferencing, chat
 * invites and point-to-point video, and lets the user pin the abandoned-calls, call-log, directory
 * and voicemail views into the BLF panel as groups. SetupAlerts builds the UDP listener and fills
 * _AbandonedCalls; listener events then flow through OnAcdAlertsEvent into ProcessAlertsEvent,
 * which updates the table, raises alerts and forwards the event to callWindow. Outgoing video goes
 * through ShowVideoWindow, InviteCaller and VideoStart. Incoming requests, answers and endings
 * arrive on IVideoEvent callbacks that re-post themselves to the main form's thread before
 * touching UI. pendingVidAnswer and the locked ignoreVideoList are the state these video paths
 * share.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Net;
using System.Text;
using System.Diagnostics;
using System.Timers;
using System.Threading;
using System.Runtime.Remoting.Lifetime;
using System.Collections;
using System.Collections.Generic;
using AcdClient;
using AcdCommon;
using ChatDB;
using CtiClientCommon;
using Constants;
using ElriNia;
using TorvoTix.Controls;
using Localization;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using TorvoTix.Directory;
using PresenceClient;
using WinUtils;

namespace TorvoTix.CtiClient
{
    public partial class CtiClient : MarshalByRefObject, CtiClientCommon.ICtiClient, IPhoneMsgClient, 
                             IVideoEvent, ITelephonyApplication, ICollabEvent, 
                             IDataConfEvent, IContactManager, IVmPlayer
    {
        #region Entities

        /// <summary>
        /// Sets m_hasDC and m_canDC from whether the device offers an available data conference,
        /// gives it a display name, and then refreshes command states. It takes a state object and
        /// sleeps at its start, so it is meant to run off the UI thread. Any exception is logged
        /// with its stack trace and the flags stay as they were.
        /// </summary>
        private void RecheckDataConference(object state)
        {
            try
            {
                //let the connection to the switch fully establish, usually pitafter cpannel takes about 6 seconds 
                Thread.Sleep(10000);

                // Only a device implementing IDataConference can conference. Any other device
                // clears both flags, so commands that depend on them are turned off.
                if (m_device is IDataConference)
                {
                    IDataConference dc = m_device as IDataConference;
                    m_hasDC = dc.IsConfAvailable;
                    m_canDC = m_hasDC;
                    if(m_canDC)
                    {
                        // The conference user name defaults to the device's own number. It becomes
                        // the contact's name when a contact with that number exists and has a
                        // non-empty name, e.g. number "201" with contact name "Front Desk" gives
                        // "Front Desk".
                        string name = m_devDesc.Number;
                        ContactItem ci = FindContactByPhone(m_devDesc.Number);
                        if (ci != null)
                        {
                            string fullname = ci.Name.ToString();
                             if(!String.IsNullOrEmpty(fullname))
                                 name = fullname;
                        }
                        
                        dc.MyConferenceUserName = name;
                    }
                }
                else
                {
                    m_hasDC = false;
                    m_canDC = false;
                }
                // Runs on both branches so the UI reflects the flags just computed.
                this.EnableCommands();
            }
            catch (Exception ex)
            {
                LogUtil.Log("CtiClient.RecheckDataConference Error: {0}", ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

        #region "ICtiClient Contents"

        /// <summary>
        /// Returns true only when chat is enabled, the chat client is active and it reports the
        /// extension as available. Any failed condition leaves the result false.
        /// </summary>
        public bool CanChatInvite(string extension
)
        {
            bool canChat = false;
        
            if (CanChat)
            {
                if (m_chatClient.IsActive)
                    canChat = m_chatClient.IsAvailable(extension);
            }

            return canChat;
        }

        /// <summary>
        /// Returns false without trying when no chat client exists. Otherwise the result is
        /// whatever StartChat reports.
        /// </summary>
        public bool ChatInvite(string extension)
        {
            bool fire = false;
            
            if (m_chatClient != null)
            {
                fire = m_chatClient.StartChat(extension);
            }

            return fire;
        }

        #endregion

        #region Recorded names
        /// <summary>
        /// Pinning adds a BLF group named by the localized "ABANDONED_CALLS" string, with a fixed
        /// UniqueID, and makes it the preferred group. Unpinning removes the group found by that
        /// same localized name and clears the preferred group. The removal only works if the name
        /// still matches the one used when pinning.
        /// </summary>
        public void HandleAbandonCallsPin(bool Pin)
        {
            try
            {
                if (Pin)
                {
                    //Add a group
                    BlfGroup bg = new BlfGroup();
                    bg.Name = Constants.Strings.GetString("ABANDONED_CALLS");
                    bg.UniqueID = "ABANDONED_CALLS";
                    m_groups.Add(bg);

                    currentSettings.BlfSettings.PreferredGroup = Constants.Strings.GetString("ABANDONED_CALLS");
                }
                else
                {
                    //Remove the group
                    m_groups.Remove(m_groups.FindByName(Constants.Strings.GetString("ABANDONED_CALLS")));
                    currentSettings.BlfSettings.PreferredGroup = string.Empty;
                }

                // Settings are saved before the relayout so the preferred-group change persists
                // even if the UI update below throws (the catch only logs).
                SaveSettings();
                
                //Sets the prefered group back to first if group is removed
                ((IConsoleForm)mainForm).LayoutBlfs(false);
                ((IConsoleForm)mainForm).UpdatePresence(myPresenceClient.PresenceContactItems);

                // When unpinned, the list is reopened as its own window so the view does not
                // simply vanish from the user.
                if (! Pin)
                    ShowAbandonedCallsList();
            }
            catch (Exception ex) { LogUtil.Log("HandleAbandonCallsPin: " + ex.Message); }
        }

        /// <summary>
        /// Same pin/unpin flow as the abandoned-calls pin, using the localized "Call Log" name and
        /// UniqueID "CALL_LOG". On unpin the call log reopens as its own window.
        /// </summary>
        public void HandleCallLogPin(bool Pin)
        {
            try
            {
                if (Pin)
                {
                    //Add a group
                    BlfGroup bg = new BlfGroup();
                    bg.Name = Constants.Strings.GetString("Call Log");
                    bg.UniqueID = "CALL_LOG";
                    m_groups.Add(bg);

                    currentSettings.BlfSettings.PreferredGroup = Constants.Strings.GetString("Call Log");
                }
                else
                {
                    //Remove the group
                    m_groups.Remove(m_groups.FindByName(Constants.Strings.GetString("Call Log")));
                    currentSettings.BlfSettings.PreferredGroup = string.Empty;
                }

                SaveSettings();

                //Sets the prefered group back to first if group is removed
                ((IConsoleForm)mainForm).LayoutBlfs(false);
                ((IConsoleForm)mainForm).UpdatePresence(myPresenceClient.PresenceContactItems);

                if (!Pin)
                    ShowCallLog();
            }
            catch (Exception ex) { LogUtil.Log("HandleCallLogPin: " + ex.Message); }
        }

        /// <summary>
        /// Same pin/unpin flow with the localized "Directory" name and UniqueID "DIRECTORY". On
        /// unpin the directory reopens in its own window.
        /// </summary>
        public void HandleDirectoryPin(bool Pin)
        {
            try
            {
                if (Pin)
                {
                    //Add a group
                    BlfGroup bg = new BlfGroup();
                    bg.Name = Constants.Strings.GetString("Directory");
                    bg.UniqueID = "DIRECTORY";
                    m_groups.Add(bg);

                    currentSettings.BlfSettings.PreferredGroup = Constants.Strings.GetString("Directory");
                }
                else
                {
                    //Remove the group
                    m_groups.Remove(m_groups.FindByName(Constants.Strings.GetString("Directory")));
                    currentSettings.BlfSettings.PreferredGroup = string.Empty;
                }

                SaveSettings();

                //Sets the prefered group back to first if group is removed
                ((IConsoleForm)mainForm).LayoutBlfs(false);
                ((IConsoleForm)mainForm).UpdatePresence(myPresenceClient.PresenceContactItems);

                if (!Pin)
                    ShowDirectory();
            }
            catch (Exception ex) { LogUtil.Log("HandleDirectoryPin: " + ex.Message); }
        }

        /// <summary>
        /// Same pin/unpin flow using the VMAIL string and UniqueID "VOICE_MAIL". Unlike the other
        /// pins, it checks the presence client for null, and it shows the voicemail form on both
        /// pin and unpin.
        /// </summary>
        public void HandleVmPin(bool Pin)
        {
            try
            {
                if (Pin)
                {
                    //Add a group
                    BlfGroup bg = new BlfGroup();
                    bg.Name = Constants.Strings.GetString(VMAIL);
                    bg.UniqueID = "VOICE_MAIL";
                    m_groups.Add(bg);

                    currentSettings.BlfSettings.PreferredGroup = Constants.Strings.GetString(VMAIL);
                }
                else
                {
                    //Remove the group
                    m_groups.Remove(m_groups.FindByName(Constants.Strings.GetString(VMAIL)));
                    currentSettings.BlfSettings.PreferredGroup = string.Empty;
                }

                SaveSettings();

                //Sets the prefered group back to first if group is removed
                ((IConsoleForm)mainForm).LayoutBlfs(false);
                // Presence is refreshed only when a presence client exists. Otherwise only the BLF
                // layout is redone.
                if (myPresenceClient != null)
                {
                    ((IConsoleForm)mainForm).UpdatePresence(myPresenceClient.PresenceContactItems);
                }

                if (VmHandler != null)
                {
                    VmHandler.ShowForm();
                }
            }
            catch (Exception ex) { LogUtil.Log("HandleVmPin: " + ex.Message); }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Reads the Debug/DummyDest value from CONFIG_FILE in the application's startup folder on
        /// every get. It returns an empty string when the file does not exist or the key is absent.
        /// </summary>
        public string DummyDest
        {
            get
            {
                string dest = string.Empty;
                string fname = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, CONFIG_FILE);
                if (System.IO.File.Exists(fname))
                {
                    IniFile file = new IniFile(fname);
                    dest = file.ReadString("Debug", "DummyDest", "");
                }
                return dest;
            }
        }

        #region AcdClient

        /// <summary>
        /// Keyed by CallID. SetupAlerts replaces it with a synchronized Hashtable, because alert
        /// events update it from the listener while the UI reads it.
        /// </summary>
        public System.Collections.Hashtable AbandonedCalls
        {
            get{  return _AbandonedCalls;}
        }

        /// <summary>
        /// Counts abandoned calls whose GroupID matches an active queue ID parsed as an integer.
        /// For example, active queues "10" and "20" with calls in groups 10, 10 and 30 give 2. A
        /// queue ID that is not numeric contributes nothing, and a queue listed twice counts its
        /// calls twice.
        /// </summary>
        public int AbandonedCallsCount
        {
            get
            {
                int count = 0;
                int group;
                foreach (IDNamePair queue in this.currentSettings.AlertSettings.ActiveQueues)
                {
                    foreach (System.Collections.DictionaryEntry de in _AbandonedCalls)
                    {
                        if (int.TryParse(queue.ID, out group) &&
                            ((AbandonedCall)de.Value).GroupID == group)
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Exposes the abandoned-calls window. It is null until ShowAbandonedCallsList first
        /// creates it.
        /// </summary>
        public Form AbandonedCallsForm
        {
            get { return callWindow; }
        }

        /// <summary>
        /// Applies one ACD alert event to _AbandonedCalls and then forwards the same event to the
        /// open calls window, if any. Exceptions are logged and swallowed, so a bad event does not
        /// stop later ones.
        /// </summary>
        private void ProcessAlertsEvent(AlertEventArgs e)
        {
            try
            {
                Log("ProcessAlertsEvent");
                AbandonedCall call = e.EventCall;

                Log("e.EventType = " + e.EventType.ToString());
                // StatusUpdate and CallerRemoved are matched explicitly. Every other event type is
                // treated as a caller being added.
                switch (e.EventType)
                {
                    case AlertTypes.StatusUpdate:
                        {
                            // A status update discards the local table and reloads every pending
                            // call from the abandon manager, so it resynchronises after any missed
                            // events.
                            _AbandonedCalls.Clear();
                            foreach (AbandonedCall c in m_mgr.GetPendingCalls())
                                _AbandonedCalls.Add(c.CallID, c);
                            break;
                        }
                    case AlertTypes.CallerRemoved:
                        {
                            // A removal for a CallID not in the table is ignored. Removing the
                            // last entry also clears the ACD alert notification.
                            if (_AbandonedCalls.ContainsKey(call.CallID))
                            {
                                _AbandonedCalls.Remove(call.CallID);
                                //can't have any pending calls when none are outstanding
                                if (_AbandonedCalls.Count == 0)
                                    this.RemoveAlert(NotifyType.AcdAlert);
                            }
                            break;
                        }
                    // Only callbacks in the Pending state are stored. Any other state is only
                    // logged, and a CallID already present is logged rather than added again,
                    // since Hashtable.Add would throw on a duplicate key.
                    default://AlertTypes.CallerAdded
                        {
                            Log("call.CallbackStatus = " + call.CallbackStatus.ToString());
                            switch (call.CallbackStatus)
                            {
                                case CallbackStates.Pending:
                                    {
                                        if (!_AbandonedCalls.ContainsKey(call.CallID))
                                        {
                                            _AbandonedCalls.Add(call.CallID, call);

                                            //alert if the call belongs to one of the active queues
                                            if (currentSettings.AlertSettings.AlertAudible ||
                                                currentSettings.AlertSettings.AlertPopup)
                                            {
                                                // The alert fires only for calls whose GroupID
                                                // matches a numeric active-queue ID, and it is
                                                // raised when either the audible or the popup
                                                // setting is on.
                                                foreach (IDNamePair queue in currentSettings.AlertSettings.ActiveQueues)
                                                {
                                                    int group;
                                                    if (int.TryParse(queue.ID, out group) &&
                                                        call.GroupID == group)
                                                    {
                                                        if (currentSettings.AlertSettings.AlertAudible)
                                                        {
                                                            #region Audible Alert Sound
                                                            try
                                                            {
                                                                // Plays the embedded NEW_TEXT_WAVE resource found
                                                                // under "<assembly name>.embedded.". Failures such
                                                                // as a missing resource are swallowed, so the popup
                                                                // below still shows.
                                                                System.Reflection.Assembly asm =
                                                                    System.Reflection.Assembly.
                                                                        GetExecutingAssembly();
                                                                string resourceName = asm.GetName().Name;
                                                                resourceName += ".embedded.";
                                                                resourceName += NEW_TEXT_WAVE;
                                                                System.IO.Stream stream =
                                                                    asm.GetManifestResourceStream(
                                                                        resourceName);
                                                                byte[] stmBytes = new byte[stream.Length];
                                                                stream.Read(stmBytes, 0,
                                                                            Convert.ToInt32(stream.Length));
                                                                SoundUtilities.SoundPlayer.Play(stmBytes);
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            #endregion
                                                        }
                                                        if (currentSettings.AlertSettings.AlertPopup)
                                                        {
                                                            this.ShowAlert(NotifyType.AcdAlert);
                                                        }
                                                        // Leaves the queue loop after the first match so one
                                                        // call raises at most one sound and one popup.
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Log(string.Format("AbandonedCalls.ContainsKey({0})", call.CallID.ToString()));
                                        }
                                        break;
                                    }
                                default:
                                    {
                                        Log("ProcessAlertsEvent unhandled callback state : " + call.CallbackStatus.ToString());
                                        break;
                                    }
                            }
                            break;
                        }
                }

                // The calls window gets every event type, including ones ignored above, once the
                // table has been updated.
                if (callWindow != null)
                {
                    this.callWindow.ProcessEvent(e);
                }

            }
            catch (Exception ex)
            {
                Log("CtiClient.ProcessAlertsEvent: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Builds the abandoned-call alert pipeline. The steps are: get the ACD proxy, check that
        /// ACD is installed, pick or create a UDP receiver, create an AcdListener on it and hook
        /// OnAcdAlertsEvent, then load the pending calls. Each step depends on the one before it,
        /// and each missing precondition is only logged.
        /// </summary>
        internal void SetupAlerts()
        {
            try
            {
                // Requires a manager that reports ACD alert support. The proxy is fetched once and
                // reused on later calls.
                if (m_manager != null && m_manager.HasAcdAlert)
                {
                    if (m_acdProxy == null)
                        m_acdProxy = m_manager.GetAcdManager();

                    // Sets m_AllowAbandonedCallAlerts, which the AllowAbandonedCallAlerts check
                    // below reads.
                    m_AllowAbandonedCallAlerts = m_acdProxy.IsAcdInstalled;

                    Log("SetupAlerts m_AllowAbandonedCallAlerts = " + m_AllowAbandonedCallAlerts.ToString());
                    if (AllowAbandonedCallAlerts && 
                        currentSettings != null &&
                        currentSettings.AlertSettings.EnableAlerts)
                    {
                        // The existing event receiver is reused when there is one. A dedicated
                        // receiver is created only when m_evtReceiver is null.
                        alertsUdpReceiver = m_evtReceiver;

                        int SrcPort, DestPort;
                        // The source port comes from m_port. The destination port starts at
                        // DestPort and moves up one for each failed Initialize, so ports DestPort
                        // through DestPort+10 are tried in turn.
                        if (alertsUdpReceiver == null)
                        {
                            DestPort = 9099;
                            SrcPort = int.Parse(m_port.ToString());

                            alertsUdpReceiver = new UdpEventReceiver(m_server, SrcPort, DestPort);

                            //try up to 10 times to initialize the receiver
                            int n = 0;
                            while (! alertsUdpReceiver.Initialize() && n < 10)
                            {
                                ++n;
                                alertsUdpReceiver = new UdpEventReceiver(m_server, SrcPort, DestPort + n);
                            }
                            // n reaching 10 is treated as failure. Otherwise the log records the
                            // destination port that was in use, DestPort + n.
                            if (n == 10)
                                Log("SetupAlerts alertsUdpReceiver.Initialize() failed");
                            else
                                Log(string.Format("SetupAlerts alertsUdpReceiver m_server = {0}, port = {1}, myPort = {2}", m_server, SrcPort.ToString(), (DestPort + n).ToString()));
                        }

                        // The abandon manager supplies the pending-call list here and in later
                        // StatusUpdate events.
                        m_mgr = m_acdProxy.GetAbandonMgr() as IAbandonMgr;

                        // An existing listener is released before being replaced, so repeated
                        // setups do not leave two listeners delivering the same events.
                        if (m_alertsHandler != null)
                            m_alertsHandler.Release();
                        
                        // OnAcdAlertsEvent is hooked only when Monitor succeeds. On failure the
                        // setup still continues, but no alert events will arrive.
                        m_alertsHandler = new AcdListener(alertsUdpReceiver);

                        if (m_alertsHandler.Monitor(m_acdProxy))
                        {
                            m_alertsHandler.AcdEvent += new EventHandler(OnAcdAlertsEvent);
                            Log("SetupAlerts hooked OnAcdAlertsEvent");
                        }
                        else
                            Log("Unable to add UDP surrogate to ACD Proxy");

                        // A fresh synchronized table replaces any earlier one, and it is then
                        // filled from the pending calls below.
                        _AbandonedCalls = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
                        AbandonedCall[] pendCalls = m_mgr.GetPendingCalls();

                        // Passes every ACD group to the alert preferences and initializes them, so
                        // the user can choose active queues. A null acdPrefs is only logged.
                        if (acdPrefs != null)
                        {
                            acdPrefs.AllowAbandonedCallAlerts = true;
                            acdPrefs.AllQueues = m_acdProxy.ListGroups();
                            Log("SetupAlerts q count = " + acdPrefs.AllQueues.Length.ToString());
                            acdPrefs.Initialize();
                        }
                        else
                        {
                            Log("SetupAlerts acdPrefs is null");
                        }

                        // Pending calls are only added when the first GetPendingCalls result is
                        // non-null. The loop itself asks the manager again for the list it adds.
                        if (pendCalls != null)
                        {
                            Log(string.Format("SetupAlerts: pending callback count = {0}", pendCalls.Length));
                            foreach (AbandonedCall c in m_mgr.GetPendingCalls())
                                _AbandonedCalls.Add(c.CallID, c);
                        }
                    }
                    else if(currentSettings == null)
                    {
                        Log("SetupAlerts currentSettings = null");
                    }
                    else
                    {
						Log("SetupAlerts currentSettings.AlertSettings.EnableAlerts = " + currentSettings.AlertSettings.EnableAlerts.ToString());
					}
                }
                else if(m_manager == null)
                {
                    Log("SetupAlerts m_manager == null");
                }
                else
                {
                    Log("SetupAlerts HasAcdAlert = false");
                }
            }
            catch (Exception ex)
            {
                Log("CtiClient.SetupAlerts: " + ex.Message);
            }
        }

        /// <summary>
        /// Creates the calls window on first use, or after it has been disposed, and gives it the
        /// abandon manager before showing it. Later calls show the same window again.
        /// </summary>
        public void ShowAbandonedCallsList()
        {
            try
            {
                if (callWindow == null || callWindow.IsDisposed)
                {
                    callWindow = new frmCalls(this);
                        callWindow.FormClosing += callWindow_FormClosing;
                    callWindow.Manager = m_mgr;
                }
                callWindow.Show();
            }
            catch (Exception ex)
            {
                Log("CtiClient.ShowAbandonedCallsList: " + ex.Message);
            }
        }

        private void callWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
         #endregion

        /// <summary>
        /// Listener callback. Events are dropped while alerts are disabled in settings, and only
        /// AlertEventArgs are passed on to ProcessAlertsEvent.
        /// </summary>
        private void OnAcdAlertsEvent(object sender, EventArgs e)
        {
            try
            {
                if (this.currentSettings.AlertSettings.EnableAlerts)
                {
                    Log("OnAcdAlertsEvent");
                    if (e is AlertEventArgs)
                    {
                        AlertEventArgs alert = e as AlertEventArgs;
                        if (alert != null)
                            this.ProcessAlertsEvent(alert);
                    }
                    else
                        Log("e is not AlertEventArgs");
                }
            }
            catch (Exception ex)
            {
                Log("CtiClient.OnAcdAlertsEvent: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Accepts only terminals and soft phones as video endpoints. A null terminal gives false
        /// silently. Any other kind gives false after a message box owned by mainForm, so it must
        /// be called on the UI thread.
        /// </summary>
        internal bool IsValidEndpoint(TerminalInfo term)
        {
            bool ret = false;
            if (term != null)
            {
                if (term.TerminalKind == ElriNia.TerminalType.Terminal ||
                    term.TerminalKind == ElriNia.TerminalType.SoftPhone)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                    DialogResult result = MessageBox.Show(mainForm, Strings.GetString("UnsupportedEndpoint"),
                                                          Strings.GetString("InvalidEndpoint"),
                                                          MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
            return ret;
        }

        /// <summary>
        /// Creates the video window on first use and shows it. The compact phone form instead
        /// switches itself into video mode. A non-empty dest is invited directly and ends the
        /// method.
        /// </summary>
        public void ShowVideoWindow(string dest, bool voiceCheck)
        {
            if (m_vidWindow == null)
            {
                m_vidWindow = new frmVideo();
                ((frmVideo)m_vidWindow).ClientApp = this;
                ((frmVideo)m_vidWindow).Disposed += new EventHandler(frmVideo_Disposed);
            }

            if (this.mainForm is CompactPhone.frmCPhoneBot)
            {
                ((CompactPhone.frmCPhoneBot)this.mainForm).SetVideoMode();
            }
            else
                m_vidWindow.ShowVideo();

            if (!string.IsNullOrEmpty(dest))
            {
                m_vidWindow.VideoInvite(dest);
                return;
            }

            // With no dest, the parties of the active call are invited only when
            // voice-synchronised start is enabled and the caller asked for the voice check.
            if (m_vidSettings.VoiceSyncStart)
            {
                if (voiceCheck && actCall != null)
                {
                    // For a conference, or a call that is part of one, each child of the device's
                    // conference call found in m_calls is invited separately. Children not found
                    // in m_calls are skipped.
                    if (actCall.IsChildCall || actCall.IsConferenceCall)
                    {
                        CallDescriptor conf = m_device.ConferenceCall;
                        for (int i = 0; i < conf.ChildCallCount; i++)
                        {
                            CallDescriptor child = m_calls.Find(conf.GetChildHandleAt(i));
                            if (child != null)
                            {
                                InviteCaller(child);
                            }
                        }
                    }
                    else
                    {
                        InviteCaller(actCall);
                    }
                }
            }
        }

        /// <summary>
        /// Thread-pool callback for a delayed invite. Random.Next(3000, 5000) gives a wait of 3000
        /// to 4999 ms. The invite is then posted to the video window's thread with BeginInvoke,
        /// which happens only when the window exists and needs invoking.
        /// </summary>
        internal void InviteCallerDelayed(object state)
        {
            try
            {
                Random rand = new Random();
                int delay = rand.Next(3000, 5000);
                Thread.Sleep(delay);
                CallDescriptor target = state as CallDescriptor;
                if (this.m_vidWindow != null
                    && ((Form)this.m_vidWindow).InvokeRequired)
                {
                    ((Form)this.m_vidWindow).BeginInvoke(new VideoInviteEvent(
                        InviteCaller), new object[] { target });
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("InviteCallerDelayed Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// With delay set, the invite is queued to InviteCallerDelayed on the thread pool. Without
        /// delay, it is posted straight onto the video window's thread when a cross-thread call is
        /// needed.
        /// </summary>
        internal void InviteCaller(CallDescriptor target, bool delay)
        {
            try
            {
                if (delay)
                {
                    ThreadPool.QueueUserWorkItem(
                        new WaitCallback(InviteCallerDelayed), target);
                }
                else if (this.m_vidWindow != null
                    && ((Form)this.m_vidWindow).InvokeRequired)
                {
                    ((Form)this.m_vidWindow).BeginInvoke(new VideoInviteEvent(
                        InviteCaller), new object[] { target });
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("InviteCaller Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Invites the remote party of a call to video. Only non-trunk calls (Trunk &lt;= 0)
        /// qualify, and the other party is CalledID for outbound calls and CallerID for inbound
        /// ones.
        /// </summary>
        internal void InviteCaller(CallDescriptor target)
        {
            try
            {
                string partyNumber = string.Empty;
                if (target.Trunk <= 0)
                {
                    // take the party number from the direction of the call
                    if (target.Outbound)
                        partyNumber = target.CalledID;
                    else
                        partyNumber = target.CallerID;

                    if (!string.IsNullOrEmpty(partyNumber))
                    {
                        LogUtil.Log("CtiClient.InviteCaller {0} to video", partyNumber);
                        // The extension must resolve to a terminal with an IP address that is a
                        // soft phone or terminal. Otherwise no invite is sent.
                        IVideoDevice dev = (IVideoDevice)m_device;
                        TerminalInfo ti = dev.ResolveExtension(partyNumber);
                        if (!string.IsNullOrEmpty(ti.IPAddress))
                        {
                            if (ti.TerminalKind == ElriNia.TerminalType.SoftPhone
                                || ti.TerminalKind == ElriNia.TerminalType.Terminal)
                            {
                                // Skips the party whose incoming video request is currently being
                                // answered in OnStartVideoRequest, so both sides do not start
                                // sessions to each other.
                                if (string.IsNullOrEmpty(pendingVidAnswer.Extension) ||
                                    !partyNumber.Equals(pendingVidAnswer.Extension))
                                {
                                    m_vidWindow.VideoInvite(partyNumber);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("CtiClient.InviteCaller Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Starts local preview in the given window and returns the device's handle for it. Returns
        /// null when the device has no video. VideoEndSelf takes the handle later.
        /// </summary>
        public string VideoShowSelf(IntPtr hwnd, int width, int height)
        {
            string handle = null;
            if (m_device is IVideoDevice)
            {
                IVideoDevice dev = (IVideoDevice)m_device;
                handle = dev.StartMyVideo(hwnd, width, height);
            }
            return handle;
        }

        public void VideoPauseSelf(bool pause)
        {
            if (m_device is IVideoDevice)
            {
                IVideoDevice dev = (IVideoDevice)m_device;
                dev.PauseSelf = pause;
            }
        }

        public void VideoEndSelf(string handle)
        {
            if (m_device is IVideoDevice)
            {
                IVideoDevice dev = (IVideoDevice)m_device;
                dev.EndMyVideo(handle);
            }
        }

        public bool IsIPAddress(string addr)
        {
            bool isIp = false;
            try
            {
                IPAddress add = IPAddress.Parse(addr);
                int extension;
                isIp = !int.TryParse(addr, out extension);
            }
            catch { }
            return isIp;
        }

        /// <summary>
        /// Resolves remote, which may be an IP address, a numeric extension or a nickname, to an IP
        /// and starts a session rendered into hwnd. info.Handle is set only on success. When
        /// resolution fails, a message box is shown and info is returned without a handle.
        /// </summary>
        public VideoPartnerInfo VideoStart(string remote, IntPtr hwnd, int width, int height)
        {
            string session = null;
            VideoPartnerInfo info = new VideoPartnerInfo();
            if (m_device is IVideoDevice)
            {
                TerminalInfo term = null;
                IVideoDevice dev = (IVideoDevice)m_device;
                string ip = null;
                if (IsIPAddress(remote))
                {
                    ip = remote;
                }
                else 
                {
                    int ipart = 0;
                    if (int.TryParse(remote, out ipart))
                    {
                        info.Extension = remote;
                        term = dev.ResolveExtension(remote);
                    }
                    else
                    {
                        info.NickName = remote;
                        term = dev.ResolveNickname(remote);
                    }

                    if (term != null)
                    {
                        // A resolved terminal that is not a terminal or soft phone clears the IP,
                        // so the session is not started and the message below is shown.
                        if (IsValidEndpoint(term))
                        {
                            ip = term.IPAddress;
                            info.Extension = term.Extension;
                            info.NickName = term.Nickname;
                            info.TerminalType = term.TerminalKind;
                            info.IPAddress = ip;
                        }
                        else
                        {
                            ip = null;
                            info.IPAddress = string.Empty;
                        }
                    }
                }
                
                if (ip != null)
                {
                    session = dev.StartVideo(ip, hwnd, width, height);
                    info.IPAddress = ip;
                    info.Handle = session;
                }
                else
                {
                    // Reached when the device could not resolve the target, or resolved it to an
                    // unsupported endpoint.
                    MessageBox.Show(mainForm, 
                        Strings.Format(Strings.GetString("FileSendInvalid"), remote),
                        Strings.GetString("VideoInvite"),
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Asterisk);
                }
            }
            return info;
        }

        /// <summary>
        /// Records the ended partner in ignoreVideoList before ending the device session.
        /// ResetVideoListCallback is queued with the current time only when this entry is the
        /// list's first.
        /// </summary>
        public void VideoEnd(VideoPartnerInfo info)
        {
            if (m_device is IVideoDevice)
            {
                lock (ignoreVideoList)
                {
                    Log("Add Video Ignore for " + info.Extension);
                    ignoreVideoList.Add(info);
                    if (ignoreVideoList.Count == 1)
                        ThreadPool.QueueUserWorkItem(
                            new WaitCallback(ResetVideoListCallback),
                            DateTime.Now);
                }
                IVideoDevice dev = (IVideoDevice)m_device;
                dev.EndVideo(info.Handle);
            }
        }

        /// <summary>
        /// Pass-through to the device. It does nothing when the device has no video, like the other
        /// video methods here. VideoResume is the counterpart that sends video again.
        /// </summary>
        public void VideoStop(string handle)
        {
            if (m_device is IVideoDevice)
            {
                IVideoDevice dev = (IVideoDevice)m_device;
                dev.StopVideo(handle);
            }
        }

        public void VideoResume(string handle)
        {
            if (m_device is IVideoDevice)
            {
                IVideoDevice dev = (IVideoDevice)m_device;
                dev.SendVideo(handle);
            }
        }

        public void VideoMirrorSelf(bool mirror)
        {
            if (m_device is IVideoDevice)
            {
                IVideoDevice dev = (IVideoDevice)m_device;
                dev.MirrorSelf = mirror;
            }
        }

        public void VideoChangeSelfSettings(VideoDescriptor desc)
        {
            if (m_device is IVideoDevice)
            {
                IVideoDevice dev = (IVideoDevice)m_device;
                dev.SetMyVideoSettings(desc);
            }
        }

        public void VideoChangeSettings(VideoDescriptor desc)
        {
            if (m_device is IVideoDevice)
            {
                IVideoDevice dev = (IVideoDevice)m_device;
                dev.SetVideoSessionSettings(desc);
            }
        }

        #region UdpEvent IVideoEvent members

        /// <summary>
        /// Handles an incoming video request. It re-posts itself with BeginInvoke to the main
        /// form's thread, ignores partners already in the video window, and then asks the user with
        /// a modal prompt.
        /// </summary>
        public void OnStartVideoRequest(VideoPartnerInfo partner)
        {
            if (mainForm.InvokeRequired)
            {
                mainForm.BeginInvoke(new VideoStartRequest(OnStartVideoRequest),
                    new object[] { partner });
                return;
            }

            if (m_vidWindow != null && m_vidWindow.HasParty(partner))
            {
                Log("Video session already exists for " + partner.Extension);
                return;
            }
            
            // Holds the caller while the prompt is open, so InviteCaller will not send a crossing
            // invite to the same extension. It is reset to an empty value after the answer.
            pendingVidAnswer = partner;
            frmInvite invite = new frmInvite();
            if (IsTypeB)
                invite.SetTypeB();
            string caller = partner.IPAddress;
            // Label priority: a nickname other than "unknown" or "none" (case-insensitive), then
            // the extension, prefixed by a matching contact's name when there is one, and
            // otherwise the IP address.
            if (!string.IsNullOrEmpty(partner.NickName) &&
                string.Compare(partner.NickName, "unknown", true) != 0 &&
                string.Compare(partner.NickName, "none", true) != 0)
            {
                caller = partner.NickName;
            }
            else if (partner.Extension != null && partner.Extension.Length > 0)
            {
                caller = partner.Extension;
                ContactItem ci = FindContactByPhone(caller);
                if (ci != null)
                {
					if (!string.IsNullOrEmpty(ci.Name.ToString()))
					{
                        caller = string.Format("{0} - {1}", ci.Name.ToString(), caller);
                    }
				}
            }

            string text = Strings.Format(Strings.GetString("VideoInvite"), caller);
            
            invite.Prompt = text;
            // Places the prompt at the bottom-right of the primary monitor's maximized area with a
            // 3-pixel margin.
            invite.Top = SystemInformation.PrimaryMonitorMaximizedWindowSize.Height - invite.Height - 3;
            invite.Left = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width - invite.Width - 3;
            if (mainForm != null)
            {
                invite.Icon = mainForm.Icon;
                invite.ShowInTaskbar = true;
            }
            // Plays the notification sound. Any failure is ignored so the prompt still appears.
            try
            {
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                string resourceName = asm.GetName().Name;
                resourceName += ".embedded.";
                resourceName += NEW_TEXT_WAVE;
                System.IO.Stream stream = asm.GetManifestResourceStream(resourceName);
                byte[] stmBytes = new byte[stream.Length];
                stream.Read(stmBytes, 0, Convert.ToInt32(stream.Length));
                SoundUtilities.SoundPlayer.Play(stmBytes);
            }
            catch { }
            invite.TopMost = true;
            DialogResult res = invite.ShowDialog(mainForm);
            IVideoDevice dev = (IVideoDevice)m_device;
            // On accept the window is shown with no destination and no voice check, so no other
            // invites go out. The new party's render target is then passed to the device.
            if (res == DialogResult.OK)
            {
                //show video for this session
                ShowVideoWindow(null, false);
                VideoDescriptor desc = m_vidWindow.AddParty(partner);
                dev.AnswerVideo(partner.Handle, true, desc.Hwnd, desc.Width, desc.Height);
                if (m_vidSettings.AutoSend)
                    dev.SendVideo(partner.Handle);
            }
            else
            {
                // On decline the device answers with no window. The session is ended one second
                // later on a thread-pool thread by RejectVideo.
                dev.AnswerVideo(partner.Handle, false, IntPtr.Zero, 0, 0);
                ThreadPool.QueueUserWorkItem(new WaitCallback(RejectVideo), partner.Handle);
            }
            pendingVidAnswer = new VideoPartnerInfo();
        }

        /// <summary>
        /// Thread-pool callback that waits one second and then ends the session whose handle was
        /// passed as state. Errors, including a device without video, are only logged.
        /// </summary>
        internal void RejectVideo(object state)
        {
            try
            {
                string handle = state.ToString();
                IVideoDevice dev = m_device as IVideoDevice;
                Thread.Sleep(1000);
                dev.EndVideo(handle);
            }
            catch (Exception ex)
            {
                Log("RejectVideo Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles the remote side's reply to an invite. It uses Invoke, so the calling thread
        /// waits until the main thread has handled it.
        /// </summary>
        public void OnStartVideoAnswer(VideoEventArgs e)
        {
            if (mainForm.InvokeRequired)
            {
                mainForm.Invoke(new VideoStartAnswer(OnStartVideoAnswer),
                    new object[] { e });
                return;
            }

            IVideoDevice dev = (IVideoDevice)m_device;
            // An accepted invite starts sending video only when AutoSend is set. Any other mode
            // tells the user and ends the session in both the window and the device.
            if (e.Mode == (int)VideoCallMode.VIDEO_CALL_MODE_ACCEPT)
            {
                if (m_vidSettings.AutoSend)
                {
                    dev.SendVideo(e.Handle);
                }
            }
            else
            {
                string text = Strings.GetString("VideoDeclined");
                string caption = Strings.GetString("Video");
                DialogResult result = MessageBox.Show(mainForm, text, caption, 
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                m_vidWindow.EndVideo(e.Handle);
                dev.EndVideo(e.Handle);
            }
        }

        /// <summary>
        /// Handles the remote end of a session. It marshals to the main thread with Invoke and
        /// removes the session from the video window.
        /// </summary>
        public void OnEndVideo(VideoEventArgs e)
        {
            if (mainForm.InvokeRequired)
            {
                mainForm.Invoke(new VideoEndEvent(OnEndVideo),
                    new object[] { e });
                return;
            }

            Log("OnEndVideo " + e.Handle);
            VideoPartnerInfo info = m_vidWindow.EndVideo(e.Handle);
            // The partner is added to the ignore list only when other sessions remain and the
            // ended partner has an extension.
            if (m_vidWindow.SessionCount > 0 && !string.IsNullOrEmpty(info.Extension))
            {
                lock (ignoreVideoList)
                {
                    // ignore starts true and is cleared when an entry with the same extension or
                    // IP is already listed, so each partner is listed only once.
                    bool ignore = true;
                    for (int i = 0; i < ignoreVideoList.Count; i++)
                    {
                        if (info.Extension.Equals(ignoreVideoList[i].Extension)
                            || info.IPAddress.Equals(ignoreVideoList[i].IPAddress))
                        {
                            Log(string.Format(
                                "OnEndVideo: {0} already on ignore list",
                                info.Extension));
                            ignore = false;
                            break;
                        }
                    }
                    if (ignore)
                    {
                        Log(string.Format(
                            "OnEndVideo:  {0} added to ignore list",
                            info.Extension));
                        ignoreVideoList.Add(info);
                        // As in VideoEnd, ResetVideoListCallback is queued only for the list's
                        // first entry.
                        if (ignoreVideoList.Count == 1)
                            ThreadPool.QueueUserWorkItem(
                                new WaitCallback(ResetVideoListCallback),
                                DateTime.Now);
                    }
                }
            }
        }

        public void OnVideoError(VideoEventArgs e)
        {
        }

        public void OnLicenseActivate(bool active, int feature)
        {
        }

        #endregion

        #endregion
    }
}
