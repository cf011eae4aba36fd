/*
 * Public divider orientations, with Horizontal as 0 and Vertical as 1.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum DividerOrientations: int
	{
		Horizontal = 0,
		Vertical = 1
	}
}
