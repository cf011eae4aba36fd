/*
 * Keeps a local picture of the queued calls held by an IAbandonMgr and turns changes in it into
 * events. The constructor registers the handler with the manager, and StartQueuePolling starts a
 * background thread that fetches the queue about once a second. Each snapshot is compared with the
 * previous one to raise Add, Change and Delete queue events. Alerts pushed in through
 * CallbackStatusChanged, and every queue event, are handed to thread-pool threads before
 * subscribers run. Every 61 passes the poller also re-registers with the manager if Renew has not
 * been called recently and the manager no longer lists this handler's ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.VisualBasic.CompilerServices;

namespace AcdCommon
{
    public class AlertHandler : MarshalByRefObject, IAbandonListener
    {
        private IAbandonMgr Manager;
        /// <summary>
        /// QueuedCalls and CallHash hold the same QCall objects from the previous poll, one as a
        /// list and one keyed by CallID; PollWorker compares each new snapshot with them and then
        /// rebuilds both.
        /// </summary>
        private List<QCall> QueuedCalls;
        private Dictionary<int, QCall> CallHash;
        private Thread PollThread = null;
        /// <summary>
        /// Read at the top of each PollWorker pass, so clearing it ends the loop only after the
        /// current pass and its sleep.
        /// </summary>
        private bool Polling = false;
        private string myID;
        /// <summary>
        /// Set only by the constructor and Renew; PollWorker compares it with the clock to decide
        /// whether registration may have lapsed.
        /// </summary>
        private DateTime lastRenew;

        #region "Events"

        private AlertEvent ProcessAlertEvent;
        /// <summary>
        /// Add and remove lock on this instance, so two subscribers added at once cannot overwrite
        /// each other when Delegate.Combine replaces the field.
        /// </summary>
        public event AlertEvent ProcessAlert
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ProcessAlertEvent = (AlertEvent)System.Delegate.Combine(ProcessAlertEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ProcessAlertEvent = (AlertEvent)System.Delegate.Remove(ProcessAlertEvent, value);
            }
        }

        private QueueEvent QueueChangedEvent;
        public event QueueEvent QueueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                QueueChangedEvent = (QueueEvent)System.Delegate.Combine(QueueChangedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                QueueChangedEvent = (QueueEvent)System.Delegate.Remove(QueueChangedEvent, value);
            }
        }

        private LogAlert LogEventEvent;
        public event LogAlert LogEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                LogEventEvent = (LogAlert)System.Delegate.Combine(LogEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                LogEventEvent = (LogAlert)System.Delegate.Remove(LogEventEvent, value);
            }
        }
        #endregion

        public AlertHandler(IAbandonMgr mgr)
        {
            myID = System.Guid.NewGuid().ToString();
            lastRenew = DateTime.Now;
            Manager = mgr;
            QueuedCalls = new List<QCall>();
            CallHash = new Dictionary<int, QCall>();
            PollThread = null;
            Polling = false;
            Manager.AddListener(this);
            this.lastRenew = DateTime.Now;
        }

        /// <summary>
        /// Returning null gives the remoted object an unlimited lease, so it is not collected while
        /// clients still hold a proxy.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Any exception thrown by a log handler is caught and discarded, so logging from
        /// PollWorker's catch block cannot escape the loop.
        /// </summary>
        public void RaiseLogMsg(string msg)
        {
            System.Exception E;
            try
            {
                LogAlert evt = LogEventEvent;
                if (evt != null)
                    evt(msg);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                E = ex;
                ProjectData.ClearProjectError();
            }
        }

        public void StartQueuePolling()
        {
            Polling = true;
            PollThread = new Thread(new ThreadStart(PollWorker));
            // A background thread does not keep the process alive once the foreground threads end.
            PollThread.IsBackground = true;
            PollThread.Name = "Queued Call Poller";
            PollThread.Start();
        }

        /// <summary>
        /// The listener is removed before polling stops, and any exception on the way is swallowed
        /// so Manager is still cleared.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                if (Manager != null)
                    Manager.RemoveListener(myID);
                Polling = false;
                if (PollThread != null)
                    PollThread.Abort();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            Manager = null;
        }

        /// <summary>
        /// Example: the last poll held calls 1 and 2, and the new snapshot holds 2 with a different
        /// state plus a new call 3. Call 2 raises Change, call 3 raises Add, and call 1 is still
        /// left in QueuedCalls, so it raises Delete.
        /// </summary>
        public void PollWorker()
        {
            QCall[] qiq;
            QCall c;
            int pollCount = 0;
            TimeSpan d;
            while (Polling == true)
            {
                try
                {
                    qiq = Manager.GetQueuedCalls();
                    foreach (QCall tempLoopVarC in qiq)
                    {
                        c = tempLoopVarC;
                        if (CallHash.ContainsKey(c.CallID))
                        {
                            if (c.CallState != CallHash[c.CallID].CallState)
                            {
                                QueueStateChanged(new QueueEventArgs(AlertTypes.Change, c));
                            }
                            // Removing the matched old entry leaves only calls missing from the
                            // new snapshot in QueuedCalls, and the Delete loop below reports
                            // those.
                            QueuedCalls.Remove(CallHash[c.CallID]);
                        }
                        else
                        {
                            QueueStateChanged(new QueueEventArgs(AlertTypes.Add, c));
                        }
                    }

                    var loopTo = QueuedCalls.Count - 1;
                    for (int f = 0; f <= loopTo; f++)
                    {
                        QueueStateChanged(new QueueEventArgs(AlertTypes.Delete, QueuedCalls[f]));
                    }

                    QueuedCalls.Clear();
                    CallHash.Clear();
                    QueuedCalls.AddRange(qiq);
                    var loopTo1 = qiq.Length - 1;
                    for (int f = 0; f <= loopTo1; f++)
                    {
                        // A CallID repeated in one snapshot makes Add throw, so that pass is
                        // logged as an error and skips the renew check.
                        CallHash.Add(qiq[f].CallID, qiq[f]);
                    }

                    pollCount++;
                    // At a 950 ms sleep per pass, 61 passes come to roughly a minute between
                    // registration checks.
                    if (pollCount > 60)
                    {
                        pollCount = 0;
                        d = DateTime.Now.Subtract(lastRenew);
                        if (d.TotalMinutes > 2.1 && !Manager.HasListener(myID))
                        {
                            Manager.AddListener(this);
                            RaiseLogMsg("AlertHandler.PollWorker: Re-add Listener");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    RaiseLogMsg("AlertHandler.PollWorker Error: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                // Also runs after a failed pass, so a failing manager is retried about once a
                // second rather than in a tight loop.
                Thread.Sleep(950);
            }
        }

        public void ProcessEvent(object state)
        {
            AlertEventArgs e = (AlertEventArgs)state;
            // Copying the delegate to a local keeps a concurrent unsubscribe from nulling it
            // between the check and the call.
            AlertEvent evt = ProcessAlertEvent;
            if (evt != null)
                evt(e);
        }

        public void ProcessQChange(object state)
        {
            QueueEventArgs e = (QueueEventArgs)state;
            QueueEvent evt = QueueChangedEvent;
            if (evt != null)
                evt(e);
        }

        public void CallbackStatusChanged(AlertEventArgs e)
        {
            // Handlers run on a pool thread, so the caller returns at once; alerts queued close
            // together may reach subscribers in any order.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessEvent), e);
        }

        public void QueueStateChanged(QueueEventArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessQChange), e);
        }

        public string GetID()
        {
            return myID;
        }

        /// <summary>
        /// Moves the renewal timestamp forward, which holds off PollWorker's re-registration for
        /// another 2.1 minutes.
        /// </summary>
        public void Renew()
        {
            lastRenew = DateTime.Now;
        }
    }
}
