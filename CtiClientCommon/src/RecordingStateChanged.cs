/*
 * Callback type for ICtiClient's recording start, stop, pause and resume events, passing the
 * session.
 */
namespace CtiClientCommon
{
    using WaveLib;

    public delegate void RecordingStateChanged(RecordingSession session);
}
