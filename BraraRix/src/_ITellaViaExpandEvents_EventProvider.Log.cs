/*
 * Connects .NET delegates to events raised by a COM object through one connection point. Each
 * event's add accessor advises a new sink helper on that point and stores the helper's cookie and
 * delegate in a shared list. Each remove accessor finds the earliest helper whose field for that
 * event equals the given delegate, unadvises it by cookie and drops it from the list. Init looks
 * the point up on the first add, using the container kept by the constructor. When the last helper
 * of any event is removed, the point is released and both fields go back to null, so the next add
 * starts over. The point and the list are read and changed only while a monitor on this instance
 * is held, and the constructor must run before any add.
 */
namespace BraraRix
{
    using System;
    using System.Collections;
    using System.Threading;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    internal sealed partial class _ITellaViaExpandEvents_EventProvider : _ITellaViaExpandEvents_Event, IDisposable
    {
        
        /// <summary>
        /// This is set once in the constructor and kept, because the connection point is looked up
        /// again after every full release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// The list holds one helper per successful add, across all events. It is null while no
        /// connection point is held.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means the point has not been looked up yet, or it was released after the last
        /// remove.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up this event interface's connection point on the container and starts an empty
        /// helper list. It is called only under the lock, and only while m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            // FindConnectionPoint writes into this local rather than into the field. That way
            // m_ConnectionPoint, which every add tests as its initialized flag, changes only in
            // the assignment after the call has returned.
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCPLocal = null;
            // This is the event interface's ID, given as raw bytes. FindConnectionPoint looks up
            // the connection point by this ID.
            System.Guid tmpGUID = new System.Guid(new byte[] {
                    187,
                    4,
                    38,
                    40,
                    13,
                    37,
                    161,
                    76,
                    167,
                    194,
                    45,
                    250,
                    87,
                    90,
                    193,
                    104});
            // The ComTypes declaration takes the ID by ref. A failing lookup surfaces as an
            // exception before either field is assigned. m_ConnectionPoint then stays null, and
            // the next add tries Init again.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGUID, out pCPLocal);
            // From here on, the adds of all events skip Init and advise on this one point. Helpers
            // for different events therefore sit in one list and share a single release.
            this.m_ConnectionPoint = pCPLocal;
            // The list is created only after the lookup succeeds, so both fields become non-null
            // together.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Subscribes a handler for OnPhoneStateOffhookRequest. The connection point is looked up
        /// on first use, and a new helper is advised with its cookie stored. Every other add method
        /// follows these same steps for its own event.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateOffhookRequestEventHandler OnPhoneStateOffhookRequest
        {
        // A null value is accepted. The add still calls Advise and keeps the helper, but no remove
        // can match a null field, so that helper stays advised. Because it stays in the list,
        // removes of other helpers see intCount above 1 and do not release the point.
        add
        {
            // All add and remove methods lock this instance. Because of that, Init, the list edits
            // and the Advise and Unadvise calls of different threads never interleave.
            System.Threading.Monitor.Enter(this);
            // The try starts right after Enter, so the Exit in finally is paired with an Enter
            // that has already succeeded.
            try
            {
                // m_ConnectionPoint serves as the initialized flag. It is null before the first
                // add and after the last remove, and Init sets it together with the helper list.
                if ((this.m_ConnectionPoint == null))
                {
                    // An error from Init goes to the code doing +=, for example when the container
                    // has no point for this ID. No helper is created, and the lock is still
                    // released.
                    Init();
                }
                // Every add makes its own helper and its own Advise call, even for a delegate
                // already added. Adding the same handler twice gives two registrations and needs
                // two removes.
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                // Advise sets tmpCookie through out before it is read. The zero is never stored on
                // a helper, because a throwing Advise skips the store.
                int tmpCookie = 0;
                // Advise runs before the delegate is stored and before the helper joins the list.
                // If Advise throws, nothing has been recorded yet, so there is nothing to roll
                // back, and the finally block releases the lock.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                // The cookie is kept on the helper so that the matching remove can pass it to
                // Unadvise.
                tmpSinkHelper.m_dwCookie = tmpCookie;
                // The delegate is stored as given, one per helper. Adding a multicast delegate
                // makes a single helper, and removing it needs a delegate with an equal invocation
                // list.
                tmpSinkHelper.m_OnPhoneStateOffhookRequestDelegate = value;
                // This entry is the only record of the helper and its cookie in this code. Without
                // it, no remove could find the registration to unadvise it.
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                // Exit sits in finally so that a COM failure in Init, Advise or Unadvise never
                // leaves the monitor held.
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Unsubscribes the first helper whose offhook-request delegate equals value. It releases
        /// the connection point only when that helper was the last one of any event. Every other
        /// remove method follows these same steps.
        /// </summary>
        remove
        {
            // Remove waits on the same monitor as every add. So it never sees the point set by
            // Init while the same Init is still building the list.
            System.Threading.Monitor.Enter(this);
            try
            {
                // The list is null before the first add and again after the last helper is
                // removed. Removing a handler then does nothing, and so does removing a delegate
                // that was never added.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // The count is read once, before any RemoveAt, and it serves as both the loop
                    // bound and the last-helper test. Example: with 4 helpers, intCount stays 4
                    // for the whole call even after one has been removed.
                    int intCount = m_aEventSinkHelpers.Count;
                    // Scanning starts at 0, the oldest helper, because adds append at the end.
                    int index = 0;
                    // The do body reads m_aEventSinkHelpers[index] before any test, so an empty
                    // list has to be kept out here. Reading index 0 of an empty ArrayList throws
                    // ArgumentOutOfRangeException.
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Only this event's delegate field is compared, and helpers whose
                            // field is null are skipped. Each add stores one delegate field, so
                            // helpers for other events pass by. Delegate equality compares target
                            // and method, so a new delegate over the same method and instance
                            // still matches. A helper added with a null delegate is never matched
                            // here.
                            if (((tmpSinkHelper.m_OnPhoneStateOffhookRequestDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateOffhookRequestDelegate.Equals(value)))
                            {
                                // The helper leaves the list before Unadvise runs. If Unadvise
                                // throws, the list no longer holds it and the connection point is
                                // not released. The finally block still frees the lock.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise needs the same cookie that Advise handed back. That
                                // cookie is the only link between this helper and its registration
                                // on the source.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // intCount was read before RemoveAt, so it still counts the helper
                                // just removed. When 1 < intCount, at least one helper for some
                                // event is still advised, and the shared connection point has to
                                // stay. For example, with three helpers and a match at index 1,
                                // intCount is 3, the list drops to 2 and the loop stops here with
                                // the point kept.
                                if ((1 < intCount))
                                {
                                    // Breaking here matters because after RemoveAt the list is one
                                    // shorter than intCount, and carrying on would read past the
                                    // end. Only the first matching helper, the one added earliest,
                                    // is removed per call.
                                    break;
                                }
                                // This is reached only when the removed helper was the last one,
                                // meaning intCount was 1. The connection point reference is
                                // released and both fields are nulled together. That is the exact
                                // state the add methods test for, so the next add runs Init again
                                // and builds a fresh list.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                // On this path intCount is 1, so index 0 was the only slot and the
                                // scan is over either way.
                                break;
                            }
                            // No match at this index, so move to the next one. If the scan reaches
                            // intCount without a match, for example for a delegate that was added
                            // to a different event only, the call returns with nothing changed.
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnCallingPartyList with a fresh helper and its own cookie. The handler
        /// goes into m_OnCallingPartyListDelegate.
        /// </summary>
        public event _ITellaViaExpandEvents_OnCallingPartyListEventHandler OnCallingPartyList
        {
        // When the point is already held, this add costs one Advise and no lookup. Example: with
        // one OnPhoneStateOffhookRequest helper present, this add makes the list length 2.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    // Init runs only while no point is held. The first add of any event, this one
                    // included, pays for the lookup.
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // If Advise throws after Init ran in this same call, the point stays held with an
                // empty list. Later adds reuse that point without a new lookup.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnCallingPartyListDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one calling-party-list registration. When other helpers remain, the connection
        /// point is kept.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Only m_OnCallingPartyListDelegate is compared. A delegate subscribed
                            // to two events is therefore removed from each one by that event's own
                            // remove.
                            if (((tmpSinkHelper.m_OnCallingPartyListDelegate != null) 
                                        && tmpSinkHelper.m_OnCallingPartyListDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie passed here is the one Advise returned in this
                                // helper's add. Cookies of other helpers on the same point are
                                // left alone.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Example: one CallingPartyList helper and nothing else, so
                                // intCount is 1. After RemoveAt and Unadvise the point is released
                                // here, and the next add of any event does a new lookup.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnTermInfoList. The first add after a full release triggers a new lookup.
        /// </summary>
        public event _ITellaViaExpandEvents_OnTermInfoListEventHandler OnTermInfoList
        {
        // The lock is entered before the null test on m_ConnectionPoint, so two threads adding at
        // once cannot both call Init. The second thread finds the point already set.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Each Advise registers this new helper object on its own. Two adds of one handler
                // appear as two separate sinks at the source.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                // The cookie and the delegate are both on the helper before the list insert, so
                // any remove that can see the helper finds both already set.
                tmpSinkHelper.m_OnTermInfoListDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes the earliest matching terminal-list helper. Nothing happens if none matches or
        /// the list is null.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list holds [TermInfoList, TermInfo] and the TermInfoList
                    // handler is removed. intCount is 2, the match is at index 0, and after
                    // RemoveAt the TermInfo helper sits at index 0.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnTermInfoListDelegate != null) 
                                        && tmpSinkHelper.m_OnTermInfoListDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // With intCount 2 the test 1 < 2 is true, so the point is kept for
                                // the remaining helper.
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // The do-while test runs after this increment. With intCount 3, the
                            // indexes tried are 0, 1 and 2.
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnTermInfo. This needs its own remove even when the same delegate also
        /// listens to OnTermInfoList, since each event has a separate helper.
        /// </summary>
        public event _ITellaViaExpandEvents_OnTermInfoEventHandler OnTermInfo
        {
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    // When Init succeeds, both the point and an empty list are set, and the Advise
                    // below runs against the point it just found.
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise registers the helper with the source. Until it returns, the helper is
                // neither advised nor recorded.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnTermInfoDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one OnTermInfo registration by delegate equality on m_OnTermInfoDelegate only.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // value may be null. The first operand excludes null fields, and
                            // Equals(null) on a non-null delegate is false, so a null remove
                            // matches nothing.
                            if (((tmpSinkHelper.m_OnTermInfoDelegate != null) 
                                        && tmpSinkHelper.m_OnTermInfoDelegate.Equals(value)))
                            {
                                // For a moment the list and the registrations disagree, because
                                // the helper has left the list but stays advised until Unadvise
                                // returns. Under the lock, no other accessor can see that gap.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // ReleaseComObject lowers the runtime callable wrapper's reference
                                // count. Its return value is not checked, and the field is cleared
                                // on the next line whatever it reports.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnFtpEvent. If Advise fails, no helper is kept.
        /// </summary>
        public event _ITellaViaExpandEvents_OnFtpEventEventHandler OnFtpEvent
        {
        // Example: on the very first add, m_ConnectionPoint is null, so Init runs, then Advise,
        // and the list goes from 0 to 1 helper. A second OnFtpEvent add skips Init and brings the
        // list to 2.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // The helper itself is given to Advise as the sink object. The cookie written back
                // is the only key for undoing this registration.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnFtpEventDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one OnFtpEvent helper. Its cookie is unadvised after the helper has left the
        /// list.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: one handler was added twice, giving two OnFtpEvent helpers.
                    // intCount is 2, the first helper is removed and unadvised, and the second
                    // stays advised until another remove with an equal delegate.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnFtpEventDelegate != null) 
                                        && tmpSinkHelper.m_OnFtpEventDelegate.Equals(value)))
                            {
                                // The index removed is the one just read, so the list loses
                                // exactly this helper and no other.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Reached only with intCount 1. The point goes away together with
                                // the list, and a later remove of any event finds the list null
                                // and returns at once.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateDisplay and records the cookie for a later Unadvise.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateDisplayEventHandler OnPhoneStateDisplay
        {
        // This add does not check for an equal delegate already present, so handlers are counted
        // per add, not per distinct delegate.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // If Advise throws, the exception leaves the accessor, the new helper is no longer
                // referenced by this code, and the list size is unchanged.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneStateDisplayDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one display-state registration. It releases the point only when the count read
        /// at entry was 1.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // The count covers helpers of every event, not only display helpers. A list of
                    // [Display, Ring] gives intCount 2 here, even though only one of them can
                    // match.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Equality is by target and method. A lambda written separately at the
                            // remove site is a different method from the one that was added, so it
                            // does not match.
                            if (((tmpSinkHelper.m_OnPhoneStateDisplayDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateDisplayDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Example: the display helper was the only entry, so intCount is
                                // 1. It is unadvised, then the point is released and both fields
                                // are set to null.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateConnected. The Connected and DisConnected events keep
        /// separate helpers.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateConnectedEventHandler OnPhoneStateConnected
        {
        // This add shares the point with OnPhoneStateDisConnected. Subscribing to both makes two
        // helpers and two cookies on that one point.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                // The field written here is what the Connected remove later compares. A helper
                // serving another event leaves this field as it was created.
                tmpSinkHelper.m_OnPhoneStateConnectedDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one connected-state helper. Helpers for other events have this field null and
        /// are skipped.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // The list can be non-null but empty, for example after an add whose Advise
                    // failed right after Init. Then intCount is 0 and the scan is skipped.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneStateConnectedDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateConnectedDelegate.Equals(value)))
                            {
                                // The list edit and the Unadvise happen under one hold of the
                                // lock. No other accessor sees the list without this helper while
                                // the helper is still advised.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // 1 < intCount uses the count from before RemoveAt. With intCount
                                // 2, the point stays even though the list now holds 1 helper.
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateDisConnected through a dedicated helper.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateDisConnectedEventHandler OnPhoneStateDisConnected
        {
        // This add does not look at how many DisConnected helpers already exist. Each add makes
        // exactly one more.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise runs while the lock is held. A source that is slow to return delays every
                // other add and remove on this provider until it does.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneStateDisConnectedDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one disconnected-state registration, the first match in list order.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [Connected, DisConnected, Connected] and the
                    // DisConnected handler is removed. intCount is 3, the match is at index 1, and
                    // the list becomes [Connected, Connected].
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneStateDisConnectedDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateDisConnectedDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise receives the cookie stored at add time, so it ends
                                // exactly that helper's registration.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // The release comes after Unadvise, so the registration is ended
                                // while the point is still usable.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneButtonInfo. A duplicate add makes a second, independent advise.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneButtonInfoEventHandler OnPhoneButtonInfo
        {
        // Example: adding the same handler twice gives two list entries with two different
        // cookies. Each one is unadvised by its own remove.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                // Only this field is written on the new helper. Which event a helper serves is
                // known only by which delegate field holds a value.
                tmpSinkHelper.m_OnPhoneButtonInfoDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes a single button-info helper. Duplicates need one call each.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // intCount can be 0 with a non-null list, for instance after Init succeeded
                    // and Advise then failed. The scan is skipped in that case.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneButtonInfoDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneButtonInfoDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // Example: ButtonInfo helpers sit at indexes 0 and 3 with the same
                                // delegate, and intCount is 5. This call removes index 0, sees 1 <
                                // 5 and stops, so the other helper, now at index 2, stays.
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // The list reaches this point with no entries left, since RemoveAt
                                // above took its only helper.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneButtonState under the instance lock.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneButtonStateEventHandler OnPhoneButtonState
        {
        // Monitor is re-entrant, so a thread that already holds this instance's lock can enter
        // again. Other threads wait until it is released.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // The same out pattern as the other adds applies: the cookie is known only after
                // Advise returns and is written to the helper right after.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneButtonStateDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one button-state registration. The lock is held for both the list edit and the
        /// Unadvise call.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list has 1 helper, and it belongs to OnPhoneStateRing. Removing
                    // a ButtonState handler finds no match, so the point is not released even
                    // though intCount is 1.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneButtonStateDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneButtonStateDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie is used while m_ConnectionPoint is still set. This
                                // call comes before the possible release just below.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // After this line the runtime callable wrapper is no longer
                                // referenced through m_ConnectionPoint, and an add must look the
                                // point up again before advising.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateHandsetHookSwitch with its own cookie.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateHandsetHookSwitchEventHandler OnPhoneStateHandsetHookSwitch
        {
        // The handset hook-switch handler is kept apart from the headset and speaker ones by its
        // field, even though all of them use the same point.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                // The helper keeps value, not a copy of the event's current handlers. Handlers
                // added later to this same event each get their own helper.
                tmpSinkHelper.m_OnPhoneStateHandsetHookSwitchDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one handset hook-switch helper. An empty or null list leaves everything
        /// unchanged.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // intCount and the list are both read under the lock, so they stay consistent
                    // for the whole scan. No other thread can add or remove in the meantime.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneStateHandsetHookSwitchDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateHandsetHookSwitchDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise is given the cookie of the handset hook-switch helper
                                // just removed. A helper with the same delegate on another event
                                // keeps its own registration.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Example: the handset helper was the only one, so intCount is 1.
                                // After this, the point reference is let go and both fields stay
                                // null until an add calls Init.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateHandsetVolume. It runs Init first when no connection point is
        /// held.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateHandsetVolumeEventHandler OnPhoneStateHandsetVolume
        {
        // A handler for OnPhoneStateHandsetVolume can be added even while helpers for many other
        // events exist. It only adds one entry at the end of the shared list.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // With the point already held, this Advise adds one more sink to it. The list
                // order follows the order of the adds.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneStateHandsetVolumeDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one handset-volume registration. The shared point survives while other helpers
        /// exist.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list has 6 helpers and none is a handset-volume helper. The
                    // loop checks indexes 0 to 5, finds nothing and leaves all 6 in place.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneStateHandsetVolumeDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateHandsetVolumeDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The Unadvise result is not inspected. A failure shows up only as
                                // an exception, which leaves the accessor after the finally block
                                // runs.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // The release runs only when the count at entry was 1, so no other
                                // helper still depends on this point.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateHeadsetHookSwitch, which is separate from the handset and
        /// speaker hook-switch events.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateHeadsetHookSwitchEventHandler OnPhoneStateHeadsetHookSwitch
        {
        // Like every add here, this one may run Init. The first subscriber of any event decides
        // when the point is looked up.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                // The cookie is an int from the source. It is stored unchanged and handed back
                // unchanged to Unadvise.
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneStateHeadsetHookSwitchDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one headset hook-switch helper, compared by delegate equality.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: three events each have one helper, so the list is [A, B, Headset].
                    // Removing the headset handler sees intCount 3, matches at index 2, and breaks
                    // with 2 helpers left.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneStateHeadsetHookSwitchDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateHeadsetHookSwitchDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // At this point the helper has already left the list. If Unadvise
                                // throws, the point stays held and the lock is released by the
                                // finally block.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Example: removing three single helpers one by one, the first two
                                // removes see intCount 3 and then 2 and keep the point. The third
                                // sees 1 and ends up here.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateHeadsetVolume with a fresh helper.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateHeadsetVolumeEventHandler OnPhoneStateHeadsetVolume
        {
        // Adding to OnPhoneStateHeadsetVolume does not affect OnPhoneStateHandsetVolume or
        // OnPhoneStateSpeakerVolume, because each writes its own delegate field.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // If the point was just found by Init, this is its first Advise. Before that call,
                // the list is empty and non-null.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneStateHeadsetVolumeDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one headset-volume registration. Removing the last helper of any kind releases
        /// the point.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // The count read here also decides the release below, so a helper added by
                    // another thread after this read cannot be affected, since such an add waits
                    // for the lock.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // The null test comes first and short-circuits, so Equals is never
                            // called on a null field.
                            if (((tmpSinkHelper.m_OnPhoneStateHeadsetVolumeDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateHeadsetVolumeDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Example: a single HeadsetVolume helper was the list's only
                                // entry, so intCount is 1 and the test above was false. The point
                                // is released and both fields are cleared.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateSpeakerHookSwitch.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateSpeakerHookSwitchEventHandler OnPhoneStateSpeakerHookSwitch
        {
        // The speaker hook-switch add has no special handling. Its helper enters the same list as
        // every other event's helpers.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise is the first call on the point in this accessor when Init did not run. A
                // point released by an earlier remove is never used here, because the null test
                // sends the add to Init first.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneStateSpeakerHookSwitchDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one speaker hook-switch helper. It stops after the first match.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [Speaker, Speaker] from two adds of one handler. The
                    // first remove takes index 0 and keeps the point, and the second sees intCount
                    // 1, takes index 0 again and releases the point.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneStateSpeakerHookSwitchDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateSpeakerHookSwitchDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise ends the source's registration for this helper, which
                                // was made when the matching add called Advise with the same
                                // cookie.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // On this path, the helper just unadvised was the last
                                // registration made through this provider on the point.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateSpeakerVolume, and its cookie is stored before the helper
        /// joins the list.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateSpeakerVolumeEventHandler OnPhoneStateSpeakerVolume
        {
        // Each add leaves the provider with one more advised helper. Example: a provider with 2
        // helpers has 3 after this add returns.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // If this Advise throws, the accessor adds nothing to the list, and the helper
                // counts of other events are unchanged.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneStateSpeakerVolumeDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one speaker-volume registration. A non-matching delegate changes nothing.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // intCount is read from a list that is non-null at this point, because the
                    // null check above has already passed under the same lock.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // A speaker-volume helper holding a different delegate is skipped, and
                            // the scan goes on to the next index.
                            if (((tmpSinkHelper.m_OnPhoneStateSpeakerVolumeDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateSpeakerVolumeDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // After the release, m_ConnectionPoint is set to null on the next
                                // line, before the lock is released. No other accessor sees a
                                // released but non-null point.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateLamp.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateLampEventHandler OnPhoneStateLamp
        {
        // The lamp-state add follows the shared steps. The lock, the optional Init, Advise, the
        // cookie, the delegate and the list insert happen in that order.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise comes before the delegate is stored. The stored value takes no part in
                // the registration itself.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneStateLampDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one lamp-state helper. It unadvises with the cookie from its add.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [Lamp(h1), Lamp(h2)] and h2 is removed. intCount is 2,
                    // index 0 does not match, index 1 matches, and the list becomes [Lamp(h1)].
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneStateLampDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateLampDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise is called on the point that advised this helper.
                                // Because the point is released only at a count of 1, it is still
                                // the same point here.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // The point is released only after its last helper has been
                                // unadvised, so no registration made through this provider remains
                                // on it.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneStateRing. A failed Advise leaves the list as it was.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneStateRingEventHandler OnPhoneStateRing
        {
        // A ring-state handler added here is independent of OnPhoneSetRingResult, which writes a
        // different field.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // If the point was looked up by an earlier add, this Advise uses it unchanged.
                // Example: the tenth add in a row makes one Init and ten Advise calls in total.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneStateRingDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one ring-state registration. When this was the only helper, both fields go back
        /// to null.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [Ring] and a Ring handler that was never added is
                    // removed. intCount is 1, there is no match, and the point stays held with its
                    // one helper.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Matching uses Equals on the stored delegate. A handler removed
                            // through a different delegate instance over the same target and
                            // method still matches.
                            if (((tmpSinkHelper.m_OnPhoneStateRingDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneStateRingDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Releasing here needs intCount 1 and a matching helper together.
                                // Without a match, the scan ends before this line.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnMessageWaiting.
        /// </summary>
        public event _ITellaViaExpandEvents_OnMessageWaitingEventHandler OnMessageWaiting
        {
        // A message-waiting handler adds one helper. The source can reach it once Advise has
        // returned.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // The out argument gets the new cookie. Because tmpCookie is a local, a throwing
                // Advise leaves no stale cookie anywhere.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnMessageWaitingDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one message-waiting helper, the earliest one that matches.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [MessageWaiting(h), Lamp(h)] and h is removed from
                    // OnMessageWaiting. The match is at index 0 and the Lamp helper keeps h.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnMessageWaitingDelegate != null) 
                                        && tmpSinkHelper.m_OnMessageWaitingDelegate.Equals(value)))
                            {
                                // RemoveAt is given the index of the match. The helpers after it
                                // move down by one.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Reached with the list empty after RemoveAt. The wrapper
                                // reference is let go before the fields are nulled.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneButtonControlResult, one of the control-result events.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneButtonControlResultEventHandler OnPhoneButtonControlResult
        {
        // Result events such as this one are subscribed like state events, each with its own
        // helper and cookie on the shared point.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // If Advise succeeds, the helper is registered before it joins the list. If it
                // fails, the helper never joins.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneButtonControlResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one button-control-result registration.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list has 2 helpers, [ButtonControlResult(h),
                    // ButtonControlResult(h)]. The first remove takes index 0 and breaks because 1
                    // < 2 holds.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Both conditions must hold. A helper whose field is null is passed
                            // over without a call to Equals.
                            if (((tmpSinkHelper.m_OnPhoneButtonControlResultDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneButtonControlResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Only the count at entry decides this release. Helpers of other
                                // events left in the list would have made intCount larger and sent
                                // the code to break instead.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneSetDisplayResult. This is separate from OnPhoneStateDisplay, each
        /// with its own helper.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneSetDisplayResultEventHandler OnPhoneSetDisplayResult
        {
        // The set-display-result add writes m_OnPhoneSetDisplayResultDelegate. Removing the same
        // handler from OnPhoneStateDisplay does not touch this helper.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Each call to this add gives a new cookie and a new helper, so a handler added
                // three times needs three removes.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneSetDisplayResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one set-display-result helper. Only m_OnPhoneSetDisplayResultDelegate is
        /// compared.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list has 3 helpers and the match is at index 2. RemoveAt leaves
                    // 2, and the test 1 < 3 keeps the point.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneSetDisplayResultDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneSetDisplayResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie comes from the helper just taken from the list, not
                                // from any other stored state.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // The count at entry was 1, so releasing here leaves no advised
                                // helper behind.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneSetButtonInfoResult.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneSetButtonInfoResultEventHandler OnPhoneSetButtonInfoResult
        {
        // The set-button-info-result add runs Init only if no point is held. After the point has
        // been released, the next add of any event pays for the lookup again.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise is called while the lock is held. A concurrent remove cannot release the
                // point in the middle of this call.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneSetButtonInfoResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one set-button-info-result registration. It is a no-op when the list is null.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [SetButtonInfoResult(h)] and h is removed. intCount is
                    // 1, the match is at index 0, and the point is released.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Equals is called on the stored delegate with value as the argument,
                            // so a null value compares false and nothing matches.
                            if (((tmpSinkHelper.m_OnPhoneSetButtonInfoResultDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneSetButtonInfoResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // After this release, a remove of any event finds
                                // m_aEventSinkHelpers null on the next line and does nothing until
                                // an add rebuilds the state.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneSetHookSwitchResult with its own advise.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneSetHookSwitchResultEventHandler OnPhoneSetHookSwitchResult
        {
        // A set-hook-switch-result handler adds one registration. The handset, headset and speaker
        // hook-switch state events stay unaffected.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // The new helper is advised on whatever point is held at this moment, either one
                // just found by Init or one kept from earlier adds.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneSetHookSwitchResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one set-hook-switch-result helper. It keeps the point while others remain.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [SetHookSwitchResult(h1), Lamp(h2),
                    // SetHookSwitchResult(h1)]. Removing h1 takes index 0, and the copy at what is
                    // now index 1 stays until the next remove.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneSetHookSwitchResultDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneSetHookSwitchResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise ends only this cookie's registration. The other
                                // SetHookSwitchResult helper with the same delegate stays advised.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Reached with intCount 1, after the list's only helper was
                                // matched and unadvised.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneSetLampResult.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneSetLampResultEventHandler OnPhoneSetLampResult
        {
        // The set-lamp-result add is separate from both OnPhoneStateLamp and
        // OnPhoneLampControlResult, each stored in its own field.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Example: Init has just run in this call, so this Advise is the first on the new
                // point and the list goes from 0 to 1 entry.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneSetLampResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one set-lamp-result registration by cookie.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // intCount is the size of the whole list. Example: 1 SetLampResult helper
                    // among 4 helpers gives intCount 4, so a match keeps the point.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneSetLampResultDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneSetLampResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie is read from the removed helper, which keeps it even
                                // after it has left the list.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // The release happens while the lock is still held, so no add can
                                // advise on the point between this release and the null
                                // assignment.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneSetRingResult.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneSetRingResultEventHandler OnPhoneSetRingResult
        {
        // A set-ring-result add adds one helper. Example: adding two different handlers to this
        // event gives two helpers with different delegates and different cookies.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise either returns a cookie or throws. In the first case the helper becomes
                // registered; in the second the accessor ends before the list changes.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneSetRingResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one set-ring-result helper, the first match only.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [SetRingResult(h1), SetRingResult(h2)] and h2 is
                    // removed. Index 0 fails the Equals test, index 1 matches, and h1 stays.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneSetRingResultDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneSetRingResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise is called after RemoveAt, so even if it throws, this
                                // helper cannot be found again by a later remove.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Reached only when the removed helper was the last one. The point
                                // will be looked up again on the next add.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneSetVolumeResult. It covers the result event, not the state volume
        /// events.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneSetVolumeResultEventHandler OnPhoneSetVolumeResult
        {
        // A set-volume-result handler does not touch the handset, headset or speaker volume state
        // events, because each writes a different field.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // The helper's registration exists from this call on. The delegate and the list
                // entry follow on the next lines under the same lock.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneSetVolumeResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one set-volume-result registration.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list has 2 helpers, [SetVolumeResult(h), Ring(h)], and h is
                    // removed from this event. The match is at index 0, and the Ring helper keeps
                    // the point alive.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneSetVolumeResultDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneSetVolumeResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The stored cookie makes sure that only the registration of this
                                // SetVolumeResult helper ends, not the Ring helper's registration
                                // with the same delegate.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Here the list had exactly one helper at entry, and it was this
                                // one.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneSetStatusMessagesResult.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneSetStatusMessagesResultEventHandler OnPhoneSetStatusMessagesResult
        {
        // The set-status-messages-result add takes the lock first. The null test and Init are
        // therefore one step as seen by other threads.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Each Advise returns its own cookie. Keeping it on the helper ties one list entry
                // to one registration.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneSetStatusMessagesResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one set-status-messages-result helper. When the entry count is 1, the point is
        /// released.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list has 5 helpers and none is a status-messages helper. The
                    // loop runs index 0 to 4 and returns with all 5 kept.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneSetStatusMessagesResultDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneSetStatusMessagesResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise runs with the cookie of the first matching helper.
                                // Later matching helpers keep their registrations.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // With intCount 1, the point has no other helper depending on it,
                                // so the reference is given up here.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneDisplayControlResult.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneDisplayControlResultEventHandler OnPhoneDisplayControlResult
        {
        // The display-control-result add writes its own field. OnPhoneStateDisplay and
        // OnPhoneSetDisplayResult helpers stay separate.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // On a point kept from earlier adds, this Advise is simply one more sink. No
                // lookup is repeated while m_ConnectionPoint is set.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneDisplayControlResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one display-control-result registration.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: intCount is 2 with [DisplayControlResult(h),
                    // DisplayControlResult(h)]. The second remove later sees intCount 1 and
                    // releases the point.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneDisplayControlResultDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneDisplayControlResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie identifies the registration made by this helper's
                                // add. Unadvise with it ends that registration and no other.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Example: the only helper in the list matched, so intCount was 1
                                // and the release runs.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnPhoneLampControlResult. This is separate from OnPhoneSetLampResult.
        /// </summary>
        public event _ITellaViaExpandEvents_OnPhoneLampControlResultEventHandler OnPhoneLampControlResult
        {
        // Like the other adds, this one can run with helpers of any events present. It never
        // removes or changes existing entries.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // If Init ran just above and this Advise fails, the point stays held with an empty
                // list, and the next add retries Advise without a lookup.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnPhoneLampControlResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one lamp-control-result helper, matched on its own field only.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [LampControlResult(h), SetLampResult(h)]. Removing h
                    // from this event matches index 0 only, because the SetLampResult helper holds
                    // its delegate in another field.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnPhoneLampControlResultDelegate != null) 
                                        && tmpSinkHelper.m_OnPhoneLampControlResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise uses the point that is still set. The release check
                                // comes only after this call.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // With no helpers left in the list, the wrapper reference is let
                                // go and the fields are reset.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnRtpEncryptionStatus through a fresh helper and cookie.
        /// </summary>
        public event _ITellaViaExpandEvents_OnRtpEncryptionStatusEventHandler OnRtpEncryptionStatus
        {
        // Adding an OnRtpEncryptionStatus handler makes a new sink helper and a new registration
        // on the shared point.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise is given a freshly made helper. No helper is reused across adds, even for
                // the same delegate.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnRtpEncryptionStatusDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one RTP-encryption-status registration.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [Rtp(h)] and h is removed. intCount is 1, index 0
                    // matches, and the state goes back to no point and no list.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnRtpEncryptionStatusDelegate != null) 
                                        && tmpSinkHelper.m_OnRtpEncryptionStatusDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The registration for this helper ends here, with the cookie the
                                // source handed out when the helper was advised.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Reached only if intCount was 1. Both fields are cleared on the
                                // next two lines while the lock is still held.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnResetTerminalResult.
        /// </summary>
        public event _ITellaViaExpandEvents_OnResetTerminalResultEventHandler OnResetTerminalResult
        {
        // A reset-terminal-result handler is subscribed by the same steps as the others, with one
        // helper and one cookie per add.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Example: the point is held and the list has 3 helpers. This Advise succeeds and
                // the list grows to 4.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnResetTerminalResultDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one reset-terminal-result helper. It does nothing when nothing matches.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list has 2 helpers from two adds of h to this event. Removing h
                    // once leaves 1, and removing it again releases the point.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnResetTerminalResultDelegate != null) 
                                        && tmpSinkHelper.m_OnResetTerminalResultDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // After this Unadvise the source should no longer call the removed
                                // helper, whose delegate stays reachable only through the local
                                // variable.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Example: intCount was 1 and the one ResetTerminalResult helper
                                // matched. The point is released, and the next add calls Init.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnSystemDateTime.
        /// </summary>
        public event _ITellaViaExpandEvents_OnSystemDateTimeEventHandler OnSystemDateTime
        {
        // The system-date-time add does not differ from the others. The first add on an empty
        // provider also triggers the lookup.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // Example: one OnSystemDateTime handler and one OnRtpEncryptionStatus handler give
                // two Advise calls and two cookies on one point.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnSystemDateTimeDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one system-date-time registration. The list is emptied to null after the last
        /// helper of any event.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [SystemDateTime(h1), SystemDateTime(h2), Ring(h3)] and
                    // h2 is removed. intCount is 3, the match is at index 1, and 2 helpers stay.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnSystemDateTimeDelegate != null) 
                                        && tmpSinkHelper.m_OnSystemDateTimeDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Only the cookie of the removed helper is unadvised. The Ring
                                // helper and the other SystemDateTime helper stay registered.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // The point is released once no helper of any event is left, which
                                // is the case only when intCount was 1.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// Subscribes for OnShortcutIconUpdate, with its cookie stored for removal.
        /// </summary>
        public event _ITellaViaExpandEvents_OnShortcutIconUpdateEventHandler OnShortcutIconUpdate
        {
        // A shortcut-icon-update handler gets its own helper. Adding it again later gives a second
        // helper with another cookie.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = new _ITellaViaExpandEvents_SinkHelper();
                int tmpCookie = 0;
                // If Advise throws, the accessor ends before the cookie and the delegate are
                // stored, and the list keeps its previous size.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnShortcutIconUpdateDelegate = value;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one shortcut-icon-update helper. It unadvises, and it releases the point only
        /// when no helpers remain.
        /// </summary>
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Example: the list is [ShortcutIconUpdate(h)] plus 2 helpers of other events,
                    // so intCount is 3. Removing h keeps the point for those 2.
                    int intCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < intCount))
                    {
                        do
                        {
                            _ITellaViaExpandEvents_SinkHelper tmpSinkHelper = ((_ITellaViaExpandEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((tmpSinkHelper.m_OnShortcutIconUpdateDelegate != null) 
                                        && tmpSinkHelper.m_OnShortcutIconUpdateDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise receives the cookie stored on the removed helper, and
                                // it ends only that registration.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((1 < intCount))
                                {
                                    break;
                                }
                                // Example: a lone ShortcutIconUpdate helper gives intCount 1. It
                                // is removed and unadvised, and the point is released here.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < intCount));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }
        
        /// <summary>
        /// The cast is explicit, so an object that lacks IConnectionPointContainer throws
        /// InvalidCastException here rather than at the first add. Nothing is advised until a
        /// handler is added.
        /// </summary>
        public _ITellaViaExpandEvents_EventProvider(object container)
        {
            // The container is kept for the life of the provider and read by Init on every lookup.
            // A null argument casts to null without error and fails only when Init first calls
            // FindConnectionPoint on it.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Dispose takes no lock and does not itself unadvise helpers or touch the point or the
        /// list. Whatever cleanup it does comes from the Finalize method it calls.
        /// </summary>
        public void Dispose()
        {
            // Reflection looks up a non-public instance method named Finalize on the runtime type,
            // which can resolve to an inherited protected one, and calls it with no arguments. An
            // exception thrown inside that method reaches the caller wrapped in
            // TargetInvocationException, and SuppressFinalize is then skipped.
            GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // This keeps the garbage collector from running the finalizer again once Dispose has
            // done the cleanup.
            System.GC.SuppressFinalize(this);
        }
    }
}
