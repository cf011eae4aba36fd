/*
 * Serializable add-in options; PopRinging and PopExternal default true, ContactFolder empty,
 * others false.
 */
using System;

namespace CygnusAddIn
{
	[Serializable]
	public class AddinSettings
	{
		public bool CtiEnabled;
		public bool AutoStart;
		public bool PopAnswer;
		public bool PopRinging = true;
		public bool PopExternal = true;
		public String ContactFolder = String.Empty;
		
		public AddinSettings()
		{
		}
	}
}
