/*
 * Connects .NET event handlers to COM connection points for three callback interfaces, and
 * supplies sink objects that COM calls back into. An event provider is built around a COM object
 * that must implement IConnectionPointContainer. On the first handler subscription, Init looks up
 * that object's connection point and creates a shared sink list. Each `add` creates one sink
 * helper and registers it with Advise, which returns a cookie. Each `remove` finds the matching
 * sink, calls Unadvise with its cookie, and releases the connection point once the last sink is
 * gone. When the COM source raises an event, it calls a sink method, and the sink forwards the
 * call to its delegate only if that delegate is set.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections;
using BraviRia;

namespace BraviRia
{
    internal sealed partial class _ICygPresenceEvents_EventProvider : _ICygPresenceEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Source object given to the constructor; kept for the provider's lifetime so that Init
        /// can look up the connection point again after a full release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sinks for every presence event share this list; each sink carries one delegate. It is
        /// null before the first add and again after the last remove, and it is set and cleared
        /// together with m_ConnectionPoint.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Lazily obtained connection point; null means "not initialised", and every add accessor
        /// tests it to decide whether Init must run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only from the add accessors, while the lock is already held. It resolves the
        /// connection point and starts a fresh, empty sink list, so both fields become non-null
        /// together.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            // Interface ID of the outgoing event interface, built with the Guid(byte[])
            // constructor. It selects which connection point the container returns.
            System.Guid tmpIID = new System.Guid(new byte[] { 0xba, 0x35, 0x55, 0xbe, 0x93, 0x7c, 0x45, 0x4e, 0xbd, 0x1c, 0xf1, 0x3d, 0x17, 0x31, 0x30, 0xfb });

            // If the container does not expose this interface, FindConnectionPoint throws. The
            // exception leaves the add accessor after its finally block has released the lock.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event _ICygPresenceEvents_OnPresenceInformationEventEventHandler OnPresenceInformationEvent
        {
        // Every subscription gets its own sink and its own Advise cookie, so adding the same
        // handler twice creates two independent registrations.
        add
        {
            // Locks on the provider instance, so adds and removes for all four presence events are
            // serialised against each other and against the shared list.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Init runs on the first subscription, or after a remove has released the
                // connection point. Advise below needs a non-null connection point.
                if (null == this.m_ConnectionPoint)
                    this.Init();

                // create a new sink
                _ICygPresenceEvents_SinkHelper sinkHelper = new _ICygPresenceEvents_SinkHelper();
                int cookie = 0;
                // Registers the sink with the COM source; the returned cookie is the only handle
                // Unadvise accepts later. If Advise throws, the sink is never added to the list.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // The delegate is set after Advise. A callback that arrives in between finds a
                // null delegate and is dropped by the sink's null check.
                sinkHelper.m_OnPresenceInformationEventDelegate = value;
                // Adding the sink to the list is what lets remove find it by delegate and recover
                // its cookie.
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Removes at most one registration: the first sink whose delegate for this event equals
        // the given handler. If nothing has been subscribed, or nothing matches, nothing happens.
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // The list is null before any add and after the last sink was released, so
                // removing in either state is a no-op.
                if (null != this.m_aEventSinkHelpers)
                {

                    // The count is captured before any removal; both the loop bound and the
                    // release test below rely on this pre-removal value.
                    int nSinkCount = this.m_aEventSinkHelpers.Count;
                    for (int currentSink = 0; currentSink < nSinkCount; currentSink++)
                    {
                        _ICygPresenceEvents_SinkHelper sinkHelper = (_ICygPresenceEvents_SinkHelper)m_aEventSinkHelpers[currentSink];
                        // Sinks created for the other presence events have this field null and are
                        // skipped, even though they share the list.
                        if (null != sinkHelper.m_OnPresenceInformationEventDelegate)
                        {
                            // Delegate.Equals compares the target and the method, so a handler
                            // built from the same instance method on the same object matches the
                            // one that was added.
                            if (sinkHelper.m_OnPresenceInformationEventDelegate.Equals(value))
                            {
                                // The entry is taken out of the list before Unadvise. If Unadvise
                                // throws, the sink is already gone from the list.
                                this.m_aEventSinkHelpers.RemoveAt(currentSink);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                //Release if needed.
                                if (nSinkCount <= 1)
                                {
                                    // nSinkCount holds the count before RemoveAt, so a value of 1
                                    // means the list is now empty. ReleaseComObject drops the
                                    // runtime wrapper's reference to the connection point.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    // Nulling both fields returns the provider to its initial
                                    // state, so the next add calls Init again.
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Leaving at once is required: the list has shrunk by one, but the
                                // loop bound has not, so a further iteration could index past the
                                // end.
                                break;
                            }
                        }
                    }

                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }

        public event _ICygPresenceEvents_OnSubstatusInformationEventEventHandler OnSubstatusInformationEvent
        {
        // Works the same way as the presence-information add, but stores the handler in the
        // substatus delegate slot of a new sink.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                // create a new sink
                _ICygPresenceEvents_SinkHelper sinkHelper = new _ICygPresenceEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Only this slot is filled, which is how remove later tells this event's sinks
                // apart from the other sinks in the shared list.
                sinkHelper.m_OnSubstatusInformationEventDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Same single-match removal as above, keyed on the substatus delegate. Because all events
        // share one list and one connection point, removing the last sink of any event releases
        // it.
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null != this.m_aEventSinkHelpers)
                {

                    int nSinkCount = this.m_aEventSinkHelpers.Count;
                    for (int currentSink = 0; currentSink < nSinkCount; currentSink++)
                    {
                        _ICygPresenceEvents_SinkHelper sinkHelper = (_ICygPresenceEvents_SinkHelper)m_aEventSinkHelpers[currentSink];
                        // Null here means the sink belongs to a different presence event.
                        if (null != sinkHelper.m_OnSubstatusInformationEventDelegate)
                        {
                            if (sinkHelper.m_OnSubstatusInformationEventDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(currentSink);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                //Release if needed.
                                if (nSinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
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
        /// Subscribes a presence-update-response handler through its own sink and cookie; the lazy
        /// Init path is the same as for the other events.
        /// </summary>
        public event _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler OnPresenceUpDateResponceEvent
        {
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                // create a new sink
                _ICygPresenceEvents_SinkHelper sinkHelper = new _ICygPresenceEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnPresenceUpDateResponceEventDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Removes the first sink whose update-response delegate equals the handler. The release on
        // the last sink and the early break follow the same reasoning as the first remove.
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null != this.m_aEventSinkHelpers)
                {

                    int nSinkCount = this.m_aEventSinkHelpers.Count;
                    for (int currentSink = 0; currentSink < nSinkCount; currentSink++)
                    {
                        _ICygPresenceEvents_SinkHelper sinkHelper = (_ICygPresenceEvents_SinkHelper)m_aEventSinkHelpers[currentSink];
                        if (null != sinkHelper.m_OnPresenceUpDateResponceEventDelegate)
                        {
                            if (sinkHelper.m_OnPresenceUpDateResponceEventDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(currentSink);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                //Release if needed.
                                if (nSinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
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
        /// Subscribes a presence-response handler; the new sink fills only the presence-response
        /// slot.
        /// </summary>
        public event _ICygPresenceEvents_OnPresenceResponceEventEventHandler OnPresenceResponceEvent
        {
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                // create a new sink
                _ICygPresenceEvents_SinkHelper sinkHelper = new _ICygPresenceEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnPresenceResponceEventDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Removes the matching presence-response sink. A handler that was added twice needs two
        // removes, one per registration.
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null != this.m_aEventSinkHelpers)
                {

                    int nSinkCount = this.m_aEventSinkHelpers.Count;
                    for (int currentSink = 0; currentSink < nSinkCount; currentSink++)
                    {
                        _ICygPresenceEvents_SinkHelper sinkHelper = (_ICygPresenceEvents_SinkHelper)m_aEventSinkHelpers[currentSink];
                        if (null != sinkHelper.m_OnPresenceResponceEventDelegate)
                        {
                            if (sinkHelper.m_OnPresenceResponceEventDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(currentSink);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                //Release if needed.
                                if (nSinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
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
        /// The constructor only stores the container; no COM calls are made until the first handler
        /// is added.
        /// </summary>
        public _ICygPresenceEvents_EventProvider(object container)
        {
            // The cast on a COM object performs a QueryInterface and throws InvalidCastException
            // if the object does not implement IConnectionPointContainer.
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container;
        }
        /// <summary>
        /// Invokes object.Finalize through reflection on this instance, then suppresses
        /// finalization. No connection point is unadvised or released here.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // Tells the runtime not to run a finalizer for this instance later.
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink helper is a sink for ICygRecordEvents
    /// </summary>
    [
    System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
    System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)
    ]
    public sealed class _ICygRecordEvents_SinkHelper : _ICygRecordEvents
    {
        /// <summary>
        /// Each sink created by the record provider sets exactly one of these four delegates,
        /// chosen by the event whose add accessor created it.
        /// </summary>
        public _ICygRecordEvents_OnFileMakedEventEventHandler m_OnFileMakedEventDelegate;
        public _ICygRecordEvents_OnMessageEventEventHandler m_OnMessageEventDelegate;
        public _ICygRecordEvents_OnLicenseActivateEventEventHandler m_OnLicenseActivateEventDelegate;
        public _ICygRecordEvents_OnLicenseDeActivateEventEventHandler m_OnLicenseDeActivateEventDelegate;
        /// <summary>
        /// Cookie returned by Advise; the provider passes it to Unadvise when the handler is
        /// removed.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Called by the COM source, which calls every advised sink for each event. The null check
        /// makes sinks created for other record events ignore this call.
        /// </summary>
        public void OnFileMakedEvent(int reason, int collectedTime, string fileName)
        {
            if (null != this.m_OnFileMakedEventDelegate)
                this.m_OnFileMakedEventDelegate(reason, collectedTime, fileName);
        }
        public void OnMessageEvent(int messageValue)
        {
            if (null != this.m_OnMessageEventDelegate)
                this.m_OnMessageEventDelegate(messageValue);
        }
        public void OnLicenseActivateEvent(int licenceValue)
        {
            if (null != this.m_OnLicenseActivateEventDelegate)
                this.m_OnLicenseActivateEventDelegate(licenceValue);
        }
        public void OnLicenseDeActivateEvent(int licenseValue)
        {
            if (null != this.m_OnLicenseDeActivateEventDelegate)
                this.m_OnLicenseDeActivateEventDelegate(licenseValue);
        }
        /// <summary>
        /// The constructor is internal, so only this assembly creates sinks. It starts with no
        /// delegate and a zero cookie, and the provider fills both after Advise.
        /// </summary>
        internal _ICygRecordEvents_SinkHelper()
        {
            this.m_dwCookie = 0;

            this.m_OnFileMakedEventDelegate = null;
            this.m_OnMessageEventDelegate = null;
            this.m_OnLicenseActivateEventDelegate = null;
            this.m_OnLicenseDeActivateEventDelegate = null;
        }
    }

    internal sealed partial class _ICygRecordEvents_EventProvider : _ICygRecordEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Record-event counterpart of the presence provider: same container, shared list and lazy
        /// connection point, used by four record events.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Same lazy lookup as the presence provider's Init, but for the record event interface. It
        /// runs under the lock held by the calling add accessor.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            // Interface ID of the record event interface, written here as decimal bytes;
            // FindConnectionPoint uses it to pick the connection point.
            System.Guid tmpIID = new System.Guid(new byte[] { 245, 86, 194, 65, 244, 11, 140, 77, 141, 242, 207, 132, 6, 85, 228, 233 });

            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event _ICygRecordEvents_OnFileMakedEventEventHandler OnFileMakedEvent
        {
        // One new sink per call, advised at once; the file-made handler goes into that sink's own
        // slot.
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                // create a new sink
                _ICygRecordEvents_SinkHelper sinkHelper = new _ICygRecordEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnFileMakedEventDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Removes the first sink whose file-made delegate equals the handler, unadvises its
        // cookie, and releases the connection point if it was the only sink.
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null != this.m_aEventSinkHelpers)
                {

                    int nSinkCount = this.m_aEventSinkHelpers.Count;
                    for (int currentSink = 0; currentSink < nSinkCount; currentSink++)
                    {
                        _ICygRecordEvents_SinkHelper sinkHelper = (_ICygRecordEvents_SinkHelper)m_aEventSinkHelpers[currentSink];
                        // Sinks for message or licence events leave this field null and are passed
                        // over.
                        if (null != sinkHelper.m_OnFileMakedEventDelegate)
                        {
                            if (sinkHelper.m_OnFileMakedEventDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(currentSink);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                //Release if needed.
                                if (nSinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    // With the list and the connection point both null, a later
                                    // remove is a no-op and a later add re-runs Init.
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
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
        /// Message-event subscription; it follows the same pattern, including the delegate being
        /// set only after Advise has returned a cookie.
        /// </summary>
        public event _ICygRecordEvents_OnMessageEventEventHandler OnMessageEvent
        {
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                // create a new sink
                _ICygRecordEvents_SinkHelper sinkHelper = new _ICygRecordEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnMessageEventDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Finds the first sink whose message delegate matches, then unadvises it. The count taken
        // before RemoveAt decides whether the connection point is released.
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null != this.m_aEventSinkHelpers)
                {

                    int nSinkCount = this.m_aEventSinkHelpers.Count;
                    for (int currentSink = 0; currentSink < nSinkCount; currentSink++)
                    {
                        _ICygRecordEvents_SinkHelper sinkHelper = (_ICygRecordEvents_SinkHelper)m_aEventSinkHelpers[currentSink];
                        if (null != sinkHelper.m_OnMessageEventDelegate)
                        {
                            if (sinkHelper.m_OnMessageEventDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(currentSink);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                //Release if needed.
                                if (nSinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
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
        /// Licence-activation subscription: a new sink is advised and given only this delegate.
        /// </summary>
        public event _ICygRecordEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent
        {
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                // create a new sink
                _ICygRecordEvents_SinkHelper sinkHelper = new _ICygRecordEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnLicenseActivateEventDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Licence-activation removal; the break after a match keeps the loop from reading past the
        // shortened list.
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null != this.m_aEventSinkHelpers)
                {

                    int nSinkCount = this.m_aEventSinkHelpers.Count;
                    for (int currentSink = 0; currentSink < nSinkCount; currentSink++)
                    {
                        _ICygRecordEvents_SinkHelper sinkHelper = (_ICygRecordEvents_SinkHelper)m_aEventSinkHelpers[currentSink];
                        if (null != sinkHelper.m_OnLicenseActivateEventDelegate)
                        {
                            if (sinkHelper.m_OnLicenseActivateEventDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(currentSink);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                //Release if needed.
                                if (nSinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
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
        /// Licence-deactivation subscription, using the same lock-then-lazy-Init sequence as the
        /// other accessors.
        /// </summary>
        public event _ICygRecordEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent
        {
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                // create a new sink
                _ICygRecordEvents_SinkHelper sinkHelper = new _ICygRecordEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnLicenseDeActivateEventDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Licence-deactivation removal. Example: with three sinks in the list, removing one leaves
        // two, nSinkCount is 3, and the connection point stays advised.
        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null != this.m_aEventSinkHelpers)
                {

                    int nSinkCount = this.m_aEventSinkHelpers.Count;
                    for (int currentSink = 0; currentSink < nSinkCount; currentSink++)
                    {
                        _ICygRecordEvents_SinkHelper sinkHelper = (_ICygRecordEvents_SinkHelper)m_aEventSinkHelpers[currentSink];
                        if (null != sinkHelper.m_OnLicenseDeActivateEventDelegate)
                        {
                            if (sinkHelper.m_OnLicenseDeActivateEventDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(currentSink);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                //Release if needed.
                                if (nSinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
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
        /// Like the presence provider, it only stores the container; nothing is looked up until a
        /// handler is added.
        /// </summary>
        public _ICygRecordEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }
        /// <summary>
        /// Same reflective Finalize call and finalization suppression as the presence provider. The
        /// record connection point is not released here.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink helper is a sink for _ITellaViaExpAcdEvents
    /// </summary>
    [
    System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
    System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)
    ]
    public sealed class _ITellaViaExpAcdEvents_SinkHelper : _ITellaViaExpAcdEvents
    {
        /// <summary>
        /// One slot per callback of the ACD event interface; a sink created for one event normally
        /// has only its own slot set.
        /// </summary>
        public _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler m_OnAgentStateLoggedOffDelegate;
        public _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler m_OnAgentStateBusyAcdDelegate;
        public _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler m_OnAgentStateReadyDelegate;
        public _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler m_OnAgentStateNotReadyDelegate;
        public _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler m_OnAgentStateUnknownDelegate;
        public _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler m_OnAgentStateWorkingAfterCallDelegate;
        public _ITellaViaExpAcdEvents_OnResultEventHandler m_OnResultDelegate;
        public _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler m_OnAcdEmergencyOfferingDelegate;
        /// <summary>
        /// Holds the Advise cookie, starting at zero, for whichever code registers this sink and
        /// later unadvises it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Each callback forwards its arguments unchanged to its delegate. When the delegate is
        /// null the call is silently dropped, so unrelated sinks sharing a connection point stay
        /// inert.
        /// </summary>
        public void OnAgentStateLoggedOff(int code)
        {
            if (null != this.m_OnAgentStateLoggedOffDelegate)
                this.m_OnAgentStateLoggedOffDelegate(code);
        }
        public void OnAgentStateBusyAcd(int code)
        {
            if (null != this.m_OnAgentStateBusyAcdDelegate)
                this.m_OnAgentStateBusyAcdDelegate(code);
        }
        /// <summary>
        /// The single argument is passed through as received; this sink does not interpret it.
        /// </summary>
        public void OnAgentStateReady(int phoneDirNo)
        {
            if (null != this.m_OnAgentStateReadyDelegate)
                this.m_OnAgentStateReadyDelegate(phoneDirNo);
        }
        public void OnAgentStateNotReady(int code)
        {
            if (null != this.m_OnAgentStateNotReadyDelegate)
                this.m_OnAgentStateNotReadyDelegate(code);
        }
        public void OnAgentStateUnknown(int code)
        {
            if (null != this.m_OnAgentStateUnknownDelegate)
                this.m_OnAgentStateUnknownDelegate(code);
        }
        public void OnAgentStateWorkingAfterCall(int code)
        {
            if (null != this.m_OnAgentStateWorkingAfterCallDelegate)
                this.m_OnAgentStateWorkingAfterCallDelegate(code);
        }
        /// <summary>
        /// Both integers reach the handler in the order the COM source sent them.
        /// </summary>
        public void OnResult(int reason, int result)
        {
            if (null != this.m_OnResultDelegate)
                this.m_OnResultDelegate(reason, result);
        }
        /// <summary>
        /// Passes the string and the three integers straight to the handler; a null string from the
        /// source reaches the handler as null.
        /// </summary>
        public void OnAcdEmergencyOffering(int eventClass, int cookie, int state, string callingDevice)
        {
            if (null != this.m_OnAcdEmergencyOfferingDelegate)
                this.m_OnAcdEmergencyOfferingDelegate(eventClass, cookie, state, callingDevice);
        }
        /// <summary>
        /// The internal constructor leaves all eight delegates null and the cookie at zero until
        /// the registering code fills them in.
        /// </summary>
        internal _ITellaViaExpAcdEvents_SinkHelper()
        {
            this.m_dwCookie = 0;

            this.m_OnAgentStateLoggedOffDelegate = null;
            this.m_OnAgentStateBusyAcdDelegate = null;
            this.m_OnAgentStateReadyDelegate = null;
            this.m_OnAgentStateNotReadyDelegate = null;
            this.m_OnAgentStateUnknownDelegate = null;
            this.m_OnAgentStateWorkingAfterCallDelegate = null;
            this.m_OnResultDelegate = null;
            this.m_OnAcdEmergencyOfferingDelegate = null;
        }
    }
}
