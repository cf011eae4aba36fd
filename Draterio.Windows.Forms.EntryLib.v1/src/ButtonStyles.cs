/*
 * Public enumeration of three button styles, implicitly numbered 0, 1 and 2.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum ButtonStyles: int
	{
		Standard,
		DropDown,
		DropDownButton,
	}
}
