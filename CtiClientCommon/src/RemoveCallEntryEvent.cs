/*
 * Signature for the RemoveCallEntry event, carrying the affected CallTableEntry.
 */
namespace CtiClientCommon
{
	public delegate void RemoveCallEntryEvent(CallTableEntry entry);
}
