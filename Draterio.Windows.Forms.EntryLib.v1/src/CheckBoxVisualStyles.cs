/*
 * Public enumeration of three check box visual styles, implicitly numbered 0 to 2.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum CheckBoxVisualStyles
	{
		Standard,
		Office2003,
		Button,
	}
}
