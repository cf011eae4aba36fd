/*
 * Reacts to events from the company directory, the PBX manager, the presence, profiles and MIS
 * servers, the voicemail handler and the CTI user list. Presence server events are handed off to
 * thread-pool work items so the raising thread returns at once. The forward handler works through
 * one request at a time under Globals.FwdLock: it cancels whatever DND or forward is already on
 * the device and then applies the requested mode. Voicemail sessions are tracked in
 * Globals.OpenMailboxes under MailboxLock, together with a 60-second timer that counts missed
 * keep-alives. After three ticks with no keep-alive, the timer drops the session and logs the user
 * out of voicemail. Shutdown handlers unhook their own events and clear the server reference.
 */
using System;
using System.Timers;
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using ElriNia;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using PresenceServer;
using PresenceCommon;
using Constants;
using System.Threading;
using ProfilesManager;
using CtiClientCommon;
namespace DraroTix
{
    /// <summary>
    /// StandardModule marks this class as a Visual Basic module, so Visual Basic callers can use
    /// its members without naming the class.
    /// </summary>
    [StandardModule()]
    static class Handlers
    {
        /// <summary>
        /// The changed entry is not used: the whole contact list is reloaded and the quick-message
        /// sync runs over all of it. Exceptions are only logged, so the directory that raised the
        /// event never sees them.
        /// </summary>
        internal static void EntryChangedHandler(ContactItem entry)
        {
            try
            {
                // The cached contacts are replaced before SyncQMsgWithDirectory is called, so the
                // sync runs after the reload and not in parallel with it.
                Utils.contacts = Utils.companyDir.GetEntries();
                Utils.SyncQMsgWithDirectory();
            }
            catch (Exception ex)
            {
                Utils.Log("EntryChangedHandler: " + ex.Message);
            }
        }

        /// <summary>
        /// Same full reload as EntryChangedHandler, so newEntries is ignored and a merge costs one
        /// complete GetEntries call.
        /// </summary>
        internal static void EntriesMergedHandler(ContactList newEntries)
        {
            try
            {
                Utils.contacts = Utils.companyDir.GetEntries();
                Utils.SyncQMsgWithDirectory();
            }
            catch (Exception ex)
            {
                Utils.Log("EntriesMergedHandler: " + ex.Message);
            }
        }


        #region Extension Handler
        /// <summary>
        /// Runs the syncs in sequence on the calling thread. If an earlier sync throws, the later
        /// ones are skipped, and only the message is logged.
        /// </summary>
        internal static void OnExtensionNamesFetched(ElriNia.DeviceDescriptorList names)
        {
            try
            {
                Utils.Log("OnExtensionNamesFetched");
                Utils.SyncExtensionNames(names);
                // Extension names are synced for every PBX. The presence and chat sync runs only
                // when the manager exists and the PBX is TorvoTix.
                if (Globals.elriniaManager != null &&
                    Globals.elriniaManager.CurrentPbx == PbxType.SV9100)
                {
                    // Presence
                    Utils.SyncPresenceStates();
                    Utils.SyncPresenceSLT();
                    Utils.SyncChatUsers();
                }
            }
            catch (Exception ex)
            {
                Utils.Log("OnExtensionNamesFetched Error: " + ex.Message);
            }
        }
        #endregion


