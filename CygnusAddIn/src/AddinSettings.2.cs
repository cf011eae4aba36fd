using System;
using System.Windows.Forms;

namespace CygnusAddIn
{
	/// <summary>
	/// Definition of the settings stored for every configured account in the serialized dom
	/// </summary>
	[Serializable()]
	public class AddinSettings
	{
		public bool CtiEnabled;
		public bool AutoStart;
		public bool PopAnswer;
		/// <summary>
		/// These defaults apply to a new account. ContactFolder starts empty, the other strings
		/// start null and the other flags start false.
		/// </summary>
		public bool PopRinging	= true;
		public bool PopExternal	= true;
		public bool PopAllCalls;
		public string Server;
		public string Port;
		public string Extension;
		public string ContactFolder	= string.Empty;
		public bool UseSharedServices = true;
		public bool EnableHighlightDial;
		public Keys DialHotkey;
	}
}
