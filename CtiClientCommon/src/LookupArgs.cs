/*
 * Carries a call table entry, caller number and popup flag for a lookup.
 */
namespace CtiClientCommon
{
	public class LookupArgs
	{
        public CallTableEntry Entry;
        public string CallerID;
        public bool Popup;

        public LookupArgs(CallTableEntry entry, string number, bool show)
        {
            Entry = entry;
            CallerID = number;
            Popup = show;
        }
    }
}
