/*
 * Holds the greeting file, its on/off switch and the playback device index, which starts at 0.
 */
using System;

namespace CtiClientCommon
{
	[Serializable]
	public class GreetingSettings
	{
		public string GreetingFile = string.Empty;
		public bool Enabled = false;
		public int PlaybackDevice = 0;
	}
}
