using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using TorvoTix.UdpEvent;

namespace ElriNia
{
    /// <summary>
    /// Provides a facility for monitoring real-time ACD activity
    /// </summary>
    public class AcdListener : UdpEventSource
    {
        public event EventHandler AcdEvent;
        protected bool m_released = false;
        internal IAcdFacilitor m_server = null;
        private List<IAcdFacilitor> m_servers = new List<IAcdFacilitor>();
        internal UdpEventReceiver m_receiver;

        /// <summary>
        /// Constructs a new object instance
        /// </summary>
        /// <param name="receiver">The UdpEventReceiver to use</param>
        public AcdListener(UdpEventReceiver receiver)
            : base(Guid.NewGuid(), receiver.LocalEndpoint)
        {
            m_receiver = receiver;
        }

        /// <summary>
        /// Initiates monitoring on the specified AcdFacility; this may be called more than once to monitor multiple sources
        /// </summary>
        /// <param name="svr">The server to monitor</param>
        public bool Monitor(IAcdFacilitor svr)
        {
            // Each call replaces the stored server; every monitored server is also kept so that
            // Release removes the surrogate from all of them.
            m_server = svr;
            if (m_server != null)
            {
                if (!m_servers.Contains(m_server))
                    m_servers.Add(m_server);
                m_released = false;
                UdpEventSource src = m_server.AddSurrogate(ID, m_receiver.LocalEndpoint);
                // The listener registers with the receiver only for the first surrogate returned.
                // Later servers add surrogates under the same ID without registering again.
                if (m_surrogate == null && src != null)
                {
                    m_surrogate = src;
                    m_receiver.AddSource(this);
                    LogUtil.Log("AcdListener.Monitor Add surrogate for {0}:{1}", Receiver.ToString(), ID.ToString());
                }
            }
            // A null server leaves the state unchanged, so this returns true unless Release ran
            // earlier.
            return !m_released;
        }

        /// <summary>
        /// Destructor; makes sure we are released
        /// </summary>
        ~AcdListener()
        {
            if (!m_released)
            {
                Release();
            }
        }

        /// <summary>
        /// Releases (terminates) monitoring on the server
        /// </summary>
        public void Release()
        {
            try
            {
                if (!m_released)
                {
                    if (m_servers.Count > 0)
                    {
                        foreach (IAcdFacilitor server in m_servers)
                            server.RemoveSurrogate(ID);
                        m_servers.Clear();
                        m_receiver.RemoveSource(this);
                        m_server = null;
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("AcdListener.Release error: " + e.Message);
            }
            // Marked released even if the removal threw, so neither a second Release nor the
            // finalizer will retry.
            m_surrogate = null;
            m_released = true;
        }

        /// <summary>
        /// Dispatches any previously-enqueued events to the user via the framework
        /// </summary>
        public override void DispatchEvents()
        {
            EventArgs evt;
            object[] events;

            try
            {
                evt = null;
                // The queue is copied and emptied under the lock, and handlers run after the lock
                // is released, so they do not hold m_events while they run.
                lock (m_events)
                {
                    events = m_events.ToArray();
                    m_events.Clear();
                    m_hasEvents = false;
                    IsEventPending = false;
                }

                // With no subscriber the queued events are discarded. A handler that throws ends
                // the batch, and the events after it are lost because they were already removed.
                if (AcdEvent != null)
                {
                    if (events != null)
                    {
                        for (int i = 0; i < events.Length; i++)
                        {
                            // Entries that are not EventArgs are skipped.
                            evt = events[i] as EventArgs;
                            if (evt != null)
                            {
                                AcdEvent(this, evt);
                            }
                        }
                    }
                }
                else
                    m_events.Clear();
            }
            catch (Exception e)
            {
                LogUtil.Log("AcdListener.DispatchEvents Error: {0}", e.Message);
            }
        }
    }
}
