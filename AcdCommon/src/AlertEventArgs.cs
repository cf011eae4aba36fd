/*
 * Carries one alert for listeners of the AlertEvent delegate: the kind of change and the abandoned
 * call it concerns, serializable so it can be passed between processes.
 */
using System;

namespace AcdCommon
{
    public delegate void AlertEvent(AlertEventArgs e);

    [Serializable()]
    public class AlertEventArgs : EventArgs
    {
        private AlertTypes _EventType;
        private AbandonedCall _EventCall;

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

        public AbandonedCall EventCall
        {
            get
            {
                return _EventCall;
            }
            set
            {
                _EventCall = value;
            }
        }

        /// <summary>
        /// A new instance starts as a Delete alert with no call attached, so callers set both
        /// properties for any other case.
        /// </summary>
        public AlertEventArgs()
        {
            EventType = AlertTypes.Delete;
            EventCall = null;
        }
        #endregion
    }
}
