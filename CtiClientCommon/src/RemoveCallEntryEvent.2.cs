/*
 * Callback type for ICtiClient.RemoveCallEntry, passing the one CallTableEntry concerned.
 */
namespace CtiClientCommon
{
    public delegate void RemoveCallEntryEvent(CallTableEntry entry);
}
