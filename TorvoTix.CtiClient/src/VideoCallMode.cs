namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Answer code of a video session request (VideoEventArgs.Mode in OnStartVideoAnswer).
	/// </summary>
	public enum VideoCallMode
	{
		VIDEO_CALL_MODE_ACCEPT = 0
	}
}
