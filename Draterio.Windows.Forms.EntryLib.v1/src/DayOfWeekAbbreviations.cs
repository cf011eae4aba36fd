/*
 * Public options for day-of-week abbreviations, numbered 0 and 1.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum DayOfWeekAbbreviations: int
	{
		UseFirstLetter = 0,
		UseAbbreviatedName = 1,
	}
}
