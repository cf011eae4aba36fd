/*
 * Declares what a contact lookup provider offers: setup and shutdown, finding or showing a contact
 * by number for a call entry, call-state notification, and a shared entry list.
 */
using System.Windows.Forms;

namespace CygnusAddIn
{
    // Defines contact lookup interface
    internal interface ContactMapper
    {
        string Name
        {
            get;
        }

        bool Available
        {
            get;
        }

        bool Initialize();
        void Shutdown();
        bool ShowContact(string number, CallTableEntry entry);
        bool FindContact(string number, CallTableEntry entry);
        void CallStateChanged(ElriNia.CallDescriptor call);

        CallEntryList CallEntries
        {
            get;
            set;
        }
    }

}
