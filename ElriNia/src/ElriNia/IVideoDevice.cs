/*
 * Video session contract. StartVideo and StartMyVideo return a string that later calls take as
 * handle or conf, and AnswerVideo accepts or declines an offer. The rest expose session lists,
 * per-session and own-video settings, capture devices and an IVideoEvent listener.
 */
using System;

namespace ElriNia {
  /// <summary>
  /// Interface for video streaming and handling.
  /// </summary>
  public interface IVideoDevice {
    /// <summary>
    /// rmtIP names the remote side, and hwnd, width and height give the window and size used for
    /// the video.
    /// </summary>
    string StartVideo(string rmtIP, IntPtr hwnd, int width, int height);

    void AnswerVideo(string conf, bool accept, IntPtr hwnd, int width, int height);

    void SendVideo(string handle);

    void StopVideo(string handle);

    bool VideoActive(string handle);

    void EndVideo(string conf);

    VideoDescriptor[] GetVideoSessions();


    /// <summary>
    /// get video state
    /// <see cref="VideoStates" />
    /// </summary>
    int GetVideoState(string conf);

    VideoPartnerInfo GetPartnerInfo(string handle);

    string StartMyVideo(IntPtr hwnd, int width, int height);

    void EndMyVideo(string conf);

    string[] GetMyVideoList();


    bool MirrorSelf { get; set; }

    bool PauseSelf { get; set; }

    VideoDescriptor GetVideoSessionSettings(string handle);

    void SetVideoSessionSettings(VideoDescriptor settings);

    VideoDescriptor GetMyVideoSettings(string handle);

    void SetMyVideoSettings(VideoDescriptor settings);

    VideoFrameSettings TransmitSettings { get; set; }

    string[] GetVideoCaptureDevices();

    string VideoCaptureDevice { get; set; }

    int LastVideoError { get; set; }

    bool IsVideoAvailable { get; }

    IVideoEvent EventHandler { get; set; }

    TerminalInfo ResolveNickname(string name);
    TerminalInfo ResolveExtension(string ext);
  }
}
