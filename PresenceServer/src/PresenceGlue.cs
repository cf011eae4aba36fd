/*
 * Keeps an in-memory table of presence contacts and sits between a presence server object and
 * remote clients, exposing contact queries and updates, custom icons, mobility settings and state
 * descriptors. Every change to a contact is followed by two kinds of notice: client notices are
 * queued to a background TaskProcessor, which hands each one to every registered client handler on
 * its own thread, and server notices, including all logging, run asynchronously through delegate
 * BeginInvoke. A timer that fires at each minute boundary calls CheckForStateChanges, which starts
 * due scheduled presence events and ends expired ones. The contact methods take ContactsLock and
 * set a dirty flag that Dirty reads and clears. Shutdown waits briefly for queued client notices,
 * then stops the processor and the timer.
 */
namespace PresenceServer
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.Remoting.Messaging;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using PresenceCommon;
    using static PresenceCommon.PresenceSrvrGlu;
    using TorvoTix.Directory;
    
    public partial class PresenceGlue : MarshalByRefObject, IPresenceGlue
    {
        private bool _CheckSanity;
        /// <summary>
        /// Monitor lock taken by AddContact, RemoveContact, ResetContact and UpdateContact around
        /// _presenceContacts; Monitor is reentrant, so UpdateContact can call AddContact while it
        /// already holds this lock.
        /// </summary>
        private object ContactsLock;
        private bool _debugBoolean;
        /// <summary>
        /// Set by every contact change and by CheckForStateChanges; it stays true until the Dirty
        /// getter reads it.
        /// </summary>
        private bool _dirty;
        private DialogResult _DlgResult;
        /// <summary>
        /// Background queue that carries client notices; it is created in StartEventProcessor and
        /// must exist before any SendPresenceClientEvent call, or the submit throws and is only
        /// logged.
        /// </summary>
        private TaskProcessor eventProcessor;
        private bool _HasUI;
        private string _logFile;
        private bool _offerExit;
        /// <summary>
        /// Contacts keyed by UniqueID, with PresenceContactItem values; AddContact and
        /// UpdateContact refuse or replace an entry on a duplicate key rather than throw.
        /// </summary>
        private Hashtable _presenceContacts;
        private bool _PresenceSrvrReady;
        private PresenceServer _server;
        private PresenceCommon.PresenceSrvrGlu.PresenceServerStates _ServerState;
        private bool _sim;
        /// <summary>
        /// Counts the handler threads started by raise_PresenceClient_Event; Shutdown only logs it.
        /// </summary>
        private int tceCount;
        /// <summary>
        /// One-shot per minute: each tick stops it, runs CheckForStateChanges and re-arms it for
        /// the next minute boundary.
        /// </summary>
        private System.Timers.Timer tmrStatusChange;
        private string _WebPort;
        private System.Collections.ArrayList _OpenMailboxes;
        /// <summary>
        /// Client handlers kept in a synchronized list so that add, remove and raise can lock on
        /// its SyncRoot; each handler appears at most once.
        /// </summary>
        private System.Collections.ArrayList PresenceClient_EventHandlers;
        /// <summary>
        /// Multicast delegate behind PresenceServerEvent; handlers are combined and removed under
        /// MethodImplOptions.Synchronized.
        /// </summary>
        private PresenceCommon.PresenceSrvrGlu.PresenceServerEventDelegate PresenceServer_EventEvent;
        
        /// <summary>
        /// Client subscriptions go into a list instead of a multicast delegate, so that each
        /// handler can be called on its own thread and a duplicate add is ignored.
        /// </summary>
        event PresenceCommon.PresenceSrvrGlu.PresenceClientEventDelegate PresenceCommon.PresenceSrvrGlu.IPresenceGlue.PresenceClientEvent
        {
            add
            {
                object syncRoot = this.PresenceClient_EventHandlers.SyncRoot;
                // This VB helper throws if the lock target is a value type, since locking a boxed
                // copy would not exclude anything.
                Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(syncRoot);
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
                    // The Contains check makes a second add of the same delegate a no-op, so a
                    // client that subscribes twice is still notified once per event.
                    if (!this.PresenceClient_EventHandlers.Contains(value))
                    {
                        this.PresenceClient_EventHandlers.Add(value);
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(syncRoot);
                    }
                }
            }
            remove
            {
                // A failure while unsubscribing is logged and swallowed, so a client tearing down
                // never sees an exception from here.
                try
                {
                    object syncRoot = this.PresenceClient_EventHandlers.SyncRoot;
                    Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(syncRoot);
                    bool lockTaken = false;
                    try
                    {
                        System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
                        if (this.PresenceClient_EventHandlers.Contains(value))
                        {
                            this.PresenceClient_EventHandlers.Remove(value);
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            System.Threading.Monitor.Exit(syncRoot);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // SetProjectError and ClearProjectError only record and then clear the VB Err
                    // state; the exception itself is handled by the Log call between them.
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.RemovePresenceClient Error: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
            }
        }
        
        /// <summary>
        /// Runs on the TaskProcessor thread and starts one new thread per registered handler, each
        /// carrying the same event and argument, so a slow or failing client cannot hold up the
        /// others or the queue.
        /// </summary>
        private void raise_PresenceClient_Event(PRESENCE_CLIENT_EVENTS evt, object arg)
        {
            PresenceCommon.PresenceSrvrGlu.PresenceClientEventDelegate PresenceClientEventHandler;
            Thread workerThread;
            PresenceGlue.ThreadedClientEvent tce;
            object corTemp;
            bool lockTaken;
            System.Collections.IEnumerator enumerator = default(System.Collections.IEnumerator);
            // With no handlers the lock and enumeration are skipped altogether and the event is
            // dropped.
            if (this.PresenceClient_EventHandlers.Count != 0)
            {
                corTemp = this.PresenceClient_EventHandlers.SyncRoot;
                Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(corTemp);
                lockTaken = false;
                try
                {
                    // The list lock is held for the whole walk, so a concurrent subscribe or
                    // unsubscribe waits until every handler thread for this event has been
                    // started.
                    System.Threading.Monitor.Enter(corTemp, ref lockTaken);
                    try
                    {
                        enumerator = this.PresenceClient_EventHandlers.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            PresenceClientEventHandler = ((PresenceCommon.PresenceSrvrGlu.PresenceClientEventDelegate)(enumerator.Current));
                            // GetObjectValue boxes a fresh copy when arg is a value type and
                            // returns reference types unchanged, so each handler thread gets its
                            // own copy of a boxed value.
                            tce = new PresenceGlue.ThreadedClientEvent(PresenceClientEventHandler, evt, RuntimeHelpers.GetObjectValue(arg), this);
                            workerThread = new Thread(new System.Threading.ThreadStart(tce.run));
                            // For example, three handlers and two events start six threads and
                            // raise tceCount by six.
                            this.tceCount = (this.tceCount + 1);
                            workerThread.Start();
                            continue;
                        }
                    }
                    finally
                    {
                        if ((enumerator is System.IDisposable))
                        {
                            (enumerator as System.IDisposable).Dispose();
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(corTemp);
                    }
                }
            }
        }
        
        event PresenceCommon.PresenceSrvrGlu.PresenceServerEventDelegate PresenceCommon.PresenceSrvrGlu.IPresenceGlue.PresenceServerEvent
        {
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // a combination of delegates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.PresenceServer_EventEvent = ((PresenceCommon.PresenceSrvrGlu.PresenceServerEventDelegate)(System.Delegate.Combine(this.PresenceServer_EventEvent, value)));
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.PresenceServer_EventEvent = ((PresenceCommon.PresenceSrvrGlu.PresenceServerEventDelegate)(System.Delegate.Remove(this.PresenceServer_EventEvent, value)));
            }
        }
        
        /// <summary>
        /// Builds an instance with no server and an empty contact table; the server-dependent
        /// members then return null or false, or do nothing.
        /// </summary>
        public PresenceGlue()
        {
            this._CheckSanity = false;
            this.ContactsLock = RuntimeHelpers.GetObjectValue(new object());
            this._debugBoolean = false;
            this._dirty = false;
            this._DlgResult = DialogResult.Cancel;
            this.eventProcessor = null;
            this._HasUI = false;
            this._logFile = System.String.Empty;
            this._offerExit = false;
            this._presenceContacts = null;
            this._PresenceSrvrReady = false;
            this._server = null;
            this._ServerState = default(PresenceCommon.PresenceSrvrGlu.PresenceServerStates);
            this._sim = false;
            this.tceCount = 0;
            this.tmrStatusChange = null;
            this._WebPort = System.String.Empty;
            // Both lists are wrapped with ArrayList.Synchronized, so a single call on them is
            // serialized, while multi-step work locks SyncRoot.
            this._OpenMailboxes = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
            this.PresenceClient_EventHandlers = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
            try
            {
                this._presenceContacts = new System.Collections.Hashtable();
                // Starts the client-notice queue and the minute timer; a failure here is only
                // logged, leaving eventProcessor or tmrStatusChange possibly null.
                this.StartEventProcessor();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.New: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Takes a server and an existing contact table; a null table is replaced by an empty one.
        /// </summary>
        public PresenceGlue(System.Collections.Hashtable PresenceContacts, PresenceServer server)
        {
            this._CheckSanity = false;
            this.ContactsLock = RuntimeHelpers.GetObjectValue(new object());
            this._debugBoolean = false;
            this._dirty = false;
            this._DlgResult = DialogResult.Cancel;
            this.eventProcessor = null;
            this._HasUI = false;
            this._logFile = System.String.Empty;
            this._offerExit = false;
            this._presenceContacts = null;
            this._PresenceSrvrReady = false;
            this._server = null;
            this._ServerState = default(PresenceCommon.PresenceSrvrGlu.PresenceServerStates);
            this._sim = false;
            this.tceCount = 0;
            this.tmrStatusChange = null;
            this._WebPort = System.String.Empty;
            this._OpenMailboxes = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
            this.PresenceClient_EventHandlers = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
            try
            {
                this._server = server;
                // The processor has to start before CheckForStateChanges below, because that pass
                // queues client notices.
                this.StartEventProcessor();
                if ((PresenceContacts != null))
                {
                    this._presenceContacts = PresenceContacts;
                    // Runs one state pass at once over the supplied contacts, so presence that
                    // fell due while the table was not loaded is applied without waiting for the
                    // first timer tick.
                    this.CheckForStateChanges();
                }
                else
                {
                    this._presenceContacts = new System.Collections.Hashtable();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.New: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        public bool debugBoolean
        {
            get
            {
                return this._debugBoolean;
            }
            set
            {
                this._debugBoolean = value;
            }
        }
        
        /// <summary>
        /// Read-and-clear: after one change, the first read returns true and the next returns
        /// false, so a single caller consumes each change.
        /// </summary>
        public bool Dirty
        {
            get
            {
                if (this._dirty)
                {
                    this._dirty = false;
                    return true;
                }
                return false;
            }
        }
        
        public DialogResult DlgResult
        {
            get
            {
                return this._DlgResult;
            }
            set
            {
                this._DlgResult = value;
            }
        }
        
        public bool HasUI
        {
            get
            {
                return this._HasUI;
            }
            set
            {
                this._HasUI = value;
            }
        }
        
        public string logFile
        {
            get
            {
                return this._logFile;
            }
            set
            {
                this._logFile = value;
            }
        }
        
        /// <summary>
        /// Returns the live table itself; callers that change it bypass ContactsLock and trigger no
        /// notices.
        /// </summary>
        public System.Collections.Hashtable PresenceContactList
        {
            get
            {
                return this._presenceContacts;
            }
        }
        
        public bool RemotedCheckSanity
        {
            get
            {
                return this._CheckSanity;
            }
            set
            {
                this._CheckSanity = value;
            }
        }
        
        public PresenceCommon.PresenceSrvrGlu.PresenceServerStates ServerState
        {
            get
            {
                return this._ServerState;
            }
            set
            {
                this._ServerState = value;
            }
        }
        
        public bool sim
        {
            get
            {
                return this._sim;
            }
            set
            {
                this._sim = value;
            }
        }
        
        /// <summary>
        /// Passes through to the server's descriptors; without a server the getter returns null and
        /// the setter does nothing.
        /// </summary>
        public PresenceCommon.PresenceStateDescriptor[] StateDescriptors
        {
            get
            {
                PresenceCommon.PresenceStateDescriptor[] d = null;
                if ((this._server != null))
                {
                    d = this._server.PresenceStateDescriptors;
                }
                return d;
            }
            set
            {
                if ((this._server != null))
                {
                    // A null array is refused and logged, so the server's existing descriptors are
                    // kept.
                    if ((value == null))
                    {
                        this.Log("PresenceGlue.StateDescriptors Set value is NULL!");
                    }
                    else
                    {
                        this._server.PresenceStateDescriptors = value;
                        // Clients are told the definitions changed, and the event carries no
                        // argument; they are expected to fetch the new descriptors.
                        this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.DEFINITION_CHANGE);
                    }
                }
            }
        }
        
        public bool PresenceSvrReady
        {
            get
            {
                return this._PresenceSrvrReady;
            }
            set
            {
                this._PresenceSrvrReady = value;
            }
        }
        
        public string WebPort
        {
            get
            {
                return this._WebPort;
            }
            set
            {
                this._WebPort = value;
            }
        }
        
        /// <summary>
        /// Wraps a directory ContactItem in a new PresenceContactItem and stores it under its
        /// UniqueID; it returns true only when the ID was not present before.
        /// </summary>
        public bool AddContact(TorvoTix.Directory.ContactItem item)
        {
            bool result;
            object corTemp;
            bool lockTaken;
            bool D;
            corTemp = this.ContactsLock;
            Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(corTemp);
            lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(corTemp, ref lockTaken);
                D = false;
                try
                {
                    if (!this._presenceContacts.Contains(item.UniqueID))
                    {
                        // The stored value is a new PresenceContactItem built from item, not item
                        // itself.
                        this._presenceContacts.Add(item.UniqueID, new PresenceCommon.PresenceContactItem(item));
                        this._dirty = true;
                        D = true;
                        // The client notice carries only the UniqueID, while the server is asked
                        // to save the database.
                        this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.ADD_CONTACT, item.UniqueID);
                        this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.SAVE_DATABASE);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.AddContact: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                // An exception after Add leaves D true, so the method can report success even
                // though a later notice failed and was only logged.
                result = D;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(corTemp);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Same flow as the ContactItem overload, but the caller's PresenceContactItem instance
        /// itself is stored, so later changes the caller makes to it show up in the table.
        /// </summary>
        public bool AddContact(PresenceCommon.PresenceContactItem item)
        {
            bool result;
            object corTemp;
            bool lockTaken;
            bool D;
            corTemp = this.ContactsLock;
            Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(corTemp);
            lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(corTemp, ref lockTaken);
                D = false;
                try
                {
                    if (!this._presenceContacts.Contains(item.UniqueID))
                    {
                        this._presenceContacts.Add(item.UniqueID, item);
                        this._dirty = true;
                        D = true;
                        this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.ADD_CONTACT, item.UniqueID);
                        this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.SAVE_DATABASE);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.AddContact: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                result = D;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(corTemp);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Runs on a thread-pool thread queued by UpdateContact and passes the item to the server's
        /// UpdateLegacy; it only logs when that call returns true.
        /// </summary>
        private void CheckLegacyUpdate(object state)
        {
            try
            {
                // The state arrives as object through WaitCallback, so anything other than a
                // PresenceContactItem is ignored.
                if ((state is PresenceCommon.PresenceContactItem))
                {
                    PresenceCommon.PresenceContactItem legacyData = ((PresenceCommon.PresenceContactItem)(state));
                    if (this._server.UpdateLegacy(legacyData))
                    {
                        this.Log("PresenceGlue.UpdateContact Updated Legacy ContactItem");
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.CheckLegacyUpdate Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Walks every contact once per timer tick: a due future event is started, or, failing
        /// that, an expired presence with an end status is ended; it requests one database save if
        /// anything is dirty.
        /// </summary>
        private void CheckForStateChanges()
        {
            PresenceCommon.PresenceContactItem pci;
            bool sendForwardEvent;
            PresenceCommon.PresenceScheduleItem pres;
            System.Collections.DictionaryEntry entry;
            System.Collections.IDictionaryEnumerator enumerator = default(System.Collections.IDictionaryEnumerator);
            System.Collections.DictionaryEntry emptyEntry = default(System.Collections.DictionaryEntry);
            try
            {
                enumerator = this._presenceContacts.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    object objectValue = enumerator.Current;
                    System.Collections.DictionaryEntry current;
                    if ((objectValue == null))
                    {
                        current = emptyEntry;
                    }
                    else
                    {
                        current = ((System.Collections.DictionaryEntry)(objectValue));
                    }
                    entry = current;
                    pci = ((PresenceCommon.PresenceContactItem)(entry.Value));
                    sendForwardEvent = false;
                    // A contact whose FutureStartTime is 09:00 is handled here on the first pass
                    // after 09:00, for example the 09:01 tick.
                    if ((System.DateTime.Compare(System.DateTime.Now, pci.FutureStartTime) > 0))
                    {
                        // The first FutureEvents entry is taken as the event that is now due.
                        pres = ((PresenceCommon.PresenceScheduleItem)(pci.FutureEvents[0]));
                        // If the event's return time has already passed, it is dropped without
                        // being applied, and the next pass looks at the following entry.
                        if ((System.DateTime.Compare(pres.ReturnTime, System.DateTime.Now) < 0))
                        {
                            this.Log(string.Format("PresenceGlue.CheckForStateChanges:  Future event {0} has already expired {1}", pres.Title, pres.ReturnTime));
                            pci.RemoveScheduledEvent(pres);
                        }
                        else
                        {
                            // A forward notice goes to the server only when the destination number
                            // (compared case-sensitively) or the forward mode differs from what is
                            // current; the single bar evaluates both comparisons.
                            if (((!(Operators.CompareString(pci.CurrentForwardDestination, pres.ContactMethod.Number, false) == 0)) | (!(pci.CurrentForwardMode == pres.ForwardMode))))
                            {
                                sendForwardEvent = true;
                            }
                            this.Log(string.Format("PresenceGlue.CheckForStateChanges:  Update presence for {0}:{1} to {2}", pci.Number, pci.Name, pres));
                            // FutureEvent moves the due event into the contact's current presence;
                            // after that, clients are sent the contact object itself.
                            pci.FutureEvent();
                            this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.UPDATE_CONTACT, pci);
                            if (sendForwardEvent)
                            {
                                this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.UPDATE_CONTACT, pci);
                            }
                            // Any greeting other than GT_NONE is pushed to the server as well.
                            if ((pci.CurrentVmGreeting != PresenceCommon.PresenceGreetingTypes.GT_NONE))
                            {
                                this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.UPDATE_GREETING, pci);
                            }
                        }
                        // Dirty is set even when the event was only discarded as expired, and
                        // continue skips the end-of-presence check for this contact in this pass.
                        this._dirty = true;
                        continue;
                    }
                    // Contacts with Unknown status or without current details are left as they
                    // are.
                    if (((pci.PresenceStatus != PresenceCommon.PresenceStates.Unknown) && (!(pci.CurrentDetails == null))))
                    {
                        // Ends the presence only when the details ask for an end status and the
                        // return time is in the past.
                        if (((pci.CurrentDetails.EndApplyStatus && (System.DateTime.Compare(System.DateTime.Now, pci.ReturnTime) > 0))))
                        {
                            pci.SetEndPresence();
                            this.Log(string.Format("PresenceGlue.CheckForStateChanges:  Set end presence for {0}:{1} to {2}", pci.Number, pci.Name, pci.PresenceStatus));
                            // ReturnTime is pushed to MAX_DATE, so the comparison above cannot
                            // fire again for this presence on later ticks.
                            if ((System.DateTime.Compare(pci.ReturnTime, PresenceCommon.PresenceConstants.MAX_DATE) != 0))
                            {
                                pci.ReturnTime = PresenceCommon.PresenceConstants.MAX_DATE;
                            }
                            this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.UPDATE_CONTACT, pci);
                            this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.UPDATE_CONTACT, pci);
                            if ((pci.CurrentVmGreeting != PresenceCommon.PresenceGreetingTypes.GT_NONE))
                            {
                                this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.UPDATE_GREETING, pci);
                            }
                            this._dirty = true;
                        }
                    }
                }
                // One save per pass; because _dirty is only cleared by the Dirty getter, each tick
                // keeps requesting a save until someone reads Dirty.
                if (this._dirty)
                {
                    this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.SAVE_DATABASE);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.CheckForStateChanges: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Doubles as a keep-alive: the id is forwarded to the server on every call before the
        /// handler is looked up in the subscriber list.
        /// </summary>
        public bool EventIsHooked(PresenceCommon.PresenceSrvrGlu.PresenceClientEventDelegate d, string id)
        {
            bool result = false;
            try
            {
                this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.PRESENCE_KEEP_ALIVE, id);
                result = this.PresenceClient_EventHandlers.Contains(d);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.EventIsHooked Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return result;
        }
        
        /// <summary>
        /// Returns the stored instance itself, not a clone, or null when the ID is unknown or the
        /// lookup throws.
        /// </summary>
        public PresenceCommon.PresenceContactItem GetContact(string ID)
        {
            PresenceCommon.PresenceContactItem result = null;
            try
            {
                if (this._presenceContacts.ContainsKey(ID))
                {
                    result = ((PresenceCommon.PresenceContactItem)(this._presenceContacts[ID]));
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.GetContact Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return result;
        }
        
        /// <summary>
        /// Serializes the server's icon for a state into icon-format bytes so that it can cross the
        /// remoting boundary; null means there is no server or no custom icon.
        /// </summary>
        public byte[] GetCustomIcon(PresenceCommon.PresenceStates state)
        {
            System.Drawing.Icon icon = null;
            byte[] img = null;
            if ((this._server != null))
            {
                icon = this._server.GetCustomIcon(state);
                if ((icon != null))
                {
                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                    icon.Save(ms);
                    img = ms.ToArray();
                }
            }
            return img;
        }
        
        /// <summary>
        /// Returns the server's MobilityInfo, or null when there is no server.
        /// </summary>
        public PresenceCommon.MobileAccountData GetMobileInfo()
        {
            PresenceCommon.MobileAccountData result = null;
            if ((this._server != null))
            {
                result = this._server.MobilityInfo;
            }
            return result;
        }
        
        /// <summary>
        /// Returning null gives this remoted object an infinite lease, so the remoting runtime does
        /// not collect it while clients are idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        
        /// <summary>
        /// Logging is just an asynchronous LOG server event; any failure is swallowed, so Log never
        /// throws to its callers.
        /// </summary>
        public void Log(string s)
        {
            try
            {
                this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.LOG, s);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Does nothing; a remote client can call it just to confirm the object answers.
        /// </summary>
        public void no_op()
        {
            try
            {
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.no_op: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Timer handler; stopping first keeps a long pass from overlapping the next tick, and the
        /// timer is re-armed after the try, so one failing pass does not stop future checks.
        /// </summary>
        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            try
            {
                this.tmrStatusChange.Stop();
                this.CheckForStateChanges();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.OnTimedEvent: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            // Aligns the next tick to the start of a minute: at 10:15:42 the interval is (60 - 42)
            // * 1000 = 18000 ms, and at exactly :00 it is a full 60000 ms.
            this.tmrStatusChange.Interval = (60 - System.DateTime.Now.Second) * 1000;
            this.tmrStatusChange.Start();
        }
        
        /// <summary>
        /// Only forwards a PERFORM_SETUP request to the server; the setup work happens in the
        /// server's handler.
        /// </summary>
        public void PerformSetup()
        {
            try
            {
                this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.PERFORM_SETUP);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.PerformSetup: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Removes by the item's UniqueID, so any instance with the same ID matches; it returns
        /// true only if an entry was removed.
        /// </summary>
        public bool RemoveContact(PresenceCommon.PresenceContactItem item)
        {
            bool result;
            object corTemp;
            bool lockTaken;
            bool D;
            corTemp = this.ContactsLock;
            Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(corTemp);
            lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(corTemp, ref lockTaken);
                D = false;
                try
                {
                    if (this._presenceContacts.Contains(item.UniqueID))
                    {
                        this._presenceContacts.Remove(item.UniqueID);
                        this._dirty = true;
                        D = true;
                        this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.REMOVE_CONTACT, item.UniqueID);
                        this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.SAVE_DATABASE);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.RemoveContact: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                result = D;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(corTemp);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Same as the item overload, keyed directly by ID; an unknown ID returns false and sends
        /// no notice.
        /// </summary>
        public bool RemoveContact(string ID)
        {
            bool result;
            object corTemp;
            bool lockTaken;
            bool D;
            corTemp = this.ContactsLock;
            Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(corTemp);
            lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(corTemp, ref lockTaken);
                D = false;
                try
                {
                    if (this._presenceContacts.Contains(ID))
                    {
                        this._presenceContacts.Remove(ID);
                        this._dirty = true;
                        D = true;
                        this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.REMOVE_CONTACT, ID);
                        this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.SAVE_DATABASE);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.RemoveContact: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                result = D;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(corTemp);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Calls ResetPresence on the stored contact and sends clients the updated object; it
        /// returns false for an unknown ID.
        /// </summary>
        public bool ResetContact(string ID)
        {
            bool result;
            object corTemp;
            bool lockTaken;
            bool D;
            corTemp = this.ContactsLock;
            Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(corTemp);
            lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(corTemp, ref lockTaken);
                D = false;
                try
                {
                    if (this._presenceContacts.Contains(ID))
                    {
                        ((PresenceCommon.PresenceContactItem)(this._presenceContacts[ID])).ResetPresence();
                        this._dirty = true;
                        D = true;
                        this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.UPDATE_CONTACT, ((PresenceCommon.PresenceContactItem)(this._presenceContacts[ID])));
                        this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.SAVE_DATABASE);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.ResetContact: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                result = D;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(corTemp);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Forwards the file name to the server as RUN_FROM_LOG; nothing is read here.
        /// </summary>
        public void RunFromLog(string fileName)
        {
            try
            {
                this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.RUN_FROM_LOG, fileName);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.RunFromLog: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Rebuilds an Icon from the bytes a client sent and hands it to the server; bad image data
        /// makes the Icon constructor throw, which is logged, and false is returned.
        /// </summary>
        public bool SetCustomIcon(PresenceCommon.PresenceStates state, byte[] img)
        {
            bool result = false;
            if ((this._server != null))
            {
                try
                {
                    this.Log("PresenceGlue.SetCustomIcon for " + state.ToString());
                    System.Drawing.Icon icon;
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(img);
                    icon = new System.Drawing.Icon(ms);
                    result = this._server.SetCustomIcon(state, icon);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.SetCustomIcon Error: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
            }
            return result;
        }
        
        /// <summary>
        /// Stores the mobility settings on the server and broadcasts them to clients; it returns
        /// false when there is no server or the store throws.
        /// </summary>
        public bool SetMobileInfo(PresenceCommon.MobileAccountData info)
        {
            bool result = false;
            if ((this._server != null))
            {
                try
                {
                    this._server.MobilityInfo = info;
                    result = true;
                    this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.MOBILITY_CHANGE, info);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.SetMobilityInfo Error: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
            }
            return result;
        }
        
        /// <summary>
        /// Gives queued client notices up to about five seconds to drain, then stops the processor
        /// and unhooks the timer; errors are logged, not thrown.
        /// </summary>
        public void Shutdown()
        {
            int i;
            try
            {
                // Polls once a second for at most five rounds, ending early as soon as the queue
                // is empty.
                for (i = 0; ((i < 5) && (this.eventProcessor.GetIncompleteTaskCount() > 0)); i = (i + 1))
                {
                    Thread.Sleep(1000);
                }
                if ((this.eventProcessor.GetIncompleteTaskCount() > 0))
                {
                    this.Log(("PresenceGlue.Shutdown: " + this.eventProcessor.GetIncompleteTaskCount().ToString() + " tasks still underway."));
                }
                // Stop sets the stop flag, waits up to 10 seconds and then aborts, so notices
                // still queued at that point are never delivered.
                this.eventProcessor.Stop();
                this.Log("PresenceGlue.Shutdown: tceCount = " + Conversions.ToString(this.tceCount));
                // The handler is detached before stopping, so a tick already under way cannot
                // re-arm the timer through OnTimedEvent's Start.
                this.tmrStatusChange.Elapsed -= new System.Timers.ElapsedEventHandler(this.OnTimedEvent);
                this.tmrStatusChange.Stop();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.Shutdown: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Creates and starts the client-notice thread, then arms the status timer to fire at the
        /// next minute boundary.
        /// </summary>
        private void StartEventProcessor()
        {
            try
            {
                this.eventProcessor = new PresenceGlue.TaskProcessor(this);
                this.eventProcessor.Start();
                // Same boundary formula as OnTimedEvent: at 08:30:05 the first tick comes after
                // 55000 ms.
                this.tmrStatusChange = new System.Timers.Timer((60 - System.DateTime.Now.Second) * 1000);
                this.tmrStatusChange.Elapsed += new ElapsedEventHandler(this.OnTimedEvent);
                this.tmrStatusChange.Start();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.StartEventProcessor: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Merges directory data into an existing contact, or adds it if it is unknown; it returns
        /// true only when an existing contact's legacy fields actually changed.
        /// </summary>
        public bool UpdateContact(TorvoTix.Directory.ContactItem item)
        {
            bool result;
            PresenceCommon.PresenceContactItem pci;
            object corTemp;
            bool lockTaken;
            bool mDirty;
            corTemp = this.ContactsLock;
            Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(corTemp);
            lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(corTemp, ref lockTaken);
                mDirty = false;
                try
                {
                    if (this._presenceContacts.Contains(item.UniqueID))
                    {
                        pci = ((PresenceCommon.PresenceContactItem)(this._presenceContacts[item.UniqueID]));
                        // The server decides whether the directory fields differ; when they are
                        // equal, nothing is changed or sent.
                        if (!this._server.LegacyEquals(pci, item))
                        {
                            this.Log("PresenceGlue.UpdateContact:  Update legacy item for " + item.Name.ToString());
                            pci.UpdateLegacy(item);
                            this._dirty = true;
                            mDirty = true;
                            this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.UPDATE_CONTACT, ((PresenceCommon.PresenceContactItem)(this._presenceContacts[item.UniqueID])));
                            this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.SAVE_DATABASE);
                        }
                        else
                        {
                            this.Log("PresenceGlue.UpdateContact:  Legacy fields unchanged for " + item.Name.ToString());
                        }
                    }
                    else
                    {
                        // Monitor is reentrant, so AddContact can take ContactsLock again here;
                        // its notices and save come from AddContact, while this method still
                        // returns false.
                        if ((!this.AddContact(item)))
                        {
                            this.Log("PresenceGlue.UpdateContact:  failed to add " + item.Name.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.UpdateContact: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                result = mDirty;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(corTemp);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Convenience overload that treats the update as not coming from a third party, so no
        /// greeting notice is sent.
        /// </summary>
        public bool UpdateContact(PresenceCommon.PresenceContactItem item)
        {
            bool result = false;
            try
            {
                result = this.UpdateContact(item, false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.UpdateContact: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return result;
        }
        
        /// <summary>
        /// Replaces a stored contact with a clone of the incoming one, or adds it if it is unknown,
        /// and then notifies clients, possibly the server, and requests a save; it returns true
        /// unless an exception was caught.
        /// </summary>
        public bool UpdateContact(PresenceCommon.PresenceContactItem item, bool thirdParty)
        {
            bool result;
            PresenceCommon.PresenceContactItem pci;
            object corTemp;
            bool lockTaken;
            bool mDirty;
            bool sendForwardEvent;
            corTemp = this.ContactsLock;
            Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(corTemp);
            lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(corTemp, ref lockTaken);
                mDirty = false;
                try
                {
                    this.Log("PresenceGlue.UpdateContact " + item.Self.ToString());
                    if (this._presenceContacts.Contains(item.UniqueID))
                    {
                        sendForwardEvent = false;
                        pci = ((PresenceCommon.PresenceContactItem)(this._presenceContacts[item.UniqueID]));
                        // A forwarding contact normally needs a server forward update, unless its
                        // presence change time matches the stored one, which means only other
                        // fields changed.
                        if ((item.CurrentForwardMode != PresenceCommon.PresenceForwardMode.DoNotForward))
                        {
                            sendForwardEvent = true;
                            if (item.PresenceChangeTime.Equals(pci.PresenceChangeTime))
                            {
                                sendForwardEvent = false;
                                this.Log("PresenceGlue.UpdateContact: Skip forward check for unchanged presence status");
                            }
                        }
                        // A clone is stored, so later changes by the caller to item do not reach
                        // the table.
                        this._presenceContacts[item.UniqueID] = ((PresenceCommon.PresenceContactItem)(item.Clone()));
                        // The legacy check is queued to the thread pool, so the server's
                        // UpdateLegacy runs outside ContactsLock and does not delay this call.
                        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.CheckLegacyUpdate), item);
                        this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.UPDATE_CONTACT, RuntimeHelpers.GetObjectValue(this._presenceContacts[item.UniqueID]));
                        if (sendForwardEvent)
                        {
                            this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.UPDATE_CONTACT, RuntimeHelpers.GetObjectValue(this._presenceContacts[item.UniqueID]));
                        }
                        // Greeting notices go out only for third-party updates with a greeting
                        // other than GT_NONE.
                        if ((thirdParty && (item.CurrentVmGreeting != PresenceCommon.PresenceGreetingTypes.GT_NONE)))
                        {
                            this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.UPDATE_GREETING, item);
                        }
                    }
                    else
                    {
                        // Unknown contacts are added as the caller's instance without cloning, and
                        // only an ADD_CONTACT notice with the ID is sent.
                        this._presenceContacts.Add(item.UniqueID, item);
                        this.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.ADD_CONTACT, item.UniqueID);
                    }
                    // Both branches reach here, so every update that does not throw marks the
                    // table dirty and requests a save.
                    this._dirty = true;
                    mDirty = true;
                    this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.SAVE_DATABASE);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.UpdateContact: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                result = mDirty;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(corTemp);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Forwards the connection notice to the server and always returns false.
        /// </summary>
        public bool VmConnected(string ID)
        {
            bool result = false;
            try
            {
                this.Log("PresenceGlue.VmConnected " + ID);
                this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.VM_CONNECTED, ID);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.VmConnected: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return result;
        }
        
        /// <summary>
        /// Forwards the end-of-connection notice to the server and always returns false.
        /// </summary>
        public bool VmConnectionEnded(string ID)
        {
            bool result = false;
            try
            {
                this.Log("PresenceGlue.VmConnectionEnded " + ID);
                this.SendPresenceServerEvent(PRESENCE_SERVER_EVENTS.VM_CONNECTION_ENDED, ID);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.VmConnectionEnded: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return result;
        }
        
        /// <summary>
        /// Called from the TaskProcessor thread for each dequeued task; any failure in fanning the
        /// event out is logged here, so the processing loop keeps running.
        /// </summary>
        internal void InvokePresenceClientEvent(PRESENCE_CLIENT_EVENTS evt, object arg)
        {
            try
            {
                this.raise_PresenceClient_Event(evt, RuntimeHelpers.GetObjectValue(arg));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.InvokePresenceClientEvent: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Shorthand for a client event with a null argument.
        /// </summary>
        public void SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS evt)
        {
            try
            {
                this.SendPresenceClientEvent(evt, null);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.SendPresenceClientEvent: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Only enqueues; delivery happens later on the TaskProcessor thread, in submission order,
        /// with up to a second of delay when the queue was idle.
        /// </summary>
        public void SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS evt, object arg)
        {
            try
            {
                this.eventProcessor.SubmitTask(new PresenceGlue.Task(evt, RuntimeHelpers.GetObjectValue(arg)));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.SendPresenceClientEvent: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Shorthand for a server event with a null argument.
        /// </summary>
        public void SendPresenceServerEvent(PRESENCE_SERVER_EVENTS evt)
        {
            try
            {
                this.SendPresenceServerEvent(evt, null);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.SendPresenceServerEvent: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Runs InvokePresenceServerEvent on a thread-pool thread through delegate BeginInvoke, so
        /// the caller never waits for the server handler and its outcome is not collected here.
        /// </summary>
        public void SendPresenceServerEvent(PRESENCE_SERVER_EVENTS evt, object arg)
        {
            try
            {
                PresenceCommon.PresenceSrvrGlu.PresenceServerEventDelegate asyncCall = new PresenceCommon.PresenceSrvrGlu.PresenceServerEventDelegate(this.InvokePresenceServerEvent);
                System.IAsyncResult result = asyncCall.BeginInvoke(evt, RuntimeHelpers.GetObjectValue(arg), null, null);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.Log("PresenceGlue.SendPresenceServerEvent: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        private partial class ThreadedClientEvent
        {
            /// <summary>
            /// Fields for one delivery: a single client handler plus the event, argument and owner
            /// it was created with in raise_PresenceClient_Event.
            /// </summary>
            private object _arg;
            private PRESENCE_CLIENT_EVENTS _evt;
            private PresenceGlue _owner;
            private PresenceCommon.PresenceSrvrGlu.PresenceClientEventDelegate _PresenceClientEventHandler;
            
            /// <summary>
            /// The argument goes through GetObjectValue again, so a boxed value type is held as its
            /// own copy.
            /// </summary>
            public ThreadedClientEvent(PresenceCommon.PresenceSrvrGlu.PresenceClientEventDelegate PresenceClientEventHandler, PRESENCE_CLIENT_EVENTS evt, object arg, PresenceGlue owner)
            {
                this._arg = RuntimeHelpers.GetObjectValue(arg);
                this._evt = evt;
                this._owner = owner;
                this._PresenceClientEventHandler = PresenceClientEventHandler;
            }

            /// <summary>
            /// Logs through the owner when there is one and swallows any failure, so logging from a
            /// handler thread cannot throw.
            /// </summary>
            private void Log(string s)
            {
                try
                {
                    if ((this._owner != null))
                    {
                        this._owner.Log(s);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
        }
        
        /// <summary>
        /// Single background thread that drains a FIFO of client notices, one task at a time, and
        /// hands each to the owner.
        /// </summary>
        private class TaskProcessor : PresenceGlue.ThreadWrapperBase
        {
            
            private PresenceGlue _owner;
            
            /// <summary>
            /// Checked once per loop pass; setting it lets DoTask leave its loop on its own before
            /// Stop falls back to aborting.
            /// </summary>
            private bool _StopRequested;
            
            /// <summary>
            /// FIFO of pending Task objects; enqueue and dequeue both lock on the queue itself.
            /// </summary>
            private Queue _Tasks;
            
            /// <summary>
            /// The queue is created before the thread can run, because the base constructor only
            /// creates the thread and Start is called later.
            /// </summary>
            public TaskProcessor(PresenceGlue owner)
            {
                this._StopRequested = false;
                this._Tasks = new Queue();
                try
                {
                    this._owner = owner;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.TaskProcessor.New: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
            }
            
            /// <summary>
            /// Cycle forever waiting for tasks
            /// </summary>
            protected override void DoTask()
            {
                try
                {
                    do
                    {
                        PresenceGlue.Task t = null;
                        // The count is checked before locking, and only this thread dequeues, so a
                        // positive count still holds when Dequeue runs.
                        if ((this._Tasks.Count > 0))
                        {
                            System.Threading.Monitor.Enter(this._Tasks);
                            try
                            {
                                t = ((PresenceGlue.Task)(this._Tasks.Dequeue()));
                            }
                            finally
                            {
                                System.Threading.Monitor.Exit(this._Tasks);
                            }
                            if ((t != null))
                            {
                                // A task is delivered before the stop flag is checked again, so at
                                // most one further task goes out after a stop request.
                                this._owner.InvokePresenceClientEvent(t.evt, RuntimeHelpers.GetObjectValue(t.arg));
                            }
                        }
                        else
                        {
                            // An empty queue is polled once a second, which bounds how late a
                            // newly queued notice can start.
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    while ((!this._StopRequested));
                    // Tasks still queued when the loop ends are discarded, not delivered.
                    this._Tasks.Clear();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log(("PresenceGlue.TaskProcessor.DoTask: " + ex.Message));
                    ProjectData.ClearProjectError();
                }
            }
            
            /// <summary>
            /// Returns the number of queued tasks not yet dequeued; one being delivered is no
            /// longer counted, and Shutdown uses this to decide how long to wait.
            /// </summary>
            public int GetIncompleteTaskCount()
            {
                int result = default(int);
                try
                {
                    result = this._Tasks.Count;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.TaskProcessor.GetIncompleteTaskCount: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                return result;
            }
            
            /// <summary>
            /// Same owner-forwarding log as in ThreadedClientEvent; it does nothing when there is
            /// no owner.
            /// </summary>
            private void Log(string s)
            {
                try
                {
                    if ((this._owner != null))
                    {
                        this._owner.Log(s);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            
            /// <summary>
            /// Add a task to the queue to be processed
            /// </summary>
            public void SubmitTask(PresenceGlue.Task task)
            {
                // The lock matches the one DoTask takes around Dequeue, so producers on many
                // threads and the single consumer do not corrupt the queue.
                try
                {
                    System.Threading.Monitor.Enter(this._Tasks);
                    try
                    {
                        this._Tasks.Enqueue(task);
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(this._Tasks);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.TaskProcessor.SubmitTask: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
            }
            
            /// <summary>
            /// Asks the loop to end and waits for it, then calls the base Stop, which aborts the
            /// thread if it is still alive.
            /// </summary>
            public override void Stop()
            {
                try
                {
                    this._StopRequested = true;
                    // Waits at most 10 seconds; since the idle sleep is one second, an idle loop
                    // normally exits well within this.
                    Thread.Join(TimeSpan.FromSeconds(10));
                    base.Stop();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.Log("PresenceGlue.TaskProcessor.Stop: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
            }
        }
        
        /// <summary>
        /// Immutable pair of a client event and its argument, built by SendPresenceClientEvent and
        /// read back by DoTask.
        /// </summary>
        private class Task
        {
            private object _arg;
            private PRESENCE_CLIENT_EVENTS _evt;

            public Task(PRESENCE_CLIENT_EVENTS evt, object arg)
            {
                try
                {
                    // A value-type argument is boxed again as a private copy, so the queued task
                    // does not share a box with the caller.
                    this._arg = RuntimeHelpers.GetObjectValue(arg);
                    this._evt = evt;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }

            public object arg
            {
                get
                {
                    return this._arg;
                }
            }

            public PRESENCE_CLIENT_EVENTS evt
            {
                get
                {
                    return this._evt;
                }
            }
        }
        
        /// <summary>
        /// Wraps a Thread to allow run status to be checked
        /// </summary>
        private abstract class ThreadWrapperBase
        {
            /// <summary>
            /// Becomes true only when DoTask returns normally; if DoTask throws, it stays false.
            /// </summary>
            private bool _IsCompleted;
            
            /// <summary>
            /// Created once in the constructor and started by Start; a thread can only be started
            /// once, so a stopped wrapper cannot be restarted.
            /// </summary>
            public readonly Thread Thread;
            
            /// <summary>
            /// Method to be overridden by thread wrappers
            /// </summary>
            protected abstract void DoTask();

            public bool IsCompleted
            {
                get
                {
                    return this._IsCompleted;
                }
            }
            
            /// <summary>
            /// Binds the thread to StartTask, which calls the subclass DoTask; subclass field
            /// initializers have run by the time Start is called.
            /// </summary>
            public ThreadWrapperBase()
            {
                try
                {
                    this.Thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.StartTask));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            
            /// <summary>
            /// A second call, or a call after the thread has finished, throws inside Thread.Start;
            /// that is swallowed, so the call has no effect.
            /// </summary>
            public virtual void Start()
            {
                try
                {
                    this.Thread.Start();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            
            /// <summary>
            /// Kick off wrapped code
            /// </summary>
            private void StartTask()
            {
                try
                {
                    // Cleared at entry, so IsCompleted reads false for the whole time DoTask is
                    // running.
                    this._IsCompleted = false;
                    this.DoTask();
                    this._IsCompleted = true;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            
            /// <summary>
            /// Aborts the thread, which ends DoTask wherever it is; TaskProcessor calls this only
            /// after its flag and join have had their chance.
            /// </summary>
            public virtual void Stop()
            {
                try
                {
                    this.Thread.Abort();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
        }
    }
}
