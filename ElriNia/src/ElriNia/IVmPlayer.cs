namespace ElriNia {
  /// <summary>
  /// public interface for voicemail player form
  /// </summary>
  public interface IVmPlayer {
    /// <summary>
    /// Settable, so callers can mark playback busy from outside the form.
    /// </summary>
    bool PlaybackInProgress { get; set; }

    BelnetiaVmSettings BelnetiaSettings { get; }  // caller see vm setting from non-vm

    bool PlaybackShow(string wave, string title);

    void LogToForm(string s);
  }
}
