/*
 * Contract for a contact provider that is initialized and shut down, finds or shows a contact for
 * a number and call entry, shares a call entry list and is told of call state changes.
 */
using System.Windows.Forms;

namespace CtiClientCommon
{
    public interface ContactMapper
    {
        string Name { get; }
        bool Available { get; }
        int ProviderNumber { get; }
        bool CanUserPop { get; }
        CallEntryList CallEntries 
        { 
            get;
	        set;
        }

        bool Initialize();
        void Shutdown();
        bool ShowContact(string number, CallTableEntry entry);
        bool FindContact(string number, CallTableEntry entry);
        void CallStateChanged(ElriNia.CallDescriptor call);
    }
}
