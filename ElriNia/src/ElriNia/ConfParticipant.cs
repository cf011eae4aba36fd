/*
 * Serializable record of a conference member's name, address, extension, and active and owner
 * flags.
 */
using System;

namespace ElriNia
{
	[Serializable]
	public class ConfParticipant
	{
		public string UserName;
		public string IPAddress;
		public string Extension;
		public bool IsActive;
		public bool IsOwner;
	} // class ConfParticipant

}
