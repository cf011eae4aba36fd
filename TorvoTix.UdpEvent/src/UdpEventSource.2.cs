using System;
using System.Collections;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Net.Sockets;

namespace TorvoTix.UdpEvent
{
	/// <summary>
	/// Summary description for UdpEventSource.
	/// </summary>
	public class UdpEventSource : MarshalByRefObject, ISponsor
	{

		/// <summary>
		/// Internal data
		/// </summary>
		protected Guid m_id;
		protected IPEndPoint remoteEP;
        /// <summary>
        /// Time of last fetch/request to wake up and fetch
        /// </summary>
		protected DateTime m_lastFetch;
		protected DateTime m_qTime;
		protected DateTime m_sendTime;
		protected ArrayList m_events = null;
		protected UdpEventSource m_surrogate = null;
		protected bool m_pending = false;
        protected bool m_hasEvents = false;
		protected bool m_polled = false;
		protected bool m_orphan = false;
        protected ILease m_proxyLease;
        protected string m_host;


		/// <summary>
		/// Event raised by a Source when it can't FetchEvents correctly
		/// </summary>
        public event EventHandler FetchError;


        public UdpEventSource ()
        {
            m_id = Guid.NewGuid();
            m_events = ArrayList.Synchronized(new ArrayList());
        }


		/// <summary>
		/// Begin with Source details
		/// </summary>
		/// <param name="id"></param>
		/// <param name="remote"></param>
		public UdpEventSource (Guid id, IPEndPoint remote)
		{
			m_id = id;
			remoteEP = remote;
            m_pending = false;
			m_lastFetch = DateTime.Now;
			m_qTime = DateTime.Now;
			m_sendTime = DateTime.Now;
            m_events = ArrayList.Synchronized(new ArrayList());

            // resolve the host name for display
            try
            {
                IPHostEntry he = Dns.GetHostEntry(remote.Address);
                if (he != null)
                {
                    m_host = he.HostName;
                }
            }
            catch { }
		}


        /// <summary>
        /// Provides a lifetime service for this object
        /// We construct a lifetime sponsor object for our client
        /// at this time so it will have our object without
        /// using messy message structures and recieving a real
        /// object back.  Essentially, we sponsor ourself.
        /// </summary>
        /// <returns>The lease of this object with a 5 minute lifetime sponsored by itself</returns>
        public override Object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();

            if (lease.CurrentState == LeaseState.Initial)
            {
                // Lease time, sponsor timeout and renew-on-call time are all five minutes,
                // matching what Renewal grants.
                TimeSpan ts = TimeSpan.FromMinutes(5);

                lease.InitialLeaseTime = ts;
                lease.SponsorshipTimeout = ts;
                lease.RenewOnCallTime = ts;

                // Sponsoring itself keeps the object alive as long as this process answers
                // Renewal.
                lease.Register(this, ts);
            }

            return lease;
        }

        public override string ToString()
        {
            string s = null;
            if (!string.IsNullOrEmpty(m_host))
            {
                // Throws when Receiver is null.
                s = string.Format("{0}/{1}", m_host, Receiver.ToString());
            }
            else
            {
                s = Receiver.ToString();
            }
            s = string.Format("{0}:{1}", s, ID.ToString());
            return s;
        }


        /// <summary>
        /// implement ISponsor.Renewal
        /// when several minutes away from gone, we
        /// get a Renewal call and ask for more time
        /// </summary>
        /// <param name="lease"></param>
        /// <returns></returns>
        public TimeSpan Renewal(ILease lease)
        {
            TimeSpan ts = TimeSpan.FromMinutes(5);
            return ts;
        }


		/// <summary>
		/// Source GUID
		/// </summary>
		public virtual Guid ID
		{
			get { return m_id; }
			set { m_id = value; }
		}


		/// <summary>
		/// Remote endpoint for lost alert events
		/// Note:  The lost alert events are sent through the
		/// Event Sender, not the Event Receiver
		/// </summary>
		public virtual IPEndPoint Receiver
		{
			get { return remoteEP; }
			set { remoteEP = value; }
		}


