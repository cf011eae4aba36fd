/*
 * Delegates for playback changes, which pass the file name, and recording-state changes, which
 * pass the session.
 */
using WaveLib;

namespace CtiClientCommon
{
    public delegate void PlaybackChanged(string filename);
    public delegate void RecordingStateChanged(RecordingSession session);
}
