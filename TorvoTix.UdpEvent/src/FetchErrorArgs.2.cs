/*
 * Carries the exception that UdpEventSource passes to its FetchError handlers when FetchEvents,
 * RequestNotify or RenewLease fails; Error reads or replaces it.
 */
using System;

namespace TorvoTix.UdpEvent
{
	/// <summary>
	/// Summary description for FetchErrorArgs.
	/// </summary>
    [Serializable]
    public class FetchErrorArgs : EventArgs
	{
        internal Exception m_ex;

		public FetchErrorArgs()
		{
            m_ex = null;
		}

        public FetchErrorArgs(Exception ex)
        {
            m_ex = ex;
        }
        public Exception Error
        {
            get { return m_ex; }
            set { m_ex = value; }
        }
	}
}
