/*
 * Public entry box button types Standard, DropDown and Spin, numbered 0 to 2.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum EntryBoxButtonTypes: int
	{
		Standard = 0,
		DropDown = 1,
		Spin = 2
	}
}
