/*
 * Public date and time entry types, Free and Masked, numbered 0 and 1.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum DateTimeEntryTypes: int
	{
		Free = 0,
		Masked = 1,
	}
}
