/*
 * Public enumeration of two calendar button visual styles, System and Office2003.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum CalendarButtonVisualStyles
	{
		System = 0,
		Office2003 = 1
	}
}