		/// <summary>
		/// Note that an event is pending to be fetched
		/// </summary>
		public virtual bool IsEventPending
		{
			get { return m_pending; }
            set
            {
                // note the pending state
                m_pending = value;
            }
		}

        public virtual bool Polled
        {
            get { return m_polled; }
            set { m_polled = value; }
        }

        /// <summary>
        /// status flag to indicate event fetching successful and
        /// events were collected...if the real work is to be
        /// done in a user specified thread for a synchronous call
        /// </summary>
        public virtual bool HasEvents
        {
            get { return m_hasEvents; }
        }

        public virtual bool IsOrphan
        {
            get { return m_orphan; }
            set { m_orphan = value; }
        }


        /// <summary>
        /// Last time we made a request and received a notfication
        /// that an event is pending
        /// </summary>
        public virtual DateTime LastFetchTime
        {
            get { return m_lastFetch; }
            set { m_lastFetch = value; }
        }

        /// <summary>
        /// Time the event was placed in a queue and lease was started
        /// </summary>
		public virtual DateTime QueuedTime
		{
			get { return m_qTime; }
			set { m_qTime = value; }
		}

        /// <summary>
        /// Time we sent something back to our receiver to allow
        /// for opening a UDP connection and maybe tunnelling through firewall
        /// </summary>
		public virtual DateTime SendTime
		{
			get { return m_sendTime; }
			set { m_sendTime = value; }
		}


		/// <summary>
		/// The Surrogate is the other end of our remoted Server connection
		/// </summary>
		public virtual UdpEventSource Surrogate
		{
			get { return m_surrogate; }
			set 
            {
                m_surrogate = value;
                // The lease of a previous surrogate is unregistered before the new one is looked up.
                if (m_proxyLease != null)
                {
                    try { m_proxyLease.Unregister(this); }
                    catch { }
                }
                m_proxyLease = null;
                if (m_surrogate != null)
                {
                    try
                    {
                        // Registers as sponsor of the remote object's lease so the far end isn't
                        // collected while this side is in use. Any failure leaves m_proxyLease
                        // null without reporting it.
                        m_proxyLease = (ILease)m_surrogate.GetLifetimeService();
                        if (m_proxyLease != null)
                        {
                            m_proxyLease.Register(this, TimeSpan.FromMinutes(5));
                        }

                    }
                    catch { }
                }
            }
		}


		/// <summary>
		/// Queue an event in memory waiting to be sent
		/// </summary>
		/// <param name="evt"></param>
		public virtual void QueueEvent (object evt)
		{
			if (m_orphan == true)
			{
				throw new Exception ("Udp Event Orphan");
			}

			// Count is read outside the lock, so two callers racing on an empty queue may both
			// reset the times.
			if (m_events.Count == 0)
			{
                LastFetchTime = DateTime.Now;
				m_qTime = DateTime.Now;
			}

            lock (m_events)
            {
			    m_events.Add (evt);
            }

			IsEventPending = true;

			// Wakes the sender side so it can tell the receiver an event is waiting.
			UdpEventSender.SignalPending ();
		}


		/// <summary>
		/// Determine how many events are in the UdpSource queue waiting to be sent
		/// </summary>
		/// <remarks>
		/// This method will only tell you what do-able and help your app decide
		/// to wait or drop additional events.</remarks>
		/// <returns>Number of events in the queue</returns>
		public virtual int PendingCount
		{
			get { return m_events.Count; }
		}


