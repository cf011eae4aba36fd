using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Runtime.Remoting.Lifetime;

namespace TorvoTix.UdpEvent
{
    /// <summary>
    /// Base behavor for queued events used by both the sender and receiver sides.
    /// </summary>
    public class UdpEventSource : MarshalByRefObject, ISponsor
    {
        /// <summary>
        /// Event object notification.
        /// </summary>
        public event EventHandler FetchError;
        protected Guid m_id;                    // Unique identifier
        protected IPEndPoint remoteEP;          // remote end point for socket data
        protected DateTime m_lastFetch;         // last time pending events were retrieved
        protected DateTime m_qTime;             // time of first event in queue.
        protected DateTime m_sendTime;          // time of last UDP send
        protected ArrayList m_events;           // Queue of events.
        protected bool m_pending;               // flag to denote whether events are pending
        protected UdpEventSource m_surrogate = null;    // Surrogate remote receiver object
        protected bool m_hasEvents = false;     // Flag denoting whether the queue has events.
        protected bool m_polled = false;        // Using a polling model for this receiver
        protected bool m_orphan = false;        // zombie object / no activity.
        protected ILease m_proxyLease = null;   // the surrogate lease
        protected string m_host = null;         // the host id of the remote receiver

        /// <summary>
        /// Default constructor.
        /// </summary>
        public UdpEventSource()
        {
            // Only the ID and the event queue are set here; the endpoint and times are set by the
            // other constructor, and QueueEvent and the fetch methods use that queue.
            m_id = Guid.NewGuid();
            m_events = ArrayList.Synchronized(new ArrayList());
        }

        /// <summary>
        /// Construct using the identifier and remote point.
        /// </summary>
        /// <param name="id">Unique Guid</param>
        /// <param name="remote">remote Socket end point</param>
        public UdpEventSource(Guid id, IPEndPoint remote)
        {
            m_id = id;
            remoteEP = remote;
            m_pending = false;
            m_lastFetch = DateTime.Now;
            m_qTime = DateTime.Now;
            m_sendTime = DateTime.Now;

            m_events = ArrayList.Synchronized(new ArrayList());
        }

        /// <summary>
        /// Lifetime service for MarshalByRef objects.
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();
            // Lease times can only be set while the lease is in its initial state, so a lease that
            // is already active is returned unchanged.
            if (lease.CurrentState == LeaseState.Initial)
            {
                TimeSpan ts = TimeSpan.FromMinutes(5.0);
                lease.InitialLeaseTime = ts;
                lease.SponsorshipTimeout = ts;
                lease.RenewOnCallTime = ts;

                // The object sponsors its own lease, and Renewal always grants five more minutes,
                // so the lease keeps being extended while this sponsor is registered.
                lease.Register(this, ts);

            }
            return lease;
        }

        /// <summary>
        /// Generate a diagnostic string for this event source.
        /// </summary>
        /// <returns>Return the string which can be used for logging.</returns>
        public override String ToString()
        {
            String str = null;

            if (!String.IsNullOrEmpty(m_host))
            {
                str = String.Format("{0}/{1}", m_host, this.Receiver.ToString());
            } // end if
            else
            {
                str = this.Receiver.ToString();
            } // end else
            str = String.Format("{0}:{1}", str, ID.ToString());
            return str;
        }

        /// <summary>
        /// Provide a renewal handler to replace a surrogate if the lease expires
        /// </summary>
        /// <param name="lease">Lease object</param>
        /// <returns>Return the new time span until <see langword="null"/></returns>
        /// <remarks>
        /// If we provide a sponsor who is also a cache manager then we must use
        /// some trick to prevent recursion when the call for this resubmits the
        /// surrogate. Also we do not want to create new surrogates for every call
        /// so we should keep a cached pointer here.
        /// </remarks>
        public TimeSpan Renewal(ILease lease)
        {
            // Always five minutes, whatever the lease, matching the times set in
            // InitializeLifetimeService.
            return TimeSpan.FromMinutes(5.0);
        }

        #region Properties

