using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net;

using TorvoTix;

namespace ElriNia
{
    public delegate void VideoStartRequest(VideoPartnerInfo partner);
    public delegate void VideoStartAnswer(VideoEventArgs e);
    public delegate void VideoEndEvent(VideoEventArgs e);
    public delegate void VideoErrorEvent(VideoEventArgs e);
    public delegate void VideoIndirectChange(VideoPartnerInfo partner);

    public enum VideoState
    {
        None, Conference, ReceiveWait, SendWait, EndWait
    }

    /// <summary>
    /// This struct describes the remote video window
    /// </summary>
    [Serializable]
    public struct VideoDescriptor
    {
        public string Handle;
        /// <summary>
        /// A window handle only has meaning on the machine and session that created it, even though
        /// the struct is serializable.
        /// </summary>
        public IntPtr Hwnd;
        public int Width;
        public int Height;
    }

    /// <summary>
    /// This struct describes the desired video settings.
    /// Avoid setting FrameRate or BitRate to zero
    /// </summary>
    [Serializable]
    public struct VideoFrameSettings
    {
        /// <summary>
        /// A default struct leaves both fields at zero, so set them explicitly.
        /// </summary>
        public int FrameRate; // Frames Per Second
        public int BitRate; // bits per second
    }

    /// <summary>
    /// This struct describes a remote endpoint
    /// given in the internet standard dotted decimal format.
    /// </summary>
    [Serializable]
    public struct VideoPartnerInfo
    {
        public string Handle; // Name returned by the client for display purposes
        public string NickName;
        public string Extension; // Usually not used
        /// <summary>
        /// The address is held as text, and the port is held separately in SignalPort.
        /// </summary>
        public string IPAddress;
        public int SignalPort;
        public TerminalType TerminalType; // Needed for bandwidth computations
        public bool Adding;
    }
}