		/// <summary>
		/// Call the other side to get our events and fault them
		/// into our receiver queue.  We were probably called in
		/// the security context of the server, which is why this
		/// side is required to be in a thread pool.
		/// </summary>
		/// <param name="state"></param>
		public virtual void FetchEvents(object state)
		{
            try
            {
                // Cleared before the remote call, so a notice that arrives during the fetch marks
                // it pending again and isn't lost.
                IsEventPending = false;
                if (m_surrogate != null)
                {
                    object[] evArray = m_surrogate.RetrievePendingEvents();

                    int i;
                    lock (m_events)
                    {
                        for (i = 0; i < evArray.Length; i++)
                        {
                            // Null entries from the far end are dropped.
                            if (evArray[i] != null)
                            {
                                m_events.Add(evArray[i]);
                            }
                        }
                    }
                }
                m_hasEvents = (m_events.Count > 0);
                LastFetchTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                UdpEventReceiver.Log("UdpSource.FetchEvents Error: " + ex.ToString());
                if (FetchError != null)
                {
                    FetchError(this, new FetchErrorArgs(ex));
                }
                // On failure, locally held events are kept, and HasEvents reflects them.
                m_hasEvents = (m_events.Count > 0);
            }
		}


        /// <summary>
        /// The other side has asked for our events
        /// </summary>
        /// <returns></returns>
        public virtual object[] RetrievePendingEvents ()
        {
            object[] eventArray = new object[0];

            lock (m_events)
            {
                try
                {
                    // Copy and clear happen under one lock, so an event queued in between can't be
                    // lost or returned twice.
                    eventArray = m_events.ToArray();
                    m_events.Clear();
                    m_pending = false;
                }
                catch (Exception ex)
                {
                    UdpEventSender.Log("RetrievePendingEvents Error: " + ex.Message);
                    m_events.Clear();
                }
            }
            return eventArray;
        }


        /// <summary>
        /// Renew the lease with our surrogate and mark
        /// an event as pending on the surrogate.
        /// </summary>
        public virtual void RequestNotify()
        {
            if (m_surrogate != null)
            {
                try
                {
                    if (m_proxyLease != null)
                    {
                        m_proxyLease.Renew(TimeSpan.FromMinutes(5));
                    }
                    if (m_surrogate.IsEventPending == false)
                    {
                        m_surrogate.IsEventPending = true;
                    }
                }
                catch (Exception ex)
                {
                    UdpEventReceiver.Log("UdpSource.RequestNotify Error: " + ex.GetType().ToString());
                    if (FetchError != null)
                    {
                        FetchError(this, new FetchErrorArgs(ex));
                    }
                    else
                    {
                        UdpEventReceiver.Log("No Error Handler for source " + this.GetType().ToString());
                    }
                    try
                    {
                        // Runs only if m_proxyLease is non-null; otherwise the inner catch hides
                        // the null.
                        m_proxyLease.Unregister(this);
                    }
                    catch { }
                    m_proxyLease = null;
                }
                m_lastFetch = DateTime.Now;
            }
        }

        /// <summary>
        /// Periodically, renew the lease with our surrogate if all is well
        /// </summary>
        public virtual void RenewLease()
        {
            if (m_surrogate != null)
            {
                try
                {
                    // extends firewall settings and lets pending events be found
                    m_surrogate.RenewLease();
                    if (m_proxyLease != null)
                    {
                        m_proxyLease.Renew(TimeSpan.FromMinutes(5));
                    }
                }
                catch (Exception ex)
                {
                    UdpEventReceiver.Log("UdpSource.RenewLease Error: " + ex.GetType().ToString());
                    if (FetchError != null)
                    {
                        FetchError(this, new FetchErrorArgs(ex));
                    }
                    else
                    {
                        UdpEventReceiver.Log("No Error Handler for source " + this.GetType().ToString());
                    }
                    // A failed renewal drops the surrogate through the setter, so later fetches
                    // and renewals do nothing for this source.
                    Surrogate = null;
                }
            }
            // Updated even on failure or with no surrogate, so the 90-second renewal check won't
            // repeat at once.
            m_lastFetch = DateTime.Now;
        }


		/// <summary>
		/// The default behavior of DispatchEvents provided by UdpEventSource
		/// is to do nothing.  This must be overridden
		/// by a concrete useful sessionless coupling event source class where HasEvents
		/// was tested to remove an event from the internal queue and then dispatch
		/// it to an event receiver.
		/// </summary>
		public virtual void DispatchEvents()
        {
        }
	}
}
