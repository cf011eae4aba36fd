/*
 * Carries one queue change from AlertHandler to QueueChanged subscribers: whether a call was
 * added, changed or removed, and the call itself.
 */
using System;

namespace AcdCommon
{
    [Serializable()]
    public class QueueEventArgs : EventArgs
    {
        private AlertTypes _EventType;
        private QCall _QueuedCall;

        #region "Members"

        public AlertTypes EventType
        {
            get
            {
                return _EventType;
            }
            set
            {
                _EventType = value;
            }
        }

        public QCall QueuedCall
        {
            get
            {
                return _QueuedCall;
            }
            set
            {
                _QueuedCall = value;
            }
        }

        public QueueEventArgs()
        {
            EventType = AlertTypes.Add;
            QueuedCall = null;
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as AlertHandler.PollWorker, can set both
        /// values at construction.
        /// </summary>
        internal QueueEventArgs(AlertTypes at, QCall qc)
        {
            EventType = at;
            QueuedCall = qc;
        }

        /// <summary>
        /// For example, a Delete event gives "Event: Delete; Call: " followed by the call's own
        /// ToString text; a null call leaves the part after "Call: " empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Event: {0}; Call: {1}", EventType, QueuedCall);
        }
        #endregion
    }
}
