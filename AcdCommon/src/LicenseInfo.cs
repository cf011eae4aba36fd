/*
 * A serializable license summary: two feature flags, three limits, and three matching current-use
 * counters (monitors, ACD reports and system reports).
 */
using System;

namespace AcdCommon
{
    [Serializable()]
    public class LicenseInfo
    {
        #region "Members"

        private bool _AcdSvr;
        public bool AcdSvr
        {
            get
            {
                return _AcdSvr;
            }
            set
            {
                _AcdSvr = value;
            }
        }

        private bool _ReportSvr;
        public bool ReportSvr
        {
            get
            {
                return _ReportSvr;
            }
            set
            {
                _ReportSvr = value;
            }
        }

        /// <summary>
        /// Paired with CurrentMonitors; this class does not compare the two, so any check that
        /// usage stays within the limit happens elsewhere.
        /// </summary>
        private int _MonitorLimit;
        public int MonitorLimit
        {
            get
            {
                return _MonitorLimit;
            }
            set
            {
                _MonitorLimit = value;
            }
        }

        /// <summary>
        /// Paired with CurrentAcdReports, and SysReportLimit likewise with CurrentSysReports.
        /// </summary>
        private int _AcdReportLimit;
        public int AcdReportLimit
        {
            get
            {
                return _AcdReportLimit;
            }
            set
            {
                _AcdReportLimit = value;
            }
        }

        private int _SysReportLimit;
        public int SysReportLimit
        {
            get
            {
                return _SysReportLimit;
            }
            set
            {
                _SysReportLimit = value;
            }
        }

        private int _CurrentAcdReports;
        public int CurrentAcdReports
        {
            get
            {
                return _CurrentAcdReports;
            }
            set
            {
                _CurrentAcdReports = value;
            }
        }

        private int _CurrentSysReports;
        public int CurrentSysReports
        {
            get
            {
                return _CurrentSysReports;
            }
            set
            {
                _CurrentSysReports = value;
            }
        }

        private int _CurrentMonitors;
        public int CurrentMonitors
        {
            get
            {
                return _CurrentMonitors;
            }
            set
            {
                _CurrentMonitors = value;
            }
        }

        /// <summary>
        /// The constructor sets every field to the value it would hold anyway, so a new instance
        /// grants no feature and allows zero of each counted item.
        /// </summary>
        public LicenseInfo()
        {
            this.AcdSvr = false;
            this.ReportSvr = false;
            this.MonitorLimit = 0;
            this.AcdReportLimit = 0;
            this.SysReportLimit = 0;
            this.CurrentAcdReports = 0;
            this.CurrentMonitors = 0;
            this.CurrentSysReports = 0;
        }
        #endregion
    }
}
