/*
 * Public enumeration of four button visual styles, numbered explicitly 0 to 3.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum ButtonVisualStyles: int
	{
		Standard = 0,
		System = 1,
		Office2003 = 2,
		ToolBar = 3,
	}
}
