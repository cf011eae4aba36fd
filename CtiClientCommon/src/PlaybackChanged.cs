/*
 * Callback type for ICtiClient's playback opened and closed events, passing the file name.
 */
namespace CtiClientCommon
{
	public delegate void PlaybackChanged(string filename);
}
