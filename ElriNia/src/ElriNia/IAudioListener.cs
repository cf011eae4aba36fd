/*
 * The three audio events of IAudioDevice, declared alone for listeners.
 */
namespace ElriNia {
  public interface IAudioListener {
    event PlaybackCompleteEvent OnPlaybackComplete;

    event RecordingSaved OnRecordSaved;

    event System.EventHandler InvalidAudioFormat;
  }

}
