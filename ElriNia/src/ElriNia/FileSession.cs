/*
 * Serializable record of a file transfer between a source and a destination, given a process-wide
 * id taken from a static counter.
 */
using System;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	[Serializable]
	public class FileSession
	{
		private static int nextId = 1;
		public int SessionId = 0;
		public FileSessionStates State;
		public string Source = string.Empty;
		public string Destination = string.Empty;
		public int SendCount = 0;
		public string[] FileNames = new string[0];
		public string TargetPath = string.Empty;
		public string Caption = string.Empty;

		public FileSession()
		{
			// The counter is incremented before it is copied, so the first session gets id 2 and
			// the next gets 3.
			nextId = ++nextId;
			SessionId = nextId;
		}
	}
}
