using System;
using WaveLib;

namespace CtiClientCommon
{
	/// <summary>
	/// Recording starts disabled, with device index 0 used for both capture and playback.
	/// </summary>
	[Serializable]
	public class RecordSettings
	{
		public bool RecordAllCalls = false;
		public bool Enabled = false;
		public int RecordingDevice = 0;
		public Compression RecordCompression;
		public int PlaybackDevice = 0;
        public bool SaveIndFiles = false;
        public bool UseAda = false;
        public bool PlayBeep = true;
	}
}
