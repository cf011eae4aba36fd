/*
 * Public divider fade styles, numbered 0 to 3, with None as 0.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum DividerFadeStyles: int
	{
		None = 0,
		ForwardSide = 1,
		BackwardSide = 2,
		Center = 3
	}
}
