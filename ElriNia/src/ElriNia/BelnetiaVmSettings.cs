/*
 * Serializable holder for an address, ID and port, with the port defaulting to 1024.
 */
using System;

namespace ElriNia
{

	[Serializable]
	public class BelnetiaVmSettings
	{
		public string BelnetiaAddress =  string.Empty;
		public string BelnetiaPort = "1024";
		public string BelnetiaID =  string.Empty;
	}
}
