/*
 * Drives one voicemail mailbox on an IVoiceMail device through a timer-driven state machine,
 * caches its message counts and message list for a messages form, and raises events for callers.
 * Public setters store play, archive, delete and greeting requests as pending values and move the
 * timer up. A tick in SLEEP opens the box if needed and runs those requests; after a fresh open it
 * asks for counts, the counts event asks for message info, and the info event returns the machine
 * to SLEEP. Timer ticks, which run on thread-pool threads, share the state, counts and pending
 * fields with the device event handlers, and tickLock serializes only the ticks and
 * AddGreetingChange. In server mode a queue of greeting changes is worked one mailbox at a time,
 * alternating SERVER_SLEEP to load an entry and SLEEP to open the box and apply the greeting,
 * while Reset is the common recovery path that closes the box and drops every pending request.
 */
namespace CtiClientCommon
{
    using global::Constants;
    using TorvoTix.UdpEvent;
    using System;
    using System.Threading;
    using ElriNia;
    using System.Collections;
    using System.Windows.Forms;

    public partial class VoicemailHandler
    {

        #region Constants
        /// <summary>
        /// Used when the client is not BELNETIA and an empty password is set.
        /// </summary>
        private const string DEFAULT_PASSWORD = "0000";
        /// <summary>
        /// Timer interval in milliseconds that runs the next tick almost at once; passed to Reset
        /// it means a retry after 10 ms.
        /// </summary>
        private const int IMMEDIATE = 10;
        private const int TIME_1_SECOND = 1000;
        private const int TIME_10_SECONDS = 10000;
        #endregion
        /// <summary>
        /// Mailbox number passed to DoOpen; BelnetiaID and Mailbox both read and write this one
        /// field, and in server mode SERVER_SLEEP overwrites it from the queue head.
        /// </summary>
        private string mailbox = string.Empty;
        private string _password = DEFAULT_PASSWORD;
        /// <summary>
        /// For archive, delete and play, -1 means no request and any value of zero or more is a
        /// message number waiting for the next SLEEP tick, so message 0 is a valid request.
        /// </summary>
        private int _pendingToArchive = -1;
        private int _pendingToDelete = -1;
        private int _pendingToPlay = -1;
        /// <summary>
        /// Polling interval, and timeout for the wait states, in milliseconds; the client
        /// constructor replaces it with pollRate seconds times 1000, so 30 becomes 30000.
        /// </summary>
        private int _pollRate = 1*60*1000; // 1 minute
  
        /// <summary>
        /// Counts from the last OnVmMessageCount, kept so ShowForm can push them into a form
        /// created later; setting Enabled to false zeroes them.
        /// </summary>
        private int archiveCount = 0;
        private ICtiClient m_client = null;
        /// <summary>
        /// Messages form, or null; the Disposed and FormClosed handlers clear it so ShowForm builds
        /// a new one next time.
        /// </summary>
        private frmMessages fMsgs = null;
        /// <summary>
        /// Copy of the last message list from OnVmMessageInfo; the play branch scans it to size the
        /// playback timeout.
        /// </summary>
        private ElriNia.VmMessageInfo[] _messages;
        /// <summary>
        /// Lets only the first failed open retry after TIME_10_SECONDS; later failures wait
        /// _pollRate.
        /// </summary>
        private bool firstAttempt = true;
        /// <summary>
        /// Raised by a rejected box number or password in OnVmResult or DoOpen, and cleared by a
        /// successful open or by the matching setter; the setters read them to decide whether to
        /// reopen.
        /// </summary>
        private bool needNewBoxNumber = false;
        private bool needNewPassword = false;
        private int newCount = 0;
        private int urgentCount = 0;
        private int openCount = 0;
        /// <summary>
        /// True between a successful DoOpen and DoClose; the SLEEP branch calls DoOpen only while
        /// it is false.
        /// </summary>
        private bool opened = false;
        private bool _enabled = false;
        /// <summary>
        /// Set by a successful DoOpen so that the same SLEEP tick goes on to request message
        /// counts; Reset clears it.
        /// </summary>
        private bool justOpened = false;
        /// <summary>
        /// Greeting number to activate; zero means none, unlike the -1 sentinel of the other
        /// pending fields, so only positive numbers are acted on.
        /// </summary>
        private int _pendingGreeting = 0;
        /// <summary>
        /// Set by Startup and cleared by Shutdown; the setters call Startup while it is false and
        /// Reset while it is true.
        /// </summary>
        private bool started = false;
        /// <summary>
        /// Read on every tick to choose the branch; event handlers and setters change it without
        /// taking tickLock.
        /// </summary>
        private VmHandlerState _state = VmHandlerState.IDLE;
        /// <summary>
        /// Whether the mailbox is in use, passed to the form's Suspend; it comes from e.InUse and
        /// is forced true when the connection ends.
        /// </summary>
        private bool _suspendUI = false;
        // Voicemail device
        private System.Timers.Timer tmrState = null;
        private IVoiceMail _VMDevice = null;
        //attribute added for BELNETIAPhoneServer functionality	
        private bool ServerMode = false;
        /// <summary>
        /// Synchronized FIFO of VmArgsEx entries, created only by the server constructor;
        /// SERVER_SLEEP loads the head and the SLEEP tick removes it with RemoveAt(0) after the
        /// greeting is applied.
        /// </summary>
        private ArrayList PendingGreetingChanges = null;
        /// <summary>
        /// Set when the device reports done waiting with text other than invalid credentials; while
        /// it is true the play, archive and delete setters refuse requests, and a successful DoOpen
        /// clears it.
        /// </summary>
        private bool Recovering = false;
        /// <summary>
        /// Serializes timer ticks against each other and against AddGreetingChange; device event
        /// handlers and property setters do not take it.
        /// </summary>
        private readonly object tickLock = new object();
        /// <summary>
        /// MsgPlayed is raised when playback finishes and also by every Reset, whether or not
        /// anything was playing.
        /// </summary>
        public delegate void MsgPlayedEventHandler();
        public delegate void VmErrorEventHandler(string msg);
        public event MsgPlayedEventHandler MsgPlayed;
        public event VmErrorEventHandler VmError;
        public event ElriNia.VmVoidEvent VmConnectionEnded;
        public event ElriNia.VmStringEvent VmMessageBegin;
        public event ElriNia.VmVoidEvent VmMessageEnd;
        public event ElriNia.VmVoidEvent VmConnected;
        public event ElriNia.VmVoidEvent VmShutdown;
        public event ElriNia.VmStringEvent OnVmWaiting;
        public event ElriNia.VmStringEvent OnVmDoneWaiting;

        /// <summary>
        /// Result codes compared with VmResultArgs.Result; the name of a defined member is used as
        /// the key into Strings for the error text shown through VmError.
        /// </summary>
        private enum VmResults
        {
            S_OK = 0,
            S_FALSE = 1,
            S_UNMATCH_STATUS = 262668,
            S_CTI_OUT_OF_SERVICE = 262691,
            S_VMHDD_FULL = 262725,
            S_VMBOX_FULL = 262726,
            S_INVALID_VMBOXNUMBER = 262760,
            S_INVALID_VMPASSWORD = 262761
        }

        /// <summary>
        /// IDLE has the timer stopped, SLEEP runs pending work, each WAIT state is a timeout for an
        /// outstanding device request, and SERVER_SLEEP loads the next queued greeting change.
        /// </summary>
        private enum VmHandlerState
        {
            IDLE = 0,
            SERVER_SLEEP,
            SLEEP,
            WAIT_FOR_MSG_COUNT,
            WAIT_FOR_MSG_INFO,
            WAIT_FOR_PLAY
        }

