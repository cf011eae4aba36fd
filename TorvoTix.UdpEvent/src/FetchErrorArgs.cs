using System;

namespace TorvoTix.UdpEvent
{
    /// <summary>
    /// Summary description for FetchErrorArgs.
    /// </summary>
    [Serializable]
    public class FetchErrorArgs : EventArgs
    {
        /// <summary>
        /// Null when built with the default constructor; otherwise holds the exception that made a
        /// fetch, notification or lease renewal fail.
        /// </summary>
        internal Exception m_ex;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FetchErrorArgs()
        {
            m_ex = null;
        }

        /// <summary>
        /// Construct using the given exception.
        /// </summary>
        /// <param name="ex">Exception to use</param>
        public FetchErrorArgs(Exception ex)
        {
            // Serializable, so the arguments are copied by value to a handler in another domain.
            m_ex = ex;
        }

        /// <summary>
        /// Gets/sets the error exception
        /// </summary>
        public Exception Error
        {
            set
            {
                m_ex = value;
            }
            get
            {
                return m_ex;
            }
        }

    }
}
