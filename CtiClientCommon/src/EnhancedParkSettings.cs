/*
 * Holds the park-monitoring display switches and the list of orbit numbers to watch; both switches
 * start off and the list starts empty.
 */
using System;
using System.Collections.Generic;

namespace CtiClientCommon
{
    [Serializable]
    public class EnhancedParkSettings
    {
        public bool DisplayParkMonitoring = false;
        public bool DisplayValetButton = false;
        public List<int> MonitoredOrbits = new List<int>();
    }
}