        private delegate bool PlayDelegate(int num);

        #region Constructor
        public VoicemailHandler()
        {
        }

        /// <summary>
        /// Server mode: no ICtiClient is given, so m_client stays null and the paths that test
        /// ServerMode first avoid it; the greeting queue is created only here, and _pollRate keeps
        /// its default.
        /// </summary>
        public VoicemailHandler(ElriNia.IVoiceMail device)
        {
            this.ServerMode = true;
            this.PendingGreetingChanges = ArrayList.Synchronized(new ArrayList());
            _VMDevice = device;
            tmrState = new System.Timers.Timer();
            tmrState.Elapsed += new System.Timers.ElapsedEventHandler(tmrState_Elapsed);
        }

        /// <summary>
        /// Client mode: pollRate is taken in seconds and converted to milliseconds; the timer is
        /// created but not started until Startup or Enabled starts it.
        /// </summary>
        public VoicemailHandler(ElriNia.IVoiceMail device, int pollRate, ICtiClient client)
        {
            _VMDevice = device;
            _pollRate = pollRate * TIME_1_SECOND;
            m_client = client;
            tmrState = new System.Timers.Timer();
            tmrState.Elapsed += new System.Timers.ElapsedEventHandler(tmrState_Elapsed);
        }
        #endregion

        #region Properties
        public string BelnetiaID
        {
            get 
            { 
                return mailbox; 
            }
            set
            {
                mailbox = value;
                if (value.Length > 0)
                {
                    // Reopens only when the last box number was rejected or nothing is open: an
                    // enabled, started handler closes and retries after IMMEDIATE through Reset,
                    // an unstarted one tries Startup. When a box is already open and accepted, the
                    // new number is stored but is used only at the next open after a Reset.
                    if (needNewBoxNumber || !
                        opened )
                    {
                        if (_enabled)
                        {
                            if (started)
                            {
                                Log("VoicemailHandler.Reset: needNewBoxNumber || !opened");
                                Reset(IMMEDIATE);
                            }
                            else
                            {
                                // try to open mailbox
                                Startup(mailbox, _password);
                            }
                        }
                    }
                    // Cleared for any non-empty value, even when nothing was reopened, so
                    // InvalidBoxID reads false until the device rejects the number again.
                    needNewBoxNumber = false;
                }                
            }
        }