        /// <summary>
        /// Gets/sets a unique identifier for this receiver.
        /// </summary>
        public virtual Guid ID
        {
            set
            {
                m_id = value;
            }
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// Gets/sets a remote receiver IP endpoint
        /// </summary>
        public virtual IPEndPoint Receiver
        {
            set
            {
                remoteEP = value;
            }
            get
            {
                return remoteEP;
            }
        }

        /// <summary>
        /// Gets/sets the pending signal flag.
        /// </summary>
        public virtual bool IsEventPending
        {
            set
            {
                m_pending = value;
            }
            get
            {
                return m_pending;
            }
        }

        /// <summary>
        /// Gets/sets a polling model is used in this event source.
        /// </summary>
        public virtual bool Polled
        {
            set
            {
                m_polled = value;
            }
            get
            {
                return m_polled;
            }
        }

        /// <summary>
        /// Gets the flag denoting whether the queue has events.
        /// </summary>
        public virtual bool HasEvents
        {
            get
            {
                return m_hasEvents;
            }
        }

        /// <summary>
        /// Gets/sets a zombie flag
        /// </summary>
        public virtual bool IsOrphan
        {
            set
            {
                m_orphan = value;
            }
            get
            {
                return m_orphan;
            }
        }

        /// <summary>
        /// Gets/sets the last time pending events were fetched.
        /// </summary>
        public virtual DateTime LastFetchTime
        {
            set
            {
                m_lastFetch = value;
            }
            get
            {
                return m_lastFetch;
            }
        }

        /// <summary>
        /// Gets/sets the time of first event in queue.
        /// </summary>
        public virtual DateTime QueuedTime
        {
            set
            {
                m_qTime = value;
            }
            get
            {
                return m_qTime;
            }
        }

        /// <summary>
        /// Gets/sets the time of last UDP send of events.
        /// </summary>
        public virtual DateTime SendTime
        {
            set
            {
                m_sendTime = value;
            }
            get
            {
                return m_sendTime;
            }
        }

        /// <summary>
        /// Gets/sets a remote receiver to receive notifications.
        /// </summary>
        /// <remarks>
        /// Use this remote surrogate to notify the receiver of pending
        /// events.
        /// </remarks>
        public virtual UdpEventSource Surrogate
        {
            set
            {
                m_surrogate = value;
                // The lease of a previous surrogate is unregistered and dropped before the new one
                // is looked up.
                if (m_proxyLease != null)
                {
                    try
                    {
                        m_proxyLease.Unregister(this);
                    }
                    catch
                    {
                        // don't care
                    } // end catch
                } // end if
                m_proxyLease = null;

                if (m_surrogate != null)
                {
                    try
                    {
                        // Sponsoring the surrogate's lease keeps the remote proxy from expiring
                        // between notifications. Any failure leaves the surrogate set, possibly
                        // without a sponsored lease.
                        m_proxyLease = (ILease)m_surrogate.GetLifetimeService();
                        if (m_proxyLease != null)
                        {
                            m_proxyLease.Register(this, TimeSpan.FromMinutes(5.0));
                        } // end if
                    }
                    catch
                    {
                        // Intentionally left blank.
                    } // end catch
                } // end if
            }
            get
            {
                return m_surrogate;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This method queues an event for later transport to the event receiver.
        /// </summary>
        /// <param name="evt">object event payload</param>
        public virtual void QueueEvent(object evt)
        {
            // Orphaned sources refuse new events by throwing.
            if (m_orphan)
            {
                throw new Exception("Udp Event Orphan");
            } // end if
            // Only the first event into an empty queue resets the times, so m_qTime keeps the age
            // of the oldest pending event.
            if (m_events.Count == 0)
            {
                LastFetchTime = DateTime.Now;
                m_qTime = DateTime.Now;
            } // end if

            lock (m_events)
            {
                m_events.Add(evt);
            } // end lock

            IsEventPending = true;

            // Notify the UDP sender of a pending event.
            UdpEventSender.SignalPending();
        }

        /// <summary>
        /// Gets a count of the number of pending events.
        /// </summary>
        public virtual int PendingCount
        {
            get
            {
                return m_events.Count;
            }
        }

        /// <summary>
        /// This method is a no-op for the sender. It is used by the receiver.
        /// </summary>
        public virtual void FetchEvents(object state)
        {
            // The parameter is unused; the signature lets the method serve as a WaitCallback.
            try
            {
                // Cleared before the remote fetch, so a notification arriving during the fetch
                // sets the flag again and the new events are picked up next time.
                IsEventPending = false;  // reset out pending event flag.

                if (m_surrogate != null)
                {
                    object[] events = m_surrogate.RetrievePendingEvents();

                    lock (m_events)
                    {
                        for (int i = 0; i < events.Length; ++i)
                        {
                            // Null entries in the remote batch are skipped.
                            if (events[i] != null)
                                m_events.Add(events[i]);
                        } // end for
                    } // end lock
                } // end if
                m_hasEvents = (m_events.Count > 0);
                LastFetchTime = DateTime.Now;
            } // end try
            catch (Exception ex)
            {
                UdpEventReceiver.Log("UdpSource.FetchEvents Error: " + ex.ToString());

                if (FetchError != null)
                {
                    FetchError(this, new FetchErrorArgs(ex));
                } // end if
                // On failure, locally held events are kept, and HasEvents reflects them.
                m_hasEvents = (m_events.Count > 0);
            } // end try-catch
        }

        /// <summary>
        /// This method is used to fetch pending events from the queue.
        /// </summary>
        /// <returns>events or null if none are pending</returns>
        public virtual object[] RetrievePendingEvents()
        {
            // When nothing is queued, the result is an empty array, not null.
            object[] events = new object[0];

            lock (m_events)
            {
                try
                {
                    // Copy and clear happen under the same lock that QueueEvent and FetchEvents
                    // use, so each event ends up in exactly one batch.
                    events = m_events.ToArray();
                    m_events.Clear();
                    m_pending = false;
                } // end try
                catch (Exception ex)
                {

                    UdpEventSender.Log("RetrievePendingEvents Error: " + ex.Message);
                    m_events.Clear();
                } // end catch
            } // end lock

            if (LogUtil.Verbose && (events.Length > 0))
            {
                // With Verbose set, a batch whose oldest event waited over 5 s is logged; an event
                // queued at 12:00:00 and fetched at 12:00:07 logs 7.
                TimeSpan ts = DateTime.Now.Subtract(m_qTime);
                if (ts.TotalSeconds > 5.0)
                {
                    UdpEventSender.Log("Long Fetch Delay = " + ts.TotalSeconds.ToString());
                } // end if
            }

            return events;
        }

        /// <summary>
        /// This method notifies a receiver of pending events.
        /// </summary>
        public virtual void RequestNotify()
        {
            if (m_surrogate != null)
            {
                try
                {
                    if (m_proxyLease != null)
                    {
                        // Each notification extends the surrogate's lease by five minutes.
                        m_proxyLease.Renew(TimeSpan.FromMinutes(5.0));
                    } // end if

                    // The remote flag is set only when it is not already pending.
                    if (!m_surrogate.IsEventPending)
                        m_surrogate.IsEventPending = true;

                } // end try
                catch (Exception ex)
                {
                    UdpEventReceiver.Log("UdpSource.RequestNotify Error: " + ex.GetType().ToString());
                    if (FetchError != null)
                    {
                        FetchError(this, new FetchErrorArgs(ex));
                    } // end if
                    else
                    {
                        UdpEventReceiver.Log("No Error Handler for source " + this.GetType().ToString());
                    } // end else
                    // On failure this source stops sponsoring the surrogate's lease but keeps the
                    // surrogate; the inner catch also covers a null lease.
                    try
                    {
                        m_proxyLease.Unregister(this);
                    } // end try
                    catch
                    {
                        // don't care
                    } // end catch
                    m_proxyLease = null;
                } // end catch

                m_lastFetch = DateTime.Now;
            } // end if
        }

        /// <summary>
        /// This method is a equised from a remote call to renew the surrogate.
        /// It is designed to force a reconnect to the receiver.
        /// </summary>
        public virtual void RenewLease()
        {
            if (m_surrogate != null)
            {
                try
                {
                    // The renewal is passed on to the surrogate first, so a chain of surrogates is
                    // renewed end to end. A failure clears this surrogate and its lease through
                    // the Surrogate setter.
                    m_surrogate.RenewLease();
                    if (m_proxyLease != null)
                    {
                        m_proxyLease.Renew(TimeSpan.FromMinutes(5.0));
                    } // end if
                } // end try
                catch (Exception ex)
                {
                    UdpEventReceiver.Log("UdpSource.RenewLease Error: " + ex.GetType().ToString());
                    if (FetchError != null)
                    {
                        FetchError(this, new FetchErrorArgs(ex));
                    } // end if
                    else
                    {
                        UdpEventReceiver.Log("No Error Handler for source " + this.GetType().ToString());
                    } // end else
                    this.Surrogate = null;
                } // end catch
            } // end if
            // Updated even when there is no surrogate.
            m_lastFetch = DateTime.Now;
        }

        /// <summary>
        /// Up-server method for dispatching events. Override this
        /// method if you use a surrogate on the receiver side. The
        /// data engine has its own simulated surrogates that do internal
        /// dispatching.
        /// </summary>
        public virtual void DispatchEvents()
        {
            // intentionally left blank
        } // end DispatchEvents method

        #endregion Methods

    } // end class UdpEventSource
} // end namespace UdpEvent
