using Outlook = Microsoft.Office.Interop.Outlook;
using TorvoTix.CtiClient;

namespace CygnusAddIn
{
	/// <summary>
	/// Definition of the arguments used in the thread call to lookup the entry
	/// </summary>
	internal class LookupArgs 
	{
		/// <summary>
		/// Bundles the call entry, caller ID and popup flag so one object can be passed to the
		/// lookup thread.
		/// </summary>
		internal LookupArgs(CallTableEntry entry, string number, bool show) 
		{
			Entry = entry;
			CallerID = number;
			Popup = show;
		}
		internal CallTableEntry Entry;
		internal bool Popup;	// Indicate to bring up a popup
		internal string CallerID;
	}
}