        public bool Enabled 
        {
            get 
            { 
                return _enabled; 
            }
            set
            {
                // Acts only on a change, so setting the same value again does not restart the
                // timer or reset counts.
                if (_enabled != value)
                {
                    _enabled = value;
                    // Disabling stops the timer and zeroes the counts here and in the form, but
                    // leaves the mailbox open and any pending requests in place.
                    if (!_enabled)
                    {
                        Log("VoicemailHandler.Enabled = false:  Stop timer and reset counts");
                        tmrState.Stop();
                        newCount = 0;
                        archiveCount = 0;
                        urgentCount = 0;
                        openCount = 0;
                        if (fMsgs != null)
                        {
                            fMsgs.NewCount = 0;
                            fMsgs.ArchiveCount = 0;
                            fMsgs.UrgentCount = 0;
                            fMsgs.OpenCount = 0;
                        }
                    }
                    else
                    {
                        if ((mailbox != null)&&(mailbox.Length > 0))
                        {   
                            // Once started, it resumes in SLEEP with a first tick after one
                            // second; before that, Startup subscribes to the device and arms the
                            // timer.
                            if (started)
                            {
                                Log("VoicemailHandler.Enabled:  Start timer, state = SLEEP");
                                _state = VmHandlerState.SLEEP;
                                tmrState.Interval = TIME_1_SECOND;
                                tmrState.Start();
                            }
                            else
                            {
                                Startup(mailbox, _password);
                            }
                        }
                        else
                        {
                            Log("VoicemailHandler.Enabled:  Don't start timer without a mailbox");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors needNewBoxNumber, so it turns true only after a rejection and false again after
        /// a successful open or a new non-empty mailbox.
        /// </summary>
        public bool InvalidBoxID 
        {
            get 
            { 
                return needNewBoxNumber; 
            }
        }

        public bool InvalidPassword 
        {
            get 
            { 
                return needNewPassword; 
            }
        }

        public string Mailbox 
        {
            get 
            {
                return mailbox; 
            }
            set
            {
                // Writes the same field as BelnetiaID, so either property reads what the other
                // set.
                mailbox = value;
                if (value.Length > 0)
                {
                    // Same rules as BelnetiaID: reopens only after a rejected box number or when
                    // nothing is open. value must not be null.
                    if (needNewBoxNumber || 
                        !opened )
                    {
                        if (_enabled)
                        {
                            if (started)
                            {
                                Log("VoicemailHandler.Reset: needNewBoxNumber || !opened");
                                Reset(IMMEDIATE);
                            }
                            else
                            {
                                // try to open mailbox
                                Startup(mailbox, _password);
                            }
                        }
                    }
                    needNewBoxNumber = false;
                }
            }
        }

        /// <summary>
        /// Last count reported by the device; it is zero until the first counts event and after
        /// Enabled is set to false.
        /// </summary>
        public int NewMessagesCount 
        {
            get 
            { 
                return newCount; 
            }
        }

        public string Password 
        {
            get 
            {
                return _password; 
            }
            set
            {
                // m_client is read here, so this setter needs a handler built with a client; for a
                // non-BELNETIA client an empty value is replaced by DEFAULT_PASSWORD.
                if (!m_client.BelnetiaVM && (value.Length == 0))
                {
                    // Use Default password if the user UI doesn't allow the user to enter one
                    _password = DEFAULT_PASSWORD;
                }
                else
                {
                    _password = value;
                }
                // Reopen rules follow the mailbox setters, except that an enabled, unstarted
                // handler with no mailbox yet flags needNewBoxNumber instead of opening.
                if (needNewPassword || !
                    opened )
                {
                    if (_enabled)
                    {
                        if (started)
                        {
                            Log("VoiceMailHandler.Reset: needNewPassword || !opened");
                            Reset(IMMEDIATE);
                        }
                        else if ((mailbox != null)&&(mailbox.Length > 0))
                        {
                            // try to open mailbox
                            Startup(mailbox, _password);
                        }
                        else
                        {
                            needNewBoxNumber = true;
                        }
                    }
                }
                // Cleared on every set, so InvalidPassword reads false until the device rejects
                // the new value.
                needNewPassword = false;
            }
        }

        public int PendingGreeting 
        {
            get 
            { 
                return _pendingGreeting; 
            }
            set
            {
                _pendingGreeting = value;
                // Only a positive number set while in SLEEP moves the tick up; in other states it
                // waits until OnVmMessageInfo or OnVmPlayFinished returns to SLEEP and sees it
                // pending. There is no Recovering check here, unlike the other pending setters.
                if ((_pendingGreeting > 0)&&(_state == VmHandlerState.SLEEP))
                {
                    tmrState.Stop();
                    tmrState.Interval = IMMEDIATE;
                    tmrState.Start();
                }
            }
        }

        public int PendingToArchive
        {
            get 
            { 
                return _pendingToArchive; 
            }
            set
            {
                // While recovering, the request is dropped and VmError is called twice, first with
                // the localized reason and then with an empty string; with no subscriber the
                // request is dropped silently.
                if (Recovering)
                {
                    if (this.VmError != null)
                    {
                        VmError(string.Format("{0} {1}", Strings.GetString("VM_CantArchive"), Strings.GetString("VM_Unreachable")));
                        VmError(string.Empty);
                    }
                    return;
                }
                _pendingToArchive = value;
                // Only in SLEEP is the tick moved up; Stop then Start with IMMEDIATE restarts the
                // countdown, so the request runs in about 10 ms instead of after the rest of the
                // current interval.
                if (_state == VmHandlerState.SLEEP)
                {
                    tmrState.Stop();
                    tmrState.Interval = IMMEDIATE;
                    tmrState.Start();
                }
            }
        }

        public int PendingToDelete
        {
            get
            {
                return _pendingToDelete;
            }
            set
            {
                // Same refusal while recovering as PendingToArchive, with the delete text.
                if (Recovering)
                {
                    if (this.VmError != null)
                    {
                        VmError(string.Format("{0} {1}", Strings.GetString("VM_CantDelete"), Strings.GetString("VM_Unreachable")));
                        VmError(string.Empty);
                    }
                    return;
                }
                _pendingToDelete = value;
                if (_state == VmHandlerState.SLEEP)
                {
                    tmrState.Stop();
                    tmrState.Interval = IMMEDIATE;
                    tmrState.Start();
                }
            }
        }

        public int PendingToPlay 
        {
            get 
            { 
                return _pendingToPlay; 
            }
            set
            {
                // Same refusal while recovering as PendingToArchive, with the play text.
                if (Recovering)
                {
                    if (this.VmError != null)
                    {
                        VmError(string.Format("{0} {1}", Strings.GetString("VM_CantPlay"), Strings.GetString("VM_Unreachable")));
                        VmError(string.Empty);
                    }
                    return;
                }
                _pendingToPlay = value;
                if (_state == VmHandlerState.SLEEP)
                {
                    tmrState.Stop();
                    tmrState.Interval = IMMEDIATE;
                    tmrState.Start();
                }
            }
        }

        public IVoiceMail VMDevice
        {
            get
            {
                return _VMDevice;
            }
            set
            {
                // Swapping the device does not move the event handlers that Startup attached to
                // the previous one.
                _VMDevice = value;
            }
        }

        /// <summary>
        /// Returns null when no form exists, since the as cast yields null for a null reference.
        /// </summary>
        public Form MsgForm
        {
            get
            {
                return this.fMsgs as Form;
            }
        }
        #endregion


        /// <summary>
        /// Clearing the reference makes ShowForm create a fresh form and makes the count updates
        /// skip a form that is gone.
        /// </summary>
        private void fMsgs_Disposed(object sender, System.EventArgs e)
        {
            try
            {
                fMsgs = null;
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.fMsgs_Disposed: " + exc.Message);
            }
        }

        /// <summary>
        /// Same clearing as the Disposed handler, done as soon as the user or CloseForm closes the
        /// window.
        /// </summary>
        private void fMsgs_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                fMsgs = null;
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.fMsgs_FormClosed: " + exc.Message);
            }
        }

        /// <summary>
        /// Runs one step of the state machine per tick under tickLock; it stops the timer first and
        /// each branch decides whether and when to restart it. An early return, a break without a
        /// Start, or a caught exception leaves the timer stopped until a setter, Reset or a device
        /// event starts it again.
        /// </summary>
        private void tmrState_Elapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            int Num = 0;
            try
            {
                lock (tickLock)
                {
                // A tick that fires after another thread stopped the timer finds Enabled false and
                // does nothing.
                if (tmrState.Enabled)
                {
                    tmrState.Stop();
                    switch (_state)
                    {
                        case VmHandlerState.SLEEP:
                            // With no mailbox the timer stays stopped; setting a mailbox later
                            // calls Reset or Startup, which restart it.
                            if (string.IsNullOrEmpty(mailbox))
                            {
                                return;
                            }

                            // Opens only when nothing is open; a failed open goes to the retry
                            // branch below.
                            if (opened || DoOpen())
                            {
                                // Play comes first and ends the tick, so archive, delete and
                                // greeting requests wait until the play finishes; OnVmPlayFinished
                                // reruns the tick at once when anything is pending.
                                if (_pendingToPlay >= 0)
                                {
                                    Num = _pendingToPlay;     // Save attemptid
                                    _pendingToPlay = -1;    // Clear attemptid
                                    if (DoPlay(Num))
                                    {
                                        _state = VmHandlerState.WAIT_FOR_PLAY;
                                        foreach (VmMessageInfo m in _messages)
                                        {
                                            if (m.MessageNo == Num)
                                            {
                                                LogUtil.Log("VoicemailHandler.BeginPlayback: m.Length={0} m.OriginLength={1}", m.Length, m.OriginLength);
                                                // Timeout is the message length plus its origin
                                                // length plus 7, in seconds: for Length 20 and
                                                // OriginLength 3 it is (20 + 3 + 7) * 1000 = 30000
                                                // ms. If no entry in _messages matches Num, the
                                                // interval stays as it was.
                                                tmrState.Interval = (m.Length + m.OriginLength + 7) * TIME_1_SECOND;   //BELNETIA plays ~2 seconds of last message

                                                break;
                                            }
                                        }
                                        tmrState.Start();
                                        return;
                                    }
                                    // attempt to play message failed
                                    Log("VoiceMailHandler.Reset: DoPlay failed for " + Num.ToString() );
                                    // A refused play closes the box, clears every pending request
                                    // and tries again after one poll interval.
                                    Reset( _pollRate );
                                    return;
                                }
                                // Archive and delete can both run in the same tick, archive first.
                                if (_pendingToArchive >= 0)
                                {
                                    Num = _pendingToArchive;     // Save attemptid
                                    _pendingToArchive = -1;    // Clear attemptid
                                    // A BELNETIA client marks the message read synchronously, and
                                    // a refusal closes the box and resets.
                                    if (m_client.BelnetiaVM)
                                    {
                                        if (!_VMDevice.VmSetMessageRead(Num))
                                        {
                                            Log("VoiceMailHandler.Reset: VmSetMessageRead failed for " + Num.ToString() );
                                            Reset( _pollRate );
                                            return;
                                        }
                                        Log("VoiceMailHandler.VmSetMessageRead for " + Num.ToString());
                                    }
                                    else
                                    { 
                                        // Off BELNETIA the call runs on its own thread. A failure
                                        // there is only logged, and the state machine carries on.
                                        Thread tt = new Thread(new ParameterizedThreadStart(DoSetMessageRead));
                                        tt.Start(Num);
                                    }
                                }
                                if (_pendingToDelete >= 0)
                                {
                                    Num = _pendingToDelete;     // Save attemptid
                                    _pendingToDelete = -1;    // Clear attemptid
                                    // Same split as archive: synchronous with a reset on failure
                                    // for a BELNETIA client, a separate thread otherwise.
                                    if (m_client.BelnetiaVM)
                                    {
                                        if (!_VMDevice.VmDeleteMessage(Num))
                                        {
                                            Log("VoiceMailHandler.Reset: VmDeleteMessage failed for " + Num.ToString() );
                                            Reset( _pollRate );
                                            return;
                                        }
                                        Log("VoiceMailHandler.VmDeleteMessage for " + Num.ToString());
                                    }
                                    else
                                    {
                                        Thread tt = new Thread(new ParameterizedThreadStart(DoDeleteMessage));
                                        tt.Start(Num);
                                    }
                                }
                                // Greetings are set synchronously in server mode and for a
                                // BELNETIA client; a failure resets without restarting the timer,
                                // leaving the state IDLE, and in server mode that Reset also
                                // empties the greeting queue.
                                if (_pendingGreeting > 0)
                                {
                                    Num = _pendingGreeting;     // Save attemptid
                                    _pendingGreeting = 0;    // Clear attemptid
                                    if (this.ServerMode)
                                    {
                                        if (!_VMDevice.VmSetActiveGreeting(Num))
                                        { 
                                            Log("VoiceMailHandler.Reset: VmSetActiveGreeting failed");
                                            Reset( _pollRate, false );
                                            return;
                                        }
                                        Log("Set greeting for " + mailbox + " to " + Num.ToString() );
                                    }
                                    else
                                    {
                                        if ((m_client != null)&&
                                            m_client.BelnetiaVM)
                                        {
                                            if (!_VMDevice.VmSetActiveGreeting(Num))
                                            { 
                                                Log("VoiceMailHandler.Reset: VmSetActiveGreeting failed");
                                                Reset( _pollRate, false );
                                                return;
                                            }
                                            Log("Set greeting for " + mailbox + " to " + Num.ToString() );
                                        }
                                        else
                                        { 
                                            // Other clients set the greeting on a worker thread,
                                            // where a failure calls Reset(_pollRate) from that
                                            // thread.
                                            Thread tt = new Thread(new ParameterizedThreadStart(DoSetActiveGreeting));
                                            tt.Start(Num);
                                        }
                                    }
                                    // in server mode the pending greeting change is cleaned up here
                                    if ((this.ServerMode)&&
                                        (this.PendingGreetingChanges.Count > 0))
	                                {
                                        // The head entry is removed only now, after its greeting
                                        // was applied. With more entries the next tick runs
                                        // SERVER_SLEEP at once; with none the box is closed and
                                        // the timer stays stopped.
                                        this.PendingGreetingChanges.RemoveAt(0);
                                        Log("tmrState_Elapsed: PendingGreetingChanges.Count = " + PendingGreetingChanges.Count.ToString());
                                        if (PendingGreetingChanges.Count > 0)
                                        {
                                            _state = VmHandlerState.SERVER_SLEEP;
                                            tmrState.Interval = IMMEDIATE;
                                            tmrState.Start();
                                        }
                                        else
                                        {
                                            DoClose();
                                        }
                                    }
                                }

                                // An already open box with no fresh open ends the tick here with
                                // the timer stopped, so further ticks come from setters or device
                                // events.
                                if (! justOpened)
                                    break;
                                
                                justOpened = false;
                                // Server mode never requests counts; after a greeting change it
                                // only moves on to the next queue entry.
                                if (this.ServerMode) 
                                    break;

                                // After a fresh client open the machine waits for the counts
                                // event, with _pollRate as the timeout. The one-second sleep holds
                                // tickLock and delays the request, and the timer is started before
                                // the request so a missing reply still times out.
                                _state = VmHandlerState.WAIT_FOR_MSG_COUNT;
                                tmrState.Interval = _pollRate;
                                Thread.Sleep(TIME_1_SECOND);
                                tmrState.Start();
                                // DoGetMessageCounts returns false for a refusal in
                                // WAIT_FOR_MSG_COUNT, which is always the state at this point, so
                                // a refused request resets the box.
                                if (DoGetMessageCounts())
                                {
                                    // BELNETIA doesn't indicate if attemptid is invalid
                                    break;
                                }
                                Log("VoiceMailHandler.Reset: DoGetMessageCounts failed");
                                Reset( _pollRate );
                                return;
                            }
                            else
                            {
                                Log("VoiceMailHandler.Reset: opened || DoOpen() failed");
                                // A failed open while a greeting change is pending in server mode,
                                // or for an BELNETIA client, stops here. The timer is not restarted,
                                // and in server mode the whole queue is dropped.
                                if ((this.ServerMode)||((m_client != null) && m_client.BelnetiaVM))
                                {
                                    if (_pendingGreeting > 0)
                                    {
                                        Log("failed to change greeting");
                                        Reset( _pollRate, false );
                                        return;
                                    }
                                }

                                // The first failure retries after 10 s, later ones after
                                // _pollRate. A rejected password restarts nothing and leaves the
                                // state IDLE until the Password setter resets; a first failure
                                // with needNewPassword false calls Reset(10000, true).
                                if (firstAttempt)
                                {
                                    firstAttempt = false;
                                    opened = ! needNewPassword;    // DoOpen doesn't set _opened properly,  so fake it here!
                                    Reset( TIME_10_SECONDS , ! needNewPassword ); // wait 10 seconds one time
                                    break;
                                }
                                Reset( _pollRate , ! needNewPassword );
                                break;
                            }
                        case VmHandlerState.SERVER_SLEEP:
                            // Closes the box the previous entry opened before the mailbox,
                            // password and possibly the device are switched to the queue head; an
                            // empty queue leaves the timer stopped.
                            DoClose();
                            if (PendingGreetingChanges.Count > 0)
                            {
                                mailbox = ((VmArgsEx)PendingGreetingChanges[0]).GreetingArgs.Mailbox;
                                _password = ((VmArgsEx)PendingGreetingChanges[0]).GreetingArgs.Password;
                                _pendingGreeting = ((VmArgsEx)PendingGreetingChanges[0]).GreetingArgs.GreetingNumber;
                                // A null device in the entry keeps the current _VMDevice, which is
                                // what AddGreetingChange without a device produces.
                                if( ((VmArgsEx)PendingGreetingChanges[0]).Ivm != null )
                                    _VMDevice = ((VmArgsEx)PendingGreetingChanges[0]).Ivm;
                                _state = VmHandlerState.SLEEP;
                                tmrState.Interval = IMMEDIATE;
                                tmrState.Start();
                            }
                            break;
                        case VmHandlerState.WAIT_FOR_MSG_COUNT:
                            // No counts event arrived within _pollRate, so the box is closed and
                            // polled again after another interval.
                            Log("VoiceMailHandler.Reset: WAIT_FOR_MSG_COUNT timeout");
                            Reset( _pollRate );
                            break;
                        case VmHandlerState.WAIT_FOR_MSG_INFO:
                            Log("VoiceMailHandler.Reset: WAIT_FOR_MSG_INFO timeout");
                            Reset( _pollRate );
                            break;
                        case VmHandlerState.WAIT_FOR_PLAY:
                            Log("VoiceMailHandler.Reset: WAIT_FOR_PLAY timeout");
                            // No play-finished event arrived within the computed timeout; the fake
                            // event returns the machine to SLEEP and raises MsgPlayed, and a real
                            // event arriving later is logged as unexpected.
                            VMDevice_OnVmPlayFinished(); // fake play complete
                            break;
                        default:
                            // IDLE, or any other state that still gets a tick, is reset and
                            // resumes polling after _pollRate.
                            Log("VoiceMailHandler.Reset: IDLE timeout");
                            Reset( _pollRate );
                            break;
                    }
                }
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.tmrState_Elapsed: " + exc.Message);
            }
        }

        /// <summary>
        /// Only logged; box counts do not change the state machine.
        /// </summary>
        private void VMDevice_OnVmBoxCount(int count)
        {
            try
            {
                Log(string.Format("OnVmBoxCount: {0}", count));
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.VMDevice_OnVmBoxCount: " + exc.Message);
            }
        }

        /// <summary>
        /// Logs each entry, with e.Count bounding the index into e.BoxInfo.
        /// </summary>
        private void VMDevice_OnVmBoxInfo(ElriNia.VmBoxArgs e)
        {
            try
            {
                Log(string.Format("OnVmBoxInfo: {0}", e.Count));
                for (int ix = 0; ix < e.Count; ix++)
                {
                    Log(string.Format("    {0}={1}", e.BoxInfo[ix].MailBox, e.BoxInfo[ix].Information));
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.VMDevice_OnVmBoxInfo: " + exc.Message);
            }
        }

        /// <summary>
        /// Marks the UI as suspended and forwards the event; the flag reaches the form only at the
        /// next counts event or ShowForm.
        /// </summary>
        private void VMDevice_OnVmConnectionEnded()
        {
            try 
            {
                _suspendUI = true;
                if (VmConnectionEnded != null)
                {
                    VmConnectionEnded();
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.VMDevice_OnVmConnectionEnded: " + exc.Message);
            }
        }

        private void VMDevice_OnVmMessageBegin(string callerInfo)
        {
            try
            {
                if (VmMessageBegin != null)
                {
                    VmMessageBegin(callerInfo);
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.VMDevice_OnVmMessageBegin: " + exc.Message);
            }
        }

        /// <summary>
        /// Handles the counts reply: it cancels the WAIT_FOR_MSG_COUNT timeout, caches the counts
        /// and pushes them to the form, then asks for message info when the box is not in use, and
        /// finally updates the client's voicemail alert.
        /// </summary>
        private void VMDevice_OnVmMessageCount(ElriNia.VmMessageCountArgs e)
        {
            try
            {
                tmrState.Stop();
                _suspendUI = e.InUse;
                // oldCountNotZero is true when the count rose and oldCountWasZero when it fell to
                // zero from a positive value: 2 then 3 shows the alert, 2 then 0 removes it, and 3
                // then 2 does neither.
                bool oldCountNotZero = e.Count > newCount;
                bool oldCountWasZero = e.Count == 0 && newCount > 0;

                archiveCount = e.ArchiveCount;  // save for open forms also!
                newCount = e.Count;             // save for open forms also!
                urgentCount = e.UrgentCount;    // save for open forms also!
                openCount = e.OpenCount;        // save for open forms also!
                if (fMsgs != null)
                {
                    fMsgs.ArchiveCount = archiveCount;
                    fMsgs.NewCount = newCount;
                    fMsgs.UrgentCount = urgentCount;
                    fMsgs.OpenCount = openCount;
                    fMsgs.Suspend = _suspendUI;
                }
                // When the box is in use no info is requested and the timer stays stopped, with
                // the state left unchanged.
                if (! e.InUse)
                {
                    // State and timer are set before the request, so an info reply handled during
                    // the call does not get its SLEEP state and stopped timer overwritten
                    // afterwards.
                    _state = VmHandlerState.WAIT_FOR_MSG_INFO;
                    tmrState.Interval = _pollRate;
                    tmrState.Start();
                    if (!DoGetAllMessageInfo())
                    {
                        Log("VoiceMailHandler.Reset: DoGetAllMessageInfo failed");
                        Reset( _pollRate );
                    }
                }
                if (oldCountNotZero)
                {
                    m_client.ShowAlert(NotifyType.VOICEMAIL);
                }
                else if (oldCountWasZero)
                {
                    m_client.RemoveAlert(NotifyType.VOICEMAIL);
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.VMDevice_OnVmMessageCount: " + exc.Message);
            }
        }

        private void VMDevice_OnVmMessageEnd()
        {
            try
            {
                if (VmMessageEnd != null)
                {
                    VmMessageEnd();
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.VMDevice_OnVmMessageEnd: " + exc.Message);
            }
        }

        private void VMDevice_OnVmMessageInfo(ElriNia.VmMessageArgs e)
        {
            try
            {
                if (e.Messages == null)
                {
                    Log("VoicemailHandler.VMDevice_OnVmMessageInfo: e.Messages == null");
                }
                // Array.Clone gives _messages its own array, a shallow copy, so later changes to
                // the event's array leave it alone; with a null list the call throws and the catch
                // only logs, leaving state and timer unchanged.
                _messages = (ElriNia.VmMessageInfo[])e.Messages.Clone();

                if (fMsgs != null)
                {
                    fMsgs.Messages = _messages;
                }

                // Info completes the poll cycle: back to SLEEP, with an immediate tick only when a
                // request is pending; otherwise the timer stays stopped.
                tmrState.Stop();
                _state = VmHandlerState.SLEEP;
                if (_pendingToArchive >= 0 || _pendingToDelete >= 0 || _pendingToPlay >= 0 || _pendingGreeting > 0)
                {
                    tmrState.Interval = IMMEDIATE;
                    tmrState.Start();
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.VMDevice_OnVmMessageInfo: " + exc.Message);
            }
        }

        private void VMDevice_OnVmPlayFinished()
        {
            try
            {
                // Acts only in WAIT_FOR_PLAY, so a second completion, real or faked by the
                // timeout, is logged and ignored.
                if (_state == VmHandlerState.WAIT_FOR_PLAY)
                {
                    tmrState.Stop();
                    _state = VmHandlerState.SLEEP;
                    if (_pendingToArchive >= 0 || _pendingToDelete >= 0 || _pendingToPlay >= 0 || _pendingGreeting > 0)
                    {
                        tmrState.Interval = IMMEDIATE;
                        tmrState.Start();
                    }
                    Log("VoicemailHandler.VmPlayFinished");
                    // Listeners are told only after the state is back in SLEEP and any pending
                    // work has been scheduled.
                    if (MsgPlayed != null)
                    {
                        MsgPlayed();
                    }
                }
                else
                {
                    Log("VoicemailHandler: unexpected VMDevice_OnVmPlayFinished");
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.VMDevice_OnVmPlayFinished: " + exc.Message);
            }
        }

        private void VMDevice_OnVmRecordingFinished(ElriNia.VmRecordingArgs e) 
        {
            try
            {
                Log(string.Format("OnVmRecordingFinished: {0}", e));
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.VMDevice_OnVmRecordingFinished: " + exc.Message);
            }
        }

        private void VMDevice_OnVmResult(ElriNia.VmResultArgs e)
        {
            try
            {
                // Zero is success and is ignored; any other result is logged in hexadecimal with
                // its request id.
                if (e.Result != 0)
                {
                    Log(string.Format("OnVmResult for {0} = {1}", e.RequestId, Convert.ToString(e.Result, 16)));

                    // Both the error text and the needNewBoxNumber and needNewPassword flags
                    // depend on a VmError subscriber; with none, only the log line remains.
                    if (VmError != null)
                    {
                        Boolean fDuplicateError = false;
                        // Suppresses repeats: a box-number or password rejection is reported once
                        // until its flag is cleared by a successful open or by the setter, and
                        // S_FALSE is not reported at all.
                        switch ((VmResults)e.Result)
                        {
                            case VmResults.S_INVALID_VMBOXNUMBER:
                                if (needNewBoxNumber)
                                {
                                    fDuplicateError = true;
                                }
                                break;
                            case VmResults.S_INVALID_VMPASSWORD:
                                if (needNewPassword)
                                {
                                    fDuplicateError = true;
                                }
                                break;
                            case VmResults.S_FALSE:
                                fDuplicateError = true;
                                break;
                            default:
                                break;
                        }
                        if (!fDuplicateError)
                        {
                            string s = string.Empty;
                            // Enum.IsDefined guards the name lookup, since ToString on an
                            // undefined value yields the number itself; such codes use the
                            // S_UNKNOWN text.
                            if (Enum.IsDefined(typeof(VmResults), e.Result))
                            {
                                s = Strings.GetString(((VmResults)e.Result).ToString());
                            }
                            else
                            {
                                s = Strings.GetString("S_UNKNOWN");
                            }
                            VmError(s);                    
                        }

                        // Flags are raised after reporting, so the first rejection is shown and
                        // the check above catches later ones.
                        switch ((VmResults)e.Result)
                        {
                            case VmResults.S_INVALID_VMBOXNUMBER:
                                needNewBoxNumber = true;
                                break;
                            case VmResults.S_INVALID_VMPASSWORD:
                                needNewPassword = true;
                                break;
                            default:
                                break;
                        }
                    }                
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.VMDevice_OnVmResult: " + exc.Message);
            }
        }
        #region Waiting Events
        // propagate VM Waiting events
        private void _VMDevice_OnVmWaiting(string s)
        {
            // Forwards the device's waiting notice unchanged to OnVmWaiting subscribers.
            if(OnVmWaiting != null)
                OnVmWaiting(s);
        }
 
        private void _VMDevice_OnVmDoneWaiting(string s)
        {
            if (OnVmDoneWaiting != null)
                OnVmDoneWaiting(s);
            // A non-empty string means the wait failed. Invalid credentials park the machine in
            // IDLE with no retry; any other text enters Recovering and retries the open after
            // _pollRate, with user requests refused meanwhile.
            if (!string.IsNullOrEmpty(s))
            {
                Log("VoicemailHandler._VMDevice_OnVmDoneWaiting: " + s);
                // Compared with the localized text, so it matches only when the device sends that
                // same string.
                if (s == Strings.GetString("VM_InvalidCredentials"))
                {
                    this.Reset(_pollRate, false);
                }
                else
                {
                    Recovering = true;
                    this.Reset(_pollRate);
                }
            }
        }
        #endregion

        #region Close Form
        /// <summary>
        /// Close raises FormClosed, whose handler clears fMsgs, so the next ShowForm builds a new
        /// form.
        /// </summary>
        public void CloseForm()
        {
            try
            {
                if (fMsgs != null)
                {
                    fMsgs.Close();
                    Log("VoicemailHandler.CloseForm()");
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.CloseForm: " + exc.Message);
            }
        }
        #endregion

        #region DoClose
        /// <summary>
        /// opened is cleared before VmClose, so a failed or throwing close still leaves the box
        /// treated as closed and the next SLEEP tick reopens it. A box that is not open counts as
        /// closed and returns true with no device call. The log line prints the word _password, not
        /// the value.
        /// </summary>
        private bool DoClose() 
        {
            bool ret = false;
            try
            {
                Log("DoClose()");
                if (opened)
                {
                    opened = false;
                    Log(string.Format("DoClose({0}, _password)", mailbox));
                    ret = _VMDevice.VmClose();
                    if (!ret)
                    {
                        Log("VmClose Failed");
                    }
                }
                else
                {
                    ret = true;
                    Log("VoicemailHandler.DoClose: not open");
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoClose: " + exc.Message);
            }
            return (ret);    
        }
        #endregion

        #region DoPlay
        /// <summary>
        /// Returns the device's answer, with an exception counted as false; the SLEEP branch resets
        /// when it is false.
        /// </summary>
        private bool DoPlay(int num)
        {
            bool ret = false;
            try
            {
                Log(string.Format("DoPlay({0})", num));
                ret = _VMDevice.VmPlayMessage(num);
                if (!ret)
                {
                    Log("VmPlayMessage Failed");
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoPlay: " + exc.Message);
            }
            return (ret);
        }
        #endregion

        #region DoGetMessageCounts
        /// <summary>
        /// True when the device accepts the request. A refusal counts as failure only in
        /// WAIT_FOR_MSG_COUNT; in any other state it returns true, treating the refusal as a
        /// request already outstanding.
        /// </summary>
        private bool DoGetMessageCounts()
        {
            bool ret = false;
            try
            {
                if (_VMDevice.VmGetMessageCounts(true))
                {
                    ret = true;
                }
                else if (_state == VmHandlerState.WAIT_FOR_MSG_COUNT)
                {
                    Log("VmGetMessageCounts Failed");
                }
                else
                {
                    ret = true; // we've got a pending event - don't tell mommy!
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoGetMessageCounts: " + exc.Message);
            }
            return (ret);
        }
        #endregion

        #region DoGetAllMessageInfo
        /// <summary>
        /// Same rule as DoGetMessageCounts, keyed on WAIT_FOR_MSG_INFO, which OnVmMessageCount sets
        /// just before calling it.
        /// </summary>
        private bool DoGetAllMessageInfo()
        {
            bool ret = false;
            try
            {
                if (_VMDevice.VmGetAllMessageInfo(true))
                {
                    ret = true;
                }
                else if (_state == VmHandlerState.WAIT_FOR_MSG_INFO)
                {
                    Log("VmGetAllMessageInfo Failed");
                }
                else
                {
                    ret = true; // we've got a pending event - don't tell mommy!
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoGetAllMessageInfo: " + exc.Message);
            }
            return (ret);
        }
        #endregion

        #region DoOpen
        /// <summary>
        /// On success it clears both rejection flags and sets justOpened so the calling tick goes
        /// on to request counts; outside server mode it copies the device's active greeting plus
        /// one to the presence user when the presence client is ready, then raises VmConnected.
        /// Recovering is cleared only here.
        /// </summary>
        private bool DoOpen()
        {
            bool ret= false;
            try
            {
                Log(string.Format("DoOpen({0}, _password)", mailbox));
                Log("opened = " + opened);
                if (_VMDevice.VmOpen(mailbox, _password))
                {
                    ret = true;
                    opened =  true; // In Debug Mode, we never get feedback when we open
                    needNewBoxNumber = false;
                    needNewPassword = false;
                    justOpened = true;
                    if (!ServerMode)
                    {
                        if ((m_client.PresenceClient != null) && (m_client.PresenceClient.Ready))
                        {
                            m_client.PresenceClient.CurrentUser.SetVmGreeting(m_client.PresenceClient.CurrentUser.PresenceStatus, _VMDevice.VmGetActiveGreeting() + 1);
                        }

                        if (VmConnected != null)
                        {
                            VmConnected();
                        }
                    }
                    Recovering = false;
                }
                else
                {
                    Log("Unable to open mailbox");
					
                    //You may not be able to open the mailbox because it is in the collecting
                    //state (recording). Until the caller ends the message you will get an error.
                    if (Recovering)
                    {
                        // Re-arms the retry while recovering; the calling tick then runs its own
                        // Reset on the failed open as well.
                        Reset(_pollRate);
                    }
                    else if (!this.ServerMode && m_client.BelnetiaVM)
                    {                            
                        // For an BELNETIA client a failed open is treated as a bad password. _enabled
                        // is written directly, so the Enabled setter's timer stop and count reset
                        // do not run.
                        needNewPassword = true;
                        _enabled = false;
                    }
				}
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoOpen: " + exc.Message);
            }

            return (ret);
        }
        #endregion

        #region Log
        /// <summary>
        /// Logging failures are written to the console so that a failing logger does not throw into
        /// the state machine or the handlers.
        /// </summary>
        private void Log(string s)
        {
            try
            {
                LogUtil.Log(s);
            }
            catch (Exception exc) { Console.WriteLine("Log: " + exc.Message); }
        }
        #endregion

        #region HideForm
        /// <summary>
        /// Hides without closing, so the instance and its handlers stay and ShowForm reuses it.
        /// </summary>
        public void HideForm()
        {
            try
            {
                if (fMsgs != null)
                {
                    fMsgs.Hide();
                    Log("VoicemailHandler.HideForm()");
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.HideForm: " + exc.Message);
            }
        }
        #endregion

        #region Reset
        /// <summary>
        /// Restarts in SLEEP after timeout milliseconds; the two-argument overload does the work.
        /// </summary>
        private void Reset(int timeout)
        {
            try
            {
                Reset(timeout, true);
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.Reset: " + exc.Message);
            }
        }
        #endregion

        #region ReInitialize
        /// <summary>
        /// Common recovery: stops the timer, closes the box, drops every pending request and, in
        /// server mode, the whole greeting queue, then either restarts in SLEEP after timeout or
        /// parks in IDLE with the timer stopped.
        /// </summary>
        private void Reset(int timeout, bool startTimer)
        {
            try
            {
                tmrState.Stop();
                DoClose();
                _pendingGreeting = 0;
                _pendingToArchive = -1;
                _pendingToDelete = -1;
                _pendingToPlay = -1;
                // Interval is set even when the timer stays stopped, so a later Start without a
                // new interval uses this timeout.
                tmrState.Interval = timeout;
                // MsgPlayed is raised on every reset, whether or not playback was running.
                if (MsgPlayed != null)
                {
                    MsgPlayed();
                }
                justOpened = false;
                if (this.ServerMode)
                {
                    this.PendingGreetingChanges.Clear();
                    Log("Reset: PendingGreetingChanges.Count = " + this.PendingGreetingChanges.Count.ToString());
                }
                if (startTimer)
                {
                    _state = VmHandlerState.SLEEP;
                    tmrState.Start();
                }
                else
                {
                    Log("not restarting tmrState");
                    _state = VmHandlerState.IDLE;
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.Reset: " + exc.Message);
            }
        }
        #endregion

        #region Show Form
        /// <summary>
        /// Creates the form once and hooks Disposed and FormClosed to clear the reference; the
        /// cached counts, messages and suspend flag are pushed after Show so a new or reused form
        /// starts with the current values.
        /// </summary>
        public void ShowForm()
        {
            try
            {
                if (fMsgs == null)
                {
                    fMsgs = new frmMessages(this, m_client);
                    fMsgs.Disposed += new System.EventHandler(this.fMsgs_Disposed);
                    fMsgs.FormClosed += new FormClosedEventHandler(this.fMsgs_FormClosed);
                }
                fMsgs.Show();
                Log("VoicemailHandler.ShowForm()");
                if (fMsgs.WindowState == FormWindowState.Minimized)
                {
                    fMsgs.WindowState = FormWindowState.Normal;
                }
                fMsgs.BringToFront();
                fMsgs.ArchiveCount = archiveCount;   // need to refresh values
                fMsgs.Messages = _messages;  // need to refresh values
                fMsgs.NewCount = newCount;   // need to refresh values
                fMsgs.UrgentCount = urgentCount; // need to refresh values
                fMsgs.OpenCount = openCount; // need to refresh values
                fMsgs.Suspend = _suspendUI;
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.ShowForm: " + exc.Message);
            }
        }
        #endregion

        #region Shutdown
        public void Shutdown()
        {
            try
            {
                // IDLE and a stopped timer come first, so a tick that fires afterwards finds the
                // timer disabled and does nothing.
                _state = VmHandlerState.IDLE;
                tmrState.Stop();
                tmrState.Elapsed -= new System.Timers.ElapsedEventHandler(tmrState_Elapsed);
                if (_VMDevice != null)
                {
                    // Device events are removed only when VmIsAvailable, the same condition under
                    // which Startup added them.
                    if (_VMDevice.VmIsAvailable)
                    {
                        _VMDevice.OnVmBoxCount -= new ElriNia.VmBoxCountEvent(VMDevice_OnVmBoxCount);
                        _VMDevice.OnVmBoxInfo -= new ElriNia.VmBoxInfoEvent(VMDevice_OnVmBoxInfo);
                        _VMDevice.OnVmRecordingFinished -= new ElriNia.VmRecordingEvent(VMDevice_OnVmRecordingFinished);
                        _VMDevice.OnVmPlayFinished -= new ElriNia.VmVoidEvent(VMDevice_OnVmPlayFinished);
                        _VMDevice.OnVmMessageInfo -= new ElriNia.VmMessageEvent(VMDevice_OnVmMessageInfo);
                        _VMDevice.OnVmMessageCount -= new ElriNia.VmMessageCountEvent(VMDevice_OnVmMessageCount);
                        _VMDevice.OnVmResult -= new ElriNia.VmResultEvent(VMDevice_OnVmResult);
                        _VMDevice.OnVmConnectionEnded -= new ElriNia.VmVoidEvent(VMDevice_OnVmConnectionEnded);
                        _VMDevice.OnVmMessageBegin -= new ElriNia.VmStringEvent(VMDevice_OnVmMessageBegin);
                        _VMDevice.OnVmMessageEnd -= new ElriNia.VmVoidEvent(VMDevice_OnVmMessageEnd);
                    }
                    DoClose();
                    if (fMsgs != null)
                    {
                        // FormClosed is detached before Close, so fMsgs_FormClosed does not run
                        // for this close.
                        fMsgs.FormClosed -= new FormClosedEventHandler(this.fMsgs_FormClosed);
                        fMsgs.Close();
                        Log("VoicemailHandler.Shutdown()");
                    }
                    _VMDevice = null;
                }
                // With started false, a later Startup subscribes to the device and arms the timer
                // again.
                started = false;

                // VmShutdown is raised even when no device was set.
                if (VmShutdown != null)
                {
                    VmShutdown();
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.Shutdown: " + exc.Message);
            }
        }
        #endregion

        #region Startup
        public void Startup( string box, string password )
        {
            try
            {
                // Runs once per start: a call while already started, or with a null or empty box,
                // does nothing.
                if ((!started) && (box != null) && (box.Length > 0))
                {
                    started = true;
                    // Shutdown detaches the timer handler, so it is attached again here, once.
                    tmrState.Elapsed -= new System.Timers.ElapsedEventHandler(tmrState_Elapsed);
                    tmrState.Elapsed += new System.Timers.ElapsedEventHandler(tmrState_Elapsed);
                    mailbox = box;
                    // Set through the property so the default-password rule applies; since started
                    // is already true, an enabled handler whose box is not open gets
                    // Reset(IMMEDIATE) here, and the Interval and Start below then reset the timer
                    // to one second.
                    this.Password = password;
                    // When the device is unavailable nothing is subscribed and the timer is not
                    // armed, yet started stays true.
                    if (_VMDevice.VmIsAvailable)
                    {
                        _VMDevice.OnVmBoxCount += new ElriNia.VmBoxCountEvent(VMDevice_OnVmBoxCount);
                        _VMDevice.OnVmBoxInfo += new ElriNia.VmBoxInfoEvent(VMDevice_OnVmBoxInfo);
                        _VMDevice.OnVmRecordingFinished += new ElriNia.VmRecordingEvent(VMDevice_OnVmRecordingFinished);
                        _VMDevice.OnVmPlayFinished += new ElriNia.VmVoidEvent(VMDevice_OnVmPlayFinished);
                        _VMDevice.OnVmMessageInfo += new ElriNia.VmMessageEvent(VMDevice_OnVmMessageInfo);
                        _VMDevice.OnVmMessageCount += new ElriNia.VmMessageCountEvent(VMDevice_OnVmMessageCount);
                        _VMDevice.OnVmResult += new ElriNia.VmResultEvent(VMDevice_OnVmResult);
                        _VMDevice.OnVmConnectionEnded += new ElriNia.VmVoidEvent(VMDevice_OnVmConnectionEnded);
                        _VMDevice.OnVmMessageBegin += new ElriNia.VmStringEvent(VMDevice_OnVmMessageBegin);
                        _VMDevice.OnVmMessageEnd += new ElriNia.VmVoidEvent(VMDevice_OnVmMessageEnd);
                        _VMDevice.OnVmWaiting += new ElriNia.VmStringEvent(this._VMDevice_OnVmWaiting);
                        _VMDevice.OnVmDoneWaiting += new ElriNia.VmStringEvent(this._VMDevice_OnVmDoneWaiting);

                        // The first tick comes one second after start and only when enabled;
                        // otherwise the Enabled setter starts it later.
                        _state = VmHandlerState.SLEEP;
                        tmrState.Interval = TIME_1_SECOND; // 1 second
                        if (_enabled)
                        {
                            Log("Voicemailhandler.Startup:  Start timer with voicemail integration enabled");
                            tmrState.Start();
                        }
                        else
                        {
                            Log("Voicemailhandler.Startup:  Don't start timer with voicemail integration disabled");
                        }
                    }
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.Startup: " + exc.Message);
            }
        }
        #endregion

        /// <summary>
        /// Used by voicemail server mgt to queue requests for future changes to the mailboxes greeting
        /// </summary>
        /// <param name="e">The change request from the client</param>
        public void AddGreetingChange(ElriNia.VmGreetingArgs e)
        {
            try
            {
                // Passing null keeps whichever device is current when SERVER_SLEEP loads the
                // entry.
                AddGreetingChange(e,null );                
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.AddGreetingChange: " + exc.Message);
            }
        }
        /// <summary>
        /// Updated Addition to AddGreetingChange() so we can pass in an additional parm for a "real" 
        /// voice mail device.
        /// </summary>
        /// <param name="e">The change request from the client</param>
        /// <param name="dev">A voice mail (ivm) device that should override the default BELNETIA one. </param>
        public void AddGreetingChange(ElriNia.VmGreetingArgs e, ElriNia.IVoiceMail dev)
        {
            try
            {
                // tickLock keeps a tick from running between the Add and the Enabled check; if the
                // timer is already running, the entry waits until earlier ones are removed. With
                // an empty queue and the timer stopped, SERVER_SLEEP runs in 10 ms, loads the
                // entry, and 10 ms later SLEEP opens the box, sets the greeting, removes the entry
                // and closes the box.
                lock (tickLock)
                {
                    PendingGreetingChanges.Add(new VmArgsEx(e, dev));
                    Log("AddGreetingChange: PendingGreetingChanges.Count = " + PendingGreetingChanges.Count.ToString());
                    if (!tmrState.Enabled)
                    {
                        _state = VmHandlerState.SERVER_SLEEP;
                        tmrState.Interval = IMMEDIATE;
                        tmrState.Start();
                    }
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.AddGreetingChange: " + exc.Message);
            }
        }

        /// <summary>
        /// Thread procedure for non-BELNETIA clients; msgNo is the boxed message number, and a
        /// failure is only logged, leaving the state machine as it was.
        /// </summary>
        private void DoDeleteMessage(object msgNo)
        {
            try
            {
                if (!_VMDevice.VmDeleteMessage((int)msgNo))
                {
                    Log("VoiceMailHandler.Reset: VmDeleteMessage failed for " + ((int)msgNo).ToString());
                }
                else
                {
                    Log("VoiceMailHandler.VmDeleteMessage for " + ((int)msgNo).ToString());
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.DoDeleteMessage: " + exc.Message);
            }
        }
        #region Feature Control Methods
        #region DoMonitor
        /// <summary>
        /// True only outside server mode for an BELNETIA client. Nothing is sent to the device.
        /// </summary>
        public bool DoMonitor()
        {
            bool ret = false;
            try
            {
                if ((!ServerMode) && (m_client.BelnetiaVM))
                {
                    ret = true;
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoMonitor: " + exc.Message);
            }
            return (ret);
        }
        #endregion

        #region DoHold
        /// <summary>
        /// Same check as DoMonitor: true only outside server mode for a BELNETIA client, with no
        /// device call.
        /// </summary>
        public bool DoHold()
        {
            bool ret = false;
            try
            {
                if ((!ServerMode) && (m_client.BelnetiaVM))
                {
                    ret = true;
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoHold: " + exc.Message);
            }
            return (ret);
        }
        #endregion

        #region DoSayWho
        /// <summary>
        /// Same check as DoMonitor, with no device call.
        /// </summary>
        public bool DoSayWho()
        {
            bool ret = false;
            try
            {
                if ((!ServerMode) && (m_client.BelnetiaVM))
                {
                    ret = true;
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoSayWho: " + exc.Message);
            }
            return (ret);
        }
        #endregion

        #region DoSetActive
        /// <summary>
        /// Worker-thread greeting change; unlike the read and delete workers, a failure resets the
        /// box with the timer restarted, from this thread and outside tickLock.
        /// </summary>
        private void DoSetActiveGreeting(object msgNo)
        {
            try
            {
                if (!_VMDevice.VmSetActiveGreeting((int)msgNo))
                {
                    Log("VoiceMailHandler.Reset: VmSetActiveGreeting failed for " + ((int)msgNo).ToString());
                    Reset(_pollRate);
                }
                else
                {
                    Log("VoiceMailHandler.VmSetActiveGreeting for " + ((int)msgNo).ToString());
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.DoSetActiveGreeting: " + exc.Message);
            }
        }
        #endregion

        #region DoSetMessageRead
        /// <summary>
        /// Thread procedure for non-BELNETIA clients that marks a message read; msgNo is the boxed
        /// message number, and a failure is only logged.
        /// </summary>
        private void DoSetMessageRead(object msgNo)
        {
            try
            {
                if (!_VMDevice.VmSetMessageRead((int)msgNo))
                {
                    Log("VoiceMailHandler.Reset: VmSetMessageRead failed for " + ((int)msgNo).ToString());
                }
                else
                {
                    Log("VoiceMailHandler.VmSetMessageRead for " + ((int)msgNo).ToString());
                }
            }
            catch (Exception exc) 
            {
                Log("VoicemailHandler.DoSetMessageRead: " + exc.Message);
            }
        }
        #endregion

        #region DoTakeCall
        /// <summary>
        /// Same check as DoMonitor, with no device call.
        /// </summary>
        public bool DoTakeCall()
        {
            bool ret = false;
            try
            {
                if ((!ServerMode) && (m_client.BelnetiaVM))
                {
                    ret = true;
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoTakeCall: " + exc.Message);
            }
            return (ret);
        }
        #endregion

        #region DoTakeMessage
        /// <summary>
        /// Same check as DoMonitor, with no device call.
        /// </summary>
        public bool DoTakeMessage()
        {
            bool ret = false;
            try
            {
                if ((!ServerMode) && (m_client.BelnetiaVM))
                {
                    ret = true;
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoTakeMessage: " + exc.Message);
            }
            return (ret);
        }
        #endregion

        #region DoTransfer
        /// <summary>
        /// Same check as DoMonitor, with no device call.
        /// </summary>
        public bool DoTransfer(string dest)
        {
            bool ret = false;
            try
            {
                if ((!ServerMode) && (m_client.BelnetiaVM))
                {
                    ret = true;
                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.DoTransfer: " + exc.Message);
            }
            return (ret);
        }
        #endregion

        #region EndMonitor
        public bool EndMonitor()
        {
            bool ret = false;
            try
            {
                if (!ServerMode && m_client.BelnetiaVM)
                {

                }
            }
            catch (Exception exc)
            {
                Log("VoicemailHandler.EndMonitor: " + exc.Message);
            }
            return ret;
        }
        #endregion
    }

    #endregion
}
