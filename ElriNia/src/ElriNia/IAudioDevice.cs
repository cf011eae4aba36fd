/*
 * Audio contract built on WaveLib. It covers greeting and file playback with start and stop calls,
 * recording sessions that can be paused and resumed, and events for completed playback, saved
 * recordings and invalid formats.
 */
using WaveLib;

namespace ElriNia {
  /// <summary>
  /// For audio playback via desk set Speaker (pc soundplayer or hardware device)
  /// </summary>
  public interface IAudioDevice {
    bool IsAudioAvailable { get; }

    bool PlayGreetingStart(string fileName);

    void PlayGreetingStop();

    bool PlaybackAudio(string fileName);

    void PlaybackStop();

    /// <summary>
    /// Returns the RecordingSession that RecordPause, RecordResume and RecordStop then take.
    /// </summary>
    WaveLib.RecordingSession RecordStart(string fileName);

    void RecordPause(WaveLib.RecordingSession session);

    void RecordStop(WaveLib.RecordingSession session);

    void RecordResume(WaveLib.RecordingSession session);

    event PlaybackCompleteEvent OnPlaybackComplete;

    event RecordingSaved OnRecordSaved;

    event System.EventHandler InvalidAudioFormat;

    bool IsRtp { get; }

    bool IsValidFormat { get; set; }

    Compression CurrentCompression { get; set; }

    RecordingSession CurrentSession { get; }

    int RecordingDevice { get; set; }

    int PlaybackDevice { get; set; }

    LiveRecordConfig LiveRecordConfirmation { get; set; }
  }
}
