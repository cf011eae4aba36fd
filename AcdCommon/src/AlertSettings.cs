/*
 * Holds alert options as a settings object with two durations, an auto-clear time and a minimum
 * wait. Each duration's TimeSpan property and its ticks property share one backing field, so
 * setting either changes both, and only the ticks form reaches XML.
 */
using System;
using System.Xml.Serialization;

namespace AcdCommon
{
    /// <summary>
    /// Serializable covers formatters that copy fields, which store the private TimeSpan fields
    /// directly rather than going through the ticks properties.
    /// </summary>
    [Serializable()]
    public class AlertSettings
    {
        #region "Members"

        private bool _EnableAlerts;
        public bool EnableAlerts
        {
            get
            {
                return _EnableAlerts;
            }
            set
            {
                _EnableAlerts = value;
            }
        }

        private bool _ClearOnDuplicateID;
        public bool ClearOnDuplicateID
        {
            get
            {
                return _ClearOnDuplicateID;
            }
            set
            {
                _ClearOnDuplicateID = value;
            }
        }

        private TimeSpan m_clearTime;
        /// <summary>
        /// XmlSerializer doesn't write TimeSpan values, so this one is excluded.
        /// </summary>
        [XmlIgnore()]
        public TimeSpan AutoClearTime
        {
            get
            {
                return m_clearTime;
            }
            set
            {
                m_clearTime = value;
            }
        }

        /// <summary>
        /// Ticks form of AutoClearTime. For example, 48 hours is 1,728,000,000,000 ticks.
        /// </summary>
        [XmlElement()]
        public long AutoClearTicks
        {
            get
            {
                return m_clearTime.Ticks;
            }
            set
            {
                m_clearTime = new TimeSpan(value);
            }
        }

        private TimeSpan m_minWait;
        [XmlIgnore()]
        public TimeSpan MinWaitTime
        {
            get
            {
                return m_minWait;
            }
            set
            {
                m_minWait = value;
            }
        }
        /// <summary>
        /// Example: a 30-second minimum wait is written as 300,000,000 ticks, and reading that
        /// value back rebuilds the same TimeSpan.
        /// </summary>
        [XmlElement()]
        public long MinWaitTicks
        {
            get
            {
                return m_minWait.Ticks;
            }
            set
            {
                // No range check is made, so negative ticks yield a negative TimeSpan.
                m_minWait = new TimeSpan(value);
            }
        }
        #endregion
        /// <summary>
        /// Defaults are alerts off, duplicate IDs cleared, no minimum wait, and auto-clear after 48
        /// hours.
        /// </summary>
        public AlertSettings()
        {
            EnableAlerts = false;
            ClearOnDuplicateID = true;
            MinWaitTime = TimeSpan.Zero;
            AutoClearTime = TimeSpan.FromHours(48);
        }
    }
}
