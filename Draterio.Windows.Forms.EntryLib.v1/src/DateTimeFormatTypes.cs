/*
 * Public enumeration of six date and time formats, numbered 0 to 5.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum DateTimeFormatTypes: int
	{
		ShortDate = 0,
		LongDate = 1,
		ShortTime = 2,
		LongTime = 3,
		ShortDateTime = 4,
		LongDateTime = 5,
	}
}
