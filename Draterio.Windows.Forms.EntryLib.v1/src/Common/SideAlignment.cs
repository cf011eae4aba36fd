/*
 * Four sides with fixed int values 0 to 3, so casts to int stay stable.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	public enum SideAlignment : int
	{
		Left   = 0,
		Top    = 1,
		Right  = 2,
		Bottom = 3,
	}
}
