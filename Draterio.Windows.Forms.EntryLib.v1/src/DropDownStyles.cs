/*
 * Public enumeration of two drop-down styles, implicitly numbered 0 and 1.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum DropDownStyles
	{
		DropDown,
		DropDownList,
	}
}