        #region Presence Server Handlers
        /// <summary>
        /// Passes presence server log text to the local log. Any exception is swallowed without
        /// logging so that a logging failure never reaches the server's thread.
        /// </summary>
        public static void ServerLogEvent(string s)
        {
            try
            {
                Utils.Log(s);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// ForwardHandler may sleep for a long time while holding FwdLock. Neither the thread pool
        /// nor the lock promises first-in-first-out order, so two requests queued close together
        /// for the same extension can run in either order.
        /// </summary>
        public static void ServerForwardEvent(PresenceServer.PresenceServer.ForwardEventArgs e)
        {
            // To improve performance we queue the handler as a work item so
            // the server thread will not block while the handler is completing
            ThreadPool.QueueUserWorkItem(new WaitCallback(ForwardHandler), e);
        }

        /// <summary>
        /// GreetingHandler takes no lock, so greeting requests can run at the same time as each
        /// other and as forward requests.
        /// </summary>
        public static void ServerGreetingEvent(ElriNia.VmGreetingArgs e)
        {
            // To improve performance we queue the handler as a work item so
            // the server thread will not block while the handler is completing
            ThreadPool.QueueUserWorkItem(new WaitCallback(GreetingHandler), e);
        }

        /// <summary>
        /// The mailbox ID travels as the work item's state object, and VmConnectedCallback turns it
        /// back into a string.
        /// </summary>
        public static void ServerVmConnectedEvent(string e)
        {
            // To improve performance we queue the handler as a work item so
            // the server thread will not block while the handler is completing
            ThreadPool.QueueUserWorkItem(new WaitCallback(VmConnectedCallback), e);
        }

        /// <summary>
        /// The ID goes to VmConnectionEndedCallback as an object and is converted back to a string
        /// there.
        /// </summary>
        public static void ServerVmConnectionEndedEvent(string e)
        {
            // To improve performance we queue the handler as a work item so
            // the server thread will not block while the handler is completing
            ThreadPool.QueueUserWorkItem(new WaitCallback(VmConnectionEndedCallback), e);
        }

        /// <summary>
        /// Keep-alives for a mailbox arrive through this path and reset its missed-tick count in
        /// PresenceKeepAliveHandler.
        /// </summary>
        public static void ServerPresenceKeepAliveEvent(string e)
        {
            // To improve performance we queue the handler as a work item so
            // the server thread will not block while the handler is completing
            ThreadPool.QueueUserWorkItem(new WaitCallback(PresenceKeepAliveCallback), e);
        }

        /// <summary>
        /// A WaitCallback only takes an object, so each of these three adapters converts the state
        /// back with Conversions.ToString before calling the typed handler.
        /// </summary>
        private static void VmConnectedCallback(object state)
        {
            VmConnectedHandler(Conversions.ToString(state));
        }

        private static void VmConnectionEndedCallback(object state)
        {
            VmConnectionEndedHandler(Conversions.ToString(state));
        }

        private static void PresenceKeepAliveCallback(object state)
        {
            PresenceKeepAliveHandler(Conversions.ToString(state));
        }

        /// <summary>
        /// Makes the device's DND or forward setting match the requested presence mode in two
        /// steps. First it cancels whatever is active, unless it already matches the request. Then
        /// it waits out any CancelingForward state and sets the new mode.
        /// </summary>
        private static void ForwardHandler(object state)
        {
            // The lock is held across both polling loops, so a device stuck in a transitional
            // state holds up forward requests for every other extension too.
            lock (Globals.FwdLock)
            {
                try
                {
                    PresenceServer.PresenceServer.ForwardEventArgs e = (PresenceServer.PresenceServer.ForwardEventArgs)state;
                    SelteLioDevice desiredDevice = null;
                    string ext = e.Extension;
                    // The requested destination and the device's current destination both go
                    // through TextUtil.GetDigits, so the comparisons below match values in the
                    // same form.
                    string forwardDestination = TextUtil.GetDigits(e.Destination);
                    DeviceStates currentState = DeviceStates.Idle;
                    // Stays true when the set step below should run. It is cleared only when the
                    // requested DND or forward is already in effect.
                    bool setCurrentEvent = true;
                    // A missing extension or unknown device ends the request after logging, and
                    // the device is left untouched.
                    if (string.IsNullOrEmpty(ext))
                    {
                        Utils.Log("ServerForwardEvent: no ext given");
                        return;
                    }

                    desiredDevice = Utils.FindDeviceByExtension(ext);
                    if (desiredDevice == null)
                    {
                        Utils.Log(string.Format("{0} PresenceForwardHandler: no device found for ext", ext));
                        return;
                    }
                    // CancelingForward and DualRinging are treated as transitional here. Reading
                    // the state mid-change would pick the wrong branch below, so the loop polls
                    // every 100 ms and has no time limit.
                    while (desiredDevice.Descriptor.CurrentState == DeviceStates.CancelingForward ||
                              desiredDevice.Descriptor.CurrentState == DeviceStates.DualRinging)
                    {
                        // Wait till the device state has change, 
                        //i.e. changed to OnHook, DND, Forwarded, or Offline 
                        System.Threading.Thread.Sleep(100);
                    }
                    // Snapshot taken after the transitional wait. The branches below test this
                    // snapshot together with the live ForwardState.
                    currentState = desiredDevice.Descriptor.CurrentState;

                    // The "current state" printed here is ForwardState, not the currentState
                    // snapshot.
                    Utils.Log(string.Format("{0} PresenceForwardHandler: Desired state {1} and current state {2}", 
                        ext, e.Mode, desiredDevice.ForwardState));
                    // DoNotChangeForward does nothing at all. Any DND or forward already on the
                    // device is left in place.
                    if (e.Mode != PresenceForwardMode.DoNotChangeForward)
                    {
                        // Branches are tried in order DND, unconditional forward, then
                        // BothRinging, and at most one runs. An idle device matches none of them,
                        // so nothing is cancelled and the set step applies the request directly.
                        if (desiredDevice.ForwardState == ForwardStates.Dnd ||
                            currentState == DeviceStates.Dnd)
                        {
                            // Toggle DND
                            if (e.Mode == PresenceForwardMode.DoNotDisturb)
                            {
                                // The request is DND and DND is already on, so nothing is
                                // cancelled or set.
                                Utils.Log(string.Format("{0} PresenceForwardHandler: don't change DND", ext));
                                setCurrentEvent = false; // Don't change DND
                            }
                            else
                            {
                                Utils.Log(string.Format("{0} PresenceForwardHandler: cancel DND", ext));
                                // For any other mode DND is cancelled first. For example,
                                // ForwardImmediate to 2002 cancels DND and then sets the forward
                                // below. If the requested forward destination is empty, DND is
                                // cancelled and the set step sets nothing.
                                desiredDevice.DoNotDisturb(ElriNia.DndTypes.Cancel);
                            }
                        }
                        else if (desiredDevice.ForwardState == ForwardStates.On ||
                            currentState == DeviceStates.Forward) 
                        {
                            // Update to DND from Fwd
                            if (e.Mode == PresenceForwardMode.ForwardImmediate &&
                                string.Compare(forwardDestination, TextUtil.GetDigits(desiredDevice.ForwardDestination), true) == 0)
                            {
                                setCurrentEvent = false; // Don't change Forward
                                Utils.Log(string.Format("{0} PresenceForwardHandler: don't change forward with destination {1}",
                                    ext, forwardDestination));
                            }
                            else
                            {
                                Utils.Log(string.Format("{0} PresenceForwardHandler: cancel forward to dest {1}", ext, desiredDevice.ForwardDestination));
                                // Cancels in Unconditional mode even when the device reached this
                                // branch only through the Forward device state.
                                desiredDevice.cancelForward(ForwardModes.Unconditional);
                            }
                        }
                        else if (desiredDevice.ForwardState == ForwardStates.BothRinging)
                        {
                            // Update to DND from Both Ring
                            if (e.Mode == PresenceForwardMode.ForwardBothRinging &&
                                string.Compare(forwardDestination, TextUtil.GetDigits(desiredDevice.ForwardDestination), true) == 0)
                            {
                                Utils.Log(string.Format("{0} PresenceForwardHandler: don't change BothRinging forward with dest = {1} ", ext, forwardDestination));
                                setCurrentEvent = false; // Don't update BothRing Foward
                            }
                            else
                            {
                                Utils.Log(string.Format("{0} PresenceForwardHandler: cancel BothRinging forward to dest {1} ", ext, desiredDevice.ForwardDestination));
                                // Cancels the both-ring forward. The set step then applies the new
                                // mode, which may be DND or an unconditional forward.
                                desiredDevice.cancelForward(ForwardModes.BothRing);
                            }
                        }

                        // Reached both after a cancel and when nothing was active. A
                        // DoNotChangeForward request never gets here.
                        if (setCurrentEvent) // Toggle What we need to Toggle
                        {
                            // Wait until state has changed to 
                            // Forward Pending or Forwarded or Offline
                            while (desiredDevice.Descriptor.CurrentState == DeviceStates.CancelingForward)
                            {
                                System.Threading.Thread.Sleep(100);
                            }

                            // DND ignores the destination. Each of the two forward modes needs a
                            // destination that is not empty after the digit filter, or else
                            // nothing is set.
                            if (e.Mode == PresenceForwardMode.DoNotDisturb)
                            {
                                Utils.Log(string.Format("{0} ForwardHandler: set DND", ext));
                                desiredDevice.DoNotDisturb(ElriNia.DndTypes.AllCalls);
                            }
                            else if (e.Mode == PresenceForwardMode.ForwardImmediate && !string.IsNullOrEmpty(forwardDestination))
                            {
                                Utils.Log(string.Format("{0} ForwardHandler: forward to {1}", ext, forwardDestination));
                                desiredDevice.setForward(forwardDestination, ElriNia.ForwardModes.Unconditional);
                            }
                            else if (e.Mode == PresenceForwardMode.ForwardBothRinging && !string.IsNullOrEmpty(forwardDestination))
                            {
                                Utils.Log(string.Format("{0} ForwardHandler: forward both ringing to {1}", ext, forwardDestination));
                                desiredDevice.setForward(forwardDestination, ElriNia.ForwardModes.BothRing);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Covers a bad state cast as well as device errors. The lock statement
                    // releases FwdLock on every exit path, the early returns included.
                    Utils.Log("Presence ServerForwardEvent: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Works out the mailbox for a greeting change and queues it on Globals.myVmHandler. The
        /// change is skipped when the user has an open voicemail session, so that user changes the
        /// greeting themselves. Nothing happens, and nothing is logged, when the manager is null.
        /// </summary>
        private static void GreetingHandler(object state)
        {
            try
            {
                ElriNia.VmGreetingArgs e = (ElriNia.VmGreetingArgs)state;
                if (Globals.elriniaManager != null)
                {
                    // Find belnetia mailbox for this user
                    HiddenProfile hidProfile = null;
                    // Any failure to retrieve the hidden profile counts as no profile, and the
                    // else at the end logs it.
                    try
                    {
                        hidProfile = (HiddenProfile)((ElriNia.IProfilesManager)Globals.elriniaManager).RetrieveHiddenProfile(e.ID, typeof(HiddenProfile));
                    }
                    catch (Exception ex) { }
                    if (hidProfile != null)
                    {
                        // make sure we provide the password to BELNETIA greeting query if required.
                        if (hidProfile.PasswordRequired)
                        {
                            // When no password is required, e.Password is left as the server sent
                            // it.
                            e.Password = hidProfile.Password;
                        }
                        // On BELNETIA voicemail the mailbox is the profile's BelnetiaID and no device is
                        // needed. Otherwise the mailbox is the extension, and that extension must
                        // be an IVoiceMail device.
                        if (((ElriNiaManager)Globals.elriniaManager).BelnetiaVM)
                        {
                            e.Mailbox = hidProfile.BelnetiaID;
                            // Being in OpenMailboxes means VmConnectedHandler registered a session
                            // and no timeout has removed it. When myVmHandler is null this branch
                            // also falls to the else, so the "change their own greeting" message
                            // is logged in that case too.
                            if (!Globals.OpenMailboxes.ContainsKey(e.ID) && Globals.myVmHandler != null)
                            {
                                Utils.Log(string.Format("GreetingHandler: Set greeting for {0} to {1}",
                                      e.Mailbox, e.GreetingNumber));
                                Globals.myVmHandler.AddGreetingChange(e);
                            }
                            else
                            {
                                Utils.Log(string.Format("GreetingHandler: Let {0} change their own greeting", e.Mailbox));
                            }
                        }
                        else
                        {
                            ElriNia.SelteLioDevice device = null;
                            // Only an IVoiceMail device can take the greeting change, and its
                            // extension becomes the mailbox.
                            device = Utils.FindDeviceByExtension(e.Extension);
                            if (device == null || !(device is IVoiceMail))
                            {
                                Utils.Log("GreetingHandler: no device found for ext " + e.Extension);
                                return;
                            }
                            e.Mailbox = e.Extension;
                            if (!Globals.OpenMailboxes.ContainsKey(e.ID))
                            {
                                if (Globals.myVmHandler == null)
                                {
                                    Utils.Log(string.Format("GreetingHandler: No VM Handler to set greeting for {0} to {1}",
                                            e.Mailbox, e.GreetingNumber));
                                    return;
                                }
                                Utils.Log(string.Format("GreetingHandler: Set greeting for {0} to {1}",
                                            e.Mailbox, e.GreetingNumber));
                                // Unlike the BELNETIA path, this overload also receives the
                                // device, which serves as the voicemail interface.
                                Globals.myVmHandler.AddGreetingChange(e, (IVoiceMail)device);

                            }
                            else
                            {
                                Utils.Log(string.Format("GreetingHandler: Let {0} change their own greeting", e.Mailbox)); 
                            }

                        }
                    }
                    else
                        Utils.Log("GreetingHandler: Failed to get hidden profile for user " + e.ID);
                }
            }
            catch (Exception ex)
            {
                Utils.Log("Presence ServerGreetingEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds a newly connected session with a missed-tick count of 0 and starts the timeout
        /// timer. A repeat connect for an ID already present changes nothing, and its count is not
        /// reset.
        /// </summary>
        private static void VmConnectedHandler(string ID)
        {
            try
            {
                lock (MailboxLock)
                {
                    if (!Globals.OpenMailboxes.ContainsKey(ID))
                    {
                        Globals.OpenMailboxes.Add(ID, 0);
                        Utils.Log("VmConnectedHandler:  OpenMailboxes.Add " + ID);
                        // start timer
                        Handlers.PresenceClientTimer.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.Log("Presence VmConnectedHandler: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes the session and calls DummyVmLogout for it even when the ID was not registered.
        /// The timer stops once no sessions remain. The logout runs while MailboxLock is held.
        /// </summary>
        private static void VmConnectionEndedHandler(string ID)
        {
            try
            {
                lock (MailboxLock)
                {
                    Globals.OpenMailboxes.Remove(ID);
                    Utils.Log("VmConnectionEndedHandler: OpenMailboxes.Remove " + ID);
                    DummyVmLogout(ID);
                    if (Globals.OpenMailboxes.Count == 0)
                    {
                        // Stop timer
                        Handlers.PresenceClientTimer.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.Log("Presence VmConnectionEndedHandler: " + ex.Message);
            }
        }

        /// <summary>
        /// Resets the missed-tick count of a known session to 0. A keep-alive for an unknown ID is
        /// ignored and does not add a session.
        /// </summary>
        private static void PresenceKeepAliveHandler(string ID)
        {
            try
            {
                lock (MailboxLock)
                {
                    if (Globals.OpenMailboxes.ContainsKey(ID))
                    {
                        Globals.OpenMailboxes[ID] = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.Log("PresenceKeepAliveHandler: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the ready flag first, so it stays set even if a sync throws. For SV9100 it runs the
        /// presence syncs but, unlike OnExtensionNamesFetched, not the chat-user sync.
        /// </summary>
        public static void ServerReadyEvent()
        {
            try
            {
                Utils.Log("Presence ServerReadyEvent");
                Globals.myPresenceReady = true;
                if (Utils.CurrentPbx() == PbxType.SV9100)
                {
                    Utils.SyncPresenceStates();
                    Utils.SyncPresenceSLT();
                }
            }
            catch (Exception ex)
            {
                Utils.Log("Presence ServerReadyEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// ServerShutdownComplete is set before any unsubscribing. If an unsubscribe throws,
        /// myPresenceServer keeps its reference. Each -= builds a new delegate for the same static
        /// method, and removal still works because delegates compare equal by target and method.
        /// </summary>
        public static void ServerShutdownEvent()
        {
            try
            {
                Utils.Log("Presence ServerShutdownEvent");
                Globals.ServerShutdownComplete = true;
                Globals.myPresenceReady = false;
                Globals.myPresenceServer.ReadyEvent -= new PresenceServer.PresenceServer.ReadyEventEventHandler(ServerReadyEvent);
                Globals.myPresenceServer.ShutdownEvent -= new PresenceServer.PresenceServer.ShutdownEventEventHandler(ServerShutdownEvent);
                Globals.myPresenceServer.LogEvent -= new PresenceServer.PresenceServer.LogEventEventHandler(ServerLogEvent);
                Globals.myPresenceServer.ForwardEvent -= new PresenceServer.PresenceServer.ForwardEventEventHandler(ServerForwardEvent);
                Globals.myPresenceServer.GreetingEvent -= new PresenceServer.PresenceServer.GreetingEventEventHandler(ServerGreetingEvent);
                Globals.myPresenceServer.VmConnectedEvent -= new PresenceServer.PresenceServer.VmConnectedEventEventHandler(ServerVmConnectedEvent);
                Globals.myPresenceServer.VmConnectionEndedEvent -= new PresenceServer.PresenceServer.VmConnectionEndedEventEventHandler(ServerVmConnectionEndedEvent);
                Globals.myPresenceServer = null;
            }
            catch (Exception ex) { Utils.Log("Presence ServerShutdownEvent: " + ex.Message); }
        }
        #endregion


        #region Profiles Server Handlers
        /// <summary>
        /// Log text from the profiles server. Failures are swallowed so they never reach the
        /// server.
        /// </summary>
        public static void ProfilesServerLogEvent(string s)
        {
            try
            {
                Utils.Log(s);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Only logs. Being ready starts no sync or flag here.
        /// </summary>
        public static void ProfilesServerReadyEvent()
        {
            try
            {
                Utils.Log("Profiles ServerReadyEvent");
            }
            catch (Exception ex)
            {
                Utils.Log("Profiles ServerReadyEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the completion flag, unhooks the three profiles server events and drops the
        /// reference, in that order.
        /// </summary>
        public static void ProfilesServerShutdownEvent()
        {
            try
            {
                Utils.Log("Profiles ServerShutdownEvent");
                Globals.ProfilesServerShutdownComplete = true;
                Globals.myProfilesServer.ReadyEvent -= new ProfilesManager.ProfilesServer.ReadyEventEventHandler(ProfilesServerReadyEvent);
                Globals.myProfilesServer.ShutdownEvent -= new ProfilesManager.ProfilesServer.ShutdownEventEventHandler(ProfilesServerShutdownEvent);
                Globals.myProfilesServer.LogEvent -= new ProfilesManager.ProfilesServer.LogEventEventHandler(ProfilesServerLogEvent);
                Globals.myProfilesServer = null;
            }
            catch (Exception ex) { Utils.Log("Profiles ServerShutdownEvent: " + ex.Message); }
        }
        #endregion


        #region MIS Server Handlers
        /// <summary>
        /// The MIS and voicemail handler events below only log, except for VmHandlerShutdownEvent.
        /// </summary>
        public static void MISServerReadyEvent()
        {
            try
            {
                Utils.Log("MISServerReadyEvent");
            }
            catch (Exception ex)
            {
                Utils.Log("MISServerReadyEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Same silent pass-through as ServerLogEvent, for MIS server log text.
        /// </summary>
        public static void MISServerLogEvent(string s)
        {
            try
            {
                Utils.Log(s);
            }
            catch (Exception ex)
            {
            }
        }

        public static void VmHandlerConnectedEvent()
        {
            try
            {
                Utils.Log("VmHandlerConnectedEvent");
            }
            catch (Exception ex)
            {
                Utils.Log("VmHandlerConnectedEvent: " + ex.Message);
            }
        }

        public static void VmHandlerConnectionEndedEvent()
        {
            try
            {
                Utils.Log("VmHandlerConnectionEndedEvent");
            }
            catch (Exception ex)
            {
                Utils.Log("VmHandlerConnectionEndedEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// The error text from the voicemail handler is logged with the event name in front of it.
        /// </summary>
        public static void VmHandlerErrorEvent(string s)
        {
            try
            {
                Utils.Log("VmHandlerErrorEvent: " + s);
            }
            catch (Exception ex)
            {
                Utils.Log("VmHandlerErrorEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Unhooks the four voicemail handler events. Unlike the presence and profiles shutdowns,
        /// Globals.myVmHandler is not set to null, so GreetingHandler's null checks still find the
        /// object.
        /// </summary>
        public static void VmHandlerShutdownEvent()
        {
            try
            {
                Utils.Log("VmHandlerShutdownEvent");
                Globals.vmHandlerShutdownComplete = true;
                Globals.myVmHandler.VmConnected -= new ElriNia.VmVoidEvent(VmHandlerConnectedEvent);
                Globals.myVmHandler.VmConnectionEnded -= new ElriNia.VmVoidEvent(VmHandlerConnectionEndedEvent);
                Globals.myVmHandler.VmError -= new CtiClientCommon.VoicemailHandler.VmErrorEventHandler(VmHandlerErrorEvent);
                Globals.myVmHandler.VmShutdown -= new ElriNia.VmVoidEvent(VmHandlerShutdownEvent);
            }
            catch (Exception ex)
            {
                Utils.Log("VmHandlerShutdownEvent: " + ex.Message);
            }
        }
        #endregion


        #region Presence Client Timer Stuff
        /// <summary>
        /// Each tick adds 1 and each keep-alive resets to 0, at a 60-second interval. A session is
        /// dropped on the third tick with no keep-alive, which is 120 to 180 seconds after its last
        /// keep-alive, depending on where the first tick falls.
        /// </summary>
        const int MAX_WAIT_FOR_PRESENCE = 3; //Number of times the timer expires before we logout

        /// <summary>
        /// Guards Globals.OpenMailboxes and the starting and stopping of the timer across the
        /// connect, end, keep-alive and timer handlers.
        /// </summary>
        private static readonly object MailboxLock = new object();

        /// <summary>
        /// AccessedThroughProperty links the field to the property that wires the timer's Elapsed
        /// handler, in the Visual Basic WithEvents pattern.
        /// </summary>
        [AccessedThroughProperty("PresenceClientTimer")]
        private static System.Timers.Timer _PresenceClientTimer;

        /// <summary>
        /// The timer is assigned through the property so that Elapsed gets its handler. It is
        /// created stopped, and VmConnectedHandler starts it. System.Timers.Timer repeats by
        /// default, so it fires every 60000 ms until stopped.
        /// </summary>
        static Handlers()
        {
            PresenceClientTimer = new System.Timers.Timer(60000.0);
        }

        /// <summary>
        /// The setter moves the Elapsed handler from the old timer to the new one, so only the
        /// current timer calls PresenceClientTimerHandler. Synchronized on a static member locks
        /// the type while the setter runs.
        /// </summary>
        private static System.Timers.Timer PresenceClientTimer
        {
            get
            {
                return _PresenceClientTimer;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A new delegate for the same method is equal to the one added earlier, so the -=
                // below removes it.
                ElapsedEventHandler elapsedEventHandler = new ElapsedEventHandler(PresenceClientTimerHandler);
                if (_PresenceClientTimer != null)
                {
                    _PresenceClientTimer.Elapsed -= elapsedEventHandler;
                }
                _PresenceClientTimer = value;
                if (_PresenceClientTimer != null)
                {
                    _PresenceClientTimer.Elapsed += elapsedEventHandler;
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread each time the timer fires. It ages every open session by
        /// one tick, then drops and logs out those at MAX_WAIT_FOR_PRESENCE or more, and stops the
        /// timer once none remain.
        /// </summary>
        private static void PresenceClientTimerHandler(object sender, ElapsedEventArgs e)
        {
            try
            {
                lock (MailboxLock)
                {
                    if (Globals.OpenMailboxes != null && Globals.OpenMailboxes.Count > 0)
                    {
                        // Keys are copied into a list first so that the dictionary is not changed
                        // while it is being enumerated.
                        ArrayList al = new ArrayList();
                        foreach (DictionaryEntry d in Globals.OpenMailboxes)
                        {
                            al.Add(d.Key.ToString());
                        }
                        foreach (string s in al)
                        {
                            // Example: a session at count 2 that got no keep-alive becomes 3 here,
                            // and the pass below removes it.
                            Globals.OpenMailboxes[s] = Conversions.ToInteger(Globals.OpenMailboxes[s]) + 1;
                        }
                        al.Clear();
                        // The list is reused in a second, read-only pass to collect the expired
                        // keys, which are removed only after this enumeration ends.
                        foreach (DictionaryEntry d in Globals.OpenMailboxes)
                        {
                            if (Conversions.ToInteger(d.Value) >= MAX_WAIT_FOR_PRESENCE)
                            {
                                al.Add(d.Key);
                            }
                        }
                        if (al.Count > 0)
                        {
                            foreach (string s in al)
                            {
                                Utils.Log(string.Format("Removing {0} from OpenMailboxes due to timeout.", s));
                                Globals.OpenMailboxes.Remove(s);
                                // The logout runs while MailboxLock is held, so a slow voicemail
                                // device delays connect, end and keep-alive handling.
                                DummyVmLogout(s);
                            }
                        }
                        // Stopped here so the timer does not keep firing with nothing to track. A
                        // later connect starts it again.
                        if (Globals.OpenMailboxes.Count == 0)
                        {
                            PresenceClientTimer.Stop();
                        }
                    }
                }
            }
            catch (Exception ex) 
            {
                Utils.Log("PresenceClientTimerHandler: " + ex.Message);
            }
        }

        /// <summary>
        /// Ends a voicemail session by opening the user's mailbox with the hidden profile's
        /// extension and password and then closing it at once. It uses the profile's Extension even
        /// when BELNETIA voicemail is active. A missing profile or manager returns without logging.
        /// </summary>
        private static void DummyVmLogout(string ID)
        {
            try
            {
                if (Globals.elriniaManager != null)
                {
                    // Find belnetia mailbox for this user
                    HiddenProfile hidProfile = null;
                    try
                    {
                        hidProfile = (HiddenProfile)((ElriNia.IProfilesManager)Globals.elriniaManager).RetrieveHiddenProfile(ID, typeof(HiddenProfile));
                    }
                    catch (Exception ex) { }
                    if (hidProfile != null)
                    {
                        ElriNia.SelteLioDevice device = null;
                        device = Utils.FindDeviceByExtension(hidProfile.Extension);
                        if (device == null || !(device is IVoiceMail))
                        {
                            // This message carries the GreetingHandler prefix even though it comes
                            // from the logout path.
                            Utils.Log("GreetingHandler: no device found for ext " + hidProfile.Extension);
                            return;
                        }
                        Utils.Log(string.Format("Logging {0} out of voicemail.", ID));
                        ((IVoiceMail)device).VmOpen(hidProfile.Extension, hidProfile.Password);
                        ((IVoiceMail)device).VmClose();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.Log("DummyVmLogout: " + ex.Message);
            }
        }
        #endregion


        #region Chat User Handlers
        /// <summary>
        /// Only chat-capable users are added, looked up by Name in a new ChatService each call. A
        /// user who already exists is left as is, so its UniqueID is not updated. Name fills both
        /// Name and UserName.
        /// </summary>
        public static void OnUserAdded(ElriNia.CtiUser user)
        {
            ChatService service;
            QMsgUser qUser;

            Utils.Log("OnUserAdded " + user.Name);
            if (user.CanChat)
            {
                service = new ChatService();
                qUser = null;
                qUser = service.AllUsers.Find(user.Name);
                if (qUser == null)
                {
                    Utils.Log("OnUserAdded:  Add Chat user " + user.Name);
                    qUser = new QMsgUser();
                    qUser.UniqueID = user.UniqueID;
                    qUser.Name = user.Name;
                    qUser.UserName = user.Name;
                    service.AddUser(qUser);
                }
            }
        }

        /// <summary>
        /// Four cases: found and unable to chat means removed, found and able to chat means
        /// unchanged, not found and able to chat means added, and not found and unable to chat
        /// means nothing happens. A renamed user is not found under the new name, so a second entry
        /// can be added while the old one stays.
        /// </summary>
        public static void OnUserChanged(ElriNia.CtiUser user)
        {
            ChatService service;
            QMsgUser qUser;

            service = new ChatService();
            qUser = null;
            Utils.Log("OnUserChanged " + user.Name);
            qUser = service.AllUsers.Find(user.Name);
            if (qUser != null)
            {
                if (!user.CanChat)
                {
                    Utils.Log("OnUserChanged:  Remove Chat user " + user.Name);
                    service.RemoveUser(qUser);
                }
            }
            else
            {
                if (user.CanChat)
                {
                    qUser = new QMsgUser();
                    qUser.UniqueID = user.UniqueID;
                    qUser.Name = user.Name;
                    qUser.UserName = user.Name;
                    Utils.Log("OnUserChanged:  Add Chat user " + user.Name);
                    service.AddUser(qUser);
                }
            }
        }

        /// <summary>
        /// Removes the chat user with the same Name, if there is one. It does not check CanChat, so
        /// any deleted user's entry is removed.
        /// </summary>
        public static void OnUserDeleted(ElriNia.CtiUser user)
        {
            Utils.Log("OnUserDeleted " + user.Name);
            ChatService service = new ChatService();
            QMsgUser qUser = null;
            qUser = service.AllUsers.Find(user.Name);
            if (qUser != null)
            {
                Utils.Log("OnUserDeleted:  Remove Chat user " + user.Name);
                service.RemoveUser(qUser);
            }
        }
        #endregion
    }
}
