/*
 * Declares RecordingSaved, a handler type that receives AudioEventData.
 */
using System.Runtime;
using System.Timers;
using WaveLib;

namespace ElriNia
{
    #region Events

    public delegate void RecordingSaved(AudioEventData e);
    #endregion
}
