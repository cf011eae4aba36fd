using System;

namespace ElriNia
{
    /// <summary>
    /// Forwards change notifications of a client's call log to its own subscribers.
    /// </summary>
    public class CallLogHandler : MarshalByRefObject
    {
        /// <summary>
        /// Represents the event signature for a property that will be 
        /// fired when the CallLog changes
        /// </summary>
        public event CallLogEvent CallLogChanged;

        private ICallLog _log;
        /// <summary>
        /// The Client's CallLog
        /// </summary>
        public ICallLog Log
        {
            get { return _log; }
            set { _log = value; }
        }

        /// <summary>
        /// CTOR Takes as it sole parameter the CallLog from the current Client
        /// </summary>
        /// <param name="callLog">The client's call log</param>
        public CallLogHandler(ICallLog callLog)
        {
            Log = callLog;
            // A null callLog throws here, before any handler is attached.
            Log.CallLogChanged += OnCallLogChanged;
        }

        /// <summary>
        /// DTOR
        /// </summary>
        ~CallLogHandler()
        {
            // This is skipped when Release has already run, because Release clears Log.
            if (Log != null)
                Release();
        }

        public void Release()
        {
            // Unsubscribe errors are swallowed, so a second Release, with Log already null, ends
            // without throwing.
            try
            {
                Log.CallLogChanged -= OnCallLogChanged;
            }
            catch
            {
            }
            Log = null;
        }

        /// <summary>
        /// Handler for the CallLog's PropertyChanged event
        /// </summary>
        public void OnCallLogChanged(LogEventData e)
        {
            // A subscriber's exception is swallowed, and it also stops the remaining subscribers
            // for that one notification.
            try
            {
                if (CallLogChanged != null)
                {
                    CallLogChanged(e);
                }
            }
            catch
            {
            }
        }
    }
}
