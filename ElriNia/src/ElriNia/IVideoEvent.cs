namespace ElriNia {
  /// <summary>
  /// Event manager interface for video event.
  /// </summary>
  public interface IVideoEvent {
    void OnStartVideoRequest(VideoPartnerInfo partner);

    void OnStartVideoAnswer(VideoEventArgs e);

    void OnEndVideo(VideoEventArgs e);

    void OnVideoError(VideoEventArgs e);

    /// <summary>
    /// Reports the license feature as a plain int along with its active state.
    /// </summary>
    void OnLicenseActivate(bool active, int feature);

    void OnIndirectMemberListChange(VideoPartnerInfo partner);
  }
}
