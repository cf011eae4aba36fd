/*
 * Public edit types, with General as 0 and Formatted as 1.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum EditTypes: int
	{
		General = 0,
		Formatted = 1,
	}
}
